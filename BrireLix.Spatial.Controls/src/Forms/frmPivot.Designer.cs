namespace BrireLix.Spatial.Controls.Forms
{
    partial class frmPivot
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPivot));
            this.splshMain = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(WaitForm), true, true);
            this.dataLayoutControl1 = new DevExpress.XtraDataLayout.DataLayoutControl();
            this.ctlPivot = new BrireLix.Spatial.Controls.UserControls.ucPivot();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlGroup2 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.mainRibbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barBtnHighlight = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnZoomSelected = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnAddToSelection = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnRemoveFromSelection = new DevExpress.XtraBars.BarButtonItem();
            this.barEditAutoZoom = new DevExpress.XtraBars.BarEditItem();
            this.repEditAutoZoom = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.barEditAutoHighlight = new DevExpress.XtraBars.BarEditItem();
            this.repEditAutoSelect = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.barBtnExportPivot = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnAddField = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnPrintChart = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnPrintPivot = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnManageFields = new DevExpress.XtraBars.BarButtonItem();
            this.mainRibbonPage = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.mainRibbonPageGroup = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupFields = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageFile = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupExport = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupPrint = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageChart = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupChartMain = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.repEditChartByCols = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.dataLayoutControl1)).BeginInit();
            this.dataLayoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainRibbonControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repEditAutoZoom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repEditAutoSelect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repEditChartByCols)).BeginInit();
            this.SuspendLayout();
            // 
            // splshMain
            // 
            this.splshMain.ClosingDelay = 500;
            // 
            // dataLayoutControl1
            // 
            this.dataLayoutControl1.AllowCustomization = false;
            this.dataLayoutControl1.Controls.Add(this.ctlPivot);
            this.dataLayoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataLayoutControl1.Location = new System.Drawing.Point(0, 158);
            this.dataLayoutControl1.Name = "dataLayoutControl1";
            this.dataLayoutControl1.Root = this.layoutControlGroup1;
            this.dataLayoutControl1.Size = new System.Drawing.Size(790, 413);
            this.dataLayoutControl1.TabIndex = 0;
            // 
            // ctlPivot
            // 
            this.ctlPivot.ChartByColumns = true;
            this.ctlPivot.Data = null;
            this.ctlPivot.Layer = null;
            this.ctlPivot.Location = new System.Drawing.Point(6, 6);
            this.ctlPivot.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.ctlPivot.Name = "ctlPivot";
            this.ctlPivot.Size = new System.Drawing.Size(778, 401);
            this.ctlPivot.TabIndex = 4;
            this.ctlPivot.SelectionChanged += new System.EventHandler(this.ctlPivot_SelectionChanged);
            this.ctlPivot.FocusedCellChanged += new System.EventHandler(this.ctlPivot_FocusedCellChanged);
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroup2});
            this.layoutControlGroup1.Name = "Root";
            this.layoutControlGroup1.Size = new System.Drawing.Size(790, 413);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // layoutControlGroup2
            // 
            this.layoutControlGroup2.AllowDrawBackground = false;
            this.layoutControlGroup2.GroupBordersVisible = false;
            this.layoutControlGroup2.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1});
            this.layoutControlGroup2.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup2.Name = "autoGeneratedGroup0";
            this.layoutControlGroup2.Size = new System.Drawing.Size(780, 403);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.ctlPivot;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(780, 403);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // mainRibbonControl
            // 
            this.mainRibbonControl.ExpandCollapseItem.Id = 0;
            this.mainRibbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.mainRibbonControl.ExpandCollapseItem,
            this.barBtnHighlight,
            this.barBtnZoomSelected,
            this.barBtnAddToSelection,
            this.barBtnRemoveFromSelection,
            this.barEditAutoZoom,
            this.barEditAutoHighlight,
            this.barBtnExportPivot,
            this.barBtnAddField,
            this.barBtnPrintChart,
            this.barBtnPrintPivot,
            this.barBtnManageFields,
            this.mainRibbonControl.SearchEditItem});
            this.mainRibbonControl.Location = new System.Drawing.Point(0, 0);
            this.mainRibbonControl.MaxItemId = 24;
            this.mainRibbonControl.Name = "mainRibbonControl";
            this.mainRibbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.mainRibbonPage,
            this.ribbonPageFile,
            this.ribbonPageChart});
            this.mainRibbonControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repEditAutoZoom,
            this.repEditAutoSelect,
            this.repEditChartByCols});
            this.mainRibbonControl.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2013;
            this.mainRibbonControl.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.mainRibbonControl.Size = new System.Drawing.Size(790, 158);
            this.mainRibbonControl.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // barBtnHighlight
            // 
            this.barBtnHighlight.Caption = "Select in Graphics";
            this.barBtnHighlight.Id = 10;
            this.barBtnHighlight.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnHighlight.ImageOptions.SvgImage")));
            this.barBtnHighlight.Name = "barBtnHighlight";
            this.barBtnHighlight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnHighlight_ItemClick);
            // 
            // barBtnZoomSelected
            // 
            this.barBtnZoomSelected.Caption = "Zoom Selected";
            this.barBtnZoomSelected.Id = 11;
            this.barBtnZoomSelected.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnZoomSelected.ImageOptions.SvgImage")));
            this.barBtnZoomSelected.Name = "barBtnZoomSelected";
            this.barBtnZoomSelected.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnZoomSelected_ItemClick);
            // 
            // barBtnAddToSelection
            // 
            this.barBtnAddToSelection.Caption = "Add to Selection";
            this.barBtnAddToSelection.Id = 12;
            this.barBtnAddToSelection.ImageOptions.SvgImage = global::BrireLix.Spatial.Controls.Properties.Resources.Add_to_Selection;
            this.barBtnAddToSelection.Name = "barBtnAddToSelection";
            this.barBtnAddToSelection.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnAddToSelection_ItemClick);
            // 
            // barBtnRemoveFromSelection
            // 
            this.barBtnRemoveFromSelection.Caption = "Remove from Selection";
            this.barBtnRemoveFromSelection.Id = 13;
            this.barBtnRemoveFromSelection.ImageOptions.SvgImage = global::BrireLix.Spatial.Controls.Properties.Resources.Remove_from_selection;
            this.barBtnRemoveFromSelection.Name = "barBtnRemoveFromSelection";
            this.barBtnRemoveFromSelection.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnRemoveFromSelection_ItemClick);
            // 
            // barEditAutoZoom
            // 
            this.barEditAutoZoom.Caption = "Auto Zoom";
            this.barEditAutoZoom.Edit = this.repEditAutoZoom;
            this.barEditAutoZoom.Id = 16;
            this.barEditAutoZoom.Name = "barEditAutoZoom";
            // 
            // repEditAutoZoom
            // 
            this.repEditAutoZoom.AutoHeight = false;
            this.repEditAutoZoom.Name = "repEditAutoZoom";
            // 
            // barEditAutoHighlight
            // 
            this.barEditAutoHighlight.Caption = "Auto Select in graphics";
            this.barEditAutoHighlight.Edit = this.repEditAutoSelect;
            this.barEditAutoHighlight.Id = 17;
            this.barEditAutoHighlight.Name = "barEditAutoHighlight";
            // 
            // repEditAutoSelect
            // 
            this.repEditAutoSelect.AutoHeight = false;
            this.repEditAutoSelect.Name = "repEditAutoSelect";
            // 
            // barBtnExportPivot
            // 
            this.barBtnExportPivot.Caption = "Export Pivot";
            this.barBtnExportPivot.Id = 18;
            this.barBtnExportPivot.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnExportPivot.ImageOptions.SvgImage")));
            this.barBtnExportPivot.Name = "barBtnExportPivot";
            this.barBtnExportPivot.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnExportPivot_ItemClick);
            // 
            // barBtnAddField
            // 
            this.barBtnAddField.Caption = "Add Field";
            this.barBtnAddField.Id = 20;
            this.barBtnAddField.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnAddField.ImageOptions.SvgImage")));
            this.barBtnAddField.Name = "barBtnAddField";
            this.barBtnAddField.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnAddField_ItemClick);
            // 
            // barBtnPrintChart
            // 
            this.barBtnPrintChart.Caption = "Print Chart";
            this.barBtnPrintChart.Id = 21;
            this.barBtnPrintChart.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnPrintChart.ImageOptions.SvgImage")));
            this.barBtnPrintChart.Name = "barBtnPrintChart";
            this.barBtnPrintChart.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnPrintChart_ItemClick);
            // 
            // barBtnPrintPivot
            // 
            this.barBtnPrintPivot.Caption = "Print Pivot grid";
            this.barBtnPrintPivot.Id = 22;
            this.barBtnPrintPivot.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnPrintPivot.ImageOptions.SvgImage")));
            this.barBtnPrintPivot.Name = "barBtnPrintPivot";
            this.barBtnPrintPivot.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnPrintPivot_ItemClick);
            // 
            // barBtnManageFields
            // 
            this.barBtnManageFields.Caption = "Manage";
            this.barBtnManageFields.Id = 23;
            this.barBtnManageFields.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnManageFields.ImageOptions.SvgImage")));
            this.barBtnManageFields.Name = "barBtnManageFields";
            this.barBtnManageFields.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnManageFields_ItemClick);
            // 
            // mainRibbonPage
            // 
            this.mainRibbonPage.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.mainRibbonPageGroup,
            this.ribbonPageGroupFields});
            this.mainRibbonPage.MergeOrder = 0;
            this.mainRibbonPage.Name = "mainRibbonPage";
            this.mainRibbonPage.Text = "Home";
            // 
            // mainRibbonPageGroup
            // 
            this.mainRibbonPageGroup.AllowTextClipping = false;
            this.mainRibbonPageGroup.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.False;
            this.mainRibbonPageGroup.ItemLinks.Add(this.barBtnHighlight);
            this.mainRibbonPageGroup.ItemLinks.Add(this.barBtnZoomSelected);
            this.mainRibbonPageGroup.ItemLinks.Add(this.barBtnAddToSelection);
            this.mainRibbonPageGroup.ItemLinks.Add(this.barBtnRemoveFromSelection);
            this.mainRibbonPageGroup.ItemLinks.Add(this.barEditAutoZoom);
            this.mainRibbonPageGroup.ItemLinks.Add(this.barEditAutoHighlight);
            this.mainRibbonPageGroup.Name = "mainRibbonPageGroup";
            this.mainRibbonPageGroup.Text = "Tasks";
            // 
            // ribbonPageGroupFields
            // 
            this.ribbonPageGroupFields.ItemLinks.Add(this.barBtnAddField);
            this.ribbonPageGroupFields.ItemLinks.Add(this.barBtnManageFields);
            this.ribbonPageGroupFields.Name = "ribbonPageGroupFields";
            this.ribbonPageGroupFields.Text = "Fields";
            // 
            // ribbonPageFile
            // 
            this.ribbonPageFile.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupExport,
            this.ribbonPageGroupPrint});
            this.ribbonPageFile.Name = "ribbonPageFile";
            this.ribbonPageFile.Text = "File";
            // 
            // ribbonPageGroupExport
            // 
            this.ribbonPageGroupExport.ItemLinks.Add(this.barBtnExportPivot);
            this.ribbonPageGroupExport.Name = "ribbonPageGroupExport";
            this.ribbonPageGroupExport.Text = "Export";
            // 
            // ribbonPageGroupPrint
            // 
            this.ribbonPageGroupPrint.ItemLinks.Add(this.barBtnPrintPivot);
            this.ribbonPageGroupPrint.Name = "ribbonPageGroupPrint";
            this.ribbonPageGroupPrint.Text = "Print";
            // 
            // ribbonPageChart
            // 
            this.ribbonPageChart.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupChartMain});
            this.ribbonPageChart.Name = "ribbonPageChart";
            this.ribbonPageChart.Text = "Chart";
            // 
            // ribbonPageGroupChartMain
            // 
            this.ribbonPageGroupChartMain.ItemLinks.Add(this.barBtnPrintChart);
            this.ribbonPageGroupChartMain.Name = "ribbonPageGroupChartMain";
            this.ribbonPageGroupChartMain.Text = "Main";
            // 
            // repEditChartByCols
            // 
            this.repEditChartByCols.AutoHeight = false;
            this.repEditChartByCols.Name = "repEditChartByCols";
            // 
            // frmPivot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size(790, 571);
            this.Controls.Add(this.dataLayoutControl1);
            this.Controls.Add(this.mainRibbonControl);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmPivot.IconOptions.Icon")));
            this.Name = "frmPivot";
            this.Ribbon = this.mainRibbonControl;
            this.Text = "Pivot";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPivot_FormClosing);
            this.Load += new System.EventHandler(this.frmPivot_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataLayoutControl1)).EndInit();
            this.dataLayoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.mainRibbonControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repEditAutoZoom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repEditAutoSelect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repEditChartByCols)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private DevExpress.XtraDataLayout.DataLayoutControl dataLayoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private DevExpress.XtraBars.Ribbon.RibbonControl mainRibbonControl;
        private DevExpress.XtraBars.Ribbon.RibbonPage mainRibbonPage;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup mainRibbonPageGroup;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup2;
        private BrireLix.Spatial.Controls.UserControls.ucPivot ctlPivot;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraBars.BarButtonItem barBtnHighlight;
        private DevExpress.XtraBars.BarButtonItem barBtnZoomSelected;
        private DevExpress.XtraBars.BarButtonItem barBtnAddToSelection;
        private DevExpress.XtraBars.BarButtonItem barBtnRemoveFromSelection;
        private DevExpress.XtraBars.BarEditItem barEditAutoZoom;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repEditAutoZoom;
        private DevExpress.XtraBars.BarEditItem barEditAutoHighlight;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repEditAutoSelect;
        private DevExpress.XtraBars.BarButtonItem barBtnExportPivot;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageFile;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupExport;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repEditChartByCols;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageChart;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupChartMain;
        private DevExpress.XtraBars.BarButtonItem barBtnAddField;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupFields;
        public DevExpress.XtraSplashScreen.SplashScreenManager splshMain;
        private DevExpress.XtraBars.BarButtonItem barBtnPrintChart;
        private DevExpress.XtraBars.BarButtonItem barBtnPrintPivot;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupPrint;
        private DevExpress.XtraBars.BarButtonItem barBtnManageFields;
    }
}
