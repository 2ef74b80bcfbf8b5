/*
 * Clears the whole selection, redraws the scenes and ends at once, all under a wait cursor on the
 * focused scene.
 */
namespace BrireLix.Spatial.VU.Commands
{
    public class UnSelectAllCommand : CommandHandlerBase
    {
        public UnSelectAllCommand() { }

        public override string Name => "cmd_unselect_all";
        protected override void OnStartup()
        {
            using (new WaitCursor(Manager.FocusedScene))
            {
                Manager?.UnSelectAll();
                Manager?.RefreshScenes();
                FireOnEnded();
            }
        }
    }
}
