/*
 * Extension that places a form just above the mouse pointer, kept inside the screen's working
 * area.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public static class FormHelpers
    {
        /// <summary>
        /// Sets the form's bottom edge at the cursor and clamps the top to 0. It then shifts the
        /// form left if it would pass the right edge; for example, width 1920, form 300 and cursor
        /// x 1800 give x = 1620.
        /// </summary>
        public static void ShowAtCursor(this Form frm)
        {
            var x = Control.MousePosition.X;
            var y = Control.MousePosition.Y;
            y -= frm.Height;
            if (y < 0)
                y = 0;
            if ((x + frm.Width) > Screen.FromControl(frm).WorkingArea.Right)
            {
                x = (Screen.FromControl(frm).WorkingArea.Right - frm.Width);
            }
            frm.SetDesktopLocation(x, y);
        }
    }
}
