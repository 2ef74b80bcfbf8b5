/*
 * Control plus the mouse wheel rotates the active scene about the world point under the mouse by
 * 2π/100, which is 3.6 degrees, per wheel event. Scrolling forward turns by the negative angle,
 * and any other delta turns by the positive one.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class WheelRotate2DCommand : CommandHandlerBase
    {
        public WheelRotate2DCommand() { }

        public override string Name => "cmd_wheel_2DRotation";

        protected override void OnMouseWheel(object sender, MouseEventArgs e)
        {
            if (Control.ModifierKeys == Keys.Control)
            {
                double delta = (2 * Math.PI / 100);
                if (e.Delta > 0)
                    Manager.ActiveScene.Rotate(-delta, Manager.MouseWorldLocation());
                else
                    Manager.ActiveScene.Rotate(delta, Manager.MouseWorldLocation());
            }
        }

        public override void Cancel()
        {
        }
    }
}
