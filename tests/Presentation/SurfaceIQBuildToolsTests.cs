/*
 * Tests the wall, dump and point-cloud surface forms by calling their private methods through
 * reflection on a host double, with the input line or points placed on a selected layer. BuildWall
 * and BuildDump return the geometry they made. They write it into a layer the form creates through
 * the host's AddLayer and sets as NewObjectlayer, so a second build lands in the same layer. The
 * host records messages and status text in one list and passes each status text on to OnStatus,
 * which the other part of this class uses to inject clicks mid-run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.SurfaceIQ;
using BrireLix.Spatial.VU;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using Xunit;

namespace BrireLix.Tests.Presentation
{
    // 045's build-wall and build-dump tools on a host made here (the add-in host contract, as the viewer control hands it to the add-in's forms), behind
    // the scene licence: the tool reads the selection and writes the layers through the host's SceneManager only. Its buttons are
    // pressed through their handlers, as a failing click would otherwise stop on a message box.
    [Collection("WinForms")]
    public partial class SurfaceIQBuildToolsTests
    {
        /// <summary>
        /// The forms tested here register no ribbon items, so those members return null or do
        /// nothing.
        /// </summary>
        sealed class PresentationTestHost : ISpatialUIHost
        {
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// Does nothing by default. A test replaces it to react to one particular status text.
            /// </summary>
            public Action<string> OnStatus = s => { };
            public SceneManager SceneManager { get; } = new SceneManager();
            public DialogResult ShowMessage(string msg, MessageBoxIcon icon = MessageBoxIcon.Asterisk) { Messages.Add(msg); return DialogResult.OK; }
            public DialogResult ShowMessage(string msg, MessageBoxButtons buttons, MessageBoxIcon icon = MessageBoxIcon.Warning) { Messages.Add(msg); return DialogResult.OK; }
            public void SetProgressPercentage(int perc) { }
            public string HostName { get; set; }
            public ucLayerSet LayerControl => null;
            public BarManager BarManager => null;
            public DockManager DockManager => null;
            public object ExternalHost => null;
            /// <summary>
            /// Each status text is recorded first and then passed to OnStatus. Unlike the add-in
            /// tests' host, there is no lock here.
            /// </summary>
            public void StatusMessage(string text) { Messages.Add(text); OnStatus(text); }
            public IList<AddinEntry> Addins { get; } = new List<AddinEntry>();
            /// <summary>
            /// Ignores the placement and prompt arguments, so a tool's new layer lands straight in
            /// the scene's layer set, where tests find it by description.
            /// </summary>
            public bool AddLayer(Layer layer, Layer associated = null, bool addUnder = false, bool prompt = true, bool addBottom = false)
            {
                SceneManager.LayerSet.Add(layer, false, true);
                return true;
            }
            public BarManagerCategory AddBarManagerCategory(string name) => null;
            public void AddRibbonPage(string pageName, int pageIndex, string groupName, int groupIndex) { }
            public Bar AddToolBar(string name, BarDockStyle dock = BarDockStyle.Top) => null;
            public BarButtonItem AddToolBarButton(Bar tb, string category, string caption, Image glyph, string script) => null;
            public BarButtonItem AddToolBarButton(string pageName, string category, string caption, Image glyph, ItemClickEventHandler handler) => null;
            public BarButtonItem AddSubItemButton(BarSubItem tb, string category, string caption, Image glyph, ItemClickEventHandler handler) => null;
            public BarCheckItem AddToolBarCheckItem(string pageName, string category, string caption, Image glyph, ItemClickEventHandler handler) => null;
            public BarCheckItem AddSubItemCheckItem(BarSubItem tb, string category, string caption, Image glyph, ItemClickEventHandler handler) => null;
            public void AddItemToRibbonPage(string pageName, string groupName, BarItem item) { }
            public void AddItemToRibbonQuickToolbar(BarItem item) { }
            public void InsertItemToRibbonQuickToolbar(BarItem item, int position) { }
            public string LayoutRegistryKey => string.Empty;
        }

        /// <summary>
        /// Finds only private instance methods and returns the method's result, which the build
        /// tests cast to Geometry.
        /// </summary>
        static object PresentationInvoke(Form form, string method, params object[] args) =>
            form.GetType().GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, args);

        /// <summary>
        /// Creates a "Lines" layer with one Geometry column, adds the parsed WKT and selects it.
        /// The layer is returned so tests can add more selected geometry to it.
        /// </summary>
        static Layer PresentationSelectedLine(PresentationTestHost host, string wkt)
        {
            var lines = new Layer(host.SceneManager) { Description = "Lines" };
            var table = new DataTable();
            table.Columns.Add("Geometry", typeof(Geometry));
            lines.Data = table;
            host.SceneManager.LayerSet.Add(lines, false, true);
            Geometry line = Geometry.Parse(wkt);
            lines.AddGeometry(line);
            line.Highlighted = true;
            return lines;
        }

        [Fact]
        public void WallsBuiltAlongASelectedLineGoIntoOneNewWallsLayer()
        {
            var host = new PresentationTestHost();
            PresentationSelectedLine(host, "LINESTRING Z(0 0 0,100 0 0)");

            using (var form = new frmBuildWall(host))
            {
                // Takes the baseline from the selected line before any wall is built.
                PresentationInvoke(form, "copyFromSelected_Click", null, EventArgs.Empty);
                // Called twice without showing the form; each call returns the wall it made.
                var first = (Geometry)PresentationInvoke(form, "BuildWall");
                var second = (Geometry)PresentationInvoke(form, "BuildWall");

                Assert.Empty(host.Messages);
                // The wall runs along the baseline, its crest centred on it.
                BoundingBox bounds = first.Bounds();
                Assert.Equal(0, bounds.Lower.X, 6);
                Assert.Equal(100, bounds.Upper.X, 6);
                Assert.True(bounds.Upper.Y > 0);
                // Lower y equals minus upper y: the crest is centred on the baseline at y = 0, so
                // the wall spreads equally to each side.
                Assert.Equal(-bounds.Upper.Y, bounds.Lower.Y, 6);
                // The first wall made the "New Walls" layer through the host; the second went into the same layer.
                Layer walls = host.SceneManager.NewObjectlayer;
                Assert.Equal("New Walls", walls.Description);
                // Both walls, in build order, and nothing else.
                Assert.Equal(new[] { first, second }, walls.AllGeometries);
                // Only one such layer exists, so the second build reused it.
                Assert.Single(host.SceneManager.LayerSet, l => l.Description == "New Walls");
            }
        }

        [Fact]
        public void ADumpOnASelectedGroundSurfaceKeepsOnlyItsPartAboveTheGround()
        {
            var host = new PresentationTestHost();
            // A closed 100 x 100 square at z = 0 serves as the dump's baseline.
            Layer lines = PresentationSelectedLine(host, "LINESTRING Z(0 0 0,100 0 0,100 100 0,0 100 0,0 0 0)");
            using (var form = new frmBuildDump(host))
            {
                PresentationInvoke(form, "LocalButtonClick", null, EventArgs.Empty);
                // With only the baseline selected, the dump stands on z = 0.
                BoundingBox whole = ((Geometry)PresentationInvoke(form, "BuildDump")).Bounds();

                // A flat ground between the dump's base (0) and its crest (1), selected with the baseline.
                TinZ ground = TinZ.BuildFromRingAndPoints(Geometry.Parse("LINESTRING Z(-50 -50 0.5,150 -50 0.5,150 150 0.5,-50 150 0.5,-50 -50 0.5)"),
                    Geometry.Parse("MULTIPOINT Z((50 50 0.5))"));
                // Added to the same selected layer and highlighted, so the second build sees the
                // ground as well as the baseline.
                lines.AddGeometry(ground);
                ground.Highlighted = true;
                BoundingBox clipped = ((Geometry)PresentationInvoke(form, "BuildDump")).Bounds();

                Assert.Empty(host.Messages);
                Assert.Equal(0, whole.Lower.Z, 6);
                Assert.Equal(0, whole.Lower.X, 6);
                Assert.Equal(100, whole.Upper.X, 6);
                // Clipped by the ground, the part above it is kept: from the ground up to the crest, its foot inside the baseline.
                Assert.Equal(0.5, clipped.Lower.Z, 6);
                Assert.Equal(whole.Upper.Z, clipped.Upper.Z, 6);
                Assert.True(clipped.Lower.X > 0 && clipped.Upper.X < 100);
                Layer dumps = host.SceneManager.NewObjectlayer;
                Assert.Equal("New Dumps", dumps.Description);
                // Two geometries: both builds went into the New Dumps layer.
                Assert.Equal(2, dumps.AllGeometries.Count());
            }
        }

        [Fact]
        public void SurfaceFromAPointCloudClosesAroundItsPoints()
        {
            var host = new PresentationTestHost();
            var points = PresentationSelectedLine(host, "POINT Z(0 0 0)");
            // Four more points: the square corners at z = 0 and an apex at (5,5,10).
            foreach (var wkt in new[] { "POINT Z(10 0 0)", "POINT Z(10 10 0)", "POINT Z(0 10 0)", "POINT Z(5 5 10)" })
            {
                Geometry p = Geometry.Parse(wkt);
                points.AddGeometry(p);
                p.Highlighted = true;
            }
            // The surface is written back into the points' layer, where the assertion finds the
            // single TIN.
            host.SceneManager.NewObjectlayer = points;
            using (var form = new frmSurfaceFromPointCloud(host))
            {
                // The longest edge kept, as typed in the settings grid; then Generate Surface.
                var setting = (frmSurfaceFromPointCloud.SettingData)form.GetType().GetField("_setting", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);
                // 100 exceeds every edge here; the longest is a base diagonal, √200 ≈ 14.1. So no
                // tetrahedron is excluded.
                setting.MaxEdgeLength = 100;
                PresentationInvoke(form, "barBtnGenerateSurface_ItemClick", null, null);
                // The pyramid of base 100 and height 10 that the points span.
                Assert.True(setting.Closed);
                // Base area 100 times height 10, divided by 3, gives 333.33. Abs ignores the sign
                // of the computed volume.
                Assert.Equal(1000 / 3.0, System.Math.Abs(setting.Volume), 6);
                Assert.Equal(0, setting.ExcludedTetrahedra);
                // Two triangles for the square base plus four sides make six facets.
                Assert.Equal(6, points.AllGeometries.OfType<TinZ>().Single().Facets.Count);
            }
        }
    }
}
