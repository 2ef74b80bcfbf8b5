namespace BrireLix.Spatial.SqlServer
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Text;
    using static CoordinateTransformation;

    /// <summary>   A sweep-line triangulation of points with optional constraints.</summary>
    ///
    /// <typeparam name="T">    Type of the tag object passed as part of the point.</typeparam>
    public class Triangulation<T>
    {
        #region Nested Types 

        /// <summary>   Values that represent TriangulationType.</summary>
        public enum TriangulationType
        {
            /// <summary>   An enum constant representing the simple option.</summary>
            Simple,
            /// <summary>   An enum constant representing the convex hull option.</summary>
            ConvexHull,
            /// <summary>   An enum constant representing the polygon option.</summary>
            Polygon
        }

        /// <summary>   Values that represent ConstraintType.</summary>
        public enum ConstraintType : byte
        {
            /// <summary>   An enum constant representing the none option.</summary>
            None = 0,
            /// <summary>   An enum constant representing the left in option.</summary>
            LeftIn = 1,
            /// <summary>   An enum constant representing the right in option.</summary>
            RightIn = 2,
            /// <summary>   An enum constant representing the break line option.</summary>
            BreakLine = 3
        }

        /// <summary>   An array 3.</summary>
        ///
        /// <typeparam name="U">    Generic class type</typeparam>
        public struct Array3<U> where U : class
        {
            /// <summary>
            /// Holds three references, reached by field or by index 0 to 2; a Triangle keeps its
            /// Points and Neighbours in this struct as fields, so indexer writes through those
            /// fields change the triangle itself rather than a copy.
            /// </summary>
            public U Item0;
            public U Item1;
            public U Item2;

            public Array3(U i0, U i1, U i2)
            {
                this.Item0 = i0;
                this.Item1 = i1;
                this.Item2 = i2;
            }

            /// <summary>
            /// Returns the slot holding the same reference as u, or -1 when none does; with the
            /// class constraint, == here compares references, so a distinct point with equal
            /// coordinates is not found.
            /// </summary>
            public int IndexOf(U u)
            {
                // Item1 is tested before Item0 and Item2; the order only matters if one reference
                // sits in slot 1 and another slot, in which case 1 is returned.
                if (u == this.Item1)
                {
                    return 1;
                }

                if (u == this.Item0)
                {
                    return 0;
                }

                if (u == this.Item2)
                {
                    return 2;
                }

                return -1;
            }

            /// <summary>
            /// An index outside 0 to 2 throws InvalidOperationException, not an index exception, in
            /// both the getter and the setter.
            /// </summary>
            public U this[int index]
            {
                get
                {
                    switch (index)
                    {
                        case 0:
                            return this.Item0;

                        case 1:
                            return this.Item1;

                        case 2:
                            return this.Item2;

                        default:
                            throw new InvalidOperationException("Array3 index out of bounds: " + index);
                    }
                }

                set
                {
                    switch (index)
                    {
                        case 0:
                            this.Item0 = value;
                            break;

                        case 1:
                            this.Item1 = value;
                            break;

                        case 2:
                            this.Item2 = value;
                            break;

                        default:
                            throw new InvalidOperationException("Array3 index out of bounds: " + index);
                    }
                }
            }

            /// <summary>
            /// Prints &lt;NULL&gt; for an empty slot, so a triangle with a missing neighbour or
            /// vertex still formats.
            /// </summary>
            private string ToString(object o)
            {
                if (o == null)
                {
                    return "<NULL>";
                }

                return o.ToString();
            }

            public override string ToString()
            {
                return "[" + this.ToString(this.Item0) + ", " + this.ToString(this.Item1) + ", " + this.ToString(this.Item2) + "]";
            }
        }

        /// <summary>   A value 3.</summary>
        ///
        /// <typeparam name="U">    . </typeparam>
        public struct Value3<U> where U : struct
        {
            /// <summary>
            /// Three values, one per triangle edge when used as Triangle.Constrained; unlike Array3
            /// it holds value types and has no IndexOf.
            /// </summary>
            public U Item0;
            public U Item1;
            public U Item2;

            public Value3(U i0, U i1, U i2)
            {
                this.Item0 = i0;
                this.Item1 = i1;
                this.Item2 = i2;
            }

            /// <summary>
            /// Resets each slot to default(U); for ConstraintType that is None, whose value is 0.
            /// </summary>
            public void Clear()
            {
                this.Item0 = default(U);
                this.Item1 = default(U);
                this.Item2 = default(U);
            }

            /// <summary>
            /// Same 0 to 2 addressing and InvalidOperationException rule as Array3.
            /// </summary>
            public U this[int index]
            {
                get
                {
                    switch (index)
                    {
                        case 0:
                            return this.Item0;

                        case 1:
                            return this.Item1;

                        case 2:
                            return this.Item2;

                        default:
                            throw new InvalidOperationException("Value3 index out of bounds: " + index);
                    }
                }

                set
                {
                    switch (index)
                    {
                        case 0:
                            this.Item0 = value;
                            break;

                        case 1:
                            this.Item1 = value;
                            break;

                        case 2:
                            this.Item2 = value;
                            break;

                        default:
                            throw new InvalidOperationException("Value3 index out of bounds: " + index);
                    }
                }
            }

            public override string ToString()
            {
                return "[" + this.Item0 + ", " + this.Item1 + ", " + this.Item2 + "]";
            }
        }

        /// <summary>   A bool 3.</summary>
        public struct Bool3
        {
            /// <summary>
            /// Per-edge flags, used as Triangle.IsHandled to let MarkIfDelaunay skip edges.
            /// </summary>
            public bool Item0;
            public bool Item1;
            public bool Item2;

            public Bool3(bool i0, bool i1, bool i2)
            {
                this.Item0 = i0;
                this.Item1 = i1;
                this.Item2 = i2;
            }

            /// <summary>
            /// Because Bool3 is a struct, assigning AllFalse to a triangle copies it, so later
            /// writes through that triangle's IsHandled leave this shared value untouched.
            /// </summary>
            public static readonly Bool3 AllFalse = new Bool3(false, false, false);

            public void Clear()
            {
                this.Item0 = false;
                this.Item1 = false;
                this.Item2 = false;
            }

            public bool this[int index]
            {
                get
                {
                    switch (index)
                    {
                        case 0:
                            return this.Item0;

                        case 1:
                            return this.Item1;

                        case 2:
                            return this.Item2;

                        default:
                            throw new InvalidOperationException("Bool3 index out of bounds: " + index);
                    }
                }

                set
                {
                    switch (index)
                    {
                        case 0:
                            this.Item0 = value;
                            break;

                        case 1:
                            this.Item1 = value;
                            break;

                        case 2:
                            this.Item2 = value;
                            break;

                        default:
                            throw new InvalidOperationException("Bool3 index out of bounds: " + index);
                    }
                }
            }

            public override string ToString()
            {
                return "[" + this.Item0 + ", " + this.Item1 + ", " + this.Item2 + "]";
            }
        }

        /// <summary>   A triangle.</summary>
        public class Triangle
        {
            /// <summary>   The points.</summary>
            public Array3<TPoint> Points;

            /// <summary>   The neighbours.</summary>
            public Array3<Triangle> Neighbours;

            /// <summary>   The constrained.</summary>
            public Value3<ConstraintType> Constrained;

            /// <summary>   The is handled.</summary>
            public Bool3 IsHandled;

            /// <summary>   true if included.</summary>
            public bool Included = true;

            /// <summary>
            /// Unset vertices stay null; Neighbours start null, Constrained at None and IsHandled
            /// at false, the struct defaults.
            /// </summary>
            public Triangle(TPoint p1 = null, TPoint p2 = null, TPoint p3 = null)
            {
                this.Points[0] = p1;
                this.Points[1] = p2;
                this.Points[2] = p3;
            }

            /// <summary>   Calculates the area in the xy plane of this triangle.</summary>
            ///
            /// <returns>   The calculated area.</returns>
            public double Area()
            {
                // Half the absolute cross product of the two edge vectors from Points[0], so the
                // result is the same for either vertex order; for (0,0), (4,0), (0,3): xa=4, yb=3,
                // xb=ya=0, giving |12|/2 = 6.
                double xa = this.Points[1].X - this.Points[0].X;
                double xb = this.Points[2].X - this.Points[0].X;
                double ya = this.Points[1].Y - this.Points[0].Y;
                double yb = this.Points[2].Y - this.Points[0].Y;
                return Math.Abs(xa * yb - xb * ya) / 2.0;
            }

            /// <summary>
            /// Edge index runs from Points[index] to Points[(index + 1) % 3], the numbering
            /// Neighbours and Constrained also use; for (0,0) and (3,4) the length is 5. Only 0 to
            /// 2 pass the Array3 indexer.
            /// </summary>
            public double EdgeLength(int index)
            {
                TPoint p1 = this.Points[(index + 1) % 3];
                TPoint p2 = this.Points[index];
                double dx = p1.X - p2.X;
                double dy = p1.Y - p2.Y;
                return Math.Sqrt((dx * dx) + (dy * dy));
            }

            /// <summary>
            /// Measures the three sides with CoordinateSystemData.DistanceEarth instead of planar
            /// distance and returns the largest.
            /// </summary>
            public double MaxEdgeLengthEarth(CoordinateSystemData coordinateSystemData)
            {
                TPoint p1 = this.Points[0];
                TPoint p2 = this.Points[1];
                TPoint p3 = this.Points[2];

                SPoint2D pp1 = new SPoint2D(p1.X, p1.Y);
                SPoint2D pp2 = new SPoint2D(p2.X, p2.Y);
                SPoint2D pp3 = new SPoint2D(p3.X, p3.Y);

                double ap = coordinateSystemData.DistanceEarth(pp1, pp2);
                double bp = coordinateSystemData.DistanceEarth(pp2, pp3);
                double cp = coordinateSystemData.DistanceEarth(pp3, pp1);
                return Math.Max(ap, Math.Max(bp, cp));
            }

            /// <summary>
            /// Like EdgeLength but with DistanceEarth; the edge numbering is the same.
            /// </summary>
            public double EdgeLengthEarth(int index, CoordinateSystemData coordinateSystemData)
            {
                TPoint p1 = this.Points[(index + 1) % 3];
                TPoint p2 = this.Points[index];
                SPoint2D pp2 = new SPoint2D(p2.X, p2.Y);
                SPoint2D pp1 = new SPoint2D(p1.X, p1.Y);
                return coordinateSystemData.DistanceEarth(pp2, pp1);
            }

            /// <summary>
            /// Counts the sides, 0 to 3, whose DistanceEarth is strictly below dist; a side exactly
            /// equal to dist is not counted.
            /// </summary>
            public int CountEdgeLengthEarthLess(CoordinateSystemData coordinateSystemData, double dist)
            {
                int ret;

                TPoint p1 = this.Points[0];
                TPoint p2 = this.Points[1];
                TPoint p3 = this.Points[2];

                SPoint2D pp1 = new SPoint2D(p1.X, p1.Y);
                SPoint2D pp2 = new SPoint2D(p2.X, p2.Y);
                SPoint2D pp3 = new SPoint2D(p3.X, p3.Y);
                ret = 0;
                if (coordinateSystemData.DistanceEarth(pp1, pp2) < dist)
                {
                    ret++;
                }

                if (coordinateSystemData.DistanceEarth(pp2, pp3) < dist)
                {
                    ret++;
                }

                if (coordinateSystemData.DistanceEarth(pp3, pp1) < dist)
                {
                    ret++;
                }

                return ret;
            }

            /// <summary>
            /// Starts from 0, so a triangle with all points coincident gives 0.
            /// </summary>
            public double MaxEdgeLength()
            {
                double ret = 0;
                for (int i = 0; i < 3; i++)
                {
                    double len = this.EdgeLength(i);
                    if (len > ret)
                    {
                        ret = len;
                    }
                }
                return ret;
            }

            public double Perimeter()
            {
                return this.EdgeLength(0) + this.EdgeLength(1) + this.EdgeLength(2);
            }

            /// <summary>
            /// Marks the edge from both sides: this triangle stores ct, and the neighbour across
            /// the edge stores Flip(ct) at its own index for the same edge, because there the edge
            /// runs the other way and left and right swap. A boundary edge with no neighbour only
            /// gets this side.
            /// </summary>
            public void SetConstrained(int edge, ConstraintType ct)
            {
                this.Constrained[edge] = ct;
                Triangle neighbour = this.Neighbours[edge];
                if (neighbour != null)
                {
                    // The neighbour holds the shared edge reversed, so there the edge starts at
                    // this triangle's Points[(edge + 1) % 3].
                    int i = neighbour.IndexOf(this.Points[(edge + 1) % 3]);
                    neighbour.Constrained[i] = Flip(ct);
                }
            }

            public override string ToString()
            {
                return "{" + this.Points + ", " + this.Constrained + ", " + this.IsHandled + ", " + this.Included + "}";
            }

            /// <summary>
            /// Thirteen columns: three X, Y pairs, three constraint values, three handled flags and
            /// Included, in the order ToCsvRow writes them.
            /// </summary>
            public static string CsvHeader()
            {
                return TPoint.CsvHeader() + "," + TPoint.CsvHeader() + "," + TPoint.CsvHeader() + ",Cons1, Cons2, Cons3,Handled1, Handled2, Handled3,Included";
            }

            /// <summary>
            /// Writes values in the column order of CsvHeader; each point contributes its own X, Y
            /// pair through TPoint.ToCsvRow.
            /// </summary>
            public string ToCsvRow()
            {
                StringBuilder sb = new StringBuilder();
                sb.Append(this.Points.Item0.ToCsvRow());
                sb.Append(',');
                sb.Append(this.Points.Item1.ToCsvRow());
                sb.Append(',');
                sb.Append(this.Points.Item2.ToCsvRow());
                sb.Append(',');
                sb.Append(this.Constrained.Item0);
                sb.Append(',');
                sb.Append(this.Constrained.Item1);
                sb.Append(',');
                sb.Append(this.Constrained.Item2);
                sb.Append(',');
                sb.Append(this.IsHandled.Item0);
                sb.Append(',');
                sb.Append(this.IsHandled.Item1);
                sb.Append(',');
                sb.Append(this.IsHandled.Item2);
                sb.Append(',');
                sb.Append(this.Included);
                return sb.ToString();
            }

            public int IndexOf(TPoint p)
            {
                return this.Points.IndexOf(p);
            }

            /// <summary>
            /// Returns the index of the edge joining p1 and p2 in either order, by taking the one
            /// whose successor is the other. For points (A, B, C): (A, B) and (B, A) both give 0,
            /// (C, A) gives 2. It does not check that both points are present, so callers must
            /// already know the edge exists.
            /// </summary>
            public int SafeEdgeIndex(TPoint p1, TPoint p2)
            {
                int i1 = this.IndexOf(p1);
                int i2 = this.IndexOf(p2);
                if (((i1 + 1) % 3) == i2)
                {
                    return i1;
                }

                return i2;
            }

            /// <summary>
            /// Same result as SafeEdgeIndex, but returns -1 when either point is not a vertex, so
            /// it also tests whether the edge exists.
            /// </summary>
            public int EdgeIndex(TPoint p1, TPoint p2)
            {
                int i1 = this.IndexOf(p1);
                int i2 = this.IndexOf(p2);
                if (i1 == -1 || i2 == -1)
                {
                    return -1;
                }

                if (((i1 + 1) % 3) == i2)
                {
                    return i1;
                }

                return i2;
            }

            /// <summary>
            /// Index of the edge across which t is the neighbour, or -1 when t is not adjacent.
            /// </summary>
            public int EdgeWithNeighbour(Triangle t)
            {
                for (int j = 0; j < 3; j++)
                {
                    if (this.Neighbours[j] == t)
                    {
                        return j;
                    }
                }
                return -1;
            }

            /// <summary>
            /// The vertex before p in counterclockwise order, Points[(i + 2) % 3]; with p at index
            /// 0 that is Points[2].
            /// </summary>
            public TPoint PointCWFrom(TPoint p)
            {
                return this.Points[(this.IndexOf(p) + 2) % 3];
            }

            /// <summary>
            /// The vertex after p in counterclockwise order, Points[(i + 1) % 3].
            /// </summary>
            public TPoint PointCCWFrom(TPoint p)
            {
                return this.Points[(this.IndexOf(p) + 1) % 3];
            }

            public Triangle NeighbourCWFrom(TPoint p)
            {
                return this.NeighbourCWFrom(this.IndexOf(p));
            }

            /// <summary>
            /// The neighbour across the edge that starts at the given point and runs to the next
            /// vertex.
            /// </summary>
            public Triangle NeighbourCWFrom(int pointIndex)
            {
                return this.Neighbours[pointIndex];
            }

            public Triangle NeighbourCCWFrom(TPoint p)
            {
                return this.NeighbourCCWFrom(this.IndexOf(p));
            }

            /// <summary>
            /// The neighbour across the edge that ends at the given point, coming from the previous
            /// vertex.
            /// </summary>
            public Triangle NeighbourCCWFrom(int pointIndex)
            {
                return this.Neighbours[(pointIndex + 2) % 3];
            }

            /// <summary>
            /// Checks this triangle's links and throws AlgorithmException on the first mismatch:
            /// each neighbour must link back, must hold the shared edge with the same two points in
            /// reversed order, and must agree on that edge's IsHandled flag.
            /// </summary>
            internal void ValidateNeighbours()
            {
                int i;
                int j;
                Triangle neighbour;
                for (j = 0; j < 3; j++)
                {
                    neighbour = this.Neighbours[j];
                    if (neighbour != null)
                    {
                        i = neighbour.EdgeWithNeighbour(this);
                        if (i == -1)
                        {
                            throw new AlgorithmException("Edge neighbour mismatch");
                        }

                        // With both triangles counterclockwise, the neighbour's edge i starts
                        // where this triangle's edge j ends.
                        if (neighbour.Points[i] != this.Points[(j + 1) % 3])
                        {
                            throw new AlgorithmException("Edge neighbour Point mismatch");
                        }

                        if (neighbour.Points[(i + 1) % 3] != this.Points[j])
                        {
                            throw new AlgorithmException("Edge neighbour Point mismatch");
                        }

                        if (this.IsHandled[j] != neighbour.IsHandled[i])
                        {
                            throw new AlgorithmException("Edge neighbour handled mismatch");
                        }
                    }
                }
            }
        }

        /// <summary>   A duplicate point exception.</summary>
        public class DuplicatePointException : Exception
        {
            private TPoint fp1;
            private TPoint fp2;

            /// <summary>
            /// Carries the two points involved alongside the message, exposed as FirstPoint and
            /// SecondPoint.
            /// </summary>
            public DuplicatePointException(string msg, TPoint p1, TPoint p2) : base(msg)
            {
                this.fp1 = p1;
                this.fp2 = p2;
            }

            public TPoint FirstPoint
            {
                get { return this.fp1; }
            }

            public TPoint SecondPoint
            {
                get { return this.fp2; }
            }
        }

        /// <summary>   A point.</summary>
        public class TPoint : IComparable<TPoint>
        {
            /// <summary>   The x coordinate.</summary>
            public double X;

            /// <summary>   The y coordinate.</summary>
            public double Y;

            /// <summary>   The tag.</summary>
            public T Tag;

            /// <summary>   The constraints.</summary>
            private List<Constraint> constraints;

            /// <summary>   The other constraints.</summary>
            private List<Constraint> otherConstraints;

            /// <summary>
            /// Tag carries caller data through the triangulation without being read; the
            /// constructor without a tag stores default(T).
            /// </summary>
            public TPoint(double x, double y, T tag)
            {
                this.X = x;
                this.Y = y;
                this.Tag = tag;
            }

            public TPoint(double x, double y)
            {
                this.X = x;
                this.Y = y;
                this.Tag = default(T);
            }

            /// <summary>
            /// Null until a constraint with this point as Top is added; these are the constraints
            /// inserted when the sweep reaches this point.
            /// </summary>
            public IList<Constraint> Constraints
            {
                get
                {
                    return this.constraints;
                }
            }

            /// <summary>
            /// Constraints registered with this point as their Bottom; null until the first one is
            /// recorded.
            /// </summary>
            public IList<Constraint> OtherConstraints
            {
                get
                {
                    return this.otherConstraints;
                }
            }

            public bool HasConstraints()
            {
                return this.constraints != null;
            }

            /// <summary>
            /// Can be true with an empty list, since AddOtherConstraint creates the calling point's
            /// list as well as the bottom point's.
            /// </summary>
            public bool HasOtherConstraints()
            {
                return this.otherConstraints != null;
            }

            /// <summary>
            /// Registers con as ending at this point from above: the list is created on first use,
            /// con must already have this point as Top or InvalidOperationException is thrown, and
            /// con is also recorded on its bottom point through AddOtherConstraint.
            /// </summary>
            public void AddConstraint(Constraint con)
            {
                if (this.constraints == null)
                {
                    this.constraints = new List<Constraint>();
                }

                if (con.Top != this)
                {
                    throw new InvalidOperationException("Attempt to add a constraint that does not end in specified point");
                }

                this.constraints.Add(con);
                this.AddOtherConstraint(con);
            }

            /// <summary>
            /// Adds con to the OtherConstraints of con.Bottom, not of this point; this point only
            /// gets an empty list if it had none.
            /// </summary>
            public void AddOtherConstraint(Constraint con)
            {
                if (this.otherConstraints == null)
                {
                    this.otherConstraints = new List<Constraint>();
                }

                if (con.Bottom.otherConstraints == null)
                {
                    con.Bottom.otherConstraints = new List<Constraint>();
                }

                con.Bottom.otherConstraints.Add(con);
            }

            /// <summary>
            /// Chebyshev distance, the larger of the X and Y differences: (0,0) to (3,-4) gives 4.
            /// RemoveDuplicates compares it with PointTolerance.
            /// </summary>
            public double BlockDistance(TPoint rhs)
            {
                return Math.Max(Math.Abs(rhs.X - this.X), Math.Abs(rhs.Y - this.Y));
            }

            public override string ToString()
            {
                return "(" + this.X + ", " + this.Y + ")";
            }

            public static string CsvHeader()
            {
                return "X, Y";
            }

            /// <summary>
            /// Formats through NumberFormatter with the same ", " separator CsvHeader uses.
            /// </summary>
            public string ToCsvRow()
            {
                return NumberFormatter.ToString(this.X) + ", " + NumberFormatter.ToString(this.Y);
            }

            /// <summary>   Compare to, ordering by y and then by x.</summary>
            ///
            /// <param name="q">    The point to compare with.</param>
            ///
            /// <returns>   An int.</returns>
            public int CompareTo(TPoint q)
            {
                // Orders by Y and then X, the sweep order Points.Sort produces: (5,1) comes before
                // (0,2), and (0,2) before (5,2). Zero only when both coordinates are equal, which
                // the Constraint constructor treats as a degenerate segment.
                if (this.Y < q.Y)
                {
                    return -1;
                }
                if (this.Y > q.Y)
                {
                    return 1;
                }
                if (this.X < q.X)
                {
                    return -1;
                }
                if (this.X > q.X)
                {
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>   A constraint.</summary>
        public class Constraint
        {
            /// <summary>
            /// top is the endpoint later in CompareTo order and bottom the earlier one; ctype gives
            /// the sides as seen going from top to bottom.
            /// </summary>
            private TPoint top;
            private TPoint bottom;
            private ConstraintType ctype;

            /// <summary>
            /// Normalises the segment so that top follows bottom in sweep order. Example: p1 =
            /// (0,0), p2 = (0,5) with LeftIn gives top (0,5), bottom (0,0) and RightIn, because the
            /// segment now runs the other way; None and BreakLine are kept as given.
            /// </summary>
            public Constraint(TPoint p1, TPoint p2, ConstraintType constraint = ConstraintType.BreakLine)
            {
                int comp = p1.CompareTo(p2);
                if (comp == -1)
                {
                    this.top = p2;
                    this.bottom = p1;
                    if (constraint == ConstraintType.LeftIn)
                    {
                        this.ctype = ConstraintType.RightIn;
                    }
                    else if (constraint == ConstraintType.RightIn)
                    {
                        this.ctype = ConstraintType.LeftIn;
                    }
                    else
                    {
                        this.ctype = constraint;
                    }
                }
                else if (comp == 1)
                {
                    this.top = p1;
                    this.bottom = p2;
                    this.ctype = constraint;
                }
                else
                {
                    // Points that compare equal leave top and bottom null and register nothing.
                    return;
                }

                // Registering with top also records the constraint on bottom, so both endpoints
                // know it before triangulation starts.
                this.top.AddConstraint(this);
            }

            public ConstraintType ConstraintType
            {
                set
                {
                    this.ctype = value;
                }

                get
                {
                    return this.ctype;
                }
            }

            /// <summary>
            /// Setting Top also registers the constraint in the new point's Constraints;
            /// RemoveDuplicates relies on this to move constraints onto the kept point. The field
            /// is assigned first because AddConstraint checks that Top is that point.
            /// </summary>
            public TPoint Top
            {
                set
                {
                    this.top = value;
                    this.top.AddConstraint(this);
                }

                get
                {
                    return this.top;
                }
            }

            /// <summary>
            /// Setting Bottom records the constraint in the new point's OtherConstraints.
            /// </summary>
            public TPoint Bottom
            {
                set
                {
                    this.bottom = value;
                    this.bottom.AddOtherConstraint(this);
                }

                get
                {
                    return this.bottom;
                }
            }

            public override string ToString()
            {
                return this.top + "->" + this.bottom;
            }
        }

        /// <summary>   An algorithm exception.</summary>
        public class AlgorithmException : Exception
        {
            /// <summary>
            /// Thrown when triangle links turn out inconsistent, such as a missing or mismatched
            /// neighbour.
            /// </summary>
            public AlgorithmException(string msg) : base(msg)
            {
            }
        }

        /// <summary>   A delegate type to hold a method for a progress indication.</summary>
        ///
        /// <param name="sender">       Source for the event.</param>
        /// <param name="percentage">   The percentage.</param>
        public delegate void ProgressDelegate(object sender, int percentage);

        /// <summary>   A node of the advancing front.</summary>
        private sealed class FrontNode : IComparable<FrontNode>
        {
            /// <summary>
            /// Nodes are doubly linked in increasing X order, set up from the left construction
            /// point at First to the right one at Last.
            /// </summary>
            public FrontNode Next;
            public FrontNode Previous;
            public TPoint Point;
            /// <summary>
            /// The triangle just below the front edge from Previous to this node; the first node
            /// has none, and FillNode, UpdateBorder and AssignTriangleToNodes update it as
            /// triangles are added or flipped.
            /// </summary>
            private Triangle triangle;
            /// <summary>
            /// X is copied at construction and used as the key in the front's tree; changing
            /// Point.X later would not move the node.
            /// </summary>
            public double XKey;

            public FrontNode(TPoint point)
            {
                this.Point = point;
                this.XKey = point.X;
            }

            public Triangle GetTriangle()
            {
                return this.triangle;
            }

            public void SetTriangle(Triangle t)
            {
                this.triangle = t;
            }

            public override string ToString()
            {
                return this.Point.ToString();
            }

            /// <summary>
            /// Orders by XKey only.
            /// </summary>
            public int CompareTo(FrontNode rhs)
            {
                return this.XKey.CompareTo(rhs.XKey);
            }
        }

        /// <summary>   Detects and describes a basin in the advancing front.</summary>
        private sealed class SweepHelper
        {
            /// <summary>
            /// The owner gives access to Orient2D for the start test.
            /// </summary>
            private Triangulation<T> owner;
            public FrontNode StartNode;
            public FrontNode EndNode;
            public FrontNode ScanNode;
            public double Width;
            /// <summary>
            /// Whether the left rim is higher than the right one; selects which rim RemainingHeight
            /// measures from.
            /// </summary>
            private bool startIsHigher;

            public SweepHelper(Triangulation<T> owner)
            {
                this.owner = owner;
            }

            /// <summary>
            /// Looks for a basin to the right of node, the newly inserted point, and returns true
            /// with StartNode, ScanNode, EndNode and Width set when there is one: the front must
            /// drop steeply, fall to a lowest point and rise again. Example: front (0,10), (2,4),
            /// (4,1), (6,3), (8,7), (10,5) with StartNode at (0,10): ScanNode ends at (4,1),
            /// EndNode at (8,7), Width 8.
            /// </summary>
            public bool PrepareSweep(FrontNode node)
            {
                FrontNode next = node.Next;
                if (next == null)
                {
                    return false;
                }

                FrontNode nextNext = next.Next;
                if (nextNext == null)
                {
                    return false;
                }

                // dy is positive when nextNext lies below node.
                double dx = nextNext.Point.X - node.Point.X;
                double dy = node.Point.Y - nextNext.Point.Y;
                if (dy < 0)
                {
                    return false;
                }

                // Rejects a drop shallower than one unit of Y per unit of X; for node (0,10) and
                // nextNext (4,1) the ratio is 9/4 = 2.25, so the search goes on.
                if (dy / dx < 1.0)
                {
                    return false;
                }

                // The orientation of the first three nodes decides whether the left rim is node
                // itself or the node after it.
                if (this.owner.Orient2D(node.Point, next.Point, nextNext.Point) > 0)
                {
                    this.StartNode = node;
                }
                else
                {
                    this.StartNode = next;
                }

                this.ScanNode = this.StartNode;
                // Walks right while the front does not rise, so ScanNode ends on the bottom of the
                // basin; equal Y values keep it moving.
                while (this.ScanNode.Next != null && this.ScanNode.Point.Y >= this.ScanNode.Next.Point.Y)
                {
                    this.ScanNode = this.ScanNode.Next;
                }

                // No descent means there is no basin.
                if (this.ScanNode == this.StartNode)
                {
                    return false;
                }

                // Walks right while the front strictly rises to find the right rim.
                this.EndNode = this.ScanNode;
                while (this.EndNode.Next != null && this.EndNode.Point.Y < this.EndNode.Next.Point.Y)
                {
                    this.EndNode = this.EndNode.Next;
                }

                // A bottom with nothing rising after it is not a basin either.
                if (this.EndNode == this.ScanNode)
                {
                    return false;
                }

                // With rims (0,10) and (8,7), startIsHigher is true and Width is 8.
                this.startIsHigher = this.StartNode.Point.Y > this.EndNode.Point.Y;
                this.Width = this.EndNode.Point.X - this.StartNode.Point.X;
                return true;
            }

            /// <summary>
            /// Filling stops once the remaining height is below the width; in the example 10 - 1 =
            /// 9 is not below 8, so FillBasin fills.
            /// </summary>
            public bool IsComplete()
            {
                return this.RemainingHeight() < this.Width;
            }

            /// <summary>
            /// Height of the higher rim above the current ScanNode.
            /// </summary>
            public double RemainingHeight()
            {
                if (this.startIsHigher)
                {
                    return this.StartNode.Point.Y - this.ScanNode.Point.Y;
                }

                return this.EndNode.Point.Y - this.ScanNode.Point.Y;
            }
        }

        /// <summary>   The advancing front (border) of the sweep.</summary>
        private sealed class AdvancingFront
        {
            /// <summary>
            /// Front of the sweep: a linked list of FrontNode in X order plus a tree keyed by X,
            /// used through FindLessOrEqual to find a node for a given X.
            /// </summary>
            public FrontNode Last;
            public FrontNode First;
            /// <summary>
            /// Keys are the nodes' XKey values; InsertNodeAfter and RemoveNode keep it in step with
            /// the linked list.
            /// </summary>
            private RedBlack<double, FrontNode> tree = new RedBlack<double, FrontNode>();

            public AdvancingFront()
            {
            }

            /// <summary>
            /// For each edge of t with no neighbour, that is each edge on the front, the node found
            /// at the edge's first point gets t. On a counterclockwise triangle below the front an
            /// open edge runs right to left, so its first point is the right end, matching the
            /// FrontNode convention.
            /// </summary>
            public void AssignTriangleToNodes(Triangle t)
            {
                for (int i = 0; i < 3; i++)
                {
                    FrontNode node;
                    if ((t.Neighbours[i] == null) && this.TryFindNode(t.Points[i].X, out node))
                    {
                        node.SetTriangle(t);
                    }
                }
            }

            /// <summary>
            /// Unlinks node from the list and the tree, moving First or Last when node sat at an
            /// end.
            /// </summary>
            public void RemoveNode(FrontNode node)
            {
                this.tree.Remove(node.XKey);
                if (node.Previous != null)
                {
                    node.Previous.Next = node.Next;
                }
                else
                {
                    this.First = node.Next;
                }

                if (node.Next != null)
                {
                    node.Next.Previous = node.Previous;
                }
                else
                {
                    this.Last = node.Previous;
                }

                // The removed node is left detached; callers read Previous and Next before
                // removing.
                node.Next = null;
                node.Previous = null;
            }

            /// <summary>
            /// Creates a node for v right after p and adds it to the tree. With p null the node
            /// becomes First, and since its Next stays null also Last, which is how
            /// PrepareTriangulation starts the empty front.
            /// </summary>
            public FrontNode InsertNodeAfter(FrontNode p, TPoint v)
            {
                FrontNode ret = new FrontNode(v);
                ret.Previous = p;
                if (p != null)
                {
                    ret.Next = p.Next;
                    p.Next = ret;
                }
                else
                {
                    this.First = ret;
                }

                if (ret.Next == null)
                {
                    this.Last = ret;
                }
                else
                {
                    ret.Next.Previous = ret;
                }

                // The tree key is v.X; UpdateBorder removes the node at a point's X before
                // inserting that point, so that step does not add the same X twice.
                this.tree.Add(ret.XKey, ret);
                return ret;
            }

            /// <summary>
            /// Looks up the key through the tree's FindLessOrEqual and reports false only when it
            /// returns null.
            /// </summary>
            public bool TryFindNode(double key, out FrontNode res)
            {
                res = this.tree.FindLessOrEqual(key);
                return res != null;
            }

            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                for (FrontNode node = this.First; node != null; node = node.Next)
                {
                    sb.Append(node.ToString());
                    if (node.Next != null)
                    {
                        sb.Append("=>");
                    }
                }
                return sb.ToString();
            }
        }

        /// <summary>   An edge of a triangle, used while removing edges crossing a constraint.</summary>
        private sealed class EdgeCursor
        {
            /// <summary>
            /// A triangle and one of its edge indexes, kept on the stack of RemoveCrossingEdges.
            /// </summary>
            public Triangle CurrentTriangle;
            public int EdgeIndex2;

            public EdgeCursor(Triangle triangle, int edgeIndex)
            {
                this.CurrentTriangle = triangle;
                this.EdgeIndex2 = edgeIndex;
            }
        }

        #endregion Nested Types 

        #region Fields

        /// <summary>   The relative distance of the construction points outside the bounding box.</summary>
        private const double placement = 0.3;

        /// <summary>
        /// Steps between progress reports in RemoveDuplicates and Triangulate; static, so shared by
        /// all Triangulation&lt;T&gt; instances of the same T.
        /// </summary>
        private static int progressInterval = 1000;

        /// <summary>
        /// Construction points PrepareTriangulation places below the bounding box as the ends of
        /// the front; DoConvexHull later excludes the triangles that touch them.
        /// </summary>
        private TPoint initA, initB;
        private AdvancingFront border;
        private SweepHelper sweepHelper;
        /// <summary>
        /// Chebyshev distance below which RemoveDuplicates merges a point into its successor in
        /// sort order.
        /// </summary>
        private double tolerance = 1e-9;
        private double convexificationTolerance = 1e-8;
        /// <summary>
        /// Points dropped by RemoveDuplicates; they take no part in the triangles.
        /// </summary>
        private List<TPoint> excludedPoints = new List<TPoint>();

        /// <summary>   The points.</summary>
        private List<TPoint> points = new List<TPoint>();

        /// <summary>   The triangles.</summary>
        public List<Triangle> Triangles = new List<Triangle>();

        /// <summary>   The robust geometric predicates.</summary>
        private AdaptiveNumerics SweepContext = new AdaptiveNumerics();

        /// <summary>   The p 1.</summary>
        private double[] p1 = new double[2];

        /// <summary>   The p2.</summary>
        private double[] p2 = new double[2];

        /// <summary>   The p3.</summary>
        private double[] p3 = new double[2];

        /// <summary>   The p4.</summary>
        private double[] p4 = new double[2];

        #endregion

        /// <summary>
        /// The helper keeps this instance for its orientation tests.
        /// </summary>
        public Triangulation()
        {
            this.sweepHelper = new SweepHelper(this);
        }

        #region Public properties

        /// <summary>   Gets or sets the distance below which points are treated as duplicates.</summary>
        ///
        /// <value> The point tolerance.</value>
        public double PointTolerance
        {
            get { return this.tolerance; }
            set { this.tolerance = value; }
        }

        public double ConvexificationTolerance
        {
            get { return this.convexificationTolerance; }
            set { this.convexificationTolerance = value; }
        }

        /// <summary>   Gets the excluded points.</summary>
        ///
        /// <value> The excluded points.</value>
        public List<TPoint> ExcludedPoints
        {
            get { return this.excludedPoints; }
        }

        /// <summary>   Gets the points.</summary>
        ///
        /// <value> The points.</value>
        public List<TPoint> Points
        {
            // The live list: callers may add to it directly, and Triangulate sorts and prunes it
            // in place.
            get { return this.points; }
        }

        #endregion Public properties

        #region Public methods

        /// <summary>
        /// Empties points, excluded points and triangles; the construction points and front stay
        /// until the next Triangulate rebuilds them.
        /// </summary>
        public void Clear()
        {
            this.Points.Clear();
            this.excludedPoints.Clear();
            this.Triangles.Clear();
        }

        /// <summary>   Adds a point.</summary>
        ///
        /// <param name="pt">   The point to add.</param>
        public void Add(TPoint pt)
        {
            this.Points.Add(pt);
        }

        /// <summary>   Adds a range.</summary>
        ///
        /// <param name="pts">  The Points to add.</param>
        public void AddRange(IEnumerable<TPoint> pts)
        {
            this.Points.AddRange(pts);
        }

        /// <summary>
        /// Creating the Constraint registers it with both points, so no other bookkeeping is
        /// needed; both points are also added to Points.
        /// </summary>
        public void AddConstraint(TPoint p1, TPoint p2, ConstraintType ct = ConstraintType.BreakLine)
        {
            Constraint con = new Constraint(p1, p2, ct);
            this.Points.Add(p1);
            this.Points.Add(p2);
        }

        /// <summary>   Adds a constraint string.</summary>
        ///
        /// <param name="pts">          The Points to add.</param>
        /// <param name="ct">           (Optional) The constraint type.</param>
        /// <param name="closed">       (Optional) True to closed.</param>
        public void AddConstraintString(IList<TPoint> pts, ConstraintType ct = ConstraintType.BreakLine, bool closed = false)
        {
            // Each consecutive pair becomes a constraint of type ct; the constructor orients each
            // one itself.
            for (int i = 0; i < pts.Count - 1; i++)
            {
                Constraint con = new Constraint(pts[i], pts[i + 1], ct);
            }

            // Expects at least one point, since pts[0] is read.
            TPoint a = pts[0];
            TPoint b = pts[pts.Count - 1];
            // Closing is skipped when the last point has the first one's coordinates, so an
            // explicitly closed ring gets no zero-length segment.
            bool notSame = a.X != b.X || a.Y != b.Y;
            if (closed && notSame)
            {
                Constraint con = new Constraint(b, a, ct);
            }

            // Points shared by consecutive segments are added once per entry in pts.
            this.Points.AddRange(pts);
        }

        /// <summary>   Flips.</summary>
        ///
        /// <param name="cons"> The cons.</param>
        ///
        /// <returns>   An enum constant representing the flip option.</returns>
        public static ConstraintType Flip(ConstraintType cons)
        {
            // Swaps LeftIn and RightIn and leaves None and BreakLine alone; applied when an edge
            // is seen from the other side, where its direction reverses.
            if (cons == ConstraintType.LeftIn)
            {
                return ConstraintType.RightIn;
            }

            if (cons == ConstraintType.RightIn)
            {
                return ConstraintType.LeftIn;
            }

            return cons;
        }

        /// <summary>   Gets the included triangles.</summary>
        ///
        /// <returns>   The included triangles.</returns>
        public IEnumerable<Triangle> IncludedTriangles()
        {
            // Lazily yields triangles whose Included flag is set, reading Triangles as it goes.
            foreach (Triangle tri in this.Triangles)
            {
                if (tri.Included)
                {
                    yield return tri;
                }
            }
        }

        /// <summary>   Gets the included triangles.</summary>
        ///
        /// <param name="tri">  The tri.</param>
        public void IncludedTriangles(IList<Triangle> tri)
        {
            // Appends to the caller's list without clearing it.
            foreach (Triangle triangle in this.Triangles)
            {
                if (triangle.Included)
                {
                    tri.Add(triangle);
                }
            }
        }

        /// <summary>   Gets the included triangles.</summary>
        ///
        /// <returns>   The included triangles.</returns>
        public IList<Triangle> GetIncludedTriangles()
        {
            List<Triangle> ret = new List<Triangle>();
            foreach (Triangle triangle in this.Triangles)
            {
                if (triangle.Included)
                {
                    ret.Add(triangle);
                }
            }
            return ret;
        }

        /// <summary>
        /// Rejects a triangle that repeats a point object; points compare by reference, so
        /// coincident but distinct points pass. The triangle gets no neighbours here; callers link
        /// them.
        /// </summary>
        public Triangle AddTriangle(TPoint p1, TPoint p2, TPoint p3)
        {
            if (p1 == p2 || p2 == p3 || p3 == p1)
            {
                throw new AlgorithmException("Adding degenerate triangle");
            }

            Triangle ret = new Triangle(p1, p2, p3);
            ret.Area();
            this.Triangles.Add(ret);
            return ret;
        }

        /// <summary>   Event queue for ProgressDelegate occurences.</summary>
        public static event ProgressDelegate Progress;

        /// <summary>   Gets the progress interval.</summary>
        ///
        /// <value> The progress interval.</value>
        public static int ProgressInterval
        {
            get { return Triangulation<T>.progressInterval; }
            set { Triangulation<T>.progressInterval = value; }
        }

        /// <summary>
        /// Progress is a static event, so every handler for this T hears every instance; sender
        /// tells them apart.
        /// </summary>
        private void RaiseProgress(int percentage)
        {
            if (Triangulation<T>.Progress != null)
            {
                Triangulation<T>.Progress(this, percentage);
            }
        }

        #endregion

        #region Triangulation

        /// <summary>   Initializes the triangulation.</summary>
        private void PrepareTriangulation()
        {
            // The extremes start at the opposite limits of double, so the first point sets all
            // four.
            double minX = double.MaxValue;
            double maxX = double.MinValue;
            double minY = double.MaxValue;
            double maxY = double.MinValue;

            int pc = this.Points.Count;
            for (int i = 0; i < pc; i++)
            {
                TPoint p = this.Points[i];
                maxX = Math.Max(maxX, p.X);
                maxY = Math.Max(maxY, p.Y);
                minX = Math.Min(minX, p.X);
                minY = Math.Min(minY, p.Y);
            }

            // The box covers all points, including those RemoveDuplicates drops afterwards.
            double dx = maxX - minX;
            double dy = maxY - minY;

            // determine the two initial points from the two triangles
            this.initA = new TPoint(minX - (dx * placement), minY - (dy * placement), default(T));
            // Construction points sit 30% of the box size beyond its lower corners: for X from 0
            // to 100 and Y from 0 to 50, initA is (-30, -15) and initB (130, -15). With a box of
            // nonzero height every input point lies above them; a zero-sized side gives no offset.
            this.initB = new TPoint(maxX + (dx * placement), minY - (dy * placement), default(T));

            // sort the points by increasing y
            this.Points.Sort();

            // remove any duplicates in sorted points
            this.RemoveDuplicates();

            // destroy the previous triangulation, if any
            this.Triangles.Clear();

            // The front starts as initA, Points[0], initB, and the seed triangle (Points[0],
            // initA, initB) is counterclockwise with Points[0] on top.
            this.border = new AdvancingFront();
            // Points[0] is the lowest point after sorting; an empty point list fails here with the
            // list's ArgumentOutOfRangeException.
            Triangle t = this.AddTriangle(this.Points[0], this.initA, this.initB); // create initial triangle
            FrontNode left = this.border.InsertNodeAfter(null, this.initA); // insert the two construction points
            // into the border
            FrontNode right = this.border.InsertNodeAfter(left, this.initB);
            // Both front edges, initA to Points[0] and Points[0] to initB, lie on the seed
            // triangle, so both right-end nodes take it; initA, with no edge to its left, gets
            // none.
            this.border.InsertNodeAfter(left, this.Points[0]).SetTriangle(t); // insert first unhandled point into
            right.SetTriangle(t); // the border and update variables
        }

        /// <summary>
        /// Walks the sorted points from the end towards the start, comparing each with the nearest
        /// kept point after it. A point closer than PointTolerance in Chebyshev distance goes to
        /// ExcludedPoints, its constraints move onto the kept point, and it is removed, so the last
        /// member of a cluster is the one that stays. The list must be sorted first, as
        /// PrepareTriangulation does.
        /// </summary>
        public void RemoveDuplicates()
        {
            // Fewer than two points leaves nothing to compare.
            int pc = this.Points.Count - 2;
            if (pc < 0)
            {
                return;
            }

            TPoint old = this.Points[this.Points.Count - 1];
            int count = 0;
            while (pc >= 0)
            {
                // Reports 0 to 10 percent: with 5000 points and an interval of 1000, count 2000
                // gives 2000 * 10 / 5000 = 4. The divisor is the current count, which shrinks as
                // points are removed.
                if ((count % Triangulation<T>.progressInterval) == 0)
                {
                    this.RaiseProgress((count * 10) / this.Points.Count);
                }

                TPoint p = this.Points[pc];
                // old stays on the last kept point, so a run such as (0,0), (0,0), (0,0) collapses
                // into its final member.
                if (p.BlockDistance(old) < this.PointTolerance)
                {
                    this.excludedPoints.Add(p);
                    if (p.HasOtherConstraints())
                    {
                        // Iterates over copies because the Bottom and Top setters add to
                        // constraint lists.
                        List<Constraint> con = new List<Constraint>(p.OtherConstraints);
                        foreach (Constraint c in con)
                        {
                            c.Bottom = old;
                        }
                    }

                    if (p.HasConstraints())
                    {
                        List<Constraint> con = new List<Constraint>(p.Constraints);
                        foreach (Constraint c in con)
                        {
                            c.Top = old;
                        }
                    }

                    // Removing at pc shifts only entries after it, so stepping pc down stays
                    // valid.
                    this.Points.RemoveAt(pc);
                    pc--;
                }
                else
                {
                    old = p;
                    pc--;
                }

                count++;
            }
        }

        /// <summary>
        /// Throws SpatialVUException if any included triangle still uses initA or initB.
        /// </summary>
        public void TestNoConstruction()
        {
            foreach (Triangle t in this.Triangles)
            {
                if (t.Included)
                {
                    if (t.IndexOf(this.initA) >= 0 || t.IndexOf(this.initB) >= 0)
                    {
                        throw new SpatialVUException("Construction points still in included triangles");
                    }
                }
            }
        }

        /// <summary>   Perform the triangulation.</summary>
        ///
        /// <exception cref="AlgorithmException">   Thrown when an Algorithm error condition
        ///  occurs.</exception>
        ///
        /// <param name="type"> (Optional) The type.</param>
        public void Triangulate(TriangulationType type = TriangulationType.ConvexHull)
        {
            // start out the triangulation and the border with the two construction points and the first
            // unhandled point
            this.PrepareTriangulation();

            // for each subsequent point
            int pc = this.Points.Count;
            // Starts at 1 because Points[0] is already in the seed triangle; pc is taken after
            // duplicates were removed.
            for (int i = 1; i < pc; i++)
            {
                // update the border by connecting the new point to the border
                FrontNode node = this.UpdateBorder(this.Points[i]);
                TPoint point = node.Point;
                // Reports 10 to 100 percent after the share of RemoveDuplicates: with pc = 5000, i
                // = 2500 gives 10 + 2500 * 90 / 5000 = 55.
                if ((i % Triangulation<T>.progressInterval) == 0)
                {
                    this.RaiseProgress(10 + (i * 90 / pc));
                }

                // for each constraint ending in the new point
                if (point.HasConstraints())
                {
                    // A point's Constraints hold the segments for which it is the top, so their
                    // bottoms come earlier in the sweep and are already in the triangulation.
                    foreach (Constraint constraint in point.Constraints)
                    {
                        this.PropagateConstraint(node, constraint); // propagate constraint
                    }
                }
            }

            // ConvexHull re-runs the Delaunay flips over every triangle, fills the concave parts
            // of the front, excludes the triangles on the construction points, then closes the
            // concave parts left along their lower side.
            if (type == TriangulationType.ConvexHull)
            {
                // make sure all edges are locally Delaunay
                this.DoLocallyDelaunay();

                // fill the concave parts of the border
                this.ConvexifyBorder();

                // exclude the triangles on the construction points and fill the remaining concave parts of the hull
                IList<TPoint> hullPoints = this.DoConvexHull();
                // Adds triangles along the chain of points DoConvexHull returns.
                this.ConvexifyDown(hullPoints);
            }
            else if (type == TriangulationType.Simple)
            {
                // Simple only excludes the triangles on the construction points, leaving concave
                // parts of the hull open.
                this.DoConvexHull();
            }
            else if (type == TriangulationType.Polygon)
            {
                // Polygon keeps only the triangles reachable from the rightmost front point
                // without crossing a constrained edge.
                this.DoPolygon();
            }

            // The final report is 100 in every mode.
            this.RaiseProgress(100);
        }

        private void DoPolygon()
        {
            // for each triangle do the following:
            for (int i = 0; i < this.Triangles.Count; i++)
            {
                // Starts with every triangle excluded; the flood below includes the region.
                this.Triangles[i].Included = false;
            }

            // Last is initB, so Last.Previous is the rightmost input point on the front; its
            // triangle lies under the front edge ending there.
            FrontNode lastNode = this.border.Last.Previous;
            Triangle tri = lastNode.GetTriangle();
            TPoint corner = lastNode.Point;

            // find a constrained edge around the last point of the border
            while (tri.Constrained[tri.IndexOf(corner)] == ConstraintType.None)
            {
                // Turns around the corner point, crossing the edge that ends at it, until the edge
                // starting at it is constrained or the fan reaches the boundary; in the latter
                // case the flood starts from the last triangle reached.
                Triangle ntri = tri.NeighbourCCWFrom(corner);
                if (ntri == null)
                {
                    break;
                }
                else
                {
                    tri = ntri;
                }
            }

            // Depth-first flood with an explicit stack; a triangle may be pushed more than once,
            // and the Included check skips repeats.
            Stack<Triangle> triCheckStack = new Stack<Triangle>();
            triCheckStack.Push(tri);
            // include all triangles reachable without crossing a constraint
            while (triCheckStack.Count > 0)
            {
                tri = triCheckStack.Pop();
                if (tri.Included)
                {
                    continue;
                }

                tri.Included = true;
                for (int i = 0; i < 3; i++)
                {
                    // A constrained edge of any type stops the flood.
                    if (tri.Constrained[i] == ConstraintType.None)
                    {
                        Triangle ntri = tri.Neighbours[i];
                        if (ntri != null)
                        {
                            triCheckStack.Push(ntri);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the chain in triples; where p1, p2, p3 give a negative Orient2DFast, triangle p1,
        /// p3, p2 is added and p2 dropped, and the same position is tested again with the next
        /// point moved in. Passes repeat until one adds nothing. Example: for A, B, C, D where B
        /// fails, triangle A, C, B is added and the chain becomes A, C, D. New triangles get no
        /// neighbour links, and basePoints is changed in place.
        /// </summary>
        public void ConvexifyDown(IList<TPoint> basePoints)
        {
            bool reasses;
            do
            {
                reasses = false;
                int i = 0;
                while (i < basePoints.Count - 2)
                {
                    TPoint p1 = basePoints[i];
                    TPoint p2 = basePoints[i + 1];
                    TPoint p3 = basePoints[i + 2];
                    double o = this.Orient2DFast(p1, p2, p3);
                    if (o < 0)
                    {
                        reasses = true;
                        // Swapping p2 and p3 gives the triangle the opposite orientation to the
                        // tested triple.
                        this.AddTriangle(p1, p3, p2);
                        basePoints.RemoveAt(i + 1);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            while (reasses);
        }

        /// <summary>   Excludes the triangles on the construction points.</summary>
        ///
        /// <returns>   The points on the lower border of the remaining triangles.</returns>
        private IList<TPoint> DoConvexHull()
        {
            // Walks the fan of triangles around initA from the triangle under the first front
            // edge, excluding each and collecting its vertex just before initA in counterclockwise
            // order; the walk stops at a triangle with no neighbour across the edge starting at
            // initA.
            List<TPoint> upperHull = new List<TPoint>();
            Triangle tri = this.border.First.Next.GetTriangle();
            while (tri != null)
            {
                tri.Included = false;
                upperHull.Add(tri.PointCWFrom(this.initA));
                tri = tri.NeighbourCWFrom(this.initA);
            }

            List<TPoint> lowerHull = new List<TPoint>();
            // Same walk around initB from the triangle under the last front edge, turning the
            // other way and taking the vertex after initB.
            tri = this.border.Last.GetTriangle();
            while (tri != null)
            {
                tri.Included = false;
                lowerHull.Add(tri.PointCCWFrom(this.initB));
                tri = tri.NeighbourCCWFrom(this.initB);
            }
            // Reversing lets the two lists join end to start; a point met at the end of the first
            // walk and the start of the second is kept once.
            lowerHull.Reverse();
            if (upperHull.Count > 0 && lowerHull.Count > 0 && lowerHull[0] == upperHull[upperHull.Count - 1])
            {
                upperHull.RemoveAt(upperHull.Count - 1);
            }

            upperHull.AddRange(lowerHull);
            return upperHull;
        }

        /// <summary>   Fills the concave parts of the border between the construction points.</summary>
        private void ConvexifyBorder()
        {
            // Scans the front between the first and last input nodes, leaving the construction
            // nodes out, and fills each middle node where prev, mid, next give a positive
            // Orient2DFast. A scan runs left to right when it begins with prev on the first node
            // and right to left otherwise; a fill at the end of a scan turns it around, and the
            // outer loop repeats while the last scan filled anything.
            FrontNode prev;
            FrontNode next;
            FrontNode mid;
            FrontNode first = this.border.First.Next;
            bool changed;
            FrontNode last = this.border.Last.Previous;
            prev = first;
            mid = first.Next;
            next = null;
            // With fewer than three input nodes on the front there is no middle node to fill.
            if (mid != last)
            {
                next = mid.Next;
            }

            if (next == null)
            {
                return;
            }

            do
            {
                changed = false;
                if (prev == null || next == null)
                {
                    break;
                }

                if (prev == first)
                {
                    for (; ; )
                    {
                        if (prev == null || next == null)
                        {
                            break;
                        }

                        // After a fill mid is replaced by next while prev stays, so the new corner
                        // is tested at once.
                        if (this.Orient2DFast(prev.Point, mid.Point, next.Point) > 0)
                        {
                            changed = true;
                            this.FillNode(mid);
                            // A fill next to the last node turns the scan around one node back.
                            if (next == last)
                            {
                                mid = prev;
                                prev = prev.Previous;
                                break;
                            }

                            mid = next;
                            next = mid.Next;
                        }
                        else
                        {
                            if (next == last)
                            {
                                break;
                            }

                            prev = mid;
                            mid = next;
                            next = next.Next;
                        }
                    }
                }
                else
                {
                    for (; ; )
                    {
                        if (prev == null || next == null)
                        {
                            break;
                        }

                        if (this.Orient2DFast(prev.Point, mid.Point, next.Point) > 0)
                        {
                            changed = true;
                            this.FillNode(mid);
                            // Mirror of the forward case: a fill next to the first node turns the
                            // scan forward again.
                            if (prev == first)
                            {
                                mid = next;
                                next = next.Next;
                                break;
                            }

                            mid = prev;
                            prev = prev.Previous;
                        }
                        else
                        {
                            if (prev == first)
                            {
                                break;
                            }

                            next = mid;
                            mid = prev;
                            prev = prev.Previous;
                        }
                    }
                }
            }
            while (changed);
        }

        /// <summary>   Connects a new point to the border.</summary>
        ///
        /// <param name="point">    The point to add.</param>
        ///
        /// <returns>   The border node of the new point.</returns>
        private FrontNode UpdateBorder(TPoint point)
        {
            // Adds a point to the front. If the node found for its X lies to the left, the point
            // sits above that node's edge and one triangle joins it; if the node has the same X,
            // the point sits straight above it, two triangles join it and the point replaces that
            // node. Dips on both sides are then filled and a basin to the right is looked for.
            FrontNode node;
            this.border.TryFindNode(point.X, out node);
            // The lookup gives the node at or left of the point's X; initA lies left of every
            // point when the box has width, so there is one.
            if (node.XKey < point.X)
            {
                // the point lies above a border edge
                Triangle tri = this.AddTriangle(point, node.Point, node.Next.Point);
                // The triangle under the covered front edge is held by its right node, node.Next.
                Triangle below = node.Next.GetTriangle();
                int edge = below.SafeEdgeIndex(node.Point, node.Next.Point);
                tri.Neighbours[1] = below;
                below.Neighbours[edge] = tri;
                // The new triangle's edge 1, node to node.Next, gets the flipped constraint of the
                // same edge as stored below.
                tri.Constrained[1] = Flip(below.Constrained[edge]);
                // After insertion both new front edges, node to point and point to node.Next, lie
                // on tri, so both right-end nodes take it.
                node.Next.SetTriangle(tri);
                FrontNode inserted = this.border.InsertNodeAfter(node, point);
                inserted.SetTriangle(tri);
                // When a flip happened the flip path refreshes the front nodes itself, so this is
                // needed only when none did.
                if (!this.MarkIfDelaunay(tri))
                {
                    this.border.AssignTriangleToNodes(tri);
                }

                // Fills rightwards from the old right neighbour and leftwards from the node before
                // the point.
                this.FillRight(inserted.Next);
                this.FillLeft(inserted);
                // The basin test starts at the new point and looks to its right.
                if (this.sweepHelper.PrepareSweep(inserted))
                {
                    this.FillBasin();
                }

                return inserted;
            }

            // the point lies directly above a border point
            Triangle right = this.AddTriangle(point, node.Point, node.Next.Point);
            // left is (point, previous, node) and right (point, node, next); they share the
            // vertical edge point to node, which is edge 0 of right and edge 2 of left.
            Triangle left = this.AddTriangle(point, node.Previous.Point, node.Point);
            FrontNode previous = node.Previous;
            right.Neighbours[0] = left;
            left.Neighbours[2] = right;
            Triangle rightBelow = node.Next.GetTriangle();
            int index = rightBelow.SafeEdgeIndex(node.Point, node.Next.Point);
            right.Neighbours[1] = rightBelow;
            rightBelow.Neighbours[index] = right;
            // Here the constraint values of the triangles below are copied as they are.
            right.Constrained[1] = rightBelow.Constrained[index];
            Triangle leftBelow = node.GetTriangle();
            index = leftBelow.SafeEdgeIndex(node.Previous.Point, node.Point);
            left.Neighbours[1] = leftBelow;
            leftBelow.Neighbours[index] = left;
            left.Constrained[1] = leftBelow.Constrained[index];
            node.Next.SetTriangle(right);
            // The node under the point leaves the front and the tree before the point, which has
            // the same X, is inserted.
            this.border.RemoveNode(node);
            FrontNode added = this.border.InsertNodeAfter(previous, point);
            added.SetTriangle(left);
            // Only right is tested for flips here.
            this.MarkIfDelaunay(right);
            this.FillRight(added.Next);
            this.FillLeft(added);
            if (this.sweepHelper.PrepareSweep(added))
            {
                this.FillBasin();
            }

            return added;
        }

        /// <summary>
        /// A node needs neighbours on both sides to be filled, so the construction nodes at the
        /// ends never are; the angle test is IsLessThanRightAnglePointingDown on previous, node,
        /// next.
        /// </summary>
        private bool IsFillable(FrontNode node)
        {
            if (node.Previous == null || node.Next == null)
            {
                return false;
            }

            return this.IsLessThanRightAnglePointingDown(node.Previous.Point, node.Point, node.Next.Point);
        }

        /// <summary>
        /// Moves right while nodes stay fillable, reading Next before FillNode removes the node.
        /// </summary>
        private void FillRight(FrontNode node)
        {
            while (node != null && this.IsFillable(node))
            {
                FrontNode next = node.Next;
                this.FillNode(node);
                node = next;
            }
        }

        private void FillLeft(FrontNode node)
        {
            // Starts one node left of the given one, so that node itself is not filled.
            node = node.Previous;
            while (node != null && this.IsFillable(node))
            {
                FrontNode previous = node.Previous;
                this.FillNode(node);
                node = previous;
            }
        }

        /// <summary>   Adds the triangle between a border node and its neighbours and removes the node.</summary>
        private Triangle FillNode(FrontNode node)
        {
            // Triangle previous, node, next closes the dip at node: edge 0 borders node's old
            // triangle, edge 1 borders the triangle of node.Next, and edge 2, previous to next,
            // becomes the front edge, so node.Next takes the new triangle and node leaves the
            // front. Constraint values of the two shared edges are copied unflipped.
            Triangle ret = this.AddTriangle(node.Previous.Point, node.Point, node.Next.Point);
            Triangle left = node.GetTriangle();
            int index = left.SafeEdgeIndex(node.Previous.Point, node.Point);
            ret.Neighbours[0] = left;
            left.Neighbours[index] = ret;
            ret.Constrained[0] = left.Constrained[index];
            Triangle right = node.Next.GetTriangle();
            index = right.SafeEdgeIndex(node.Point, node.Next.Point);
            ret.Neighbours[1] = right;
            right.Neighbours[index] = ret;
            ret.Constrained[1] = right.Constrained[index];
            node.Next.SetTriangle(ret);
            this.border.RemoveNode(node);
            if (!this.MarkIfDelaunay(ret))
            {
                this.border.AssignTriangleToNodes(ret);
            }

            return ret;
        }

        /// <summary>
        /// Fills the basin found by PrepareSweep one node at a time from its bottom, moving to the
        /// lower neighbour unless beside a rim, and stops when the basin is shallow enough, both
        /// rims meet, or an orientation test at a rim fails. ScanNode stays strictly between
        /// StartNode and EndNode, which are not filled.
        /// </summary>
        private void FillBasin()
        {
            while (!this.sweepHelper.IsComplete())
            {
                FrontNode node = this.sweepHelper.ScanNode;
                FrontNode next = node.Next;
                FrontNode previous = node.Previous;
                this.FillNode(node);
                // Beside the left rim the only way on is right; reaching the right rim as well
                // ends the fill.
                if (previous == this.sweepHelper.StartNode)
                {
                    if (next == this.sweepHelper.EndNode)
                    {
                        return;
                    }

                    // A negative orientation of the filled point with the next two nodes stops the
                    // fill at the left rim.
                    if (this.Orient2D(node.Point, next.Point, next.Next.Point) < 0)
                    {
                        return;
                    }

                    node = next;
                }
                else if (next == this.sweepHelper.EndNode)
                {
                    // At the right rim, a positive orientation with the two nodes to the left
                    // stops the fill.
                    if (this.Orient2D(node.Point, previous.Point, previous.Previous.Point) > 0)
                    {
                        return;
                    }

                    node = previous;
                }
                else if (previous.Point.Y < next.Point.Y)
                {
                    // Prefers the lower neighbour; on equal Y the right one is taken.
                    node = previous;
                }
                else
                {
                    node = next;
                }

                this.sweepHelper.ScanNode = node;
            }
        }

        /// <summary>   Inserts a constraint ending in the point of a border node.</summary>
        private void PropagateConstraint(FrontNode node, Constraint constraint)
        {
            // Inserts the constraint from the new point, its Top, down to Bottom. First it fills
            // dips in the front between the two X values on Bottom's side, repeating passes until
            // one adds no triangle. Then it turns through the fan around the current point: an
            // edge reaching Bottom is constrained; an edge collinear with Bottom is constrained
            // and the walk moves on from its far end; when Bottom lies within the current
            // triangle's angle, the edges in the way are flipped.
            double bottomX = constraint.Bottom.X;
            if (constraint.Top.X > bottomX)
            {
                int count;
                do
                {
                    // The triangle count before a pass measures progress: a pass that fills
                    // nothing leaves it unchanged and ends the loop.
                    count = this.Triangles.Count;
                    for (FrontNode n = node.Previous; n != null && n.Point.X >= bottomX; n = n.Previous)
                    {
                        // Walking left stops at the first node left of Bottom's X.
                        if (this.Orient2D(n.Next.Point, n.Point, n.Previous.Point) < 0)
                        {
                            this.FillNode(n);
                        }
                    }
                }
                while (count < this.Triangles.Count);
            }
            else
            {
                int count;
                do
                {
                    count = this.Triangles.Count;
                    // Mirror case for a Bottom to the right or at the same X.
                    for (FrontNode n = node.Next; n != null && n.Point.X <= bottomX; n = n.Next)
                    {
                        if (this.Orient2D(n.Previous.Point, n.Point, n.Next.Point) > 0)
                        {
                            this.FillNode(n);
                        }
                    }
                }
                while (count < this.Triangles.Count);
            }

            // current moves down the constraint as collinear vertices are passed, while tri is a
            // triangle containing current.
            TPoint current = node.Point;
            TPoint bottom = constraint.Bottom;
            Triangle tri = node.GetTriangle();
            for (; ; )
            {
                int index = tri.IndexOf(current);
                int ccwIndex = (index + 1) % 3;
                int cwIndex = (index + 2) % 3;
                TPoint ccwPoint = tri.Points[ccwIndex];
                TPoint cwPoint = tri.Points[cwIndex];
                // Edge index runs from current to ccwPoint, so reaching Bottom there constrains
                // edge index; along cwPoint it is edge cwIndex, from cwPoint to current.
                if (ccwPoint == bottom)
                {
                    tri.SetConstrained(index, constraint.ConstraintType);
                    return;
                }

                if (cwPoint == bottom)
                {
                    tri.SetConstrained(cwIndex, constraint.ConstraintType);
                    return;
                }

                // Signs of Bottom against the two edges at current, telling which side of each
                // edge it lies on.
                double ccwOrient = this.Orient2D(current, ccwPoint, bottom);
                double cwOrient = this.Orient2D(current, cwPoint, bottom);
                // Bottom on the line through current and ccwPoint: that edge becomes part of the
                // constraint and the walk continues from ccwPoint in the triangle across the edge
                // ccwPoint to cwPoint, which also contains it.
                if (ccwOrient == 0)
                {
                    tri.SetConstrained(index, constraint.ConstraintType);
                    current = ccwPoint;
                    tri = tri.Neighbours[ccwIndex];
                }
                else if (cwOrient == 0)
                {
                    tri.SetConstrained(cwIndex, constraint.ConstraintType);
                    current = cwPoint;
                    // The neighbour across ccwIndex also holds cwPoint, since that edge runs from
                    // ccwPoint to cwPoint.
                    tri = tri.Neighbours[ccwIndex];
                }
                else
                {
                    // Both positive: rotate to the triangle across the edge from cwPoint to
                    // current. Both negative: rotate the other way, across current to ccwPoint.
                    // Mixed signs mean Bottom lies inside the angle at current, and the opposite
                    // edge ccwIndex is in the way.
                    if (ccwOrient > 0)
                    {
                        if (cwOrient > 0)
                        {
                            tri = tri.Neighbours[cwIndex];
                            if (tri != null)
                            {
                                continue;
                            }

                            throw new AlgorithmException("Unable to get triangle counterclockwise");
                        }
                    }
                    else if (ccwOrient < 0 && cwOrient < 0)
                    {
                        tri = tri.Neighbours[index];
                        if (tri != null)
                        {
                            continue;
                        }

                        throw new AlgorithmException("Unable to get triangle clockwise");
                    }

                    // After the flips the loop looks again from the same current with tri as the
                    // flips left it.
                    this.RemoveCrossingEdges(current, tri, ccwIndex);
                }
            }
        }

        /// <summary>   Flips the edges crossed by a constraint from the given point.</summary>
        private void RemoveCrossingEdges(TPoint point, Triangle tri, int edge)
        {
            // Works on the edge of tri opposite point. An edge whose far vertex puts a and b on
            // opposite sides of the line from point through that vertex is flipped; otherwise the
            // edge stays on the stack and the neighbour's edge on the side of a or b is pushed
            // above it and handled first. Reaching an edge with no neighbour ends the whole
            // method.
            Stack<EdgeCursor> stack = new Stack<EdgeCursor>();
            stack.Push(new EdgeCursor(tri, edge));
            while (stack.Count > 0)
            {
                EdgeCursor cursor = stack.Pop();
                TPoint a = cursor.CurrentTriangle.Points[cursor.EdgeIndex2];
                TPoint b = cursor.CurrentTriangle.Points[(cursor.EdgeIndex2 + 1) % 3];
                Triangle neighbour = cursor.CurrentTriangle.Neighbours[cursor.EdgeIndex2];
                if (neighbour == null)
                {
                    return;
                }

                int next;
                // The neighbour stores the edge as b to a; shared is its index, and the vertex
                // after a is the opposite one.
                int shared = neighbour.SafeEdgeIndex(a, b);
                TPoint opposite = neighbour.Points[(shared + 2) % 3];
                double oa = this.Orient2D(point, a, opposite);
                double ob = this.Orient2D(point, b, opposite);
                // A zero value counts as not positive.
                if ((oa > 0) != (ob > 0))
                {
                    this.FlipEdge(cursor.CurrentTriangle, cursor.EdgeIndex2, neighbour, shared);
                    // The two triangles' open edges may have changed, so their front nodes are
                    // reassigned.
                    this.border.AssignTriangleToNodes(cursor.CurrentTriangle);
                    this.border.AssignTriangleToNodes(neighbour);
                }
                else
                {
                    stack.Push(cursor);
                    // The larger magnitude picks the side: |oa| > |ob| descends into the
                    // neighbour's edge from a to opposite, otherwise into the edge from opposite
                    // to b.
                    if (Math.Abs(oa) > Math.Abs(ob))
                    {
                        next = neighbour.IndexOf(a);
                    }
                    else
                    {
                        next = (neighbour.IndexOf(b) + 2) % 3;
                    }

                    stack.Push(new EdgeCursor(neighbour, next));
                }
            }
        }

        /// <summary>
        /// Clears every IsHandled flag so MarkIfDelaunay tests all edges, then runs it once per
        /// triangle. Flips rewrite triangles in place and add none, so the foreach over Triangles
        /// is not disturbed.
        /// </summary>
        private void DoLocallyDelaunay()
        {
            foreach (Triangle tri in this.Triangles)
            {
                tri.IsHandled = Bool3.AllFalse;
            }

            foreach (Triangle tri in this.Triangles)
            {
                this.MarkIfDelaunay(tri);
            }
        }

        /// <summary>   Flips the first edge of a triangle that is not locally Delaunay.</summary>
        ///
        /// <param name="t">    A Triangle to process.</param>
        ///
        /// <returns>   True if an edge was flipped.</returns>
        private bool MarkIfDelaunay(Triangle t)
        {
            // Finds the first edge in index order that is unhandled, unconstrained and shared with
            // a neighbour whose opposite vertex InCircle puts inside this triangle's circle, and
            // flips it. The new diagonal is marked handled on both sides so the recursive checks
            // of both triangles skip it, and afterwards marked for rechecking again. Returns true
            // when a flip happened; a triangle with no such edge is left alone.
            for (int i = 0; i < 3; i++)
            {
                if (!t.IsHandled[i] && t.Constrained[i] == ConstraintType.None)
                {
                    Triangle nt = t.Neighbours[i];
                    if (nt != null)
                    {
                        TPoint a1 = t.Points[i];
                        TPoint b1 = t.Points[(i + 1) % 3];
                        TPoint c1 = t.Points[(i + 2) % 3];
                        // The neighbour holds the edge as b1 to a1, so a1's index plus one is its
                        // vertex opposite the edge.
                        int edge = nt.IndexOf(a1);
                        if (edge == -1)
                        {
                            throw new InvalidOperationException("Point not in triangle");
                        }

                        edge = (edge + 1) % 3;
                        TPoint d1 = nt.Points[edge];
                        // Tests d1 against the circle through c1, a1 and b1, this triangle in its
                        // own counterclockwise order.
                        if (this.InCircle(t.Points[(i + 2) % 3], a1, b1, d1))
                        {
                            // One more step gives b1's index, the neighbour's index of the shared
                            // edge that FlipEdge expects.
                            edge = (edge + 1) % 3;
                            this.FlipEdge(t, i, nt, edge);
                            // After FlipEdge, t is (d1, b1, c1) and nt is (c1, a1, d1) from the
                            // shared positions, so these two indexes both name the new diagonal c1
                            // to d1.
                            t.IsHandled[(i + 2) % 3] = true;
                            nt.IsHandled[(edge + 2) % 3] = true;
                            // A triangle needing no further flip has its front node links
                            // refreshed here; a further flip refreshes them deeper in the
                            // recursion.
                            if (!this.MarkIfDelaunay(t))
                            {
                                this.border.AssignTriangleToNodes(t);
                            }

                            if (!this.MarkIfDelaunay(nt))
                            {
                                this.border.AssignTriangleToNodes(nt);
                            }

                            // The recursion may have flipped c1 to d1 away from t; if t still
                            // holds it the flag is cleared directly, otherwise the triangles
                            // around c1 or d1 that now hold it are searched.
                            int e = t.EdgeIndex(c1, d1);
                            if (e >= 0)
                            {
                                t.IsHandled[e] = false; // Needs rechecking
                            }
                            else
                            {
                                this.MarkCommonHandled(t, c1, d1);
                            }

                            e = nt.EdgeIndex(c1, d1);
                            if (e >= 0)
                            {
                                nt.IsHandled[e] = false; // Needs rechecking
                            }
                            else
                            {
                                this.MarkCommonHandled(nt, c1, d1);
                            }
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Clears IsHandled on each triangle found holding the edge a to b, turning around
        /// whichever of a and b is in t: first across the edges starting at that point until the
        /// fan closes on t or runs out, and if it ran out, the other way from t. Throws
        /// AlgorithmException when neither point is in t or no such triangle is found; t itself is
        /// not examined.
        /// </summary>
        private void MarkCommonHandled(Triangle t, TPoint a, TPoint b)
        {
            TPoint p1;
            TPoint p2;
            if (t.IndexOf(a) == -1)
            {
                if (t.IndexOf(b) == -1)
                {
                    throw new AlgorithmException("Attepmy to mark edge where no edge points in triangle");
                }
                else
                {
                    p1 = b;
                    p2 = a;
                }
            }
            else
            {
                p1 = a;
                p2 = b;
            }

            int count = 0;
            // A closed fan ends back at t; a null means the fan meets the boundary and the other
            // direction is tried too.
            Triangle ct = t.NeighbourCWFrom(p1);
            while (ct != null)
            {
                if (ct == t)
                {
                    break;
                }

                int i = ct.EdgeIndex(p1, p2);
                if (i != -1)
                {
                    ct.IsHandled[i] = false;
                    count++;
                }
                ct = ct.NeighbourCWFrom(p1);
            }

            if (ct == null)
            {
                ct = t.NeighbourCCWFrom(p1);
                while (ct != null)
                {
                    if (ct == t)
                    {
                        break;
                    }

                    int i = ct.EdgeIndex(p1, p2);
                    if (i != -1)
                    {
                        ct.IsHandled[i] = false;
                        count++;
                    }
                    ct = ct.NeighbourCCWFrom(p1);
                }
            }

            if (count == 0)
            {
                throw new AlgorithmException("Unable to mark not handled");
            }
        }

        /// <summary>
        /// Turns the diagonal of the quadrilateral formed by t1 and t2, which share edge e1 of t1
        /// and edge e2 of t2. With t1 = (a, b, c) and t2 = (b, a, d) from those indexes, the result
        /// is t1 = (d, b, c) and t2 = (c, a, d), sharing the new edge from c to d. Outer
        /// neighbours, flags and constraints move with their edges, and the new diagonal starts
        /// unconstrained and unhandled. Both objects are reused; callers refresh front node links
        /// afterwards.
        /// </summary>
        public void FlipEdge(Triangle t1, int e1, Triangle t2, int e2)
        {
            // The outer edge d to b of t2 becomes t1's edge e1, and c to a of t1 becomes t2's edge
            // e2; their values are read before any slot is overwritten.
            int p2 = (e2 + 2) % 3;
            Triangle n2 = t2.Neighbours[p2];
            ConstraintType ct2 = t2.Constrained[p2];
            bool done2 = t2.IsHandled[p2];

            int p1 = (e1 + 2) % 3;
            Triangle n1 = t1.Neighbours[p1];
            ConstraintType ct1 = t1.Constrained[p1];
            bool done1 = t1.IsHandled[p1];

            t1.Points[e1] = t2.Points[p2];
            t1.IsHandled[e1] = done2;
            t1.Constrained[e1] = ct2;

            t2.Points[e2] = t1.Points[p1];
            t2.IsHandled[e2] = done1;
            t2.Constrained[e2] = ct1;

            // The outer neighbour that bordered t2 now borders t1, so its back link is redirected
            // too.
            t1.Neighbours[e1] = n2;
            if (n2 != null)
            {
                int en2 = n2.EdgeWithNeighbour(t2);
                if (en2 == -1)
                {
                    throw new AlgorithmException("Expected edge to have neighbour");
                }

                n2.Neighbours[en2] = t1;
            }
            t1.Neighbours[p1] = t2;
            t1.IsHandled[p1] = false;
            t1.Constrained[p1] = ConstraintType.None;

            t2.Neighbours[e2] = n1;
            if (n1 != null)
            {
                int en1 = n1.EdgeWithNeighbour(t1);
                if (en1 == -1)
                {
                    throw new AlgorithmException("Expected edge to have neighbour");
                }
                n1.Neighbours[en1] = t2;
            }
            t2.Neighbours[p2] = t1;
            t2.IsHandled[p2] = false;
            t2.Constrained[p2] = ConstraintType.None;
        }

        /// <summary>   In circle.</summary>
        ///
        /// <param name="pa">   A TPoint to process.</param>
        /// <param name="pb">   A TPoint to process.</param>
        /// <param name="pc">   A TPoint to process.</param>
        /// <param name="pd">   A TPoint to process.</param>
        ///
        /// <returns>   True if pd lies inside the circle through pa, pb and pc.</returns>
        public bool InCircle(TPoint pa, TPoint pb, TPoint pc, TPoint pd)
        {
            // Copies the coordinates into the shared scratch arrays and counts only a strictly
            // positive incircle value as inside; zero, the cocircular case, counts as outside, so
            // such edges are not flipped.
            this.p1[0] = pa.X;
            this.p1[1] = pa.Y;
            this.p2[0] = pb.X;
            this.p2[1] = pb.Y;
            this.p3[0] = pc.X;
            this.p3[1] = pc.Y;
            this.p4[0] = pd.X;
            this.p4[1] = pd.Y;
            return this.SweepContext.incircle(this.p1, this.p2, this.p3, this.p4) > 0;
        }

        /// <summary>   Orient 2d.</summary>
        ///
        /// <param name="pa">   A TPoint to process.</param>
        /// <param name="pb">   A TPoint to process.</param>
        /// <param name="pc">   A TPoint to process.</param>
        ///
        /// <returns>   A double.</returns>
        public double Orient2D(TPoint pa, TPoint pb, TPoint pc)
        {
            // Returns the raw signed value from orient2d; callers use its sign and zero, and
            // RemoveCrossingEdges also compares magnitudes.
            this.p1[0] = pa.X;
            this.p1[1] = pa.Y;
            this.p2[0] = pb.X;
            this.p2[1] = pb.Y;
            this.p3[0] = pc.X;
            this.p3[1] = pc.Y;
            return this.SweepContext.orient2d(this.p1, this.p2, this.p3);
        }

        /// <summary>
        /// Same arguments through orient2dfast; ConvexifyDown and ConvexifyBorder are its callers.
        /// </summary>
        public double Orient2DFast(TPoint pa, TPoint pb, TPoint pc)
        {
            this.p1[0] = pa.X;
            this.p1[1] = pa.Y;
            this.p2[0] = pb.X;
            this.p2[1] = pb.Y;
            this.p3[0] = pc.X;
            this.p3[1] = pc.Y;
            return this.SweepContext.orient2dfast(this.p1, this.p2, this.p3);
        }

        /// <summary>
        /// Called by IsFillable with previous, node, next.
        /// </summary>
        public bool IsLessThanRightAnglePointingDown(TPoint pa, TPoint pb, TPoint pc)
        {
            this.p1[0] = pa.X;
            this.p1[1] = pa.Y;
            this.p2[0] = pb.X;
            this.p2[1] = pb.Y;
            this.p3[0] = pc.X;
            this.p3[1] = pc.Y;
            return this.SweepContext.IsLessThanRightAnglePointingDownFast(this.p1, this.p2, this.p3);
        }

        #endregion Triangulation

        #region Test Data

        /// <summary>
        /// Writes the CsvHeader line and then one row per triangle, included or not.
        /// </summary>
        public void SaveTrianglesToCsv(StreamWriter tw)
        {
            tw.Write(Triangle.CsvHeader());
            tw.WriteLine();
            foreach (Triangle t in this.Triangles)
            {
                tw.WriteLine(t.ToCsvRow());
            }
        }

        /// <summary>
        /// Creates or overwrites fileName and closes it when done.
        /// </summary>
        public void SaveTrianglesToCsv(string fileName)
        {
            using (StreamWriter tw = File.CreateText(fileName))
            {
                this.SaveTrianglesToCsv(tw);
            }
        }

        /// <summary>
        /// Each constraint is written once, from the Constraints list of its top point, as bottom
        /// point, top point and type. Points removed as duplicates are not walked, but their
        /// constraints were moved onto kept points.
        /// </summary>
        public void SaveConstraintsToCsv(StreamWriter tw)
        {
            tw.Write(TPoint.CsvHeader());
            tw.Write(",");
            tw.Write(TPoint.CsvHeader());
            tw.Write(",Cons");
            tw.WriteLine();
            foreach (TPoint p in this.Points)
            {
                if (p.Constraints != null)
                {
                    foreach (Constraint c in p.Constraints)
                    {
                        tw.Write(c.Bottom.ToCsvRow());
                        tw.Write(",");
                        tw.Write(c.Top.ToCsvRow());
                        tw.Write(",");
                        tw.WriteLine(c.ConstraintType);
                    }
                }
            }
        }

        public void SaveConstraintsToCsv(string fileName)
        {
            using (StreamWriter tw = File.CreateText(fileName))
            {
                this.SaveConstraintsToCsv(tw);
            }
        }

        #endregion Test Data
    }
}
