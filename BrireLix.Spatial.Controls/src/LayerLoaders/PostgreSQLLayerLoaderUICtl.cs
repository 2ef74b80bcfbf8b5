/*
 * Edits a PostgreSQL layer's connection string and SQL command. The connection string is split
 * into server, database, user, password and integrated security fields, and it is rebuilt from
 * those fields whenever it is read. The command is edited in a syntax editor. Save writes both
 * values back and takes the layer's dimension from its column specs. The query builder, geometry
 * extraction and connection test buttons each work from the values on screen rather than the saved
 * ones. The geometry button briefly swaps those values into the layer. Save and every button need
 * a non-null loader.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

using BrireLix.Spatial.VU;
using Npgsql;
using Veldevik.Editor;
using Veldevik.Syntax.Lexer;
using Veldevik.Syntax.Parsers.Advanced;
using Veldevik.Syntax;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
	/// <summary>
	/// Settings panel for a PostgreSQL layer. The connection string is rebuilt from the individual
	/// fields on every read, so it holds only the keys this control knows.
	/// </summary>
	internal class PostgreSQLLayerLoaderUICtl : System.Windows.Forms.UserControl, ILayerLoaderUI
	{
		private BrireLix.Spatial.VU.ILayerLoader _Loader;
		private MSSQLParser scriptParser;
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolTip ttMain;
		private DevExpress.XtraEditors.SimpleButton cmdGeoColumns;
		private DevExpress.XtraEditors.SimpleButton cmdQueryBuilder;
		private System.Windows.Forms.Label lblCommand;
		private System.Windows.Forms.Panel pnlConnection;
		private System.Windows.Forms.TableLayoutPanel tblCredentials;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtUsername;
		private System.Windows.Forms.ComboBox cbDatabase;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.ComboBox cbServer;
		private System.Windows.Forms.Label label3;
		private DevExpress.XtraEditors.SimpleButton cmdTest;
		private System.Windows.Forms.CheckBox chkIntegrated;
		private SyntaxEdit txtCommand;

		public BrireLix.Spatial.VU.ILayerLoader Loader
		{
			get {return _Loader;}
			set 
			{
				_Loader=value;
				if(_Loader==null) 
				{
					this.txtCommand.Text="";
					this.ConnectionString="";
				}
				else
				{
					this.ConnectionString = _Loader.Layer.ConnectionString;
                    this.CommandText = _Loader.Layer.CommandText;
					
				}
			}
		}

		/// <summary>
		/// The connection string is rebuilt from the fields, so any keys this control does not
		/// parse are dropped from the saved string.
		/// </summary>
		public bool Save() 
		{
            this._Loader.Layer.CommandText = this.txtCommand.Text;
            this._Loader.Layer.ConnectionString = this.ConnectionString;
            // GetDimension returns -1 when no dimension can be derived. In that case the layer
            // keeps its current Dimension.
            int nDim = this._Loader.Layer.ColumnSpecs.GetDimension();
            if (nDim != -1)
            {
                this._Loader.Layer.Dimension = nDim;
            }
            return true;
		}

		public bool Validate() 
		{
			return true;
		}

		public PostgreSQLLayerLoaderUICtl(BrireLix.Spatial.VU.ILayerLoader loader)
		{
			InitializeComponent();
			Loader=loader;            
			ScriptEditHelpers.SetEditorMenus(this.txtCommand, "SQL files", "sql");

            this.scriptParser = new MSSQLParser();
            this.txtCommand.Lexer = this.scriptParser;
		}

		public string ConnectionString
		{
			get 
			{				
				if(this.chkIntegrated.Checked) 
				{
					return "server=" + this.cbServer.Text + ";database=" + this.cbDatabase.Text+";integrated security=true";
				}
				else
				{
					return "server=" + this.cbServer.Text + ";database=" + this.cbDatabase.Text+";user id=" + this.txtUsername.Text+";Password="+this.txtPassword.Text;
				}

			}
			set 
			{
                string sCS = value.Replace("\r", "").Replace("\n", ""); ;
                string[] parts = sCS.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                // Both branches reset the server before parsing, so a string with no server key
                // ends up as 127.0.0.1. A blank string turns integrated security on. Any other
                // string turns it off unless an integrated security entry later says true.
                if (sCS.Trim() == "")
                {
                    this.cbServer.Text = "127.0.0.1";
                    this.chkIntegrated.Checked = true;
                }
                else
                {
                    this.cbServer.Text = "127.0.0.1";
                    this.chkIntegrated.Checked = false;
                }

				// Entries are applied in order, so a later duplicate key overwrites an earlier
				// one; "user id" and "username" both fill the same box.
				for(int i=0;i<parts.Length;i++) 
				{
					// Only entries that split into exactly two parts are applied. "password=" and
					// values that contain '=' are skipped, so those fields keep their previous
					// text. Keys are matched trimmed and case-insensitively; values are used
					// untrimmed.
					string[] subparts = parts[i].Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
					if(subparts.Length==2) 
					{
						if(string.Compare(subparts[0].Trim(), "server", true)==0) 
						{
							this.cbServer.Text = subparts[1];
						}
						else if(string.Compare(subparts[0].Trim(), "database", true)==0) 
						{
							this.cbDatabase.Text = subparts[1];
						}
						else if(string.Compare(subparts[0].Trim(), "user id", true)==0) 
						{
							this.txtUsername.Text = subparts[1];
						}
                        else if(string.Compare(subparts[0].Trim(), "username", true) == 0)
                        {
                            this.txtUsername.Text = subparts[1];
                        }
						else if(string.Compare(subparts[0].Trim(), "password", true)==0) 
						{
							this.txtPassword.Text = subparts[1];
						}
						else if(string.Compare(subparts[0].Trim(), "integrated security", true)==0) 
						{
							// Any value other than true, in any letter case, unchecks the box; for
							// example "integrated security=yes" leaves it unchecked.
							this.chkIntegrated.Checked = string.Compare(subparts[1].Trim(), "true", true)==0;
						}
					}
				}
			}
		}

		/// <summary>
		/// The editor text is replaced only when the dialog returns OK. Errors from the lookup or
		/// the dialog end in a message box, and the finally block restores the cursor on every
		/// path.
		/// </summary>
		private void cmdQueryBuilder_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				// A null lookup means the text is not a named connection, so the raw string built
				// from the fields is used.
				string conn = this._Loader.Layer.LookupConnectionString(ConnectionString);
				if(conn==null) 
				{
					conn = ConnectionString;
				}
							
				using (frmQueryBuilder qb = new frmQueryBuilder(conn, "PostgreSQL"))
				{
					qb.SQL = this.txtCommand.Text;
					// Restore the cursor before the modal dialog so the wait cursor is not shown while
					// the user edits.
					Cursor.Current = Cursors.Default;
					if(qb.ShowDialog(this) == DialogResult.OK) 
					{
						this.txtCommand.Text = qb.SQL;
					}
				}
			}
			catch(Exception ex) 
			{
				MessageBox.Show("Unable to view in designer: " + ex.Message);
			}
			finally
			{				
				Cursor.Current = Cursors.Default;
			}

		}

		private void cmdGeoColumns_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;

                using (frmGeoColumnSpecs dlgSpecs = new frmGeoColumnSpecs())
                {
				// The editor's unsaved command and connection are put into the layer only while
				// field names are read, so the allowed columns match what is on screen. The saved
				// values are restored before the dialog opens.
				string s1=this._Loader.Layer.ConnectionString;
				string s = this._Loader.Layer.CommandText;
                try
                {
                this._Loader.Layer.CommandText = this.txtCommand.Text;
				this._Loader.Layer.ConnectionString=ConnectionString;
                // Only the first item of each field tuple is passed on as an allowed column name.
                dlgSpecs.SetAllowedColumns((from c in new DataSourceComputedValue(this._Loader.Layer).FieldNames(true, false, false, false) select c.Item1).ToList());
				
                dlgSpecs.SetLayers(this._Loader.Layer.Engine.LayerSet);
                }
                finally
                {
                this._Loader.Layer.CommandText = s;
				this._Loader.Layer.ConnectionString=s1;
                }
                // The dialog result is not checked. The dialog receives the layer's ColumnSpecs
                // only after the saved command and connection are back in place.
                dlgSpecs.ColumnSpecs = this._Loader.Layer.ColumnSpecs;
                dlgSpecs.ShowDialog(this);
                }
			}
			catch(Exception ex) 
			{
				MessageBox.Show("Unable to read columns: " + ex.Message);
			}
			finally
			{			
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// Hides the command editor, its label and both command buttons; the connection panel stays
		/// visible.
		/// </summary>
		public bool EditCommandText
		{
			set 
			{
				this.txtCommand.Visible = value;
				this.lblCommand.Visible = value;
				this.cmdQueryBuilder.Visible = value;
				this.cmdGeoColumns.Visible = value;
			}
		}

		public string CommandText
		{
			get 
			{
				return this.txtCommand.Text;
			}
			set 
			{
				this.txtCommand.Text = value;
			}
		}

		/// <summary>
		/// Any failure in the lookup, the substitution or the open leads to the failure message.
		/// The cursor is reset in the finally block.
		/// </summary>
		private void cmdTest_Click(object sender, System.EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
                string conn = this._Loader.Layer.LookupConnectionString(ConnectionString);
                if(conn==null) 
				{
                    // Unlike the query builder, the test substitutes parameters into the raw
                    // connection string.
                    conn = this._Loader.Layer.SubstitutedText(ConnectionString);
				}
                using (NpgsqlConnection dbConn = new NpgsqlConnection(conn))
                {
                    // The connection is opened and disposed at once; this only proves it can
                    // connect.
                    dbConn.Open();
                    
                }
				MessageBox.Show("Connection successful");
				
			}
			catch(Exception ex) 
			{
				MessageBox.Show("Connection failed: " + ex.Message);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}

		/// <summary>
		/// The ConnectionString setter changes Checked, so this also runs while a layer is being
		/// loaded. The event fires only when the value actually changes.
		/// </summary>
		private void chkIntegrated_CheckedChanged(object sender, System.EventArgs e)
		{
			// The credentials are disabled but not cleared, so they come back if the box is
			// unchecked.
			if(this.chkIntegrated.Checked) 
			{
				this.txtPassword.Enabled = false;
				this.txtUsername.Enabled = false;
			}
			else
			{
				this.txtPassword.Enabled = true;
				this.txtUsername.Enabled = true;
			}
		}

		/// <summary>
		/// The tooltip and the command editor were created with the components container, so
		/// disposing it releases them too.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.ttMain = new System.Windows.Forms.ToolTip(this.components);
			this.cmdGeoColumns = new DevExpress.XtraEditors.SimpleButton();
			this.cmdQueryBuilder = new DevExpress.XtraEditors.SimpleButton();
			this.lblCommand = new System.Windows.Forms.Label();
			this.pnlConnection = new System.Windows.Forms.Panel();
			this.tblCredentials = new System.Windows.Forms.TableLayoutPanel();
			this.label1 = new System.Windows.Forms.Label();
			this.txtUsername = new System.Windows.Forms.TextBox();
			this.cbDatabase = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label4 = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.cbServer = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.cmdTest = new DevExpress.XtraEditors.SimpleButton();
			this.chkIntegrated = new System.Windows.Forms.CheckBox();
			this.txtCommand = new SyntaxEdit(this.components);
			this.pnlConnection.SuspendLayout();
			this.tblCredentials.SuspendLayout();
			this.SuspendLayout();
			// 
			// cmdGeoColumns
			// 
			this.cmdGeoColumns.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cmdGeoColumns.Location = new System.Drawing.Point(272, 253);
			this.cmdGeoColumns.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.cmdGeoColumns.Name = "cmdGeoColumns";
			this.cmdGeoColumns.Size = new System.Drawing.Size(347, 55);
			this.cmdGeoColumns.TabIndex = 26;
			this.cmdGeoColumns.Text = "Geometry Extraction";
			this.cmdGeoColumns.Click += new System.EventHandler(this.cmdGeoColumns_Click);
			// 
			// cmdQueryBuilder
			// 
			this.cmdQueryBuilder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cmdQueryBuilder.Location = new System.Drawing.Point(635, 253);
			this.cmdQueryBuilder.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.cmdQueryBuilder.Name = "cmdQueryBuilder";
			this.cmdQueryBuilder.Size = new System.Drawing.Size(248, 55);
			this.cmdQueryBuilder.TabIndex = 25;
			this.cmdQueryBuilder.Text = "Query Builder";
			this.cmdQueryBuilder.Click += new System.EventHandler(this.cmdQueryBuilder_Click);
			// 
			// lblCommand
			// 
			this.lblCommand.AutoSize = true;
			this.lblCommand.Location = new System.Drawing.Point(8, 277);
			this.lblCommand.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
			this.lblCommand.Name = "lblCommand";
			this.lblCommand.Size = new System.Drawing.Size(152, 32);
			this.lblCommand.TabIndex = 24;
			this.lblCommand.Text = "Command:";
			// 
			// pnlConnection
			// 
			this.pnlConnection.Controls.Add(this.tblCredentials);
			this.pnlConnection.Controls.Add(this.cmdTest);
			this.pnlConnection.Controls.Add(this.chkIntegrated);
			this.pnlConnection.Dock = System.Windows.Forms.DockStyle.Top;
			this.pnlConnection.Location = new System.Drawing.Point(0, 0);
			this.pnlConnection.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.pnlConnection.Name = "pnlConnection";
			this.pnlConnection.Size = new System.Drawing.Size(904, 238);
			this.pnlConnection.TabIndex = 28;
			// 
			// tblCredentials
			// 
			this.tblCredentials.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.tblCredentials.ColumnCount = 4;
			this.tblCredentials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblCredentials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblCredentials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
			this.tblCredentials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
			this.tblCredentials.Controls.Add(this.label1, 0, 0);
			this.tblCredentials.Controls.Add(this.txtUsername, 1, 0);
			this.tblCredentials.Controls.Add(this.cbDatabase, 3, 1);
			this.tblCredentials.Controls.Add(this.label2, 2, 0);
			this.tblCredentials.Controls.Add(this.label4, 2, 1);
			this.tblCredentials.Controls.Add(this.txtPassword, 3, 0);
			this.tblCredentials.Controls.Add(this.cbServer, 1, 1);
			this.tblCredentials.Controls.Add(this.label3, 0, 1);
			this.tblCredentials.Location = new System.Drawing.Point(29, 83);
			this.tblCredentials.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.tblCredentials.Name = "tblCredentials";
			this.tblCredentials.RowCount = 2;
			this.tblCredentials.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblCredentials.RowStyles.Add(new System.Windows.Forms.RowStyle());
			this.tblCredentials.Size = new System.Drawing.Size(845, 136);
			this.tblCredentials.TabIndex = 26;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label1.Location = new System.Drawing.Point(8, 0);
			this.label1.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(115, 52);
			this.label1.TabIndex = 11;
			this.label1.Text = "User ID:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtUsername
			// 
			this.txtUsername.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtUsername.Location = new System.Drawing.Point(139, 7);
			this.txtUsername.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.txtUsername.Name = "txtUsername";
			this.txtUsername.Size = new System.Drawing.Size(260, 38);
			this.txtUsername.TabIndex = 12;
			// 
			// cbDatabase
			// 
			this.cbDatabase.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.cbDatabase.FormattingEnabled = true;
			this.cbDatabase.Location = new System.Drawing.Point(577, 59);
			this.cbDatabase.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.cbDatabase.Name = "cbDatabase";
			this.cbDatabase.Size = new System.Drawing.Size(260, 39);
			this.cbDatabase.TabIndex = 18;
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label2.Location = new System.Drawing.Point(415, 0);
			this.label2.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(146, 52);
			this.label2.TabIndex = 13;
			this.label2.Text = "Password:";
			this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label4.Location = new System.Drawing.Point(415, 52);
			this.label4.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(146, 84);
			this.label4.TabIndex = 17;
			this.label4.Text = "Database:";
			this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// txtPassword
			// 
			this.txtPassword.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtPassword.Location = new System.Drawing.Point(577, 7);
			this.txtPassword.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(260, 38);
			this.txtPassword.TabIndex = 14;
			// 
			// cbServer
			// 
			this.cbServer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.cbServer.FormattingEnabled = true;
			this.cbServer.Location = new System.Drawing.Point(139, 59);
			this.cbServer.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.cbServer.Name = "cbServer";
			this.cbServer.Size = new System.Drawing.Size(260, 39);
			this.cbServer.TabIndex = 16;
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
			this.label3.Location = new System.Drawing.Point(8, 52);
			this.label3.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(115, 84);
			this.label3.TabIndex = 15;
			this.label3.Text = "Server:";
			this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// cmdTest
			// 
			this.cmdTest.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
			this.cmdTest.Location = new System.Drawing.Point(565, 19);
			this.cmdTest.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.cmdTest.Name = "cmdTest";
			this.cmdTest.Size = new System.Drawing.Size(307, 55);
			this.cmdTest.TabIndex = 25;
			this.cmdTest.Text = "Test Connection";
			this.cmdTest.Click += new System.EventHandler(this.cmdTest_Click);
			// 
			// chkIntegrated
			// 
			this.chkIntegrated.AutoSize = true;
			this.chkIntegrated.Location = new System.Drawing.Point(40, 29);
			this.chkIntegrated.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.chkIntegrated.Name = "chkIntegrated";
			this.chkIntegrated.Size = new System.Drawing.Size(290, 36);
			this.chkIntegrated.TabIndex = 24;
			this.chkIntegrated.Text = "Integrated Security";
			this.chkIntegrated.UseVisualStyleBackColor = true;
			this.chkIntegrated.CheckedChanged += new System.EventHandler(this.chkIntegrated_CheckedChanged);
			// 
			// txtCommand
			// 
			this.txtCommand.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.txtCommand.BackColor = System.Drawing.SystemColors.Window;
			this.txtCommand.Location = new System.Drawing.Point(14, 335);
			this.txtCommand.Name = "txtCommand";
			this.txtCommand.Size = new System.Drawing.Size(869, 332);
			this.txtCommand.TabIndex = 29;
			this.txtCommand.Text = "";
			// 
			// PostgreSQLLayerLoaderUICtl
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.txtCommand);
			this.Controls.Add(this.pnlConnection);
			this.Controls.Add(this.cmdGeoColumns);
			this.Controls.Add(this.cmdQueryBuilder);
			this.Controls.Add(this.lblCommand);
			this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
			this.Name = "PostgreSQLLayerLoaderUICtl";
			this.Size = new System.Drawing.Size(904, 682);
			this.pnlConnection.ResumeLayout(false);
			this.pnlConnection.PerformLayout();
			this.tblCredentials.ResumeLayout(false);
			this.tblCredentials.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
