/*
 * Opens the smoothing window once. Application.OpenForms is searched for an instance to activate;
 * if none is found, a new one is created, placed at the cursor and owned by the active scene. The
 * command then ends.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
namespace BrireLix.Spatial.Controls.Commands
{
    public class SmoothCommand : DrawCommandBase
    {
        public override string Name => "Smooth";

        protected override void OnStartup()
        {
            frmSmooth form = null;

            foreach (Form f in Application.OpenForms)
            {
                if (f is frmSmooth)
                { form = f as frmSmooth; break; }
            }

            if (form == null)
            {
                form = new frmSmooth();
                form.Manager = this.Manager;

                FormHelpers.ShowAtCursor(form);
                form.Show(Manager.ActiveScene);
            }
            else form.Activate();

            FireOnEnded();
        }
    }
}
