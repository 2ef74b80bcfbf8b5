namespace BrireLix.Spatial
{
  /// <summary>
  /// The <see cref="Geometry"/> classes correspond to geometries as specified by the
  /// <i>OpenGIS Simple Features Specification for SQL</i>.
  /// <br/>
  /// <code>GEOMETRY</code> corresponds to <code>Geometry</code>.
  /// <br/>
  /// Numbers 101 and up are declared for a number of new types that are not part of
  /// the OGC spec like surface types. Type 0 may be used for generic geometry objects that
  /// might contain a mix of geometry types or geometry objects belonging to different class hierarchies.
  /// </summary>
  public enum GeometryTypeCode : short
  {
        GEOMETRY = 0,
        POINT = 1,
        /// <summary>
        /// The OGC codes are not in numeric order; CURVE 13 and SURFACE 14 sit beside the types
        /// they generalise.
        /// </summary>
        CURVE = 13,
        /// <summary>
        /// An ordered set of points defining a line 
        /// </summary>
        LINESTRING = 2,
        SURFACE = 14,
        POLYGON = 3,
        GEOMETRYCOLLECTION = 7,
        MULTIPOINT = 4,
        MULTICURVE = 11,
        MULTILINESTRING = 5,
        MULTISURFACE = 12,
        MULTIPOLYGON = 6,
        ARC = 101,
        ELLIPSE = 102,
        IMAGE2D = 103,
        GRAPHICTEXT = 104,
        SPLINE = 105,
        /// <summary>
        /// LAST2DTYPE shares the value 105 with SPLINE, so codes at or below it are 2D. Converting
        /// 105 back to a name may give either member.
        /// </summary>
        LAST2DTYPE = 105,
        /// <summary>
        /// Z variants add 1000 to the 2D code, for example POLYGON 3 becomes POLYGON_Z 1003 and ARC
        /// 101 becomes ARC_Z 1101.
        /// </summary>
        POINT_Z = 1001,
        POLYGON_Z = 1003,
        CURVE_Z = 1013,
        LINESTRING_Z = 1002,
        SURFACE_Z = 1014,
        MULTIPOINT_Z = 1004,
        MULTICURVE_Z = 1011,
        MULTILINESTRING_Z = 1005,
        MULTIPOLYGON_Z = 1006,
        MULTISURFACE_Z = 1012,
        TIN_Z = 1016,
        ARC_Z = 1101,
        IMAGE3D = 1102,
        BOX3D = 1103,
        TETRAHEDRON = 1104,
        SPHEROID = 1105,
        CONE = 1106,
        COMPLEXZ = 1107,
        CAP = 1108,
        OPENCONE = 1109,
        DISC = 1110,
        GRAPHICTEXT_Z = 1111,
        SPLINE_Z = 1112,
        GRID_Z = 1113,
        WALL = 1114,
        DUMP = 1115,
        BLOCK_Z = 1116,
        RINGSURFACE = 1117,
        RAMP = 1118,
        GEOPROFILE = 1119,
        GEOTAPE = 1120,
        GEOTRAVERSE = 1121,
        DYNAMIC = 2000,
        /// <summary>
        /// CTIN_Z is 11016, outside the 1000-based Z pattern used by TIN_Z 1016.
        /// </summary>
        CTIN_Z = 11016,
        /// <summary>
        /// UNKNOWN is 32767, the largest value of the short underlying type.
        /// </summary>
        UNKNOWN = 32767
        }
}
