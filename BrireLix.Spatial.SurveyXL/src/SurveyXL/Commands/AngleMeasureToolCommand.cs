/*
 * Runs the AngleMeasureTool command: each startup builds a new AngleTool on the scene given to the
 * constructor and calls Show on it. It then signals that the command has ended once Show returns.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Survey.MineModeller;

namespace BrireLix.Spatial.SurveyXL.Commands
{
	public class AngleMeasureToolCommand : CommandHandlerBase
    {
        private SpatialVUScene m_Scene;

        public AngleMeasureToolCommand(SpatialVUScene theScene)
        {
            m_Scene = theScene;
        }

        public override string Name
        {
            get
            {
                return "AngleMeasureTool";
            }
        }

        protected override void OnStartup()
        {
            AngleTool viewer = new AngleTool(m_Scene);
            viewer.Show();

            FireOnEnded();
        }
    }
}
