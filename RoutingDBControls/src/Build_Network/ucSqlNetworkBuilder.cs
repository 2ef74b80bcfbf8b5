/*
 * Edits the SQL sources of a network build and persists them to the user settings. A build first
 * saves all three texts, then clears the router and switches it to mapped ids, disables the
 * controls and starts the builder.
 */
using System;
using System.Windows.Forms;
using RoutingDBControls.Properties;

namespace RoutingDBControls.Build_Network
{
    /// <summary>
    /// Build-network loader for a SQL database: the connection string and the node and link
    /// queries (kept in the user settings), and a Build button that runs them in the background.
    /// </summary>
    public class ucSqlNetworkBuilder : NetworkBuilderControl
    {
        readonly TextBox txtConnection = new TextBox { Dock = DockStyle.Top };
        readonly TextBox txtNodes = new TextBox { Dock = DockStyle.Top, Multiline = true, Height = 80 };
        readonly TextBox txtLinks = new TextBox { Dock = DockStyle.Top, Multiline = true, Height = 80 };
        readonly Button btnBuild = new Button { Dock = DockStyle.Top, Text = "Build Network" };

        public ucSqlNetworkBuilder()
        {
            // With DockStyle.Top, controls added later sit higher, so the form shows Connection
            // first and the Build button last.
            Controls.Add(btnBuild);
            Controls.Add(txtLinks);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Links (from id, to id, first weight, second weight)" });
            Controls.Add(txtNodes);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Nodes (id, x, y)" });
            Controls.Add(txtConnection);
            Controls.Add(new Label { Dock = DockStyle.Top, Text = "Connection" });
            txtConnection.Text = Settings.GetInstance().SqlConnection;
            txtNodes.Text = Settings.GetInstance().NodesSql;
            txtLinks.Text = Settings.GetInstance().LinksSql;
            btnBuild.Click += BuildNetwork;
        }

        public void SaveSqlScripts()
        {
            Settings.GetInstance().SqlConnection = txtConnection.Text;
            Settings.GetInstance().NodesSql = txtNodes.Text;
            Settings.GetInstance().LinksSql = txtLinks.Text;
            Settings.GetInstance().Save();
        }

        void BuildNetwork(object sender, EventArgs e)
        {
            // Saving first keeps the texts even when the build fails.
            SaveSqlScripts();
            OnStatusAlert("Building network...", 0);
            Router.Clear();
            Router.MapIds = true;
            DisableControls(this);
            // The links query is passed before the nodes query.
            _NetworkBuilder.BuildNetworkFromSql(txtConnection.Text, txtLinks.Text, txtNodes.Text);
        }
    }
}
