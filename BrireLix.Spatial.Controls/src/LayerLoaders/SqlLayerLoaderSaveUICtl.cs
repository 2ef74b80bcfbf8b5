/*
 * Edits where a layer loader saves its data: a SQL Server connection (server, database,
 * credentials and certificate trust), a target table and a geometry storage format. Setting Loader
 * copies the loader's connection string and command text into the controls through
 * UISaveConnectionString and UISaveCommandText, whose setter parses the string into the fields.
 * Change handlers send the rebuilt string or table text back to the loader as the user edits, and
 * Save writes both once more. The server, database and table lists are filled on drop-down through
 * SMO, and the serverChanged and databaseChanged flags decide when the database and table lists
 * must be fetched again.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.LayerLoaders;
using System.Data;
using Microsoft.SqlServer.Management.Smo;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
	internal class SqlLayerLoaderSaveUICtl : System.Windows.Forms.UserControl, ILayerLoaderSaveUI
	{
		/// <summary>
		/// The loader being edited. Most change handlers write to it directly.
		/// </summary>
		private ILayerLoader _Loader;
		/// <summary>
		/// Holds the name of a stored connection when the last value set resolved through
		/// LookupConnectionString. Null means the connection fields build the string.
		/// </summary>
		private string connectionName = null;
		/// <summary>
		/// Set by the server and database text handlers and cleared by the matching drop-down
		/// before it refetches, so a list is queried again only after a relevant edit.
		/// </summary>
		private bool serverChanged = false, databaseChanged = false;
		private System.Windows.Forms.Label lblCommand;
		private DevExpress.XtraEditors.SimpleButton cmdTest;
		private System.Windows.Forms.ToolTip ttMain;
		private System.Windows.Forms.ComboBox cbDatabase;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.ComboBox cbServer;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox chkIntegrated;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.TextBox txtUsername;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.TableLayoutPanel tblCredentials;
		private System.Windows.Forms.ComboBox cbTable;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.ComboBox cbSaveType;
		private System.Windows.Forms.CheckBox chkTrustServerCertificate;
		private System.ComponentModel.IContainer components;

		public ILayerLoader Loader
		{
			get => _Loader;
			set
			{
				_Loader = value;
				if (_Loader != null)
				{
					// Writing these values sets control text, and the change handlers that fire
					// send the rebuilt values straight back to the loader.
					UISaveConnectionString = _Loader.UISaveConnectionString;
					UISaveCommandText = _Loader.UISaveCommandText;
					// The item order in cbSaveType must match the order of
					// SqlLayerLoader.SaveGeoType, because the enum value is used directly as the
					// list index. The loader must be a SqlLayerLoader, otherwise this cast yields
					// null.
					cbSaveType.SelectedIndex = (int)(_Loader as SqlLayerLoader).SaveType;
				}
				else
				{
					// With no loader the lookup in the setter is skipped and the empty string is
					// parsed directly, giving server "(local)" with integrated security on.
					UISaveConnectionString = "";
					return;
				}
			}
		}

		/// <summary>
		/// Copies the table text and the current connection string, or the stored connection name,
		/// to the loader and always reports success.
		/// </summary>
		public bool Save()
		{
			_Loader.UISaveCommandText = cbTable.Text;
			_Loader.UISaveConnectionString = UISaveConnectionString;
			return true;
		}

		/// <summary>
		/// Accepts every state. No field is checked.
		/// </summary>
		public bool Validate()
		{
			return true;
		}

		public SqlLayerLoaderSaveUICtl(ILayerLoader loader)
		{
			// InitializeComponent must run first, because the Loader setter writes to the controls
			// it creates.
			InitializeComponent();
			Loader = loader;
		}
		/// <summary>
		/// Both interface members map onto the public properties, so callers through the interface
		/// and direct callers see the same values.
		/// </summary>
		string ILayerLoaderSaveUI.ConnectionString { get => UISaveConnectionString; set => UISaveConnectionString = value; }
		string ILayerLoaderSaveUI.CommandText { get => UISaveCommandText; set => UISaveCommandText = value; }

		public string UISaveConnectionString
		{
			// For example, server ".", database "Gis" and integrated security on give
			// "server=.;database=Gis;integrated security=true".
			get
			{
				// When a named connection is in use, the name is returned instead of a built
				// string, and EnableControls locks the fields that would otherwise supply it.
				if (connectionName != null)
					return connectionName;
				else
					return "server=" + cbServer.Text + ";database=" + cbDatabase.Text + (chkIntegrated.Checked ? ";integrated security=true" : ";user id=" + txtUsername.Text + ";Password=" + txtPassword.Text) + (chkTrustServerCertificate.Checked ? ";TrustServerCertificate=true" : "");
			}
			// For example, "server=db1;database=Gis;user id=u;Password=p" sets those four fields
			// and leaves integrated security off, since no key turns it on.
			set
			{
				// A non-null lookup result means the value is the name of a stored connection. Any
				// other value is parsed as a literal connection string.
				string constr = _Loader?.Layer.LookupConnectionString(value);
				if (constr != null)
					connectionName = value;
				else
				{
					connectionName = null;
					constr = value;
				}
				// Line breaks are removed first because values are not trimmed, so a value at a
				// line end would otherwise keep them.
				constr = constr.Replace("\r", "");
				constr = constr.Replace("\n", "");
				// Empty entries are dropped, so a trailing ";" or ";;" produces no word.
				var words = constr.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				// An empty string starts with integrated security on. Any other string starts with
				// it off, unless the string itself turns it on. The server always resets to
				// "(local)" until a server key overrides it.
				if (constr.Trim() == "")
				{
					cbServer.Text = "(local)";
					chkIntegrated.Checked = true;
				}
				else
				{
					cbServer.Text = "(local)";
					chkIntegrated.Checked = false;
				}

				foreach (var w in words)
				{
					// A value that contains '=' splits into more than two parts and is skipped.
					// For example, "Password=a=b" gives three parts, so the password box keeps its
					// old text.
					var wd = w.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
					// Other lengths, such as "server=" which gives one part, leave the field
					// unchanged. Unrecognised keys are ignored as well.
					if (wd.Length == 2)
					{
						// Keys are trimmed and compared without case, but values are used exactly
						// as they appear.
						if (string.Compare(wd[0].Trim(), "server", true) == 0)
							cbServer.Text = wd[1];
						else if (string.Compare(wd[0].Trim(), "database", true) == 0)
							cbDatabase.Text = wd[1];
						else if (string.Compare(wd[0].Trim(), "user id", true) == 0)
							txtUsername.Text = wd[1];
						else if (string.Compare(wd[0].Trim(), "username", true) == 0)
							txtUsername.Text = wd[1];
						else if (string.Compare(wd[0].Trim(), "password", true) == 0)
							txtPassword.Text = wd[1];
						else if (string.Compare(wd[0].Trim(), "integrated security", true) == 0)
							chkIntegrated.Checked = string.Compare(wd[1].Trim(), "true", true) == 0 || string.Compare(wd[1].Trim(), "sspi", true) == 0;
						else if (string.Compare(wd[0].Trim(), "trustservercertificate", true) == 0)
							chkTrustServerCertificate.Checked = string.Compare(wd[1].Trim(), "true", true) == 0;
					}
				}
				// Runs last so the enabled state reflects the final connectionName and integrated
				// security setting.
				EnableControls();
			}
		}

		/// <summary>
		/// Refreshes the enabled fields, then sends the string, which switches between the
		/// integrated form and the user id and password form.
		/// </summary>
		private void chkIntegrated_CheckedChanged(object sender, EventArgs e)
		{
			EnableControls();
			if (_Loader != null)
				_Loader.UISaveConnectionString = UISaveConnectionString;
		}

		/// <summary>
		/// Called after each parse and each change of integrated security.
		/// </summary>
		private void EnableControls()
		{
			// A named connection locks every connection field. The username and password boxes
			// stay editable only when integrated security is off.
			cbDatabase.Enabled = connectionName == null;
			cbServer.Enabled = connectionName == null;
			chkIntegrated.Enabled = connectionName == null;
			txtPassword.Enabled = connectionName == null && chkIntegrated.Checked == false;
			txtUsername.Enabled = connectionName == null && chkIntegrated.Checked == false;
		}

		private void cbDatabase_DropDown(object sender, EventArgs e)
		{
			if (serverChanged)
			{
				// The flag is cleared before the fetch, so a failed fetch leaves the list empty
				// and is not retried until the server text changes again.
				serverChanged = false;
				cbDatabase.Items.Clear();
				try
				{
					Cursor.Current = Cursors.WaitCursor;
					// With integrated security on, SMO connects with the Windows logon. Otherwise
					// a ServerConnection carries the typed user name and password.
					var svr = chkIntegrated.Checked ? new Microsoft.SqlServer.Management.Smo.Server(cbServer.Text) : new Microsoft.SqlServer.Management.Smo.Server(new Microsoft.SqlServer.Management.Common.ServerConnection(cbServer.Text, txtUsername.Text, txtPassword.Text));
					// Any error lands in the empty catch, and the list simply stays empty.
					foreach (Microsoft.SqlServer.Management.Smo.Database db in svr.Databases)
						cbDatabase.Items.Add(db.Name);
				}
				catch
				{
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
		}

		private void cbTable_DropDown(object sender, EventArgs e)
		{
			if (databaseChanged)
			{
				// The table list depends on both the server and the database, which is why
				// cbServer_TextChanged also sets databaseChanged.
				databaseChanged = false;
				cbTable.Items.Clear();
				try
				{
					Cursor.Current = Cursors.WaitCursor;
					var svr = chkIntegrated.Checked ? new Microsoft.SqlServer.Management.Smo.Server(cbServer.Text) : new Microsoft.SqlServer.Management.Smo.Server(new Microsoft.SqlServer.Management.Common.ServerConnection(cbServer.Text, txtUsername.Text, txtPassword.Text));
					var db = svr.Databases[cbDatabase.Text];
					// A database name the server does not know leaves the table list empty.
					if (db != null)
					{
						foreach (Microsoft.SqlServer.Management.Smo.Table tbl in db.Tables)
						{
							// Entries are schema-qualified, for example "dbo.Roads", and Save
							// stores this text as the command text.
							cbTable.Items.Add(tbl.Schema + "." + tbl.Name);
						}
					}
				}
				catch
				{
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
		}

		/// <summary>
		/// A server change invalidates both lists, since the databases and tables both come from
		/// that server.
		/// </summary>
		private void cbServer_TextChanged(object sender, EventArgs e)
		{
			serverChanged = true;
			databaseChanged = true;
			// Every edit is pushed to the loader at once, so the loader stays current even if Save
			// is never called.
			if (_Loader != null)
				_Loader.UISaveConnectionString = UISaveConnectionString;
		}

		private void cbDatabase_TextChanged(object sender, EventArgs e)
		{
			databaseChanged = true;
			_Loader.UISaveConnectionString = UISaveConnectionString;
		}

		/// <summary>
		/// Opens a connection and closes it again at once, only to prove it works. Any exception is
		/// shown as a message and not rethrown.
		/// </summary>
		private void cmdTest_Click(object sender, EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// The named connection is resolved to its full string before opening. Otherwise
				// the built string is used as it stands.
				var constr = _Loader.Layer.LookupConnectionString(UISaveConnectionString);
				if (constr == null)
					constr = UISaveConnectionString;
				using (var con = new Microsoft.Data.SqlClient.SqlConnection(constr))
				{
					con.Open();
				}
				MessageBox.Show("Connection successful");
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

		private void cbServer_DropDown(object sender, EventArgs e)
		{
			// Servers are enumerated only while the list is empty. If enumeration fails after
			// "(local)" has been added, the list is never refilled.
			if (cbServer.Items.Count == 0)
			{
				try
				{
					Cursor.Current = Cursors.WaitCursor;
					// Passing false asks for network servers as well as local instances.
					DataTable dt = SmoApplication.EnumAvailableSqlServers(false);
					// "(local)" is added before the enumerated names, so it heads the list once
					// enumeration has returned.
					cbServer.Items.Add("(local)");
					foreach (DataRow row in dt.Rows)
					{
						// Each row's "name" column holds the server name as the enumeration
						// reports it.
						cbServer.Items.Add(row["name"].ToString());
					}
				}
				catch
				{
				}
				finally
				{
					Cursor.Current = Cursors.Default;
				}
			}
		}

		public string UISaveCommandText
		{
			// The command text is simply the table box text, for example "dbo.Roads".
			get => cbTable.Text;
			set => cbTable.Text = value;
		}

		/// <summary>
		/// Sends the table text to the loader on every keystroke as well as on selection.
		/// </summary>
		private void cbTable_TextChanged(object sender, EventArgs e)
		{
			_Loader.UISaveCommandText = UISaveCommandText;
		}

		private void txtUsername_TextChanged(object sender, EventArgs e)
		{
			_Loader.UISaveConnectionString = UISaveConnectionString;
		}

		private void chkTrustServerCertificate_CheckedChanged(object sender, EventArgs e)
		{
			_Loader.UISaveConnectionString = UISaveConnectionString;
		}

		private void txtPassword_TextChanged(object sender, EventArgs e)
		{
			_Loader.UISaveConnectionString = UISaveConnectionString;
		}

		/// <summary>
		/// Uses the same mapping as the Loader setter in reverse. Index 2, the third item, becomes
		/// enum value 2.
		/// </summary>
		private void cbSaveType_SelectedIndexChanged(object sender, EventArgs e)
		{
			(_Loader as SqlLayerLoader).SaveType = (SqlLayerLoader.SaveGeoType)cbSaveType.SelectedIndex;
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The container owns the tooltip, so disposing it also releases ttMain.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
			lblCommand = new System.Windows.Forms.Label();
			cmdTest = new DevExpress.XtraEditors.SimpleButton();
			cbDatabase = new System.Windows.Forms.ComboBox();
			label4 = new System.Windows.Forms.Label();
			cbServer = new System.Windows.Forms.ComboBox();
			label1 = new System.Windows.Forms.Label();
			chkIntegrated = new System.Windows.Forms.CheckBox();
			label3 = new System.Windows.Forms.Label();
			txtPassword = new System.Windows.Forms.TextBox();
			ttMain = new System.Windows.Forms.ToolTip(components);
			txtUsername = new System.Windows.Forms.TextBox();
			cbTable = new System.Windows.Forms.ComboBox();
			cbSaveType = new System.Windows.Forms.ComboBox();
			label2 = new System.Windows.Forms.Label();
			tblCredentials = new System.Windows.Forms.TableLayoutPanel();
			label5 = new System.Windows.Forms.Label();
			chkTrustServerCertificate = new System.Windows.Forms.CheckBox();
			tblCredentials.SuspendLayout();
			SuspendLayout();
			// 
			// lblCommand
			// 
			lblCommand.AutoSize = true;
			lblCommand.Location = new System.Drawing.Point(8, 118);
			lblCommand.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			lblCommand.Name = "lblCommand";
			lblCommand.Size = new System.Drawing.Size(46, 16);
			lblCommand.TabIndex = 2;
			lblCommand.Text = "Table:";
			// 
			// cmdTest
			// 
			cmdTest.Anchor = AnchorStyles.Top | AnchorStyles.Right;
			cmdTest.Location = new System.Drawing.Point(339, 4);
			cmdTest.Margin = new System.Windows.Forms.Padding(4);
			cmdTest.Name = "cmdTest";
			cmdTest.Size = new System.Drawing.Size(153, 28);
			cmdTest.TabIndex = 6;
			cmdTest.Text = "Test Connection";
			ttMain.SetToolTip(cmdTest, "Test the connection information.");
			cmdTest.Click += cmdTest_Click;
			// 
			// cbDatabase
			// 
			cbDatabase.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			cbDatabase.FormattingEnabled = true;
			cbDatabase.Location = new System.Drawing.Point(319, 34);
			cbDatabase.Margin = new System.Windows.Forms.Padding(4);
			cbDatabase.Name = "cbDatabase";
			cbDatabase.Size = new System.Drawing.Size(167, 24);
			cbDatabase.TabIndex = 7;
			ttMain.SetToolTip(cbDatabase, "Type in or choose the database on the server.");
			cbDatabase.DropDown += cbDatabase_DropDown;
			cbDatabase.TextChanged += cbDatabase_TextChanged;
			// 
			// label4
			// 
			label4.AutoSize = true;
			label4.Dock = DockStyle.Fill;
			label4.Location = new System.Drawing.Point(241, 30);
			label4.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			label4.Name = "label4";
			label4.Size = new System.Drawing.Size(70, 40);
			label4.TabIndex = 6;
			label4.Text = "Database:";
			label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cbServer
			// 
			cbServer.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			cbServer.FormattingEnabled = true;
			cbServer.Location = new System.Drawing.Point(67, 34);
			cbServer.Margin = new System.Windows.Forms.Padding(4);
			cbServer.Name = "cbServer";
			cbServer.Size = new System.Drawing.Size(166, 24);
			cbServer.TabIndex = 5;
			ttMain.SetToolTip(cbServer, "Enter the server name.\r\nYou can use the . character for your local machine.");
			cbServer.DropDown += cbServer_DropDown;
			cbServer.TextChanged += cbServer_TextChanged;
			// 
			// label1
			// 
			label1.AutoSize = true;
			label1.Dock = DockStyle.Fill;
			label1.Location = new System.Drawing.Point(4, 0);
			label1.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			label1.Name = "label1";
			label1.Size = new System.Drawing.Size(55, 30);
			label1.TabIndex = 0;
			label1.Text = "User ID:";
			label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// chkIntegrated
			// 
			chkIntegrated.AutoSize = true;
			chkIntegrated.Location = new System.Drawing.Point(9, 9);
			chkIntegrated.Margin = new System.Windows.Forms.Padding(4);
			chkIntegrated.Name = "chkIntegrated";
			chkIntegrated.Size = new System.Drawing.Size(140, 20);
			chkIntegrated.TabIndex = 0;
			chkIntegrated.Text = "Integrated Security";
			ttMain.SetToolTip(chkIntegrated, "To use integrated security check this item.\r\nThis means you are authenticated using your windows logon.");
			chkIntegrated.UseVisualStyleBackColor = true;
			chkIntegrated.CheckedChanged += chkIntegrated_CheckedChanged;
			// 
			// label3
			// 
			label3.AutoSize = true;
			label3.Dock = DockStyle.Fill;
			label3.Location = new System.Drawing.Point(4, 30);
			label3.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			label3.Name = "label3";
			label3.Size = new System.Drawing.Size(55, 40);
			label3.TabIndex = 4;
			label3.Text = "Server:";
			label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtPassword
			// 
			txtPassword.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtPassword.Location = new System.Drawing.Point(319, 4);
			txtPassword.Margin = new System.Windows.Forms.Padding(4);
			txtPassword.Name = "txtPassword";
			txtPassword.PasswordChar = '*';
			txtPassword.Size = new System.Drawing.Size(167, 22);
			txtPassword.TabIndex = 3;
			ttMain.SetToolTip(txtPassword, "Enter your password on the database");
			txtPassword.TextChanged += txtPassword_TextChanged;
			// 
			// txtUsername
			// 
			txtUsername.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			txtUsername.Location = new System.Drawing.Point(67, 4);
			txtUsername.Margin = new System.Windows.Forms.Padding(4);
			txtUsername.Name = "txtUsername";
			txtUsername.Size = new System.Drawing.Size(166, 22);
			txtUsername.TabIndex = 1;
			ttMain.SetToolTip(txtUsername, "Enter your user name on the database");
			txtUsername.TextChanged += txtUsername_TextChanged;
			// 
			// cbTable
			// 
			cbTable.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			cbTable.FormattingEnabled = true;
			cbTable.Location = new System.Drawing.Point(75, 114);
			cbTable.Margin = new System.Windows.Forms.Padding(4);
			cbTable.Name = "cbTable";
			cbTable.Size = new System.Drawing.Size(416, 24);
			cbTable.TabIndex = 3;
			ttMain.SetToolTip(cbTable, "Type in or choose the database on the server.");
			cbTable.DropDown += cbTable_DropDown;
			cbTable.TextChanged += cbTable_TextChanged;
			// 
			// cbSaveType
			// 
			cbSaveType.FormattingEnabled = true;
			cbSaveType.Items.AddRange(new object[] { "OGC Well Known Binary", "OGC Well Known Text", "SQL Server Geometry", "SpatialBase GeometryPlus" });
			cbSaveType.Location = new System.Drawing.Point(141, 143);
			cbSaveType.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
			cbSaveType.Name = "cbSaveType";
			cbSaveType.Size = new System.Drawing.Size(213, 24);
			cbSaveType.TabIndex = 5;
			ttMain.SetToolTip(cbSaveType, "Type of geometry storage to use. Only valid for new tables created");
			cbSaveType.SelectedIndexChanged += cbSaveType_SelectedIndexChanged;
			// 
			// label2
			// 
			label2.AutoSize = true;
			label2.Dock = DockStyle.Fill;
			label2.Location = new System.Drawing.Point(241, 0);
			label2.Margin = new System.Windows.Forms.Padding(4, 0, 4, 0);
			label2.Name = "label2";
			label2.Size = new System.Drawing.Size(70, 30);
			label2.TabIndex = 2;
			label2.Text = "Password:";
			label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// tblCredentials
			// 
			tblCredentials.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			tblCredentials.ColumnCount = 4;
			tblCredentials.ColumnStyles.Add(new ColumnStyle());
			tblCredentials.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			tblCredentials.ColumnStyles.Add(new ColumnStyle());
			tblCredentials.ColumnStyles.Add(new ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			tblCredentials.Controls.Add(label1, 0, 0);
			tblCredentials.Controls.Add(txtUsername, 1, 0);
			tblCredentials.Controls.Add(cbDatabase, 3, 1);
			tblCredentials.Controls.Add(label2, 2, 0);
			tblCredentials.Controls.Add(label4, 2, 1);
			tblCredentials.Controls.Add(txtPassword, 3, 0);
			tblCredentials.Controls.Add(cbServer, 1, 1);
			tblCredentials.Controls.Add(label3, 0, 1);
			tblCredentials.Location = new System.Drawing.Point(4, 37);
			tblCredentials.Margin = new System.Windows.Forms.Padding(4);
			tblCredentials.Name = "tblCredentials";
			tblCredentials.RowCount = 2;
			tblCredentials.RowStyles.Add(new RowStyle());
			tblCredentials.RowStyles.Add(new RowStyle());
			tblCredentials.Size = new System.Drawing.Size(490, 70);
			tblCredentials.TabIndex = 20;
			// 
			// label5
			// 
			label5.AutoSize = true;
			label5.Location = new System.Drawing.Point(8, 146);
			label5.Name = "label5";
			label5.Size = new System.Drawing.Size(120, 16);
			label5.TabIndex = 4;
			label5.Text = "Geometry Storage:";
			// 
			// chkTrustServerCertificate
			// 
			chkTrustServerCertificate.AutoSize = true;
			chkTrustServerCertificate.Location = new System.Drawing.Point(171, 9);
			chkTrustServerCertificate.Name = "chkTrustServerCertificate";
			chkTrustServerCertificate.Size = new System.Drawing.Size(160, 20);
			chkTrustServerCertificate.TabIndex = 1;
			chkTrustServerCertificate.Text = "Trust server certificate";
			chkTrustServerCertificate.UseVisualStyleBackColor = true;
			chkTrustServerCertificate.CheckedChanged += chkTrustServerCertificate_CheckedChanged;
			// 
			// SqlLayerLoaderSaveUICtl
			// 
			AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
			AutoScaleMode = AutoScaleMode.Font;
			Controls.Add(chkTrustServerCertificate);
			Controls.Add(cbSaveType);
			Controls.Add(label5);
			Controls.Add(cbTable);
			Controls.Add(tblCredentials);
			Controls.Add(cmdTest);
			Controls.Add(chkIntegrated);
			Controls.Add(lblCommand);
			Margin = new System.Windows.Forms.Padding(4);
			Name = "SqlLayerLoaderSaveUICtl";
			Size = new System.Drawing.Size(515, 178);
			tblCredentials.ResumeLayout(false);
			tblCredentials.PerformLayout();
			ResumeLayout(false);
			PerformLayout();

		}
		#endregion
	}
}
