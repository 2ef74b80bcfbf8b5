/*
 * Opens the cluster designer window once and relays its layer changes to anyone listening on the
 * static UpdateLayerControl event. A new window is given the Manager, shown owned by the active
 * scene and has its LayerChanged wired to the relay. An existing window is activated and made
 * visible again, so a hidden one reappears.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms.Draw;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Commands
{
    public class ClusterDesignerCommand : CommandHandlerBase
    {
        public override string Name
        {
            get
            {
                return "Cluster designer";
            }
        }

        /// <summary>
        /// Because the event is static, subscribers receive changes from any designer window and
        /// stay subscribed across command instances.
        /// </summary>
        public static event frmClusterDesigner.LayerChangedArgs UpdateLayerControl;

        protected override void OnStartup()
        {
            frmClusterDesigner frm = null;
            foreach (Form f in Application.OpenForms)
                if (f is frmClusterDesigner)
                {
                    frm = f as frmClusterDesigner;
                    break;
                }
            if (frm == null)
            {
                frm = new frmClusterDesigner();
                frm.Manager = this.Manager;
                frm.Show(Manager.ActiveScene);

                frm.LayerChanged += Frm_LayerChanged;
            }
            else
            {
                frm.Activate();
                frm.Visible = true;
            }
            FireOnEnded();
        }

        private void Frm_LayerChanged(Layer l)
        {
            // When there are no subscribers, the change is dropped.
            UpdateLayerControl?.Invoke(l);
            return;
        }
    }
}
