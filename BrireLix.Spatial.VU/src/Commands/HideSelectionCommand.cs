/*
 * Hides every highlighted geometry, redraws the scenes and ends at once, all under a wait cursor
 * on the focused scene.
 */
namespace BrireLix.Spatial.VU.Commands
{
    public class HideSelectionCommand : CommandHandlerBase
    {
        public HideSelectionCommand()
            : base()
        {
        }

        public override string Name
        {
            get { return "Hide Selection"; }
        }

        protected override void OnStartup()
        {
            var waitCursor = new WaitCursor(Manager.FocusedScene);
            try
            {
                foreach (var geo in Manager.HighlightedGeometries())
                {
                    // Only Visible changes; nothing here alters the highlight.
                    geo.Visible = false;
                }
                Manager.RefreshScenes();
                FireOnEnded();
            }
            finally
            {
                // Disposing in finally removes the wait cursor even if hiding or redrawing throws.
                waitCursor.Dispose();
            }
        }
    }
}
