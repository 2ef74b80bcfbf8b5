/*
 * Ends at once if no layer for new objects can be obtained under the default name. Otherwise it
 * opens the excavation instructions window, or reuses an existing one found in
 * Application.OpenForms, and ends while the window stays open.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands {
    public class ExcavationInstructionCommand : DrawCommandBase {
        /// <summary>
        /// The name passed to GetNewObjectLayer on startup. The property lets callers change it
        /// before the command starts.
        /// </summary>
        private string mDefaultExcavationLayerName = "Construction Zone";

        public ExcavationInstructionCommand() {
        }

        #region IVUCommand Members

        public override string Name {
            get { return "Draw Excavation Instructions"; }
        }

        public string DefaultExcavationLayerName
        {
            get { return mDefaultExcavationLayerName; }
            set { mDefaultExcavationLayerName = value; }
        }

        #endregion

        #region Implementation

        protected override void OnStartup() {

            // FireOnEnded here does not return, so the command returns itself when the layer lookup
            // fails.
            if (GetNewObjectLayer(DefaultExcavationLayerName) == null) { FireOnEnded(); return; }

            frmExcavationInstructions frm = null;
            foreach (Form f in Application.OpenForms) {
                if (f is frmExcavationInstructions) {
                    frm = f as frmExcavationInstructions;
                    break;
                }
            }
            if (frm == null) {
                frm = new frmExcavationInstructions();
                frm.Manager = this.Manager;
                frm.Show(Manager.ActiveScene);
            }
            else {
                // Visible is set so a reused window that is hidden reappears before it is
                // activated.
                frm.Visible = true;
                frm.Activate();
            }
            FireOnEnded();
        }
        #endregion
    }
}
