/*
 * Yields a 3D polygon's vertices grouped by ring, one inner sequence per ring, with the exterior
 * ring's LineVertices first and then each interior ring in stored order, evaluated lazily.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml.Serialization;

using System.Diagnostics.CodeAnalysis;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// A polygon object in three dimensions
/// </summary>
public sealed partial class PolygonZ : BoundedGeometry, IVertexEnumerable, IVertexSnapable, IVertexEditable
{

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
