/*
 * The query dialog the SQL, Oracle and PostgreSQL layer editors open: the query in its plainest
 * form, a text editor of the SQL with OK and Cancel. The caller sets SQL before showing it and
 * reads SQL back after OK. The connection and provider it is opened for are kept for the caller.
 */
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public class frmQueryBuilder : Form
    {
        private readonly TextBox txtSql = new TextBox { Multiline = true, ScrollBars = ScrollBars.Both, WordWrap = false, Dock = DockStyle.Fill, AcceptsReturn = true, AcceptsTab = true };

        public frmQueryBuilder(string connectionString, string provider)
        {
            ConnectionString = connectionString;
            Provider = provider;
            Text = "Query (" + provider + ")";
            ClientSize = new Size(560, 360);
            StartPosition = FormStartPosition.CenterParent;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(txtSql);
            Controls.Add(buttons);
            CancelButton = cancel;
        }

        public string ConnectionString { get; }
        public string Provider { get; }

        /// <summary>The query text shown and edited.</summary>
        public string SQL
        {
            get { return txtSql.Text; }
            set { txtSql.Text = value ?? string.Empty; }
        }
    }
}
