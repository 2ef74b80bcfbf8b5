namespace BrireLix.Spatial.Controls
{
    partial class frmMatchPoints
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmMatchPoints));
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem6 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem6 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem7 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem7 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip8 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem8 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem8 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip9 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem9 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem9 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip10 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem10 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem10 = new DevExpress.Utils.ToolTipItem();
            this.tabUsing = new System.Windows.Forms.TabControl();
            this.tpByLayer = new System.Windows.Forms.TabPage();
            this.cbUsingBaseLayer = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.label1 = new System.Windows.Forms.Label();
            this.tpByShapeFile = new System.Windows.Forms.TabPage();
            this.lblShapeFilePrompt = new System.Windows.Forms.Label();
            this.cmdBrowseShape = new DevExpress.XtraEditors.SimpleButton();
            this.txtShapeFile = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gdColumns = new DevExpress.XtraGrid.GridControl();
            this.ctxMatches = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showInResultsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.computeIgnoreWordsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gvColumns = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcInMatchColumns = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemChkInputCols = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.gcBaseMatchColumns = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemChkBaseColumns = new DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit();
            this.gcSeparators = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcIgnoreChars = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcIgnoreWords = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoExEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit();
            this.gcWeighting = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemWeightEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.cmdMatch = new DevExpress.XtraEditors.SimpleButton();
            this.label3 = new System.Windows.Forms.Label();
            this.tmrProgress = new System.Windows.Forms.Timer(this.components);
            this.cbLayerToMatchFrom = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.tabMain = new DevExpress.XtraTab.XtraTabControl();
            this.tpSettings = new DevExpress.XtraTab.XtraTabPage();
            this.tpResults = new DevExpress.XtraTab.XtraTabPage();
            this.gdResults = new DevExpress.XtraGrid.GridControl();
            this.ctxResults = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.candidatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unmatchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectInGraphicsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unselectInGraphicsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copySelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gvResults = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barChkSelectedOnly = new DevExpress.XtraBars.BarCheckItem();
            this.barEditSearchRadius = new DevExpress.XtraBars.BarEditItem();
            this.repNumSearchRadius = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.barEditMaxCandidates = new DevExpress.XtraBars.BarEditItem();
            this.repNumMaxCandidates = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.barStsProgress = new DevExpress.XtraBars.BarEditItem();
            this.repProgressBar = new DevExpress.XtraEditors.Repository.RepositoryItemProgressBar();
            this.barBtnShowCandidates = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnMakeUnmatched = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnExportExcel = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnExportCsv = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnCopy = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnAddColumns = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnSaveWorkToFile = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnRestoreWorkFromFile = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnFreezeSort = new DevExpress.XtraBars.BarButtonItem();
            this.rbpHome = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rbpResults = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.rpgExport = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonStatusBar1 = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.splshMain = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::BrireLix.Spatial.Controls.Forms.WaitForm), true, true);
            this.tabUsing.SuspendLayout();
            this.tpByLayer.SuspendLayout();
            this.tpByShapeFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdColumns)).BeginInit();
            this.ctxMatches.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemChkInputCols)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemChkBaseColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoExEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemWeightEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).BeginInit();
            this.tabMain.SuspendLayout();
            this.tpSettings.SuspendLayout();
            this.tpResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdResults)).BeginInit();
            this.ctxResults.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvResults)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repNumSearchRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repNumMaxCandidates)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repProgressBar)).BeginInit();
            this.SuspendLayout();
            // 
            // tabUsing
            // 
            this.tabUsing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabUsing.Controls.Add(this.tpByLayer);
            this.tabUsing.Controls.Add(this.tpByShapeFile);
            this.tabUsing.Location = new System.Drawing.Point(8, 53);
            this.tabUsing.Margin = new System.Windows.Forms.Padding(5);
            this.tabUsing.Name = "tabUsing";
            this.tabUsing.SelectedIndex = 0;
            this.tabUsing.Size = new System.Drawing.Size(1830, 150);
            this.tabUsing.TabIndex = 0;
            // 
            // tpByLayer
            // 
            this.tpByLayer.Controls.Add(this.cbUsingBaseLayer);
            this.tpByLayer.Controls.Add(this.label1);
            this.tpByLayer.Location = new System.Drawing.Point(4, 32);
            this.tpByLayer.Margin = new System.Windows.Forms.Padding(5);
            this.tpByLayer.Name = "tpByLayer";
            this.tpByLayer.Padding = new System.Windows.Forms.Padding(5);
            this.tpByLayer.Size = new System.Drawing.Size(1822, 114);
            this.tpByLayer.TabIndex = 0;
            this.tpByLayer.Text = "Match to layer";
            this.tpByLayer.UseVisualStyleBackColor = true;
            // 
            // cbUsingBaseLayer
            // 
            this.cbUsingBaseLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbUsingBaseLayer.ExcludeBackground = true;
            this.cbUsingBaseLayer.Location = new System.Drawing.Point(78, 11);
            this.cbUsingBaseLayer.Manager = null;
            this.cbUsingBaseLayer.Margin = new System.Windows.Forms.Padding(10, 11, 10, 11);
            this.cbUsingBaseLayer.Name = "cbUsingBaseLayer";
            this.cbUsingBaseLayer.OnlyWithData = true;
            this.cbUsingBaseLayer.SelectedLayer = null;
            this.cbUsingBaseLayer.Size = new System.Drawing.Size(1725, 37);
            this.cbUsingBaseLayer.TabIndex = 3;
            this.cbUsingBaseLayer.SelectedLayerChanged += new System.EventHandler(this.cbUsingLayer_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 16);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(66, 24);
            this.label1.TabIndex = 0;
            this.label1.Text = "Layer:";
            // 
            // tpByShapeFile
            // 
            this.tpByShapeFile.Controls.Add(this.lblShapeFilePrompt);
            this.tpByShapeFile.Controls.Add(this.cmdBrowseShape);
            this.tpByShapeFile.Controls.Add(this.txtShapeFile);
            this.tpByShapeFile.Controls.Add(this.label2);
            this.tpByShapeFile.Location = new System.Drawing.Point(4, 32);
            this.tpByShapeFile.Margin = new System.Windows.Forms.Padding(5);
            this.tpByShapeFile.Name = "tpByShapeFile";
            this.tpByShapeFile.Padding = new System.Windows.Forms.Padding(5);
            this.tpByShapeFile.Size = new System.Drawing.Size(1822, 114);
            this.tpByShapeFile.TabIndex = 1;
            this.tpByShapeFile.Text = "Match to ShapeFile";
            this.tpByShapeFile.UseVisualStyleBackColor = true;
            // 
            // lblShapeFilePrompt
            // 
            this.lblShapeFilePrompt.AutoSize = true;
            this.lblShapeFilePrompt.ForeColor = System.Drawing.Color.LightCoral;
            this.lblShapeFilePrompt.Location = new System.Drawing.Point(13, 58);
            this.lblShapeFilePrompt.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.lblShapeFilePrompt.Name = "lblShapeFilePrompt";
            this.lblShapeFilePrompt.Size = new System.Drawing.Size(206, 24);
            this.lblShapeFilePrompt.TabIndex = 3;
            this.lblShapeFilePrompt.Text = "No Shapefile specified";
            // 
            // cmdBrowseShape
            // 
            this.cmdBrowseShape.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseShape.Location = new System.Drawing.Point(1753, 9);
            this.cmdBrowseShape.Margin = new System.Windows.Forms.Padding(5);
            this.cmdBrowseShape.Name = "cmdBrowseShape";
            this.cmdBrowseShape.Size = new System.Drawing.Size(50, 41);
            this.cmdBrowseShape.TabIndex = 2;
            this.cmdBrowseShape.Text = "...";
            this.cmdBrowseShape.Click += new System.EventHandler(this.cmdBrowseShape_Click);
            // 
            // txtShapeFile
            // 
            this.txtShapeFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtShapeFile.Location = new System.Drawing.Point(158, 12);
            this.txtShapeFile.Margin = new System.Windows.Forms.Padding(5);
            this.txtShapeFile.Name = "txtShapeFile";
            this.txtShapeFile.ReadOnly = true;
            this.txtShapeFile.Size = new System.Drawing.Size(1582, 30);
            this.txtShapeFile.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 18);
            this.label2.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(151, 24);
            this.label2.TabIndex = 0;
            this.label2.Text = "Shape file path:";
            // 
            // gdColumns
            // 
            this.gdColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gdColumns.ContextMenuStrip = this.ctxMatches;
            this.gdColumns.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(5);
            this.gdColumns.Location = new System.Drawing.Point(15, 214);
            this.gdColumns.MainView = this.gvColumns;
            this.gdColumns.Margin = new System.Windows.Forms.Padding(5);
            this.gdColumns.Name = "gdColumns";
            this.gdColumns.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemChkInputCols,
            this.repositoryItemWeightEdit,
            this.repositoryItemChkBaseColumns,
            this.repositoryItemMemoExEdit});
            this.gdColumns.Size = new System.Drawing.Size(1830, 463);
            this.gdColumns.TabIndex = 1;
            this.gdColumns.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvColumns});
            // 
            // ctxMatches
            // 
            this.ctxMatches.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.ctxMatches.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem,
            this.showInResultsToolStripMenuItem,
            this.computeIgnoreWordsToolStripMenuItem});
            this.ctxMatches.Name = "ctxMatches";
            this.ctxMatches.Size = new System.Drawing.Size(310, 106);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.dialogueHeaderClose;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(309, 34);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.DeleteToolStripMenuItem_Click);
            // 
            // showInResultsToolStripMenuItem
            // 
            this.showInResultsToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.MouseMode_32x32;
            this.showInResultsToolStripMenuItem.Name = "showInResultsToolStripMenuItem";
            this.showInResultsToolStripMenuItem.Size = new System.Drawing.Size(309, 34);
            this.showInResultsToolStripMenuItem.Text = "Show in Results";
            this.showInResultsToolStripMenuItem.Click += new System.EventHandler(this.ShowInResultsToolStripMenuItem_Click);
            // 
            // computeIgnoreWordsToolStripMenuItem
            // 
            this.computeIgnoreWordsToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.BOReport2_32x32;
            this.computeIgnoreWordsToolStripMenuItem.Name = "computeIgnoreWordsToolStripMenuItem";
            this.computeIgnoreWordsToolStripMenuItem.Size = new System.Drawing.Size(309, 34);
            this.computeIgnoreWordsToolStripMenuItem.Text = "Compute ignore words";
            this.computeIgnoreWordsToolStripMenuItem.Click += new System.EventHandler(this.ComputeIgnoreWordsToolStripMenuItem_Click);
            // 
            // gvColumns
            // 
            this.gvColumns.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcInMatchColumns,
            this.gcBaseMatchColumns,
            this.gcSeparators,
            this.gcIgnoreChars,
            this.gcIgnoreWords,
            this.gcWeighting});
            this.gvColumns.DetailHeight = 619;
            this.gvColumns.FixedLineWidth = 4;
            this.gvColumns.GridControl = this.gdColumns;
            this.gvColumns.Name = "gvColumns";
            this.gvColumns.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvColumns.OptionsView.ShowGroupPanel = false;
            // 
            // gcInMatchColumns
            // 
            this.gcInMatchColumns.Caption = "In Match Columns";
            this.gcInMatchColumns.ColumnEdit = this.repositoryItemChkInputCols;
            this.gcInMatchColumns.FieldName = "InMatchColumns";
            this.gcInMatchColumns.MinWidth = 33;
            this.gcInMatchColumns.Name = "gcInMatchColumns";
            this.gcInMatchColumns.ToolTip = "Columns to match from input data. They are concatenated into one string and then processed and matched";
            this.gcInMatchColumns.Visible = true;
            this.gcInMatchColumns.VisibleIndex = 0;
            this.gcInMatchColumns.Width = 125;
            // 
            // repositoryItemChkInputCols
            // 
            this.repositoryItemChkInputCols.AutoHeight = false;
            this.repositoryItemChkInputCols.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemChkInputCols.Name = "repositoryItemChkInputCols";
            // 
            // gcBaseMatchColumns
            // 
            this.gcBaseMatchColumns.Caption = "Base Match Columns";
            this.gcBaseMatchColumns.ColumnEdit = this.repositoryItemChkBaseColumns;
            this.gcBaseMatchColumns.FieldName = "BaseMatchColumns";
            this.gcBaseMatchColumns.MinWidth = 33;
            this.gcBaseMatchColumns.Name = "gcBaseMatchColumns";
            this.gcBaseMatchColumns.ToolTip = "Columns to match from base reference data";
            this.gcBaseMatchColumns.Visible = true;
            this.gcBaseMatchColumns.VisibleIndex = 1;
            this.gcBaseMatchColumns.Width = 125;
            // 
            // repositoryItemChkBaseColumns
            // 
            this.repositoryItemChkBaseColumns.AutoHeight = false;
            this.repositoryItemChkBaseColumns.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemChkBaseColumns.Name = "repositoryItemChkBaseColumns";
            // 
            // gcSeparators
            // 
            this.gcSeparators.Caption = "Separators";
            this.gcSeparators.FieldName = "Separators";
            this.gcSeparators.MinWidth = 33;
            this.gcSeparators.Name = "gcSeparators";
            this.gcSeparators.ToolTip = "Characters that separate words";
            this.gcSeparators.Visible = true;
            this.gcSeparators.VisibleIndex = 2;
            this.gcSeparators.Width = 125;
            // 
            // gcIgnoreChars
            // 
            this.gcIgnoreChars.Caption = "Ignore Characters";
            this.gcIgnoreChars.FieldName = "IgnoreChars";
            this.gcIgnoreChars.MinWidth = 33;
            this.gcIgnoreChars.Name = "gcIgnoreChars";
            this.gcIgnoreChars.ToolTip = "Characters to remove from input string";
            this.gcIgnoreChars.Visible = true;
            this.gcIgnoreChars.VisibleIndex = 3;
            this.gcIgnoreChars.Width = 125;
            // 
            // gcIgnoreWords
            // 
            this.gcIgnoreWords.Caption = "Ignore Words";
            this.gcIgnoreWords.ColumnEdit = this.repositoryItemMemoExEdit;
            this.gcIgnoreWords.FieldName = "IgnoreWords";
            this.gcIgnoreWords.MinWidth = 33;
            this.gcIgnoreWords.Name = "gcIgnoreWords";
            this.gcIgnoreWords.ToolTip = "Words to ignore in matching";
            this.gcIgnoreWords.Visible = true;
            this.gcIgnoreWords.VisibleIndex = 4;
            this.gcIgnoreWords.Width = 125;
            // 
            // repositoryItemMemoExEdit
            // 
            this.repositoryItemMemoExEdit.AutoHeight = false;
            this.repositoryItemMemoExEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemMemoExEdit.Name = "repositoryItemMemoExEdit";
            // 
            // gcWeighting
            // 
            this.gcWeighting.Caption = "Weighting";
            this.gcWeighting.ColumnEdit = this.repositoryItemWeightEdit;
            this.gcWeighting.DisplayFormat.FormatString = "0.00";
            this.gcWeighting.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gcWeighting.FieldName = "Weighting";
            this.gcWeighting.MinWidth = 33;
            this.gcWeighting.Name = "gcWeighting";
            this.gcWeighting.ToolTip = "Weighting of this columns score. Total score is the sum of the weighting and the percentage match.";
            this.gcWeighting.Visible = true;
            this.gcWeighting.VisibleIndex = 5;
            this.gcWeighting.Width = 125;
            // 
            // repositoryItemWeightEdit
            // 
            this.repositoryItemWeightEdit.AutoHeight = false;
            this.repositoryItemWeightEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemWeightEdit.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.repositoryItemWeightEdit.Name = "repositoryItemWeightEdit";
            // 
            // cmdMatch
            // 
            this.cmdMatch.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdMatch.Location = new System.Drawing.Point(1713, 688);
            this.cmdMatch.Margin = new System.Windows.Forms.Padding(5);
            this.cmdMatch.Name = "cmdMatch";
            this.cmdMatch.Size = new System.Drawing.Size(125, 41);
            this.cmdMatch.TabIndex = 2;
            this.cmdMatch.Text = "Match";
            this.cmdMatch.Click += new System.EventHandler(this.cmdMatch_Click);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 11);
            this.label3.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(198, 24);
            this.label3.TabIndex = 4;
            this.label3.Text = "Layer to match from:";
            // 
            // tmrProgress
            // 
            this.tmrProgress.Interval = 1000;
            this.tmrProgress.Tick += new System.EventHandler(this.tmrProgress_Tick);
            // 
            // cbLayerToMatchFrom
            // 
            this.cbLayerToMatchFrom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbLayerToMatchFrom.ExcludeBackground = true;
            this.cbLayerToMatchFrom.Location = new System.Drawing.Point(217, 5);
            this.cbLayerToMatchFrom.Manager = null;
            this.cbLayerToMatchFrom.Margin = new System.Windows.Forms.Padding(10, 11, 10, 11);
            this.cbLayerToMatchFrom.Name = "cbLayerToMatchFrom";
            this.cbLayerToMatchFrom.OnlyWithData = true;
            this.cbLayerToMatchFrom.SelectedLayer = null;
            this.cbLayerToMatchFrom.Size = new System.Drawing.Size(1622, 37);
            this.cbLayerToMatchFrom.TabIndex = 7;
            this.cbLayerToMatchFrom.SelectedLayerChanged += new System.EventHandler(this.cbLayerToMatch_SelectedLayerChanged);
            // 
            // tabMain
            // 
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 246);
            this.tabMain.Margin = new System.Windows.Forms.Padding(5);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedTabPage = this.tpSettings;
            this.tabMain.Size = new System.Drawing.Size(1853, 784);
            this.tabMain.TabIndex = 10;
            this.tabMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpSettings,
            this.tpResults});
            // 
            // tpSettings
            // 
            this.tpSettings.Controls.Add(this.gdColumns);
            this.tpSettings.Controls.Add(this.tabUsing);
            this.tpSettings.Controls.Add(this.cmdMatch);
            this.tpSettings.Controls.Add(this.cbLayerToMatchFrom);
            this.tpSettings.Controls.Add(this.label3);
            this.tpSettings.Margin = new System.Windows.Forms.Padding(5);
            this.tpSettings.Name = "tpSettings";
            this.tpSettings.Size = new System.Drawing.Size(1842, 734);
            this.tpSettings.Text = "Settings";
            // 
            // tpResults
            // 
            this.tpResults.Controls.Add(this.gdResults);
            this.tpResults.Margin = new System.Windows.Forms.Padding(5);
            this.tpResults.Name = "tpResults";
            this.tpResults.Size = new System.Drawing.Size(1842, 734);
            this.tpResults.Text = "Results";
            // 
            // gdResults
            // 
            this.gdResults.ContextMenuStrip = this.ctxResults;
            this.gdResults.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdResults.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(5);
            this.gdResults.Location = new System.Drawing.Point(0, 0);
            this.gdResults.MainView = this.gvResults;
            this.gdResults.Margin = new System.Windows.Forms.Padding(5);
            this.gdResults.Name = "gdResults";
            this.gdResults.Size = new System.Drawing.Size(1842, 734);
            this.gdResults.TabIndex = 0;
            this.gdResults.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvResults});
            this.gdResults.DataSourceChanged += new System.EventHandler(this.GdResults_DataSourceChanged);
            // 
            // ctxResults
            // 
            this.ctxResults.ImageScalingSize = new System.Drawing.Size(28, 28);
            this.ctxResults.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.candidatesToolStripMenuItem,
            this.unmatchToolStripMenuItem,
            this.selectInGraphicsToolStripMenuItem,
            this.unselectInGraphicsToolStripMenuItem,
            this.copySelectedToolStripMenuItem});
            this.ctxResults.Name = "ctxResults";
            this.ctxResults.Size = new System.Drawing.Size(285, 174);
            // 
            // candidatesToolStripMenuItem
            // 
            this.candidatesToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.br;
            this.candidatesToolStripMenuItem.Name = "candidatesToolStripMenuItem";
            this.candidatesToolStripMenuItem.Size = new System.Drawing.Size(284, 34);
            this.candidatesToolStripMenuItem.Text = "Candidates";
            this.candidatesToolStripMenuItem.Click += new System.EventHandler(this.CandidatesToolStripMenuItem_Click);
            // 
            // unmatchToolStripMenuItem
            // 
            this.unmatchToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.CollapseFieldPivotTable_16x16;
            this.unmatchToolStripMenuItem.Name = "unmatchToolStripMenuItem";
            this.unmatchToolStripMenuItem.Size = new System.Drawing.Size(284, 34);
            this.unmatchToolStripMenuItem.Text = "Unmatch";
            this.unmatchToolStripMenuItem.Click += new System.EventHandler(this.UnmatchToolStripMenuItem_Click);
            // 
            // selectInGraphicsToolStripMenuItem
            // 
            this.selectInGraphicsToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.hmtoggle_plus0;
            this.selectInGraphicsToolStripMenuItem.Name = "selectInGraphicsToolStripMenuItem";
            this.selectInGraphicsToolStripMenuItem.Size = new System.Drawing.Size(284, 34);
            this.selectInGraphicsToolStripMenuItem.Text = "Select in graphics";
            this.selectInGraphicsToolStripMenuItem.Click += new System.EventHandler(this.SelectInGraphicsToolStripMenuItem_Click);
            // 
            // unselectInGraphicsToolStripMenuItem
            // 
            this.unselectInGraphicsToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.hmtoggle_plus1;
            this.unselectInGraphicsToolStripMenuItem.Name = "unselectInGraphicsToolStripMenuItem";
            this.unselectInGraphicsToolStripMenuItem.Size = new System.Drawing.Size(284, 34);
            this.unselectInGraphicsToolStripMenuItem.Text = "Unselect in graphics";
            this.unselectInGraphicsToolStripMenuItem.Click += new System.EventHandler(this.UnselectInGraphicsToolStripMenuItem_Click);
            // 
            // copySelectedToolStripMenuItem
            // 
            this.copySelectedToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.CopyLayerData;
            this.copySelectedToolStripMenuItem.Name = "copySelectedToolStripMenuItem";
            this.copySelectedToolStripMenuItem.Size = new System.Drawing.Size(284, 34);
            this.copySelectedToolStripMenuItem.Text = "Copy Selected";
            this.copySelectedToolStripMenuItem.Click += new System.EventHandler(this.CopySelectedToolStripMenuItem_Click);
            // 
            // gvResults
            // 
            this.gvResults.DetailHeight = 619;
            this.gvResults.FixedLineWidth = 4;
            this.gvResults.GridControl = this.gdResults;
            this.gvResults.Name = "gvResults";
            this.gvResults.OptionsBehavior.Editable = false;
            this.gvResults.OptionsBehavior.ReadOnly = true;
            this.gvResults.OptionsMenu.ShowFooterItem = true;
            this.gvResults.OptionsSelection.MultiSelect = true;
            this.gvResults.OptionsView.ColumnAutoWidth = false;
            this.gvResults.OptionsView.EnableAppearanceEvenRow = true;
            this.gvResults.OptionsView.EnableAppearanceOddRow = true;
            this.gvResults.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
            this.gvResults.OptionsView.ShowAutoFilterRow = true;
            this.gvResults.OptionsView.ShowFooter = true;
            // 
            // ribbonControl1
            // 
            this.ribbonControl1.ExpandCollapseItem.Id = 0;
            this.ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl1.ExpandCollapseItem,
            this.barChkSelectedOnly,
            this.barEditSearchRadius,
            this.barEditMaxCandidates,
            this.barStsProgress,
            this.barBtnShowCandidates,
            this.barBtnMakeUnmatched,
            this.barBtnExportExcel,
            this.barBtnExportCsv,
            this.barBtnCopy,
            this.barBtnAddColumns,
            this.barBtnSaveWorkToFile,
            this.barBtnRestoreWorkFromFile,
            this.barBtnFreezeSort});
            this.ribbonControl1.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl1.Margin = new System.Windows.Forms.Padding(5);
            this.ribbonControl1.MaxItemId = 14;
            this.ribbonControl1.Name = "ribbonControl1";
            this.ribbonControl1.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rbpHome});
            this.ribbonControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repNumSearchRadius,
            this.repNumMaxCandidates,
            this.repProgressBar});
            this.ribbonControl1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2019;
            this.ribbonControl1.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.Size = new System.Drawing.Size(1853, 246);
            this.ribbonControl1.StatusBar = this.ribbonStatusBar1;
            // 
            // barChkSelectedOnly
            // 
            this.barChkSelectedOnly.Caption = "Match Selected Only";
            this.barChkSelectedOnly.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.barChkSelectedOnly.Id = 1;
            this.barChkSelectedOnly.Name = "barChkSelectedOnly";
            toolTipTitleItem1.Text = "Match Selected Only";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Only generate matches for selected items on input layer";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.barChkSelectedOnly.SuperTip = superToolTip1;
            // 
            // barEditSearchRadius
            // 
            this.barEditSearchRadius.Caption = "Search Radius (m)";
            this.barEditSearchRadius.Edit = this.repNumSearchRadius;
            this.barEditSearchRadius.EditValue = "500";
            this.barEditSearchRadius.Id = 2;
            this.barEditSearchRadius.Name = "barEditSearchRadius";
            toolTipTitleItem2.Text = "Search Radius";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Search radius in metres about input points to look for matches";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.barEditSearchRadius.SuperTip = superToolTip2;
            // 
            // repNumSearchRadius
            // 
            this.repNumSearchRadius.AutoHeight = false;
            this.repNumSearchRadius.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repNumSearchRadius.DisplayFormat.FormatString = "0.00";
            this.repNumSearchRadius.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repNumSearchRadius.Increment = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.repNumSearchRadius.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.repNumSearchRadius.Name = "repNumSearchRadius";
            // 
            // barEditMaxCandidates
            // 
            this.barEditMaxCandidates.Caption = "Max candidates";
            this.barEditMaxCandidates.Edit = this.repNumMaxCandidates;
            this.barEditMaxCandidates.EditValue = "30";
            this.barEditMaxCandidates.Id = 3;
            this.barEditMaxCandidates.Name = "barEditMaxCandidates";
            toolTipTitleItem3.Text = "Max Candidates";
            toolTipItem3.LeftIndent = 6;
            toolTipItem3.Text = "Maximum candidates to show in the view candidates menu option for an input row";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.barEditMaxCandidates.SuperTip = superToolTip3;
            // 
            // repNumMaxCandidates
            // 
            this.repNumMaxCandidates.AutoHeight = false;
            this.repNumMaxCandidates.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repNumMaxCandidates.IsFloatValue = false;
            this.repNumMaxCandidates.Mask.EditMask = "N00";
            this.repNumMaxCandidates.Name = "repNumMaxCandidates";
            // 
            // barStsProgress
            // 
            this.barStsProgress.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Left;
            this.barStsProgress.AutoFillWidthInMenu = DevExpress.Utils.DefaultBoolean.False;
            this.barStsProgress.Caption = "Processing";
            this.barStsProgress.Edit = this.repProgressBar;
            this.barStsProgress.EditWidth = 200;
            this.barStsProgress.Id = 4;
            this.barStsProgress.Name = "barStsProgress";
            this.barStsProgress.Visibility = DevExpress.XtraBars.BarItemVisibility.Never;
            // 
            // repProgressBar
            // 
            this.repProgressBar.Name = "repProgressBar";
            this.repProgressBar.ShowTitle = true;
            // 
            // barBtnShowCandidates
            // 
            this.barBtnShowCandidates.Caption = "Show Candidates";
            this.barBtnShowCandidates.Id = 5;
            this.barBtnShowCandidates.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnShowCandidates.ImageOptions.SvgImage")));
            this.barBtnShowCandidates.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C));
            this.barBtnShowCandidates.Name = "barBtnShowCandidates";
            this.barBtnShowCandidates.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnShowCandidates.ShowItemShortcut = DevExpress.Utils.DefaultBoolean.True;
            toolTipTitleItem4.Text = "Show Candidates";
            toolTipItem4.LeftIndent = 6;
            toolTipItem4.Text = "Show candidates matching current row";
            superToolTip4.Items.Add(toolTipTitleItem4);
            superToolTip4.Items.Add(toolTipItem4);
            this.barBtnShowCandidates.SuperTip = superToolTip4;
            this.barBtnShowCandidates.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnShowCandidates_ItemClick);
            // 
            // barBtnMakeUnmatched
            // 
            this.barBtnMakeUnmatched.Caption = "Make unmatched";
            this.barBtnMakeUnmatched.Id = 6;
            this.barBtnMakeUnmatched.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnMakeUnmatched.ImageOptions.SvgImage")));
            this.barBtnMakeUnmatched.ItemShortcut = new DevExpress.XtraBars.BarShortcut((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.U));
            this.barBtnMakeUnmatched.Name = "barBtnMakeUnmatched";
            this.barBtnMakeUnmatched.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnMakeUnmatched.ShowItemShortcut = DevExpress.Utils.DefaultBoolean.True;
            toolTipTitleItem5.Text = "Make unmatched";
            toolTipItem5.LeftIndent = 6;
            toolTipItem5.Text = "Make selected items unmatched";
            superToolTip5.Items.Add(toolTipTitleItem5);
            superToolTip5.Items.Add(toolTipItem5);
            this.barBtnMakeUnmatched.SuperTip = superToolTip5;
            this.barBtnMakeUnmatched.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnMakeUnmatched_ItemClick);
            // 
            // barBtnExportExcel
            // 
            this.barBtnExportExcel.Caption = "Export to Excel";
            this.barBtnExportExcel.Id = 7;
            this.barBtnExportExcel.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barBtnExportExcel.ImageOptions.Image")));
            this.barBtnExportExcel.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barBtnExportExcel.ImageOptions.LargeImage")));
            this.barBtnExportExcel.Name = "barBtnExportExcel";
            this.barBtnExportExcel.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnExportExcel_ItemClick);
            // 
            // barBtnExportCsv
            // 
            this.barBtnExportCsv.Caption = "Export to Csv";
            this.barBtnExportCsv.Id = 8;
            this.barBtnExportCsv.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barBtnExportCsv.ImageOptions.Image")));
            this.barBtnExportCsv.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barBtnExportCsv.ImageOptions.LargeImage")));
            this.barBtnExportCsv.Name = "barBtnExportCsv";
            this.barBtnExportCsv.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnExportCsv_ItemClick);
            // 
            // barBtnCopy
            // 
            this.barBtnCopy.Caption = "Copy Selected";
            this.barBtnCopy.Id = 9;
            this.barBtnCopy.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnCopy.ImageOptions.SvgImage")));
            this.barBtnCopy.Name = "barBtnCopy";
            toolTipTitleItem6.Text = "Copy selected";
            toolTipItem6.LeftIndent = 6;
            toolTipItem6.Text = "Copy selected data to clipboard";
            superToolTip6.Items.Add(toolTipTitleItem6);
            superToolTip6.Items.Add(toolTipItem6);
            this.barBtnCopy.SuperTip = superToolTip6;
            this.barBtnCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnCopy_ItemClick);
            // 
            // barBtnAddColumns
            // 
            this.barBtnAddColumns.Caption = "Add Columns to Input";
            this.barBtnAddColumns.Id = 10;
            this.barBtnAddColumns.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnAddColumns.ImageOptions.SvgImage")));
            this.barBtnAddColumns.Name = "barBtnAddColumns";
            toolTipTitleItem7.Text = "Add columns to input";
            toolTipItem7.LeftIndent = 6;
            toolTipItem7.Text = "Add selected columns from matching record to input layer";
            superToolTip7.Items.Add(toolTipTitleItem7);
            superToolTip7.Items.Add(toolTipItem7);
            this.barBtnAddColumns.SuperTip = superToolTip7;
            this.barBtnAddColumns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnAddColumns_ItemClick);
            // 
            // barBtnSaveWorkToFile
            // 
            this.barBtnSaveWorkToFile.Caption = "Save Work to File";
            this.barBtnSaveWorkToFile.Id = 11;
            this.barBtnSaveWorkToFile.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnSaveWorkToFile.ImageOptions.SvgImage")));
            this.barBtnSaveWorkToFile.Name = "barBtnSaveWorkToFile";
            toolTipTitleItem8.Text = "Save Work to file";
            toolTipItem8.LeftIndent = 6;
            toolTipItem8.Text = "Save you current work in this dialog to a file that you can restore from in a later work session";
            superToolTip8.Items.Add(toolTipTitleItem8);
            superToolTip8.Items.Add(toolTipItem8);
            this.barBtnSaveWorkToFile.SuperTip = superToolTip8;
            this.barBtnSaveWorkToFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnSaveWorkToFile_ItemClick);
            // 
            // barBtnRestoreWorkFromFile
            // 
            this.barBtnRestoreWorkFromFile.Caption = "Restore Work from file";
            this.barBtnRestoreWorkFromFile.Id = 12;
            this.barBtnRestoreWorkFromFile.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnRestoreWorkFromFile.ImageOptions.SvgImage")));
            this.barBtnRestoreWorkFromFile.Name = "barBtnRestoreWorkFromFile";
            toolTipTitleItem9.Text = "Restore Work from file";
            toolTipItem9.LeftIndent = 6;
            toolTipItem9.Text = "Restore work from a file that you earlier saved to. You must have the input layer and match layer or shapefile available that you used at the time of saving.";
            superToolTip9.Items.Add(toolTipTitleItem9);
            superToolTip9.Items.Add(toolTipItem9);
            this.barBtnRestoreWorkFromFile.SuperTip = superToolTip9;
            this.barBtnRestoreWorkFromFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnRestoreWorkFromFile_ItemClick);
            // 
            // barBtnFreezeSort
            // 
            this.barBtnFreezeSort.Caption = "Freeze Sort";
            this.barBtnFreezeSort.Id = 13;
            this.barBtnFreezeSort.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnFreezeSort.ImageOptions.SvgImage")));
            this.barBtnFreezeSort.Name = "barBtnFreezeSort";
            this.barBtnFreezeSort.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem10.Text = "Freeze Sort";
            toolTipItem10.LeftIndent = 6;
            toolTipItem10.Text = "Make the current sort order the actual order of the rows.";
            superToolTip10.Items.Add(toolTipTitleItem10);
            superToolTip10.Items.Add(toolTipItem10);
            this.barBtnFreezeSort.SuperTip = superToolTip10;
            this.barBtnFreezeSort.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnFreezeSort_ItemClick);
            // 
            // rbpHome
            // 
            this.rbpHome.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1,
            this.rbpResults,
            this.rpgExport});
            this.rbpHome.Name = "rbpHome";
            this.rbpHome.Text = "Home";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.barChkSelectedOnly);
            this.ribbonPageGroup1.ItemLinks.Add(this.barEditSearchRadius);
            this.ribbonPageGroup1.ItemLinks.Add(this.barBtnSaveWorkToFile);
            this.ribbonPageGroup1.ItemLinks.Add(this.barBtnRestoreWorkFromFile);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "Settings";
            // 
            // rbpResults
            // 
            this.rbpResults.ItemLinks.Add(this.barEditMaxCandidates);
            this.rbpResults.ItemLinks.Add(this.barBtnShowCandidates, "CTRL+C");
            this.rbpResults.ItemLinks.Add(this.barBtnMakeUnmatched, "CTRL+U");
            this.rbpResults.ItemLinks.Add(this.barBtnFreezeSort);
            this.rbpResults.Name = "rbpResults";
            this.rbpResults.Text = "Results";
            // 
            // rpgExport
            // 
            this.rpgExport.ItemLinks.Add(this.barBtnExportExcel);
            this.rpgExport.ItemLinks.Add(this.barBtnExportCsv);
            this.rpgExport.ItemLinks.Add(this.barBtnCopy);
            this.rpgExport.ItemLinks.Add(this.barBtnAddColumns);
            this.rpgExport.Name = "rpgExport";
            this.rpgExport.Text = "Export";
            // 
            // ribbonStatusBar1
            // 
            this.ribbonStatusBar1.ItemLinks.Add(this.barStsProgress);
            this.ribbonStatusBar1.Location = new System.Drawing.Point(0, 1030);
            this.ribbonStatusBar1.Margin = new System.Windows.Forms.Padding(5);
            this.ribbonStatusBar1.Name = "ribbonStatusBar1";
            this.ribbonStatusBar1.Ribbon = this.ribbonControl1;
            this.ribbonStatusBar1.Size = new System.Drawing.Size(1853, 47);
            // 
            // ribbonPage2
            // 
            this.ribbonPage2.Name = "ribbonPage2";
            this.ribbonPage2.Text = "ribbonPage2";
            // 
            // splshMain
            // 
            this.splshMain.ClosingDelay = 500;
            // 
            // frmMatchPoints
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(10F, 23F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1853, 1077);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.ribbonStatusBar1);
            this.Controls.Add(this.ribbonControl1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(5);
            this.Name = "frmMatchPoints";
            this.Ribbon = this.ribbonControl1;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.StatusBar = this.ribbonStatusBar1;
            this.Text = "Match points";
            this.tabUsing.ResumeLayout(false);
            this.tpByLayer.ResumeLayout(false);
            this.tpByLayer.PerformLayout();
            this.tpByShapeFile.ResumeLayout(false);
            this.tpByShapeFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdColumns)).EndInit();
            this.ctxMatches.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemChkInputCols)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemChkBaseColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoExEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemWeightEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.tpSettings.ResumeLayout(false);
            this.tpSettings.PerformLayout();
            this.tpResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gdResults)).EndInit();
            this.ctxResults.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvResults)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repNumSearchRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repNumMaxCandidates)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repProgressBar)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TabControl tabUsing;
        private System.Windows.Forms.TabPage tpByLayer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tpByShapeFile;
        private DevExpress.XtraEditors.SimpleButton cmdBrowseShape;
        private System.Windows.Forms.TextBox txtShapeFile;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraGrid.GridControl gdColumns;
        private DevExpress.XtraGrid.Views.Grid.GridView gvColumns;
        private DevExpress.XtraEditors.SimpleButton cmdMatch;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label lblShapeFilePrompt;
        private System.Windows.Forms.Timer tmrProgress;
        private BrireLix.Spatial.Controls.UserControls.ucLayerChoices cbLayerToMatchFrom;
        private BrireLix.Spatial.Controls.UserControls.ucLayerChoices cbUsingBaseLayer;
        private DevExpress.XtraGrid.Columns.GridColumn gcInMatchColumns;
        private DevExpress.XtraGrid.Columns.GridColumn gcBaseMatchColumns;
        private DevExpress.XtraGrid.Columns.GridColumn gcSeparators;
        private DevExpress.XtraGrid.Columns.GridColumn gcIgnoreChars;
        private DevExpress.XtraGrid.Columns.GridColumn gcIgnoreWords;
        private DevExpress.XtraGrid.Columns.GridColumn gcWeighting;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemChkInputCols;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemWeightEdit;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckedComboBoxEdit repositoryItemChkBaseColumns;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoExEdit repositoryItemMemoExEdit;
        private DevExpress.XtraTab.XtraTabControl tabMain;
        private DevExpress.XtraTab.XtraTabPage tpSettings;
        private DevExpress.XtraTab.XtraTabPage tpResults;
        private DevExpress.XtraGrid.GridControl gdResults;
        private DevExpress.XtraGrid.Views.Grid.GridView gvResults;
        private System.Windows.Forms.ContextMenuStrip ctxResults;
        private System.Windows.Forms.ToolStripMenuItem candidatesToolStripMenuItem;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
        private DevExpress.XtraBars.Ribbon.RibbonPage rbpHome;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbpResults;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        private DevExpress.XtraBars.BarCheckItem barChkSelectedOnly;
        private DevExpress.XtraBars.BarEditItem barEditSearchRadius;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repNumSearchRadius;
        private System.Windows.Forms.ContextMenuStrip ctxMatches;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private DevExpress.XtraBars.BarEditItem barEditMaxCandidates;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repNumMaxCandidates;
        private DevExpress.XtraBars.BarEditItem barStsProgress;
        private DevExpress.XtraEditors.Repository.RepositoryItemProgressBar repProgressBar;
        private System.Windows.Forms.ToolStripMenuItem showInResultsToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem barBtnShowCandidates;
        private DevExpress.XtraBars.BarButtonItem barBtnMakeUnmatched;
        private System.Windows.Forms.ToolStripMenuItem unmatchToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectInGraphicsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unselectInGraphicsToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem barBtnExportExcel;
        private DevExpress.XtraBars.BarButtonItem barBtnExportCsv;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rpgExport;
        private System.Windows.Forms.ToolStripMenuItem copySelectedToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem barBtnCopy;
        private DevExpress.XtraBars.BarButtonItem barBtnAddColumns;
        private DevExpress.XtraBars.BarButtonItem barBtnSaveWorkToFile;
        private DevExpress.XtraBars.BarButtonItem barBtnRestoreWorkFromFile;
        private DevExpress.XtraSplashScreen.SplashScreenManager splshMain;
        private System.Windows.Forms.ToolStripMenuItem computeIgnoreWordsToolStripMenuItem;
        private DevExpress.XtraBars.BarButtonItem barBtnFreezeSort;
    }
}
