/*
 * Writes geometry type codes, SRIDs, attributes and numbers in the layout that OGCBinaryReader
 * reads, with the representation byte written before each type code. Numbers go out little-endian
 * for NDR and Extended. For XDR, each value is written into an eight-byte scratch buffer, reversed
 * and copied to the output, which gives big-endian order.
 */
using System;
using System.Linq;
using System.IO;
namespace BrireLix.Spatial.SqlServer
{
    public sealed class OGCBinaryWriter
    {
        public enum RepresentationType : byte
        {
            XDR = 0x00,
            NDR = 0x01,
            Extended = 0x02
        };

        BinaryWriter _bw;
        byte[] _intbuff;
        BinaryWriter _intwriter;
        
        /// <summary>
        /// Defaults to NDR byte order.
        /// </summary>
        public OGCBinaryWriter(BinaryWriter br)
        {
            _bw = br;
            SetRepresentationType(RepresentationType.NDR);
        }

        public OGCBinaryWriter(BinaryWriter br, RepresentationType rep)
        {
            _bw = br;
            SetRepresentationType(rep);
        }

        public BinaryWriter Writer
        {
            get { return _bw; }
        }

        /// <summary>
        /// Both constructors overwrite this initial Extended value.
        /// </summary>
        RepresentationType _representation = RepresentationType.Extended;
        public RepresentationType Representation
        {
            get { return _representation;  }
            // Setting XDR here also creates the swap buffer used by later XDR writes.
            set { SetRepresentationType(value); }
        }

        void SetRepresentationType(RepresentationType representation)
        {
            _representation = representation;
            // A new scratch buffer and writer are made each time XDR is chosen.
            if (_representation == RepresentationType.XDR)
            {
                _intbuff = new byte[8];
                _intwriter = new BinaryWriter(new MemoryStream(_intbuff));
            }
        }

        public void WriteGeometryTypeCode(GeometryTypeCode code)
        {
            // The representation byte goes first, so a reader knows the byte order of everything
            // after it.
            _bw.Write((byte)_representation);
            // The enum is narrowed to Int16 and then widened, so the code always takes four bytes.
            Int32 typecode = (Int16)code;
            this.Write(typecode);
        }

        public void PutSRID(int srid)
        {
            this.Write(srid);
        }

        public void WriteAttributes(Geometry geo)
        {
            PutSRID(geo.SRID);
            // Only Extended carries the render attribute flag and set, which the reader expects
            // after the SRID.
            if (_representation == RepresentationType.Extended)
            {
                SetRenderAttributesSet(geo.RenderAttributesSet);
            }
        }

        void SetRenderAttributesSet(RenderAttributesSet value)
        {
            if (value != null)
            {
                _bw.Write(true);
                value.Write(_bw);
            }
            else
            {
                _bw.Write(false);
            }
        }

        public void Write(double val)
        {
            if (_representation != RepresentationType.XDR)
                _bw.Write(val);
            else
            {
                // Rewinds the scratch writer so each value lands at the start of the buffer before
                // it is reversed.
                _intwriter.BaseStream.Seek(0, SeekOrigin.Begin);
                _intwriter.Write(val);
                Array.Reverse(_intbuff, 0, 8);
                _bw.Write(_intbuff, 0, 8);
            }
        }

        public void Write(Int32 val)
        {
            if (_representation != RepresentationType.XDR)
                _bw.Write(val);
            else
            {
                _intwriter.BaseStream.Seek(0, SeekOrigin.Begin);
                _intwriter.Write(val);
                Array.Reverse(_intbuff, 0, 4);
                _bw.Write(_intbuff, 0, 4);
            }
        }

        public void Write(Int16 val)
        {
            if (_representation != RepresentationType.XDR)
                _bw.Write(val);
            else
            {
                _intwriter.BaseStream.Seek(0, SeekOrigin.Begin);
                _intwriter.Write(val);
                byte r = _intbuff[0];
                _intbuff[0] = _intbuff[1];
                _intbuff[1] = r;

                _bw.Write(_intbuff, 0, 2);
            }
        }

        public void Write(string val)
        {
            // Length-prefixed, matching OGCBinaryReader.ReadString; byte order is not applied.
            _bw.Write(val);
        }

        public void Write(byte val)
        {
            _bw.Write(val);
        }

        /// <summary>
        /// Writes raw bytes with no length prefix, so the reader must know the count to pass to
        /// ReadBytes.
        /// </summary>
        public void Write(byte[] data)
        {
            int count = data.GetLength(0);
            for (int i = 0; i < count; i ++)
                _bw.Write(data[i]);
        }

    }
}
