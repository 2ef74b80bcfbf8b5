// Stand-in for Parquet.Net (see the project file): reads a flat Parquet file into a DataFrame and
// writes a DataFrame as one row group of optional columns, PLAIN encoded, uncompressed (integers up
// to 32 bits as INT32, DateTime as TIMESTAMP_MILLIS, decimal as DOUBLE, other types as UTF8 text).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.Analysis;

namespace Parquet
{
    public static class DataFrameParquetExtensions
    {
        private const int Boolean = 0, Int32 = 1, Int64 = 2, Float = 4, Double = 5, ByteArray = 6;
        private const int Utf8 = 0, TimestampMillis = 9, TimestampMicros = 10;
        private static readonly byte[] Magic = Encoding.ASCII.GetBytes("PAR1");

        /// <summary>
        /// Writes the whole file into memory and then to the stream before returning an already
        /// completed task, where Parquet.Net writes asynchronously.
        /// </summary>
        public static Task WriteAsync(this DataFrame frame, Stream stream)
        {
            Write(frame, stream);
            return Task.FromResult(0);
        }

        public static Task<DataFrame> ReadParquetAsDataFrameAsync(this Stream stream)
        {
            return Task.FromResult(Read(stream));
        }

        #region Writing

        private static (int type, int? converted) PhysicalType(Type t)
        {
            if (t == typeof(bool)) return (Boolean, null);
            if (t == typeof(int) || t == typeof(short) || t == typeof(sbyte) || t == typeof(byte) || t == typeof(ushort) || t == typeof(char)) return (Int32, null);
            if (t == typeof(long) || t == typeof(uint)) return (Int64, null);
            if (t == typeof(DateTime)) return (Int64, TimestampMillis);
            if (t == typeof(float)) return (Float, null);
            // A decimal is stored as DOUBLE here, so digits beyond double precision are rounded,
            // while Parquet.Net writes decimals with the DECIMAL logical type.
            if (t == typeof(double) || t == typeof(decimal)) return (Double, null);
            return (ByteArray, Utf8);
        }

        private static void WritePlain(BinaryWriter w, int type, object v)
        {
            switch (type)
            {
                case Int32: w.Write(Convert.ToInt32(v)); break;
                case Int64: w.Write(v is DateTime d ? (long)(d.ToUniversalTime() - DateTime.SpecifyKind(new DateTime(1970, 1, 1), DateTimeKind.Utc)).TotalMilliseconds : Convert.ToInt64(v)); break;
                case Float: w.Write(Convert.ToSingle(v)); break;
                case Double: w.Write(Convert.ToDouble(v)); break;
                default: { var b = Encoding.UTF8.GetBytes(Convert.ToString(v)); w.Write(b.Length); w.Write(b); break; }
            }
        }

        /// <summary>Definition levels (bit width 1) as RLE runs, with their 4-byte length prefix.</summary>
        private static byte[] DefinitionLevels(IList<bool> defined)
        {
            var runs = new MemoryStream();
            for (int i = 0; i < defined.Count;)
            {
                int j = i;
                while (j < defined.Count && defined[j] == defined[i]) j++;
                var header = (ulong)(j - i) << 1;
                while (header >= 0x80) { runs.WriteByte((byte)(header | 0x80)); header >>= 7; }
                runs.WriteByte((byte)header);
                runs.WriteByte(defined[i] ? (byte)1 : (byte)0);
                i = j;
            }
            var result = new byte[runs.Length + 4];
            BitConverter.GetBytes((int)runs.Length).CopyTo(result, 0);
            runs.ToArray().CopyTo(result, 4);
            return result;
        }

