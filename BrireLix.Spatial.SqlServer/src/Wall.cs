using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Globalization;
using System.Data.SqlTypes;


namespace BrireLix.Spatial.SqlServer
{
	/// <summary>
	/// Wall
	/// </summary>
	[Serializable()] public sealed class Wall : TinZ
	{
		public Wall() : base()
		{
		}

		public override int Dimension {
			get { return 3; }
		}

		public override int IsEmpty()
		{
			return IsNull ? 1 : 0;
		}

		public override int IsSimple()
		{
			return 1;
		}


		/// <summary>
		/// The base line string of a wall.
		/// </summary>
		private LineStringZ _BaseCentreLine = new LineStringZ();
		public LineStringZ BaseCentreLine {
			get { return _BaseCentreLine; }
			// Setting the base line filters it with a tolerance of 0.001 before rebuilding.
			// Changing the returned line in place does not rebuild the surface.
			set { _BaseCentreLine = value;
				_BaseCentreLine.FilterDistanceInPlace(0.001);
				CreateTinZ();
			}
		}


		/// <summary>
		/// The crest elevation
		/// </summary>
		private double _CrestElevation = 1000;
		public double CrestElevation {
			get { return _CrestElevation; }
			set { _CrestElevation = value;
				CreateTinZ();
			}
		}

		/// <summary>
		/// The minimum height above (beneath, in case of trenches) the base line.
		/// </summary>
		private double _MinimumHeight = 100;
		public double MinimumHeight {
			get { return _MinimumHeight; }
			set { _MinimumHeight = value;
				CreateTinZ();
			}
		}


		/// <summary>
		/// The elevation of the centre line at every point of the base line
		/// </summary>
		private double _CentreLineHeight;
		public double CentreLineHeight {
			get { return _CentreLineHeight; }
			set { _CentreLineHeight = value;
				CreateTinZ();
			}
		}


		/// <summary>
		/// List of slopes for the left side
		/// </summary>
		private List<double> _LeftSlopes = new List<double>();
		/// <summary>
		/// Only assigning a new list rebuilds the surface. Adding to the returned list leaves the
		/// facets as they were.
		/// </summary>
		public List<double> LeftSlopes {
			get { return _LeftSlopes; }
			set { _LeftSlopes = value;
				CreateTinZ();
			}
		}


		/// <summary>
		/// List of slopes for the right side
		/// </summary>
		private List<double> _RightSlopes = new List<double>();
		public List<double> RightSlopes {
			get { return _RightSlopes; }
			set { _RightSlopes = value;
				CreateTinZ();
			}
		}

		/// <summary>
		/// List of widths at the crest
		/// </summary>
		private List<double> _CrestWidths = new List<double>();
		public List<double> CrestWidths {
			get { return _CrestWidths; }
			set { _CrestWidths = value;
				CreateTinZ();
			}
		}

		/// <summary>
		/// The product with the vertical unit vector, normalised, gives a horizontal direction
		/// across the segment. This is the direction in which the crest and toes are offset.
		/// </summary>
		private SPoint3D Normal(SPoint3D v)
		{
			return (new SPoint3D(0, 0, 1) * v).Normalize();
		}

		/// <summary>
		/// Returns false and leaves the ref points unchanged when the incoming segment has no
		/// length.
		/// </summary>
		private bool Compute(SPoint3D tangentPrev, SPoint3D basePoint, SPoint3D tangentNext, double crestWidth, double leftSlope, double rightSlope,
		                       ref SPoint3D basePrev, ref SPoint3D baseNext, ref SPoint3D centrePrev, ref SPoint3D centreNext)
		{

			// The bisector of the sideways directions of the incoming and outgoing segments. On a
			// straight run both are equal, so this is simply the sideways direction.
			SPoint3D tangent = (Normal(tangentNext) + Normal(tangentPrev)).Normalize();
			double nprev = tangentPrev.Length();
			// Sine of the angle between the bisector and the incoming segment. Dividing the
			// offsets by it keeps the perpendicular width the same through a bend. On a straight
			// line it is 1. At a 90 degree corner the bisector is at 45 degrees, so it is about
			// 0.707 and offsets grow by about 1.414.
			double lenFactor;
			// A zero-length incoming segment gives no direction, so the vertex is rejected and the
			// caller adds no vertices for it.
			if (nprev > 0.0000001)
				lenFactor = (tangent * tangentPrev).Length() / nprev;
			else
				return false;
			// Clamped so a very sharp bend stretches the offsets at most tenfold instead of
			// shooting them towards infinity.
			lenFactor = Math.Max(lenFactor, 0.1);
			// Height of the crest above this base point, never less than the minimum height. Crest
			// 1000, base Z 950 and minimum 100 give 100. Base Z 850 gives 150.
			double baseElevation = Math.Max(_CrestElevation - basePoint.Z, _MinimumHeight);
			// Half width at the toe is half the crest width plus the slope run over the full
			// height. Width 4, slope 2, height 100 and centre height 0 give 2 + 200 = 202.
			double leftHalf = crestWidth / 2 + leftSlope * (baseElevation + _CentreLineHeight);
			double rightHalf = crestWidth / 2 + rightSlope * (baseElevation + _CentreLineHeight);

			// The two crest points are raised to crest level and placed half a crest width either
			// side of the base point.
			basePrev = basePoint + new SPoint3D(0, 0, baseElevation) + (tangent * crestWidth / lenFactor / 2);
			baseNext = basePoint + new SPoint3D(0, 0, baseElevation) - (tangent * crestWidth / lenFactor / 2);
			// The two toe points are lowered by the centre line height and pushed out by the slope
			// half widths.
			centrePrev = basePoint - new SPoint3D(0, 0, _CentreLineHeight) + (tangent * leftHalf / lenFactor);
			centreNext = basePoint - new SPoint3D(0, 0, _CentreLineHeight) - (tangent * rightHalf / lenFactor);
			return true;
		}

		/// <summary>
		/// Rebuilds the whole surface from scratch, so every property setter pays for a full
		/// rebuild. With fewer than two base points the surface is left with no vertices or facets.
		/// </summary>
		private void CreateTinZ() {
			Facets.Clear();
			Vertices.Clear();
			int nb = _BaseCentreLine.VertexCount;
			if (nb < 2)
				return;
			// A closed base line repeats its first point as its last, so the corner at the start
			// is built from the segment ending at the second-to-last point.
			if (_BaseCentreLine.IsClosed() == 1) {
				if (nb < 3)
					//. Can't process closed walls with less than 3 points (because of strange geometry issue that can occur otherwise)
					return;
				// Incoming segment for the first vertex: from the point before the closing
				// duplicate to the start.
				SPoint3D toLast = _BaseCentreLine[0] - _BaseCentreLine[nb-2];
				SPoint3D basePrev = default(SPoint3D);
				SPoint3D centrePrev = default(SPoint3D);
				SPoint3D baseNext = default(SPoint3D);
				SPoint3D centreNext = default(SPoint3D);
				List<TinZ.Vertex> indices = new List<TinZ.Vertex>();
				for (int i = 0; i < nb; i++)
				{
					SPoint3D nextVec = toLast;
					if (i < nb - 1)
						toLast = _BaseCentreLine[i + 1] - _BaseCentreLine[i];
					else
						toLast = _BaseCentreLine[1] - _BaseCentreLine[0];
					if (Compute(nextVec, _BaseCentreLine[i], toLast, _CrestWidths.NearItem(i), _LeftSlopes.NearItem(i), _RightSlopes.NearItem(i),
					            ref basePrev, ref centrePrev, ref baseNext, ref centreNext))
					{
						// Every accepted vertex contributes exactly four surface vertices in a
						// fixed order. The facet loops rely on that stride of four.
						indices.Add(Vertices.Add(basePrev));
						indices.Add(Vertices.Add(centrePrev));
						indices.Add(Vertices.Add(baseNext));
						indices.Add(Vertices.Add(centreNext));
					}
				}

				// Each pass joins one group of four with the next group (offset 4), so the last
				// group is only used as the far end. Vertices skipped by Compute simply close the
				// gap between their neighbours.
				for (int i = 0; i < indices.Count - 4; i+= 4) {
					//. Face left
					AddFacet(indices[i+7], indices[i+1], indices[i+3]);
					AddFacet(indices[i+5], indices[i+1], indices[i+7]);

					//. Face crest
					AddFacet(indices[i+1], indices[i+5], indices[i+4]);
					AddFacet(indices[i+4], indices[i  ], indices[i+1]);

					//. Faces right
					AddFacet(indices[i+2], indices[i+4], indices[i+6]);
					AddFacet(indices[i+2], indices[i  ], indices[i+4]);

					//. Base
					AddFacet(indices[i+3], indices[i+2], indices[i+6]);
					AddFacet(indices[i+3], indices[i+6], indices[i+7]);
				}

				return;
			}


			// The first point has no incoming segment, so the first segment is used on both sides
			// and the end is cut square.
			SPoint3D nextVec1 = _BaseCentreLine[1] - _BaseCentreLine[0];
			SPoint3D basePrev1 = default(SPoint3D);
			SPoint3D centrePrev1 = default(SPoint3D);
			SPoint3D baseNext1 = default(SPoint3D);
			SPoint3D centreNext1 = default(SPoint3D);
			List<TinZ.Vertex> indices1 = new List<TinZ.Vertex>();
			for (int i = 0; i < nb; i++)
			{
				SPoint3D prevVec = nextVec1;
				// At the last point the outgoing segment keeps the last real segment, so that end
				// is cut square too.
				if (i + 1 < nb)
					nextVec1 = _BaseCentreLine[i + 1] - _BaseCentreLine[i];
				if (Compute(prevVec, _BaseCentreLine[i], nextVec1, _CrestWidths.NearItem(i), _LeftSlopes.NearItem(i), _RightSlopes.NearItem(i),
				            ref basePrev1, ref centrePrev1, ref baseNext1, ref centreNext1))
				{
					indices1.Add(Vertices.Add(basePrev1));
					indices1.Add(Vertices.Add(centrePrev1));
					indices1.Add(Vertices.Add(baseNext1));
					indices1.Add(Vertices.Add(centreNext1));
				}
			}

			for (int i = 0; i < indices1.Count - 4; i+= 4) {
				//. Face left
				AddFacet(indices1[i+7], indices1[i+1], indices1[i+3]);
				AddFacet(indices1[i+5], indices1[i+1], indices1[i+7]);

				//. Face crest
				AddFacet(indices1[i+1], indices1[i+5], indices1[i+4]);
				AddFacet(indices1[i+4], indices1[i  ], indices1[i+1]);

				//. Faces right
				AddFacet(indices1[i+2], indices1[i+4], indices1[i+6]);
				AddFacet(indices1[i+2], indices1[i  ], indices1[i+4]);

				//. Base
				AddFacet(indices1[i+3], indices1[i+2], indices1[i+6]);
				AddFacet(indices1[i+3], indices1[i+6], indices1[i+7]);
			}

			//. Ends left
			AddFacet(indices1[2], indices1[1], indices1[0]);
			AddFacet(indices1[2], indices1[3], indices1[1]);

			//. Ends right
			int count = indices1.Count;
			AddFacet(indices1[count-1], indices1[count-2], indices1[count-3]);
			AddFacet(indices1[count-2], indices1[count-3], indices1[count-4]);
		}


		/// <summary>
		/// Area of the Wall when considered horizontal. Note that this is historical use of terms. For a Surface3D, the
		/// result is surface area, while it is area or 'shape' area for simpler Geometry objects.
		/// </summary>
		public override double Area()
		{
			return base.Area();
		}

		public override Geometry Centroid()
		{
			return base.Centroid();
		}

		public override Geometry PointOnSurface()
		{
			return base.PointOnSurface();
		}

		/// <summary>
		/// OGC geometry binary transfer code for this object's geometry type.
		/// </summary>
		/// <remarks>See the Open GIS Consortium Implementation specification for details.</remarks>
		public override GeometryTypeCode GeometryCode {
			get { return GeometryTypeCode.WALL; }
		}

		public override void Read(BinaryReader rr)
		{
			OGCBinaryReader r = new OGCBinaryReader(rr, false);
			ReadOGC(r);
			r.ReadAttributes(this);
		}

		/// <summary>
		/// The field order must stay the same as in WriteOGC. Fields are set directly, so no setter
		/// rebuild runs here. The surface is rebuilt once after all fields are read.
		/// </summary>
		public override void ReadOGC(OGCBinaryReader r)
		{
			r.ExpectGeometryTypeCode(GeometryCode);
			//. Read our points
			_BaseCentreLine.ReadOGC(r);
			_MinimumHeight = r.ReadDouble();
			_CrestElevation = r.ReadDouble();
			_CentreLineHeight = r.ReadDouble();
			_LeftSlopes.Read(r);
			_RightSlopes.Read(r);
			_CrestWidths.Read(r);
			CreateTinZ();
			_BoundsDirty = true;
			_CentroidDirty = true;
		}

		public override void Write(BinaryWriter ww)
		{
			OGCBinaryWriter w = new OGCBinaryWriter(ww);
			WriteOGC(w);
			w.WriteAttributes(this);
		}

		/// <summary>
		/// The order here is the binary format and must match ReadOGC.
		/// </summary>
		public override void WriteOGC(OGCBinaryWriter w)
		{
			w.WriteGeometryTypeCode(GeometryCode);
			//. Write our points
			_BaseCentreLine.WriteOGC(w);
			w.Write(_MinimumHeight);
			w.Write(_CrestElevation);
			w.Write(_CentreLineHeight);
			_LeftSlopes.Write(w);
			_RightSlopes.Write(w);
			_CrestWidths.Write(w);
		}

		public override bool IsNull {
			get { return base.IsNull; }
		} //. isNull

		/// <summary>
		/// Populate this wall from a string in standard OpenGIS WKT format.
		/// </summary>
		/// <param name="sp">The StringParser at the beginning of a valid WKT representation, which will be set to the
		/// end of this serialization if successful.</param>
		/// <exception cref="SpatialVUException">On a syntax error.</exception>
		/// <remarks>See the Open GIS Consortium Simple Features Implementation specification for details.</remarks>
		public override void FromString(StringParser sp)
		{
			// The accepted order matches ToStringBuilder. A line string comes first, then minimum
			// height, crest elevation and centre line height, then three parenthesised lists: left
			// slopes, right slopes and crest widths.
			if (!sp.PassGeoCode(GeometryType))
				throw new SpatialVUException("Expected '" + GeometryType + "' in Wall representation");
			if (!(sp.Pass("(")))
				throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in Wall representation");

			//. Read our lines
			_BaseCentreLine.FromString(sp);
			if (!(sp.Pass(",")))
				throw new SpatialVUException("Expected ',' after base line string in " + GeometryType + " representation");
			if (!sp.PassDouble(ref _MinimumHeight))
				throw new SpatialVUException("Expected number after base line string for minimum height " + GeometryType + " representation");
			if (!(sp.Pass(",")))
				throw new SpatialVUException("Expected ',' after minimum height in " + GeometryType + " representation");
			if (!sp.PassDouble(ref _CrestElevation))
				throw new SpatialVUException("Expected number after minimum height for crest elevation " + GeometryType + " representation");
			if (!(sp.Pass(",")))
				throw new SpatialVUException("Expected ',' after crest elevation in " + GeometryType + " representation");
			if (!sp.PassDouble(ref _CentreLineHeight))
				throw new SpatialVUException("Expected centre line height after crest elevation in " + GeometryType + " representation");
			if (!(sp.Pass(",")))
				throw new SpatialVUException("Expected ',' after centre line height in " + GeometryType + " representation");
			if (!(sp.Pass("(")))
				throw new SpatialVUException("Expected '(' before left slopes in " + GeometryType + " representation");
			if (!_LeftSlopes.FromString(sp))
				throw new SpatialVUException("Expected numbers for left slopes in " + GeometryType + " representation");
			if (!(sp.Pass(")")))
				throw new SpatialVUException("Expected ')' after left slopes in " + GeometryType + " representation");
			if (!(sp.Pass(",")))
				throw new SpatialVUException("Expected ',' after left slopes list in " + GeometryType + " representation");
			if (!(sp.Pass("(")))
				throw new SpatialVUException("Expected '(' before right slopes in " + GeometryType + " representation");
			if (!_RightSlopes.FromString(sp))
				throw new SpatialVUException("Expected numbers for right slopes in " + GeometryType + " representation");
			if (!(sp.Pass(")")))
				throw new SpatialVUException("Expected ')' after right slopes in " + GeometryType + " representation");
			if (!(sp.Pass(",")))
				throw new SpatialVUException("Expected ',' after right slopes list in " + GeometryType + " representation");
			if (!(sp.Pass("(")))
				throw new SpatialVUException("Expected '(' before crest widths in " + GeometryType + " representation");
			if (!_CrestWidths.FromString(sp))
				throw new SpatialVUException("Expected numbers for crest width in " + GeometryType + " representation");
			if (!(sp.Pass(")")))
				throw new SpatialVUException("Expected ')' after crest widths in " + GeometryType + " representation");

			//. Make sure we end at the right place
			if (!(sp.Pass(")")))
				throw new SpatialVUException("Expected ')' at end of " + GeometryType + " representation");
			CreateTinZ();
		}

		/// <summary>
		/// Appends the WKT representation of the contained points to a StringBuilder.
		/// </summary>
		/// <param name="sb">String builder on which to append to the end.</param>
		/// <remarks>See the Open GIS Consortium Simple Features Implementation specification for details.</remarks>
		public override void ToStringBuilder(StringBuilder sb)
		{
			// Written in the same order that FromString reads.
			sb.Append(GeometryType + '(');
			_BaseCentreLine.ToStringBuilder(sb);
			sb.Append(',');
			sb.Append(_MinimumHeight.ToString(CultureInfo.InvariantCulture));
			sb.Append(',');
			sb.Append(_CrestElevation.ToString(CultureInfo.InvariantCulture));
			sb.Append(',');
			sb.Append(_CentreLineHeight.ToString(CultureInfo.InvariantCulture));
			sb.Append(',');
			sb.Append('(');
			_LeftSlopes.ToStringBuilder(sb);
			sb.Append(')');
			sb.Append(',');
			sb.Append('(');
			_RightSlopes.ToStringBuilder(sb);
			sb.Append(')');
			sb.Append(',');
			sb.Append('(');
			_CrestWidths.ToStringBuilder(sb);
			sb.Append(')');
			sb.Append(')');
		}

		/// <summary>
		/// Returns a new Wall parsed from well-known text notation.
		/// </summary>
		/// <param name="s">Well Known Text string</param>
		/// <exception cref="SpatialVUException">On parse failure</exception>
		/// <remarks>See the Open GIS Consortium Simple Features Implementation specification for details.</remarks>
		public static Wall Parse(string s)
		{
			StringParser sp = new StringParser(s);
			Wall wall = new Wall();
			wall.FromString(sp);
			return wall;
		}

		/// <summary>
		/// A null (empty) wall object constructed at the origin, containing no points.
		/// </summary>
		/// <remarks>The convention in this library is for methods to return this static object rather than a raw NULL
		/// value.</remarks>
		public static Wall Null {
			// A fresh object is built on each call, so callers never share one instance.
			get { return new Wall { Vx3D = new SPoint3D(0, 0, 0) }; }
		} //. Null (static getter)

		/// <summary>
		/// Returns a copy of the current Wall object.
		/// </summary>
		/// <remarks>The concrete implementation of the CloneHiddenThis() function in all descendants of the Geometry object
		/// ensures polymorphic copying.</remarks>
		public override Geometry Clone()
		{
			// Copies go into the fields and lists directly, then one rebuild runs at the end,
			// instead of one rebuild per property setter.
			Wall w = new Wall();
			w.BaseCentreLine.LineVertices.AddRange(BaseCentreLine.LineVertices);
			w.CrestWidths.AddRange(CrestWidths);
			w.LeftSlopes.AddRange(LeftSlopes);
			w.RightSlopes.AddRange(RightSlopes);
			w._CentreLineHeight = _CentreLineHeight;
			w._CrestElevation = _CrestElevation;
			w._MinimumHeight = _MinimumHeight;
			w.CreateTinZ();
			return MakeSame(w);
		}

		/// <summary>
		/// Returns the WKT representation of the contained points as a string.
		/// </summary>
		/// <remarks>See the Open GIS Consortium Simple Features Implementation specification for details.</remarks>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			this.ToStringBuilder(sb);
			return sb.ToString();
		}

