/*
 * Shows the select-by-location dialog modally over the active scene and ends the command once it
 * closes, whatever its result.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    public class SelectByLocationCommand : CommandHandlerBase
    {
        public override string Name => "Select by location";

        protected override void OnStartup()
        {
            frmSelectByLocation frm = new frmSelectByLocation() { Mananger = Manager };
            frm.ShowDialog(Manager.ActiveScene);
            frm.Dispose();
            FireOnEnded();
        }
    }
}
