/*
 * Opens the drape window in viewplane mode, or brings an existing one forward. Only frmDrape
 * windows with DrapeViewplane set are reused, so a plain drape window opened by DrapeCommand is
 * left alone and both can be open at once. The command ends straight away while the window stays
 * open, owned by the active scene.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms.Draw;

namespace BrireLix.Spatial.Controls.Commands
{
    public class DrapeToViewplaneCommand : CommandHandlerBase
    {
        public override string Name
        {
            get
            {
                return "DrapeToViewplane";
            }
        }


        protected override void OnStartup()
        {
            frmDrape frm = null;
            foreach (Form f in Application.OpenForms)
                if (f is frmDrape)
                {
                    if (((frmDrape)f).DrapeViewplane)
                    {
                        frm = f as frmDrape;
                        break;
                    }
                }
            if (frm == null)
            {
                
                frm = new frmDrape() { DrapeViewplane=true, Manager=this.Manager,Text= "Drape to Viewplane" };
                FormHelpers.ShowAtCursor(frm);
                frm.Show(Manager.ActiveScene);
            }
            else
                frm.Activate();
            FireOnEnded();
        }
    }
}
