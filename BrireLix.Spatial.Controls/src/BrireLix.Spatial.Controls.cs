/*
 * Four WinForms panels let a user edit the connection and command text that a layer loader stores.
 * Each constructor builds its controls and then assigns LayerLoader. That setter fills the boxes
 * from the loader, and Save writes them back. The tile and enterprise panels, and the
 * local-database save panel, remember the name of a known connection in _connectionStringName.
 * Their getters return that name instead of the expanded text on screen. The save panel also
 * pushes each edit straight to the loader's UISave fields and lists the file's tables only when
 * its drop-down opens. The imagery panel packs the scenery, the credentials flag and three quoted
 * texts into one comma-separated command string.
 */
#pragma warning disable 1591

using sys = System;
using win = System.Windows.Forms;
using drawing = System.Drawing;
using pad = System.Windows.Forms.Padding;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.Controls.LayerLoaders;
using Community.CsharpSqlite.SQLiteClient;

/// <summary>
/// Panel for a tile folder and tile file. The command text is stored with unneeded whitespace
/// removed.
/// </summary>
sealed class XYZLayerLoaderUI : win.UserControl, ILayerLoaderUI
{
    /// <summary>
    /// Read by Save and both browse handlers without a null check, so those calls need a loader to
    /// have been assigned.
    /// </summary>
    ILayerLoader _layerLoader;
    /// <summary>
    /// Non-null only while the box shows text expanded from a known connection; it holds the
    /// cleaned name that was looked up.
    /// </summary>
    string _connectionStringName;

    public XYZLayerLoaderUI(ILayerLoader layerLoader)
    {
        // Controls must exist before the loader is assigned, because assignment fills them.
        InitializeComponent();
        LayerLoader = layerLoader;
    }

    public ILayerLoader LayerLoader
    {
        get { return _layerLoader; }
        set
        {
            // The field is stored before anything else, because the ConnectionString setter below
            // uses it for the lookup.
            _layerLoader = value;
            if (_layerLoader == null)
            {
                // With no loader, the connection goes through its setter, which skips the lookup,
                // clears the name and re-enables the box and its browse button.
                tbxCommandText.Text = string.Empty;
                ConnectionString = string.Empty;
                return;
            }
            // The layer may store either a connection name or literal text; the setter decides
            // which by asking the layer to resolve it.
            ConnectionString = _layerLoader.Layer.ConnectionString;
            CommandText = StringUtils.RemoveUnNeededWhiteSpace(_layerLoader.Layer.CommandText);
        }
    }

    public bool Save()
    {
        // The box text is written as shown; whitespace is cleaned only when text is loaded, not
        // when it is saved.
        _layerLoader.Layer.CommandText = tbxCommandText.Text;
        // The getter returns the name when one is held, so a named reference survives a load and
        // save round trip.
        _layerLoader.Layer.ConnectionString = ConnectionString;
        return true;
    }

    /// <summary>
    /// This hides the control's own Validate. The panel always accepts its input.
    /// </summary>
    public new bool Validate()
    {
        return true;
    }

    /// <summary>
    /// When the text names a known connection, the getter returns the name, not the expanded text
    /// shown in the box. Saving therefore keeps the reference.
    /// </summary>
    public string ConnectionString
    {
        get
        {
            if (_connectionStringName != null)
            {
                return _connectionStringName;
            }
            return tbxConnectionString.Text;
        }
        set
        {
            // Cleanup runs before the lookup, so the name is both looked up and remembered in its
            // cleaned form.
            string connectionString = StringUtils.RemoveUnNeededWhiteSpace(value);
            // Lookup is skipped with no loader, so the raw text is shown and stays editable.
            string resolved = _layerLoader != null ? _layerLoader.Layer.LookupConnectionString(connectionString) : null;
            // Any non-null result counts as a name, even an empty one. For example, if the layer
            // resolves "Tiles" to longer text, the box shows that text cleaned and disabled, and
            // the getter returns "Tiles".
            if (resolved != null)
            {
                _connectionStringName = connectionString;
                resolved = StringUtils.RemoveUnNeededWhiteSpace(resolved);
            }
            else
            {
                _connectionStringName = null;
                resolved = connectionString;
            }
            tbxConnectionString.Text = resolved;
            // Called on every set, so a later set with plain text re-enables a box that an earlier
            // name had disabled.
            UpdateConnectionStringState();
        }
    }

    /// <summary>
    /// A named connection is shown read-only. Editing the expanded text would not be saved, because
    /// the getter returns the name.
    /// </summary>
    void UpdateConnectionStringState()
    {
        tbxConnectionString.Enabled = _connectionStringName == null;
        btnBrowseConnectionString.Enabled = _connectionStringName == null;
    }

    void btnBrowseConnectionString_Click(object sender, sys.EventArgs e)
    {
        // The button is enabled only when no name is held, so whatever text ends up in the box is
        // returned as it stands by the getter.
        FileBrowseHandler.BrowseFolder(StringTable.alp(-136159726), _layerLoader.Layer, tbxConnectionString);
    }

    void btnBrowseCommandText_Click(object sender, sys.EventArgs e)
    {
        // Both boxes are passed, the connection box as well as the command box that is being
        // browsed for.
        FileBrowseHandler.BrowseFile(StringTable.alp(-136159688), StringTable.alp(-136159662), _layerLoader.Layer, tbxCommandText, tbxConnectionString);
    }

