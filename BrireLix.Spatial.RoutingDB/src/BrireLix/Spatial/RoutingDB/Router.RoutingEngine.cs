/*
 * Public routing entry points on Router. They map node keys to indices and pass them to
 * distance-time routines, snap outside points to their nearest node with a time estimate, find
 * links with no reverse link, and turn node weights into projected 3D points. Every method here is
 * an iterator, so lookups, the licence check and transform setup run only when enumeration begins.
 */
using Google.OrTools.ConstraintSolver;
using BrireLix.Spatial.Indexing;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

namespace BrireLix.Spatial.RoutingDB
{
    public partial class Router
    {
        #region Routing Engine 

        #region Double TSP

        /// <summary>
        /// Starts are resolved with IndexOfSourceNode and finishes with IndexOfTargetNode; both
        /// Select calls are lazy, so keys are looked up only as the core routine consumes them.
        /// </summary>
        public IEnumerable<RouteResult> Route(IEnumerable<string> start, IEnumerable<string> finish, bool returnWays,
            int limit, int threads, int batchSize, bool useSecondary)
        {
            EnsureLicensed();
            var starts = start.Select(IndexOfSourceNode);
            var finishes = finish.Select(IndexOfTargetNode);

            foreach (var route in DistanceTimeBetweenSetsCore(starts, finishes, useSecondary, limit, threads, batchSize, returnWays))
                yield return route;
        }

        public IEnumerable<RouteResult> Route(string start, IEnumerable<string> stops, bool returnWays = false)
        {
            EnsureLicensed();
            var ids = stops.Select(IndexOfNodeKey);
            // The start node is looked up only once enumeration begins, since this is an iterator.
            // This path builds no ways (returnWays has no effect) and optimises the primary weight.
            foreach (var route in DistanceTimeFromNode(FindNodeIndex(start), ids, false))
                yield return route;
        }

        #endregion Double TSP

        #region Transfer nodes 

        /// <summary>
        /// An empty projection falls back to the router's own, so the transform then maps within a
        /// single projection.
        /// </summary>
        public IEnumerable<(string newID, float weight, float time)> OffNetworkRouteTransfer(IEnumerable<(double x, double y)> points,
            string projectionIn, bool useSecondary)
        {
            if (string.IsNullOrEmpty(projectionIn))
            {
                projectionIn = ProjectionWKT;
            }

            var t = new CoordinateTransformation(projectionIn, ProjectionWKT);
            // If SecondVariableUnits names no known time unit, seconds are used.
            var unit = Measurement.Time.Lookup(SecondVariableUnits) ?? Measurement.Time.Units["s"];

            // Dividing the speed by one second expressed in the target unit gives metres per
            // target unit; for example, 1.5 m/s with minutes (1/60) gives 90, so 180 m takes 2.
            var offNetworkMoveTime = OffNetworkSpeedMetresPerSecond / Measurement.Time.Units["s"].ConvertTo(1.0, unit);

            foreach (var (x, y) in points)
            {
                FindNearestNode(t, x, y, out int i, out double d);
                // The weight is the snap distance d, and the time is that distance at the
                // off-network speed.
                yield return (GetNodeId(i), (float)d, (float)(d / offNetworkMoveTime));
            }
        }
        #endregion Transfer nodes

        #endregion Routing Engine 

        #region Points

        #region Links
        /// <summary>
        /// Yields (i, end) for each link whose end node has no link back to i; null node slots are
        /// skipped on either side.
        /// </summary>
        public IEnumerable<(int faIndex, int tbIndex)> FindDisjointPairs()
        {
            for (int i = 0; i < nodeList.Count; i++)
            {
                var node = nodeList[i];
                if (node == null)
                    continue;

                // Enumerate each pair. If disjoint, then yield. 
                foreach (var link in node.Links)
                {
                    var other = nodeList[link.EndNode];
                    if (other == null)
                        continue;

                    // This scans all of the other node's links for each link, so a one-way link
                    // A→B yields (A,B), while a pair A→B and B→A yields nothing.
                    if (!other.Links.Any(r => r.EndNode == i))
                        yield return (i, link.EndNode);
                }
            }
        }
        #endregion

        #region Weights

        /// <summary>
        /// Each point's Z is either the weight or the additional weight; a blank projection leaves
        /// points in the router's own projection.
        /// </summary>
        private IEnumerable<SPoint3D> GetWeightedPoints(IEnumerable<NodeWeights> weights, bool useAdditionalWeight,
            string projectionWkt)
        {
            CoordinateTransformation tx;
            if (!string.IsNullOrWhiteSpace(projectionWkt))
            {
                tx = new CoordinateTransformation(projectionWktText, projectionWkt);
            }
            else
            {
                tx = new CoordinateTransformation(projectionWktText, projectionWktText);
            }

            foreach (var item in weights)
            {
                // Every NodeID must resolve through LookupIndex to a node slot, since the position
                // is read from it directly.
                var pt = nodeList[LookupIndex(item.NodeID)];
                var vert = new SPoint3D(pt.X, pt.Y, useAdditionalWeight ? item.AdditionalWeight : item.Weight);
                yield return tx.Transform3D(vert);
            }
        }
        #endregion

        #endregion
    }
}
