using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Asks which columns of a table pivot into a worksheet (the grid's "to sheet" button): the column whose
    /// values become rows, the one whose values become columns, the one summed in the cells, and the sheet name.
    /// </summary>
    public class frmPivotData : Form
    {
        readonly ComboBox rowBox = new ComboBox(), colBox = new ComboBox(), resultBox = new ComboBox();
        readonly TextBox sheetBox = new TextBox { Text = "Pivot" };
        DataTable table;

        public frmPivotData()
        {
            Text = "Pivot Data";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(320, 170);
            int y = 10;
            foreach (var pair in new[] { Tuple.Create("Rows:", (Control)rowBox), Tuple.Create("Columns:", (Control)colBox), Tuple.Create("Values:", (Control)resultBox), Tuple.Create("Sheet:", (Control)sheetBox) })
            {
                Controls.Add(new Label { Text = pair.Item1, Location = new Point(10, y + 3), AutoSize = true });
                pair.Item2.SetBounds(90, y, 220, 21);
                if (pair.Item2 is ComboBox cb) cb.DropDownStyle = ComboBoxStyle.DropDownList;
                Controls.Add(pair.Item2);
                y += 28;
            }
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(154, y + 5) };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(235, y + 5) };
            Controls.Add(ok); Controls.Add(cancel);
            AcceptButton = ok; CancelButton = cancel;
        }

        /// <summary>The table to pivot; setting it lists its columns in the three choices.</summary>
        public DataTable DataTable
        {
            get { return table; }
            set
            {
                table = value;
                foreach (var box in new[] { rowBox, colBox, resultBox })
                {
                    box.Items.Clear();
                    if (table != null) foreach (DataColumn c in table.Columns) box.Items.Add(c.ColumnName);
                    if (box.Items.Count > 0) box.SelectedIndex = 0;
                }
            }
        }

        public int RowIndex { get { return rowBox.SelectedIndex; } set { rowBox.SelectedIndex = value; } }
        public int ColIndex { get { return colBox.SelectedIndex; } set { colBox.SelectedIndex = value; } }
        public int ResultIndex { get { return resultBox.SelectedIndex; } set { resultBox.SelectedIndex = value; } }
        public string SheetName { get { return sheetBox.Text; } set { sheetBox.Text = value; } }
    }
}
