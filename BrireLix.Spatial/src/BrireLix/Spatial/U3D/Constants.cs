/*
 * Shared limits for the bit-stream code: contexts below StaticFull are adaptive tables in
 * ContextManager, contexts at or above it are static ranges, and SizeBuff caps the initial word
 * buffer that DataBlock.Read allocates for non-seekable streams.
 */
namespace BrireLix.Spatial.U3D
{
    public class Constants
    {
        #region Const members

        public const uint Context8 = 0;
        public const uint StaticFull = 1024;
        public const uint MaxRange = 1024 + 16383;
        public const uint SizeBuff = StaticFull;
        public const uint DataSizeInitial = 16;
        public const uint HalfMask = 0x8000;
        public const uint NotHalfMask = 0x7fff;
        public const uint QuarterMask = 0x4000;
        public const uint NotThreeQuarterMask = 0x3fff;

        #endregion

        #region Fields

        public static readonly uint[] Swap8 = { 0x0, 0x8, 0x4, 0xc, 0x2, 0xa, 0x6, 0xe, 0x1, 0x9, 0x5, 0xd, 0x3, 0xb, 0x7, 0xf };

        #endregion

    }

}
