using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml.Serialization;

using System.Diagnostics.CodeAnalysis;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// A polygon object in three dimensions
/// </summary>
[Serializable]
public sealed partial class PolygonZ : BoundedGeometry, IVertexEnumerable, IVertexSnapable, IVertexEditable
{
    /// <summary>
    /// Flat sequence: exterior ring vertices, then every interior ring's, with no separator between
    /// rings.
    /// </summary>
    public IEnumerable<SPoint3D> Vertices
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

    /// <summary>
    /// One inner sequence per ring, exterior first, holding the ring's own vertices unchanged.
    /// </summary>
    public IEnumerable<IEnumerable<SPoint3D>> VEVertices
    {
        get
        {
            yield return _ExteriorRing.LineVertices;
            foreach (var ring in _InteriorRings)
                yield return ring.LineVertices;
        }
    }
}
