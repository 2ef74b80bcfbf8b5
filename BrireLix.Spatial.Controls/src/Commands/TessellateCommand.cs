/*
 * Opens the tessellation window once. An open TessellationForm is made visible and activated;
 * otherwise a new one gets the Manager, is placed with FormHelpers.ShowAtCursor and is shown owned
 * by the active scene. Setting Visible first lets a hidden window come back, and the command ends
 * immediately.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms.Draw;

namespace BrireLix.Spatial.Controls.Commands
{
    public class TessellateCommand : CommandHandlerBase
    {
        public override string Name
        {
            get
            {
                return "Tessellate";
            }
        }

        protected override void OnStartup()
        {
            TessellationForm frm = null;
            foreach (Form f in Application.OpenForms)
                if (f is TessellationForm)
                {
                    frm = f as TessellationForm;
                    break;
                }
            if (frm == null)
            {
                frm = new TessellationForm();
                frm.Manager = this.Manager;
                FormHelpers.ShowAtCursor(frm);
                frm.Show(Manager.ActiveScene);
            }
            else
            {
                frm.Visible = true;
                frm.Activate();
            }
            FireOnEnded();
        }

    }
}
