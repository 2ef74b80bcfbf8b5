namespace BrireLix.Spatial.SqlServer {
/// <summary>
/// Reads and writes an object as binary data.
/// </summary>
public interface IBinarySerialize {
    /// <summary>
    /// Reads data from a binary stream.
    /// </summary>
    /// <param name="r">The reader representing the binary stream</param>
    void Read(System.IO.BinaryReader r);

    /// <summary>
    /// Writes data to a binary stream.
    /// </summary>
    /// <param name="w">The writer representing the binary stream</param>
    void Write(System.IO.BinaryWriter w);
}
}
