namespace BrireLix.Spatial.SqlServer {
    using Microsoft.SqlServer.Server;
    using BrireLix.Algorithms;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Data.SqlClient;
    using System.Data.SqlTypes;
    using System.IO;
    using System.Text;
    using System.Xml;
    using System.Xml.Schema;
    using System.Xml.Serialization;

    /// <summary>
    /// Implementation of methods that work with geometry objects
    /// </summary>
    [Serializable]
    [SqlUserDefinedType(Format.UserDefined, Name = "GeometryPlus", MaxByteSize = -1)]
    [XmlSchemaProvider("MySchema")]
    [Description("Sql Geometry object")]
    public class SqlGeometry : IBinarySerialize, IXmlSerializable, INullable, Microsoft.SqlServer.Server.IBinarySerialize {
        /// <summary>
        /// Attempts to get the license and if it fails throws an exception
        /// </summary>
        /// <param name="con">open connection used for the lock</param>
        internal static void VerifyLicense(SqlConnection con) {
            // Once a check has run, the cached outcome decides every later call, so the database
            // is queried at most until a check is recorded.
            if (Parameters.TheParameters.Checked) {
                // A non-empty Reason means the earlier check failed; an empty Reason means it
                // passed, and the method returns without touching the connection.
                if (Parameters.TheParameters.Reason != "") {
                    throw new LicenseException("License check failed: " + Parameters.TheParameters.Reason);
                }
                return;
            }
            // The key table is only read inside SQL Server with a connection supplied. Otherwise
            // nothing is checked here and the method returns without throwing.
            if ((SqlContext.IsAvailable) && (con != null)) {
                // ExecuteScalar returns the first column of the first row. A missing row gives
                // null, which is reported as an absent key rather than a corrupt table.
                object o = new SqlCommand("select [Key] from ST.Keys where [Product] = 'SpatialServerDB'", con).ExecuteScalar();
                if (o == null) {
                    throw new LicenseException("No license key found. Please install a license key via the InstallSpatialBase utility");
                }
                // The stored key must come back as a binary value. Any other column type is
                // treated as a damaged table, not as a missing key.
                byte[] bytes = o as byte[];
                if (bytes == null) {
                    throw new LicenseException("License table is corrupt. You need to reinstall SpatialServerDB.");
                }
                // The raw key bytes and the open connection go to CheckLicense, which is expected
                // to record the outcome for the cached branch above.
                Parameters.TheParameters.CheckLicense(bytes, con);
            }
        }

        private Geometry _InternalGeometry = null;

        /// <summary>
        /// Blank SqlGeometry object
        /// </summary>
        public SqlGeometry() {
            // Passing null means only a cached licence result can reject creation here. No
            // connection is available in a parameterless constructor.
            VerifyLicense(null);
        }

        /// <summary>
        /// SqlGeometry - wrapper object around pure geometry object
        /// </summary>
        /// <param name="geo">geometry to wrap</param>
        public SqlGeometry(Geometry geo) {
            // The licence is checked before the geometry is stored, so a failed check leaves no
            // half-built wrapper.
            VerifyLicense(null);
            // The geometry is kept by reference, not copied, so later changes made through this
            // wrapper reach the caller's Geometry object.
            _InternalGeometry = geo;
        }

        /// <summary>
        /// Dimension of the coordinates in this geometry, if any, -1 otherwise
        /// </summary>
        /// <returns>dimension of coordinates</returns>
        public int CoordinateDimension() {
            // The wrapped geometry is read once, so the switch and the null test see the same
            // object.
            Geometry geo = BaseObject();

            // -1 marks the absence of a geometry, which is distinct from the 0 returned for an
            // untyped GEOMETRY.
            if (geo == null)
                return -1;

            switch (geo.GeometryCode) {
                case GeometryTypeCode.GEOMETRY:
                    // A bare GEOMETRY code carries no coordinates, so its dimension is reported as
                    // 0, not 2.
                    return 0;

                case GeometryTypeCode.POINT:
                case GeometryTypeCode.LINESTRING:
                case GeometryTypeCode.POLYGON:
                case GeometryTypeCode.MULTIPOINT:
                case GeometryTypeCode.MULTILINESTRING:
                case GeometryTypeCode.MULTIPOLYGON:
                case GeometryTypeCode.ARC:
                case GeometryTypeCode.IMAGE2D:
                    // These types are always reported as planar, whatever their stored coordinates
                    // hold.
                    return 2;

                case GeometryTypeCode.GEOMETRYCOLLECTION:
                    // A collection counts as 3D if any one member reports 3, and the first such
                    // member ends the scan. An empty collection falls through and reports 2.
                    foreach (Geometry g in (geo as GeometryCollection).Objects)
                        if (g.CoordinateDimension() == 3)
                            return 3;
                    return 2;

                default:
                    // Any type code not listed above is taken to be a 3D type.
                    return 3;
            }
        }

        #region Properties

        /// <summary>
        /// Return number of 'Vertices' in this geometry if it has vertices. 
        /// Used as a size measurement or to actually get the number of vertices 
        /// </summary>
        [Category("Misc")]
        [Description("Return number of 'Vertices' in this geometry if it has vertices.Used as a size measurement or to actually get the number of vertices")]
        public int VertexCount {
            get {
                // A missing geometry counts as zero vertices, so size checks need no separate null
                // test.
                return _InternalGeometry == null ? 0 : _InternalGeometry.VertexCount;
            }
        }

        /// <summary>
        /// Dimension of geometry
        /// </summary>
        [Category("Open GIS")]
        [Description("Dimension of this geometry")]
        public int Dimension {
            get {
                // -1 is returned for a missing geometry, so callers can tell it apart from a
                // zero-dimension point.
                return _InternalGeometry == null ? -1 : (int)_InternalGeometry.Dimension;
            }
        }

        /// <summary>
        /// Geometry type string
        /// </summary>
        [Category("Open GIS")]
        [Description("Geometry Type")]
        public string GeometryType {
            get {
                // Underscores in enum names become spaces, so a code spelt with underscores is
                // shown as separate words.
                return GeometryCode.ToString().Replace('_', ' ');
            }
        }

        /// <summary>
        /// Geometry type ENUM code
        /// </summary>
        [Browsable(false)]
        public GeometryTypeCode GeometryCode {
            get {
                // A wrapper with no geometry reports the generic GEOMETRY code, so GeometryType
                // and GeometryTypeID never throw on an empty wrapper.
                return _InternalGeometry == null ? GeometryTypeCode.GEOMETRY : _InternalGeometry.GeometryCode;
            }
        }

        /// <summary>
        /// Type id for geometry
        /// </summary>
        [Browsable(false)]
        public int GeometryTypeID {
            get {
                // The numeric id is the raw enum value, and 0 is returned when there is no
                // geometry.
                return _InternalGeometry == null ? 0 : (int)_InternalGeometry.GeometryCode;
            }
        }

        /// <summary>
        /// Convert to pure geometry object
        /// </summary>
        /// <returns>pure geometry object</returns>
        public Geometry AsGeometry() {
            return _InternalGeometry;
        }

        /// <summary>
        /// Spatial Reference System Identifier
        /// </summary>
        [Category("Open GIS")]
        [Description("Spatial Reference System ID")]
        public int SRID {
            get {
                // 0 is returned when there is no geometry. Assigning an SRID to an empty wrapper
                // is silently ignored.
                return _InternalGeometry == null ? 0 : _InternalGeometry.SRID;
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.SRID = value;
            }
        }

        /// <summary>
        /// User data associated with this geometry object
        /// </summary>
        [Category("Misc")]
        [Description("Data associated with this geometry")]
        [Browsable(false)]
        public object Tag {
            get {
                // The tag lives on the wrapped geometry, so an empty wrapper neither stores nor
                // returns one.
                return _InternalGeometry == null ? null : _InternalGeometry.Tag;
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.Tag = value;
            }
        }

        #endregion

        #region Open GIS Spatial Object Model methods to determine spatial relationships

        /// <summary>
        /// Is this geometry object simple per OGC specification
        /// </summary>
        /// <returns>true if simple, false otherwise</returns>
        [Category("Open GIS")]
        [Description("Is the geometry simple per OGC specification")]
        public int IsSimple() {
            // Results are 1 or 0 rather than bool, to match the integer flags used by the other
            // OGC predicates. A missing geometry counts as simple.
            return _InternalGeometry != null ? _InternalGeometry.IsSimple() : 1;
        }

        /// <summary>
        /// Is this geometry object empty
        /// </summary>
        /// <returns>true if empty, false otherwise</returns>
        [Category("Open GIS")]
        [Description("Is the empty")]
        public int IsEmpty() {
            // A missing geometry is reported as empty (1).
            return _InternalGeometry != null ? _InternalGeometry.IsEmpty() : 1;
        }

        /// <summary>
        /// Gets the envelop for this geometry. This is a bounding box with edges parallel to the X,Y axes. 
        /// To get a bounding box with any orientation use 'Bounds'.
        /// </summary>
        [Category("Open GIS")]
        [Description("Envelope of this geometry")]
        [Browsable(false)]
        public SqlGeometry Envelope {
            get {
                // The result is always a new wrapper, possibly around null, so callers never get a
                // null SqlGeometry reference.
                return new SqlGeometry(_InternalGeometry == null ? null : _InternalGeometry.Envelope);
            }
        }

        /// <summary>
        /// Boundary geometry for this geometry
        /// </summary>
        /// <returns>Boundary geometry if any, null otherwise</returns>
        [Category("Open GIS")]
        [Description("Boundary of this geometry")]
        [Browsable(false)]
        public SqlGeometry Boundary() {
            return new SqlGeometry(_InternalGeometry == null ? null : _InternalGeometry.Boundary());
        }

        /// <summary>
        /// Centroid, or if not available centre of gravity of the geometry
        /// </summary>
        /// <returns>Centroid or COG</returns>
        [Category("Open GIS")]
        [Description("Centre of gravity of this geometry")]
        public SqlGeometry Centroid() {
            return new SqlGeometry(_InternalGeometry == null ? null : _InternalGeometry.Centroid());
        }

        /// <summary>
        /// Return Well-known Binary (WKB) representation of geometry,
        /// </summary>
        /// <returns>SqlBytes of stream containing Geometry with no SRID</returns>
        public SqlBytes AsBinary() {
            // A missing geometry gives a null SqlBytes, which SQL Server shows as NULL.
            return _InternalGeometry == null ? null : _InternalGeometry.AsBinary();
        }

        /// <summary>
        /// Return Well-known Binary (WKB) representation of geometry,
        /// </summary>
        /// <returns>SqlBytes of stream containing Geometry with no SRID</returns>
        public SqlBytes ToWKB() {
            // This is an alias of AsBinary, so both names give identical bytes.
            return AsBinary();
        }

