// Stand-in for DevExpress.XtraGrid (WinForms): GridControl and its views shown through a DataGridView.
// Row handles are the DataGridView's row indexes. Own code written from the callers.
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
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public partial class GridLevelNode
    {
        public GridLevelNode() { }
        public Views.Base.BaseView LevelTemplate { get; set; }
        public string RelationName { get; set; }
        public List<GridLevelNode> Nodes { get; } = new List<GridLevelNode>();
    }
    public partial class GridLevelTree : GridLevelNode { }
    public partial class ViewRepositoryCollection : CollectionBase
    {
        public BaseView this[int i] => (BaseView)List[i];
        public int Add(BaseView v) => List.Add(v);
        public void AddRange(BaseView[] views) { foreach (var v in views) if (!List.Contains(v)) Add(v); }
        public void Remove(BaseView v) => List.Remove(v);
        public bool Contains(BaseView v) => List.Contains(v);
    }
    public partial class ControlNavigator : Control { public NavigatorButtons Buttons { get; } = new NavigatorButtons(); public string TextStringFormat { get; set; } }
    public partial class NavigatorButtons { public NavigatorButton Append { get; } = new NavigatorButton(); public NavigatorButton Remove { get; } = new NavigatorButton(); public NavigatorButton Edit { get; } = new NavigatorButton(); public NavigatorButton EndEdit { get; } = new NavigatorButton(); public NavigatorButton CancelEdit { get; } = new NavigatorButton(); public NavigatorButton First { get; } = new NavigatorButton(); public NavigatorButton Last { get; } = new NavigatorButton(); public NavigatorButton Next { get; } = new NavigatorButton(); public NavigatorButton Prev { get; } = new NavigatorButton(); public NavigatorButton NextPage { get; } = new NavigatorButton(); public NavigatorButton PrevPage { get; } = new NavigatorButton(); }
    public partial class NavigatorButton { public bool Visible { get; set; } = true; public bool Enabled { get; set; } = true; }

    /// <summary>The grid control: shows its MainView through a DataGridView.</summary>
    public partial class GridControl : UserControl, ISupportInitialize
    {
        public const int InvalidRowHandle = int.MinValue;
        public const int NewItemRowHandle = int.MinValue + 1;
        public const int AutoFilterRowHandle = int.MinValue + 2;
        internal readonly NewRowGrid Grid = new NewRowGrid
        {
            Dock = DockStyle.Fill, AutoGenerateColumns = false, AllowUserToAddRows = false, AllowUserToDeleteRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false, RowHeadersWidth = 24,
            BackgroundColor = SystemColors.Window, BorderStyle = BorderStyle.None
        };
        object dataSource;
        BaseView mainView;
        int updating;
        public GridControl()
        {
            Controls.Add(Grid);
            Size = new Size(400, 200);
            Grid.DataError += (s, e) => e.ThrowException = false;
            Grid.KeyDown += (s, e) => ProcessGridKey?.Invoke(this, e);
        }
        public object DataSource
        {
            get => dataSource;
            set { dataSource = value; Bind(); DataSourceChanged?.Invoke(this, EventArgs.Empty); MainView?.RaiseDataSourceChanged(); }
        }
        public string DataMember { get; set; } = "";
        public new event EventHandler DataSourceChanged;
        public BaseView MainView { get => mainView; set { mainView = value; if (value != null) { value.GridControl = this; if (!ViewCollection.Contains(value)) ViewCollection.Add(value); } SyncColumns(); } }
        public BaseView DefaultView => mainView;
        /// <summary>
        /// The setter ignores its value and the getter gives the main view in this stub, while
        /// DevExpress's FocusedView can be set and can return a focused detail view.
        /// </summary>
        public BaseView FocusedView { get => mainView; set { } }
        public ViewRepositoryCollection ViewCollection { get; } = new ViewRepositoryCollection();
        public GridLevelTree LevelTree { get; } = new GridLevelTree();
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public PersistentRepository ExternalRepository { get; set; }
        public bool UseEmbeddedNavigator { get; set; }
        public ControlNavigator EmbeddedNavigator { get; } = new ControlNavigator();
        public bool ShowOnlyPredefinedDetails { get; set; }
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public ToolTipController ToolTipController { get; set; }
        public object MenuManager { get; set; }
        public DefaultBoolean UseDirectXPaint { get; set; }
        /// <summary>
        /// A fixed true in this stub, unlike DevExpress, which reports whether its printing library
        /// is available.
        /// </summary>
        public bool IsPrintingAvailable => true;
        public event KeyEventHandler ProcessGridKey;
        public event ViewOperationEventHandler ViewRegistered, ViewRemoved;
        public List<BaseView> Views => ViewCollection.Cast<BaseView>().ToList();
        public bool IsLoaded => IsHandleCreated;
        public void BeginInit() { updating++; }
        public void EndInit() { if (--updating <= 0) { updating = 0; Bind(); } }
        public void BeginUpdate() => BeginInit();
        public void EndUpdate() => EndInit();
        public void ForceInitialize() => Bind();
        public void RefreshDataSource() { if (Grid.DataSource is BindingSource b) b.ResetBindings(false); else if (Grid.DataSource != null && Grid.BindingContext?[Grid.DataSource] is CurrencyManager cm) cm.Refresh(); else { Grid.Refresh(); } Grid.Invalidate(); }
        public new void Refresh() { RefreshDataSource(); base.Refresh(); }
        /// <summary>
        /// ShowPrintPreview, ShowRibbonPrintPreview, Print and PrintDialog do nothing in this stub,
        /// unlike DevExpress, which opens a preview, shows a print dialog or prints the grid.
        /// </summary>
        public void ShowPrintPreview() { }
        public void ShowRibbonPrintPreview() { }
        public void Print() { }
        public void PrintDialog() { }

        /// <summary>The bound rows as a list.</summary>
        internal IList List
        {
            get
            {
                var ds = dataSource;
                if (ds is DataSet set) ds = string.IsNullOrEmpty(DataMember) ? (set.Tables.Count > 0 ? set.Tables[0] : null) : set.Tables[DataMember];
                if (ds is DataTable t) return t.DefaultView;
                if (ds is IListSource ls) return ls.GetList();
                if (ds is IList l) return l;
                if (ds is IEnumerable e && !(ds is string)) return e.Cast<object>().ToList();
                return null;
            }
        }
        internal PropertyDescriptorCollection Fields
        {
            get
            {
                var l = List;
                if (l is ITypedList tl) return tl.GetItemProperties(null);
                if (l != null && l.Count > 0 && l[0] != null) return TypeDescriptor.GetProperties(l[0]);
                var t = l?.GetType().GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IList<>))?.GetGenericArguments()[0];
                return t != null ? TypeDescriptor.GetProperties(t) : PropertyDescriptorCollection.Empty;
            }
        }
        void Bind()
        {
            if (updating > 0) return;
            if (mainView is ColumnView cv && cv.Columns.Count == 0 && cv.AutoPopulate) cv.PopulateColumns();
            SyncColumns();
            var l = List;
            var target = l == null ? null : dataSource is DataSet ? (object)l : dataSource is IEnumerable && !(dataSource is IList) && !(dataSource is IListSource) ? l : dataSource;
            if (!ReferenceEquals(Grid.DataSource, target)) { Grid.DataSource = null; Grid.DataSource = target; }
            (mainView as ColumnView)?.ApplyOptions();
            (mainView as ColumnView)?.ApplyFilter();
        }
        /// <summary>Makes the DataGridView's columns from the visible columns of the main view.</summary>
        internal void SyncColumns()
        {
            if (updating > 0 || !(mainView is ColumnView view)) return;
            var fields = Fields;
            var focused = Grid.CurrentCell?.RowIndex ?? -1;
            Syncing = true;
            try {
            Grid.Columns.Clear();
            foreach (var c in view.Columns.Cast<GridColumn>().Where(c => c.Visible).OrderBy(c => c.VisibleIndex < 0 ? int.MaxValue : c.VisibleIndex))
            {
                var bound = c.UnboundType == UnboundColumnType.Bound && fields.Find(c.FieldName ?? "", true) != null;
                var isBool = c.ColumnEdit is RepositoryItemCheckEdit || bound && fields.Find(c.FieldName, true).PropertyType == typeof(bool) || !bound && c.UnboundType == UnboundColumnType.Boolean;
                DataGridViewColumn dc = isBool ? new DataGridViewCheckBoxColumn() : ChoiceColumn(c.ColumnEdit) ?? (DataGridViewColumn)new DataGridViewTextBoxColumn();
                dc.Name = c.Name ?? c.FieldName; dc.HeaderText = c.GetCaption(); dc.Tag = c;
                if (bound) dc.DataPropertyName = c.FieldName;
                if (c.Width > 0) dc.Width = c.Width;
                dc.ReadOnly = !c.OptionsColumn.AllowEdit || c.OptionsColumn.ReadOnly;
                dc.SortMode = c.OptionsColumn.AllowSort == DefaultBoolean.False ? DataGridViewColumnSortMode.NotSortable : DataGridViewColumnSortMode.Automatic;
                if (!string.IsNullOrEmpty(c.DisplayFormat.FormatString)) dc.DefaultCellStyle.Format = c.DisplayFormat.FormatString;
                if (c.AppearanceCell.Options.UseBackColor) dc.DefaultCellStyle.BackColor = c.AppearanceCell.BackColor;
                if (c.AppearanceCell.Options.UseForeColor) dc.DefaultCellStyle.ForeColor = c.AppearanceCell.ForeColor;
                if (c.Fixed != FixedStyle.None) dc.Frozen = true;
                Grid.Columns.Add(dc);
                // A frozen column takes its cells' width (the DataGridView fills no frozen column), set once its cells exist.
                if (dc.Frozen) dc.AutoSizeMode = DataGridViewAutoSizeColumnMode.AllCells;
            }
            view.ApplyOptions();
            if (focused >= 0) view.FocusedRowHandle = focused;
            } finally { Syncing = false; }
        }
        internal bool Syncing;
        /// <summary>Under Mono the DataGridView adds an item on entering its new-item row and again as the list moves onto it,
        /// and the list moves onto an added item before the grid has its row; here the view adds one item, as the user
        /// begins an entry in that row, and the current cell waits for the added item's row.</summary>
        internal sealed class NewRowGrid : DataGridView
        {
            protected override void OnUserAddedRow(DataGridViewRowEventArgs e) { }
            protected override bool SetCurrentCellAddressCore(int columnIndex, int rowIndex, bool setAnchorCellAddress, bool validateCurrentCell, bool throughMouseClick) =>
                (rowIndex != NewRowIndex || rowIndex < 0 || rowIndex >= (((GridControl)Parent).List?.Count ?? 0)) && base.SetCurrentCellAddressCore(columnIndex, rowIndex, setAnchorCellAddress, validateCurrentCell, throughMouseClick);
            protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
            {
                if (e.RowIndex == NewRowIndex && ((GridControl)Parent).MainView is ColumnView v) { e.Cancel = true; v.AddNewRow(); CurrentCell = Rows[v.FocusedRowHandle].Cells[e.ColumnIndex]; BeginEdit(true); }
                else base.OnCellBeginEdit(e);
            }
        }
        /// <summary>A drop-down column for editor settings that pick from a list (look-up, image combo, fixed combo).</summary>
        static DataGridViewColumn ChoiceColumn(RepositoryItem edit)
        {
            IList pairs = null;
            if (edit is RepositoryItemImageComboBox ic) pairs = ic.Items.Cast<XtraEditors.Controls.ImageComboBoxItem>().Select(i => new Choice(i.Value, i.Description)).ToList();
            else if (edit is RepositoryItemLookUpEditBase lu) pairs = lu.DataList().Cast<object>().Select(r => new Choice(lu.FieldValue(r, lu.ValueMember), Convert.ToString(lu.FieldValue(r, lu.DisplayMember)))).ToList();
            else if (edit is RepositoryItemComboBox cb && cb.TextEditStyle != XtraEditors.Controls.TextEditStyles.Standard) pairs = cb.Items.Cast<object>().Select(i => new Choice(i, Convert.ToString(i))).ToList();
            if (pairs == null) return null;
            return new DataGridViewComboBoxColumn { DataSource = pairs, ValueMember = "Value", DisplayMember = "Text", DisplayStyle = DataGridViewComboBoxDisplayStyle.Nothing, FlatStyle = FlatStyle.Flat };
        }
        class Choice { public Choice(object v, string t) { Value = v; Text = t; } public object Value { get; } public string Text { get; } }
        internal GridColumn ColumnOf(int dgvIndex) => dgvIndex >= 0 && dgvIndex < Grid.Columns.Count ? Grid.Columns[dgvIndex].Tag as GridColumn : null;
        internal int IndexOf(GridColumn c) { foreach (DataGridViewColumn d in Grid.Columns) if (d.Tag == c) return d.Index; return -1; }

        // export
        internal IEnumerable<GridColumn> ExportColumns => Grid.Columns.Cast<DataGridViewColumn>().OrderBy(c => c.DisplayIndex).Select(c => (GridColumn)c.Tag);
        internal IEnumerable<object[]> ExportRows()
        {
            var cols = ExportColumns.ToList();
            var v = (ColumnView)mainView;
            for (int r = 0; r < v.RowCount; r++) yield return cols.Select(c => v.GetRowCellValue(r, c)).ToArray();
        }
        public void ExportToCsv(string path) => File.WriteAllText(path, ToDelimited(","));
        /// <summary>
        /// The options argument is ignored here, so export options never change the output, unlike
        /// DevExpress, which applies them.
        /// </summary>
        public void ExportToCsv(string path, object options) => ExportToCsv(path);
        public void ExportToText(string path) => File.WriteAllText(path, ToDelimited("\t"));
        public void ExportToText(string path, object options) => ExportToText(path);
        public void ExportToText(Stream s, XtraPrinting.TextExportOptions o) { var b = System.Text.Encoding.UTF8.GetBytes(ToDelimited(o?.Separator ?? "\t")); s.Write(b, 0, b.Length); }
        public void ExportToCsv(Stream s) { var b = System.Text.Encoding.UTF8.GetBytes(ToDelimited(",")); s.Write(b, 0, b.Length); }
        string ToDelimited(string sep)
        {
            var sb = new System.Text.StringBuilder();
            string q(object o) { var t = Convert.ToString(o); return t.Contains(sep) || t.Contains("\"") || t.Contains("\n") ? "\"" + t.Replace("\"", "\"\"") + "\"" : t; }
            var v = (ColumnView)mainView;
            sb.AppendLine(string.Join(sep, ExportColumns.Select(c => q(c.GetCaption()))));
            var cols = ExportColumns.ToList();
            for (int r = 0; r < v.RowCount; r++) sb.AppendLine(string.Join(sep, cols.Select(c => q(v.GetRowCellDisplayText(r, c)))));
            return sb.ToString();
        }
        public void ExportToHtml(Stream s) { var p = Path.GetTempFileName(); ExportToHtml(p); var b = File.ReadAllBytes(p); s.Write(b, 0, b.Length); File.Delete(p); }
        public void ExportToHtml(string path)
        {
            var v = (ColumnView)mainView; var cols = ExportColumns.ToList();
            var sb = new System.Text.StringBuilder("<html><body><table border=\"1\">\n<tr>");
            foreach (var c in cols) sb.Append("<th>").Append(System.Net.WebUtility.HtmlEncode(c.GetCaption())).Append("</th>");
            sb.Append("</tr>\n");
            for (int r = 0; r < v.RowCount; r++) { sb.Append("<tr>"); foreach (var c in cols) sb.Append("<td>").Append(System.Net.WebUtility.HtmlEncode(v.GetRowCellDisplayText(r, c))).Append("</td>"); sb.Append("</tr>\n"); }
            File.WriteAllText(path, sb.Append("</table></body></html>").ToString());
        }
        public void ExportToHtml(string path, object options) => ExportToHtml(path);
        /// <summary>Writes the visible columns and rows to an .xlsx workbook (through ClosedXML).</summary>
        public void ExportToXlsx(string path) { using (var s = File.Create(path)) ExportToXlsx(s); }
        public void ExportToXlsx(string path, object options) => ExportToXlsx(path);
        /// <summary>
        /// Writes the .xlsx format under whatever path is given, unlike DevExpress, which writes
        /// the older binary XLS format for ExportToXls.
        /// </summary>
        public void ExportToXls(string path) => ExportToXlsx(path);
        public void ExportToXls(string path, object options) => ExportToXlsx(path);
        public void ExportToXlsx(Stream stream)
        {
            using (var wb = new ClosedXML.Excel.XLWorkbook())
            {
                var ws = wb.Worksheets.Add("Sheet1");
                var cols = ExportColumns.ToList();
                for (int c = 0; c < cols.Count; c++) ws.Cell(1, c + 1).Value = cols[c].GetCaption();
                int r = 2;
                foreach (var row in ExportRows()) { for (int c = 0; c < row.Length; c++) Spreadsheet.XL.Set(ws.Cell(r, c + 1), row[c]); r++; }
                wb.SaveAs(stream);
            }
        }
        /// <summary>
        /// Writes the HTML table to the path instead of a PDF document, unlike DevExpress, which
        /// produces PDF.
        /// </summary>
        public void ExportToPdf(string path) => ExportToHtml(path);
        /// <summary>
        /// Writes the tab-separated text as plain RTF paragraphs with no table layout or cell
        /// formatting, unlike DevExpress's formatted RTF export.
        /// </summary>
        public void ExportToRtf(string path) => File.WriteAllText(path, "{\\rtf1\\ansi " + ToDelimited("\t").Replace("\\", "\\\\").Replace("{", "\\{").Replace("}", "\\}").Replace(Environment.NewLine, "\\par\n") + "}");
        /// <summary>
        /// Does nothing and creates no file in this stub, unlike DevExpress, which writes a Word
        /// document.
        /// </summary>
        public void ExportToDocx(string path) { }
    }
}

