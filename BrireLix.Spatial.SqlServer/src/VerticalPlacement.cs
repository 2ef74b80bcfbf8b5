/*
 * Vertical alignment choices, parsed case-insensitively by XmlHelper.VerticalPlacementFromString.
 */
namespace BrireLix.Spatial.SqlServer {
public enum VerticalPlacement {
    Top,
    VCenter,
    Bottom
}
}