		/// <summary>
		/// Compute bounding box for this object.
		/// </summary>
		/// <returns>True if we succeed, false if the geometry is NULL.</returns>
		public override bool ComputeBounds()
		{
			// The box starts empty, so a wall without vertices reports false.
			_Bounds = new BoundingBox { Empty = true };
			foreach (TinZ.Vertex vertex in Vertices)
				_Bounds.UnionWithSPoint3D(vertex.Position);
			return !_Bounds.Empty;
		}


		/// <summary>
		/// Hook method used to walk all SdeShapeEntrys in a feature class, returning the first match where "this"
		/// geometry crosses the given geometry. It uses the cross method to determine this.
		/// </summary>
		/// <remarks>Used by the Feature class.</remarks>
		public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
		{
			return base.Hook(px, py, tx, tolerance, list);
		}

		/// <summary>
		/// Affine-transform all points of this object without copying it.
		/// </summary>
		/// <param name="tx">Transform to be applied to all points of this geometry.</param>
		public override void TransformInPlace(AffineTransform tx)
		{
			base.TransformInPlace(tx);
		}


		/// <summary>
		/// Affine-transform all points of this object, returning a transformed copy.
		/// </summary>
		/// <param name="tx">Transform to be applied to all points of this geometry.</param>
		public override Geometry Transform(AffineTransform tx)
		{
			Geometry result = Clone();
			result.TransformInPlace(tx);
			return result.BaseObject();
		}


