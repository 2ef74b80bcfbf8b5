/*
 * Represents a disc, or an ellipse, as a centre and two radius vectors, stored as a fan of
 * triangles in the inherited TIN mesh. Regenerate rebuilds the mesh from these values and
 * HorizontalSegments. Create, every setter, ReadOGC and FromString all call it, so the facets
 * follow the parameters. Binary and text forms hold only the type code, centre and two vectors;
 * attributes are added only by Read and Write. Most geometric operations and predicates hand over
 * to TinZ and work on the generated facets.
 */
using System;
using System.Text;
using System.IO;
using System.Data.SqlTypes;

namespace BrireLix.Spatial.SqlServer
{
	[Serializable]
	public sealed class Disc : TinZ
	{
		SPoint3D _BasePoint;
		SPoint3D _Vx;
		SPoint3D _Vy;
		int _HorizontalSegments = 32;

		/// <summary>
		/// No mesh is built. Create, a setter, FromString or Read must run before the disc has
		/// facets.
		/// </summary>
		public Disc( )
		{
		}

		public Disc(SPoint3D center, SPoint3D vx, SPoint3D vy)
		{
			Create(center, vx, vy);
		}

		public override int Dimension
		{
			get { return 2; }
		}

		/// <summary>
		/// Returns 1 only for a null disc, one with both radius vectors zero such as Null.
		/// </summary>
		public override int IsEmpty()
		{
			return IsNull ? 1 : 0;
		}
		public override int IsSimple()
		{
			return 1;
		}

		/// <summary>
		/// At least one segment is needed: with 0, the closing facet in Regenerate reads
		/// Vertices[1], which is never added.
		/// </summary>
		public int HorizontalSegments
		{
			get { return _HorizontalSegments; }
			set
			{
				_HorizontalSegments = value;
				Regenerate();
			}
		}

		/// <summary>
		/// Rim point i is the centre plus Vx·cos(a) plus Vy·sin(a), with a = 2πi/segments. Example
		/// with 4 segments: the rim is centre+Vx, centre+Vy, centre−Vx, centre−Vy, and the facets
		/// are (0,1,2), (0,2,3), (0,3,4), and (0,4,1) to close the fan.
		/// </summary>
		public void Regenerate()
		{
			// The old mesh is dropped first, because vertex 0 must be the centre for the indexing
			// below.
			Clear();

			int idx;
			int i;
			double[] sin = new double[_HorizontalSegments];
			double[] cos = new double[_HorizontalSegments];
			for (i = 0; i < _HorizontalSegments; i++ )
			{
				var a = Math.PI * 2 * i / _HorizontalSegments;
				sin[i] = Math.Sin(a);
				cos[i] = Math.Cos(a);
			}
			AddVertex(_BasePoint);
			for (idx = 0; idx < _HorizontalSegments; idx++ )
			{
				SPoint3D d = _Vx * cos[idx] + _Vy * sin[idx];
				AddVertex(_BasePoint + d);
			}
			// Each facet joins the centre to two neighbouring rim vertices. The last rim-to-first
			// pair is added after the loop.
			for (i = 0; i < _HorizontalSegments - 1; i++)
			{
				AddFacet(Vertices[0], Vertices[i + 1], Vertices[1 + i + 1]);
			}
			AddFacet(Vertices[0], Vertices[1 + _HorizontalSegments - 1], Vertices[1]);
		}

		public void Create(SPoint3D center, SPoint3D vx, SPoint3D vy)
		{
			this._BasePoint = center;
			this._Vx = vx;
			this._Vy = vy;
			Regenerate();
		}

		public override SPoint3D BasePoint3D
		{
			get
			{
				return _BasePoint;
			}
			set
			{
				_BasePoint = value;
				Regenerate();
			}
		}

		public override SPoint3D Vx3D
		{
			get
			{
				return _Vx;
			}
			set
			{
				_Vx = value;
				Regenerate();
			}
		}

		public override SPoint3D Vy3D
		{
			get
			{
				return _Vy;
			}
			set
			{
				_Vy = value;
				Regenerate();
			}
		}

		public override double Area()
		{
			return base.Area();
		}

		/// <summary>
		/// Returns the stored centre rather than anything computed from the mesh.
		/// </summary>
		public override Geometry Centroid()
		{
			return MakeSame(new PointZ(_BasePoint));
		}

		public override Geometry PointOnSurface()
		{
			return base.PointOnSurface();
		}

		public override GeometryTypeCode GeometryCode
		{
			get
			{
				return GeometryTypeCode.DISC;
			}
		}

