// Stand-in for DevExpress.XtraVerticalGrid, .XtraGrid.Views.BandedGrid, .Data.Filtering and .Export (WinForms).
// The property grid is System.Windows.Forms.PropertyGrid; the vertical grid lists its rows in a DataGridView.
// Own code written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.Export { public enum PasteMode { Default, None, Append, Update } }

namespace DevExpress.Data.Filtering
{
    /// <summary>A filter criterion, kept as its text.</summary>
    public partial class CriteriaOperator
    {
        readonly string text;
        protected CriteriaOperator(string text) { this.text = text; }
        /// <summary>
        /// In this stub, Parse only keeps the text: it checks no syntax, and it ignores the
        /// parameters, so "?" placeholders stay in the text as written. In DevExpress, Parse builds
        /// an operator tree, throws on malformed criteria and puts the parameters in place of the
        /// placeholders.
        /// </summary>
        public static CriteriaOperator Parse(string text, params object[] parameters) => string.IsNullOrWhiteSpace(text) ? null : new CriteriaOperator(text);
        public static string ToString(CriteriaOperator c) => c?.text ?? "";
        public override string ToString() => text;
        public static CriteriaOperator And(params CriteriaOperator[] ops) => Join("And", ops);
        public static CriteriaOperator Or(params CriteriaOperator[] ops) => Join("Or", ops);
        static CriteriaOperator Join(string op, IEnumerable<CriteriaOperator> ops) { var parts = ops.Where(o => o != null).Select(o => "(" + o.text + ")").ToList(); return parts.Count == 0 ? null : new CriteriaOperator(string.Join(" " + op + " ", parts)); }
    }
    public partial class OperandProperty : CriteriaOperator { public OperandProperty(string name) : base("[" + name + "]") { PropertyName = name; } public string PropertyName { get; } }
    public partial class OperandValue : CriteriaOperator { public OperandValue(object v) : base(v is string s ? "'" + s.Replace("'", "''") + "'" : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture)) { Value = v; } public object Value { get; } }
    public enum BinaryOperatorType { Equal, NotEqual, Greater, Less, LessOrEqual, GreaterOrEqual, Like }
    public partial class BinaryOperator : CriteriaOperator
    {
        public BinaryOperator(string property, object value) : this(property, value, BinaryOperatorType.Equal) { }
        public BinaryOperator(string property, object value, BinaryOperatorType type) : base(new OperandProperty(property) + " " + Sym(type) + " " + new OperandValue(value)) { }
        static string Sym(BinaryOperatorType t) => t == BinaryOperatorType.NotEqual ? "<>" : t == BinaryOperatorType.Greater ? ">" : t == BinaryOperatorType.Less ? "<" : t == BinaryOperatorType.LessOrEqual ? "<=" : t == BinaryOperatorType.GreaterOrEqual ? ">=" : t == BinaryOperatorType.Like ? "LIKE" : "=";
    }
    public partial class InOperator : CriteriaOperator { public InOperator(string property, IEnumerable values) : base(new OperandProperty(property) + " IN (" + string.Join(", ", values.Cast<object>().Select(v => new OperandValue(v).ToString())) + ")") { } }
    public partial class GroupOperator : CriteriaOperator { public GroupOperator(GroupOperatorType t, params CriteriaOperator[] ops) : base(string.Join(t == GroupOperatorType.Or ? " Or " : " And ", ops.Where(o => o != null).Select(o => "(" + o + ")"))) { } }
    public enum GroupOperatorType { And, Or }
}

