/*
 * Enumerates the parts of a facet and a path: a facet yields its three edges in fixed order, and a
 * path walks its linked segments along Next from Start to End.
 */
namespace BrireLix.Spatial.SqlServer
{
    using System.IO;
    using System.Collections.Generic;

    public sealed partial class FacetIndexer
    {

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
                var i = this.Start;

                var e = this.End;
                // Without an End, the walk stops at Start.Prev, so a circular list is visited
                // once.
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
