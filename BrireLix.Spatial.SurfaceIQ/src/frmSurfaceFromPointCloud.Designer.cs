namespace BrireLix.Spatial.SurfaceIQ
{
    partial class frmSurfaceFromPointCloud
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private DevExpress.XtraBars.Ribbon.RibbonControl ribMain;
        private DevExpress.XtraBars.Ribbon.RibbonPage rbPageMain;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup rbPageGroupMain;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        private DevExpress.XtraBars.BarButtonItem barBtnGenerateSurface;
        private DevExpress.XtraBars.BarButtonItem barBtnReGenerateSurface;
        private DevExpress.XtraBars.BarButtonItem barBtnExcludedTetrahedra;
        private DevExpress.XtraBars.BarButtonItem barBtnGenerateIncludedTetrahedra;
        private DevExpress.XtraBars.BarButtonItem barBtnGenerateAlltetraHedra;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribPagGroupInspect;
        private DevExpress.XtraVerticalGrid.PGPanel pgPanel;
        private DevExpress.XtraVerticalGrid.PropertyGridControl pgMain;
        private DevExpress.XtraVerticalGrid.PropertyDescriptionControl pgdMain;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private BrireLix.Spatial.Controls.ucStats ctlStats;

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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmSurfaceFromPointCloud));
			DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
			DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
			DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
			DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
			DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
			DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
			this.ribMain = new DevExpress.XtraBars.Ribbon.RibbonControl();
			this.barBtnGenerateSurface = new DevExpress.XtraBars.BarButtonItem();
			this.barBtnReGenerateSurface = new DevExpress.XtraBars.BarButtonItem();
			this.barBtnExcludedTetrahedra = new DevExpress.XtraBars.BarButtonItem();
			this.barBtnGenerateIncludedTetrahedra = new DevExpress.XtraBars.BarButtonItem();
			this.barBtnGenerateAlltetraHedra = new DevExpress.XtraBars.BarButtonItem();
			this.rbPageMain = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.rbPageGroupMain = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribPagGroupInspect = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
			this.ribbonStatusBar1 = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
			this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
			this.pgPanel = new DevExpress.XtraVerticalGrid.PGPanel();
			this.pgMain = new DevExpress.XtraVerticalGrid.PropertyGridControl();
			this.pgdMain = new DevExpress.XtraVerticalGrid.PropertyDescriptionControl();
			this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
			this.ctlStats = new BrireLix.Spatial.Controls.ucStats();
			((System.ComponentModel.ISupportInitialize)(this.ribMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.pgPanel)).BeginInit();
			this.pgPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pgMain)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel1)).BeginInit();
			this.splitContainerControl1.Panel1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel2)).BeginInit();
			this.splitContainerControl1.Panel2.SuspendLayout();
			this.splitContainerControl1.SuspendLayout();
			this.SuspendLayout();
			// 
			// ribMain
			// 
			this.ribMain.ExpandCollapseItem.Id = 0;
			this.ribMain.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribMain.ExpandCollapseItem,
            this.barBtnGenerateSurface,
            this.barBtnReGenerateSurface,
            this.barBtnExcludedTetrahedra,
            this.barBtnGenerateIncludedTetrahedra,
            this.barBtnGenerateAlltetraHedra});
			this.ribMain.Location = new System.Drawing.Point(0, 0);
			this.ribMain.MaxItemId = 6;
			this.ribMain.Name = "ribMain";
			this.ribMain.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.rbPageMain});
			this.ribMain.Size = new System.Drawing.Size(838, 158);
			this.ribMain.StatusBar = this.ribbonStatusBar1;
			// 
			// barBtnGenerateSurface
			// 
			this.barBtnGenerateSurface.Caption = "Generate Surface";
			this.barBtnGenerateSurface.Id = 1;
			this.barBtnGenerateSurface.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnGenerateSurface.ImageOptions.SvgImage")));
			this.barBtnGenerateSurface.Name = "barBtnGenerateSurface";
			toolTipTitleItem1.Text = "Generate surface from selected points";
			toolTipItem1.Text = "Generate surface from selected points using the current parameters";
			superToolTip2.Items.Add(toolTipTitleItem1);
			superToolTip2.Items.Add(toolTipItem1);
			this.barBtnGenerateSurface.SuperTip = superToolTip2;
			this.barBtnGenerateSurface.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnGenerateSurface_ItemClick);
			// 
			// barBtnReGenerateSurface
			// 
			this.barBtnReGenerateSurface.Caption = "Re Generate Surface";
			this.barBtnReGenerateSurface.Id = 2;
			this.barBtnReGenerateSurface.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnReGenerateSurface.ImageOptions.SvgImage")));
			this.barBtnReGenerateSurface.Name = "barBtnReGenerateSurface";
			toolTipTitleItem2.Text = "Re-Generate surface";
			toolTipItem2.Text = "Re generate previously loaded points using the current parameters";
			superToolTip1.Items.Add(toolTipTitleItem2);
			superToolTip1.Items.Add(toolTipItem2);
			this.barBtnReGenerateSurface.SuperTip = superToolTip1;
			this.barBtnReGenerateSurface.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnReGenerateSurface_ItemClick);
			// 
			// barBtnExcludedTetrahedra
			// 
			this.barBtnExcludedTetrahedra.Caption = "Excluded tetrahedra";
			this.barBtnExcludedTetrahedra.Id = 3;
			this.barBtnExcludedTetrahedra.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnExcludedTetrahedra.ImageOptions.SvgImage")));
			this.barBtnExcludedTetrahedra.Name = "barBtnExcludedTetrahedra";
			toolTipTitleItem3.Text = "Excluded tetrahedra";
			toolTipItem3.Text = "Generate geometry showing the excluded tetrahedra using the current points and s" +
    "ettings";
			superToolTip3.Items.Add(toolTipTitleItem3);
			superToolTip3.Items.Add(toolTipItem3);
			this.barBtnExcludedTetrahedra.SuperTip = superToolTip3;
			this.barBtnExcludedTetrahedra.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnExcludedTetrahedra_ItemClick);
			// 
			// barBtnGenerateIncludedTetrahedra
			// 
			this.barBtnGenerateIncludedTetrahedra.Caption = "Included tetrahedra";
			this.barBtnGenerateIncludedTetrahedra.Id = 4;
			this.barBtnGenerateIncludedTetrahedra.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnGenerateIncludedTetrahedra.ImageOptions.SvgImage")));
			this.barBtnGenerateIncludedTetrahedra.Name = "barBtnGenerateIncludedTetrahedra";
			toolTipTitleItem4.Text = "Included tetrahedra";
			toolTipItem4.Text = "Generate geometry showing the included tetrahedra from the current points and se" +
    "ttings";
			superToolTip4.Items.Add(toolTipTitleItem4);
			superToolTip4.Items.Add(toolTipItem4);
			this.barBtnGenerateIncludedTetrahedra.SuperTip = superToolTip4;
			this.barBtnGenerateIncludedTetrahedra.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnGenerateIncludedTetrahedra_ItemClick);
			// 
			// barBtnGenerateAlltetraHedra
			// 
			this.barBtnGenerateAlltetraHedra.Caption = "All tetrahedra";
			this.barBtnGenerateAlltetraHedra.Id = 5;
			this.barBtnGenerateAlltetraHedra.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnGenerateAlltetraHedra.ImageOptions.SvgImage")));
			this.barBtnGenerateAlltetraHedra.Name = "barBtnGenerateAlltetraHedra";
			toolTipTitleItem5.Text = "All tetrahedra";
			toolTipItem5.Text = "Generate geometry ahowing all tetrahedra from points for inspection";
			superToolTip5.Items.Add(toolTipTitleItem5);
			superToolTip5.Items.Add(toolTipItem5);
			this.barBtnGenerateAlltetraHedra.SuperTip = superToolTip5;
			this.barBtnGenerateAlltetraHedra.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnGenerateAlltetraHedra_ItemClick);
			// 
			// rbPageMain
			// 
			this.rbPageMain.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.rbPageGroupMain,
            this.ribPagGroupInspect});
			this.rbPageMain.Name = "rbPageMain";
			this.rbPageMain.Text = "Main";
			// 
			// rbPageGroupMain
			// 
			this.rbPageGroupMain.ItemLinks.Add(this.barBtnGenerateSurface);
			this.rbPageGroupMain.ItemLinks.Add(this.barBtnReGenerateSurface);
			this.rbPageGroupMain.Name = "rbPageGroupMain";
			this.rbPageGroupMain.Text = "Create";
			// 
			// ribPagGroupInspect
			// 
			this.ribPagGroupInspect.ItemLinks.Add(this.barBtnGenerateAlltetraHedra);
			this.ribPagGroupInspect.ItemLinks.Add(this.barBtnExcludedTetrahedra);
			this.ribPagGroupInspect.ItemLinks.Add(this.barBtnGenerateIncludedTetrahedra);
			this.ribPagGroupInspect.Name = "ribPagGroupInspect";
			this.ribPagGroupInspect.Text = "Inspect";
			// 
			// ribbonStatusBar1
			// 
			this.ribbonStatusBar1.Location = new System.Drawing.Point(0, 536);
			this.ribbonStatusBar1.Name = "ribbonStatusBar1";
			this.ribbonStatusBar1.Ribbon = this.ribMain;
			this.ribbonStatusBar1.Size = new System.Drawing.Size(838, 24);
			// 
			// ribbonPage2
			// 
			this.ribbonPage2.Name = "ribbonPage2";
			this.ribbonPage2.Text = "ribbonPage2";
			// 
			// pgPanel
			// 
			this.pgPanel.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 1F)});
			this.pgPanel.Controls.Add(this.pgMain);
			this.pgPanel.Controls.Add(this.pgdMain);
			this.pgPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgPanel.Location = new System.Drawing.Point(0, 0);
			this.pgPanel.Name = "pgPanel";
			this.pgPanel.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 1F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 1F)});
			this.pgPanel.Size = new System.Drawing.Size(292, 378);
			this.pgPanel.TabIndex = 8;
			// 
			// pgMain
			// 
			this.pgMain.ActiveViewType = DevExpress.XtraVerticalGrid.PropertyGridView.Office;
			this.pgPanel.SetColumn(this.pgMain, 0);
			this.pgMain.Cursor = System.Windows.Forms.Cursors.Default;
			this.pgMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pgMain.Location = new System.Drawing.Point(3, 3);
			this.pgMain.MenuManager = this.ribMain;
			this.pgMain.Name = "pgMain";
			this.pgMain.OptionsView.AllowReadOnlyRowAppearance = DevExpress.Utils.DefaultBoolean.True;
			this.pgPanel.SetRow(this.pgMain, 0);
			this.pgMain.Size = new System.Drawing.Size(286, 303);
			this.pgMain.TabIndex = 5;
			// 
			// pgdMain
			// 
			this.pgdMain.AutoHeight = true;
			this.pgPanel.SetColumn(this.pgdMain, 0);
			this.pgdMain.Location = new System.Drawing.Point(3, 312);
			this.pgdMain.Name = "pgdMain";
			this.pgdMain.PropertyGrid = this.pgMain;
			this.pgPanel.SetRow(this.pgdMain, 1);
			this.pgdMain.Size = new System.Drawing.Size(286, 63);
			this.pgdMain.TabIndex = 6;
			// 
			// splitContainerControl1
			// 
			this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerControl1.Location = new System.Drawing.Point(0, 158);
			this.splitContainerControl1.Name = "splitContainerControl1";
			// 
			// splitContainerControl1.Panel1
			// 
			this.splitContainerControl1.Panel1.Controls.Add(this.pgPanel);
			this.splitContainerControl1.Panel1.Text = "Panel1";
			// 
			// splitContainerControl1.Panel2
			// 
			this.splitContainerControl1.Panel2.Controls.Add(this.ctlStats);
			this.splitContainerControl1.Panel2.Text = "Panel2";
			this.splitContainerControl1.Size = new System.Drawing.Size(838, 378);
			this.splitContainerControl1.SplitterPosition = 292;
			this.splitContainerControl1.TabIndex = 10;
			// 
			// ctlStats
			// 
			this.ctlStats.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ctlStats.Histogram = null;
			this.ctlStats.HistogramTitle = "Nearest Neighbour Distances";
			this.ctlStats.Location = new System.Drawing.Point(0, 0);
			this.ctlStats.Name = "ctlStats";
			this.ctlStats.Size = new System.Drawing.Size(536, 378);
			this.ctlStats.TabIndex = 0;
			// 
			// frmSurfaceFromPointCloud
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(838, 560);
			this.Controls.Add(this.splitContainerControl1);
			this.Controls.Add(this.ribbonStatusBar1);
			this.Controls.Add(this.ribMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmSurfaceFromPointCloud.IconOptions.Icon")));
			this.Name = "frmSurfaceFromPointCloud";
			this.Ribbon = this.ribMain;
			this.StatusBar = this.ribbonStatusBar1;
			this.Text = "Build surface from point cloud";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmSurfaceFromPointCloud_FormClosing);
			((System.ComponentModel.ISupportInitialize)(this.ribMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.pgPanel)).EndInit();
			this.pgPanel.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.pgMain)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel1)).EndInit();
			this.splitContainerControl1.Panel1.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel2)).EndInit();
			this.splitContainerControl1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
			this.splitContainerControl1.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion
	}
}