namespace DevExpress.XtraGrid.Views.BandedGrid
{
    using DevExpress.XtraGrid.Columns;
    public partial class BandedGridColumn : GridColumn { public int ColIndex { get; set; } public bool AutoFillDown { get; set; } public new int RowIndex { get; set; } public int RowCount { get; set; } = 1; }
    public partial class GridBandColumnCollection : List<BandedGridColumn> { public void AddRange(BandedGridColumn[] c) => base.AddRange(c); }
    public partial class GridBand : Component
    {
        public GridBand() { }
        public string Caption { get; set; }
        public string Name { get; set; }
        public bool Visible { get; set; } = true;
        public int VisibleIndex { get; set; }
        public int Width { get; set; }
        public int MinWidth { get; set; }
        public object Tag { get; set; }
        public GridBandColumnCollection Columns { get; } = new GridBandColumnCollection();
        public GridBandCollection Children { get; } = new GridBandCollection();
        public AppearanceObject AppearanceHeader { get; } = new AppearanceObject();
        public OptionsBand OptionsBand { get; } = new OptionsBand();
        public FixedStyle Fixed { get; set; }
        public int RowCount { get; set; } = 1;
        public GridBand ParentBand { get; internal set; }
    }
    public partial class OptionsBand { public bool AllowMove { get; set; } = true; public bool AllowSize { get; set; } = true; public bool AllowHotTrack { get; set; } = true; public bool ShowCaption { get; set; } = true; public bool FixedWidth { get; set; } public bool AllowPress { get; set; } = true; public bool ShowInCustomizationForm { get; set; } = true; }
    public partial class GridBandCollection : List<GridBand> { public void AddRange(GridBand[] b) => base.AddRange(b); public GridBand Add() { var b = new GridBand(); Add(b); return b; } public GridBand AddBand(string caption) { var b = new GridBand { Caption = caption }; Add(b); return b; } public GridBand this[string name] => this.FirstOrDefault(b => b.Name == name || b.Caption == name); }
    /// <summary>A table view with bands over the columns (the bands are kept; the columns show as in a grid view).</summary>
    public partial class BandedGridView : Grid.GridView
    {
        public BandedGridView() { }
        public BandedGridView(GridControl g) : base(g) { }
        public GridBandCollection Bands { get; } = new GridBandCollection();
        public override GridColumn CreateColumn() => new BandedGridColumn();
        public int BandPanelRowHeight { get; set; }
        protected override GridColumnCollection CreateColumnCollection() => new BandedGridColumnCollection(this);
        public new BandedGridColumnCollection Columns => (BandedGridColumnCollection)base.Columns;
    }
    public partial class BandedGridColumnCollection : GridColumnCollection { public BandedGridColumnCollection(Base.ColumnView v) : base(v) { } public new BandedGridColumn Add() => (BandedGridColumn)base.Add(); public new BandedGridColumn this[int i] => (BandedGridColumn)base[i]; public new BandedGridColumn this[string f] => (BandedGridColumn)base[f]; public new BandedGridColumn ColumnByFieldName(string f) => (BandedGridColumn)base.ColumnByFieldName(f); public new BandedGridColumn AddField(string f) => (BandedGridColumn)base.AddField(f); public new BandedGridColumn AddVisible(string f) => (BandedGridColumn)base.AddVisible(f); }
    public partial class AdvBandedGridView : BandedGridView { public AdvBandedGridView() { } public AdvBandedGridView(GridControl g) : base(g) { } }
}
namespace DevExpress.XtraGrid.Views.BandedGrid.ViewInfo { public partial class BandedGridHitInfo : Grid.ViewInfo.GridHitInfo { public GridBand Band { get; set; } public bool InBandPanel => false; } public partial class BandedGridViewInfo { } }
namespace DevExpress.XtraGrid.Views.Card { public partial class CardView : Base.ColumnView { public CardView() { } public CardView(GridControl g) { GridControl = g; } public string CardCaptionFormat { get; set; } public int CardWidth { get; set; } public int MaximumCardColumns { get; set; } public int MaximumCardRows { get; set; } } }
namespace DevExpress.XtraGrid.Views.Layout { public partial class LayoutView : Base.ColumnView { public LayoutView() { } public LayoutView(GridControl g) { GridControl = g; } public Size CardMinSize { get; set; } public XtraLayout.LayoutControlGroup TemplateCard { get; set; } } public partial class LayoutViewColumn : Columns.GridColumn { public XtraLayout.LayoutControlItem LayoutViewField { get; set; } } public partial class LayoutViewField : XtraLayout.LayoutControlItem { } }

