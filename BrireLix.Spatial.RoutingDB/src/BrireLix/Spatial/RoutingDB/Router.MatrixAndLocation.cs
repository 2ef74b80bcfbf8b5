using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace BrireLix.Spatial.RoutingDB
{
    public partial class Router
    {
        /// <summary>
        /// Distance/time matrix between the given nodes (DistanceTimeMatrix with the matrix form's arguments).
        /// </summary>
        /// <param name="nodes">External node ids.</param>
        /// <param name="optimizeAdditionalWeight">Route on the additional weight (usually time).</param>
        /// <param name="maxPar">Maximum number of routes computed in parallel; 0 or -1 for all cores.</param>
        /// <param name="bidirectional">Also route backwards (for one-way systems).</param>
        public IEnumerable<RouteResult> FindRoutesMatrix(IEnumerable<string> nodes, bool optimizeAdditionalWeight, int maxPar, bool bidirectional)
        {
            return DistanceTimeMatrix(nodes, optimizeAdditionalWeight, bidirectional, maxPar);
        }

        /// <summary>
        /// A* route between the nodes closest to two locations (router projection), with the off-network
        /// legs added to the given starting weights. A route that cannot be found has weights of -1.
        /// </summary>
        public RouteResult GetRoute(double x1, double y1, double x2, double y2, float weight, float additionalWeight, bool optimizeAdditionalWeight)
        {
            var start = GetNodeIdAndWeights(string.Empty, x1, y1);
            var end = GetNodeIdAndWeights(string.Empty, x2, y2);
            var path = start.id == end.id ? new List<RouteNode>() : RouteAStar(start.id, end.id, optimizeAdditionalWeight);
            if (path == null)
                return new RouteResult(start.id, end.id, -1, -1);

            var vertices = new List<float> { (float)x1, (float)y1 };
            foreach (var step in path)
                vertices.AddRange(GetVertices(step) ?? new float[0]);
            vertices.AddRange(new[] { (float)x2, (float)y2 });
            return new RouteResult(start.id, end.id,
                weight + start.dist + end.dist + (path.Count > 0 ? path[path.Count - 1].Weight : 0),
                additionalWeight + start.time + end.time + (path.Count > 0 ? path[path.Count - 1].AdditionalWeight : 0),
                vertices.ToArray());
        }

        /// <summary>
        /// Rebuild the spatial node index before a batch of lookups.
        /// </summary>
        public void RewarmCache()
        {
            ReIndexNodes();
        }

        /// <summary>
        /// The node indices by their location: latitude (Y) text, then longitude (X) text.
        /// </summary>
        public void GetLatLong(out Dictionary<string, Dictionary<string, List<int>>> lookup)
        {
            lookup = new Dictionary<string, Dictionary<string, List<int>>>();
            foreach (var node in nodeList.Where(n => n != null))
            {
                var lat = node.Y.ToString(CultureInfo.InvariantCulture);
                if (!lookup.TryGetValue(lat, out var byLong))
                    lookup[lat] = byLong = new Dictionary<string, List<int>>();
                var lng = node.X.ToString(CultureInfo.InvariantCulture);
                if (!byLong.TryGetValue(lng, out var nodes))
                    byLong[lng] = nodes = new List<int>();
                nodes.Add(node.Node);
            }
        }
    }
}
