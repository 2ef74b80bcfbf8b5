// The script's event handlers window that frmScripts opens (it existed nowhere): the scene events a JavaScript
// environment has handlers for, the function each calls, and whether it is active (unticking one stops its calls).
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Scripting
{
    public class frmHandlers : Form
    {
        readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill };
        JavaScriptEnvironment env;

        public frmHandlers()
        {
            Text = "Event Handlers";
            Size = new Size(420, 300);
            StartPosition = FormStartPosition.CenterParent;
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(JavaScriptEnvironment.HandlerInfo.Event), HeaderText = "Event", ReadOnly = true });
            grid.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(JavaScriptEnvironment.HandlerInfo.HandlerName), HeaderText = "Handler", ReadOnly = true });
            grid.Columns.Add(new DataGridViewCheckBoxColumn { DataPropertyName = nameof(JavaScriptEnvironment.HandlerInfo.Active), HeaderText = "Active" });
            var close = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(grid);
            Controls.Add(close);
            AcceptButton = close;
        }

        /// <summary>The environment whose handlers are listed.</summary>
        public JavaScriptEnvironment Env
        {
            get => env;
            set { env = value; grid.DataSource = env?.Handlers; }
        }
    }
}
