using System;
using System.Collections.Generic;
using IEnumerable = System.Collections.IEnumerable;

namespace BrireLix.Spatial.SqlServer {
    /// <summary>
    /// Used for indexing and searching a set of edges.  This includes intersecting, which will insert
    /// vertices at intersection points, split edges into multiple edges, each of which have their own
    /// vertex at both ends and a successor and predecesor, if they are on a ring.  All edges are expected
    /// to be oriented in a clockwise direction.
    /// </summary>
    public sealed class EdgeIndexer2D {
        private Octree<Edge2D>							_upTree      = null;				// index by up intersections
        private Octree<Edge2D>							_leftEdge    = null;				// For T-junction spatial analysis
        private Octree<Edge2D>							_rightEdge   = null;				// For T-junction spatial analysis
        private List<SPoint2D>							_vertexDups	 = new List<SPoint2D>();
        private VertexSet								_vertices	 = null;
        private BoundingBox2D							_bounds		 = new BoundingBox2D();
        /// <summary>
        /// The intersection tolerance is 100 times the global 2D tolerance and is applied in
        /// mapped, unit-square coordinates, not in world units.
        /// </summary>
        private double									_vertexTol   = Parameters.TheParameters.TOLERANCE2D * 100.0;
        private bool									_hitBoundary = false;
        private bool									_allowDups   = true;

        /// <summary>
        /// Create an EdgeIndexer2D, which can be used to extract intersections, split lines etc, for a specific
        /// coordinate system with an outer bounding box.
        /// </summary>
        /// <param name="bounds">Maximum extents, to allocate space in data structures - but not bounding box</param>
        /// <param name="capacity">Nominal capacity</param>
        public EdgeIndexer2D(BoundingBox2D bounds, Int32 capacity) {
            // The bounds are kept so Map and UnMap can convert between world and mapped
            // coordinates; the octrees themselves are built on a fixed unit box because all stored
            // positions are mapped first.
            _bounds = bounds;
            // A zero width or height is widened by 0.1 so that mapping never divides by zero; a
            // single point or a vertical line still gets a usable box.
            if (_bounds.Width == 0.0) {
                _bounds.Upper = new SPoint2D(_bounds.Upper.X + 0.1, _bounds.Upper.Y);
            }
            if (_bounds.Height == 0.0) {
                _bounds.Upper = new SPoint2D(_bounds.Upper.X, _bounds.Upper.Y + 0.1);
            }
            // Every index uses the unit square in X and Y with zero depth, so any point passed to
            // the trees must already be mapped into that range.
            BoundingBox	b3d = new BoundingBox(0, 0, 0, 1, 1, 0);
            _upTree    = new Octree<Edge2D>(b3d);
            _leftEdge  = new Octree<Edge2D>(b3d);
            _rightEdge = new Octree<Edge2D>(b3d);
            _vertices  = new VertexSet();
            // Setting Bounds rebuilds the vertex octree, so this assignment must come after the
            // VertexSet is created and before any vertex is added.
            _vertices.Bounds = b3d.Project();
        }

        /// <summary>
        /// return the bounds of the edge collection
        /// </summary>
        public BoundingBox2D Bounds { get { return _bounds; } }

        /// <summary>
        /// Change to real world coordinates
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public SPoint2D		UnMap(SPoint2D pt) {
            return _bounds.UnMap(pt);
        }

        /// <summary>
        /// Change to mapped coordinates
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public SPoint2D		Map  (SPoint2D pt) {
            return _bounds.Map(pt);
        }

        public BoundingBox	Map(BoundingBox2D box2d) {
            BoundingBox	b3d = new BoundingBox(Map(box2d.Lower).Project3D(), Map(box2d.Upper).Project3D());
            return b3d;
        }

        public BoundingBox  MapPoint(SPoint2D pt) {
            SPoint3D	b1 = Map(pt).Project3D();
            return new BoundingBox(b1, b1);
        }


        /// <summary>
        /// Number of edges in collection
        /// </summary>
        public Int32 Count { get { return _upTree.Count; } }

        /// <summary>
        /// The collection of points that are on edges, after intersection
        /// </summary>
        public List<SPoint2D> BoundaryPoints { get { return _vertexDups; } }

        /// <summary>
        /// Internally add an edge to the collection, the required version of which
        /// has already been made
        /// </summary>
        /// <param name="edge"></param>
        private void        _addEdge(Edge2D edge) {
            // Vertices are merged within tolerance, so two nearby input points can resolve to the
            // same vertex; a zero-length edge is dropped so it never enters the trees.
            if (edge.V1 == edge.V2) {
                return;
            }
            // Each edge is stored three times: by its own box for overlap queries, by its start
            // point and by its end point. Every add here must be matched by a remove with the same
            // box.
            this._upTree.Add	   (edge.Bounds3D(), edge);
            this._leftEdge.Add	   (edge.V1.Bounds(), edge);
            this._rightEdge.Add	   (edge.V2.Bounds(), edge);
        }

        /// <summary>
        /// Internally remove an edge from the collection, and ensure it is removed from both vertices
        /// </summary>
        /// <param name="edge"></param>
        private void		_removeEdge(Edge2D edge) {
            // A paired reverse edge is detached from this edge first, then removed itself, so both
            // halves of a shared boundary always leave the index together. Clearing both links
            // before the recursive call stops it coming back to this edge.
            if (edge.Other != null) {
                Edge2D	other = edge.Other;
                edge.Other.Other = null;
                edge.Other			= null;
                _removeEdge(other);
            }
            // The vertex lists only edges that start at it, so the edge is taken off V1 only. The
            // vertices stay in the vertex set even when no edge uses them any more.
            edge.V1.Edges.Remove(edge);
            this._upTree.Remove	  (edge.Bounds3D(), edge);
            this._leftEdge.Remove ( edge.V1.Bounds(), edge);
            this._rightEdge.Remove(edge.V2.Bounds(), edge);
        }

        /// <summary>
        /// Reverse the direction of edge, so from v2 to v1
        /// </summary>
        /// <param name="ed"></param>
        public void			Reverse(Edge2D ed) {
            // The start and end point trees are keyed by vertex position, so the edge is removed
            // under its old endpoints before the swap and added under the new ones afterwards. The
            // box in the main tree does not change, because it is the same whichever way the edge
            // runs.
            ed.V1.Edges.Remove(ed);
            this._leftEdge.Remove (ed.V1.Bounds(), ed);
            this._rightEdge.Remove(ed.V2.Bounds(), ed);
            Vertex	v = ed.V1;
            ed.V1 = ed.V2;
            ed.V2 = v;
            ed.V1.Edges.Add(ed);
            this._leftEdge.Add	  (ed.V1.Bounds(), ed);
            this._rightEdge.Add	  (ed.V2.Bounds(), ed);
        }