    /// <summary>
    /// Hiding the command row leaves only the connection row visible. Save still writes the hidden
    /// box's text.
    /// </summary>
    public bool EditCommandText
    {
        set
        {
            // Write-only; nothing in the panel reads the value back.
            label24.Visible = value;
            tbxCommandText.Visible = value;
            btnBrowseCommandText.Visible = value;
        }
    }

    public string CommandText
    {
        get { return tbxCommandText.Text; }
        set { tbxCommandText.Text = value; }
    }

    sys.ComponentModel.IContainer components;

    /// <summary>
    /// The container owns the tooltip, so disposing it releases the tooltip with the panel.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    win.ToolTip toolTip1;
    win.Label label23;
    win.TextBox tbxConnectionString;
    DevExpress.XtraEditors.SimpleButton btnBrowseConnectionString;
    win.Label label24;
    win.TextBox tbxCommandText;
    DevExpress.XtraEditors.SimpleButton btnBrowseCommandText;

    /// <summary>
    /// Two rows of label, box and button. The boxes are anchored left and right so they stretch
    /// with the panel, while the buttons stay pinned to the right edge; tab indexes run 0 to 5
    /// across the rows in order.
    /// </summary>
    void InitializeComponent()
    {
        this.components = new sys.ComponentModel.Container();
        this.toolTip1 = new win.ToolTip(this.components);
        this.btnBrowseConnectionString = new DevExpress.XtraEditors.SimpleButton();
        this.btnBrowseCommandText = new DevExpress.XtraEditors.SimpleButton();
        this.tbxConnectionString = new win.TextBox();
        this.tbxCommandText = new win.TextBox();
        this.label23 = new win.Label();
        this.label24 = new win.Label();
        this.SuspendLayout();

        this.btnBrowseConnectionString.Anchor = (win.AnchorStyles.Top |
            win.AnchorStyles.Right);
        this.btnBrowseConnectionString.Location = new drawing.Point(331, 13);
        this.btnBrowseConnectionString.Name = StringTable.alp(-136162302);
        this.btnBrowseConnectionString.Size = new drawing.Size(27, 23);
        this.btnBrowseConnectionString.TabIndex = 2;
        this.btnBrowseConnectionString.Text = StringTable.alp(-136162280);
        this.toolTip1.SetToolTip(this.btnBrowseConnectionString, StringTable.alp(-136159604));
        this.btnBrowseConnectionString.Click += new sys.EventHandler(this.btnBrowseConnectionString_Click);

        this.btnBrowseCommandText.Anchor = (win.AnchorStyles.Top |
            win.AnchorStyles.Right);
        this.btnBrowseCommandText.Location = new drawing.Point(331, 39);
        this.btnBrowseCommandText.Name = StringTable.alp(-136162229);
        this.btnBrowseCommandText.Size = new drawing.Size(27, 23);
        this.btnBrowseCommandText.TabIndex = 5;
        this.btnBrowseCommandText.Text = StringTable.alp(-136162280);
        this.toolTip1.SetToolTip(this.btnBrowseCommandText, StringTable.alp(-136159688));
        this.btnBrowseCommandText.Click += new sys.EventHandler(this.btnBrowseCommandText_Click);

        this.tbxConnectionString.Anchor = (win.AnchorStyles.Top |
            win.AnchorStyles.Left | win.AnchorStyles.Right);
        this.tbxConnectionString.Location = new drawing.Point(128, 15);
        this.tbxConnectionString.Name = StringTable.alp(-136162201);
        this.tbxConnectionString.Size = new drawing.Size(197, 20);
        this.tbxConnectionString.TabIndex = 1;
        this.toolTip1.SetToolTip(this.tbxConnectionString, StringTable.alp(-136159574));

        this.tbxCommandText.Anchor = (win.AnchorStyles.Top |
            win.AnchorStyles.Left | win.AnchorStyles.Right);
        this.tbxCommandText.Location = new drawing.Point(128, 41);
        this.tbxCommandText.Name = StringTable.alp(-136162157);
        this.tbxCommandText.Size = new drawing.Size(197, 20);
        this.tbxCommandText.TabIndex = 4;
        this.toolTip1.SetToolTip(this.tbxCommandText, StringTable.alp(-136159541));

        this.label23.AutoSize = true;
        this.label23.Location = new drawing.Point(3, 18);
        this.label23.Name = StringTable.alp(-136127094);
        this.label23.Size = new drawing.Size(109, 13);
        this.label23.TabIndex = 0;
        this.label23.Text = StringTable.alp(-136159508);

        this.label24.AutoSize = true;
        this.label24.Location = new drawing.Point(3, 44);
        this.label24.Name = StringTable.alp(-136163245);
        this.label24.Size = new drawing.Size(75, 13);
        this.label24.TabIndex = 3;
        this.label24.Text = StringTable.alp(-136160000);

        this.AutoScaleDimensions = new drawing.SizeF(6F, 13F);
        this.AutoScaleMode = win.AutoScaleMode.Font;
        this.Controls.Add(this.btnBrowseCommandText);
        this.Controls.Add(this.tbxCommandText);
        this.Controls.Add(this.label24);
        this.Controls.Add(this.btnBrowseConnectionString);
        this.Controls.Add(this.tbxConnectionString);
        this.Controls.Add(this.label23);
        this.Name = StringTable.alp(-136159969);
        this.Size = new drawing.Size(364, 86);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}

/// <summary>
/// Save panel for a local database file and the target table within it. The loader's save fields
/// are kept in step with the boxes as the user types.
/// </summary>
sealed class SqliteLayerLoaderSaveUI : win.UserControl, ILayerLoaderSaveUI
{
    ILayerLoader _layerLoader;
    string _connectionStringName;
    /// <summary>
    /// Set by every change to the file box and cleared by the next drop-down. It starts false, so
    /// nothing is listed until the file box has changed at least once.
    /// </summary>
    bool _reloadTables;
    /// <summary>
    /// True only while the setter writes the box, so the TextChanged handler can tell the setter's
    /// own writes from the user's typing.
    /// </summary>
    bool _settingConnectionString;

