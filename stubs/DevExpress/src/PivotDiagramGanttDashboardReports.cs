// Stand-in for DevExpress pivot grid, diagram, Gantt, dashboard and reports (WinForms): plain controls that keep
// what the code gives them so it runs (no pivot engine, diagram renderer, Gantt chart or report designer).
// Own code written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace DevExpress.XtraPivotGrid
{
    public enum PivotArea { RowArea, ColumnArea, FilterArea, DataArea }
    public enum PivotSummaryType { Count, Sum, Min, Max, Average, StdDev, StdDevp, Var, Varp, Custom }
    public enum PivotGroupInterval { Default, Date, DateDay, DateMonth, DateYear, Alphabetical, Numeric }
    public partial class PivotGridOptionsBase { public bool ShowColumnGrandTotals { get; set; } = true; public bool ShowRowGrandTotals { get; set; } = true; public bool ShowColumnTotals { get; set; } = true; public bool ShowRowTotals { get; set; } = true; public bool ShowFilterHeaders { get; set; } = true; public bool ShowDataHeaders { get; set; } = true; public bool ShowColumnHeaders { get; set; } = true; public bool ShowRowHeaders { get; set; } = true; public bool AllowDrag { get; set; } = true; public bool AllowExpand { get; set; } = true; public bool AllowFilter { get; set; } = true; public bool AllowSort { get; set; } = true; public Customization.CustomizationFormStyle CustomizationFormStyle { get; set; } public bool MultiSelect { get; set; } public bool ProvideDataByColumns { get; set; } public bool ProvideColumnGrandTotals { get; set; } public bool ProvideRowGrandTotals { get; set; } public int MaxAllowedSeriesCount { get; set; } public bool StoreAllOptions { get; set; } public bool StoreAppearance { get; set; } public bool StoreDataSettings { get; set; } public bool StoreVisualOptions { get; set; } public bool StoreLayoutOptions { get; set; } public bool ApplyBestFitOnFieldDragging { get; set; } public bool CopyToClipboardWithFieldValues { get; set; } public bool CellSelection { get; set; } = true; public bool ShowFieldHints { get; set; } public bool DrawFocusedCellRect { get; set; } public bool EnableHeaderMenu { get; set; } = true; public bool EnableFieldValueMenu { get; set; } = true; public bool EnableFormatRulesMenu { get; set; } public bool ShowHiddenItemsInCustomizationForm { get; set; } public bool AddNewGroups { get; set; } public bool AllowFilterInCustomizationForm { get; set; } public bool AllowSortInCustomizationForm { get; set; } public DefaultBoolean AutoExpandGroups { get; set; } public bool AutoTransposeChart { get; set; } public bool CaseSensitive { get; set; } public XtraGrid.Views.Base.OptionsColumnLayout Columns { get; } = new XtraGrid.Views.Base.OptionsColumnLayout(); public bool EnableAppearanceFocusedCell { get; set; } public int FilterSeparatorBarPadding { get; set; } public string LayoutVersion { get; set; } public DefaultBoolean PrintFilterHeaders { get; set; } public bool ProvideColumnTotals { get; set; } public bool ProvideDataFieldsOnSeries { get; set; } public bool ProvideRowCustomTotals { get; set; } public bool ProvideRowTotals { get; set; } public bool StoreFormatRules { get; set; } public bool UseAsyncMode { get; set; } }
    public partial class PivotGridField : Component
    {
        public PivotGridField() { }
        public PivotGridField(string fieldName, PivotArea area) { FieldName = fieldName; Area = area; Caption = fieldName; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public string Name { get; set; }
        public PivotArea Area { get; set; }
        public int AreaIndex { get; set; }
        public bool Visible { get; set; } = true;
        public int Width { get; set; } = 100;
        public PivotSummaryType SummaryType { get; set; }
        public PivotGroupInterval GroupInterval { get; set; }
        public FormatInfo CellFormat { get; } = new FormatInfo();
        public FormatInfo ValueFormat { get; } = new FormatInfo();
        public FormatInfo GrandTotalCellFormat { get; } = new FormatInfo();
        public FormatInfo TotalCellFormat { get; } = new FormatInfo();
        public FormatInfo TotalValueFormat { get; } = new FormatInfo();
        public global::DevExpress.Data.UnboundColumnType UnboundType { get; set; }
        public string UnboundExpression { get; set; }
        public string UnboundFieldName { get; set; }
        public object Tag { get; set; }
        public PivotGridOptionsBase Options { get; } = new PivotGridOptionsBase();
        public global::DevExpress.Data.ColumnSortOrder SortOrder { get; set; }
        public object FilterValues { get; } = new object();
    }
    public partial class PivotGridFieldCollection : List<PivotGridField> { public void AddRange(PivotGridField[] f) => base.AddRange(f); public PivotGridField Add(string fieldName, PivotArea area) { var f = new PivotGridField(fieldName, area); Add(f); return f; } public PivotGridField this[string name] => this.FirstOrDefault(f => f.FieldName == name || f.Name == name); public PivotGridField GetFieldByName(string name) => this[name]; }
    public partial class PivotDrillDownDataRow { public PivotDrillDownDataRow(object row) { Row = row; } readonly object Row; public object this[string field] => XtraGrid.Views.Base.ColumnView.FieldValue(Row, field, out var v) ? v : null; public object this[int i] => null; public int ListSourceRowIndex { get; set; } }
    public partial class PivotDrillDownDataSource : IEnumerable<PivotDrillDownDataRow>, IDisposable { readonly List<PivotDrillDownDataRow> rows; public PivotDrillDownDataSource(IEnumerable<object> rows) { this.rows = rows.Select(r => new PivotDrillDownDataRow(r)).ToList(); } public int RowCount => rows.Count; public PivotDrillDownDataRow this[int i] => rows[i]; public IEnumerator<PivotDrillDownDataRow> GetEnumerator() => rows.GetEnumerator(); IEnumerator IEnumerable.GetEnumerator() => GetEnumerator(); public void Dispose() { } }
    public partial class PivotCellEventArgs : EventArgs { public PivotGridField DataField { get; set; } public PivotGridField ColumnField { get; set; } public PivotGridField RowField { get; set; } public object Value { get; set; } public int ColumnIndex { get; set; } public int RowIndex { get; set; } public PivotDrillDownDataSource CreateDrillDownDataSource() => new PivotDrillDownDataSource(new object[0]); }
    public delegate void PivotCellEventHandler(object sender, PivotCellEventArgs e);
    public partial class CustomFieldDataEventArgs : EventArgs { public PivotGridField Field { get; set; } public int ListSourceRowIndex { get; set; } public object Value { get; set; } public object GetListSourceColumnValue(string f) => null; }
    public delegate void CustomFieldDataEventHandler(object sender, CustomFieldDataEventArgs e);
    public partial class CustomizationFormShowingEventArgs : EventArgs { public Form CustomizationForm { get; set; } public bool Handled { get; set; } public Control ParentControl { get; set; } public bool Cancel { get; set; } }
    public delegate void CustomizationFormShowingEventHandler(object sender, CustomizationFormShowingEventArgs e);
    public partial class PivotGridMenuEventArgs : EventArgs { public Utils.Menu.DXPopupMenu Menu { get; set; } public PivotGridField Field { get; set; } public PivotArea Area { get; set; } public bool Allow { get; set; } = true; public Point Point { get; set; } public PivotGridMenuType MenuType { get; set; } }
    public enum PivotGridMenuType { Header, HeaderArea, FieldValue, Cell }
    public delegate void PivotGridMenuEventHandler(object sender, PivotGridMenuEventArgs e);
    public partial class PivotGridCells { public int ColumnCount => 0; public int RowCount => 0; public Point FocusedCell { get; set; } public Rectangle Selection { get; set; } public PivotCellEventArgs GetCellInfo(int c, int r) => new PivotCellEventArgs { ColumnIndex = c, RowIndex = r }; public PivotGridMultiSelection MultiSelection { get; } = new PivotGridMultiSelection(); }
    public partial class PivotGridMultiSelection { public List<Point> SelectedCells { get; } = new List<Point>(); }
    /// <summary>A pivot grid (plain: keeps its fields and data source; shows the source rows in a DataGridView).</summary>
    public partial class PivotGridControl : UserControl, ISupportInitialize
    {
        readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, BackgroundColor = SystemColors.Window };
        object ds;
        public PivotGridControl() { Controls.Add(grid); }
        public PivotGridFieldCollection Fields { get; } = new PivotGridFieldCollection();
        /// <summary>
        /// Any exception from binding the inner DataGridView is swallowed, so a source it cannot
        /// show is still kept for RetrieveFields and drill-down. The real pivot grid summarises the
        /// source into cells rather than listing its raw rows.
        /// </summary>
        public object DataSource { get => ds; set { ds = value; try { grid.DataSource = value; } catch (Exception) { } } }
        public string DataMember { get; set; }
        public PivotGridCells Cells { get; } = new PivotGridCells();
        public PivotGridOptionsBase OptionsView { get; } = new PivotGridOptionsBase();
        public PivotGridOptionsBase OptionsBehavior { get; } = new PivotGridOptionsBase();
        public PivotGridOptionsBase OptionsCustomization { get; } = new PivotGridOptionsBase();
        public PivotGridOptionsBase OptionsChartDataSource { get; } = new PivotGridOptionsBase();
        public PivotGridOptionsBase OptionsLayout { get; } = new PivotGridOptionsBase();
        public PivotGridOptionsBase OptionsData { get; } = new PivotGridOptionsBase();
        public PivotGridOptionsBase OptionsSelection { get; } = new PivotGridOptionsBase();
        public PivotGridOptionsBase OptionsPrint { get; } = new PivotGridOptionsBase();
        public PivotGridOptionsBase OptionsMenu { get; } = new PivotGridOptionsBase();
        public XtraGrid.Views.Base.AppearanceCollection Appearance { get; } = new XtraGrid.Views.Base.AppearanceCollection();
        public object MenuManager { get; set; }
        /// <summary>
        /// This stub never raises these events or the other events declared below. The real pivot
        /// grid raises them on user clicks, focus and selection changes, field moves, unbound field
        /// data, customization form display and header or cell menus.
        /// </summary>
        public event PivotCellEventHandler CellDoubleClick, CellClick;
        public event EventHandler FocusedCellChanged, CellSelectionChanged, FieldAreaChanged;
        public event CustomFieldDataEventHandler CustomUnboundFieldData;
        public event CustomizationFormShowingEventHandler CustomizationFormShowing, ShowingCustomizationForm;
        public string OLAPConnectionString { get; set; }
        public List<PivotGridField> GetFieldsByArea(PivotArea area) => Fields.Where(f => f.Area == area).OrderBy(f => f.AreaIndex).ToList();
        public event PivotGridMenuEventHandler PopupMenuShowing;
        public void RetrieveFields() { Fields.Clear(); var t = (ds as DataTable) ?? (ds as DataView)?.Table; if (t != null) foreach (DataColumn c in t.Columns) Fields.Add(c.ColumnName, PivotArea.FilterArea); }
        public void RetrieveFields(PivotArea area, bool visible) { RetrieveFields(); foreach (var f in Fields) { f.Area = area; f.Visible = visible; } }
        public PivotDrillDownDataSource CreateDrillDownDataSource() => new PivotDrillDownDataSource(((ds as DataTable)?.DefaultView as IEnumerable ?? ds as IEnumerable ?? new object[0]).Cast<object>());
        /// <summary>
        /// The column and row are ignored, so every cell drills down to the whole source. That
        /// source is a DataTable's default view, else any enumerable source, else no rows. The real
        /// control returns only the rows behind the chosen cell.
        /// </summary>
        public PivotDrillDownDataSource CreateDrillDownDataSource(int col, int row) => CreateDrillDownDataSource();
        public void RefreshData() => grid.Refresh();
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public void BeginInit() { }
        public void EndInit() { }
        public void BestFit() => grid.AutoResizeColumns();
        public void FieldsCustomization() { }
        public void FieldsCustomization(Control parent) { }
        /// <summary>
        /// The preview methods here open no window, unlike the real control, which shows a print
        /// preview of the pivot grid.
        /// </summary>
        public void ShowRibbonPrintPreview() { }
        public void ShowPrintPreview() { }
        /// <summary>
        /// These exports write no file in this stub, unlike the real control, which writes the
        /// grid's contents to the given path.
        /// </summary>
        public void ExportToXlsx(string path) { }
        public void ExportToCsv(string path) { }
        /// <summary>
        /// None of the layout save or restore methods here writes or reads anything. A stream stays
        /// untouched, and a restore leaves fields and options as they are, whereas the real control
        /// persists the field arrangement and options.
        /// </summary>
        public void SaveLayoutToStream(Stream s) { }
        public void RestoreLayoutFromStream(Stream s) { }
        public void SaveLayoutToStream(Stream s, OptionsLayoutBase o) { }
        public void RestoreLayoutFromStream(Stream s, OptionsLayoutBase o) { }
        public void SaveLayoutToXml(string p) { }
        public void RestoreLayoutFromXml(string p) { }
        /// <summary>
        /// The clipboard is left unchanged here, while the real control copies the selected cells.
        /// </summary>
        public void CopySelectionToClipboard() { }
    }
}
namespace DevExpress.XtraPivotGrid.Customization { public enum CustomizationFormStyle { Simple, Excel2007 } }

