/*
 * Lets a user pick a SQLite connection and a table, view or query for a layer loader, and writes
 * both back to the layer on Save. The connection is edited in an embedded connection control. Each
 * time that control reports a change, GetTables reads the table and view names from the database
 * into the combo box and selects the first one. The ConnectionString setter keeps a value that the
 * layer can resolve and hands any other value to the connection control; the getter returns
 * whichever of the two applies.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using Community.CsharpSqlite.SQLiteClient;
using BrireLix.Spatial.Controls.LayerLoaders;

internal sealed class SqliteLayerEditor : System.Windows.Forms.UserControl, ILayerLoaderUI
{
	private ILayerLoader fLayerLoader;
	private string fConnectionString;

	private IContainer components;

#region " IDE generated code "

	public SqliteLayerEditor(ILayerLoader ALayerLoader)
	{
		InitializeComponent();
		LoadLayer(ALayerLoader);
		// Attached after LoadLayer, so a change made while loading does not reach GetTables
		// through this handler.
		ucSqliteConnection1.ConnectionChanged += new System.EventHandler(GetTables);
	}

	public ILayerLoader GetLoader()
	{
		return fLayerLoader;
	}

	public void LoadLayer(ILayerLoader ALayerLoader)
	{
		fLayerLoader = ALayerLoader;
		if (fLayerLoader == null)
		{
			cmbCommandText.Text = string.Empty;
			ConnectionString = string.Empty;
		}
		else
		{
			ConnectionString = fLayerLoader.Layer.ConnectionString;
			CommandText = fLayerLoader.Layer.CommandText;
		}
	}

	public bool Save()
	{
		// A table or view chosen from the list loads that whole table (the loader runs the command as SQL).
		fLayerLoader.Layer.CommandText = cmbCommandText.Items.Contains(cmbCommandText.Text) ? "SELECT * FROM " + cmbCommandText.Text : cmbCommandText.Text;
		fLayerLoader.Layer.ConnectionString = ConnectionString;
		return true;
	}

	public bool Validate()
	{
		return true;
	}

	public string ConnectionString
	{
		get
		{
			if (!(fConnectionString == null))
				return fConnectionString;
			else
				return ucSqliteConnection1.ConnectionString;
		}
		set
		{
			string lConnectionString;

			// No whitespace is removed here, so the value is looked up exactly as it was given.
			lConnectionString = fLayerLoader == null ? null : fLayerLoader.Layer.LookupConnectionString(value);
			// The table list is dropped on every set, so Save matches no listed name until
			// GetTables fills the list again.
			cmbCommandText.Items.Clear();

			if (!(lConnectionString == null))
			{
				// A resolved value is kept as given, and the connection control keeps the string
				// it had before.
				fConnectionString = value;
			}
			else
			{
				fConnectionString = null;
				ucSqliteConnection1.ConnectionString = value;
			}

		}
	}

	public bool EditCommandText
	{
		set
		{
			// Only the combo box is hidden; its label stays visible.
			cmbCommandText.Visible = value;
		}
	}

	public string CommandText
	{
		get
		{
			return cmbCommandText.Text;
		}
		set
		{
			cmbCommandText.Text = value;
		}
	}

	//UserControl overrides dispose to clean up the component list.
	protected override void Dispose(bool disposing)
	{
		if (disposing && !(components == null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	//Required by the Windows Form Designer

	//NOTE: The following procedure is required by the Windows Form Designer
	//It can be modified using the Windows Form Designer.  
	//Do not modify it using the code editor.
	private void InitializeComponent()
	{
		this.components = new Container();
		this.tltpToolTip = new ToolTip(this.components);
		this.label1 = new Label();
		this.cmbCommandText = new ComboBox();
		this.ucSqliteConnection1 = new BrireLix.Spatial.Controls.UserControls.ucSqliteConnection();
		this.SuspendLayout();
		//
		//label1
		//
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(43, 138);
		this.label1.Margin = new Padding(8, 0, 8, 0);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(148, 32);
		this.label1.TabIndex = 31;
		this.label1.Text = "Table/query";
		//
		//cmbCommandText
		//
		this.cmbCommandText.Anchor = (AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
		this.cmbCommandText.FormattingEnabled = true;
		this.cmbCommandText.Location = new System.Drawing.Point(209, 131);
		this.cmbCommandText.Margin = new Padding(8, 7, 8, 7);
		this.cmbCommandText.Name = "cmbCommandText";
		this.cmbCommandText.Size = new System.Drawing.Size(520, 39);
		this.cmbCommandText.TabIndex = 32;
		//
		//ucSqliteConnection1
		//
		this.ucSqliteConnection1.Anchor = (AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
		this.ucSqliteConnection1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
		this.ucSqliteConnection1.ConnectionString = "DbLinqProvider=Sqlite;Data Source=C:\\__packages__\\Sample Project\\public\\Data\\Sample.db3";
		this.ucSqliteConnection1.DatabasePath = "";
		this.ucSqliteConnection1.Location = new System.Drawing.Point(16, 33);
		this.ucSqliteConnection1.Margin = new Padding(21, 17, 21, 17);
		this.ucSqliteConnection1.Name = "ucSqliteConnection1";
		this.ucSqliteConnection1.Size = new System.Drawing.Size(1409, 66);
		this.ucSqliteConnection1.TabIndex = 33;
		//
		//ucSqlite
		//
		this.AutoScaleDimensions = new System.Drawing.SizeF(16.0f, 31.0f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.ucSqliteConnection1);
		this.Controls.Add(this.cmbCommandText);
		this.Controls.Add(this.label1);
		this.Margin = new Padding(8, 7, 8, 7);
		this.Name = "ucSqlite";
		this.Size = new System.Drawing.Size(808, 222);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private ToolTip tltpToolTip;
	private Label label1;
	private ComboBox cmbCommandText;
	private BrireLix.Spatial.Controls.UserControls.ucSqliteConnection ucSqliteConnection1;

	#endregion

	/// <summary>
	/// Any failure, for example a database that cannot be opened, is swallowed, and the list stays
	/// as it was when the failure happened.
	/// </summary>
	private void GetTables(System.Object sender, System.EventArgs e)
	{
		try
		{
			SqliteConnection lConnection = new SqliteConnection(ucSqliteConnection1.ConnectionString);
			try
			{
				lConnection.Open();
				SqliteCommand lCommand = new SqliteCommand("Select name from sqlite_master where type=\'table\' or type=\'view\' order by name", lConnection);
				// The list is cleared first, so repeated connection changes do not add to what
				// is already listed.
				SqliteDataReader lReader = lCommand.ExecuteReader();
				cmbCommandText.Items.Clear();

				while (lReader.Read())
				{
					cmbCommandText.Items.Add(lReader[0].ToString());
				}

				if (cmbCommandText.Items.Count > 0)
					cmbCommandText.Text = cmbCommandText.Items[0].ToString();
			}
			finally
			{
				((IDisposable)lConnection).Dispose();
			}
		}
		catch
		{
		}
	}
}