    public SqliteLayerLoaderSaveUI(ILayerLoader layerLoader)
    {
        InitializeComponent();
        LayerLoader = layerLoader;
    }

    public ILayerLoader LayerLoader
    {
        get { return _layerLoader; }
        set
        {
            _layerLoader = value;
            if (_layerLoader == null)
            {
                // An empty value splits into no parts, so the file box keeps whatever text it
                // already had.
                ConnectionString = string.Empty;
                return;
            }
            // Connection is set before the table name. Setting the path marks the table list for
            // reload.
            ConnectionString = _layerLoader.UISaveConnectionString;
            CommandText = _layerLoader.UISaveCommandText;
        }
    }

    public bool Save()
    {
        // The connection written here is either the remembered name or the prefix joined to the
        // file path.
        _layerLoader.UISaveCommandText = tbxTable.Text;
        _layerLoader.UISaveConnectionString = ConnectionString;
        return true;
    }

    public new bool Validate()
    {
        return true;
    }

    public string ConnectionString
    {
        get
        {
            if (_connectionStringName != null)
            {
                return _connectionStringName;
            }
            // With no named connection, the stored value is a fixed prefix plus the raw file path
            // from the box. The setter strips that prefix back out of the matching part.
            return StringTable.alp(-136176025) + tbxConnectionString.Text;
        }
        set
        {
            // If the value is the name of a known connection, the name is kept, so Save writes the
            // name rather than its expanded text. Only the expanded text is parsed to fill the
            // file box.
            string connectionString = _layerLoader != null ? _layerLoader.Layer.LookupConnectionString(value) : null;
            if (connectionString != null)
            {
                _connectionStringName = value;
            }
            else
            {
                _connectionStringName = null;
                // Text that names nothing is parsed as it is given.
                connectionString = value;
            }
            // Both markers are removed before splitting, so they never end up inside the extracted
            // path.
            connectionString = connectionString.Replace(StringTable.alp(-136165840), string.Empty);
            connectionString = connectionString.Replace(StringTable.alp(-136165832), string.Empty);
            // Writes to the box inside the loop raise TextChanged. While this flag is set the name
            // is kept, but the handler still pushes the getter's value to the loader and marks the
            // table list for reload.
            _settingConnectionString = true;
            // Every character of the separator string splits, and empty pieces are dropped. A part
            // with nothing after its separator therefore gives one piece and is skipped.
            foreach (string part in connectionString.Split(StringTable.alp(-136163727).ToCharArray(), sys.StringSplitOptions.RemoveEmptyEntries))
            {
                string[] pair = part.Split(StringTable.alp(-136156096).ToCharArray(), sys.StringSplitOptions.RemoveEmptyEntries);
                // Only a part with exactly one separator and the matching key, compared
                // case-insensitively, sets the box. Otherwise the box keeps its previous text.
                if (pair.Length == 2 && string.Compare(pair[0].Trim(), StringTable.alp(-136156876), true) == 0)
                {
                    // Only the key is trimmed, so spaces around the value stay in the box. If
                    // several parts match, the last one wins.
                    tbxConnectionString.Text = pair[1];
                    // A leading marker of seven characters is cut off, so the box shows just the
                    // file path.
                    if (tbxConnectionString.Text.StartsWith(StringTable.alp(-136176007), sys.StringComparison.CurrentCultureIgnoreCase))
                    {
                        tbxConnectionString.Text = tbxConnectionString.Text.Substring(7);
                    }
                }
            }
            _settingConnectionString = false;
        }
    }

    void tbxTable_DropDown(object sender, sys.EventArgs e)
    {
        if (!_reloadTables)
        {
            return;
        }
        _reloadTables = false;
        tbxTable.Items.Clear();
        // The flag is cleared before the query runs, so a failed open or read is not retried on
        // each drop-down. The list is rebuilt only after the file box changes again.
        SqliteConnection connection = new SqliteConnection(_connectionStringName != null ? _layerLoader.Layer.LookupConnectionString(_connectionStringName) : ConnectionString);
        // Any failure leaves the table list empty or partly filled. The table box text stays
        // editable, so a name can still be typed.
        try
        {
            // The wait cursor covers the open and the read, which block the UI thread.
            win.Cursor.Current = win.Cursors.WaitCursor;
            connection.Open();
            // The first column of each returned row becomes one drop-down item, in the order the
            // reader returns them.
            SqliteCommand command = new SqliteCommand(StringTable.alp(-136175985));
            command.Connection = connection;
            SqliteDataReader reader = command.ExecuteReader();
            while (reader.Read())
            {
                tbxTable.Items.Add(reader[0].ToString());
            }
        }
        catch (sys.Exception)
        {
        }
        finally
        {
            // Close and the cursor reset run on both success and failure, so the wait cursor never
            // sticks after an error.
            connection.Close();
            win.Cursor.Current = win.Cursors.Default;
        }
    }

