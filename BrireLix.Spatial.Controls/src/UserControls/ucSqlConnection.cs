/*
 * Keeps the connection text and the form fields in step: the ConnectionString getter joins the
 * fields into key=value pairs, and the setter splits such text back into the fields and then
 * reapplies the enabled state. SetControlsEnabled stores one flag that the setter and the
 * integrated-security checkbox both reuse, so the credential boxes stay disabled whenever
 * integrated login is checked. The server list is filled once, from a network scan, on its first
 * drop-down. The database list reloads only after the server text has changed. The test button
 * opens a real connection when the panel is editable, and otherwise raises TestClicked for the
 * host.
 */
using System;
using System.Data;
using System.Windows.Forms;
using Microsoft.Data.SqlClient;

using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;


namespace BrireLix.Spatial.Controls.UserControls
{
    public partial class ucSqlConnection : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Set by every server text change, including the setter's own writes, and cleared when the
        /// database list reloads, so the list is kept until the server changes again.
        /// </summary>
        bool serverChanged = false;
        /// <summary>
        /// Holds the last value given to SetControlsEnabled; TestConnection reads it to choose
        /// between testing directly and raising TestClicked.
        /// </summary>
        bool _ControlsEnabled = true;

        public ucSqlConnection()
        {
            InitializeComponent();
        }

        public string ConnectionString
        {
            get
            {
                // Values go in exactly as typed, with no quoting. Integrated login drops the user
                // id and password. Example: server "(local)", database "Maps", integrated checked
                // gives "server=(local);database=Maps;integrated security=true".
                return "server=" + cbServer.Text + ";database=" + cbDatabase.Text + (chkIntegrated.Checked ? ";integrated security=true" : ";user id=" + txtUsername.Text + ";Password=" + txtPassword.Text)
                  + (chkTrustCertificates.Checked ? ";trustservercertificate=true" : "");
            }
            set
            {
                // Line breaks are removed and empty segments are dropped, so
                // "server=a;;database=b\r\n" yields two parts.
                string[] parts = value.Replace("\r", "").Replace("\n", "").Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                // Empty or blank text starts a new connection with integrated login on. Any other
                // text starts with it off, and an "integrated security" pair can turn it back on.
                if (value.Trim() == "")
                {
                    // new connection
                    cbServer.Text = "(local)";
                    chkIntegrated.Checked = true;
                }
                else
                {
                    // Default is to not use Integrated, in this case Username and Password become enabled until Integrated is checked
                    cbServer.Text = "(local)";
                    chkIntegrated.Checked = false;
                }

                // Database, user, password and certificate fields keep their earlier values when
                // the text does not name them.
                foreach(string part in parts)
                {
                    // A value holding "=" splits into three pieces, and an empty value into one,
                    // so either pair is skipped.
                    string[] kv = part.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (kv.Length == 2)
                    {
                        // Keys are trimmed and compared without case, but the values are stored
                        // untrimmed.
                        if (string.Compare(kv[0].Trim(), "server", true) == 0)
                        {
                            cbServer.Text = kv[1];
                        }
                        else if (string.Compare(kv[0].Trim(), "database", true) == 0)
                        {
                            cbDatabase.Text = kv[1];
                        }
                        else if (string.Compare(kv[0].Trim(), "user id", true) == 0)
                        {
                            txtUsername.Text = kv[1];
                        }
                        else if (string.Compare(kv[0].Trim(), "username", true) == 0)
                        {
                            txtUsername.Text = kv[1];
                        }
                        else if (string.Compare(kv[0].Trim(), "password", true) == 0)
                        {
                            txtPassword.Text = kv[1];
                        }
                        else if (string.Compare(kv[0].Trim(), "integrated security", true) == 0)
                        {
                            // Only "true", in any case, checks the box, so a value like "yes"
                            // leaves it unchecked.
                            chkIntegrated.Checked = (string.Compare(kv[1].Trim(), "true", true) == 0);
                        }
                        else if (string.Compare(kv[0].Trim(), "trustservercertificate", true) == 0)
                        {
                            chkTrustCertificates.Checked = (string.Compare(kv[1].Trim(), "true", true) == 0);
                        }
                    }
                }
                // Set Username and Password enabled state
                SetControlsEnabled(_ControlsEnabled);
            }
        }

        /// <summary>
        /// The credential boxes are enabled only when the flag is on and integrated login is off.
        /// The test button and the certificate box are never changed here.
        /// </summary>
        public void SetControlsEnabled(bool enabled) {
            _ControlsEnabled = enabled;
            cbDatabase.Enabled = enabled;
            cbServer.Enabled = enabled;
            chkIntegrated.Enabled = enabled;
            txtPassword.Enabled = (enabled && !chkIntegrated.Checked); 
            txtUsername.Enabled = (enabled && !chkIntegrated.Checked);
        }

        /// <summary>
        /// Reuses the stored flag, so toggling integrated login never re-enables a disabled panel.
        /// </summary>
        private void chkIntegrated_CheckedChanged(object sender, EventArgs e)
        {
            SetControlsEnabled(_ControlsEnabled);
        }

        private void cbServer_TextChanged(object sender, EventArgs e)
        {
            serverChanged = true;
        }

        public event EventHandler TestClicked;
 
        private void cmdTest_Click(object sender, EventArgs e)
        {
            TestConnection();
        }

        /// <summary>
        /// When the panel is disabled, the test goes to TestClicked subscribers, and nothing
        /// happens if there are none.
        /// </summary>
        private void TestConnection()
        {
            if (!_ControlsEnabled)
            {
                if (TestClicked != null)
                {
                    TestClicked.Invoke(this, new EventArgs());
                }
            }
            else
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // The connection is opened and disposed at once. Any failure, including a
                    // malformed string, is caught and its message shown.
                    using (SqlConnection c = new SqlConnection(this.ConnectionString))
                    {
                        c.Open();
                    }
                    MessageBox.Show("Connection successful");
                    return;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Connection failed: " + ex.Message);
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        private void cbServer_DropDown(object sender, EventArgs e)
        {
            // The scan runs only while the list is empty, so a filled list is never refreshed.
            if (cbServer.Items.Count == 0)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    System.Data.DataTable dtServers = SmoApplication.EnumAvailableSqlServers(false);

                    // "(local)" is added only after the scan succeeds, so a failed scan leaves the
                    // list empty and the next drop-down tries again.
                    cbServer.Items.Add("(local)");

                    foreach (DataRow r in dtServers.Rows)
                    {
                        cbServer.Items.Add(r["name"].ToString());
                    }

                    return;

                }
                catch
                {
                    return;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }

        }

        private void cbDatabase_DropDown(object sender, EventArgs e)
        {
            if (serverChanged)
            {
                // The flag is cleared before loading, so a failed lookup leaves the list empty
                // until the server text changes again.
                serverChanged = false;
                cbDatabase.Items.Clear();
                try
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // Without integrated login the lookup signs in with the entered user and password.
                    Server server = chkIntegrated.Checked ? new Server(cbServer.Text) : new Server(new ServerConnection(cbServer.Text, txtUsername.Text, txtPassword.Text));
                    foreach (Database d in server.Databases)
                    {
                        cbDatabase.Items.Add(d.Name);
                    }
                    return;
                }
                catch
                {
                    return;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }

        }
    }
}
