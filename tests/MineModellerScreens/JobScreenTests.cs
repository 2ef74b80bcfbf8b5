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
        internal static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        internal static void Press(Control screen, string text)
        {
            screen.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).OfType<Button>().Single(b => b.Text == text).PerformClick();
        }

        internal static void SelectOnly(IGraphics graphics, Geometry geometry, IGraphicLayer layer)
        {
            graphics.UnselectAll();
            graphics.Select(graphics.CreateElement(geometry, layer));
        }

        internal static TinZ Surface(double z)
        {
            return new TinZ(new LineStringZ(new SPoint3D(0, 0, z), new SPoint3D(100, 0, z)), new LineStringZ(new SPoint3D(0, 100, z), new SPoint3D(100, 100, z)));
        }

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
    }
}
