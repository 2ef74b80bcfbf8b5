using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml.Schema;


namespace BrireLix.Spatial
{
    #region Class Polygon

    /// <summary>
    /// Represents a plane polygon object without coordinate system, unit or datum.  Only use this
    /// class for sketches or doing counting-based geometric analysis where size doesn't matter.
    /// </summary>
    [Serializable]
    public sealed partial class Polygon : BoundedGeometry, IVertexEnumerable2D, IVertexSnapable, IVertexEditable
    {
        /// <summary>
        /// Each ring becomes its own snap sequence, exterior first, then interior rings in order,
        /// so snapping never links vertices across rings.
        /// </summary>
        IEnumerable<IEnumerable<SPoint3D>> IVertexSnapable.SnapableVertices
        {
            get
            {
                yield return ProjectRing(_ExteriorRing);
                foreach (LineString ring in _InteriorRings)
                    yield return ProjectRing(ring);
                yield break;
            }
        }

        // Projects the vertices of a ring into 3D.
        private static IEnumerable<SPoint3D> ProjectRing(LineString ring)
        {
            // Lifts each 2D ring vertex to 3D through Project3D, keeping the ring's vertex order.
            foreach (SPoint2D v in ring.LineVertices)
            {
                yield return v.Project3D();
            }
            yield break;
        }

        /// <summary>
        /// Flattens all rings into one sequence: exterior vertices first, then each interior ring's
        /// in order, with no break marking where a ring ends.
        /// </summary>
        IEnumerable<SPoint2D> IVertexEnumerable2D.EditableVertices
        {
            get
            {
                foreach (SPoint2D v in _ExteriorRing.LineVertices)
                {
                    yield return v;
                }
                foreach (LineString ring in _InteriorRings)
                {
                    foreach (SPoint2D v in ring.LineVertices)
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
