/*
 * xUnit tests that build small in-memory models of objects, tables, columns and formulae, then
 * check calculation, indexed lookups, saving and reopening the XML model, CSV and Parquet round
 * trips, SQL sources, date helper scripts, a regression model and annotation access rights. xUnit
 * makes a new instance for each test, so each test gets its own temporary folder from the
 * constructor, and Dispose deletes it. Most tests start from QubeXLTable or QubeXLOre. Both attach
 * the table to an object inside a model, so scripts and the error list can reach that model.
 * Calculation runs either through GenerateNewDependencies and the CalculationList or through a
 * single item's Calculate.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using BrireLix.QubeXL.Objects;
using Xunit;

namespace BrireLix.Tests.QubeXL
{
    /// <summary>
    /// The QubeXL model engine (049): tables loaded from CSV, Parquet and SQL sources, calculated by
    /// column scripts and exported. Model.Calculate begins with the licence check,
    /// so these tests calculate the tables and columns behind it, as the model's calculation list does.
    /// </summary>
    public partial class QubeXLObjectsTests : IDisposable
    {
        /// <summary>
        /// A GUID in "N" form has 32 hex digits and no hyphens, so every instance gets a folder
        /// name of its own and repeated or parallel runs never share a folder.
        /// </summary>
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "qubexl-" + Guid.NewGuid().ToString("N"));

        public QubeXLObjectsTests()
        {
            Directory.CreateDirectory(_dir);
        }

        public void Dispose()
        {
            // The delete is recursive; only an IOException, such as one from a file still held
            // open, is swallowed, so that cleanup does not fail the run.
            try { Directory.Delete(_dir, true); } catch (IOException) { }
        }

        /// <summary>A model with one object holding a new table.</summary>
        private static Table QubeXLTable(string name, out Model model)
        {
            // The model is handed back through the out parameter so callers can reach its
            // CalculationList and Errors; the table starts with no columns and no rows.
            model = new Model { Name = "Test" };
            var obj = new QubeXLObject("Sales");
            model.Objects.Add(obj);
            var table = new Table(name);
            obj.Tables.Add(table);
            return table;
        }

        /// <summary>
        /// Each cell from row 0 to RowCount - 1 is converted with the invariant culture, so cells
        /// stored as int, double or numeric text all add up. For example, the amounts 21, 12 and 10
        /// give 43.
        /// </summary>
        private static double QubeXLSum(Table table, string column) =>
            Enumerable.Range(0, (int)table.RowCount).Sum(i => Convert.ToDouble(table.Columns[column].GetValue(i), CultureInfo.InvariantCulture));

        /// <summary>Mine.Ore: pit A 100 grade 1, B 250 grade 3, A 50 grade 2, C 10 grade 3; pit and grade indexed.</summary>
        private static Table QubeXLOre()
        {
            // Built like QubeXLTable, but under the object Mine; callers reach the model through
            // the table's Parent.Model.
            var model = new Model { Name = "Test" };
            var mine = new QubeXLObject("Mine");
            model.Objects.Add(mine);
            var ore = new Table("Ore");
            mine.Tables.Add(ore);
            ore.AddColumn("pit", typeof(string));
            ore.AddColumn("t", typeof(double));
            ore.AddColumn("grade", typeof(double));
            ore.Add(new object[] { "A", 100.0, 1.0 });
            ore.Add(new object[] { "B", 250.0, 3.0 });
            ore.Add(new object[] { "A", 50.0, 2.0 });
            ore.Add(new object[] { "C", 10.0, 3.0 });
            // The indexes are switched on after the four rows are in place; the lookup tests below
            // search only these two columns.
            ore.Columns["pit"].Indexed = true;
            ore.Columns["grade"].Indexed = true;
            return ore;
        }

        [Fact]
        public void CalculateAllGivesEachFormulaTheValueItGivesAlone()
        {
            var ore = QubeXLTable("Ore", out var model);
            ore.AddColumn("qty", typeof(double));
            foreach (var qty in new[] { 2.0, 3.0, 5.0 })
                ore.Add(new object[] { qty });
            var total = new Formula(ore) { Name = "total" };
            // The formula sums qty over every row: 2 + 3 + 5 = 10.
            total.Script.Code = "Rows.Sum(function (r) { return r.Item.CurrentValue('qty'); })";
            ore.Formulae.Add(total);
            var twice = new Formula(ore) { Name = "twice" };
            // This formula reads the other formula of the same table, so twice depends on total
            // and gives 10 * 2 = 20.
            twice.Script.Code = "This.Formula('total').Value * 2";
            ore.Formulae.Add(twice);
            // Reading Value calculates each formula on its own; these are the reference results
            // that the full calculation below must match.
            Assert.Equal(new object[] { 10.0, 20.0 }, new[] { total.Value, twice.Value });

            // Calculate all behind the licence check: the dependency list, then each item of it.
            model.GenerateNewDependencies();
            // Resetting every state first means items already calculated by the Value reads above
            // are calculated again, not taken as done.
            foreach (var item in model.CalculationList)
                item.Script.CalculationState = Script.CalculationStateEnum.NotCalculated;
            foreach (var item in model.CalculationList)
                item.Calculate();

            // The table itself is an entry of the calculation list, alongside its formulae.
            Assert.Contains(ore, model.CalculationList);
            Assert.Equal(new object[] { 10.0, 20.0 }, new[] { total.Value, twice.Value });
        }

        [Fact]
        public void CalculateAllPlacesEachItemOfTheListOnceSoNoCycleIsReported()
        {
            var ore = QubeXLTable("Ore", out var model);
            ore.AddColumn("qty", typeof(double));
            foreach (var qty in new[] { 2.0, 3.0, 5.0 })
                ore.Add(new object[] { qty });
            // A second table in the same object, holding two data columns and no scripts, so the
            // list holds items from more than one table.
            var waste = new Table("Waste");
            ore.Parent.Tables.Add(waste);
            waste.AddColumn("qty", typeof(double));
            waste.AddColumn("grade", typeof(double));
            waste.Add(new object[] { 7.0, 1.0 });
            waste.Add(new object[] { 11.0, 2.0 });

            // Calculate all behind the licence check, to its last step: the list ordered by its dependencies.
            model.GenerateNewDependencies();
            foreach (var item in model.CalculationList)
                item.Script.CalculationState = Script.CalculationStateEnum.NotCalculated;
            foreach (var item in model.CalculationList)
                item.Calculate();
            // FindNewIndexes is private, so it is called by reflection as the final step; Invoke
            // passes null as the arguments, so the method takes no parameters.
            typeof(Model).GetMethod("FindNewIndexes", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(model, null);

            Assert.Empty(model.Errors);
            // A distinct count equal to the full count means no item appears twice in the list.
            Assert.Equal(model.CalculationList.Count, model.CalculationList.Distinct().Count());
            // A plain data column with no script still takes its place in the list.
            Assert.Contains(waste.Columns["grade"], model.CalculationList);
        }

        [Fact]
        public void LookupOnOneIndexedColumnGivesItsRows()
        {
            // The rows with pit "A" come back in insertion order, with tonnages 100 and 50.
            Assert.Equal(new[] { 100.0, 50.0 }, QubeXLOre().Lookup("pit", "A").Select(r => (double)r.Item["t"]));
        }

        [Fact]
        public void LookupOnTwoIndexedColumnsGivesTheRowsMatchingBoth()
        {
            // Column names and values pair by position; pit A together with grade 2 matches only
            // the third row, which holds 50 t.
            Assert.Equal(new[] { 50.0 }, QubeXLOre().Lookup(new[] { "pit", "grade" }, new object[] { "A", 2.0 }).Select(r => (double)r.Item["t"]));
        }

        [Fact]
        public void ColumnScriptLooksUpAnIndexedWholeNumberColumnByTheScriptsNumber()
        {
            var ore = QubeXLTable("Ore", out _);
            var prices = new Table("Prices");
            ore.Parent.Tables.Add(prices);
            prices.AddColumn("code", typeof(int));
            prices.AddColumn("price", typeof(double));
            for (int code = 1; code <= 3; code++)
                prices.Add(new object[] { code, 10.0 * code });
            // The index is built after the rows are added, over the int codes 1 to 3 with prices
            // 10, 20 and 30.
            prices.Columns["code"].Indexed = true;
            ore.AddColumn("code", typeof(int));
            foreach (var code in new[] { 1, 2, 1, 3 })
                ore.Add(new object[] { code });
            var price = ore.AddColumn("price", typeof(double));
            // Row.Item['code'] reaches the script as a script number, and the lookup must still
            // match the int keys; for example, code 2 gives price 20.
            price.Script.Code = "Row.Table('Prices').Lookup('code', Row.Item['code']).First().Item['price']";
            price.Calculate();

            // Passing the exception text as the message shows the script error whenever the
            // assertion fails.
            Assert.True(price.CalculationException == null, price.CalculationException?.ToString());
            // The codes 1, 2, 1, 3 map to the prices 10, 20, 10, 30.
            Assert.Equal(new[] { 10.0, 20.0, 10.0, 30.0 }, Enumerable.Range(0, 4).Select(i => (double)price.GetValue(i)));
        }

        [Fact]
        public void ModelSavedAsQubeXLXmlOpensWithItsObjectsAndTableNames()
        {
            var ore = QubeXLOre();
            // This is the model QubeXLOre built, reached through the table's object, so Mine comes
            // before Plant.
            var model = ore.Parent.Model;
            var plant = new QubeXLObject("Plant");
            model.Objects.Add(plant);
            plant.Tables.Add(new Table("Prices"));

            // Written as Model.Save writes a .qbxl behind its licence check.
            var document = new System.Xml.XmlDocument();
            // The root element qubexl gets one objects child, and each object appends its own XML
            // under that child.
            var objects = document.AppendChild(document.CreateElement("qubexl")).AppendChild(document.CreateElement("objects"));
            foreach (var obj in model.Objects)
                obj.ToXmlNode(objects);
            var file = Path.Combine(_dir, "mine" + Model.QubeXLXmlFileExtension);
            document.Save(file);

            var opened = new Model();
            opened.Load(file);
            // Each object is flattened to Name[table,table], so one comparison checks object
            // order, object names and table names at once.
            Assert.Equal(new[] { "Mine[Ore]", "Plant[Prices]" }, opened.Objects.Select(o => o.Name + "[" + string.Join(",", o.Tables.Select(t => t.Name)) + "]"));
        }

        [Fact]
        public void CsvModelComputesAndItsParquetExportReloadsWithTheSameTotals()
        {
            var csv = Path.Combine(_dir, "orders.csv");
            // Semicolon-separated text whose first line names the columns; the decimals 10.5 and 4
            // are written with a dot.
            File.WriteAllText(csv, "region;qty;price\nNorth;2;10.5\nSouth;3;4\nNorth;5;2\n");
            var orders = QubeXLTable("Orders", out var model);
            orders.LoadCsv(csv, ';');
            var amount = orders.AddColumn("amount", typeof(double));
            // CurrentValue reads the row's qty and price: 2 * 10.5 = 21, 3 * 4 = 12 and 5 * 2 =
            // 10.
            amount.Script.Code = "Row.Item.CurrentValue('qty') * Row.Item.CurrentValue('price')";
            amount.Calculate();

            Assert.Null(amount.CalculationException);
            Assert.Equal(3, orders.RowCount);
            // The expected total is 43, compared to six decimal places.
            Assert.Equal(2 * 10.5 + 3 * 4 + 5 * 2, QubeXLSum(orders, "amount"), 6);

            var parquet = Path.Combine(_dir, "orders.parquet");
            orders.SaveParquet(parquet);
            // A Parquet file begins with the four ASCII bytes PAR1.
            Assert.Equal("PAR1", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(parquet), 0, 4));

            var reloaded = QubeXLTable("Reloaded", out _);
            reloaded.LoadParquet(parquet, null, true);
            Assert.Equal(3, reloaded.RowCount);
            Assert.Equal(10, QubeXLSum(reloaded, "qty"), 6);
            // The calculated amount column comes back from the file as stored values next to the
            // CSV columns.
            Assert.Equal(43, QubeXLSum(reloaded, "amount"), 6);
            // Row order is kept: index 1 is the second CSV row.
            Assert.Equal("South", reloaded.Columns["region"].GetValue(1));
        }

        [Fact]
        public void ScriptNodeSeesTheRowsOfItsTable()
        {
            var table = QubeXLTable("Items", out _);
            var value = table.AddColumn("value", typeof(double));
            table.Add(new object[] { 1.0 });
            table.Add(new object[] { 4.0 });
            table.Add(new object[] { 9.0 });
            var root = table.AddColumn("root", typeof(double));
            // Each value is a square root plus the zero-based row index: sqrt(1) + 0 = 1, sqrt(4)
            // + 1 = 3 and sqrt(9) + 2 = 5.
            root.Script.Code = "Math.sqrt(Row.Item.CurrentValue('value')) + Row.Index";
            root.Calculate();

            Assert.True(root.CalculationException == null, root.CalculationException?.ToString());
            Assert.Equal(new[] { 1.0, 3.0, 5.0 }, Enumerable.Range(0, 3).Select(i => (double)root.GetValue(i)));
            // WhereScript evaluates the condition for each row and keeps the rows where it holds,
            // here the values 4 and 9 in row order.
            Assert.Equal(new[] { 4.0, 9.0 }, table.WhereScript("Row.Item.CurrentValue('value') > 2").Select(r => (double)r.Item["value"]));
        }

        [Fact]
        public void FaultyScriptIsReportedWithItsRowAndTheModelKeepsTheError()
        {
            var table = QubeXLTable("Faulty", out var model);
            table.AddColumn("value", typeof(double));
            table.Add(new object[] { 1.0 });
            var broken = table.AddColumn("broken", typeof(double));
            // The table has no column named 'missing', so the script fails on its only row.
            broken.Script.Code = "Row.Item.CurrentValue('missing') * 2";
            broken.Calculate();

            var error = Assert.IsType<ColumnCalculationException>(broken.CalculationException);
            // The message counts rows from 1, so the row at index 0 is reported as row 1; the
            // message also names the missing column.
            Assert.Contains("row 1", error.Message);
            Assert.Contains("missing", error.Message);
            // The same failure is added to the model's error list, tied to the broken column.
            Assert.Contains(model.Errors, e => e.DependencyItem == broken);
        }

        [Fact]
        public void Week445AndMonth445ScriptsCountFromOneFromTheStartDay()
        {
            var table = QubeXLTable("Days", out _);
            table.AddColumn("day", typeof(DateTime));
            // Eight days in all: the first four check week numbers and the last four check month
            // numbers.
            foreach (var day in new[] { "2024-01-01", "2024-01-07", "2024-01-08", "2024-01-14", "2024-01-28", "2024-01-29", "2024-03-31", "2024-04-01" })
                table.Add(new object[] { DateTime.Parse(day, CultureInfo.InvariantCulture) });
            var week = table.AddColumn("week", typeof(double));
            // The first four days are the start day, six days later, seven days later and thirteen
            // days later, which gives weeks 1, 1, 2 and 2.
            week.Script.Code = "Helpers.Week445(Row.Item.CurrentValue('day'), 'Monday')";
            week.Calculate();
            var month = table.AddColumn("month", typeof(double));
            // The start day is given here as 'mon' and above as 'Monday'; both spellings name the
            // same start day.
            month.Script.Code = "Helpers.Month445(Row.Item.CurrentValue('day'), 'mon')";
            month.Calculate();

            Assert.True(week.CalculationException == null, week.CalculationException?.ToString());
            Assert.Equal(new[] { 1.0, 1.0, 2.0, 2.0 }, Enumerable.Range(0, 4).Select(i => Convert.ToDouble(week.GetValue(i))));
            // The last four days fall in months 1, 2, 3 and 4, counted from the start day.
            Assert.Equal(new[] { 1.0, 2.0, 3.0, 4.0 }, Enumerable.Range(4, 4).Select(i => Convert.ToDouble(month.GetValue(i))));
        }

        [Fact]
        public void RegressionALModelOnRowsOffALineFitsTheLeastSquaresLine()
        {
            var fit = QubeXLTable("Fit", out _);
            fit.AddColumn("x", typeof(double));
            fit.AddColumn("y", typeof(double));
            foreach (var (x, y) in new[] { (1.0, 2.0), (2.0, 3.0), (3.0, 5.0) })
                fit.Add(new object[] { x, y });
            // A regression from the input x to the output y, with MaxTimeSeconds set to 20.
            var alModel = new ALModel(fit) { ModelType = ALModel.ModelTypeEnum.Regression, OutputColumn = "y", MaxTimeSeconds = 20 };
            alModel.InputColumns.Add("x");

            // The model is built from the three rows present at this point; Apply uses that model
            // afterwards.
            alModel.NewModel();

            // y = 1.5x + 1/3 at x = 2.5, written to a row added after the build.
            fit.Add(new object[] { 2.5, 0.0 });
            fit.AddColumn("fitted", typeof(double));
            // Apply runs over the RowSet made from fit and 3, and the result is read back from the
            // row at index 3, the row added after the build.
            alModel.Apply(new RowSet(fit, 3), "fitted");
            // Least squares on this data: mean x is 2 and mean y is 10/3, so the slope is (4/3 + 0
            // + 5/3) / 2 = 1.5 and the intercept is 10/3 - 3 = 1/3. At x = 2.5 this gives 4.083,
            // and the check allows a difference of up to 0.2.
            Assert.Equal(4.083, (double)fit.Columns["fitted"].GetValue(3), 0.2);
        }

        [Fact]
        public void MariaDbSourceReadsATableMadeHere()
        {
            // When the variable is unset, the test returns early and passes without touching a
            // database.
            var cs = Environment.GetEnvironmentVariable("BRIRELIX_MYSQL");
            if (string.IsNullOrEmpty(cs)) return; // no MariaDB here (README: .ci/run starts it and sets BRIRELIX_MYSQL)
            const string provider = "MySql.Data.MySqlClient";
            // The connection is opened explicitly and disposed when the using block ends, after
            // the setup script has run.
            using (var connection = Table.CreateDbConnection(provider, cs))
            {
                connection.Open();
                var command = connection.CreateCommand();
                // The source table is dropped and created again on each run, so rows left over
                // from an earlier run cannot change the sums.
                command.CommandText = "DROP TABLE IF EXISTS qubexl_sales; CREATE TABLE qubexl_sales (region VARCHAR(20), qty INT, price DOUBLE);" +
                                      "INSERT INTO qubexl_sales VALUES ('North', 2, 10.5), ('South', 3, 4), ('North', 5, 2);";
                command.ExecuteNonQuery();
            }

            var sales = QubeXLTable("Sales", out _);
            // ORDER BY qty fixes the row order as 2, 3, 5, so index 1 is South.
            sales.LoadSql(provider, cs, "SELECT region, qty, price FROM qubexl_sales ORDER BY qty", null, false);

            Assert.Equal(3, sales.RowCount);
            Assert.Equal(10, QubeXLSum(sales, "qty"), 6);
            Assert.Equal("South", sales.Columns["region"].GetValue(1));
        }

        [Fact]
        public void TableSavedToMariaDbReadsBack()
        {
            var cs = Environment.GetEnvironmentVariable("BRIRELIX_MYSQL");
            if (string.IsNullOrEmpty(cs)) return; // no MariaDB here (README: .ci/run starts it and sets BRIRELIX_MYSQL)
            const string provider = "MySql.Data.MySqlClient";
            using (var connection = Table.CreateDbConnection(provider, cs))
            {
                connection.Open();
                var command = connection.CreateCommand();
                // Only the empty table is created here; its rows come from SaveSql.
                command.CommandText = "DROP TABLE IF EXISTS qubexl_totals; CREATE TABLE qubexl_totals (region VARCHAR(20), total DOUBLE);";
                command.ExecuteNonQuery();
            }
            var totals = QubeXLTable("Totals", out _);
            totals.AddColumn("region", typeof(string));
            totals.AddColumn("total", typeof(double));
            totals.Add(new object[] { "North", 21.0 });
            totals.Add(new object[] { "South", 12.0 });

            // SaveSql writes the table's rows into the database table named by the third argument.
            totals.Rows.SaveSql(provider, cs, "qubexl_totals");

            var read = QubeXLTable("Read", out _);
            // Ordered by region, North comes before South; the totals add up to 21 + 12 = 33.
            read.LoadSql(provider, cs, "SELECT region, total FROM qubexl_totals ORDER BY region", null, false);
            Assert.Equal(2, read.RowCount);
            Assert.Equal("South", read.Columns["region"].GetValue(1));
            Assert.Equal(33, QubeXLSum(read, "total"), 6);
        }

        [Fact]
        public void SqlSourceKeepsNoPasswordForTheSavedModel()
        {
            var cs = Environment.GetEnvironmentVariable("BRIRELIX_PG");
            if (string.IsNullOrEmpty(cs)) return; // no PostgreSQL here (README: .ci/run starts it and sets BRIRELIX_PG)
            var table = QubeXLTable("One", out _);
            table.LoadSql("Npgsql", cs, "SELECT 1 AS one", null, false);

            Assert.Equal(1, table.RowCount);
            // Source is the text kept with the table for the saved model; it must not contain the
            // word password, compared without regard to case.
            Assert.DoesNotContain("password", table.Source, StringComparison.OrdinalIgnoreCase);
        }

        [Fact]
        public void ReadOnlyUserCannotChangeNotesThroughTheIndexerOrDictionaryInterface()
        {
            var model = new Model { Name = "Test" };
            // The current user keeps read access only: an ACL at READ, and the model owned by someone else.
            model.Security.AddAcl(new ACL(model.Security.Owner, SecurableAccess.READ));
            // The ACL holds the owner as it was before this line, so replacing the owner
            // afterwards leaves that identity with READ only.
            model.Security.Owner = new System.Security.Principal.SecurityIdentifier("S-1-22-1-1");
            Assert.Equal(SecurableAccess.READ, model.Security.AccessLevel);

            // Assert.Throws needs exactly System.Exception, not a subclass; each write path is
            // checked separately: the indexer, the generic Add and the non-generic IDictionary
            // indexer.
            Assert.Throws<Exception>(() => model.Annotations["note"] = "changed");
            Assert.Throws<Exception>(() => ((System.Collections.Generic.IDictionary<string, string>)model.Annotations).Add("note", "added"));
            Assert.Throws<Exception>(() => ((System.Collections.IDictionary)model.Annotations)["note"] = "set");
            // None of the three writes got through, so the annotations stay empty.
            Assert.Empty(model.Annotations);
        }
    }
}
