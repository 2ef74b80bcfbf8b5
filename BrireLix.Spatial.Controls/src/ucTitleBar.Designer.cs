namespace BrireLix.Spatial.Controls
{
    partial class ucTitleBar
    {
        private System.ComponentModel.IContainer components;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucTitleBar));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            this.components = new System.ComponentModel.Container();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.imgWireframe = new DevExpress.Utils.ImageCollection(this.components);
            this.barManager = new DevExpress.XtraBars.BarManager(this.components);
            this.barMain = new DevExpress.XtraBars.Bar();
            this.barCheckSelect = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckZoomIn = new DevExpress.XtraBars.BarCheckItem();
            this.barCheckZoomOut = new DevExpress.XtraBars.BarCheckItem();
            this.barButtonZoomFit = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonZoomFitLayer = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonSceneProperties = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonPrev = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonNext = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonGrid = new DevExpress.XtraBars.BarButtonItem();
            this.barEditWireFrame = new DevExpress.XtraBars.BarEditItem();
            this.repositoryItemImgCombo = new DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox();
            this.barButtonBookMarks = new DevExpress.XtraBars.BarButtonItem();
            this.barChkFocused = new DevExpress.XtraBars.BarCheckItem();
            this.barDockControlTop = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlBottom = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlLeft = new DevExpress.XtraBars.BarDockControl();
            this.barDockControlRight = new DevExpress.XtraBars.BarDockControl();
            this.barButtonMaximize = new DevExpress.XtraBars.BarButtonItem();
            this.popupBookMarks = new DevExpress.XtraBars.PopupMenu(this.components);
            this.barChkPan = new DevExpress.XtraBars.BarCheckItem();
            ((System.ComponentModel.ISupportInitialize)(this.imgWireframe)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImgCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupBookMarks)).BeginInit();
            this.SuspendLayout();
            // 
            // imgWireframe
            // 
            this.imgWireframe.ImageStream = ((DevExpress.Utils.ImageCollectionStreamer)(resources.GetObject("imgWireframe.ImageStream")));
            this.imgWireframe.Images.SetKeyName(0, "NormalWireFrame.png");
            this.imgWireframe.Images.SetKeyName(1, "SectionNoWireFrame.png");
            this.imgWireframe.Images.SetKeyName(2, "SectionWireFrame.png");
            // 
            // barManager
            // 
            this.barManager.AllowCustomization = false;
            this.barManager.AllowQuickCustomization = false;
            this.barManager.Bars.AddRange(new DevExpress.XtraBars.Bar[] {
            this.barMain});
            this.barManager.DockControls.Add(this.barDockControlTop);
            this.barManager.DockControls.Add(this.barDockControlBottom);
            this.barManager.DockControls.Add(this.barDockControlLeft);
            this.barManager.DockControls.Add(this.barDockControlRight);
            this.barManager.Form = this;
            this.barManager.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.barCheckSelect,
            this.barCheckZoomIn,
            this.barCheckZoomOut,
            this.barButtonZoomFit,
            this.barButtonZoomFitLayer,
            this.barButtonSceneProperties,
            this.barButtonPrev,
            this.barButtonNext,
            this.barButtonGrid,
            this.barEditWireFrame,
            this.barButtonBookMarks,
            this.barButtonMaximize,
            this.barChkFocused,
            this.barChkPan});
            this.barManager.MaxItemId = 24;
            this.barManager.OptionsLayout.AllowAddNewItems = false;
            this.barManager.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImgCombo});
            this.barManager.UseAltKeyForMenu = false;
            this.barManager.UseF10KeyForMenu = false;
            // 
            // barMain
            // 
            this.barMain.BarName = "Tools";
            this.barMain.CanDockStyle = DevExpress.XtraBars.BarCanDockStyle.Top;
            this.barMain.DockCol = 0;
            this.barMain.DockRow = 0;
            this.barMain.DockStyle = DevExpress.XtraBars.BarDockStyle.Top;
            this.barMain.FloatLocation = new System.Drawing.Point(-3407, -88);
            this.barMain.LinksPersistInfo.AddRange(new DevExpress.XtraBars.LinkPersistInfo[] {
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckSelect),
            new DevExpress.XtraBars.LinkPersistInfo(this.barChkPan),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckZoomIn),
            new DevExpress.XtraBars.LinkPersistInfo(this.barCheckZoomOut),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonZoomFit),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonZoomFitLayer),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonSceneProperties),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonPrev),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonNext),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonGrid),
            new DevExpress.XtraBars.LinkPersistInfo(DevExpress.XtraBars.BarLinkUserDefines.Width, this.barEditWireFrame, "", false, true, true, 32),
            new DevExpress.XtraBars.LinkPersistInfo(this.barButtonBookMarks),
            new DevExpress.XtraBars.LinkPersistInfo(this.barChkFocused)});
            this.barMain.OptionsBar.AllowQuickCustomization = false;
            this.barMain.OptionsBar.DisableClose = true;
            this.barMain.OptionsBar.DisableCustomization = true;
            this.barMain.OptionsBar.DrawDragBorder = false;
            this.barMain.Text = "Scene Tools";
            // 
            // barCheckSelect
            // 
            this.barCheckSelect.Caption = "Select tool";
            this.barCheckSelect.Id = 0;
            this.barCheckSelect.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Cursor;
            this.barCheckSelect.Name = "barCheckSelect";
            this.barCheckSelect.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckSelect_ItemClick);
            // 
            // barCheckZoomIn
            // 
            this.barCheckZoomIn.Caption = "Zoom In";
            this.barCheckZoomIn.Id = 1;
            this.barCheckZoomIn.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.ZoomIn;
            this.barCheckZoomIn.Name = "barCheckZoomIn";
            this.barCheckZoomIn.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckZoomIn_ItemClick);
            // 
            // barCheckZoomOut
            // 
            this.barCheckZoomOut.Caption = "Zoom Out";
            this.barCheckZoomOut.Id = 2;
            this.barCheckZoomOut.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.ZoomOut;
            this.barCheckZoomOut.Name = "barCheckZoomOut";
            this.barCheckZoomOut.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barCheckZoomOut_ItemClick);
            // 
            // barButtonZoomFit
            // 
            this.barButtonZoomFit.Caption = "Zoom Fit";
            this.barButtonZoomFit.Id = 3;
            this.barButtonZoomFit.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.ZoomFitAll;
            this.barButtonZoomFit.Name = "barButtonZoomFit";
            this.barButtonZoomFit.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonZoomFit_ItemClick);
            // 
            // barButtonZoomFitLayer
            // 
            this.barButtonZoomFitLayer.Caption = "Zoom Fit Layer";
            this.barButtonZoomFitLayer.Id = 4;
            this.barButtonZoomFitLayer.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.ZoomFitLayer;
            this.barButtonZoomFitLayer.Name = "barButtonZoomFitLayer";
            this.barButtonZoomFitLayer.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonZoomFitLayer_ItemClick);
            // 
            // barButtonSceneProperties
            // 
            this.barButtonSceneProperties.Caption = "Scene Properties";
            this.barButtonSceneProperties.Id = 5;
            this.barButtonSceneProperties.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SceneSettings;
            this.barButtonSceneProperties.Name = "barButtonSceneProperties";
            this.barButtonSceneProperties.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonSceneProperties_ItemClick);
            // 
            // barButtonPrev
            // 
            this.barButtonPrev.Caption = "Previous View";
            this.barButtonPrev.Id = 6;
            this.barButtonPrev.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.PreviousView;
            this.barButtonPrev.Name = "barButtonPrev";
            this.barButtonPrev.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonPrev_ItemClick);
            // 
            // barButtonNext
            // 
            this.barButtonNext.Caption = "Next View";
            this.barButtonNext.Id = 7;
            this.barButtonNext.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.NextView;
            this.barButtonNext.Name = "barButtonNext";
            this.barButtonNext.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonNext_ItemClick);
            // 
            // barButtonGrid
            // 
            this.barButtonGrid.Caption = "Grid On/Off";
            this.barButtonGrid.Id = 8;
            this.barButtonGrid.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.grid;
            this.barButtonGrid.Name = "barButtonGrid";
            this.barButtonGrid.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonGrid_ItemClick);
            // 
            // barEditWireFrame
            // 
            this.barEditWireFrame.Caption = "WireFrame display";
            this.barEditWireFrame.Edit = this.repositoryItemImgCombo;
            this.barEditWireFrame.Id = 12;
            this.barEditWireFrame.Name = "barEditWireFrame";
            this.barEditWireFrame.EditValueChanged += new System.EventHandler(this.barEditWireFrame_EditValueChanged);
            // 
            // repositoryItemImgCombo
            // 
            this.repositoryItemImgCombo.AutoHeight = false;
            this.repositoryItemImgCombo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImgCombo.Items.AddRange(new DevExpress.XtraEditors.Controls.ImageComboBoxItem[] {
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", "0", 0),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", "1", 1),
            new DevExpress.XtraEditors.Controls.ImageComboBoxItem("", "2", 2)});
            this.repositoryItemImgCombo.Name = "repositoryItemImgCombo";
            this.repositoryItemImgCombo.SmallImages = this.imgWireframe;
            // 
            // barButtonBookMarks
            // 
            this.barButtonBookMarks.Caption = "Bookmarks";
            this.barButtonBookMarks.Id = 18;
            this.barButtonBookMarks.ImageOptions.Image = global::BrireLix.Spatial.Controls.Properties.Resources.bookmark;
            this.barButtonBookMarks.Name = "barButtonBookMarks";
            this.barButtonBookMarks.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonBookMarks_ItemClick);
            // 
            // barChkFocused
            // 
            this.barChkFocused.Border = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.barChkFocused.Caption = "*";
            this.barChkFocused.Enabled = false;
            this.barChkFocused.Id = 21;
            this.barChkFocused.Name = "barChkFocused";
            this.barChkFocused.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            toolTipTitleItem1.Text = "Focused Scene";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "If checked this scene is focused";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.barChkFocused.SuperTip = superToolTip1;
            // 
            // barDockControlTop
            // 
            this.barDockControlTop.CausesValidation = false;
            this.barDockControlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.barDockControlTop.Location = new System.Drawing.Point(0, 0);
            this.barDockControlTop.Manager = this.barManager;
            this.barDockControlTop.Margin = new System.Windows.Forms.Padding(2);
            this.barDockControlTop.Size = new System.Drawing.Size(640, 24);
            this.barDockControlTop.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ucTitleBar_MouseClick);
            // 
            // barDockControlBottom
            // 
            this.barDockControlBottom.CausesValidation = false;
            this.barDockControlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barDockControlBottom.Location = new System.Drawing.Point(0, 24);
            this.barDockControlBottom.Manager = this.barManager;
            this.barDockControlBottom.Margin = new System.Windows.Forms.Padding(2);
            this.barDockControlBottom.Size = new System.Drawing.Size(640, 0);
            // 
            // barDockControlLeft
            // 
            this.barDockControlLeft.CausesValidation = false;
            this.barDockControlLeft.Dock = System.Windows.Forms.DockStyle.Left;
            this.barDockControlLeft.Location = new System.Drawing.Point(0, 24);
            this.barDockControlLeft.Manager = this.barManager;
            this.barDockControlLeft.Margin = new System.Windows.Forms.Padding(2);
            this.barDockControlLeft.Size = new System.Drawing.Size(0, 0);
            // 
            // barDockControlRight
            // 
            this.barDockControlRight.CausesValidation = false;
            this.barDockControlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.barDockControlRight.Location = new System.Drawing.Point(640, 24);
            this.barDockControlRight.Manager = this.barManager;
            this.barDockControlRight.Margin = new System.Windows.Forms.Padding(2);
            this.barDockControlRight.Size = new System.Drawing.Size(0, 0);
            // 
            // barButtonMaximize
            // 
            this.barButtonMaximize.Id = 22;
            this.barButtonMaximize.Name = "barButtonMaximize";
            // 
            // popupBookMarks
            // 
            this.popupBookMarks.Manager = this.barManager;
            this.popupBookMarks.Name = "popupBookMarks";
            // 
            // barChkPan
            // 
            this.barChkPan.Caption = "Pan";
            this.barChkPan.Id = 23;
            this.barChkPan.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barChkPan.ImageOptions.SvgImage")));
            this.barChkPan.Name = "barChkPan";
            this.barChkPan.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barChkPan_ItemClick);
            // 
            // ucTitleBar
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.BackColor = System.Drawing.SystemColors.ControlDark;
            this.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.Controls.Add(this.barDockControlLeft);
            this.Controls.Add(this.barDockControlRight);
            this.Controls.Add(this.barDockControlBottom);
            this.Controls.Add(this.barDockControlTop);
            this.Cursor = System.Windows.Forms.Cursors.Default;
            this.Name = "ucTitleBar";
            this.Size = new System.Drawing.Size(640, 24);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.ucTitleBar_MouseClick);
            ((System.ComponentModel.ISupportInitialize)(this.imgWireframe)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.barManager)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImgCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.popupBookMarks)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.ToolTip ttMain;
        private DevExpress.Utils.ImageCollection imgWireframe;
        private DevExpress.XtraBars.BarManager barManager;
        private DevExpress.XtraBars.Bar barMain;
        private DevExpress.XtraBars.BarCheckItem barCheckSelect;
        private DevExpress.XtraBars.BarCheckItem barCheckZoomIn;
        private DevExpress.XtraBars.BarCheckItem barCheckZoomOut;
        private DevExpress.XtraBars.BarButtonItem barButtonZoomFit;
        private DevExpress.XtraBars.BarButtonItem barButtonZoomFitLayer;
        private DevExpress.XtraBars.BarButtonItem barButtonSceneProperties;
        private DevExpress.XtraBars.BarButtonItem barButtonPrev;
        private DevExpress.XtraBars.BarButtonItem barButtonNext;
        private DevExpress.XtraBars.BarButtonItem barButtonGrid;
        private DevExpress.XtraBars.BarDockControl barDockControlTop;
        private DevExpress.XtraBars.BarDockControl barDockControlBottom;
        private DevExpress.XtraBars.BarDockControl barDockControlLeft;
        private DevExpress.XtraBars.BarDockControl barDockControlRight;
        private DevExpress.XtraBars.BarEditItem barEditWireFrame;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageComboBox repositoryItemImgCombo;
        private DevExpress.XtraBars.BarButtonItem barButtonBookMarks;
        private DevExpress.XtraBars.PopupMenu popupBookMarks;
        private DevExpress.XtraBars.BarButtonItem barButtonMaximize;
        private DevExpress.XtraBars.BarCheckItem barChkFocused;
        private DevExpress.XtraBars.BarCheckItem barChkPan;
    }
}
