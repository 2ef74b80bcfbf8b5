/*
 * Builds a SQL Server connection string from the server, database and login fields, and parses one
 * back into them. The Test button either opens one real connection or hands off to the host
 * through TestClicked. Two fields carry state between the handlers. _performDatabaseQuery is
 * written by SetControlsEnabled and read by the checkbox handler, the ConnectionString setter and
 * RunTestClicked. _firstTime is set by any server text change, including one made by the
 * ConnectionString setter, and is consumed by the next database drop-down. The server list is
 * filled from an SMO scan on the first drop-down; the database list is filled from the chosen
 * server.
 */
using System;
using System.Data.SqlClient;
using System.Windows.Forms;
using Microsoft.SqlServer.Management.Common;
using Microsoft.SqlServer.Management.Smo;

 
namespace BrireLix.Spatial.Controls.UserControls
{   
    /// <summary>
    /// Panel for a server database connection. The connection string is assembled from the server,
    /// database and login fields, and the Test button either opens a real connection or raises
    /// TestClicked.
    /// </summary>
    public class ucSqlConnection : UserControl
    {
        /// <summary>
        /// Holds the last value passed to SetControlsEnabled. When false, the panel is locked and
        /// Test raises TestClicked instead of connecting.
        /// </summary>
        private bool _performDatabaseQuery = true;
        /// <summary>
        /// Set whenever the server text changes, so the next database drop-down reloads the list
        /// for the new server.
        /// </summary>
        private bool _firstTime;
        /// <summary>
        /// Backing delegate for TestClicked; it stays null until a handler subscribes, which
        /// RunTestClicked checks before raising it.
        /// </summary>
        private EventHandler TestClickedEvent;

        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Created in InitializeComponent and placed by layoutControl; every field below is null
        /// until the constructor has run.
        /// </summary>
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.ComboBox cboDatabase;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.ComboBox cboServer;
        private DevExpress.XtraEditors.SimpleButton btnTest;
        private System.Windows.Forms.CheckBox chkNative;
        private DevExpress.XtraLayout.LayoutControl layoutControl;
        private DevExpress.XtraLayout.LayoutControlGroup layoutRoot;
        private DevExpress.XtraLayout.LayoutControlGroup layoutConnectionGroup;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemUsername;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemDatabase;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemPassword;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemServer;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemNative;
        private DevExpress.XtraLayout.LayoutControlItem layoutItemTest;

        #region [ × Constructors × ] 

        /// <summary>
        /// Default constructor for our control
        /// </summary>
        public ucSqlConnection()
        {
            // Creates the controls and attaches the DropDown, TextChanged, CheckedChanged and
            // Click handlers that the rest of the class depends on.
            InitializeComponent();
        }

        #endregion 

        #region [ × Properties × ]

