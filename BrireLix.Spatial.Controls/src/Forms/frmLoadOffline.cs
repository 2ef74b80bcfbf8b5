// The dialog LoadOfflineCommand shows (exists nowhere else): it lists the layers that are not loaded automatically
// (offline layers) and loads them through SceneManager.LoadOfflineLayers, naming each layer as it goes; Stop ends the run
// after the layer being loaded.
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Forms
{
    public class frmLoadOffline : Form
    {
        private readonly ListBox lstLayers = new ListBox { Dock = DockStyle.Fill };
        private readonly Label lblStatus = new Label { Dock = DockStyle.Bottom, Height = 20 };
        private readonly Button cmdLoad = new Button { Text = "Load" };
        private readonly Button cmdClose = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
        /// <summary>
        /// Set through Manager; LoadLayers uses it without a null check, so it must be set before
        /// Load is clicked.
        /// </summary>
        private SceneManager manager;
        /// <summary>
        /// Shared by the button, closing and progress handlers: loading marks a run in progress,
        /// stop asks it to end.
        /// </summary>
        private bool loading, stop;

        public frmLoadOffline()
        {
            Text = "Load Offline Layers";
            Width = 360;
            Height = 320;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            buttons.Controls.AddRange(new Control[] { cmdClose, cmdLoad });
            Controls.Add(lstLayers);
            Controls.Add(lblStatus);
            Controls.Add(buttons);
            CancelButton = cmdClose;
            // While a run is in progress the same button acts as Stop, so a click only sets the
            // flag and never starts a second run.
            cmdLoad.Click += (s, e) => { if (loading) stop = true; else LoadLayers(); };
            // Closing during a run is cancelled and turned into a stop request, so the form stays
            // open until LoadLayers returns.
            FormClosing += (s, e) => { if (loading) { stop = true; e.Cancel = true; } };
        }

        public SceneManager Manager
        {
            get { return manager; }
            set
            {
                manager = value;
                lstLayers.Items.Clear();
                // The list only shows layers, including nested ones, that have AutoLoad off and a
                // loader, by their description.
                if (value != null)
                    lstLayers.Items.AddRange(value.LayerSet.ItemsPlusDescendents.Where(l => !l.AutoLoad && l.Loader != null).Select(l => (object)l.Description).ToArray());
            }
        }

        private void LoadLayers()
        {
            loading = true;
            stop = false;
            cmdLoad.Text = "Stop";
            try
            {
                Exception error = manager.LoadOfflineLayers(key =>
                {
                    lblStatus.Text = "Loading " + key + "...";
                    // DoEvents lets pending clicks and close requests run here, which is the only
                    // point where stop can change during the run.
                    Application.DoEvents();
                    return !stop;
                });
                manager.RefreshScenes();
                // An error takes precedence, so a stopped run that also failed shows "Failed".
                lblStatus.Text = error == null ? (stop ? "Stopped" : "Done") : "Failed: " + error.Message;
            }
            finally
            {
                // Runs even if loading throws, so the button returns to Load and closing is
                // allowed again.
                loading = false;
                cmdLoad.Text = "Load";
            }
        }
    }
}
