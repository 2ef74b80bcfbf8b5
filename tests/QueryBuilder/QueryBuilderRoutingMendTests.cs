using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireLix.SQL.Engine;
using BrireLix.SQL.QueryBuilderControls;
using BrireLix.Spatial.Indexing;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.RoutingDB.QVRW;
using Xunit;

namespace BrireLix.Tests.QueryBuilder
{
    /// <summary>
    /// The query builder over a SQLite file made here: a HAVING on a listed aggregate and a saved filter tree read back
    /// and turned into SQL; then the routing node index's box search and a cluster's pool after its key is edited.
    /// </summary>
    [Collection("ControlsWindows")]
    public class QueryBuilderRoutingMendTests : IDisposable
    {
        private readonly string file = Path.Combine(Path.GetTempPath(), "brirelix-qbm-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly string cs;
        private readonly Form form = new Form();
        private readonly BrireLix.SQL.QueryBuilderControls.QueryBuilder qb = new BrireLix.SQL.QueryBuilderControls.QueryBuilder { Dock = DockStyle.Fill };

        public QueryBuilderRoutingMendTests()
        {
            cs = "Data Source=" + file;
            IDBDataQuery q = ValueQueries.List[Constants.Sqlite];
            q.ExecuteNonQuery(cs, "CREATE TABLE parcel (id INTEGER PRIMARY KEY, name TEXT, area REAL)");
            q.ExecuteNonQuery(cs, "INSERT INTO parcel (name, area) VALUES ('north', 12.5), ('south', 7.25), ('east', 3.0)");
            form.Size = new System.Drawing.Size(900, 700);
            form.Controls.Add(qb);
            form.Show();
            SQLSource src = DBLoader.List[Constants.Sqlite].Load(cs, "test", string.Empty);
            src.Databases[0].Name = string.Empty;
            qb.SourceTree.AddSource(src);
        }

        public void Dispose()
        {
            form.Dispose();
            File.Delete(file);
        }

        private static IEnumerable<T> Descendants<T>(Control c)
        {
            foreach (Control child in c.Controls)
            {
                if (child is T t)
                    yield return t;
                foreach (T d in Descendants<T>(child))
                    yield return d;
            }
        }

        [Fact]
        public void HavingOnTheListedAggregateKeepsOneRowAndLoadsClean()
        {
            qb.SQL = "select parcel.name, sum(parcel.area) from parcel group by parcel.name having sum(parcel.area) > 5";

            var rows = Descendants<QueryDesignGrid>(qb).Single().Items;
            Assert.Equal(new[] { "parcel.name", "parcel.area" }, rows.Select(r => r.Expression));
            Assert.Equal(">5", rows[1].Or0);
            Assert.False(qb.Dirty);
        }

        [Fact]
        public void SavedFilterTreeReadsBackAndGivesRunnableSql()
        {
            qb.SQL = "select parcel.name, parcel.area from parcel";
            SQLTable table = qb.Filter.Tables.Single().Table;
            string at = " tablename='parcel' schemaname='" + table.Schema.Name + "' databasename='" + table.Schema.Database.Name + "'";
            // The first leaf has no logicalcontrol attribute; the group's only leaf is switched off.
            string xml = "<filter leaf='false'>" +
                "<filter leaf='true' op='IsNotNull' filtername='parcel.area' columnname='area'" + at + "/>" +
                "<filter leaf='true' logicalcontrol='Or' op='IsNull' filtername='parcel.name' columnname='name'" + at + "/>" +
                "<filter leaf='false'><filter leaf='true' enabled='False' op='IsNull' filtername='parcel.id' columnname='id'" + at + "/></filter>" +
                "</filter>";
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(xml);
            qb.Filter.ReadXML(doc.DocumentElement);

            // The user picks "and not" in the second condition's operator box.
            Filter second = qb.Filter.Children[1];
            ComboBox op = Descendants<ComboBox>(second).Single(c => !(c.Parent is FilterComparisonValue));
            op.SelectedItem = "and not";

            string clause = qb.Filter.GetSQLClause();
            Assert.Equal("(parcel.area Is Not Null AND  not parcel.name Is Null)", clause);
            var data = ValueQueries.List[Constants.Sqlite].Execute(cs, "select name from parcel as parcel where " + clause, 100);
            Assert.Equal(3, data.Rows.Count);
        }

        [Fact]
        public void NodeIndexBoxSearchReturnsTheNodesInsideTheBox()
        {
            var r = new Router { MapIds = true };
            r.Add("A", 0, 0); r.Add("B", 100, 0); r.Add("C", 200, 0); r.Add("D", 300, 0); r.Add("E", 100, 100);
            r.ReIndexNodes();

            var found = r.Indexer.Within(new Boundary { Left = 150, Bottom = -10, Right = 250, Top = 10 }).ToList();
            Assert.Equal(new[] { 200f }, found.Select(n => n.X));
        }

        [Fact]
        public void EditedClusterKeyFindsItsPool()
        {
            var set = new ClusterSet { ColumnCount = 1 };
            var cluster = new Cluster { Key = "north", Pool = "trucks" };
            set.Add(cluster);
            Assert.Equal("trucks", set.Pool("north"));

            cluster.Key = "south";
            Assert.Equal("trucks", set.Pool("south"));
            Assert.Equal(string.Empty, set.Pool("north"));
        }
    }
}
