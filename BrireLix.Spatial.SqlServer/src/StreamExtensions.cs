using System.IO;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// The default image handlers of an SVU file: the image value is its encoded bytes, stored as a
    /// length followed by the bytes.
    /// </summary>
    internal static class StreamExtensions
    {
        public static object DefaultReadImage(BinaryReader br)
        {
            return br.ReadBytes(br.ReadInt32());
        }

        public static void DefaultWriteImage(BinaryWriter bw, object obj)
        {
            byte[] bytes = (byte[])obj;
            bw.Write(bytes.Length);
            bw.Write(bytes);
        }
    }
}
