/*
 * Exposes the image's vertices as a lazy sequence of the 2D vertices of its exterior ring.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Numerics;
using Newtonsoft.Json.Linq;

namespace BrireLix.Spatial
{
    [Serializable]
    public sealed partial class Image2D : BoundedGeometry, IVertexEnumerable2D, IVertexEditable, IDisposable
    {
        public IEnumerable<SPoint2D> Vertices
        {
            get
            {
                // ExteriorRing() runs only when enumeration begins, and again on each new
                // enumeration, because this getter is an iterator.
                foreach (SPoint2D p in ExteriorRing().Vertices2D)
                    yield return p;
            }
        }
    }
}
