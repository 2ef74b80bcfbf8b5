namespace BrireLix.Spatial.Controls
{
    partial class frmClusterDesigner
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmClusterDesigner));
            this.label1 = new System.Windows.Forms.Label();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdAddSelected = new DevExpress.XtraEditors.SimpleButton();
            this.btnAddClusterField = new DevExpress.XtraEditors.SimpleButton();
            this.label2 = new System.Windows.Forms.Label();
            this.cbField = new System.Windows.Forms.ComboBox();
            this.grdFieldSelection = new DevExpress.XtraGrid.GridControl();
            this.ctxFieldGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gvFieldSelection = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcGridDataField = new DevExpress.XtraGrid.Columns.GridColumn();
            this.FieldsComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gcGridDataAggregation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.AggregationComboBox = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tpSettings = new System.Windows.Forms.TabPage();
            this.pnlSettingsFill = new System.Windows.Forms.Panel();
            this.pnlSettingsTop = new System.Windows.Forms.Panel();
            this.cbLayer = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.tpClusters = new System.Windows.Forms.TabPage();
            this.pnlGridFill = new System.Windows.Forms.Panel();
            this.grdClusterDisplay = new DevExpress.XtraGrid.GridControl();
            this.ctxClusterDisplay = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.changeClusterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRemoveFromCluster = new System.Windows.Forms.ToolStripMenuItem();
            this.clearClustersToolStripItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.selectInGraphicsToolstripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unSelectInGraphicsToolstripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ClusterDisplayGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.flowLayoutPanelClusterTop = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlClusterValues = new System.Windows.Forms.Panel();
            this.txtNewClusterValue = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cpNewClusterColor = new DevExpress.XtraEditors.ColorPickEdit();
            this.GroupBySelectedCheckBox = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.grdFieldSelection)).BeginInit();
            this.ctxFieldGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvFieldSelection)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FieldsComboBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.AggregationComboBox)).BeginInit();
            this.tabMain.SuspendLayout();
            this.tpSettings.SuspendLayout();
            this.pnlSettingsFill.SuspendLayout();
            this.pnlSettingsTop.SuspendLayout();
            this.tpClusters.SuspendLayout();
            this.pnlGridFill.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grdClusterDisplay)).BeginInit();
            this.ctxClusterDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ClusterDisplayGridView)).BeginInit();
            this.flowLayoutPanelClusterTop.SuspendLayout();
            this.pnlClusterValues.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cpNewClusterColor.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(5, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Layer:";
            // 
            // cmdAddSelected
            // 
            this.cmdAddSelected.Location = new System.Drawing.Point(3, 37);
            this.cmdAddSelected.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.cmdAddSelected.Name = "cmdAddSelected";
            this.cmdAddSelected.Size = new System.Drawing.Size(100, 23);
            this.cmdAddSelected.TabIndex = 3;
            this.cmdAddSelected.Text = "Add selected";
            this.ttMain.SetToolTip(this.cmdAddSelected, "Add the currently selected geometries in the viewport to the named cluster.");
            this.cmdAddSelected.Click += new System.EventHandler(this.cmdAddSelected_Click);
            // 
            // btnAddClusterField
            // 
            this.btnAddClusterField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddClusterField.Location = new System.Drawing.Point(288, 30);
            this.btnAddClusterField.Name = "btnAddClusterField";
            this.btnAddClusterField.Size = new System.Drawing.Size(95, 23);
            this.btnAddClusterField.TabIndex = 4;
            this.btnAddClusterField.Text = "New cluster field";
            this.ttMain.SetToolTip(this.btnAddClusterField, "Click here to add an extra field in your data to store the cluster values in.");
            this.btnAddClusterField.Click += new System.EventHandler(this.btnAddClusterField_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(5, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Cluster Field:";
            // 
            // cbField
            // 
            this.cbField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbField.FormattingEnabled = true;
            this.cbField.Location = new System.Drawing.Point(76, 32);
            this.cbField.Name = "cbField";
            this.cbField.Size = new System.Drawing.Size(206, 21);
            this.cbField.TabIndex = 3;
            // 
            // grdFieldSelection
            // 
            this.grdFieldSelection.ContextMenuStrip = this.ctxFieldGrid;
            this.grdFieldSelection.Cursor = System.Windows.Forms.Cursors.Default;
            this.grdFieldSelection.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdFieldSelection.Location = new System.Drawing.Point(0, 0);
            this.grdFieldSelection.MainView = this.gvFieldSelection;
            this.grdFieldSelection.Name = "grdFieldSelection";
            this.grdFieldSelection.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.AggregationComboBox,
            this.FieldsComboBox});
            this.grdFieldSelection.Size = new System.Drawing.Size(386, 352);
            this.grdFieldSelection.TabIndex = 4;
            this.grdFieldSelection.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvFieldSelection});
            // 
            // ctxFieldGrid
            // 
            this.ctxFieldGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.ctxFieldGrid.Name = "ctxFieldGrid";
            this.ctxFieldGrid.Size = new System.Drawing.Size(108, 26);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.smallfail;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(107, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // gvFieldSelection
            // 
            this.gvFieldSelection.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcGridDataField,
            this.gcGridDataAggregation});
            this.gvFieldSelection.GridControl = this.grdFieldSelection;
            this.gvFieldSelection.GroupPanelText = "Choose the fields you want in the grid";
            this.gvFieldSelection.Name = "gvFieldSelection";
            this.gvFieldSelection.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvFieldSelection.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvFieldSelection.OptionsCustomization.AllowColumnMoving = false;
            this.gvFieldSelection.OptionsCustomization.AllowGroup = false;
            this.gvFieldSelection.OptionsCustomization.AllowSort = false;
            this.gvFieldSelection.OptionsSelection.MultiSelect = true;
            this.gvFieldSelection.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            // 
            // gcGridDataField
            // 
            this.gcGridDataField.Caption = "Field";
            this.gcGridDataField.ColumnEdit = this.FieldsComboBox;
            this.gcGridDataField.FieldName = "Field";
            this.gcGridDataField.Name = "gcGridDataField";
            this.gcGridDataField.Visible = true;
            this.gcGridDataField.VisibleIndex = 0;
            // 
            // FieldsComboBox
            // 
            this.FieldsComboBox.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.FieldsComboBox.AutoHeight = false;
            this.FieldsComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.FieldsComboBox.Name = "FieldsComboBox";
            this.FieldsComboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // gcGridDataAggregation
            // 
            this.gcGridDataAggregation.Caption = "Aggregation";
            this.gcGridDataAggregation.ColumnEdit = this.AggregationComboBox;
            this.gcGridDataAggregation.FieldName = "Aggregation";
            this.gcGridDataAggregation.Name = "gcGridDataAggregation";
            this.gcGridDataAggregation.Visible = true;
            this.gcGridDataAggregation.VisibleIndex = 1;
            // 
            // AggregationComboBox
            // 
            this.AggregationComboBox.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.AggregationComboBox.AutoHeight = false;
            this.AggregationComboBox.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.AggregationComboBox.Items.AddRange(new object[] {
            "Sum",
            "Average",
            "Maximum",
            "Minimum",
            "Count"});
            this.AggregationComboBox.Name = "AggregationComboBox";
            this.AggregationComboBox.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tpSettings);
            this.tabMain.Controls.Add(this.tpClusters);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(400, 449);
            this.tabMain.TabIndex = 5;
            this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
            // 
            // tpSettings
            // 
            this.tpSettings.Controls.Add(this.pnlSettingsFill);
            this.tpSettings.Controls.Add(this.pnlSettingsTop);
            this.tpSettings.Location = new System.Drawing.Point(4, 22);
            this.tpSettings.Name = "tpSettings";
            this.tpSettings.Padding = new System.Windows.Forms.Padding(3);
            this.tpSettings.Size = new System.Drawing.Size(392, 423);
            this.tpSettings.TabIndex = 0;
            this.tpSettings.Text = "Settings";
            this.tpSettings.UseVisualStyleBackColor = true;
            // 
            // pnlSettingsFill
            // 
            this.pnlSettingsFill.Controls.Add(this.grdFieldSelection);
            this.pnlSettingsFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlSettingsFill.Location = new System.Drawing.Point(3, 68);
            this.pnlSettingsFill.Name = "pnlSettingsFill";
            this.pnlSettingsFill.Size = new System.Drawing.Size(386, 352);
            this.pnlSettingsFill.TabIndex = 6;
            // 
            // pnlSettingsTop
            // 
            this.pnlSettingsTop.Controls.Add(this.cbLayer);
            this.pnlSettingsTop.Controls.Add(this.btnAddClusterField);
            this.pnlSettingsTop.Controls.Add(this.label1);
            this.pnlSettingsTop.Controls.Add(this.cbField);
            this.pnlSettingsTop.Controls.Add(this.label2);
            this.pnlSettingsTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlSettingsTop.Location = new System.Drawing.Point(3, 3);
            this.pnlSettingsTop.Name = "pnlSettingsTop";
            this.pnlSettingsTop.Size = new System.Drawing.Size(386, 65);
            this.pnlSettingsTop.TabIndex = 5;
            // 
            // cbLayer
            // 
            this.cbLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbLayer.ExcludeBackground = true;
            this.cbLayer.Location = new System.Drawing.Point(76, 5);
            this.cbLayer.Manager = null;
            this.cbLayer.Name = "cbLayer";
            this.cbLayer.OnlyWithData = true;
            this.cbLayer.SelectedLayer = null;
            this.cbLayer.Size = new System.Drawing.Size(206, 21);
            this.cbLayer.TabIndex = 6;
            this.cbLayer.SelectedLayerChanged += new System.EventHandler(this.cbLayer_SelectedIndexChanged);
            // 
            // tpClusters
            // 
            this.tpClusters.Controls.Add(this.pnlGridFill);
            this.tpClusters.Controls.Add(this.flowLayoutPanelClusterTop);
            this.tpClusters.Location = new System.Drawing.Point(4, 22);
            this.tpClusters.Name = "tpClusters";
            this.tpClusters.Padding = new System.Windows.Forms.Padding(3);
            this.tpClusters.Size = new System.Drawing.Size(392, 423);
            this.tpClusters.TabIndex = 1;
            this.tpClusters.Text = "Clusters";
            this.tpClusters.UseVisualStyleBackColor = true;
            // 
            // pnlGridFill
            // 
            this.pnlGridFill.Controls.Add(this.grdClusterDisplay);
            this.pnlGridFill.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlGridFill.Location = new System.Drawing.Point(3, 66);
            this.pnlGridFill.Name = "pnlGridFill";
            this.pnlGridFill.Size = new System.Drawing.Size(386, 354);
            this.pnlGridFill.TabIndex = 4;
            // 
            // grdClusterDisplay
            // 
            this.grdClusterDisplay.ContextMenuStrip = this.ctxClusterDisplay;
            this.grdClusterDisplay.Cursor = System.Windows.Forms.Cursors.Default;
            this.grdClusterDisplay.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdClusterDisplay.Location = new System.Drawing.Point(0, 0);
            this.grdClusterDisplay.MainView = this.ClusterDisplayGridView;
            this.grdClusterDisplay.Name = "grdClusterDisplay";
            this.grdClusterDisplay.Size = new System.Drawing.Size(386, 354);
            this.grdClusterDisplay.TabIndex = 0;
            this.grdClusterDisplay.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.ClusterDisplayGridView});
            // 
            // ctxClusterDisplay
            // 
            this.ctxClusterDisplay.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeClusterToolStripMenuItem,
            this.btnRemoveFromCluster,
            this.clearClustersToolStripItem,
            this.toolStripSeparator1,
            this.zoomSelectedToolStripMenuItem,
            this.panSelectedToolStripMenuItem,
            this.toolStripSeparator2,
            this.selectInGraphicsToolstripMenuItem,
            this.unSelectInGraphicsToolstripMenuItem});
            this.ctxClusterDisplay.Name = "ctxFieldGrid";
            this.ctxClusterDisplay.Size = new System.Drawing.Size(185, 170);
            // 
            // changeClusterToolStripMenuItem
            // 
            this.changeClusterToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("changeClusterToolStripMenuItem.Image")));
            this.changeClusterToolStripMenuItem.Name = "changeClusterToolStripMenuItem";
            this.changeClusterToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.changeClusterToolStripMenuItem.Text = "Change cluster";
            this.changeClusterToolStripMenuItem.Click += new System.EventHandler(this.changeClusterToolStripMenuItem_Click);
            // 
            // btnRemoveFromCluster
            // 
            this.btnRemoveFromCluster.Image = global::BrireLix.Spatial.Controls.Properties.Resources.smallfail;
            this.btnRemoveFromCluster.Name = "btnRemoveFromCluster";
            this.btnRemoveFromCluster.Size = new System.Drawing.Size(184, 22);
            this.btnRemoveFromCluster.Text = "Remove from cluster";
            this.btnRemoveFromCluster.Click += new System.EventHandler(this.btnDeleteClusters_Click);
            // 
            // clearClustersToolStripItem
            // 
            this.clearClustersToolStripItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Close_16x16;
            this.clearClustersToolStripItem.Name = "clearClustersToolStripItem";
            this.clearClustersToolStripItem.Size = new System.Drawing.Size(184, 22);
            this.clearClustersToolStripItem.Text = "Clear Clusters";
            this.clearClustersToolStripItem.Click += new System.EventHandler(this.clearClustersToolStripItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(181, 6);
            // 
            // zoomSelectedToolStripMenuItem
            // 
            this.zoomSelectedToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Zoom;
            this.zoomSelectedToolStripMenuItem.Name = "zoomSelectedToolStripMenuItem";
            this.zoomSelectedToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.zoomSelectedToolStripMenuItem.Text = "Zoom Selected";
            this.zoomSelectedToolStripMenuItem.Click += new System.EventHandler(this.zoomSelectedToolStripMenuItem_Click);
            // 
            // panSelectedToolStripMenuItem
            // 
            this.panSelectedToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.pMove;
            this.panSelectedToolStripMenuItem.Name = "panSelectedToolStripMenuItem";
            this.panSelectedToolStripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.panSelectedToolStripMenuItem.Text = "Pan Selected";
            this.panSelectedToolStripMenuItem.Click += new System.EventHandler(this.panSelectedToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(181, 6);
            // 
            // selectInGraphicsToolstripMenuItem
            // 
            this.selectInGraphicsToolstripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.NewReportWizard;
            this.selectInGraphicsToolstripMenuItem.Name = "selectInGraphicsToolstripMenuItem";
            this.selectInGraphicsToolstripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.selectInGraphicsToolstripMenuItem.Text = "Select in graphics";
            this.selectInGraphicsToolstripMenuItem.Click += new System.EventHandler(this.selectInGraphicsToolstripMenuItem_Click);
            // 
            // unSelectInGraphicsToolstripMenuItem
            // 
            this.unSelectInGraphicsToolstripMenuItem.Name = "unSelectInGraphicsToolstripMenuItem";
            this.unSelectInGraphicsToolstripMenuItem.Size = new System.Drawing.Size(184, 22);
            this.unSelectInGraphicsToolstripMenuItem.Text = "Unselect in graphics";
            this.unSelectInGraphicsToolstripMenuItem.Click += new System.EventHandler(this.unSelectInGraphicsToolstripMenuItem_Click);
            // 
            // ClusterDisplayGridView
            // 
            this.ClusterDisplayGridView.GridControl = this.grdClusterDisplay;
            this.ClusterDisplayGridView.Name = "ClusterDisplayGridView";
            this.ClusterDisplayGridView.OptionsBehavior.AutoPopulateColumns = false;
            this.ClusterDisplayGridView.OptionsBehavior.ReadOnly = true;
            this.ClusterDisplayGridView.OptionsCustomization.AllowGroup = false;
            this.ClusterDisplayGridView.OptionsMenu.EnableColumnMenu = false;
            this.ClusterDisplayGridView.OptionsSelection.MultiSelect = true;
            this.ClusterDisplayGridView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
            this.ClusterDisplayGridView.OptionsView.ShowAutoFilterRow = true;
            this.ClusterDisplayGridView.OptionsView.ShowFooter = true;
            this.ClusterDisplayGridView.OptionsView.ShowGroupedColumns = true;
            this.ClusterDisplayGridView.OptionsView.ShowGroupPanel = false;
            this.ClusterDisplayGridView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.gvClusterDisplay_CustomDrawRowIndicator);
            this.ClusterDisplayGridView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gvClusterDisplay_CustomUnboundColumnData);
            // 
            // flowLayoutPanelClusterTop
            // 
            this.flowLayoutPanelClusterTop.AutoSize = true;
            this.flowLayoutPanelClusterTop.Controls.Add(this.pnlClusterValues);
            this.flowLayoutPanelClusterTop.Controls.Add(this.cpNewClusterColor);
            this.flowLayoutPanelClusterTop.Controls.Add(this.cmdAddSelected);
            this.flowLayoutPanelClusterTop.Controls.Add(this.GroupBySelectedCheckBox);
            this.flowLayoutPanelClusterTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.flowLayoutPanelClusterTop.Location = new System.Drawing.Point(3, 3);
            this.flowLayoutPanelClusterTop.Name = "flowLayoutPanelClusterTop";
            this.flowLayoutPanelClusterTop.Size = new System.Drawing.Size(386, 63);
            this.flowLayoutPanelClusterTop.TabIndex = 15;
            // 
            // pnlClusterValues
            // 
            this.pnlClusterValues.AutoSize = true;
            this.pnlClusterValues.Controls.Add(this.txtNewClusterValue);
            this.pnlClusterValues.Controls.Add(this.label3);
            this.pnlClusterValues.Location = new System.Drawing.Point(3, 3);
            this.pnlClusterValues.Name = "pnlClusterValues";
            this.pnlClusterValues.Size = new System.Drawing.Size(240, 26);
            this.pnlClusterValues.TabIndex = 5;
            // 
            // txtNewClusterValue
            // 
            this.txtNewClusterValue.FormattingEnabled = true;
            this.txtNewClusterValue.Location = new System.Drawing.Point(79, 2);
            this.txtNewClusterValue.Name = "txtNewClusterValue";
            this.txtNewClusterValue.Size = new System.Drawing.Size(158, 21);
            this.txtNewClusterValue.TabIndex = 2;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(2, 6);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(71, 13);
            this.label3.TabIndex = 1;
            this.label3.Text = "Cluster name:";
            // 
            // cpNewClusterColor
            // 
            this.cpNewClusterColor.EditValue = System.Drawing.Color.Empty;
            this.cpNewClusterColor.Location = new System.Drawing.Point(249, 6);
            this.cpNewClusterColor.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.cpNewClusterColor.Name = "cpNewClusterColor";
            this.cpNewClusterColor.Properties.AutomaticColor = System.Drawing.Color.Magenta;
            this.cpNewClusterColor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cpNewClusterColor.Properties.ColorDialogOptions.ShowMakeWebSafeButton = false;
            this.cpNewClusterColor.Size = new System.Drawing.Size(131, 20);
            this.cpNewClusterColor.TabIndex = 14;
            // 
            // GroupBySelectedCheckBox
            // 
            this.GroupBySelectedCheckBox.AutoSize = true;
            this.GroupBySelectedCheckBox.Checked = true;
            this.GroupBySelectedCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.GroupBySelectedCheckBox.Location = new System.Drawing.Point(109, 40);
            this.GroupBySelectedCheckBox.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.GroupBySelectedCheckBox.Name = "GroupBySelectedCheckBox";
            this.GroupBySelectedCheckBox.Size = new System.Drawing.Size(112, 17);
            this.GroupBySelectedCheckBox.TabIndex = 15;
            this.GroupBySelectedCheckBox.Text = "Group by selected";
            this.GroupBySelectedCheckBox.UseVisualStyleBackColor = true;
            this.GroupBySelectedCheckBox.CheckedChanged += new System.EventHandler(this.GroupBySelectedCheckBox_CheckedChanged);
            // 
            // frmClusterDesigner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 449);
            this.Controls.Add(this.tabMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(275, 39);
            this.Name = "frmClusterDesigner";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Cluster Designer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmClusterDesigner_FormClosing);
            this.Load += new System.EventHandler(this.frmClusterDesigner_Load);
            ((System.ComponentModel.ISupportInitialize)(this.grdFieldSelection)).EndInit();
            this.ctxFieldGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvFieldSelection)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FieldsComboBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.AggregationComboBox)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.tpSettings.ResumeLayout(false);
            this.pnlSettingsFill.ResumeLayout(false);
            this.pnlSettingsTop.ResumeLayout(false);
            this.pnlSettingsTop.PerformLayout();
            this.tpClusters.ResumeLayout(false);
            this.tpClusters.PerformLayout();
            this.pnlGridFill.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grdClusterDisplay)).EndInit();
            this.ctxClusterDisplay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ClusterDisplayGridView)).EndInit();
            this.flowLayoutPanelClusterTop.ResumeLayout(false);
            this.flowLayoutPanelClusterTop.PerformLayout();
            this.pnlClusterValues.ResumeLayout(false);
            this.pnlClusterValues.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cpNewClusterColor.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbField;
        private DevExpress.XtraGrid.GridControl grdFieldSelection;
        private DevExpress.XtraGrid.Views.Grid.GridView gvFieldSelection;
        private DevExpress.XtraGrid.Columns.GridColumn gcGridDataField;
        private DevExpress.XtraGrid.Columns.GridColumn gcGridDataAggregation;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tpSettings;
        private System.Windows.Forms.TabPage tpClusters;
        private DevExpress.XtraGrid.GridControl grdClusterDisplay;
        private DevExpress.XtraGrid.Views.Grid.GridView ClusterDisplayGridView;
        private System.Windows.Forms.ContextMenuStrip ctxFieldGrid;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private DevExpress.XtraEditors.SimpleButton cmdAddSelected;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Panel pnlSettingsFill;
        private System.Windows.Forms.Panel pnlSettingsTop;
        private System.Windows.Forms.Panel pnlClusterValues;
        private System.Windows.Forms.Panel pnlGridFill;
        private DevExpress.XtraEditors.ColorPickEdit cpNewClusterColor;
        private System.Windows.Forms.ContextMenuStrip ctxClusterDisplay;
        private System.Windows.Forms.ToolStripMenuItem btnRemoveFromCluster;
        private System.Windows.Forms.ToolStripMenuItem changeClusterToolStripMenuItem;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanelClusterTop;
        private DevExpress.XtraEditors.SimpleButton btnAddClusterField;
        private System.Windows.Forms.ToolStripMenuItem zoomSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem panSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectInGraphicsToolstripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unSelectInGraphicsToolstripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox FieldsComboBox;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox AggregationComboBox;
        private System.Windows.Forms.CheckBox GroupBySelectedCheckBox;
        private System.Windows.Forms.ComboBox txtNewClusterValue;
        private System.Windows.Forms.ToolStripMenuItem clearClustersToolStripItem;
        private BrireLix.Spatial.Controls.UserControls.ucLayerChoices cbLayer;
    }
}
