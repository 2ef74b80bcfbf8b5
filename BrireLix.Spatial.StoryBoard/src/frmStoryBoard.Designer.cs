using DevExpress.XtraEditors;

namespace BrireLix.Spatial.StoryBoard
{
    partial class frmStoryBoard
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmStoryBoard));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            repositoryItemPopupContainerEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            repositoryItemTrackBar1 = new DevExpress.XtraEditors.Repository.RepositoryItemTrackBar();
            ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            ribbonPage3 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            tabFormControl1 = new DevExpress.XtraBars.TabFormControl();
            contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(components);
            itemSavePage = new System.Windows.Forms.ToolStripMenuItem();
            itemPublish = new System.Windows.Forms.ToolStripMenuItem();
            itemTabHeader = new DevExpress.XtraBars.BarHeaderItem();
            itemLoadPage = new DevExpress.XtraBars.BarButtonItem();
            itemSavePageRibbon = new DevExpress.XtraBars.BarButtonItem();
            itemPreviousPosition = new DevExpress.XtraBars.BarButtonItem();
            defaultPosition = new DevExpress.XtraBars.BarEditItem();
            itemColorConnections = new DevExpress.XtraBars.BarButtonItem();
            ((System.ComponentModel.ISupportInitialize)repositoryItemPopupContainerEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemLookUpEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTrackBar1).BeginInit();
            ((System.ComponentModel.ISupportInitialize)tabFormControl1).BeginInit();
            contextMenuStrip1.SuspendLayout();
            SuspendLayout();
            // 
            // repositoryItemPopupContainerEdit1
            // 
            repositoryItemPopupContainerEdit1.AutoHeight = false;
            repositoryItemPopupContainerEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            repositoryItemPopupContainerEdit1.ButtonsStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            repositoryItemPopupContainerEdit1.Name = "repositoryItemPopupContainerEdit1";
            // 
            // repositoryItemLookUpEdit1
            // 
            repositoryItemLookUpEdit1.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
            repositoryItemLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] { new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo) });
            repositoryItemLookUpEdit1.DisplayMember = "Name";
            repositoryItemLookUpEdit1.DropDownRows = 20;
            repositoryItemLookUpEdit1.Name = "repositoryItemLookUpEdit1";
            repositoryItemLookUpEdit1.NullText = "";
            repositoryItemLookUpEdit1.NullValuePrompt = "";
            repositoryItemLookUpEdit1.PopupFilterMode = DevExpress.XtraEditors.PopupFilterMode.StartsWith;
            repositoryItemLookUpEdit1.SearchMode = DevExpress.XtraEditors.Controls.SearchMode.OnlyInPopup;
            repositoryItemLookUpEdit1.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.Standard;
            repositoryItemLookUpEdit1.UseCtrlScroll = false;
            repositoryItemLookUpEdit1.ValueMember = "Name";
            // 
            // repositoryItemTextEdit1
            // 
            repositoryItemTextEdit1.AutoHeight = false;
            repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            repositoryItemTextEdit1.NullValuePrompt = "Connections";
            repositoryItemTextEdit1.ValidateOnEnterKey = true;
            // 
            // repositoryItemTrackBar1
            // 
            repositoryItemTrackBar1.LabelAppearance.Options.UseTextOptions = true;
            repositoryItemTrackBar1.LabelAppearance.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            repositoryItemTrackBar1.Maximum = 100;
            repositoryItemTrackBar1.Minimum = 20;
            repositoryItemTrackBar1.Name = "repositoryItemTrackBar1";
            // 
            // ribbonPage1
            // 
            ribbonPage1.Name = "ribbonPage1";
            ribbonPage1.Text = "ribbonPage1";
            // 
            // ribbonPage2
            // 
            ribbonPage2.Name = "ribbonPage2";
            ribbonPage2.Text = "ribbonPage2";
            // 
            // ribbonPage3
            // 
            ribbonPage3.Name = "ribbonPage3";
            ribbonPage3.Text = "ribbonPage3";
            // 
            // tabFormControl1
            // 
            tabFormControl1.ContextMenuStrip = contextMenuStrip1;
            tabFormControl1.Items.AddRange(new DevExpress.XtraBars.BarItem[] { itemTabHeader, itemLoadPage, itemSavePageRibbon, itemPreviousPosition, defaultPosition, itemColorConnections });
            tabFormControl1.Location = new System.Drawing.Point(0, 0);
            tabFormControl1.Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            tabFormControl1.MaxTabWidth = 400;
            tabFormControl1.Name = "TabFormControl";
            tabFormControl1.ShowTabsInTitleBar = DevExpress.XtraBars.ShowTabsInTitleBar.True;
            tabFormControl1.ShowToolTips = DevExpress.Utils.DefaultBoolean.True;
            tabFormControl1.Size = new System.Drawing.Size(1942, 77);
            tabFormControl1.TabForm = this;
            tabFormControl1.TabIndex = 2;
            tabFormControl1.TabLeftItemLinks.Add(itemTabHeader);
            tabFormControl1.TabLeftItemLinks.Add(itemLoadPage);
            tabFormControl1.TabLeftItemLinks.Add(itemSavePageRibbon);
            tabFormControl1.TabLeftItemLinks.Add(itemColorConnections);
            tabFormControl1.TabRightItemLinks.Add(itemPreviousPosition);
            tabFormControl1.TabRightItemLinks.Add(defaultPosition);
            tabFormControl1.TabStop = false;
            tabFormControl1.Text = "Jobs";
            tabFormControl1.Transition.AllowTransition = DevExpress.Utils.DefaultBoolean.True;
            tabFormControl1.PageCreated += TabFormControl_PageCreated;
            tabFormControl1.PageClosing += TabFormControl_PageClosing;
            tabFormControl1.SelectedPageChanged += TabFormControl_SelectedPageChanged;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { itemSavePage, itemPublish });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(220, 100);
            contextMenuStrip1.Opening += ContextMenu_Opening;
            // 
            // itemSavePage
            // 
            itemSavePage.Image = ResourceAccessor.GetBitmapEight();
            itemSavePage.Name = "itemSavePage";
            itemSavePage.Size = new System.Drawing.Size(219, 48);
            itemSavePage.Text = "Save";
            itemSavePage.Click += ItemRenamePage_ItemClick;
            // 
            // itemPublish
            // 
            itemPublish.CheckOnClick = true;
            itemPublish.Image = ResourceAccessor.GetBitmapOne();
            itemPublish.Name = "itemPublish";
            itemPublish.Size = new System.Drawing.Size(219, 48);
            itemPublish.Text = "Publish to AGOL";
            itemPublish.ToolTipText = "Publish this diagram drawing layer to AGOL";
            itemPublish.CheckedChanged += itemPublish_CheckedChanged;
            // 
            // itemTabHeader
            // 
            itemTabHeader.Appearance.Options.UseImage = true;
            itemTabHeader.Caption = "Jobs";
            itemTabHeader.Id = 0;
            itemTabHeader.Name = "itemTabHeader";
            itemTabHeader.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            // 
            // itemLoadPage
            // 
            itemLoadPage.Caption = "Load";
            itemLoadPage.Id = 0;
            itemLoadPage.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("itemLoadPage.SvgImage");
            itemLoadPage.Name = "itemLoadPage";
            toolTipTitleItem1.Text = "Load";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Load a storyboard page from a file.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            itemLoadPage.SuperTip = superToolTip1;
            itemLoadPage.ItemClick += ItemLoadPage_ItemClick;
            // 
            // itemSavePageRibbon
            // 
            itemSavePageRibbon.Caption = "Save";
            itemSavePageRibbon.Id = 0;
            itemSavePageRibbon.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("itemSavePageRibbon.SvgImage");
            itemSavePageRibbon.Name = "itemSavePageRibbon";
            itemSavePageRibbon.ItemClick += ItemSavePage_ItemClick;
            // 
            // itemPreviousPosition
            // 
            itemPreviousPosition.Caption = "X";
            itemPreviousPosition.Id = 0;
            itemPreviousPosition.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("itemPreviousPosition.SvgImage");
            itemPreviousPosition.Name = "itemPreviousPosition";
            itemPreviousPosition.ItemClick += ToggleFullscreenPresentation;
            // 
            // defaultPosition
            // 
            defaultPosition.Alignment = DevExpress.XtraBars.BarItemLinkAlignment.Right;
            defaultPosition.Caption = "";
            defaultPosition.Edit = repositoryItemPopupContainerEdit1;
            defaultPosition.EditWidth = 20;
            defaultPosition.Id = 0;
            defaultPosition.ItemShortcut = new DevExpress.XtraBars.BarShortcut(System.Windows.Forms.Keys.F | System.Windows.Forms.Keys.Control);
            defaultPosition.Name = "defaultPosition";
            defaultPosition.PaintStyle = DevExpress.XtraBars.BarItemPaintStyle.Caption;
            defaultPosition.UseEditorPadding = false;
            defaultPosition.HiddenEditor += new DevExpress.XtraBars.ItemClickEventHandler(PreviousPosition_ItemClick);
            defaultPosition.ShowingEditor += ucDiagram_ShowingEditor;
            // 
            // itemColorConnections
            // 
            itemColorConnections.Caption = "barButtonItem1";
            itemColorConnections.Id = 0;
            itemColorConnections.ImageOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("itemColorConnections.SvgImage");
            itemColorConnections.Name = "itemColorConnections";
            itemColorConnections.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(itemColorConections_ItemClick);
            // 
            // frmStoryBoard
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(15F, 33F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(1942, 1165);
            Controls.Add(tabFormControl1);
            IconOptions.Icon = (System.Drawing.Icon)resources.GetObject("$this.IconOptions.Icon");
            IconOptions.SvgImage = (DevExpress.Utils.Svg.SvgImage)resources.GetObject("$this.IconOptions.SvgImage");
            Margin = new System.Windows.Forms.Padding(4, 6, 4, 6);
            Name = "frmStoryBoard";
            TabFormControl = tabFormControl1;
            Text = "Story Board";
            TopMost = true;
            Activated += frmStoryBoard_Activated;
            FormClosing += frmStoryBoard_FormClosing;
            FormClosed += frmStoryBoard_FormClosed;
            Load += frmStoryBoard_Load;
            ((System.ComponentModel.ISupportInitialize)repositoryItemPopupContainerEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemLookUpEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTextEdit1).EndInit();
            ((System.ComponentModel.ISupportInitialize)repositoryItemTrackBar1).EndInit();
            ((System.ComponentModel.ISupportInitialize)tabFormControl1).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage3;
        private DevExpress.XtraBars.TabFormControl tabFormControl1;
        private DevExpress.XtraBars.BarHeaderItem itemTabHeader;
        private DevExpress.XtraBars.BarButtonItem itemLoadPage;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem itemSavePage;
        private DevExpress.XtraEditors.Repository.RepositoryItemTrackBar repositoryItemTrackBar1;
        private DevExpress.XtraBars.BarButtonItem itemSavePageRibbon;
        private DevExpress.XtraBars.BarButtonItem itemPreviousPosition;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
        private DevExpress.XtraBars.BarEditItem defaultPosition;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit repositoryItemPopupContainerEdit1;
        private System.Windows.Forms.ToolStripMenuItem itemPublish;
        private DevExpress.XtraBars.BarButtonItem itemColorConnections;
    }
}
