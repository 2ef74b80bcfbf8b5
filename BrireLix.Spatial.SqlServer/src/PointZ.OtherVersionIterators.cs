/*
 * Exposes the single 3D point as a vertex, both as one nested sequence of one vertex and as a flat
 * one-vertex sequence, without any projection.
 */
using System;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    ///     Represents a simple point geometry
    /// </summary>
    public sealed partial class PointZ : Geometry, ILocatable, IVertexEnumerable, IVertexSnapable, IVertexEditable
    {
        public override IEnumerable<IEnumerable<SPoint3D>> GetVertices3D()
        {
            yield return EnumerateVertices();
        }

        private IEnumerable<SPoint3D> EnumerateVertices()
        {
            yield return _Point3D;
        }

        public override IEnumerable<SPoint3D> LineVertices()
        {
            yield return _Point3D;
        }
    }
}
