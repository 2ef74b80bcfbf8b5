/*
 * Builds the layer tree's columns, its cell editors and three context menus, and hooks their
 * events to handlers.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class ucLayerSet : UserControl
    {

        /// <summary>
        /// Every control is created first and then set up between BeginInit and EndInit, so that
        /// all its settings take effect together.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.tlMain = new DevExpress.XtraTreeList.TreeList();
            this.tlcItem = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcDescription = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcLabelColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repCbColumns = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tlcDefaultColour = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repColourEdit = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.tlcColourColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcImageColumn = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcSelectedColour = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcTransparency = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repTransparency = new DevExpress.XtraEditors.Repository.RepositoryItemZoomTrackBar();
            this.tlcLoader = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcError = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcLoadTime = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcTheme = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repCbTheme = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tlcEditable = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.repCheckEdit = new DevExpress.XtraEditors.Repository.RepositoryItemCheckEdit();
            this.tlcProjection = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcMaxScale = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcMinScale = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcDirty = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcDataDirty = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcSelected = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcTotalCount = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcIsGraphics = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcVisible = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcPublish = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcPublishSettingsReadonly = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcPublishDataReadonly = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcReadonly = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.tlcDataReadonly = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            this.ctxDefault = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsProperties = new System.Windows.Forms.ToolStripMenuItem();
            this.viewDataToolstripMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.tsIsolate = new System.Windows.Forms.ToolStripMenuItem();
            this.tsZoomFit = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.tsRemove = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.tsSave = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSaveLayer = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSaveLayerAs = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.tsSaveLayerData = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSaveLayerDataTo = new System.Windows.Forms.ToolStripMenuItem();
            this.saveLayerDataAsFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.saveLayerDataToDatabaseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.tsSaveAsImage = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSep1 = new System.Windows.Forms.ToolStripSeparator();
            this.selectToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAddToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectRemoveToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectSetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.flipToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.byLocationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSep3 = new System.Windows.Forms.ToolStripSeparator();
            this.tsThemes = new System.Windows.Forms.ToolStripMenuItem();
            this.tsTextLabels = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuBookmarks = new System.Windows.Forms.ToolStripMenuItem();
            this.manageBookMarksToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripCopyLayer = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCopyLayerData = new System.Windows.Forms.ToolStripMenuItem();
            this.tsCopyThemes = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripPasteLayer = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.advancedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setAsAutoloadingBackgroundLayerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsUseCurrent = new System.Windows.Forms.ToolStripMenuItem();
            this.tsClear = new System.Windows.Forms.ToolStripMenuItem();
            this.copyItemsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.makeInternalToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsHideNonDisplay = new System.Windows.Forms.ToolStripMenuItem();
            this.SetCurThemeAsDefaulttoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.imglSelect = new System.Windows.Forms.ImageList(this.components);
            this.imglState = new System.Windows.Forms.ImageList(this.components);
            this.ctxMultiSelect = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.checkAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.uncheckAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contractToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.propertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.reloadAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.removeAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ceTheme = new DevExpress.XtraEditors.ColorPickEdit();
            this.ctxThemeItem = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.tsZoomFitThemeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.tsRemoveThemeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.tsSelectionThemeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsAddSelectionThemeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsRemoveSelectionThemeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsSetSelectionThemeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsFlipSelectionThemeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator18 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripSeparator19 = new System.Windows.Forms.ToolStripSeparator();
            this.tsThemeThemeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator20 = new System.Windows.Forms.ToolStripSeparator();
            this.tsCopyDataThemeItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshThemeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.isolateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.allOnToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator15 = new System.Windows.Forms.ToolStripSeparator();
            this.sortAscendingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sortDescendingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.tlMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCbColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repColourEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repTransparency)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCbTheme)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCheckEdit)).BeginInit();
            this.ctxDefault.SuspendLayout();
            this.ctxMultiSelect.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ceTheme.Properties)).BeginInit();
            this.ctxThemeItem.SuspendLayout();
            this.SuspendLayout();
            // 
            // tlMain
            // 
            this.tlMain.AllowDrop = true;
            this.tlMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tlMain.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tlcItem,
            this.tlcDescription,
            this.tlcLabelColumn,
            this.tlcDefaultColour,
            this.tlcColourColumn,
            this.tlcImageColumn,
            this.tlcSelectedColour,
            this.tlcTransparency,
            this.tlcLoader,
            this.tlcError,
            this.tlcLoadTime,
            this.tlcTheme,
            this.tlcEditable,
            this.tlcProjection,
            this.tlcMaxScale,
            this.tlcMinScale,
            this.tlcDirty,
            this.tlcDataDirty,
            this.tlcSelected,
            this.tlcTotalCount,
            this.tlcIsGraphics,
            this.tlcVisible,
            this.tlcPublish,
            this.tlcPublishSettingsReadonly,
            this.tlcPublishDataReadonly,
            this.tlcReadonly,
            this.tlcDataReadonly});
            this.tlMain.ContextMenuStrip = this.ctxDefault;
            this.tlMain.Cursor = System.Windows.Forms.Cursors.Default;
            this.tlMain.HorzScrollStep = 5;
            this.tlMain.Location = new System.Drawing.Point(0, 0);
            this.tlMain.Margin = new System.Windows.Forms.Padding(2);
            this.tlMain.MinWidth = 29;
            this.tlMain.Name = "tlMain";
            this.tlMain.OptionsBehavior.AllowExpandOnDblClick = false;
            this.tlMain.OptionsBehavior.AutoNodeHeight = false;
            this.tlMain.OptionsBehavior.ResizeNodes = false;
            this.tlMain.OptionsDragAndDrop.DragNodesMode = DevExpress.XtraTreeList.DragNodesMode.Multiple;
            this.tlMain.OptionsFilter.FilterMode = DevExpress.XtraTreeList.FilterMode.Extended;
            this.tlMain.OptionsFind.AllowIncrementalSearch = true;
            this.tlMain.OptionsFind.ExpandNodesOnIncrementalSearch = true;
            this.tlMain.OptionsLayout.LayoutVersion = "1";
            this.tlMain.OptionsLayout.RemoveOldColumns = true;
            this.tlMain.OptionsLayout.StoreAllOptions = true;
            this.tlMain.OptionsLayout.StoreAppearance = true;
            this.tlMain.OptionsMenu.ShowConditionalFormattingItem = true;
            this.tlMain.OptionsMenu.ShowExpandCollapseItems = false;
            this.tlMain.OptionsMenu.ShowFooterItem = true;
            this.tlMain.OptionsSelection.MultiSelect = true;
            this.tlMain.OptionsView.AutoCalcPreviewLineCount = true;
            this.tlMain.OptionsView.BestFitNodes = DevExpress.XtraTreeList.TreeListBestFitNodes.VisibleNodes;
            this.tlMain.OptionsView.CheckBoxStyle = DevExpress.XtraTreeList.DefaultNodeCheckBoxStyle.Check;
            this.tlMain.OptionsView.ShowHorzLines = false;
            this.tlMain.OptionsView.ShowIndentAsRowStyle = true;
            this.tlMain.OptionsView.ShowIndicator = false;
            this.tlMain.OptionsView.ShowPreview = true;
            this.tlMain.OptionsView.ShowTreeLines = DevExpress.Utils.DefaultBoolean.True;
            this.tlMain.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repCbColumns,
            this.repColourEdit,
            this.repCbTheme,
            this.repCheckEdit,
            this.repTransparency});
            this.tlMain.SelectImageList = this.imglSelect;
            this.tlMain.Size = new System.Drawing.Size(671, 648);
            this.tlMain.StateImageList = this.imglState;
            this.tlMain.TabIndex = 0;
            this.tlMain.TreeLevelWidth = 22;
            this.tlMain.ShowTreeListMenu += new DevExpress.XtraTreeList.TreeListMenuEventHandler(this.tlMain_ShowTreeListMenu);
            this.tlMain.GetPreviewText += new DevExpress.XtraTreeList.GetPreviewTextEventHandler(this.tlMain_GetPreviewText);
            this.tlMain.NodeCellStyle += new DevExpress.XtraTreeList.GetCustomNodeCellStyleEventHandler(this.tlMain_NodeCellStyle);
            this.tlMain.BeforeDragNode += new DevExpress.XtraTreeList.BeforeDragNodeEventHandler(this.tlMain_BeforeDragNode);
            this.tlMain.AfterExpand += new DevExpress.XtraTreeList.NodeEventHandler(this.tlMain_AfterExpand);
            this.tlMain.AfterDragNode += new DevExpress.XtraTreeList.AfterDragNodeEventHandler(this.tlMain_AfterDragNode);
            this.tlMain.AfterCheckNode += new DevExpress.XtraTreeList.NodeEventHandler(this.tlMain_AfterCheckNode);
            this.tlMain.FocusedNodeChanged += new DevExpress.XtraTreeList.FocusedNodeChangedEventHandler(this.tlMain_FocusedNodeChanged);
            this.tlMain.SelectionChanged += new System.EventHandler(this.tlMain_SelectionChanged);
            this.tlMain.AfterDropNode += new DevExpress.XtraTreeList.AfterDropNodeEventHandler(this.tlMain_AfterDropNode);
            this.tlMain.ShowCustomizationForm += new System.EventHandler(this.tlMain_ShowCustomizationForm);
            this.tlMain.CustomDrawNodeImages += new DevExpress.XtraTreeList.CustomDrawNodeImagesEventHandler(this.tlMain_CustomDrawNodeImages);
            this.tlMain.PopupMenuShowing += new DevExpress.XtraTreeList.PopupMenuShowingEventHandler(this.tlMain_PopupMenuShowing);
            this.tlMain.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.tlMain_ShowingEditor);
            this.tlMain.NodesReloaded += new System.EventHandler(this.tlMain_NodesReloaded);
            this.tlMain.VirtualTreeGetChildNodes += new DevExpress.XtraTreeList.VirtualTreeGetChildNodesEventHandler(this.tlMain_VirtualTreeGetChildNodes);
            this.tlMain.VirtualTreeGetCellValue += new DevExpress.XtraTreeList.VirtualTreeGetCellValueEventHandler(this.tlMain_VirtualTreeGetCellValue);
            this.tlMain.VirtualTreeSetCellValue += new DevExpress.XtraTreeList.VirtualTreeSetCellValueEventHandler(this.tlMain_VirtualTreeSetCellValue);
            this.tlMain.DragDrop += new System.Windows.Forms.DragEventHandler(this.tlMain_DragDrop);
            this.tlMain.DragOver += new System.Windows.Forms.DragEventHandler(this.tlMain_DragOver);
            this.tlMain.GiveFeedback += new System.Windows.Forms.GiveFeedbackEventHandler(this.tlMain_GiveFeedback);
            this.tlMain.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.tlMain_MouseDoubleClick);
            this.tlMain.MouseDown += new System.Windows.Forms.MouseEventHandler(this.tlMain_MouseDown);
            // 
            // tlcItem
            // 
            this.tlcItem.Caption = "Item";
            this.tlcItem.FieldName = "Item";
            this.tlcItem.MinWidth = 29;
            this.tlcItem.Name = "tlcItem";
            this.tlcItem.OptionsColumn.AllowEdit = false;
            this.tlcItem.OptionsColumn.AllowMoveToCustomizationForm = false;
            this.tlcItem.OptionsColumn.AllowSort = false;
            this.tlcItem.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcItem.OptionsFilter.AllowAutoFilter = false;
            this.tlcItem.Width = 68;
            // 
            // tlcDescription
            // 
            this.tlcDescription.Caption = "Description";
            this.tlcDescription.CustomizationCaption = "Description";
            this.tlcDescription.FieldName = "Description";
            this.tlcDescription.MinWidth = 99;
            this.tlcDescription.Name = "tlcDescription";
            this.tlcDescription.OptionsColumn.AllowMove = false;
            this.tlcDescription.OptionsColumn.AllowSort = false;
            this.tlcDescription.OptionsColumn.ShowInCustomizationForm = false;
            this.tlcDescription.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.String;
            this.tlcDescription.Visible = true;
            this.tlcDescription.VisibleIndex = 0;
            this.tlcDescription.Width = 114;
            // 
            // tlcLabelColumn
            // 
            this.tlcLabelColumn.Caption = "Label Column";
            this.tlcLabelColumn.ColumnEdit = this.repCbColumns;
            this.tlcLabelColumn.CustomizationCaption = "Label Column";
            this.tlcLabelColumn.FieldName = "Label Column";
            this.tlcLabelColumn.MinWidth = 29;
            this.tlcLabelColumn.Name = "tlcLabelColumn";
            this.tlcLabelColumn.OptionsColumn.AllowSort = false;
            this.tlcLabelColumn.Width = 68;
            // 
            // repCbColumns
            // 
            this.repCbColumns.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.repCbColumns.AutoHeight = false;
            this.repCbColumns.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repCbColumns.DropDownRows = 30;
            this.repCbColumns.Name = "repCbColumns";
            this.repCbColumns.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repCbColumns.EditValueChanged += new System.EventHandler(this.repCbColumns_EditValueChanged);
            // 
            // tlcDefaultColour
            // 
            this.tlcDefaultColour.Caption = "Default Colour";
            this.tlcDefaultColour.ColumnEdit = this.repColourEdit;
            this.tlcDefaultColour.FieldName = "Default Colour";
            this.tlcDefaultColour.MinWidth = 29;
            this.tlcDefaultColour.Name = "tlcDefaultColour";
            this.tlcDefaultColour.OptionsColumn.AllowSort = false;
            this.tlcDefaultColour.Width = 68;
            // 
            // repColourEdit
            // 
            this.repColourEdit.AutoHeight = false;
            this.repColourEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repColourEdit.Name = "repColourEdit";
            // 
            // tlcColourColumn
            // 
            this.tlcColourColumn.Caption = "Colour Column";
            this.tlcColourColumn.ColumnEdit = this.repCbColumns;
            this.tlcColourColumn.CustomizationCaption = "Colour Column";
            this.tlcColourColumn.FieldName = "Colour Column";
            this.tlcColourColumn.MinWidth = 29;
            this.tlcColourColumn.Name = "tlcColourColumn";
            this.tlcColourColumn.OptionsColumn.AllowSort = false;
            this.tlcColourColumn.Width = 68;
            // 
            // tlcImageColumn
            // 
            this.tlcImageColumn.Caption = "Image Column";
            this.tlcImageColumn.ColumnEdit = this.repCbColumns;
            this.tlcImageColumn.CustomizationCaption = "Image Column";
            this.tlcImageColumn.FieldName = "Image Column";
            this.tlcImageColumn.MinWidth = 29;
            this.tlcImageColumn.Name = "tlcImageColumn";
            this.tlcImageColumn.OptionsColumn.AllowSort = false;
            this.tlcImageColumn.Width = 68;
            // 
            // tlcSelectedColour
            // 
            this.tlcSelectedColour.Caption = "Selected Colour";
            this.tlcSelectedColour.ColumnEdit = this.repColourEdit;
            this.tlcSelectedColour.FieldName = "Selected Colour";
            this.tlcSelectedColour.MinWidth = 29;
            this.tlcSelectedColour.Name = "tlcSelectedColour";
            this.tlcSelectedColour.OptionsColumn.AllowSort = false;
            this.tlcSelectedColour.OptionsFilter.AllowAutoFilter = false;
            this.tlcSelectedColour.Width = 68;
            // 
            // tlcTransparency
            // 
            this.tlcTransparency.Caption = "Transparency";
            this.tlcTransparency.ColumnEdit = this.repTransparency;
            this.tlcTransparency.FieldName = "Transparency";
            this.tlcTransparency.MinWidth = 29;
            this.tlcTransparency.Name = "tlcTransparency";
            this.tlcTransparency.OptionsColumn.AllowSort = false;
            this.tlcTransparency.OptionsFilter.AllowAutoFilter = false;
            this.tlcTransparency.Width = 68;
            // 
            // repTransparency
            // 
            this.repTransparency.Middle = 5;
            this.repTransparency.Name = "repTransparency";
            this.repTransparency.EditValueChanged += new System.EventHandler(this.repTransparency_EditValueChanged);
            // 
            // tlcLoader
            // 
            this.tlcLoader.Caption = "Loader";
            this.tlcLoader.CustomizationCaption = "Loader";
            this.tlcLoader.FieldName = "Loader";
            this.tlcLoader.MinWidth = 29;
            this.tlcLoader.Name = "tlcLoader";
            this.tlcLoader.OptionsColumn.AllowEdit = false;
            this.tlcLoader.OptionsColumn.AllowSort = false;
            this.tlcLoader.Width = 68;
            // 
            // tlcError
            // 
            this.tlcError.Caption = "Error";
            this.tlcError.CustomizationCaption = "Error";
            this.tlcError.FieldName = "Error";
            this.tlcError.MinWidth = 29;
            this.tlcError.Name = "tlcError";
            this.tlcError.OptionsColumn.AllowEdit = false;
            this.tlcError.OptionsColumn.AllowSort = false;
            this.tlcError.Width = 68;
            // 
            // tlcLoadTime
            // 
            this.tlcLoadTime.Caption = "Load Time";
            this.tlcLoadTime.CustomizationCaption = "Load Time";
            this.tlcLoadTime.FieldName = "Load Time";
            this.tlcLoadTime.MinWidth = 29;
            this.tlcLoadTime.Name = "tlcLoadTime";
            this.tlcLoadTime.OptionsColumn.AllowEdit = false;
            this.tlcLoadTime.OptionsColumn.AllowSort = false;
            this.tlcLoadTime.Width = 68;
            // 
            // tlcTheme
            // 
            this.tlcTheme.Caption = "Theme";
            this.tlcTheme.ColumnEdit = this.repCbTheme;
            this.tlcTheme.CustomizationCaption = "Theme";
            this.tlcTheme.FieldName = "Theme";
            this.tlcTheme.MinWidth = 29;
            this.tlcTheme.Name = "tlcTheme";
            this.tlcTheme.OptionsColumn.AllowSort = false;
            this.tlcTheme.Width = 68;
            // 
            // repCbTheme
            // 
            this.repCbTheme.AutoHeight = false;
            this.repCbTheme.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repCbTheme.DropDownRows = 30;
            this.repCbTheme.Name = "repCbTheme";
            this.repCbTheme.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            this.repCbTheme.EditValueChanged += new System.EventHandler(this.repCbTheme_EditValueChanged);
            // 
            // tlcEditable
            // 
            this.tlcEditable.Caption = "Editable";
            this.tlcEditable.ColumnEdit = this.repCheckEdit;
            this.tlcEditable.FieldName = "Editable";
            this.tlcEditable.MinWidth = 29;
            this.tlcEditable.Name = "tlcEditable";
            this.tlcEditable.OptionsColumn.AllowSort = false;
            this.tlcEditable.Width = 68;
            // 
            // repCheckEdit
            // 
            this.repCheckEdit.AutoHeight = false;
            this.repCheckEdit.Caption = "Check";
            this.repCheckEdit.Name = "repCheckEdit";
            // 
            // tlcProjection
            // 
            this.tlcProjection.Caption = "Projection";
            this.tlcProjection.FieldName = "Projection";
            this.tlcProjection.MinWidth = 29;
            this.tlcProjection.Name = "tlcProjection";
            this.tlcProjection.OptionsColumn.AllowEdit = false;
            this.tlcProjection.OptionsColumn.AllowSort = false;
            this.tlcProjection.Width = 68;
            // 
            // tlcMaxScale
            // 
            this.tlcMaxScale.Caption = "Maximum Scale";
            this.tlcMaxScale.FieldName = "Maximum Scale";
            this.tlcMaxScale.Format.FormatString = "0.";
            this.tlcMaxScale.Format.FormatType = DevExpress.Utils.FormatType.Custom;
            this.tlcMaxScale.MinWidth = 29;
            this.tlcMaxScale.Name = "tlcMaxScale";
            this.tlcMaxScale.OptionsColumn.AllowSort = false;
            this.tlcMaxScale.Width = 68;
            // 
            // tlcMinScale
            // 
            this.tlcMinScale.Caption = "Minimum Scale";
            this.tlcMinScale.FieldName = "Minimum Scale";
            this.tlcMinScale.Format.FormatString = "0.";
            this.tlcMinScale.Format.FormatType = DevExpress.Utils.FormatType.Custom;
            this.tlcMinScale.MinWidth = 29;
            this.tlcMinScale.Name = "tlcMinScale";
            this.tlcMinScale.OptionsColumn.AllowSort = false;
            this.tlcMinScale.Width = 68;
            // 
            // tlcDirty
            // 
            this.tlcDirty.Caption = "Settings Changed";
            this.tlcDirty.FieldName = "Dirty";
            this.tlcDirty.MinWidth = 29;
            this.tlcDirty.Name = "tlcDirty";
            this.tlcDirty.OptionsColumn.AllowSort = false;
            this.tlcDirty.OptionsColumn.ReadOnly = true;
            this.tlcDirty.OptionsFilter.AllowAutoFilter = false;
            this.tlcDirty.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
            this.tlcDirty.Width = 68;
            // 
            // tlcDataDirty
            // 
            this.tlcDataDirty.Caption = "Data Changed";
            this.tlcDataDirty.FieldName = "DataDirty";
            this.tlcDataDirty.MinWidth = 29;
            this.tlcDataDirty.Name = "tlcDataDirty";
            this.tlcDataDirty.OptionsColumn.AllowSort = false;
            this.tlcDataDirty.OptionsColumn.ReadOnly = true;
            this.tlcDataDirty.OptionsFilter.AllowAutoFilter = false;
            this.tlcDataDirty.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
            this.tlcDataDirty.Width = 68;
            // 
            // tlcSelected
            // 
            this.tlcSelected.AllNodesSummary = true;
            this.tlcSelected.AppearanceCell.Options.UseTextOptions = true;
            this.tlcSelected.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.tlcSelected.Caption = "Sel.";
            this.tlcSelected.FieldName = "Selected";
            this.tlcSelected.MinWidth = 29;
            this.tlcSelected.Name = "tlcSelected";
            this.tlcSelected.OptionsColumn.ReadOnly = true;
            this.tlcSelected.SummaryFooter = DevExpress.XtraTreeList.SummaryItemType.Count;
            this.tlcSelected.ToolTip = "Number of selected items in layer";
            this.tlcSelected.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
            this.tlcSelected.Width = 68;
            // 
            // tlcTotalCount
            // 
            this.tlcTotalCount.AppearanceCell.Options.UseTextOptions = true;
            this.tlcTotalCount.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.tlcTotalCount.AppearanceHeader.Options.UseTextOptions = true;
            this.tlcTotalCount.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.tlcTotalCount.Caption = "Total";
            this.tlcTotalCount.FieldName = "Total";
            this.tlcTotalCount.MinWidth = 29;
            this.tlcTotalCount.Name = "tlcTotalCount";
            this.tlcTotalCount.OptionsColumn.ReadOnly = true;
            this.tlcTotalCount.ToolTip = "Total number of items in layer";
            this.tlcTotalCount.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
            this.tlcTotalCount.Width = 68;
            // 
            // tlcIsGraphics
            // 
            this.tlcIsGraphics.Caption = "IsGraphical";
            this.tlcIsGraphics.ColumnEdit = this.repCheckEdit;
            this.tlcIsGraphics.FieldName = "IsGraphical";
            this.tlcIsGraphics.MinWidth = 29;
            this.tlcIsGraphics.Name = "tlcIsGraphics";
            this.tlcIsGraphics.OptionsColumn.AllowSort = false;
            this.tlcIsGraphics.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
            this.tlcIsGraphics.Width = 68;
            // 
            // tlcVisible
            // 
            this.tlcVisible.AppearanceCell.Options.UseTextOptions = true;
            this.tlcVisible.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.tlcVisible.AppearanceHeader.Options.UseTextOptions = true;
            this.tlcVisible.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.tlcVisible.Caption = "Visible Items";
            this.tlcVisible.FieldName = "Visible";
            this.tlcVisible.MinWidth = 29;
            this.tlcVisible.Name = "tlcVisible";
            this.tlcVisible.OptionsColumn.ReadOnly = true;
            this.tlcVisible.ToolTip = "Number of items Visible";
            this.tlcVisible.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Integer;
            this.tlcVisible.Width = 68;
            // 
            // tlcPublish
            // 
            this.tlcPublish.Caption = "Publish";
            this.tlcPublish.FieldName = "Publish";
            this.tlcPublish.MinWidth = 37;
            this.tlcPublish.Name = "tlcPublish";
            this.tlcPublish.ToolTip = "Publish this layer to Geoscope";
            this.tlcPublish.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
            this.tlcPublish.Width = 137;
            // 
            // tlcPublishSettingsReadonly
            // 
            this.tlcPublishSettingsReadonly.Caption = "Publish Readonly";
            this.tlcPublishSettingsReadonly.FieldName = "PublishSettingsReadonly";
            this.tlcPublishSettingsReadonly.MinWidth = 37;
            this.tlcPublishSettingsReadonly.Name = "tlcPublishSettingsReadonly";
            this.tlcPublishSettingsReadonly.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
            this.tlcPublishSettingsReadonly.Width = 137;
            // 
            // tlcPublishDataReadonly
            // 
            this.tlcPublishDataReadonly.Caption = "Publish Data Readonly";
            this.tlcPublishDataReadonly.FieldName = "Publish Data Readonly";
            this.tlcPublishDataReadonly.MinWidth = 37;
            this.tlcPublishDataReadonly.Name = "tlcPublishDataReadonly";
            this.tlcPublishDataReadonly.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
            this.tlcPublishDataReadonly.Width = 137;
            // 
            // tlcReadonly
            // 
            this.tlcReadonly.Caption = "Read Only";
            this.tlcReadonly.FieldName = "IsReadOnly";
            this.tlcReadonly.MinWidth = 37;
            this.tlcReadonly.Name = "tlcReadonly";
            this.tlcReadonly.ToolTip = "Are the settings readonly for this layer";
            this.tlcReadonly.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
            this.tlcReadonly.Width = 137;
            // 
            // tlcDataReadonly
            // 
            this.tlcDataReadonly.Caption = "Data Readonly";
            this.tlcDataReadonly.FieldName = "IsDataReadOnly";
            this.tlcDataReadonly.MinWidth = 37;
            this.tlcDataReadonly.Name = "tlcDataReadonly";
            this.tlcDataReadonly.ToolTip = "Is the data for this layer readonly";
            this.tlcDataReadonly.UnboundType = DevExpress.XtraTreeList.Data.UnboundColumnType.Boolean;
            this.tlcDataReadonly.Width = 137;
            // 
            // ctxDefault
            // 
            this.ctxDefault.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.ctxDefault.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsProperties,
            this.viewDataToolstripMenu,
            this.toolStripSeparator10,
            this.tsIsolate,
            this.tsZoomFit,
            this.toolStripSeparator6,
            this.tsRemove,
            this.toolStripSeparator9,
            this.tsSave,
            this.tsSep1,
            this.selectToolStripMenuItem,
            this.tsSep3,
            this.tsThemes,
            this.tsTextLabels,
            this.toolStripMenuBookmarks,
            this.toolStripSeparator2,
            this.toolStripMenuItem2,
            this.toolStripPasteLayer,
            this.toolStripSeparator4,
            this.toolStripSeparator8,
            this.advancedToolStripMenuItem});
            this.ctxDefault.Name = "ctxDefault";
            this.ctxDefault.Size = new System.Drawing.Size(235, 676);
            this.ctxDefault.Opening += new System.ComponentModel.CancelEventHandler(this.ctxDefault_Opening);
            // 
            // tsProperties
            // 
            this.tsProperties.Font = new System.Drawing.Font("Segoe UI", 9F, System.Drawing.FontStyle.Bold);
            this.tsProperties.Image = global::BrireLix.Spatial.Controls.Properties.Resources.LayerProperties;
            this.tsProperties.Name = "tsProperties";
            this.tsProperties.Size = new System.Drawing.Size(234, 48);
            this.tsProperties.Tag = "Lite";
            this.tsProperties.Text = "Properties";
            this.tsProperties.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click);
            // 
            // viewDataToolstripMenu
            // 
            this.viewDataToolstripMenu.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Data;
            this.viewDataToolstripMenu.Name = "viewDataToolstripMenu";
            this.viewDataToolstripMenu.Size = new System.Drawing.Size(234, 48);
            this.viewDataToolstripMenu.Tag = "Lite";
            this.viewDataToolstripMenu.Text = "View Data...";
            this.viewDataToolstripMenu.Click += new System.EventHandler(this.viewDataToolstripMenu_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            this.toolStripSeparator10.Size = new System.Drawing.Size(231, 6);
            // 
            // tsIsolate
            // 
            this.tsIsolate.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SolidRedDataBar_16x16;
            this.tsIsolate.Name = "tsIsolate";
            this.tsIsolate.Size = new System.Drawing.Size(234, 48);
            this.tsIsolate.Text = "Isolate";
            this.tsIsolate.Click += new System.EventHandler(this.tsIsolate_Click);
            // 
            // tsZoomFit
            // 
            this.tsZoomFit.Image = global::BrireLix.Spatial.Controls.Properties.Resources.ZoomFit;
            this.tsZoomFit.Name = "tsZoomFit";
            this.tsZoomFit.Size = new System.Drawing.Size(234, 48);
            this.tsZoomFit.Tag = "Lite";
            this.tsZoomFit.Text = "Zoom fit";
            this.tsZoomFit.Click += new System.EventHandler(this.zoomtoFit_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            this.toolStripSeparator6.Size = new System.Drawing.Size(231, 6);
            // 
            // tsRemove
            // 
            this.tsRemove.Image = global::BrireLix.Spatial.Controls.Properties.Resources.RemoveLayer;
            this.tsRemove.Name = "tsRemove";
            this.tsRemove.Size = new System.Drawing.Size(234, 48);
            this.tsRemove.Tag = "Lite";
            this.tsRemove.Text = "Remove layer";
            this.tsRemove.Click += new System.EventHandler(this.removeLayerToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            this.toolStripSeparator9.Size = new System.Drawing.Size(231, 6);
            // 
            // tsSave
            // 
            this.tsSave.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsSaveLayer,
            this.tsSaveLayerAs,
            this.toolStripSeparator11,
            this.tsSaveLayerData,
            this.tsSaveLayerDataTo,
            this.toolStripSeparator12,
            this.tsSaveAsImage});
            this.tsSave.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Save;
            this.tsSave.Name = "tsSave";
            this.tsSave.Size = new System.Drawing.Size(234, 48);
            this.tsSave.Tag = "Lite";
            this.tsSave.Text = "Save";
            //
            // tsSaveLayer
            //
            this.tsSaveLayer.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SaveLayerProperties;
            this.tsSaveLayer.Name = "tsSaveLayer";
            this.tsSaveLayer.Size = new System.Drawing.Size(353, 40);
            this.tsSaveLayer.Tag = "Lite";
            this.tsSaveLayer.Text = "Save Layer properties";
            this.tsSaveLayer.Click += new System.EventHandler(this.saveLayerFileToolStripMenuItem_Click);
            //
            // tsSaveLayerAs
            //
            this.tsSaveLayerAs.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SaveLayerPropertiesTo;
            this.tsSaveLayerAs.Name = "tsSaveLayerAs";
            this.tsSaveLayerAs.Size = new System.Drawing.Size(353, 40);
            this.tsSaveLayerAs.Tag = "Lite";
            this.tsSaveLayerAs.Text = "Save Layer properties to";
            this.tsSaveLayerAs.Click += new System.EventHandler(this.saveLayerFileAsToolStripMenuItem_Click);
            //
            // toolStripSeparator11
            //
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            this.toolStripSeparator11.Size = new System.Drawing.Size(350, 6);
            //
            // tsSaveLayerData
            //
            this.tsSaveLayerData.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SaveLayerData;
            this.tsSaveLayerData.Name = "tsSaveLayerData";
            this.tsSaveLayerData.Size = new System.Drawing.Size(353, 40);
            this.tsSaveLayerData.Text = "Save layer data";
            this.tsSaveLayerData.Click += new System.EventHandler(this.tsSaveLayerData_Click);
            //
            // tsSaveLayerDataTo
            //
            this.tsSaveLayerDataTo.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.saveLayerDataAsFileToolStripMenuItem,
            this.saveLayerDataToDatabaseToolStripMenuItem});
            this.tsSaveLayerDataTo.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SaveLayerDataTo;
            this.tsSaveLayerDataTo.Name = "tsSaveLayerDataTo";
            this.tsSaveLayerDataTo.Size = new System.Drawing.Size(353, 40);
            this.tsSaveLayerDataTo.Text = "Save layer data to";
            //
            // saveLayerDataAsFileToolStripMenuItem
            //
            this.saveLayerDataAsFileToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.FileOpen;
            this.saveLayerDataAsFileToolStripMenuItem.Name = "saveLayerDataAsFileToolStripMenuItem";
            this.saveLayerDataAsFileToolStripMenuItem.Size = new System.Drawing.Size(233, 40);
            this.saveLayerDataAsFileToolStripMenuItem.Text = "File...";
            this.saveLayerDataAsFileToolStripMenuItem.Click += new System.EventHandler(this.tsSaveLayerDataToFile_Click);
            //
            // saveLayerDataToDatabaseToolStripMenuItem
            //
            this.saveLayerDataToDatabaseToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Database;
            this.saveLayerDataToDatabaseToolStripMenuItem.Name = "saveLayerDataToDatabaseToolStripMenuItem";
            this.saveLayerDataToDatabaseToolStripMenuItem.Size = new System.Drawing.Size(233, 40);
            this.saveLayerDataToDatabaseToolStripMenuItem.Text = "Database...";
            this.saveLayerDataToDatabaseToolStripMenuItem.Click += new System.EventHandler(this.saveLayerDataToDatabaseToolStripMenuItem_Click);
            //
            // toolStripSeparator12
            //
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            this.toolStripSeparator12.Size = new System.Drawing.Size(350, 6);
            // 
            // tsSaveAsImage
            // 
            this.tsSaveAsImage.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SaveAsImage;
            this.tsSaveAsImage.Name = "tsSaveAsImage";
            this.tsSaveAsImage.Size = new System.Drawing.Size(353, 40);
            this.tsSaveAsImage.Tag = "Lite";
            this.tsSaveAsImage.Text = "Save as Image";
            this.tsSaveAsImage.Click += new System.EventHandler(this.tsSaveLayerDataToImage_Click);
            // 
            // tsSep1
            // 
            this.tsSep1.Name = "tsSep1";
            this.tsSep1.Size = new System.Drawing.Size(231, 6);
            // 
            // selectToolStripMenuItem
            // 
            this.selectToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAddToolStripMenuItem,
            this.selectRemoveToolStripMenuItem,
            this.selectSetToolStripMenuItem,
            this.flipToolStripMenuItem,
            this.toolStripSeparator5,
            this.byLocationToolStripMenuItem});
            this.selectToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Selection;
            this.selectToolStripMenuItem.Name = "selectToolStripMenuItem";
            this.selectToolStripMenuItem.Size = new System.Drawing.Size(234, 48);
            this.selectToolStripMenuItem.Tag = "Lite";
            this.selectToolStripMenuItem.Text = "Selection";
            // 
            // selectAddToolStripMenuItem
            // 
            this.selectAddToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SelectAddLayer;
            this.selectAddToolStripMenuItem.Name = "selectAddToolStripMenuItem";
            this.selectAddToolStripMenuItem.Size = new System.Drawing.Size(255, 40);
            this.selectAddToolStripMenuItem.Tag = "Lite";
            this.selectAddToolStripMenuItem.Text = "Add layer";
            this.selectAddToolStripMenuItem.Click += new System.EventHandler(this.selectAddToolStripMenuItem_Click);
            // 
            // selectRemoveToolStripMenuItem
            // 
            this.selectRemoveToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SelectRemoveLayer;
            this.selectRemoveToolStripMenuItem.Name = "selectRemoveToolStripMenuItem";
            this.selectRemoveToolStripMenuItem.Size = new System.Drawing.Size(255, 40);
            this.selectRemoveToolStripMenuItem.Tag = "Lite";
            this.selectRemoveToolStripMenuItem.Text = "Remove layer";
            this.selectRemoveToolStripMenuItem.Click += new System.EventHandler(this.selectRemoveToolStripMenuItem_Click);
            // 
            // selectSetToolStripMenuItem
            // 
            this.selectSetToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SelectSetToLayer;
            this.selectSetToolStripMenuItem.Name = "selectSetToolStripMenuItem";
            this.selectSetToolStripMenuItem.Size = new System.Drawing.Size(255, 40);
            this.selectSetToolStripMenuItem.Tag = "Lite";
            this.selectSetToolStripMenuItem.Text = "Set to layer";
            this.selectSetToolStripMenuItem.Click += new System.EventHandler(this.selectSetToolStripMenuItem_Click);
            // 
            // flipToolStripMenuItem
            // 
            this.flipToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.FlipInLayer;
            this.flipToolStripMenuItem.Name = "flipToolStripMenuItem";
            this.flipToolStripMenuItem.Size = new System.Drawing.Size(255, 40);
            this.flipToolStripMenuItem.Tag = "Lite";
            this.flipToolStripMenuItem.Text = "Flip in layer";
            this.flipToolStripMenuItem.Click += new System.EventHandler(this.flipToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            this.toolStripSeparator5.Size = new System.Drawing.Size(252, 6);
            // 
            // byLocationToolStripMenuItem
            // 
            this.byLocationToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SelectByLocation;
            this.byLocationToolStripMenuItem.Name = "byLocationToolStripMenuItem";
            this.byLocationToolStripMenuItem.Size = new System.Drawing.Size(255, 40);
            this.byLocationToolStripMenuItem.Text = "By Location...";
            this.byLocationToolStripMenuItem.Click += new System.EventHandler(this.byLocationToolStripMenuItem_Click);
            // 
            // tsSep3
            // 
            this.tsSep3.Name = "tsSep3";
            this.tsSep3.Size = new System.Drawing.Size(231, 6);
            // 
            // tsThemes
            // 
            this.tsThemes.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Theme;
            this.tsThemes.Name = "tsThemes";
            this.tsThemes.Size = new System.Drawing.Size(234, 48);
            this.tsThemes.Tag = "Lite";
            this.tsThemes.Text = "Theme";
            this.tsThemes.DropDownOpening += new System.EventHandler(this.tsThemes_DropDownOpening);
            // 
            // tsTextLabels
            // 
            this.tsTextLabels.Image = global::BrireLix.Spatial.Controls.Properties.Resources.TextLabels;
            this.tsTextLabels.Name = "tsTextLabels";
            this.tsTextLabels.Size = new System.Drawing.Size(234, 48);
            this.tsTextLabels.Tag = "Lite";
            this.tsTextLabels.Text = "Text Labels";
            this.tsTextLabels.DropDownOpening += new System.EventHandler(this.tsTextLabels_DropDownOpening);
            // 
            // toolStripMenuBookmarks
            // 
            this.toolStripMenuBookmarks.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.manageBookMarksToolStripMenuItem});
            this.toolStripMenuBookmarks.Image = global::BrireLix.Spatial.Controls.Properties.Resources.bm;
            this.toolStripMenuBookmarks.Name = "toolStripMenuBookmarks";
            this.toolStripMenuBookmarks.Size = new System.Drawing.Size(234, 48);
            this.toolStripMenuBookmarks.Tag = "Lite";
            this.toolStripMenuBookmarks.Text = "Bookmarks";
            this.toolStripMenuBookmarks.DropDownOpening += new System.EventHandler(this.toolStripMenuBookmarks_DropDownOpening);
            // 
            // manageBookMarksToolStripMenuItem
            // 
            this.manageBookMarksToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.LayerProperties;
            this.manageBookMarksToolStripMenuItem.Name = "manageBookMarksToolStripMenuItem";
            this.manageBookMarksToolStripMenuItem.Size = new System.Drawing.Size(207, 40);
            this.manageBookMarksToolStripMenuItem.Tag = "Lite";
            this.manageBookMarksToolStripMenuItem.Text = "Manage";
            this.manageBookMarksToolStripMenuItem.Click += new System.EventHandler(this.manageBookMarksToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(231, 6);
            // 
            // toolStripMenuItem2
            //
            this.toolStripMenuItem2.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripCopyLayer,
            this.tsCopyLayerData,
            this.tsCopyThemes});
            this.toolStripMenuItem2.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Copy_16x16;
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            this.toolStripMenuItem2.Size = new System.Drawing.Size(234, 48);
            this.toolStripMenuItem2.Text = "Copy";
            //
            // toolStripCopyLayer
            //
            this.toolStripCopyLayer.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Copy_16x16;
            this.toolStripCopyLayer.Name = "toolStripCopyLayer";
            this.toolStripCopyLayer.Size = new System.Drawing.Size(203, 40);
            this.toolStripCopyLayer.Text = "Layer";
            this.toolStripCopyLayer.Click += new System.EventHandler(this.toolStripCopyLayer_Click);
            //
            // tsCopyLayerData
            //
            this.tsCopyLayerData.Image = global::BrireLix.Spatial.Controls.Properties.Resources.CopyLayerData;
            this.tsCopyLayerData.Name = "tsCopyLayerData";
            this.tsCopyLayerData.Size = new System.Drawing.Size(203, 40);
            this.tsCopyLayerData.Text = "Data";
            this.tsCopyLayerData.Click += new System.EventHandler(this.saveLayerDataToClip_Click);
            //
            // tsCopyThemes
            //
            this.tsCopyThemes.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Theme;
            this.tsCopyThemes.Name = "tsCopyThemes";
            this.tsCopyThemes.Size = new System.Drawing.Size(203, 40);
            this.tsCopyThemes.Text = "Themes";
            this.tsCopyThemes.Click += new System.EventHandler(this.tsCopyThemes_Click);
            // 
            // toolStripPasteLayer
            // 
            this.toolStripPasteLayer.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Paste_16x16;
            this.toolStripPasteLayer.Name = "toolStripPasteLayer";
            this.toolStripPasteLayer.Size = new System.Drawing.Size(234, 48);
            this.toolStripPasteLayer.Text = "Paste";
            this.toolStripPasteLayer.Click += new System.EventHandler(this.toolStripPasteLayer_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(231, 6);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            this.toolStripSeparator8.Size = new System.Drawing.Size(231, 6);
            // 
            // advancedToolStripMenuItem
            // 
            this.advancedToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setAsAutoloadingBackgroundLayerToolStripMenuItem, this.copyItemsToolStripMenuItem, this.makeInternalToolStripMenuItem, this.tsHideNonDisplay, this.SetCurThemeAsDefaulttoolStripMenuItem});
            this.advancedToolStripMenuItem.Name = "advancedToolStripMenuItem";
            this.advancedToolStripMenuItem.Size = new System.Drawing.Size(234, 48);
            this.advancedToolStripMenuItem.Tag = "Lite";
            this.advancedToolStripMenuItem.Text = "Advanced";
            // 
            // setAsAutoloadingBackgroundLayerToolStripMenuItem
            // 
            this.setAsAutoloadingBackgroundLayerToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsUseCurrent,
            this.tsClear});
            this.setAsAutoloadingBackgroundLayerToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.BackgroundLayer;
            this.setAsAutoloadingBackgroundLayerToolStripMenuItem.Name = "setAsAutoloadingBackgroundLayerToolStripMenuItem";
            this.setAsAutoloadingBackgroundLayerToolStripMenuItem.Size = new System.Drawing.Size(544, 40);
            this.setAsAutoloadingBackgroundLayerToolStripMenuItem.Tag = "Lite";
            this.setAsAutoloadingBackgroundLayerToolStripMenuItem.Text = "Background layer";
            // 
            // tsUseCurrent
            // 
            this.tsUseCurrent.Image = global::BrireLix.Spatial.Controls.Properties.Resources.UseCurrentBackground;
            this.tsUseCurrent.Name = "tsUseCurrent";
            this.tsUseCurrent.Size = new System.Drawing.Size(240, 40);
            this.tsUseCurrent.Tag = "Lite";
            this.tsUseCurrent.Text = "Use Current";
            this.tsUseCurrent.Click += new System.EventHandler(this.useCurrentToolStripMenuItem_Click);
            // 
            // tsClear
            // 
            this.tsClear.Image = global::BrireLix.Spatial.Controls.Properties.Resources.ClearBackgroundLayer;
            this.tsClear.Name = "tsClear";
            this.tsClear.Size = new System.Drawing.Size(240, 40);
            this.tsClear.Tag = "Lite";
            this.tsClear.Text = "Clear";
            this.tsClear.Click += new System.EventHandler(this.clearToolStripMenuItem_Click);
            // 
            // copyItemsToolStripMenuItem
            // 
            this.copyItemsToolStripMenuItem.Enabled = false;
            this.copyItemsToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.CopyListItems;
            this.copyItemsToolStripMenuItem.Name = "copyItemsToolStripMenuItem";
            this.copyItemsToolStripMenuItem.Size = new System.Drawing.Size(544, 40);
            this.copyItemsToolStripMenuItem.Text = "Copy List Items";
            this.copyItemsToolStripMenuItem.Click += new System.EventHandler(this.copyItemsToolStripMenuItem_Click);
            // 
            // makeInternalToolStripMenuItem
            // 
            this.makeInternalToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.MakeInternal;
            this.makeInternalToolStripMenuItem.Name = "makeInternalToolStripMenuItem";
            this.makeInternalToolStripMenuItem.Size = new System.Drawing.Size(544, 40);
            this.makeInternalToolStripMenuItem.Text = "Make Internal";
            this.makeInternalToolStripMenuItem.Click += new System.EventHandler(this.makeInternalToolStripMenuItem_Click);
            // 
            // tsHideNonDisplay
            // 
            this.tsHideNonDisplay.CheckOnClick = true;
            this.tsHideNonDisplay.Name = "tsHideNonDisplay";
            this.tsHideNonDisplay.Size = new System.Drawing.Size(544, 40);
            this.tsHideNonDisplay.Tag = "Lite";
            this.tsHideNonDisplay.Text = "Hide non display layers";
            this.tsHideNonDisplay.Click += new System.EventHandler(this.tsHideNonDisplay_Click);
            // 
            // SetCurThemeAsDefaulttoolStripMenuItem
            // 
            this.SetCurThemeAsDefaulttoolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.UseCurrentThemeAsDefaultForNewLayers;
            this.SetCurThemeAsDefaulttoolStripMenuItem.Name = "SetCurThemeAsDefaulttoolStripMenuItem";
            this.SetCurThemeAsDefaulttoolStripMenuItem.Size = new System.Drawing.Size(544, 40);
            this.SetCurThemeAsDefaulttoolStripMenuItem.Tag = "Lite";
            this.SetCurThemeAsDefaulttoolStripMenuItem.Text = "Use Current Theme as Default for new layers";
            this.SetCurThemeAsDefaulttoolStripMenuItem.Click += new System.EventHandler(this.useCurrentToolStripMenuItem_Click);
            // 
            // imglSelect
            // 
            this.imglSelect.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imglSelect.ImageSize = new System.Drawing.Size(16, 16);
            this.imglSelect.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // imglState
            // 
            this.imglState.ColorDepth = System.Windows.Forms.ColorDepth.Depth8Bit;
            this.imglState.ImageSize = new System.Drawing.Size(16, 16);
            this.imglState.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // ctxMultiSelect
            // 
            this.ctxMultiSelect.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.ctxMultiSelect.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkAllToolStripMenuItem,
            this.uncheckAllToolStripMenuItem,
            this.expandToolStripMenuItem,
            this.contractToolStripMenuItem,
            this.toolStripSeparator1,
            this.propertiesToolStripMenuItem,
            this.reloadAllToolStripMenuItem,
            this.toolStripSeparator3,
            this.removeAllToolStripMenuItem,
            this.zoomToolStripMenuItem});
            this.ctxMultiSelect.Name = "ctxMultiSelect";
            this.ctxMultiSelect.Size = new System.Drawing.Size(295, 438);
            // 
            // checkAllToolStripMenuItem
            // 
            this.checkAllToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.CheckAll;
            this.checkAllToolStripMenuItem.Name = "checkAllToolStripMenuItem";
            this.checkAllToolStripMenuItem.Size = new System.Drawing.Size(294, 48);
            this.checkAllToolStripMenuItem.Text = "Check All";
            this.checkAllToolStripMenuItem.Click += new System.EventHandler(this.checkAllToolStripMenuItem_Click);
            // 
            // uncheckAllToolStripMenuItem
            // 
            this.uncheckAllToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.UncheckAll;
            this.uncheckAllToolStripMenuItem.Name = "uncheckAllToolStripMenuItem";
            this.uncheckAllToolStripMenuItem.Size = new System.Drawing.Size(294, 48);
            this.uncheckAllToolStripMenuItem.Text = "Uncheck All";
            this.uncheckAllToolStripMenuItem.Click += new System.EventHandler(this.uncheckAllToolStripMenuItem_Click);
            // 
            // expandToolStripMenuItem
            // 
            this.expandToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Expand;
            this.expandToolStripMenuItem.Name = "expandToolStripMenuItem";
            this.expandToolStripMenuItem.Size = new System.Drawing.Size(294, 48);
            this.expandToolStripMenuItem.Text = "Expand";
            this.expandToolStripMenuItem.Click += new System.EventHandler(this.expandToolStripMenuItem_Click);
            // 
            // contractToolStripMenuItem
            // 
            this.contractToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Contract;
            this.contractToolStripMenuItem.Name = "contractToolStripMenuItem";
            this.contractToolStripMenuItem.Size = new System.Drawing.Size(294, 48);
            this.contractToolStripMenuItem.Text = "Contract";
            this.contractToolStripMenuItem.Click += new System.EventHandler(this.contractToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(291, 6);
            // 
            // propertiesToolStripMenuItem
            // 
            this.propertiesToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.LayerProperties1;
            this.propertiesToolStripMenuItem.Name = "propertiesToolStripMenuItem";
            this.propertiesToolStripMenuItem.Size = new System.Drawing.Size(294, 48);
            this.propertiesToolStripMenuItem.Text = "Properties";
            this.propertiesToolStripMenuItem.Click += new System.EventHandler(this.propertiesToolStripMenuItem_Click_1);
            // 
            // reloadAllToolStripMenuItem
            // 
            this.reloadAllToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.ReloadAll;
            this.reloadAllToolStripMenuItem.Name = "reloadAllToolStripMenuItem";
            this.reloadAllToolStripMenuItem.Size = new System.Drawing.Size(294, 48);
            this.reloadAllToolStripMenuItem.Text = "Reload All";
            this.reloadAllToolStripMenuItem.Click += new System.EventHandler(this.reloadAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(291, 6);
            // 
            // removeAllToolStripMenuItem
            // 
            this.removeAllToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.RemoveLayer1;
            this.removeAllToolStripMenuItem.Name = "removeAllToolStripMenuItem";
            this.removeAllToolStripMenuItem.Size = new System.Drawing.Size(294, 48);
            this.removeAllToolStripMenuItem.Text = "Remove All";
            this.removeAllToolStripMenuItem.Click += new System.EventHandler(this.removeAllToolStripMenuItem_Click);
            // 
            // ceTheme
            // 
            this.ceTheme.Anchor = System.Windows.Forms.AnchorStyles.None;
            this.ceTheme.EditValue = System.Drawing.Color.Empty;
            this.ceTheme.Location = new System.Drawing.Point(0, 0);
            this.ceTheme.Margin = new System.Windows.Forms.Padding(6);
            this.ceTheme.Name = "ceTheme";
            this.ceTheme.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.ceTheme.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ceTheme.Size = new System.Drawing.Size(249, 38);
            this.ceTheme.TabIndex = 2;
            this.ceTheme.Visible = false;
            this.ceTheme.ColorChanged += new System.EventHandler(this.ColorEditValueChanged);
            this.ceTheme.QueryCloseUp += new System.ComponentModel.CancelEventHandler(this.ColorEditClosed);
            this.ceTheme.CloseUp += new DevExpress.XtraEditors.Controls.CloseUpEventHandler(this.ColorEditCloseup);
            this.ceTheme.ButtonPressed += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.ceTheme_ButtonPressed);
            this.ceTheme.EditValueChanged += new System.EventHandler(this.ColorEditValueChanged);
            this.ceTheme.Leave += new System.EventHandler(this.ColorEditLeft);
            // 
            // ctxThemeItem
            // 
            this.ctxThemeItem.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.ctxThemeItem.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripSeparator7,
            this.tsZoomFitThemeItem,
            this.toolStripSeparator13,
            this.tsRemoveThemeItem,
            this.toolStripSeparator14,
            this.tsSelectionThemeItem,
            this.toolStripSeparator19,
            this.tsThemeThemeItem,
            this.toolStripSeparator20,
            this.tsCopyDataThemeItem,
            this.refreshThemeToolStripMenuItem,
            this.isolateToolStripMenuItem,
            this.allOnToolStripMenuItem,
            this.toolStripSeparator15,
            this.sortAscendingToolStripMenuItem,
            this.sortDescendingToolStripMenuItem});
            this.ctxThemeItem.Name = "ctxDefault";
            this.ctxThemeItem.Size = new System.Drawing.Size(367, 520);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            this.toolStripSeparator7.Size = new System.Drawing.Size(363, 6);
            //
            // tsZoomFitThemeItem
            //
            this.tsZoomFitThemeItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.ZoomFit;
            this.tsZoomFitThemeItem.Name = "tsZoomFitThemeItem";
            this.tsZoomFitThemeItem.Size = new System.Drawing.Size(366, 48);
            this.tsZoomFitThemeItem.Tag = "Lite";
            this.tsZoomFitThemeItem.Text = "Zoom fit";
            this.tsZoomFitThemeItem.Click += new System.EventHandler(this.tsZoomFitThemeItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            this.toolStripSeparator13.Size = new System.Drawing.Size(363, 6);
            //
            // tsRemoveThemeItem
            //
            this.tsRemoveThemeItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.RemoveLayer;
            this.tsRemoveThemeItem.Name = "tsRemoveThemeItem";
            this.tsRemoveThemeItem.Size = new System.Drawing.Size(366, 48);
            this.tsRemoveThemeItem.Tag = "Lite";
            this.tsRemoveThemeItem.Text = "Remove";
            this.tsRemoveThemeItem.Click += new System.EventHandler(this.tsRemoveThemeItem_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            this.toolStripSeparator14.Size = new System.Drawing.Size(363, 6);
            //
            // tsSelectionThemeItem
            //
            this.tsSelectionThemeItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsAddSelectionThemeItem,
            this.tsRemoveSelectionThemeItem,
            this.tsSetSelectionThemeItem,
            this.tsFlipSelectionThemeItem,
            this.toolStripSeparator18});
            this.tsSelectionThemeItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Selection;
            this.tsSelectionThemeItem.Name = "tsSelectionThemeItem";
            this.tsSelectionThemeItem.Size = new System.Drawing.Size(366, 48);
            this.tsSelectionThemeItem.Tag = "Lite";
            this.tsSelectionThemeItem.Text = "Selection";
            // 
            // tsAddSelectionThemeItem
            // 
            this.tsAddSelectionThemeItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SelectAddLayer;
            this.tsAddSelectionThemeItem.Name = "tsAddSelectionThemeItem";
            this.tsAddSelectionThemeItem.Size = new System.Drawing.Size(205, 40);
            this.tsAddSelectionThemeItem.Tag = "Lite";
            this.tsAddSelectionThemeItem.Text = "Add";
            this.tsAddSelectionThemeItem.Click += new System.EventHandler(this.tsAddSelectionThemeItem_Click);
            // 
            // tsRemoveSelectionThemeItem
            // 
            this.tsRemoveSelectionThemeItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SelectRemoveLayer;
            this.tsRemoveSelectionThemeItem.Name = "tsRemoveSelectionThemeItem";
            this.tsRemoveSelectionThemeItem.Size = new System.Drawing.Size(205, 40);
            this.tsRemoveSelectionThemeItem.Tag = "Lite";
            this.tsRemoveSelectionThemeItem.Text = "Remove";
            this.tsRemoveSelectionThemeItem.Click += new System.EventHandler(this.tsRemoveSelectionThemeItem_Click);
            // 
            // tsSetSelectionThemeItem
            // 
            this.tsSetSelectionThemeItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SelectSetToLayer;
            this.tsSetSelectionThemeItem.Name = "tsSetSelectionThemeItem";
            this.tsSetSelectionThemeItem.Size = new System.Drawing.Size(205, 40);
            this.tsSetSelectionThemeItem.Tag = "Lite";
            this.tsSetSelectionThemeItem.Text = "Set to ";
            this.tsSetSelectionThemeItem.Click += new System.EventHandler(this.tsSetSelectionThemeItem_Click);
            // 
            // tsFlipSelectionThemeItem
            // 
            this.tsFlipSelectionThemeItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.FlipInLayer;
            this.tsFlipSelectionThemeItem.Name = "tsFlipSelectionThemeItem";
            this.tsFlipSelectionThemeItem.Size = new System.Drawing.Size(205, 40);
            this.tsFlipSelectionThemeItem.Tag = "Lite";
            this.tsFlipSelectionThemeItem.Text = "Flip";
            this.tsFlipSelectionThemeItem.Click += new System.EventHandler(this.tsFlipSelectionThemeItem_Click);
            // 
            // toolStripSeparator18
            // 
            this.toolStripSeparator18.Name = "toolStripSeparator18";
            this.toolStripSeparator18.Size = new System.Drawing.Size(202, 6);
            // 
            // toolStripSeparator19
            // 
            this.toolStripSeparator19.Name = "toolStripSeparator19";
            this.toolStripSeparator19.Size = new System.Drawing.Size(363, 6);
            //
            // tsThemeThemeItem
            //
            this.tsThemeThemeItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Theme;
            this.tsThemeThemeItem.Name = "tsThemeThemeItem";
            this.tsThemeThemeItem.Size = new System.Drawing.Size(366, 48);
            this.tsThemeThemeItem.Tag = "Lite";
            this.tsThemeThemeItem.Text = "Theme Colour";
            this.tsThemeThemeItem.Click += new System.EventHandler(this.tsThemeThemeItem_Click);
            // 
            // toolStripSeparator20
            // 
            this.toolStripSeparator20.Name = "toolStripSeparator20";
            this.toolStripSeparator20.Size = new System.Drawing.Size(363, 6);
            //
            // tsCopyDataThemeItem
            //
            this.tsCopyDataThemeItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.CopyLayerData;
            this.tsCopyDataThemeItem.Name = "tsCopyDataThemeItem";
            this.tsCopyDataThemeItem.Size = new System.Drawing.Size(366, 48);
            this.tsCopyDataThemeItem.Text = "Copy layer theme item data";
            this.tsCopyDataThemeItem.Click += new System.EventHandler(this.tsCopyDataThemeItem_Click);
            //
            // refreshThemeToolStripMenuItem
            //
            this.refreshThemeToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.refresh;
            this.refreshThemeToolStripMenuItem.Name = "refreshThemeToolStripMenuItem";
            this.refreshThemeToolStripMenuItem.Size = new System.Drawing.Size(366, 48);
            this.refreshThemeToolStripMenuItem.Text = "Refresh";
            this.refreshThemeToolStripMenuItem.Click += new System.EventHandler(this.refreshThemeToolStripMenuItem_Click);
            // 
            // isolateToolStripMenuItem
            // 
            this.isolateToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.NewTableStyle_16x16;
            this.isolateToolStripMenuItem.Name = "isolateToolStripMenuItem";
            this.isolateToolStripMenuItem.Size = new System.Drawing.Size(366, 48);
            this.isolateToolStripMenuItem.Text = "Isolate";
            this.isolateToolStripMenuItem.Click += new System.EventHandler(this.isolateToolStripMenuItem_Click);
            // 
            // allOnToolStripMenuItem
            // 
            this.allOnToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.CheckAll;
            this.allOnToolStripMenuItem.Name = "allOnToolStripMenuItem";
            this.allOnToolStripMenuItem.Size = new System.Drawing.Size(366, 48);
            this.allOnToolStripMenuItem.Text = "All on";
            this.allOnToolStripMenuItem.Click += new System.EventHandler(this.allOnToolStripMenuItem_Click);
            // 
            // toolStripSeparator15
            // 
            this.toolStripSeparator15.Name = "toolStripSeparator15";
            this.toolStripSeparator15.Size = new System.Drawing.Size(363, 6);
            // 
            // sortAscendingToolStripMenuItem
            // 
            this.sortAscendingToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SortAsc_16x16;
            this.sortAscendingToolStripMenuItem.Name = "sortAscendingToolStripMenuItem";
            this.sortAscendingToolStripMenuItem.Size = new System.Drawing.Size(366, 48);
            this.sortAscendingToolStripMenuItem.Text = "Sort Ascending";
            this.sortAscendingToolStripMenuItem.Click += new System.EventHandler(this.sortAscendingToolStripMenuItem_Click);
            // 
            // sortDescendingToolStripMenuItem
            // 
            this.sortDescendingToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SortDesc_16x16;
            this.sortDescendingToolStripMenuItem.Name = "sortDescendingToolStripMenuItem";
            this.sortDescendingToolStripMenuItem.Size = new System.Drawing.Size(366, 48);
            this.sortDescendingToolStripMenuItem.Text = "Sort Descending";
            this.sortDescendingToolStripMenuItem.Click += new System.EventHandler(this.sortDescendingToolStripMenuItem_Click);
            // 
            // zoomToolStripMenuItem
            // 
            this.zoomToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Zoom_16x16;
            this.zoomToolStripMenuItem.Name = "zoomToolStripMenuItem";
            this.zoomToolStripMenuItem.Size = new System.Drawing.Size(294, 48);
            this.zoomToolStripMenuItem.Text = "Zoom";
            this.zoomToolStripMenuItem.Click += new System.EventHandler(this.zoomToolStripMenuItem_Click);
            // 
            // ucLayerSet
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ceTheme);
            this.Controls.Add(this.tlMain);
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "ucLayerSet";
            this.Size = new System.Drawing.Size(677, 654);
            this.Load += new System.EventHandler(this.ucLayerSet_Load);
            this.Resize += new System.EventHandler(this.ucLayerSet_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.tlMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCbColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repColourEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repTransparency)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCbTheme)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCheckEdit)).EndInit();
            this.ctxDefault.ResumeLayout(false);
            this.ctxMultiSelect.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.ceTheme.Properties)).EndInit();
            this.ctxThemeItem.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
