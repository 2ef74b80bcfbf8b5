/*
 * Lets a user edit a layer loader's connection string and command text in two text boxes, and
 * writes both back to the loader's layer on Save. LoadLayer fills the boxes from the layer. The
 * ConnectionString setter asks the layer to resolve the value. When the value resolves, the setter
 * keeps it, shows the resolved text and locks the box and its browse button. The getter returns
 * the kept value if there is one and the box text otherwise, so Save stores whichever applies.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;

internal sealed class SqlLayerEditor2 : UserControl, ILayerLoaderUI
{
	/// <summary>
	/// Set by LoadLayer; Save and the button handlers read its Layer, so they need a loader that is
	/// not null.
	/// </summary>
	private ILayerLoader fLayerLoader;
	/// <summary>
	/// Holds the value given to the ConnectionString setter when the layer resolved it; null means
	/// the connection text box is the source.
	/// </summary>
	private string fConnectionString;

	private IContainer components;

#region " IDE generated code "

	public SqlLayerEditor2(ILayerLoader ALayerLoader)
	{
		InitializeComponent();
		LoadLayer(ALayerLoader);
	}

	public ILayerLoader GetLoader()
	{
		return fLayerLoader;
	}

	public void LoadLayer(ILayerLoader ALayerLoader)
	{
		fLayerLoader = ALayerLoader;
		// With no loader the setter below finds no lookup, so the connection box ends up empty and
		// enabled.
		if (fLayerLoader == null)
		{
			txtCommandText.Text = string.Empty;
			ConnectionString = string.Empty;
		}
		else
		{
			ConnectionString = fLayerLoader.Layer.ConnectionString;
			CommandText = StringUtils.RemoveUnNeededWhiteSpace(fLayerLoader.Layer.CommandText);
		}
	}

	public bool Save()
	{
		fLayerLoader.Layer.CommandText = txtCommandText.Text;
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
			// A resolved value is returned as it was given, not as the text shown in the locked
			// box.
			if (!(fConnectionString == null))
				return fConnectionString;
			else
				return txtConnectionString.Text;
		}
		set
		{
			string lStr;
			string lConnectionString;

			lStr = StringUtils.RemoveUnNeededWhiteSpace(value);
			// Example: if the trimmed value V resolves to S, fConnectionString keeps V, the box
			// shows S with extra whitespace removed, and the getter (and so Save) returns V.
			lConnectionString = fLayerLoader == null ? null : fLayerLoader.Layer.LookupConnectionString(lStr);
			if (!(lConnectionString == null))
			{
				fConnectionString = lStr;
				lConnectionString = StringUtils.RemoveUnNeededWhiteSpace(lConnectionString);
			}
			else
			{
				fConnectionString = null;
				lConnectionString = lStr;
			}

			txtConnectionString.Text = lConnectionString;

			ConnectionStringChanged();
		}
	}

	private void ConnectionStringChanged()
	{
		// The box and its browse button can be edited only when the value did not resolve.
		txtConnectionString.Enabled = fConnectionString == null;
		btnBrowseConnectionString.Enabled = fConnectionString == null;
	}

	private void BrowseConnectionString(System.Object sender, System.EventArgs e)
	{
		FileBrowseHandler.BrowseFolder("Open Connection String", fLayerLoader.Layer, txtConnectionString);
	}

	private void BrowseCommand(System.Object sender, System.EventArgs e)
	{
		FileBrowseHandler.BrowseFile("Open csv file", "Comma Separated Value Textfile (*.txt;*.csv)|*.txt;*.csv|All files (*.*)|*.*", fLayerLoader.Layer, txtCommandText, txtConnectionString);
	}

	public bool EditCommandText
	{
		set
		{
			// The command text box, its browse button and its label are shown or hidden together.
			txtCommandText.Visible = value;
			btnBrowseCommandText.Visible = value;
			label2.Visible = value;
		}
	}

	#endregion

	private void btnColumnSpecs_Click(System.Object sender, System.EventArgs e)
	{
		try
		{
			using (frmGeoColumnSpecs frmColumnSpecs = new frmGeoColumnSpecs())
			{

			// The names offered in the dialog are computed from the current layer's data source.
			var allowedColumns = new DataSourceComputedValue(GetLoader().Layer).FieldNames(true, false, false, false);
		
			frmColumnSpecs.SetAllowedColumns(allowedColumns);
			frmColumnSpecs.SetLayers(GetLoader().Layer.Engine.LayerSet);
			frmColumnSpecs.ColumnSpecs = GetLoader().Layer.ColumnSpecs;
			frmColumnSpecs.ShowDialog(this);
			}
		}
		finally
		{
			// Runs even if the dialog throws, so the cursor is always put back to the default.
			Cursor.Current = Cursors.Default;
		}
	}

	public string CommandText
	{
		get
		{
			return txtCommandText.Text;
		}
		set
		{
			txtCommandText.Text = value;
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
		this.btnBrowseConnectionString = new DevExpress.XtraEditors.SimpleButton();
		this.btnBrowseCommandText = new DevExpress.XtraEditors.SimpleButton();
		this.txtConnectionString = new TextBox();
		this.txtCommandText = new TextBox();
		this.label1 = new Label();
		this.label2 = new Label();
		this.btnColumnSpecs = new DevExpress.XtraEditors.SimpleButton();
		this.SuspendLayout();
		//
		//btnBrowseConnectionString
		//
		this.btnBrowseConnectionString.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		this.btnBrowseConnectionString.Location = new System.Drawing.Point(331, 13);
		this.btnBrowseConnectionString.Name = "btnBrowseConnectionString";
		this.btnBrowseConnectionString.Size = new System.Drawing.Size(27, 23);
		this.btnBrowseConnectionString.TabIndex = 2;
		this.btnBrowseConnectionString.Text = "...";
		this.tltpToolTip.SetToolTip(this.btnBrowseConnectionString, "Choose directory");
		this.btnBrowseConnectionString.Click += new System.EventHandler(this.BrowseConnectionString);
		//
		//btnBrowseCommandText
		//
		this.btnBrowseCommandText.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		this.btnBrowseCommandText.Location = new System.Drawing.Point(331, 39);
		this.btnBrowseCommandText.Name = "btnBrowseCommandText";
		this.btnBrowseCommandText.Size = new System.Drawing.Size(27, 23);
		this.btnBrowseCommandText.TabIndex = 5;
		this.btnBrowseCommandText.Text = "...";
		this.tltpToolTip.SetToolTip(this.btnBrowseCommandText, "Open csv file");
		this.btnBrowseCommandText.Click += new System.EventHandler(this.BrowseCommand);
		//
		//txtConnectionString
		//
		this.txtConnectionString.Anchor = (System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
		this.txtConnectionString.Location = new System.Drawing.Point(128, 15);
		this.txtConnectionString.Name = "txtConnectionString";
		this.txtConnectionString.Size = new System.Drawing.Size(197, 20);
		this.txtConnectionString.TabIndex = 1;
		this.tltpToolTip.SetToolTip(this.txtConnectionString, "Directory where the file is located");
		//
		//txtCommandText
		//
		this.txtCommandText.Anchor = (System.Windows.Forms.AnchorStyles.Top | (System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right));
		this.txtCommandText.Location = new System.Drawing.Point(128, 41);
		this.txtCommandText.Name = "txtCommandText";
		this.txtCommandText.Size = new System.Drawing.Size(197, 20);
		this.txtCommandText.TabIndex = 4;
		this.tltpToolTip.SetToolTip(this.txtCommandText, "Name of the *.txt or *.csv file");
		//
		//label1
		//
		this.label1.AutoSize = true;
		this.label1.Location = new System.Drawing.Point(3, 18);
		this.label1.Name = "label1";
		this.label1.Size = new System.Drawing.Size(109, 13);
		this.label1.TabIndex = 0;
		this.label1.Text = "Directory";
		//
		//label2
		//
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(3, 44);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(75, 13);
		this.label2.TabIndex = 3;
		this.label2.Text = "File name";
		//
		//btnColumnSpecs
		//
		this.btnColumnSpecs.Anchor = (System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right);
		this.btnColumnSpecs.Location = new System.Drawing.Point(231, 68);
		this.btnColumnSpecs.Name = "btnColumnSpecs";
		this.btnColumnSpecs.Size = new System.Drawing.Size(130, 23);
		this.btnColumnSpecs.TabIndex = 8;
		this.btnColumnSpecs.Text = "Column specs...";
		this.btnColumnSpecs.Click += new System.EventHandler(this.btnColumnSpecs_Click);
		//
		//ucCSV
		//
		this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.btnColumnSpecs);
		this.Controls.Add(this.btnBrowseCommandText);
		this.Controls.Add(this.txtCommandText);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.btnBrowseConnectionString);
		this.Controls.Add(this.txtConnectionString);
		this.Controls.Add(this.label1);
		this.Name = "ucCSV";
		this.Size = new System.Drawing.Size(364, 102);
		this.ResumeLayout(false);
		this.PerformLayout();
	}

	private ToolTip tltpToolTip;
	private Label label1;
	private TextBox txtConnectionString;
	private DevExpress.XtraEditors.SimpleButton btnBrowseConnectionString;
	private Label label2;
	private TextBox txtCommandText;
	private DevExpress.XtraEditors.SimpleButton btnBrowseCommandText;
	private DevExpress.XtraEditors.SimpleButton btnColumnSpecs;
}
