/*
 * Keeps a working copy of the loaded points in RouteDataTable, and its Order column is the only
 * record of the visiting order: every reordering method sorts by it, rewrites it as 0 to n-1 and
 * then calls UpdateWeights. Legs are cached by the keys of their two points, filled from network
 * routes or straight lines, and reused by later optimising, weighting and arc lookups until a
 * fresh load clears them. The long-running methods go through Run, which raises Busy and clears
 * the cancel flag, and they report through OnProgress and StatusText.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BrireLix.Spatial.RoutingDB;

namespace BrireLix.Routing.Network.Optimize
{
    /// <summary>
    /// The round-robin optimiser: the points of a table (with X and Y columns) placed on the
    /// network, visited in the order of OrderFieldName. It finds a short visiting order (nearest
    /// neighbour, then 2-opt improvement) from network routes or straight lines, keeps the arcs
    /// between consecutive points (ArcList) and each point's arriving weights. A group field keeps
    /// each group's points together, in the order the groups first appear.
    /// </summary>
    public class RouteOptimizer
    {
        /// <summary>
        /// The value is a percentage: the routing loops report up to 90 or about 100, and Order
        /// always finishes at 100.
        /// </summary>
        public delegate void ProgressDelegate(string description, int value);
        public event ProgressDelegate OnProgress;

        /// <summary>
        /// Fixed names of the columns that LoadData adds to the working table beside the source
        /// columns.
        /// </summary>
        public string OrderFieldName => "Order";
        public string IndexFieldName => "Index";
        public string GeometryFieldName => "Geometry";
        public string Weight1FieldName => "Weight1";
        public string Weight2FieldName => "Weight2";
        public string NodeIDFieldName => "NodeID";
        public string RouteNumberFieldName => "RouteNumber";
        public string DescriptionFieldName => "Description";
        static string XField => StringTable.Get(-1931711312);
        static string YField => StringTable.Get(-1931711304);

        public Router Router { get; set; }
        public DataTable RouteDataTable { get; private set; }
        /// <summary>
        /// Holds only the legs found between consecutive points, so it can be shorter than the
        /// number of rows minus one.
        /// </summary>
        public List<RouteResult> ArcList { get; private set; } = new List<RouteResult>();
        public string GroupFieldName { get; set; } = string.Empty;
        public string ProjectionWKT { get; private set; }
        public bool Busy { get; private set; }
        public string StatusText { get; private set; } = string.Empty;

        /// <summary>
        /// Volatile because Cancel may be called from another thread while a job polls this flag in
        /// its loops.
        /// </summary>
        volatile bool cancelled;
        /// <summary>
        /// Directional cache of legs keyed by (from key, to key), so A to B and B to A are separate
        /// entries.
        /// </summary>
        readonly Dictionary<(string, string), RouteResult> legs = new Dictionary<(string, string), RouteResult>();

        public void Cancel()
        {
            // The router is also told to stop, so a route call already in progress can end early
            // rather than only the loops between calls.
            cancelled = true;
            Router?.CancelRouting();
        }

        void Progress(string text, int value)
        {
            StatusText = text;
            OnProgress?.Invoke(text, value);
        }

        /// <summary>Takes the points of the table (appended to the current ones when asked), each at its nearest network node.</summary>
        public void LoadData(DataTable table, BrireLix.Spatial.CoordinateTransformation.CoordinateSystemData projection, bool append)
        {
            ProjectionWKT = projection?.WKT;
            // A fresh load replaces the schema and drops every cached leg and arc; appending keeps
            // both.
            if (!append || RouteDataTable == null)
            {
                // Clone copies only the columns, so the new table starts empty with the source
                // schema.
                RouteDataTable = table.Clone();
                RouteDataTable.Columns.Add(OrderFieldName, typeof(double));
                RouteDataTable.Columns.Add(IndexFieldName, typeof(int));
                RouteDataTable.Columns.Add(GeometryFieldName, typeof(Geometry));
                RouteDataTable.Columns.Add(Weight1FieldName, typeof(double));
                RouteDataTable.Columns.Add(Weight2FieldName, typeof(double));
                RouteDataTable.Columns.Add(NodeIDFieldName, typeof(string));
                RouteDataTable.Columns.Add(RouteNumberFieldName, typeof(int));
                RouteDataTable.Columns.Add(DescriptionFieldName, typeof(string));
                ArcList = new List<RouteResult>();
                legs.Clear();
            }
            foreach (DataRow source in table.Rows)
            {
                DataRow row = RouteDataTable.NewRow();
                // Only columns present in the working table are copied, so when appending, any
                // source column that the first load lacked is dropped.
                foreach (DataColumn c in table.Columns)
                    if (RouteDataTable.Columns.Contains(c.ColumnName))
                        row[c.ColumnName] = source[c];
                double x = Convert.ToDouble(row[XField]), y = Convert.ToDouble(row[YField]);
                // The count is taken before the row is added, so appended points follow the
                // existing ones: with 3 rows loaded, the next point gets Order 3.0 and Index 3.
                int n = RouteDataTable.Rows.Count;
                row[OrderFieldName] = (double)n;
                row[IndexFieldName] = n;
                row[GeometryFieldName] = new PointZ(new SPoint3D(x, y, 0));
                // Without a router or with an empty network the node id stays null, and Key then
                // falls back to the row index.
                row[NodeIDFieldName] = Router != null && Router.NodeCount > 0 ? Router.LookupID((float)x, (float)y) : null;
                RouteDataTable.Rows.Add(row);
            }
        }

        /// <summary>The table's columns, for labelling arcs by one of them.</summary>
        public List<string> GetColumnList()
        {
            return RouteDataTable.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToList();
        }

        List<DataRow> Ordered()
        {
            // Sorting by the Order column rather than by table position is what makes every
            // renumbering take effect.
            return RouteDataTable.Rows.Cast<DataRow>().OrderBy(r => (double)r[OrderFieldName]).ToList();
        }

        public void SetRouteNumber(int number)
        {
            foreach (DataRow r in RouteDataTable.Rows) r[RouteNumberFieldName] = number;
        }

        public void SetRouteDescription(string description)
        {
            foreach (DataRow r in RouteDataTable.Rows) r[DescriptionFieldName] = description;
        }

        void Renumber(IList<DataRow> order)
        {
            // Writes consecutive whole numbers, so any gaps or ties left by earlier orders are
            // removed.
            for (int i = 0; i < order.Count; i++) order[i][OrderFieldName] = (double)i;
        }

        /// <summary>Makes the row the first of the route, keeping the cyclic order of the rest.</summary>
        public void StartRouteWithRow(DataRow row)
        {
            var order = Ordered();
            int k = order.IndexOf(row);
            if (k < 0) return;
            // Rotates the cycle: for order A, B, C, D and row C this gives C, D, A, B.
            Renumber(order.Skip(k).Concat(order.Take(k)).ToList());
            // New neighbours, such as D to A above, have weights only if that leg is already
            // cached; otherwise they stay null.
            UpdateWeights();
        }

        public void ReverseRoute()
        {
            var order = Ordered();
            // Legs are directional, so after reversing, a point keeps weights only where the
            // opposite-direction leg was cached.
            order.Reverse();
            Renumber(order);
            UpdateWeights();
        }

        /// <summary>Each point's weights are those of the known leg arriving from the point before it; the arcs follow the order.</summary>
        public void UpdateWeights()
        {
            if (RouteDataTable == null) return;
            var order = Ordered();
            // Rebuilt from scratch so that it always matches the current order.
            ArcList = new List<RouteResult>();
            for (int i = 0; i < order.Count; i++)
            {
                order[i][Weight1FieldName] = DBNull.Value;
                order[i][Weight2FieldName] = DBNull.Value;
                // The first point has no arriving leg, so its weights stay null.
                if (i == 0) continue;
                if (legs.TryGetValue((Key(order[i - 1]), Key(order[i])), out RouteResult leg))
                {
                    order[i][Weight1FieldName] = (double)leg.Weight;
                    order[i][Weight2FieldName] = (double)leg.AdditionalWeight;
                    ArcList.Add(leg);
                }
            }
        }

        /// <summary>
        /// Rows without a node id get a key built from "#" and their Index, so each stays distinct;
        /// rows that share a node id share every leg.
        /// </summary>
        string Key(DataRow r) => r.IsNull(NodeIDFieldName) ? "#" + r[IndexFieldName] : (string)r[NodeIDFieldName];

        /// <summary>Routes each leg of the current order over the network.</summary>
        public void CalcRouteWeights(bool optimizeAdditionalWeight)
        {
            Run(() =>
            {
                var order = Ordered();
                // Routes only consecutive pairs, n-1 legs in all, and replaces any cached leg for
                // those pairs.
                for (int i = 1; i < order.Count && !cancelled; i++)
                {
                    var route = Router.Route(Key(order[i - 1]), Key(order[i]), optimizeAdditionalWeight);
                    Keep(Key(order[i - 1]), Key(order[i]), route);
                    // The integer percentage never reaches 100: with 5 points the last leg reports
                    // 80.
                    Progress("Routing leg " + i + " of " + (order.Count - 1), 100 * i / order.Count);
                }
                UpdateWeights();
            });
        }

        void Keep(string from, string to, IList<RouteNode> route)
        {
            // An empty or null route stores nothing, which leaves that point's weights null after
            // UpdateWeights.
            if (route == null || route.Count == 0) return;
            // The leg takes both weights from the last node of the route and flattens its path
            // into x, y pairs.
            legs[(from, to)] = new RouteResult(from, to, route.Last().Weight, route.Last().AdditionalWeight,
                route.SelectMany(n => new[] { n.X, n.Y }).ToArray());
        }

        /// <summary>Finds a short order over network routes, improving it for the given number of passes.</summary>
        public void Optimise(bool useAdditionalWeight, int iterations)
        {
            Run(() =>
            {
                var rows = Ordered();
                var keys = rows.Select(Key).ToList();
                var cost = new double[rows.Count, rows.Count];
                // Builds a full directed cost matrix of n(n-1) entries, routing only the pairs
                // that are not yet cached.
                for (int i = 0; i < rows.Count && !cancelled; i++)
                {
                    for (int j = 0; j < rows.Count; j++)
                    {
                        if (i == j) continue;
                        if (!legs.ContainsKey((keys[i], keys[j])))
                            Keep(keys[i], keys[j], Router.Route(keys[i], keys[j], useAdditionalWeight));
                        // A pair with no route gets a very large finite cost, so nearest-neighbour
                        // picks it last; the weight chosen matches the one used for routing.
                        cost[i, j] = legs.TryGetValue((keys[i], keys[j]), out var leg) ? (useAdditionalWeight ? leg.AdditionalWeight : leg.Weight) : double.MaxValue / 4;
                    }
                    // This stops at 90; Order reports the final 100.
                    Progress("Routing from point " + (i + 1) + " of " + rows.Count, 90 * (i + 1) / rows.Count);
                }
                Order(rows, cost, iterations);
            });
        }

        /// <summary>As Optimise, over straight-line distances.</summary>
        public void CalcCrowsFlightWeights()
        {
            Run(() =>
            {
                var rows = Ordered();
                var pts = rows.Select(r => (x: Convert.ToDouble(r[XField]), y: Convert.ToDouble(r[YField]))).ToList();
                var cost = new double[rows.Count, rows.Count];
                for (int i = 0; i < rows.Count; i++)
                    for (int j = 0; j < rows.Count; j++)
                    {
                        // Plain Euclidean distance in the table's own coordinate units.
                        cost[i, j] = Math.Sqrt(Math.Pow(pts[i].x - pts[j].x, 2) + Math.Pow(pts[i].y - pts[j].y, 2));
                        // Overwrites any cached network leg with a two-vertex straight leg whose
                        // second weight is 0.
                        if (i != j)
                            legs[(Key(rows[i]), Key(rows[j]))] = new RouteResult(Key(rows[i]), Key(rows[j]), (float)cost[i, j], 0f,
                                new[] { (float)pts[i].x, (float)pts[i].y, (float)pts[j].x, (float)pts[j].y });
                    }
                // Always runs up to 10 improvement passes.
                Order(rows, cost, 10);
            });
        }

        void Run(Action job)
        {
            Busy = true;
            // The flag is cleared at the start of each job, and Busy is cleared in finally even
            // when the job throws.
            cancelled = false;
            try { job(); }
            finally { Busy = false; }
        }

        /// <summary>Nearest neighbour from the first point within each group, then 2-opt passes; groups keep their first-seen order.</summary>
        void Order(List<DataRow> rows, double[,] cost, int iterations)
        {
            var result = new List<int>();
            // With no usable group field every row falls into one group; GroupBy yields groups in
            // the order their first row appears in the current order.
            var groups = rows.Select((r, i) => (r, i)).GroupBy(t => string.IsNullOrEmpty(GroupFieldName) || !RouteDataTable.Columns.Contains(GroupFieldName) ? "" : Convert.ToString(t.r[GroupFieldName]));
            foreach (var g in groups)
            {
                var left = g.Select(t => t.i).ToList();
                // The first group starts at its first row in the current order; each later group
                // starts at its member closest to the last point already placed.
                var tour = new List<int> { result.Count > 0 ? left.OrderBy(i => cost[result.Last(), i]).First() : left[0] };
                left.Remove(tour[0]);
                while (left.Count > 0)
                {
                    int next = left.OrderBy(i => cost[tour.Last(), i]).First();
                    tour.Add(next);
                    left.Remove(next);
                }
                // Each pass tries every segment reversal and stops early once a pass finds no
                // improvement.
                for (int pass = 0; pass < iterations && !cancelled; pass++)
                {
                    bool better = false;
                    // Position 0 is never moved, so the start chosen above stays first; the path
                    // is open and has no return leg.
                    for (int a = 1; a < tour.Count - 1; a++)
                        for (int b = a + 1; b < tour.Count; b++)
                        {
                            // Cost is summed in both directions because it may be asymmetric: for
                            // tour 0,1,2,3 with a=1 and b=2, before is c01+c12+c23 and after is
                            // c02+c21+c13.
                            double before = cost[tour[a - 1], tour[a]] + (b + 1 < tour.Count ? cost[tour[b], tour[b + 1]] : 0);
                            double after = cost[tour[a - 1], tour[b]] + (b + 1 < tour.Count ? cost[tour[a], tour[b + 1]] : 0);
                            for (int k = a; k < b; k++) { before += cost[tour[k], tour[k + 1]]; after += cost[tour[k + 1], tour[k]]; }
                            // The small margin keeps ties and rounding noise from counting as an
                            // improvement and causing endless reversals.
                            if (after < before - 1e-9) { tour.Reverse(a, b - a + 1); better = true; }
                        }
                    if (!better) break;
                }
                result.AddRange(tour);
            }
            // The group tours are joined end to end and written back as the new Order values.
            Renumber(result.Select(i => rows[i]).ToList());
            UpdateWeights();
            Progress("Optimised " + rows.Count + " points", 100);
        }

        /// <summary>The index in ArcList of the arc arriving at the row, or -1.</summary>
        public int GetArcIndex(DataRow row)
        {
            string key = Key(row);
            // Finds the arc by its end key, so if several rows share a node id, the first matching
            // arc is returned.
            return ArcList.FindIndex(a => a.EndNodeID == key);
        }

        /// <summary>The arc arriving at the row as a link row (start and end coordinates), or null.</summary>
        public DataRow GetLinkRowData(DataRow row)
        {
            return GetLinkData(GetArcIndex(row), -1);
        }

        /// <summary>The arc at the index as a row of its start and end coordinates and weights; null outside the list.</summary>
        public DataRow GetLinkData(int arcIndex, int labelColumn)
        {
            if (arcIndex < 0 || arcIndex >= ArcList.Count) return null;
            var arc = ArcList[arcIndex];
            var t = new DataTable();
            // Four coordinate columns, filled in the row below with the start x, start y, end x
            // and end y of the arc.
            foreach (int id in new[] { -1931655628, -1931655624, -1931655636, -1931655598 })
                t.Columns.Add(StringTable.Get(id), typeof(double));
            t.Columns.Add(Weight1FieldName, typeof(double));
            t.Columns.Add(Weight2FieldName, typeof(double));
            var v = arc.Vertices;
            // Uses the first and last vertex pairs of the arc; the row belongs to a new table
            // built for each call.
            return t.Rows.Add(v[0], v[1], v[v.Length - 2], v[v.Length - 1], arc.Weight, arc.AdditionalWeight);
        }
    }
}
