/*
 * Stores a triangulated 3D surface as a vertex set, a facet list and an edge list, and implements
 * geometry operations on it. These cover area, enclosed volume, volume on one side of a plane,
 * clipping with capping of the cut, centroid, hit testing, a closure test, vertex snapping,
 * cloning, and text and binary reading and writing. Every constructor, reader and copy method here
 * sets the vertex set's Bounds before inserting vertices, then adds facets through TryAddFacet or
 * AddFacet. ClipPlane and Clone use each Vertex's Tag as a temporary map to result vertices and
 * clear it afterwards; the extended WriteOGC stores vertex indices in it. Native triangulation and
 * mesh libraries are declared through P/Invoke.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Runtime.InteropServices;

namespace BrireLix.Spatial.SqlServer
{
    #region TinZ

    /// <summary> A TinZ is a 3D surface composed of triangles </summary>
    [Serializable()]
    public partial class TinZ : BoundedGeometry, IVertexEnumerable, IVertexEditable, IVertexSnapable
    {
        #region Geogram external

        /// <summary>
        /// Returns an unmanaged triangulation handle; the other TriangulateConstrained entry points
        /// below take that handle as their first argument, and TriangulateConstrainedRelease is the
        /// one that accepts it for release.
        /// </summary>
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr TriangulateConstrained([MarshalAs(
                                UnmanagedType.LPArray, SizeConst = 4,
                                SizeParamIndex = 0)] double[] bds);

        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void TriangulateConstrainedAddPoints(IntPtr triang, int s1vCnt,
                [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] double[] s1Vertices);

        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void TriangulateConstrainedAddLinestring(IntPtr triang, int s1vCnt,
                [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] double[] s1Vertices);

        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void TriangulateConstrainedAddRing(IntPtr triang, int s1vCnt,
                [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] double[] s1Vertices);

        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int TriangulateConstrainedFacetCount(IntPtr triang);

        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int TriangulateConstrainedFullFacetCount(IntPtr triang);

        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void TriangulateConstrainedRemoveExteriorTriangles(IntPtr triang);

        /// <summary>
        /// Fills the caller-allocated sFaces array, whose length is passed as sfCnt, so the caller
        /// sizes it from one of the facet-count calls above.
        /// </summary>
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int TriangulateConstrainedFacets(IntPtr triang, int sfCnt,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] int[] sFaces);

        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void TriangulateConstrainedRelease(IntPtr triang);

        /// <summary>
        /// Builds a native mesh from flat coordinate and face-index arrays with their counts;
        /// DeleteMesh is the matching call that takes the returned handle.
        /// </summary>
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CreateMesh(int vtxCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] double[] vtces,
                                    int faceCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] int[] faces);

        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DeleteMesh(IntPtr mesh_id);

        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr LoadMesh([MarshalAs(UnmanagedType.LPTStr)] string fileName);

        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void SaveMesh(IntPtr mesh_id, [MarshalAs(UnmanagedType.LPStr)] string fileName);

        /// <summary>
        /// Takes the same flat vertex and face arrays as CreateMesh plus a repair flag and returns
        /// a handle; DeleteManifold takes that handle, and BooleanOperationManifold combines two
        /// such handles into a new one.
        /// </summary>
        [DllImport("brirelix.manifold.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr CreateManifold(int vtxCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] double[] vtces,
                    int faceCount, [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] int[] faces, bool repair);

        [DllImport("brirelix.manifold.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void DeleteManifold(IntPtr mesh_id);

        [DllImport("brirelix.manifold.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern IntPtr BooleanOperationManifold(IntPtr first_id, IntPtr second_id, int operationType);

        [DllImport("brirelix.manifold.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern ManifoldError StatusManifold(IntPtr manifold);

        [DllImport("brirelix.manifold.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern bool IsVolumeManifold(IntPtr manifold);

        [DllImport("brirelix.manifold.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int ManifoldVertexCount(IntPtr manifold);

        [DllImport("brirelix.manifold.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern int ManifoldFaceCount(IntPtr manifold);

        /// <summary>
        /// Copies the manifold's vertices and face indices into caller-allocated arrays whose
        /// capacities are passed alongside, so the arrays are sized from ManifoldVertexCount and
        /// ManifoldFaceCount beforehand.
        /// </summary>
        [DllImport("brirelix.manifold.dll", CallingConvention = CallingConvention.Cdecl)]
        private static extern void ManifoldGeometry(IntPtr manifold, 
                [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 2)] double[] vertices, int maxVertices,
                [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 4)] int[] faceVertices, int maxFaceVertices);


        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        [return : MarshalAs(UnmanagedType.LPStr)]
        public static extern string TriangulateError();

        /// <summary>
        /// The unconstrained triangulation group takes a flat 2D point array and returns a handle
        /// that TriangulateFacetCount, TriangulateFacets and TriangulateRelease operate on.
        /// </summary>
        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr Triangulate2DPoints(int s1vCnt,
                                        [MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 0)] double[] s1Vertices);

        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int TriangulateFacetCount(IntPtr triang);

        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern int TriangulateFacets(IntPtr triang, int sfCnt,
            [Out][MarshalAs(UnmanagedType.LPArray, SizeParamIndex = 1)] int[] sFaces);

        [DllImport("brirelix.geogram.dll", CallingConvention = CallingConvention.Cdecl)]
        public static extern void TriangulateRelease(IntPtr triang);

        #endregion

        /// <summary>
        /// Generation counter for facet marking: a facet counts as marked only when its stored mark
        /// equals this value, so advancing the counter unmarks every facet at once.
        /// </summary>
        private int currentFacetMarker;
        #region Local storage - The triangulation

        /// <summary>
        /// Facets refer to these vertices and edges are looked up from them (see ContainingEdge),
        /// so the three collections are only replaced together, as in FilterDistanceInPlace.
        /// </summary>
        private VertexSet _Vertices = new VertexSet();
        private FacetList _Facets = new FacetList();
        /// <summary>
        /// Directed edges; Other links an edge to its opposite-direction twin on the neighbouring
        /// facet, or is null on the surface border.
        /// </summary>
        private EdgeList _Edges = new EdgeList();
        #endregion

        #region Constructors

        public TinZ()
        {
            ;
        }

        /// <summary> Construct a TinZ from a list of TinZ's by concatenating them </summary>
        public TinZ(IList<TinZ> elements) : this()
        {
            // The union of all input bounds is set on the vertex set before any facet is copied,
            // so that no vertex is inserted before Bounds is set.
            BoundingBox bx = BoundingBox.Null;
            foreach (TinZ g in elements)
                bx.UnionWithBox(g.Bounds());

            _Vertices.Bounds = bx;

            // Facets are re-added by position, not by Vertex object, so corners that coincide
            // across inputs go through AddVertex again in this TIN rather than keeping the source
            // objects.
            foreach (TinZ g in elements)
                foreach (Facet f in g.Facets)
                    TryAddFacet(f.Vertex1.Position, f.Vertex2.Position, f.Vertex3.Position);
        }

        public TinZ(LineStringZ left, LineStringZ right)
        {
            // Both lines' vertices go into one vertex set, and AddFacetsBetween then stitches the
            // two ordered vertex lists into a strip of triangles.
            _Vertices.Bounds = left.Bounds().Union(right.Bounds());

            List<Vertex> left_vertices = new List<Vertex>();
            List<Vertex> right_vertices = new List<Vertex>();
            foreach (SPoint3D p in left.LineVertices)
                left_vertices.Add(AddVertex(p));

            foreach (SPoint3D p in right.LineVertices)
                right_vertices.Add(AddVertex(p));

            AddFacetsBetween(left_vertices, right_vertices);

        }

        public TinZ(params LineStringZ[] strings)
        {
            BoundingBox bx = BoundingBox.Null;
            foreach (LineStringZ l in strings)
                bx.UnionWithBox(l.Bounds());


            // With no extent at all the TIN is left empty, and strings[0] is never read.
            if (bx.Empty)
                return;

            _Vertices.Bounds = bx;

            List<Vertex> left_vertices;
            List<Vertex> right_vertices;

            // Builds a strip between each consecutive pair of lines: for lines A, B, C it stitches
            // A to B, then B to C, reusing B's vertex objects so the two strips share their seam.
            right_vertices = new List<Vertex>();
            left_vertices = new List<Vertex>();
            foreach (SPoint3D p in strings[0].LineVertices)
                right_vertices.Add(AddVertex(p));

            for (int si = 1; si < strings.Length; si++)
            {
                foreach (SPoint3D p in strings[si].LineVertices)
                    left_vertices.Add(AddVertex(p));

                AddFacetsBetween(right_vertices, left_vertices);
                // Swaps the two lists so the line just added becomes the reference for the next
                // pair; the old list is cleared and refilled instead of being reallocated.
                List<Vertex> tmp = right_vertices;
                right_vertices = left_vertices;
                left_vertices = tmp;
                left_vertices.Clear();
            }
        }


        #endregion

        #region Basic Attributes

        public override int Dimension
        {
            get
            {
                return base.Dimension;
            }
        }

        /// <summary>
        /// Sum of the facet areas; it does not depend on facet orientation if Facet.Area returns a
        /// magnitude, and it is 0 for an empty TIN.
        /// </summary>
        public override double Area()
        {
            double sum = 0.0;
            foreach (Facet f in _Facets)
                sum += f.Area();

            return sum;
        }

        /// <summary>
        /// Divergence-theorem volume: each facet adds n·(v1 − origin), six times the signed volume
        /// of the tetrahedron spanned by origin and the facet. For a closed, consistently oriented
        /// surface the total is the enclosed volume whatever origin is, and its sign follows the
        /// winding; the first vertex only serves as a convenient origin.
        /// </summary>
        public override double Volume()
        {
            if (_Vertices.Count == 0)
                return 0.0;

            double result = 0.0;
            SPoint3D origin = _Vertices[0].Position;

            foreach (Facet f in _Facets)
            {
                SPoint3D e1 = f.Vertex2.Position - f.Vertex1.Position;
                SPoint3D e2 = f.Vertex3.Position - f.Vertex1.Position;
                SPoint3D n = e1 * e2; // normal 
                result += n.Dot(f.Vertex1.Position - origin);
            }
            return result / 6.0;
        }

        

        /// <summary>
        /// Adds per-facet tetrahedron terms through OrientationDistance, using only the facet parts
        /// whose vertex·dir is at or below value and clipping facets that cross the plane. The sign
        /// is dropped at the end.
        /// </summary>
        public override double VolumeBelowPlane(SPoint3D dir, double value)
        {
            if (_Vertices.Count == 0)
                return 0.0;

            double result = 0.0;
            SPoint3D origin = _Vertices[0].Position;
            PlaneAnchor special_point;
            // Projects origin onto the plane x·dir = value: for dir (0,0,1), value 5 and origin
            // (1,2,3) the anchor is (1,2,5). dir must be nonzero, or this divides by zero.
            special_point.Point = origin + dir * ((value - origin.Dot(dir)) / dir.Dot(dir));
            foreach (Facet f in _Facets)
            {
                SPoint3D[] vtxs = new SPoint3D[] { f.Vertex1.Position, f.Vertex2.Position, f.Vertex3.Position };
                // Despite the name, a true flag means the vertex lies on or below the plane (dot ≤
                // value), which is the side this method measures.
                bool[] aboves = new bool[] { vtxs[0].Dot(dir) <= value, vtxs[1].Dot(dir) <= value, vtxs[2].Dot(dir) <= value };
                if (aboves[0] && aboves[1] && aboves[2])
                    result += OrientationDistance(ref vtxs[0], ref vtxs[1], ref vtxs[2], ref special_point);

                else if (aboves[0] || aboves[1] || aboves[2])
                {
                    // rotate to one above
                    if (!aboves[0])
                    {
                        // Rotating the flags and points together keeps the facet's winding while
                        // moving flagged vertices to the front; the steps leave the flags as
                        // true,false,false or true,true,false, e.g. false,true,true shifts once to
                        // true,true,false.
                        ShiftArrayLeft(aboves);
                        ShiftArrayLeft(vtxs);
                    }
                    if (!aboves[0])
                    {
                        ShiftArrayLeft(aboves);
                        ShiftArrayLeft(vtxs);
                    }
                    if (aboves[2])
                    {
                        ShiftArrayLeft(aboves);
                        ShiftArrayLeft(vtxs);
                        ShiftArrayLeft(aboves);
                        ShiftArrayLeft(vtxs);
                    }
                    // Two corners kept: the kept part is the quadrilateral v0, v1, i2, i1, where
                    // i1 and i2 are the crossings on edges v0–v2 and v1–v2, and it is measured as
                    // two triangles.
                    if (aboves[1])
                    {
                        SPoint3D i1 = LineStringZ.intPoint(vtxs[0], vtxs[2], dir, value);
                        SPoint3D i2 = LineStringZ.intPoint(vtxs[1], vtxs[2], dir, value);
                        result += OrientationDistance(ref i1, ref vtxs[0], ref vtxs[1], ref special_point);
                        result += OrientationDistance(ref vtxs[1], ref i2, ref i1, ref special_point);

                    }
                    else
                    {
                        // One corner kept: the kept part is the triangle from v0 to the crossings
                        // on edges v0–v1 and v0–v2.
                        vtxs[1] = LineStringZ.intPoint(vtxs[0], vtxs[1], dir, value);
                        vtxs[2] = LineStringZ.intPoint(vtxs[0], vtxs[2], dir, value);
                        result += OrientationDistance(ref vtxs[0], ref vtxs[1], ref vtxs[2], ref special_point);
                    }

                }
            }
            return Math.Abs(result / 6.0);
        }


        #endregion

        #region Transformations

        /// <summary>
        /// Returns a new TIN holding the facets on the dot ≤ value side of the plane, cutting
        /// crossing facets with the same rotation scheme as VolumeBelowPlane. It then closes each
        /// open border loop with triangles so the cut has a cap. The source TIN is left unchanged
        /// apart from Tag values, which are cleared again in the finally block.
        /// </summary>
        public override Geometry ClipPlane(SPoint3D dir, double value)
        {
            if (_Vertices.Count == 0)
                return new TinZ();

            ClipBuffer tr;
            tr.Result = new TinZ();
            try
            {
                // Tags must start null because MapVertex uses them to map each source vertex to
                // its copy in the result, which makes facets that share a source vertex share the
                // copy as well.
                foreach (Vertex v in _Vertices)
                    v.Tag = null;

                tr.Result.Vertices.Bounds = Bounds();

                foreach (Facet f in _Facets)
                {
                    Vertex[] vtxs = new Vertex[] { f.Vertex1, f.Vertex2, f.Vertex3 };
                    bool[] aboves = new bool[] { vtxs[0].Position.Dot(dir) <= value, vtxs[1].Position.Dot(dir) <= value, vtxs[2].Position.Dot(dir) <= value };
                    if (aboves[0] && aboves[1] && aboves[2])
                    {
                        Vertex nv1 = MapVertex(vtxs[0], ref tr);
                        Vertex nv2 = MapVertex(vtxs[1], ref tr);
                        Vertex nv3 = MapVertex(vtxs[2], ref tr);
                        tr.Result.TryAddFacet(nv1, nv2, nv3);

                    }
                    else if (aboves[0] || aboves[1] || aboves[2])
                    {
                        // rotate to one above
                        if (!aboves[0])
                        {
                            ShiftArrayLeftInPlace(aboves);
                            ShiftArrayLeftInPlace(vtxs);
                        }
                        if (!aboves[0])
                        {
                            ShiftArrayLeftInPlace(aboves);
                            ShiftArrayLeftInPlace(vtxs);
                        }
                        if (aboves[2])
                        {
                            ShiftArrayLeftInPlace(aboves);
                            ShiftArrayLeftInPlace(vtxs);
                            ShiftArrayLeftInPlace(aboves);
                            ShiftArrayLeftInPlace(vtxs);
                        }
                        if (aboves[1])
                        {
                            SPoint3D i1 = LineStringZ.intPoint(vtxs[0].Position, vtxs[2].Position, dir, value);
                            SPoint3D i2 = LineStringZ.intPoint(vtxs[1].Position, vtxs[2].Position, dir, value);
                            // Crossing points go through AddVertex directly instead of MapVertex,
                            // so the same crossing reached from the neighbouring facet is joined
                            // only if AddVertex matches the position.
                            Vertex nvtx = tr.Result.AddVertex(i1);
                            Vertex vf = MapVertex(vtxs[0], ref tr);
                            Vertex s1 = MapVertex(vtxs[1], ref tr);

                            tr.Result.TryAddFacet(nvtx, vf, s1);
                            Vertex i2ve = tr.Result.AddVertex(i2);
                            tr.Result.TryAddFacet(nvtx, s1, i2ve);
                        }
                        else
                        {
                            Vertex vfirst = MapVertex(vtxs[0], ref tr);

                            Vertex nvtx = tr.Result.AddVertex(LineStringZ.intPoint(vtxs[0].Position, vtxs[1].Position, dir, value));
                            Vertex r1 = tr.Result.AddVertex(LineStringZ.intPoint(vtxs[0].Position, vtxs[2].Position, dir, value));
                            tr.Result.TryAddFacet(vfirst, nvtx, r1);
                        }

                    }
                }
                // Bounds are recomputed from the kept geometry, which can be smaller than the
                // source bounds set earlier.
                tr.Result.Vertices.Bounds = tr.Result.Bounds();
                foreach (LineStringZ l in tr.Result.Boundary() as MultiLineStringZ)
                {
                    // Each border loop is reversed before being triangulated, which gives the cap
                    // facets the winding opposite to the loop as Boundary returns it.
                    l.Reverse();
                    TinZ t = TinZ.BuildFromRingAndPoints(l, new MultiPointZ());
                    foreach (Facet f in t.Facets)
                        tr.Result.TryAddFacet(f.Vertex1.Position, f.Vertex2.Position, f.Vertex3.Position);
                }
            }
            finally
            {
                foreach (Vertex v in _Vertices)
                    v.Tag = null;
            }
            return tr.Result;
        }


        #endregion

        /// <summary>
        /// Area-weighted mean of facet centroids; when the total area is 0 (no facets or only
        /// degenerate ones) the result stays at (0,0,0).
        /// </summary>
        public override Geometry Centroid()
        {
            SPoint3D np = new SPoint3D(0, 0, 0);
            double aa = 0;
            double d;
            foreach (Facet f in _Facets)
            {
                d = f.Area();
                aa += d;
                np += f.Centroid() * d;
            }
            if (aa > 0)
                np /= aa;

            return MakeSame(new PointZ(np));
        }

        /// <summary>
        /// Returns the first stored vertex, which is on the surface whenever a facet uses it, or an
        /// empty point when there are no vertices.
        /// </summary>
        public override Geometry PointOnSurface()
        {
            if (_Vertices.Count > 0)
                return new PointZ(_Vertices[0].Position);
            else
                return new PointZ();
        }


        public override GeometryTypeCode GeometryCode
        {
            get { return GeometryTypeCode.TIN_Z; }
        }

        #region Internal Support Functions

        /// <summary>
        /// After int overflow the counter wraps through negative values; when it reaches 0 it is
        /// moved on to 1, so 0 is never the current marker.
        /// </summary>
        private void StartNewFacetMarking()
        {
            currentFacetMarker++;
            if (currentFacetMarker == 0)
                currentFacetMarker = 1;
        }

        private bool IsFacetMarked(Facet fct)
        {
            return fct.GetMark() == currentFacetMarker;
        }

        private void MarkFacet(Facet fct)
        {
            fct.SetMark(currentFacetMarker);
        }


        #endregion

        #region Geometry and persistence

        /// <summary>
        /// Reads the OGC body and then the attributes that follow it, the same order Write uses.
        /// </summary>
        public override void Read(BinaryReader rr)
        {
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            ReadOGC(r);
            r.ReadAttributes(this);
        }

        /// <summary> Read the Geometry from an OGC representation </summary>
        public override void ReadOGC(OGCBinaryReader r)
        {
            MakeDirty();
            // Accepts either code. TIN_Z is a flat list of triangles with three points each;
            // CTIN_Z is an indexed form made of a vertex count, a facet count, the vertices, then
            // three vertex indices per facet.
            GeometryTypeCode tCode = r.ExpectGeometryTypeCodes(new GeometryTypeCode[] { this.GeometryCode, GeometryTypeCode.CTIN_Z });
            Clear();

            if (tCode == this.GeometryCode)
            {
                // All points are buffered first so the full bounds are known and set on the vertex
                // set before any vertex is added.
                List<SPoint3D> vtces = new List<SPoint3D>();
                int numFaces = r.ReadInt32();

                SPoint3D sp1 = new SPoint3D();
                SPoint3D sp2 = new SPoint3D();
                SPoint3D sp3 = new SPoint3D();
                BoundingBox bb = BoundingBox.Null;
                for (int i = 0; i < numFaces; i++)
                {
                    sp1.Read(r);
                    sp2.Read(r);
                    sp3.Read(r);
                    vtces.Add(sp1);
                    vtces.Add(sp2);
                    vtces.Add(sp3);

                    bb.UnionWithSPoint3D(sp1);
                    bb.UnionWithSPoint3D(sp2);
                    bb.UnionWithSPoint3D(sp3);
                }
                this._Vertices.Bounds = bb;

                int sv = 0;
                for (int i = 0; i < numFaces; i++)
                {
                    // Coordinates are added through AddVertex, so corners repeated across
                    // triangles can resolve to one Vertex, which gives the edges their twins.
                    TryAddFacet(
                    AddVertex(vtces[sv]),
                    AddVertex(vtces[sv + 1]),
                    AddVertex(vtces[sv + 2]));
                    sv += 3;
                }

                SetBounds(bb);
                _CentroidDirty = true;
            }
            else
            {
                int numVertices = r.ReadInt32();
                int numFaces = r.ReadInt32();
                if (numVertices < 0 || numFaces < 0)
                    throw new SpatialVUException("Invalid vertex or facet count in " + GeometryType + " representation");

                List<SPoint3D> vtces = new List<SPoint3D>();
                BoundingBox bb = BoundingBox.Null;
                for (int i = 0; i < numVertices; i++)
                {
                    SPoint3D sp1 = new SPoint3D();
                    sp1.Read(r);
                    vtces.Add(sp1);
                    bb.UnionWithSPoint3D(sp1);
                }

                this._Vertices.Bounds = bb;
                // AddNoCheck is used so that the file's vertex order gives the index each facet
                // reference is looked up by in _Vertices.
                for (int i = 0; i < numVertices; i++)
                    this._Vertices.AddNoCheck(vtces[i]);

                for (int i = 0; i < numFaces; i++)
                {
                    int v1Ref = r.ReadInt32();
                    int v2Ref = r.ReadInt32();
                    int v3Ref = r.ReadInt32();
                    // Every index is checked against the vertex count before use, e.g. with 4
                    // vertices only 0 to 3 are accepted, and any other value throws.
                    if (v1Ref < 0 || v1Ref >= numVertices ||
                        v2Ref < 0 || v2Ref >= numVertices ||
                        v3Ref < 0 || v3Ref >= numVertices)
                        throw new SpatialVUException("Invalid vertex index in " + GeometryType + " representation");
                    TryAddFacet(
                            _Vertices[v1Ref],
                            _Vertices[v2Ref],
                            _Vertices[v3Ref]);

                }
                SetBounds(bb);
                _CentroidDirty = true;
            }
        }


        public override void Write(BinaryWriter ww)
        {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            WriteOGC(w);
            w.WriteAttributes(this);
        }

        /// <summary>
        /// The non-extended form repeats shared corners (two facets sharing an edge write 6
        /// points). The extended CTIN_Z form writes each vertex once plus index triples (4 points
        /// and 6 ints for the same pair), matching the two branches of ReadOGC.
        /// </summary>
        public override void WriteOGC(OGCBinaryWriter w)
        {
            SPoint3D sp1;
            if (w.Representation != OGCBinaryWriter.RepresentationType.Extended)
            {
                w.WriteGeometryTypeCode(this.GeometryCode);
                w.Write(_Facets.Count);
                foreach (Facet f in _Facets)
                {
                    sp1 = f[0].Position;
                    sp1.Write(w);
                    sp1 = f[1].Position;
                    sp1.Write(w);
                    sp1 = f[2].Position;
                    sp1.Write(w);
                }
            }
            else
            {
                w.WriteGeometryTypeCode(GeometryTypeCode.CTIN_Z);
                w.Write(_Vertices.Count);
                w.Write(_Facets.Count);

                int num = _Vertices.Count;
                for (int i = 0; i < num; i++)
                {
                    Vertex v = _Vertices[i];
                    sp1 = v.Position;
                    sp1.Write(w);
                    // The Tag holds the vertex index so the facet loop below can write indices; it
                    // stays set after this method returns.
                    v.Tag = i;    // save the vertex position (index)
                }
                foreach (Facet f in _Facets)
                {
                    w.Write((int)f.Vertex1.Tag);
                    w.Write((int)f.Vertex2.Tag);
                    w.Write((int)f.Vertex3.Tag);
                }
            }
        }


        public override bool IsNull
        {
            get { return _Vertices.Count == 0; }
        }

        /// <summary> Parse text representation to initialize geometry. </summary>
        public override void FromString(StringParser sp)
        {
            // Expected text: the type name, then a parenthesised, comma-separated list of facets,
            // each written ((p1,p2,p3,p4)) with p4 closing the ring; an empty list "()" gives an
            // empty TIN.
            if (!sp.PassGeoCode(GeometryType))
                throw new SpatialVUException("Expected '" + GeometryType + "' in representation");

            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in representation");

            Clear();
            if (sp.Pass(")"))
                return;

            SPoint3D p1 = new SPoint3D();
            SPoint3D p2 = new SPoint3D();
            SPoint3D p3 = new SPoint3D();
            SPoint3D p4 = new SPoint3D();
            List<SPoint3D> array = new List<SPoint3D>();
            BoundingBox bx = BoundingBox.Null;
            do
            {
                if (!sp.Pass("("))
                    throw new SpatialVUException("Expected '(' after '" + GeometryType + "(' in representation");
                if (!sp.Pass("("))
                    throw new SpatialVUException("Expected '(' after '" + GeometryType + "((' in representation");


                if (!p1.FromString(sp))
                    throw new SpatialVUException("Expected a facet vertex coordinate");

                if (!sp.Pass(","))
                    throw new SpatialVUException("Expected a , after vertex coordinate");

                if (!p2.FromString(sp))
                    throw new SpatialVUException("Expected a facet vertex coordinate");

                if (!sp.Pass(","))
                    throw new SpatialVUException("Expected a , after vertex coordinate");

                if (!p3.FromString(sp))
                    throw new SpatialVUException("Expected a facet vertex coordinate");

                if (!sp.Pass(","))
                    throw new SpatialVUException("Expected a , after vertex coordinate");
                // The fourth point only closes the ring as written by ToStringBuilder, so it is
                // parsed but neither stored nor included in the bounds.
                if (!p4.FromString(sp))
                    throw new SpatialVUException("Expected a facet vertex coordinate");


                bx.UnionWithSPoint3D(p1);
                bx.UnionWithSPoint3D(p2);
                bx.UnionWithSPoint3D(p3);
                array.Add(p1);
                array.Add(p2);
                array.Add(p3);

                if (!sp.Pass(")"))
                    throw new SpatialVUException("Expected ')' after vertices");

                if (!sp.Pass(")"))
                    throw new SpatialVUException("Expected ')' after vertices and )");
            }
            while (sp.Pass(","));

            if (!sp.Pass(")"))
                throw new SpatialVUException("Expected ')' in " + this.GeometryType + " representation");

            Vertices.Bounds = bx;
            // Each group of three buffered points becomes one facet, after the full bounds are set
            // on the vertex set.
            for (int i = 0; i < array.Count - 2; i += 3)
                TryAddFacet(array[i], array[i + 1], array[i + 2]);

            SetBounds(bx);
            _CentroidDirty = true;
        }

        public override Geometry ToSurface()
        {
            return this;
        }

        /// <summary>
        /// Writes the format FromString reads, repeating the first corner of each facet to close
        /// its ring.
        /// </summary>
        public override void ToStringBuilder(StringBuilder sb)
        {
            sb.Append(GeometryType + "(");
            for (int j = 0; j < Facets.Count; j++)
            {
                if (j > 0)
                    sb.Append(',');
                Facet f = Facets[j];
                sb.Append("((");
                f[0].Position.ToStringBuilder(sb, " ");
                sb.Append(',');
                f[1].Position.ToStringBuilder(sb, " ");
                sb.Append(',');
                f[2].Position.ToStringBuilder(sb, " ");
                sb.Append(',');
                f[0].Position.ToStringBuilder(sb, " ");
                sb.Append("))");
            }
            sb.Append(')');
        }


        #region Static functions
        public static TinZ Parse(string s)
        {
            StringParser sp = new StringParser(s);
            TinZ g = new TinZ();
            g.FromString(sp);
            return g;
        }

        /// <summary>
        /// Returns a new empty TIN on every access, so callers can change the result without
        /// affecting any other.
        /// </summary>
        public static TinZ Null
        {
            get { return new TinZ(); }
        }

        #endregion

        #endregion

        #region Overwitten functions

        /// <summary>
        /// Copies vertices in order with AddNoCheck, using each source Tag to point at its copy so
        /// facets rebuild on the copied vertices. Tags are then cleared, and cached bounds are
        /// reused only when they are not marked dirty.
        /// </summary>
        public override Geometry Clone()
        {
            TinZ to = new TinZ();
            to.Vertices.Bounds = this.Bounds();

            foreach (Vertex v in _Vertices)
                v.Tag = to._Vertices.AddNoCheck(v.Position);

            foreach (Facet f in _Facets)
                to.TryAddFacet(f[0].Tag as Vertex, f[1].Tag as Vertex, f[2].Tag as Vertex);

            foreach (Vertex v in _Vertices)
                v.Tag = null;

            if (!this._BoundsDirty)
                to.SetBounds(Bounds());
            else to.MakeDirty();
            return MakeSame(to);
        }

        /// <summary>
        /// Finds the facet with corners v1, v2 and v3 by first finding an edge between v1 and v2 in
        /// either direction, then checking that edge's facet and its twin's facet for v3; otherwise
        /// it returns null.
        /// </summary>
        public static Facet ContainingFacet(Vertex v1, Vertex v2, Vertex v3)
        {
            Edge ce = ContainingEdge(v1, v2);
            if (ce == null)
                return null;

            if (ce.Facet.ContainsVertex(v3))
                return ce.Facet;

            if (ce.Other != null && ce.Other.Facet.ContainsVertex(v3))
                return ce.Other.Facet;

            return null;
        }

        /// <summary>
        /// Edges are directed, so it looks for v1→v2 among v1's edges and then for v2→v1 among v2's
        /// edges, returning the first match or null.
        /// </summary>
        public static Edge ContainingEdge(Vertex v1, Vertex v2)
        {
            if (v1 == null || v2 == null)
                return null;

            Edge ce = null;
            foreach (Edge e in v1.Edges)
            {
                if (e.Vertex2 == v2)
                {
                    ce = e;
                    break;
                }
            }
            if (ce == null)
            {
                foreach (Edge e in v2.Edges)
                {
                    if (e.Vertex2 == v1)
                    {
                        ce = e;
                        break;
                    }
                }
            }
            return ce;
        }


        /// <summary>
        /// Rebuilt from facet bounds only, so vertices that no facet uses do not widen it; it
        /// returns false when there are no facets.
        /// </summary>
        public override bool ComputeBounds()
        {
            _Bounds = new BoundingBox();
            _Bounds.Empty = true;
            foreach (Facet f in _Facets)
                _Bounds.UnionWithBox(f.Bounds());

            return !_Bounds.Empty;
        }

        /// <summary>
        /// Each facet is projected with tx and tested against the pick point (px, py). lambda and
        /// mu weight corners 1 and 2 and corner 0 gets 1 − lambda − mu; e.g. 0.25 and 0.25 give
        /// corner 0 a weight of 0.5. The same weights give the model-space hit point and the
        /// projected depth. Only the first hit in facet order is reported.
        /// </summary>
        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
        {
            if (!Selectable || !Visible)
                return false;

            int i;
            double lambda, mu;
            HookList temp_list = new HookList();
            for (i = 0; i < _Facets.Count; i++)
            {
                SPoint3D p1 = _Facets[i][0].Position;
                SPoint3D p2 = _Facets[i][1].Position;
                SPoint3D p3 = _Facets[i][2].Position;

                tx.ApplyRef(ref p1);
                tx.ApplyRef(ref p2);
                tx.ApplyRef(ref p3);
                lambda = 0;
                mu = 0;
                if (GeometryOps.HookTriangle(p1, p2, p3, px, py, tolerance, ref lambda, ref mu))
                {
                    SPoint3D np = (_Facets[i][1].Position * lambda + _Facets[i][2].Position * mu + _Facets[i][0].Position * (1.0 - lambda - mu));
                    SPoint3D np2 = (p2 * lambda + p3 * mu + p1 * (1.0 - lambda - mu));
                    HookDescriptor hd = new HookDescriptor(this, np2.Z, np);
                    hd.Lambda = lambda;
                    hd.Mu = mu;
                    hd.Index = i;
                    temp_list.Add(hd);
                }
            }
            if (temp_list.Count > 0)
            {
                list.Add(temp_list[0]);
                return true;
            }
            return false;
        }

        /// <summary> See if the test is closed. Weak test </summary>
        public override int IsClosed()
        {
            // Returns 0 as soon as any facet edge has no twin, or a twin without a facet, meaning
            // a border edge; a TIN with no edges returns 1.
            foreach (Edge e in _Edges)
            {
                if (e.Facet != null && (e.Other == null || e.Other.Facet == null))
                    return 0;
            }
            return 1;
        }

        #endregion

        #region Editing
        /// <summary>
        /// Builds a new TIN whose vertices are rounded to the given number of decimals and merged
        /// with the given tolerance during insertion. Facets that collapse, e.g. two corners
        /// rounding to the same point, are dropped because their corners resolve to the same
        /// Vertex.
        /// </summary>
        public TinZ Discretize(int decimals, double tolerance)
        {
            TinZ result = new TinZ();
            result.Vertices.Bounds = Bounds();
            result.Vertices.Tolerance = tolerance;

            Vertex v1, v2, v3;
            foreach (Facet f in _Facets)
            {
                SPoint3D pt;
                v1 = result.AddVertex((pt = f.Vertex1.Position).Round(decimals));
                v2 = result.AddVertex((pt = f.Vertex2.Position).Round(decimals));
                v3 = result.AddVertex((pt = f.Vertex3.Position).Round(decimals));

                if (v1 != v2 && v2 != v3 && v1 != v3)
                    result.AddFacet(v1, v2, v3);
            }
            // The build tolerance applies only while inserting; afterwards the vertex set gets the
            // global 3D tolerance back.
            result.Vertices.Tolerance = Parameters.TheParameters.TOLERANCE3D;
            return result;
        }

        /// <summary>
        /// Same merge as Discretize without rounding: corners within tolerance resolve to one
        /// vertex, degenerate facets are dropped, and the result's storage then replaces this
        /// TIN's.
        /// </summary>
        public override void FilterDistanceInPlace(double tolerance)
        {
            TinZ result = new TinZ();
            result.Vertices.Bounds = Bounds();
            result.Vertices.Tolerance = tolerance;

            Vertex v1, v2, v3;
            foreach (Facet f in _Facets)
            {
                v1 = result.AddVertex(f.Vertex1.Position);
                v2 = result.AddVertex(f.Vertex2.Position);
                v3 = result.AddVertex(f.Vertex3.Position);

                if (v1 != v2 && v2 != v3 && v1 != v3)
                    result.AddFacet(v1, v2, v3);
            }
            result.Vertices.Tolerance = Parameters.TheParameters.TOLERANCE3D;

            // All three collections are swapped together because the new facets and edges refer to
            // the new vertex objects.
            _Vertices = result._Vertices;
            _Facets = result._Facets;
            _Edges = result._Edges;
        }
        #endregion
    }
    #endregion
}
