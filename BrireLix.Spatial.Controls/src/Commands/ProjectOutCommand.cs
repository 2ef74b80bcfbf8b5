/*
 * Opens the single project-out window, or activates the first frmProjectOut already open. A new
 * one receives the Manager, is positioned with FormHelpers.ShowAtCursor and is owned by the active
 * scene. The command then ends immediately, leaving the window open.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms.Draw;

namespace BrireLix.Spatial.Controls.Commands
{
    public class ProjectOutCommand : DrawCommandBase
    {
        public override string Name
        {
            get
            {
                return "ProjectOut";
            }
        }

        protected override void OnStartup()
        {
            frmProjectOut frm = null;
            foreach (Form f in Application.OpenForms)
                if (f is frmProjectOut)
                {
                    frm = f as frmProjectOut;
                    break;
                }
            if (frm == null)
            {
                frm = new frmProjectOut();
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
