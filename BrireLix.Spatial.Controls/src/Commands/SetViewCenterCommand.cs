/*
 * Finds an open frmSetViewCenter and activates it, or creates one, hands it the Manager and shows
 * it owned by the active scene, so repeated runs reuse one window.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms.Draw;

namespace BrireLix.Spatial.Controls.Commands
{
    public class SetViewCenterCommand : CommandHandlerBase
    {
        public override string Name
        {
            get
            {
                return "SetViewCenter";
            }
        }


        protected override void OnStartup()
        {
            frmSetViewCenter frm = null;
            foreach (Form f in Application.OpenForms)
                if (f is frmSetViewCenter)
                {
                    frm = f as frmSetViewCenter;
                    break;
                }
            if (frm == null)
            {
                frm = new frmSetViewCenter();
                frm.Manager = this.Manager;
                frm.Show(Manager.ActiveScene);
            }
            else
                frm.Activate();
            FireOnEnded();
        }
    }
}
