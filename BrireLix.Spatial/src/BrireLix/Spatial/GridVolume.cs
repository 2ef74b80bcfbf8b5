/*
 * Stores a solid as a 2D grid of vertical columns, where each grid node holds a list of z
 * intervals (segments) inside the solid, and a null entry where nothing has been stored. A grid is
 * built in one of three ways: empty with a given size, sized to cover a bounding box, or from a
 * TinZ surface by testing a vertical line through every node under each facet and then reducing
 * the hits in each column. Intersection, Union and Difference combine two grids of equal cell size
 * node by node through the matching SegmentList operations, mapping indices with the origin
 * offset. ToTinZ turns the columns back into triangles: it first tags each segment's ends with
 * vertices, then matches segments across the four corners of every cell. Read and Write stream the
 * origin, the cell size, two lid indices and every column, and Read needs a grid already sized
 * like the one that was written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace BrireLix.Spatial
{

    /// <summary>
    /// A regular grid
    /// </summary>
    public class GridVolume
    {
        /// <summary>
        /// One z interval in a column. The tags are free slots that ToTinZ fills with the vertices
        /// made for each end.
        /// </summary>
        public class Segment
        {
            /// <summary>
            /// Start and End are plain fields, so code holding the same Segment object (for example
            /// through CloneList) sees any change to them.
            /// </summary>
            public double Start;
            public double End;
            /// <summary>
            /// Set only by ToTinZ. Clone, Union, Difference and Read build new Segments, so their
            /// tags start out null.
            /// </summary>
            public object StartTag;
            public object EndTag;

            /// <summary>
            /// A null bound means the interval is open on that side. It is stored as
            /// double.MinValue or double.MaxValue, and the rest of the class tests for those values
            /// to recognise open ends.
            /// </summary>
            public Segment(double? start, double? end)
            {
                Start = start == null ? double.MinValue : (double)start;
                End = end == null ? double.MaxValue : (double)end;
            }

            public Segment()
            {
            }
            /// <summary>
            /// For an open segment the subtraction involves double.MaxValue or double.MinValue, so
            /// the result can be infinite.
            /// </summary>
            public double Length => End - Start;

            /// <summary>
            /// Both ends must be strictly closer than seperation. With seperation 0 nothing
            /// matches, not even the segment itself. Example: [1,5] against [1.3,5.2] with
            /// seperation 0.5 matches, but with seperation 0.2 it does not.
            /// </summary>
            public bool Matches( Segment other, double seperation)
            {
                return Math.Abs(Start - other.Start) < seperation && Math.Abs(End - other.End) < seperation;
            }
        }

        /// <summary>
        /// The boolean operations below walk both lists in one forward pass. They expect each list
        /// to be sorted by Start, with no segment overlapping another in the same list.
        /// </summary>
        public class SegmentList : List<Segment>
        {
            public SegmentList()
            {
            }
            public SegmentList(IEnumerable<Segment> src)
                : base(src)
            {
            }

            /// <summary>
            /// Returns the first matching index, so when several segments are within distance the
            /// lowest index wins. Returns -1 when none is close enough or the list is empty.
            /// </summary>
            public int MatchIndex(Segment segment, double distance)
            {
                for (int i = 0; i < Count; i++)
                {
                    if (this[i].Matches(segment, distance))
                        return i;
                }
                return -1;
            }

            /// <summary>
            /// Two-pointer merge that keeps only the overlapping pieces. Example: [0,5],[8,10] with
            /// [3,9] gives [3,5], then advances A because 5 &lt; 9, gives [8,9], then advances B
            /// and stops, for a result of [3,5],[8,9].
            /// </summary>
            public SegmentList Intersection(SegmentList other)
            {
                SegmentList newSegs = new SegmentList();
                int A = 0;
                int B = 0;
                while (A < Count && B < other.Count)
                {
                    // The overlap test is strict, so segments that only touch, such as [0,2] and
                    // [2,4], produce nothing.
                    if (this[A].Start < other[B].End && this[A].End > other[B].Start)
                    {
                        newSegs.Add(new Segment(Math.Max(this[A].Start, other[B].Start), Math.Min(this[A].End, other[B].End)));
                    }
                    // Whichever segment ends first cannot overlap anything later in the other
                    // list, so it is dropped. On equal Ends, B advances.
                    if (this[A].End < other[B].End)
                        A++;
                    else
                        B++;
                }

                return newSegs;
            }

            /// <summary>
            /// Segments from both lists are taken in order of Start. One that overlaps the last
            /// result extends it, and any other one starts a new result.
            /// </summary>
            public SegmentList Union(SegmentList other)
            {
                SegmentList newSegs = new SegmentList();
                int A = 0;
                int B = 0;
                // Example: [0,3],[6,8] with [2,5]. [0,3] is copied, then [2,5] starts before 3 and
                // extends it to [0,5], then [6,8] starts a new result, giving [0,5],[6,8].
                while (A < Count || B < other.Count)
                {
                    // Takes from this list only while it has a strictly lower Start, so on equal
                    // Starts the other list's segment is taken first.
                    Segment seg = (B >= other.Count || (A < Count && this[A].Start < other[B].Start)) ? this[A++] : other[B++];
                    // The test is strict, so touching segments like [0,2] and [2,4] stay separate.
                    // Only the new copy in newSegs is extended, and the input segments are never
                    // changed.
                    if (newSegs.Count > 0 && seg.Start < newSegs[newSegs.Count - 1].End)
                        newSegs[newSegs.Count - 1].End = Math.Max(newSegs[newSegs.Count - 1].End, seg.End);
                    else
                        newSegs.Add(new Segment(seg.Start, seg.End));
                }

                return newSegs;
            }

            /// <summary>
            /// Each segment of this list is cut by every segment of the other list that overlaps
            /// it, and the remaining pieces are added. A segment with no overlap is copied.
            /// </summary>
            public SegmentList Difference(SegmentList other)
            {
                SegmentList newSegs = new SegmentList();
                int A = 0;
                int B = 0;
                // Example: [0,10] minus [2,3],[5,12]. The cut at 2 adds [0,2] and moves start to
                // 3, the cut at 5 adds [3,5] and moves start to 12, and 12 is not below 10, so the
                // result is [0,2],[3,5].
                while (A < Count)
                {
                    double start = this[A].Start;
                    // B is never reset, because segments of the other list that end at or before
                    // this start cannot reach any later segment of this list either, given that
                    // both lists are sorted.
                    while (B < other.Count && other[B].End <= start)
                        B++;
                    // The loop starts at B without moving it, because one segment of the other
                    // list may also cut the next segment of this list.
                    for (int k = B; k < other.Count && other[k].Start < this[A].End; k++)
                    {
                        if (start < other[k].Start)
                            newSegs.Add(new Segment(start, other[k].Start));
                        // Math.Max keeps start from moving backwards when a cutting segment ends
                        // before an earlier cut did.
                        start = Math.Max(start, other[k].End);
                    }
                    if (start < this[A].End)
                        newSegs.Add(new Segment(start, this[A].End));
                    A++;
                }

                return newSegs;
            }

            /// <summary>
            /// Makes new Segment objects holding only Start and End, so later edits to the copy
            /// never reach the source. StartTag and EndTag are not carried over.
            /// </summary>
            public SegmentList Clone()
            {
                SegmentList clone = new SegmentList();
                foreach (var seg in this)
                {
                    clone.Add(new Segment(seg.Start, seg.End));
                }

                return clone;
            }


            /// <summary>
            /// The copy holds the same Segment objects, so removing items from it leaves segs
            /// intact while tags and bounds stay shared. A null input gives null back.
            /// </summary>
            public static SegmentList CloneList(SegmentList segs)
            {
                if (segs == null)
                    return null;
                return new SegmentList(segs);
            }

            /// <summary>
            /// Returns the list itself so calls can be chained. A call made through a
            /// List&lt;Segment&gt; reference reaches the base Add instead.
            /// </summary>
            public  SegmentList Add(Segment seg)
            {
                base.Add(seg);
                return this;
            }



        }

        /// <summary>
        /// Grid node (i, j) sits at _Origin.X + i * _Dx and _Origin.Y + j * _Dy. The constructors
        /// align X and Y to the cell size; the Origin setter does not.
        /// </summary>
        SPoint3D _Origin;
        /// <summary>
        /// Indexed [i, j] with i along x. A null entry counts as an empty column. Bounds, Trim and
        /// Write treat a non-null but empty list differently from null.
        /// </summary>
        SegmentList[,] _Grid;

        /// <summary>
        /// Public fields that are also wrapped by Dx and Dy. ConformsWith compares them for exact
        /// equality.
        /// </summary>
        public double _Dx = 1;
        public double _Dy = 1;

        /// <summary>
        /// Only Read sets these and only Write stores them. In ToTinZ they stand in for Nx and Ny
        /// in two edge tests of the case where corner 0 is missing.
        /// </summary>
        int _TopLidIndex = 1;
        int _BottomLidIndex = 1;

 
        /// <summary>
        /// Create a grid aligned at the origin.  This can be any height.
        /// </summary>
        /// <param name="origin">Origin of the grid.  The x and y values will be aligned with the grid sized,  the z value will not be altered.</param>
        /// <param name="dx">Cell size width</param>
        /// <param name="dy">Cell size height</param>
        /// <param name="nx">Number of cells in x direction</param>
        /// <param name="ny">Number of cells in y direction</param>
        public GridVolume(SPoint3D origin, double dx, double dy, int nx, int ny)
        {
            // Every cell starts null, so the grid is empty until segments are added.
            _Origin = AlignPoint(origin, dx, dy);
            _Dx = dx;
            _Dy = dy;
            _Grid = new SegmentList[nx, ny];
        }

        /// <summary>
        /// Create a grid that covers a specified bounding area.
        /// </summary>
        /// <param name="bounds"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public GridVolume(BoundingBox bounds, double dx, double dy)
        {
            _Origin = AlignPoint(bounds.Lower, dx, dy);
            _Dx = dx;
            _Dy = dy;
            // Because the origin is aligned down, the span runs from the new origin to the top of
            // the box. Example: Lower.X 3.5, width 5, dx 2 gives origin 2 and ceil(6.5 / 2) = 4
            // cells, covering x from 2 to 10.
            int nx = (int)Math.Ceiling((bounds.Lower.X - _Origin.X + bounds.Width()) / dx);
            int ny = (int)Math.Ceiling((bounds.Lower.Y - _Origin.Y + bounds.Height()) / dy);
            _Grid = new SegmentList[nx, ny];
        }

        /// <summary>
        /// Create a grid volume from specified cell size and tin z surface
        /// </summary>
        public GridVolume(double dx, double dy, TinZ tinZ)
        {
            // Columns are sampled at grid nodes, so both counts get one extra node to reach the
            // far edge of the surface's bounds.
            _Origin = AlignPoint(tinZ.Bounds().Lower, dx, dy);
            _Dx = dx;
            _Dy = dy;
            _Grid = new SegmentList[(int)Math.Ceiling(tinZ.Bounds().Width() / dx)+1, (int)Math.Ceiling(tinZ.Bounds().Height() / dy)+1];

            SegmentList segs;
            int i, j, l, m;



            // Each facet only visits the nodes inside its projected bounding box, so the cost
            // grows with facet area rather than with the whole grid.
            foreach (TinZ.Facet facet in tinZ.Facets)
            {
                // Vertical plane through z intersect
                TinZ.Facet.IntersectionType inType;

                BoundingBox2D bounds = facet.Bounds().Project();
                // The bounds lie at or above the aligned origin, so the int cast truncates
                // non-negative values and acts as floor. The clamps keep indices inside the grid
                // for facets that reach past its edge.
                int iMax = Math.Min((int)((bounds.Upper.X - _Origin.X) / dx), Nx - 1);
                int jMax = Math.Min((int)((bounds.Upper.Y - _Origin.Y) / dy), Ny - 1);
                int iMin = Math.Max((int)((bounds.Lower.X - _Origin.X) / dx), 0);
                int jMin = Math.Max((int)((bounds.Lower.Y - _Origin.Y) / dy), 0);

                SPoint3D p;

                p = new SPoint3D();


                for (i = iMin; i <= iMax; i++)
                {
                    for (j = jMin; j <= jMax; j++)
                    {
                        // The node's xy position. z is 0 here, and the second point passed below
                        // is one unit above it, which gives the direction of the vertical line.
                        SPoint3D p1 = new SPoint3D(
                             _Origin.X + i * dx,
                             _Origin.Y + j * dy,
                        0);


                        // The vertical line through the node is tested against the facet. When the
                        // result is not None, p has been written through ref and its Z is the
                        // height used below.
                        inType = facet.ffs(p1, p1 + new SPoint3D(0, 0, 1), ref p);
                        if (inType != TinZ.Facet.IntersectionType.None)
                        {
                            segs = (SegmentList)_Grid[i, j];
                            if (segs == null)
                            {
                                _Grid[i, j] = (segs = new SegmentList());
                            }

                            // Each hit becomes a half-open segment. With the FromInside flag it is
                            // open below up to p.Z, and otherwise it is open above from p.Z.
                            if ((inType & TinZ.Facet.IntersectionType.FromInside) != 0)
                            {
                                segs.Add(new Segment(null, p.Z));
                            }
                            else
                            {
                                segs.Add(new Segment(p.Z, null));
                            }
                        }
                    }
                }
            }

            // Second pass: once every facet has added its hits, each column is sorted and reduced.
            for (l = 0; l < Nx; l++)
            {
                for (m = 0; m < Ny; m++)
                {
                    segs = (SegmentList)_Grid[l, m];
                    if (segs != null)
                    {
                        // Segments open below have Start double.MinValue and so sort first.
                        // List.Sort is not stable, so the sort does not fix their order among
                        // themselves.
                        segs.Sort((a,b)=>a.Start.CompareTo(b.Start));
                        for (i = 0; i < segs.Count - 1; i++)
                        {
                            // For two neighbouring segments with finite Start (open above), the
                            // later one is removed and the lower start is kept. Otherwise, for two
                            // with finite End (open below) where the first ends no higher, the
                            // first is removed. Stepping i back re-checks the same position
                            // against its new neighbour.
                            if (segs[i].Start != double.MinValue && segs[i+1].Start != double.MinValue && segs[i].Start <= segs[i+1].Start)
                            {
                                segs.RemoveAt(i+1);
                                i--;
                            }
                            else if (segs[i].End != double.MaxValue && segs[i+1].End != double.MaxValue &&  segs[i].End <= segs[i+1].End)
                            {
                                segs.RemoveAt(i);
                                i--;
                            }
                        }
                        // Final pass over the reduced list. The first branch merges a segment with
                        // finite Start with a following open-below segment by copying that
                        // segment's End and removing it. The second removes a segment with finite
                        // End when the next one ends at or above it.
                        for (j = 0; j < segs.Count - 1; j++)
                        {
                            if (segs[j].Start != double.MinValue && segs[j+1].Start  == double.MinValue)
                            {
                                segs[j].End = segs[j+1].End;
                                segs.RemoveAt(j+1);
                                j--;
                            }
                            else if (segs[j].End != double.MaxValue && segs[j].End <= segs[j+1].End)
                            {
                                segs.RemoveAt(j);
                                j--;
                            }
                        }
                    }
                }
            }

        }
        /// <summary>
        /// Get the origin point of the grid.
        /// </summary>
        public SPoint3D Origin { get { return _Origin; } set { _Origin = value; } }
        public double Dx { get { return _Dx; } set { _Dx = value; } }
        public double Dy { get { return _Dy; } set { _Dy = value; } }
        /// <summary>
        /// Nx and Ny come from the array itself, so they change only when Trim replaces _Grid.
        /// </summary>
        public int Nx { get { return _Grid.GetLength(0); } }
        public int Ny { get { return _Grid.GetLength(1); } }

        /// <summary>
        /// Indices outside the grid give null, the same as an empty cell. The boolean operations
        /// rely on this when shifted indices fall outside a source grid.
        /// </summary>
        public SegmentList Segments(int nx, int ny)
        {
            if (nx >= 0 && ny >= 0 && nx < Nx && ny < Ny)
            {

                return _Grid[nx, ny];
            }

            return null;
        }

        /// <summary>
        /// Despite the name it adds no segment. It returns the cell's list, creating an empty one
        /// if needed, so the caller can append to it. Out of range gives null.
        /// </summary>
        public SegmentList AddSegment(int nx, int ny)
        {
            if (nx >= 0 && ny >= 0 && nx < Nx && ny < Ny)
            {
                SegmentList segs = _Grid[nx, ny];
                if (segs == null)
                {
                    _Grid[nx, ny] = segs = new SegmentList();
                }
                return segs;
            }
            return null;
        }

        /// <summary>
        /// Clear out all segments in the grid.
        /// </summary>
        public void Clear()
        {
            // Clearing leaves Nx and Ny unchanged. Only Trim resizes the grid.
            for (int i = 0; i < Nx; i++)
                for (int j = 0; j < Ny; j++)
                    _Grid[i, j] = null;
        }

        /// <summary>
        /// Clear out segments in a specified cell.
        /// </summary>
        public void Clear(int nx,int ny)
        {
            if (nx >= 0 && ny >= 0 && nx < Nx && ny < Ny)
                _Grid[nx, ny] = null;
        }


        /// <summary>
        /// Align the x and y values of a point down to the cell size.
        /// </summary>
        private static SPoint3D AlignPoint(SPoint3D p, double dx, double dy)
        {
            // Math.Floor rounds negative values down as well. Example: x -3.5 with dx 2 gives
            // floor(-1.75) * 2 = -4, not -2.
            p.X = Math.Floor(p.X / dx) * dx;
            p.Y = Math.Floor(p.Y / dy) * dy;

            return p;
        }

        /// <summary>
        /// Builds the box from the cell index range of every non-null cell and from the lowest
        /// Start and highest End of their segments. Open segments bring in double.MinValue or
        /// double.MaxValue.
        /// </summary>
        private BoundingBox Bounds()
        {
            int i, j;

            double minElev = double.MaxValue;
            double maxElev = double.MinValue;

            int iMin = Nx;
            int jMin = Ny;
            int iMax = 0;
            int jMax = 0;

            for (i = 0; i < Nx; i++)
            {
                for (j = 0; j < Ny; j++)
                {
                    SegmentList segs = _Grid[i, j];
                    if (segs != null)
                    {
                        // A non-null but empty list still widens the xy range, while it leaves the
                        // z range as it was.
                        if (i < iMin)
                            iMin = i;
                        if (j < jMin)
                            jMin = j;
                        if (i > iMax)
                            iMax = i;
                        if (j > jMax)
                            jMax = j;
                        foreach (Segment segment in segs)
                        {
                            if (segment.Start < minElev)
                                minElev = segment.Start;
                            if (segment.End > maxElev)
                                maxElev = segment.End;
                        }
                    }

                }
            }

            // iMin is still Nx only when no cell holds a list, so an empty grid gives
            // BoundingBox.Null.
            if (iMin == Nx || jMin == Ny)
                return BoundingBox.Null;

            // Moving the upper index one step past the last occupied cell makes the box include
            // that cell's full width. Example: cells 2 to 4 with Dx 1 and origin 0 span x from 2
            // to 5.
            iMax++;
            jMax++;
            return new BoundingBox(_Origin.X + iMin * _Dx, _Origin.Y + jMin * _Dy, minElev,
                                   _Origin.X + iMax * _Dx, _Origin.Y + jMax * _Dy,  maxElev);
        }

        /// <summary>
        /// Test, if a given GridVolume is comparable (i.e. same cell size).
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool ConformsWith( GridVolume other)
        {
            // The test compares exact doubles, so sizes that differ only by rounding count as
            // different. The origins are not compared.
            return _Dx == other._Dx && _Dy == other._Dy;
        }

        private (int,int) OffsetWith(GridVolume other)
        {
            // The origin difference in whole cells, truncated toward zero. For example, this origin
            // at x = 10 and the other at x = 4 with Dx = 2 give -3. The boolean operations add this
            // value to a result index to find the source cell.
            return ( (int) ((other._Origin.X-_Origin.X)/_Dx), (int)((other._Origin.Y - _Origin.Y) / _Dy) );
        }

        /// <summary>
        /// Builds a new grid over the overlap of both volumes' bounds. Each result cell takes the
        /// intersection of the two source columns that lie at the same position.
        /// </summary>
        public GridVolume Intersection(GridVolume other)
        {
            if (! ConformsWith(other))
                throw new ArgumentException("Grid volumes must have the same cell size");

            // Both bounds come from occupied cells, so the result grid covers only the area where
            // both volumes have columns.
            var newBounds = Bounds().Intersect(other.Bounds());

            GridVolume newVol = new GridVolume(newBounds, Dx, Dy);
            (int i1Offset, int j1Offset) = OffsetWith(newVol);
            (int i2Offset, int j2Offset) = other.OffsetWith(newVol);

            for (int i = 0; i < newVol.Nx; i++)
            {
                for (int j = 0; j < newVol.Ny; j++)
                {
                    var mine = Segments(i+i1Offset,j+j1Offset);
                    var theirs = other.Segments(i + i2Offset, j + j2Offset);
                    // A cell is set only when both sources hold a list there. If the segments do
                    // not overlap it still gets an empty, non-null list.
                    if (mine != null && theirs != null)
                    {
                        // SegmentList.Intersection always builds new Segment objects, so the
                        // result shares no segments with either source.
                        newVol._Grid[i, j] = mine.Intersection(theirs);
                    }
                }
            }
            return newVol;
        }

        /// <summary>
        /// Builds a new grid over the combined bounds. Cells filled in only one source are cloned,
        /// and cells filled in both are merged with SegmentList.Union.
        /// </summary>
        public GridVolume Union(GridVolume other)
        {
            if (!ConformsWith(other))
                throw new ArgumentException("Grid volumes must have the same cell size");
            // The combined box may include cells that neither volume fills. Those cells stay null.
            var newBounds = Bounds().Union(other.Bounds());

            GridVolume newVol = new GridVolume(newBounds, Dx, Dy);
            (int i1Offset, int j1Offset) = OffsetWith(newVol);
            (int i2Offset, int j2Offset) = other.OffsetWith(newVol);

            for (int i = 0; i < newVol.Nx; i++)
            {
                for (int j = 0; j < newVol.Ny; j++)
                {
                    var mine = Segments(i + i1Offset, j + j1Offset);
                    var theirs = other.Segments(i + i2Offset, j + j2Offset);
                    if (mine != null && theirs != null)
                    {
                        newVol._Grid[i, j] = mine.Union(theirs);
                    }
                    else if (mine != null)
                    {
                        // Cloning keeps the result's Start and End apart from the sources, so the
                        // result can be changed without touching them.
                        newVol._Grid[i, j] = mine.Clone();
                    }
                    else if (theirs != null)
                    {
                        newVol._Grid[i, j] = theirs.Clone();
                    }
                }
            }
            return newVol;
        }

        /// <summary>
        /// Removes the other volume from this one, column by column. The result grid covers only
        /// this volume's bounds, because nothing can be added outside them.
        /// </summary>
        public GridVolume Difference(GridVolume other)
        {
            if (!ConformsWith(other))
                throw new ArgumentException("Grid volumes must have the same cell size");
            // Only this volume's bounds are used. Columns of the other volume outside them are
            // never read.
            var newBounds = Bounds();

            GridVolume newVol = new GridVolume(newBounds, Dx, Dy);
            (int i1Offset, int j1Offset) = OffsetWith(newVol);
            (int i2Offset, int j2Offset) = other.OffsetWith(newVol);

            for (int i = 0; i < newVol.Nx; i++)
            {
                for (int j = 0; j < newVol.Ny; j++)
                {
                    var mine = Segments(i + i1Offset, j + j1Offset);
                    var theirs = other.Segments(i + i2Offset, j + j2Offset);
                    if (mine != null && theirs != null)
                    {
                        // A column that is fully removed gets an empty list rather than null.
                        newVol._Grid[i, j] = mine.Difference(theirs);
                    }
                    else if (mine != null)
                    {
                        newVol._Grid[i, j] = mine.Clone();
                    }
                }
            }
            return newVol;
        }


        /// <summary>
        /// Remove excess columns at the side and top of a grid volume
        /// </summary>
        public void Trim()
        {
            // Finds the highest i and j of any non-null cell, then keeps cells 0 to that index on
            // each axis. Only the far sides shrink, because the origin and low indices stay where
            // they are.
            int newNx = -1;
            int newNy = -1;

            for (int n = 0; n < Nx; n++)
            {
                for (int m = 0; m < Ny; m++)
                {
                    if (_Grid[n, m] != null)
                    {
                        if (n > newNx)
                            newNx = n;
                        if (m > newNy)
                            newNy = m;
                    }
                }
            }
            // With no occupied cell both values stay -1 and become 0 here, so the grid is replaced
            // by a 0 by 0 array.
            newNx++;
            newNy++;

            // The copy keeps each cell at the same index, so Origin stays valid for every
            // remaining cell.
            if (newNx != Nx || newNy != Ny)
            {
                SegmentList[,] newGrid = new SegmentList[newNx, newNy];
                for (int n = 0; n < newNx; n++)
                {
                    for (int m = 0; m < newNy; m++)
                    {
                        newGrid[n, m] = _Grid[n, m];
                    }
                }

                _Grid = newGrid;
            }
        }

        /// <summary>
        /// The cell diagonal, used by MatchSegments as the matching tolerance. Example: Dx 3 and Dy
        /// 4 give 5.
        /// </summary>
        public double Separation => Math.Sqrt(_Dx*_Dx+_Dy*_Dy);

        /// <summary>
        /// Return all the segment lists.
        /// </summary>
        public IEnumerable<SegmentList> AllSegments
        {
            // Yields every cell, x index first, including null cells, so callers must skip nulls
            // themselves.
            get
            {
                for (int i = 0; i < Nx; i++)
                    for (int j = 0; j < Ny; j++)
                        yield return Segments(i, j);
            }
        }
        /// <summary>
        /// Create a list of segments matched by elevation within 4 segment lists
        /// </summary>
        /// <param name="a0">Lower segment, index in i-1 direction</param>
        /// <param name="a1">Lower segment, index in i direction</param>
        /// <param name="a2">Upper segment, index in i direction</param>
        /// <param name="a3">Upper segment, index in i-1 direction</param>
        /// <returns>Array of matched items, nulls if not all segments can be matched.</returns>
        private Segment[][] MatchSegments(SegmentList a0, SegmentList a1, SegmentList a2, SegmentList a3)
        {
            // Groups the segments of the four corner columns into sets that lie at about the same
            // height. Each result is an array of four with null where that corner has no match.
            Segment next;
            int i;

            // The lists are cloned so that removing matched segments leaves the grid unchanged.
            // The Segment objects are shared, so the tags that ToTinZ set stay readable.
            SegmentList[] segs = {
                SegmentList.CloneList(a0),
                SegmentList.CloneList(a1),
                SegmentList.CloneList(a2),
                SegmentList.CloneList(a3)
            };

            Segment[] match;

            List<Segment[]> matches = new List<Segment[]>();


            double separation = Separation;

            // Each round takes the lowest head segment of the four lists. When Separation is
            // positive, that segment matches itself in its own list, so every round removes at
            // least one segment and the loop ends.
            while ((next = NextSeg(ref segs)) != null)
            {
                match = new Segment[4];
                for (i = 0; i < segs.Length; i++)
                {
                    // A null corner list counts as no match. The first segment within Separation
                    // is taken, even if another lies closer.
                    int ind = segs[i]?.MatchIndex(next,separation)?? -1;
                    if (ind >=0)
                    {
                        // Removing the match stops it from joining a later set, so each segment is
                        // used at most once.
                        match[i] = segs[i][ind];
                        segs[i].RemoveAt(ind);
                    }

                    else
                        match[i] = null;
                }
                matches.Add(match);
            }

            return matches.ToArray();
        }

        /// <summary>
        /// Writes two vertices per segment, then for each cell adds floor and roof triangles and
        /// walls, chosen by how many of the four corners have a matching segment.
        /// </summary>
        public TinZ ToTinZ()
        {
            TinZ tin = new TinZ();

            tin.Vertices.Bounds = Bounds();
            // Write the points
            int i, j;

            for (i = 0; i < Nx; i++)
            {
                for (j = 0; j < Ny; j++)
                {
                    GridVolume.SegmentList segments = Segments(i, j);
                    if (segments != null)
                    {
                        foreach (GridVolume.Segment seg in segments)
                        {
                            // The vertex is stored on the grid's own Segment, so this method
                            // changes the volume's segments. The facet pass below reads these
                            // tags.
                            seg.StartTag = tin.AddVertexNoCheck(new SPoint3D(Origin.X + i * _Dx, Origin.Y + j * _Dy, seg.Start));
                            // A segment shorter than 1e-06 would give two vertices in the same
                            // place, so its end reuses the start vertex.
                            if (Math.Abs(seg.End - seg.Start) < 1e-06)
                            {
                                seg.EndTag = seg.StartTag;
                            }
                            else
                            {
                                seg.EndTag = tin.AddVertexNoCheck(new SPoint3D(Origin.X + i * _Dx, Origin.Y + j * _Dy, seg.End));
                            }

                        }
                    }
                }
            }
            // Now create facets as cells
            for (i = 0; i < Nx - 1; i++)
            {
                // Cells run from node (i, j) to node (i+1, j+1), so the loops stop one short of Nx
                // and Ny.
                for (j = 0; j < Ny - 1; j++)
                {
                    GridVolume.SegmentList a00 = Segments(i, j);
                    GridVolume.SegmentList a01 = Segments(i, j + 1);
                    GridVolume.SegmentList a11 = Segments(i + 1, j + 1);
                    GridVolume.SegmentList a10 = Segments(i + 1, j);

                    TinZ.Vertex v0, v1, v2, v3, v0u, v1u, v2u, v3u;

                    TinZ.Facet facet;

                    // The corner order is (i,j), (i+1,j), (i+1,j+1), (i,j+1), so matchSet[0..3] go
                    // around the cell and v0 to v3 follow that order.
                    foreach (GridVolume.Segment[] matchSet in MatchSegments(a00,a10,a11,a01))
                    {
                        int nMatch = matchSet.Count( m=>m != null);
 
                        // Four matches fill the whole cell. The floor and roof are two triangles
                        // each, and the floor is wound in the opposite order to the roof.
                        if (nMatch == 4)
                        {
                            // A solid block

                            v0 = matchSet[0].StartTag as TinZ.Vertex;
                            v1 = matchSet[1].StartTag as TinZ.Vertex;
                            v2 = matchSet[2].StartTag as TinZ.Vertex;
                            v3 = matchSet[3].StartTag as TinZ.Vertex;

                            // The floor triangles share the diagonal v1 to v3. The roof triangles
                            // share the same diagonal, so floor and roof split the cell the same
                            // way.
                            tin.AddFacet(v0, v3, v1);
                            tin.AddFacet(v1, v3, v2);

                            v0u = matchSet[0].EndTag as TinZ.Vertex;
                            v1u = matchSet[1].EndTag as TinZ.Vertex;
                            v2u = matchSet[2].EndTag as TinZ.Vertex;
                            v3u = matchSet[3].EndTag as TinZ.Vertex;

                            tin.AddFacet(v0u, v1u, v3u);
                            tin.AddFacet(v1u, v2u, v3u);

                            // Walls are added only on the outer ring of cells: i 0 is the x-min
                            // side, j 0 the y-min side, Nx-2 the x-max side and Ny-2 the y-max
                            // side. Two solid neighbouring cells get no wall between them.
                            if (i == 0)
                            {
                                tin.AddFacet(v3, v0, v0u);
                                tin.AddFacet(v0u, v3u, v3);
                            }

                            if (j == 0)
                            {
                                tin.AddFacet(v0, v1, v1u);
                                tin.AddFacet(v1u, v0u, v0);
                            }

                            if (i == Nx - 2)
                            {
                                tin.AddFacet(v1, v2, v2u);
                                tin.AddFacet(v2u, v3u, v1);
                            }

                            if (j == Ny - 2)
                            {
                                tin.AddFacet(v2, v3, v3u);
                                tin.AddFacet(v3u, v2u, v2);
                            }

                        }
                        else if (nMatch == 3)
                        {
                            // half triangular prisim
                            if (matchSet[0] == null)
                            {
                                // Missing the 0 segment
                                v1 = matchSet[1].StartTag as TinZ.Vertex;
                                // Three matches make a triangular prism over the three present
                                // corners, with a wall along the diagonal facing the missing
                                // corner. Edge walls follow the same outer ring rule as the full
                                // block.
                                v2 = matchSet[2].StartTag as TinZ.Vertex;
                                v3 = matchSet[3].StartTag as TinZ.Vertex;

                                tin.AddFacet(v2, v1, v3);

                                v1u = matchSet[1].EndTag as TinZ.Vertex;
                                v2u = matchSet[2].EndTag as TinZ.Vertex;
                                v3u = matchSet[3].EndTag as TinZ.Vertex;

                                tin.AddFacet(v1u, v2u, v3u);

                                tin.AddFacet(v3, v1, v1u);
                                tin.AddFacet(v1u, v3u, v3);

                                // In this case, and only in this case, the far edges are tested
                                // against _TopLidIndex and _BottomLidIndex rather than Nx and Ny.
                                if (i == _TopLidIndex - 2)
                                {

                                    tin.AddFacet(v2, v3, v3u);
                                    tin.AddFacet(v3u, v2u, v2);

                                }
                                if (j == _BottomLidIndex - 2)
                                {

                                    tin.AddFacet(v1, v2, v2u);
                                    tin.AddFacet(v2u, v1u, v1);


                                }
                            }
                            else if (matchSet[1] == null)
                            {
                                // Missing the 1 segment
                                v2 = matchSet[2].StartTag as TinZ.Vertex;
                                v3 = matchSet[3].StartTag as TinZ.Vertex;
                                v0 = matchSet[0].StartTag as TinZ.Vertex;

                                tin.AddFacet(v0, v3, v2);

                                v2u = matchSet[2].EndTag as TinZ.Vertex;
                                v3u = matchSet[3].EndTag as TinZ.Vertex;
                                v0u = matchSet[0].EndTag as TinZ.Vertex;

                                tin.AddFacet(v0u, v2u, v3u);

                                tin.AddFacet(v0, v2, v2u);
                                tin.AddFacet(v2u, v0u, v0);

                                if (i == 0)
                                {
                                    tin.AddFacet(v3, v0, v0u);
                                    tin.AddFacet(v0u, v3u, v3);
                                }
                                if (j == Ny - 2)
                                {
                                    tin.AddFacet(v2, v3, v3u);
                                    tin.AddFacet(v3u, v2u, v2);
                                }



                            }
                            else if (matchSet[2] == null)
                            {
                                // Missing the 2 segment
                                v3 = matchSet[3].StartTag as TinZ.Vertex;
                                v0 = matchSet[0].StartTag as TinZ.Vertex;
                                v1 = matchSet[1].StartTag as TinZ.Vertex;

                                tin.AddFacet(v3, v1, v0);

                                v3u = matchSet[3].EndTag as TinZ.Vertex;
                                v0u = matchSet[0].EndTag as TinZ.Vertex;
                                v1u = matchSet[1].EndTag as TinZ.Vertex;

                                tin.AddFacet(v1u, v3u, v0u);

                                tin.AddFacet(v1, v3, v3u);
                                tin.AddFacet(v3u, v1u, v1);

                                if (i == 0)
                                {
                                    tin.AddFacet(v3, v0, v0u);
                                    tin.AddFacet(v0u, v3u, v3);
                                }
                                if (j == 0)
                                {
                                    tin.AddFacet(v0, v1, v1u);
                                    tin.AddFacet(v1u, v0u, v0);
                                }
                            }
                            else if (matchSet[3] == null)
                            {
                                // Missing the 3 segment
                                v0 = matchSet[0].StartTag as TinZ.Vertex;
                                v1 = matchSet[1].StartTag as TinZ.Vertex;
                                v2 = matchSet[2].StartTag as TinZ.Vertex;

                                tin.AddFacet(v0, v2, v1);

                                v0u = matchSet[0].EndTag as TinZ.Vertex;
                                v1u = matchSet[1].EndTag as TinZ.Vertex;
                                v2u = matchSet[2].EndTag as TinZ.Vertex;

                                tin.AddFacet(v1u, v2u, v0u);

                                tin.AddFacet(v2, v0, v0u);
                                tin.AddFacet(v0u, v2u, v2);

                                if (j == 0)
                                {
                                    tin.AddFacet(v0, v1, v1u);
                                    tin.AddFacet(v1u, v0u, v0);
                                }
                                if (i == Nx - 2)
                                {
                                    tin.AddFacet(v1, v2, v2u);
                                    tin.AddFacet(v2u, v1u, v1);
                                }

                            }
                        }
                        else if (nMatch == 2)
                        {
                            // 2 segments missing.  only 2 likely configurations, kitty corner missing
                            // Or a ridge
                            if (matchSet[2] != null &&  matchSet[3] != null)
                            {
                                // With two matches only the edge between them gets a wall, and
                                // only when that edge is not on the grid's outer side. Diagonal
                                // pairs such as 0 and 2 add nothing.
                                if (j != Ny - 2)
                                {
                                    v2 = matchSet[2].StartTag as TinZ.Vertex;
                                    v3 = matchSet[3].StartTag as TinZ.Vertex;

                                    v2u = matchSet[2].EndTag as TinZ.Vertex;
                                    v3u = matchSet[3].EndTag as TinZ.Vertex;

                                    tin.AddFacet(v3, v2, v2u);
                                    tin.AddFacet(v2u, v3u, v3);
                                }
                            }
                            else if (matchSet[0] != null && matchSet[3] != null)
                            {
                                // For corners 0 and 3 the x-min edge is shared with the cell at
                                // i-1. If the first triangle is absent, an existing second
                                // triangle is removed, and otherwise both triangles are added.
                                if (i != 0)
                                {
                                    v0 = matchSet[0].StartTag as TinZ.Vertex;
                                    v3 = matchSet[3].StartTag as TinZ.Vertex;

                                    v0u = matchSet[0].EndTag as TinZ.Vertex;
                                    v3u = matchSet[3].EndTag as TinZ.Vertex;

                                    // When (v0, v3, v3u) already exists, nothing is added or
                                    // removed.
                                    TinZ.Facet facet0 = tin.GetFacet(v0, v3, v3u);
                                    if (facet0 == null)
                                    {
                                        facet = tin.GetFacet(v3u, v0u, v0);
                                        if (facet != null)
                                        {
                                            tin.RemoveFacet(facet, false);
                                        }

                                        else
                                        {
                                            tin.AddFacet(v0, v3, v3u);
                                            tin.AddFacet(v3u, v0u, v0);
                                        }
                                    }
                                }
                            }
                            else if (matchSet[1] != null && matchSet[2] != null)
                            {
                                // Corners 1 and 2 share the x-max edge. Here the wall is added
                                // without checking for existing facets.
                                if (i != Nx - 2)
                                {
                                    v1 = matchSet[1].StartTag as TinZ.Vertex;
                                    v2 = matchSet[2].StartTag as TinZ.Vertex;

                                    v1u = matchSet[1].EndTag as TinZ.Vertex;
                                    v2u = matchSet[2].EndTag as TinZ.Vertex;

                                    tin.AddFacet(v2, v1, v1u);
                                    tin.AddFacet(v1u, v2u, v2);
                                }

                            }
                            else if (matchSet[0] != null && matchSet[1] != null)
                            {
                                // Corners 0 and 1 share the y-min edge with the cell at j-1.
                                // Existing wall triangles are removed, and only when neither is
                                // found are both added.
                                if (j != 0)
                                {
                                    v0 = matchSet[0].StartTag as TinZ.Vertex;
                                    v1 = matchSet[1].StartTag as TinZ.Vertex;

                                    v0u = matchSet[0].EndTag as TinZ.Vertex;
                                    v1u = matchSet[1].EndTag as TinZ.Vertex;

                                    // If this triangle exists it is removed along with its partner
                                    // (v1u, v0u, v0). Otherwise a lone (v0u, v1, v1u) is removed,
                                    // or, if that is absent too, both new triangles are added.
                                    facet = tin.GetFacet(v0, v1, v1u);

                                    if (facet == null)
                                    {
                                        facet = tin.GetFacet(v0u, v1, v1u);
                                        if (facet != null)
                                        {
                                            tin.RemoveFacet(facet, false);
                                        }
                                        else
                                        {
                                            tin.AddFacet(v1, v0, v0u);
                                            tin.AddFacet(v0u, v1, v1u);
                                        }
                                    }
                                    else
                                    {

                                        tin.RemoveFacet(facet, false);
                                        facet = tin.GetFacet(v1u, v0u, v0);
                                        if (facet != null)
                                            tin.RemoveFacet(facet, false);

                                    }
                                }
                            }

                        }
                    }
                }
            }
            return tin;
        }


        /// <summary>
        /// The stream does not hold the grid size, so this must be called on a volume whose Nx and
        /// Ny already equal those of the writer. The values must be read in the same order Write
        /// uses.
        /// </summary>
        public void Read(BinaryReader r)
        {

            // The origin is read as stored, without alignment.
            _Origin.X = r.ReadDouble();
            _Origin.Y = r.ReadDouble();
            _Origin.Z = r.ReadDouble();
            _Dx = r.ReadDouble();
            _Dy = r.ReadDouble();

            _TopLidIndex = r.ReadInt32();
            _BottomLidIndex = r.ReadInt32();

            // Cells are read x index first, the same order Write uses.
            for (int i = 0; i < Nx; i++)
            {
                for (int j = 0; j < Ny; j++)
                {
                    int nseg;
                    nseg = r.ReadInt32();

                    // A count of 0 restores a null cell. Write stores 0 for both null and empty
                    // lists, so an empty list comes back as null.
                    if (nseg == 0)
                    {
                        _Grid[i, j] = null;
                    }
                    else
                    {
                        SegmentList segs = new SegmentList();
                        for (int k = 0; k < nseg; k++)
                        {
                            double e1 = r.ReadDouble();
                            double e2 = r.ReadDouble();
                            Segment seg = new Segment(e1, e2);
                            segs.Add(seg);
                        }
                        _Grid[i, j] = segs;
                    }
                }
            }



        }

        /// <summary>
        /// The layout is three origin doubles, Dx, Dy and two Int32 lid indices, then for each cell
        /// in x-first order a count followed by Start and End pairs. Tags are not stored.
        /// </summary>
        public void Write(BinaryWriter w)
        {
            w.Write(_Origin.X);
            w.Write(_Origin.Y);
            w.Write(_Origin.Z);
            w.Write(_Dx);
            w.Write(_Dy);

            w.Write(_TopLidIndex);
            w.Write(_BottomLidIndex);

            for (int i = 0; i < Nx; i++)
            {
                for (int j = 0; j < Ny; j++)
                {
                    SegmentList segs = _Grid[i, j];
                    if (segs != null)
                    {
                        // Open segments are written with their double.MinValue or double.MaxValue
                        // values, so Read restores them as open.
                        w.Write(segs.Count);
                        foreach (Segment seg in segs)
                        {
                            w.Write(seg.Start);
                            w.Write(seg.End);


                        }
                    }
                    else
                    {
                        w.Write(0);
                    }

                }
            }


        }
        /// <summary>
        /// Looks only at index 0 of each list and returns the head with the lowest Start. On equal
        /// Starts the earliest list wins, and null comes back once every list is null or empty.
        /// </summary>
        static Segment NextSeg(ref SegmentList[] segs)
        {
            Segment next = null;

            for (int i = 0; i < segs.Length; i++)
            {
                // The head is the lowest segment of its list only if that list is sorted by Start.
                if ((segs[i]?.Count ?? 0) > 0)
                {
                    if (next == null)
                        next = segs[i][0];
                    else if (segs[i][0].Start < next.Start)
                        next = segs[i][0];
                }
            }
            return next;



        }

    }
}