		/// <summary>
		/// The boundary of a Wall is empty.
		/// </summary>
		public override Geometry Boundary()
		{
			return new Geometry();
		}



		//. Point set operations with another Geometry object

		/// <summary>
		/// Point-set intersection.
		/// </summary>
		/// <param name="rhs">Object to intersect this one against.</param>
		public override Geometry Intersection(Geometry rhs)
		{
			return base.Intersection(rhs);
		}


		/// <summary>
		/// Point-set difference.
		/// </summary>
		/// <param name="rhs">Object to subtract be subtracted from this one.</param>
		public override Geometry Difference(Geometry rhs)
		{
			return base.Difference(rhs);
		}

		/// <summary>
		/// Point-set union.
		/// </summary>
		/// <param name="rhs">Object to be unioned with this one</param>
		/// <remarks>Wall doesn't implement this method yet.</remarks>
		public override Geometry Union(Geometry rhs)
		{
			return base.Union(rhs);
		}

		/// <summary>
		/// Point-set symmetric difference.
		/// </summary>
		/// <param name="rhs">Object to be differenced with this one.</param>
		/// <remarks>Wall doesn't implement this method yet.</remarks>
		public override Geometry SymmetricDifference(Geometry rhs)
		{
			return base.SymmetricDifference(rhs);
		}

