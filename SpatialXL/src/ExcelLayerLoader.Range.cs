using System.Data;
using System.Diagnostics;

namespace SpatialXL
{
    public partial class ExcelLayerLoader
    {
        /// <summary>
        /// Loads the range into a new table that becomes the layer's data, and from then on follows the workbook's
        /// sheet edits (Workbook_SheetChange). maxRows counts the header row; -1 loads every row.
        /// </summary>
        private void LoadExcelRangeIntoData(int maxRows)
        {
            Stopwatch timer = Stopwatch.StartNew();
            DataTable dt = LoadIntoDataTable(maxRows);
            _WorkBook.SheetChange -= Workbook_SheetChange;
            _WorkBook.SheetChange += Workbook_SheetChange;
            layer.Data = dt;
            _ElapsedMilliseconds = timer.ElapsedMilliseconds;
        }
    }
}
