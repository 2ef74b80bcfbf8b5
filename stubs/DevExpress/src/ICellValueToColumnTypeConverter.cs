// Stand-in for DevExpress Spreadsheet export (outside code): the cell-to-column converter interface
// the routing screens implement.
using System;

namespace DevExpress.Spreadsheet.Export
{
    public partial interface ICellValueToColumnTypeConverter
    {
        bool SkipEmpty { get; set; }
        CellValue EmptyCellValue { get; set; }
        ConversionResult Convert(Cell readOnlyCell, CellValue cellValue, Type dataColumnType, out object result);
    }
}
