/*
 * Opens the ordinary drape window or activates one that is already open. It reuses only a frmDrape
 * whose DrapeViewplane is false, leaving any viewplane drape window untouched. A new window gets
 * the Manager, is placed through FormHelpers.ShowAtCursor and is shown owned by the active scene,
 * and the command ends at once.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Windows;
using BrireLix.Spatial.Objects;
using BrireLix.Spatial.Scenes;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.Forms.Draw;

namespace BrireLix.Spatial.Controls.Commands
{
    public class DrapeCommand : CommandHandlerBase
    {
        public override string Name
        {
            get
            {
                return "Drape";
            }
        }

        protected override void OnStartup()
        {
            frmDrape frm = null;
            foreach (Form f in Application.OpenForms)
                if (f is frmDrape)
                {
                    if (!((frmDrape)f).DrapeViewplane)
                    {
                        frm = f as frmDrape;
                        break;
                    }
                }
            if (frm == null)
            {
                frm = new frmDrape();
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
