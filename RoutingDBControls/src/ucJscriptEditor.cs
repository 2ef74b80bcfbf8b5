using System.Collections.Generic;
using System.Windows.Forms;

namespace RoutingDBControls
{
    /// <summary>
    /// Editor of a build-network script (a weight or filter over a record's columns): the script
    /// text, and the record's columns, of which a double-click inserts the name at the caret.
    /// </summary>
    public class ucJscriptEditor : UserControl
    {
        readonly TextBox text = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, Dock = DockStyle.Fill, WordWrap = false };
        readonly ListBox columns = new ListBox { Dock = DockStyle.Right, Width = 120 };

        public ucJscriptEditor()
        {
            Controls.Add(text);
            Controls.Add(columns);
            columns.DoubleClick += (o, e) => { if (columns.SelectedItem != null) text.SelectedText = columns.SelectedItem.ToString(); };
        }

        public string Script
        {
            get { return text.Text; }
            set { text.Text = value ?? string.Empty; }
        }

        public void SetColumns(IEnumerable<string> names)
        {
            columns.Items.Clear();
            foreach (string n in names) columns.Items.Add(n);
        }
    }
}
