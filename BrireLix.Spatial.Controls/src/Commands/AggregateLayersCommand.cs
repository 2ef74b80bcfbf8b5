/*
 * Opens the aggregate layers window as a single instance. An AggregateLayersForm that is already
 * open is found among the application's open forms, brought forward and made visible. Otherwise a
 * new one receives the manager and is shown modeless, owned by the active scene. The command then
 * ends immediately, without waiting for the window.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands {

    public class AggregateLayersCommand : CommandHandlerBase {
        public AggregateLayersCommand() : base() {
        }

        public override string Name {
            get { return "Aggregate layers..."; }
        }

        protected override void OnStartup() {
            AggregateLayersForm Frm = null;
            foreach (var f in Application.OpenForms) {
                if (f is AggregateLayersForm) {
                    Frm = f as AggregateLayersForm;
                    break;
                }
            }

            if (Frm == null) {
                Frm = new AggregateLayersForm();
                Frm.Manager = Manager;
                Frm.Show(Manager.ActiveScene);
            }
            else {
                Frm.Activate();
                Frm.Visible = true;
            }
            FireOnEnded();
        }
    }

}
