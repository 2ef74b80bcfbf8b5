using System.IO;

namespace BrireLix.Spatial
{
  /// <summary>
  /// This interface is used to specify exactly how an object would like to be binary serialized.
  /// </summary>
  public interface IBinarySerialize
  {
    /// <summary>
    /// Reads the current object from a binary reader
    /// </summary>
    void Read(BinaryReader r);
    /// <summary>
    /// Writes the current object to a binary writer
    /// </summary>
    void Write(BinaryWriter w);
  }
}
