/*
 * Exposes a 2D line string's vertices as 3D points, both as a single sequence for sequence-based
 * callers and as a vertex list that is projected lazily.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    public sealed partial class LineString : BoundedGeometry, IVertexEnumerable2D, IVertexEditable, IVertexSnapable
    {
        public IEnumerable<IEnumerable<SPoint3D>> SelectSequences()
        {
            yield return this.Vertices3D();
        }
        public IEnumerable<SPoint3D> Vertices
        {
            get
            {
                foreach (SPoint2D pt in this.LineVertices)
                {
                    yield return pt.Project3D();
                }
            }
        }
    }
}
