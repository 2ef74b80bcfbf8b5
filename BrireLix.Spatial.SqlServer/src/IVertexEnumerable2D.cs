/*
 * Exposes an object's vertices as a sequence of 2D points; Arc implements this by sampling along
 * the arc.
 */
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer {
public interface IVertexEnumerable2D {
    IEnumerable<SPoint2D> Vertices2D { get; }
}
}
