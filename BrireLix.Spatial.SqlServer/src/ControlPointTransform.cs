using System;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.IO;



namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Describes a set of control points, each mapping a source point to a destination point,
    /// held in an octree for closest point search.
    /// <para/>
    /// This object is intended to be serialized into a long varbinary and used in SQL Server.
    /// <para/>
    /// When fitting a transform for a region, if insufficient control points lie in the
    /// bounding box of the region, the procedure expands the bounding box until sufficient
    /// points are found. Only the points in the final, expanded bounding box are 
    /// used in the solution.
    /// </summary>
   /// <example>
    /// e.g.
    /// When a ControlPointTransform is created, a 3D object is populated with known source 
    /// coordinates and their eventual destinations. Here the source file is mapped onto
    /// the destination file - the transformations are built using relative northings and eastings
    /// <para/>
    /// 
    /// 
    /// <para/>
    /// <table>
    /// <tr><th>MapFile(src, dest)</th>
    /// <th>Source points src</th>
    /// <th>Destination points dst</th></tr>
    /// <tr><td><img src="MapTRN1.gif" width="100%"/></td>
    /// <td><img src="SourceSpots1.gif" width="100%"/></td>
    /// <td><img src="DestSpots1.gif" width="600%"/></td></tr>
    /// </table>
    /// 
    /// 
    /// Once there are enough control points, spatial searches can be performed using the table-valued
    /// functions ControlPoints, or the scalar function GetTransform2D4Par. The latter function returns a four parameter
    /// 2D transform, using a least squares fit, suitable for ocumenting the changes between the points.
    /// 
    /// <para/>
    /// Here, the bounds of the current points in the map are displayed in red
    /// <para/>
    /// <table>
    /// <tr><th>Map1.GetTransform4Par(b.ActualBounds)</th><th>b.ActualBounds()</th></tr>
    /// <tr><td><img src="overlaps.gif" width="600%"/></td>
    /// <td><img src="b_actual_bounds.gif" width="600%"/></td></tr>
    /// </table>
    /// 
    /// </example>
   /// <example>
    /// This example creates a ControlPointTransform object from a table of 3-d points containing the columns:
    /// <ul>
    /// <li>X0 - X final</li>
    /// <li>Y0 - Y final</li>
    /// <li>Z0 - Z final</li>
    /// <li>Xd - X displacement</li>
    /// <li>Yd - Y displacement</li>
    /// <li>Zd - Z displacement</li>
    /// </ul> 
    /// This might occur when production movements are available for some points in the mine but a reference
    /// grid has been by created using laser scanning. The following SQL would generate a ControlPointTransform object.
    /// <para/>
    /// <pre>
    /// DECLARE @ControlPoints AS ControlPointTransform;
    /// SET @ControlPoints = CreateClosestPointTransform(dbo.SqlToDT('SELECT X0,Y0,Z0,Xd,Yd,Zd FROM StationLocations')) ;
    /// </pre>
    /// </example>
   /// <example>
    /// This functions creates a ControlPointTransform:
    /// <para/>
    /// <pre>
    /// create function dbo.CreateClosestPointTransfrom (@dt as DataTable)
    /// returns ControlPointTransform
    /// as
    /// begin
    ///    declare @out as ControlPointTransform;
    ///    declare @row as DataRow;
    ///    declare @rows as DataRowCollection;
    ///    declare @col as DataColumnCollection;
    ///    declare @pt1 as Point;
    ///    declare @pt2 as Point;
    ///    declare @ix as int;
    ///    declare @iy as int;
    ///    declare @iz as int;
    ///    declare @jx as int;
    ///    declare @jy as int;
    ///    declare @jz as int;
    ///
    ///    set @out = ControlPointTransform::New();
    ///    set @col = @dt.Columns;
    ///    -- find ordinal postions of the columns
    ///    set @ix = @col.ColumnPosition('X0');
    ///    set @jx = @col.ColumnPosition('Xd');
    ///    set @iy = @col.ColumnPosition('Y0');
    ///    set @jy = @col.ColumnPosition('Yd');
    ///    set @iz = @col.ColumnPosition('Z0');
    ///    set @jz = @col.ColumnPosition('Zd');
    ///
    ///    set @rows = @dt.Rows;
    ///    
    ///    foreach (@row in @rows)
    ///    begin
    ///       set @pt1 = New Point((float)@row.getElt(@ix), (float)@row.getElt(@iy), (float)@row.getElt(@iz));
    ///       set @pt2 = New Point((float)(@row.getElt(@ix)+@row.getElt(@jx)),(float)(@row.getElt(@iy)+@row.getElt(@jy)),(float)(@row.getElt(@iz)+@row.geItem(@jz)));
    ///       set @out.Add(@pt1, @pt2);
    ///    end
    ///    return @out;
    ///  end    
    /// </pre>
    /// </example>
    [ Serializable]
    public sealed class ControlPointTransform : IBinarySerialize, INullable
    {
        #region Fields

        /// <summary>
        /// Shared instance returned by Null; a reference to it can be mutated through Add, which
        /// would change every later Null.
        /// </summary>
        public static readonly ControlPointTransform _Null = new ControlPointTransform();

        /// <summary>
        /// At least MinPoints pairs are needed before a fit; MaxPoints is stored and serialized but
        /// not read by the fit below.
        /// </summary>
        private int _MinPoints = 3, _MaxPoints = 10;

         /// <summary>
        /// The main search grid
        /// </summary>
         private BinarySerializableOctree<PointMap> map = new BinarySerializableOctree<PointMap>(BoundingBox.Null);


        #endregion Fields

        #region Constructors

        /// <summary>
        /// Create a 3D ControlPointTransform
        /// </summary>
        public ControlPointTransform()
        {
            // Licence check runs on every construction, including the static _Null and
            // deserialization.
            Geometry.VerifyLicense(null);
        }

        #endregion Constructors

        #region Properties

        public int MinPoints
        {
            get { return _MinPoints; }
            set { _MinPoints = value; }
        }

        public int MaxPoints
        {
            get { return _MaxPoints; }
            set { _MaxPoints = value; }
        }

        #endregion Properties

        #region IBinarySerialize Members

        /// <summary>
        /// Read back out of a long varbinary
        /// </summary>
        public void Read(System.IO.BinaryReader r)
        {
            // MaxPoints is read before MinPoints, the same order Write uses; changing one order
            // breaks stored values.
            _MaxPoints = r.ReadInt32();
            _MinPoints = r.ReadInt32();

            map.Read(r);

        }

        /// <summary>
        /// Write to a long varbinary
        /// </summary>
        public void Write(System.IO.BinaryWriter w)
        {
            w.Write(_MaxPoints);
            w.Write(_MinPoints);
            map.Write(w);
        }

        #endregion IBinarySerialize Members

        #region Methods

        /// <summary>
        /// Number of points
        /// </summary>
        public int Count { get { return map.Count; } }

        /// <summary>
        /// Empty the list of points
        /// </summary>
        public void Clear()
        {
            // Uses depth 8 here, while the field starts with the octree's default depth.
            map = new BinarySerializableOctree<PointMap>(BoundingBox.Null, 8);
        }

        /// <summary>
        /// Get the actual bounding box of the content
        /// </summary>
        public BoundingBox ActualBounds { get { return map.ActualBounds; } }

        /// <summary>
        /// Add a point
        /// </summary>
        public void Add(SPoint3D from, SPoint3D to)
        {
            PointMap pm = new PointMap() { From = from, To = to };

            // A point is stored as a zero-size box so box searches find it.
            map.Add(new BoundingBox(from, from), pm);
        }


        /// <summary>
        /// Empty the internal octree and add all the entries but without the original
        /// bounds. Because Octree is an immutable structure, after importing say 10,000 
        /// points the index becomes redundant and will not optimise further insertions. 
        /// Experiment has found that calling ControlPointMap.Clear mid-stream and 
        /// then re-adding all the entries using ControlPointMap.Add causes the
        /// octree to get re-calculated properly and better query performance to be 
        /// observed. Experiment has not be performed to verify that calling ReIndex
        /// multiple times on a single controlpoint set is worthwhile.
        /// </summary>
        public void ReIndex()
        {
            // The new octree is sized to the actual content bounds, so the subdivision fits the
            // points, not the bounds they were first added with.
            BinarySerializableOctree<PointMap> tmp = new BinarySerializableOctree<PointMap>(map.ActualBounds, map.Depth);

            foreach ( PointMap i in map.AllEntries)
            {
                tmp.Add(new BoundingBox(i.From,i.From), i);
            }

            map = tmp;
        }

        /// <param name="bounds">Bounds to search, may be BoundingBox::Null</param>
        public System.Collections.Generic.IEnumerable<PointMap> Entries(BoundingBox bounds)
        {
            // An empty box means no spatial filter and returns every pair.
            if (bounds.Empty)
                return map.AllEntries;

            return map.TouchingBounds(bounds);
        }

        public AffineTransform GetTransform2D4Par(BoundingBox bounds)
        {
            // Checks the whole set first, so the expanding loop below cannot run forever when the
            // set is too small.
            if (map.Count < _MinPoints)
                throw new SpatialVUException("Not enough points in control point set to calculate transfrom");

            // Expansion step is the box size but at least 1, so a zero-size box (one point) still
            // grows.
            double boundToSearch = Math.Max(bounds.Size(), 1.0);

            System.Collections.Generic.List<PointMap> intersectedBounds;
            // Grows the box until it holds MinPoints pairs; it stops because the whole set has at
            // least that many.
            do
            {
                intersectedBounds = new System.Collections.Generic.List<PointMap>(Entries(bounds));
                if (intersectedBounds.Count >= _MinPoints)
                    break;
                // Each pass grows the box by the same fixed step, so far away regions need many
                // passes.
                bounds.Expand(boundToSearch);
            }
            // OK were going to try to fit this transform

            while (true);  // Try a max of infinity times

            System.Collections.Generic.List<SPoint2D> pts = new System.Collections.Generic.List<SPoint2D>();
            System.Collections.Generic.List<SPoint2D> pts1 = new System.Collections.Generic.List<SPoint2D>();

            // Project onto a 2D plane

            foreach (PointMap pm in intersectedBounds)
            {
                pts.Add(pm.From.Project());
            }
            foreach (PointMap pm in intersectedBounds)
            {
                pts1.Add(pm.To.Project());
            }

            // A four parameter fit (translation, rotation, one scale) in 2D; Z is dropped by
            // Project.
            return AffineTransform.LeastSquaresFit4Parameter(pts, pts1);

        }


        /// <summary>
        /// Save the control points to a CSV file with the columns X, Y, Z, X1, Y1, Z1.
        /// </summary>
        /// <param name="path">Path of the CSV file</param>
        public void SaveCSV(string path)
        {
            using (CsvFile csv = new CsvFile())
            {
                csv.Create(path, new[] { "X", "Y", "Z", "X1", "Y1", "Z1" });

                foreach (PointMap pm in map.AllEntries)
                {
                    csv.CurrentRow[0] = pm.From.X;
                    csv.CurrentRow[1] = pm.From.Y;
                    csv.CurrentRow[2] = pm.From.Z;
                    csv.CurrentRow[3] = pm.To.X;
                    csv.CurrentRow[4] = pm.To.Y;
                    csv.CurrentRow[5] = pm.To.Z;

                    csv.Write();
                }
                // All entries in octree order; order is not the order of insertion.
                csv.Close();
            }

        }

        /// <summary>
        /// Create a ControlPointTransform object from a CSV file. The points must be present in columns
        /// that you nominate by name in the call arguments. Empty columns are permitted, so you can create a 2D
        /// transform for Z off by leaving zCol empty. Nulls or empty cells in the three required columns
        /// will cause an error.
        /// </summary>
        /// <param name="path">Path of the CSV file</param>
        public void LoadCSV(string path, string xCol="X", string yCol="Y", string zCol="Z"
            , string xnCol = "X1", string ynCol="Y1", string znCol = "Z1"
            )
        {
            using (CsvFile csv = new CsvFile())
            {

                csv.Open(path);

                int ix = csv.DataTable.Columns.IndexOf(xCol);
                int iy = csv.DataTable.Columns.IndexOf(yCol);
                int iz = csv.DataTable.Columns.IndexOf(zCol);

                int ix1 = csv.DataTable.Columns.IndexOf(xnCol);
                int iy1 = csv.DataTable.Columns.IndexOf(ynCol);
                int iz1 = csv.DataTable.Columns.IndexOf(znCol);

                // Z columns are optional and are only read when found; X and Y for both points are
                // required.
                if (ix == -1 || iy == -1 || ix1 == -1 || iy1 == -1)
                    throw new SpatialVUException("At least one nput column not found in CSV file:"
                        + xCol+','+yCol + ',' + xnCol + ',' + ynCol);

                System.Data.DataRow dr;
                System.Collections.Generic.List<PointMap> pms = new System.Collections.Generic.List<PointMap>();
                BoundingBox bb = BoundingBox.Null;
                while ((dr = csv.Read()) != null)
                {
                    PointMap pm = new PointMap();
                    pm.From.X = Convert.ToDouble(dr[ix]);
                    pm.From.Y = Convert.ToDouble(dr[iy]);
                    if (iz >= 0)
                        pm.From.Z = Convert.ToDouble(dr[iz]);

                    pm.To.X = Convert.ToDouble(dr[ix1]);
                    pm.To.Y = Convert.ToDouble(dr[iy1]);
                    if (iz1 >= 0)
                        pm.To.Z = Convert.ToDouble(dr[iz1]);

                    pms.Add(pm);
                    bb.UnionPoint(pm.From);
                }

                csv.Close();

                // Replaces the existing map, so loading discards earlier points instead of adding
                // to them.
                map = new BinarySerializableOctree<PointMap>(bb, 8);

                foreach (PointMap pm in pms)
                {
                    map.Add(new BoundingBox(pm.From, pm.From), pm);  // Points are degenerate bounding boxes
                }
            }
        }

        /// <summary>
        /// Parse a ControlPointTransform from its string representation
        /// <pre>
        /// DECLARE @cp as ControlPointTransform;<para/>
        /// set @cp = ControlPointTransform::Parse('ControlPointTransform(
        ///     0 5 10 : 10 11 12, 
        ///     0 0 20 : 1 2 3, 
        ///     0 10 0 : 3 2 1, 
        ///     0 10 10 : 11 21 31, 
        ///     10 0 0 : -1 -2 -3, 
        ///     10 0 10 : -10 9 0, 
        ///     10 10 0 : -0 1 
        /// )
        ///  ');
        /// </pre>
        /// </summary>
        public static ControlPointTransform Parse(SqlString s)
        {
            if (s.IsNull)
                return Null;
            StringParser sp = new StringParser((string)s);

            ControlPointTransform r = new ControlPointTransform();

            r.ParseFrom(sp);
            return r;
        }

        /// <summary>
        /// Worker function
        /// </summary>
        internal void ParseFrom(StringParser sp)
        {
            // The type name prefix is optional because its Pass result is ignored; the bracket is
            // required.
            sp.Pass(typeof(ControlPointTransform).Name);
            if (!sp.Pass("("))
            {
                throw new SpatialVUException("Expected ( " + typeof(ControlPointTransform).Name + "");
            }

            PointMap pt;
            System.Collections.Generic.List<PointMap> tmp = new System.Collections.Generic.List<PointMap>();
            BoundingBox bb = BoundingBox.Null;
            // At least one pair is required; the loop goes on while a comma follows.
            do
            {
                pt = new PointMap();
                if (!pt.From.FromString(sp))
                {
                    throw new SpatialVUException("Expected 3 coordinates separated by spaces for from point");
                }
                if (!sp.Pass(":"))
                {
                    throw new SpatialVUException("Expected : after from point coordinates");
                }
                if (!pt.To.FromString(sp))
                {
                    throw new SpatialVUException("Expected 3 coordinates separated by spaces for to point");
                }
                // The bounds come from the From points only, which are the keys in the octree.
                bb.UnionPoint(pt.From);
                tmp.Add(pt);
            }
            while (sp.Pass(","));

            if (!sp.Pass(")"))
            {
                throw new SpatialVUException("Expected ) after " + typeof(ControlPointTransform).Name + " points");
            }

            // Rebuilt with bounds fitted to the parsed points, replacing any existing entries.
            map = new BinarySerializableOctree<PointMap>(bb,8);

            foreach (PointMap pm in tmp)
            {
                map.Add(new BoundingBox(pm.From, pm.From), pm);  // Points are degenerate bounding boxes
            }

        }

        /// <summary>
        /// Construct a string representation
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }


        public void ToStringBuilder(System.Text.StringBuilder sb)
        {
            sb.Append(typeof(ControlPointTransform).Name + "(");
            int i = 0;
            foreach (PointMap pm in map.AllEntries)
            {
                // Comma separator between pairs only, matching the list form ParseFrom reads.
                if ( i > 0)
                    sb.Append(", ");
                ++i;
                pm.From.ToStringBuilder(sb, " ");
                sb.Append(": ");
                pm.To.ToStringBuilder(sb, " ");
                
            }
            sb.Append(')');
        }

        public static ControlPointTransform Null
        {
            get { return _Null; }
        }

        public bool IsNull
        {
            // An object with no points counts as SQL NULL, including any newly constructed one.
            get { return map.Count == 0; }
        }

        #endregion Methods

        #region Nested Types

        /// <summary>
        /// One source-to-destination pair; both are serialized From first, then To.
        /// </summary>
        public class PointMap : IBinarySerialize
        {
            public SPoint3D From;

            public SPoint3D To;

            public PointMap() { }

            #region IBinarySerialize Members

            public void Read(System.IO.BinaryReader r)
            {
                From.Read(r);
                To.Read(r);
            }

            public void Write(System.IO.BinaryWriter w)
            {
                From.Write(w);
                To.Write(w);
            }

            #endregion IBinarySerialize Members
        }

        #endregion Nested Types
    }
}
