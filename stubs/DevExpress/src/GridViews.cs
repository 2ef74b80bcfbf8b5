// Stand-in for DevExpress.XtraGrid.Views (WinForms): the grid views, their options and events.
// The view talks to the DataGridView of its GridControl. Own code written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace DevExpress.XtraGrid.Views.Base
{
    public enum ScrollVisibility { Never, Always, Auto }
    public enum ShowFilterPanelMode { Default, ShowAlways, Never }
    public partial class ViewPrintOptionsBase { public bool AutoWidth { get; set; } = true; public DefaultBoolean PrintFilterHeaders { get; set; } public bool PrintSelectedRowsOnly { get; set; } public bool UsePrintStyles { get; set; } = true; public bool PrintHeader { get; set; } = true; public bool PrintFooter { get; set; } = true; public bool ExpandAllDetails { get; set; } public bool PrintDetails { get; set; } public bool EnableAppearanceEvenRow { get; set; } public bool EnableAppearanceOddRow { get; set; } public bool ShowPrintExportProgress { get; set; } public bool PrintHorzLines { get; set; } public bool PrintVertLines { get; set; } public bool PrintGroupFooter { get; set; } public bool AllowMultilineHeaders { get; set; } public bool SplitDataCellAcrossPages { get; set; } public XtraCharts.Printing.PrintImageFormat ImageFormat { get; set; } }
    public partial class OptionsClipboard { public DefaultBoolean AllowCopy { get; set; } public DefaultBoolean AllowCsvFormat { get; set; } public DefaultBoolean AllowExcelFormat { get; set; } public DefaultBoolean AllowTxtFormat { get; set; } public DefaultBoolean CopyColumnHeaders { get; set; } public DevExpress.Export.PasteMode PasteMode { get; set; } public DefaultBoolean AllowRtfFormat { get; set; } public DefaultBoolean AllowHtmlFormat { get; set; } public ClipboardMode ClipboardMode { get; set; } }
    public enum ClipboardMode { Default, PlainText, Formatted }
    public partial class ColumnViewOptionsLayout : OptionsLayoutBase { public OptionsColumnLayout Columns { get; } = new OptionsColumnLayout(); public bool StoreFormatRules { get; set; } public bool StoreLayoutOptions { get; set; } }
    public partial class OptionsColumnLayout { public bool AddNewColumns { get; set; } = true; public bool RemoveOldColumns { get; set; } = true; public bool StoreAllOptions { get; set; } public bool StoreAppearance { get; set; } public bool StoreLayout { get; set; } = true; }
    public partial class ColumnViewOptionsFind { public bool AllowFindPanel { get; set; } = true; public bool AlwaysVisible { get; set; } public XtraEditors.FindMode FindMode { get; set; } public bool ShowCloseButton { get; set; } = true; public bool ShowFindButton { get; set; } = true; public bool ShowClearButton { get; set; } = true; public string FindNullPrompt { get; set; } public bool HighlightFindResults { get; set; } = true; public int FindDelay { get; set; } public string FindFilterColumns { get; set; } public bool ClearFindOnClose { get; set; } = true; public bool AllowIncrementalSearch { get; set; } public bool ExpandNodesOnIncrementalSearch { get; set; } }
    public partial class ColumnViewOptionsImageLoad { public bool AsyncLoad { get; set; } public ImageContentAnimationType AnimationType { get; set; } public bool CacheThumbnails { get; set; } public Size DesiredThumbnailSize { get; set; } public bool RandomShow { get; set; } }
    public partial class OptionsScrollAnnotations { public DefaultBoolean ShowCustomAnnotations { get; set; } public DefaultBoolean ShowErrors { get; set; } public DefaultBoolean ShowFocusedRow { get; set; } public DefaultBoolean ShowSelectedRows { get; set; } }
    public partial class ColumnViewOptionsEditForm { public DefaultBoolean Visible { get; set; } public string FormCaptionFormat { get; set; } public int PopupEditFormWidth { get; set; } public int EditFormColumnCount { get; set; } = 3; public DefaultBoolean ShowOnDoubleClick { get; set; } public DefaultBoolean ShowOnEnterKey { get; set; } public DefaultBoolean ShowOnF2Key { get; set; } public Views.Grid.EditFormModes ActionOnModifiedRowChange { get; set; } public bool BindingMode { get; set; } public DefaultBoolean ShowUpdateCancelPanel { get; set; } }
    public partial class ColumnViewOptionsFilter { public bool AllowFilterEditor { get; set; } = true; public bool AllowMRUFilterList { get; set; } = true; public bool AllowColumnMRUFilterList { get; set; } = true; public bool AllowMultiSelectInCheckedFilterPopup { get; set; } public bool ShowAllTableValuesInFilterPopup { get; set; } public bool ShowAllTableValuesInCheckedFilterPopup { get; set; } public bool UseNewCustomFilterDialog { get; set; } public XtraEditors.FilterEditorViewMode DefaultFilterEditorView { get; set; } public Columns.FilterPopupMode ColumnFilterPopupMode { get; set; } public bool AllowFilterIncrementalSearch { get; set; } = true; public DefaultBoolean ShowCustomFunctions { get; set; } public int MRUFilterListCount { get; set; } public DefaultBoolean AllowAutoFilterConditionChange { get; set; } public bool AllowFilter { get; set; } = true; public bool ShowAllValuesInFilterPopup { get; set; } public bool ImmediateUpdateAutoFilter { get; set; } }
    public partial class ColumnViewOptionsBehavior { public bool Editable { get; set; } = true; public bool ReadOnly { get; set; } public bool AutoPopulateColumns { get; set; } = true; public bool AllowIncrementalSearch { get; set; } public bool CopyToClipboardWithColumnHeaders { get; set; } = true; public bool AutoFocusNewRow { get; set; } public DefaultBoolean AllowDeleteRows { get; set; } public DefaultBoolean AllowAddRows { get; set; } public Views.Grid.GridEditingMode EditingMode { get; set; } public bool ImmediateUpdateRowPosition { get; set; } = true; public bool FocusLeaveOnTab { get; set; } public DefaultBoolean AllowPixelScrolling { get; set; } public bool AllowPartialRedrawOnScrolling { get; set; } = true; public bool AutoSelectAllInEditor { get; set; } = true; public bool AutoUpdateTotalSummary { get; set; } = true; public DefaultBoolean AllowFixedGroups { get; set; } public bool SmartVertScrollBar { get; set; } = true; public bool AllowValidationErrors { get; set; } = true; public bool AutoExpandAllGroups { get; set; } public bool KeepFocusedRowOnUpdate { get; set; } = true; public bool KeepGroupExpandedOnSorting { get; set; } = true; public bool CacheValuesOnRowUpdating { get; set; } public EditorShowMode EditorShowMode { get; set; } public DefaultBoolean AllowSortAnimation { get; set; } public bool AllowAddNewItems { get; set; } public bool AllowExpandOnDblClick { get; set; } public bool AllowRecordComparison { get; set; } public bool UseAsyncMode { get; set; } public bool UseEnterAsTab { get; set; } public bool ApplyBestFitOnFieldDragging { get; set; } public bool ResizeNodes { get; set; } public bool ResizeRowHeaders { get; set; } public bool ResizeRowValues { get; set; } public bool AllowSort { get; set; } = true; public bool EnableFiltering { get; set; } public bool PopulateServiceColumns { get; set; } public bool AutoNodeHeight { get; set; } public DevExpress.XtraVerticalGrid.PropertySort PropertySort { get; set; } }
    public enum EditorShowMode { Default, MouseDown, MouseUp, Click, MouseDownFocused }
    public partial class ColumnViewOptionsSelection { public bool MultiSelect { get; set; } public bool EnableAppearanceFocusedCell { get; set; } = true; public bool EnableAppearanceFocusedRow { get; set; } = true; public bool EnableAppearanceHideSelection { get; set; } = true; public bool InvertSelection { get; set; } public Views.Grid.GridMultiSelectMode MultiSelectMode { get; set; } public bool UseIndicatorForSelection { get; set; } = true; public DefaultBoolean ShowCheckBoxSelectorInColumnHeader { get; set; } public int CheckBoxSelectorColumnWidth { get; set; } public bool ResetSelectionClickOutsideCheckboxSelector { get; set; } public bool KeepSelectedOnClick { get; set; } = true; public bool SelectNodesOnRightClick { get; set; } public DefaultBoolean ShowCheckBoxSelectorInGroupRow { get; set; } public string CheckBoxSelectorField { get; set; } }
    public partial class ColumnViewOptionsView { public bool ShowViewCaption { get; set; } public bool ShowGroupPanel { get; set; } = true; public bool ShowIndicator { get; set; } = true; public bool ShowAutoFilterRow { get; set; } public bool ShowFooter { get; set; } public bool ColumnAutoWidth { get; set; } = true; public bool EnableAppearanceEvenRow { get; set; } public bool EnableAppearanceOddRow { get; set; } public DefaultBoolean ShowHorizontalLines { get; set; } public DefaultBoolean ShowVerticalLines { get; set; } public bool ShowHorzLines { get; set; } = true; public bool ShowDetailButtons { get; set; } = true; public bool ShowGroupedColumns { get; set; } public bool ShowGroupExpandCollapseButtons { get; set; } = true; public bool RowAutoHeight { get; set; } public Views.Grid.NewItemRowPosition NewItemRowPosition { get; set; } public ShowFilterPanelMode ShowFilterPanelMode { get; set; } public Views.Grid.GroupFooterShowMode GroupFooterShowMode { get; set; } public bool ShowColumnHeaders { get; set; } = true; public bool ShowPreview { get; set; } public bool AutoCalcPreviewLineCount { get; set; } public bool AllowCellMerge { get; set; } public int BestFitMaxRowCount { get; set; } = -1; public int MinRowAutoHeight { get; set; } public Views.Grid.DrawFocusRectStyle FocusRectStyle { get; set; } public bool AllowHtmlDrawHeaders { get; set; } public bool AllowHtmlDrawGroups { get; set; } public DefaultBoolean ShowErrorPanel { get; set; } public DefaultBoolean AllowReadOnlyRowAppearance { get; set; } public bool ShowIndentAsRowStyle { get; set; } public bool ShowChildrenInGroupPanel { get; set; } public bool ShowBands { get; set; } = true; public bool ShowSummaryFooter { get; set; } public DefaultBoolean ShowTreeLines { get; set; } public bool ShowGrid { get; set; } = true; public DefaultBoolean ShowHierarchyIndentationLines { get; set; } public GridAnimationType AnimationType { get; set; } public XtraTreeList.TreeListBestFitNodes BestFitNodes { get; set; } public XtraTreeList.DefaultNodeCheckBoxStyle CheckBoxStyle { get; set; } public float ZoomFactor { get; set; } = 1; public int FilterSeparatorBarPadding { get; set; } public int FixedLineWidth { get; set; } = 2; public bool ShowCaption { get; set; } public bool ShowCardCaption { get; set; } public bool ShowLines { get; set; } public bool ShowQuickCustomizeButton { get; set; } public bool ShowCardExpandButton { get; set; } public bool ShowRoot { get; set; } = true; public bool ShowCheckBoxes { get; set; } public bool ShowVertLines { get; set; } = true; public bool ShowEmptyPriorityObject { get; set; } public bool ShowButtons { get; set; } = true; public bool ShowColumns { get; set; } = true; public bool EnableAppearanceFocusedRow { get; set; } public bool ShowFocusedFrame { get; set; } public DefaultBoolean ShowPageHeaders { get; set; } public bool ShowFilterPanel { get; set; } public bool AutoWidth { get; set; } = true; public bool ShowNodeImages { get; set; } = true; public bool ShowHorzLines3 { get; set; } public bool ShowRowHeaders { get; set; } = true; public bool ShowRows { get; set; } = true; public bool ShowEmptyCells { get; set; } = true; public bool ShowButtonsAutoHeight { get; set; } public bool ShowGroupedColumnsInPanel { get; set; } public bool ShowFilterHeaders { get; set; } = true; public bool ShowDataHeaders { get; set; } = true; public bool ShowColumnGrandTotals { get; set; } = true; public bool ShowRowGrandTotals { get; set; } = true; public bool ShowColumnTotals { get; set; } = true; public bool ShowRowTotals { get; set; } = true; public bool ShowTotalsForSingleValues { get; set; } }
    public partial class ColumnViewOptionsMenu { public bool EnableColumnMenu { get; set; } = true; public bool EnableFooterMenu { get; set; } = true; public bool EnableGroupPanelMenu { get; set; } = true; public bool EnableGroupRowMenu { get; set; } = true; public DefaultBoolean ShowAddNewSummaryItem { get; set; } public bool ShowAutoFilterRowItem { get; set; } = true; public bool ShowDateTimeGroupIntervalItems { get; set; } = true; public bool ShowGroupSortSummaryItems { get; set; } = true; public bool ShowSplitItem { get; set; } = true; public bool ShowConditionalFormattingItem { get; set; } public bool EnableFormatRulesMenu { get; set; } public bool ShowGroupSummaryEditorItem { get; set; } public DefaultBoolean ShowAddNodeItems { get; set; } public bool ShowExpandCollapseItems { get; set; } = true; public bool ShowFooterItem { get; set; } public DefaultBoolean ShowSummaryItemMode { get; set; } public bool EnableNodeMenu { get; set; } = true; }
    public partial class ColumnViewOptionsNavigation { public bool AutoFocusNewRow { get; set; } public bool AutoMoveRowFocus { get; set; } = true; public bool EnterMoveNextColumn { get; set; } public bool UseTabKey { get; set; } = true; public bool UseOfficePageNavigation { get; set; } = true; }
    public partial class ColumnViewOptionsDetail { public bool AllowExpandEmptyDetails { get; set; } public bool AllowOnlyOneMasterRowExpanded { get; set; } public bool AllowZoomDetail { get; set; } = true; public bool AutoZoomDetail { get; set; } public bool EnableDetailToolTip { get; set; } public bool EnableMasterViewMode { get; set; } = true; public bool ShowDetailTabs { get; set; } = true; public bool SmartDetailExpand { get; set; } = true; public bool SmartDetailHeight { get; set; } public DetailMode DetailMode { get; set; } public DefaultBoolean ShowEmbeddedDetailIndent { get; set; } }
    public enum DetailMode { Default, Classic, Embedded }
    public partial class ColumnViewOptionsCustomization { public bool AllowColumnMoving { get; set; } = true; public bool AllowColumnResizing { get; set; } = true; public bool AllowFilter { get; set; } = true; public bool AllowGroup { get; set; } = true; public bool AllowSort { get; set; } = true; public bool AllowQuickHideColumns { get; set; } = true; public bool AllowRowSizing { get; set; } public bool AllowChangeColumnParent { get; set; } public bool AllowChangeBandParent { get; set; } public bool AllowBandMoving { get; set; } = true; public bool AllowBandResizing { get; set; } = true; public bool ShowBandsInCustomizationForm { get; set; } = true; public bool AllowFilterInCustomizationForm { get; set; } public bool AllowSortInCustomizationForm { get; set; } public bool CustomizationFormSearchBoxVisible { get; set; } public CustomizationFormStyle CustomizationFormStyle { get; set; } public DefaultBoolean UseAdvancedCustomizationForm { get; set; } public DefaultBoolean AllowModifyDependencies { get; set; } public DefaultBoolean AllowModifyProgress { get; set; } public DefaultBoolean AllowModifyTasks { get; set; } public bool AllowBandSorting { get; set; } public bool AllowDrag { get; set; } = true; public bool AllowExpand { get; set; } = true; public bool AllowHideFields { get; set; } = true; public bool AllowPrefilter { get; set; } = true; public bool AllowResizing { get; set; } = true; public bool AllowDragInCustomizationForm { get; set; } = true; }
    public enum CustomizationFormStyle { Default, Simple, Excel, Excel2007 }

    public partial class AppearanceCollection
    {
        readonly Dictionary<string, AppearanceObject> items = new Dictionary<string, AppearanceObject>();
        AppearanceObject Get(string n) { if (!items.TryGetValue(n, out var a)) items[n] = a = new AppearanceObject(); return a; }
        public AppearanceObject Row => Get("Row");
        public AppearanceObject EvenRow => Get("EvenRow");
        public AppearanceObject OddRow => Get("OddRow");
        public AppearanceObject FocusedRow => Get("FocusedRow");
        public AppearanceObject FocusedCell => Get("FocusedCell");
        public AppearanceObject SelectedRow => Get("SelectedRow");
        public AppearanceObject HideSelectionRow => Get("HideSelectionRow");
        public AppearanceObject HeaderPanel => Get("HeaderPanel");
        public AppearanceObject GroupPanel => Get("GroupPanel");
        public AppearanceObject GroupRow => Get("GroupRow");
        public AppearanceObject GroupFooter => Get("GroupFooter");
        public AppearanceObject FooterPanel => Get("FooterPanel");
        public AppearanceObject ViewCaption => Get("ViewCaption");
        public AppearanceObject Preview => Get("Preview");
        public AppearanceObject Empty => Get("Empty");
        public AppearanceObject TopNewRow => Get("TopNewRow");
        public AppearanceObject BandPanel => Get("BandPanel");
        public AppearanceObject HorzLine => Get("HorzLine");
        public AppearanceObject VertLine => Get("VertLine");
        public AppearanceObject FilterPanel => Get("FilterPanel");
        public AppearanceObject DetailTip => Get("DetailTip");
        public AppearanceObject HeaderPanelBackground => Get("HeaderPanelBackground");
        public AppearanceObject RowSeparator => Get("RowSeparator");
        public AppearanceObject FixedLine => Get("FixedLine");
        public AppearanceObject CustomizationFormHint => Get("CustomizationFormHint");
        public AppearanceObject FocusedNode => Get("FocusedNode");
        public AppearanceObject SelectedNode => Get("SelectedNode");
        public AppearanceObject HideSelectionNode => Get("HideSelectionNode");
        public AppearanceObject EvenNode => Get("EvenNode");
        public AppearanceObject OddNode => Get("OddNode");
        public AppearanceObject Category => Get("Category");
        public AppearanceObject RecordValue => Get("RecordValue");
        public AppearanceObject RowHeaderPanel => Get("RowHeaderPanel");
        public AppearanceObject ExpandButton => Get("ExpandButton");
        public AppearanceObject Card => Get("Card");
        public AppearanceObject FieldCaption => Get("FieldCaption");
        public AppearanceObject FieldValue => Get("FieldValue");
        public AppearanceObject FocusedCardCaption => Get("FocusedCardCaption");
        public AppearanceObject CardCaption => Get("CardCaption");
        public AppearanceObject TreeLine => Get("TreeLine");
        public AppearanceObject BandedRow => Get("BandedRow");
        public AppearanceObject CategoryExpandButton => Get("CategoryExpandButton");
        public AppearanceObject FocusedRecord => Get("FocusedRecord");
        public AppearanceObject this[string name] => Get(name);
    }
    public partial class ViewAppearances : AppearanceCollection { }

    public partial class BaseViewInfo { public Rectangle Bounds { get; set; } }
    /// <summary>A view of the grid control's data.</summary>
    public partial class BaseView : Component, ISupportInitialize
    {
        GridControl grid;
        public virtual GridControl GridControl { get => grid; set { if (grid == value) return; grid = value; OnGridControlSet(); } }
        protected virtual void OnGridControlSet() { }
        public string Name { get; set; }
        public string ViewCaption { get; set; }
        public int ViewCaptionHeight { get; set; }
        public object Tag { get; set; }
        public bool IsLoading { get; private set; }
        /// <summary>
        /// ParentView, IsDetailView, SourceRowHandle, SourceRow and SourceView always report a
        /// top-level view in this stub, whereas DevExpress returns the master view and source row
        /// for a detail view.
        /// </summary>
        public BaseView ParentView => null;
        public bool IsDetailView => false;
        public int SourceRowHandle => GridControl.InvalidRowHandle;
        public object SourceRow => null;
        public BaseView SourceView => null;
        public AppearanceCollection Appearance { get; } = new ViewAppearances();
        public AppearanceCollection AppearancePrint { get; } = new ViewAppearances();
        public bool IsFocusedView => GridControl?.ContainsFocus ?? false;
        public int DetailHeight { get; set; }
        public int ScaleInputFactor => 1;
        public XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
        public ViewPrintOptionsBase OptionsPrint { get; } = new ViewPrintOptionsBase();
        public OptionsClipboard OptionsClipboard { get; } = new OptionsClipboard();
        public virtual ColumnViewOptionsLayout OptionsLayout { get; } = new ColumnViewOptionsLayout();
        public event EventHandler DataSourceChanged, GotFocus, LostFocus, Click, DoubleClick, Layout;
        public event KeyEventHandler KeyDown, KeyUp;
        public event KeyPressEventHandler KeyPress;
        public event MouseEventHandler MouseDown, MouseUp, MouseMove, MouseWheel;
        public event EventHandler MouseEnter, MouseLeave;
        internal void RaiseDataSourceChanged() => DataSourceChanged?.Invoke(this, EventArgs.Empty);
        internal void HookGrid(DataGridView g)
        {
            g.Click += (s, e) => Click?.Invoke(this, e);
            g.DoubleClick += (s, e) => DoubleClick?.Invoke(this, e);
            g.KeyDown += (s, e) => KeyDown?.Invoke(this, e);
            g.KeyUp += (s, e) => KeyUp?.Invoke(this, e);
            g.KeyPress += (s, e) => KeyPress?.Invoke(this, e);
            g.MouseDown += (s, e) => MouseDown?.Invoke(this, e);
            g.MouseUp += (s, e) => MouseUp?.Invoke(this, e);
            g.MouseMove += (s, e) => MouseMove?.Invoke(this, e);
            g.MouseWheel += (s, e) => MouseWheel?.Invoke(this, e);
            g.MouseEnter += (s, e) => MouseEnter?.Invoke(this, e);
            g.MouseLeave += (s, e) => MouseLeave?.Invoke(this, e);
            g.GotFocus += (s, e) => GotFocus?.Invoke(this, e);
            g.LostFocus += (s, e) => LostFocus?.Invoke(this, e);
        }
        public void BeginInit() { IsLoading = true; }
        public void EndInit() { IsLoading = false; }
        /// <summary>
        /// BeginUpdate and EndUpdate do nothing in this stub, while DevExpress holds back
        /// repainting until the matching EndUpdate.
        /// </summary>
        public virtual void BeginUpdate() { }
        public virtual void EndUpdate() { }
        /// <summary>
        /// BeginDataUpdate does nothing here and EndDataUpdate only refreshes the data source,
        /// whereas DevExpress suspends data processing between the two calls.
        /// </summary>
        public void BeginDataUpdate() { }
        public void EndDataUpdate() { GridControl?.RefreshDataSource(); }
        public virtual void RefreshData() => GridControl?.RefreshDataSource();
        public void LayoutChanged() => GridControl?.Invalidate();
        public void Invalidate() => GridControl?.Grid.Invalidate();
        public void Focus() => GridControl?.Grid.Focus();
        public virtual void PopulateColumns() { }
        public virtual object GetRow(int rowHandle) => null;
        /// <summary>Writes the view's rows to a file of the given kind.</summary>
        public void Export(XtraPrinting.ExportTarget target, string path) { switch (target) { case XtraPrinting.ExportTarget.Csv: GridControl.ExportToCsv(path); break; case XtraPrinting.ExportTarget.Text: GridControl.ExportToText(path); break; case XtraPrinting.ExportTarget.Html: GridControl.ExportToHtml(path); break; case XtraPrinting.ExportTarget.Rtf: case XtraPrinting.ExportTarget.Docx: GridControl.ExportToRtf(path); break; default: GridControl.ExportToXlsx(path); break; } }
        /// <summary>
        /// The export options argument is ignored here, so an export always uses the defaults of
        /// the chosen format.
        /// </summary>
        public void Export(XtraPrinting.ExportTarget target, string path, XtraPrinting.ExportOptionsBase options) => Export(target, path);
        /// <summary>
        /// ShowPrintPreview, ShowRibbonPrintPreview and Print do nothing in this stub, unlike
        /// DevExpress, which opens a preview or prints through its printing system.
        /// </summary>
        public void ShowPrintPreview() { }
        public void ShowRibbonPrintPreview() { }
        public void Print() { }
        public void ExportToXlsx(string path) => GridControl.ExportToXlsx(path);
        /// <summary>
        /// The options argument is ignored here, and ExportToXls below writes an XLSX file rather
        /// than the older XLS format that DevExpress writes.
        /// </summary>
        public void ExportToXlsx(string path, object options) => GridControl.ExportToXlsx(path);
        public void ExportToXls(string path) => GridControl.ExportToXlsx(path);
        public void ExportToCsv(string path) => GridControl.ExportToCsv(path);
        public void ExportToCsv(string path, object options) => GridControl.ExportToCsv(path);
        public void ExportToHtml(string path) => GridControl.ExportToHtml(path);
        public void ExportToHtml(Stream s, XtraPrinting.HtmlExportOptions o) => GridControl.ExportToHtml(s);
        public void ExportToText(string path) => GridControl.ExportToText(path);
        public void ExportToText(Stream s, XtraPrinting.TextExportOptions o) => GridControl.ExportToText(s, o);
        public void ExportToPdf(string path) => GridControl.ExportToPdf(path);
        public void ExportToXlsx(Stream s) => GridControl.ExportToXlsx(s);
        /// <summary>
        /// Always true in this stub, while DevExpress gives false when its printing library cannot
        /// be loaded.
        /// </summary>
        public bool IsPrintingAvailable => true;
        public bool CanShowPopupObjects => true;
        public bool IsEditing { get; protected set; }
        public virtual void SaveLayoutToXml(string path) { }
        public virtual void RestoreLayoutFromXml(string path) { }
        public virtual void SaveLayoutToStream(Stream s) { }
        public virtual void RestoreLayoutFromStream(Stream s) { }
        public virtual void SaveLayoutToRegistry(string path) { }
        public virtual void RestoreLayoutFromRegistry(string path) { }
        /// <summary>
        /// The OptionsLayoutBase argument is dropped, so every overload stores and restores the
        /// same column data, whereas DevExpress uses these options to choose what is saved or
        /// restored.
        /// </summary>
        public void SaveLayoutToXml(string path, OptionsLayoutBase o) => SaveLayoutToXml(path);
        public void RestoreLayoutFromXml(string path, OptionsLayoutBase o) => RestoreLayoutFromXml(path);
        public void SaveLayoutToStream(Stream s, OptionsLayoutBase o) => SaveLayoutToStream(s);
        public void RestoreLayoutFromStream(Stream s, OptionsLayoutBase o) => RestoreLayoutFromStream(s);
        public void SaveLayoutToRegistry(string path, OptionsLayoutBase o) => SaveLayoutToRegistry(path);
        public void RestoreLayoutFromRegistry(string path, OptionsLayoutBase o) => RestoreLayoutFromRegistry(path);
        /// <summary>
        /// Always returns true here, even when the edited value was not accepted, whereas
        /// DevExpress returns false when the editor value fails validation.
        /// </summary>
        public bool PostEditor() { GridControl?.Grid.EndEdit(); return true; }
        public void CloseEditor() => GridControl?.Grid.EndEdit();
        public void HideEditor() => GridControl?.Grid.CancelEdit();
        public void ShowEditor() => GridControl?.Grid.BeginEdit(true);
        public void ShowEditorByMouse() => ShowEditor();
        public void ShowEditorByKey(KeyEventArgs e) => ShowEditor();
        /// <summary>
        /// Always null in this stub, even while a cell is being edited, whereas DevExpress returns
        /// the active in-place editor.
        /// </summary>
        public XtraEditors.BaseEdit ActiveEditor => null;
        public bool IsDefaultState => !(GridControl?.Grid.IsCurrentCellInEditMode ?? false);
        public bool IsSizingState => false;
        public Rectangle ViewRect => GridControl?.ClientRectangle ?? Rectangle.Empty;
        public BaseViewInfo GetViewInfo() => new BaseViewInfo { Bounds = ViewRect };
        public string GetViewCaption() => ViewCaption;
        /// <summary>
        /// Assign does nothing here, while DevExpress copies settings, and optionally event
        /// handlers, from the other view.
        /// </summary>
        public virtual void Assign(BaseView v, bool copyEvents) { }
        public object DataSource => GridControl?.DataSource;
        public string LevelName { get; set; }
    }

    /// <summary>A view with columns; rows are the DataGridView's rows.</summary>
    public partial class ColumnView : BaseView
    {
        int lastFocused = GridControl.InvalidRowHandle;
        public ColumnView() { Columns = CreateColumnCollection(); }
        protected virtual GridColumnCollection CreateColumnCollection() => new GridColumnCollection(this);
        public GridColumnCollection Columns { get; }
        /// <summary>
        /// VisibleColumns returns every column, hidden ones included, in collection order, whereas
        /// DevExpress lists only visible columns, ordered by VisibleIndex.
        /// </summary>
        public GridColumnCollection VisibleColumns => Columns;
        /// <summary>
        /// Each read gives a new empty collection in this stub, unlike DevExpress, which lists the
        /// columns that currently have a sort order.
        /// </summary>
        public GridColumnCollection SortedColumns => new GridColumnCollection(this);
        public virtual GridColumn CreateColumn() => new GridColumn();
        internal bool AutoPopulate => OptionsBehavior.AutoPopulateColumns;
        public ColumnViewOptionsBehavior OptionsBehavior { get; } = new ColumnViewOptionsBehavior();
        public ColumnViewOptionsSelection OptionsSelection { get; } = new ColumnViewOptionsSelection();
        public ColumnViewOptionsView OptionsView { get; } = new ColumnViewOptionsView();
        public ColumnViewOptionsFilter OptionsFilter { get; } = new ColumnViewOptionsFilter();
        public ColumnViewOptionsFind OptionsFind { get; } = new ColumnViewOptionsFind();
        public ColumnViewOptionsImageLoad OptionsImageLoad { get; } = new ColumnViewOptionsImageLoad();
        public OptionsScrollAnnotations OptionsScrollAnnotations { get; } = new OptionsScrollAnnotations();
        public ColumnViewOptionsEditForm OptionsEditForm { get; } = new ColumnViewOptionsEditForm();
        public ColumnViewOptionsMenu OptionsMenu { get; } = new ColumnViewOptionsMenu();
        public ColumnViewOptionsNavigation OptionsNavigation { get; } = new ColumnViewOptionsNavigation();
        public ColumnViewOptionsDetail OptionsDetail { get; } = new ColumnViewOptionsDetail();
        public ColumnViewOptionsCustomization OptionsCustomization { get; } = new ColumnViewOptionsCustomization();
        public XtraGrid.GridFormatRuleCollection FormatRules { get; } = new GridFormatRuleCollection();
        public StyleFormatConditionCollection FormatConditions { get; } = new StyleFormatConditionCollection();
        public XtraGrid.GridGroupSummaryItemCollection GroupSummary { get; } = new GridGroupSummaryItemCollection();
        public Columns.GridColumnSortInfoCollection SortInfo { get; } = new GridColumnSortInfoCollection();
        public string NewItemRowText { get; set; }
        public string GroupPanelText { get; set; }
        public int RowHeight { get; set; } = -1;
        public int GroupRowHeight { get; set; }
        public int FooterPanelHeight { get; set; }
        public int ColumnPanelRowHeight { get; set; }
        public int LevelIndent { get; set; }
        public int PreviewIndent { get; set; }
        public int FixedLineWidth { get; set; }
        public string PreviewFieldName { get; set; }
        public DevExpress.XtraGrid.Views.Grid.DrawFocusRectStyle FocusRectStyle { get; set; }
        public ScrollVisibility VertScrollVisibility { get; set; }
        public ScrollVisibility HorzScrollVisibility { get; set; }
        public int TopRowIndex { get => Grid?.FirstDisplayedScrollingRowIndex ?? 0; set { if (Grid != null && value >= 0 && value < Grid.Rows.Count) Grid.FirstDisplayedScrollingRowIndex = value; } }
        public object Images { get; set; }
        public GridClusterDesigner ClusterDesigner => null;

        // events
        public event FocusedRowChangedEventHandler FocusedRowChanged;
        public event FocusedColumnChangedEventHandler FocusedColumnChanged;
        public event CellValueChangedEventHandler CellValueChanged, CellValueChanging;
        public event SelectionChangedEventHandler SelectionChanged;
        public event CustomColumnDataEventHandler CustomUnboundColumnData;
        public event CustomColumnDisplayTextEventHandler CustomColumnDisplayText;
        public event CancelEventHandler ShowingEditor;
        public event EventHandler ShownEditor, HiddenEditor, ColumnFilterChanged, RowCountChanged, ColumnChanged, CustomizationFormShown;
        public event InitNewRowEventHandler InitNewRow;
        public event ValidateRowEventHandler ValidateRow;
        public event BaseContainerValidateEditorEventHandler ValidatingEditor;
        public event InvalidRowExceptionEventHandler InvalidRowException;
        public event XtraEditors.Controls.InvalidValueExceptionEventHandler InvalidValueException;
        public event RowObjectEventHandler RowUpdated, RowDeleted;
        public event RowAllowEventHandler BeforeLeaveRow;
        public event CustomSummaryEventHandler CustomSummaryCalculate;
        public event CustomRowCellEditEventHandler CustomRowCellEditForEditing;
        public event EventHandler<CustomColumnSortEventArgs> CustomColumnSort;
        public event EventHandler ColumnPositionChanged, EndSorting, StartSorting, EndGrouping, DataManagerReset;

        protected DataGridView Grid => GridControl?.Grid;
        internal DataGridView GridInternal => Grid;
        protected override void OnGridControlSet()
        {
            var g = Grid; if (g == null) return;
            HookGrid(g);
            g.CurrentCellChanged += (s, e) =>
            {
                if (GridControl.Syncing) return;
                var h = FocusedRowHandle;
                if (h != lastFocused) { var prev = lastFocused; lastFocused = h; FocusedRowChanged?.Invoke(this, new FocusedRowChangedEventArgs(prev, h)); }
                FocusedColumnChanged?.Invoke(this, new FocusedColumnChangedEventArgs(null, FocusedColumn));
            };
            g.SelectionChanged += (s, e) => SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(SelectionChangedAction.Refresh, FocusedRowHandle));
            g.CellValueChanged += (s, e) =>
            {
                if (e.RowIndex < 0) return;
                var col = GridControl.ColumnOf(e.ColumnIndex);
                var v = g.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
                if (col != null && string.IsNullOrEmpty(g.Columns[e.ColumnIndex].DataPropertyName)) RaiseUnbound(col, e.RowIndex, v, false);
                CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(e.RowIndex, col, v));
            };
            g.CurrentCellDirtyStateChanged += (s, e) =>
            {
                if (!g.IsCurrentCellDirty || g.CurrentCell == null) return;
                if (g.CurrentCell is DataGridViewCheckBoxCell) g.CommitEdit(DataGridViewDataErrorContexts.Commit);
                CellValueChanging?.Invoke(this, new CellValueChangedEventArgs(g.CurrentCell.RowIndex, GridControl.ColumnOf(g.CurrentCell.ColumnIndex), g.CurrentCell.EditedFormattedValue));
            };
            g.CellFormatting += OnCellFormatting;
            g.CellParsing += (s, e) =>
            {
                var col = GridControl.ColumnOf(e.ColumnIndex);
                if (col?.ColumnEdit is RepositoryItemLookUpEditBase lu) { e.Value = lu.GetKeyValueByDisplayText(Convert.ToString(e.Value)); e.ParsingApplied = true; }
                else if (col?.ColumnEdit is RepositoryItemImageComboBox ic) { var item = ic.Items.Cast<XtraEditors.Controls.ImageComboBoxItem>().FirstOrDefault(i => i.Description == Convert.ToString(e.Value)); if (item != null) { e.Value = item.Value; e.ParsingApplied = true; } }
            };
            g.CellBeginEdit += (s, e) => { var c = new CancelEventArgs(); ShowingEditor?.Invoke(this, c); e.Cancel = c.Cancel; if (!c.Cancel) IsEditing = true; };
            g.CellEndEdit += (s, e) => { IsEditing = false; HiddenEditor?.Invoke(this, EventArgs.Empty); };
            g.EditingControlShowing += (s, e) => ShownEditor?.Invoke(this, EventArgs.Empty);
            g.RowValidating += (s, e) =>
            {
                if (ValidateRow == null || e.RowIndex < 0 || !g.IsCurrentRowDirty) return;
                var a = new ValidateRowEventArgs(e.RowIndex, RowObject(e.RowIndex));
                ValidateRow(this, a);
                if (!a.Valid) { e.Cancel = true; var x = new InvalidRowExceptionEventArgs(a.ErrorText, e.RowIndex); InvalidRowException?.Invoke(this, x); if (x.ExceptionMode == XtraEditors.Controls.ExceptionMode.DisplayError) MessageBox.Show(a.ErrorText); }
            };
            g.RowValidated += (s, e) => { if (e.RowIndex >= 0 && e.RowIndex < g.Rows.Count) RowUpdated?.Invoke(this, new RowObjectEventArgs(e.RowIndex, RowObject(e.RowIndex))); };
            g.DefaultValuesNeeded += (s, e) => InitNewRow?.Invoke(this, new InitNewRowEventArgs(e.Row.Index));
            g.UserDeletedRow += (s, e) => RowDeleted?.Invoke(this, new RowObjectEventArgs(e.Row.Index, e.Row.DataBoundItem));
            g.RowsAdded += (s, e) => RowCountChanged?.Invoke(this, EventArgs.Empty);
            g.RowsRemoved += (s, e) => RowCountChanged?.Invoke(this, EventArgs.Empty);
            g.ColumnWidthChanged += (s, e) => { if (e.Column.Tag is GridColumn c) c.Width = e.Column.Width; };
            g.ColumnDisplayIndexChanged += (s, e) => ColumnPositionChanged?.Invoke(this, EventArgs.Empty);
            g.Sorted += (s, e) => EndSorting?.Invoke(this, EventArgs.Empty);
            g.MouseUp += OnGridMouseUp;
            GridControl.SyncColumns();
        }
        protected virtual void OnGridMouseUp(object sender, MouseEventArgs e) { }
        protected virtual void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (e.RowIndex < 0) return;
            var col = GridControl.ColumnOf(e.ColumnIndex);
            if (col == null) return;
            if (string.IsNullOrEmpty(Grid.Columns[e.ColumnIndex].DataPropertyName))
            {
                var a = RaiseUnbound(col, e.RowIndex, null, true);
                e.Value = a?.Value;
                if (Grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn) { e.Value = e.Value is bool b && b; e.FormattingApplied = true; return; }
            }
            if (Grid.Columns[e.ColumnIndex] is DataGridViewCheckBoxColumn || Grid.Columns[e.ColumnIndex] is DataGridViewComboBoxColumn) { ApplyCellStyle(e.RowIndex, col, e.CellStyle); return; }
            var shown = col.ColumnEdit != null && !(col.ColumnEdit is RepositoryItemTextEdit && col.ColumnEdit.GetType() == typeof(RepositoryItemTextEdit)) ? col.ColumnEdit.GetDisplayText(e.Value) : col.DisplayFormat.GetDisplayText(e.Value);
            var d = new CustomColumnDisplayTextEventArgs(col, e.RowIndex, e.Value, shown);
            CustomColumnDisplayText?.Invoke(this, d);
            e.Value = d.DisplayText; e.FormattingApplied = true;
            ApplyCellStyle(e.RowIndex, col, e.CellStyle);
        }
        protected virtual void ApplyCellStyle(int row, GridColumn col, DataGridViewCellStyle style) { }
        /// <summary>Asks CustomUnboundColumnData for (or hands it) the value of an unbound cell.</summary>
        internal CustomColumnDataEventArgs RaiseUnbound(GridColumn col, int row, object value, bool get)
        {
            if (CustomUnboundColumnData == null) return null;
            var a = new CustomColumnDataEventArgs(col, GetDataSourceRowIndex(row), RowObject(row), value, get);
            CustomUnboundColumnData(this, a);
            return a;
        }
        internal void ApplyOptions()
        {
            var g = Grid; if (g == null) return;
            g.ReadOnly = !OptionsBehavior.Editable || OptionsBehavior.ReadOnly;
            g.MultiSelect = OptionsSelection.MultiSelect;
            g.RowHeadersVisible = OptionsView.ShowIndicator;
            g.ColumnHeadersVisible = OptionsView.ShowColumnHeaders;
            g.AutoSizeColumnsMode = OptionsView.ColumnAutoWidth ? DataGridViewAutoSizeColumnsMode.Fill : DataGridViewAutoSizeColumnsMode.None;
            g.AllowUserToAddRows = OptionsView.NewItemRowPosition != Views.Grid.NewItemRowPosition.None && g.DataSource != null && !g.ReadOnly;
            g.AllowUserToDeleteRows = OptionsBehavior.AllowDeleteRows == DefaultBoolean.True;
            g.AllowUserToResizeColumns = OptionsCustomization.AllowColumnResizing;
            g.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            if (Appearance.EvenRow.Options.UseBackColor && OptionsView.EnableAppearanceEvenRow) g.AlternatingRowsDefaultCellStyle.BackColor = Appearance.EvenRow.BackColor;
            if (RowHeight > 0) g.RowTemplate.Height = RowHeight;
        }
        internal void ColumnsChanged() => GridControl?.SyncColumns();
        public override void PopulateColumns()
        {
            var g = GridControl; if (g == null) return;
            Columns.Clear();
            int i = 0;
            foreach (PropertyDescriptor p in g.Fields) { if (p.PropertyType.IsGenericType && typeof(IEnumerable).IsAssignableFrom(p.PropertyType) && p.PropertyType != typeof(string)) continue; var c = CreateColumn(); c.FieldName = p.Name; c.Name = "col" + p.Name; c.Caption = p.DisplayName; c.VisibleIndex = i++; if (!p.IsBrowsable) c.Visible = false; Columns.Add(c); }
        }
        public void PopulateColumns(object dataSource) { PopulateColumns(); }
        public void PopulateColumns(DataTable t) { PopulateColumns(); }

        // rows
        internal object RowObject(int handle)
        {
            var g = Grid;
            if (g != null && handle >= 0 && handle < g.Rows.Count && !g.Rows[handle].IsNewRow) { try { return g.Rows[handle].DataBoundItem; } catch (IndexOutOfRangeException) { } }
            var l = GridControl?.List;
            return l != null && (g == null || g.Rows.Count == 0) && handle >= 0 && handle < l.Count ? l[handle] : null;
        }
        public int RowCount { get { var g = Grid; if (g == null) return 0; var n = g.Rows.Count - (g.AllowUserToAddRows ? 1 : 0); if (n <= 0 && g.DataSource == null) return GridControl?.List?.Count ?? 0; return Math.Max(0, n); } }
        public int DataRowCount => RowCount;
        public bool IsEmpty => RowCount == 0;
        public override object GetRow(int rowHandle) => RowObject(rowHandle);
        public DataRow GetDataRow(int rowHandle) => (RowObject(rowHandle) as DataRowView)?.Row ?? RowObject(rowHandle) as DataRow;
        public object GetFocusedRow() => GetRow(FocusedRowHandle);
        public DataRow GetFocusedDataRow() => GetDataRow(FocusedRowHandle);
        public object FocusedRowObject => GetFocusedRow();
        public int GetDataSourceRowIndex(int rowHandle)
        {
            var o = RowObject(rowHandle);
            if (o is DataRowView v) return v.Row.Table.Rows.IndexOf(v.Row);
            var l = GridControl?.List;
            if (l is DataView dv) return rowHandle;
            return o != null && l != null ? l.IndexOf(o) : rowHandle;
        }
        public int GetFocusedDataSourceRowIndex() => GetDataSourceRowIndex(FocusedRowHandle);
        public int GetRowHandle(int dataSourceIndex)
        {
            for (int r = 0; r < RowCount; r++) if (GetDataSourceRowIndex(r) == dataSourceIndex) return r;
            return GridControl.InvalidRowHandle;
        }
        /// <summary>
        /// Visible index and row handle are the same number in this stub, whereas DevExpress maps
        /// between them through sorting and grouping.
        /// </summary>
        public int GetVisibleRowHandle(int visibleIndex) => visibleIndex;
        public int GetVisibleIndex(int rowHandle) => rowHandle;
        public bool IsValidRowHandle(int h) => h >= 0 && h < RowCount;
        public bool IsDataRow(int h) => IsValidRowHandle(h);
        public bool IsNewItemRow(int h) => h == GridControl.NewItemRowHandle || Grid != null && h >= 0 && h < Grid.Rows.Count && Grid.Rows[h].IsNewRow;
        /// <summary>
        /// Always false here because rows are never grouped, while DevExpress gives true for the
        /// negative handles of group rows.
        /// </summary>
        public bool IsGroupRow(int h) => false;
        public bool IsFilterRow(int h) => h == GridControl.AutoFilterRowHandle;
        public bool IsLastVisibleRow => FocusedRowHandle == RowCount - 1;
        public bool IsFirstRow => FocusedRowHandle == 0;
        public bool IsLastRow => FocusedRowHandle == RowCount - 1;
        public int FocusedRowHandle
        {
            // When the current cell is on the DataGridView's new row, the getter gives that row's
            // index, not GridControl.NewItemRowHandle as DevExpress does. IsNewItemRow accepts
            // both forms.
            get { var g = Grid; if (g?.CurrentCell != null) return g.CurrentCell.RowIndex; return RowCount > 0 ? (g != null && g.Rows.Count > 0 ? g.CurrentRow?.Index ?? 0 : 0) : GridControl.InvalidRowHandle; }
            set
            {
                var g = Grid;
                if (g == null || value < 0 || value >= g.Rows.Count) return;
                var col = g.CurrentCell?.ColumnIndex ?? g.Columns.Cast<DataGridViewColumn>().FirstOrDefault(c => c.Visible)?.Index ?? -1;
                if (col < 0) return;
                try { g.CurrentCell = g.Rows[value].Cells[col]; if (!g.MultiSelect) { g.ClearSelection(); g.Rows[value].Selected = true; } } catch (InvalidOperationException) { }
            }
        }
        public GridColumn FocusedColumn { get => Grid?.CurrentCell == null ? null : GridControl.ColumnOf(Grid.CurrentCell.ColumnIndex); set { var g = Grid; var i = value == null ? -1 : GridControl.IndexOf(value); if (g?.CurrentCell != null && i >= 0) g.CurrentCell = g.Rows[g.CurrentCell.RowIndex].Cells[i]; } }
        public object FocusedValue => GetFocusedRowCellValue(FocusedColumn);
        public object EditingValue { get => Grid?.CurrentCell?.EditedFormattedValue; set { if (Grid?.CurrentCell != null) Grid.CurrentCell.Value = value; } }
        public void MoveFirst() => FocusedRowHandle = 0;
        public void MoveLast() => FocusedRowHandle = RowCount - 1;
        public void MoveNext() => FocusedRowHandle = FocusedRowHandle + 1;
        public void MovePrev() => FocusedRowHandle = FocusedRowHandle - 1;
        public void MoveBy(int d) => FocusedRowHandle = FocusedRowHandle + d;
        public void MakeRowVisible(int h) { if (Grid != null && h >= 0 && h < Grid.Rows.Count && !Grid.Rows[h].Displayed) Grid.FirstDisplayedScrollingRowIndex = h; }
        public void MakeRowVisible(int h, bool invalidate) => MakeRowVisible(h);
        public void MakeColumnVisible(GridColumn c) { var i = GridControl?.IndexOf(c) ?? -1; if (i >= 0 && Grid.Columns[i].Visible) try { Grid.FirstDisplayedScrollingColumnIndex = i; } catch (InvalidOperationException) { } }

        // cells
        public object GetRowCellValue(int rowHandle, GridColumn column)
        {
            if (column == null) return null;
            var row = RowObject(rowHandle);
            if (column.UnboundType != UnboundColumnType.Bound || row == null || FieldValue(row, column.FieldName, out var v) == false)
            {
                var a = RaiseUnbound(column, rowHandle, null, true);
                if (a != null) return a.Value;
                if (row != null && FieldValue(row, column.FieldName, out v)) return v;
                return null;
            }
            return v;
        }
        public object GetRowCellValue(int rowHandle, string fieldName) => GetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName });
        public object GetFocusedRowCellValue(GridColumn c) => GetRowCellValue(FocusedRowHandle, c);
        public object GetFocusedRowCellValue(string f) => GetRowCellValue(FocusedRowHandle, f);
        public string GetRowCellDisplayText(int rowHandle, GridColumn column)
        {
            var v = GetRowCellValue(rowHandle, column);
            var t = column?.ColumnEdit != null ? column.ColumnEdit.GetDisplayText(v) : column?.DisplayFormat.GetDisplayText(v) ?? "";
            var d = new CustomColumnDisplayTextEventArgs(column, rowHandle, v, t);
            CustomColumnDisplayText?.Invoke(this, d);
            return d.DisplayText;
        }
        public string GetRowCellDisplayText(int rowHandle, string f) => GetRowCellDisplayText(rowHandle, Columns.ColumnByFieldName(f));
        public string GetFocusedRowCellDisplayText(GridColumn c) => GetRowCellDisplayText(FocusedRowHandle, c);
        public string GetFocusedRowCellDisplayText(string f) => GetRowCellDisplayText(FocusedRowHandle, f);
        public string GetFocusedDisplayText() => GetFocusedRowCellDisplayText(FocusedColumn);
        public void SetRowCellValue(int rowHandle, GridColumn column, object value)
        {
            if (column == null) return;
            var row = RowObject(rowHandle);
            if (column.UnboundType == UnboundColumnType.Bound && row != null && SetFieldValue(row, column.FieldName, value)) { }
            else RaiseUnbound(column, rowHandle, value, false);
            Grid?.InvalidateRow(Math.Max(0, Math.Min(rowHandle, Grid.Rows.Count - 1)));
            CellValueChanged?.Invoke(this, new CellValueChangedEventArgs(rowHandle, column, value));
        }
        public void SetRowCellValue(int rowHandle, string fieldName, object value) => SetRowCellValue(rowHandle, Columns.ColumnByFieldName(fieldName) ?? new GridColumn { FieldName = fieldName }, value);
        public void SetFocusedRowCellValue(GridColumn c, object v) => SetRowCellValue(FocusedRowHandle, c, v);
        public void SetFocusedRowCellValue(string f, object v) => SetRowCellValue(FocusedRowHandle, f, v);
        public void SetFocusedValue(object v) => SetFocusedRowCellValue(FocusedColumn, v);
        public object GetListSourceRowCellValue(int listSourceRowIndex, GridColumn column)
        {
            var l = GridControl?.List;
            if (l == null || listSourceRowIndex < 0 || listSourceRowIndex >= l.Count) return null;
            // An unbound column's value comes from CustomUnboundColumnData, as the grid shows it.
            if (column.UnboundType != UnboundColumnType.Bound && CustomUnboundColumnData != null)
            {
                var a = new CustomColumnDataEventArgs(column, listSourceRowIndex, l[listSourceRowIndex], null, true);
                CustomUnboundColumnData(this, a);
                return a.Value;
            }
            return FieldValue(l[listSourceRowIndex], column.FieldName, out var v) ? v : null;
        }
        public object GetListSourceRowCellValue(int listSourceRowIndex, string f) => GetListSourceRowCellValue(listSourceRowIndex, new GridColumn { FieldName = f });
        internal static bool FieldValue(object row, string field, out object value)
        {
            value = null;
            if (row is DataRowView v) { if (!v.Row.Table.Columns.Contains(field)) return false; value = v[field]; return true; }
            if (row is DataRow r) { if (!r.Table.Columns.Contains(field)) return false; value = r[field]; return true; }
            var p = TypeDescriptor.GetProperties(row).Find(field ?? "", false);
            if (p == null) return false;
            value = p.GetValue(row); return true;
        }
        static bool SetFieldValue(object row, string field, object value)
        {
            if (row is DataRowView v) { if (!v.Row.Table.Columns.Contains(field)) return false; v.Row[field] = value ?? DBNull.Value; return true; }
            if (row is DataRow r) { if (!r.Table.Columns.Contains(field)) return false; r[field] = value ?? DBNull.Value; return true; }
            var p = TypeDescriptor.GetProperties(row).Find(field ?? "", false);
            if (p == null || p.IsReadOnly) return false;
            p.SetValue(row, value == null || p.PropertyType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType)); return true;
        }

        // selection
        public int[] GetSelectedRows()
        {
            var g = Grid; if (g == null) return new int[0];
            var rows = g.SelectedRows.Cast<DataGridViewRow>().Where(r => !r.IsNewRow).Select(r => r.Index).ToList();
            if (rows.Count == 0) rows = g.SelectedCells.Cast<DataGridViewCell>().Select(c => c.RowIndex).Distinct().ToList();
            if (rows.Count == 0 && FocusedRowHandle >= 0 && RowCount > 0) rows.Add(FocusedRowHandle);
            rows.Sort(); return rows.ToArray();
        }
        public int SelectedRowsCount => GetSelectedRows().Length;
        public void SelectRow(int h) { if (Grid != null && h >= 0 && h < Grid.Rows.Count) Grid.Rows[h].Selected = true; }
        public void UnselectRow(int h) { if (Grid != null && h >= 0 && h < Grid.Rows.Count) Grid.Rows[h].Selected = false; }
        public void SelectRange(int a, int b) { for (int i = Math.Min(a, b); i <= Math.Max(a, b); i++) SelectRow(i); }
        public bool IsRowSelected(int h) => Grid != null && h >= 0 && h < Grid.Rows.Count && Grid.Rows[h].Selected;
        public void ClearSelection() => Grid?.ClearSelection();
        public void SelectAll() => Grid?.SelectAll();
        /// <summary>
        /// BeginSelection and EndSelection do nothing here, whereas DevExpress batches selection
        /// changes between them and raises SelectionChanged once.
        /// </summary>
        public void BeginSelection() { }
        public void EndSelection() { }
        public void InvertRowSelection(int h) { if (IsRowSelected(h)) UnselectRow(h); else SelectRow(h); }

        // editing
        public void AddNewRow()
        {
            var l = GridControl?.List;
            if (l is DataView dv) { var r = dv.AddNew(); r.EndEdit(); }
            else if (GridControl?.DataSource is IBindingList bl && bl.AllowNew) bl.AddNew();
            else if (l != null && !l.IsFixedSize) { var t = l.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))?.GetGenericArguments()[0]; if (t != null) l.Add(Activator.CreateInstance(t)); }
            GridControl.RefreshDataSource();
            var h = RowCount - 1;
            InitNewRow?.Invoke(this, new InitNewRowEventArgs(h));
            FocusedRowHandle = h;
        }
        public void DeleteRow(int h)
        {
            var o = RowObject(h);
            if (o is DataRowView v) v.Delete();
            else { var l = GridControl?.List; if (l != null && o != null && !l.IsFixedSize) l.Remove(o); }
            GridControl.RefreshDataSource();
            RowDeleted?.Invoke(this, new RowObjectEventArgs(h, o));
        }
        public void DeleteSelectedRows() { foreach (var h in Enumerable.Reverse(GetSelectedRows())) DeleteRow(h); }
        public bool UpdateCurrentRow() { Grid?.EndEdit(); (GridControl?.BindingContext?[GridControl.Grid.DataSource ?? new object()] as CurrencyManager)?.EndCurrentEdit(); return true; }
        public void CancelUpdateCurrentRow() => Grid?.CancelEdit();
        public void RefreshRow(int h) { if (Grid != null && h >= 0 && h < Grid.Rows.Count) Grid.InvalidateRow(h); }
        public void RefreshRowCell(int h, GridColumn c) => RefreshRow(h);
        public void InvalidateRow(int h) => RefreshRow(h);
        public void InvalidateRows() => Grid?.Invalidate();
        public void InvalidateRowCell(int h, GridColumn c) => RefreshRow(h);
        public void InvalidateColumnHeader(GridColumn c) => Grid?.Invalidate();
        public void SetColumnError(GridColumn c, string error) { if (Grid?.CurrentRow != null) { var i = c == null ? -1 : GridControl.IndexOf(c); if (i >= 0) Grid.CurrentRow.Cells[i].ErrorText = error; else Grid.CurrentRow.ErrorText = error; } }
        public void ClearColumnErrors() { if (Grid?.CurrentRow != null) { Grid.CurrentRow.ErrorText = ""; foreach (DataGridViewCell c in Grid.CurrentRow.Cells) c.ErrorText = ""; } }
        /// <summary>
        /// Always false in this stub, even after SetColumnError, whereas DevExpress reports whether
        /// the focused row has errors.
        /// </summary>
        public bool HasColumnErrors => false;

        // sorting, filtering
        public void ClearSorting() { foreach (GridColumn c in Columns) c.SortOrder = ColumnSortOrder.None; if (GridControl?.List is DataView dv) dv.Sort = ""; }
        public void ClearGrouping() { foreach (GridColumn c in Columns) c.GroupIndex = -1; }
        /// <summary>
        /// ExpandAllGroups, ExpandGroupLevel and CollapseAllGroups do nothing here, because this
        /// stub never groups rows.
        /// </summary>
        public void ExpandAllGroups() { }
        public void ExpandGroupLevel(int level) { }
        /// <summary>The value of the first grouped column in the row (rows are not grouped here).</summary>
        public object GetGroupRowValue(int rowHandle) => GetRowCellValue(rowHandle, Columns.Cast<GridColumn>().Where(c => c.GroupIndex >= 0).OrderBy(c => c.GroupIndex).FirstOrDefault());
        public object GetGroupRowValue(int rowHandle, GridColumn column) => GetRowCellValue(rowHandle, column);
        /// <summary>
        /// This never returns Partially. A valid row is Visible only when the DataGridView
        /// currently displays it.
        /// </summary>
        public Views.Grid.RowVisibleState IsRowVisible(int rowHandle) => IsValidRowHandle(rowHandle) ? (Grid != null && rowHandle < Grid.Rows.Count && Grid.Rows[rowHandle].Displayed ? Views.Grid.RowVisibleState.Visible : Views.Grid.RowVisibleState.Hidden) : Views.Grid.RowVisibleState.Hidden;
        /// <summary>The handle of the first row whose field equals the value.</summary>
        public int LocateByValue(string fieldName, object value, params OperationCompleted[] completed) { for (int r = 0; r < RowCount; r++) if (Equals(GetRowCellValue(r, fieldName), value) || value != null && Convert.ToString(GetRowCellValue(r, fieldName)) == value.ToString()) return r; return GridControl.InvalidRowHandle; }
        public int LocateByValue(int startRowHandle, GridColumn column, object value) { for (int r = Math.Max(0, startRowHandle); r < RowCount; r++) if (Equals(GetRowCellValue(r, column), value)) return r; return GridControl.InvalidRowHandle; }
        public Views.Grid.GroupFooterShowMode GroupFooterShowMode { get; set; }
        public void CollapseAllGroups() { }
        string filter = "";
        /// <summary>
        /// In this stub the filter is applied only when the source list is a DataView, and it is
        /// read as a DataView.RowFilter expression rather than as DevExpress criteria syntax.
        /// ApplyFilter catches the errors for a string the DataView cannot evaluate and leaves the
        /// old row filter in place.
        /// </summary>
        public string ActiveFilterString { get => filter; set { filter = value ?? ""; ApplyFilter(); ColumnFilterChanged?.Invoke(this, EventArgs.Empty); } }
        /// <summary>
        /// Setting this does not reapply the filter here, whereas DevExpress turns the active
        /// filter on or off as soon as it is set. The new value takes effect on the next
        /// ApplyFilter call.
        /// </summary>
        public bool ActiveFilterEnabled { get; set; } = true;
        public FilterInfo ActiveFilter => new FilterInfo(filter);
        public Data.Filtering.CriteriaOperator ActiveFilterCriteria { get => Data.Filtering.CriteriaOperator.Parse(filter); set => ActiveFilterString = value?.ToString(); }
        public string FindFilterText { get; set; }
        /// <summary>
        /// This only stores the text in this stub, whereas DevExpress filters the rows by it.
        /// ShowFindPanel and HideFindPanel below do nothing.
        /// </summary>
        public void ApplyFindFilter(string text) { FindFilterText = text; }
        public void ClearColumnsFilter() => ActiveFilterString = "";
        public void ShowFindPanel() { }
        public void HideFindPanel() { }
        /// <summary>Applies the filter to a DataView source (criteria written the way DataView.RowFilter reads them).</summary>
        internal void ApplyFilter()
        {
            if (!(GridControl?.List is DataView dv)) return;
            var parts = new List<string>();
            if (ActiveFilterEnabled && !string.IsNullOrWhiteSpace(filter)) parts.Add("(" + filter + ")");
            foreach (GridColumn c in Columns) if (!string.IsNullOrWhiteSpace(c.FilterInfo.FilterString)) parts.Add("(" + c.FilterInfo.FilterString + ")");
            try { dv.RowFilter = string.Join(" AND ", parts); } catch (EvaluateException) { } catch (SyntaxErrorException) { }
        }
        public void BestFitColumns() => Grid?.AutoResizeColumns(DataGridViewAutoSizeColumnsMode.AllCells);
        public void BestFitColumns(bool b) => BestFitColumns();
        public void CopyToClipboard() { var g = Grid; if (g == null) return; g.ClipboardCopyMode = OptionsBehavior.CopyToClipboardWithColumnHeaders ? DataGridViewClipboardCopyMode.EnableWithAutoHeaderText : DataGridViewClipboardCopyMode.EnableWithoutHeaderText; var d = g.GetClipboardContent(); if (d != null) Clipboard.SetDataObject(d); }
        /// <summary>
        /// PasteFromClipboard does nothing in this stub, unlike DevExpress, which pastes clipboard
        /// rows into the view.
        /// </summary>
        public void PasteFromClipboard() { }
        /// <summary>
        /// ShowCustomization, HideCustomization and ShowFilterEditor do nothing here, whereas
        /// DevExpress opens or closes its Customization Form and filter editor dialogs.
        /// </summary>
        public void ShowCustomization() { }
        public void HideCustomization() { }
        public void ShowFilterEditor(GridColumn c) { }

        // layout
        IEnumerable<XElement> LayoutEntries() => Columns.Cast<GridColumn>().Select(c => new XElement("Column", new XAttribute("Name", c.Name ?? c.FieldName), new XAttribute("FieldName", c.FieldName), new XAttribute("Visible", c.Visible), new XAttribute("VisibleIndex", c.VisibleIndex), new XAttribute("Width", c.Width), new XAttribute("SortOrder", c.SortOrder)))
            .Concat(new[] { new XElement("View", new XAttribute("Filter", filter)) });
        void ApplyLayout(IEnumerable<XElement> entries)
        {
            var gc = GridControl; gc?.BeginInit();
            foreach (var e in entries)
            {
                if (e.Name == "View") { filter = LayoutStore.Attr(e, "Filter") ?? ""; continue; }
                var c = Columns.ColumnByName(LayoutStore.Attr(e, "Name")) ?? Columns.ColumnByFieldName(LayoutStore.Attr(e, "FieldName"));
                if (c == null) continue;
                c.Width = LayoutStore.IntAttr(e, "Width", c.Width);
                var vi = LayoutStore.IntAttr(e, "VisibleIndex", -1);
                if (LayoutStore.BoolAttr(e, "Visible", c.Visible) && vi >= 0) c.VisibleIndex = vi; else c.Visible = false;
                if (Enum.TryParse<ColumnSortOrder>(LayoutStore.Attr(e, "SortOrder"), out var so)) c.SortOrder = so;
            }
            gc?.EndInit();
        }
        /// <summary>
        /// The stored layout holds only each column's name, field, visibility, visible index, width
        /// and sort order, plus the view filter, in this stub's own XML. DevExpress stores many
        /// more properties in its own layout format, so a layout written by one is not read
        /// correctly by the other.
        /// </summary>
        public override void SaveLayoutToXml(string path) => LayoutStore.SaveFile(path, "GridView", LayoutEntries());
        public override void RestoreLayoutFromXml(string path) => ApplyLayout(LayoutStore.LoadFile(path));
        public override void SaveLayoutToStream(Stream s) => LayoutStore.Save(s, "GridView", LayoutEntries());
        public override void RestoreLayoutFromStream(Stream s) => ApplyLayout(LayoutStore.Load(s).ToList());
        public override void SaveLayoutToRegistry(string path) => LayoutStore.SaveRegistry(path, "GridView", LayoutEntries());
        public override void RestoreLayoutFromRegistry(string path) => ApplyLayout(LayoutStore.LoadRegistry(path));
        internal void RaiseCustomSummary(CustomSummaryEventArgs a) => CustomSummaryCalculate?.Invoke(this, a);
    }
    public partial class GridClusterDesigner { }
    public partial class CustomColumnSortEventArgs : EventArgs { public GridColumn Column { get; set; } public object Value1 { get; set; } public object Value2 { get; set; } public int Result { get; set; } public bool Handled { get; set; } public int ListSourceRowIndex1 { get; set; } public ColumnSortOrder SortOrder { get; set; } }
    public partial class CustomRowFilterEventArgs : EventArgs { public int ListSourceRow { get; set; } public bool Visible { get; set; } public bool Handled { get; set; } }

    public partial class FocusedRowChangedEventArgs : EventArgs { public FocusedRowChangedEventArgs(int prev, int focused) { PrevFocusedRowHandle = prev; FocusedRowHandle = focused; } public int PrevFocusedRowHandle { get; } public int FocusedRowHandle { get; } }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
    public partial class FocusedColumnChangedEventArgs : EventArgs { public FocusedColumnChangedEventArgs(GridColumn prev, GridColumn focused) { PrevFocusedColumn = prev; FocusedColumn = focused; } public GridColumn PrevFocusedColumn { get; } public GridColumn FocusedColumn { get; } }
    public delegate void FocusedColumnChangedEventHandler(object sender, FocusedColumnChangedEventArgs e);
    public partial class CellValueChangedEventArgs : EventArgs { public CellValueChangedEventArgs(int rowHandle, GridColumn column, object value) { RowHandle = rowHandle; Column = column; Value = value; } public int RowHandle { get; } public GridColumn Column { get; } public object Value { get; } }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public partial class CustomColumnDataEventArgs : EventArgs
    {
        public CustomColumnDataEventArgs(GridColumn column, int listSourceRow, object row, object value, bool isGet) { Column = column; ListSourceRowIndex = listSourceRow; Row = row; Value = value; IsGetData = isGet; }
        public GridColumn Column { get; }
        public int ListSourceRowIndex { get; }
        public object Row { get; }
        public object Value { get; set; }
        public bool IsGetData { get; }
        public bool IsSetData => !IsGetData;
    }
    public delegate void CustomColumnDataEventHandler(object sender, CustomColumnDataEventArgs e);
    public partial class CustomColumnDisplayTextEventArgs : EventArgs { public CustomColumnDisplayTextEventArgs(GridColumn c, int row, object v, string t) { Column = c; ListSourceRowIndex = row; Value = v; DisplayText = t; } public GridColumn Column { get; } public int ListSourceRowIndex { get; } public int GroupRowHandle => 0; public bool IsForGroupRow => false; public object Value { get; } public string DisplayText { get; set; } }
    public delegate void CustomColumnDisplayTextEventHandler(object sender, CustomColumnDisplayTextEventArgs e);
    public partial class RowObjectEventArgs : EventArgs { public RowObjectEventArgs(int h, object row) { RowHandle = h; Row = row; } public int RowHandle { get; } public object Row { get; } }
    public delegate void RowObjectEventHandler(object sender, RowObjectEventArgs e);
    public partial class RowAllowEventArgs : EventArgs { public RowAllowEventArgs(int h, bool allow) { RowHandle = h; Allow = allow; } public int RowHandle { get; } public bool Allow { get; set; } }
    public delegate void RowAllowEventHandler(object sender, RowAllowEventArgs e);
    public partial class ValidateRowEventArgs : RowObjectEventArgs { public ValidateRowEventArgs(int h, object row) : base(h, row) { } public bool Valid { get; set; } = true; public string ErrorText { get; set; } }
    public delegate void ValidateRowEventHandler(object sender, ValidateRowEventArgs e);
    public partial class InvalidRowExceptionEventArgs : EventArgs { public InvalidRowExceptionEventArgs(string text, int h) { ErrorText = text; RowHandle = h; } public string ErrorText { get; set; } public int RowHandle { get; } public XtraEditors.Controls.ExceptionMode ExceptionMode { get; set; } = XtraEditors.Controls.ExceptionMode.DisplayError; public string WindowCaption { get; set; } public object Row => null; }
    public delegate void InvalidRowExceptionEventHandler(object sender, InvalidRowExceptionEventArgs e);
    public partial class BaseContainerValidateEditorEventArgs : EventArgs { public BaseContainerValidateEditorEventArgs(object v) { Value = v; } public object Value { get; set; } public bool Valid { get; set; } = true; public string ErrorText { get; set; } }
    public delegate void BaseContainerValidateEditorEventHandler(object sender, BaseContainerValidateEditorEventArgs e);
    public partial class InitNewRowEventArgs : EventArgs { public InitNewRowEventArgs(int h) { RowHandle = h; } public int RowHandle { get; } }
    public delegate void InitNewRowEventHandler(object sender, InitNewRowEventArgs e);
    public partial class ColumnEventArgs : EventArgs { public ColumnEventArgs(GridColumn c) { Column = c; } public GridColumn Column { get; } }
    public delegate void ColumnEventHandler(object sender, ColumnEventArgs e);
    public partial class StyleFormatCondition { }
    public partial class StyleFormatConditionCollection : List<StyleFormatCondition> { public void AddRange(StyleFormatCondition[] c) => base.AddRange(c); }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    using DevExpress.XtraGrid.Views.Base;
    public enum NewItemRowPosition { None, Top, Bottom }
    public enum GroupFooterShowMode { Hidden, VisibleIfExpanded, VisibleAlways }
    public enum DrawFocusRectStyle { None, CellFocus, RowFocus, RowFullFocus }
    public enum GridMultiSelectMode { RowSelect, CellSelect, CheckBoxRowSelect }
    public enum GridEditingMode { Default, Inplace, EditForm, EditFormInplace, EditFormInplaceHideCurrentRow }
    public enum EditFormModes { Default, Allow, Deny }
    public enum GridMenuType { User, Summary, Column, Group, Row }
    public enum RowVisibleState { Hidden, Visible, Partially }
    public partial class GridColumnImageOptions : XtraEditors.BaseImageOptions { }
    public partial class GridViewMenu : DXPopupMenu
    {
        public GridViewMenu() { }
        public GridViewMenu(GridView view) { View = view; }
        public GridView View { get; }
        public GridMenuType MenuType { get; set; }
        /// <summary>
        /// Init does nothing in this stub.
        /// </summary>
        public void Init(object o) { }
    }
    public partial class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(GridMenuType type, GridViewMenu menu, GridHitInfo hit, Point p) { MenuType = type; Menu = menu; HitInfo = hit; Point = p; }
        public GridMenuType MenuType { get; }
        public GridViewMenu Menu { get; set; }
        public GridHitInfo HitInfo { get; }
        public Point Point { get; }
        public bool Allow { get; set; } = true;
        public int FocusedRowHandle => HitInfo?.RowHandle ?? GridControl.InvalidRowHandle;
    }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
    public partial class RowCellStyleEventArgs : EventArgs { public RowCellStyleEventArgs(int h, GridColumn c, AppearanceObject a) { RowHandle = h; Column = c; Appearance = a; } public void CombineAppearance(AppearanceObject a) { if (a.Options.UseBackColor) Appearance.BackColor = a.BackColor; if (a.Options.UseForeColor) Appearance.ForeColor = a.ForeColor; if (a.Options.UseFont) Appearance.Font = a.Font; } public int RowHandle { get; } public GridColumn Column { get; } public AppearanceObject Appearance { get; } public GridRowCellState State { get; set; } public object CellValue { get; set; } }
    [Flags] public enum GridRowCellState { Default = 0, Focused = 1, Selected = 2, FocusedCell = 4, FocusedAndGridFocused = 8, GridFocused = 16, Dirty = 32, Even = 64, Odd = 128 }
    public delegate void RowCellStyleEventHandler(object sender, RowCellStyleEventArgs e);
    public partial class RowStyleEventArgs : EventArgs { public RowStyleEventArgs(int h, AppearanceObject a) { RowHandle = h; Appearance = a; } public int RowHandle { get; } public AppearanceObject Appearance { get; } public GridRowCellState State { get; set; } public bool HighPriority { get; set; } }
    public delegate void RowStyleEventHandler(object sender, RowStyleEventArgs e);
    public partial class RowClickEventArgs : MouseEventArgs { public RowClickEventArgs(MouseEventArgs e, int h) : base(e.Button, e.Clicks, e.X, e.Y, e.Delta) { RowHandle = h; } public int RowHandle { get; } public bool Handled { get; set; } public GridHitInfo HitInfo { get; set; } }
    public delegate void RowClickEventHandler(object sender, RowClickEventArgs e);
    public partial class RowCellClickEventArgs : RowClickEventArgs { public RowCellClickEventArgs(MouseEventArgs e, int h, GridColumn c) : base(e, h) { Column = c; } public GridColumn Column { get; } public object CellValue { get; set; } }
    public delegate void RowCellClickEventHandler(object sender, RowCellClickEventArgs e);
    public partial class RowIndicatorCustomDrawEventArgs : EventArgs { public RowIndicatorCustomDrawEventArgs() { } public RowIndicatorInfo Info { get; } = new RowIndicatorInfo(); public int RowHandle { get; set; } public bool Handled { get; set; } public Graphics Graphics { get; set; } public Utils.Drawing.GraphicsCache Cache { get; set; } public Rectangle Bounds { get; set; } public AppearanceObject Appearance { get; } = new AppearanceObject(); }
    public partial class RowIndicatorInfo { public string DisplayText { get; set; } public int ImageIndex { get; set; } public bool IsRowIndicator { get; set; } = true; public AppearanceObject Appearance { get; } = new AppearanceObject(); }
    public delegate void RowIndicatorCustomDrawEventHandler(object sender, RowIndicatorCustomDrawEventArgs e);
    public partial class MasterRowGetLevelDefaultViewEventArgs : EventArgs { public int RowHandle { get; set; } public int RelationIndex { get; set; } public BaseView DefaultView { get; set; } }
    public delegate void MasterRowGetLevelDefaultViewEventHandler(object sender, MasterRowGetLevelDefaultViewEventArgs e);
    public partial class MasterRowGetChildListEventArgs : EventArgs { public int RowHandle { get; set; } public int RelationIndex { get; set; } public IList ChildList { get; set; } }
    public delegate void MasterRowGetChildListEventHandler(object sender, MasterRowGetChildListEventArgs e);
    public partial class MasterRowGetRelationNameEventArgs : EventArgs { public int RowHandle { get; set; } public int RelationIndex { get; set; } public string RelationName { get; set; } }
    public delegate void MasterRowGetRelationNameEventHandler(object sender, MasterRowGetRelationNameEventArgs e);
    public partial class MasterRowCanExpandEventArgs : EventArgs { public int RowHandle { get; set; } public int RelationIndex { get; set; } public bool Allow { get; set; } = true; }
    public delegate void MasterRowCanExpandEventHandler(object sender, MasterRowCanExpandEventArgs e);
    public partial class MasterRowGetRelationCountEventArgs : EventArgs { public int RowHandle { get; set; } public int RelationCount { get; set; } }
    public delegate void MasterRowGetRelationCountEventHandler(object sender, MasterRowGetRelationCountEventArgs e);
    public partial class CustomMasterRowEventArgs : EventArgs { public int RowHandle { get; set; } public int RelationIndex { get; set; } }
    public delegate void CustomMasterRowEventHandler(object sender, CustomMasterRowEventArgs e);
    public partial class MasterRowEmptyEventArgs : EventArgs { public int RowHandle { get; set; } public int RelationIndex { get; set; } public bool IsEmpty { get; set; } }
    public delegate void MasterRowEmptyEventHandler(object sender, MasterRowEmptyEventArgs e);
    public partial class ShowingPopupEditFormEventArgs : EventArgs { public Form EditForm { get; set; } public bool Allow { get; set; } = true; public int RowHandle { get; set; } }
    public delegate void ShowingPopupEditFormEventHandler(object sender, ShowingPopupEditFormEventArgs e);
    public partial class CalcRowHeightEventArgs : EventArgs { public int RowHandle { get; set; } public int RowHeight { get; set; } }
    public delegate void RowHeightEventHandler(object sender, CalcRowHeightEventArgs e);
    public partial class GridViewOptionsView : ColumnViewOptionsView { }

    /// <summary>The table view.</summary>
    public partial class GridView : ColumnView
    {
        public GridView() { }
        public GridView(GridControl grid) { GridControl = grid; }
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event RowCellStyleEventHandler RowCellStyle;
        public event RowStyleEventHandler RowStyle;
        public event RowClickEventHandler RowClick;
        public event RowCellClickEventHandler RowCellClick;
        public event RowCellCustomDrawEventHandler CustomDrawCell, CustomDrawFooterCell, CustomDrawGroupRow, CustomDrawColumnHeader;
        public event RowIndicatorCustomDrawEventHandler CustomDrawRowIndicator;
        public event CustomRowCellEditEventHandler CustomRowCellEdit;
        public event MasterRowGetLevelDefaultViewEventHandler MasterRowGetLevelDefaultView;
        public event MasterRowGetChildListEventHandler MasterRowGetChildList;
        public event MasterRowGetRelationNameEventHandler MasterRowGetRelationName, MasterRowGetRelationDisplayCaption;
        public event MasterRowCanExpandEventHandler MasterRowExpanding;
        public event MasterRowGetRelationCountEventHandler MasterRowGetRelationCount;
        public event CustomMasterRowEventHandler MasterRowExpanded, MasterRowCollapsed;
        public event MasterRowEmptyEventHandler MasterRowEmpty;
        public event ShowingPopupEditFormEventHandler ShowingPopupEditForm;
        public event RowHeightEventHandler CalcRowHeight;
        public event EventHandler GroupRowExpanded, GroupRowCollapsed;
        /// <summary>
        /// The master-detail members do nothing or report no detail in this stub, whereas
        /// DevExpress expands detail views from the data source's relations.
        /// </summary>
        public bool IsMasterRow(int h) => false;
        public bool GetMasterRowExpanded(int h) => false;
        public void ExpandMasterRow(int h) { }
        public void ExpandMasterRow(int h, int relation) { }
        public void CollapseMasterRow(int h) { }
        public void SetMasterRowExpanded(int h, bool e) { }
        public BaseView GetVisibleDetailView(int h) => null;
        public BaseView GetDetailView(int h, int relation) => null;
        /// <summary>
        /// ShowPopupEditForm and HidePopupEditForm do nothing here.
        /// </summary>
        public void ShowPopupEditForm() { }
        public void HidePopupEditForm() { }
        /// <summary>
        /// Group rows do not exist in this stub, so these members do nothing or return an invalid
        /// handle, zero or false.
        /// </summary>
        public void ExpandGroupRow(int h) { }
        public void CollapseGroupRow(int h) { }
        public int GetParentRowHandle(int h) => GridControl.InvalidRowHandle;
        public int GetChildRowCount(int h) => 0;
        public int GetChildRowHandle(int h, int i) => GridControl.InvalidRowHandle;
        public bool GetRowExpanded(int h) => false;
        public void SetRowExpanded(int h, bool e) { }
        /// <summary>
        /// View state is not kept here: GetViewState gives null and GetViewStateString gives an
        /// empty string.
        /// </summary>
        public void SetViewState(object state) { }
        public object GetViewState() => null;
        public string GetViewStateString() => "";
        public void SetViewStateString(string s) { }
        /// <summary>
        /// Always null here, and GetRowLevel below always gives 0 because rows have no nesting.
        /// </summary>
        public Image GetThumbnail(int h, GridColumn c) => null;
        public int GetRowLevel(int h) => 0;
        public Rectangle GetRowBounds(int h) => Grid != null && h >= 0 && h < Grid.Rows.Count ? Grid.GetRowDisplayRectangle(h, false) : Rectangle.Empty;
        protected override void ApplyCellStyle(int row, GridColumn col, DataGridViewCellStyle style)
        {
            // Only back color, fore color and font from RowStyle and RowCellStyle reach the cell.
            // These handlers run only while the DataGridView formats a cell, whereas DevExpress
            // applies the full appearance when it paints.
            if (Grid.Rows[row].IsNewRow) row = GridControl.NewItemRowHandle;
            if (RowStyle != null) { var a = new RowStyleEventArgs(row, new AppearanceObject()); RowStyle(this, a); Apply(a.Appearance, style); }
            if (RowCellStyle != null) { var a = new RowCellStyleEventArgs(row, col, new AppearanceObject()) { CellValue = GetRowCellValue(row, col) }; RowCellStyle(this, a); Apply(a.Appearance, style); }
        }
        static void Apply(AppearanceObject a, DataGridViewCellStyle s)
        {
            if (a.Options.UseBackColor) s.BackColor = a.BackColor;
            if (a.Options.UseForeColor) s.ForeColor = a.ForeColor;
            if (a.Options.UseFont) s.Font = a.Font;
        }
        protected override void OnGridMouseUp(object sender, MouseEventArgs e)
        {
            var hit = CalcHitInfo(e.Location);
            if (e.Button == MouseButtons.Left && hit.InRow) { var a = new RowClickEventArgs(e, hit.RowHandle) { HitInfo = hit }; RowClick?.Invoke(this, a); if (hit.InRowCell) RowCellClick?.Invoke(this, new RowCellClickEventArgs(e, hit.RowHandle, hit.Column)); }
            if (e.Button != MouseButtons.Right) return;
            if (hit.InRow && !IsRowSelected(hit.RowHandle)) FocusedRowHandle = hit.RowHandle;
            var type = hit.InColumnPanel ? GridMenuType.Column : hit.InRow ? GridMenuType.Row : hit.InFooter ? GridMenuType.Summary : GridMenuType.User;
            var menu = new GridViewMenu(this) { MenuType = type };
            var args = new PopupMenuShowingEventArgs(type, menu, hit, e.Location);
            PopupMenuShowing?.Invoke(this, args);
            if (args.Allow && args.Menu != null && args.Menu.Items.Count > 0) args.Menu.ShowPopup(Grid, e.Location);
        }
        /// <summary>
        /// Only cells, row headers, column headers and the top-left corner are told apart here.
        /// Every other point, including footers and scroll bars, becomes EmptyRow, so InFooter is
        /// never true for a result of this method, unlike DevExpress hit testing.
        /// </summary>
        public GridHitInfo CalcHitInfo(Point p)
        {
            var h = new GridHitInfo { HitPoint = p, View = this };
            var g = Grid; if (g == null) return h;
            var t = g.HitTest(p.X, p.Y);
            h.Column = GridControl.ColumnOf(t.ColumnIndex);
            if (t.Type == DataGridViewHitTestType.Cell) { h.RowHandle = t.RowIndex; h.HitTest = GridHitTest.RowCell; }
            else if (t.Type == DataGridViewHitTestType.RowHeader) { h.RowHandle = t.RowIndex; h.HitTest = GridHitTest.RowIndicator; }
            else if (t.Type == DataGridViewHitTestType.ColumnHeader) h.HitTest = GridHitTest.Column;
            else if (t.Type == DataGridViewHitTestType.TopLeftHeader) h.HitTest = GridHitTest.ColumnPanel;
            else h.HitTest = GridHitTest.EmptyRow;
            return h;
        }
        public GridHitInfo CalcHitInfo(int x, int y) => CalcHitInfo(new Point(x, y));
        public void FocusInvalidRow() { }
        public new GridViewOptionsView OptionsView2 => null;
    }
}

