using System;
using System.Collections.Generic;
using System.Linq;
using SpatialRef = BrireLix.Spatial.SpatialRef;
using System.Data.SqlTypes;
using Microsoft.SqlServer.Server;
using BrireLix.Algorithms;
using System.Diagnostics.Contracts;
using System.Xml.Serialization;
using System.Xml.Schema;
using ProjNet.CoordinateSystems;
using Ionic.Zlib;


namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A collection of geometries.
    /// </summary>
    public partial class GeometryCollection : BoundedGeometry, IEnumerable<Geometry>, IVertexEnumerable, IVertexSnapable, IVertexEditable
    {
        /// <summary>
        /// Gets a list of vertices querying through all geometries.
        /// </summary>
        public override IEnumerable<SPoint3D> Vertices
        {
            get
            {
                foreach (Geometry obj in _Objects)
                {
                    // 3D vertices take priority; an object that enumerates both 3D and 2D vertices
                    // is listed once, through its 3D vertices.
                    IVertexEnumerable v3 = obj.BaseObject() as IVertexEnumerable;
                    if (v3 != null)
                    {
                        foreach (SPoint3D v in v3.Vertices)
                            yield return v;
                        continue;
                    }
                    // Objects with neither vertex interface add nothing to the sequence.
                    IVertexEnumerable2D v2 = obj.BaseObject() as IVertexEnumerable2D;
                    if (v2 != null)
                        foreach (SPoint2D v in v2.Vertices2D)
                            yield return v.Project3D();
                }
            }
        }
        /// <summary>
        /// Returns the filtered vertices of a 3D ring, reversed when the reverse flag
        /// differs from whether the scaled offset points against the ring's area vector.
        /// </summary>
        internal static IEnumerable<SPoint3D> RingVerticesZ(SPoint3D offsetVector, double scaleFactor, LineStringZ ring, bool reverse)
        {
            // A negative dot product means the offset, after scaling, points against the ring's
            // area vector; a negative scale factor flips this result.
            bool facesAway = (offsetVector * scaleFactor).Dot(ring.AreaVector()) < 0;
            // Filtering runs before the order is chosen, so the reversal applies to the thinned
            // vertex list.
            LineStringZ geo = ring.FilterDistance(TriangulationRes) as LineStringZ;
            List<SPoint3D> vertices = geo.LineVertices;
            int count = vertices.Count;
            // The order is reversed when exactly one of reverse and facesAway is true; when both
            // are true they cancel and the ring keeps its order.
            if (reverse != facesAway)
                for (int i = count - 1; i >= 0; i--)
                    yield return vertices[i];
            else
                foreach (SPoint3D v in vertices)
                    yield return v;
        }
        /// <summary>
        /// Returns the filtered vertices of a 2D ring projected to 3D, reversed when the
        /// reverse flag differs from whether the scaled offset points against the ring's
        /// signed area along the z-axis.
        /// </summary>
        internal static IEnumerable<SPoint3D> RingVertices(SPoint3D offsetVector, double scaleFactor, LineString ring, bool reverse)
        {
            // The 2D ring's normal is taken as the z-axis scaled by its signed area, so winding
            // direction decides the sign; a zero area never counts as facing away.
            bool facesAway = (offsetVector * scaleFactor).Dot(SPoint3D.ZAxis * ring.SignedArea()) < 0;
            LineString geo = ring.FilterDistance(TriangulationRes) as LineString;
            List<SPoint2D> vertices = geo.LineVertices;
            int count = vertices.Count;
            if (reverse != facesAway)
            {
                // Reversing flips the winding of the projected ring, so the output winding agrees
                // with the offset direction and flag.
                for (int i = count - 1; i >= 0; i--)
                    yield return vertices[i].Project3D();
            }
            else
            {
                foreach (var v in vertices)
                    yield return v.Project3D();
            }
        }
        /// <summary>
        /// Returns snapable points for creating ties to a geometry collection
        /// </summary>
        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
        {
            get
            {
                foreach (Geometry obj in _Objects)
                {
                    // The cast is made on the object itself, not on BaseObject() as in Vertices,
                    // so an object that only wraps a snapable geometry adds no snap points.
                    IVertexSnapable snapable = obj as IVertexSnapable;
                    if (snapable != null)
                    {
                        // Segments pass through unchanged, so each child keeps its own grouping
                        // instead of being merged into one run.
                        foreach (IEnumerable<SPoint3D> seg in snapable.SnapableVertices)
                            yield return seg;
                    }
                }
            }
        }
    }
}
