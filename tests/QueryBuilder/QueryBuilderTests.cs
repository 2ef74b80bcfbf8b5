/*
 * Tests the query builder against a SQLite file that each test instance creates with two small
 * tables, parcel and owner, and registers in the builder's source tree. The helpers drive the
 * builder as a user would: they walk the control tree, pick a table node and click its menu item,
 * then edit the design grid's GridView. QbRun catches the browse window that ExecuteQuery opens
 * and returns the rows it shows. Each test builds a design, either by these clicks or by setting
 * qb.SQL, then checks the generated SQL text, the grid rows or the executed result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireLix.SQL.Engine;
using BrireLix.SQL.QueryBuilderControls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace BrireLix.Tests.QueryBuilder
{
    /// <summary>
    /// The query builder over a SQLite file made here: its tables in the source tree, tables and columns put on
    /// the design surface and grid, the SELECT text written from the design, and the query run. Windows are
    /// shown, so these run in one collection with the other window tests.
    /// </summary>
    [Collection("ControlsWindows")]
    public partial class QueryBuilderTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance gives every test its own database file, so rows inserted by one
        /// test never reach another.
        /// </summary>
        private readonly string file = Path.Combine(Path.GetTempPath(), "brirelix-qb-" + Guid.NewGuid().ToString("N") + ".db");
        private readonly string cs;
        private readonly Form form = new Form();
        private readonly BrireLix.SQL.QueryBuilderControls.QueryBuilder qb = new BrireLix.SQL.QueryBuilderControls.QueryBuilder { Dock = DockStyle.Fill };

        public QueryBuilderTests()
        {
            cs = "Data Source=" + file;
            IDBDataQuery q = ValueQueries.List[Constants.Sqlite];
            q.ExecuteNonQuery(cs, "CREATE TABLE parcel (id INTEGER PRIMARY KEY, name TEXT, area REAL)");
            q.ExecuteNonQuery(cs, "CREATE TABLE owner (pid INTEGER, owner TEXT)");
            // The ids are assigned 1, 2 and 3 in this order (north, south, east), and the owner
            // rows below use these values as pid: Ann goes with north, Bob with south and Cy with
            // east.
            q.ExecuteNonQuery(cs, "INSERT INTO parcel (name, area) VALUES ('north', 12.5), ('south', 7.25), ('east', 3.0)");
            q.ExecuteNonQuery(cs, "INSERT INTO owner VALUES (1, 'Ann'), (2, 'Bob'), (3, 'Cy')");
            form.Size = new System.Drawing.Size(900, 700);
            form.Controls.Add(qb);
            form.Show();
            SQLSource src = DBLoader.List[Constants.Sqlite].Load(cs, "test", string.Empty);
            // SQLite has one database; unnamed, its tables are referenced by their own names (a named database's
            // references carry SQLTable.ToString's hidden separator, see README).
            src.Databases[0].Name = string.Empty;
            // The source is registered only after the form is shown and the database name is
            // cleared, so the tree nodes hold the unnamed table references.
            qb.SourceTree.AddSource(src);
        }

        public void Dispose()
        {
            form.Dispose();
            // The form is disposed before the database file is deleted.
            File.Delete(file);
        }

        /// <summary>
        /// Walks the tree depth first and yields each matching control before its own descendants.
        /// The root c itself is never yielded.
        /// </summary>
        private static IEnumerable<T> QbDescendants<T>(Control c)
        {
            foreach (Control child in c.Controls)
            {
                if (child is T t)
                    yield return t;
                foreach (T d in QbDescendants<T>(child))
                    yield return d;
            }
        }

        /// <summary>
        /// Collects every node of the source tree with an explicit stack, because tables can sit at
        /// any depth under source and database nodes.
        /// </summary>
        private TreeNode QbTableNode(string name)
        {
            var tree = QbDescendants<TreeView>(qb.SourceTree).Single();
            var all = new List<TreeNode>();
            var stack = new Stack<TreeNode>(tree.Nodes.Cast<TreeNode>());
            while (stack.Count > 0)
            {
                TreeNode n = stack.Pop();
                all.Add(n);
                foreach (TreeNode c in n.Nodes)
                    stack.Push(c);
            }
            // Returns null when no node holds a table of that name, and throws when two do.
            return all.SingleOrDefault(n => n.Tag is SQLTable t && t.Name == name);
        }

        /// <summary>Picks the table in the source tree and clicks "Add to Query" in its menu.</summary>
        private Table QbAddToQuery(string name)
        {
            QbDescendants<TreeView>(qb.SourceTree).Single().SelectedNode = QbTableNode(name);
            qb.SourceTree.TableMenu.Items.Cast<ToolStripItem>().Single(i => i.Text == "Add to Query").PerformClick();
            // Single throws unless the surface holds exactly one table control with this name.
            return qb.DesignSurface.Controls.OfType<Table>().Single(t => t.SQLTable.Table.Name == name);
        }

        private GridView QbGridView()
        {
            return (GridView)QbDescendants<GridControl>(QbDescendants<QueryDesignGrid>(qb).Single()).Single().MainView;
        }

        /// <summary>Runs the query through ExecuteQuery and returns the rows its browse window showed.</summary>
        private DataTable QbRun()
        {
            // Stays null when no browse window ever opened, which lets callers assert on it.
            DataTable shown = null;
            EventHandler idle = null;
            idle = (s, e) =>
            {
                var browse = Application.OpenForms.OfType<frmBrowseData>().FirstOrDefault();
                if (browse == null)
                    return;
                // Unhooks itself at once, so the captured Data is the one from the first browse
                // window found.
                Application.Idle -= idle;
                shown = browse.Data;
                browse.Close();
            };
            // The handler is hooked before the call so it can catch a browse window opened during
            // ExecuteQuery. The removal after the call covers the case where it never fired.
            Application.Idle += idle;
            qb.ExecuteQuery(null, 100);
            Application.Idle -= idle;
            return shown;
        }

        [Fact]
        public void DesignsJoinFilterAndOrderThenRunsTheSelect()
        {
            Assert.NotNull(QbTableNode("parcel"));
            Assert.NotNull(QbTableNode("owner"));

            Table parcel = QbAddToQuery("parcel");
            Table owner = QbAddToQuery("owner");
            parcel.SetChecked("parcel.name", true);
            parcel.SetChecked("parcel.area", true);
            owner.SetChecked("owner.owner", true);
            // Column index 0 of each table gives the join parcel.id = owner.pid.
            parcel.AddRelation(owner, 0, 0);

            GridView view = QbGridView();
            // One grid row for each checked column: name, area, owner.
            Assert.Equal(3, view.RowCount);
            view.SetRowCellValue(1, "Or0", "> 5");
            view.SetRowCellValue(0, "Sort", OrderTypeCode.Descending);

            Assert.Equal("SELECT\r\nparcel.name, parcel.area, owner.owner\r\nFROM parcel AS parcel JOIN owner AS owner ON parcel.id = owner.pid" +
                "\r\nWHERE (parcel.area > 5)\r\nORDER BY parcel.name DESC", qb.SQL);

            DataTable rows = QbRun();
            Assert.NotNull(rows);
            // The filter area > 5 keeps north (12.5) and south (7.25) and drops east (3.0). The
            // descending name order puts south first, and the join pairs south with Bob (id 2) and
            // north with Ann (id 1).
            Assert.Equal(new[] { "south|Bob", "north|Ann" },
                rows.Rows.Cast<DataRow>().Select(r => r["name"] + "|" + r["owner"]));
        }

        [Fact]
        public void FilterThatMatchesNothingShowsAnEmptySelection()
        {
            Table parcel = QbAddToQuery("parcel");
            parcel.SetChecked("parcel.name", true);
            QbGridView().SetRowCellValue(0, "Or0", "= 'west'");

            DataTable rows = QbRun();
            Assert.NotNull(rows);
            Assert.Equal(0, rows.Rows.Count);
            // The result still carries its column even when it has no rows.
            Assert.Equal("name", rows.Columns[0].ColumnName);
        }

        [Fact]
        public void ClosingATableDropsItsColumnsAndJoin()
        {
            Table parcel = QbAddToQuery("parcel");
            Table owner = QbAddToQuery("owner");
            parcel.SetChecked("parcel.name", true);
            owner.SetChecked("owner.owner", true);
            parcel.AddRelation(owner, 0, 0);

            // The close button sits inside the table's caption label.
            owner.Controls.OfType<Label>().Single().Controls.OfType<Button>().Single().PerformClick();

            Assert.Empty(qb.DesignSurface.Controls.OfType<Table>().Where(t => t == owner));
            Assert.Equal(new[] { "parcel.name" }, QbDescendants<QueryDesignGrid>(qb).Single().Items.Select(r => r.Expression));
            Assert.Equal("SELECT\r\nparcel.name\r\nFROM parcel AS parcel", qb.SQL);
            // With no ORDER BY this index relies on SQLite returning rows in insertion order:
            // north, south, east.
            Assert.Equal("south", QbRun().Rows[1]["name"]);
        }

        [Fact]
        public void SqlTextIsParsedBackIntoTheDesign()
        {
            qb.SQL = "select parcel.name from parcel where parcel.area > 5 order by parcel.name desc";

            Table parcel = qb.DesignSurface.Controls.OfType<Table>().Single();
            Assert.Equal("parcel", parcel.SQLTable.Table.Name);
            GridView view = QbGridView();
            // The parsed design has one grid row for the selected name, which carries the sort,
            // and one for area, which carries only the WHERE condition.
            Assert.Equal(2, view.RowCount);
            var rows = QbDescendants<QueryDesignGrid>(qb).Single().Items;
            Assert.Equal(OrderTypeCode.Descending, rows[0].Sort);
            Assert.Equal("parcel.area", rows[1].Expression);
            // The parsed condition is stored as the operator and value with no space between them.
            Assert.Equal(">5", rows[1].Or0);
        }

        [Fact]
        public void WhereWithMoreOrBranchesThanGridColumnsIsWrittenBack()
        {
            // Eighteen OR branches (area = 0 to 17). The check is that the last two still appear
            // in the text written back.
            qb.SQL = "select parcel.name from parcel where " + string.Join(" or ", Enumerable.Range(0, 18).Select(i => "parcel.area = " + i));
            Assert.EndsWith("(parcel.area =16) OR (parcel.area =17)", QbDescendants<QueryDesignGrid>(qb).Single().GenerateWhere());
        }
    
        [Fact]
        public void UnionIsRefusedAndBlankTextEmptiesTheSurface()
        {
            QbAddToQuery("parcel");
            // The builder refuses a UNION with an exception. A whitespace-only text then clears
            // the table that QbAddToQuery placed.
            Assert.Throws<SQLEngineException>(() => qb.SQL = "select name from parcel union select owner from owner");
            qb.SQL = "  ";
            Assert.Empty(qb.DesignSurface.Tables);
        }

        [Fact]
        public void SavedQueryReloadsItsSourceAndText()
        {
            qb.SQL = "select parcel.name from parcel order by parcel.name";
            var doc = new System.Xml.XmlDocument();
            using (System.Xml.XmlWriter xw = doc.CreateNavigator().AppendChild())
                qb.WriteXML(xw);

            // The second builder is never put on a form. ReadXML alone restores its source and its
            // SQL.
            var other = new BrireLix.SQL.QueryBuilderControls.QueryBuilder();
            other.ReadXML(doc.DocumentElement);
            Assert.Equal(1, other.SourceTree.SourceCount);
            Assert.Equal(qb.SQL, other.SQL);
            Assert.Equal("parcel", other.DesignSurface.Tables.Single().Table.Name);
        }
    }
}
