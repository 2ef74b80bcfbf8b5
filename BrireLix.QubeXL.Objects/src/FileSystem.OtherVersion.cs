/*
 * Enumerates the workbook's worksheets, wrapping each in a new Sheet on every pass, so two
 * enumerations produce distinct wrapper objects for the same worksheet.
 */
using DevExpress.Spreadsheet;
using System.Collections;
using System.Collections.Generic;


namespace BrireLix.QubeXL.Objects
{
    public partial class FileSystem
    {
        public partial class SheetCollection : IReadOnlyList<Sheet>
        {
            public IEnumerator<Sheet> GetEnumerator()
            {
                foreach (DevExpress.Spreadsheet.Worksheet s in _package.Worksheets)
                    yield return new Sheet(s);
            }
        }
    }
}