        private static void Write(DataFrame frame, Stream stream)
        {
            var file = new MemoryStream();
            file.Write(Magic, 0, 4);
            var chunks = new List<(long offset, long size, int type, string name, long count)>();
            var types = new List<(int type, int? converted)>();
            foreach (var column in frame.Columns)
            {
                var pt = PhysicalType(column.DataType);
                types.Add(pt);
                var defined = new List<bool>();
                var values = new MemoryStream();
                var vw = new BinaryWriter(values);
                var bits = new List<bool>();
                for (long i = 0; i < column.Length; i++)
                {
                    var v = column[i];
                    defined.Add(v != null);
                    if (v == null) continue;
                    if (pt.type == Boolean) bits.Add((bool)v);
                    else WritePlain(vw, pt.type, v);
                }
                for (int i = 0; i < bits.Count; i += 8)
                {
                    byte b = 0;
                    for (int k = 0; k < 8 && i + k < bits.Count; k++)
                        if (bits[i + k]) b |= (byte)(1 << k);
                    vw.Write(b);
                }
                vw.Flush();
                var levels = DefinitionLevels(defined);
                var page = new byte[levels.Length + values.Length];
                levels.CopyTo(page, 0);
                values.ToArray().CopyTo(page, levels.Length);

                var offset = file.Position;
                var header = new CompactWriter(file);
                header.BeginStruct();
                header.I32(1, 0);
                header.I32(2, page.Length);
                header.I32(3, page.Length);
                header.BeginStruct(5);
                header.I32(1, (int)column.Length);
                header.I32(2, 0);
                header.I32(3, 3);
                header.I32(4, 3);
                header.EndStruct();
                header.EndStruct();
                file.Write(page, 0, page.Length);
                chunks.Add((offset, file.Position - offset, pt.type, column.Name, column.Length));
            }

            var footerStart = file.Position;
            var meta = new CompactWriter(file);
            meta.BeginStruct();
            meta.I32(1, 1);
            meta.List(2, 12, frame.Columns.Count + 1);
            meta.ListStructBegin(); meta.String(4, "schema"); meta.I32(5, frame.Columns.Count); meta.EndStruct();
            for (int i = 0; i < frame.Columns.Count; i++)
            {
                meta.ListStructBegin();
                meta.I32(1, types[i].type);
                meta.I32(3, 1);
                meta.String(4, frame.Columns[i].Name);
                if (types[i].converted.HasValue) meta.I32(6, types[i].converted.Value);
                meta.EndStruct();
            }
            meta.I64(3, frame.Rows.Count);
            meta.List(4, 12, 1);
            meta.ListStructBegin();
            meta.List(1, 12, chunks.Count);
            foreach (var c in chunks)
            {
                meta.ListStructBegin();
                meta.I64(2, c.offset);
                meta.BeginStruct(3);
                meta.I32(1, c.type);
                meta.List(2, 5, 2); meta.ListI32(0); meta.ListI32(3);
                meta.List(3, 8, 1); meta.ListString(c.name);
                // Codec 0 marks the chunk as uncompressed; Parquet.Net compresses with Snappy
                // unless told otherwise.
                meta.I32(4, 0);
                meta.I64(5, c.count);
                meta.I64(6, c.size);
                meta.I64(7, c.size);
                meta.I64(9, c.offset);
                meta.EndStruct();
                meta.EndStruct();
            }
            meta.I64(2, chunks.Sum(c => c.size));
            meta.I64(3, frame.Rows.Count);
            meta.EndStruct();
            meta.String(6, "BrireLix Parquet stand-in");
            meta.EndStruct();
            var footerLength = (int)(file.Position - footerStart);
            file.Write(BitConverter.GetBytes(footerLength), 0, 4);
            file.Write(Magic, 0, 4);
            file.Position = 0;
            file.CopyTo(stream);
        }

        #endregion

        #region Reading

