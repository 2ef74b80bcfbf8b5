/*
 * Reads MapInfo .TAB layers feature by feature into DataRows. Each row holds a Geometry in its
 * first column and the fields of the .dat attribute file next to the .tab in the remaining
 * columns. Open loads the layer, starts a feature enumerator, opens the attribute file, builds the
 * table schema and reads any .prj text as WKT. Read then advances the enumerator and fills a new
 * row on each call. Region parts are grouped into polygons with holes by nesting depth.
 */
using AlviRen.MapObjects.MapInfo;

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;

namespace BrireLix.Spatial
{
    /// <summary>
    /// Class for reading properties and geometries of Mapinfo files.
    /// </summary>
    public class MapFileAccessor : IDisposable
    {
        DBaseFile _dbf;
        DataTable _table;
        Layer _layer;
        /// <summary>
        /// Read advances this enumerator and nothing here rewinds it, so reading from the start
        /// again needs another Open.
        /// </summary>
        System.Collections.IEnumerator _fenum;
        /// <summary>
        /// Holds the last row returned by Read, or a blank row after Open; it is exposed as
        /// CurrentRow.
        /// </summary>
        DataRow _row;
        string _projectionWKT = "";

        /// <summary>
        /// Creates an accessor with no file opened.
        /// </summary>
        public MapFileAccessor()
        {
        }

        /// <summary>
        /// The data table that contains the geometry and properties.
        /// </summary>
        public DataTable DataTable
        {
            get { return _table; }
        }

        /// <summary>
        /// The projection in WKT format.
        /// </summary>
        public string ProjectionWKT
        {
            get { return _projectionWKT; }
            set { _projectionWKT = value; }
        }

        /// <summary>
        /// Only a path ending in .tab, in any case, has an attribute file: roads.TAB gives
        /// roads.dat. Any other path gives null, and the table then holds only the Geometry column.
        /// </summary>
        static string _DataFilename(string path)
        {
            if (path.EndsWith(".tab", StringComparison.CurrentCultureIgnoreCase)) return Path.ChangeExtension(path, "dat");
            else return null;
        }

        /// <summary>
        /// Opens the specified .TAB file and prepares for reading.
        /// </summary>
        /// <param name="path">The path of the MapInfo .TAB file to load.</param>
        public void Open(string path)
        {
            // Closing first releases any previous attribute file and table, so Open can be called
            // repeatedly.
            Close();
            _layer = Layer.GetByName(path);
            _fenum = _layer.Features.GetEnumerator();
            string df = _DataFilename(path);
            if (df != null)
            {
                _dbf = new DBaseFile();
                _dbf.OpenRead(df);
            }
            _table = new DataTable();
            // Geometry must stay column 0, because Read writes attribute field i to column i + 1.
            _table.Columns.Add("Geometry", typeof(Geometry));
            if (_dbf != null) _dbf.AddColumns(_table);
            _row = _table.NewRow();
            string sf = Path.ChangeExtension(path, "prj");
            // Cleared first so a projection from a previously opened file does not remain.
            _projectionWKT = "";
            if (File.Exists(sf))
            {
                ProjectionWKT = File.ReadAllText(sf);
            }
        }

