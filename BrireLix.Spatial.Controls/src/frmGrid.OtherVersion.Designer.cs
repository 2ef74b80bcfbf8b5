namespace BrireLix.Spatial.Controls
{
    partial class frmGrid
    {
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGrid));
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            this.ctlGrid = new BrireLix.Spatial.Controls.ucGrid();
            this.toolbarFormMgr = new DevExpress.XtraBars.ToolbarForm.ToolbarFormManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.ribMain = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barChkFilterGraphics = new DevExpress.XtraBars.BarCheckItem();
            this.barCbEditMode = new DevExpress.XtraBars.BarListItem();
            this.barBtnPivot = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnZoom = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnZoomAndHighlight = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnPan = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnHighlightAll = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnUnSelectAll = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnHighlight = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnUnHighlight = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnProperties = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnCopy = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnCopyHtml = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnExportXls = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnPrint = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnColumns = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnRefresh = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageCategory1 = new DevExpress.XtraBars.Ribbon.RibbonPageCategory();
            this.ribPageMain = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribPageGroupFilter = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribPageGroupEdit = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribPageGroupSelect = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribPageOutput = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarFormMgr)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribMain)).BeginInit();
            this.SuspendLayout();
            // 
            // ctlGrid
            // 
            this.ctlGrid.AutoHideOnFiltered = true;
            this.ctlGrid.CurrentRecordIndex = int.MinValue;
            this.ctlGrid.Data = null;
            this.ctlGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlGrid.EditFormCaption = "";
            this.ctlGrid.EditFormShowMode = BrireLix.Spatial.Controls.ucGrid.EditorShowModeEnum.Inplace;
            this.ctlGrid.Layer = null;
            this.ctlGrid.Location = new System.Drawing.Point(0, 384);
            this.ctlGrid.Manager = null;
            this.ctlGrid.Margin = new System.Windows.Forms.Padding(15);
            this.ctlGrid.Name = "ctlGrid";
            this.ctlGrid.Size = new System.Drawing.Size(2170, 499);
            this.ctlGrid.TabIndex = 1;
            // 
            // toolbarFormMgr
            // 
            this.toolbarFormMgr.DockControls.Add(this.barDockControlTop);
            this.toolbarFormMgr.DockControls.Add(this.barDockControlBottom);
            this.toolbarFormMgr.DockControls.Add(this.barDockControlLeft);
            this.toolbarFormMgr.DockControls.Add(this.barDockControlRight);
            this.toolbarFormMgr.Form = this;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.toolbarFormMgr;
            this.barDockControlTop.Margin = new System.Windows.Forms.Padding(8);
            this.barDockControlTop.Size = new System.Drawing.Size(2170, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 883);
            this.barDockControlBottom.Manager = this.toolbarFormMgr;
            this.barDockControlBottom.Margin = new System.Windows.Forms.Padding(8);
            this.barDockControlBottom.Size = new System.Drawing.Size(2170, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.toolbarFormMgr;
            this.barDockControlLeft.Margin = new System.Windows.Forms.Padding(8);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 883);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(2170, 0);
            this.barDockControlRight.Manager = this.toolbarFormMgr;
            this.barDockControlRight.Margin = new System.Windows.Forms.Padding(8);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 883);
            // 
            // ribMain
            // 
            this.ribMain.EmptyAreaImageOptions.ImagePadding = new System.Windows.Forms.Padding(467, 475, 467, 475);
            this.ribMain.ExpandCollapseItem.Id = 0;
            this.ribMain.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribMain.ExpandCollapseItem,
            this.ribMain.SearchEditItem,
            this.barChkFilterGraphics,
            this.barCbEditMode,
            this.barBtnPivot,
            this.barBtnZoom,
            this.barBtnZoomAndHighlight,
            this.barBtnPan,
            this.barBtnHighlightAll,
            this.barBtnUnSelectAll,
            this.barBtnHighlight,
            this.barBtnUnHighlight,
            this.barBtnDelete,
            this.barBtnProperties,
            this.barBtnCopy,
            this.barBtnCopyHtml,
            this.barBtnExportXls,
            this.barBtnPrint,
            this.barBtnColumns,
            this.barBtnRefresh});
            this.ribMain.Location = new System.Drawing.Point(0, 0);
            this.ribMain.Margin = new System.Windows.Forms.Padding(50, 50, 50, 50);
            this.ribMain.MaxItemId = 19;
            this.ribMain.Name = "ribMain";
            this.ribMain.OptionsMenuMinWidth = 5155;
            this.ribMain.PageCategories.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageCategory[] {
            this.ribbonPageCategory1});
            this.ribMain.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribPageMain});
            this.ribMain.ShowSearchItem = true;
            this.ribMain.Size = new System.Drawing.Size(2170, 384);
            // 
            // barChkFilterGraphics
            // 
            this.barChkFilterGraphics.AllowHtmlText = DevExpress.Utils.DefaultBoolean.False;
            this.barChkFilterGraphics.Caption = "Filter Graphics";
            this.barChkFilterGraphics.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.barChkFilterGraphics.Id = 1;
            this.barChkFilterGraphics.Name = "barChkFilterGraphics";
            this.barChkFilterGraphics.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem1.Text = "Filter Graphics";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Filter linked graphics with the filter on this grid";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.barChkFilterGraphics.SuperTip = superToolTip1;
            this.barChkFilterGraphics.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.BarChkFilterGraphics_CheckedChanged);
            // 
            // barCbEditMode
            // 
            this.barCbEditMode.Caption = "Edit Mode";
            this.barCbEditMode.Id = 2;
            this.barCbEditMode.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barCbEditMode.ImageOptions.SvgImage")));
            this.barCbEditMode.Name = "barCbEditMode";
            this.barCbEditMode.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barCbEditMode.Strings.AddRange(new object[] {
            "Inplace",
            "Form Inplace",
            "Form Popup"});
            this.barCbEditMode.ListItemClick += new DevExpress.XtraBars.ListItemClickEventHandler(this.BarCbEditMode_ListItemClick);
            // 
            // barBtnPivot
            // 
            this.barBtnPivot.Caption = "Pivot";
            this.barBtnPivot.Id = 3;
            this.barBtnPivot.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnPivot.ImageOptions.SvgImage")));
            this.barBtnPivot.Name = "barBtnPivot";
            this.barBtnPivot.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem2.Text = "Pivot";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "Pivot this grd to an excel sheet";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.barBtnPivot.SuperTip = superToolTip2;
            this.barBtnPivot.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnPivot_ItemClick);
            // 
            // barBtnZoom
            // 
            this.barBtnZoom.Caption = "Zoom";
            this.barBtnZoom.Id = 4;
            this.barBtnZoom.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnZoom.ImageOptions.SvgImage")));
            this.barBtnZoom.Name = "barBtnZoom";
            this.barBtnZoom.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnZoom.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnZoom_ItemClick);
            // 
            // barBtnZoomAndHighlight
            // 
            this.barBtnZoomAndHighlight.Caption = "Zoom and Highlight";
            this.barBtnZoomAndHighlight.Id = 5;
            this.barBtnZoomAndHighlight.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnZoomAndHighlight.ImageOptions.SvgImage")));
            this.barBtnZoomAndHighlight.Name = "barBtnZoomAndHighlight";
            this.barBtnZoomAndHighlight.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnZoomAndHighlight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnZoomAndHighlight_ItemClick);
            // 
            // barBtnPan
            // 
            this.barBtnPan.Caption = "Pan";
            this.barBtnPan.Id = 6;
            this.barBtnPan.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnPan.ImageOptions.SvgImage")));
            this.barBtnPan.Name = "barBtnPan";
            this.barBtnPan.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnPan.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnPan_ItemClick);
            // 
            // barBtnHighlightAll
            // 
            this.barBtnHighlightAll.Caption = "Highlight All";
            this.barBtnHighlightAll.Id = 7;
            this.barBtnHighlightAll.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnHighlightAll.ImageOptions.SvgImage")));
            this.barBtnHighlightAll.Name = "barBtnHighlightAll";
            this.barBtnHighlightAll.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnHighlightAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnSelectAll_ItemClick);
            // 
            // barBtnUnSelectAll
            // 
            this.barBtnUnSelectAll.Caption = "Un Highlight All";
            this.barBtnUnSelectAll.Id = 8;
            this.barBtnUnSelectAll.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnUnSelectAll.ImageOptions.SvgImage")));
            this.barBtnUnSelectAll.Name = "barBtnUnSelectAll";
            this.barBtnUnSelectAll.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnUnSelectAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnUnSelectAll_ItemClick);
            // 
            // barBtnHighlight
            // 
            this.barBtnHighlight.Caption = "Highlight Selected";
            this.barBtnHighlight.Id = 9;
            this.barBtnHighlight.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnHighlight.ImageOptions.SvgImage")));
            this.barBtnHighlight.Name = "barBtnHighlight";
            this.barBtnHighlight.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnHighlight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnHighlight_ItemClick);
            // 
            // barBtnUnHighlight
            // 
            this.barBtnUnHighlight.Caption = "Un Highlight Selected";
            this.barBtnUnHighlight.Id = 10;
            this.barBtnUnHighlight.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnUnHighlight.ImageOptions.SvgImage")));
            this.barBtnUnHighlight.Name = "barBtnUnHighlight";
            this.barBtnUnHighlight.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnUnHighlight.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnUnHighlight_ItemClick);
            // 
            // barBtnDelete
            // 
            this.barBtnDelete.Caption = "Delete";
            this.barBtnDelete.Id = 11;
            this.barBtnDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnDelete.ImageOptions.SvgImage")));
            this.barBtnDelete.Name = "barBtnDelete";
            this.barBtnDelete.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnDelete_ItemClick);
            // 
            // barBtnProperties
            // 
            this.barBtnProperties.Caption = "Properties";
            this.barBtnProperties.Id = 12;
            this.barBtnProperties.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnProperties.ImageOptions.SvgImage")));
            this.barBtnProperties.Name = "barBtnProperties";
            this.barBtnProperties.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnProperties_ItemClick);
            // 
            // barBtnCopy
            // 
            this.barBtnCopy.Caption = "Copy";
            this.barBtnCopy.Id = 13;
            this.barBtnCopy.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnCopy.ImageOptions.SvgImage")));
            this.barBtnCopy.Name = "barBtnCopy";
            this.barBtnCopy.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnCopy.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnCopy_ItemClick);
            // 
            // barBtnCopyHtml
            // 
            this.barBtnCopyHtml.Caption = "Copy Html";
            this.barBtnCopyHtml.Id = 14;
            this.barBtnCopyHtml.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnCopyHtml.ImageOptions.SvgImage")));
            this.barBtnCopyHtml.Name = "barBtnCopyHtml";
            this.barBtnCopyHtml.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnCopyHtml.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnCopyHtml_ItemClick);
            // 
            // barBtnExportXls
            // 
            this.barBtnExportXls.Caption = "Export to Excel";
            this.barBtnExportXls.Id = 15;
            this.barBtnExportXls.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("barBtnExportXls.ImageOptions.Image")));
            this.barBtnExportXls.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("barBtnExportXls.ImageOptions.LargeImage")));
            this.barBtnExportXls.Name = "barBtnExportXls";
            this.barBtnExportXls.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnExportXls.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnExportXls_ItemClick);
            // 
            // barBtnPrint
            // 
            this.barBtnPrint.Caption = "Print";
            this.barBtnPrint.Id = 16;
            this.barBtnPrint.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnPrint.ImageOptions.SvgImage")));
            this.barBtnPrint.Name = "barBtnPrint";
            this.barBtnPrint.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnPrint.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnPrint_ItemClick);
            // 
            // barBtnColumns
            // 
            this.barBtnColumns.Caption = "Columns";
            this.barBtnColumns.Id = 17;
            this.barBtnColumns.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnColumns.ImageOptions.SvgImage")));
            this.barBtnColumns.Name = "barBtnColumns";
            this.barBtnColumns.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnColumns.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnColumns_ItemClick);
            // 
            // barBtnRefresh
            // 
            this.barBtnRefresh.Caption = "Refresh";
            this.barBtnRefresh.Id = 18;
            this.barBtnRefresh.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnRefresh.ImageOptions.SvgImage")));
            this.barBtnRefresh.Name = "barBtnRefresh";
            this.barBtnRefresh.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnRefresh.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnRefresh_ItemClick);
            // 
            // ribbonPageCategory1
            // 
            this.ribbonPageCategory1.Name = "ribbonPageCategory1";
            this.ribbonPageCategory1.Text = "ribbonPageCategory1";
            // 
            // ribPageMain
            // 
            this.ribPageMain.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribPageGroupFilter,
            this.ribPageGroupEdit,
            this.ribPageGroupSelect,
            this.ribPageOutput});
            this.ribPageMain.Name = "ribPageMain";
            this.ribPageMain.Text = "Main";
            // 
            // ribPageGroupFilter
            // 
            this.ribPageGroupFilter.ItemLinks.Add(this.barChkFilterGraphics, true);
            this.ribPageGroupFilter.ItemLinks.Add(this.barBtnColumns);
            this.ribPageGroupFilter.ItemLinks.Add(this.barBtnRefresh);
            this.ribPageGroupFilter.Name = "ribPageGroupFilter";
            this.ribPageGroupFilter.Text = "Filter";
            // 
            // ribPageGroupEdit
            // 
            this.ribPageGroupEdit.ItemLinks.Add(this.barCbEditMode);
            this.ribPageGroupEdit.ItemLinks.Add(this.barBtnDelete);
            this.ribPageGroupEdit.ItemLinks.Add(this.barBtnProperties);
            this.ribPageGroupEdit.Name = "ribPageGroupEdit";
            this.ribPageGroupEdit.Text = "Edit";
            // 
            // ribPageGroupSelect
            // 
            this.ribPageGroupSelect.ItemLinks.Add(this.barBtnZoom);
            this.ribPageGroupSelect.ItemLinks.Add(this.barBtnZoomAndHighlight);
            this.ribPageGroupSelect.ItemLinks.Add(this.barBtnPan);
            this.ribPageGroupSelect.ItemLinks.Add(this.barBtnHighlightAll);
            this.ribPageGroupSelect.ItemLinks.Add(this.barBtnUnSelectAll);
            this.ribPageGroupSelect.ItemLinks.Add(this.barBtnHighlight);
            this.ribPageGroupSelect.ItemLinks.Add(this.barBtnUnHighlight);
            this.ribPageGroupSelect.Name = "ribPageGroupSelect";
            this.ribPageGroupSelect.Text = "Selection";
            // 
            // ribPageOutput
            // 
            this.ribPageOutput.ItemLinks.Add(this.barBtnCopy);
            this.ribPageOutput.ItemLinks.Add(this.barBtnCopyHtml);
            this.ribPageOutput.ItemLinks.Add(this.barBtnExportXls);
            this.ribPageOutput.ItemLinks.Add(this.barBtnPrint);
            this.ribPageOutput.ItemLinks.Add(this.barBtnPivot);
            this.ribPageOutput.Name = "ribPageOutput";
            this.ribPageOutput.Text = "Output";
            // 
            // ribbonPage2
            // 
            this.ribbonPage2.Name = "ribbonPage2";
            this.ribbonPage2.Text = "ribbonPage2";
            // 
            // frmGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(15F, 33F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(2170, 883);
            this.Controls.Add(this.ctlGrid);
            this.Controls.Add(this.ribMain);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmGrid.IconOptions.Icon")));
            this.Margin = new System.Windows.Forms.Padding(8);
            this.Name = "frmGrid";
            this.Ribbon = this.ribMain;
            this.Text = "Layer Data";
            this.Activated += new System.EventHandler(this.frmGrid_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmGrid_FormClosing);
            this.Load += new System.EventHandler(this.frmGrid_Load);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarFormMgr)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribMain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraBars.Ribbon.RibbonPageCategory ribbonPageCategory1;
        private ucGrid ctlGrid;
        private DevExpress.XtraBars.ToolbarForm.ToolbarFormManager toolbarFormMgr;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribMain;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribPageMain;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribPageGroupFilter;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribPageGroupEdit;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        private DevExpress.XtraBars.BarCheckItem barChkFilterGraphics;
        private DevExpress.XtraBars.BarListItem barCbEditMode;
        private DevExpress.XtraBars.BarButtonItem barBtnPivot;
        private DevExpress.XtraBars.BarButtonItem barBtnZoom;
        private DevExpress.XtraBars.BarButtonItem barBtnZoomAndHighlight;
        private DevExpress.XtraBars.BarButtonItem barBtnPan;
        private DevExpress.XtraBars.BarButtonItem barBtnHighlightAll;
        private DevExpress.XtraBars.BarButtonItem barBtnUnSelectAll;
        private DevExpress.XtraBars.BarButtonItem barBtnHighlight;
        private DevExpress.XtraBars.BarButtonItem barBtnUnHighlight;
        private DevExpress.XtraBars.BarButtonItem barBtnDelete;
        private DevExpress.XtraBars.BarButtonItem barBtnProperties;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribPageGroupSelect;
        private DevExpress.XtraBars.BarButtonItem barBtnCopy;
        private DevExpress.XtraBars.BarButtonItem barBtnCopyHtml;
        private DevExpress.XtraBars.BarButtonItem barBtnExportXls;
        private DevExpress.XtraBars.BarButtonItem barBtnPrint;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribPageOutput;
        private DevExpress.XtraBars.BarButtonItem barBtnColumns;
        private DevExpress.XtraBars.BarButtonItem barBtnRefresh;
    }
}
