/*
 * Tests the SQL engine's parser, evaluator, binary and XML serialisers, dialects, schema loaders
 * and query designer. Parse builds a Statement, sets the dialect only when one is given, parses it
 * and casts the root to SelectNode. Write and SaveAndLoad produce the binary and XML forms for
 * round trips, and SourceTree builds an in-memory SQLite-dialect source with parcel and owner
 * tables. The SQLite test works on a temporary file deleted in finally. The PostgreSQL test reads
 * its connection string from BRIRELIX_PG and fails when that variable is unset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using BrireLix.SQL.Engine;
using Xunit;

namespace BrireLix.Tests.SqlEngine
{
    // 041 holds an internal TableReference in the global namespace, which the test assembly sees.
    using TableReference = BrireLix.SQL.Engine.TableReference;

    public partial class SqlEngineTests
    {
        /// <summary>
        /// A null dialect leaves the Statement's own default. The cast throws when the root is not
        /// a select, so statements with a union are parsed directly instead.
        /// </summary>
        static SelectNode Parse(string sql, ISQLDialect dialect = null)
        {
            Statement st = new Statement(sql);
            if (dialect != null)
                st.Dialect = dialect;
            st.ParseStatement();
            return (SelectNode)st.ParseNode;
        }

        [Fact]
        public void ParsesSelectIntoTreeAndBackToSql()
        {
            // One statement covers joins, an aggregate, CASE, BETWEEN, IN, GROUP BY, HAVING, ORDER
            // BY and UNION. The Union root holds the first select at index 0 and the second at
            // index 1.
            Statement st = new Statement(
                "select a.id, count(b.x) as n, case when a.v > 1 then 'big' else 'small' end as sz from a " +
                "inner join b on a.id = b.aid left outer join c on c.id = b.cid " +
                "where a.v between 1 and 5 and a.k in (1, 2, 3) group by a.id having count(b.x) > 1 order by a.id desc " +
                "union select d.id, sum(d.x), max(d.y) from d");
            st.ParseStatement();

            ParseNode root = st.ParseNode;
            Assert.Equal(ParseNode.ParseNodeID.Union, root.ID);
            SelectNode sel = (SelectNode)root[0];
            Assert.Equal(ParseNode.ParseNodeID.Select, root[1].ID);
            // The column value IDs in order: a.id is a Reference, count(b.x) an Aggregate and the
            // CASE expression a Case.
            Assert.Equal("Reference,Aggregate,Case", string.Join(",", sel.Columns.Select(c => c.Value.ID)));
            Assert.Equal("n", sel.Columns[1].Alias);
            Assert.True(sel.Columns[1].Value.IsAggregated());
            // Two joins nest to the left: the outer Join's first child is the inner join of a and
            // b.
            Assert.Equal(ParseNode.ParseNodeID.Join, sel.Tables.ID);
            Assert.Equal(ParseNode.ParseNodeID.Join, sel.Tables[0].ID);
            // The WHERE root is the AND. Its first child is the three-operand BETWEEN, and its
            // second child's right operand is the IN list.
            Assert.Equal(ParseNode.ParseNodeID.TernaryOp, sel.WhereClause[0].ID);
            Assert.Equal(ParseNode.ParseNodeID.InList, sel.WhereClause[1][1].ID);

            string from = sel.Tables.ToString(), where = sel.WhereClause.ToString(), having = sel.Having.ToString();
            string column = sel.Columns[2].Value.ToString(), group = sel.GroupBy[0].ToString(), order = sel.OrderBy[0].ToString();
            Assert.Equal("a INNER JOIN b ON a.id = b.aid LEFT OUTER JOIN c ON c.id = b.cid", from);
            // BETWEEN and AND inside it are written upper case, while the connecting And and In
            // are mixed case. The expected text must match exactly.
            Assert.Equal("a.v BETWEEN 1 AND 5 And a.k In (1,2,3)", where);
            Assert.Equal("COUNT(b.x) > 1", having);
            Assert.Equal("a.id DESC", order);

            // The SQL written from the tree parses back to the same tree.
            SelectNode again = Parse("select " + column + " from " + from + " where " + where +
                " group by " + group + " having " + having + " order by " + order);
            Assert.Equal(column, again.Columns[0].Value.ToString());
            Assert.Equal(from, again.Tables.ToString());
            Assert.Equal(where, again.WhereClause.ToString());
            Assert.Equal(having, again.Having.ToString());
            // The written "DESC" parses back as OrderTypeCode.Descending.
            Assert.Equal(OrderTypeCode.Descending, again.OrderBy[0].OrderType);
        }

        [Fact]
        public void TableAliasesAreWrittenBack()
        {
            // A bracketed name with a space and bare aliases come back as written, while LEFT JOIN
            // is written as LEFT OUTER JOIN.
            SelectNode sel = Parse("select p.name from parcel p left join [plot owner] o on o.parcel_id = p.id");
            Assert.Equal("parcel p LEFT OUTER JOIN [plot owner] o ON o.parcel_id = p.id", sel.Tables.ToString());
        }

        [Fact]
        public void MalformedStatementRaisesStatementParseException()
        {
            // The exception keeps the whole statement text in FormulaText.
            StatementParseException e = Assert.Throws<StatementParseException>(() => Parse("select a from t where"));
            Assert.Equal("select a from t where", e.FormulaText);
            // A join with no ON and a token after the order direction are both rejected.
            Assert.Throws<StatementParseException>(() => Parse("select a from t inner join u"));
            Assert.Throws<StatementParseException>(() => Parse("select a from t order by a desc extra"));
        }

        [Fact]
        public void EvaluatesExpressionTree()
        {
            ParseNode where = Parse("select a from t where 2 < 3").WhereClause;
            Assert.Equal(true, where.Evaluate());
            Assert.Equal(false, Parse("select a from t where 'b' < 'A'").WhereClause.Evaluate());
            // Both >= and <= include equality, so 3 >= 3 is true and 4 <= 3 is false.
            Assert.Equal(true, Parse("select a from t where 3 >= 3").WhereClause.Evaluate());
            Assert.Equal(false, Parse("select a from t where 4 <= 3").WhereClause.Evaluate());
        }

        [Fact]
        public void BinarySerialisationRoundTrip()
        {
            // OR binds looser than AND, and the brackets group the AND, so the root is Or with the
            // And on its left.
            ParseNode tree = Parse("select a from t where (a.x > 1 and a.y <= 2) or a.z <> 3").WhereClause;
            byte[] first = Write(tree);
            ParseNode back = ParseNode.FromBinary(new BinaryReader(new MemoryStream(first)));

            Assert.IsType<BinaryOpNode>(back);
            Assert.Equal(OperatorCode.Or, ((BinaryOpNode)back).Operator);
            Assert.Equal(OperatorCode.And, ((BinaryOpNode)back[0]).Operator);
            Assert.Equal(OperatorCode.LessThanOrEquals, ((BinaryOpNode)back[0][1]).Operator);
            Assert.Equal(ParseNode.ParseNodeID.Reference, back[1][0].ID);
            // Writing the read-back tree gives the same bytes, so reading loses nothing that
            // writing stores.
            Assert.Equal(first, Write(back));
        }

        [Fact]
        public void ColumnReferenceKeepsItsNameThroughBinarySerialisation()
        {
            ParseNode where = Parse("select a from t where s.t.x > 1").WhereClause;
            // Only the left operand, a three-part column reference, is written and read back, and
            // its dotted text must survive.
            ParseNode back = ParseNode.FromBinary(new BinaryReader(new MemoryStream(Write(where[0]))));
            Assert.Equal("s.t.x", back.ToString());
        }

        /// <summary>
        /// Returns a node's binary form, so that two such arrays can be compared byte for byte.
        /// </summary>
        static byte[] Write(ParseNode n)
        {
            MemoryStream ms = new MemoryStream();
            n.Write(new BinaryWriter(ms));
            return ms.ToArray();
        }

        [Fact]
        public void SqliteSchemaDiscoveryAndTableData()
        {
            // A unique file name in the temp folder keeps runs apart, and the finally block
            // removes the file even when an assert fails.
            string file = Path.Combine(Path.GetTempPath(), "brirelix-sqlengine-" + Guid.NewGuid().ToString("N") + ".db");
            string cs = "Data Source=" + file;
            try
            {
                IDBDataQuery q = ValueQueries.List[Constants.Sqlite];
                // id is INTEGER PRIMARY KEY, so SQLite numbers the two rows 1 and 2, and "order by
                // id" relies on that order.
                q.ExecuteNonQuery(cs, "CREATE TABLE parcel (id INTEGER PRIMARY KEY, name TEXT, area REAL)");
                q.ExecuteNonQuery(cs, "INSERT INTO parcel (name, area) VALUES ('north', 12.5), ('south', 7.25)");

                // The schema is discovered from the file, with an empty restriction argument.
                SQLSource src = DBLoader.List[Constants.Sqlite].Load(cs, "test", string.Empty);
                SQLTable table = src.Locate(new TableReference("parcel"));
                Assert.NotNull(table);
                // The columns come back in the order the CREATE TABLE declared them.
                Assert.Equal(new[] { "id", "name", "area" }, table.Columns.Cast<SQLColumn>().Select(c => c.Name));
                Assert.IsType(q.GetType(), src.ValueQuery);

                // SQLTable.ToString hides its separator (see README), so the rows are read through
                // Execute with the discovered names rather than through GetTableData.
                DataTable data = src.ValueQuery.Execute(cs, "select * from " + ObjectNames.Normalize(table.Name, src.Dialect) + " order by id", 10);
                Assert.Equal(2, data.Rows.Count);
                Assert.Equal("south", data.Rows[1]["name"]);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void PostgreSqlSchemaDiscoveryAndTableData()
        {
            string cs = Environment.GetEnvironmentVariable("BRIRELIX_PG");
            // The test fails rather than being skipped when the variable is empty or unset.
            Assert.False(string.IsNullOrEmpty(cs), "BRIRELIX_PG must hold an Npgsql connection string to the PostgreSQL on 127.0.0.1 (see README).");
            IDBDataQuery q = ValueQueries.List[Constants.PostgreSQL];
            // The table is dropped first, so one left behind by a run that stopped early does not
            // make the CREATE fail.
            q.ExecuteNonQuery(cs, "DROP TABLE IF EXISTS sqlengine_parcel; CREATE TABLE sqlengine_parcel (id integer, name text); " +
                "INSERT INTO sqlengine_parcel VALUES (1, 'north'), (2, 'south')");
            try
            {
                SQLSource src = DBLoader.List[Constants.PostgreSQL].Load(cs, "test", string.Empty);
                Assert.IsType<PostgreSQLDialect>(src.Dialect);
                SQLTable table = src.Locate(new TableReference("public", "sqlengine_parcel"));
                Assert.NotNull(table);
                // The names are sorted because the order in which the server reports columns is
                // not checked here.
                Assert.Equal(new[] { "id", "name" }, table.Columns.Cast<SQLColumn>().Select(c => c.Name).OrderBy(n => n));
                Assert.Equal("text", table.Columns["name"].DBTypeName);

                ISQLDialect d = src.Dialect;
                // The schema and table names are quoted separately and joined with a dot.
                DataTable data = src.ValueQuery.Execute(cs, "select * from " + ObjectNames.Normalize(table.Schema.Name, d) + "." +
                    ObjectNames.Normalize(table.Name, d) + " order by id", 10);
                Assert.Equal(2, data.Rows.Count);
                Assert.Equal("north", data.Rows[0]["name"]);
            }
            finally
            {
                // The table is dropped whatever the asserts did, because setup already succeeded
                // before the try.
                q.ExecuteNonQuery(cs, "DROP TABLE sqlengine_parcel");
            }
        }

        [Fact]
        public void DialectQuotesNamesAndLiterals()
        {
            ISQLDialect pg = Dialects.List[Constants.PostgreSQL];
            // Under PostgreSQL, a name with a space gets double quotes and a quoted plain name
            // loses them. A single quote in a literal is doubled, DBNull becomes NULL and a
            // DateTime is written to whole seconds. SQL Server uses square brackets instead.
            Assert.Equal("\"parcel owner\"", ObjectNames.Normalize("parcel owner", pg));
            Assert.Equal("parcel_owner", ObjectNames.Normalize("\"parcel_owner\"", pg));
            Assert.Equal("'O''Hara'", pg.FormatForSQL("O'Hara"));
            Assert.Equal("NULL", pg.FormatForSQL(DBNull.Value));
            Assert.Equal("'2024-03-05 15:04:05'", pg.FormatForSQL(new DateTime(2024, 3, 5, 15, 4, 5)));
            Assert.Equal("[parcel owner]", ObjectNames.Normalize("parcel owner", Dialects.List[Constants.SqlServer]));
        }

        /// <summary>
        /// parcel holds id and name, and owner holds only pid. The schema name is empty, and the
        /// dialect is SQLite.
        /// </summary>
        static SQLSource SourceTree()
        {
            SQLSource src = new SQLSource("survey", "test source");
            src.SqlDialectName = Constants.Sqlite;
            SQLDatabase db = new SQLDatabase("MAIN");
            src.Databases.Add(db);
            SQLSchema schema = new SQLSchema(string.Empty);
            db.Schemas.Add(schema);
            SQLTable parcel = new SQLTable("parcel"), owner = new SQLTable("owner");
            schema.Tables.Add(parcel);
            schema.Tables.Add(owner);
            parcel.Columns.Add(new SQLColumn("id", typeof(int), "INTEGER"));
            parcel.Columns.Add(new SQLColumn("name", typeof(string), "TEXT"));
            owner.Columns.Add(new SQLColumn("pid", typeof(int), "INTEGER"));
            return src;
        }

        [Fact]
        public void QueryDesignerFromClauseWithOuterJoin()
        {
            SQLSource src = SourceTree();
            SelectNode sel = Parse("select p.name from parcel p left outer join owner o on p.id = o.pid");
            // GetTables matches parcel p and owner o against the source, and the join's relation
            // is stored on the first table.
            IList<SQLQueryTable> tables = sel.GetTables(src);
            Assert.Equal(new[] { "parcel", "owner" }, tables.Select(t => t.Table.Name));
            SQLQueryRelation rel = tables[0].Relations.Single();
            // AllLeft marks the LEFT OUTER side: every row of parcel is kept, but not every row of
            // owner.
            Assert.True(rel.AllLeft);
            Assert.False(rel.AllRight);
            Assert.Equal(0, rel.LeftColumnIndex);

            // The generated clause puts AS before each alias and takes each table's text from
            // Reference().
            Assert.Equal(tables[0].Reference() + " AS p LEFT OUTER JOIN " + tables[1].Reference() + " AS o ON p.id = o.pid",
                SQLQueryTable.GenerateFromClause(tables, src.Dialect));
        }

        [Fact]
        public void QueryDesignerKeepsTheJoinSidesWhenTheOnExpressionNamesThemReversed()
        {
            SQLSource src = SourceTree();
            IList<SQLQueryTable> tables = Parse("select p.name from parcel p left outer join owner o on o.pid = p.id").GetTables(src);
            // The ON text keeps its written order, o.pid = p.id, while parcel stays the left table
            // of the LEFT OUTER JOIN.
            Assert.Equal(tables[0].Reference() + " AS p LEFT OUTER JOIN " + tables[1].Reference() + " AS o ON o.pid = p.id",
                SQLQueryTable.GenerateFromClause(tables, src.Dialect));
        }

        [Fact]
        public void QueryDesignerListsEachTableOnceForAJoinOnTwoConditions()
        {
            SQLSource src = SourceTree();
            // Two conditions on one join give parcel two relations, but owner is still listed only
            // once.
            IList<SQLQueryTable> tables = Parse("select p.name from parcel p inner join owner o on p.id = o.pid and p.name = o.pid").GetTables(src);
            Assert.Equal(new[] { "parcel", "owner" }, tables.Select(t => t.Table.Name));
            Assert.Equal(2, tables[0].Relations.Count);
        }

        [Fact]
        public void SourceTreeXmlSaveAndLoad()
        {
            SQLSource src = SourceTree();
            src.ConnectionString = "Data Source=survey.db";
            src.Restriction = "main";
            // back starts with an empty name and description, and ReadXML replaces them.
            SQLSource back = new SQLSource(string.Empty, string.Empty);
            back.ReadXML(SaveAndLoad(src.WriteXML));
            Assert.Equal("survey", back.Name);
            Assert.Equal("test source", back.Description);
            Assert.Equal("main", back.Restriction);
            Assert.Equal("Data Source=survey.db", back.ConnectionString);
            // The dialect comes back from the saved dialect name, so it has the same type.
            Assert.IsType(src.Dialect.GetType(), back.Dialect);

            // SQLSource and SQLTable name their child elements through hidden strings (see README),
            // so the database level is saved and loaded on its own.
            SQLDatabase db = new SQLDatabase(string.Empty);
            db.ReadXML(SaveAndLoad(src.Databases["MAIN"].WriteXML));
            // Adding the database to back sets db.Source, and the schema read from XML already
            // points back at db.
            back.Databases.Add(db);
            Assert.Equal("MAIN", db.Name);
            Assert.Same(back, db.Source);
            Assert.True(db.Schemas.Count == 1);
            Assert.Same(db, db.Schemas[0].Database);
        }

        /// <summary>
        /// Runs the writer callback into a string, then loads that string as a document and returns
        /// its root element. The using block disposes the writer, which flushes it, before the
        /// string is read; reading it earlier could give a cut-off document.
        /// </summary>
        static XmlNode SaveAndLoad(Action<XmlWriter> write)
        {
            StringBuilder sb = new StringBuilder();
            using (XmlWriter xw = XmlWriter.Create(sb))
                write(xw);
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(sb.ToString());
            return doc.DocumentElement;
        }
    }
}
