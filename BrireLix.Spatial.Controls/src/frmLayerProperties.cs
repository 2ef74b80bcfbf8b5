/*
 * Puts the layer property pages control in a resizable dialog and passes the layer, tab selection
 * and tab-hiding calls straight to it, so the dialog holds no state of its own. Only the OK and
 * Cancel handlers add any behaviour.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// The layer properties dialog: the layer's property pages (ucLayerProperties) with OK, which writes them
    /// onto the layer (the dialog stays open while they don't validate), and Cancel, which puts the loader back.
    /// </summary>
    public class frmLayerProperties : Form
    {
        /// <summary>
        /// Built in the field initializer, so the properties below already have a target before the
        /// constructor runs.
        /// </summary>
        private readonly ucLayerProperties ucLayerProperties1 = new ucLayerProperties { Dock = DockStyle.Fill };

        public frmLayerProperties()
        {
            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var btnOK = new Button { Text = "OK" };
            // The OK button has no DialogResult of its own, so a click closes nothing. Only a true
            // result from SaveChanges assigns DialogResult.OK, which closes the dialog when it is
            // shown modally.
            btnOK.Click += (s, e) => { if (ucLayerProperties1.SaveChanges()) DialogResult = DialogResult.OK; };
            // The button's DialogResult closes the dialog in every case. The guard only skips
            // CancelChanges when no layer was ever assigned.
            btnCancel.Click += (s, e) => { if (Layer != null) ucLayerProperties1.CancelChanges(); };
            // With right-to-left flow the first control added sits at the right edge, so Cancel
            // ends up to the right of OK.
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnOK);
            // The fill control is added before the bottom panel, so docking reserves the panel's
            // strip first and the pages take the remaining space.
            Controls.Add(ucLayerProperties1);
            Controls.Add(pnlButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            Text = "Layer Properties";
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(680, 560);
        }

        public Layer Layer
        {
            get { return ucLayerProperties1.Layer; }
            set { ucLayerProperties1.Layer = value; }
        }

        public int CurrentTabPageIndex
        {
            get { return ucLayerProperties1.CurrentTabPageIndex; }
            set { ucLayerProperties1.CurrentTabPageIndex = value; }
        }

        public string CurrentTabPageName
        {
            get { return ucLayerProperties1.CurrentTabPageName; }
            // A null name is ignored and the current page stays selected.
            set { if (value != null) ucLayerProperties1.CurrentTabPageName = value; }
        }

        public string CurrentSubTabPageName
        {
            get { return ucLayerProperties1.CurrentSubTabPageName; }
            set { if (value != null) ucLayerProperties1.CurrentSubTabPageName = value; }
        }

        public void MakeTabPageInvisible(string tabPageName) => ucLayerProperties1.MakeTabPageInvisible(tabPageName);

        public void MakeTabPageInvisible(int tabPageIndex) => ucLayerProperties1.MakeTabPageInvisible(tabPageIndex);
    }
}
