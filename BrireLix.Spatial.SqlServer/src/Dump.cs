/*
 * Builds a closed 3D solid mesh from a base polyline plus a slope, a crest elevation and a
 * baseline height, filling the facet and vertex lists inherited from TinZ. BuildMesh walks the
 * closed base line and asks createVertices for one top and one base vertex per corner. It joins
 * consecutive pairs with two wall triangles each, then triangulates the top outline in plan to cap
 * both top and base. Each property setter, ReadOGC and Clone rebuild the mesh from the four
 * parameters. Binary and text IO carry only those parameters, in the order base line, slope, crest
 * elevation, baseline height.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
	[Serializable()]
	public sealed class Dump : TinZ
	{
		private double _BaselineHeight = 0.0;
		private double _Slope = 0.0;
		private LineStringZ _BaseLine = new LineStringZ();
		/// <summary>
		/// Absolute Z for the top vertices; each corner rises by the crest minus its own Z.
		/// </summary>
		private double _CrestElevation = 1000;

		public Dump()
		{
		}

		#region Geometry overrides

		public override int Dimension
		{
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

		public LineStringZ BaseLine
		{
			get { return _BaseLine; }
			set
			{
				_BaseLine = value;
				BuildMesh();
			}
		}

		public double CrestElevation
		{
			get { return _CrestElevation; }
			set
			{
				_CrestElevation = value;
				BuildMesh();
			}
		}

		public double BaselineHeight
		{
			get { return _BaselineHeight; }
			set
			{
				_BaselineHeight = value;
				BuildMesh();
			}
		}

		public double Slope
		{
			get { return _Slope; }
			set
			{
				_Slope = value;
				BuildMesh();
			}
		}

		/// <summary>
		/// Example: a=(1,0,0) gives (0,1,0), the unit horizontal normal on the left of the
		/// direction of travel.
		/// </summary>
		SPoint3D getHeightVector(SPoint3D a)
		{
			// Horizontal normal of the segment: (0,0,1)x(a.x,a.y,a.z), normalized
			return (new SPoint3D(0, 0, 1) * a).Normalize();
		}

		/// <summary>
		/// a is the segment arriving at corner b and c the one leaving it. bd bisects their
		/// normals, and angleFactor is the sine between bd and a: 1 on a straight run, smaller at
		/// sharper corners, so offsets grow like a miter. The 0.1 clamp caps that growth at ten
		/// times. Example with a straight run along x: b.Z=10, crest 20, slope 2, baseline height 1
		/// give top = b+(0,20,10) and base = b+(0,-2,-1). A zero-length incoming segment returns
		/// false.
		/// </summary>
		bool createVertices(SPoint3D a, SPoint3D b, SPoint3D c, ref SPoint3D topVertex, ref SPoint3D baseVertex)
		{
			double hDist, hCrest, hBase;
			SPoint3D bd;
			double slen;
			double angleFactor;

			hCrest = _CrestElevation - b.Z;
			hDist = _Slope * hCrest;
			hBase = _Slope * _BaselineHeight;
			bd = (getHeightVector(c) + getHeightVector(a)).Normalize();
			slen = a.Length();
			if (slen > 0.0000001)
				angleFactor = (bd * a).Length() / slen;
			else
				return false;

			// Account for sharp angles
			angleFactor = Math.Max(angleFactor, 0.1);

			topVertex = b + new SPoint3D(0, 0, hCrest) + bd * hDist / angleFactor;
			baseVertex = b + new SPoint3D(0, 0, -_BaselineHeight) - bd * hBase / angleFactor;
			return true;
		}

		private void BuildMesh()
		{
			int i, j, li;
			List<TinZ.Vertex> topVertices;
			List<TinZ.Vertex> baseVertices;
			Triangulation<int> tri;
			SPoint3D topVertex = default(SPoint3D), baseVertex = default(SPoint3D);
			int n;
			int ns;
			SPoint3D a, c;

			// The previous mesh is always discarded, so a base line too short to build leaves the
			// geometry empty.
			Facets.Clear();
			Vertices.Clear();

			// Make sure it is closed
			_BaseLine.CloseInPlace();
			_BaseLine.FilterDistanceInPlace(0.001);

			// The count is read after closing and filtering, since both can change it.
			ns = _BaseLine.VertexCount;
			if (ns < 4)
				return;
			// Starts with the segment arriving at vertex 0 from ns-2, stepping over the closing
			// vertex at ns-1.
			c = _BaseLine[0] - _BaseLine[ns - 2];

			// Create all vertices first
			topVertices = new List<TinZ.Vertex>();
			baseVertices = new List<TinZ.Vertex>();
			for (i = 0; i < ns; ++i)
			{
				// The previous outgoing segment becomes this corner's incoming one; the last
				// vertex wraps to the first segment.
				a = c;
				if(i < ns-1)
					c = _BaseLine[i + 1] - _BaseLine[i];
				else
					c = _BaseLine[1] - _BaseLine[0];

				// Top and base vertices are added only as a pair, so both lists stay index-aligned
				// for the walls and caps.
				if (createVertices(a, _BaseLine[i], c, ref topVertex, ref baseVertex))
				{
					topVertices.Add(Vertices.Add(topVertex));
					baseVertices.Add(Vertices.Add(baseVertex));
				}
			}

			// Now create wall facets.
			n = topVertices.Count;
			// Each pair j and j+1 forms a quad split into two triangles; the modulo joins the last
			// pair back to the first.
			for (j = 0; j < n; ++j)
			{
				TryAddFacet(topVertices[j], baseVertices[j], baseVertices[(j + 1) % n]);
				TryAddFacet(baseVertices[(j + 1) % n], topVertices[(j + 1) % n], topVertices[j]);
			}

			// Create base and top cap triangulation
			SPoint3D v;
			SPoint3D xProj, yProj;
			// Positions are projected relative to the first top vertex.
			SPoint3D origin = topVertices[0].Position;
			SPoint3D pup = new SPoint3D(0, 0, 1);

			// xProj and yProj come from the up vector, so the dot products give plan coordinates;
			// the tag li maps each triangle point back to its vertex index.
			pup.GetBase(out xProj, out yProj);

			List<Triangulation<int>.TPoint> topList = new List<Triangulation<int>.TPoint>();
			for (li = 0; li < n; ++li)
			{
				v = topVertices[li].Position - origin;
				Triangulation<int>.TPoint tp = new Triangulation<int>.TPoint(v.Dot(xProj), v.Dot(yProj), li);
				topList.Add(tp);
			}

			tri = new Triangulation<int>();
			tri.AddConstraintString(topList, Triangulation<int>.ConstraintType.LeftIn, true);
			// A failed triangulation does not abort the build; the walls already added remain.
			try
			{
				tri.Triangulate(Triangulation<int>.TriangulationType.Polygon);
			}
			catch (Exception)
			{
			}

			foreach (Triangulation<int>.Triangle f in tri.IncludedTriangles())
			{
				// The base reuses the top triangulation through the shared indexes, with points 1
				// and 2 swapped so its winding runs opposite to the top.
				TryAddFacet(topVertices[f.Points[0].Tag], topVertices[f.Points[1].Tag], topVertices[f.Points[2].Tag]);
				TryAddFacet(baseVertices[f.Points[0].Tag], baseVertices[f.Points[2].Tag], baseVertices[f.Points[1].Tag]);
			}
		}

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
		#endregion

		#region Geometry IO

		public override GeometryTypeCode GeometryCode
		{
			get { return GeometryTypeCode.WALL; }
		}

		/// <summary>
		/// Attributes follow the geometry body, matching the order used by Write.
		/// </summary>
		public override void Read(System.IO.BinaryReader rr)
		{
			OGCBinaryReader r = new OGCBinaryReader(rr, false);
			ReadOGC(r);
			r.ReadAttributes(this);
		}

		/// <summary>
		/// Fields are read in the order WriteOGC writes them. They are assigned directly, and the
		/// mesh is built once at the end.
		/// </summary>
		public override void ReadOGC(OGCBinaryReader r)
		{
			r.ExpectGeometryTypeCode(GeometryCode);
			_BaseLine.ReadOGC(r);
			_Slope = r.ReadDouble();
			_CrestElevation = r.ReadDouble();
			_BaselineHeight = r.ReadDouble();
			BuildMesh();
			// The mesh was replaced, so cached bounds and centroid must be recomputed.
			_BoundsDirty = true;
			_CentroidDirty = true;
		}

		public override void Write(System.IO.BinaryWriter ww)
		{
			OGCBinaryWriter w = new OGCBinaryWriter(ww);
			WriteOGC(w);
			w.WriteAttributes(this);
		}

		public override void WriteOGC(OGCBinaryWriter w)
		{
			w.WriteGeometryTypeCode(GeometryCode);
			_BaseLine.WriteOGC(w);
			w.Write(_Slope);
			w.Write(_CrestElevation);
			w.Write(_BaselineHeight);
		}
		#endregion

		#region Serialization

		public override bool IsNull
		{
			get { return base.IsNull; }
		}

		/// <summary>
		/// Expects GeometryType(baseLine,slope,crestElevation,baselineHeight) and throws on the
		/// first missing token. The fields are set directly, without going through the setters.
		/// </summary>
		public override void FromString(StringParser sp)
		{
			if (!sp.PassGeoCode(GeometryType))
				throw new SpatialVUException("Expected '"+GeometryType+"' in Dump representation");
			if (!sp.Pass("("))
				throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in Dump representation");
			_BaseLine.FromString(sp);
			if (!sp.Pass(","))
				throw new SpatialVUException("Expected ',' after base line string in " + GeometryType + " representation");
			if (!sp.PassDouble(ref _Slope))
				throw new SpatialVUException("Expected number after base line string for slope "+GeometryType+" representation");
			if (!sp.Pass(","))
				throw new SpatialVUException("Expected ',' after slope in " + GeometryType + " representation");
			if (!sp.PassDouble(ref _CrestElevation))
				throw new SpatialVUException("Expected number after slope for crest elevation " + GeometryType + " representation");
			if (!sp.Pass(","))
				throw new SpatialVUException("Expected ',' after crest elevation in " + GeometryType + " representation");
			if (!sp.PassDouble(ref _BaselineHeight))
				throw new SpatialVUException("Expected base line height after crest elevation in " + GeometryType + " representation");
			if (!sp.Pass(")"))
				throw new SpatialVUException("Expected ')' at end of " + GeometryType + " representation");
		}

		/// <summary>
		/// Writes the same order FromString reads.
		/// </summary>
		public override void ToStringBuilder(StringBuilder sb)
		{
			sb.Append(GeometryType + '(');
			_BaseLine.ToStringBuilder(sb);
			sb.Append(',');
			sb.Append(NumberFormatter.ToString(_Slope));
			sb.Append(',');
			sb.Append(NumberFormatter.ToString(_CrestElevation));
			sb.Append(',');
			sb.Append(NumberFormatter.ToString(_BaselineHeight));
			sb.Append(')');
		}

		public static Dump Parse(string s)
		{
			StringParser sp = new StringParser(s);
			Dump el = new Dump();
			el.FromString(sp);
			return el;
		}
		#endregion

		#region Operators

		public static Dump Null
		{
			get
			{
				return new Dump { Vx3D = new SPoint3D(0, 0, 0) };
			}
		}
		#endregion

		#region Implementers
		/// <summary>
		/// Fields are set directly rather than through the setters, which would rebuild the mesh on
		/// each assignment; BuildMesh then runs once.
		/// </summary>
		public override Geometry Clone()
		{
			Dump nw = new Dump();
			nw.BaseLine.LineVertices.AddRange(BaseLine.LineVertices);
			nw._BaselineHeight = _BaselineHeight;
			nw._CrestElevation = _CrestElevation;
			nw._Slope = _Slope;
			nw.BuildMesh();
			return MakeSame(nw);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			ToStringBuilder(sb);
			return sb.ToString();
		}

		/// <summary>
		/// Bounds cover the mesh vertices, so an unbuilt mesh returns false.
		/// </summary>
		public override bool ComputeBounds()
		{
			_Bounds = new BoundingBox();
			_Bounds.Empty = true;
			foreach (Vertex v in this.Vertices)
				_Bounds.UnionWithSPoint3D(v.Position);
			return !_Bounds.Empty;
		}

		#endregion

		#region GeometryAlgorithms
		public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
		{
			return base.Hook(px, py, tx, tolerance, list);
		}

		public override void TransformInPlace(AffineTransform tx)
		{
			base.TransformInPlace(tx);
		}

		public override Geometry Transform(AffineTransform tx)
		{
			// Works on a clone so this instance is left unchanged.
			Geometry rv = this.Clone();
			rv.TransformInPlace(tx);
			return rv.BaseObject();
		}

		public override Geometry Boundary()
		{
			return new Geometry();
		}

		public override Geometry Intersection(Geometry rhs)
		{
			return base.Intersection(rhs);
		}

		public override Geometry Difference(Geometry rhs)
		{
			return base.Difference(rhs);
		}

		public override Geometry Union(Geometry rhs)
		{
			return base.Union(rhs);
		}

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

		#endregion

		#region Topology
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

		public override double Distance(Geometry rhs)
		{
			return base.Distance(rhs);
		}

		#endregion

		#region Reprojection
		public override Geometry TransformCoordinates(int newSrid)
		{
			Dump nw = this.Clone() as Dump;
			// The base line takes this geometry's SRID so reprojection starts from the right
			// system. The BaseLine setter then rebuilds the mesh from the reprojected line.
			nw.BaseLine.SRID = SRID;
			nw.BaseLine = nw.BaseLine.TransformCoordinates(newSrid) as LineStringZ;
			return MakeSame(nw);
		}

		public override void TransformCoordinatesInPlace(int newSrid)
		{
			BaseLine.SRID = SRID;
			// Only the base line is reprojected here; MakeDirty follows.
			BaseLine.TransformCoordinatesInPlace(newSrid);
			MakeDirty();
		}

		public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
		{
			Dump nw = this.Clone() as Dump;
			// Assigning through the setter rebuilds the clone's mesh.
			nw.BaseLine = nw.BaseLine.TransformCoordinateSystem(tx) as LineStringZ;

			return MakeSame(nw);
		}

		public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
		{
			BaseLine.TransformCoordinateSystemInPlace(tx);
			MakeDirty();
		}
		#endregion
	}
}
