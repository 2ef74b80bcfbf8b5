/*
 * Models an axis-aligned 3D block from a centre point and three full edge lengths, so each face
 * lies half a size from the centre. Setters and the binary read call MakeDirty after changing
 * fields, and ComputeBounds derives the bounds from the centre and half sizes. Set operations,
 * hooking, relations and distance are delegated to the Box3D that ToSurface builds. Binary form is
 * the geometry code, the centre and three doubles, followed by attributes. Text form is the type
 * name, then the centre, a comma and the three sizes in parentheses.
 */
using System;
using System.Text;

using System.Data.SqlTypes;

namespace BrireLix.Spatial.SqlServer
{
	[Serializable]
	public sealed partial class BlockZ : BoundedGeometry, IVertexEnumerable, IVertexSnapable, IVertexEditable
	{
		#region Invariants
		/// <summary>
		/// Centre of the block; every corner, bound and projection is offset from it by half of
		/// each size.
		/// </summary>
		private SPoint3D _CenterPoint;
		/// <summary>
		/// Full edge length along X, not a half-width; the same holds for the Y and Z sizes.
		/// </summary>
		private double _XSize;
		private double _YSize;
		private double _ZSize;
		#endregion // Invariants

		public BlockZ()
		{
		}

		/// <summary>
		/// Stores the values directly without calling MakeDirty.
		/// </summary>
		public BlockZ(SPoint3D centre, double xSize, double ySize, double zSize)
		{
			_CenterPoint = centre; _XSize = xSize; _YSize = ySize; _ZSize = zSize;
		}

		public SPoint3D CenterPoint
		{
			get { return _CenterPoint; }
			set { _CenterPoint = value; MakeDirty(); }
		}

		public double XSize
		{
			get { return _XSize; }
			set { _XSize = value; MakeDirty(); }
		}

		public double YSize
		{
			get { return _YSize; }
			set { _YSize = value; MakeDirty(); }
		}

		public double ZSize
		{
			get { return _ZSize; }
			set { _ZSize = value; MakeDirty(); }
		}

		public override int Dimension
		{
			get { return 3; }
		}

		/// <summary>
		/// Returns 1 only when all three sizes are zero.
		/// </summary>
		public override int IsEmpty()
		{
			return IsNull ? 1 : 0;
		}

		public override int IsSimple()
		{
			return 1;
		}

		public override double Area()
		{
			// Total area of the six faces, e.g. sizes 1, 2, 3 give 2 × (2 + 6 + 3) = 22.
			return 2.0 * (_XSize * _YSize + _YSize * _ZSize + _XSize * _ZSize);
		}

		public override double Volume()
		{
			return _XSize * _YSize * _ZSize;
		}

		public override double Length()
		{
			// Sum of all twelve edges, four per axis, e.g. sizes 1, 2, 3 give 4 × 6 = 24.
			return 4.0 * (_XSize + _YSize + _ZSize);
		}

		public override Geometry Centroid()
		{
			return MakeSame(new PointZ(_CenterPoint));
		}

		public override Geometry PointOnSurface()
		{
			// Centre of the +X face, e.g. centre (0,0,0) with XSize 2 gives (1,0,0).
			return MakeSame(new PointZ(_CenterPoint + new SPoint3D(_XSize / 2.0, 0, 0)));
		}

		public override GeometryTypeCode GeometryCode
		{
			get { return GeometryTypeCode.BLOCK_Z; }
		}

		public override void Read(System.IO.BinaryReader rr)
		{
			OGCBinaryReader r = new OGCBinaryReader(rr, false);
			// Geometry fields are read before attributes, matching the order Write uses.
			ReadOGC(r);

			r.ReadAttributes(this);
		}

		public override void ReadOGC(OGCBinaryReader r)
		{
			// Checks the type code first, so a stream holding another geometry type is rejected
			// before any field is overwritten.
			r.ExpectGeometryTypeCode(GeometryCode);
			_CenterPoint.Read(r);
			_XSize = r.ReadDouble();
			_YSize = r.ReadDouble();
			_ZSize = r.ReadDouble();
			// Fields were assigned directly rather than through the setters, so MakeDirty is
			// called once here.
			MakeDirty();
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
			_CenterPoint.Write(w);
			w.Write(_XSize);
			w.Write(_YSize);
			w.Write(_ZSize);
		}

