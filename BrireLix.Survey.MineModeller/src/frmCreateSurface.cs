// The surface dialog that ucMain opens before building a surface from the selected elements; the first commit lacks it.
// The plainest working form from its callers: the target layer and the longest triangle side kept.
using System;
using System.Windows.Forms;
using BrireLix.Survey.MineModellerGAL;

namespace BrireLix.Survey.MineModeller
{
    public class frmCreateSurface : Form
    {
        private IEditContainer _ic;
        private readonly ComboBox comboLayer = new ComboBox { Width = 200 };
        private readonly NumericUpDown numMaxSide = new NumericUpDown { DecimalPlaces = 2, Maximum = 1000000, Value = 100, Width = 200 };

        public frmCreateSurface()
        {
            Text = "Create surface";
            AutoSize = true;
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            table.Controls.Add(new Label { Text = "Layer", AutoSize = true });
            table.Controls.Add(comboLayer);
            table.Controls.Add(new Label { Text = "Maximum side length", AutoSize = true });
            table.Controls.Add(numMaxSide);
            var btnOK = new Button { Text = "OK" };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += BtnOK_Click;
            table.Controls.Add(btnOK);
            table.Controls.Add(btnCancel);
            Controls.Add(table);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        public void SetContainer(IEditContainer ic)
        {
            _ic = ic;
        }

        public void SetLayers(IGraphics graphics)
        {
            comboLayer.Items.Clear();
            for (int i = 0; i < graphics.Layers.Count; i++)
                comboLayer.Items.Add(graphics.Layers[i].Name);
        }

        public string Layer { get { return comboLayer.Text; } }

        /// <summary>Triangles with a longer side are trimmed from the surface.</summary>
        public double MaximumSideLength { get { return (double)numMaxSide.Value; } }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(comboLayer.Text))
            {
                MessageBox.Show("You must specify the layer to put the surface on", _ic?.AppName, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
