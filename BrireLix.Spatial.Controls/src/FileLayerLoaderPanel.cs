/*
 * Edits a layer's working folder and CSV file through two text boxes with browse buttons.
 * SetLayerLoader copies the layer's connection string and command text into the boxes, the browse
 * handlers fill them from file dialogs, and Save writes them back to the loader's layer. The
 * ConnectionString setter and getter share the hidden m_ConnectionString, which also decides
 * whether the folder box can be edited.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;

internal class FileLayerLoaderPanel : UserControl, ILayerLoaderUI
{
  private ILayerLoader m_csvloader;
  /// <summary>
  /// Holds the normalized connection string when the layer could look it up; null means the folder
  /// text box itself is the value.
  /// </summary>
  private string m_ConnectionString { get; set; } = null;

  private System.ComponentModel.IContainer components;
  private System.Windows.Forms.ToolTip toolTip;
  private System.Windows.Forms.Label lblConnectionString;
  private System.Windows.Forms.TextBox txtConnectionString;
  private DevExpress.XtraEditors.SimpleButton btnBrowseFolder;
  private System.Windows.Forms.Label lblCSVConnectionString;
  private System.Windows.Forms.TextBox txtCSVConnectionString;
  private DevExpress.XtraEditors.SimpleButton btnCSVBrowse;

  public FileLayerLoaderPanel(ILayerLoader ll)
  {
    InitializeComponent();
    SetLayerLoader(ll);
  }

  public ILayerLoader GetLayerLoader() { return m_csvloader; }

  public void SetLayerLoader(ILayerLoader ll)
  {
    // The loader is stored before ConnectionString is set, because the setter looks the value up
    // through this loader's layer.
    m_csvloader = ll;

    if (m_csvloader == null)
    {
      // With no loader the lookup yields null, so the cleared folder box stays editable.
      txtCSVConnectionString.Text = string.Empty;
      ConnectionString = string.Empty;
    }
    else
    {
      ConnectionString = m_csvloader.Layer.ConnectionString;
      CommandText = StringUtils.RemoveUnNeededWhiteSpace(m_csvloader.Layer.CommandText);
    }
  }

  public bool Save()
  {
    m_csvloader.Layer.CommandText = txtCSVConnectionString.Text;
    m_csvloader.Layer.ConnectionString = ConnectionString;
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
      if (m_ConnectionString != null)
      {
        return m_ConnectionString;
      }

      return txtConnectionString.Text;
    }
    set
    {
      // Example: if the lookup maps stored value S to text T, the box shows T and is locked, while
      // the getter still returns S; when the lookup gives null, S goes into the box as is and
      // stays editable.
      string storedConnectionString = StringUtils.RemoveUnNeededWhiteSpace(value);
      string originalConnectionString = m_csvloader?.Layer.LookupConnectionString(storedConnectionString);

      if (originalConnectionString != null)
      {
        m_ConnectionString = storedConnectionString;
        originalConnectionString = StringUtils.RemoveUnNeededWhiteSpace(originalConnectionString);
      }
      else
      {
        m_ConnectionString = null;
        originalConnectionString = storedConnectionString;
      }

      txtConnectionString.Text = originalConnectionString;
      UpdateControls();
    }
  }

  private void UpdateControls()
  {
    // The folder box and its browse button are locked whenever a looked-up value is held, because
    // the getter then ignores the box text.
    txtConnectionString.Enabled = m_ConnectionString == null;
    btnBrowseFolder.Enabled = m_ConnectionString == null;
  }

  private void btnBrowseFolder_Click(object sender, EventArgs e)
  {
    // Browsing passes the loader's layer, so without a loader the click does nothing.
    if (m_csvloader == null)
    {
      return;
    }
    FileBrowseHandler.BrowseFolder("Select a working Folder where *.csv files are located", m_csvloader.Layer, txtConnectionString);
  }

  private void btnCSVBrowse_Click(object sender, EventArgs e)
  {
    if (m_csvloader == null)
    {
      return;
    }
    FileBrowseHandler.BrowseFile("Select a Comma Delimited file, *.csv", "Comma delimited file (*.csv) | *.csv", m_csvloader.Layer, txtCSVConnectionString, txtConnectionString);
  }

  public bool EditCommandText
  {
    set
    {
      txtCSVConnectionString.Visible = value;
      btnCSVBrowse.Visible = value;
      lblCSVConnectionString.Visible = value;
    }
  }

  public string CommandText
  {
    get { return txtCSVConnectionString.Text; }
    set { txtCSVConnectionString.Text = value; }
  }

  protected override void Dispose(bool disposing)
  {
    if (disposing && components != null)
    {
      components.Dispose();
    }
    base.Dispose(disposing);
  }

  private void InitializeComponent()
  {
    this.components = new System.ComponentModel.Container();
    this.toolTip = new System.Windows.Forms.ToolTip(this.components);
    this.btnBrowseFolder = new DevExpress.XtraEditors.SimpleButton();
    this.btnCSVBrowse = new DevExpress.XtraEditors.SimpleButton();
    this.txtConnectionString = new System.Windows.Forms.TextBox();
    this.txtCSVConnectionString = new System.Windows.Forms.TextBox();
    this.lblConnectionString = new System.Windows.Forms.Label();
    this.lblCSVConnectionString = new System.Windows.Forms.Label();
    this.SuspendLayout();
    // 
    // btnBrowseFolder
    // 
    this.btnBrowseFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    this.btnBrowseFolder.Location = new System.Drawing.Point(331, 13);
    this.btnBrowseFolder.Name = "btnBrowseFolder";
    this.btnBrowseFolder.Size = new System.Drawing.Size(27, 23);
    this.btnBrowseFolder.TabIndex = 2;
    this.btnBrowseFolder.Text = "...";
    this.toolTip.SetToolTip(this.btnBrowseFolder, "Browse for a working folder");
    this.btnBrowseFolder.Click += new System.EventHandler(this.btnBrowseFolder_Click);
    // 
    // btnCSVBrowse
    // 
    this.btnCSVBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    this.btnCSVBrowse.Location = new System.Drawing.Point(331, 39);
    this.btnCSVBrowse.Name = "btnCSVBrowse";
    this.btnCSVBrowse.Size = new System.Drawing.Size(27, 23);
    this.btnCSVBrowse.TabIndex = 5;
    this.btnCSVBrowse.Text = "...";
    this.toolTip.SetToolTip(this.btnCSVBrowse, "Select a Comma Delimited file, *.csv");
    this.btnCSVBrowse.Click += new System.EventHandler(this.btnCSVBrowse_Click);
    // 
    // txtConnectionString
    // 
    this.txtConnectionString.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.txtConnectionString.Location = new System.Drawing.Point(128, 15);
    this.txtConnectionString.Name = "txtConnectionString";
    this.txtConnectionString.Size = new System.Drawing.Size(197, 20);
    this.txtConnectionString.TabIndex = 1;
    this.toolTip.SetToolTip(this.txtConnectionString, "Working folder where the *.csv files are located");
    // 
    // txtCSVConnectionString
    // 
    this.txtCSVConnectionString.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.txtCSVConnectionString.Location = new System.Drawing.Point(128, 41);
    this.txtCSVConnectionString.Name = "txtCSVConnectionString";
    this.txtCSVConnectionString.Size = new System.Drawing.Size(197, 20);
    this.txtCSVConnectionString.TabIndex = 4;
    this.toolTip.SetToolTip(this.txtCSVConnectionString, "Comma delimited file to load");
    // 
    // lblConnectionString
    // 
    this.lblConnectionString.AutoSize = true;
    this.lblConnectionString.Location = new System.Drawing.Point(3, 18);
    this.lblConnectionString.Name = "lblConnectionString";
    this.lblConnectionString.Size = new System.Drawing.Size(109, 13);
    this.lblConnectionString.TabIndex = 0;
    this.lblConnectionString.Text = "Working Folder:";
    // 
    // lblCSVConnectionString
    // 
    this.lblCSVConnectionString.AutoSize = true;
    this.lblCSVConnectionString.Location = new System.Drawing.Point(3, 44);
    this.lblCSVConnectionString.Name = "lblCSVConnectionString";
    this.lblCSVConnectionString.Size = new System.Drawing.Size(75, 13);
    this.lblCSVConnectionString.TabIndex = 3;
    this.lblCSVConnectionString.Text = "CSV File:";
    // 
    // FileLayerLoaderPanel
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.btnCSVBrowse);
    this.Controls.Add(this.txtCSVConnectionString);
    this.Controls.Add(this.lblCSVConnectionString);
    this.Controls.Add(this.btnBrowseFolder);
    this.Controls.Add(this.txtConnectionString);
    this.Controls.Add(this.lblConnectionString);
    this.Name = "FileLayerLoaderPanel";
    this.Size = new System.Drawing.Size(364, 75);
    this.ResumeLayout(false);
    this.PerformLayout();
  }
}