		public override bool IsNull
		{
			// Only the sizes decide nullness; the centre is ignored, so a zero-size block anywhere
			// counts as null.
			get { return _XSize == 0 && _YSize == 0 && _ZSize == 0; }
		}

		public override void FromString(StringParser sp)
		{
			// Fields are filled in place as each token is parsed, so a throw part way leaves
			// earlier fields already changed.
			if (!sp.PassGeoCode(GeometryType))
				throw new SpatialVUException("Expected '" + GeometryType + "' in BlockZ representation");

			if (!sp.Pass("("))
				throw new SpatialVUException("Expected '(' after '" + GeometryType + "' in BlockZ representation");

			if (!_CenterPoint.FromString(sp))
				throw new SpatialVUException("Expected centre point in BlockZ representation");

			if (!sp.Pass(","))
				throw new SpatialVUException("Expected ',' after centre point in BlockZ representation");

			// The three sizes follow a single comma, with no commas between them, matching what
			// ToStringBuilder writes.
			if (!sp.PassDouble(ref _XSize))
				throw new SpatialVUException("Expected X size after comma in BlockZ representation");

			if (!sp.PassDouble(ref _YSize))
				throw new SpatialVUException("Expected Y size after X size in BlockZ representation");

			if (!sp.PassDouble(ref _ZSize))
				throw new SpatialVUException("Expected Z size after Y size in BlockZ representation");

			if (!sp.Pass(")"))
				throw new SpatialVUException("Expected ')' at end of BlockZ representation");
		}

		public override void ToStringBuilder(StringBuilder sb)
		{
			sb.Append(GeometryType + "(");
			_CenterPoint.ToStringBuilder(sb, " ");
			sb.Append(',');
			sb.Append(_XSize);
			sb.Append(' ');
			sb.Append(_YSize);
			sb.Append(' ');
			sb.Append(_ZSize);
			sb.Append(')');
		}

		public static BlockZ Parse(string s)
		{
			StringParser sp = new StringParser(s);
			BlockZ result = new BlockZ();
			result.FromString(sp);
			return result;
		}

		public override Geometry Clone()
		{
			// The copy takes the centre and sizes and passes through MakeSame, as Centroid and the
			// other derived results do.
			return MakeSame(new BlockZ(_CenterPoint, _XSize, _YSize, _ZSize));
		}

		public static BlockZ Null
		{
			// Returns a fresh instance on each call, so changing one result does not affect the
			// next.
			get { return new BlockZ(); }
		}

		public override bool ComputeBounds()
		{
			// E.g. centre X 10 and XSize 4 give X bounds 8 to 12. The bounds are marked non-empty
			// even when all sizes are zero, and the method returns true in every case.
			_Bounds.Lower = new SPoint3D(_CenterPoint.X - _XSize / 2.0, _CenterPoint.Y - _YSize / 2.0, _CenterPoint.Z - _ZSize / 2.0);
			_Bounds.Upper = new SPoint3D(_CenterPoint.X + _XSize / 2.0, _CenterPoint.Y + _YSize / 2.0, _CenterPoint.Z + _ZSize / 2.0);
			_Bounds.Empty = false;
			return true;
		}

		public override Geometry Boundary()
		{
			// Reports the boundary as Geometry.Null wrapped by MakeSame.
			return this.MakeSame(Geometry.Null);
		}

		/// <summary>
		/// Hooks only when both Visible and Selectable are set. It hooks the surface into a scratch
		/// list and then adds one descriptor for this block, using the first hit's distance and
		/// position.
		/// </summary>
		public override bool Hook(double px, double py, PerspectiveTransform tx, double tolerance, HookList list)
		{
			if (Visible && Selectable)
			{
				HookList hl = new HookList();
				if (ToSurface().Hook(px, py, tx, tolerance, hl))
				{
					list.Add(new HookDescriptor(this, hl[0].Distance, hl[0].HookPosition));
					return true;
				}
			}
			return false;
		}

