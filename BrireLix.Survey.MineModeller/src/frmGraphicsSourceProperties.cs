// The level's data source dialog that ucLevels opens (the first commit lacks it): the layer's source connection type,
// connection string, query and ID column, written back to the layer on OK. The plainest working form from its caller.
using System;
using System.Windows.Forms;
using BrireLix.Survey.MineModellerGAL;

namespace BrireLix.Survey.MineModeller
{
    public class frmGraphicsSourceProperties : Form
    {
        /// <summary>
        /// The layer being edited. The dialog writes into it directly, so Layer must be set before
        /// OK is pressed.
        /// </summary>
        private IGraphicLayer layer;
        private readonly ComboBox cmbType = new ComboBox { Width = 300 };
        private readonly TextBox txtConnection = new TextBox { Width = 300 }, txtQuery = new TextBox { Width = 300, Multiline = true, Height = 80 }, txtIdColumn = new TextBox { Width = 300 };

        public frmGraphicsSourceProperties()
        {
            AutoSize = true;
            // The type list is filled from ucLevels.Sources once per dialog. The combo keeps its
            // default editable style, so a type that is not in that list can still be shown and
            // saved.
            foreach (ucLevels.SourceEntry s in ucLevels.Sources)
                cmbType.Items.Add(s.Name);
            var table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2, AutoSize = true };
            // Each call adds a label and its control, which fill the two columns of one table row.
            void Row(string text, Control c) { table.Controls.Add(new Label { Text = text, AutoSize = true }); table.Controls.Add(c); }
            Row("Source type", cmbType);
            Row("Connection", txtConnection);
            Row("Query", txtQuery);
            Row("ID column", txtIdColumn);
            var btnOK = new Button { Text = "OK" };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            btnOK.Click += BtnOK_Click;
            Row("", btnOK);
            Row("", btnCancel);
            Controls.Add(table);
            CancelButton = btnCancel;
        }

        public IGraphicLayer Layer
        {
            get { return layer; }
            // The setter copies the layer's four source values into the boxes. The value must not
            // be null, because its members are read at once.
            set
            {
                layer = value;
                cmbType.Text = layer.SourceConnectionType;
                txtConnection.Text = layer.SourceConnectionString;
                txtQuery.Text = layer.SourceQuery;
                txtIdColumn.Text = layer.SourceIDColumn;
            }
        }

        /// <summary>
        /// Only OK copies the edited values back. Cancel closes without touching the layer, because
        /// until then the edits live only in the boxes.
        /// </summary>
        private void BtnOK_Click(object sender, EventArgs e)
        {
            layer.SourceConnectionType = cmbType.Text;
            layer.SourceConnectionString = txtConnection.Text;
            layer.SourceQuery = txtQuery.Text;
            layer.SourceIDColumn = txtIdColumn.Text;
            DialogResult = DialogResult.OK;
            Close();
        }
    }
}
