/*
 * Builds line strings, closed line strings or polygons from highlighted point geometries and adds
 * them to the new-object layer. OnStartup keeps only Point and PointZ geometries, sorts them by Y,
 * and groups them by the text GetValue reads from each point's DataRow. It then joins each group's
 * points with Geometry.ShortestLineStringBetweenPoints. When MakeDisjoint is set, the results are
 * passed through an OctreeIndex, and 3D results are projected through a ProjectionContext first.
 * Each result becomes a row whose match column receives the group key, is recorded for undo, and
 * is appended to the list that Geometries returns. The command needs Manager.NewObjectlayer and at
 * least two highlighted points.
 */
using DevExpress.Export;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// A command to create lines or polys from selected database points
    /// </summary>
    public partial class LineOrPolyFromPointsCommand : DrawCommandBase
    {
        /// <summary>
        /// For ClosedLineString and Polygon the closing flag passed to
        /// ShortestLineStringBetweenPoints is true; Polygon also wraps that ring in a Polygon or
        /// PolygonZ.
        /// </summary>
        public enum GeoType { LineString, ClosedLineString, Polygon }

        /// <summary>
        /// Zero is the first enum member, so a new command builds LineString results unless Type is
        /// set.
        /// </summary>
        private GeoType _poly = 0;
        /// <summary>
        /// While this is blank, GetValue returns an empty string for every point, so all points
        /// fall into one group.
        /// </summary>
        private string _column = string.Empty;
        /// <summary>
        /// OnStartup only appends to this list, so it keeps growing across runs of the same command
        /// instance.
        /// </summary>
        private List<Geometry> _resultList = new List<Geometry>();
        private bool _makeDisjoint;

        public LineOrPolyFromPointsCommand()
            : base()
        {
        }

        /// <summary>
        /// Gets the name of this command.
        /// </summary>
        public override String Name
        {
            get { return "Create From Selected Points"; }
        }

        /// <summary>
        /// Gets or sets the type of geometry to create.
        /// </summary>
        /// <value>The geometry type.</value>
        public GeoType Type
        {
            get { return _poly; }
            set { _poly = value; }
        }

        /// <summary>
        /// Gets or sets the associated column.
        /// </summary>
        /// <value>The column.</value>
        public string Column
        {
            get { return _column; }
            set { _column = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [make disjoint].
        /// </summary>
        /// <value><c>true</c> if [make disjoint]; otherwise, <c>false</c>.</value>
        public bool MakeDisjoint
        {
            get { return _makeDisjoint; }
            set { _makeDisjoint = value; }
        }

        /// <summary>
        /// Called when startup is complete.
        /// </summary>
        protected override void OnStartup()
        {
            // This is checked before the selection is read, because every result is added to this
            // layer.
            if (Manager.NewObjectlayer == null)
            {
                MessageBox.Show("A new object layer must exist to perform this operation.");

                FireOnEnded();

                return;
            }

            // Other highlighted geometry types are dropped silently. The type test uses the code
            // of BaseObject(), not of the wrapper.
            var filteredPoints = Manager.HighlightedGeometries().Where(e => e.BaseObject().GeometryCode == GeometryTypeCode.Point || e.BaseObject().GeometryCode == GeometryTypeCode.PointZ).ToList();
            var selCount = filteredPoints.Count();
            // Sorting happens after the count and before grouping, so each group receives its
            // points in ascending minimum-Y order. For example, points at Y 5, 2 and 9 are added
            // as 2, 5, 9.
            filteredPoints = filteredPoints.OrderBy(g => g.Bounds().Minimum.Y).ToList();

            //Not enough points 
            if (selCount == 0)
            {
                MessageBox.Show("No points are highlighted.");

                FireOnEnded();

                return;
            }

            // Exactly one point cannot form a segment, so the command ends here instead of
            // building a single-point result.
            if (selCount == 1)
            {
                MessageBox.Show("1 point highlighted, not enough points to connect.");

                FireOnEnded();

                return;
            }


            List<Pair<string, Geometry>> resultsList;
            // The cursor is reset only after the try/catch, so it is restored both on success and
            // after an error is shown.
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // If even one PointZ is present, the whole set goes through the 3D path, and only
                // points that cast to PointZ are used there.
                bool is2D = true;

                //Check if any of the geoemtries are pointZ
                foreach (var geom in filteredPoints)
                {
                    if (geom.BaseObject().GeometryCode == GeometryTypeCode.PointZ)
                    {
                        is2D = false;
                    }
                }

                //Try and match to 2D
                if (is2D)
                {

                    // Each key is a GetValue result. For example, if Column holds "A" for three
                    // points and "B" for two, this yields two multipoints: one with three points
                    // and one with two.
                    var matchDictionary = new Dictionary<string, Geometry>(new CaseInsensitiveComparer());

                    foreach (var item in filteredPoints)
                    {
                        // If the point's table lacks the column, every such point lands in one
                        // group keyed "Column not found".
                        var val = GetValue(item);

                        if (!matchDictionary.TryGetValue(val, out var geom))
                        {
                            geom = new MultiPoint();
                            matchDictionary[val] = geom;
                        }

                        (geom as MultiPoint).AddPoint(item.BaseObject() as Primitives.Point);
                    }

                    resultsList = new List<Pair<string, Geometry>>();

                    foreach (var item in matchDictionary)
                    {
                        if (_poly == GeoType.Polygon)
                            resultsList.Add(new Pair<string, Geometry>(item.Key, new Polygon(Geometry.ShortestLineStringBetweenPoints(item.Value, true) as LineString)));
                        else
                            resultsList.Add(new Pair<string, Geometry>(item.Key, Geometry.ShortestLineStringBetweenPoints(item.Value, _poly != GeoType.LineString)));
                    }
                }
                else
                {
                    //3D try and match
                    var matchDictionary = new Dictionary<string, Geometry>(new CaseInsensitiveComparer());

                    foreach (var item in filteredPoints)
                    {
                        var pointZ = item.BaseObject() as Primitives.PointZ;

                        if (pointZ == null)
                            continue;

                        var val = GetValue(item);

                        if (!matchDictionary.TryGetValue(val, out var geom))
                        {
                            geom = new MultiPointZ();
                            matchDictionary[val] = geom;
                        }

                        (geom as MultiPointZ).AddPoint(pointZ);
                    }

                    resultsList = new List<Pair<string, Geometry>>();

                    foreach (var item in matchDictionary)
                    {
                        if (_poly == GeoType.Polygon)
                            resultsList.Add(new Pair<string, Geometry>(item.Key, new PolygonZ(Geometry.ShortestLineStringBetweenPoints(item.Value, true) as LineStringZ)));
                        else
                            resultsList.Add(new Pair<string, Geometry>(item.Key, Geometry.ShortestLineStringBetweenPoints(item.Value, _poly != GeoType.LineString)));
                    }
                }

                if (MakeDisjoint)
                {
                    //Check if all are 2D or all are 3D
                    if (is2D)
                    {
                        //New merge script
                        var newBounds = BoundingBox.Null;

                        foreach (var item in resultsList)
                            newBounds.UnionWithBox(item.Right.Bounds());

                        // The index is built over the union of all result bounds, so every
                        // inserted geometry lies inside it.
                        var octree = new OctreeIndex(newBounds);

                        foreach (var item in resultsList)
                            octree.Insert(item.Right, item.Left);

                        // The octree output replaces the original results completely, one pair per
                        // entry returned by GetResults.
                        resultsList.Clear();

                        foreach (var item in octree.GetResults())
                            resultsList.Add(new Pair<string, Geometry>(item.GetMatchValue(), item.GetNewGeometry()));
                    }
                    else
                    {
                        //3D Test
                        var context = new ProjectionContext();

                        var newBounds = BoundingBox.Null;

                        foreach (var item in resultsList)
                            context.Add(item.Right);

                        foreach (var item in resultsList)
                            newBounds.UnionWithBox(context.Project(item.Right).Bounds());

                        var octree = new OctreeIndex(newBounds);

                        foreach (var item in resultsList)
                            octree.Insert(context.Project(item.Right), item.Left);

                        resultsList.Clear();

                        foreach (var item in octree.GetResults())
                            resultsList.Add(new Pair<string, Geometry>(item.GetMatchValue(), context.ReverseProject(item.GetNewGeometry())));
                    }
                }

                // If the layer has no DataTable, no attribute is written. If Column is not in the
                // table, "Match_Col" is used when present, otherwise no attribute is written. For
                // example, Column "Zone" in a table with only "Match_Col" writes each group key to
                // "Match_Col".
                DataTable table = Manager.NewObjectlayer.Data as DataTable;

                string col = Column;

                if (table == null)
                    col = null;
                else if (!table.Columns.Contains(col))
                    if (table.Columns.Contains("Match_Col"))
                        col = "Match_Col";
                    else
                        col = null;


                foreach (var item in resultsList)
                {
                    var dataRow = Manager.NewObjectlayer.AddGeometry(item.Right) as DataRow;

                    if (col != null)
                        dataRow[col] = item.Left;

                }

                // Only the geometries are kept here; the group keys are written solely to the
                // layer rows.
                _resultList.AddRange(resultsList.Select(t => t.Right));

                // The undo label comes from the enum name, for example "Create ClosedLineString".
                Manager.SetUndoRows(UndoItem.State.Added, resultsList.Select(e => e.Right), "Create " + _poly.ToString());
                Manager.RefreshScenes();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error creating Lines/Polys\r\n" + ex.Message);
            }

            Cursor.Current = Cursors.Default;

            FireOnEnded();
        }

        /// <summary>
        /// Gets the created geometries.
        /// </summary>
        /// <value>The created geometries.</value>
        public IList<Geometry> Geometries
        {
            get { return _resultList; }
        }

        /// <summary>
        /// Returns the grouping key for a point from the DataRow in its Tag. It returns an empty
        /// string when Column is blank, when the Tag is not a DataRow, or when the cell is DBNull,
        /// so all such points share one group. It returns "Column not found" when the row's table
        /// lacks the column, and otherwise the cell's ToString().
        /// </summary>
        private string GetValue(Geometry g)
        {
            if (string.IsNullOrWhiteSpace(_column)) return string.Empty;

            var dataRow = g.Tag as DataRow;

            if (dataRow == null)
                return string.Empty;

            if (!dataRow.Table.Columns.Contains(_column))
                return "Column not found";

            var val = dataRow[_column];

            if (val == DBNull.Value)
                return string.Empty;

            return val.ToString();
        }

        private sealed partial class OctreeIndex
        {
            private Octree<IndexEntry> _octree;

            /// <summary>
            /// The bounds given here set the Octree's extent; the caller passes the union of all
            /// geometries it will insert.
            /// </summary>
            public OctreeIndex(BoundingBox bounds)
            {
                _octree = new Octree<IndexEntry>(bounds);
            }

            public sealed partial class IndexEntry
            {
                string _matchVal;
                Geometry _oldGeom;
                Geometry _newGeom;
                Geometry _sourceGeom;
            }
        }
    }
}
