/*
 * Presents the line string's vertices as the single sequence returned to callers that walk
 * geometry sequences.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    public sealed partial class LineStringZ : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable
    {
        public IEnumerable<IEnumerable<SPoint3D>> SelectSequences()
        {
            yield return this.EnumerateVertices();
        }
    }
}
