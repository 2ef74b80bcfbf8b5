using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.RoutingDB.QVRW;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using RoutingDBControls;
using RoutingDBControls.Build_Network;
using RoutingDBControls.Routing.Cluster;
using Xunit;

namespace BrireLix.Tests.RoutingControls
{
    /// <summary>
    /// The routing screens' jobs that build without the shell (see README): a network built from a
    /// line layer through the build-network layer loader, and the vehicle-routing screen's radial
    /// clustering, whose candidate clusters are solved as vehicle-routing problems. Routing itself
    /// stays behind the router's licence check (no licence here).
    /// </summary>
    public class RoutingControlsTests
    {
        internal static T RoutingControlsField<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);
        }

        /// <summary>
        /// A "#" of four 30-long roads: east-west at y = 10 and 20, north-south at x = 10 and 20; North St
        /// (y = 20, speed 20) is marked one-way, the others have speed 10.
        /// </summary>
        static SceneManager RoutingControlsRoads()
        {
            var table = new DataTable("roads");
            table.Columns.Add("Name", typeof(string));
            table.Columns.Add("Speed", typeof(double));
            table.Columns.Add("OneWay", typeof(string));
            table.Columns.Add("Shape", typeof(Geometry));
            table.Rows.Add("South St", 10.0, "N", new LineStringZ(new SPoint3D(0, 10, 0), new SPoint3D(30, 10, 0)));
            table.Rows.Add("North St", 20.0, "Y", new LineStringZ(new SPoint3D(0, 20, 0), new SPoint3D(30, 20, 0)));
            table.Rows.Add("West Ave", 10.0, "N", new LineStringZ(new SPoint3D(10, 0, 0), new SPoint3D(10, 30, 0)));
            table.Rows.Add("East Ave", 10.0, "N", new LineStringZ(new SPoint3D(20, 0, 0), new SPoint3D(20, 30, 0)));
            var manager = new SceneManager();
            new Layer(manager, "roads", manager.LayerSet, true) { Data = table, Description = "Roads" };
            return manager;
        }

        /// <summary>
        /// Picks the layer's columns in the loader as a user would (routable, two-way arcs, name column,
        /// weights by script: the length, and the length over the speed), optionally the one-way
        /// column, presses Build and waits until the background build gives the loader back.
        /// </summary>
        static Router RoutingControlsBuild(bool oneWayColumn)
        {
            var router = new Router();
            var loader = new ucLayerNetworkBuilder { Router = router, Layers = RoutingControlsRoads().LayerSet };
            RoutingControlsField<CheckBox>(loader, "chkMakeRoutable").Checked = true;
            RoutingControlsField<CheckBox>(loader, "chkTwoDigitized").Checked = true;
            RoutingControlsField<ComboBox>(loader, "cboRoadName").SelectedIndex = 1;
            RoutingControlsField<ComboBox>(loader, "cboFirstWeight").SelectedIndex = 1;
            RoutingControlsField<ComboBox>(loader, "cboSecondWeight").SelectedIndex = 1;
            RoutingControlsField<CheckBox>(loader, "chkFirstWeightUseScript").Checked = true;
            RoutingControlsField<ucJscriptEditor>(loader, "jFirstWeight").Script = "length";
            RoutingControlsField<CheckBox>(loader, "chkSecondWeightUseScript").Checked = true;
            RoutingControlsField<ucJscriptEditor>(loader, "jSecondWeight").Script = "length / Speed";
            if (oneWayColumn)
            {
                RoutingControlsField<ComboBox>(loader, "cboOneWayColumn").SelectedIndex = 2 + 2;
                RoutingControlsField<TextBox>(loader, "txtOneWayValue").Text = "Y";
            }
            var done = new ManualResetEventSlim();
            loader.CancelVisible += visible => { if (!visible) done.Set(); };
            loader.GetType().GetMethod("cmdBuildNetwork_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(loader, new object[] { null, EventArgs.Empty });
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "the build did not finish");
            return router;
        }

        [Fact]
        public void BuildsANetworkFromALineLayerAndSavesIt()
        {
            Router router = RoutingControlsBuild(false);

            // 8 road ends and 4 crossings; each road is cut in three, every piece both ways
            Assert.Equal(12, router.NodeCount);
            Assert.Equal(24, router.LinkCount);
            Assert.True(router.IsConnected());
            var crossing = router.Nodes.Single(n => n.X == 10 && n.Y == 20);
            Assert.Equal(4, crossing.Links.Count);
            Assert.All(crossing.Links, l => Assert.Equal(10f, l.Weight, 3));
            Assert.Contains(crossing.Links, l => l.Name == "North St" && Math.Abs(l.AdditionalWeight - 0.5f) < 1e-3);
            Assert.Contains(crossing.Links, l => l.Name == "West Ave" && Math.Abs(l.AdditionalWeight - 1f) < 1e-3);

            string file = Path.Combine(Path.GetTempPath(), "r020-" + Guid.NewGuid() + ".RoutingDB");
            try
            {
                using (var fs = File.Create(file)) router.SaveCompressed(fs);
                var loaded = new Router();
                using (var fs = File.OpenRead(file)) loaded.LoadCompressed(fs);
                Assert.Equal(router.NodeCount, loaded.NodeCount);
                Assert.Equal(24, loaded.Nodes.Sum(n => n.Links.Count));
                Func<Router, string[]> arcs = r => r.Nodes.SelectMany(n => n.Links.Select(l =>
                    $"{n.X},{n.Y}>{r.Nodes[l.EndNode].X},{r.Nodes[l.EndNode].Y}:{l.Weight:0.###}/{l.AdditionalWeight:0.###}/{l.Name}")).OrderBy(a => a).ToArray();
                Assert.Equal(arcs(router), arcs(loaded));
                // the network is there, and routing on it stops at the licence check
                Assert.Throws<BrireLix.Spatial.RoutingDB.LicenseException>(() => loaded.RouteAStar(0, 10, 30, 10, false));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void RoadsMarkedOneWayGetLinksInTheirDirectionOnly()
        {
            Router router = RoutingControlsBuild(true);

            Assert.Equal(12, router.NodeCount);
            Assert.Equal(21, router.LinkCount);
            Assert.Equal(3, router.CountOneWays());
            // North St runs only the way it was drawn, west to east
            var northSt = router.Nodes.SelectMany(n => n.Links.Where(l => l.Name == "North St").Select(l => (from: n, to: router.Nodes[l.EndNode]))).ToList();
            Assert.Equal(3, northSt.Count);
            Assert.All(northSt, a => Assert.True(a.to.X > a.from.X));
        }

        /// <summary>
        /// Without Make Routable each record names its nodes: the arc runs from the node of the
        /// begin column to the node of the end column (one-way here, so only that direction).
        /// </summary>
        [Fact]
        public void ArcsRunFromTheBeginColumnsNodeToTheEndColumnsNode()
        {
            var table = new DataTable("arcs");
            table.Columns.Add("From", typeof(string));
            table.Columns.Add("To", typeof(string));
            table.Columns.Add("Length", typeof(double));
            table.Columns.Add("OneWay", typeof(string));
            table.Columns.Add("Shape", typeof(Geometry));
            table.Rows.Add("A", "B", 10.0, "Y", new LineStringZ(new SPoint3D(0, 0, 0), new SPoint3D(10, 0, 0)));
            var manager = new SceneManager();
            new Layer(manager, "arcs", manager.LayerSet, true) { Data = table, Description = "Arcs" };
            var router = new Router { MapIds = true };      // as the shell makes it
            var loader = new ucLayerNetworkBuilder { Router = router, Layers = manager.LayerSet };
            RoutingControlsField<CheckBox>(loader, "chkMakeRoutable").Checked = false;
            RoutingControlsField<CheckBox>(loader, "chkFirstWeightUseScript").Checked = false;
            RoutingControlsField<ComboBox>(loader, "cboBegin").SelectedIndex = 1;
            RoutingControlsField<ComboBox>(loader, "cboEnd").SelectedIndex = 2;
            RoutingControlsField<ComboBox>(loader, "cboFirstWeight").SelectedIndex = 2;
            RoutingControlsField<ComboBox>(loader, "cboOneWayColumn").SelectedIndex = 2 + 3;
            RoutingControlsField<TextBox>(loader, "txtOneWayValue").Text = "Y";
            var done = new ManualResetEventSlim();
            loader.CancelVisible += visible => { if (!visible) done.Set(); };
            loader.GetType().GetMethod("cmdBuildNetwork_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(loader, new object[] { null, EventArgs.Empty });
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "the build did not finish");

            Assert.Equal(1, router.LinkCount);
            var a = router.Nodes[router.LookupIndex("A")];
            Assert.Equal(0f, a.X);
            Assert.Equal(router.LookupIndex("B"), Assert.Single(a.Links).EndNode);
        }

        /// <summary>
        /// Depot at the origin, customers north-east (10, 5), (20, 5) and south-west (-10, -5), (-20, -5)
        /// with demand 1.5; two trucks of capacity 2; straight-line matrices.
        /// </summary>
        internal static QvrwProblem RoutingControlsProblem()
        {
            var points = new DataTable("Points");
            points.Columns.Add("Key", typeof(string));
            points.Columns.Add("X", typeof(double));
            points.Columns.Add("Y", typeof(double));
            points.Columns.Add("Demand", typeof(double));
            points.Columns.Add("Cluster", typeof(string));
            double[] xs = { 0, 10, 20, -10, -20 }, ys = { 0, 5, 5, -5, -5 };
            for (int i = 0; i < xs.Length; i++)
                points.Rows.Add(i == 0 ? "Depot" : "C" + i, xs[i], ys[i], i == 0 ? 0.0 : 1.5, "");
            var vehicles = new DataTable("Vehicles");
            vehicles.Columns.Add("Truck", typeof(string));
            vehicles.Columns.Add("Start", typeof(string));
            vehicles.Columns.Add("End", typeof(string));
            vehicles.Columns.Add("Capacity", typeof(double));
            vehicles.Rows.Add("T1", "Depot", "Depot", 2.0);
            vehicles.Rows.Add("T2", "Depot", "Depot", 2.0);
            var p = new QvrwProblem
            {
                PointTable = points, VehicleTable = vehicles, PointKeyColumn = "Key", XCoordColumn = "X", YCoordColumn = "Y",
                DemandColumn = "Demand", VehicleKeyColumn = "Truck", StartPointColumn = "Start",
                EndPointColumn = "End", CapacityColumn = "Capacity", TimeLimitSecs = 1
            };
            int n = xs.Length;
            p.Distances = new double[n, n];
            p.Times = new double[n, n];
            for (int i = 0; i < n; i++)
                for (int j = 0; j < n; j++)
                {
                    p.Distances[i, j] = Math.Sqrt(Math.Pow(xs[i] - xs[j], 2) + Math.Pow(ys[i] - ys[j], 2));
                    p.Times[i, j] = p.Distances[i, j] / 10;
                }
            return p;
        }

        [Fact]
        public void RadialClusteringSplitsCustomersIntoSolvableClusters()
        {
            var p = RoutingControlsProblem();
            var editor = new RadialAutoClusterCtl
            {
                AutoCluster = new RadialAutoCluster { Problem = p, ClusterColumn = "Cluster", Pool = string.Empty, Center = new SPoint2D(0, 0) }
            };
            RoutingControlsField<NumericUpDown>(editor, "numSectors").Value = 2;
            Assert.True(editor.Save());
            var cluster = (RadialAutoCluster)editor.AutoCluster;
            Assert.Equal(2, cluster.NumSectors);

            var customers = p.GetSubset(p.PointTable, p.PointTable.Rows.Cast<DataRow>().Skip(1));
            var clustered = cluster.Process(customers);

            Assert.Equal(4, clustered.Count);
            var groups = p.PointTable.Rows.Cast<DataRow>().Skip(1).GroupBy(r => (string)r["Cluster"]).ToList();
            Assert.DoesNotContain(groups, g => g.Key == "");
            // the fleet carries 4 of the 6 demanded: the halves (in angle order) make two clusters, each served by the fleet
            Assert.Equal(2, groups.Count);
            Assert.All(groups, g => Assert.Single(g.Select(r => Math.Sign((double)r["X"])).Distinct()));
            Assert.All(groups, g => Assert.NotEmpty(p.Solve(p.GetSubset(p.PointTable, g), p.GetPoolSet(string.Empty))));

            // the clustering settings travel as the settings string the screen saves
            var copy = new RadialAutoCluster { SettingsString = cluster.SettingsString };
            Assert.Equal(2, copy.NumSectors);
            Assert.Equal(cluster.Center.X, copy.Center.X);
        }
    }
}