		/// <summary>
		/// The binary layout is the OGC part followed by attributes. ReadOGC and WriteOGC alone
		/// leave the attributes out.
		/// </summary>
		public override void Read(BinaryReader rr)
		{
			OGCBinaryReader r = new OGCBinaryReader(rr, false);

			ReadOGC(r);

			r.ReadAttributes(this);
		}

		public override void ReadOGC(OGCBinaryReader r)
		{
			r.ExpectGeometryTypeCode(GeometryCode);

			// The read order (centre, Vx, Vy) must match WriteOGC.
			_BasePoint.Read(r);
			_Vx.Read(r);
			_Vy.Read(r);

			Regenerate();
		}

		public override void Write(BinaryWriter ww)
		{
			OGCBinaryWriter w = new OGCBinaryWriter(ww);
			WriteOGC(w);
			w.WriteAttributes(this);
		}

		public override void WriteOGC(OGCBinaryWriter w)
		{
			w.WriteGeometryTypeCode(GeometryCode);
			_BasePoint.Write(w);
			_Vx.Write(w);
			_Vy.Write(w);
		}

		/// <summary>
		/// A disc with both radius vectors zero counts as null, whatever its centre.
		/// </summary>
		public override bool IsNull
		{
			get { return _Vx == SPoint3D.Zero && _Vy == SPoint3D.Zero; }
		}

		/// <summary>
		/// Expects the geometry type name, then "(centre, Vx, Vy)", as written by ToStringBuilder.
		/// A missing piece throws a SpatialVUException naming it.
		/// </summary>
		public override void FromString(StringParser sp)
		{
			if (!sp.PassGeoCode(this.GeometryType))
				throw new SpatialVUException("Expected '" + this.GeometryType + "' in Disc representation");
			if (!sp.Pass("("))
				throw new SpatialVUException("Expected '(' after '" + this.GeometryType + "' in Disc representation");
			if (!_BasePoint.FromString(sp))
				throw new SpatialVUException("Expected center in " + this.GeometryType + " representation");
			if (!sp.Pass(","))
				throw new SpatialVUException("Expected ',' after center in " + this.GeometryType + " representation");
			if (!_Vx.FromString(sp))
				throw new SpatialVUException("Expected X Radius vector in " + this.GeometryType + " representation");
			if (!sp.Pass(","))
				throw new SpatialVUException("Expected ',' after X Radius vector in " + this.GeometryType + " representation");
			if (!_Vy.FromString(sp))
				throw new SpatialVUException("Expected Y Radius vector in " + this.GeometryType + " representation");
			if (!sp.Pass(")"))
				throw new SpatialVUException("Expected ')' in " + this.GeometryType + " representation");
			Regenerate();
		}

		public override void ToStringBuilder(StringBuilder sb)
		{
			sb.Append(this.GeometryType + "(");
			_BasePoint.ToStringBuilder(sb, " "); sb.Append(',');
			_Vx.ToStringBuilder(sb, " "); sb.Append(',');
			_Vy.ToStringBuilder(sb, " "); sb.Append(')');
		}

		public static Disc Parse(string s)
		{
			StringParser sp = new StringParser(s);
			Disc ret = new Disc();
			ret.FromString(sp);
			return ret;
		}

		/// <summary>
		/// Gets specialized Null value.
		/// </summary>
		public static Disc Null
		{
			get
			{
				return (new Disc());
			}
		}

		/// <summary>
		/// Clones the geometry
		/// </summary>
		public override Geometry Clone()
		{
			var ret = new Disc();
			// Create rebuilds the mesh from the copied centre and vectors.
			ret.Create(_BasePoint, _Vx, _Vy);
			return MakeSame(ret);
		}

		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			ToStringBuilder(sb);
			return sb.ToString();
		}

		public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
		{
			return base.Hook(px, py, tx, tolerance, list);
		}


		/// <summary>
		/// The inherited mesh is transformed by the base class, and then the stored parameters get
		/// the same transform, so no Regenerate is made. The radius vectors use ApplyZeroRelative
		/// because they are offsets, not positions.
		/// </summary>
		public override void TransformInPlace(AffineTransform tx)
		{
			base.TransformInPlace(tx);
			tx.ApplyTo(ref _BasePoint);
			tx.ApplyZeroRelative(ref _Vx);
			tx.ApplyZeroRelative(ref _Vy);
		}

		public override Geometry Transform(AffineTransform tx)
		{
			// The clone is transformed, so this disc is left unchanged.
			Geometry ret = this.Clone();
			ret.TransformInPlace(tx);
			return ret.BaseObject();
		}

		public override Geometry Boundary()
		{
			return base.Boundary();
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
			// Returns this same instance, not a copy, so changing the result changes this disc.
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
		public override double Distance(Geometry rhs)
		{
			return base.Distance(rhs);
		}
	}
}
