// Stand-in for DevExpress.Spreadsheet and DevExpress.XtraSpreadsheet (WinForms): an in-memory workbook of
// cell values, loaded from and saved to .xlsx through ClosedXML (.csv as text); the control shows the active
// sheet in a DataGridView. Own code written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace DevExpress.Spreadsheet
{
    public enum DocumentFormat { Undefined, Xlsx, Xls, Csv, Text, Xlsm, OpenXml = Xlsx }
    public enum CellValueType { None, Boolean, Error, Numeric, DateTime, Text, Unknown }

    internal static class XL
    {
        /// <summary>Writes a .NET value into a ClosedXML cell.</summary>
        public static void Set(ClosedXML.Excel.IXLCell c, object v)
        {
            switch (v)
            {
                case null: case DBNull _: c.Clear(); break;
                case string s: c.Value = s; break;
                case bool b: c.Value = b; break;
                case DateTime d: c.Value = d; break;
                case IConvertible n when v.GetType().IsPrimitive || v is decimal: c.Value = Convert.ToDouble(n); break;
                default: c.Value = v.ToString(); break;
            }
        }
        public static object Get(ClosedXML.Excel.IXLCell c)
        {
            var v = c.Value;
            if (v.IsBlank) return null;
            if (v.IsBoolean) return v.GetBoolean();
            if (v.IsNumber) return v.GetNumber();
            if (v.IsDateTime) return v.GetDateTime();
            if (v.IsTimeSpan) return v.GetTimeSpan().TotalDays;
            if (v.IsError) return new ErrorMarker(v.GetError().ToString());
            return v.GetText();
        }
    }
    internal class ErrorMarker { public ErrorMarker(string s) { Text = s; } public string Text { get; } public override string ToString() => Text; }

    /// <summary>The value of a cell.</summary>
    public partial class CellValue
    {
        readonly object v;
        CellValue(object v) { this.v = v is DBNull ? null : v; }
        public static readonly CellValue Empty = new CellValue(null);
        public static readonly CellValue ErrorDivisionByZero = new CellValue(new ErrorMarker("#DIV/0!")), ErrorName = new CellValue(new ErrorMarker("#NAME?")), ErrorNullIntersection = new CellValue(new ErrorMarker("#NULL!")), ErrorNumber = new CellValue(new ErrorMarker("#NUM!")), ErrorReference = new CellValue(new ErrorMarker("#REF!")), ErrorValueNotAvailable = new CellValue(new ErrorMarker("#N/A")), ErrorInvalidValueInFunction = new CellValue(new ErrorMarker("#VALUE!"));
        public static CellValue FromObject(object o) => o == null || o is DBNull ? Empty : o is CellValue c ? c : new CellValue(o);
        public static implicit operator CellValue(string s) => FromObject(s);
        public static implicit operator CellValue(double d) => FromObject(d);
        public static implicit operator CellValue(int d) => FromObject((double)d);
        public static implicit operator CellValue(bool b) => FromObject(b);
        public static implicit operator CellValue(DateTime d) => FromObject(d);
        public CellValueType Type => v == null ? CellValueType.None : v is bool ? CellValueType.Boolean : v is ErrorMarker ? CellValueType.Error : v is DateTime ? CellValueType.DateTime : v is string ? CellValueType.Text : CellValueType.Numeric;
        public bool IsEmpty => v == null || v is string s && s.Length == 0;
        public bool IsNumeric => Type == CellValueType.Numeric;
        public bool IsText => Type == CellValueType.Text;
        public bool IsBoolean => Type == CellValueType.Boolean;
        public bool IsDateTime => Type == CellValueType.DateTime;
        public bool IsError => Type == CellValueType.Error;
        public double NumericValue => v is DateTime d ? d.ToOADate() : v is bool b ? (b ? 1 : 0) : v == null || v is string || v is ErrorMarker ? 0 : Convert.ToDouble(v);
        public string TextValue => v as string;
        public bool BooleanValue => v is bool b && b;
        public DateTime DateTimeValue => v is DateTime d ? d : v != null && IsNumeric ? DateTime.FromOADate(NumericValue) : DateTime.MinValue;
        public ErrorValueInfo ErrorValue => v is ErrorMarker e ? new ErrorValueInfo(e.Text) : null;
        public object ToObject() => v;
        public override string ToString() => v == null ? "" : Convert.ToString(v, System.Globalization.CultureInfo.CurrentCulture);
        public override bool Equals(object obj) => obj is CellValue c && Equals(c.v, v);
        public override int GetHashCode() => v?.GetHashCode() ?? 0;
    }
    public partial class ErrorValueInfo { public ErrorValueInfo(string name) { Name = name; } public string Name { get; } }

    /// <summary>A rectangle of cells of a worksheet (0-based indexes).</summary>
    public partial class CellRange : IEnumerable<Cell>
    {
        internal CellRange(Worksheet ws, int top, int left, int bottom, int right) { Worksheet = ws; TopRowIndex = top; LeftColumnIndex = left; BottomRowIndex = bottom; RightColumnIndex = right; }
        public Worksheet Worksheet { get; }
        public int TopRowIndex { get; }
        public int LeftColumnIndex { get; }
        public int BottomRowIndex { get; }
        public int RightColumnIndex { get; }
        public int RowCount => BottomRowIndex - TopRowIndex + 1;
        public int ColumnCount => RightColumnIndex - LeftColumnIndex + 1;
        public List<CellRange> Areas => new List<CellRange> { this };
        public Cell this[int row, int column] => Worksheet.Cells[TopRowIndex + row, LeftColumnIndex + column];
        public Cell this[int index] => this[index / ColumnCount, index % ColumnCount];
        public CellValue Value { get => this[0, 0].Value; set { foreach (var c in this) c.Value = value; } }
        public string Formula { get => this[0, 0].Formula; set { foreach (var c in this) c.Formula = value; } }
        /// <summary>
        /// Only stored on this range object in this stub, and ranges are made anew on each lookup,
        /// so no cell gets the format and a fresh range for the same cells reads null. DevExpress
        /// applies the format to every cell of the range.
        /// </summary>
        public string NumberFormat { get; set; }
        public string GetReferenceA1() => Name(TopRowIndex, LeftColumnIndex) + (RowCount * ColumnCount > 1 ? ":" + Name(BottomRowIndex, RightColumnIndex) : "");
        internal static string Name(int r, int c) { var s = ""; for (c++; c > 0; c = (c - 1) / 26) s = (char)('A' + (c - 1) % 26) + s; return s + (r + 1); }
        public bool IsIntersecting(CellRange o) => o != null && o.Worksheet == Worksheet && o.TopRowIndex <= BottomRowIndex && o.BottomRowIndex >= TopRowIndex && o.LeftColumnIndex <= RightColumnIndex && o.RightColumnIndex >= LeftColumnIndex;
        public CellRange Intersect(CellRange o) => IsIntersecting(o) ? new CellRange(Worksheet, Math.Max(TopRowIndex, o.TopRowIndex), Math.Max(LeftColumnIndex, o.LeftColumnIndex), Math.Min(BottomRowIndex, o.BottomRowIndex), Math.Min(RightColumnIndex, o.RightColumnIndex)) : null;
        public CellRange Offset(int rows, int cols) => new CellRange(Worksheet, TopRowIndex + rows, LeftColumnIndex + cols, BottomRowIndex + rows, RightColumnIndex + cols);
        public CellRange Resize(int rows, int cols) => new CellRange(Worksheet, TopRowIndex, LeftColumnIndex, TopRowIndex + rows - 1, LeftColumnIndex + cols - 1);
        public void Clear() { foreach (var c in this) c.Value = CellValue.Empty; }
        public void ClearContents() => Clear();
        public void CopyFrom(CellRange src) { for (int r = 0; r < src.RowCount; r++) for (int c = 0; c < src.ColumnCount; c++) this[r, c].Value = src[r, c].Value; }
        public bool Contains(Cell c) => c.RowIndex >= TopRowIndex && c.RowIndex <= BottomRowIndex && c.ColumnIndex >= LeftColumnIndex && c.ColumnIndex <= RightColumnIndex;
        public IEnumerator<Cell> GetEnumerator() { for (int r = TopRowIndex; r <= BottomRowIndex; r++) for (int c = LeftColumnIndex; c <= RightColumnIndex; c++) yield return Worksheet.Cells[r, c]; }
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
    public static partial class RangeExtensions { public static void Clear(this CellRange r) => r.Clear(); public static void ClearContents(this CellRange r) => r.Clear(); }
    public partial class Cell : CellRange
    {
        internal Cell(Worksheet ws, int r, int c) : base(ws, r, c, r, c) { }
        public int RowIndex => TopRowIndex;
        public int ColumnIndex => LeftColumnIndex;
        public new CellValue Value { get => Worksheet.GetValue(RowIndex, ColumnIndex); set { Worksheet.SetValue(RowIndex, ColumnIndex, value); } }
        public new string Formula { get => Worksheet.GetFormula(RowIndex, ColumnIndex); set => Worksheet.SetFormula(RowIndex, ColumnIndex, value); }
        public string DisplayText => Value.ToString();
        public void SetValue(object o) => Value = CellValue.FromObject(o);
    }
    public partial class CellCollection
    {
        readonly Worksheet ws;
        internal CellCollection(Worksheet ws) { this.ws = ws; }
        public Cell this[int row, int column] => new Cell(ws, row, column);
        public Cell this[string reference] => (Cell)ws.Range[reference][0, 0];
    }
    public partial class Row { internal Row(Worksheet ws, int i) { Worksheet = ws; Index = i; } public Worksheet Worksheet { get; } public int Index { get; } public int RowIndex => Index; public bool Visible { get => !Worksheet.HiddenRows.Contains(Index); set { if (value) Worksheet.HiddenRows.Remove(Index); else Worksheet.HiddenRows.Add(Index); } } public Cell this[int col] => Worksheet.Cells[Index, col]; public double Height { get; set; } }
    public partial class RowCollection { readonly Worksheet ws; internal RowCollection(Worksheet ws) { this.ws = ws; } public Row this[int i] => new Row(ws, i); public void Insert(int index) => ws.InsertRows(index, 1); public void Insert(int index, int count) => ws.InsertRows(index, count); public void Remove(int index) => ws.DeleteRows(index, 1); public void Remove(int index, int count) => ws.DeleteRows(index, count); public int LastUsedIndex => ws.GetUsedRange().BottomRowIndex; }
    public partial class Column { internal Column(Worksheet ws, int i) { Worksheet = ws; Index = i; } public Worksheet Worksheet { get; } public int Index { get; } public bool Visible { get; set; } = true; public double Width { get; set; } public Cell this[int row] => Worksheet.Cells[row, Index]; public void AutoFit() { } }
    public partial class ColumnCollection { readonly Worksheet ws; internal ColumnCollection(Worksheet ws) { this.ws = ws; } public Column this[int i] => new Column(ws, i); public Column this[string name] { get { int c = 0; foreach (var ch in name.ToUpperInvariant()) c = c * 26 + (ch - 'A' + 1); return new Column(ws, c - 1); } } public void AutoFit(int first, int last) { } }
    public partial class RangeProvider
    {
        readonly Worksheet ws;
        internal RangeProvider(Worksheet ws) { this.ws = ws; }
        /// <summary>A range by A1 reference ("B2", "A1:C10").</summary>
        public CellRange this[string reference]
        {
            get
            {
                var parts = reference.Replace("$", "").Split(':');
                Parse(parts[0], out var r1, out var c1); var r2 = r1; var c2 = c1;
                if (parts.Length > 1) Parse(parts[1], out r2, out c2);
                return r1 == r2 && c1 == c2 ? ws.Cells[r1, c1] : new CellRange(ws, Math.Min(r1, r2), Math.Min(c1, c2), Math.Max(r1, r2), Math.Max(c1, c2));
            }
        }
        public CellRange FromLTRB(int left, int top, int right, int bottom) => new CellRange(ws, top, left, bottom, right);
        static void Parse(string a1, out int row, out int col)
        {
            col = 0; int i = 0;
            for (; i < a1.Length && char.IsLetter(a1[i]); i++) col = col * 26 + (char.ToUpperInvariant(a1[i]) - 'A' + 1);
            col--; row = i < a1.Length ? int.Parse(a1.Substring(i)) - 1 : 0;
        }
    }
    public partial class TableColumn { internal TableColumn(Table t, int i) { Table = t; Index = i; } public Table Table { get; } public int Index { get; } public string Name { get => Table.Range[0, Index].Value.ToString(); set => Table.Range[0, Index].Value = value; } public CellRange DataRange => new CellRange(Table.Range.Worksheet, Table.DataRange.TopRowIndex, Table.Range.LeftColumnIndex + Index, Table.DataRange.BottomRowIndex, Table.Range.LeftColumnIndex + Index); }
    /// <summary>A table: a range with a header row.</summary>
    public partial class Table
    {
        internal Table(CellRange range, string name) { Range = range; Name = name; }
        public string Name { get; set; }
        public CellRange Range { get; internal set; }
        public CellRange DataRange => new CellRange(Range.Worksheet, Range.TopRowIndex + 1, Range.LeftColumnIndex, Math.Max(Range.TopRowIndex + 1, Range.BottomRowIndex), Range.RightColumnIndex);
        public CellRange HeaderRowRange => new CellRange(Range.Worksheet, Range.TopRowIndex, Range.LeftColumnIndex, Range.TopRowIndex, Range.RightColumnIndex);
        public List<TableColumn> Columns => Enumerable.Range(0, Range.ColumnCount).Select(i => new TableColumn(this, i)).ToList();
        public bool ShowHeaders { get; set; } = true;
        public bool ShowTotals { get; set; }
        public object Style { get; set; }
        public void Resize(CellRange r) => Range = r;
        public void Delete() => Range.Worksheet.Tables.Remove(this);
        /// <summary>Drops the table, keeping its cells.</summary>
        public CellRange ConvertToRange() { Range.Worksheet.Tables.Remove(this); return Range; }
    }
    public partial class TableCollection : List<Table>
    {
        readonly Worksheet ws;
        internal TableCollection(Worksheet ws) { this.ws = ws; }
        public Table this[string name] => this.FirstOrDefault(t => string.Equals(t.Name, name, StringComparison.OrdinalIgnoreCase));
        public Table Add(CellRange range, bool hasHeaders) => Add(range, "Table" + (Count + 1), hasHeaders);
        public Table Add(CellRange range, string name, bool hasHeaders) { var t = new Table(range, name); Add(t); return t; }
        public bool Contains(string name) => this[name] != null;
        public List<Table> GetTables(CellRange r) => this.Where(t => t.Range.IsIntersecting(r)).ToList();
    }
    /// <summary>A sheet of cell values.</summary>
    public partial class Worksheet
    {
        readonly Dictionary<(int, int), object> values = new Dictionary<(int, int), object>();
        readonly Dictionary<(int, int), string> formulas = new Dictionary<(int, int), string>();
        internal readonly HashSet<int> HiddenRows = new HashSet<int>();
        internal Worksheet(Workbook wb, string name) { Workbook = wb; Name = name; Cells = new CellCollection(this); Range = new RangeProvider(this); Rows = new RowCollection(this); Columns = new ColumnCollection(this); Tables = new TableCollection(this); }
        public Workbook Workbook { get; }
        public string Name { get; set; }
        public int Index => Workbook.Worksheets.IndexOf(this);
        public bool Visible { get; set; } = true;
        public CellCollection Cells { get; }
        public RangeProvider Range { get; }
        public RowCollection Rows { get; }
        public ColumnCollection Columns { get; }
        public TableCollection Tables { get; }
        /// <summary>
        /// A plain property in this stub, not tied to the grid's selected cells. DevExpress reads
        /// and sets the sheet's actual selection.
        /// </summary>
        public CellRange Selection { get; set; }
        public Cell this[int row, int column] => Cells[row, column];
        public CellRange this[string reference] => Range[reference];
        internal CellValue GetValue(int r, int c) => values.TryGetValue((r, c), out var v) ? CellValue.FromObject(v) : CellValue.Empty;
        internal void SetValue(int r, int c, CellValue v) { var o = v?.ToObject(); if (o == null) values.Remove((r, c)); else values[(r, c)] = o; formulas.Remove((r, c)); Workbook.Changed(this); }
        internal string GetFormula(int r, int c) => formulas.TryGetValue((r, c), out var f) ? f : GetValue(r, c).ToString();
        internal void SetFormula(int r, int c, string f) { if (string.IsNullOrEmpty(f)) formulas.Remove((r, c)); else formulas[(r, c)] = f; }
        internal IEnumerable<KeyValuePair<(int r, int c), object>> All => values;
        internal IEnumerable<KeyValuePair<(int r, int c), string>> AllFormulas => formulas;
        public CellRange GetUsedRange()
        {
            if (values.Count == 0) return Cells[0, 0];
            return new CellRange(this, values.Keys.Min(k => k.Item1), values.Keys.Min(k => k.Item2), values.Keys.Max(k => k.Item1), values.Keys.Max(k => k.Item2));
        }
        public CellRange GetDataRange() => GetUsedRange();
        /// <summary>
        /// InsertRows and DeleteRows move only cell values here, so formulas, hidden rows and
        /// tables keep their old row indexes. DevExpress shifts all content below the inserted or
        /// deleted rows.
        /// </summary>
        internal void InsertRows(int at, int n) { Shift(k => k.Item1 >= at, k => (k.Item1 + n, k.Item2)); }
        internal void DeleteRows(int at, int n) { foreach (var k in values.Keys.Where(k => k.Item1 >= at && k.Item1 < at + n).ToList()) values.Remove(k); Shift(k => k.Item1 >= at + n, k => (k.Item1 - n, k.Item2)); }
        void Shift(Func<(int, int), bool> which, Func<(int, int), (int, int)> to) { var moved = values.Where(p => which(p.Key)).ToList(); foreach (var p in moved) values.Remove(p.Key); foreach (var p in moved) values[to(p.Key)] = p.Value; Workbook.Changed(this); }
        public void ScrollTo(int row, int column) => Workbook.Control?.ScrollTo(this, row, column);
        public void ScrollTo(Cell c) => ScrollTo(c.RowIndex, c.ColumnIndex);
        public void Import(DataTable t, bool addHeader, int firstRow, int firstColumn)
        {
            int r = firstRow;
            if (addHeader) { for (int c = 0; c < t.Columns.Count; c++) SetValue(r, firstColumn + c, CellValue.FromObject(t.Columns[c].ColumnName)); r++; }
            foreach (DataRow row in t.Rows) { for (int c = 0; c < t.Columns.Count; c++) SetValue(r, firstColumn + c, CellValue.FromObject(row[c])); r++; }
        }
        public void Import(IEnumerable values, int row, int col, bool vertical) { int i = 0; foreach (var v in values) { SetValue(vertical ? row + i : row, vertical ? col : col + i, CellValue.FromObject(v)); i++; } }
        /// <summary>An empty table whose columns are the range's first row (or A, B, ...).</summary>
        public DataTable CreateDataTable(CellRange range, bool rangeHasHeaders)
        {
            var t = new DataTable(Name);
            for (int c = 0; c < range.ColumnCount; c++)
            {
                var name = rangeHasHeaders ? range[0, c].Value.ToString() : CellRange.Name(0, range.LeftColumnIndex + c).TrimEnd('1');
                if (string.IsNullOrEmpty(name) || t.Columns.Contains(name)) name = "Column" + (c + 1);
                var first = range.RowCount > (rangeHasHeaders ? 1 : 0) ? range[rangeHasHeaders ? 1 : 0, c].Value : CellValue.Empty;
                t.Columns.Add(name, first.IsNumeric ? typeof(double) : first.IsDateTime ? typeof(DateTime) : first.IsBoolean ? typeof(bool) : typeof(string));
            }
            return t;
        }
        public Export.DataTableExporter CreateDataTableExporter(CellRange range, DataTable table, bool rangeHasHeaders) => new Export.DataTableExporter(range, table, rangeHasHeaders);
    }
    public partial class WorksheetCollection : List<Worksheet>
    {
        readonly Workbook wb;
        internal WorksheetCollection(Workbook wb) { this.wb = wb; }
        public Worksheet this[string name] => this.FirstOrDefault(w => string.Equals(w.Name, name, StringComparison.OrdinalIgnoreCase));
        public Worksheet Add() => Add("Sheet" + (Count + 1));
        public Worksheet Add(string name) { var w = new Worksheet(wb, name); base.Add(w); return w; }
        public Worksheet Insert(int index, string name) { var w = new Worksheet(wb, name); base.Insert(index, w); return w; }
        public bool Contains(string name) => this[name] != null;
        public void Remove(string name) => base.Remove(this[name]);
        public Worksheet ActiveWorksheet { get => wb.ActiveWorksheet; set => wb.ActiveWorksheet = value; }
    }
    public partial class WorkbookRanges { readonly Workbook wb; internal WorkbookRanges(Workbook wb) { this.wb = wb; } public CellRange this[string reference] { get { var i = reference.LastIndexOf('!'); var ws = i < 0 ? wb.ActiveWorksheet : wb.Worksheets[reference.Substring(0, i).Trim('\'')]; return ws?.Range[i < 0 ? reference : reference.Substring(i + 1)]; } } }
    public partial class DefinedName { public string Name { get; set; } public string RefersTo { get; set; } public CellRange Range { get; set; } }
    public partial class DefinedNameCollection : List<DefinedName> { public DefinedName Add(string name, string refersTo) { var d = new DefinedName { Name = name, RefersTo = refersTo }; Add(d); return d; } public DefinedName GetDefinedName(string name) => this.FirstOrDefault(d => d.Name == name); public bool Contains(string name) => GetDefinedName(name) != null; }
    public partial class CustomFunctionCollection : List<object> { }
    public partial interface IWorkbook { WorksheetCollection Worksheets { get; } }
    /// <summary>A workbook; LoadDocument/SaveDocument read and write .xlsx through ClosedXML, .csv as text.</summary>
    public partial class Workbook : IWorkbook, IDisposable
    {
        Worksheet active;
        public Workbook() { Worksheets = new WorksheetCollection(this); Worksheets.Add("Sheet1"); }
        internal XtraSpreadsheet.SpreadsheetControl Control;
        public WorksheetCollection Worksheets { get; }
        /// <summary>A range by reference, on the active sheet or a named one ("Sheet1!A1:B2").</summary>
        public WorkbookRanges Range => new WorkbookRanges(this);
        public DefinedNameCollection DefinedNames { get; } = new DefinedNameCollection();
        public CustomFunctionCollection CustomFunctions { get; } = new CustomFunctionCollection();
        public Worksheet ActiveWorksheet { get => active ?? Worksheets.FirstOrDefault(); set { active = value; Control?.ShowSheet(); } }
        public string Path { get; private set; }
        public DocumentOptions Options { get; } = new DocumentOptions();
        public bool Modified { get; set; }
        public event EventHandler DocumentLoaded, ContentChanged;
        internal void Changed(Worksheet ws) { Modified = true; ContentChanged?.Invoke(this, EventArgs.Empty); Control?.SheetChanged(ws); }
        /// <summary>
        /// Does nothing in this stub, so each cell change before EndUpdate still raises
        /// ContentChanged and redraws the control. DevExpress holds back these updates until
        /// EndUpdate.
        /// </summary>
        public void BeginUpdate() { }
        public void EndUpdate() { Control?.ShowSheet(); }
        public void CreateNewDocument() { Worksheets.Clear(); Worksheets.Add("Sheet1"); active = null; Path = null; Control?.ShowSheet(); }
        /// <summary>
        /// Any extension other than .csv is taken as Xlsx here. DevExpress picks the format by
        /// extension, for example .xls or .txt.
        /// </summary>
        public bool LoadDocument(string path) => LoadDocument(path, path.EndsWith(".csv", StringComparison.OrdinalIgnoreCase) ? DocumentFormat.Csv : DocumentFormat.Xlsx);
        public bool LoadDocument(string path, DocumentFormat format) { using (var s = File.OpenRead(path)) LoadDocument(s, format); Path = path; return true; }
        public bool LoadDocument(Stream s, DocumentFormat format)
        {
            Worksheets.Clear(); DefinedNames.Clear(); active = null;
            if (format == DocumentFormat.Csv || format == DocumentFormat.Text)
            {
                var ws = Worksheets.Add("Sheet1"); int r = 0;
                using (var rd = new StreamReader(s)) for (string line; (line = rd.ReadLine()) != null; r++) { var cells = SplitCsv(line, format == DocumentFormat.Text ? '\t' : ','); for (int c = 0; c < cells.Count; c++) ws.SetValue(r, c, CellValue.FromObject(double.TryParse(cells[c], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out var d) ? (object)d : cells[c].Length == 0 ? null : cells[c])); }
            }
            else
            {
                // Every format other than Csv and Text goes through ClosedXML here, which opens
                // only OpenXML packages, so a binary Xls file does not load. DevExpress reads Xls
                // as well.
                using (var wb = new ClosedXML.Excel.XLWorkbook(s))
                {
                    foreach (var x in wb.Worksheets)
                    {
                        var ws = Worksheets.Add(x.Name);
                        foreach (var c in x.CellsUsed()) { ws.SetValue(c.Address.RowNumber - 1, c.Address.ColumnNumber - 1, CellValue.FromObject(XL.Get(c))); if (c.HasFormula) ws.SetFormula(c.Address.RowNumber - 1, c.Address.ColumnNumber - 1, "=" + c.FormulaA1); }
                        foreach (var t in x.Tables) ws.Tables.Add(ws.Range[t.RangeAddress.ToString()], t.Name, true);
                    }
                    foreach (var n in wb.DefinedNames) DefinedNames.Add(n.Name, n.RefersTo);
                }
                if (Worksheets.Count == 0) Worksheets.Add("Sheet1");
            }
            Modified = false;
            DocumentLoaded?.Invoke(this, EventArgs.Empty);
            Control?.ShowSheet();
            return true;
        }
        public bool LoadDocument(byte[] data, DocumentFormat format) => LoadDocument(new MemoryStream(data), format);
        static List<string> SplitCsv(string line, char sep)
        {
            var res = new List<string>(); var sb = new System.Text.StringBuilder(); bool q = false;
            for (int i = 0; i < line.Length; i++) { var ch = line[i]; if (ch == '"') { if (q && i + 1 < line.Length && line[i + 1] == '"') { sb.Append('"'); i++; } else q = !q; } else if (ch == sep && !q) { res.Add(sb.ToString()); sb.Clear(); } else sb.Append(ch); }
            res.Add(sb.ToString()); return res;
        }
        public void SaveDocument(string path) => SaveDocument(path, path.EndsWith(".csv", StringComparison.OrdinalIgnoreCase) ? DocumentFormat.Csv : DocumentFormat.Xlsx);
        public void SaveDocument(string path, DocumentFormat format) { using (var s = File.Create(path)) SaveDocument(s, format); Path = path; }
        public void SaveDocument(Stream s, DocumentFormat format)
        {
            if (format == DocumentFormat.Csv || format == DocumentFormat.Text)
            {
                var ws = ActiveWorksheet; var used = ws.GetUsedRange(); var sep = format == DocumentFormat.Text ? "\t" : ",";
                var w = new StreamWriter(s);
                for (int r = 0; r <= used.BottomRowIndex; r++) w.WriteLine(string.Join(sep, Enumerable.Range(0, used.RightColumnIndex + 1).Select(c => { var t = ws.GetValue(r, c).ToString(); return t.Contains(sep) || t.Contains("\"") ? "\"" + t.Replace("\"", "\"\"") + "\"" : t; })));
                w.Flush();
                return;
            }
            using (var wb = new ClosedXML.Excel.XLWorkbook())
            {
                foreach (var ws in Worksheets)
                {
                    var x = wb.Worksheets.Add(ws.Name);
                    foreach (var p in ws.All) XL.Set(x.Cell(p.Key.r + 1, p.Key.c + 1), p.Value);
                    foreach (var p in ws.AllFormulas) x.Cell(p.Key.r + 1, p.Key.c + 1).FormulaA1 = p.Value.TrimStart('=');
                    foreach (var t in ws.Tables) { try { x.Range(t.Range.GetReferenceA1()).CreateTable(t.Name); } catch (Exception) { } }
                }
                if (wb.Worksheets.Count == 0) wb.Worksheets.Add("Sheet1");
                wb.SaveAs(s);
            }
            Modified = false;
        }
        public byte[] SaveDocument(DocumentFormat format) { var m = new MemoryStream(); SaveDocument(m, format); return m.ToArray(); }
        /// <summary>
        /// Does nothing in this stub, because formulas are kept only as text and never evaluated,
        /// so cells keep the values loaded or set. DevExpress recalculates the workbook's formulas.
        /// </summary>
        public void Calculate() { }
        public void Dispose() { }
    }
    public partial class DocumentOptions { public CultureOptions Culture { get; set; } public object Import { get; } = new object(); public object Export { get; } = new object(); }
    public partial class CultureOptions { }
}

namespace DevExpress.Spreadsheet.Export
{
    public enum DataTableExporterAction { Continue, SkipRow, Stop }
    public partial class CellValueConversionErrorEventArgs : EventArgs { public Cell Cell { get; set; } public DataColumn DataColumn { get; set; } public CellValue CellValue { get; set; } public object DataTableValue { get; set; } public DataTableExporterAction Action { get; set; } public ConversionResult ConversionResult { get; set; } }
    public enum ConversionResult { Success, InvalidCast, Overflow, Error }
    public delegate void CellValueConversionErrorEventHandler(object sender, CellValueConversionErrorEventArgs e);
    public partial class DataTableExportOptions { public bool SkipEmptyRows { get; set; } = true; public bool ConvertEmptyCells { get; set; } public CellValueToColumnTypeConverter DefaultCellValueToColumnTypeConverter { get; set; } = new CellValueToColumnTypeConverter(); public System.Globalization.CultureInfo Culture { get; set; } }
    /// <summary>Copies the rows of a range into a DataTable, converting each value to its column's type.</summary>
    public partial class DataTableExporter
    {
        readonly CellRange range; readonly DataTable table; readonly bool headers;
        public DataTableExporter(CellRange range, DataTable table, bool rangeHasHeaders) { this.range = range; this.table = table; headers = rangeHasHeaders; }
        public DataTableExportOptions Options { get; } = new DataTableExportOptions();
        public event CellValueConversionErrorEventHandler CellValueConversionError;
        public void Export()
        {
            for (int r = headers ? 1 : 0; r < range.RowCount; r++)
            {
                var row = table.NewRow(); bool empty = true, skip = false;
                for (int c = 0; c < range.ColumnCount && c < table.Columns.Count; c++)
                {
                    var cell = range[r, c]; var v = cell.Value;
                    if (v.IsEmpty) continue;
                    empty = false;
                    try { row[c] = table.Columns[c].DataType == typeof(string) ? v.ToString() : table.Columns[c].DataType == typeof(DateTime) && v.IsNumeric ? v.DateTimeValue : Convert.ChangeType(v.ToObject(), table.Columns[c].DataType, System.Globalization.CultureInfo.CurrentCulture); }
                    catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
                    {
                        var a = new CellValueConversionErrorEventArgs { Cell = cell, DataColumn = table.Columns[c], CellValue = v, Action = DataTableExporterAction.Continue, ConversionResult = ConversionResult.InvalidCast };
                        CellValueConversionError?.Invoke(this, a);
                        if (a.Action == DataTableExporterAction.Stop) return;
                        if (a.Action == DataTableExporterAction.SkipRow) { skip = true; break; }
                        if (a.DataTableValue != null) row[c] = a.DataTableValue;
                    }
                }
                if (!skip && !(empty && Options.SkipEmptyRows)) table.Rows.Add(row);
            }
        }
    }
}
namespace DevExpress.Spreadsheet.Functions { public partial interface ICustomFunction { string Name { get; } } }

namespace DevExpress.XtraSpreadsheet
{
    using DevExpress.Spreadsheet;
    public partial class PopupMenuShowingEventArgs : EventArgs { public Utils.Menu.DXPopupMenu Menu { get; set; } public SpreadsheetMenuType MenuType { get; set; } public bool Cancel { get; set; } }
    public enum SpreadsheetMenuType { Cell, Row, Column, SheetTab, Picture, Chart, AutoFilter }
    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);
    public partial class SpreadsheetCustomCellEditEventArgs : EventArgs { public Cell Cell { get; set; } public XtraEditors.Repository.RepositoryItem RepositoryItem { get; set; } public object ValueObject { get; set; } }
    public partial class SpreadsheetSelection { internal CellRange Range; public List<CellRange> Areas => Range == null ? new List<CellRange>() : new List<CellRange> { Range }; }
    /// <summary>Shows the active sheet of its workbook in a DataGridView (values editable) with sheet tabs.</summary>
    public partial class SpreadsheetControl : UserControl, ISupportInitialize
    {
        readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, AllowUserToDeleteRows = false, RowHeadersWidth = 50, BackgroundColor = SystemColors.Window };
        readonly TabControl sheets = new TabControl { Dock = DockStyle.Bottom, Height = 24 };
        bool showing;
        public SpreadsheetControl()
        {
            Controls.Add(grid); Controls.Add(sheets);
            Document = new Workbook { Control = this };
            grid.CellValueChanged += (s, e) => { if (showing || e.RowIndex < 0) return; var v = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value; var t = Convert.ToString(v); ActiveWorksheet.SetValue(e.RowIndex, e.ColumnIndex, CellValue.FromObject(double.TryParse(t, out var d) ? (object)d : t.Length == 0 ? null : t)); CellValueChanged?.Invoke(this, EventArgs.Empty); };
            grid.SelectionChanged += (s, e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
            sheets.SelectedIndexChanged += (s, e) => { if (!showing && sheets.SelectedIndex >= 0 && sheets.SelectedIndex < Document.Worksheets.Count) { Document.ActiveWorksheet = Document.Worksheets[sheets.SelectedIndex]; ActiveSheetChanged?.Invoke(this, EventArgs.Empty); } };
        }
        public Workbook Document { get; }
        public Worksheet ActiveWorksheet => Document.ActiveWorksheet;
        public Worksheet ActiveSheet => ActiveWorksheet;
        public Cell ActiveCell => grid.CurrentCell == null ? ActiveWorksheet.Cells[0, 0] : ActiveWorksheet.Cells[grid.CurrentCell.RowIndex, grid.CurrentCell.ColumnIndex];
        public CellRange Selection
        {
            get
            {
                var cells = grid.SelectedCells.Cast<DataGridViewCell>().ToList();
                if (cells.Count == 0) return ActiveCell;
                return new CellRange(ActiveWorksheet, cells.Min(c => c.RowIndex), cells.Min(c => c.ColumnIndex), cells.Max(c => c.RowIndex), cells.Max(c => c.ColumnIndex));
            }
            set { grid.ClearSelection(); if (value == null) return; foreach (var c in value) if (c.RowIndex < grid.RowCount && c.ColumnIndex < grid.ColumnCount) grid.Rows[c.RowIndex].Cells[c.ColumnIndex].Selected = true; }
        }
        public object Options { get; } = new object();
        public bool ReadOnly { get => grid.ReadOnly; set => grid.ReadOnly = value; }
        public object MenuManager { get; set; }
        public event EventHandler SelectionChanged, CellValueChanged, ActiveSheetChanged, DocumentLoaded, ContentChanged;
        /// <summary>
        /// PopupMenuShowing and CustomCellEdit are never raised in this stub. DevExpress raises
        /// them before showing a context menu and when a cell editor is being chosen.
        /// </summary>
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event EventHandler<SpreadsheetCustomCellEditEventArgs> CustomCellEdit;
        public bool LoadDocument(string path) { var r = Document.LoadDocument(path); DocumentLoaded?.Invoke(this, EventArgs.Empty); return r; }
        public bool LoadDocument(Stream s, DocumentFormat f) { var r = Document.LoadDocument(s, f); DocumentLoaded?.Invoke(this, EventArgs.Empty); return r; }
        public void SaveDocument(string path) => Document.SaveDocument(path);
        public void SaveDocument(Stream s, DocumentFormat f) => Document.SaveDocument(s, f);
        public void CreateNewDocument() => Document.CreateNewDocument();
        public void BeginUpdate() { }
        public void EndUpdate() => ShowSheet();
        public void BeginInit() { }
        public void EndInit() => ShowSheet();
        public void CloseCellEditor(object mode) => grid.EndEdit();
        internal void ScrollTo(Worksheet ws, int row, int col) { if (ws == ActiveWorksheet && row < grid.RowCount && col < grid.ColumnCount) { grid.FirstDisplayedScrollingRowIndex = row; grid.CurrentCell = grid.Rows[row].Cells[col]; } }
        internal void SheetChanged(Worksheet ws) { if (!showing && ws == ActiveWorksheet) ShowSheet(); ContentChanged?.Invoke(this, EventArgs.Empty); }
        internal void ShowSheet()
        {
            showing = true;
            try
            {
                sheets.TabPages.Clear();
                foreach (var w in Document.Worksheets) sheets.TabPages.Add(w.Name);
                sheets.SelectedIndex = Math.Max(0, Document.Worksheets.IndexOf(ActiveWorksheet));
                var ws = ActiveWorksheet; var used = ws.GetUsedRange();
                int rows = Math.Max(used.BottomRowIndex + 2, 50), cols = Math.Max(used.RightColumnIndex + 2, 10);
                grid.Columns.Clear();
                for (int c = 0; c < cols; c++) grid.Columns.Add("c" + c, CellRange.Name(0, c).TrimEnd('1'));
                grid.Rows.Clear(); grid.Rows.Add(rows);
                for (int r = 0; r < rows; r++) { grid.Rows[r].HeaderCell.Value = (r + 1).ToString(); grid.Rows[r].Visible = !ws.HiddenRows.Contains(r); }
                foreach (var p in ws.All) if (p.Key.r < rows && p.Key.c < cols) grid.Rows[p.Key.r].Cells[p.Key.c].Value = CellValue.FromObject(p.Value).ToString();
            }
            finally { showing = false; }
        }
    }
    public partial class SpreadsheetFormulaBar : Control { public SpreadsheetControl SpreadsheetControl { get; set; } }
    public partial class SpreadsheetNameBoxControl : Control { public SpreadsheetControl SpreadsheetControl { get; set; } }
}
