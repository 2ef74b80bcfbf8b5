/*
 * Moves a shapefile layer's folder and file name between an ILayerLoader's layer and two text
 * boxes, and opens a dialog on the layer's geometry column specs. SetLayerLoader reads the layer
 * into the boxes. The ConnectionString setter looks the folder up among registered connections.
 * Save writes both values back. The loader and m_ConnectionString are shared state that the
 * setter, getter, UpdateControls and Save all read, so the setter must run before Save to leave
 * m_ConnectionString consistent with the box.
 */
using System;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;

/// <summary>
/// Panel for a shapefile layer: the folder is the connection string and the shapefile is the
/// command text.
/// </summary>
internal class QueryLayerLoaderPanel : UserControl, ILayerLoaderUI
{
  /// <summary>
  /// Save, the two browse handlers and the column specs handler read its Layer directly, so they
  /// expect a loader to be set.
  /// </summary>
  private ILayerLoader m_shpLoader;

  /// <summary>
  /// Non-null only while the last value given to the setter resolved to a registered connection; it
  /// then holds that normalised name.
  /// </summary>
  private string m_ConnectionString { get; set; } = null;

  private System.ComponentModel.IContainer components;
  private System.Windows.Forms.ToolTip toolTip;
  private System.Windows.Forms.Label lblConnectionString;
  private System.Windows.Forms.TextBox txtConnectionString;
  private DevExpress.XtraEditors.SimpleButton btnBrowseForFile;
  private System.Windows.Forms.Label lblCSVConnectionString;
  private System.Windows.Forms.TextBox txtCSVConnectionString;
  private DevExpress.XtraEditors.SimpleButton btnCSVBrowse;
  private DevExpress.XtraEditors.SimpleButton btnColumnSpecs;

  public QueryLayerLoaderPanel(ILayerLoader loader)
  {
    InitializeComponent();
    // Runs after InitializeComponent because SetLayerLoader writes into the text boxes.
    SetLayerLoader(loader);
  }

  public ILayerLoader GetLayerLoader() { return m_shpLoader; }

  public void SetLayerLoader(ILayerLoader loader)
  {
    m_shpLoader = loader;

    // With no loader, the shapefile box is cleared. The folder is set empty without a lookup, so
    // it stays editable.
    if (m_shpLoader == null)
    {
      txtCSVConnectionString.Text = string.Empty;
      ConnectionString = string.Empty;
    }
    else
    {
      // ConnectionString goes first so the folder box and its enabled state are settled before the
      // file name is shown.
      ConnectionString = m_shpLoader.Layer.ConnectionString;
      CommandText = StringUtils.RemoveUnNeededWhiteSpace(m_shpLoader.Layer.CommandText);
    }
  }

  /// <summary>
  /// Requires a loader. The shapefile text is saved unchanged; the folder goes through the getter,
  /// so a registered name is saved instead of its expansion.
  /// </summary>
  public bool Save()
  {
    m_shpLoader.Layer.CommandText = txtCSVConnectionString.Text;
    m_shpLoader.Layer.ConnectionString = ConnectionString;
    return true;
  }

  public bool Validate()
  {
    return true;
  }

  /// <summary>
  /// When the value resolves to a registered connection, the getter returns the registered name
  /// while the box shows the resolved path.
  /// </summary>
  public string ConnectionString
  {
    get
    {
      if (m_ConnectionString != null)
      {
        return m_ConnectionString;
      }

      // Returned exactly as the box holds it, so edits typed after the setter ran are not
      // normalised.
      return txtConnectionString.Text;
    }
    set
    {
      // The lookup uses the whitespace-normalised value, so spacing differences do not stop a
      // match.
      string storedConnectionString = StringUtils.RemoveUnNeededWhiteSpace(value);
      string originalConnectionString = m_shpLoader?.Layer.LookupConnectionString(storedConnectionString);

      // For example, if the lookup for "Maps" returns a folder path, m_ConnectionString keeps
      // "Maps" and the box shows the path; a value with no match clears m_ConnectionString and the
      // box shows the normalised value itself.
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

      // Called last, after m_ConnectionString is settled, since the enabled states are read from
      // it.
      UpdateControls();
    }
  }

