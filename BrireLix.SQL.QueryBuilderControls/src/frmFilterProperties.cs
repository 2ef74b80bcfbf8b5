/*
 * Edits one filter condition in a fixed dialog: a column chosen from the list given to Columns, a
 * caption, visible and editable flags, and a comparison held by a FilterComparisonValue control.
 * Choosing a column, by the user or through the Column setter, hands it to that control. Columns
 * must be set before Column, because Column only selects among items already listed. OK closes
 * with DialogResult.OK and Cancel with DialogResult.Cancel.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireLix.SQL.QueryBuilderControls
{
    /// <summary>
    /// Edits one filter condition: its column (from Columns), caption, whether it is visible and editable, and its
    /// comparison (operator and values) in a FilterComparisonValue for the chosen column.
    /// </summary>
    public class frmFilterProperties : Form
    {
        private readonly ComboBox cboColumn = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Dock = DockStyle.Top };
        private readonly TextBox txtCaption = new TextBox { Dock = DockStyle.Top };
        private readonly CheckBox chkVisible = new CheckBox { Text = "Visible", Dock = DockStyle.Top };
        private readonly CheckBox chkEditable = new CheckBox { Text = "Editable", Dock = DockStyle.Top };
        private readonly FilterComparisonValue comparison = new FilterComparisonValue { Dock = DockStyle.Top, DesignTime = true };

        public frmFilterProperties()
        {
            Text = "Filter Properties";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            Width = 420;
            Height = 260;
            // Column is null when nothing is selected, so the comparison control then gets null.
            cboColumn.SelectedIndexChanged += (s, e) => comparison.FilterColumn = Column;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 32 };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = cancel;
            // Top-docked controls added later sit higher, so from the top the form shows the
            // Column label, combo, Caption label, caption box, Visible, Editable, then the
            // comparison; the buttons are docked at the bottom.
            Controls.Add(comparison);
            Controls.Add(chkEditable);
            Controls.Add(chkVisible);
            Controls.Add(txtCaption);
            Controls.Add(new Label { Text = "Caption", Dock = DockStyle.Top });
            Controls.Add(cboColumn);
            Controls.Add(new Label { Text = "Column", Dock = DockStyle.Top });
            Controls.Add(buttons);
        }

        public IList<Filter.Column> Columns
        {
            set
            {
                cboColumn.Items.Clear();
                if (value != null)
                    foreach (Filter.Column c in value)
                        cboColumn.Items.Add(c);
                // Each item is a Filter.Column, shown by its Name property.
                cboColumn.DisplayMember = "Name";
            }
        }

        public Filter.Column Column
        {
            get { return cboColumn.SelectedItem as Filter.Column; }
            set
            {
                // Resetting first leaves no selection when value is null or no name matches; the
                // match is case-sensitive, and if several items share a name the last one wins.
                cboColumn.SelectedIndex = -1;
                for (int i = 0; i < cboColumn.Items.Count; i++)
                    if (value != null && ((Filter.Column)cboColumn.Items[i]).Name == value.Name)
                        cboColumn.SelectedIndex = i;
                // Passes the selection on even when the index did not change, e.g. staying at -1,
                // which may raise no SelectedIndexChanged.
                comparison.FilterColumn = Column;
            }
        }

        public string Caption { get { return txtCaption.Text; } set { txtCaption.Text = value; } }
        public bool FilterEditable { get { return chkEditable.Checked; } set { chkEditable.Checked = value; } }
        public bool FilterVisible { get { return chkVisible.Checked; } set { chkVisible.Checked = value; } }
        /// <summary>
        /// Value, ToValue and Operator are read and written straight through the comparison
        /// control.
        /// </summary>
        public object Value { get { return comparison.Value; } set { comparison.Value = value; } }
        public object ToValue { get { return comparison.ToValue; } set { comparison.ToValue = value; } }
        public FilterComparisonValue.OperatorType Operator { get { return comparison.Operator; } set { comparison.Operator = value; } }
    }
}
