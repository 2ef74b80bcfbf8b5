/*
 * XmlHelper accepts these names or any 0x-prefixed hex value; Null is zero.
 */
namespace BrireLix.Spatial.SqlServer {
public enum LinePattern : uint {
    Solid = 0xFFFFFFFF,
    Dash = 0x77777777,
    Dot = 0xAAAAAAAA,
    DashDot = 0xEBAEBAEB,
    DashDotDot = 0x7A7A7A7A,
    Null = 0
}
}
