/*
 * Implements the 2D vertex enumeration for Image2D by lazily yielding its exterior ring's
 * vertices.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial
{
    [Serializable]
    public sealed partial class Image2D : BoundedGeometry, IVertexEnumerable2D, IVertexEditable, IDisposable
    {
        IEnumerable<SPoint2D> IVertexEnumerable2D.Vertices2D
        {
            get
            {
                // Deferred: ExteriorRing() runs only once enumeration starts, and again for each
                // new enumeration.
                foreach (var sPoint in ExteriorRing().Vertices2D) yield return sPoint;
            }
        }
    }
}
