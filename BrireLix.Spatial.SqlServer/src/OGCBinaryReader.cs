/*
 * Reads geometry binary data written by OGCBinaryWriter, or in a SpatialLite blob layout, decoding
 * numbers in the byte order given by the representation byte that comes before each type code.
 * ReadGeometryTypeCode should run first, since it sets the byte order that ReadInt32, ReadDouble
 * and the other numeric accessors use afterwards. ReadAttributes then reads the SRID and, for the
 * Extended representation, an optional render attribute set. For XDR input, values are copied into
 * a scratch buffer, reversed, and decoded by a second BinaryReader. In SpatialLite mode the first
 * type code read also consumes a header that supplies the SRID.
 */
using System;
using System.Linq;
using System.Text;
using System.IO;
using BrireLix.Spatial.SqlServer;

namespace BrireLix.Spatial.SqlServer
{
    public sealed class OGCBinaryReader
    {
        private BinaryReader _br;

        /// <summary>
        /// In SpatialLite mode this becomes true once the header has been consumed, so later type
        /// code reads skip the header.
        /// </summary>
        bool _isNull;
        bool _forSpatialLite;
        int _SRID;
        /// <summary>
        /// Byte order and layout for the numeric reads; each ReadGeometryTypeCode call that reads
        /// from the stream replaces it.
        /// </summary>
        OGCBinaryWriter.RepresentationType _representation = OGCBinaryWriter.RepresentationType.Extended;

        /// <summary>
        /// Scratch buffer and reader used only for XDR values.
        /// </summary>
        byte[] _intbuff;
        BinaryReader _intreader;

        public OGCBinaryReader(BinaryReader br, bool forSpatialLite = false)
        {
            _forSpatialLite = forSpatialLite;
            _br = br;
        }

        public BinaryReader Reader
        {
            get { return _br; }
        }

        public bool ForSpatialLite
        {
            get { return _forSpatialLite; }
        }

        public long Size
        {
            get { return _br.BaseStream.Length; }
        }

        public long Position
        {
            get 
            {
                return _br.BaseStream.Position;
            }
            // Seeks from the start of the stream, so the underlying stream must support seeking.
            set
            {
                _br.BaseStream.Seek(value, SeekOrigin.Begin);
            }
        }
        
        /// <summary>
        /// UNKNOWN means no peeked code is pending.
        /// </summary>
        GeometryTypeCode _unreadGeometryTypeCode = GeometryTypeCode.UNKNOWN;

        public GeometryTypeCode ReadGeometryTypeCode()
        {
            // A code left by PeekGeometryTypeCode is returned without touching the stream.
            if (_unreadGeometryTypeCode != GeometryTypeCode.UNKNOWN)
            {
                GeometryTypeCode t = _unreadGeometryTypeCode;
                _unreadGeometryTypeCode = GeometryTypeCode.UNKNOWN;
                return t;
            }

            byte b;
            // The SpatialLite header is a leading zero byte, then the byte order byte, an SRID,
            // four doubles and a byte that must equal 124, all checked or skipped before the type
            // code.
            if (_forSpatialLite && !_isNull)
            {
                b = _br.ReadByte();
                if (b != 0) throw new SpatialVUException("Invalid Geometry buffer (SpatialLite)");
            }
            b = _br.ReadByte();
            // Only 0, 1 and 2 are accepted, the values of XDR, NDR and Extended in
            // OGCBinaryWriter.RepresentationType.
            if (b > 2) throw new SpatialVUException("Invalid Geometry buffer");
            SetRepresentationType((OGCBinaryWriter.RepresentationType)b);
            if (_forSpatialLite && !_isNull)
            {
                // The SRID and the four doubles are read in the byte order just set, so the order
                // byte has to be applied first.
                _SRID = ReadInt32();
                ReadDouble();
                ReadDouble();
                ReadDouble();
                ReadDouble();
                b = _br.ReadByte();
                if (b != 124) throw new SpatialVUException("Invalid Geometry buffer (SpatialLite EOH)");
                _isNull = true;
            }
            // Only the low 16 bits of the Int32 are kept, so 65539 (0x00010003) yields code 3; the
            // writer stores an Int16 code widened to Int32.
            int code = ReadInt32();
            return (GeometryTypeCode)(Int16)code;
        }

        /// <summary>
        /// Reads the next type code, consuming the SpatialLite header if it is still pending,
        /// then caches the code for the next read.
        /// </summary>
        public GeometryTypeCode PeekGeometryTypeCode()
        {
            GeometryTypeCode r = ReadGeometryTypeCode();
            _unreadGeometryTypeCode = r;
            return r;
        }

        public void ReadAttributes(Geometry geo)
        {
            // Must follow the type code read, because the byte order of the SRID and whether
            // attributes follow both depend on the representation that read set.
            geo.SRID = GetSRID();
            if (_representation == OGCBinaryWriter.RepresentationType.Extended)
            {
                geo.RenderAttributesSet = GetRenderAttributesSet();
            }
        }

        public int GetSRID()
        {
            // In SpatialLite mode the SRID was taken from the header, and the stream is not
            // touched.
            if (_forSpatialLite) return _SRID;
            try
            {
                return ReadInt32();
            }
            catch (EndOfStreamException)
            {
                // A stream that ends right after the type code gives SRID 0 rather than an error.
                return 0;
            }
        }

        RenderAttributesSet GetRenderAttributesSet()
        {
            // A Boolean flag tells whether a set follows, mirroring the writer; false returns
            // null.
            if (_br.ReadBoolean())
            {
                RenderAttributesSet result = new RenderAttributesSet();
                result.Read(_br);
                return result;
            }
            else return null;
        }

