/*
 * Checks the offline mining calculation on two selected, overlapping squares, each drawn on its
 * own layer. The planned and actual outlines are gathered from the selected elements. The
 * undermined and overmined areas are then computed into a PillarFactorsJob, and the undermined
 * ones are drawn onto a layer that is read back by name.
 */
using System.Drawing;
using System.Linq;
using BrireLix.Spatial.SqlServer;
using BrireLix.Survey.MineModeller;
using BrireLix.Survey.MineModellerGAL;
using BrireLix.Survey.MineModellerSurveyCalcs;
using Xunit;

namespace BrireLix.Tests.MineModellerScreens
{
    public class OfflineMiningTests
    {
        /// <summary>A mined outline (actual) half over its planned outline: the part outside the plan is undermined, the plan's uncovered part overmined.</summary>
        [Fact]
        public void SelectedOutlinesGiveUnderAndOverminedAreasDrawnOnTheirLayer()
        {
            using (var container = new ScreensContainer(false))
            {
                var manager = new BrireLix.Spatial.VU.SceneManager();
                container.Graphics = new BrireLix.Spatial.SurveyXL.SVUMineModellerGAL(new BrireLix.Tests.SurveyXL.SurveyXLTestHost(manager));
                IGraphicLayer actualLayer = container.Graphics.Layers.AddLayer("Actual"), plannedLayer = container.Graphics.Layers.AddLayer("Planned");
                // Actual covers x 0..10 and planned covers x 5..15, both 10 high. They share the
                // strip x 5..10, of area 50, and each has an area of 50 outside the other.
                container.Graphics.Select(container.Graphics.CreateElement(Geometry.FromWKT("POLYGON((0 0,10 0,10 10,0 10,0 0))"), actualLayer));
                container.Graphics.Select(container.Graphics.CreateElement(Geometry.FromWKT("POLYGON((5 0,15 0,15 10,5 10,5 0))"), plannedLayer));
                container.Graphics.CreateElement(Geometry.FromWKT("POLYGON((50 50,60 50,60 60,50 50))"), actualLayer); // not selected
                var actuals = new System.Collections.Generic.List<Geometry>();
                var planned = new System.Collections.Generic.List<Geometry>();
                var job = new PillarFactorsJob();

                var prj = OfflineMiningFunctions.GetPlannedAndActualGeometries(actuals, planned, actualLayer, plannedLayer, container);
                OfflineMiningFunctions.CalculateUnderminedElements(actuals, planned, prj, job);
                OfflineMiningFunctions.CalculateOverMinedElements(actuals, planned, prj, job);
                OfflineMiningFunctions.DrawUnderMinedElements("Under", container, job.Pillars, Color.Blue);

                // The one selected pair makes the single pillar.
                var pillar = job.Pillars.Single();
                Assert.Equal(50, pillar.UnderMined.Single().Area(), 6);
                Assert.Equal(50, pillar.OverMined.Single().Area(), 6);
                // The undermined piece is the actual square's x 0..5 part, and the overmined piece
                // is the plan's x 10..15 part. The small tolerance absorbs rounding in the
                // geometry operations.
                Assert.True(pillar.UnderMined.Single().Bounds().Upper.X <= 5 + 1e-9);
                Assert.True(pillar.OverMined.Single().Bounds().Lower.X >= 10 - 1e-9);
                IGraphicLayer under = container.Graphics.GetGraphicsLayer("Under");
                // Reading the layer back by name shows that DrawUnderMinedElements put exactly the
                // one undermined area on it.
                Assert.Equal(50, container.Graphics.GetElementsInLayer(under).Single().AsGeometry().Area(), 6);
            }
        }
    }
}
