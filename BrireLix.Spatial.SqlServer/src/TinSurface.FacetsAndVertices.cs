/*
 * Geometric and topological queries for the triangular facets and vertices of a surface mesh, plus
 * a vertex store that merges points lying within a tolerance. Each facet caches a unit normal,
 * built by CalcNormal from its vertex order, and the plane, inside, intersection and
 * segment-distance tests all read that cached value. Distance queries need the 2×2 inverse from
 * GramInverse, passed in by the caller, to project points onto a facet. Vertex keeps its incident
 * edges, and VertexSet pairs an insertion-ordered list with an octree keyed by each vertex's
 * position. All tests share the tolerance Parameters.TheParameters.TOLERANCE3D.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Ionic.Zlib;

namespace BrireLix.Spatial.SqlServer
{
    public partial class TinZ : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable
    {
        /// <summary>
        /// Only the member names are defined here; NoError is the first member, so it is the value
        /// 0 and also default(ManifoldError).
        /// </summary>
        public enum ManifoldError
        {
            NoError,
            NonFiniteVertex,
            NotManifold,
            VertexOutOfBounds,
            PropertiesWrongLength,
            MissingPositionProperties,
            MergeVectorsDifferentLengths,
            MergeIndexOutOfBounds,
            TransformWrongLength,
            RunIndexWrongLength,
            FaceIDWrongLength,
            InvalidConstruction,
            ResultTooLarge,
        }

        public partial class Facet
        {
            /// <summary>
            /// The normal follows the winding Vertex1→Vertex2→Vertex3, the same product whose
            /// length Area halves. It is cached, so it must be called again after any vertex moves,
            /// and it undoes an earlier FlipNormal.
            /// </summary>
            public void CalcNormal()
            {
                normal = (Vertex2.Position - Vertex1.Position) * (Vertex3.Position - Vertex1.Position);
                normal.NormalizeInPlace();
            }

            /// <summary>
            /// Returns the value cached by CalcNormal or FlipNormal; it is not recomputed from the
            /// current vertex positions.
            /// </summary>
            public SPoint3D Normal => normal;

            /// <summary>
            /// Both facets need up-to-date unit normals. The planes count as the same only if the
            /// normals point the same way, so two facets on one plane that face opposite ways give
            /// false.
            /// </summary>
            public bool Coplanar(Facet rhs)
            {
                double epsilon = Parameters.TheParameters.TOLERANCE3D;

                // A dot product within epsilon of 1 means parallel normals facing the same way; a
                // dot product of -1 (opposite facing) fails here.
                if (Math.Abs(Normal.Dot(rhs.Normal) - 1) > epsilon) return false;
                SPoint3D delta = Vertex1.Position - rhs.Vertex1.Position;
                double l = delta.Length();
                if (l < epsilon) return true;
                delta /= l;
                // The test uses the unit direction between the two Vertex1 anchors, so it bounds
                // an angle: the off-plane distance it allows grows with the anchors' separation.
                if (Math.Abs(delta.Dot(Normal)) < epsilon) return true;
                return false;
            }

            /// <summary>
            /// Works like the second half of Coplanar, with p in place of the other facet's anchor;
            /// anchors closer than the tolerance count as on the plane.
            /// </summary>
            internal bool LiesOnPlane(SPoint3D p)
            {
                SPoint3D delta = p - Vertex1.Position;
                double l = delta.Length();
                if (l < Parameters.TheParameters.TOLERANCE3D) return true;
                delta /= l;
                if (Math.Abs(delta.Dot(Normal)) < Parameters.TheParameters.TOLERANCE3D) return true;
                return false;
            }

            /// <summary>
            /// Computes barycentric weights b1, b2 and b3 for Vertex1, Vertex2 and Vertex3 and
            /// accepts each weight in [-tol, 1+tol]. The weights ignore the component along the
            /// normal, so a point above or below the facet still counts as inside. On a false
            /// return the ref values may be partly written. Example: pt equal to Vertex3 gives b3 =
            /// 1, b2 = 0 and b1 = 0.
            /// </summary>
            public bool PointInside(SPoint3D pt, ref double b1, ref double b2, ref double b3)
            {
                SPoint3D nn, NN;

                SPoint3D deltap = pt - Vertex1.Position;
                SPoint3D delta1 = Vertex2.Position - Vertex1.Position;
                SPoint3D delta2 = Vertex3.Position - Vertex1.Position;

                // Normal × delta1 lies in the plane at right angles to delta1, so its dot product
                // measures distance from the Vertex1–Vertex2 edge; dividing by the same measure
                // for Vertex3 gives b3. A near-zero divisor means a degenerate facet.
                nn = Normal * delta1;
                b3 = delta2.Dot(nn);
                if (Math.Abs(b3) < Parameters.TheParameters.TOLERANCE3D) return false;
                b3 = deltap.Dot(nn) / b3;
                if (b3 < -Parameters.TheParameters.TOLERANCE3D || b3 > (1 + Parameters.TheParameters.TOLERANCE3D)) return false;

                NN = Normal * delta2;
                b2 = delta1.Dot(NN);
                if (Math.Abs(b2) < Parameters.TheParameters.TOLERANCE3D) return false;
                b2 = deltap.Dot(NN) / b2;
                if (b2 < -Parameters.TheParameters.TOLERANCE3D || b2 > (1 + Parameters.TheParameters.TOLERANCE3D)) return false;

                // b1 is the remainder, because the three weights sum to 1.
                b1 = 1 - b2 - b3;
                if (b1 < -Parameters.TheParameters.TOLERANCE3D || b1 > (1 + Parameters.TheParameters.TOLERANCE3D)) return false;

                return true;
            }

            /// <summary>
            /// The values 1, 2 and 3 are not separate bits: FacetIntersection equals
            /// VertexIntersection | EdgeIntersection. A mask with FacetIntersection is therefore
            /// nonzero for any of the three hits, and only FromInside (8) is a true flag.
            /// </summary>
            [Flags]
            public enum IntersectionType
            {
                NoIntersection = 0,
                VertexIntersection = 1,
                EdgeIntersection = 2,
                FacetIntersection = 3,
                FromInside = 8
            }

            /// <summary>
            /// Solves for the line parameter d1 where p1 + d1·(p2 − p1) meets the facet's plane. It
            /// then finds the barycentric weights d2 (Vertex3), d3 (Vertex2) and mag (Vertex1) and
            /// rejects a hit outside the triangle.
            /// </summary>
            internal IntersectionType IntersectSegment(SPoint3D p1, SPoint3D p2)
            {
                IntersectionType result = IntersectionType.NoIntersection;
                double epsilon = Parameters.TheParameters.TOLERANCE3D;
                double d1, d2, d3, mag;
                double bigepsilon = 1.0 - epsilon;
                double littleepsilon = 1.0 + epsilon;
                SPoint3D dp = p2 - p1;
                SPoint3D cross1, cross2, mv2m0, mv3m0;
                SPoint3D p1mv1 = p1 - Vertex1.Position;

                mv2m0 = Vertex2.Position - Vertex1.Position;
                mv3m0 = Vertex3.Position - Vertex1.Position;

                // If the segment runs parallel to the plane within epsilon, no hit is classified,
                // but the FromInside test below still runs.
                d1 = dp.Dot(Normal);
                if (Math.Abs(d1) > epsilon)
                {
                    // Only a hit behind p1 is rejected; d1 has no upper bound, so a crossing
                    // beyond p2 still counts and p1→p2 acts as a ray.
                    d1 = (-p1mv1.Dot(Normal)) / d1;
                    if (d1 < -epsilon)
                    {
                        return IntersectionType.NoIntersection;
                    }

                    cross1 = dp * mv2m0;
                    // Each weight is a ratio of triple products with the segment direction. This
                    // gives the weights of the point where the line pierces the plane without
                    // computing that point.
                    d2 = p1mv1.Dot(cross1) / mv3m0.Dot(cross1);
                    if (d2 < -epsilon || d2 > littleepsilon)
                    {
                        return IntersectionType.NoIntersection;
                    }

                    cross2 = dp * mv3m0;
                    d3 = p1mv1.Dot(cross2) / mv2m0.Dot(cross2);
                    if (d3 < -epsilon || d3 > littleepsilon)
                    {
                        return IntersectionType.NoIntersection;
                    }

                    // mag is the weight of Vertex1, the remainder after d2 and d3.
                    mag = 1.0 - d3 - d2;
                    if (mag < -epsilon || mag > littleepsilon)
                    {
                        return IntersectionType.NoIntersection;
                    }

                    // Any weight near 1 means the hit is at a vertex; failing that, any weight
                    // near 0 means it is on an edge. Example: weights (0.5, 0.5, 0) give
                    // EdgeIntersection, and (0.5, 0.25, 0.25) give FacetIntersection.
                    if (mag > bigepsilon || d3 > bigepsilon || d2 > bigepsilon)
                    {
                        result = IntersectionType.VertexIntersection;
                    }
                    else if (mag < epsilon || d3 < epsilon || d2 < epsilon)
                    {
                        result = IntersectionType.EdgeIntersection;
                    }
                    else
                    {
                        result = IntersectionType.FacetIntersection;
                    }
                }

                // FromInside means the segment direction points the same way as the normal, that
                // is, from the back of the facet to its front.
                if (dp.Dot(Normal) > 0.0)
                {
                    result |= IntersectionType.FromInside;
                }

                return result;
            }
            /// <summary>
            /// Uses the same tests as IntersectSegment and also writes the hit point into pint,
            /// which is left unchanged on a miss. Unlike IntersectSegment, a segment parallel to
            /// the plane returns plain NoIntersection, with no FromInside bit.
            /// </summary>
            internal IntersectionType IntersectSegmentAt(SPoint3D p1, SPoint3D p2, ref SPoint3D pint)
            {
                double epsilon = Parameters.TheParameters.TOLERANCE3D;
                IntersectionType result;
                double d2, d3, d1, mag;
                double bigepsilon = 1.0 - epsilon;
                double littleepsilon = 1.0 + epsilon;
                SPoint3D dp = p2 - p1;
                SPoint3D cross1, cross2, mv2m0, mv3m0;
                SPoint3D p1mv1 = p1 - Vertex1.Position;

                mv2m0 = Vertex2.Position - Vertex1.Position;
                mv3m0 = Vertex3.Position - Vertex1.Position;

                d1 = dp.Dot(Normal);
                if (Math.Abs(d1) > epsilon)
                {
                    d1 = (-p1mv1.Dot(Normal)) / d1;
                    if (d1 < -epsilon)
                    {
                        return IntersectionType.NoIntersection;
                    }

                    cross1 = dp * mv2m0;
                    d2 = p1mv1.Dot(cross1) / mv3m0.Dot(cross1);
                    if (d2 < -epsilon || d2 > littleepsilon)
                    {
                        return IntersectionType.NoIntersection;
                    }

                    cross2 = dp * mv3m0;
                    d3 = p1mv1.Dot(cross2) / mv2m0.Dot(cross2);
                    if (d3 < -epsilon || d3 > littleepsilon)
                    {
                        return IntersectionType.NoIntersection;
                    }

                    mag = 1.0 - d3 - d2;
                    if (mag < -epsilon || mag > littleepsilon)
                    {
                        return IntersectionType.NoIntersection;
                    }

                    // d1 is the line parameter, so d1 = 0 gives p1 and d1 = 1 gives p2. Because d1
                    // has no upper bound, pint can lie past p2.
                    pint = p1 + (p2 - p1) * d1;

                    result = IntersectionType.NoIntersection;
                    if (mag > bigepsilon || d3 > bigepsilon || d2 > bigepsilon)
                    {
                        result = IntersectionType.VertexIntersection;
                    }
                    else if (mag < epsilon || d3 < epsilon || d2 < epsilon)
                    {
                        result = IntersectionType.EdgeIntersection;
                    }
                    else
                    {
                        result = IntersectionType.FacetIntersection;
                    }

                    if (dp.Dot(Normal) > 0.0)
                    {
                        result |= IntersectionType.FromInside;
                    }

                    return result;
                }

                return IntersectionType.NoIntersection;
            }

            public double Area()
            {
                return ((Vertex2.Position - Vertex1.Position) * (Vertex3.Position - Vertex1.Position)).Length() / 2;
            }

            public SPoint3D Centroid()
            {
                return (Vertex1.Position + Vertex2.Position + Vertex3.Position) / 3;
            }

            /// <summary>
            /// Projects the three vertices onto the given direction and returns the smallest and
            /// largest projections. The parameter hides the cached normal field inside this method.
            /// </summary>
            public void DotRange(SPoint3D normal, out double min, out double max)
            {
                min = Vertex1.Position.Dot(normal);
                max = min;

                double p = Vertex2.Position.Dot(normal);
                min = Math.Min(min, p);
                max = Math.Max(max, p);

                p = Vertex3.Position.Dot(normal);
                min = Math.Min(min, p);
                max = Math.Max(max, p);
            }
            public BoundingBox Bounds()
            {
                SPoint3D mn = Vertex1.Position;
                SPoint3D mx = mn;
                mn.Minimize(Vertex2.Position);
                mx.Maximize(Vertex2.Position);
                mn.Minimize(Vertex3.Position);
                mx.Maximize(Vertex3.Position);
                return new BoundingBox(mn, mx);
            }

            public override string ToString()
            {
                return Vertex1.Position.ToString() + ", " + Vertex2.Position.ToString() + ", " + Vertex3.Position.ToString();
            }
            /// <summary>
            /// Vertex does not override == or Equals, so this compares object identity, not
            /// position.
            /// </summary>
            public bool ContainsVertex(Vertex v)
            {
                return (Vertex1 == v || Vertex2 == v || Vertex3 == v);
            }

            /// <summary>
            /// Builds the Gram matrix of the edge vectors e1 = V2 − V1 and e2 = V3 − V1, with
            /// diagonal e1·e1 and e2·e2 and off-diagonal e1·e2, and inverts it. The distance
            /// methods use the result to solve for a projected point's coordinates in (e1, e2).
            /// </summary>
            internal Matrix2D GramInverse()
            {
                Matrix2D result = new Matrix2D();
                result.XX = (Vertex2.Position - Vertex1.Position).LengthSquared();
                result.YY = (Vertex3.Position - Vertex1.Position).LengthSquared();
                result.XY = (Vertex2.Position - Vertex1.Position).Dot(Vertex3.Position - Vertex1.Position);
                result.YX = result.XY;
                return result.Invert();
            }

            /// <summary>
            /// im must be this facet's own GramInverse. Example: for the facet (0,0,0), (1,0,0),
            /// (0,1,0), im is the identity; p = (0.25, 0.25, 2) gives u = v = 0.25, the projection
            /// is inside, and the result is 4.
            /// </summary>
            internal double SquaredDistanceToPoint(SPoint3D p, Matrix2D im)
            {
                double d1, d2, u, v;
                SPoint3D w;
                SPoint3D d = p - Vertex1.Position;
                SPoint3D v1 = Vertex2.Position - Vertex1.Position;
                SPoint3D v2 = Vertex3.Position - Vertex1.Position;

                // Solving the Gram system with the dot products of d against e1 and e2 gives
                // coordinates u and v, so that V1 + u·e1 + v·e2 is the foot of the perpendicular
                // from p to the plane.
                im.Apply(d.Dot(Vertex2.Position - Vertex1.Position), d.Dot(Vertex3.Position - Vertex1.Position), out u, out v);

                // When the foot falls outside the triangle, the result is the squared distance to
                // the nearest of the three vertices; points on the edges are not checked in this
                // branch.
                if (u < 0 || u > 1 || v < 0 || v > 1 || u + v > 1)
                {
                    w = p - Vertex1.Position; d1 = w.LengthSquared();
                    w = p - Vertex2.Position; d2 = w.LengthSquared();
                    if (d2 < d1) d1 = d2;
                    w = p - Vertex3.Position; d2 = w.LengthSquared();
                    if (d2 < d1) d1 = d2;
                    return d1;
                }
                // Subtracting the in-plane part leaves the part of d along the normal, whose
                // squared length is the squared distance to the plane.
                w = d - v1 * u - v2 * v;
                return w.LengthSquared();
            }

            /// <summary>
            /// im must be this facet's GramInverse. The result is 0 if the segment touches the
            /// facet; otherwise it is the least of the squared distances from each endpoint to the
            /// facet and from the segment to each of the three facet edges.
            /// </summary>
            internal double SquaredDistanceToSegment(SPoint3D pLo, SPoint3D pHi, Matrix2D im)
            {
                double d;

                SPoint3D pInt = SPoint3D.Null;
                // The FacetIntersection mask matches vertex, edge and interior hits alike. A
                // result with only FromInside set fails it, so pInt is used only after a real hit.
                if ((IntersectSegmentAt(pLo, pHi, ref pInt) & IntersectionType.FacetIntersection) != 0)
                {
                    // A non-positive dot product means pInt lies between pLo and pHi. This limits
                    // the ray-style hit to the segment; for example, pLo (0,0,−1), pHi (0,0,1) and
                    // pInt at the origin give −1.
                    if ((pInt - pLo).Dot(pInt - pHi) <= 0) return 0;
                }

                d = SquaredDistanceToPoint(pLo, im);

                double dc = SquaredDistanceToPoint(pHi, im);
                if (dc < d) d = dc;

                dc = GeometryOps.SquareDistanceBetweenSegments(Vertex1.Position, Vertex2.Position, pLo, pHi);
                if (dc < d) d = dc;

                dc = GeometryOps.SquareDistanceBetweenSegments(Vertex2.Position, Vertex3.Position, pLo, pHi);
                if (dc < d) d = dc;

                dc = GeometryOps.SquareDistanceBetweenSegments(Vertex3.Position, Vertex1.Position, pLo, pHi);
                if (dc < d) d = dc;

                return d;
            }

            /// <summary>
            /// im belongs to this facet and f_im to f. The result is the least of the 6
            /// vertex-to-facet distances, both ways, and the 9 edge-to-edge segment distances; no
            /// crossing test is made first.
            /// </summary>
            internal double SquaredDistanceToFacet(Matrix2D im, Facet f, Matrix2D f_im)
            {
                double d, e;

                d = SquaredDistanceToPoint(f.Vertex1.Position, im);
                e = SquaredDistanceToPoint(f.Vertex2.Position, im);
                if (e < d) d = e;
                e = SquaredDistanceToPoint(f.Vertex3.Position, im);
                if (e < d) d = e;
                e = f.SquaredDistanceToPoint(Vertex1.Position, f_im);
                if (e < d) d = e;
                e = f.SquaredDistanceToPoint(Vertex2.Position, f_im);
                if (e < d) d = e;
                e = f.SquaredDistanceToPoint(Vertex3.Position, f_im);
                if (e < d) d = e;


                e = GeometryOps.SquareDistanceBetweenSegments(Vertex1.Position, Vertex2.Position, f.Vertex1.Position, f.Vertex2.Position);
                if (e < d) d = e;
                e = GeometryOps.SquareDistanceBetweenSegments(Vertex1.Position, Vertex2.Position, f.Vertex2.Position, f.Vertex3.Position);
                if (e < d) d = e;
                e = GeometryOps.SquareDistanceBetweenSegments(Vertex1.Position, Vertex2.Position, f.Vertex3.Position, f.Vertex1.Position);
                if (e < d) d = e;


                e = GeometryOps.SquareDistanceBetweenSegments(Vertex2.Position, Vertex3.Position, f.Vertex1.Position, f.Vertex2.Position);
                if (e < d) d = e;
                e = GeometryOps.SquareDistanceBetweenSegments(Vertex2.Position, Vertex3.Position, f.Vertex2.Position, f.Vertex3.Position);
                if (e < d) d = e;
                e = GeometryOps.SquareDistanceBetweenSegments(Vertex2.Position, Vertex3.Position, f.Vertex3.Position, f.Vertex1.Position);
                if (e < d) d = e;


                e = GeometryOps.SquareDistanceBetweenSegments(Vertex3.Position, Vertex1.Position, f.Vertex1.Position, f.Vertex2.Position);
                if (e < d) d = e;
                e = GeometryOps.SquareDistanceBetweenSegments(Vertex3.Position, Vertex1.Position, f.Vertex2.Position, f.Vertex3.Position);
                if (e < d) d = e;
                e = GeometryOps.SquareDistanceBetweenSegments(Vertex3.Position, Vertex1.Position, f.Vertex3.Position, f.Vertex1.Position);
                if (e < d) d = e;

                return d;
            }

            /// <summary>
            /// Negates only the cached normal; the vertex order is unchanged, so a later CalcNormal
            /// restores the winding normal.
            /// </summary>
            internal void FlipNormal()
            {
                normal *= -1.0;
            }

            /// <summary>
            /// EdgeContaining maps firstEdge, secondEdge and thirdEdge to the vertex pairs 1–2, 2–3
            /// and 3–1, so the Vertex2 end of the next edge in that cycle is the vertex not on the
            /// given edge. An edge that is not one of this facet's three gives null.
            /// </summary>
            public Vertex OppositePoint(Edge edge)
            {
                if (edge == firstEdge) return secondEdge.Vertex2;
                if (edge == secondEdge) return thirdEdge.Vertex2;
                if (edge == thirdEdge) return firstEdge.Vertex2;
                return null;
            }

            /// <summary>
            /// Returns the first edge whose ends are both different from vtx. If vtx is not a
            /// vertex of this facet, that is firstEdge, not null.
            /// </summary>
            public Edge OppositeEdge(Vertex vtx)
            {
                if (firstEdge.Vertex1 != vtx && firstEdge.Vertex2 != vtx) return firstEdge;
                if (secondEdge.Vertex1 != vtx && secondEdge.Vertex2 != vtx) return secondEdge;
                if (thirdEdge.Vertex1 != vtx && thirdEdge.Vertex2 != vtx) return thirdEdge;
                return null;
            }

            /// <summary>
            /// Vertices that are not in this facet are ignored, and duplicates do no harm. Fewer
            /// than two distinct facet vertices give null, and all three give firstEdge because it
            /// is checked first.
            /// </summary>
            public Edge EdgeContaining(params Vertex[] vertices)
            {
                bool l1 = false;
                bool l2 = false;
                bool l3 = false;

                foreach (Vertex v in vertices)
                {
                    if (v == Vertex1) l1 = true;
                    else if (v == Vertex2) l2 = true;
                    else if (v == Vertex3) l3 = true;
                }
                if (l1 && l2) return firstEdge;
                if (l2 && l3) return secondEdge;
                if (l3 && l1) return thirdEdge;
                return null;
            }

            /// <summary>
            /// Returns the first of Edge1, Edge2 and Edge3 that ends at vtx, or null if none does.
            /// </summary>
            public Edge EdgeEnding(Vertex vtx)
            {
                if (Edge1.Vertex2 == vtx) return Edge1;
                if (Edge2.Vertex2 == vtx) return Edge2;
                if (Edge3.Vertex2 == vtx) return Edge3;

                return null;
            }

            /// <summary>
            /// The mark is the whole flags integer: SetMark overwrites it and GetMark returns it
            /// unchanged.
            /// </summary>
            internal int GetMark()
            {
                return flags;
            }

            internal void SetMark(int id)
            {
                flags = id;
            }
        }

        /// <summary>
        /// ExpandableObjectConverter lets a property grid expand the list to show its items.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class FacetList : List<Facet>
        {
            public FacetList()
            {
            }
        }

        /// <summary>
        /// A mesh point with its incident edges. Position can be set freely, but any VertexSet
        /// holding this vertex keeps it in its octree under the old position until that index is
        /// rebuilt.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public class Vertex
        {
            private SPoint3D position;
            private System.Collections.Generic.List<Edge> edges = new System.Collections.Generic.List<Edge>();
            public object Tag;

            public Vertex()
            {
            }

            internal Vertex(SPoint3D pos)
            {
                position = pos;
            }

            public SPoint3D Position
            {
                get { return position; }
                set { position = value; }
            }

            public System.Collections.Generic.IList<Edge> Edges
            {
                get { return edges; }
            }

            public override string ToString()
            {
                return Position.ToString();
            }

            /// <summary>
            /// Returns the first incident edge that has no opposite edge, or whose opposite edge
            /// has no facet. An edge like that lies on the open border of the surface; null means
            /// no incident edge is on the border.
            /// </summary>
            public Edge BoundaryEdge
            {
                get
                {
                    for (int i = 0; i < edges.Count; i++)
                    {
                        Edge edge = edges[i];
                        if (edge.Other == null || edge.Other.Facet == null)
                        {
                            return edge;
                        }
                    }
                    return null;
                }
            }

            /// <summary>
            /// Because the hash comes from Position, moving a vertex while it is a key in a hashed
            /// collection makes it impossible to find there.
            /// </summary>
            public override int GetHashCode()
            {
                // Doesn't have to be particulary fancy. Dictionary equality is based on Object.Equals.
                return Position.GetHashCode();
            }

            /// <summary>
            /// Test if this vertex is concave, and contained within the TIN section.
            /// </summary>
            public bool Concave()
            {
                // Compares every pair of incident edges and skips a pair where edge k is the
                // opposite of one of facet i's edges. Every other edge direction must point
                // against facet i's normal by more than the tolerance. With zero or one edge the
                // loops never compare anything, and the result is true.
                for (int i = 0; i < edges.Count; i++)
                {
                    Facet f1 = edges[i].Facet;
                    for (int k = i + 1; k < edges.Count; k++)
                    {
                        Edge e = edges[k];
                        if (e == f1.Edge1.Other || e == f1.Edge2.Other || e == f1.Edge3.Other) continue;
                        SPoint3D d = e.Vertex2.Position - e.Vertex1.Position;

                        if (f1.Normal.Dot(d) > -Parameters.TheParameters.TOLERANCE3D) return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Keeps vertices in a list, in insertion order, for indexing, and in an octree of
        /// zero-size boxes for lookup by position. Add merges points closer than Tolerance into one
        /// vertex.
        /// </summary>
        [TypeConverter(typeof(ExpandableObjectConverter))]
        public sealed class VertexSet : IEnumerable<Vertex>
        {

            private Octree<Vertex> index;
            private List<Vertex> vertices = new List<Vertex>();
            /// <summary>
            /// The octree starts as a cube 2000 units wide centred on the origin; setting Bounds
            /// rebuilds the octree for a different extent.
            /// </summary>
            private BoundingBox bounds = new BoundingBox(new SPoint3D(-1000, -1000, -1000), new SPoint3D(1000, 1000, 1000));
            private double tolerance = Parameters.TheParameters.TOLERANCE3D;

            public VertexSet()
            {
                index = new Octree<Vertex>(bounds);
            }

            /// <summary>
            /// Setting the tolerance to 0 restores the default TOLERANCE3D, and other values are
            /// taken as given.
            /// </summary>
            public double Tolerance
            {
                get
                {
                    return tolerance;
                }
                set
                {
                    if (value == 0)
                        tolerance = Parameters.TheParameters.TOLERANCE3D;
                    else
                        tolerance = value;
                }
            }

            /// <summary>
            /// After sorting by X, then Y, then Z, vertices with no edges are dropped, so the
            /// indices from this[] and IndexOf change.
            /// </summary>
            public void Canonicalize()
            {
                vertices.Sort(new VertexComparer());
                Trim();
            }

            public void Trim()
            {
                // The loop runs backwards so that removing entry i does not shift the entries
                // still to be visited.
                for (int i = vertices.Count - 1; i >= 0; i--)
                {
                    if (vertices[i].Edges.Count == 0) RemoveAt(i);
                }
            }

            // This method recreates the octree, but retains the existing list of points
            public BoundingBox Bounds
            {
                get { return bounds; }
                set
                {
                    bounds = value;
                    RebuildIndex();
                }
            }
            /// <summary>
            /// Reinserts every listed vertex at its current position, which brings the octree back
            /// in step after vertices have moved.
            /// </summary>
            private void RebuildIndex()
            {
                index = new Octree<Vertex>(bounds);
                foreach (Vertex v in vertices)
                {
                    index.Add(new BoundingBox(v.Position, v.Position), v);
                }
            }

            /// <summary>
            /// Returns the first vertex the octree yields that is strictly closer than tolerance,
            /// which is not always the nearest one. With tolerance 0.001 and pt (1,1,1), a vertex
            /// at (1.0006,1,1) is returned, but one at (1.0008,1.0008,1) is inside the query box
            /// and rejected, since 1.28e-6 ≥ 1e-6.
            /// </summary>
            public Vertex Lookup(SPoint3D pt)
            {
                double eps = tolerance;
                double sqeps = eps * eps;
                // The query box is a cube of side 2·eps centred on pt; it holds every point within
                // eps, and the exact distance check follows.
                foreach (Vertex v in index.TouchingBounds(BoundingBox.FromCentrePoint(pt.X, pt.Y, pt.Z, 2 * eps, 2 * eps, 2 * eps)))
                {
                    if ((v.Position - pt).LengthSquared() < sqeps) return v;
                }
                return null;
            }

            /// <summary>
            /// Skips the tolerance check, so this can store two vertices at the same position.
            /// </summary>
            public Vertex AddNoCheck(SPoint3D pt)
            {
                Vertex result = new Vertex(pt);
                index.Add(new BoundingBox(pt, pt), result);
                vertices.Add(result);
                return result;
            }

            /// <summary>
            /// When a vertex lies within tolerance, that vertex is returned unchanged and pt is
            /// discarded, so adding the same point twice gives the same object.
            /// </summary>
            public Vertex Add(SPoint3D pt)
            {
                Vertex result = Lookup(pt);
                if (result != null) return result;
                return AddNoCheck(pt);
            }

            /// <summary>
            /// The vertex leaves the list only if the octree removal succeeds, and that removal
            /// looks it up by its current position; a vertex moved since it was added can stay in
            /// both.
            /// </summary>
            public void Remove(Vertex v)
            {
                if (index.Remove(new BoundingBox(v.Position, v.Position), v)) vertices.Remove(v);
            }
            /// <summary>
            /// Checks only the octree, under the vertex's current position.
            /// </summary>
            public bool Contains(Vertex v)
            {
                return index.Contains(new BoundingBox(v.Position, v.Position), v);
            }
            public void RemoveAt(int index)
            {
                Remove(vertices[index]);
            }

            public int Count
            {
                get { return vertices.Count; }
            }

            public int GetCount()
            {
                return Count;
            }
            public Vertex GetVertex(int index)
            {
                return this[index];
            }

            public Vertex this[int index]
            {
                get { return vertices[index]; }
            }

            public int IndexOf(Vertex v)
            {
                return vertices.IndexOf(v);
            }

            public IEnumerator<Vertex> GetEnumerator()
            {
                return vertices.GetEnumerator();
            }

            IEnumerator IEnumerable.GetEnumerator()
            {
                return vertices.GetEnumerator();
            }

            /// <summary>
            /// Resets both stores; the new octree keeps the current bounds.
            /// </summary>
            public void Clear()
            {
                index = new Octree<Vertex>(bounds);
                vertices.Clear();
            }

            /// <summary>
            /// Transforms each vertex in place and builds a new box around the results, starting
            /// from an empty box. Assigning Bounds then rebuilds the octree, which still holds the
            /// old positions until that point.
            /// </summary>
            internal void TransformVertices(CoordinateTransformation ct)
            {
                List<Vertex> l = new List<Vertex>(vertices);
                var newbox = new BoundingBox();
                newbox.Empty = true;
                foreach (Vertex v in l)
                {
                    v.Position = ct.Transform3D(v.Position);
                    newbox.UnionWithSPoint3D(v.Position);
                }
                Bounds = newbox;
            }

            // Orders vertices by X, then Y, then Z.
            internal sealed class VertexComparer : IComparer<Vertex>
            {
                public VertexComparer()
                {
                }

                /// <summary>
                /// Gives 0 when the positions are equal under SPoint3D's ==, and −1 when a comes
                /// first by X, then Y, then Z; every other case gives 1. Example: (1,2,3) against
                /// (1,2,5) gives −1.
                /// </summary>
                public int Compare(Vertex a, Vertex b)
                {
                    if (a.Position == b.Position) return 0;
                    if (a.Position.X < b.Position.X || (a.Position.X == b.Position.X && a.Position.Y < b.Position.Y) || (a.Position.X == b.Position.X && a.Position.Y == b.Position.Y && a.Position.Z < b.Position.Z)) return -1;
                    return 1;
                }
            }
        }

        struct PlaneAnchor
        {
            public SPoint3D Point;
        }

        struct ClipBuffer
        {
            public TinZ Result;
        }
    }
}
