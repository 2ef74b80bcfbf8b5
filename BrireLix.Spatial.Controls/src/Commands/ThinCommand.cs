/*
 * Opens the thinning window. An open frmThin is reused and activated; otherwise a new one receives
 * the Manager and appears at the cursor, owned by the active scene. The command then finishes
 * immediately.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    public class ThinCommand : CommandHandlerBase
    {
        public override string Name => "Thin";

        protected override void OnStartup()
        {
            frmThin form = null;

            foreach (Form f in Application.OpenForms)
            {
                if (f is frmThin)
                { form = f as frmThin; break; }
            }

            if (form == null)
            {
                form = new frmThin();
                form.Manager = this.Manager;

                FormHelpers.ShowAtCursor(form);
                form.Show(Manager.ActiveScene);
            }
            else form.Activate();

            FireOnEnded();
        }
    }
}
