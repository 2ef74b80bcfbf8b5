/*
 * Adds to the build-tools test class checks of tool forms under interference: a second click
 * raised from inside a running clean's status report, a scene click picking the contour end level,
 * a scene-wide reset, and a Clear click queued behind a cut-and-fill run. It also checks items
 * added to the wall and dump point lists through the non-generic IList. PresentationTestHost and
 * PresentationInvoke come from the other part of the class, and Field reads a form's private
 * fields by name to set inputs and read results. The last test checks a text element added to the
 * graphics layer when the table has no description column.
 */
using System;
using System.Collections;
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
using BrireLix.Spatial.SurveyXL;
using BrireLix.Spatial.VU;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Tests.SurveyXL;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Docking;
using Xunit;

namespace BrireLix.Tests.Presentation
{
    // 045's SurfaceIQ tools on the host of SurfaceIQBuildToolsTests.cs, and 046's SurveyXL graphics: what another tool, a queued click or a layer of
    // the scene does to them while they run.
    public partial class SurfaceIQBuildToolsTests
    {
        /// <summary>
        /// Reads a private instance field by name and casts it. A wrong name makes GetField return
        /// null, and the GetValue call then throws.
        /// </summary>
        static T Field<T>(object form, string name) =>
            (T)form.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(form);

        [Fact]
        public void CleanSurfaceCancelledAtItsStartCleansNothingAndItsBarTakesMoreThanAHundredSurfaces()
        {
            var host = new PresentationTestHost();
            var tin = new TinZ();
            tin.AddFacet(new SPoint3D(0, 0, 0), new SPoint3D(1, 0, 0), new SPoint3D(1, 1, 0));
            tin.AddFacet(new SPoint3D(10, 0, 0), new SPoint3D(11, 0, 0), new SPoint3D(10, 1, 0));
            var layer = new Layer(host.SceneManager) { Description = "Surfaces" };
            var table = new DataTable();
            table.Columns.Add("Geometry", typeof(Geometry));
            layer.Data = table;
            host.SceneManager.LayerSet.Add(layer, false, true);
            layer.AddGeometry(tin);
            tin.Highlighted = true;

            using (var form = new frmCleanSurface(host))
            {
                // The user presses the button again (now Cancel) while the clean's status text pumps the queued click.
                host.OnStatus = s => { if (s == "Cleaning surfaces...") PresentationInvoke(form, "cmdClean_Click", null, EventArgs.Empty); };
                PresentationInvoke(form, "cmdClean_Click", null, EventArgs.Empty);
                var watch = System.Diagnostics.Stopwatch.StartNew();
                // Pumps messages until "Ready" is reported or 20 s pass. A timeout is not
                // asserted; the facet check follows.
                while (!host.Messages.Contains("Ready") && watch.Elapsed < TimeSpan.FromSeconds(20))
                {
                    Application.DoEvents();
                    System.Threading.Thread.Sleep(10);
                }
                // Both separate triangles are still there, so the cancelled run removed neither.
                Assert.Equal(2, tin.Facets.Count);

                // The timer's progress for 150 of 200 surfaces.
                form.SetProgress(150, 200);
                var bar = Field<ToolStripProgressBar>(form, "pgMain");
                Assert.Equal(new[] { 150, 200 }, new[] { bar.Value, bar.Maximum });
            }
        }

        [Fact]
        public void ContourEndLevelPickedBehindTheStartFlipsTheDirectionAndKeepsTheStartPoint()
        {
            var host = new PresentationTestHost();
            // The direction starts upward, (0,0,1), with the start level at 10 and an interval of
            // 2.
            using (var form = new frmContour(host) { Direction = new SPoint3D(0, 0, 1), StartLevel = 10, Interval = 2 })
            {
                // Pick End Level, then a click in the scene at z = 0 (the scene manager's point with no active scene).
                Field<CheckBox>(form, "chkPickEndLevel").Checked = true;
                // A left click with the end-level pick on. The existing comment gives the picked
                // level as z = 0.
                host.SceneManager.RaiseMouseClick(host.SceneManager, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));

                // Picking z = 0, below the start at 10, against an upward direction turns the
                // direction to (0,0,-1).
                Assert.Equal(-1, form.Direction.Z);
                // Levels run along (0,0,-1) from the start point z = 10 down to the picked z = 0.
                Assert.Equal(-10, form.StartLevel);
                // From the start at 10 down to the pick at 0 is 10 units, and 10 / 2 per interval
                // gives 5 levels.
                Assert.Equal(5, form.Count);
            }
        }

