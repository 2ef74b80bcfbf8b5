using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using BrireLix.Spatial.RoutingDB;
using OsmSharp;
using OsmSharp.Streams;
using OsmSharp.Tags;

namespace BrireLix.Routing.Network
{
    /// <summary>
    /// Fills a Router from link data: shape files, a layer's table or SQL queries. A link record
    /// either names its start and end nodes (placed at the ends of its line), or, when made
    /// routable, its line is added as geometry and split where it meets other lines. Weights come
    /// from a column, a script over the record, or else the line's length.
    /// </summary>
    public class NetworkBuilder
    {
        public delegate void ProgressDelegate(string msg, int percentComplete);
        public event ProgressDelegate BuildNetworkProgress;

        readonly Router router;
        volatile bool cancelled;

        public NetworkBuilder(Router router)
        {
            this.router = router;
        }

        public void CancelBuildNetwork()
        {
            cancelled = true;
        }

        void Progress(string msg, int percent)
        {
            BuildNetworkProgress?.Invoke(msg, percent);
        }

        /// <summary>The builds run on a task: a failure ends the build with its message, at 100%.</summary>
        void Guard(Action build)
        {
            try
            {
                build();
            }
            catch (Exception ex)
            {
                Progress("Error building network: " + ex.Message, 100);
            }
        }

        public void BuildNetworkFromShapeFile(ShapeFile sfLinks, DBaseFile dbfLinks, NetworkColumns cols, ShapeFile sfNodes = null, DBaseFile dbfNodes = null)
        {
            Guard(() =>
            {
                if (sfNodes != null && dbfNodes != null && cols.ID >= 0)
                {
                    var nodes = ReadShapeFile(sfNodes, dbfNodes);
                    int geo = nodes.Columns.Count - 1;
                    foreach (DataRow r in nodes.Rows)
                        if (r[geo] is Geometry g && !r.IsNull(cols.ID))
                        {
                            var p = Vertices(g).First();
                            router.Add(Convert.ToString(r[cols.ID]), (float)p.X, (float)p.Y);
                        }
                }
                AddRecords(ReadShapeFile(sfLinks, dbfLinks), cols, true, false, cols.MakeRoutable, 0);
            });
        }

        public void AppendNetworkFromShapeFile(ShapeFile sfLinks, DBaseFile dbfLinks, NetworkColumns cols)
        {
            Guard(() => AddRecords(ReadShapeFile(sfLinks, dbfLinks), cols, true, false, cols.MakeRoutable, 0));
        }

        /// <summary>The records of a shape file and its dBase file; the geometry is the last column.</summary>
        static DataTable ReadShapeFile(ShapeFile sf, DBaseFile dbf)
        {
            var table = new DataTable();
            dbf?.AddColumns(table);
            table.Columns.Add("Shape", typeof(Geometry));
            sf.MoveToFirstShape();
            Geometry g;
            for (int i = 0; (g = sf.ReadNext()) != null; i++)
            {
                var values = new List<object>();
                if (dbf != null && i < dbf.RecordCount)
                {
                    dbf.RecordNumber = i;
                    values.AddRange(dbf.GetValues());
                }
                else if (dbf != null) values.AddRange(new object[table.Columns.Count - 1]);
                values.Add(g);
                table.Rows.Add(values.ToArray());
            }
            return table;
        }

        /// <summary>
        /// Adds a link per record of the table (its geometry column is the first of type Geometry).
        /// Links run both ways when twoWay or not oneWay; a record whose one-way column holds the
        /// one-way value runs one way only. A positive maxSegLength snaps nodes within it.
        /// </summary>
        public void BuildNetworkFromDataTable(DataTable dt, NetworkColumns cols, bool twoWay, bool oneWay, bool makeRoutable, double maxSegLength)
        {
            Guard(() => AddRecords(dt, cols, twoWay, oneWay, makeRoutable, maxSegLength));
        }

