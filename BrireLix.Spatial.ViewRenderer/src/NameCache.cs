/*
 * Holds static state for looking up strings by integer id. Decoded strings are kept in a
 * thread-safe dictionary keyed by id. The static constructor adds a value computed from fixed
 * constants to assemblyVersion and sets the Loaded flag. StreamBuffer pairs a stream with a
 * four-byte scratch buffer.
 */
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Runtime.CompilerServices;

static partial class NameCache
{
    private static int nameCount;
    static ConcurrentDictionary<int, String> stringDecryptionCache =
        new ConcurrentDictionary<int, String>();
    private static int stringDecryptionCount;
    private static byte[] allStringData;
    private static StreamBuffer assemblyStreamParser;
    private static byte[] streamHolder;
    private static short resourceCount;
    private static ContextFlags contextFlags;
    private static int assemblyVersion;

    [MethodImpl(MethodImplOptions.NoInlining)]
    static NameCache()
    {
        int num = -834834564;
        int num2 = -1061539459 - num;
        assemblyVersion += 1 - ((num + 2054826957) ^ num2);
        contextFlags |= ContextFlags.Loaded;
    }


    sealed class StreamBuffer
    {
        Stream stream;
        byte[] buff;

        public StreamBuffer(Stream stream)
        {
            this.stream = stream;
            // The buffer is allocated once per StreamBuffer and reused for four-byte reads.
            this.buff = new byte[4];
        }
    }
}
