/*
 * Yields the indexed geometries listed in the grid cells that g's cell range covers, or nothing
 * when g misses the index bounds. Each geometry is yielded once per call, however many of those
 * cells list it: the shared regionIndexSentinal value is bumped and each entry is stamped as it is
 * yielded. The results are candidates that share cells with g, because no entry is tested against
 * g itself.
 */
using System.Collections.Generic;
using BrireLix.Algorithms;

namespace BrireLix.Spatial
{
    public partial class GeoIndexer
    {
        IEnumerable<Geometry> IntersectingGeometry(Geometry g)
        {
            // This exit happens before the counter is bumped, so an early return leaves every
            // stamp as it was.
            if (!g.Intersects(bounds))
                yield break;

            regionIndexSentinal++;
            int minX, minY, minZ, maxX, maxY, maxZ;
            Coords(g, out minX, out minY, out minZ, out maxX, out maxY, out maxZ);
            for (int ix = minX; ix <= maxX; ix++)
            {
                for (int iy = minY; iy <= maxY; iy++)
                {
                    for (int iz = minZ; iz <= maxZ; iz++)
                    {
                        var kv = regionIndex[ix, iy, iz];
                        if (kv == null)
                            continue;
                        for (int i = 0; i < kv.Count; i++)
                        {
                            var kvi = kv[i];
                            // A matching stamp means the geometry was already yielded from another
                            // cell during this call.
                            if (kvi.Sentinal == regionIndexSentinal)
                                continue;
                            kvi.Sentinal = regionIndexSentinal;
                            yield return kvi.Geometry;
                        }
                    }
                }
            }
        }
    }
}
