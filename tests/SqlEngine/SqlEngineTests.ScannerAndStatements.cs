/*
 * Tests the statement scanner and parser through the shared Parse helper. The cases are
 * double-quoted table names and aliases, a decimal literal read under a culture that writes a
 * comma, a comparison missing its right operand, and negations written back as SQL. Two more cases
 * check which table an unqualified join column is matched to, and that a date value keeps its
 * milliseconds through the XML helper. The culture test changes the thread culture and restores it
 * in finally, so later tests on the same thread do not run under de-DE.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using BrireLix.SQL.Engine;
using Xunit;

namespace BrireLix.Tests.SqlEngine
{
    public partial class SqlEngineTests
    {
        [Fact]
        public void ScannerReadsSameCharQuotedNamesQuotedAliasesAndDottedNumbersInAnyCulture()
        {
            // Under the PostgreSQL dialect the double quotes count as name quotes, and they are
            // kept when the table name is written back.
            SelectNode pg = Parse("select \"parcel owner\".name from \"parcel owner\"", Dialects.List[Constants.PostgreSQL]);
            Assert.Equal("\"parcel owner\"", pg.Tables.ToString());
            Assert.Equal("total", Parse("select a as \"total\" from t").Columns[0].Alias);

            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            try
            {
                Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
                // de-DE writes 1.5 as "1,5", so getting 1.5 shows the literal is read without the
                // thread culture. WhereClause[1] is the right operand of "a > 1.5".
                Assert.Equal(1.5, Parse("select a from t where a > 1.5").WhereClause[1].Evaluate());
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void ComparisonWithoutRightOperandFailsAndNegationsAreWrittenAsSql()
        {
            // The statement ends right after "=", so the comparison has no right side and parsing
            // must throw.
            Assert.Throws<StatementParseException>(() => Parse("select a from t where a ="));

            SelectNode sel = Parse("select -a.x from t where not a.y = 1");
            Assert.Equal("-a.x", sel.Columns[0].Value.ToString());
            // The negation is written as "Not" followed by the comparison, with no brackets.
            Assert.Equal("Not a.y = 1", sel.WhereClause.ToString());
        }

        [Fact]
        public void BareColumnNamesInJoinConditionsFindTheTableThatHoldsThem()
        {
            SQLSource src = new SQLSource("survey", "test source");
            src.SqlDialectName = Constants.Sqlite;
            SQLDatabase db = new SQLDatabase("MAIN");
            src.Databases.Add(db);
            SQLSchema schema = new SQLSchema(string.Empty);
            db.Schemas.Add(schema);
            SQLTable parcel = new SQLTable("parcel"), owner = new SQLTable("owner"), plot = new SQLTable("plot");
            schema.Tables.Add(parcel);
            schema.Tables.Add(owner);
            schema.Tables.Add(plot);
            parcel.Columns.Add(new SQLColumn("id", typeof(int), "INTEGER"));
            owner.Columns.Add(new SQLColumn("pid", typeof(int), "INTEGER"));
            owner.Columns.Add(new SQLColumn("oid", typeof(int), "INTEGER"));
            plot.Columns.Add(new SQLColumn("owner_id", typeof(int), "INTEGER"));

            // Aliased tables: pid lies in owner o, id in parcel p.
            SQLQueryRelation aliased = Parse("select p.id from parcel p join owner o on pid = id").GetTables(src)[0].Relations.Single();
            // Both indices are 0: pid is owner's first column and id is parcel's first column.
            Assert.Equal(0, aliased.LeftColumnIndex);
            Assert.Equal(0, aliased.RightColumnIndex);

            // oid is looked up in parcel first, which lacks it, then in owner.
            SQLQueryRelation later = Parse("select parcel.id from parcel join owner on parcel.id = owner.pid join plot on oid = owner_id")
                .GetTables(src).Last().Relations.Single();
            // oid is owner's second column, so the left column index is 1.
            Assert.Equal(1, later.LeftColumnIndex);
        }

        [Fact]
        public void FilterDateValueKeepsItsMilliseconds()
        {
            DateTime when = new DateTime(2024, 3, 5, 15, 4, 5, 250);
            // DateTime equality compares ticks, so the 250 ms must survive WriteObject and
            // ReadObject on the XML element.
            Assert.Equal(when, XmlHelper.ReadObject(SaveAndLoad(xw => XmlHelper.WriteObject(xw, when, "value"))));
        }
    }
}
