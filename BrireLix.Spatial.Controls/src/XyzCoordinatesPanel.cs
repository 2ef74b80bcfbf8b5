/*
 * A WinForms panel that shows a layer loader's connection string as a folder path and its command
 * text as two file names joined by a comma. SetLoader reads both values from the loader's layer
 * into the text boxes, and Save writes them back through the ConnectionString and CommandText
 * properties. When the layer's lookup resolves the connection string, the panel keeps the raw
 * value, shows the resolved text and locks the path controls. The three browse buttons pass the
 * layer and the target text boxes to FileBrowseHandler.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.LayerLoaders;

/// <summary>
/// Edits a layer source made of a folder and two coordinate files; saving always sets the layer
/// dimension to 3.
/// </summary>
sealed class XyzCoordinatesPanel : UserControl, ILayerLoaderUI
	{
	/// <summary>
	/// Null when no loader is set, in which case the ConnectionString setter skips the lookup.
	/// </summary>
	private ILayerLoader m_loader;
	/// <summary>
	/// Non-null only while the layer's lookup matched the connection string; it decides what
	/// ConnectionString returns and whether the path box and folder button are enabled.
	/// </summary>
	private String m_templateVariablePath;
	private System.ComponentModel.IContainer m_components;
	private System.Windows.Forms.ToolTip m_ttpTooltip;
	private System.Windows.Forms.Label m_lblPath;
	private System.Windows.Forms.TextBox m_txtPath;
	private DevExpress.XtraEditors.SimpleButton m_btnBrowseFolder;
	private System.Windows.Forms.Label m_lblFilename;
	private System.Windows.Forms.TextBox m_txtFirstFile;
	private DevExpress.XtraEditors.SimpleButton m_btnBrowseSingleFile;
	private DevExpress.XtraEditors.SimpleButton m_btnBrowseSecondFile;
	private System.Windows.Forms.TextBox m_txtSecondFile;
	private System.Windows.Forms.Label m_lblSecondFile;
	//---------------------------------------------------------------------
	public XyzCoordinatesPanel(ILayerLoader loader)
		{
		// The controls must exist before SetLoader runs, because SetLoader writes into the text
		// boxes.
		this.InitializeComponent();
		this.SetLoader(loader);
		}
	//---------------------------------------------------------------------
	public ILayerLoader GetLoader()
		{
		return this.m_loader;
		}
	//---------------------------------------------------------------------
	public void SetLoader(ILayerLoader loader)
		{
		// Assigned before the ConnectionString setter runs, because that setter reads m_loader to
		// do the lookup.
		this.m_loader = loader;
		if (this.m_loader == null)
			{
			// With no loader, the file boxes are cleared directly, while the path is cleared
			// through ConnectionString so that any template variable is reset and the path
			// controls are enabled again.
			this.m_txtFirstFile.Text = String.Empty;
			this.ConnectionString = String.Empty;
			this.m_txtSecondFile.Text = String.Empty;
			}
		else
			{
			this.ConnectionString = this.m_loader.Layer.ConnectionString;
			// The value is trimmed here and again inside the setter, which splits it at the comma
			// into the two file boxes.
			this.CommandText = StringUtils.RemoveUnNeededWhiteSpace(this.m_loader.Layer.CommandText);
			}
		}
	//---------------------------------------------------------------------
	/// <summary> 
	/// Returns a value indicating whether the changes made to the current control have been saved.
	/// </summary>
	public Boolean Save()
		{
		// Save assumes a loader is set and overwrites both command text and connection string
		// without checking Validate.
		this.m_loader.Layer.CommandText = this.CommandText;
		this.m_loader.Layer.ConnectionString = this.ConnectionString;
		// This layer type always saves a dimension of 3, whatever it held before.
		this.m_loader.Layer.Dimension = 3;

		// Always reports success, so callers cannot learn of a failure from the return value.
		return true;
		}
	//---------------------------------------------------------------------
	/// <summary> 
	/// Returns a value indicating whether the changes made to the current control are valid.
	/// </summary>
	public Boolean Validate()
		{
		// Every input passes, so nothing here can stop Save.
		return true;
		}
	//---------------------------------------------------------------------
	/// <summary> 
	/// Gets or sets the connection string for the underlying layer.
	/// </summary>
	public String ConnectionString
		{
		get
			{
				// Returns the raw template variable rather than the resolved path shown, so saving
				// keeps the variable.
				if (this.m_templateVariablePath != null)
					return this.m_templateVariablePath;
				else
					return this.m_txtPath.Text;
			}
		set
			{
			// Trimmed before the lookup, so the lookup and the stored template variable both see
			// the same normalised text.
			String sValue = StringUtils.RemoveUnNeededWhiteSpace(value);

			// A non-null lookup result means the value is a template variable; with no loader it
			// is always treated as a plain path.
			String sResult = (this.m_loader != null) ? this.m_loader.Layer.LookupConnectionString(sValue) : null;

			if (sResult != null)
				{
				// Example: if the lookup of a value returns a folder path, the box shows that
				// folder path while the getter still returns the value itself.
				this.m_templateVariablePath = sValue;
				sResult = StringUtils.RemoveUnNeededWhiteSpace(sResult);
				}
			else
				{
				// A value the lookup does not match clears any earlier template variable, so a
				// plain path can replace one.
				this.m_templateVariablePath = null;
				sResult = sValue;
				}
			this.m_txtPath.Text = sResult;

			// Runs after m_templateVariablePath is assigned, so the enabled state matches the new
			// value.
			this.UpdateReadOnlyStatus();
			}
		}
	//---------------------------------------------------------------------
	private void UpdateReadOnlyStatus()
		{
		// Template-variable paths stay visible but cannot be edited or browsed.
		this.m_txtPath.Enabled = this.m_templateVariablePath == null;
		this.m_btnBrowseFolder.Enabled = this.m_templateVariablePath == null;
		}
	//---------------------------------------------------------------------
	private void m_btnBrowseFolder_Click(Object sender, EventArgs e)
		{
		// Only reachable while the folder button is enabled, that is, for plain paths; m_txtPath
		// is the box handed to the handler.
		FileBrowseHandler.BrowseFolder(StringTable.alp(-136160841), this.m_loader.Layer, this.m_txtPath);
		}
	//---------------------------------------------------------------------
	private void m_btnBrowseSingleFile_Click(Object sender, EventArgs e)
		{
		// Both file buttons share the same second string-table entry and both pass the path box;
		// they differ only in the first entry and the target box.
		FileBrowseHandler.BrowseFile(StringTable.alp(-136160290), StringTable.alp(-136159863), this.m_loader.Layer, this.m_txtFirstFile, this.m_txtPath);
		}
	//---------------------------------------------------------------------
	private void m_btnBrowseSecondFile_Click(Object sender, EventArgs e)
		{
		FileBrowseHandler.BrowseFile(StringTable.alp(-136160808), StringTable.alp(-136159863), this.m_loader.Layer, this.m_txtSecondFile, this.m_txtPath);
		}
	//---------------------------------------------------------------------
	/// <summary>
	/// Gets or sets a value indicating whether the user can edit the command text.
	/// </summary>
	public Boolean EditCommandText
		{
		// Both files' boxes, buttons and labels are shown or hidden together.
		set { this.m_txtFirstFile.Visible = value; this.m_btnBrowseSingleFile.Visible = value; this.m_lblFilename.Visible = value; this.m_txtSecondFile.Visible = value; this.m_btnBrowseSecondFile.Visible = value; this.m_lblSecondFile.Visible = value; }
		}
	//---------------------------------------------------------------------
	/// <summary> 
	/// Gets or sets the command being used to override the default behaviour of the ILayerLoader.
	/// </summary>
	public String CommandText
		{
		// Text is returned as typed, because trimming happens only in the setter.
		get
			{
			// Always contains the comma, so two empty boxes produce "," and the setter splits that
			// back into two empty files.
			return this.m_txtFirstFile.Text + "," + this.m_txtSecondFile.Text;
			}
		set
			{
			// Parts past the second are dropped: "a,b,c" keeps "a" and "b".
			String[] parts = StringUtils.RemoveUnNeededWhiteSpace(value).Split(new Char[] { ',' });
			// Split returns at least one element for any string, so "a" fills the first box and
			// the next check clears the second.
			if (parts != null && parts.Length > 0)
				this.m_txtFirstFile.Text = parts[0];
			else
				this.m_txtFirstFile.Text = String.Empty;

			if (parts != null && parts.Length > 1)
				this.m_txtSecondFile.Text = parts[1];
			else
				this.m_txtSecondFile.Text = String.Empty;
			}
		}
	//---------------------------------------------------------------------
	protected override void Dispose(Boolean disposing)
		{
		// The container owns the tooltip, and base.Dispose disposes the child controls held in
		// Controls.
		if (disposing && (this.m_components != null))
			{
			this.m_components.Dispose();
			}

		base.Dispose(disposing);
		}
	//---------------------------------------------------------------------
	private void InitializeComponent()
		{
		this.m_components = new System.ComponentModel.Container();
		this.m_ttpTooltip = new System.Windows.Forms.ToolTip(this.m_components);
		this.m_btnBrowseFolder = new DevExpress.XtraEditors.SimpleButton();
		this.m_btnBrowseSingleFile = new DevExpress.XtraEditors.SimpleButton();
		this.m_txtPath = new System.Windows.Forms.TextBox();
		this.m_txtFirstFile = new System.Windows.Forms.TextBox();
		this.m_btnBrowseSecondFile = new DevExpress.XtraEditors.SimpleButton();
		this.m_txtSecondFile = new System.Windows.Forms.TextBox();
		this.m_lblPath = new System.Windows.Forms.Label();
		this.m_lblFilename = new System.Windows.Forms.Label();
		this.m_lblSecondFile = new System.Windows.Forms.Label();
		this.SuspendLayout();
		// 
		// m_btnBrowseFolder
		// 
		this.m_btnBrowseFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.m_btnBrowseFolder.Location = new System.Drawing.Point(331, 13);
		this.m_btnBrowseFolder.Name = "m_btnBrowseFolder";
		this.m_btnBrowseFolder.Size = new System.Drawing.Size(27, 23);
		this.m_btnBrowseFolder.TabIndex = 2;
		this.m_btnBrowseFolder.Text = "...";
		this.m_ttpTooltip.SetToolTip(this.m_btnBrowseFolder, StringTable.alp(-136160763));
		this.m_btnBrowseFolder.Click += new System.EventHandler(this.m_btnBrowseFolder_Click);
		// 
		// m_btnBrowseSingleFile
		// 
		this.m_btnBrowseSingleFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.m_btnBrowseSingleFile.Location = new System.Drawing.Point(331, 39);
		this.m_btnBrowseSingleFile.Name = "m_btnBrowseSingleFile";
		this.m_btnBrowseSingleFile.Size = new System.Drawing.Size(27, 23);
		this.m_btnBrowseSingleFile.TabIndex = 5;
		this.m_btnBrowseSingleFile.Text = "...";
		this.m_ttpTooltip.SetToolTip(this.m_btnBrowseSingleFile, StringTable.alp(-136160290));
		this.m_btnBrowseSingleFile.Click += new System.EventHandler(this.m_btnBrowseSingleFile_Click);
		// 
		// m_txtPath
		// 
		this.m_txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
		this.m_txtPath.Location = new System.Drawing.Point(142, 15);
		this.m_txtPath.Name = "m_txtPath";
		this.m_txtPath.Size = new System.Drawing.Size(183, 20);
		this.m_txtPath.TabIndex = 1;
		this.m_ttpTooltip.SetToolTip(this.m_txtPath, StringTable.alp(-136160205));
		// 
		// m_txtFirstFile
		// 
		this.m_txtFirstFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
		this.m_txtFirstFile.Location = new System.Drawing.Point(142, 41);
		this.m_txtFirstFile.Name = StringTable.alp(-136161280);
		this.m_txtFirstFile.Size = new System.Drawing.Size(183, 20);
		this.m_txtFirstFile.TabIndex = 4;
		this.m_ttpTooltip.SetToolTip(this.m_txtFirstFile, StringTable.alp(-136161251));
		// 
		// m_btnBrowseSecondFile
		// 
		this.m_btnBrowseSecondFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.m_btnBrowseSecondFile.Location = new System.Drawing.Point(331, 65);
		this.m_btnBrowseSecondFile.Name = StringTable.alp(-136161219);
		this.m_btnBrowseSecondFile.Size = new System.Drawing.Size(27, 23);
		this.m_btnBrowseSecondFile.TabIndex = 8;
		this.m_btnBrowseSecondFile.Text = "...";
		this.m_ttpTooltip.SetToolTip(this.m_btnBrowseSecondFile, StringTable.alp(-136160808));
		this.m_btnBrowseSecondFile.Click += new System.EventHandler(this.m_btnBrowseSecondFile_Click);
		// 
		// m_txtSecondFile
		// 
		this.m_txtSecondFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
		this.m_txtSecondFile.Location = new System.Drawing.Point(142, 67);
		this.m_txtSecondFile.Name = StringTable.alp(-136161199);
		this.m_txtSecondFile.Size = new System.Drawing.Size(183, 20);
		this.m_txtSecondFile.TabIndex = 7;
		this.m_ttpTooltip.SetToolTip(this.m_txtSecondFile, StringTable.alp(-136161169));
		// 
		// m_lblPath
		// 
		this.m_lblPath.AutoSize = true;
		this.m_lblPath.Location = new System.Drawing.Point(3, 18);
		this.m_lblPath.Name = "m_lblPath";
		this.m_lblPath.Size = new System.Drawing.Size(126, 13);
		this.m_lblPath.TabIndex = 0;
		this.m_lblPath.Text = StringTable.alp(-136160958);
		// 
		// m_lblFilename
		// 
		this.m_lblFilename.AutoSize = true;
		this.m_lblFilename.Location = new System.Drawing.Point(3, 44);
		this.m_lblFilename.Name = "m_lblFilename";
		this.m_lblFilename.Size = new System.Drawing.Size(121, 13);
		this.m_lblFilename.TabIndex = 3;
		this.m_lblFilename.Text = StringTable.alp(-136161143);
		// 
		// m_lblSecondFile
		// 
		this.m_lblSecondFile.AutoSize = true;
		this.m_lblSecondFile.Location = new System.Drawing.Point(3, 70);
		this.m_lblSecondFile.Name = StringTable.alp(-136127604);
		this.m_lblSecondFile.Size = new System.Drawing.Size(133, 13);
		this.m_lblSecondFile.TabIndex = 6;
		this.m_lblSecondFile.Text = StringTable.alp(-136161111);
		// 
		// XyzCoordinatesPanel
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.m_btnBrowseSecondFile);
		this.Controls.Add(this.m_txtSecondFile);
		this.Controls.Add(this.m_lblSecondFile);
		this.Controls.Add(this.m_btnBrowseSingleFile);
		this.Controls.Add(this.m_txtFirstFile);
		this.Controls.Add(this.m_lblFilename);
		this.Controls.Add(this.m_btnBrowseFolder);
		this.Controls.Add(this.m_txtPath);
		this.Controls.Add(this.m_lblPath);
		this.Name = StringTable.alp(-136161078);
		this.Size = new System.Drawing.Size(364, 98);
		this.ResumeLayout(false);
		this.PerformLayout();
		}
	//---------------------------------------------------------------------
	}