        void AddRecords(DataTable dt, NetworkColumns cols, bool twoWay, bool oneWay, bool makeRoutable, double maxSegLength)
        {
            cancelled = false;
            DataColumn geoCol = dt.Columns.Cast<DataColumn>().FirstOrDefault(c => typeof(Geometry).IsAssignableFrom(c.DataType));
            if (geoCol == null)
                throw new ArgumentException("The table has no geometry column.");
            if (maxSegLength > 0)
                router.NodeTolerance = (float)maxSegLength;
            var rows = dt.Rows.Cast<DataRow>().Where(r => r[geoCol] is Geometry).ToList();
            if (makeRoutable)
            {
                var bounds = new BoundingBox(rows.SelectMany(r => Vertices((Geometry)r[geoCol])));
                router.CreateLinkIndex(new BoundingBox2D(new SPoint2D(bounds.Lower.X - 1, bounds.Lower.Y - 1), new SPoint2D(bounds.Upper.X + 1, bounds.Upper.Y + 1)));
            }
            var scripts = new ScriptWeights(dt, cols);
            for (int i = 0; i < rows.Count && !cancelled; i++)
            {
                DataRow row = rows[i];
                if (!scripts.Include(row))
                    continue;
                var geo = (Geometry)row[geoCol];
                var pts = Vertices(geo).ToList();
                if (pts.Count < 2)
                    continue;
                if (cols.Reverse)
                    pts.Reverse();
                float length = (float)geo.Length();
                float w1 = scripts.First(row, length);
                float w2 = scripts.Second(row, length);
                string name = cols.NameColumn >= 0 && cols.NameColumn < dt.Columns.Count ? Convert.ToString(row[cols.NameColumn]) : string.Empty;
                bool both = twoWay || !oneWay;
                if (cols.OneWayColumn >= 0 && cols.OneWayColumn < dt.Columns.Count)
                    both = !string.Equals(Convert.ToString(row[cols.OneWayColumn]).Trim(), cols.OneWayValue?.Trim(), StringComparison.OrdinalIgnoreCase);
                float[] verts = pts.SelectMany(p => new[] { (float)p.X, (float)p.Y }).ToArray();
                if (makeRoutable)
                {
                    router.AddGeometry(verts, w1, w2, name, both);
                }
                else
                {
                    string from = Convert.ToString(row[cols.StartNode]), to = Convert.ToString(row[cols.EndNode]);
                    if (router.LookupIndex(from) < 0) router.Add(from, verts[0], verts[1]);
                    if (router.LookupIndex(to) < 0) router.Add(to, verts[verts.Length - 2], verts[verts.Length - 1]);
                    router.Add(from, to, w1, w2, name, verts);
                    if (both)
                    {
                        pts.Reverse();
                        router.Add(to, from, w1, w2, name, pts.SelectMany(p => new[] { (float)p.X, (float)p.Y }).ToArray());
                    }
                }
                if (i % 1000 == 0)
                    Progress("Building network: " + i.ToString("#,##0") + " of " + rows.Count.ToString("#,##0") + " records", (int)(99.0 * i / rows.Count));
            }
            Progress(cancelled ? "Network build cancelled" : "Created network with " + router.NodeCount.ToString("#,##0") + " vertices and " + router.LinkCount.ToString("#,##0") + " links", 100);
        }

        /// <summary>
        /// Nodes from nodeSql (id, x, y) and links from linkSql (from id, to id, first weight,
        /// second weight), as the default settings' queries return them.
        /// </summary>
        public void BuildNetworkFromSql(string connectionString, string linkSql, string nodeSql)
        {
            Guard(() => ReadSql(connectionString, linkSql, nodeSql));
        }

        void ReadSql(string connectionString, string linkSql, string nodeSql)
        {
            cancelled = false;
            using (var con = new SqlConnection(connectionString))
            {
                con.Open();
                int n = 0;
                using (var cmd = new SqlCommand(nodeSql, con))
                using (var rd = cmd.ExecuteReader())
                    while (rd.Read() && !cancelled)
                    {
                        router.Add(Convert.ToString(rd[0]), Convert.ToSingle(rd[1]), Convert.ToSingle(rd[2]));
                        if (++n % 10000 == 0) Progress("Nodes read: " + n.ToString("#,##0"), 0);
                    }
                n = 0;
                using (var cmd = new SqlCommand(linkSql, con))
                using (var rd = cmd.ExecuteReader())
                    while (rd.Read() && !cancelled)
                    {
                        router.Add(Convert.ToString(rd[0]), Convert.ToString(rd[1]), Convert.ToSingle(rd[2]), rd.FieldCount > 3 ? Convert.ToSingle(rd[3]) : 0f);
                        if (++n % 10000 == 0) Progress("Links read: " + n.ToString("#,##0"), 50);
                    }
            }
            Progress(cancelled ? "Network build cancelled" : "Created network with " + router.NodeCount.ToString("#,##0") + " vertices and " + router.LinkCount.ToString("#,##0") + " links", 100);
        }

