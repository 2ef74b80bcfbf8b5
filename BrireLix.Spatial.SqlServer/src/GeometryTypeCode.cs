/*
 * Numeric codes for each geometry kind, stored as a short. Codes 1 to 7 follow the OGC well-known
 * binary numbering, extended 2D kinds start at 101, 3D kinds start at 1001, and UNKNOWN is the
 * short maximum.
 */
namespace BrireLix.Spatial.SqlServer {
/// <summary>
/// Enumerates the type code for each concrete type of geometry
/// </summary>
public enum GeometryTypeCode : short {
    GEOMETRY = 0,
    POINT = 1,
    CURVE = 13,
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
    /// LAST2DTYPE is an alias equal to SPLINE. Because the value is shared, turning 105 into a
    /// string may give either name.
    /// </summary>
    LAST2DTYPE = 105,
    /// <summary>
    /// Most Z codes are the 2D code plus 1000, such as POINT 1 to POINT_Z 1001 and ARC 101 to ARC_Z
    /// 1101. GRAPHICTEXT_Z and SPLINE_Z do not follow this rule.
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
    CTIN_Z = 11016,
    UNKNOWN = 32767
}
}
