/*
 * Shape type codes where Z forms are the base code plus 10 and M forms the base code plus 20, for
 * example Polygon 5, PolygonZ 15 and PolygonM 25.
 */
namespace BrireLix.Spatial.SqlServer {
public enum ShapeType {
    Invalid = -1,
    NullShape = 0,
    Point = 1,
    PolyLine = 3,
    Polygon = 5,
    MultiPoint = 8,
    PointZ = 11,
    PolyLineZ = 13,
    PolygonZ = 15,
    MultiPointZ = 18,
    PointM = 21,
    PolyLineM = 23,
    PolygonM = 25,
    MultiPointM = 28,
    MultiPatch = 31
}
}
