/*
 * Exposes vertices as a sequence of groups of 3D points for snapping.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial
{
    public interface IVertexSnapable
    {
        IEnumerable<IEnumerable<SPoint3D>> SnapableVertices { get; }
    }
}
