/*
 * Groups three unsigned quality factors, for positions, normals and texture coordinates, that
 * travel through a bit stream as three 32-bit values.
 */
namespace BrireLix.Spatial.U3D
{
    public struct QualityFactors
    {
        private uint posQualityFactor;
        public uint PositionQualityFactor { get { return posQualityFactor; } set { posQualityFactor = value; } }
        private uint normalQualityFactor;
        public uint NormalQualityFactor { get { return normalQualityFactor; } set { normalQualityFactor = value; } }
        private uint textureQualityFactor;
        public uint TextCoordQualityFactor { get { return textureQualityFactor; } set { textureQualityFactor = value; } }
        /// <summary>
        /// Read and Write use the same order: position, then normal, then texture coordinate.
        /// Changing one without the other breaks round trips.
        /// </summary>
        public void Read(BitStreamRead bsr)
        {
            bsr.ReadU32(out posQualityFactor);
            bsr.ReadU32(out normalQualityFactor);
            bsr.ReadU32(out textureQualityFactor);
        }
        public void Write(BitStreamWrite bsw)
        {
            bsw.WriteU32(posQualityFactor);
            bsw.WriteU32(normalQualityFactor);
            bsw.WriteU32(textureQualityFactor);
        }

    }
}
