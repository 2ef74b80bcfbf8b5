using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.SQL.Engine;
using BrireLix.SQL.QueryBuilderControls;
using Xunit;

namespace BrireLix.Tests.QueryBuilder
{
    /// <summary>
    /// The query builder of QueryBuilderTests.cs: a HAVING on a listed aggregate and a saved filter tree read back
    /// and turned into SQL.
    /// </summary>
    public partial class QueryBuilderTests
    {
        [Fact]
        public void HavingOnTheListedAggregateKeepsOneRowAndLoadsClean()
        {
            qb.SQL = "select parcel.name, sum(parcel.area) from parcel group by parcel.name having sum(parcel.area) > 5";

            var rows = QbDescendants<QueryDesignGrid>(qb).Single().Items;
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
            ComboBox op = QbDescendants<ComboBox>(second).Single(c => !(c.Parent is FilterComparisonValue));
            op.SelectedItem = "and not";

            string clause = qb.Filter.GetSQLClause();
            Assert.Equal("(parcel.area Is Not Null AND  not parcel.name Is Null)", clause);
            var data = ValueQueries.List[Constants.Sqlite].Execute(cs, "select name from parcel as parcel where " + clause, 100);
            Assert.Equal(3, data.Rows.Count);
        }
    }
}