namespace DevExpress.XtraVerticalGrid
{
    public enum PropertySort { NoSort, Alphabetical, Categorized, CategorizedAlphabetical }
    public enum LayoutViewStyle { SingleRecordView, MultiRecordView, BandsView }
    public enum ShowButtonModeEnum { Default, ShowAlways, ShowForFocusedRow, ShowForFocusedCell, ShowOnlyInEditor }
    public enum PropertyGridView { Classic, Office }
    public partial class VGridOptionsBehavior : XtraGrid.Views.Base.ColumnViewOptionsBehavior { public bool UseDefaultEditorsCollection { get; set; } = true; }
    public partial class VGridOptionsView : XtraGrid.Views.Base.ColumnViewOptionsView { public bool ShowRootCategories { get; set; } = true; public int MaxRecordCount { get; set; } = -1; public bool FixRowHeaderPanelWidth { get; set; } public bool ShowFocusedFrame3 { get; set; } }

    /// <summary>A vertical grid: a row per EditorRow (caption, value) in a DataGridView; values from the bound record or the row.</summary>
    public partial class VGridControl : UserControl, ISupportInitialize
    {
        internal readonly DataGridView Grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersVisible = false, ColumnHeadersVisible = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill, BackgroundColor = SystemColors.Window, BorderStyle = BorderStyle.None };
        object dataSource;
        bool building;
        public VGridControl()
        {
            Rows = new Rows.VGridRows(this);
            Grid.Columns.Add(new DataGridViewTextBoxColumn { ReadOnly = true, FillWeight = 40 });
            Grid.Columns.Add(new DataGridViewTextBoxColumn { FillWeight = 60 });
            Grid.DataError += (s, e) => e.ThrowException = false;
            Grid.CellValueChanged += (s, e) =>
            {
                if (building || e.RowIndex < 0 || e.ColumnIndex != 1) return;
                var row = (Rows.EditorRow)Grid.Rows[e.RowIndex].Tag; if (row == null) return;
                var value = Grid.Rows[e.RowIndex].Cells[1].Value;
                // Typed text becomes the row's UnboundType; text that does not convert is refused and the cell shows its value again.
                var type = XtraGrid.Columns.GridColumn.TypeOf(row.Properties.UnboundType);
                if (type != typeof(object) && value is string text)
                    try { value = Convert.ChangeType(text, type, System.Globalization.CultureInfo.CurrentCulture); }
                    catch (Exception x) when (x is FormatException || x is OverflowException)
                    {
                        building = true;
                        Grid.Rows[e.RowIndex].Cells[1].Value = (row.Properties.RowEdit ?? new RepositoryItemTextEdit()).GetDisplayText(GetCellValue(row, 0));
                        building = false;
                        return;
                    }
                SetCellValue(row, 0, value);
            };
            Grid.CurrentCellChanged += (s, e) => { if (!building) FocusedRowChanged?.Invoke(this, new Events.FocusedRowChangedEventArgs(FocusedRow, null)); };
            Controls.Add(Grid);
        }
        public Rows.VGridRows Rows { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public VGridOptionsBehavior OptionsBehavior { get; } = new VGridOptionsBehavior();
        public VGridOptionsView OptionsView { get; } = new VGridOptionsView();
        public XtraGrid.Views.Base.AppearanceCollection Appearance { get; } = new XtraGrid.Views.Base.AppearanceCollection();
        public LookAndFeel.UserLookAndFeel LookAndFeel { get; } = new LookAndFeel.UserLookAndFeel();
        public LayoutViewStyle LayoutStyle { get; set; }
        public int RecordWidth { get; set; }
        public int RowHeaderWidth { get; set; }
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public int FocusedRecord { get; set; }
        public object MenuManager { get; set; }
        public Rows.BaseRow FocusedRow { get => Grid.CurrentRow?.Tag as Rows.BaseRow; set { var r = Grid.Rows.Cast<DataGridViewRow>().FirstOrDefault(x => x.Tag == value); if (r != null) Grid.CurrentCell = r.Cells[1]; } }
        /// <summary>
        /// In this stub, CellValueChanging is never raised, even while a cell is being edited,
        /// unlike DevExpress, which raises it as the user types.
        /// </summary>
        public event Events.CellValueChangedEventHandler CellValueChanged, CellValueChanging;
        public event Events.FocusedRowChangedEventHandler FocusedRowChanged;
        public event EventHandler DataSourceChanged;
        public object DataSource { get => dataSource; set { dataSource = value; Build(); DataSourceChanged?.Invoke(this, EventArgs.Empty); } }
        public string DataMember { get; set; }
        protected object Record
        {
            get
            {
                var ds = dataSource;
                if (ds is System.Data.DataTable t) return t.Rows.Count > FocusedRecord ? t.DefaultView[FocusedRecord] : null;
                if (ds is IList l) return l.Count > FocusedRecord ? l[FocusedRecord] : null;
                return ds;
            }
        }
        /// <summary>
        /// In this stub, the record argument is ignored and the value always comes from the record
        /// at FocusedRecord. In DevExpress, the value is read from the record whose index is
        /// passed.
        /// </summary>
        public object GetCellValue(Rows.BaseRow row, int record)
        {
            var e = row as Rows.EditorRow; if (e == null) return null;
            var rec = Record;
            if (rec != null && !string.IsNullOrEmpty(e.Properties.FieldName) && XtraGrid.Views.Base.ColumnView.FieldValue(rec, e.Properties.FieldName, out var v)) return v;
            return e.Properties.Value;
        }
        public void SetCellValue(Rows.BaseRow row, int record, object value)
        {
            var e = row as Rows.EditorRow; if (e == null) return;
            var rec = Record;
            var p = rec == null || string.IsNullOrEmpty(e.Properties.FieldName) ? null : TypeDescriptor.GetProperties(rec).Find(e.Properties.FieldName, false);
            if (rec is System.Data.DataRowView dv && dv.Row.Table.Columns.Contains(e.Properties.FieldName)) dv.Row[e.Properties.FieldName] = value ?? DBNull.Value;
            else if (p != null && !p.IsReadOnly) { try { p.SetValue(rec, value == null || p.PropertyType.IsInstanceOfType(value) ? value : Convert.ChangeType(value, Nullable.GetUnderlyingType(p.PropertyType) ?? p.PropertyType)); } catch (FormatException) { } }
            else e.Properties.SetValueRaw(value);
            CellValueChanged?.Invoke(this, new Events.CellValueChangedEventArgs(row, record, value));
        }
        public void BeginInit() { }
        public void EndInit() => Build();
        public void BeginUpdate() { }
        public void EndUpdate() => Build();
        public void RefreshDataSource() => Build();
        public void UpdateRows() => Build();
        public void RetrieveFields() { var rec = Record; if (rec == null) return; Rows.Clear(); foreach (PropertyDescriptor p in TypeDescriptor.GetProperties(rec)) Rows.Add(new Rows.EditorRow(p.Name) { Properties = { Caption = p.DisplayName } }); }
        public void PostEditor() => Grid.EndEdit();
        public void CloseEditor() => Grid.EndEdit();
        /// <summary>
        /// In this stub, ExpandAllRows and BestFit have empty bodies, so nothing is expanded or
        /// resized. In DevExpress, they expand every row and fit the header width to its content.
        /// </summary>
        public void ExpandAllRows() { }
        public void BestFit() { }
        public int BandsInterval { get; set; }
        public void BeginDataUpdate() { }
        public void EndDataUpdate() => Build();
        /// <summary>Writes caption and value of each row, separated as the options say.</summary>
        public void ExportToText(string path, XtraPrinting.TextExportOptions o) => System.IO.File.WriteAllLines(path, Grid.Rows.Cast<DataGridViewRow>().Select(r => r.Cells[0].Value + (o?.Separator ?? "\t") + r.Cells[1].Value), o?.Encoding ?? System.Text.Encoding.UTF8);
        public void ExportToText(string path) => ExportToText(path, null);
        public void ExportToText(System.IO.Stream s, XtraPrinting.TextExportOptions o) { var p = System.IO.Path.GetTempFileName(); ExportToText(p, o); var b = System.IO.File.ReadAllBytes(p); s.Write(b, 0, b.Length); System.IO.File.Delete(p); }
        public void SaveLayoutToStream(System.IO.Stream s) => LayoutStore.Save(s, "VGrid", AllRows(Rows).Select(r => new System.Xml.Linq.XElement("Row", new System.Xml.Linq.XAttribute("Name", r.Name ?? r.Properties.FieldName ?? ""), new System.Xml.Linq.XAttribute("Visible", r.Visible), new System.Xml.Linq.XAttribute("Expanded", r.Expanded))));
        public void RestoreLayoutFromStream(System.IO.Stream s) { foreach (var e in LayoutStore.Load(s).ToList()) { var r = AllRows(Rows).FirstOrDefault(x => (x.Name ?? x.Properties.FieldName) == LayoutStore.Attr(e, "Name")); if (r != null) { r.Visible = LayoutStore.BoolAttr(e, "Visible", r.Visible); r.Expanded = LayoutStore.BoolAttr(e, "Expanded", r.Expanded); } } Build(); }
        static IEnumerable<Rows.BaseRow> AllRows(IEnumerable<Rows.BaseRow> rows) { foreach (var r in rows) { yield return r; foreach (var c in AllRows(r.ChildRows)) yield return c; } }
        internal void Build()
        {
            building = true;
            try
            {
                Grid.Rows.Clear();
                void Add(IEnumerable<Rows.BaseRow> rows, int level)
                {
                    foreach (var r in rows)
                    {
                        if (!r.Visible) continue;
                        var i = Grid.Rows.Add(new string(' ', level * 2) + r.Properties.Caption, r is Rows.CategoryRow ? "" : (r.Properties.RowEdit ?? new RepositoryItemTextEdit()).GetDisplayText(GetCellValue(r, 0)));
                        Grid.Rows[i].Tag = r;
                        if (r is Rows.CategoryRow) { Grid.Rows[i].DefaultCellStyle.Font = new Font(Font, FontStyle.Bold); Grid.Rows[i].ReadOnly = true; }
                        else Grid.Rows[i].Cells[1].ReadOnly = r.Properties.ReadOnly || !r.Properties.AllowEdit;
                        // In this stub, child rows are always listed, because Expanded is never
                        // read here. In DevExpress, the children of a collapsed row are hidden.
                        Add(r.ChildRows, level + 1);
                    }
                }
                Add(Rows, 0);
            }
            finally { building = false; }
        }
    }
    /// <summary>A property grid on System.Windows.Forms.PropertyGrid.</summary>
    public partial class PropertyGridControl : UserControl, ISupportInitialize
    {
        readonly PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
        public PropertyGridControl()
        {
            Controls.Add(grid);
            Rows = new Rows.VGridRows(null);
            grid.PropertyValueChanged += (s, e) => CellValueChanged?.Invoke(this, new Events.CellValueChangedEventArgs(new Rows.EditorRow(e.ChangedItem.PropertyDescriptor?.Name ?? e.ChangedItem.Label), 0, e.ChangedItem.Value));
            grid.SelectedGridItemChanged += (s, e) => FocusedRowChanged?.Invoke(this, new Events.FocusedRowChangedEventArgs(FocusedRow, null));
        }
        public object SelectedObject { get => grid.SelectedObject; set { grid.SelectedObject = value; } }
        public object[] SelectedObjects { get => grid.SelectedObjects; set => grid.SelectedObjects = value; }
        public Rows.VGridRows Rows { get; }
        public RepositoryItemCollection RepositoryItems { get; } = new RepositoryItemCollection();
        public VGridOptionsBehavior OptionsBehavior { get; } = new VGridOptionsBehavior();
        public VGridOptionsView OptionsView { get; } = new VGridOptionsView();
        public XtraGrid.Views.Base.AppearanceCollection Appearance { get; } = new XtraGrid.Views.Base.AppearanceCollection();
        public PropertyGridView ActiveViewType { get; set; }
        public bool AutoGenerateRows { get; set; } = true;
        public ShowButtonModeEnum ShowButtonMode { get; set; }
        public int RecordWidth { get; set; }
        public int RowHeaderWidth { get; set; }
        public LayoutViewStyle LayoutStyle { get; set; }
        public object MenuManager { get; set; }
        /// <summary>
        /// In this stub, each read builds a new EditorRow from the selected grid item, so two reads
        /// never give the same object. In DevExpress, FocusedRow returns an existing row from the
        /// Rows collection.
        /// </summary>
        public Rows.BaseRow FocusedRow => grid.SelectedGridItem == null ? null : new Rows.EditorRow(grid.SelectedGridItem.PropertyDescriptor?.Name ?? grid.SelectedGridItem.Label) { Properties = { Caption = grid.SelectedGridItem.Label } };
        internal string FocusedDescription => grid.SelectedGridItem?.PropertyDescriptor?.Description;
        public event Events.CellValueChangedEventHandler CellValueChanged, CellValueChanging;
        public event Events.FocusedRowChangedEventHandler FocusedRowChanged;
        /// <summary>
        /// In this stub, CustomPropertyDescriptors and CustomRecordCellEdit are never raised. In
        /// DevExpress, they let handlers replace the shown properties and the cell editors.
        /// </summary>
        public event Events.CustomPropertyDescriptorsEventHandler CustomPropertyDescriptors;
        public event EventHandler<Events.GetCustomRowCellEditEventArgs> CustomRecordCellEdit;
        public int BandsInterval { get; set; }
        public bool FindPanelVisible { get; set; }
        public OptionsCollectionEditor OptionsCollectionEditor { get; } = new OptionsCollectionEditor();
        public XtraGrid.Views.Base.ColumnViewOptionsMenu OptionsMenu { get; } = new XtraGrid.Views.Base.ColumnViewOptionsMenu();
        public void RefreshAllProperties() => grid.Refresh();
        public void RetrieveFields() => grid.Refresh();
        public void UpdateRows() => grid.Refresh();
        public override void Refresh() { grid.Refresh(); base.Refresh(); }
        public void BeginInit() { }
        public void EndInit() { }
        /// <summary>
        /// In this stub, PostEditor and CloseEditor do nothing. In DevExpress, they save or close
        /// the active editor's value.
        /// </summary>
        public void PostEditor() { }
        public void CloseEditor() { }
        public void ExpandAllRows() => grid.ExpandAllGridItems();
        public object GetCellValue(Rows.BaseRow row, int record) { var o = grid.SelectedObject; var p = o == null ? null : TypeDescriptor.GetProperties(o).Find(row.Properties.FieldName, false); return p?.GetValue(o); }
        public void SetCellValue(Rows.BaseRow row, int record, object value) { var o = grid.SelectedObject; var p = o == null ? null : TypeDescriptor.GetProperties(o).Find(row.Properties.FieldName, false); p?.SetValue(o, value); grid.Refresh(); }
    }
    /// <summary>Shows the description of the focused property of a property grid.</summary>
    public partial class PropertyDescriptionControl : Label
    {
        PropertyGridControl grid;
        public PropertyDescriptionControl() { AutoSize = false; }
        public PropertyGridControl PropertyGrid { get => grid; set { grid = value; if (value != null) value.FocusedRowChanged += (s, e) => Text = value.FocusedDescription; } }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public bool AutoHeight { get; set; }
        public new XtraEditors.Controls.BorderStyles BorderStyle { get; set; }
    }
    public partial class OptionsCollectionEditor { public bool AllowMultiSelect { get; set; } = true; public bool AllowSearch { get; set; } = true; }
    public partial class PGPanel : Utils.Layout.TablePanel { }
}
namespace DevExpress.XtraVerticalGrid.Designer { public partial class FieldInfo { } }
namespace DevExpress.XtraVerticalGrid.Rows
{
    public partial class RowProperties
    {
        object value;
        public string Caption { get; set; } = "";
        public string FieldName { get; set; } = "";
        public RepositoryItem RowEdit { get; set; }
        public bool ReadOnly { get; set; }
        public bool AllowEdit { get; set; } = true;
        public object Value { get => value; set { this.value = value; Row?.Grid?.Build(); } }
        internal void SetValueRaw(object v) => value = v;
        public FormatInfo Format { get; } = new FormatInfo();
        public FormatInfo DisplayFormat => Format;
        public string ToolTip { get; set; }
        public Type RowType { get; set; }
        public Data.UnboundColumnType UnboundType { get; set; }
        public int ImageIndex { get; set; } = -1;
        internal BaseRow Row;
    }
    public partial class VGridRows : CollectionBase, IEnumerable<BaseRow>
    {
        readonly VGridControl grid;
        internal VGridRows(VGridControl g) { grid = g; }
        public BaseRow this[int i] => (BaseRow)List[i];
        public BaseRow this[string name] => InnerList.Cast<BaseRow>().FirstOrDefault(r => r.Name == name || r.Properties.FieldName == name);
        public int Add(BaseRow r) => List.Add(r);
        public void AddRange(BaseRow[] rows) { foreach (var r in rows) Add(r); }
        public void Remove(BaseRow r) => List.Remove(r);
        public bool Contains(BaseRow r) => List.Contains(r);
        public int IndexOf(BaseRow r) => List.IndexOf(r);
        public BaseRow GetRowByFieldName(string f) => this[f];
        /// <summary>
        /// In this stub, the recursive flag is ignored and only top-level rows are searched. In
        /// DevExpress, passing true also searches the child rows.
        /// </summary>
        public BaseRow GetRowByFieldName(string f, bool recursive) => this[f];
        public new IEnumerator<BaseRow> GetEnumerator() => InnerList.Cast<BaseRow>().GetEnumerator();
        protected override void OnInsertComplete(int index, object value) { ((BaseRow)value).Grid = grid; grid?.Build(); }
        protected override void OnClearComplete() => grid?.Build();
    }
    public partial class BaseRow : Component
    {
        public BaseRow() { Properties.Row = this; ChildRows = new VGridRows(null); }
        internal VGridControl Grid;
        public string Name { get; set; }
        public RowProperties Properties { get; } = new RowProperties();
        public VGridRows ChildRows { get; }
        public bool Visible { get; set; } = true;
        public bool Expanded { get; set; } = true;
        public int Height { get; set; }
        public object Tag { get; set; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        /// <summary>
        /// In this stub, ParentRow is always null, even for a row added to another row's ChildRows.
        /// In DevExpress, it returns the row that holds this one.
        /// </summary>
        public BaseRow ParentRow => null;
        public OptionsRow OptionsRow { get; } = new OptionsRow();
    }
    public partial class OptionsRow { public bool AllowFocus { get; set; } = true; public bool AllowMove { get; set; } = true; public bool AllowSize { get; set; } = true; public bool ShowInCustomizationForm { get; set; } = true; public bool DblClickExpanding { get; set; } = true; }
    public partial class EditorRow : BaseRow { public EditorRow() { } public EditorRow(string fieldName) { Properties.FieldName = fieldName; Properties.Caption = fieldName; Name = fieldName; } }
    public partial class CategoryRow : BaseRow { public CategoryRow() { } public CategoryRow(string caption) { Properties.Caption = caption; } }
    public partial class MultiEditorRow : BaseRow { }
}
namespace DevExpress.XtraVerticalGrid.Events
{
    using DevExpress.XtraVerticalGrid.Rows;
    public partial class CellValueChangedEventArgs : EventArgs { public CellValueChangedEventArgs(BaseRow row, int record, object value) { Row = row; RecordIndex = record; Value = value; } public BaseRow Row { get; } public int RecordIndex { get; } public object Value { get; } public int CellIndex => 0; }
    public delegate void CellValueChangedEventHandler(object sender, CellValueChangedEventArgs e);
    public partial class FocusedRowChangedEventArgs : EventArgs { public FocusedRowChangedEventArgs(BaseRow row, BaseRow old) { Row = row; OldRow = old; } public BaseRow Row { get; } public BaseRow OldRow { get; } }
    public delegate void FocusedRowChangedEventHandler(object sender, FocusedRowChangedEventArgs e);
    public partial class CustomPropertyDescriptorsEventArgs : EventArgs { public object Source { get; set; } public PropertyDescriptorCollection Properties { get; set; } public ITypeDescriptorContext Context { get; set; } }
    public delegate void CustomPropertyDescriptorsEventHandler(object sender, CustomPropertyDescriptorsEventArgs e);
    public partial class GetCustomRowCellEditEventArgs : EventArgs { public BaseRow Row { get; set; } public int RecordIndex { get; set; } public XtraEditors.Repository.RepositoryItem RepositoryItem { get; set; } }
}
