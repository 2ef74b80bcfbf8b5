/*
 * Opens, or brings forward, a single modeless orientation window bound to the manager and active
 * scene, where the user sets the view direction. Startup looks through the open forms for an
 * existing window and builds a new one only when none is found, so repeated runs share one window.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// Command to allow user to interactively set the view to an arbitrary view direction
    /// </summary>
    public class SetViewOrientationCommand:CommandHandlerBase
    {
        public string AngleDisplayFormat { get => _AngleDisplayFormat; set => _AngleDisplayFormat = value; }


        /// <param name="angleDisplayFormat">Format to use for display angle in form's text box for 'rot' and 'yday'</param>
        public SetViewOrientationCommand(string angleDisplayFormat)
        {
            _AngleDisplayFormat = angleDisplayFormat;
        }

        /// <summary>
        /// The field initializer runs before the constructor body, so the constructor's argument
        /// always replaces this default.
        /// </summary>
        string _AngleDisplayFormat = "0.00";

        public override string Name { get { return "SetViewOrientation"; } }

        protected override void OnStartup()
        {
            /* Fetch form if one exists in loaded forms */
            frmGetOrientation frm = null;
            foreach (Form form in Application.OpenForms)
            {
                if (form is frmGetOrientation)
                {
                    frm = form as frmGetOrientation;
                }
            }

            /* Construct one if we need to */
            if (frm == null)
            {
                frm = new frmGetOrientation();
                frm.Manager = Manager;
                // Places the new window so its bottom edge sits at the mouse pointer: a form 200
                // pixels high, opened with the pointer at y 500, starts at y 300.
                frm.SetDesktopLocation(Control.MousePosition.X, Control.MousePosition.Y - frm.Height);
                frm.Show(Manager.ActiveScene);
            }
            else /* Otherwise, activate it */

                frm.Activate();
            FireOnEnded();
        }
    }
}
