/*
 * Exposes a polygon's vertices lazily in two shapes. Vertices flattens the exterior ring and then
 * each interior ring, in stored order, into one 2D sequence. VEVertices keeps the rings apart and
 * yields one 3D sequence per ring, exterior first.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml.Serialization;

using System.Diagnostics.CodeAnalysis;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// A polygon object
/// </summary>
public sealed partial class Polygon : BoundedGeometry, IVertexEnumerable2D, IVertexSnapable, IVertexEditable
{
    /// <summary>
    /// Ring boundaries are lost in this sequence; callers that need per-ring grouping use
    /// VEVertices.
    /// </summary>
    public IEnumerable<SPoint2D> Vertices
    {
        get
        {
            foreach (var vertex in _ExteriorRing.LineVertices)
                yield return vertex;
            foreach (var ring in _InteriorRings)
                foreach (var vertex in ring.LineVertices)
                    yield return vertex;
        }
    }

    public IEnumerable<IEnumerable<SPoint3D>> VEVertices
    {
        get
        {
            yield return LineVertices3D(_ExteriorRing);
            foreach (var ring in _InteriorRings)
                yield return LineVertices3D(ring);
        }
    }

}