    public string CommandText
    {
        // The combo box is editable, so this is either a typed name or the text of a picked item.
        get { return tbxTable.Text; }
        set { tbxTable.Text = value; }
    }

    void tbxTable_TextChanged(object sender, sys.EventArgs e)
    {
        // The table name is written through on every keystroke, as the connection text is.
        _layerLoader.UISaveCommandText = CommandText;
    }

    void tbxConnectionString_TextChanged(object sender, sys.EventArgs e)
    {
        // Only typing or the file dialog clears the name; the setter's own writes keep it.
        if (!_settingConnectionString)
        {
            _connectionStringName = null;
        }
        // Each edit of the path is pushed straight to the loader, so a later Save is not needed
        // for the value to reach it.
        _layerLoader.UISaveConnectionString = ConnectionString;
        // The table list now refers to the old file and is rebuilt on the next drop-down.
        _reloadTables = true;
    }

    void btnBrowseConnectionString_Click(object sender, sys.EventArgs e)
    {
        // The dialog opens at the current path. On OK the new path goes into the box, and its
        // TextChanged handler clears the name, pushes the value and marks the tables for reload.
        // On cancel nothing changes.
        using (win.SaveFileDialog dialog = new win.SaveFileDialog())
        {
            dialog.Title = StringTable.alp(-136175935);
            dialog.FileName = tbxConnectionString.Text;
            dialog.Filter = StringTable.alp(-136175889);
            if (dialog.ShowDialog(this) == win.DialogResult.OK)
            {
                tbxConnectionString.Text = dialog.FileName;
            }
        }
    }

    sys.ComponentModel.IContainer components = null;

    /// <summary>
    /// Disposing the container releases the tooltip it owns.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    win.Label label15;
    win.ToolTip toolTip1;
    win.ComboBox tbxTable;
    DevExpress.XtraEditors.SimpleButton btnBrowseConnectionString;
    win.TextBox tbxConnectionString;
    win.Label label14;

    /// <summary>
    /// The table box keeps the default editable style, so a name can be typed, and its DropDown
    /// event fills the list only when it is opened.
    /// </summary>
    void InitializeComponent()
    {
        this.components = new sys.ComponentModel.Container();
        this.label15 = new win.Label();
        this.toolTip1 = new win.ToolTip(this.components);
        this.tbxTable = new win.ComboBox();
        this.btnBrowseConnectionString = new DevExpress.XtraEditors.SimpleButton();
        this.tbxConnectionString = new win.TextBox();
        this.label14 = new win.Label();
        this.SuspendLayout();

        this.label15.AutoSize = true;
        this.label15.Location = new drawing.Point(7, 36);
        this.label15.Name = StringTable.alp(-136165777);
        this.label15.Size = new drawing.Size(37, 13);
        this.label15.TabIndex = 8;
        this.label15.Text = StringTable.alp(-136156010);

        this.tbxTable.Anchor = (win.AnchorStyles.Top |
            win.AnchorStyles.Left | win.AnchorStyles.Right);
        this.tbxTable.FormattingEnabled = true;
        this.tbxTable.Location = new drawing.Point(57, 33);
        this.tbxTable.Name = StringTable.alp(-136156221);
        this.tbxTable.Size = new drawing.Size(281, 21);
        this.tbxTable.TabIndex = 21;
        this.toolTip1.SetToolTip(this.tbxTable, StringTable.alp(-136156207));
        this.tbxTable.DropDown += new sys.EventHandler(this.tbxTable_DropDown);
        this.tbxTable.TextChanged += new sys.EventHandler(this.tbxTable_TextChanged);

        this.btnBrowseConnectionString.Anchor = (win.AnchorStyles.Top |
            win.AnchorStyles.Right);
        this.btnBrowseConnectionString.Location = new drawing.Point(316, 1);
        this.btnBrowseConnectionString.Name = StringTable.alp(-136162229);
        this.btnBrowseConnectionString.Size = new drawing.Size(27, 23);
        this.btnBrowseConnectionString.TabIndex = 33;
        this.btnBrowseConnectionString.Text = StringTable.alp(-136162280);
        this.toolTip1.SetToolTip(this.btnBrowseConnectionString, StringTable.alp(-136162933));
        this.btnBrowseConnectionString.Click += new sys.EventHandler(this.btnBrowseConnectionString_Click);

        this.tbxConnectionString.Anchor = (win.AnchorStyles.Top |
            win.AnchorStyles.Left | win.AnchorStyles.Right);
        this.tbxConnectionString.Location = new drawing.Point(94, 3);
        this.tbxConnectionString.Name = StringTable.alp(-136162157);
        this.tbxConnectionString.Size = new drawing.Size(216, 20);
        this.tbxConnectionString.TabIndex = 32;
        this.toolTip1.SetToolTip(this.tbxConnectionString, StringTable.alp(-136163302));
        this.tbxConnectionString.TextChanged += new sys.EventHandler(this.tbxConnectionString_TextChanged);

        this.label14.AutoSize = true;
        this.label14.Location = new drawing.Point(7, 6);
        this.label14.Name = StringTable.alp(-136163245);
        this.label14.Size = new drawing.Size(81, 13);
        this.label14.TabIndex = 31;
        this.label14.Text = StringTable.alp(-136176360);

        this.AutoScaleDimensions = new drawing.SizeF(6F, 13F);
        this.AutoScaleMode = win.AutoScaleMode.Font;
        this.Controls.Add(this.btnBrowseConnectionString);
        this.Controls.Add(this.tbxConnectionString);
        this.Controls.Add(this.label14);
        this.Controls.Add(this.tbxTable);
        this.Controls.Add(this.label15);
        this.Name = StringTable.alp(-136176329);
        this.Size = new drawing.Size(354, 68);
        this.ResumeLayout(false);
        this.PerformLayout();

    }
}

/// <summary>
/// Panel for the online imagery type, with optional tile and sign-in details. All choices are
/// packed into the layer's command text.
/// </summary>
sealed class GoogleLayerLoaderUI : win.UserControl, ILayerLoaderUI
{
    ILayerLoader _layerLoader;

