/*
 * Exposes groups of 3D vertices for snapping, with one inner sequence per group.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer {
public interface IVertexSnapable {
    IEnumerable<IEnumerable<SPoint3D>> SnapableVertices { get; }
}
}
