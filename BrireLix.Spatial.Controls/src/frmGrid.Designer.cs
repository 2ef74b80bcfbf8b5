namespace BrireLix.Spatial.Controls
{
    partial class frmGrid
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

        #region Windows Form Designer generated code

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
            this.ucGrid1 = new BrireLix.Spatial.Controls.ucGrid();
            this.toolbarFormManager1 = new DevExpress.XtraBars.ToolbarForm.ToolbarFormManager(this.components);
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.ribbonControl1 = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.ckbAutoHide = new DevExpress.XtraBars.BarCheckItem();
            this.bliEditorCaption = new DevExpress.XtraBars.BarListItem();
            this.barButtonXls = new DevExpress.XtraBars.BarButtonItem();
            this.barButton27 = new DevExpress.XtraBars.BarButtonItem();
            this.barButton28 = new DevExpress.XtraBars.BarButtonItem();
            this.barButton29 = new DevExpress.XtraBars.BarButtonItem();
            this.btnHighlightAll = new DevExpress.XtraBars.BarButtonItem();
            this.btnUnhighlightAll = new DevExpress.XtraBars.BarButtonItem();
            this.btnHighLightSelectedInGraphics = new DevExpress.XtraBars.BarButtonItem();
            this.btnHighLightRowsInGraphics = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem23 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItem26 = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonCopySelected = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonCopySelectedHtml = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonExportXls = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonPrintPreview = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonPopup = new DevExpress.XtraBars.BarButtonItem();
            this.barButton33 = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPageCategory1 = new DevExpress.XtraBars.Ribbon.RibbonPageCategory();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup3 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup4 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            ((System.ComponentModel.ISupportInitialize)(this.toolbarFormManager1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).BeginInit();
            this.SuspendLayout();
            // 
            // ucGrid1
            // 
            this.ucGrid1.AutoHideOnFiltered = true;
            this.ucGrid1.CurrentRecordIndex = int.MinValue;
            this.ucGrid1.Data = null;
            this.ucGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucGrid1.EditFormCaption = string.Empty;
            this.ucGrid1.EditFormShowMode = BrireLix.Spatial.Controls.ucGrid.EditorShowModeEnum.Inplace;
            this.ucGrid1.Layer = null;
            this.ucGrid1.Location = new System.Drawing.Point(0, 384);
            this.ucGrid1.Manager = null;
            this.ucGrid1.Margin = new System.Windows.Forms.Padding(15);
            this.ucGrid1.Name = "";
            this.ucGrid1.Size = new System.Drawing.Size(2170, 499);
            this.ucGrid1.TabIndex = 1;
            // 
            // toolbarFormManager1
            // 
            this.toolbarFormManager1.DockControls.Add(this.barDockControlTop);
            this.toolbarFormManager1.DockControls.Add(this.barDockControlBottom);
            this.toolbarFormManager1.DockControls.Add(this.barDockControlLeft);
            this.toolbarFormManager1.DockControls.Add(this.barDockControlRight);
            this.toolbarFormManager1.Form = this;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.toolbarFormManager1;
            this.barDockControlTop.Margin = new System.Windows.Forms.Padding(8);
            this.barDockControlTop.Size = new System.Drawing.Size(2170, 0);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 883);
            this.barDockControlBottom.Manager = this.toolbarFormManager1;
            this.barDockControlBottom.Margin = new System.Windows.Forms.Padding(8);
            this.barDockControlBottom.Size = new System.Drawing.Size(2170, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 0);
            this.barDockControlLeft.Manager = this.toolbarFormManager1;
            this.barDockControlLeft.Margin = new System.Windows.Forms.Padding(8);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 883);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(2170, 0);
            this.barDockControlRight.Manager = this.toolbarFormManager1;
            this.barDockControlRight.Margin = new System.Windows.Forms.Padding(8);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 883);
            // 
            // ribbonControl1
            // 
            this.ribbonControl1.EmptyAreaImageOptions.ImagePadding = new System.Windows.Forms.Padding(467, 475, 467, 475);
            this.ribbonControl1.ExpandCollapseItem.Id = 0;
            this.ribbonControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl1.ExpandCollapseItem,
            this.ribbonControl1.SearchEditItem,
            this.ckbAutoHide,
            this.bliEditorCaption,
            this.barButtonXls,
            this.barButton27,
            this.barButton28,
            this.barButton29,
            this.btnHighlightAll,
            this.btnUnhighlightAll,
            this.btnHighLightSelectedInGraphics,
            this.btnHighLightRowsInGraphics,
            this.barButtonItem23,
            this.barButtonItem26,
            this.barButtonCopySelected,
            this.barButtonCopySelectedHtml,
            this.barButtonExportXls,
            this.barButtonPrintPreview,
            this.barButtonPopup,
            this.barButton33});
            this.ribbonControl1.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl1.Margin = new System.Windows.Forms.Padding(50, 50, 50, 50);
            this.ribbonControl1.MaxItemId = 19;
            this.ribbonControl1.Name = "";
            this.ribbonControl1.OptionsMenuMinWidth = 5155;
            this.ribbonControl1.PageCategories.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageCategory[] {
            this.ribbonPageCategory1});
            this.ribbonControl1.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
            this.ribbonControl1.ShowSearchItem = true;
            this.ribbonControl1.Size = new System.Drawing.Size(2170, 384);
            // 
            // ckbAutoHide
            // 
            this.ckbAutoHide.AllowHtmlText = DevExpress.Utils.DefaultBoolean.False;
            this.ckbAutoHide.Caption = "";
            this.ckbAutoHide.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.ckbAutoHide.Id = 1;
            this.ckbAutoHide.Name = "";
            this.ckbAutoHide.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem1.Text = "";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.ckbAutoHide.SuperTip = superToolTip1;
            this.ckbAutoHide.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.ckbAutoHide_CheckedChanged);
            // 
            // bliEditorCaption
            // 
            this.bliEditorCaption.Caption = "";
            this.bliEditorCaption.Id = 2;
            this.bliEditorCaption.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.bliEditorCaption.Name = "";
            this.bliEditorCaption.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.bliEditorCaption.Strings.AddRange(new object[] {
            "",
            "",
            ""});
            this.bliEditorCaption.ListItemClick += new DevExpress.XtraBars.ListItemClickEventHandler(this.bliEditorCaption_ListItemClick);
            // 
            // barButtonXls
            // 
            this.barButtonXls.Caption = "";
            this.barButtonXls.Id = 3;
            this.barButtonXls.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.barButtonXls.Name = "";
            this.barButtonXls.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem2.Text = "";
            toolTipItem2.LeftIndent = 6;
            toolTipItem2.Text = "";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.barButtonXls.SuperTip = superToolTip2;
            this.barButtonXls.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonXls_ItemClick);
            // 
            // barButton27
            // 
            this.barButton27.Caption = "";
            this.barButton27.Id = 4;
            this.barButton27.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.barButton27.Name = "";
            this.barButton27.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButton27.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButton27_ItemClick);
            // 
            // barButton28
            // 
            this.barButton28.Caption = "";
            this.barButton28.Id = 5;
            this.barButton28.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.barButton28.Name = "";
            this.barButton28.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButton28.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButton28_ItemClick);
            // 
            // barButton29
            // 
            this.barButton29.Caption = "";
            this.barButton29.Id = 6;
            this.barButton29.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.barButton29.Name = "";
            this.barButton29.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButton29.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButton29_ItemClick);
            // 
            // btnHighlightAll
            // 
            this.btnHighlightAll.Caption = "";
            this.btnHighlightAll.Id = 7;
            this.btnHighlightAll.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.btnHighlightAll.Name = "";
            this.btnHighlightAll.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnHighlightAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHighlightAll_ItemClick);
            // 
            // btnUnhighlightAll
            // 
            this.btnUnhighlightAll.Caption = "";
            this.btnUnhighlightAll.Id = 8;
            this.btnUnhighlightAll.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.btnUnhighlightAll.Name = "";
            this.btnUnhighlightAll.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnUnhighlightAll.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnUnhighlightAll_ItemClick);
            // 
            // btnHighLightSelectedInGraphics
            // 
            this.btnHighLightSelectedInGraphics.Caption = "";
            this.btnHighLightSelectedInGraphics.Id = 9;
            this.btnHighLightSelectedInGraphics.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.btnHighLightSelectedInGraphics.Name = "";
            this.btnHighLightSelectedInGraphics.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnHighLightSelectedInGraphics.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHighLightSelectedInGraphics_ItemClick);
            // 
            // btnHighLightRowsInGraphics
            // 
            this.btnHighLightRowsInGraphics.Caption = "";
            this.btnHighLightRowsInGraphics.Id = 10;
            this.btnHighLightRowsInGraphics.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.btnHighLightRowsInGraphics.Name = "";
            this.btnHighLightRowsInGraphics.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.btnHighLightRowsInGraphics.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.btnHighLightRowsInGraphics_ItemClick);
            // 
            // barButtonItem23
            // 
            this.barButtonItem23.Caption = "";
            this.barButtonItem23.Id = 11;
            this.barButtonItem23.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.barButtonItem23.Name = "";
            this.barButtonItem23.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButtonItem23.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem23_ItemClick);
            // 
            // barButtonItem26
            // 
            this.barButtonItem26.Caption = "";
            this.barButtonItem26.Id = 12;
            this.barButtonItem26.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.barButtonItem26.Name = "";
            this.barButtonItem26.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButtonItem26.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItem26_ItemClick);
            // 
            // barButtonCopySelected
            // 
            this.barButtonCopySelected.Caption = "";
            this.barButtonCopySelected.Id = 13;
            this.barButtonCopySelected.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.barButtonCopySelected.Name = "";
            this.barButtonCopySelected.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButtonCopySelected.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonCopySelected_ItemClick);
            // 
            // barButtonCopySelectedHtml
            // 
            this.barButtonCopySelectedHtml.Caption = "";
            this.barButtonCopySelectedHtml.Id = 14;
            this.barButtonCopySelectedHtml.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.barButtonCopySelectedHtml.Name = "";
            this.barButtonCopySelectedHtml.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButtonCopySelectedHtml.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonCopySelectedHtml_ItemClick);
            // 
            // barButtonExportXls
            // 
            this.barButtonExportXls.Caption = "";
            this.barButtonExportXls.Id = 15;
            this.barButtonExportXls.ImageOptions.Image = ((System.Drawing.Image)(resources.GetObject("")));
            this.barButtonExportXls.ImageOptions.LargeImage = ((System.Drawing.Image)(resources.GetObject("")));
            this.barButtonExportXls.Name = "";
            this.barButtonExportXls.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButtonExportXls.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonExportXls_ItemClick);
            // 
            // barButtonPrintPreview
            // 
            this.barButtonPrintPreview.Caption = "";
            this.barButtonPrintPreview.Id = 16;
            this.barButtonPrintPreview.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.barButtonPrintPreview.Name = "";
            this.barButtonPrintPreview.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButtonPrintPreview.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonPrintPreview_ItemClick);
            // 
            // barButtonPopup
            // 
            this.barButtonPopup.Caption = "";
            this.barButtonPopup.Id = 17;
            this.barButtonPopup.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.barButtonPopup.Name = "";
            this.barButtonPopup.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButtonPopup.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonPopup_ItemClick);
            // 
            // barButton33
            // 
            this.barButton33.Caption = "";
            this.barButton33.Id = 18;
            this.barButton33.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("")));
            this.barButton33.Name = "";
            this.barButton33.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButton33.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButton33_ItemClick);
            // 
            // ribbonPageCategory1
            // 
            this.ribbonPageCategory1.Name = "";
            this.ribbonPageCategory1.Text = "";
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1,
            this.ribbonPageGroup2,
            this.ribbonPageGroup3,
            this.ribbonPageGroup4});
            this.ribbonPage1.Name = "";
            this.ribbonPage1.Text = "";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.ItemLinks.Add(this.ckbAutoHide, true);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButtonPopup);
            this.ribbonPageGroup1.ItemLinks.Add(this.barButton33);
            this.ribbonPageGroup1.Name = "";
            this.ribbonPageGroup1.Text = "";
            // 
            // ribbonPageGroup2
            // 
            this.ribbonPageGroup2.ItemLinks.Add(this.bliEditorCaption);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem23);
            this.ribbonPageGroup2.ItemLinks.Add(this.barButtonItem26);
            this.ribbonPageGroup2.Name = "";
            this.ribbonPageGroup2.Text = "";
            // 
            // ribbonPageGroup3
            // 
            this.ribbonPageGroup3.ItemLinks.Add(this.barButton27);
            this.ribbonPageGroup3.ItemLinks.Add(this.barButton28);
            this.ribbonPageGroup3.ItemLinks.Add(this.barButton29);
            this.ribbonPageGroup3.ItemLinks.Add(this.btnHighlightAll);
            this.ribbonPageGroup3.ItemLinks.Add(this.btnUnhighlightAll);
            this.ribbonPageGroup3.ItemLinks.Add(this.btnHighLightSelectedInGraphics);
            this.ribbonPageGroup3.ItemLinks.Add(this.btnHighLightRowsInGraphics);
            this.ribbonPageGroup3.Name = "";
            this.ribbonPageGroup3.Text = "";
            // 
            // ribbonPageGroup4
            // 
            this.ribbonPageGroup4.ItemLinks.Add(this.barButtonCopySelected);
            this.ribbonPageGroup4.ItemLinks.Add(this.barButtonCopySelectedHtml);
            this.ribbonPageGroup4.ItemLinks.Add(this.barButtonExportXls);
            this.ribbonPageGroup4.ItemLinks.Add(this.barButtonPrintPreview);
            this.ribbonPageGroup4.ItemLinks.Add(this.barButtonXls);
            this.ribbonPageGroup4.Name = "";
            this.ribbonPageGroup4.Text = "";
            // 
            // ribbonPage2
            // 
            this.ribbonPage2.Name = "";
            this.ribbonPage2.Text = "";
            // 
            // frmGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(15F, 33F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(2170, 883);
            this.Controls.Add(this.ucGrid1);
            this.Controls.Add(this.ribbonControl1);
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("")));
            this.Margin = new System.Windows.Forms.Padding(8);
            this.Name = "";
            this.Ribbon = this.ribbonControl1;
            this.Text = "";
            this.Activated += new System.EventHandler(this.frmGrid_Activated);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmGridDataFilters_FormClosing);
            this.Load += new System.EventHandler(this.frmGridDataFilters_Load);
            ((System.ComponentModel.ISupportInitialize)(this.toolbarFormManager1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraBars.Ribbon.RibbonPageCategory ribbonPageCategory1;
        private ucGrid ucGrid1;
        private DevExpress.XtraBars.ToolbarForm.ToolbarFormManager toolbarFormManager1;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        private DevExpress.XtraBars.BarCheckItem ckbAutoHide;
        private DevExpress.XtraBars.BarListItem bliEditorCaption;
        private DevExpress.XtraBars.BarButtonItem barButtonXls;
        private DevExpress.XtraBars.BarButtonItem barButton27;
        private DevExpress.XtraBars.BarButtonItem barButton28;
        private DevExpress.XtraBars.BarButtonItem barButton29;
        private DevExpress.XtraBars.BarButtonItem btnHighlightAll;
        private DevExpress.XtraBars.BarButtonItem btnUnhighlightAll;
        private DevExpress.XtraBars.BarButtonItem btnHighLightSelectedInGraphics;
        private DevExpress.XtraBars.BarButtonItem btnHighLightRowsInGraphics;
        private DevExpress.XtraBars.BarButtonItem barButtonItem23;
        private DevExpress.XtraBars.BarButtonItem barButtonItem26;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup3;
        private DevExpress.XtraBars.BarButtonItem barButtonCopySelected;
        private DevExpress.XtraBars.BarButtonItem barButtonCopySelectedHtml;
        private DevExpress.XtraBars.BarButtonItem barButtonExportXls;
        private DevExpress.XtraBars.BarButtonItem barButtonPrintPreview;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup4;
        private DevExpress.XtraBars.BarButtonItem barButtonPopup;
        private DevExpress.XtraBars.BarButtonItem barButton33;
    }
}
