using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace BrireLix.Spatial.SqlServer {
    /// <summary>
    /// A collection of points
    /// </summary>
    [Serializable()]
    public sealed partial class MultiPointZ : GeometryCollection, IVertexEnumerable, IVertexSnapable
    {
        #region Constructors
        /// <summary>
        /// Create a MuliPoint consisting of 0 points
        /// </summary>
        public MultiPointZ() {
        }
        /// <summary>
        /// Create a MuliPointZ consisting of the given points
        /// </summary>
        /// <param name="pts"></param>
        public MultiPointZ(params SPoint3D[] pts) {
            foreach (SPoint3D p in pts) {
                AddPoint(new PointZ(p));
            }
        }
        /// <summary>
        /// Create a MuliPointZ consisting of the given points
        /// </summary>
        /// <param name="pts"></param>
        public MultiPointZ(params PointZ[] pts) {
            foreach (PointZ p in pts) {
                AddPoint(p);
            }
        }
        /// <summary>
        /// Create a MuliPointZ consisting of the given points
        /// </summary>
        /// <param name="pts"></param>
        public MultiPointZ(IEnumerable<PointZ> pts) {
            foreach (PointZ p in pts) {
                AddPoint(p);
            }
        }
        /// <summary>
        /// Create a MultiPointZ from an array of arrays
        /// </summary>
        /// <param name="verts">Each sub-element in the array has a 3D point</param>

        public MultiPointZ(double[][] verts) {
            foreach (double[] d in verts) {
                AddPoint(new PointZ(new SPoint3D(d[0], d[1], d[2])));
            }
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Null while indexing is off; the Contains-style queries create it on first use and it
        /// stays until UseIndexer is set to false.
        /// </summary>
        SpatialIndex<PointZ> pointIndexer;

        /// <summary>
        /// Switch indexing On if requested. When On, PointZs are inserted into
        /// a dynamic spatial indexer so that lookup is faster. Use this method
        /// if you need to do many Contains checks, especially when you have many
        /// tens of points
        /// </summary>
        public bool UseIndexer {
            get { return pointIndexer != null; }
            set {
                if (value) {
                    if (pointIndexer == null) {
                        // The index covers the bounds at the moment it is switched on, and every
                        // current point is inserted once.
                        pointIndexer = new SpatialIndex<PointZ>(Bounds());
                        foreach (PointZ p in _Objects) {
                            pointIndexer.Insert(p);
                        }
                    }
                } else {
                    // Dropping the index is enough; it is rebuilt from _Objects the next time
                    // indexing is switched on.
                    pointIndexer = null;
                }
            }
        }
        public override int Dimension
        {
            get
            {
                return 0;
            }
        }
        /// <summary>
        /// Set the SRID on this MultiPointZ
        /// </summary>
        public override int SRID
        {
            get
            {
                return base.SRID;
            }
            set
            {
                base.SRID = value;
            }
        }


        /// <summary>
        /// Returns true if this is the null pointset
        /// </summary>
        /// <returns></returns>
        public override int IsEmpty()
        {
            return (IsNull) ? 1 : 0;
        }
        /// <summary>
        /// Always returns true
        /// </summary>
        /// <returns></returns>
        public override int IsSimple()
        {
            return 1;
        }

        /// <summary>
        /// Centroid is at the centre (mean) of all the points
        /// </summary>
        /// <returns></returns>
        public override Geometry Centroid()
        {
            SPoint3D res = new SPoint3D(0, 0, 0);
            foreach (PointZ p in _Objects)
            {
                res = res + p._Point3D;
            }
            if (_Objects.Count > 0)
            {
                res = res / (double)_Objects.Count;
            }
            return MakeSame(new PointZ(res));
        }
        public void AddRange(IEnumerable<SPoint3D> pts)
        {
            foreach (SPoint3D p in pts)
            {
                AddPoint(new PointZ(p));
            }
        }
        public void AddRange(IEnumerable<SPoint2D> pts)
        {
            foreach (SPoint2D p in pts)
            {
                AddPoint(new PointZ(p.Project3D()));
            }
        }
        public void AddPoint(PointZ obj)
        {
            // Points are added to the list and to any live index together, so queries match the
            // contents.
            Add(obj);
            if (pointIndexer != null) {
                pointIndexer.Insert(obj);
            }
        }
        public void AddXyz(double x, double y, double z)
        {
            PointZ p = new PointZ(new SPoint3D(x, y, z));
            AddPoint(p);
        }

        /// <summary>
        /// Remove the point p
        /// </summary>
        /// <param name="p"></param>
        public void RemovePoint(PointZ obj)
        {
            // The point is taken out of the index before the list so that both stay in step; the
            // index is given the same instance that was inserted.
            if (pointIndexer != null) {
                pointIndexer.Remove(obj);
            }
            Remove(obj);
        }
        /// <summary>
        /// Remove the point with the given index
        /// </summary>
        /// <param name="index"></param>
        public void RemovePointAt(int index)
        {
            if (pointIndexer != null) {
                // The point is looked up by index while it is still in the list, before RemoveAt
                // shifts the later elements.
                pointIndexer.Remove(this[index]);
            }
            RemoveAt(index);
        }

        /// <summary>
        /// Returns the number of elements within this multi-point
        /// </summary>
        public int Count
        {
            get
            {
                return base.Count;
            }
        }

        /// <summary>
        /// Returns true if a point of this collection lies at pt. Indexing is
        /// switched on (see<see cref="UseIndexer"/> for more details) and
        /// the query makes use of the indexer.
        /// </summary>
        /// <param name="pt"></param>
        /// <returns></returns>
        public bool ContainsPoint(SPoint3D pt)
        {
            // Turning the indexer on here makes the first call pay for building the index; later
            // calls reuse it.
            UseIndexer = true;
            return (pointIndexer.FindNearest(pt, Parameters.TheParameters.TOLERANCE3D) != null);
        }
        /// <summary>
        /// Remove the first point in this multi-point that is at the same location
        /// as the given point
        /// </summary>
        /// <param name="pt"></param>
        public void RemovePointWithCoordinates(SPoint3D pt)
        {
            UseIndexer = true;
            PointZ p = pointIndexer.FindNearest(pt, Parameters.TheParameters.TOLERANCE3D);
            if (p != null)
            {
                RemovePoint(p);
            }
        }

        /// <summary>
        /// Switch indexing on and return all points in this collection that are within the given bounds
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public IEnumerable<PointZ> PointsInBounds(BoundingBox b) {
            UseIndexer = true;
            return pointIndexer.Query(b);
        }

        /// <summary>
        /// Return a histogram of distances to nearest neighbours.
        /// </summary>
        /// <param name="bucketCount">The number of buckets in the histogram</param>
        /// <returns></returns>
        public Histogram NearestNeighbourDistances(int bucketCount) {
            // The buckets run from 0 to the size of the bounds, because no nearest distance can be
            // greater than that.
            Histogram h = new Histogram(0, Bounds().Size(), bucketCount);
            // With fewer than two points there are no neighbours, so the histogram comes back
            // empty.
            if (Count < 2) {
                return h;
            }

            double minDistance, subTolerance, d;
            subTolerance = Bounds().Size() / 10.0;
            // for each point in the collection...
            foreach (PointZ p in this) {
                // A zero carry-over (two coincident points) would make the doubling useless, so
                // the search restarts at a tenth of the bounds size.
                if (subTolerance <= 0.0) {
                    subTolerance = Bounds().Size() / 10.0;
                }
                minDistance = -1;
                // -1 marks "no neighbour found yet". Each pass that finds none doubles the search
                // cube, so with two or more points the loop always ends.
                while (minDistance < 0.0) {
                    // find points that are within subtolerance...
                    foreach (PointZ p2 in PointsInBounds(BoundingBox.FromCentrePoint(p.X, p.Y, p.Z, subTolerance, subTolerance, subTolerance))) {
                        // The query always returns p itself, so it is skipped by reference; a
                        // different point at the same location still counts, as distance 0.
                        if (!ReferenceEquals(p, p2)) {
                            d = p2.Distance(p);
                            if (minDistance < 0.0) {
                                minDistance = d;
                            } else if (d < minDistance) {
                                minDistance = d;
                            }
                        }
                    }
                    // no points were found within the subtolerance range so increase tolerance and try again...
                    if (minDistance < 0.0) {
                        subTolerance *= 2.0;
                    }
                }
                // The next point starts from twice this point's nearest distance, since nearby
                // points tend to have similar spacing. For example, a distance of 0.5 gives the
                // next search a side of 1.0.
                subTolerance = minDistance * 2.0;
                h.Add(minDistance);
            }
            return h;
        }

        /// <summary>
        /// Returns an element within this multi-point by index
        /// </summary>
        public PointZ this[int index]
        {
            get
            {
                return _Objects[index] as PointZ;
            }
        }

        /// <summary>
        /// Returns an element within this multi-point by index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public PointZ GetItem(int index)
        {
            return _Objects[index] as PointZ;
        }

        #endregion

        #region OGC Compliance Methods
        public override GeometryTypeCode GeometryCode
        {
            get
            {
                return GeometryTypeCode.MULTIPOINT_Z;
            }
        }

        /// <summary>
        /// Returns to total number of points in this collection
        /// </summary>
        /// <returns></returns>
        public override int NumPoints()
        {
            return Count;
        }

        /// <summary>
        /// Return a geometry representing the point at the given index
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public override Geometry PointN(int index)
        {
            return GetItem(index);
        }

        #endregion

        #region MultiPointZ_specific methods

        public override void FilterDistanceInPlace(double tolerance) {
			// The scratch index uses the cached _Bounds rather than Bounds().
			SpatialIndex<PointZ> pi = new SpatialIndex<PointZ>(_Bounds);
			List<Geometry> newObjects = new List<Geometry>();

			// Points are kept in order, first come first kept; a point within tolerance of one
			// already kept is dropped. For example, with tolerance 1, points at x=0, 0.5 and 2
			// keep 0 and 2.
			foreach (PointZ p in _Objects) {
			    if (!pi.HasNearby(p, tolerance)) {
					pi.Insert(p);
					newObjects.Add(p);
				}
			}
			// _Objects is changed directly, so an active pointIndexer is not updated here.
			_Objects.Clear();
			_Objects.AddRange(newObjects);
		}

        #endregion

        #region IO methods

        /// <summary>
        /// Reads a MultiPointZ from a stream
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public override void Read(BinaryReader rr) {
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            this.ReadOGC(r);

            r.ReadAttributes(this);
        }
        /// <summary>
        /// Reads a MultiPointZ from a stream
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public override void ReadOGC(OGCBinaryReader r)
        {
            // The cached state is marked stale first, since the contents are about to be replaced.
            MakeDirty();
            _Objects.Clear();
            r.ExpectGeometryTypeCode(GeometryCode);
            Int32 numPoints = r.ReadInt32();
            // A negative count is rejected before the loop; a count of zero gives an empty
            // multipoint.
            if (numPoints < 0) {
                throw new SpatialVUException("Invalid point count " + numPoints + " in MultiPoint3D representation");
            }
            for (int pnt = 0; pnt < numPoints; pnt++)
            {
                SPoint3D pt = new SPoint3D();
                pt.Read(r);
                // Points are added straight to _Objects, which skips the pointIndexer.
                _Objects.Add(new PointZ(pt));
            }
        }


        /// <summary>
        /// Writes oneself to a stream
        /// </summary>
        /// <param name="w"></param>
        /// <returns></returns>
        public override void Write(BinaryWriter ww) {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            this.WriteOGC(w);

            w.WriteAttributes(this);
        }

        /// <summary>
        /// Write using OGC format
        /// </summary>
        /// <param name="w"></param>
        /// <returns></returns>
        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(GeometryCode);
            w.Write((int)_Objects.Count);
            foreach (Geometry p in _Objects)
            {
                (p as PointZ)._Point3D.Write(w);
            }
        }
        #endregion

        #region Method related to deriving from Geometry

        public override bool IsNull
        {
            get
            {
                return _Objects.Count == 0;
            }
        }
        /// <summary>
        /// Set ourselves up based on info in the given StringParser
        /// </summary>
        /// <param name="sp"></param>
        public override void FromString(StringParser sp) {
            if (!sp.PassGeoCode(GeometryType)) {
                throw new SpatialVUException("Expected '" + GeometryType + "' in MultiPoint3D representation");
            }

            if (!sp.Pass("(")) {
                throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in MultiPoint3D representation");
            }

            _Objects.Clear();
            do
            {
                // Each point may be written bare or in its own parentheses, and the two forms can
                // be mixed.
                bool paranthesized = sp.Pass("(");
                SPoint3D pt = new SPoint3D();
                if (!pt.FromString(sp)) {
                    // A failed parse is allowed only for the first element, so an empty list is
                    // accepted. A failure after a comma is an error.
                    if (_Objects.Count == 0) {
                        break;
                    }
                    throw new SpatialVUException("Expected a point specification after ','");
                }
                if (paranthesized) {
                    if (!sp.Pass(")")) {
                        throw new SpatialVUException("Expected a ) after point in MultipointZ specification");
                    }
                }
                _Objects.Add(new PointZ(pt));
            } while (sp.Pass(","));
            if (!sp.Pass(")")) {
                throw new SpatialVUException("Expected ')' in MultiPoint3D representation");
            }
        }
        /// <summary>
        /// Write oneself to the stringbuilder
        /// </summary>
        /// <param name="sb"></param>
        public override void ToStringBuilder(StringBuilder sb)
        {
            // The output uses the bare point form, separated by commas, which FromString accepts.
            sb.Append(GeometryType + "(");
            int count = 0;
            foreach (PointZ point in _Objects)
            {
                if (count > 0)
                {
                    sb.Append(',');
                }
                point._Point3D.ToStringBuilder(sb, " ");
                count++;
            }
            sb.Append(')');
        }

        /// <summary>
        /// Write ourselves out as a 'list' of 'vectors'
        /// </summary>
        /// <returns></returns>
        public override string ToWebGLList()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('[');
            // The leading 0 is this geometry's dimension; the points follow as one list.
            sb.Append(0);
            sb.Append(",[");
            int count = _Objects.Count;
            for (int i = 0; i < count; i++)
            {
                if (i > 0) {
                    sb.Append(',');
                }
                (_Objects[i] as PointZ).BasePoint3D.ToStringBuilder(sb, ",");
            }
            sb.Append("]]");
            return sb.ToString();
        }
        /// <summary>
        /// Return the MultiPointZ from the given string representation
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        public static MultiPointZ Parse(string s)
        {
            StringParser sp = new StringParser(s);
            MultiPointZ mpz = new MultiPointZ();
            mpz.FromString(sp);
            return (mpz);
        }

        /// <summary>
        /// Returns the Null MultiPointZ instance
        /// </summary>
        public static new MultiPointZ Null
        {
            get
            {
                return new MultiPointZ();
            }
        }
        /// <summary>
        /// Return a clone of ourselves
        /// </summary>
        /// <returns></returns>
        public override Geometry Clone()
        {
            List<PointZ> newMultiPointZ = new List<PointZ>();
            foreach (PointZ point in _Objects)
            {
                newMultiPointZ.Add(point.Clone() as PointZ);
            }
            // Each point is cloned, so changing the copy never touches this instance.
            return MakeSame(new MultiPointZ(newMultiPointZ.ToArray()));
        }
        /// <summary>
        /// Returns an empty Geometry as per the OGC API definition
        /// </summary>
        /// <returns></returns>
        public override Geometry Boundary()
        {
            // A point set has an empty boundary.
            return new Geometry();
        }
        /// <summary>
        /// Transform ourselves in place
        /// </summary>
        /// <param name="tx"></param>
        public override void TransformInPlace(AffineTransform tx)
        {
            foreach (Geometry g in _Objects)
            {
                (g as PointZ).TransformInPlace(tx);
            }
            // The cached state depends on coordinates, so it is marked stale after every point has
            // moved.
            MakeDirty();
        }
        /// <summary>
        /// Return a copy of ourselves transformed into the new reference system
        /// as described by the AffineTransformation
        /// </summary>
        /// <param name="r"></param>
        /// <returns></returns>
        public override Geometry Transform(AffineTransform tx)
        {
            Geometry result = Clone();
            result.TransformInPlace(tx);
            return result.BaseObject();
        }
        /// <summary>
        /// Return the intersection of our pointset with the given right-hand-side
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public override Geometry Intersection(Geometry rhs)
        {
            // rhs is brought into this SRID first so that the coordinate comparisons are
            // meaningful.
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
            {
                FacetIndexer fi = new FacetIndexer(rhs.Bounds(), 8, 8, 8);
                fi.AddSurface(rhs as TinZ, true);

                // return the points of ours that are inside Give object...
                MultiPointZ res = new MultiPointZ();
                foreach (PointZ p in _Objects)
                {
                    // Any positive result from IsPointInside counts as inside.
                    if (fi.IsPointInside(p._Point3D, true) > 0)
                    {
                        res.Add(p.Clone());
                    }
                }
                return MakeSame(res);
            }
            if (rhs.GetType() == typeof(LineStringZ))
            {
                LineStringZ res = rhs as LineStringZ;
                MultiPointZ r = new MultiPointZ();
                foreach (PointZ p in _Objects)
                {
                    if (GeometryOps.PointOnPolyline(p._Point3D, res.LineVertices))
                    {
                        r.Add(p.Clone());
                    }
                }
                return MakeSame(r);
            }
            else if (rhs.GetType() == typeof(MultiLineStringZ))
            {
                MultiLineStringZ mls = rhs as MultiLineStringZ;
                MultiPointZ r = new MultiPointZ();
                foreach (PointZ p in _Objects)
                {
                    foreach (LineStringZ l in mls._Objects)
                    {
                        if (GeometryOps.PointOnPolyline(p._Point3D, l.LineVertices))
                        {
                            r.Add(p.Clone());
                            // Each point is added at most once, even if it lies on several lines.
                            break;
                        }
                    }
                }
                return MakeSame(r);
            }
            else if (rhs.GetType() == typeof(MultiPointZ))
            {
                MultiPointZ mpz = rhs as MultiPointZ;
                MultiPointZ r = new MultiPointZ();
                foreach (PointZ p in _Objects)
                {
                    if (mpz.ContainsPoint(p._Point3D))
                    {
                        r.Add(p.Clone());
                    }
                }
                return MakeSame(r);
            }
            else if (rhs.GetType() == typeof(PointZ))
            {
                PointZ ps = rhs as PointZ;
                if (this.ContainsPoint(ps._Point3D))
                {
                    return MakeSame(ps.Clone());
                }
                else {
                    return MakeSame(new Geometry());
                }
            }
            return MakeSame(new Geometry());
        }
        /// <summary>
        /// Return the point set differences between ourselves and the given right-hand-side
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public override Geometry Difference(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
            {
                FacetIndexer fi = new FacetIndexer(rhs.Bounds(), 8, 8, 8);
                fi.AddSurface(rhs as TinZ, true);

                // return the points of ours that are outside the given object...
                MultiPointZ res = new MultiPointZ();
                foreach (PointZ p in _Objects)
                {
                    // Only a result of 0 counts as outside.
                    if (fi.IsPointInside(p._Point3D, true) == 0)
                    {
                        res.Add(p.Clone());
                    }
                }
                return MakeSame(res);
            }
            // Lower-dimensional inputs cannot take area away from points, so every such case
            // returns an unchanged copy.
            if (rhs.GetType() == typeof(LineStringZ))
            {
                return Clone();
            }
            else if (rhs.GetType() == typeof(MultiLineStringZ))
            {
                return Clone();
            }
            else if (rhs.GetType() == typeof(MultiPointZ))
            {
                return Clone();
            }
            else if (rhs.GetType() == typeof(PointZ))
            {
                return Clone();
            };
            return Clone();
        }
        /// <summary>
        /// Return the arithmetic point set union of our pointset with the given
        /// right-hand-side
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public override Geometry Union(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);

            if (rhs.GetType() == typeof(PointZ))
            {
                MultiPointZ ret = this.Clone() as MultiPointZ;
                ret.Add(rhs as PointZ);
                return MakeSame(ret);
            }
            else if (rhs.GetType() == typeof(MultiPointZ))
            {
                MultiPointZ ret = this.Clone() as MultiPointZ;
                MultiPointZ mpz = rhs as MultiPointZ;
                foreach (PointZ p in mpz._Objects)
                {
                    ret.Add(p.Clone());
                }

                return MakeSame(ret);
            }
            else
            // RHS is some other Vector type return a multiple collection...
            {
                GeometryCollection ret = new GeometryCollection();
                ret.Add(this);
                ret.Add(rhs);
                return MakeSame(ret);
            }

        }
        /// <summary>
        /// Return a point set representing the points that are disjoint
        /// to all points between these two point sets
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public override Geometry SymmetricDifference(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(PointZ))
            {
                MultiPointZ ret = this.Clone() as MultiPointZ;
                PointZ p = rhs as PointZ;
                // Only one matching point is removed for each rhs point, so duplicates in this set
                // can survive.
                ret.RemovePointWithCoordinates(p._Point3D);

                return MakeSame(ret);
            }
            else if (rhs.GetType() == typeof(MultiPointZ))
            {
                MultiPointZ ret = this.Clone() as MultiPointZ;
                MultiPointZ mpz = rhs as MultiPointZ;
                foreach (PointZ p in mpz._Objects)
                {
                    ret.RemovePointWithCoordinates(p._Point3D);
                }

                return MakeSame(ret);
            }
            else if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ)))
            {
                // Difference must return a MultiPointZ for these types; other types give null
                // here.
                MultiPointZ res = Difference(rhs) as MultiPointZ;
                // When no points are left, the result is just the rhs.
                if (res.IsNull)
                {
                    return MakeSame(rhs.Clone());
                }
                return res.Union(rhs);
            }
            else if (rhs.GetType() == typeof(LineStringZ))
            {
                MultiPointZ res = Difference(rhs) as MultiPointZ;
                if (res.IsNull)
                {
                    return MakeSame(rhs.Clone());
                }
                return res.Union(rhs);
            }
            else if (rhs.GetType() == typeof(MultiLineStringZ))
            {
                MultiPointZ res = Difference(rhs) as MultiPointZ;
                if (res.IsNull)
                {
                    return MakeSame(rhs.Clone());
                }
                return res.Union(rhs);
            }
            return Clone();
        }
        /// <summary>
        /// Return the buffer zone about ourselves
        /// </summary>
        /// <param name="d"></param>
        /// <returns></returns>
        public override Geometry Buffer(double d) {
            ComplexZ res = new ComplexZ();
			// This implementation uses Spheroidal Points...
			List<SPoint3D> sphereSurface = new List<SPoint3D>();
			SPoint3D xSize = new SPoint3D(d, 0, 0);
			SPoint3D ySize = new SPoint3D(0, d, 0);
			SPoint3D zSize = new SPoint3D(0, 0, d);

			foreach (SPoint3D p in Vertices) {
				// Each point becomes an 8 by 8 sample of an ellipsoid with radius d on every axis,
				// and the hull of all samples is triangulated.
				sphereSurface.AddRange(GeometryOps.SpheroidPoints(p, xSize, ySize, zSize, 8, 8));
			}
			res.TriangulatePoints(sphereSurface, false);
            return MakeSame(res.Boundary());
        }

        /// <summary>
        /// Return True if each of us have the same number of concordant geometries.
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public override int Equals(Geometry rhs) {
            // The base check runs first and rejects cases that do not match; after it passes, rhs
            // is treated as a MultiPointZ.
            if (base.Equals(rhs) == 0) {
                return 0;
            }
            rhs = rhs.TransformCoordinates(SRID);
            MultiPointZ mp = rhs as MultiPointZ;
            if (mp.NumGeometries() != NumGeometries()) {
                return 0;
            }
            // Both sides are sorted by x, then y, then z, so order does not matter, but repeated
            // points do.
            mp = mp.CanonicalForm();
            MultiPointZ ours = CanonicalForm();
            for (int i = 0; i < mp.NumGeometries(); i++) {
                if (ours[i].Equals(mp[i]) == 0) {
                    return 0;
                }
            }
            return 1;
        }
        /// <summary>
        /// Return true if all our points are not shared with the rhs.
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public override int Disjoint(Geometry rhs) {
            // Defined as the complement of Intersects, so both always agree.
            return 1 - Intersects(rhs);
        }
        public override int Touches(Geometry rhs) {
            return base.Touches(rhs);
        }
        /// <summary>
        /// Return true if we are contained within the rhs
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public override int Within(Geometry rhs) {
            // Within is answered as the rhs containing this set.
            return rhs.Contains(this);
        }
        public override int Overlaps(Geometry rhs) {
            return base.Overlaps(rhs);
        }
        public override int Crosses(Geometry rhs) {
            return base.Crosses(rhs);
        }
        /// <summary>
        /// Returns true if any point in one MultiPointZ intersects
        /// another MultiPointZ otherwise false.
        /// TinZ, LineStringZ and MultiLineStringZ are delegated to the rhs.
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public override int Intersects(Geometry rhs) {
            rhs = rhs.TransformCoordinates(SRID);
            // Surfaces and lines are handled by the rhs, which knows its own geometry.
            if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ))) {
                return rhs.Intersects(this);
            }
            if (rhs.GetType() == typeof(LineStringZ)) {
                return rhs.Intersects(this);
            }
            if (rhs.GetType() == typeof(MultiLineStringZ)) {
                return rhs.Intersects(this);
            }
            if (rhs.GetType() == typeof(MultiPointZ)) {
                // A quick bounds test rules out sets that are far apart before any index query.
                BoundingBox b = Bounds();
                if (!b.Intersects(rhs.Bounds())) {
                    return 0;
                }
                MultiPointZ mp = rhs as MultiPointZ;
                foreach (PointZ p in _Objects) {
                    if (mp.ContainsPoint(p._Point3D)) {
                        return 1;
                    }
                }
            }
            if (rhs.GetType() == typeof(PointZ)) {
                BoundingBox b = Bounds();
                if (!b.Intersects(rhs.Bounds())) {
                    return 0;
                }
                if (ContainsPoint((rhs as PointZ)._Point3D)) {
                    return 1;
                }
            }
            return 0;
        }
        /// <summary>
        /// Returns true if the RHS point exists within this pointset otherwise false
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public override int Contains(Geometry rhs) {
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(PointZ)) {
                if (ContainsPoint((rhs as PointZ)._Point3D)) {
                    return 1;
                }
            } else if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ))) {
                // A point set cannot contain a surface or a line.
                return 0;
            } else if (rhs.GetType() == typeof(LineStringZ)) {
                return 0;
            } else if (rhs.GetType() == typeof(MultiLineStringZ)) {
                return 0;
            } else if (rhs.GetType() == typeof(MultiPointZ)) {
                foreach (PointZ p in (rhs as MultiPointZ)._Objects) {
                    if (!ContainsPoint(p._Point3D)) {
                        return 0;
                    }
                }
                return 1;
            }
            return 0;
        }
        public override int Relate(Geometry rhs, string patternMatrix) {
            return base.Relate(rhs, patternMatrix);
        }
        public override string Relation(Geometry rhs) {
            rhs = rhs.TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ))) {
                // The rhs computes the relation with itself first, so the matrix is transposed to
                // put this set first.
                return new GeometryRelation(rhs.Relation(this)).Transpose().ToString();
            }
            if (rhs.GetType() == typeof(LineStringZ)) {
                return new GeometryRelation(rhs.Relation(this)).Transpose().ToString();
            }
            if (rhs.GetType() == typeof(MultiLineStringZ)) {
                return new GeometryRelation(rhs.Relation(this)).Transpose().ToString();
            }
            if (rhs.GetType() == typeof(PolygonZ)) {
                return new GeometryRelation(rhs.Relation(this)).Transpose().ToString();
            }
            if (rhs.GetType() == typeof(MultiPolygonZ)) {
                return new GeometryRelation(rhs.Relation(this)).Transpose().ToString();
            }
            if (rhs.GetType() == typeof(MultiPointZ)) {
                // Points have no boundary, so only the interior and exterior cells are set: 0 where
                // the sets share a point or either set has a point the other lacks.
                MultiPointZ mpz = rhs as MultiPointZ;
                bool shared = false, oursOnly = false, theirsOnly = false;
                foreach (PointZ p in _Objects) {
                    if (mpz.ContainsPoint(p._Point3D)) {
                        shared = true;
                    } else {
                        oursOnly = true;
                    }
                }
                foreach (PointZ p in mpz._Objects) {
                    if (!ContainsPoint(p._Point3D)) {
                        theirsOnly = true;
                    }
                }
                return (shared ? "0" : "F") + "F" + (oursOnly ? "0" : "F") + "FFF" + (theirsOnly ? "0" : "F") + "F3";
            }
            if (rhs.GetType() == typeof(PointZ)) {
                SPoint3D pt = (rhs as PointZ)._Point3D;
                if (ContainsPoint(pt)) {
                    // These are fixed DE-9IM strings for the equal, containing and disjoint cases.
                    foreach (PointZ p in _Objects) {
                        if (p._Point3D.DistanceTo(pt) > Parameters.TheParameters.TOLERANCE3D) {
                            return "0F0FFFFF3";
                        }
                    }
                    return "0FFFFFFF3";
                } else {
                    return "FF0FFF0F3";
                }
            }
            throw new SpatialVUException("Incompatible types in relation between " + this.GetType().Name + " and " + rhs.GetType().Name);
        }
        /// <summary>
        /// Return the least distance between each element of ourselves
        /// </summary>
        /// <param name="rhs"></param>
        /// <returns></returns>
        public override double Distance(Geometry rhs) {
            rhs = rhs.BaseObject().TransformCoordinates(SRID);
            if (rhs.GetType() == typeof(TinZ) || rhs.GetType().IsSubclassOf(typeof(TinZ))) {
                TinZ t = rhs as TinZ;
                return t.Distance(this);
            }
            if (rhs.GetType() == typeof(LineStringZ)) {
                return rhs.Distance(this);
            }
            if (rhs.GetType() == typeof(MultiLineStringZ)) {
                return rhs.Distance(this);
            }
            if (rhs.GetType() == typeof(PointZ)) {
                PointZ p = rhs as PointZ;
                // The distance is compared as a squared length and the square root is taken once.
                // With no points it comes back as sqrt(double.MaxValue).
                double lengthSquared = double.MaxValue;
                foreach (SPoint3D pp in Vertices) {
                    lengthSquared = Math.Min(lengthSquared, (pp - p._Point3D).LengthSquared());
                }
                return Math.Sqrt(lengthSquared);
            }
            if (typeof(GeometryCollection).IsInstanceOfType(rhs)) {
                return rhs.Distance(this);
            }
            throw new NotSupportedException("Distance between " + this.GetType().ToString() + " and " + rhs.GetType().ToString() + " not supported");
        }
        #endregion

        #region IVertexEnumerable Members
        /// <summary>
        /// Enumerate ourselves wrt our vertices
        /// </summary>
        public IEnumerable<SPoint3D> Vertices {
            get {
                foreach (PointZ p in _Objects) {
                    yield return p._Point3D;
                }
            }
        }
        #endregion

        #region Plane Fit

        /// <summary>
		/// Return the RMSE of the z direction to fit a plane to this point
		/// set. Note that to function correctly you must have more points
		/// than distinct x or y coordinates!
		/// </summary>
		/// <returns></returns>
		public double FitPlane(ref SPoint3D normal, ref SPoint3D centroid) {
            return GeometryOps.FitPlane(this, ref normal, ref centroid);
		}
		#endregion

		#region Canonicalization

		/// <summary>
		/// Return the surface in canonical form
		/// </summary>
		/// <returns></returns>
		public MultiPointZ CanonicalForm() {
            MultiPointZ copy = Clone() as MultiPointZ;
            copy._Objects.Sort(new PointXyzComparer());
			return copy;
		}
        /// <summary>
        /// Tranform ourselves to the target SRS
        /// </summary>
        /// <param name="newSrid"></param>
        /// <returns></returns>
        public override Geometry TransformCoordinates(int newSrid) {
            if (_SRID == newSrid) {
                return this;
            }
            CoordinateTransformation cs = new CoordinateTransformation(_SRID, newSrid);
            MultiPointZ result = new MultiPointZ();
            // The result keeps the new SRID while each point is transformed on its own.
            result._SRID = newSrid;
            foreach (Geometry g in _Objects) {
                // Each child is given this collection's SRID so that it transforms from the right
                // source.
                g.SRID = SRID;
                result._Objects.Add(g.TransformCoordinates(newSrid));
            }
            return result;
        }
        /// <summary>
        /// Transform ourselves using the given CoordinateTransform
        /// </summary>
        /// <param name="tx"></param>
        /// <returns></returns>
        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx) {
            MultiPointZ result = new MultiPointZ();
            foreach (Geometry g in _Objects) {
                g.SRID = SRID;
                result._Objects.Add(g.TransformCoordinateSystem(tx));
            }
            return MakeSame(result);
        }
        private sealed class PointXyzComparer : IComparer<Geometry> {
            #region IComparer Members

            public int Compare(Geometry a, Geometry b) {
                PointZ pt1 = a as PointZ;
                PointZ pt2 = b as PointZ;
                // The sort is by x first, then y, then z, so the canonical order is the same no
                // matter how the points were inserted.
                if (pt1.X < pt2.X || // Major sort on X...
                   (pt1.X == pt2.X && pt1.Y < pt2.Y) || // Minor sort on Y...
                   (pt1.X == pt2.X && pt1.Y== pt2.Y && pt1.Z < pt2.Z)) // Least significant sort on Z...

                {
                    return -1;
                }
                // Equal coordinates give 0 only for the same instance; otherwise they give 1.
                if (ReferenceEquals(pt1, pt2)) {
                    return 0;
                }
                return 1;
            }

            #endregion
        }
        public override int VertexCount {
            get {
                return _Objects.Count;
                
            }
        }

        public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices {
            get {
                foreach (PointZ p in _Objects) {
                    // Each point is its own one-vertex group, so snapping moves the points one at
                    // a time.
                    yield return new SPoint3D[] { p._Point3D };
                }

            }
        }

        public override Geometry Project2D() {
            // The 2D projection goes into a MultiPoint.
            MultiPoint result = new MultiPoint();
            foreach (PointZ p in _Objects) {
                result.Add(p.Project2D());
            }
            return MakeSame(result);
        }

        #endregion
    }
}
