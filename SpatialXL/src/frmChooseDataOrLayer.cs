/*
 * Lists layers by their Description and reports the one the user picks. The caller sets Sources,
 * shows the form and reads SelectedItem. The OK button or a double-click on the list sets
 * DialogResult to OK, which ends a modal ShowDialog.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace SpatialXL
{
    /// <summary>
    /// Asks which of several layers to use when more than one lies over the selected range; lists them by description.
    /// </summary>
    public class frmChooseDataOrLayer : Form
    {
        private readonly ListBox lstSources = new ListBox { Dock = DockStyle.Fill, DisplayMember = "Description" };

        public frmChooseDataOrLayer()
        {
            Text = "Choose layer";
            Width = 350;
            Height = 250;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(lstSources);
            Controls.Add(ok);
            AcceptButton = ok;
            // A double-click accepts the layer under the selection without pressing OK.
            lstSources.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; };
        }

        public List<Layer> Sources
        {
            set
            {
                lstSources.Items.Clear();
                foreach (var layer in value) lstSources.Items.Add(layer);
                // The first layer is preselected, so pressing OK without a click still returns a
                // layer. An empty list leaves SelectedItem null.
                if (lstSources.Items.Count > 0) lstSources.SelectedIndex = 0;
            }
        }

        public Layer SelectedItem => lstSources.SelectedItem as Layer;
    }
}
