namespace BrireLix.QubeXL.Windows.Forms.Controls
{
    partial class ucTable
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucTable));
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions imageOptions1 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject1 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions imageOptions2 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject2 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.XtraEditors.Controls.EditorButtonImageOptions imageOptions3 = new DevExpress.XtraEditors.Controls.EditorButtonImageOptions();
            DevExpress.Utils.SerializableAppearanceObject serializableAppearanceObject3 = new DevExpress.Utils.SerializableAppearanceObject();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.cMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.columnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repoType = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colFormat = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repoFormat = new DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit();
            this.repositoryItemGridLookUpEditView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.repoSourceCol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repoDescriptionCol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repoKeyCol = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repoDescription = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.col1DArraySort = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnSortDir = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnForEachRow = new DevExpress.XtraGrid.Columns.GridColumn();
            this.columnKey = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMaxCount = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.repoFormatText = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.xtraTabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.tbTableSource = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbTableName = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.checkBoxReadOnly = new System.Windows.Forms.CheckBox();
            this.scriptTab = new DevExpress.XtraTab.XtraTabPage();
            this.cmdOutputTSDef = new DevExpress.XtraEditors.SimpleButton();
            this.cmdCancelCalc1 = new DevExpress.XtraEditors.SimpleButton();
            this.webResults = new Veldevik.Editor.SyntaxEdit(this.components);
            this.labelCacheData = new System.Windows.Forms.Label();
            this.rowsTab = new DevExpress.XtraTab.XtraTabPage();
            this.cmdDeleteRow = new DevExpress.XtraEditors.SimpleButton();
            this.cmdSetFileCacheDependency = new DevExpress.XtraEditors.SimpleButton();
            this.cmdDataScopes = new DevExpress.XtraEditors.SimpleButton();
            this.label5 = new DevExpress.XtraEditors.LabelControl();
            this.cboRowSet = new DevExpress.XtraEditors.ComboBoxEdit();
            this.label4 = new DevExpress.XtraEditors.LabelControl();
            this.cmdCalcTable = new DevExpress.XtraEditors.SimpleButton();
            this.spnWaterFall = new DevExpress.XtraEditors.SpinEdit();
            this.cmdCancelCalc = new DevExpress.XtraEditors.SimpleButton();
            this.cmdNewRow = new DevExpress.XtraEditors.SimpleButton();
            this.tableRowEditor = new Veldevik.Editor.SyntaxEdit(this.components);
            this.labelRowCacheData = new System.Windows.Forms.Label();
            this.docTable = new DevExpress.XtraTab.XtraTabPage();
            this.documentation = new BrireLix.QubeXL.Windows.Forms.Controls.ucDocumentation();
            this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(BrireLix.QubeXL.Windows.Forms.Forms.WaitMain), true, true, typeof(System.Windows.Forms.UserControl));
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoType)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoFormat)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGridLookUpEditView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoDescription)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoFormatText)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.xtraTabPage1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.scriptTab.SuspendLayout();
            this.rowsTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboRowSet.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnWaterFall.Properties)).BeginInit();
            this.docTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControl
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.gridControl, 5);
            this.gridControl.ContextMenuStrip = this.cMenu;
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl.Location = new System.Drawing.Point(3, 30);
            this.gridControl.MainView = this.gridView2;
            this.gridControl.Name = "gridControl";
            this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemMemoEdit1,
            this.repoType,
            this.repoFormatText,
            this.repoDescription,
            this.repoFormat});
            this.gridControl.Size = new System.Drawing.Size(893, 534);
            this.gridControl.TabIndex = 0;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView2});
            // 
            // cMenu
            // 
            this.cMenu.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.cMenu.Name = "cMenu";
            this.cMenu.Size = new System.Drawing.Size(61, 4);
            // 
            // gridView2
            // 
            this.gridView2.ColumnPanelRowHeight = 0;
            this.gridView2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.columnName,
            this.columnType,
            this.colFormat,
            this.repoSourceCol,
            this.repoDescriptionCol,
            this.repoKeyCol,
            this.colDescription,
            this.col1DArraySort,
            this.columnSortDir,
            this.columnForEachRow,
            this.columnKey,
            this.colMaxCount});
            this.gridView2.FixedLineWidth = 4;
            this.gridView2.FooterPanelHeight = 0;
            this.gridView2.GridControl = this.gridControl;
            this.gridView2.GroupRowHeight = 0;
            this.gridView2.LevelIndent = 0;
            this.gridView2.Name = "gridView2";
            this.gridView2.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridView2.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridView2.OptionsLayout.Columns.StoreAllOptions = true;
            this.gridView2.OptionsLayout.Columns.StoreAppearance = true;
            this.gridView2.OptionsLayout.StoreAllOptions = true;
            this.gridView2.OptionsLayout.StoreAppearance = true;
            this.gridView2.OptionsLayout.StoreFormatRules = true;
            this.gridView2.OptionsMenu.ShowConditionalFormattingItem = true;
            this.gridView2.OptionsSelection.MultiSelect = true;
            this.gridView2.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView2.OptionsView.ShowAutoFilterRow = true;
            this.gridView2.PreviewIndent = 0;
            this.gridView2.RowHeight = 0;
            this.gridView2.ViewCaptionHeight = 0;
            this.gridView2.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridView2_PopupMenuShowing);
            this.gridView2.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView2_CellValueChanged);
            this.gridView2.GotFocus += new System.EventHandler(this.gridView2_GotFocus);
            // 
            // columnName
            // 
            this.columnName.Caption = "Name";
            this.columnName.FieldName = "Name";
            this.columnName.Name = "columnName";
            this.columnName.Visible = true;
            this.columnName.VisibleIndex = 0;
            // 
            // columnType
            // 
            this.columnType.Caption = "Type";
            this.columnType.ColumnEdit = this.repoType;
            this.columnType.FieldName = "TypeName";
            this.columnType.Name = "columnType";
            this.columnType.Visible = true;
            this.columnType.VisibleIndex = 1;
            // 
            // repoType
            // 
            this.repoType.AutoHeight = false;
            this.repoType.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repoType.Name = "repoType";
            // 
            // colFormat
            // 
            this.colFormat.Caption = "Format";
            this.colFormat.ColumnEdit = this.repoFormat;
            this.colFormat.FieldName = "Format";
            this.colFormat.Name = "colFormat";
            this.colFormat.Visible = true;
            this.colFormat.VisibleIndex = 2;
            // 
            // repoFormat
            // 
            this.repoFormat.AutoHeight = false;
            this.repoFormat.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repoFormat.Name = "repoFormat";
            this.repoFormat.PopupView = this.repositoryItemGridLookUpEditView1;
            // 
            // repositoryItemGridLookUpEditView1
            // 
            this.repositoryItemGridLookUpEditView1.ColumnPanelRowHeight = 0;
            this.repositoryItemGridLookUpEditView1.FocusRectStyle = DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle.RowFocus;
            this.repositoryItemGridLookUpEditView1.FooterPanelHeight = 0;
            this.repositoryItemGridLookUpEditView1.GroupRowHeight = 0;
            this.repositoryItemGridLookUpEditView1.LevelIndent = 0;
            this.repositoryItemGridLookUpEditView1.Name = "repositoryItemGridLookUpEditView1";
            this.repositoryItemGridLookUpEditView1.OptionsSelection.EnableAppearanceFocusedCell = false;
            this.repositoryItemGridLookUpEditView1.OptionsView.ShowGroupPanel = false;
            this.repositoryItemGridLookUpEditView1.PreviewIndent = 0;
            this.repositoryItemGridLookUpEditView1.RowHeight = 0;
            this.repositoryItemGridLookUpEditView1.ViewCaptionHeight = 0;
            // 
            // repoSourceCol
            // 
            this.repoSourceCol.Caption = "Source";
            this.repoSourceCol.FieldName = "Source";
            this.repoSourceCol.Name = "repoSourceCol";
            this.repoSourceCol.Visible = true;
            this.repoSourceCol.VisibleIndex = 4;
            // 
            // repoDescriptionCol
            // 
            this.repoDescriptionCol.Caption = "Description";
            this.repoDescriptionCol.FieldName = "Description";
            this.repoDescriptionCol.Name = "repoDescriptionCol";
            this.repoDescriptionCol.ToolTip = resources.GetString("repoDescriptionCol.ToolTip");
            this.repoDescriptionCol.Visible = true;
            this.repoDescriptionCol.VisibleIndex = 5;
            // 
            // repoKeyCol
            // 
            this.repoKeyCol.Caption = "Key";
            this.repoKeyCol.FieldName = "Key";
            this.repoKeyCol.Name = "repoKeyCol";
            this.repoKeyCol.Visible = true;
            this.repoKeyCol.VisibleIndex = 3;
            // 
            // colDescription
            // 
            this.colDescription.Caption = "Description";
            this.colDescription.ColumnEdit = this.repoDescription;
            this.colDescription.FieldName = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.Visible = true;
            this.colDescription.VisibleIndex = 6;
            // 
            // repoDescription
            // 
            this.repoDescription.AutoHeight = false;
            this.repoDescription.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repoDescription.Name = "repoDescription";
            // 
            // col1DArraySort
            // 
            this.col1DArraySort.Caption = "Key";
            this.col1DArraySort.FieldName = "Key";
            this.col1DArraySort.Name = "col1DArraySort";
            this.col1DArraySort.Visible = true;
            this.col1DArraySort.VisibleIndex = 8;
            // 
            // columnSortDir
            // 
            this.columnSortDir.Caption = "1D Sort Case-Sensitive";
            this.columnSortDir.FieldName = "SortCaseSensitive";
            this.columnSortDir.Name = "columnSortDir";
            this.columnSortDir.Visible = true;
            this.columnSortDir.VisibleIndex = 7;
            // 
            // columnForEachRow
            // 
            this.columnForEachRow.Caption = "Descending";
            this.columnForEachRow.FieldName = "Descending";
            this.columnForEachRow.Name = "columnForEachRow";
            this.columnForEachRow.Visible = true;
            this.columnForEachRow.VisibleIndex = 9;
            // 
            // columnKey
            // 
            this.columnKey.Caption = "ForEachRow";
            this.columnKey.FieldName = "ForEachRow";
            this.columnKey.Name = "columnKey";
            this.columnKey.Visible = true;
            this.columnKey.VisibleIndex = 10;
            // 
            // colMaxCount
            // 
            this.colMaxCount.Caption = "Max Count";
            this.colMaxCount.FieldName = "MaxCount";
            this.colMaxCount.Name = "colMaxCount";
            this.colMaxCount.Visible = true;
            this.colMaxCount.VisibleIndex = 11;
            // 
            // repositoryItemMemoEdit1
            // 
            this.repositoryItemMemoEdit1.Name = "repositoryItemMemoEdit1";
            // 
            // repoFormatText
            // 
            this.repoFormatText.Name = "repoFormatText";
            // 
            // xtraTabControl1
            // 
            imageOptions1.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("imageOptions1.SvgImage")));
            imageOptions1.SvgImageSize = new System.Drawing.Size(16, 16);
            imageOptions2.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("imageOptions2.SvgImage")));
            imageOptions2.SvgImageSize = new System.Drawing.Size(16, 16);
            imageOptions3.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("imageOptions3.SvgImage")));
            imageOptions3.SvgImageSize = new System.Drawing.Size(16, 16);
            this.xtraTabControl1.CustomHeaderButtons.AddRange(new DevExpress.XtraTab.Buttons.CustomHeaderButton[] {
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "SaveCol", -1, true, true, imageOptions1, serializableAppearanceObject1, "SaveCol", null, null),
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "LoadCol", -1, true, true, imageOptions2, serializableAppearanceObject2, "LoadCol", null, null),
            new DevExpress.XtraTab.Buttons.CustomHeaderButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph, "Excel", -1, true, true, imageOptions3, serializableAppearanceObject3, "Excel", null, null)});
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Name = "xtraTabControl1";
            this.xtraTabControl1.SelectedTabPage = this.xtraTabPage1;
            this.xtraTabControl1.Size = new System.Drawing.Size(901, 593);
            this.xtraTabControl1.TabIndex = 1;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.xtraTabPage1,
            this.scriptTab,
            this.rowsTab,
            this.docTable});
            this.xtraTabControl1.SelectedPageChanged += new DevExpress.XtraTab.TabPageChangedEventHandler(this.xtraTabControl1_SelectedPageChanged);
            this.xtraTabControl1.CustomHeaderButtonClick += new DevExpress.XtraTab.ViewInfo.CustomHeaderButtonEventHandler(this.xtraTabControl1_CustomHeaderButtonClick);
            // 
            // xtraTabPage1
            // 
            this.xtraTabPage1.Controls.Add(this.tableLayoutPanel1);
            this.xtraTabPage1.Name = "xtraTabPage1";
            this.xtraTabPage1.Size = new System.Drawing.Size(899, 567);
            this.xtraTabPage1.Text = "Columns";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.ColumnCount = 5;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.tbTableSource, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.label3, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.gridControl, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.tbTableName, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.checkBoxReadOnly, 2, 0);
            this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(899, 567);
            this.tableLayoutPanel1.TabIndex = 2;
            // 
            // tbTableSource
            // 
            this.tbTableSource.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tbTableSource.Location = new System.Drawing.Point(494, 3);
            this.tbTableSource.Multiline = true;
            this.tbTableSource.Name = "tbTableSource";
            this.tbTableSource.Size = new System.Drawing.Size(402, 21);
            this.tbTableSource.TabIndex = 5;
            this.toolTip1.SetToolTip(this.tbTableSource, "The source or documentation where this data comes from. Can set URL (http://...), " +
        "File location(file://...), or text \r\ndescription. Used to cache web pages and h" +
        "ave a source of record for the data.");
            this.tbTableSource.Leave += new System.EventHandler(this.tbTableSource_Leave);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label3.Location = new System.Drawing.Point(444, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(44, 27);
            this.label3.TabIndex = 4;
            this.label3.Text = "Source";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tbTableName
            // 
            this.tbTableName.Location = new System.Drawing.Point(47, 3);
            this.tbTableName.Name = "tbTableName";
            this.tbTableName.Size = new System.Drawing.Size(309, 21);
            this.tbTableName.TabIndex = 1;
            this.toolTip1.SetToolTip(this.tbTableName, "The name of the script.");
            this.tbTableName.Leave += new System.EventHandler(this.tbTableName_Leave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(3, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(38, 27);
            this.label2.TabIndex = 2;
            this.label2.Text = "Name";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // checkBoxReadOnly
            // 
            this.checkBoxReadOnly.AutoSize = true;
            this.checkBoxReadOnly.Dock = System.Windows.Forms.DockStyle.Fill;
            this.checkBoxReadOnly.Location = new System.Drawing.Point(362, 3);
            this.checkBoxReadOnly.Name = "checkBoxReadOnly";
            this.checkBoxReadOnly.Size = new System.Drawing.Size(76, 21);
            this.checkBoxReadOnly.TabIndex = 3;
            this.checkBoxReadOnly.Text = "Read Only";
            this.toolTip1.SetToolTip(this.checkBoxReadOnly, "If checked, the script cannot be edited within QubeXL");
            this.checkBoxReadOnly.UseVisualStyleBackColor = true;
            this.checkBoxReadOnly.CheckedChanged += new System.EventHandler(this.checkBoxReadOnly_CheckedChanged);
            // 
            // scriptTab
            // 
            this.scriptTab.Controls.Add(this.cmdOutputTSDef);
            this.scriptTab.Controls.Add(this.cmdCancelCalc1);
            this.scriptTab.Controls.Add(this.webResults);
            this.scriptTab.Controls.Add(this.labelCacheData);
            this.scriptTab.Name = "scriptTab";
            this.scriptTab.Size = new System.Drawing.Size(899, 567);
            toolTipItem1.Text = "Programabilty";
            superToolTip1.Items.Add(toolTipItem1);
            this.scriptTab.SuperTip = superToolTip1;
            this.scriptTab.Text = "Table Script";
            // 
            // cmdOutputTSDef
            // 
            this.cmdOutputTSDef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOutputTSDef.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("cmdOutputTSDef.ImageOptions.SvgImage")));
            this.cmdOutputTSDef.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.cmdOutputTSDef.Location = new System.Drawing.Point(761, 6);
            this.cmdOutputTSDef.Name = "cmdOutputTSDef";
            this.cmdOutputTSDef.Size = new System.Drawing.Size(85, 22);
            this.cmdOutputTSDef.TabIndex = 12;
            this.cmdOutputTSDef.Text = "Cancel Calc";
            this.cmdOutputTSDef.Visible = false;
            this.cmdOutputTSDef.Click += new System.EventHandler(this.cmdCancelCalc1_Click);
            // 
            // cmdCancelCalc1
            // 
            this.cmdCancelCalc1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancelCalc1.AutoSize = true;
            this.cmdCancelCalc1.Location = new System.Drawing.Point(863, 6);
            this.cmdCancelCalc1.Margin = new System.Windows.Forms.Padding(1);
            this.cmdCancelCalc1.Name = "cmdCancelCalc1";
            this.cmdCancelCalc1.Size = new System.Drawing.Size(28, 22);
            this.cmdCancelCalc1.TabIndex = 11;
            this.cmdCancelCalc1.Text = "Run";
            this.cmdCancelCalc1.Click += new System.EventHandler(this.btnRun_Click);
            // 
            // webResults
            // 
            this.webResults.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.webResults.BackColor = System.Drawing.SystemColors.Window;
            this.webResults.CodeCompletionChars = new char[] {
        '.',
        '(',
        '['};
            this.webResults.ForeColor = System.Drawing.SystemColors.WindowText;
            this.webResults.Gutter.Options = ((Veldevik.Editor.GutterOptions)(((Veldevik.Editor.GutterOptions.PaintLineNumbers | Veldevik.Editor.GutterOptions.PaintLineModificators) 
            | Veldevik.Editor.GutterOptions.PaintLinesBeyondEof)));
            this.webResults.Location = new System.Drawing.Point(2, 42);
            this.webResults.Margin = new System.Windows.Forms.Padding(1);
            this.webResults.Name = "webResults";
            this.webResults.Size = new System.Drawing.Size(896, 524);
            this.webResults.TabIndex = 10;
            this.webResults.Text = "";
            // 
            // labelCacheData
            // 
            this.labelCacheData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelCacheData.Location = new System.Drawing.Point(9, 389);
            this.labelCacheData.Name = "labelCacheData";
            this.labelCacheData.Size = new System.Drawing.Size(800, 35);
            this.labelCacheData.TabIndex = 9;
            this.labelCacheData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // rowsTab
            // 
            this.rowsTab.Controls.Add(this.cmdDeleteRow);
            this.rowsTab.Controls.Add(this.cmdSetFileCacheDependency);
            this.rowsTab.Controls.Add(this.cmdDataScopes);
            this.rowsTab.Controls.Add(this.label5);
            this.rowsTab.Controls.Add(this.cboRowSet);
            this.rowsTab.Controls.Add(this.label4);
            this.rowsTab.Controls.Add(this.cmdCalcTable);
            this.rowsTab.Controls.Add(this.spnWaterFall);
            this.rowsTab.Controls.Add(this.cmdCancelCalc);
            this.rowsTab.Controls.Add(this.cmdNewRow);
            this.rowsTab.Controls.Add(this.tableRowEditor);
            this.rowsTab.Controls.Add(this.labelRowCacheData);
            this.rowsTab.Name = "rowsTab";
            this.rowsTab.Size = new System.Drawing.Size(899, 567);
            toolTipItem2.Text = "Programatic Data";
            superToolTip2.Items.Add(toolTipItem2);
            this.rowsTab.SuperTip = superToolTip2;
            this.rowsTab.Text = "Rows";
            // 
            // cmdDeleteRow
            // 
            this.cmdDeleteRow.Location = new System.Drawing.Point(116, 38);
            this.cmdDeleteRow.Name = "cmdDeleteRow";
            this.cmdDeleteRow.Size = new System.Drawing.Size(54, 21);
            this.cmdDeleteRow.TabIndex = 24;
            this.cmdDeleteRow.Text = "Delete";
            this.cmdDeleteRow.ToolTip = "Delete the row set";
            this.cmdDeleteRow.Click += new System.EventHandler(this.cmdDeleteRow_Click);
            // 
            // cmdSetFileCacheDependency
            // 
            this.cmdSetFileCacheDependency.Location = new System.Drawing.Point(59, 38);
            this.cmdSetFileCacheDependency.Name = "cmdSetFileCacheDependency";
            this.cmdSetFileCacheDependency.Size = new System.Drawing.Size(51, 21);
            this.cmdSetFileCacheDependency.TabIndex = 23;
            this.cmdSetFileCacheDependency.Text = "Rename";
            this.cmdSetFileCacheDependency.ToolTip = "Select a file that this calculation will wait for if changed before calculation, i" +
    "f defined";
            this.cmdSetFileCacheDependency.Click += new System.EventHandler(this.cmdRenameRowSet_Click);
            // 
            // cmdDataScopes
            // 
            this.cmdDataScopes.Location = new System.Drawing.Point(9, 38);
            this.cmdDataScopes.Name = "cmdDataScopes";
            this.cmdDataScopes.Size = new System.Drawing.Size(44, 21);
            this.cmdDataScopes.TabIndex = 22;
            this.cmdDataScopes.Text = "New";
            this.cmdDataScopes.ToolTip = "Create a new row set";
            this.cmdDataScopes.Click += new System.EventHandler(this.cmdNewRowSet_Click);
            // 
            // label5
            // 
            this.label5.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.label5.Location = new System.Drawing.Point(722, 10);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(25, 13);
            this.label5.TabIndex = 21;
            this.label5.Text = "Scope";
            // 
            // cboRowSet
            // 
            this.cboRowSet.Location = new System.Drawing.Point(101, 7);
            this.cboRowSet.Name = "cboRowSet";
            this.cboRowSet.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cboRowSet.Size = new System.Drawing.Size(127, 20);
            this.cboRowSet.TabIndex = 20;
            this.cboRowSet.ToolTip = "Select the scope (calculation group) to edit";
            this.cboRowSet.SelectedIndexChanged += new System.EventHandler(this.cboRowSet_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.Location = new System.Drawing.Point(7, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(88, 13);
            this.label4.TabIndex = 19;
            this.label4.Text = "Calculation Group";
            // 
            // cmdCalcTable
            // 
            this.cmdCalcTable.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCalcTable.Location = new System.Drawing.Point(722, 38);
            this.cmdCalcTable.Name = "cmdCalcTable";
            this.cmdCalcTable.Size = new System.Drawing.Size(67, 21);
            this.cmdCalcTable.TabIndex = 18;
            this.cmdCalcTable.Text = "Calculate";
            this.cmdCalcTable.ToolTip = "Execute the current code, or the specified row if Run All is checked";
            this.cmdCalcTable.Click += new System.EventHandler(this.cmdCalcTable_Click);
            // 
            // spnWaterFall
            // 
            this.spnWaterFall.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.spnWaterFall.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spnWaterFall.Location = new System.Drawing.Point(751, 7);
            this.spnWaterFall.Margin = new System.Windows.Forms.Padding(1);
            this.spnWaterFall.Name = "spnWaterFall";
            this.spnWaterFall.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spnWaterFall.Properties.IsFloatValue = false;
            this.spnWaterFall.Properties.MaskSettings.Set("MaskManagerType", typeof(DevExpress.Data.Mask.RegExMaskManager));
            this.spnWaterFall.Size = new System.Drawing.Size(100, 20);
            this.spnWaterFall.TabIndex = 17;
            this.spnWaterFall.ToolTip = "Select this check box to execute all rows at once, instead of independently. This" +
    " may be needed for complex \r\nTime-Dependent calcnatioons.";
            // 
            // cmdCancelCalc
            // 
            this.cmdCancelCalc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCancelCalc.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("cmdCancelCalc.ImageOptions.SvgImage")));
            this.cmdCancelCalc.ImageOptions.SvgImageSize = new System.Drawing.Size(16, 16);
            this.cmdCancelCalc.Location = new System.Drawing.Point(823, 37);
            this.cmdCancelCalc.Name = "cmdCancelCalc";
            this.cmdCancelCalc.Size = new System.Drawing.Size(67, 22);
            this.cmdCancelCalc.TabIndex = 16;
            this.cmdCancelCalc.Text = "Cancel Calc";
            this.cmdCancelCalc.Visible = false;
            this.cmdCancelCalc.Click += new System.EventHandler(this.cmdCancelCalc_Click);
            // 
            // cmdNewRow
            // 
            this.cmdNewRow.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdNewRow.AutoSize = true;
            this.cmdNewRow.Location = new System.Drawing.Point(859, 6);
            this.cmdNewRow.Margin = new System.Windows.Forms.Padding(1);
            this.cmdNewRow.Name = "cmdNewRow";
            this.cmdNewRow.Size = new System.Drawing.Size(28, 22);
            this.cmdNewRow.TabIndex = 15;
            this.cmdNewRow.Text = "Run";
            this.cmdNewRow.Click += new System.EventHandler(this.cmdRun_Click);
            // 
            // tableRowEditor
            // 
            this.tableRowEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableRowEditor.BackColor = System.Drawing.SystemColors.Window;
            this.tableRowEditor.CodeCompletionChars = new char[] {
        '.',
        '(',
        '['};
            this.tableRowEditor.ForeColor = System.Drawing.SystemColors.WindowText;
            this.tableRowEditor.Gutter.Options = ((Veldevik.Editor.GutterOptions)(((Veldevik.Editor.GutterOptions.PaintLineNumbers | Veldevik.Editor.GutterOptions.PaintLineModificators) 
            | Veldevik.Editor.GutterOptions.PaintLinesBeyondEof)));
            this.tableRowEditor.Location = new System.Drawing.Point(7, 63);
            this.tableRowEditor.Margin = new System.Windows.Forms.Padding(1);
            this.tableRowEditor.Name = "tableRowEditor";
            this.tableRowEditor.Size = new System.Drawing.Size(891, 503);
            this.tableRowEditor.TabIndex = 14;
            this.tableRowEditor.Text = "";
            this.tableRowEditor.TextChanged += new System.EventHandler(this.tableRowEditor_TextChanged);
            // 
            // labelRowCacheData
            // 
            this.labelRowCacheData.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.labelRowCacheData.Location = new System.Drawing.Point(14, 389);
            this.labelRowCacheData.Name = "labelRowCacheData";
            this.labelRowCacheData.Size = new System.Drawing.Size(784, 35);
            this.labelRowCacheData.TabIndex = 13;
            this.labelRowCacheData.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // docTable
            // 
            this.docTable.Controls.Add(this.documentation);
            this.docTable.Name = "docTable";
            this.docTable.Size = new System.Drawing.Size(899, 567);
            this.docTable.Text = "Documentation";
            // 
            // documentation
            // 
            this.documentation.Dock = System.Windows.Forms.DockStyle.Fill;
            this.documentation.Documentable = null;
            this.documentation.HtmlText = resources.GetString("documentation.HtmlText");
            this.documentation.Location = new System.Drawing.Point(0, 0);
            this.documentation.Margin = new System.Windows.Forms.Padding(8);
            this.documentation.Name = "documentation";
            this.documentation.ReadOnly = false;
            this.documentation.RtfText = resources.GetString("documentation.RtfText");
            this.documentation.Size = new System.Drawing.Size(899, 567);
            this.documentation.TabIndex = 0;
            // 
            // splashScreenManager1
            // 
            this.splashScreenManager1.ClosingDelay = 500;
            // 
            // ucTable
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl1);
            this.Name = "ucTable";
            this.Size = new System.Drawing.Size(901, 593);
            this.Load += new System.EventHandler(this.ucTable_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoType)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoFormat)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemGridLookUpEditView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoDescription)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repoFormatText)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.xtraTabPage1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.scriptTab.ResumeLayout(false);
            this.scriptTab.PerformLayout();
            this.rowsTab.ResumeLayout(false);
            this.rowsTab.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cboRowSet.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spnWaterFall.Properties)).EndInit();
            this.docTable.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraGrid.Columns.GridColumn columnName;
        private DevExpress.XtraGrid.Columns.GridColumn columnType;
        private DevExpress.XtraGrid.Columns.GridColumn colFormat;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repoType;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repoFormatText;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repoDescription;
        private System.Windows.Forms.ContextMenuStrip cMenu;
        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage xtraTabPage1;
        private DevExpress.XtraTab.XtraTabPage scriptTab;
        private Veldevik.Editor.SyntaxEdit webResults;
        private System.Windows.Forms.Label labelCacheData;
        private DevExpress.XtraTab.XtraTabPage rowsTab;
        private ucDocumentation documentation;
        private DevExpress.XtraTab.XtraTabPage docTable;
        private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1;
        private DevExpress.XtraGrid.Columns.GridColumn col1DArraySort;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private System.Windows.Forms.TextBox tbTableSource;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbTableName;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox checkBoxReadOnly;
        private DevExpress.XtraGrid.Columns.GridColumn repoSourceCol;
        private DevExpress.XtraGrid.Columns.GridColumn repoDescriptionCol;
        private DevExpress.XtraGrid.Columns.GridColumn repoKeyCol;
        private DevExpress.XtraGrid.Columns.GridColumn colDescription;
        private DevExpress.XtraGrid.Columns.GridColumn columnSortDir;
        private DevExpress.XtraGrid.Columns.GridColumn columnForEachRow;
        private DevExpress.XtraGrid.Columns.GridColumn columnKey;
        private DevExpress.XtraEditors.Repository.RepositoryItemGridLookUpEdit repoFormat;
        private DevExpress.XtraGrid.Views.Grid.GridView repositoryItemGridLookUpEditView1;
        private DevExpress.XtraEditors.SimpleButton cmdOutputTSDef;
        private DevExpress.XtraEditors.SimpleButton cmdCancelCalc1;
        private DevExpress.XtraEditors.SimpleButton cmdDeleteRow;
        private DevExpress.XtraEditors.SimpleButton cmdSetFileCacheDependency;
        private DevExpress.XtraEditors.SimpleButton cmdDataScopes;
        private DevExpress.XtraEditors.LabelControl label5;
        private DevExpress.XtraEditors.ComboBoxEdit cboRowSet;
        private DevExpress.XtraEditors.LabelControl label4;
        private DevExpress.XtraEditors.SimpleButton cmdCalcTable;
        private DevExpress.XtraEditors.SpinEdit spnWaterFall;
        private DevExpress.XtraEditors.SimpleButton cmdCancelCalc;
        private DevExpress.XtraEditors.SimpleButton cmdNewRow;
        private Veldevik.Editor.SyntaxEdit tableRowEditor;
        private System.Windows.Forms.Label labelRowCacheData;
        private DevExpress.XtraGrid.Columns.GridColumn colMaxCount;
        private System.Windows.Forms.ToolTip toolTip1;
    }
}
