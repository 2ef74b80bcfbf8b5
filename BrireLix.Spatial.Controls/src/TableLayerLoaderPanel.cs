/*
 * Lets the user pick a table service and a table name for a layer, and open the geometry column
 * specs dialog. SetLayerLoader fills the service box through ConnectionString and the name box
 * through CommandText, and Save writes both back to the loader's layer. Both combo boxes fill
 * their lists only when dropped down, by asking the layer's engine for ITableService providers.
 * The table list depends on the service text chosen first.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Tabular;

internal class TableLayerLoaderPanel : UserControl, ILayerLoaderUI
{
  private ILayerLoader m_Loader;

  private System.ComponentModel.IContainer components;
  private System.Windows.Forms.ToolTip toolTip;
  private System.Windows.Forms.Label lblConnectionString;
  private System.Windows.Forms.Label lblTablename;
  private System.Windows.Forms.ComboBox cbTableService;
  private System.Windows.Forms.ComboBox cbTablename;
  private DevExpress.XtraEditors.SimpleButton btnColumnSpecs;

  public TableLayerLoaderPanel(ILayerLoader loader)
  {
    InitializeComponent();

    SetLayerLoader(loader);
  }

  public ILayerLoader GetLayerLoader() { return m_Loader; }

  public void SetLayerLoader(ILayerLoader loader)
  {
    // Assigned before ConnectionString so the setter's lookup runs against this loader's layer;
    // with a null loader the lookup is skipped and the service box stays editable.
    m_Loader = loader;
    if (m_Loader == null)
    {
      cbTablename.Text = string.Empty;
      ConnectionString = string.Empty;
      return;
    }
    ConnectionString = m_Loader.Layer.ConnectionString;
    CommandText = StringUtils.RemoveUnNeededWhiteSpace(m_Loader.Layer.CommandText);
  }
  public bool Save()
  {
    m_Loader.Layer.CommandText = CommandText;
    m_Loader.Layer.ConnectionString = ConnectionString;
    return true;
  }

  public bool Validate()
  {
    return true;
  }

  /// <summary>
  /// Non-null only when the layer resolved the value; the getter then returns it instead of the
  /// combo box text.
  /// </summary>
  private string m_ConnectionString { get; set; } = null;

  public string ConnectionString
  {
    get
    {
      if (m_ConnectionString != null)
      {
        return m_ConnectionString;
      }

      return cbTableService.Text;
    }

    set
    {

      string storedConnectionString = StringUtils.RemoveUnNeededWhiteSpace(value);
      // A found value is kept hidden while its resolved form is shown and locked; otherwise the
      // normalized input itself is shown and left editable.
      string originalConnectionString = m_Loader?.Layer.LookupConnectionString(storedConnectionString);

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

      cbTableService.Text = originalConnectionString;
      UpdateControls();
    }
  }

  private void UpdateControls()
  {
    cbTableService.Enabled = m_ConnectionString == null;
  }

  public bool EditCommandText
  {
    set
    {
      lblTablename.Visible = value;
      cbTablename.Visible = value;
    }
  }

  public string CommandText
  {
    // Trimmed, so a name typed as " Roads " is saved as "Roads".
    get { return cbTablename.Text.Trim(); }
    set
    {
      cbTablename.Text = value;
    }
  }

  private void cbTableService_DropDown(object sender, EventArgs e)
  {
    // Cleared first so that repeated drop-downs do not stack duplicates; a missing loader or layer
    // yields an empty array and so an empty list.
    cbTableService.Items.Clear();
    cbTableService.Items.AddRange(((IEnumerable)(GetLayerLoader()?.Layer?.Engine.ServiceProviders(typeof(ITableService))) ?? new object[0]).Cast<ITableService>().Select(x => x.ServiceName).ToArray());
  }

  private void cbTablename_DropDown(object sender, EventArgs e)
  {
    cbTablename.Items.Clear();
    // Picks the first provider whose ServiceName equals the text shown in the service box; no
    // match leaves the table list empty.
    var tableService = ((IEnumerable)(GetLayerLoader()?.Layer?.Engine.ServiceProviders(typeof(ITableService))) ?? new object[0]).Cast<ITableService>().FirstOrDefault(x => x.ServiceName == cbTableService.Text);
    if (tableService == null)
      return;

    cbTablename.Items.AddRange(tableService.Tables().Select(x => x.Name).ToArray());
  }

  private void btnColumnSpecs_Click(object sender, EventArgs e)
  {
    try
    {
      // The dialog is disposed when it closes, and the finally block resets the cursor even if
      // building or showing it throws.
      using (var columnSpecsForm = new frmGeoColumnSpecs())
      {
        columnSpecsForm.SetAllowedColumns(new DataSourceComputedValue(m_Loader.Layer).FieldNames(true, false, false, false));
        columnSpecsForm.SetLayers(m_Loader.Layer.Engine.LayerSet);
        columnSpecsForm.ColumnSpecs = m_Loader.Layer.ColumnSpecs;
        columnSpecsForm.ShowDialog(this);
      }
    }
    finally
    {
      Cursor.Current = Cursors.Default;
    }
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
    this.cbTableService = new System.Windows.Forms.ComboBox();
    this.cbTablename = new System.Windows.Forms.ComboBox();
    this.lblConnectionString = new System.Windows.Forms.Label();
    this.lblTablename = new System.Windows.Forms.Label();
    this.btnColumnSpecs = new DevExpress.XtraEditors.SimpleButton();
    this.SuspendLayout();
    // 
    // cbTableService
    // 
    this.cbTableService.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.cbTableService.FormattingEnabled = true;
    this.cbTableService.Location = new System.Drawing.Point(69, 15);
    this.cbTableService.Name = "cbTableService";
    this.cbTableService.Size = new System.Drawing.Size(292, 21);
    this.cbTableService.TabIndex = 4;
    this.toolTip.SetToolTip(this.cbTableService, "Table service that provides the table");
    this.cbTableService.DropDown += new System.EventHandler(this.cbTableService_DropDown);
    // 
    // cbTablename
    // 
    this.cbTablename.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
    this.cbTablename.FormattingEnabled = true;
    this.cbTablename.Location = new System.Drawing.Point(69, 42);
    this.cbTablename.Name = "cbTablename";
    this.cbTablename.Size = new System.Drawing.Size(292, 21);
    this.cbTablename.TabIndex = 5;
    this.toolTip.SetToolTip(this.cbTablename, "Name of the table");
    this.cbTablename.DropDown += new System.EventHandler(this.cbTablename_DropDown);
    // 
    // lblConnectionString
    // 
    this.lblConnectionString.AutoSize = true;
    this.lblConnectionString.Location = new System.Drawing.Point(3, 18);
    this.lblConnectionString.Name = "lblConnectionString";
    this.lblConnectionString.Size = new System.Drawing.Size(44, 13);
    this.lblConnectionString.TabIndex = 0;
    this.lblConnectionString.Text = "Service:";
    // 
    // lblTablename
    // 
    this.lblTablename.AutoSize = true;
    this.lblTablename.Location = new System.Drawing.Point(3, 44);
    this.lblTablename.Name = "lblTablename";
    this.lblTablename.Size = new System.Drawing.Size(62, 13);
    this.lblTablename.TabIndex = 3;
    this.lblTablename.Text = "Tablename:";
    // 
    // btnColumnSpecs
    // 
    this.btnColumnSpecs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
    this.btnColumnSpecs.Location = new System.Drawing.Point(231, 69);
    this.btnColumnSpecs.Name = "btnColumnSpecs";
    this.btnColumnSpecs.Size = new System.Drawing.Size(130, 23);
    this.btnColumnSpecs.TabIndex = 9;
    this.btnColumnSpecs.Text = "Geometry Column Specs...";
    this.btnColumnSpecs.Click += new System.EventHandler(this.btnColumnSpecs_Click);
    // 
    // TableLayerLoaderPanel
    // 
    this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
    this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
    this.Controls.Add(this.btnColumnSpecs);
    this.Controls.Add(this.cbTablename);
    this.Controls.Add(this.cbTableService);
    this.Controls.Add(this.lblTablename);
    this.Controls.Add(this.lblConnectionString);
    this.Name = "TableLayerLoaderPanel";
    this.Size = new System.Drawing.Size(364, 99);
    this.ResumeLayout(false);
    this.PerformLayout();
  }
}
