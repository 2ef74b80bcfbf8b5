using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using DevExpress.XtraBars;
using DevExpress.Spreadsheet;
using DevExpress.XtraSpreadsheet;
using RoutingDBControls;
using Xunit;

namespace BrireLix.Tests.RoutingControls
{
    /// <summary>
    /// The vehicle-routing (optimise) screen over a problem made here: its input workbook holds the
    /// points and vehicles tables, each cluster is solved on its own in the background, and the
    /// vehicles used go back to the workbook, which the problem keeps as .xlsx. The matrices are
    /// given here: calculating them from a network stops at the router's licence check.
    /// </summary>
    [Collection("RoutingShellWinForms")]
    public class RoutingQvrwTests
    {
        // the screen's table and column names are hidden strings: their markers
        static string RoutingQvrwName(int id) => "_" + unchecked((uint)id);

        static void RoutingQvrwSheet(Worksheet ws, DataTable table, int firstColumn, string name)
        {
            ws.Import(table, true, 0, firstColumn);
            ws.Tables.Add(ws.Range.FromLTRB(firstColumn, 0, firstColumn + table.Columns.Count - 1, table.Rows.Count), name, true);
        }

        [Fact]
        public void OptimiseScreenSolvesEachClusterOfItsSheetAndMarksTheUsedVehicles()
        {
            string points = RoutingQvrwName(-1931729299), vehicles = RoutingQvrwName(-1931730542), used = RoutingQvrwName(-1931729992);
            var p = RoutingControlsTests.RoutingControlsProblem();
            string[] clusters = { "D", "E", "E", "W", "W" };     // the depot, two customers east, two west
            for (int i = 0; i < clusters.Length; i++)
                p.PointTable.Rows[i]["Cluster"] = clusters[i];
            p.ClusterColumn = "Cluster";
            p.VehicleTable.Columns.Add(used, typeof(double));
            foreach (DataRow r in p.VehicleTable.Rows)
                r[used] = 0.0;

            using (var screen = new QvrwClusterControl())
            {
                screen.Problem = p;      // a problem with no saved workbook: the screen starts an empty one
                var ws = RoutingControlsTests.RoutingControlsField<SpreadsheetControl>(screen, "spreadsheet").Document.Worksheets[0];
                RoutingQvrwSheet(ws, p.PointTable, 0, points);
                RoutingQvrwSheet(ws, p.VehicleTable, 7, vehicles);
                var given = p.VehicleTable;
                screen.LoadInputSheet();
                Assert.NotSame(given, screen.Problem.VehicleTable);
                Assert.Equal(5, screen.Problem.PointTable.Rows.Count);

                typeof(QvrwClusterControl).GetMethod("SolveAll", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { null, null });
                Assert.True(screen.GetCancelVisibility());
                var until = DateTime.Now.AddSeconds(60);
                while (screen.GetCancelVisibility() && DateTime.Now < until)
                {
                    Application.DoEvents();
                    Thread.Sleep(20);
                }
                Assert.False(screen.GetCancelVisibility(), "the solve did not end: " + screen.GetStatusText());

                // each cluster solved on its own: its two customers, a truck each (a truck carries one); the
                // routes' depot ends count as the cluster's
                var results = screen.Problem.Results;
                var stops = results.Where(r => r.PointIndex != 0).ToList();
                Assert.Equal(4, stops.Count);
                Assert.All(stops, r => Assert.Equal(clusters[r.PointIndex], r.Cluster[0]));
                Assert.All(stops.GroupBy(r => r.Cluster[0]), g => Assert.Equal(2, g.Select(r => r.VehicleIndex).Distinct().Count()));
                Assert.DoesNotContain(results, r => r.Cluster[0] == "D");

                // the vehicles used are written to the vehicles table of the workbook, which the problem keeps as .xlsx
                screen.SaveInputSheetData();
                var saved = new Workbook();
                saved.LoadDocument(Convert.FromBase64String(screen.Problem.PropertyBag[RoutingQvrwName(-1931730843)]));
                var table = saved.Worksheets[0].Tables[vehicles];
                int column = Enumerable.Range(0, table.Columns.Count).Single(c => table.Columns[c].Name == used);
                Assert.All(Enumerable.Range(0, 2), v => Assert.True(table.DataRange[v, column].Value.NumericValue > 0));
            }
        }

        [Fact]
        public void AssigningTheHighlightedPointToANewClusterRelabelsOnlyItsResults()
        {
            var p = RoutingControlsTests.RoutingControlsProblem();
            string[] clusters = { "D", "", "E", "W", "W" };     // the first customer not yet in a cluster
            for (int i = 0; i < clusters.Length; i++)
                p.PointTable.Rows[i]["Cluster"] = clusters[i];
            p.ClusterColumn = "Cluster";

            using (var screen = new QvrwClusterControl())
            {
                screen.Problem = p;
                typeof(QvrwClusterControl).GetField("sceneManager", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, new SceneManager());
                for (int i = 1; i < clusters.Length; i++)
                    p.Results.Add(new Result { PointIndex = i, Sequence = i, Cluster = new[] { i < 3 ? "E" : "W" } });
                p.AddGeometryColumn();
                p.PointTable.Rows[1].GetGeometry().Highlighted = true;
                RoutingControlsTests.RoutingControlsField<List<BarEditItem>>(screen, "variableItems").Single().EditValue = "N";

                typeof(QvrwClusterControl).GetMethod("AssignSelectedToCluster", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(screen, new object[] { null, null });

                Assert.Equal("N", p.PointTable.Rows[1]["Cluster"]);
                Assert.Equal(new[] { "N", "E", "W", "W" }, p.Results.Select(r => r.Cluster[0]).ToArray());
            }
        }
    }
}