namespace DevExpress.XtraGrid.Views.Grid.ViewInfo
{
    using DevExpress.XtraGrid.Views.Base;
    public enum GridHitTest { None, Column, ColumnEdge, ColumnFilterButton, ColumnPanel, RowCell, RowIndicator, RowGroupButton, Row, RowPreview, RowDetail, RowDetailIndicator, EmptyRow, GroupPanel, GroupPanelColumn, Footer, CellButton, MasterTabPageHeader, RowFooter, FooterCell, VScrollBar, HScrollBar, FilterPanel, ViewCaption, RowGroupCheckSelector, RowEdge }
    /// <summary>What lies under a point of the grid.</summary>
    public partial class GridHitInfo
    {
        public GridHitInfo() { }
        public Point HitPoint { get; set; }
        public GridHitTest HitTest { get; set; }
        public int RowHandle { get; set; } = GridControl.InvalidRowHandle;
        public GridColumn Column { get; set; }
        public BaseView View { get; set; }
        public bool InRow => HitTest == GridHitTest.RowCell || HitTest == GridHitTest.RowIndicator || HitTest == GridHitTest.Row || HitTest == GridHitTest.RowGroupButton;
        public bool InRowCell => HitTest == GridHitTest.RowCell;
        public bool InDataRow => InRow && RowHandle >= 0;
        /// <summary>
        /// InGroupRow, InGroupColumn and InGroupPanel are always false in this stub, which has no
        /// grouping.
        /// </summary>
        public bool InGroupRow => false;
        public bool InColumn => HitTest == GridHitTest.Column;
        public bool InColumnPanel => HitTest == GridHitTest.Column || HitTest == GridHitTest.ColumnPanel;
        public bool InGroupColumn => false;
        public bool InFooter => HitTest == GridHitTest.Footer || HitTest == GridHitTest.FooterCell;
        public bool InGroupPanel => false;
        public bool IsValid => HitTest != GridHitTest.None;
        public Rectangle Bounds { get; set; }
    }
    public partial class GridViewInfo : BaseViewInfo { }
    public partial class GridCellInfo { public int RowHandle { get; set; } public GridColumn Column { get; set; } public Rectangle Bounds { get; set; } public object CellValue { get; set; } }
}
