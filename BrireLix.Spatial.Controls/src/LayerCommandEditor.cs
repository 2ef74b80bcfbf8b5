/*
 * Edits a layer loader's settings on two tabs: a columns grid serialised to and from the layer's
 * command text through NullLayerLoader, and a JavaScript script tied to a chosen data layer. Init
 * loads the command text, or derives it from the layer's DataTable, and turns advanced mode off.
 * Save writes the grid back as command text and packs layer key, embed flag and script into the
 * connection string. Advanced mode unlocks grid edits and the DefItem templates.
 * OnSetDataLayerTable rebuilds the script tab's drop-down menus whenever the chosen layer or the
 * columns change. Init reads the loader's Layer unguarded, so the loader must not be null.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.LayerLoaders;

internal sealed partial class LayerCommandEditor : UserControl, ILayerLoaderUI
{
    /// <summary>
    /// Set only by Init; every member reads the layer through it.
    /// </summary>
    private BrireLix.Spatial.VU.ILayerLoader layerLoader;
    private System.ComponentModel.IContainer components;
    private ucDataTableColumns dataTableColumns;
    private System.Windows.Forms.CheckBox advancedMode;
    private System.Windows.Forms.ComboBox columnDefinitions;
    private DevExpress.XtraEditors.SimpleButton applyDefinitionButton;
    private DevExpress.XtraTab.XtraTabControl tabControl;
    private DevExpress.XtraTab.XtraTabPage columnsTabPage;
    private DevExpress.XtraTab.XtraTabPage scriptTabPage;
    private System.Windows.Forms.Label layerLabel;
    private ucLayerChoices layerChoices;
    private System.Windows.Forms.GroupBox scriptGroupBox;
    private DevExpress.XtraEditors.SimpleButton validateButton;
    private DevExpress.XtraEditors.DropDownButton recipesButton;
    private DevExpress.XtraEditors.DropDownButton dataLayerColumnsButton;
    private DevExpress.XtraEditors.DropDownButton resultColumnsButton;
    private System.Windows.Forms.CheckBox embedScriptCheckBox;
    private Veldevik.Editor.SyntaxEdit scriptEditor;
    private DevExpress.XtraEditors.SimpleButton columnSpecsButton;

    /// <summary>
    /// Templates listed in columnDefinitions by Name; OnApplyDefinitionClick parses the chosen
    /// one's CommandText into grid columns.
    /// </summary>
    private DefItem[] defItems = new DefItem[]
    {
        new DefItem(@"Datalayer results","SELECT [column] FROM[table] ORDER BY[column],[column]"),
        new DefItem(@"Select annotations","SELECT ViewName FROM__system__annotations"),
        new DefItem(@"Network connections","SELECT vm,host FROM__System__SyrveServers"),
        new DefItem(@"Disk volumes","SELECT Label FROM__System__Volumes")
    };
    public LayerCommandEditor(BrireLix.Spatial.VU.ILayerLoader loader)
    {
        InitializeComponent();
        Init(loader);
        columnDefinitions.DataSource = defItems;
        columnDefinitions.DisplayMember = "Name";
        columnDefinitions.SelectedIndex = 0;
        // With no columns to show, the panel switches straight to advanced mode so the user can
        // add some. This runs after Init, so it overrides the false that Init sets.
        if (dataTableColumns.ColumnCount == 0)
            advancedMode.Checked = true;
    }
    public BrireLix.Spatial.VU.ILayerLoader Loader
    {
        set
        {
            // Reloads through Init, which turns advanced mode off; unlike the constructor, this
            // does not switch to advanced mode when the new layer yields no columns.
            Init(value);
        }
        get
        {
            return layerLoader;
        }
    }
    private void Init(BrireLix.Spatial.VU.ILayerLoader loader)
    {
        layerLoader = loader;
        // A stored command text takes precedence. Only when it is blank are the columns rebuilt
        // from the layer's current DataTable, and if the data is not a DataTable the text stays
        // blank and the grid ends up empty.
        string ct = layerLoader.Layer.CommandText;
        if (string.IsNullOrWhiteSpace(ct))
        {
            DataTable dt = layerLoader.Layer.Data as DataTable;
            if (dt != null)
            {
                // For a layer with no command text whose data is a DataTable, the table's own
                // columns are serialised so the grid shows them; the layer gets this text only
                // when Save is called.
                ct = NullLayerLoader.DataColumnsToString(dt);
            }
        }
        CommandText = ct;
        // Every load starts in non-advanced mode. Setting Checked raises OnAdvancedModeChanged,
        // which syncs the grid's edit state and the template controls; turning it off never
        // prompts.
        advancedMode.Checked = false;
        // The picker on the script tab works from the layer's engine; the null-conditional hands
        // it null when the layer has no engine.
        layerChoices.Manager = layerLoader?.Layer?.Engine;
    }
    /// <summary>
    /// Save always rewrites CommandText from the grid rather than keeping the loaded text, so
    /// stored text that failed to parse on load is replaced by the serialised empty column set.
    /// </summary>
    public bool Save()
    {
        layerLoader.Layer.CommandText = NullLayerLoader.DataColumnsToString(dataTableColumns.DataColumns);
        // Example: a selected layer with key K, embed ticked and script S gives K||True||S; with
        // the box unticked it gives K||False||S.
        if (layerChoices.SelectedLayer != null && !string.IsNullOrWhiteSpace(scriptEditor.Text))
        {
            // The connection string packs three fields joined by "||": the selected layer's key,
            // the embed flag as "True"/"False", and the script text. Because the script comes
            // last, a script that itself contains "||" still leaves the first two fields intact
            // for anything that splits from the left.
            layerLoader.Layer.ConnectionString = layerChoices.SelectedLayer.Key + "||" + embedScriptCheckBox.Checked.ToString() + "||" + scriptEditor.Text;
        }
        else
        {
            // Without a chosen layer or with a blank script, the connection string is cleared, so
            // a script typed without a layer is not kept.
            layerLoader.Layer.ConnectionString = string.Empty;
        }

        return true;
    }

    /// <summary>
    /// Always accepts; the values are applied in Save.
    /// </summary>
    public bool Validate()
    {
        return true;
    }
    /// <summary>
    /// The setter ignores its value and the getter always returns an empty string.
    /// </summary>
    public string ConnectionString
    {
        set
        {
        }
        get
        {
            return string.Empty;
        }
    }
    /// <summary>
    /// Setting parses the text into grid columns; getting serialises the grid again, so what comes
    /// back is the grid's current form of the text, not the string last set.
    /// </summary>
    public string CommandText
    {
        set
        {
            try
            {
                // Text that cannot be parsed into columns gives an empty column set instead of an
                // error, so a bad stored value never stops the panel from opening.
                dataTableColumns.DataColumns = NullLayerLoader.DataColumnsFromString(value);
            }
            catch (Exception)
            {
                dataTableColumns.DataColumns = new DataColumn[0];
            }
        }

        get
        {
            return NullLayerLoader.DataColumnsToString(dataTableColumns.DataColumns);
        }
    }
    void OnAdvancedModeChanged(object sender, EventArgs e)
    {
        if (advancedMode.Checked)
        {
            // The prompt appears only when the layer already holds rows. Any answer other than
            // Yes, including Cancel, unticks the box again. That re-entrant change runs this
            // handler with Checked false, which restores the read-only state, so the return here
            // skips a second update.
            if (layerLoader.Layer.Data is DataTable && (layerLoader.Layer.Data as DataTable).Rows.Count > 0)
            {
                if (MessageBox.Show("Changing to an advanced mode from SQL query mode may result in the loss of your SQL string setting.  Proceed?", string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                {
                    advancedMode.Checked = false;
                    return;
                }
            }
        }
        // The grid's editability and both template controls follow the box's final state, reached
        // after any prompt.
        dataTableColumns.AllowEdits = advancedMode.Checked;
        columnDefinitions.Visible = advancedMode.Checked;
        applyDefinitionButton.Visible = advancedMode.Checked;
    }
    void OnApplyDefinitionClick(object sender, EventArgs e)
    {
        // An empty grid is replaced without asking. Otherwise only an explicit Yes replaces the
        // existing columns.
        if (dataTableColumns.ColumnCount > 0)
        {
            if (MessageBox.Show("Replace existing columns with these new columns?", string.Empty, MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
            {
                return;
            }
        }
        // SelectedIndex is set to 0 in the constructor and the list is a drop-down list, so a
        // DefItem is expected to be selected whenever the button is visible.
        dataTableColumns.DataColumns = NullLayerLoader.DataColumnsFromString(((columnDefinitions.SelectedItem as DefItem)).CommandText);
    }
    /// <summary>
    /// Setting this has no effect on this panel; both tabs stay usable.
    /// </summary>
    public bool EditCommandText { set { } }
    /// <summary>
    /// Wired to Load in InitializeComponent, so the editor menus are attached once the control
    /// loads, with resource names read from the string table.
    /// </summary>
    private void OnControlLoad(object sender, EventArgs e)
    {
        var designMode = System.ComponentModel.LicenseManager.UsageMode == LicenseUsageMode.Designtime;
        ScriptEditHelpers.SetEditorMenus(scriptEditor, StringTable.Get(-136164100), StringTable.Get(-136164587), null);
        // The lexer and reference highlighting are set only at run time, keeping the parser out of
        // the designer.
        if(!designMode)
        {
            scriptEditor.Lexer = (Veldevik.Syntax.Lexer.ILexer)ScriptEditHelpers.GetJSParser(null);
            scriptEditor.HighlightReferences = true;
        }
    }
    /// <summary>
    /// The raw script text, unlike CommandText, which comes from the grid.
    /// </summary>
    public string SQL
    {
        get
        {
            return scriptEditor.Text;
        }
    }
    /// <summary>
    /// Only replaces the script text; the layer choice and the drop-down menus are left as they
    /// are.
    /// </summary>
    public void SetSQLGetLayers(string sql)
    {
        scriptEditor.Text = sql;
    }
    /// <summary>
    /// Rebuilds all three drop-down menus from scratch, replacing the old popup objects, each time
    /// the selected layer or the result columns change. Data-layer entries appear only when the
    /// chosen layer's data is a DataTable, and result-column entries mirror the grid as it is now.
    /// </summary>
    void OnSetDataLayerTable()
    {
        // New popup menus are attached before anything is added, so when no layer is chosen or its
        // data is not a DataTable, the data-layer button ends up with an empty menu instead of
        // keeping the old entries.
        var dataLayerMenu = new DevExpress.Utils.Menu.DXPopupMenu();
        var resultMenu = new DevExpress.Utils.Menu.DXPopupMenu();
        dataLayerColumnsButton.DropDownControl = dataLayerMenu;
        resultColumnsButton.DropDownControl = resultMenu;
        DataTable dt = layerChoices.SelectedLayer?.Data as DataTable;
        if (dt != null)
        {
            // Each entry gets its own handler object holding the menu item and this editor, and
            // the item's Click goes to that handler's OnItemClick. The all-columns entry comes
            // first, so a table with columns A and B gives three entries.
            var allColumns = new AllColumnsMenuItemHandler();
            allColumns.Owner = this;
            allColumns.Item = new DevExpress.Utils.Menu.DXMenuItem(StringTable.Get(-136152972));
            allColumns.Item.Click += new EventHandler(allColumns.OnItemClick);
            dataLayerMenu.Items.Add(allColumns.Item);
            foreach (DataColumn dc in dt.Columns)
            {
                var source = new SourceColumnMenuItemHandler();
                source.Owner = this;
                source.Item = new DevExpress.Utils.Menu.DXMenuItem($"Datalayer: Add column '{dc.ColumnName}' usage");
                source.Item.Click += new EventHandler(source.OnItemClick);
                dataLayerMenu.Items.Add(source.Item);
            }
        }
        // One result-column entry per grid column, read at rebuild time, so an empty grid leaves
        // the result menu empty.
        foreach (DataColumn dc in dataTableColumns.DataColumns)
        {
            var current = new CurrentColumnMenuItemHandler();
            current.Owner = this;
            current.Item = new DevExpress.Utils.Menu.DXMenuItem($"Query Result: Add column '{dc.ColumnName}' usage");
            current.Item.Click += new EventHandler(current.OnItemClick);
            resultMenu.Items.Add(current.Item);
        }
        var subMenu = new DevExpress.Utils.Menu.DXPopupMenu();
        recipesButton.DropDownControl = subMenu;
        // The recipe table is rebuilt from the string table on every call.
        var recipes = new[] {
            Tuple.Create(StringTable.Get(-136152888), StringTable.Get(-136152888), StringTable.Get(-136152871)),
            Tuple.Create(StringTable.Get(-136152834), StringTable.Get(-136152834), StringTable.Get(-136157428)),
            Tuple.Create(StringTable.Get(-136157407), StringTable.Get(-136157386), StringTable.Get(-136157375)),
            Tuple.Create(StringTable.Get(-136157307), StringTable.Get(-136157291), StringTable.Get(-136157273)),
            Tuple.Create(StringTable.Get(-136157216), StringTable.Get(-136157194), StringTable.Get(-136157690)),
            Tuple.Create(StringTable.Get(-136157640), StringTable.Get(-136157623), StringTable.Get(-136157608)),
            Tuple.Create(StringTable.Get(-136157536), StringTable.Get(-136157520), StringTable.Get(-136157502)),
            Tuple.Create(StringTable.Get(-136157468), StringTable.Get(-136157456), StringTable.Get(-136157944)),
            Tuple.Create(StringTable.Get(-136157912), StringTable.Get(-136157912), StringTable.Get(-136157894)),
            Tuple.Create(StringTable.Get(-136157861), StringTable.Get(-136157861), StringTable.Get(-136157848)),
            Tuple.Create(StringTable.Get(-136157810), StringTable.Get(-136157810), StringTable.Get(-136157797)),
            Tuple.Create(StringTable.Get(-136157765), StringTable.Get(-136157747), StringTable.Get(-136157735)),
            Tuple.Create(StringTable.Get(-136158185), StringTable.Get(-136158169), StringTable.Get(-136158151)),
            Tuple.Create(StringTable.Get(-136158101), StringTable.Get(-136158079), StringTable.Get(-136158042)),
            Tuple.Create(StringTable.Get(-136158013), StringTable.Get(-136158013), StringTable.Get(-136157986)),
            Tuple.Create(StringTable.Get(-136158444), StringTable.Get(-136158444), StringTable.Get(-136158424)),
            Tuple.Create(StringTable.Get(-136158340), StringTable.Get(-136158340), StringTable.Get(-136158328)),
            Tuple.Create(StringTable.Get(-136158266), StringTable.Get(-136158266), StringTable.Get(-136158243)),
            Tuple.Create(StringTable.Get(-136158709), StringTable.Get(-136158709), StringTable.Get(-136158673)),
            Tuple.Create(StringTable.Get(-136158605), StringTable.Get(-136158605), StringTable.Get(-136158577)),
            Tuple.Create(StringTable.Get(-136158523), StringTable.Get(-136158514), StringTable.Get(-136158504))
        };
        foreach (var tup in recipes)
        {
            // Each recipe shows its second element as the menu caption and inserts its third
            // element, held in Tag, at the editor's selection. The first element is not used here.
            var item = new DevExpress.Utils.Menu.DXMenuItem(tup.Item2);
            item.Tag = tup.Item3;
            // item is declared inside the loop, so each handler captures its own entry and reads
            // that entry's Tag when clicked.
            item.Click += (s, ev) =>
            {
                // Assigning SelectedText replaces any selected text, or inserts at the caret when
                // nothing is selected.
                scriptEditor.SelectedText = item.Tag.ToString();
            };
            subMenu.Items.Add(item);
        }


    }
    /// <summary>
    /// The check only parses the script as JavaScript, without running it. Parser errors and any
    /// other exception are both reported as syntax errors, so the button never throws.
    /// </summary>
    private void OnValidateSQL(object sender, EventArgs e)
    {
        try
        {
            var parser = new Esprima.JavaScriptParser();
            parser.ParseScript(scriptEditor.Text, null, false);
            // The box title uses the same string-table entry as the validate button's caption.
            MessageBox.Show("Passed", StringTable.Get(-136127377), MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        catch (Esprima.ParserException sx)
        {
            MessageBox.Show("Syntax Error: " + sx.Message, StringTable.Get(-136127377), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (Exception ex)
        {
            MessageBox.Show("Syntax Error: " + ex.Message, StringTable.Get(-136127377), MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    /// <summary>
    /// Choosing another layer rebuilds the menus, since the data-layer entries depend on that
    /// layer's table.
    /// </summary>
    private void OnDataLayerListSelector(object sender, EventArgs e)
    {
        OnSetDataLayerTable();
    }

    /// <summary>
    /// Wired in InitializeComponent to the column grid's Changed event, so editing the result
    /// columns rebuilds the menus; no handler is attached to the embed check box.
    /// </summary>
    private void OnEmbedScripting(object sender, EventArgs e)
    {
        OnSetDataLayerTable();
    }

    private void OnColumnUsageClick1(object sender, EventArgs e)
    {
        try
        {
            Cursor.Current = Cursors.WaitCursor;
            var form = new frmGeoColumnSpecs();
            // Both settings are read before the swap so they can be restored. This control's
            // ConnectionString always returns an empty string, so the layer's connection string is
            // blank while the field names are computed.
            var cs = layerLoader.Layer.ConnectionString;
            var cmd = layerLoader.Layer.CommandText;
            // The layer's connection string is swapped out only while the allowed field names are
            // computed, then restored with the command text. The order matters: the restore must
            // follow the FieldNames call, or the computed names would come from the saved setting
            // instead.
            layerLoader.Layer.ConnectionString = ConnectionString;
            form.SetAllowedColumns(
                                    new DataSourceComputedValue(layerLoader.Layer).
                                        FieldNames(true, false, false, false)
                                    );
            // The dialog is given every layer in the engine's layer set, and then the layer's
            // column specs once both saved settings are back in place.
            form.SetLayers(layerLoader.Layer.Engine.LayerSet);
            // The command text is written back as well as the connection string, in case computing
            // the field names changed it.
            layerLoader.Layer.CommandText = cmd;
            layerLoader.Layer.ConnectionString = cs;
            form.ColumnSpecs = layerLoader.Layer.ColumnSpecs;

            form.ShowDialog(this);
            form.Dispose();
        }
        finally
        {
            // The cursor is reset in finally, so it returns to normal even if building the dialog
            // throws.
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

    /// <summary>
    /// Lays out the columns tab (grid, advanced box, a template list and apply button hidden until
    /// advanced mode, and a column-specs button) and the script tab (a layer picker set to
    /// OnlyWithData and ExcludeBackground, the embed box, and the script editor with its buttons),
    /// then wires the handlers above; control names and captions come from string-table entries.
    /// </summary>
    private void InitializeComponent()
    {
        this.components = new System.ComponentModel.Container();
        this.dataTableColumns = new BrireLix.Spatial.Controls.ucDataTableColumns();
        this.advancedMode = new System.Windows.Forms.CheckBox();
        this.columnDefinitions = new System.Windows.Forms.ComboBox();
        this.applyDefinitionButton = new DevExpress.XtraEditors.SimpleButton();
        this.tabControl = new DevExpress.XtraTab.XtraTabControl();
        this.columnsTabPage = new DevExpress.XtraTab.XtraTabPage();
        this.scriptTabPage = new DevExpress.XtraTab.XtraTabPage();
        this.embedScriptCheckBox = new System.Windows.Forms.CheckBox();
        this.scriptGroupBox = new System.Windows.Forms.GroupBox();
        this.scriptEditor = new Veldevik.Editor.SyntaxEdit(this.components);
        this.resultColumnsButton = new DevExpress.XtraEditors.DropDownButton();
        this.validateButton = new DevExpress.XtraEditors.SimpleButton();
        this.recipesButton = new DevExpress.XtraEditors.DropDownButton();
        this.dataLayerColumnsButton = new DevExpress.XtraEditors.DropDownButton();
        this.layerLabel = new System.Windows.Forms.Label();
        this.layerChoices = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
        this.columnSpecsButton = new DevExpress.XtraEditors.SimpleButton();
        ((System.ComponentModel.ISupportInitialize)(this.tabControl)).BeginInit();
        this.tabControl.SuspendLayout();
        this.columnsTabPage.SuspendLayout();
        this.scriptTabPage.SuspendLayout();
        this.scriptGroupBox.SuspendLayout();
        this.SuspendLayout();
        // 
        // dataTableColumns
        // 
        this.dataTableColumns.AllowEdits = false;
        this.dataTableColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        this.dataTableColumns.Location = new System.Drawing.Point(37, 86);
        this.dataTableColumns.Margin = new System.Windows.Forms.Padding(16, 14, 16, 14);
        this.dataTableColumns.Name = StringTable.Get(-136158969);
        this.dataTableColumns.Size = new System.Drawing.Size(1422, 673);
        this.dataTableColumns.TabIndex = 0;
        this.dataTableColumns.Changed += new System.EventHandler(this.OnEmbedScripting);
        // 
        // advancedMode
        // 
        this.advancedMode.AutoSize = true;
        this.advancedMode.Location = new System.Drawing.Point(64, 33);
        this.advancedMode.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.advancedMode.Name = StringTable.Get(-136158958);
        this.advancedMode.Size = new System.Drawing.Size(211, 38);
        this.advancedMode.TabIndex = 1;
        this.advancedMode.Text = StringTable.Get(-136158930);
        this.advancedMode.UseVisualStyleBackColor = true;
        this.advancedMode.CheckedChanged += new System.EventHandler(this.OnAdvancedModeChanged);
        // 
        // columnDefinitions
        // 
        this.columnDefinitions.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        this.columnDefinitions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
        this.columnDefinitions.FormattingEnabled = true;
        this.columnDefinitions.Location = new System.Drawing.Point(309, 26);
        this.columnDefinitions.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.columnDefinitions.Name = StringTable.Get(-136158917);
        this.columnDefinitions.Size = new System.Drawing.Size(951, 41);
        this.columnDefinitions.TabIndex = 2;
        this.columnDefinitions.Visible = false;
        // 
        // applyDefinitionButton
        // 
        this.applyDefinitionButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.applyDefinitionButton.Location = new System.Drawing.Point(1278, 21);
        this.applyDefinitionButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.applyDefinitionButton.Name = StringTable.Get(-136158883);
        this.applyDefinitionButton.Size = new System.Drawing.Size(179, 55);
        this.applyDefinitionButton.TabIndex = 3;
        this.applyDefinitionButton.Text = StringTable.Get(-136149739);
        this.applyDefinitionButton.Visible = false;
        this.applyDefinitionButton.Click += new System.EventHandler(this.OnApplyDefinitionClick);
        // 
        // tabControl
        // 
        this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
        this.tabControl.Location = new System.Drawing.Point(0, 0);
        this.tabControl.Margin = new System.Windows.Forms.Padding(5);
        this.tabControl.Name = StringTable.Get(-136129642);
        this.tabControl.SelectedTabPage = this.columnsTabPage;
        this.tabControl.Size = new System.Drawing.Size(1489, 928);
        this.tabControl.TabIndex = 4;
        this.tabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
        this.columnsTabPage,
        this.scriptTabPage});
        // 
        // columnsTabPage
        // 
        this.columnsTabPage.Controls.Add(this.columnSpecsButton);
        this.columnsTabPage.Controls.Add(this.dataTableColumns);
        this.columnsTabPage.Controls.Add(this.applyDefinitionButton);
        this.columnsTabPage.Controls.Add(this.advancedMode);
        this.columnsTabPage.Controls.Add(this.columnDefinitions);
        this.columnsTabPage.Margin = new System.Windows.Forms.Padding(5);
        this.columnsTabPage.Name = StringTable.Get(-136158866);
        this.columnsTabPage.Size = new System.Drawing.Size(1485, 867);
        this.columnsTabPage.Text = StringTable.Get(-136158850);
        this.columnsTabPage.Tooltip = StringTable.Get(-136158836);
        // 
        // scriptTabPage
        // 
        this.scriptTabPage.Controls.Add(this.embedScriptCheckBox);
        this.scriptTabPage.Controls.Add(this.scriptGroupBox);
        this.scriptTabPage.Controls.Add(this.layerLabel);
        this.scriptTabPage.Controls.Add(this.layerChoices);
        this.scriptTabPage.Margin = new System.Windows.Forms.Padding(5);
        this.scriptTabPage.Name = StringTable.Get(-136158824);
        this.scriptTabPage.Size = new System.Drawing.Size(1487, 952);
        this.scriptTabPage.Text = StringTable.Get(-136158799);
        this.scriptTabPage.Tooltip = StringTable.Get(-136158772);
        // 
        // embedScriptCheckBox
        // 
        this.embedScriptCheckBox.AutoSize = true;
        this.embedScriptCheckBox.Location = new System.Drawing.Point(37, 91);
        this.embedScriptCheckBox.Margin = new System.Windows.Forms.Padding(5);
        this.embedScriptCheckBox.Name = StringTable.Get(-136158726);
        this.embedScriptCheckBox.Size = new System.Drawing.Size(191, 38);
        this.embedScriptCheckBox.TabIndex = 4;
        this.embedScriptCheckBox.Text = StringTable.Get(-136159215);
        this.embedScriptCheckBox.UseVisualStyleBackColor = true;
        // 
        // scriptGroupBox
        // 
        this.scriptGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        this.scriptGroupBox.Controls.Add(this.scriptEditor);
        this.scriptGroupBox.Controls.Add(this.resultColumnsButton);
        this.scriptGroupBox.Controls.Add(this.validateButton);
        this.scriptGroupBox.Controls.Add(this.recipesButton);
        this.scriptGroupBox.Controls.Add(this.dataLayerColumnsButton);
        this.scriptGroupBox.Location = new System.Drawing.Point(21, 143);
        this.scriptGroupBox.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.scriptGroupBox.Name = StringTable.Get(-136159198);
        this.scriptGroupBox.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.scriptGroupBox.Size = new System.Drawing.Size(1445, 799);
        this.scriptGroupBox.TabIndex = 3;
        this.scriptGroupBox.TabStop = false;
        this.scriptGroupBox.Text = StringTable.Get(-136159169);
        // 
        // scriptEditor
        // 
        this.scriptEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        this.scriptEditor.BackColor = System.Drawing.SystemColors.Window;
        this.scriptEditor.Location = new System.Drawing.Point(17, 123);
        this.scriptEditor.Name = StringTable.Get(-136159140);
        this.scriptEditor.Size = new System.Drawing.Size(1417, 666);
        this.scriptEditor.TabIndex = 5;
        this.scriptEditor.Text = string.Empty;
        // 
        // resultColumnsButton
        // 
        this.resultColumnsButton.Location = new System.Drawing.Point(16, 48);
        this.resultColumnsButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.resultColumnsButton.Name = StringTable.Get(-136159128);
        this.resultColumnsButton.Size = new System.Drawing.Size(360, 55);
        this.resultColumnsButton.TabIndex = 4;
        this.resultColumnsButton.Text = StringTable.Get(-136159110);
        // 
        // validateButton
        // 
        this.validateButton.Location = new System.Drawing.Point(1173, 48);
        this.validateButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.validateButton.Name = StringTable.Get(-136159086);
        this.validateButton.Size = new System.Drawing.Size(200, 55);
        this.validateButton.TabIndex = 2;
        this.validateButton.Text = StringTable.Get(-136127377);
        this.validateButton.Click += new System.EventHandler(this.OnValidateSQL);
        // 
        // recipesButton
        // 
        this.recipesButton.Location = new System.Drawing.Point(797, 48);
        this.recipesButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.recipesButton.Name = StringTable.Get(-136159051);
        this.recipesButton.Size = new System.Drawing.Size(360, 55);
        this.recipesButton.TabIndex = 1;
        this.recipesButton.Text = StringTable.Get(-136159036);
        // 
        // dataLayerColumnsButton
        // 
        this.dataLayerColumnsButton.Location = new System.Drawing.Point(421, 48);
        this.dataLayerColumnsButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.dataLayerColumnsButton.Name = StringTable.Get(-136159009);
        this.dataLayerColumnsButton.Size = new System.Drawing.Size(360, 55);
        this.dataLayerColumnsButton.TabIndex = 0;
        this.dataLayerColumnsButton.Text = StringTable.Get(-136158993);
        // 
        // layerLabel
        // 
        this.layerLabel.AutoSize = true;
        this.layerLabel.Location = new System.Drawing.Point(32, 24);
        this.layerLabel.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
        this.layerLabel.Name = StringTable.Get(-136127094);
        this.layerLabel.Size = new System.Drawing.Size(259, 34);
        this.layerLabel.TabIndex = 1;
        this.layerLabel.Text = StringTable.Get(-136155392);
        // 
        // layerChoices
        // 
        this.layerChoices.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
        this.layerChoices.ExcludeBackground = true;
        this.layerChoices.Location = new System.Drawing.Point(344, 24);
        this.layerChoices.Manager = null;
        this.layerChoices.Margin = new System.Windows.Forms.Padding(21, 17, 21, 17);
        this.layerChoices.Name = StringTable.Get(-136155366);
        this.layerChoices.OnlyWithData = true;
        this.layerChoices.SelectedLayer = null;
        this.layerChoices.Size = new System.Drawing.Size(1123, 50);
        this.layerChoices.TabIndex = 0;
        this.layerChoices.SelectedLayerChanged += new System.EventHandler(this.OnDataLayerListSelector);
        // 
        // columnSpecsButton
        // 
        this.columnSpecsButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
        this.columnSpecsButton.Location = new System.Drawing.Point(1144, 780);
        this.columnSpecsButton.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.columnSpecsButton.Name = StringTable.Get(-136162556);
        this.columnSpecsButton.Size = new System.Drawing.Size(315, 55);
        this.columnSpecsButton.TabIndex = 27;
        this.columnSpecsButton.Text = StringTable.Get(-136162544);
        this.columnSpecsButton.Click += new System.EventHandler(this.OnColumnUsageClick1);
        // 
        // LayerCommandEditor
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.tabControl);
        this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
        this.Name = StringTable.Get(-136155349);
        this.Size = new System.Drawing.Size(1489, 928);
        this.Load += new System.EventHandler(this.OnControlLoad);
        ((System.ComponentModel.ISupportInitialize)(this.tabControl)).EndInit();
        this.tabControl.ResumeLayout(false);
        this.columnsTabPage.ResumeLayout(false);
        this.columnsTabPage.PerformLayout();
        this.scriptTabPage.ResumeLayout(false);
        this.scriptTabPage.PerformLayout();
        this.scriptGroupBox.ResumeLayout(false);
        this.ResumeLayout(false);
    }

    private sealed partial class SourceColumnMenuItemHandler
    {
        /// <summary>
        /// Filled by OnSetDataLayerTable with the entry this handler serves and the editor it acts
        /// on.
        /// </summary>
        public DevExpress.Utils.Menu.DXMenuItem Item;
        public LayerCommandEditor Owner;
    }

    private sealed partial class AllColumnsMenuItemHandler
    {
        public DevExpress.Utils.Menu.DXMenuItem Item;
        public LayerCommandEditor Owner;
    }

    private sealed partial class CurrentColumnMenuItemHandler
    {
        public DevExpress.Utils.Menu.DXMenuItem Item;
        public LayerCommandEditor Owner;
    }

    /// <summary>
    /// A column template: Name is what the list shows, and CommandText is the text that
    /// NullLayerLoader.DataColumnsFromString turns into columns.
    /// </summary>
    private class DefItem
    {
        public DefItem(string name, string cmd)
        {
            this.Name = name;
            this.CommandText = cmd;
        }
        /// <summary>
        /// These are properties because DisplayMember binding reads properties, not fields.
        /// </summary>
        public string Name { get; set; }
        public string CommandText { get; set; }
    }
}