        /// <summary>
        /// Add an edge to the collection, with a single point for each edge
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <returns>The edge added</returns>
        public Edge2D    Add(SPoint2D pt1, SPoint2D pt2) {
            return _addEdge(Map(pt1), Map(pt2), 0);	
        }

        /// <summary>
        /// Add an edge to the collection, where tag is the initial index of this edge
        /// </summary>
        /// <param name="pt1"></param>
        /// <param name="pt2"></param>
        /// <param name="index">Index to set before adding the edge into the octree</param>
        /// <returns>The edge added</returns>
        public Edge2D	Add(SPoint2D pt1, SPoint2D pt2, Int32 index) {
            return _addEdge(Map(pt1), Map(pt2), index);	
        }

        /// <summary>
        /// Points reach here already mapped. The result is null when both ends merge into one
        /// vertex, or when duplicates are turned off and an edge from v1 to v2 already exists.
        /// </summary>
        private Edge2D	_addEdge(SPoint2D a, SPoint2D b, Int32 c) {
            Vertex				v1 = _vertices.Add(a);
            Vertex				v2 = _vertices.Add(b);
            if (v1 == v2) {
                return null;
            }
            if (_authorizeDup(v1, v2)) {
                return null;
            }
            // Index is set before _addEdge, but the Edge2D constructor has already linked this
            // edge to V1 and to any reverse partner before that check runs.
            Edge2D				ed = new Edge2D(v1, v2) { Index = c };
            _addEdge(ed);
            return ed;
        }

        /// <summary>
        /// Control to allow geometries between same two points in same direction
        /// </summary>
        public Boolean AllowDuplicateEdges { 
            get { return _allowDups; }
            set { _allowDups = value; }
        }

        /// <summary>
        /// Verify whether we can insert a second edge
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        private Boolean _authorizeDup(Vertex a, Vertex b) {
            // A true result means the edge is refused. With duplicates allowed it is never
            // refused; otherwise only an edge already running the same way between the same two
            // vertices blocks it, and an edge running the opposite way does not.
            if (_allowDups) {
                return false;
            }
            foreach (Edge2D edge2d in a.Edges) {
                if (edge2d.V2 == b) {
                    return true;
                }
            }
            return false;
        }

        public IEnumerable<Edge2D> Edges {
            get { return _upTree.Items; }
        }

        /// <summary>
        /// All of the edges that overlap with the supplied point (mapped already)
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        private IEnumerable		_pointIntersections(BoundingBox2D a) {
            return _upTree.TouchingBounds(a.Project3D());
        }


        /// <summary>
        /// All of the edges that overlap with the supplied point (mapped already)
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        private IEnumerable		_pointIntersections(SPoint2D a) {
            return _upTree.TouchingBounds(new BoundingBox(a.Project3D(), a.Project3D()));
        }


        /// <summary>
        /// Any edges whose start vertex is inside the supplied mapped point (or real world
        /// point if mapped is false)
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="mapped"></param>
        /// <returns></returns>
        public IEnumerable ContainingLeftPoint(SPoint2D pt, Boolean mapped = false) {
            if (!mapped) {
                return _leftEdge.TouchingBounds(new BoundingBox(Map(pt).Project3D(), Map(pt).Project3D()));
            }
            return _leftEdge.TouchingBounds(new BoundingBox(pt.Project3D(), pt.Project3D()));
        }

        /// <summary>
        /// Any edges whose end vertex is inside the supplied point (mapped or real world)
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="mapped"></param>
        /// <returns></returns>
        public IEnumerable ContainingRightPoint(SPoint2D pt, Boolean mapped = false) {
            if (!mapped) {
                return _rightEdge.TouchingBounds(new BoundingBox(Map(pt).Project3D(), Map(pt).Project3D()));
            }
            return _rightEdge.TouchingBounds(new BoundingBox(pt.Project3D(), pt.Project3D()));
        }
        
        /// <summary>
        /// Get all points that overlap with other segments
        /// </summary>
        /// <returns></returns>
        public List<Point> GetIntersections() {
            Int32				x;
            List<Point>			intersections = new List<Point>();
            Int32				numPts;
            SPoint2D[]			pts = new SPoint2D[2];
            Int32[]				posA = new Int32[2];
            Int32[]				posB = new Int32[2];

            numPts = 0;
            // Every pair that overlaps is visited in both orders, and pairs sharing an Index are
            // skipped, so each crossing between different regions can appear twice in the result.
            foreach (Edge2D ed1 in _upTree.Items) {
                foreach (Edge2D ed2 in _pointIntersections(ed1.Bounds())) {
                    if (ed2 != ed1 && ed2.Index != ed1.Index) {
                        numPts = ed1.Intersects(ed2, ref pts, ref posA, ref posB, _vertexTol);
                        for (x = 0; x < numPts; x++) {
                            intersections.Add(new Point(UnMap(pts[x])));
                        }
                    }
                }
            }
            return intersections;
        }

        /// <summary>
        /// Get all points that overlap with other segments, with sequence numbers for both lines and note the points are mapped
        /// back into real world coordinates
        /// </summary>
        /// <returns></returns>
        public List<IntersectionPoint> GetIntersectionPoints() {
            Int32					x;
            List<IntersectionPoint>	intersections = new List<IntersectionPoint>();
            Int32					numPts;
            SPoint2D[]				pts = new SPoint2D[2];
            IntersectionPoint		ip;

            Int32[]					posA = new Int32[2];
            Int32[]					posB = new Int32[2];

            numPts = 0;
            foreach (Edge2D ed1 in _upTree.Items) {
                foreach (Edge2D ed2 in _pointIntersections(ed1.Bounds())) {
                    // The strict less-than test visits each pair of different regions only once,
                    // and the two-region example below stores the lower index as Index2.
                    if (ed2 != ed1 && ed2.Index < ed1.Index) {
                        numPts = ed1.Intersects(ed2, ref pts, ref posA, ref posB, _vertexTol);
                        for (x = 0; x < numPts; x++) {
                            ip = new IntersectionPoint();
                            SPoint2D	pt = UnMap(pts[x]);
                            ip.X = (Single)pt.X;
                            ip.Y = (Single)pt.Y;
                            ip.Index1 = ed1.Index;
                            ip.Index2 = ed2.Index;
                            SPoint2D	a1 = UnMap(ed1.V1.Position);
                            Double		l1 = a1.DistanceTo(UnMap(ed1.V2.Position));
                            SPoint2D	a2 = UnMap(ed2.V1.Position);
                            Double		l2 = a2.DistanceTo(UnMap(ed2.V2.Position));
                            // The sequence value is the edge's SequenceNumber plus the fraction of
                            // its world length at which the crossing lies. For example, edge 3
                            // crossed 2 units into a 4-unit edge gives 3.5. Both values are
                            // computed in world units, after UnMap.
                            ip.Sequence1 = ed1.SequenceNumber + (Single)(pt.DistanceTo(a1) / l1);
                            ip.Sequence2 = ed2.SequenceNumber + (Single)(pt.DistanceTo(a2) / l2);
                            intersections.Add(ip);
                        }
                    }
                }
            }
            return intersections;
        }

