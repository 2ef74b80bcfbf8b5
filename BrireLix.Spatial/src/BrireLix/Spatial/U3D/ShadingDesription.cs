/*
 * Describes one shading entry: colour attribute bits, the dimension of each texture coordinate
 * layer, and an original shading identifier. All of it is serialised as 32-bit values, with the
 * layer list preceded by its count.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.U3D
{
    public class ShadingDesription
    {
        /// <summary>
        /// DiffuseColours and SpecularColours are separate bits; 3 is both together.
        /// </summary>
        [Flags]
        public enum ShadingAttributes : uint
        {
            NoColours=0,
            DiffuseColours=1,
            SpecularColours=2,
            DiffuseSpecularColours=3
        }
        ShadingAttributes attributes;
        List<uint> textureCoordDimensions = new System.Collections.Generic.List<uint>();
        uint originalShadingID;
        public ShadingDesription()
        {
        }
        public ShadingAttributes Attributes { get { return attributes; } set { attributes = value; } }
        public List<uint> TextureCoordDimensions { get { return textureCoordDimensions; } }
        public uint OriginalShadingID { get { return originalShadingID; } set { originalShadingID = value; } }
        /// <summary>
        /// The first value read is the attribute bits, reusing the count variable. The second is
        /// the number of texture layers, each followed by one dimension value. The list is cleared
        /// first, so a reread replaces it.
        /// </summary>
        public void Read(BitStreamRead bsr)
        {
            uint count;
            bsr.ReadU32(out count);
            attributes = (ShadingAttributes)count;
            bsr.ReadU32(out count);
            textureCoordDimensions.Clear();
            for (int x = 0; x < count; x++)
            {
                uint cc;
                bsr.ReadU32(out cc);
                textureCoordDimensions.Add(cc);
            }
            bsr.ReadU32(out originalShadingID);
        }
        public void Write(BitStreamWrite bsw)
        {
            bsw.WriteU32((uint)attributes);
            bsw.WriteU32((uint)textureCoordDimensions.Count);
            foreach (uint u in textureCoordDimensions)
            {
                bsw.WriteU32(u);
            }
            bsw.WriteU32(originalShadingID);
        }

    }

}
