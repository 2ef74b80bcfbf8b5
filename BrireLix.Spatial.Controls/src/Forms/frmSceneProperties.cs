// The scene settings dialog (scene title bar, SceneSettingsCommand): the scene settings panel over one scene,
// written back to it on OK.
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.Forms
{
    public class frmSceneProperties : Form
    {
        private readonly ucSceneProperties properties = new ucSceneProperties { Dock = DockStyle.Fill };
        private SpatialVUScene scene;

        public frmSceneProperties()
        {
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 34 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK" };
            ok.Click += (s, e) => { if (scene != null) properties.SaveToScene(scene); DialogResult = DialogResult.OK; };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(properties);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;
            Text = "Scene Properties";
            StartPosition = FormStartPosition.CenterParent;
            Width = 640;
            Height = 520;
        }

        /// <summary>The scene edited: its settings are shown at once and written back on OK.</summary>
        public SpatialVUScene Scene
        {
            get { return scene; }
            set { scene = value; if (value != null) properties.LoadFromScene(value); }
        }

        public int SelectedTabIndex
        {
            get { return properties.SelectedTabIndex; }
            set { properties.SelectedTabIndex = value; }
        }
    }
}