        /// <summary>
        /// Return Well-known Binary (WKB) representation of geometry with SRID
        /// </summary>
        /// <returns>SqlBytes of stream containing Geometry/w SRID</returns>
        public SqlBytes AsBinaryWithSRID() {
            return _InternalGeometry == null ? null : _InternalGeometry.AsBinaryWithSRID();
        }

        /// <summary>
        /// Return Well-known Text (WKT) representation of geometry,
        /// </summary>
        /// <returns>SqlChars of stream containing Geometry as text</returns>
        public SqlChars AsText() {
            return _InternalGeometry == null ? null : _InternalGeometry.AsText();
        }

        /// <summary>
        /// Intersection of this geometry with another
        /// </summary>
        /// <param name="rhs">geometry to get intersection with</param>
        /// <returns>geometry of intersection</returns>
        public SqlGeometry Intersection(SqlGeometry rhs) {
            // Only this geometry is checked for null; rhs is dereferenced directly, so a null rhs
            // wrapper throws.
            return new SqlGeometry(_InternalGeometry == null ? null : _InternalGeometry.Intersection(rhs.BaseObject()));
        }

        /// <summary>
        /// Difference between base object rhs
        /// </summary>
        /// <param name="rhs">geometry to remove</param>
        /// <returns>geometry containing difference</returns>
        public SqlGeometry Difference(Geometry rhs) {
            return new SqlGeometry(_InternalGeometry == null ? null : _InternalGeometry.Difference(rhs.BaseObject()));
        }

        /// <summary>
        /// Union of geometries
        /// </summary>
        /// <param name="rhs">geometry to union with</param>
        /// <returns>geometry containing union</returns>
        public SqlGeometry Union(SqlGeometry rhs) {
            return new SqlGeometry(_InternalGeometry == null ? null : _InternalGeometry.Union(rhs.BaseObject()));
        }

        /// <summary>
        /// Symmetric difference between two geometry objects
        /// </summary>
        /// <param name="rhs">geometry to symmetricaly difference against</param>
        /// <returns>geometry containing symmetric difference</returns>
        public SqlGeometry SymmetricDifference(SqlGeometry rhs) {
            return new SqlGeometry(_InternalGeometry == null ? null : _InternalGeometry.SymmetricDifference(rhs.BaseObject()));
        }

        /// <summary>
        /// Simple buffer (offset) around a geometry
        /// </summary>
        /// <param name="d">distance to buffer (offset) by</param>
        /// <returns>geometry containing buffered shape</returns>
        public SqlGeometry Buffer(double d) {
            return new SqlGeometry(_InternalGeometry == null ? null : _InternalGeometry.Buffer(d));
        }

        /// <summary>
        /// Convex hull of a geometry
        /// </summary>
        /// <returns>geometry containing convex hull</returns>
        public SqlGeometry ConvexHull() {
            return new SqlGeometry(_InternalGeometry == null ? null : _InternalGeometry.ConvexHull());
        }

        #region Topology methods

        /// <summary>
        /// Does this geometry exactlt equal another
        /// </summary>
        /// <param name="rhs">geometry to compare to</param>
        /// <returns>true if the same, false otherwise</returns>
        public int Equals(SqlGeometry rhs) {
            // A missing geometry is never equal to anything, even to another missing geometry.
            return _InternalGeometry == null ? 0 : _InternalGeometry.Equals(rhs.BaseObject());
        }

        /// <summary>
        /// Is this geometry disjoint from another
        /// </summary>
        /// <param name="rhs">geometry to compare to</param>
        /// <returns>true if geometries do not intersect, false otherwise</returns>
        public int Disjoint(SqlGeometry rhs) {
            // A missing geometry counts as disjoint from everything (1).
            return _InternalGeometry == null ? 1 : _InternalGeometry.Disjoint(rhs.BaseObject());
        }

        /// <summary>
        /// Do these geometries touch
        /// </summary>
        /// <param name="rhs">geometry to compare to</param>
        /// <returns>true if geometries touch, false otherwise</returns>
        public int Touches(SqlGeometry rhs) {
            // When a geometry is present, the wrapped implementation decides, and the DE-9IM
            // patterns below are used only without one.
            if (_InternalGeometry != null) {
                return _InternalGeometry.Touches(rhs.BaseObject());
            }
            // Touching means the interiors do not meet (first cell F) while a boundary meets the
            // other's interior or boundary. Any one of the three patterns is enough.
            return ((Relate(rhs, "FT*******") == 1) || (Relate(rhs, "F**T*****") == 1) || (Relate(rhs, "F***T****") == 1)) ? 1 : 0;
        }

        /// <summary>
        /// Is this geometry within another
        /// </summary>
        /// <param name="rhs">geometry to compare to</param>
        /// <returns>true if this geometry is completely within the other, false otherwise</returns>
        public int Within(SqlGeometry rhs) {
            // Within is worked out as the reverse of Contains, so the test runs on rhs with this
            // geometry as its argument.
            Geometry baseObject = rhs.BaseObject();
            // When rhs has no geometry, nothing can be within it, so 0 is returned before Contains
            // is called.
            if (baseObject == null) {
                return 0;
            }
            return baseObject.Contains(_InternalGeometry);
        }

        /// <summary>
        /// Does another geometry overlap this geometry
        /// </summary>
        /// <param name="rhs">geometry to compare to</param>
        /// <returns>true if other geometry overlaps this one, false otherwise</returns>
        public int Overlaps(SqlGeometry rhs) {
            // When a geometry is present, the wrapped implementation decides and the type checks
            // below are not used.
            if (_InternalGeometry != null) {
                return (_InternalGeometry.Overlaps(rhs.BaseObject()));
            }
            // if this and rhs are both areas then...
            bool areaareaoverlap = (GetType() == typeof(Polygon) || GetType() == typeof(MultiPolygon)) &&
                                   (rhs.GetType() == typeof(Polygon) || rhs.GetType() == typeof(MultiPolygon));

            // if this and rhs are both curves then...
            bool curvecurveoverlap = (GetType() == typeof(LineString) || GetType() == typeof(MultiLineString) ||
                                      GetType() == typeof(Arc)) &&
                                     (rhs.GetType() == typeof(LineString) || rhs.GetType() == typeof(MultiLineString));

            // if this and rhs are both points then...
            return ((GetType() == typeof(Point) || GetType() == typeof(MultiPoint)) &&
                    (rhs.GetType() == typeof(Point) || rhs.GetType() == typeof(MultiPoint))) || areaareaoverlap
                       ? Relate(rhs, "T*T***T**")
                       : curvecurveoverlap ? Relate(rhs, "1*T***T**") : 0;
        }

        /// <summary>
        /// Does this geometry cross another
        /// </summary>
        /// <param name="rhs">geometry to comapre to</param>
        /// <returns>true if this geometry crosses the other, false otherwise</returns>
        public int Crosses(SqlGeometry rhs) {
            // When a geometry is present, the wrapped implementation decides and the type checks
            // below are not used.
            if (_InternalGeometry != null) {
                return _InternalGeometry.Crosses(rhs.BaseObject());
            }
            bool pointmultipointlhs = GetType() == typeof(Point) || GetType() == typeof(MultiPoint);
            bool areamultiarearhs = rhs.GetType() == typeof(Polygon) || rhs.GetType() == typeof(MultiPolygon);
            bool curvecurvelhs = GetType() == typeof(LineString) || GetType() == typeof(MultiLineString) || GetType() == typeof(Arc);
            bool curvecurverhs = rhs.GetType() == typeof(LineString) || rhs.GetType() == typeof(MultiLineString) || GetType() == typeof(Arc);

            // if this and rhs are points or multipoints or this is a point or multipoint and rhs is a curve or surface...
            bool pointmulticurve = pointmultipointlhs && (curvecurverhs || areamultiarearhs);
            bool curvemultiarearhs = curvecurvelhs && areamultiarearhs;

            // Point or curve against a larger dimension needs interior-to-interior and
            // interior-to-exterior contact. Curve against curve needs the interiors to meet in a
            // point (cell 0). Other pairings return 0.
            return pointmulticurve || curvemultiarearhs ? Relate(rhs, "T*T******") : curvecurvelhs && curvecurverhs ? Relate(rhs, "0********") : 0;
        }

        /// <summary>
        /// Does geometry intersect another
        /// </summary>
        /// <param name="rhs">geometry to compare to</param>
        /// <returns>true if other geometry intersects this one, false otherwise</returns>
        public int Intersects(SqlGeometry rhs) {
            // A missing geometry intersects nothing.
            return _InternalGeometry == null ? 0 : _InternalGeometry.Intersects(rhs.BaseObject());
        }

        /// <summary>
        /// Does this geometry contain another
        /// </summary>
        /// <param name="rhs">geometry to compare to</param>
        /// <returns>true if other geometry is totally within this one, false otherwise</returns>
        public int Contains(SqlGeometry rhs) {
            // Without a geometry, the answer falls back to the DE-9IM containment pattern through
            // Relate.
            return _InternalGeometry == null ? Relate(rhs, "T*****FF*") : _InternalGeometry.Contains(rhs.BaseObject());
        }

        /// <summary>
        /// Check a DE-9IM pattern match for this geometry and another
        /// </summary>
        /// <param name="rhs">geometry to match against</param>
        /// <param name="patternMatrix">DE9-IM matrix</param>
        /// <returns>true if the geometry matches, false otherwise</returns>
        public int Relate(SqlGeometry rhs, string patternMatrix) {
            // When a geometry is present, the pattern is handed straight to the wrapped
            // implementation.
            if (_InternalGeometry != null) {
                return _InternalGeometry.Relate(rhs.BaseObject(), patternMatrix);
            }
            GeometryRelation rhsrelation = new GeometryRelation(_InternalGeometry == null ? null : _InternalGeometry.Relation(rhs == null ? null : (rhs.BaseObject() == null ? null : rhs.BaseObject().TransformCoordinates(SRID))));
            // The computed matrix must satisfy the requested pattern, where '*' cells match any
            // value.
            return (rhsrelation.Satisfies(new GeometryRelation(patternMatrix))) ? 1 : 0;
        }

        /// <summary>
        /// Get Dimensional Extended intersection values for this geometry and another
        /// </summary>
        /// <param name="rhs">geometry to get DE9-IM against</param>
        /// <returns>DE9-IM as a string</returns>
        public string Relation(SqlGeometry rhs) {
            // Nine F cells state that no part of either geometry meets the other. This is the
            // value reported when there is no geometry.
            return _InternalGeometry == null ? "FFFFFFFFF" : _InternalGeometry.Relation(rhs.BaseObject());
        }

        #endregion

        #region Global measurements (i.e. across the whole geometry)

