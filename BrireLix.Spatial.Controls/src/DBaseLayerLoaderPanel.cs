/*
 * Edits a dBase layer's folder, file name and column list, and writes them back to the layer's
 * ConnectionString and CommandText. SetLayerLoader fills the boxes through two setters. The
 * ConnectionString setter may swap in a stored connection and keep its key in _signature. The
 * CommandText setter splits the text at its first separator into file name and columns. Save reads
 * the values back through the getters and, when the layer has no projection text, loads one from a
 * .prj file beside the data file. The column chooser reads field names from the .dbf file and
 * rebuilds the columns box from the dialog's selection.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;

/// <summary>
/// Panel for a dBase layer; same layout as the comma-delimited panel, plus picking up a projection
/// from a side file on save.
/// </summary>
internal sealed class DBaseLayerLoaderPanel : UserControl, ILayerLoaderUI
{
    #region Construction

    /// <summary>
    /// InitializeComponent must run first, because SetLayerLoader writes into the text boxes it
    /// creates.
    /// </summary>
    public DBaseLayerLoaderPanel(ILayerLoader layerLoader)
    {
        InitializeComponent();
        SetLayerLoader(layerLoader);
    }

    #endregion

    #region Layer

    private BrireLix.Spatial.VU.ILayerLoader _layerLoader;
    /// <summary>
    /// Null unless the last ConnectionString value matched a stored connection, in which case it
    /// holds that whitespace-normalised key. The getter and the enabled state of the folder
    /// controls both read it.
    /// </summary>
    private string _signature;
    public ILayerLoader GetLayerLoader()
    {
        return _layerLoader;
    }


    /// <summary>
    /// With null, all three boxes are cleared. Because _layerLoader is already null when
    /// ConnectionString is set, no lookup is made, _signature ends null and the folder controls are
    /// enabled.
    /// </summary>
    public void SetLayerLoader(BrireLix.Spatial.VU.ILayerLoader value)
    {
        _layerLoader = value;
        if (_layerLoader == null)
        {
            textBoxFilename.Text = string.Empty;
            textBoxSpatialColumns.Text = string.Empty;
            ConnectionString = string.Empty;
        }
        else
        {
            // Goes through the setter, so the box may end up showing a stored connection's
            // resolved text rather than the layer's own value.
            ConnectionString = _layerLoader.Layer.ConnectionString;
            // Normalised here because this panel's CommandText setter, unlike the comma-delimited
            // one, does not normalise its input.
            CommandText = StringUtils.RemoveUnNeededWhiteSpace(_layerLoader.Layer.CommandText);
        }
    }

    /// <summary>
    /// Assumes a layer loader is set. The getters supply the values, so a stored connection's key,
    /// not its resolved text, is written back. The projection step then combines the folder box
    /// text with the file name. Returns true whether or not a projection was found.
    /// </summary>
    public bool Save()
    {
        _layerLoader.Layer.CommandText = CommandText;
        _layerLoader.Layer.ConnectionString = ConnectionString;

        // A projection side file is read only when the layer has none, so a projection already set
        // is never overwritten.
        if (_layerLoader.Layer.ProjectionWKT.Trim() == "")
        {
            // Any exception while building the path or reading the file is caught. ProjectionWKT
            // then keeps its blank value and Save still returns true.
            try
            {
                // The side file shares the data file's path with the extension changed, e.g. a
                // file named roads.dbf is paired with roads.prj.
                string projectionFile = System.IO.Path.ChangeExtension(
                    _layerLoader.Layer.GetFullFilePath(textBoxConnectionString.Text, textBoxFilename.Text), ".prj");
                // If no such file exists, the projection stays blank.
                if (System.IO.File.Exists(projectionFile))
                {
                    // The whole file text is stored untrimmed.
                    _layerLoader.Layer.ProjectionWKT = System.IO.File.ReadAllText(projectionFile);
                }
            }
            catch (Exception)
            {
            }
        }
        return true;
    }

    /// <summary>
    /// Nothing is checked, so every panel state passes.
    /// </summary>
    public bool Validate()
    {
        return true;
    }

    #endregion



    #region User interface properties

    /// <summary>
    /// Round trip: once the setter has a key that LookupConnectionString resolves, the getter
    /// returns that key while the box shows the resolved text.
    /// </summary>
    public string ConnectionString
    {
        get
        {
            // With a stored connection, the key is returned in place of the resolved text shown in
            // the box.
            if (_signature != null)
            {
                return _signature;
            }
            return textBoxConnectionString.Text;
        }
        set
        {
            string cs = StringUtils.RemoveUnNeededWhiteSpace(value);

            // Check the stored connections
            string pcs = _layerLoader != null ? _layerLoader.Layer.LookupConnectionString(cs) : null;
            // Save
            if (pcs != null)
            {
                // The key is kept so Save writes the stored reference back, not the resolved
                // connection.
                _signature = cs;
                // The resolved text is whitespace-normalised too before it is shown.
                pcs = StringUtils.RemoveUnNeededWhiteSpace(pcs);
            }
            else
            {
                // No match, or no layer set: the normalised input itself is shown, and the getter
                // later returns the box text.
                _signature = null;
                pcs = cs;
            }
            textBoxConnectionString.Text = pcs;
            // Runs after _signature is updated so that the enabled state reflects the new value.
            Update_textBoxConnectionString();
        }
    }

    private void Update_textBoxConnectionString()
    {
        // The folder box and browse button are locked while a stored connection is in use.
        textBoxConnectionString.Enabled = _signature == null;
        buttonBrowseSVUFolder.Enabled = _signature == null;
    }

    /// <summary>
    /// Write-only. False hides the file-name and column controls together and leaves the folder row
    /// visible. The hidden boxes keep their text, so CommandText still reads it.
    /// </summary>
    public bool EditCommandText
    {
        set
        {
            textBoxSpatialColumns.Visible = value;
            textBoxFilename.Visible = value;
            buttonBrowseFile.Visible = value;
            labelFilename.Visible = value;
            labelSpatialColumns.Visible = value;
            labelSpatialColumns.Visible = value;
            buttonChooseColumns.Visible = value;
        }
    }

    /// <summary>
    /// Reading adds the separator and the columns text only when the columns box is not blank. A
    /// blank box yields just the file name.
    /// </summary>
    public string CommandText
    {
        get
        {
            string text = textBoxFilename.Text;
            if (textBoxSpatialColumns.Text.Trim() != string.Empty)
            {
                text = text + StringTable.alp(-136122033) + textBoxSpatialColumns.Text;
            }
            return text;
        }
        set
        {
            // Value must not be null; IndexOfAny is called on it directly.
            textBoxFilename.Text = string.Empty;
            textBoxSpatialColumns.Text = string.Empty;
            // Only the first separator splits; the rest of the text goes to the columns box
            // unchanged.
            int index = value.IndexOfAny(StringTable.alp(-136159746).ToCharArray());
            // Example: with the first separator at index 5, characters 0 to 4 become the file name
            // and the columns text starts at index 6. The separator itself is dropped.
            if (index >= 0)
            {
                textBoxFilename.Text = value.Substring(0, index);
                textBoxSpatialColumns.Text = value.Substring(index + 1);
            }
            else
            {
                textBoxFilename.Text = value;
                textBoxSpatialColumns.Text = string.Empty;
            }
        }
    }

    /// <summary>
    /// Uses the box text, so with a stored connection the resolved folder is combined with the file
    /// name, not the key.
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
        FileBrowseHandler.BrowseFolder("Locate folder containing dBase files", _layerLoader.Layer, textBoxConnectionString);
    }

    private void buttonBrowseFile_Click(object sender, EventArgs e)
    {
        FileBrowseHandler.BrowseFile(StringTable.alp(-136154320), StringTable.alp(-136154294), _layerLoader.Layer, textBoxFilename, textBoxConnectionString);
    }

    /// <summary>
    /// On a failed read, the error is shown and the columns box is left unchanged. Otherwise the
    /// box is replaced only if the dialog returns OK.
    /// </summary>
    private void buttonChooseColumns_Click(object sender, EventArgs e)
    {
        List<string> columns = new List<string>();
        DBaseFile f = null;
        try
        {
            f = new DBaseFile();
            // The column names come from the .dbf next to the chosen file, whatever extension the
            // file name has.
            f.OpenRead(System.IO.Path.ChangeExtension(GetFullFilePath(), ".dbf"));
            foreach (DBaseFile.Field field in f.Fields)
            {
                columns.Add(field.Name);
            }
            f.Close();
            // Cleared after a normal close so the finally block closes the file only when an
            // exception was thrown.
            f = null;
        }
        catch (Exception x)
        {
            MessageBox.Show(StringTable.alp(-136154226) + x.Message);
            return;
        }
        finally
        {
            if (f != null)
            {
                f.Close();
            }
        }

        frmChooseColumns dialog = new frmChooseColumns();
        dialog.PossibleColumns = columns;
        // Empty entries are dropped, so a doubled or trailing separator adds no blank name to the
        // preselection.
        string[] selected = textBoxSpatialColumns.Text.Split(StringTable.alp(-136159773).ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
        dialog.SelectedColumns = new List<string>(selected);
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
            // Rebuilt from the dialog's selection, with separators placed only between names.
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
    /// Creates and positions every control, wires the folder, file and column buttons to their
    /// handlers, and adds all controls to the panel. Layout stays suspended until they are all
    /// added.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.toolTip = new ToolTip(this.components);
        this.buttonBrowseSVUFolder = new SimpleButton();
        this.buttonBrowseFile = new SimpleButton();
        this.textBoxSpatialColumns = new TextBox();
        this.buttonChooseColumns = new SimpleButton();
        this.textBoxConnectionString = new TextBox();
        this.textBoxFilename = new TextBox();
        this.labelConnectionString = new Label();
        this.labelFilename = new Label();
        this.labelSpatialColumns = new Label();
        this.SuspendLayout();
        //
        // buttonBrowseSVUFolder
        //
        this.buttonBrowseSVUFolder.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.buttonBrowseSVUFolder.Location = new System.Drawing.Point(662, 25);
        this.buttonBrowseSVUFolder.Margin = new Padding(6, 6, 6, 6);
        this.buttonBrowseSVUFolder.Name = StringTable.alp(-136162302);
        this.buttonBrowseSVUFolder.Size = new System.Drawing.Size(54, 44);
        this.buttonBrowseSVUFolder.TabIndex = 2;
        this.buttonBrowseSVUFolder.Text = StringTable.alp(-136162280);
        this.toolTip.SetToolTip(this.buttonBrowseSVUFolder, StringTable.alp(-136154193));
        this.buttonBrowseSVUFolder.Click += new EventHandler(this.buttonBrowseSVUFolder_Click);
        //
        // buttonBrowseFile
        //
        this.buttonBrowseFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.buttonBrowseFile.Location = new System.Drawing.Point(662, 75);
        this.buttonBrowseFile.Margin = new Padding(6, 6, 6, 6);
        this.buttonBrowseFile.Name = StringTable.alp(-136162229);
        this.buttonBrowseFile.Size = new System.Drawing.Size(54, 44);
        this.buttonBrowseFile.TabIndex = 5;
        this.buttonBrowseFile.Text = StringTable.alp(-136162280);
        this.toolTip.SetToolTip(this.buttonBrowseFile, StringTable.alp(-136154166));
        this.buttonBrowseFile.Click += new EventHandler(this.buttonBrowseFile_Click);
        //
        // textBoxSpatialColumns
        //
        this.textBoxSpatialColumns.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.textBoxSpatialColumns.Location = new System.Drawing.Point(256, 154);
        this.textBoxSpatialColumns.Margin = new Padding(6, 6, 6, 6);
        this.textBoxSpatialColumns.Multiline = true;
        this.textBoxSpatialColumns.Name = StringTable.alp(-136160073);
        this.textBoxSpatialColumns.Size = new System.Drawing.Size(390, 191);
        this.textBoxSpatialColumns.TabIndex = 7;
        this.toolTip.SetToolTip(this.textBoxSpatialColumns, StringTable.alp(-136160058));
        //
        // buttonChooseColumns
        //
        this.buttonChooseColumns.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.buttonChooseColumns.Location = new System.Drawing.Point(662, 150);
        this.buttonChooseColumns.Margin = new Padding(6, 6, 6, 6);
        this.buttonChooseColumns.Name = StringTable.alp(-136160130);
        this.buttonChooseColumns.Size = new System.Drawing.Size(54, 44);
        this.buttonChooseColumns.TabIndex = 8;
        this.buttonChooseColumns.Text = StringTable.alp(-136162280);
        this.toolTip.SetToolTip(this.buttonChooseColumns, StringTable.alp(-136160105));
        this.buttonChooseColumns.Click += new EventHandler(this.buttonChooseColumns_Click);
        //
        // textBoxConnectionString
        //
        this.textBoxConnectionString.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.textBoxConnectionString.Location = new System.Drawing.Point(256, 29);
        this.textBoxConnectionString.Margin = new Padding(6, 6, 6, 6);
        this.textBoxConnectionString.Name = StringTable.alp(-136162201);
        this.textBoxConnectionString.Size = new System.Drawing.Size(390, 31);
        this.textBoxConnectionString.TabIndex = 1;
        this.toolTip.SetToolTip(this.textBoxConnectionString, StringTable.alp(-136154130));
        //
        // textBoxFilename
        //
        this.textBoxFilename.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.textBoxFilename.Location = new System.Drawing.Point(256, 79);
        this.textBoxFilename.Margin = new Padding(6, 6, 6, 6);
        this.textBoxFilename.Name = StringTable.alp(-136162157);
        this.textBoxFilename.Size = new System.Drawing.Size(390, 31);
        this.textBoxFilename.TabIndex = 4;
        this.toolTip.SetToolTip(this.textBoxFilename, StringTable.alp(-136154616));
        //
        // labelConnectionString
        //
        this.labelConnectionString.AutoSize = true;
        this.labelConnectionString.Location = new System.Drawing.Point(6, 35);
        this.labelConnectionString.Margin = new Padding(6, 0, 6, 0);
        this.labelConnectionString.Name = StringTable.alp(-136127094);
        this.labelConnectionString.Size = new System.Drawing.Size(223, 25);
        this.labelConnectionString.TabIndex = 0;
        this.labelConnectionString.Text = StringTable.alp(-136154586);
        //
        // labelFilename
        //
        this.labelFilename.AutoSize = true;
        this.labelFilename.Location = new System.Drawing.Point(6, 85);
        this.labelFilename.Margin = new Padding(6, 0, 6, 0);
        this.labelFilename.Name = StringTable.alp(-136162088);
        this.labelFilename.Size = new System.Drawing.Size(151, 25);
        this.labelFilename.TabIndex = 3;
        this.labelFilename.Text = StringTable.alp(-136154566);
        //
        // labelSpatialColumns
        //
        this.labelSpatialColumns.AutoSize = true;
        this.labelSpatialColumns.Location = new System.Drawing.Point(6, 160);
        this.labelSpatialColumns.Margin = new Padding(6, 0, 6, 0);
        this.labelSpatialColumns.Name = StringTable.alp(-136160395);
        this.labelSpatialColumns.Size = new System.Drawing.Size(102, 25);
        this.labelSpatialColumns.TabIndex = 6;
        this.labelSpatialColumns.Text = StringTable.alp(-136130921);
        //
        // DBaseLayerLoaderPanel
        //
        this.AutoScaleDimensions = new System.Drawing.SizeF(12f, 25f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.buttonChooseColumns);
        this.Controls.Add(this.textBoxSpatialColumns);
        this.Controls.Add(this.labelSpatialColumns);
        this.Controls.Add(this.buttonBrowseFile);
        this.Controls.Add(this.textBoxFilename);
        this.Controls.Add(this.labelFilename);
        this.Controls.Add(this.buttonBrowseSVUFolder);
        this.Controls.Add(this.textBoxConnectionString);
        this.Controls.Add(this.labelConnectionString);
        this.Margin = new Padding(6, 6, 6, 6);
        this.Name = StringTable.alp(-136154543);
        this.Size = new System.Drawing.Size(728, 354);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
