/*
 * Edits a layer's data file path and a two-part command text (an additional columns file and a
 * style file) through text boxes. SetLayerLoader copies values from the loader's layer into the
 * boxes, and Save writes them back. The ConnectionString setter asks the layer to look up the
 * trimmed text. On a match it keeps the typed key, shows the resolved text, and disables the path
 * box and its browse button. CommandText joins the two boxes with a comma on read and splits them
 * on write. The browse buttons pass the layer and the text boxes to FileBrowseHandler.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;

internal sealed class FileLayerEditor4 : UserControl, ILayerLoaderUI
{
    public FileLayerEditor4(ILayerLoader layerLoader)
    : base()
    {
        InitializeComponent();
        this.SetLayerLoader(layerLoader);
    }

    /// <summary>
    /// Returns whatever SetLayerLoader last stored, which may be null.
    /// </summary>
    public ILayerLoader GetLayerLoader()
    {
        return m_LayerLoader;
    }

    public void SetLayerLoader(ILayerLoader value)
    {
        // Controls must already exist, because both branches write through properties that set
        // text boxes.
        this.m_LayerLoader = value;
        if (this.m_LayerLoader == null)
        {
            this.txtConnectionString.Text = string.Empty;
            // Going through the property also resets substitutedConnectionString to null and
            // re-enables the path box and its browse button.
            this.ConnectionString = string.Empty;
            this.txtMarker.Text = string.Empty;
        }
        else
        {
            // With a loader, the connection string goes through the property setter so that named
            // connections are resolved and the inputs are locked.
            this.ConnectionString = this.m_LayerLoader.Layer.ConnectionString;
            this.CommandText = StringUtils.RemoveUnNeededWhiteSpace(this.m_LayerLoader.Layer.CommandText);
        }
    }

    /// <summary>
    /// Needs a non-null loader, because with none m_LayerLoader.Layer throws a
    /// NullReferenceException; Validate is not called here.
    /// </summary>
    public bool Save()
    {
        // The getter joins both boxes, so the layer stores a single "columns,  style" string.
        m_LayerLoader.Layer.CommandText = this.CommandText;
        m_LayerLoader.Layer.ConnectionString = this.ConnectionString;
        // File layers are always saved as three-dimensional, whatever the file holds.
        m_LayerLoader.Layer.Dimension = 3;
        return true;
    }

    /// <summary>
    /// The new modifier hides Control.Validate, so a caller holding this as a plain Control gets
    /// the base method instead of this one.
    /// </summary>
    public new bool Validate()
    {
        return true;
    }

    public string ConnectionString
    {
        get
        {
            // When a lookup matched, the getter returns the lookup key rather than the resolved
            // text in the box, so Save writes the key back to the layer.
            if (this.substitutedConnectionString != null)
            {
                return this.substitutedConnectionString;
            }
            else
            {
                return this.txtConnectionString.Text;
            }

        }
        set
        {
            string val = StringUtils.RemoveUnNeededWhiteSpace(value);
            string substitute = null;
            // Without a loader no lookup happens, so substitute stays null and the trimmed typed
            // text is both shown and saved.
            if (m_LayerLoader != null)
                substitute = m_LayerLoader.Layer.LookupConnectionString(val);
            if (substitute != null)
            {
                // The unresolved key is kept here, and the box shows the expanded text only for
                // reading.
                this.substitutedConnectionString = val;
                substitute = StringUtils.RemoveUnNeededWhiteSpace(substitute);
            }
            else
            {
                this.substitutedConnectionString = null;
                substitute = val;
            }
            this.txtConnectionString.Text = substitute;
            // Runs on every assignment, including the empty one from SetLayerLoader, so the
            // enabled state always matches substitutedConnectionString.
            SetEnables();
        }
    }

    private void SetEnables()
    {
        // A looked-up connection cannot be edited or browsed, because edits to the resolved text
        // would never be saved.
        this.txtConnectionString.Enabled = (substitutedConnectionString == null);
        this.uxBrowseConn.Enabled = (substitutedConnectionString == null);
    }

    /// <summary>
    /// This handler, like the other two browse handlers, dereferences m_LayerLoader and so needs a
    /// loader to be set.
    /// </summary>
    private void OnBrowseConnStr(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFolder("CSV Files (*.csv)|*.csv", this.m_LayerLoader.Layer, this.txtConnectionString);
    }

    private void OnBrowseCommandText(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFile("CSV Files (*.csv)|*.csv", "Vector Files (*.shp;*.tab;*.wfs)|*.shp;*.tab;*.wfs", this.m_LayerLoader.Layer, this.txtCommandText, this.txtConnectionString);
    }

    private void OnBrowseMarkerCommandText(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFile("Marker Files (*.ksm)|*.ksm;All Files (*.*)|*.*", "Style Files (*.sty)|*.sty|All Files (*.*)|*.*", this.m_LayerLoader.Layer, this.txtMarker, this.txtConnectionString);
    }

    /// <summary>
    /// Only the additional-columns row is hidden; the style row stays visible, and CommandText
    /// still includes txtMarker.
    /// </summary>
    public bool EditCommandText
    {
        set
        {
            this.txtCommandText.Visible = value;
            this.uxBrowseCommandText.Visible = value;
            this.lblCommandText.Visible = value;
        }
    }

    public string CommandText
    {
        // With both boxes empty this still returns ",  ", so Save never writes an empty command
        // text.
        get
        {
            // The ',' separator here must match the Split in the setter, or the two paths would
            // not round-trip.
            return this.txtCommandText.Text + ",  " + this.txtMarker.Text;
        }

        // For example "cols.csv,style.sty,extra" puts "cols.csv" in the first box and "style.sty"
        // in the marker box, while a value with no comma leaves the marker box empty.
        set
        {
            // Only the first two comma-separated parts are used, so any later part is dropped.
            var commands = StringUtils.RemoveUnNeededWhiteSpace(value).Split(',');
            if (commands != null && commands.Length >= 1)
            {
                this.txtCommandText.Text = commands[0];
            }
            else
            {
                this.txtCommandText.Text = string.Empty;
            }
            if (commands != null && commands.Length > 1)
            {
                this.txtMarker.Text = commands[1];
            }
            else
            {
                this.txtMarker.Text = string.Empty;
            }
        }
    }

    /// <summary>
    /// The tooltip was created inside m_Components, so disposing the container releases it;
    /// base.Dispose handles the child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && m_Components != null)
        {
            m_Components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// Each browse button reaches its handler only through the Click wiring done here.
    /// </summary>
    private void InitializeComponent()
    {
        m_Components = new System.ComponentModel.Container();
        m_ToolTip = new ToolTip(m_Components);
        this.uxBrowseConn = new DevExpress.XtraEditors.SimpleButton();
        this.uxBrowseCommandText = new DevExpress.XtraEditors.SimpleButton();
        this.txtConnectionString = new TextBox();
        this.txtCommandText = new TextBox();
        this.uxBrowseMarker = new DevExpress.XtraEditors.SimpleButton();
        this.txtMarker = new TextBox();
        this.lblConnectionString = new Label();
        this.lblCommandText = new Label();
        this.lblMarker = new Label();
        this.SuspendLayout();
        // 
        // uxBrowseConn
        // 
        this.uxBrowseConn.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        ((System.Windows.Forms.Control)this.uxBrowseConn).Location = new Point(331, 13);
        ((System.Windows.Forms.Control)this.uxBrowseConn).Name = "btnEtc1";
        ((System.Windows.Forms.Control)this.uxBrowseConn).Size = new Size(27, 23);
        ((System.Windows.Forms.Control)this.uxBrowseConn).TabIndex = 2;
        ((System.Windows.Forms.Control)this.uxBrowseConn).Text = "...";
        m_ToolTip.SetToolTip(uxBrowseConn, "Browse for data file");
        ((System.Windows.Forms.Control)this.uxBrowseConn).Click += new System.EventHandler(OnBrowseConnStr);
        // 
        // uxBrowseCommandText
        // 
        this.uxBrowseCommandText.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        ((System.Windows.Forms.Control)this.uxBrowseCommandText).Location = new Point(331, 39);
        ((System.Windows.Forms.Control)this.uxBrowseCommandText).Name = "btnEtc3";
        ((System.Windows.Forms.Control)this.uxBrowseCommandText).Size = new Size(27, 23);
        ((System.Windows.Forms.Control)this.uxBrowseCommandText).TabIndex = 5;
        ((System.Windows.Forms.Control)this.uxBrowseCommandText).Text = "...";
        m_ToolTip.SetToolTip(uxBrowseCommandText, "Browse for file to use as additional columns");
        ((System.Windows.Forms.Control)this.uxBrowseCommandText).Click += new System.EventHandler(OnBrowseCommandText);
        // 
        // txtConnectionString
        // 
        this.txtConnectionString.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.txtConnectionString.Location = new Point(142, 15);
        this.txtConnectionString.Name = "txtConnStr";
        this.txtConnectionString.Size = new Size(183, 20);
        this.txtConnectionString.TabIndex = 1;
        this.m_ToolTip.SetToolTip(this.txtConnectionString, "The path and file name of the data file");
        // 
        // txtCommandText
        // 
        this.txtCommandText.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.txtCommandText.Location = new Point(142, 41);
        this.txtCommandText.Name = "txtCommand";
        this.txtCommandText.Size = new Size(183, 20);
        this.txtCommandText.TabIndex = 4;
        this.m_ToolTip.SetToolTip(this.txtCommandText, "The path and file name of the additional column file");
        // 
        // uxBrowseMarker
        // 
        this.uxBrowseMarker.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        ((System.Windows.Forms.Control)this.uxBrowseMarker).Location = new Point(331, 65);
        ((System.Windows.Forms.Control)this.uxBrowseMarker).Name = "btnEtc2";
        ((System.Windows.Forms.Control)this.uxBrowseMarker).Size = new Size(27, 23);
        ((System.Windows.Forms.Control)this.uxBrowseMarker).TabIndex = 8;
        ((System.Windows.Forms.Control)this.uxBrowseMarker).Text = "...";
        m_ToolTip.SetToolTip(uxBrowseMarker, "Browse for style file to assign to objects");
        ((System.Windows.Forms.Control)this.uxBrowseMarker).Click += new System.EventHandler(OnBrowseMarkerCommandText);
        // 
        // txtMarker
        // 
        this.txtMarker.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.txtMarker.Location = new Point(142, 67);
        this.txtMarker.Name = "txtMarker";
        this.txtMarker.Size = new Size(183, 20);
        this.txtMarker.TabIndex = 7;
        this.m_ToolTip.SetToolTip(this.txtMarker, "The path and file name of the style declaration");
        // 
        // lblConnectionString
        // 
        this.lblConnectionString.AutoSize = true;
        this.lblConnectionString.Location = new Point(3, 18);
        this.lblConnectionString.Name = "lblConnStr";
        this.lblConnectionString.Size = new Size(63, 13);
        this.lblConnectionString.TabIndex = 0;
        this.lblConnectionString.Text = "Data file:";
        // 
        // lblCommandText
        // 
        this.lblCommandText.AutoSize = true;
        this.lblCommandText.Location = new Point(3, 44);
        this.lblCommandText.Name = "lblCommand";
        this.lblCommandText.Size = new Size(109, 13);
        this.lblCommandText.TabIndex = 3;
        this.lblCommandText.Text = "Additional Columns:";
        // 
        // lblMarker
        // 
        this.lblMarker.AutoSize = true;
        this.lblMarker.Location = new Point(3, 70);
        this.lblMarker.Name = "lblMarker";
        this.lblMarker.Size = new Size(98, 13);
        this.lblMarker.TabIndex = 6;
        this.lblMarker.Text = "Style Definition:";
        // 
        // FileLayerEditor4
        // 
        this.AutoScaleDimensions = new SizeF(6F, 13F);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.uxBrowseMarker);
        this.Controls.Add(this.txtMarker);
        this.Controls.Add(this.lblMarker);
        this.Controls.Add(this.uxBrowseCommandText);
        this.Controls.Add(this.txtCommandText);
        this.Controls.Add(this.lblCommandText);
        this.Controls.Add(this.uxBrowseConn);
        this.Controls.Add(this.txtConnectionString);
        this.Controls.Add(this.lblConnectionString);
        this.Name = "CSVLayerLoaderUI";
        this.Size = new Size(364, 98);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    private ILayerLoader m_LayerLoader;
    /// <summary>
    /// Null means the path box holds the value to save; otherwise this holds the key that
    /// LookupConnectionString resolved.
    /// </summary>
    private string substitutedConnectionString;
    private System.ComponentModel.IContainer m_Components;
    private ToolTip m_ToolTip;
    private DevExpress.XtraEditors.SimpleButton uxBrowseConn;
    private DevExpress.XtraEditors.SimpleButton uxBrowseCommandText;
    private TextBox txtConnectionString;
    private TextBox txtCommandText;
    private DevExpress.XtraEditors.SimpleButton uxBrowseMarker;
    private TextBox txtMarker;
    private Label lblConnectionString;
    private Label lblCommandText;
    private Label lblMarker;
}
