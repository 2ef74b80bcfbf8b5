/*
 * Holds a modifier chain block and moves it to and from a bit stream: a name, a chain type, an
 * optional bounding sphere and box, and a list of nested data blocks. ReadData and WriteData walk
 * the same field order. That order is name, type, attribute bits, the bounding data those bits
 * select, zero bytes padded by a rule on the name's length, a block count, and then each nested
 * block through DataBlock.Read or Write. The attribute bits alone decide which bounding fields
 * exist, so they must match the data before writing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BrireLix.Spatial.U3D
{
    public class ModifierChain : DataBlock
    {
        /// <summary>
        /// Bits combine: a value of 3 means a bounding sphere and then a bounding box follow the
        /// attributes, in that order.
        /// </summary>
        [Flags]
        public enum ModifierChainAttribute : uint
        {
            HasNone = 0,
            HasBoundingSphere = 1,
            HasBoundingBox = 2,
        }

        public enum ModifierChainType : uint
        {
            Node=0,
            Model=1,
            TextureResource=2,
        }

        /// <summary>
        /// Written as stored, so setting BoundingSphere or BoundingBox without the matching bit
        /// leaves that data out of the stream.
        /// </summary>
        ModifierChainAttribute attributes;
        string name = "";
        ModifierChainType type = ModifierChainType.Model;
        BoundingSphere boundingSphere;
        BoundingBox boundingBox;
        /// <summary>
        /// Nested blocks in stream order; ReadData clears the list before filling it, so a second
        /// read replaces rather than appends.
        /// </summary>
        List<DataBlock> blocks = new List<DataBlock>();

        public ModifierChain()
        {
            this.BlockType = DataBlockType.ModifierChain;
        }

        public string ModifierChainName { get { return name; } set { name = value; } }
        public ModifierChainType ChainType { get { return type; } set { type = value; } }
        public ModifierChainAttribute ChainAttributes { get { return attributes; } set { attributes = value; } }
        public BoundingSphere BoundingSphere { get { return boundingSphere; } set { boundingSphere = value; } }
        public BoundingBox BoundingBox { get { return boundingBox; } set { boundingBox = value; } }
        public List<DataBlock> Blocks { get { return blocks; } }

        public override void ReadData(BitStreamRead bsr)
        {
            bsr.ReadString(out name);
            uint value;
            bsr.ReadU32(out value);
            type = (ModifierChainType)value;
            bsr.ReadU32(out value);
            attributes = (ModifierChainAttribute)value;

            // The sphere is four floats: centre x, y, z, then radius.
            if (((uint)(attributes & ModifierChainAttribute.HasBoundingSphere)) != 0)
            {
                float x, y, z, radius;
                bsr.ReadF32(out x);
                bsr.ReadF32(out y);
                bsr.ReadF32(out z);
                boundingSphere.Center = new SPoint3D(x, y, z);
                bsr.ReadF32(out radius);
                boundingSphere.Radius = radius;
            }
            // The box is six floats: lower corner x, y, z, then upper corner x, y, z.
            if (((uint)(attributes & ModifierChainAttribute.HasBoundingBox)) != 0)
            {
                float lx, ly, lz, ux, uy, uz;
                bsr.ReadF32(out lx);
                bsr.ReadF32(out ly);
                bsr.ReadF32(out lz);
                boundingBox.Lower = new SPoint3D(lx, ly, lz);
                bsr.ReadF32(out ux);
                bsr.ReadF32(out uy);
                bsr.ReadF32(out uz);
                boundingBox.Upper = new SPoint3D(ux, uy, uz);
            }


            //check padding of name to be 4-byte aligned
            int paddingCheck = ((name.Length + 2) % 4);
            // The pad count is 4 minus (name length + 2) mod 4 when that remainder is non-zero. A
            // 5-character name gives 7 mod 4 = 3 and one pad byte, a 2-character name gives 0 and
            // none, and an empty name gives two. The bytes are read and discarded.
            if (paddingCheck > 0)
            {
                paddingCheck = 4 - paddingCheck;
                for (int x = 0; x < paddingCheck; x++)
                {
                    byte dummy;
                    bsr.ReadU8(out dummy);
                }
            }
            uint chainCount;
            bsr.ReadU32(out chainCount);
            // DataBlock.Read takes a BinaryReader, so one is built over the bit stream's
            // underlying stream; the count read just before decides how many blocks are taken.
            using (BinaryReader reader = new BinaryReader(bsr.GetStream()))
            {
                blocks.Clear();
                for (int x = 0; x < chainCount; x++)
                {
                    blocks.Add(DataBlock.Read(reader));
                }
            }
        }

        /// <summary>
        /// Must mirror ReadData field for field, including the padding rule, or a written chain
        /// will not read back.
        /// </summary>
        public override void WriteData(BitStreamWrite bsw)
        {
            bsw.WriteString(name);
            bsw.WriteU32((uint)type);
            bsw.WriteU32((uint)attributes);

            if (((uint)(attributes & ModifierChainAttribute.HasBoundingSphere)) != 0)
            {
                bsw.WriteF32((float)boundingSphere.Center.X);
                bsw.WriteF32((float)boundingSphere.Center.Y);
                bsw.WriteF32((float)boundingSphere.Center.Z);
                bsw.WriteF32((float)boundingSphere.Radius);
            }
            if (((uint)(attributes & ModifierChainAttribute.HasBoundingBox)) != 0)
            {
                bsw.WriteF32((float)boundingBox.Lower.X);
                bsw.WriteF32((float)boundingBox.Lower.Y);
                bsw.WriteF32((float)boundingBox.Lower.Z);
                bsw.WriteF32((float)boundingBox.Upper.X);
                bsw.WriteF32((float)boundingBox.Upper.Y);
                bsw.WriteF32((float)boundingBox.Upper.Z);
            }

            //check padding of name to be 4-byte aligned
            int paddingCheck = ((name.Length + 2) % 4);
            // Same pad rule as ReadData, written as zero bytes.
            if (paddingCheck > 0)
            {
                paddingCheck = 4 - paddingCheck;
                for (int x = 0; x < paddingCheck; x++)
                {
                    bsw.WriteU8(0);
                }
            }

            bsw.WriteU32((uint)blocks.Count);
            using (BinaryWriter writer = new BinaryWriter(bsw.GetStream()))
            {
                foreach (DataBlock b in blocks)
                {
                    b.Write(writer);
                }
            }
        }

        /// <summary>
        /// One summary line with NUL characters stripped from the name, then each nested block's
        /// own text, indented by three spaces, on its own line.
        /// </summary>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(base.ToString());
            sb.Append(", Name: ");
            sb.Append(name.Replace("\0", ""));
            sb.Append(", BlockCount: ");
            sb.Append(blocks.Count.ToString());
            sb.Append("\r\n");
            foreach (DataBlock b in blocks)
            {
                sb.Append("   ");
                sb.Append(b.ToString());
                sb.Append("\r\n");
            }
            return sb.ToString();
        }
    }
}
