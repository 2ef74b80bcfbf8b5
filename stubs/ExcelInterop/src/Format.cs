// Stand-in for Excel's object model (Microsoft.Office.Interop.Excel): cell colours, kept per sheet as the ranges
// they were given to (the last one given wins); nothing is drawn. Also the members a range answers about its place.
using System.Collections.Generic;

namespace Microsoft.Office.Interop.Excel
{
    public enum Constants { xlNone = -4142, xlAutomatic = -4105 }

    public partial class Worksheet
    {
        internal readonly List<(Range Area, bool Font, object Color)> Colours = new List<(Range, bool, object)>();
    }

    /// <summary>A range's fill (Interior) or text (Font) colour: an OLE colour, or Constants.xlNone.</summary>
    public class CellColour
    {
        private readonly Range _range;
        private readonly bool _font;
        internal CellColour(Range range, bool font) { _range = range; _font = font; }
        public object Color
        {
            get
            {
                var s = _range.Worksheet;
                for (int i = s.Colours.Count - 1; i >= 0; i--)
                {
                    var c = s.Colours[i];
                    if (c.Font == _font && c.Area.Row <= _range.Row && _range.Row <= c.Area.Row2 && c.Area.Column <= _range.Column && _range.Column <= c.Area.Column2)
                        return c.Color;
                }
                return (int)Constants.xlNone;
            }
            set
            {
                object v = value is Constants k ? (object)(int)k : value;
                foreach (var area in _range.Areas) _range.Worksheet.Colours.Add(((Range)area, _font, v));
            }
        }
    }

    public partial class Range
    {
        public object Parent => Worksheet;
        public CellColour Interior => new CellColour(this, false);
        public CellColour Font => new CellColour(this, true);
        /// <summary>The address as the user's Excel writes it (no other locale here), with or without $.</summary>
        public string get_AddressLocal(object RowAbsolute = null, object ColumnAbsolute = null)
        {
            bool r = !(RowAbsolute is bool rb) || rb, c = !(ColumnAbsolute is bool cb) || cb;
            string Cell(int row, int col) => (c ? "$" : "") + ColumnName(col) + (r ? "$" : "") + row;
            return Cell(Row, Column) + (Row == Row2 && Column == Column2 ? "" : ":" + Cell(Row2, Column2));
        }
        /// <summary>Makes the range's sheet active (the range itself is selected when it lies in the selection).</summary>
        public object Activate()
        {
            Worksheet.Activate();
            if (!(Application.Selection is Range sel) || sel.Worksheet != Worksheet) Select();
            return true;
        }
        /// <summary>Scrolls the window to the range.</summary>
        public object Show()
        {
            Application.ActiveWindow.ScrollRow = Row;
            Application.ActiveWindow.ScrollColumn = Column;
            return true;
        }
    }

    public partial class Window
    {
        internal Application App;
        public int ScrollRow { get; set; } = 1;
        public int ScrollColumn { get; set; } = 1;
        /// <summary>The cells in view: 40 rows by 15 columns from the scroll position, on the active sheet.</summary>
        public Range VisibleRange => App?.ActiveSheet is Worksheet s ? new Range(s, ScrollRow, ScrollColumn, ScrollRow + 39, ScrollColumn + 14) : null;
    }
}
