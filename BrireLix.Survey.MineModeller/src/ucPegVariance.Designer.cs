namespace BrireLix.Survey.MineModeller
{
    partial class ucPegVariance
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucPegVariance));
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.cmsPegVariance = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuPegVariancePanTo = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPegVarianceZoomTo = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnuPegVarianceTools = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPegVariance_ExportToCSV = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuPegVariance_ExportToExcel = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuMShotMoveSelectedToGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colPegID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPegType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBox1 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colWorkplace = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBox2 = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colX = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colY = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colZ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDX = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDY = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDZ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDelta = new DevExpress.XtraGrid.Columns.GridColumn();
            this.lblTitle = new System.Windows.Forms.Label();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.btnPrint = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem(this.components);
            this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            this.cmsPegVariance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).BeginInit();
            this.pnlButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printableComponentLink1.ImageCollection)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.ContextMenuStrip = this.cmsPegVariance;
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = StringTable.ip(-1571743983);
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemComboBox1,
            this.repositoryItemComboBox2});
            this.gridControl1.Size = new System.Drawing.Size(471, 390);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // cmsPegVariance
            // 
            this.cmsPegVariance.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPegVariancePanTo,
            this.mnuPegVarianceZoomTo,
            this.toolStripSeparator1,
            this.mnuPegVarianceTools});
            this.cmsPegVariance.Name = StringTable.ip(-1571738465);
            this.cmsPegVariance.Size = new System.Drawing.Size(124, 76);
            // 
            // mnuPegVariancePanTo
            // 
            this.mnuPegVariancePanTo.Name = StringTable.ip(-1571738451);
            this.mnuPegVariancePanTo.Size = new System.Drawing.Size(123, 22);
            this.mnuPegVariancePanTo.Text = StringTable.ip(-1571737778);
            this.mnuPegVariancePanTo.Click += new System.EventHandler(this.mnuPegVariancePanTo_Click);
            // 
            // mnuPegVarianceZoomTo
            // 
            this.mnuPegVarianceZoomTo.Name = StringTable.ip(-1571737789);
            this.mnuPegVarianceZoomTo.Size = new System.Drawing.Size(123, 22);
            this.mnuPegVarianceZoomTo.Text = StringTable.ip(-1571737755);
            this.mnuPegVarianceZoomTo.Click += new System.EventHandler(this.mnuPegVarianceZoomTo_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = StringTable.ip(-1571704266);
            this.toolStripSeparator1.Size = new System.Drawing.Size(120, 6);
            // 
            // mnuPegVarianceTools
            // 
            this.mnuPegVarianceTools.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuPegVariance_ExportToCSV,
            this.mnuPegVariance_ExportToExcel,
            this.mnuMShotMoveSelectedToGroup});
            this.mnuPegVarianceTools.Name = StringTable.ip(-1571687236);
            this.mnuPegVarianceTools.Size = new System.Drawing.Size(123, 22);
            this.mnuPegVarianceTools.Text = StringTable.ip(-1571686562);
            this.mnuPegVarianceTools.DropDownOpening += new System.EventHandler(this.mnuMShotMoveSelectedToGroup_DropDownOpening);
            // 
            // mnuPegVariance_ExportToCSV
            // 
            this.mnuPegVariance_ExportToCSV.Name = StringTable.ip(-1571737737);
            this.mnuPegVariance_ExportToCSV.Size = new System.Drawing.Size(130, 22);
            this.mnuPegVariance_ExportToCSV.Text = StringTable.ip(-1571703700);
            this.mnuPegVariance_ExportToCSV.Click += new System.EventHandler(this.mnuPegVariance_ExportToCSV_Click);
            // 
            // mnuPegVariance_ExportToExcel
            // 
            this.mnuPegVariance_ExportToExcel.Name = StringTable.ip(-1571686573);
            this.mnuPegVariance_ExportToExcel.Size = new System.Drawing.Size(130, 22);
            this.mnuPegVariance_ExportToExcel.Text = StringTable.ip(-1571686540);
            this.mnuPegVariance_ExportToExcel.Click += new System.EventHandler(this.mnuPegVariance_ExportToExcel_Click);
            // 
            // mnuMShotMoveSelectedToGroup
            // 
            this.mnuMShotMoveSelectedToGroup.Name = StringTable.ip(-1571737830);
            this.mnuMShotMoveSelectedToGroup.Size = new System.Drawing.Size(130, 22);
            this.mnuMShotMoveSelectedToGroup.Text = StringTable.ip(-1571737796);
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colPegID,
            this.colPegType,
            this.colWorkplace,
            this.colDate,
            this.colX,
            this.colY,
            this.colZ,
            this.colDX,
            this.colDY,
            this.colDZ,
            this.colDelta});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = StringTable.ip(-1571743966);
            this.gridView1.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gridView1.OptionsBehavior.AllowIncrementalSearch = true;
            this.gridView1.OptionsBehavior.Editable = false;
            this.gridView1.OptionsDetail.AllowExpandEmptyDetails = true;
            this.gridView1.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.gridView1.OptionsDetail.EnableDetailToolTip = true;
            this.gridView1.OptionsDetail.SmartDetailHeight = true;
            this.gridView1.OptionsFilter.ShowAllTableValuesInFilterPopup = true;
            this.gridView1.OptionsFilter.UseNewCustomFilterDialog = true;
            this.gridView1.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridView1.OptionsSelection.MultiSelect = true;
            this.gridView1.OptionsView.ColumnAutoWidth = false;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView1.OptionsView.ShowAutoFilterRow = true;
            this.gridView1.SortInfo.AddRange(new DevExpress.XtraGrid.Columns.GridColumnSortInfo[] {
            new DevExpress.XtraGrid.Columns.GridColumnSortInfo(this.colDelta, DevExpress.Data.ColumnSortOrder.Descending)});
            this.gridView1.ViewCaption = StringTable.ip(-1571687394);
            this.gridView1.RowStyle += new DevExpress.XtraGrid.Views.Grid.RowStyleEventHandler(this.gridView1_RowStyle);
            // 
            // colPegID
            // 
            this.colPegID.Caption = StringTable.ip(-1571743945);
            this.colPegID.FieldName = StringTable.ip(-1571690869);
            this.colPegID.Name = StringTable.ip(-1571741069);
            this.colPegID.OptionsColumn.AllowEdit = false;
            this.colPegID.Visible = true;
            this.colPegID.VisibleIndex = 0;
            // 
            // colPegType
            // 
            this.colPegType.Caption = StringTable.ip(-1571719388);
            this.colPegType.ColumnEdit = this.repositoryItemComboBox1;
            this.colPegType.FieldName = StringTable.ip(-1571743800);
            this.colPegType.Name = StringTable.ip(-1571743782);
            this.colPegType.OptionsColumn.AllowEdit = false;
            this.colPegType.Visible = true;
            this.colPegType.VisibleIndex = 1;
            // 
            // repositoryItemComboBox1
            // 
            this.repositoryItemComboBox1.AutoHeight = false;
            this.repositoryItemComboBox1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox1.Name = StringTable.ip(-1571743766);
            // 
            // colWorkplace
            // 
            this.colWorkplace.Caption = StringTable.ip(-1571693574);
            this.colWorkplace.ColumnEdit = this.repositoryItemComboBox2;
            this.colWorkplace.FieldName = StringTable.ip(-1571693574);
            this.colWorkplace.Name = StringTable.ip(-1571743851);
            this.colWorkplace.OptionsColumn.AllowEdit = false;
            this.colWorkplace.Visible = true;
            this.colWorkplace.VisibleIndex = 2;
            // 
            // repositoryItemComboBox2
            // 
            this.repositoryItemComboBox2.AutoHeight = false;
            this.repositoryItemComboBox2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBox2.Name = StringTable.ip(-1571743837);
            // 
            // colDate
            // 
            this.colDate.Caption = StringTable.ip(-1571712784);
            this.colDate.DisplayFormat.FormatString = StringTable.ip(-1571746667);
            this.colDate.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.colDate.FieldName = StringTable.ip(-1571712784);
            this.colDate.Name = StringTable.ip(-1571712889);
            this.colDate.OptionsColumn.AllowEdit = false;
            this.colDate.Visible = true;
            this.colDate.VisibleIndex = 3;
            // 
            // colX
            // 
            this.colX.Caption = StringTable.ip(-1571688186);
            this.colX.DisplayFormat.FormatString = StringTable.ip(-1571687153);
            this.colX.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colX.FieldName = StringTable.ip(-1571688186);
            this.colX.Name = StringTable.ip(-1571711313);
            this.colX.OptionsColumn.AllowEdit = false;
            this.colX.Visible = true;
            this.colX.VisibleIndex = 4;
            // 
            // colY
            // 
            this.colY.Caption = StringTable.ip(-1571688142);
            this.colY.DisplayFormat.FormatString = StringTable.ip(-1571687153);
            this.colY.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colY.FieldName = StringTable.ip(-1571688142);
            this.colY.Name = StringTable.ip(-1571711323);
            this.colY.OptionsColumn.AllowEdit = false;
            this.colY.Visible = true;
            this.colY.VisibleIndex = 5;
            // 
            // colZ
            // 
            this.colZ.Caption = StringTable.ip(-1571687937);
            this.colZ.DisplayFormat.FormatString = StringTable.ip(-1571687153);
            this.colZ.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colZ.FieldName = StringTable.ip(-1571687937);
            this.colZ.Name = StringTable.ip(-1571711301);
            this.colZ.OptionsColumn.AllowEdit = false;
            this.colZ.Visible = true;
            this.colZ.VisibleIndex = 6;
            // 
            // colDX
            // 
            this.colDX.Caption = StringTable.ip(-1571743302);
            this.colDX.FieldName = StringTable.ip(-1571743302);
            this.colDX.GroupFormat.FormatString = StringTable.ip(-1571687153);
            this.colDX.GroupFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colDX.Name = StringTable.ip(-1571743309);
            this.colDX.OptionsColumn.AllowEdit = false;
            this.colDX.Visible = true;
            this.colDX.VisibleIndex = 7;
            // 
            // colDY
            // 
            this.colDY.Caption = StringTable.ip(-1571746643);
            this.colDY.FieldName = StringTable.ip(-1571746643);
            this.colDY.GroupFormat.FormatString = StringTable.ip(-1571687153);
            this.colDY.GroupFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colDY.Name = StringTable.ip(-1571746654);
            this.colDY.OptionsColumn.AllowEdit = false;
            this.colDY.Visible = true;
            this.colDY.VisibleIndex = 8;
            // 
            // colDZ
            // 
            this.colDZ.Caption = StringTable.ip(-1571746631);
            this.colDZ.FieldName = StringTable.ip(-1571746631);
            this.colDZ.GroupFormat.FormatString = StringTable.ip(-1571687153);
            this.colDZ.GroupFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colDZ.Name = StringTable.ip(-1571745970);
            this.colDZ.OptionsColumn.AllowEdit = false;
            this.colDZ.Visible = true;
            this.colDZ.VisibleIndex = 9;
            // 
            // colDelta
            // 
            this.colDelta.Caption = StringTable.ip(-1571745979);
            this.colDelta.DisplayFormat.FormatString = StringTable.ip(-1571687153);
            this.colDelta.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colDelta.FieldName = StringTable.ip(-1571745979);
            this.colDelta.Name = StringTable.ip(-1571745959);
            this.colDelta.Visible = true;
            this.colDelta.VisibleIndex = 10;
            // 
            // lblTitle
            // 
            this.lblTitle.Dock = System.Windows.Forms.DockStyle.Top;
            this.lblTitle.Font = new System.Drawing.Font(StringTable.ip(-1571686377), 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(0, 0);
            this.lblTitle.Name = StringTable.ip(-1571686283);
            this.lblTitle.Size = new System.Drawing.Size(471, 24);
            this.lblTitle.TabIndex = 1;
            this.lblTitle.Text = StringTable.ip(-1571745941);
            this.lblTitle.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.btnPrint);
            this.pnlButtons.Controls.Add(this.btnClose);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 390);
            this.pnlButtons.Name = StringTable.ip(-1571714142);
            this.pnlButtons.Size = new System.Drawing.Size(471, 30);
            this.pnlButtons.TabIndex = 2;
            // 
            // btnPrint
            // 
            this.btnPrint.Image = ImageResources.GetBitmap76();
            this.btnPrint.Location = new System.Drawing.Point(74, 3);
            this.btnPrint.Name = StringTable.ip(-1571686215);
            this.btnPrint.Size = new System.Drawing.Size(60, 24);
            this.btnPrint.TabIndex = 26;
            this.btnPrint.Text = StringTable.ip(-1571685560);
            this.btnPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.printToolStrip1_PrintClick);
            // 
            // btnClose
            // 
            this.btnClose.Image = ImageResources.GetBitmap34();
            this.btnClose.Location = new System.Drawing.Point(3, 3);
            this.btnClose.Name = StringTable.ip(-1571686259);
            this.btnClose.Size = new System.Drawing.Size(65, 24);
            this.btnClose.TabIndex = 1;
            this.btnClose.Text = StringTable.ip(-1571686244);
            this.btnClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClose.UseVisualStyleBackColor = true;
            this.btnClose.Click += new System.EventHandler(this.ucPegVariance_Move);
            // 
            // printingSystem1
            // 
            this.printingSystem1.Links.AddRange(new object[] {
            this.printableComponentLink1});
            // 
            // printableComponentLink1
            // 
            this.printableComponentLink1.Component = this.gridControl1;
            this.printableComponentLink1.ImageCollection.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject(StringTable.ip(-1571744043))));
            this.printableComponentLink1.Owner = null;
            this.printableComponentLink1.PrintingSystem = this.printingSystem1;
            this.printableComponentLink1.PrintingSystemBase = this.printingSystem1;
            // 
            // ucPegVariance
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.pnlButtons);
            this.Name = StringTable.ip(-1571745935);
            this.Size = new System.Drawing.Size(471, 420);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            this.cmsPegVariance.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBox2)).EndInit();
            this.pnlButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printableComponentLink1.ImageCollection)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colPegID;
        private DevExpress.XtraGrid.Columns.GridColumn colPegType;
        private DevExpress.XtraGrid.Columns.GridColumn colX;
        private DevExpress.XtraGrid.Columns.GridColumn colY;
        private DevExpress.XtraGrid.Columns.GridColumn colZ;
        private DevExpress.XtraGrid.Columns.GridColumn colWorkplace;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox1;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBox2;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Button btnClose;
        private DevExpress.XtraGrid.Columns.GridColumn colDate;
        private DevExpress.XtraGrid.Columns.GridColumn colDX;
        private DevExpress.XtraGrid.Columns.GridColumn colDY;
        private DevExpress.XtraGrid.Columns.GridColumn colDZ;
        private DevExpress.XtraGrid.Columns.GridColumn colDelta;
        private System.Windows.Forms.ContextMenuStrip cmsPegVariance;
        private System.Windows.Forms.ToolStripMenuItem mnuPegVariancePanTo;
        private System.Windows.Forms.ToolStripMenuItem mnuPegVarianceZoomTo;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mnuPegVarianceTools;
        private System.Windows.Forms.ToolStripMenuItem mnuPegVariance_ExportToCSV;
        private System.Windows.Forms.ToolStripMenuItem mnuPegVariance_ExportToExcel;
        private System.Windows.Forms.ToolStripMenuItem mnuMShotMoveSelectedToGroup;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
        private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1;
        private System.Windows.Forms.Button btnPrint;
    }
}
