/*
 * The query dialog the SQL, Oracle and PostgreSQL layer editors open: 041's visual query builder over the
 * caller's connection, its tables loaded by the SQL engine's loader for the provider (a provider the engine
 * has no loader for leaves the builder without tables and dialect: its SQL is placed in the editor unparsed, to
 * be written by hand), with OK and Cancel. The caller sets SQL before showing it and reads the builder's SQL
 * back after OK.
 */
using System.Drawing;
using System.Windows.Forms;
using BrireLix.SQL.Engine;
using BrireLix.SQL.QueryBuilderControls;

namespace BrireLix.Spatial.Controls
{
    public class frmQueryBuilder : Form
    {
        private readonly QueryBuilder builder = new QueryBuilder { Dock = DockStyle.Fill };

        public frmQueryBuilder(string connectionString, string provider)
        {
            ConnectionString = connectionString;
            Provider = provider;
            Text = "Query (" + provider + ")";
            ClientSize = new Size(900, 600);
            StartPosition = FormStartPosition.CenterParent;
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            Controls.Add(builder);
            Controls.Add(buttons);
            CancelButton = cancel;
            if (DBLoader.List.TryGetValue(provider, out ISQLSourceLoader loader))
            {
                SQLSource source = loader.Load(connectionString, provider, string.Empty);
                // SQLite's single database is left unnamed so that tables are referenced by their own names.
                if (loader == DBLoader.List[Constants.Sqlite])
                    source.Databases[0].Name = string.Empty;
                builder.SourceTree.AddSource(source);
            }
        }

        public string ConnectionString { get; }
        public string Provider { get; }

        /// <summary>The query shown in the builder and edited there.</summary>
        public string SQL
        {
            get { return builder.SQL; }
            set
            {
                if (builder.Dialect != null)
                    builder.SQL = value ?? string.Empty;
                else
                    builder.Controls.Find("textBoxSQL", true)[0].Text = value;
            }
        }
    }
}
