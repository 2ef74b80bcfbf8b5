using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    [Serializable]
    public sealed partial class LineStringZ : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable
    {
        public IEnumerable<IEnumerable<SPoint3D>> SelectSequences()
        {
            // A 3D line string forms one vertex sequence.
            yield return this.EnumerateVertices();
        }
        public IEnumerable<SPoint3D> Vertices
        {
            get
            {
                // Vertices are returned as stored, in line order.
                foreach (SPoint3D pt in this.LineVertices)
                {
                    yield return pt;
                }
            }
        }
    }
}
