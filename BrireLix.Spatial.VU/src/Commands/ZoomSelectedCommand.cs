/*
 * Zooms the focused scene to the combined bounds of all highlighted geometries and ends at once
 * without waiting for input.
 */
namespace BrireLix.Spatial.VU.Commands
{
    public class ZoomSelectedCommand : CommandHandlerBase
    {
        public ZoomSelectedCommand() { }

        public override string Name => "cmd_zoom_selection";
        protected override void OnStartup()
        {
            // Accumulation starts from BoundingBox.Null, so with nothing highlighted that box is
            // passed to Zoom unchanged.
            BoundingBox bounds = BoundingBox.Null;
            foreach (var g in Manager.HighlightedGeometries())
            {
                bounds.UnionWithBox(g.Bounds());
            }
                       
            Manager.FocusedScene.Zoom(bounds, true);

            // Finish the command (we don't wait for input)
            FireOnEnded();
        }
    }
}
