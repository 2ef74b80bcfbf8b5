namespace BrireLix.Spatial
{
  /// <summary>
  /// Defines the available Shapefile Geometry types
  /// </summary>
  public enum ShapeType
  {
    /// <summary>
    /// Values match the shapefile type codes, so they must not be renumbered. Invalid is -1 and has
    /// no shapefile counterpart.
    /// </summary>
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
    MultiPatch = 31,
  }
}
