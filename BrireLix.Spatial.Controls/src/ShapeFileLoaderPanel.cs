/*
 * Lets the user edit a shape-file layer's directory, file name and column list in an
 * ILayerLoaderUI panel. The layer's command text packs the file name and the comma-separated
 * columns into one string, and the CommandText property splits and joins it. Save writes both
 * values back and fills a blank projection from the shape file's sibling .prj file. It then lets
 * the loader adjust its display bounds from the .shp settings. The columns button reads field
 * names from the sibling .dbf file and offers them in a selection dialog.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Drawing;
using System.Windows.Forms;
using System.Linq;
using System.IO;

using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;

sealed class ShapeFileLoaderPanel : UserControl, ILayerLoaderUI
	{
	private ILayerLoader m_loader;
	/// <summary>
	/// Holds the unresolved connection string when the layer's lookup resolved it; null when the
	/// directory box holds the value itself, which keeps the directory controls enabled.
	/// </summary>
	private String m_templateVariableFilenameWithTrailingAsterisks;
	private System.ComponentModel.IContainer m_components;
	private System.Windows.Forms.ToolTip m_ttpTooltip;
	private System.Windows.Forms.Label m_lblPath;
	private System.Windows.Forms.TextBox m_txtPath;
	private DevExpress.XtraEditors.SimpleButton m_btnBrowseFolder;
	private System.Windows.Forms.Label m_lblFilename;
	private System.Windows.Forms.TextBox m_txtSingleFile;
	private DevExpress.XtraEditors.SimpleButton m_btnBrowseSingleFile;
	private System.Windows.Forms.Label m_lblColumnsToLoad;
	private System.Windows.Forms.TextBox m_txtColumnListToLoad;
	private DevExpress.XtraEditors.SimpleButton m_btnChangeColumnsToLoad;
	//---------------------------------------------------------------------
	public ShapeFileLoaderPanel(ILayerLoader obj)
		{
		this.InitializeComponent();
		this.SetLoader(obj);
		}
	//---------------------------------------------------------------------
	public ILayerLoader GetLoader()
		{
		return this.m_loader;
		}
	//---------------------------------------------------------------------
	public void SetLoader(ILayerLoader loader)
		{
		// This is assigned before ConnectionString is set, because that setter resolves the value
		// through m_loader.
		this.m_loader = loader;
		if (this.m_loader == null)
			{
			this.m_txtSingleFile.Text = String.Empty;
			this.m_txtColumnListToLoad.Text = String.Empty;
			this.ConnectionString = string.Empty;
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

		// Only a blank projection is filled, so a projection already on the layer is never
		// replaced by the .prj file.
		if (this.m_loader.Layer.ProjectionWKT.Trim() == String.Empty)
			{
				// Any failure while building the path or reading the file is swallowed, and the
				// projection stays blank.
				try
					{
					// For a full file name C:\d\roads.shp this checks C:\d\roads.prj.
					String wktFilename = System.IO.Path.ChangeExtension(this.GetFullFilename(), ".prj");
					if (System.IO.File.Exists(wktFilename))
						{
						this.m_loader.Layer.ProjectionWKT = System.IO.File.ReadAllText(wktFilename);
						}
					}
				catch(Exception)
					{
					}
			}
		
		// Ensure settings are correct to avoid future changes for no reason
			{
			ShapeFile shp = ShapeFile.GetSettings(System.IO.Path.ChangeExtension(this.GetFullFilename(), ".shp"));
			// The cast assumes the loader is a ShapeFileLayerLoader; a true result means the
			// bounds changed, and the user is shown the layer's new MaximumScale.
			if ((this.m_loader as ShapeFileLayerLoader).EnsureDynamicLoadBounds(shp))
				System.Windows.Forms.MessageBox.Show("Minimum Display Scale was changed to " + this.m_loader.Layer.MaximumScale.ToString());
			}

		return true;
		}
	//---------------------------------------------------------------------
	public Boolean Validate()
		{
		return true;
		}
	//---------------------------------------------------------------------
	public String ConnectionString
		{
		get
			{
				// Returns the unresolved value when one is held, so Save stores it rather than the
				// resolved directory text shown.
				if (this.m_templateVariableFilenameWithTrailingAsterisks != null)
					return this.m_templateVariableFilenameWithTrailingAsterisks;
				else
					return this.m_txtPath.Text;
			}
		set
			{
			String sValue = StringUtils.RemoveUnNeededWhiteSpace(value);

			// If the lookup maps value A to directory B, the box shows B and is disabled; a null
			// result leaves A in the box, editable.
			String sResult = (this.m_loader != null) ? this.m_loader.Layer.LookupConnectionString(sValue) : null;

			if (sResult != null)
				{
				this.m_templateVariableFilenameWithTrailingAsterisks = sValue;
				sResult = StringUtils.RemoveUnNeededWhiteSpace(sResult);
				}
			else
				{
				this.m_templateVariableFilenameWithTrailingAsterisks = null;
				sResult = sValue;
				}
			this.m_txtPath.Text = sResult;

			this.UpdateReadOnlyStatus();
			}
		}
	//---------------------------------------------------------------------
	private void UpdateReadOnlyStatus()
		{
		this.m_txtPath.Enabled = this.m_templateVariableFilenameWithTrailingAsterisks == null;
		this.m_btnBrowseFolder.Enabled = this.m_templateVariableFilenameWithTrailingAsterisks == null;
		}
	//---------------------------------------------------------------------
	private void m_btnBrowseFolder_Click(Object sender, EventArgs e)
		{
		FileBrowseHandler.BrowseFolder("Select K-Drive Folder.", this.m_loader.Layer, this.m_txtPath);
		}
	//---------------------------------------------------------------------
	private void m_btnBrowseSingleFile_Click(Object sender, EventArgs e)
		{
		FileBrowseHandler.BrowseFile("Click to choose a shape file from the directory specified above.", ".shp", this.m_loader.Layer, this.m_txtSingleFile, m_txtPath);
		}
	//---------------------------------------------------------------------
	private String GetFullFilename()
		{
		// Built from the displayed directory text, which is the resolved form when a lookup
		// succeeded, so the sibling .prj, .shp and .dbf paths are derived from the resolved
		// directory.
		return GetLoader().Layer.GetFullFilePath(this.m_txtPath.Text.Trim(), this.m_txtSingleFile.Text);
		}
	//---------------------------------------------------------------------
	private void m_btnChangeColumnsToLoad_Click(Object sender, EventArgs e)
		{
		DBaseFile dBaseFile = null;

		List<String> columns = new List<String>();

		try
			{
			dBaseFile = new DBaseFile();
			dBaseFile.OpenRead(System.IO.Path.ChangeExtension(this.GetFullFilename(), ".dbf"));
			foreach (DBaseFile.Field column in dBaseFile.Fields)
				columns.Add(column.Name);
			dBaseFile.Close();
			// Cleared after a successful close so the finally block does not close the file again;
			// on failure the finally block closes a file left open.
			dBaseFile = null;
			}
		catch (Exception ex)
			{
			// On any read failure the dialog is not opened, so the column list stays unchanged.
			MessageBox.Show("Could not read columns from source data.  Error: " + ex.Message);
			return;
			}
		finally
			{
			if (dBaseFile != null)
				dBaseFile.Close();
			}

		// Show columns
		frmChooseColumns setColumns = new frmChooseColumns();
		setColumns.PossibleColumns = columns;
		// The current selection is split on commas only, with empty entries dropped: A,,B gives A
		// and B.
		string[] xxx = this.m_txtColumnListToLoad.Text.Split(",".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
		setColumns.SelectedColumns = new List<String>(xxx);
		if (setColumns.ShowDialog(this) == DialogResult.OK)
			{
			// On OK the box is rebuilt as the chosen names joined by bare commas, e.g. A,B; any
			// other result leaves it untouched.
			m_txtColumnListToLoad.Clear();
			foreach (String acol in setColumns.SelectedColumns)
				{
				if (m_txtColumnListToLoad.Text.Length > 0)
					m_txtColumnListToLoad.Text += ",";
				m_txtColumnListToLoad.Text += acol;
				}
			}
		}
	//---------------------------------------------------------------------
	public Boolean EditCommandText
		{
		// Write-only; shows or hides the file-name row and the columns row together.
		set { this.m_txtSingleFile.Visible = value; this.m_btnBrowseSingleFile.Visible = value; this.m_lblFilename.Visible = value; this.m_lblColumnsToLoad.Visible = value; this.m_txtColumnListToLoad.Visible = value; this.m_btnChangeColumnsToLoad.Visible = value; }

		}
	//---------------------------------------------------------------------
	/// <summary> 
	/// Gets or sets the command being used to override the default behaviour of the ILayerLoader.
	/// </summary>
	public String CommandText
		{
		get
			{
			// Joins file name and columns: roads.shp and NAME,LEN give roads.shp,NAME,LEN; a blank
			// or whitespace-only column list yields just the file name.
			String result = this.m_txtSingleFile.Text;
			if (this.m_txtColumnListToLoad.Text.Trim() != string.Empty)
				result += "," + m_txtColumnListToLoad.Text;
			return result;
			}
		set
			{
			this.m_txtSingleFile.Text = string.Empty;
			this.m_txtColumnListToLoad.Text = string.Empty;
			// Splits at the first character found in COMMA_SEPARATORS, so the file name cannot
			// contain one; roads.shp,NAME,LEN gives roads.shp and NAME,LEN, which the getter
			// rejoins with a comma.
			int iCommaIndex = value.IndexOfAny(StringUtils.COMMA_SEPARATORS.ToCharArray());
			if (iCommaIndex >= 0)
				{
				this.m_txtSingleFile.Text = value.Substring(0, iCommaIndex);
				this.m_txtColumnListToLoad.Text = value.Substring(iCommaIndex + 1);
				}
			else
				{
				this.m_txtSingleFile.Text = value;
				this.m_txtColumnListToLoad.Text = String.Empty;
				}
			}
		}
	//---------------------------------------------------------------------
	protected override void Dispose(Boolean disposing)
		{
		// m_components owns the tooltip, so disposing it releases the tooltip with the panel.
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
		this.m_txtColumnListToLoad = new System.Windows.Forms.TextBox();
		this.m_btnChangeColumnsToLoad = new DevExpress.XtraEditors.SimpleButton();
		this.m_txtPath = new System.Windows.Forms.TextBox();
		this.m_txtSingleFile = new System.Windows.Forms.TextBox();
		this.m_lblPath = new System.Windows.Forms.Label();
		this.m_lblFilename = new System.Windows.Forms.Label();
		this.m_lblColumnsToLoad = new System.Windows.Forms.Label();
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
		this.m_ttpTooltip.SetToolTip(this.m_btnBrowseFolder, "Click to browse folder for ESRI shape file.");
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
		this.m_ttpTooltip.SetToolTip(this.m_btnBrowseSingleFile, "Click to choose a shape file from the directory specified above.");
		this.m_btnBrowseSingleFile.Click += new System.EventHandler(this.m_btnBrowseSingleFile_Click);
		// 
		// m_txtColumnListToLoad
		// 
		this.m_txtColumnListToLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
		this.m_txtColumnListToLoad.Location = new System.Drawing.Point(128, 80);
		this.m_txtColumnListToLoad.Multiline = true;
		this.m_txtColumnListToLoad.Name = "m_txtColumnListToLoad";
		this.m_txtColumnListToLoad.Size = new System.Drawing.Size(197, 101);
		this.m_txtColumnListToLoad.TabIndex = 7;
		this.m_ttpTooltip.SetToolTip(this.m_txtColumnListToLoad, "List of the shape file\'s columns to load (e.g. MAX_FIN_IL, DIST_LENGT). Click \"..." +
    "\" adjacent to choose a valid column.");
		// 
		// m_btnChangeColumnsToLoad
		// 
		this.m_btnChangeColumnsToLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
		this.m_btnChangeColumnsToLoad.Location = new System.Drawing.Point(331, 78);
		this.m_btnChangeColumnsToLoad.Name = "m_btnChangeColumnsToLoad";
		this.m_btnChangeColumnsToLoad.Size = new System.Drawing.Size(27, 23);
		this.m_btnChangeColumnsToLoad.TabIndex = 8;
		this.m_btnChangeColumnsToLoad.Text = "...";
		this.m_ttpTooltip.SetToolTip(this.m_btnChangeColumnsToLoad, "Click to select columns to load into columns list adjacent.");
		this.m_btnChangeColumnsToLoad.Click += new System.EventHandler(this.m_btnChangeColumnsToLoad_Click);
		// 
		// m_txtPath
		// 
		this.m_txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
		this.m_txtPath.Location = new System.Drawing.Point(128, 15);
		this.m_txtPath.Name = "m_txtPath";
		this.m_txtPath.Size = new System.Drawing.Size(197, 20);
		this.m_txtPath.TabIndex = 1;
		this.m_ttpTooltip.SetToolTip(this.m_txtPath, "The directory containing the shape files");
		// 
		// m_txtSingleFile
		// 
		this.m_txtSingleFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
		this.m_txtSingleFile.Location = new System.Drawing.Point(128, 41);
		this.m_txtSingleFile.Name = "m_txtSingleFile";
		this.m_txtSingleFile.Size = new System.Drawing.Size(197, 20);
		this.m_txtSingleFile.TabIndex = 4;
		this.m_ttpTooltip.SetToolTip(this.m_txtSingleFile, "The filename of the shape file to load (only if loading one shape file).");
		// 
		// m_lblPath
		// 
		this.m_lblPath.AutoSize = true;
		this.m_lblPath.Location = new System.Drawing.Point(3, 18);
		this.m_lblPath.Name = "m_lblPath";
		this.m_lblPath.Size = new System.Drawing.Size(119, 13);
		this.m_lblPath.TabIndex = 0;
		this.m_lblPath.Text = "Directory of Shape Files";
		// 
		// m_lblFilename
		// 
		this.m_lblFilename.AutoSize = true;
		this.m_lblFilename.Location = new System.Drawing.Point(3, 44);
		this.m_lblFilename.Name = "m_lblFilename";
		this.m_lblFilename.Size = new System.Drawing.Size(85, 13);
		this.m_lblFilename.TabIndex = 3;
		this.m_lblFilename.Text = "Shape File Name";
		// 
		// m_lblColumnsToLoad
		// 
		this.m_lblColumnsToLoad.AutoSize = true;
		this.m_lblColumnsToLoad.Location = new System.Drawing.Point(3, 83);
		this.m_lblColumnsToLoad.Name = "m_lblColumnsToLoad";
		this.m_lblColumnsToLoad.Size = new System.Drawing.Size(50, 13);
		this.m_lblColumnsToLoad.TabIndex = 6;
		this.m_lblColumnsToLoad.Text = "Columns:";
		// 
		// ShapeFileLoaderPanel
		// 
		this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
		this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
		this.Controls.Add(this.m_btnChangeColumnsToLoad);
		this.Controls.Add(this.m_txtColumnListToLoad);
		this.Controls.Add(this.m_lblColumnsToLoad);
		this.Controls.Add(this.m_btnBrowseSingleFile);
		this.Controls.Add(this.m_txtSingleFile);
		this.Controls.Add(this.m_lblFilename);
		this.Controls.Add(this.m_btnBrowseFolder);
		this.Controls.Add(this.m_txtPath);
		this.Controls.Add(this.m_lblPath);
		this.Name = "ShapeFileFrmForDesktop";
		this.Size = new System.Drawing.Size(364, 184);
		this.ResumeLayout(false);
		this.PerformLayout();
		}
	//---------------------------------------------------------------------
	}
