/*
 * Exposes every ring of every 3D polygon as vertices, exterior ring first and then interior rings
 * for each polygon.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    ///     Contains a collection of SQLPolygons
    /// </summary>
    public partial class MultiPolygonZ : GeometryCollection, IVertexEnumerable, IVertexSnapable, IVertexEditable
    {
        public IEnumerable<IEnumerable<SPoint3D>> GetVertices3D()
        {
            foreach (PolygonZ p in _Objects)
            {
                // Ring vertex sequences are returned as they are, with no projection since they
                // are already 3D.
                yield return p._ExteriorRing.LineVertices;
                foreach (LineStringZ li in p._InteriorRings)
                    yield return li.LineVertices;
            }
        }

        /// <summary>
        /// Flattens the rings into one stream in the same order as GetVertices3D, so ring
        /// boundaries are lost.
        /// </summary>
        public IEnumerable<SPoint3D> LineVertices()
        {
            foreach (PolygonZ p in _Objects)
            {
                foreach (var pnt in p._ExteriorRing.LineVertices)
                    yield return pnt;

                foreach (LineStringZ li in p._InteriorRings)
                {
                    foreach (var pnt in li.LineVertices)
                        yield return pnt;
                }
            }
        }
    }
}
