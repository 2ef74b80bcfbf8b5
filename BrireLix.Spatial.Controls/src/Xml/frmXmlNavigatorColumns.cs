/*
 * The XML browser's column dialog (ucXmlBrowser opens it from the column header menu): edits the
 * browser's own navigator set in place, one row per column with its name and navigation path. Rows
 * added, changed or removed go straight into the set, whose list changes the browser follows.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Forms.Xml
{
    public class frmXmlNavigatorColumns : Form
    {
        private readonly DataGridView grid = new DataGridView();
        private NodeNavigatorSet columns;

        public frmXmlNavigatorColumns()
        {
            Text = "Columns";
            ClientSize = new Size(480, 260);
            StartPosition = FormStartPosition.CenterParent;
            var close = new Button { Text = "Close", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            grid.Dock = DockStyle.Fill;
            grid.AutoGenerateColumns = false;
            grid.AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Name", HeaderText = "Name", DataPropertyName = "Name" });
            grid.Columns.Add(new DataGridViewTextBoxColumn { Name = "Path", HeaderText = "Path", DataPropertyName = "TextValue" });
            Controls.Add(grid);
            Controls.Add(close);
            AcceptButton = close;
        }

        /// <summary>The navigator set edited; the dialog works on it directly, not on a copy.</summary>
        public NodeNavigatorSet Columns
        {
            get { return columns; }
            set { columns = value; grid.DataSource = value; }
        }
    }
}
