/*
 * Flattens the vertices of the ramp's child geometries, walking the children in stored order.
 * VertexEnumerator yields the Vertices of each child that implements IVertexEnumerable.
 * SnapableVertices does the same for IVertexSnapable children.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Xml.Serialization;

using System.Diagnostics.CodeAnalysis;

namespace BrireLix.Spatial.SqlServer;

/// <summary>
/// Ramp geometry
/// </summary>
[SpatialType(IsMining = true)]
[Serializable]
public class Ramp : GeometryCollection, IVertexEnumerable, IVertexEditable, IVertexSnapable
{
    public override IEnumerable<SPoint3D> VertexEnumerator
    {
        get
        {
            // Children that do not implement the interface contribute nothing and raise no error.
            foreach (var child in _Objects)
                if (child is IVertexEnumerable enVertices)
                    foreach (var vertex in enVertices.Vertices)
                        yield return vertex;
        }
    }

    public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
    {
        get
        {
            // Each child's groups pass through as separate groups and are not merged.
            foreach (var child in _Objects)
                if (child is IVertexSnapable enVertices)
                    foreach (var vertex in enVertices.SnapableVertices)
                        yield return vertex;
        }
    }
}
