/*
 * Pans the focused scene once along depth by minus a fortieth of world height plus width, then
 * ends at once.
 */
using BrireLix.Spatial;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
	public class PanOutCommand : CommandHandlerBase
	{
		public PanOutCommand() {}

        public override string Name => "Forward_aspx";

        protected override void OnStartup()
        {
            Manager.FocusedScene.Pan(0, 0, -(Manager.FocusedScene.WorldHeight + Manager.FocusedScene.WorldWidth) / 40.0);
            FireOnEnded();
		}
	}
}
