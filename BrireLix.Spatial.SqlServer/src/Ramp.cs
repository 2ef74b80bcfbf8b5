/*
 * Represents a ramp by six values: gradient, turning radius, start and end azimuths in degrees,
 * and start and end 3D points. From these it derives three child geometries: an arc at the start,
 * a straight line, and an arc at the end. RebuildArcs replaces the children from those values;
 * parsing, reading, cloning, transforms, reversing and vertex edits call it, but the property
 * setters do not. Binary and text forms store only the six values, and queries either walk the
 * children, delegate to ToLineString or go to the base class.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Diagnostics.CodeAnalysis;
#pragma warning disable CS1591
namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// A ramp composed of a turning arc, a straight segment and a second turning arc.
	/// </summary>
    [Serializable]
    [SpatialType(IsMining = true)]
    public class Ramp : GeometryCollection, IVertexEnumerable, IVertexEditable, IVertexSnapable
    {
		/// <summary>
		/// Azimuths in degrees that orient the arc at each end.
		/// </summary>
		double _StartAngle;
		double _EndAngle;
		SPoint3D rampStart;
		SPoint3D rampEnd;
		double _TurningRadius;
		/// <summary>
		/// Carried through binary and text forms, cloning and equality.
		/// </summary>
		double _Gradient;

		public Ramp()
        {
        }

        public override int Dimension
        {
            get
            {
                return base.Dimension;
            }
        }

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
		/// The setter wraps the value into 0..360 by whole turns, so -90 becomes 270 and 725
		/// becomes 5, while exactly 360 is kept. It does not rebuild the children.
		/// </summary>
		public override double StartAngle
		{
			get { return _StartAngle; }
			set
			{
				_StartAngle = value;
				while (_StartAngle < 0)
					_StartAngle += 360;
				while (_StartAngle > 360)
					_StartAngle -= 360;
			}
		}

		/// <summary>
		/// Wraps the value the same way as StartAngle and likewise leaves the children unchanged.
		/// </summary>
		public override double EndAngle
		{
			get { return _EndAngle; }
			set
			{
				_EndAngle = value;
				while (_EndAngle < 0)
					_EndAngle += 360;
				while (_EndAngle > 360)
					_EndAngle -= 360;
			}
		}

		/// <summary>
		/// The getter returns a new point each time; the setter stores the given geometry's
		/// underlying point without rebuilding the children.
		/// </summary>
		public override Geometry StartsAt
		{
			get { return new PointZ(rampStart); }
			set { rampStart = value.UnderlyingPoint; }
		}

		public override Geometry EndsAt
		{
			get { return new PointZ(rampEnd); }
			set { rampEnd = value.UnderlyingPoint; }
		}

		/// <summary>
		/// Like the other property setters, these leave the existing children unchanged until
		/// something calls RebuildArcs.
		/// </summary>
		public override double TurningRadius
		{
			get { return _TurningRadius; }
			set { _TurningRadius = value; }
		}

		public override double Gradient
		{
			get { return _Gradient; }
			set { _Gradient = value; }
		}

		public int Count
		{ 
			get 
			{ 
				return base.Count;
			}
		}

        public override Geometry StartPoint3D()
        {
            return MakeSame(StartsAt);
        }

        public override Geometry EndPoint3D()
        {
            return MakeSame(EndsAt);
        }
        /// <summary>
        /// Each arc's center lies one turning radius from its end point, along the clockwise
        /// perpendicular of that end's azimuth. The start arc sweeps from its azimuth + 90 to the
        /// travel azimuth + 90, and the end arc sweeps from its azimuth + 90 to the same travel
        /// angle. A straight line joins the start arc's end to the end arc's start, and the
        /// children are added in that travel order, which the distance-walking methods rely on.
        /// </summary>
        void RebuildArcs()
		{
			_Objects.Clear();
			MakeDirty();
			ArcZ start, end;
			double startStartAngle, startEndAngle, endStartAngle, endEndAngle;
			SPoint3D tight;
			SPoint2D startStrike2D = SPoint2D.FromAzimuthDegrees(_StartAngle, 1.0);
			SPoint2D endStrike2D = SPoint2D.FromAzimuthDegrees(_EndAngle, 1.0);
			SPoint2D startStrike2DCW = startStrike2D.Rotate90CW();
			SPoint2D endStrike2DCW = endStrike2D.Rotate90CW();
			double azTravel = (rampEnd - rampStart).Project().AzimuthDegrees();
			startStartAngle = _StartAngle + 90;
			startEndAngle = azTravel + 90;
			endStartAngle = _EndAngle + 90;
			endEndAngle = azTravel + 90;
			SPoint3D rampMidStart = rampStart + startStrike2DCW.Project3D() *_TurningRadius;
			tight = rampEnd + endStrike2DCW.Project3D() * _TurningRadius;
			start = new ArcZ(rampMidStart, SPoint3D.XAxis * _TurningRadius, SPoint3D.YAxis * _TurningRadius, startStartAngle, startEndAngle, true);
			end = new ArcZ(tight, SPoint3D.XAxis * _TurningRadius, SPoint3D.YAxis * _TurningRadius, endStartAngle, endEndAngle, true);
			_Objects.Add(start);
			_Objects.Add(new LineStringZ( new SPoint3D[] { start.EndPoint3D().UnderlyingPoint, end.StartPoint3D().UnderlyingPoint }));
			_Objects.Add(end);
		}

		public override GeometryTypeCode GeometryCode
		{
            get { return GeometryTypeCode.RAMP; }
		}

		/// <summary>
		/// Return the number of geometries that make up the ramp
		/// </summary>
		public override int NumGeometries()
		{
			return _Objects.Count;
		}

		/// <summary>
		/// The index is 1-based: GeometryN(1) returns the first child.
		/// </summary>
		public LineStringZ GeometryN(int index)
		{
			return _Objects[index - 1] as LineStringZ;
		}

		#region IBinarySerializable Members

		public override void Read(BinaryReader rr)
		{
			OGCBinaryReader r = new OGCBinaryReader(rr, false);
			ReadOGC(r);
			r.ReadAttributes(this);
		}

		/// <summary>
		/// Reads the six values in the same order WriteOGC writes them, assigning the fields
		/// directly so the angle wrapping is bypassed, and then rebuilds the children.
		/// </summary>
		public override void ReadOGC(OGCBinaryReader r)
		{
			r.ExpectGeometryTypeCode(GeometryCode);
			_Gradient = r.ReadDouble();
			_TurningRadius = r.ReadDouble();
			_StartAngle = r.ReadDouble();
			rampStart.Read(r);
			_EndAngle = r.ReadDouble();
			rampEnd.Read(r);
			RebuildArcs();
		}

		public override void Write(BinaryWriter ww)
		{
			OGCBinaryWriter w = new OGCBinaryWriter(ww);
			WriteOGC(w);
			w.WriteAttributes(this);
		}

		/// <summary>
		/// Only the defining values are written, because the children are rebuilt on read.
		/// </summary>
		public override void WriteOGC(OGCBinaryWriter w)
		{
			w.WriteGeometryTypeCode(GeometryCode);
			w.Write(_Gradient);
			w.Write(_TurningRadius);
			w.Write(_StartAngle);
			rampStart.Write(w);
			w.Write(_EndAngle);
			rampEnd.Write(w);
		}

		#endregion

		/// <summary>
		/// A ramp counts as null until RebuildArcs has run, as with a freshly constructed Ramp.
		/// </summary>
		public override bool IsNull
		{
			get { return _Objects.Count == 0; }
		}

		/// <summary>
		/// Only the type name and the opening and closing parentheses are checked; the values
		/// between them must follow the order ToStringBuilder writes: gradient, radius, start
		/// angle, start point, end angle, end point.
		/// </summary>
		public override void FromString(StringParser sp)
			{
			if (!sp.PassGeoCode(GeometryType))
			{
				throw new SpatialVUException("Expected '" + GeometryType + "' in " + GeometryType + " representation");
			}
			if (!sp.Pass("("))
			{
				throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in " + GeometryType + " representation");
			}
			sp.PassDouble(ref _Gradient);
			sp.Pass(",");
			sp.PassDouble(ref _TurningRadius);
			sp.Pass(",");
			sp.PassDouble(ref _StartAngle);
			sp.Pass(",");
			rampStart.FromString(sp);
			sp.Pass(",");
			sp.PassDouble(ref _EndAngle);
			sp.Pass(",");
			rampEnd.FromString(sp);
			if (!sp.Pass(")"))
			{
				throw new SpatialVUException("Expected ')' ending Ramp specification");
			}
			RebuildArcs();
		}

		public static MultiLineStringZ Parse(string s)
		{
			StringParser sp = new StringParser(s);
			MultiLineStringZ rc = new MultiLineStringZ();
			rc.FromString(sp);
			return rc;
		}

		public static MultiLineStringZ Null
		{
			get { return new MultiLineStringZ(); }
		}

		/// <summary>
		/// Copies the defining values and builds fresh children rather than sharing this ramp's
		/// children.
		/// </summary>
		public override Geometry Clone()
		{
			Ramp rc = new Ramp();
			rc._Gradient = this._Gradient;
			rc._TurningRadius = this._TurningRadius;
			rc._StartAngle = this._StartAngle;
			rc._EndAngle = this._EndAngle;
			rc.rampStart = this.rampStart;
			rc.rampEnd = this.rampEnd;
			rc.RebuildArcs();
			return MakeSame(rc);
		}

		/// <summary>
		/// Writes the same comma-separated order that FromString reads, with each point's
		/// coordinates separated by spaces.
		/// </summary>
		public override void ToStringBuilder(System.Text.StringBuilder sb)
		{
			sb.Append(GeometryType + "(");
			sb.Append(_Gradient);
			sb.Append(',');
			sb.Append(_TurningRadius);
			sb.Append(',');
			sb.Append(_StartAngle);
			sb.Append(',');
			rampStart.ToStringBuilder(sb, " ");
			sb.Append(',');
			sb.Append(_EndAngle);
			sb.Append(',');
			rampEnd	.ToStringBuilder(sb, " ");
			sb.Append(')');
		}

		#region Transform
		/// <summary>
		/// Transform the ramp end points in place
		/// </summary>
		public override void TransformInPlace(AffineTransform tx)
		{
			// Only the end points are transformed; angles and radius stay as they are, and the
			// arcs are rebuilt around the moved points.
			rampStart = tx.Apply(rampStart);
			rampEnd = tx.Apply(rampEnd);
			RebuildArcs();
		}

		/// <summary>
		/// Works on a clone, so this ramp is unchanged.
		/// </summary>
		public override Geometry Transform(AffineTransform tx)
		{
			Geometry rc = Clone();
			rc.TransformInPlace(tx);
			return rc.BaseObject();
		}

		#endregion
		#region IVertexEnumerable Members

		/// <summary>
		/// Yields the vertices of each child in order: start arc, line, end arc.
		/// </summary>
		public IEnumerable<SPoint3D> Vertices
		{
			get
			{
				for (int i1 = 0; i1 < _Objects.Count; i1++)
				{
					Geometry g1 = _Objects[i1];
					LineStringZ ls = g1.BaseObject() as LineStringZ;
					foreach (SPoint3D v in ls.LineVertices)
					{
						yield return v;
					}
				}
			}
		}

		#endregion
		#region Topological Methods

		/// <summary>
		/// Set operations, buffering, Intersects, Relation, Distance and Project2D use the
		/// ToLineString form.
		/// </summary>
		public override Geometry Intersection(Geometry rhs)
		{
			return ToLineString().Intersection(rhs);
		}

		public override Geometry Difference(Geometry rhs)
		{
			return ToLineString().Difference(rhs);
		}

		public override Geometry Union(Geometry rhs)
		{
			return ToLineString().Union(rhs);
		}

		public override Geometry SymmetricDifference(Geometry rhs)
		{
			return ToLineString().SymmetricDifference(rhs);
		}

		public override Geometry Buffer(double d)
		{
			return ToLineString().Buffer(d);
		}

		/// <summary>
		/// The boundary is the two ramp end points only.
		/// </summary>
		public override Geometry Boundary()
		{
			MultiPointZ rc = new MultiPointZ( new SPoint3D[] { this.rampStart, this.rampEnd });
			return MakeSame(rc);
		}

		/// <summary>
		/// Returns 1 only when the base test passes and rhs, converted to this SRID, is a Ramp
		/// whose angles, gradient and radius are exactly equal and whose end points are equal;
		/// every other case gives 0.
		/// </summary>
		public override int Equals(Geometry rhs)
		{
			if (base.Equals(rhs) == 0)
				return 0;
			rhs = rhs.TransformCoordinates(this.SRID);
			Ramp that = rhs as Ramp;
			if (that == null)
				return 0;
			if (this._StartAngle != that._StartAngle || this._EndAngle != that._EndAngle || this._Gradient != that._Gradient || 
				this._TurningRadius != that._TurningRadius || !this.rampStart.Equals(that.rampStart) || !this.rampEnd.Equals(that.rampEnd))
				return 0;
			return 1;
		}

		/// <summary>
		/// These predicates go straight to the base class rather than to ToLineString.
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

		public override int Intersects(Geometry rhs)
		{
			return ToLineString().Intersects(rhs);
		}

		public override int Contains(Geometry rhs)
		{
			return base.Contains(rhs);
		}

		public override int Relate(Geometry rhs, string patternMatrix)
		{
			return base.Relate(rhs, patternMatrix);
		}

		public override string Relation(Geometry rhs)
		{
			return ToLineString().Relation(rhs);
		}
		#endregion Topological Methods
		#region Other inherited methods

		public override double Distance(Geometry rhs)
		{
			return ToLineString().Distance(rhs);
		}

		#endregion // Other Inherited methods
		#region ICoordinateTransformable Members

		public override Geometry TransformCoordinates(int newSrid)
		{
			// When the SRID already matches, this same instance is returned rather than a copy.
			if (this._SRID == newSrid)
			{
				return this;
			}
			CoordinateTransformation tx = new CoordinateTransformation(this._SRID, newSrid);
			Ramp rc;
			rc = this.Clone() as Ramp;
			rc._SRID = newSrid;
			// End points are moved and the arcs of the clone are rebuilt around them.
			rc.rampStart = tx.Transform3D(this.rampStart);
			rc.rampEnd = tx.Transform3D(this.rampEnd);
			rc.RebuildArcs();
			return rc;
		}

		/// <summary>
		/// Builds the transformation from the current SRID and applies it to the end points in
		/// place through the CoordinateTransformation overload.
		/// </summary>
		public override void TransformCoordinatesInPlace(int newSrid)
		{
			if (this._SRID == newSrid)
			{
				return;
			}
			CoordinateTransformation tx = new CoordinateTransformation(this._SRID, newSrid);
			this.TransformCoordinateSystemInPlace(tx);
		}

		/// <summary>
		/// Returns a transformed clone; this ramp is unchanged.
		/// </summary>
		public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
		{
			Ramp rc = this.Clone() as Ramp;
			rc.rampStart = tx.Transform3D(this.rampStart);
			rc.rampEnd = tx.Transform3D(this.rampEnd);
			rc.RebuildArcs();
			return MakeSame(rc);
		}

		public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
		{
			this.rampStart = tx.Transform3D(rampStart);
			this.rampEnd = tx.Transform3D(rampEnd);
			RebuildArcs();
		}
		#endregion
		#region Editor Methods

		/// <summary>
		/// Sums the children's counts, so it includes the generated arc vertices, unlike
		/// EditableVertexCount.
		/// </summary>
		public override int VertexCount
		{
			get
			{
				int rc = 0;
                foreach (Geometry geo in _Objects)
				{
					rc += geo.VertexCount;
				}
				return rc;
			}
		}

		/// <summary>
		/// Only the two ramp end points are editable.
		/// </summary>
		public int EditableVertexCount
		{
			get
			{
				return 2;
			}
		}

		/// <summary>
		/// Index 0 is the start point and 1 the end point; any other index throws.
		/// </summary>
		public SPoint3D GetEditableVertex(int index)
		{
			if (index == 0)
				return rampStart;
			if (index == 1)
				return rampEnd;
			throw new SpatialVUException("Index out of range");
		}

		/// <summary>
		/// Setting either end point rebuilds the children; any other index changes nothing and
		/// returns false.
		/// </summary>
		public bool SetEditableVertex(SPoint3D val, int index)
		{
			if (index == 0)
			{
				rampStart = val; 
				RebuildArcs(); 
			}
			else if (index == 1)
			{
				rampEnd = val; 
				RebuildArcs(); 
			}
			else
				return false;
			return true;
		}

		/// <summary>
		/// Vertices cannot be deleted or inserted; these methods always return false.
		/// </summary>
		public bool DeleteEditableVertex(int index)
		{
			return false;
		}

		public bool InsertEditableVertexBefore(SPoint3D val, int index)
		{
			return false;
		}

		public bool InsertEditableVertexAfter(SPoint3D val, int index)
		{
			return false;
		}

		#endregion

		#region IVertexSnapable Members

		/// <summary>
		/// Yields one vertex sequence per child, in travel order.
		/// </summary>
		public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices
		{
			get
			{
				for (int i1 = 0; i1 < _Objects.Count; i1++)
				{
					Geometry g1 = _Objects[i1];
					LineStringZ ls = g1.BaseObject() as LineStringZ;
					yield return ls.LineVertices;
				}
			}
		}

		#endregion
		#region ILinear Members

        /// <summary>
        /// Walks the children, subtracting each length until the remaining distance fits. With
        /// lengths 5, 10 and 5 and a distance of 12, the first arc leaves 7, and the line answers
        /// at 7. A distance equal to a child's length stays in that child, and any excess past the
        /// end goes to the last child.
        /// </summary>
        public override Geometry PointAtDistanceAlong(double distance)
        {
            if (_Objects.Count == 0)
            {
                return MakeSame(new Point());
            }
            double accum = distance;
            for (int i = 0; i < _Objects.Count; i++)
            {
                Geometry geo = this[i];
                if (i == _Objects.Count-1)
                {
                    return geo.PointAtDistanceAlong(accum);
                }
                double curLength = geo.Length();
                if (curLength < accum)
                {
                    accum -= curLength;
                }
                else
                {
                    return geo.PointAtDistanceAlong(accum);
                }
            }
            return MakeSame(new Point());
        }

        /// <summary>
        /// Walks the children the same way as PointAtDistanceAlong.
        /// </summary>
        public override Geometry PointAtDistanceAlongside(double distance, SPoint3D crossDirection)
        {
            if (_Objects.Count == 0)
            {
                return MakeSame(new Point());
            }
            double accum = distance;
            for (int i = 0; i < _Objects.Count; i++)
            {
                Geometry geo = this[i];
                if (i == _Objects.Count - 1)
                {
                    return geo.PointAtDistanceAlongside(accum, crossDirection);
                }
                double curLength = geo.Length();
                if (curLength < accum)
                {
                    accum -= curLength;
                }
                else
                {
                    return geo.PointAtDistanceAlongside(accum, crossDirection);
                }
            }
            return MakeSame(new Point());
}

		/// <summary>
		/// Swaps the end points and their angles as they are, then rebuilds the children in the new
		/// order.
		/// </summary>
		public void Reverse()
		{
			SPoint3D tmp1 = rampStart;
			rampStart = rampEnd;
			rampEnd = tmp1;
			double tmp2 = _StartAngle;
			_StartAngle = _EndAngle;
			_EndAngle = tmp2;
			RebuildArcs();
		}

		#endregion ILinear Members
		#region IProject Members

		public override Geometry Project2D()
		{
			return MakeSame(ToLineString().Project2D());
		}

		#endregion
	}
}
