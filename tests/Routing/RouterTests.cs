/*
 * Builds small networks in memory through the Router's node, link and geometry inputs. It then
 * checks counts, connectivity, node box search, removal of unreachable parts, plain and compressed
 * save and load, overwriting a larger file, the protection checks on load, and that routing calls
 * throw LicenseException. SmallNetwork is the shared fixture. RoundTrip writes to a MemoryStream
 * and reads the bytes back into a new Router.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using BrireLix.Spatial.Indexing;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.SqlServer;
using Xunit;

namespace BrireLix.Tests.Routing
{
    public class RouterTests
    {
        /// <summary>
        /// A--B--C--D in a row 100 apart, E above B; two-way links weighted by length (distance)
        /// and length / 10 (time); F and G are an island joined only to each other.
        /// </summary>
        static Router SmallNetwork(bool withIsland = false)
        {
            // Every test that later looks nodes up by string id starts from this fixture, which
            // sets MapIds.
            var r = new Router { MapIds = true };
            r.Add("A", 0, 0); r.Add("B", 100, 0); r.Add("C", 200, 0); r.Add("D", 300, 0); r.Add("E", 100, 100);
            // Each pair adds two directed links named from+to, so four pairs give the eight links
            // and no one-ways asserted below.
            foreach (var (a, b, len) in new[] { ("A", "B", 100f), ("B", "C", 100f), ("C", "D", 100f), ("B", "E", 100f) })
            {
                r.Add(a, b, len, len / 10, a + b);
                r.Add(b, a, len, len / 10, b + a);
            }
            if (withIsland)
            {
                r.Add("F", 1000, 1000); r.Add("G", 1100, 1000);
                // The island's links carry no name and touch no node of the main part.
                r.Add("F", "G", 100, 10); r.Add("G", "F", 100, 10);
            }
            return r;
        }

        [Fact]
        public void BuildsNetworkFromNodesAndLinks()
        {
            var r = SmallNetwork();
            Assert.Equal(5, r.NodeCount);
            Assert.Equal(8, r.LinkCount);
            Assert.True(r.IsConnected());
            Assert.Equal(0, r.CountOneWays());
            var table = r.ToDataTable();
            Assert.Equal(8, table.Rows.Count);
            // The table's "Distance" column holds 10 for B to E, which is the second weight (100 /
            // 10), not the length.
            Assert.Contains(table.Rows.Cast<DataRow>(), row => (string)row["FROM"] == "B" && (string)row["TO"] == "E" && (float)row["Distance"] == 10f);
        }

        [Fact]
        public void NodeIndexBoxSearchReturnsTheNodesInsideTheBox()
        {
            var r = SmallNetwork();
            // The node index is rebuilt before Indexer is searched.
            r.ReIndexNodes();

            // The box spans x 150 to 250, so only C at 200 lies inside; B at 100 and D at 300 fall
            // outside.
            var found = r.Indexer.Within(new Boundary { Left = 150, Bottom = -10, Right = 250, Top = 10 }).ToList();
            Assert.Equal(new[] { 200f }, found.Select(n => n.X));
        }

        [Fact]
        public void BuildsNetworkFromLineGeometriesSplittingAtCrossings()
        {
            var r = new Router();
            // The link index is created first, with a box covering both lines, before any geometry
            // is added.
            r.CreateLinkIndex(new BoundingBox2D(new SPoint2D(-10, -10), new SPoint2D(20, 20)));
            r.AddGeometry(new float[] { 0, 0, 10, 0 }, 10, 1, "east-west");
            r.AddGeometry(new float[] { 5, -5, 5, 5 }, 10, 1, "north-south");

            // the second line cuts the first at (5,0): 5 nodes, 4 two-way links
            Assert.Equal(5, r.NodeCount);
            Assert.Equal(8, r.LinkCount);
            Assert.True(r.IsConnected());
            var centre = r.Nodes.Single(n => n.X == 5 && n.Y == 0);
            Assert.Equal(4, centre.Links.Count);
            // Each line's weight of 10 is split by length: the cut at its midpoint leaves 5 on
            // each half.
            Assert.All(centre.Links, l => Assert.Equal(5f, l.Weight, 3));
        }

        [Fact]
        public void RemovesDisconnectedParts()
        {
            var r = SmallNetwork(withIsland: true);
            Assert.False(r.IsConnected());
            // Reachability from A and reachability to A are zipped per node index into pairs. F
            // and G fail both, so RemoveDisconnected drops them.
            var to = r.NodeAccessibility(r.LookupIndex("A"));
            var from = r.NodeReverseAccessibility(r.LookupIndex("A"));
            r.RemoveDisconnected(to.Select((t, i) => Tuple.Create(t, from[i])).ToArray());

            Assert.Equal(5, r.NodeCount);
            Assert.True(r.IsConnected());
            // A removed id looks up as -1.
            Assert.Equal(-1, r.LookupIndex("F"));
            // E still resolves by id after the removal has renumbered the nodes.
            Assert.Equal("E", r.GetNodeId(r.LookupIndex("E")));
        }

        /// <summary>
        /// The written bytes are copied into a new stream that starts at position 0, so loading
        /// reads from the beginning.
        /// </summary>
        static Router RoundTrip(Router r, bool compressed)
        {
            var ms = new MemoryStream();
            if (compressed) r.SaveCompressed(ms); else r.Save(new BinaryWriter(ms));
            var loaded = new Router();
            var back = new MemoryStream(ms.ToArray());
            if (compressed) loaded.LoadCompressed(back); else loaded.Load(new BinaryReader(back));
            return loaded;
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void SavesAndLoadsNetwork(bool compressed)
        {
            var r = SmallNetwork();
            // Units and attribution are set so the test can check that these header values come
            // back.
            r.SecondVariableUnits = "s";
            r.Protection.Attribution = "test data";
            var loaded = RoundTrip(r, compressed);

            Assert.Equal(r.NodeCount, loaded.NodeCount);
            // Eight links summed over all nodes means no link was lost or duplicated.
            Assert.Equal(8, loaded.Nodes.Sum(n => n.Links.Count));
            Assert.Equal("s", loaded.SecondVariableUnits);
            Assert.Equal("test data", loaded.Protection.Attribution);
            var b = loaded.Nodes[loaded.LookupIndex("B")];
            Assert.Equal(100f, b.X);
            Assert.Equal(new[] { "A", "C", "E" }, b.Links.Select(l => loaded.GetNodeId(l.EndNode)).OrderBy(s => s));
            // This RouteNode finds the name given when the link from B to E was added.
            Assert.Equal("BE", loaded.GetLinkName(new RouteNode("E", "B", 0, 0)));
        }

        [Fact]
        public void SavingOverALargerFileLeavesNoOldTail()
        {
            string file = Path.GetTempFileName();
            try
            {
                // The first save holds the island and is the longer file; the smaller network then
                // saves over it.
                SmallNetwork(withIsland: true).SaveToFile(file);
                var r = SmallNetwork();
                r.SaveToFile(file);
                var ms = new MemoryStream();
                r.Save(new BinaryWriter(ms));
                // The file must equal a fresh in-memory save byte for byte, so any bytes left from
                // the longer write would fail.
                Assert.Equal(ms.ToArray(), File.ReadAllBytes(file));
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void NetworkFileProtectionRefusesExpiredOrForeignData()
        {
            var r = SmallNetwork();
            // Expiry is yesterday; the round trip throws with "expired" in the message.
            r.Protection.Expiry = DateTime.Now.AddDays(-1);
            Assert.Contains("expired", Assert.ThrowsAny<Exception>(() => RoundTrip(r, false)).Message);

            r.Protection.Expiry = DateTime.MaxValue;
            // A machine lock naming another machine makes the compressed round trip throw.
            r.Protection.MachineLock = "not-" + Environment.MachineName;
            Assert.Contains("Machine Lock", Assert.ThrowsAny<Exception>(() => RoundTrip(r, true)).Message);

            // the stored checksum guards the protection data against edits
            r.Protection.MachineLock = string.Empty;
            var ms = new MemoryStream();
            r.Save(new BinaryWriter(ms));
            // Saved uncompressed, so the text below can be found in plain bytes.
            var bytes = ms.ToArray();
            int at = IndexOf(bytes, System.Text.Encoding.UTF8.GetBytes("VisitDurationMS"));
            // Changing the first byte of the first match alters stored data without updating its
            // checksum, so Load reports Data Protection.
            bytes[at] = (byte)'W';
            Assert.Contains("Data Protection", Assert.ThrowsAny<Exception>(() => new Router().Load(new BinaryReader(new MemoryStream(bytes)))).Message);
        }

        /// <summary>
        /// Scans each start position and returns the first match or -1; a -1 would make the
        /// caller's bytes[at] throw.
        /// </summary>
        static int IndexOf(byte[] data, byte[] part)
        {
            for (int i = 0; i <= data.Length - part.Length; i++)
                if (data.Skip(i).Take(part.Length).SequenceEqual(part)) return i;
            return -1;
        }

        /// <summary>
        /// Every routing job (A*, Dijkstra, by id and by coordinates, matrix, set to set, snapping,
        /// drive-time polygons) runs behind Router.EnsureLicensed, which needs a licence file
        /// (BrireLix.Spatial.RoutingDB.LicenseLight beside the assembly) holding a key for ROUTER.
        /// None exists here, so each job stops there.
        /// </summary>
        [Fact]
        public void RoutingJobsStopAtTheLicenceCheck()
        {
            var r = SmallNetwork();
            // w and aw only receive the ref results of RouteAStarTotalWeights.
            float w = 0, aw = 0;
            Action[] jobs =
            {
                () => r.RouteAStar("A", "D", false),
                () => r.RouteDijkstra("A", "D", false),
                () => r.Route("A", "E", true, Router.RouteMode.Dijkstra),
                () => r.RouteAStarTotalWeights(0, 1, 300, 1, ref w, ref aw, false),
                () => r.RouteDijkstra(0, 1, 300, 1, false),
                () => r.DistanceTimeMatrix(new[] { "A", "D", "E" }, false).ToList(),
                () => r.DistanceTimeBetweenSets(new[] { "A" }, new[] { "D", "E" }, false).ToList(),
                () => r.LookupID(99, 3),
                () => r.GetDrivePolygons(0, 0, 250, 2, false, string.Empty),
            };
            // Assert.Throws wants exactly LicenseException, not a subclass, and each message must
            // name the missing licence data.
            foreach (var job in jobs)
                Assert.Contains("Licensing data cannot be located", Assert.Throws<BrireLix.Spatial.RoutingDB.LicenseException>(job).Message);
        }
    }
}
