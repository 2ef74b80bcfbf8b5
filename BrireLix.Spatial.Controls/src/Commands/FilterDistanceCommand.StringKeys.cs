/*
 * Opens the distance filter window for the current manager, or activates an existing one, and ends
 * the command at once while the window stays open.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Commands {
    public class FilterDistanceCommand : CommandHandlerBase {

        public FilterDistanceCommand() {
        }

        #region IVUCommand Members

        public override string Name {
            get { return "<STR_FilterDistanceCommand>"; }
        }

        #endregion

        #region Implementation

        protected override void OnStartup() {
            frmFilterDistance frm = null;

            foreach (Form f in Application.OpenForms) {
                if (f is frmFilterDistance) {
                    frm = f as frmFilterDistance;
                    break;
                }
            }

            if (frm == null) {
                frm = new frmFilterDistance();
                frm.Manager = this.Manager;
                // ShowAtCursor runs only for a new window and before Show. A reused window keeps
                // its current place.
                FormHelpers.ShowAtCursor(frm);
                frm.Show(Manager.ActiveScene);
            }
            else {
                frm.Activate();
            }

            this.FireOnEnded();
        }

        #endregion
    }
}
