/*
 * Zooms the active scene out by a factor of 1.4 each time the left button is released. The
 * distance from the clicked world point to the view center is scaled by the same factor, and a
 * zoom-out cursor is shown while the command is active.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class ZoomOutCommand : CommandHandlerBase
    {
        SPoint3D start;
        Cursor prevCursor;
        Cursor cursor = new Cursor(typeof(SpatialVUScene), "Cursors.Cursor_ZoomOutPointer.cur");

        public ZoomOutCommand() { }

        public override string Name => "cmd_zoom_out";
        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                start = Manager.ActiveScene.ScreenCoordsToWorld(e.X, e.Y);
            }
        }

        protected override void OnMouseUp(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var t = Manager.ActiveScene.ScreenCoordsToWorld(e.X, e.Y);
                var c = Manager.ActiveScene.Center;
                // Example: a click at world 0 with center 10 and scale 5 gives scale 7 and center
                // 14. No upper limit on the scale is checked.
                Manager.ActiveScene.SetViewScalePosition(Manager.ActiveScene.ViewScale * 1.4, 
                    t + ((c - t) * 1.4));
            }
        }

        protected override void OnStartup()
        {
            // OnCleanup restores this saved cursor.
            prevCursor = Manager.Cursor;
            Manager.Cursor = cursor;
            Manager.Prompt("cmd_prompt_click_to_pull_back");
        }

        protected override void OnCleanup()
        {
            Manager.AllowSaveState = true;
            Manager.Cursor = prevCursor;
        }
    }
}
