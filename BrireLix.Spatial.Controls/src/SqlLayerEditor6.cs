/*
 * Edits a layer's database connection and SQL command through a form. SetLayerLoader copies the
 * layer's stored connection string and command into the controls, the ConnectionString setter
 * parses key=value pairs into the boxes, and the getter rebuilds a string from them. Save writes
 * both back to the layer and takes a dimension from its column specs. The query builder and
 * column-spec dialogs work from the current, unsaved fields; the column-spec dialog does this by
 * writing them into the layer briefly and then restoring the stored values. The trusted-connection
 * box decides whether the user and password boxes are enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Veldevik.Syntax.Parsers.Advanced;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;

internal sealed class SqlLayerEditor6 : UserControl, ILayerLoaderUI
{
    public SqlLayerEditor6(ILayerLoader layerLoader)
        : base()
    {
        // Controls must exist before SetLayerLoader fills them through the properties.
        InitializeComponent();
        this.SetLayerLoader(layerLoader);
        ScriptEditHelpers.SetEditorMenus(this.syntaxEdit1, "SQL Script", "SQL Script to retrieve or manipulate data.  The SQL statement must return at least two columns (three if the datasource is three dimensional) in the order: Identity, Latitude, Longitude, Altitude (optional). The remaining columns (if any) are used to populate the Attributes table", null);
        // The parser is kept in a field and also assigned as the editor's lexer for SQL
        // highlighting.
        this.m_Parser = new MSSQLParser();
        this.syntaxEdit1.Lexer = this.m_Parser;
    }

    public ILayerLoader GetLayerLoader()
    {
        return m_LayerLoader;
    }

    public void SetLayerLoader(ILayerLoader value)
    {
        this.m_LayerLoader = value;
        // A null loader clears the SQL and goes through the setter's empty-string branch, so the
        // data source becomes localhost and trusted is checked, while catalog, user and password
        // keep what they held.
        if (this.m_LayerLoader == null)
        {
            this.syntaxEdit1.Text = string.Empty;
            this.ConnectionString = string.Empty;
        }
        else
        {
            // The connection is applied before the command text, and both go through the property
            // setters, so the parsed fields and the editor show the layer's stored values.
            this.ConnectionString = this.m_LayerLoader.Layer.ConnectionString;
            this.CommandText = this.m_LayerLoader.Layer.CommandText;
        }
    }

    /// <summary>
    /// Needs a loader and non-null column specs. The connection is stored as the getter rebuilds
    /// it, not as it was loaded: a stored "Data Source=s;Initial Catalog=c;user
    /// id=u;password=p;Connect Timeout=30" comes back ending in Connect Timeout=300, because the
    /// setter skips that key and the getter appends its own.
    /// </summary>
    public bool Save()
    {
        m_LayerLoader.Layer.CommandText = this.syntaxEdit1.Text;
        m_LayerLoader.Layer.ConnectionString = this.ConnectionString;
        // -1 means the column specs give no dimension, and then the layer keeps its current one.
        int dimension = m_LayerLoader.Layer.ColumnSpecs.GetDimension();
        if (dimension != -1)
            m_LayerLoader.Layer.Dimension = dimension;
        return true;
    }

    /// <summary>
    /// Hides Control.Validate with new; this version accepts any input and always returns true.
    /// </summary>
    public new bool Validate()
    {
        return true;
    }

    public string ConnectionString
    {
        // For example, with trusted checked, source "srv" and catalog "gis", the result is "Data
        // Source=srv;Initial Catalog=gis;Trusted_Connection=Yes".
        get
        {
            // A trusted connection leaves out the user, password and timeout; otherwise the
            // 300-second connect timeout is always appended.
            return @"Data Source=" + cboDataSource.Text + @";Initial Catalog=" + cboCatalog.Text + (this.chkTrustedConnection.Checked == true ? ";Trusted_Connection=Yes" : ";user id=" + this.txtUserName.Text + ";password=" + this.txtPassword.Text + ";Connect Timeout=300");
        }
        // Expects a non-null value, since Replace is called on it directly.
        set
        {
            // Brackets are removed before parsing, so bracketed values such as "[db]" arrive as
            // plain "db".
            string connection = value.Replace(@"[", string.Empty).Replace(@"]", string.Empty);
            // RemoveEmptyEntries drops the empty segments that doubled or trailing semicolons
            // would give.
            string[] connections = connection.Split(@";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
            if (connection.Trim() == string.Empty)
            {
                // An empty string resets to a trusted connection to localhost and leaves the other
                // fields untouched.
                this.cboDataSource.Text = @"localhost";
                this.chkTrustedConnection.Checked = true;
                return;
            }
            else
            {
                // A non-empty string starts from localhost without trust, and only the keys found
                // below override this.
                this.cboDataSource.Text = @"localhost";
                // Changing Checked fires OnTrustedConnectionCheckedChanged when the state flips,
                // so the user and password boxes follow the parsed value.
                this.chkTrustedConnection.Checked = false;
            }
            foreach (string s in connections)
            {
                // A value that itself contains '=' splits into three or more parts and the pair is
                // ignored; "password=" with an empty value gives one part and is ignored too,
                // leaving the box unchanged.
                string[] ss = s.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                if (ss.Length == 2)
                {
                    // Keys are trimmed and compared without regard to case, but values are stored
                    // untrimmed, except the Trusted_Connection value, which is trimmed before
                    // comparing.
                    if (string.Compare(ss[0].Trim(), @"Data Source", true) == 0)
                        this.cboDataSource.Text = ss[1];
                    else if (string.Compare(ss[0].Trim(), @"Initial Catalog", true) == 0)
                        this.cboCatalog.Text = ss[1];
                    else if (string.Compare(ss[0].Trim(), @"User ID", true) == 0)
                        this.txtUserName.Text = ss[1];
                    else if (string.Compare(ss[0].Trim(), @"user id", true) == 0)
                        this.txtUserName.Text = ss[1];
                    else if (string.Compare(ss[0].Trim(), @"password", true) == 0)
                        this.txtPassword.Text = ss[1];
                    else if (string.Compare(ss[0].Trim(), @"Trusted_Connection", true) == 0)
                        this.chkTrustedConnection.Checked = (string.Compare(ss[1].Trim (), @"Yes", true) == 0);
                }
            }
        }
    }

    /// <summary>
    /// Opens the query builder on the editor's SQL; any exception, including one from the dialog,
    /// ends in a message box rather than leaving the handler.
    /// </summary>
    private void OnBrowseCommandText2(object sender, EventArgs e)
    {
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            // A named connection is resolved first; otherwise the built string is passed to the
            // query builder as it is.
            string useConnectionString = m_LayerLoader.Layer.LookupConnectionString(this.ConnectionString);
            if (useConnectionString == null) useConnectionString = this.ConnectionString;

            using (frmQueryBuilder sqlwizard = new frmQueryBuilder(useConnectionString , "Vector"))
            {
                sqlwizard.SQL = this.syntaxEdit1.Text;
                // The wait cursor is cleared before the modal dialog, so it does not stay up while the
                // user works in it.
                Cursor.Current = Cursors.Default;
                if (sqlwizard.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
                {
                    // The editor text is replaced only on OK, so Cancel keeps the current SQL.
                    this.syntaxEdit1.Text = sqlwizard.SQL;
                }
            }
        }
        catch (Exception loc)
        {
            MessageBox.Show("Unable to browse for data store :" + loc.Message);
        }
        finally
        {
            Cursor.Current = Cursors.Default;

        }
    }

    /// <summary>
    /// Opens the geometry column-spec dialog, offering column names taken from the current unsaved
    /// SQL and connection.
    /// </summary>
    private void OnBrowseColumnSpecs(object sender, EventArgs e)
    {
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            using (frmGeoColumnSpecs editor = new frmGeoColumnSpecs())
            {
                // The layer's saved values are kept so the edited, unsaved SQL and connection can be
                // applied only long enough to read field names.
                string sConn = m_LayerLoader.Layer.ConnectionString;
                string sCommand = m_LayerLoader.Layer.CommandText;
                try
                {
                    m_LayerLoader.Layer.CommandText = this.syntaxEdit1.Text;
                    m_LayerLoader.Layer.ConnectionString = this.ConnectionString;
                    // Field names are read while the layer holds the editor's current SQL and connection,
                    // so they match what is being edited.
                    editor.SetAllowedColumns(new DataSourceComputedValue(m_LayerLoader.Layer).FieldNames(true, false, false, false));
                    editor.SetLayers(m_LayerLoader.Layer.Engine.LayerSet);
                }
                finally
                {
                    // The layer's stored text is restored before the dialog opens, so this dialog never
                    // saves the unsaved edits.
                    m_LayerLoader.Layer.CommandText = sCommand;
                    m_LayerLoader.Layer.ConnectionString = sConn;
                }
                // The editor gets the layer's own ColumnSpecs object, which Save later reads to work
                // out the dimension.
                editor.ColumnSpecs = m_LayerLoader.Layer.ColumnSpecs;
                // The dialog result is not checked, and nothing here copies values back after the
                // dialog closes.
                editor.ShowDialog(this);
            }

        }
        catch (Exception loc)
        {
            MessageBox.Show("Unable to browse for column specifications :" + loc.Message);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }


    }

    /// <summary>
    /// Set-only: shows or hides the SQL editor, its label, the column-spec button (btnOpenExporer)
    /// and the query builder button (btnRunQuery) together.
    /// </summary>
    public bool EditCommandText
    {

        set
        {
            this.syntaxEdit1.Visible = value;
            this.Label6.Visible = value;
            this.btnOpenExporer.Visible = value;
            this.btnRunQuery.Visible = value;
        }
    }

    public string CommandText
    {
        get
        {
            return this.syntaxEdit1.Text;
         }

        set
        {
            this.syntaxEdit1.Text = value;
        }
    }

    /// <summary>
    /// Wired to the Connection Wizard button; it only tests whether a connection opens and reports
    /// the outcome in a message box.
    /// </summary>
    private void OnConnectionWizard(object sender, EventArgs e)
    {

        try
        {
            Cursor.Current = Cursors.WaitCursor;
            // LookupConnectionString returns null when the built string matches no named
            // connection.
            string sConn = m_LayerLoader.Layer.LookupConnectionString(this.ConnectionString);
            // Without a named match, placeholders in the typed string are expanded before
            // connecting.
            if (sConn == null) sConn = m_LayerLoader.Layer.SubstitutedText(this.ConnectionString);


            // The test opens a PostgreSQL connection through Npgsql, using the string built by
            // this panel.
            Npgsql.NpgsqlConnection cn = new Npgsql.NpgsqlConnection(sConn);
            try
            {
                cn.Open();
            }
            finally
            {
                // The connection is disposed whether Open succeeds or throws; a failure reaches
                // the outer catch.
                cn.Dispose();
            }
            // This message is reached only when Open returned without throwing.
            MessageBox.Show("Connection is OK");
        }
        catch (Exception loc)
        {
            MessageBox.Show("Connection failed :" + loc.Message);
        }
        finally
        {
            Cursor.Current = Cursors.Default;
        }

    }

    private void OnTrustedConnectionCheckedChanged(object sender, EventArgs e)
    {
        // With a trusted connection the getter ignores user and password, so their boxes are
        // disabled to match.
        if (this.chkTrustedConnection.Checked==true)
        {
            this.txtPassword.Enabled = false;
            this.txtUserName.Enabled = false;
        }
        else
        {
            this.txtPassword.Enabled = true;
            this.txtUserName.Enabled = true;
        }

    }
    /// <summary>
    /// m_Components holds the ToolTip that was created with it; child controls are disposed by the
    /// base class through the Controls collection.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && m_Components != null)
        {
            m_Components.Dispose();
        }
        base.Dispose(disposing);
    }
    /// <summary>
    /// Builds the layout. A top-docked panel holds the trusted checkbox, the test button and a
    /// four-column grid of label and field pairs, where the two 50% columns share the spare width.
    /// The SQL editor below is anchored on all sides, so it grows with the control. Layout is
    /// suspended while controls are added and resumed at the end.
    /// </summary>
    private void InitializeComponent()
    {
        m_Components = new System.ComponentModel.Container();
        m_ToolTip = new ToolTip(m_Components);
        this.btnOpenExporer = new DevExpress.XtraEditors.SimpleButton();
        this.btnRunQuery = new DevExpress.XtraEditors.SimpleButton();
        this.Label6 = new Label();
        this.Panel1 = new Panel();
        this.TableLayoutPanel1 = new TableLayoutPanel();
        this.Label1 = new Label();
        this.txtUserName = new TextBox();
        this.cboCatalog = new ComboBox();
        this.Label2 = new Label();
        this.Label3 = new Label();
        this.txtPassword = new TextBox();
        this.cboDataSource = new ComboBox();
        this.Label4 = new Label();
        this.btnTestConnection = new DevExpress.XtraEditors.SimpleButton();
        this.chkTrustedConnection = new CheckBox();
        this.syntaxEdit1 = new Veldevik.Editor.SyntaxEdit(m_Components);
        this.Panel1.SuspendLayout();
        this.TableLayoutPanel1.SuspendLayout();
        this.SuspendLayout();
        // 
        // btnOpenExporer
        // 
        this.btnOpenExporer.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        ((System.Windows.Forms.Control)this.btnOpenExporer).Location = new Point(272, 253);
        ((System.Windows.Forms.Control)this.btnOpenExporer).Margin = new Padding(8, 7, 8, 7);
        ((System.Windows.Forms.Control)this.btnOpenExporer).Name = "btnOpenExporer";
        ((System.Windows.Forms.Control)this.btnOpenExporer).Size = new Size(347, 55);
        ((System.Windows.Forms.Control)this.btnOpenExporer).TabIndex = 26;
        ((System.Windows.Forms.Control)this.btnOpenExporer).Text = "<";
        ((System.Windows.Forms.Control)this.btnOpenExporer).Click += new System.EventHandler(OnBrowseColumnSpecs);
        // 
        // btnRunQuery
        // 
        this.btnRunQuery.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        ((System.Windows.Forms.Control)this.btnRunQuery).Location = new Point(635, 253);
        ((System.Windows.Forms.Control)this.btnRunQuery).Margin = new Padding(8, 7, 8, 7);
        ((System.Windows.Forms.Control)this.btnRunQuery).Name = "btnRunQuery";
        ((System.Windows.Forms.Control)this.btnRunQuery).Size = new Size(248, 55);
        ((System.Windows.Forms.Control)this.btnRunQuery).TabIndex = 25;
        ((System.Windows.Forms.Control)this.btnRunQuery).Text = "Query Builder";
        ((System.Windows.Forms.Control)this.btnRunQuery).Click += new System.EventHandler(OnBrowseCommandText2);
        // 
        // Label6
        // 
        this.Label6.AutoSize = true;
        this.Label6.Location = new Point(8, 277);
        this.Label6.Margin = new Padding(8, 0, 8, 0);
        this.Label6.Name = "Label6";
        this.Label6.Size = new Size(152, 32);
        this.Label6.TabIndex = 24;
        this.Label6.Text = "SQL Script:";
        // 
        // Panel1
        // 
        this.Panel1.Controls.Add(this.TableLayoutPanel1);
        this.Panel1.Controls.Add(this.btnTestConnection);
        this.Panel1.Controls.Add(this.chkTrustedConnection);
        this.Panel1.Dock = DockStyle.Top;
        this.Panel1.Location = new Point(0, 0);
        this.Panel1.Margin = new Padding(8, 7, 8, 7);
        this.Panel1.Name = "Panel1";
        this.Panel1.Size = new Size(904, 238);
        this.Panel1.TabIndex = 28;
        // 
        // TableLayoutPanel1
        // 
        this.TableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.TableLayoutPanel1.ColumnCount = 4;
        this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
        this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50.0F));
        this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
        this.TableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50.0F));
        this.TableLayoutPanel1.Controls.Add(this.Label1, 0, 0);
        this.TableLayoutPanel1.Controls.Add(this.txtUserName, 1, 0);
        this.TableLayoutPanel1.Controls.Add(this.cboCatalog, 3, 1);
        this.TableLayoutPanel1.Controls.Add(this.Label2, 2, 0);
        this.TableLayoutPanel1.Controls.Add(this.Label3, 2, 1);
        this.TableLayoutPanel1.Controls.Add(this.txtPassword, 3, 0);
        this.TableLayoutPanel1.Controls.Add(this.cboDataSource, 1, 1);
        this.TableLayoutPanel1.Controls.Add(this.Label4, 0, 1);
        this.TableLayoutPanel1.Location = new Point(29, 83);
        this.TableLayoutPanel1.Margin = new Padding(8, 7, 8, 7);
        this.TableLayoutPanel1.Name = "TableLayoutPanel1";
        this.TableLayoutPanel1.RowCount = 2;
        this.TableLayoutPanel1.RowStyles.Add(new RowStyle());
        this.TableLayoutPanel1.RowStyles.Add(new RowStyle());
        this.TableLayoutPanel1.Size = new Size(845, 136);
        this.TableLayoutPanel1.TabIndex = 26;
        // 
        // Label1
        // 
        this.Label1.AutoSize = true;
        this.Label1.Dock = DockStyle.Fill;
        this.Label1.Location = new Point(8, 0);
        this.Label1.Margin = new Padding(8, 0, 8, 0);
        this.Label1.Name = "Label1";
        this.Label1.Size = new Size(115, 52);
        this.Label1.TabIndex = 11;
        this.Label1.Text = "Instance";
        this.Label1.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // txtUserName
        // 
        this.txtUserName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.txtUserName.Location = new Point(139, 7);
        this.txtUserName.Margin = new Padding(8, 7, 8, 7);
        this.txtUserName.Name = "cboDataSource";
        this.txtUserName.Size = new Size(260, 38);
        this.txtUserName.TabIndex = 12;
        // 
        // cboCatalog
        // 
        this.cboCatalog.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.cboCatalog.FormattingEnabled = true;
        this.cboCatalog.Location = new Point(577, 59);
        this.cboCatalog.Margin = new Padding(8, 7, 8, 7);
        this.cboCatalog.Name = "cboCatalog";
        this.cboCatalog.Size = new Size(260, 39);
        this.cboCatalog.TabIndex = 18;
        // 
        // Label2
        // 
        this.Label2.AutoSize = true;
        this.Label2.Dock = DockStyle.Fill;
        this.Label2.Location = new Point(415, 0);
        this.Label2.Margin = new Padding(8, 0, 8, 0);
        this.Label2.Name = "Label2";
        this.Label2.Size = new Size(146, 52);
        this.Label2.TabIndex = 13;
        this.Label2.Text = "Password";
        this.Label2.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // Label3
        // 
        this.Label3.AutoSize = true;
        this.Label3.Dock = DockStyle.Fill;
        this.Label3.Location = new Point(415, 52);
        this.Label3.Margin = new Padding(8, 0, 8, 0);
        this.Label3.Name = "Label3";
        this.Label3.Size = new Size(146, 84);
        this.Label3.TabIndex = 17;
        this.Label3.Text = "Initial Catalog";
        this.Label3.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // txtPassword
        // 
        this.txtPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.txtPassword.Location = new Point(577, 7);
        this.txtPassword.Margin = new Padding(8, 7, 8, 7);
        this.txtPassword.Name = "txtPassword";
        this.txtPassword.PasswordChar = '*';
        this.txtPassword.Size = new Size(260, 38);
        this.txtPassword.TabIndex = 14;
        // 
        // cboDataSource
        // 
        this.cboDataSource.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.cboDataSource.FormattingEnabled = true;
        this.cboDataSource.Location = new Point(139, 59);
        this.cboDataSource.Margin = new Padding(8, 7, 8, 7);
        this.cboDataSource.Name = "cboDestinationTable";
        this.cboDataSource.Size = new Size(260, 39);
        this.cboDataSource.TabIndex = 16;
        // 
        // Label4
        // 
        this.Label4.AutoSize = true;
        this.Label4.Dock = DockStyle.Fill;
        this.Label4.Location = new Point(8, 52);
        this.Label4.Margin = new Padding(8, 0, 8, 0);
        this.Label4.Name = "Label4";
        this.Label4.Size = new Size(115, 84);
        this.Label4.TabIndex = 15;
        this.Label4.Text = "Database";
        this.Label4.TextAlign = ContentAlignment.MiddleLeft;
        // 
        // btnTestConnection
        // 
        this.btnTestConnection.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        ((System.Windows.Forms.Control)this.btnTestConnection).Location = new Point(565, 19);
        ((System.Windows.Forms.Control)this.btnTestConnection).Margin = new Padding(8, 7, 8, 7);
        ((System.Windows.Forms.Control)this.btnTestConnection).Name = "btnTestConnection";
        ((System.Windows.Forms.Control)this.btnTestConnection).Size = new Size(307, 55);
        ((System.Windows.Forms.Control)this.btnTestConnection).TabIndex = 25;
        ((System.Windows.Forms.Control)this.btnTestConnection).Text = "Connection Wizard";
        ((System.Windows.Forms.Control)this.btnTestConnection).Click += new System.EventHandler(OnConnectionWizard);
        // 
        // chkTrustedConnection
        // 
        this.chkTrustedConnection.AutoSize = true;
        this.chkTrustedConnection.Location = new Point(40, 29);
        this.chkTrustedConnection.Margin = new Padding(8, 7, 8, 7);
        this.chkTrustedConnection.Name = "chkTrustedConnection";
        this.chkTrustedConnection.Size = new Size(290, 36);
        this.chkTrustedConnection.TabIndex = 24;
        this.chkTrustedConnection.Text = "Trusted connection";
        this.chkTrustedConnection.UseVisualStyleBackColor = true;
        this.chkTrustedConnection.CheckedChanged += new System.EventHandler(OnTrustedConnectionCheckedChanged);
        // 
        // syntaxEdit1
        // 
        this.syntaxEdit1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.syntaxEdit1.BackColor = SystemColors.Window;
        this.syntaxEdit1.Location = new Point(14, 335);
        this.syntaxEdit1.Name = "syntaxEdit1";
        this.syntaxEdit1.Size = new Size(869, 332);
        this.syntaxEdit1.TabIndex = 29;
        this.syntaxEdit1.Text = string.Empty;
        // 
        // SqlLayerEditor6
        // 
        this.AutoScaleDimensions = new SizeF(16.0F, 31.0F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.syntaxEdit1);
        this.Controls.Add(this.Panel1);
        this.Controls.Add(this.btnOpenExporer);
        this.Controls.Add(this.btnRunQuery);
        this.Controls.Add(this.Label6);
        this.Margin = new Padding(8, 7, 8, 7);
        this.Name = "RDBMSLayerLoaderUI";
        this.Size = new Size(904, 682);
        this.Panel1.ResumeLayout(false);
        this.Panel1.PerformLayout();
        this.TableLayoutPanel1.ResumeLayout(false);
        this.TableLayoutPanel1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    /// <summary>
    /// Save and the button handlers need this to be set; in the handlers a null loader ends in the
    /// catch block's message box.
    /// </summary>
    private ILayerLoader m_LayerLoader;
    /// <summary>
    /// Assigned once in the constructor and used as the editor's lexer.
    /// </summary>
    private MSSQLParser m_Parser;
    private System.ComponentModel.IContainer m_Components;
    private ToolTip m_ToolTip;
    private DevExpress.XtraEditors.SimpleButton btnOpenExporer;
    private DevExpress.XtraEditors.SimpleButton btnRunQuery;
    private Label Label6;
    private Panel Panel1;
    private TableLayoutPanel TableLayoutPanel1;
    private Label Label1;
    private TextBox txtUserName;
    private ComboBox cboCatalog;
    private Label Label2;
    private Label Label3;
    private TextBox txtPassword;
    private ComboBox cboDataSource;
    private Label Label4;
    private DevExpress.XtraEditors.SimpleButton btnTestConnection;
    private CheckBox chkTrustedConnection;
    private Veldevik.Editor.SyntaxEdit syntaxEdit1;
}
