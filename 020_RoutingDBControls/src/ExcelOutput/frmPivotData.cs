using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace RoutingDBControls.ExcelOutput
{
    /// <summary>
    /// Asks which columns of a result table become the rows, the columns and the values of a pivot
    /// sheet, and the sheet's name; the screens pivot the table with these and hand the grid to the
    /// host's CreateSheet.
    /// </summary>
    public class frmPivotData : Form
    {
        readonly ComboBox cboRows = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        readonly ComboBox cboCols = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        readonly ComboBox cboResult = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        readonly TextBox txtSheet = new TextBox { Dock = DockStyle.Top, Text = "Pivot" };
        DataTable table;

        public frmPivotData()
        {
            Text = "Pivot Data";
            ClientSize = new System.Drawing.Size(320, 230);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            Controls.Add(txtSheet);
            Controls.Add(new Label { Text = "Sheet name", Dock = DockStyle.Top });
            Controls.Add(cboResult);
            Controls.Add(new Label { Text = "Values", Dock = DockStyle.Top });
            Controls.Add(cboCols);
            Controls.Add(new Label { Text = "Columns", Dock = DockStyle.Top });
            Controls.Add(cboRows);
            Controls.Add(new Label { Text = "Rows", Dock = DockStyle.Top });
            Controls.Add(cancel);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public DataTable DataTable
        {
            get { return table; }
            set
            {
                table = value;
                var names = table.Columns.Cast<DataColumn>().Select(c => (object)c.ColumnName).ToArray();
                foreach (var c in new[] { cboRows, cboCols, cboResult })
                {
                    c.Items.Clear();
                    c.Items.AddRange(names);
                }
                RowIndex = 0;
                ColIndex = Math.Min(1, names.Length - 1);
                ResultIndex = names.Length - 1;
            }
        }

        public int RowIndex { get => cboRows.SelectedIndex; set => cboRows.SelectedIndex = value; }
        public int ColIndex { get => cboCols.SelectedIndex; set => cboCols.SelectedIndex = value; }
        public int ResultIndex { get => cboResult.SelectedIndex; set => cboResult.SelectedIndex = value; }
        public string SheetName { get => txtSheet.Text; set => txtSheet.Text = value; }
    }
}