        /// <summary>
        /// Distance in spatial reference system units between shortest distance between two geometries
        /// </summary>
        /// <param name="rhs">geometry to measure to</param>
        /// <returns>shortest distance between this geometry and the other</returns>
        public double Distance(SqlGeometry rhs) {
            // A missing geometry reports distance 0, so the result cannot tell "touching" from
            // "absent".
            return _InternalGeometry == null ? 0 : _InternalGeometry.Distance(rhs.BaseObject());
        }

        #endregion

        #endregion

        #region Exchange format serialization methods

        
        /// <summary>
        /// Read geometry from binary stream
        /// </summary>
        /// <param name="r">BinaryReader to read Geometry from</param>
        public void Read(BinaryReader r) {
            // The previous geometry is replaced whatever it held. The format read must match what
            // Write emits.
            this._InternalGeometry = Geometry.FromBinary(r);
        }

        /// <summary>
        /// Write geometry to binary stream
        /// </summary>
        /// <param name="w">BinaryWriter to write Geometry to</param>
        public void Write(BinaryWriter w) {
            // A present geometry writes its own format, so the missing case below must write
            // something Read can turn back into a geometry.
            if (_InternalGeometry != null)
                _InternalGeometry.Write(w);
            else {
                OGCBinaryWriter ogcw = new OGCBinaryWriter(w);
                // An empty wrapper is stored as a GEOMETRY type code followed by the attributes of
                // Geometry.Null, keeping the stream readable by FromBinary.
                ogcw.WriteGeometryTypeCode(GeometryTypeCode.GEOMETRY);
                ogcw.WriteAttributes(Geometry.Null);
            }
        }

        /// <summary>
        /// Read geometry from an OGCBinaryReader
        /// </summary>
        /// <param name="r">OGCBinaryReader to read from</param>
        public void ReadOGC(OGCBinaryReader r) {
            // Reading needs an existing geometry to fill, so on an empty wrapper the input is left
            // unread.
            if (_InternalGeometry != null)
                _InternalGeometry.ReadOGC(r);
        }

        /// <summary>
        /// Write geometry to an OGCBinaryWriter
        /// </summary>
        /// <param name="w">OGCBinaryWriter to write to</param>
        public void WriteOGC(OGCBinaryWriter w) {
            // An empty wrapper writes only the GEOMETRY type code, with no attributes, unlike
            // Write above.
            if (_InternalGeometry != null)
                _InternalGeometry.WriteOGC(w);
            else
                w.WriteGeometryTypeCode(GeometryTypeCode.GEOMETRY);
        }

        /// <summary>
        /// Create geometry from Well-known-Binary byte stream
        /// </summary>
        /// <param name="buffer">binary stream containing WKB serialized geometry</param>
        /// <returns>Geometry object</returns>
        public static SqlGeometry FromBinary(byte[] buffer) {
            // A null buffer gives an empty wrapper instead of an exception.
            return buffer == null ? new SqlGeometry() : new SqlGeometry(Geometry.FromBinary(buffer));
        }

        /// <summary>
        /// Create geometry from SpatialLite binary byte stream
        /// </summary>
        /// <param name="buffer">binary stream containing WKB serialized geometry</param>
        /// <returns>Geometry object</returns>
        public static SqlGeometry FromSpatialLiteBinary(byte[] buffer) {
            // A null buffer gives the shared Null instance, not a fresh object, so the result must
            // not be changed.
            return buffer == null ? Null : new SqlGeometry(Geometry.FromSpatialLiteBinary(buffer));
        }

        /// <summary>
        /// Create a geometry from a serialized geometry on a binary reader, such as the parameter to a UDT search method.
        /// </summary>
        /// <param name="r">BinaryReader object containing read-ready geometry</param>
        /// <returns>Geometry object</returns>
        public static SqlGeometry FromBinary(BinaryReader r) {
            // Unlike the byte-array overload, there is no null guard here. The reader must already
            // be positioned at a serialized geometry.
            return new SqlGeometry(Geometry.FromBinary(r));
        }

        #endregion

        #region INullable implementation

        /// <summary>
        /// Is this geometry object null?
        /// </summary>
        [Browsable(false)]
        public bool IsNull {
            // A wrapper is null both when it holds nothing and when the held geometry calls itself
            // null.
            get { return _InternalGeometry == null || _InternalGeometry.IsNull; }
        }

        /// <summary>
        /// Bounding box for this geometry
        /// </summary>
        /// <returns>bounding box</returns>
        [Category("Misc")]
        [Description("Bounds of this geometry")]
        [ReadOnly(true)]
        [SqlMethod(IsDeterministic = true)]
        public SqlBoundingBox Bounds() {
            // The shared SqlBoundingBox.Null stands in for a missing geometry.
            return _InternalGeometry == null ? SqlBoundingBox.Null : new SqlBoundingBox(_InternalGeometry.Bounds());
        }

        #endregion

        #region Utility methods for parsing from text (well known text)

        /// <summary>
        /// Create geometry by parsing from a StringParser
        /// </summary>
        /// <param name="sp">StringParser containing well known text</param>
        /// <returns>Geometry object</returns>
        public static SqlGeometry CreateFromParser(StringParser sp) {
            // Parsing and construction happen together, so a parse failure surfaces as an
            // exception from Geometry.CreateFromParser.
            return new SqlGeometry(Geometry.CreateFromParser(sp));
        }
        
        /// <summary>
        /// Read geometry from a string of text
        /// </summary>
        /// <param name="sp">StringParser containing geometry well known text</param>
        public void FromString(StringParser sp) {
            Geometry iNewGeometry = Geometry.CreateFromParser(sp);
            // A parse that yields only the generic GEOMETRY type leaves the current geometry as it
            // was instead of overwriting it.
            if (iNewGeometry.GeometryCode != GeometryTypeCode.GEOMETRY) {
                _InternalGeometry = iNewGeometry;
            }
        }
        
        /// <summary>
        /// Create geometry from a hex string of binary data
        /// </summary>
        /// <param name="iHexString">hex string</param>
        /// <returns>geometry object</returns>
        public static SqlGeometry FromHex(string iHexString) {
            return new SqlGeometry(Geometry.FromHex(iHexString));
        }
        
        /// <summary>
        /// Append well known text for this geometry to an existing string builder
        /// </summary>
        /// <param name="sb">string builder to append to</param>
        public void ToStringBuilder(StringBuilder sb) {
            // An empty wrapper writes the text GEOMETRY(), which keeps the output non-empty.
            if (_InternalGeometry != null)
                _InternalGeometry.ToStringBuilder(sb);
            else
                sb.Append("GEOMETRY()");
        }

        #endregion

        #region Parse method for SQL syntax (used in WKT path) 

        /// <summary>
        /// Parse geometry from string
        /// </summary>
        /// <param name="s">well known text</param>
        /// <returns>created geometry object</returns>
        public static SqlGeometry Parse(SqlString s) {
            // s.Value throws on a SQL NULL string, so NULL input is rejected, not parsed.
            return CreateFromParser(new StringParser(s.Value));
        }

        #endregion

        #region ExtendedGeometry methods
        /// <summary>
        /// A single shared empty instance is created when the type is first used, so the static
        /// constructor runs the licence check once with no connection.
        /// </summary>
        private static readonly SqlGeometry _Null = new SqlGeometry();

        /// <summary>
        /// Null SqlGeometry object
        /// </summary>
        [Browsable(false)]
        public static SqlGeometry Null {
            get {
                // Every caller gets the same object. Any change made through a mutator would be
                // seen by all users of Null.
                return _Null;
            }
        }

        /// <summary>
        /// Return the exterior ring (or exterior ring geometry) for a Surface
        /// </summary>
        /// <returns>exterior ring</returns>
        public BrireLix.Spatial.SqlServer.Geometry ExteriorRing() {
            // Geometry.Null, not C# null, is returned for a missing geometry, so callers can
            // always dereference the result.
            return _InternalGeometry == null ? Geometry.Null : _InternalGeometry.ExteriorRing();
        }

        /// <summary>
        /// Return the number of interior rings for a Surface geometry (or 0 if not/don't have)
        /// </summary>
        /// <returns>count of rings</returns>
        public int NumInteriorRings() {
            return _InternalGeometry == null ? 0 : _InternalGeometry.NumInteriorRings();
        }

        /// <summary>
        /// Return the given Nth interior ring geometry for a Surface. Index start at 1. Not a member of Geometry base class, but parallel to Linestrings general.
        /// </summary>
        /// <param name="index">1 to NumInteriorRings</param>
        /// <returns>Nth interior ring or the null geometry</returns>
        public BrireLix.Spatial.SqlServer.Geometry InteriorRingN(int index) {
            // Indexes are 1-based, running from 1 to NumInteriorRings, as the parameter notes
            // describe.
            return _InternalGeometry == null ? Geometry.Null : _InternalGeometry.InteriorRingN(index);
        }

        /// <summary>
        /// Generate textual representation of geometry
        /// </summary>
        /// <returns>well known text representing geometry</returns>
        public override string ToString() {
            // A missing geometry gives a null string, unlike ToStringBuilder, which writes
            // GEOMETRY().
            return _InternalGeometry == null ? null : _InternalGeometry.ToString();
        }

        /// <summary>
        /// Clone this geometry object
        /// </summary>
        /// <returns>new object containing the same data this one</returns>
        public SqlGeometry Clone() {
            // The wrapped geometry is cloned, so changes to the result do not reach this instance.
            return new SqlGeometry(_InternalGeometry == null ? null : _InternalGeometry.Clone() as Geometry);
        }

        /// <summary>
        /// Close this geometry by adding its first coordinate to 
        /// its end if it isn't already right.
        /// </summary>
        /// <returns>copy of geometry if it was closable</returns>
        public SqlGeometry Close() {
            // The 'as' cast turns any non-Geometry result into an empty wrapper instead of a cast
            // exception.
            return new SqlGeometry(_InternalGeometry == null ? null : _InternalGeometry.Close() as Geometry);
        }

        /// <summary>
        /// Return contained geometry object
        /// </summary>
        /// <returns>Geometry object</returns>
        public Geometry BaseObject() {
            // This returns the live inner object, not a copy, and it returns the same object as
            // AsGeometry.
            return _InternalGeometry;
        }

        /// <summary>
        /// Convert a string into a geometry object.
        /// Throws an exception on fail
        /// </summary>
        /// <param name="str">well known text string</param>
        /// <returns>geometry</returns>
        public static implicit operator SqlGeometry(string str) {
            // Implicit conversion parses the text as WKT. Malformed text throws during the
            // conversion.
            return Parse(new SqlString(str));
        }

        /// <summary>
        /// Is this geometry visible
        /// </summary>
        [Category("Display")]
        [Description("Is the geometry displayed")]
        public bool Visible {
            get {
                // An empty wrapper is reported as not visible.
                return _InternalGeometry != null && _InternalGeometry.Visible;
            }
            set {
                if (_InternalGeometry != null) {
                    _InternalGeometry.Visible = value;
                }
            }
        }