		public override Geometry Buffer(double d)
		{
			return base.Buffer(d);
		}

		public override Geometry ConvexHull()
		{
			return this;
		}

		public override int Equals(Geometry rhs)
		{
			return base.Equals(rhs);
		}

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
			return base.Intersects(rhs);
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
			return base.Relation(rhs);
		}

		//. Distance measure between this and another object.
		public override double Distance(Geometry rhs)
		{
			return base.Distance(rhs);
		}


		public override Geometry TransformCoordinates(int newSrid)
		{
			Wall transformed = Clone() as Wall;
			// The base line takes the wall's SRID so the reprojection knows its source system.
			// Assigning through the setter then rebuilds the surface in the new coordinates.
			transformed.BaseCentreLine.SRID = this.SRID;
			transformed.BaseCentreLine = transformed.BaseCentreLine.TransformCoordinates(newSrid) as LineStringZ;
			return MakeSame(transformed);
		}

		public override void TransformCoordinatesInPlace(int newSrid)
		{
			// The base line needs the wall's SRID as its source before it can be reprojected.
			this.BaseCentreLine.SRID = this.SRID;
			this.BaseCentreLine.TransformCoordinatesInPlace(newSrid);
			// The base line is reprojected in place without going through the setter, so the
			// surface is rebuilt and the cached values are marked dirty here.
			CreateTinZ();
			MakeDirty();
		}

		public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
		{
			Wall transformed = Clone() as Wall;
			// Assigning through the setter rebuilds the surface from the transformed base line.
			transformed.BaseCentreLine = transformed.BaseCentreLine.TransformCoordinateSystem(tx) as LineStringZ;
			return MakeSame(transformed);
		}

		public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
		{
			this.BaseCentreLine.TransformCoordinateSystemInPlace(tx);
			CreateTinZ();
			MakeDirty();
		}
	}
}