namespace DevExpress.XtraGrid.Columns
{
    public enum FixedStyle { None, Left, Right }
    public partial class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool ReadOnly { get; set; }
        public bool AllowFocus { get; set; } = true;
        public DefaultBoolean AllowGroup { get; set; }
        public DefaultBoolean AllowSort { get; set; }
        public bool AllowMove { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public bool FixedWidth { get; set; }
        public bool ShowCaption { get; set; } = true;
        public bool ShowInCustomizationForm { get; set; } = true;
        public bool AllowMoveToCustomizationForm { get; set; } = true;
        public bool AllowIncrementalSearch { get; set; } = true;
        public bool TabStop { get; set; } = true;
        public DefaultBoolean AllowMerge { get; set; }
        public DefaultBoolean Printable { get; set; }
        public bool AllowShowHide { get; set; } = true;
        public bool ShowInExpressionEditor { get; set; } = true;
    }
    public partial class OptionsColumnFilter { public bool AllowFilter { get; set; } = true; public bool AllowAutoFilter { get; set; } = true; public AutoFilterCondition AutoFilterCondition { get; set; } public FilterPopupMode FilterPopupMode { get; set; } public bool ImmediateUpdateAutoFilter { get; set; } = true; }
    public enum AutoFilterCondition { Default, Like, Equals, Contains, BeginsWith }
    public enum FilterPopupMode { Default, List, CheckedList, Date, DateSmart, DateAlt, Excel }
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }

    /// <summary>A column of a view: a field of the data source, or an unbound value.</summary>
    public partial class GridColumn : Component
    {
        string caption, fieldName = "";
        bool visible;
        internal int visibleIndex = -1;
        int width = 75;
        RepositoryItem columnEdit;
        public GridColumn() { DisplayFormat.FormatType = FormatType.None; }
        internal void Changed() => (View?.GridControl)?.SyncColumns();
        public ColumnView View { get; internal set; }
        public string Name { get; set; } = string.Empty;
        public string FieldName { get => fieldName; set { fieldName = value ?? ""; Changed(); } }
        public string Caption { get => caption; set { caption = value; Changed(); } }
        public string CustomizationCaption { get; set; }
        public string GetCaption() => string.IsNullOrEmpty(caption) ? SplitName(fieldName) : caption;
        public string GetTextCaption() => GetCaption();
        static string SplitName(string s) => System.Text.RegularExpressions.Regex.Replace(s ?? "", "(?<=[a-z])(?=[A-Z])", " ");
        public bool Visible { get => visible; set { if (visible == value) return; visible = value; if (value && visibleIndex < 0 && View != null) visibleIndex = View.Columns.Cast<GridColumn>().Where(c => c.Visible).Select(c => c.visibleIndex).DefaultIfEmpty(-1).Max() + 1; if (!value) visibleIndex = -1; Changed(); } }
        public int VisibleIndex { get => visible ? visibleIndex : -1; set { visibleIndex = value; visible = value >= 0; Changed(); } }
        public int Width { get => width; set { width = value; var g = View?.GridControl; var i = g?.IndexOf(this) ?? -1; if (i >= 0 && value > 0) g.Grid.Columns[i].Width = value; } }
        public int MinWidth { get; set; }
        public int MaxWidth { get; set; }
        public int VisibleWidth => Width;
        /// <summary>The position in the view's columns; setting it moves the column.</summary>
        public int AbsoluteIndex { get => View?.Columns.IndexOf(this) ?? -1; set { var cols = View?.Columns; if (cols == null || cols.IndexOf(this) == value) return; cols.Remove(this); cols.Insert(Math.Min(value, cols.Count), this); } }
        public RepositoryItem ColumnEdit { get => columnEdit; set { columnEdit = value; Changed(); } }
        public RepositoryItem RealColumnEdit => columnEdit ?? new RepositoryItemTextEdit();
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public OptionsColumnFilter OptionsFilter { get; } = new OptionsColumnFilter();
        public OptionsColumnEditForm OptionsEditForm { get; } = new OptionsColumnEditForm();
        public UnboundColumnType UnboundType { get; set; }
        public string UnboundExpression { get; set; }
        public Type UnboundDataType { get; set; }
        public Type ColumnType => View?.GridControl?.Fields.Find(fieldName, true)?.PropertyType ?? TypeOf(UnboundType);
        /// <summary>The value type of an unbound column (object where it names none).</summary>
        internal static Type TypeOf(UnboundColumnType t) => t == UnboundColumnType.Boolean ? typeof(bool) : t == UnboundColumnType.Integer ? typeof(int) : t == UnboundColumnType.Decimal ? typeof(decimal) : t == UnboundColumnType.DateTime ? typeof(DateTime) : typeof(object);
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public ColumnSortOrder SortOrder { get; set; }
        public int SortIndex { get; set; } = -1;
        public XtraGrid.ColumnSortMode SortMode { get; set; }
        public int GroupIndex { get; set; } = -1;
        public ColumnGroupInterval GroupInterval { get; set; }
        public FixedStyle Fixed { get; set; }
        public XtraGrid.ColumnFilterMode FilterMode { get; set; }
        public FilterInfo FilterInfo { get; set; } = new FilterInfo();
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public AppearanceObject AppearanceCell { get; } = new AppearanceObject();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public XtraGrid.GridColumnSummaryItemCollection Summary { get; } = new GridColumnSummaryItemCollection();
        public XtraGrid.GridColumnSummaryItem SummaryItem { get; } = new GridColumnSummaryItem();
        public string ToolTip { get; set; } = string.Empty;
        public object Tag { get; set; }
        public Views.Grid.GridColumnImageOptions ImageOptions { get; } = new Views.Grid.GridColumnImageOptions();
        public Image Image { get; set; }
        public StringAlignment ImageAlignment { get; set; }
        public int ColVIndex => VisibleIndex;
        public int RowIndex { get; set; }
        public bool IsDataColumn => true;
        public Views.BandedGrid.GridBand OwnerBand { get; set; }
        public void BestFit() { var g = View?.GridControl; var i = g?.IndexOf(this) ?? -1; if (i >= 0) g.Grid.AutoResizeColumn(i); }
        public void ClearFilter() { FilterInfo = new FilterInfo(); View?.ApplyFilter(); }
        public FormatInfo GroupFormat { get; } = new FormatInfo();
        /// <summary>Groups by this column (kept as the group index; rows are not grouped here).</summary>
        public void Group() => GroupIndex = (View?.Columns.Cast<GridColumn>().Max(c => c.GroupIndex) ?? -1) + 1;
        public void UnGroup() => GroupIndex = -1;
        public override string ToString() => GetCaption();
    }
    public enum UnboundDataType { }
    public enum ColumnGroupInterval { Default, Value, Date, DateMonth, DateYear, DateRange, Alphabetical, DisplayText }
    public partial class OptionsColumnEditForm { public DefaultBoolean Visible { get; set; } public int RowSpan { get; set; } = 1; public int ColumnSpan { get; set; } = 1; public bool StartNewRow { get; set; } public string Caption { get; set; } public int VisibleIndex { get; set; } }
    public partial class FilterInfo { public FilterInfo() { } public FilterInfo(string filter) { FilterString = filter; } public string FilterString { get; set; } = ""; }
    public partial class ColumnFilterInfo : FilterInfo { public ColumnFilterInfo() { } public ColumnFilterInfo(string filter) : base(filter) { } public ColumnFilterInfo(Data.Filtering.CriteriaOperator c) : base(c?.ToString() ?? "") { } }

    /// <summary>The columns of a view.</summary>
    public partial class GridColumnCollection : CollectionBase, IEnumerable<GridColumn>
    {
        readonly ColumnView view;
        public GridColumnCollection(ColumnView view) { this.view = view; }
        public GridColumn this[int i] => (GridColumn)List[i];
        public GridColumn this[string fieldName] => ColumnByFieldName(fieldName);
        public GridColumn ColumnByFieldName(string f) => InnerList.Cast<GridColumn>().FirstOrDefault(c => string.Equals(c.FieldName, f, StringComparison.Ordinal)) ?? InnerList.Cast<GridColumn>().FirstOrDefault(c => string.Equals(c.FieldName, f, StringComparison.OrdinalIgnoreCase));
        public GridColumn ColumnByName(string n) => InnerList.Cast<GridColumn>().FirstOrDefault(c => c.Name == n);
        public GridColumn Add() { var c = view.CreateColumn(); Add(c); return c; }
        public int Add(GridColumn c) => List.Add(c);
        public void AddRange(GridColumn[] cs) { foreach (var c in cs) List.Add(c); }
        public GridColumn AddField(string fieldName) { var c = view.CreateColumn(); c.FieldName = fieldName; c.Name = "col" + fieldName; Add(c); return c; }
        public GridColumn AddVisible(string fieldName) { var c = AddField(fieldName); c.Visible = true; return c; }
        public GridColumn AddVisible(string fieldName, string caption) { var c = AddVisible(fieldName); c.Caption = caption; return c; }
        public GridColumn AddUnbound(string fieldName, Type type) { var c = AddVisible(fieldName); c.UnboundDataType = type; c.UnboundType = type == typeof(bool) ? UnboundColumnType.Boolean : type == typeof(int) || type == typeof(long) ? UnboundColumnType.Integer : type == typeof(decimal) || type == typeof(double) || type == typeof(float) ? UnboundColumnType.Decimal : type == typeof(DateTime) ? UnboundColumnType.DateTime : type == typeof(string) ? UnboundColumnType.String : UnboundColumnType.Object; return c; }
        public void ForEach(Action<GridColumn> action) { foreach (var c in InnerList.Cast<GridColumn>().ToList()) action(c); }
        public void Remove(GridColumn c) => List.Remove(c);
        public bool Contains(GridColumn c) => List.Contains(c);
        public int IndexOf(GridColumn c) => List.IndexOf(c);
        public void Insert(int i, GridColumn c) => List.Insert(i, c);
        public new IEnumerator<GridColumn> GetEnumerator() => InnerList.Cast<GridColumn>().GetEnumerator();
        public int VisibleCount => InnerList.Cast<GridColumn>().Count(c => c.Visible);
        protected override void OnInsertComplete(int index, object value) { var c = (GridColumn)value; c.View = view; if (c.Visible && c.visibleIndex < 0) c.visibleIndex = InnerList.Cast<GridColumn>().Where(x => x != c && x.Visible).Select(x => x.visibleIndex).DefaultIfEmpty(-1).Max() + 1; view.ColumnsChanged(); }
        protected override void OnRemoveComplete(int index, object value) => view.ColumnsChanged();
        protected override void OnClearComplete() => view.ColumnsChanged();
        public void BeginUpdate() { }
        public void EndUpdate() { }
    }
}
