/*
 * Shows the tile generation window over the active scene and ends at once. An existing window is
 * reused; if it is hidden it is shown again, otherwise it is only activated.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands;

public class GenerateTilesCommand : BrireLix.Spatial.VU.Commands.CommandHandlerBase {
    public GenerateTilesCommand() {
    }

    #region IVUCommand Members

    public override string Name {
        get { return "<STR_GenerateTilesCommand>"; }
    }

    #endregion

    #region Implementation

    protected override void OnStartup() {
        frmTile frm = null;

        foreach (Form f in Application.OpenForms) {
            if (f is frmTile) {
                frm = f as frmTile;
                break;
            }
        }
        if (frm == null) {
            frm = new frmTile();
            // The scene is set only when the window is created, so a reused window keeps the scene
            // it was first given.
            frm.Scene = this.Manager.ActiveScene;
        }

        if (!frm.Visible) {
            frm.Show(Manager.ActiveScene);
        }
        else {
            frm.Activate();
        }

        this.FireOnEnded();
    }

    #endregion
}
