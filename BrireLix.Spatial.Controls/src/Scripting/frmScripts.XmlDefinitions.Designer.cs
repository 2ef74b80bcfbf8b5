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
            this.gridControlScripts = new DevExpress.XtraGrid.GridControl();
            this.gridViewScripts = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumnCategory = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBoxCategory = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridColumnPage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBoxPage = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridColumnCaption = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnLanguage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemComboBoxLanguage = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gridColumnImage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemImageEdit = new DevExpress.XtraEditors.Repository.RepositoryItemImageEdit();
            this.gridColumnDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemMemoEdit = new DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit();
            this.gridColumnShortcut = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumnEnabled = new DevExpress.XtraGrid.Columns.GridColumn();
            this.splitContainer = new System.Windows.Forms.SplitContainer();
            this.scriptEdit = new Veldevik.Editor.SyntaxEdit(this.components);
            this.ribbon = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.barButtonItemOpen = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemSave = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemHandlers = new DevExpress.XtraBars.BarButtonItem();
            this.barButtonItemExecute = new DevExpress.XtraBars.BarButtonItem();
            this.barStaticItemInfo = new DevExpress.XtraBars.BarStaticItem();
            this.barStaticItemCurrentLine = new DevExpress.XtraBars.BarStaticItem();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroupFile = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroupScripts = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            this.ribbonPage2 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            ((System.ComponentModel.ISupportInitialize)(this.gridControlScripts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewScripts)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxCategory)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxPage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxLanguage)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).BeginInit();
            this.splitContainer.Panel1.SuspendLayout();
            this.splitContainer.Panel2.SuspendLayout();
            this.splitContainer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).BeginInit();
            this.SuspendLayout();
            // 
            // gridControlScripts
            // 
            this.gridControlScripts.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControlScripts.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2);
            this.gridControlScripts.Location = new System.Drawing.Point(0, 0);
            this.gridControlScripts.MainView = this.gridViewScripts;
            this.gridControlScripts.Margin = new System.Windows.Forms.Padding(2);
            this.gridControlScripts.Name = "gridControlScripts";
            this.gridControlScripts.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemImageEdit,
            this.repositoryItemComboBoxCategory,
            this.repositoryItemComboBoxPage,
            this.repositoryItemComboBoxLanguage,
            this.repositoryItemMemoEdit});
            this.gridControlScripts.Size = new System.Drawing.Size(730, 94);
            this.gridControlScripts.TabIndex = 0;
            this.gridControlScripts.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewScripts});
            // 
            // gridViewScripts
            // 
            this.gridViewScripts.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnCategory,
            this.gridColumnPage,
            this.gridColumnCaption,
            this.gridColumnLanguage,
            this.gridColumnImage,
            this.gridColumnDescription,
            this.gridColumnShortcut,
            this.gridColumnEnabled});
            this.gridViewScripts.GridControl = this.gridControlScripts;
            this.gridViewScripts.Name = "gridViewScripts";
            this.gridViewScripts.NewItemRowText = "Click here to add a new script";
            this.gridViewScripts.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewScripts.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gridViewScripts.OptionsSelection.MultiSelect = true;
            this.gridViewScripts.OptionsView.EnableAppearanceEvenRow = true;
            this.gridViewScripts.OptionsView.EnableAppearanceOddRow = true;
            this.gridViewScripts.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridViewScripts.OptionsView.ShowAutoFilterRow = true;
            this.gridViewScripts.OptionsView.ShowGroupPanel = false;
            this.gridViewScripts.PreviewFieldName = "Script";
            this.gridViewScripts.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridViewScripts_FocusedRowChanged);
            // 
            // gridColumnCategory
            // 
            this.gridColumnCategory.Caption = "Category";
            this.gridColumnCategory.ColumnEdit = this.repositoryItemComboBoxCategory;
            this.gridColumnCategory.FieldName = "Category";
            this.gridColumnCategory.Name = "gridColumnCategory";
            this.gridColumnCategory.Visible = true;
            this.gridColumnCategory.VisibleIndex = 0;
            // 
            // repositoryItemComboBoxCategory
            // 
            this.repositoryItemComboBoxCategory.AutoHeight = false;
            this.repositoryItemComboBoxCategory.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBoxCategory.Name = "repositoryItemComboBoxCategory";
            // 
            // gridColumnPage
            // 
            this.gridColumnPage.Caption = "Page";
            this.gridColumnPage.ColumnEdit = this.repositoryItemComboBoxPage;
            this.gridColumnPage.FieldName = "Page";
            this.gridColumnPage.Name = "gridColumnPage";
            this.gridColumnPage.Visible = true;
            this.gridColumnPage.VisibleIndex = 1;
            // 
            // repositoryItemComboBoxPage
            // 
            this.repositoryItemComboBoxPage.AutoHeight = false;
            this.repositoryItemComboBoxPage.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBoxPage.Name = "repositoryItemComboBoxPage";
            // 
            // gridColumnCaption
            // 
            this.gridColumnCaption.Caption = "Caption";
            this.gridColumnCaption.FieldName = "Caption";
            this.gridColumnCaption.Name = "gridColumnCaption";
            this.gridColumnCaption.Visible = true;
            this.gridColumnCaption.VisibleIndex = 2;
            // 
            // gridColumnLanguage
            // 
            this.gridColumnLanguage.Caption = "Language";
            this.gridColumnLanguage.ColumnEdit = this.repositoryItemComboBoxLanguage;
            this.gridColumnLanguage.FieldName = "Language";
            this.gridColumnLanguage.Name = "gridColumnLanguage";
            this.gridColumnLanguage.Visible = true;
            this.gridColumnLanguage.VisibleIndex = 3;
            // 
            // repositoryItemComboBoxLanguage
            // 
            this.repositoryItemComboBoxLanguage.AutoHeight = false;
            this.repositoryItemComboBoxLanguage.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemComboBoxLanguage.Name = "repositoryItemComboBoxLanguage";
            // 
            // gridColumnImage
            // 
            this.gridColumnImage.Caption = "Image";
            this.gridColumnImage.ColumnEdit = this.repositoryItemImageEdit;
            this.gridColumnImage.FieldName = "Image";
            this.gridColumnImage.Name = "gridColumnImage";
            this.gridColumnImage.Visible = true;
            this.gridColumnImage.VisibleIndex = 4;
            // 
            // repositoryItemImageEdit
            // 
            this.repositoryItemImageEdit.AutoHeight = false;
            this.repositoryItemImageEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemImageEdit.Name = "repositoryItemImageEdit";
            // 
            // gridColumnDescription
            // 
            this.gridColumnDescription.Caption = "Description";
            this.gridColumnDescription.ColumnEdit = this.repositoryItemMemoEdit;
            this.gridColumnDescription.FieldName = "Description";
            this.gridColumnDescription.Name = "gridColumnDescription";
            this.gridColumnDescription.ToolTip = "Description of the script";
            this.gridColumnDescription.Visible = true;
            this.gridColumnDescription.VisibleIndex = 5;
            // 
            // repositoryItemMemoEdit
            // 
            this.repositoryItemMemoEdit.Name = "repositoryItemMemoEdit";
            // 
            // gridColumnShortcut
            // 
            this.gridColumnShortcut.Caption = "Shortcut";
            this.gridColumnShortcut.FieldName = "Shortcut";
            this.gridColumnShortcut.Name = "gridColumnShortcut";
            this.gridColumnShortcut.ToolTip = "Keyboard shortcut for the script";
            this.gridColumnShortcut.Visible = true;
            this.gridColumnShortcut.VisibleIndex = 6;
            // 
            // gridColumnEnabled
            // 
            this.gridColumnEnabled.Caption = "Enabled";
            this.gridColumnEnabled.FieldName = "Enabled";
            this.gridColumnEnabled.Name = "gridColumnEnabled";
            this.gridColumnEnabled.ToolTip = "Whether the script is enabled";
            this.gridColumnEnabled.Visible = true;
            this.gridColumnEnabled.VisibleIndex = 7;
            // 
            // splitContainer
            // 
            this.splitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer.Location = new System.Drawing.Point(0, 158);
            this.splitContainer.Margin = new System.Windows.Forms.Padding(2);
            this.splitContainer.Name = "splitContainer";
            this.splitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer.Panel1
            // 
            this.splitContainer.Panel1.Controls.Add(this.gridControlScripts);
            // 
            // splitContainer.Panel2
            // 
            this.splitContainer.Panel2.Controls.Add(this.scriptEdit);
            this.splitContainer.Size = new System.Drawing.Size(730, 217);
            this.splitContainer.SplitterDistance = 94;
            this.splitContainer.SplitterWidth = 2;
            this.splitContainer.TabIndex = 1;
            // 
            // scriptEdit
            // 
            this.scriptEdit.BackColor = System.Drawing.SystemColors.Window;
            this.scriptEdit.Dock = System.Windows.Forms.DockStyle.Fill;
            this.scriptEdit.Location = new System.Drawing.Point(0, 0);
            this.scriptEdit.Name = "scriptEdit";
            this.scriptEdit.Size = new System.Drawing.Size(730, 121);
            this.scriptEdit.TabIndex = 0;
            this.scriptEdit.Text = string.Empty;
            this.scriptEdit.SelectionChanged += new System.EventHandler(this.scriptEdit_SelectionChanged);
            this.scriptEdit.TextChanged += new System.EventHandler(this.scriptEdit_TextChanged);
            // 
            // ribbon
            // 
            this.ribbon.ExpandCollapseItem.Id = 0;
            this.ribbon.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbon.ExpandCollapseItem,
            this.ribbon.SearchEditItem,
            this.barButtonItemOpen,
            this.barButtonItemSave,
            this.barButtonItemDelete,
            this.barButtonItemHandlers,
            this.barButtonItemExecute,
            this.barStaticItemInfo,
            this.barStaticItemCurrentLine});
            this.ribbon.Location = new System.Drawing.Point(0, 0);
            this.ribbon.MaxItemId = 8;
            this.ribbon.Name = "ribbon";
            this.ribbon.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
            this.ribbon.Size = new System.Drawing.Size(730, 158);
            this.ribbon.StatusBar = this.ribbonStatusBar;
            // 
            // barButtonItemOpen
            // 
            this.barButtonItemOpen.Caption = "Open";
            this.barButtonItemOpen.Id = 1;
            this.barButtonItemOpen.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemOpen.ImageOptions.SvgImage")));
            this.barButtonItemOpen.Name = "barButtonItemOpen";
            this.barButtonItemOpen.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem1.Text = "Open";
            toolTipItem1.Text = "Open script definitions from a file";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.barButtonItemOpen.SuperTip = superToolTip1;
            this.barButtonItemOpen.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemOpen_ItemClick);
            // 
            // barButtonItemSave
            // 
            this.barButtonItemSave.Caption = "Save";
            this.barButtonItemSave.Id = 2;
            this.barButtonItemSave.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemSave.ImageOptions.SvgImage")));
            this.barButtonItemSave.Name = "barButtonItemSave";
            this.barButtonItemSave.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem2.Text = "Save";
            toolTipItem2.Text = "Save Ribbon Definition";
            superToolTip2.Items.Add(toolTipTitleItem2);
            superToolTip2.Items.Add(toolTipItem2);
            this.barButtonItemSave.SuperTip = superToolTip2;
            this.barButtonItemSave.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemSave_ItemClick);
            // 
            // barButtonItemDelete
            // 
            this.barButtonItemDelete.Caption = "Delete";
            this.barButtonItemDelete.Id = 3;
            this.barButtonItemDelete.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemDelete.ImageOptions.SvgImage")));
            this.barButtonItemDelete.Name = "barButtonItemDelete";
            this.barButtonItemDelete.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem3.Text = "Delete Scripts";
            toolTipItem3.Text = "Delete the selected scripts";
            superToolTip3.Items.Add(toolTipTitleItem3);
            superToolTip3.Items.Add(toolTipItem3);
            this.barButtonItemDelete.SuperTip = superToolTip3;
            this.barButtonItemDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemDelete_ItemClick);
            // 
            // barButtonItemHandlers
            // 
            this.barButtonItemHandlers.Caption = "Handlers";
            this.barButtonItemHandlers.Id = 4;
            this.barButtonItemHandlers.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemHandlers.ImageOptions.SvgImage")));
            this.barButtonItemHandlers.Name = "barButtonItemHandlers";
            this.barButtonItemHandlers.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButtonItemHandlers.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemHandlers_ItemClick);
            // 
            // barButtonItemExecute
            // 
            this.barButtonItemExecute.Caption = "Validate";
            this.barButtonItemExecute.Id = 5;
            this.barButtonItemExecute.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barButtonItemExecute.ImageOptions.SvgImage")));
            this.barButtonItemExecute.Name = "barButtonItemExecute";
            this.barButtonItemExecute.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barButtonItemExecute.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barButtonItemExecute_ItemClick);
            // 
            // barStaticItemInfo
            // 
            this.barStaticItemInfo.AutoSize = DevExpress.XtraBars.BarStaticItemSize.Spring;
            this.barStaticItemInfo.Id = 6;
            this.barStaticItemInfo.Name = "barStaticItemInfo";
            toolTipItem4.Text = "Double click to go to the last error";
            superToolTip4.Items.Add(toolTipItem4);
            this.barStaticItemInfo.SuperTip = superToolTip4;
            this.barStaticItemInfo.ItemDoubleClick += new DevExpress.XtraBars.ItemClickEventHandler(this.barStaticItemInfo_ItemDoubleClick);
            // 
            // barStaticItemCurrentLine
            // 
            this.barStaticItemCurrentLine.Id = 7;
            this.barStaticItemCurrentLine.Name = "barStaticItemCurrentLine";
            toolTipItem5.Text = "Current line and character";
            superToolTip5.Items.Add(toolTipItem5);
            this.barStaticItemCurrentLine.SuperTip = superToolTip5;
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroupFile,
            this.ribbonPageGroupScripts});
            this.ribbonPage1.Name = "ribbonPage1";
            this.ribbonPage1.Text = "Home";
            // 
            // ribbonPageGroupFile
            // 
            this.ribbonPageGroupFile.ItemLinks.Add(this.barButtonItemOpen);
            this.ribbonPageGroupFile.ItemLinks.Add(this.barButtonItemSave);
            this.ribbonPageGroupFile.Name = "ribbonPageGroupFile";
            this.ribbonPageGroupFile.Text = "File";
            // 
            // ribbonPageGroupScripts
            // 
            this.ribbonPageGroupScripts.ItemLinks.Add(this.barButtonItemDelete);
            this.ribbonPageGroupScripts.ItemLinks.Add(this.barButtonItemHandlers);
            this.ribbonPageGroupScripts.ItemLinks.Add(this.barButtonItemExecute);
            this.ribbonPageGroupScripts.Name = "ribbonPageGroupScripts";
            this.ribbonPageGroupScripts.Text = "Scripts";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.ItemLinks.Add(this.barStaticItemInfo);
            this.ribbonStatusBar.ItemLinks.Add(this.barStaticItemCurrentLine);
            this.ribbonStatusBar.Location = new System.Drawing.Point(0, 375);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbon;
            this.ribbonStatusBar.Size = new System.Drawing.Size(730, 24);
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
            this.Controls.Add(this.splitContainer);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbon);
            this.IconOptions.Icon = ((System.Drawing.Icon)(resources.GetObject("frmScripts.IconOptions.Icon")));
            this.IconOptions.ShowIcon = false;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.Name = "frmScripts";
            this.Ribbon = this.ribbon;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.StatusBar = this.ribbonStatusBar;
            this.Text = "Scripts";
            ((System.ComponentModel.ISupportInitialize)(this.gridControlScripts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridViewScripts)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxCategory)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxPage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemComboBoxLanguage)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemImageEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemMemoEdit)).EndInit();
            this.splitContainer.Panel1.ResumeLayout(false);
            this.splitContainer.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer)).EndInit();
            this.splitContainer.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ribbon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridControlScripts;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewScripts;
        private System.Windows.Forms.SplitContainer splitContainer;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnCategory;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnCaption;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnImage;
        private DevExpress.XtraEditors.Repository.RepositoryItemImageEdit repositoryItemImageEdit;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnPage;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnLanguage;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxCategory;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxPage;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemComboBoxLanguage;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnShortcut;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnDescription;
        private DevExpress.XtraEditors.Repository.RepositoryItemMemoEdit repositoryItemMemoEdit;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbon;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupFile;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroupScripts;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage2;
        private DevExpress.XtraBars.BarButtonItem barButtonItemOpen;
        private DevExpress.XtraBars.BarButtonItem barButtonItemSave;
        private DevExpress.XtraBars.BarButtonItem barButtonItemDelete;
        private DevExpress.XtraBars.BarButtonItem barButtonItemHandlers;
        private DevExpress.XtraBars.BarButtonItem barButtonItemExecute;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumnEnabled;
        private DevExpress.XtraBars.BarStaticItem barStaticItemInfo;
        private DevExpress.XtraBars.BarStaticItem barStaticItemCurrentLine;
        private Veldevik.Editor.SyntaxEdit scriptEdit;
    }
}