        /// <summary>
        /// Can this geometry be selected
        /// </summary>
        [Category("Display")]
        [Description("Can this geometry be selected")]
        public bool Selectable {
            get {
                return _InternalGeometry != null && _InternalGeometry.Selectable;
            }
            set {
                if (_InternalGeometry != null) {
                    _InternalGeometry.Selectable = value;
                }
            }
        }

        /// <summary>
        /// Is this geometry highlighted
        /// </summary>
        [Category("Display")]
        [Description("Is the geometry highlighted")]
        public bool Highlighted {
            get {
                return _InternalGeometry != null && _InternalGeometry.Highlighted;
            }
            set {
                if (_InternalGeometry != null) {
                    _InternalGeometry.Highlighted = value;
                }
            }
        }

        /// <summary>
        /// This geometry's render attributes collection
        /// </summary>
        [Category("Display")]
        [Description("Render attributes set for this geometry")]
        public RenderAttributesSet RenderAttributesSet {
            get {
                return _InternalGeometry == null ? null : _InternalGeometry.RenderAttributesSet;
            }
            set {
                if (_InternalGeometry != null) {
                    _InternalGeometry.RenderAttributesSet = value;
                }
            }
        }

        /// <summary>
        /// Source colours etc object 
        /// </summary>
        [Category("Display")]
        [Description("Render attributes from source")]
        public RenderAttributes SourceRenderAttributes {
            get {
                // Getting the value never creates a render attribute set.
                RenderAttributesSet set = RenderAttributesSet;
                return set == null ? null : set.Source;
            }
            set {
                RenderAttributesSet set = RenderAttributesSet;
                // Setting a value creates the set on demand, so on a non-empty wrapper the value
                // is kept. On an empty wrapper the new set is dropped by the RenderAttributesSet
                // setter.
                if (set == null) {
                    set = new RenderAttributesSet();
                    RenderAttributesSet = set;
                }
                set.Source = value;
            }
        }

        /// <summary>
        /// Source border colours etc object 
        /// </summary>
        [Category("Display")]
        [Description("Border Render attributes from source")]
        public RenderAttributes SourceBorderRenderAttributes {
            get {
                RenderAttributesSet set = RenderAttributesSet;
                return set == null ? null : set.SourceBorder;
            }
            set {
                RenderAttributesSet set = RenderAttributesSet;
                if (set == null) {
                    set = new RenderAttributesSet();
                    RenderAttributesSet = set;
                }
                set.SourceBorder = value;
            }
        }

        /// <summary>
        /// Working colours etc
        /// </summary>
        [Category("Display")]
        [Description("Working Render attributes")]
        public RenderAttributes WorkingRenderAttributes {
            get {
                RenderAttributesSet set = RenderAttributesSet;
                return set == null ? null : set.Working;
            }
            set {
                RenderAttributesSet set = RenderAttributesSet;
                if (set == null) {
                    set = new RenderAttributesSet();
                    RenderAttributesSet = set;
                }
                set.Working = value;
            }
        }

        /// <summary>
        /// Working border colours etc
        /// </summary>
        [Category("Display")]
        [Description("Working border Render attributes")]
        public RenderAttributes WorkingBorderRenderAttributes {
            get {
                RenderAttributesSet set = RenderAttributesSet;
                return set == null ? null : set.WorkingBorder;
            }
            set {
                RenderAttributesSet set = RenderAttributesSet;
                if (set == null) {
                    set = new RenderAttributesSet();
                    RenderAttributesSet = set;
                }
                set.WorkingBorder = value;
            }
        }

        /// <summary>
        /// Current colours etc
        /// </summary>
        [Category("Display")]
        [Description("Current Render attributes")]
        public RenderAttributes CurrentRenderAttributes {
            get {
                // Current attributes are read-only here. They are derived within the set, not
                // assigned directly.
                RenderAttributesSet set = RenderAttributesSet;
                return set == null ? null : set.Current;
            }
        }

        /// <summary>
        /// Current border/outiline colours etc
        /// </summary>
        [Category("Display")]
        [Description("Current border Render attributes")]
        public RenderAttributes CurrentBorderRenderAttributes {
            get {
                RenderAttributesSet set = RenderAttributesSet;
                return set == null ? null : set.CurrentBorder;
            }
        }

        /// <summary>
        /// Clear geometry's working attributes
        /// </summary>
        public void ClearWorkingAttributes() {
            if (_InternalGeometry != null)
                _InternalGeometry.ClearWorkingAttributes();
        }

        ///<summary>
        /// Output a geometry as HEXADECIMAL (so it can pass through SOAP format!)
        ///</summary>
        /// <returns>geometry data as a character stream</returns>
        public string ToHexadecimal() {
            // Hex output is plain text, so binary geometry can travel through text-only channels
            // such as SOAP. A missing geometry gives null.
            return _InternalGeometry != null ? _InternalGeometry.ToHexadecimal() : null;
        }

        /// <summary>
        /// Apply an affine transformation to the geometry in place
        /// </summary>
        /// <param name="tx"></param>
        [SqlMethod(IsMutator = true)]
        public void TransformInPlace(SqlAffineTransform tx) {
            // IsMutator lets SQL Server call this on a column value. An empty wrapper is left
            // unchanged.
            if (_InternalGeometry != null)
                _InternalGeometry.TransformInPlace(tx.BaseObject);
        }

        /// <summary>
        /// transform a geometry using an AffineTransform matrix
        /// </summary>
        /// <param name="tx">transform to apply</param>
        /// <returns>transformed geometry</returns>
        public SqlGeometry Transform(SqlAffineTransform tx) {
            // tx.BaseObject is read only when a geometry is present.
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.Transform(tx.BaseObject) : null);
        }

