/*
 * Calls NextViewState on the focused scene and ends straight away; the command handles no mouse
 * input.
 */
namespace BrireLix.Spatial.VU.Commands
{
    public class NextViewCommand : CommandHandlerBase
    {
        public NextViewCommand()
            : base()
        {
        }

        public override string Name
        {
            get { return "Next View"; }
        }

        protected override void OnStartup()
        {
            Manager.FocusedScene.NextViewState();
            FireOnEnded();
        }
    }
}
