/*
 * Edits the connection string and SQL command text a layer loader uses for saving to Oracle, and
 * pushes each edit straight to the loader's UISaveConnectionString and UISaveCommandText. The
 * connection string setter parses key=value segments into the server, user id and password
 * controls. When the layer's LookupConnectionString resolves the value, the value is kept as a
 * global name, which the getter returns and which disables the editing controls. Otherwise the
 * getter rebuilds the string from the controls, in a shorter form when the app-user box is
 * checked. A test button opens an Oracle connection with the resolved string and reports the
 * result in a message box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;

using Sql = Oracle.ManagedDataAccess.Client;

/// <summary>
/// A collection of controls needed to provide a connection string for Oracle layers and dynamic loaders.
/// </summary>
internal sealed class OracleLayerSaveUI : UserControl, ILayerLoaderSaveUI
{

    #region Private Fields

    /// <summary>
    /// The layer loader.
    /// </summary>
    private ILayerLoader layerLoader;

    /// <summary>
    /// The global name.
    /// </summary>
    private string globalName;

    /// <summary>
    /// The cache SQL command.
    /// </summary>
    private bool cacheSqlCommand;

    /// <summary>
    /// Owns the tooltip and is disposed in Dispose.
    /// </summary>
    private IContainer components;
    private Label labelSqlCommand;
    private DevExpress.XtraEditors.SimpleButton buttonTest;
    private ToolTip toolTip;
    private ComboBox comboBoxServer;
    private Label labelUserId;
    private CheckBox checkBoxAppUser;
    private Label labelServer;
    private TextBox textBoxPassword;
    private TextBox textBoxUserId;
    private Label labelPassword;
    private TableLayoutPanel tableLayoutPanel;
    private ComboBox comboBoxSqlCommand;

    #endregion
    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="OracleLayerSaveUI"/> class. 
    /// </summary>
    /// <param name="e">some</param>
    public OracleLayerSaveUI(ILayerLoader e)
    {
        // Must run before SetLoader, which writes into the child controls created here.
        this.InitializeComponent();
        this.SetLoader(e);
    }
    #endregion
    #region Public Methods

    /// <summary>
    /// Gets the layer loader.
    /// </summary>
    /// <returns>The Layer Loader</returns>
    public ILayerLoader GetLoader()
    {
        return this.layerLoader;
    }
    #endregion

    #region ILayerLoaderUI Members

    /// <summary>
    /// Sets the layer loader.
    /// </summary>
    /// <param name="e">some</param>
    public void SetLoader(ILayerLoader e)
    {
        // Assigned first because the ConnectionString setter and the change handlers both use this
        // loader.
        this.layerLoader = e;
        // With no loader only the connection controls are cleared, and the command text is left as
        // it is.
        if (this.layerLoader == null)
        {
            this.ConnectionString = string.Empty;
            return;
        }

        this.ConnectionString = this.layerLoader.UISaveConnectionString;
        // Setting the command combo's text raises its TextChanged handler, which writes the value
        // straight back to UISaveCommandText.
        this.CommandText = this.layerLoader.UISaveCommandText;
    }

    /// <summary>
    /// Saves the Connection String.
    /// </summary>
    /// <returns>true of success false on error</returns>
    public bool SaveSettings()
    {
        // Copies both values to the loader and returns true on every path.
        this.layerLoader.UISaveCommandText = this.CommandText;
        this.layerLoader.UISaveConnectionString = this.ConnectionString;

        return true;
    }

    /// <summary>
    /// Validate the data in the field (Connection String)
    /// </summary>
    /// <returns>true (Success), false (Failed)</returns>
    public bool Validate()
    {
        // Accepts any content.
        return true;
    }
    #endregion

    #region Connection String

    /// <summary>
    /// Gets or sets the connection string
    /// </summary>
    public string ConnectionString
    {
        get
        {
            // A looked-up global name takes precedence over whatever the controls show.
            if (this.globalName != null)
            {
                return this.globalName;
            }

            // The app-user form is the server plus a fixed suffix, with no user id or password.
            if (this.checkBoxAppUser.Checked)
            {
                return "Data Source=" + this.comboBoxServer.Text + StringTable.alp(-136156122);
            }

            // Otherwise the server, user id and password are joined with fixed separators.
            return "Data Source=" + this.comboBoxServer.Text + StringTable.alp(-136156112) + this.textBoxUserId.Text + StringTable.alp(-136151273) + this.textBoxPassword.Text;
        }

        set
        {
            // The value is looked up unchanged; when it resolves, the resolved string is parsed
            // below so the controls show its parts.
            var v = this.layerLoader != null ? this.layerLoader.Layer.LookupConnectionString(value) : null;
            if (v != null)
            {
                this.globalName = value;
            }
            else
            {
                this.globalName = null;
                v = value;
            }

            // The catalog key is removed before splitting, so a segment such as "Initial Catalog=db"
            // becomes just "db". It then has no '=', so it is skipped by the Length == 2 test
            // below.
            v = v.Replace("Initial Catalog=", string.Empty);

            // Segments are split on ';' with empty ones dropped, and each segment is split on '='.
            // Only segments with exactly two parts are used, so "Password=" or a value containing
            // '=' is ignored. For example "Data Source=srv;User Id=u;Password=p" gives server
            // "srv", user "u" and password "p"; keys are trimmed and compared case-insensitively,
            // while values are not trimmed.
            var r = v.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            // Each change raises that control's TextChanged or CheckedChanged handler, which
            // writes the getter's value at that moment to UISaveConnectionString.
            this.comboBoxServer.Text = string.Empty;
            this.textBoxUserId.Text = string.Empty;
            this.textBoxPassword.Text = string.Empty;
            this.checkBoxAppUser.Checked = false;
            foreach (var s in r)
            {
                var w = s.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (w.Length == 2)
                {
                    if (string.Compare(w[0].Trim(), "Data Source", true) == 0)
                    {
                        this.comboBoxServer.Text = w[1];
                    }
                    else if (string.Compare(w[0].Trim(), "Initial Catalog", true) == 0)
                    {
                        // The user id box is cleared above and only set again by a matching key.
                        this.textBoxUserId.Text = w[1];
                    }
                    else if (string.Compare(w[0].Trim(), "Database", true) == 0)
                    {
                        this.textBoxUserId.Text = w[1];
                    }
                    else if (string.Compare(w[0].Trim(), "User Id", true) == 0 || string.Compare(w[0].Trim(), "User", true) == 0)
                    {
                        this.textBoxUserId.Text = w[1];
                    }
                    else if (string.Compare(w[0].Trim(), "Password", true) == 0)
                    {
                        this.textBoxPassword.Text = w[1];
                    }
                }
            }

            // The app-user box is checked only when the parsed user id is exactly "true" and no
            // password was found, and then both boxes are emptied.
            this.checkBoxAppUser.Checked = this.textBoxUserId.Text == "true" && this.textBoxPassword.Text == string.Empty;
            if (this.checkBoxAppUser.Checked)
            {
                this.textBoxUserId.Text = string.Empty;
                this.textBoxPassword.Text = string.Empty;
            }

            this.SetControlEnabled();
        }
    }

    /// <summary>
    /// Handles the check box change event
    /// </summary>
    /// <param name="e">sender</param>
    /// <param name="g">ignored</param>
    private void CheckBox1CheckedChanged(object e, EventArgs g)
    {
        // Refreshes the enabled state first, then writes the string for the new app-user state.
        this.SetControlEnabled();
        this.layerLoader.UISaveConnectionString = this.ConnectionString;
    }

    /// <summary>
    /// Configures the Connection String section
    /// </summary>
    private void SetControlEnabled()
    {
        // A global name disables every connection control, and a checked app-user box also
        // disables the user id and password.
        this.comboBoxServer.Enabled = this.globalName == null;
        this.checkBoxAppUser.Enabled = this.globalName == null;
        this.textBoxUserId.Enabled = this.globalName == null && !this.checkBoxAppUser.Checked;
        this.textBoxPassword.Enabled = this.globalName == null && !this.checkBoxAppUser.Checked;
    }

    /// <summary>
    /// handles the database connection changes
    /// </summary>
    /// <param name="e">sender</param>
    /// <param name="g">ignored</param>
    private void ComboBoxServerTextChanged(object e, EventArgs g)
    {
        // Marks the SQL command list as stale, so the next drop-down clears it.
        this.cacheSqlCommand = true;
        this.layerLoader.UISaveConnectionString = this.ConnectionString;
    }

    /// <summary>
    /// Drop down validation event handler
    /// </summary>
    /// <param name="e">sender</param>
    /// <param name="g">others</param>
    private void ComboBoxSqlCommandDropDown(object e, EventArgs g)
    {
        if (!this.cacheSqlCommand)
        {
            return;
        }

        // Reset before clearing, so later drop-downs keep the list until the server text changes
        // again.
        this.cacheSqlCommand = false;
        this.comboBoxSqlCommand.Items.Clear();
        try
        {
            Cursor.Current = Cursors.WaitCursor;
        }
        catch
        {
            // ignored
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Checks the connection string.
    /// </summary>
    /// <param name="e">sender</param>
    /// <param name="g">ignored</param>
    private void ButtonTestClick(object e, EventArgs g)
    {
        try
        {
            Cursor.Current = Cursors.WaitCursor;

            // When the getter returned a global name, the lookup maps it to the real string;
            // otherwise the text is used as it is.
            string o = this.layerLoader.Layer.LookupConnectionString(this.ConnectionString);
            if (o == null)
            {
                o = this.ConnectionString;
            }

            var conn = new Sql.OracleConnection(o);
            try
            {
                conn.Open();
            }
            finally
            {
                // Disposed whether or not Open succeeds; any exception from the lookup,
                // construction or Open is shown by the catch below.
                conn.Dispose();
            }

            MessageBox.Show("Connect Succeeded");
        }
        catch (Exception f)
        {
            MessageBox.Show("Connect Failed: " + f.Message);
        }
        finally
        {
            // Restores the cursor on both the success and failure paths.
            Cursor.Current = Cursors.Default;
        }
    }

    /// <summary>
    /// Handles the drop down of the server list
    /// </summary>
    /// <param name="e">sender</param>
    /// <param name="g">ignored</param>
    private void ComboBoxServerDropDown(object e, EventArgs g)
    {
        // Does nothing once the server list has items.
        if (this.comboBoxServer.Items.Count != 0)
        {
            return;
        }

        try
        {
            Cursor.Current = Cursors.WaitCursor;
        }
        catch
        {
            // ignored
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }
    }
    #endregion
    #region CommandText  Section

    /// <summary>
    /// Gets or sets the command text
    /// </summary>
    public string CommandText
    {
        get
        {
            return this.comboBoxSqlCommand.Text;
        }

        set
        {
            this.comboBoxSqlCommand.Text = value;
        }
    }

    /// <summary>
    /// field valid changed handler
    /// </summary>
    /// <param name="e">sender</param>
    /// <param name="g">ignored</param>
    private void ComboBoxSqlCommandValidated(object e, EventArgs g)
    {
        // Wired to TextChanged, so every edit of the command text is written to the loader at
        // once.
        this.layerLoader.UISaveCommandText = this.CommandText;
    }

    /// <summary>
    /// Field changed handler
    /// </summary>
    /// <param name="e">sender</param>
    /// <param name="g">ignored</param>
    private void TextBoxUserIdTextChanged(object e, EventArgs g)
    {
        // Every keystroke rebuilds the connection string and stores it on the loader.
        this.layerLoader.UISaveConnectionString = this.ConnectionString;
    }

    /// <summary>
    /// Field changed handler
    /// </summary>
    /// <param name="e">sender</param>
    /// <param name="g">ignored</param>
    private void TextBoxPasswordTextChanged(object e, EventArgs g)
    {
        // Every keystroke rebuilds the connection string and stores it on the loader.
        this.layerLoader.UISaveConnectionString = this.ConnectionString;
    }
    #endregion

    #region Designer

    /// <summary>
    /// Releases the resources used by the control.
    /// </summary>
    /// <param name="e">true to release managed resources</param>
    protected override void Dispose(bool e)
    {
        // The component container is disposed only when managed resources are released.
        if (e && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(e);
    }

    /// <summary>
    /// Creates and lays out the child controls.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        this.labelSqlCommand = new Label();
        this.buttonTest = new DevExpress.XtraEditors.SimpleButton();
        this.comboBoxServer = new ComboBox();
        this.labelUserId = new Label();
        this.checkBoxAppUser = new CheckBox();
        this.labelServer = new Label();
        this.textBoxPassword = new TextBox();
        this.toolTip = new ToolTip(this.components);
        this.textBoxUserId = new TextBox();
        this.comboBoxSqlCommand = new ComboBox();
        this.labelPassword = new Label();
        this.tableLayoutPanel = new TableLayoutPanel();
        this.tableLayoutPanel.SuspendLayout();
        this.SuspendLayout();

        // labelSqlCommand
        this.labelSqlCommand.AutoSize = true;
        this.labelSqlCommand.Location = new Point(6, 96);
        this.labelSqlCommand.Name = StringTable.alp(-136165777);
        this.labelSqlCommand.Size = new Size(37, 13);
        this.labelSqlCommand.TabIndex = 8;
        this.labelSqlCommand.Text = StringTable.alp(-136156010);

        // buttonTest
        this.buttonTest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.buttonTest.Location = new Point(222, 3);
        this.buttonTest.Name = StringTable.alp(-136164461);
        this.buttonTest.Size = new Size(115, 23);
        this.buttonTest.TabIndex = 19;
        this.buttonTest.Text = StringTable.alp(-136155995);
        this.toolTip.SetToolTip(this.buttonTest, StringTable.alp(-136155764));
        this.buttonTest.Click += new EventHandler(this.ButtonTestClick);

        // comboBoxServer
        this.comboBoxServer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.tableLayoutPanel.SetColumnSpan(this.comboBoxServer, 3);
        this.comboBoxServer.FormattingEnabled = true;
        this.comboBoxServer.Location = new Point(79, 29);
        this.comboBoxServer.Name = StringTable.alp(-136155981);
        this.comboBoxServer.Size = new Size(253, 21);
        this.comboBoxServer.TabIndex = 7;
        this.toolTip.SetToolTip(this.comboBoxServer, StringTable.alp(-136155968));
        this.comboBoxServer.DropDown += new EventHandler(this.ComboBoxServerDropDown);
        this.comboBoxServer.TextChanged += new EventHandler(this.ComboBoxServerTextChanged);

        // labelUserId
        this.labelUserId.AutoSize = true;
        this.labelUserId.Dock = DockStyle.Fill;
        this.labelUserId.Location = new Point(3, 0);
        this.labelUserId.Name = StringTable.alp(-136127094);
        this.labelUserId.Size = new Size(70, 26);
        this.labelUserId.TabIndex = 2;
        this.labelUserId.Text = StringTable.alp(-136151606);
        this.labelUserId.TextAlign = ContentAlignment.MiddleLeft;

        // checkBoxAppUser
        this.checkBoxAppUser.AutoSize = true;
        this.checkBoxAppUser.Location = new Point(7, 7);
        this.checkBoxAppUser.Name = StringTable.alp(-136156398);
        this.checkBoxAppUser.Size = new Size(115, 17);
        this.checkBoxAppUser.TabIndex = 1;
        this.checkBoxAppUser.Text = StringTable.alp(-136156370);
        this.toolTip.SetToolTip(this.checkBoxAppUser, StringTable.alp(-136156352));
        this.checkBoxAppUser.UseVisualStyleBackColor = true;
        this.checkBoxAppUser.CheckedChanged += new EventHandler(this.CheckBox1CheckedChanged);

        // labelServer
        this.labelServer.AutoSize = true;
        this.labelServer.Dock = DockStyle.Fill;
        this.labelServer.Location = new Point(3, 26);
        this.labelServer.Name = StringTable.alp(-136127580);
        this.labelServer.Size = new Size(70, 31);
        this.labelServer.TabIndex = 6;
        this.labelServer.Text = StringTable.alp(-136156234);
        this.labelServer.TextAlign = ContentAlignment.MiddleLeft;

        // textBoxPassword
        this.textBoxPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.textBoxPassword.Location = new Point(239, 3);
        this.textBoxPassword.Name = StringTable.alp(-136127212);
        this.textBoxPassword.PasswordChar = '*';
        this.textBoxPassword.Size = new Size(93, 20);
        this.textBoxPassword.TabIndex = 5;
        this.toolTip.SetToolTip(this.textBoxPassword, StringTable.alp(-136151724));
        this.textBoxPassword.TextChanged += new EventHandler(this.TextBoxPasswordTextChanged);

        // textBoxUserId
        this.textBoxUserId.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.textBoxUserId.Location = new Point(79, 3);
        this.textBoxUserId.Name = StringTable.alp(-136126754);
        this.textBoxUserId.Size = new Size(92, 20);
        this.textBoxUserId.TabIndex = 3;
        this.toolTip.SetToolTip(this.textBoxUserId, StringTable.alp(-136151773));
        this.textBoxUserId.TextChanged += new EventHandler(this.TextBoxUserIdTextChanged);

        // comboBoxSqlCommand
        this.comboBoxSqlCommand.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.comboBoxSqlCommand.FormattingEnabled = true;
        this.comboBoxSqlCommand.Location = new Point(56, 93);
        this.comboBoxSqlCommand.Name = StringTable.alp(-136156221);
        this.comboBoxSqlCommand.Size = new Size(281, 21);
        this.comboBoxSqlCommand.TabIndex = 9;
        this.toolTip.SetToolTip(this.comboBoxSqlCommand, StringTable.alp(-136156207));
        this.comboBoxSqlCommand.DropDown += new EventHandler(this.ComboBoxSqlCommandDropDown);
        this.comboBoxSqlCommand.TextChanged += new EventHandler(this.ComboBoxSqlCommandValidated);

        // labelPassword
        this.labelPassword.AutoSize = true;
        this.labelPassword.Dock = DockStyle.Fill;
        this.labelPassword.Location = new Point(177, 0);
        this.labelPassword.Name = StringTable.alp(-136127604);
        this.labelPassword.Size = new Size(56, 26);
        this.labelPassword.TabIndex = 4;
        this.labelPassword.Text = StringTable.alp(-136127228);
        this.labelPassword.TextAlign = ContentAlignment.MiddleLeft;

        // tableLayoutPanel
        this.tableLayoutPanel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.tableLayoutPanel.ColumnCount = 4;
        this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
        this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle());
        this.tableLayoutPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50f));
        this.tableLayoutPanel.Controls.Add(this.labelUserId, 0, 0);
        this.tableLayoutPanel.Controls.Add(this.textBoxUserId, 1, 0);
        this.tableLayoutPanel.Controls.Add(this.labelPassword, 2, 0);
        this.tableLayoutPanel.Controls.Add(this.textBoxPassword, 3, 0);
        this.tableLayoutPanel.Controls.Add(this.comboBoxServer, 1, 1);
        this.tableLayoutPanel.Controls.Add(this.labelServer, 0, 1);
        this.tableLayoutPanel.Location = new Point(3, 30);
        this.tableLayoutPanel.Name = StringTable.alp(-136151617);
        this.tableLayoutPanel.RowCount = 2;
        this.tableLayoutPanel.RowStyles.Add(new RowStyle());
        this.tableLayoutPanel.RowStyles.Add(new RowStyle());
        this.tableLayoutPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
        this.tableLayoutPanel.Size = new Size(335, 57);
        this.tableLayoutPanel.TabIndex = 20;

        // OracleLayerSaveUI
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.comboBoxSqlCommand);
        this.Controls.Add(this.tableLayoutPanel);
        this.Controls.Add(this.buttonTest);
        this.Controls.Add(this.checkBoxAppUser);
        this.Controls.Add(this.labelSqlCommand);
        this.Name = StringTable.alp(-136156659);
        this.Size = new Size(354, 121);
        this.tableLayoutPanel.ResumeLayout(false);
        this.tableLayoutPanel.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
