/*
 * Joins the highlighted point geometries into one line string, closed line string or polygon per
 * group and adds the results to the active new-object layer. OnStartup sorts the points by X and
 * buckets them by the value of Column in each point's DataRow tag. It builds one MultiPoint per
 * bucket, or a MultiPointZ when any point is a PointZ, and turns each into a shape with
 * Geometry.ShortestLineStringBetweenPoints. When MakeDisjoint is set, the nested Cover class then
 * cuts overlapping shapes into separate pieces, and pieces shared by several groups are labelled
 * with all of those groups. The shapes are written with their group label, registered for undo and
 * kept in Geometries.
 */
using System;
using System.Collections.Generic;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.Forms.Draw;
using System.Linq;
using System.Data;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// All the work runs in OnStartup: one call does the whole conversion and then ends the
    /// command, whether the input is rejected, the build succeeds or it throws.
    /// </summary>
    public class LineOrPolyFromPointsCommand : DrawCommandBase

        
    {
        /// <summary>
        /// Shape built from each group; the numeric values are set explicitly, and the default 0
        /// (LineString) is what Type holds until it is assigned.
        /// </summary>
        public enum GeoType
        {
            LineString=0,
            ClosedLineString=1,
            Polygon=2
        }


        /// <summary>
        /// Attribute name used to group the points; when it is empty, all points form a single
        /// group keyed by the empty string.
        /// </summary>
        string _Column = "";

        /// <summary>
        /// Every shape this instance has created; each run appends to it and nothing clears it, so
        /// it grows if OnStartup runs more than once.
        /// </summary>
        List<Geometry> _Geometries = new List<Geometry>();
        public override string Name
        {
            get
            {
                return "LineOrPolyFromPoints";
            }
        }
        GeoType _Type;
        public GeoType Type
        {
            get { return _Type; }
            set { _Type = value; }
        }

        public string Column
        {
            get { return _Column; }
            set { _Column = value; }
        }
        /// <summary>
        /// When true, overlapping results are split into separate pieces before they are stored.
        /// </summary>
        public bool MakeDisjoint
        {
            get; set;
        }
        protected override void OnStartup()
        {
            // Without a target layer there is nowhere to store results, so the command ends before
            // any geometry is read.
            if (Manager.NewObjectlayer == null)
            {
                MessageBox.Show("Please select an active layer");
                FireOnEnded();
                return;
            }
            // Only Point and PointZ geometries are used and any other highlighted geometry is
            // ignored. The query is lazy, so Count() and each later loop enumerate it again.
            var Points = Manager.HighlightedGeometries().Where(g => (g.GeometryCode == GeometryTypeCode.POINT)|| (g.GeometryCode == GeometryTypeCode.POINT_Z));
            int Count = Points.Count();
            // Sorting by centroid X sets the order in which points enter each multipoint, so the
            // order handed to ShortestLineStringBetweenPoints does not depend on selection order.
            Points = Points.OrderBy(g => g.Centroid().X);

            // Returns the group key for a point: empty when no Column is set, when the tag is not
            // a DataRow or when the value is DBNull; "[Unknown column]" when the row's table lacks
            // the column; otherwise the value as text. For example, with Column "Zone" and rows
            // holding A, a and B, the keys are "A", "a" and "B", and the group dictionaries
            // compare them through CaseInsensitiveComparer.
            string GetGroup(Geometry geo)
            {
                if (string.IsNullOrWhiteSpace(_Column)) return "";
                DataRow gc = geo.Tag as DataRow;
                if (gc == null) return "";
                if (!gc.Table.Columns.Contains(_Column)) return "[Unknown column]";
                var v = gc[_Column];
                if (v == DBNull.Value) return "";
                return v.ToString();
}
            // Zero or one point cannot form a line, so both cases end the command with a message
            // before the wait cursor is set.
            if (Count == 0)
            {
                MessageBox.Show("No points selected");
                FireOnEnded();
                return;
            }
            if (Count == 1)
            {
                MessageBox.Show("Select at least two points");
                FireOnEnded();
                return;
            }
            Cursor.Current = Cursors.WaitCursor;
            try
            {
                // m3 stays true only when every point is a plain Point; a single PointZ sends the
                // whole selection through the Z branch, so every group uses the same geometry
                // types.
                bool m3 = true;
                foreach (var lg in Points)
                    if (lg.BaseObject().GeometryCode == GeometryTypeCode.POINT_Z)
                        m3 = false;
                // Maps each group key to its multipoint, stored as a plain Geometry so the
                // shape-building loop below can treat both branches alike.
                Dictionary<string, Geometry> dic = new Dictionary<string, Geometry>(new CaseInsensitiveComparer());

                // Create a multipoint from the points
                

                if (m3)
                {
                    Dictionary<string, MultiPoint> multiPoints = new Dictionary<string, MultiPoint>(new CaseInsensitiveComparer());
                    foreach (var lg in Points)
                    {
                        // Each point is appended to its group's multipoint, and the multipoint is
                        // created the first time its key appears; because Points is sorted, each
                        // multipoint receives its points in increasing X.
                        string gr = GetGroup(lg);
                        MultiPoint mp;
                        if (!multiPoints.TryGetValue(gr, out mp))
                        {
                            mp = new MultiPoint();
                            multiPoints[gr] = mp;
                        }
                        mp.AddPoint(lg.BaseObject() as BrireLix.Spatial.SqlServer.Point);
                    }

                    foreach (var kv in multiPoints)
                        dic[kv.Key] = kv.Value;

                }
                else
                {
                    Dictionary<string, MultiPointZ> multiPointsZ = new Dictionary<string, MultiPointZ>(new CaseInsensitiveComparer());
                    foreach (var lg in Points)
                    {
                        PointZ pz = lg.BaseObject() as PointZ;
                        if (pz == null) continue;
                        string gr = GetGroup(lg);
                        MultiPointZ mp;
                        if (!multiPointsZ.TryGetValue(gr, out mp))
                        {
                            mp = new MultiPointZ();
                            multiPointsZ[gr] = mp;
                        }
                        mp.AddPoint(pz);
                    }

                    foreach (var kv in multiPointsZ)
                        dic[kv.Key] = kv.Value;
                }

                // Convert the points to a line string
                List< Pair<string,Geometry>> pts = new List<Pair<string, Geometry>>();

                // One shape per group: Polygon wraps a closed line string, ClosedLineString asks
                // for a closed string, and LineString passes false so the string stays open. Each
                // pair carries the group key in Left and the shape in Right through the splitting
                // step.
                foreach (var it in dic)
                {
                    if (m3)
                    {
                        if (_Type == GeoType.Polygon)
                            pts.Add(new Pair<string, Geometry>(it.Key,new Polygon(Geometry.ShortestLineStringBetweenPoints(it.Value, true) as LineString)));
                        else
                            pts.Add(new Pair<string, Geometry>(it.Key, Geometry.ShortestLineStringBetweenPoints(it.Value, _Type != GeoType.LineString)));
                    }
                    else
                    {
                        if (_Type == GeoType.Polygon)
                            pts.Add(new Pair<string, Geometry>(it.Key, new PolygonZ(Geometry.ShortestLineStringBetweenPoints(it.Value, true) as LineStringZ)));
                        else
                            pts.Add(new Pair<string, Geometry>(it.Key,Geometry.ShortestLineStringBetweenPoints(it.Value, _Type != GeoType.LineString)));
                    }
                }

                // Make disjoint if required
                if (MakeDisjoint)
                {
                    if (m3)
                    {
                        // The octree inside Cover must span every shape, so the union of all their
                        // bounds is built before the first Add.
                        BoundingBox bds = BoundingBox.Null;
                        foreach (var pt in pts) bds.UnionWithBox(pt.Right.Bounds());
                        Cover cvr = new Cover(bds);
                        foreach (var pt in pts)
                        {
                            // Each Add cuts the incoming shape against the entries already stored,
                            // so pieces are formed in group order.
                            cvr.Add(pt.Right, pt.Left);
                        }
                        // The list is rebuilt from the cover, so afterwards it holds pieces rather
                        // than the original shapes; a region shared by groups A and B, added in
                        // that order, is labelled "B,A".
                        pts.Clear();
                        foreach (var ent in cvr.Entries)
                        {
                            pts.Add(new Pair<string, Geometry>(ent.ID, ent.Geo));
                        }
                


                    }
                    else
                    {
                        // For Z shapes, every shape is registered with one ProjectionContext
                        // before any is projected, so all are projected the same way. The cover
                        // works on the projected shapes, and each resulting piece is mapped back
                        // with ReverseProject.
                        ProjectionContext prj = new ProjectionContext();
                        foreach (var pt in pts) prj.Add(pt.Right);
                        BoundingBox bds = BoundingBox.Null;
                        foreach (var pt in pts) bds.UnionWithBox(prj.Project(pt.Right).Bounds());
                        Cover cvr = new Cover(bds);
                        foreach (var pt in pts)
                        {
                            cvr.Add(prj.Project(pt.Right), pt.Left);
                        }
                        pts.Clear();
                        foreach (var ent in cvr.Entries)
                        {
                            pts.Add(new Pair<string, Geometry>(ent.ID, prj.ReverseProject(ent.Geo)));
                        }

                    }
                }
                
                // Create new geometries on drawing layer
                DataTable dt = Manager.NewObjectlayer.Data as DataTable;
                // Chooses the label column on the target table: the grouping column when the table
                // has it, otherwise Description when present, otherwise no label is written. With
                // an empty Column, Contains("") is false, so the Description fallback applies.
                string nb = _Column;
                if (dt == null) nb = null;
                else if (!dt.Columns.Contains(nb))
                {
                    if (dt.Columns.Contains("Description")) nb = "Description";
                    else nb = null;
                }
                foreach (var pt in pts)
                {
                    // The result of AddGeometry is used as the new row; its label is the group
                    // key, or a comma-joined list of keys for a shared piece.
                    DataRow df = Manager.NewObjectlayer.AddGeometry(pt.Right) as DataRow;
                    if (nb != null) df[nb] = pt.Left;
                }
                _Geometries.AddRange(pts.Select(i => i.Right));
                // All shapes of this run go into one undo entry, described for example as "Make
                // Polygon".
                Manager.SetUndoRows(UndoItem.State.Added, pts.Select(i => i.Right), "Make " + _Type.ToString());


                // Refresh scene
                Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                // Any exception is reported, and execution continues below to reset the cursor and
                // end the command.
                MessageBox.Show("Failed: " + ex.Message);
            }
            Cursor.Current = Cursors.Default;
            this.FireOnEnded();
        }

        /// <summary>
        /// Returns the accumulated list itself, not a copy, so a caller holding it sees shapes
        /// added by later runs.
        /// </summary>
        public IList<Geometry> Geometries
        {
            get
            {
                return _Geometries;
            }
        }

        /// <summary>
        /// Keeps labelled pieces in an Octree keyed by their bounds. Add splits an incoming
        /// geometry against every stored piece it intersects, so each overlap becomes a piece of
        /// its own.
        /// </summary>
        class Cover
        {
            Octree<Entry> _Entries;

            public Cover(BoundingBox bounds)
            {
                _Entries = new Octree<Entry>(bounds);
            }

            public IEnumerable<Entry> Entries
            {
                get {
                    return _Entries.AllEntries;
                }
            }

            public void Clear()
            {
                _Entries.Clear();
            }

            /// <summary>
            /// Starts a fresh, empty index over the given bounds.
            /// </summary>
            public void Clear(BoundingBox bds)
            {
                _Entries = new Octree<Entry>(bds);
            }

            /// <summary>
            /// Rem1 and Rem2 are scratch slots filled during Add: the overlap with the incoming
            /// geometry, and the part of this entry that lies outside it.
            /// </summary>
            public class Entry
            {
                public string ID { get; set; }
                public Geometry Geo { get; set; }
                public Geometry Rem1 { get; set; }
                public Geometry Rem2 { get; set; }

            }
   
            public void Add(Geometry geo, string id)
            {
                // The first geometry has nothing to cut against, so it is stored whole.
                if (_Entries.Count==0)
                {
                    _Entries.Add(geo.Bounds(), new Entry() { Geo = geo, ID = id });
                    return;
                }
                // rem is a clone of the incoming geometry, and each stored piece it overlaps is
                // subtracted from it in turn.
                Geometry rem = geo.Clone();
                List<Entry> rem2 = new List<Entry>();
                    // Find all the existing entries in the index that overlap with the geometry... we need to work out the best way to split them up.
                foreach (Entry en in _Entries.TouchingBounds(geo.Bounds()))
                {
                    Geometry inter = en.Geo.Intersection(geo);
                    // Bounds that merely touch can still give an empty intersection; only a result
                    // with vertices counts as overlap.
                    if (inter.VertexCount > 0)
                    {
                        en.Rem1 = inter;
                        en.Rem2 = en.Geo.Difference(geo);
                        rem = rem.Difference(en.Geo);
                        rem2.Add(en);
                    }
                }
                // Any remainder is added as a new entry
                if (rem2.Count >= 0 && rem.VertexCount > 0)
                {
                    // The part of the new geometry that overlapped nothing keeps the new id; if
                    // the new geometry lies wholly inside stored pieces, rem has no vertices and
                    // nothing is added here.
                    _Entries.Add(rem.Bounds(), new Entry() { ID = id, Geo = rem });
                }
                // Overlapped entries are replaced only after the TouchingBounds scan, so the index
                // is not changed while it is being enumerated. Each is removed under its old
                // bounds and replaced by two pieces: the part outside the new geometry, which
                // keeps its id, and the overlap, whose id joins both labels.
                foreach (var en in rem2)
                {
                    _Entries.Remove( en.Geo.Bounds(),  en);
                    _Entries.Add( en.Rem2.Bounds(), new Entry() { Geo = en.Rem2, ID = en.ID });
                    _Entries.Add( en.Rem1.Bounds(), new Entry() { Geo = en.Rem1, ID = aka(en.ID, id) });
                }
            }

            /// <summary>
            /// Joins two labels: if s already is one of the comma-separated names in to, compared
            /// case-insensitively under the current culture, to is returned unchanged; otherwise s
            /// is appended after a comma. For example, aka("A", "B") gives "B,A", and
            /// aka("A", "B,A") stays "B,A".
            /// </summary>
            internal static string aka( string s,  string to)
            {
                if (!to.Split(',').Contains(s, StringComparer.CurrentCultureIgnoreCase))
                {
                    return to + "," + s;
                }
                return to;
            }

            public void Remove(Entry ent)
            {
                _Entries.Remove(ent.Geo.Bounds(), ent);

            }
        }        
    }
}
