// Stand-in for outside code (DevExpress spreadsheet control): the members QubeXL's scratchpad calls (011 frmScratchpad):
// the workbook as bytes, the cell under a point (the grid's hit test) and the selected cell, the formula bar's expanded state.
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using DevExpress.Spreadsheet;

namespace DevExpress.XtraSpreadsheet
{
    public partial class SpreadsheetControl
    {
        public bool LoadDocument(byte[] bytes) => LoadDocument(new MemoryStream(bytes), DevExpress.Spreadsheet.DocumentFormat.Xlsx);

        public byte[] SaveDocument(DevExpress.Spreadsheet.DocumentFormat format)
        {
            var s = new MemoryStream();
            SaveDocument(s, format);
            return s.ToArray();
        }

        /// <summary>The cell under a point of the control, or null outside the cells.</summary>
        public Cell GetCellFromPoint(PointF p)
        {
            var hit = grid.HitTest((int)p.X - grid.Left, (int)p.Y - grid.Top);
            return hit.RowIndex >= 0 && hit.ColumnIndex >= 0 ? ActiveWorksheet.Cells[hit.RowIndex, hit.ColumnIndex] : null;
        }

        public CellRange SelectedCell
        {
            get { return ActiveCell; }
            set { if (value != null && value.TopRowIndex < grid.RowCount && value.LeftColumnIndex < grid.ColumnCount) grid.CurrentCell = grid.Rows[value.TopRowIndex].Cells[value.LeftColumnIndex]; }
        }
    }

    public partial class SpreadsheetFormulaBar
    {
        public bool Expanded { get; set; }
    }
}

namespace DevExpress.Spreadsheet
{
    public partial class CellRange
    {
        /// <summary>One formula for the whole range (kept on its top-left cell; this stand-in does not spill array results).</summary>
        public string ArrayFormula { get => this[0, 0].Formula; set => this[0, 0].Formula = value; }
    }
}
