/*
 * Exposes the single 2D point as a vertex in three shapes: one nested sequence, a flat 3D
 * sequence, and a flat 2D sequence.
 */
#region

using System;
using System.Collections.Generic;

#endregion

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    ///     Represents a simple point geometry
    /// </summary>
    public sealed partial class Point : Geometry, IVertexEnumerable2D, IVertexSnapable, IVertexEditable
    {
        public override IEnumerable<IEnumerable<SPoint3D>> GetVertices3D()
        {
            yield return CreateVertexEnumerator();
        }

        /// <summary>
        /// Projects the point to 3D lazily, only when the inner sequence is enumerated.
        /// </summary>
        private IEnumerable<SPoint3D> CreateVertexEnumerator()
        {
            yield return _Point.Project3D();
        }

        public override IEnumerable<SPoint3D> LineVertices()
        {
            yield return _Point.Project3D();
        }

        public IEnumerable<SPoint2D> GetVertices2D()
        {
            yield return _Point;
        }
    }
}
