/*
 * Mutable 2D point and vector value with X and Y kept in two private fields, providing vector
 * arithmetic, compass azimuths measured clockwise from +Y, segment and line intersection, and
 * binary, OGC binary, text and GeoJSON forms. The * operator between two points returns the 2D
 * cross product, and Dot is a separate method. NaN in either coordinate marks the SQL null value
 * that Null returns and IsNull tests. The ordering operators compare componentwise, so two points
 * can be neither < nor >= each other. == and Equals compare the doubles exactly, and
 * PracticallyEqual gives a tolerance test.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.IO;
using System.Text;

namespace BrireLix.Spatial.SqlServer
{
    public struct SPoint2D : IBinarySerialize, INullable, IEnumerable<double>
    {
        private double fcx;

        private double fcy;


        public SPoint2D(double x, double y)
        {
            fcx = x;
            fcy = y;
        }

        /// <summary>
        /// The default struct value, with both coordinates 0.
        /// </summary>
        public static readonly SPoint2D Zero = new SPoint2D();

        public static readonly SPoint2D XAxis = new SPoint2D(1, 0);

        public static readonly SPoint2D YAxis = new SPoint2D(0, 1);

        public double X
        {
            get => fcx;
            set => fcx = value;
        }

        public double Y
        {
            get => fcy;
            set => fcy = value;
        }

        /// <summary>
        /// For example (1,1) has azimuth 45 and gives "NE".
        /// </summary>
        public string DirectionString => DirectionStringFromAzimuth(AzimuthDegrees());

        /// <summary>
        /// Sectors are 45 degrees wide and centred on each compass point. A negative input gets 360
        /// added once, so -30 becomes 330 and gives "NW". Values from 337.5 up, and inputs still
        /// negative after the single shift (below -360), fall through to "N".
        /// </summary>
        public static string DirectionStringFromAzimuth(double az)
        {
            if (az < 0)
                az += 360.0;
            if (az < 22.5)
                return "N";
            if (az < 67.5)
                return "NE";
            if (az < 112.5)
                return "E";
            if (az < 157.5)
                return "SE";
            if (az < 202.5)
                return "S";
            if (az < 247.5)
                return "SW";
            if (az < 292.5)
                return "W";
            if (az < 337.5)
                return "NW";
            return "N";
        }

        /// <summary>
        /// Radians clockwise from +Y, worked out as 90 degrees minus the Atan2 angle and shifted
        /// into [0, 2π). (0,1) gives 0, (1,0) gives π/2, (-1,0) gives 3π/2, and the zero vector
        /// gives π/2 because Atan2(0,0) is 0.
        /// </summary>
        public double Azimuth()
        {
            var a = Math.PI / 2 - Math.Atan2(fcy, fcx);
            if (a < 0) a += Math.PI * 2;
            return a;
        }

        /// <summary>
        /// Same formula as Azimuth in degrees, with results in [0, 360).
        /// </summary>
        public double AzimuthDegrees()
        {
            var a = 90 - Math.Atan2(fcy, fcx) / Math.PI * 180;
            if (a < 0) a += 360;
            return a;
        }

        public double Bearing()
        {
            return Azimuth();
        }

        public double BearingDegrees()
        {
            return AzimuthDegrees();
        }

        /// <summary>
        /// Explicit copy of self
        /// </summary>
        /// <returns>Copy of the value as a new SPoint2D</returns>
        public SPoint2D Copy()
        {
            return new SPoint2D(X, Y);
        }

        public static SPoint2D operator +(SPoint2D arg1, SPoint2D arg2)
        {
            return new SPoint2D(arg1.fcx + arg2.fcx, arg1.fcy + arg2.fcy);
        }

        /// <summary>
        /// Math.Round with only a digit count rounds midpoints to even, so 2.5 at precision 0
        /// becomes 2.
        /// </summary>
        public SPoint2D Round(int precision)
        {
            return new SPoint2D(Math.Round(fcx, precision), Math.Round(fcy, precision));
        }

        public static SPoint2D operator -(SPoint2D arg1, SPoint2D arg2)
        {
            return new SPoint2D(arg1.fcx - arg2.fcx, arg1.fcy - arg2.fcy);
        }

        public SPoint2D Add(SPoint2D arg)
        {
            return this + arg;
        }

        public SPoint2D Subtract(SPoint2D arg)
        {
            return this - arg;
        }

        public SPoint2D Divide(double arg)
        {
            return this / arg;
        }

        public SPoint2D Multiply(double arg)
        {
            return this * arg;
        }


        public double LengthSquared()
        {
            return fcx * fcx + fcy * fcy;
        }

        public double Length()
        {
            return Math.Sqrt(LengthSquared());
        }

        /// <summary>
        /// Chebyshev norm, the larger absolute coordinate: (3,-5) gives 5.
        /// </summary>
        public double MaxNorm()
        {
            var cx = fcx;
            if (cx < 0)
                cx = -cx;
            var cy = fcy;
            if (cy < 0)
                cy = -cy;
            if (cy > cx)
                return cy;
            return cx;
        }

        public double MaxNormBetween(SPoint2D rhs)
        {
            var cx = fcx - rhs.fcx;
            if (cx < 0)
                cx = -cx;
            var cy = fcy - rhs.fcy;
            if (cy < 0)
                cy = -cy;
            if (cy > cx)
                return cy;
            return cx;
        }

        /// <summary>
        /// The squared distance must be strictly below tolerance squared, so a point exactly
        /// tolerance away does not match and a tolerance of 0 never matches.
        /// </summary>
        public bool PracticallyEqual(SPoint2D rhs, double tolerance)
        {
            return (this - rhs).LengthSquared() < tolerance * tolerance;
        }

        public static SPoint2D operator *(SPoint2D arg1, double fac)
        {
            return new SPoint2D(arg1.fcx * fac, arg1.fcy * fac);
        }

        public static SPoint2D operator /(SPoint2D arg1, double fac)
        {
            return new SPoint2D(arg1.fcx / fac, arg1.fcy / fac);
        }

        /// <summary>
        /// A zero-length vector cannot be scaled to unit length and is returned unchanged.
        /// </summary>
        public SPoint2D Normalize()
        {
            var co = Length();
            if (co > 0)
                return this / co;
            return Copy();
        }

        /// <summary>
        /// Z component of the cross product. It is positive when arg2 turns counterclockwise from
        /// arg1, so XAxis * YAxis is 1 and YAxis * XAxis is -1.
        /// </summary>
        public static double operator *(SPoint2D arg1, SPoint2D arg2)
        {
            return arg1.fcx * arg2.fcy - arg1.fcy * arg2.fcx;
        }

        public double Cross(SPoint2D arg)
        {
            return this * arg;
        }

        public SPoint2D Max(SPoint2D p)
        {
            return new SPoint2D(fcx > p.fcx ? fcx : p.fcx,
                fcy > p.fcy ? fcy : p.fcy);
        }

        public static SPoint2D FromXY(double x, double y)
        {
            return new SPoint2D(x, y);
        }

        public static SPoint2D FromAzimuthDegrees(double azimuthDegrees, double length)
        {
            return FromAzimuth(azimuthDegrees * Math.PI / 180, length);
        }

        /// <summary>
        /// Turns the compass azimuth into a math angle from +X. Azimuth 0 gives (0, length) and π/2
        /// gives (length, ~0), where the ~0 is cosine rounding.
        /// </summary>
        public static SPoint2D FromAzimuth(double azimuth, double length)
        {
            azimuth = Math.PI / 2 - azimuth;
            var co = Math.Cos(azimuth);
            var si = Math.Sin(azimuth);
            return new SPoint2D(co * length, si * length);
        }

        public SPoint2D Min(SPoint2D p)
        {
            return new SPoint2D(fcx < p.fcx ? fcx : p.fcx,
                fcy < p.fcy ? fcy : p.fcy);
        }

        public double DistanceTo(SPoint2D p)
        {
            return (this - p).Length();
        }


        public double Dot(SPoint2D p)
        {
            return fcx * p.fcx + fcy * p.fcy;
        }

        /// <summary>
        /// (1,0) becomes (0,-1).
        /// </summary>
        public SPoint2D Rotate90CW()
        {
            return new SPoint2D(fcy, -fcx);
        }

        public SPoint2D Rotate90CCW()
        {
            return new SPoint2D(-fcy, fcx);
        }

        /// <summary>
        /// Counterclockwise rotation by angle radians using the standard rotation matrix.
        /// </summary>
        public SPoint2D Rotate(double angle)
        {
            var c = Math.Cos(angle);
            var s = Math.Sin(angle);
            return new SPoint2D(c * X - s * Y, s * X + c * Y);
        }

        public SPoint2D RotateDegrees(double angle)
        {
            return Rotate(angle / 180.0 * Math.PI);
        }

        /// <summary>
        /// Index 0 is X, and any other index, including negative ones, reads or writes Y.
        /// </summary>
        public double this[int Index]
        {
            get => Index == 0 ? fcx : fcy;
            set
            {
                if (Index == 0)
                    fcx = value;
                else
                    fcy = value;
            }
        }

        /// <summary>
        /// Intersects segments p1-p2 and r1-r2 and returns 0, 1 or 2 points in pt. For each point,
        /// pos1 and pos2 tell where it lies on the p and r segment: 0 interior, 1 at the first
        /// endpoint, 2 at the second, 4 unset. All three arrays need at least two slots. When the
        /// bounding boxes are apart, the method returns 0 before touching the arrays.
        /// </summary>
        public static int Intersect(SPoint2D p1, SPoint2D p2, SPoint2D r1, SPoint2D r2, ref SPoint2D[] pt, ref int[] pos1, ref int[] pos2, double tolerance)
        {
            if (p1.fcx < r1.fcx && p1.fcx < r2.fcx && p2.fcx < r1.fcx && p2.fcx < r2.fcx ||
                p1.fcx > r1.fcx && p1.fcx > r2.fcx && p2.fcx > r1.fcx && p2.fcx > r2.fcx ||
                p1.fcy < r1.fcy && p1.fcy < r2.fcy && p2.fcy < r1.fcy && p2.fcy < r2.fcy ||
                p1.fcy > r1.fcy && p1.fcy > r2.fcy && p2.fcy > r1.fcy && p2.fcy > r2.fcy)
                return 0;
            // The outputs are reset only after the box test passes.
            pos1[0] = pos1[1] = pos2[0] = pos2[1] = (byte)4; //no intersection
            pt[0] = new SPoint2D();
            pt[1] = new SPoint2D();

            int noi;
            // x1,y1 is p's direction, and x2,y2 is r's direction negated, so p1 + λ1(p2-p1) = r1 +
            // λ2(r2-r1) can be solved by Cramer's rule with det and the numerators below.
            var x1 = p2.fcx - p1.fcx;
            var x2 = r1.fcx - r2.fcx;
            var y1 = p2.fcy - p1.fcy;
            var y2 = r1.fcy - r2.fcy;
            var xr12 = r1.fcx - p1.fcx;
            var yr12 = r1.fcy - p1.fcy;

            var det = x1 * y2 - x2 * y1;
            noi = 0; //no intersection
            var lambda1 = y2 * xr12 - x2 * yr12;
            var lambda2 = -y1 * xr12 + x1 * yr12;
            // A near-zero det means the segments are parallel. They meet only when both numerators
            // are also near zero (collinear); otherwise the result is 0. det is compared with
            // tolerance directly, so the test scales with the product of the segment lengths.
            if (Math.Abs(det) < tolerance)
            {
                if (Math.Abs(lambda1) < tolerance && Math.Abs(lambda2) < tolerance)
                {
                    SPoint2D dprev;
                    var dp1p2 = new SPoint2D(p2.fcx - p1.fcx, p2.fcy - p1.fcy);
                    var dr1r2 = new SPoint2D(r2.fcx - r1.fcx, r2.fcy - r1.fcy);
                    var lp1p2 = dp1p2.Length();
                    var lr1r2 = dr1r2.Length();
                    // When both segments shrink to points, there is one intersection only if p1
                    // and r1 lie within tolerance.
                    if (lp1p2 < tolerance && lr1r2 < tolerance)
                    {
                        //both lines degenerate to points
                        if (p1.DistanceTo(r1) < tolerance)
                        {
                            noi = 1;
                            pos1[0] = 1;
                            pos2[0] = 1;
                            pt[0] = p1;
                        }
                    }
                    else
                    {
                        //colinear
                        if (lp1p2 > lr1r2)
                            dprev = new SPoint2D(dp1p2.X / lp1p2, dp1p2.Y / lp1p2);
                        else
                            dprev = new SPoint2D(dr1r2.X / lr1r2, dr1r2.Y / lr1r2);
                        var s1 = 0;
                        var s2 = dp1p2.Dot(dprev);
                        var v12 = new SPoint2D(r1.X - p1.X, r1.Y - p1.Y);
                        var r11 = v12.Dot(dprev);
                        v12 = new SPoint2D(r2.X - p1.X, r2.Y - p1.Y);
                        var r12 = v12.Dot(dprev);
                        noi = 0; //no intersection
                        // Example: p (0,0)-(4,0) and r (2,0)-(6,0) give s2=4, r11=2, r12=6. p1 is
                        // outside; p2 is inside at fraction 0.5 (pos1 2, pos2 0); r1 is inside p
                        // at 0.5 (pos1 0, pos2 1). The result is 2 points, (4,0) and (2,0).
                        if (Math.Min(r11, r12) - tolerance < s1 && s1 <= Math.Max(r11, r12) + tolerance)
                        {
                            pos1[noi] = 1;
                            if (lr1r2 > tolerance)
                                lambda1 = (s1 - r11) / (r12 - r11);
                            else
                                lambda1 = 0;
                            pt[noi] = p1;
                            if (Math.Abs(lambda1) < tolerance)
                                pos2[noi] = 1;
                            else if (Math.Abs(lambda1 - 1) < tolerance)
                                pos2[noi] = 2;
                            else
                                pos2[noi] = 0; //inside
                            noi++;
                        }

                        if (Math.Min(r11, r12) - tolerance < s2 && s2 <= Math.Max(r11, r12) + tolerance)
                        {
                            pos1[noi] = 2;
                            if (lr1r2 > tolerance)
                                lambda1 = (s2 - r11) / (r12 - r11);
                            else
                                lambda1 = 0;
                            // Another endpoint is recorded only if it is farther than tolerance
                            // from the first point, so a shared endpoint counts once.
                            if (noi == 0 || p2.DistanceTo(pt[0]) > tolerance)
                            {
                                pt[noi] = p2;
                                if (Math.Abs(lambda1) < tolerance)
                                    pos2[noi] = 1;
                                else if (Math.Abs(lambda1 - 1) < tolerance)
                                    pos2[noi] = 2;
                                else
                                    pos2[noi] = 0; //inside
                                noi++;
                            }
                        }

                        // The noi < 2 guard keeps writes within the two output slots.
                        if (noi < 2 && Math.Min(s1, s2) - tolerance < r11 && r11 <= Math.Max(s1, s2) + tolerance)
                        {
                            pos2[noi] = 1;
                            if (lp1p2 > tolerance)
                                lambda2 = (r11 - s1) / (s2 - s1);
                            else
                                lambda2 = 0;
                            if (noi == 0 || r1.DistanceTo(pt[0]) > tolerance)
                            {
                                pt[noi] = r1;
                                if (Math.Abs(lambda2) < tolerance)
                                    pos1[noi] = 1;
                                else if (Math.Abs(lambda2 - 1) < tolerance)
                                    pos1[noi] = 2;
                                else
                                    pos1[noi] = 0;
                                noi++;
                            }
                        }

                        if (noi < 2 && Math.Min(s1, s2) - tolerance < r12 && r12 <= Math.Max(s1, s2) + tolerance)
                        {
                            pos2[noi] = 2;
                            lambda2 = (r12 - s1) / (s2 - s1);
                            if (noi == 0 || r2.DistanceTo(pt[0]) > tolerance)
                            {
                                pt[noi] = r2;
                                if (Math.Abs(lambda2) < tolerance)
                                    pos1[noi] = 1;
                                else if (Math.Abs(lambda2 - 1) < tolerance)
                                    pos1[noi] = 2;
                                else
                                    pos1[noi] = 0;
                                noi++;
                            }
                        }
                    }
                }
                else
                    noi = 0;
            }
            else
            {
                // Non-parallel case: λ1 and λ2 become fractions along p and r, and a point exists
                // only if both lie in [-tolerance, 1+tolerance].
                lambda1 /= det;
                lambda2 /= det;

                noi = 1;
                if (lambda1 < -tolerance)
                    noi = 0;
                if (lambda1 > 1 + tolerance)
                    noi = 0;
                if (lambda2 < -tolerance)
                    noi = 0;
                if (lambda2 > 1 + tolerance)
                    noi = 0;
                if (noi > 0)
                {
                    var assigned = false;
                    // A fraction within tolerance of 0 or 1 snaps the point to that endpoint's
                    // exact coordinates, with p's endpoints taking priority over r's. Otherwise
                    // the point is p1 + λ1·(x1,y1). Example: p (0,0)-(2,2) and r (0,2)-(2,0) give
                    // det 8, λ1 = λ2 = 0.5, point (1,1), and both pos codes 0.
                    if (lambda1 < tolerance)
                    {
                        pos1[0] = 1;
                        lambda1 = 0;
                        pt[0].fcx = p1.fcx;
                        pt[0].fcy = p1.fcy;
                        assigned = true;
                    }
                    else if (lambda1 >= 1 - tolerance)
                    {
                        pos1[0] = 2;
                        lambda1 = 1;
                        if (!assigned)
                        {
                            pt[0].fcx = p2.fcx;
                            pt[0].fcy = p2.fcy;
                            assigned = true;
                        }
                    }
                    else
                    {
                        pos1[0] = 0;
                    }

                    if (lambda2 < tolerance)
                    {
                        pos2[0] = 1;
                        if (!assigned)
                        {
                            pt[0].fcx = r1.fcx;
                            pt[0].fcy = r1.fcy;
                            assigned = true;
                        }
                    }
                    else if (lambda2 >= 1 - tolerance)
                    {
                        pos2[0] = 2;
                        if (!assigned)
                        {
                            pt[0].fcx = r2.fcx;
                            pt[0].fcy = r2.fcy;
                            assigned = true;
                        }
                    }
                    else
                    {
                        pos2[0] = 0;
                    }

                    if (!assigned)
                    {
                        pt[0].fcx = p1.fcx + lambda1 * x1;
                        pt[0].fcy = p1.fcy + lambda1 * y1;
                    }
                }
            }

            return noi;
        }

        /// <summary>
        /// Intersects infinite lines p1 + λ·d1 and p2 + μ·d2, solving for λ by Cramer's rule. λ is
        /// not limited to [0,1], so the point can lie anywhere on the first line. A near-parallel
        /// det gives false with result (0,0), and d1 and d2 need not be unit length.
        /// </summary>
        public static bool Intersect(SPoint2D p1, SPoint2D d1, SPoint2D p2, SPoint2D d2, out SPoint2D result, double tolerance)
        {
            var a = d1.fcx;
            var b = -d2.fcx;
            var d = d1.fcy;
            var e = -d2.fcy;
            var c = p2.fcx - p1.fcx;
            var f = p2.fcy - p1.fcy;
            var det = a * e - b * d;
            if (Math.Abs(det) < tolerance)
            {
                result = new SPoint2D();
                return false;
            }

            var lambda = (e * c - b * f) / det;
            result = p1 + d1 * lambda;
            return true;
        }

        /// <summary>
        /// Tests segment p→q against the ray from (tx,ty) toward +X. lambda gets the distance from
        /// tx to the crossing whenever a crossing direction is found, even when that crossing lies
        /// left of tx and 0 is returned.
        /// </summary>
        public static int HorIntersect(double tx, double ty, double px, double py, double qx, double qy, ref double lambda, double tolerance)
        {
            /*
             * ret=0: no intersection
             * ret=1: right
             * ret=-1: left
             * ret=-2: right to left
             * ret=2: left to right
             */

            var result = 0;
            // Quick reject when both endpoints lie more than tolerance to the left of tx.
            if (px < tx - tolerance && qx < tx - tolerance)
                return 0;
            // With p on the ray's line, q above gives 1 and q below gives -1; a segment lying
            // along the line gives 0. p above gives -1 when q is on the line and -2 when q is
            // below; p below gives 1 or 2 in the same way.
            if (Math.Abs(py - ty) < tolerance)
            {
                if (Math.Abs(qy - ty) >= tolerance)
                    if (qy > ty)
                        result = 1;
                    else if (qy < ty) result = -1;
            }
            else if (py > ty)
            {
                if (Math.Abs(qy - ty) < tolerance)
                    result = -1;
                else if (qy < ty) result = -2;
            }
            else if (py < ty)
            {
                if (Math.Abs(qy - ty) < tolerance)
                    result = 1;
                else if (qy > ty) result = 2;
            }

            if (result != 0)
            {
                // s is the fraction along p→q at height ty. Example: t (0,0), p (2,-1), q (4,1)
                // give s = 0.5 and lambda = 2 + 0.5·2 = 3, so the method returns 2.
                var s = (ty - py) / (qy - py);
                lambda = px - tx + s * (qx - px);
                if (lambda >= 0.0)
                    return result;
                return 0;
            }

            return 0;
        }


        /// <summary>
        /// Assign the value 0 to X and Y fields for reuse
        /// </summary>
        public void Clear()
        {
            fcx = 0;
            fcy = 0;
        }

        /// <summary>
        /// Componentwise: (1,5) &lt; (2,6) is true, but (1,5) &lt; (2,4) is false and so is (1,5)
        /// &gt;= (2,4).
        /// </summary>
        public static bool operator <(SPoint2D arg1, SPoint2D arg2)
        {
            return arg1.fcx < arg2.fcx && arg1.fcy < arg2.fcy;
        }

        public static bool operator >(SPoint2D arg1, SPoint2D arg2)
        {
            return arg1.fcx > arg2.fcx && arg1.fcy > arg2.fcy;
        }

        public static bool operator <=(SPoint2D arg1, SPoint2D arg2)
        {
            return arg1.fcx <= arg2.fcx && arg1.fcy <= arg2.fcy;
        }

        public static bool operator >=(SPoint2D arg1, SPoint2D arg2)
        {
            return arg1.fcx >= arg2.fcx && arg1.fcy >= arg2.fcy;
        }

        /// <summary>
        /// Exact comparison, so NaN coordinates make Null unequal to itself; test IsNull instead.
        /// </summary>
        public static bool operator ==(SPoint2D arg1, SPoint2D arg2)
        {
            return arg1.fcx == arg2.fcx && arg1.fcy == arg2.fcy;
        }

        /// <summary>
        /// Sum of the two coordinate hashes, so (a,b) and (b,a) hash the same.
        /// </summary>
        public override int GetHashCode()
        {
            return X.GetHashCode() + Y.GetHashCode();
        }

        /// <summary>
        /// Changes this value in place, unlike Max, which returns a new point.
        /// </summary>
        public void Maximize(SPoint2D rhs)
        {
            X = X > rhs.fcx ? X : rhs.fcx;
            Y = Y > rhs.fcy ? Y : rhs.fcy;
        }

        public void Minimize(SPoint2D rhs)
        {
            X = X < rhs.fcx ? X : rhs.fcx;
            Y = Y < rhs.fcy ? Y : rhs.fcy;
        }


        /// <summary>
        /// Each access creates a new comparer that delegates to == and GetHashCode.
        /// </summary>
        public static EqualityComparer<SPoint2D> Default => new PointEqualityComparer();

        public override bool Equals(object obj)
        {
            // Only a boxed SPoint2D can match; any other type, or null, gives false.
            if (obj != null && obj.GetType() == typeof(SPoint2D))
            {
                var rs = (SPoint2D)obj;
                return this == rs;
            }

            return false;
        }

        public static bool operator !=(SPoint2D arg1, SPoint2D arg2)
        {
            return arg1.fcx != arg2.fcx || arg1.fcy != arg2.fcy;
        }

        /// <summary>
        /// Reads X then Y, the order Write uses.
        /// </summary>
        public void Read(BinaryReader r)
        {
            X = r.ReadDouble();
            Y = r.ReadDouble();
        }

        public void Write(BinaryWriter w)
        {
            w.Write(X);
            w.Write(Y);
        }

        public void Read(OGCBinaryReader r)
        {
            X = r.ReadDouble();
            Y = r.ReadDouble();
        }

        public void Write(OGCBinaryWriter w)
        {
            w.Write(X);
            w.Write(Y);
        }

        /// <summary>
        /// No leading number returns false so the caller can treat the point as absent, while an X
        /// with no Y throws.
        /// </summary>
        public bool FromString(StringParser sp)
        {
            if (!sp.PassDouble(ref fcx))
                return false;
            if (!sp.PassDouble(ref fcy))
                throw new SpatialVUException("Expected Y coordinate");
            return true;
        }

        public override string ToString()
        {
            var sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }

        public void ToStringBuilder(StringBuilder sb, string seperator = " ")
        {
            sb.Append(NumberFormatter.ToString(fcx));
            sb.Append(seperator);
            sb.Append(NumberFormatter.ToString(fcy));
        }

        public SPoint3D Project3D()
        {
            return new SPoint3D(fcx, fcy, 0);
        }

        /// <summary>
        /// Reading Value on a null SqlString throws SqlNullValueException, and text with no leading
        /// number returns Null.
        /// </summary>
        public static SPoint2D Parse(SqlString s)
        {
            var sp = new StringParser(s.Value);
            var pt = new SPoint2D();
            if (!pt.FromString(sp))
                return Null;
            return pt;
        }

        /// <summary>
        /// NaN in both coordinates is the null marker, built fresh on each access.
        /// </summary>
        public static SPoint2D Null => new SPoint2D(double.NaN, double.NaN);

        public bool IsNull => double.IsNaN(fcx) || double.IsNaN(fcy);

        /// <summary>
        /// GeoJSON position array "[x, y]" with a comma and a space between the numbers.
        /// </summary>
        public string ToGeoJSONCoordinates()
        {
            var sb = new StringBuilder();
            sb.Append('[');
            sb.Append(NumberFormatter.ToString(fcx));
            sb.Append(", ");
            sb.Append(NumberFormatter.ToString(fcy));
            sb.Append(']');
            return sb.ToString();
        }

        /// <summary>
        /// Yields X then Y, the same order as the indexer.
        /// </summary>
        public IEnumerator<double> GetEnumerator()
        {
            yield return fcx; yield return fcy;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            yield return fcx; yield return fcy;
        }

        private class PointEqualityComparer : EqualityComparer<SPoint2D>
        {
            public PointEqualityComparer() { }
            public override bool Equals(SPoint2D x, SPoint2D y)
            {
                return x == y;
            }

            public override int GetHashCode(SPoint2D obj)
            {
                return obj.GetHashCode();
            }
        }
    }
}