  private void UpdateControls()
  {
    // A registered name locks the folder box and its browse button, since edits there would not be
    // saved.
    txtConnectionString.Enabled = m_ConnectionString == null;
    btnBrowseForFile.Enabled = m_ConnectionString == null;
  }

  private void btnBrowseForFile_Click(object sender, EventArgs e)
  {
    // This button is disabled while a registered name is held, so any folder browsed here is what
    // the getter later returns.
    FileBrowseHandler.BrowseFolder("Select the folder where the Shapefiles are located", m_shpLoader.Layer, txtConnectionString);
  }

  private void btnCSVBrowse_Click(object sender, EventArgs e)
  {
    // UpdateControls never disables this button, so the file can still be browsed when the folder
    // is a registered name.
    FileBrowseHandler.BrowseFile("Select Shapefile", "Shapefile Files (*.shp) | *.shp", m_shpLoader.Layer, txtCSVConnectionString, txtConnectionString);
  }

  private void btnColumnSpecs_Click(object sender, EventArgs e)
  {
    try
    {
      // The dialog edits the layer's geometry column specs, offering the data source's field names
      // and the engine's layer set.
      using (var columnSpecsForm = new frmGeoColumnSpecs())
      {
        // The field names are built from the layer itself; text typed into the boxes reaches the
        // layer only on Save.
        columnSpecsForm.SetAllowedColumns(new DataSourceComputedValue(m_shpLoader.Layer).FieldNames(true, false, false, false));
        columnSpecsForm.SetLayers(m_shpLoader.Layer.Engine.LayerSet);
        columnSpecsForm.ColumnSpecs = m_shpLoader.Layer.ColumnSpecs;
        // The dialog result is not read and nothing is assigned back to ColumnSpecs here.
        columnSpecsForm.ShowDialog(this);
      }
    }
    finally
    {
      // Resets the cursor even if opening the dialog throws.
      Cursor.Current = Cursors.Default;
    }
  }

  public bool EditCommandText
  {
    set
    {
      // Only the file row is hidden; Save still writes whatever text the hidden box holds.
      txtCSVConnectionString.Visible = value;
      btnCSVBrowse.Visible = value;
      lblCSVConnectionString.Visible = value;
    }
  }

