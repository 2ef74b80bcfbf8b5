/*
 * Represents a two-dimensional point geometry and implements the Geometry operations for it: text
 * and OGC binary input and output, GeoJSON and list output, affine and coordinate-system
 * transforms, and set operations and predicates against other geometry types. Most two-geometry
 * operations first convert the other geometry into this point's SRID and reject it early with a
 * bounding-box test. They then branch on its exact runtime type. New results usually pass through
 * MakeSame or Clone, so the source point's attributes carry over. Two list classes at the end hold
 * 2D and 3D point sequences and format them with a caller-chosen separator.
 */
using System;
using System.Text;
using System.IO;
using System.Collections.Generic;

using BrireLix.Spatial;

namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// A spatial abstraction for a 2D point.
	/// </summary>
	[Serializable]
    public sealed partial class Point:Geometry
        , IVertexEnumerable2D
        , IVertexSnapable
		, IVertexEditable
	{
		/// <summary>
		/// The single coordinate pair behind every property and operation below; Location,
		/// BasePoint, X and Y all read and write this same field.
		/// </summary>
		internal SPoint2D _Point;
		public Point()
		{
		}
		/// <summary>
		/// Stores the given coordinates; the parameterless constructor leaves the field at its
		/// default.
		/// </summary>
		public Point(SPoint2D pt)
		{
			_Point = pt;
		}
        public SPoint2D Location
		{
			get { return _Point; }
			set { _Point = value; }
		}
        /// <summary>
    /// Gets the underlying SPoint3D coordinates
    /// </summary>
        public override SPoint3D UnderlyingPoint
        {
            // Lifts the 2D coordinates into a 3D point; the same projection is used wherever this
            // class needs an SPoint3D.
            get { return _Point.Project3D(); }
        }
		/// <summary>
		/// A point has topological dimension 0, in contrast to lines and areas.
		/// </summary>
		public override int Dimension { get { return 0; } }
        /// <summary>
        /// The SPoint2D on which to locate.
        /// </summary>
        public override SPoint2D BasePoint
        {
            get { return _Point; }
            set { _Point = value; }
        }
        /// <summary>
        /// A point object, by definition, is its own centroid.
        /// </summary>
       public override Geometry Centroid()
        {
            // Builds a new PointZ at the same location rather than returning this instance, so
            // callers may modify the centroid freely.
            return MakeSame(new PointZ(_Point.Project3D())) as PointZ;
        }
        /// <summary>
        /// Low level access to the X variable.
        /// </summary>
        public override double X
        {
            get { return _Point.X; }
            set { _Point.X = value; }
        }

        /// <summary>
        /// Low level access to the Y variable.
        /// </summary>
        public override double Y
        {
            get { return _Point.Y; }
            set { _Point.Y = value; }
        }
		/// <summary>
		/// A point is its own start and end, so both return this instance rather than a copy.
		/// </summary>
		public override Geometry EndPoint() { return this; }
		public override Geometry StartPoint() { return this; }

		public override GeometryTypeCode GeometryCode { get { return GeometryTypeCode.POINT; } }
		public override void Read(BinaryReader rr)
		{
			// The reader wraps the raw BinaryReader; ReadOGC consumes the type code and
			// coordinates, and only then are attributes read, which matches the order Write emits
			// them.
			OGCBinaryReader r = new OGCBinaryReader(rr, false);
			ReadOGC(r);
			r.ReadAttributes(this);
		}
		public override void ReadOGC(OGCBinaryReader r)
		{
			// Fails if the stored type code is not POINT, so the stream is checked before any
			// coordinates are consumed.
			r.ExpectGeometryTypeCode(this.GeometryCode);
			this._Point.Read(r);
		}
		public override void Write(System.IO.BinaryWriter ww)
		{
			// Writes the type code, then the coordinates, then the attributes; Read depends on
			// this exact order.
			OGCBinaryWriter w = new OGCBinaryWriter(ww);
			WriteOGC(w);
			w.WriteAttributes(this);
		}
		public override void WriteOGC(OGCBinaryWriter w)
		{
			w.WriteGeometryTypeCode(GeometryCode);
			_Point.Write(w);
		}
		public override bool IsNull { get { return false; } }
		/// <summary>
		/// Returns 0 as the false value, since a point always holds one location.
		/// </summary>
		public override int IsEmpty()
		{
			return 0;
		}
		/// <summary>
		/// Accepts the geometry type keyword, an opening parenthesis, the coordinates and a closing
		/// parenthesis, throwing SpatialVUException at the first piece that is missing.
		/// </summary>
		public override void FromString(StringParser sp)
		{
			if (!sp.PassGeoCode(GeometryType))
				throw new SpatialVUException("Expected '" + GeometryType + "' in POINT representation");
			if (!sp.Pass("("))
				throw new SpatialVUException("Expected '(' after '"+GeometryType+"' in POINT representation");
			_Point.FromString(sp);
			if (!sp.Pass(")"))
				throw new SpatialVUException("Expected ')' after '" + GeometryType + "(x,y' in point representation");
		}
		public override void ToStringBuilder(StringBuilder sb)
		{
			// Produces the form FromString accepts: the POINT keyword, then the coordinates in
			// parentheses.
			sb.Append("POINT(");
			sb.Append(_Point.ToString());
			sb.Append(')');
			return;
		}
		/// <summary>
		/// Creates an empty point and fills it from the text, so any parse failure surfaces as the
		/// exception thrown by FromString.
		/// </summary>
		public static Point Parse(string s)
		{
			StringParser sp = new StringParser(s);
			Point p = new Point();
			p.FromString(sp);
			return p;
		}

		public override Geometry Clone()
		{
			return MakeSame(new Point(_Point));
		}
		public override string ToString()
		{
			StringBuilder compileString = new StringBuilder();
			ToStringBuilder(compileString);
			return compileString.ToString();
		}
		/// <summary>
		/// Builds a new point at double.MinValue in both axes on every access, used as a marker
		/// location.
		/// </summary>
		static public Point Null { get { return new Point(new SPoint2D(double.MinValue, double.MinValue)); } }
		public override BoundingBox Bounds() 
			{ 
			// Minimum and maximum corners are both the point, giving a zero-size box; Empty is
			// cleared so callers treat it as a real extent.
			BoundingBox b = new BoundingBox(_Point.Project3D(), _Point.Project3D());
		    b.Empty = false;
		    return b;
		    }  // treated as a degenerate extent for calculations
		public override void TransformInPlace(AffineTransform tx)
		{
			_Point = tx.Apply2D(_Point);
		}
		/// <summary>
		/// Works on a clone so this point is left unchanged, then returns the clone's BaseObject.
		/// </summary>
		public override Geometry Transform(AffineTransform tx)
		{
			Geometry result = this.Clone();
			result.TransformInPlace(tx);
			return result.BaseObject();
		}
		public override Geometry Intersection(Geometry rhs)
		{
			// The other geometry is brought into this point's SRID before any comparison, so every
			// following test uses one coordinate system.
			rhs = rhs.TransformCoordinates(this.SRID);
			// A point outside the other geometry's bounding box cannot meet it, so the empty
			// geometry is returned without any detailed test.
			if (!rhs.Bounds().ContainsPoint(_Point.Project3D()))
				return new Geometry();
			// Branches compare exact runtime types, so a subclass of one of these types matches
			// none of them and falls through to the empty result at the end.
			if (rhs.GetType() == typeof(Polygon))
			{
				if((rhs as Polygon).PointInside(this._Point))
					return this.Clone();
				else
					return new Geometry();
			} if (rhs.GetType() == typeof(MultiPolygon))
			{
				if ((rhs as MultiPolygon).PointInside(this._Point))
					return this.Clone();
				else
					return new Geometry();
			}
			else if (rhs.GetType() == typeof(LineString))
			{
				LineString ls = rhs as LineString;
				// Indexes the line's edges over its projected bounds so PointOnLines can test this
				// point against every segment.
				EdgeIndexer2D ei = new EdgeIndexer2D(rhs.Bounds().Project(), ls.VertexCount);
				ls.AddEdgesTo(ei, 0);
				if (ei.PointOnLines(_Point, 0))
					return this.Clone();
			}
			else if (rhs.GetType() == typeof(MultiLineString))
			{
				MultiLineString ml = rhs as MultiLineString;
				// The index is sized from the vertex count of both geometries, one more than the
				// line vertices alone.
				EdgeIndexer2D ei = new EdgeIndexer2D(rhs.Bounds().Project(), this.VertexCount + rhs.VertexCount);
				ml.IndexEdges(ei, 0);
				if (ei.PointOnLines(_Point, 0))
					return this.Clone();
			}
			else if (rhs.GetType() == typeof(MultiPoint))
			{
				if ((rhs as MultiPoint).Contains(this) == 1)
					return this.Clone();
			}
			else if (rhs.GetType() == typeof(Point))
			{
				// Points count as coincident when their distance is at most the 2D tolerance, so a
				// distance exactly equal to TOLERANCE2D still yields a copy of this point.
				if (rhs.Distance(this)<=Parameters.TheParameters.TOLERANCE2D)
					return this.Clone();
				return new Geometry();
			}
			else if (rhs.GetType() == typeof(Arc))
				return this.Intersection((rhs as Arc).ToLineString());
			return new Geometry();
		}
		/// <summary>
		/// If the other geometry does not touch this point, the point survives unchanged as a copy;
		/// if it touches it in any way, the whole point is removed and an empty geometry is
		/// returned.
		/// </summary>
		public override Geometry Difference(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(this.SRID);
			if (!rhs.Bounds().ContainsPoint(_Point.Project3D()))
				return this.Clone();
			// Runs the full intersection test after the bounding-box check has passed, since a
			// point inside the box may still lie outside the geometry.
			if (this.Intersects(rhs) == 0)
				return this.Clone();
			if (rhs.GetType() == typeof(Polygon)) return new Geometry(); 
			else if (rhs.GetType() == typeof(MultiPolygon)) return new Geometry();
			else if (rhs.GetType() == typeof(LineString)) return new Geometry();
			else if (rhs.GetType() == typeof(MultiLineString)) return new Geometry();
			else if (rhs.GetType() == typeof(MultiPoint)) return new Geometry();
			else if (rhs.GetType() == typeof(Point)) return new Geometry();
			else if (rhs.GetType() == typeof(Arc)) return new Geometry();
			return new Geometry();
		}
		public override Geometry Union(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(this.SRID);
			// Clones the multipoint before adding, so the caller's geometry is not modified.
			if (rhs.GetType() == typeof(MultiPoint))
			{
				MultiPoint mp = (rhs as MultiPoint).Clone() as MultiPoint;
				mp.AddPoint(this);
				return MakeSame(mp);
			}
			else if (rhs.GetType() == typeof(Point))
			{
				Point p = rhs as Point;
				// Points within the 2D tolerance of each other merge into one, and this same
				// instance is returned rather than a copy.
				if ((p.UnderlyingPoint.PracticallyEqual(this.UnderlyingPoint, Parameters.TheParameters.TOLERANCE2D)))
				    return this;
			  MultiPoint mp = new MultiPoint(new Point[] { this, p });
			  return MakeSame(mp);
						}

			// Any other type is combined with this point into a GeometryCollection without any
			// merging.
			GeometryCollection gc = new GeometryCollection();
			gc.Add(this);
			gc.Add(rhs);
			return MakeSame(gc);
		}
		public override Geometry SymmetricDifference(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(this.SRID);
			// Returns an empty geometry for every input type.
			return MakeSame(new Geometry());
		}
	    /// <summary>
	    /// A point is grown to become a small polygon.
	    /// </summary>
		public override Geometry Buffer(double d)
		{
			// The points produced by DilatePoint for distance d become a LineString that keeps the
			// SRID and render attributes; converting it gives the multipolygon result.
			LineString l = new LineString(GeometryOps.DilatePoint(_Point , d).ToArray());
            l.SRID = SRID;
            l.RenderAttributesSet = this.RenderAttributesSet;
            return l.ToMultiPolygon();
		}
		public override Geometry ConvexHull()
		{
			return this.Clone();
		}
		/// <summary>
		/// Needs the base check to pass first; the cast to Point assumes that check has already
		/// ruled out other types, and equality then means a distance within TOLERANCE2D.
		/// </summary>
		public override int Equals(Geometry rhs)
		{
			if (base.Equals(rhs) == 0) return 0;
			rhs = rhs.TransformCoordinates(this.SRID);
			if (this._Point.DistanceTo((rhs as Point)._Point) > Parameters.TheParameters.TOLERANCE2D)
				return 0;
			return 1;
		}
		public override int Disjoint(Geometry rhs)
		{
			return base.Disjoint (rhs);
		}
		public override int Touches(Geometry rhs)
		{
			return base.Touches (rhs);
		}
		public override int Within(Geometry rhs)
		{
			return base.Within (rhs);
		}
		public override int Overlaps(Geometry rhs)
		{
			return base.Overlaps (rhs);
		}
		public override int Crosses(Geometry rhs)
		{
			return base.Crosses (rhs);
		}
		/// <summary>
		/// Returns 1 or 0, with the same bounding-box early exit as Intersection.
		/// </summary>
		public override int Intersects(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(this.SRID);
			if (!rhs.Bounds().ContainsPoint(_Point.Project3D()))
				return 0;
			if (rhs.GetType() == typeof(Arc))
				return this.Intersects((rhs as Arc).ToLineString());
			else if (rhs.GetType() == typeof(LineString))
			{
				LineString ls = rhs as LineString;
				EdgeIndexer2D ei = new EdgeIndexer2D(rhs.Bounds().Project(), ls.VertexCount);
				ls.AddEdgesTo(ei, 0);
				if (ei.PointOnLines(_Point, 0))
					return 1;
				else
					return 0;
			}
			else if (rhs.GetType() == typeof(MultiLineString))
			{
				MultiLineString ml = rhs as MultiLineString;
				EdgeIndexer2D ei = new EdgeIndexer2D(rhs.Bounds().Project(), this.VertexCount + rhs.VertexCount);
				ml.IndexEdges(ei, 0);
				if (ei.PointOnLines(_Point, 0))
					return 1;
				else
					return 0;
			}
			else if (rhs.GetType() == typeof(Polygon))
				return (rhs as Polygon).PointInside(_Point) == true ? 1:0;
			else if (rhs.GetType() == typeof(MultiPolygon))
				return (rhs as MultiPolygon).PointInside(_Point) == true ? 1 : 0;
			else if (rhs.GetType() == typeof(Point))
			{
				// Here a strictly smaller distance is required, so points exactly TOLERANCE2D
				// apart do not intersect.
				if ((rhs as Point)._Point.DistanceTo(_Point) < Parameters.TheParameters.TOLERANCE2D)
					return 1;
				else
					return 0;
			}
			else if (rhs.GetType() == typeof(MultiPoint))
			{
				MultiPoint mp = rhs as MultiPoint;
				// A multipoint intersects as soon as any one of its points does; an empty
				// multipoint yields 0.
				foreach (Point p in mp._Objects)
					if (this.Intersects(p) == 1)
						return 1;
				return 0;
			}
			// Types with no branch here are handed to the other geometry, which tests against this
			// point from its side.
			return rhs.Intersects(this);
		}
		/// <summary>
		/// Only another point can lie within a point, so any other type gives 0 and a point is
		/// tested with the tolerance rule of Intersects.
		/// </summary>
		public override int Contains(Geometry rhs)
		{
			if (rhs.GetType() != typeof(Point)) return 0;
			return this.Intersects(rhs as Point);
		}
		public override int Relate(Geometry rhs, string patternMatrix)
		{
			return base.Relate (rhs, patternMatrix);
		}
		/// <summary>
		/// Builds the nine-character DE-9IM matrix string describing how this point relates to the
		/// other geometry.
		/// </summary>
		public override string Relation(Geometry rhs)
		{
			rhs = rhs.TransformCoordinates(this.SRID);
			// Disjoint bounding boxes are handled by HandleDisjointRelation without building a
			// matrix here.
			if (!this.Bounds().Intersects(rhs.Bounds()))
				return HandleDisjointRelation(rhs);
			if (rhs.GetType() == typeof(Arc))
				return this.Relation((rhs as Arc).ToLineString());
			else if (rhs.GetType() == typeof(LineString))
			{
				// Takes the relation computed from the line's side and transposes it so rows
				// describe this point and columns describe the line.
				GeometryRelation gr = new GeometryRelation((rhs as LineString).Relation(this));
				return gr.Transpose().ToString();
			}
			else if (rhs.GetType() == typeof(MultiLineString))
			{
				// Starts from an all-F matrix and merges the relation to each component line, so a
				// cell is set if any component sets it.
				GeometryRelation r = new GeometryRelation("FFFFFFFFF");
				foreach (LineString ls in (rhs as MultiLineString)._Objects)
					r.UnionWith(new GeometryRelation(this.Relation(ls)));
				return r.ToString();
			} 
			else if (rhs.GetType() == typeof(Polygon))
			{
				GeometryRelation gr = new GeometryRelation((rhs as Polygon).Relation(this));
				return gr.Transpose().ToString();
			}
			else if (rhs.GetType() == typeof(MultiPolygon))
			{
				GeometryRelation r = new GeometryRelation("FFFFFFFFF");
				foreach (Polygon p in (rhs as MultiPolygon)._Objects)
					r.UnionWith(new GeometryRelation(this.Relation(p)));
				return r.ToString();
			}
			else if (rhs.GetType() == typeof(Point))
			{
				// Uses exact equality rather than the tolerance applied in Intersects and Equals.
				bool b = (rhs as Point)._Point == this._Point;
				GeometryRelation gr = new GeometryRelation("");
				// Equal points share their interiors (dimension 0); different points instead have
				// each interior in the other's exterior, and the two exteriors always meet in
				// dimension 2.
				gr[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Interior] = b?'0':'F';
				gr[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Boundary] = 'F';
				gr[GeometryRelation.Situation.Interior, GeometryRelation.Situation.Exterior] = b?'F':'0';
				gr[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Interior] = 'F';
				gr[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Boundary] = 'F';
				gr[GeometryRelation.Situation.Boundary, GeometryRelation.Situation.Exterior] = 'F';
				gr[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Interior] = b?'F':'0';
				gr[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Boundary] = 'F';
				gr[GeometryRelation.Situation.Exterior, GeometryRelation.Situation.Exterior] = GeometryRelation.DimensionToChar(2);
				return gr.ToString();
			}
			else if (rhs.GetType() == typeof(MultiPoint))
			{
				GeometryRelation r = new GeometryRelation("FFFFFFFFF");
				foreach (Point p in (rhs as MultiPoint)._Objects)
					r.UnionWith(new GeometryRelation(this.Relation(p)));
				return r.ToString();
			}
			// Types without a branch give an empty string rather than a matrix.
			return "";
		}
		public override double Distance(Geometry rhs)
		{
			// Reduces the other geometry to its base object before converting the SRID, so the
			// type tests below see the base type.
			rhs = rhs.BaseObject().TransformCoordinates(this.SRID);
			if (rhs.GetType() == typeof(LineString))
				return rhs.Distance(this);
			else if (rhs.GetType() == typeof(Polygon))
				return rhs.Distance(this);
			else if (rhs.GetType() == typeof(Point))
				return _Point.DistanceTo((rhs as Point)._Point);
			else if(typeof(GeometryCollection).IsInstanceOfType(rhs))
				return rhs.Distance(this);
			// Other types, including MultiPoint and MultiLineString, are rejected with
			// NotSupportedException.
			throw new NotSupportedException("Distance between " + GetType().ToString() + " and " + rhs.GetType().ToString() + " not supported");
		}
        /// <summary>
        /// Provides a hit test for geometry.
        /// </summary>
        public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
        {
            // Hidden or unselectable points are never hit.
            if (!Visible || !Selectable) return false;

            SPoint3D pp = _Point.Project3D();
            tx.ApplyRef(ref pp);
            double dummy = 0.0;
            // Tests the screen-space point as a zero-length segment, so a hit means the cursor is
            // within tolerance of the point; the value written to dummy is stored as the hit's
            // Lambda.
            if (GeometryOps.HookLine(pp, pp, px, py, tolerance, ref dummy))
            {
                // The hit records the transformed depth for ordering, together with the point's
                // untransformed location.
                HookDescriptor hd = new HookDescriptor(this, pp.Z, _Point.Project3D());
                hd.Lambda = dummy;
                list.Add(hd);
                return true;
            }
            return false;
        }
        /// <summary>
        /// Vertex enumerator for 2D geometry.  Used for comparative calculations.
        /// </summary>
        public IEnumerable<SPoint2D> Vertices2D
        {
            get
            {
                yield return this._Point;
            }
        }
        /// <summary>
        /// Vertex enumerator for 3D geometry. Used for comparative calculations.
        /// </summary>
        public IEnumerable<SPoint3D> Vertices
        {
            get 
			{
				yield return this._Point.Project3D();
			}
        }
		/// <summary>
		/// Returns this instance when the SRID already matches; otherwise it returns a new point
		/// with the converted coordinates and the new SRID.
		/// </summary>
		public override Geometry TransformCoordinates(int newSrid)
		{
			if (_SRID == newSrid) return this;

			CoordinateTransformation cx = new CoordinateTransformation(_SRID, newSrid);
			Point npt = new Point(cx.Transform2D(_Point));
			npt._SRID = newSrid;
			return npt;
		}
		public override void TransformCoordinatesInPlace(int newSrid)
		{
			if (_SRID == newSrid) return;

			CoordinateTransformation cx = new CoordinateTransformation(_SRID, newSrid);
			_Point = cx.Transform2D(_Point);
			_SRID = newSrid; 
			// Marks the cached centroid dirty because the coordinates changed in place.
			_CentroidDirty = true;
		}
        public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
		{
			Point p = new Point(tx.Transform2D(_Point));
			// Keeps the current SRID, since the caller supplies the transformation directly
			// instead of a target SRID.
			p._SRID = this.SRID;
			return MakeSame(p);
		}
		public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
		{
			_Point = tx.Transform2D(_Point);
			_CentroidDirty = true;
		}
		public override int VertexCount { get { return 1; } }
	    /// <summary>
	    /// Yields exactly one sequence, which contains this point's single vertex.
	    /// </summary>
	    public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
	    {
	        get
	        {
	            yield return CreateVertexEnumerator();
	        }
	    }

		#region IVertexEditable Members
		public int EditableVertexCount {get {return 1;}}
	    /// <summary>
	    /// A point has one editable vertex, so the index is ignored.
	    /// </summary>
	    public SPoint3D GetEditableVertex(int index) { return _Point.Project3D(); }
	    /// <summary>
	    /// Replaces the point with the 2D projection of the value; the index is ignored and the
	    /// call always succeeds.
	    /// </summary>
	    public bool SetEditableVertex(SPoint3D val, int index) { _Point = val.Project(); return true; }
	    /// <summary>
	    /// Removing or adding vertices is never allowed, because a point must keep exactly one
	    /// vertex.
	    /// </summary>
	    public bool DeleteEditableVertex(int index) { return false; }
	    public bool InsertEditableVertexBefore(SPoint3D val, int index) { return false; }
	    public bool InsertEditableVertexAfter(SPoint3D val, int index) { return false; }
	    #endregion
		public override Geometry Project3D()
		{
			return MakeSame(new PointZ(_Point.Project3D()));
		}
        /// <summary>
        /// Produces a vertical-style segment from the point offset by dir times downWards to the
        /// point offset by dir times upWards; both amounts are added as given, so with dir (0,0,1),
        /// downWards 2 and upWards 5 the ends are the point shifted by (0,0,2) and by (0,0,5).
        /// </summary>
        public override Geometry Extrude(SPoint3D dir, double downWards, double upWards, bool closeTop, bool closeBottom)
    {
      SPoint3D d1 = dir * upWards, d2 = dir*downWards;
      return MakeSame(new LineStringZ(new SPoint3D[] {_Point.Project3D()+d2,_Point.Project3D()+d1}));
    }
        /// <summary>
        /// Builds a GeoJSON Point object with the type and coordinates members, with line breaks
        /// between the parts.
        /// </summary>
        public override string ToGeoJSON()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('{');
            sb.Append(Environment.NewLine);
            sb.Append("\"type\": \"Point\",");
            sb.Append(Environment.NewLine);
            sb.Append("\"coordinates\": ");
            sb.Append(Environment.NewLine);
            sb.Append(_Point.ToGeoJSONCoordinates());
            sb.Append(Environment.NewLine);
            sb.Append('}');
            return sb.ToString();
        }
        /// <summary>
        /// Writes the form [0,[coordinates, 0]], with the coordinates separated by commas.
        /// </summary>
        public override string ToWebGLList()
        {
            StringBuilder sb = new StringBuilder();
            sb.Append('[');
            sb.Append(0);
            sb.Append(",[");
            _Point.ToStringBuilder(sb, ",");
            sb.Append(", 0]]");
            return sb.ToString();
        }
        /// <summary>
        /// Uses BasePoint, which reads the same field as _Point, and yields a single projected
        /// vertex.
        /// </summary>
        private IEnumerable<SPoint3D> CreateVertexEnumerator()
        {
            yield return BasePoint.Project3D();
        }

	}
	/// <summary>
	/// The ExpandableObjectConverter lets property editors expand the list to show its items.
	/// </summary>
	[Serializable, System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Point2DList : List<SPoint2D>
	{
	    public Point2DList() { }
	    public Point2DList(IEnumerable<SPoint2D> pts)
	    {
	        AddRange(pts);
	    }
	    public override string ToString()
		{
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb,",");
		    return sb.ToString();
		}
		/// <summary>
		/// With no points nothing is appended; the separator goes between points and is also handed
		/// to each point's own ToStringBuilder.
		/// </summary>
		public void ToStringBuilder(StringBuilder sb, string sep=", ")
	    {
	        int m = Count;
	        for (int i = 0; i < m; i++)
	        {
                if (i > 0)
                    sb.Append(sep);
	            this[i].ToStringBuilder(sb, sep);
	        }
	    }
	}
	[Serializable, System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class Point3DList : List<SPoint3D>
	{
	    public Point3DList() 
	    { }
	    /// <summary>
	    /// Formats with "," rather than the default ", " separator, as the 2D list does.
	    /// </summary>
	    public override string ToString()
	    {
            StringBuilder sb = new StringBuilder();
            ToStringBuilder(sb,",");
	        return sb.ToString ();
	    }
        public void ToStringBuilder(StringBuilder sb, string sep=", ")
	    {
	        int m = Count;
	        for (int i = 0; i < m; i++)
	        {
	            if (i > 0)
	                sb.Append(sep);
	            this[i].ToStringBuilder(sb, sep);
	        }
	    }
	}

}
