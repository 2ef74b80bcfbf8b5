/*
 * Exposes an object's vertices as a sequence of 3D points.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial
{
    public interface IVertexEnumerable
    {
        IEnumerable<SPoint3D> Vertices { get; }
    }
}
