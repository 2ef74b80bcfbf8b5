/*
 * Collects vertices from member geometries and orders ring vertices to match a reference
 * orientation. Vertices asks each member's BaseObject() for 3D vertices, falls back to 2D vertices
 * lifted to 3D, and otherwise skips the member. The two static selectors drop near-duplicate
 * points from a ring and return its vertices forward or reversed. The order depends on the ring's
 * area orientation measured against the product of Axis and ReferenceOrigin, and on the Explode
 * flag. SnapableVertices concatenates the snap groups of the members that support snapping.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;

namespace BrireLix.Spatial
{
    [Serializable]
    public partial class GeometryCollection : BoundedGeometry, System.Collections.Generic.IEnumerable<Geometry>, System.Collections.IEnumerable, IVertexEnumerable, IVertexSnapable, IVertexEditable
    {
        public IEnumerable<SPoint3D> Vertices
        {
            get
            {
                foreach (Geometry o in _Objects)
                {
                    IVertexEnumerable voe = o.BaseObject() as IVertexEnumerable;
                    // The 3D interface is checked first, so a member offering both interfaces
                    // contributes only its 3D vertices.
                    if (voe != null)
                    {
                        foreach (SPoint3D v in voe.Vertices)
                            yield return v;
                    }
                    else
                    {
                        IVertexEnumerable2D v2oe = o.BaseObject() as IVertexEnumerable2D;
                        if (v2oe != null)
                        {
                            foreach (SPoint2D v in v2oe.Vertices2D)
                                yield return v.Project3D();
                        }
                    }
                }
            }
        }

        public static IEnumerable<SPoint3D> SelectVertices(SPoint3D Axis, SPoint3D ReferenceOrigin, LineString Ring, bool Explode)
        {
            // The sign of the ring's signed area, scaled onto the Z axis, is compared against the
            // product of Axis and ReferenceOrigin. A negative dot product means the ring winds
            // against that direction.
            bool ReverseWinding = (Axis * ReferenceOrigin).Dot(SPoint3D.ZAxis * Ring.SignedArea()) < 0;

            // Points closer than 0.0001 are filtered out before ordering, so near-duplicate
            // vertices do not appear in the output.
            List<SPoint2D> Pts = (Ring.FilterDistance(0.0001d) as LineString).LineVertices;

            //Orient ring orientation based on best fit plane normal
            int n = Pts.Count;
            // Vertices come out reversed when exactly one of ReverseWinding and Explode is true.
            // If both are true, they cancel and the original order is kept.
            if (ReverseWinding ^ Explode)
                for (int i = n - 1; i >= 0; i--)
                {
                    yield return Pts[i].Project3D();
                }
            else
                foreach (SPoint2D p in Pts)
                {
                    yield return p.Project3D();
                }
        }

        public static IEnumerable<SPoint3D> SelectVerticesZ(SPoint3D Axis, SPoint3D ReferenceOrigin, LineStringZ Ring, bool Explode)
        {
            // Same test as SelectVertices, but the 3D ring supplies its area vector directly, and
            // its points are returned unchanged with no projection.
            bool ReverseWinding = (Axis * ReferenceOrigin).Dot(Ring.AreaVector()) < 0;

            List<SPoint3D> Pts = (Ring.FilterDistance(0.0001d) as LineStringZ).LineVertices;

            //Orient ring orientation based on best fit plane normal
            int n = Pts.Count;
            if (ReverseWinding ^ Explode)
                for (int i = n - 1; i >= 0; i--)
                {
                    yield return Pts[i];
                }
            else
                foreach (SPoint3D p in Pts)
                {
                    yield return p;
                }
        }

        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
        {
            get
            {
                foreach (Geometry o in _Objects)
                {
                    // Snap support is tested on the member itself, not on its BaseObject() as
                    // Vertices does. Each member's groups are passed through one by one without
                    // being merged.
                    IVertexSnapable voe = o as IVertexSnapable;
                    if (voe != null)
                    {
                        foreach (IEnumerable<SPoint3D> v in voe.SnapableVertices)
                            yield return v;
                    }
                }
            }
        }
    }
}
