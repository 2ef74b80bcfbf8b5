/*
 * Opens the auto-cluster window as a single instance, reusing an open frmAutoCluster or creating a
 * modeless one owned by the active scene. The command then ends at once.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands {
    public class AutoClusterCommand : CommandHandlerBase {
        public AutoClusterCommand() : base() {
        }

        public override string Name {
            get { return "Auto-cluster layer(s)..."; }
        }

        protected override void OnStartup() {
            frmAutoCluster Frm = null;
            foreach (var f in Application.OpenForms) {
                if (f is frmAutoCluster) {
                    Frm = f as frmAutoCluster;
                    break;
                }
            }

            if (Frm == null) {
                Frm = new frmAutoCluster();
                Frm.Manager = Manager;
                Frm.Show(Manager.ActiveScene);
                // Only a newly created window is subscribed, so each window's LayerChanged
                // notifications are forwarded to the static UpdateLayerControl event once.
                Frm.LayerChanged += (_layer, format, _color) => UpdateLayerControl(_layer, format, _color);
            }
            else {
                Frm.Activate();
                Frm.Visible = true;
            }
            FireOnEnded();
        }

        /// <summary>
        /// Static, so a listener receives layer changes from every window this command creates,
        /// whichever command instance created it.
        /// </summary>
        public static event frmAutoCluster.LayerChangedArgs UpdateLayerControl;
    }

}