        /// <summary>
        /// Get all points that overlap with other segments with the same index, but ignore segments whose index difference
        /// is 1 (ie neighbouring segments), as the end vertex will overlap with the start of the second segment.  This method
        /// is used to discover whether a region is self-intersecting (or has edge vertices in its interior).
        /// </summary>
        /// <param name="index">the region index to check with</param>
        /// <param name="maxSequenceNumber">Maximum sequence number for a ring</param>
        /// <returns></returns>
        public List<Point> GetSelfIntersections(Int32 index, Int32 maxSequenceNumber) {
            Int32			x;
            List<Point>		intersections = new List<Point>();
            Int32			oth;
            Int32			numPts;
            SPoint2D[]		pts = new SPoint2D[2];
            Int32[]			posA = new Int32[2];
            Int32[]			posB = new Int32[2];

            numPts = 0;
            foreach (Edge2D ed1 in _upTree.Items) {
                if (ed1.Index != index) {
                    continue;
                }
                foreach (Edge2D ed2 in _pointIntersections(ed1.Bounds())) {
                    if (ed2 != ed1 && ed2.Index == index) {
                        // Edges that are next to each other on a ring always share a vertex.
                        // Skipping a sequence gap of 1, and the wrap-around gap from the last edge
                        // back to the first, keeps those shared ends from being reported.
                        oth = Math.Abs(ed2.SequenceNumber - ed1.SequenceNumber);
                        if (oth == 1 || oth == maxSequenceNumber) {
                            continue;
                        }
                        numPts = ed1.Intersects(ed2, ref pts, ref posA, ref posB, _vertexTol);
                        for (x = 0; x < numPts; x++) {
                            intersections.Add(new Point(UnMap(pts[x])));

                        }
                    }
                }
            }
            return intersections;
        }

