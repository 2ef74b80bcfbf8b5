using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// The properties dialog a new layer passes through before the layer operations add it to the
    /// layer set: the layer's settings in a property grid, and OK or Cancel.
    /// </summary>
    public class frmLayerProperties : Form
    {
        private readonly PropertyGrid pgLayer = new PropertyGrid { Dock = DockStyle.Fill, HelpVisible = false };
        private Layer layer;

        public frmLayerProperties()
        {
            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var btnOK = new Button { Text = "OK", DialogResult = DialogResult.OK };
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnOK);
            Controls.Add(pgLayer);
            Controls.Add(pnlButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(420, 520);
        }

        public Layer Layer
        {
            get { return layer; }
            set { layer = value; pgLayer.SelectedObject = value; }
        }
    }
}
