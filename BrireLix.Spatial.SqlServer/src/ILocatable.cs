/*
 * Exposes a read-only 3D position for objects that can be located.
 */
namespace BrireLix.Spatial.SqlServer {
public interface ILocatable {
    SPoint3D Position { get; }
}
}
