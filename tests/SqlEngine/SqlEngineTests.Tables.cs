/*
 * Tests the engine's table model. The Table helper builds a one-table chain of source, database
 * and schema under a given dialect and names. The tests check value equality, and that every
 * dialect writes numbers with a period whatever the culture. They also check a column's link to
 * its table through insert, rename and removal, and the text of query table references with an
 * alias, without one, and for an unresolved name. Further checks keep relation lists in step as a
 * relation's ends are moved, and carry a column's type through XML, including a column with no
 * type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Threading;
using System.Xml;
using BrireLix.SQL.Engine;
using Xunit;

namespace BrireLix.Tests.SqlEngine
{
    using TableReference = BrireLix.SQL.Engine.TableReference;

    public partial class SqlEngineTests
    {
        /// <summary>
        /// Builds the full chain down from the source so that the table can reach its dialect and
        /// schema, and returns only the table. The database is always named MAIN.
        /// </summary>
        static SQLTable Table(string dialectName, string schemaName, string tableName)
        {
            SQLSource src = new SQLSource("survey", "test source");
            src.SqlDialectName = dialectName;
            SQLDatabase db = new SQLDatabase("MAIN");
            src.Databases.Add(db);
            SQLSchema schema = new SQLSchema(schemaName);
            db.Schemas.Add(schema);
            SQLTable table = new SQLTable(tableName);
            schema.Tables.Add(table);
            return table;
        }

        [Fact]
        public void EqualsComparesValuesAndEveryDialectWritesNumbersWithAPeriod()
        {
            Assert.Equal(true, Parse("select a from t where 3 = 3").WhereClause.Evaluate());
            Assert.Equal(false, Parse("select a from t where 2 = 3").WhereClause.Evaluate());

            CultureInfo saved = Thread.CurrentThread.CurrentCulture;
            // de-DE writes decimals with a comma, so each dialect must format 1.5 without the
            // current culture.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                // The dialect key is put on both sides of the comparison so that a failure shows
                // which dialect wrote the number wrongly.
                foreach (KeyValuePair<string, ISQLDialect> d in Dialects.List)
                    Assert.Equal(d.Key + " 1.5", d.Key + " " + d.Value.FormatForSQL(1.5));
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = saved;
            }
            // A lone double quote is returned unchanged under PostgreSQL rather than being taken
            // as an empty quoted name.
            Assert.Equal("\"", ObjectNames.Normalize("\"", Dialects.List[Constants.PostgreSQL]));
        }

        [Fact]
        public void InsertedColumnJoinsItsTableAndFollowsRenames()
        {
            SQLTable parcel = Table(Constants.Sqlite, string.Empty, "parcel");
            SQLColumn id = new SQLColumn("id", typeof(int), "INTEGER");
            // Insert sets the column's Table just as adding it would.
            parcel.Columns.Insert(0, id);
            Assert.Same(parcel, id.Table);

            id.Name = "ident";
            Assert.Same(id, parcel.Columns["ident"]);
            // The collection's key follows each rename, and the lookup ignores case, so "IDENT" is
            // still found as "ident".
            id.Name = "IDENT";
            Assert.Same(id, parcel.Columns["ident"]);

            // Removing the column clears its Table, and a rename after that no longer changes the
            // collection's keys.
            parcel.Columns.RemoveAt(0);
            Assert.Null(id.Table);
            id.Name = "gone";
            Assert.False(parcel.Columns.ContainsKey("gone"));
        }

        [Fact]
        public void QueryTableReferencesWithoutAliasOrWithPostgreSqlAlias()
        {
            SQLTable parcel = Table(Constants.PostgreSQL, "public", "parcel");
            parcel.Columns.Add(new SQLColumn("id", typeof(int), "integer"));

            SQLQueryTable aliased = new SQLQueryTable(parcel, "p");
            // With alias p, column references use the alias as prefix. Index -1 means all columns,
            // which SimpleColumnReference writes as a bare "*".
            Assert.Equal("p.id", aliased.ColumnReference(0));
            Assert.Equal("*", aliased.SimpleColumnReference(-1));

            // Without an alias, the table's own text is used both as the alias reference and as
            // the prefix of ".*".
            SQLQueryTable plain = new SQLQueryTable(parcel, null);
            Assert.Equal(parcel.ToString(), plain.AliasReference());
            Assert.Equal(parcel.ToString() + ".*", plain.ColumnReference(-1));
            Assert.Equal(parcel.ToString(), plain.ToString());

            // Built from a bare name, the query table has no SQLTable and uses the name as it
            // stands. Once UnknownTableReference is set, Reference() supplies the prefix.
            SQLQueryTable unknown = new SQLQueryTable("lost", string.Empty);
            Assert.Equal("lost.*", unknown.ColumnReference(-1));
            Assert.Equal("lost", unknown.AliasReference());
            unknown.UnknownTableReference = new TableReference("public", "lost");
            Assert.Equal(unknown.Reference() + ".*", unknown.ColumnReference(-1));
        }

        [Fact]
        public void RelationsStayListedByEveryTableTheyStillLink()
        {
            SQLTable a = new SQLTable("a"), b = new SQLTable("b");
            // A relation is listed by each table it links. After LeftTable moves to b, a still
            // holds the right end and keeps it. After RightTable moves as well, a drops it, and b
            // lists it only once although it now holds both ends.
            SQLRelation r = new SQLRelation(a, a, "a.x = a.y");
            r.LeftTable = b;
            Assert.Contains(r, a.Relations);
            r.RightTable = b;
            Assert.DoesNotContain(r, a.Relations);
            Assert.Equal(1, b.Relations.Count(x => x == r));

            SQLQueryTable qa = new SQLQueryTable(a, "qa"), qb = new SQLQueryTable(b, "qb");
            // Query relations follow the same rule, with the right end moved first this time.
            SQLQueryRelation q = new SQLQueryRelation(qa, qa, "qa.x = qa.y");
            q.RightTable = qb;
            Assert.Contains(q, qa.Relations);
            q.LeftTable = qb;
            Assert.DoesNotContain(q, qa.Relations);
            Assert.Equal(1, qb.Relations.Count(x => x == q));
        }

        [Fact]
        public void ColumnTypeSurvivesXmlAndAMissingTypeStillWrites()
        {
            SQLColumn doc = new SQLColumn("doc", typeof(XmlDocument), "xml");
            // back starts with an empty name and a null type, and ReadXML fills it from the saved
            // element.
            SQLColumn back = new SQLColumn(string.Empty, null, string.Empty);
            back.ReadXML(SaveAndLoad(doc.WriteXML));
            Assert.Equal(typeof(XmlDocument), back.Type);

            // A column with a null type can still be written. Reading it into back sets DBTypeName
            // to "blob" and Type to null, replacing the XmlDocument type read before.
            SQLColumn untyped = new SQLColumn("n", null, "blob");
            back.ReadXML(SaveAndLoad(untyped.WriteXML));
            Assert.Equal("blob", back.DBTypeName);
            Assert.Null(back.Type);
        }
    }
}
