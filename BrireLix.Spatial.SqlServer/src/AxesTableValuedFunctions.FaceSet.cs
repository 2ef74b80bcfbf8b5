/*
 * Enumerates a lazy grid of PointZ values from a FaceSet, converting each integer (i, j, k) index
 * through UnMapXYZ.
 */
using System.Collections.Generic;
using Microsoft.SqlServer.Server;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Table valued functions for axes.
    /// </summary>
    public static class AxesTableValuedFunctions
    {
        private static IEnumerable<object> GetAxesPoints(FaceSet axis, int minI, int maxI, int minJ, int maxJ, int minK, int maxK)
        {

            // Bounds are inclusive and k varies fastest; a min above its max yields nothing.
            for (int i = minI; i <= maxI; i++)
            {
                for (int j = minJ; j <= maxJ; j++)
                {
                    for (int k = minK; k <= maxK; k++)
                    {
                        yield return new PointZ(axis.UnMapXYZ(i, j, k));
                    }
                }
            }
        }


    }
}
