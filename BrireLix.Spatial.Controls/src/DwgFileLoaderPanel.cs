/*
 * Edits a drawing-file layer's folder, file name and load mode. SetLayerLoader fills the controls
 * from the layer through ConnectionString and CommandText, and Save writes the same two properties
 * back. A folder the layer resolves by lookup is kept as its name while the resolved text is shown
 * in a disabled box. CommandText packs the file name and any load mode other than Vectors into one
 * newline-separated string, and the mode moves between the drop-down and LoadTypeEnum as a cast
 * index.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;


using DS = BrireLix.Spatial.VU;
using BrireLix.Spatial;
using BrireLix.Spatial.Controls.LayerLoaders;

using LL = BrireLix.Spatial.LayerLoaders;



/// <summary>
/// Settings panel for a layer read from drawing files: a folder, a file name and a load mode.
/// </summary>
internal sealed class DwgFileLoaderPanel : System.Windows.Forms.UserControl, ILayerLoaderUI
{
	private DS.ILayerLoader layerLoader;
	/// <summary>
	/// The connection string as given, held only while the layer resolved it by lookup; null means
	/// the folder box holds the value itself.
	/// </summary>
	private string _connectionString;

	#region Designer Fields
	private System.ComponentModel.IContainer components;
	private System.Windows.Forms.ToolTip toolTip1;
	private System.Windows.Forms.Label label10;
	private System.Windows.Forms.TextBox textBox1;
	private DevExpress.XtraEditors.SimpleButton btnBrowseFolder;
	private System.Windows.Forms.Label label11;
	private System.Windows.Forms.TextBox textBox2;
	private DevExpress.XtraEditors.SimpleButton btnBrowseFile;
	private System.Windows.Forms.Label label12;
	private System.Windows.Forms.ComboBox cbLoadType;
	#endregion

	public DwgFileLoaderPanel(DS.ILayerLoader loader)
	{
		InitializeComponent();

		SetLayerLoader(loader);
	}

	#region ILayerLoaderUI
	public DS.ILayerLoader GetLayerLoader()
	{
		return layerLoader;
	}

	public void SetLayerLoader(DS.ILayerLoader loader)
	{
		layerLoader = loader;

		if (layerLoader == null)
		{
			textBox2.Text = string.Empty;
			// With no loader the lookup is skipped, so the folder box is cleared and enabled.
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
		// CommandText reads the file box and the load-mode list; ConnectionString gives the lookup
		// name when one is held, not the resolved text.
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
			// Returning the held name rather than the box text is what lets Save store the name.
			if (_connectionString != null)
				return _connectionString;
			return textBox1.Text;
		}
		set
		{
			// Whitespace is trimmed before the lookup, so a name with extra spaces still matches a
			// named connection.
			string txt = DS.StringUtils.RemoveUnNeededWhiteSpace(value);
			// A null lookup result, or no loader, makes the trimmed value the box text and clears
			// the held name.
			string lookup = layerLoader != null ? layerLoader.Layer.LookupConnectionString(txt) : null;
			if (lookup != null )
			{
				_connectionString = txt;
				// The text box shows the resolved value, read-only, while the name itself is what
				// gets saved.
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
		// The folder box and its browse button are disabled while a lookup name is held.
		textBox1.Enabled = _connectionString == null;
		btnBrowseFolder.Enabled = _connectionString == null;
	}

	private void btnBrowseFolder_Click(object sender, System.EventArgs e)
	{
		FileBrowseHandler.BrowseFolder("Please select the DWG (Input) folder", layerLoader.Layer, textBox1);
	}

	private void btnBrowseFile_Click(object sender, System.EventArgs e)
	{
		FileBrowseHandler.BrowseFile("Browse for DWG file(s)", "DWG files(*.dwg)|*.dwg|All files (*.*)|*.*", layerLoader.Layer, textBox2, textBox1);
	}
	/// <summary>
	/// Setter only: hiding the file and load-mode rows leaves just the folder row.
	/// </summary>
	public bool EditCommandText { set { label11.Visible = value; textBox2.Visible = value; btnBrowseFile.Visible = value; label12.Visible = value; cbLoadType.Visible = value; } }

	public LL.DWGFileLayerLoader.LoadTypeEnum GetLoadType()
	{
		// Combo indexes must stay in step with the enum order: Vectors, ContextualPoint,
		// CPAndVectors.
		return (LL.DWGFileLayerLoader.LoadTypeEnum)cbLoadType.SelectedIndex;
	}

	public void SetLoadType(LL.DWGFileLayerLoader.LoadTypeEnum loadType)
	{
		// A value with no matching item makes the combo box throw ArgumentOutOfRangeException.
		cbLoadType.SelectedIndex = (int)loadType;
	}

	/// <summary>
	/// Stored as the file name, a newline, then the load mode name. Vectors is the default and adds
	/// no second line. Example: "a.dwg\nCPAndVectors".
	/// </summary>
	public string CommandText
	{
		get 
		{
			string commandText = textBox2.Text;
			if (GetLoadType() != LL.DWGFileLayerLoader.LoadTypeEnum.Vectors)
				commandText += '\n' + GetLoadType().ToString();
			return commandText;
        
		}
		set 
		{
			// Empty entries are kept, so an empty file name leaves the mode on the second line; an
			// empty value clears the file name and falls back to Vectors.
			string[] values = value.Split('\n'.ToString().ToCharArray(),StringSplitOptions.None);
			if( values.Length > 0 )
				textBox2.Text = values[0];
			else
				textBox2.Text = string.Empty;
			// Only the second line is read; any later line is ignored.
			if (values.Length > 1)
			{
				// Enum.Parse here is case-sensitive and also accepts numbers: "cpandvectors"
				// throws and ends as Vectors, and "7" parses but has no combo item, so SetLoadType
				// throws and the catch also picks Vectors.
				try
				{
					// A mode name that does not parse falls back to Vectors and does not throw.
					SetLoadType((LL.DWGFileLayerLoader.LoadTypeEnum)Enum.Parse(typeof(LL.DWGFileLayerLoader.LoadTypeEnum), values[1]));
				}
				catch
				{
					SetLoadType(LL.DWGFileLayerLoader.LoadTypeEnum.Vectors);
				}
			}
			else
			{
				SetLoadType(LL.DWGFileLayerLoader.LoadTypeEnum.Vectors);
				return;
			}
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
		this.label10 = new System.Windows.Forms.Label();
		this.textBox1 = new System.Windows.Forms.TextBox();
		this.btnBrowseFolder = new DevExpress.XtraEditors.SimpleButton();
		this.btnBrowseFile = new DevExpress.XtraEditors.SimpleButton();
		this.label11 = new System.Windows.Forms.Label();
		this.textBox2 = new System.Windows.Forms.TextBox();
		this.label12 = new System.Windows.Forms.Label();
		this.cbLoadType = new System.Windows.Forms.ComboBox();
		this.SuspendLayout();
		// 
		// label10
		// 
		this.label10.AutoSize = true;
		this.label10.Location = new System.Drawing.Point(3, 18);
		this.label10.Name = "label10";
		this.label10.Size = new System.Drawing.Size(115, 13);
		this.label10.TabIndex = 0;
		this.label10.Text = "Geodatabase Folder";
		// 
		// textBox1
		// 
		this.textBox1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.textBox1.Location = new System.Drawing.Point(128, 15);
		this.textBox1.Name = "textBox1";
		this.textBox1.Size = new System.Drawing.Size(197, 20);
		this.textBox1.TabIndex = 1;
		this.toolTip1.SetToolTip(this.textBox1, "DWG folder");
		// 
		// btnBrowseFolder
		// 
		this.btnBrowseFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.btnBrowseFolder.Location = new System.Drawing.Point(331, 13);
		this.btnBrowseFolder.Name = "btnBrowseFolder";
		this.btnBrowseFolder.Size = new System.Drawing.Size(27, 23);
		this.btnBrowseFolder.TabIndex = 2;
		this.btnBrowseFolder.Text = "...";
		this.toolTip1.SetToolTip(this.btnBrowseFolder, "Browse for DWG Folder");
		this.btnBrowseFolder.Click += new System.EventHandler(this.btnBrowseFolder_Click);
		// 
		// btnBrowseFile
		// 
		this.btnBrowseFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
		this.btnBrowseFile.Location = new System.Drawing.Point(331, 39);
		this.btnBrowseFile.Name = "btnBrowseFile";
		this.btnBrowseFile.Size = new System.Drawing.Size(27, 23);
		this.btnBrowseFile.TabIndex = 5;
		this.btnBrowseFile.Text = "...";
		this.toolTip1.SetToolTip(this.btnBrowseFile, "Browse for DWG file(s)");
		this.btnBrowseFile.Click += new System.EventHandler(this.btnBrowseFile_Click);
		// 
		// label11
		// 
		this.label11.AutoSize = true;
		this.label11.Location = new System.Drawing.Point(3, 44);
		this.label11.Name = "label11";
		this.label11.Size = new System.Drawing.Size(81, 13);
		this.label11.TabIndex = 3;
		this.label11.Text = "Filename";
		// 
		// textBox2
		// 
		this.textBox2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.textBox2.Location = new System.Drawing.Point(128, 41);
		this.textBox2.Name = "textBox2";
		this.textBox2.Size = new System.Drawing.Size(197, 20);
		this.textBox2.TabIndex = 4;
		this.toolTip1.SetToolTip(this.textBox2, "DWG filename(s)");
		// 
		// label12
		// 
		this.label12.AutoSize = true;
		this.label12.Location = new System.Drawing.Point(3, 73);
		this.label12.Name = "label12";
		this.label12.Size = new System.Drawing.Size(48, 13);
		this.label12.TabIndex = 6;
		this.label12.Text = "LoadType";
		// 
		// cbLoadType
		// 
		this.cbLoadType.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
		this.cbLoadType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
		this.cbLoadType.FormattingEnabled = true;
		this.cbLoadType.Items.AddRange(new object[] {
            "Vectors",
            "ContextualPoint",
            "CPAndVectors"});
		this.cbLoadType.Location = new System.Drawing.Point(128, 70);
		this.cbLoadType.Name = "cbLoadType";
		this.cbLoadType.Size = new System.Drawing.Size(197, 21);
		this.cbLoadType.TabIndex = 7;
		// 
		// DwgFileLoaderPanel
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.cbLoadType);
		this.Controls.Add(this.label12);
		this.Controls.Add(this.btnBrowseFile);
		this.Controls.Add(this.textBox2);
		this.Controls.Add(this.label11);
		this.Controls.Add(this.btnBrowseFolder);
		this.Controls.Add(this.textBox1);
		this.Controls.Add(this.label10);
		this.Name = "DWGFileLayerLoaderUI";
		this.Size = new System.Drawing.Size(364, 105);
		this.ResumeLayout(false);
		this.PerformLayout();

	}
	#endregion

}
