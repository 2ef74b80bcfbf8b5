/*
 * Builds a network from a PBF file whose ways carry tags named like the builder's own columns
 * (Shape, from, to), using OsmNetworkTests.Build and Way. It checks that the ferry still links its
 * own end nodes with its length as weight.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using BrireLix.Spatial.RoutingDB;
using OsmSharp;
using OsmSharp.Streams;
using Xunit;
using static BrireLix.Tests.RoutingControls.OsmNetworkTests;

namespace BrireLix.Tests.RoutingControls
{
    /// <summary>The OpenStreetMap loader on ways whose tags are named like the builder's own columns.</summary>
    public class OsmTagColumnTests
    {
        [Fact]
        public void FerryWayWithFromAndToTagsIsBuiltAsALinkBetweenItsEndNodes()
        {
            string file = Path.Combine(Path.GetTempPath(), "osmtags-" + Guid.NewGuid().ToString("N") + ".pbf");
            try
            {
                // Main St runs east 1-2; a ferry (tagged with the quays it sails from and to) 2-3.
                using (var stream = File.Create(file))
                {
                    var target = new PBFOsmStreamTarget(stream);
                    target.Initialize();
                    // Nodes 1 to 3 lie on the equator at longitudes 0, 10 and 20.
                    for (int i = 1; i <= 3; i++)
                        target.AddNode(new Node { Id = i, Longitude = 10 * (i - 1), Latitude = 0, Version = 1, ChangeSetId = 1, TimeStamp = DateTime.UtcNow, UserId = 1, UserName = "t", Visible = true });
                    target.AddWay(Way(100, "name=Main St,highway=primary,Shape=straight", 1, 2));
                    // from and to hold quay names that match no node id.
                    target.AddWay(Way(101, "name=Harbour Ferry,route=ferry,from=North Quay,to=South Quay", 2, 3));
                    target.Flush();
                    target.Close();
                }
                var router = new Router();

                List<string> messages = OsmNetworkTests.Build(router, file, 0);

                // Three nodes, and two ways each stored both ways, give four links.
                Assert.StartsWith("Created network with 3 vertices and 4 links", messages.Last());
                var ferry = router.Nodes[router.LookupIndex("2")].Links.Single(l => l.Name == "Harbour Ferry");
                // The ferry ends at node 3, its own last node, whatever its from and to tags say.
                Assert.Equal("3", router.GetNodeId(ferry.EndNode));
                // A weight of 10 is the ferry's 10-degree length.
                Assert.Equal(10f, ferry.Weight);
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
