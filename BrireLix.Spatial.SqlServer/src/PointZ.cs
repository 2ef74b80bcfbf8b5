/*
 * Represents a single three-dimensional point as a Geometry, holding one coordinate in _Point3D
 * that all of its accessors, vertex-editing members and transforms read or replace. Binary
 * serialization writes a type code, then the coordinate, then attributes, and reading expects that
 * same order; text parsing takes the type name followed by the coordinate in parentheses. Spatial
 * predicates and set operations first convert the other geometry into this point's SRID. They then
 * either answer directly for point-to-point cases or hand the question to the other geometry,
 * which knows how a point relates to its lines or surfaces.
 */
using System;
using System.IO;
using System.Text;
using System.Collections;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// 3D point geometry
    /// </summary>
    [Serializable()]
    public sealed partial class PointZ : Geometry,ILocatable,IVertexEnumerable,IVertexSnapable,IVertexEditable
    {
        /// <summary>
        /// The single coordinate of the point; Location, BasePoint3D, UnderlyingPoint, Position and
        /// the editable-vertex members all read or replace this one field.
        /// </summary>
        internal SPoint3D _Point3D;

        /// <summary>
        /// Leaves _Point3D at its default value; Parse and Null start from this state and fill or
        /// keep it.
        /// </summary>
        public PointZ()
        {
        }

        public PointZ(SPoint3D pt)
        {
            _Point3D = pt;
        }

        public SPoint3D Location
        {
            get { return _Point3D; }
            set { _Point3D = value; }
        }

        public override SPoint3D BasePoint3D
        {
            get { return _Point3D; }
            set { _Point3D = value; }
        }

        /// <summary>
        /// A point has topological dimension 0, as opposed to 1 for lines and 2 for surfaces.
        /// </summary>
        public override int Dimension
        {
            get { return 0; }
        }

        public override SPoint3D UnderlyingPoint
        {
            get { return _Point3D; }
        }

        public override double X
        {
            get { return _Point3D.X; }
            set { _Point3D.X = value; }
        }

        public override double Y
        {
            get { return _Point3D.Y; }
            set { _Point3D.Y = value; }
        }

        public override double Z
        {
            get { return _Point3D.Z; }
            set { _Point3D.Z = value; }
        }

        /// <summary>
        /// With only one vertex, the point is its own start point, end point and centroid, so these
        /// return this instance rather than a copy.
        /// </summary>
        public override Geometry EndPoint3D()
        {
            return this;
        }

        public override Geometry StartPoint3D()
        {
            return this;
        }

        public override Geometry Centroid()
        {
            return this;
        }

        public override GeometryTypeCode GeometryCode
        {
            get { return GeometryTypeCode.POINT_Z; }
        }

        /// <summary>
        /// Attributes follow the OGC body in the stream, so ReadOGC must run before ReadAttributes
        /// to stay aligned with what Write produced.
        /// </summary>
        public override void Read(BinaryReader rr)
        {
            OGCBinaryReader r = new OGCBinaryReader(rr, false);
            ReadOGC(r);
            r.ReadAttributes(this);
        }

        public override void ReadOGC(OGCBinaryReader r)
        {
            // Rejects the stream unless its next type code is POINT_Z, before any coordinate bytes
            // are consumed.
            r.ExpectGeometryTypeCode(GeometryCode);
            _Point3D.Read(r);
        }

        /// <summary>
        /// Mirrors Read: the type code and coordinate go first, then the attributes, so the two
        /// methods must be changed together.
        /// </summary>
        public override void Write(BinaryWriter ww)
        {
            OGCBinaryWriter w = new OGCBinaryWriter(ww);
            WriteOGC(w);
            w.WriteAttributes(this);
        }

        public override void WriteOGC(OGCBinaryWriter w)
        {
            w.WriteGeometryTypeCode(GeometryCode);
            _Point3D.Write(w);
        }

        public override bool IsNull
        {
            get { return false; }
        }

        /// <summary>
        /// A point always holds a coordinate, so it reports 0 (not empty) unconditionally.
        /// </summary>
        public override int IsEmpty()
        {
            return 0;
        }

        /// <summary>
        /// Accepts text of the form TypeName(coordinates), delegating the coordinate part to
        /// SPoint3D; each missing token raises a SpatialVUException, leaving any coordinates read
        /// so far in _Point3D.
        /// </summary>
        public override void FromString(StringParser sp)
        {
            if (!sp.Pass(GeometryType))
                throw new SpatialVUException("Expected " + GeometryType + " in point representation");
            if (!sp.Pass("("))
                throw new SpatialVUException("Expected '(' after " + GeometryType + " in point representation");
            _Point3D.FromString(sp);
            if (!sp.Pass(")"))
                throw new SpatialVUException("Expected ')' after '" + GeometryType + "(x,y' in point representation");
        }

        public override void ToStringBuilder(StringBuilder sb)
        {
            sb.Append(GeometryType + "(");
            sb.Append(_Point3D.ToString());
            sb.Append(')');
        }

        /// <summary>
        /// Hidden or unselectable points never hook. Otherwise the point is taken to screen space
        /// through the perspective transform and tested as a zero-length segment from screen to
        /// screen. On a hit, the descriptor records the screen depth for ordering and the
        /// untransformed point, and the point is added to the list.
        /// </summary>
        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
        {
            if (!Visible || !Selectable)
                return false;

            SPoint3D screen = _Point3D;
            tx.ApplyRef(ref screen);
            double lambda = 0.0;
            if (GeometryOps.HookLine(screen, screen, px, py, tolerance, ref lambda))
            {
                HookDescriptor hd = new HookDescriptor(this, screen.Z, _Point3D);
                hd.Lambda = lambda;
                list.Add(hd);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Builds a default point and fills it from the text; parse errors from FromString
        /// propagate to the caller as SpatialVUException.
        /// </summary>
        public static PointZ Parse(String s)
        {
            StringParser sp = new StringParser(s);
            PointZ p = new PointZ();
            p.FromString(sp);
            return p;
        }

        /// <summary>
        /// Returns a new default-constructed point on every call, so a caller changing the result
        /// does not affect other callers.
        /// </summary>
        public static PointZ Null
        {
            get { return new PointZ(); }
        }

        /// <summary>
        /// Copies the coordinate into a new point and passes it through MakeSame, as most results
        /// in this class are.
        /// </summary>
        public override Geometry Clone()
        {
            PointZ p = new PointZ(this._Point3D);
            return MakeSame(p);
        }
        public override string ToString()
        {
            StringBuilder s = new StringBuilder();
            ToStringBuilder(s);
            return s.ToString();
        }
        /// <summary>
        /// Emits a nested list shaped as [[0,[...]]], where the inner part is the coordinate
        /// written by SPoint3D with comma separators.
        /// </summary>
        public override string ToWebGLList()
        {
            StringBuilder sb = new StringBuilder("[[");
            sb.Append((int)0);
            sb.Append(",[");
            _Point3D.ToStringBuilder(sb, ",");
            sb.Append("]]");
            return sb.ToString();
        }
        /// <summary>
        /// The box has equal minimum and maximum corners, so Empty is cleared explicitly to mark
        /// this zero-extent box as holding a point.
        /// </summary>
        public override BoundingBox Bounds()
        {
            BoundingBox b = new BoundingBox(_Point3D, _Point3D);
            b.Empty = false;
            return b;
        }

        public override void TransformInPlace(AffineTransform tx)
        {
            _Point3D = tx.Apply(_Point3D);
        }

        /// <summary>
        /// Works on a clone, so this point is left unchanged, and returns the clone's BaseObject.
        /// </summary>
        public override Geometry Transform(AffineTransform tx)
        {
            Geometry p = this.Clone();
            p.TransformInPlace(tx);
            return p.BaseObject();
        }
        public override Geometry Intersection(Geometry rhs)
        {
            // Bringing rhs into this point's SRID first means every branch below compares
            // coordinates in one system. Type checks are exact except for TinZ, so a subclass of
            // LineStringZ or the other types falls to the final branch and yields an empty result.
            rhs = rhs.TransformCoordinates(SRID);
            Type type = rhs.GetType();
            // Surface types answer the intersection themselves.
            if (type == typeof(TinZ)
                || type.IsSubclassOf(typeof(TinZ)))
                return rhs.Intersection(this);
            else if (type == typeof(LineStringZ))
            {
                LineStringZ ls = rhs as LineStringZ;
                if (GeometryOps.PointOnPolyline(_Point3D, ls.LineVertices))
                    return Clone();
                else return MakeSame(new Geometry());
            }
            else if (type == typeof(MultiLineStringZ))
            {
                MultiLineStringZ mls = rhs as MultiLineStringZ;
                // Returns the point as soon as it lies on any member line, so later lines are not
                // examined.
                foreach (LineStringZ ls in mls._Objects)
                {
                    if (GeometryOps.PointOnPolyline(_Point3D, ls.LineVertices))
                        return Clone();

                }
                return MakeSame(new Geometry());
            }
            else if (type == typeof(MultiPointZ))
            {
                MultiPointZ mpi = rhs as MultiPointZ;
                if (mpi.ContainsPoint(_Point3D))
                    return Clone();
                else return MakeSame(new Geometry());
            }
            else if (type == typeof(PointZ))
            {
                PointZ pi = rhs as PointZ;
                // Two points intersect when their coordinates agree within the 3D tolerance; the
                // result is then a copy of this point, otherwise an empty geometry.
                if (pi._Point3D.PracticallyEqual(this._Point3D, Parameters.TheParameters.TOLERANCE3D))
                    return Clone();
                else return MakeSame(new Geometry());
            }
            else
                return MakeSame(new Geometry());
        }
        public override Geometry Difference(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            return new Geometry();
        }
        public override Geometry Union(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            Type type = rhs.GetType();
            if (type == typeof(Polygon))
            {
                return null;
            }
            else if (type == typeof(MultiPolygon))
            {
                return null;
            }
            else if (type == typeof(LineString))
            {
                return null;
            }
            else if (type == typeof(MultiLineString))
            {
                return null;
            }
            else if (type == typeof(MultiPoint))
            {
                return null;
            }
            else if (type == typeof(Point))
            {
                return null;
            }
            else if (type == typeof(Arc))
            {
                return null;
            }
            else
            {
                GeometryCollection gdest = new GeometryCollection();
                gdest.Add(this);
                gdest.Add(rhs);
                return gdest;
            }
        }
        /// <summary>
        /// The symmetric difference is symmetric in its arguments, so for lines, multipoints and
        /// TIN surfaces the other geometry computes it with this point as argument.
        /// </summary>
        public override Geometry SymmetricDifference(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            Type type = rhs.GetType();
            if (type == typeof(TinZ)
                || type.IsSubclassOf(typeof(TinZ)))
                return rhs.SymmetricDifference(this);
            else if (type == typeof(LineStringZ))
                return rhs.SymmetricDifference(this);
            else if (type == typeof(MultiLineStringZ))
                return rhs.SymmetricDifference(this);
            else if (type == typeof(MultiPointZ))
                return rhs.SymmetricDifference(this);
            else if (type == typeof(PointZ))
            {
                PointZ og = rhs as PointZ;

                // Equal points cancel to an empty geometry, while distinct points yield a
                // two-member MultiPointZ. For example, (0,0,0) and (1,0,0) give both points.
                if (og.Equals(this) == 1)
                    return MakeSame(new Geometry());
                else
                {
                    return MakeSame(new MultiPointZ(new PointZ[] { this, og }));
                }
            }
            else
                return MakeSame(rhs.Clone());
        }
        /// <summary>
        /// Builds a spheroid centred on the point with three axis vectors of length d along X, Y
        /// and Z. For example, d = 2 gives axes (2,0,0), (0,2,0) and (0,0,2).
        /// </summary>
        public override Geometry Buffer(double d)
        {
            //return a sphere
            Spheroid s = new Spheroid(_Point3D,
                new SPoint3D(d, 0.0, 0.0),
                new SPoint3D(0.0, d, 0.0),
                new SPoint3D(0.0, 0.0, d));
            return MakeSame(s);
        }
        /// <summary>
        /// The convex hull of a single point is the point itself.
        /// </summary>
        public override Geometry ConvexHull()
        {
            return Clone();
        }


        /// <summary>
        /// Returns 1 for equal and 0 otherwise. The base check runs first and can reject rhs before
        /// any conversion. The remaining test compares the distance between the coordinates against
        /// the 2D tolerance: with a tolerance of 0.001, points 0.0005 apart give 1.
        /// </summary>
        public override int Equals(Geometry rhs)
        {
            if (base.Equals(rhs) == 0)
                return 0;

            rhs = rhs.TransformCoordinates(SRID);
            PointZ og = rhs as PointZ;

            if (_Point3D.DistanceTo(og._Point3D) > Parameters.TheParameters.TOLERANCE2D)
                return 0;
            return 1;
        }
        /// <summary>
        /// Relies on Intersects returning only 0 or 1, so that this subtraction gives the opposite
        /// answer.
        /// </summary>
        public override int Disjoint(Geometry rhs)
        {
            return (1 - Intersects(rhs));
        }
        public override int Touches(Geometry rhs)
        {
            return base.Touches(rhs);
        }
        /// <summary>
        /// This point is within rhs exactly when rhs contains it, so the question is passed to rhs;
        /// between two points it reduces to equality, and unlisted types give 0.
        /// </summary>
        public override int Within(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            Type type = rhs.GetType();
            if (type == typeof(TinZ)
                || type.IsSubclassOf(typeof(TinZ)))
                return rhs.Contains(this);
            else if (type == typeof(LineStringZ))
                return rhs.Contains(this);
            else if (type == typeof(MultiLineStringZ))
                return rhs.Contains(this);
            else if (type == typeof(MultiPointZ))
                return rhs.Contains(this);
            else if (type == typeof(PointZ))
                return rhs.Equals(this);
            else return 0;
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
        /// For lines, multipoints and TIN surfaces the intersection test is delegated to rhs, point
        /// pairs use equality, and every other type reports no intersection.
        /// </summary>
        public override int Intersects(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            Type type = rhs.GetType();
            if (type == typeof(TinZ)
                || type.IsSubclassOf(typeof(TinZ)))
                return rhs.Intersects(this);
            else if (type == typeof(LineStringZ))
                return rhs.Intersects(this);
            else if (type == typeof(MultiLineStringZ))
                return rhs.Intersects(this);
            else if (type == typeof(MultiPointZ))
                return rhs.Intersects(this);
            else if (type == typeof(PointZ))
                return rhs.Equals(this);
            else return 0;

        }
        /// <summary>
        /// A point can contain nothing but an equal point, so every type other than PointZ gives 0.
        /// </summary>
        public override int Contains(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            Type type = rhs.GetType();
            if (type == typeof(PointZ))
                return rhs.Equals(this);
            else
            {
                return 0;
            }
        }
        public override int Relate(Geometry rhs, String patternMatrix)
        {
            return base.Relate(rhs, patternMatrix);
        }
        /// <summary>
        /// Returns a nine-character intersection matrix. For the listed types, rhs computes its
        /// relation to this point, and the result is transposed so that rows describe this point
        /// rather than rhs. Any other type raises a SpatialVUException.
        /// </summary>
        public override String Relation(Geometry rhs)
        {
            rhs = rhs.TransformCoordinates(SRID);
            Type type = rhs.GetType();
            if (type == typeof(TinZ)
                || type.IsSubclassOf(typeof(TinZ)))
                return new GeometryRelation(rhs.Relation(this)).Transpose().ToString();
            else if (type == typeof(LineStringZ))
                return new GeometryRelation(rhs.Relation(this)).Transpose().ToString();
            else if (type == typeof(MultiLineStringZ))
                return new GeometryRelation(rhs.Relation(this)).Transpose().ToString();
            else if (type == typeof(PolygonZ))
                return new GeometryRelation(rhs.Relation(this)).Transpose().ToString();
            else if (type == typeof(MultiPolygonZ))
                return new GeometryRelation(rhs.Relation(this)).Transpose().ToString();
            else if (type == typeof(MultiPointZ))
                return new GeometryRelation(rhs.Relation(this)).Transpose().ToString();
            else if (type == typeof(PointZ))
            {
                // For equal points, only the interiors meet, in dimension 0, and the exteriors
                // meet in dimension 3. For distinct points, each interior meets the other's
                // exterior in dimension 0, and all other entries are F except exterior-exterior.
                if (rhs.Equals(this) == 1)
                    return "0FFFFFFF3";
                else
                {
                    return "FF0FFF0F3";
                }
            }
            else
                throw (new SpatialVUException("Incompatible types in relation between " + GetType().Name + " and " + rhs.GetType().Name));
        }
        public override double Distance(Geometry rhs)
        {
            // BaseObject is taken before the SRID conversion so that the type tests below see the
            // underlying geometry. Collections are matched with IsInstanceOfType, so derived
            // collection types also delegate; any unlisted type raises NotSupportedException.
            rhs = rhs.BaseObject().TransformCoordinates(SRID);

            Type type = rhs.GetType();
            if (type == typeof(TinZ)
                || type.IsSubclassOf(typeof(TinZ)))
                return (rhs as TinZ).Distance(this);
            else if (type == typeof(LineStringZ))
                return rhs.Distance(this);
            else if (type == typeof(MultiLineStringZ))
                return rhs.Distance(this);
            else if (type == typeof(PointZ))
            {
                PointZ og = rhs as PointZ;
                return _Point3D.DistanceTo(og._Point3D);
            }
            else if (typeof(GeometryCollection).IsInstanceOfType(rhs))
                return rhs.Distance(this);
            else throw (new NotSupportedException("Distance between " + this.GetType().ToString() + " and " + rhs.GetType().ToString() + " not supported"));
        }

        /// <summary>
        /// When the SRID already matches, this same instance is returned rather than a copy, so
        /// callers must not modify the result expecting the original to stay unchanged.
        /// </summary>
        public override Geometry TransformCoordinates(int newSrid)
        {
            if (this._SRID == newSrid)
                return this;

            CoordinateTransformation tx = new CoordinateTransformation(_SRID, newSrid);
            PointZ pt = new PointZ(tx.Transform3D(_Point3D));
            pt._SRID = newSrid;
            return pt;

        }
        /// <summary>
        /// Changes the coordinate and SRID together and marks the cached centroid stale so it is
        /// recomputed from the new coordinate.
        /// </summary>
        public override void TransformCoordinatesInPlace(int newSrid)
        {
            if (this._SRID == newSrid)
                return;

            CoordinateTransformation tx = new CoordinateTransformation(_SRID, newSrid);
            _Point3D = tx.Transform3D(_Point3D);
            _SRID = newSrid;
            _CentroidDirty = true;
        }
        /// <summary>
        /// Applies an explicit transformation but keeps the current SRID on the result, unlike
        /// TransformCoordinates, which stamps the target SRID.
        /// </summary>
        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
        {
            PointZ pt = new PointZ(tx.Transform3D(_Point3D));
            pt._SRID = SRID;
            return MakeSame(pt);
        }
        public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
        {
            _Point3D = tx.Transform3D(_Point3D);
            _CentroidDirty = true;
        }

		#region property SPoint3D Position
		public SPoint3D Position
		{
			get
			{
				return _Point3D;
			}
		}
		#endregion
		#region Property Vertices
		/// <summary>
		/// Yields the single coordinate once, matching VertexCount of 1.
		/// </summary>
		public System.Collections.Generic.IEnumerable<SPoint3D> Vertices
		{
			get
			{
				yield return _Point3D;
			}
		}
		public override int VertexCount
		{
			get
			{
				return 1;
			}
		}
		#endregion
		#region Property SnapableVertices
		/// <summary>
		/// Offers one snap group containing the point's single vertex.
		/// </summary>
		public System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<SPoint3D>> SnapableVertices
		{
			get
			{
				yield return Vertices;
			}
		}
		#endregion

		#region Property int EditableVertexCount
		public int EditableVertexCount
		{
			get
			{
				return 1;
			}
		}
		#endregion
		#region Method SPoint3D GetEditableVertex
		/// <summary>
		/// The index is ignored, since there is only one vertex to return.
		/// </summary>
		public SPoint3D GetEditableVertex(int index)
		{
			return _Point3D;
		}
		#endregion
		#region Method bool SetEditableVertex
		/// <summary>
		/// Replaces the coordinate whatever index is given and always reports success.
		/// </summary>
		public bool SetEditableVertex(SPoint3D val, int index)
		{
			_Point3D = val;
			return true;
		}
		#endregion
		#region Method bool DeleteEditableVertex
		/// <summary>
		/// Deletion and insertion always return false, so editing can never change the point's
		/// count of one vertex.
		/// </summary>
		public bool DeleteEditableVertex(int index)
		{
			return false;
		}
		#endregion
		#region Method bool InsertEditableVertexBefore
		public bool InsertEditableVertexBefore(SPoint3D val, int index)
		{
			return false;
		}
		#endregion
		#region Method bool InsertEditableVertexAfter
		public bool InsertEditableVertexAfter(SPoint3D val, int index)
		{
			return false;
		}
		#endregion

        /// <summary>
        /// Drops to a 2D Point built from the projected coordinate, passed through MakeSame.
        /// </summary>
        public override Geometry Project2D()
        {
            return MakeSame(new Point(_Point3D.Project()));
        }

        /// <summary>
        /// Sweeps the point along dir into a two-vertex LineStringZ from point + dir*downWards to
        /// point + dir*upWards. Because downWards is added, a negative value goes below the point.
        /// For example, (0,0,5) with dir (0,0,1), downWards -1 and upWards 2 gives (0,0,4) to
        /// (0,0,7).
        /// </summary>
        public override Geometry Extrude(SPoint3D dir, double downWards, double upWards,
           bool closeTop,
           bool closeBottom)
        {
            SPoint3D pt1 = dir * upWards;
            SPoint3D pt0 = dir * downWards;

            return MakeSame(new LineStringZ(new SPoint3D[] { this._Point3D + pt0, this._Point3D + pt1 }));
        }
    }
}
