using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Data.SqlTypes;
using System.ComponentModel;

namespace BrireLix.Spatial.SqlServer
{
#region AtomAxesTypes

	/// <summary>
	/// Representation of a local 3D coordinate axes
	/// </summary>
	///
	/// <remarks>
	/// <para>
	/// The local coordinate system is given by specifying a vector for each of the axes, X, Y, and Z, 
	/// along with the vector for the origin of the axes, all in the coordinate system of the containing object.
	/// </para>
	/// </remarks>
	[Serializable]
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Axes : IBinarySerialize, INullable
	{
		#region Invariants
		private SPoint3D _Origin;
		private SPoint3D _XAxis = new SPoint3D(1, 0, 0);
		private SPoint3D _YAxis = new SPoint3D(0, 1, 0);
		private SPoint3D _ZAxis = new SPoint3D(0, 0, 1);
		/// <summary>
		/// These hold the squared lengths of the axis vectors, used as divisors in Map. Every axis
		/// setter and every load path must recompute them, or Map will use stale scales.
		/// </summary>
		private double _Xlen = 1;
		private double _Ylen = 1;
		private double _Zlen = 1;
		#endregion // Invariants

		public Axes()
		{
		}

		/// <summary>
		/// The null axes has every component null; IsNull tests all four components.
		/// </summary>
		private static readonly Axes _Null = new Axes { Origin = SPoint3D.Null, XAxis = SPoint3D.Null, YAxis = SPoint3D.Null, ZAxis = SPoint3D.Null };

		/// <summary>
		/// Standard axes - XAxis="x 1 0 0", YAxis="y 0 1 0", ZAxis="z 0 0 1", Origin="o 0 0 0" 
		/// </summary>
		public static readonly Axes Standard = new Axes();

		/// <summary>
		/// The point in the external coordinate system that the origin of these axes maps onto
		/// </summary>
		public SPoint3D Origin
		{
			get { return _Origin; }
			set { _Origin = value; }
		}

		/// <summary>
		/// The vector in the external coordinate system onto which the X axis of these axes maps onto
		/// </summary>
		public SPoint3D XAxis
		{
			get { return _XAxis; }
			set { _XAxis = value; _Xlen = _XAxis.LengthSquared(); }
		}

		/// <summary>
		/// The vector in the external coordinate system onto which the Y axis of these axes maps onto
		/// </summary>
		public SPoint3D YAxis
		{
			get { return _YAxis; }
			set { _YAxis = value; _Ylen = _YAxis.LengthSquared(); }
		}

		/// <summary>
		/// The vector in the external coordinate system onto which the Z axis of these axes maps onto
		/// </summary>
		public SPoint3D ZAxis
		{
			get { return _ZAxis; }
			set { _ZAxis = value; _Zlen = _ZAxis.LengthSquared(); }
		}

		/// <summary>
		/// Returns a text representation of this axes
		/// </summary>
		public string AsText()
		{
			return ToString();
		}

		/// <summary>
		/// Create a copy of this axes
		/// </summary>
		/// <returns>New axes</returns>
		public Axes Copy()
		{
			// This goes through the property setters so that the squared lengths are recomputed.
			return new Axes { Origin = _Origin, XAxis = _XAxis, YAxis = _YAxis, ZAxis = _ZAxis };
		}

		/// <summary>
		/// Assign the value of another axes
		/// </summary>
		/// <param name="rhs">Other axes</param>
		public void Copy(Axes rhs)
		{
			_Origin = rhs._Origin;
			_XAxis = rhs._XAxis;
			_YAxis = rhs._YAxis;
			_ZAxis = rhs._ZAxis;
			_Xlen = _XAxis.LengthSquared();
			_Ylen = _YAxis.LengthSquared();
			_Zlen = _ZAxis.LengthSquared();
		}

		/// <summary>
		/// Produces a new <see cref="Axes"/> value from a string representation
		/// </summary>
		/// <param name="s">Textual representation of the axes</param>
		/// <returns>Axes specified</returns>
		public static Axes Parse(SqlString s)
		{
			StringParser sp = new StringParser(s.Value);
			Axes result = new Axes();
			result.FromString(sp);
			return result;
		}

		/// <summary>
		/// The text form is origin, XAxis, YAxis and an optional ZAxis. When ZAxis is left out it
		/// becomes the zero vector, which is the same convention ToStringBuilder uses when it omits
		/// a zero-length Z axis.
		/// </summary>
		internal void FromString(StringParser sp)
		{
			if (sp.Pass("null"))
			{
				Copy(Null);
				return;
			}
			_Origin.FromString(sp);

			if (!sp.Pass(","))
				throw new SpatialVUException("Expected ',' after origin");

			if (!_XAxis.FromString(sp))
				throw new SpatialVUException("Expected XAxis after origin");

			if (!sp.Pass(","))
				throw new SpatialVUException("Expected ',' after XAxis");

			if (!_YAxis.FromString(sp))
				throw new SpatialVUException("Expected YAxis after XAxis");


			if (sp.Pass(","))
			{
				if (!_ZAxis.FromString(sp))
					throw new SpatialVUException("Expected ZAxis after YAxis");
			}
			else
			{
				_ZAxis = new SPoint3D();
			}

			_Xlen = _XAxis.LengthSquared();
			_Ylen = _YAxis.LengthSquared();
			_Zlen = _ZAxis.LengthSquared();
		}

		/// <summary>
		/// Returns a null <see cref="Axes"/> value
		/// </summary>
		[Browsable(false)]
		public static Axes Null
		{
			get { return _Null; }
		}

		/// <summary>
		/// Returns a text representation of this axes
		/// </summary>
		/// <returns>String</returns>
		public override string ToString()
		{
			StringBuilder sb = new StringBuilder();
			ToStringBuilder(sb);
			return sb.ToString();
		}

		public void ToStringBuilder(StringBuilder sb)
		{
			if (IsNull)
			{
				sb.Append("null");
				return;
			}
			_Origin.ToStringBuilder(sb, " ");
			sb.Append(", ");
			_XAxis.ToStringBuilder(sb, " ");
			sb.Append(", ");
			_YAxis.ToStringBuilder(sb, " ");
			// A Z axis with zero length is not written, so that parsing the text again gives back
			// the same zero Z axis.
			if (_ZAxis.Length() != 0.0) // zero-length z axis in axes == no z axis
			{
				sb.Append(", ");
				_ZAxis.ToStringBuilder(sb, " ");
			}
		}


		/// <summary>
		/// Read the binary form of an axes from a stream
		/// </summary>
		/// <param name="r">A BinaryReader stream</param>
		public void Read(BinaryReader r)
		{
			_Origin.Read(r);
			_XAxis.Read(r);
			_YAxis.Read(r);
			_ZAxis.Read(r);
			_Xlen = _XAxis.LengthSquared();
			_Ylen = _YAxis.LengthSquared();
			_Zlen = _ZAxis.LengthSquared();
		}

		/// <summary>
		/// Write out the binary form of this axes to a stream
		/// </summary>
		/// <param name="w">A BinaryWriter stream</param>
		public void Write(BinaryWriter w)
		{
			_Origin.Write(w);
			_XAxis.Write(w);
			_YAxis.Write(w);
			_ZAxis.Write(w);
		}

		/// <summary>
		/// Is this object equal to the null axes
		/// </summary>
		[Browsable(false)]
		public bool IsNull
		{
			get { return _Origin.IsNull && _XAxis.IsNull && _YAxis.IsNull && _ZAxis.IsNull; }
		}
		/// <summary>
		/// Transform this axes from one coordinate system to another
		/// </summary>
		/// <param name="oldSrid">The spatial reference identifer for the current coordinate system of this Axes</param>
		/// <param name="newSrid">The spatial reference identifier for the desired coordinate system of this Axes</param>
		/// <returns>A new Axes in the new coordinate system</returns>
		public Axes TransformCoordinates(int oldSrid, int newSrid)
		{
			// When the SRIDs match, the same instance is returned rather than a copy, so callers
			// must not modify the result.
			if (oldSrid == newSrid)
				return this;
			return Transform(new CoordinateTransformation(oldSrid, newSrid));
		}

		public Axes Transform(CoordinateTransformation tx)
		{
			if (tx == null)
				return this;
			return new Axes
			{
				Origin = tx.Transform3D(_Origin),
				XAxis = tx.Transform3D(_XAxis),
				YAxis = tx.Transform3D(_YAxis),
				ZAxis = tx.Transform3D(_ZAxis)
			};
		}

		/// <summary>
		/// Map a point from another coordinate system to one relative to these axes
		/// </summary>
		/// <param name="pt">The point in the source coordinate system</param>
		/// <returns>The point relative to these axes</returns>
		public SPoint3D Map(SPoint3D pt)
		{
			pt -= _Origin;  // make relative to origin
			return new SPoint3D(pt.Dot(_XAxis) / _Xlen, pt.Dot(_YAxis) / _Ylen, _Zlen == 0.0 ? 0.0 : pt.Dot(_ZAxis) / _Zlen);
		}

		/// <summary>
		/// Map a point from a local coordinate system into the coordinate system of the Origin and axes.
		/// </summary>
		/// <param name="pt">The point in the local coordinate system</param>
		/// <returns>The point relative to the external coordinate system</returns>
		public SPoint3D UnMap(SPoint3D pt)
		{
			return _Origin + _XAxis * pt.X + _YAxis * pt.Y + _ZAxis * pt.Z;
		}

		/// <summary>
		/// Map a point from a local coordinate system into the coordinate system of the Origin and axes.
		/// </summary>
		/// <param name="x">The x value in the local coordinate system</param>
		/// <param name="y">The y value in the local coordinate system</param>
		/// <param name="z">The z value in the local coordinate system</param>
		/// <returns>The point relative to the external coordinate system</returns>
		public SPoint3D UnMapXYZ(double x, double y, double z)
		{
			return _Origin + _XAxis * x + _YAxis * y + _ZAxis * z;
		}

		/// <summary>
		/// Create axes from values for origin and axes
		/// </summary>
		/// <param name="origin">The origin</param>
		/// <param name="xAxis">The unmapped value of the x axis</param>
		/// <param name="yAxis">The unmapped value of the y axis</param>
		/// <param name="zAxis">The unmapped value of the z axis</param>
		/// <returns>An Axes value for the same values</returns>
		public static Axes FromOriginVXVYVZ(SPoint3D origin, SPoint3D xAxis, SPoint3D yAxis, SPoint3D zAxis)
		{
			return new Axes { Origin = origin, XAxis = xAxis, YAxis = yAxis, ZAxis = zAxis };
		}

		public BoundingBox GetListBounds(IEnumerable<Geometry> lst)
		{
			BoundingBox res = BoundingBox.Null;
			foreach (Geometry g in lst)
			{
				res.UnionWithBox(GetBounds(g));
			}
			return res;
		}

		/// <summary>
		/// Gives the bounds in local coordinates. Geometries that expose neither vertex interface
		/// leave the result as the null box.
		/// </summary>
		public BoundingBox GetBounds(Geometry g)
		{
			BoundingBox res = BoundingBox.Null;
			IVertexEnumerable ive = g.BaseObject() as IVertexEnumerable;
			if (ive != null) {
				foreach (var p in ive.Vertices) {
					res.UnionWithSPoint3D(Map(p));
				}
			}
			else if (g.BaseObject() is IVertexEnumerable2D) {
				IVertexEnumerable2D ive2d = (IVertexEnumerable2D)g.BaseObject();
				foreach (var p in ive2d.Vertices2D) {
					// 2D vertices are lifted to 3D before they are mapped.
					res.UnionWithSPoint3D(Map(p.Project3D()));
				}
			}
			return res;
		}
	}

#endregion // AtomAxesTypes

}
