/*
 * Shows a layer's folder and file-name settings in two text boxes and writes them back to the
 * layer on Save. SetLayerLoader fills the boxes from the layer. The folder value goes through the
 * ConnectionString setter, which asks the layer to look the text up. When the lookup resolves it,
 * the text is kept as given in _connectionString and the resolved form is shown read-only. Save
 * copies CommandText and ConnectionString back, so a non-null loader must be set first.
 */
using System;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

using DS = BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.LayerLoaders;



internal sealed class FolderLoaderPanel : System.Windows.Forms.UserControl, ILayerLoaderUI
{
	private DS.ILayerLoader layerLoader;
	/// <summary>
	/// Holds the text exactly as set when the layer resolved it. Null means textBox1 holds the live
	/// value and stays editable.
	/// </summary>
	private string _connectionString;

	#region Designer Fields
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.ToolTip toolTip1;
	private System.Windows.Forms.Label label10;
	private System.Windows.Forms.TextBox textBox1;
	private DevExpress.XtraEditors.SimpleButton btnBrowseFolder;
	private System.Windows.Forms.Label label2;
	private System.Windows.Forms.TextBox textBox2;
	private DevExpress.XtraEditors.SimpleButton btnBrowseFile;
	#endregion

	public FolderLoaderPanel(DS.ILayerLoader loader)
	{
		InitializeComponent();

		// Must follow InitializeComponent, because the ConnectionString setter writes to textBox1.
		SetLayerLoader(loader);
	}

	#region ILayerLoaderUI
	public DS.ILayerLoader GetLayerLoader()
	{
		return layerLoader;
	}

	public void SetLayerLoader(DS.ILayerLoader loader)
	{
		// Assigned before ConnectionString is set, since the setter consults layerLoader for the
		// lookup. With null the lookup is skipped and both boxes end up empty.
		layerLoader = loader;

		if (layerLoader == null)
		{
			textBox2.Text = string.Empty;
			ConnectionString = string.Empty;
		}
		else
		{
			ConnectionString = layerLoader.Layer.ConnectionString;
			CommandText = DS.StringUtils.RemoveUnNeededWhiteSpace(layerLoader.Layer.CommandText);
		}
	}
	public bool Save()
	{
		layerLoader.Layer.CommandText = this.CommandText;
		layerLoader.Layer.ConnectionString = this.ConnectionString;

		return true;
	}
	public bool Validate()
	{
		return true;
	}
	#endregion

	public string ConnectionString
	{
		get
		{
			if (_connectionString != null)
				return _connectionString;
			return textBox1.Text;
		}
		set
		{
			string txt = DS.StringUtils.RemoveUnNeededWhiteSpace(value);
			// Suppose "A" resolves to "B": the getter returns "A", textBox1 shows "B", and the box
			// and folder button are disabled. If "A" does not resolve, textBox1 shows "A" and
			// stays editable.
			string lookup = layerLoader != null ? layerLoader.Layer.LookupConnectionString(txt) : null;
			if (lookup != null)
			{
				_connectionString = txt;
				lookup = DS.StringUtils.RemoveUnNeededWhiteSpace(lookup);
			}
			else
			{
				_connectionString = null;
				lookup = txt;
			}

			textBox1.Text = lookup;
			SetControlsEnabled();
		}
	}
	private void SetControlsEnabled()
	{
		textBox1.Enabled = _connectionString == null;
		btnBrowseFolder.Enabled = _connectionString == null;
	}

	private void btnBrowseFolder_Click(object sender, System.EventArgs e)
	{
		FileBrowseHandler.BrowseFolder("Please select the input folder", layerLoader.Layer, textBox1);
	}

	private void btnBrowseFile_Click(object sender, System.EventArgs e)
	{
		FileBrowseHandler.BrowseFile("Browse for file(s)", "All files (*.*)|*.*", layerLoader.Layer, textBox2, textBox1);
	}
	/// <summary>
	/// Write-only; hides or shows the file-name box, its label and its browse button together.
	/// </summary>
	public bool EditCommandText { set { textBox2.Visible = value; btnBrowseFile.Visible = value; label2.Visible = value; } }

