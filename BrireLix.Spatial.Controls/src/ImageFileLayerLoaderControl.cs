/*
 * Edits an image file layer: a folder, a file name or pattern, and an optional band list, and
 * previews the matching images in a read-only grid. The layer's command text packs the pattern and
 * bands into one comma separated string. The CommandText property splits that string into the two
 * boxes and joins it back. The connection string uses a named-connection lookup that locks the
 * folder box when the name resolves. Save writes only when the command text or connection string
 * differs, then sets dimension 2 and reinitialises the loader. Validate checks the band list.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DevExpress.Utils.Menu;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;

/// <summary>
/// This control is the user interface for editing the command text for
/// the internal image file layer loader.
/// </summary>
internal sealed partial class ImageFileLayerLoaderControl : UserControl, ILayerLoaderUI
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
    /// The data from the last preview.
    /// </summary>
    private ImageFileLayerLoader.InfoRecord[] previewData = null;
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolTip ttControlTips;
    private System.Windows.Forms.Label labConnectionString;
    private System.Windows.Forms.TextBox tbConnectionString;

    private DevExpress.XtraEditors.SimpleButton buSelectFolder;
    private Label labPattern;
    private TextBox tbPattern;
    private SimpleButton buSelectFile;
    private Label labDimensions;
    private TextBox tbDimension;
    /// <summary>
    /// The grid shows previewData, and its view gridInfoView supplies the row menu.
    /// </summary>
    private DevExpress.XtraGrid.GridControl gridInfoTable;
    private DevExpress.XtraGrid.Views.Grid.GridView gridInfoView;
    private DevExpress.XtraEditors.SimpleButton buPreview;

    /// <summary>
    /// Default constructor.
    /// </summary>
    public ImageFileLayerLoaderControl(ILayerLoader loader)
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
        // This is stored before ConnectionString is set, because that setter needs loader for the
        // named-connection lookup.
        this.loader = loader;

        if (loader == null)
        {
            // We've not configured anything yet...
            tbPattern.Text = string.Empty;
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
        // The comparison ignores case, so a change only in letter case counts as no change:
        // nothing is written and InitSettings is skipped.
        if (string.Compare(this.loader.Layer.CommandText, this.CommandText, true) != 0 ||
            string.Compare(this.loader.Layer.ConnectionString, this.ConnectionString, true) != 0)
        {
            this.loader.Layer.CommandText = this.CommandText;
            this.loader.Layer.ConnectionString = this.ConnectionString;
            // Image layers always get dimension 2 when changes are saved.
            this.loader.Layer.Dimension = 2;

            (this.loader as ImageFileLayerLoader).InitSettings();
        }

        return true;
    }

    // Interface specification...
    public bool Validate()
    {
        // Bands may be separated by spaces, commas or both, and empty entries are dropped, so "3,
        // 2, 1" gives three items.
        string[] items = this.tbDimension.Text.Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

        foreach (string item in items)
        {
            int result;
            // Any entry that is not a whole number, such as "1.5" or "r", fails here, and its
            // message is the only one shown.
            if (!int.TryParse(item, out result))
            {
                System.Windows.Forms.MessageBox.Show("Image Dimensions must be positive integers");
                this.tbDimension.Focus();
                return false;
            }

            if (result < 1)
            {
                System.Windows.Forms.MessageBox.Show("Image Dimensions cannot not be zero");
                this.tbDimension.Focus();
                return false;
            }
        }

        // The allowed band counts are 0, 1, 3 or 4. For example "1,2" is rejected, while an empty
        // box passes.
        if (items.Length == 2 || items.Length > 4)
        {
            System.Windows.Forms.MessageBox.Show("Invalid number of bands");
            this.tbDimension.Focus();
            return false;
        }

        return true;
    }

    // Interface specification...
    public string ConnectionString
    {
        get
        {
            // The named connection is returned in place of the resolved text shown in the box, so
            // Save keeps the name.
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

            // If the lookup resolves, the box shows the resolved string and is locked. Otherwise
            // the processed value is shown and stays editable.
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
    /// Lets the user browse for the folder holding the images.
    /// </summary>
    private void SelectFolder_Click(object sender, EventArgs e)
    {
        // Without a bound loader there is no layer to pass to the browse helper, so the click does
        // nothing.
        if (loader == null)
        {
            return;
        }

        FileBrowseHandler.BrowseFolder("Select Folder", loader.Layer, tbConnectionString);
    }

    /// <summary>
    /// Lets the user browse for the image file.
    /// </summary>
    private void buSelectFile_Click(object sender, EventArgs e)
    {
        if (loader == null)
        {
            return;
        }

        // The filter joins ImageFilePatterns twice with Aggregate, which throws if that collection
        // is empty because no seed is given.
        FileBrowseHandler.BrowseFile("Select the image file",
            "Image files (" + ImageFileLayerLoader.ImageFilePatterns.Aggregate(JoinPatternFilter) + ")" + ImageFileLayerLoader.ImageFilePatterns.Aggregate(JoinPatternDescription),
            loader.Layer, tbPattern, tbConnectionString);
    }

    // Interface specification...
    public bool EditCommandText
    {
        set
        {
            this.tbPattern.Visible = value;
            this.buSelectFile.Visible = value;
            this.labPattern.Visible = value;
            // The band row is hidden together with the pattern row.
            this.tbDimension.Visible = value;
            this.labDimensions.Visible = value;
        }
    }

    /// <summary>
    /// Returns the image dimensions as a comma separated list.
    /// </summary>
    private string ExtractDimensionString()
    {
        // This uses the same splitting as Validate, so "3 2  1" becomes "3,2,1".
        string[] items = this.tbDimension.Text.Trim().Split(new char[] { ' ', ',' }, StringSplitOptions.RemoveEmptyEntries);

        StringBuilder sb = new StringBuilder();

        foreach (string item in items)
        {
            if (sb.Length > 0)
            {
                sb.Append(',');
            }

            sb.Append(item);
        }

        return sb.ToString();
    }

    // Interface specification...
    public string CommandText
    {
        get
        {
            // Pattern "*.tif" with bands "3 2 1" gives "*.tif,3,2,1". With no bands, only the
            // pattern is returned.
            string dimension = ExtractDimensionString();

            if (dimension.Length > 0)
            {
                return tbPattern.Text + "," + dimension;
            }
            else
            {
                return tbPattern.Text;
            }
        }

        set
        {
            tbPattern.Text = string.Empty;
            tbDimension.Text = string.Empty;

            // The first comma splits the pattern from the bands. "*.tif,3,2,1" puts "*.tif" in the
            // pattern box and "3,2,1" in the band box, while a value with no comma fills only the
            // pattern box.
            string[] parts = value.Split(',');
            if (parts.Length > 0)
            {
                tbPattern.Text = parts[0];
            }

            StringBuilder sb = new StringBuilder();
            for (int i = 1; i < parts.Length; i++)
            {
                if (sb.Length > 0)
                {
                    sb.Append(',');
                }

                sb.Append(parts[i]);
            }

            tbDimension.Text = sb.ToString();
        }
    }

    /// <summary>
    /// Reads the image information for the selected files into the grid.
    /// </summary>
    private void Preview_Click(object sender, EventArgs e)
    {
        try
        {
            using (WaitCursor wc = new WaitCursor(null))
            {
                // This uses the box text, so with a named connection the path is built from the
                // resolved folder shown, not from the name.
                string pathName = Path.Combine(this.tbConnectionString.Text, tbPattern.Text);

                // Because the grid is cleared first, a throwing FromPath leaves it empty.
                // previewData still keeps the old records in that case.
                this.gridInfoTable.DataSource = null;

                // ToArray takes a snapshot, so data source indices from the grid index straight
                // into previewData.
                this.previewData = ImageFileLayerLoader.InfoRecord.FromPath(pathName).ToArray();

                this.gridInfoTable.DataSource = this.previewData;
            }
        }
        catch (Exception x)
        {
            // Any failure while reading the images ends here, after the using block has disposed
            // the wait cursor.
            MessageBox.Show("There was a problem accessing the file.  Error message: " + x.Message);
        }
    }

    /// <summary>
    /// Adds the browse item to the row menu of the preview grid.
    /// </summary>
    private void gridInfoView_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
    {
        // Only row menus get the item, and only once a preview has produced data.
        if (e.MenuType == GridMenuType.Row && this.previewData != null)
        {
            // Maps the row handle to its data source index, so sorting and filtering do not
            // change the record.
            var row = this.previewData[this.gridInfoView.GetDataSourceRowIndex(e.HitInfo.RowHandle)];

            DXMenuItem mi = new DXMenuItem("Browse to this layer");
            mi.Tag = row.Path;
            mi.Click += new EventHandler(delegate (object sender2, EventArgs e2)
            {
                // The handler captures the record itself, so the item still refers to the right
                // record if the grid is re-sorted before the click.
                BrowseToRecord(row);
            });

            ((DXSubMenuItem)e.Menu).Items.Add(mi);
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
    /// Designer layout: folder, pattern and band rows, the Preview button and the read-only grid
    /// with its row menu handler. BeginInit and EndInit bracket the grid setup, and the band
    /// tooltip text comes from the resource file.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImageFileLayerLoaderControl));
        this.ttControlTips = new System.Windows.Forms.ToolTip(this.components);
        this.buSelectFolder = new DevExpress.XtraEditors.SimpleButton();
        this.buSelectFile = new DevExpress.XtraEditors.SimpleButton();
        this.tbConnectionString = new System.Windows.Forms.TextBox();
        this.tbPattern = new System.Windows.Forms.TextBox();
        this.tbDimension = new System.Windows.Forms.TextBox();
        this.buPreview = new DevExpress.XtraEditors.SimpleButton();
        this.labConnectionString = new System.Windows.Forms.Label();
        this.labPattern = new System.Windows.Forms.Label();
        this.labDimensions = new System.Windows.Forms.Label();
        this.gridInfoTable = new DevExpress.XtraGrid.GridControl();
        this.gridInfoView = new DevExpress.XtraGrid.Views.Grid.GridView();
        ((System.ComponentModel.ISupportInitialize)(this.gridInfoTable)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridInfoView)).BeginInit();
        this.SuspendLayout();
        // 
        // buSelectFolder
        // 
        this.buSelectFolder.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.buSelectFolder.Location = new System.Drawing.Point(319, 13);
        this.buSelectFolder.Name = "buSelectFolder";
        this.buSelectFolder.Size = new System.Drawing.Size(27, 23);
        this.buSelectFolder.TabIndex = 2;
        this.buSelectFolder.Text = "...";
        this.ttControlTips.SetToolTip(this.buSelectFolder, "Browse for the folder holding the images");
        this.buSelectFolder.Click += new System.EventHandler(this.SelectFolder_Click);
        // 
        // buSelectFile
        // 
        this.buSelectFile.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
        this.buSelectFile.Location = new System.Drawing.Point(319, 39);
        this.buSelectFile.Name = "buSelectFile";
        this.buSelectFile.Size = new System.Drawing.Size(27, 23);
        this.buSelectFile.TabIndex = 5;
        this.buSelectFile.Text = "...";
        this.ttControlTips.SetToolTip(this.buSelectFile, "Browse for the image file");
        this.buSelectFile.Click += new System.EventHandler(this.buSelectFile_Click);
        // 
        // tbConnectionString
        // 
        this.tbConnectionString.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.tbConnectionString.Location = new System.Drawing.Point(128, 15);
        this.tbConnectionString.Name = "tbConnectionString";
        this.tbConnectionString.Size = new System.Drawing.Size(185, 20);
        this.tbConnectionString.TabIndex = 1;
        this.ttControlTips.SetToolTip(this.tbConnectionString, "The folder that holds the image files");
        // 
        // tbPattern
        // 
        this.tbPattern.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.tbPattern.Location = new System.Drawing.Point(128, 41);
        this.tbPattern.Name = "tbPattern";
        this.tbPattern.Size = new System.Drawing.Size(185, 20);
        this.tbPattern.TabIndex = 4;
        this.ttControlTips.SetToolTip(this.tbPattern, "The image file name or wildcard pattern");
        // 
        // tbDimension
        // 
        this.tbDimension.Location = new System.Drawing.Point(128, 70);
        this.tbDimension.Name = "tbDimension";
        this.tbDimension.Size = new System.Drawing.Size(119, 20);
        this.tbDimension.TabIndex = 7;
        this.ttControlTips.SetToolTip(this.tbDimension, resources.GetString("tbDimension.ToolTip"));
        // 
        // buPreview
        // 
        this.buPreview.Location = new System.Drawing.Point(6, 96);
        this.buPreview.Name = "buPreview";
        this.buPreview.Size = new System.Drawing.Size(147, 23);
        this.buPreview.TabIndex = 9;
        this.buPreview.Text = "Preview";
        this.ttControlTips.SetToolTip(this.buPreview, "Show the details of the matching image files");
        this.buPreview.Click += new System.EventHandler(this.Preview_Click);
        // 
        // labConnectionString
        // 
        this.labConnectionString.AutoSize = true;
        this.labConnectionString.Location = new System.Drawing.Point(3, 18);
        this.labConnectionString.Name = "labConnectionString";
        this.labConnectionString.Size = new System.Drawing.Size(117, 13);
        this.labConnectionString.TabIndex = 0;
        this.labConnectionString.Text = "Image folder:";
        // 
        // labPattern
        // 
        this.labPattern.AutoSize = true;
        this.labPattern.Location = new System.Drawing.Point(3, 44);
        this.labPattern.Name = "labPattern";
        this.labPattern.Size = new System.Drawing.Size(92, 13);
        this.labPattern.TabIndex = 3;
        this.labPattern.Text = "Image file:";
        // 
        // labDimensions
        // 
        this.labDimensions.AutoSize = true;
        this.labDimensions.Location = new System.Drawing.Point(3, 73);
        this.labDimensions.Name = "labDimensions";
        this.labDimensions.Size = new System.Drawing.Size(40, 13);
        this.labDimensions.TabIndex = 6;
        this.labDimensions.Text = "Bands:";
        // 
        // gridInfoTable
        // 
        this.gridInfoTable.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
        this.gridInfoTable.Location = new System.Drawing.Point(6, 125);
        this.gridInfoTable.MainView = this.gridInfoView;
        this.gridInfoTable.Name = "gridInfoTable";
        this.gridInfoTable.Size = new System.Drawing.Size(340, 183);
        this.gridInfoTable.TabIndex = 8;
        this.gridInfoTable.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { this.gridInfoView });
        // 
        // gridInfoView
        // 
        this.gridInfoView.GridControl = this.gridInfoTable;
        this.gridInfoView.Name = "gridInfoView";
        this.gridInfoView.OptionsBehavior.Editable = false;
        this.gridInfoView.OptionsBehavior.ReadOnly = true;
        this.gridInfoView.OptionsView.ShowGroupPanel = false;
        this.gridInfoView.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridInfoView_PopupMenuShowing);
        // 
        // ImageFileLayerLoaderControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.buPreview);
        this.Controls.Add(this.gridInfoTable);
        this.Controls.Add(this.tbDimension);
        this.Controls.Add(this.labDimensions);
        this.Controls.Add(this.buSelectFile);
        this.Controls.Add(this.tbPattern);
        this.Controls.Add(this.labPattern);
        this.Controls.Add(this.buSelectFolder);
        this.Controls.Add(this.tbConnectionString);
        this.Controls.Add(this.labConnectionString);
        this.Name = "ImageFileLayerLoaderControl";
        this.Size = new System.Drawing.Size(352, 311);
        ((System.ComponentModel.ISupportInitialize)(this.gridInfoTable)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.gridInfoView)).EndInit();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
