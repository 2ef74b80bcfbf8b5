namespace BrireLix.Spatial.SqlServer
{
    using System.IO;
    using System.Collections.Generic;

    public sealed partial class FacetIndexer
    {
        IEnumerable<object> FacetsInBox(BoundingBox box)
        {
            // A fresh stamp per query marks facets already returned, so a facet spanning several
            // cells is yielded once, and no per-query set is needed.
            serialBase++;
            var visitation = serialBase;

            int minX, minY, minZ, maxX, maxY, maxZ;
            CellRangeOf(box, out minX, out minY, out minZ, out maxX, out maxY, out maxZ);

            for (var x = minX; x <= maxX; x++)
            {

                for (var y = minY; y <= maxY; y++)
                {
                    for (var z = minZ; z <= maxZ; z++)
                    {
                        var toVisit = facetGrid[x, y, z];
                        if (toVisit == null)
                            continue;

                        var k = toVisit.Count;

                        for (var i = 0; i < k; i++)
                        {
                            // Already yielded by this query through another cell.
                            if (toVisit[i].Sentinal == visitation)
                                continue;

                            // Stamp before yielding; the caller may stop enumerating, and the
                            // stamp must still mark the facet.
                            toVisit[i].Sentinal = visitation;
                            yield return toVisit[i];
                        }
                    }
                }
            }
        }

        public sealed partial class Facet
        {
            IEnumerable<Edge> EnumerateFacets()
            {
                yield return Edge1;
                yield return Edge2;
                yield return Edge3;
            }
        }

        /// <summary>
        /// A path made of segments.
        /// </summary>
        public sealed partial class Path
        {
            IEnumerable<IntersectionSegment> EnumerateSegments()
            {
                // Walks Next links from Start through End inclusive; with no End the path is taken
                // as a ring and ends at Start.Prev. Start is always yielded, even when it equals
                // the end.
                var i = this.Start;

                var e = this.End;
                if (e == null)
                    e = this.Start.Prev;

                while (true)
                {

                    yield return i;

                    if (i == e)
                        break;
                    i = i.Next;
                }

            }

        }
    }
}
