namespace BrireLix.Spatial.Controls
{
    partial class ucGrid
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.ContextMenuStrip ctxMnuLayerData;
            DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions1 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucGrid));
            this.zoomSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomHighlightToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.selectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unselectAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.copySelectedDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copySelectedAsHTML = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.ExportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.microsoftExcelxlsxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.PrintPreview = new System.Windows.Forms.ToolStripMenuItem();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.selectInGraphicsToolstripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unSelectInGraphicsToolstripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gdMain = new DevExpress.XtraGrid.GridControl();
            this.gvMain = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.flyColumns = new DevExpress.Utils.FlyoutPanel();
            this.flyoutPanelControl1 = new DevExpress.Utils.FlyoutPanelControl();
            this.gdColumns = new DevExpress.XtraGrid.GridControl();
            this.gvColumns = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcColName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcDisplayFormat = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcVisible = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcVisibleIndex = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcReadOnly = new DevExpress.XtraGrid.Columns.GridColumn();
            this.splshMain = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(BrireLix.Spatial.Controls.Forms.WaitForm), true, true, typeof(System.Windows.Forms.UserControl));
            ctxMnuLayerData = new System.Windows.Forms.ContextMenuStrip(this.components);
            ctxMnuLayerData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.flyColumns)).BeginInit();
            this.flyColumns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.flyoutPanelControl1)).BeginInit();
            this.flyoutPanelControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvColumns)).BeginInit();
            this.SuspendLayout();
            // 
            // ctxMnuLayerData
            // 
            ctxMnuLayerData.ImageScalingSize = new System.Drawing.Size(32, 32);
            ctxMnuLayerData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.zoomSelectedToolStripMenuItem,
            this.zoomHighlightToolStripMenuItem,
            this.panSelectedToolStripMenuItem,
            this.toolStripSeparator2,
            this.selectAllToolStripMenuItem,
            this.unselectAllToolStripMenuItem,
            this.toolStripSeparator3,
            this.copySelectedDataToolStripMenuItem,
            this.copySelectedAsHTML,
            this.toolStripSeparator4,
            this.ExportToolStripMenuItem,
            this.PrintPreview,
            this.propertiesToolStripMenuItem,
            this.toolStripSeparator1,
            this.selectInGraphicsToolstripMenuItem,
            this.unSelectInGraphicsToolstripMenuItem,
            this.tsSep1,
            this.deleteToolStripMenuItem});
            ctxMnuLayerData.Name = "ctxMnuLayerData";
            ctxMnuLayerData.Size = new System.Drawing.Size(199, 528);
            ctxMnuLayerData.Opening += new System.ComponentModel.CancelEventHandler(this.ctxMnuLayerData_Opening);
            // 
            // zoomSelectedToolStripMenuItem
            // 
            this.zoomSelectedToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Zoom_16x16;
            this.zoomSelectedToolStripMenuItem.Name = "zoomSelectedToolStripMenuItem";
            this.zoomSelectedToolStripMenuItem.Size = new System.Drawing.Size(198, 38);
            this.zoomSelectedToolStripMenuItem.Text = "Zoom Selected";
            this.zoomSelectedToolStripMenuItem.Click += new System.EventHandler(this.zoomSelectedToolStripMenuItem_Click);
            // 
            // zoomHighlightToolStripMenuItem
            // 
            this.zoomHighlightToolStripMenuItem.Name = "zoomHighlightToolStripMenuItem";
            this.zoomHighlightToolStripMenuItem.Size = new System.Drawing.Size(198, 38);
            this.zoomHighlightToolStripMenuItem.Text = "Zoom and Highlight";
            this.zoomHighlightToolStripMenuItem.Click += new System.EventHandler(this.zoomHighlightToolStripMenuItem_Click);
            // 
            // panSelectedToolStripMenuItem
            // 
            this.panSelectedToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.HandTool_16x16;
            this.panSelectedToolStripMenuItem.Name = "panSelectedToolStripMenuItem";
            this.panSelectedToolStripMenuItem.Size = new System.Drawing.Size(198, 38);
            this.panSelectedToolStripMenuItem.Text = "Pan Selected";
            this.panSelectedToolStripMenuItem.Click += new System.EventHandler(this.panSelectedToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(195, 6);
            // 
            // selectAllToolStripMenuItem
            // 
            this.selectAllToolStripMenuItem.Name = "selectAllToolStripMenuItem";
            this.selectAllToolStripMenuItem.Size = new System.Drawing.Size(198, 38);
            this.selectAllToolStripMenuItem.Text = "Select All";
            this.selectAllToolStripMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // unselectAllToolStripMenuItem
            // 
            this.unselectAllToolStripMenuItem.Name = "unselectAllToolStripMenuItem";
            this.unselectAllToolStripMenuItem.Size = new System.Drawing.Size(198, 38);
            this.unselectAllToolStripMenuItem.Text = "Unselect All";
            this.unselectAllToolStripMenuItem.Click += new System.EventHandler(this.unselectAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(195, 6);
            // 
            // copySelectedDataToolStripMenuItem
            // 
            this.copySelectedDataToolStripMenuItem.Name = "copySelectedDataToolStripMenuItem";
            this.copySelectedDataToolStripMenuItem.Size = new System.Drawing.Size(198, 38);
            this.copySelectedDataToolStripMenuItem.Text = "Copy Selected Data";
            this.copySelectedDataToolStripMenuItem.Click += new System.EventHandler(this.copySelectedDataToolStripMenuItem_Click);
            // 
            // copySelectedAsHTML
            // 
            this.copySelectedAsHTML.Name = "copySelectedAsHTML";
            this.copySelectedAsHTML.Size = new System.Drawing.Size(198, 38);
            this.copySelectedAsHTML.Text = "Copy as HTML";
            this.copySelectedAsHTML.Click += new System.EventHandler(this.copySelectedAsHTML_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(195, 6);
            // 
            // ExportToolStripMenuItem
            // 
            this.ExportToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.microsoftExcelxlsxToolStripMenuItem});
            this.ExportToolStripMenuItem.Name = "ExportToolStripMenuItem";
            this.ExportToolStripMenuItem.Size = new System.Drawing.Size(198, 38);
            this.ExportToolStripMenuItem.Text = "Export";
            // 
            // microsoftExcelxlsxToolStripMenuItem
            // 
            this.microsoftExcelxlsxToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.ExportToXLS_16x16;
            this.microsoftExcelxlsxToolStripMenuItem.Name = "microsoftExcelxlsxToolStripMenuItem";
            this.microsoftExcelxlsxToolStripMenuItem.Size = new System.Drawing.Size(189, 22);
            this.microsoftExcelxlsxToolStripMenuItem.Text = "Microsoft Excel (.xlsx)";
            this.microsoftExcelxlsxToolStripMenuItem.Click += new System.EventHandler(this.microsoftExcelxlsxToolStripMenuItem_Click);
            // 
            // PrintPreview
            // 
            this.PrintPreview.Name = "PrintPreview";
            this.PrintPreview.Size = new System.Drawing.Size(198, 38);
            this.PrintPreview.Text = "Print Preview...";
            this.PrintPreview.Click += new System.EventHandler(this.PrintPreview_Click);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Properties_16x16;
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(198, 38);
            this.propertiesToolStripMenuItem.Text = "Properties";
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(195, 6);
            // 
            // selectInGraphicsToolstripMenuItem
            // 
            this.selectInGraphicsToolstripMenuItem.Name = "selectInGraphicsToolstripMenuItem";
            this.selectInGraphicsToolstripMenuItem.Size = new System.Drawing.Size(198, 38);
            this.selectInGraphicsToolstripMenuItem.Text = "Select in graphics";
            this.selectInGraphicsToolstripMenuItem.Click += new System.EventHandler(this.selectInGraphicsToolstripMenuItem_Click);
            // 
            // unSelectInGraphicsToolstripMenuItem
            // 
            this.unSelectInGraphicsToolstripMenuItem.Name = "unSelectInGraphicsToolstripMenuItem";
            this.unSelectInGraphicsToolstripMenuItem.Size = new System.Drawing.Size(198, 38);
            this.unSelectInGraphicsToolstripMenuItem.Text = "Unselect in graphics";
            this.unSelectInGraphicsToolstripMenuItem.Click += new System.EventHandler(this.unSelectInGraphicsToolstripMenuItem_Click);
            // 
            // tsSep1
            // 
            this.tsSep1.Name = "tsSep1";
            this.tsSep1.Size = new System.Drawing.Size(195, 6);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Cancel_16x16;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(198, 38);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // gdMain
            // 
            this.gdMain.ContextMenuStrip = ctxMnuLayerData;
            this.gdMain.Cursor = System.Windows.Forms.Cursors.Default;
            this.gdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdMain.Location = new System.Drawing.Point(0, 0);
            this.gdMain.MainView = this.gvMain;
            this.gdMain.Name = "gdMain";
            this.gdMain.Size = new System.Drawing.Size(755, 428);
            this.gdMain.TabIndex = 1;
            this.gdMain.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMain});
            this.gdMain.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.gdMain_ProcessGridKey);
            // 
            // gvMain
            // 
            this.gvMain.ColumnPanelRowHeight = 0;
            this.gvMain.DetailHeight = 182;
            this.gvMain.FixedLineWidth = 1;
            this.gvMain.FooterPanelHeight = 0;
            this.gvMain.GridControl = this.gdMain;
            this.gvMain.GroupRowHeight = 0;
            this.gvMain.LevelIndent = 0;
            this.gvMain.Name = "gvMain";
            this.gvMain.OptionsBehavior.AllowIncrementalSearch = true;
            this.gvMain.OptionsBehavior.AllowPixelScrolling = DevExpress.Utils.DefaultBoolean.False;
            this.gvMain.OptionsBehavior.Editable = false;
            this.gvMain.OptionsBehavior.EditingMode = DevExpress.XtraGrid.Views.Grid.GridEditingMode.EditForm;
            this.gvMain.OptionsDetail.AllowExpandEmptyDetails = true;
            this.gvMain.OptionsDetail.EnableDetailToolTip = true;
            this.gvMain.OptionsFilter.DefaultFilterEditorView = DevExpress.XtraEditors.FilterEditorViewMode.VisualAndText;
            this.gvMain.OptionsFilter.ShowAllTableValuesInCheckedFilterPopup = false;
            this.gvMain.OptionsFilter.UseNewCustomFilterDialog = true;
            this.gvMain.OptionsFind.FindMode = DevExpress.XtraEditors.FindMode.Always;
            this.gvMain.OptionsLayout.StoreFormatRules = true;
            this.gvMain.OptionsMenu.ShowConditionalFormattingItem = true;
            this.gvMain.OptionsMenu.ShowGroupSummaryEditorItem = true;
            this.gvMain.OptionsNavigation.EnterMoveNextColumn = true;
            this.gvMain.OptionsScrollAnnotations.ShowCustomAnnotations = DevExpress.Utils.DefaultBoolean.True;
            this.gvMain.OptionsScrollAnnotations.ShowErrors = DevExpress.Utils.DefaultBoolean.True;
            this.gvMain.OptionsScrollAnnotations.ShowFocusedRow = DevExpress.Utils.DefaultBoolean.True;
            this.gvMain.OptionsScrollAnnotations.ShowSelectedRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvMain.OptionsSelection.MultiSelect = true;
            this.gvMain.OptionsView.AnimationType = DevExpress.XtraGrid.Views.Base.GridAnimationType.AnimateFocusedItem;
            this.gvMain.OptionsView.ColumnAutoWidth = false;
            this.gvMain.OptionsView.EnableAppearanceEvenRow = true;
            this.gvMain.OptionsView.EnableAppearanceOddRow = true;
            this.gvMain.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleIfExpanded;
            this.gvMain.OptionsView.ShowAutoFilterRow = true;
            this.gvMain.OptionsView.ShowFooter = true;
            this.gvMain.OptionsView.ShowGroupedColumns = true;
            this.gvMain.PreviewIndent = 0;
            this.gvMain.RowHeight = 0;
            this.gvMain.ViewCaptionHeight = 0;
            this.gvMain.MasterRowExpanded += new DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventHandler(this.gvMain_MasterRowExpanded);
            this.gvMain.MasterRowGetLevelDefaultView += new DevExpress.XtraGrid.Views.Grid.MasterRowGetLevelDefaultViewEventHandler(this.gvMain_MasterRowGetLevelDefaultView);
            this.gvMain.ShowingPopupEditForm += new DevExpress.XtraGrid.Views.Grid.ShowingPopupEditFormEventHandler(this.gvMain_ShowingPopupEditForm);
            this.gvMain.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gvMain_CustomRowCellEdit);
            this.gvMain.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.gvMain_CustomRowCellEditForEditing);
            this.gvMain.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gvMain_PopupMenuShowing);
            this.gvMain.CustomSummaryCalculate += new DevExpress.Data.CustomSummaryEventHandler(this.gvMain_CustomSummaryCalculate);
            this.gvMain.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gvMain_ShowingEditor);
            this.gvMain.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.gvMain_ValidateRow);
            this.gvMain.ColumnFilterChanged += new System.EventHandler(this.gvMain_ColumnFilterChanged);
            this.gvMain.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gvMain_CustomUnboundColumnData);
            this.gvMain.DataSourceChanged += new System.EventHandler(this.gvMain_DataSourceChanged);
            // 
            // flyColumns
            // 
            this.flyColumns.Controls.Add(this.flyoutPanelControl1);
            this.flyColumns.Location = new System.Drawing.Point(183, 42);
            this.flyColumns.Margin = new System.Windows.Forms.Padding(2);
            this.flyColumns.Name = "flyColumns";
            this.flyColumns.Options.AnchorType = DevExpress.Utils.Win.PopupToolWindowAnchor.Top;
            this.flyColumns.OptionsButtonPanel.ButtonPanelHeight = 16;
            buttonImageOptions1.Image = ((System.Drawing.Image)(resources.GetObject("buttonImageOptions1.Image")));
            this.flyColumns.OptionsButtonPanel.Buttons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
            new DevExpress.Utils.PeekFormButton("Close", true, buttonImageOptions1, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, "", -1, true, null, true, false, true, null, -1)});
            this.flyColumns.OptionsButtonPanel.ShowButtonPanel = true;
            this.flyColumns.OwnerControl = this.gdMain;
            this.flyColumns.Padding = new System.Windows.Forms.Padding(0, 16, 0, 0);
            this.flyColumns.Size = new System.Drawing.Size(439, 309);
            this.flyColumns.TabIndex = 2;
            this.flyColumns.ButtonClick += new DevExpress.Utils.FlyoutPanelButtonClickEventHandler(this.flyColumns_ButtonClick);
            // 
            // flyoutPanelControl1
            // 
            this.flyoutPanelControl1.Controls.Add(this.gdColumns);
            this.flyoutPanelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flyoutPanelControl1.FlyoutPanel = this.flyColumns;
            this.flyoutPanelControl1.Location = new System.Drawing.Point(0, 16);
            this.flyoutPanelControl1.Margin = new System.Windows.Forms.Padding(2);
            this.flyoutPanelControl1.Name = "flyoutPanelControl1";
            this.flyoutPanelControl1.Size = new System.Drawing.Size(439, 293);
            this.flyoutPanelControl1.TabIndex = 0;
            // 
            // gdColumns
            // 
            this.gdColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdColumns.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2);
            this.gdColumns.Location = new System.Drawing.Point(2, 2);
            this.gdColumns.MainView = this.gvColumns;
            this.gdColumns.Margin = new System.Windows.Forms.Padding(2);
            this.gdColumns.Name = "gdColumns";
            this.gdColumns.Size = new System.Drawing.Size(435, 289);
            this.gdColumns.TabIndex = 0;
            this.gdColumns.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvColumns});
            // 
            // gvColumns
            // 
            this.gvColumns.ColumnPanelRowHeight = 0;
            this.gvColumns.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcColName,
            this.gcDisplayFormat,
            this.gcVisible,
            this.gcVisibleIndex,
            this.gcReadOnly});
            this.gvColumns.DetailHeight = 182;
            this.gvColumns.FixedLineWidth = 1;
            this.gvColumns.FooterPanelHeight = 0;
            this.gvColumns.GridControl = this.gdColumns;
            this.gvColumns.GroupRowHeight = 0;
            this.gvColumns.LevelIndent = 0;
            this.gvColumns.Name = "gvColumns";
            this.gvColumns.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gvColumns.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gvColumns.OptionsCustomization.CustomizationFormSearchBoxVisible = true;
            this.gvColumns.OptionsFilter.UseNewCustomFilterDialog = true;
            this.gvColumns.OptionsImageLoad.AnimationType = DevExpress.Utils.ImageContentAnimationType.NoAnimation;
            this.gvColumns.OptionsLayout.Columns.StoreAllOptions = true;
            this.gvColumns.OptionsLayout.Columns.StoreAppearance = true;
            this.gvColumns.OptionsLayout.LayoutVersion = "2";
            this.gvColumns.OptionsLayout.StoreAllOptions = true;
            this.gvColumns.OptionsLayout.StoreAppearance = true;
            this.gvColumns.OptionsLayout.StoreFormatRules = true;
            this.gvColumns.OptionsView.AnimationType = DevExpress.XtraGrid.Views.Base.GridAnimationType.AnimateFocusedItem;
            this.gvColumns.OptionsView.EnableAppearanceEvenRow = true;
            this.gvColumns.OptionsView.EnableAppearanceOddRow = true;
            this.gvColumns.OptionsView.ShowAutoFilterRow = true;
            this.gvColumns.OptionsView.ShowGroupPanel = false;
            this.gvColumns.OptionsView.ShowViewCaption = true;
            this.gvColumns.PreviewIndent = 0;
            this.gvColumns.RowHeight = 0;
            this.gvColumns.ViewCaption = "Manage Columns";
            this.gvColumns.ViewCaptionHeight = 0;
            this.gvColumns.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvColumns_FocusedRowChanged);
            this.gvColumns.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gvColumns_CellValueChanged);
            // 
            // gcColName
            // 
            this.gcColName.Caption = "Name";
            this.gcColName.FieldName = "FieldName";
            this.gcColName.MinWidth = 10;
            this.gcColName.Name = "gcColName";
            this.gcColName.Visible = true;
            this.gcColName.VisibleIndex = 0;
            this.gcColName.Width = 37;
            // 
            // gcDisplayFormat
            // 
            this.gcDisplayFormat.Caption = "Format";
            this.gcDisplayFormat.FieldName = "DisplayFormat";
            this.gcDisplayFormat.MinWidth = 10;
            this.gcDisplayFormat.Name = "gcDisplayFormat";
            this.gcDisplayFormat.Visible = true;
            this.gcDisplayFormat.VisibleIndex = 1;
            this.gcDisplayFormat.Width = 37;
            // 
            // gcVisible
            // 
            this.gcVisible.AppearanceHeader.Options.UseTextOptions = true;
            this.gcVisible.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gcVisible.Caption = "Visible";
            this.gcVisible.FieldName = "Visible";
            this.gcVisible.MinWidth = 10;
            this.gcVisible.Name = "gcVisible";
            this.gcVisible.Visible = true;
            this.gcVisible.VisibleIndex = 2;
            this.gcVisible.Width = 37;
            // 
            // gcVisibleIndex
            // 
            this.gcVisibleIndex.AppearanceHeader.Options.UseTextOptions = true;
            this.gcVisibleIndex.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gcVisibleIndex.Caption = "Visible Index";
            this.gcVisibleIndex.FieldName = "VisibleIndex";
            this.gcVisibleIndex.MinWidth = 10;
            this.gcVisibleIndex.Name = "gcVisibleIndex";
            this.gcVisibleIndex.Visible = true;
            this.gcVisibleIndex.VisibleIndex = 3;
            this.gcVisibleIndex.Width = 37;
            // 
            // gcReadOnly
            // 
            this.gcReadOnly.AppearanceHeader.Options.UseTextOptions = true;
            this.gcReadOnly.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
            this.gcReadOnly.Caption = "ReadOnly";
            this.gcReadOnly.FieldName = "ReadOnly";
            this.gcReadOnly.MinWidth = 10;
            this.gcReadOnly.Name = "gcReadOnly";
            this.gcReadOnly.Visible = true;
            this.gcReadOnly.VisibleIndex = 4;
            this.gcReadOnly.Width = 37;
            // 
            // splshMain
            // 
            this.splshMain.ClosingDelay = 500;
            // 
            // ucGrid
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.flyColumns);
            this.Controls.Add(this.gdMain);
            this.Name = "ucGrid";
            this.Size = new System.Drawing.Size(755, 428);
            this.Resize += new System.EventHandler(this.ucGrid_Resize);
            ctxMnuLayerData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gdMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.flyColumns)).EndInit();
            this.flyColumns.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.flyoutPanelControl1)).EndInit();
            this.flyoutPanelControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gdColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvColumns)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.ToolStripMenuItem zoomSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem panSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unselectAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copySelectedDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem propertiesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator tsSep1;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem selectInGraphicsToolstripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unSelectInGraphicsToolstripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copySelectedAsHTML;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        private DevExpress.XtraGrid.GridControl gdMain;
        private System.Windows.Forms.ToolStripMenuItem zoomHighlightToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem PrintPreview;
        private System.Windows.Forms.ToolStripMenuItem ExportToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem microsoftExcelxlsxToolStripMenuItem;
        private DevExpress.Utils.FlyoutPanel flyColumns;
        private DevExpress.Utils.FlyoutPanelControl flyoutPanelControl1;
        private DevExpress.XtraGrid.GridControl gdColumns;
        private DevExpress.XtraGrid.Views.Grid.GridView gvColumns;
        private DevExpress.XtraGrid.Columns.GridColumn gcColName;
        private DevExpress.XtraGrid.Columns.GridColumn gcDisplayFormat;
        private DevExpress.XtraGrid.Columns.GridColumn gcVisible;
        private DevExpress.XtraGrid.Columns.GridColumn gcVisibleIndex;
        private DevExpress.XtraGrid.Columns.GridColumn gcReadOnly;
        private DevExpress.XtraSplashScreen.SplashScreenManager splshMain;
        private DevExpress.XtraGrid.Views.Grid.GridView gvMain;
    }
}
