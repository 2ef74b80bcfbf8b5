/*
 * Runs the manager's FlipSelection under a wait cursor on the focused scene, redraws the scenes
 * and ends at once.
 */
namespace BrireLix.Spatial.VU.Commands
{
    public class FlipSelectionCommand : CommandHandlerBase
    {
        public FlipSelectionCommand()
            : base()
        {
        }

        public override string Name
        {
            get { return "Flip Selection"; }
        }

        protected override void OnStartup()
        {
            var waitCursor = new WaitCursor(Manager.FocusedScene);
            try
            {
                Manager.FlipSelection();
                Manager.RefreshScenes();
                FireOnEnded();
            }
            finally
            {
                // Disposing in finally removes the wait cursor even when flipping or redrawing
                // throws.
                waitCursor.Dispose();
            }
        }
    }
}
