using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using BrireLix.Spatial.RoutingDB;

namespace RoutingDBControls
{
    /// <summary>
    /// Runs the routing screens' table jobs on a task: routes from one node to every record (or
    /// from every record to one node), the weights of a route to each record, and drive-time
    /// surfaces around each record. Records are placed on the network at the node nearest their
    /// geometry, or else by the node id in their first column. Each job ends in its completed
    /// event with the result table and the time taken, or in ErrorOccured.
    /// </summary>
    public class BackgroundRouter : BackgroundWorker
    {
        public delegate void CompletedDelegate(DataTable table, long period);

        public event CompletedDelegate BulkRouteCompleted;
        public event CompletedDelegate CalcWeightsCompleted;
        public event CompletedDelegate CreateTinZsCompleted;

        void Run(Func<DataTable> job, Func<CompletedDelegate> completed)
        {
            _CancellationTokenSource = new System.Threading.CancellationTokenSource();
            var token = _CancellationTokenSource.Token;
            Task.Factory.StartNew(() =>
            {
                var sw = Stopwatch.StartNew();
                try
                {
                    DataTable result = job();
                    if (!token.IsCancellationRequested)
                        completed()?.Invoke(result, sw.ElapsedMilliseconds);
                }
                catch (Exception e)
                {
                    OnErrorOccured(e);
                }
            }, token);
        }

        static Router.RouteMode Mode(ucRouting.RouteMode mode)
        {
            return mode == ucRouting.RouteMode.Dijkstra ? Router.RouteMode.Dijkstra : Router.RouteMode.AStar;
        }

        bool Cancelled => _CancellationTokenSource.IsCancellationRequested;

        static string NodeOf(DataRow row, int geomCol, Router router)
        {
            if (geomCol >= 0 && row[geomCol] is Geometry g)
            {
                var c = g.Centroid() as PointZ;
                var p = c != null ? c.Location : g.Bounds().Center();
                return router.LookupID((float)p.X, (float)p.Y);
            }
            return Convert.ToString(row[0]);
        }

        static DataTable ResultTable(DataTable source, bool preserveOriginal, bool includeGeometry)
        {
            var table = preserveOriginal ? source.Clone() : new DataTable(source.TableName);
            if (!preserveOriginal)
                table.Columns.Add("NodeID", typeof(string));
            table.Columns.Add("weight1", typeof(double));
            table.Columns.Add("weight2", typeof(double));
            if (includeGeometry)
                table.Columns.Add("Route", typeof(Geometry));
            return table;
        }

        static Geometry RouteLine(IList<RouteNode> route)
        {
            return new LineStringZ(route.Select(n => new SPoint3D(n.X, n.Y, 0)).ToArray());
        }

        /// <summary>
        /// A route per record, from fromNode (singleToMany) or to toNode; unrouted records get no
        /// weights. With reorder the results come nearest first.
        /// </summary>
        public void BulkRoute(bool reorder, bool preserveOriginal, bool singleToMany, DataTable dataTable, string fromNode, string toNode,
            ucRouting.RouteMode mode, Router router, bool useGeometry, int geomCol, bool includeGeometry)
        {
            Run(() =>
            {
                var result = ResultTable(dataTable, preserveOriginal, includeGeometry);
                int n = dataTable.Rows.Count;
                for (int i = 0; i < n && !Cancelled; i++)
                {
                    DataRow row = dataTable.Rows[i];
                    string node = NodeOf(row, useGeometry ? geomCol : -1, router);
                    var route = singleToMany ? router.Route(fromNode, node, true, Mode(mode)) : router.Route(node, toNode, true, Mode(mode));
                    DataRow r = result.NewRow();
                    if (preserveOriginal) r.ItemArray = row.ItemArray; else r["NodeID"] = node;
                    if (route != null && route.Count > 0)
                    {
                        r["weight1"] = route.Last().Weight;
                        r["weight2"] = route.Last().AdditionalWeight;
                        if (includeGeometry) r["Route"] = RouteLine(route);
                    }
                    result.Rows.Add(r);
                    OnStatusAlert("Routing " + (i + 1).ToString("#,##0") + " of " + n.ToString("#,##0"), (int)(100.0 * (i + 1) / n));
                }
                if (reorder)
                {
                    var ordered = result.Clone();
                    foreach (var r in result.Rows.Cast<DataRow>().OrderBy(r => r.IsNull("weight1") ? double.MaxValue : (double)r["weight1"]))
                        ordered.ImportRow(r);
                    result = ordered;
                }
                return result;
            }, () => BulkRouteCompleted);
        }

        /// <summary>A copy of the table with the weights of the route from fromNode to each record.</summary>
        public void CalcWeightsToPoint(DataTable dt, int geoCol, string fromNode, bool optimizeAdditionalWeight, ucRouting.RouteMode mode, Router router)
        {
            Run(() =>
            {
                var result = ResultTable(dt, true, false);
                int n = dt.Rows.Count;
                for (int i = 0; i < n && !Cancelled; i++)
                {
                    DataRow row = dt.Rows[i];
                    var route = router.Route(fromNode, NodeOf(row, geoCol, router), optimizeAdditionalWeight, Mode(mode));
                    DataRow r = result.NewRow();
                    r.ItemArray = row.ItemArray;
                    if (route != null && route.Count > 0)
                    {
                        r["weight1"] = route.Last().Weight;
                        r["weight2"] = route.Last().AdditionalWeight;
                    }
                    result.Rows.Add(r);
                    OnStatusAlert("Calculating " + (i + 1).ToString("#,##0") + " of " + n.ToString("#,##0"), (int)(100.0 * (i + 1) / n));
                }
                return result;
            }, () => CalcWeightsCompleted);
        }

        /// <summary>
        /// For each record (only selected geometries when asked), a surface (a TIN) over the nodes
        /// within range of its nearest node, with the chosen weight as height, in a column named
        /// after contourVariable.
        /// </summary>
        public void CreateTinZs(DataTable dt, int geoCol, bool useWeight2, string contourVariable, Router router, double range, bool selectedGeometries)
        {
            Run(() =>
            {
                var result = dt.Clone();
                result.Columns.Add(contourVariable, typeof(Geometry));
                var rows = dt.Rows.Cast<DataRow>().Where(r => r[geoCol] is Geometry g && (!selectedGeometries || g.Selected)).ToList();
                for (int i = 0; i < rows.Count && !Cancelled; i++)
                {
                    var weights = router.GetWeightsInRange(NodeOf(rows[i], geoCol, router), range, useWeight2);
                    var pts = weights.Select(w => new SPoint3D(w.X, w.Y, useWeight2 ? w.AdditionalWeight : w.Weight)).ToArray();
                    DataRow r = result.NewRow();
                    r.ItemArray = rows[i].ItemArray.Concat(new object[] { pts.Length >= 3 ? Geometry.BuildTinFromPoints(new MultiPointZ(pts), new SPoint3D(0, 0, 1)) : null }).ToArray();
                    result.Rows.Add(r);
                    OnStatusAlert("Drive time surface " + (i + 1).ToString("#,##0") + " of " + rows.Count.ToString("#,##0"), (int)(100.0 * (i + 1) / rows.Count));
                }
                return result;
            }, () => CreateTinZsCompleted);
        }
    }
}
