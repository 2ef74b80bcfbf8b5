/*
 * Pans the focused scene once along depth by a fortieth of world height plus width, then ends; 300
 * plus 500 gives a step of 20.
 */
using BrireLix.Spatial;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
	public class PanIntoCommand : CommandHandlerBase
	{
		public PanIntoCommand() {}

        public override string Name => "Bakward_aspx";

        protected override void OnStartup()
        {
            Manager.FocusedScene.Pan(0,0,(Manager.FocusedScene.WorldHeight + Manager.FocusedScene.WorldWidth) / 40.0);
            FireOnEnded();
        }
	}
}
