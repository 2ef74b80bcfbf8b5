/*
 * Edits a comma-delimited layer's folder, file name and columns, and writes the folder and command
 * text back to the layer. SetLayerLoader fills the boxes through the ConnectionString and
 * CommandText setters, and Save reads them back through the getters, so each setter and getter
 * must stay inverse to one another. The ConnectionString setter may swap in a stored connection,
 * keep its key in _signature and lock the folder controls. The column chooser lists field names
 * from the file opened with SVUFile. Two further buttons open a protection flyout and a
 * column-spec dialog on the layer.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;

/// <summary>
/// Panel for a comma-delimited layer: folder, file name and the columns that give each record's
/// position, joined into the layer's command text on save.
/// </summary>
internal sealed class SvuLayerLoaderPanel : UserControl, ILayerLoaderUI
{
    #region Construction

    /// <summary>
    /// The controls must exist before SetLayerLoader fills them, hence the order of these calls.
    /// </summary>
    public SvuLayerLoaderPanel(ILayerLoader layerLoader)
    {
        InitializeComponent();
        SetLayerLoader(layerLoader);
    }

    #endregion

    #region Layer

    private BrireLix.Spatial.VU.ILayerLoader _layerLoader;
    /// <summary>
    /// Null unless the last ConnectionString value matched a stored connection, in which case it
    /// holds that normalised key.
    /// </summary>
    private string _signature;
    public ILayerLoader GetLayerLoader()
    {
        return _layerLoader;
    }


    public void SetLayerLoader(BrireLix.Spatial.VU.ILayerLoader value)
    {
        _layerLoader = value;
        if (_layerLoader == null)
        {
            textBoxFilename.Text = string.Empty;
            textBoxSpatialColumns.Text = string.Empty;
            // ConnectionString is set last because its setter reads _layerLoader, which is already
            // null here, so no lookup is made.
            ConnectionString = string.Empty;
        }
        else
        {
            // Setting ConnectionString before CommandText lets the stored-connection lookup run
            // against the new layer first.
            ConnectionString = _layerLoader.Layer.ConnectionString;
            // Passed as stored, because this panel's CommandText setter normalises whitespace
            // itself.
            CommandText = _layerLoader.Layer.CommandText;
        }
    }

    /// <summary>
    /// Assumes a layer loader is set; with none, _layerLoader.Layer throws. Always reports success.
    /// </summary>
    public bool Save()
    {
        // Example: file name roads.csv with a non-blank columns box is joined by the getter into
        // one command text with the separator between them. With a stored connection, the key
        // rather than the box text goes to ConnectionString.
        _layerLoader.Layer.CommandText = CommandText;
        _layerLoader.Layer.ConnectionString = ConnectionString;

        return true;
    }

    /// <summary>
    /// No checks are made, so every state passes.
    /// </summary>
    public bool Validate()
    {
        return true;
    }

    #endregion



    #region User interface properties

    /// <summary>
    /// Writing textBoxConnectionString.Text directly skips the lookup and leaves _signature as it
    /// was. Only assignments through this setter refresh it.
    /// </summary>
    public string ConnectionString
    {
        get
        {
            // A non-null _signature means the layer holds a stored connection under this key; the
            // key is returned instead of the resolved text shown in the box.
            if (_signature != null)
            {
                return _signature;
            }
            return textBoxConnectionString.Text;
        }
        set
        {
            // A stored connection is looked up by its whitespace-normalised form, so the key kept
            // in _signature is that normalised text too.
            string cs = StringUtils.RemoveUnNeededWhiteSpace(value);

            // Check the stored connections
            string pcs = _layerLoader != null ? _layerLoader.Layer.LookupConnectionString(cs) : null;
            // Save
            if (pcs != null)
            {
                // The box then shows the resolved connection, but the stored key is what Save
                // writes back, so the resolved text is never written into the layer.
                _signature = cs;
                // The resolved text is normalised as well before it goes into the box.
                pcs = StringUtils.RemoveUnNeededWhiteSpace(pcs);
            }
            else
            {
                _signature = null;
                // No match, or no layer set: the normalised input is shown as given and _signature
                // stays cleared.
                pcs = cs;
            }
            textBoxConnectionString.Text = pcs;
            Update_textBoxConnectionString();
        }
    }

    private void Update_textBoxConnectionString()
    {
        // While a stored connection is in use, the folder box and browse button are disabled;
        // edits there would be ignored because the getter returns _signature.
        textBoxConnectionString.Enabled = _signature == null;
        buttonBrowseSVUFolder.Enabled = _signature == null;
    }

    /// <summary>
    /// Write-only. It shows or hides the file-name, column and options controls as a group. The
    /// folder row and the protection and column-spec buttons are not affected.
    /// </summary>
    public bool EditCommandText
    {
        set
        {
            textBoxSpatialColumns.Visible = value;
            textBoxFilename.Visible = value;
            buttonBrowseFile.Visible = value;
            buttonChooseColumns.Visible = value;
            buttonOptions.Visible = value;
            labelSpatialColumns.Visible = value;
            labelFilename.Visible = value;
        }
    }

    public string CommandText
    {
        get
        {
            string text = textBoxFilename.Text;
            // The columns part is only appended when it has non-blank text, so a file with no
            // columns round-trips as the bare file name.
            if (textBoxSpatialColumns.Text.Trim() != string.Empty)
            {
                text = text + StringTable.alp(-136122033) + textBoxSpatialColumns.Text;
            }
            return text;
        }
        set
        {
            // Normalising first means both boxes receive whitespace-normalised text.
            string text = StringUtils.RemoveUnNeededWhiteSpace(value);
            textBoxFilename.Text = string.Empty;
            textBoxSpatialColumns.Text = string.Empty;
            // Splits at the first separator only; everything after it stays in the columns box,
            // including any further separators.
            int index = text.IndexOfAny(StringTable.alp(-136159746).ToCharArray());
            // Example: with the first separator at index 8, characters 0 to 7 become the file name
            // and the columns text begins at index 9. The separator itself is not kept.
            if (index >= 0)
            {
                textBoxFilename.Text = text.Substring(0, index);
                textBoxSpatialColumns.Text = text.Substring(index + 1);
            }
            else
            {
                textBoxFilename.Text = text;
                textBoxSpatialColumns.Text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Uses the box text rather than ConnectionString, so with a stored connection the resolved
    /// path is used, not the key.
    /// </summary>
    private string GetFullFilePath()
    {
        return _layerLoader.Layer.GetFullFilePath(textBoxConnectionString.Text, textBoxFilename.Text);
    }

    #endregion

    #region Event handlers

    /// <summary>
    /// Assumes a layer loader is set, since _layerLoader.Layer is read.
    /// </summary>
    private void buttonBrowseSVUFolder_Click(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFolder("Locate folder containing Comma Delimted files", _layerLoader.Layer, textBoxConnectionString);
    }

    private void buttonBrowseFile_Click(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFile(StringTable.alp(-136178085), StringTable.alp(-136178051), _layerLoader.Layer, textBoxFilename, textBoxConnectionString);
    }

    /// <summary>
    /// Unlike the dBase panel, the file at the full path is opened as named, with no change of
    /// extension. The columns box is rewritten only when the dialog returns OK.
    /// </summary>
    private void buttonChooseColumns_Click(object sender, EventArgs e)
    {
        List<string> columns = new List<string>();
        SVUFile f = null;
        try
        {
            f = new SVUFile();
            f.OpenRead(GetFullFilePath());
            foreach (SVUFile.Field field in f.Fields)
            {
                columns.Add(field.Name);
            }
            // f is cleared after a normal close so the finally block does not close it a second
            // time.
            f.Close(true);
            f = null;
        }
        catch (Exception x)
        {
            // On failure the dialog is not shown and the current column list is left as it was.
            MessageBox.Show($"Failed to open file. {x.Message}");
            return;
        }
        finally
        {
            if (f != null)
            {
                f.Close(true);
            }
        }

        frmChooseColumns dialog = new frmChooseColumns();
        dialog.PossibleColumns = columns;
        // Splitting drops empty entries, so a doubled or trailing separator adds no blank name to
        // the preselected list.
        string[] selected = textBoxSpatialColumns.Text.Split(StringTable.alp(-136159773).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        dialog.SelectedColumns = new List<string>(selected);
        // Cancelling leaves the existing columns text untouched.
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
            // The box is rebuilt from the dialog's list, in its order, with the separator placed
            // only between names.
            textBoxSpatialColumns.Clear();
            foreach (string column in dialog.SelectedColumns)
            {
                if (textBoxSpatialColumns.Text.Length > 0)
                {
                    textBoxSpatialColumns.Text += StringTable.alp(-136159753);
                }
                textBoxSpatialColumns.Text += column;
            }
        }
        // Reached after either dialog result.
        dialog.Dispose();
    }

    /// <summary>
    /// Assumes a layer loader is set. The flyout belongs to buttonProtection, its OwnerControl set
    /// in InitializeComponent.
    /// </summary>
    private void buttonProtection_Click(object sender, EventArgs e)
    {
        // The flyout editor is loaded from the layer each time it opens; nothing in this panel
        // writes it back.
        fileProtection.Protection = _layerLoader.Layer.Protection;
        flyoutPanelProtection.ShowBeakForm();
    }

    /// <summary>
    /// The dialog is given the layer's field names, the engine's layer set and the layer's current
    /// ColumnSpecs. Its result is not read here, and nothing is copied back afterwards.
    /// </summary>
    private void buttonColumnSpecs_Click(object sender, EventArgs e)
    {
        try
        {
            frmGeoColumnSpecs form = new frmGeoColumnSpecs();
            form.SetAllowedColumns(new DataSourceComputedValue(_layerLoader.Layer).FieldNames(true, false, false, false));
            form.SetLayers(_layerLoader.Layer.Engine.LayerSet);
            form.ColumnSpecs = _layerLoader.Layer.ColumnSpecs;
            form.ShowDialog(this);
            form.Dispose();
        }
        finally
        {
            // Resets the cursor even if building or showing the dialog throws.
            Cursor.Current = Cursors.Default;
        }
    }

    #endregion

    #region Component Designer generated code

    private System.ComponentModel.IContainer components;
    private ToolTip toolTip;
    private Label labelConnectionString;
    private TextBox textBoxConnectionString;
    private SimpleButton buttonBrowseSVUFolder;
    private Label labelFilename;
    private TextBox textBoxFilename;
    private SimpleButton buttonBrowseFile;
    private Label labelSpatialColumns;
    private TextBox textBoxSpatialColumns;
    private SimpleButton buttonChooseColumns;
    private SimpleButton buttonOptions;
    private FlyoutPanel flyoutPanelProtection;
    private FlyoutPanelControl flyoutPanelControlProtection;
    private ucFileProtection fileProtection;
    private SimpleButton buttonProtection;
    private SimpleButton buttonColumnSpecs;

    /// <summary>
    /// The components container owns the tooltip. The base call then disposes the control itself.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    /// <summary>
    /// The flyout and its inner control are set up between BeginInit and EndInit with layout
    /// suspended. fileProtection starts unprotected, with empty attribution and machine lock and an
    /// expiry at the end of the DateTime range. Every button except buttonOptions is wired to a
    /// handler here.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.toolTip = new ToolTip(this.components);
        this.buttonBrowseSVUFolder = new SimpleButton();
        this.buttonBrowseFile = new SimpleButton();
        this.textBoxSpatialColumns = new TextBox();
        this.buttonChooseColumns = new SimpleButton();
        this.buttonOptions = new SimpleButton();
        this.textBoxConnectionString = new TextBox();
        this.textBoxFilename = new TextBox();
        this.labelConnectionString = new Label();
        this.labelFilename = new Label();
        this.labelSpatialColumns = new Label();
        this.flyoutPanelProtection = new FlyoutPanel();
        this.flyoutPanelControlProtection = new FlyoutPanelControl();
        this.fileProtection = new ucFileProtection();
        this.buttonProtection = new SimpleButton();
        this.buttonColumnSpecs = new SimpleButton();
        ((System.ComponentModel.ISupportInitialize)this.flyoutPanelProtection).BeginInit();
        this.flyoutPanelProtection.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)this.flyoutPanelControlProtection).BeginInit();
        this.flyoutPanelControlProtection.SuspendLayout();
        this.SuspendLayout();
        //
        // buttonBrowseSVUFolder
        //
        this.buttonBrowseSVUFolder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.buttonBrowseSVUFolder.Location = new System.Drawing.Point(397, 13);
        this.buttonBrowseSVUFolder.Name = StringTable.alp(-136162302);
        this.buttonBrowseSVUFolder.Size = new System.Drawing.Size(27, 23);
        this.buttonBrowseSVUFolder.TabIndex = 2;
        this.buttonBrowseSVUFolder.Text = StringTable.alp(-136162280);
        this.toolTip.SetToolTip(this.buttonBrowseSVUFolder, StringTable.alp(-136162849));
        this.buttonBrowseSVUFolder.Click += new EventHandler(this.buttonBrowseSVUFolder_Click);
        //
        // buttonBrowseFile
        //
        this.buttonBrowseFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.buttonBrowseFile.Location = new System.Drawing.Point(397, 39);
        this.buttonBrowseFile.Name = StringTable.alp(-136162229);
        this.buttonBrowseFile.Size = new System.Drawing.Size(27, 23);
        this.buttonBrowseFile.TabIndex = 5;
        this.buttonBrowseFile.Text = StringTable.alp(-136162280);
        this.toolTip.SetToolTip(this.buttonBrowseFile, StringTable.alp(-136178085));
        this.buttonBrowseFile.Click += new EventHandler(this.buttonBrowseFile_Click);
        //
        // textBoxSpatialColumns
        //
        this.textBoxSpatialColumns.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.textBoxSpatialColumns.Location = new System.Drawing.Point(128, 80);
        this.textBoxSpatialColumns.Multiline = true;
        this.textBoxSpatialColumns.Name = StringTable.alp(-136160073);
        this.textBoxSpatialColumns.Size = new System.Drawing.Size(264, 155);
        this.textBoxSpatialColumns.TabIndex = 7;
        this.toolTip.SetToolTip(this.textBoxSpatialColumns, StringTable.alp(-136160058));
        //
        // buttonChooseColumns
        //
        this.buttonChooseColumns.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.buttonChooseColumns.Location = new System.Drawing.Point(397, 78);
        this.buttonChooseColumns.Name = StringTable.alp(-136160130);
        this.buttonChooseColumns.Size = new System.Drawing.Size(27, 23);
        this.buttonChooseColumns.TabIndex = 8;
        this.buttonChooseColumns.Text = StringTable.alp(-136162280);
        this.toolTip.SetToolTip(this.buttonChooseColumns, StringTable.alp(-136160105));
        this.buttonChooseColumns.Click += new EventHandler(this.buttonChooseColumns_Click);
        //
        // buttonOptions
        //
        this.buttonOptions.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.buttonOptions.Location = new System.Drawing.Point(6, 240);
        this.buttonOptions.Name = StringTable.alp(-136177969);
        this.buttonOptions.Size = new System.Drawing.Size(116, 23);
        this.buttonOptions.TabIndex = 9;
        this.buttonOptions.Text = StringTable.alp(-136177959);
        this.toolTip.SetToolTip(this.buttonOptions, StringTable.alp(-136177935));
        //
        // textBoxConnectionString
        //
        this.textBoxConnectionString.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.textBoxConnectionString.Location = new System.Drawing.Point(128, 15);
        this.textBoxConnectionString.Name = StringTable.alp(-136162201);
        this.textBoxConnectionString.Size = new System.Drawing.Size(264, 20);
        this.textBoxConnectionString.TabIndex = 1;
        this.toolTip.SetToolTip(this.textBoxConnectionString, StringTable.alp(-136178386));
        //
        // textBoxFilename
        //
        this.textBoxFilename.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.textBoxFilename.Location = new System.Drawing.Point(128, 41);
        this.textBoxFilename.Name = StringTable.alp(-136162157);
        this.textBoxFilename.Size = new System.Drawing.Size(264, 20);
        this.textBoxFilename.TabIndex = 4;
        this.toolTip.SetToolTip(this.textBoxFilename, StringTable.alp(-136178353));
        //
        // labelConnectionString
        //
        this.labelConnectionString.AutoSize = true;
        this.labelConnectionString.Location = new System.Drawing.Point(3, 18);
        this.labelConnectionString.Name = StringTable.alp(-136127094);
        this.labelConnectionString.Size = new System.Drawing.Size(110, 13);
        this.labelConnectionString.TabIndex = 0;
        this.labelConnectionString.Text = StringTable.alp(-136178336);
        //
        // labelFilename
        //
        this.labelFilename.AutoSize = true;
        this.labelFilename.Location = new System.Drawing.Point(3, 44);
        this.labelFilename.Name = StringTable.alp(-136162088);
        this.labelFilename.Size = new System.Drawing.Size(76, 13);
        this.labelFilename.TabIndex = 3;
        this.labelFilename.Text = StringTable.alp(-136178300);
        //
        // labelSpatialColumns
        //
        this.labelSpatialColumns.AutoSize = true;
        this.labelSpatialColumns.Location = new System.Drawing.Point(3, 83);
        this.labelSpatialColumns.Name = StringTable.alp(-136160395);
        this.labelSpatialColumns.Size = new System.Drawing.Size(50, 13);
        this.labelSpatialColumns.TabIndex = 6;
        this.labelSpatialColumns.Text = StringTable.alp(-136130921);
        //
        // flyoutPanelProtection
        //
        this.flyoutPanelProtection.Controls.Add(this.flyoutPanelControlProtection);
        this.flyoutPanelProtection.Location = new System.Drawing.Point(13, 68);
        this.flyoutPanelProtection.Margin = new Padding(2, 2, 2, 2);
        this.flyoutPanelProtection.Name = StringTable.alp(-136178285);
        this.flyoutPanelProtection.OptionsButtonPanel.ButtonPanelContentAlignment = System.Drawing.ContentAlignment.MiddleCenter;
        this.flyoutPanelProtection.OptionsButtonPanel.ButtonPanelHeight = 19;
        this.flyoutPanelProtection.OwnerControl = this.buttonProtection;
        this.flyoutPanelProtection.Size = new System.Drawing.Size(265, 153);
        this.flyoutPanelProtection.TabIndex = 10;
        //
        // flyoutPanelControlProtection
        //
        this.flyoutPanelControlProtection.Controls.Add(this.fileProtection);
        this.flyoutPanelControlProtection.Dock = DockStyle.Fill;
        this.flyoutPanelControlProtection.FlyoutPanel = this.flyoutPanelProtection;
        this.flyoutPanelControlProtection.Location = new System.Drawing.Point(0, 0);
        this.flyoutPanelControlProtection.Margin = new Padding(2, 2, 2, 2);
        this.flyoutPanelControlProtection.Name = StringTable.alp(-136178264);
        this.flyoutPanelControlProtection.Size = new System.Drawing.Size(265, 153);
        this.flyoutPanelControlProtection.TabIndex = 0;
        //
        // fileProtection
        //
        this.fileProtection.Attribution = string.Empty;
        this.fileProtection.Dock = DockStyle.Fill;
        this.fileProtection.Expiry = new DateTime(9999, 12, 31, 23, 59, 59, 999);
        this.fileProtection.IsProtected = false;
        this.fileProtection.Location = new System.Drawing.Point(2, 2);
        this.fileProtection.MachineLock = string.Empty;
        this.fileProtection.Name = StringTable.alp(-136178239);
        this.fileProtection.Size = new System.Drawing.Size(261, 149);
        this.fileProtection.TabIndex = 0;
        this.fileProtection.TargetFields = null;
        //
        // buttonProtection
        //
        this.buttonProtection.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
        this.buttonProtection.Location = new System.Drawing.Point(6, 210);
        this.buttonProtection.Margin = new Padding(2, 2, 2, 2);
        this.buttonProtection.Name = StringTable.alp(-136178215);
        this.buttonProtection.Size = new System.Drawing.Size(116, 24);
        this.buttonProtection.TabIndex = 11;
        this.buttonProtection.Text = StringTable.alp(-136178187);
        this.buttonProtection.Click += new EventHandler(this.buttonProtection_Click);
        //
        // buttonColumnSpecs
        //
        this.buttonColumnSpecs.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
        this.buttonColumnSpecs.Location = new System.Drawing.Point(262, 240);
        this.buttonColumnSpecs.Name = StringTable.alp(-136162556);
        this.buttonColumnSpecs.Size = new System.Drawing.Size(130, 23);
        this.buttonColumnSpecs.TabIndex = 12;
        this.buttonColumnSpecs.Text = StringTable.alp(-136162544);
        this.buttonColumnSpecs.Click += new EventHandler(this.buttonColumnSpecs_Click);
        //
        // SvuLayerLoaderPanel
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.buttonColumnSpecs);
        this.Controls.Add(this.buttonProtection);
        this.Controls.Add(this.flyoutPanelProtection);
        this.Controls.Add(this.buttonOptions);
        this.Controls.Add(this.buttonChooseColumns);
        this.Controls.Add(this.textBoxSpatialColumns);
        this.Controls.Add(this.labelSpatialColumns);
        this.Controls.Add(this.buttonBrowseFile);
        this.Controls.Add(this.textBoxFilename);
        this.Controls.Add(this.labelFilename);
        this.Controls.Add(this.buttonBrowseSVUFolder);
        this.Controls.Add(this.textBoxConnectionString);
        this.Controls.Add(this.labelConnectionString);
        this.Name = StringTable.alp(-136178684);
        this.Size = new System.Drawing.Size(430, 266);
        ((System.ComponentModel.ISupportInitialize)this.flyoutPanelProtection).EndInit();
        this.flyoutPanelProtection.ResumeLayout(false);
        ((System.ComponentModel.ISupportInitialize)this.flyoutPanelControlProtection).EndInit();
        this.flyoutPanelControlProtection.ResumeLayout(false);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
