/*
 * Edits a layer loader's connection string and a composite command text made of a file name, a
 * command and a grid of named parameters. SetLayerLoader copies the layer's ConnectionString and
 * CommandText into the controls through the two properties, and Save writes them back through the
 * same properties. Because of this, the format parsed by the CommandText setter must match what
 * its getter builds. The ConnectionString setter asks the layer to look the value up, and when a
 * result comes back it keeps the original value aside and locks the connection controls. The grid
 * is bound to a BindingList that the CommandText setter refills.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;
using System.ComponentModel;

internal sealed class GridLayerLoaderEditor : UserControl, ILayerLoaderUI
{
	/// <summary>
	/// Null until SetLayerLoader supplies one; the ConnectionString setter skips the lookup while
	/// it is null, and Save and both browse handlers read its Layer.
	/// </summary>
	private ILayerLoader _layerLoader = null;
	/// <summary>
	/// Holds the value as given when the layer's lookup resolved it to another string; null means
	/// the text box holds the value itself.
	/// </summary>
	private string privateConnectionString = null;
	private System.ComponentModel.IContainer components = null;
	private ToolTip toolTip;
	private Label lblConnString;
	private TextBox txtConnString;
	private SimpleButton cmdBrowse;
	private Label lblSqlStatement;
	private TextBox txtFileName;
	private SimpleButton cmdBrowseFile;
	private Label lblParameters;
	private TextBox txtCommandText;
	private GridControl grdParameters;
	private GridView gcpParameters;
	private GridColumn colParameterName;
	private GridColumn colDefaultValue;
	/// <summary>
	/// The constructor binds this one instance to the grid, so CommandText's setter clears and
	/// refills it rather than replacing it.
	/// </summary>
	private BindingList<ParameterItem> _parameters = new BindingList<ParameterItem>();

	public GridLayerLoaderEditor(ILayerLoader loader)
	{
		InitializeComponent();
		SetLayerLoader(loader);
		this.grdParameters.DataSource = _parameters;
	}

	public ILayerLoader GetLayerLoader()
	{
		return _layerLoader;
	}

	public void SetLayerLoader(ILayerLoader value)
	{
		// Assigned before the properties are set because the ConnectionString setter reads
		// _layerLoader to decide whether to look the value up.
		_layerLoader = value;

		if (_layerLoader == null)
		{
			txtFileName.Text = string.Empty;
			ConnectionString = string.Empty;
			return;
		}

		ConnectionString = _layerLoader.Layer.ConnectionString;

		this.CommandText = StringUtils.RemoveUnNeededWhiteSpace(_layerLoader.Layer.CommandText);
	}

	public bool Save()
	{
		_layerLoader.Layer.CommandText = this.CommandText;
		_layerLoader.Layer.ConnectionString = ConnectionString;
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
			// The stored value wins over the text box, so Save writes back the value as given
			// rather than the resolved text shown.
			if (privateConnectionString != null)
				return privateConnectionString;

			return txtConnString.Text;
		}
		set
		{
			var tempConnectionString = StringUtils.RemoveUnNeededWhiteSpace(value);

			string realConnString = _layerLoader != null ? _layerLoader.Layer.LookupConnectionString(tempConnectionString) : null;
			if (realConnString != null)
			{
				privateConnectionString = tempConnectionString;
				realConnString = StringUtils.RemoveUnNeededWhiteSpace(realConnString);
			}
			else
			{
				privateConnectionString = null;
				realConnString = tempConnectionString;
			}

			txtConnString.Text = realConnString;

			SetEnabled();
		}
	}

	private void SetEnabled()
	{
		// Locked while a stored value exists, since the getter would ignore any edit to the
		// resolved text.
		txtConnString.Enabled = privateConnectionString == null;
		cmdBrowse.Enabled = privateConnectionString == null;
	}

	private void cmdBrowse_Click(object sender, System.EventArgs e)
	{
		FileBrowseHandler.BrowseFolder("SQL Server CE MDB File", _layerLoader.Layer, txtConnString);
	}

	private void cmdBrowseFile_Click(object sender, System.EventArgs e)
	{
		FileBrowseHandler.BrowseFile("SQL Server CE MDB File", "SQL Server CE SQL Files(*.read)|*.read", _layerLoader.Layer, txtFileName, txtConnString);
	}

	public bool EditCommandText
	{
		set
		{
			txtFileName.Visible = value;
			cmdBrowseFile.Visible = value;
			lblSqlStatement.Visible = value;
		}
	}

	/// <summary>
	/// Gets or sets CommandText.
	/// </summary>
	public string CommandText
	{
		get
		{
			// Builds file~command~name:value per parameter; for example, file a.sql, command
			// SELECT 1 and one parameter id defaulting to 5 give "a.sql~SELECT 1~id:5".
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			sb.Append(txtFileName.Text);
			sb.Append('~');
			sb.Append(txtCommandText.Text);
			foreach (ParameterItem param in _parameters)
			{
				sb.Append('~');
				sb.Append(param.Name); 
				sb.Append (':');
				sb.Append(param.DefaultValue);
			}
			return sb.ToString();
		}

		set
		{
			// Cleared first so a null value leaves every field empty.
			txtFileName.Text = string.Empty;
			txtCommandText.Text = string.Empty;
			_parameters.Clear();

			if (value != null)
			{
				// StringSplitOptions.None keeps empty fields, so the file name and command stay at
				// positions 0 and 1 even when blank.
				string[] vals = value.Split(new string[] { "~" }, StringSplitOptions.None);
				if (vals.Length >= 1) txtFileName.Text = vals[0];
				if (vals.Length >= 2) txtCommandText.Text = vals[1];

				for (int i = 2; i < vals.Length; i++)
				{
					string param = vals[i];
					int colonPos = param.IndexOf(':');
					// No colon, or a colon at the start, gets a generated name; the field at i = 2
					// becomes Parameter1, with the whole field, colon included, as its default.
					if (colonPos <= 0)
					{
						_parameters.Add(new ParameterItem { Name = "Parameter" + (i - 1).ToString(), DefaultValue = param});
					}
					else
					{
						// Splits at the first colon only, so "x:a:b" gives name x and default
						// "a:b".
						_parameters.Add(new ParameterItem { Name = param.Substring(0, colonPos), DefaultValue = param.Substring(colonPos + 1) });
					}
				}
			}
		}
	}

	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose(bool disposing)
	{
		if (disposing && (components != null))
		{
			components.Dispose();
		}
		base.Dispose(disposing);
	}

	/// <summary>
	/// The grid columns bind to Name and DefaultValue by field name, so renaming these properties
	/// breaks the binding.
	/// </summary>
	private sealed class ParameterItem
	{
		private string _name;
		private string _defaultValue;

		public string Name
		{
			get { return _name; }
			set { _name = value; }
		}

		public string DefaultValue
		{
			get { return _defaultValue; }
			set { _defaultValue = value; }
		}
	}


	#region Component Designer generated code
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{
		this.components = new System.ComponentModel.Container();
		this.toolTip = new System.Windows.Forms.ToolTip(this.components);
		this.cmdBrowseFile = new SimpleButton();
		this.cmdBrowse = new SimpleButton();
		this.txtConnString = new TextBox();
		this.txtCommandText = new TextBox();
		this.lblConnString = new Label();
		this.lblSqlStatement = new Label();
		this.lblParameters = new Label();
		this.txtFileName = new TextBox();
		this.grdParameters = new GridControl();
		this.gcpParameters = new GridView();
		this.colParameterName = new GridColumn();
		this.colDefaultValue = new GridColumn();
		((System.ComponentModel.ISupportInitialize)(this.grdParameters)).BeginInit();
		((System.ComponentModel.ISupportInitialize)(this.gcpParameters)).BeginInit();
		this.SuspendLayout();
		// 
		// cmdBrowse
		// 
		this.cmdBrowse.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		this.cmdBrowse.Location = new System.Drawing.Point(321, 13);
		this.cmdBrowse.Name = "cmdBrowse";
		this.cmdBrowse.Size = new System.Drawing.Size(27, 23);
		this.cmdBrowse.TabIndex = 2;
		this.cmdBrowse.Text = "...";
		this.toolTip.SetToolTip(this.cmdBrowse, "Browse the file system for the folder that has the data tables in it");
		this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowse_Click);
		// 
		// cmdBrowseFile
		// 
		this.cmdBrowseFile.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		this.cmdBrowseFile.Location = new System.Drawing.Point(321, 39);
		this.cmdBrowseFile.Name = "cmdBrowseFile";
		this.cmdBrowseFile.Size = new System.Drawing.Size(27, 23);
		this.cmdBrowseFile.TabIndex = 5;
		this.cmdBrowseFile.Text = "...";
		this.toolTip.SetToolTip(this.cmdBrowseFile, "Browse the file system to import a SQL statement from a file");
		this.cmdBrowseFile.Click += new System.EventHandler(this.cmdBrowseFile_Click);
		// 
		// txtConnString
		// 
		this.txtConnString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.txtConnString.Location = new System.Drawing.Point(128, 15);
		this.txtConnString.Name = "txtConnString";
		this.txtConnString.Size = new System.Drawing.Size(187, 20);
		this.txtConnString.TabIndex = 1;
		this.toolTip.SetToolTip(this.txtConnString, "Connection string for the WKT files.");
		// 
		// txtFileName
		// 
		this.txtFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.txtFileName.Location = new System.Drawing.Point(128, 41);
		this.txtFileName.Name = "txtFileName";
		this.txtFileName.Size = new System.Drawing.Size(187, 20);
		this.txtFileName.TabIndex = 4;
		this.toolTip.SetToolTip(this.txtFileName, "The SQL statement to read the data. This statement must return a table that has a" +
			" column marked with the special name LayerGeometry. This column contains the sha" +
			"pe.");
		// 
		// lblConnString
		// 
		this.lblConnString.AutoSize = true;
		this.lblConnString.Location = new System.Drawing.Point(3, 18);
		this.lblConnString.Name = "lblConnString";
		this.lblConnString.Size = new System.Drawing.Size(115, 13);
		this.lblConnString.TabIndex = 0;
		this.lblConnString.Text = "Connection String:";
		// 
		// lblSqlStatement
		// 
		this.lblSqlStatement.AutoSize = true;
		this.lblSqlStatement.Location = new System.Drawing.Point(3, 44);
		this.lblSqlStatement.Name = "lblSqlStatement";
		this.lblSqlStatement.Size = new System.Drawing.Size(81, 13);
		this.lblSqlStatement.TabIndex = 3;
		this.lblSqlStatement.Text = "Command:";
		// 
		// lblParameters
		// 
		this.lblParameters.AutoSize = true;
		this.lblParameters.Location = new System.Drawing.Point(3, 76);
		this.lblParameters.Name = "lblParameters";
		this.lblParameters.Size = new System.Drawing.Size(64, 13);
		this.lblParameters.TabIndex = 6;
		this.lblParameters.Text = "SQL file";
		// 
		// txtCommandText
		// 
		this.txtCommandText.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
			| System.Windows.Forms.AnchorStyles.Right)));
		this.txtCommandText.Location = new System.Drawing.Point(128, 73);
		this.txtCommandText.Name = "txtCommandText";
		this.txtCommandText.Size = new System.Drawing.Size(220, 20);
		this.txtCommandText.TabIndex = 7;
		// 
		// grdParameters
		// 
		this.grdParameters.Anchor = (System.Windows.Forms.AnchorStyles) (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right);
		this.grdParameters.Location = new System.Drawing.Point(6, 99);
		this.grdParameters.MainView = this.gcpParameters;
		this.grdParameters.Name = "grdParameters";
		this.grdParameters.Size = new System.Drawing.Size(341, 116);
		this.grdParameters.TabIndex = 8;
		this.grdParameters.ViewCollection.AddRange(new BaseView[] {
																  this.gcpParameters});
		// 
		// gcpParameters
		// 
		this.gcpParameters.Columns.AddRange(new GridColumn[] {
															 this.colParameterName,
															 this.colDefaultValue});
		this.gcpParameters.GridControl = this.grdParameters;
		this.gcpParameters.Name = "gcpParameters";
		this.gcpParameters.OptionsCustomization.AllowGroup = false;
		this.gcpParameters.OptionsCustomization.AllowSort = false;
		this.gcpParameters.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
		this.gcpParameters.OptionsView.ShowGroupPanel = false;
		// 
		// colParameterName
		// 
		this.colParameterName.Caption = "Parameter Name";
		this.colParameterName.FieldName = "Name";
		this.colParameterName.Name = "colParameterName";
		this.colParameterName.Visible = true;
		this.colParameterName.VisibleIndex = 0;
		this.colParameterName.Width = 130;
		// 
		// colDefaultValue
		// 
		this.colDefaultValue.Caption = "Default Value";
		this.colDefaultValue.FieldName = "DefaultValue";
		this.colDefaultValue.Name = "colDefaultValue";
		this.colDefaultValue.Visible = true;
		this.colDefaultValue.VisibleIndex = 1;
		this.colDefaultValue.Width = 204;
		// 
		// SqlServerCE3Loader
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(grdParameters);
		this.Controls.Add(txtCommandText);
		this.Controls.Add(lblParameters);
		this.Controls.Add(cmdBrowseFile);
		this.Controls.Add(txtFileName);
		this.Controls.Add(lblSqlStatement);
		this.Controls.Add(cmdBrowse);
		this.Controls.Add(txtConnString);
		this.Controls.Add(lblConnString);
		this.Name = "SqlServerCE3Loader";
		this.Size = new System.Drawing.Size(354, 221);
		((System.ComponentModel.ISupportInitialize)(this.grdParameters)).EndInit();
		((System.ComponentModel.ISupportInitialize)(this.gcpParameters)).EndInit();
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion
}