    public GoogleLayerLoaderUI(ILayerLoader layerLoader)
    {
        InitializeComponent();
        LayerLoader = layerLoader;
    }

    public ILayerLoader LayerLoader
    {
        get { return _layerLoader; }
        set
        {
            _layerLoader = value;
            if (_layerLoader == null)
            {
                // With no loader, the second scenery item is preselected.
                cbxScenery.SelectedIndex = 1;
                return;
            }
            // This panel uses only the command text; the layer's connection string is neither read
            // nor written.
            CommandText = _layerLoader.Layer.CommandText;
        }
    }

    public bool Save()
    {
        // Every loader gets the command text. Only a loader of this exact type also gets the
        // scenery.
        _layerLoader.Layer.CommandText = CommandText;
        GoogleLayerLoader googleLoader = _layerLoader as GoogleLayerLoader;
        if (googleLoader != null)
        {
            // The cast relies on the combo items being listed in the same order as the scenery
            // enum values.
            googleLoader.Scenery = (GoogleLayerLoader.SceneryType)cbxScenery.SelectedIndex;
            // Settings are re-derived only after the new scenery is assigned.
            googleLoader.InitSettings();
        }
        return true;
    }

    public new bool Validate()
    {
        return true;
    }

    public string ConnectionString
    {
        // This loader has no connection string. Writes are ignored and reads always give an empty
        // string.
        get { return string.Empty; }
        set { }
    }

    /// <summary>
    /// The credentials panel is not in this list; its visibility keeps following the checkbox.
    /// </summary>
    public bool EditCommandText
    {
        set
        {
            label5.Visible = value;
            cbxScenery.Visible = value;
            ckbUseCredentials.Visible = value;
        }
    }

    /// <summary>
    /// The format is the scenery item text, the credentials flag, then tile, user name and
    /// password, each quoted and comma-separated. Quote characters inside the three texts are
    /// replaced so the quoting still parses.
    /// </summary>
    public string CommandText
    {
        // Example: with the first item selected, the checkbox cleared, tile t and empty user name
        // and password, the result is that item's text, then False, then "t","","" as three quoted
        // fields.
        get
        {
            sys.Text.StringBuilder builder = new sys.Text.StringBuilder();
            // The item's display text is written, not its index, and the setter maps it back by
            // comparing text.
            builder.Append(cbxScenery.SelectedItem.ToString());
            builder.Append(',');
            // bool.ToString gives True or False here.
            builder.Append(ckbUseCredentials.Checked.ToString());
            builder.Append(',');
            builder.Append('"');
            builder.Append(tbxTile.Text.Replace(StringTable.alp(-136162485), StringTable.alp(-136162477)));
            builder.Append('"');
            builder.Append(',');
            builder.Append('"');
            builder.Append(tbxUsername.Text.Replace(StringTable.alp(-136162485), StringTable.alp(-136162477)));
            builder.Append('"');
            builder.Append(',');
            builder.Append('"');
            builder.Append(tbxPassword.Text.Replace(StringTable.alp(-136162485), StringTable.alp(-136162477)));
            builder.Append('"');
            return builder.ToString();
        }
        set
        {
            // One parser instance reads all fields in order, so each read starts where the
            // previous one stopped.
            StringParser parser = new StringParser(value);
            // The scenery is read up to the first comma.
            string scenery = parser.PassString(',');
            // Missing or empty scenery maps to the first item. Any unrecognised text falls through
            // to the last item, index 3.
            if (scenery == null || scenery == string.Empty || string.Compare(scenery, StringTable.alp(-136162470), true) == 0)
            {
                cbxScenery.SelectedIndex = 0;
            }
            else if (string.Compare(scenery, StringTable.alp(-136166715), true) == 0)
            {
                cbxScenery.SelectedIndex = 1;
            }
            else if (string.Compare(scenery, StringTable.alp(-136166699), true) == 0)
            {
                cbxScenery.SelectedIndex = 2;
            }
            else
            {
                cbxScenery.SelectedIndex = 3;
            }
            string useCredentials = parser.PassString(',');
            // The flag is set only when the text matches exactly, ignoring case. Anything else,
            // including a missing value, leaves it unchecked.
            if (useCredentials == null || useCredentials == string.Empty || string.Compare(useCredentials, StringTable.alp(-136162450), true) != 0)
            {
                ckbUseCredentials.Checked = false;
            }
            else
            {
                ckbUseCredentials.Checked = true;
            }
            // The credentials panel follows the restored flag here too, because setting Checked to
            // its current value raises no change event.
            panel1.Visible = ckbUseCredentials.Checked;
            string tile = string.Empty;
            // Parsing stops at the first field that is not a quoted string. Later boxes then keep
            // whatever they held before.
            if (!parser.PassQuotedString(ref tile))
            {
                return;
            }
            tbxTile.Text = tile;
            // The separator read's result is not checked; the next quoted read alone decides
            // whether parsing goes on.
            parser.Pass(StringTable.alp(-136122033));
            string username = string.Empty;
            if (!parser.PassQuotedString(ref username))
            {
                return;
            }
            tbxUsername.Text = username;
            parser.Pass(StringTable.alp(-136122033));
            string password = string.Empty;
            if (!parser.PassQuotedString(ref password))
            {
                return;
            }
            tbxPassword.Text = password;
        }
    }

