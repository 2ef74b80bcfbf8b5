using System;

namespace SpatialVUDGN
{
/// <summary>
///   Enum representing DGN color methods.
/// </summary>
public enum DGNColorMethod
{

    /// <summary>
    /// Members carry explicit numbers, so reordering them keeps stored or cast values stable;
    /// renumbering one changes its meaning.
    /// </summary>
    ByLayer = 0,
    ByBlock = 1,
    ByColor = 2,
    ByACI = 3,
    ByPen = 4,
    Foreground = 5,
    /// <summary>
    /// Values 6 and 7 are unassigned, so casting 6 or 7 to this enum yields an unnamed value; check
    /// with Enum.IsDefined before relying on a name.
    /// </summary>
    None = 8,

} // End Enum DGNColorMethod


/// <summary>
///   Enum representing DGN element types.
/// </summary>
public enum DGNElemType
{

    /// <summary>
    /// Zero is the default of any unset field of this type, so such fields read as None.
    /// </summary>
    None = 0,
    Point2D = 1,
    Point3D = 2,
    LineString2D = 3,
    Shape2D = 4,
    LineString3D = 5,
    Shape3D = 6,
    Ellipse2D = 7,
    Ellipse3D = 8,
    Arc2D = 9,
    Arc3D = 10,
    MultiLine = 11,
    PointString2D = 12,
    PointString3D = 13,
    ComplexShape = 14,
    ComplexString = 15,
    Text2D = 16,
    Text3D = 17,
    TextNode2D = 18,
    TextNode3D = 19,
    CellHeader2D = 20,
    CellHeader3D = 21,
    SharedCellReference = 22,
    TriangleList = 23,
    FaceLoops = 24,
    PointCloud = 25,
    Tag = 26

} // End Enum DGNElemType


/// <summary>
///   Enum representing DGN element classes.
/// </summary>
public enum DGNElemClass
{

    ClassPrimary = 0,
    ClassPatternComponent = 1,
    ClassConstruction = 2,
    ClassDimension = 3,
    ClassPrimaryRule = 4,
    ClassLinearPatterned = 5,
    ClassConstructionRule = 6
} // End Enum DGNElemClass


} // End Namespace SpatialVUDGN

namespace SpatialVUDWG
{


/// <summary>
///   Enum representing DWG color methods.
/// </summary>
public enum DWGColorMethod
{

    ByLayer = 0,
    ByBlock = 1,
    ByColor = 2,
    ByACI = 3,
    ByPen = 4,
    Foreground = 5,
    /// <summary>
    /// Numbering matches DGNColorMethod member for member, including the gap before None; keep both
    /// in step if either changes.
    /// </summary>
    None = 8

} // End Enum DWGColorMethod


/// <summary>
///   Enum representing DWG element types.
/// </summary>
public enum DWGElemType
{

    None = 0,
    PolyLine2D = 1,
    PolyLine3D = 2,
    Arc = 3,
    Circle = 4,
    Ellipse = 5,
    Face = 6,
    Hatch = 7,
    Line = 8,
    Mline = 9,
    MPolygon = 10,
    MText = 11,
    PolyFaceMesh = 12,
    Point = 13,
    PolygonMesh = 14,
    PolyLine = 15,
    RasterImage = 16,
    Ray = 17,
    Xline = 18,
    Solid = 19,
    Text = 20,
    Trace = 21,
    Attribute = 22,
    BlockReference = 23,
    Leader = 24

} // End Enum DWGElemType


/// <summary>
///   Enum representing DWG/OD transparency methods.
/// </summary>
public enum DWGTransparencyMethod
{

    ByLayer = 0,
    ByBlock = 1,
    ByAlpha = 2,
    /// <summary>
    /// Any integer outside 0 to 3 cast here is still unnamed, not ErrorValue.
    /// </summary>
    ErrorValue = 3

} // End Enum DWGTransparencyMethod

} // End Namespace SpatialVUDWG
