/*
 * Builds a small vehicle-routing problem from two DataTables and hand-made distance and time
 * matrices. It then checks solving, saving and reloading, the HandleAsManyAsPossible switch, and
 * how a cluster set looks up a pool after a key edit. FourCustomers is called afresh by each test,
 * so removing a truck in one test cannot reach another. Solve takes a subset of point rows plus a
 * pool set and returns rows carrying vehicle, sequence, point index, distance, load and cluster.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using BrireLix.Spatial.RoutingDB.QVRW;
using Xunit;

namespace BrireLix.Tests.Routing
{
    public class QvrwProblemTests
    {
        /// <summary>
        /// A depot and four customers on a line (x = 0, 10, 20, -10, -20), demand 1 each, two
        /// trucks of capacity 2; the matrices are straight-line (in the program they come from the
        /// router, behind its licence check).
        /// </summary>
        static QvrwProblem FourCustomers()
        {
            // Rows are added in the order of xs, so a row's position is also its index into
            // Distances and Times, with the depot at index 0.
            var points = new DataTable("Points");
            points.Columns.Add("Key", typeof(string));
            points.Columns.Add("X", typeof(double));
            points.Columns.Add("Y", typeof(double));
            points.Columns.Add("Demand", typeof(double));
            points.Columns.Add("Zone", typeof(string));
            double[] xs = { 0, 10, 20, -10, -20 };
            // Row i gets key "Depot" or "C"+i, demand 0 for the depot and 1 otherwise, and zone
            // East when x >= 0. So C1 and C2 are East, C3 and C4 are West, and the depot counts as
            // East.
            for (int i = 0; i < xs.Length; i++)
                points.Rows.Add(i == 0 ? "Depot" : "C" + i, xs[i], 0.0, i == 0 ? 0.0 : 1.0, xs[i] >= 0 ? "East" : "West");
            var vehicles = new DataTable("Vehicles");
            vehicles.Columns.Add("Truck", typeof(string));
            vehicles.Columns.Add("Start", typeof(string));
            vehicles.Columns.Add("End", typeof(string));
            vehicles.Columns.Add("Capacity", typeof(double));
            // Two trucks of capacity 2 carry exactly the four units demanded, so each must be
            // filled.
            vehicles.Rows.Add("T1", "Depot", "Depot", 2.0);
            vehicles.Rows.Add("T2", "Depot", "Depot", 2.0);

            var p = new QvrwProblem
            {
                PointTable = points, VehicleTable = vehicles, PointKeyColumn = "Key", XCoordColumn = "X", YCoordColumn = "Y",
                DemandColumn = "Demand", ClusterColumn = "Zone", VehicleKeyColumn = "Truck", StartPointColumn = "Start",
                EndPointColumn = "End", CapacityColumn = "Capacity", TimeLimitSecs = 1
            };
            int n = xs.Length;
            p.Distances = new double[n, n];
            p.Times = new double[n, n];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                {
                    // Distance is the gap along the line, e.g. Distances[1,4] = |10 - (-20)| = 30,
                    // and time is a tenth of it (3).
                    p.Distances[i, j] = Math.Abs(xs[i] - xs[j]);
                    p.Times[i, j] = p.Distances[i, j] / 10;
                }
            return p;
        }

        [Fact]
        public void SolvesPacksAndUnpacksAVehicleRoutingProblem()
        {
            var p = FourCustomers();
            Assert.True(p.Validate(true));
            // Skip(1) drops the depot row so that only the four customers are routed.
            var customers = p.GetSubset(p.PointTable, p.PointTable.Rows.Cast<DataRow>().Skip(1));
            var results = p.Solve(customers, p.GetPoolSet(string.Empty));

            // each truck takes one side: out 20 and back 20
            var visits = results.Where(r => r.PointIndex != 0).ToList();
            // Comparing the sorted list, not a set, also proves no customer is visited twice.
            Assert.Equal(new[] { 1, 2, 3, 4 }, visits.Select(r => r.PointIndex).OrderBy(i => i));
            // Within each vehicle, the first cluster value of every visited row must be the same
            // zone.
            Assert.All(visits.GroupBy(r => r.VehicleIndex), g => Assert.Single(g.Select(r => p.GetClusterValues(r.DataRow)[0]).Distinct()));
            // Depot rows after the start close a route; their Distance of 40 is read as the route
            // total (to x = ±20), to three decimals.
            Assert.All(results.Where(r => r.PointIndex == 0 && r.Sequence > 0), r => Assert.Equal(40, r.Distance, 3));
            // The highest load of 2 shows a truck filled to its capacity.
            Assert.Equal(2.0, results.Max(r => r.Load), 3);
            // Results are copied into p.Results so that Save writes them with the problem.
            foreach (var r in results) p.Results.Add(r);

            var file = Path.GetTempFileName();
            try
            {
                p.Save(file);
                var back = new QvrwProblem();
                // Loading into a fresh problem shows the file alone carries results, keys,
                // matrices and cluster values.
                back.Load(file);
                Assert.Equal(p.Results.Count, back.Results.Count);
                // Clusters are compared through their packed form together with vehicle, sequence
                // and point.
                Assert.Equal(p.Results.Select(r => (r.VehicleIndex, r.Sequence, r.PointIndex, QvrwProblem.Pack(r.Cluster))),
                             back.Results.Select(r => (r.VehicleIndex, r.Sequence, r.PointIndex, QvrwProblem.Pack(r.Cluster))));
                Assert.Equal("C3", back.GetPointKey(3));
                // Distances[1,4] is 30, so matrices survive the round trip.
                Assert.Equal(p.Distances[1, 4], back.Distances[1, 4]);
                Assert.Equal(new[] { "East", "West" }, back.GetPackedClusterValuesSet().OrderBy(s => s));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void LeavesOutWhatTheFleetCannotCarryOnlyWhenAsked()
        {
            var p = FourCustomers();
            // With T2 gone, the fleet carries 2 of the 4 units demanded.
            p.VehicleTable.Rows.RemoveAt(1);
            var customers = p.GetSubset(p.PointTable, p.PointTable.Rows.Cast<DataRow>().Skip(1));
            // By default a problem the fleet cannot fully serve yields no results at all.
            Assert.Empty(p.Solve(customers, p.GetPoolSet(string.Empty)));

            p.HandleAsManyAsPossible = true;
            // Once asked, the single truck serves as many as fit: capacity 2 over demand 1 gives
            // two customers.
            Assert.Equal(2, p.Solve(customers, p.GetPoolSet(string.Empty)).Count(r => r.PointIndex != 0));
        }

        [Fact]
        public void EditedClusterKeyFindsItsPool()
        {
            var set = new ClusterSet { ColumnCount = 1 };
            var cluster = new Cluster { Key = "north", Pool = "trucks" };
            set.Add(cluster);
            // Pool lookup goes through the cluster's current Key.
            Assert.Equal("trucks", set.Pool("north"));

            // After renaming, the new key finds the pool and the old key gives an empty string,
            // not an error.
            cluster.Key = "south";
            Assert.Equal("trucks", set.Pool("south"));
            Assert.Equal(string.Empty, set.Pool("north"));
        }
    }
}
