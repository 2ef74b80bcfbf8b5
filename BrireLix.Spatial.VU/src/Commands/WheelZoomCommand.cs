/*
 * Zooms the active scene with the bare mouse wheel by a factor of 1.2. The distance from the world
 * point under the cursor to the view center is scaled by the same factor as the view scale.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class WheelZoomCommand : CommandHandlerBase
    {
        public WheelZoomCommand() { }

        public override string Name => "cmd_wheel_zoom";

        protected override void OnMouseWheel(object sender, MouseEventArgs e)
        {
            if (Control.ModifierKeys == Keys.None)
            {
                var t = Manager.ActiveScene.ScreenCoordsToWorld(e.X, e.Y);
                var c = Manager.ActiveScene.Center;
                // Zooming in needs forward scrolling and a ViewScale above 1. Backward scrolling
                // zooms out at any scale, and a zero delta does nothing.
                if (e.Delta > 0 && Manager.ActiveScene.ViewScale > 1)
                {                    
                    // Example: cursor at world 0, center 12 and scale 10 give scale 8.33 and
                    // center 0 + 12 / 1.2 = 10.
                    Manager.ActiveScene.SetViewScalePosition(Manager.ActiveScene.ViewScale / 1.2,
                        t + ((c - t) / 1.2));
                }
                else if (e.Delta < 0) 
                {
                    Manager.ActiveScene.SetViewScalePosition(Manager.ActiveScene.ViewScale * 1.2,
                        t + ((c - t) * 1.2));
                }                
            }
        }

        public override void Cancel()
        {
        }
    }
}