        /// <summary>
        /// Transform the geometry to a different coordinate system with a register coordinate system tranform.
        /// </summary>
        /// <param name="newSrid">well known SRID of the new coordinate system</param>
        /// <returns>transformed geometry</returns>
        [SqlMethod(DataAccess = DataAccessKind.Read)]
        public SqlGeometry TransformCoordinates(int newSrid) {
            // DataAccess Read is declared because changing the SRID needs transform definitions
            // read from the database.
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.TransformCoordinates(newSrid) : null);
        }

        /// <summary>
        /// Transform the geometry to a different coordinate system with a register coordinate system tranform. In place
        /// </summary>
        /// <param name="newSrid">well known SRID for coordinate system</param>
        [SqlMethod(DataAccess = DataAccessKind.Read, IsMutator = true)]
        public void TransformCoordinatesInPlace(int newSrid) {
            if (_InternalGeometry != null)
                _InternalGeometry.TransformCoordinatesInPlace(newSrid);
        }

        /// <summary>
        /// Apply a coordinate system tranform to the geometry point locations
        /// </summary>
        /// <param name="tx">the coordinate system transform to apply</param>
        /// <returns>a new geometry with the transformation applied</returns>
        public SqlGeometry TransformCoordinateSystem(CoordinateTransformation tx) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.TransformCoordinateSystem(tx) : null);
        }

        /// <summary>
        /// Apply a coordinate system tranform to the geometry points in place
        /// </summary>
        /// <param name="tx">the Coordinate system transform to apply</param>
        public void TransformCoordinateSystemInPlace(CoordinateTransformation tx) {
            if (_InternalGeometry != null)
                _InternalGeometry.TransformCoordinateSystemInPlace(tx);
        }

        /// <summary>
        /// Where this geometry is a point type, you can extract as a point object
        /// </summary>
        [Category("Geometry")]
        [Description("Underlying point to this geometry, if a Point")]
        public SqlPoint3D UnderlyingPoint {
            get {
                // SPoint3D.Null stands in for a missing geometry, so a point wrapper is always
                // returned.
                return new SqlPoint3D(_InternalGeometry != null ? _InternalGeometry.UnderlyingPoint : SPoint3D.Null);
            }
        }

        #endregion

        #region Linestring support methods
        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public double Gradient {
            get {
                return _InternalGeometry != null ? _InternalGeometry.Gradient : 0.0;
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.Gradient = value;
            }
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public double TurningRadius {
            get {
                return _InternalGeometry != null ? _InternalGeometry.TurningRadius : 0.0;
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.TurningRadius = value;
            }
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public SqlGeometry StartsAt {
            get {
                return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.StartsAt : null);
            }
            set {
                // Only the inner geometry is stored. The wrapper passed in is not kept.
                if (_InternalGeometry != null)
                    _InternalGeometry.StartsAt = value.BaseObject();
            }
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public SqlGeometry EndsAt {
            get {
                return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.EndsAt : null);
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.EndsAt = value.BaseObject();
            }
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public double Length() {
            return _InternalGeometry != null ? _InternalGeometry.Length() : 0.0;
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public SqlGeometry StartPoint() {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.StartPoint() : null);
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public SqlGeometry EndPoint() {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.EndPoint() : null);
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public int IsClosed() {
            return _InternalGeometry != null ? _InternalGeometry.IsClosed() : 0;
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public int IsRing() {
            return _InternalGeometry != null ? _InternalGeometry.IsRing() : 0;
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public SqlGeometry StartPoint3D() {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.StartPoint3D() : null);
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public SqlGeometry EndPoint3D() {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.EndPoint3D() : null);
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public SqlGeometry StartSegment() {
            // The cast makes both branches of the conditional the type Geometry.
            return new SqlGeometry(_InternalGeometry != null ? (Geometry)_InternalGeometry.StartSegment() : null);
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public SqlGeometry EndSegment() {
            return new SqlGeometry(_InternalGeometry != null ? (Geometry)_InternalGeometry.EndSegment() : null);
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public SqlGeometry PointAtDistanceAlong(double distance) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.PointAtDistanceAlong(distance) : null);
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public SqlGeometry SegmentAtLocation(double distanceStart, double distanceEnd) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.SegmentAtLocation(distanceStart, distanceEnd) : null);
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public SqlGeometry PointAtDistanceAlongside(double distance, SqlPoint3D crossDirection) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.PointAtDistanceAlongside(distance, crossDirection.BaseObject) : null);
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public double IndexAtDistanceAlong(double distance) {
            return _InternalGeometry != null ? _InternalGeometry.IndexAtDistanceAlong(distance) : 0.0;
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public double LengthAtIndex(double index) {
            return _InternalGeometry != null ? _InternalGeometry.LengthAtIndex(index) : 0.0;
        }

        /// <summary>
        /// Specific for Linestrings
        /// </summary>
        public SqlGeometry SplitWithLinestring(SqlGeometry geo) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.SplitWithLinestring(geo.BaseObject()) : null);
        }
        #endregion

        #region Geometry iteration support methods
        /// <summary>
        /// Return the point at an index in this geometry
        /// </summary>
        public SqlGeometry PointN(int index) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.PointN(index) : null);
        }

        /// <summary>
        /// Return number of points in this geometry
        /// </summary>
        /// <returns>number of points</returns>
        public int NumPoints() {
            return _InternalGeometry != null ? _InternalGeometry.NumPoints() : 0;
        }
        #endregion

        #region Point3D support methods
        /// <summary>
        /// Vector along the 'X' Axis
        /// </summary>
        [Category("Geometry")]
        [Description("Vector along the 'X' Axis of object if any")]
        public SqlPoint2D Vx {
            get {
                // A default SqlPoint2D is returned when there is no geometry, not null.
                return _InternalGeometry != null ? new SqlPoint2D(_InternalGeometry.Vx) : new SqlPoint2D();
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.Vx = value.BaseObject;
            }
        }

        /// <summary>
        /// Vector along the 'Y' Axis
        /// </summary>
        [Category("Geometry")]
        [Description("Vector along the 'Y' Axis of object if any")]
        public SqlPoint2D Vy {
            get {
                return _InternalGeometry != null ? new SqlPoint2D(_InternalGeometry.Vy) : new SqlPoint2D();
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.Vy = value.BaseObject;
            }
        }

        /// <summary>
        /// Centre of ellipse of containing an arc
        /// </summary>
        [Category("Geometry")]
        [Description("Centre of the ellipse containing the arc if an arc type object")]
        public SqlPoint2D Center {
            get {
                return _InternalGeometry != null ? new SqlPoint2D(_InternalGeometry.Center) : new SqlPoint2D();
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.Center = value.BaseObject;
            }
        }

        /// <summary>
        /// Arc start angle
        /// </summary>
        [Category("Geometry Arc")]
        [Description("Start angle of the ARC (0 = along positive X axis) anticlockwise")]
        public double StartAngle {
            get {
                return _InternalGeometry != null ? _InternalGeometry.StartAngle : 0.0;
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.StartAngle = value;
            }
        }

        /// <summary>
        /// Arc end angle
        /// </summary>
        [Category("Geometry Arc")]
        [Description("End angle of the arc. 0 = along X axis. Anticlockwise")]
        public double EndAngle {
            get {
                return _InternalGeometry != null ? _InternalGeometry.EndAngle : 0.0;
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.EndAngle = value;
            }
        }

        /// <summary>
        /// Vector along the 'X' Axis
        /// </summary>
        [Category("Geometry")]
        [Description("Vector along the 'X' Axis of object if any")]
        public SqlPoint3D Vx3D {
            get {
                return _InternalGeometry != null ? new SqlPoint3D(_InternalGeometry.Vx3D) : new SqlPoint3D();
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.Vx3D = value.BaseObject;
            }
        }

        /// <summary>
        /// Vector along the 'Y' Axis
        /// </summary>
        [Category("Geometry")]
        [Description("Vector along the 'Y' Axis of object if any")]
        public SqlPoint3D Vy3D {
            get {
                return _InternalGeometry != null ? new SqlPoint3D(_InternalGeometry.Vy3D) : new SqlPoint3D();
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.Vy3D = value.BaseObject;
            }
        }

        /// <summary>
        /// Vector along the 'Z' Axis
        /// </summary>
        [Category("Geometry")]
        [Description("Vector along the 'Z' Axis of object if any")]
        public SqlPoint3D Vz3D {
            get {
                return _InternalGeometry != null ? new SqlPoint3D(_InternalGeometry.Vz3D) : new SqlPoint3D();
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.Vz3D = value.BaseObject;
            }
        }

        /// <summary>
        /// Centre of ellipse of containing an arc
        /// </summary>
        [Category("Geometry")]
        [Description("Centre of the ellipse containing the arc if an arc type object")]
        public SqlPoint3D Center3D {
            get {
                return _InternalGeometry != null ? new SqlPoint3D(_InternalGeometry.Center3D) : new SqlPoint3D();
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.Center3D = value.BaseObject;
            }
        }

        /// <summary>
        /// Base point of object
        /// </summary>
        [Category("Geometry")]
        [Description("Base point of Disk, Cone, OpenCone and Box3D")]
        public SqlPoint3D BasePoint3D {
            get {
                return _InternalGeometry != null ? new SqlPoint3D(_InternalGeometry.BasePoint3D) : new SqlPoint3D();
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.BasePoint3D = value.BaseObject;
            }
        }

        /// <summary>
        /// Get a 2 dimensional point for image geometries
        /// </summary>
        [Category("Geometry")]
        [Description("BasePoint of Image 2D")]
        public SqlPoint2D BasePoint {
            get {
                return _InternalGeometry != null ? new SqlPoint2D(_InternalGeometry.BasePoint) : new SqlPoint2D();
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.BasePoint = value.BaseObject;
            }
        }

        #endregion

        #region GeometryCollection methods
        /// <summary>
        /// get the number of geometries if the geometry is a collection type, returns 0 otherwise
        /// </summary>
        /// <returns>count of geometry</returns>
        public int NumGeometries() {
            return _InternalGeometry != null ? _InternalGeometry.NumGeometries() : 0;
        }

        /// <summary>
        /// return a single geometry from an index in a collectin, returns null otherwise
        /// </summary>
        /// <returns>child geometry object</returns>
        public SqlGeometry GeometryN(int index) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.GeometryN(index) : null);
        }

        #endregion

        #region Raster methods

        /// <summary>
        /// Image width in pixels or points as appopriate
        /// </summary>
        [Category("Raster")]
        [Description("Width in pixels of image")]
        public int ImageWidth {
            get {
                return _InternalGeometry != null ? _InternalGeometry.ImageWidth : 0;
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.ImageWidth = value;
            }
        }

        /// <summary>
        /// Image height in pixels or points as appropriate
        /// </summary>
        [Category("Raster")]
        [Description("Height in pixels of image")]
        public int ImageHeight {
            get {
                return _InternalGeometry != null ? _InternalGeometry.ImageHeight : 0;
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.ImageHeight = value;
            }
        }

        /// <summary>
        /// Get the number of bits per pixel. Calculated from data type
        /// </summary>
        /// <returns>bits per pixel</returns>
        public int GetBitsPerPixel() {
            return _InternalGeometry != null ? _InternalGeometry.GetBitsPerPixel() : 0;
        }


        /// <summary>
        /// Raw image data bytes
        /// </summary>
        [Browsable(false)]
        public byte[] ImageData {
            get {
                return _InternalGeometry != null ? _InternalGeometry.ImageData : null;
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.ImageData = value;
            }
        }

        /// <summary>
        /// Image data Type
        /// </summary>
        [Category("Raster")]
        [Description("Image Type")]
        public string ImageType {
            get {
                // UNKNOWN is returned as the type name when there is no geometry.
                return _InternalGeometry != null ? _InternalGeometry.ImageType : "UNKNOWN";
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.ImageType = value;
            }
        }

        /// <summary>
        /// Save an image geometry to a file
        /// </summary>
        /// <param name="storeFormat">image format</param>
        /// <param name="path">full path to image</param>
        /// <returns>true if it saved successfully, false otherwise</returns>
        public bool SaveImage(string storeFormat, string path) {
            // This returns false without touching the file system when there is no geometry.
            return _InternalGeometry != null && _InternalGeometry.SaveImage(storeFormat, path);
        }

        /// <summary>
        /// Load an image from a file
        /// </summary>
        /// <param name="storeFormat">format of image</param>
        /// <param name="location">centre of image</param>
        /// <param name="vx">x axis direction of image</param>
        /// <param name="vy">y axis direction of image</param>
        /// <param name="path">path to file</param>
        /// <param name="srid">srid of cordinate system</param>
        /// <returns>image geometry</returns>
        public static SqlGeometry LoadImage(string storeFormat, SqlPoint2D location, SqlPoint2D vx, SqlPoint2D vy, string path, int srid) {
            return new SqlGeometry(Geometry.LoadImage(storeFormat, location.BaseObject, vx.BaseObject, vy.BaseObject, path, srid));
        }

        /// <summary>
        /// Load an image from a file at 3D location
        /// </summary>
        /// <param name="storeFormat">format of image</param>
        /// <param name="location">location image to render</param>
        /// <param name="vx">vector representing image's x axis</param>
        /// <param name="vy">vector representing image's y axis</param>
        /// <param name="path">path to image source</param>
        /// <param name="srid">SRID for co-ordinate system</param>
        /// <returns>image geometry</returns>
        public static SqlGeometry LoadImage3D(string storeFormat, SqlPoint3D location, SqlPoint3D vx, SqlPoint3D vy, string path, int srid) {
            return new SqlGeometry(Geometry.LoadImage3D(storeFormat, location.BaseObject, vx.BaseObject, vy.BaseObject, path, srid));
        }
        #endregion

        #region Direct access to doubles! This doesn't conform so just a way to get a non-standard double value

        /// <summary>
        /// X coordinate of Point object if a Point type object
        /// </summary>
        [Category("Geometry")]
        [Description("Point X coord")]
        public double X {
            get {
                // NaN marks an absent X and Y, while Z below falls back to 0.0, so a missing Z
                // looks like a real zero.
                return _InternalGeometry == null ? Double.NaN : _InternalGeometry.X;
            }
            set {
                if (_InternalGeometry != null) _InternalGeometry.X = value;
            }
        }

        /// <summary>
        /// Y coordinate of Point object if a Point type object
        /// </summary>
        [Category("Geometry")]
        [Description("Point Y coord")]
        public double Y {
            get {
                return _InternalGeometry == null ? Double.NaN : _InternalGeometry.Y;
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.Y = value;
            }
        }

        /// <summary>
        /// Z coordinate of Point object if a Point type object. There's a boolean to indicate whether the Z is valid.
        /// </summary>
        [Category("Geometry")]
        [Description("Point Z coord")]
        public double Z {
            get {
                return _InternalGeometry == null ? 0.0 : _InternalGeometry.Z;
            }
            set {
                if (_InternalGeometry != null)
                    _InternalGeometry.Z = value;
            }
        }

        #endregion

        #region STREAD/STRING FORMAT conversions

        /// <summary>
        /// Create a geometry from Well Known Binary in a byte[] blob
        /// </summary>
        /// <param name="blob">OGC standard Well known Binary format data</param>
        /// <returns>SqlGeometry with SizedGeometry with wrapped geometry object</returns>
        public static SqlGeometry FromWKB(byte[] blob) {
            return new SqlGeometry(Geometry.FromWKB(blob));
        }

        /// <summary>
        /// Create a geometry from Well Known Binary in a byte[] blob
        /// </summary>
        /// <param name="blob">OGC standard Well known Binary format data</param>
        /// <returns>SqlGeometry with SizedGeometry with wrapped geometry object</returns>
        public static SqlGeometry GeomFromWKB(byte[] blob, int SRID) {
            return new SqlGeometry(Geometry.GeomFromWKB(blob, SRID));
        }

        /// <summary>
        /// Create a geometry from well known text
        /// </summary>
        /// <param name="txt">well known text of geometry</param>
        /// <returns>SqlGeometry with SizedGeometry with wrapped geometry object</returns>
        public static SqlGeometry FromWKT(string txt) {
            return new SqlGeometry(Geometry.FromWKT(txt));
        }

        /// <summary>
        /// Create a geometry from well known text
        /// </summary>
        /// <param name="txt">well known text of geometry</param>
        /// <returns>SqlGeometry with SizedGeometry with wrapped geometry object</returns>
        public static SqlGeometry GeomFromText(string txt, int SRID) {
            return new SqlGeometry(Geometry.GeomFromText(txt, SRID));
        }
        #endregion

        #region Static geometry functions

        /// <summary>
        /// Build a TIN from a linestring and a point (does not make point geometry!)
        /// </summary>
        /// <param name="rhs">linestring of tin</param>
        /// <param name="normal">outer point to build tin from</param>
        /// <returns>geometry object containing multipolygon Z</returns>
        public static SqlGeometry BuildTin(SqlGeometry rhs, SqlPoint3D normal) {
            return new SqlGeometry(Geometry.BuildTin(rhs.BaseObject(), normal.BaseObject));
        }

        /// <summary>
        /// Build a TIN from a 'fence' polygon and a point (generates pt geometries)
        /// </summary>
        /// <param name="rhs">polygon of 'fence' with end cap, so should have two more pts in than indexable</param>
        /// <param name="normal">point at end of 'fence' normal</param>
        /// <returns>geometry object containing multipolygon Z</returns>
        public static SqlGeometry BuildTinFromPoints(SqlGeometry rhs, SqlPoint3D normal) {
            return new SqlGeometry(Geometry.BuildTinFromPoints(rhs.BaseObject(), normal.BaseObject));
        }

        /// <summary>
        /// Get a slice through a tin, creating in-tin edges in the tin
        /// </summary>
        /// <param name="tin">Tin</param>
        /// <param name="normal">line running through centre on which intersection will occur</param>
        /// <param name="dotNormalFrom">starting point on normal for minimum</param>
        /// <param name="dotNormalTo">finishing point on normal for maximum</param>
        /// <returns>geometry containing extracted linestring slice</returns>
        public static SqlGeometry Slice(SqlGeometry tin, SqlPoint3D normal, double dotNormalFrom, double dotNormalTo) {
            return new SqlGeometry(Geometry.Slice(tin.BaseObject(), normal.BaseObject, dotNormalFrom, dotNormalTo));
        }

        /// <summary>
        /// Generate variable spaces contouring needlines for position. Tension pushes
        /// contours within triangles (in triangle direction)
        /// </summary>
        /// <param name="tin"></param>
        /// <param name="along"></param>
        /// <param name="interval"></param>
        /// <returns>needlines or ungenerated contours</returns>
        public static SqlGeometry ContoursAtPositions(SqlGeometry tin, SqlGeometry along, double interval) {
            return new SqlGeometry(Geometry.ContoursAtPositions(tin.BaseObject(), along.BaseObject(), interval));
        }

        /// <summary>
        /// Generate variable spaces contouring needlines for vertical position 
        /// </summary>
        /// <param name="tension">distance to push contours within their containing triangles</param>
        /// <param name="tin">tin</param>
        /// <param name="normal">ray defining intersection</param>
        /// <param name="dotNormal">spacing of surfaces at interval of ray</param>
        /// <returns>needlines - not generated contours</returns>
        public static SqlGeometry Contour(SqlGeometry tin, SqlPoint3D normal, double dotNormal, double tension = 0.0) {
            return new SqlGeometry(Geometry.Contour(tin.BaseObject(), normal.BaseObject, dotNormal, tension));
        }

        /// <summary>
        /// Build a TIN from two linestrings
        /// </summary>
        /// <param name="lhs">original linestring to tin between</param>
        /// <param name="rhs">second linestring to tin between</param>
        /// <returns></returns>
        public static SqlGeometry BuildTinFromTwoStrings(SqlGeometry lhs, SqlGeometry rhs) {
            return new SqlGeometry(Geometry.BuildTinFromTwoStrings(lhs.BaseObject(), rhs.BaseObject()));
        }

        /// <summary>
        /// Build a TIN from a multilinestring
        /// </summary>
        /// <param name="strings">lines to create tin from</param>
        /// <returns></returns>
        public static SqlGeometry BuildTinFromStrings(SqlGeometry strings) {
            return new SqlGeometry(Geometry.BuildTinFromStrings(strings.BaseObject()));
        }

        /// <summary>
        /// Build a TIN from a multilinestring and a set of points (geometry)
        /// </summary>
        /// <param name="ringGeo">lines to create tin from</param>
        /// <param name="ptsGeo">points to associate with the tin</param>
        /// <returns>new Tin geometry</returns>
        public static SqlGeometry BuildTinFromRingAndPoints(SqlGeometry ringGeo, SqlGeometry ptsGeo) {
            return new SqlGeometry(Geometry.BuildTinFromRingAndPoints(ringGeo.BaseObject(), ptsGeo.BaseObject()));
        }

        /// <summary>
        /// Merge two tins together (i.e. concatenate into 1). 
        /// Where there are shared edges on the outside an edge is created.
        /// Given two tins this function is most efficient if the two tins
        /// are non-overlapping
        /// </summary>
        /// <param name="lhs">first tin</param>
        /// <param name="rhs">new tin</param>
        /// <returns>merged geometry</returns>
        public static SqlGeometry MergeTins(SqlGeometry lhs, SqlGeometry rhs) {
            return new SqlGeometry(Geometry.MergeTins(lhs.BaseObject(), rhs.BaseObject()));
        }

        /// <summary>
        /// Merge two tins together (i.e. concatenate into 1). 
        /// Where there are shared edges on the outside an edge is created.
        /// Given two tins this function is most efficient if the two tins
        /// are non-overlapping
        /// </summary>
        /// <param name="s1">first tin</param>
        /// <param name="s2">new tin</param>
        /// <returns>merged geometry</returns>
        public static SqlGeometry StitchTins(Geometry s1, Geometry s2) {
            // Both arguments are already Geometry, so the call goes to the same MergeTins used by
            // MergeTins above.
            return new SqlGeometry(Geometry.MergeTins(s1.BaseObject(), s2.BaseObject()));
        }

        /// <summary>
        /// Build a TIN from a shape of ray vector.
        /// Where the linestrings are point in in opposite directions the ray traverses points radially along the shape
        /// </summary>
        /// <param name="lineStrings">line ledge</param>
        /// <param name="ray">point to radiate around</param>
        /// <param name="backwards">point to radiate backwards from forms a conical shape from edges to this point</param>
        /// <returns>TIN geometry</returns>
        public static SqlGeometry BuildTinFromLinesAndRay(SqlGeometry lineStrings, SqlPoint3D ray, double backwards = 0.0) {
            return new SqlGeometry(Geometry.BuildTinFromLinesAndRay(lineStrings.BaseObject(), ray.BaseObject, backwards));
        }

        /// <summary>
        /// Use a 2D LineString and a separate 2D shape to build a pipe in 3D space
        /// </summary>
        /// <param name="line">line to direct pipe shape along</param>
        /// <param name="shape2D">2D shape which gets offset/moved around 3D line to form pipe sued as barrel of pipe</param>
        /// <param name="startDirection">direction for start cap</param>
        /// <param name="endDirection">direction for end cap</param>
        /// <param name="closeStart">should we close the tin at start of pipe</param>
        /// <param name="closeEnd">should we close the tin at end to create closed pipe</param>
        /// <returns>finished pipe geometry</returns>
        public static SqlGeometry BuildPipe(SqlGeometry line, SqlGeometry shape2D, SqlPoint3D startDirection, SqlPoint3D endDirection, bool closeStart, bool closeEnd) {
            return new SqlGeometry(Geometry.BuildPipe(line.BaseObject(), shape2D.BaseObject(), startDirection.BaseObject,
                                                               endDirection.BaseObject, closeStart, closeEnd));
        }

        /// <summary>
        /// Split a surface object with a contour polygon
        /// </summary>
        /// <param name="surfaceToSplit">polygon surface to split</param>
        /// <param name="splitBy">splitter polygon</param>
        /// <returns>multisurface of new split shapes. Hopefully n+1 in length!</returns>
        public static SqlGeometry SplitSurface(SqlGeometry surfaceToSplit, SqlGeometry splitBy) {
            return new SqlGeometry(Geometry.SplitSurface(surfaceToSplit.BaseObject(), splitBy.BaseObject()));
        }

        /// <summary>
        /// Give three points to calculate basic geometric sloping wall
        /// </summary>
        /// <param name="from">start of wall</param>
        /// <param name="to">end of wall</param>
        /// <param name="topWidth">top width of wall</param>
        /// <param name="slope">sides slope in 'slope = 1/x' type notation</param>
        /// <param name="height">height of wall</param>
        /// <returns>a box in a multisurface - not a finite 'strong' solid</returns>
        public static SqlGeometry BuildSimpleWall(SqlPoint3D from, SqlPoint3D to, double topWidth, double slope, double height) {
            return new SqlGeometry(Geometry.BuildSimpleWall(from.BaseObject, to.BaseObject, topWidth, slope, height));
        }

        /// <summary>
        /// Build a wall/embankment from a center line and both side slopes
        /// </summary>
        /// <param name="baseCentreLine">3D line line base line</param>
        /// <param name="centreLineHeight">Elevation of crest centreline @ crest</param>
        /// <param name="crestElevation">0 = fixed</param>
        /// <param name="crestWidth">Width of wall on top</param>
        /// <param name="leftSlope">60 deg = 1 in 1.5</param>
        /// <param name="rightSlope">... Along center</param>
        /// <returns></returns>
        public static SqlGeometry BuildWall(SqlGeometry baseCentreLine, double centreLineHeight, 
                                                     double crestElevation, double crestWidth, double leftSlope, double rightSlope) {
            return new SqlGeometry(Geometry.BuildWall(baseCentreLine.BaseObject(), centreLineHeight, crestElevation, crestWidth, leftSlope, rightSlope));
        }

       

        /// <summary>
        /// Make a line from a multipoint
        /// </summary>
        /// <param name="multiPoint"></param>
        /// <param name="closed"></param>
        /// <returns></returns>
        public static SqlGeometry ShortestLineStringBetweenPoints(SqlGeometry multiPoint, bool closed) {
            return new SqlGeometry(Geometry.ShortestLineStringBetweenPoints(multiPoint.BaseObject(), closed));
        }

        /// <summary>
        /// Order a multilinestring based on point inclusion. Useful for converting set back to line
        /// </summary>
        /// <param name="mls">multilinestring geometry</param>
        /// <param name="joinTolerance">snap tolerance to connect</param>
        /// <returns>one continuous line where possible</returns>
        public static SqlGeometry OrderMultiLineString(SqlGeometry mls, double joinTolerance) {
            return new SqlGeometry(Geometry.OrderMultiLineString(mls.BaseObject(), joinTolerance));
        }

        /// <summary>
        /// Make a set of point geometries into a line
        /// </summary>
        /// <param name="baseLine"></param>
        /// <param name="baseLineHeight"></param>
        /// <param name="crestElevation"></param>
        /// <param name="slope"></param>
        /// <returns></returns>
        public static SqlGeometry BuildDump(SqlGeometry baseLine, double baseLineHeight, double crestElevation, double slope) {
            return new SqlGeometry(Geometry.BuildDump(baseLine.BaseObject(), baseLineHeight, crestElevation, slope));
        }

        /// <summary>
        /// Make a 3D line segment
        /// </summary>
        /// <param name="start"></param>
        /// <param name="azimDegrees"></param>
        /// <param name="zenithDegrees"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static SqlGeometry MakeLineSegmentZ(SqlPoint3D start, double azimDegrees, double zenithDegrees, double length) {
            return new SqlGeometry(Geometry.MakeLineSegmentZ(start.BaseObject, azimDegrees, zenithDegrees, length));
        }

        /// <summary>
        /// Make a 2D line segmnent
        /// </summary>
        /// <param name="start"></param>
        /// <param name="azimDegrees"></param>
        /// <param name="length"></param>
        /// <returns></returns>
        public static SqlGeometry MakeLineSegment(SqlPoint2D start, double azimDegrees, double length) {
            return new SqlGeometry(Geometry.MakeLineSegment(start.BaseObject, azimDegrees, length));
        }

        /// <summary>
        /// Make a multisurface ring
        /// </summary>
        /// <param name="lineStrings"></param>
        /// <returns></returns>
        public static SqlGeometry MakeRingSurface(SqlGeometry lineStrings) {
            return new SqlGeometry(Geometry.MakeRingSurface(lineStrings.BaseObject()));
        }

        /// <summary>
        /// Insert a linestring into a ring surface
        /// </summary>
        /// <param name="rs"></param>
        /// <param name="ls"></param>
        /// <param name="offsets"></param>
        /// <param name="index"></param>
        /// <param name="forward"></param>
        public static void InsertRingSurface(SqlGeometry rs, SqlGeometry ls, SqlGeometry offsets, int index, bool forward) {
            Geometry.InsertRingSurface(rs.BaseObject(), ls.BaseObject(), offsets.BaseObject(), index, forward);
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Convert a geometry into a multipolygon to support polygon methods
        /// </summary>
        /// <returns></returns>
        public SqlGeometry ToMultiPolygon() {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.ToMultiPolygon() : null);
        }

        /// <summary>
        /// Convert a list of 3d coordinates from a multilinestring or a geometry collection into a surface
        /// (Or a geometry into a surface) lame and not generic at all
        /// </summary>
        /// <returns></returns>
        public SqlGeometry ToSurface() {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.ToSurface() : null);
        }

        /// <summary>
        /// Convert areas of ring surfaces into a multilinestring
        /// </summary>
        /// <returns>MultiLinestring geometry</returns>
        public SqlGeometry ToLineString() {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.ToLineString() : null);
        }

        /// <summary>
        /// Calculate the area of the surface in the units of the coordinate system. Assumes that input memory is narrowed
        /// to planar. Limited to up to FRUSTUM and CROSSED POLY surface quad patches. useful
        /// for getting area of a triangle
        /// </summary>
        /// <returns>surface area</returns>
        public double Area() {
            return _InternalGeometry != null ? _InternalGeometry.Area() : 0.0;
        }

        /// <summary>
        /// Find a point on the surface (first one found)
        /// </summary>
        /// <returns></returns>
        public SqlGeometry PointOnSurface() {
            // A missing geometry gives a default Point, not an empty wrapper.
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.PointOnSurface() : new Point());
        }

        /// <summary>
        /// Give the volume of a set of surfaces with common base height 0.0. Useful for getting 
        /// the volume of triangles in a tin. Discards 2D patches.
        /// </summary>
        /// <returns>volume</returns>
        public double Volume() {
            return _InternalGeometry != null ? _InternalGeometry.Volume() : 0.0;
        }

        /// <summary>
        /// Use shared edges from one tin to apply to another. If the edge exists and the vertices are within the specifed tolerance
        /// then the vertex value is transferred. The data results from transformed vertex triangles remaining where they
        /// are (recalculated triangles). The edges from both tins are conformed to one another. Where an edge exists in one
        /// and no tin then the other does have a vertex is dragged into line. If the vertex is not in tolerance the resulting 
        /// tin is undefined
        /// </summary>
        /// <param name="rhs">surface for left hand tin to darpe side of</param>
        /// <returns>new adjusted tin</returns>
        public SqlGeometry ConformTriangulatedSurfaceWith(SqlGeometry rhs) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.ConformTriangulatedSurfaceWith(rhs.BaseObject()) : null);
        }

        /// <summary>
        /// Flip all face normals of a tin (or surface) to face the wrong way.
        /// </summary>
        /// <returns>tin flipped</returns>
        public SqlGeometry FlipTriangulatedSurface() {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.FlipTriangulatedSurface() : null);
        }

        /// <summary>
        /// Drape a Line String (that was a Surface) into another Line String (that was a Surface) along a direction
        /// </summary>
        /// <param name="toDrape">line string geometry to drape</param>
        /// <param name="direction">direction to drape along</param>
        /// <returns>3d linestring</returns>
        public SqlGeometry Drape(SqlGeometry toDrape, SqlPoint3D direction) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.Drape(toDrape.BaseObject(), direction.BaseObject) : null);
        }

        /// <summary>
        /// Extrude a line string into a surface (nasty)
        /// </summary>
        /// <param name="dir">direction to extrude/drag along</param>
        /// <param name="downWards">dimension to push extruded shape</param>
        /// <param name="upWards">dimension to pull extruded shape</param>
        /// <param name="closeTop">should this create a closed bottom</param>
        /// <param name="closeBottom">should this create a closed top</param>
        /// <returns>new tin geometry</returns>
        public SqlGeometry Extrude(SqlPoint3D dir, double downWards, double upWards, bool closeTop, bool closeBottom) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.Extrude(dir.BaseObject, downWards, upWards, closeTop, closeBottom) : null);
        }

        /// <summary>
        /// get the number of patches on the surface
        /// </summary>
        /// <returns></returns>
        public int NumPatches() {
            return _InternalGeometry != null ? _InternalGeometry.NumPatches() : 0;
        }

        /// <summary>
        /// Get an individual patch from the surface
        /// </summary>
        /// <param name="patch">1-NumPatches+1</param>
        /// <returns>linestring form of the patch edge</returns>
        public SqlGeometry PatchN(int patch) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.PatchN(patch) : null);
        }

        /// <summary>
        /// get the bounding polygon of a idex patch on the surface
        /// </summary>
        /// <param name="patch">1-NumPatches+1</param>
        /// <returns>boundary polygon</returns>
        public SqlGeometry BoundingPolygons(int patch) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.BoundingPolygons(patch) : null);
        }
        #endregion

        #region Implicit (operator to convert to/from WKB, so can be used as parameters directly 
        /// <summary>
        /// Convert the geometry to a byte array 
        /// </summary>
        /// <param name="geo"></param>
        /// <returns></returns>
        public static explicit operator byte[](SqlGeometry geo) {
            // The WKB produced includes the SRID, so it differs from the bytes of AsBinary.
            return geo.BaseObject() == null ? null : geo.BaseObject().AsBinaryWithSRID().Buffer;
        }

        /// <summary>
        /// Convert a byte array into a geometry (from WKB). Use sparingly, results don't matter as much
        /// </summary>
        /// <param name="buffer">WKB (SqlServer NOT OGC). SqlServer doesn't include SRID in AsBinary!</param>
        /// <returns>Created geometry from the WKB</returns>
        public static implicit operator SqlGeometry(byte[] buffer) {
            // Byte arrays are read as plain WKB through FromWKB, which is not the SRID-carrying
            // form that the explicit byte[] operator writes.
            return FromWKB(buffer);
        }

