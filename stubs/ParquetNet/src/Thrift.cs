// Stand-in for Parquet.Net (see the project file): the Thrift compact protocol of Parquet's
// file footer and page headers. Structs are read as field-id maps, so unknown fields are kept.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Parquet
{
    internal sealed class ThriftStruct : Dictionary<short, object>
    {
        public T Get<T>(short id, T otherwise = default(T)) => TryGetValue(id, out var v) ? (T)v : otherwise;
    }

    internal sealed class CompactReader
    {
        private readonly Stream _s;
        public CompactReader(Stream s) { _s = s; }

        private int Byte() { var b = _s.ReadByte(); if (b < 0) throw new EndOfStreamException(); return b; }

        private ulong Varint()
        {
            ulong result = 0; int shift = 0;
            while (true)
            {
                var b = Byte();
                result |= (ulong)(b & 0x7F) << shift;
                if ((b & 0x80) == 0) return result;
                shift += 7;
            }
        }

        private long ZigZag() { var v = Varint(); return (long)(v >> 1) ^ -(long)(v & 1); }

        public ThriftStruct ReadStruct()
        {
            var result = new ThriftStruct();
            short last = 0;
            while (true)
            {
                var header = Byte();
                if (header == 0) return result;
                var type = header & 0x0F;
                var delta = header >> 4;
                short id = delta != 0 ? (short)(last + delta) : (short)ZigZag();
                last = id;
                result[id] = ReadValue(type);
            }
        }

        private object ReadValue(int type)
        {
            switch (type)
            {
                case 1: return true;
                case 2: return false;
                case 3: return (sbyte)Byte();
                case 4: return (short)ZigZag();
                case 5: return (int)ZigZag();
                case 6: return ZigZag();
                // BitConverter reads these 8 bytes in the host's byte order, while the Thrift
                // compact protocol stores a double as 8 little-endian bytes, so the two agree only
                // on little-endian hosts.
                case 7: { var b = new byte[8]; _s.Read(b, 0, 8); return BitConverter.ToDouble(b, 0); }
                case 8: { var b = new byte[(int)Varint()]; _s.Read(b, 0, b.Length); return b; }
                case 9:
                case 10:
                {
                    var h = Byte();
                    var size = h >> 4;
                    if (size == 15) size = (int)Varint();
                    var list = new List<object>();
                    for (int i = 0; i < size; i++)
                        list.Add((h & 0x0F) == 1 || (h & 0x0F) == 2 ? Byte() == 1 : ReadValue(h & 0x0F));
                    return list;
                }
                case 11:
                {
                    var size = (int)Varint();
                    var map = new List<object>();
                    if (size == 0) return map;
                    var kv = Byte();
                    for (int i = 0; i < size; i++) { map.Add(ReadValue(kv >> 4)); map.Add(ReadValue(kv & 0x0F)); }
                    return map;
                }
                case 12: return ReadStruct();
                default: throw new InvalidDataException("Unknown Thrift compact type " + type);
            }
        }
    }

    /// <summary>
    /// This writer emits only i32, i64, string, list and struct fields and list elements of i32,
    /// string and struct. The compact protocol also defines bool, byte, i16, double, binary, set
    /// and map values, and this writer has no members for those.
    /// </summary>
    internal sealed class CompactWriter
    {
        private readonly Stream _s;
        private readonly Stack<short> _last = new Stack<short>();
        private short _lastId;

        public CompactWriter(Stream s) { _s = s; }

        private void Varint(ulong v)
        {
            while (v >= 0x80) { _s.WriteByte((byte)(v | 0x80)); v >>= 7; }
            _s.WriteByte((byte)v);
        }

        private void ZigZag(long v) => Varint((ulong)((v << 1) ^ (v >> 63)));

        private void Field(short id, int type)
        {
            var delta = id - _lastId;
            if (delta > 0 && delta <= 15) _s.WriteByte((byte)((delta << 4) | type));
            else { _s.WriteByte((byte)type); ZigZag(id); }
            _lastId = id;
        }

        public void BeginStruct(short id = 0) { if (id != 0) Field(id, 12); _last.Push(_lastId); _lastId = 0; }
        public void EndStruct() { _s.WriteByte(0); _lastId = _last.Pop(); }
        public void I32(short id, int v) { Field(id, 5); ZigZag(v); }
        public void I64(short id, long v) { Field(id, 6); ZigZag(v); }
        public void String(short id, string v) { Field(id, 8); var b = Encoding.UTF8.GetBytes(v); Varint((ulong)b.Length); _s.Write(b, 0, b.Length); }

        /// <summary>Starts a list field of <paramref name="size"/> elements of a compact type.</summary>
        public void List(short id, int elementType, int size)
        {
            Field(id, 9);
            if (size < 15) _s.WriteByte((byte)((size << 4) | elementType));
            else { _s.WriteByte((byte)(0xF0 | elementType)); Varint((ulong)size); }
        }

        public void ListI32(int v) => ZigZag(v);
        public void ListString(string v) { var b = Encoding.UTF8.GetBytes(v); Varint((ulong)b.Length); _s.Write(b, 0, b.Length); }
        public void ListStructBegin() { _last.Push(_lastId); _lastId = 0; }
    }
}
