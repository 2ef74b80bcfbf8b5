/*
 * Wraps a BoundingBox2D as a SQL Server CLR user-defined type in the same way SqlBoundingBox wraps
 * its 3D box. Each instance method and property forwards to the public BaseObject field. Box and
 * point results come back in new SqlBoundingBox2D, SqlPoint2D or SqlBoundingBox wrappers, and the
 * void methods marked IsMutator change BaseObject in place. SQL Server stores the value through
 * Read and Write and converts it to and from text with ToString and Parse.
 */
using System;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{ 
    /// <summary>
    /// MaxByteSize 32 caps the serialized value at 32 bytes, which is room for four 8-byte doubles;
    /// Write must stay within it.
    /// </summary>
    [Serializable]
    [Microsoft.SqlServer.Server.SqlUserDefinedType(Microsoft.SqlServer.Server.Format.UserDefined, MaxByteSize = 32)]
    public class SqlBoundingBox2D : IBinarySerialize, INullable
    {
        public BoundingBox2D BaseObject;
        public SqlBoundingBox2D() {}
        public SqlBoundingBox2D(BoundingBox2D bds)   { BaseObject = bds; }

        public SqlPoint2D Lower { get { return new SqlPoint2D(BaseObject.Lower);} }
        public SqlPoint2D Upper { get { return new SqlPoint2D(BaseObject.Upper); } }

        /// <summary>
        /// Empty forwards to BaseObject.Empty and is a separate test from IsNull, which SQL Server
        /// uses to detect NULL.
        /// </summary>
        public bool Empty
        {
            get { return BaseObject.Empty; }
        }

        /// <summary>
        /// Width and Height are properties here, whereas SqlBoundingBox exposes Width() and
        /// Height() as methods, so T-SQL reads them as col.Width without parentheses.
        /// </summary>
        public double Width
        {
            get
            {
                return BaseObject.Width;
            }
        }
        
        public double Height
        {
            get
            {
                return BaseObject.Height;
            }
            
        }

        /// <summary>
        /// Contains, ContainCoords and ContainsBox have different names and take a point, raw
        /// coordinates and a box respectively; Contains and ContainCoords both end in overloads of
        /// BaseObject.Contains.
        /// </summary>
        public bool Contains(SqlPoint2D pt)
        {
            return BaseObject.Contains(pt.BaseObject);
        }

        public bool ContainCoords(double x, double y)
        {
          return BaseObject.Contains(x, y);
        }

        public bool ContainsBox(SqlBoundingBox2D rhs)
        {
            return BaseObject.ContainsBox(rhs.BaseObject);
        }

        public bool Intersects(SqlBoundingBox2D rhs)
        {
            return BaseObject.Intersects(rhs.BaseObject);
        }
        
        public SqlBoundingBox2D Union(SqlBoundingBox2D rhs)
        {
            return new SqlBoundingBox2D(BaseObject.Union(rhs.BaseObject));
        }

        public SqlBoundingBox2D Quadrant(int index)
        {
            return new SqlBoundingBox2D(BaseObject.Quadrant(index));
        }

        /// <summary>
        /// IntersectWith, UnionWith and UnionWithSqlPoint2D are mutators without IsDeterministic,
        /// unlike their SqlBoundingBox counterparts; Intersection and Union return new wrappers
        /// instead.
        /// </summary>
        [SqlMethod(IsMutator = true)]
        public void IntersectWith(SqlBoundingBox2D rhs)
        {
            BaseObject.IntersectWith(rhs.BaseObject);
        }

        public SqlBoundingBox2D Intersection(SqlBoundingBox2D rhs)
        {
            return new SqlBoundingBox2D(BaseObject.Intersection(rhs.BaseObject));
        }

        [SqlMethod(IsMutator = true)]
        public void UnionWith(SqlBoundingBox2D rhs)
        {
            BaseObject.UnionWith(rhs.BaseObject);
        }

        [SqlMethod(IsMutator = true)]
        public void UnionWithSqlPoint2D(SqlPoint2D pt)
        {
            BaseObject.UnionWithSPoint2D(pt.BaseObject);
        }

        public SqlPoint2D Vertex(int n)
        {
            return new SqlPoint2D(BaseObject.Vertex(n));
        }

        public SqlPoint2D Center()
        {
            return new SqlPoint2D(BaseObject.Center());
        }
        /// <summary>
        /// Takes the depth plus four extent values in xMin, yMin, xMax, yMax order. Without
        /// IsDeterministic, SQL Server treats the call as nondeterministic, so it cannot back a
        /// persisted or indexed computed column.
        /// </summary>
        public string ComputeIndex(int depth, Double xMin, Double yMin, Double xMax, Double yMax)
        {
            return BaseObject.ComputeIndex(depth, xMin, yMin, xMax, yMax);
        }

        // This is not the best method name, sorry
        public SqlBoundingBox Project3D()
        {
            // Wraps the result in the 3D SqlBoundingBox, the reverse direction of
            // SqlBoundingBox.Project.
            return new SqlBoundingBox(BaseObject.Project3D());
        }

        public static SqlBoundingBox2D Parse(SqlString s)
        {
            return new SqlBoundingBox2D(BoundingBox2D.Parse(s));
        }

        /// <summary>
        /// Creates a new wrapper around BoundingBox2D.Null on each read.
        /// </summary>
        public static SqlBoundingBox2D Null { get { return new SqlBoundingBox2D(BoundingBox2D.Null); } }

        public override string ToString()
        {
            // Calls BaseObject.ToString directly, while ToStringBuilder below appends through
            // BaseObject.ToStringBuilder; SQL Server uses ToString when it converts the value to
            // text.
            return BaseObject.ToString();
        }

        public byte[] AsBinary() { return BaseObject.AsBinary(); }
        public void FromBinary(byte[] buffer) { BaseObject.FromBinary(buffer); }
        public void ToStringBuilder(System.Text.StringBuilder sb) { BaseObject.ToStringBuilder(sb); }
        public void Read(System.IO.BinaryReader r) { BaseObject.Read(r); }
        public void Write(System.IO.BinaryWriter w) { BaseObject.Write(w); }

        /// <summary>
        /// SQL Server reads this to detect NULL, and the answer comes only from BaseObject.IsNull.
        /// </summary>
        public Boolean IsNull
        {
          get { return BaseObject.IsNull; }
        }

        public SqlPoint2D Map(SqlPoint2D pt)
        {
            return new SqlPoint2D(BaseObject.Map(pt.BaseObject));
        }

        public SqlPoint2D UnMap(SqlPoint2D pt)
        {
            return new SqlPoint2D(BaseObject.UnMap(pt.BaseObject));
        }

        /// <summary>
        /// Passes xMin, yMin, xMax and yMax to BoundingBox2D.FromXYZ in that order; FromCentrePoint
        /// takes a centre and a size for each axis instead.
        /// </summary>
        public static SqlBoundingBox2D FromXYZ(double xMin, double yMin, double xMax, double yMax)
        {
            return new SqlBoundingBox2D(BoundingBox2D.FromXYZ(xMin, yMin, xMax, yMax ));
        }

        public static SqlBoundingBox2D FromCentrePoint(double x, double y, double xSize, double ySize)
        {
            return new SqlBoundingBox2D(BoundingBox2D.FromCentrePoint(x, y, xSize, ySize));
        }

    }
}
