// Stand-in for Excel's object model (Microsoft.Office.Interop.Excel): a worksheet is a dictionary of cell values keyed
// by 1-based (row, column). It has no pivot tables and no AutoFilter unless a caller adds them.
using System.Collections.Generic;
using System.Linq;

namespace Microsoft.Office.Interop.Excel
{
    public partial class Worksheet
    {
        internal readonly Dictionary<(int Row, int Col), object> Values = new Dictionary<(int, int), object>();
        internal const int MaxRows = 1048576, MaxColumns = 16384;

        internal Worksheet(Workbook book, string name) { Parent = book; Name = name; }

        public string Name { get; set; }
        public object Parent { get; }
        public Application Application => ((Workbook)Parent).Application;

        /// <summary>Range["A1"], Range["A1:C3"], Range["A1", "C3"] or Range[range1, range2].</summary>
        public RangeIndexer Range => new RangeIndexer(this);
        public Microsoft.Office.Interop.Excel.Range Cells => new Microsoft.Office.Interop.Excel.Range(this, 1, 1, MaxRows, MaxColumns);
        public Microsoft.Office.Interop.Excel.Range Rows => Cells.Rows;
        public Microsoft.Office.Interop.Excel.Range Columns => Cells.Columns;

        /// <summary>From the first to the last cell holding a value (A1 alone when the sheet is empty).</summary>
        public Microsoft.Office.Interop.Excel.Range UsedRange
        {
            get
            {
                // Only cells holding a value count here; Excel's UsedRange also takes in cells
                // that only carry formatting.
                var keys = Values.Where(kv => kv.Value != null).Select(kv => kv.Key).ToList();
                if (keys.Count == 0) return new Microsoft.Office.Interop.Excel.Range(this, 1, 1, 1, 1);
                return new Microsoft.Office.Interop.Excel.Range(this, keys.Min(k => k.Row), keys.Min(k => k.Col), keys.Max(k => k.Row), keys.Max(k => k.Col));
            }
        }

        public AutoFilter AutoFilter { get; set; }
        private readonly PivotTables _pivots = new PivotTables();
        public object PivotTables(object Index = null) => Index == null ? (object)_pivots : _pivots.Item(Index);

        public void Activate()
        {
            var book = (Workbook)Parent;
            book.ActiveSheet = this;
            book.Activate();
        }

        internal object Get(int row, int col) => Values.TryGetValue((row, col), out var v) ? v : null;

        internal void Set(int row, int col, object value)
        {
            if (value is System.DateTime d) value = d.ToOADate();
            else if (value is int || value is long || value is short || value is float || value is decimal || value is byte) value = System.Convert.ToDouble(value);
            else if (value is string s && s.Length == 0) value = null;
            if (value == null) Values.Remove((row, col)); else Values[(row, col)] = value;
        }

        /// <summary>Deletes rows row1..row2 in columns col1..col2, moving the cells below them up.</summary>
        internal void DeleteShiftUp(int row1, int col1, int row2, int col2)
        {
            int n = row2 - row1 + 1;
            foreach (var key in Values.Keys.Where(k => k.Row >= row1 && k.Col >= col1 && k.Col <= col2).OrderBy(k => k.Row).ToList())
            {
                var v = Values[key];
                Values.Remove(key);
                if (key.Row > row2) Values[(key.Row - n, key.Col)] = v;
            }
        }
    }

    public class RangeIndexer
    {
        private readonly Worksheet _sheet;
        internal RangeIndexer(Worksheet sheet) { _sheet = sheet; }

        public Range this[object Cell1, object Cell2 = null]
        {
            get
            {
                // Only one rectangle parses here. Excel also accepts defined names and
                // comma-separated lists such as "A1,C3", which Parse rejects with
                // ArgumentException.
                var a = Cell1 as Range ?? Range.Parse(_sheet, (string)Cell1);
                if (Cell2 == null || Cell2 == System.Type.Missing || Cell2 is System.Reflection.Missing) return a;
                var b = Cell2 as Range ?? Range.Parse(_sheet, (string)Cell2);
                return new Range(_sheet, System.Math.Min(a.Row, b.Row), System.Math.Min(a.Column, b.Column),
                    System.Math.Max(a.Row2, b.Row2), System.Math.Max(a.Column2, b.Column2));
            }
        }
    }

    public class PivotTables : System.Collections.IEnumerable
    {
        private readonly List<PivotTable> _tables = new List<PivotTable>();
        public int Count => _tables.Count;
        public PivotTable Item(object Index) => _tables[System.Convert.ToInt32(Index) - 1];
        public System.Collections.IEnumerator GetEnumerator() => _tables.GetEnumerator();
    }

    public class PivotTable
    {
        public Range RowRange { get; set; }
        public object TableRange2 { get; set; }
    }

    public class AutoFilter
    {
        public bool FilterMode { get; set; }
        public List<Filter> Filters { get; } = new List<Filter>();
        public Sort Sort { get; set; }
    }

    public class Filter
    {
        public bool On { get; set; }
        public int Count { get; set; }
        public object Criteria1 { get; set; }
        public XlAutoFilterOperator Operator { get; set; }
    }

    public class Sort
    {
        public XlYesNoGuess Header { get; set; }
        public bool MatchCase { get; set; }
        public XlSortOrientation Orientation { get; set; }
        public List<SortField> SortFields { get; } = new List<SortField>();
    }

    public class SortField
    {
        public XlSortDataOption DataOption { get; set; }
        public XlSortOrder Order { get; set; }
        public int Priority { get; set; }
        public XlSortOn SortOn { get; set; }
        public object SortOnValue { get; set; }
    }

    public enum XlCellType { xlCellTypeConstants = 2, xlCellTypeBlanks = 4, xlCellTypeLastCell = 11, xlCellTypeVisible = 12 }
    public enum XlAutoFilterOperator { xlAnd = 1, xlOr = 2, xlTop10Items = 3, xlBottom10Items = 4, xlFilterValues = 7 }
    public enum XlYesNoGuess { xlGuess = 0, xlYes = 1, xlNo = 2 }
    public enum XlSortOrientation { xlSortColumns = 1, xlSortRows = 2 }
    public enum XlSortDataOption { xlSortNormal = 0, xlSortTextAsNumbers = 1 }
    public enum XlSortOrder { xlAscending = 1, xlDescending = 2 }
    public enum XlSortOn { xlSortOnValues = 0, xlSortOnCellColor = 1, xlSortOnFontColor = 2, xlSortOnIcon = 3 }
}
