/*
 * Opens the surface trimming window, registered under the name TrimSurface, or activates an open
 * frmTrimSurface. A new window receives the Manager, is placed with FormHelpers.ShowAtCursor and
 * is shown owned by the active scene. The command ends at once, leaving the window open.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms.Draw;

namespace BrireLix.Spatial.Controls.Commands
{
    public class TrimCommand : CommandHandlerBase
    {
        public override string Name
        {
            get
            {
                return "TrimSurface";
            }
        }
        protected override void OnStartup()
        {
            frmTrimSurface frm = null;
            foreach (Form f in Application.OpenForms)
                if (f is frmTrimSurface)
                {
                    frm = f as frmTrimSurface;
                    break;
                }
            if (frm == null)
            {
                frm = new frmTrimSurface();
                frm.Manager = this.Manager;
                FormHelpers.ShowAtCursor(frm);
                frm.Show(Manager.ActiveScene);
            }
            else
                frm.Activate();
            FireOnEnded();
        }
    }
}
