using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrireLix.Spatial.RoutingDB;
using BrireLix.Spatial.VU;

namespace BrireLix.Routing.Network
{
    /// <summary>
    /// Totals the network inside each area of a layer: for every record whose geometry is an area,
    /// the first and second weights of the links that lie inside it (both ends inside), written to
    /// the record's columns named by the two fields (a null field skips that total; a missing column
    /// is added). Links whose weight is above the limit are left out of that total. With user
    /// access, a two-way road counts once; otherwise each direction counts.
    /// </summary>
    public class RouteDataPerAreaCalculator
    {
        volatile bool cancelled;

        public Router Router { get; set; }
        public bool Busy { get; private set; }
        public string StatusText { get; private set; } = string.Empty;
        public int Progress { get; private set; }

        public void Cancel()
        {
            cancelled = true;
        }

        public void FindTotals(Layer layer, string firstField, string secondField, double secondLimit, double firstLimit, bool userAccess)
        {
            Busy = true;
            cancelled = false;
            try
            {
                var table = (DataTable)layer.Data;
                foreach (string f in new[] { firstField, secondField })
                    if (f != null && !table.Columns.Contains(f))
                        table.Columns.Add(f, typeof(double));
                var geoCol = table.Columns.Cast<DataColumn>().First(c => typeof(Geometry).IsAssignableFrom(c.DataType));
                var nodes = Router.Nodes;
                for (int i = 0; i < table.Rows.Count && !cancelled; i++)
                {
                    var ring = (table.Rows[i][geoCol] as IVertexEnumerable)?.Vertices.ToList();
                    if (ring == null || ring.Count < 3)
                        continue;
                    double first = 0, second = 0;
                    foreach (var node in nodes)
                    {
                        if (!Inside(ring, node.X, node.Y))
                            continue;
                        foreach (var link in node.Links)
                        {
                            var end = nodes[link.EndNode];
                            if (!Inside(ring, end.X, end.Y))
                                continue;
                            if (userAccess && link.EndNode < node.Node && end.Links.Any(l => l.EndNode == node.Node))
                                continue;
                            if (link.Weight <= firstLimit) first += link.Weight;
                            if (link.AdditionalWeight <= secondLimit) second += link.AdditionalWeight;
                        }
                    }
                    if (firstField != null) table.Rows[i][firstField] = first;
                    if (secondField != null) table.Rows[i][secondField] = second;
                    Progress = (int)(100.0 * (i + 1) / table.Rows.Count);
                    StatusText = "Area " + (i + 1).ToString("#,##0") + " of " + table.Rows.Count.ToString("#,##0");
                }
            }
            finally
            {
                Busy = false;
            }
        }

        /// <summary>Whether (x, y) lies inside the ring (even-odd rule).</summary>
        static bool Inside(IList<SPoint3D> ring, double x, double y)
        {
            bool inside = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
                if ((ring[i].Y > y) != (ring[j].Y > y) && x < (ring[j].X - ring[i].X) * (y - ring[i].Y) / (ring[j].Y - ring[i].Y) + ring[i].X)
                    inside = !inside;
            return inside;
        }
    }
}
