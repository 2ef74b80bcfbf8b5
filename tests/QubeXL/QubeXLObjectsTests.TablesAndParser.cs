/*
 * Exercises table operations on the three-row Ore table: clearing rows, a grid's cancelled new
 * row, a Parquet overwrite, a keyed CSV merge, an Excel range load, sheet name mapping, and a
 * binary round trip of a table with no object. Further tests rename, reparent and clone objects in
 * the object tree and check name lookups and full names. The last three drive StringParser over
 * numbers, names with comments, and quoted strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BrireLix.QubeXL.Objects;
using Workbook = DevExpress.Spreadsheet.Workbook;
using Xunit;

namespace BrireLix.Tests.QubeXL
{
    /// <summary>
    /// QubeXL tables (rows cleared, Parquet saved and reloaded, CSV and Excel loads, binary
    /// write), the object tree and the script string parser.
    /// </summary>
    public partial class QubeXLObjectsTests
    {
        /// <summary>Sales.Ore with pit (indexed) and t: A 100, B 250, C 10.</summary>
        private static Table Ore()
        {
            var ore = QubeXLTable("Ore", out _);
            ore.AddColumn("pit", typeof(string));
            ore.AddColumn("t", typeof(double));
            ore.Add(new object[] { "A", 100.0 });
            ore.Add(new object[] { "B", 250.0 });
            ore.Add(new object[] { "C", 10.0 });
            ore.Columns["pit"].Indexed = true;
            return ore;
        }

        /// <summary>
        /// Formats each cell with the invariant culture, so 100.0 becomes "100" and the expected
        /// strings hold under any thread culture.
        /// </summary>
        private static string[] Cells(Table table, string column) =>
            Enumerable.Range(0, (int)table.RowCount).Select(i => Convert.ToString(table.Columns[column].GetValue(i), CultureInfo.InvariantCulture)).ToArray();

        [Fact]
        public void ClearingSomeRowsKeepsTheOthers()
        {
            var ore = Ore();
            // Row indexes are zero-based: clearing 1 removes B and its 250.
            ore.ClearRows(new[] { 1 });

            Assert.Equal(new[] { "A", "C" }, Cells(ore, "pit"));
            Assert.Equal(new[] { "100", "10" }, Cells(ore, "t"));
        }

        [Fact]
        public void GridRowStartedAndCancelledLeavesNoRowInTheTable()
        {
            var ore = Ore();
            ore.Source = "csv ore.csv";
            var rows = new BrireLix.Spatial.Tabular.BindableTable(ore);
            // A grid's new row is started through BindableTable and then cancelled; the table must
            // end with its three rows and with Source untouched.
            rows.AddNew();
            rows.CancelNew(rows.Count - 1);

            Assert.Equal(3, rows.Count);
            Assert.Equal(new[] { "A", "B", "C" }, Cells(ore, "pit"));
            Assert.Equal("csv ore.csv", ore.Source);
        }

        [Fact]
        public void ParquetSavedOverALargerFileReloadsTheNewRows()
        {
            var file = Path.Combine(_dir, "ore.parquet");
            var big = Ore();
            for (int i = 0; i < 200; i++)
                big.Add(new object[] { "P" + i, (double)i });
            big.SaveParquet(file);
            var small = Ore();
            // The 203-row file is overwritten by a 3-row one. A reload that picked up leftover
            // rows would show more than A, B and C.
            small.SaveParquet(file);

            var reloaded = new Table("Reloaded");
            new QubeXLObject("Plant") { Model = new Model() }.Tables.Add(reloaded);
            reloaded.LoadParquet(file, null, true);
            Assert.Equal(new[] { "A", "B", "C" }, Cells(reloaded, "pit"));
        }

        [Fact]
        public void CsvKeyedOnASourceColumnOfAnotherNameUpdatesTheMatchingRows()
        {
            var file = Path.Combine(_dir, "survey.csv");
            File.WriteAllText(file, "site,tonnes\nB,260\nC,12\n");
            var ore = Ore();
            // The mapping sends source column site to pit, the * marking it as the key, and tonnes
            // to t. Rows B and C are matched on pit and take 260 and 12, while A keeps 100.
            ore.LoadCsv(file, new Dictionary<string, object> { { "site", "*pit" }, { "tonnes", "t" } }, null, false);

            Assert.Equal(new[] { "100", "260", "12" }, Cells(ore, "t"));
        }

        [Fact]
        public void ExcelRangeWithABlankColumnNameSkipsThatColumn()
        {
            var file = Path.Combine(_dir, "range.csv");
            File.WriteAllText(file, "D,x,7\nE,y,8\n");
            var ore = Ore();
            // The blank second name and type skip column B of A1:C2. D and E are added as new pits
            // with t 7 and 8 after the three existing rows.
            ore.LoadExcelRange(file, "A1:C2", new[] { "pit", "", "t" }, new[] { "String", "", "Double" }, null, null, null, false);

            Assert.Equal(new[] { "A", "B", "C", "D", "E" }, Cells(ore, "pit"));
            Assert.Equal(new[] { "7", "8" }, Cells(ore, "t").Skip(3));
        }

        [Fact]
        public void SheetNamesWithDigitsStayAndNegativeIndexesCountFromTheEnd()
        {
            var wb = new Workbook();
            wb.Worksheets.Add("Data");
            wb.Worksheets.Add("Plan");

            // "Sheet1" stays as a name even though it ends in a digit.
            Assert.Equal("Sheet1!A1", Table.MapRangeReference("Sheet1!A1", wb));
            // -1 counts from the end, giving the last sheet, Plan, with the cell part kept.
            Assert.Equal("Plan!A1:B2", Table.MapRangeReference("-1!A1:B2", wb));
            // A bare 1 maps to Data.
            Assert.Equal("Data!A1", Table.MapRangeReference("1!A1", wb));
        }

        [Fact]
        public void TableWithoutAnObjectWritesAndReadsBack()
        {
            var table = new Table("Loose");
            table.AddColumn("t", typeof(double));
            table.Add(new object[] { 5.0 });

            // A table placed in no object still writes and reads back with its name and values.
            var read = SavedAndLoaded(table);
            Assert.Equal("Loose", read.Name);
            Assert.Equal(new[] { "5" }, Cells(read, "t"));
        }

        [Fact]
        public void RenamedObjectsAreFoundOnceUnderTheirNewNamesAndGiveChildrenTheNewFullName()
        {
            var model = new Model { Name = "Test" };
            var mine = new QubeXLObject("Mine");
            model.Objects.Add(mine);
            var pit = new QubeXLObject("Pit");
            mine.Children.Add(pit);
            // FullName joins the names from the top object down with dots.
            Assert.Equal("Mine.Pit", pit.FullName());

            mine.Name = "Quarry";
            Assert.Equal("Quarry", mine.FullName());
            Assert.Equal("Quarry.Pit", pit.FullName());

            // A child is found under its new name, and a model's object renamed through the model
            // is listed once, in its place.
            pit.Name = "Bench";
            // After the rename, the child is found under Bench in its parent's children.
            Assert.Same(pit, mine.Children.Item("Bench"));
            var other = new QubeXLObject("Other");
            model.Objects.Add(other);
            // Renaming through the model, here back to Mine, must leave the object at its place in
            // Objects and list it once.
            model.RenameObject(mine, "Mine");
            Assert.Equal(new[] { mine, other }, model.Objects);
            // RenameObject also takes a child object; the model's top list stays unchanged.
            model.RenameObject(pit, "Face");
            Assert.Same(pit, mine.Children.Item("Face"));
            Assert.Equal(new[] { mine, other }, model.Objects);
        }

        [Fact]
        public void ObjectUnderAParentWithAChildOfTheParentsNameIsRegistered()
        {
            var model = new Model { Name = "Test" };
            var mine = new QubeXLObject("Mine");
            model.Objects.Add(mine);
            mine.Children.Add(new QubeXLObject("Mine"));

            // The parent already has a child called Mine, its own name. Setting Parent on a new
            // object must still add it under Pit.
            var pit = new QubeXLObject("Pit") { Parent = mine };
            Assert.True(mine.Children.Contains("Pit"));
        }

        [Fact]
        public void ClonedObjectGetsItsOwnCopiesOfTheChildren()
        {
            var model = new Model { Name = "Test" };
            var mine = new QubeXLObject("Mine");
            model.Objects.Add(mine);
            var pit = new QubeXLObject("Pit");
            mine.Children.Add(pit);
            pit.Children.Add(new QubeXLObject("Bench"));

            // Clone adds the copy beside the original under the new name. The copy's Bench is a
            // new object whose Parent is the copy, and the original's Bench keeps its parent.
            var copy = pit.Clone("Pit2");
            Assert.Same(copy, mine.Children.Item("Pit2"));
            Assert.Same(copy, copy.Children.Item("Bench").Parent);
            Assert.NotSame(pit.Children.Item("Bench"), copy.Children.Item("Bench"));
            Assert.Same(pit, pit.Children.Item("Bench").Parent);
        }

        [Fact]
        public void ParserReadsDottedNumbersUnderACommaCulture()
        {
            var culture = Thread.CurrentThread.CurrentCulture;
            // Under de-DE the decimal separator is a comma, so a culture-bound parse would misread
            // 0.25. The culture is per thread and is restored in finally.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                var parser = new StringParser("0.25 1.5");
                double value = 0;
                // Each PassDouble reads one number and moves past it and the following space.
                Assert.True(parser.PassDouble(ref value));
                Assert.Equal(0.25, value);
                Assert.True(parser.PassDouble(ref value));
                Assert.Equal(1.5, value);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ParserPassesOnlyWhatStandsAtItsPosition()
        {
            string name = null;
            var parser = new StringParser("Ore /* grade */ Waste");
            // The block comment between the names is passed over, so the second call yields Waste.
            Assert.True(parser.PassVariableName(ref name));
            Assert.Equal("Ore", name);
            Assert.True(parser.PassVariableName(ref name));
            Assert.Equal("Waste", name);

            parser = new StringParser("5 x");
            // A digit cannot start a name: the call fails and the position stays at 0.
            Assert.False(parser.PassVariableName(ref name));
            Assert.Equal(0, parser.Position);
        }

        [Fact]
        public void ParserKeepsTheLastCharacterOfAnUnterminatedString()
        {
            Assert.Equal("ab", new StringParser("\"ab\"").PassQuotedString());
            // Without a closing quote, the text after the opening quote is still returned whole; a
            // lone quote gives an empty string.
            Assert.Equal("ab", new StringParser("\"ab").PassQuotedString());
            Assert.Equal("", new StringParser("\"").PassQuotedString());
        }
    }
}
