using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml.Schema;


namespace BrireLix.Spatial
{
    #region Class PolygonZ

    /// <summary>
    /// Represents a 3D polygon object without coordinate system, unit or datum.  Only use this
    /// class for sketches or doing counting-based geometric analysis where size doesn't matter.
    /// </summary>
    [Serializable]
    public sealed partial class PolygonZ : BoundedGeometry, IVertexEnumerable, IVertexSnapable, IVertexEditable
    {
        /// <summary>
        /// One snap sequence per ring, exterior first, so vertices of different rings are not
        /// joined when snapping.
        /// </summary>
        IEnumerable<IEnumerable<SPoint3D>> IVertexSnapable.SnapableVertices
        {
            get
            {
                yield return _ExteriorRing.LineVertices;
                foreach (LineStringZ ring in _InteriorRings)
                    yield return ring.LineVertices;
                yield break;
            }
        }

        /// <summary>
        /// Exterior ring vertices first, then each interior ring's, as one flat sequence.
        /// </summary>
        IEnumerable<SPoint3D> IVertexEnumerable.Vertices
        {
            get
            {
                foreach (SPoint3D v in _ExteriorRing.LineVertices)
                {
                    yield return v;
                }
                foreach (LineStringZ ring in _InteriorRings)
                {
                    foreach (SPoint3D v in ring.LineVertices)
                    {
                        yield return v;
                    }
                }
                yield break;
            }
        }
    }

    #endregion
}
