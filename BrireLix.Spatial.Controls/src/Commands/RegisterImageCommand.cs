/*
 * Opens the image-registration window for exactly one highlighted Image3D. The highlight count and
 * the geometry type are checked first, and any mismatch shows the same message and ends the
 * command. An open frmRegisterImage is reused, otherwise a new one is created and shown owned by
 * the active scene. The command ends immediately while the window stays open.
 */
using BrireLix.Spatial.Controls.Forms.Geometries;
using BrireLix.Spatial.Primitives;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.Rendering;
using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    public class RegisterImageCommand : CommandHandlerBase
    {
        public RegisterImageCommand()
            : base()
        {
        }

        /// <summary>
        ///		Gets the name of this command.
        /// </summary>
        /// <value></value>
        public override String Name
        {
            get { return "Register Image..."; }
        }

        /// <summary>
        ///		Called when this <see cref = "ICommand" />'s usage starts.
        /// </summary>
        protected override void OnStartup()
        {

            //Check only one selected
            if (Manager.HighlightedGeometriesCount() != 1)
            {
                MessageBox.Show("1 highlighted image must be selected.");
                FireOnEnded();
                return;
            }

            // The cast yields null when the single highlighted geometry's base object is not an
            // Image3D, which the next check turns into the same message.
            var img = Manager.HighlightedGeometries()[0].BaseObject() as Image3D;

            //Test valid geometry
            if (img == null)
            {
                MessageBox.Show("1 highlighted image must be selected.");
                FireOnEnded();
                return;
            }

            frmRegisterImage frm = null;
            foreach (var form in Application.OpenForms)
            {
                if (form is frmRegisterImage)
                {
                    frm = form as frmRegisterImage;
                    break;
                }
            }
            if (frm == null)
            {
                frm = new frmRegisterImage();
                frm.Manager = Manager;
                frm.Image = img;
                frm.Show(Manager.ActiveScene);
            }
            else
            {
                // A reused window is pointed at the newly selected image and made visible, because
                // it may have been hidden rather than closed.
                frm.Image = img;
                frm.Visible = true;
                frm.Activate();
            }


            FireOnEnded();
        }
    }
}
