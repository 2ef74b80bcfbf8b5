/*
 * Represents a disc as a triangle fan: a centre vertex plus a ring of rim vertices at centre +
 * vx·cos + vy·sin, so vectors that are unequal or not perpendicular give an ellipse. Changing the
 * centre, either vector or the segment count rebuilds every vertex and facet through Regenerate.
 * Binary and text forms store only the centre and the two vectors, and reading them regenerates
 * the triangles.
 */
using System;
using System.IO;
using System.Text;

namespace BrireLix.Spatial.SqlServer;
[Serializable]
public sealed class Disc : TinZ {
	private SPoint3D _BasePoint;
	private SPoint3D _Vx;
	private SPoint3D _Vy;
	/// <summary>
	/// The default of 32 gives 33 vertices: the centre plus 32 on the rim, joined by 32 facets.
	/// </summary>
	private int _HorizontalSegments = 32;

	public Disc() { }

	public Disc(SPoint3D center, SPoint3D vx, SPoint3D vy) {
		Create(center, vx, vy);
	}

	//! Geometry Overrides
	public override int Dimension { get { return 2; } }
	/// <summary>
	/// Returns 1 only for a null disc, one with both radius vectors zero such as Null.
	/// </summary>
	public override int IsEmpty() { return IsNull ? 1 : 0; }
	public override int IsSimple() { return 1; }

	/// <summary>
	/// The setter rebuilds at once. Regenerate needs at least one segment, because the closing
	/// facet always reads Vertices[1].
	/// </summary>
	public int HorizontalSegments { get { return _HorizontalSegments; } set { _HorizontalSegments = value; Regenerate(); } }

	public void Regenerate() {
		// The indexing below assumes the centre lands at Vertices[0] and rim point k at
		// Vertices[k+1].
		Clear();
		int x, y, i;
		var sinks = new double[_HorizontalSegments];
		var cosks = new double[_HorizontalSegments];
		// Cache the sines and cosines
		for (x = 0; x < _HorizontalSegments; x++) {
			// Example: with 32 segments, x=8 gives k=π/2, so that rim point is centre + vy.
			var k = 2 * Math.PI * x / _HorizontalSegments;
			sinks[x] = Math.Sin(k);
			cosks[x] = Math.Cos(k);
		}
		AddVertex(_BasePoint);
		for (y = 0; y < _HorizontalSegments; y++) {
			AddVertex(_BasePoint + (_Vx * cosks[y] + _Vy * sinks[y]));
		}
		for (i = 0; i < _HorizontalSegments - 1; i++) {
			// Fan triangles: i=0 gives (centre, rim 0, rim 1), and the last pass gives (centre,
			// rim N-2, rim N-1).
			AddFacet(Vertices[0], Vertices[i + 1], Vertices[1 + i + 1]);
		}
		// The closing triangle joins the last rim vertex back to the first; with 32 segments it is
		// (Vertices[0], Vertices[32], Vertices[1]).
		AddFacet(Vertices[0], Vertices[1 + _HorizontalSegments - 1], Vertices[1]);
	}

	//! Create a Disc from the center and the x & y radius vectors.
	public void Create(SPoint3D center, SPoint3D vx, SPoint3D vy) {
		_BasePoint = center;
		_Vx = vx;
		_Vy = vy;
		Regenerate();
	}

	public override SPoint3D BasePoint3D {
		get { return _BasePoint; }
		set { _BasePoint = value; Regenerate(); }
	}
	public override SPoint3D Vx3D {
		get { return _Vx; }
		set { _Vx = value; Regenerate(); }
	}
	public override SPoint3D Vy3D {
		get { return _Vy; }
		set { _Vy = value; Regenerate(); }
	}