		public override void TransformInPlace(AffineTransform tx)
		{
			// Only the centre is transformed; the sizes stay as they were, so the block stays
			// axis-aligned with the same extents.
			_CenterPoint = tx.Apply(_CenterPoint);
			MakeDirty();
		}

		public override Geometry Transform(AffineTransform tx)
		{
			Geometry c = Clone();
			c.TransformInPlace(tx);
			// Transforms a clone, so this block is left unchanged, and returns the clone's base
			// object.
			return c.BaseObject();
		}

		public override Geometry ToSurface()
		{
			// Box3D is given the minimum corner followed by the three sizes, e.g. centre (0,0,0)
			// and sizes 2, 4, 6 give corner (-1,-2,-3).
			return new Box3D(_CenterPoint.X - _XSize / 2, _CenterPoint.Y - _YSize / 2, _CenterPoint.Z - _ZSize / 2, _XSize, _YSize, _ZSize);
		}

		public override Geometry Intersection(Geometry rhs)
		{
			return ToSurface().Intersection(rhs);
		}

		public override Geometry Difference(Geometry rhs)
		{
			return ToSurface().Difference(rhs);
		}

		public override Geometry Union(Geometry rhs)
		{
			return ToSurface().Union(rhs);
		}

		public override Geometry SymmetricDifference(Geometry rhs)
		{
			return ToSurface().SymmetricDifference(rhs);
		}

		public override Geometry Buffer(double d)
		{
			// Each full size grows by 2d, so every face moves out by d, e.g. XSize 4 with d 1
			// gives 6; a negative d shrinks the block.
			return MakeSame(new BlockZ(_CenterPoint, _XSize + 2 * d, _YSize + 2 * d, _ZSize + 2 * d));
		}

		public override int Equals(Geometry rhs)
		{
			// The base check runs first, then rhs is brought into this SRID, and centre and sizes
			// must match exactly with no tolerance.
			if (base.Equals(rhs) == 0)
				return 0;
			rhs = rhs.TransformCoordinates(SRID);
			BlockZ b = rhs as BlockZ;
			if (b == null)
				return 0;
			if (b._CenterPoint != _CenterPoint)
				return 0;
			if (b._XSize != _XSize || b._YSize != _YSize || b._ZSize != _ZSize)
				return 0;
			return 1;
		}

		public override int Intersects(Geometry rhs)
		{
			return ToSurface().Intersects(rhs);
		}

		public override int Contains(Geometry rhs)
		{
			return ToSurface().Contains(rhs);
		}

		public override string Relation(Geometry rhs)
		{
			return ToSurface().Relation(rhs);
		}

		public override double Distance(Geometry rhs)
		{
			return ToSurface().Distance(rhs);
		}

		public System.Collections.Generic.IEnumerable<SPoint3D> Vertices
		{
			get
			{
				// Bottom face (minimum Z) first in the order (-,-), (+,-), (+,+), (-,+) in X and
				// Y, then the top face in the same order; eight points, matching VertexCount.
				yield return new SPoint3D(_CenterPoint.X - _XSize / 2, _CenterPoint.Y - _YSize / 2, _CenterPoint.Z - _ZSize / 2);
				yield return new SPoint3D(_CenterPoint.X + _XSize / 2, _CenterPoint.Y - _YSize / 2, _CenterPoint.Z - _ZSize / 2);
				yield return new SPoint3D(_CenterPoint.X + _XSize / 2, _CenterPoint.Y + _YSize / 2, _CenterPoint.Z - _ZSize / 2);
				yield return new SPoint3D(_CenterPoint.X - _XSize / 2, _CenterPoint.Y + _YSize / 2, _CenterPoint.Z - _ZSize / 2);
				yield return new SPoint3D(_CenterPoint.X - _XSize / 2, _CenterPoint.Y - _YSize / 2, _CenterPoint.Z + _ZSize / 2);
				yield return new SPoint3D(_CenterPoint.X + _XSize / 2, _CenterPoint.Y - _YSize / 2, _CenterPoint.Z + _ZSize / 2);
				yield return new SPoint3D(_CenterPoint.X + _XSize / 2, _CenterPoint.Y + _YSize / 2, _CenterPoint.Z + _ZSize / 2);
				yield return new SPoint3D(_CenterPoint.X - _XSize / 2, _CenterPoint.Y + _YSize / 2, _CenterPoint.Z + _ZSize / 2);
			}
		}

