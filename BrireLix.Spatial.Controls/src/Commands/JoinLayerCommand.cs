/*
 * Shows the join window modally over the active scene and ends only after it closes. The using
 * block disposes it, because a form shown with ShowDialog is not disposed when it closes.
 */
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Commands;

public class JoinLayerCommand : BrireLix.Spatial.VU.Commands.CommandHandlerBase {

    public JoinLayerCommand() {
    }

    #region IVUCommand Members

    public override string Name {
        get { return "<STR_JoinLayerCommand>"; }
    }

    #endregion

    #region Implementation

    protected override void OnStartup() {
        using (frmJoin frm = new frmJoin()) {
            frm.Manager = this.Manager;
            frm.ShowDialog(this.Manager.ActiveScene);
        }

        this.FireOnEnded();
    }

    #endregion
}
