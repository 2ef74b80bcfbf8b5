/*
 * Edits a layer's SQL Server connection and SQL command, and on Save writes them back along with a
 * geometry dimension. The connection comes from the embedded ucSqlConnection editor unless the
 * layer's LookupConnectionString resolves the given text. In that case the text is kept in
 * _connectionString and the editor is disabled. A syntax editor holds the command, with
 * MSSQLParser as its lexer and a set of snippets. The test, query-builder and geo-column actions
 * resolve the connection through the layer before use.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DS = BrireLix.Spatial.VU;
using Veldevik.Editor;
using Veldevik.Syntax;
using Veldevik.Syntax.Parsers.Advanced;
using Veldevik.Syntax.Lexer;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.Controls.UserControls;
using System.Data.SqlClient;


internal sealed class SqlLoaderPanel : UserControl, ILayerLoaderUI
{
	private DS.ILayerLoader layerLoader;
	private MSSQLParser parser;

	/// <summary>
	/// Non-null only when the layer resolved the text given to ConnectionString; the getter then
	/// returns it in place of the editor's value.
	/// </summary>
	private string _connectionString;

	#region Designer Fields
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.ToolTip toolTip1;
	private DevExpress.XtraEditors.SimpleButton btnBuilder;
	private DevExpress.XtraEditors.SimpleButton btnGeoColumns;
	private System.Windows.Forms.Label label13;
	private ucSqlConnection _ucSqlConnection;
	private SyntaxEdit syntaxSQLCommand; 
	#endregion

	public SqlLoaderPanel(DS.ILayerLoader loader)
	{
		InitializeComponent();


		// Runs after InitializeComponent so the editor controls exist, and before the Test handler
		// is attached.
		SetLayerLoader(loader);
		_ucSqlConnection.TestClicked += new EventHandler(ConnectionTest);

		ScriptEditHelpers.SetEditorMenus(syntaxSQLCommand, "worksheet_menu", "worksheet_toolbar", null);

		CreateSnippets();

		parser = new MSSQLParser();
		syntaxSQLCommand.Lexer = parser;
	}

#region ILayerLoaderUI
	public DS.ILayerLoader GetLayerLoader()
	{
		return layerLoader;
	}

	public void SetLayerLoader(DS.ILayerLoader loader)
	{
		layerLoader = loader;
		if (layerLoader != null)
		{
			ConnectionString = layerLoader.Layer.ConnectionString;
			CommandText = layerLoader.Layer.CommandText;
		}
		else
		{
			syntaxSQLCommand.Text = string.Empty;
			ConnectionString = string.Empty;

		}
	}
	public bool Save()
	{
		layerLoader.Layer.CommandText = syntaxSQLCommand.Text;
		layerLoader.Layer.ConnectionString = ConnectionString;
		// GetDimension returns -1 when no geometry column is set, and Dimension then keeps its
		// previous value.
		int geoColumnIndex = layerLoader.Layer.ColumnSpecs.GetDimension();
		if (geoColumnIndex != -1)
			layerLoader.Layer.Dimension = geoColumnIndex;

		return true;

	}
	public bool Validate()
	{
		return true;
	}
 #endregion

	private void CreateSnippets()
	{
		// Inside the SQL string literals, doubled single quotes stand for one quote, and ??? marks
		// text the user fills in.
		ScriptEditHelpers.AddSnippet(syntaxSQLCommand, "geometry", "'GEOMETRY::STPointFromText(''POINT(''+CAST(XVal as VARCHAR)+'' ''+CAST(YVal as VARCHAR)+'') '', ???)'");
		ScriptEditHelpers.AddSnippet(syntaxSQLCommand, "geography", "'GEOGRAPHY::STPointFromText(''POINT(''+CAST(XVal as VARCHAR)+'' ''+CAST(YVal as VARCHAR)+'') '', ???)'");
		ScriptEditHelpers.AddSnippet(syntaxSQLCommand, "string concats", " '???'+'???'+'???'");
		ScriptEditHelpers.AddSnippet(syntaxSQLCommand, "table create", "CREATE TABLE identity_test (  id INTEGER IDENTITY(1, 1) PRIMARY KEY,  name NVARCHAR(20))");
	}

       
	public string ConnectionString
	{
		get
		{
			if (_connectionString != null)
				return _connectionString;
			return _ucSqlConnection.ConnectionString;
		}
		set
		{

			// Here the value is stored without whitespace removal. A resolved value leaves the
			// connection editor's own text unchanged.
			if (layerLoader != null && layerLoader.Layer.LookupConnectionString(value) != null)
			{
				_connectionString = value;
			}
			else
			{
				_connectionString = null;
				_ucSqlConnection.ConnectionString = value;
			}

			_ucSqlConnection.SetControlsEnabled( _connectionString == null );
		}
	}

	private void ConnectionTest(object sender, EventArgs e)
	{
		// Only a resolved connection is tested by this handler; otherwise it returns without doing
		// anything.
		if (_connectionString == null)
			return;

		string conn = layerLoader.Layer.LookupConnectionString(_connectionString);
		if (conn == null)
			conn = layerLoader.Layer.SubstitutedText(_connectionString);
		if (conn == null)
			return;

		try
		{
			Cursor.Current = Cursors.WaitCursor;
			// The using block closes the connection right after Open, so the test only checks that
			// it opens.
			using( SqlConnection sc = new SqlConnection(conn) )
				sc.Open();
			MessageBox.Show("Success");
		}
		catch (Exception ex)
		{
			MessageBox.Show("Error : " + ex.Message);
		}
		finally
		{
			Cursor.Current = Cursors.Default;
		}
	}

	private void EditQueryCommandText(object sender, System.EventArgs e)
	{
		try
		{
			Cursor.Current = Cursors.WaitCursor;
			string cs = layerLoader.Layer.LookupConnectionString(ConnectionString);
			if (cs == null)
				cs = layerLoader.Layer.SubstitutedText(ConnectionString);
			using (frmQueryBuilder fqb = new frmQueryBuilder(cs, "MS SQL Server"))
			{
				fqb.SQL = syntaxSQLCommand.Text;
				// Reset before ShowDialog so the wait cursor does not stay over the builder. Only
				// an OK result replaces the editor's text.
				Cursor.Current = Cursors.Default;
				if (fqb.ShowDialog(this) == System.Windows.Forms.DialogResult.OK)
				{
					syntaxSQLCommand.Text = fqb.SQL;
				}
			}
		}
		catch (Exception ex)
		{
			MessageBox.Show("Error : " + ex.Message);
		}
		finally
		{
			Cursor.Current = Cursors.Default;
		}
	}
	private void EditGeoColumns(object sender, System.EventArgs e)
	{
		try
		{
			Cursor.Current = Cursors.WaitCursor;
			using (frmGeoColumnSpecs dlg = new frmGeoColumnSpecs())
			{
				// horrifc but justifiable (I do hope)
				string oldConn = layerLoader.Layer.ConnectionString;
				string oldCommand = layerLoader.Layer.CommandText;
				// The layer briefly takes the unsaved query and connection so the field list reflects
				// what is being edited. Both are put back before the dialog opens, also when an
				// exception occurs in between.
				try
				{
					this.layerLoader.Layer.CommandText = this.syntaxSQLCommand.Text;
					this.layerLoader.Layer.ConnectionString = this.ConnectionString;

					DS.DataSourceComputedValue dscv = new DS.DataSourceComputedValue(layerLoader.Layer);
					dlg.SetAllowedColumns(dscv.FieldNames(true, false, false, false));
					dlg.SetLayers(layerLoader.Layer.Engine.LayerSet);
				}
				finally
				{
					this.layerLoader.Layer.CommandText = oldCommand;
					this.layerLoader.Layer.ConnectionString = oldConn;
				}

				// The dialog is given the layer's ColumnSpecs, which Save later reads through
				// GetDimension to set the dimension.
				dlg.ColumnSpecs = layerLoader.Layer.ColumnSpecs;
				dlg.ShowDialog(this);
			}

		}
		catch (Exception ex)
		{
			MessageBox.Show("Error : " + ex.Message);
		}
		finally
		{
			Cursor.Current = Cursors.Default;
		}
	}
	/// <summary>
	/// Write-only; shows or hides the command editor, its label and both query buttons together.
	/// </summary>
	public bool EditCommandText { set {syntaxSQLCommand.Visible = value; label13.Visible = value; btnGeoColumns.Visible = value; btnBuilder.Visible = value; } }
	public string CommandText 
	{
		get { return syntaxSQLCommand.Text; }
		set { syntaxSQLCommand.Text = value; }
	}
	#region Component Designer generated code
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
		// components holds the tooltip and the syntax editor, while the other child controls are
		// disposed through Controls by base.Dispose.
		if( disposing )
		{
			if(components != null)
			{
				components.Dispose();
			}
		}
		base.Dispose( disposing );
	}

	/// <summary> 
	/// Required method for Designer support - do not modify 
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
		this._ucSqlConnection = new BrireLix.Spatial.Controls.UserControls.ucSqlConnection();
		this.btnGeoColumns = new DevExpress.XtraEditors.SimpleButton();
		this.btnBuilder = new DevExpress.XtraEditors.SimpleButton();
		this.label13 = new System.Windows.Forms.Label();
		this.syntaxSQLCommand = new Veldevik.Editor.SyntaxEdit(this.components);
		this.SuspendLayout();
		// 
		// _ucSqlConnection
		// 
		this._ucSqlConnection.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this._ucSqlConnection.ConnectionString = "";
		this._ucSqlConnection.Location = new System.Drawing.Point(8, 7);
		this._ucSqlConnection.Margin = new System.Windows.Forms.Padding(16, 14, 16, 14);
		this._ucSqlConnection.Name = "_ucSqlConnection";
		this._ucSqlConnection.Size = new System.Drawing.Size(1269, 198);
		this._ucSqlConnection.TabIndex = 0;
		// 
		// btnGeoColumns
		// 
		this.btnGeoColumns.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.btnGeoColumns.Location = new System.Drawing.Point(688, 253);
		this.btnGeoColumns.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
		this.btnGeoColumns.Name = "btnGeoColumns";
		this.btnGeoColumns.Size = new System.Drawing.Size(315, 55);
		this.btnGeoColumns.TabIndex = 26;
		this.btnGeoColumns.Text = "Geo Column(s) ...";
		this.btnGeoColumns.Click += new System.EventHandler(this.EditGeoColumns);
		// 
		// btnBuilder
		// 
		this.btnBuilder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.btnBuilder.Location = new System.Drawing.Point(1053, 253);
		this.btnBuilder.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
		this.btnBuilder.Name = "btnBuilder";
		this.btnBuilder.Size = new System.Drawing.Size(219, 55);
		this.btnBuilder.TabIndex = 25;
		this.btnBuilder.Text = "Query Builder ...";
		this.btnBuilder.Click += new System.EventHandler(this.EditQueryCommandText);
		// 
		// label13
		// 
		this.label13.AutoSize = true;
		this.label13.Location = new System.Drawing.Point(8, 277);
		this.label13.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
		this.label13.Name = "label13";
		this.label13.Size = new System.Drawing.Size(152, 32);
		this.label13.TabIndex = 24;
		this.label13.Text = "SQL Command";
		// 
		// syntaxSQLCommand
		// 
		this.syntaxSQLCommand.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.syntaxSQLCommand.BackColor = System.Drawing.SystemColors.Window;
		this.syntaxSQLCommand.Location = new System.Drawing.Point(14, 318);
		this.syntaxSQLCommand.Name = "syntaxSQLCommand";
		this.syntaxSQLCommand.Size = new System.Drawing.Size(1258, 346);
		this.syntaxSQLCommand.TabIndex = 27;
		this.syntaxSQLCommand.Text = "";
		// 
		// SqlLoaderPanel
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.syntaxSQLCommand);
		this.Controls.Add(this._ucSqlConnection);
		this.Controls.Add(this.btnGeoColumns);
		this.Controls.Add(this.btnBuilder);
		this.Controls.Add(this.label13);
		this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
		this.Name = "LayerLoaderLevel2UI";
		this.Size = new System.Drawing.Size(1293, 682);
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion

}