namespace DevExpress.Diagram.Core
{
    public enum Direction { Right, Left, Up, Down }
    public sealed partial class ConnectorType { ConnectorType(string n) { Name = n; } public string Name { get; } public override string ToString() => Name; public static readonly ConnectorType Straight = new ConnectorType("Straight"), RightAngle = new ConnectorType("RightAngle"), Curved = new ConnectorType("Curved"); }
    public partial class ShapeDescription { public string Id { get; set; } public string Name { get; set; } }
    public static partial class SDLDiagramShapes { public static readonly ShapeDescription Decision1 = new ShapeDescription { Id = "Decision1" }, DividedEvent = new ShapeDescription { Id = "DividedEvent" }, DividedProcess = new ShapeDescription { Id = "DividedProcess" }; }
    public static partial class BasicShapes { public static readonly ShapeDescription Rectangle = new ShapeDescription { Id = "Rectangle" }, Ellipse = new ShapeDescription { Id = "Ellipse" }; }
}
namespace DevExpress.Diagram.Core.Native { public static partial class ZoomActions { public static void SetZoom(object diagram, double zoom) { } } }
namespace DevExpress.XtraDiagram
{
    public enum CustomDrawItemMode { None, Content, All }
    public enum AdjustBoundaryBehavior { None, AutoAdjust, DisableOutOfBounds }
    public enum CollapseButtonVisibilityMode { Default, Never, Always, Auto }
    public enum ItemUsage { Diagram, Toolbox, Preview }
    /// <summary>An item of a diagram (kept as data; not drawn).</summary>
    public partial class DiagramItem : Component
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Width { get; set; } = 100;
        public float Height { get; set; } = 60;
        public PointF Position { get => new PointF(X, Y); set { X = value.X; Y = value.Y; } }
        public SizeF Size { get => new SizeF(Width, Height); set { Width = value.Width; Height = value.Height; } }
        public object Tag { get; set; }
        public string Name { get; set; }
        public object DataContext { get; set; }
        public bool CanSelect { get; set; } = true;
        public bool CanMove { get; set; } = true;
        public bool CanResize { get; set; } = true;
        public bool CanRotate { get; set; } = true;
        public bool CanDelete { get; set; } = true;
        public bool CanDeleteWithoutParent { get; set; } = true;
        public bool CanEdit { get; set; } = true;
        public bool CanCopy { get; set; } = true;
        public string StrokeId { get; set; }
        public Color Stroke { get; set; }
        public Color Background { get; set; }
        public AnchorStyles Anchors { get; set; }
        public DiagramItemAppearance Appearance { get; } = new DiagramItemAppearance();
        public DiagramContainer ParentItem { get; internal set; }
        public bool CanHideSubordinates { get; set; }
        public CollapseButtonVisibilityMode CollapseButtonVisibilityMode { get; set; }
        public bool IsDisposed { get; private set; }
        public bool IsSelected => Diagram?.SelectedItems.Contains(this) ?? false;
        protected override void Dispose(bool disposing) { IsDisposed = true; base.Dispose(disposing); }
        public DiagramControl Diagram { get; internal set; }
    }
    public partial class DiagramItemAppearance { public Color BackColor { get; set; } public Color BorderColor { get; set; } public Color ForeColor { get; set; } public Font Font { get; set; } public float BorderSize { get; set; } }
    public partial class DiagramShape : DiagramItem { public DiagramShape() { } public DiagramShape(Diagram.Core.ShapeDescription shape) { Shape = shape; } public DiagramShape(Diagram.Core.ShapeDescription shape, float x, float y, float w, float h) : this(shape) { X = x; Y = y; Width = w; Height = h; } public DiagramShape(Diagram.Core.ShapeDescription shape, RectangleF r, string content) : this(shape, r.X, r.Y, r.Width, r.Height) { Content = content; } public Diagram.Core.ShapeDescription Shape { get; set; } public string Content { get; set; } }
    public partial class DiagramImage : DiagramItem { public Image Image { get; set; } public object ImageSource { get; set; } }
    public partial class DiagramConnector : DiagramItem { public DiagramConnector() { } public DiagramConnector(DiagramItem begin, DiagramItem end) { BeginItem = begin; EndItem = end; } public DiagramConnector(Diagram.Core.ConnectorType type, DiagramItem begin, DiagramItem end) : this(begin, end) { Type = type; } public DiagramItem BeginItem { get; set; } public DiagramItem EndItem { get; set; } public bool CanDragBeginPoint { get; set; } = true; public bool CanDragEndPoint { get; set; } = true; public Diagram.Core.ConnectorType Type { get; set; } public string Content { get; set; } public PointF BeginPoint { get; set; } public PointF EndPoint { get; set; } }
    public partial class DiagramItemCollection : List<DiagramItem> { readonly DiagramControl owner; readonly DiagramContainer parent; internal DiagramItemCollection(DiagramControl o, DiagramContainer p) { owner = o; parent = p; } public new void Add(DiagramItem i) { base.Add(i); i.Diagram = owner; i.ParentItem = parent; owner?.Invalidate(); } public void AddRange(params DiagramItem[] items) { foreach (var i in items) Add(i); } }
    public partial class DiagramContainer : DiagramShape { public DiagramContainer() { Items = new DiagramItemCollection(null, this); } public DiagramItemCollection Items { get; } public string Header { get; set; } public bool ShowHeader { get; set; } public bool IsCollapsed { get; set; } public AdjustBoundaryBehavior AdjustBoundsBehavior { get; set; } }
    public partial class DiagramList : DiagramContainer { }
    public partial class DiagramOptionsProtection { public bool AllowAddRemoveItems { get; set; } = true; public bool AllowMoveItems { get; set; } = true; public bool AllowResizeItems { get; set; } = true; public bool AllowRotateItems { get; set; } = true; public bool AllowEditItems { get; set; } = true; public bool AllowChangeConnectorsRoute { get; set; } = true; public bool AllowCopyItems { get; set; } = true; public bool AllowDeleteItems { get; set; } = true; public bool IsReadOnly { get; set; } public bool AllowApplyAutomaticLayout { get; set; } = true; public bool AllowZoom { get; set; } = true; public bool AllowUndoRedo { get; set; } = true; public bool AllowAttachDetachConnectors { get; set; } = true; public bool AllowChangeImage { get; set; } = true; public bool AllowChangeShapesParameter { get; set; } = true; }
    public partial class DiagramOptionsView { public SizeF PageSize { get; set; } public bool ShowGrid { get; set; } public bool ShowRulers { get; set; } public bool ShowPageBreaks { get; set; } public float ZoomFactor { get; set; } = 1; public object Theme { get; set; } public Color CanvasBackColor { get; set; } public object AllowShapeShadows { get; set; } }
    public partial class DiagramOptionsBehavior { public object SelectedStencils { get; set; } public bool ShowQuickShapes { get; set; } public object ActiveTool { get; set; } }
    public enum DiagramDrawingContext { Canvas, Toolbox, Preview, ExportToImage, DragPreview }
    public partial class CustomDrawItemEventArgs : EventArgs { public DiagramItem Item { get; set; } public DiagramDrawingContext Context { get; set; } public Graphics Graphics { get; set; } public Size Size { get; set; } public DiagramItemAppearance Appearance { get; } = new DiagramItemAppearance(); public bool Handled { get; set; } public void DefaultDraw(CustomDrawItemMode m) { } public void DefaultDraw() { } }
    public partial class CustomDrawBackgroundEventArgs : EventArgs { public Graphics Graphics { get; set; } public DiagramDrawingContext Context { get; set; } public bool Handled { get; set; } public RectangleF TotalBounds { get; set; } public RectangleF ViewportBounds { get; set; } public void DefaultDraw() { } }
    public partial class DiagramSelectionChangedEventArgs : EventArgs { }
    public partial class DiagramItemInitializingEventArgs : EventArgs { public DiagramItem Item { get; set; } public ItemUsage ItemUsage { get; set; } }
    public partial class DiagramItemCreatingEventArgs : EventArgs { public DiagramItem Item { get; set; } public Type ItemType { get; set; } }
    /// <summary>A diagram (plain: keeps its items; draws them as boxes and lines).</summary>
    public partial class DiagramControl : Control, ISupportInitialize
    {
        public DiagramControl() { Items = new DiagramItemCollection(this, null); BackColor = SystemColors.Window; DoubleBuffered = true; }
        public DiagramItemCollection Items { get; }
        readonly List<DiagramItem> selected = new List<DiagramItem>();
        public System.Collections.ObjectModel.ReadOnlyCollection<DiagramItem> SelectedItems => selected.AsReadOnly();
        public DiagramItem PrimarySelection => selected.FirstOrDefault();
        public DiagramOptionsProtection OptionsProtection { get; } = new DiagramOptionsProtection();
        public DiagramOptionsView OptionsView { get; } = new DiagramOptionsView();
        public DiagramOptionsBehavior OptionsBehavior { get; } = new DiagramOptionsBehavior();
        public PointF ScrollPos { get; set; }
        public event EventHandler<CustomDrawItemEventArgs> CustomDrawItem;
        public event EventHandler<CustomDrawBackgroundEventArgs> CustomDrawBackground;
        public event EventHandler<DiagramSelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<DiagramItemInitializingEventArgs> ItemInitializing;
        public event EventHandler<DiagramItemCreatingEventArgs> ItemCreating;
        public event EventHandler ItemsChanged, ItemsMoving, ItemsResizing;
        public void SelectItems(IEnumerable<DiagramItem> items) { var l = items.ToList(); selected.Clear(); selected.AddRange(l); SelectionChanged?.Invoke(this, new DiagramSelectionChangedEventArgs()); Invalidate(); }
        public void SelectItems(params DiagramItem[] items) => SelectItems((IEnumerable<DiagramItem>)items);
        public void SelectItem(DiagramItem item) => SelectItems(item);
        public void ClearSelection() => SelectItems(new DiagramItem[0]);
        public void BringItemsIntoView(IEnumerable<DiagramItem> items) { }
        public void BringItemsIntoView(IEnumerable<DiagramItem> items, object mode) { }
        public void BringSelectionIntoView() { }
        public PointF PointToDocument(PointF p) => new PointF(p.X + ScrollPos.X, p.Y + ScrollPos.Y);
        public PointF PointToControl(PointF p) => new PointF(p.X - ScrollPos.X, p.Y - ScrollPos.Y);
        public PointFloat PointToDocument(PointFloat p) => new PointFloat(p.X + ScrollPos.X, p.Y + ScrollPos.Y);
        public DiagramItem CalcHitItem(PointF p) => Items.LastOrDefault(i => new RectangleF(i.X, i.Y, i.Width, i.Height).Contains(p));
        /// <summary>
        /// FitToDrawing, FitToItems, FitToPage and the BringIntoView methods leave the view
        /// unchanged here. The real control scrolls and zooms to show the items.
        /// </summary>
        public void FitToDrawing() { }
        public void FitToItems(IEnumerable<DiagramItem> items) { }
        public void ScrollToPoint(PointF p, HorzAlignment h, VertAlignment v) { ScrollPos = new PointF(p.X - (h == HorzAlignment.Center ? Width / 2f : 0), p.Y - (v == VertAlignment.Center ? Height / 2f : 0)); Invalidate(); }
        public void FitToPage() { }
        /// <summary>
        /// The automatic layout methods here move no item, unlike the real control, which
        /// rearranges items as a tree, Sugiyama, mind map or org chart.
        /// </summary>
        public void ApplyTreeLayout() { }
        public void ApplySugiyamaLayout() { }
        public void ApplySugiyamaLayout(Diagram.Core.Direction direction, IEnumerable<DiagramItem> items) { }
        public void ApplyMindMapTreeLayout() { }
        public void ApplyOrgChartLayout() { }
        /// <summary>
        /// The path overloads of SaveDocument and LoadDocument touch no file in this stub, unlike
        /// the real control, which saves or loads the diagram document.
        /// </summary>
        public void SaveDocument(string path) { }
        public void LoadDocument(string path) { }
        public void SaveDocument(Stream s) => WriteDocument(s);
        public void LoadDocument(Stream s) => ReadDocument(s);
        /// <summary>
        /// Renders the control's own painting at its current size, at least 1 by 1 pixel, so only
        /// what this stub draws in view is saved. The real control exports the whole diagram.
        /// </summary>
        public void ExportDiagram(string path) { using (var b = new Bitmap(Math.Max(1, Width), Math.Max(1, Height))) { DrawToBitmap(b, new Rectangle(0, 0, b.Width, b.Height)); b.Save(path); } }
        public void BeginInit() { }
        public void EndInit() { }
        public void BeginUpdate() { }
        public void EndUpdate() => Invalidate();
        public void DeleteItems(IEnumerable<DiagramItem> items) { foreach (var i in items.ToList()) Items.Remove(i); Invalidate(); }
        /// <summary>
        /// Every connector is drawn as a straight gray line between the centres of its begin and
        /// end items, whatever its Type. Other items are drawn as plain rectangles, with their
        /// image and Content. ZoomFactor, Stroke, Background and Appearance are not applied, unlike
        /// the real diagram.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            foreach (var i in Items)
            {
                var r = new RectangleF(i.X - ScrollPos.X, i.Y - ScrollPos.Y, i.Width, i.Height);
                if (i is DiagramConnector c && c.BeginItem != null && c.EndItem != null) e.Graphics.DrawLine(Pens.Gray, c.BeginItem.X + c.BeginItem.Width / 2 - ScrollPos.X, c.BeginItem.Y + c.BeginItem.Height / 2 - ScrollPos.Y, c.EndItem.X + c.EndItem.Width / 2 - ScrollPos.X, c.EndItem.Y + c.EndItem.Height / 2 - ScrollPos.Y);
                else { if (i is DiagramImage im && im.Image != null) e.Graphics.DrawImage(im.Image, r); e.Graphics.DrawRectangle(selected.Contains(i) ? Pens.Blue : Pens.Black, r.X, r.Y, r.Width, r.Height); if (i is DiagramShape s && s.Content != null) e.Graphics.DrawString(s.Content, Font, Brushes.Black, r); }
            }
        }
    }
    public partial class DiagramOrgChartController : Component { public DiagramControl Diagram { get; set; } public object DataSource { get; set; } public string KeyMember { get; set; } public string ParentMember { get; set; } }
    public partial class DiagramDataBindingController : DiagramOrgChartController { }
}
namespace DevExpress.XtraDiagram.Base { public partial class DiagramItemBase { } }
namespace DevExpress.XtraDiagram.Native
{
    /// <summary>The diagram's mouse handling: zooms by the wheel.</summary>
    public partial class DiagramControlHandler
    {
        public DiagramControlHandler(DiagramControl diagram) { Diagram = diagram; }
        protected DiagramControl Diagram { get; }
        /// <summary>
        /// Multiplies ZoomFactor by 1.1 for a zero or positive Delta and by 1/1.1 otherwise, so 1
        /// becomes 1.1. OnPaint here ignores ZoomFactor, so the drawing does not change size as it
        /// would in the real control.
        /// </summary>
        protected virtual void DoZoom(System.Windows.Forms.MouseEventArgs e) { Diagram.OptionsView.ZoomFactor *= e.Delta >= 0 ? 1.1f : 1 / 1.1f; Diagram.Invalidate(); }
    }
}
namespace DevExpress.XtraDiagram.Docking
{
    public partial class DiagramControlDockPanel : XtraBars.Docking.DockPanel { public DiagramControl DiagramControl { get; set; } }
    public partial class DiagramToolboxDockPanel : DiagramControlDockPanel { }
    public partial class DiagramPropertyGridDockPanel : DiagramControlDockPanel { }
    public partial class PanAndZoomDockPanel : DiagramControlDockPanel { }
}

