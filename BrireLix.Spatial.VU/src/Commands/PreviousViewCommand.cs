/*
 * Steps the focused scene back to its previous view state once, then ends the command at once.
 */
using BrireLix.Spatial;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
	public class PreviousViewCommand : CommandHandlerBase
	{
		public PreviousViewCommand() { }

        public override string Name => "ViewBack_aspx";

        protected override void OnStartup()
		{
            Manager.FocusedScene.PreviousViewState();
            FireOnEnded();
		}
	}
}