  public string CommandText
  {
    // Returned untrimmed; SetLayerLoader is the only place this text is normalised.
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

  /// <summary>
  /// The layout is sized for a 16 by 31 font with AutoScaleMode.Font, so the large pixel values
  /// scale down in proportion on a smaller font.
  /// </summary>
  private void InitializeComponent()
  {
    this.components = new System.ComponentModel.Container();
    this.toolTip = new System.Windows.Forms.ToolTip(this.components);
    this.btnBrowseForFile = new DevExpress.XtraEditors.SimpleButton();
    this.btnCSVBrowse = new DevExpress.XtraEditors.SimpleButton();
    this.txtConnectionString = new System.Windows.Forms.TextBox();
    this.txtCSVConnectionString = new System.Windows.Forms.TextBox();
    this.lblConnectionString = new System.Windows.Forms.Label();
    this.lblCSVConnectionString = new System.Windows.Forms.Label();
    this.btnColumnSpecs = new DevExpress.XtraEditors.SimpleButton();
    this.SuspendLayout();
    // 
    // btnBrowseForFile
    // 
    this.btnBrowseForFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    this.btnBrowseForFile.Location = new System.Drawing.Point(1076, 31);
    this.btnBrowseForFile.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
    this.btnBrowseForFile.Name = "btnBrowseForFile";
    this.btnBrowseForFile.Size = new System.Drawing.Size(72, 55);
    this.btnBrowseForFile.TabIndex = 2;
    this.btnBrowseForFile.Text = "...";
    this.toolTip.SetToolTip(this.btnBrowseForFile, "Browse for the folder where the Shapefiles are located");
    this.btnBrowseForFile.Click += new System.EventHandler(this.btnBrowseForFile_Click);
    // 
    // btnCSVBrowse
    // 
    this.btnCSVBrowse.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    this.btnCSVBrowse.Location = new System.Drawing.Point(1076, 93);
    this.btnCSVBrowse.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
    this.btnCSVBrowse.Name = "btnCSVBrowse";
    this.btnCSVBrowse.Size = new System.Drawing.Size(72, 55);
    this.btnCSVBrowse.TabIndex = 5;
    this.btnCSVBrowse.Text = "...";
    this.toolTip.SetToolTip(this.btnCSVBrowse, "Browse for a Shapefile");
    this.btnCSVBrowse.Click += new System.EventHandler(this.btnCSVBrowse_Click);
    // 
    // txtConnectionString
    // 
    this.txtConnectionString.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.txtConnectionString.Location = new System.Drawing.Point(432, 36);
    this.txtConnectionString.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
    this.txtConnectionString.Name = "txtConnectionString";
    this.txtConnectionString.Size = new System.Drawing.Size(621, 38);
    this.txtConnectionString.TabIndex = 1;
    this.toolTip.SetToolTip(this.txtConnectionString, "Folder where the Shapefiles are located");
    // 
    // txtCSVConnectionString
    // 
    this.txtCSVConnectionString.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.txtCSVConnectionString.Location = new System.Drawing.Point(362, 98);
    this.txtCSVConnectionString.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
    this.txtCSVConnectionString.Name = "txtCSVConnectionString";
    this.txtCSVConnectionString.Size = new System.Drawing.Size(691, 38);
    this.txtCSVConnectionString.TabIndex = 4;
    this.toolTip.SetToolTip(this.txtCSVConnectionString, "Shapefile to load");
    // 
    // lblConnectionString
    // 
    this.lblConnectionString.AutoSize = true;
    this.lblConnectionString.Location = new System.Drawing.Point(8, 43);
    this.lblConnectionString.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
    this.lblConnectionString.Name = "lblConnectionString";
    this.lblConnectionString.Size = new System.Drawing.Size(408, 32);
    this.lblConnectionString.TabIndex = 0;
    this.lblConnectionString.Text = "Shapefile Folder:";
    // 
    // lblCSVConnectionString
    // 
    this.lblCSVConnectionString.AutoSize = true;
    this.lblCSVConnectionString.Location = new System.Drawing.Point(8, 105);
    this.lblCSVConnectionString.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
    this.lblCSVConnectionString.Name = "lblCSVConnectionString";
    this.lblCSVConnectionString.Size = new System.Drawing.Size(314, 32);
    this.lblCSVConnectionString.TabIndex = 3;
    this.lblCSVConnectionString.Text = "Shapefile:";
    // 
    // btnColumnSpecs
    // 
    this.btnColumnSpecs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    this.btnColumnSpecs.Location = new System.Drawing.Point(801, 162);
    this.btnColumnSpecs.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
    this.btnColumnSpecs.Name = "btnColumnSpecs";
    this.btnColumnSpecs.Size = new System.Drawing.Size(347, 55);
    this.btnColumnSpecs.TabIndex = 9;
    this.btnColumnSpecs.Text = "Geometry Column Specs...";
    this.btnColumnSpecs.Click += new System.EventHandler(this.btnColumnSpecs_Click);
    // 
    // QueryLayerLoaderPanel
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.btnColumnSpecs);
    this.Controls.Add(this.btnCSVBrowse);
    this.Controls.Add(this.txtCSVConnectionString);
    this.Controls.Add(this.lblCSVConnectionString);
    this.Controls.Add(this.btnBrowseForFile);
    this.Controls.Add(this.txtConnectionString);
    this.Controls.Add(this.lblConnectionString);
    this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
    this.Name = "QueryLayerLoaderPanel";
    this.Size = new System.Drawing.Size(1164, 245);
    this.ResumeLayout(false);
    this.PerformLayout();
  }
}