        private static DataFrame Read(Stream stream)
        {
            var data = new MemoryStream();
            if (stream.CanSeek)
                stream.Position = 0;
            stream.CopyTo(data);
            var bytes = data.ToArray();
            if (bytes.Length < 12 || Encoding.ASCII.GetString(bytes, 0, 4) != "PAR1" || Encoding.ASCII.GetString(bytes, bytes.Length - 4, 4) != "PAR1")
                throw new InvalidDataException("Not a Parquet file");
            var footerLength = BitConverter.ToInt32(bytes, bytes.Length - 8);
            var meta = new CompactReader(new MemoryStream(bytes, bytes.Length - 8 - footerLength, footerLength)).ReadStruct();
            var schema = meta.Get<List<object>>(2).Cast<ThriftStruct>().ToList();
            var leaves = schema.Skip(1).ToList();
            // A schema element with a child count (field 5) is a nested group, which this stub
            // rejects and Parquet.Net reads.
            if (leaves.Any(e => e.ContainsKey(5)))
                throw new NotSupportedException("Nested Parquet columns are not supported");

            var values = leaves.Select(_ => new List<object>()).ToList();
            foreach (ThriftStruct rowGroup in meta.Get<List<object>>(4))
            {
                var columns = rowGroup.Get<List<object>>(1).Cast<ThriftStruct>().ToList();
                for (int c = 0; c < columns.Count; c++)
                    ReadChunk(bytes, columns[c].Get<ThriftStruct>(3), leaves[c], values[c]);
            }

            var frameColumns = new List<DataFrameColumn>();
            for (int c = 0; c < leaves.Count; c++)
            {
                var name = Encoding.UTF8.GetString(leaves[c].Get<byte[]>(4));
                var v = values[c];
                // Only BOOLEAN, INT32, INT64, FLOAT, DOUBLE and BYTE_ARRAY columns are read; INT96
                // timestamps and FIXED_LEN_BYTE_ARRAY decimals from other writers reach the
                // default and throw, whereas Parquet.Net reads both.
                switch (leaves[c].Get<int>(1))
                {
                    case Boolean: frameColumns.Add(new BooleanDataFrameColumn(name, v.Select(x => (bool?)x))); break;
                    case Int32: frameColumns.Add(new Int32DataFrameColumn(name, v.Select(x => (int?)x))); break;
                    case Int64:
                        if (leaves[c].ContainsKey(6) && (leaves[c].Get<int>(6) == TimestampMillis || leaves[c].Get<int>(6) == TimestampMicros))
                        {
                            var scale = leaves[c].Get<int>(6) == TimestampMillis ? 1.0 : 0.001;
                            frameColumns.Add(new PrimitiveDataFrameColumn<DateTime>(name, v.Select(x => x == null ? (DateTime?)null
                                : DateTime.SpecifyKind(new DateTime(1970, 1, 1), DateTimeKind.Utc).AddMilliseconds((long)x * scale).ToLocalTime())));
                        }
                        else frameColumns.Add(new Int64DataFrameColumn(name, v.Select(x => (long?)x)));
                        break;
                    case Float: frameColumns.Add(new SingleDataFrameColumn(name, v.Select(x => (float?)x))); break;
                    case Double: frameColumns.Add(new DoubleDataFrameColumn(name, v.Select(x => (double?)x))); break;
                    case ByteArray: frameColumns.Add(new StringDataFrameColumn(name, v.Select(x => x == null ? null : Encoding.UTF8.GetString((byte[])x)))); break;
                    default: throw new NotSupportedException("Parquet type " + leaves[c].Get<int>(1) + " is not supported");
                }
            }
            return new DataFrame(frameColumns);
        }

        private static void ReadChunk(byte[] bytes, ThriftStruct meta, ThriftStruct element, List<object> target)
        {
            var type = meta.Get<int>(1);
            var codec = meta.Get<int>(4);
            var optional = element.Get<int>(3) == 1;
            long position = meta.ContainsKey(11) && meta.Get<long>(11) > 0 ? meta.Get<long>(11) : meta.Get<long>(9);
            var end = position + meta.Get<long>(7);
            var remaining = meta.Get<long>(5);
            List<object> dictionary = null;
            while (remaining > 0 && position < end)
            {
                var s = new MemoryStream(bytes, (int)position, (int)(bytes.Length - position));
                var header = new CompactReader(s).ReadStruct();
                var pageStart = position + s.Position;
                var compressedSize = header.Get<int>(3);
                var page = Decompress(bytes, (int)pageStart, compressedSize, codec, header.Get<int>(2));
                position = pageStart + compressedSize;
                var pageType = header.Get<int>(1);
                if (pageType == 2)
                {
                    dictionary = new List<object>();
                    var pr = new BinaryReader(new MemoryStream(page));
                    var n = header.Get<ThriftStruct>(7).Get<int>(1);
                    ReadPlain(pr, type, n, dictionary);
                    continue;
                }
                if (pageType != 0)
                    throw new NotSupportedException("Parquet page type " + pageType + " is not supported");
                var dph = header.Get<ThriftStruct>(5);
                var count = dph.Get<int>(1);
                var reader = new BinaryReader(new MemoryStream(page));
                var defined = new List<int>();
                if (optional)
                {
                    var len = reader.ReadInt32();
                    defined = Hybrid(reader.ReadBytes(len), 1, count);
                }
                else defined.AddRange(Enumerable.Repeat(1, count));
                var present = defined.Count(d => d == 1);
                var pageValues = new List<object>();
                var encoding = dph.Get<int>(2);
                if (encoding == 0)
                    ReadPlain(reader, type, present, pageValues);
                else if (encoding == 2 || encoding == 8)
                {
                    var bitWidth = reader.ReadByte();
                    var rest = reader.ReadBytes((int)(reader.BaseStream.Length - reader.BaseStream.Position));
                    pageValues.AddRange(Hybrid(rest, bitWidth, present).Select(i => dictionary[i]));
                }
                else throw new NotSupportedException("Parquet encoding " + encoding + " is not supported");
                int k = 0;
                foreach (var d in defined)
                    target.Add(d == 1 ? pageValues[k++] : null);
                remaining -= count;
            }
        }

