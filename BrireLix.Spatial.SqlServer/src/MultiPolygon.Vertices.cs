/*
 * Exposes every ring of every polygon as vertices, visiting each polygon's exterior ring first and
 * then its interior rings. GetVertices3D yields one lazily projected sequence per ring, while
 * GetVertices2D flattens the same rings, in the same order, into one stream of 2D points.
 */
using System;
using System.Collections.Generic;
using BrireLix.Algorithms;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    ///     Contains a collection of SQLPolygons
    /// </summary>
    public sealed partial class MultiPolygon : GeometryCollection, IVertexEnumerable2D, IVertexSnapable, IVertexEditable
    {
        public IEnumerable<IEnumerable<SPoint3D>> GetVertices3D()
        {
            foreach (Polygon p in _Objects)
            {
                yield return EnumerateVertices3D(p._ExteriorRing);
                foreach (LineString li in p._InteriorRings)
                    yield return EnumerateVertices3D(li);
            }
        }

        /// <summary>
        /// Lifts each 2D ring vertex to 3D with Project3D as the caller enumerates.
        /// </summary>
        internal static IEnumerable<SPoint3D> EnumerateVertices3D(LineString line)
        {
            foreach (SPoint2D pnt in line.LineVertices)
                yield return pnt.Project3D();
        }

        public IEnumerable<SPoint2D> GetVertices2D()
        {
            foreach (Polygon p in _Objects)
            {
                foreach (var pnt in p._ExteriorRing.LineVertices)
                    yield return pnt;

                foreach (LineString li in p._InteriorRings)
                {
                    foreach (var pnt in li.LineVertices)
                        yield return pnt;
                }
            }
        }
    }
}