#endregion

        #region Implementation of IXmlSerializable interface (except WriteXml, see below)
        /// <summary>
        /// Register an XSD in an XmlSchemaSet for a typed XML reader to load before deserializing XML data
        /// into our UDT. This is invoked by Microsoft.SqlServer.Server.SqlUdtReader on Read.   
        /// This function is referenced via the XmlSchemaProvider attribute on the UDT class
        /// </summary>
        /// <param name="xs">XML schema set supplied by runtime and updated here</param>
        /// <returns></returns>
        public static XmlQualifiedName MySchema(XmlSchemaSet xs) {
            XmlSerializer serializer = new XmlSerializer(typeof(XmlSchema));
            // The schema is an embedded resource. A mismatched resource name gives a null stream,
            // which makes the reader constructor throw.
            XmlSchema schema;
            using (Stream stream = typeof(SqlGeometry).Assembly.GetManifestResourceStream("BrireLix.Spatial.SqlGeometry.xsd"))
            using (XmlTextReader reader = new XmlTextReader(stream)) {
                schema = (XmlSchema)serializer.Deserialize(reader, null);
            }
            // The resolver is set so that any includes or imports inside the schema can be
            // resolved when it is added.
            xs.XmlResolver = new XmlUrlResolver();
            xs.Add(schema);

            // The returned name must match a type defined in the embedded schema.
            return new XmlQualifiedName("SqlGeometry");
        }

        /// <summary>
        /// GetSchema Method of IXmlSerializable 
        /// </summary>
        /// <returns></returns>
        public XmlSchema GetSchema()
        {
            // IXmlSerializable expects null here. The schema is supplied through MySchema instead.
            return (null);
        }

        /// <summary>
        /// Overrides IXMLSerializable. Deserializes data from XML element
        /// </summary>
        /// <param name="reader">XmlReader to deserialize from</param>
        public void ReadXml(XmlReader reader) {
            // An existing geometry reads into itself; an empty wrapper, as made by the
            // parameterless constructor, takes the geometry held in the binary node.
            if (_InternalGeometry != null)
                _InternalGeometry.ReadXml(reader);
            else if (reader.Read() && reader.Name == "binary")
                _InternalGeometry = Geometry.FromHex(reader.ReadString().Trim());
        }

        /// <summary>
        /// Overrides IXMLSerializable. Serializes to XML element
        /// </summary>
        /// <param name="writer">serializer output stream element writer</param>
        public void WriteXml(XmlWriter writer) {
            if (_InternalGeometry != null)
                _InternalGeometry.WriteXml(writer);
        }
        #endregion

        #region Other (extra) methods
        /// <summary>
        /// Filter out points in geometry less than a specific distance apart
        /// </summary>
        /// <param name="tolerance">minimum distance between points</param>
        public SqlGeometry FilterDistance(double tolerance) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.FilterDistance(tolerance) : null);
        }

        /// <summary>
        /// Filter out points in geometry less than a specific distance apart
        /// </summary>
        /// <param name="tolerance">minimum distance between points</param>
        public void FilterDistanceInPlace(double tolerance)
        {
            if (_InternalGeometry != null) _InternalGeometry.FilterDistanceInPlace(tolerance);
        }

        /// <summary>
        /// Smooth a geometry's vertices using basic maths. Filter out vertices thay could easily be inferred from a previous point.  
        /// Create points that may be missing (say for contouring). This can be used as a 'cut' to 3dm function
        /// </summary>
        /// <param name="tension">distance to pull toward previous point</param>
        /// <param name="extraPoints">number of point to interpolate between each hard point</param>
        [SqlMethod(IsMutator = true)]
        public void SmoothInPlace(double tension = 0.0, int extraPoints = 10) {
            if (_InternalGeometry != null) _InternalGeometry.SmoothInPlace(tension, extraPoints);
        }

        /// <summary>
        /// Smooth a geometry's vertices using basic maths. Filter out vertices thay could easily be inferred from a previous point.  
        /// Create points that may be missing (say for contouring). This can be used as a 'cut' to 3dm function
        /// </summary>
        /// <param name="tension">distance to pull toward previous point</param>
        /// <param name="extraPoints">number of point to interpolate between each hard point</param>
        /// <returns></returns>
        public SqlGeometry Smooth(double tension = 0.0, int extraPoints = 10) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.Smooth(tension, extraPoints) : null);
        }

        /// <summary>
        /// Thin a geometry
        /// </summary>
        /// <param name="tolerance"></param>
        /// <returns></returns>
        public SqlGeometry Thin(double tolerance) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.Thin(tolerance) : null);
        }

        /// <summary>
        /// Get vertices of geometry as multipoint geometry
        /// </summary>
        /// <returns>geometry</returns>
        public SqlGeometry GetVertices() {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.GetVertices() : null);
        }

        /// <summary>
        /// Get the plane normal of a simple 3D geometry or the first triple of a more complex object
        /// </summary>
        /// <returns>normal point</returns>
        public SqlPoint3D PlaneNormal() {
            return new SqlPoint3D(_InternalGeometry != null ? _InternalGeometry.PlaneNormal() : SPoint3D.Null);
        }

        /// <summary>
        /// Create a geometry from shapefile blob
        /// </summary>
        /// <param name="blob">shapefile blob</param>
        /// <returns>SqlGeometry with SizedGeometry with wrapped geometry object</returns>
        public static SqlGeometry FromShapefileBlob(byte[] blob) {
            return new SqlGeometry(Geometry.FromShapefileBlob(blob));
        }

        /// <summary>
        /// Convert a geometry to a shapefile format blob
        /// </summary>
        /// <returns></returns>
        public byte[] ToShapeFileBlob() {
            return _InternalGeometry != null ? _InternalGeometry.ToShapeFileBlob() : null;
        }

        /// <summary>
        /// Convert a 'Z value is tin' object to a surface defined by its vertices extended along a ray
        /// </summary>
        /// <param name="direction">point to define direction from Z+surface</param>
        /// <returns>new *closed* tin</returns>
        public SqlGeometry MakeRingFromPoints(SqlPoint3D direction) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.MakeRingFromPoints(direction.BaseObject) : null);
        }

        /// <summary>
        /// Standardised projection of a geometry in 3d space to 2d for display currently flattens a geometry in 3d space 
        /// to 2d applying objective perspective (x=x/z,y=y/-z). This function is very flakey made is so current legacy code
        /// works.
        /// </summary>
        /// <returns>2 Dimensional geometry</returns>
        public SqlGeometry Project2D() {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.Project2D() : null);
        }

        /// <summary>
        /// Convert a geometry in 2D to 3D if possible. This doesn't convert an arbitrary geometry to 3D
        /// </summary>
        /// <returns>3 Dimesional geometry</returns>
        public SqlGeometry Project3D() {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.Project3D() : null);
        }

        /// <summary>
        /// Make a 2D point geometry
        /// </summary>
        /// <param name="X">x location of point</param>
        /// <param name="Y">y location of point</param>
        /// <returns>point geometry</returns>
        public static SqlGeometry MakePoint(double X, double Y) {
            return new SqlGeometry(Geometry.MakePoint(X, Y));
        }

        /// <summary>
        /// Make a 3D point geometry
        /// </summary>
        /// <param name="X">x location of point</param>
        /// <param name="Y">y location of point</param>
        /// <param name="Z">z location of point</param>
        /// <returns>point geometry</returns>
        public static SqlGeometry MakePointZ(double X, double Y, double Z) {
            return new SqlGeometry(Geometry.MakePointZ(X, Y, Z));
        }

        /// <summary>
        /// Explicitly 'validate' a geometry object to ensure that is is safe to test, render etc this is a mutator not in-place 
        /// so assign back to the geometry if altering it
        /// </summary>
        [SqlMethod(IsMutator = true)]
        public void Validate() {
            if (_InternalGeometry != null) _InternalGeometry.Validate();
        }

        /// <summary>
        /// Return whether or not the geometry is valid and does not need validating 
        /// </summary>
        /// <returns></returns>
        public bool IsValid() {
            // A missing geometry counts as valid, so it never needs Validate.
            return _InternalGeometry == null || _InternalGeometry.IsValid();
        }


        /// <summary>
        /// EXPERIMENTAL: Limp projection function. Not a rigorous projection that preserves intersections etc and distance. Used
        /// for rendering textures etc. Take a linestring as a side to side, another linestring to go up
        /// Take a projection of a point in 3d space onto 2D space based on the direction of the distances
        /// </summary>
        /// <param name="side">distance in the direction of the first linestring</param>
        /// <param name="up">distance in the direction of the second linestring</param>
        /// <returns>a point</returns>
        public SqlGeometry ProjectOut(double side, double up) {
            return new SqlGeometry(_InternalGeometry != null ? _InternalGeometry.ProjectOut(side, up) : null);
        }
        #endregion

        #region Parameters and defintion

        /// <summary>
        /// Name of underlying behaviour to use
        /// </summary>
        public string ScriptName {
            get {
                // Script behaviour applies only to DynamicGeometry. Other geometries report an
                // empty name and ignore assignments.
                DynamicGeometry geo = _InternalGeometry as DynamicGeometry;
                return geo == null ? "" : geo.ScriptName;
            }
            set {
                DynamicGeometry geo = _InternalGeometry as DynamicGeometry;
                if (geo != null) {
                    geo.ScriptName = value;
                }
            }
        }

        /// <summary>
        /// The value of the parameters available to this behaviour
        /// </summary>
        public SqlParameterValueList ScriptParameters {
            get {
                // The ?. operator passes null into the list wrapper when there is no geometry.
                return new SqlParameterValueList(BaseObject()?.ScriptParameters);
            }
        }

        /// <summary>
        /// The defintion of the parameters needed for this behaviour
        /// </summary>
        public SqlParameterDefinitionList ScriptParameterDefinitions {
            get {
                // There is no null guard, so an empty wrapper throws here.
                return new SqlParameterDefinitionList(BaseObject().ScriptParameterDefinitions);
            }
        }

        /// <summary>
        /// Regenerate the underlying WKB version of this behaviour
        /// </summary>
        [SqlMethod(IsMutator = true)]
        public void Regenerate() {
            _InternalGeometry?.Regenerate();
        }

        /// <summary>
        /// Return a generated geometry based on a dynamic 'behaviour' object
        /// </summary>
        public SqlGeometry GeneratedSqlGeometry {
            get {
                // GeneratedGeometry is read only when a geometry is present. Otherwise the new
                // wrapper is empty.
                return new SqlGeometry(_InternalGeometry?.GeneratedGeometry);
            }
        }

