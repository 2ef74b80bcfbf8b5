/*
 * Tests the form that copies a layer's records into a worksheet. MoveForm builds a new workbook
 * and a layer with two columns and two rows, and each test then calls CopyToSheet with a sheet
 * name and a callback that answers whether a sheet holding data may be overwritten. The first test
 * checks that the header and the records land in A1:B3 of a sheet added under the typed name. The
 * second checks that a refused overwrite leaves a filled sheet as it was.
 */
using System.Data;
using System.Linq;
using BrireLix.Spatial.VU;
using SpatialXL;
using Xunit;
using Xl = Microsoft.Office.Interop.Excel;

namespace BrireLix.Tests.SpatialXL
{
    /// <summary>The layer menu's "Move to worksheet": a layer not read from Excel copied to a sheet of the workbook (Excel stand-in).</summary>
    [Collection("ExcelWinForms")]
    public class MoveToWorksheetTests
    {
        /// <summary>
        /// The new workbook starts with one sheet, so a copy to a new name makes the count 2. A
        /// header row plus two records gives a used range of three rows.
        /// </summary>
        private static frmMoveToWorksheet MoveForm(out Xl.Workbook book)
        {
            book = new Xl.Application().Workbooks.Add();
            var manager = new SceneManager();
            var layer = new Layer(manager, "pts", manager.LayerSet, true) { Description = "Drill [holes]" };
            var dt = new DataTable();
            dt.Columns.Add("Name", typeof(string));
            dt.Columns.Add("Depth", typeof(double));
            dt.Rows.Add("DH1", 12.5);
            dt.Rows.Add("DH2", 40.0);
            layer.Data = dt;
            return new frmMoveToWorksheet { Layer = layer, WorkBook = book };
        }

        [Fact]
        public void LayerRecordsAreWrittenToANewSheetUnderTheTypedName()
        {
            using (var frm = MoveForm(out Xl.Workbook book))
            {
                // True means the records were written. The callback is the overwrite question, and
                // here it refuses.
                Assert.True(frm.CopyToSheet("Drill [holes]", name => false));

                // Excel sheet names cannot hold square brackets, so the sheet is looked up under
                // the description without them.
                var sheet = (Xl.Worksheet)book.Worksheets["Drill holes"];
                Assert.Equal(2, book.Worksheets.Count);
                Assert.Equal("$A$1:$B$3", sheet.UsedRange.Address);
                // Value2 comes back as a two-dimensional array, and Cast enumerates it row by row
                // with the header first.
                Assert.Equal(new object[] { "Name", "Depth", "DH1", 12.5, "DH2", 40.0 }, ((object[,])sheet.UsedRange.Value2).Cast<object>());
            }
        }

        [Fact]
        public void SheetHoldingDataIsLeftAsItWasWhenOverwriteIsRefused()
        {
            using (var frm = MoveForm(out Xl.Workbook book))
            {
                // Worksheets[1] is the workbook's only sheet. A value in A1 makes it hold data, so
                // copying to its name has to ask first.
                var sheet = (Xl.Worksheet)book.Worksheets[1];
                sheet.Range["A1"].Value2 = "keep";
                string asked = null;

                // The callback records the name it was asked about and refuses, which makes
                // CopyToSheet return false.
                Assert.False(frm.CopyToSheet(sheet.Name, name => { asked = name; return false; }));

                Assert.Equal(sheet.Name, asked);
                Assert.Equal("keep", sheet.Range["A1"].Value2);
                // B1 staying empty shows that the layer's second column was not written either.
                Assert.Null(sheet.Range["B1"].Value2);
            }
        }
    }
}
