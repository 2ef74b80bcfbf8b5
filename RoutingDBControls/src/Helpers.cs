using System.Collections.Generic;
using System.Linq;
using BrireLix.Spatial.RoutingDB;

namespace RoutingDBControls
{
    internal static class Helpers
    {
        /// <summary>
        /// The line along a route's links (each step's vertices, or its node position) and the route's
        /// totals, which are the running weights of its last step.
        /// </summary>
        public static void GetRouteAndWeights(Router router, IList<RouteNode> nodes, out double sum, out double time, out Geometry route)
        {
            var pts = new List<SPoint3D>();
            foreach (RouteNode n in nodes)
            {
                float[] v = router.GetVertices(n);
                if (v == null || v.Length < 2)
                    v = new[] { n.X, n.Y };
                for (int i = 0; i + 1 < v.Length; i += 2)
                    if (pts.Count == 0 || pts[pts.Count - 1].X != v[i] || pts[pts.Count - 1].Y != v[i + 1])
                        pts.Add(new SPoint3D(v[i], v[i + 1], 0));
            }
            sum = nodes.Count > 0 ? nodes[nodes.Count - 1].Weight : 0;
            time = nodes.Count > 0 ? nodes[nodes.Count - 1].AdditionalWeight : 0;
            route = pts.Count > 1 ? new LineStringZ(pts.ToArray()) : (Geometry)new PointZ(pts.FirstOrDefault());
        }
    }
}
