/*
 * Yields each indexed geometry from the grid cells that a bounding box overlaps, once per
 * enumeration, even when the geometry sits in several cells.
 */
namespace BrireLix.Spatial.SqlServer
{
    using BrireLix.Spatial.SqlServer.FastXml;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;

    using System.Diagnostics.Tracing;


    public partial class GeoIndexer
    {

        IEnumerable<Geometry> IntersectionGeometries(BoundingBox other)
        {
            // A box outside the occupied region ends at once, without touching the stamp.
            if (!other.Intersects(occupiedBounds))
                yield break;

            // Each enumeration gets a new stamp, so an entry already carrying it was yielded
            // earlier in this pass.
            changeStamp++;
            var sentinal = changeStamp;

            int x, y, z, mz, my, mx;

            // The loops treat these bounds from Coords as inclusive cell indices.
            Coords(other, out x, out z, out y, out mx, out mz, out my);

            for (var k = x; k <= mx; k++)
            {
                for (var j = z; j <= mz; j++)
                {
                    for (var i = y; i <= my; i++)
                    {

                        // A null cell has no entries.
                        var arr = (cells[k, j, i]);
                        if (arr == null)
                            continue;

                        {

                                for (var pt = 0; pt < arr.Count; pt++ )
                                {
                                if (arr[pt].Sentinal == sentinal)
                                    continue;

                                arr[pt].Sentinal = sentinal;
                                var obj = arr[pt].Geometry;
                                yield return obj;
                            }

                        }
                    }
                }
            }
            yield break;

        }


    }
}
