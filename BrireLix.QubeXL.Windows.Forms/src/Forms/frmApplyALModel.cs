/*
 * Lets the user pick a result column and an optional row filter script, then runs the model's
 * Apply over the chosen rows. Table should be set before the form is shown so the column list is
 * filled, and ALModel before Apply is clicked. On success the dialog closes with OK; otherwise the
 * exception message is shown and the dialog stays open for another try.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.QubeXL.Objects;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    /// <summary>
    /// Applies a trained model to the rows of a table, writing its estimates to the chosen result column.
    /// </summary>
    public class frmApplyALModel : Form
    {
        /// <summary>
        /// DropDown style lets a name be typed as well as picked, so ResultColumn may be text that
        /// is not among the listed columns.
        /// </summary>
        private readonly ComboBox columnBox = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDown };
        private readonly TextBox filterBox = new TextBox { Dock = DockStyle.Top };
        private Table table;

        public frmApplyALModel()
        {
            Text = "Apply Model";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(320, 110);
            var apply = new Button { Text = "Apply", Dock = DockStyle.Bottom };
            apply.Click += (s, e) => ApplyModel();
            Controls.Add(apply);
            Controls.Add(filterBox);
            Controls.Add(new Label { Text = "Rows (filter script, blank for all)", Dock = DockStyle.Top });
            Controls.Add(columnBox);
            Controls.Add(new Label { Text = "Result column", Dock = DockStyle.Top });
        }

        public ALModel ALModel { get; set; }

        public Table Table
        {
            get { return table; }
            set
            {
                table = value;
                // Cleared before refilling so switching tables drops the old names; a null table
                // leaves the list empty.
                columnBox.Items.Clear();
                if (value != null)
                    columnBox.Items.AddRange(value.Columns.Values.Select(c => (object)c.Name).ToArray());
            }
        }

        public string ResultColumn { get { return columnBox.Text; } set { columnBox.Text = value; } }

        /// <summary>Runs the model over the table's rows (those the filter script passes) into the result column.</summary>
        public void ApplyModel()
        {
            try
            {
                // A blank or whitespace-only filter takes every row of the table; any other text
                // is run as a script through WhereScript.
                var rows = string.IsNullOrWhiteSpace(filterBox.Text) ? new RowSet(Table) : Table.WhereScript(filterBox.Text);
                ALModel.Apply(rows, ResultColumn);
                // Only reached when Apply did not throw; setting DialogResult closes the modal
                // dialog.
                DialogResult = DialogResult.OK;
            }
            catch (Exception ex)
            {
                MessageBox.Show(this, ex.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
    }
}