namespace DevExpress.XtraGantt
{
    public enum GanttTimescaleUnit { Hour, Day, Week, Month, Quarter, Year }
    public partial class GanttControlNode : XtraTreeList.Nodes.TreeListNode { public GanttControlNode(int id, XtraTreeList.Nodes.TreeListNodes owner) : base(id, owner) { } }
    public partial class GanttMappings { public string StartDateFieldName { get; set; } public string FinishDateFieldName { get; set; } public string DurationFieldName { get; set; } public string ProgressFieldName { get; set; } public string TextFieldName { get; set; } public string BaselineStartDateFieldName { get; set; } public string BaselineFinishDateFieldName { get; set; } public string PredecessorsFieldName { get; set; } public string ColorFieldName { get; set; } public string InteractionTooltipTextFieldName { get; set; } public string TimelineCaption { get; set; } }
    public partial class GanttDependencyMappings { public string PredecessorFieldName { get; set; } public string SuccessorFieldName { get; set; } public string TypeFieldName { get; set; } }
    public partial class GanttOptions { public Options.ScheduleMode ScheduleMode { get; set; } public bool AllowModifyTasks { get; set; } = true; public bool AllowModifyProgress { get; set; } = true; public bool AllowModifyDependencies { get; set; } = true; public bool Editable { get; set; } = true; public GanttTimescaleUnit MinUnit { get; set; } public GanttTimescaleUnit MaxUnit { get; set; } public bool ShowCheckBoxes { get; set; } public bool MultiSelect { get; set; } public bool EnableFormatRulesMenu { get; set; } public bool StoreAllOptions { get; set; } public int TimelineHeight { get; set; } public TimelinePosition TimelinePosition { get; set; } public GanttTimescaleUnit Unit { get; set; } }
    public enum TimelinePosition { None, Top, Bottom }
    public partial class CustomDrawTaskEventArgs : EventArgs { public XtraTreeList.Nodes.TreeListNode Node { get; set; } public Graphics Graphics { get; set; } public Utils.Drawing.GraphicsCache Cache { get; set; } public AppearanceObject Appearance { get; } = new AppearanceObject(); public bool Handled { get; set; } public Color TaskColor { get; set; } public Color ProgressColor { get; set; } public void DefaultDraw() { } }
    public partial class GanttControlHitInfo { public XtraTreeList.Nodes.TreeListNode Node { get; set; } public bool InTask { get; set; } }
    /// <summary>A Gantt view: the task tree (a TreeList); the chart part is plain.</summary>
    public partial class GanttControl : XtraTreeList.TreeList
    {
        public GanttMappings ChartMappings { get; } = new GanttMappings();
        public GanttDependencyMappings DependencyMappings { get; } = new GanttDependencyMappings();
        public object DependencySource { get; set; }
        public DateTime? ChartStartDate { get; set; }
        public DateTime? ChartFinishDate { get; set; }
        public GanttOptions OptionsMainTimeRuler { get; } = new GanttOptions();
        public GanttOptions OptionsTimeline { get; } = new GanttOptions();
        public GanttOptions OptionsSplitter { get; } = new GanttOptions();
        /// <summary>
        /// Nothing in this stub raises CustomDrawTask or the task events below. The real Gantt
        /// control raises them while drawing task bars and after a user moves or edits tasks.
        /// </summary>
        public event EventHandler<CustomDrawTaskEventArgs> CustomDrawTask;
        public event EventHandler TaskMoved, TaskFinishDateModified, TaskProgressModified, TaskDependencyModified;
        public void SetTimelineVisibleRange(DateTime start, DateTime finish) { ChartStartDate = start; ChartFinishDate = finish; }
        public event EventHandler DataSourceChanged;
        public List<TimeLine.TimelineBar> TimelineBars { get; } = new List<TimeLine.TimelineBar>();
        public int TimescaleRulerHeight { get; set; }
        public System.Data.DataRow GetFocusedDataRow() => (GetFocusedRow() as System.Data.DataRowView)?.Row ?? GetFocusedRow() as System.Data.DataRow;
        public void ScheduleToFinishDate(DateTime d) { ChartFinishDate = d; }
        /// <summary>
        /// ExportToPdf and ExportToDocx write no file here, unlike the real control.
        /// </summary>
        public void ExportToPdf(string path, XtraPrinting.PdfExportOptions o) { }
        public void ExportToCsv(string path, XtraPrinting.CsvExportOptions o) => System.IO.File.WriteAllLines(path, NodesIterator.All.Select(n => string.Join(o?.Separator ?? ",", Columns.Where(c => c.Visible).Select(c => n.GetDisplayText(c)))));
        public void ExportToDocx(string path, XtraPrinting.DocxExportOptions o) { }
        /// <summary>
        /// ScrollChartToDate, ZoomIn and ZoomOut leave the chart unchanged here, while the real
        /// control scrolls or rescales its timescale.
        /// </summary>
        public void ScrollChartToDate(DateTime d) { }
        public void ZoomIn() { }
        public void ZoomOut() { }
        /// <summary>
        /// InTask is always false here, and only the tree list node is filled in. The real hit info
        /// tells whether the point lies on a task bar.
        /// </summary>
        public GanttControlHitInfo CalcGanttHitInfo(Point p) => new GanttControlHitInfo { Node = CalcHitInfo(p).Node };
    }
}
namespace DevExpress.XtraGantt.Options { public enum ScheduleMode { Auto, Manual } }
namespace DevExpress.XtraGantt.TimeLine { public partial class TimelineBar { public DateTime Start { get; set; } public DateTime Finish { get; set; } } }

