/*
 * Tests a surface add-in through a fake host. Startup registers ribbon items with the host, and
 * each test finds one by caption in the recorded Items list and calls its handler directly. Input
 * geometries sit on selected layers of the host's SceneManager, and NewObjectlayer names the layer
 * a tool writes into. Results are read back from those layers and from the text the host captured.
 * Forms whose buttons run asynchronously are invoked through reflection, then driven by a message
 * pump under a context bound to the form, so their awaited steps finish on the test thread.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.SurfaceIQ;
using BrireLix.Spatial.SurfaceIQ.Commands;
using BrireLix.Spatial.VU;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using Xunit;

namespace BrireLix.Tests.Presentation
{
    // 045's SurfaceIQ add-in started on a host made here (the viewer control refuses without a licence), and the clean-surface and
    // equal-volume-split tools it opens, run on TINs made here. Async button handlers are awaited by pumping the message loop.
    [Collection("WinForms")]
    public class SurfaceIQAddinTests
    {
        /// <summary>
        /// Host double that records each message and status text into Messages, and each ribbon
        /// button or check item into Items together with its handler. Tests can then find a command
        /// by caption and click it without any ribbon. Members the tests do not need return null or
        /// do nothing.
        /// </summary>
        sealed class SurfaceIQAddinTestHost : ISpatialUIHost
        {
            /// <summary>
            /// Filled by both ShowMessage overloads and by StatusMessage. StatusMessage locks the
            /// list, and so does the clean test's done() check, because status text can arrive
            /// while the loop is polling.
            /// </summary>
            public readonly List<string> Messages = new List<string>();
            /// <summary>
            /// Page and Group are the pageName and category arguments of the Add call, and the
            /// registration test joins Group with the caption.
            /// </summary>
            public readonly List<(string Page, string Group, BarItem Item, ItemClickEventHandler Handler)> Items =
                new List<(string, string, BarItem, ItemClickEventHandler)>();
            public SceneManager SceneManager { get; } = new SceneManager();
            /// <summary>
            /// Always answers OK, so a tool that asks a question carries on as if the user had
            /// accepted.
            /// </summary>
            public DialogResult ShowMessage(string msg, MessageBoxIcon icon = MessageBoxIcon.Asterisk) { Messages.Add(msg); return DialogResult.OK; }
            public DialogResult ShowMessage(string msg, MessageBoxButtons buttons, MessageBoxIcon icon = MessageBoxIcon.Warning) { Messages.Add(msg); return DialogResult.OK; }
            public void SetProgressPercentage(int perc) { }
            public string HostName { get; set; }
            public ucLayerSet LayerControl => null;
            public BarManager BarManager => null;
            public DockManager DockManager => null;
            public object ExternalHost => null;
            public void StatusMessage(string text) { lock (Messages) Messages.Add(text); }
            public IList<AddinEntry> Addins { get; } = new List<AddinEntry>();
            /// <summary>
            /// Ignores the placement and prompt arguments and adds the layer straight to the
            /// scene's layer set, so a layer a tool creates shows up in SceneManager.LayerSet.
            /// </summary>
            public bool AddLayer(Layer layer, Layer associated = null, bool addUnder = false, bool prompt = true, bool addBottom = false)
            {
                SceneManager.LayerSet.Add(layer, false, true);
                return true;
            }
            public BarManagerCategory AddBarManagerCategory(string name) => new BarManagerCategory(name);
            public void AddRibbonPage(string pageName, int pageIndex, string groupName, int groupIndex) { }
            public Bar AddToolBar(string name, BarDockStyle dock = BarDockStyle.Top) => null;
            public BarButtonItem AddToolBarButton(Bar tb, string category, string caption, Image glyph, string script) => null;
            /// <summary>
            /// The item exists only so its caption can be matched later. The handler is stored, not
            /// wired to the item, so a click means calling Handler directly.
            /// </summary>
            public BarButtonItem AddToolBarButton(string pageName, string category, string caption, Image glyph, ItemClickEventHandler handler)
            {
                var item = new BarButtonItem { Caption = caption };
                Items.Add((pageName, category, item, handler));
                return item;
            }
            public BarButtonItem AddSubItemButton(BarSubItem tb, string category, string caption, Image glyph, ItemClickEventHandler handler) => null;
            /// <summary>
            /// Stored like buttons. Nothing toggles Checked here, so a test sets it before calling
            /// the handler.
            /// </summary>
            public BarCheckItem AddToolBarCheckItem(string pageName, string category, string caption, Image glyph, ItemClickEventHandler handler)
            {
                var item = new BarCheckItem { Caption = caption };
                Items.Add((pageName, category, item, handler));
                return item;
            }
            public BarCheckItem AddSubItemCheckItem(BarSubItem tb, string category, string caption, Image glyph, ItemClickEventHandler handler) => null;
            public void AddItemToRibbonPage(string pageName, string groupName, BarItem item) { }
            public void AddItemToRibbonQuickToolbar(BarItem item) { }
            public void InsertItemToRibbonQuickToolbar(BarItem item, int position) { }
            public string LayoutRegistryKey => string.Empty;
        }

        // A layer of the host's scene holding the geometries, all selected.
        static Layer SurfaceIQAddinLayer(SurfaceIQAddinTestHost host, string name, params Geometry[] geometries)
        {
            var layer = new Layer(host.SceneManager) { Description = name };
            // The layer gets a table with one Geometry-typed column as its Data before it joins
            // the layer set and before any geometry is added.
            var table = new DataTable();
            table.Columns.Add("Geometry", typeof(Geometry));
            layer.Data = table;
            host.SceneManager.LayerSet.Add(layer, false, true);
            foreach (Geometry g in geometries)
            {
                layer.AddGeometry(g);
                // Highlighting is how the geometries become the selection that the tools under
                // test read, as this helper's comment says.
                g.Highlighted = true;
            }
            return layer;
        }

        // Clicks a form's async button handler and pumps messages until done() holds.
        static void SurfaceIQAddinClick(Form form, string handler, Func<bool> done)
        {
            // Reading Handle creates the form's window handle before the handler runs, so anything
            // posted to the form has a window to go to.
            var handle = form.Handle;
            // The caller's context is saved and restored in finally, so later tests on the same
            // thread do not inherit this form's context.
            var context = System.Threading.SynchronizationContext.Current;
            // Installed before the handler is invoked so that an async handler captures it. Its
            // awaits then resume through the form on this thread, where the DoEvents loop below
            // runs them.
            System.Threading.SynchronizationContext.SetSynchronizationContext(new WinFormsFormContext(form));
            try
            {
                // The handlers are private instance methods taking (sender, EventArgs). Invoke
                // returns at the handler's first await, leaving the rest to the pump.
                form.GetType().GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(form, new object[] { null, EventArgs.Empty });
                var watch = Stopwatch.StartNew();
                // Polls done() every 10 ms while pumping messages. After 20 s the loop gives up,
                // and the assertion after finally fails with a message instead of the test
                // hanging.
                while (!done() && watch.Elapsed < TimeSpan.FromSeconds(20))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
            }
            finally { System.Threading.SynchronizationContext.SetSynchronizationContext(context); }
            Assert.True(done(), "the handler did not finish");
        }

        [Fact]
        public void StartupRegistersTheSurfaceCommandsAndAnEditToggleSetsAndClearsItsCommand()
        {
            var host = new SurfaceIQAddinTestHost();
            var addin = new SurfaceIQAddin();

            // Startup must report success. The commands reach host.Items through the host's
            // AddToolBarButton and AddToolBarCheckItem.
            Assert.True(addin.Startup(host));

            // Every recorded item must be on the Surfaces page. An empty list would pass this
            // line, but the Contains checks below would not.
            Assert.All(host.Items, i => Assert.Equal("Surfaces", i.Page));
            var captions = host.Items.Select(i => i.Group + "/" + i.Item.Caption).ToList();
            // Each expected entry is "group/caption". Other items may also be registered, since
            // only containment is checked.
            foreach (string command in new[] { "Edit/Delete Connected Facets", "Edit/Delete Facets", "Edit/Delete Vertex", "Edit/Flip Edge",
                "Edit/Copy Connected Facets", "Build/Between strings", "Build/Between closed strings", "Extract/Boundary",
                "Extract/Split equal volumes", "Extract/Split", "Operations/Clean", "Operations/Cut and Fill", "Operations/Contour/Section",
                "Build/Build wall", "Build/Build dump", "Build/From Point Cloud" })
                Assert.Contains(command, captions);

            // Single also fails if more than one item carries this caption.
            var toggle = host.Items.Single(i => i.Item.Caption == "Delete Facets");
            var check = (BarCheckItem)toggle.Item;
            // Checked is set by hand before each call because the host never toggles it. The
            // handler's effect follows the item's state: checked sets a DeleteFacetCommand,
            // unchecked leaves some other command.
            check.Checked = true;
            toggle.Handler(null, new ItemClickEventArgs(check, null));
            Assert.IsType<DeleteFacetCommand>(host.SceneManager.CurrentCommand);
            check.Checked = false;
            toggle.Handler(null, new ItemClickEventArgs(check, null));
            // Only that the current command is no longer a DeleteFacetCommand is checked, not what
            // replaced it.
            Assert.IsNotType<DeleteFacetCommand>(host.SceneManager.CurrentCommand);
        }

        [Fact]
        public void ExplodeToConnectedPutsEachConnectedPartOfASelectedSurfaceIntoTheActiveLayer()
        {
            var host = new SurfaceIQAddinTestHost();
            new SurfaceIQAddin().Startup(host);
            // The first two facets share the edge (0,0)-(1,1) and form a unit square. The third
            // starts at x = 10 and touches neither, so the surface has two connected parts.
            var tin = new TinZ();
            tin.AddFacet(new SPoint3D(0, 0, 0), new SPoint3D(1, 0, 0), new SPoint3D(1, 1, 0));
            tin.AddFacet(new SPoint3D(0, 0, 0), new SPoint3D(1, 1, 0), new SPoint3D(0, 1, 0));
            tin.AddFacet(new SPoint3D(10, 0, 0), new SPoint3D(11, 0, 0), new SPoint3D(10, 1, 0));
            SurfaceIQAddinLayer(host, "Surfaces", tin);
            Layer parts = SurfaceIQAddinLayer(host, "Parts");
            // The pieces are written into NewObjectlayer, so pointing it at the empty Parts layer
            // keeps them apart from the source surface.
            host.SceneManager.NewObjectlayer = parts;

            var explode = host.Items.Single(i => i.Item.Caption == "Explode to connected");
            explode.Handler(null, new ItemClickEventArgs(explode.Item, null));

            // No message means the tool found a selected surface and reported no problem.
            Assert.Empty(host.Messages);
            // Sorted by lower x, the square (from x = 0) comes first with 2 facets and the loose
            // triangle (from x = 10) second with 1.
            var pieces = parts.AllGeometries.Cast<TinZ>().OrderBy(p => p.Bounds().Lower.X).ToList();
            Assert.Equal(new[] { 2, 1 }, pieces.Select(p => p.Facets.Count));
            Assert.Equal(10, pieces[1].Bounds().Lower.X, 6);
        }

        [Fact]
        public void ClosedPolygonContoursGiveEachBandItsHalfOfAPlane()
        {
            var host = new SurfaceIQAddinTestHost();
            var addin = new SurfaceIQAddin();
            addin.Startup(host);
            // The plane z = x over a 10 x 10 square: bands 0-5 and 5-10 each hold half of it.
            var tin = new TinZ();
            tin.AddFacet(new SPoint3D(0, 0, 0), new SPoint3D(10, 0, 10), new SPoint3D(10, 10, 10));
            tin.AddFacet(new SPoint3D(0, 0, 0), new SPoint3D(10, 10, 10), new SPoint3D(0, 10, 0));
            SurfaceIQAddinLayer(host, "Surfaces", tin);
            Layer bands = SurfaceIQAddinLayer(host, "Bands");
            host.SceneManager.NewObjectlayer = bands;

            var contour = host.Items.Single(i => i.Item.Caption == "Contour/Section");
            contour.Handler(null, new ItemClickEventArgs(contour.Item, null));
            // The Contour/Section handler stores its form in a private field. The test disposes
            // it, since nothing else closes it.
            using (var form = (frmContour)typeof(SurfaceIQAddin).GetField("m_frmContour", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(addin))
            {
                // Closed polygons make each band between levels an area that Area() can measure.
                form.MakeClosedPolygons = true;
                form.Interval = 5;
                form.Count = 2;
                // Calls the add-in's handler for the form's Contour event directly, as the form
                // would on its button.
                typeof(SurfaceIQAddin).GetMethod("m_frmContour_ContourClicked", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(addin, new object[] { null, EventArgs.Empty });
            }

            // The plane rises 1 in z for each 1 in x, so its area is 10 × 10 × √2 ≈ 141.421. Each
            // 5-high band covers x from 0 to 5 or from 5 to 10, which is half of that, 70.711,
            // rounded to three places before comparing.
            Assert.Equal(new[] { 70.711, 70.711 }, bands.AllGeometries.Select(g => Math.Round(g.Area(), 3)));
        }

        [Fact]
        public void BetweenStringsBuildsASurfaceBetweenTwo3DStrings()
        {
            var host = new SurfaceIQAddinTestHost();
            new SurfaceIQAddin().Startup(host);
            // Two horizontal strings, each 10 long, 10 apart in y and 5 apart in z.
            SurfaceIQAddinLayer(host, "Strings", Geometry.Parse("LINESTRING Z(0 0 0,10 0 0)"), Geometry.Parse("LINESTRING Z(0 10 5,10 10 5)"));
            Layer surfaces = SurfaceIQAddinLayer(host, "Surfaces");
            surfaces.AllowGraphicEditing = true;
            host.SceneManager.NewObjectlayer = surfaces;

            var between = host.Items.Single(i => i.Item.Caption == "Between strings");
            between.Handler(null, new ItemClickEventArgs(between.Item, null));

            var surface = Assert.IsType<TinZ>(surfaces.AllGeometries.Single());
            // The surface is a plane strip 10 long whose width runs 10 in y while rising 5 in z.
            // Its width is √(10² + 5²) = √125 ≈ 11.18, so its area is 10 × √125 ≈ 111.80, and it
            // reaches z = 5 at most.
            Assert.Equal(10 * Math.Sqrt(125), surface.Area(), 6);
            Assert.Equal(5, surface.Bounds().Upper.Z, 6);
        }

        [Fact]
        public void BetweenClosedStringsBuildsTheBandAndLeavesASelectedOpenStringOpen()
        {
            var host = new SurfaceIQAddinTestHost();
            new SurfaceIQAddin().Startup(host);
            // Four vertices whose first and last differ, so the string outlines a 6 x 6 square
            // without being closed.
            var open = (LineStringZ)Geometry.Parse("LINESTRING Z(2 2 0,8 2 0,8 8 0,2 8 0)");
            SurfaceIQAddinLayer(host, "Strings", Geometry.Parse("LINESTRING Z(0 0 0,10 0 0,10 10 0,0 10 0,0 0 0)"), open);
            Layer surfaces = SurfaceIQAddinLayer(host, "Surfaces");
            surfaces.AllowGraphicEditing = true;
            host.SceneManager.NewObjectlayer = surfaces;

            var between = host.Items.Single(i => i.Item.Caption == "Between closed strings");
            between.Handler(null, new ItemClickEventArgs(between.Item, null));

            // 100 − 36 = 64: the band fills the outer 10 x 10 square less the 6 x 6 square the
            // open string outlines.
            Assert.Equal(64, surfaces.AllGeometries.Single().Area(), 6);
            // Still four vertices: the selected string itself was not given a closing fifth
            // vertex.
            Assert.Equal(4, open.VertexCount);
        }

        [Fact]
        public void CleanSurfaceMergesNearVerticesAndDropsASmallLoosePart()
        {
            var host = new SurfaceIQAddinTestHost();
            // A unit square of two facets whose shared corners are 1e-9 apart (two loose pieces until merged), and a loose facet away from it.
            var tin = new TinZ();
            tin.AddFacet(new SPoint3D(0, 0, 0), new SPoint3D(1, 0, 0), new SPoint3D(1, 1, 0));
            // AddVertexNoCheck adds three new vertices even though two lie within 1e-9 of existing
            // ones. The tin starts with 9 vertices and 3 facets.
            tin.TryAddFacet(tin.AddVertexNoCheck(new SPoint3D(1e-9, 0, 0)), tin.AddVertexNoCheck(new SPoint3D(1, 1 + 1e-9, 0)),
                tin.AddVertexNoCheck(new SPoint3D(0, 1, 0)));
            tin.AddFacet(new SPoint3D(10, 0, 0), new SPoint3D(11, 0, 0), new SPoint3D(10, 1, 0));
            SurfaceIQAddinLayer(host, "Surfaces", tin);

            // The form is built on the host alone, without the add-in's Startup.
            using (var form = new frmCleanSurface(host))
            {
                // Done once the status text reports one cleaned surface. The lambda locks Messages
                // because StatusMessage writes to it under the same lock.
                SurfaceIQAddinClick(form, "cmdClean_Click", () => { lock (host.Messages) return host.Messages.Contains("Cleaned 1 surfaces"); });
            }

            // Trace: (1e-9,0,0) merges into (0,0,0) and (1,1+1e-9,0) into (1,1,0), joining the
            // square. The loose triangle at x 10 to 11 is dropped, leaving 2 facets on the 4
            // square corners.
            Assert.Equal(2, tin.Facets.Count);
            Assert.Equal(4, tin.Vertices.Count());
            // Upper x is 1 again once the loose facet reaching x = 11 is gone.
            Assert.Equal(1, tin.Bounds().Upper.X, 6);
        }

        [Fact]
        public void EqualVolumeSplitCutsABoxIntoPartsOfTheMaximumVolumeAlongTheDirection()
        {
            var host = new SurfaceIQAddinTestHost();
            // A closed 4 x 1 x 1 box (volume 4), facets wound outwards.
            var c = new[] { new SPoint3D(0, 0, 0), new SPoint3D(4, 0, 0), new SPoint3D(4, 1, 0), new SPoint3D(0, 1, 0),
                new SPoint3D(0, 0, 1), new SPoint3D(4, 0, 1), new SPoint3D(4, 1, 1), new SPoint3D(0, 1, 1) };
            var box = new TinZ();
            // Two facets for each of the six faces; each triple indexes the corners in c.
            foreach (var f in new[] { (0, 2, 1), (0, 3, 2), (4, 5, 6), (4, 6, 7), (0, 1, 5), (0, 5, 4), (3, 7, 6), (3, 6, 2), (0, 4, 7), (0, 7, 3), (1, 2, 6), (1, 6, 5) })
                box.AddFacet(c[f.Item1], c[f.Item2], c[f.Item3]);
            SurfaceIQAddinLayer(host, "Surfaces", box);
            Layer parts = SurfaceIQAddinLayer(host, "Parts");
            host.SceneManager.NewObjectlayer = parts;

            // Along x, a volume of 4 with a maximum of 1 per part gives 4 unit cubes, cut at x =
            // 1, 2 and 3.
            using (var form = new frmEqualVolumeSplit(host) { Direction = new SPoint3D(1, 0, 0), MaximumVolume = 1 })
            {
                // Found by name through nested controls. Its text is what marks the end of the
                // async split.
                Control status = form.Controls.Find("lblStatus", true).Single();
                SurfaceIQAddinClick(form, "cmdSplit_Click", () => status.Text == "Split 1 surfaces into 4 parts");
            }

            Assert.Empty(host.Messages);
            // The first part stays in the box; the other three go into the active layer, each one unit along x.
            Assert.Equal(0, box.Bounds().Lower.X, 6);
            // The source box keeps the first part, x from 0 to 1.
            Assert.Equal(1, box.Bounds().Upper.X, 6);
            var spans = parts.AllGeometries.Select(g => g.Bounds()).OrderBy(b => b.Lower.X).ToList();
            Assert.Equal(3, spans.Count);
            // Part i spans x from i + 1 to i + 2: 1–2, 2–3 and 3–4.
            for (int i = 0; i < 3; i++)
            {
                Assert.Equal(i + 1, spans[i].Lower.X, 6);
                Assert.Equal(i + 2, spans[i].Upper.X, 6);
            }
        }

        [Fact]
        public void EqualVolumeSplitAsksForAValidDirectionWhenACoordinateIsMissing()
        {
            var host = new SurfaceIQAddinTestHost();
            using (var form = new frmEqualVolumeSplit(host) { MaximumVolume = 1 })
            {
                // "1 x 0" has a middle coordinate that is not a number, so no direction can be
                // read from it. done() waits for the first message.
                form.Controls.Find("txtDirection", true).Single().Text = "1 x 0";
                SurfaceIQAddinClick(form, "cmdSplit_Click", () => host.Messages.Count > 0);
            }

            // The handler shows exactly this one message.
            Assert.Equal(new[] { "Please specify a valid direction for the split." }, host.Messages);
        }
    }
}
