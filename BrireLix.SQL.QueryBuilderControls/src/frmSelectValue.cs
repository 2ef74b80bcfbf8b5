/*
 * A small dialog for picking one value from a list. The caller fills Items, may preselect Value,
 * and then reads Value after the dialog closes with OK.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireLix.SQL.QueryBuilderControls
{
    /// <summary>Picks one of a column's values: Items are offered, Value is the one chosen (OK or double click).</summary>
    public class frmSelectValue : Form
    {
        private readonly ListBox list = new ListBox();

        public frmSelectValue()
        {
            Text = "Select Value";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            // With a manual start position, the caller places the dialog by setting Location.
            StartPosition = FormStartPosition.Manual;
            Width = 240;
            Height = 300;
            list.Dock = DockStyle.Fill;
            // Double-clicking a value accepts it, in the same way as pressing OK.
            list.DoubleClick += (s, e) => { DialogResult = DialogResult.OK; };
            var ok = new Button { Text = "OK", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            AcceptButton = ok;
            Controls.Add(list);
            Controls.Add(ok);
        }

        public IList<object> Items
        {
            set
            {
                list.Items.Clear();
                // A null list leaves the dialog empty.
                if (value != null)
                    foreach (object item in value)
                        list.Items.Add(item);
            }
        }

        public object Value
        {
            // Returns null when no value is selected.
            get { return list.SelectedItem; }
            set { list.SelectedItem = value; }
        }
    }
}
