/*
 * Horizontal alignment choices, parsed case-insensitively by
 * XmlHelper.HorizontalPlacementFromString.
 */
namespace BrireLix.Spatial.SqlServer {
public enum HorizontalPlacement {
    Left,
    Center,
    Right
}
}