        public void ExpectGeometryTypeCode(GeometryTypeCode type)
        {
            var t = ReadGeometryTypeCode();
            if (t != type) throw new SpatialVUException("Expected GeometryType Code: " + type.ToString() + " got " + t.ToString());
        }

        /// <summary>
        /// Returns the code read when it is one of the allowed codes; otherwise the error message
        /// lists every allowed code.
        /// </summary>
        public GeometryTypeCode ExpectGeometryTypeCodes(params GeometryTypeCode[] type)
        {
            var t = ReadGeometryTypeCode();
            foreach (GeometryTypeCode tf in type)
            {
                if (tf == t) return t;
            }
            StringBuilder sb = new StringBuilder();
            foreach (GeometryTypeCode tf in type)
            {
                if (sb.Length > 0) sb.Append(',');
                sb.Append(tf.ToString());
            }
            throw new SpatialVUException("Expected GeometryType Codes: " + sb.ToString() + " got " + t.ToString());
        }

        void SetRepresentationType(OGCBinaryWriter.RepresentationType representation)
        {
            _representation = representation;
            // The buffer is created only once and reused for every later XDR read.
            if (_representation == OGCBinaryWriter.RepresentationType.XDR && _intbuff == null)
            {
                _intbuff = new byte[8];
                _intreader = new BinaryReader(new MemoryStream(_intbuff));
            }
        }

        /// <summary>
        /// Loops because Read may return fewer bytes than asked for; a return of zero means the
        /// stream ended, which throws EndOfStreamException.
        /// </summary>
        private void FillBuffer(int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = _br.Read(_intbuff, read, count - read);
                if (n == 0) throw new EndOfStreamException();
                read += n;
            }
        }

        #region Accessor Members

        public long ReadInt64()
        {
            // NDR and Extended both read directly, since BinaryReader is always little-endian.
            if (_representation != OGCBinaryWriter.RepresentationType.XDR)
                return _br.ReadInt64();
            else
            {
                // A stream that ends early throws EndOfStreamException.
                FillBuffer(8);
                // Reversing the eight bytes puts big-endian input into the little-endian order
                // that _intreader expects.
                byte r = _intbuff[0];
                _intbuff[0] = _intbuff[7];
                _intbuff[7] = r;

                r = _intbuff[1];
                _intbuff[1] = _intbuff[6];
                _intbuff[6] = r;

                r = _intbuff[2];
                _intbuff[2] = _intbuff[5];
                _intbuff[5] = r;

                r = _intbuff[3];
                _intbuff[3] = _intbuff[4];
                _intbuff[4] = r;

                // Rewinds the scratch reader, whose position moved during the previous read, so it
                // decodes the bytes just filled.
                _intreader.BaseStream.Seek(0, SeekOrigin.Begin);
                return _intreader.ReadInt64();
            }
        }

        public int ReadInt32()
        {
            if (_representation != OGCBinaryWriter.RepresentationType.XDR)
                return _br.ReadInt32();
            else
            {
                FillBuffer(4);
                byte r = _intbuff[0];
                _intbuff[0] = _intbuff[3];
                _intbuff[3] = r;

                r = _intbuff[1];
                _intbuff[1] = _intbuff[2];
                _intbuff[2] = r;

                _intreader.BaseStream.Seek(0, SeekOrigin.Begin);
                return _intreader.ReadInt32();
            }
        }

        public Int16 ReadInt16()
        {
            if (_representation != OGCBinaryWriter.RepresentationType.XDR)
                return _br.ReadInt16();
            else
            {
                FillBuffer(2);
                byte r = _intbuff[0];
                _intbuff[0] = _intbuff[1];
                _intbuff[1] = r;
                _intreader.BaseStream.Seek(0, SeekOrigin.Begin);
                return _intreader.ReadInt16();
            }
        }
        public double ReadDouble()
        {
            if (_representation != OGCBinaryWriter.RepresentationType.XDR)
                return _br.ReadDouble();
            else
            {
                FillBuffer(8);
                byte r = _intbuff[0];
                _intbuff[0] = _intbuff[7];
                _intbuff[7] = r;

                r = _intbuff[1];
                _intbuff[1] = _intbuff[6];
                _intbuff[6] = r;

                r = _intbuff[2];
                _intbuff[2] = _intbuff[5];
                _intbuff[5] = r;

                r = _intbuff[3];
                _intbuff[3] = _intbuff[4];
                _intbuff[4] = r;

                _intreader.BaseStream.Seek(0, SeekOrigin.Begin);

                return _intreader.ReadDouble();
            }
        }

        public float ReadSingle()
        {
            if (_representation != OGCBinaryWriter.RepresentationType.XDR)
                return _br.ReadSingle();
            else
            {
                FillBuffer(4);
                byte r = _intbuff[0];
                _intbuff[0] = _intbuff[3];
                _intbuff[3] = r;

                r = _intbuff[1];
                _intbuff[1] = _intbuff[2];
                _intbuff[2] = r;

                _intreader.BaseStream.Seek(0, SeekOrigin.Begin);
                return _intreader.ReadSingle();
            }
        }

        /// <summary>
        /// Bytes, strings and byte arrays ignore the representation; ReadString expects
        /// BinaryReader's length-prefixed string format.
        /// </summary>
        public byte ReadByte()
        {
            return _br.ReadByte();
        }

        public string ReadString()
        {
            return _br.ReadString();
        }

        public byte[] ReadBytes(int count)
        {
            return _br.ReadBytes(count);
        }

        #endregion
    }
}
