/*
 * Expands inclusive row, column and level index ranges into a lazy sequence of 3D points, mapping
 * each index triple back to space through the given axes.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial
{
	public static class AxesTableValuedFunctions
	{
        /// <summary>
        /// The last bounds come in reverse order (level, column, row) after the axes, and if any
        /// first index exceeds its last, nothing is yielded.
        /// </summary>
        private static IEnumerable<object> FillRowPointsZ(int firstRow, int firstCol, int firstLev, Axes axes, int lastLev, int lastCol, int lastRow)
        {
            for (int row = firstRow; row <= lastRow; ++row)
            {
                for (int col = firstCol; col <= lastCol; ++col)
                {
                    // Level varies fastest and row slowest, so rows 0 to 1, column 0 and levels 0
                    // to 1 give (0,0,0), (0,0,1), (1,0,0), (1,0,1).
                    for (int lev = firstLev; lev <= lastLev; ++lev)
                    {
                        yield return new PointZ(axes.UnMapXYZ(row, col, lev));
                    }
                }
            }
        }
	}
}
