/*
 * Wraps a BoundingBox in a SQL Server CLR user-defined type, so T-SQL can store boxes, call their
 * geometry methods and pass them between queries. Each instance method and property forwards to
 * the public BaseObject field. Results that are boxes, points, surfaces or 2D boxes come back in
 * new SqlBoundingBox, SqlPoint3D, SqlGeometry or SqlBoundingBox2D wrappers, while the void methods
 * marked IsMutator change BaseObject itself. SQL Server rebuilds a stored value through the
 * parameterless constructor and Read, and saves it with Write. It uses IsNull, Parse and ToString
 * for NULL tests and string conversion.
 */
using System;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Format.UserDefined makes SQL Server store the value through Read and Write below.
    /// MaxByteSize 48 caps each serialized value at 48 bytes, which is room for six 8-byte doubles,
    /// and SQL Server rejects anything longer. ExpandableObjectConverter lets property grids expand
    /// the public properties.
    /// </summary>
    [Serializable]
    [TypeConverter(typeof (ExpandableObjectConverter))]
    [Microsoft.SqlServer.Server.SqlUserDefinedType(Microsoft.SqlServer.Server.Format.UserDefined, MaxByteSize = 48 )]
    public class SqlBoundingBox : IBinarySerialize, INullable
    {
        /// <summary>
        /// Public so methods can reach the inner object of their arguments, as Intersects does with
        /// rhs.BaseObject; the parameterless constructor leaves it at its default value.
        /// </summary>
        public BoundingBox BaseObject;

        /// <summary>
        /// SQL Server calls this parameterless constructor before Read when it rebuilds a stored
        /// value.
        /// </summary>
        public SqlBoundingBox() { }
        public SqlBoundingBox(BoundingBox bd)
        {
            BaseObject = bd;
        }

        /// <summary>
        /// Each access wraps BaseObject.Lower in a new SqlPoint3D, so two reads give two different
        /// wrapper objects.
        /// </summary>
        public SqlPoint3D Lower { get { return new SqlPoint3D(BaseObject.Lower); } }
        public SqlPoint3D Upper { get { return new SqlPoint3D(BaseObject.Upper); } }

        public string AsText()
        {
            return BaseObject.AsText();
        }
        public string CoordsToString2D()
        {
            return BaseObject.CoordsToString2D();
        }
        public string CoordsToString()
        {
            return BaseObject.CoordsToString();
        }

        public bool ContainsPoint(SqlPoint3D pt)
        {
            return BaseObject.Contains(pt.BaseObject);
        }

        public bool ContainsCoords(Double x, Double y, Double z)
        {
            return BaseObject.Contains(x, y, z);
        }

        public double Width() { return BaseObject.Width(); }
        public double Height() { return BaseObject.Height(); }
        public double Depth() { return BaseObject.Depth(); }
        public double Size() { return BaseObject.Size(); }

        /// <summary>
        /// Contains, Intersects and Distance read rhs.BaseObject directly, so a null rhs reference
        /// throws NullReferenceException rather than returning a result.
        /// </summary>
        public bool Contains(SqlBoundingBox rhs)
        {
            return BaseObject.Contains(rhs.BaseObject);
        }

        public bool Intersects(SqlBoundingBox rhs)
        {
            return BaseObject.Intersects(rhs.BaseObject);
        }
        public double Distance(SqlBoundingBox rhs)
        {
            return BaseObject.Distance(rhs.BaseObject);
        }

        /// <summary>
        /// Wraps the result of BaseObject.Intersect in a new SqlBoundingBox; IntersectWith below is
        /// the in-place form that T-SQL can use in an UPDATE.
        /// </summary>
        public SqlBoundingBox Intersect(SqlBoundingBox rhs)
        {
            return new SqlBoundingBox(BaseObject.Intersect(rhs.BaseObject));
        }

        public SqlBoundingBox Union(SqlBoundingBox rhs)
        {
            return new SqlBoundingBox(BaseObject.Union(rhs.BaseObject));
        }

        public SqlBoundingBox UnionPoint(SqlPoint3D rhs)
        {
            return new SqlBoundingBox(BaseObject.UnionPoint(rhs.BaseObject));
        }

        public SqlBoundingBox Octant(int index)
        {
            return new SqlBoundingBox(BaseObject.Octant(index));
        }

        // Instance Methods
        [SqlMethod(IsMutator = true, IsDeterministic = true)]
        public void IntersectWith(SqlBoundingBox rhs)
        {
            // IsMutator lets SQL Server run this inside UPDATE ... SET col.IntersectWith(@b); the
            // changed BaseObject is then serialized back through Write.
            BaseObject.IntersectWith(rhs.BaseObject);
        }

        // Static Methods
        public static SqlBoundingBox MakeAboutPoint(SqlPoint3D pt, double w, double h, double d)
        {
            return new SqlBoundingBox(BoundingBox.MakeAboutPoint(pt.BaseObject, w, h, d));
        }

        public static SqlBoundingBox MakeFromCoords(Double xmin,
          Double ymin, double zmin, Double xmax, Double ymax, double zmax)
        {
            return new SqlBoundingBox(BoundingBox.MakeFromCoords(xmin,
              ymin, zmin, xmax, ymax, zmax));
        }

        [SqlMethod(IsMutator = true, IsDeterministic = true)]
        public void UnionWithBox(SqlBoundingBox rhs)
        {
            // Follows the same mutator pattern as IntersectWith, forwarding to
            // BaseObject.UnionWithBox; Union is the form that returns a new wrapper instead.
            BaseObject.UnionWithBox(rhs.BaseObject);
        }

        [SqlMethod(IsMutator = true, IsDeterministic = true)]
        public void UnionWithSPoint3D(SqlPoint3D pt)
        {
            BaseObject.UnionWithSPoint3D(pt.BaseObject);
        }

        public SqlBoundingBox Subtract(SqlBoundingBox boundingBox)
        {
            return new SqlBoundingBox(BaseObject.Subtract(boundingBox.BaseObject));
        }

        public SqlGeometry BoundingSurface()
        {
            return new SqlGeometry(BaseObject.BoundingSurface());
        }

        public SqlPoint3D Vertex(int n)
        {
            return new SqlPoint3D(BaseObject.Vertex(n));
        }

        public SqlPoint3D Center()
        {
            return new SqlPoint3D(BaseObject.Center());
        }

        /// <summary>
        /// Takes the index string and the six extent values in the same xMin to zMax order that
        /// ComputeIndex uses, and passes them on unchanged.
        /// </summary>
        public static SqlBoundingBox BoundingBoxFromIndex( string index, double xMin, double yMin, double zMin, double xMax, double yMax, double zMax)
        {
            return new SqlBoundingBox(BoundingBox.BoundingBoxFromIndex(index,xMin, yMin, zMin, xMax, yMax, zMax ));
        }

        public string ComputeIndexOfBounds(int depth, SqlBoundingBox b)
        {
            return BaseObject.ComputeIndexOfBounds(depth, b.BaseObject);
        }

        /// <summary>
        /// IsDeterministic lets SQL Server treat the call as deterministic, which computed columns
        /// need before they can be persisted or indexed. The string itself comes from
        /// BaseObject.ComputeIndex for the given depth and extent.
        /// </summary>
        [SqlMethod(IsDeterministic = true)]
        public string ComputeIndex(int depth, Double xMin, Double yMin, Double zMin, Double xMax, Double yMax, double zMax)
        {
            return BaseObject.ComputeIndex(depth, xMin, yMin, zMin, xMax, yMax, zMax);
        }

        /// <summary>
        /// Returns the box as a SqlBoundingBox2D; SqlBoundingBox2D.Project3D goes in the other
        /// direction.
        /// </summary>
        public SqlBoundingBox2D Project()
        {
            return new SqlBoundingBox2D(BaseObject.Project());
        }

        public SqlBoundingBox Expand(double value)
        {
            return new SqlBoundingBox(BaseObject.Expand(value));
        }

        public SqlBoundingBox ExpandByFactor(double factor)
        {
            return new SqlBoundingBox(BaseObject.ExpandByFactor(factor));
        }

        /// <summary>
        /// SQL Server calls Parse to convert a string to this type and ToString for the reverse, so
        /// a value survives a round trip only if the two formats agree.
        /// </summary>
        public static SqlBoundingBox Parse(SqlString s)
        {
            return new SqlBoundingBox(BoundingBox.Parse(s));
        }

        /// <summary>
        /// Each read creates a new wrapper around BoundingBox.Null; Browsable(false) hides it from
        /// property grids.
        /// </summary>
        [Browsable(false)]
        public static SqlBoundingBox Null { get { return new SqlBoundingBox(BoundingBox.Null); } }
        public double Volume { get { return BaseObject.Volume; } }
        public double Area { get { return BaseObject.Area; } }

        /// <summary>
        /// Builds the text through ToStringBuilder, so BoundingBox.ToStringBuilder sets the format
        /// SQL Server shows when it converts the value to a string.
        /// </summary>
        public override string ToString()
        {
            System.Text.StringBuilder builder = new System.Text.StringBuilder();
            ToStringBuilder(builder);
            return builder.ToString();
        }

        public byte[] AsBinary() { return BaseObject.AsBinary(); }
        public void FromBinary(byte[] buffer) { BaseObject.FromBinary(buffer); }
        public void ToStringBuilder(System.Text.StringBuilder sb) { BaseObject.ToStringBuilder(sb); }
        public void Read(System.IO.BinaryReader r) { BaseObject.Read(r); }
        public void Write(System.IO.BinaryWriter w) { BaseObject.Write(w); }

        [Browsable(false)]
        public bool IsNull
        {
            // SQL Server reads IsNull to decide whether a value is SQL NULL, so the answer comes
            // entirely from BaseObject.IsNull.
            get { return BaseObject.IsNull; }
        }

        /// <summary>
        /// Passes the source and target SRIDs straight through; Transform below takes a
        /// CoordinateTransformation object instead.
        /// </summary>
        public SqlBoundingBox TransformCoordinates(int oldSrid, int newSrid)
        {
            return new SqlBoundingBox(BaseObject.TransformCoordinates(oldSrid, newSrid));
        }

        public SqlBoundingBox Transform(CoordinateTransformation tx)
        {
            return new SqlBoundingBox(BaseObject.Transform(tx));
        }

        public SqlPoint3D Map(SqlPoint3D pt)
        {
            return new SqlPoint3D(BaseObject.Map(pt.BaseObject));
        }

        public SqlPoint3D UnMap(SqlPoint3D pt)
        {
            return new SqlPoint3D(BaseObject.UnMap(pt.BaseObject));
        }

        public static SqlBoundingBox FromXYZ(double xMin, double yMin, double zMin, double xMax, double yMax, double zMax)
        {
            return new SqlBoundingBox(BoundingBox.FromXYZ(xMin, yMin, zMin, xMax, yMax, zMax));
        }

        public static SqlBoundingBox FromCentrePoint(double x, double y, double z, double xSize, double ySize, double zSize)
        {
            return new SqlBoundingBox(BoundingBox.FromCentrePoint(x, y, z, xSize, ySize, zSize));
        }
    }
}
