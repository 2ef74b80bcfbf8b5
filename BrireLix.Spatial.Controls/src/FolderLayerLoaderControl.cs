/*
 * Edits the folder and file pattern of a layer loader's layer. BindLayer copies the layer's
 * connection string and command text into the two text boxes, and Save writes them back with
 * dimension 0. The connection string goes through the ConnectionString setter, which asks the
 * layer to look the value up as a named connection. When the lookup succeeds, the setter keeps the
 * name aside, shows the resolved text and locks the folder box and its browse button. The getter
 * then returns the name rather than the box text, so a named connection is saved back unchanged.
 */
using System;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;

/// <summary>
/// This control is the user interface for editing the folder and the file
/// pattern for a folder based layer loader.
/// </summary>
internal sealed class FolderLayerLoaderControl : UserControl, ILayerLoaderUI
{
    /// <summary>
    /// The id of the connection to be defined.
    /// </summary>
    private ILayerLoader loader;

    /// <summary>
    /// The actual connection string (if one is provided, we disable the edit control
    /// and use a lookup in the master connections file).
    /// </summary>
    private string realConnectionString = null;
    /// <summary>
    /// Designer container. Dispose releases it together with the tooltip created inside it.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolTip ttControlTips;
    private System.Windows.Forms.Label labConnectionString;
    private System.Windows.Forms.TextBox tbConnectionString;
    private DevExpress.XtraEditors.SimpleButton buSelectFolder;
    private Label labPattern;
    private TextBox tbPattern;
    private SimpleButton buSelectFile;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public FolderLayerLoaderControl(ILayerLoader loader)
    {
        /*
         * Initialise the control.
         */
        InitializeComponent();

        /*
         * Set the connections.
         */
        BindLayer(loader);
    }

    // Interface specification...
    public ILayerLoader GetLayer()
    {
        return loader;
    }

    // Interface specification...
    public void BindLayer(ILayerLoader loader)
    {
        // This is stored first because the ConnectionString setter below uses loader for its
        // lookup. With no loader the lookup is skipped and the value is taken as a plain folder.
        this.loader = loader;

        if (loader == null)
        {
            // We've not configured anything yet...
            tbPattern.Text = string.Empty;
            // Empty input leaves realConnectionString null, so the folder box and browse button
            // end up enabled.
            ConnectionString = string.Empty;
        }
        else
        {
            ConnectionString = this.loader.Layer.ConnectionString;
            CommandText = StringUtils.RemoveUnNeededWhiteSpace(this.loader.Layer.CommandText);
        }
    }

    // Interface specification...
    public bool Save()
    {
        // The pattern is written as typed, without the whitespace pass BindLayer applies on the
        // way in.
        this.loader.Layer.CommandText = tbPattern.Text;
        this.loader.Layer.ConnectionString = this.ConnectionString;
        // Folder layers are always saved with dimension 0, whatever the layer held before.
        this.loader.Layer.Dimension = 0;

        return true;
    }

    // Interface specification...
    public bool Validate()
    {
        return true;
    }

    // Interface specification...
    public string ConnectionString
    {
        get
        {
            // A non-null value means a named connection resolved, and the name, not the resolved
            // string in the box, is what Save writes.
            if (realConnectionString != null)
            {
                return realConnectionString;
            }
            else
            {
                return tbConnectionString.Text;
            }
        }

        set
        {
            string tempId = StringUtils.RemoveUnNeededWhiteSpace(value);

            // If the lookup maps the name to a folder, the name is kept and the box shows that
            // folder. If it returns null, the processed value itself is shown and stays editable.
            string connectionString = (loader != null) ? loader.Layer.LookupConnectionString(tempId) : null;
            if (connectionString != null)
            {
                this.realConnectionString = tempId;
                connectionString = StringUtils.RemoveUnNeededWhiteSpace(connectionString);
            }
            else
            {
                this.realConnectionString = null;
                connectionString = tempId;
            }

            this.tbConnectionString.Text = connectionString;

            // This must follow the assignment of realConnectionString, which decides both enabled
            // states.
            SetSubControlEnabledStates();
        }
    }

    /// <summary>
    /// Enables the connection editing controls when no named connection is in use.
    /// </summary>
    private void SetSubControlEnabledStates()
    {
        tbConnectionString.Enabled = (realConnectionString == null);
        this.buSelectFolder.Enabled = (realConnectionString == null);
    }

    /// <summary>
    /// Lets the user browse for the folder.
    /// </summary>
    private void SelectFolder_Click(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFolder("Select the folder", loader.Layer, tbConnectionString);
    }