	public string CommandText
	{
		get
		{
			StringBuilder commandText = new StringBuilder();
			commandText.Append(textBox2.Text);
			return commandText.ToString();
		}
		set
		{
			textBox2.Text = value;
		}
	}
	#region Component Designer generated code
	/// <summary>
	/// Clean up any resources being used.
	/// </summary>
	protected override void Dispose( bool disposing )
	{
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
		this.btnBrowseFolder = new DevExpress.XtraEditors.SimpleButton();
		this.btnBrowseFile = new DevExpress.XtraEditors.SimpleButton();
		this.textBox1 = new System.Windows.Forms.TextBox();
		this.textBox2 = new System.Windows.Forms.TextBox();
		this.label10 = new System.Windows.Forms.Label();
		this.label2 = new System.Windows.Forms.Label();
		this.SuspendLayout();
		// 
		// btnBrowseFolder
		// 
		this.btnBrowseFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.btnBrowseFolder.Location = new System.Drawing.Point(321, 13);
		this.btnBrowseFolder.Name = "btnBrowseFolder";
		this.btnBrowseFolder.Size = new System.Drawing.Size(27, 23);
		this.btnBrowseFolder.TabIndex = 2;
		this.btnBrowseFolder.Text = "...";
		this.toolTip1.SetToolTip(this.btnBrowseFolder, "Browse for Folder");
		this.btnBrowseFolder.Click += new System.EventHandler(this.btnBrowseFolder_Click);
		// 
		// btnBrowseFile
		// 
		this.btnBrowseFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.btnBrowseFile.Location = new System.Drawing.Point(321, 39);
		this.btnBrowseFile.Name = "btnBrowseFile";
		this.btnBrowseFile.Size = new System.Drawing.Size(27, 23);
		this.btnBrowseFile.TabIndex = 5;
		this.btnBrowseFile.Text = "...";
		this.toolTip1.SetToolTip(this.btnBrowseFile, "Browse for file(s)");
		this.btnBrowseFile.Click += new System.EventHandler(this.btnBrowseFile_Click);
		// 
		// textBox1
		// 
		this.textBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.textBox1.Location = new System.Drawing.Point(128, 15);
		this.textBox1.Name = "textBox1";
		this.textBox1.Size = new System.Drawing.Size(187, 20);
		this.textBox1.TabIndex = 1;
		this.toolTip1.SetToolTip(this.textBox1, "Input folder");
		// 
		// textBox2
		// 
		this.textBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.textBox2.Location = new System.Drawing.Point(128, 41);
		this.textBox2.Name = "textBox2";
		this.textBox2.Size = new System.Drawing.Size(187, 20);
		this.textBox2.TabIndex = 4;
		this.toolTip1.SetToolTip(this.textBox2, "File name or pattern");
		// 
		// label10
		// 
		this.label10.AutoSize = true;
		this.label10.Location = new System.Drawing.Point(3, 18);
		this.label10.Name = "label10";
		this.label10.Size = new System.Drawing.Size(130, 13);
		this.label10.TabIndex = 0;
		this.label10.Text = "Input Folder";
		// 
		// label2
		// 
		this.label2.AutoSize = true;
		this.label2.Location = new System.Drawing.Point(3, 44);
		this.label2.Name = "label2";
		this.label2.Size = new System.Drawing.Size(96, 13);
		this.label2.TabIndex = 3;
		this.label2.Text = "File Name(s)";
		// 
		// FolderLoaderPanel
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.btnBrowseFile);
		this.Controls.Add(this.textBox2);
		this.Controls.Add(this.label2);
		this.Controls.Add(this.btnBrowseFolder);
		this.Controls.Add(this.textBox1);
		this.Controls.Add(this.label10);
		this.Name = "FolderLayerLoaderUI";
		this.Size = new System.Drawing.Size(354, 74);
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion

}
