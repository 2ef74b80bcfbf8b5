/*
 * Shows the survey extrapolation form as a modal dialog over the active scene, giving it the
 * command's manager, then releases the form and reports the command finished.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Commands {
    public class ExtrapolateSurveyCommand : CommandHandlerBase {

        public ExtrapolateSurveyCommand() {
        }

        #region IVUCommand Members

        public override string Name {
            get { return "<STR_ExtrapolateSurveyCommand>"; }
        }

        #endregion

        #region Implementation

        /// <summary>
        /// Runs the survey extrapolation dialog modally; the command ends only after the dialog
        /// closes.
        /// </summary>
        protected override void OnStartup() {
            frmExtrapolateSurvey frm = new frmExtrapolateSurvey();
            // Assigned before ShowDialog, so the form has the manager from its first display.
            frm.Manager = this.Manager;
            frm.ShowDialog(this.Manager.ActiveScene);
            // A form shown with ShowDialog is not disposed when it closes, so it is released here.
            frm.Dispose();

            this.FireOnEnded();
        }

        #endregion
    }
}
