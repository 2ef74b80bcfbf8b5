/*
 * Axis-aligned bounding boxes in one and two dimensions, plus a uniform grid that indexes tagged
 * three-dimensional boxes. The two box structs follow one pattern: bounds kept as Lower and Upper
 * with an Empty flag, set operations that recompute Empty from whether Lower still lies at or
 * below Upper, a text form and a binary form, and mappings from world coordinates into a unit
 * range or into 2^40-scaled Clipper integer points. ComputeIndex turns a box into a string path of
 * repeated halvings within a reference range. The grid indexer stores each added box's tag id in
 * every cell the box covers, and answers queries by walking the covered cells with a per-query
 * stamp so each tag is yielded once.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
namespace BrireLix.Spatial.SqlServer
{
    // 1D axis aligned bounding box
    [Serializable]
    public struct BoundingBox1D : IBinarySerialize, System.Data.SqlTypes.INullable
    {
        public double Lower;  // lower bounds
        public double Upper;  // upper
        /// <summary>
        /// Empty marks a box with no extent; Contains tests it, and Intersect, Union and their
        /// in-place forms set it from the resulting bounds.
        /// </summary>
        public bool Empty;
        /// <summary>
        /// The same 2^40 constant as in the 2D box; ScaleFactor divides the span by it so that the
        /// full span maps onto 2^40 integer steps.
        /// </summary>
        const double longScale = 1099511627776.0;
        /// <summary>
        /// Stores the bounds as given without swapping them, unlike the 2D constructors, so callers
        /// pass the lower value first.
        /// </summary>
        public BoundingBox1D(double lo, double up)
        {
            Lower = lo;
            Upper = up;
            Empty = false;
        }

        /// <summary>
        /// Computed from the stored bounds alone; it does not consult Empty.
        /// </summary>
        public double Width => Upper - Lower;
        //
        // Box membership
        //

        public BoundingBox1D Copy()
        {
            return new BoundingBox1D() { Lower = Lower, Upper = Upper, Empty = Empty };
        }
        /// <summary>
        /// Overwrites all three fields of this instance, so called on a variable it changes that
        /// variable, while called on a copy such as a property result the change is lost.
        /// </summary>
        public void Copy(BoundingBox1D rhs)
        {
            Lower = rhs.Lower;
            Upper = rhs.Upper;
            Empty = rhs.Empty;
        }

        //
        // Test whether a box contains a point
        //
        public bool Contains(double pt)
        {
            // Both ends are inclusive, so a point equal to Lower or Upper counts as contained.
            return !Empty && pt >= Lower && pt <= Upper;
        }

        //
        // Test whether this box contains given box
        //
        public bool Contains(BoundingBox1D rhs)
        {
            // The other box is contained when both of its end values fall inside this one,
            // inclusive.
            return !Empty && Contains(rhs.Lower) && Contains(rhs.Upper);
        }
        public bool ContainsBox(BoundingBox1D rhs)
        {
            return Contains(rhs);
        }
        //
        // Test whether a box intersects another
        //
        public bool Intersects(BoundingBox1D rhs)
        {
            // Two ranges overlap when the larger lower bound is at or below the smaller upper
            // bound, so touching ends such as [0,2] and [2,5] count as intersecting.
            return (Math.Max(Lower, rhs.Lower) <= Math.Min(Upper, rhs.Upper));
        }

        //
        // Computer intersecting box
        //
        public BoundingBox1D Intersect(BoundingBox1D rhs)
        {
            // Builds the overlap straight from the two bounds; for [0,2] and [3,5] it gets Lower 3
            // and Upper 2, which the next step marks Empty.
            BoundingBox1D res = new BoundingBox1D() { Lower = Math.Max(Lower, rhs.Lower), Upper = Math.Min(Upper, rhs.Upper) };
            // The negated test also marks the result Empty when a bound is NaN, since every
            // comparison with NaN is false.
            res.Empty = !(res.Lower <= res.Upper);
            return res;
        }

        //
        // Compute union box
        //
        public BoundingBox1D Union(BoundingBox1D rhs)
        {
            // The union spans from the smaller lower to the larger upper, so [0,1] and [4,5] give
            // [0,5] with the gap included.
            BoundingBox1D res = new BoundingBox1D() { Lower = Math.Min(Lower, rhs.Lower), Upper = Math.Max(Upper, rhs.Upper) };
            res.Empty = !(res.Lower <= res.Upper);
            return res;
        }

        //
        // Compute sub-quadrant of this box.
        // Quadrants are numbered and have this interpretation 
        //
        public BoundingBox1D Quadrant(int index)
        {
            // Bit 0 of index picks the half: set gives [mid, Upper], clear gives [Lower, mid]; for
            // [0,8] index 1 yields [4,8]. Higher bits are ignored.
            double mid = Center();
            double lo = Lower;
            double up = Upper;
            if ((index & 1) != 0)
                lo = mid;
            else
                up = mid;
            return new BoundingBox1D(lo, up);
        }
        //
        // In place box intersection
        //
        public void IntersectWith(BoundingBox1D rhs)
        {
            // In-place counterpart of Intersect; it changes the variable it is called on.
            Lower = Math.Max(Lower, rhs.Lower);
            Upper = Math.Min(Upper, rhs.Upper);
            Empty = !(Lower <= Upper);
        }

        //
        // Compute intersecting box
        //
        public BoundingBox1D Intersection(BoundingBox1D rhs)
        {
            // Starts from a copy of this box and overwrites its bounds, giving the same result as
            // Intersect.
            BoundingBox1D res = this;
            res.Lower = Math.Max(Lower, rhs.Lower);
            res.Upper = Math.Min(Upper, rhs.Upper);
            res.Empty = !(res.Lower <= res.Upper);
            return res;
        }

        //
        // In place boxl union
        //
        public void UnionWith(BoundingBox1D rhs)
        {
            // An empty box takes rhs whole; a non-empty box widens only when rhs is non-empty, so
            // an empty rhs leaves the bounds as they were.
            if (Empty)
            {
                if (!rhs.Empty)
                {
                    this = rhs;
                }
            }
            else
            {
                if (!rhs.Empty)
                {
                    Lower = Math.Min(Lower, rhs.Lower);
                    Upper = Math.Max(Upper, rhs.Upper);
                }
            }
            // Empty is recomputed from the final bounds in every branch rather than carried over
            // from either input.
            Empty = !(Lower <= Upper);
        }

        /// <summary>
        /// Grows the box to include one value; an empty box becomes the single-value range [pt,
        /// pt], so adding 3 and then 7 gives [3,7].
        /// </summary>
        public void UnionWithdouble(double pt)
        {
            if (Empty)
            {
                Lower = pt;
                Upper = pt;
                Empty = false;
            }
            else
            {
                Lower = Math.Min(Lower, pt);
                Upper = Math.Max(Upper, pt);
            }
        }
        /// <summary>
        /// Feeds each value through UnionWithdouble in turn, so an empty sequence leaves the box
        /// unchanged.
        /// </summary>
        public void UnionWith(IEnumerable<double> pts)
        {
            foreach (double pt in pts)
            {
                UnionWithdouble(pt);
            }
        }
        //
        // Get a box vertex. n indicates which one:
        //
        public double Vertex(int n)
        {
            // Bit 1 of n takes Upper, as for the 2D box; n of 0 is Lower and 1 is Upper.
            if ((n & 1) != 0)
                return Upper;
            return Lower;
        }
        //
        // Compute and return the center of a box
        public double Center()
        {
            // Midpoint; Quadrant and ComputeIndex split the range at this value.
            return (Lower + Upper) / 2.0;
        }

        //
        // Compute the bounding box hash code of this box within another bounding box
        // Hash code contains digits A-X
        // Letter A represents given bounding box
        // Letter X indicates that this box touches no part of given bounding box
        // Letter U indicates that this box touches part outside the given bounding box
        // Letter L indicates that this box touches part inside the given bounding box but is
        //   not contained by it
        // Depth indiates how deeply boxes are split
        //
        public string ComputeIndex(int depth, double min, double max)
        {
            // Returns "X" when neither end lies in [min, max], "U" when only Lower does and "L"
            // when only Upper does, so a box spanning the whole range with both ends outside also
            // gets "X". When both ends lie inside, it starts from "A" and for each further level
            // up to depth - 1 halves the range at its center, appending 0 for the lower half or 1
            // for the upper, stopping early once the box straddles the midpoint.
            double mn = min;
            double mx = max;
            int d;
            BoundingBox1D bb1 = new BoundingBox1D(mn, mx);
            // easy tests first
            bool outl = bb1.Contains(Lower);
            bool outu = bb1.Contains(Upper);
            if (!outu && !outl) return "X";  // doesn't touch at all. 
            if (!outu) return "U"; // touches outside region.  only indexes lower point.
            if (!outl) return "L"; // touches inside not inside region.
                                   // here if touches inside and outside
            StringBuilder sb = new StringBuilder("A");
            // Trace: range [0,8], box [1,1.5], depth 4; mid 4 appends 0, mid 2 appends 0, then
            // Lower equals mid 1 so the upper half is taken and 1 is appended, giving "A001".
            for (d = 1; d < depth; d++)
            {
                double mid = bb1.Center();
                int quadrant = 0;
                // Figure out which quadrant this line is in
                if (Lower < mid)
                {
                    // Stopping here leaves the string naming the deepest half that still wholly
                    // holds the box.
                    if (Upper > mid) break; // any line overlapped by more than 2 squares, stop here
                    bb1.Upper = mid;
                }
                else
                {
                    // Reached only when Lower is at or above mid, so this break fires only for a
                    // box whose Upper lies below its Lower.
                    if (Upper < mid) break;
                    quadrant |= 1;
                    bb1.Lower = mid;
                }
                sb.Append(quadrant.ToString());
            }
            return sb.ToString();
        }

        public BoundingBox2D Project2D()
        {
            // Lays the range along the X axis with Y fixed at 0.
            return new BoundingBox2D(new SPoint2D(Lower, 0.0), new SPoint2D(Upper, 0.0));
        }

        public static BoundingBox1D Parse(System.Data.SqlTypes.SqlString s)
        {
            // Reads either the word Empty or two doubles separated by a comma, the layout
            // ToStringBuilder writes; any other input throws SpatialVUException.
            StringParser sa = new StringParser(s.Value);
            BoundingBox1D result = new BoundingBox1D();
            result.ReadFromParser(sa);
            return result;
        }
        internal void ReadFromParser(StringParser sa)
        {
            // The Empty form sets only the flag, leaving both bounds at whatever the struct held,
            // 0 when reached through Parse.
            if (sa.Pass("Empty"))
            {
                Empty = true;
                return;
            }
            if (!sa.PassDouble(ref Lower))
                throw new SpatialVUException("Expected double precision value as first item in 1D boundingbox");
            if (!sa.Pass(","))
                throw new SpatialVUException("Expected ',' after lower value");
            if (!sa.PassDouble(ref Upper))
                throw new SpatialVUException("Expected double precision value after comma in 1D boundingbox");
        }
        /// <summary>
        /// The default struct: both bounds 0 and Empty false.
        /// </summary>
        public static BoundingBox1D Null => new BoundingBox1D();

        #region IBinarySerialize Members
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }

        public byte[] AsBinary()
        {
            // Serializes through Write into a memory buffer; the writer is flushed before ToArray
            // so no buffered bytes are left out.
            MemoryStream s = new MemoryStream();
            BinaryWriter w = new BinaryWriter(s);
            Write(w);
            w.Flush();
            return s.ToArray();
        }

        public void FromBinary(byte[] buffer)
        {
            // Reads the layout Write produces, the two doubles in 16 bytes; Empty is not part of
            // the binary form, so it keeps its prior value.
            BinaryReader r = new BinaryReader(new MemoryStream(buffer));
            Read(r);
        }

        public void ToStringBuilder(StringBuilder sb)
        {
            // The word Empty replaces both bounds, matching what ReadFromParser accepts.
            if (Empty) { sb.Append("Empty"); return; }
            sb.Append(NumberFormatter.ToString(Lower));
            sb.Append(", ");
            sb.Append(NumberFormatter.ToString(Upper));
        }
        public void Read(BinaryReader r)
        {
            // The order must match Write: Lower, then Upper.
            Lower = r.ReadDouble();
            Upper = r.ReadDouble();
        }

        public void Write(BinaryWriter w)
        {
            w.Write(Lower);
            w.Write(Upper);
        }
        #endregion

        // SqlServer wrapper
        public bool IsNull => Empty;
        /// <summary>
        /// Maps a value into the box's unit range: for [10,20], 15 becomes 0.5, and values outside
        /// the box fall below 0 or above 1.
        /// </summary>
        public double Map(double pt)
        {
            return (pt - Lower) / (Upper - Lower);
        }
        public double UnMap(double pt)
        {
            // Inverse of Map: for [10,20], 0.5 returns 15.
            return Lower + pt * (Upper - Lower);
        }

        /// <summary>
        /// Scales a length rather than a position, since Lower is not subtracted; for a span of
        /// 1024 a value of 1 becomes 2^30.
        /// </summary>
        public double MapLong(double value)
        {
            return value / ScaleFactor();
        }
        double ScaleFactor()
        {
            // For a span of 1024 this gives 1024 / 2^40, that is 2^-30.
            double delta = Upper - Lower;
            return delta / longScale;
        }

        //
        // Create a bounding box from two values
        //
        public static BoundingBox1D FromVals(double xMin, double xMax)
        {
            return new BoundingBox1D(xMin, xMax);
        }

        //
        // Create a bounding box from centre point;
        //
        public static BoundingBox1D FromCentrePoint(double x, double y, double size)
        {
            // size is the full width, half on each side: x 10 and size 4 give [8,12].
            return new BoundingBox1D(x - size / 2, x + size / 2);
        }
    }

    [Serializable]
    public struct BoundingBox2D : IBinarySerialize, System.Data.SqlTypes.INullable
    {
        //
        // A general bounding box implementation. Normally used to represent the bounding rectangle
        // around a polygon.
        //
        public SPoint2D  Lower;  // bottom left of the box
        /// <summary>
        /// The constructors order each axis so that Lower holds the per-axis minimums; writing the
        /// public fields directly does not keep that order.
        /// </summary>
        public SPoint2D  Upper;  // top right of the box.

        // Keep track of whether the boundingbox is empty.
        // This extra bit of information eliminates the need to keep an
        // infinite (+/-) range of values, and simplifies the code base.
        //
        public bool Empty;

        // A constant to help scale functions
        const double longScale = 1099511627776.0; // 2^40

        //
        // Create boundingbox from two points
        //
        public BoundingBox2D(SPoint2D lo, SPoint2D up)
        {
            Lower = lo.Min(up);
            Upper = up.Max(lo);
            Empty = false;
        }

        //
        // Create a bounding box from two points
        //
        public BoundingBox2D(double xMin, double yMin, double xMax, double yMax)
        {
            // Sorts each axis separately, so (5, 1, 2, 3) gives Lower (2, 1) and Upper (5, 3).
            Lower = new SPoint2D(Math.Min(xMin, xMax), Math.Min(yMin, yMax));
            Upper = new SPoint2D(Math.Max(xMin, xMax), Math.Max(yMin, yMax));
            Empty = false;
        }

        public Point Lowest => new Point(Lower);
        public Point Highest => new Point(Upper);

        //
        // Compute the width of the bounding box
        //
        public double Width => Upper.X - Lower.X;

        //
        // Compute the height of the box
        //

        public double Height => Upper.Y - Lower.Y;

        /// <summary>
        /// Multiplies Width and Height as stored, so a box with one axis inverted yields a negative
        /// area.
        /// </summary>
        public double Area => Width * Height;

        public BoundingBox2D Expand(double value)
        {
            // Moves every side outward by value; a negative value shrinks the box, and if the
            // sides cross, the constructor swaps them rather than marking the box Empty.
            return new BoundingBox2D(Lower.X - value, Lower.Y - value, Upper.X + value, Upper.Y + value);
        }

        public BoundingBox2D ExpandByFactor(double factor)
        {
            // factor is halved because the growth is split over both sides: a 10 by 4 box with
            // factor 1 grows 5 and 2 per side, to 20 by 8.
            factor /= 2;
            return new BoundingBox2D(Lower.X - Width * factor, Lower.Y - Height * factor, Upper.X + Width * factor, Upper.Y + Height * factor);
        }
        //
        // Box membership
        //

        public BoundingBox2D Copy()
        {
            return new BoundingBox2D() { Lower = Lower, Upper = Upper, Empty = Empty };
        }
        public void Copy(BoundingBox2D rhs)
        {
            Lower = rhs.Lower;
            Upper = rhs.Upper;
            Empty = rhs.Empty;
        }

        //
        // Test whether a box contains a point
        //
        public bool Contains(SPoint2D pt)
        {
            // Inclusive on all sides through the SPoint2D >= and <= operators; an Empty box
            // contains nothing.
            return !Empty && pt >= Lower && pt <= Upper;
        }

        public bool ContainsPoint(SPoint2D pt)
        {
            return Contains(pt);
        }

        public bool Contains(double x, double y)
        {
            // Compares the raw coordinates against both corners, inclusive on every side.
            return x >= Lower.X && y >= Lower.Y && x <= Upper.X && y <= Upper.Y;
        }

        public bool ContainCoords(double x, double y)
        {
            return Contains(x, y);
        }

        //
        // Test whether this box contains given box
        //
        public bool Contains(BoundingBox2D rhs)
        {
            // Both corners of rhs must lie inside this box.
            return !Empty && Contains(rhs.Lower) && Contains(rhs.Upper);
        }
        public bool ContainsBox(BoundingBox2D rhs)
        {
            return Contains(rhs);
        }
        //
        // Test whether a box intersects another
        //
        public bool Intersects(BoundingBox2D rhs)
        {
            // The boxes must overlap on both axes; boxes that share only an edge or a corner count
            // as intersecting.
            return Math.Max(Lower.X, rhs.Lower.X) <= Math.Min(Upper.X, rhs.Upper.X) &&
                Math.Max(Lower.Y, rhs.Lower.Y) <= Math.Min(Upper.Y, rhs.Upper.Y);
        }

        //
        // Computer intersecting box
        //
        public BoundingBox2D Intersect(BoundingBox2D rhs)
        {
            // Copies both corners and tightens them against rhs through Maximize and Minimize; the
            // Empty flag is then derived from the tightened corners.
            BoundingBox2D res = new BoundingBox2D();
            res.Lower = Lower;
            res.Upper = Upper;
            res.Lower.Maximize(rhs.Lower);
            res.Upper.Minimize(rhs.Upper);
            res.Empty = !(res.Lower <= res.Upper);
            return res;
        }

        //
        // Compute union box
        //
        public BoundingBox2D Union(BoundingBox2D rhs)
        {
            // Copies both corners and widens them against rhs; the gap between disjoint boxes is
            // included in the result.
            BoundingBox2D res = new BoundingBox2D();
            res.Lower = Lower;
            res.Upper = Upper;
            res.Lower.Minimize(rhs.Lower);
            res.Upper.Maximize(rhs.Upper);
            res.Empty = !(res.Lower <= res.Upper);
            return res;
        }

        //
        // Compute sub-quadrant of this box.
        // Quadrants are numbered and have this interpretation 
        //
        public BoundingBox2D Quadrant(int index)
        {
            // Bit 0 selects the upper X half and bit 1 the upper Y half, so for (0,0)-(8,8) index
            // 2 gives (0,4)-(4,8) and index 3 gives (4,4)-(8,8).
            SPoint2D p = Center();
            SPoint2D l = Lower;
            SPoint2D u = Upper;
            if ((index & 1) != 0)
                l.X = p.X;
            else
                u.X = p.X;
            if ((index & 2) != 0)
                l.Y = p.Y;
            else
                u.Y = p.Y;
            return new BoundingBox2D(l, u);
        }

        // Convert bounding box to a polygon showing its envelope. The primary use of this feature
        // is for test and example purposes. Rather than calculating geometries geometry it is 
        // generally more efficient to just convert the boxes to polygons
        public Polygon Envelope()
        {
            // Emits the corners in the order min-min, max-min, max-max, min-max and repeats the
            // first to close the ring; taking Min and Max per axis yields an upright rectangle
            // even when the fields are swapped.
            Polygon poly = new Polygon();
            LineString ls = (poly.ExteriorRing() as LineString);
            ls.Add(new SPoint2D(Math.Min(Lower.X, Upper.X), Math.Min(Lower.Y, Upper.Y)));
            ls.Add(new SPoint2D(Math.Max(Lower.X, Upper.X), Math.Min(Lower.Y, Upper.Y)));
            ls.Add(new SPoint2D(Math.Max(Lower.X, Upper.X), Math.Max(Lower.Y, Upper.Y)));
            ls.Add(new SPoint2D(Math.Min(Lower.X, Upper.X), Math.Max(Lower.Y, Upper.Y)));
            ls.Add(new SPoint2D(Math.Min(Lower.X, Upper.X), Math.Min(Lower.Y, Upper.Y)));
            return poly;
        }

        //
        // In place box intersection
        //
        public void IntersectWith(BoundingBox2D rhs)
        {
            // In-place counterpart of Intersect; it changes the variable it is called on.
            Lower.Maximize(rhs.Lower);
            Upper.Minimize(rhs.Upper);
            Empty = !(Lower <= Upper);
        }

        //
        // Compute intersecting box
        //
        public BoundingBox2D Intersection(BoundingBox2D rhs)
        {
            // Gives the same result as Intersect, starting from a copy of this box.
            BoundingBox2D res = this;
            res.Lower.Maximize(rhs.Lower);
            res.Upper.Minimize(rhs.Upper);
            res.Empty = !(res.Lower <= res.Upper);
            return res;
        }

        //
        // In place box union
        //
        public void UnionWith(BoundingBox2D rhs)
        {
            // An empty box takes rhs whole; a non-empty box widens only when rhs is non-empty, and
            // Empty is then recomputed from the final corners.
            if (Empty)
            {
                if (!rhs.Empty)
                {
                    this = rhs;
                }
            }
            else
            {
                if (!rhs.Empty)
                {
                    Lower.Minimize(rhs.Lower);
                    Upper.Maximize(rhs.Upper);
                }
            }
            Empty = !(Lower <= Upper);
        }

        public void UnionWithSPoint2D(SPoint2D pt)
        {
            if (Empty)
            {
                // An empty box collapses to the single point; later points widen it.
                Lower = pt;
                Upper = pt;
                Empty = false;
            }
            else
            {
                Lower.Minimize(pt);
                Upper.Maximize(pt);
            }
        }

        public void UnionWith(IEnumerable<SPoint2D> pts)
        {
            foreach (SPoint2D pt in pts)
            {
                UnionWithSPoint2D(pt);
            }
        }

        public void UnionWithPoint(Point pt)
        {
            // Widens by the SPoint2D obtained from Project() on the point's underlying value.
            UnionWithSPoint2D(pt.UnderlyingPoint.Project());
        }
        //
        // Get a box vertex. n indicates which one:
        //
        public SPoint2D Vertex(int n)
        {
            // Starts at Lower and takes Upper's X for bit 0 and Upper's Y for bit 1: n 0 gives
            // (Lower.X, Lower.Y), 1 gives (Upper.X, Lower.Y), 2 gives (Lower.X, Upper.Y) and 3
            // gives Upper.
            SPoint2D res = Lower;
            if ((n & 1) != 0)
                res.X = Upper.X;
            if ((n & 2) != 0)
                res.Y = Upper.Y;
            return res;
        }

        //
        // Compute and return the center of a box
        public SPoint2D Center()
        {
            // The midpoint on each axis, computed with the SPoint2D operators; Quadrant and
            // ComputeIndex split here.
            return (Lower + Upper) / 2.0;
        }

        //
        // Compute the bounding box hash code of this box within another bounding box
        // Hash code contains digits A-X
        // Letter A represents given bounding box
        // Letter X indicates that this box touches no part of given bounding box
        // Letter U indicates that this box touches part outside the given bounding box
        // Letter L indicates that this box touches part inside the given bounding box but is
        //   not contained by it
        // Depth indiates how deeply boxes are split
        //
        public string ComputeIndex(int depth, double xMin, double yMin, double xMax, double yMax)
        {
            // Uses the same letters as the 1D version, testing the Lower and Upper corners; each
            // further level halves both axes and appends one digit from 0 to 3, with bit 0 for the
            // upper X half and bit 1 for the upper Y half, matching the Quadrant numbering.
            double mnx = xMin;
            double mny = yMin;
            double mxx = xMax;
            double mxy = yMax;
            int d;
            BoundingBox2D bb2 = new BoundingBox2D(new SPoint2D(mnx, mny), new SPoint2D(mxx, mxy));
            // easy tests first
            bool outl = bb2.Contains(Lower);
            bool outu = bb2.Contains(Upper);
            if (!outu && !outl) return "X";  // doesn't touch at all. 
            if (!outu) return "U"; // touches outside region.  only indexes lower point.
            if (!outl) return "L"; // touches inside not inside region.
                                   // here if touches inside and outside
            StringBuilder sb = new StringBuilder("A");
            // Trace: range (0,0)-(8,8), box (5,1)-(6,1.5), depth 3; at mid (4,4) upper X and lower
            // Y give digit 1; at mid (6,2) Upper.X equals 6, so lower X and lower Y give 0; the
            // result is "A10".
            for (d = 1; d < depth; d++)
            {
                SPoint2D mid = bb2.Center();
                int quadrant = 0;
                // Figure out which quadrant this line is in
                if (Lower.X < mid.X)
                {
                    if (Upper.X > mid.X) break; // any line overlapped by more than 2 squares, stop here
                    bb2.Upper.X = mid.X;
                }
                else
                {
                    if (Upper.X < mid.X) break;
                    quadrant |= 1;
                    bb2.Lower.X = mid.X;
                }
                if (Lower.Y < mid.Y)
                {
                    // A break on Y drops this level's X choice, because the digit is appended only
                    // after both axes pass.
                    if (Upper.Y > mid.Y) break;
                    bb2.Upper.Y = mid.Y;
                }
                else
                {
                    if (Upper.Y < mid.Y) break;
                    quadrant |= 2;
                    bb2.Lower.Y = mid.Y;
                }
                sb.Append(quadrant.ToString());
                // if get here, good.
            }
            return sb.ToString();
        }

        public BoundingBox Project3D()
        {
            // Converts each corner with Project3D and builds a 3D BoundingBox from them.
            return new BoundingBox(Lower.Project3D(), Upper.Project3D());
        }
        public static BoundingBox2D Parse(System.Data.SqlTypes.SqlString s)
        {
            StringParser sa = new StringParser(s.Value);
            BoundingBox2D result = new BoundingBox2D();
            result.ReadFromParser(sa);
            return result;
        }
        internal void ReadFromParser(StringParser sa)
        {
            // Besides the word Empty, the text holds two points separated by a comma, each read by
            // SPoint2D.FromString; ToStringBuilder writes each point with a space between its
            // coordinates.
            if (sa.Pass("Empty"))
            {
                Empty = true;
                return;
            }
            Lower.FromString(sa);
            if (!sa.Pass(","))
                throw new SpatialVUException("Expected ',' after lower point");
            if (!Upper.FromString(sa))
                throw new SpatialVUException("Expected upper point after lower point");
        }
        /// <summary>
        /// The default struct: both corners at their default and Empty false.
        /// </summary>
        public static BoundingBox2D Null => new BoundingBox2D();

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb);
            return sb.ToString();
        }

        public byte[] AsBinary()
        {
            // Serializes through Write into a memory buffer, flushing the writer before ToArray.
            MemoryStream s = new MemoryStream();
            BinaryWriter w = new BinaryWriter(s);
            Write(w);
            w.Flush();
            return s.ToArray();
        }

        public void FromBinary(byte[] buffer)
        {
            // Reads the two corners in the order Write wrote them; Empty is not part of the binary
            // form.
            BinaryReader r = new BinaryReader(new MemoryStream(buffer));
            Read(r);
        }

        public void ToStringBuilder(StringBuilder sb)
        {
            if (Empty) { sb.Append("Empty"); return; }
            Lower.ToStringBuilder(sb, " ");
            sb.Append(", ");
            Upper.ToStringBuilder(sb, " ");
        }
        public void Read(BinaryReader r)
        {
            Lower.Read(r);
            Upper.Read(r);
        }

        public void Write(BinaryWriter w)
        {
            Lower.Write(w);
            Upper.Write(w);
        }
        // SqlServer wrapper
        public bool IsNull => Empty;
        public SPoint2D Map(SPoint2D pt)
        {
            // Normalizes each axis separately: for box (0,0)-(10,20), point (5,5) becomes (0.5,
            // 0.25).
            return new SPoint2D((pt.X - Lower.X) / (Upper.X - Lower.X), (pt.Y - Lower.Y) / (Upper.Y - Lower.Y));
        }

        public SPoint2D UnMap(SPoint2D pt)
        {
            // Inverse of Map: for box (0,0)-(10,20), (0.5, 0.25) returns (5,5).
            return new SPoint2D(Lower.X + pt.X * (Upper.X - Lower.X), Lower.Y + pt.Y * (Upper.Y - Lower.Y));
        }

        public ClipperLib.IntPoint MapLong(SPoint2D pt)
        {
            // Shifts by Lower and divides by the shared scale, so Lower maps to (0,0) and the far
            // end of the longer axis to 2^40; the cast to long truncates toward zero.
            double s = ScaleFactor();
            return new ClipperLib.IntPoint((long)((pt.X - Lower.X) / s), (long)((pt.Y - Lower.Y) / s));
        }

        public SPoint2D UnMap(ClipperLib.IntPoint pt)
        {
            double s = ScaleFactor();
            // Inverse of MapLong, exact only up to the truncation done when mapping.
            return new SPoint2D(Lower.X + pt.X * s, Lower.Y + pt.Y * s);
        }

        public List<ClipperLib.IntPoint> MapLong(LineString ls, bool addReverse = false)
        {
            // With addReverse, vertices A, B, C become A, B, C, B, A; the backward walk starts at
            // Count - 2 so the last vertex is not repeated.
            double scale = ScaleFactor();
            List<ClipperLib.IntPoint> res = new List<ClipperLib.IntPoint>();
            foreach (var pt in ls.LineVertices)
            {
                res.Add(new ClipperLib.IntPoint((long)((pt.X - Lower.X) / scale), (long)((pt.Y - Lower.Y) / scale)));
            }
            if (addReverse)
            {
                // Clipper requires a backward loop
                for (int i = res.Count - 2; i >= 0; i--)
                {
                    res.Add(res[i]);
                }
            }
            return res;
        }

        public LineString UnMapLong(List<ClipperLib.IntPoint> pts)
        {
            // Inverse of MapLong for a vertex list, scaling each point and adding Lower back.
            double scale = ScaleFactor();
            LineString res = new LineString();
            foreach (var pt in pts)
            {
                res.Add(new SPoint2D(Lower.X + pt.X * scale, Lower.Y + pt.Y * scale));
            }
            return res;
        }

        public List<ClipperLib.IntPoint> MapLong(IEnumerable<double> coords)
        {
            // Reads coords as alternating x and y values; hasX tracks a pending x, so 1, 2, 3, 4,
            // 5 gives two points and the trailing 5 is dropped.
            double scale = ScaleFactor();
            List<ClipperLib.IntPoint> res = new List<ClipperLib.IntPoint>();
            bool hasX = false;
            double curX = 0;
            foreach (double pt in coords)
            {
                if (hasX)
                {
                    res.Add(new ClipperLib.IntPoint((long)((curX - Lower.X) / scale), (long)((pt - Lower.Y) / scale)));
                    hasX = false;
                }
                else
                {
                    curX = pt;
                    hasX = true;
                }
            }
            return res;
        }
        
        public double[] UnMapCoords(List<ClipperLib.IntPoint> pts)
        {
            // Flattens the points back into alternating x, y values, the layout MapLong over a
            // sequence of doubles reads.
            double scale = ScaleFactor();
            List<double> res = new List<double>();
            foreach (var pt in pts)
            {
                res.Add(Lower.X + pt.X * scale);
                res.Add(Lower.Y + pt.Y * scale);
            }
            return res.ToArray();
        }

        public double MapLong(double value)
        {
            // Scales a length rather than a position, with the same scale the point mappings use.
            return value / ScaleFactor();
        }
        double ScaleFactor()
        {
            // Taking the larger of width and height gives both axes one scale, so shapes keep
            // their proportions; a 100 by 50 box has scale 100 / 2^40 and maps Upper to (2^40,
            // 2^39).
            double dx = Upper.X - Lower.X;
            double dy = Upper.Y - Lower.Y;
            if (dy > dx) dx = dy;
            dx /= longScale;
            return dx;
        }

        //
        // Create a bounding box from two points
        //
        public static BoundingBox2D FromXYZ(double xMin, double yMin, double xMax, double yMax)
        {
            return new BoundingBox2D(new SPoint2D(xMin, yMin), new SPoint2D(xMax, yMax));
        }

        //
        // Create a bounding box from centre point;
        //
        public static BoundingBox2D FromCentrePoint(
            double x, double y, double xSize, double ySize)
        {
            // xSize and ySize are full extents: centre (10,10) with sizes 4 and 2 gives
            // (8,9)-(12,11).
            return new BoundingBox2D(new SPoint2D(x - xSize / 2, y - ySize / 2),
                new SPoint2D(x + xSize / 2, y + ySize / 2));
        }
    }

    // Grid indexer for tagged bounding boxes
    // Tag is meta data associated with entries in the lists.
    // This could be generalised to contain any indexable geometry by simply
    // indexing the geometry bounding box.
    public class BoundingBoxIndexer<Tag> : IBinarySerialize where Tag : IBinarySerialize, new()
    {
        /// <summary>
        /// Wraps one tag; Sentinal holds the stamp of the last TouchingBounds query that yielded
        /// it, starting at 0.
        /// </summary>
        public class TaggedBoundingBox
        {
            Tag tag;
            public long Sentinal;
            public TaggedBoundingBox(Tag tag)
            {
                this.tag = tag;
            }
            public Tag Tag => tag;
        }
        /// <summary>
        /// One list of tag ids per grid cell, left null until a box first lands in it.
        /// </summary>
        List<int>[,,] map;
        /// <summary>
        /// The extent the grid divides evenly; positions outside it are clamped into edge cells by
        /// Coords.
        /// </summary>
        BoundingBox bounds;
        /// <summary>
        /// A tag's position in this list is the id stored in the cells.
        /// </summary>
        List<TaggedBoundingBox> tagList = new List<TaggedBoundingBox>();
        int id = 1;
        /// <summary>
        /// Union of every added box; TouchingBounds skips queries that miss it entirely.
        /// </summary>
        BoundingBox actualBounds;
        /// <summary>
        /// Query counter; each TouchingBounds enumeration increments it and stamps the tags it
        /// yields with the new value.
        /// </summary>
        long sentinal;

        public BoundingBoxIndexer(BoundingBox bounds, int nx, int ny, int nz)
        {
            this.bounds = bounds;
            // Cells are created lazily, so a new grid holds only null entries; each of nx, ny and
            // nz must be at least 1 for Coords to return a valid index.
            map = new List<int>[nx, ny, nz];
        }

        public void Clear()
        {
            actualBounds.Empty = true;
            // Builds a fresh grid of the same size instead of clearing each list, and empties
            // tagList so ids restart at 0.
            map = new List<int>[map.GetLength(0), map.GetLength(1), map.GetLength(2)];
            tagList.Clear();
        }
        void AddTagged(TaggedBoundingBox tg, BoundingBox bb)
        {
            int i;
            int j;
            int k;
            List<int> cell;
            // Reading the count before Add makes the id equal to the tag's index in tagList.
            int tagId = tagList.Count;
            tagList.Add(tg);
            actualBounds.UnionWithBox(bb);
            int xMin, yMin, zMin, xMax, yMax, zMax;
            Coords(bb, out xMin, out yMin, out zMin, out xMax, out yMax, out zMax);
            // The ranges are inclusive, so in a 10-cell grid over 0 to 10, a box from x 2.5 to 4.1
            // goes into cells 2, 3 and 4 along X.
            for (i = xMin; i <= xMax; i++)
                for (j = yMin; j <= yMax; j++)
                    for (k = zMin; k <= zMax; k++)
                    {
                        cell = map[i, j, k];
                        if (cell == null)
                        {
                            cell = new List<int>();
                            map[i, j, k] = cell;
                        }
                        cell.Add(tagId);
                    }
        }

        // Methods for Spatial VU
        public void Add(TaggedBoundingBox tg, BoundingBox bounds)
        {
            // The bounds parameter is the box being added and hides the grid field of the same
            // name.
            AddTagged(tg, bounds);
        }

        public TaggedBoundingBox Add(Tag tag, BoundingBox bnds)
        {
            TaggedBoundingBox tg = new TaggedBoundingBox(tag);
            Add(tg, bnds);
            return tg;
        }

        public BoundingBox ActualBounds => actualBounds;

        // Calculate the coordinates of a given point
        public void Coords(
            double xVal,
            double min, double max, int cnt, out int x)
        {
            // Values below min go to cell 0 and values at or past max to the last cell; in range
            // it floors the fraction times cnt, so min 0, max 10, cnt 10 and 3.7 give cell 3.
            if (xVal < min) x = 0;
            else if (xVal >= max) x = cnt - 1;
            else
                x = (int)Math.Floor((xVal - min) / (max - min) * cnt);
            // Guards against the product rounding up to cnt for values just below max.
            if (x >= cnt) x = cnt - 1;
        }

        public void Coords(SPoint3D pt, out int x, out int y, out int z)
        {
            Coords(pt.X, bounds.Lower.X, bounds.Upper.X, map.GetLength(0), out x);
            Coords(pt.Y, bounds.Lower.Y, bounds.Upper.Y, map.GetLength(1), out y);
            Coords(pt.Z, bounds.Lower.Z, bounds.Upper.Z, map.GetLength(2), out z);
        }

        public void Coords(BoundingBox bounds, out int xMin, out int yMin, out int zMin, out int xMax, out int yMax, out int zMax)
        {
            // The covered cell range runs from the cell of the Lower corner to the cell of the
            // Upper corner.
            Coords(bounds.Lower, out xMin, out yMin, out zMin);
            Coords(bounds.Upper, out xMax, out yMax, out zMax);
        }

        // Calculate the coordinates of the start and end points
        public void Coords(double xMin, double yMin, double zMin, double xmax, double yMax, double zMax,
            out int ixMin, out int iyMin, out int izMin, out int ixMax, out int iyMax, out int izMax)
        {
            Coords(xMin, yMin, zMin, out ixMin, out iyMin, out izMin);
            Coords(xmax, yMax, zMax, out ixMax, out iyMax, out izMax);
        }

        // Calculate the coordinates of a given point
        public void Coords(double x, double y, double z, out int ix, out int iy, out int iz)
        {
            Coords(x, bounds.Lower.X, bounds.Upper.X, map.GetLength(0), out ix);
            Coords(y, bounds.Lower.Y, bounds.Upper.Y, map.GetLength(1), out iy);
            Coords(z, bounds.Lower.Z, bounds.Upper.Z, map.GetLength(2), out iz);
        }
        /// <summary>
        /// Yields candidates, every tag listed in a cell of the query's range, not a tested
        /// intersection, since a tagged entry keeps no box of its own.
        /// </summary>
        public IEnumerable<TaggedBoundingBox> TouchingBounds(BoundingBox bounds)
        {
            // As an iterator, the body first runs on MoveNext, so the stamp advances once per
            // enumeration rather than per call.
            if (bounds.Intersects(actualBounds))
            {
                // A new stamp marks every tag as not yet seen without resetting any; because the
                // counter is incremented before use, the first stamp is 1 and never matches a new
                // tag's 0.
                sentinal++;
                long sen = sentinal;
                int xMin, xMax, yMin, yMax, zMin, zMax;
                Coords(bounds, out xMin, out yMin, out zMin, out xMax, out yMax, out zMax);
                for (int i = xMin; i <= xMax; i++)
                    for (int j = yMin; j <= yMax; j++)
                        for (int k = zMin; k <= zMax; k++)
                        {
                            List<int> cell = map[i, j, k];
                            if (cell == null) continue;
                            for (int s = 0; s < cell.Count; s++)
                            {
                                TaggedBoundingBox tag = tagList[cell[s]];
                                // A tag listed in several covered cells is yielded only from the
                                // first; an enumeration must finish before another starts, or the
                                // later one restamps tags and the earlier can yield them again.
                                if (tag.Sentinal != sen)
                                {
                                    tag.Sentinal = sen;
                                    yield return tag;
                                }
                            }
                        }
            }
        }
        #region IBinarySerialize Members
        public void Read(BinaryReader r)
        {
            // Layout, in order: marker string, id, grid bounds, actual bounds, the three grid
            // sizes, tag count, each tag, then for every cell in x, y, z order a count followed by
            // that many ids; Write emits the same sequence.
            if (r.ReadString() != "BrireLix.Spatial.BoundingBoxIndex") throw new SpatialVUException("Invalid Bounds index");
            id = r.ReadInt32(); // never used
            bounds.Read(r);
            actualBounds.Read(r);
            int xLen = r.ReadInt32();
            int yLen = r.ReadInt32();
            int zLen = r.ReadInt32();
            map = new List<int>[xLen, yLen, zLen];
            tagList.Clear();
            int cnt = r.ReadInt32();
            for (int i = 0; i < cnt; i++)
            {
                // Each tag is built through the new() constraint and fills itself from the stream;
                // the wrappers' Sentinal values start at 0 again.
                Tag tag = new Tag();
                tag.Read(r);
                tagList.Add(new TaggedBoundingBox(tag));
            }
            for (int i = 0; i < map.GetLength(0); i++)
                for (int j = 0; j < map.GetLength(1); j++)
                    for (int k = 0; k < map.GetLength(2); k++)
                    {
                        int n = r.ReadInt32();
                        // A zero count leaves the cell null, matching how Write stores null cells.
                        if (n <= 0) continue;
                        List<int> tp = new List<int>();
                        map[i, j, k] = tp;
                        for (int l = 0; l < n; l++)
                        {
                            tp.Add(r.ReadInt32());
                        }
                    }
        }

        public void Write(BinaryWriter w)
        {
            // BinaryWriter writes the string with a length prefix, which the ReadString in Read
            // expects.
            w.Write("BrireLix.Spatial.BoundingBoxIndex");
            w.Write(id);
            bounds.Write(w);
            actualBounds.Write(w);
            w.Write(map.GetLength(0));
            w.Write(map.GetLength(1));
            w.Write(map.GetLength(2));
            w.Write(tagList.Count);
            for (int i = 0; i < tagList.Count; i++)
            {
                (tagList[i].Tag as IBinarySerialize).Write(w);
            }

            for (int i = 0; i < map.GetLength(0); i++)
                for (int j = 0; j < map.GetLength(1); j++)
                    for (int k = 0; k < map.GetLength(2); k++)
                    {
                        List<int> tp = map[i, j, k];
                        if (tp == null)
                        {
                            // A null cell is written as count 0 so Read can walk every cell in the
                            // same order.
                            w.Write(0);
                            continue;
                        }
                        w.Write(tp.Count);
                        for (int l = 0; l < tp.Count; l++)
                        {
                            w.Write(tp[l]);
                        }
                    }
        }
        #endregion
    }
}
