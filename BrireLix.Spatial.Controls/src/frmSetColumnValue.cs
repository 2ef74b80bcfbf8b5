using System;
using System.Data;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Sets one value in a column of the selected rows of a layer's table (the grid's "set value"
    /// menu). The text is converted to the column's type; the grid's updates are held
    /// (BeginUpdateSource true/false) while the rows change; rows given as null are skipped.
    /// </summary>
    public class frmSetColumnValue : Form
    {
        private readonly TextBox txtValue = new TextBox { Dock = DockStyle.Top };
        private readonly Label lblColumn = new Label { Dock = DockStyle.Top, AutoSize = true };

        public frmSetColumnValue()
        {
            var pnlButtons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var btnCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var btnOK = new Button { Text = "OK" };
            btnOK.Click += (s, e) =>
            {
                try
                {
                    SetValue(txtValue.Text);
                    DialogResult = DialogResult.OK;
                }
                catch (Exception ex)
                {
                    MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            };
            pnlButtons.Controls.Add(btnCancel);
            pnlButtons.Controls.Add(btnOK);
            Controls.Add(txtValue);
            Controls.Add(lblColumn);
            Controls.Add(pnlButtons);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            StartPosition = FormStartPosition.CenterParent;
            Size = new System.Drawing.Size(320, 130);
            Text = "Set value";
            Load += (s, e) => lblColumn.Text = Table?.Columns[EditColumnIndex].ColumnName;
        }

        public SceneManager Manager { get; set; }
        public DataTable Table { get; set; }
        public int EditColumnIndex { get; set; }
        public DataRow[] Rows { get; set; }
        public Action<bool> BeginUpdateSource { get; set; }

        /// <summary>Writes the value, converted to the column's type (empty text writes DBNull), into every row.</summary>
        public void SetValue(string text)
        {
            DataColumn col = Table.Columns[EditColumnIndex];
            object value = string.IsNullOrEmpty(text) ? (object)DBNull.Value : Convert.ChangeType(text, col.DataType);
            BeginUpdateSource?.Invoke(true);
            try
            {
                foreach (DataRow row in Rows)
                {
                    if (row != null)
                        row[EditColumnIndex] = value;
                }
            }
            finally
            {
                BeginUpdateSource?.Invoke(false);
            }
            Manager?.RefreshScenes();
        }
    }
}
