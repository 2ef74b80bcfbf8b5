/*
 * Opens the circle window. An existing frmAddCircle found among the open forms is activated;
 * otherwise a new one is created with the Manager, placed at the cursor and shown owned by the
 * active scene. The command ends at once.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
namespace BrireLix.Spatial.Controls.Commands
{
    public class ShowDrawCircleCommand : CommandHandlerBase
    {

        public override string Name { get { return "DrawCircle"; } }
        protected override void OnStartup()
        {
            frmAddCircle form = null;

            foreach (Form f in Application.OpenForms)
            {
                if (f is frmAddCircle)
                { form = f as frmAddCircle; break; }
            }

            if (form == null)
            {
                form = new frmAddCircle();
                form.Manager = this.Manager;

                FormHelpers.ShowAtCursor(form);
                form.Show(Manager.ActiveScene);
            }
            else form.Activate();

            FireOnEnded();
        }
    }

}
