/*
 * Exposes a single read-only 3D position for an implementing object.
 */
namespace BrireLix.Spatial
{
  public interface ILocatable
  {
    SPoint3D Position { get; }
  }
}