		public override Geometry TransformCoordinates(int newSrid)
		{
			// When the SRID already matches, this same object is returned rather than a copy.
			if (_SRID == newSrid)
				return this;

			CoordinateTransformation tx = new CoordinateTransformation(_SRID, newSrid);
			return TransformCoordinateSystem(tx);
		}


		public override void TransformCoordinatesInPlace(int newSrid)
		{
			if (_SRID == newSrid)
				return;
			CoordinateTransformation tx = new CoordinateTransformation(_SRID, newSrid);
			TransformCoordinateSystemInPlace(tx);
		}

		public override Geometry TransformCoordinateSystem(CoordinateTransformation tx)
		{
			// Only the centre goes through the coordinate transformation; the sizes keep their
			// values.
			BlockZ res = new BlockZ(tx.Transform3D(_CenterPoint), _XSize, _YSize, _ZSize);
			return this.MakeSame(res);
		}

		public override void TransformCoordinateSystemInPlace(CoordinateTransformation tx)
		{
			_CenterPoint = tx.Transform3D(_CenterPoint);
			MakeDirty();
		}

		public override int VertexCount
		{
			get { return 8; }
		}

		public System.Collections.Generic.IEnumerable<System.Collections.Generic.IEnumerable<SPoint3D>> SnapableVertices
		{
			// One group holding all eight corners, so they snap as a single set.
			get { yield return Vertices; }
		}

		/// <summary>
		/// Allows BlockZ to be edited as a feature with a single vertex
		/// </summary>
		public int EditableVertexCount
		{
			get { return 1; }
		}

		/// <summary>
		/// Get the centre point of the block.
		/// </summary>
		/// <param name="index">Index of the vertex, not used</param>
		public SPoint3D GetEditableVertex(int index)
		{
			// The index is ignored, because the centre is the only editable vertex.
			return _CenterPoint;
		}

		/// <summary>
		/// Set a vertex
		/// </summary>
		/// <param name="val">Vertex value</param>
		/// <param name="index">Index</param>
		public bool SetEditableVertex(SPoint3D val, int index)
		{
			// Goes through the CenterPoint setter so MakeDirty runs; it returns true for any
			// index.
			this.CenterPoint = val; return true;
		}

		/// <summary>
		/// Not possible on a BlockZ as it only has one editable vertex
		/// </summary>
		/// <param name="index">-unused-</param>
		public bool DeleteEditableVertex(int index)
		{
			return false;
		}

		/// <summary>
		/// Not possible on a BlockZ as it only has one editable vertex
		/// </summary>
		/// <param name="val">-unused-</param>
		/// <param name="index">-unused-</param>
		public bool InsertEditableVertexBefore(SPoint3D val, int index)
		{
			return false;
		}

		/// <summary>
		/// Not possible on a BlockZ as it only has one editable vertex
		/// </summary>
		/// <param name="val">-unused-</param>
		/// <param name="index">-unused-</param>
		public bool InsertEditableVertexAfter(SPoint3D val, int index)
		{
			return false;
		}

		/// <summary>
		/// Approximate the 3D Block as a 2D polygon
		/// </summary>
		/// <returns>The 3D Block Z as a polygon</returns>
		public override Geometry Project2D()
		{
			// Footprint in X and Y as a closed ring that repeats its first corner; Z and ZSize are
			// dropped.
			return this.MakeSame(new Polygon(new LineString[] {
			    new LineString(new SPoint2D[] {
				    new SPoint2D(_CenterPoint.X - _XSize / 2, _CenterPoint.Y - _YSize / 2),
				    new SPoint2D(_CenterPoint.X + _XSize / 2, _CenterPoint.Y - _YSize / 2),
				    new SPoint2D(_CenterPoint.X + _XSize / 2, _CenterPoint.Y + _YSize / 2),
				    new SPoint2D(_CenterPoint.X - _XSize / 2, _CenterPoint.Y + _YSize / 2),
				    new SPoint2D(_CenterPoint.X - _XSize / 2, _CenterPoint.Y - _YSize / 2) }) }));
		}
	}
}
