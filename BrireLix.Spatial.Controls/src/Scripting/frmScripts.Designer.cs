namespace BrireLix.Spatial.Controls.Scripting
{
    partial class frmScripts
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmScripts));
            DevExpress.Utils.SuperToolTip superToolTip1 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem1 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem1 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip2 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem2 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem2 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.ToolTipItem toolTipItem3 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip4 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem4 = new DevExpress.Utils.ToolTipItem();
            DevExpress.Utils.SuperToolTip superToolTip5 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipItem toolTipItem5 = new DevExpress.Utils.ToolTipItem();
            this.gdScripts = new DevExpress.XtraGrid.GridControl();
            this.gvScripts = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcolCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCBCategory = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gcolPage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCBPage = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gcolCaption = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcolLanguage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemCBLanguage = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gcolImage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.gcTooltip = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.gcPublish = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcVisible = new DevExpress.XtraGrid.Columns.GridColumn();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.ftScript = new Veldevik.Editor.SyntaxEdit(this.components);
            this.ribMain = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barBtnImport = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExport = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemEvents = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemValidate = new DevExpress.XtraBars.BarButtonItem();
            this.barStsMsg = new DevExpress.XtraBars.BarStaticItem();
            this.barStsRowCol = new DevExpress.XtraBars.BarStaticItem();
            this.ribbonPageMain = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupFile = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupScripts = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonStatusBar1 = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            ((System.ComponentModel.ISupportInitialize)(this.gdScripts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvScripts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCBCategory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCBPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCBLanguage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribMain)).BeginInit();
            this.SuspendLayout();
            // 
            // gdScripts
            // 
            this.gdScripts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdScripts.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2);
            this.gdScripts.Location = new System.Drawing.Point(0, 0);
            this.gdScripts.MainView = this.gvScripts;
            this.gdScripts.Margin = new System.Windows.Forms.Padding(2);
            this.gdScripts.Name = "gdScripts";
            this.gdScripts.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageEdit1,
            this.repositoryItemCBCategory,
            this.repositoryItemCBPage,
            this.repositoryItemCBLanguage,
            this.repositoryItemMemoEdit});
            this.gdScripts.Size = new System.Drawing.Size(730, 94);
            this.gdScripts.TabIndex = 0;
            this.gdScripts.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvScripts});
            // 
            // gvScripts
            // 
            this.gvScripts.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcolCategory,
            this.gcolPage,
            this.gcolCaption,
            this.gcolLanguage,
            this.gcolImage,
            this.gcTooltip,
            this.gcPublish,
            this.gcVisible});
            this.gvScripts.GridControl = this.gdScripts;
            this.gvScripts.Name = "gvScripts";
            this.gvScripts.NewItemRowText = "Add new script action";
            this.gvScripts.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvScripts.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvScripts.OptionsSelection.MultiSelect = true;
            this.gvScripts.OptionsView.EnableAppearanceEvenRow = true;
            this.gvScripts.OptionsView.EnableAppearanceOddRow = true;
            this.gvScripts.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvScripts.OptionsView.ShowAutoFilterRow = true;
            this.gvScripts.OptionsView.ShowGroupPanel = false;
            this.gvScripts.PreviewFieldName = "Script";
            this.gvScripts.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvScripts_FocusedRowChanged);
            // 
            // gcolCategory
            // 
            this.gcolCategory.Caption = "Category";
            this.gcolCategory.ColumnEdit = this.repositoryItemCBCategory;
            this.gcolCategory.FieldName = "Category";
            this.gcolCategory.Name = "gcolCategory";
            this.gcolCategory.Visible = true;
            this.gcolCategory.VisibleIndex = 0;
            // 
            // repositoryItemCBCategory
            // 
            this.repositoryItemCBCategory.AutoHeight = false;
            this.repositoryItemCBCategory.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemCBCategory.Name = "repositoryItemCBCategory";
            // 
            // gcolPage
            // 
            this.gcolPage.Caption = "Page";
            this.gcolPage.ColumnEdit = this.repositoryItemCBPage;
            this.gcolPage.FieldName = "Page";
            this.gcolPage.Name = "gcolPage";
            this.gcolPage.Visible = true;
            this.gcolPage.VisibleIndex = 1;
            // 
            // repositoryItemCBPage
            // 
            this.repositoryItemCBPage.AutoHeight = false;
            this.repositoryItemCBPage.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemCBPage.Name = "repositoryItemCBPage";
            // 
            // gcolCaption
            // 
            this.gcolCaption.Caption = "Caption";
            this.gcolCaption.FieldName = "Caption";
            this.gcolCaption.Name = "gcolCaption";
            this.gcolCaption.Visible = true;
            this.gcolCaption.VisibleIndex = 2;
            // 
            // gcolLanguage
            // 
            this.gcolLanguage.Caption = "Language";
            this.gcolLanguage.ColumnEdit = this.repositoryItemCBLanguage;
            this.gcolLanguage.FieldName = "Language";
            this.gcolLanguage.Name = "gcolLanguage";
            this.gcolLanguage.Visible = true;
            this.gcolLanguage.VisibleIndex = 3;
            // 
            // repositoryItemCBLanguage
            // 
            this.repositoryItemCBLanguage.AutoHeight = false;
            this.repositoryItemCBLanguage.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemCBLanguage.Name = "repositoryItemCBLanguage";
            // 
            // gcolImage
            // 
            this.gcolImage.Caption = "Image";
            this.gcolImage.ColumnEdit = this.repositoryItemImageEdit1;
            this.gcolImage.FieldName = "Image";
            this.gcolImage.Name = "gcolImage";
            this.gcolImage.Visible = true;
            this.gcolImage.VisibleIndex = 4;
            // 
            // repositoryItemImageEdit1
            // 
            this.repositoryItemImageEdit1.AutoHeight = false;
            this.repositoryItemImageEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageEdit1.Name = "repositoryItemImageEdit1";
            // 
            // gcTooltip
            // 
            this.gcTooltip.Caption = "ToolTip";
            this.gcTooltip.ColumnEdit = this.repositoryItemMemoEdit;
            this.gcTooltip.FieldName = "ToolTip";
            this.gcTooltip.Name = "gcTooltip";
            this.gcTooltip.ToolTip = "Tooltip for button. Seperate Title from body with the \\ character";
            this.gcTooltip.Visible = true;
            this.gcTooltip.VisibleIndex = 5;
            // 
            // repositoryItemMemoEdit
            // 
            this.repositoryItemMemoEdit.Name = "repositoryItemMemoEdit";
            // 
            // gcPublish
            // 
            this.gcPublish.Caption = "Publish";
            this.gcPublish.FieldName = "Publish";
            this.gcPublish.Name = "gcPublish";
            this.gcPublish.ToolTip = "If true, button and script is saved to rGeoScope files created from this environment";
            this.gcPublish.Visible = true;
            this.gcPublish.VisibleIndex = 6;
            // 
            // gcVisible
            // 
            this.gcVisible.Caption = "Visible";
            this.gcVisible.FieldName = "Visible";
            this.gcVisible.Name = "gcVisible";
            this.gcVisible.ToolTip = "Make the button visible in the user interface";
            this.gcVisible.Visible = true;
            this.gcVisible.VisibleIndex = 7;
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.Location = new System.Drawing.Point(0, 158);
            this.splitMain.Margin = new System.Windows.Forms.Padding(2);
            this.splitMain.Name = "splitMain";
            this.splitMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.Controls.Add(this.gdScripts);
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.ftScript);
            this.splitMain.Size = new System.Drawing.Size(730, 217);
            this.splitMain.SplitterDistance = 94;
            this.splitMain.SplitterWidth = 2;
            this.splitMain.TabIndex = 1;
            // 
            // ftScript
            // 
            this.ftScript.BackColor = System.Drawing.SystemColors.Window;
            this.ftScript.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ftScript.Location = new System.Drawing.Point(0, 0);
            this.ftScript.Name = "ftScript";
            this.ftScript.Size = new System.Drawing.Size(730, 121);
            this.ftScript.TabIndex = 0;
            this.ftScript.Text = "";
            this.ftScript.SelectionChanged += new System.EventHandler(this.ftScript_SelectionChanged);
            this.ftScript.TextChanged += new System.EventHandler(this.ftScript_TextChanged);
            // 
            // ribMain
            // 
            this.ribMain.ExpandCollapseItem.Id = 0;
            this.ribMain.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribMain.ExpandCollapseItem,
            this.ribMain.SearchEditItem,
            this.barBtnImport,
            this.barButtonItemExport,
            this.barButtonItemDelete,
            this.barButtonItemEvents,
            this.barButtonItemValidate,
            this.barStsMsg,
            this.barStsRowCol});
            this.ribMain.Location = new System.Drawing.Point(0, 0);
            this.ribMain.MaxItemId = 8;
            this.ribMain.Name = "ribMain";
            this.ribMain.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPageMain});
            this.ribMain.Size = new System.Drawing.Size(730, 158);
            this.ribMain.StatusBar = this.ribbonStatusBar1;
            // 
            // barBtnImport
            // 
            this.barBtnImport.Caption = "Import";
            this.barBtnImport.Id = 1;
            this.barBtnImport.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnImport.ImageOptions.SvgImage")));
            this.barBtnImport.Name = "barBtnImport";
            this.barBtnImport.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem1.Text = "Import Scripts";
            toolTipItem1.Text = "Import scripts from a scripts file.";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.barBtnImport.SuperTip = superToolTip1;
            this.barBtnImport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barBtnImport_ItemClick);
            // 
            // barButtonItemExport
            // 
            this.barButtonItemExport.Caption = "Export Selected";
            this.barButtonItemExport.Id = 2;
            this.barButtonItemExport.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemExport.ImageOptions.SvgImage")));
            this.barButtonItemExport.Name = "barButtonItemExport";
            this.barButtonItemExport.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem2.Text = "Export Selected";
            toolTipItem2.Text = "Export selected scripts";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.barButtonItemExport.SuperTip = superToolTip2;
            this.barButtonItemExport.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExport_ItemClick);
            // 
            // barButtonItemDelete
            // 
            this.barButtonItemDelete.Caption = "Delete Selected";
            this.barButtonItemDelete.Id = 3;
            this.barButtonItemDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemDelete.ImageOptions.SvgImage")));
            this.barButtonItemDelete.Name = "barButtonItemDelete";
            this.barButtonItemDelete.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem3.Text = "Delete selected";
            toolTipItem3.Text = "Delete selected script items";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.barButtonItemDelete.SuperTip = superToolTip3;
            this.barButtonItemDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDelete_ItemClick);
            // 
            // barButtonItemEvents
            // 
            this.barButtonItemEvents.Caption = "View Events";
            this.barButtonItemEvents.Id = 4;
            this.barButtonItemEvents.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemEvents.ImageOptions.SvgImage")));
            this.barButtonItemEvents.Name = "barButtonItemEvents";
            this.barButtonItemEvents.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButtonItemEvents.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemEvents_ItemClick);
            // 
            // barButtonItemValidate
            // 
            this.barButtonItemValidate.Caption = "Check Syntax";
            this.barButtonItemValidate.Id = 5;
            this.barButtonItemValidate.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemValidate.ImageOptions.SvgImage")));
            this.barButtonItemValidate.Name = "barButtonItemValidate";
            this.barButtonItemValidate.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButtonItemValidate.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemValidate_ItemClick);
            // 
            // barStsMsg
            // 
            this.barStsMsg.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
            this.barStsMsg.Id = 6;
            this.barStsMsg.Name = "barStsMsg";
            toolTipItem4.Text = "Double click to see position in code of error, if any";
            superToolTip4.Items.Add(toolTipItem4);
            this.barStsMsg.SuperTip = superToolTip4;
            this.barStsMsg.ItemDoubleClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barStsMsg_ItemDoubleClick);
            // 
            // barStsRowCol
            // 
            this.barStsRowCol.Id = 7;
            this.barStsRowCol.Name = "barStsRowCol";
            toolTipItem5.Text = "Row and column of cursor\r\n";
            superToolTip5.Items.Add(toolTipItem5);
            this.barStsRowCol.SuperTip = superToolTip5;
            // 
            // ribbonPageMain
            // 
            this.ribbonPageMain.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupFile,
            this.ribbonPageGroupScripts});
            this.ribbonPageMain.Name = "ribbonPageMain";
            this.ribbonPageMain.Text = "Main";
            // 
            // ribbonPageGroupFile
            // 
            this.ribbonPageGroupFile.ItemLinks.Add(this.barBtnImport);
            this.ribbonPageGroupFile.ItemLinks.Add(this.barButtonItemExport);
            this.ribbonPageGroupFile.Name = "ribbonPageGroupFile";
            this.ribbonPageGroupFile.Text = "File";
            // 
            // ribbonPageGroupScripts
            // 
            this.ribbonPageGroupScripts.ItemLinks.Add(this.barButtonItemDelete);
            this.ribbonPageGroupScripts.ItemLinks.Add(this.barButtonItemEvents);
            this.ribbonPageGroupScripts.ItemLinks.Add(this.barButtonItemValidate);
            this.ribbonPageGroupScripts.Name = "ribbonPageGroupScripts";
            this.ribbonPageGroupScripts.Text = "Scripts";
            // 
            // ribbonStatusBar1
            // 
            this.ribbonStatusBar1.ItemLinks.Add(this.barStsMsg);
            this.ribbonStatusBar1.ItemLinks.Add(this.barStsRowCol);
            this.ribbonStatusBar1.Location = new System.Drawing.Point(0, 375);
            this.ribbonStatusBar1.Name = "ribbonStatusBar1";
            this.ribbonStatusBar1.Ribbon = this.ribMain;
            this.ribbonStatusBar1.Size = new System.Drawing.Size(730, 24);
            // 
            // ribbonPage2
            // 
            this.ribbonPage2.Name = "ribbonPage2";
            this.ribbonPage2.Text = "ribbonPage2";
            // 
            // frmScripts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(730, 399);
            this.Controls.Add(this.splitMain);
            this.Controls.Add(this.ribbonStatusBar1);
            this.Controls.Add(this.ribMain);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmScripts.IconOptions.Icon")));
            this.IconOptions.ShowIcon = false;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "frmScripts";
            this.Ribbon = this.ribMain;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.StatusBar = this.ribbonStatusBar1;
            this.Text = "Scripts";
            ((System.ComponentModel.ISupportInitialize)(this.gdScripts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvScripts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCBCategory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCBPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemCBLanguage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit)).EndInit();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ribMain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gdScripts;
        private DevExpress.XtraGrid.Views.Grid.GridView gvScripts;
        private System.Windows.Forms.SplitContainer splitMain;
        private DevExpress.XtraGrid.Columns.GridColumn gcolCategory;
        private DevExpress.XtraGrid.Columns.GridColumn gcolCaption;
        private DevExpress.XtraGrid.Columns.GridColumn gcolImage;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit repositoryItemImageEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gcolPage;
        private DevExpress.XtraGrid.Columns.GridColumn gcolLanguage;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemCBCategory;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemCBPage;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemCBLanguage;
        private DevExpress.XtraGrid.Columns.GridColumn gcPublish;
        private DevExpress.XtraGrid.Columns.GridColumn gcTooltip;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribMain;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPageMain;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupFile;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupScripts;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar1;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        private DevExpress.XtraBars.BarButtonItem barBtnImport;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExport;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDelete;
        private DevExpress.XtraBars.BarButtonItem barButtonItemEvents;
        private DevExpress.XtraBars.BarButtonItem barButtonItemValidate;
        private DevExpress.XtraGrid.Columns.GridColumn gcVisible;
        private DevExpress.XtraBars.BarStaticItem barStsMsg;
        private DevExpress.XtraBars.BarStaticItem barStsRowCol;
        private Veldevik.Editor.SyntaxEdit ftScript;
    }
}
