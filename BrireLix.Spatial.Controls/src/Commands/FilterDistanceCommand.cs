/*
 * Opens the distance-filter window. An instance already listed in Application.OpenForms is reused
 * and activated; otherwise a new one gets the Manager, is placed at the cursor and is shown owned
 * by the active scene. Either way, the command ends at once.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    public class FilterDistanceCommand : CommandHandlerBase
    {
        public override string Name => "FilterDistance";
        protected override void OnStartup()
        {
            frmFilterDistance form = null;

            foreach (Form f in Application.OpenForms)
            {
                if (f is frmFilterDistance)
                { form = f as frmFilterDistance; break; }
            }

            if (form == null)
            {
                form = new frmFilterDistance();
                form.Manager = this.Manager;

                FormHelpers.ShowAtCursor(form);
                form.Show(Manager.ActiveScene);
            }
            else form.Activate();

            FireOnEnded();
        }
    }
}
