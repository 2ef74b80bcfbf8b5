/*
 * Opens the dynamic aggregation window for the current manager, or activates one that is already
 * open, and then ends the command right away while the window stays open. The existing window is
 * found by scanning Application.OpenForms for the first form of that type. Any exception is shown
 * in a message box.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    public class DynamicAggregationCommand : CommandHandlerBase {

        public DynamicAggregationCommand() : base() {
        }

        #region IVUCommand Members

        public override string Name {
            get { return "<STR_DynamicAggregationCommand>"; }
        }

        #endregion

        #region Implementation

        protected override void OnStartup() {
            try {
                frmDynamicAggregation frm = null;

                foreach (Form f in Application.OpenForms) {
                    if (f is frmDynamicAggregation) {
                        frm = f as frmDynamicAggregation;
                        break;
                    }
                }

                if (frm == null) {
                    frm = new frmDynamicAggregation();
                    frm.Manager = this.Manager;
                    frm.Show(Manager.ActiveScene);
                }
                else {
                    frm.TopLevel = true;
                    frm.Activate();
                }
                // FireOnEnded is inside the try block, so an exception raised while opening the
                // window skips it.
                FireOnEnded();
            }
            catch (Exception ex) {
                System.Windows.Forms.MessageBox.Show("<STR_DynamicAggregationCommandException>" + ex.Message);
            }
        }

        #endregion
    }
}
