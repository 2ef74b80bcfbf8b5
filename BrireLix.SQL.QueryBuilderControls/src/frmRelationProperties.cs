/*
 * A modal dialog for editing a join between two tables. SetTables fills both drop-downs with the
 * same table objects, and setting Relation loads the relation's values into the controls. Clicking
 * OK runs Apply, which writes the control values back into that same relation object. Cancel
 * leaves the relation unchanged. SetTables must be called before Relation is set, because a table
 * can only be selected once it is in the lists.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using BrireLix.SQL.Engine;

namespace BrireLix.SQL.QueryBuilderControls
{
    /// <summary>
    /// Edits a join between two surface tables: the left and right table, whether all rows of either side are
    /// kept (outer joins) and the ON expression. The relation is changed only when the dialog closes with OK.
    /// </summary>
    public class frmRelationProperties : Form
    {
        /// <summary>
        /// Both drop-downs hold the same table objects, so Apply can hand a selected item straight
        /// back to the relation.
        /// </summary>
        private readonly ComboBox cboLeft = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        private readonly ComboBox cboRight = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        private readonly CheckBox chkAllLeft = new CheckBox { Text = "All rows of the left table", Dock = DockStyle.Top };
        private readonly CheckBox chkAllRight = new CheckBox { Text = "All rows of the right table", Dock = DockStyle.Top };
        private readonly TextBox txtExpression = new TextBox { Dock = DockStyle.Top };
        private SQLQueryRelation relation;

        public frmRelationProperties()
        {
            Text = "Relation Properties";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Width = 420;
            Height = 250;
            // Each list entry is shown by its table's Alias property.
            cboLeft.DisplayMember = cboRight.DisplayMember = "Alias";
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            // Apply runs before the OK button's DialogResult closes the form, so the relation is
            // already updated when ShowDialog returns OK.
            ok.Click += (s, e) => Apply();
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            // Top-docked controls stack in reverse order of adding, so the added-last cboLeft is
            // shown at the top and txtExpression sits lowest.
            Controls.Add(txtExpression);
            Controls.Add(new Label { Text = "Join on", Dock = DockStyle.Top });
            Controls.Add(chkAllRight);
            Controls.Add(chkAllLeft);
            Controls.Add(cboRight);
            Controls.Add(cboLeft);
            Controls.Add(buttons);
        }

        public void SetTables(IEnumerable<SQLQueryTable> tables)
        {
            // Clearing first means calling SetTables again replaces the tables instead of adding
            // duplicates.
            cboLeft.Items.Clear();
            cboRight.Items.Clear();
            foreach (SQLQueryTable t in tables)
            {
                cboLeft.Items.Add(t);
                cboRight.Items.Add(t);
            }
        }

        public SQLQueryRelation Relation
        {
            get { return relation; }
            set
            {
                relation = value;
                // A null relation is stored, but the controls keep whatever they showed before.
                if (value == null)
                    return;
                cboLeft.SelectedItem = value.LeftTable;
                cboRight.SelectedItem = value.RightTable;
                chkAllLeft.Checked = value.AllLeft;
                chkAllRight.Checked = value.AllRight;
                txtExpression.Text = value.Expression;
            }
        }

        private void Apply()
        {
            // With no relation set, OK closes the dialog without changing anything.
            if (relation == null)
                return;
            // With nothing selected, the cast gives null, so the relation's table is cleared.
            relation.LeftTable = cboLeft.SelectedItem as SQLQueryTable;
            relation.RightTable = cboRight.SelectedItem as SQLQueryTable;
            relation.AllLeft = chkAllLeft.Checked;
            relation.AllRight = chkAllRight.Checked;
            relation.Expression = txtExpression.Text;
        }
    }
}
