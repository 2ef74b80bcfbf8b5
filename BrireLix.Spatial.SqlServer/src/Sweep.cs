using System;
using System.Collections;
using System.Collections.Generic;

using System.Data.SqlTypes;
using System.Linq;


namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Divides the plane into horizontal bands (SweepLines) stacked from Lower to Upper with no
    /// gaps, each holding the segments that cross it. Areas and point tests are then computed band
    /// by band, because within a band every segment is a straight run from the band's bottom to its
    /// top.
    /// </summary>
    public class Sweep
    {
        private double _upper = Double.MinValue;  // cached upper limit of the populated region
        private double _lower = Double.MaxValue;  // cached lower limit of the populated region
        private bool _intersectOnly = false; // if true, new segments only subdivide existing lines and never extend the sweep
        private List<SweepLine> _lines = new List<SweepLine>(); // the lines making up the sweep

        public Sweep() { }

        // The extrusion settings that the block evaluators record on a sweep (axis as a
        // BoundingBox.SweepAxis_* value); the 2D sweep itself does not read them.
        public int SweepExtrusionAxis { get; set; }
        public double SweepMinimum { get; set; }
        public double SweepMaximum { get; set; }
        public double SweepMinimumTransformed { get; set; }
        public double SweepMaximumTransformed { get; set; }
        public double SweepStart { get; set; }
        public double SweepSpacing { get; set; }

        public double Upper 
        {
            get { return _upper; }
            set  { _upper = value; }
        }

        public double Lower
        {
            get { return _lower; }
            set { _lower = value; }
        }

        public IList<SweepLine> Lines
        {
            get { return _lines; }
        }

        public bool IntersectOnly
        {
            get { return _intersectOnly; }
            set { _intersectOnly = value; }
        }

        /// <summary>
        /// Add a line segment to the Sweep
        /// </summary>
        /// <param name="x1">x-coordinate of the start of the line segment</param>
        /// <param name="y1">y-coordinate of the start of the line segment</param>
        /// <param name="x2">x-coordinate of the end of the line segment</param>
        /// <param name="y2">y-coordinate of the end of the line segment</param>
        /// <param name="leftIn"> true if the section on the left of the line is 'in' and to be included in subsequent processing</param>
        public void Add(double x1, double y1, double x2, double y2, bool leftIn = true, int flag = 0)
        {
            // Ignore horizontal segments
            if (y1 == y2)
            {
                return;
            }
            // Segments are stored bottom-to-top. Reversing the direction swaps which side is 'in',
            // so leftIn is flipped to keep the same side inside.
            if (y1 > y2)
            {
                double temp = y1;
                y1 = y2;
                y2 = temp;
                temp = x1;
                x1 = x2;
                x2 = temp;
                leftIn = !leftIn;
            }

            // if the sweep is empty add the line segment to an empty sweepline
            if (_lines.Count == 0)
            {
                // In IntersectOnly mode a segment outside the existing range is dropped, so a
                // clipping edge can never grow the region.
                if (!IntersectOnly)
                {
                    _lines.Add(new SweepLine() { Lower = y1, Upper = y2 });
                    _lower = y1;
                    _upper = y2;
                    _lines[0].Add(x1, x2, leftIn, flag);
                }
            }
            else
            {
                // see if the segment goes above the existing range
                if (y1 >= _upper)
                {
                    if (!IntersectOnly)
                    {
                        // if there is a gap between the sweeps, fill it with an empty sweep line
                        if (y1 > _upper)
                        {
                            // The filler band has no items and so contributes zero area, but it
                            // keeps the bands contiguous, which the binary search in
                            // FindAreaContainingY relies on.
                            _lines.Add(new SweepLine() { Lower = _upper, Upper = y1 });
                        }
                        SweepLine sl = new SweepLine() { Lower = y1, Upper = y2 };
                        sl.Add(x1, x2, leftIn, flag);
                        _lines.Add(sl);
                        _upper = y2;
                    }
                }
                else if (y2 <= _lower)
                {
                    // below the bottom
                    if (!IntersectOnly)
                    {
                        // if there is a gap between the sweeps, fill it with an empty sweep line
                        if (y2 < _lower)
                        {
                            _lines.Insert(0, new SweepLine() { Lower = y2, Upper = _lower });
                        }
                        SweepLine sl = new SweepLine() { Lower = y1, Upper = y2 };
                        sl.Add(x1, x2, leftIn, flag);
                        _lines.Insert(0, sl);
                        _lower = y1;
                    }
                }
                else
                {
                    // the segment overlaps the existing range
                    if (!IntersectOnly)
                    {
                        // if it overhangs the top, add a null line to straddle the new segment
                        if (y2 > _upper)
                        {
                            // The sweep is first grown to cover the segment, so both of its ends
                            // fall inside some band before the bands are located and split.
                            _lines.Add(new SweepLine() { Lower = _upper, Upper = y2 });
                            _upper = y2;
                        }
                        if (y1 < _lower)
                        {
                            _lines.Insert(0, new SweepLine() { Lower = y1, Upper = _lower });
                            _lower = y1;
                        }
                    }
                    // With top false the band whose Lower equals y1 is chosen, and with top true
                    // the band whose Upper equals y2, so the range covers only bands the segment
                    // actually crosses.
                    int idxStart = FindAreaContainingY(y1, false);
                    int idxEnd = FindAreaContainingY(y2, true);
                    // The split at y2 is done first because it inserts above idxEnd and leaves
                    // idxStart unchanged. Splitting at y1 first would shift idxEnd.
                    SplitLineSegment(idxEnd, y2);

                    // Breaking the lines at y1 and y2 inserts new lines into the list of
                    // SweepLines.  When the line at y1 is split, the part the segment crosses
                    // moves up by 1, so both indices are moved forward by 1.
                    if (SplitLineSegment(idxStart, y1))
                    {
                        idxStart++;
                        idxEnd++;    // y2 is always greater than y1, so idxEnd must be greater than idxStart.
                    }
                    // idxEnd is re-read on each pass because crossings found in band i insert new
                    // bands right after it.
                    for (int i = idxStart; i <= idxEnd; i++)
                    {
                        int incr = FindLinesIntersectingSegment(i, x1, y1, x2, y2, leftIn, flag);
                        idxEnd = idxEnd + incr; // when lines are split, idxEnd moves up by the same amount.
                        // The bands inserted above i are the upper parts of band i. The new
                        // segment was already added to the lower part, and the split carried it
                        // up, so those bands are skipped.
                        i = i + incr;  // and skip the added lines by incrementing i by the same amount
                    }

                }
            }
        }


        
         // <summary>
         // If y is within the range of a line in the sweep, subdivide that sweepline
         // </summary>
         // <param name="index">Index of the sweepline to subdivide</param>
         // <param name="y">The coordinate at which we may want to subdivide</param>
        private bool SplitLineSegment(int index, double y)
        {
            SweepLine sl = _lines[index];
            if (y < sl.Upper && y > sl.Lower)   // new limit within the line but not one end
            {
                SweepLine sl2;
                double v;
                // The division is safe because the strict inequalities above ensure Upper > Lower.
                double weight = (y - sl.Lower) / (sl.Upper - sl.Lower);

                sl2 = new SweepLine() { Lower = y, Upper = sl.Upper };
                foreach (SweepItem si in sl.Items)
                {
                    v = si.LowerValue + weight * (si.UpperValue - si.LowerValue);
                    sl2.Add(v, si.UpperValue, si.LeftIn, si.Flag);
                    si.UpperValue = v;
                }
                sl.Upper = y;
                _lines.Insert(index + 1, sl2);
                return true;
            }
            return false;

        }

        /// <summary>
        /// Find existing segments that cross the new segment within a sweepline and subdivide the
        /// sweepline at the heights where they cross.
        /// </summary>
        /// <param name="a">Index of sweepline within the sweep that the new segment crosses</param>
        /// <param name="xb">x-coordinate of begin point of new segment</param>
        /// <param name="yb">y-coordinate of begin point of new segment</param>
        /// <param name="xe">x-coordinate of end point of new segment</param>
        /// <param name="ye">y-coordinate of end point of new segment</param>
        /// <returns>A count of the sweeplines added by the subdivision process</returns>
        private int FindLinesIntersectingSegment(int a, double xb, double yb, double xe, double ye, bool leftIn, int flag)
        {
            int removed;
            // assumes the new line intersects sweepline a

            // ensure ye > yb  (xe can be < xb if the line goes down to the right)
            if (ye < yb)
            {
                return FindLinesIntersectingSegment(a, xe, ye, xb, yb, !leftIn, flag);  // recalling with arguments reordered
            }
            removed = 0;

            // if the new line limits is in the list and in the range of the existing lines,
            // subdivide the existing line segment
            if ((ye <= _lower) || (yb >= _upper) || (ye == yb))
            {
                return removed;
            }


            IntersectionContext ss = new IntersectionContext();
            ss.line = _lines[a];

            // (y2-y1)/(x2-x1) = (yi-y1)/(xi-x1) 
            // (ye-yb)/(xe-xb) = (yi-yb)/(xi-xb)
            double denominator = ye - yb;
            double numerator = xe - xb;
            // The segment's x at the band's bottom and top edges. Since the segment spans the
            // band, these values are interpolations, never extrapolations past its ends.
            ss.lowerX = xb + (ss.line.Lower - yb) / denominator * numerator;
            ss.upperX = xb + (ss.line.Upper - yb) / denominator * numerator;
            int aa;
            // Add returns -1 when the segment cancels or duplicates an existing item. That value
            // then acts as bb in the range comparisons below.
            int bb = ss.line.Add(ss.lowerX, ss.upperX, leftIn, flag);
            aa = ss.line.FirstLargerUpperValueIndex(ss.upperX);
            if (aa == -1)
            {
              return removed;
            }
            List<double> listx = new List<double>();
            List<double> listy = new List<double>();
            // Items between the new item's position, which is ordered by its lower x, and the
            // first item whose upper x exceeds its upper x, have swapped order across the band, so
            // they cross the new segment.
            if(aa < bb)
            {
                for (int i = aa; i < bb; i++)
                {
                    SweepItem item =  ss.line.Items[i];
                    // The arguments are stored as (upper, lower) and then passed to GetX as
                    // (xb=lower, xe=upper) through the listy/listx order at the call.
                    listx.Add(item.UpperValue);
                    listy.Add(item.LowerValue);
                } 
            }
            else if (aa > bb)
            {
                for (int i = aa; i > bb; i--)
                {
                    SweepItem item =  ss.line.Items[i];
                    listx.Add(item.UpperValue);
                    listy.Add(item.LowerValue);
                } 
            }
            int n = listx.Count;
            List<double> splits = new List<double>();
            for(int j=0; j<n; j++)
                splits.Add(GetX(listy[j], listx[j], ref ss));
            splits.Sort();
            for(int j=n-1; j>=0; j--)
            {
                // All crossing heights are found before any split; band a is then split from the
                // highest crossing down, so each remaining one stays in band a.
                if(SplitLineSegment(a, splits[j]))
                {
                    removed++;
                }
            }
            return removed;
        }

        // returns the index of the sweepline containing y, or -1 if y lies outside the sweep.
        // top is true if a line whose upper limit equals y qualifies, false if a line whose lower limit equals y qualifies.
        private int FindAreaContainingY(double y, bool top)
        {
            int min, mid, max;
            PointQuery query;
            query.bEndOnly = top;
            query.yValue = y;

            // no sweep lines, trivial case
            if (_lines.Count == 0)
            {
                return -1;
            }
            if (y > _upper)
            {
                return -1;
            }
            if (y < _lower)
            {
                return -1;
            }

            // binary search between _lower and _upper across _lines
            min = 0;
            max = _lines.Count - 1;
            do
            {
                mid = (max + min) / 2;   // Integer division, rounded down
                SweepLine midSL = _lines[mid];
                if (CheckLowerUpperForY(midSL, ref query))
                {
                    return mid;
                }
                else if (y <= midSL.Lower)
                {
                    // max = mid is used rather than mid - 1 because the loop ends with two
                    // candidates that are each checked explicitly.
                    max = mid;
                }
                else
                {
                    min = mid;
                }
            } while (max - min > 1);

            // now check the two remaining candidates, the bottom first
            if (CheckLowerUpperForY(_lines[min], ref query))
            {
                return min;
            }
            if (CheckLowerUpperForY(_lines[max], ref query))
            {
                return max;
            }
            return -1;
        }

        /// <summary>
        /// Returns an independent copy of the bands between y1 and y2, clipped to this sweep's
        /// range. The items are deep-copied, so changing the result leaves this sweep unchanged. If
        /// y1 == y2, or the range misses the sweep, the result is an empty Sweep.
        /// </summary>
        public Sweep Extract(double y1, double y2)
        {
            Sweep s; // resulting Sweep

            s = new Sweep();
            if (y1 == y2)
            {
                return s;
            }

            if (y1 > y2)
            {
                double temp = y1;
                y1 = y2;
                y2 = temp;
            }

            if (_lines.Count == 0)
            {
                return s;
            }

            // y1 equal to _upper is rejected because the slice would have zero height.
            if (y1 >= _upper) return s;
            if (y2 < _lower) return s;

            if (y2 > _upper)
            {
                y2 = _upper;
            }
            if (y1 < _lower)
            {
                y1 = _lower;
            }

            int firstIndex = FindAreaContainingY(y1, false);
            int lastIndex = FindAreaContainingY(y2, true);
            for (int i = firstIndex; i <= lastIndex; i++)
            {
                // The desired segment will be either a copy of the current segment or a
                // horizontal subdivision of it.
                SweepLine line = _lines[i].GetSection(y1, y2, true);
                s._lines.Add(line);
                if (s._upper < line.Upper) s._upper = line.Upper;
                if (s._lower > line.Lower) s._lower = line.Lower;
            }
            return s;
        }

        public bool ContainsPoint(double x, double y)
        {
            int areaIndex;  // the subarea containing the y-value of the point

            if (y > _upper)
            {
                return false;
            }
            if (y < _lower)
            {
                return false;
            }

            // A point exactly on a band boundary is first looked up in the band below it (top ==
            // true), and only falls back to the band above when none is found.
            areaIndex = FindAreaContainingY(y, true);
            if (areaIndex < 0)
            {
                areaIndex = FindAreaContainingY(y, false);
                if (areaIndex < 0)
                {
                    return false;
                }
            }


            return _lines[areaIndex].ContainsPoint(x, y);
        }

        /// <summary>
        /// Consecutive vertex pairs are added as segments. A closed ring must repeat its first
        /// vertex to close, because no closing edge is added here.
        /// </summary>
        public void Add(LineString ls, bool leftIn = true, int flag = 0)
        {
            int n = ls.VertexCount;

            if (n > 1)
            {
                SPoint2D p1 = ls.VertexList[0];
                for (int i = 1; i < n; i++)
                {
                    SPoint2D p = ls.VertexList[i];
                    Add(p1.X, p1.Y, p.X, p.Y, leftIn, flag);
                    p1 = p;
                }
            }
        }

        public void Add(Polygon p, int  flag = 0)
        {
            // For the exterior ring the left side is inside; holes use the opposite side. This
            // assumes the rings have opposite winding.
            Add(p.ExteriorRing() as LineString,  true, flag);
            foreach (LineString ls in p.InteriorRings)
            {
                Add(ls, false, flag);
            }
        }

        public void Add(MultiPolygon mp, int flag)
        {
            foreach(Polygon p in mp.Objects)
            {
                Add(p, flag);
            }
        }

        public double Area()
        {
            return _lines.Sum(sl => sl.Area());
        }

        public double AreaInside(int flag)
        {
            return _lines.Sum(sl => sl.AreaInside(flag));
        }

        /// <summary>
        /// Calculate the area of inside a rectangle.  The segments forming the inside of the rectangle is assumed.
        /// </summary>
        /// <param name="x1">x-coordinate of first corner of rectangle</param>
        /// <param name="y1">y-coordinate of first corner of rectangle</param>
        /// <param name="x2">x-coordinate of second corner of rectangle</param>
        /// <param name="y2">y-coordinate of second corner of rectangle</param>
        /// <returns>area of the polygon that exists within the rectangle</returns>
        public double AreaInRectangle(double x1, double y1, double x2, double y2)
        {
            // put rectangle vertices into the right order
            if (x2 < x1)
            {
                double temp = x1; x1 = x2; x2 = temp;
            }
            if (y2 < y1)
            {
                double temp = y1; y1 = y2; y2 = temp;
            }

            // if the Rectangle entirely lies outside the region there is no area
            if (y1 >= _upper)
            {
                return 0;
            }
            if (y2 <= _lower)
            {
                return 0;
            }
            // if  the Rectangle partially or entirely lies inside the region, adjust the y limits to fit inside the region
            if (y1 < _lower)
            {
                y1 = _lower;
            }
            if (y2 > _upper)
            {
                y2 = _upper;
            }

            Sweep s = this.Extract(y1, y2);
            s.IntersectOnly = true;
            // The left side has its inside to the right (leftIn false), and the right side has its
            // inside to the left, so the band between them counts.
            s.Add(x1, y1, x1, y2, false, -1);
            s.Add(x2, y1, x2, y2, true, -1);
            
            return s.AreaInside(-1);
        }
 

        /// <summary>
        /// Finds the height at which the new segment, running ss.lowerX→ss.upperX across the band,
        /// meets an item running xb→xe, by equating the two linear interpolations. For example, the
        /// new segment 0→10 against an item 10→0 gives weight (10-0)/(10-0-(0-10)) = 0.5, halfway
        /// up the band. Parallel lines give a zero denominator.
        /// </summary>
        private static double GetX(double xb, double xe, ref IntersectionContext ss)
        {
            double weightB = (xb - ss.lowerX) / (ss.upperX - ss.lowerX - (xe - xb));
            return ss.line.Lower + weightB * (ss.line.Upper - ss.line.Lower);
        }

        private static bool CheckLowerUpperForY(SweepLine s1, ref PointQuery sb)
        {
            // With bEndOnly the band is (Lower, Upper], which claims a y on its top edge.
            // Otherwise it is [Lower, Upper), which claims its bottom edge. For any y exactly one
            // band qualifies.
            return (sb.bEndOnly && s1.Upper >= sb.yValue && s1.Lower < sb.yValue) || (!sb.bEndOnly && s1.Upper > sb.yValue && s1.Lower <= sb.yValue);
        }

        /// <summary>
        /// One segment's x extent across a band: LowerValue at the band's bottom and UpperValue at
        /// its top. Flag tags which input geometry the segment came from.
        /// </summary>
        public class SweepItem : IComparer<SweepItem>
        {
            private double _upper = 0;
            private double _lower = 0;
            private bool _leftIn = false;
            private int _flag = 0;

            public SweepItem() { }

            public double UpperValue
            {
                get { return _upper; }
                set { _upper = value; }
            }
            public double LowerValue
            {
                get { return _lower; }
                set { _lower = value; }
            }
            public bool LeftIn
            {
                get { return _leftIn; }
                set { _leftIn = value; }
            }
            public int Flag
            {
                get { return _flag; }
                set { _flag = value; }
            }

            /// <summary>
            /// Orders items by their bottom x, then by their top x when the bottom x values are
            /// equal.
            /// </summary>
            public int Compare(SweepItem x, SweepItem y)
            {
                if (x._lower == y._lower)
                {
                    return x.UpperValue.CompareTo(y.UpperValue);
                }
                return x.LowerValue.CompareTo(y.LowerValue);
            }
        }

        public class SweepLine
        {
            private double _upper = 0;        // vertical extent of the items in the line
            private double _lower = 0;
            private List<SweepItem> _items = new List<SweepItem>();  // horizontal extremes for the vertical extent of the line

            public SweepLine() { }

            public double Upper
            {
                get { return _upper; }
                set { _upper = value; }
            }

            public double Lower
            {
                get { return _lower; }
                set { _lower = value; }
            }

            public IList<SweepItem> Items
            {
                get { return _items; }
            }

            /// <summary>
            /// Add a new 'item' to the sweep line
            /// </summary>
            /// <param name="xlow">lower limit of the segment</param>
            /// <param name="xup">upper limit of the segment</param>
            /// <param name="leftInside">true if the area to the left is 'inside', else false</param>
            /// <returns>The index into the Items collection for the new item, -1 if it is rejected</returns>
            public int Add(double xlow, double xup, bool leftInside, int flag = 0)
            {
                int index;

                index = FindLineContainingX(xlow, xup);
                if (index == _items.Count)
                {
                    _items.Add(new SweepItem() { LowerValue = xlow, UpperValue = xup, LeftIn = leftInside, Flag = flag });
                }
                else
                {
                    SweepItem si = _items[index];
                    if (si.LowerValue == xlow && si.UpperValue == xup)
                    {
                        // an item with the same extent already exists
                        if (si.LeftIn == leftInside)
                        {
                            return -1;
                        }
                        _items.RemoveAt(index);
                        return -1;   // Adding reverse segment removes both.
                    }
                    _items.Insert(index, new SweepItem() { LowerValue = xlow, UpperValue = xup, LeftIn = leftInside, Flag = flag });
                }
                return index;
            }

            /// <summary>
            /// Determine if a point lies inside the area described by the items of the line.
            /// A point left of the first item or right of the last item is outside.
            /// A point lying on an item is inside.
            /// Otherwise each interior item to the right of the point toggles between inside and outside.
            /// </summary>
            public bool ContainsPoint(double x, double y)
            {
                int count = _items.Count;  // number of items in the line

                // No points, no match
                if (count == 0)
                {
                    return false;
                }

                // First see if the point is left of the first boundary.  If so it is not contained
                double limit = XValue(0, y);
                if (x < limit)
                {
                    return false;
                }
                if (x == limit) return true;

                // next see if the point is outside the last boundary.  If so it is not contained
                limit = XValue(count - 1, y);
                if (x > limit)
                {
                    return false;
                }
                if (x == limit)
                {
                    return true;
                }

                // Last count the interior boundaries to the right of the point
                bool toggle = true;
                // The first and last items are excluded here because they were handled above. The
                // point lies strictly between them, and toggle starts at true for being inside the
                // first boundary.
                for (int i = 1; i < _items.Count-1; i++)
                {
                    limit = XValue(i, y);
                    if (x < limit)
                    {
                        toggle = !toggle;
                    }
                    else if (x == limit)
                    {
                        return true;
                    }
                }
                return (toggle);
            }

            /// <summary>
            /// Obtain the X value corresponding to a given Y within the boundaries of an indexed sweep line item.
            /// </summary>
            /// <param name="itemIndex">The index of the desired line</param>
            /// <param name="y">The y-coordinate of the ordinate</param>
            /// <returns></returns>
            public double XValue(int itemIndex, double y)
            {
                SweepItem item = _items[itemIndex];
                // A zero-height band would divide by zero here. Bands built by Sweep always have
                // Upper > Lower.
                return item.LowerValue + (y - Lower) / (Upper - Lower) * (item.UpperValue - item.LowerValue);
            }

            /// <summary>
            /// Find the position within the items which the new segment should be inserted.  The new item will satify these conditions:
            /// the item will be directly previous to the index returned, the ones directly prior will have LowerValue less than xlow,
            /// and the items directly after will have a LowerValue greater than xlow
            /// </summary>
            /// <param name="xlow">new item's lower value</param>
            /// <param name="xup">new item's upper value</param>
            /// <returns>The index of the item before the item containing the x-values</returns>
            private int FindLineContainingX(double xlow, double xup)
            {         
                int index;  // index to return
                int mid;    // mid point of region being examined                            
                int min;    // low end of region being examined
                int max;    // high end of region being examine           
                int r;      // result of comparing new item to existing item
                RangeSearch search;
                search.line = this;
                search.low = xlow;
                search.high = xup;
                if (_items.Count == 0)
                {
                    return 0;
                }

                r = CompareSweepItem(_items.Count - 1, ref search);
                if (r > 0)
                {
                    return _items.Count;
                }
                if (r == 0)
                {
                    return _items.Count - 1;
                }

                r = CompareSweepItem(0, ref search);
                if (r <= 0)
                {
                    return 0;
                }

                min = 0;
                max = _items.Count - 1;
                do
                {
                    mid = (max + min) / 2;   // Integer division, rounded down
                    r = CompareSweepItem(mid, ref search);
                    if (r == 0)
                    {
                        return mid;
                    }
                    if (r < 0)
                    {
                        if (mid == 0)
                        {
                            return mid;
                        }
                        if (CompareSweepItem(mid - 1, ref search) > 0)
                        {
                            return mid;
                        }
                        max = mid;
                    }
                    else
                    {
                        min = mid;
                    }
                } while (max - min > 1);

                // the binary search exits with two candidates; check the upper one first, then the lower one.
                if (CompareSweepItem(max, ref search) >= 0)
                {
                    // The new item sorts after max, so it is inserted just past it.
                    return max + 1;
                }
                if (CompareSweepItem(min, ref search) >= 0)
                {
                    return max;
                }

                index = min;
                return index;
            }

            /// <summary>
            /// Returns a resegmented SweepLine going from y1 to y2 which lies in the same area of the polygon
            /// this sweepline represents
            /// </summary>
            public SweepLine GetSection(double y1, double y2, bool alwaysCopy = false)
            {
                // make sure the values are properly ordered
                if (y1 > y2)
                {
                    double temp = y1; y1 = y2; y2 = temp;
                }

                int i;     // index iterator
                SweepItem si;  // Item of _items iterator
                SweepLine res; // Return value

                // When the requested range covers the whole band, the items are used unchanged.
                // Unless alwaysCopy is set, the caller then shares this instance.
                if (y2 >= _upper && y1 <= _lower)
                {
                    if(alwaysCopy)
                    {
                        SweepLine s = new SweepLine() { _upper = this._upper, _lower = this._lower};
                        for (i = 0; i < _items.Count; i++)
                        {
                            si = _items[i];
                            s.Items.Add(new SweepItem() {LowerValue = si.LowerValue, UpperValue = si.UpperValue, Flag=si.Flag, LeftIn = si.LeftIn});
                        }
                        return s;
                    }
                    return this;  // If there is no overhang, the result is this sweepline
                }

                // adjust the argument values if they are outside the range of the line
                if (y2 > _upper)
                {
                    y2 = _upper;
                }
                if (y1 < _lower)
                {
                    y1 = _lower;
                }

                // return a new line with the vertical extent set to the adjusted limits
                res = new SweepLine() { _upper = y2, _lower = y1};

                // Only copy the bounded area between y1 and y2, recomputing the x-values of each item
                for (i = 0; i < _items.Count; i++)
                {
                    si = _items[i];
                    res._items.Add(new SweepItem() { LowerValue = XValue(i, y1), UpperValue = XValue(i, y2), Flag=si.Flag, LeftIn = si.LeftIn});
                }
                return res;
            }

            /// <summary>
            /// Find the first index of an item whose UpperValue is greater than parameter 'uvalue'.
            /// </summary>
            /// <param name="uvalue">Value to be compared with the items' upper values</param>
            /// <returns>The index of that item, -1 if there is no such item</returns>
            public int FirstLargerUpperValueIndex(double uvalue)
            {         
                UpperSearch search;
                search.line = this;
                search.value = uvalue;
                if (_items.Count == 0)
                {
                  return -1; 
                }

                // This returns -1 when even the last item's UpperValue is not greater than uvalue.
                // That relies on the last item having the largest UpperValue, which the sort by
                // LowerValue does not guarantee.
                if(CompareSweepItem(_items.Count-1, ref search) >= 0)
                {
                    return -1;
                }

                if(CompareSweepItem(0, ref search) < 0)
                {
                    return 0;
                }

                int min = 0;
                int max = _items.Count - 1;
                do
                {
                    int mid = (max + min) / 2;
                    if (CompareSweepItem(mid, ref search) < 0)
                    {
                        // The binary search can land on any qualifying item, so this steps back to
                        // the first one.
                        for(; mid > 0 && CompareSweepItem(mid-1, ref search) < 0; mid--)
                        {}
                        return mid;
                    }
                    min = mid;
                } while (max - min > 1);

                // the binary search exits with two candidates; check the lower one first, then the upper one.
                if (CompareSweepItem(min, ref search) < 0)
                {
                    return min;
                }
                if (CompareSweepItem(max, ref search) < 0)
                {
                    return max;
                }
                return -1;
            }

            /// <summary>
            /// Each item contributes the area of the trapezoid between it and x = 0: the mean x
            /// times the band height. Left-in edges add and the others subtract, so for a band of
            /// height 2 with a right edge 1→3 and a left edge 5→7, the area is |-(2·2) + 6·2| = 8.
            /// The absolute value allows for either winding.
            /// </summary>
            public double Area()
            {
                double area = 0;
                double thickness = _upper - _lower;  // uniform thickness

                foreach (SweepItem si in _items)
                {
                    // arrows are multiplied by thickness to obtain that section's area
                    double arrow = (si.LowerValue + si.UpperValue) / 2 * thickness;
                    if (si.LeftIn)
                    {
                        area += arrow;
                    }
                    else
                    {
                        area -= arrow;
                    }
                }
                if (area < 0)
                {
                    return -area;
                }
                return area;
            }

            /// <summary>
            /// Find the area of the line that lies both inside the boundaries with a given 'flag'
            /// and inside the boundaries with any other flag
            /// </summary>
            /// <param name="flag"></param>
            /// <returns></returns>
            public double AreaInside(int flag)
            {
                double area = 0;
                SectionHeight section;
                section.height = _upper - _lower;  // uniform thickness
                bool fInside = false, bLeftNew = false;


                foreach (SweepItem si in _items)
                {
                    if (si.Flag == flag)  // boundaries with this flag count while inside the other boundaries
                    {
                        if (si.LeftIn)
                        {
                            if(fInside) area -= ItemHalfArea(si, ref section);
                        }
                        else
                        {
                            if (fInside) area += ItemHalfArea(si, ref section);
                        }                    
                        bLeftNew = !si.LeftIn;
                    }
                    else
                    {
                        if (si.LeftIn)
                        {
                            if (bLeftNew) area -= ItemHalfArea(si, ref section);
                        }
                        else
                        {
                            if (bLeftNew) area += ItemHalfArea(si, ref section);
                        }
                        fInside = !si.LeftIn;
                    }
                }
                if (area < 0)
                {
                    return -area;
                }
                return area;
            }

            private int CompareSweepItem(int index, ref RangeSearch search)
            {
                SweepItem itm = _items[index];
                if (itm.LowerValue == search.low)
                    return (search.high.CompareTo(itm.UpperValue));
                else
                    return search.low.CompareTo(itm.LowerValue);
            }

            private int CompareSweepItem(int index, ref UpperSearch search)
            {
                SweepItem itm = _items[index];
                return (search.value.CompareTo(itm.UpperValue));
            }

            internal static double ItemHalfArea(SweepItem itm, ref SectionHeight section)
            {
                return (itm.LowerValue + itm.UpperValue) / 2 * section.height;
            }

            internal struct UpperSearch
            {
                public SweepLine line;
                public double value;
            }

            internal struct RangeSearch
            {
                public SweepLine line;
                public double low;
                public double high;
            }

            internal struct SectionHeight
            {
                public double height;
            }
        }

        struct IntersectionContext
        {
            public double lowerX;   // x at the lower limit of the sweepline of a line that spans it
            public double upperX;   // x at the upper limit of the sweepline of said line
            public SweepLine line;  // the part of the sweep that is analyzed
        }

        struct PointQuery
        {
            public bool bEndOnly;
            public double yValue;
        }
    }
}
