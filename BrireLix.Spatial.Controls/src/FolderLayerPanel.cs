/*
 * Lets the user edit a layer's folder connection string and single-file command text in a small
 * panel that implements ILayerLoaderUI. The constructor calls SetLoader, which copies the layer's
 * values into the text boxes. Save writes the values back and sets the layer's Dimension to 0.
 * Save and the browse handlers read m_loader.Layer directly, so they need a non-null loader. The
 * ConnectionString setter asks the layer to resolve the value. If it resolves, the unresolved
 * value is kept in m_templateVariablePath, the resolved text is shown, and the path box and folder
 * browse button are disabled so the unresolved form is what gets saved.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.LayerLoaders;

sealed class FolderLayerPanel : UserControl, ILayerLoaderUI
	{
	private ILayerLoader m_loader;
	/// <summary>
	/// Holds the unresolved connection string when the layer's lookup resolved it; null means the
	/// path box holds the value itself.
	/// </summary>
	private String m_templateVariablePath;
	private System.ComponentModel.IContainer m_components;
	private System.Windows.Forms.ToolTip m_ttpTooltip;
	private System.Windows.Forms.Label m_lblPath;
	private System.Windows.Forms.TextBox m_txtPath;
	private DevExpress.XtraEditors.SimpleButton m_btnBrowseFolder;
	private System.Windows.Forms.Label m_lblFilename;
	private System.Windows.Forms.TextBox m_txtSingleFile;
	private DevExpress.XtraEditors.SimpleButton m_btnBrowseSingleFile;
	//---------------------------------------------------------------------
	public FolderLayerPanel(ILayerLoader loader)
		{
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
		// This is assigned before ConnectionString is set, because the setter uses m_loader to
		// resolve the value.
		this.m_loader = loader;
		if (this.m_loader == null)
			{
			// With no loader the lookup is skipped, so setting an empty connection string also
			// clears m_templateVariablePath and re-enables the path controls.
			this.m_txtSingleFile.Text = String.Empty;
			this.ConnectionString = String.Empty;
			}
		else
			{
			this.ConnectionString = this.m_loader.Layer.ConnectionString;
			this.CommandText = StringUtils.RemoveUnNeededWhiteSpace(this.m_loader.Layer.CommandText);
			}
		}
	//---------------------------------------------------------------------
	/// <summary> 
	/// Returns a value indicating whether the changes made to the current control have been saved.
	/// </summary>
	public Boolean Save()
		{
		this.m_loader.Layer.CommandText = this.CommandText;
		this.m_loader.Layer.ConnectionString = this.ConnectionString;
		this.m_loader.Layer.Dimension = 0;

		// Always reports success; Validate also always returns true, so nothing here blocks a
		// save.
		return true;
		}
	//---------------------------------------------------------------------
	/// <summary> 
	/// Returns a value indicating whether the changes made to the current control are valid.
	/// </summary>
	public Boolean Validate()
		{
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
				// Prefers the unresolved value so that Save writes back the form the layer
				// resolved, not the resolved text shown in the box.
				if (this.m_templateVariablePath != null)
					return this.m_templateVariablePath;
				else
					return this.m_txtPath.Text;
			}
		set
			{
			String sValue = StringUtils.RemoveUnNeededWhiteSpace(value);

			// If the lookup maps value A to path B, the box shows B and is disabled while the
			// getter returns A; if it returns null, the box shows A, stays editable, and the
			// getter returns whatever the box then holds.
			String sResult = (this.m_loader != null) ? this.m_loader.Layer.LookupConnectionString(sValue) : null;

			if (sResult != null)
				{
				this.m_templateVariablePath = sValue;
				sResult = StringUtils.RemoveUnNeededWhiteSpace(sResult);
				}
			else
				{
				this.m_templateVariablePath = null;
				sResult = sValue;
				}
			this.m_txtPath.Text = sResult;

			this.UpdateReadOnlyStatus();
			}
		}
	//---------------------------------------------------------------------
	private void UpdateReadOnlyStatus()
		{
		this.m_txtPath.Enabled = this.m_templateVariablePath == null;
		this.m_btnBrowseFolder.Enabled = this.m_templateVariablePath == null;
		}
	//---------------------------------------------------------------------
	private void m_btnBrowseFolder_Click(Object sender, EventArgs e)
		{
		FileBrowseHandler.BrowseFolder(StringTable.alp(-136154505), this.m_loader.Layer, this.m_txtPath);
		}
	//---------------------------------------------------------------------
	private void m_btnBrowseSingleFile_Click(Object sender, EventArgs e)
		{
		FileBrowseHandler.BrowseFile(StringTable.alp(-136154470), StringTable.alp(-136154666), this.m_loader.Layer, this.m_txtSingleFile, this.m_txtPath);
		}
	//---------------------------------------------------------------------
	/// <summary>
	/// Gets or sets a value indicating whether the user can edit the command text.
	/// </summary>
	public Boolean EditCommandText
		{
		// Write-only; shows or hides the label, box and browse button of the file row together.
		set { this.m_txtSingleFile.Visible = value; this.m_btnBrowseSingleFile.Visible = value; this.m_lblFilename.Visible = value; }
		}
	//---------------------------------------------------------------------
	/// <summary> 
	/// Gets or sets the command being used to override the default behaviour of the ILayerLoader.
	/// </summary>
	public String CommandText
		{
		get
			{
			// Returns the box's text as typed; RemoveUnNeededWhiteSpace is applied only when
			// SetLoader copies the text from the layer.
			return this.m_txtSingleFile.Text;
			}
		set
			{
			this.m_txtSingleFile.Text = value;
			}
		}
	//---------------------------------------------------------------------
	protected override void Dispose(Boolean disposing)
		{
		// m_components owns the tooltip, so disposing it releases the tooltip along with the
		// panel.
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
		this.m_txtSingleFile = new System.Windows.Forms.TextBox();
		this.m_lblPath = new System.Windows.Forms.Label();
		this.m_lblFilename = new System.Windows.Forms.Label();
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
		this.m_ttpTooltip.SetToolTip(this.m_btnBrowseFolder, StringTable.alp(-136154372));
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
		this.m_ttpTooltip.SetToolTip(this.m_btnBrowseSingleFile, StringTable.alp(-136154470));
		this.m_btnBrowseSingleFile.Click += new System.EventHandler(this.m_btnBrowseSingleFile_Click);
		// 
		// m_txtPath
		// 
		this.m_txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
		this.m_txtPath.Location = new System.Drawing.Point(156, 15);
		this.m_txtPath.Name = "m_txtPath";
		this.m_txtPath.Size = new System.Drawing.Size(169, 20);
		this.m_txtPath.TabIndex = 1;
		this.m_ttpTooltip.SetToolTip(this.m_txtPath, StringTable.alp(-136154845));
		// 
		// m_txtSingleFile
		// 
		this.m_txtSingleFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
		this.m_txtSingleFile.Location = new System.Drawing.Point(156, 41);
		this.m_txtSingleFile.Name = "m_txtSingleFile";
		this.m_txtSingleFile.Size = new System.Drawing.Size(169, 20);
		this.m_txtSingleFile.TabIndex = 4;
		this.m_ttpTooltip.SetToolTip(this.m_txtSingleFile, StringTable.alp(-136154808));
		// 
		// m_lblPath
		// 
		this.m_lblPath.AutoSize = true;
		this.m_lblPath.Location = new System.Drawing.Point(3, 18);
		this.m_lblPath.Name = "m_lblPath";
		this.m_lblPath.Size = new System.Drawing.Size(147, 13);
		this.m_lblPath.TabIndex = 0;
		this.m_lblPath.Text = StringTable.alp(-136154771);
		// 
		// m_lblFilename
		// 
		this.m_lblFilename.AutoSize = true;
		this.m_lblFilename.Location = new System.Drawing.Point(3, 44);
		this.m_lblFilename.Name = "m_lblFilename";
		this.m_lblFilename.Size = new System.Drawing.Size(136, 13);
		this.m_lblFilename.TabIndex = 3;
		this.m_lblFilename.Text = StringTable.alp(-136155107);
		// 
		// FolderLayerPanel
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.m_btnBrowseSingleFile);
		this.Controls.Add(this.m_txtSingleFile);
		this.Controls.Add(this.m_lblFilename);
		this.Controls.Add(this.m_btnBrowseFolder);
		this.Controls.Add(this.m_txtPath);
		this.Controls.Add(this.m_lblPath);
		this.Name = StringTable.alp(-136155073);
		this.Size = new System.Drawing.Size(364, 76);
		this.ResumeLayout(false);
		this.PerformLayout();
		}
	//---------------------------------------------------------------------
	}
