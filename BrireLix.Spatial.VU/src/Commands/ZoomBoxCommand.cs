/*
 * Zooms the active scene to a rectangle dragged with the left button, or zooms in by 1.4 around a
 * click when the drag is too small. Mouse-down records the screen start, and mouse-move grows the
 * screen-space rect and requests a dynamics redraw. Drawer paints the rect while it is subscribed
 * to DrawDynamics between OnStartup and OnCleanup. Mouse-up converts the rect to world
 * coordinates, zooms, and resets it.
 */
using System;
using System.Drawing;
using Point = System.Drawing.Point;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class ZoomBoxCommand : CommandHandlerBase
    {
        /// <summary>
        /// Drag box in screen pixels, where Rectangle.Empty means no drag is in progress. Width and
        /// height go negative when dragging up or left.
        /// </summary>
        Rectangle rect;
        SPoint3D start;
        Cursor prevCursor;
        /// <summary>
        /// Loaded from a cursor resource stored with the SpatialVUScene type.
        /// </summary>
        Cursor cursor = new Cursor(typeof(SpatialVUScene), "Cursors.Cursor_ZoomWindow.cur");

        public ZoomBoxCommand() { }

        /// <summary>
        /// Draws only on the active scene, as a half-transparent white fill (alpha 128) with a
        /// one-pixel black outline.
        /// </summary>
        private void Drawer(SpatialVUScene scene, System.Drawing.Graphics g)
        {
            if (g != null && scene == Manager.ActiveScene)
            {
                using (var brush = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(128, System.Drawing.Color.White)))
                using (var pen = new System.Drawing.Pen(System.Drawing.Color.Black, 1))
                {
                    g.FillRectangle(brush, rect);
                    g.DrawRectangle(pen, rect);
                }
            }
        }

        public override string Name => "cmd_zoom_box";
        double startX, startY;

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                start = Manager.ActiveScene.ScreenCoordsToWorld(e.X, e.Y);
            }
            // The start is recorded for any button, but only left-button moves use it.
            startX = e.X;
            startY = e.Y;
        }

        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                // The first move creates a zero-size rect at the start point. Later moves only
                // resize it and redraw when the size actually changes.
                if (rect != Rectangle.Empty)
                {
                    if (rect.Height != (e.Y - rect.Y) || rect.Width != (e.X - rect.X))
                    {
                        rect.Height = e.Y - rect.Y;
                        rect.Width = e.X - rect.X;
                        Manager.RefreshDynamics();
                    }
                }
                else
                {
                    rect = new Rectangle(new Point((int)startX, (int)startY), new Size(0, 0));
                    Manager.RefreshDynamics();
                }
            }
        }

        protected override void OnMouseUp(object sender, MouseEventArgs e)
        {
            Manager.ActiveScene.AllowSaveState = true;
            // Both sides must exceed 8 pixels in either direction; smaller drags are treated as
            // clicks.
            if (!rect.IsEmpty && (Math.Abs(rect.Width) > 8 && Math.Abs(rect.Height) > 8))
            {
                BoundingBox area = new BoundingBox();
                // Screen y grows downward, so the bottom-left corner becomes the lower world
                // corner and the top-right corner the upper one.
                area.Lower = Manager.ActiveScene.ScreenCoordsToWorld(rect.Left, rect.Bottom);
                area.Upper = Manager.ActiveScene.ScreenCoordsToWorld(rect.Right, rect.Top);
                Manager.ActiveScene.Zoom(area, false);                
            }
            else
            {
                var t = Manager.ActiveScene.ScreenCoordsToWorld(e.X, e.Y);
                var c = Manager.ActiveScene.Center;
                // A left click zooms in by 1.4 only while ViewScale is above 1. For example, scale
                // 14 becomes 10 and the center moves to t + (c - t) / 1.4.
                if (e.Button == MouseButtons.Left && Manager.ActiveScene.ViewScale > 1)
                {
                    Manager.ActiveScene.SetViewScalePosition(Manager.ActiveScene.ViewScale / 1.4,
                        t + ((c - t) / 1.4));
                }
            }
            // Reset so the next mouse-down starts a fresh box.
            rect = Rectangle.Empty;
        }

        protected override void OnStartup()
        {
            prevCursor = Manager.Cursor;
            Manager.Cursor = cursor;
            Manager.Prompt("cmd_prompt_drag_out_zoom");
            // Paired with the unsubscribe in OnCleanup; without it Drawer stays attached to
            // DrawDynamics.
            Manager.DrawDynamics += Drawer;
        }

        protected override void OnCleanup()
        {
            Manager.AllowSaveState = true;
            Manager.Cursor = prevCursor;
            Manager.DrawDynamics -= Drawer;
        }
    }
}