        /// <summary>
        /// OpenStreetMap PBF input (read by OsmSharp): each way is cut at the nodes it shares with other
        /// ways and, with a positive maxSegLength, where a piece reaches that length (in the file's
        /// longitude/latitude units). Each piece is a link between its end nodes (named by their OSM ids),
        /// weighted by the distance and time scripts over the way's tags and the piece's length; a way
        /// tagged oneway=yes runs one way. Tags named like the builder's own columns (from, to, Shape) are not read.
        /// </summary>
        public void BuildNetworkFromOsmPbfFile(string pbfFileName, double maxSegLength, string distanceScript, string timeScript)
        {
            Guard(() =>
            {
                var nodes = new Dictionary<long, SPoint3D>();
                var ways = new List<Way>();
                using (var stream = File.OpenRead(pbfFileName))
                    foreach (OsmGeo g in new PBFOsmStreamSource(stream))
                        if (g is Node n && n.Longitude.HasValue && n.Latitude.HasValue)
                            nodes[n.Id.Value] = new SPoint3D(n.Longitude.Value, n.Latitude.Value, 0);
                        else if (g is Way w && w.Nodes != null)
                            ways.Add(w);
                var uses = ways.SelectMany(w => w.Nodes.Distinct()).GroupBy(id => id).ToDictionary(u => u.Key, u => u.Count());
                var table = new DataTable();
                var own = new[] { "from", "to", "Shape" }; // the builder's columns: a tag named like one is left out
                table.Columns.Add("from");
                table.Columns.Add("to");
                foreach (string key in ways.SelectMany(w => w.Tags ?? Enumerable.Empty<Tag>()).Select(t => t.Key).Distinct().Except(own))
                    table.Columns.Add(key);
                table.Columns.Add("Shape", typeof(Geometry));
                foreach (Way w in ways)
                {
                    var ids = w.Nodes.Where(nodes.ContainsKey).ToList();
                    double length = 0;
                    for (int start = 0, i = 1; i < ids.Count; i++)
                    {
                        length += nodes[ids[i - 1]].DistanceTo(nodes[ids[i]]);
                        if (i < ids.Count - 1 && uses[ids[i]] < 2 && (maxSegLength <= 0 || length < maxSegLength))
                            continue;
                        DataRow row = table.NewRow();
                        row["from"] = ids[start];
                        row["to"] = ids[i];
                        foreach (Tag t in (w.Tags ?? Enumerable.Empty<Tag>()).Where(t => !own.Contains(t.Key)))
                            row[t.Key] = t.Value;
                        row["Shape"] = new LineStringZ(ids.Skip(start).Take(i - start + 1).Select(id => nodes[id]).ToArray());
                        table.Rows.Add(row);
                        start = i;
                        length = 0;
                    }
                }
                var cols = new NetworkColumns { StartNode = 0, EndNode = 1, NameColumn = table.Columns.IndexOf("name"), OneWayColumn = table.Columns.IndexOf("oneway"), OneWayValue = "yes",
                    FirstWeightUseScript = true, FirstWeightScript = distanceScript, SecondWeightUseScript = true, SecondWeightScript = timeScript };
                AddRecords(table, cols, false, false, false, 0);
            });
        }

        /// <summary>The vertices of a point or line geometry, in order.</summary>
        internal static IEnumerable<SPoint3D> Vertices(Geometry g)
        {
            return g is IVertexEnumerable v ? v.Vertices : Enumerable.Empty<SPoint3D>();
        }
    }
}
