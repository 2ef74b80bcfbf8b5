using System;
using System.ComponentModel;
using System.Data.SqlTypes;

using System.IO;
using System.Xml.Serialization;
using Microsoft.SqlServer.Server;
using System.Xml.Schema;
using System.Data.SqlTypes;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// SQL Server type for a survey tape. It wraps a GeoTape and forwards its geometry, tie,
    /// mapping and serialisation members to it.
    /// </summary>
    [Serializable]
    [Microsoft.SqlServer.Server.SqlUserDefinedType(Microsoft.SqlServer.Server.Format.UserDefined, MaxByteSize = -1)]
    [XmlSchemaProvider("MySchema")]
    [DescriptionAttribute("GeoTape")]
    public class SqlGeoTape : IBinarySerialize, INullable, Microsoft.SqlServer.Server.IBinarySerialize
    {
        /// <summary>
        /// This field stays null after the parameterless constructor, and any member other than
        /// Read throws until it is set.
        /// </summary>
        public GeoTape BaseObject;

        public SqlGeoTape()
            : base()
        {
        }
        public SqlGeoTape(GeoTape gt)
        {
            BaseObject = gt;
        }
        #region Default Object
        /// <summary>
        /// Shared singleton returned by Null. The tape's property setters mutate BaseObject, so
        /// setting a property on the Null instance changes it for every later user.
        /// </summary>
        static readonly SqlGeoTape _Null = new SqlGeoTape(GeoTape.Null);
        #endregion

        public int PointSetCount
        {
            get
            {
                return BaseObject.PointSetCount;
            }
        }

        public SqlGeoTapePointSet GetPointN(int index)
        {
            // Despite its name, this returns a point set, not a single point; index handling is in
            // GeoTape.
            return new SqlGeoTapePointSet(BaseObject.GetPointN(index));
        }

        /// <summary>
        /// setName defaults to null; how a null set name narrows or widens the search is decided by
        /// GeoTape.FindPoint. A miss still returns a wrapper, around whatever GeoTape returns.
        /// </summary>
        public SqlGeoTapePoint FindPoint(string name, string setName = null)
        {
            return new SqlGeoTapePoint(BaseObject.FindPoint(name, setName));
        }

        /// <summary>
        /// Gets or sets the name of the tape.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        public string Name
        {
            get { 
                return BaseObject.Name; 
            }
            set { 
                BaseObject.Name = value; 
            }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>
        /// The description.
        /// </value>
        public string Description
        {
            get {
                return BaseObject.Description;
            }
            set
            {
                BaseObject.Description = value;
            }
        }

        /// <summary>
        /// The Start point name of the geo tape.
        /// </summary>
        /// <value>
        /// The start point.
        /// </value>
        public SqlGeoReferencePoint StartPoint
        {
            get { 
                // The getter returns a new wrapper each time, while the setter stores the incoming
                // object itself.
                return new SqlGeoReferencePoint(BaseObject.StartPoint); 
            }
            set {
                // A null value throws here because value.BaseObject is read.
                BaseObject.StartPoint = value.BaseObject; 
            }
        }

        /// <summary>
        /// Gets or sets the start point ref point.
        /// </summary>
        /// <value>
        /// The start point ref point.
        /// </value>
        public string StartPointRefPoint
        {
            get
            {
                // The start point can also be given as a referenced-point name plus X/Y/Z values;
                // how these relate to StartPoint is handled inside GeoTape.
                return BaseObject.StartPointRefPoint;
            }
            set
            {
                BaseObject.StartPointRefPoint = value;
            }
        }

        /// <summary>
        /// Gets or sets the start point X.
        /// </summary>
        /// <value>
        /// The start point X.
        /// </value>
        public double StartPointX
        {
            get
            {
                return BaseObject.StartPointX;
            }
            set
            {
                // Writes a single coordinate on GeoTape; whether StartPoint is kept in step is up
                // to GeoTape.
                BaseObject.StartPointX = value;
            }
        }

        /// <summary>
        /// Gets or sets the start point Y.
        /// </summary>
        /// <value>
        /// The start point Y.
        /// </value>
        public double StartPointY
        {
            get
            {
                return BaseObject.StartPointY;
            }
            set
            {
                BaseObject.StartPointY = value;
            }
        }

        /// <summary>
        /// Gets or sets the start point Z.
        /// </summary>
        /// <value>
        /// The start point Z.
        /// </value>
        public double StartPointZ
        {
            get
            {
                return BaseObject.StartPointZ;
            }
            set
            {
                BaseObject.StartPointZ = value;
            }
        }

        /// <summary>
        /// The End point name of the geo tape.
        /// </summary>
        /// <value>
        /// The end point.
        /// </value>
        public SqlGeoReferencePoint EndPoint
        {
            get { 
                return new SqlGeoReferencePoint(BaseObject.EndPoint); 
            }
            set { 
                // A null value throws here because value.BaseObject is read.
                BaseObject.EndPoint = value.BaseObject; 
            }
        }

        /// <summary>
        /// Gets or sets the end point ref point.
        /// </summary>
        /// <value>
        /// The end point ref point.
        /// </value>
        public string EndPointRefPoint
        {
            get
            {
                return BaseObject.EndPointRefPoint;
            }
            set
            {
                BaseObject.EndPointRefPoint = value;
            }
        }

        /// <summary>
        /// Gets or sets the end point X.
        /// </summary>
        /// <value>
        /// The end point X.
        /// </value>
        public double EndPointX
        {
            get
            {
                return BaseObject.EndPointX;
            }
            set
            {
                BaseObject.EndPointX = value;
            }
        }

        /// <summary>
        /// Gets or sets the end point Y.
        /// </summary>
        /// <value>
        /// The end point Y.
        /// </value>
        public double EndPointY
        {
            get
            {
                return BaseObject.EndPointY;
            }
            set
            {
                BaseObject.EndPointY = value;
            }
        }

        /// <summary>
        /// Gets or sets the end point Z.
        /// </summary>
        /// <value>
        /// The end point Z.
        /// </value>
        public double EndPointZ
        {
            get
            {
                return BaseObject.EndPointZ;
            }
            set
            {
                BaseObject.EndPointZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the length of the tape.
        /// </summary>
        /// <value>
        /// The length.
        /// </value>
        public double Length
        {
            get
            {
                return BaseObject.Length;
            }
            set
            {
                // Length is stored as given, with no range check in this method.
                BaseObject.Length = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the direction should be fixed to the start and end points.
        /// </summary>
        /// <value>
        /// <c>true</c> if [fixed direction]; otherwise, <c>false</c>.
        /// </value>
        public bool FixedDirection
        {
            get
            {
                return BaseObject.FixedDirection;
            }
            set
            {
                // DipDegrees, AzimuthDegrees and BearingDegrees apply to fixed-direction tapes,
                // according to their own comments.
                BaseObject.FixedDirection = value;
            }
        }

        /// <summary>
        /// Gets or sets the dip degrees of the tape in a fixed direction tape.
        /// </summary>
        /// <value>
        /// The dip degrees.
        /// </value>
        public double DipDegrees
        {
            get
            {
                return BaseObject.DipDegrees;
            }
            set
            {
                // Degrees are passed through unchanged; no normalisation or range check is done
                // here.
                BaseObject.DipDegrees = value;
            }
        }

        /// <summary>
        /// Gets or sets the azimuth degrees of the tape in a fixed direction tape.
        /// </summary>
        /// <value>
        /// The azimuth degrees.
        /// </value>
        public double AzimuthDegrees
        {
            get
            {
                return BaseObject.AzimuthDegrees;
            }
            set
            {
                BaseObject.AzimuthDegrees = value;
            }
        }

        /// <summary>
        /// Gets or sets the bearing degrees of the tape in a fixed direction tape.
        /// </summary>
        /// <value>
        /// The bearing degrees.
        /// </value>
        public double BearingDegrees
        {
            get
            {
                return BaseObject.BearingDegrees;
            }
            set
            {
                // Bearing and azimuth are separate stored values; any coupling between them is
                // inside GeoTape.
                BaseObject.BearingDegrees = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [use grade elevation].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use grade elevation]; otherwise, <c>false</c>.
        /// </value>
        public bool UseGradeElevation
        {
            get
            {
                return BaseObject.UseGradeElevation;
            }
            set
            {
                // Grade elevation on the reference points is only considered when this flag is
                // set, according to the tape's own logic.
                BaseObject.UseGradeElevation = value;
            }
        }

        /// <summary>
        /// Gets or sets the start tape offset X.
        /// </summary>
        /// <value>
        /// The start tape offset X.
        /// </value>
        public double StartTapeOffsetX
        {
            get
            {
                return BaseObject.StartTapeOffsetX;
            }
            set
            {
                // Offsets are per end and per axis, and are stored separately from the start and
                // end points themselves.
                BaseObject.StartTapeOffsetX = value;
            }
        }

        /// <summary>
        /// Gets or sets the end tape offset X.
        /// </summary>
        /// <value>
        /// The end tape offset X.
        /// </value>
        public double EndTapeOffsetX
        {
            get
            {
                return BaseObject.EndTapeOffsetX;
            }
            set
            {
                BaseObject.EndTapeOffsetX = value;
            }
        }

        /// <summary>
        /// Gets or sets the start tape offset Y.
        /// </summary>
        /// <value>
        /// The start tape offset Y.
        /// </value>
        public double StartTapeOffsetY
        {
            get
            {
                return BaseObject.StartTapeOffsetY;
            }
            set
            {
                BaseObject.StartTapeOffsetY = value;
            }
        }

        /// <summary>
        /// Gets or sets the end tape offset Y.
        /// </summary>
        /// <value>
        /// The end tape offset Y.
        /// </value>
        public double EndTapeOffsetY
        {
            get
            {
                return BaseObject.EndTapeOffsetY;
            }
            set
            {
                BaseObject.EndTapeOffsetY = value;
            }
        }

        /// <summary>
        /// Gets or sets the start tape offset Z.
        /// </summary>
        /// <value>
        /// The start tape offset Z.
        /// </value>
        public double StartTapeOffsetZ
        {
            get
            {
                return BaseObject.StartTapeOffsetZ;
            }
            set
            {
                BaseObject.StartTapeOffsetZ = value;
            }
        }

        /// <summary>
        /// Gets or sets the end tape offset Z.
        /// </summary>
        /// <value>
        /// The end tape offset Z.
        /// </value>
        public double EndTapeOffsetZ
        {
            get
            {
                return BaseObject.EndTapeOffsetZ;
            }
            set
            {
                BaseObject.EndTapeOffsetZ = value;
            }
        }

        /// <summary>
        /// Gets the orthogonal geometry of this tape measurement in tape coordinates.
        /// </summary>
        /// <value>
        /// The tape geometry.
        /// </value>
        public SqlGeometry TapeGeometry
        {
            get
            {
                // The result is in tape coordinates; MapCoordinates converts tape coordinates to
                // world coordinates.
                return new SqlGeometry(BaseObject.TapeGeometry);
            }
        }

        /// <summary>
        /// Gets the bounds of the tapes and survey events.
        /// </summary>
        /// <param name="includeConstruction">if set to <c>true</c> [include construction].</param>
        /// <returns></returns>
        public SqlBoundingBox Bounds(bool includeConstruction = false)
        {
            // With the default false, only the tape and its survey events are bounded, not the
            // construction geometry.
            return new SqlBoundingBox(BaseObject.Bounds(includeConstruction));
        }

        /// <summary>
        /// Gets the nth tie point at the start of the tape.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public SqlPoint3D StartTiePoint(int index)
        {
            // Valid index ranges are decided by GeoTape.
            return new SqlPoint3D(BaseObject.StartTiePoint(index));
        }

        /// <summary>
        /// Gets the nth tie geometry at the start of the tape.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public SqlGeometry StartTieGeometry(int index)
        {
            return new SqlGeometry(BaseObject.StartTieGeometry(index));
        }

        /// <summary>
        /// Gets the nth tie point at the end of the tape.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public SqlPoint3D EndTiePoint(int index)
        {
            return new SqlPoint3D(BaseObject.EndTiePoint(index));
        }

        /// <summary>
        /// Gets the nth tie geometry at the end of the tape.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns></returns>
        public SqlGeometry EndTieGeometry(int index)
        {
            return new SqlGeometry(BaseObject.EndTieGeometry(index));
        }

        /// <summary>
        /// The average tie distance of measurments to the geometry along the start or end
        /// tape to the designed orthogonal construction.
        /// </summary>
        public double TieError
        {
            // Read-only and computed by GeoTape.
            get { return BaseObject.TieError; }
        }

        /// <summary>
        /// Gets the normalized direction vector for the tape.
        /// </summary>
        /// <value>
        /// The direction vector.
        /// </value>
        public SqlPoint3D DirectionVector
        {
            get
            {
                // A new wrapper is returned on every get.
                return new SqlPoint3D(BaseObject.DirectionVector);
            }
        }

        /// <summary>
        /// Gets the normalized side vector for the tape.
        /// </summary>
        /// <value>
        /// The side vector.
        /// </value>
        public SqlPoint3D SideVector
        {
            get
            {
                return new SqlPoint3D(BaseObject.SideVector);
            }
        }

        /// <summary>
        /// Gets the XYZ of the start tape.
        /// </summary>
        /// <value>
        /// The start tape point.
        /// </value>
        public SqlPoint3D StartTapePoint
        {
            get
            {
                return new SqlPoint3D(BaseObject.StartTapePoint);
            }
        }

        /// <summary>
        /// Gets the XYZ of the end tape.
        /// </summary>
        /// <value>
        /// The end tape point.
        /// </value>
        public SqlPoint3D EndTapePoint
        {
            get
            {
                return new SqlPoint3D(BaseObject.EndTapePoint);
            }
        }

        /// <summary>
        /// Maps the XYZ coordinates of the mapped tape to the real world XYZ coordinates.
        /// </summary>
        /// <param name="tapeCoords">The tape COORDS.</param>
        /// <returns></returns>
        public SqlPoint3D MapCoordinates(SqlPoint3D tapeCoords)
        {
            // This is the inverse of TapeCoordinates.
            return new SqlPoint3D(BaseObject.MapCoordinates(tapeCoords.BaseObject));
        }

        /// <summary>
        /// Maps the XYZ coordinates of the mapped tape to the real world XYZ coordinates and substitutes Z with plane coordinate input.
        /// </summary>
        /// <param name="tapeCoords">The tape coordinates.</param>
        /// <param name="planePt">The plane pt.</param>
        /// <returns></returns>
        public SqlPoint3D MapCoordinates(SqlPoint3D tapeCoords, SqlPoint3D planePt)
        {
            // The same as the overload above, but Z comes from planePt.
            return new SqlPoint3D(BaseObject.MapCoordinates(tapeCoords.BaseObject, planePt.BaseObject));
        }

        /// <summary>
        /// Inverse mapping of map coordinates.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns></returns>
        public SqlPoint3D TapeCoordinates(SqlPoint3D point)
        {
            // The inverse of MapCoordinates.
            return new SqlPoint3D(BaseObject.TapeCoordinates(point.BaseObject));
        }

        /// <summary>
        /// Calculates a vector that is normalized and persistent with the tape measurement and the side vector.
        /// </summary>
        /// <param name="planePt">The plane pt.</param>
        /// <returns></returns>
        public SqlPoint3D CalcSideVector(SqlPoint3D planePt)
        {
            // The result depends on planePt, unlike the stored SideVector property.
            return new SqlPoint3D(BaseObject.CalcSideVector(planePt.BaseObject));
        }

        /// <summary>
        /// Reads the specified r.
        /// </summary>
        /// <param name="r">The r.</param>
        public void Read(BinaryReader r)
        {
            // A new GeoTape is created when BaseObject has not been set yet.
            if (BaseObject == null)
                BaseObject = new GeoTape();
            BaseObject.Read(r);
        }
        /// <summary>
        /// Writes the specified w.
        /// </summary>
        /// <param name="w">The w.</param>
        public void Write(BinaryWriter w)
        {
            // The bytes written must match what Read consumes.
            BaseObject.Write(w);
        }

        /// <summary>
        /// Gets a value indicating whether this instance is null.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is null; otherwise, <c>false</c>.
        /// </value>
        public bool IsNull
        {
            get
            {
                return BaseObject.IsNull;
            }
        }

        /// <summary>
        /// Gets the null instance.
        /// </summary>
        /// <value>
        /// The null instance.
        /// </value>
        [Browsable(false)]
        public static SqlGeoTape Null
        {
            get
            {
                return _Null;
            }
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="System.String" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            return BaseObject.ToString();
        }

        /// <summary>
        /// Returns the text representing this geometry.
        /// For example, POINT(4 3) is the text representation of a point where X = 4, Y = 3.
        /// </summary>
        /// <returns></returns>
        public SqlChars AsText()
        {
            return BaseObject.AsText();
        }

        /// <summary>
        /// Parses the specified s.
        /// </summary>
        /// <param name="s">The s.</param>
        /// <returns></returns>
        public static SqlGeoTape Parse(SqlString s)
        {
            // Parsing belongs to GeoTape.Parse.
            return new SqlGeoTape(GeoTape.Parse(s));
        }
    }
}
