using System.Windows.Forms;
using BrireLix.Survey.MineModeller;
using BrireLix.Survey.MineModellerGAL;
using Xunit;
using static BrireLix.Tests.MineModellerScreens.JobScreenTests;

namespace BrireLix.Tests.MineModellerScreens
{
    /// <summary>The cut and fill screen calculated again after a surface is added, without Clear.</summary>
    public class CutAndFillLevelsTests
    {
        [Fact]
        public void CalculateAgainAfterAThirdSurfaceCountsTheFillAsAFreshJob()
        {
            using (var container = new ScreensContainer(false))
            using (var form = new Form())
            {
                container.Graphics = new BrireLix.Spatial.SurveyXL.SVUMineModellerGAL(new BrireLix.Tests.SurveyXL.SurveyXLTestHost(new BrireLix.Spatial.VU.SceneManager()));
                var screen = new ucCutAndFill();
                form.Controls.Add(screen);
                screen.SetContainer(container);
                form.Show();
                IGraphicLayer surfaces = container.Graphics.Layers.AddLayer("Surfaces");
                SelectOnly(container.Graphics, Surface(10), surfaces);
                Press(screen, "Add New Surfaces");
                SelectOnly(container.Graphics, Surface(0), surfaces);
                Press(screen, "Add Base Surfaces");
                Field<NumericUpDown>(screen, "txtCellSize").Value = 5;
                Press(screen, "Calculate");

                // A new surface 12 above the base, above the first run's top level.
                SelectOnly(container.Graphics, Surface(12), surfaces);
                Press(screen, "Add New Surfaces");
                Press(screen, "Calculate");

                // As a fresh job on these surfaces gives: the whole 100 x 100 filled up to 12.
                Assert.Equal(120000, screen.Job.TotalFill, 0);
            }
        }
    }
}
