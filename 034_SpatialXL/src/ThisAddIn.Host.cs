// The two static members of the add-in (declared in ThisAddIn.cs) that the range loader and the classify form read, while
// ThisAddIn.cs is out of the build (see the project file): the Excel application the add-in runs in, set by the host, and
// the column letters of a 1-based column. Leave this file out when ThisAddIn.cs comes in: that file declares both.
using Excel = Microsoft.Office.Interop.Excel;

namespace SpatialXL
{
    public sealed partial class ThisAddIn
    {
        public static Excel.Application ExcelApplication = null;

        /// <summary>1 gives "A", 28 "AB".</summary>
        public static string ColRef(int col) => BrireLix.OfficeTools.ExcelReference.ColRef(col - 1);
    }
}
