/*
 * Lazy enumerators for the facet indexer: a facet's three edges in order, a path's segments
 * followed through their Next links, and a scan of the region grid cells around a point. The
 * region scan shares the regionIndexSentinal counter with the entries it visits. Each pass stamps
 * the entries it yields, so an entry listed in several cells comes out only once per pass.
 */
using System.Collections;
using System.Collections.Generic;
using BrireLix.Algorithms;

namespace BrireLix.Spatial
{
    public sealed partial class FacetIndexer
    {
        public sealed partial class Facet
        {
            public IEnumerable<Edge> Edges
            {
                get
                {
                    yield return Edge1;
                    yield return Edge2;
                    yield return Edge3;
                }
            }
        }

        public sealed partial class Path
        {
            public IEnumerable<IntersectionSegment> Segments
            {
                get
                {
                    var current = Start;
                    var last = End;
                    // A null End makes the walk go all the way round: it stops at Start.Prev, so
                    // each segment of the ring is yielded once. If Next never reaches last, the
                    // loop does not end.
                    if (last == null)
                        last = Start.Prev;
                    for (; ; )
                    {
                        yield return current;
                        if (current == last)
                            yield break;
                        current = current.Next;
                    }
                }
            }
        }

        private IEnumerable<object> KeyVals(System.Numerics.Vector3 point)
        {
            // Because this is an iterator, the counter is bumped when enumeration begins, not when
            // KeyVals is called. Every stamp from earlier passes then differs from the new value.
            regionIndexSentinal++;
            int minX, minY, minZ, maxX, maxY, maxZ;
            Coords(point, out minX, out minY, out minZ, out maxX, out maxY, out maxZ);
            for (int ix = minX; ix <= maxX; ix++)
            {
                for (int iy = minY; iy <= maxY; iy++)
                {
                    for (int iz = minZ; iz <= maxZ; iz++)
                    {
                        var kv = regionIndex[ix, iy, iz];
                        if (kv == null)
                            continue;
                        var count = kv.Count;
                        for (int i = 0; i < count; i++)
                        {
                            var kvi = kv[i];
                            // An entry already stamped with this pass's value was yielded from an
                            // earlier cell in the same scan.
                            if (kvi.Sentinal == regionIndexSentinal)
                                continue;
                            kvi.Sentinal = regionIndexSentinal;
                            yield return kvi;
                        }
                    }
                }
            }
        }
    }
}
