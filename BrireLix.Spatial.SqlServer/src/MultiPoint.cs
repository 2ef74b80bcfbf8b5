using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Collections.Generic;


using ProjNet.CoordinateSystems.Transformations;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A set of (x,y) coordinate pairs.
    /// </summary>
    [Serializable]
    public sealed partial class MultiPoint : 
        GeometryCollection,
        IVertexEnumerable2D,
        IVertexSnapable,
        IVertexEnumerable
    {
        #region Constructors

        /// <summary>
        /// Constructs an empty multipoint
        /// </summary>
        public MultiPoint()
            : base()
        {
        }

        /// <summary>
        /// Create from a 2D point list
        /// </summary>
        /// <param name="pts">A list of SPoint2D</param>
        public MultiPoint(params SPoint2D[] pts)
        {
            foreach (SPoint2D pt in pts)
                AddPoint(new Point(pt));
        }

        /// <summary>
        /// Create from 2D points
        /// </summary>
        /// <param name="pts">A list of Point</param>
        public MultiPoint(params Point[] pts)
        {
            // The given points are stored directly without cloning, so the caller and this
            // multipoint share them.
            _Objects.AddRange(pts);
        }

        /// <summary>
        /// Convert from a double array
        /// </summary>
        /// <param name="verts">The double array</param>
        public MultiPoint(double[][] verts)
        {
            foreach (double[] pt in verts)
                AddPoint(new Point(new SPoint2D(pt[0], pt[1])));
        }
        #endregion

        #region Geometry methods and overrides

        /// <summary>
        /// 0 for this class
        /// </summary>
        public override int Dimension
        {
            get { return 0; }
        }
        /// <summary>
        /// Gets or sets the SRID.
        /// </summary>
        public override int SRID
        {
            get { return base.SRID; }
            set { base.SRID = value;  }
        }

        /// <summary>
        /// Computes the centroid of a multipoint without regard to weighting.
        /// </summary>
        /// <returns>The centroid (mean x,y) of all the points</returns>
        public override Geometry Centroid()
        {
            SPoint2D cvr = new SPoint2D(0.0, 0.0);

            foreach (Point p in _Objects)
            {
                cvr += p._Point;
            }

            // With no points the division is skipped and the centroid stays at (0,0). Two points
            // (0,0) and (4,2) give (2,1).
            if (_Objects.Count > 0)
                cvr /= (double)_Objects.Count;

            // The mean is returned as a 3D point built from the 2D mean.
            return MakeSame(new PointZ(cvr.Project3D()));
        }

        /// <summary>
        /// Add a new 2D point
        /// </summary>
        /// <param name="obj">A 2D point object</param>
        public void AddPoint(Point obj)
        {
            this.Add(obj);
        }

        /// <summary>
        /// Add a list of points
        /// </summary>
        /// <param name="pts">List of 2D points</param>
        public void AddPoints(IList<Point> pts)
        {
            // The points are appended directly to the internal list without going through
            // AddPoint.
            foreach (Point pt in pts)
                _Objects.Add(pt);
            MakeDirty();
        }

        /// <summary>
        /// Remove a given point
        /// </summary>
        /// <param name="obj"></param>
        public void RemovePoint(Point obj)
        {
            Remove(obj);
        }

        /// <summary>
        /// Delete a point at a particular location
        /// </summary>
        /// <param name="index"></param>
        public void RemovePointAt(int index)
        {
            RemoveAt(index);
        }

        /// <summary>
        /// Return the number of contained points
        /// </summary>
        public int Count { get { return base.Count; } }

        /// <summary>
        /// Indexor to retrieve contained points
        /// </summary>
        public Point this[int index]
        {
            get
            {
                return _Objects[index] as Point;
            }
        }


        /// <summary>
        /// Retrieve a point from the multipoint
        /// </summary>
        /// <param name="index">The index of the point to retrieve</param>
        /// <returns></returns>
        public Point GetItem(int index)
        {
            return _Objects[index] as Point;
        }

        #endregion

        // --------------------- Geometry Methods --------------------------

        /// <summary>
        /// Returns the multipoint geometry type code.
        /// </summary>
        public override GeometryTypeCode GeometryCode
        {
            get { return GeometryTypeCode.MULTIPOINT; }
        }

        /// <summary>
        /// Return the number of contained geomerties.
        /// </summary>
        /// <returns>Number of contained geometries</returns>
        public override int NumPoints()
        {
            return Count;
        }

        /// <summary>
        /// Retrieve a point at a specific offset in the collection.
        /// </summary>
        /// <param name="index">The index of the point</param>
        /// <returns>The point</returns>
        public override Geometry PointN(int index)
        {
            // PointN is 1-based as in the OGC interface, so PointN(1) returns the stored point at
            // index 0.
            return GetItem(index - 1);
        }

        #region Read / Write methods

        /// <summary>
        /// Load from a binary reader
        /// </summary>
        /// <param name="rr">The binary reader</param>
        public override void Read(BinaryReader rr)
        {
            OGCBinaryReader r = new OGCBinaryReader(rr,false);
            // The geometry body is read before the attributes, mirroring Write, which writes the
            // body and then the attributes.
            ReadOGC(r);
            r.ReadAttributes(this);
        }

        /// <summary>
        /// Read from OGC binary blob
        /// </summary>
        /// <param name="r">The reader to use</param>
        public override void ReadOGC(OGCBinaryReader r)
        {
            // The dirty mark and the clear come before any reading, so a read that throws partway
            // leaves only the points read so far.
            MakeDirty();
            _Objects.Clear();
            // The type code must match MULTIPOINT before the count is read, so a blob of another
            // geometry type is not read as points.
            r.ExpectGeometryTypeCode(GeometryCode);
            int numPts = r.ReadInt32();
            // A negative count is rejected before the loop; a count of zero gives an empty
            // multipoint.
            if (numPts < 0)
                throw new SpatialVUException("Invalid point count in MultiPoint representation");
            for (int i = 0; i < numPts; i++)
            {
                SPoint2D pt = new SPoint2D();
                pt.Read(r);
                _Objects.Add(new Point(pt));
            }
        }

        /// <summary>
        /// Write in host-specific binary layout. This is a non-OGC method.
        /// </summary>
        /// <param name="ww">A binary writer</param>
        public override void Write(BinaryWriter ww)
        {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            // The attributes follow the OGC body, so Read must consume them in the same order.
            WriteOGC(w);
            w.WriteAttributes(this);
        }

        /// <summary>
        /// Write in OGC binary format
        /// </summary>
        /// <param name="w">A binary OGC writer</param>
        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(GeometryCode);
            // The count is written before the points, matching the order ReadOGC expects: type
            // code, count, then one coordinate pair per point.
            w.Write(_Objects.Count);
            foreach (Point ptn in _Objects)
                ptn._Point.Write(w);
        }

        /// <summary>
        /// Returns the zero length state
        /// </summary>
        public override bool IsNull
        {
            get
            {
                return _Objects.Count == 0;
            }
        }
        

        /// <summary>
        /// Populate from a string representation
        /// </summary>
        /// <param name="sp">A string parser representation</param>
        public override void FromString(StringParser sp)
        {
            if (!sp.PassGeoCode(GeometryType)) 
                throw new SpatialVUException("Expected '"+GeometryType+"' in MultiPoint representation");
            if (!sp.Pass("(")) 
                throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in Multipoint representation");

            _Objects.Clear();

            do
            {
                // Each point may appear bare, as "1 2", or wrapped, as "(1 2)"; only a point that
                // opened a bracket must close it.
                bool hasMore = sp.Pass("(");
                SPoint2D s = new SPoint2D();
                if (!s.FromString(sp))
                {
                    // A point that fails to parse before any point has been read ends the loop, so
                    // "MULTIPOINT()" gives an empty multipoint; after at least one point it means
                    // a comma with no point after it.
                    if (_Objects.Count == 0)
                        break;

                    throw new SpatialVUException("Expected a point specification after ','");
                }
                
                if (hasMore && !sp.Pass(")"))
                        throw new SpatialVUException("Expected a ) after point in Multipoint specification");

                _Objects.Add(new Point(s));
            } while (sp.Pass(","));

            // After the last point the outer bracket that follows the type name must close the
            // list.
            if (!sp.Pass(")")) throw new SpatialVUException("Expected ')' in MultiPoint representation");
        }

        /// <summary>
        /// Produce a string representation
        /// </summary>
        /// <param name="sb">Append a string representation here</param>
        public override void ToStringBuilder(StringBuilder sb)
        {
            sb.Append(GeometryType + "(");

            int n = 0;
            foreach (Point ptn in _Objects)
            {
                // A comma goes before every point except the first, so two points give "(x1 y1,x2
                // y2)" and no points give "()".
                if (0 < n) sb.Append(',');
                ptn._Point.ToStringBuilder(sb," ");
                ++n;
            }
            sb.Append(')');
        }

        /// <summary>
        /// Create from string
        /// </summary>
        /// <param name="s">The string containing a point specification</param>
        /// <returns>A new geometry object</returns>
        public static MultiPoint Parse(string s)
        {
            StringParser sp = new StringParser(s);
            MultiPoint g = new MultiPoint();
            g.FromString(sp);
            return g;
        }

        #endregion

        #region Operators and OGC Methods

        /// <summary>
        /// Return an empty instance
        /// </summary>
        public static MultiPoint Null
        {
            get { return new MultiPoint(); }
        }

        /// <summary>
        /// Returns a copy with cloned points
        /// </summary>
        /// <returns>A new cloned instance</returns>
        public override Geometry Clone()
        {
            // Each point is cloned, so the copy and this instance share no Point objects.
            List<Point> objects = new List<Point>();
            foreach (Point pt in _Objects)
            {
                objects.Add(pt.Clone() as Point);
            }
            return MakeSame(new MultiPoint(objects.ToArray()));
        }

        /// <summary>
        /// Returns a new null geometry
        /// </summary>
        /// <returns>Points have no boundaries, returns null</returns>
        public override Geometry Boundary()
        {
            // Points have no boundary, so an empty geometry is returned.
            return new Geometry();
        }

        /// <summary>
        /// Transform the points in place
        /// </summary>
        /// <param name="tx">An affine transform</param>
        public override void TransformInPlace(AffineTransform tx)
        {
            foreach (Geometry p in _Objects)
                p.TransformInPlace(tx);
            // The dirty mark comes after the points move, so derived state is recomputed from the
            // new coordinates.
            MakeDirty();
        }

        /// <summary>
        /// Transform using the affine transformation
        /// </summary>
        /// <param name="tx">The transformation</param>
        /// <returns>Transformed geometry</returns>
        public override Geometry Transform(AffineTransform tx)
        {
            // The affine transform runs on a clone, so this instance is not changed.
            Geometry ret = Clone();
            ret.TransformInPlace(tx);
            return ret.BaseObject();
        }


        /// <summary>
        /// Filter using a circle test
        /// </summary>
        /// <param name="tolerance"></param>
        public override void FilterDistanceInPlace(double tolerance)
        {
            // The grid spans the stored bounds split into 16 by 16 cells to speed up the neighbour
            // search.
            GridValueSequence grid = new GridValueSequence(_Bounds.Project(), 16, 16);

            List<Geometry> drawList = new List<Geometry>();

            foreach (Point pt in _Objects)
            {
                // Points are kept in their order, and a point is dropped when an earlier kept
                // point lies within the tolerance of it. With tolerance 1, the points (0,0),
                // (0.5,0) and (2,0) keep the first and the third.
                if (grid.HasPointWithin(pt._Point, tolerance))
                    continue;
                grid.Add(pt._Point);
                drawList.Add(pt);
            }
            // The kept points replace the contents in their original relative order.
            _Objects.Clear();
            _Objects.AddRange(drawList);
        }

        /// <summary>
        /// Returns an empty geometry
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <returns>The intersection</returns>
        public override Geometry Intersection(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);

            if (!this.Bounds().Intersects(rhs.Bounds())) return new Geometry();

            if (rhs.GetType() == typeof(Polygon))
            {
                return new Geometry();
            }
            if (rhs.GetType() == typeof(MultiPolygon))
            {
                return new Geometry();
            }
            if (rhs.GetType() == typeof(LineString))
            {
                return new Geometry();
            }
            if (rhs.GetType() == typeof(MultiLineString))
            {
                return new Geometry();
            }
            if (rhs.GetType() == typeof(MultiPoint))
            {
                return new Geometry();
            }
            if (rhs.GetType() == typeof(Point))
            {
                return new Geometry();
            }
            if (rhs.GetType() == typeof(Arc))
            {
                return new Geometry();
            }
            return new Geometry();
        }

        /// <summary>
        /// Returns an empty geometry
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <returns>The geometry difference (this - rhs).</returns>
        public override Geometry Difference(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);

            if (rhs.GetType() == typeof(Polygon))
            {
                return MakeSame(new Geometry());
            }
            if (rhs.GetType() == typeof(MultiPolygon))
            {
                return MakeSame(new Geometry());
            }
            if (rhs.GetType() == typeof(LineString))
            {
                return MakeSame(new Geometry());
            }
            if (rhs.GetType() == typeof(MultiLineString))
            {
                return MakeSame(new Geometry());
            }
            if (rhs.GetType() == typeof(MultiPoint))
            {
                return MakeSame(new Geometry());
            }
            if (rhs.GetType() == typeof(Point))
            {
                return MakeSame(new Geometry());
            }
            if (rhs.GetType() == typeof(Arc))
            {
                return MakeSame(new Geometry());
            }
            return MakeSame(new Geometry());
        }

        /// <summary>
        /// Return the combined union of both geometries
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <returns>The union of both geometries (this union rhs)</returns>
        public override Geometry Union(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);

            if (rhs.GetType() == typeof(MultiPoint))
            {
                // The clone of rhs receives this instance's Point objects, so the result shares
                // them with this instance. Duplicate coordinates are kept.
                MultiPoint mp = (rhs as Geometry).Clone() as MultiPoint;
                foreach (Point p in _Objects)
                    mp.AddPoint(p);
                return MakeSame(mp);
            }
            if (rhs.GetType() == typeof(Point))
            {
                // A single point is handed to Point.Union with this multipoint as the argument.
                return (rhs as Point).Union(this);
            }
            else
            {
                // Any other geometry type is paired with this one in a plain collection, with no
                // merging.
                GeometryCollection gc = new GeometryCollection();
                gc.Add(this);
                gc.Add(rhs);
                return MakeSame(gc);
            }
        }

        /// <summary>
        /// Returns an empty geometry
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <returns>The geometry difference ((this union rhs) - (this intersection rhs)).</returns>
        public override Geometry SymmetricDifference(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);

            if (rhs.GetType() == typeof(Polygon))
            {
                return MakeSame(new Geometry());
            }
            if (rhs.GetType() == typeof(MultiPolygon))
            {
                return MakeSame(new Geometry());
            }
            if (rhs.GetType() == typeof(LineString))
            {
                return MakeSame(new Geometry());
            }
            if (rhs.GetType() == typeof(MultiLineString))
            {
                return MakeSame(new Geometry());
            }
            if (rhs.GetType() == typeof(MultiPoint))
            {
                return MakeSame(new Geometry());
            }
            if (rhs.GetType() == typeof(Point))
            {
                return MakeSame(new Geometry());
            }
            if (rhs.GetType() == typeof(Arc))
            {
                return MakeSame(new Geometry());
            }
            return MakeSame(new Geometry()); ;
        }

        /// <summary>
        /// Buffers each point by the given distance
        /// </summary>
        /// <param name="d">Buffer distance</param>
        /// <returns>A buffered polygon</returns>
        public override Geometry Buffer(double d)
        {
            MultiLineString poly = new MultiLineString();
            poly.SRID = this.SRID;
            poly.RenderAttributesSet = this.RenderAttributesSet;
            // Each point is dilated to a closed outline by the given distance, and the outlines
            // are then turned into a multipolygon.
            foreach (Point p in this._Objects)
                poly.Add(new LineString(GeometryOps.DilatePoint(p._Point, d).ToArray()));
            return poly.ToMultiPolygon();
        }

        /// <summary>
        /// Returns the convex hull of the points as a polygon
        /// </summary>
        public override Geometry ConvexHull()
        {
            // The hull is built from the 2D vertices with a tolerance of 0.0.
            Geometry enc = GeometryOps.ConvexHullAsPolyFromEnumerator(this.Vertices2D, 0.0, 6);
            return MakeSame(enc);
        }

        /// <summary>
        /// Returns whether these are the same geometry
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <returns>True if spatially equal</returns>
        public override int Equals(Geometry rhs)
        {
            // The base comparison must succeed before any per-point check.
            if (base.Equals(rhs) == 0) return 0;

            rhs = rhs.TransformCoordinates(SRID);

            MultiPoint tmp = rhs as MultiPoint;

            // Collections of different sizes are never equal, so the sort is skipped for them.
            if (tmp.NumGeometries() != NumGeometries()) return 0;

            // Both sides are sorted by X then Y, so equality does not depend on the order the
            // points were stored in.
            tmp = tmp.CanonicalForm();
            MultiPoint m = this.CanonicalForm();

            for (int i = 0; i < tmp.NumGeometries(); ++i)
            {
                if (m[i].Equals(tmp[i]) == 0) return 0;
            }
            return 1;
        }

        /// <summary>
        /// Returns whether any spatial relation exists
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <returns>Whether these geometries are spatially disjoint</returns>
        public override int Disjoint(Geometry rhs)
        {
            return base.Disjoint (rhs);
        }

        /// <summary>
        /// Returns whether this geometry touches the other
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <returns>Whether these geometries are spatially touching</returns>
        public override int Touches(Geometry rhs)
        {
            return base.Touches (rhs);
        }

        /// <summary>
        /// Returns whether this geometry is within the other
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <returns>Whether these geometries are spatially within each other</returns>
        public override int Within(Geometry rhs)
        {
            return base.Within (rhs);
        }

        /// <summary>
        /// Returns whether this geometry overlaps the other
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <returns>Whether these geometries are spatially overlapping</returns>
        public override int Overlaps(Geometry rhs)
        {
            return base.Overlaps (rhs);
        }

        /// <summary>
        /// Returns whether this geometry crosses the other
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <returns>Whether these geometries spatially cross</returns>
        public override int Crosses(Geometry rhs)
        {
            return base.Crosses(rhs);
        }

        /// <summary>
        /// Returns whether this geometry intersects the other
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <returns>Whether these geometries spatially intersect</returns>
        public override int Intersects(Geometry rhs)
        {
            // Returns 1 as soon as one point intersects rhs; an empty multipoint returns 0.
            foreach (var geom in this._Objects)
                if ((geom as Point).Intersects(rhs) == 1)
                    return 1;
            return 0;
        }

        /// <summary>
        /// Returns whether this geometry spatially contains rhs
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <returns>Whether these geometries spatially contain each other</returns>
        public override int Contains(Geometry rhs)
        {
            return base.Contains (rhs);
        }

        /// <summary>
        /// Implementation of user supplied pattern relation
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <param name="patternMatrix">A user supplied pattern matrix</param>
        /// <returns>True if match holds</returns>
        public override int Relate(Geometry rhs, string patternMatrix)
        {
            return base.Relate (rhs, patternMatrix);
        }

        /// <summary>
        /// Returns the relation matrix between this geometry and rhs
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <returns>The relation matrix as a string</returns>
        public override string Relation(Geometry rhs)
        {
            // The matrix starts all "F" and takes the union of each point's relation to rhs, so an
            // empty multipoint yields "FFFFFFFFF".
            GeometryRelation r = new GeometryRelation("FFFFFFFFF");
            foreach (Point p in this._Objects)
            {
                r.UnionWith(new GeometryRelation(p.Relation(rhs)));
            }
            return r.ToString();
        }

        /// <summary>
        /// Returns distance between the objects
        /// </summary>
        /// <param name="rhs">A geometry object</param>
        /// <returns>The shortest distance between these two geometries</returns>
        public override double Distance(Geometry rhs)
        {
            return base.Distance (rhs);
        }


        /// <summary>
        /// Return an enumerator
        /// </summary>
        public IEnumerable<SPoint2D> Vertices2D
        {
            get
            {
                // The enumerable reads the live list through the delegate, so points removed or
                // added later change what is enumerated.
                return GetVertices2D();
            }
        }

        /// <summary>
        /// Returns a copy with the points sorted by x, then y
        /// </summary>
        /// <returns>The sorted copy</returns>
        public MultiPoint CanonicalForm()
        {
            // Sorting runs on a clone, so this instance keeps its stored order.
            MultiPoint ph = this.Clone() as MultiPoint;
            ph._Objects.Sort(new PointOrderComparer());
            return ph;
        }
        
        /// <summary>
        /// Transform geometry to another SRID
        /// </summary>
        /// <param name="newSrid">The target SRID</param>
        /// <returns>A translation between systems</returns>
        public override Geometry TransformCoordinates(int newSrid)
        {
            // When the SRID already matches, this instance itself is returned, not a copy.
            if (_SRID == newSrid)
                return this;

            CoordinateTransformation x = new CoordinateTransformation(_SRID, newSrid);

            MultiPoint ret = new MultiPoint();
            ret._SRID = newSrid;
            foreach (Geometry g in _Objects)
            {
                // Each point is given this collection's SRID before its own transform, so every
                // point is converted from the same source system.
                g.SRID = this.SRID;
                ret._Objects.Add(g.TransformCoordinates(newSrid));
            }
            return ret;
        }

        /// <summary>
        /// Converts points, newsrid refers to a viable transformation filtering local
        /// knowledge of both filtered systems
        /// </summary>
        /// <param name="tx">The CT required to move between local coordinate systems</param>
        /// <returns>A newly transformed coordinate system</returns>
        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            MultiPoint ret = new MultiPoint();

            foreach (Geometry g in _Objects)
            {
                // Each point takes this collection's SRID before the transformation is applied.
                g.SRID = this.SRID;
                ret._Objects.Add(g.TransformCoordinateSystem(tx));
            }

            return MakeSame(ret);
        }

        /// <summary>
        /// Return a count of how many points in this geometry
        /// </summary>
        public override int VertexCount
        {
            get { return _Objects.Count; }
        }

        /// <summary>
        /// Return the points of this multip
        /// </summary>
        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
        {
            get
            {
                // Each 2D point is lifted to 3D, one vertex per point.
                return GetVertices3D();
                
            }
        }

        /// <summary>
        /// Project to 3D
        /// </summary>
        /// <returns></returns>
        public override Geometry Project3D()
        {
            MultiPointZ ret = new MultiPointZ();
            foreach (Point pt in _Objects)
                ret.Add(pt.Project3D());
            return MakeSame(ret);
        }

        /// <summary>
        /// Already 2d
        /// </summary>
        /// <returns></returns>
        public override Geometry Project2D()
        {
            // This instance is returned as is, so changes to the result change this instance.
            return this;
        }

        /// <summary>
        /// Returns a voronoi diagram constrained by the outer region specified
        /// </summary>
        /// <param name="BoundingPolygon">Constrain of external region</param>
        /// <param name="maxInternalCellSize">Divide up internal cells w.r.t area</param>
        /// <param name="maxExternalCellSize">Constrain infinite external cells</param>
        /// <returns>A geometry corresponding to each point defined</returns>
        public IEnumerable<Geometry> Voronoi(Geometry BoundingPolygon, double maxInternalCellSize = 0.0, double maxExternalCellSize = 0.0)
        {
            return VoronoiPolygons(BoundingPolygon, maxExternalCellSize, maxInternalCellSize);
         }

        Polygon CreateSegmentPolygon(SPoint2D a, SPoint2D b, double siz)
        {
            LineString tmp = new LineString();
             
            // The offset along a to b is half the segment length, limited to half of siz. For
            // a=(0,0), b=(10,0) and siz 4 the half length is 5, which is limited to 2, so p2 is
            // (2,0).
            double halfdist = (b - a).Length() / 2.0;
            SPoint2D pt2 = (b - a).Normalize();
            SPoint2D p90 = pt2.Rotate90CCW();
            SPoint2D p2;

            if (halfdist > siz / 2.0) 
                halfdist = siz / 2.0;

            p2 = a + pt2 * halfdist;
             
            // The four corners form a square of side siz that reaches siz back from p2, and the
            // first corner is added again to close the ring.
            tmp.Add(p2 - p90 * siz / 2.0);
            tmp.Add(p2 + p90 * siz / 2.0);
            tmp.Add(p2 + p90 * siz / 2.0 - pt2 * siz);
            tmp.Add(p2 - p90 * siz / 2.0 - pt2 * siz);
            tmp.Add(p2 - p90 * siz / 2.0);

            return new Polygon(new LineString[] { tmp });

        }
        /// <summary>
        /// Convert to a GeoJSON string
        /// </summary>
        /// <returns>A string</returns>
        public override string ToGeoJSON()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append("{");
            sb.Append(Environment.NewLine);
            // The output has the GeoJSON members "type" and "coordinates", with one coordinate
            // entry per point in stored order.
            sb.Append("\"type\": \"MultiPoint\",");
            sb.Append(Environment.NewLine);
            sb.Append("\"coordinates\": [ ");
            sb.Append(Environment.NewLine);
            bool first = true;
            foreach (Point pt in _Objects)
            {
                if (!first)
                {
                    sb.Append(", ");
                }
                else first = false;
                sb.Append(pt._Point.ToGeoJSONCoordinates());
            }
            sb.Append(" ]");
            sb.Append(Environment.NewLine);
            sb.Append('}');

            return sb.ToString();
        }



        /// <summary>
        /// Gets the string representation.
        /// </summary>
        /// <returns>Returns the string.</returns>
        public override string ToWebGLList()
        {
            StringBuilder sb = new StringBuilder();

            sb.Append('[');
            // The leading 0 is the labeling layer index slot of the list.
            sb.Append(0);     //labelingLayerIndex.
            sb.Append(",[");
            for (int i=0,imax = _Objects.Count;i<imax;++i)
            {
                if (0 < i) sb.Append(',');
                (_Objects[i] as Point).BasePoint.ToStringBuilder(sb, ",");
                // Each point is written as x,y followed by a 0, so each point takes three numbers
                // in the flat list.
                sb.Append(",0"); 
            }
            sb.Append("]]");

            return sb.ToString();

        }
        #endregion

        /// <summary>
        /// Orders points by x, then y
        /// </summary>
        private sealed class PointOrderComparer : IComparer<Geometry>
        {
            public int Compare(Geometry a, Geometry b)
            {
                Point Q = a as Point;
                Point R = b as Point;

                // Orders by X first and uses Y only to break ties, so (1,5) sorts before (2,0),
                // and (1,2) before (1,3).
                if ((Q.X < R.X) ||
                    ((Q.X == R.X) && (Q.Y < R.Y)))
                    return -1;

                // The reference check gives 0 for the same instance; two distinct points with
                // equal X and Y also give 0, and every other case falls through to 1.
                if ((object)Q == (object)R || (Q.X == R.X && Q.Y == R.Y)) return 0;

                return 1;
            }
        }
    }
}
