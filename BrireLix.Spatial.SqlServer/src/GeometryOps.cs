/*
 * Static 2D and 3D geometry helpers: tolerance-based hit tests on segments, triangles and
 * polylines; closest points and squared distances; segment, line and plane intersections; plane
 * and line fitting; convex hulls; buffering, offsetting, filtering and thinning of vertex lists;
 * and containment tests against geometries extruded vertically or widened sideways. A few
 * primitives carry most of the work. Solve2Eqns, a 2x2 Cramer solver, feeds the segment and line
 * distance routines, CircumCenter and FitPlane. SquareDistanceFromPointToLineSegment feeds the
 * on-line, polyline and segment-pair distances. IntersectLinestringAndPlane feeds the extruded
 * ring and polygon tests, and PointsOnSide feeds the dilation routines. The methods keep no state
 * of their own and read their tolerances from Parameters.TheParameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial.SqlServer
{
    public static partial class GeometryOps
    {
        /// <summary>
        /// Tests in plan (Z is ignored) whether (sX, sY) lies within tol of the segment pt1-pt2,
        /// and writes to lambda the projection parameter of the point along the segment (0 at pt1,
        /// 1 at pt2). If the bounding-box rejection fires, lambda is left as the caller passed it.
        /// </summary>
        public static bool HookLine(SPoint3D pt1, SPoint3D pt2, double sX, double sY, double tol, ref double lambda)
        {
            double xvect;
            double yvect;
            double xvect0;
            double yvect0;
            double tol2;

            // left holds the larger X and right the smaller, and top and bottom do the same for Y.
            // The four returns below reject points outside the segment's box grown by tol before
            // any products are formed.
            double left = Math.Max(pt1.X, pt2.X);
            double right = Math.Min(pt1.X, pt2.X);
            double top = Math.Max(pt1.Y, pt2.Y);
            double bottom = Math.Min(pt1.Y, pt2.Y);

            if (sX < right - tol) return false;
            if (sX > left + tol) return false;
            if (sY < bottom - tol) return false;
            if (sY > top + tol) return false;

            xvect = pt2.X - pt1.X;
            yvect = pt2.Y - pt1.Y;

            // dsq is the squared segment length, the denominator of the projection parameter.
            double dsq = xvect * xvect + yvect * yvect;

            xvect0 = sX - pt1.X;
            yvect0 = sY - pt1.Y;

            // A zero-length segment gets lambda 0. The residual below then equals the offset from
            // pt1, so the test becomes a plain distance check against pt1.
            if (dsq == 0.0)
            {
                lambda = 0.0;
            }
            else
                lambda = ((xvect0 * xvect) + (yvect0 * yvect)) / dsq;

            // xvect and yvect are reused to hold the perpendicular residual, that is, the point
            // minus its projection onto the infinite line.
            xvect = xvect0 - lambda * xvect;
            yvect = yvect0 - lambda * yvect;

            double dist2 = xvect * xvect + yvect * yvect;
            tol2 = tol * tol;

            // Example: pt1=(0,0), pt2=(10,0), s=(-0.5,0.1), tol=1. The box test passes,
            // lambda=-0.05, and the perpendicular residual squared is 0.01 < 1. Because lambda <
            // 0, the squared distance to pt1 is checked instead: 0.26 < 1, so the result is true.
            if (dist2 < tol2)
            {
                // Beyond the pt1 end, the perpendicular distance is not enough, so the distance to
                // the end point itself must also be inside tol. This gives rounded ends to the hit
                // area.
                if (lambda < 0.0)
                {
                    return (xvect0 * xvect0 + yvect0 * yvect0) < tol2;
                }

                else if (lambda > 1.0)
                {
                    // Past the pt2 end, the same end test is measured from pt2.
                    xvect0 = sX - pt2.X;
                    yvect0 = sY - pt2.Y;
                    return (xvect0 * xvect0 + yvect0 * yvect0) < tol2;
                }
                else
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Compares the squared point-to-segment distance with TOLERANCE2D squared, so the
        /// tolerance acts as a plain distance.
        /// </summary>
        public static bool PointOnLine(SPoint2D pt, SPoint2D p1, SPoint2D p2)
        {
            double tol = Parameters.TheParameters.TOLERANCE2D;
            return GeometryOps.SquareDistanceFromPointToLineSegment(pt, p1, p2) < tol * tol;
        }

        /// <summary>
        /// Returns the shortest distance between segments p1-p2 and q1-q2 and writes the closest
        /// point on each to cp1 and cp2. It first solves for the closest points of the two infinite
        /// lines. If that system is singular, because the segments are parallel or degenerate, it
        /// handles the overlap cases directly.
        /// </summary>
        public static double MinimumDistanceBetweenLineSegments(SPoint3D p1, SPoint3D p2, SPoint3D q1, SPoint3D q2, out SPoint3D cp1, out SPoint3D cp2)
        {
            double distance2, z;
            SPoint3D t1;
            double d, d1, d2;
            SPoint3D p, f, r;
            double t, s;
            double tol = Parameters.TheParameters.TOLERANCE3D;
            f = p2 - p1;
            r = q2 - q1;
            double pdotq = f.Dot(r);
            p = q1 - p1;

            t = 0;
            s = 0;
            double dett = f.Dot(f);

            // The normal equations for the line parameters t and s are f·f t - f·r s = p·f and f·r
            // t - r·r s = p·r. They make the gap vector perpendicular to both directions, and
            // Solve2Eqns returns false when they are singular.
            if (!Solve2Eqns(dett, -pdotq, pdotq, -r.Dot(r), p.Dot(f), p.Dot(r),
                    ref t, ref s))
            {
                // dett and d are reused here to hold the two segment lengths, which pick out the
                // degenerate cases.
                dett = f.Length();
                d = r.Length();
                // When p1-p2 has collapsed to a point, the answer is that point's distance to the
                // q segment.
                if (dett < tol)
                {
                    distance2 = SquareDistanceFromPointToLineSegment(p1, q1, q2, out cp2);
                    cp1 = p1;
                    return Math.Sqrt(distance2);
                }
                else if (d < tol)
                {
                    // When q1-q2 has collapsed, its point is measured against the p segment
                    // instead.
                    distance2 = SquareDistanceFromPointToLineSegment(q1, p1, p2, out cp1);
                    cp2 = q1;
                    return Math.Sqrt(distance2);
                }

                SPoint3D dif1, dif2, dif3;

                dif1 = p1 - q1;
                dif2 = p2 - q1;
                dif3 = q2 - q1;


                // d1, d2 and z are the positions of p1, p2 and q2 along the direction r, measured
                // from q1 and scaled by |r|. So z = r·r marks q2, and 0 marks q1.
                d1 = dif1.Dot(r);
                d2 = dif2.Dot(r);
                z = dif3.Dot(r);

                // Swaps so that d1 <= d2, and swaps p1 and p2 with them, so each position stays
                // paired with its own point in the cases below.
                if (d2 < d1)
                {
                    //swap d1 & d2.
                    double temp = d1;
                    d1 = d2;
                    d2 = temp;

                    SPoint3D tmppoint = p1;
                    p1 = p2;
                    p2 = tmppoint;
                }

                // The whole p segment projects before q1, so the closest pair is p2 (its later
                // end) and q1. Example: d1=-5, d2=-2 gives cp1=p2 and cp2=q1.
                if (d2 < 0)
                {
                    cp1 = p2;
                    cp2 = q1;
                    return cp1.DistanceTo(cp2);
                }
                else if (d1 > z)
                {
                    // The whole p segment projects past q2 (d1 > z), so the closest pair is p1 and
                    // q2.
                    cp1 = p1;
                    cp2 = q2;
                    return cp1.DistanceTo(cp2);
                }
                else
                {
                    // The projected ranges overlap. Because the lines are parallel, the gap is the
                    // same everywhere in the overlap. If p1 projects inside [0, z], its distance
                    // to the q segment is the answer.
                    if (d1 >= 0)
                    {
                        cp1 = p1;
                        return Math.Sqrt(SquareDistanceFromPointToLineSegment(p1, q1, q2, out cp2));
                    }
                    // Otherwise p1 projects before q1. If p2 still lies inside [0, z], p2 gives
                    // the answer.
                    if (d2 <= z)
                    {
                        cp1 = p2;
                        return Math.Sqrt(SquareDistanceFromPointToLineSegment(p2, q1, q2, out cp2));
                    }
                    // The only case left is that p spans all of q (d1 < 0 and d2 > z), so q2 is
                    // measured against the p segment.
                    cp2 = q2;
                    return Math.Sqrt(SquareDistanceFromPointToLineSegment(q2, p1, p2, out cp1));
                }
            }
            // When both line parameters fall in [0, 1], the closest points of the infinite lines
            // lie on both segments and are the answer.
            if (t >= 0.0 && s >= 0.0 && t <= 1.0 && s <= 1.0)
            {
                cp1 = p1 + f * t;
                cp2 = q1 + r * s;
                return cp1.DistanceTo(cp2);
            }
            else
            {
                // Otherwise the minimum lies at an end of one segment. All four end-to-segment
                // distances are compared, and the smallest one sets cp1 and cp2.
                double mindist;
                cp1 = p1;
                mindist = SquareDistanceFromPointToLineSegment(p1, q1, q2, out cp2);
                distance2 = SquareDistanceFromPointToLineSegment(p2, q1, q2, out t1);
                if (distance2 < mindist)
                {
                    cp1 = p2;
                    cp2 = t1;
                    mindist = distance2;
                }
                distance2 = SquareDistanceFromPointToLineSegment(q1, p1, p2, out t1);
                if (distance2 < mindist)
                {
                    cp1 = t1;
                    cp2 = q1;
                    mindist = distance2;
                }
                distance2 = SquareDistanceFromPointToLineSegment(q2, p1, p2, out t1);
                if (distance2 < mindist)
                {
                    cp1 = t1;
                    cp2 = q2;
                    mindist = distance2;
                }
                return Math.Sqrt(mindist);
            }
        }

        /// <summary>
        /// Returns the circumcenter of triangle p1 p2 p3. It intersects the perpendicular bisectors
        /// of edges p1p2 and p1p3, and falls back to the centroid when the bisectors are parallel.
        /// </summary>
        public static SPoint3D CircumCenter(SPoint3D p1, SPoint3D p2, SPoint3D p3, SPoint3D normal)
        {
            SPoint3D side1, side2;
            // Each bisector direction is the edge crossed with the plane normal, which gives a
            // unit vector perpendicular to the edge.
            side1 = ((p2 - p1) * normal).Normalize();
            side2 = ((p3 - p1) * normal).Normalize();

            SPoint3D cp1, cp2;
            SPoint3D circumCenter = SPoint3D.Zero;

            // The bisectors pass through the edge midpoints. The midpoint of their two closest
            // points is used, so small out-of-plane noise still gives a single point.
            double? d = MinimumDistanceBetweenLines((p1 + p2) / 2.0, side1, (p1 + p3) / 2.0, side2,
                    out cp1, out cp2);

            if (!d.HasValue)
                circumCenter = (p1 + p2 + p3) / 3.0; // Centroid since almost colinear points
            else
                circumCenter = (cp1 + cp2) / 2.0;
            return circumCenter;
        }

        /// <summary>
        /// Closest points of two infinite lines, each given by a point and a direction. Returns
        /// their distance, or null with cp1=p1 and cp2=p2 when the directions are parallel or zero.
        /// Example: p1=(0,0,0), dir1=(1,0,0), p2=(0,0,1), dir2=(0,1,0) gives cp1=(0,0,0),
        /// cp2=(0,0,1) and distance 1.
        /// </summary>
        public static double? MinimumDistanceBetweenLines(SPoint3D p1, SPoint3D dir1, SPoint3D p2, SPoint3D dir2,
                out SPoint3D cp1, out SPoint3D cp2)
        {
            double at2 = dir1.Dot(dir2);
            SPoint3D dif12 = p2 - p1;
            double t1 = 0, t2 = 0;
            // The same normal equations as the segment version, here with no clamping of t1 and
            // t2.
            if (Solve2Eqns(dir1.Dot(dir1), -at2, at2, -dir2.Dot(dir2),
               dif12.Dot(dir1), dif12.Dot(dir2), ref t1, ref t2))
            {
                cp1 = p1 + dir1 * t1;
                cp2 = p2 + dir2 * t2;
                return cp1.DistanceTo(cp2);
            }
            cp1 = p1;
            cp2 = p2;
            return null;
        }

        /// <summary>
        /// The 3D overload compares the full 3D squared distance against TOLERANCE2D squared.
        /// </summary>
        public static bool PointOnLine(SPoint3D pt, SPoint3D p1, SPoint3D p2)
        {
            double tol = Parameters.TheParameters.TOLERANCE2D;
            SPoint3D intp;
            return GeometryOps.SquareDistanceFromPointToLineSegment(pt, p1, p2, out intp) < tol * tol;
        }

        /// <summary>
        /// True as soon as pt lies on any segment of the polyline. A list with fewer than two
        /// vertices has no segments and gives false.
        /// </summary>
        public static bool PointOnPolyline(SPoint2D pt, IList<SPoint2D> poly)
        {
            for (int i = 0; i < poly.Count - 1; i++)
            {
                bool b = PointOnLine(pt, poly[i], poly[i + 1]);
                if (b)
                    return b;
            }
            return false;
        }
        /// <summary>
        /// The 3D counterpart, using the 3D point-on-segment test.
        /// </summary>
        public static bool PointOnPolyline(SPoint3D pt, IList<SPoint3D> poly)
        {
            for (int i = 0; i < poly.Count - 1; i++)
            {
                bool b = PointOnLine(pt, poly[i], poly[i + 1]);
                if (b)
                    return b;
            }
            return false;
        }

        /// <summary>
        /// Returns true as soon as any one of pts lies on any segment of poly. An empty pts or a
        /// poly with fewer than two vertices gives false.
        /// </summary>
        public static bool PointsOnPolyline(IEnumerable<SPoint3D> pts, IList<SPoint3D> poly)
        {
            foreach (SPoint3D pt in pts)
            {
                for (int i = 0; i < poly.Count - 1; i++)
                {
                    bool b = PointOnLine(pt, poly[i], poly[i + 1]);
                    if (b)
                        return b;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the absolute cosine of the angle between the vectors. A zero vector gives 0.
        /// </summary>
        public static double AbsCosBetween(SPoint3D v1, SPoint3D v2)
        {
            double d1, d2;
            d1 = v1.Length();
            d2 = v2.Length();
            if (d1 == 0.0 || d2 == 0.0)
                return 0;
            // Example: v1=(1,0,0) and v2=(-1,1,0) give |-1| / 1 / √2 ≈ 0.707.
            return Math.Abs(v1.Dot(v2) / d1 / d2);
        }

        /// <summary>
        /// Estimates the area of the ribbon between polylines lp and rp. It walks both lines
        /// together, adding one triangle per step from the current pair and the next vertex of one
        /// side. An empty input gives 0.
        /// </summary>
        public static double AreaBetween(IList<SPoint3D> lp, IList<SPoint3D> rp)
        {
            int i, j, n1, n2;
            double area = 0.0;
            SPoint3D p, q, pnext, qnext;

            n1 = lp.Count;
            n2 = rp.Count;

            if (n1 == 0 || n2 == 0)
                return 0;

            // If Correlation reports the lines running in opposite directions, a reversed copy of
            // rp is used. This keeps the two walks in step and leaves the caller's list unchanged.
            if (LineStringZ.Correlation(lp, rp) < 0.0)
            {
                List<SPoint3D> rev = new List<SPoint3D>(rp);
                rev.Reverse();
                rp = rev;
            }

            i = 0;
            j = 0;

            p = lp[i];
            q = rp[j];

            // Invariant: p = lp[i] and q = rp[j]. Each step advances exactly one index, so the
            // loop takes n1 + n2 - 2 steps.
            while (true)
            {
                if (i < n1 - 1 && j < n2 - 1)
                {
                    pnext = lp[i + 1];
                    qnext = rp[j + 1];
                    // Advances the side whose next vertex forms the smaller |cosine| at that
                    // vertex, meaning the angle closer to 90°. This avoids thin slivers.
                    if (GeometryOps.AbsCosBetween(pnext - p, pnext - q)
                            < GeometryOps.AbsCosBetween(qnext - p, qnext - q))
                    {
                        // The magnitude of the cross product of two edge vectors is twice the
                        // triangle's area. The sum is halved at the end.
                        area += ((p - pnext) * (q - pnext)).Length();
                        i++;
                        p = pnext;
                    }
                    else
                    {
                        area += ((p - qnext) * (q - qnext)).Length();
                        j++;
                        q = qnext;
                    }
                }
                else if (i < n1 - 1)
                {
                    // Once one side is on its last vertex, the rest of the other side is fanned
                    // from that vertex.
                    pnext = lp[i + 1];
                    area += ((p - pnext) * (q - pnext)).Length();
                    i++;
                    p = pnext;
                }
                else if (j < n2 - 1)
                {
                    qnext = rp[j + 1];
                    area += ((p - qnext) * (q - qnext)).Length();
                    j++;
                    q = qnext;
                }
                else
                {
                    // Both sides are on their last vertices, so every triangle has been added.
                    break;
                }
            }
            // Example: lp=(0,0),(1,0) and rp=(0,1),(1,1) with non-negative Correlation. The tie
            // steps rp first and adds 1, then lp adds 1, and 2/2 gives area 1.
            return area / 2;
        }

        /// <summary>
        /// True when any of pts lies on any line string of mls.
        /// </summary>
        public static bool PointsOnMultiLinestring3D(IEnumerable<SPoint3D> pts, MultiLineStringZ mls)
        {
            foreach (LineStringZ ls in mls._Objects)
            {
                if (GeometryOps.PointsOnPolyline(pts, ls.LineVertices))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Solves (x,y) = c1·(x1,y1) + c2·(x2,y2) by Cramer's rule and returns the determinant in
        /// det. It returns false only when the basis vectors are nearly parallel and the point is
        /// off their common line.
        /// </summary>
        public static bool RelativeCoords(double x1, double y1,
                double x2, double y2, double x, double y,
                ref double c1, ref double c2, ref double det)
        {
            double tol = Parameters.TheParameters.TOLERANCE2D;
            det = (x1 * y2) - (x2 * y1);
            // Near-singular basis: the point is expressed along the vector with the larger |X|
            // alone, and the result reports whether that single multiple reproduces y within
            // tolerance.
            if (System.Math.Abs(det) < tol)
            {
                if (Math.Abs(x1) > Math.Abs(x2))
                {
                    c2 = 0.0;
                    c1 = x / x1;
                    return Math.Abs(c1 * y1 - y) < tol;
                }
                else
                {
                    c1 = 0.0;
                    if (Math.Abs(x2) < tol)
                        c2 = 0.0;
                    else
                        c2 = x / x2;
                    return Math.Abs(c2 * y2 - y) < tol;
                }
            }
            // Example: basis (1,0),(0,1) and point (2,3) give det 1, c1=2 and c2=3.
            c1 = ((y2 * x) - (x2 * y)) / det;
            c2 = ((-y1 * x) + (x1 * y)) / det;
            return true;
        }

        /// <summary>
        /// Plan-view point-in-triangle test using coordinates relative to p1. lambda counts along
        /// p1→p2 and mu along p1→p3. Example: p1=(0,0), p2=(2,0), p3=(0,2), s=(0.5,0.5) gives
        /// lambda=mu=0.25, so the point is inside.
        /// </summary>
        public static bool HookTriangle(SPoint3D p1, SPoint3D p2, SPoint3D p3, double sX, double sY, double tol,
            ref double lambda, ref double mu)
        {
            double x1, y1;

            // vector from p1 to p2 with id 1:
            x1 = p2.X - p1.X;
            y1 = p2.Y - p1.Y;

            // vector from p1 to p3 with id 2
            double x2 = (p3.X - p1.X);
            double y2 = (p3.Y - p1.Y);

            double x = (sX - p1.X);
            double y = (sY - p1.Y);

            double det = 0.0;

            // A degenerate triangle fails here unless the point lies on its line. In that case one
            // coefficient is 0 and the range checks still apply.
            if (!RelativeCoords(x1, y1, x2, y2, x, y, ref lambda, ref mu, ref det))
                return false;

            if (lambda < 0) return false;
            if (mu < 0) return false;
            // The sum must be strictly below 1. Points on the p2-p3 edge are rejected, while
            // points on the two edges through p1 (a zero coefficient) are accepted.
            if (Math.Abs(lambda) + Math.Abs(mu) >= 1.0) return false;
            return true;
        }

        /// <summary>
        /// Builds an offset of a polyline: each point is raised by up, and the lines are shifted
        /// sideways by side through DirectedLineZ.ShiftLeft. Rings are returned closed, and open
        /// lines return their new end points. Work is done on a copy, so the caller's list is not
        /// modified.
        /// </summary>
        public static IList<SPoint3D> ProjectOut(IList<SPoint3D> pts, double side, double up)
        {
            List<SPoint3D> pts1 = new List<SPoint3D>();
            foreach (SPoint3D spt in pts)
            {
                // The vertical lift is applied to every point first. Only the sideways shift is
                // done by intersecting lines.
                pts1.Add(spt + SPoint3D.ZAxis * up);
            }
            pts = pts1;

            // Removes consecutive points that match within a fixed 1e-6, so no zero-length
            // directed lines are built.
            double tol = 0.000001;
            for (int i = 0; i < pts.Count - 1; )
            {
                if (pts[i].PracticallyEqual(pts[i + 1], tol))
                    pts.RemoveAt(i);
                else
                    i++;
            }
            int count = pts.Count;

            // Zero or one remaining point is returned lifted but not shifted.
            if (count <= 1)
                return pts;

            bool b = false;


            // A first point matching the last marks a ring. The closing duplicate is dropped so
            // the modulo indexing below wraps cleanly, and a two-point ring is returned unshifted.
            if (pts[0].PracticallyEqual(pts[count - 1], tol))
            {
                if (count <= 2)
                    return pts;

                pts.RemoveAt(count - 1);
                b = true;
                count--;
            }

            if (b)
            {
                // Each ring edge, including the wrap from the last point to the first, becomes a
                // shifted directed line.
                List<DirectedLineZ> lines = new List<DirectedLineZ>();
                List<SPoint3D> erecs = new List<SPoint3D>();
                DirectedLineZ shifted;
                for (int i = 0; i < count; i++)
                {
                    shifted = new DirectedLineZ(pts[i], pts[(i + 1) % count]);
                    shifted.ShiftLeft(side);
                    lines.Add(shifted);
                }
                // erecs[i] is the corner where shifted line i meets line i+1. Line i is therefore
                // bounded by erecs[i-1] and erecs[i].
                for (int i = 0; i < count; i++)
                    erecs.Add(lines[i].ClosestPoint(lines[(i + 1) % count]).Value);
                // Repeatedly removes a line whose two corners compare as not positive on it, then
                // rejoins its neighbours. This stops when a pass removes nothing or only two lines
                // remain.
                while (true)
                {
                    count = lines.Count;
                    if (count <= 2)
                        break; // it's a point basically.

                    bool noMoreRemoved = true;
                    for (int i = 0; i < count; i++)
                    {
                        if (lines[i].Compare(erecs[(i - 1 + count) % count], erecs[i]) <= 0.0)
                        {
                            noMoreRemoved = false;
                            // The corner before the removed line is recomputed as the meeting
                            // point of its two neighbours, so the corner list stays in step with
                            // the line list.
                            erecs[(i - 1 + count) % count] = lines[(i - 1 + count) % count].
                                    ClosestPoint(lines[(i + 1) % count]).Value;
                            lines.RemoveAt(i);
                            erecs.RemoveAt(i);
                            break;
                        }
                    }
                    if (noMoreRemoved)
                        break;
                }
                // The first corner is repeated to close the output ring.
                if (erecs.Count > 1)
                    erecs.Add(erecs[0]);
                return erecs;
            }
            else
            {
                // Open polyline: one shifted line per segment, with lines.Count - 1 interior
                // corners.
                List<DirectedLineZ> lines = new List<DirectedLineZ>();
                List<SPoint3D> erecs = new List<SPoint3D>();
                DirectedLineZ shifted;
                for (int i = 0; i < pts.Count - 1; i++)
                {
                    shifted = new DirectedLineZ(pts[i], pts[i + 1]);
                    shifted.ShiftLeft(side);
                    lines.Add(shifted);
                }
                for (int i = 0; i < lines.Count - 1; i++)
                    erecs.Add(lines[i].ClosestPoint(lines[i + 1]).Value);

                // The first and last lines are shifted along their own direction by amounts taken
                // from their ordinates of the neighbouring corner.
                if ((lines.Count > 1) && (erecs.Count > 1))
                {
                    lines[0].Shift(lines[0].Ordinate(erecs[0]) - lines[0].EndOrdinate);
                    lines[lines.Count - 1].Shift(lines[lines.Count - 1].Ordinate(erecs[erecs.Count - 1]));
                }

                // Trims end lines whose corner falls outside their extent, and removes interior
                // lines whose corners cross. It repeats until a pass removes no interior line.
                while (true)
                {
                    bool removedLine = false;

                    if ((lines.Count > 0) && (erecs.Count > 0))
                    {
                        DirectedLineZ firstLine = lines[0];
                        SPoint3D firstErec = erecs[0];
                        // A corner before the first line's start means the line has been
                        // swallowed. It is dropped, and the corner becomes the start of the new
                        // first line.
                        if (firstLine.Ordinate(firstErec) < 0.0)
                        {
                            lines.RemoveAt(0);
                            erecs.RemoveAt(0);
                            if (lines.Count > 0)
                            {
                                lines[0].Start = firstErec;
                            }
                        }
                        // removedLine is still false at this point, so this continue never fires. The end
                        // trimming and interior passes run in the same iteration.
                        if (removedLine) continue;
                    }
                    if ((lines.Count > 0) && (erecs.Count > 0))
                    {
                        DirectedLineZ lastLine = lines[lines.Count - 1];
                        SPoint3D lastErec = erecs[erecs.Count - 1];
                        // The same trim at the far end: a corner past the last line's EndOrdinate
                        // drops that line, and the corner becomes the end of the new last line.
                        if (lastLine.Ordinate(lastErec) > lastLine.EndOrdinate)
                        {
                            lines.RemoveAt(lines.Count - 1);
                            erecs.RemoveAt(erecs.Count - 1);
                            if (lines.Count > 0)
                            {
                                lines[lines.Count - 1].End = lastErec;
                            }
                        }
                        if (removedLine) continue;
                    }

                    // Interior lines are checked with the same corner-order test as the ring case.
                    // Only the first hit is removed per pass, then the list is rescanned.
                    for (int i = 1; i < lines.Count - 1; i++)
                    {
                        if ((lines[i].Compare(erecs[i - 1], erecs[i])) <= 0.0)
                        {
                            removedLine = true;
                            erecs[i - 1] = lines[i - 1].ClosestPoint(lines[i + 1]).Value;

                            lines.RemoveAt(i);
                            erecs.RemoveAt(i);
                            break;
                        }
                    }
                    if (!removedLine) break;
                }
                // The start of the first line and the end of the last are added around the
                // corners, so the result runs from the offset start to the offset end.
                if (lines.Count > 0)
                {
                    erecs.Insert(0, lines[0].Start);
                    erecs.Add(lines[lines.Count - 1].End);
                }
                return erecs;
            }
        }

        /// <summary>
        /// Returns a horizontal unit vector perpendicular to p1→p2, scaled by side, plus a vertical
        /// component of up.
        /// </summary>
        public static SPoint3D SideVector(SPoint3D p1, SPoint3D p2, double side, double up)
        {
            return (((p2 - p1) * SPoint3D.ZAxis).Normalize() * side + SPoint3D.ZAxis * up);
        }

        /// <summary>
        /// Squared distance from pt to a segment. The projection parameter t is clamped to the
        /// ends. If the segment is shorter than the tolerance, the nearer end is used.
        /// </summary>
        public static double SquareDistanceFromPointToLineSegment(SPoint2D pt, SPoint2D linePt1, SPoint2D linePt2)
        {
            SPoint2D seg0 = pt - linePt1;
            SPoint2D segv = linePt2 - linePt1;

            double len2 = segv.Dot(segv);
            // len2 is a squared length, yet it is compared with TOLERANCE2D unsquared.
            if (Math.Abs(len2) < Parameters.TheParameters.TOLERANCE2D)    // length of line is nearly 0
                return Math.Min((pt - linePt1).LengthSquared(), (pt - linePt2).LengthSquared());

            // t is the projection parameter: 0 at linePt1 and 1 at linePt2.
            double t = seg0.Dot(segv) / len2;
            if (t <= 0.0)
                return seg0.Dot(seg0);
            if (t >= 1.0)
                return (pt - linePt2).Dot(pt - linePt2);
            // Interior case by Pythagoras: the squared offset minus the squared projected length.
            // Example: pt=(1,1) on (0,0)-(2,0) gives t=0.5 and 2 - 0.25·4 = 1.
            return seg0.Dot(seg0) - t * t * len2;
        }

        /// <summary>
        /// The 3D overload also returns the closest point in intp. The other overloads rely on it.
        /// </summary>
        public static double SquareDistanceFromPointToLineSegment(SPoint3D pt, SPoint3D linePt1, SPoint3D linePt2, out SPoint3D intp)
        {
            SPoint3D seg0 = pt - linePt1;
            SPoint3D segv = linePt2 - linePt1;

            double len2 = segv.Dot(segv);
            // For a degenerate segment the nearer end is returned, and a tie goes to linePt2.
            if (Math.Abs(len2) < Parameters.TheParameters.TOLERANCE2D)    // length of line is nearly 0
            {
                double d1 = (pt - linePt1).LengthSquared();
                double d2 = (pt - linePt2).LengthSquared();
                if (d1 < d2)
                {
                    intp = linePt1;
                    return d1;
                }
                else
                {
                    intp = linePt2;
                    return d2;
                }
            }

            double t = seg0.Dot(segv) / len2;

            if (t <= 0.0)
            {
                intp = linePt1;
                return seg0.Dot(seg0);
            }
            if (t >= 1.0)
            {
                intp = linePt2;
                return (pt - linePt2).Dot(pt - linePt2);
            }
            // Interior foot of the perpendicular.
            intp = linePt1 + segv * t;
            return seg0.Dot(seg0) - t * t * len2;
        }

        /// <summary>
        /// The 2D overload that also reports the closest point in intp.
        /// </summary>
        public static double SquareDistanceFromPointToLineSegment(SPoint2D pt, SPoint2D linePt1, SPoint2D linePt2, out SPoint2D intp)
        {
            SPoint2D seg0 = pt - linePt1;
            SPoint2D segv = linePt2 - linePt1;

            double len2 = segv.Dot(segv);
            // This overload tests degeneracy against TOLERANCE3D, while the 2D overload without
            // intp uses TOLERANCE2D.
            if (Math.Abs(len2) < Parameters.TheParameters.TOLERANCE3D)    // length of line is nearly 0
            {
                double d1 = (pt - linePt1).LengthSquared();
                double d2 = (pt - linePt2).LengthSquared();
                if (d1 < d2)
                {
                    intp = linePt1;
                    return d1;
                }
                else
                {
                    intp = linePt2;
                    return d2;
                }
            }

            double t = seg0.Dot(segv) / len2;

            if (t <= 0.0)
            {
                intp = linePt1;
                return seg0.Dot(seg0);
            }
            if (t >= 1.0)
            {
                intp = linePt2;
                return (pt - linePt2).Dot(pt - linePt2);
            }
            intp = linePt1 + segv * t;
            // The difference can round slightly below zero for a point on the segment, so it is
            // clamped at 0.
            return Math.Max(0, seg0.Dot(seg0) - t * t * len2);
        }

        /// <summary>
        /// Squared distance between two 2D segments, taken as the smallest of the four
        /// end-point-to-other-segment distances.
        /// </summary>
        public static double SquareDistanceBetweenSegments(SPoint2D line1Pt1, SPoint2D line1Pt2,
                        SPoint2D line2Pt1, SPoint2D line2Pt2)
        {
            double minDistance = double.MaxValue;
            minDistance =
                        Math.Min(minDistance, SquareDistanceFromPointToLineSegment(line1Pt1, line2Pt1, line2Pt2));
            // An exact zero cannot be improved, so the remaining checks are skipped.
            if (minDistance == 0) return minDistance;

            minDistance =
                       Math.Min(minDistance, SquareDistanceFromPointToLineSegment(line1Pt2, line2Pt1, line2Pt2));
            if (minDistance == 0) return minDistance;

            minDistance =
                      Math.Min(minDistance, SquareDistanceFromPointToLineSegment(line2Pt1, line1Pt1, line1Pt2));
            if (minDistance == 0) return minDistance;

            minDistance =
                      Math.Min(minDistance, SquareDistanceFromPointToLineSegment(line2Pt2, line1Pt1, line1Pt2));

            return minDistance;
        }

        /// <summary>
        /// The 3D counterpart. The closest points returned through intp are discarded.
        /// </summary>
        public static double SquareDistanceBetweenSegments(SPoint3D line1Pt1, SPoint3D line1Pt2,
                        SPoint3D line2Pt1, SPoint3D line2Pt2)
        {
            double minDistance = double.MaxValue;
            SPoint3D intp;
            minDistance =
                        Math.Min(minDistance, SquareDistanceFromPointToLineSegment(line1Pt1, line2Pt1, line2Pt2, out intp));

            if (minDistance == 0) return minDistance;

            minDistance =
                       Math.Min(minDistance, SquareDistanceFromPointToLineSegment(line1Pt2, line2Pt1, line2Pt2, out intp));
            if (minDistance == 0) return minDistance;

            minDistance =
                      Math.Min(minDistance, SquareDistanceFromPointToLineSegment(line2Pt1, line1Pt1, line1Pt2, out intp));
            if (minDistance == 0) return minDistance;
            minDistance =
                      Math.Min(minDistance, SquareDistanceFromPointToLineSegment(line2Pt2, line1Pt1, line1Pt2, out intp));
            return minDistance;
        }

        /// <summary>
        /// Smallest squared distance from pt to any vertex (not to edges). An empty enumeration
        /// returns double.MaxValue.
        /// </summary>
        public static double SquareDistanceBetween(SPoint2D pt, IVertexEnumerable2D vtxes)
        {
            double minDist = double.MaxValue;
            foreach (SPoint2D v in vtxes.Vertices2D)
            {
                minDist = Math.Min(minDist, (pt - v).LengthSquared());
                if (minDist == 0)
                    return minDist;
            }
            return minDist;
        }

        /// <summary>
        /// 3D vertex version, with the same double.MaxValue result for no vertices.
        /// </summary>
        public static double SquareDistanceBetween(SPoint3D pt, IVertexEnumerable vtxes)
        {
            double minDist = double.MaxValue;
            foreach (SPoint3D v in vtxes.Vertices)
            {
                minDist = Math.Min(minDist, (pt - v).LengthSquared());
                if (minDist == 0)
                    return minDist;
            }
            return minDist;
        }

        /// <summary>
        /// Smallest squared distance from pt to any segment of the line string. Zero vertices and a
        /// single vertex both return double.MaxValue, because there is no segment to measure.
        /// </summary>
        public static double SquareDistanceBetween(SPoint2D pt, LineString ls)
        {
            double minDist = double.MaxValue;
            int vertexCount = ls.VertexCount;
            if (vertexCount == 0)
                return minDist;
            SPoint2D pt1 = ls[0];
            for (int i = 0; i < vertexCount - 1; i++)
            {
                SPoint2D pt2 = ls[i + 1];
                minDist = Math.Min(minDist, SquareDistanceFromPointToLineSegment(pt, pt1, pt2));
                if (minDist == 0)
                    return minDist;
                pt1 = pt2;
            }
            return minDist;
        }

        /// <summary>
        /// 3D counterpart over LineStringZ segments.
        /// </summary>
        public static double SquareDistanceBetween(SPoint3D pt, LineStringZ ls)
        {
            double minDist = double.MaxValue;
            int vertexCount = ls.VertexCount;
            if (vertexCount == 0)
                return minDist;
            SPoint3D pt1 = ls[0];
            for (int i = 0; i < vertexCount - 1; i++)
            {
                SPoint3D pt2 = ls[i + 1];
                SPoint3D intp;
                minDist = Math.Min(minDist, SquareDistanceFromPointToLineSegment(pt, pt1, pt2, out intp));
                if (minDist == 0)
                    return minDist;
                pt1 = pt2;
            }
            return minDist;
        }

        /// <summary>
        /// find the nearest segment and point on it
        /// </summary>
        public static double SquareDistanceBetween(SPoint3D pt, LineStringZ ls, out SPoint3D ptNear, out int segmentIndex)
        {
            // With no segment, ptNear stays pt and segmentIndex stays -1, and the method returns
            // double.MaxValue.
            ptNear = pt;
            segmentIndex = -1;
            double minDist = double.MaxValue;
            int vertexCount = ls.VertexCount;
            if (vertexCount == 0)
                return minDist;
            SPoint3D pt1 = ls[0];
            for (int i = 0; i < vertexCount - 1; i++)
            {
                SPoint3D pt2 = ls[i + 1];
                SPoint3D intp;
                double q = SquareDistanceFromPointToLineSegment(pt, pt1, pt2, out intp);
                // The strict comparison keeps the earliest segment when two segments are equally
                // near.
                if (q < minDist)
                {
                    minDist = q;
                    segmentIndex = i;
                    ptNear = intp;
                }
                if (minDist == 0)
                    return minDist;
                pt1 = pt2;
            }
            return minDist;
        }

        /// <summary>
        /// find the nearest segment and point on it
        /// </summary>
        public static double SquareDistanceBetween(SPoint2D pt, IList<SPoint2D> ls, out SPoint2D ptNear, out int segmentIndex)
        {
            // 2D list version, with the same default outputs and the same tie rule.
            ptNear = pt;
            segmentIndex = -1;
            double minDist = double.MaxValue;
            int vertexCount = ls.Count;
            if (vertexCount == 0)
                return minDist;
            SPoint2D pt1 = ls[0];
            for (int i = 0; i < vertexCount - 1; i++)
            {
                SPoint2D pt2 = ls[i + 1];
                SPoint2D intp;
                double q = SquareDistanceFromPointToLineSegment(pt, pt1, pt2, out intp);
                if (q < minDist)
                {
                    minDist = q;
                    segmentIndex = i;
                    ptNear = intp;
                }
                if (minDist == 0)
                    return minDist;
                pt1 = pt2;
            }
            return minDist;
        }

        /// <summary>
        /// Tests every segment pair of the two line strings, which costs (n1-1)·(n2-1) segment-pair
        /// checks. It stops early on an exact zero.
        /// </summary>
        public static double SquareDistanceBetween(LineString ls1, LineString ls2)
        {
            double minDist = double.MaxValue;
            int vertexCount1 = ls1.VertexCount;
            int vertexCount2 = ls2.VertexCount;
            if (vertexCount1 == 0 || vertexCount2 == 0)
                return minDist;
            SPoint2D pt11 = ls1[0];
            for (int i1 = 0; i1 < vertexCount1 - 1; i1++)
            {
                SPoint2D pt12 = ls1[i1 + 1];
                // The inner walk restarts from the first vertex of ls2 for each segment of ls1.
                SPoint2D pt21 = ls2[0];
                for (int i2 = 0; i2 < vertexCount2 - 1; i2++)
                {
                    SPoint2D pt22 = ls2[i2 + 1];
                    minDist = Math.Min(minDist, SquareDistanceBetweenSegments(pt11, pt12, pt21, pt22));
                    if (minDist == 0)
                        return minDist;
                    pt21 = pt22;
                }
                pt11 = pt12;
            }
            return minDist;
        }

        /// <summary>
        /// 3D counterpart over LineStringZ segments.
        /// </summary>
        public static double SquareDistanceBetween(LineStringZ ls1, LineStringZ ls2)
        {
            double minDist = double.MaxValue;
            int vertexCount1 = ls1.VertexCount;
            int vertexCount2 = ls2.VertexCount;
            if (vertexCount1 == 0 || vertexCount2 == 0)
                return minDist;
            SPoint3D pt11 = ls1[0];
            for (int i1 = 0; i1 < vertexCount1 - 1; i1++)
            {
                SPoint3D pt12 = ls1[i1 + 1];
                SPoint3D pt21 = ls2[0];
                for (int i2 = 0; i2 < vertexCount2 - 1; i2++)
                {
                    SPoint3D pt22 = ls2[i2 + 1];
                    minDist = Math.Min(minDist, SquareDistanceBetweenSegments(pt11, pt12, pt21, pt22));
                    if (minDist == 0)
                        return minDist;
                    pt21 = pt22;
                }
                pt11 = pt12;
            }
            return minDist;
        }

        public static Geometry ConvexHullFromPoints(IEnumerable<SPoint3D> pts)
        {
            BoundingBox bb = new BoundingBox();
            bb.Empty = true;
            foreach (SPoint3D pt in pts)
                bb.UnionWithSPoint3D(pt);

            FacetIndexer fi = new FacetIndexer(bb, 16, 16, 16);
            TinZ tin = new TinZ();
            return (tin);
        }

        /// <summary>
        /// Graham-scan convex hull. The result is a closed vertex list whose first point is
        /// repeated at the end.
        /// </summary>
        public static List<SPoint2D> ConvexHullFromPoints(List<SPoint2D> points)
        {
            List<SPoint2D> result = new List<SPoint2D>();
            // With fewer than three points, the input is copied and closed if it has two distinct
            // ends.
            if (points.Count < 3)
            {
                result.AddRange(points);
                if (result.Count > 1 && result[0] != result[result.Count - 1])
                    result.Add(result[0]);
                return result;
            }
            SPoint2D tp = points[0];
            SPoint2D tp1 = points[0];

            // tp ends as the highest point, preferring larger X on ties. tp1 ends as the lowest
            // point, preferring smaller X on ties, and is the pivot of the angular sort.
            foreach (SPoint2D pt in points)
            {
                if (pt.Y > tp.Y)
                    tp = pt;
                else if (pt.Y == tp.Y && pt.X > tp.X)
                    tp = pt;

                if (pt.Y < tp1.Y)
                    tp1 = pt;
                else if (pt.Y == tp1.Y && pt.X < tp1.X)
                    tp1 = pt;

            }
            // Equal top and bottom Y means every point shares one Y. The hull is then the segment
            // between the smallest and largest X.
            if (tp.Y == tp1.Y)
            {
                foreach (SPoint2D pt in points)
                {
                    if (pt.X > tp.X)
                        tp = pt;
                    if (pt.X < tp1.X)
                        tp1 = pt;
                }
                result.Add(tp);
                if (tp1.X != tp.X)
                    result.Add(tp1);
                result.Add(result[0]);
                return result;
            }
            result.AddRange(points);
            // The sort puts the pivot first, since its zero vector is shortest among ties, and
            // orders the other points by angle around it.
            result.Sort(new PivotAngleComparer(tp1));
            int count = 0;
            // Walks triples. A right turn removes the middle point and steps back to re-check, and
            // a left turn advances. The loop ends when no triple is left.
            while (true)
            {
                if (result.Count <= 2) break;
                if (count >= result.Count - 2) break;
                SPoint2D p1 = result[count];
                SPoint2D p2 = result[count + 1];
                SPoint2D p3 = result[(count + 2) % result.Count];
                // q is the 2D cross product of p3-p2 and p1-p2. Example: p1=(0,0), p2=(1,0),
                // p3=(1,1) gives q=1 > 0, so p2 is kept.
                double q = ((p3 - p2) * (p1 - p2));
                if (q < 0)
                {
                    result.RemoveAt(count + 1);
                    if (count > 0) count--;
                }
                else if (q > 0)
                {
                    count++;
                }
                else
                {
                    // colinear points
                    if (p3.DistanceTo(p1) > p2.DistanceTo(p1))
                    {
                        // For collinear triples the nearer point is removed and the farther one
                        // kept. Exact duplicates take the second branch and lose p3.
                        result.RemoveAt(count + 1);
                        if (count > 0) count--;
                    }
                    else
                    {
                        result.RemoveAt((count + 2) % result.Count);
                        if (count > 0) count--;
                    }
                }
            }
            // The first point is repeated to close the hull.
            result.Add(result[0]);
            return result;

        }

        /// <summary>
        /// returns the approximation as Triangle Strip ie :
        /// if A,B,C and D are the buffered vertices Result = A,B,C,C,B,D
        /// holes are also absent
        /// </summary>
        public static List<SPoint2D> BufferredPoints(IEnumerable<SPoint2D> en, double buffer = 0, int bufferRes = 6)
        {
            List<SPoint2D> result = new List<SPoint2D>();
            if (buffer == 0)
                result.AddRange(en);
            else
                result.AddRange(PointsAbout(en, buffer, bufferRes));
            return result;
        }

        /// <summary>
        /// returns the approximation as a Convex Hull with holes excluded from analysis
        /// </summary>
        public static Polygon ConvexHullAsPolyFromEnumerator(IEnumerable<SPoint2D> en, double buffer = 0,
            int bufferRes = 6)
        {

            // With buffer 0 the hull is taken over the raw points, otherwise over the buffered
            // points, so the hull grows by about buffer.
            Polygon result = new Polygon();
            List<SPoint2D> lpoints = new List<SPoint2D>();
            if (buffer == 0)
                lpoints.AddRange(en);
            else
                lpoints.AddRange(PointsAbout(en, buffer, bufferRes));

            // The hull's closing point comes with it, so the exterior ring is closed.
            result._ExteriorRing.LineVertices.AddRange(ConvexHullFromPoints(lpoints));
            return result;
        }

        /// <summary>
        /// Yields count+1 points at radius around pt. First comes the point at angle π, then count
        /// points at even angles starting at 0. Example: count 4 gives offsets (-r,0), (r,0),
        /// (0,r), (-r,0), (0,-r).
        /// </summary>
        public static IEnumerable<SPoint2D> PointsAbout(SPoint2D pt, double radius, int count)
        {
            for (int i = -1; i < count; i++)
            {
                if (i == -1)
                {
                    yield return pt - new SPoint2D(radius, 0);
                    continue;
                }
                // The angle step is 2π/count, so i = 0 is due east of pt.
                double dx = radius * Math.Cos(i * 2 * Math.PI / count);
                double dy = radius * Math.Sin(i * 2 * Math.PI / count);
                yield return pt + new SPoint2D(dx, dy);
            }
        }
        /// <summary>
        /// The strip A,B,C,C,B,D of one segment buffered by radius: A and B lie either side of a, C and D
        /// either side of b.
        /// </summary>
        private static IEnumerable<SPoint2D> ExtrusionOfSinglePoint(SPoint2D a, SPoint2D b, double radius)
        {
            SPoint2D d = b - a;
            double len = Math.Sqrt(d.X * d.X + d.Y * d.Y);
            // A zero-length segment yields nothing. Otherwise n is the segment's perpendicular
            // scaled to radius. Example: a=(0,0), b=(2,0), r=1 gives n=(0,1).
            if (len == 0) yield break;
            SPoint2D n = new SPoint2D(-d.Y * radius / len, d.X * radius / len);
            yield return a + n;
            yield return a - n;
            yield return b + n;
            yield return b + n;
            yield return a - n;
            yield return b - n;
        }
        /// <summary>
        /// Triangle strip approximation
        /// if A,B,C and D are the buffered vertices Result = A,B,C,C,B,D
        /// holes are also absent
        /// </summary>
        public static IEnumerable<SPoint2D> PointsAbout(IEnumerable<SPoint2D> pts, double radius, int count)
        {
            // The first pass yields a circle around the first point, then one six-point strip per
            // segment. The second pass adds circles around every later point. Because pts is
            // enumerated twice, it must give the same sequence both times.
            SPoint2D prev = SPoint2D.Zero;
            bool bFirstTime = true;
            foreach (SPoint2D pt in pts)
            {
                if (bFirstTime)
                {
                    bFirstTime = false;
                    foreach (SPoint2D x in PointsAbout(pt, radius, count))
                        yield return x;
                }
                else
                {
                    // prev is the previous point, so each strip covers the segment that ends at
                    // pt.
                    foreach (SPoint2D x in ExtrusionOfSinglePoint(prev, pt, radius))
                    {
                        yield return x;
                    }
                }
                prev = pt;
            }
            // The flag is reset so the second pass can skip the first point, which already has its
            // circle.
            bFirstTime = true;
            foreach (SPoint2D pt in pts)
            {
                if (bFirstTime)
                {
                    bFirstTime = false;
                    continue;
                }

                foreach (SPoint2D x in PointsAbout(pt, radius, count))
                    yield return x;
            }
        }

        /// <summary>
        /// Wraps the 2D hull of lst as the exterior ring of a new polygon.
        /// </summary>
        public static Polygon ConvexHullAsPolyFromPoints(List<SPoint2D> lst)
        {
            Polygon poly = new Polygon();
            poly._ExteriorRing.LineVertices = (Point2DList)(ConvexHullFromPoints(lst));
            return poly;
        }


        /// <summary>
        /// Keeps the first point, then each point at least delta from the last kept point, and the
        /// end point whenever it differs from the last kept point, so the line still ends where it
        /// did.
        /// </summary>
        public static Point3DList FilterDistance(Point3DList pts, double delta)
        {
            // Lists of two or fewer points are returned as the same object, unfiltered.
            if (pts.Count <= 2)
                return pts;
            Point3DList filtered = new Point3DList();
            // delta is squared so it can be compared with squared distances without square roots.
            delta *= delta;
            filtered.Add(pts[0]);
            SPoint3D last = pts[0];
            double d = 0;
            for (int i = 1; i < pts.Count; i++)
            {
                d = (pts[i] - last).LengthSquared();
                // Example: points (0,0), (0.5,0), (1.2,0), (1.5,0) with delta 1. (1.2,0) is kept
                // at squared distance 1.44, and (1.5,0) is kept as the end point, giving (0,0),
                // (1.2,0), (1.5,0).
                if (d >= delta || (d > 0 && i == pts.Count - 1))
                {
                    last = pts[i];
                    filtered.Add(last);
                }
            }
            if (filtered.Count > 1 && d < delta / 5)
            {
                filtered.RemoveAt(filtered.Count - 1);
                filtered.Add(pts[pts.Count - 1]);
            }
            return filtered;
        }

        /// <summary>
        /// 2D version with the same rules. Short input is returned as the same list.
        /// </summary>
        public static IList<SPoint2D> FilterDistance(IList<SPoint2D> pts, double delta)
        {
            if (pts.Count <= 2)
                return pts;
            List<SPoint2D> filtered = new List<SPoint2D>();
            delta *= delta;
            filtered.Add(pts[0]);
            SPoint2D last = pts[0];
            double d = 0;
            for (int i = 1; i < pts.Count; i++)
            {
                d = (pts[i] - last).LengthSquared();
                if (d >= delta || (d > 0 && i == pts.Count - 1))
                {
                    last = pts[i];
                    filtered.Add(last);
                }
            }
            if (filtered.Count > 1 && d < delta / 5)
            {
                filtered.RemoveAt(filtered.Count - 1);
                filtered.Add(pts[pts.Count - 1]);
            }

            return filtered;
        }

        /// <summary>
        /// Drops vertices where the line barely changes direction and keeps the first and last
        /// points. delta acts like the sine of the smallest turn that is kept. Lists of three or
        /// fewer points are returned unchanged.
        /// </summary>
        public static IList<SPoint2D> Thin(IList<SPoint2D> pts, double delta)
        {
            if (pts.Count <= 3)
                return pts;
            delta *= delta;
            List<SPoint2D> ned;
            SPoint2D current, prev;
            ned = new List<SPoint2D>();
            ned.Add(pts[0]);
            prev = pts[0];
            current = pts[1];
            SPoint2D current_vector = current - prev;
            double current_length = current_vector.LengthSquared();
            // Vectors with squared length under delta²/1e10 are treated as too short to give a
            // direction.
            double tol = delta / 10000000000;
            for (int i = 2; i < pts.Count; i++)
            {
                SPoint2D pt = pts[i];
                SPoint2D pt_vector = pt - current;
                double pt_length = pt_vector.LengthSquared();
                double dist;
                // When either vector is too short, the candidate vertex is skipped without an
                // angle test.
                if (current_length > tol && pt_length > tol)
                {
                    // dist becomes the signed squared cosine of the angle between the chord from
                    // the last kept vertex and the next segment, so a reversal gives a negative
                    // value.
                    dist = current_vector.Dot(pt_vector);
                    dist *= Math.Abs(dist);
                    dist = dist / current_length / pt_length;
                    // Keeps pts[i-1] when 1 - cos² (that is, sin²) reaches delta², or when the
                    // direction reverses. Example: delta 0.1, chord (1,0), next (1,0.05): 1 -
                    // 0.9975 = 0.0025 < 0.01, so the vertex is dropped.
                    if (1.0 - dist >= delta)
                    {
                        prev = pts[i - 1];
                        ned.Add(prev);
                        current = pt;
                        current_vector = current - prev;
                        current_length = current_vector.LengthSquared();
                    }
                    else
                    {
                        // Dropping a vertex extends the chord from the same kept vertex to pt, so
                        // small turns add up until they pass the threshold.
                        current = pt;
                        current_vector = current - prev;
                        current_length = current_vector.LengthSquared();
                    }
                }
                else
                {
                    current = pt;
                    current_vector = current - prev;
                    current_length = current_vector.LengthSquared();
                }
            }
            // current ends as the last input point, so the line keeps its end.
            ned.Add(current);
            return ned;
        }

        /// <summary>
        /// 3D version of Thin.
        /// </summary>
        public static IList<SPoint3D> Thin(IList<SPoint3D> pts, double delta)
        {
            if (pts.Count <= 3)
                return pts;
            delta *= delta;
            List<SPoint3D> ned;
            SPoint3D current, prev;
            ned = new List<SPoint3D>();
            ned.Add(pts[0]);
            prev = pts[0];
            current = pts[1];
            SPoint3D current_vector = current - prev;
            double current_length = current_vector.LengthSquared();
            // The 3D version's short-vector threshold is delta²/100, much coarser than the 2D one.
            double tol = delta / 100;
            for (int i = 2; i < pts.Count; i++)
            {
                SPoint3D pt = pts[i];
                SPoint3D pt_vector = pt - current;
                double pt_length = pt_vector.LengthSquared();
                double dist;
                if (current_length > tol && pt_length > tol)
                {
                    dist = current_vector.Dot(pt_vector);
                    dist *= Math.Abs(dist);
                    dist = dist / current_length / pt_length;
                    if (1.0 - dist >= delta)
                    {
                        prev = pts[i - 1];
                        ned.Add(prev);
                        current = pt;
                        current_vector = current - prev;
                        current_length = current_vector.LengthSquared();
                    }
                    else
                    {
                        current = pt;
                        current_vector = current - prev;
                        current_length = current_vector.LengthSquared();
                    }
                }
                else
                {
                    current = pt;
                    current_vector = current - prev;
                    current_length = current_vector.LengthSquared();
                }
            }
            ned.Add(current);
            return ned;
        }


        /// <summary>
        /// Offsets a 2D line string by distance on one side using PointsOnSide at each vertex. It
        /// rounds convex corners, and an open line gets a cap at each end. Points closer than
        /// distance/5 are filtered out first.
        /// </summary>
        public static List<SPoint2D> DilateLineString(List<SPoint2D> inPoints, double distance)
        {
            List<SPoint2D> filteredPoints = new List<SPoint2D>();
            List<SPoint2D> outPoints = new List<SPoint2D>();
            // Filtering prevents very short segments, whose direction would be unstable in
            // PointsOnSide.
            filteredPoints = (Point2DList)(FilterDistance(inPoints, distance / 5.0));

            if (filteredPoints.Count == 0)
                return outPoints;

            // A single point gives two PointsOnSide corners built from axis-aligned neighbours
            // around it.
            if (filteredPoints.Count == 1)
            {
                outPoints.AddRange(PointsOnSide(filteredPoints[0] - new SPoint2D(distance, 0), filteredPoints[0],
                        filteredPoints[0] + new SPoint2D(0, distance), distance));
                outPoints.AddRange(PointsOnSide(filteredPoints[0] - new SPoint2D(0, distance), filteredPoints[0],
                        filteredPoints[0] + new SPoint2D(-distance, 0), distance));
                return outPoints;
            }

            // For a closed ring, each vertex uses its wrapped neighbours, and the closing
            // duplicate is skipped. The output is then closed by repeating its first point.
            if (filteredPoints[0] == filteredPoints[filteredPoints.Count - 1])
            {
                for (int i = 0; i < filteredPoints.Count - 1; i++)
                {
                    SPoint2D prev, next;
                    if (i == 0)
                        prev = filteredPoints[filteredPoints.Count - 2];
                    else
                        prev = filteredPoints[i - 1];
                    next = filteredPoints[(i + 1) % filteredPoints.Count];
                    outPoints.AddRange(PointsOnSide(prev, filteredPoints[i], next, distance));
                }
                if (outPoints.Count > 0)
                    outPoints.Add(outPoints[0]);
                return outPoints;
            }
            else
            {
                // The start gets a made-up previous point, offset perpendicular to the first
                // segment, so PointsOnSide rounds a cap at the first vertex.
                outPoints.AddRange(PointsOnSide(filteredPoints[0] + (filteredPoints[1] - filteredPoints[0]).Rotate90CCW(),
                        filteredPoints[0], filteredPoints[1], distance));
                // Interior vertices use their real neighbours.
                for (int i = 1; i < filteredPoints.Count - 1; i++)
                {
                    outPoints.AddRange(PointsOnSide(filteredPoints[i - 1], filteredPoints[i],
                            filteredPoints[i + 1], distance));
                }
                SPoint2D prev = filteredPoints[filteredPoints.Count - 2];
                SPoint2D final = filteredPoints[filteredPoints.Count - 1];
                // The end cap uses a made-up next point, offset perpendicular to the last segment.
                outPoints.AddRange(PointsOnSide(prev, final, final + (final - prev).Rotate90CCW(), distance));
                return outPoints;
            }
        }

        /// <summary>
        /// Four PointsOnSide corners built from axis-aligned neighbours around pt, concatenated
        /// into one outline.
        /// </summary>
        public static List<SPoint2D> DilatePoint(SPoint2D pt, double distance)
        {
            List<SPoint2D> outPoints = new List<SPoint2D>();
            outPoints.AddRange(PointsOnSide(pt - new SPoint2D(distance, 0), pt,
                         pt + new SPoint2D(0, distance), distance));
            outPoints.AddRange(PointsOnSide(pt - new SPoint2D(0, distance), pt,
                         pt + new SPoint2D(-distance, 0), distance));
            outPoints.AddRange(PointsOnSide(pt + new SPoint2D(distance, 0), pt,
                         pt + new SPoint2D(0, -distance), distance));
            outPoints.AddRange(PointsOnSide(pt + new SPoint2D(0, distance), pt,
                         pt + new SPoint2D(distance, 0), distance));
            return outPoints;
        }

        /// <summary>
        /// The same offsetting as DilateLineString, but an open line is walked from its end back to
        /// its start, so the offset falls on the opposite side. Unlike the forward version, it
        /// filters with the full distance and does not close a ring's output.
        /// </summary>
        public static List<SPoint2D> DilateLineStringReverse(List<SPoint2D> inPoints,
                double distance)
        {
            IList<SPoint2D> filteredPoints;
            List<SPoint2D> outPoints = new List<SPoint2D>();

            // Filtering here uses distance itself rather than distance/5.
            filteredPoints = FilterDistance(inPoints, distance);
            if (filteredPoints.Count == 0)
            {
                return outPoints;
            }

            if (filteredPoints.Count == 1)
            {
                outPoints.AddRange(PointsOnSide(filteredPoints[0] + new SPoint2D(distance, 0), filteredPoints[0],
                        filteredPoints[0] + new SPoint2D(0, -distance), distance));
                outPoints.AddRange(PointsOnSide(filteredPoints[0] + new SPoint2D(0, distance), filteredPoints[0],
                        filteredPoints[0] + new SPoint2D(distance, 0), distance));
            }
            else
            {
                if (filteredPoints[0] == filteredPoints[filteredPoints.Count - 1])
                {
                    // The ring wraps from the last vertex back to the first, skipping the
                    // closing duplicate.
                    for (int i = 0; i < filteredPoints.Count - 1; i++)
                    {
                        SPoint2D prev, next;
                        if (i == 0)
                            prev = filteredPoints[filteredPoints.Count - 2];
                        else
                            prev = filteredPoints[i - 1];
                        next = filteredPoints[(i + 1) % filteredPoints.Count];
                        outPoints.AddRange(PointsOnSide(prev, filteredPoints[i], next, distance));
                    }
                }
                else
                {
                    // The end cap comes first, using a made-up neighbour perpendicular to the last
                    // segment, and then the vertices follow in reverse order.
                    SPoint2D final = filteredPoints[filteredPoints.Count - 1];
                    SPoint2D prev = filteredPoints[filteredPoints.Count - 2];
                    outPoints.AddRange(PointsOnSide(final + (prev - final).Rotate90CCW(), final, prev,
                            distance));

                    for (int i = filteredPoints.Count - 2; i >= 1; i--)
                    {
                        outPoints.AddRange(PointsOnSide(filteredPoints[i + 1], filteredPoints[i],
                                filteredPoints[i - 1], distance));
                    }
                    // The cap at the original first vertex finishes the reversed walk.
                    outPoints.AddRange(PointsOnSide(filteredPoints[1], filteredPoints[0],
                            filteredPoints[0] + (filteredPoints[0] - filteredPoints[1]).Rotate90CCW(), distance));
                }
            }
            return outPoints;
        }

        /// <summary>
        /// Offset points at vertex p2 for the path p1→p2→p3 at the given distance. It returns
        /// either one point where the two offset lines meet, or an arc of points between the two
        /// offsets.
        /// </summary>
        public static List<SPoint2D> PointsOnSide(SPoint2D p1, SPoint2D p2, SPoint2D p3,
                double distance)
        {
            List<SPoint2D> outPoints = new List<SPoint2D>();
            SPoint2D c1, c2;
            int i;
            double len_ab, len_bc;
            SPoint2D icp;

            SPoint2D c1p2 = p2 - p1;
            len_ab = c1p2.Length();
            SPoint2D c2p3 = p3 - p2;
            len_bc = c2p3.Length();
            SPoint2D c1p3 = p3 - p1;
            double len = c1p3.Length();

            // c1 and c2 are the rotated segment directions scaled to length distance, that is, the
            // offset vectors of the incoming and outgoing segments.
            c1 = c1p2.Rotate90CW();
            c1 = c1 / len_ab * distance;
            c2 = c2p3.Rotate90CW();
            c2 = c2 / len_bc * distance;

            // When c1 × c2 is not positive and p3 is not back at p1, the offset lines meet on this
            // side, so a single meeting point is used. Otherwise the side opens up and an arc
            // fills the gap.
            if (len > Parameters.TheParameters.TOLERANCE2D && (c1 * c2) <= 0.0)
            {
                double denominator = c1p2.Dot(c2);
                // The component of c2 along the first segment is about zero, so the segments are
                // parallel, either straight on or doubling back, and p2 + c1 is used.
                if (Math.Abs(denominator / len_ab) < Parameters.TheParameters.TOLERANCE2D)
                {   // then there is 180 degrees turn at p2
                    outPoints.Add(p2 + c1);
                }
                else
                {
                    double numerator = denominator;
                    // k places p1 + c1 + k·(p2-p1) on the second offset line, whose points x
                    // satisfy (x - p2 - c2)·c2 = 0 because c2 is perpendicular to segment two.
                    // Solving that gives this expression.
                    double k = (numerator + ((c2 - c1).Dot(c2))) / denominator;

                    outPoints.Add(p1 + (c1 + (c1p2 * k)));
                }
            }
            else
            {
                // The arc starts and ends at the two offset points around p2.
                outPoints.Add(p2 + c1);
                outPoints.Add(p2 + c2);
                // Each pass inserts, between every neighbouring pair, a point in their bisecting
                // direction at radius distance, so the count grows 2, 3, 5, 9, 17 and so on until
                // it reaches BUFFER_ARC_LINE_SEGMENT_COUNT.
                while (outPoints.Count < Parameters.TheParameters.BUFFER_ARC_LINE_SEGMENT_COUNT)
                {
                    for (i = 0; i < outPoints.Count - 1; i += 2)
                    {
                        icp = (outPoints[i] + outPoints[i + 1] - p2 - p2);
                        icp = icp.Normalize() * distance;
                        outPoints.Insert(i + 1, p2 + icp);
                    }
                }
            }
            return outPoints;
        }

        /// <summary>
        /// Projection parameter of pt along p1→p2, or null when it lies more than TOLERANCE3D
        /// outside [0, 1]. Values in the tolerance band are clamped. A NaN from CoefficientAlong
        /// fails every comparison and is returned as it is.
        /// </summary>
        public static double? CoefficientInRangeAlong(SPoint3D pt, SPoint3D p1, SPoint3D p2)
        {
            double tol = Parameters.TheParameters.TOLERANCE3D;
            double k = CoefficientAlong(pt, p1, p2);
            if (k < -tol)
                return null;
            if (k > 1.0 + tol)
                return null;
            // Clamping means end points that are slightly off still map exactly to 0 or 1.
            if (k < 0)
                k = 0;
            if (k > 1.0)
                k = 1.0;

            return k;
        }

        /// <summary>
        /// Projection parameter of pt along p1→p2, with 0 at p1 and 1 at p2. Example: pt=(3,4,0),
        /// p1=(0,0,0), p2=(10,0,0) gives 30/100 = 0.3.
        /// </summary>
        public static double CoefficientAlong(SPoint3D pt, SPoint3D p1, SPoint3D p2)
        {
            SPoint3D dline = p2 - p1;
            double len2 = dline.LengthSquared();
            // A degenerate segment, tested by squared length against TOLERANCE3D, returns 0 if pt
            // is at p1 and NaN otherwise.
            if (len2 < Parameters.TheParameters.TOLERANCE3D)
            {
                if (p1.DistanceTo(pt) > Parameters.TheParameters.TOLERANCE3D)
                    return double.NaN;
                else
                    return 0.0;
            }
            SPoint3D dpt = pt - p1;
            return (dpt.Dot(dline)) / len2;
        }


        /// <summary>
        /// Intersects segment p1-p2 with the plane normal·x = pn. It returns false when the segment
        /// misses, null when the segment lies in the plane (intersect is then set to p1), and true
        /// with the crossing point in intersect. On false, intersect is left unchanged.
        /// </summary>
        public static bool? IntersectPlaneAndLineSegment(SPoint3D normal,
                double pn, SPoint3D p1, SPoint3D p2,
                ref SPoint3D intersect)
        {
            double tol = Parameters.TheParameters.TOLERANCE3D;
            double v1 = p1.Dot(normal);
            double v2 = p2.Dot(normal);
            // v1 and v2 are the end values of normal·x. The segment misses when both ends lie
            // beyond the same side of pn by more than tol.
            if (!((v1 >= (pn - tol)) && (v2 <= (pn + tol))) &&
                    !((v1 <= (pn + tol)) && (v2 >= (pn - tol))))
            {
                return (false);
            }

            double dd = v2 - v1;
            // A segment nearly parallel to the plane either lies in it, giving null, or misses it,
            // giving false.
            if (Math.Abs(dd) < tol)
            {
                if (Math.Abs((pn - v1)) < tol)
                {
                    intersect = p1;
                    return null;
                }
                return (false);
            }

            else
            {
                // Example: normal (0,0,1), pn=5, p1 at z=0 and p2 at z=10 give alpha 0.5 and a
                // crossing at z=5.
                double alpha = (pn - v1) / dd;
                intersect = p1 + ((p2 - p1) * alpha);
                return (true);
            }
        }

        /// <summary>
        /// Intersects segment p1-p2 with segment v0-v1, both taken as lying in the plane with
        /// normal planeNormal. It returns the crossing point, the overlap end points for collinear
        /// segments, or null.
        /// </summary>
        public static SPoint3D[] Intersection(SPoint3D planeNormal, SPoint3D p1, SPoint3D p2,
                    SPoint3D v0, SPoint3D v1)
        {
            List<SPoint3D> lst = new List<SPoint3D>();
            double k;

            SPoint3D temp = planeNormal * (v1 - v0); // this is normal to the plane containing the segment
            SPoint3D seg = p2 - p1;
            double vn = seg.Dot(temp);

            // The segment is parallel to v0-v1 within TOLERANCE2D, so only collinear overlap can
            // produce points.
            if (Math.Abs(vn) < Parameters.TheParameters.TOLERANCE2D)
            {
                SPoint3D temp1 = v0 - p1;
                double v1xv2 = (temp1).Dot(v1 - v0);
                SPoint3D vdir = v1 - v0;
                double d = v1xv2 / vdir.Length();
                temp1 = v0 - p1;
                double dist = temp1.Length();
                // d/dist is the cosine between v0-p1 and the v0→v1 direction. Unless it is ±1
                // within tolerance, the lines are parallel but apart, and the result is null.
                if (Math.Abs(Math.Abs(d / dist) - 1.0) >= Parameters.TheParameters.TOLERANCE2D)
                {
                    return null;
                }
                // Each end point that lies within the other segment, with a tolerance band on the
                // parameter, is collected as an overlap end.
                k = CoefficientAlong(v0, p1, p2);
                if (k > (-Parameters.TheParameters.TOLERANCE2D) && k < (1.0 + Parameters.TheParameters.TOLERANCE2D))
                {
                    lst.Add(v0);

                }
                k = CoefficientAlong(v1, p1, p2);
                if (k > (-Parameters.TheParameters.TOLERANCE2D) && k < (1.0 + Parameters.TheParameters.TOLERANCE2D))
                {
                    lst.Add(v1);
                }
                k = CoefficientAlong(p1, v0, v1);
                if (k > (-Parameters.TheParameters.TOLERANCE2D) && k < (1.0 + Parameters.TheParameters.TOLERANCE2D))
                {
                    lst.Add(p1);
                }
                k = CoefficientAlong(p2, v0, v1);
                if (k > (-Parameters.TheParameters.TOLERANCE2D) && k < (1.0 + Parameters.TheParameters.TOLERANCE2D))
                {
                    lst.Add(p2);
                }
                // With three or four points collected, any point that has a near-duplicate
                // elsewhere is removed. The last copy of each group survives, because by then it
                // has no duplicate left.
                if (lst.Count > 2)
                {
                    for (int i = 0; i < lst.Count;)
                    {
                        SPoint3D pt = lst[i];
                        bool found = false;
                        for (int j = 0; j < lst.Count; j++)
                        {
                            if (i == j)
                                continue;
                            if (pt.DistanceTo(lst[j]) < Parameters.TheParameters.TOLERANCE2D)
                            {
                                found = true;
                                break;
                            }
                        }
                        if (found)
                        {
                            lst.RemoveAt(i);
                        }
                        else
                        {
                            i++;
                        }
                    }
                }
            }
            else
            {
                // The non-parallel case: k is where p1→p2 meets the line through v0 perpendicular
                // to temp. The hit is then checked to lie within v0-v1 as well.
                SPoint3D temp1 = v0 - p1;
                k = temp1.Dot(temp) / vn;
                if (k >= (-Parameters.TheParameters.TOLERANCE2D) && k <= (1.0 + Parameters.TheParameters.TOLERANCE2D))
                {
                    SPoint3D ptinter = p1 + (p2 - p1) * k;
                    temp1 = ptinter - v0;
                    seg = v1 - v0;
                    double v1xv2 = (temp1).Dot(seg);

                    // alpha is the hit's projection parameter along v0→v1. Both parameters allow
                    // TOLERANCE2D of slack at the ends.
                    double alpha = v1xv2 / seg.LengthSquared();
                    if (alpha >= (-Parameters.TheParameters.TOLERANCE2D) && alpha <= (1.0 + Parameters.TheParameters.TOLERANCE2D))
                    {
                        lst.Add(ptinter);
                    }
                }
            }
            // An empty result is reported as null rather than an empty array.
            if (lst.Count == 0)
                return null;
            return lst.ToArray();
        }

        /// <summary>
        /// 3D intersection of segments p1-p2 and q1-q2. It returns one point, two points for a
        /// collinear overlap, or null.
        /// </summary>
        public static SPoint3D[] Intersection(SPoint3D p1, SPoint3D p2,
                    SPoint3D q1, SPoint3D q2)
        {
            // Quick rejection: on any axis, both ends of p lie strictly to one side of both ends
            // of q.
            if (((p1.X < q1.X) && (p1.X < q2.X) && (p2.X < q1.X)
                    && (p2.X < q2.X)) ||
                  ((p1.X > q1.X) && (p1.X > q2.X) && (p2.X > q1.X)
                  && (p2.X > q2.X)) ||
                  ((p1.Y < q1.Y) && (p1.Y < q2.Y) && (p2.Y < q1.Y)
                  && (p2.Y < q2.Y)) ||
                  ((p1.Y > q1.Y) && (p1.Y > q2.Y) && (p2.Y > q1.Y)
                  && (p2.Y > q2.Y)) ||
                  ((p1.Z < q1.Z) && (p1.Z < q2.Z) && (p2.Z < q1.Z)
                  && (p2.Z < q2.Z)) ||
                  ((p1.Z > q1.Z) && (p1.Z > q2.Z) && (p2.Z > q1.Z)
                  && (p2.Z > q2.Z)))
            {
                return null;
            }

            SPoint3D p2p1 = p2 - p1;
            SPoint3D q2q1 = q2 - q1;
            double dTol = Parameters.TheParameters.TOLERANCE3D;

            double dTolSq = dTol * dTol;
            double lSq = p2p1.LengthSquared();

            // Degenerate segments: a point is returned if it matches the other point, or if it
            // lies collinear within the other segment's range. When these checks do not return,
            // the general code below runs.
            if (lSq < dTolSq)
            {
                if (q2q1.LengthSquared() < dTolSq)
                {
                    SPoint3D pnt = p1 - q1;
                    if (pnt.LengthSquared() < dTolSq)
                        return new SPoint3D[] { p1 };
                }
                else
                {   // p1p2 is a point and q1q2 is line

                    if (!GeometryOps.Colinear(p1, q1, q2)) return null;
                    double kp = CoefficientAlong(p1, q1, q2);
                    if (kp >= 0 && kp <= 1.0)
                        return new SPoint3D[] { p1 };
                }
            }
            else if (q2q1.LengthSquared() < dTolSq)
            {
                if (!GeometryOps.Colinear(q1, p1, p2)) return null;
                double kq = CoefficientAlong(q1, p1, p2);
                if (kq >= 0 && kq <= 1.0)
                    return new SPoint3D[] { q1 };
            }

            // m and n are (p1-q1)×d and (q2-q1)×d. Their ratio k puts q1 + k·(q2-q1) on the line
            // of p. CrossProductDivideRealZ returns double.MaxValue when no such k exists (the
            // lines miss) and double.MinValue when both vectors vanish (the lines are collinear).
            SPoint3D m = (p1 - q1) * (p2p1);
            SPoint3D n = (q2 - q1) * (p2p1);
            double k = GeometryOps.CrossProductDivideRealZ(m, n);
            if (k == double.MaxValue)
                return null;

            // Collinear segments: each end point is projected onto the other segment and kept if
            // it is within range.
            if (k == double.MinValue)
            {
                if (!GeometryOps.Colinear(p1, p2, q1))
                    return null;
                // the two are colinear
                double kq;
                List<SPoint3D> lst = new List<SPoint3D>();
                kq = GeometryOps.CoefficientAlong(p1, q1, q2);
                if (kq >= 0 && kq <= 1.0)
                    lst.Add(q1 + (q2 - q1) * kq);
                kq = GeometryOps.CoefficientAlong(p2, q1, q2);
                if (kq >= 0 && kq <= 1.0)
                    lst.Add(q1 + (q2 - q1) * kq);
                kq = GeometryOps.CoefficientAlong(q1, p1, p2);
                if (kq >= 0 && kq <= 1.0)
                    lst.Add(p1 + (p2 - p1) * kq);
                kq = GeometryOps.CoefficientAlong(q2, p1, p2);
                if (kq >= 0 && kq <= 1.0)
                    lst.Add(p1 + (p2 - p1) * kq);

                // One point means the segments touch end to end, and two points give the overlap
                // span. Neither is processed further.
                if (lst.Count == 2 || lst.Count == 1)
                {
                    return lst.ToArray();
                }
                else if (lst.Count == 0)
                {
                    return null;
                }
                // With three or four points, because ends coincide or overlap, the span runs from
                // lst[0] to the point farthest from it along p.
                double start1 = GeometryOps.CoefficientAlong(lst[0], p1, p2);
                double end1 = GeometryOps.CoefficientAlong(lst[1], p1, p2);
                int end = 1;
                for (int i = 2; i < lst.Count; i++)
                {
                    double ki = GeometryOps.CoefficientAlong(lst[i], p1, p2);

                    if (Math.Abs(ki - start1) > Math.Abs(end1 - start1))
                    {
                        end = i;
                        end1 = ki;
                    }
                }
                SPoint3D[] ret = new SPoint3D[2];
                ret[0] = lst[0];
                ret[1] = lst[end];
                return ret;
            }

            // The crossing must lie on q, with TOLERANCE3D of slack at both ends.
            if (k < -dTol || k > (1.0 + dTol))
                return null;

            // n is reused as the vector from p1 to the crossing point on q. Its multiple of p2-p1
            // gives the parameter on p.
            n = q1 - p1 + (q2 - q1) * k;
            double k1 = GeometryOps.CrossProductDivideRealZ(n, p2p1);
            if (k1 == double.MaxValue)
                return null;

            // A zero vector means the crossing is p1 itself, so the parameter is 0.
            if (k1 == double.MinValue)
            {
                k1 = 0;
            }

            if (k1 < -dTol || k1 > 1.0 + dTol)
                return null;
            return new SPoint3D[] { p1 + p2p1 * k1 };
        }



        /// <summary>
        /// Finds k with a ≈ k·b. It divides by the first component of b above TOLERANCE3D and then
        /// checks that the residual a - k·b is small on every axis. It returns double.MaxValue when
        /// no such k exists and double.MinValue when a and b are both about zero.
        /// </summary>
        private static double CrossProductDivideRealZ(SPoint3D a, SPoint3D b)
        {
            double k = 0;
            if (Math.Abs(b.X) > Parameters.TheParameters.TOLERANCE3D)
            {
                k = a.X / b.X;
            }
            else if (Math.Abs(b.Y) > Parameters.TheParameters.TOLERANCE3D)
            {
                k = a.Y / b.Y;
            }
            else if (Math.Abs(b.Z) > Parameters.TheParameters.TOLERANCE3D)
            {
                k = a.Z / b.Z;
            }
            else
            {
                if (Math.Abs(a.X) > Parameters.TheParameters.TOLERANCE3D)
                    return double.MaxValue;
                if (Math.Abs(a.Y) > Parameters.TheParameters.TOLERANCE3D)
                    return double.MaxValue;
                if (Math.Abs(a.Z) > Parameters.TheParameters.TOLERANCE3D)
                    return double.MaxValue;
                return double.MinValue;
            }
            // Example: a=(2,4,6) and b=(1,2,3) give k=2 with zero residual. a=(2,5,6) leaves
            // residual (0,1,0), which gives double.MaxValue.
            a -= b * k;
            if (Math.Abs(a.X) > Parameters.TheParameters.TOLERANCE3D)
                return double.MaxValue;
            if (Math.Abs(a.Y) > Parameters.TheParameters.TOLERANCE3D)
                return double.MaxValue;
            if (Math.Abs(a.Z) > Parameters.TheParameters.TOLERANCE3D)
                return double.MaxValue;
            return k;
        }

        /// <summary>
        /// Compares the cross product's length, which is twice the triangle's area, with
        /// TOLERANCE2D. The test therefore depends on size: far-apart points need a smaller angle
        /// to count as collinear.
        /// </summary>
        public static bool Colinear(SPoint3D pt1, SPoint3D pt2, SPoint3D pt3)
        {
            SPoint3D k = (pt2 - pt1) * (pt3 - pt1);
            if (k.Length() < Parameters.TheParameters.TOLERANCE2D)
                return true;
            return false;
        }

        /// <summary>
        /// Least-squares plane through pts. It writes the unit normal and the centroid, and returns
        /// pp, or -1 for an empty list or when all three solves are singular. Example: (0,0,2),
        /// (1,0,2), (0,1,2) have zero covariances with Z and give normal (0,0,1).
        /// </summary>
        public static double FitPlane(IList<SPoint3D> pts, ref SPoint3D normal, ref SPoint3D centroid)
        {
            if(pts.Count == 0)
                return -1;
            double xx, yy, zz, aa, bb, cc, xy, xz, yz, varX, varY, varZ, p, q, r, pp, d;
            // Moments are taken relative to the first point, which limits rounding error for
            // coordinates far from the origin.
            SPoint3D o = pts[0];
            xx = yy = zz = 0;
            aa = bb = cc = 0;
            double nx, ny, nz;
            nx = ny = nz = 0;
            xy = xz = yz = 0;
            foreach (SPoint3D pt in pts)
            {
                SPoint3D dpt = pt - o;
                xx += dpt.X * dpt.X;
                yy += dpt.Y * dpt.Y;
                zz += dpt.Z * dpt.Z;
                xy += dpt.X * dpt.Y;
                xz += dpt.X * dpt.Z;
                yz += dpt.Y * dpt.Z;
                aa += dpt.X;
                bb += dpt.Y;
                cc += dpt.Z;
            }
            xx /= pts.Count;
            yy /= pts.Count;
            zz /= pts.Count;
            xy /= pts.Count;
            xz /= pts.Count;
            yz /= pts.Count;
            aa /= pts.Count;
            bb /= pts.Count;
            cc /= pts.Count;
            centroid = new SPoint3D(aa, bb, cc) + o;

            // varX, varY and varZ are variances. p, q and r are the XY, XZ and YZ covariances.
            varX = xx - aa * aa;
            varY = yy - bb * bb;
            varZ = zz - cc * cc;
            p = xy - aa * bb;
            q = xz - aa * cc;
            r = yz - bb * cc;

            nx = ny = nz = 0;
            nz = 1;
            // Fixes nz=1 and solves the normal equations for nx and ny that minimise the squared
            // residual of nx·x + ny·y + z + d.
            if (Solve2Eqns(varX, p, p, varY, -q, -r, ref nx, ref ny))
            {
                d = -(aa * nx + bb * ny + cc * nz);
                pp = (zz + nx * xz + ny * yz + d * cc - d * d);
            }
            else
            {
                // If Z cannot be fixed, for example for a vertical plane, ny=1 is fixed and nx, nz
                // are solved instead.
                ny = 1;
                if (Solve2Eqns(varX, q, q, varZ, -p, -r, ref nx, ref nz))
                {
                    d = -(aa * nx + bb * ny + cc * nz);
                    pp = (yy + nx * xy + nz * yz + d * bb - d * d);
                }
                else
                {
                    // The last attempt fixes nx=1.
                    nx = 1;
                    if (Solve2Eqns(varY, r, r, varZ, -p, -q, ref ny, ref nz))
                    {
                        d = -(aa * nx + bb * ny + cc * nz);
                        pp = (xx + ny * xy + nz * xz + d * aa - d * d);
                    }
                    else
                        return -1;
                }
            }
            // pp is computed before normalising, so it is on the scale of the normal whose fixed
            // component is 1.
            normal = new SPoint3D(nx, ny, nz);
            normal.NormalizeInPlace();
            return pp;
        }
        /// <summary>
        /// Solves a·nx + b·ny = e and c·nx + d·ny = f by Cramer's rule. It returns false, leaving
        /// nx and ny unchanged, when |det| is below 1e-10 times the largest absolute coefficient.
        /// </summary>
        public static bool Solve2Eqns(double a, double b,
                double c, double d, double e, double f, ref double nx, ref double ny)
        {
            double fdim = Math.Max(Math.Max(Math.Abs(a), Math.Abs(b)),
                    Math.Max(Math.Abs(c), Math.Abs(d)));
            double det = (a * d) - (b * c);
            // If all four coefficients are zero, fdim is 0 and the system is treated as singular.
            if (fdim == 0 || (Math.Abs(det) / fdim) < 1e-10) return false;
            // Example: a=2, b=1, c=1, d=3, e=5, f=10 give det 5, nx=1 and ny=3.
            nx = ((d * e) - (b * f)) / det;
            ny = ((-c * e) + (a * f)) / det;
            return true;
        }

        /// <summary>
        /// Crossing of segment sp1-sp2 with the plane through point with the given normal. The ends
        /// must lie on opposite sides of the plane, or one end on it. A segment lying entirely in
        /// the plane returns false.
        /// </summary>
        public static bool IntersectSegmentAndPlane(SPoint3D sp1, SPoint3D sp2, SPoint3D normal, SPoint3D point, ref SPoint3D intersection)
        {
            double d0, d1;
            d0 = (sp1 - point).Dot(normal);
            d1 = (sp2 - point).Dot(normal);

            if (((d0 >= 0.0) && (d1 <= 0.0)) || ((d0 <= 0.0) && (d1 >= 0.0)))
            {
                double t = d0 - d1;
                // t is zero only when both signed distances are zero, which means the whole
                // segment lies in the plane.
                if (t == 0.0)
                    return false;

                // u1 is the weight of sp1. Example: d0=2 and d1=-6 give t=8 and u1=0.75, so the
                // point is a quarter of the way from sp1.
                double u1 = -d1 / t;
                intersection = (sp1 * u1) + (sp2 * (1.0 - u1));
                return true;
            }
            return false;
        }

        /// <summary>
        /// All crossings of a polyline with a plane, in vertex order. A segment lying in the plane
        /// adds nothing. A vertex exactly on the plane is added once for each segment that starts
        /// or ends there. A single vertex is kept only if it lies exactly on the plane.
        /// </summary>
        public static List<SPoint3D> IntersectLinestringAndPlane(IList<SPoint3D> vertices, SPoint3D normal, SPoint3D point)
        {
            double d0, d1;
            int i;
            List<SPoint3D> lst = new List<SPoint3D>();
            if (vertices.Count > 1)
            {
                SPoint3D sp1 = vertices[0];
                d0 = (sp1 - point).Dot(normal);

                SPoint3D sp2;
                for (i = 1; i < vertices.Count; i++)
                {
                    sp2 = vertices[i];
                    d1 = (sp2 - point).Dot(normal);
                    // The same side and weight test as IntersectSegmentAndPlane. d1 is carried
                    // over as the next d0, so each vertex's distance is computed once.
                    if (((d0 >= 0.0) && (d1 <= 0.0)) || ((d0 <= 0.0) && (d1 >= 0.0)))
                    {
                        double t = d0 - d1;
                        if (t != 0.0)
                        {
                            double u1 = -d1 / t;
                            lst.Add((sp1 * u1) + (sp2 * (1.0 - u1)));
                        }
                    }
                    sp1 = sp2;
                    d0 = d1;
                }
            }
            else if (vertices.Count == 1)
            {
                SPoint3D p = vertices[0];
                if ((p - point).Dot(normal) == 0)
                    lst.Add(p);
            }

            return lst;
        }

        /// <summary>
        /// Copies the vertices into a list so the indexed FitPlane can read them.
        /// </summary>
        public static double FitPlane(IVertexEnumerable iv, ref SPoint3D normal, ref SPoint3D centroid)
        {
            return FitPlane(new List<SPoint3D>(iv.Vertices), ref normal, ref centroid);
        }
        /// <summary>
        /// Yields vCnt·hCnt points in rings, then hCnt more points with vz negated, then one final
        /// point. Each point is center plus multiples of vx, vy and vz.
        /// </summary>
        public static IEnumerable<SPoint3D> SpheroidPoints(SPoint3D center, SPoint3D vx, SPoint3D vy, SPoint3D vz, int vCnt, int hCnt)
        {
            double sx, sy, sz;
            double ipd = Math.PI * 2;
            double PI = Math.PI;
            for (int i = 0; i < vCnt; i++)
            {
                sz = Math.Cos(i * PI / vCnt) / 2;
                for (int j = 0; j < hCnt; j++)
                {
                    sy = Math.Sin(PI / 2 - i * PI / vCnt) * Math.Sin((j * ipd) / hCnt) / 2;
                    sx = Math.Sin(PI / 2 - i * PI / vCnt) * Math.Cos((j * ipd) / hCnt) / 2;
                    yield return center + vx * sx + vy * sy + vz * sz;
                }
            }
            vz = vz * -1.0;
            sz = Math.Sin(-ipd / 2) * 0.75;
            for (int i = 0; i < hCnt; i++)
            {
                sy = Math.Cos((i * ipd) / hCnt) / 2;
                sx = Math.Sin((i * ipd) / hCnt) / 2;
                yield return center + vx * sx + vy * sy + vz * sz;
            }
            yield return center + vz * sz;
        }

        /// <summary>
        /// Fits a line through pts, then moves it across the fitted direction to the largest
        /// perpendicular offset, so every point lies on the line or on its lower side in the dir1
        /// sense. It returns true whatever LineThrough reports. pts is enumerated twice.
        /// </summary>
        public static bool LineAbove(IEnumerable<SPoint2D> pts, out SPoint2D pos, out SPoint2D dir)
        {
            LineThrough(pts, out pos, out dir);
            // rotate dir by 90 degrees;
            SPoint2D dir1 = dir.Rotate90CCW();
            // find the extent of pts between pos and pos + dir;
            double minOrdinate, ordinate;
            minOrdinate = double.MinValue;
            // minOrdinate ends as the largest ordinate among the points.
            foreach (SPoint2D pt in pts)
            {
                ordinate = (pt - pos).Dot(dir1);
                if (ordinate > minOrdinate)
                    minOrdinate = ordinate;
            }
            pos = pos + dir1 * minOrdinate;
            return true;
        }


        /// <summary>
        /// Least-squares regression line of Y on X. pos is the centroid and dir is (var X, cov XY)
        /// normalised. It returns false with zero outputs for no points. If all points share one X,
        /// both components of the direction are zero.
        /// </summary>
        public static bool LineThrough(IEnumerable<SPoint2D> pts, out SPoint2D pos, out SPoint2D dir)
        {
            double n;
            double sumX, sumY, sumX2, sumXY;
            sumX = sumY = sumX2 = sumXY = 0;
            n = 0;
            foreach (SPoint2D pt in pts)
            {
                sumX += pt.X;
                sumY += pt.Y;
                sumX2 += pt.X * pt.X;
                sumXY += pt.X * pt.Y;
                ++n;
            }
            if (n == 0)
            {
                pos = SPoint2D.Zero;
                dir = SPoint2D.Zero;
                return false;
            }
            double cx, cy;
            cx = sumX / n;
            cy = sumY / n;
            double cxx, cxy;
            cxx = sumX2 / n;
            cxy = sumXY / n;
            pos = new SPoint2D(cx, cy);
            // Example: points (0,0), (1,2), (2,4) give var X 2/3 and cov 4/3, so dir = (1,2)/√5,
            // which is slope 2.
            dir = new SPoint2D(cxx - (cx * cx), cxy - (cx * cy)).Normalize();
            return true;
        }
        /// <summary>
        /// Intersects the ring with the plane through pt normal to X, orders the crossings by Y,
        /// and finds the first crossing above pt. pt is inside in plan only when an odd number of
        /// crossings lie below it. The ring's Z is then interpolated between that pair and checked
        /// against pt.Z - depth and pt.Z + height.
        /// </summary>
        public static bool ExtrudedRingContainsPoint(LineStringZ ls, double height, double depth, SPoint3D pt)
        {
            // The plane through pt with normal XAxis is the vertical plane x = pt.X. The crossings
            // are where the ring meets it.
            List<SPoint3D> ints = IntersectLinestringAndPlane(ls.LineVertices, SPoint3D.XAxis, pt);
            // Sorting by Y orders the crossings along that plane, so consecutive pairs bracket
            // spans inside the ring.
            ints.Sort((m, n) => m.Dot(SPoint3D.YAxis).CompareTo(n.Dot(SPoint3D.YAxis)));

            double ordinate = pt.Dot(SPoint3D.YAxis);
            int index = ints.FindIndex((spt) => spt.Dot(SPoint3D.YAxis) > ordinate);
            // An even index means pt is outside the ring in plan. An index of -1 means no
            // bracketing pair exists.
            if (index < 1 || index % 2 == 0)
                return false;

            SPoint3D spt1 = ints[index - 1];
            SPoint3D spt2 = ints[index];
            // L and l are plan lengths through Project, used to interpolate the ring's Z at pt.
            // Example: crossings at Y=0 (Z=10) and Y=4 (Z=20), and pt at Y=1, Z=14 with height and
            // depth 2, give z0=12.5 within [12,16], so the result is true.
            double L = (spt2 - spt1).Project().Length();
            double l = (pt - spt1).Project().Length();

            double z0 = spt1.Z + (l / L) * (spt2.Z - spt1.Z);
            if (z0 > pt.Z + height || z0 < pt.Z - depth)
                return false;
            return true;
        }


        /// <summary>
        /// Like ExtrudedRingContainsPoint, but the crossings of the outer ring and every interior
        /// ring are pooled, so hole boundaries flip the parity. The Z interpolation uses the
        /// bracketing pair, which can come from different rings.
        /// </summary>
        public static bool ExtrudedPolygonContainsPoint(PolygonZ poly, double height, double depth, SPoint3D pt)
        {
            // The crossings are gathered from every ring before sorting, so the odd/even rule
            // covers holes.
            List<SPoint3D> ints = IntersectLinestringAndPlane(poly.OuterRing.LineVertices, SPoint3D.XAxis, pt);
            foreach (LineStringZ ring in poly.InteriorRings)
                ints.AddRange(IntersectLinestringAndPlane(ring.LineVertices, SPoint3D.XAxis, pt));
            ints.Sort((m, n) => m.Dot(SPoint3D.YAxis).CompareTo(n.Dot(SPoint3D.YAxis)));

            double ordinate = pt.Dot(SPoint3D.YAxis);
            int index = ints.FindIndex((spt) => spt.Dot(SPoint3D.YAxis) > ordinate);
            if (index < 1 || index % 2 == 0)
                return false;

            SPoint3D spt1 = ints[index - 1];
            SPoint3D spt2 = ints[index];
            double L = (spt2 - spt1).Project().Length();
            double l = (pt - spt1).Project().Length();

            double z0 = spt1.Z + (l / L) * (spt2.Z - spt1.Z);
            if (z0 > pt.Z + height || z0 < pt.Z - depth)
                return false;
            return true;
        }

        /// <summary>
        /// Tests whether pt lies in a box around segment lp1-lp2: along the segment between its
        /// ends, within width/2 across it horizontally, and between -depth and height along
        /// NormalFromUpDip divided by the segment length. Segments shorter than TOLERANCE3D contain
        /// nothing.
        /// </summary>
        public static bool ExtrudedLineContainsPoint(SPoint3D lp1, SPoint3D lp2, double height, double depth, double width, SPoint3D pt)
        {
            double segLen;
            SPoint3D pp1pt;
            double distAlong, distAcross, distOut;
            SPoint2D segVXY;
            SPoint3D segVZ;
            SPoint3D segV = lp2 - lp1;
            segLen = segV.Length();
            if (segLen < Parameters.TheParameters.TOLERANCE3D)
                return false;
            pp1pt = pt - lp1;
            // distAlong is the projected distance from lp1. Values outside [0, segLen] are past
            // the ends, and there are no rounded caps.
            distAlong = (segV.Dot(pp1pt)) / segLen;

            if (distAlong < 0 || distAlong > segLen)
                return false;

            // The plan direction is rotated 90° and lifted back to 3D to give a horizontal unit
            // vector across the segment.
            segVXY = segV.Project();
            segVXY = segVXY.Rotate90CCW();
            segVZ = segVXY.Project3D().Normalize();
            distAcross = segVZ.Dot(pp1pt);
            if (distAcross < -width / 2 || distAcross > width / 2)
                return false;
            // The vertical test uses a normal built from pt - lp1 and divides the dot product by
            // the segment length.
            SPoint3D segYZV = pp1pt.NormalFromUpDip();
            distOut = (segYZV.Dot(pp1pt)) / segLen;
            if (distOut < -depth || distOut > height)
                return false;

            return true;
        }

        /// <summary>
        /// Plan-view test that pt lies inside the rectangle of the given width around the segment.
        /// There are no end caps, and segments shorter than TOLERANCE3D contain nothing.
        /// </summary>
        public static bool ExtrudedLineContainsPoint(SPoint2D lp1, SPoint2D lp2, double width, SPoint2D pt)
        {
            double segLen;
            SPoint2D pp1pt;
            double distAlong, distAcross;
            SPoint2D segVXY;
            SPoint2D segV = lp2 - lp1;
            segLen = segV.Length();
            if (segLen < Parameters.TheParameters.TOLERANCE3D)
                return false;
            pp1pt = pt - lp1;
            distAlong = (segV.Dot(pp1pt)) / segLen;

            if (distAlong < 0 || distAlong > segLen)
                return false;

            segVXY = segV.Rotate90CCW().Normalize();
            distAcross = segVXY.Dot(pp1pt);
            if (distAcross < -width / 2 || distAcross > width / 2)
                return false;
            return true;
        }

        /// <summary>
        /// True when any segment's box contains pt. Line strings with fewer than two vertices
        /// contain nothing.
        /// </summary>
        public static bool ExtrudedLinestringContainsPoint(LineStringZ ls, double height, double depth, double width, SPoint3D pt)
        {
            if (ls.VertexCount <= 1)
                return false;
            SPoint3D first, second;
            first = ls[0];
            for (int i = 1; i < ls.VertexCount; i++)
            {
                second = ls[i];
                if (ExtrudedLineContainsPoint(first, second, height, depth, width, pt))
                    return true;
                first = second;
            }
            return false;
        }

        /// <summary>
        /// 2D counterpart over LineString segments.
        /// </summary>
        public static bool ExtrudedLinestringContainsPoint(LineString ls, double width, SPoint2D pt)
        {
            if (ls.VertexCount <= 1)
                return false;
            SPoint2D first, second;
            first = ls[0];
            for (int i = 1; i < ls.VertexCount; i++)
            {
                second = ls[i];
                if (ExtrudedLineContainsPoint(first, second, width, pt))
                    return true;
                first = second;
            }
            return false;
        }

        /// <summary>
        /// Dispatches a containment test on geometry type. Solids are tested directly. Polygons and
        /// closed rings are tested as vertical extrusions between pt.Z - depth and pt.Z + height.
        /// Open lines also use width. Collections match if any member matches, and unknown types
        /// give false.
        /// </summary>
        public static bool PossiblyExtrudedGeometryContainsPoint(Geometry geo, double height, double depth, double width, SPoint3D pt)
        {
            // The base object is resolved first, and a DYNAMIC geometry is replaced by its
            // generated geometry before the type checks.
            geo = geo.BaseObject();
            if (geo.GeometryCode == GeometryTypeCode.DYNAMIC)
                geo = geo.GeneratedGeometry;
            TinZ tin = geo as TinZ;
            // Contains reports inside as 1, so any other value counts as outside.
            if (tin != null)
            {
                return tin.Contains(new PointZ(pt)) == 1 ? true : false;
            }

            GeometryCollection gc = geo as GeometryCollection;
            // Members are tested recursively, and the first match ends the search.
            if (gc != null)
            {
                foreach (Geometry gm in gc.Objects)
                {
                    if (PossiblyExtrudedGeometryContainsPoint(gm, height, depth, width, pt))
                        return true;
                }
                return false;
            }
            switch (geo.GeometryCode)
            {
                case GeometryTypeCode.BLOCK_Z: return geo.Contains(new PointZ(pt)) == 1 ? true : false;
                case GeometryTypeCode.POLYGON_Z:
                    return ExtrudedPolygonContainsPoint(geo as PolygonZ, height, depth, pt);
                case GeometryTypeCode.LINESTRING_Z:
                    LineStringZ ls = geo as LineStringZ;
                    // A closed line string is treated as an area ring. An open one is treated as a
                    // band of the given width.
                    if (ls.IsClosed() == 1)
                        return ExtrudedRingContainsPoint(ls, height, depth, pt);
                    else
                        return ExtrudedLinestringContainsPoint(ls, height, depth, width, pt);
                case GeometryTypeCode.ARC_Z:
                    return ExtrudedLinestringContainsPoint((geo as ArcZ).ToLineString() as LineStringZ, height, depth, width, pt);
                case GeometryTypeCode.LINESTRING:
                case GeometryTypeCode.POLYGON:
                    // 2D types are lifted to 3D and dispatched again. An ellipse becomes a polygon
                    // and reaches this case on its second pass.
                    return PossiblyExtrudedGeometryContainsPoint(geo.Project3D(), height, depth, width, pt);
                case GeometryTypeCode.ELLIPSE:
                    return PossiblyExtrudedGeometryContainsPoint((geo as Ellipse).ToPolygon(), height, depth, width, pt);
                default:
                    break;

            }
            return false;
        }

        /// <summary>
        /// Plan-view version of the dispatch: areas use point-in-polygon, and open lines use the
        /// width band.
        /// </summary>
        public static bool ExtrudedProjectedGeometryContainsPoint(Geometry geo, double width, SPoint2D ptz)
        {
            if (geo.GeometryCode == GeometryTypeCode.DYNAMIC)
                geo = geo.GeneratedGeometry;
            TinZ tin = geo as TinZ;
            // A TIN is replaced by its boundary, which then goes through the collection and type
            // checks below.
            if (tin != null)
            {
                geo = tin.Boundary();
            }

            GeometryCollection gc = geo as GeometryCollection;
            if (gc != null)
            {
                foreach (Geometry gm in gc.Objects)
                {
                    if (ExtrudedProjectedGeometryContainsPoint(gm, width, ptz))
                        return true;
                }
                return false;
            }
            switch (geo.GeometryCode)
            {
                case GeometryTypeCode.POLYGON:
                    return (geo as Polygon).PointInside(ptz);
                case GeometryTypeCode.LINESTRING:
                    LineString ls = geo as LineString;
                    if (ls.IsClosed() == 1)
                        return ls.PointInside(ptz);
                    else
                        return ExtrudedLinestringContainsPoint(ls, width, ptz);
                case GeometryTypeCode.ARC:
                    return ExtrudedProjectedGeometryContainsPoint((geo as Arc).ToLineString() as LineString, width, ptz);
                case GeometryTypeCode.ELLIPSE:
                    return ExtrudedProjectedGeometryContainsPoint((geo as Ellipse).ToPolygon(), width, ptz);

                // 3D types are projected to 2D and dispatched again.
                case GeometryTypeCode.LINESTRING_Z:
                case GeometryTypeCode.POLYGON_Z:
                case GeometryTypeCode.ARC_Z:
                    return ExtrudedProjectedGeometryContainsPoint(geo.Project2D(), width, ptz);
                default:
                    break;

            }
            return false;
        }

        /// <summary>
        /// Builds the solid that the containment tests above check. Polygons and closed rings are
        /// extruded along Z by depth and height. An open line is first widened into a band.
        /// Collections are extruded member by member, and TINs and unknown types are returned as
        /// they are.
        /// </summary>
        public static Geometry ExtrudeGeometry(Geometry geo, double height, double depth, double width)
        {
            if (geo.GeometryCode == GeometryTypeCode.DYNAMIC)
                geo = geo.GeneratedGeometry;
            TinZ tin = geo as TinZ;
            if (tin != null)
            {
                return tin;
            }

            GeometryCollection gc = geo as GeometryCollection;
            if (gc != null)
            {
                GeometryCollection result = new GeometryCollection();
                foreach (Geometry gm in gc.Objects)
                {
                    result.Add(ExtrudeGeometry(gm, height, depth, width));
                }
                return result;
            }
            switch (geo.GeometryCode)
            {
                case GeometryTypeCode.BLOCK_Z:
                    return geo.ToSurface();
                case GeometryTypeCode.POLYGON_Z:
                    // The two flags passed as true are forwarded unchanged to Extrude.
                    return (geo as PolygonZ).Extrude(SPoint3D.ZAxis, depth, height, true, true);
                case GeometryTypeCode.LINESTRING_Z:
                    LineStringZ ls = geo as LineStringZ;
                    if (ls != null)
                    {
                        // A closed ring is wrapped as the outer ring of a new polygon and extruded
                        // in the same way.
                        if (ls.IsClosed() == 1)
                            return (new PolygonZ(new LineStringZ[] { ls })).Extrude(SPoint3D.ZAxis, depth, height, true, true);
                        else
                        {
                            // The band outline is the line offset by +width/2 in order, followed
                            // by the line offset by -width/2 in reverse, which forms one ring
                            // around the line.
                            PolygonZ pz = new PolygonZ();
                            pz.OuterRing.VertexList.AddRange((ls.ProjectOut(width / 2, 0) as LineStringZ).Vertices);
                            pz.OuterRing.VertexList.AddRange(Enumerable.Reverse((ls.ProjectOut(-width / 2, 0) as LineStringZ).Vertices));
                            return pz.Extrude(SPoint3D.ZAxis, depth, height, true, true);
                        }
                    }
                    // A LINESTRING_Z code on an object that is not a LineStringZ reaches the final
                    // return null.
                    break;
                case GeometryTypeCode.ARC_Z:
                    return ExtrudeGeometry((geo as ArcZ).ToLineString() as LineStringZ, height, depth, width);
                case GeometryTypeCode.LINESTRING:
                case GeometryTypeCode.POLYGON:
                    return ExtrudeGeometry(geo.Project3D(), height, depth, width);
                case GeometryTypeCode.ELLIPSE:
                    return ExtrudeGeometry((geo as Ellipse).ToPolygon(), height, depth, width);
                default:
                    // Types without an extrusion rule are returned unchanged.
                    return geo;
            }
            return null;
        }

        /// <summary>
        /// Finds x in [xMin, xMax] with fun(x) ≈ y for an increasing fun. It seeds by linear
        /// interpolation between the corner values, steps outward in tenths of the range to bracket
        /// y, then bisects. It returns NaN when the bracket leaves the range.
        /// </summary>
        public static double GetInverseIncreasingFunction(Func<double, double> fun, double xMin, double xMax, double yMin, double yMax, double y,
                double ytolerence, double xtolerance)
        {
            double xp, yp, x1, y1, x2, y2, k, l;
            k = xMax - xMin;
            l = yMax - yMin;
            // The seed assumes fun(xMin)=yMin and fun(xMax)=yMax.
            xp = xMin + k * (y - yMin) / l;
            yp = fun(xp);
            // The seed overshoots, so x2 is fixed there and the lower end is searched by a
            // secant-style jump followed by steps of k/10. fun can be called once at a point up to
            // one step below xMin before NaN is returned.
            if (yp > y)
            {
                x2 = xp;
                y2 = yp;
                xp = xp - (y2 - y) * k / l;
                if (xp < xMin)
                    xp = xMin;
                yp = fun(xp);
                // Steps down until fun drops to y or below.
                while (yp > y && xp >= xMin)
                {
                    xp = xp - k / 10;
                    yp = fun(xp);
                }
                if (xp < xMin)
                    return double.NaN;
                x1 = xp;
                y1 = yp;
            }
            else if (yp < y)
            {
                // The seed undershoots: it becomes x1, and the upper end is searched in the same
                // way. Example: fun=x², range [0,10] to [0,100], y=25: seed 2.5 (6.25), jump to
                // 4.375 (19.1), step to 5.375 (28.9), then bisection converges to 5.
                x1 = xp;
                y1 = yp;
                x2 = xp + (y - yp) * k / l;
                if (x2 > xMax)
                    x2 = xMax;
                y2 = fun(x2);
                while (y2 < y && x2 <= xMax)
                {
                    x2 = x2 + k / 10;
                    y2 = fun(x2);
                }
                if (x2 > xMax)
                    return double.NaN;
            }
            else
                return xp;
            // Bisection keeps fun(x1) < y <= fun(x2). It stops when the Y gap reaches ytolerence
            // or the X gap drops below xtolerance.
            while ((y2 - y1) > ytolerence)
            {
                if ((x2 - x1) < xtolerance)
                    break;
                xp = (x1 + x2) / 2.0;
                yp = fun(xp);
                if (yp < y)
                {
                    x1 = xp;
                    y1 = yp;
                }
                else
                {
                    x2 = xp;
                    y2 = yp;
                }
            }
            // The midpoint of the final bracket is returned.
            return (x1 + x2) / 2;
        }

        /// <summary>
        /// Index of the line string whose start or end point is nearest pt, with start reporting
        /// which end. An empty list returns -1 with start true.
        /// </summary>
        public static int ClosestEndPointPoint(SPoint3D pt, IList<LineStringZ> list, out bool start)
        {
            double d, dmin;
            dmin = double.MaxValue;
            int found = -1;
            bool st = true;
            for (int i = 0; i < list.Count; i++)
            {
                LineStringZ ls = list[i];
                SPoint3D pe = ls.EndPoint3D().UnderlyingPoint;
                SPoint3D ps = ls.StartPoint3D().UnderlyingPoint;
                double d1 = pe.DistanceTo(pt);
                double d2 = ps.DistanceTo(pt);
                bool st1 = true;
                d = d2;
                // The start is the default, so a tie between the two ends of one line reports the
                // start.
                if (d1 < d2)
                {
                    st1 = false;
                    d = d1;
                }
                if (d < dmin)
                {
                    dmin = d;
                    st = st1;
                    found = i;
                }
            }
            start = st;
            return found;
        }

        /// <summary>
        /// Joins line strings end to end into chains. From the current chain's end it repeatedly
        /// takes the line with the nearest end point, appending it when the ends match within
        /// tolerance and otherwise closing the chain and starting a new one from that line.
        /// </summary>
        public static MultiLineStringZ SimplifyLines(MultiLineStringZ lsz, double tolerance)
        {
            MultiLineStringZ mlsz = new MultiLineStringZ();
            List<LineStringZ> lines = new List<LineStringZ>();
            // Empty line strings are dropped before chaining.
            foreach (LineStringZ ls in lsz.Objects)
            {
                if (ls.VertexCount > 0)
                    lines.Add(ls);
            }

            // At least one non-empty line is required, otherwise lines[0] throws. The first chain
            // is a clone, so appending does not change the input line.
            LineStringZ first = lines[0].Clone() as LineStringZ;
            lines.RemoveAt(0);
            SPoint3D e = first.EndPoint3D().UnderlyingPoint;
            // e is refreshed after appending, so later matching measures from the chain's current
            // end.
            while (lines.Count > 0)
            {
                LineStringZ current;
                int index;
                bool start;
                // Each pass takes the nearest end point among all remaining lines, so matching is
                // greedy.
                index = GeometryOps.ClosestEndPointPoint(e, lines, out start);
                if (start)
                {
                    SPoint3D pt = lines[index].StartPoint3D().UnderlyingPoint;
                    if (e.PracticallyEqual(pt, tolerance))
                    {
                        current = lines[index];
                        // The appended line's first vertex matches the chain end within tolerance
                        // and is skipped, so the chain keeps its own end coordinates.
                        for (int i = 1; i < current.LineVertices.Count; i++)
                            first.Add(current.LineVertices[i]);
                        lines.RemoveAt(index);
                        e = first.EndPoint3D().UnderlyingPoint;
                    }
                    else
                    {
                        // No line continues the chain, so the chain is saved and the nearest line
                        // starts a new one.
                        mlsz.Add(first);
                        first = lines[index].Clone() as LineStringZ;
                        lines.RemoveAt(index);
                        e = first.EndPoint3D().UnderlyingPoint;
                    }
                }
                else
                {
                    SPoint3D pt = lines[index].EndPoint3D().UnderlyingPoint;
                    if (e.PracticallyEqual(pt, tolerance))
                    {
                        // The line's end is the nearer point, so a reversed clone is appended to
                        // continue in the chain's direction.
                        current = lines[index].Clone() as LineStringZ;
                        current.Reverse();
                        for (int i = 1; i < current.LineVertices.Count; i++)
                            first.Add(current.LineVertices[i]);
                        lines.RemoveAt(index);
                        e = first.EndPoint3D().UnderlyingPoint;
                    }
                    else
                    {
                        // A new chain from an end match is reversed, so its start is the point
                        // nearest the previous chain's end.
                        mlsz.Add(first);
                        first = lines[index].Clone() as LineStringZ;
                        first.Reverse();
                        lines.RemoveAt(index);
                        e = first.EndPoint3D().UnderlyingPoint;
                    }
                }
            }
            // The last chain is added here. It was never saved inside the loop.
            if (first.VertexCount > 0)
                mlsz.Objects.Add(first);
            return mlsz;
        }

        /// <summary>
        /// Orders points by angle around a pivot for the convex hull sort. This is consistent when
        /// all points lie on one side of a line through the pivot, which the lowest-Y, then
        /// lowest-X pivot of ConvexHullFromPoints ensures.
        /// </summary>
        internal sealed class PivotAngleComparer : IComparer<SPoint2D>
        {
            /// <summary>
            /// The pivot is fixed at construction, and every comparison is measured from it.
            /// </summary>
            private SPoint2D pivot;

            public PivotAngleComparer(SPoint2D pivot)
            {
                this.pivot = pivot;
            }

            public int Compare(SPoint2D a, SPoint2D b)
            {
                SPoint2D va = a - pivot;
                SPoint2D vb = b - pivot;
                // A positive 2D cross product puts a before b, so the angles increase from the
                // pivot.
                double cross = va * vb;
                if (cross > 0.0)
                    return -1;
                if (cross < 0.0)
                    return 1;
                // Points in the same direction from the pivot are ordered nearest first, which
                // puts the pivot itself first.
                double la = va.LengthSquared();
                double lb = vb.LengthSquared();
                if (la < lb)
                    return -1;
                if (la > lb)
                    return 1;
                return 0;
            }
        }
    }
}
