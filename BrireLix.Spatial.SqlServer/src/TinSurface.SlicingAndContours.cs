/*
 * Builds triangulated XYZ surfaces and cuts them with planes and other geometry. The sweep code
 * places a transformed copy of a 2D ring at each vertex of a 3D path. It joins neighbouring copies
 * with triangles, and the wall and fan or strip helpers turn point or index lists into facets.
 * Slice works on a clone: it splits the edges that cross two parallel planes, then drops the
 * facets outside the slab between them. Contour clears and then relies on the edge Marked flags as
 * it walks from facet to facet tracing one plane, and ContoursAtPositions repeats it at stations
 * along a line. Intersection and the conform and curve methods first load the surfaces into a
 * FacetIndexer and then query it.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Linq;
using Microsoft.SqlServer.Server;
using BrireLix.Algorithms;

namespace BrireLix.Spatial.SqlServer
{   // Triangulated Irregular Network in XYZ
    public partial class TinZ : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable
    {
        /// <summary>
        /// Sweeps the ring along the path as a tube, with optional caps filled from a tessellation
        /// of the ring. The direction arguments are passed by ref, so when a zero direction is
        /// replaced from the path's end segments, the caller sees the replacement.
        /// </summary>
        public static Geometry BuildPipeLineString(Geometry line, ref SPoint3D startDirection, ref SPoint3D endDirection,
            bool closeStart, bool closeEnd, LineString ring)
        {
            // Only a 3D line string is accepted; any other base object throws before anything is
            // built.
            LineStringZ linez = line.BaseObject() as LineStringZ;
            if (linez == null)
            {
                throw new SpatialVUException("Line argument must be of type LineStringZ in BuildPipe");
            }
            // we need to strip out points too close togther along the path
            linez.FilterDistanceInPlace(Parameters.TheParameters.TOLERANCE3D);
            // The count is checked after filtering, so a path whose points all fall within
            // TOLERANCE3D of each other is rejected here.
            if (linez.VertexCount < 2)
            {
                throw new SpatialVUException("Line argument must have 2 or more vertices in BuildPipe");
            }
            // we need to create a 3d representation of the ring, this needs to be oriented such that its right 
            // hand side is facing outwards - clockwise in 2d... which will be ccw looking from the out side
            // it starts off vertical obviously
            // next we need to convert the ring to 3d
            if (ring.SignedArea() < 0)
            {
                ring.Reverse();
            }
            LineStringZ ring3d = new LineStringZ();
            // Each ring vertex is lifted to 3D in the same order, so ring3d keeps the 2D indices
            // that the cap triangles use.
            foreach (SPoint2D vert in ring.LineVertices)
            {
                ring3d.Add(vert.Project3D());
            }

            TinZ retVal = new TinZ();
            // triangulate the ring - this is used for the ends if the tube
            Triangulation<int> triRing = new Triangulation<int>();
            // The ring is tessellated only when a cap is wanted; otherwise triRing stays empty and
            // no cap facets are ever read from it.
            if (closeStart|| closeEnd)
            {
                List<Triangulation<int>.TPoint> tpoints = new List<Triangulation<int>.TPoint>();
                for (int i = 0; i < ring.VertexCount; i++)
                {
                    // Each point is tagged with its ring index, so a cap triangle can be mapped
                    // onto the matching vertices of whichever transformed ring it caps.
                    tpoints.Add(new Triangulation<int>.TPoint(ring[i].X, ring[i].Y, i));
                }

                triRing.AddConstraintString(tpoints, Triangulation<int>.ConstraintType.LeftIn, true);
                try
                {
                    // An exception thrown by the tessellation is caught here, so it never stops
                    // the tube itself from being built.
                    triRing.Triangulate(Triangulation<int>.TriangulationType.Polygon);
                }
                catch
                {
                    // ignored
                }
            }
            // create the ring offset by the initial direction, if the direction is not provided or is zero
            // use the initial 2 points of the path to construct it
            if (startDirection.Length() == 0)
            {
                // Because the directions are passed by ref, this replacement with the first
                // segment, and the one below with the last segment, is written back to the caller.
                if (linez.VertexCount > 0)
                {
                    startDirection = linez[1] - linez[0];
                }
            }
            if (endDirection.Length() == 0)
            {
                if (linez.VertexCount > 0)
                {
                    endDirection = linez[linez.VertexCount - 1] - linez[linez.VertexCount - 2];
                }
            }

            // The first ring faces the normalized sum of the start direction and the first
            // segment's unit direction. When the two agree, say (2,0,0) and (5,0,0), both
            // normalize to (1,0,0), the sum is (2,0,0), and the ring faces straight along the
            // path.
            SPoint3D nextDir = startDirection.Normalize();
            SPoint3D pivot = linez.LineVertices[1] - linez.LineVertices[0];
            pivot = nextDir + pivot.Normalize();

            LineStringZ thisRing = RotateRing(pivot.Normalize(), linez.LineVertices[0], ring3d);
            // create the first closure face
            if (closeStart)
            {
                // The start cap takes the tessellation's point order unchanged and applies it to
                // the first ring.
                foreach (Triangulation<int>.Triangle tri in triRing.IncludedTriangles())
                {
                    retVal.AddFacet(thisRing[tri.Points[0].Tag], thisRing[tri.Points[1].Tag], thisRing[tri.Points[2].Tag]);
                }
            }
           
            // now create the next ring, rotating by the direction (unit tangent) from the path vertex to the next
            // unless it's the last then it's the final direction (or the first direction repeated if not given)
            for (int ptIndex = 1; ptIndex < linez.VertexCount; ptIndex++)
            {
                SPoint3D p1 = linez[ptIndex-1];
                SPoint3D p2 = linez[ptIndex];
                // Segments whose ends coincide within 1e-8 are skipped entirely, so no ring is
                // added there and thisRing carries over to the next segment.
                if (!p1.PracticallyEqual(p2, 0.00000001))
                {
                    LineStringZ nextRing;
                    // At the last vertex the ring faces the normalized sum of the final segment
                    // direction and endDirection, mirroring the start.
                    if (ptIndex == linez.VertexCount - 1)
                    {
                        SPoint3D tangent = p2 - p1;
                        tangent = tangent.Normalize() + endDirection.Normalize();
                        nextDir = tangent.Normalize();

                        nextRing = RotateRing(nextDir, p2, ring3d);
                    }
                    else
                    {
                        SPoint3D p3 = linez[ptIndex + 1];
                        SPoint3D tangent = p2 - p1;
                        SPoint3D normal1 = tangent.Normalize();
                        tangent = p3 - p2;
                        SPoint3D normal2 = tangent.Normalize();
                        // At an interior vertex the ring faces the sum of the incoming and
                        // outgoing unit tangents, the miter direction between the two segments.
                        // For a right-angle turn from (1,0,0) to (0,1,0) it faces about
                        // (0.707,0.707,0).
                        tangent = normal1 + normal2;
                        nextDir = tangent.Normalize();

                        // The difference of the two unit tangents points across the bend. A length
                        // below 1e-5 means the path runs nearly straight through p2, so the ring
                        // is used unscaled.
                        SPoint3D bisectorDir = normal1 - normal2;
                        double bisectorDirLen = bisectorDir.Length();
                        if (bisectorDirLen < 0.00001)
                        {
                            nextRing = RotateRing(nextDir, p2, ring3d);
                        }
                        else
                        {
                            bisectorDir /= bisectorDirLen;
                            // The length of the product of the unit bisector and the incoming
                            // tangent becomes the scale, clamped at 0.1, so the ring is stretched
                            // along bisectorDir about p2 by at most 10 times. A scale of 0.5
                            // doubles the ring's extent along that axis.
                            tangent = bisectorDir*normal1;
                            double scale = tangent.Length();
                            scale = Math.Max(scale, 0.1);

                            nextRing = RotateRing(nextDir, p2, ring3d).
                                Transform(AffineTransform.ScaleAlongAxis(1.0 / scale, bisectorDir, p2)) as LineStringZ;
                        }
                    }
                    // Each pair of neighbouring ring vertices, together with the matching pair on
                    // the next ring, forms a quad split into two triangles of one winding. The
                    // index stops at the second-last vertex, so a ring of n vertices gives 2(n-1)
                    // facets per segment.
                    for (int indx = 0; indx < ring3d.VertexCount - 1; indx++)
                    {
                        retVal.AddFacet(thisRing[indx], thisRing[indx + 1], nextRing[indx]);
                        retVal.AddFacet(thisRing[indx + 1], nextRing[indx + 1], nextRing[indx]);
                    }
                    // The new ring becomes the near side of the next segment's quads, which keeps
                    // the tube's facets sharing vertices positions from segment to segment.
                    thisRing = nextRing;
                }
            }
            // final closure face
            if (closeEnd)
            {
                // The end cap swaps the second and third triangle points, reversing its winding
                // relative to the start cap so it faces the opposite way along the tube.
                foreach (Triangulation<int>.Triangle tri in triRing.IncludedTriangles())
                {
                    retVal.AddFacet(thisRing[tri.Points[0].Tag], thisRing[tri.Points[2].Tag], thisRing[tri.Points[1].Tag]);
                }
            }

            return line.MakeSame(retVal);


        }

        /// <summary>
        /// Returns a copy of the ring transformed into a frame built from direction and moved to
        /// offset. The fixed matrix m negates the third axis, as the comment below explains.
        /// </summary>
        public static LineStringZ RotateRing(SPoint3D direction, SPoint3D offset, LineStringZ ring3D)
        {
            // given a direction the 3D ring needs to be rotated so that it's initial direction coincides
            // with the provided direction - the way to do this is to establish the normals of a coordinate
            // system using the direction as the anchor then use these to compose an orthonormal affine transform

            // one complication, is that the 2D points are defined in screen space (i.e y up).  The transformation
            // expects a right hand coordinate system with z up.  Paradoxically, this transformation built in this
            // coordinate system needs to have its y axis matched against the vector (0,0,-1)

            AffineTransform m = new AffineTransform(new SPoint3D(1, 0, 0), new SPoint3D(0, 1, 0), new SPoint3D(0, 0, -1));

            // we start with the normal to the ring which we will call Z 
            // the norm gets used to make a vector going up the page we will call y
            // the local rotated x axis is perpendicular to Y and Z
            SPoint3D Z = (direction * new SPoint3D(0, 0, 1)).Normalize();
            SPoint3D y = (direction).Normalize();
            SPoint3D x = (Z * y).Normalize();
            // The axes Z, x and y are assembled, transposed and composed with m. Offset is set
            // only afterwards, so the rotation acts about the ring's own origin and then the whole
            // ring is moved onto the path vertex.
            AffineTransform m2 = new AffineTransform(Z, x, y).Transpose().ComposeWith(m);

            m2.Offset = offset;

            return ring3D.Transform(m2) as LineStringZ;
        }
        /// <summary>
        /// Adds a fan of facets around the first point: for points a,b,c,d it adds (a,c,b) and
        /// (a,d,c), the reverse of the given winding. Fewer than three points add nothing.
        /// </summary>
        public void AddFan(params SPoint3D[] points)
        {
            for (int i = 2; i < points.Length; i++)
            {
                AddFacet(points[0], points[i], points[i-1]);
            }
        }
        /// <summary>
        /// Index form of the fan, with the same facet order and winding.
        /// </summary>
        public void AddFan(params int[] indices)
        {
            for (int i = 2; i < indices.Length; i++)
            {
                AddFacet(indices[0], indices[i], indices[i - 1]);
            }
        }

        /// <summary>
        /// Fans over the count indices beginning at startIndex, reading up to startIndex+count-1; a
        /// count below 3 adds nothing.
        /// </summary>
        public void AddFan(int[] indices, int startIndex, int count)
        {
            for (int i = 2; i < count; i++)
            {
                AddFacet(indices[startIndex], indices[startIndex+i], indices[startIndex + i - 1]);
            }
        }
        /// <summary>
        /// Adds a triangle strip, swapping the first two points on every other facet so all facets
        /// keep one winding: for a,b,c,d it adds (a,b,c) then (c,b,d).
        /// </summary>
        public void AddStrip(params SPoint3D[] points)
        {
            bool add2Then1 = true;

            for (int i = 2; i < points.Length; i++)
            {
                if (add2Then1)
                {
                    AddFacet(points[i - 2], points[i - 1], points[i]);
                }
                else
                {
                    AddFacet(points[i - 1], points[i - 2], points[i]);
                }

                add2Then1 = !add2Then1;
            }
        }
        /// <summary>
        /// Index form of the strip, with the same alternation.
        /// </summary>
        public void AddStrip(params int[] indices)
        {
            bool add2Then1 = true;

            for (int i = 2; i < indices.Length; i++)
            {
                if (add2Then1)
                {
                    AddFacet(indices[i - 2], indices[i - 1], indices[i]);
                }
                else
                {
                    AddFacet(indices[i - 1], indices[i - 2], indices[i]);
                }

                add2Then1 = !add2Then1;
            }
        }

        /// <summary>
        /// Strip over the count indices beginning at startIndex; the alternation restarts with each
        /// call, not with startIndex.
        /// </summary>
        public void AddStrip(int[] indices, int startIndex, int count)
        {
            bool add2Then1 = true;

            for (int i = 2; i < count; i++)
            {
                if (add2Then1)
                {
                    AddFacet(indices[startIndex + i - 2], indices[startIndex + i - 1], indices[startIndex + i]);
                }
                else
                {
                    AddFacet(indices[startIndex + i - 1], indices[startIndex + i - 2], indices[startIndex + i]);
                }

                add2Then1 = !add2Then1;
            }
        }

        /// <summary>
        /// Builds a closed wall prism along from and to. The flat top is topWidth wide at the
        /// line's height, and the wider base is lowered by height, with each side spreading outward
        /// by height*slope. With topWidth 4, height 2 and slope 0.5, the top spans 2 either side of
        /// the line and the base spans 3 either side, 2 lower.
        /// </summary>
        public static TinZ BuildWall(SPoint3D from, SPoint3D to, double topWidth, double slope, double height)
        {
            TinZ retVal = new TinZ();

            SPoint3D dir = to - from;
            double len = dir.Length();
            // A segment shorter than 1e-5 yields an empty surface rather than dividing by a
            // near-zero length.
            if (len < 0.00001)
            {
                return retVal;
            }
            dir /= len;

            SPoint3D dir2 = new SPoint3D(0, 0, 1);
            SPoint3D normal = dir2 * dir;
            double len2 = normal.Length();
            // The side vector comes from the vertical and the direction; if its length nearly
            // vanishes, as for a vertical segment, the empty surface is returned.
            if (len2 < 0.00001)
            {
                return retVal;
            }
            normal /= len2;

            SPoint3D from1 = from - normal * topWidth / 2;
            SPoint3D from2 = from + normal * topWidth / 2;
            SPoint3D to1 = to - normal * topWidth / 2;
            SPoint3D to2 = to + normal * topWidth / 2;
            SPoint3D from1b = from - normal * (topWidth / 2 + height * slope) - dir2 * height;
            SPoint3D from2b = from + normal * (topWidth / 2 + height * slope) - dir2 * height;
            SPoint3D to1b = to - normal * (topWidth / 2 + height * slope) - dir2 * height;
            SPoint3D to2b = to + normal * (topWidth / 2 + height * slope) - dir2 * height;

            // Six four-point strips make 12 AddFacet calls: top, bottom, the from end, the to end,
            // and the two sloped sides, in that order.
            retVal.AddStrip(from1, from2, to1, to2);
            retVal.AddStrip(from1b, to1b, from2b, to2b);
            retVal.AddStrip(from1b, from2b, from1, from2);
            retVal.AddStrip(to1b, to1, to2b, to2);
            retVal.AddStrip(from2b, to2b, from2, to2);
            retVal.AddStrip(from1b, from1, to1b, to1);
            return retVal;
        }

        // This is the flatness check for Slice(), Contour() and Cut().  It checks if two facets that have an edge
        // in common are not increasing or decreasing in dot product from the DistanceAlong
        private static bool IsFlat(TinZ.Edge edge, SPoint3D normal, double pDotN, double tol)
        {
            // don't recourse outside the surface!
            if (edge.Facet == null || edge.Other == null || edge.Other.Facet == null)
            {
                // An edge with a facet on only one side is never treated as flat, so boundary
                // edges lying in the plane are still traced as contour.
                return false;
            }

            // check first normal
            double d1 = edge.Facet.OppositePoint(edge).Position.Dot(normal);
            if (Math.Abs(pDotN - d1) > tol)
            {
                return false;
            }
            // we don't need to check for 0.0 here since its flagged at the top
            double d2 = edge.Other.Facet.OppositePoint(edge.Other).Position.Dot(normal);
            if (Math.Abs(pDotN - d2) > tol)
            {
                return false;
            }

            return true;
        }

        private static void MarkEdge(TinZ.Edge edge)
        {
            // Marks the edge and its opposite half, so it counts as visited from either facet.
            edge.Marked = true;
            Edge e0 = edge.Other;
            if (e0 != null)
            {
                e0.Marked = true;
            }
        }

        // The edges meeting the plane at a vertex the contour passes through are passed with it.
        private static void MarkEdgesAt(TinZ.Vertex vertex)
        {
            // For each facet around the vertex, both of its edges touching the vertex are marked
            // with their opposite halves. No later walk can then start from, or pick as a
            // candidate, an edge through a vertex already passed.
            foreach (Edge e0 in vertex.Edges)
            {
                if (e0.Facet != null)
                {
                    foreach (Edge e in new Edge[] { e0.Facet.Edge1, e0.Facet.Edge2, e0.Facet.Edge3 })
                    {
                        if (e.Contains(vertex))
                        {
                            MarkEdge(e);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the part of a clone lying between the planes dot(normal) = dotNormalFrom and
        /// dot(normal) = dotNormalTo, leaving this surface untouched. Facets are removed when all
        /// their dots are at or below dotNormalFrom or at or above dotNormalTo, so dotNormalFrom is
        /// expected to be the smaller.
        /// </summary>
        public Geometry Slice(SPoint3D normal, double dotNormalFrom, double dotNormalTo, bool trimRemoved = true)
        {
            double upper;
            double lower;
            // If the bounds' dot extents lie wholly on one side of both planes, nothing can be
            // kept and Null is returned without cloning.
            Bounds().GetDotExtents(normal, out upper, out lower);

            if (((upper > dotNormalFrom && lower > dotNormalFrom) &&
                 (upper > dotNormalTo && lower > dotNormalTo)) ||
                ((upper < dotNormalFrom && lower < dotNormalFrom) && (upper < dotNormalTo && lower < dotNormalTo)))
            {
                return Null;
            }
            TinZ subject = (TinZ)Clone();
            subject.StartNewFacetMarking();

            List<Facet> removeDirect = new List<Facet>();
            foreach (Facet facet in subject.Facets)
            {
                // The dot of each vertex with normal locates it across the planes.
                RingBuffer<double> dots = new RingBuffer<double>(new[] { facet.Vertex1.Position, facet.Vertex2.Position, facet.Vertex3.Position }.Select(pp => pp.Dot(normal)));

                // Facets lying wholly at or below dotNormalFrom or at or above dotNormalTo are dropped
                // before splitting so fewer edges need cutting.
                if (dots.All(d => d <= dotNormalFrom) || dots.All(d => d >= dotNormalTo))
                {
                    removeDirect.Add(facet);
                }
            }
            // could do a quicker toplologically smart pass here since we are not splitting the facets
            // if we knew all the facets were sequential... however, this could be super aggressive
            foreach (Facet facet in removeDirect)
            {
                subject.RemoveFacet(facet, true);
            }

            // Splitting adds edges at the end of the list, and those that cross a plane are split
            // in turn.
            List<Edge> edges2Split = subject.Edges;
            // The loop bound is reread on every pass, which is what lets edges appended by splits
            // be visited too.
            for (int k = 0; k < edges2Split.Count; k++)
            {
                Edge listed = edges2Split[k];
                Facet f1;
                Facet f2;
                Vertex v1;
                Vertex v2;
                Edge edge = listed;
                // An edge whose facets on both sides were removed by an earlier split is taken
                // from the facets rebuilt there, or skipped when the split cut it.
                if (edge.Facet == null && (edge.Other == null || edge.Other.Facet == null))
                {
                    edge = ContainingEdge(listed.Vertex1, listed.Vertex2);
                    if (edge == null)
                        continue; // edge has already been removed
                }
                v1 = edge.Vertex1;
                v2 = edge.Vertex2;
                SPoint3D p1 = v1.Position;
                double d1 = p1.Dot(normal);
                SPoint3D p2 = v2.Position;
                double d2 = p2.Dot(normal);
                SPoint3D clip1 = new SPoint3D();
                SPoint3D clip2 = new SPoint3D();
                // Each plane is tested separately: clip1 lands on the from-plane and clip2 on the
                // to-plane.
                bool? clipped1 = GeometryOps.IntersectPlaneAndLineSegment(normal, dotNormalFrom, p1, p2, ref clip1);
                bool? clipped2 = GeometryOps.IntersectPlaneAndLineSegment(normal, dotNormalTo, p1, p2, ref clip2);
                // A plane met only at an end of the edge leaves nothing to split.
                clipped1 = clipped1 == true && Math.Min(Math.Abs(d1 - dotNormalFrom), Math.Abs(d2 - dotNormalFrom)) > Parameters.TheParameters.TOLERANCE3D;
                clipped2 = clipped2 == true && Math.Min(Math.Abs(d1 - dotNormalTo), Math.Abs(d2 - dotNormalTo)) > Parameters.TheParameters.TOLERANCE3D;

                if (clipped1 == true || clipped2 == true)
                {
                    // Both facets on the edge are removed and rebuilt around the new vertices,
                    // using each facet's vertex opposite the edge. A side without a facet, as at
                    // the boundary, gets no new facets.
                    f1 = edge.Facet;
                    Edge altEdge = edge.Other;
                    f2 = altEdge?.Facet;
           
                    Vertex v3 = f1?.OppositePoint(edge);
                    Vertex v4 = f2?.OppositePoint(altEdge);
                    if (f1 != null)
                    {
                        subject.RemoveFacet(f1, true);
                    }
                    if (f2 != null)
                    {
                        subject.RemoveFacet(f2, true);
                    }

                    if (clipped1==true && clipped2==true)
                    {
                        Vertex newv1 = subject.AddVertex(clip1);
                        Vertex newv2 = subject.AddVertex(clip2);
                        // Orders the new vertices along the edge: when d1 < d2 and clip1 has the
                        // smaller dot, the from-plane is met first going from v1. With d1 0, d2
                        // 10, from 2 and to 8, the edge is cut as v1, newv1, newv2, v2.
                        if ((d1 < d2) == (clip1.Dot(normal) < clip2.Dot(normal)))
                        {
                            if (v3 != null)
                            {
                                // Each side becomes three facets fanned from its opposite vertex.
                                // The first side keeps the v1 to v2 order and the other side runs
                                // v2 to v1, so each piece keeps the winding of the facet it
                                // replaces.
                                subject.TryAddFacet(v1, newv1, v3);
                                subject.TryAddFacet(newv1, newv2, v3);
                                subject.TryAddFacet(newv2, v2, v3);
                            }
                            if (v4 != null)
                            {
                                subject.TryAddFacet(v2, newv2, v4);
                                subject.TryAddFacet(newv2, newv1, v4);
                                subject.TryAddFacet(newv1, v1, v4);
                            }
                        }
                        else
                        {
                            if (v3 != null)
                            {
                                subject.TryAddFacet(v1, newv2, v3);
                                subject.TryAddFacet(newv2, newv1, v3);
                                subject.TryAddFacet(newv1, v2, v3);
                            }

                            if (v4 != null)
                            {
                                subject.TryAddFacet(v2, newv1, v4);
                                subject.TryAddFacet(newv1, newv2, v4);
                                subject.TryAddFacet(newv2, v1, v4);
                            }
                        }
                    }
                    else if (clipped1 != true)
                    {
                        Vertex newv3 = subject.AddVertex(clip2);
                        if (v3 != null)
                        {
                            subject.TryAddFacet(v1, newv3, v3);
                            subject.TryAddFacet(newv3, v2, v3);
                        }
                        if (v4 != null)
                        {
                            subject.TryAddFacet(v2, newv3, v4);
                            subject.TryAddFacet(newv3, v1, v4);
                        }
                    }
                    else
                    {
                        // Only the from-plane crosses, so the single split point is clip1.
                        Vertex newv3 = subject.AddVertex(clip1);
                        if (v3 != null)
                        {
                            subject.TryAddFacet(v1, newv3, v3);
                            subject.TryAddFacet(newv3, v2, v3);
                        }
                        if (v4 != null)
                        {
                            subject.TryAddFacet(v2, newv3, v4);
                            subject.TryAddFacet(newv3, v1, v4);
                        }
                    }
                }
            }
            // removeDirect is emptied and reused to collect the second pass's facets.
            removeDirect.Clear();
            // After splitting, every facet lies wholly between, above or below the planes, so a
            // second pass removes the split pieces outside the slab, whose new vertices lie on a plane
            // to within the tolerance.
            foreach (Facet facet in subject._Facets)
            {
                RingBuffer<double> dots = new RingBuffer<double>(new[] { facet.Vertex1.Position, facet.Vertex2.Position, facet.Vertex3.Position }.Select(pp => pp.Dot(normal)));

                if (dots.All(d => d <= dotNormalFrom + Parameters.TheParameters.TOLERANCE3D) || dots.All(d => d >= dotNormalTo - Parameters.TheParameters.TOLERANCE3D))
                {
                    removeDirect.Add(facet);
                }
            }
            foreach (Facet facet in removeDirect)
            {
                subject.RemoveFacet(facet, true);
            }
            // When trimRemoved is true, the facets and edges left marked are taken out of the
            // lists before the clone is returned.
            if (trimRemoved)
            {
                subject.TrimRemoved();
            }

            return MakeSame(subject);
        }
        /// <summary>
        /// Deletes every marked facet and every marked edge. Both lists are walked from the end, so
        /// RemoveAt never shifts an entry still to be checked.
        /// </summary>
        public void TrimRemoved()
        {
            for (int i = Facets.Count - 1; i >= 0; i--)
            {
                if (IsFacetMarked(Facets[i]))
                {
                    Facets.RemoveAt(i);
                }
            }

            for (int i = Edges.Count - 1; i >= 0; i--)
            {
                if (Edges[i].Marked)
                {
                    Edges.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// Takes cross-sections at stations every interval along the line. Each plane is
        /// perpendicular to the line's direction at its station and passes through the station
        /// point, so its value is pos·normal. A 2D line string is projected to 3D first.
        /// </summary>
        public GeometryCollection ContoursAtPositions(Geometry along, double interval)
        {
            LineStringZ line = along.BaseObject() as LineStringZ;
            if (line == null)
            {
                LineString string2D = (along.BaseObject() as LineString);
                if (string2D != null)
                {
                    line = string2D.Project3D() as LineStringZ;
                }
            }
            if (line == null)
            {
                throw new SpatialVUException("ContoursAtPositions expects a LineString/Z");
            }
            GeometryCollection col = new GeometryCollection();
            // Stations start at 0 and include the end only when it falls on a step; a line of
            // length 25 with interval 10 gives stations 0, 10 and 20.
            for (double d = 0; d <= line.Length(); d += interval)
            {
                SPoint3D normal = line.DirectionAtDistanceAlong(d);
                SPoint3D pos = line.PointAtDistanceAlong(d).UnderlyingPoint;
                col.Add(Contour(normal, pos.Dot(normal)));
            }
            return col;
        }

        /// <summary>
        /// Traces where the plane dot(normal) = dotNormal meets the surface and returns the pieces
        /// as line strings. Each unmarked edge that the plane cuts inside, or that lies in the
        /// plane without being flat, starts a walk from facet to facet. The marks keep an edge from
        /// being used twice, and with includeLower the boundary parts below the plane are added as
        /// well.
        /// </summary>
        public Geometry Contour(SPoint3D normal, double dotNormal, bool includeLower = false)
        {
            double upper;
            double lower;
            Bounds().GetDotExtents(normal, out upper, out lower);

            // A surface wholly above the plane has no contour. One wholly below has none either,
            // but with includeLower its whole boundary is returned instead.
            if (upper > dotNormal && lower > dotNormal)
            {
                return MultiLineStringZ.Null;
            }
            if (upper < dotNormal && lower < dotNormal)
            {
                if (includeLower)
                {
                    return Boundary();
                }
                return MultiLineStringZ.Null;
            }
            // tolerance is the flatness distance for IsFlat; tolerance2 decides when a crossing
            // coincides with a vertex.
            double tolerance = 0.01;
            double tolerance2 = 0.0000001;
            // we need to construct the segments of contours
            for (int i = 0; i < _Edges.Count; i++)
            {
                _Edges[i].Marked = false;
            }

            MultiLineStringZ retVal = new MultiLineStringZ();
            List<Edge> others = new List<Edge>();
            for (int i = 0; i < _Edges.Count; i++)
            {
                Edge edge = _Edges[i];
                if (edge.Marked == true)
                {
                    continue;
                }
                SPoint3D crossing = new SPoint3D();
                bool? cross = GeometryOps.IntersectPlaneAndLineSegment(normal, dotNormal, edge.Vertex1.Position, edge.Vertex2.Position, ref crossing);

                // An edge the plane misses is marked and passed over. A null result is handled as
                // an edge lying in the plane and is passed over only when both its facets are
                // flat.
                if (cross == false)
                {
                    MarkEdge(edge);
                    continue;
                }
                else if (cross == null)
                {
                    if (IsFlat(edge, normal, dotNormal, tolerance))
                    {
                        MarkEdge(edge);
                        continue;
                    }
                }
                else
                {
                    // A crossing at a vertex never starts a walk; such a point is only reached
                    // from a walk that crosses a neighbouring edge.
                    if (crossing.PracticallyEqual(edge.Vertex1.Position, tolerance2) || crossing.PracticallyEqual(edge.Vertex2.Position, tolerance2))
                    {
                        continue;
                    }
                }
                LineStringZ contour = new LineStringZ();
                retVal.Add(contour);
                others.Clear();
                Edge start = edge;
                bool? startCross = cross;
                SPoint3D startCrossing = crossing;
                // A walk from a crossing on the boundary has nothing behind it to turn back for.
                bool turned = cross == true && start.IsBoundary();
                do
                {
                    // On the first step the starting edge is marked only on the side the walk
                    // leaves by, so a closed contour can come back and finish on it.
                    bool first = others.Count == 0;
                    others.Clear();

                    // When the plane crosses the edge, the crossing point is appended, and the
                    // next candidates depend on where it fell.
                    if (cross == true)
                    {
                        contour.Add(crossing);
                        // At a vertex, the contour may leave through any facet around it. The
                        // candidates are the unmarked edges opposite the vertex in those facets,
                        // and every edge through the vertex is marked.
                        if (crossing.PracticallyEqual(edge.Vertex1.Position, tolerance2))
                        {
                            MarkEdgesAt(edge.Vertex1);
                            foreach (Edge thisEdge in edge.Vertex1.Edges)
                            {
                                if (thisEdge.Facet != null)
                                {
                                    Edge newEdge = thisEdge.Facet.OppositeEdge(edge.Vertex1);
                                    if (newEdge != edge)
                                    {
                                        // if it's flat, the new face will have a facet separator that won't be cut, 
                                        // so we need to avoid adding it more than once
                                        if (newEdge.Marked == false)
                                        {
                                            others.Add(newEdge);
                                        }
                                    }
                                }
                            }
                        }
                        else if (crossing.PracticallyEqual(edge.Vertex2.Position, tolerance2))
                        {
                            MarkEdgesAt(edge.Vertex2);
                            foreach (Edge thisEdge in edge.Vertex2.Edges)
                            {
                                if (thisEdge.Facet != null)
                                {
                                    Edge newEdge = thisEdge.Facet.OppositeEdge(edge.Vertex2);
                                    if (newEdge != edge)
                                    {
                                        if (newEdge.Marked == false)
                                        {
                                            others.Add(newEdge);
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Slice the other facet
                            if (edge.Other != null)
                            {
                                // An interior crossing passes into both facets on the edge. The
                                // unmarked other edges of the opposite facet are listed before
                                // those of this facet, so the walk tries the opposite facet first.
                                Facet f1 = edge.Other.Facet;
                                if (f1 != null)
                                {
                                    foreach (Edge e in new Edge[] { f1.Edge1, f1.Edge2, f1.Edge3 })
                                    {
                                        if (e != edge.Other && e.Marked == false)
                                        {
                                            others.Add(e);
                                        }
                                    }
                                }
                            }
                            // Slice this facet
                            Facet f = edge.Facet;
                            if (f != null)
                            {
                                foreach (Edge e in new Edge[] { f.Edge1, f.Edge2, f.Edge3 })
                                {
                                    if (e != edge && e.Marked == false)
                                    {
                                        others.Add(e);
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // An in-plane edge is followed along its length: the endpoint not already
                        // at the contour's end is appended and becomes endVert. If neither end
                        // matches the last point, no candidates are found and the walk stops.
                        Vertex endVert;
                        if (contour.VertexCount > 0)
                        {
                            crossing = contour[contour.VertexCount - 1];
                            if (crossing.PracticallyEqual(edge.Vertex1.Position, tolerance2))
                            {
                                contour.Add(edge.Vertex2.Position);
                                endVert = edge.Vertex2;
                            }
                            else
                            {
                                crossing = contour[contour.VertexCount - 1];
                                if (crossing.PracticallyEqual(edge.Vertex2.Position, tolerance2))
                                {
                                    contour.Add(edge.Vertex1.Position);
                                    endVert = edge.Vertex1;
                                }
                                else
                                {
                                    endVert = null;
                                }
                            }
                        }
                        else
                        {
                            // A walk starting on an in-plane edge takes the whole edge and leaves
                            // from Vertex2.
                            contour.Add(edge.Vertex1.Position);
                            contour.Add(edge.Vertex2.Position);
                            endVert = edge.Vertex2;
                        }
                        if (endVert != null)
                        {
                            MarkEdgesAt(edge.Vertex1);
                            MarkEdgesAt(edge.Vertex2);
                            // The candidates are the unmarked edges of every facet around the end
                            // vertex, apart from the edge just followed.
                            foreach (Edge e0 in endVert.Edges)
                            {
                                Facet f1 = e0.Facet;
                                if (f1 != null)
                                {
                                    foreach (Edge e in new Edge[] { f1.Edge1, f1.Edge2, f1.Edge3 })
                                    {
                                        if (e != edge && e.Marked == false)
                                        {
                                            others.Add(e);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (first == false)
                    {
                        MarkEdge(edge);
                    }
                    else
                    {
                        (edge.Other?.Facet != null ? edge.Other : edge).Marked = true;
                    }
                    // The first candidate the plane crosses, or lies along without being flat,
                    // becomes the next edge. Candidates tested before it are marked, while those
                    // after the break stay unmarked for later walks.
                    cross = false;
                    foreach (Edge newEdge in others)
                    {
                        cross = GeometryOps.IntersectPlaneAndLineSegment(normal, dotNormal, newEdge.Vertex1.Position,
                            newEdge.Vertex2.Position, ref crossing);

                        if (cross != false)
                        {
                            if (cross == null)
                            {
                                if (IsFlat(newEdge, normal, dotNormal, tolerance))
                                {
                                    cross = false;
                                    MarkEdge(newEdge);
                                    continue;
                                }
                            }
                            edge = newEdge;
                            break; // try to minimize the list enumeration if there is an obvious continuation

                        }

                        MarkEdge(newEdge);
                    }
                    // A walk that began inside the surface and ran out at its boundary goes back
                    // to its start and carries on the other way.
                    if (cross == false && turned == false && !contour[0].PracticallyEqual(contour[contour.VertexCount - 1], tolerance2))
                    {
                        turned = true;
                        // The start edge is now marked on both sides, and the contour is reversed
                        // so its start becomes its end. The start point is removed because the
                        // next pass appends it again, and turned allows this only once per
                        // contour.
                        MarkEdge(start);
                        contour.Reverse();
                        contour.RemoveAt(contour.VertexCount - 1);
                        edge = start;
                        cross = startCross;
                        crossing = startCrossing;
                    }
                } while (cross != false);
            }
            // we now have some odd endings that have not been properly terminated with a LowerBound flag
            // we need to link these together with the edges that belong to the vertices on the outside

            if (includeLower)
            {
                // Collects only the edges with no opposite half that the plane cuts strictly
                // inside, and clears their marks so each can start one lower outline.
                List<Edge> boundary = new List<Edge>();
                for (int i = 0; i < _Edges.Count; i++)
                {
                    Edge e = _Edges[i];
                    SPoint3D c = new SPoint3D();
                    bool? cross = GeometryOps.IntersectPlaneAndLineSegment(normal, dotNormal, e.Vertex1.Position, e.Vertex2.Position, ref c);
                    if (cross == false)
                    {
                        continue;
                    }
                    if (cross == null)
                    {
                        continue;
                    }
                    if (c.PracticallyEqual(e.Vertex1.Position, tolerance2) || c.PracticallyEqual(e.Vertex2.Position, tolerance2))
                    {
                        continue;
                    }
                    if (e.Other == null)
                    {
                        boundary.Add(e);
                    }
                }
    
                boundary.ForEach(ee => ee.Marked = false);

                foreach (Edge e in boundary)
                {
                    if (e.Marked == false)
                    {

                        // The outline starts at the crossing and runs along the boundary through
                        // vertices below the plane until it reaches an edge ending at or above it.
                        // That edge's crossing ends the piece, and the edge is marked so it does
                        // not start an outline of its own.
                        e.Marked = true;
                        LineStringZ contour = new LineStringZ();
                        retVal.Add(contour);
                        SPoint3D c = new SPoint3D();
                        GeometryOps.IntersectPlaneAndLineSegment(normal, dotNormal, e.Vertex1.Position, e.Vertex2.Position, ref c);
                        contour.Add(c);
                        Vertex v1 = e.Vertex1;
                        SPoint3D pos = e.Vertex2.Position;
                        // If Vertex2 is below, the walk goes forward, each step taking the first
                        // edge at v1 with no opposite half and moving to that edge's Vertex2.
                        if (pos.Dot(normal) < dotNormal)
                        {
                            v1 = e.Vertex2;
                            contour.Add(v1.Position);
                            while (true)
                            {
                                Edge newEdge = null;
                                foreach (Edge newE in v1.Edges)
                                {
                                    if (newE.Other == null)
                                    {
                                        newEdge = newE;
                                        break;
                                    }
                                }
                                if (newEdge == null)
                                {
                                    break; // this occurs when we get stuck on the boundary
                                }
                                pos = newEdge.Vertex2.Position;
                                if (pos.Dot(normal) >= dotNormal)
                                {
                                    GeometryOps.IntersectPlaneAndLineSegment(normal, dotNormal, newEdge.Vertex1.Position,
                                        newEdge.Vertex2.Position, ref c);
                                    contour.Add(c);
                                    newEdge.Marked = true;
                                    break;
                                }
                                else
                                {
                                    v1 = newEdge.Vertex2;
                                    contour.Add(v1.Position);
                                }
                            }
                        }
                        else
                        {
                            // Otherwise Vertex1 is below and the walk runs backward through the
                            // edge of each adjoining facet that ends at v1 and has no opposite
                            // half, moving to that edge's Vertex1.
                            contour.Add(v1.Position);
                            while (true)
                            {
                                Edge newEdge = null;
                                foreach (Facet facet in v1.Edges.Select(ee => ee.Facet))
                                {
                                    Edge newE = facet.EdgeEnding(v1);
                                    if (newE != null && newE.Other == null)
                                    {
                                        newEdge = newE;
                                        break;
                                    }
                                }
                                if (newEdge == null)
                                {
                                    break;
                                }
                                else
                                {
                                    pos = newEdge.Vertex1.Position;
                                    if (pos.Dot(normal) >= dotNormal)
                                    {
                                        GeometryOps.IntersectPlaneAndLineSegment(normal, dotNormal, newEdge.Vertex1.Position,
                                            newEdge.Vertex2.Position, ref c);
                                        contour.Add(c);
                                        newEdge.Marked = true;
                                        break;
                                    }
                                    v1 = newEdge.Vertex1;
                                    contour.Add(v1.Position);
                                }
                            }
                        }
                    }
                }
            }

            // Linking runs once over every piece gathered by both passes.
            retVal.LinkSegments();
            return retVal;
        }

        // conforms two surfaces together (tin against tin) so that all the vertices, edges and facets overlap

        public override Geometry ConformTriangulatedSurfaceWith(Geometry rhs)
        {
            // the 'this' surface is first
            TinZ otherSurface = rhs as TinZ;
            // Only another TinZ can be conformed; anything else gives Geometry.Null.
            if (otherSurface == null)
            {
                return Geometry.Null;
            }
            // One indexer spans the union of both bounds, so the facets of either surface fit in
            // it. This surface goes in first with true and the other with false, then
            // MakeConformable works on both before Surface(true) builds the result.
            FacetIndexer indexer = new FacetIndexer(otherSurface.Bounds().Union(Bounds()), 8, 8, 8);
            indexer.AddSurface(this, true);
            indexer.AddSurface(otherSurface, false);
            indexer.MakeConformable();
            return indexer.Surface(true);
        }

        public MultiLineStringZ IntersectionCurves(TinZ rhs)
        {
            // Uses the same indexer setup as conforming, but returns the curves from
            // Get2DIntersection instead of a surface.
            FacetIndexer indexer = new FacetIndexer(Bounds().Union(rhs.Bounds()), 8, 8, 8);
            indexer.AddSurface(this, true);
            indexer.AddSurface(rhs, false);
            return indexer.Get2DIntersection();
        }

        public override Geometry Intersection(Geometry rhs)
        {
            // The other geometry is first converted to this surface's SRID, so all comparisons use
            // one coordinate system.
            rhs = rhs.TransformCoordinates(SRID);
            // TinZ and its subclasses go to BooleanOperation. The types below are matched exactly,
            // so subclasses of them fall through to the conversions at the end.
            if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
            {
                return BooleanOperation(rhs as TinZ, true, true);
            }
            if (rhs.GetType() == typeof(LineStringZ))
            {
                FacetIndexer indexer = new FacetIndexer(Bounds(), 8, 8, 8);
                indexer.AddSurface(this, true);
                LineStringZ lineString = rhs as LineStringZ;

                MultiLineStringZ retVal = new MultiLineStringZ();
                LineStringZ newLine = new LineStringZ();

                // Each segment is intersected against the indexer, and the returned list is read
                // in pairs, each pair being the two ends of one piece.
                for (int i = 0; i < lineString.VertexCount - 1; i++)
                {
                    IList<SPoint3D> list = indexer.IntersectionWithLineSeg(lineString[i], lineString[i + 1], true);

                    for (int j = 0; j < list.Count; j += 2)
                    {
                        if (newLine.VertexCount == 0)
                        {
                            newLine.Add(list[j]);
                            if (list[j] != list[j + 1])
                            {
                                newLine.Add(list[j + 1]);
                            }
                        }
                        else
                        {
                            // A pair starting where the current line ends extends it; otherwise
                            // the current line is closed and a new one begun. Pieces
                            // (0,0,0)-(1,0,0) and (1,0,0)-(2,0,0) make one line, while a following
                            // (3,0,0)-(4,0,0) starts a second. A pair with equal ends contributes
                            // at most one point.
                            if (list[j] == newLine[newLine.VertexCount - 1])
                            {
                                if (list[j] != list[j + 1])
                                {
                                    newLine.Add(list[j + 1]);
                                }
                            }
                            else
                            {
                                retVal.Add(newLine);
                                newLine = new LineStringZ();
                                newLine.Add(list[j]);
                                if (list[j] != list[j + 1])
                                {
                                    newLine.Add(list[j + 1]);
                                }
                            }
                        }
                    }
                }
                // The last line is added after the loop, since inside it only a gap closes a line.
                if (newLine.VertexCount > 0)
                {
                    retVal.Add(newLine);
                }

                return MakeSame(retVal);
            }
            if (rhs.GetType() == typeof(MultiLineStringZ))
            {
                FacetIndexer indexer = new FacetIndexer(Bounds(), 8, 8, 8);
                indexer.AddSurface(this, true);
                MultiLineStringZ mlinestring = rhs as MultiLineStringZ;

                MultiLineStringZ retVal = new MultiLineStringZ();
                LineStringZ newLine = new LineStringZ();

                // newLine is shared across all component lines, so a piece ending one line joins
                // the next line's first piece when their points are equal.
                foreach (LineStringZ lineString in mlinestring._Objects)
                {
                    for (int i = 0; i < lineString.VertexCount - 1; i++)
                    {
                        IList<SPoint3D> list = indexer.IntersectionWithLineSeg(lineString[i], lineString[i + 1], true);

                        for (int j = 0; j < list.Count; j += 2)
                        {
                            if (newLine.VertexCount == 0)
                            {
                                newLine.Add(list[j]);
                                if (list[j] != list[j + 1])
                                {
                                    newLine.Add(list[j + 1]);
                                }
                            }
                            else
                            {
                                if (list[j] == newLine[newLine.VertexCount - 1])
                                {
                                    if (list[j] != list[j + 1])
                                    {
                                        newLine.Add(list[j + 1]);
                                    }
                                }
                                else
                                {
                                    retVal.Add(newLine);
                                    newLine = new LineStringZ();
                                    newLine.Add(list[j]);
                                    if (list[j] != list[j + 1])
                                    {
                                        newLine.Add(list[j + 1]);
                                    }
                                }
                            }
                        }
                    }
                }
                if (newLine.VertexCount > 0)
                {
                    retVal.Add(newLine);
                }

                return MakeSame(retVal);
            }
            if (rhs.GetType() == typeof(MultiPointZ))
            {
                FacetIndexer indexer = new FacetIndexer(Bounds(), 8, 8, 8);
                indexer.AddSurface(this, true);
                MultiPointZ thePoints = rhs as MultiPointZ;

                MultiPointZ retVal = new MultiPointZ();
                foreach (PointZ point in thePoints._Objects)
                {
                    // A point is kept when RightTraversalCount from it is nonzero.
                    if (indexer.RightTraversalCount(point._Point3D, true) != 0)
                    {
                        retVal.Add(point);
                    }
                }
                return MakeSame(retVal);
            }
            if (rhs.GetType() == typeof(PointZ))
            {
                FacetIndexer indexer = new FacetIndexer(Bounds(), 8, 8, 8);
                indexer.AddSurface(this, true);
                PointZ thePoint = rhs as PointZ;
                if (indexer.RightTraversalCount(thePoint._Point3D, true) != 0)
                {
                    return MakeSame(thePoint.Clone());
                }
                // A point the count rejects gives an empty Geometry rather than Null.
                return MakeSame(new Geometry());
            }
            if (rhs.GetType() == typeof(ArcZ))
            {
                // An arc is converted to a line string and handled again by the line-string case.
                return Intersection((rhs as ArcZ).ToLineString());
            }
            // Any other type is tried as a multipolygon, then as a surface, and the first non-null
            // conversion is intersected again; if neither works, the types are reported as
            // incompatible.
            Geometry multiPolygon = rhs.ToMultiPolygon();
            if (multiPolygon != null && !multiPolygon.IsNull)
            {
                return Intersection(multiPolygon);
            }
            Geometry geom = rhs.ToSurface();
            if (!geom.IsNull)
            {
                return Intersection(geom);
            }
            throw new SpatialVUException("Incompatible types in intersection between " + GetType().Name + " and " + rhs.GetType().Name);
        }
    }
}
