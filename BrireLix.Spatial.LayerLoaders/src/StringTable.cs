/*
 * Holds the static state behind StringTable.GetString, which the other classes call to fetch
 * extensions, patterns and message text by integer id. The static constructor creates the
 * thread-safe cache, adjusts the seed and sets a flag bit. StreamReaderHelper pairs a stream with
 * a four-byte buffer.
 */
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.CompilerServices;

internal static partial class StringTable
{
  private static int _count;
  private static ConcurrentDictionary<int, string> _cache;
  private static int _offset;
  private static byte[] _data;
  private static StringTable.StreamReaderHelper _reader;
  private static byte[] _key;
  private static short _shift;
  private static StringTable.ConfigFlags _flags;
  private static int _seed;

  [MethodImpl(MethodImplOptions.NoInlining)]
  static StringTable()
  {
    int start = -1643308409;
    int offset = 1556819180 - start;
    StringTable._cache = new ConcurrentDictionary<int, string>();
    StringTable._seed += -~~-~-~-~(start ^ 1657924605 ^ offset);
    StringTable._flags = (StringTable.ConfigFlags) 16 | StringTable._flags;
  }

  private sealed class StreamReaderHelper
  {
    private Stream stream;
    private byte[] buffer;

    public StreamReaderHelper(Stream stream)
    {
      this.stream = stream;
      this.buffer = new byte[4];
    }
  }
}