    /// <summary>
    /// Keeps the tile, user name and password boxes shown only while credentials are in use.
    /// </summary>
    void ckbUseCredentials_CheckedChanged(object sender, sys.EventArgs e)
    {
        panel1.Visible = ckbUseCredentials.Checked;
    }

    sys.ComponentModel.IContainer components = null;

    /// <summary>
    /// Disposing the container releases the tooltip it owns.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    win.Label label5;
    win.ToolTip toolTip1;
    win.ComboBox cbxScenery;
    win.Label label9;
    win.TextBox tbxTile;
    win.Label label10;
    win.TextBox tbxUsername;
    win.Label label13;
    win.TextBox tbxPassword;
    win.CheckBox ckbUseCredentials;
    win.Panel panel1;

    /// <summary>
    /// The scenery list is drop-down-only, so SelectedIndex always names one of its four items,
    /// indices 0 to 3, as the command parser and the enum cast expect. The three credential boxes
    /// sit inside panel1, so one Visible switch hides them together, and the password box masks
    /// input with '*'. The scale base of 12 by 25 makes these coordinates roughly twice those of
    /// the other panels.
    /// </summary>
    void InitializeComponent()
    {
        this.components = new sys.ComponentModel.Container();
        this.toolTip1 = new win.ToolTip(this.components);
        this.label5 = new win.Label();
        this.cbxScenery = new win.ComboBox();
        this.label9 = new win.Label();
        this.tbxTile = new win.TextBox();
        this.label10 = new win.Label();
        this.tbxUsername = new win.TextBox();
        this.tbxPassword = new win.TextBox();
        this.label13 = new win.Label();
        this.ckbUseCredentials = new win.CheckBox();
        this.panel1 = new win.Panel();
        this.panel1.SuspendLayout();
        this.SuspendLayout();

        this.label5.AutoSize = true;
        this.label5.Location = new drawing.Point(6, 17);
        this.label5.Margin = new pad(6, 0, 6, 0);
        this.label5.Name = StringTable.alp(-136162445);
        this.label5.Size = new drawing.Size(97, 25);
        this.label5.TabIndex = 6;
        this.label5.Text = StringTable.alp(-136162431);

        this.cbxScenery.DropDownStyle = win.ComboBoxStyle.DropDownList;
        this.cbxScenery.FormattingEnabled = true;
        this.cbxScenery.Items.AddRange(new object[] {
        StringTable.alp(-136162410),
        StringTable.alp(-136162406),
        StringTable.alp(-136166684),
        StringTable.alp(-136166665)});
        this.cbxScenery.Location = new drawing.Point(116, 12);
        this.cbxScenery.Margin = new pad(6);
        this.cbxScenery.Name = StringTable.alp(-136162390);
        this.cbxScenery.Size = new drawing.Size(272, 33);
        this.cbxScenery.TabIndex = 7;

        this.label9.AutoSize = true;
        this.label9.Location = new drawing.Point(10, 12);
        this.label9.Margin = new pad(6, 0, 6, 0);
        this.label9.Name = StringTable.alp(-136127094);
        this.label9.Size = new drawing.Size(156, 25);
        this.label9.TabIndex = 8;
        this.label9.Text = StringTable.alp(-136162374);

        this.tbxTile.Anchor = (win.AnchorStyles.Top |
            win.AnchorStyles.Left | win.AnchorStyles.Right);
        this.tbxTile.Location = new drawing.Point(174, 6);
        this.tbxTile.Margin = new pad(6);
        this.tbxTile.Name = StringTable.alp(-136162351);
        this.tbxTile.Size = new drawing.Size(444, 31);
        this.tbxTile.TabIndex = 9;

        this.label10.AutoSize = true;
        this.label10.Location = new drawing.Point(10, 63);
        this.label10.Margin = new pad(6, 0, 6, 0);
        this.label10.Name = StringTable.alp(-136127604);
        this.label10.Size = new drawing.Size(116, 25);
        this.label10.TabIndex = 10;
        this.label10.Text = StringTable.alp(-136126770);

        this.tbxUsername.Location = new drawing.Point(174, 58);
        this.tbxUsername.Margin = new pad(6);
        this.tbxUsername.Name = StringTable.alp(-136126754);
        this.tbxUsername.Size = new drawing.Size(202, 31);
        this.tbxUsername.TabIndex = 11;

        this.tbxPassword.Location = new drawing.Point(174, 108);
        this.tbxPassword.Margin = new pad(6);
        this.tbxPassword.Name = StringTable.alp(-136127212);
        this.tbxPassword.PasswordChar = '*';
        this.tbxPassword.Size = new drawing.Size(202, 31);
        this.tbxPassword.TabIndex = 12;

        this.label13.AutoSize = true;
        this.label13.Location = new drawing.Point(10, 113);
        this.label13.Margin = new pad(6, 0, 6, 0);
        this.label13.Name = StringTable.alp(-136127580);
        this.label13.Size = new drawing.Size(112, 25);
        this.label13.TabIndex = 13;
        this.label13.Text = StringTable.alp(-136127228);

        this.ckbUseCredentials.AutoSize = true;
        this.ckbUseCredentials.Location = new drawing.Point(116, 69);
        this.ckbUseCredentials.Margin = new pad(6);
        this.ckbUseCredentials.Name = StringTable.alp(-136162330);
        this.ckbUseCredentials.Size = new drawing.Size(207, 29);
        this.ckbUseCredentials.TabIndex = 14;
        this.ckbUseCredentials.Text = StringTable.alp(-136162313);
        this.ckbUseCredentials.UseVisualStyleBackColor = true;
        this.ckbUseCredentials.CheckedChanged += new sys.EventHandler(this.ckbUseCredentials_CheckedChanged);

        this.panel1.Anchor = ((((win.AnchorStyles.Top |
            win.AnchorStyles.Bottom) | win.AnchorStyles.Left)
            | win.AnchorStyles.Right));
        this.panel1.Controls.Add(this.tbxTile);
        this.panel1.Controls.Add(this.label9);
        this.panel1.Controls.Add(this.label13);
        this.panel1.Controls.Add(this.label10);
        this.panel1.Controls.Add(this.tbxPassword);
        this.panel1.Controls.Add(this.tbxUsername);
        this.panel1.Location = new drawing.Point(12, 113);
        this.panel1.Margin = new pad(6);
        this.panel1.Name = StringTable.alp(-136162804);
        this.panel1.Size = new drawing.Size(628, 187);
        this.panel1.TabIndex = 15;

        this.AutoScaleDimensions = new drawing.SizeF(12F, 25F);
        this.AutoScaleMode = win.AutoScaleMode.Font;
        this.Controls.Add(this.panel1);
        this.Controls.Add(this.ckbUseCredentials);
        this.Controls.Add(this.cbxScenery);
        this.Controls.Add(this.label5);
        this.Margin = new pad(6);
        this.Name = StringTable.alp(-136167166);
        this.Size = new drawing.Size(656, 312);
        this.panel1.ResumeLayout(false);
        this.panel1.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}

/// <summary>
/// Panel for an enterprise geodatabase connection and command. It mirrors the tile panel, including
/// named-connection handling.
/// </summary>
sealed class EnterpriseGeodatabaseLayerLoaderUI : win.UserControl, ILayerLoaderUI
{
    ILayerLoader _layerLoader;
    string _connectionStringName;

