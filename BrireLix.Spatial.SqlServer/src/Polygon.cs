/*
 * Models a planar polygon as one exterior ring plus a list of hole rings, and implements the
 * geometry contract over them: measures, text, OGC-style binary, GeoJSON and array conversion,
 * spatial predicates, DE-9IM relation strings, distances and vertex editing by one flat index. Set
 * operations, buffering and line clipping map both operands onto one shared integer grid, hand
 * them to ClipperLib with even-odd filling, and map the resulting poly tree back. Relationship
 * tests load the ring edges of both operands into an EdgeIndexer2D and combine edge-crossing and
 * point-containment queries. A triangulated TinZ surface is built lazily, cached in _Surface3D,
 * and set back to null by most methods that replace or move vertices. Text parsing orients the
 * exterior to non-negative and holes to non-positive signed area, and SetExteriorRing does the
 * same for the exterior.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlTypes;
using System.Runtime.InteropServices;
using Ionic.Zlib;
using BrireLix.Algorithms;

// The basic definition of the Polygon.
// Allows holes.


namespace BrireLix.Spatial.SqlServer
{
    [Serializable]
    public sealed partial class Polygon : BoundedGeometry, IVertexEnumerable2D, IVertexSnapable, IVertexEditable
    {
        /// <summary>
        /// The outer boundary. Bounds, NumPoints, Dimension, IsEmpty and IsNull look only at this
        /// ring, so a polygon whose exterior has zero vertices counts as empty even if it still
        /// holds holes.
        /// </summary>
        internal LineString _ExteriorRing = new LineString();
        /// <summary>
        /// Hole rings, kept in insertion order. Serialization writes them in this order, while
        /// Equals compares them only after CanonicalForm has sorted them, so hole order does not
        /// affect equality.
        /// </summary>
        internal List<LineString> _InteriorRings = new List<LineString>();

        /// <summary>
        /// Cache for ToSurface. Null means the surface has not been built yet; setters and in-place
        /// edits assign null so the next ToSurface call triangulates again, while TransformInPlace
        /// moves the cached surface instead of discarding it.
        /// </summary>
        private TinZ _Surface3D;

        /// <summary>
        /// Distance handed to FilterDistance on every ring before triangulation, so vertices closer
        /// together than this are dropped and do not reach the triangulator as near-duplicate
        /// points.
        /// </summary>
        private const double TriangulationRes = 0.0001;

        [DllImport("brirelix.geogram.dll", EntryPoint = "Triangulate2DPoly", CallingConvention = CallingConvention.Cdecl)]
        static extern IntPtr Triangulate2DPoly([MarshalAs(UnmanagedType.LPArray)] double[] p0,  int p1, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] double[] data);

        [DllImport("brirelix.geogram.dll", EntryPoint = "Triangulate2DPolyAddRing", CallingConvention = CallingConvention.Cdecl)]
        static extern void Triangulate2DPolyAddRing(IntPtr p0, int p1, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] double[] data);

        [DllImport("brirelix.geogram.dll", EntryPoint = "Triangulate2DPolyFacetCount", CallingConvention = CallingConvention.Cdecl)]
        static extern int  Triangulate2DPolyFacetCount(IntPtr p0);

        [DllImport("brirelix.geogram.dll", EntryPoint = "Triangulate2DPolyFacets", CallingConvention = CallingConvention.Cdecl)]
        static extern int Triangulate2DPolyFacets(IntPtr p0, int p1, [Out(), MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] int[] a);

        [DllImport("brirelix.geogram.dll", EntryPoint = "Triangulate2DPolyRelease", CallingConvention = CallingConvention.Cdecl)]
        static extern void Triangulate2DPolyRelease(IntPtr p0);


        /// <summary>
        /// Produces an empty polygon: an exterior with no vertices and no holes, so IsEmpty returns
        /// 1 and IsNull is true. A call with no arguments binds here rather than to the params
        /// overload.
        /// </summary>
        public Polygon()
            : base()
        {
        }

        /// <summary>
        /// The first ring becomes the exterior and every later ring a hole, in argument order. The
        /// LineString objects are stored by reference, not copied, so later edits to them change
        /// this polygon, and their orientation is not checked. Example: new Polygon(outer, h1, h2)
        /// gives exterior outer and holes [h1, h2]; an empty argument array makes rings[0] throw
        /// IndexOutOfRangeException.
        /// </summary>
        public Polygon(params LineString[] rings)
            : base()
        {
            _ExteriorRing = rings[0];
            for (int i = 1; i < rings.GetLength(0); i++)
            {
                _InteriorRings.Add((LineString)rings[i]);
            }
        }

        // From a set of arrays
        public Polygon(double[][][] ringVerts)
        {
            // Index 0 holds the exterior's coordinate arrays and each later index one hole.
            // Example: { {{0,0},{10,0},{10,10},{0,10},{0,0}}, {{1,1},{1,2},{2,2},{2,1},{1,1}} }
            // gives a square exterior with one small square hole.
            _ExteriorRing = new LineString(ringVerts[0]);
            for (int i = 1; i < ringVerts.Length; i++)
            {
                _InteriorRings.Add(new LineString(ringVerts[i]));
            }
        }

        /// <summary>
        /// Accepts loosely typed input and tries the shapes in a fixed order: LineString,
        /// double[][][], a Dictionary with a "Vertices" entry, then an ExpandoObject with
        /// "Vertices". The first match wins and returns. Any other value leaves an empty polygon. A
        /// double[][][] whose static type is object arrives here rather than at the typed
        /// constructor, and is handled the same way.
        /// </summary>
        public Polygon(object obj)
        {
            // From a single LineString outer only
            var ls = obj as LineString;
            if (ls != null)
            {
                // The exterior alone, stored by reference and with no holes.
                _ExteriorRing = ls;
                return;
            }


            var rings = obj as double[][][];
            if (rings != null)
            {
                _ExteriorRing = new LineString(rings[0]);
                for (int i = 1; i < rings.Length; i++)
                {
                    _InteriorRings.Add(new LineString(rings[i]));
                }
                return;
            }

            // From a dictionary holding the vertices
            var dict = obj as Dictionary<string, object>;
            if (dict != null)
            {
                // A missing "Vertices" key, or one whose value is not double[][][], leaves the
                // polygon empty. The return below also stops the ExpandoObject branch from being
                // tried for a dictionary.
                if (dict.TryGetValue("Vertices", out var vertices))
                {
                    var ringVerts = vertices as double[][][];
                    if (ringVerts != null)
                    {
                        _ExteriorRing = new LineString(ringVerts[0]);
                        for (int i = 1; i < ringVerts.Length; i++)
                        {
                            _InteriorRings.Add(new LineString(ringVerts[i]));
                        }
                        return;
                    }
                }
                return;
            }

            if (obj is System.Dynamic.ExpandoObject expo)
            {
                var vertices = expo.FirstOrDefault(k => k.Key == "Vertices").Value as object[];
                if (vertices != null)
                {
                    _ExteriorRing = new LineString(ToDoubleArrays(vertices[0]));
                    for (int i = 1; i < vertices.Length; i++)
                    {
                        _InteriorRings.Add(new LineString(ToDoubleArrays(vertices[i])));
                    }
                }
            }
        }


        /// <summary>
        /// Convert an array of arrays (of coordinate arrays) into a Polygon
        /// </summary>
        /// <param name="ringVerts"></param>
        /// <returns></returns>
        public static Polygon FromArrays(double[][][] ringVerts)
        {
            // Same result as the double[][][] constructor, offered as a named factory.
            return new Polygon(ringVerts);
        }

        /// <summary>
        /// One row of the lookup table that turns two "keep inside" flags into a Clipper operation,
        /// and says which operand enters Clipper as subject and which as clip.
        /// </summary>
        internal struct BooleanOpMap
        {
            public bool LeftInside;
            public bool RightInside;
            public ClipperLib.PolyType LeftPolyType;
            public ClipperLib.PolyType RightPolyType;
            public ClipperLib.ClipType ClipOperation;

            public BooleanOpMap(bool leftInside, bool rightInside, ClipperLib.PolyType leftPolyType, ClipperLib.PolyType rightPolyType, ClipperLib.ClipType clipOperation)
            {
                LeftInside = leftInside; RightInside = rightInside; LeftPolyType = leftPolyType; RightPolyType = rightPolyType; ClipOperation = clipOperation;
            }
        };

        /// <summary>
        /// Rows cover every flag pair. (true,true) is intersection. (true,false) subtracts rhs from
        /// this. (false,true) swaps the roles so rhs is the subject and this polygon is removed
        /// from it. (false,false) is union. Example: Difference passes (true,false), so this
        /// polygon goes in as ptSubject and rhs as ptClip under ctDifference.
        /// </summary>
        static BooleanOpMap[] BooleanOpMaps = new BooleanOpMap[]
        {
            new BooleanOpMap (true,  true,  ClipperLib.PolyType.ptSubject, ClipperLib.PolyType.ptClip,    ClipperLib.ClipType.ctIntersection),
            new BooleanOpMap (true,  false, ClipperLib.PolyType.ptSubject, ClipperLib.PolyType.ptClip,    ClipperLib.ClipType.ctDifference),
            new BooleanOpMap (false, true,  ClipperLib.PolyType.ptClip,    ClipperLib.PolyType.ptSubject, ClipperLib.ClipType.ctDifference),
            new BooleanOpMap (false, false, ClipperLib.PolyType.ptSubject, ClipperLib.PolyType.ptClip,    ClipperLib.ClipType.ctUnion)
        };

        /// <summary>
        /// Linear search through the table. The table holds all four combinations of two booleans,
        /// so the fallback to the intersection row is never reached.
        /// </summary>
        internal static BooleanOpMap FindBooleanOpMap(bool a, bool b)
        {
            foreach (var q in BooleanOpMaps)
                if (q.LeftInside == a && q.RightInside == b)
                    return q;
            return BooleanOpMaps[0];
        }


        /// <summary>
        /// Hands out the live list, not a copy. Holes added or removed through it change this
        /// polygon directly and bypass the _Surface3D reset done by OuterRing and the in-place
        /// methods.
        /// </summary>
        public IList<LineString> InteriorRings
        {
            get { return _InteriorRings; }
        }

        /// <summary>
        /// The setter pushes the code down to every ring, so later ring-level coordinate transforms
        /// start from the same SRID as the polygon; the getter reads only the polygon's own field.
        /// </summary>
        public override int SRID
        {
            get
            {
                return _SRID;
            }
            set
            {
                _SRID = value;
                _ExteriorRing.SRID = value;
                foreach (var ls in _InteriorRings)
                    ls.SRID = value;
            }
        }

        /// <summary>
        /// Returns -1 when the exterior has no vertices and 2 when Area() is positive; otherwise 1,
        /// for example a collinear ring with zero area. Relation writes this value into matrix
        /// cells through DimensionToChar.
        /// </summary>
        public override int Dimension
        {
            get
            {
                if (_ExteriorRing.VertexCount == 0)
                    return -1;
                if (Area() > 0)
                    return 2;
                if (_ExteriorRing.VertexCount > 0)
                    return 1;
                return 0;
            }
        }

        /// <summary>
        /// Only the exterior is checked, so holes alone do not make the polygon non-empty.
        /// </summary>
        public override int IsEmpty()
        {
            return _ExteriorRing.VertexCount == 0 ? 1 : 0;
        }
        public override int IsSimple()
        {
            // Not true, but same as Oracle for now!
            return 1;
        }

        /// <summary>
        /// Exterior area minus the area of each hole. Example: a 10 by 10 exterior with one 2 by 2
        /// hole gives 100 - 4 = 96.
        /// </summary>
        public override double Area()
        {
            double A = _ExteriorRing.Area();

            for (int i = 0; i < _InteriorRings.Count; i++)
            {
                A -= _InteriorRings[i].Area();
            }
            return A;
        }

        /// <summary>
        /// Perimeter over every ring, holes included. Example: a 10 by 10 exterior with a 2 by 2
        /// hole gives 40 + 8 = 48.
        /// </summary>
        public override double Length()
        {
            double A = _ExteriorRing.Length();

            foreach (var ls in _InteriorRings)
                A += ls.Length();
            return A;
        }
        /// <summary>
        /// Sums the AreaCentroid outputs of the exterior and of every hole into pc and A1, then
        /// divides the summed point by the summed area once. When the summed area is zero the
        /// division is skipped and the summed point is returned as it is.
        /// </summary>
        public override Geometry Centroid()
        {
            SPoint2D pc = new SPoint2D(0, 0);
            double A1 = 0;
            _ExteriorRing.AreaCentroid(ref pc, ref A1);


            foreach (var ls in _InteriorRings)
            {
                SPoint2D pc2 = new SPoint2D(0, 0);
                double A2 = 0;
                ls.AreaCentroid(ref pc2, ref A2);
                pc = pc + pc2;
                A1 = A1 + A2;
            }
            if (A1 != 0)
                pc = pc / A1;

            return MakeSame(new Point(pc));
        }
        /// <summary>
        /// TruncateToGrid snaps b to a grid of spacing 1/a, and NextGridCell gives the next grid
        /// line above that. Math.Truncate rounds toward zero, so with a = 1, 3.7 gives 3 and 4,
        /// while -2.3 gives -2 and -1.
        /// </summary>
        private static double TruncateToGrid(double a, double b) { return Math.Truncate(b * a) / a; }
        private static double NextGridCell(double a, double b) { return (Math.Truncate(b * a) + 1.0) / a; }

        /// <summary>
        /// Probes a regular grid over the snapped box, ten times denser on each pass, and returns
        /// the first probe that PointInside accepts. Pass 0 (step 1) tests one point, the upper
        /// corner at x = y = 1. Pass 1 (step 10) tests 100 points at tenths of the box, and pass 4
        /// (step 10000) tests up to 10^8. Probes run from fraction 1/step to 1, so the lower edges
        /// are never sampled.
        /// </summary>
        public override Geometry PointOnSurface()
        {
            // Basically start with a low detail evaluation of striking into the shape with
            // points and as we miss.

            // We started with the point at the middle of the bbox, but it might
            // not be in the shape or on the boundary, if the shape is a sausage

            double step;
            int x;
            int y;
            int pass;
            SPoint2D p;
            // An empty box returns Geometry.Null here, before the fallback at the end can read
            // _ExteriorRing[0] from an empty ring.
            var b = (Bounds()).Project();
            if (b.Empty)
                return Geometry.Null;
            // Derive a sensible bounding box and a sensible detail level
            var b2 = new BoundingBox2D(new SPoint2D(TruncateToGrid(1, b.Lower.X), TruncateToGrid(1, b.Lower.Y)), new SPoint2D(NextGridCell(1, b.Upper.X), NextGridCell(1, b.Upper.Y)));
            // Each pass tests step by step probes, so the number of PointInside calls grows a
            // hundredfold per pass.
            step = 1.0;

            for (pass = 0; pass < 5; pass++)
            {
                for (x = 1; x <= step; x++)
                    for (y = 1; y <= step; y++)
                    {
                        p = b2.Lower + new SPoint2D((x / step) * b2.Width, (y / step) * b2.Height);

                        if (PointInside(p))
                            return MakeSame(new Point(p));
                    }
                step *= 10;
            }
            // if we got here, I can't find any point on the polygon, so return any point
            // generated from any random ring.
            return MakeSame(new Point(_ExteriorRing[0]));
        }


        /// <summary>
        /// GeometryOps.FilterDistance builds a filtered vertex list for each ring, and that list
        /// replaces the ring's own. The surface cache is cleared because the vertices it was built
        /// from are gone.
        /// </summary>
        public override void FilterDistanceInPlace(double tolerance)
        {
            _ExteriorRing.LineVertices = new Point2DList(GeometryOps.FilterDistance(_ExteriorRing.LineVertices, tolerance));
            foreach (var ls in _InteriorRings)
                ls.LineVertices = new Point2DList(GeometryOps.FilterDistance(ls.LineVertices, tolerance));
            _Surface3D = null;
        }



        public override GeometryTypeCode GeometryCode
        {
            get { return GeometryTypeCode.POLYGON; }
        }

        // Easier to talk about the perimeter
        public override Geometry ExteriorRing()
        {
            // Returns the stored ring itself, so edits made to the returned object change this
            // polygon without clearing _Surface3D.
            return _ExteriorRing;
        }

        /// <summary>
        /// The setter stores the ring as given, with no reorientation, unlike SetExteriorRing, and
        /// clears the surface cache.
        /// </summary>
        public LineString OuterRing
        {
            get
            {
                return _ExteriorRing;
            }
            set
            {
                _ExteriorRing = value;
                _Surface3D = null;
            }
        }

        /// <summary>
        /// The passed ring is reversed in place when its signed area is negative, so the caller's
        /// LineString object is itself reoriented before it becomes the exterior.
        /// </summary>
        public void SetExteriorRing(LineString ls)
        {
            if (ls.SignedArea() < 0)
                ls.Reverse();
            _ExteriorRing = ls;
            _Surface3D = null;

        }
        public override int NumInteriorRings()
        {
            return _InteriorRings.Count;
        }

        /// <summary>
        /// The index is 1-based: InteriorRingN(1) is the first hole. Zero or a value above
        /// NumInteriorRings() makes the List indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public override Geometry InteriorRingN(int index)
        {
            return _InteriorRings[index - 1];
        }
        /// <summary>
        /// Wraps the stream in an OGCBinaryReader, reads the geometry body through ReadOGC, then
        /// reads the attributes that Write appends after the body.
        /// </summary>
        public override void Read(System.IO.BinaryReader rr)
        {
            OGCBinaryReader r = new OGCBinaryReader(rr, false);

            ReadOGC(r);
            r.ReadAttributes(this);
        }

        /// <summary>
        /// Expected layout: the geometry type code; an Int32 ring count that includes the exterior;
        /// the exterior's Int32 point count and points; then, for each hole, an Int32 point count
        /// and points. Example: ring count 3 means the exterior plus two holes. A ring count of 0
        /// or 1 reads only the exterior. Negative counts throw SpatialVUException.
        /// </summary>
        public override void ReadOGC(OGCBinaryReader r)
        {
            _Surface3D = null;
            MakeDirty();
            r.ExpectGeometryTypeCode(GeometryCode);

            int nRings = r.ReadInt32();
            if (nRings < 0)
                throw new SpatialVUException("Invalid ring count in Polygon binary representation");
            // Both rings are emptied before reading, and the existing exterior object is refilled,
            // so a read that fails part way leaves a partly filled polygon.
            _InteriorRings.Clear();
            _ExteriorRing.Clear();

            int nPoints = r.ReadInt32();
            if (nPoints < 0)
                throw new SpatialVUException("Invalid point count in Polygon binary representation");
            for (int i = 0; i < nPoints; i++)
            {
                SPoint2D p = new SPoint2D();
                p.Read(r);
                _ExteriorRing.Add(p);
            }

            // The loop runs nRings - 1 times because the ring count includes the exterior already
            // read above.
            for (int ininger = 0; ininger < nRings - 1; ininger++)
            {
                LineString ls = new LineString();
                int nInnerPoints = r.ReadInt32();
                if (nInnerPoints < 0)
                    throw new SpatialVUException("Invalid point count in Polygon binary representation");
                for (int i = 0; i < nInnerPoints; i++)
                {
                    SPoint2D p = new SPoint2D();
                    p.Read(r);
                    ls.Add(p);
                }
                _InteriorRings.Add(ls);
            }

            MakeDirty();

        }

        /// <summary>
        /// Mirrors Read: the body through WriteOGC, then the attributes.
        /// </summary>
        public override void Write(System.IO.BinaryWriter ww)
        {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);

            WriteOGC(w);
            w.WriteAttributes(this);

        }

        /// <summary>
        /// Writes Count + 1 as the ring count, which is why ReadOGC loops nRings - 1 times for
        /// holes. Points go out in stored order with no reorientation, so a round trip keeps vertex
        /// order exactly.
        /// </summary>
        public override void WriteOGC(OGCBinaryWriter w)
        {

            w.WriteGeometryTypeCode(GeometryCode);

            w.Write(_InteriorRings.Count + 1);
            w.Write(_ExteriorRing.NumPoints());

            for (int i = 0; i < _ExteriorRing.NumPoints(); i++)
            {
                _ExteriorRing[i].Write(w);
            }

            for (int ininger = 0; ininger < _InteriorRings.Count; ininger++)
            {
                w.Write(_InteriorRings[ininger].NumPoints());
                for (int i = 0; i < _InteriorRings[ininger].NumPoints(); i++)
                {
                    _InteriorRings[ininger][i].Write(w);
                }
            }

        }

        public override bool IsNull
        {
            get { return _ExteriorRing.VertexCount == 0; }
        }

        /// <summary>
        /// Requires the geometry type keyword followed by two opening parentheses, then reads the
        /// exterior ring and zero or more comma-led holes. The closing parenthesis of every ring
        /// and of the whole polygon must be present, or SpatialVUException is thrown.
        /// </summary>
        public override void FromString(StringParser sp)
        {
            // Format is "Polygon((<point>,<point>,....),(<point>,<point>,....)) - e.g. "Polygon((0 0,10 0,10 10,0 10,0 0),(1 1,1 2,2 2,2 1,1 1)))"
            if (!sp.PassGeoCode(GeometryType))
                throw new SpatialVUException("Expected '" + GeometryType + "' in Polygon representation");


            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in Polygon representation");
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' after '(' in Polygon representation");

            _ExteriorRing.Clear();
            // Reads points separated by commas until one is missing. A parse failure on the first
            // point is accepted as an empty ring "()", but a failure after a comma throws, so a
            // trailing comma as in "0 0," is rejected.
            while (true)
            {
                SPoint2D p = new SPoint2D();
                if (p.FromString(sp) == false)
                {
                    if (_ExteriorRing.VertexCount == 0)
                        break;
                    throw new SpatialVUException("Expected point in exterior ring in Polygon representation");
                }
                _ExteriorRing.Add(p);

                if (sp.Pass(",") == false)
                    break;
            }

            // The exterior is reversed whenever its signed area is negative, so the stored vertex
            // order can be the opposite of the text.
            if (_ExteriorRing.SignedArea() < 0)
                _ExteriorRing.Reverse();

            if (!sp.Pass(")"))
                throw new SpatialVUException("Expected ')' after exterior ring in Polygon representation");

            _InteriorRings.Clear();
            // Each further comma starts a hole, read with the same point loop as the exterior.
            while (sp.Pass(","))
            {
                if (!sp.Pass("("))
                    throw new SpatialVUException("Expected '(' after ',' in Polygon representation");
                LineString ls = new LineString();
                while (true)
                {
                    SPoint2D p = new SPoint2D();
                    if (p.FromString(sp) == false)
                    {
                        if (ls.VertexCount == 0)
                            break;
                        throw new SpatialVUException("Expected point in interior ring in Polygon representation");
                    }
                    ls.Add(p);

                    if (sp.Pass(",") == false)
                        break;
                }
                // Holes are forced to non-positive signed area, the opposite orientation to the
                // exterior, which IsValid later checks for.
                if (ls.SignedArea() > 0)
                    ls.Reverse();
                _InteriorRings.Add(ls);
                if (!sp.Pass(")"))
                    throw new SpatialVUException("Expected ')' after exterior ring in Polygon representation");
            }

            if (!sp.Pass(")"))
                throw new SpatialVUException("Expected ')' at end of Polygon representation");
            // The cache is cleared only when parsing succeeds; a thrown error leaves the rings
            // partly replaced and the old surface still cached.
            _Surface3D = null;
        }

        /// <summary>
        /// Writes the type keyword and every ring in stored order with no reorientation, each point
        /// through SPoint2D.ToStringBuilder with a space between coordinates. An empty exterior
        /// writes the keyword followed by "(())", which FromString reads back because it accepts an
        /// empty ring.
        /// </summary>
        public override void ToStringBuilder(StringBuilder sb)
        {

            sb.Append(GeometryType + "((");
            for (int vertex = 0; vertex < _ExteriorRing.VertexCount; vertex++)
            {
                if (vertex > 0)
                    sb.Append(',');
                _ExteriorRing[vertex].ToStringBuilder(sb, " ");
            }
            sb.Append(')');
            for (int ring = 0; ring < _InteriorRings.Count; ring++)
            {
                sb.Append(",(");
                for (int vertex = 0; vertex < _InteriorRings[ring].VertexCount; vertex++)
                {
                    if (vertex > 0)
                        sb.Append(',');
                    _InteriorRings[ring][vertex].ToStringBuilder(sb, " ");
                }
                sb.Append(')');
            }
            sb.Append(')');
        }
        /// <summary>
        /// Counts exterior vertices only; VertexCount counts every ring.
        /// </summary>
        public override int NumPoints()
        {
            return _ExteriorRing.VertexCount;
        }

        public override Geometry PointN(int n)
        {
            // n goes straight to the ring indexer with no 1-based offset, unlike InteriorRingN,
            // and the vertex is copied into a new Point.
            return new Point(_ExteriorRing[n]);
        }
        public override Geometry StartPoint()
        {
            return _ExteriorRing.StartPoint();
        }
        public override Geometry EndPoint()
        {
            return _ExteriorRing.EndPoint();
        }

        /// <summary>
        /// Appends after the existing last vertex; no closing vertex is kept. Adding C to [A,B,A]
        /// gives [A,B,A,C].
        /// </summary>
        public void AddPoint(Point pt)
        {
            _ExteriorRing.Add(new SPoint2D(pt.X, pt.Y));
            _Surface3D = null;
        }

        /// <summary>
        /// Hides the base Parse so callers get a Polygon directly; parse errors propagate from
        /// FromString.
        /// </summary>
        public static new Polygon Parse(string s)
        {
            StringParser sp = new StringParser(s);

            Polygon ret = new Polygon();

            ret.FromString(sp);

            return ret;
        }

        #region Geometry Implementation

        /// <summary>
        /// Clones every ring and builds the copy through the params constructor, so the new polygon
        /// owns separate ring objects and edits to it do not reach this one.
        /// </summary>
        public override Geometry Clone()
        {
            List<LineString> nr = new List<LineString>();
            nr.Add(_ExteriorRing.Clone() as LineString);
            foreach (var ring in _InteriorRings)
            {
                nr.Add(ring.Clone() as LineString);
            }
            return MakeSame(new Polygon(nr.ToArray()));
        }




        public static Polygon Null
        {
            get
            {
                // A new empty polygon on every call, so callers can fill the returned object
                // freely.
                return new Polygon();
            }
        }

        /// <summary>
        /// The box is built from exterior vertices only, each lifted to 3D through Project3D; holes
        /// are not visited. Returns false when the exterior is empty and the box stays empty.
        /// </summary>
        public override bool ComputeBounds()
        {
            _Bounds.Empty = true;
            for (int ivert = 0; ivert < _ExteriorRing.VertexCount; ivert++)
            {
                _Bounds.UnionWithSPoint3D(_ExteriorRing[ivert].Project3D());
            }

            return !_Bounds.Empty;
        }


        /// <summary>
        /// Clones every ring into a MultiLineString, copies this polygon's SRID onto it, and
        /// returns what Simplify produces from it.
        /// </summary>
        public override Geometry Boundary()
        {
            // A multilinestring perimeter
            var ret = new MultiLineString();
            ret.Add(_ExteriorRing.Clone());
            foreach (var ring in _InteriorRings)
            {
                ret.Add(ring.Clone());
            }
            ret.SRID = _SRID;
            return ret.Simplify();
        }

        /// <summary>
        /// Only visible, selectable polygons take part. The screen point is back-projected onto the
        /// drawing plane through tx; if that fails nothing is hooked. A hit records this polygon
        /// with the projected point and its Z as the hook depth.
        /// </summary>
        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
        {
            if (Visible && Selectable)
            {
                SPoint3D pp = new SPoint3D(px, py, 0);
                if (tx.BackTransformToPlane(ref pp) == false)
                    return false;
                if (PointInside(pp.Project()))
                {
                    list.Add(new HookDescriptor(this, pp.Z, pp));
                    return true;
                }
            }
            return false;
        }



        public override bool Highlighted
        {
            get
            {
                return base.Highlighted;
            }
            set
            {
                base.Highlighted = value;
                // Highlighting is pushed to every ring and to the cached surface when one has been
                // built.
                _ExteriorRing.Highlighted = value;
                foreach (var or in _InteriorRings)
                    or.Highlighted = value;
                if (_Surface3D != null)
                    _Surface3D.Highlighted = value;
            }
        }

        /// <summary>
        /// The affine transform moves every ring and the cached surface too, so ToSurface stays
        /// valid without triangulating again.
        /// </summary>
        public override void TransformInPlace(AffineTransform tx)
        {
            _ExteriorRing.TransformInPlace(tx);
            foreach (var ls in _InteriorRings)
            {
                ls.TransformInPlace(tx);
            }
            if (_Surface3D != null)
                _Surface3D.TransformInPlace(tx);
            MakeDirty();
        }

        public override Geometry Transform(AffineTransform tx)
        {
            // Transforms a clone, leaving this polygon unchanged.
            var ret = Clone();
            ret.TransformInPlace(tx);
            return ret.BaseObject();
        }

        #endregion

        /// <summary>
        /// Holes come first and the exterior is appended last. The ring objects are shared with
        /// this polygon, not copied.
        /// </summary>
        public Geometry ToMultiLineString()
        {
            MultiLineString resultMultiLineString = new MultiLineString(_InteriorRings.ToArray());
            resultMultiLineString.Add(_ExteriorRing);
            return MakeSame(resultMultiLineString);
        }

        /// <summary>
        /// A point counts as inside when the exterior accepts it and no hole does. Example: in a 10
        /// by 10 square with a hole spanning 1 to 2 on both axes, (5,5) returns true and (1.5,1.5)
        /// returns false.
        /// </summary>
        public bool PointInside(SPoint2D pt)
        {

            // First check point is in bounds

            if (!_ExteriorRing.PointInside(pt))
            {
                return false;
            }
            // Then check each internal ring

            foreach (LineString ls in _InteriorRings)
            {
                if (ls.PointInside(pt))
                    return false;
            }
            return true;
        }



        #region Internal Implementation

        internal void AddEdges(EdgeIndexer2D gg, int index)
        {
            // Adds the ring edges in forward vertex order, every edge tagged with the given
            // operand index.
            AddEdgesDirected(gg, index, false);
        }

        /// <summary>
        /// Every ring edge goes into the indexer with the same operand index, exterior first, then
        /// each hole. The modulo wraps the last vertex back to the first, so a closed ring
        /// [A,B,C,A] with np = 4 gives AB, BC, CA and a zero-length AA. With rev set, every edge is
        /// added with its endpoints swapped.
        /// </summary>
        internal void AddEdgesDirected(EdgeIndexer2D gg, int index, bool rev)
        {

            int np = _ExteriorRing.NumPoints();
            if (rev)
            {
                for (int i = 0; i < np; i++)
                {
                    gg.Add(_ExteriorRing[(i + 1) % np], _ExteriorRing[i % np], index);
                }
                foreach (LineString l in _InteriorRings)
                {
                    np = l.NumPoints();
                    for (int i = 0; i < np; i++)
                    {
                        gg.Add(l[(i + 1) % np], l[(i) % np], index);
                    }
                }
            }
            else
            {
                for (int i = 0; i < np; i++)
                {
                    gg.Add(_ExteriorRing[(i) % np], _ExteriorRing[(i + 1) % np], index);
                }
                foreach (LineString l in _InteriorRings)
                {
                    np = l.NumPoints();
                    for (int i = 0; i < np; i++)
                    {
                        gg.Add(l[(i) % np], l[(i + 1) % np], index);
                    }
                }
            }
        }


        /// <summary>
        /// Runs the Clipper operation chosen by FindBooleanOpMap. All rings of this polygon go in
        /// as one path set and all rings of rhs as the other, and even-odd filling turns the holes
        /// into gaps. A failed Execute gives an empty MultiPolygon, and a single resulting polygon
        /// is returned unwrapped.
        /// </summary>
        public Geometry BooleanOperation(Polygon rhs, bool leftInside, bool rightInside)
        {
            BoundingBox BEnv = Bounds();
            // Only the intersection can be skipped when the boxes do not meet; difference and
            // union still need the full computation.
            if (!BEnv.Intersects(rhs.Bounds()) && leftInside && rightInside)
                return MakeSame(new MultiPolygon());


            BEnv = Bounds();
            // The mapping box must cover both operands because MapLong output has to share one
            // integer grid. Mapping each polygon with its own box would shift one relative to the
            // other.
            BEnv = BEnv.Union(rhs.Bounds());

            List<List<ClipperLib.IntPoint>> sps = new List<List<ClipperLib.IntPoint>>();

            var b2 = BEnv.Project();

            sps.Add(b2.MapLong(_ExteriorRing));
            foreach (LineString ro in _InteriorRings)
                sps.Add(b2.MapLong(ro));

            ClipperLib.Clipper c = new ClipperLib.Clipper();

            BooleanOpMap q = FindBooleanOpMap(leftInside, rightInside);

            c.AddPaths(sps, q.LeftPolyType, true);

            sps = new List<List<ClipperLib.IntPoint>>
                {
                    b2.MapLong(rhs._ExteriorRing)
                };

            foreach (LineString ro in rhs._InteriorRings)
                sps.Add(b2.MapLong(ro));

            c.AddPaths(sps, q.RightPolyType, true);

	 
            ClipperLib.PolyTree lt = new ClipperLib.PolyTree();

            if (!c.Execute(q.ClipOperation, lt, ClipperLib.PolyFillType.pftEvenOdd))
                return MakeSame(new MultiPolygon());

            MultiPolygon mp = new MultiPolygon();

            // MultiPolygon.GetPolygons rebuilds polygons from the top-level nodes of the result
            // tree, mapping coordinates back through the same box b2.
            MultiPolygon.GetPolygons(b2, mp, lt.Childs);

            if (mp.Count == 1)
                return MakeSame(mp[0]);
            return MakeSame(mp);
        }
        public Geometry BooleanOperation(MultiPolygon rhs, bool leftInside, bool rightInside)
        {
            // Wraps this polygon in a one-member MultiPolygon and uses the MultiPolygon
            // implementation.
            return ((MakeSame(new MultiPolygon(this)) as MultiPolygon)).BooleanOperation(rhs, leftInside, rightInside);
        }

        /// <summary>
        /// Clips an open line against this polygon: the polygon's rings are the closed clip set and
        /// the line the open subject. Intersection keeps the pieces inside the area and difference
        /// the pieces outside. A single piece is returned as a LineString, several as a
        /// MultiLineString.
        /// </summary>
        public Geometry BooleanOperation(LineString rhs, bool rightInside)
        {
            BoundingBox BEnv = Bounds();
            if (!(BEnv.Intersects(rhs.Bounds())) && (rightInside))
                return MakeSame(new MultiLineString());

            BEnv = Bounds();
            if (!(BEnv.Intersects(rhs.Bounds())) && (rightInside))
                return MakeSame(new LineString());

            BEnv = Bounds();
            BEnv = BEnv.Union(rhs.Bounds());

            List<List<ClipperLib.IntPoint>> sps = new List<List<ClipperLib.IntPoint>>();


            var b2 = BEnv.Project();

            sps.Add(b2.MapLong(_ExteriorRing));
            foreach (LineString ro in _InteriorRings)
                sps.Add(b2.MapLong(ro));

            ClipperLib.Clipper c = new ClipperLib.Clipper();

            c.AddPaths(sps, ClipperLib.PolyType.ptClip, true);
	 
            sps = new List<List<ClipperLib.IntPoint>>();

    		sps.Add(b2.MapLong(rhs));

            c.AddPaths(sps, ClipperLib.PolyType.ptSubject, false);
	 
            ClipperLib.PolyTree lt = new ClipperLib.PolyTree();

            if (!c.Execute(rightInside ? ClipperLib.ClipType.ctIntersection : ClipperLib.ClipType.ctDifference, lt, ClipperLib.PolyFillType.pftEvenOdd))
                return MakeSame(new MultiLineString());

	        MultiLineString ml = new MultiLineString();

            // Clipper returns open-path results as top-level nodes of the PolyTree, so each child
            // contour is one clipped piece of the line.
            foreach (var lo in lt.Childs)
            {
                LineString ls = b2.UnMapLong(lo.Contour);

                ml.Add(ls);
            }

            if (ml.Count == 1)
                return MakeSame(ml[0]);
             
            return MakeSame(ml);
        }

        /// <summary>
        /// Same clipping as the LineString overload, but every part of the MultiLineString enters
        /// Clipper together as the open subject.
        /// </summary>
        public Geometry BooleanOperation(MultiLineString rhs, bool rightInside)
        {
            // Boundary doesn't have to be closed
            BoundingBox BEnv = Bounds();
            if (!(BEnv.Intersects(rhs.Bounds())) && (rightInside))
                return MakeSame(new MultiLineString());

            BEnv = Bounds();
            BEnv = BEnv.Union(rhs.Bounds());

            List<List<ClipperLib.IntPoint>> sps = new List<List<ClipperLib.IntPoint>>();

            var b2 = BEnv.Project();

            sps.Add(b2.MapLong(_ExteriorRing));
            foreach (LineString ro in _InteriorRings)
                sps.Add(b2.MapLong(ro));

            ClipperLib.Clipper c = new ClipperLib.Clipper();

            c.AddPaths(sps, ClipperLib.PolyType.ptClip, true);
	 
            sps = new List<List<ClipperLib.IntPoint>>();

            // Each part is mapped through the shared box so the pieces line up with the polygon's
            // rings.
            foreach (LineString lo in rhs._Objects)
                sps.Add(b2.MapLong(lo));

            c.AddPaths(sps, ClipperLib.PolyType.ptSubject, false);
	 
            ClipperLib.PolyTree lt = new ClipperLib.PolyTree();

            if (!c.Execute(rightInside ? ClipperLib.ClipType.ctIntersection : ClipperLib.ClipType.ctDifference, lt, ClipperLib.PolyFillType.pftEvenOdd))
                return MakeSame(new MultiLineString());

	        MultiLineString ml = new MultiLineString();

            foreach (var lo in lt.Childs)
            {
                LineString ls = b2.UnMapLong(lo.Contour);

                ml.Add(ls);
            }

            if (ml.Count == 1)
                return MakeSame(ml[0]);
             
            return MakeSame(ml);
        }
        #endregion

        #region Volume



        /// <summary>
        /// Builds the triangulated surface on first call and caches it. A SpatialVUException during
        /// triangulation caches an empty TinZ instead, so later calls return that empty surface
        /// without retrying until something clears _Surface3D.
        /// </summary>
        public TinZ ToSurface()
        {
            try
            {
                if (_Surface3D == null)
                    _Surface3D = TriangulateToSurface();
            }
            catch (SpatialVUException)
            {
                _Surface3D = new TinZ();
            }
            return _Surface3D;
        }

        /// <summary>
        /// Constrained triangulation of the filtered rings, flat at Z = 0: the exterior as a LeftIn
        /// constraint and each hole as RightIn, so triangles inside holes are excluded. Fewer than
        /// three exterior vertices after filtering yields an empty surface.
        /// </summary>
        private TinZ TriangulateToSurface()
        {
            TinZ s = new TinZ();
            // The vertex bounds are taken from the current _Bounds field as it stands; they are
            // not recomputed here.
            s.Vertices.Bounds = _Bounds;


            var triangulator = new Triangulation<TinZ.Vertex>();
            Triangulation<TinZ.Vertex>.TPoint v;
            List<Triangulation<TinZ.Vertex>.TPoint> cs;
            var coords = new List<Triangulation<TinZ.Vertex>.TPoint>();
            foreach (var v2 in ((_ExteriorRing.FilterDistance(TriangulationRes) as LineString)).LineVertices)
            {
                coords.Add(new Triangulation<TinZ.Vertex>.TPoint(v2.X, v2.Y));
            }
            if (coords.Count < 3)
                return s;
            triangulator.AddConstraintString(coords, Triangulation<TinZ.Vertex>.ConstraintType.LeftIn, true);
            foreach (var ring in _InteriorRings)
            {
                cs = new List<Triangulation<TinZ.Vertex>.TPoint>();
                var foo = ((ring.FilterDistance(TriangulationRes) as LineString));
                foreach (var v2 in foo.Vertices2D)
                {
                    cs.Add(new Triangulation<TinZ.Vertex>.TPoint(v2.X, v2.Y));
                }
                triangulator.AddConstraintString(cs, Triangulation<TinZ.Vertex>.ConstraintType.RightIn, true);
            }

            // An exception from Triangulate is swallowed, and whatever triangles the triangulator
            // marks as included are still written out.
            try
            {
                triangulator.Triangulate(Triangulation<TinZ.Vertex>.TriangulationType.Polygon);
            }
            catch (Exception)
            {
            }
            // Write the output
            foreach (var tri in triangulator.GetIncludedTriangles())
            {
                for (int j = 0; j < 3; j++)
                {
                    v = tri.Points[j];
                    // Tag caches the TinZ vertex made for a triangulation point, so a point shared
                    // by several triangles becomes one surface vertex.
                    if (v.Tag == null)
                    {
                        v.Tag = s.AddVertexNoCheck(new SPoint3D(v.X, v.Y, 0));
                    }
                }
                s.AddFacet(tri.Points[0].Tag, tri.Points[1].Tag, tri.Points[2].Tag);
            }
            return MakeSame(s) as TinZ;
        }

        private TinZ TriangulateWithHoles()
        {
            TinZ s = new TinZ();
            s.Vertices.Bounds = _Bounds;
            var v = new List<double>();
            foreach (SPoint2D vt in Vertices2D)
            {
                v.Add(vt.X);
                v.Add(vt.Y);
                s.AddVertexNoCheck(vt.Project3D());

            }
            if (v.Count > 2)
            {
                if (v[0] != v[v.Count - 2] || v[1] != v[v.Count - 1])
                {
                    v.Add(v[0]);
                    v.Add(v[1]);
                }
            }


            //2016 changed to 0.2 because it was breaking on figure-8 bit rings

            var bbex = _Bounds.ExpandByFactor(0.2);
            double[] bbs = new[] { bbex.Lower.X, bbex.Lower.Y, bbex.Upper.X, bbex.Upper.Y };
            if (bbs.Length < 6)
                return s;
            var tess = Triangulate2DPoly(bbs, v.Count / 2, v.ToArray());

            try
            {
                foreach (LineString ring in _InteriorRings)
                {
                    v.Clear();
                    var lvs = ((ring.FilterDistance(TriangulationRes) as LineString)).LineVertices;
                    foreach (SPoint2D vt in lvs.Take(lvs.Count - 1))
                    {
                        v.Add(vt.X);
                        v.Add(vt.Y);
                        s.AddVertexNoCheck(vt.Project3D());
                    }
                    if (v.Count > 2)
                    {
                        if (v[0] != v[v.Count - 2] || v[1] != v[v.Count - 1])
                        {
                            v.Add(v[0]);
                            v.Add(v[1]);
                        }
                    }

                    Triangulate2DPolyAddRing(tess, v.Count / 2, v.ToArray());
                }

                int ntriangle = Triangulate2DPolyFacetCount(tess);
                var facets = new int[ntriangle * 3];
                Triangulate2DPolyFacets(tess, ntriangle * 3, facets);
                for (int i = 0; i < ntriangle; i++)
                {
                    s.TryAddFacet(s.Vertices[facets[3 * i + 0]], s.Vertices[facets[3 * i + 1]], s.Vertices[facets[3 * i + 2]]);
                }
            }
            finally
            {
                Triangulate2DPolyRelease(tess);
            }

            return MakeSame(s) as TinZ;
        }


        #endregion

        public override Geometry Intersection(Geometry rhs)
        {
            // The operand is moved into this polygon's SRID first. When the boxes do not meet, the
            // result is an empty Polygon whatever the type of rhs.
            rhs = rhs.TransformCoordinates(SRID);
            if (!(Bounds().Intersects(rhs.Bounds())))
                return MakeSame(new Polygon());

            // Dispatch compares exact runtime types, so a subclass of any listed type matches none
            // of the branches and falls through to the empty Polygon at the end.
            if (rhs.GetType() == typeof(Polygon))
                return BooleanOperation(rhs as Polygon, true, true);
            else if (rhs.GetType() == typeof(MultiPolygon))
                return BooleanOperation(rhs as MultiPolygon, true, true);
            else if (rhs.GetType() == typeof(LineString))
                return BooleanOperation(rhs as LineString, true);
            else if (rhs.GetType() == typeof(MultiLineString))
                return BooleanOperation(rhs as MultiLineString, true);
            else if (rhs.GetType() == typeof(MultiPoint))
            {
                int i;
                MultiPoint mp = new MultiPoint();
                MultiPoint r = rhs as MultiPoint;
                // PointN is 1-based, hence i + 1. Only points that PointInside accepts are copied
                // into the result.
                for (i = 0; i < r.NumPoints(); i++)
                {
                    if (PointInside((r.PointN(i + 1) as Point)._Point))
                    {
                        mp.AddPoint(new Point((r.PointN(i + 1) as Point)._Point));
                    }
                }
                return MakeSame(mp);
            }
            else if (rhs.GetType() == typeof(Point))
            {
                Point pp = rhs as Point;
                // A point inside gives a copy of that point; a point outside gives an empty
                // Polygon rather than an empty Point.
                if (PointInside(pp._Point))
                {
                    return MakeSame(new Point(pp._Point));
                }
                return MakeSame(new Polygon());
            }
            else if (rhs.GetType() == typeof(Ellipse))
            {
                // Ellipses are intersected through their polygon approximation and arcs through
                // their LineString form.
                return Intersection(rhs.ToMultiPolygon());
            }
            else if (rhs.GetType() == typeof(Arc))
            {
                return Intersection((rhs as Arc).ToLineString());
            }


            return MakeSame(new Polygon());
        }

        /// <summary>
        /// Polygonal operands go through the Clipper difference, with this polygon as subject. Any
        /// other operand type returns a clone of this polygon unchanged.
        /// </summary>
        public override Geometry Difference(Geometry rhs)
        {

            // Declare union to have the same srid as this, and ensure same for computation
            rhs = rhs.TransformCoordinates(SRID);

            if (rhs.GetType() == typeof(Polygon))
                return BooleanOperation(rhs as Polygon, true, false);
            else if (rhs.GetType() == typeof(MultiPolygon))
                return BooleanOperation(rhs as MultiPolygon, true, false);

            return Clone();
        }

        /// <summary>
        /// Polygonal operands merge through the Clipper union. For lines, the result is a
        /// collection of this polygon and the parts of the line outside it. For points, only points
        /// outside the area are added. Any other type is paired with this polygon in a
        /// GeometryCollection of clones.
        /// </summary>
        public override Geometry Union(Geometry rhs)
        {

            // Declare union to have the same srid as this, and ensure same for computation
            rhs = rhs.TransformCoordinates(SRID);


            if (rhs.GetType() == typeof(Polygon))
                return BooleanOperation(rhs as Polygon, false, false);

            if (rhs.GetType() == typeof(MultiPolygon))
                return BooleanOperation(rhs as MultiPolygon, false, false);

            if (rhs.GetType() == typeof(LineString))
                return MakeSame(new GeometryCollection(Clone(), BooleanOperation(rhs as LineString, false)));

            if (rhs.GetType() == typeof(MultiLineString))
                return MakeSame(new GeometryCollection(Clone(), BooleanOperation(rhs as MultiLineString, false)));

            if (rhs.GetType() == typeof(MultiPoint))
            {
                int i;
                MultiPoint mp = new MultiPoint();
                MultiPoint r = rhs as MultiPoint;
                for (i = 0; i < r.NumPoints(); i++)
                {
                    if (!PointInside((r.PointN(i + 1) as Point)._Point))
                    {
                        mp.AddPoint(new Point((r.PointN(i + 1) as Point)._Point));
                    }
                }
                return MakeSame(new GeometryCollection(Clone(), mp));
            }

            if (rhs.GetType() == typeof(Point))
            {
                Point pp = rhs as Point;
                if (!PointInside(pp._Point))
                {
                    return MakeSame(new GeometryCollection(Clone(), pp.Clone()));
                }
                // A point already inside the area adds nothing, so the clone alone is returned.
                return Clone() as Geometry;
            }

            if (rhs.GetType() == typeof(Arc))
            {
                return Union((rhs as Arc).ToLineString());
            }

            return MakeSame(new GeometryCollection(Clone(), rhs.Clone()));
        }

        /// <summary>
        /// For polygonal operands, an XOR runs over both ring sets with even-odd filling. For a
        /// MultiPolygon, the rings of all parts enter Clipper together as one clip set. Lines pair
        /// this polygon with the parts of the line outside it, and points reuse Union. Unsupported
        /// operand types throw SpatialVUException.
        /// </summary>
        public override Geometry SymmetricDifference(Geometry rhs)
        {
            // Declare union to have the same srid as this, and ensure same for computation
            rhs = rhs.TransformCoordinates(SRID);

            if (rhs.GetType() == typeof(Polygon) || rhs.GetType() == typeof(MultiPolygon))
            {
                BoundingBox BEnv = Bounds();
                BEnv = BEnv.Union(rhs.Bounds());

                List<List<ClipperLib.IntPoint>> sps = new List<List<ClipperLib.IntPoint>>();

                var b2 = BEnv.Project();

                sps.Add(b2.MapLong(_ExteriorRing));
                foreach (LineString ro in _InteriorRings)
                    sps.Add(b2.MapLong(ro));

                ClipperLib.Clipper c = new ClipperLib.Clipper();

                c.AddPaths(sps, ClipperLib.PolyType.ptSubject, true);

                sps = new List<List<ClipperLib.IntPoint>>();

                if (rhs.GetType() == typeof(MultiPolygon))
                    foreach (Polygon pr in (rhs as MultiPolygon)._Objects)
                    {
                        sps.Add(b2.MapLong(pr._ExteriorRing));
                        foreach (LineString ro in pr._InteriorRings)
                            sps.Add(b2.MapLong(ro));
                    }
                else
                {
                    sps.Add(b2.MapLong((rhs as Polygon)._ExteriorRing));
                    foreach (LineString ro in (rhs as Polygon)._InteriorRings)
                        sps.Add(b2.MapLong(ro));
                }

                c.AddPaths(sps, ClipperLib.PolyType.ptClip, true);

                ClipperLib.PolyTree lt = new ClipperLib.PolyTree();

                if (!c.Execute(ClipperLib.ClipType.ctXor, lt, ClipperLib.PolyFillType.pftEvenOdd))
                    return MakeSame(new MultiPolygon());

                MultiPolygon mp = new MultiPolygon();

                // Each top-level contour becomes a polygon and its direct child contours become
                // holes; nodes nested deeper than that are not read.
                foreach (var l in lt.Childs)
                {
                    Polygon pr = new Polygon(b2.UnMapLong(l.Contour));
                    mp.Add(pr);

                    foreach (var lo in l.Childs)
                    {
                        pr._InteriorRings.Add(b2.UnMapLong(lo.Contour));
                    }
                }

                if (mp.Count == 1)
                    return MakeSame(mp[0]);
                return MakeSame(mp);
            }

            if (rhs.GetType() == typeof(LineString))
            {
                var g0 = BooleanOperation(rhs as LineString, false);
                return MakeSame(new GeometryCollection(Clone(), g0));
            }

            if (rhs.GetType() == typeof(MultiLineString))
            {
                var g0 = BooleanOperation(rhs as MultiLineString, false);
                return MakeSame(new GeometryCollection(Clone(), g0));
            }
            if (rhs.GetType() == typeof(MultiPoint) || rhs.GetType() == typeof(Point))
            {
                Geometry gr = Union(rhs);
                return gr;
            }

            if (rhs.GetType() == typeof(Arc))
            {
                return SymmetricDifference((rhs as Arc).ToLineString());
            }


            throw new SpatialVUException("Incompatible types in symdifference between " + GetType().Name + " and " + rhs.GetType().Name);
        }



        /// <summary>
        /// Each ring is first thinned with FilterDistance at a tenth of the distance (d = 5 filters
        /// at 0.5), then offset by ClipperOffset with mitre joins, mitre limit 2 and arc tolerance
        /// 0.25 in grid units. The offset d is mapped through the same box as the coordinates. The
        /// rings are mapped through this polygon's own box, as it is the only operand.
        /// </summary>
        public override Geometry Buffer(double d)
        {
            var BEnv = Bounds().Project();

            List<List<ClipperLib.IntPoint>> spr = new List<List<ClipperLib.IntPoint>>();

            spr.Add(BEnv.MapLong(_ExteriorRing.FilterDistance(d / 10) as LineString));

            foreach (LineString ls in _InteriorRings)
            {
                spr.Add(BEnv.MapLong(ls.FilterDistance(d / 10) as LineString));
            }
            ClipperLib.ClipperOffset co = new ClipperLib.ClipperOffset(2, 0.25);

            co.AddPaths(spr, ClipperLib.JoinType.jtMiter, ClipperLib.EndType.etClosedPolygon);

            ClipperLib.PolyTree lt = new ClipperLib.PolyTree();

            co.Execute(ref lt, BEnv.MapLong(d));

            MultiPolygon mp = new MultiPolygon();

            Polygon pp = null;
            // Top-level result contours become polygons and their children become holes; a single
            // polygon is returned unwrapped.
            foreach (var l in lt.Childs)
            {
                pp = new Polygon(BEnv.UnMapLong(l.Contour));
                mp.Add(pp);

                foreach (var lo in l.Childs)
                {
                    pp.InteriorRings.Add(BEnv.UnMapLong(lo.Contour));
                }
            }
            if (mp.Count == 1)
                return MakeSame(mp[0]);
            return MakeSame(mp);
        }
        public override Geometry ConvexHull()
        {
            // The hull is computed from exterior vertices only.
            Geometry g2 = GeometryOps.ConvexHullAsPolyFromEnumerator(_ExteriorRing.Vertices2D, 0, 6);


            return MakeSame(g2);
        }

        #region Relationship Operators

        public override int Equals(Geometry rhs)
        {

            // The base comparison runs first and can reject outright. The cast below assumes rhs
            // passed it as a Polygon.
            if (base.Equals(rhs) == 0)
                return 0;

            rhs = rhs.TransformCoordinates(SRID);

            Polygon rhsx = rhs as Polygon;
            // Different hole counts settle the answer before any canonical forms are built.
            if (rhsx._InteriorRings.Count != _InteriorRings.Count)
                return 0;

            // Both sides are put into canonical form, so holes listed in different orders still
            // compare ring by ring in the same sorted order.
            rhsx = rhsx.CanonicalForm() as Polygon;
            Polygon me = CanonicalForm();
            if (me._ExteriorRing.Equals(rhsx._ExteriorRing) == 0)
                return 0;
            for (int i = 0; i < _InteriorRings.Count; i++)
            {
                if (me._InteriorRings[i].Equals(rhsx._InteriorRings[i]) == 0)
                    return 0;
            }
            return 1;
        }
        #region Relationship Operators

        /// <summary>
        /// These predicates pass straight through to the base implementation.
        /// </summary>
        public override int Disjoint(Geometry rhs)
        {
            return base.Disjoint(rhs);
        }

        public override int Touches(Geometry rhs)
        {
            return base.Touches(rhs);
        }

        public override int Within(Geometry rhs)
        {
            return base.Within(rhs);
        }

        public override int Overlaps(Geometry rhs)
        {
            return base.Overlaps(rhs);
        }

        public override int Crosses(Geometry rhs)
        {
            return base.Crosses(rhs);
        }

        /// <summary>
        /// Moves rhs into this SRID, rejects empty exteriors and disjoint boxes, then picks a test
        /// by exact runtime type. Areas and lines load both edge sets into one EdgeIndexer2D: this
        /// polygon as index 0, rhs as index 1. Any unrecognized type returns 0.
        /// </summary>
        public override int Intersects(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            if (_ExteriorRing.VertexCount == 0)
                return 0;

            BoundingBox BEnv = Bounds();
            if (!BEnv.Intersects(rhs.Bounds()))
                return 0;

            if (rhs.GetType() == typeof(Polygon))
            {
                Polygon rhse = rhs as Polygon;
                if (rhse._ExteriorRing.VertexCount == 0)
                    return 0;
                BEnv = Bounds();
                BEnv = BEnv.Union(rhs.Bounds());
                var g2 = new EdgeIndexer2D(BEnv.Project(), VertexCount + rhs.VertexCount);
                AddEdges(g2, 0);
                rhse.AddEdges(g2, 1);
                // Any crossing edge pair decides the answer at once.
                if (g2.Intersects())
                    return 1;
                // With no crossings, the shapes are either nested or apart, so one vertex tested
                // each way decides it. Example: a small square wholly inside a large one has no
                // crossings, but its first vertex is inside the large one, so the result is 1.
                if (g2.Contains(1, _ExteriorRing[0]))
                    return 1;
                if (g2.Contains(0, rhse._ExteriorRing[0]))
                    return 1;
                return 0;
            }
            if (rhs.GetType() == typeof(MultiPolygon))
            {
                MultiPolygon rhse = rhs as MultiPolygon;
                if (rhse.NumGeometries() == 0)
                    return 0;
                BEnv = Bounds();
                BEnv = BEnv.Union(rhs.Bounds());
                EdgeIndexer2D g4 = new EdgeIndexer2D(BEnv.Project(), VertexCount + rhs.VertexCount);
                AddEdges(g4, 0);
                rhse.IndexEdges(g4, 1);
                if (g4.Intersects())
                    return 1;
                if (g4.Contains(1, _ExteriorRing[0]))
                    return 1;
                // Each part's first exterior vertex is tested against this polygon; parts with an
                // empty exterior are skipped.
                for (int i = 0; i < rhse.NumGeometries(); i++)
                    if (rhse[i]._ExteriorRing.VertexCount > 0 && g4.Contains(0, rhse[i]._ExteriorRing[0]))
                        return 1;
                return 0;
            }
            if (rhs.GetType() == typeof(LineString))
            {
                LineString rhse = rhs as LineString;
                if (rhse.VertexCount == 0)
                    return 0;
                BEnv = Bounds();
                BEnv = BEnv.Union(rhs.Bounds());
                EdgeIndexer2D g6 = new EdgeIndexer2D(BEnv.Project(), VertexCount + rhs.VertexCount);
                AddEdges(g6, 0);
                rhse.AddEdgesTo(g6, 1);
                if (g6.Intersects())
                    return 1;
                // With no crossings, the line lies wholly inside or wholly outside, so its first
                // vertex decides.
                if (g6.Contains(0, rhse[0]))
                    return 1;
                return 0;
            }
            if (rhs.GetType() == typeof(MultiLineString))
            {
                MultiLineString rhse = rhs as MultiLineString;
                if (rhse.NumGeometries() == 0)
                    return 0;
                BEnv = Bounds();
                BEnv = BEnv.Union(rhs.Bounds());
                EdgeIndexer2D g7 = new EdgeIndexer2D(BEnv.Project(), VertexCount + rhs.VertexCount);
                AddEdges(g7, 0);
                rhse.IndexEdges(g7, 1);
                if (g7.Intersects())
                    return 1;
                // With no crossings, the first vertex of each non-empty part decides whether that
                // part lies inside.
                for (int i = 0; i < rhse.NumGeometries(); i++)
                    if (rhse[i].VertexCount > 0 && g7.Contains(0, rhse[i][0]))
                        return 1;
                return 0;
            }
            if (rhs.GetType() == typeof(MultiPoint))
            {
                int i;
                MultiPoint r = rhs as MultiPoint;
                // Returns 1 as soon as any member point lies inside; PointN is 1-based.
                for (i = 0; i < r.NumPoints(); i++)
                {
                    if (PointInside((r.PointN(i + 1) as Point)._Point))
                    {
                        return 1;
                    }
                }
                return 0;
            }
            if (rhs.GetType() == typeof(Point))
            {
                Point pp = rhs as Point;
                if (PointInside(pp._Point))
                    return 1;
                return 0;
            }
            else if (rhs.GetType() == typeof(Ellipse))
            {
                // Ellipses are tested through their polygon approximation and arcs through their
                // LineString form.
                return Intersects(rhs.ToMultiPolygon());
            }
            else if (rhs.GetType() == typeof(Arc))
            {
                return Intersects((rhs as Arc).ToLineString());
            }
            return 0;
        }

        /// <summary>
        /// The box of rhs must lie within this polygon's box. A Point then only needs PointInside.
        /// Any other vertex-enumerable geometry must have every vertex accepted by the edge index
        /// built from this polygon. Types that cannot enumerate vertices return 0.
        /// </summary>
        public override int Contains(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);

            if (!(Bounds().Contains(rhs.Bounds())))
                return 0;
            if (rhs is Point)
                return PointInside(((Point)rhs)._Point) ? 1 : 0;

            var vp = rhs as IVertexEnumerable2D;
            if (vp != null)
            {
                // Only this polygon's edges are indexed, over its own box, which is enough because
                // the box of rhs was already checked to lie inside it.
                var g2 = new EdgeIndexer2D(Bounds().Project(), VertexCount + rhs.VertexCount);
                AddEdges(g2, 0);
                // Zero indicates the point is an invariant. No edge on this polygon connects to it
                foreach (var v in vp.Vertices2D)
                    if (g2.Contains(0, v) == false)
                        return 0;
                return 1;
            }
            return 0;
        }






        public override int Relate(Geometry rhs, string patternMatrix)
        {
            return base.Relate(rhs, patternMatrix);
        }

        /// <summary>
        /// Builds a nine-character DE-9IM string by exact operand type. Disjoint boxes go to
        /// HandleDisjointRelation and arcs are first converted to LineStrings. Multi-part operands
        /// union the matrices of their parts, and any unrecognized type yields an empty string.
        /// </summary>
        public override string Relation(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);

            GeometryRelation d2;
            GeometryRelation d;
            GeometryRelation ret;
            EdgeIndexer2D gg;
            LineString rhse;
            Polygon rhse2;
            BoundingBox BEnv = Bounds();

            if (!(BEnv.Intersects(rhs.Bounds())))
                return HandleDisjointRelation(rhs);
            else if (rhs.GetType() == typeof(Arc))
            {
                return Relation((rhs as Arc).ToLineString());
            }


            int i, j;

            if (rhs.GetType() == typeof(Point))
            {
                Point rhse1 = rhs as Point;
                ret = new GeometryRelation("");
                // surprisingly not covered by EdgeInteractionPolygon, because the points
                // on the ring are invariant.
                bool pointOnPolygon = false;
                // A point on any ring is classed as boundary. The exterior is checked first and
                // the holes only when it misses.
                if (GeometryOps.PointOnPolyline(rhse1._Point, _ExteriorRing.LineVertices))
                    pointOnPolygon = true;
                if (!pointOnPolygon)
                    foreach (var l in _InteriorRings)
                        if (GeometryOps.PointOnPolyline(rhse1._Point, l.LineVertices))
                        {
                            pointOnPolygon = true;
                            break;
                        }
                // The three branches differ only in which cell of the point's interior column is
                // '0': boundary when on a ring, interior when inside, exterior otherwise. The
                // remaining cells are identical in all three.
                if (pointOnPolygon)
                {
                    ret[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = 'F';
                    ret[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = '0';
                    ret[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = 'F';
                    ret[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = 'F';
                    ret[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = 'F';
                    ret[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = 'F';
                    ret[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = '2';
                    ret[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = '1';
                    ret[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Exterior] = '2';
                }
                else if (PointInside(rhse1._Point))
                {
                    ret[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = '0';
                    ret[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = 'F';
                    ret[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = 'F';
                    ret[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = 'F';
                    ret[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = 'F';
                    ret[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = 'F';
                    ret[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = '2';
                    ret[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = '1';
                    ret[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Exterior] = '2';
                }
                else
                {
                    ret[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = 'F';
                    ret[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = 'F';
                    ret[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = '0';
                    ret[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = 'F';
                    ret[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = 'F';
                    ret[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = 'F';
                    ret[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = '2';
                    ret[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = '1';
                    ret[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Exterior] = '2';
                }
                return ret.ToString();
            }
            else if (rhs.GetType() == typeof(LineString))
            {
                rhse = rhs as LineString;
                // An empty line yields a fixed matrix where only the exterior-to-exterior cell is
                // '2'.
                if (rhse.VertexCount == 0)
                    return "FFFFFFFF2";

                BEnv = Bounds();
                BEnv = BEnv.Union(rhse.Bounds());
                gg = new EdgeIndexer2D(BEnv.Project(), VertexCount + rhs.VertexCount);
                AddEdges(gg, 0);
                rhse.AddEdgesTo(gg, 1);
                int AA, BA, AB;

                // EdgeInteractionPolygon returns the dimensions of the line's interior meeting
                // this polygon's boundary, interior and exterior. These three values fill the
                // Interior column of the matrix.
                gg.EdgeInteractionPolygon(out AA, out BA, out AB);

                d = new GeometryRelation("");

                d[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = GeometryRelation.DimensionToChar(AA);
                d[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = GeometryRelation.DimensionToChar(BA);
                d[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = GeometryRelation.DimensionToChar(AB);
                // A closed line has no boundary points, so its whole boundary column is 'F'.
                if (rhse.IsClosed() == 1)
                {
                    d[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = 'F';
                    d[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = 'F';
                    d[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = 'F';
                }
                else
                {
                    SPoint2D p0 = (rhse.StartPoint() as Point)._Point;
                    SPoint2D p1 = (rhse.EndPoint() as Point)._Point;
                    // It is irritating that the point on linestring exclusion is under 1 dimensional 
                    // within boundary and so can't be relied upon to be picked up as a 0. I must
                    // manually exclude.

                    bool p0inf = gg.Contains(0, p0);
                    // HitBoundary is read straight after each Contains call, before the next one,
                    // so each flag belongs to its own endpoint's query.
                    bool hitp0 = gg.HitBoundary;
                    bool p1inf = gg.Contains(0, p1);
                    bool hitp1 = gg.HitBoundary;

                    // Each endpoint is classed as on the boundary, strictly inside, or outside.
                    // Example: a line running from a point inside the area to a point outside
                    // gives 'F' for boundary, '0' for interior through p0 and '0' for exterior
                    // through p1.
                    d[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = (hitp0 || hitp1 ? '0' : 'F');
                    d[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = ((!hitp0 && !p0inf) || (!hitp1 && !p1inf) ? '0' : 'F');
                    d[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = ((!hitp0 & p0inf) || (!hitp1 & p1inf) ? '0' : 'F');

                }
                d[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = GeometryRelation.DimensionToChar(1);

                d[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = GeometryRelation.DimensionToChar(Dimension);

                d[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Exterior] = '2';

                return d.ToString();
            }
            else if (rhs.GetType() == typeof(Polygon))
            {
                // Both polygons' edges go into one indexer. EdgeInteractionPolygon yields AA for
                // the boundary-to-boundary cell, plus i and j for rhs's boundary meeting this
                // interior and this exterior, where -1 means no contact.
                rhse2 = rhs as Polygon;
                if (rhse2.ExteriorRing().VertexCount == 0)
                    return "FFFFFFFF2";

                BEnv = Bounds();
                BEnv = BEnv.Union(rhs.Bounds());

                gg = new EdgeIndexer2D(BEnv.Project(), VertexCount + rhs.VertexCount);

                AddEdges(gg, 0);
                rhse2.AddEdges(gg, 1);

                int AA;

                gg.EdgeInteractionPolygon(out AA, out i, out j);

                d2 = new GeometryRelation("");

                d2[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = GeometryRelation.DimensionToChar(i);
                d2[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = GeometryRelation.DimensionToChar(AA);
                d2[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = GeometryRelation.DimensionToChar(j);



                // When the boundary of rhs touches neither this interior nor this exterior, the
                // matrix is filled as if the interiors coincide, using this polygon's dimension
                // for the interior cell.
                if (i == -1 && j == -1)
                {
                    d2[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = GeometryRelation.DimensionToChar(Dimension);
                    d2[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = 'F';
                    d2[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = 'F';
                    d2[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = 'F';
                    d2[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = 'F';
                    d2[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Exterior] = '2';
                }
                else
                {
                    bool iiP = false;
                    bool eiP = false;
                    // When rhs's boundary never enters this interior, this exterior's vertices are
                    // walked against rhs. Vertices on rhs's boundary are skipped, one strictly
                    // inside sets iiP and stops the walk, and one strictly outside stops it with
                    // iiP false.
                    if (i == -1)
                    {
                        foreach (SPoint2D v in (ExteriorRing() as LineString).LineVertices)
                            if (gg.Contains(1, v))
                                if (gg.HitBoundary) continue; else { iiP = true; break; }
                            else if (gg.HitBoundary==false)
                                break;
                    }
                    if (iiP)
                    {
                        d2[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = GeometryRelation.DimensionToChar(Dimension);
                        d2[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = '1';
                        d2[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = j != -1 ? '2' : 'F';
                        d2[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = 'F';
                        d2[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = 'F';
                        d2[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Exterior] = '2';
                    }
                    else
                    {
                        bool eeP = false;
                        // The same walk in the other direction: rhs's exterior vertices against
                        // this polygon, setting eeP when one lies strictly inside.
                        if (j == -1)
                        {
                            foreach (SPoint2D v in (rhse2.ExteriorRing() as LineString).LineVertices)
                                if (gg.Contains(0, v))
                                    if (gg.HitBoundary) continue; else { eeP = true; break; } else
                                    if (gg.HitBoundary==false)
                                    break;
                        }
                        if (eeP)
                        {
                            d2[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = GeometryRelation.DimensionToChar(rhse2.Dimension);
                            d2[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = 'F';
                            d2[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = 'F';
                            d2[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = GeometryRelation.DimensionToChar(Dimension);
                            d2[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = '1';
                            d2[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Exterior] = '2';
                        }
                        else
                        {
                            // With no nesting found, the interior cell is 'F' when rhs's boundary
                            // never reaches this interior, and otherwise the lower of the two
                            // dimensions.
                            d2[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = (i == -1 ? 'F' : GeometryRelation.DimensionToChar(Math.Min(Dimension, rhse2.Dimension)));
                            d2[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = GeometryRelation.DimensionToChar(i);
                            d2[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = (j != -1 ? '2' : 'F');
                            d2[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = GeometryRelation.DimensionToChar(Dimension);
                            d2[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = GeometryRelation.DimensionToChar(1);
                            d2[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Exterior] = '2';
                        }
                    }
                }
                return d2.ToString();
            }
            else if (rhs.GetType() == typeof(MultiPolygon))
            {
                // Starts from all 'F' and merges in the relation with each part through UnionWith;
                // GeometryN is 1-based.
                MultiPolygon rhse3 = rhs as MultiPolygon;
                ret = new GeometryRelation("FFFFFFFFF");
                for (int k = 1; k <= rhse3.NumGeometries(); k++)
                    ret.UnionWith(new GeometryRelation(Relation(rhse3.GeometryN(k))));
                return ret.ToString();
            }
            else if (rhs.GetType() == typeof(MultiLineString))
            {
                MultiLineString rhse4 = rhs as MultiLineString;
                GeometryRelation d3 = new GeometryRelation("FFFFFFFFF");
                for (int l = 1; l <= rhse4.NumGeometries(); l++)
                    d3.UnionWith(new GeometryRelation(Relation(rhse4.GeometryN(l))));
                return d3.ToString();
            }
            else if (rhs.GetType() == typeof(MultiPoint))
            {
                MultiPoint rhse5 = rhs as MultiPoint;
                GeometryRelation ret2 = new GeometryRelation("FFFFFFFFF");
                for (int k = 1; k <= rhse5.NumGeometries(); k++)
                    ret2.UnionWith(new GeometryRelation(Relation(rhse5.GeometryN(k))));
                return ret2.ToString();
            }

            return "";
        }

        #endregion

        /// <summary>
        /// Moves rhs into this SRID, then dispatches by exact type. Arc, LineString and the multi
        /// types are answered by calling Distance on rhs with this polygon, so those types carry
        /// the logic. Any other type throws NotSupportedException.
        /// </summary>
        public override double Distance(Geometry rhs)
        {
            // Surprisingly this is very difficult to get correct - try lots of examples in postgis
            rhs = rhs.BaseObject().TransformCoordinates(SRID);

            if (rhs.GetType() == typeof(Arc))
            {
                return rhs.Distance(this);
            }

            if (rhs.GetType() == typeof(Point))
            {
                Point rhse8 = rhs as Point;
                // A point inside the area is at distance 0. Otherwise the smallest squared
                // distance to any ring is kept, and the square root is taken once at the end.
                // Example: squared distances 16 to the exterior and 9 to a hole give 3.
                if (PointInside(rhse8._Point))
                    return 0;
                var dir = GeometryOps.SquareDistanceBetween(rhse8._Point, _ExteriorRing);
                foreach (var l in _InteriorRings)
                {
                    var d2 = GeometryOps.SquareDistanceBetween(rhse8._Point, l);
                    if (d2 < dir)
                        dir = d2;
                }
                return Math.Sqrt(dir);
            }

            if (rhs.GetType() == typeof(LineString))
            {
                return rhs.Distance(this);
            }

            if (rhs.GetType() == typeof(Polygon))
            {
                var rhse7 = rhs as Polygon;
                // Measures from this polygon to each ring of rhs and keeps the minimum, returning
                // 0 as soon as a ring touches.
                double d = Distance(rhse7._ExteriorRing);
                foreach (var l in rhse7._InteriorRings)
                {
                    if (d == 0)
                        return 0;
                    d = Math.Min(d, Distance(l));
                }
                // Rings can be far apart while one polygon contains the other; a single vertex
                // tested each way turns that case into 0. Example: a small square centred inside a
                // large one has positive ring distance but returns 0.
                if (d > 0)
                {
                    // Need to check whether one of the polygons is contained in the other, in which
                    // case the distance is zero
                    if (_ExteriorRing.VertexCount > 0 && rhse7.PointInside(_ExteriorRing[0]))
                        return 0;
                    if (rhse7._ExteriorRing.VertexCount > 0 && PointInside(rhse7._ExteriorRing[0]))
                        return 0;

                }
                return d;
            }

            if (rhs.GetType() == typeof(MultiPolygon))
            {
                return rhs.Distance(this);
            }
            if (rhs.GetType() == typeof(MultiLineString))
            {
                return rhs.Distance(this);
            }
            if (rhs.GetType() == typeof(MultiPoint))
            {
                return rhs.Distance(this);
            }
            throw new NotSupportedException("Distance between " + GetType().ToString() + " and " + rhs.GetType().ToString() + " not supported");
        }
        #endregion
        #region IVertexEnumerable2D Members

        // This considered a flat and non staggered enumeration of all vertices
        // for operations like filtering where the order doesn't matter ionly
        // the individual items.
        public IEnumerable<SPoint2D> Vertices2D
        {
            get
            {
                // Yields exterior vertices first, then every hole's vertices in list order, lazily
                // on each enumeration.
                foreach (var v in _ExteriorRing.Vertices2D)
                    yield return v;
                foreach (var ls in _InteriorRings)
                    foreach (var v in ls.Vertices2D)
                        yield return v;

            }
        }

        #endregion


        /// <summary>
        /// A matching SRID returns this very object, not a copy, so callers must not assume they
        /// own the result. Each ring is stamped with the polygon's SRID before conversion, so it is
        /// converted from the polygon's system rather than from a stale value it carries. This
        /// stamping changes the rings of this polygon.
        /// </summary>
        public override Geometry TransformCoordinates(int newSrid)
        {
            // No need if they are the same
            if (_SRID == newSrid)
                return this;
            List<LineString> nr = new List<LineString>();
            _ExteriorRing.SRID = SRID;
            nr.Add(_ExteriorRing.TransformCoordinates(newSrid) as LineString);
            foreach (var ring in _InteriorRings)
            {
                ring.SRID = SRID;
                nr.Add(ring.TransformCoordinates(newSrid) as LineString);
            }
            return new Polygon(nr.ToArray()) { _SRID = newSrid };
        }

        public override void TransformCoordinatesInPlace(int newSrid)
        {
            // No need if they are the same
            if (_SRID == newSrid)
                return;

            // The same stamping as TransformCoordinates, but the rings are converted in place,
            // then the polygon's SRID is updated and the cache cleared.
            _ExteriorRing.SRID = SRID;
            _ExteriorRing.TransformCoordinatesInPlace(newSrid);
            foreach (var ring in _InteriorRings)
            {
                ring.SRID = SRID;
                ring.TransformCoordinatesInPlace(newSrid);
            }
            _SRID = newSrid;
            _Surface3D = null;
            MakeDirty();
        }

        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            // Rings are stamped with the polygon's SRID, converted into new LineStrings, and
            // assembled into a new polygon.
            List<LineString> nr = new List<LineString>();
            _ExteriorRing.SRID = SRID;
            nr.Add(_ExteriorRing.TransformCoordinateSystem(tx) as LineString);
            foreach (var ring in _InteriorRings)
            {
                ring.SRID = SRID;
                nr.Add(ring.TransformCoordinateSystem(tx) as LineString);
            }
            var pp = new Polygon(nr.ToArray());
            return MakeSame(pp);
        }

        public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
        {
            // The in-place counterpart: rings are stamped and converted, and the surface cache is
            // cleared.
            _ExteriorRing.SRID = SRID;
            _ExteriorRing.TransformCoordinateSystemInPlace(tx);
            foreach (var ring in _InteriorRings)
            {
                ring.SRID = SRID;
                ring.TransformCoordinateSystemInPlace(tx);
            }
            _Surface3D = null;
            MakeDirty();
        }

        /// <summary>
        /// Orders rings by their first vertex, X then Y. Empty rings sort first. Example: first
        /// vertices (1,5) and (1,2) order the second ring before the first. Rings with equal first
        /// vertices compare as 0, and List.Sort does not keep their relative order.
        /// </summary>
        private sealed class RingComparer : IComparer<LineString>
        {
            public int Compare(LineString A, LineString B)
            {
                if (A.VertexCount == 0)
                {
                    if (B.VertexCount == 0) return 0;
                    return -1;
                }
                if (B.VertexCount == 0) return 1;
                SPoint2D a = A[0];
                SPoint2D b = B[0];
                if (a.X < b.X || (a.X == b.X && a.Y < b.Y)) return -1;
                if (a == b) return 0;
                return 1;
            }
        }

        /// <summary>
        /// Create a polygon with the holes ordered around the circumference
        /// Useful to ensure consistency between shapes read by different methods e.g. WKBReader and XMLReader
        /// </summary>
        /// <returns></returns>
        public Polygon CanonicalForm()
        {
            // Builds a new polygon from the canonical form of each ring and sorts the holes with
            // RingComparer, so two polygons with the same holes listed in different orders come
            // out alike.
            Polygon X = new Polygon();

            X._ExteriorRing = _ExteriorRing.CanonicalForm();
            foreach (LineString ls in _InteriorRings)
            {
                X._InteriorRings.Add(ls.CanonicalForm());
            }
            X._InteriorRings.Sort(new RingComparer());
            return X;
        }
        // Pedestrian versions of list management routines

        public override int VertexCount
        {
            get
            {
                // Sums vertices over every ring, closing duplicates included; Intersects and
                // Relation use it to size the edge index.
                int vt = _ExteriorRing.VertexCount;
                foreach (LineString or in _InteriorRings)
                    vt += or.VertexCount;
                return vt;
            }
        }

        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
        {
            get
            {
                // One lazy sequence per ring, exterior first, with vertices lifted to 3D through
                // Project3D.
                yield return LineVertices3D(_ExteriorRing);
                foreach (var l2 in _InteriorRings)
                {
                    yield return LineVertices3D(l2);
                }
            }
        }

        internal static IEnumerable<SPoint3D> LineVertices3D(LineString a)
        {
            foreach (SPoint2D v in a.LineVertices)
                yield return v.Project3D();
        }

        /// <summary>
        /// The edit methods below share one flat index: exterior vertices first, then each hole's
        /// vertices in list order. Example: exterior of 5 and holes of 4 give indices 0 to 4 for
        /// the exterior, 5 to 8 for the first hole and 9 to 12 for the second.
        /// </summary>
        public int EditableVertexCount
        {
            get
            {
                int vt = _ExteriorRing.VertexCount;
                foreach (LineString or in _InteriorRings)
                    vt += or.VertexCount;
                return vt;
            }
        }

        /// <summary>
        /// Subtracts each ring's count until the index falls inside a ring. Example: exterior 5,
        /// first hole 4, index 7 gives hole vertex 2. An index past the end returns a default
        /// SPoint3D.
        /// </summary>
        public SPoint3D GetEditableVertex(int index)
        {
            SPoint2D pp;
            if (index < _ExteriorRing.VertexCount)
            {
                pp = _ExteriorRing[index];
                return pp.Project3D();
            }
            index -= _ExteriorRing.VertexCount;

            foreach (LineString or in _InteriorRings)
                if (index < or.VertexCount)
                {
                    pp = or[index];
                    return pp.Project3D();
                }
                else
                    index -= or.VertexCount;
            return new SPoint3D();
        }

        /// <summary>
        /// Writing the first or last vertex of a ring also writes its partner, so a closed ring
        /// stays closed. Example: setting index 0 of [A,B,C,A] to N gives [N,B,C,N]. Returns false
        /// when the index is past every ring.
        /// </summary>
        public bool SetEditableVertex(SPoint3D val, int index)
        {
            if (index < _ExteriorRing.VertexCount)
            {
                _ExteriorRing[index] = val.Project();
                if (index == 0)
                    _ExteriorRing[_ExteriorRing.VertexCount - 1] = val.Project();
                else if (index == _ExteriorRing.VertexCount - 1)
                    _ExteriorRing[0] = val.Project();

                MakeDirty();
                return true;
            }
            index -= _ExteriorRing.VertexCount;

            foreach (LineString or in _InteriorRings)
                if (index < or.VertexCount)
                {
                    or[index] = val.Project();
                    if (index == 0)
                        or[or.VertexCount - 1] = val.Project();
                    else if (index == or.VertexCount - 1)
                        or[0] = val.Project();
                    MakeDirty();
                    return true;
                }
                else
                    index -= or.VertexCount;
            return false;
        }

        /// <summary>
        /// After removal, a lost first or last vertex is repaired by copying the new end over the
        /// old one. Example: deleting index 0 from [A,B,C,D,A] gives [B,C,D,A], then [B,C,D,B].
        /// Deleting index 4 gives [A,B,C,D], and since index equals the new count 4, the start
        /// becomes D: [D,B,C,D].
        /// </summary>
        public bool DeleteEditableVertex(int index)
        {
            if (index < _ExteriorRing.VertexCount)
            {
                _ExteriorRing.RemoveAt(index);
                if (_ExteriorRing.VertexCount > 0)
                {
                    if (index == 0)
                    {
                        _ExteriorRing[_ExteriorRing.VertexCount - 1] = _ExteriorRing[0];
                    }
                    else if (index == _ExteriorRing.VertexCount)
                    {
                        _ExteriorRing[0] = _ExteriorRing[_ExteriorRing.VertexCount - 1];
                    }
                }
                MakeDirty();
                return true;
            }
            index -= _ExteriorRing.VertexCount;

            foreach (LineString or in _InteriorRings)
                if (index < or.VertexCount)
                {
                    or.RemoveAt(index);
                    if (or.VertexCount > 0)
                    {
                        if (index == 0)
                            or[or.VertexCount - 1] = or[0];
                        else if (index == or.VertexCount)
                            or[0] = or[or.VertexCount - 1];
                    }
                    MakeDirty();
                    return true;
                }
                else
                    index -= or.VertexCount;
            return false;
        }

        /// <summary>
        /// Inserting at index 0 also copies the new first vertex over the last. Example: N before
        /// index 0 in [A,B,C,A] gives [N,A,B,C,A], then [N,A,B,C,N].
        /// </summary>
        public bool InsertEditableVertexBefore(SPoint3D val, int index)
        {
            if (index < _ExteriorRing.VertexCount)
            {
                _ExteriorRing.Insert(index, val.Project());
                if (index == 0)
                    _ExteriorRing[_ExteriorRing.VertexCount - 1] = _ExteriorRing[0];

                MakeDirty();
                return true;
            }
            index -= _ExteriorRing.VertexCount;

            foreach (LineString or in _InteriorRings)
                if (index < or.VertexCount)
                {
                    or.Insert(index, val.Project());
                    if (index == 0)
                        or[or.VertexCount - 1] = or[0];

                    MakeDirty();
                    return true;
                }
                else
                    index -= or.VertexCount;
            return false;
        }

        /// <summary>
        /// After the insert, index equal to count minus 2 means the old last vertex was the target,
        /// so the new last is copied to the start. Example: N after index 3 in [A,B,C,A] gives
        /// [A,B,C,A,N], then [N,B,C,A,N].
        /// </summary>
        public bool InsertEditableVertexAfter(SPoint3D val, int index)
        {
            if (index < _ExteriorRing.VertexCount)
            {
                _ExteriorRing.Insert(index + 1, val.Project());
                if (index == _ExteriorRing.VertexCount - 2)
                    _ExteriorRing[0] = _ExteriorRing[_ExteriorRing.VertexCount - 1];
                MakeDirty();
                return true;
            }
            index -= _ExteriorRing.VertexCount;

            foreach (LineString or in _InteriorRings)
                if (index < or.VertexCount)
                {
                    or.Insert(index + 1, val.Project());
                    if (index == or.VertexCount - 2)
                        or[0] = or[or.VertexCount - 1];
                    MakeDirty();
                    return true;
                }
                else
                    index -= or.VertexCount;
            return false;
        }

        #region Server topology support


        /// <summary>
        /// Adds self-closing vertex, regardless whether it ends up as new object
        /// </summary>
        /// <returns></returns>
        public override Geometry Close()
        {
            // Closes a clone, so this polygon is left untouched.
            var pc = (Clone() as Polygon);
            pc.CloseInPlace();
            return pc;
        }

        public void CloseInPlace()
        {
            // Each ring closes itself through LineString.CloseInPlace, and the cache is cleared
            // because closing can add vertices.
            _ExteriorRing.CloseInPlace();
            _InteriorRings.ForEach(a => a.CloseInPlace());
            _Surface3D = null;
        }
        public override int IsClosed()
        {
            // Multiplies the per-ring results, so the answer is 1 only when every ring reports 1.
            int ret = _ExteriorRing.IsClosed();
            foreach (LineString ro in _InteriorRings)
                ret *= ro.IsClosed();
            return ret;
        }

        public override Geometry Thin(double tolerance)
        {
            // Each ring is thinned independently into a new polygon; orientation is not adjusted.
            Polygon rp = new Polygon();
            rp._ExteriorRing = _ExteriorRing.Thin(tolerance) as LineString;
            foreach (LineString ro in _InteriorRings)
                rp._InteriorRings.Add(ro.Thin(tolerance) as LineString);
            return MakeSame(rp);
        }

        public override Geometry Smooth(double tension = 0, int extraPoints = 10)
        {
            // The exterior goes through SetExteriorRing, so it is reversed if smoothing leaves it
            // with negative signed area. Holes are appended as smoothed, without that check.
            var rp = MakeSame(new Polygon()) as Polygon;
            rp.SetExteriorRing(_ExteriorRing.Smooth(tension, extraPoints) as LineString);
            foreach (LineString ro in _InteriorRings)
                rp.InteriorRings.Add(ro.Smooth(tension, extraPoints) as LineString);
            return rp;
        }

        public override void SmoothInPlace(double tension = 0, int extraPoints = 10)
        {
            // The exterior is reoriented through SetExteriorRing. Holes are smoothed into a new
            // list that replaces the old one, so a list obtained earlier from InteriorRings no
            // longer belongs to this polygon.
            SetExteriorRing(_ExteriorRing.Smooth(tension, extraPoints) as LineString);
            var inates = _InteriorRings;
            _InteriorRings = new List<LineString>();
            foreach (LineString ro in inates)
                _InteriorRings.Add(ro.Smooth(tension, extraPoints) as LineString);
            _Surface3D = null;
        }
        public override Geometry Segment(double minSegLength)
        {
            // Segments a clone, leaving this polygon unchanged.
            Polygon rp = Clone() as Polygon;
            rp.SegmentInPlace(minSegLength);
            return MakeSame(rp);
        }

        public override void SegmentInPlace(double minSegLength)
        {
            // Each ring is subdivided in place by its own SegmentInPlace.
            _ExteriorRing.SegmentInPlace(minSegLength);
            foreach (LineString ro in _InteriorRings)
                ro.SegmentInPlace(minSegLength);
        }


        public override Geometry ToLineString()
        {
            // With no holes, the result is one LineString. Otherwise it is a MultiLineString with
            // the exterior first. Vertex lists are copied into new LineStrings, so the result does
            // not share ring objects with this polygon.
            if (_InteriorRings.Count == 0)
            {
                // This means the output is a ring
                LineString ls = new LineString();
                ls.LineVertices.AddRange(_ExteriorRing.LineVertices);
                return MakeSame(ls);
            }
            else
            {
                MultiLineString mls = new MultiLineString();
                LineString ls = new LineString();
                ls.LineVertices.AddRange(_ExteriorRing.LineVertices);
                mls.Add(ls);
                foreach (LineString ro in _InteriorRings)
                {
                    LineString lr = new LineString();
                    lr.LineVertices.AddRange(ro.LineVertices);
                    mls.Add(lr);
                }
                return MakeSame(mls);
            }
        }

        public override Geometry ToMultiPolygon()
        {
            // Returns this polygon itself, not a one-member MultiPolygon and not a copy.
            return this;
        }



        public Polygon ToPolygonWithoutInnerRings()
        {
            // Removes holes by bridging. Each round finds the closest exterior-vertex and
            // hole-vertex pair across all remaining holes, splices that hole into the exterior at
            // the pair, and drops it from the list. The search compares every remaining hole
            // vertex with every current exterior vertex, and the exterior grows each round.
            Polygon new_p = new Polygon(_ExteriorRing);

            List<LineString> ilist = new List<LineString>(_InteriorRings);
            while (ilist.Count > 0)
            {
                int ob_idx1 = -1;
                int iv_idx1 = -1;
                int ev_idx1 = -1;
                double dist = double.MaxValue;
                for (int i = 0; i < ilist.Count; i++)
                {
                    LineString ls = ilist[i];
                    for (int iv = 0; iv < ls.VertexCount; iv++)
                    {
                        for (int ev = 0; ev < new_p._ExteriorRing.VertexCount; ev++)
                        {
                            double d = new_p._ExteriorRing[ev].DistanceTo(ls[iv]);
                            if (d < dist)
                            {
                                dist = d;
                                ob_idx1 = i;
                                iv_idx1 = iv;
                                ev_idx1 = ev;
                            }
                        }
                    }
                }

                LineString new_ring = new LineString();
                LineString exter = new_p._ExteriorRing;
                // Splice order: exterior up to ev, the hole from iv to its end, the hole from its
                // start back to iv, then the exterior from ev on. Example: exterior
                // [E0,E1,E2,E3,E0] and hole [H0,H1,H2,H0] with ev = 1 and iv = 2 give
                // E0,E1,H2,H0,H0,H1,H2,E1,E2,E3,E0. The duplicate H0 comes from the hole's closing
                // vertex.
                for (int x = 0; x <= ev_idx1; x++)
                {
                    new_ring.Add(exter[x]);
                }

                LineString inter = ilist[ob_idx1];
                for (int y = iv_idx1; y < inter.VertexCount; y++)
                {
                    new_ring.Add(inter[y]);
                }
                for (int y = 0; y <= iv_idx1; y++)
                {
                    new_ring.Add(inter[y]);
                }

                for (int x = ev_idx1; x < exter.VertexCount; x++)
                {
                    new_ring.Add(exter[x]);
                }
                ilist.RemoveAt(ob_idx1);
                // A new ring object replaces the exterior each round, so the LineString shared
                // with the source polygon is never modified.
                new_p._ExteriorRing = new_ring;
            }

            return MakeSame(new_p) as Polygon;
        }

        public override Geometry Project3D()
        {
            // Builds a PolygonZ whose rings are the 3D projections of this polygon's rings,
            // exterior first.
            var pp = new PolygonZ(_ExteriorRing.Project3D() as LineStringZ);

            foreach (LineString ro in _InteriorRings)
                pp._InteriorRings.Add(ro.Project3D() as LineStringZ);
            return MakeSame(pp);
        }

        /// <summary>
        /// This calculates the ring sense in which the boundary is valid and gives the solid the area
        /// the users expects - i.e. consistent rings.
        /// </summary>
        /// <param name="dir"></param>
        /// <param name="downWards"></param>
        /// <param name="upWards"></param>
        /// <param name="closeTop"></param>
        /// <param name="closeBottom"></param>
        /// <returns></returns>
        public override Geometry Extrude(SPoint3D dir, double downWards, double upWards, bool closeTop, bool closeBottom)
        {

            // Builds a closed TinZ: two offset copies of every vertex, wall triangles between
            // them, and optional caps. Each vertex gets a Left copy offset by dir * upWards, held
            // in vDown, and a Right copy offset by dir * downWards, held in vUp.
            SPoint3D vDown = dir * upWards;
            SPoint3D vUp = dir * downWards;
            // A one-vertex exterior extrudes to a single LineStringZ segment between its two
            // offset copies.
            if (_ExteriorRing.VertexCount == 1)
            {
                return MakeSame(new LineStringZ(new[] { _ExteriorRing[0].Project3D() + vUp, _ExteriorRing[0].Project3D() + vDown }));
            }
            if (VertexCount == 0)
                return Geometry.Null;
            var s = new TinZ();
            s.Vertices.Bounds = Bounds();
            List<LineString> rings = new List<LineString>() { _ExteriorRing };
            rings.AddRange(_InteriorRings);
            // True only for the first ring, the exterior. It selects the LeftIn constraint and one
            // wall winding; every hole uses RightIn and the opposite winding, so all walls face
            // out of the solid.
            var reverse = true;
            var tr = new Triangulation<Pair<TinZ.Vertex>>();
            foreach (var ring in rings)
            {
                var top = new List<TinZ.Vertex>();
                var bottom = new List<TinZ.Vertex>();
                var coords = new List<Triangulation<Pair<TinZ.Vertex>>.TPoint>();
                foreach (var vert in ring.Vertices2D)
                {
                    SPoint3D v = vert.Project3D();
                    Triangulation<Pair<TinZ.Vertex>>.TPoint tpp = new Triangulation<Pair<TinZ.Vertex>>.TPoint(vert.X, vert.Y);
                    // The Pair tag keeps both offset vertices on the triangulation point, so the
                    // caps can reuse the wall vertices instead of creating new ones.
                    tpp.Tag = new Pair<TinZ.Vertex>(s.AddVertex(v + vDown), s.AddVertex(v + vUp));

                    top.Add(tpp.Tag.Left);
                    bottom.Add(tpp.Tag.Right);
                    coords.Add(tpp);

                }

                tr.AddConstraintString(coords, reverse ? Triangulation<Pair<TinZ.Vertex>>.ConstraintType.LeftIn : Triangulation<Pair<TinZ.Vertex>>.ConstraintType.RightIn, true);


                // This makes the fundamental assumption that closed strings have the first and last
                // points at the same displayed position. Should add an override for manual closing strategy.

                var topCount = top.Count;
                // Two triangles per consecutive vertex pair form one wall quad. Example: a closed
                // ring of 5 vertices gives 4 quads, 8 triangles. No wall joins the last vertex to
                // the first, which relies on the ring repeating its first vertex at the end.
                for (var vidx = 1; vidx < topCount; vidx++)
                {
                    if (reverse)
                    {
                        s.TryAddFacet(top[vidx - 1], bottom[vidx - 1], bottom[vidx]);
                        s.TryAddFacet(bottom[vidx], top[vidx], top[vidx - 1]);
                    }
                    else
                    {
                        s.TryAddFacet(bottom[vidx - 1], top[vidx - 1], bottom[vidx]);
                        s.TryAddFacet(top[vidx], bottom[vidx], top[vidx - 1]);
                    }
                }
                reverse = false;
            }

            // Caps need one constrained triangulation of all rings. Failures are swallowed, and
            // any triangles already produced are still emitted.
            if (closeBottom | closeTop)
            {
                try
                {
                    tr.Triangulate(Triangulation<Pair<TinZ.Vertex>>.TriangulationType.Polygon);
                }
                catch (Exception)
                {
                }
                foreach (var tri in tr.GetIncludedTriangles())
                {
                    if (closeTop)
                        s.AddFacet(tri.Points[0].Tag.Left, tri.Points[1].Tag.Left, tri.Points[2].Tag.Left);
                    // The bottom cap swaps the first two corners of each triangle so it winds
                    // opposite to the top cap.
                    if (closeBottom)
                        s.AddFacet(tri.Points[1].Tag.Right, tri.Points[0].Tag.Right, tri.Points[2].Tag.Right);

                }
            }


            return MakeSame(s);
        }

        /// <summary>
        /// Requires an exterior with non-negative signed area, at least four vertices, and first
        /// and last vertices within TOLERANCE2D. Each hole needs at least one vertex, non-positive
        /// signed area, and closure within the same tolerance.
        /// </summary>
        public override bool IsValid()
        {
            // Standards are cw on exterior and acw on rings
            if (_ExteriorRing.SignedArea() < 0) return false;
            if (_ExteriorRing.VertexCount < 4) return false;
            if (!_ExteriorRing.VertexList[0].PracticallyEqual(_ExteriorRing.VertexList[_ExteriorRing.VertexList.Count - 1], Parameters.TheParameters.TOLERANCE2D))
                return false;
            foreach (var ring in _InteriorRings)
            {
                if (ring.VertexCount < 1) return false;
                if (ring.SignedArea() > 0) return false;
                if (!ring.VertexList[0].PracticallyEqual(ring.VertexList[ring.VertexCount - 1], Parameters.TheParameters.TOLERANCE2D))
                    return false;
            }
            return true;
        }

        public override void Validate()
        {
            // An exterior of fewer than four vertices is left entirely alone, and its holes are
            // not touched either.
            if (_ExteriorRing.VertexCount < 4)
                return;

            if (_ExteriorRing.SignedArea() < 0)
                _ExteriorRing.Reverse();

            SPoint2D n = _ExteriorRing.VertexList[0];
            // Closure is restored by appending a copy of the first vertex when the ends differ by
            // more than TOLERANCE2D.
            if (!n.PracticallyEqual(_ExteriorRing.VertexList[_ExteriorRing.VertexList.Count - 1], Parameters.TheParameters.TOLERANCE2D))
                _ExteriorRing.VertexList.Add(_ExteriorRing.VertexList[0]);
            // Empty holes are collected and removed after the loop, because removing from
            // _InteriorRings while enumerating it would throw.
            var rem = new List<LineString>();
            foreach (var ring in _InteriorRings)
            {
                if (ring.VertexCount < 1)
                {
                    // Weeds out degenerate rings
                    rem.Add(ring);
                    continue;
                }
                if (ring.SignedArea() > 0)
                    ring.Reverse();

                n = ring.VertexList[0];
                if (!n.PracticallyEqual(ring.VertexList[ring.VertexCount - 1], Parameters.TheParameters.TOLERANCE2D))
                    ring.VertexList.Add(ring.VertexList[0]);
            }
            foreach (var ring in rem)
                _InteriorRings.Remove(ring);
        }


        public override Geometry ProjectOut(double side, double up)
        {
            // Builds a PolygonZ from each ring's ProjectOut result, exterior first.
            var pp = new PolygonZ(_ExteriorRing.ProjectOut(side, up) as LineStringZ);

            foreach (LineString ro in _InteriorRings)
                pp.InteriorRings.Add(ro.ProjectOut(side, up) as LineStringZ);
            return MakeSame(pp);
        }

        /// <summary>
        /// Writes a GeoJSON Polygon object: a coordinates array whose first member is the exterior
        /// and whose later members are the holes, in stored order and orientation. Example for one
        /// triangle: a coordinates array holding one array of four positions, the last repeating
        /// the first if the ring is closed.
        /// </summary>
        public override string ToGeoJSON()
        {
            StringBuilder gj = new StringBuilder();
            gj.Append('{');
            gj.Append(Environment.NewLine);
            gj.Append("\"type\": \"Polygon\",");
            gj.Append(Environment.NewLine);
            gj.Append("\"coordinates\": [");
            gj.Append(Environment.NewLine);
            gj.Append("[ ");
            for (int v = 0; v < _ExteriorRing.VertexCount; v++)
            {
                if (v > 0) gj.Append(", ");
                gj.Append(_ExteriorRing[v].ToGeoJSONCoordinates());
            }
            gj.Append(" ]");
            for (int ob = 0; ob < _InteriorRings.Count; ob++)
            {
                gj.Append(',');
                gj.Append(Environment.NewLine);
                gj.Append("[ ");
                for (int v = 0; v < _InteriorRings[ob].VertexCount; v++)
                {
                    if (v > 0) gj.Append(", ");
                    gj.Append(_InteriorRings[ob][v].ToGeoJSONCoordinates());
                }
                gj.Append(" ]");
            }
            gj.Append(" ]");
            gj.Append(Environment.NewLine);
            gj.Append('}');
            return gj.ToString();
        }

        public override string ToWebGLList()
        {
            StringBuilder sb = new StringBuilder();

            // Emits the triangulated surface first, which calls ToSurface and so can trigger
            // triangulation, then each ring's own list, all joined by commas.
            sb.Append(ToSurface().ToWebGLList());
            sb.Append(',');
            sb.Append(_ExteriorRing.ToWebGLList());
            foreach (LineString ls in _InteriorRings)
            {
                sb.Append(',');
                sb.Append(ls.ToWebGLList());
            }
            return sb.ToString();
        }


        public override Geometry ClipPlane(SPoint3D dir, double value)
        {
            // This is a tricky one
            var mPg = new MultiPolygon();

            // Pieces of the clipped exterior with more than two vertices each become a polygon.
            foreach (LineString ls in _ExteriorRing.ClipPlane(dir.Project(), value, true))
            {
                if (ls.VertexCount > 2)
                {
                    var p = new Polygon(new[] { ls });
                    mPg.Add(p);
                }
            }
            var lss = new List<LineString>();
            // Holes are clipped too, but they are attached only when exactly one exterior piece
            // survives; with several pieces they are dropped, since it is not decided which piece
            // owns them.
            foreach (var ro in _InteriorRings)
                foreach (var lsi in ro.ClipPlane(dir.Project(), value, true).Objects)
                {
                    lss.Add((LineString)lsi);
                }

            if (mPg.Count == 1)
                mPg[0]._InteriorRings.AddRange(lss);

            return mPg;
        }

        public override double AreaBelowPlane(SPoint3D dir, double value)
        {
            // Make a special caase of these, more accurate and faster as we 
            // know the shape is planar and we can work in 2d
            double a = _ExteriorRing.AreaBelowPlane(dir, value);
            foreach (LineString ls in _InteriorRings)
            {
                a -= ls.AreaBelowPlane(dir, value);
            }
            return a;
        }

        #endregion
        public override Array ToArrays()
        {
            // Shape is [ring][vertex][coordinate], exterior at index 0, which is the layout the
            // double[][][] constructor reads back.
            double[][][] arr = new double[NumInteriorRings() + 1][][];
            arr[0] = (double[][])_ExteriorRing.ToArrays();
            for (int i = 0; i < NumInteriorRings(); i++)
                arr[i + 1] = (double[][])_InteriorRings[i].ToArrays();
            return arr;
        }


        internal static double[][] ToDoubleArrays(object a)
        {
            List<double[]> ret = new List<double[]>();
            object[] pts = a as object[];
            if (pts != null)
            {


                foreach (object o in pts)
                {
                    List<double> p = new List<double>();
                    object[] p0 = o as object[];
                    if (p0 != null)
                        foreach (object oo in p0)
                        {
                            p.Add(Convert.ToDouble(oo));
                        }
                    ret.Add(p.ToArray());
                }
            }
            return ret.ToArray();
        }
    }
}
