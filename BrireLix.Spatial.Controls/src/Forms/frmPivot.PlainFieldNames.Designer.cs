using BrireLix.Spatial.Controls.UserControls;

namespace BrireLix.Spatial.Controls.Forms {
    partial class frmPivot {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmPivot));
            this.splshMain = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(WaitForm), true, true);
            this.dataLayoutControl1 = new DevExpress.XtraDataLayout.DataLayoutControl();
            this.ucPivot1 = new BrireLix.Spatial.Controls.UserControls.ucPivot();
            this.Root = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barButtonUnselectFeature = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonZoomToFeature = new DevExpress.XtraBars.BarButtonItem();
            this.barbuttonHighlightFeature = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonUnhighlightFeature = new DevExpress.XtraBars.BarButtonItem();
            this.barEditItemZoomToFeature = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemCheckEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.barEditItemHighlight = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemCheckEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.barButtonExportToFile = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemChooseColumns = new DevExpress.XtraBars.BarButtonItem();
            this.barbuttonPrintPreview = new DevExpress.XtraBars.BarButtonItem();
            this.barbuttonPivotGridPrintPreview = new DevExpress.XtraBars.BarButtonItem();
            this.barbuttonManageFields = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup4 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup5 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPage3 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup3 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.repositoryItemCheckEdit3 = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            ((System.ComponentModel.ISupportInitialize)(this.dataLayoutControl1)).BeginInit();
            this.dataLayoutControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Root)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).BeginInit();
            this.SuspendLayout();
            // 
            // splshMain
            // 
            this.splshMain.ClosingDelay = 500;
            // 
            // dataLayoutControl1
            // 
            this.dataLayoutControl1.AllowCustomization = false;
            this.dataLayoutControl1.Controls.Add(this.ucPivot1);
            this.dataLayoutControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataLayoutControl1.Location = new System.Drawing.Point(0, 158);
            this.dataLayoutControl1.Name = "dataLayoutControl1";
            this.dataLayoutControl1.Root = this.Root;
            this.dataLayoutControl1.Size = new System.Drawing.Size(790, 413);
            this.dataLayoutControl1.TabIndex = 0;
            // 
            // ucPivot1
            // 
            this.ucPivot1.ChartByColumns = true;
            this.ucPivot1.Data = null;
            this.ucPivot1.Layer = null;
            this.ucPivot1.Location = new System.Drawing.Point(6, 6);
            this.ucPivot1.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.ucPivot1.Name = "ucPivot1";
            this.ucPivot1.Size = new System.Drawing.Size(778, 401);
            this.ucPivot1.TabIndex = 4;
            this.ucPivot1.SelectionChanged += new System.EventHandler(this.barEditItemHighlight_EditValueChanged);
            this.ucPivot1.FocusedCellChanged += new System.EventHandler(this.barEditItemZoomToFeature_EditValueChanged);
            // 
            // Root
            // 
            this.Root.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.True;
            this.Root.GroupBordersVisible = false;
            this.Root.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlGroup1});
            this.Root.Name = "Root";
            this.Root.Size = new System.Drawing.Size(790, 413);
            this.Root.TextVisible = false;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.AllowDrawBackground = false;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.layoutControlItem1});
            this.layoutControlGroup1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlGroup1.Name = "autoGeneratedGroup0";
            this.layoutControlGroup1.Size = new System.Drawing.Size(780, 403);
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.ucPivot1;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 0);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(780, 403);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // ribbonControl1
            // 
            this.ribbonControl1.ExpandCollapseItem.Id = 0;
            this.ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl1.ExpandCollapseItem,
            this.barButtonUnselectFeature,
            this.barButtonZoomToFeature,
            this.barbuttonHighlightFeature,
            this.barButtonUnhighlightFeature,
            this.barEditItemZoomToFeature,
            this.barEditItemHighlight,
            this.barButtonExportToFile,
            this.barButtonItemChooseColumns,
            this.barbuttonPrintPreview,
            this.barbuttonPivotGridPrintPreview,
            this.barbuttonManageFields,
            this.ribbonControl1.SearchEditItem});
            this.ribbonControl1.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl1.MaxItemId = 24;
            this.ribbonControl1.Name = "ribbonControl1";
            this.ribbonControl1.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1,
            this.ribbonPage2,
            this.ribbonPage3});
            this.ribbonControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemCheckEdit1,
            this.repositoryItemCheckEdit2,
            this.repositoryItemCheckEdit3});
            this.ribbonControl1.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2013;
            this.ribbonControl1.ShowApplicationButton = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonControl1.Size = new System.Drawing.Size(790, 158);
            this.ribbonControl1.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // barButtonUnselectFeature
            // 
            this.barButtonUnselectFeature.Caption = "Unselect";
            this.barButtonUnselectFeature.Id = 10;
            this.barButtonUnselectFeature.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonUnselectFeature.ImageOptions.SvgImage")));
            this.barButtonUnselectFeature.Name = "barButtonUnselectFeature";
            this.barButtonUnselectFeature.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonUnselectFeature_ItemClick);
            // 
            // barButtonZoomToFeature
            // 
            this.barButtonZoomToFeature.Caption = "Zoom To";
            this.barButtonZoomToFeature.Id = 11;
            this.barButtonZoomToFeature.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonZoomToFeature.ImageOptions.SvgImage")));
            this.barButtonZoomToFeature.Name = "barButtonZoomToFeature";
            this.barButtonZoomToFeature.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonZoomToFeature_ItemClick);
            // 
            // barbuttonHighlightFeature
            // 
            this.barbuttonHighlightFeature.Caption = "Highlight";
            this.barbuttonHighlightFeature.Id = 12;
            this.barbuttonHighlightFeature.ImageOptions.SvgImage = global::ImageResources.GetSvgImage002();
            this.barbuttonHighlightFeature.Name = "barbuttonHighlightFeature";
            this.barbuttonHighlightFeature.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbuttonHighlightFeature_ItemClick);
            // 
            // barButtonUnhighlightFeature
            // 
            this.barButtonUnhighlightFeature.Caption = "Unhighlight";
            this.barButtonUnhighlightFeature.Id = 13;
            this.barButtonUnhighlightFeature.ImageOptions.SvgImage = global::ImageResources.GetSvgImage151();
            this.barButtonUnhighlightFeature.Name = "barButtonUnhighlightFeature";
            this.barButtonUnhighlightFeature.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonUnhighlightFeature_ItemClick);
            // 
            // barEditItemZoomToFeature
            // 
            this.barEditItemZoomToFeature.Caption = "Auto Zoom";
            this.barEditItemZoomToFeature.Edit = this.repositoryItemCheckEdit1;
            this.barEditItemZoomToFeature.Id = 16;
            this.barEditItemZoomToFeature.Name = "barEditItemZoomToFeature";
            // 
            // repositoryItemCheckEdit1
            // 
            this.repositoryItemCheckEdit1.AutoHeight = false;
            this.repositoryItemCheckEdit1.Name = "repositoryItemCheckEdit1";
            // 
            // barEditItemHighlight
            // 
            this.barEditItemHighlight.Caption = "Auto Highlight";
            this.barEditItemHighlight.Edit = this.repositoryItemCheckEdit2;
            this.barEditItemHighlight.Id = 17;
            this.barEditItemHighlight.Name = "barEditItemHighlight";
            // 
            // repositoryItemCheckEdit2
            // 
            this.repositoryItemCheckEdit2.AutoHeight = false;
            this.repositoryItemCheckEdit2.Name = "repositoryItemCheckEdit2";
            // 
            // barButtonExportToFile
            // 
            this.barButtonExportToFile.Caption = "Export To File";
            this.barButtonExportToFile.Id = 18;
            this.barButtonExportToFile.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonExportToFile.ImageOptions.SvgImage")));
            this.barButtonExportToFile.Name = "barButtonExportToFile";
            this.barButtonExportToFile.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExportToFile_ItemClick);
            // 
            // barButtonItemChooseColumns
            // 
            this.barButtonItemChooseColumns.Caption = "Choose Columns";
            this.barButtonItemChooseColumns.Id = 20;
            this.barButtonItemChooseColumns.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemChooseColumns.ImageOptions.SvgImage")));
            this.barButtonItemChooseColumns.Name = "barButtonItemChooseColumns";
            this.barButtonItemChooseColumns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemChooseColumns_ItemClick);
            // 
            // barbuttonPrintPreview
            // 
            this.barbuttonPrintPreview.Caption = "Print Preview";
            this.barbuttonPrintPreview.Id = 21;
            this.barbuttonPrintPreview.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barbuttonPrintPreview.ImageOptions.SvgImage")));
            this.barbuttonPrintPreview.Name = "barbuttonPrintPreview";
            this.barbuttonPrintPreview.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbuttonPrintPreview_ItemClick);
            // 
            // barbuttonPivotGridPrintPreview
            // 
            this.barbuttonPivotGridPrintPreview.Caption = "Print Preview";
            this.barbuttonPivotGridPrintPreview.Id = 22;
            this.barbuttonPivotGridPrintPreview.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barbuttonPivotGridPrintPreview.ImageOptions.SvgImage")));
            this.barbuttonPivotGridPrintPreview.Name = "barbuttonPivotGridPrintPreview";
            this.barbuttonPivotGridPrintPreview.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbuttonPivotGridPrintPreview_ItemClick);
            // 
            // barbuttonManageFields
            // 
            this.barbuttonManageFields.Caption = "Manage Fields";
            this.barbuttonManageFields.Id = 23;
            this.barbuttonManageFields.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barbuttonManageFields.ImageOptions.SvgImage")));
            this.barbuttonManageFields.Name = "barbuttonManageFields";
            this.barbuttonManageFields.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barbuttonManageFields_ItemClick);
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1,
            this.ribbonPageGroup4});
            this.ribbonPage1.MergeOrder = 0;
            this.ribbonPage1.Name = "ribbonPage1";
            this.ribbonPage1.Text = "Home";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.AllowTextClipping = false;
            this.ribbonPageGroup1.CaptionButtonVisible = DevExpress.Utils.DefaultBoolean.False;
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonUnselectFeature);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonZoomToFeature);
            this.ribbonPageGroup1.ItemLinks.Add(this.barbuttonHighlightFeature);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonUnhighlightFeature);
            this.ribbonPageGroup1.ItemLinks.Add(this.barEditItemZoomToFeature);
            this.ribbonPageGroup1.ItemLinks.Add(this.barEditItemHighlight);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "Features";
            // 
            // ribbonPageGroup4
            // 
            this.ribbonPageGroup4.ItemLinks.Add(this.barButtonItemChooseColumns);
            this.ribbonPageGroup4.ItemLinks.Add(this.barbuttonManageFields);
            this.ribbonPageGroup4.Name = "ribbonPageGroup4";
            this.ribbonPageGroup4.Text = "Fields";
            // 
            // ribbonPage2
            // 
            this.ribbonPage2.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup2,
            this.ribbonPageGroup5});
            this.ribbonPage2.Name = "ribbonPage2";
            this.ribbonPage2.Text = "Export";
            // 
            // ribbonPageGroup2
            // 
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonExportToFile);
            this.ribbonPageGroup2.Name = "ribbonPageGroup2";
            this.ribbonPageGroup2.Text = "File";
            // 
            // ribbonPageGroup5
            // 
            this.ribbonPageGroup5.ItemLinks.Add(this.barbuttonPivotGridPrintPreview);
            this.ribbonPageGroup5.Name = "ribbonPageGroup5";
            this.ribbonPageGroup5.Text = "Print";
            // 
            // ribbonPage3
            // 
            this.ribbonPage3.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup3});
            this.ribbonPage3.Name = "ribbonPage3";
            this.ribbonPage3.Text = "Chart";
            // 
            // ribbonPageGroup3
            // 
            this.ribbonPageGroup3.ItemLinks.Add(this.barbuttonPrintPreview);
            this.ribbonPageGroup3.Name = "ribbonPageGroup3";
            this.ribbonPageGroup3.Text = "Print";
            // 
            // repositoryItemCheckEdit3
            // 
            this.repositoryItemCheckEdit3.AutoHeight = false;
            this.repositoryItemCheckEdit3.Name = "repositoryItemCheckEdit3";
            // 
            // frmPivot
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.ClientSize = new System.Drawing.Size(790, 571);
            this.Controls.Add(this.dataLayoutControl1);
            this.Controls.Add(this.ribbonControl1);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmPivot.IconOptions.Icon")));
            this.Name = "frmPivot";
            this.Ribbon = this.ribbonControl1;
            this.Text = "Pivot";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmPivot_FormClosing);
            this.Load += new System.EventHandler(this.frmPivot_Load);
            ((System.ComponentModel.ISupportInitialize)(this.dataLayoutControl1)).EndInit();
            this.dataLayoutControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Root)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCheckEdit3)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraDataLayout.DataLayoutControl dataLayoutControl1;
        private DevExpress.XtraLayout.LayoutControlGroup Root;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraLayout.LayoutControlGroup layoutControlGroup1;
        private ucPivot ucPivot1;
        private DevExpress.XtraLayout.LayoutControlItem layoutControlItem1;
        private DevExpress.XtraBars.BarButtonItem barButtonUnselectFeature;
        private DevExpress.XtraBars.BarButtonItem barButtonZoomToFeature;
        private DevExpress.XtraBars.BarButtonItem barbuttonHighlightFeature;
        private DevExpress.XtraBars.BarButtonItem barButtonUnhighlightFeature;
        private DevExpress.XtraBars.BarEditItem barEditItemZoomToFeature;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit1;
        private DevExpress.XtraBars.BarEditItem barEditItemHighlight;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit2;
        private DevExpress.XtraBars.BarButtonItem barButtonExportToFile;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
        private DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit repositoryItemCheckEdit3;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage3;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup3;
        private DevExpress.XtraBars.BarButtonItem barButtonItemChooseColumns;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup4;
        public DevExpress.XtraSplashScreen.SplashScreenManager splshMain;
        private DevExpress.XtraBars.BarButtonItem barbuttonPrintPreview;
        private DevExpress.XtraBars.BarButtonItem barbuttonPivotGridPrintPreview;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup5;
        private DevExpress.XtraBars.BarButtonItem barbuttonManageFields;
    }
}
