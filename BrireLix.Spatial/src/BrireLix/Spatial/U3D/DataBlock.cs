/*
 * Frames one block of a U3D file on a BinaryWriter or BinaryReader and is the base class for typed
 * blocks. Write emits the type, the data size and metadata size in bytes, the data words, and then
 * the metadata bytes padded to a multiple of four. Read parses that layout, picks a subclass from
 * blockMap by type, fills in the raw words and metadata, and then passes the words to the
 * subclass's ReadData through a BitStreamRead. Subclasses override only ReadData and WriteData;
 * the base versions do nothing, so blocks mapped to DataBlock itself keep just their raw words.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

namespace BrireLix.Spatial.U3D
{
    public class DataBlock
    {
        #region Fields

        /// <summary>
        /// Block payload as 32-bit words; the last word is only partly used when dataSize is not a
        /// multiple of four.
        /// </summary>
        private uint[] dataArr;
        /// <summary>
        /// Payload length in bytes, not in words.
        /// </summary>
        private uint dataSize;
        private uint priority;
        private DataBlockType blockType;
        private Dictionary<string, MetadataValue> metaData;

        #endregion

        #region Constructors

        public DataBlock()
        {
            this.dataSize = 0;
            this.dataArr = null;
            this.blockType = default(DataBlockType);
            this.priority = 0;

        }
        #endregion

        #region Fields

        private static Dictionary<DataBlockType, Type> blockMap = InitDataMap();

        /// <summary>
        /// Delimiters used to split metadata attributes out of a key: '#' starts an attribute and
        /// '=' starts its value.
        /// </summary>
        private static List<char> delimeters = new List<char>("#=");

        #endregion

        #region Properties

        public uint DataSize
        {
            get { return dataSize; }
            // Setting the byte size reallocates Data to ceil(size / 4) zeroed words and discards
            // the earlier contents; 10 bytes give 3 words and 8 give 2.
            set
            {
                dataSize = value;
                if ((dataSize & 3) != 0)
                {
                    dataArr = new uint[(value >> 2) + 1];
                }
                else
                {
                    dataArr = new uint[value >> 2];
                }
            }
        }

        public uint[] Data
        {
            get { return dataArr; }
            set { dataArr = value; }
        }

        public uint MetaDataSize
        {
            get { return 0; }
        }

        /// <summary>
        /// Metadata stays null until this runs, and Read calls it only when the block carries
        /// metadata.
        /// </summary>
        public void InitMetadata()
        {
            if (metaData == null)
                metaData = new Dictionary<string, MetadataValue>(new StringKeyComparer());
        }
        public Dictionary<string, MetadataValue> Metadata
        {
            get { return metaData; }
        }

        public DataBlockType BlockType
        {
            get { return blockType; }
            set { blockType = value; }
        }
        public uint Priority
        {
            get { return priority; }
            set { priority = value; }
        }
        #endregion

        #region Methods

        static Dictionary<DataBlockType, Type> InitDataMap()
        {
            // Type codes without a dedicated class map to DataBlock, which keeps the payload
            // unparsed.
            return new Dictionary<DataBlockType, Type>() {
                { DataBlockType.FileHeader, typeof(FileHeader) }
                , { DataBlockType.FileReference, typeof(DataBlock) }
                , { DataBlockType.ModifierChain, typeof(ModifierChain) }
                , { DataBlockType.PriorityUpdate, typeof(PriorityUpdate) }
                , { DataBlockType.NewObjectType, typeof(NewObject) }
                , { DataBlockType.GroupNode, typeof(GroupNode) }
                , { DataBlockType.ModelNode, typeof(ModelNode) }
                , { DataBlockType.LightNode, typeof(LightNode) }
                , { DataBlockType.ViewNode, typeof(ViewNode) }
                , { DataBlockType.CLODMesh, typeof(CLODMesh) }
                , { DataBlockType.CLODMeshContinuation, typeof(DataBlock) }
                , { DataBlockType.CLODMeshProgressive, typeof(DataBlock) }
                , { DataBlockType.PointSet, typeof(DataBlock) }
                , { DataBlockType.PointSetContinuation, typeof(DataBlock) }
                , { DataBlockType.LineSet, typeof(DataBlock) }
                , { DataBlockType.LineSetContinuation, typeof(DataBlock) }
                , { DataBlockType.Glyph2DModifier, typeof(DataBlock) }
                , { DataBlockType.SubdivisionModifier, typeof(DataBlock) }
                , { DataBlockType.AnimationModifier, typeof(DataBlock) }
                , { DataBlockType.BoneWeightModifier, typeof(DataBlock) }
                , { DataBlockType.ShadingModifier, typeof(DataBlock) }
                , { DataBlockType.CLODModifier, typeof(DataBlock) }
                , { DataBlockType.LightResource, typeof(DataBlock) }
                , { DataBlockType.ViewResource, typeof(DataBlock) }
                , { DataBlockType.LitTextureShaderResource, typeof(DataBlock) }
                , { DataBlockType.MaterialResource, typeof(DataBlock) }
                , { DataBlockType.TextureResource, typeof(DataBlock) }
                , { DataBlockType.TextureResourceContinuation, typeof(DataBlock) }
                , { DataBlockType.MotionResource, typeof(DataBlock) }
            };
        }

        private byte[] MetadataBytes
        {
            get
            {
                // No dictionary means no metadata, so this returns an empty array, which Write
                // treats as a zero-length section.
                if (this.metaData == null)
                {
                    return new byte[0];
                }

                using (BinaryWriter sw = new BinaryWriter(new MemoryStream()))
                {
                    // Layout: the entry count, then for each entry the value type, the key with
                    // its attributes appended (as a char count plus the chars), and the value (as
                    // a byte or char count plus the data).
                    sw.Write((uint)this.metaData.Count);

                    string k;
                    byte[] bytes;
                    string val;
                    foreach (KeyValuePair<string, MetadataValue> md in metaData)
                    {
                        sw.Write((uint)md.Value.ValueType);
                        k = md.Key + md.Value.AttributedKey();
                        sw.Write((ushort)k.Length);
                        sw.Write(k.ToCharArray());

                        // The Binary flag selects raw bytes; otherwise Value must be a string.
                        if ((md.Value.ValueType & MetadataValueType.Binary) != 0)
                        {
                            bytes = md.Value.Value as byte[];
                            sw.Write((ushort)bytes.Length);
                            sw.Write(bytes);
                        }
                        else
                        {
                            val = md.Value.Value as string;
                            sw.Write((ushort)val.Length);
                            sw.Write(val.ToCharArray());
                        }
                    }
                    sw.Flush();
                    return (sw.BaseStream as MemoryStream).ToArray();
                }
            }
        }

        public void Write(BinaryWriter bw)
        {
            // The header order must match Read: type, data size, metadata size, data words,
            // metadata.
            bw.Write((uint)blockType);

            BitStreamWrite sw = new BitStreamWrite();
            // The subclass serializes its fields here; Finalize then yields the word buffer and
            // the number of bytes actually used.
            this.WriteData(sw);

            uint[] dataArray; uint dataSize;
            sw.Finalize(out dataArray, out dataSize);

            bw.Write(dataSize);

            byte[] metadata = this.MetadataBytes;

            bw.Write((uint)metadata.Length);
            // The writer's buffer is larger than its data: only the words that hold dataSize bytes
            // are written, as Read expects.
            for (uint w = 0; w < RoundUp4(dataSize); ++w)
            {
                bw.Write(dataArray[w]);
            }

            if (metadata.Length > 0)
            {
                foreach (byte b in metadata)
                {
                    bw.Write(b);
                }


                // Pads the metadata to a four-byte boundary: 10 bytes give 10 % 4 = 2, so 2 zero
                // bytes follow.
                int numPaddingBytes = metadata.Length % 4;
                if (numPaddingBytes > 0)
                {
                    numPaddingBytes = 4 - numPaddingBytes;
                }
                int i;
                for (i = 0; i < numPaddingBytes; ++i)
                {
                    bw.Write((byte)0);
                }
            }



        }

        public virtual void WriteData(BitStreamWrite bsw)
        {
        }

        static uint RoundUp4(uint byteCount)
        {
            // Number of 32-bit words needed for byteCount bytes: 8 gives 2, 9 gives 3 and 0 gives
            // 0.
            if ((byteCount & 3) == 0)
            {

                return byteCount / 4;
            }
            else
            {
                return byteCount / 4 + 1;
            }

        }

        public static DataBlock Read(BinaryReader br)
        {
            DataBlock d;
            Type type;

            DataBlockType bt = (DataBlockType)br.ReadUInt32();
            if (!blockMap.TryGetValue(bt, out type))
            {
                // Unknown codes from 256 to 0xffffff are accepted as plain DataBlocks with a raw
                // payload; codes outside that range abort the read.
                if (((uint)bt < 256) || ((uint)bt > 0xffffff))
                {
                    throw new Exception("Unknown block type: " + ((uint)bt).ToString());
                }
                type = typeof(DataBlock);
            }

            // Relies on every mapped type having a public parameterless constructor.
            d = Activator.CreateInstance(type) as DataBlock;
            d.BlockType = bt;
            // The size goes straight into the field, bypassing the DataSize setter's allocation,
            // because the array is built from the stream below.
            d.dataSize = br.ReadUInt32();
            uint metadataSize = br.ReadUInt32();
            uint wordCount = RoundUp4(d.dataSize);
            Stream baseStream = br.BaseStream;
            int i;
            if (baseStream.CanSeek)
            {
                // On a seekable stream, the declared size is checked against the bytes left before
                // anything is allocated, so a corrupt size fails with EndOfStreamException rather
                // than creating a huge array.
                if ((long)wordCount * 4 > baseStream.Length - baseStream.Position)
                {
                    throw new EndOfStreamException();
                }
                d.dataArr = new uint[wordCount];
                for (i = 0; i < d.dataArr.Length; ++i)
                {
                    d.dataArr[i] = br.ReadUInt32();
                }
            }
            else
            {
                // Without seeking, the size cannot be checked in advance. The list therefore
                // starts at no more than SizeBuff words and grows only as words actually arrive,
                // and a short stream ends with EndOfStreamException from ReadUInt32.
                List<uint> words = new List<uint>((int)Math.Min(wordCount, Constants.SizeBuff));
                uint w;
                for (w = 0; w < wordCount; ++w)
                {
                    words.Add(br.ReadUInt32());
                }
                d.dataArr = words.ToArray();
            }

            if (metadataSize > 0)
            {
                d.InitMetadata();

                // Mirrors MetadataBytes: the entry count, then for each entry the type, the key
                // with its attributes, and the value.
                uint cnt = br.ReadUInt32();
                int j;
                int indices;
                for (j = 0; j < cnt; ++j)
                {
                    MetadataValue md = new MetadataValue();

                    md.ValueType = (MetadataValueType)br.ReadUInt32();

                    ushort keySize = br.ReadUInt16();
                    StringBuilder sb = new StringBuilder();
                    for (indices = 0; indices < keySize; ++indices)
                    {
                        sb.Append(br.ReadChar());
                    }

                    // The key text holds the plain key followed by attributes in the form
                    // AttributedKey writes them, '#name' or '#name=value'.
                    StringParser sp = new StringParser(sb.ToString());
                    string key = sp.PassString('#');
                    while (true)
                    {
                        var attr = sp.PassString(delimeters);

                        // An empty attribute name ends the attribute list.
                        if (attr == "")
                        {
                            break;
                        }


                        string val = "";
                        if (sp.Delimeter == '=')
                        {
                            sp.PassSpace();
                            if (sp.CurrChar() == '\"')
                            {
                                sp.PassQuotedString(ref val);
                            }
                            else
                            {
                                val = sp.PassString('#');
                            }

                        }

                        // Add throws on an attribute name that is already present, just as the
                        // later metaData.Add does for a key that is already present.
                        md.Attributes.Add(attr, val);
                    }

                    ushort valueSize = br.ReadUInt16();
                    if ((md.ValueType & MetadataValueType.Binary) != 0)
                    {
                        md.Value = br.ReadBytes(valueSize);
                    }
                    else
                    {
                        StringBuilder vb = new StringBuilder();
                        for (indices = 0; indices < valueSize; ++indices)
                        {
                            vb.Append(br.ReadChar());
                        }
                        md.Value = vb.ToString();
                    }

                    d.metaData.Add(key, md);
                }

                // get the rest of the padding
                uint pad = metadataSize % 4;
                // The padding is derived from the declared metadataSize, which matches Write,
                // since Write pads from the same byte length.
                if (pad > 0)
                {
                    for (indices = 0; indices < (4 - pad); ++indices)
                    {
                        br.ReadByte();
                    }
                }
            }

            // The subclass parses its payload from the stored words only after the framing and
            // metadata have been consumed.
            BitStreamRead bsr = new BitStreamRead();
            bsr.SetData(d.dataArr);
            
            d.ReadData(bsr);


            return d;
        }

        public virtual void ReadData(BitStreamRead bsr)
        {
        }
        public static bool IsU3D(Stream stream)
        {
            // The stream must be seekable, because its position is restored after peeking at four
            // bytes.
            long sp = stream.Position;
            byte[] leadingBytes = new byte[4];
            stream.Read(leadingBytes, 0, 4);
            stream.Position = sp;
            // The first four bytes, read as a uint in machine byte order, are compared with a
            // fixed signature value.
            return BitConverter.ToUInt32(leadingBytes, 0) == (uint)0x443355;
        }

        public override string ToString()
        {
            return "BlockType: " + blockType.ToString() + ", DataSize: " + dataSize.ToString();
        }

        #endregion
    }
}