	//! Area
	public override double Area() { return base.Area(); }
	/// <summary>
	/// Returns the centre point itself rather than a centroid computed from the facets.
	/// </summary>
	public override Geometry Centroid() { return MakeSame(new PointZ(_BasePoint)); }
	public override Geometry PointOnSurface() { return base.PointOnSurface(); }
	public override GeometryTypeCode GeometryCode { get { return GeometryTypeCode.DISC; } }
	public override void Read(BinaryReader rr) {
		var r = new OGCBinaryReader(rr, false);
		// The geometry is read before the attributes, mirroring the order that Write uses.
		ReadOGC(r);
		r.ReadAttributes(this);
	}
	public override void ReadOGC(OGCBinaryReader r) {
		// The fields are read in the order WriteOGC writes them: centre, vx, vy. Facets are not
		// stored, so they are rebuilt here.
		r.ExpectGeometryTypeCode(GeometryCode);
		_BasePoint.Read(r);
		_Vx.Read(r);
		_Vy.Read(r);
		Regenerate();
	}
	public override void Write(BinaryWriter ww) {
		var w = new OGCBinaryWriter(ww);
		WriteOGC(w);
		w.WriteAttributes(this);
	}
	/// <summary>
	/// The segment count is not written, so a disc that is read back keeps its instance's count, 32
	/// by default.
	/// </summary>
	public override void WriteOGC(OGCBinaryWriter w) {
		w.WriteGeometryTypeCode(GeometryCode);
		_BasePoint.Write(w);
		_Vx.Write(w);
		_Vy.Write(w);
	}
	public override bool IsNull { get { return _Vx == SPoint3D.Zero && _Vy == SPoint3D.Zero; } }
	public override void FromString(StringParser sp) {
		// The expected text is the type code, then "(", centre, ",", vx, ",", vy, ")". Each token
		// that is missing raises an exception naming the part it expected.
		if (!sp.PassGeoCode(GeometryType)) throw new SpatialVUException("Expected '" + GeometryType + "' in Disc representation");
		if (!sp.Pass("(")) throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in Disc representation");
		if (!_BasePoint.FromString(sp)) throw new SpatialVUException("Expected center in " + GeometryType + " representation");
		if (!sp.Pass(",")) throw new SpatialVUException("Expected ',' after center in " + GeometryType + " representation");
		if (!_Vx.FromString(sp)) throw new SpatialVUException("Expected X Radius vector in " + GeometryType + " representation");
		if (!sp.Pass(",")) throw new SpatialVUException("Expected ',' after X Radius vector in " + GeometryType + " representation");
		if (!_Vy.FromString(sp)) throw new SpatialVUException("Expected Y Radius vector in " + GeometryType + " representation");
		if (!sp.Pass(")")) throw new SpatialVUException("Expected ')' in " + GeometryType + " representation");
		Regenerate();
	}
	public override void ToStringBuilder(StringBuilder sb) {
		// Writes the same layout FromString parses, so a text round trip keeps the centre and
		// vectors but not the segment count.
		sb.Append(GeometryType + "(");
		_BasePoint.ToStringBuilder(sb, " ");
		sb.Append(',');
		_Vx.ToStringBuilder(sb, " ");
		sb.Append(',');
		_Vy.ToStringBuilder(sb, " ");
		sb.Append(')');
	}
	public new static Disc Parse(string s) {
		var sp = new StringParser(s);
		var b = new Disc();
		b.FromString(sp);
		return b;
	}
	/// <summary>
	/// A new disc is built on each call, not a shared instance.
	/// </summary>
	public new static Disc Null { get { return new Disc(); } }
	public override Geometry Clone() {
		var g = new Disc();
		// Create copies only the centre and vectors, so the clone is built with the default
		// segment count.
		g.Create(_BasePoint, _Vx, _Vy);
		return MakeSame(g);
	}
	public override string ToString() {
		var sb = new StringBuilder();
		ToStringBuilder(sb);
		return sb.ToString();
	}
	public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list) {
		return base.Hook(px, py, tx, tolerance, list);
	}
	public override void TransformInPlace(AffineTransform tx) {
		base.TransformInPlace(tx);
		tx.ApplyTo(ref _BasePoint);
		tx.ApplyZeroRelative(ref _Vx);
		tx.ApplyZeroRelative(ref _Vy);
	}
	public override Geometry Transform(AffineTransform tx) {
		// The work is done on a clone, so this disc is left unchanged.
		var g = Clone();
		g.TransformInPlace(tx);
		return g.BaseObject();
	}
	public override Geometry Boundary() { return base.Boundary(); }
	public override Geometry Intersection(Geometry rhs) { return base.Intersection(rhs); }
	public override Geometry Difference(Geometry rhs) { return base.Difference(rhs); }
	public override Geometry Union(Geometry rhs) { return base.Union(rhs); }
	public override Geometry SymmetricDifference(Geometry rhs) { return base.SymmetricDifference(rhs); }
	public override Geometry Buffer(double d) { return base.Buffer(d); }
	/// <summary>
	/// Returns this instance itself, not a copy.
	/// </summary>
	public override Geometry ConvexHull() { return this; }
	public override int Equals(Geometry rhs) { return base.Equals(rhs); }
	public override int Disjoint(Geometry rhs) { return base.Disjoint(rhs); }
	public override int Touches(Geometry rhs) { return base.Touches(rhs); }
	public override int Within(Geometry rhs) { return base.Within(rhs); }
	public override int Overlaps(Geometry rhs) { return base.Overlaps(rhs); }
	public override int Crosses(Geometry rhs) { return base.Crosses(rhs); }
	public override int Intersects(Geometry rhs) { return base.Intersects(rhs); }
	public override int Contains(Geometry rhs) { return base.Contains(rhs); }
	public override int Relate(Geometry rhs, string patternMatrix) { return base.Relate(rhs, patternMatrix); }
	public override string Relation(Geometry rhs) { return base.Relation(rhs); }
	public override double Distance(Geometry rhs) { return base.Distance(rhs); }
}
