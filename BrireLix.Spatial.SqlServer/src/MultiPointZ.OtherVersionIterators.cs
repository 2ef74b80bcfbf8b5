using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Represents a collection of SQL Points in 3D that have no particular topological order
    /// </summary>
    public sealed partial class MultiPointZ : GeometryCollection, IVertexEnumerable, IVertexSnapable
    {
        /// <summary>
        /// Each point is returned as its own one-vertex sequence, one group per point.
        /// </summary>
        public override IEnumerable<IEnumerable<SPoint3D>> GetVertices3D()
        {
            foreach (PointZ pnt in _Objects)
            {
                IEnumerable<SPoint3D> EnumeratePoint()
                {
                    yield return pnt.UnderlyingPoint;
                }

                yield return EnumeratePoint();
            }
        }
        
        /// <summary>
        /// This is a flat sequence of the 3D points, in stored order.
        /// </summary>
        public override IEnumerable<SPoint3D> LineVertices()
        {
            foreach (PointZ pnt in _Objects)
                yield return pnt._Point3D;
        }
    }
}
