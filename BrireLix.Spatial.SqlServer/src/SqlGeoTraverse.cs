/*
 * A SQL Server CLR user-defined type for a geological traverse that stores its state in a
 * GeoTraverse held in BaseObject and forwards every property and method to it. Point and geometry
 * arguments are unwrapped through their own BaseObject, and results are wrapped in new SqlPoint3D
 * or SqlGeometry objects. SQL Server builds the value with the parameterless constructor and then
 * calls Read, while code builds it with the other constructor, Parse or Null. Changes made by the
 * mutator methods are stored through Write.
 */
using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using System.IO;
using System.Xml.Schema;
using System.Xml.Serialization;
using ProjNet.CoordinateSystems;
using ProjNet.CoordinateSystems.Transformations;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Format.UserDefined makes SQL Server serialize the value through Read and Write, and
    /// MaxByteSize -1 lifts the 8000-byte limit so long traverses fit.
    /// </summary>
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, MaxByteSize = -1)]
    [XmlSchemaProvider("MySchema")]
    [Description("Geological Traverse")]
    [SpatialType(IsMining = true)]
    public class SqlGeoTraverse : IBinarySerialize, INullable
    {
        /// <summary>
        /// Every member reads this field, so it must be set before any property or method other
        /// than Read is used.
        /// </summary>
        public GeoTraverse BaseObject;

        /// <summary>
        /// SQL Server needs this constructor before it calls Read. It leaves BaseObject null, so
        /// nothing but Read may be used on an instance built this way.
        /// </summary>
        public SqlGeoTraverse() { }

        public SqlGeoTraverse(GeoTraverse trv) { BaseObject = trv; }

        #region Attributes
        public int Dimension { get { return BaseObject.Dimension; } }

        public int SRID { get { return BaseObject.SRID; } set { BaseObject.SRID = value; } }

        public GeometryTypeCode GeometryCode { get { return BaseObject.GeometryCode; } }
        #endregion

        #region GeoTraverse methods
        /// <summary>
        /// IsMutator marks the method as changing the value, so SQL Server lets it be called in an
        /// UPDATE SET clause and then writes the changed value back.
        /// </summary>
        [SqlMethod(IsMutator = true)]
        public void AddSegment(SqlPoint3D from, SqlPoint3D to) { BaseObject.AddSegment(from.BaseObject, to.BaseObject); }
        [SqlMethod(IsMutator = true)]
        public void InsertSegment(int index, SqlPoint3D from, SqlPoint3D to) { BaseObject.InsertSegment(index, from.BaseObject, to.BaseObject); }
        [SqlMethod(IsMutator = true)]
        public void RemoveSegment(int index) { BaseObject.RemoveSegment(index); }
        [SqlMethod(IsMutator = true)]
        public void Clear() { BaseObject.Clear(); }
        /// <summary>
        /// Each call returns a new SqlPoint3D built around the point that the inner GetSegmentFrom
        /// returns.
        /// </summary>
        public SqlPoint3D GetSegmentFrom(int index) { return new SqlPoint3D(BaseObject.GetSegmentFrom(index)); }
        public SqlPoint3D GetSegmentTo(int index) { return new SqlPoint3D(BaseObject.GetSegmentTo(index)); }
        [SqlMethod(IsMutator = true)]
        public void SetSegmentFrom(int index, SqlPoint3D val) { BaseObject.SetSegmentFrom(index, val.BaseObject); }
        [SqlMethod(IsMutator = true)]
        public void SetSegmentTo(int index, SqlPoint3D val) { BaseObject.SetSegmentTo(index, val.BaseObject); }
        [SqlMethod(IsMutator = true)]
        public void SetSegment(int index, SqlPoint3D from, SqlPoint3D to) { BaseObject.SetSegment(index, from.BaseObject, to.BaseObject); }
        /// <summary>
        /// GeometryN and NumGeometries work as a pair: the count from NumGeometries bounds the
        /// index that GeometryN accepts in the inner object.
        /// </summary>
        public SqlGeometry GeometryN(int index) { return new SqlGeometry(BaseObject.GeometryN(index)); }
        public int NumGeometries() { return BaseObject.NumGeometries(); }
        public SqlGeometry ToLineString() { return new SqlGeometry(BaseObject.ToLineString()); }
        #endregion

        #region IBinarySerialize methods
        /// <summary>
        /// Read creates the inner GeoTraverse only when none exists, so an existing object is
        /// reused and filled from the stream. Write emits whatever the inner object's Write
        /// produces, so the two must stay matched in format.
        /// </summary>
        public void Read(System.IO.BinaryReader rr) { if (BaseObject == null) BaseObject = new GeoTraverse(); BaseObject.Read(rr); }
        public void Write(System.IO.BinaryWriter ww) { BaseObject.Write(ww); }
        #endregion

        #region INullable methods
        /// <summary>
        /// A null SQL value is a GeoTraverse whose own IsNull is true, not a null BaseObject.
        /// </summary>
        public Boolean IsNull { get { return BaseObject.IsNull; } }
        #endregion

        #region Parsers
        public static SqlGeoTraverse Parse(SqlString s) { return new SqlGeoTraverse(GeoTraverse.Parse(s)); }
        /// <summary>
        /// Each read of this property builds a new wrapper around GeoTraverse.Null.
        /// </summary>
        public static SqlGeoTraverse Null { get { return new SqlGeoTraverse(GeoTraverse.Null); } }
        public override String ToString() { return BaseObject.ToString(); }
        public SqlChars AsText() { return BaseObject.AsText(); }
        #endregion


        #region Methods

            // This doesn't support changing the datum/CS/PrimeMeridian/Srid values.  For cases
            // where those need to be changed, then .TransformCoordinateSystem must be used.
            [SqlMethod(IsMutator = true)]
            public void TransformInPlace(SqlAffineTransform tx) { BaseObject.TransformInPlace(tx.BaseObject); }
            /// <summary>
            /// Transform applies the affine transform to a result held in a new SqlGeometry and
            /// leaves this value as it is, unlike TransformInPlace.
            /// </summary>
            public SqlGeometry Transform(SqlAffineTransform tx) { return new SqlGeometry(BaseObject.Transform(tx.BaseObject)); }

            #region Topological Operators
            /// <summary>
            /// On SqlGeometry, BaseObject is a method call, while on this class it is a field.
            /// </summary>
            public SqlGeometry Intersection(SqlGeometry rhs) { return new SqlGeometry(BaseObject.Intersection(rhs.BaseObject())); }
            public SqlGeometry Difference(SqlGeometry rhs) { return new SqlGeometry(BaseObject.Difference(rhs.BaseObject())); }
            public SqlGeometry Union(SqlGeometry rhs) { return new SqlGeometry(BaseObject.Union(rhs.BaseObject())); }
            public SqlGeometry SymmetricDifference(SqlGeometry rhs) { return new SqlGeometry(BaseObject.SymmetricDifference(rhs.BaseObject())); }
            public SqlGeometry Buffer(Double d) { return new SqlGeometry(BaseObject.Buffer(d)); }
            public SqlGeometry Boundary() { return new SqlGeometry(BaseObject.Boundary()); }
            #endregion

            #region Topological Predicates
            /// <summary>
            /// Each predicate returns the int from the inner object rather than a bool. Equals
            /// overloads object.Equals by parameter type instead of overriding it.
            /// </summary>
            public int Equals(SqlGeometry rhs) { return BaseObject.Equals(rhs.BaseObject()); }
            public int Disjoint(SqlGeometry rhs) { return BaseObject.Disjoint(rhs.BaseObject()); }
            public int Touches(SqlGeometry rhs) { return BaseObject.Touches(rhs.BaseObject()); }
            public int Within(SqlGeometry rhs) { return BaseObject.Within(rhs.BaseObject()); }
            public int Overlaps(SqlGeometry rhs) { return BaseObject.Overlaps(rhs.BaseObject()); }
            public int Crosses(SqlGeometry rhs) { return BaseObject.Crosses(rhs.BaseObject()); }
            public int Intersects(SqlGeometry rhs) { return BaseObject.Intersects(rhs.BaseObject()); }
            public int Contains(SqlGeometry rhs) { return BaseObject.Contains(rhs.BaseObject()); }
            /// <summary>
            /// patternMatrix goes unchanged to the inner Relate.
            /// </summary>
            public int Relate(SqlGeometry rhs, String patternMatrix) { return BaseObject.Relate(rhs.BaseObject(), patternMatrix); }
            public String Relation(SqlGeometry rhs) { return BaseObject.Relation(rhs.BaseObject()); }
            public Double Distance(SqlGeometry rhs) { return BaseObject.Distance(rhs.BaseObject()); }
            #endregion

            #region Coordinate Transformation Functions
            /// <summary>
            /// The target is given as an SRID here, while TransformCoordinateSystem takes a ProjNet
            /// CoordinateTransformation directly.
            /// </summary>
            public SqlGeometry TransformCoordinates(int newSrid) { return new SqlGeometry(BaseObject.TransformCoordinates(newSrid)); }
            [SqlMethod(IsMutator = true)]
            public void TransformCoordinatesInPlace(int newSrid) { BaseObject.TransformCoordinatesInPlace(newSrid); }

            /// <summary>
            /// The copying form returns a new SqlGeometry, and the InPlace form below changes this
            /// traverse through the inner object.
            /// </summary>
            public SqlGeometry TransformCoordinateSystem(CoordinateTransformation tx) { return new SqlGeometry(BaseObject.TransformCoordinateSystem(tx)); }
            public void TransformCoordinateSystemInPlace(CoordinateTransformation tx) { BaseObject.TransformCoordinateSystemInPlace(tx); }
            #endregion

        #endregion

        /// <summary>
        /// VertexCount is read live from the inner object on every access.
        /// </summary>
        public int VertexCount { get { return BaseObject.VertexCount; } }

        /// <summary>
        /// Project2D wraps the inner object's 2D projection in a new SqlGeometry.
        /// </summary>
        public SqlGeometry Project2D() { return new SqlGeometry(BaseObject.Project2D()); }
    }
}