    /// <summary>
    /// Lets the user browse for a file in the folder.
    /// </summary>
    private void SelectFile_Click(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFile("Select a file", "All files (*.*)|*.*", loader.Layer, tbPattern, tbConnectionString);
    }

    // Interface specification...
    public bool EditCommandText
    {
        set
        {
            // Only the pattern row is shown or hidden; the folder row stays as it is.
            this.tbPattern.Visible = value;
            this.buSelectFile.Visible = value;
            this.labPattern.Visible = value;
        }
    }

    // Interface specification...
    public string CommandText
    {
        get
        {
            return tbPattern.Text;
        }

        set
        {
            tbPattern.Text = value;
        }
    }

    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }

        base.Dispose(disposing);
    }

    /// <summary>
    /// Designer layout: labelled folder and pattern rows, each with a browse button and tooltip,
    /// and the two click handlers wired up.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.ttControlTips = new System.Windows.Forms.ToolTip(this.components);
        this.buSelectFolder = new DevExpress.XtraEditors.SimpleButton();
        this.buSelectFile = new DevExpress.XtraEditors.SimpleButton();
        this.tbConnectionString = new System.Windows.Forms.TextBox();
        this.tbPattern = new System.Windows.Forms.TextBox();
        this.labConnectionString = new System.Windows.Forms.Label();
        this.labPattern = new System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // buSelectFolder
        // 
        this.buSelectFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.buSelectFolder.Location = new System.Drawing.Point(331, 13);
        this.buSelectFolder.Name = "buSelectFolder";
        this.buSelectFolder.Size = new System.Drawing.Size(27, 23);
        this.buSelectFolder.TabIndex = 2;
        this.buSelectFolder.Text = "...";
        this.ttControlTips.SetToolTip(this.buSelectFolder, "Browse for the folder");
        this.buSelectFolder.Click += new System.EventHandler(this.SelectFolder_Click);
        // 
        // buSelectFile
        // 
        this.buSelectFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.buSelectFile.Location = new System.Drawing.Point(331, 39);
        this.buSelectFile.Name = "buSelectFile";
        this.buSelectFile.Size = new System.Drawing.Size(27, 23);
        this.buSelectFile.TabIndex = 5;
        this.buSelectFile.Text = "...";
        this.ttControlTips.SetToolTip(this.buSelectFile, "Browse for a file in the folder");
        this.buSelectFile.Click += new System.EventHandler(this.SelectFile_Click);
        // 
        // tbConnectionString
        // 
        this.tbConnectionString.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.tbConnectionString.Location = new System.Drawing.Point(126, 15);
        this.tbConnectionString.Name = "tbConnectionString";
        this.tbConnectionString.Size = new System.Drawing.Size(199, 20);
        this.tbConnectionString.TabIndex = 1;
        this.ttControlTips.SetToolTip(this.tbConnectionString, "The folder that holds the layer files");
        // 
        // tbPattern
        // 
        this.tbPattern.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.tbPattern.Location = new System.Drawing.Point(126, 41);
        this.tbPattern.Name = "tbPattern";
        this.tbPattern.Size = new System.Drawing.Size(199, 20);
        this.tbPattern.TabIndex = 4;
        this.ttControlTips.SetToolTip(this.tbPattern, "The file name or wildcard pattern");
        // 
        // labConnectionString
        // 
        this.labConnectionString.AutoSize = true;
        this.labConnectionString.Location = new System.Drawing.Point(3, 18);
        this.labConnectionString.Name = "labConnectionString";
        this.labConnectionString.Size = new System.Drawing.Size(117, 13);
        this.labConnectionString.TabIndex = 0;
        this.labConnectionString.Text = "Folder:";
        // 
        // labPattern
        // 
        this.labPattern.AutoSize = true;
        this.labPattern.Location = new System.Drawing.Point(3, 44);
        this.labPattern.Name = "labPattern";
        this.labPattern.Size = new System.Drawing.Size(99, 13);
        this.labPattern.TabIndex = 3;
        this.labPattern.Text = "File pattern:";
        // 
        // FolderLayerLoaderControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.buSelectFile);
        this.Controls.Add(this.tbPattern);
        this.Controls.Add(this.labPattern);
        this.Controls.Add(this.buSelectFolder);
        this.Controls.Add(this.tbConnectionString);
        this.Controls.Add(this.labConnectionString);
        this.Name = "FolderLayerLoaderControl";
        this.Size = new System.Drawing.Size(364, 79);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