        /// <summary>
        /// Only uncompressed (0) and GZIP (2) chunks are read, so files compressed with Snappy,
        /// Parquet.Net's default, throw here, while Parquet.Net decodes them.
        /// </summary>
        private static byte[] Decompress(byte[] bytes, int start, int size, int codec, int uncompressedSize)
        {
            if (codec == 0)
                return bytes.Skip(start).Take(size).ToArray();
            if (codec == 2)
            {
                var output = new MemoryStream();
                using (var gz = new GZipStream(new MemoryStream(bytes, start, size), CompressionMode.Decompress))
                    gz.CopyTo(output);
                return output.ToArray();
            }
            throw new NotSupportedException("Parquet compression codec " + codec + " is not supported");
        }

        private static void ReadPlain(BinaryReader r, int type, int count, List<object> target)
        {
            if (type == Boolean)
            {
                byte b = 0;
                for (int i = 0; i < count; i++)
                {
                    if (i % 8 == 0) b = r.ReadByte();
                    target.Add((b >> (i % 8) & 1) == 1);
                }
                return;
            }
            for (int i = 0; i < count; i++)
            {
                switch (type)
                {
                    case Int32: target.Add(r.ReadInt32()); break;
                    case Int64: target.Add(r.ReadInt64()); break;
                    case Float: target.Add(r.ReadSingle()); break;
                    case Double: target.Add(r.ReadDouble()); break;
                    case ByteArray: target.Add(r.ReadBytes(r.ReadInt32())); break;
                    default: throw new NotSupportedException("Parquet type " + type + " is not supported");
                }
            }
        }

        /// <summary>The RLE / bit-packing hybrid of definition levels and dictionary indices.</summary>
        private static List<int> Hybrid(byte[] data, int bitWidth, int count)
        {
            var result = new List<int>();
            int p = 0;
            while (result.Count < count && p < data.Length)
            {
                ulong header = 0; int shift = 0;
                while (true) { var b = data[p++]; header |= (ulong)(b & 0x7F) << shift; if ((b & 0x80) == 0) break; shift += 7; }
                if ((header & 1) == 0)
                {
                    var run = (int)(header >> 1);
                    int value = 0;
                    for (int k = 0; k < (bitWidth + 7) / 8; k++) value |= data[p++] << (8 * k);
                    result.AddRange(Enumerable.Repeat(value, run));
                }
                else
                {
                    var n = (int)(header >> 1) * 8;
                    long bitPos = (long)p * 8;
                    for (int i = 0; i < n; i++)
                    {
                        int value = 0;
                        for (int bit = 0; bit < bitWidth; bit++, bitPos++)
                            if ((data[bitPos / 8] >> (int)(bitPos % 8) & 1) == 1) value |= 1 << bit;
                        result.Add(value);
                    }
                    p += (int)(header >> 1) * bitWidth;
                }
            }
            return result.Take(count).ToList();
        }

        #endregion
    }
}

namespace Parquet.Schema
{
    /// <summary>
    /// Holds only a name and a CLR type; Parquet.Net's DataField also carries nullability and other
    /// schema settings.
    /// </summary>
    public class DataField
    {
        public DataField(string name, Type clrType) { Name = name; ClrType = clrType; }
        public string Name { get; }
        public Type ClrType { get; }
    }
}

namespace Parquet.Data
{
    public class DataColumn
    {
        public DataColumn(Parquet.Schema.DataField field, Array data) { Field = field; Data = data; }
        public Parquet.Schema.DataField Field { get; }
        public Array Data { get; }
    }
}
