using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial
{
    /// <summary>
    /// Creates a sweep line algorithm.  The purpose is to help lay down polygons which
    /// can then be used to calculate intersection between polygons or collections of
    /// polygons
    /// </summary>
    public class Sweep
    {
        private bool intersectOnly = false;
        private double upper = double.MinValue;
        private double lower = double.MaxValue;
        private List<SweepLine> lines = new List<SweepLine>();

        public Sweep() { }

        /// <summary>
        /// Returns the upper coordinate for this sweep in the y direction
        /// </summary>
        public double Upper
        {
            get { return upper; }
            set { upper = value; }
        }

        /// <summary>
        /// Return the lower coordinate for this sweep in the y direction
        /// </summary>
        public double Lower
        {
            get { return lower; }
            set { lower = value; }
        }

        /// <summary>
        /// Return a list of sweep lines that make up this sweep
        /// </summary>
        public IList<SweepLine> Lines
        {
            get { return lines; }
        }

        /// <summary>
        /// When true only calculate intersections not full sweeping.
        /// For this mode to work properly the Upper and Lower bounds of the
        /// Sweep need to be preset otherwise the intersections will not be
        /// calculated and weird behavior as the result.
        /// Once the object is created in Intersection mode it cannot be
        /// removed from it
        /// </summary>
        public bool IntersectOnly
        {
            get { return intersectOnly; }
            set { intersectOnly = value; }
        }

        /// <summary>
        /// Adds a new line to this sweep
        /// </summary>
        /// <param name="x1">First x coordinate</param>
        /// <param name="y1">First y coordinate</param>
        /// <param name="x2">Second x coordinate</param>
        /// <param name="y2">Second y coordinate</param>
        /// <param name="leftIn">Is the left side of the line the inside?</param>
        /// <param name="flag">User defined flag</param>
        public void Add(double x1, double y1, double x2, double y2, bool leftIn = true, int flag = 0)
        {
            // Edges with no vertical extent cover no band, so they are dropped rather than stored
            // as a zero-height sweep line.
            if (y1 == y2) return;
            // Edges are normalised so y1 is below y2; swapping the endpoints reverses direction,
            // so the inside side must flip too.
            if (y1 > y2)
            {
                double v;
                // Swap the two points
                v = y1; y1 = y2; y2 = v;
                v = x1; x1 = x2; x2 = v;
                // Reverse the left in calculation
                leftIn = !leftIn;
            }
            // Create the sweep line array
            if (lines.Count == 0)
            {
                // In intersection-only mode an empty sweep stays empty: nothing is created and the
                // bounds stay at their initial MinValue/MaxValue.
                if (!IntersectOnly)
                {
                    lines.Add(new SweepLine() { Lower = y1, Upper = y2 });
                    this.lower = y1;
                    this.upper = y2;
                    this.lines[0].Add(x1, x2, leftIn, flag);
                }
                return;
            }
            // Check for lines outside the range
            if (y1 >= this.upper)
            {
                if (!IntersectOnly)
                {
                    if (y1 > this.upper)
                        this.lines.Add(new SweepLine() { Lower = this.upper, Upper = y1 });
                    var sl = new SweepLine() { Lower = y1, Upper = y2 };
                    sl.Add(x1, x2, leftIn, flag);
                    this.lines.Add(sl);
                    this.upper = y2;
                }
                return;
            }
            // Mirror of the case above, for an edge lying wholly at or below the current bottom;
            // bands are inserted at index 0 so the list stays sorted by y.
            if (y2 <= this.lower)
            {
                if (!IntersectOnly)
                {
                    if (y2 < this.lower)
                        this.lines.Insert(0, new SweepLine() { Lower = y2, Upper = this.lower });
                    var sl = new SweepLine() { Lower = y1, Upper = y2 };
                    sl.Add(x1, x2, leftIn, flag);
                    this.lines.Insert(0, sl);
                    // The edge's lower end y1 becomes the new bottom of the sweep.
                    this.lower = y1;
                }
                return;
            }
            int i1, i2, i;
            // Check if it extends the range first
            if (!IntersectOnly)
            {
                if (y2 > this.upper)
                {
                    this.lines.Add(new SweepLine() { Lower = this.upper, Upper = y2 });
                    this.upper = y2;
                }
                if (y1 < this.lower)
                {
                    this.lines.Insert(0, new SweepLine() { Lower = y1, Upper = this.lower });
                    this.lower = y1;
                }
            }
            // Find the sweep line entries
            i1 = this.ContainedIndex(y1, false);
            // y1 is searched with the lower bound inclusive and y2 with the upper bound inclusive,
            // so a y exactly on a boundary picks the band the edge actually enters.
            i2 = this.ContainedIndex(y2, true);
            // Make sure there is a split line for y2
            this.ContainedIndex(i2, y2);
            // Make sure there is a split line for y1 and increment i2 if split
            if (this.ContainedIndex(i1, y1))
            {
                i1++; i2++;
            }
            // Each band may split further where the new edge crosses existing items; the returned
            // count of inserted bands is added to i and i2 so the loop skips the new pieces and
            // still reaches the last band.
            for (i = i1; i <= i2; i++)
            {
                int inc;
                inc = this.ContainedIndex(i, x1, y1, x2, y2, leftIn, flag);
                // Check if there was an insert so we can increment accordingly
                i2 += inc;
                i += inc;
            }
        }

        /// <summary>
        /// Internal function used to split a sweep line
        /// </summary>
        /// <param name="a">Sweep line to check</param>
        /// <param name="y">Position that may need splitting</param>
        /// <returns>True if split was made</returns>
        private bool ContainedIndex(int a, double y)
        {
            var sl = this.lines[a];
            if (y < sl.Upper && y > sl.Lower)
            {
                SweepLine nsl;
                double nv;
                double split = (y - sl.Lower) / (sl.Upper - sl.Lower);
                nsl = new SweepLine() { Lower = y, Upper = sl.Upper };
                foreach (SweepItem si in sl.Items)
                {
                    nv = si.LowerValue + split * (si.UpperValue - si.LowerValue);
                    nsl.Add(nv, si.UpperValue, si.LeftIn, si.Flag);
                    si.UpperValue = nv;
                }
                sl.Upper = y;
                this.lines.Insert(a + 1, nsl);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Internal function used to split a sweep line by adding a line that goes through it
        /// </summary>
        /// <param name="a">Index of sweep line in the array</param>
        /// <param name="b">X coordinate of the first point</param>
        /// <param name="c">Y coordinate of the first point</param>
        /// <param name="d">X coordinate of the second point</param>
        /// <param name="e">Y coordinate of the second point</param>
        /// <param name="f">Is the left hand side in?</param>
        /// <param name="g">User defined flag</param>
        /// <returns>Number of lines added</returns>
        private int ContainedIndex(int a, double b, double c, double d, double e, bool f, int g)
        {
            // Ensure c is the lower y; the inside flag flips with the direction.
            if (e < c) return this.ContainedIndex(a, d, e, b, c, !f, g);
            if (e <= this.lower || c >= this.upper || e == c) return 0;
            int retCount = 0;
            SweepLine sl = this.lines[a];
            double y1 = 0, y2 = 0;
            double f1 = e - c;
            double f2 = d - b;
            // x positions of the edge at the band's lower and upper y, by linear interpolation
            // along the edge.
            y1 = b + (sl.Lower - c) / f1 * f2;
            y2 = b + (sl.Upper - c) / f1 * f2;
            int i1 = sl.Add(y1, y2, f, g);
            // Items listed between the new item's slot and the first item whose upper x exceeds
            // the edge's upper x change order across the band, so the edge crosses each of them.
            int i2 = sl.FirstLargerUpperValueIndex(y2);
            if (i2 != -1)
            {
                List<double> listLower = new List<double>();
                List<double> listUpper = new List<double>();
                if (i2 < i1)
                {
                    for (int i = i2; i < i1; i++)
                    {
                        SweepItem si = sl.Items[i];
                        listLower.Add(si.UpperValue);
                        listUpper.Add(si.LowerValue);
                    }
                }
                else if (i2 > i1)
                {
                    for (int i = i2; i > i1; i--)
                    {
                        SweepItem si = sl.Items[i];
                        listLower.Add(si.UpperValue);
                        listUpper.Add(si.LowerValue);
                    }
                }
                SplitContext limits = new SplitContext() { StartX = y1, EndX = y2, Line = sl };
                int cnt = listLower.Count;
                List<double> splits = new List<double>();
                for (int i = 0; i < cnt; i++)
                    splits.Add(ContainedLimit(listUpper[i], listLower[i], ref limits));
                splits.Sort();
                for (int i = cnt - 1; i >= 0; i--)
                {
                    // All crossing ys are found with the limits captured before any split; band a
                    // is then split from the highest crossing down, so each remaining one stays in band a.
                    if (ContainedIndex(a, splits[i]))
                        retCount++;
                }
                return retCount;
            }
            return 0;
        }

        /// <summary>
        /// Returns the index of the SweepLine that contains the value y in the direction given in the function
        /// </summary>
        /// <param name="y">Value to find</param>
        /// <param name="isUpward">If the line is falling the value at the upper end will correspond to the intersection</param>
        /// <returns></returns>
        private int ContainedIndex(double y, bool isUpward)
        {
            if (this.lines.Count == 0) return -1;
            if (y > this.upper) return -1;
            if (y < this.lower) return -1;
            int left = 0, right = this.lines.Count - 1;
            do
            {
                int mid = (right + left) >> 1;
                var sl = this.lines[mid];
                if (ContainedIndex(sl, isUpward, y))
                    return mid;
                // Moving to mid instead of mid ± 1 keeps the loop from skipping a band; the two
                // end checks after the loop cover what is left.
                if (y <= sl.Lower)
                    right = mid;
                else
                    left = mid;
            }
            while (right - left > 1);
            if (ContainedIndex(this.lines[left], isUpward, y))
                return left;
            if (ContainedIndex(this.lines[right], isUpward, y))
                return right;
            return -1;
        }

        /// <summary>
        /// Checks whether a sweep line holds the value y, including its upper
        /// bound when searching upward and its lower bound otherwise
        /// </summary>
        /// <param name="sl">Sweep line to check</param>
        /// <param name="isUpward">Direction of the search</param>
        /// <param name="y">Value to find</param>
        /// <returns></returns>
        private static bool ContainedIndex(SweepLine sl, bool isUpward, double y)
        {
            if (isUpward)
                return sl.Upper >= y && sl.Lower < y;
            return sl.Upper > y && sl.Lower <= y;
        }

        /// <summary>
        /// Extracts a section of the sweep along only the y direction
        /// </summary>
        /// <param name="y1">First y Coordinate at the boundary</param>
        /// <param name="y2">Second y coordinate at the boundary</param>
        /// <returns></returns>
        public Sweep Extract(double y1, double y2)
        {
            Sweep retSweep = new Sweep();
            if (y1 == y2) return retSweep;
            if (y1 > y2)
            {
                double t = y2;
                y2 = y1;
                y1 = t;
            }
            // If the sweep is empty return an empty sweep
            if (this.lines.Count == 0) return retSweep;
            // If the sweep is completely outside the range return empty also
            if (y1 >= upper || y2 < lower) return retSweep;
            // Adjust the range as necessary
            if (y2 > upper) y2 = upper;
            if (y1 < lower) y1 = lower;
            // Get the two indices
            int i1 = this.ContainedIndex(y1, false);
            int i2 = this.ContainedIndex(y2, true);
            // Now copy the sweeps over
            for (int i = i1; i <= i2; i++)
            {
                // Bands are copied even when fully covered, so adding edges to the extract never
                // changes this sweep.
                var sl = this.lines[i].GetSection(y1, y2, true);
                retSweep.lines.Add(sl);
                if (retSweep.Upper < sl.Upper) retSweep.Upper = sl.Upper;
                if (retSweep.Lower > sl.Lower) retSweep.Lower = sl.Lower;
            }
            return retSweep;
        }

        /// <summary>
        /// Checks if a point is in featured inside the sweep
        /// </summary>
        /// <param name="x">X Coordinate</param>
        /// <param name="y">y Coordinate</param>
        /// <returns></returns>
        public bool ContainsPoint(double x, double y)
        {
            if (y > this.Upper || y < this.Lower)
                return false;
            // Get the index
            int sli = this.ContainedIndex(y, true);
            if (sli == -1)
                return false;
            return this.lines[sli].ContainsPoint(x, y);
        }

        /// <summary>
        /// Adds all the edges in a line string onto a sweep
        /// </summary>
        /// <param name="ls">Line string to add</param>
        /// <param name="leftIn">Whether this line string denotes an enclosed area</param>
        /// <param name="flag"></param>
        public void Add(LineString ls, bool leftIn = true, int flag = 0)
        {
            int vc = ls.VertexCount;
            // Each consecutive vertex pair is one edge; a string with fewer than two vertices adds
            // nothing.
            if (vc > 1)
            {
                SPoint2D vl = ls.VertexList[0];
                for (int i = 1; i < vc; i++)
                {
                    SPoint2D vl2 = ls.VertexList[i];
                    this.Add(vl.X, vl.Y, vl2.X, vl2.Y, leftIn, flag);
                    vl = vl2;
                }
            }
        }

        /// <summary>
        /// Adds all the edges in a polygon onto a sweep
        /// </summary>
        /// <param name="p">Polygon to add</param>
        /// <param name="flag"></param>
        public void Add(Polygon p, int flag = 0)
        {
            // The exterior ring is added with the inside on the left and interior rings with it on
            // the right, so holes cut back out of the area.
            this.Add(p.ExteriorRing() as LineString, true, flag);
            foreach (LineString ls in p.InteriorRings)
                this.Add(ls, false, flag);
        }

        /// <summary>
        /// Adds all the edges in a multipolygon onto a sweep
        /// </summary>
        /// <param name="mp">MultiPolygon to add</param>
        /// <param name="flag">All objects in the multi polygon will
        /// inherit the flag value given here</param>
        public void Add(MultiPolygon mp, int flag)
        {
            foreach (Polygon p in mp.Objects)
                this.Add(p, flag);
        }

        /// <summary>
        /// Returns the area all the regions kept in the sweep
        /// </summary>
        /// <returns></returns>
        public double Area()
        {
            return this.Lines.Sum(a => a.Area());
        }

        /// <summary>
        /// Returns the set area for this sweep with a certain dividing line
        /// </summary>
        /// <param name="flag">Flag specifying the division</param>
        /// <returns></returns>
        public double AreaInside(int flag)
        {
            return this.Lines.Sum(a => a.AreaInside(flag));
        }

        /// <summary>
        /// Function to calculate the area of sweep enclosed in a rectangle
        /// </summary>
        /// <param name="x1">First x coordinate of rectangle</param>
        /// <param name="y1">First y coordinate of rectangle</param>
        /// <param name="x2">Second x coordinate of rectangle</param>
        /// <param name="y2">Second y coordinate of rectangle</param>
        /// <returns></returns>
        public double AreaInRectangle(double x1, double y1, double x2, double y2)
        {
            if (x2 < x1)
            {
                double te = x1;
                x1 = x2;
                x2 = te;
            }
            if (y2 < y1)
            {
                double te = y1;
                y1 = y2;
                y2 = te;
            }
            // If out of the section then just return 0
            if (y1 >= this.Upper) return 0.0;
            if (y2 <= this.Lower) return 0.0;
            // Set limit to lower if it is below
            if (y1 < this.Lower) y1 = this.Lower;
            if (y2 > this.Upper) y2 = this.Upper;
            // Get the section of the sweep we will be dealing with 
            Sweep s = this.Extract(y1, y2);
            // Intersection mode keeps the two vertical sides from growing the extract past y1..y2.
            s.IntersectOnly = true;
            // Add the two vertical lines that bound the rectangle
            s.Add(x1, y1, x1, y2, false, -1);
            // The sides get flag -1 and opposite inside flags, so AreaInside(-1) counts only the
            // area between them; a map feature that uses flag -1 would mix with them.
            s.Add(x2, y1, x2, y2, true, -1);
            // Return the area in the rectangle
            return s.AreaInside(-1);
        }


        private struct SplitContext
        {
            public double StartX;
            public double EndX;
            public SweepLine Line;
        }

        /// <summary>
        /// Figures out the y position where an item of the sweep line crosses
        /// the edge being added
        /// </summary>
        /// <param name="xlimit">X value of the item at the lower bound</param>
        /// <param name="tlimit">X value of the item at the upper bound</param>
        /// <param name="sline">Edge positions and the sweep line being split</param>
        /// <returns></returns>
        private static double ContainedLimit(double xlimit, double tlimit, ref SplitContext sline)
        {
            // Solves for the fraction of the band's height where the item and the edge have the
            // same x: where the gap between them at the lower bound is closed by the difference of
            // their slopes across the band.
            double grad = (xlimit - sline.StartX) / (sline.EndX - sline.StartX - (tlimit - xlimit));
            return sline.Line.Lower + grad * (sline.Line.Upper - sline.Line.Lower);
        }

        /// <summary>
        /// A single item in the sweep
        /// </summary>
        public class SweepItem : IComparer<SweepItem>
        {
            private double upperValue;
            private double lowerValue;
            private bool leftIn;
            private int flag;

            public SweepItem() { }


            /// <summary>
            /// Return the value of the higher End of this item
            /// </summary>
            public double UpperValue
            {
                get { return upperValue; }
                set { upperValue = value; }
            }

            /// <summary>
            /// Return the value of the lower end of this item
            /// </summary>
            public double LowerValue
            {
                get { return lowerValue; }
                set { lowerValue = value; }
            }

            /// <summary>
            /// Return true if the area to the left of the line
            /// is inside this item
            /// </summary>
            public bool LeftIn
            {
                get { return leftIn; }
                set { leftIn = value; }
            }

            /// <summary>
            /// Return a user settable flag for this item
            /// </summary>
            public int Flag
            {
                get { return this.flag; }
                set { this.flag = value; }
            }

            /// <summary>
            /// Compares the items by their lower values, and by their
            /// upper values when the lower values are equal
            /// </summary>
            /// <param name="x"></param>
            /// <param name="y"></param>
            /// <returns></returns>
            public int Compare(SweepItem x, SweepItem y)
            {
                if (x.lowerValue == y.lowerValue)
                    return x.UpperValue.CompareTo(y.UpperValue);
                return x.LowerValue.CompareTo(y.LowerValue);
            }
        }

        /// <summary>
        /// A single sweep line which contains an ordered list of sweep items
        /// </summary>
        public class SweepLine
        {
            private double upper;
            private double lower;
            private List<SweepItem> items = new List<SweepItem>();

            public SweepLine()
            {
            }

            /// <summary>
            /// Return the upper bound of this line
            /// </summary>
            public double Upper
            {
                get { return upper; }
                set { upper = value; }
            }

            /// <summary>
            /// Return the lower bound of this line
            /// </summary>
            public double Lower
            {
                get { return lower; }
                set { lower = value; }
            }

            /// <summary>
            /// Return a list of items contained within this
            /// line
            /// </summary>
            public IList<SweepItem> Items
            {
                get { return this.items; }
            }

            /// <summary>
            /// Adds into this line a piece that is to be a filled area
            /// </summary>
            /// <param name="xlow">Lower x coordinate</param>
            /// <param name="xup">Upper x coordinate</param>
            /// <param name="leftInside">Whether the left is inside - not used here but returned in items</param>
            /// <param name="flag">User defined flag that is simply assigned to items</param>
            /// <returns>The index of the item from 0 to Count-1; if -1 returned it has either been
            /// removed due to inversion of leftInside or merging</returns>
            public int Add(double xlow, double xup, bool leftInside, int flag = 0)
            {
                int i = this.ContainedIndex(xlow, xup);
                if (i == this.items.Count)
                    this.items.Add(new SweepItem() { LowerValue = xlow, UpperValue = xup, LeftIn = leftInside, Flag = flag });
                else
                {
                    var si = this.items[i];
                    if (si.LowerValue == xlow && si.UpperValue == xup)
                    {
                        if (si.LeftIn == leftInside)
                            return -1;
                        this.items.RemoveAt(i);
                        return -1;
                    }
                    this.items.Insert(i, new SweepItem() { LowerValue = xlow, UpperValue = xup, LeftIn = leftInside, Flag = flag });
                }
                return i;
            }

            /// <summary>
            /// Checks whether the point is contained within a filled area
            /// </summary>
            /// <param name="x">X coordinate</param>
            /// <param name="y">Y coordinate (to pass through to XValue)</param>
            /// <returns></returns>
            public bool ContainsPoint(double x, double y)
            {
                int c = this.items.Count;
                if (c == 0) return false;
                double x1 = this.XValue(0, y);
                // Points outside the first or last item are outside the area; a point exactly on
                // an item counts as inside.
                if (x < x1) return false;
                if (x == x1) return true;
                // Now check if in the far right
                double x2 = this.XValue(c - 1, y);
                if (x > x2) return false;
                if (x == x2) return true;
                int left = 1;
                // Counts the inner items to the right of x and starts at 1 for the rightmost item,
                // so an odd crossing count means inside (even-odd rule).
                for (int i = 1; i < this.items.Count - 1; i++)
                {
                    var x3 = this.XValue(i, y);
                    if (x < x3) left++;
                    else if (x == x3)
                        return true;
                }
                return (left % 2) == 1;
            }

            /// <summary>
            /// Interpolates the x value at y for the an item
            /// </summary>
            /// <param name="itemIndex">Index of item</param>
            /// <param name="y">Y value</param>
            /// <returns></returns>
            public double XValue(int itemIndex, double y)
            {
                var si = this.items[itemIndex];
                // A zero-height band divides by zero here.
                return si.LowerValue + (y - this.Lower) / (this.Upper - this.Lower) * (si.UpperValue - si.LowerValue);
            }

            /// <summary>
            /// Returns the place in the list where a fit for lower could be found
            /// if this returns COUNT then the item found after the last item but
            /// if between two items returns index of later item
            /// </summary>
            /// <param name="lower"></param>
            /// <param name="upper"></param>
            /// <returns></returns>
            private int ContainedIndex(double lower, double upper)
            {
                if (this.items.Count == 0) return 0;
                var c = this.items.Count;
                int test = this.Contains(c - 1, lower, upper);
                if (test > 0) return this.items.Count;
                if (test == 0) return c - 1;
                // Check if it belongs before the first item
                if (this.Contains(0, lower, upper) <= 0) return 0;
                int left = 0, right = c - 1;
                do
                {
                    int mid = (right + left) >> 1;
                    test = this.Contains(mid, lower, upper);
                    if (test == 0) return mid;
                    if (test < 0)
                    {
                        // Stops at the first item that sorts above the key, so the slot stays
                        // before it.
                        if (mid == 0) return mid;
                        if (this.Contains(mid - 1, lower, upper) > 0)
                            return mid;
                        right = mid;
                    }
                    else
                        left = mid;
                } while (right - left > 1);
                if (this.Contains(right, lower, upper) >= 0)
                    return right + 1;
                if (this.Contains(left, lower, upper) >= 0)
                    return right;
                return left;
            }

            /// <summary>
            /// Compares the given lower and upper values with the item at index i,
            /// by lower value first and by upper value when the lower values are equal
            /// </summary>
            /// <param name="i">Index of the item</param>
            /// <param name="lower">Lower value to compare</param>
            /// <param name="upper">Upper value to compare</param>
            /// <returns></returns>
            private int Contains(int i, double lower, double upper)
            {
                var v = this.items[i];
                if (v.LowerValue == lower)
                    return upper.CompareTo(v.UpperValue);
                return lower.CompareTo(v.LowerValue);
            }

            /// <summary>
            /// Compares the given value with the upper value of the item at index i
            /// </summary>
            /// <param name="i">Index of the item</param>
            /// <param name="uvalue">Value to compare</param>
            /// <returns></returns>
            private int Contains(int i, double uvalue)
            {
                var v = this.items[i];
                return uvalue.CompareTo(v.UpperValue);
            }

            /// <summary>
            /// Returns a reference to a section of this line in the y axis given
            /// </summary>
            /// <param name="y1">Lower y coordinate</param>
            /// <param name="y2">Upper y Coordinate</param>
            /// <param name="alwaysCopy">Force a copy even if the whole row is a section</param>
            /// <returns></returns>
            public SweepLine GetSection(double y1, double y2, bool alwaysCopy = false)
            {
                if (y1 > y2)
                {
                    double te = y1;
                    y1 = y2;
                    y2 = te;
                }
                // Check for complete overlap
                if (y2 >= this.Upper && y1 <= this.Lower)
                {
                    if (alwaysCopy)
                    {
                        SweepLine selfLine = new SweepLine() { Upper = this.Upper, Lower = this.Lower };
                        for (int i = 0; i < this.Items.Count; i++)
                        {
                            var si = this.items[i];
                            selfLine.items.Add(new SweepItem() { LowerValue = si.LowerValue, UpperValue = si.UpperValue, Flag = si.Flag, LeftIn = si.LeftIn });
                        }
                        return selfLine;
                    }
                    // Without alwaysCopy a fully covered band is returned as this same object, so
                    // changes to it show in this line.
                    return this;
                }
                if (y2 > this.Upper) y2 = this.Upper;
                if (y1 < this.Lower) y1 = this.Lower;
                SweepLine selfLine2 = new SweepLine() { Upper = y2, Lower = y1 };
                for (int i = 0; i < this.Items.Count; i++)
                {
                    var si = this.items[i];
                    // A partial section interpolates each item at the clipped y bounds.
                    selfLine2.items.Add(new SweepItem() { LowerValue = this.XValue(i, y1), UpperValue = this.XValue(i, y2), Flag = si.Flag, LeftIn = si.LeftIn });
                }
                return selfLine2;
            }

            /// <summary>
            /// Find the index of the first element of the sweep
            /// that has a value larger than the uvalue given
            /// </summary>
            /// <param name="uvalue">Value to check</param>
            /// <returns>Index or -1 if no element found</returns>
            public int FirstLargerUpperValueIndex(double uvalue)
            {
                if (this.items.Count == 0) return -1;
                var c = this.items.Count;
                // Check the last item first
                if (this.Contains(c - 1, uvalue) >= 0)
                    return -1;
                if (this.Contains(0, uvalue) < 0)
                    return 0;
                // This is definitely before the end and after the beginning
                int left = 0, right = c - 1;
                do
                {
                    int mid = (right + left) >> 1;
                    if (this.Contains(mid, uvalue) < 0)
                    {
                        // The midpoint may lie past the first larger item, so step back to the
                        // earliest one.
                        while (mid > 0 && this.Contains(mid - 1, uvalue) < 0)
                            mid--;
                        return mid;
                    }
                    left = mid;
                } while (right - left > 1);
                if (this.Contains(left, uvalue) < 0)
                    return left;
                if (this.Contains(right, uvalue) < 0)
                    return right;
                return -1;
            }

            /// <summary>
            /// Calculates the area in this line
            /// </summary>
            /// <returns></returns>
            public double Area()
            {
                double ret = 0;
                var h = (this.upper - this.lower);
                foreach (var si in this.items)
                {
                    double v = (si.LowerValue + si.UpperValue) / 2.0 * h;
                    if (si.LeftIn)
                        ret += v;
                    else
                        ret -= v;
                }
                // The sign depends on edge order, so the absolute value is returned.
                return (ret < 0) ? -ret : ret;
            }

            /// <summary>
            /// Calculates the area in this line but only inside items with a certain
            /// flag
            /// </summary>
            /// <param name="flag">Flag to check</param>
            /// <returns></returns>
            public double AreaInside(int flag)
            {
                double ret = 0;
                var h = (this.upper - this.lower);
                bool currentInside = false;
                bool leftWasIn = false;
                foreach (var si in this.items)
                {
                    if (si.Flag == flag)
                    {
                        if (si.LeftIn)
                        {
                            if (currentInside)
                                ret -= ItemArea(si, h);
                        }
                        else
                        {
                            if (currentInside)
                                ret += ItemArea(si, h);
                        }
                        leftWasIn = !si.LeftIn;
                    }
                    else
                    {
                        if (si.LeftIn)
                        {
                            if (leftWasIn)
                                ret -= ItemArea(si, h);
                        }
                        else
                        {
                            if (leftWasIn)
                                ret += ItemArea(si, h);
                        }
                        currentInside = !si.LeftIn;
                    }
                }
                return (ret < 0) ? -ret : ret;
            }

            internal static double ItemArea(SweepItem si, double h)
            {
                return (si.LowerValue + si.UpperValue) / 2.0 * h;
            }
        }
    }
}
