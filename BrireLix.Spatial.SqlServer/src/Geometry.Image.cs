/*
 * Image2D lazily re-yields its exterior ring's 2D vertices, while Image3D declares no members
 * here.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    public sealed partial class Image2D : BoundedGeometry, IVertexEnumerable2D, IVertexEditable, IDisposable
    {

        /// <summary>
        /// ExteriorRing() is called anew when each enumeration starts, not when the property is
        /// read.
        /// </summary>
        public IEnumerable<SPoint2D> Vertices2D
        {
            get
            {
                // Image vertices are those of its exterior ring.
                foreach(SPoint2D p in this.ExteriorRing().Vertices2D)
                {
                    yield return p;
                }
            }
        }
    }
    
    public sealed partial class Image3D : BoundedGeometry, IVertexEnumerable, IVertexEditable, IDisposable
    {
    }
}
