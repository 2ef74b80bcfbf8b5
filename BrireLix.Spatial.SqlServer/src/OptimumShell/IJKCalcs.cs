/*
 * Converts between (ix, iy, iz) cell indices and one flat index in which iz varies fastest, then
 * iy, then ix.
 */
namespace BrireLix.Spatial.SqlServer.OptimumShell
{
    public static class IJKCalcs
    {
        public static int ComputeIndex(int ix, int iy, int iz, int nx, int ny, int nz)
        {
            return ix * (ny * nz) + (iy * nz) + iz;
        }
        /// <summary>
        /// Inverse of ComputeIndex; with ny 4 and nz 5, 56 splits into (2, 3, 1).
        /// </summary>
        public static void SplitIndex(int index, int nx, int ny, int nz, out int ix, out int iy, out int iz)
        {
            

            iz = index % nz;
            index = index / nz;
            iy = index % ny;
            ix = index/ny;
        }
        
    }
}