        /// <summary>
        /// The getter builds from the current field values. With Windows authentication checked,
        /// the user name and password are left out entirely.
        /// </summary>
        public string ConnectionString
        {
            // Example: server "(local)", database "Geo" and Windows authentication checked give
            // "Server=(local);Database=Geo;Trusted_Connection=Yes".
            get
            {
                // The field texts are concatenated as typed, with nothing escaped. A semicolon
                // inside a field therefore becomes part of the string's key/value structure.
                return @"Server=" + cboServer.Text +
                    @";Database=" + cboDatabase.Text +
                    (chkNative.Checked ? @";Trusted_Connection=Yes" : @";User Id=" + txtUsername.Text + @";Password=" + txtPassword.Text);
            }
            // A null value throws on Replace before any field is touched.
            set
            {
                // Double quotes are stripped before parsing, so they cannot survive into any field.
                string newVal = value.Replace(@"""", string.Empty);
                // Empty entries are dropped, so "Server=a;;Database=b" yields two pairs.
                string[] Arr = newVal.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);

                // An empty or all-blank value selects the local server with Windows
                // authentication. Any other value starts from the local server with sign-in
                // instead. Either way, the server text is reset before the loop can override it.
                if (newVal.Trim() == string.Empty)
                {
                    cboServer.Text = @"(local)";
                    chkNative.Checked = true;
                }
                else
                {
                    cboServer.Text = @"(local)";
                    chkNative.Checked = false;
                }

                // Keys that are missing from the value leave their fields as they were, so the
                // database, user name and password can carry over from an earlier value.
                foreach (string str in Arr)
                {
                    // Only exact key=value pairs are applied. "Password=" splits into one part and
                    // "Password=a=b" into three, so both are skipped and the old text stays.
                    string[] tStr = str.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    if (tStr.Length == 2)
                    {
                        // The key is trimmed but the value is not, so "Server = x" sets the server
                        // text to " x".
                        if (string.Compare(tStr[0].Trim(), @"SERVER", true) == 0)
                        {
                            // This raises TextChanged, which marks the database list for
                            // reloading.
                            cboServer.Text = tStr[1];
                        }
                        else if (string.Compare(tStr[0].Trim(), @"DATABASE", true) == 0)
                        {
                            cboDatabase.Text = tStr[1];
                        }
                        else if (string.Compare(tStr[0].Trim(), @"INITIAL CATALOG", true) == 0)
                        {
                            // "Initial Catalog" and "DB" are accepted as aliases for Database and
                            // fill the same box.
                            cboDatabase.Text = tStr[1];
                        }
                        else if (string.Compare(tStr[0].Trim(), @"DB", true) == 0)
                        {
                            cboDatabase.Text = tStr[1];
                        }
                        else if (string.Compare(tStr[0].Trim(), @"USER ID", true) == 0)
                        {
                            txtUsername.Text = tStr[1];
                        }
                        else if (string.Compare(tStr[0].Trim(), @"PASSWORD", true) == 0)
                        {
                            txtPassword.Text = tStr[1];
                        }
                        else if (string.Compare(tStr[0].Trim(), @"TRUSTED_CONNECTION", true) == 0)
                        {
                            // Any value other than "yes", after trimming and ignoring case,
                            // unchecks the box; "true" therefore selects sign-in with a user name
                            // and password.
                            chkNative.Checked = (string.Compare(tStr[1].Trim(), @"yes", true) == 0);
                        }
                    }
                }
                // Setting chkNative raises CheckedChanged, but this call reapplies the enabled
                // states once more after all fields are set. It keeps the current lock state and
                // does not enable the panel.
                SetControlsEnabled(_performDatabaseQuery);
            }
        }

        /// <summary>
        /// Also records the flag that RunTestClicked reads. The user name and password stay
        /// disabled while Windows authentication is checked, even when the panel is enabled.
        /// </summary>
        public void SetControlsEnabled(bool enabled)
        {
            _performDatabaseQuery = enabled;

            cboServer.Enabled = enabled;
            cboDatabase.Enabled = enabled;

            chkNative.Enabled = enabled;
            // Example: enabled true with Windows authentication checked disables both credential
            // boxes, while the server, database and checkbox stay usable.
            txtUsername.Enabled = enabled && !chkNative.Checked;
            txtPassword.Enabled = enabled && !chkNative.Checked;
        }


        /// <summary>
        /// Raised both by user clicks and by the ConnectionString setter assigning Checked.
        /// </summary>
        private void chkNative_CheckedChanged(object sender, EventArgs e)
        {
            // Passing the stored flag keeps a locked panel locked while the credential fields
            // follow the checkbox.
            SetControlsEnabled(_performDatabaseQuery);
        }

        private void cboServer_TextChanged(object sender, EventArgs e)
        {
            // The flag is only raised here, and the database list fetch lowers it. A server edit
            // made after a fetch therefore forces a refetch on the next database drop-down.
            _firstTime = true;
        }
        #endregion

        #region [ Events ]
        public event EventHandler TestClicked
        {
            // Event accessors over a private delegate field, so only this control can raise
            // TestClicked.
            add { TestClickedEvent = (EventHandler)Delegate.Combine(TestClickedEvent, value); }
            remove { TestClickedEvent = (EventHandler)Delegate.Remove(TestClickedEvent, value); }
        }

        private void btnTest_Click(object sender, EventArgs e)
        {
            // The button's only action; the choice between raising the event and connecting is
            // made in RunTestClicked.
            RunTestClicked();
        }


        #endregion

        #region [ Methods ]
        /// <summary>
        /// With database queries off, the host decides what testing means and no connection is
        /// attempted. Otherwise one connection is opened and immediately disposed, and the result
        /// is shown in a message box.
        /// </summary>
        private void RunTestClicked()
        {
            if (!_performDatabaseQuery)
            {
                if (null != TestClickedEvent)
                {
                    // The sender is this control and the arguments are empty, so handlers read
                    // ConnectionString themselves if they need it.
                    TestClickedEvent(this, new EventArgs());
                }
                return;
            }

            try
            {
                // The wait cursor is restored in finally, whether the connection opens or throws.
                Cursor.Current = Cursors.WaitCursor;

                // Reads the getter at click time, so the test uses whatever the fields hold right
                // now.
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    // A failure to open goes to the catch below; the using block closes the
                    // connection as soon as it is open.
                    conn.Open();
                }
                MessageBox.Show(@"Successfully Connected");
            }
            catch (Exception ex)
            {
                // The exception message is appended directly after the colon and no other detail
                // is shown.
                MessageBox.Show(@"Connection Failed:" + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        private void cboServer_DropDown(object sender, EventArgs e)
        {
            // The network scan runs only while the list is empty, so it happens at most once per
            // control unless it fails before adding anything.
            if (cboServer.Items.Count == 0)
            {
                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // Each returned row's Server column supplies one display name.
                    System.Data.DataTable availableSqlServers =
                        SmoApplication.EnumAvailableSqlServers(false);

                    // "(local)" is always the first entry, ahead of the discovered servers.
                    cboServer.Items.Add(@"(local)");

                    foreach (System.Data.DataRow r in availableSqlServers.Rows)
                    {
                        cboServer.Items.Add(r["Server"].ToString());
                    }
                }
                catch
                {
                    // A failed scan leaves the list as far as it got and shows no error.
                    return;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
            }
        }

        /// <summary>
        /// _firstTime starts false, so until the server text first changes, opening this list
        /// fetches nothing.
        /// </summary>
        private void cboDatabase_DropDown(object sender, EventArgs e)
        {
            // The database list is fetched only after the server text has changed since the last
            // fetch. Otherwise the existing items are kept.
            if (_firstTime)
            {
                #region First Time Code

                // Cleared before the query runs, so a failing server is not retried until its text
                // changes again.
                _firstTime = false;

                cboDatabase.Items.Clear();

                try
                {
                    Cursor.Current = Cursors.WaitCursor;

                    // Follows the same choice as the getter: the checkbox selects Windows
                    // authentication, otherwise the user name and password boxes are used.
                    Server Srv = chkNative.Checked
                        ? new Server(cboServer.Text)
                        : new Server(new ServerConnection(cboServer.Text, txtUsername.Text, txtPassword.Text));

                    // Enumerating Databases can contact the server, so errors here are caught like
                    // connection errors.
                    foreach (Database db in Srv.Databases)
                    {
                        cboDatabase.Items.Add(db.Name);
                    }
                }
                catch
                {
                    // The items were already cleared, so a failed fetch leaves an empty list that
                    // stays empty until the server text changes.
                    return;
                }
                finally
                {
                    Cursor.Current = Cursors.Default;
                }
                #endregion First Time Code
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the explicit Dispose path releases the component container; the base call runs
            // in both cases.
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

        #region [ Designer ]
        /// <summary>
        /// Top row: checkbox and Test button. Below it sits a table group with Username and
        /// Password in row 0 and Server and Database in row 1, in columns 1 and 3. Those two
        /// columns share the width at 50% each, and columns 0 and 2 are auto-sized.
        /// </summary>
        private void InitializeComponent()
        {
            DevExpress.XtraLayout.ColumnDefinition columnDefinition1 = new DevExpress.XtraLayout.ColumnDefinition();
            DevExpress.XtraLayout.ColumnDefinition columnDefinition2 = new DevExpress.XtraLayout.ColumnDefinition();
            DevExpress.XtraLayout.ColumnDefinition columnDefinition3 = new DevExpress.XtraLayout.ColumnDefinition();
            DevExpress.XtraLayout.ColumnDefinition columnDefinition4 = new DevExpress.XtraLayout.ColumnDefinition();
            DevExpress.XtraLayout.RowDefinition rowDefinition1 = new DevExpress.XtraLayout.RowDefinition();
            DevExpress.XtraLayout.RowDefinition rowDefinition2 = new DevExpress.XtraLayout.RowDefinition();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.cboDatabase = new System.Windows.Forms.ComboBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.cboServer = new System.Windows.Forms.ComboBox();
            this.btnTest = new DevExpress.XtraEditors.SimpleButton();
            this.chkNative = new System.Windows.Forms.CheckBox();
            this.layoutControl = new DevExpress.XtraLayout.LayoutControl();
            this.layoutRoot = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutConnectionGroup = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutItemNative = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemTest = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemUsername = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemDatabase = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemPassword = new DevExpress.XtraLayout.LayoutControlItem();
            this.layoutItemServer = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).BeginInit();
            this.layoutControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutRoot)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutConnectionGroup)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemNative)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemTest)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemUsername)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemDatabase)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemPassword)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemServer)).BeginInit();
            this.SuspendLayout();
            // 
            // txtUsername
            // 
            this.txtUsername.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtUsername.Location = new System.Drawing.Point(95, 32);
            this.txtUsername.Margin = new System.Windows.Forms.Padding(4);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(255, 25);
            this.txtUsername.TabIndex = 12;
            // 
            // cboDatabase
            // 
            this.cboDatabase.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboDatabase.FormattingEnabled = true;
            this.cboDatabase.Location = new System.Drawing.Point(446, 61);
            this.cboDatabase.Margin = new System.Windows.Forms.Padding(4);
            this.cboDatabase.Name = "cboDatabase";
            this.cboDatabase.Size = new System.Drawing.Size(255, 24);
            this.cboDatabase.TabIndex = 18;
            this.cboDatabase.DropDown += new System.EventHandler(this.cboDatabase_DropDown);
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.txtPassword.Location = new System.Drawing.Point(446, 32);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(4);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(255, 25);
            this.txtPassword.TabIndex = 14;
            // 
            // cboServer
            // 
            this.cboServer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.cboServer.FormattingEnabled = true;
            this.cboServer.Location = new System.Drawing.Point(95, 61);
            this.cboServer.Margin = new System.Windows.Forms.Padding(4);
            this.cboServer.Name = "cboServer";
            this.cboServer.Size = new System.Drawing.Size(255, 24);
            this.cboServer.TabIndex = 16;
            this.cboServer.DropDown += new System.EventHandler(this.cboServer_DropDown);
            this.cboServer.TextChanged += new System.EventHandler(this.cboServer_TextChanged);
            // 
            // btnTest
            // 
            this.btnTest.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            this.btnTest.Location = new System.Drawing.Point(533, 3);
            this.btnTest.Margin = new System.Windows.Forms.Padding(4);
            this.btnTest.Name = "btnTest";
            this.btnTest.Size = new System.Drawing.Size(168, 25);
            this.btnTest.TabIndex = 22;
            this.btnTest.Text = "Test Connection";
            this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
            // 
            // chkNative
            // 
            this.chkNative.Location = new System.Drawing.Point(3, 3);
            this.chkNative.Margin = new System.Windows.Forms.Padding(4);
            this.chkNative.Name = "chkNative";
            this.chkNative.Size = new System.Drawing.Size(526, 25);
            this.chkNative.TabIndex = 21;
            this.chkNative.Text = "Use Windows Authentication";
            this.chkNative.UseVisualStyleBackColor = true;
            this.chkNative.CheckedChanged += new System.EventHandler(this.chkNative_CheckedChanged);
            // 
            // layoutControl
            // 
            this.layoutControl.Controls.Add(this.txtUsername);
            this.layoutControl.Controls.Add(this.cboDatabase);
            this.layoutControl.Controls.Add(this.txtPassword);
            this.layoutControl.Controls.Add(this.cboServer);
            this.layoutControl.Controls.Add(this.chkNative);
            this.layoutControl.Controls.Add(this.btnTest);
            this.layoutControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.layoutControl.Location = new System.Drawing.Point(0, 0);
            this.layoutControl.Name = "layoutControl";
            this.layoutControl.Root = this.layoutRoot;
            this.layoutControl.Size = new System.Drawing.Size(704, 158);
            this.layoutControl.TabIndex = 24;
            // 
            // layoutRoot
            // 
            this.layoutRoot.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutRoot.GroupBordersVisible = false;
            this.layoutRoot.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
                this.layoutConnectionGroup,
                this.layoutItemNative,
                this.layoutItemTest});
            this.layoutRoot.Name = "Root";
            this.layoutRoot.Padding = new DevExpress.XtraLayout.Utils.Padding(1, 1, 1, 1);
            this.layoutRoot.Size = new System.Drawing.Size(704, 158);
            this.layoutRoot.TextVisible = false;
            // 
            // layoutConnectionGroup
            // 
            this.layoutConnectionGroup.GroupBordersVisible = false;
            this.layoutConnectionGroup.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
                this.layoutItemUsername,
                this.layoutItemDatabase,
                this.layoutItemPassword,
                this.layoutItemServer});
            this.layoutConnectionGroup.LayoutMode = DevExpress.XtraLayout.Utils.LayoutMode.Table;
            this.layoutConnectionGroup.Location = new System.Drawing.Point(0, 29);
            this.layoutConnectionGroup.Name = "layoutConnectionGroup";
            columnDefinition1.SizeType = System.Windows.Forms.SizeType.AutoSize;
            columnDefinition1.Width = 20D;
            columnDefinition2.SizeType = System.Windows.Forms.SizeType.Percent;
            columnDefinition2.Width = 50D;
            columnDefinition3.SizeType = System.Windows.Forms.SizeType.AutoSize;
            columnDefinition3.Width = 20D;
            columnDefinition4.SizeType = System.Windows.Forms.SizeType.Percent;
            columnDefinition4.Width = 50D;
            this.layoutConnectionGroup.OptionsTableLayoutGroup.ColumnDefinitions.AddRange(new DevExpress.XtraLayout.ColumnDefinition[] {
                columnDefinition1,
                columnDefinition2,
                columnDefinition3,
                columnDefinition4});
            rowDefinition1.Height = 29D;
            rowDefinition1.SizeType = System.Windows.Forms.SizeType.AutoSize;
            rowDefinition2.Height = 98D;
            rowDefinition2.SizeType = System.Windows.Forms.SizeType.AutoSize;
            this.layoutConnectionGroup.OptionsTableLayoutGroup.RowDefinitions.AddRange(new DevExpress.XtraLayout.RowDefinition[] {
                rowDefinition1,
                rowDefinition2});
            this.layoutConnectionGroup.Size = new System.Drawing.Size(702, 127);
            this.layoutConnectionGroup.Text = "Connection";
            // 
            // layoutItemNative
            // 
            this.layoutItemNative.Control = this.chkNative;
            this.layoutItemNative.Location = new System.Drawing.Point(0, 0);
            this.layoutItemNative.Name = "layoutItemNative";
            this.layoutItemNative.Size = new System.Drawing.Size(530, 29);
            this.layoutItemNative.TextSize = new System.Drawing.Size(0, 0);
            this.layoutItemNative.TextVisible = false;
            // 
            // layoutItemTest
            // 
            this.layoutItemTest.Control = this.btnTest;
            this.layoutItemTest.Location = new System.Drawing.Point(530, 0);
            this.layoutItemTest.Name = "layoutItemTest";
            this.layoutItemTest.Size = new System.Drawing.Size(172, 29);
            this.layoutItemTest.TextSize = new System.Drawing.Size(0, 0);
            this.layoutItemTest.TextVisible = false;
            // 
            // layoutItemUsername
            // 
            this.layoutItemUsername.Control = this.txtUsername;
            this.layoutItemUsername.Location = new System.Drawing.Point(20, 0);
            this.layoutItemUsername.Name = "layoutItemUsername";
            this.layoutItemUsername.OptionsTableLayoutItem.ColumnIndex = 1;
            this.layoutItemUsername.Size = new System.Drawing.Size(331, 29);
            this.layoutItemUsername.Text = "Username";
            this.layoutItemUsername.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutItemUsername.TextSize = new System.Drawing.Size(60, 16);
            // 
            // layoutItemDatabase
            // 
            this.layoutItemDatabase.Control = this.cboDatabase;
            this.layoutItemDatabase.Location = new System.Drawing.Point(371, 29);
            this.layoutItemDatabase.Name = "layoutItemDatabase";
            this.layoutItemDatabase.OptionsTableLayoutItem.ColumnIndex = 3;
            this.layoutItemDatabase.OptionsTableLayoutItem.RowIndex = 1;
            this.layoutItemDatabase.Size = new System.Drawing.Size(331, 98);
            this.layoutItemDatabase.Text = "Database";
            this.layoutItemDatabase.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutItemDatabase.TextSize = new System.Drawing.Size(60, 16);
            // 
            // layoutItemPassword
            // 
            this.layoutItemPassword.Control = this.txtPassword;
            this.layoutItemPassword.Location = new System.Drawing.Point(371, 0);
            this.layoutItemPassword.Name = "layoutItemPassword";
            this.layoutItemPassword.OptionsTableLayoutItem.ColumnIndex = 3;
            this.layoutItemPassword.Size = new System.Drawing.Size(331, 29);
            this.layoutItemPassword.Text = "Password";
            this.layoutItemPassword.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutItemPassword.TextSize = new System.Drawing.Size(60, 16);
            // 
            // layoutItemServer
            // 
            this.layoutItemServer.Control = this.cboServer;
            this.layoutItemServer.Location = new System.Drawing.Point(20, 29);
            this.layoutItemServer.Name = "layoutItemServer";
            this.layoutItemServer.OptionsTableLayoutItem.ColumnIndex = 1;
            this.layoutItemServer.OptionsTableLayoutItem.RowIndex = 1;
            this.layoutItemServer.Size = new System.Drawing.Size(331, 98);
            this.layoutItemServer.Text = "Server";
            this.layoutItemServer.TextLocation = DevExpress.Utils.Locations.Left;
            this.layoutItemServer.TextSize = new System.Drawing.Size(60, 16);
            // 
            // ucSqlConnection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.layoutControl);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ucSqlConnection";
            this.Size = new System.Drawing.Size(704, 158);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControl)).EndInit();
            this.layoutControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutRoot)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutConnectionGroup)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemNative)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemTest)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemUsername)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemDatabase)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemPassword)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutItemServer)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }

}
