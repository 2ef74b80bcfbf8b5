// Stand-in for Excel's object model (Microsoft.Office.Interop.Excel): a range is one rectangle of a worksheet's cells
// (1-based rows and columns). Value2 gives a bare value for one cell and a 1-based object[,] for several, as Excel does.
// No row is hidden here, so the visible cells of a range are the range itself.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Excel
{
    public partial class Range : IEnumerable
    {
        private enum Mode { Cells, Rows, Columns }
        private readonly Mode _mode;
        internal readonly int Row2, Column2;

        internal Range(Worksheet sheet, int row1, int col1, int row2, int col2) : this(sheet, row1, col1, row2, col2, Mode.Cells) { }
        private Range(Worksheet sheet, int row1, int col1, int row2, int col2, Mode mode)
        {
            Worksheet = sheet; Row = row1; Column = col1; Row2 = row2; Column2 = col2; _mode = mode;
        }

        public Worksheet Worksheet { get; }
        public Application Application => Worksheet.Application;
        public int Row { get; }
        public int Column { get; }
        public Range Rows => new Range(Worksheet, Row, Column, Row2, Column2, Mode.Rows);
        public Range Columns => new Range(Worksheet, Row, Column, Row2, Column2, Mode.Columns);
        public Range Cells => new Range(Worksheet, Row, Column, Row2, Column2);
        public Range EntireRow => new Range(Worksheet, Row, 1, Row2, Worksheet.MaxColumns);
        public Range EntireColumn => new Range(Worksheet, 1, Column, Worksheet.MaxRows, Column2);

        public int Count => _mode == Mode.Rows ? Row2 - Row + 1 : _mode == Mode.Columns ? Column2 - Column + 1 : (Row2 - Row + 1) * (Column2 - Column + 1);

        /// <summary>Rows[i] and Columns[i] give the i-th row or column; otherwise [row, column] relative to the top left (1-based).</summary>
        public Range this[object RowIndex, object ColumnIndex = null]
        {
            get
            {
                int i = Convert.ToInt32(RowIndex);
                if (_mode == Mode.Rows) return new Range(Worksheet, Row + i - 1, Column, Row + i - 1, Column2);
                if (_mode == Mode.Columns) return new Range(Worksheet, Row, Column + i - 1, Row2, Column + i - 1);
                if (ColumnIndex == null)
                {
                    int w = Column2 - Column + 1;
                    return this[(i - 1) / w + 1, (i - 1) % w + 1];
                }
                int r = Row + i - 1, c = Column + Convert.ToInt32(ColumnIndex) - 1;
                return new Range(Worksheet, r, c, r, c);
            }
        }

        public object Value2
        {
            get
            {
                if (Row == Row2 && Column == Column2) return Worksheet.Get(Row, Column);
                var values = (object[,])Array.CreateInstance(typeof(object), new[] { Row2 - Row + 1, Column2 - Column + 1 }, new[] { 1, 1 });
                for (int r = Row; r <= Row2; r++)
                    for (int c = Column; c <= Column2; c++)
                        values[r - Row + 1, c - Column + 1] = Worksheet.Get(r, c);
                return values;
            }
            set
            {
                if (value is object[,] a)
                {
                    for (int r = 0; r < a.GetLength(0) && Row + r <= Row2; r++)
                        for (int c = 0; c < a.GetLength(1) && Column + c <= Column2; c++)
                            Worksheet.Set(Row + r, Column + c, a[r + a.GetLowerBound(0), c + a.GetLowerBound(1)]);
                }
                else if (value is object[] row)
                {
                    for (int r = Row; r <= Row2; r++)
                        for (int c = 0; c < row.Length && Column + c <= Column2; c++)
                            Worksheet.Set(r, Column + c, row[c]);
                }
                else
                {
                    for (int r = Row; r <= Row2; r++)
                        for (int c = Column; c <= Column2; c++)
                            Worksheet.Set(r, c, value);
                }
                ((Workbook)Worksheet.Parent).OnSheetChange(Worksheet, this);
            }
        }

        /// <summary>
        /// Value is the same as Value2 here, so a date reads back as its OLE Automation double;
        /// Excel's Value gives a DateTime for a date-formatted cell.
        /// </summary>
        public object Value { get => Value2; set => Value2 = value; }

        /// <summary>
        /// Whole columns and rows keep their full cell address here, such as $A$1:$A$1048576; Excel
        /// writes those as $A:$A and $1:$1.
        /// </summary>
        public string Address => "$" + ColumnName(Column) + "$" + Row + (Row == Row2 && Column == Column2 ? "" : ":$" + ColumnName(Column2) + "$" + Row2);

        public Areas Areas => new Areas(this, UnionAreas);

        /// <summary>
        /// Type and Value are ignored, and the whole range comes back; Excel returns only the cells
        /// of that type and raises an error when there are none.
        /// </summary>
        public Range SpecialCells(XlCellType Type, object Value = null) => Cells;

        public object Select()
        {
            Worksheet.Activate();
            Application.Selection = this;
            Application.OnSelectionChange(Worksheet, this);
            return true;
        }

        public object Delete(object Shift = null)
        {
            // Shift is ignored, so cells below always move up; Excel moves cells left for
            // xlShiftToLeft.
            Worksheet.DeleteShiftUp(Row, Column, Row2, Column2);
            return true;
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 1; i <= Count; i++) yield return this[i];
        }

        internal static string ColumnName(int col)
        {
            string s = "";
            for (; col > 0; col = (col - 1) / 26) s = (char)('A' + (col - 1) % 26) + s;
            return s;
        }

        /// <summary>"A1", "$A$1", "A1:C3", "A:C", "2:4", optionally after "Sheet!".</summary>
        internal static Range Parse(Worksheet sheet, string address)
        {
            int bang = address.LastIndexOf('!');
            if (bang >= 0)
            {
                string name = address.Substring(0, bang).Trim('\'');
                sheet = (Worksheet)((Workbook)sheet.Parent).Sheets[name] ?? throw new ArgumentException("No sheet " + name);
                address = address.Substring(bang + 1);
            }
            var parts = address.Replace("$", "").ToUpperInvariant().Split(':');
            var m1 = Regex.Match(parts[0], "^([A-Z]*)([0-9]*)$");
            var m2 = Regex.Match(parts[parts.Length - 1], "^([A-Z]*)([0-9]*)$");
            if (!m1.Success || !m2.Success || parts.Length > 2 || parts[0].Length == 0) throw new ArgumentException("Bad reference " + address);
            int r1 = m1.Groups[2].Length > 0 ? int.Parse(m1.Groups[2].Value) : 1;
            int r2 = m2.Groups[2].Length > 0 ? int.Parse(m2.Groups[2].Value) : Worksheet.MaxRows;
            int c1 = m1.Groups[1].Length > 0 ? ColumnNumber(m1.Groups[1].Value) : 1;
            int c2 = m2.Groups[1].Length > 0 ? ColumnNumber(m2.Groups[1].Value) : Worksheet.MaxColumns;
            if (parts.Length == 1 && (m1.Groups[1].Length == 0 || m1.Groups[2].Length == 0)) throw new ArgumentException("Bad reference " + address);
            return new Range(sheet, Math.Min(r1, r2), Math.Min(c1, c2), Math.Max(r1, r2), Math.Max(c1, c2));
        }

        private static int ColumnNumber(string letters)
        {
            int c = 0;
            foreach (char ch in letters) c = c * 26 + (ch - 'A' + 1);
            return c;
        }
    }

    public class Areas : IEnumerable
    {
        private readonly List<Range> _areas;
        internal Areas(Range range, IList<Range> union = null) { _areas = union != null ? new List<Range>(union) : new List<Range> { range }; }
        public int Count => _areas.Count;
        public Range this[int Index] => _areas[Index - 1];
        public IEnumerator GetEnumerator() => _areas.GetEnumerator();
    }
}
