using System;
using System.Collections.Generic;
using System.Data;

using Excel = Microsoft.Office.Interop.Excel;

namespace BrireLix.OfficeTools
{
    public partial class ExcelTools
    {
        /// <summary>
        /// Writes the given columns of a table (all when columns is null) side by side from the 0-based startRow and
        /// startCol (A1 when -1), headers first when showHeaders, then the table's rows from rowIndex on.
        /// Values that are not numbers, text, dates or booleans are written as their text.
        /// </summary>
        public static void DisplayTableColumns(Excel.Worksheet sheet, DataTable dt, List<int> columns, bool showHeaders,
            int startRow = -1, int startCol = -1, int rowIndex = 0)
        {
            if (columns == null)
            {
                columns = new List<int>();
                for (int c = 0; c < dt.Columns.Count; c++) columns.Add(c);
            }
            if (startRow < 0) startRow = 0;
            if (startCol < 0) startCol = 0;
            int header = showHeaders ? 1 : 0;
            int rows = header + Math.Max(0, dt.Rows.Count - rowIndex);
            if (rows == 0 || columns.Count == 0) return;

            object[,] values = new object[rows, columns.Count];
            for (int c = 0; c < columns.Count; c++)
            {
                if (showHeaders) values[0, c] = dt.Columns[columns[c]].ColumnName;
                for (int r = rowIndex; r < dt.Rows.Count; r++)
                {
                    object v = dt.Rows[r][columns[c]];
                    values[header + r - rowIndex, c] = v == DBNull.Value ? null
                        : (v is IConvertible ? v : v.ToString());
                }
            }
            sheet.Range[ExcelReference.CellRef(startRow, startCol),
                ExcelReference.CellRef(startRow + rows - 1, startCol + columns.Count - 1)].Value2 = values;
        }
    }
}
