/*
 * Drives the cut and fill and offline mining screens by pressing their buttons on a
 * ScreensContainer with the viewer's GAL. The offsets and polar screens are opened instead through
 * a main control's handlers. The internal helpers are shared, and CutAndFillLevelsTests imports
 * them with using static. Field reads private controls, Press clicks a button found by its text,
 * SelectOnly makes one new element the sole selection, and Surface builds a flat 100 x 100 TIN at
 * a given height.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.SqlServer;
using BrireLix.Survey.MineModeller;
using BrireLix.Survey.MineModellerGAL;
using Xunit;

namespace BrireLix.Tests.MineModellerScreens
{
    /// <summary>The cut and fill and offline mining screens, on the drawing surface of the viewer's GAL, driven by their buttons.</summary>
    public class JobScreenTests
    {
        /// <summary>
        /// Unlike the helper in ControlsExportTests, T has no class constraint, so a value-type
        /// field is unboxed by the cast.
        /// </summary>
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// Looks only two levels down, at the screen's children and their children. Single throws
        /// if no button, or more than one, has that text, and PerformClick runs the click handler
        /// before returning.
        /// </summary>
        internal static void Press(Control screen, string text)
        {
            screen.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        /// <summary>
        /// Clearing the selection first makes the next Add button take only this element, created
        /// on the given layer.
        /// </summary>
        internal static void SelectOnly(IGraphics graphics, Geometry geometry, IGraphicLayer layer)
        {
            graphics.UnselectAll();
            graphics.Select(graphics.CreateElement(geometry, layer));
        }

        /// <summary>
        /// Two parallel edges at height z, from (0,0) to (100,0) and from (0,100) to (100,100),
        /// span a 100 x 100 square. The volume between surfaces at z1 and z2 is therefore 10000 ×
        /// |z1 − z2|.
        /// </summary>
        internal static TinZ Surface(double z)
        {
            return new TinZ(new LineStringZ(new SPoint3D(0, 0, z), new SPoint3D(100, 0, z)), new LineStringZ(new SPoint3D(0, 100, z), new SPoint3D(100, 100, z)));
        }

        /// <summary>
        /// A new surface at 10 over a base at 0 gives 100 × 100 × 10 = 100000 of fill and no cut.
        /// The totals label shows the fill with three decimals.
        /// </summary>
        [Fact]
        public void CutAndFillScreenComputesTheVolumeBetweenTheSelectedSurfaces()
        {
            using (var container = new ScreensContainer(false))
            using (var form = new Form())
            {
                container.Graphics = new BrireLix.Spatial.SurveyXL.SVUMineModellerGAL(new BrireLix.Tests.SurveyXL.SurveyXLTestHost(new BrireLix.Spatial.VU.SceneManager()));
                var screen = new ucCutAndFill();
                form.Controls.Add(screen);
                screen.SetContainer(container);
                form.Show();

                // A 100 x 100 new surface 10 above its base surface, on 5 m cells.
                IGraphicLayer surfaces = container.Graphics.Layers.AddLayer("Surfaces");
                SelectOnly(container.Graphics, Surface(10), surfaces);
                Press(screen, "Add New Surfaces");
                SelectOnly(container.Graphics, Surface(0), surfaces);
                Press(screen, "Add Base Surfaces");
                Field<NumericUpDown>(screen, "txtCellSize").Value = 5;
                Press(screen, "Calculate");

                Assert.Equal(10, screen.Job.NewSurfaces.Single().Surface.Bounds().Lower.Z);
                Assert.Equal(0, screen.Job.BaseSurfaces.Single().Surface.Bounds().Lower.Z);
                Assert.Equal(100000, screen.Job.TotalFill, 0);
                Assert.Equal(0, screen.Job.TotalCut, 0);
                Assert.Contains("100000.000", Field<Label>(screen, "txtTotals").Text);
            }
        }

        /// <summary>
        /// The actual square covers x 0..10 and the planned one x 5..15, so each has 50 of its 100
        /// area outside the other. That gives 50 over and 50 under, and the element written to
        /// layer Over lies at x 10 or beyond.
        /// </summary>
        [Fact]
        public void OfflineMiningScreenReportsOverAndUnderMinedAreas()
        {
            using (var container = new ScreensContainer(false))
            using (var form = new Form())
            {
                container.Graphics = new BrireLix.Spatial.SurveyXL.SVUMineModellerGAL(new BrireLix.Tests.SurveyXL.SurveyXLTestHost(new BrireLix.Spatial.VU.SceneManager()));
                IGraphicLayer actual = container.Graphics.Layers.AddLayer("Actual"), planned = container.Graphics.Layers.AddLayer("Planned");
                var screen = new ucOfflineMining();
                form.Controls.Add(screen);
                screen.SetContainer(container);
                form.Show();
                // The mined outline (actual) lies half over its planned outline.
                container.Graphics.Select(container.Graphics.CreateElement(Geometry.FromWKT("POLYGON((0 0,10 0,10 10,0 10,0 0))"), actual));
                container.Graphics.Select(container.Graphics.CreateElement(Geometry.FromWKT("POLYGON((5 0,15 0,15 10,5 10,5 0))"), planned));
                // The combo items are IGraphicLayer objects, so each layer is picked by matching
                // its Name; Single throws if the name is missing or repeated.
                foreach (var pick in new[] { ("cboActualLayer", "Actual"), ("cboPlannedLayer", "Planned") })
                {
                    var combo = Field<ComboBox>(screen, pick.Item1);
                    combo.SelectedItem = combo.Items.Cast<IGraphicLayer>().Single(l => l.Name == pick.Item2);
                }
                Field<TextBox>(screen, "txtOverMinedLayer").Text = "Over";
                Field<NumericUpDown>(screen, "txtDepthToFloor").Value = 100;
                Field<NumericUpDown>(screen, "txtPillarHeight").Value = 3;

                Press(screen, "Calculate");

                var job = screen.Job;
                Assert.Equal(100, job.DepthToFloor);
                Assert.Equal(50, job.TotalUnderMined, 6);
                Assert.Equal(50, job.TotalOverMined, 6);
                Assert.Equal(100, job.ExtractionPercentage, 6);
                Assert.Contains("Over mined: 50.000   Under mined: 50.000", Field<Label>(screen, "txtTotals").Text);
                var over = container.Graphics.GetElementsInLayer(container.Graphics.GetGraphicsLayer("Over")).Single().AsGeometry();
                Assert.True(over.Bounds().Lower.X >= 10 - 1e-9);
            }
        }

        /// <summary>
        /// On a line due north from (10,20,5), 30 along it is (10,50,5). Left of a northward line
        /// is west, so 1.5 left gives x 8.5 and 2 right gives x 12.
        /// </summary>
        [Fact]
        public void OffsetsGridRowTypedOnASetLineGivesItsLeftAndRightPoints()
        {
            BrireLix.Tests.Screens.StandInScreensTests.WithMainControl(main =>
            {
                main.HandleOffsets();
                var screen = (ucOffsets)main.CurrentEditor;
                // The line runs due north from (10 20 5) to (10 60 5), its tape reading 0 at the start.
                foreach (var typed in new[] { ("numEndX", 10m), ("numEndY", 20m), ("numEndZ", 5m), ("numEndJoinX", 10m), ("numEndJoinY", 60m), ("numEndJoinZ", 5m) })
                    Field<NumericUpDown>(screen, typed.Item1).Value = typed.Item2;
                var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(screen, "gridView1");
                // Ticking Check Error shows the Left and Right columns.
                Field<CheckBox>(screen, "chkCheckError").Checked = true;
                // The new row is filled as row 0, and each typed cell feeds the screen's
                // OffsetJob.
                view.AddNewRow();
                foreach (var typed in new[] { ("colCumulativeDist", 30.0), ("colLeft", 1.5), ("colRight", 2.0) })
                    view.SetRowCellValue(0, Field<DevExpress.XtraGrid.Columns.GridColumn>(screen, typed.Item1), typed.Item2);

                // 30 along the line, 1.5 to its left (west) and 2 to its right (east).
                var entry = screen.OffsetJob.Offsets.Single();
                Assert.Equal(new SPoint3D(8.5, 50, 5), entry.LeftPoint);
                Assert.Equal(new SPoint3D(12, 50, 5), entry.RightPoint);
            });
        }

        /// <summary>
        /// A row typed from peg A with HA 90, VA 90 and SD 10 must fill the grid's gv_Y with the
        /// same value PolarPegItem computes as NewSX. After New Peg, the saved P1 must sit at the
        /// item's location, (90,200,50), which is 10 from A (100,200,50) along X.
        /// </summary>
        [Fact]
        public void PolarGridRowTypedFromAKnownPegCreatesTheNewPeg()
        {
            BrireLix.Tests.Screens.StandInScreensTests.WithMainControl(main =>
            {
                main.HandlePolar();
                var screen = (ucPolarPegCreate)main.CurrentEditor;
                var view = Field<DevExpress.XtraGrid.Views.Grid.GridView>(screen, "grid_View_PorlarPeg");
                view.AddNewRow();
                foreach (var typed in new (string, object)[] { ("gv_SetupPegName", "A"), ("gv_NewPegName", "P1"), ("gv_Z", 90.0), ("gridColumn1", 90.0), ("gv_SlopeDistance", 10.0) })
                    view.SetRowCellValue(0, Field<DevExpress.XtraGrid.Columns.GridColumn>(screen, typed.Item1), typed.Item2);
                // The same reading from A (100 200 50) set in code; the item works in the pegs' X/Y, not SX/SY.
                var inCode = new BrireLix.Survey.MineModellerSurveyCalcs.PolarPegItem { HA = 90, VA = 90, SD = 10 };
                inCode.SetupPeg.Location = new SPoint3D(100, 200, 50);
                Assert.Equal(inCode.NewSX, view.GetRowCellValue(0, Field<DevExpress.XtraGrid.Columns.GridColumn>(screen, "gv_Y")));

                // The workplace and peg type are chosen before the click so the new peg can be
                // stored.
                Field<DevExpress.XtraEditors.ComboBoxEdit>(screen, "cb_Workplace").SelectedItem = "W1";
                Field<DevExpress.XtraEditors.ComboBoxEdit>(screen, "cb_PegType").SelectedItem = "T";
                Field<Button>(screen, "btn_NewPeg").PerformClick();

                // P1 is looked up in group G1 to read back the coordinates that were stored for
                // it.
                var p1 = main.Data.Peg.FindByPegGroupCodePegID("G1", "P1");
                Assert.Equal(new SPoint3D(90, 200, 50), inCode.NewPegLocation);
                Assert.Equal(inCode.NewPegLocation, new SPoint3D(p1.X, p1.Y, p1.Z));
            });
        }
    }
}