#endregion

        #region JSON and WEBGL support
        /// <summary>
        /// Transform a geometry to a GEOJSON string
        /// </summary>
        /// <returns>geojson string</returns>
        public string ToGeoJSON() {
            // A missing geometry gives a null string.
            return _InternalGeometry?.ToGeoJSON();
        }

        /// <summary>
        /// Render a geometry as a string of webgl!
        /// </summary>
        /// <returns>string</returns>
        public string ToWebGL() {
            return _InternalGeometry?.ToWebGL();
        }

        /// <summary>
        /// Render a geometry as a string of webgl!
        /// </summary>
        /// <returns>string</returns>
        public string ToWebGLList() {
            return _InternalGeometry?.ToWebGLList();
        }
        #endregion

        #region Analysis functions (required for product #)
        /// <summary>
        /// Clip a surface or multisurface with a plane 
        /// </summary>
        /// <param name="dir">normal of the plane</param>
        /// <param name="value">perpendicular distance of plane along the normal.</param>
        /// <returns>clipped shape</returns>
        public SqlGeometry ClipPlane(SqlPoint3D dir, double value) {
            return new SqlGeometry(_InternalGeometry?.ClipPlane(dir.BaseObject, value));
        }

        /// <summary>
        /// Calculate the area of a surface or multisurface that lies below a plane
        /// </summary>
        /// <param name="dir">normal of the plane</param>
        /// <param name="value">perpendicular distance of plane along the normal</param>
        /// <returns>area of surface</returns>
        public double AreaBelowPlane(SqlPoint3D dir, double value) {
            return _InternalGeometry == null ? 0.0 : _InternalGeometry.AreaBelowPlane(dir.BaseObject, value);
        }

        /// <summary>
        /// Calculate the area portion of a surface
        /// </summary>
        /// <param name="dir">plane normal</param>
        /// <param name="area">area to achieve at plane</param>
        /// <param name="tolerence">fraction of plane to keepGet the volume plane to keep on a surface</param>
        /// <returns>clipped surface</returns>
        public SqlGeometry ExtractAreaPortion(SqlPoint3D dir, double area, double tolerence) {
            return new SqlGeometry(_InternalGeometry?.ExtractAreaPortion(dir.BaseObject, area, tolerence));
        }
        #endregion

        /// <summary>
        /// Private attribute
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public object GetValue(object fieldName) {
            return _InternalGeometry == null ? null : _InternalGeometry.GetValue(fieldName);
        }

        /// <summary>
        /// Private attribute
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public double? GetDoubleValue(object fieldName) {
            return _InternalGeometry == null ? null : _InternalGeometry.GetDoubleValue(fieldName);
        }

        /// <summary>
        /// Private attribute
        /// </summary>
        /// <param name="fieldName"></param>
        /// <returns></returns>
        public string GetStringValue(object fieldName) {
            return _InternalGeometry == null ? null : _InternalGeometry.GetStringValue(fieldName);
        }
    }

}
