/*
 * Stores a value as a one-byte handler index followed by that handler's data. Read picks the
 * handler by the same byte, so the order of handlers must stay fixed between writing and reading.
 */
using System;
using System.IO;

namespace BrireLix.QubeXL.Objects;

public partial class Formula
{
    private sealed partial class BinaryCompliantType
    {
        /// <summary>
        /// Writes the index of the value's handler (0 for null), then the value.
        /// </summary>
        public static void Write(object? value, BinaryWriter w)
        {
            var type = value?.GetType();
            // Types must match exactly, so a subclass of a handled type is rejected.
            var index = Array.FindIndex(handlers, h => h.Type == type);
            if (index < 0)
                throw new NotSupportedException($"Type '{type}' can't be stored in a formula");
            w.Write((byte)index);
            handlers[index].Writer(value!, w);
        }

        public static object? Read(BinaryReader r) => handlers[r.ReadByte()].Reader(r);
    }
}
