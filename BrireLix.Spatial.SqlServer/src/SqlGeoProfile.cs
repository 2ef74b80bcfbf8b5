using System;
using System.ComponentModel;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using System.IO;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// The geological profile consists of any number of sequential segments,
    /// often beginning at the ground surface, that describe the material along
    /// the profile. Segments can consist of soil, rock or other materials.
    /// </summary>
    [Serializable]
    [Microsoft.SqlServer.Server.SqlUserDefinedType(Microsoft.SqlServer.Server.Format.UserDefined, MaxByteSize = -1, Name = "GeoProfile")]
    [XmlSchemaProvider("MySchema")]
    [DescriptionAttribute("Geological Profile")]
    [SpatialType(IsMining = true)]
    public class SqlGeoProfile : INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        /// <summary>
        /// All of the segments that build up the geological profile.
        /// </summary>
        public GeoProfile BaseObject;

        #region Properties
        /// <summary>
        /// Gets the dimension of geometry feature.
        /// </summary>
        /// <value>The dimension.</value>
        public int Dimension
        {
            // Every member of this wrapper delegates to BaseObject. An instance made with the
            // parameterless constructor has BaseObject null, and members then throw until Read
            // assigns it.
            get 
            {
                return BaseObject.Dimension;
            }
        }

        /// <summary>
        /// Gets or sets the spatial reference id (SRID).
        /// </summary>
        /// <value>The SRID.</value>
        public int SRID
        {
            get
            {
                return BaseObject.SRID;
            }
            set
            {
                BaseObject.SRID = value;
            }
        }

        /// <summary>
        /// Gets the geometry code for this type of spatial object.
        /// </summary>
        /// <value>The geometry code.</value>
        public GeometryTypeCode GeometryCode
        {
            get
            {
                return BaseObject.GeometryCode;
            }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new geological profile.
        /// </summary>
        public SqlGeoProfile()
            : base()
        {
        }
        /// <summary>
        /// Wraps the given profile without copying it, so changes made through this wrapper change
        /// prof itself.
        /// </summary>
        public SqlGeoProfile(BrireLix.Spatial.SqlServer.GeoProfile prof)
        {
            BaseObject = prof;
        }

        #endregion

        #region Functions for Querying Segments

        /// <summary>
        /// Adds a new segment to the end of the list.
        /// </summary>
        /// <param name="from">Elevation for the beginning of the segment.</param>
        /// <param name="to">Elevation for the end of the segment.</param>
        [SqlMethod(IsMutator = true)]
        public void AddSegment(double from, double to)
        {
            // Marked as a mutator so that SQL Server allows calling it in an UPDATE ... SET
            // col.AddSegment(...) statement.
            BaseObject.AddSegment(from, to);
        }

        /// <summary>
        /// Inserts a new segment at <code>index</code>.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        [SqlMethod(IsMutator = true)]
        public void InsertSegment(int index, double from, double to)
        {
            // Index checks and segment ordering are left to GeoProfile.
            BaseObject.InsertSegment(index, from, to);
        }

        /// <summary>
        /// Removes the segment at <code>index</code>.
        /// </summary>
        /// <param name="index">Index.</param>
        [SqlMethod(IsMutator = true)]
        public void RemoveSegment(int index)
        {
            BaseObject.RemoveSegment(index);
        }

        /// <summary>
        /// Removes all segments.
        /// </summary>
        [SqlMethod(IsMutator = true)]
        public void Clear()
        {
            BaseObject.Clear();
        }

        /// <summary>
        /// Returns the segment at <code>index</code>'s starting elevation.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns></returns>
        public double GetSegmentFrom(int index)
        {
            // Out-of-range indexes are handled by GeoProfile.
            return BaseObject.GetSegmentFrom(index);
        }

        /// <summary>
        /// Returns the segment at <code>index</code>'s ending elevation.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <returns></returns>
        public double GetSegmentTo(int index)
        {
            // Out-of-range indexes are handled by GeoProfile.
            return BaseObject.GetSegmentTo(index);
        }

        /// <summary>
        /// Sets the segment at <code>index</code>'s starting elevation (<code>from</code>) to
        /// the value specified by <code>val</code>.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="val">Value.</param>
        [SqlMethod(IsMutator = true)]
        public void SetSegmentFrom(int index, double val)
        {
            // IsMutator lets SQL Server call this from UPDATE statements.
            BaseObject.SetSegmentFrom(index, val);
        }

        /// <summary>
        /// Sets the segment at <code>index</code>'s ending elevation (<code>to</code>) to the
        /// value specified by <code>val</code>.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="val">Value.</param>
        [SqlMethod(IsMutator = true)]
        public void SetSegmentTo(int index, double val)
        {
            // IsMutator lets SQL Server call this from UPDATE statements.
            BaseObject.SetSegmentTo(index, val);
        }

        /// <summary>
        /// Sets the segment at <code>index</code>'s starting and ending elevations.
        /// </summary>
        /// <param name="index">Index.</param>
        /// <param name="from">From.</param>
        /// <param name="to">To.</param>
        [SqlMethod(IsMutator = true)]
        public void SetSegment(int index, double from, double to)
        {
            // Sets both ends in one call so the segment is never left with just one end changed.
            BaseObject.SetSegment(index, from, to);
        }

        /// <summary>
        /// Gets or sets the geological profile's base point (X, Y, Z).
        /// </summary>
        /// <value>The base point3 D.</value>
        public SqlPoint3D BasePoint3D
        {
            get
            {
                // Each get returns a new wrapper. Calling a mutator on that wrapper changes the
                // profile's point only if SqlPoint3D shares the wrapped object.
                return new SqlPoint3D(BaseObject.BasePoint3D);
            }
            set
            {
                // A null value throws here, because value.BaseObject is read before assigning.
                BaseObject.BasePoint3D = value.BaseObject;
            }
        }

        /// <summary>
        /// Gets or sets the point that establishes the horizontal direction of 
        /// this geological profile.
        /// </summary>
        /// <value>The vx3 D.</value>
        public SqlPoint3D Vx3D
        {
            get
            {
                // Each get returns a new wrapper around the profile's current Vx3D.
                return new SqlPoint3D(BaseObject.Vx3D);
            }
            set
            {
                // The setter does not recompute Direction from the new point here; any such update
                // happens inside GeoProfile.
                BaseObject.Vx3D = value.BaseObject;
            }
        }

        /// <summary>
        /// Gets or sets the cached direction calculated from the base and vx points.
        /// </summary>
        /// <value>The direction.</value>
        public SqlPoint3D Direction
        {
            get
            {
                // Each get returns a new wrapper around the stored direction.
                return new SqlPoint3D(BaseObject.Direction);
            }
            set
            {
                // This sets the stored direction directly, with no check against BasePoint3D and
                // Vx3D in this method.
                BaseObject.Direction = value.BaseObject;
            }
        }
        #endregion

        #region IGeometry Interface Implementation
        /// <summary>
        /// Each of the following geometry results is wrapped in a new SqlGeometry around the value
        /// GeoProfile returns.
        /// </summary>
        public SqlGeometry GeometryN(int index)
        {
            return new SqlGeometry(BaseObject.GeometryN(index));
        }

        public int NumGeometries()
        {
            return BaseObject.NumGeometries();
        }

        /// <summary>
        /// The line string is built by GeoProfile; this only wraps the result as a SqlGeometry.
        /// </summary>
        public SqlGeometry ToLineString()
        {
            return new SqlGeometry(BaseObject.ToLineString());
        }
        #endregion

        #region Methods
        /// <summary>
        /// Reads the specified reader.
        /// </summary>
        /// <param name="rr">The rr.</param>
        public void Read(BinaryReader rr)
        {
            // SQL Server calls Read on a parameterless-constructed instance. Since BaseObject is
            // null then, a new profile is created before reading into it.
            if (BaseObject == null)
            {
                BaseObject = new GeoProfile();
            }
            BaseObject.Read(rr);
        }

        /// <summary>
        /// Writes the specified writer.
        /// </summary>
        /// <param name="ww">The ww.</param>
        public void Write(BinaryWriter ww)
        {
            // The byte layout written here must match what Read consumes, because SQL Server
            // stores these bytes as the column value.
            BaseObject.Write(ww);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is null.
        /// </summary>
        /// <value><c>true</c> if this instance is null; otherwise, <c>false</c>.</value>
        public bool IsNull
        {
            get
            {
                // This reports the wrapped object's null state and throws when BaseObject is null.
                return BaseObject.IsNull;
            }
        }


        /// <summary>
        /// Parses the specified s.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        public static SqlGeoProfile Parse(SqlString s)
        {
            // Text parsing, including the handling of a SQL NULL string, is left entirely to
            // GeoProfile.Parse.
            return new SqlGeoProfile(GeoProfile.Parse(s));
        }

        /// <summary>
        /// Gets the null.
        /// </summary>
        /// <value>The null.</value>
        public static SqlGeoProfile Null
        {
            get
            {
                // Unlike the other types in this set, every access builds a new wrapper instead of
                // returning a cached static instance.
                return new SqlGeoProfile(BrireLix.Spatial.SqlServer.GeoProfile.Null);
            }
        }

        public override string ToString()
        {
            return BaseObject.ToString();
        }

        public SqlChars AsText()
        {
            return BaseObject.AsText();
        }

        [SqlMethod(IsMutator = true)]
        public void TransformInPlace(SqlAffineTransform tx)
        {
            // Changes the wrapped profile in place; the Transform method below returns a new
            // geometry instead.
            BaseObject.TransformInPlace(tx.BaseObject);
        }
        #endregion

        #region image processing methods.

        /// <summary>
        /// Transforms the geometry into a new geometry using the given affine transform.
        /// </summary>
        /// <param name="tx">The tx.</param>
        /// <returns></returns>
        public SqlGeometry Transform(SqlAffineTransform tx)
        {
            return new SqlGeometry(BaseObject.Transform(tx.BaseObject));
        }
        #endregion

        #region these methods return geometries of unspecified type

        public SqlGeometry Intersection(SqlGeometry rhs)
        {
            // rhs.BaseObject is called as a method on SqlGeometry, unlike the BaseObject fields of
            // these types. A null rhs throws.
            return new SqlGeometry(BaseObject.Intersection(rhs.BaseObject()));
        }
        public SqlGeometry Difference(SqlGeometry rhs)
        {
            return new SqlGeometry(BaseObject.Difference(rhs.BaseObject()));
        }
        public SqlGeometry Union(SqlGeometry rhs)
        {
            return new SqlGeometry(BaseObject.Union(rhs.BaseObject()));
        }
        public SqlGeometry SymmetricDifference(SqlGeometry rhs)
        {
            return new SqlGeometry(BaseObject.SymmetricDifference(rhs.BaseObject()));
        }
        /// <summary>
        /// The buffer distance is passed through unchanged; its units come from the profile's
        /// coordinates.
        /// </summary>
        public SqlGeometry Buffer(double d)
        {
            return new SqlGeometry(BaseObject.Buffer(d));
        }
        public SqlGeometry Boundary()
        {
            return new SqlGeometry(BaseObject.Boundary());
        }
        #endregion

        #region pattern matching methods
        /// <summary>
        /// Returns an int rather than a bool. It has the same name as object.Equals but takes a
        /// different parameter type, so it is an overload.
        /// </summary>
        public int Equals(SqlGeometry rhs)
        {
            return BaseObject.Equals(rhs.BaseObject());
        }
        public int Disjoint(SqlGeometry rhs)
        {
            return BaseObject.Disjoint(rhs.BaseObject());
        }
        public int Touches(SqlGeometry rhs)
        {
            return BaseObject.Touches(rhs.BaseObject());
        }
        public int Within(SqlGeometry rhs)
        {
            return BaseObject.Within(rhs.BaseObject());
        }
        public int Overlaps(SqlGeometry rhs)
        {
            return BaseObject.Overlaps(rhs.BaseObject());
        }
        public int Crosses(SqlGeometry rhs)
        {
            return BaseObject.Crosses(rhs.BaseObject());
        }
        public int Intersects(SqlGeometry rhs)
        {
            return BaseObject.Intersects(rhs.BaseObject());
        }
        public int Contains(SqlGeometry rhs)
        {
            return BaseObject.Contains(rhs.BaseObject());
        }
        /// <summary>
        /// patternMatrix is handed as is to GeoProfile.Relate, which does its own validation.
        /// </summary>
        public int Relate(SqlGeometry rhs, string patternMatrix)
        {
            return BaseObject.Relate(rhs.BaseObject(), patternMatrix);
        }
        public string Relation(SqlGeometry rhs)
        {
            return BaseObject.Relation(rhs.BaseObject());
        }
        #endregion

        #region measurement methods
        /// <summary>
        /// Distance is measured in the profile's coordinate units; no SRID conversion is applied
        /// here.
        /// </summary>
        public double Distance(SqlGeometry rhs)
        {
            return BaseObject.Distance(rhs.BaseObject());
        }
        #endregion
        #region Coordinate System Transformation Stuff
        /// <summary>
        /// Transforms the coordinates of this object into a new sql object.
        /// </summary>
        /// <param name="newSrid">The new SRID (SRID is the spatial reference id).</param>
        /// <returns></returns>
        public SqlGeometry TransformCoordinates(Int32 newSrid)
        {
            // Returns a new geometry and leaves this profile unchanged; the in-place version below
            // changes it.
            return new SqlGeometry(BaseObject.TransformCoordinates(newSrid));
        }

        /// <summary>
        /// Transforms the coordinates of this spatial coordinate object into a new spatial coordinate object
        /// to match the specified projection (SRID is the spatial reference id)
        /// </summary>
        /// <param name="newSrid">The 'to' reference id for the projection.</param>
        [SqlMethod(IsMutator = true)]
        public void TransformCoordinatesInPlace(Int32 newSrid)
        {
            // Changes the profile's coordinates and SRID through BaseObject.
            BaseObject.TransformCoordinatesInPlace(newSrid);
        }

        /// <summary>
        /// Uses a transformation the caller supplies instead of one looked up by SRID pair.
        /// </summary>
        public SqlGeometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            return new SqlGeometry(BaseObject.TransformCoordinateSystem(tx));
        }

        public void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
        {
            BaseObject.TransformCoordinateSystemInPlace(tx);
        }
        #endregion

        #region Vertices and projection
        /// <summary>
        /// Gets the number of vertices in the profile.
        /// </summary>
        /// <value>The vertex count.</value>
        public int VertexCount
        {
            get
            {
                // The count comes from GeoProfile and may differ from the segment count.
                return BaseObject.VertexCount;
            }
        }

        /// <summary>
        /// Projects the profile onto the XY plane.
        /// </summary>
        /// <returns></returns>
        public SqlGeometry Project2D()
        {
            // Drops Z and returns the result as a new geometry.
            return new SqlGeometry(BaseObject.Project2D());
        }
        #endregion
    }
}
