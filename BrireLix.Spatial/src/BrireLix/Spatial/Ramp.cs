/*
 * Flattens a ramp's child geometries into one vertex stream and one series of snap groups. It asks
 * each child in _Objects order and skips children that lack the matching interface. Both views are
 * lazy, so they reflect the collection as it stands when enumerated.
 */
using System;
using System.Collections.Generic;
using System.Xml.Schema;


namespace BrireLix.Spatial
{
    #region Class Ramp

    /// <summary>
    /// Represents a ramp access as a collection of lines and polygons in 3D.
    /// </summary>
    [Serializable]
    [SpatialType(IsMining = true)]
    public partial class Ramp : GeometryCollection, IVertexEnumerable, IVertexEditable, IVertexSnapable
    {
        IEnumerable<SPoint3D> IVertexEnumerable.Vertices
        {
            get
            {
                foreach (Geometry obj in _Objects)
                {
                    // A child without IVertexEnumerable, such as a plain Polygon, adds no vertices
                    // instead of failing.
                    IVertexEnumerable thing = obj as IVertexEnumerable;
                    if (thing != null)
                        foreach (SPoint3D vertex in thing.Vertices)
                            yield return vertex;
                }
                yield break;
            }
        }

        IEnumerable<IEnumerable<SPoint3D>> IVertexSnapable.SnapableVertices
        {
            get
            {
                foreach (Geometry obj in _Objects)
                {
                    // Groups pass through unmerged, so a Polygon child with one hole adds two
                    // groups.
                    IVertexSnapable thing = obj as IVertexSnapable;
                    if (thing != null)
                        foreach (IEnumerable<SPoint3D> snap in thing.SnapableVertices)
                            yield return snap;
                }
                yield break;
            }
        }
    }

    #endregion
}
