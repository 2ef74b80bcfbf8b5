/*
 * Edits a layer loader's connection string and SQL command text. SetLayerLoader copies both from
 * the loader's Layer into the controls, and Save writes them back. The ConnectionString setter
 * splits a string into the server, user, password and list fields, and its getter rebuilds one
 * from them unless a named connection is held. The Connect and query builder buttons turn the held
 * value into real connection text through the layer's lookup and the MsAccessLayerLoader's
 * ReplaceLocalref. Nearly every handler reads _ThisHandler.Layer without a null check, so they
 * need a loader to be set.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;

internal sealed class LayerSqlEditorControl : UserControl, BrireLix.Spatial.Controls.LayerLoaders.ILayerLoaderUI
{
	/// <summary>
	/// The loader whose Layer supplies and receives the connection string and command text; it may
	/// be null only between SetLayerLoader(null) and the next non-null call.
	/// </summary>
	private BrireLix.Spatial.VU.ILayerLoader _ThisHandler;
	Veldevik.Syntax.Parsers.Advanced.MSSQLParser parser;

	/// <summary>
	/// Non-null only while the setter found the value to be a named connection; SetUIState locks
	/// the fields on it and the getter returns it verbatim.
	/// </summary>
	private string _ConnectionString = null;
	private System.ComponentModel.IContainer components;
	private Label lblSQL;
	private ToolTip toolTip1;
	private DevExpress.XtraEditors.SimpleButton cmdQueryBuilder;
	private DevExpress.XtraEditors.SimpleButton cmdColumnSpecs;
	private DevExpress.XtraEditors.SimpleButton cmdScale;
	private TextBox txtServerInstance;
	private Label lblServerInstance;
	private TableLayoutPanel tableLayoutPanel1;
	private Label lblUser;
	private TextBox txtUser;
	private Label lblPassword;
	private TextBox txtPassword;
	private DevExpress.XtraEditors.SimpleButton cmdConnect;
	private Label lblSecurity;
	private ComboBox cboSecurity;
	private Veldevik.Editor.SyntaxEdit sqlEditor;

	public BrireLix.Spatial.VU.ILayerLoader GetLayerLoader()
	{
		return _ThisHandler;
	}

	public void SetLayerLoader(BrireLix.Spatial.VU.ILayerLoader value)
	{
		_ThisHandler = value;
		if (_ThisHandler == null)
		{
			// With no loader the setter skips the lookup, parses the empty string to nothing and
			// selects entry 1, leaving the fields unlocked.
			sqlEditor.Text = string.Empty;
			ConnectionString = string.Empty;
			return;
		}
		// Runs after _ThisHandler is assigned so the setter can resolve named connections through
		// this layer.
		ConnectionString = _ThisHandler.Layer.ConnectionString;
		CommandText = _ThisHandler.Layer.CommandText;
	}

	/// <summary>
	/// Always returns true; it throws when no loader is set.
	/// </summary>
	public bool Save()
	{
		_ThisHandler.Layer.CommandText = sqlEditor.Text;
		_ThisHandler.Layer.ConnectionString = ConnectionString;
		return true;
	}

	/// <summary>
	/// Always returns true, so nothing is rejected before Save.
	/// </summary>
	public bool Validate()
	{
		return true;
	}

	public string ConnectionString
	{
		set
		{
			// A value the layer resolves as a named connection is kept verbatim and its resolved
			// text is parsed only to fill the fields; any other value is parsed as literal text
			// and the getter later rebuilds the string from the fields. A null value with no
			// resolved name throws at the Split below.
			string connStr = _ThisHandler == null ? null : _ThisHandler.Layer.LookupConnectionString(value);
			if (connStr != null)
			{
				_ConnectionString = value;
			}
			else
			{
				_ConnectionString = null;
				connStr = value;
			}

			string provider = string.Empty;
			// For "x = y ; z" the parts are "x = y " and " z"; the first gives key x and value y,
			// the second has no '=' and is skipped.
			foreach (string part in connStr.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
			{
				string[] pair = part.Split(new char[] { '=' });
				// Parts without exactly one '=' are skipped, so a value that itself contains '='
				// leaves its field unchanged.
				if (pair.Length != 2)
					continue;

				string key = pair[0].Trim();
				string val = pair[1].Trim();
				// Keys compare case-insensitively. Fields whose key is absent keep their earlier
				// text, since nothing clears them first.
				if (string.Compare(key, StringTable.alp(-136151214), true) == 0)
					txtServerInstance.Text = val;
				else if (string.Compare(key, StringTable.alp(-136151188), true) == 0)
					txtUser.Text = val;
				else if (string.Compare(key, StringTable.alp(-136151182), true) == 0)
					provider = val;
				else if (string.Compare(key, StringTable.alp(-136151165), true) == 0)
					txtPassword.Text = val;
			}

			// The matched provider picks the list entry (0 or 2); anything else, including no
			// provider key, falls back to entry 1.
			if (string.Compare(provider, StringTable.alp(-136151152), true) == 0)
				cboSecurity.SelectedIndex = 0;
			else if (string.Compare(provider, StringTable.alp(-136151114), true) == 0)
				cboSecurity.SelectedIndex = 2;
			else
				cboSecurity.SelectedIndex = 1;

			// Must run after _ConnectionString is set, because field editing is enabled only when
			// no named connection is held.
			SetUIState();
		}
		get
		{
			// A named connection wins over whatever the fields show, so edits to the fields are
			// not saved while one is held.
			if (_ConnectionString != null)
				return _ConnectionString;

			System.Text.StringBuilder ConnStr = new StringBuilder();
			// Example: entry 1, server "srv", user "sa", blank password gives "Data
			// Provider=SQLOLEDB; Data Source= " plus ContractPath("srv"), ";", then the fixed
			// tail, with no UID or pwd. An index outside 0 to 2 adds no prefix.
			switch (cboSecurity.SelectedIndex)
			{
				case 0:
					ConnStr.Append("Data Source= ");
					break;
				case 1:
					ConnStr.Append("Data Provider=SQLOLEDB; Data Source= ");
					break;
				case 2:
					ConnStr.Append("Provider=MSDASQL; DRIVER={SQL Server}; SERVER=");
					break;
			}

			// The path is passed through the layer's ContractPath before it is stored.
			// GetLayerLoader() must be non-null here or this throws.
			ConnStr.Append(GetLayerLoader().Layer.ContractPath(txtServerInstance.Text) + ";");

			// Credentials are written only when a password is given, or a user other than "sa" is
			// given; a blank password with user "sa" writes none.
			if (txtPassword.Text.Trim() != string.Empty || (txtUser.Text.Trim().ToLower() != "sa" && txtUser.Text.Trim() != string.Empty))
				ConnStr.Append(";UID=" + txtUser.Text.Trim() + ";pwd=" + txtPassword.Text.Trim() + ";");
			ConnStr.Append("Persist Security Info=False;Connect Timeout=300");

			return ConnStr.ToString();

		}
	}

	/// <summary>
	/// Locks or unlocks only these four controls; the list, the editor and the buttons stay usable
	/// either way.
	/// </summary>
	private void SetUIState()
	{
		txtServerInstance.Enabled = _ConnectionString == null;
		cmdScale.Enabled = _ConnectionString == null;
		txtUser.Enabled = _ConnectionString == null;
		txtPassword.Enabled = _ConnectionString == null;
	}

	private void cmdConnect_Click(object sender, System.EventArgs e)
	{
		try
		{
			Cursor.Current = Cursors.WaitCursor;
			// The getter returns the held name when there is one, so the lookup turns it into
			// connection text; otherwise the built string itself is used.
			string ConnectionString = this.GetLayerLoader().Layer.LookupConnectionString(this.ConnectionString);
			if (ConnectionString == null)
				ConnectionString = this.ConnectionString;
			// The "as" cast gives null for any other loader type, so that call then throws and the
			// handler shows the failure message.
			ConnectionString = (this.GetLayerLoader() as BrireLix.Spatial.LayerLoaders.MsAccessLayerLoader).ReplaceLocalref(ConnectionString);
			OleDbConnection cnn = new OleDbConnection(ConnectionString);
			try
			{
				// The connection is opened only to prove it works; it is disposed at once whether
				// Open succeeds or throws.
				cnn.Open();
			}
			finally
			{
				cnn.Dispose();
			}
			MessageBox.Show("Connection succeeded.");
		}
		catch (System.Exception ex)
		{
			MessageBox.Show("Connection Failed: " + ex.Message);
		}
		finally
		{
			Cursor.Current = Cursors.Default;
		}
	}

	/// <summary>
	/// Resolves the connection the same way as cmdConnect_Click, then opens the query builder on
	/// the editor's SQL and replaces it only on OK.
	/// </summary>
	private void cmdQueryBuilder_Click(object sender, System.EventArgs e)
	{
		try
		{
			Cursor.Current = Cursors.WaitCursor;
			string ConnectionString = this.GetLayerLoader().Layer.LookupConnectionString(this.ConnectionString);
			if (ConnectionString == null)
				ConnectionString = this.ConnectionString;
			ConnectionString = (this.GetLayerLoader() as BrireLix.Spatial.LayerLoaders.MsAccessLayerLoader).ReplaceLocalref(ConnectionString);

			// The provider name passed is fixed, whichever list entry is selected.
			using (frmQueryBuilder QueryDlg = new frmQueryBuilder(ConnectionString, "SQLOLEDB"))
			{
				QueryDlg.SQL = sqlEditor.Text;
				// Reset before the modal dialog so the wait cursor does not stay up while the user
				// works in it.
				Cursor.Current = Cursors.Default;
				if (QueryDlg.ShowDialog(this) == DialogResult.OK)
				{
					sqlEditor.Text = QueryDlg.SQL;
				}
			}
		}
		catch (System.Exception ex)
		{
			MessageBox.Show("Connection failed, can't use query builder:" + ex.Message);
		}
		finally
		{
			Cursor.Current = Cursors.Default;
		}
	}

	/// <summary>
	/// Has no catch, so a failure while listing fields reaches the caller after the layer's values
	/// are restored.
	/// </summary>
	private void cmdColumnSpecs_Click(object sender, System.EventArgs e)
	{
		try
		{
			using (frmGeoColumnSpecs dlg = new frmGeoColumnSpecs())
			{
				string k = _ThisHandler.Layer.ConnectionString;
				string c = _ThisHandler.Layer.CommandText;
				// The layer is given the unsaved text and connection only long enough to list its
				// fields, then both are put back so Save remains the only lasting write.
				try
				{
					_ThisHandler.Layer.CommandText = sqlEditor.Text;
					_ThisHandler.Layer.ConnectionString = ConnectionString;
					// Fields come from the temporarily assigned command text, so they reflect the
					// editor's unsaved query.
					dlg.SetAllowedColumns((new BrireLix.Spatial.VU.DataSourceComputedValue(_ThisHandler.Layer)).FieldNames(true, false, false, false));
					dlg.SetLayers(_ThisHandler.Layer.Engine.LayerSet);
				}
				finally
				{
					_ThisHandler.Layer.CommandText = c;
					_ThisHandler.Layer.ConnectionString = k;
				}
				// Set after the restore; the dialog's result is not read here.
				dlg.ColumnSpecs = _ThisHandler.Layer.ColumnSpecs;
				dlg.ShowDialog(this);
			}
		}
		finally
		{
			Cursor.Current = Cursors.Default;
		}
	}
	/// <summary>
	/// Disabled by SetUIState while a named connection is held.
	/// </summary>
	private void cmdScale_Click(object sender, System.EventArgs e)
	{
		string exts;
		// Entry 2 browses for MDB/ACCDB files, every other entry for SDF files.
		if (cboSecurity.SelectedIndex == 2)
			exts = "MDB files|*.mdb|ACE files|*.accdb";
		else
			exts = "SDF files|*.sdf";

		BrireLix.Spatial.Controls.LayerLoaders.FileBrowseHandler.BrowseFile("Browse for MsSQL Database", exts, _ThisHandler.Layer, txtServerInstance);
	}

	/// <summary>
	/// Write-only; hides or shows the SQL editor, its label and the query builder and column spec
	/// buttons, while the connection controls stay as they are.
	/// </summary>
	public bool EditCommandText
	{
		set
		{
			sqlEditor.Visible = value;
			lblSQL.Visible = value;
			cmdQueryBuilder.Visible = value;
			cmdColumnSpecs.Visible = value;
		}
	}

	public string CommandText
	{
		get
		{
			return sqlEditor.Text;
		}
		set
		{
			sqlEditor.Text = value;
		}
	}
	/// <summary>
	/// O may be null; SetLayerLoader then clears the editor and fields.
	/// </summary>
	public LayerSqlEditorControl(BrireLix.Spatial.VU.ILayerLoader O)
	{
		InitializeComponent();
		// Must follow InitializeComponent, because SetLayerLoader writes into the editor and text
		// fields.
		SetLayerLoader(O);
		BrireLix.Spatial.Controls.ScriptEditHelpers.SetEditorMenus(sqlEditor, "SQL.png", "SQL", null);

		// The lexer is assigned after the editor menus are set up; the parser is kept in a field
		// for the control's lifetime.
		parser = new Veldevik.Syntax.Parsers.Advanced.MSSQLParser();

		//Specify the lexer of the control
		sqlEditor.Lexer = parser;
	}

	protected override void Dispose(bool disposing)
	{
		if (disposing && components != null)
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// Builds the layout. Control names, texts and tooltips come from StringTable.alp lookups. The
	/// three cboSecurity entries are the indices 0 to 2 that the ConnectionString setter and getter
	/// and cmdScale_Click rely on.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.lblSQL = new Label();
		this.toolTip1 = new ToolTip(this.components);
		this.cmdScale = new DevExpress.XtraEditors.SimpleButton();
		this.txtServerInstance = new TextBox();
		this.txtUser = new TextBox();
		this.txtPassword = new TextBox();
		this.cmdQueryBuilder = new DevExpress.XtraEditors.SimpleButton();
		this.cmdColumnSpecs = new DevExpress.XtraEditors.SimpleButton();
		this.lblServerInstance = new Label();
		this.tableLayoutPanel1 = new TableLayoutPanel();
		this.lblUser = new Label();
		this.lblPassword = new Label();
		this.cmdConnect = new DevExpress.XtraEditors.SimpleButton();
		this.lblSecurity = new Label();
		this.cboSecurity = new ComboBox();
		this.sqlEditor = new Veldevik.Editor.SyntaxEdit(this.components);
		this.tableLayoutPanel1.SuspendLayout();
		this.SuspendLayout();
		// 
		// lblSQL
		// 
		this.lblSQL.AutoSize = true;
		this.lblSQL.Location = new Point(16, 224);
		this.lblSQL.Margin = new Padding(8, 0, 8, 0);
		this.lblSQL.Name = StringTable.alp(-136165777);
		this.lblSQL.Size = new Size(152, 32);
		this.lblSQL.TabIndex = 6;
		this.lblSQL.Text = StringTable.alp(-136165762);
		// 
		// cmdScale
		// 
		this.cmdScale.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.cmdScale.Location = new Point(931, 67);
		this.cmdScale.Margin = new Padding(8, 7, 8, 7);
		this.cmdScale.Name = StringTable.alp(-136162229);
		this.cmdScale.Size = new Size(72, 55);
		this.cmdScale.TabIndex = 4;
		this.cmdScale.Text = StringTable.alp(-136162280);
		this.toolTip1.SetToolTip(this.cmdScale, StringTable.alp(-136151323));
		this.cmdScale.Click += new EventHandler(this.cmdScale_Click);
		// 
		// txtServerInstance
		// 
		this.txtServerInstance.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		this.txtServerInstance.Location = new Point(245, 72);
		this.txtServerInstance.Margin = new Padding(8, 7, 8, 7);
		this.txtServerInstance.Name = StringTable.alp(-136162157);
		this.txtServerInstance.Size = new Size(663, 38);
		this.txtServerInstance.TabIndex = 3;
		this.toolTip1.SetToolTip(this.txtServerInstance, StringTable.alp(-136151805));
		// 
		// txtUser
		// 
		this.txtUser.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		this.txtUser.Location = new Point(139, 7);
		this.txtUser.Margin = new Padding(8, 7, 8, 7);
		this.txtUser.Name = StringTable.alp(-136126754);
		this.txtUser.Size = new Size(329, 38);
		this.txtUser.TabIndex = 1;
		this.toolTip1.SetToolTip(this.txtUser, StringTable.alp(-136151773));
		// 
		// txtPassword
		// 
		this.txtPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		this.txtPassword.Location = new Point(646, 7);
		this.txtPassword.Margin = new Padding(8, 7, 8, 7);
		this.txtPassword.Name = StringTable.alp(-136127212);
		this.txtPassword.PasswordChar = '*';
		this.txtPassword.Size = new Size(330, 38);
		this.txtPassword.TabIndex = 3;
		this.toolTip1.SetToolTip(this.txtPassword, StringTable.alp(-136151724));
		// 
		// cmdQueryBuilder
		// 
		this.cmdQueryBuilder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.cmdQueryBuilder.Location = new Point(547, 212);
		this.cmdQueryBuilder.Margin = new Padding(8, 7, 8, 7);
		this.cmdQueryBuilder.Name = StringTable.alp(-136151682);
		this.cmdQueryBuilder.Size = new Size(248, 55);
		this.cmdQueryBuilder.TabIndex = 8;
		this.cmdQueryBuilder.Text = StringTable.alp(-136151660);
		this.cmdQueryBuilder.Click += new EventHandler(this.cmdQueryBuilder_Click);
		// 
		// cmdColumnSpecs
		// 
		this.cmdColumnSpecs.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.cmdColumnSpecs.Location = new Point(184, 212);
		this.cmdColumnSpecs.Margin = new Padding(8, 7, 8, 7);
		this.cmdColumnSpecs.Name = StringTable.alp(-136162556);
		this.cmdColumnSpecs.Size = new Size(347, 55);
		this.cmdColumnSpecs.TabIndex = 7;
		this.cmdColumnSpecs.Text = StringTable.alp(-136162544);
		this.cmdColumnSpecs.Click += new EventHandler(this.cmdColumnSpecs_Click);
		// 
		// lblServerInstance
		// 
		this.lblServerInstance.AutoSize = true;
		this.lblServerInstance.Location = new Point(16, 79);
		this.lblServerInstance.Margin = new Padding(8, 0, 8, 0);
		this.lblServerInstance.Name = StringTable.alp(-136127604);
		this.lblServerInstance.Size = new Size(207, 32);
		this.lblServerInstance.TabIndex = 2;
		this.lblServerInstance.Text = StringTable.alp(-136151648);
		// 
		// tableLayoutPanel1
		// 
		this.tableLayoutPanel1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
		this.tableLayoutPanel1.ColumnCount = 4;
		this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
		this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
		this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
		this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
		this.tableLayoutPanel1.Controls.Add(this.lblUser, 0, 0);
		this.tableLayoutPanel1.Controls.Add(this.txtUser, 1, 0);
		this.tableLayoutPanel1.Controls.Add(this.lblPassword, 2, 0);
		this.tableLayoutPanel1.Controls.Add(this.txtPassword, 3, 0);
		this.tableLayoutPanel1.Location = new Point(16, 134);
		this.tableLayoutPanel1.Margin = new Padding(8, 7, 8, 7);
		this.tableLayoutPanel1.Name = StringTable.alp(-136151617);
		this.tableLayoutPanel1.RowCount = 1;
		this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
		this.tableLayoutPanel1.Size = new Size(984, 64);
		this.tableLayoutPanel1.TabIndex = 21;
		// 
		// lblUser
		// 
		this.lblUser.AutoSize = true;
		this.lblUser.Dock = DockStyle.Fill;
		this.lblUser.Location = new Point(8, 0);
		this.lblUser.Margin = new Padding(8, 0, 8, 0);
		this.lblUser.Name = StringTable.alp(-136127094);
		this.lblUser.Size = new Size(115, 64);
		this.lblUser.TabIndex = 0;
		this.lblUser.Text = StringTable.alp(-136151606);
		this.lblUser.TextAlign = ContentAlignment.MiddleLeft;
		// 
		// lblPassword
		// 
		this.lblPassword.AutoSize = true;
		this.lblPassword.Dock = DockStyle.Fill;
		this.lblPassword.Location = new Point(484, 0);
		this.lblPassword.Margin = new Padding(8, 0, 8, 0);
		this.lblPassword.Name = StringTable.alp(-136127580);
		this.lblPassword.Size = new Size(146, 64);
		this.lblPassword.TabIndex = 2;
		this.lblPassword.Text = StringTable.alp(-136127228);
		this.lblPassword.TextAlign = ContentAlignment.MiddleLeft;
		// 
		// cmdConnect
		// 
		this.cmdConnect.Anchor = AnchorStyles.Top | AnchorStyles.Right;
		this.cmdConnect.Location = new Point(816, 212);
		this.cmdConnect.Margin = new Padding(8, 7, 8, 7);
		this.cmdConnect.Name = StringTable.alp(-136164461);
		this.cmdConnect.Size = new Size(176, 55);
		this.cmdConnect.TabIndex = 5;
		this.cmdConnect.Text = StringTable.alp(-136125277);
		this.cmdConnect.Click += new EventHandler(this.cmdConnect_Click);
		// 
		// lblSecurity
		// 
		this.lblSecurity.AutoSize = true;
		this.lblSecurity.Location = new Point(16, 17);
		this.lblSecurity.Margin = new Padding(8, 0, 8, 0);
		this.lblSecurity.Name = StringTable.alp(-136127556);
		this.lblSecurity.Size = new Size(217, 32);
		this.lblSecurity.TabIndex = 0;
		this.lblSecurity.Text = StringTable.alp(-136151589);
		// 
		// cboSecurity
		// 
		this.cboSecurity.DropDownStyle = ComboBoxStyle.DropDownList;
		this.cboSecurity.FormattingEnabled = true;
		this.cboSecurity.Items.AddRange(new object[] {
			StringTable.alp(-136151567),
			StringTable.alp(-136152061),
			StringTable.alp(-136152035)});
		this.cboSecurity.Location = new Point(251, 10);
		this.cboSecurity.Margin = new Padding(8, 7, 8, 7);
		this.cboSecurity.Name = StringTable.alp(-136152017);
		this.cboSecurity.Size = new Size(345, 39);
		this.cboSecurity.TabIndex = 1;
		// 
		// sqlEditor
		// 
		this.sqlEditor.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		this.sqlEditor.BackColor = SystemColors.Window;
		this.sqlEditor.Location = new Point(22, 289);
		this.sqlEditor.Name = StringTable.alp(-136165796);
		this.sqlEditor.Size = new Size(970, 429);
		this.sqlEditor.TabIndex = 22;
		this.sqlEditor.Text = string.Empty;
		// 
		// LayerSqlEditorControl
		// 
		this.AutoScaleDimensions = new SizeF(16F, 31F);
		this.AutoScaleMode = AutoScaleMode.Font;
		this.Controls.Add(this.sqlEditor);
		this.Controls.Add(this.cboSecurity);
		this.Controls.Add(this.lblSecurity);
		this.Controls.Add(this.cmdConnect);
		this.Controls.Add(this.tableLayoutPanel1);
		this.Controls.Add(this.cmdScale);
		this.Controls.Add(this.txtServerInstance);
		this.Controls.Add(this.lblServerInstance);
		this.Controls.Add(this.cmdColumnSpecs);
		this.Controls.Add(this.cmdQueryBuilder);
		this.Controls.Add(this.lblSQL);
		this.Margin = new Padding(8, 7, 8, 7);
		this.Name = StringTable.alp(-136152001);
		this.Size = new Size(1011, 734);
		this.tableLayoutPanel1.ResumeLayout(false);
		this.tableLayoutPanel1.PerformLayout();
		this.ResumeLayout(false);
		this.PerformLayout();
	}
}
