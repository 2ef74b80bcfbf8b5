/*
 * Writes a tiny OpenStreetMap PBF file with OsmSharp and drives the ucOsmNetworkBuilder as a user
 * would. It sets private controls through reflection and invokes its private BuildNetwork handler.
 * Build is shared with OsmTagColumnTests: it records status text and waits for
 * CancelVisible(false), which marks the end of the background build. Way makes a way from
 * "key=value,key=value" tag text, and the tests check the nodes, links and weights the router ends
 * up with.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using BrireLix.Spatial.RoutingDB;
using OsmSharp;
using OsmSharp.Streams;
using OsmSharp.Tags;
using RoutingDBControls;
using RoutingDBControls.Build_Network;
using Xunit;

namespace BrireLix.Tests.RoutingControls
{
    /// <summary>The OpenStreetMap loader of the build-network screen, on a PBF file written in the test.</summary>
    public class OsmNetworkTests
    {
        /// <summary>Fills the loader as a user would, presses Build and waits for the build to give the loader back.</summary>
        internal static List<string> Build(Router router, string file, int maxSegment)
        {
            var loader = new ucOsmNetworkBuilder { Router = router };
            var messages = new List<string>();
            // Both handlers are attached before the build starts, so no status or end signal can
            // be missed.
            var done = new ManualResetEventSlim();
            loader.StatusAlert += (status, progress) => messages.Add(status);
            loader.CancelVisible += visible => { if (!visible) done.Set(); };
            RoutingControlsTests.RoutingControlsField<TextBox>(loader, "txtFile").Text = file;
            RoutingControlsTests.RoutingControlsField<NumericUpDown>(loader, "numMaxSegment").Value = maxSegment;
            // The distance is the raw length. The time script halves it on primary roads, e.g. 10
            // becomes 5 on Main St.
            RoutingControlsTests.RoutingControlsField<ucJscriptEditor>(loader, "distance").Script = "length";
            RoutingControlsTests.RoutingControlsField<ucJscriptEditor>(loader, "time").Script = "highway == 'primary' ? length / 2 : length";
            // The private handler is invoked with a null sender and empty arguments, as a button
            // click would pass.
            loader.GetType().GetMethod("BuildNetwork", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(loader, new object[] { null, EventArgs.Empty });
            // Wait returns false after 30 seconds without the end signal, which fails the test
            // instead of hanging it.
            Assert.True(done.Wait(TimeSpan.FromSeconds(30)), "the build did not finish");
            return messages;
        }

        internal static Way Way(long id, string tags, params long[] nodes)
        {
            // Tags split on ',' and each at '='. A tag without '=' throws IndexOutOfRange, and
            // text after a second '=' is dropped.
            return new Way { Id = id, Nodes = nodes, Tags = new TagsCollection(tags.Split(',').Select(t => new Tag(t.Split('=')[0], t.Split('=')[1]))),
                Version = 1, ChangeSetId = 1, TimeStamp = DateTime.UtcNow, UserId = 1, UserName = "t", Visible = true };
        }

        [Fact]
        public void PbfWaysBecomeLinksCutAtSharedNodesAndAtTheLargestSegmentLength()
        {
            // A unique temp name keeps parallel runs from sharing a file.
            string file = Path.Combine(Path.GetTempPath(), "osm-" + Guid.NewGuid().ToString("N") + ".pbf");
            try
            {
                // Main St (primary) runs east 1-2-3 along the equator; Cross St (one way) north 4-2-5 through node 2;
                // Long Rd runs east 6-7-8-9 at 40 N, 10 degrees a step.
                double[,] at = { { 0, 0 }, { 10, 0 }, { 20, 0 }, { 10, -10 }, { 10, 10 }, { 0, 40 }, { 10, 40 }, { 20, 40 }, { 30, 40 } };
                using (var stream = File.Create(file))
                {
                    // Initialize comes before the first node, and Flush and Close come before the
                    // loader reads the file.
                    var target = new PBFOsmStreamTarget(stream);
                    target.Initialize();
                    // Node ids run from 1, with longitude from at[i,0] and latitude from at[i,1].
                    for (int i = 0; i < at.GetLength(0); i++)
                        target.AddNode(new Node { Id = i + 1, Longitude = at[i, 0], Latitude = at[i, 1], Version = 1, ChangeSetId = 1, TimeStamp = DateTime.UtcNow, UserId = 1, UserName = "t", Visible = true });
                    target.AddWay(Way(100, "name=Main St,highway=primary", 1, 2, 3));
                    target.AddWay(Way(101, "name=Cross St,highway=residential,oneway=yes", 4, 2, 5));
                    target.AddWay(Way(102, "name=Long Rd,highway=residential", 6, 7, 8, 9));
                    target.Flush();
                    target.Close();
                }
                var router = new Router();

                List<string> messages = Build(router, file, 15);

                // Long Rd is cut where it reaches 15 (at node 8), so node 7 is no network node.
                Assert.Equal(new[] { "1", "2", "3", "4", "5", "6", "8", "9" }, Enumerable.Range(0, router.NodeCount).Select(i => router.GetNodeId(i)).OrderBy(s => s).ToArray());
                // Main St has two pieces both ways (4), Cross St two pieces one way (2), and Long
                // Rd two pieces both ways (4).
                Assert.Equal(4 + 2 + 4, router.LinkCount);
                // The two one-ways are the Cross St pieces 4 to 2 and 2 to 5.
                Assert.Equal(2, router.CountOneWays());
                var node2 = router.Nodes[router.LookupIndex("2")];
                Assert.Equal(10f, node2.X);
                // Node 2 holds links to 1, 3 and 5; the one-way piece from 4 arrives at 2 but is
                // not stored there.
                Assert.Equal(3, node2.Links.Count);
                // A 10-degree step gives a length of 10, so lengths here are in coordinate units;
                // primary halves the time to 5.
                Assert.Contains(node2.Links, l => l.Name == "Main St" && l.Weight == 10f && l.AdditionalWeight == 5f);
                // Cross St is residential, so its time equals its length of 10.
                Assert.Contains(node2.Links, l => l.Name == "Cross St" && router.GetNodeId(l.EndNode) == "5" && l.AdditionalWeight == 10f);
                var node6 = router.Nodes[router.LookupIndex("6")];
                // The single link from node 6 spans two 10-degree steps up to node 8.
                Assert.Equal(20f, node6.Links.Single().Weight);
                Assert.StartsWith("Created network with 8 vertices and 10 links", messages.Last());
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void MissingPbfFileEndsTheBuildWithItsMessageOnce()
        {
            // This file is never created.
            string file = Path.Combine(Path.GetTempPath(), "none-" + Guid.NewGuid().ToString("N") + ".pbf");
            var router = new Router();

            List<string> messages = Build(router, file, 0);

            // Exactly two messages, the start and one error, show the failure is reported once.
            Assert.Equal(2, messages.Count);
            Assert.Equal("Building network...", messages[0]);
            Assert.StartsWith("Error building network: ", messages[1]);
            Assert.Contains(Path.GetFileName(file), messages[1]);
            // The failed build leaves the router with no nodes.
            Assert.Equal(0, router.NodeCount);
        }
    }
}
