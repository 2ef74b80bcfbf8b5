/*
 * Runs ExcelTools against a workbook that the Excel interop types build in memory. Ranges are read
 * into DataTables, a DataTable is written to a sheet and read back, and custom XML parts are
 * fetched by namespace. Each test makes its own Application and workbook, so the tests share no
 * sheet state. Tests that read the selection pass their application to GetSelectedRange, which
 * sees whatever Select marked.
 */
using System.Data;
using System.Linq;
using System.Xml;
using BrireLix.OfficeTools;
using Xunit;
using Xl = Microsoft.Office.Interop.Excel;

namespace BrireLix.Tests.Excel
{
    /// <summary>OfficeTools' worksheet and custom XML jobs, on the Excel stand-in's in-memory workbook.</summary>
    public class ExcelToolsTests
    {
        /// <summary>
        /// Builds a new application with one new workbook and returns its active sheet. The
        /// application is handed out as well, because the selection is read from it and not from
        /// the sheet.
        /// </summary>
        private static Xl.Worksheet ExcelSheet(out Xl.Application app)
        {
            app = new Xl.Application();
            return (Xl.Worksheet)app.Workbooks.Add().ActiveSheet;
        }

        [Fact]
        public void SelectedRangeWithHeadersBecomesATable()
        {
            var sheet = ExcelSheet(out var app);
            sheet.Range["B2", "D4"].Value2 = new object[,] { { "X", "Y", "Value" }, { 10.5, 20, "a" }, { 11, 21.25, "b" } };
            sheet.Range["B2:D4"].Select();

            DataTable dt = ExcelTools.RangeToTable(ExcelTools.GetSelectedRange(app), true);

            Assert.Equal(new[] { "X", "Y", "Value" }, dt.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // ColumnName takes the header text, while each column's Caption keeps the address of
            // its header cell.
            Assert.Equal(new[] { "B2", "C2", "D2" }, dt.Columns.Cast<DataColumn>().Select(c => c.Caption));
            // The header row supplies names and is not counted, so three sheet rows give two data
            // rows.
            Assert.Equal(2, dt.Rows.Count);
            // The table's columns are text: numbers come back as their text.
            Assert.Equal(new object[] { "10.5", "20", "a" }, dt.Rows[0].ItemArray);
            Assert.Equal(new object[] { "11", "21.25", "b" }, dt.Rows[1].ItemArray);
        }

        [Fact]
        public void HeaderlessOrRepeatedHeaderColumnsAreNamedByTheirCell()
        {
            var sheet = ExcelSheet(out _);
            sheet.Range["A5:C6"].Value2 = new object[,] { { "Name", "Name", 3.0 }, { "p", null, 4.0 } };

            DataTable plain = ExcelTools.RangeToTable(sheet.Range["A5:C6"], false);
            // Without headers, every column is named by the address of its cell in the range's
            // first row. That row stays as data, so two sheet rows give two table rows.
            Assert.Equal(new[] { "A5", "B5", "C5" }, plain.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(2, plain.Rows.Count);
            // A null cell reads as an empty string.
            Assert.Equal("", plain.Rows[1][1]);

            DataTable headed = ExcelTools.RangeToTable(sheet.Range["A5:C6"], true);
            Assert.Equal("Name", headed.Columns[0].ColumnName);
            // A DataTable can't hold two columns called Name, so the repeated header must get some
            // other name. The test only requires that the name differ.
            Assert.NotEqual("Name", headed.Columns[1].ColumnName);
            Assert.Equal("C5", headed.Columns[2].Caption);
            Assert.Single(headed.Rows.Cast<DataRow>());
        }

        [Fact]
        public void AnEmptySingleCellGivesOneBlankRow()
        {
            var sheet = ExcelSheet(out var app);
            sheet.Range["C3"].Select();

            DataTable dt = ExcelTools.RangeToTable(ExcelTools.GetSelectedRange(app), true);

            Assert.Single(dt.Columns.Cast<DataColumn>());
            Assert.Equal("C3", dt.Columns[0].Caption);
            // Even with headers requested, a lone empty cell yields one column and one blank data
            // row rather than a table with no rows.
            Assert.Equal("", Assert.Single(dt.Rows.Cast<DataRow>())[0]);
        }

        [Fact]
        public void TableWrittenToASheetReadsBackFromItsRange()
        {
            var sheet = ExcelSheet(out _);
            var dt = new DataTable();
            dt.Columns.Add("X", typeof(double));
            dt.Columns.Add("Label", typeof(string));
            dt.Rows.Add(1.5, "one");
            dt.Rows.Add(2.5, System.DBNull.Value);

            // With 2 and 1 as the last arguments the header lands in B3, so the header and two
            // rows fill B3:C5, the range read back below.
            ExcelTools.DisplayTable(sheet, dt, true, 2, 1);

            Assert.Equal("X", sheet.Range["B3"].Value2);
            DataTable back = ExcelTools.RangeToTable(sheet.Range["B3:C5"], true);
            Assert.Equal(new[] { "X", "Label" }, back.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new object[] { "1.5", "one" }, back.Rows[0].ItemArray);
            // The DBNull in Label comes back as an empty string, and the double comes back as
            // text.
            Assert.Equal(new object[] { "2.5", "" }, back.Rows[1].ItemArray);
        }

        [Fact]
        public void CustomXmlPartSavedInTheWorkbookReloadsAsADocument()
        {
            const string ns = "urn:brirelix:test:scene";
            var wb = new Xl.Application().Workbooks.Add();
            // The part's root uses ns as its default namespace, which is what GetCustomXMLDocument
            // searches by. An XSLT element from another namespace is nested inside to check that
            // foreign markup survives the load.
            wb.CustomXMLParts.Add("<configuration xmlns=\"" + ns + "\"><layer name=\"points\">X/Y rows</layer>"
                + "<xsl:stylesheet xmlns:xsl=\"http://www.w3.org/1999/XSL/Transform\" version=\"1.0\"><xsl:template match=\"/\"/></xsl:stylesheet>"
                + "</configuration>");

            XmlDocument doc = ExcelTools.GetCustomXMLDocument(wb, ns);

            Assert.Equal("configuration", doc.DocumentElement.Name);
            XmlElement layer = doc.DocumentElement["layer"];
            Assert.Equal("points", layer.GetAttribute("name"));
            Assert.Equal("X/Y rows", layer.InnerText);
            var nsm = new XmlNamespaceManager(doc.NameTable);
            nsm.AddNamespace("xsl", "http://www.w3.org/1999/XSL/Transform");
            Assert.NotNull(doc.SelectSingleNode("//xsl:stylesheet/xsl:template[@match='/']", nsm));
            // Reading the part must not add a second part to the workbook.
            Assert.Equal(1, wb.CustomXMLParts.Count);
        }

        [Fact]
        public void CustomXmlPartWithACommentReadsItsElements()
        {
            const string ns = "urn:brirelix:test:notes";
            var wb = new Xl.Application().Workbooks.Add();
            wb.CustomXMLParts.Add("<configuration xmlns=\"" + ns + "\"><!-- saved by hand --><layer name=\"points\"/></configuration>");

            XmlDocument doc = ExcelTools.GetCustomXMLDocument(wb, ns);

            Assert.Equal("points", doc.DocumentElement["layer"].GetAttribute("name"));
        }

        [Fact]
        public void WorkbookWithoutAPartGetsOneOnceForItsNamespace()
        {
            const string ns = "urn:brirelix:test:empty";
            var wb = new Xl.Application().Workbooks.Add();

            // No part exists for ns yet, so the first call must create one, and the second call
            // must find that part rather than add another.
            XmlDocument first = ExcelTools.GetCustomXMLDocument(wb, ns);
            XmlDocument second = ExcelTools.GetCustomXMLDocument(wb, ns);

            Assert.Equal("customXmlDocument", first.DocumentElement.Name);
            Assert.Equal("customXmlDocument", second.DocumentElement.Name);
            Assert.Equal(1, wb.CustomXMLParts.SelectByNamespace(ns).Count);
        }
    }
}
