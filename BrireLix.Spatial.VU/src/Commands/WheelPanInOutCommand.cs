/*
 * Shift plus the mouse wheel moves the active scene along its third pan axis. Each wheel event
 * moves it by a tenth of the world's width plus height, for example 60 wide and 40 high give 10
 * units.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.VU.Commands
{
    public class WheelPanInOutCommand : CommandHandlerBase
    {
        public WheelPanInOutCommand() { }

        public override string Name => "cmd_wheel_panInOut";

        protected override void OnMouseWheel(object sender, MouseEventArgs e)
        {
            // Requires Shift alone, so Shift combined with another modifier does nothing.
            if (Control.ModifierKeys == Keys.Shift)
            {
                if (e.Delta > 0)
                    Manager.ActiveScene.Pan(0, 0, (Manager.ActiveScene.WorldHeight + 
                        Manager.ActiveScene.WorldWidth) / 10);
                else
                    Manager.ActiveScene.Pan(0, 0, -(Manager.ActiveScene.WorldHeight + Manager.ActiveScene.WorldWidth) / 10);
            }
        }

        /// <summary>
        /// Empty override, so cancelling does nothing here.
        /// </summary>
        public override void Cancel()
        {
        }
    }
}