namespace DevExpress.DataAccess { public enum DocumentLoadingBehavior { Default, LoadAsIs, LoadAsIsAndPreserveSelectedItems } }
namespace DevExpress.DataAccess.Sql { public partial class SqlDataSource : Component { public string ConnectionName { get; set; } public List<object> Queries { get; } = new List<object>(); public void Fill() { } } }
namespace DevExpress.DashboardCommon
{
    public partial interface IDashboardDataSource { string Name { get; set; } string ComponentName { get; set; } }
    public partial class DashboardObjectDataSource : IDashboardDataSource { public DashboardObjectDataSource() { } public DashboardObjectDataSource(string name) { Name = name; } public DashboardObjectDataSource(string name, object ds) : this(name) { DataSource = ds; } public string Name { get; set; } public string ComponentName { get; set; } public object DataSource { get; set; } public string DataMember { get; set; } public void Fill() { } }
    public partial class DashboardItem { public string ComponentName { get; set; } public string Name { get; set; } }
    public partial class DataDashboardItem : DashboardItem { public IDashboardDataSource DataSource { get; set; } public string DataMember { get; set; } }
    public partial class DataSourceCollection : List<IDashboardDataSource> { }
    public partial class DashboardItemCollection : List<DashboardItem> { }
    /// <summary>A dashboard: its data sources and items, saved and loaded as XML.</summary>
    public partial class Dashboard : IDisposable
    {
        public DataSourceCollection DataSources { get; } = new DataSourceCollection();
        public DashboardItemCollection Items { get; } = new DashboardItemCollection();
        public DashboardTitle Title { get; } = new DashboardTitle();
        public void SaveToXml(string path) => SaveToXml(File.Create(path), true);
        public void SaveToXml(Stream s) => SaveToXml(s, false);
        /// <summary>
        /// Writes only the title text and each data source's Name and ComponentName. Items, layout
        /// and data source settings are not saved, unlike the real dashboard XML.
        /// </summary>
        void SaveToXml(Stream s, bool close) { var x = new System.Xml.Linq.XDocument(new System.Xml.Linq.XElement("Dashboard", new System.Xml.Linq.XElement("Title", new System.Xml.Linq.XAttribute("Text", Title.Text ?? "")), new System.Xml.Linq.XElement("DataSources", DataSources.Select(d => new System.Xml.Linq.XElement("DataSource", new System.Xml.Linq.XAttribute("Name", d.Name ?? ""), new System.Xml.Linq.XAttribute("ComponentName", d.ComponentName ?? "")))))); x.Save(s); if (close) s.Dispose(); }
        public void BeginUpdate() { }
        public void EndUpdate() { }
        public System.Xml.Linq.XDocument SaveToXDocument() { var m = new MemoryStream(); SaveToXml(m); m.Position = 0; return System.Xml.Linq.XDocument.Load(m); }
        public void LoadFromXDocument(System.Xml.Linq.XDocument d) { var m = new MemoryStream(); d.Save(m); m.Position = 0; LoadFromXml(m); }
        public void LoadFromXml(string path) { using (var s = File.OpenRead(path)) LoadFromXml(s); }
        /// <summary>
        /// Reads back only the title and the data sources, making each one a
        /// DashboardObjectDataSource whatever kind it was. Items are neither cleared nor loaded.
        /// </summary>
        public void LoadFromXml(Stream s) { var x = System.Xml.Linq.XDocument.Load(s); Title.Text = x.Root?.Element("Title")?.Attribute("Text")?.Value; DataSources.Clear(); foreach (var d in x.Root?.Element("DataSources")?.Elements() ?? Enumerable.Empty<System.Xml.Linq.XElement>()) DataSources.Add(new DashboardObjectDataSource(d.Attribute("Name")?.Value) { ComponentName = d.Attribute("ComponentName")?.Value }); }
        public void Dispose() { }
    }
    public partial class DashboardTitle { public string Text { get; set; } public bool Visible { get; set; } = true; }
    public partial class DataLoadingEventArgs : EventArgs { public string DataSourceName { get; set; } public string DataSourceComponentName { get; set; } public object Data { get; set; } }
    public delegate void DataLoadingEventHandler(object sender, DataLoadingEventArgs e);
}
namespace DevExpress.DashboardWin
{
    using DevExpress.DashboardCommon;
    public partial class DashboardLoadedEventArgs : EventArgs { public Dashboard Dashboard { get; set; } }
    public partial class DashboardOpeningEventArgs : EventArgs { public Dashboard Dashboard { get; set; } public bool Handled { get; set; } }
    public partial class DashboardSavingEventArgs : EventArgs { public Dashboard Dashboard { get; set; } public bool Handled { get; set; } public bool Saved { get; set; } public DashboardSaveCommand Command { get; set; } }
    public enum DashboardSaveCommand { Save, SaveAs }
    public partial class DashboardPopupMenu : PopupMenu { }
    public partial class DashboardDataSourceOptions { public DevExpress.DataAccess.DocumentLoadingBehavior ObjectDataSourceLoadingBehavior { get; set; } }
    /// <summary>Shows a dashboard (plain: its title over an empty area).</summary>
    public partial class DashboardViewer : Control, ISupportInitialize
    {
        public DashboardViewer() { }
        public DashboardViewer(IContainer c) { c?.Add(this); }
        Dashboard dashboard;
        public Dashboard Dashboard { get => dashboard; set { dashboard = value; Text = value?.Title.Text; DashboardLoaded?.Invoke(this, new DashboardLoadedEventArgs { Dashboard = value }); } }
        public string DashboardSource { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool AsyncMode { get; set; }
        public DashboardDataSourceOptions DataSourceOptions { get; } = new DashboardDataSourceOptions();
        public void SaveDashboardLayout(Stream s) => Dashboard?.SaveToXml(s);
        public void LoadDashboardLayout(Stream s) { var d = new Dashboard(); d.LoadFromXml(s); Dashboard = d; }
        public event DataLoadingEventHandler DataLoading;
        public event EventHandler<DashboardLoadedEventArgs> DashboardLoaded;
        public void ReloadData(bool suppressWaitForm) => ReloadData();
        /// <summary>
        /// Raises DataLoading once per data source and does nothing when no dashboard is set. Data
        /// a handler puts in e.Data is not read here, whereas the real viewer loads it into the
        /// dashboard.
        /// </summary>
        public void ReloadData() { if (dashboard == null) return; foreach (var d in dashboard.DataSources) DataLoading?.Invoke(this, new DataLoadingEventArgs { DataSourceName = d.Name, DataSourceComponentName = d.ComponentName }); }
        public void LoadDashboard(string path) { var d = new Dashboard(); d.LoadFromXml(path); Dashboard = d; }
        public void BeginInit() { }
        public void EndInit() { }
    }
    public partial class DashboardDesigner : DashboardViewer
    {
        public IDashboardDataSource SelectedDataSource { get; set; }
        public DashboardItem SelectedDashboardItem { get; set; }
        public event EventHandler<DashboardOpeningEventArgs> DashboardOpening;
        public event EventHandler<DashboardSavingEventArgs> DashboardSaving;
        /// <summary>
        /// CreateRibbon and CreateBars add no UI here, unlike the real designer, which builds its
        /// ribbon or bar commands.
        /// </summary>
        public void CreateRibbon() { }
        public void CreateBars() { }
        /// <summary>
        /// Saves without raising DashboardSaving and returns true even when no dashboard is set.
        /// The real designer raises DashboardSaving before it saves.
        /// </summary>
        public bool SaveDashboard(string path) { Dashboard?.SaveToXml(path); return true; }
    }
}
namespace DevExpress.DashboardWin.Native { public partial class DashboardBarAndDockingController : BarAndDockingController { } }

namespace DevExpress.XtraReports
{
    [AttributeUsage(AttributeTargets.Class)] public partial class XRDesignerAttribute : Attribute { public XRDesignerAttribute(string t) { } public XRDesignerAttribute(Type t) { } public XRDesignerAttribute(string t, Type b) { } }
    public partial class XRDesigner { }
}
namespace DevExpress.XtraReports.Configuration { public partial class Settings { public static Settings Default { get; } = new Settings(); public bool AllowCodeDomLayoutDeserialization { get; set; } } }
namespace DevExpress.XtraReports.UI
{
    public enum ReportUnit { HundredthsOfAnInch, TenthsOfAMillimeter, Pixels }
    /// <summary>A report control (plain: kept as data).</summary>
    public partial class XRControl : Component
    {
        public string Name { get; set; }
        public string Text { get; set; }
        public RectangleF BoundsF { get; set; }
        public Rectangle Bounds { get => Rectangle.Round(BoundsF); set => BoundsF = value; }
        public PointF LocationF { get => BoundsF.Location; set => BoundsF = new RectangleF(value, BoundsF.Size); }
        public SizeF SizeF { get => BoundsF.Size; set => BoundsF = new RectangleF(BoundsF.Location, value); }
        public float WidthF { get => BoundsF.Width; set => SizeF = new SizeF(value, BoundsF.Height); }
        public float HeightF { get => BoundsF.Height; set => SizeF = new SizeF(BoundsF.Width, value); }
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public Color BorderColor { get; set; }
        public float BorderWidth { get; set; }
        public XtraPrinting.BorderSide Borders { get; set; }
        public Font Font { get; set; }
        public object Tag { get; set; }
        public bool Visible { get; set; } = true;
        public XRControlCollection Controls { get; } = new XRControlCollection();
        public XRControl Parent { get; internal set; }
        public XtraReport RootReport { get; internal set; }
        public XtraReportBase Report { get; internal set; }
        protected virtual int DefaultWidth => 100;
        protected virtual int DefaultHeight => 23;
        public virtual bool CanCutControl => true;
        protected virtual XtraPrinting.VisualBrick CreateBrick(XtraPrinting.VisualBrick[] childrenBricks) => new XtraPrinting.VisualBrick();
        protected virtual void PutStateToBrick(XtraPrinting.VisualBrick brick, XtraPrinting.PrintingSystemBase ps) { }
        /// <summary>
        /// Since nothing is printed in this stub, BeforePrint and AfterPrint are never raised,
        /// unlike in the real report, where they come around each control's printing.
        /// </summary>
        public event CancelEventHandler BeforePrint;
        public event EventHandler AfterPrint, LocationChanged; public event ChangeEventHandler SizeChanged;
        public virtual IEnumerable<T> AllControls<T>() where T : XRControl { foreach (var c in Controls) { if (c is T t) yield return t; foreach (var x in c.AllControls<T>()) yield return x; } }
        public void BringToFront() { var p = Parent; if (p != null) { p.Controls.Remove(this); p.Controls.Add(this); } }
        public void SendToBack() { var p = Parent; if (p != null) { p.Controls.Remove(this); p.Controls.Insert(0, this); } }
    }
    public partial class XRControlCollection : List<XRControl> { public void AddRange(XRControl[] c) => base.AddRange(c); }
    public partial class XRLabel : XRControl { }
    public partial class XRPictureBox : XRControl { public Image Image { get; set; } public XtraPrinting.ImageSizeMode Sizing { get; set; } public XtraPrinting.Drawing.ImageSource ImageSource { get; set; } }
    public partial class XRRichText : XRControl { public string Rtf { get; set; } }
    public enum WinControlDrawMethod { UseWMPaint, UseWMPrint, UseWMPaintRecursive, UseWMPrintRecursive, WindowsFormControl }
    public enum WinControlPrintMode { Default, AsImage, AsBricks }
    public partial class WinControlOptions { public WinControlDrawMethod DrawMethod { get; set; } public WinControlPrintMode PrintMode { get; set; } }
    public partial class WinControlContainer : XRControl { public Control WinControl { get; set; } public WinControlOptions WindowControlOptions { get; } = new WinControlOptions(); public WinControlDrawMethod DrawMethod { get; set; } public WinControlPrintMode PrintMode { get; set; } }
    public partial class PrintableComponentContainer : WinControlContainer { public object PrintableComponent { get; set; } }
    public partial class Band : XRControl { }
    public partial class DetailBand : Band { }
    public partial class TopMarginBand : Band { }
    public partial class BottomMarginBand : Band { }
    public partial class PageHeaderBand : Band { }
    public partial class PageFooterBand : Band { }
    public partial class ReportHeaderBand : Band { }
    public partial class ReportFooterBand : Band { }
    public partial class BandCollection : List<Band> { public void AddRange(Band[] b) => base.AddRange(b); public T GetBandByType<T>() where T : Band => this.OfType<T>().FirstOrDefault(); public Band GetBandByType(Type t) => this.FirstOrDefault(b => t.IsInstanceOfType(b)); }
    public partial class XtraReportBase : Band { public BandCollection Bands { get; } = new BandCollection(); public object DataSource { get; set; } public string DataMember { get; set; } public object GetCurrentRow() => (DataSource as System.Data.DataTable)?.DefaultView.Cast<object>().FirstOrDefault() ?? (DataSource as IList)?.Cast<object>().FirstOrDefault(); public override IEnumerable<T> AllControls<T>() => Bands.SelectMany(b => b.AllControls<T>()); }
    public partial class XtraReportDesignerOptions { public bool ShowExportWarnings { get; set; } = true; public bool ShowPrintingWarnings { get; set; } = true; public bool ShowDesignerHints { get; set; } = true; }
    /// <summary>A report: bands of controls with page settings; layouts saved/loaded as XML of the settings.</summary>
    public partial class XtraReport : XtraReportBase, IDisposable
    {
        public XtraReport() { Bands.AddRange(new Band[] { new TopMarginBand(), new DetailBand(), new BottomMarginBand() }); }
        public string DisplayName { get; set; }
        public int PageWidth { get; set; } = 850;
        public int PageHeight { get; set; } = 1100;
        public bool Landscape { get; set; }
        public global::DevExpress.Drawing.Printing.DXPaperKind PaperKind { get; set; }
        public string PaperName { get; set; }
        public System.Drawing.Printing.Margins Margins { get; set; } = new System.Drawing.Printing.Margins(100, 100, 100, 100);
        public ReportUnit ReportUnit { get; set; }
        public XtraPrinting.PrintingSystemBase PrintingSystem { get; } = new XtraPrinting.PrintingSystem();
        public XtraReportDesignerOptions DesignerOptions { get; } = new XtraReportDesignerOptions();
        public bool DrawGrid { get; set; } = true;
        public void SaveLayout(string path) { using (var s = File.Create(path)) SaveLayout(s); }
        public void SaveLayout(Stream s) => WriteLayout(s);
        public void SaveLayoutToXml(string path) => SaveLayout(path);
        public void LoadLayout(string path) { using (var s = File.OpenRead(path)) LoadLayout(s); }
        public void LoadLayout(Stream s) => ReadLayout(s);
        public void LoadLayoutFromXml(string path) => LoadLayout(path);
        /// <summary>
        /// CreateDocument, the preview and designer windows, Print and the exports do nothing here.
        /// The real report builds its pages, opens the preview or designer, prints, or writes the
        /// file.
        /// </summary>
        public void CreateDocument() { }
        public void ShowPreview() { }
        public void ShowPreviewDialog() { }
        public void ShowRibbonPreview() { }
        public void ShowDesigner() { }
        public void ShowRibbonDesigner() { }
        public void Print() { }
        public void ExportToPdf(string path) { }
        public void ExportToImage(string path) { }
        public new void Dispose() => base.Dispose();
    }
}
namespace DevExpress.XtraReports.Design
{
    public partial interface IDragDropService { IDragHandler GetDragHandler(IDataObject data); }
    public partial interface IDragHandler { void HandleDragOver(object sender, DragEventArgs e); void HandleDragDrop(object sender, DragEventArgs e); void HandleDragEnter(object sender, DragEventArgs e); void HandleDragLeave(object sender, EventArgs e); void HandleGiveFeedback(object sender, GiveFeedbackEventArgs e); }
    public partial class DragHandlerBase : IDragHandler { public DragHandlerBase(IServiceProvider sp) { ServiceProvider = sp; } protected IServiceProvider ServiceProvider { get; } public virtual void HandleDragOver(object sender, DragEventArgs e) { } public virtual void HandleDragDrop(object sender, DragEventArgs e) { } public virtual void HandleDragEnter(object sender, DragEventArgs e) { } public virtual void HandleDragLeave(object sender, EventArgs e) { } public virtual void HandleGiveFeedback(object sender, GiveFeedbackEventArgs e) { } public DesignScreen GetScreen() => new DesignScreen(); }
    /// <summary>The design surface's coordinates (the same as the screen's here).</summary>
    public partial class DesignScreen { public PointF ScreenToClient(PointF p) => p; public PointF ClientToScreen(PointF p) => p; }
    public partial class MenuCommandDescription { public MenuCommandDescription(System.ComponentModel.Design.CommandID id) { CommandID = id; } public MenuCommandDescription(System.ComponentModel.Design.CommandID id, EventHandler<Commands.CommandExecuteEventArgs> execute, EventHandler status) : this(id) { Execute = execute; Status = status; } public System.ComponentModel.Design.CommandID CommandID { get; } public EventHandler<Commands.CommandExecuteEventArgs> Execute { get; } public EventHandler Status { get; } }
    public partial class MenuItemDescription { public static readonly MenuItemDescription Separator = new MenuItemDescription("-", (Image)null, null); public MenuItemDescription(string text, Image image, System.ComponentModel.Design.CommandID id) { Text = text; Image = image; CommandID = id; } public MenuItemDescription(string text, System.ComponentModel.Design.CommandID id) : this(text, (Image)null, id) { } public MenuItemDescription(string text, XtraPrinting.Drawing.ImageSource image, System.ComponentModel.Design.CommandID id) : this(text, image?.Image, id) { } public string Text { get; } public Image Image { get; } public System.ComponentModel.Design.CommandID CommandID { get; } }
    public partial class MenuItemDescriptionCollection : List<MenuItemDescription> { }
    public static partial class MenuItemDescriptionCollectionExtensions { }
    public partial class WinControlContainerDesigner { }
}
namespace DevExpress.XtraReports.Design.Commands { public partial class CommandExecuteEventArgs : EventArgs { public CommandExecuteEventArgs(object command) { Command = command; } public object Command { get; } public object[] Args { get; set; } public bool Handled { get; set; } } }
namespace DevExpress.XtraReports.UserDesigner
{
    using DevExpress.XtraReports.UI;
    public enum MenuKind { Selection, Edit, Format }
    public enum ReportCommand { None, NewReport, OpenFile, SaveFile, SaveFileAs, PrintPreview, ChangeStyle, RightToLeftLayout, Undo, Redo, Cut, Copy, Paste, Delete, Exit, ShowDesignerTab, ShowPreviewTab, Zoom, ZoomIn, ZoomOut, Close }
    public partial interface IMenuCreationService { }
    /// <summary>The report design surface (plain: holds the opened report).</summary>
    public partial class XRDesignPanel : Panel
    {
        public XtraReport Report { get; private set; }
        public bool ReportModified { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// The design panel here never raises these events or ComponentAdded, ComponentRemoved,
        /// ComponentAdding or CommandExecute.
        /// </summary>
        public event EventHandler ReportStateChanged, SelectionChanged;
        public event EventHandler<Design.Commands.CommandExecuteEventArgs> CommandExecute;
        public void OpenReport(XtraReport r) { Report = r; }
        public void OpenReport(string path) { var r = new XtraReport(); r.LoadLayout(path); Report = r; FileName = path; }
        public void OpenReport(Stream s) { var r = new XtraReport(); r.LoadLayout(s); Report = r; }
        public void SaveReport(string path) { Report?.SaveLayout(path); FileName = path; ReportModified = false; }
        /// <summary>
        /// Commands are not executed, and command visibility is not changed, in this stub. The real
        /// panel runs the designer command.
        /// </summary>
        public void ExecCommand(ReportCommand c) { }
        public void ExecCommand(ReportCommand c, object[] args) { }
        public void SetCommandVisibility(ReportCommand c, CommandVisibility v) { }
        public void SetCommandVisibility(ReportCommand[] c, CommandVisibility v) { }
        public void AddService(Type t, object service) { }
        public void CloseReport() => Report = null;
        /// <summary>
        /// Always empty here, while the real panel returns the components selected on the design
        /// surface.
        /// </summary>
        public object[] GetSelectedComponents() => new object[0];
        public event System.ComponentModel.Design.ComponentEventHandler ComponentAdded, ComponentRemoved, ComponentAdding;
    }
    public enum CommandVisibility { None, Verb, Toolbar, ContextMenu, All }
    public partial class XRDesignMdiController : Component { public XRDesignPanel ActiveDesignPanel { get; set; } = new XRDesignPanel(); public XtraBars.Docking.DockManager XRDesignDockManager { get; set; } public void OpenReport(XtraReport r) => ActiveDesignPanel.OpenReport(r); public void OpenReport(string path) => ActiveDesignPanel.OpenReport(path); public event EventHandler DesignPanelLoaded; }
    public partial class DesignerLoadedEventArgs : EventArgs { public System.ComponentModel.Design.IDesignerHost DesignerHost { get; set; } }
    public partial class XRDesignRibbonController : Component { public XtraBars.Ribbon.RibbonControl RibbonControl { get; set; } public XtraBars.Ribbon.RibbonStatusBar RibbonStatusBar { get; set; } public XRDesignPanel XRDesignPanel { get; set; } public object Controller { get; set; } public void BeginInit() { } public void EndInit() { } }
    public partial class XRDesignDockManager : XtraBars.Docking.DockManager { public XRDesignDockManager() { } public XRDesignDockManager(IContainer c) : base(c) { } public XRDesignPanel XRDesignPanel { get; set; } }
    public partial class DesignControlContainer : XtraBars.Docking.ControlContainer { }
    public partial class DesignDockPanel : XtraBars.Docking.DockPanel { public XRDesignPanel XRDesignPanel { get; set; } }
    public partial class ToolBoxDockPanel : DesignDockPanel { }
    public partial class FieldListDockPanel : DesignDockPanel { public bool ShowNodeToolTips { get; set; } public bool ShowParametersNode { get; set; } public void UpdateDataSource(object designerHost) { } }
    public partial class PropertyGridDockPanel : DesignDockPanel { public bool ShowCategories { get; set; } public bool ShowDescription { get; set; } }
    public partial class ReportExplorerDockPanel : DesignDockPanel { }
    public partial class GroupAndSortDockPanel : DesignDockPanel { }
    public partial class ErrorListDockPanel : DesignDockPanel { }
    public partial class CommandBarItem : BarButtonItem { public ReportCommand Command { get; set; } public object CommandParameter { get; set; } }
    public partial class CommandColorBarItem : CommandBarItem { }
    public partial class ScriptsCommandBarItem : CommandBarItem { }
    public partial class BarDockPanelsListItem : BarSubItem { public bool ShowCustomizationItem { get; set; } public bool ShowDockPanels { get; set; } public bool ShowToolbars { get; set; } }
    public partial class XRDesignBarButtonGroup : BarButtonGroup { }
    public partial class XRDesignRibbonPage : XtraBars.Ribbon.RibbonPage { }
    public partial class XRDesignRibbonPageGroup : XtraBars.Ribbon.RibbonPageGroup { public XRDesignRibbonPageGroupKind Kind { get; set; } }
    public enum XRDesignRibbonPageGroupKind { Report, Edit, Font, Alignment, SizeAndLayout, Zoom, View, Scripts, HtmlNavigation, Layout, Home }
    public partial class XRToolboxRibbonPage : XtraBars.Ribbon.RibbonPage { }
    public partial class XRToolboxPageCategory : XtraBars.Ribbon.RibbonPageCategory { }
    public partial class RecentlyUsedItemsComboBox : XtraEditors.Repository.RepositoryItemComboBox { }
    public partial class DesignRepositoryItemComboBox : XtraEditors.Repository.RepositoryItemComboBox { }
}
namespace DevExpress.XtraBars.Commands { public partial class CommandBarGalleryDropDown : PopupMenu { public CommandBarGalleryDropDown() { } public CommandBarGalleryDropDown(IContainer c) : base(c) { } public Ribbon.GalleryControlGallery Gallery { get; } = new Ribbon.GalleryControlGallery(); } }

namespace DevExpress.XtraReports.Native.Data { public partial class DataContextServiceBase : IDisposable, global::DevExpress.Data.Browsing.Design.IDataContextService { public void Dispose() { } } }
