/*
 * Lets a user edit a file-based layer's connection string and command text, then write both back
 * to the layer. SetLoader copies the layer's ConnectionString and CommandText into the child
 * controls, and Save writes them back and turns the dimension combo's selection into the layer's
 * Dimension. When the layer's LookupConnectionString resolves the entered connection string, the
 * entry is kept in globalName. The file controls are then disabled, and the getter returns that
 * entry instead of the text box. The command text is one comma-separated string spread over the
 * directory box, the dimension combo and the coordinate box.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;

/// <summary>
/// A collection of controls needed to provide a connection string for layers and dynamic loaders as well as a user
/// command
/// </summary>
internal sealed class FileLayerLoaderUI : UserControl, ILayerLoaderUI
{
    #region Private Fields

    /// <summary>
    /// The layer loader.
    /// </summary>
    private ILayerLoader layerLoader;

    #region Connection String Cache

    /// <summary>
    /// "global" name
    /// </summary>
    private string globalName;
    #endregion

    /// <summary>
    /// Owns the tooltip and is disposed in Dispose.
    /// </summary>
    private IContainer components;
    private ToolTip toolTip;
    private Label labelFileName;
    private TextBox textBoxFileName;
    /// <summary>
    /// Enabled only while globalName is null; see SetControlEnabled.
    /// </summary>
    private DevExpress.XtraEditors.SimpleButton buttonFile;
    private Label labelDirectory;
    private TextBox textBoxDirectory;
    private DevExpress.XtraEditors.SimpleButton buttonDirectory;
    private Label labelCmdText;
    /// <summary>
    /// Holds everything after the second comma of the command text, including any further commas.
    /// </summary>
    private TextBox textBoxCoordField;
    private Label labelDimension;
    /// <summary>
    /// The item order must match the index mapping in Save, and BrowseCommand compares the selected
    /// item with "Area".
    /// </summary>
    private ComboBox comboBoxDimension;
    #endregion

    #region Constructor

    /// <summary>
    /// Initializes a new instance of the <see cref="FileLayerLoaderUI"/> class.
    /// </summary>
    /// <param name="e">some</param>
    public FileLayerLoaderUI(ILayerLoader e)
    {
        // Must run before SetLoader, because SetLoader writes into child controls that are created
        // here.
        this.InitializeComponent();
        this.SetLoader(e);
    }
    #endregion

    #region Public Methods

    /// <summary>
    /// Gets the layer loader.
    /// </summary>
    /// <returns>The Layer Loader</returns>
    public ILayerLoader GetLoader()
    {
        return this.layerLoader;
    }
    #endregion

    #region ILayerLoaderUI members

    /// <summary>
    /// Sets the layer loader.
    /// </summary>
    /// <param name="e">some</param>
    public void SetLoader(ILayerLoader e)
    {
        // Assigned before the ConnectionString setter runs, because that setter calls
        // LookupConnectionString on this loader.
        this.layerLoader = e;
        // With no loader the setter skips the lookup, so globalName becomes null and the file
        // controls are enabled again.
        if (this.layerLoader == null)
        {
            this.textBoxDirectory.Text = string.Empty;
            this.textBoxCoordField.Text = string.Empty;
            this.ConnectionString = string.Empty;
            // Selecting the first item keeps SelectedItem non-null, which the CommandText getter
            // and BrowseCommand need.
            this.comboBoxDimension.SelectedIndex = 0;
            return;
        }

        this.ConnectionString = this.layerLoader.Layer.ConnectionString;
        // The setter splits this string into the directory box, dimension combo and coordinate
        // box.
        this.CommandText = this.layerLoader.Layer.CommandText;
    }

    /// <summary>
    /// Saves the Connection String.
    /// </summary>
    /// <returns>true of success false on error</returns>
    public bool Save()
    {
        // Save the Command Text (even if hidden as it might be defaulted by the UI)
        this.layerLoader.Layer.CommandText = this.CommandText;

        // Save the Connection String.
        this.layerLoader.Layer.ConnectionString = this.ConnectionString;

        // The combo index maps to a stored Dimension of 1, 0, 2 and 3. Any other index, including
        // -1 for no selection, leaves Dimension unchanged.
        switch (this.comboBoxDimension.SelectedIndex)
        {
            case 0:
                this.layerLoader.Layer.Dimension = 1;
                break;
            case 1:
                this.layerLoader.Layer.Dimension = 0;
                break;
            case 2:
                this.layerLoader.Layer.Dimension = 2;
                break;
            case 3:
                this.layerLoader.Layer.Dimension = 3;
                break;
        }

        // Returns true on every path; nothing is checked before writing.
        return true;
    }

    /// <summary>
    /// Validate the data in the field (Connection String)
    /// </summary>
    /// <returns> true (Success), false (Failed)</returns>
    public bool Validate()
    {
        // Accepts any content.
        return true;
    }
    #endregion

    #region Connection String section

    /// <summary>
    /// Gets or sets the connection string
    /// </summary>
    public string ConnectionString
    {
        // Save the Connection String.
        get
        {
            // Once a looked-up name is stored, the box shows the resolved string but this returns
            // the name, so Save writes the name to the layer.
            if (this.globalName != null)
            {
                return this.globalName;
            }

            return this.textBoxFileName.Text;
        }

        set
        {
            // Whitespace is normalized before the lookup, so the lookup and globalName both see
            // the normalized form.
            string e = StringUtils.RemoveUnNeededWhiteSpace(value);

            // Lookup the Connection String
            string g = this.layerLoader != null ? this.layerLoader.Layer.LookupConnectionString(e) : null;
            // A non-null result means the entry is a known name; the resolved string is shown
            // instead.
            if (g != null)
            {
                this.globalName = e;
                g = StringUtils.RemoveUnNeededWhiteSpace(g);
            }
            else
            {
                this.globalName = null;
                g = e;
            }

            this.textBoxFileName.Text = g;
            // Must follow the globalName update so the enabled state matches it.
            this.SetControlEnabled();
        }
    }

    /// <summary>
    /// Configures the Connection String section
    /// </summary>
    private void SetControlEnabled()
    {
        this.textBoxFileName.Enabled = this.globalName == null;
        this.buttonFile.Enabled = this.globalName == null;
    }

    /// <summary>
    /// Shows a dialog to select a folder
    /// </summary>
    /// <param name="e">some</param>
    /// <param name="g">other</param>
    private void BrowseConnectionString(object e, EventArgs g)
    {
        // The chosen folder is written into the file name box.
        FileBrowseHandler.BrowseFolder(StringTable.alp(-136176822), this.layerLoader.Layer, this.textBoxFileName);
    }

    /// <summary>
    /// Shows a browse dialog for a file
    /// </summary>
    /// <param name="e">sender</param>
    /// <param name="g">ignored</param>
    private void BrowseCommand(object e, EventArgs g)
    {
        // SelectedItem must not be null here; the "Area" item selects a different file filter.
        var filter = this.comboBoxDimension.SelectedItem.ToString() == "Area"
            ? StringTable.alp(-136176761)
            : StringTable.alp(-136176706);
        // Both the directory box and the file name box are passed in, so the handler can fill them
        // from the chosen file.
        FileBrowseHandler.BrowseFile(StringTable.alp(-136166974), filter, this.layerLoader.Layer, this.textBoxDirectory, this.textBoxFileName);
    }
    #endregion

    #region CommandText Section

    /// <summary>
    /// Sets the visibility of the edit CommandText
    /// </summary>
    public bool EditCommandText
    {
        set
        {
            // Shows or hides every command-text control together; the file name row always stays
            // visible.
            this.textBoxCoordField.Visible = value;
            this.textBoxDirectory.Visible = value;
            this.buttonDirectory.Visible = value;
            this.labelCmdText.Visible = value;
            this.labelDirectory.Visible = value;
            this.labelDimension.Visible = value;
            this.comboBoxDimension.Visible = value;
        }
    }

    /// <summary>
    /// Gets or sets the command text
    /// </summary>
    public string CommandText
    {
        get
        {
            // Builds "directory, dimension[, coordinates]"; for example "dir", "Area" and "X,Y"
            // give "dir, Area, X,Y".
            var e = this.textBoxDirectory.Text;
            e += ", " + this.comboBoxDimension.SelectedItem.ToString();

            // The coordinate text is added only when it is not blank, and it is added untrimmed.
            if (this.textBoxCoordField.Text.Trim() != string.Empty)
            {
                e += ", " + this.textBoxCoordField.Text;
            }

            return e;
        }

        set
        {
            var g = StringUtils.RemoveUnNeededWhiteSpace(value);
            this.textBoxDirectory.Text = string.Empty;
            this.textBoxCoordField.Text = string.Empty;
            // The first comma ends the directory, and a second comma separates the dimension from
            // the coordinate text. For example "dir,Area,X,Y" gives "dir", "Area" and "X,Y", and
            // the getter's "dir, Area" reads back as "dir" and "Area" after the trim.
            int r = g.IndexOfAny(",".ToCharArray());
            if (r >= 0)
            {
                this.textBoxDirectory.Text = g.Substring(0, r);
                var s = g.Substring(r + 1);
                r = s.IndexOfAny(",".ToCharArray());
                string v;
                if (r >= 0)
                {
                    this.textBoxCoordField.Text = s.Substring(r + 1);
                    v = s.Substring(0, r).Trim();
                }
                else
                {
                    v = s.Trim();
                    this.textBoxCoordField.Text = string.Empty;
                }

                // The dimension item is matched case-insensitively. If nothing matches, the
                // previous selection is kept, or the first item is selected when there is none.
                for (var i = 0; i < this.comboBoxDimension.Items.Count; i++)
                {
                    if (string.Compare(this.comboBoxDimension.Items[i].ToString(), v, true) == 0)
                    {
                        this.comboBoxDimension.SelectedIndex = i;

                        // The early return skips the fallback below when an item matched.
                        return;
                    }
                }

                if (this.comboBoxDimension.SelectedIndex < 0)
                {
                    this.comboBoxDimension.SelectedIndex = 0;
                }
            }
            else
            {
                // With no comma, the whole string is the directory and the first dimension item is
                // selected.
                this.textBoxDirectory.Text = g;
                this.textBoxCoordField.Text = string.Empty;
                this.comboBoxDimension.SelectedIndex = 0;
            }
        }
    }

    #endregion

    #region Designer

    /// <summary>
    /// Releases the resources used by the control.
    /// </summary>
    /// <param name="e">true to release managed resources</param>
    protected override void Dispose(bool e)
    {
        // The component container is disposed only when managed resources are released.
        if (e && this.components != null)
        {
            this.components.Dispose();
        }

        base.Dispose(e);
    }

    /// <summary>
    /// Creates and lays out the child controls.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new Container();
        this.toolTip = new ToolTip(this.components);
        this.buttonFile = new DevExpress.XtraEditors.SimpleButton();
        this.buttonDirectory = new DevExpress.XtraEditors.SimpleButton();
        this.textBoxCoordField = new TextBox();
        this.textBoxFileName = new TextBox();
        this.textBoxDirectory = new TextBox();
        this.labelFileName = new Label();
        this.labelDirectory = new Label();
        this.labelCmdText = new Label();
        this.labelDimension = new Label();
        this.comboBoxDimension = new ComboBox();
        this.SuspendLayout();

        // buttonFile
        this.buttonFile.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.buttonFile.Location = new Point(331, 13);
        this.buttonFile.Name = StringTable.alp(-136162302);
        this.buttonFile.Size = new Size(27, 23);
        this.buttonFile.TabIndex = 2;
        this.buttonFile.Text = StringTable.alp(-136162280);
        this.toolTip.SetToolTip(this.buttonFile, StringTable.alp(-136167013));
        this.buttonFile.Click += new EventHandler(this.BrowseConnectionString);

        // buttonDirectory
        this.buttonDirectory.Anchor = AnchorStyles.Top | AnchorStyles.Right;
        this.buttonDirectory.Location = new Point(331, 39);
        this.buttonDirectory.Name = StringTable.alp(-136162229);
        this.buttonDirectory.Size = new Size(27, 23);
        this.buttonDirectory.TabIndex = 5;
        this.buttonDirectory.Text = StringTable.alp(-136162280);
        this.toolTip.SetToolTip(this.buttonDirectory, StringTable.alp(-136166974));
        this.buttonDirectory.Click += new EventHandler(this.BrowseCommand);

        // textBoxCoordField
        this.textBoxCoordField.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        this.textBoxCoordField.Location = new Point(128, 101);
        this.textBoxCoordField.Multiline = true;
        this.textBoxCoordField.Name = StringTable.alp(-136160073);
        this.textBoxCoordField.Size = new Size(197, 80);
        this.textBoxCoordField.TabIndex = 9;
        this.toolTip.SetToolTip(this.textBoxCoordField, StringTable.alp(-136166943));

        // textBoxFileName
        this.textBoxFileName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.textBoxFileName.Location = new Point(128, 15);
        this.textBoxFileName.Name = StringTable.alp(-136162201);
        this.textBoxFileName.Size = new Size(197, 20);
        this.textBoxFileName.TabIndex = 1;
        this.toolTip.SetToolTip(this.textBoxFileName, StringTable.alp(-136167376));

        // textBoxDirectory
        this.textBoxDirectory.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
        this.textBoxDirectory.Location = new Point(128, 41);
        this.textBoxDirectory.Name = StringTable.alp(-136162157);
        this.textBoxDirectory.Size = new Size(197, 20);
        this.textBoxDirectory.TabIndex = 4;
        this.toolTip.SetToolTip(this.textBoxDirectory, StringTable.alp(-136167331));

        // labelFileName
        this.labelFileName.AutoSize = true;
        this.labelFileName.Location = new Point(3, 18);
        this.labelFileName.Name = StringTable.alp(-136127094);
        this.labelFileName.Size = new Size(122, 13);
        this.labelFileName.TabIndex = 0;
        this.labelFileName.Text = StringTable.alp(-136176654);

        // labelDirectory
        this.labelDirectory.AutoSize = true;
        this.labelDirectory.Location = new Point(3, 44);
        this.labelDirectory.Name = StringTable.alp(-136162088);
        this.labelDirectory.Size = new Size(88, 13);
        this.labelDirectory.TabIndex = 3;
        this.labelDirectory.Text = StringTable.alp(-136177133);

        // labelCmdText
        this.labelCmdText.AutoSize = true;
        this.labelCmdText.Location = new Point(3, 104);
        this.labelCmdText.Name = StringTable.alp(-136160395);
        this.labelCmdText.Size = new Size(106, 13);
        this.labelCmdText.TabIndex = 8;
        this.labelCmdText.Text = StringTable.alp(-136167259);

        // labelDimension
        this.labelDimension.AutoSize = true;
        this.labelDimension.Location = new Point(3, 70);
        this.labelDimension.Name = StringTable.alp(-136162445);
        this.labelDimension.Size = new Size(66, 13);
        this.labelDimension.TabIndex = 6;
        this.labelDimension.Text = StringTable.alp(-136167234);

        // comboBoxDimension
        this.comboBoxDimension.DropDownStyle = ComboBoxStyle.DropDownList;
        this.comboBoxDimension.FormattingEnabled = true;
        this.comboBoxDimension.Items.AddRange(new object[]
        {
            StringTable.alp(-136177109),
            StringTable.alp(-136167221),
            StringTable.alp(-136177095),
            "Area"
        });
        this.comboBoxDimension.Location = new Point(128, 67);
        this.comboBoxDimension.Name = StringTable.alp(-136163569);
        this.comboBoxDimension.Size = new Size(121, 21);
        this.comboBoxDimension.TabIndex = 7;

        // FileLayerLoaderUI
        this.AutoScaleDimensions = new SizeF(6f, 13f);
        this.AutoScaleMode = AutoScaleMode.Font;
        this.Controls.Add(this.comboBoxDimension);
        this.Controls.Add(this.labelDimension);
        this.Controls.Add(this.textBoxCoordField);
        this.Controls.Add(this.labelCmdText);
        this.Controls.Add(this.buttonDirectory);
        this.Controls.Add(this.textBoxDirectory);
        this.Controls.Add(this.labelDirectory);
        this.Controls.Add(this.buttonFile);
        this.Controls.Add(this.textBoxFileName);
        this.Controls.Add(this.labelFileName);
        this.Name = StringTable.alp(-136177078);
        this.Size = new Size(364, 184);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion
}
