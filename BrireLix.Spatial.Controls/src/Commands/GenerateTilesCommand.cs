/*
 * Shows a single tile generation window, reusing one that is already open, and ends the command at
 * once because the window is modeless.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    public class GenerateTilesCommand:CommandHandlerBase
    {
        public override string Name { get { return "GenerateTiles"; } }

        protected override void OnStartup()
        {
            frmTile frm=null;
            foreach(Form form in Application.OpenForms)
            {
                if(form is frmTile)
                {
                    frm = form as frmTile;
                    break;
                }
            }
            if(frm==null)
            {
                frm=new frmTile();
                // Only a new window gets the active scene; a reused window keeps the scene it was
                // created with.
                frm.Scene = Manager.ActiveScene;

           }
            if(frm.Visible==false)
            frm.Show(Manager.ActiveScene);
            else
                frm.Activate();
            FireOnEnded();
        }
    }
}