        [Fact]
        public void AnotherToolsResetStopsWallAndDumpBaselineDrawing()
        {
            var host = new PresentationTestHost();
            using (var wall = new frmBuildWall(host))
            using (var dump = new frmBuildDump(host))
            {
                var boxes = new[] { Field<CheckBox>(wall, "chkDrawBaseline"), Field<CheckBox>(dump, "chkDrawBaseline") };
                foreach (var box in boxes)
                    box.Checked = true;

                // ResetUI with an arbitrary sender stands for another tool resetting the scene.
                // Both forms must turn baseline drawing off.
                host.SceneManager.ResetUI(new object());

                Assert.All(boxes, box => Assert.False(box.Checked));
            }
        }

        [Fact]
        public void WallAndDumpPointListsKeepAPointAddedThroughTheBindingList()
        {
            var wallPoint = new frmBuildWall.WallDataItem { Vertex = new SPoint3D(1, 2, 3), CrestWidth = 4 };
            // Used through the non-generic IList, whose Add must return the new index (0 here) and
            // keep the same instance.
            IList walls = new frmBuildWall.WallData();
            Assert.Equal(0, walls.Add(wallPoint));
            Assert.Same(wallPoint, walls[0]);

            var dumpPoint = new frmBuildDump.DumpDataItem { Vertex = new SPoint3D(1, 2, 3) };
            IList dumps = new frmBuildDump.DumpData();
            Assert.Equal(0, dumps.Add(dumpPoint));
            Assert.Same(dumpPoint, dumps[0]);
        }

        [Fact]
        public void ClearNewClickedWhileCutAndFillRunsDoesNotChangeTheRun()
        {
            using (var form = new frmCutAndFill())
            {
                // The new surface sits at z = 2 and the base at z = 0, each a 10 x 10 square of
                // two facets.
                foreach (var (list, z) in new[] { ("ctlNewSurfaces", 2.0), ("ctlBaseSurfaces", 0.0) })
                {
                    var square = new TinZ();
                    square.AddFacet(new SPoint3D(0, 0, z), new SPoint3D(10, 0, z), new SPoint3D(10, 10, z));
                    square.AddFacet(new SPoint3D(0, 0, z), new SPoint3D(10, 10, z), new SPoint3D(0, 10, z));
                    Field<ucGeometryCollection>(form, list).Items.Add(square);
                }
                Field<NumericUpDown>(form, "numCellSize").Value = 1m;
                form.Show();
                Field<DevExpress.XtraTab.XtraTabControl>(form, "tabMain").SelectedTabPage = Field<DevExpress.XtraTab.XtraTabPage>(form, "tpNew");
                // A click on Clear queued behind the run, reached by the run's status updates.
                var clearNew = Field<Button>(form, "cmdClearNew");
                // BeginInvoke only queues the Clear click. It runs when the run's status updates
                // pump messages.
                form.BeginInvoke((Action)(() => clearNew.PerformClick()));

                // The run completes before this call returns, with the queued Clear handled inside
                // it.
                PresentationInvoke(form, "cmdCutAndFill_Click", null, EventArgs.Empty);

                Assert.Equal("Cut and fill complete", Field<ToolStripStatusLabel>(form, "stsLabelMain").Text);
                var results = (DataTable)Field<DevExpress.XtraGrid.GridControl>(form, "gdResults").DataSource;
                // A height of 2 over 81 cells of size 1 gives 162.
                Assert.Equal(162.0, (double)results.Rows[0]["Volume"], 6);
                // The new-surface list still holds its square after Clear ran during the run.
                Assert.Single(Field<ucGeometryCollection>(form, "ctlNewSurfaces").Items);
            }
        }

        [Fact]
        public void SurveyXLElementOnALayerWithoutADescriptionColumnHasNoDescription()
        {
            var manager = new SceneManager();
            IGraphics gal = new SVUMineModellerGAL(new SurveyXLTestHost(manager));
            // LayerSet.Add with true returns the layer that becomes the new-object layer here.
            manager.NewObjectlayer = manager.LayerSet.Add("New", true);
            var table = new DataTable();
            // The table has only a GRAPHIC column, with no DESCRIPTION column.
            table.Columns.Add("GRAPHIC", typeof(Geometry));
            manager.NewObjectlayer.Data = table;
            // A text with no layer goes to the new-object layer, whose table has no DESCRIPTION column.
            gal.AddElement(gal.CreateTextElement(new SPoint3D(60, 60, 0), "loose", new AffineTransform(new SPoint3D(1, 0, 0), new SPoint3D(0, 1, 0), new SPoint3D(0, 0, 1))));

            // A box from 59 to 61 around (60,60) and from z = −1 to 1. Single requires the text to
            // be the only element in it.
            IGraphicElement text = gal.GetElementsInBounds(new BoundingBox(59, 59, -1, 61, 61, 1)).Single();
            Assert.Null(text.Description);
        }
    }
}
