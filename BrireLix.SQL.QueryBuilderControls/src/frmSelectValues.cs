/*
 * A dialog for checking any number of values from a list. The caller fills Items, may set Values
 * to pre-check some of them, and reads Values after OK. Values must be set after Items, because
 * only items already in the list can be checked.
 */
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireLix.SQL.QueryBuilderControls
{
    /// <summary>Picks several of a column's values: Items are offered, Values are the ones checked.</summary>
    public class frmSelectValues : Form
    {
        private readonly CheckedListBox list = new CheckedListBox();

        public frmSelectValues()
        {
            Text = "Select Values";
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            StartPosition = FormStartPosition.Manual;
            Width = 240;
            Height = 300;
            list.Dock = DockStyle.Fill;
            // One click toggles an item's check box, with no separate step to select the item
            // first.
            list.CheckOnClick = true;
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
                if (value != null)
                    foreach (object item in value)
                        list.Items.Add(item);
            }
        }

        public IList<object> Values
        {
            get
            {
                // Returns a new list, so changing it does not change the checks.
                var values = new List<object>();
                foreach (object item in list.CheckedItems)
                    values.Add(item);
                return values;
            }
            set
            {
                // Each item is checked if the given list contains it and unchecked otherwise. A
                // null list unchecks every item.
                for (int i = 0; i < list.Items.Count; i++)
                    list.SetItemChecked(i, value != null && value.Contains(list.Items[i]));
            }
        }
    }
}