    public EnterpriseGeodatabaseLayerLoaderUI(ILayerLoader layerLoader)
    {
        InitializeComponent();
        LayerLoader = layerLoader;
    }

    public ILayerLoader LayerLoader
    {
        get { return _layerLoader; }
        set
        {
            // Assigned first because the connection setter reads it for the lookup.
            _layerLoader = value;
            if (_layerLoader == null)
            {
                // The command box is cleared directly, while the connection goes through its
                // setter so the name and the enabled state reset as well.
                tbxCommandText.Text = string.Empty;
                ConnectionString = string.Empty;
                return;
            }
            ConnectionString = _layerLoader.Layer.ConnectionString;
            // Command whitespace is cleaned on load only; Save writes the box text unchanged.
            CommandText = StringUtils.RemoveUnNeededWhiteSpace(_layerLoader.Layer.CommandText);
        }
    }

    public bool Save()
    {
        _layerLoader.Layer.CommandText = tbxCommandText.Text;
        // The getter gives the name when one is held, otherwise the box text.
        _layerLoader.Layer.ConnectionString = ConnectionString;
        return true;
    }

    public new bool Validate()
    {
        return true;
    }

    /// <summary>
    /// A resolved name is returned instead of the displayed text, so the stored layer keeps the
    /// named reference.
    /// </summary>
    public string ConnectionString
    {
        get
        {
            if (_connectionStringName != null)
            {
                return _connectionStringName;
            }
            return tbxConnectionString.Text;
        }
        set
        {
            string connectionString = StringUtils.RemoveUnNeededWhiteSpace(value);
            // With no loader there is no lookup, so the text is always treated as plain.
            string resolved = _layerLoader != null ? _layerLoader.Layer.LookupConnectionString(connectionString) : null;
            if (resolved != null)
            {
                _connectionStringName = connectionString;
                // The expanded text is cleaned separately from the name, so both are shown and
                // kept without extra whitespace.
                resolved = StringUtils.RemoveUnNeededWhiteSpace(resolved);
            }
            else
            {
                _connectionStringName = null;
                resolved = connectionString;
            }
            // The box shows the expanded text even though the getter will return the name.
            tbxConnectionString.Text = resolved;
            UpdateConnectionStringState();
        }
    }

    /// <summary>
    /// A named connection disables both editing and browsing, so the displayed text cannot drift
    /// from the name's definition.
    /// </summary>
    void UpdateConnectionStringState()
    {
        tbxConnectionString.Enabled = _connectionStringName == null;
        btnBrowseConnectionString.Enabled = _connectionStringName == null;
    }

    void btnBrowseConnectionString_Click(object sender, sys.EventArgs e)
    {
        // Reachable only while no name is held, because the button is disabled otherwise.
        FileBrowseHandler.BrowseFolder(StringTable.alp(-136163524), _layerLoader.Layer, tbxConnectionString);
    }

    void btnBrowseCommandText_Click(object sender, sys.EventArgs e)
    {
        // The connection box is passed along with the command box that is being browsed for.
        FileBrowseHandler.BrowseFile(StringTable.alp(-136163494), StringTable.alp(-136163460), _layerLoader.Layer, tbxCommandText, tbxConnectionString);
    }