        /// <summary>
        /// Saves the projection to the file with the same name but .prj extension.
        /// </summary>
        /// <param name="filename">The path of the .tab file.</param>
        public void SaveProjection(string filename)
        {
            string pf = Path.ChangeExtension(filename, "prj");
            if (!string.IsNullOrEmpty(_projectionWKT))
            {
                // Removes each AUTHORITY[...] clause, together with the comma before it, from the
                // text that is written.
                System.Text.RegularExpressions.Regex r = new System.Text.RegularExpressions.Regex(@",\s*AUTHORITY\s*\[[^\]]*\]", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                File.WriteAllText(pf, r.Replace(_projectionWKT, ""));
            }
            else
            {
                // With no projection set, any existing .prj beside the file is deleted rather than
                // left in place.
                if (File.Exists(pf)) File.Delete(pf);
            }
        }

        /// <summary>
        /// Closes the loaded file and releases memory.
        /// </summary>
        public void Close()
        {
            if (_layer != null)
            {
                _layer = null;
            }
            if (_dbf != null)
            {
                _dbf.Close();
                _dbf = null;
            }
            if (_table != null)
            {
                _table.Dispose();
                _table = null;
            }
            _row = null;
        }

        /// <summary>
        /// Converts a feature to a Geometry according to its type. A collection holding one item is
        /// returned as that item, and unhandled types give a clone of Geometry.Null.
        /// </summary>
        Geometry _Geometry(Feature f)
        {
            switch (f.Type)
            {
                case FeatureType.TABFC_Region:
                    MultiPolygon mp = new MultiPolygon();
                    List<List<Vertex>> rings = new List<List<Vertex>>();
                    foreach (Part p in f.Parts)
                    {
                        List<Vertex> ring = new List<Vertex>();
                        foreach (Vertex v in p.Vertices) ring.Add(v);
                        rings.Add(ring);
                    }
                    // A part nested inside an odd number of other parts is a hole of the part
                    // directly enclosing it; the others become separate polygons.
                    int[] depth = new int[rings.Count];
                    // depth[i] counts how many other parts contain the first vertex of part i. For
                    // an outer ring A holding a hole B, which holds an island C, the depths are 0,
                    // 1 and 2. A becomes a polygon with hole B, and C becomes a separate polygon.
                    // An empty part gets depth 0 and becomes its own polygon.
                    for (int i = 0; i < rings.Count; i++)
                        for (int j = 0; j < rings.Count; j++)
                            if (i != j && rings[i].Count > 0 && _Inside(rings[i][0], rings[j])) depth[i]++;
                    for (int i = 0; i < rings.Count; i++)
                    {
                        // Parts at odd depth are holes; they are attached to their enclosing shell
                        // in the loop below and are not emitted alone.
                        if (depth[i] % 2 != 0) continue;
                        List<LineString> ls = new List<LineString>();
                        ls.Add(_Ring(rings[i]));
                        for (int k = 0; k < rings.Count; k++)
                            if (depth[k] == depth[i] + 1 && rings[k].Count > 0 && _Inside(rings[k][0], rings[i])) ls.Add(_Ring(rings[k]));
                        mp.Objects.Add(new Polygon(ls.ToArray()));
                    }
                    if (mp.Objects.Count == 1) return mp[0];
                    else return mp;
                case FeatureType.TABFC_Polyline:
                    MultiLineString ml = new MultiLineString();
                    foreach (Part p in f.Parts)
                    {
                        LineString l = new LineString();
                        foreach (Vertex v in p.Vertices) l.Add(new SPoint2D(v.X, v.Y));
                        ml.Objects.Add(l);
                    }
                    if (ml.Objects.Count == 1) return ml[0];
                    else return ml;
                case FeatureType.TABFC_Point:
                    MultiPoint point = new MultiPoint();
                    // The vertices of every part are flattened into one MultiPoint.
                    foreach (Part p in f.Parts) foreach (Vertex v in p.Vertices) point.Add(new Point(new SPoint2D(v.X, v.Y)));
                    if (point.Objects.Count == 1) return point[0];
                    else return point;
                // Each part becomes its own MultiPoint inside a GeometryCollection.
                case FeatureType.TABFC_MultiPoint:
                    GeometryCollection gc = new GeometryCollection();
                    foreach (Part p in f.Parts)
                    {
                        MultiPoint p1 = new MultiPoint();
                        foreach (Vertex v in p.Vertices) p1.Add(new Point(new SPoint2D(v.X, v.Y)));
                        gc.Objects.Add(p1);
                    }
                    if (gc.Objects.Count == 1) return gc[0];
                    else return gc;
                default:
                    return Geometry.Null.Clone();
            }
        }

        static LineString _Ring(List<Vertex> ring)
        {
            LineString l = new LineString();
            foreach (Vertex v in ring) l.Add(new SPoint2D(v.X, v.Y));
            return l;
        }

        /// <summary>
        /// Even-odd ray test: a ray is cast from pt toward +X and the result flips for each edge it
        /// crosses. The first condition keeps only edges whose ends lie on opposite sides of pt.Y,
        /// which also keeps the divisor from being zero. Because j trails i, the closing edge is
        /// tested too. For the square (0,0)-(2,2), pt (1,1) crosses only the right edge and is
        /// inside.
        /// </summary>
        static bool _Inside(Vertex pt, List<Vertex> ring)
        {
            bool inside = false;
            for (int i = 0, j = ring.Count - 1; i < ring.Count; j = i++)
            {
                if ((ring[i].Y > pt.Y) != (ring[j].Y > pt.Y) &&
                    pt.X < (ring[j].X - ring[i].X) * (pt.Y - ring[i].Y) / (ring[j].Y - ring[i].Y) + ring[i].X)
                    inside = !inside;
            }
            return inside;
        }

        /// <summary>
        /// Reads the next properties and geometry from the MapInfo file.
        /// </summary>
        /// <returns>The row read, or <c>null</c> if there are no more features.</returns>
        public DataRow Read()
        {
            int r;
            Feature f;
            do
            {
                // Features with an Id of 0 or less are skipped, and null is returned once the
                // enumerator is exhausted.
                if (!_fenum.MoveNext()) return null;
                f = _fenum.Current as Feature;
                r = f.Id;
            } while (r <= 0);
            // A new row is built from the table's schema on each call; it is not added to the
            // table's Rows.
            _row = _table.NewRow();
            _row[0] = _Geometry(f);
            if (_dbf != null)
            {
                // Feature Ids start at 1, so Id 1 reads attribute record 0.
                _dbf.RecordNumber = r - 1;
                for (int i = 0; i < _dbf.Fields.Count; i++)
                {
                    DBaseFile.Field fld = _dbf.Fields[i];
                    _row[i + 1] = fld.Value;
                }
            }
            return _row;
        }

        /// <summary>
        /// Gets the current row.
        /// </summary>
        public DataRow CurrentRow
        {
            get { return _row; }
        }

        public void Dispose()
        {
            Close();
        }
    }

}