        /// <summary>
        /// Does one edge intersect another?
        /// </summary>
        /// <returns></returns>
        public Boolean		Intersects() {
            Int32			numPts;
            SPoint2D[]		pts  = new SPoint2D[2];
            Int32[]			posA = new Int32[2];
            Int32[]			posB = new Int32[2];

            foreach (Edge2D ed1 in _upTree.Items) {
                foreach (Edge2D ed2 in _pointIntersections(ed1.Bounds())) {
                    // This returns at the first contact between any two edges of different Index;
                    // contacts within the same region are ignored.
                    if (ed2.Index == ed1.Index) {
                        continue;
                    }
                    numPts = ed1.Intersects(ed2, ref pts, ref posA, ref posB, _vertexTol);
                    if (numPts > 0) {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// This is used for single dimension datasets, such as lines, or as part of more complex
        /// polygon geometry determination.
        /// </summary>
        /// <param name="iiDim">Once calculated, the dimension shared between regions of index 0 and 1</param>
        /// <param name="ieDim">Same for the union of boundary of region 1 with the interior of region 0</param>
        /// <param name="eiDim">Same for the union of boundary of region 0 with the interior of region 1</param>
        public void EdgeInteraction(out Int32 iiDim, out Int32 ieDim, out Int32 eiDim) {
            iiDim					= -1;
            ieDim					= -1;
            eiDim					= -1;
            Int32 numPts			= 0;
            SPoint2D[] pts			= new SPoint2D[2];
            Int32[] posA			= new Int32[2];
            Int32[] posB			= new Int32[2];

            foreach (Edge2D ed1 in _upTree.Items) {
                if (ed1.Index != 0) {
                    continue;
                }
                foreach (Edge2D ed2 in _pointIntersections(ed1.Bounds())) {
                    if (ed2.Index != 1) {
                        continue;
                    }
                    numPts = ed1.Intersects(ed2, ref pts, ref posA, ref posB, _vertexTol);
                    // Two shared points mean the edges overlap along a stretch. A position code of
                    // 0 means the point falls inside an edge rather than at one of its ends.
                    if (numPts == 2) {
                        iiDim = 1;
                        if (posA[0] == 0 || posA[1] == 0) {
                            eiDim = 1;
                        }
                        if (posB[0] == 0 || posB[1] == 0) {
                            ieDim = 1;
                        }
                    } else if (numPts == 1) {
                        ieDim = 1;
                        eiDim = 1;
                        if (iiDim == -1) {
                            iiDim = 0;
                        }
                    } else {
                        ieDim = 1;
                        eiDim = 1;
                    }
                    // This stops early only once the interior contact is a line and both
                    // boundary-to-interior values are set.
                    if      (iiDim != -1 && iiDim != 0 && ieDim != -1 && eiDim != -1) {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// This is used for two dimensional data, polygons
        /// </summary>
        /// <param name="boundaryDimension">Once calculated, the dimension shared between regions of index 0 and 1</param>
        /// <param name="interiorDimension">Same for the union of boundary of region 1 with the interior of region 0</param>
        /// <param name="exteriorDimension">Same for the union of boundary of region 0 with the interior of region 1</param>
        public void EdgeInteractionPolygon(out Int32 boundaryDimension, out Int32 interiorDimension, out Int32 exteriorDimension) {
            boundaryDimension = -1;
            interiorDimension = -1;
            exteriorDimension = -1;
            Int32 numPts = 0;
            SPoint2D[] pts = new SPoint2D[2];
            Int32[] posA = new Int32[2];
            Int32[] posB = new Int32[2];
            Int32	val;

            foreach (Edge2D ed1 in _upTree.Items) {
                // Edges of region 1 are checked by casting a ray against region 0. A result of
                // zero crossings marks exterior contact; a non-zero result marks interior contact.
                // Ends that fall on the boundary are skipped.
                if (ed1.Index != 0) {
                    if (exteriorDimension != -1 && interiorDimension != -1) {
                        continue;
                    }
                    val = _rightTraversalCount(ed1.V1.Position, 0, null);
                    if (!HitBoundary) {
                        if (val == 0) {
                            exteriorDimension = 1;
                        } else {
                            interiorDimension = 1;
                        }
                    }
                    if (exteriorDimension == -1 || interiorDimension == -1) {
                        val = _rightTraversalCount(ed1.V2.Position, 0, null);
                        if (!HitBoundary) {
                            if (val == 0) {
                                exteriorDimension = 1;
                            } else {
                                interiorDimension = 1;
                            }
                        }
                    }
                    if (interiorDimension == -1 || exteriorDimension == -1 || boundaryDimension == -1) {
                        continue;
                    }
                    return;
                }

                Int32		ii;
                SPoint2D	testPoint;
                foreach (Edge2D ed2 in _pointIntersections(ed1.Bounds())) {
                    if (ed2.Index != 0) {
                        numPts = ed1.Intersects(ed2, ref pts, ref posA, ref posB, _vertexTol);
                        testPoint = new SPoint2D();
                        Boolean			gotTest = false;
                        if (numPts == 2) {
                            boundaryDimension = 1;								// Possibly this is an edge shared between the two polygons
                            if (interiorDimension != -1 && exteriorDimension != -1) {
                                return;
                            }
                            ii = -1;
                            // For an overlap, the code looks for the one end of ed2 that lies
                            // strictly inside ed1. The mapping 3 - ii turns position 1 into ed2's
                            // V2 and position 2 into its V1, the end away from ed1.
                            if (posB[0] == 0) {									//   We want one point inside both edges
                                if (posB[1] != 0) {
                                    ii = posB[1];
                                }
                            } else if (posB[1] == 0) {
                                ii = posB[0];
                            }
                            if (ii == -1) {
                                continue;
                            }
                            ii = 3 - ii;
                            if (ii == 1) {										//   Find the vertex of ed2 not in ed1
                                testPoint = ed2.V1.Position;
                            } else {
                                testPoint = ed2.V2.Position;
                            }
                            gotTest = true;
                        } else if (numPts == 1) {
                            // When the single contact lies inside ed2 rather than at one of its
                            // ends, region 1 crosses region 0, so all three values are settled and
                            // the method returns at once.
                            if (posB[0] == 0) {									//   Try a line broken by a vertex from region 1
                                interiorDimension = 1;
                                exteriorDimension = 1;
                                boundaryDimension = 0;
                                return;
                            }
                            if (posB[0] == 1) {
                                testPoint = ed2.V2.Position;
                            } else {
                                testPoint = ed2.V1.Position;
                            }
                            gotTest = true;
                            if (boundaryDimension == -1) {
                                boundaryDimension = 0;
                            }
                        }
                        if (gotTest) {
                            SPoint2D	center = testPoint;
                            // The loop runs at most 16 times, but the test point never moves, so
                            // every pass tests the same point; if that point lies on a region 0
                            // line, no answer is produced.
                            for (Int32 x = 0; x < 16; x++) {
                                if (!_pointOnLines(center, 0)) {
                                    if (_rightTraversalCount(center, 0, null) == 0) {
                                        exteriorDimension = 1;
                                        break;
                                    } else {
                                        interiorDimension = 1;
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    if (interiorDimension != -1 && exteriorDimension != -1 && boundaryDimension != -1) {
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Check whether a point is on one or more of the lines - to be used with
        /// line string geoms.
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="index"></param>
        public Boolean		PointOnLines(SPoint2D pt, Int32 index) {
            return _pointOnLines(Map(pt), index);
        }

        /// <summary>
        /// The point must already be mapped. Only edges whose Index matches index are tested.
        /// </summary>
        private Boolean		_pointOnLines(SPoint2D pt, Int32 index) {
            foreach (Edge2D edge in _pointIntersections(pt)) {
                if (edge.Index != index) {
                    continue;
                }
                if (GeometryOps.PointOnLine(pt, edge.V1.Position, edge.V2.Position)) {
                    return true;
                }
            }
            return false;
        }
        
        /// <summary>
        /// Return all points shared or touching another edge of a different region.
        /// </summary>
        /// <param name="doSelf">From a region, look for other edges of the same region, and map inclusion</param>
        public Int32 SplitAtIntersections(Boolean doSelf) {
            Int32 count = 0;
            _vertexDups.Clear();
            foreach (Edge2D ed1 in _upTree.Items) {
                foreach (Edge2D ed2 in _pointIntersections(ed1.Bounds())) {
                    // With doSelf set, every ordered pair is tested, including pairs in the same
                    // region. Without it, each pair from different regions is tested once.
                    if ( ( doSelf && ed2 != ed1) ||
                         (!doSelf && ed2.Index < ed1.Index)) {
                        Int32				numPts;
                        SPoint2D[]			pts = new SPoint2D[2];
                        Int32[]				posA = new Int32[2];
                        Int32[]				posB = new Int32[2];

                        numPts = ed1.Intersects(ed2, ref pts, ref posA, ref posB, _vertexTol);
                        for (Int32 x = 0; x < numPts; x++) {
                            // Position 0 means the crossing lies strictly inside that edge. The
                            // point is saved in the edge's Tag so the edge can be split later, and
                            // duplicate points are not added twice.
                            if (posA[x] == 0) {
                                List<SPoint2D>	splits1 = ed1.Tag as List<SPoint2D>;
                                if (splits1 == null) {
                                    splits1 = new List<SPoint2D>();
                                    ed1.Tag = splits1;
                                }
                                if (!splits1.Contains(pts[x])) {
                                    splits1.Add(pts[x]);
                                }
                                count++;
                            }
                            if (posB[x] == 0) {
                                List<SPoint2D>	splits2 = ed2.Tag as List<SPoint2D>;
                                if (splits2 == null) {
                                    splits2 = new List<SPoint2D>();
                                    ed2.Tag = splits2;
                                }
                                if (!splits2.Contains(pts[x])) {
                                    splits2.Add(pts[x]);
                                }
                                count++;
                            }
                            // A crossing that lands on an existing vertex of another region's edge
                            // is recorded once, in world coordinates, in BoundaryPoints, and the
                            // vertex is flagged. The else-if chain means only the first matching
                            // end is recorded for each point.
                            if (ed1.Index != ed2.Index) {
                                if        (posA[x] == 1) {
                                    Increment(UnMap(ed1.V1.Position));
                                    ed1.V1.Intersection = true;
                                    count++;
                                } else if (posA[x] == 2) {
                                    Increment(UnMap(ed1.V2.Position));
                                    ed1.V2.Intersection = true;
                                    count++;
                                } else if (posB[x] == 1) {
                                    Increment(UnMap(ed2.V1.Position));
                                    ed2.V1.Intersection = true;
                                    count++;
                                } else if (posB[x] == 2) {
                                    Increment(UnMap(ed2.V2.Position));
                                    ed2.V2.Intersection = true;
                                    count++;
                                }
                            }
                        }
                    }
                }
            }
            // The split is done over a copy of the edge list, because removing and adding edges
            // during the loop would change the tree's collection.
            List<Edge2D>		edList = new List<Edge2D>(_upTree.Items);
            Int32				total  = edList.Count;
            Edge2D				edge;
            Edge2D				v2;
            for (Int32 x = 0; x < total; x++) {
                edge = edList[x];
                if (edge.Tag != null) {
                    List<SPoint2D>	list = edge.Tag as List<SPoint2D>;
                    // Split points are sorted along the edge from V1 to V2, so the new pieces run
                    // in order. For example, points at 0.7 and 0.2 of the edge give pieces 0–0.2,
                    // 0.2–0.7 and 0.7–1.
                    _sortList(list, edge);
                    Edge2D		other = edge.Other;
                    _removeEdge(edge);
                    if (other != null && other.Tag == null) {
                        other.V1.Edges.Add(other);
                        _addEdge(other);
                    }
                    SPoint2D		frst = edge.V1.Position;
                    for (Int32 z = 0; z < list.Count; z++) {
                        // A piece that collapses to nothing, or is refused as a duplicate, comes
                        // back null. In that case frst stays where it is, so the next piece starts
                        // from the last good vertex.
                        v2 = _addEdge(frst, list[z], edge.Index);
                        if (v2 != null) {
                            v2.V2.Intersection = true;
                            frst = list[z];
                        }
                    }
                    _addEdge(frst, edge.V2.Position, edge.Index);
                    edge.Tag = null;
                }
            }
            return count;
        }

        private void Increment(SPoint2D pt) {
            if (!_vertexDups.Contains(pt)) {
                _vertexDups.Add(pt);
            }
        }

        private sealed class DirectionComparer : IComparer<SPoint2D> {
            private SPoint2D		_r;
            public DirectionComparer(SPoint2D a) {
                _r = a;
            }
            public int Compare(SPoint2D a, SPoint2D b) {
                // The comparison uses the projection of a and b onto the edge direction, so points
                // nearer V1 sort first. Points level along the edge compare as equal.
                Double		res = (b - a).Dot(_r);
                if (res > 0) {
                    return -1;
                } else if (res < 0) {
                    return 1;
                } 
                return 0;
            }
        }

        
        private static void _sortList(List<SPoint2D> list, Edge2D edge2d) {
            list.Sort(new DirectionComparer(edge2d.V2.Position - edge2d.V1.Position));
        }

        /// <summary>
        /// Are we inside the geometry (must have interior tag)
        /// </summary>
        /// <param name="tag"></param>
        /// <param name="pt"></param>
        /// <returns></returns>
        public Boolean		Contains(Int32 tag, SPoint2D pt) {
            Int32		a = _rightTraversalCount(Map(pt), tag, null);
            return (a != 0);
        }

        /// <summary>
        /// Is the center of the edge inside the geometry
        /// </summary>
        /// <param name="edge"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public Boolean		Contains(Edge2D edge, Int32 tag) {
            Int32	a = _rightTraversalCount(edge.Center, tag, null);
            return (a != 0);
        }
        
        public Boolean HitBoundary {
            get { return _hitBoundary; }
        }

        /// <summary>
        /// How many times do we cross a boundary, looking along the x axis
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="tag"></param>
        /// <param name="ignoreEdge"></param>
        /// <returns></returns>
        private Int32 _rightTraversalCount(SPoint2D pt, Int32 tag, Edge2D ignoreEdge) {
            // HitBoundary is reset by every traversal call, so callers have to read it straight
            // after the call they care about.
            _hitBoundary = false;
            SPoint3D				a = pt.Project3D();
            // The ray runs to the right at least to the far side of the unit box, which reaches
            // past any edge from any start point. Only edges carrying the given tag are counted.
            SPoint2D				b = (pt + new SPoint2D(Math.Max(1.0, 1.0 - pt.X), 0.0));
            BoundingBox				c = new BoundingBox(a, b.Project3D());

            Int32					cnt = 0;
            Int32					crossings = 0;
            Double					iPt = 0.0;
            foreach (Edge2D edge2d in _upTree.TouchingBounds(c)) {
                if (edge2d == ignoreEdge) {
                    continue;
                }
                if (edge2d.Index != tag) {
                    continue;
                }
                iPt = 0.0;
                crossings  = SPoint2D.HorIntersect(pt.X, pt.Y, edge2d.V1.Position.X, edge2d.V1.Position.Y, edge2d.V2.Position.X, edge2d.V2.Position.Y, ref iPt, _vertexTol);
                cnt += crossings;
                // A crossing within tolerance of the start point means the point lies on the
                // boundary, and callers treat that count as unreliable.
                if (!HitBoundary && crossings != 0 && Math.Abs(iPt) < _vertexTol) {
                    _hitBoundary = true;
                }
            }
            return cnt;
        }

        /// <summary>
        /// How many times do we cross a boundary
        /// </summary>
        /// <param name="pt"></param>
        /// <param name="tag"></param>
        /// <returns></returns>
        public Int32 UpTraversalCount(SPoint2D pt, Int32 tag, Edge2D ignoreEdge) {
            _hitBoundary = false;
            SPoint3D				a = pt.Project3D();
            // The query box extends upward, and the crossing test swaps X and Y so the horizontal
            // test counts crossings of the upward ray.
            SPoint2D				b = (pt + new SPoint2D(0.0, Math.Max(1.0, 1.0 - pt.Y)));
            BoundingBox				c = new BoundingBox(a, b.Project3D());

            Int32					cnt = 0;
            Int32					crossings = 0;
            Double					iPt = 0.0;
            foreach (Edge2D edge2d in _upTree.TouchingBounds(c)) {
                if (edge2d == ignoreEdge) {
                    continue;
                }
                if (edge2d.Index != tag) {
                    continue;
                }
                iPt = 0.0;
                crossings  = SPoint2D.HorIntersect(pt.Y, pt.X, edge2d.V1.Position.Y, edge2d.V1.Position.X, edge2d.V2.Position.Y, edge2d.V2.Position.X, ref iPt, _vertexTol);
                cnt += crossings;
                if (!HitBoundary && crossings != 0 && Math.Abs(iPt) < _vertexTol) {
                    _hitBoundary = true;
                }
            }
            return cnt;
        }

        /// <summary>
        /// Mark the edges that are inside, and mark those that have right or left interior
        /// as included, and to swap an included/excluded edge.  This is part of the overlay
        /// processing, and generates data required to pull off a new ring (given complexity).
        /// </summary>
        /// <param name="leftInside">Whether the left hand side of each edge has interior</param>
        /// <param name="rightInside">Whether the right hand side of each edge has interior</param>
        public void MarkIncluded(Boolean leftInside, Boolean rightInside) {
            foreach (Edge2D ed in _upTree.Items) {
                _markIncluded(leftInside, rightInside, ed);
            }
        }

        private void _markIncluded(Boolean leftInside, Boolean rightInside, Edge2D edge) {
            Boolean		inside;
            if (edge.Other != null) {
                // A paired edge sits on a boundary shared by both regions. When both sides are
                // treated alike, only one direction of the pair is kept, so the shared stretch
                // comes out once.
                if (leftInside == rightInside) {
                    // Both inside, or outside, choose when pairing
                    if (edge.V1 == edge.Other.V1) {
                        edge.Included		  = true;
                        edge.Other.Included = false;
                    } else {
                        edge.Included		  = false;
                        edge.Other.Included = false;
                    }
                    return;
                } 
                // difference between inside must mean both are included or neither on a common edge, see if there is a paired edge
                if (edge.V1 == edge.Other.V1) {
                    if (leftInside) {
                        if (edge.Index == 0) {
                            edge.Included		  = false;
                            edge.Other.Included = true;
                            return;
                        } else {
                            edge.Included		  = true;
                            edge.Other.Included = false;
                            return;
                        }
                    } else {
                        if (edge.Index == 0) {
                            edge.Included		  = true;
                            edge.Other.Included = false;
                            return;
                        } else {
                            edge.Included		  = false;
                            edge.Other.Included = true;
                            return;
                        }
                    }
                } else {
                    edge.Included		  = false;
                    edge.Other.Included = false;
                    return;
                }
            }
            // An unpaired edge is kept when its midpoint is inside the other region and that side
            // is meant to be kept, or outside it and that side is not.
            if (edge.Index == 0) {
                inside = _rightTraversalCount(edge.Center, 1, null) != 0;
                edge.Included = (leftInside && inside) || (!leftInside && !inside);
            } else {
                inside = _rightTraversalCount(edge.Center, 0, null) != 0;
                edge.Included = (rightInside && inside) || (!rightInside && !inside);
            }
        }


        /// <summary>
        /// This gives the same decision as the method above but returns it without changing
        /// Included. PullOffRings uses it to pick edges to start and extend rings.
        /// </summary>
        private Boolean		_markIncluded(Boolean leftInside, Boolean rightInside, Edge2D edge, Boolean doUpTraverse) {
            if (edge.Other != null) {
                if (leftInside == rightInside) {
                    // Both inside, or outside, choose when pairing
                    if (edge.V1 == edge.Other.V1) {
                        if (leftInside) {
                            if (edge.Index == 0) {
                                return false;
                            } else {
                                return true;
                            }
                        } else {
                            if (edge.Index == 0) {
                                return true;
                            } else {
                                return false;
                            }
                        }
                    } else {
                        return false;
                    }
                } 
                // difference between inside must mean both are included or neither on a common edge, see if there is a paired edge
                if (edge.V1 == edge.Other.V1) {
                    if (leftInside) {
                        if (edge.Index == 0) {
                            return false;
                        } else {
                            return true;
                        }
                    } else {
                        if (edge.Index == 0) {
                            return true;
                        } else {
                            return false;
                        }
                    }
                } else {
                    return false;
                }
            }
            Boolean			a;
            if (doUpTraverse) {
                if (edge.Index == 0) {
                    a  = this.UpTraversalCount(edge.Center, 1, null) != 0;
                    return (leftInside && a) || (!leftInside && !a);
                } else {
                    a = this.UpTraversalCount(edge.Center, 0, null) != 0;
                    return (rightInside && a) || (!rightInside && !a);
                }
            } 
            if (edge.Index == 0) {
                a = _rightTraversalCount(edge.Center, 1, null) != 0;
                return (leftInside && a) || (!leftInside && !a);
            }
            Boolean			inside0 = _rightTraversalCount(edge.Center, 0, null) != 0;
            return (rightInside && inside0) || (!rightInside && !inside0);
        }

        public List<LineString> PullOffRings(Boolean leftInside, Boolean rightInside) {
            LineString		ring;
            Edge2D			edge, edge1;
            Int32			x, y;
            Boolean			found;
            List<LineString>	outer = new List<LineString>();
            Dictionary<SPoint2D, Int32>		dict;
            Int32			strt;

            while (true) {
                edge = null;
                foreach (Edge2D candidate in this.Edges) {
                    if (candidate.Included) {
                        continue;
                    }
                    if (this._markIncluded(leftInside, rightInside, candidate, false)) {
                        edge = candidate;
                        break;
                    }
                }
                if (edge == null) {
                    break;
                }
                edge1			= edge;
                edge1.Included = true;
                ring		= new LineString();
                ring.Add(UnMap(edge1.V1.Position));
                ring.Add(UnMap(edge1.V2.Position));
                do {
                    found = false;
                    // A vertex with one outgoing edge is followed without checking whether that
                    // edge should be included. With several edges, the first included edge wins;
                    // failing that, a single unpaired edge that has not been used is taken.
                    if (edge1.V2.Edges.Count == 1) {
                        if (!edge1.V2.Edges[0].Included) {
                            edge1.V2.Edges[0].Included = true;
                            edge1 = edge1.V2.Edges[0];
                            ring.Add(UnMap(edge1.V2.Position));
                            found = true;
                        }
                    }
                    else {
                        foreach (Edge2D edge2d in edge1.V2.Edges) {
                            if (edge2d.Included) {
                                continue;
                            }
                            if (!_markIncluded(leftInside, rightInside, edge2d, false)) {
                                continue;
                            }
                            edge2d.Included = true;
                            ring.Add(UnMap(edge2d.V2.Position));
                            found = true;
                            edge1 = edge2d;
                            break;
                        }
                        if (!found) {
                            List<Edge2D>		list = new List<Edge2D>();
                            foreach (Edge2D ed2 in edge1.V2.Edges) {
                                if (ed2.Included) {
                                    continue;
                                }
                                if (ed2.Other == null) {
                                    list.Add(ed2);
                                }
                            }
                            if (list.Count == 1) {
                                edge1 = list[0];
                                ring.Add(UnMap(edge1.V2.Position));
                                found = true;
                                edge1.Included = true;
                            }
                        }
                    }
                } while (found && (ring[0] != ring[ring.NumPoints() - 1]));

                if (ring.NumPoints() > 0) {
                    if (ring[0] == ring[ring.NumPoints() - 1]) {
                        dict = new Dictionary<SPoint2D, Int32>();
                        x = 0;
                        LineString		r;
                        // A closed walk can pass through the same point more than once. Each
                        // repeat cuts off the loop between the two visits as a separate ring and
                        // removes its inner points from the lookup, so each ring returned is
                        // simple.
                        while (x < ring.VertexCount) {
                            if (dict.ContainsKey(ring[x])) {
                                strt = dict[ring[x]];
                                r = new LineString();
                                for (y = strt; y <= x; y++) 
                                {
                                    r.LineVertices.Add(ring[y]);
                                }
                                for (y = strt + 1; y < x; y++) {
                                    dict.Remove(ring[y]);
                                }
                                if (r.VertexCount >= 2) 
                                    outer.Add(r);
                                ring.LineVertices.RemoveRange(strt + 1, x - strt);
                                x = strt + 1;
                            }
                            else {
                                dict.Add(ring[x], x++);
                            }
                        }
                    }
                }
            }
            return outer;
        }
        /// <summary>
        /// An edge has a start and end, a tag and an inside/outside marker,
        /// and an indicator for the previous edge in the ring, which we can call
        /// the Other, which will go null if we split the ring and create separate pieces
        /// An edge is an oriented line segment, where the left hand side marks region interior.
        /// edge2d.Matches(other) returns 0 if neither match, -1 if V1-V2 matches other.v2-other.v1, and +1 if directions match.
        /// edge2d.Intersects(other)  returns info about 0, 1 or 2 point intersections
        /// </summary>
        public sealed class Edge2D {
            public Vertex   V1;
            public Vertex   V2;
            public Int32    Index;
            public Boolean  Included;
            public Object   Tag;
            public Int32	SequenceNumber;
            public   Int32	Sentinal;
            public	 Int32	LocalSentinal;
            private  Edge2D _other;
            /// <summary>
            /// Create an edge between two vertices - note that these are vertices, and can be shared
            /// Therefore it also tries to find the other start of this edge and set the
            /// Other pointer.
            /// </summary>
            /// <param name="v1"></param>
            /// <param name="v2"></param>
            public Edge2D(Vertex v1, Vertex v2) {
                V1 = v1;
                V2 = v2;
                _lookForOther();
            }

            /// <summary>
            /// Create an edge between two vertices, with an associated index.  This is the
            /// same as the two argument constructor, but tags the edge with an identiy prior
            /// to registration.
            /// </summary>
            /// <param name="v1"></param>
            /// <param name="v2"></param>
            /// <param name="tag">index value</param>
            public Edge2D(Vertex v1, Vertex v2, Int32 tag) {
                V1 = v1;
                V2 = v2;
                Index = tag;
                _lookForOther();
            }
            /// <summary>
            /// An edge has been created, look in the pool of other edges in the vertex,
            /// if the endpoints match, and the order is reversed, then set the Others in
            /// both edges, and add this edge to V1.
            /// </summary>
            private void		_lookForOther() {
                // The first search looks for an existing edge with the same start and end. The
                // second looks for one running the opposite way. Either one becomes Other, and the
                // last match found wins.
                Int32 edgeCount = V1.Edges.Count;
                for (Int32 x = 0; x < edgeCount; x++) {
                    if (V1.Edges[x].V2 == V2) {
                        V1.Edges[x].Other = this;
                        Other = V1.Edges[x];
                    }
                }
                if (Other == null) {
                    edgeCount = V2.Edges.Count;
                    for (Int32 y = 0; y < edgeCount; y++) {
                        if (V2.Edges[y].V2 == V1) {
                            V2.Edges[y].Other = this;
                            Other = V2.Edges[y];
                        }
                    }
                }
                // The edge adds itself to V1 here, so whoever creates it must not add it again.
                V1.Edges.Add(this);
            }

            /// <summary> 
            /// Return the length of the edge, V1 to V2
            /// </summary>
            /// <returns></returns>
            public Double Length() {
                return V1.Position.DistanceTo(V2.Position);
            }
            /// <summary>
            /// Find if one edge intersects another, returns the number of coincident points and their positions.
            /// Maximum of two points coincident per intersection, the posN array indicates whether against vertex 1 or 2 of each edge
            /// </summary>
            /// <param name="rhs"></param>
            /// <param name="pt"></param>
            /// <param name="pos1"></param>
            /// <param name="pos2"></param>
            /// <param name="tolerance"></param>
            /// <returns></returns>
            public Int32        Intersects(Edge2D rhs, ref SPoint2D[] pt, ref Int32[] pos1, ref Int32[] pos2, Double tolerance) {
                return SPoint2D.Intersect(V1.Position, V2.Position, rhs.V1.Position, rhs.V2.Position, ref pt, ref pos1, ref pos2, tolerance);
            }

            /// <summary>
            /// Two edges match by vertexes.  They either match in order, or reversed orders
            /// indicating duplicates or paired directions - we do not have a measure for
            /// reverse and in opposite directions (as its simply Edge.V2.Edge1.matches(Edge.V1.Eage1))
            /// </summary>
            /// <param name="rhs"></param>
            /// <returns>0 don't match, 1 do match, -1 in reverse</returns>
            public Int32        Matches(Edge2D rhs) {
                if (V1 == rhs.V1 && V2 == rhs.V2) {
                    return 1;
                } else if (V1 == rhs.V2 && V2==rhs.V1) {
                    return -1;
                }
                return 0;
            }

            /// <summary>
            /// THe center of the edge - mid way between its two vertices
            /// </summary>
            public SPoint2D Center {
                get {
                    return (V1.Position + V2.Position) / 2.0;
                }
            }
            /// <summary>
            /// Construct a 2D bounding box for this edge
            /// </summary>
            /// <returns></returns>
            public BoundingBox2D Bounds() {
                return new BoundingBox2D(new SPoint2D(Math.Min(V1.Position.X, V2.Position.X), Math.Min(V1.Position.Y, V2.Position.Y)),
                                       new SPoint2D(Math.Max(V1.Position.X, V2.Position.X), Math.Max(V1.Position.Y, V2.Position.Y)));
            }

            /// <summary>
            /// Construct a 3D bounding box for this edge
            /// </summary>
            /// <returns></returns>
            public BoundingBox Bounds3D() {
                return new BoundingBox(new SPoint3D(Math.Min(V1.Position.X, V2.Position.X), Math.Min(V1.Position.Y, V2.Position.Y), 0.0),
                                       new SPoint3D(Math.Max(V1.Position.X, V2.Position.X), Math.Max(V1.Position.Y, V2.Position.Y), 0.0));
            }

            /// <summary>
            /// Return end points, index, and state of inside and "other"
            /// </summary>
            /// <returns></returns>
            public override String ToString() {
                return "(" + V1.Position.ToString() + ") - (" + V2.Position.ToString() + ") " + Included.ToString() + " - " + Index.ToString() + (Other == null ? "" : " Other") + ", Len: " + Length().ToString();
            }
            /// <summary>
            /// Return a reference to the previous edge
            /// </summary>
            public Edge2D Other {
                get { return _other; }
                set { _other = value; }
            }
        }

        /// <summary>
        /// A vertex holds multiple edges that start at the same point.  An edge is then identified
        /// by two vertexes, a start and an end.  Edges are defined as starting at the same point
        /// and ending at any other point.  Each vertex is part of an rtree structure in the parent class.
        /// </summary>
        public sealed class Vertex {
            private SPoint2D        _position;
            private Boolean         _isIntersection;
            private List<Edge2D>    _edges = new List<Edge2D>();
            /// <summary>
            /// Creates a vertex, intended for internal use only from the parent class
            /// </summary>
            internal Vertex() {
            }

            /// <summary>
            /// Creates a vertex, intended for internal use only.
            /// </summary>
            /// <param name="pos"></param>
            internal Vertex(SPoint2D pos) {
                _position = pos;
            }
            /// <summary>
            /// When edges intersect, they need to be split.  The intersecting vertex in this
            /// case is marked.
            /// </summary>
            public Boolean Intersection {
                get { return _isIntersection; }
                set { _isIntersection = value; }
            }
            /// <summary>
            /// Return the list of edges that have this vertex as a starting point
            /// </summary>
            public List<Edge2D> Edges {
                get { return _edges; }
                set { _edges = value; }
            }
            /// <summary>
            /// Access to the position
            /// </summary>
            public SPoint2D Position {
                get { return _position; }
            }
            /// <summary>
            /// Internal position setting
            /// </summary>
            /// <param name="pos"></param>
            internal void SetPosition(SPoint2D pos) {
                _position = pos;
            }
            /// <summary>
            /// Create a 3D bounding box for this vertex
            /// </summary>
            /// <returns></returns>
            public BoundingBox Bounds() {
                SPoint3D	pt3 = _position.Project3D();
                return new BoundingBox(pt3, pt3);
            }

            /// <summary>
            /// String representation, same as position
            /// </summary>
            /// <returns></returns>
            public override String ToString() {
                return Position.ToString();
            }

            /// <summary>
            /// Hash code based on the position
            /// </summary>
            /// <returns></returns>
            public override int GetHashCode() {
                return Position.GetHashCode();
            }
        }

        /// <summary>
        /// This object manages the vertices that describe edge. As stated earlier, a vertex can hold
        /// multiple intersections, and this allows the ability to discover the edges from a vertex
        /// </summary>
        public sealed class VertexSet : IEnumerable<Vertex> {
            private Octree<Vertex>		_octree;
            /// <summary>
            /// The default bounds are only a placeholder; the indexer replaces them with the unit
            /// box straight after construction.
            /// </summary>
            private BoundingBox2D _bounds    = new BoundingBox2D(new SPoint2D(-1000, -1000), new SPoint2D(1000, 1000));
            /// <summary>
            /// Vertices merge within 10,000 times the 2D tolerance, measured as the largest of the
            /// X and Y differences. This is far coarser than the edge tolerance.
            /// </summary>
            private Double _minVertexSep = Parameters.TheParameters.TOLERANCE2D * 10000.0;
            /// <summary>
            /// Create a vertex set, with initial null bounds and tolerance set to a very small number (much less)
            /// than can be represented in a 32 bit float as the SQL server type returns.
            /// </summary>
            public VertexSet() {
            }
            /// <summary>
            /// Return or set the bounds of the vertex collection
            /// </summary>
            public BoundingBox2D Bounds {
                get { return _bounds; }
                set {
                    _bounds = value;
                    _octreeFromScratch();
                }
            }
            /// <summary>
            /// Internal use - creates a new Octree object with new bounds and registers all vertexes
            /// </summary>
            private void _octreeFromScratch() {
                // Existing vertices are added again under the new bounds, so changing Bounds keeps
                // every vertex in the set.
                List<Vertex>		recycle = new List<Vertex>();
                if (_octree != null) {
                    recycle.AddRange(_octree.Items);
                }
                _octree = new Octree<Vertex>(_bounds.Project3D());
                foreach (Vertex v in recycle) {
                    _octree.Add(new BoundingBox(v.Position.X, v.Position.Y, 0, v.Position.X, v.Position.Y, 0), v);
                }
            }
            /// <summary>
            /// Find a vertex by a given position
            /// </summary>
            /// <param name="pt"></param>
            /// <returns></returns>
            public Vertex Lookup(SPoint2D pt) {
                Double tol = _minVertexSep;
                foreach (Vertex v in _octree.TouchingBounds(new BoundingBox(pt.X-tol, pt.Y-tol, 0, pt.X+tol, pt.Y+tol, 0))) {
                    if (v.Position.MaxNormBetween(pt) < tol) {
                        return v;
                    }
                }
                return null;
            }
            /// <summary>
            /// Create a vertex from a given position
            /// </summary>
            /// <param name="pos"></param>
            /// <returns></returns>
            public Vertex AddNoCheck(SPoint2D pos) {
                Vertex v = new Vertex(pos);
                _octree.Add(new BoundingBox(pos.Project3D(), pos.Project3D()), v);
                return v;
            }

            /// <summary>
            /// Add a vertex, returning either a newly created vertex or one created as part of a previous
            /// geometry (same position, up to tolerance), taking care not to create two vertices at the
            /// same position within a certain tolerance
            /// </summary>
            /// <param name="pt"></param>
            /// <returns></returns>
            public Vertex Add(SPoint2D pt) {
                Vertex v = Lookup(pt);
                if (v != null) {
                    return v;
                }
                v = AddNoCheck(pt);
                return v;
            }

            /// <summary>
            /// Remove a vertex from the indexer
            /// </summary>
            /// <param name="v"></param>
            public void Remove(Vertex v) {
                _octree.Remove(new BoundingBox(v.Position.Project3D(), v.Position.Project3D()), v);
            }

            /// <summary>
            /// Does it include this vertex
            /// </summary>
            /// <param name="v"></param>
            /// <returns></returns>
            public Boolean Contains(Vertex v) {
                return _octree.Contains(new BoundingBox(v.Position.Project3D(), v.Position.Project3D()), v);
            }

            /// <summary>
            /// How many vertexes are in this collection
            /// </summary>
            public Int32 Count { get { return _octree.Count; } }
            /// <summary>
            /// Return an enmumerator to go over the vertices
            /// </summary>
            /// <returns></returns>
            public IEnumerator<Vertex> GetEnumerator() {
                return _octree.Items.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                return _octree.Items.GetEnumerator();
            }
            /// <summary>
            /// Remove all references to vertices
            /// </summary>
            public void Clear() {
                _octree.Clear();
            }

            /// <summary>
            /// Transform into a new set of vertices after coordinate transformation
            /// </summary>
            /// <param name="tx"></param>
            public void Transform(CoordinateTransformation tx) {
                // The transformed positions are added again through Add, so vertices that end up
                // within the merge tolerance collapse into one. Edges still point to the old
                // Vertex objects.
                List<Vertex>		tmp = new List<Vertex>(_octree.Items);
                this.Clear();
                foreach (Vertex v in tmp) {
                    this.Add(tx.Transform2D(v.Position));
                }
            }
        }

        public struct IntersectionPoint {
            public Single		X;
            public Single		Y;
            public Int32		Index1;
            public Single		Sequence1;
            public Int32		Index2;
            public Single		Sequence2;
        }
    }
}