    public bool EditCommandText
    {
        set
        {
            // Write-only; hidden boxes keep their text, and Save still writes it.
            tbxCommandText.Visible = value;
            btnBrowseCommandText.Visible = value;
            label24.Visible = value;
        }
    }

    public string CommandText
    {
        get { return tbxCommandText.Text; }
        set { tbxCommandText.Text = value; }
    }

    sys.ComponentModel.IContainer components;

    /// <summary>
    /// The container owns the tooltip, so disposing it releases the tooltip too.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && (components != null))
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    win.ToolTip toolTip1;
    win.Label label23;
    win.TextBox tbxConnectionString;
    DevExpress.XtraEditors.SimpleButton btnBrowseConnectionString;
    win.Label label24;
    win.TextBox tbxCommandText;
    DevExpress.XtraEditors.SimpleButton btnBrowseCommandText;

    /// <summary>
    /// Same two-row layout and tab order as the tile panel, with a slightly shorter panel and
    /// different label, tooltip and control name strings.
    /// </summary>
    void InitializeComponent()
    {
        this.components = new sys.ComponentModel.Container();
        this.toolTip1 = new win.ToolTip(this.components);
        this.btnBrowseConnectionString = new DevExpress.XtraEditors.SimpleButton();
        this.btnBrowseCommandText = new DevExpress.XtraEditors.SimpleButton();
        this.tbxConnectionString = new win.TextBox();
        this.tbxCommandText = new win.TextBox();
        this.label23 = new win.Label();
        this.label24 = new win.Label();
        this.SuspendLayout();

        this.btnBrowseConnectionString.Anchor = (win.AnchorStyles.Top |
            win.AnchorStyles.Right);
        this.btnBrowseConnectionString.Location = new drawing.Point(331, 13);
        this.btnBrowseConnectionString.Name = StringTable.alp(-136162302);
        this.btnBrowseConnectionString.Size = new drawing.Size(27, 23);
        this.btnBrowseConnectionString.TabIndex = 2;
        this.btnBrowseConnectionString.Text = StringTable.alp(-136162280);
        this.toolTip1.SetToolTip(this.btnBrowseConnectionString, StringTable.alp(-136155316));
        this.btnBrowseConnectionString.Click += new sys.EventHandler(this.btnBrowseConnectionString_Click);

        this.btnBrowseCommandText.Anchor = (win.AnchorStyles.Top |
            win.AnchorStyles.Right);
        this.btnBrowseCommandText.Location = new drawing.Point(331, 39);
        this.btnBrowseCommandText.Name = StringTable.alp(-136162229);
        this.btnBrowseCommandText.Size = new drawing.Size(27, 23);
        this.btnBrowseCommandText.TabIndex = 5;
        this.btnBrowseCommandText.Text = StringTable.alp(-136162280);
        this.toolTip1.SetToolTip(this.btnBrowseCommandText, StringTable.alp(-136163494));
        this.btnBrowseCommandText.Click += new sys.EventHandler(this.btnBrowseCommandText_Click);

        this.tbxConnectionString.Anchor = (win.AnchorStyles.Top |
            win.AnchorStyles.Left | win.AnchorStyles.Right);
        this.tbxConnectionString.Location = new drawing.Point(128, 15);
        this.tbxConnectionString.Name = StringTable.alp(-136162201);
        this.tbxConnectionString.Size = new drawing.Size(197, 20);
        this.tbxConnectionString.TabIndex = 1;
        this.toolTip1.SetToolTip(this.tbxConnectionString, StringTable.alp(-136155286));

        this.tbxCommandText.Anchor = (win.AnchorStyles.Top |
            win.AnchorStyles.Left | win.AnchorStyles.Right);
        this.tbxCommandText.Location = new drawing.Point(128, 41);
        this.tbxCommandText.Name = StringTable.alp(-136162157);
        this.tbxCommandText.Size = new drawing.Size(197, 20);
        this.tbxCommandText.TabIndex = 4;
        this.toolTip1.SetToolTip(this.tbxCommandText, StringTable.alp(-136155253));

        this.label23.AutoSize = true;
        this.label23.Location = new drawing.Point(3, 18);
        this.label23.Name = StringTable.alp(-136127094);
        this.label23.Size = new drawing.Size(108, 13);
        this.label23.TabIndex = 0;
        this.label23.Text = StringTable.alp(-136155220);

        this.label24.AutoSize = true;
        this.label24.Location = new drawing.Point(3, 44);
        this.label24.Name = StringTable.alp(-136162088);
        this.label24.Size = new drawing.Size(74, 13);
        this.label24.TabIndex = 3;
        this.label24.Text = StringTable.alp(-136155200);

        this.AutoScaleDimensions = new drawing.SizeF(6F, 13F);
        this.AutoScaleMode = win.AutoScaleMode.Font;
        this.Controls.Add(this.btnBrowseCommandText);
        this.Controls.Add(this.tbxCommandText);
        this.Controls.Add(this.label24);
        this.Controls.Add(this.btnBrowseConnectionString);
        this.Controls.Add(this.tbxConnectionString);
        this.Controls.Add(this.label23);
        this.Name = StringTable.alp(-136155169);
        this.Size = new drawing.Size(364, 75);
        this.ResumeLayout(false);
        this.PerformLayout();
    }
}
#pragma warning restore 1591
