using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.ComponentModel;


namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// 3D Bounding Box
    /// </summary>
    [Serializable]
    [TypeConverter(typeof(BoundingBoxTypeConverter))]
	public struct BoundingBox : IBinarySerialize, INullable
	{
		/// <summary>The axes a sweep can extrude along.</summary>
		public const int SweepAxis_X = 0, SweepAxis_Y = 1, SweepAxis_Z = 2;
		public SPoint3D Lower;
		public SPoint3D Upper;
		public bool		Empty;

		public BoundingBox(SPoint3D lo, SPoint3D up)
		{
			// Min and Max are taken per coordinate, so corners given in any order still give Lower
			// <= Upper on every axis.
			Lower = lo.Min(up);	// swap, if necessary
			Upper = up.Max(lo);
			Empty = false;
		}

		public BoundingBox(double xMin, double yMin, double zMin, double xMax, double yMax, double zMax)
		{
			// Unlike the point constructor, the arguments are stored as given; a min above its max
			// leaves a box that Contains treats as holding nothing.
			Lower = new SPoint3D(xMin, yMin, zMin);
			Upper = new SPoint3D(xMax, yMax, zMax);
			Empty = false;
		}

		public BoundingBox(IEnumerable<SPoint3D> pts)
		{
			// A box from an empty sequence stays Empty; the first point sets both corners.
			Empty = true;
			Lower = new SPoint3D();
			Upper = new SPoint3D();
			foreach (SPoint3D pt in pts)
				UnionWithSPoint3D(pt);
		}

        [Browsable(false)]
		public PointZ Lowest
		{ 
			get { return new PointZ(Lower); }
		}

        [Browsable(false)]
		public PointZ Highest
		{
			get { return new PointZ(Upper); }
		}

		public string AsText()
		{
			return ToString();
		}

		/// <summary>
		/// Returns as string without 'BOX(' and ')' characters.
		/// </summary>
		public string CoordsToString2D()
		{
            System.Text.StringBuilder s = new System.Text.StringBuilder();
			s.Append(NumberFormatter.ToString(Lower.X));
			s.Append(',');
			s.Append(NumberFormatter.ToString(Lower.Y));
			s.Append(',');
			s.Append(NumberFormatter.ToString(Upper.X));
			s.Append(',');
			s.Append(NumberFormatter.ToString(Upper.Y));
			return s.ToString();
		}

		public string CoordsToString()
		{
            System.Text.StringBuilder s = new System.Text.StringBuilder();
			s.Append(NumberFormatter.ToString(Lower.X));
			s.Append(',');
			s.Append(NumberFormatter.ToString(Lower.Y));
			s.Append(',');
			s.Append(NumberFormatter.ToString(Lower.Z));
			s.Append(',');
			s.Append(NumberFormatter.ToString(Upper.X));
			s.Append(',');
			s.Append(NumberFormatter.ToString(Upper.Y));
			s.Append(',');
			s.Append(NumberFormatter.ToString(Upper.Z));
			return s.ToString();
		}
		///<summary>
		///Creates a copy of this BoundingBox
		///</summary>
		///<returns>A copy of this BoundingBox</returns>
		public BoundingBox Copy()
		{
			BoundingBox b = new BoundingBox();
			b.Lower = Lower;
			b.Upper = Upper;
			b.Empty = Empty;
			return b;
		}

        [Browsable(false)]
		public TinZ Envelope()
		{
			return new Box3D()
			{
				BasePoint3D = Lower,
				Vx3D = new SPoint3D(Upper.X - Lower.X, 0, 0),
				Vy3D = new SPoint3D(0, Upper.Y - Lower.Y, 0),
				Vz3D = new SPoint3D(0, 0, Upper.Z - Lower.Z)
			};
		}

        /// <summary>
        /// Copies the boundaries of a locator to this locator.
        /// </summary>
        /// <param name="rhs">Locator to copy boundaries from.</param>
		public void Copy(BoundingBox rhs)
		{
			Lower = rhs.Lower;
			Upper = rhs.Upper;
			Empty = rhs.Empty;
		}
        /// <summary>
        /// Determines whether this locator contains a specified x, y, z
        /// representations of a point.
        /// </summary>
        /// <param name="pt">SPoint3D.</param>
		public bool Contains(SPoint3D pt)
		{
			// Bounds are inclusive, so a point on a face or corner counts as contained.
			return !Empty && pt >= Lower && pt <= Upper;
		}

		public bool ContainsPoint(SPoint3D pt)
		{
			return Contains(pt);
		}

		public bool Contains(double x, double y, double z)
		{
			// This overload skips the Empty check, so an Empty box still answers from whatever
			// corners it holds.
			return x >= Lower.X && y >= Lower.Y && z >= Lower.Z
				&& x <= Upper.X && y <= Upper.Y && z <= Upper.Z;
		}
        /// <summary>
        /// Determines the width of the bounding box in the X direction.
        /// </summary>
        /// <returns>(Upper.X - Lower.X)</returns>
		public double Width()
		{
			return Upper.X - Lower.X;
		}
        /// <summary>
        /// Determines the height of the bounding box in the Y direction.
        /// </summary>
        /// <returns>(Upper.Y - Lower.Y)</returns>
		public double Height()
		{
			return Upper.Y - Lower.Y;
		}
        /// <summary>
        /// Determines the depth of the bounding box in the Z direction.
        /// </summary>
        /// <returns>(Upper.Z - Lower.Z)</returns>
		public double Depth()
		{
			return Upper.Z - Lower.Z;
		}

        /// <summary>
        /// Determines the maximum length of the bounding box in the X, Y, and Z directions.
        /// </summary>
        public double Size()
        {
            return Math.Max(Width(), Math.Max(Height(), Depth()));
        }

		public bool ContainsCoords(double x, double y, double z)
		{
			return Contains(x, y, z);
		}

        /// <summary>
        /// Determines whether a given locator (rhs) is contained in this locator (boundaries inclusive).
        /// </summary>
        /// <param name="rhs">Locator.</param>
        /// <returns>True if contained, else false.</returns>
		public bool Contains(BoundingBox rhs)
		{
			return !Empty && Contains(rhs.Lower) && Contains(rhs.Upper);
		}

		public bool ContainsBox(BoundingBox rhs)
		{
			return Contains(rhs);
		}
        /// <summary>
        /// Determines whether the boundaries of a locator (rhs) intersects with the boundaries of this locator (boundaries inclusive).
        /// </summary>
        /// <returns>True if the boudaries intesect, else false.</returns>
		public bool Intersects(BoundingBox rhs)
		{
			if (rhs.Empty)
				return false;
			if (Empty)
				return false;
			return (Lower.X <= rhs.Upper.X && rhs.Lower.X <= Upper.X && Lower.Y <= rhs.Upper.Y && rhs.Lower.Y <= Upper.Y && Lower.Z <= rhs.Upper.Z && rhs.Lower.Z <= Upper.Z);
		}

		public double Distance(BoundingBox rhs)
		{
			// Each axis gap is zero when the ranges overlap, so touching or overlapping boxes are
			// at distance 0; the Empty flags are not consulted.
			double dx = 0;
			double dy = 0;
			double dz = 0;
			if (Lower.X <= rhs.Upper.X)
			{
				if (rhs.Lower.X > Upper.X)
					dx = rhs.Lower.X - Upper.X;
			}
			else
			{
		        dx = Lower.X - rhs.Upper.X;
			}
			if (Lower.Y <= rhs.Upper.Y)
			{
				if (rhs.Lower.Y > Upper.Y)
					dy = rhs.Lower.Y - Upper.Y;
			}
			else
			{
				dy = Lower.Y - rhs.Upper.Y;
			}
			if (Lower.Z <= rhs.Upper.Z)
			{
				if (rhs.Lower.Z > Upper.Z)
					dz = rhs.Lower.Z - Upper.Z;
			}
			else
			{
				dz = Lower.Z - rhs.Upper.Z;
			}
			return Math.Sqrt(dx * dx + dy * dy + dz * dz);
		}

		public BoundingBox Shift(SPoint3D direction)
		{
			return new BoundingBox(Lower + direction, Upper + direction);
		}

        /// <summary>
        /// Determines the intersection of a locator(rhs) and the current locator.
        /// </summary>
        /// <param name="rhs">Locator.</param>
        /// <returns>Intersected locator.</returns>
		public BoundingBox Intersect(BoundingBox rhs)
		{
			if (rhs.Empty)
				return BoundingBox.Null;
			if (Empty)
				return BoundingBox.Null;

			BoundingBox b = new BoundingBox();
			b.Lower = Lower;
			b.Upper = Upper;
			// is intersection empty?
			b.Lower.Maximize(rhs.Lower);
			b.Upper.Minimize(rhs.Upper);
			// When the boxes do not overlap on some axis Lower ends above Upper there, which marks
			// the result Empty; the corners are then left as computed.
			b.Empty = !(b.Lower <= b.Upper);
			return b;
		}

        /// <summary>
        /// Determines the union of a locator(rhs) and the current locator.
        /// </summary>
        /// <param name="rhs">Locator.</param>
        /// <returns>Unioned locator.</returns>
		public BoundingBox Union(BoundingBox rhs)
		{
			if (rhs.Empty)
				return this;
			if (Empty)
				return rhs;

			BoundingBox b = new BoundingBox();
			b.Lower = Lower;
			b.Upper = Upper;
			b.Lower.Minimize(rhs.Lower);
			b.Upper.Maximize(rhs.Upper);
			return b;
		}
        /// <summary>
        /// Determines the union of a point (rhs) and the current locator.
        /// </summary>
        /// <param name="rhs">SPoint3D.</param>
        /// <returns>Unioned locator.</returns>
		public BoundingBox UnionPoint(SPoint3D rhs)
		{
			BoundingBox b = new BoundingBox();
			b.Empty = false;
			if (Empty)
			{
				b.Lower = rhs;
				b.Upper = rhs;
			}
			else
			{
				b.Lower = Lower;
				b.Upper = Upper;
				b.Lower.Minimize(rhs);
				b.Upper.Maximize(rhs);
			}
			return b;
		}

		/// <summary>
		/// Bit 0 picks the X half, bit 1 Y and bit 2 Z; a set bit keeps the upper half, so index 5
		/// is the upper-X, lower-Y, upper-Z octant.
		/// </summary>
		public BoundingBox Octant(int index)
		{
			// 000	left, front, bottom
			// 001	right, front, bottom
			// 010	left, back, bottom
			// 011	right, back, bottom
			// 100	left, front, top
			// 101	right, front, top
			// 110	left, back, top
			// 111	right, back, top
			SPoint3D center = (Lower + Upper) / 2;
			SPoint3D mn = Lower;
			SPoint3D mx = Upper;
			if ((index & 0x1) != 0)
				mn.X = center.X;
			else
				mx.X = center.X;
			if ((index & 0x2) != 0)
				mn.Y = center.Y;
			else
				mx.Y = center.Y;
			if ((index & 0x4) != 0)
				mn.Z = center.Z;
			else
				mx.Z = center.Z;
			return new BoundingBox(mn, mx);
		}

		/// <summary>
		/// An already Empty box is not special-cased here; emptiness is recomputed from the new
		/// corners only.
		/// </summary>
		public void IntersectWith(BoundingBox rhs)
		{
			Lower.Maximize(rhs.Lower);
			Upper.Minimize(rhs.Upper);
			Empty = !(Lower <= Upper);
		}

		// static functions - the preferred way to create BoundingBoxes
		///<summary>
		///Creates a box with the given dimensions about the given centre
		///</summary>
		///<param name="pt">Centre</param>
		///<param name="w">Width</param>
		///<param name="h">Height</param>
		///<param name="d">Depth</param>
		///<returns>
		///The constructed boundingbox
		///</returns>
		public static BoundingBox MakeAboutPoint(SPoint3D pt, double w, double h, double d)
		{
			return new BoundingBox(pt.X - w / 2, pt.Y - h / 2, pt.Z - d / 2, pt.X + w / 2, pt.Y + h / 2, pt.Z + d / 2);
		}
        /// <summary>
        /// Creates a locator from the minimum and maximum extents in the X, Y, and Z directions.
        /// </summary>
        /// <param name="xmin">SPoint3D.X</param>
        /// <param name="ymin">SPoint3D.Y</param>
        /// <param name="zmin">SPoint3D.Z</param>
        /// <param name="xmax">Max SPoint3D.X</param>
        /// <param name="ymax">Max SPoint3D.Y</param>
        /// <param name="zmax">Max SPoint3D.Z</param>
		public static BoundingBox MakeFromCoords(double xmin, double ymin, double zmin, double xmax, double ymax, double zmax)
		{
			return new BoundingBox(xmin, ymin, zmin, xmax, ymax, zmax);
		}

		public void UnionWithBox(BoundingBox rhs)
		{
			if (Empty)
			{
				if (!rhs.Empty)
					this = rhs;
			}
			else
			{
				if (rhs.Empty)
					return;
				Lower.Minimize(rhs.Lower);
				Upper.Maximize(rhs.Upper);
			}
			// Recomputes Empty after a merge, so a box whose corners are out of order ends Empty.
			Empty = this.Empty || !(Lower <= Upper);
		}

		public void UnionWithSPoint3D(SPoint3D pt)
		{
			if (Empty)
			{
				Lower = pt;
				Upper = pt;
				Empty = false;
			}
			else
			{
				Lower.Minimize(pt);
				Upper.Maximize(pt);
			}
		}

		public void UnionWithPoint3D(PointZ pt)
		{
			UnionWithSPoint3D(pt.UnderlyingPoint);
		}

		public BoundingBox Subtract(BoundingBox boundingBox)
		{
			// Subtract returns only the bounds of the box difference, so the result can be as
			// large as this box when rhs clips it only partly.
			return this.BoundingSurface().Difference(boundingBox.BoundingSurface()).Bounds();
		}

		///<summary>
		///Gets the bounding surface of this bounding box.
		///</summary>
		///<returns>The boundary of this box</returns>
		public Geometry BoundingSurface()
		{
			return new Box3D(this.Lower, new SPoint3D(Upper.X - Lower.X, 0, 0), new SPoint3D(0, Upper.Y - Lower.Y, 0), new SPoint3D(0, 0, Upper.Z - Lower.Z));
		}
        /// <summary>
        /// Vertex at specifice index
        /// </summary>
        /// <param name="n">index</param>
        /// <returns>Point at index n.</returns>
		public SPoint3D Vertex(int n)
		{
			// Bit 0 of n selects Upper.X, bit 1 Upper.Y and bit 2 Upper.Z, the same layout as
			// Octant; n from 0 to 7 covers all eight corners.
			SPoint3D v = Lower;
			if ((n & 1) != 0)
				v.X = Upper.X;
			if ((n & 2) != 0)
				v.Y = Upper.Y;
			if ((n & 4) != 0)
				v.Z = Upper.Z;
			return v;
		}

		/// <summary>
		/// The extremes of a dot product over a box always fall on corners, so checking the eight
		/// vertices gives the exact projected range.
		/// </summary>
		public void GetDotExtents(SPoint3D vector, out double max, out double min)
		{
			max = vector.Dot(Vertex(0));
			min = max;
			for (int i = 1; i < 8; i++)
			{
				double dp = vector.Dot(Vertex(i));
				max = Math.Max(max, dp);
				min = Math.Min(min, dp);
			}
		}
        /// <summary>
        /// Gets the center of the bounding box.
        /// </summary>
		public SPoint3D Center()
		{
			return (Lower + Upper) / 2;
		}

		public static BoundingBox BoundingBoxFromIndex(string index, double xMin, double yMin, double zMin, double xMax, double yMax, double zMax)
		{
			BoundingBox b = new BoundingBox(new SPoint3D(xMin, yMin, zMin), new SPoint3D(xMax, yMax, zMax));
			// Codes L, U and X and the empty string name no sub-box and return the whole extent;
			// otherwise the leading character is skipped and each digit halves the box.
			if (index.Length == 0)
				return b;
			char category = index[0];
			if (category == 'L' || category == 'U' || category == 'X')
				return b;
			for (int i = 1; i < index.Length; i++)
			{
				// Each digit uses the same bit layout as Octant and must be 0 to 7; ComputeIndex
				// writes exactly these digits.
				int o = (int)(index[i] - '0');
				SPoint3D center = b.Center();
				if ((o & 0x4) != 0)
					b.Lower.Z = center.Z;
				else
					b.Upper.Z = center.Z;
				if ((o & 0x2) != 0)
					b.Lower.Y = center.Y;
				else
					b.Upper.Y = center.Y;
				if ((o & 0x1) != 0)
					b.Lower.X = center.X;
				else
					b.Upper.X = center.X;
			}
			return b;
		}

		public string ComputeIndexOfBounds(int depth, BoundingBox b)
		{
			return ComputeIndex(depth, b.Lower.X, b.Lower.Y, b.Lower.Z, b.Upper.X, b.Upper.Y, b.Upper.Z);
		}

		public string ComputeIndex(int depth, double xMin, double yMin, double zMin, double xMax, double yMax, double zMax)
		{
			BoundingBox b = new BoundingBox(new SPoint3D(xMin, yMin, zMin), new SPoint3D(xMax, yMax, zMax));
			// X means neither corner lies inside the extent, U that the upper one is outside, L
			// that the lower one is outside; only fully contained boxes get an A code with octant
			// digits.
			bool containsLo = b.Contains(Lower);
			bool containsHi = b.Contains(Upper);
			if (!containsHi && !containsLo)
				return "X";
			if (!containsHi)
				return "U";
			if (!containsLo)
				return "L";
			System.Text.StringBuilder result = new System.Text.StringBuilder("A");
			int ix;
			// The code gets at most depth - 1 digits after A; descent stops at the first level
			// where this box straddles a centre plane on any axis.
			for (int l = 1; l < depth; l++)
			{
				SPoint3D center = b.Center();
				ix = 0;
				// A box starting exactly on the centre goes to the upper half, matching Octant,
				// where the upper half starts at the centre.
				if (Lower.X >= center.X)
				{
					if (Upper.X < center.X)
						break;
					ix |= 0x1;
					b.Lower.X = center.X;
				}
				else
				{
					if (Upper.X > center.X)
						break;
					b.Upper.X = center.X;
				}
				if (Lower.Y >= center.Y)
				{
					if (Upper.Y < center.Y)
						break;
					ix |= 0x2;
					b.Lower.Y = center.Y;
				}
				else
				{
					if (Upper.Y > center.Y)
						break;
					b.Upper.Y = center.Y;
				}
				if (Lower.Z >= center.Z)
				{
					if (Upper.Z < center.Z)
						break;
					ix |= 0x4;
					b.Lower.Z = center.Z;
				}
				else
				{
					if (Upper.Z > center.Z)
						break;
					b.Upper.Z = center.Z;
				}
				result.Append(ix.ToString());
			}
			return result.ToString();
		}

        public BoundingBox2D Project()
        {
            // Projection keeps the Empty flag explicitly, since the 2D constructor alone would
            // mark the result non-empty.
            return new BoundingBox2D(this.Lower.Project(), this.Upper.Project()) { Empty = this.Empty };
        }
        ///<summary>
        ///Expands the current bounding box by a fixed amount (allows you to create a larger bounding boundingbox).
        ///</summary>
        ///<remarks>
        ///If a negative expansion amount is used (i.e. -2), the boundingbox size can be reduced, however the center of the bounding box remains the same
        ///</remarks>
        ///<param name="value">Expansion amount</param>
        ///<returns>A new larger bounding box</returns>
        public BoundingBox Expand(double value)
        {
            // Each face moves out by value; a negative value larger than half a side inverts that
            // axis and leaves a box Contains treats as holding nothing.
            BoundingBox b = new BoundingBox(this.Lower.X - value, this.Lower.Y - value, this.Lower.Z - value, this.Upper.X + value, this.Upper.Y + value, this.Upper.Z + value);
            return b;
        }

        ///<summary>
        ///Expands the current bounding box by a factor of the current bounding box size (allows you to create a larger bounding boundingbox).
        ///</summary>
        ///<remarks>
        ///If a negative factor is used (i.e. -0.25), the boundingbox size can be reduced, however the center of the bounding box remains the same
        ///</remarks>
        ///<param name="factor">Expansion factor</param>
        ///<returns>A new larger bounding box</returns>
        public BoundingBox ExpandByFactor(double factor)
        {
            // The factor is halved because it is spread over both sides: factor 0.5 on a 10-wide
            // box moves each face 2.5, giving width 15.
            factor /= 2;
            BoundingBox b = new BoundingBox(this.Lower.X - (this.Width() * factor), this.Lower.Y - (this.Height() * factor), this.Lower.Z - (this.Depth() * factor), this.Upper.X + (this.Width() * factor), this.Upper.Y + (this.Height() * factor), this.Upper.Z + (this.Depth() * factor));
            return b;
        }

        public static BoundingBox Parse(SqlString s)
		{
			StringParser sp = new StringParser(s.Value);
			BoundingBox b = new BoundingBox();
			b.ReadFromParser(sp);
			return b;
		}

		internal void ReadFromParser(StringParser sp)
		{
			// "Empty" is the text form ToStringBuilder writes for an empty box, so parse and print
			// round-trip.
			if (sp.Pass("Empty"))
				Empty = true;
			else
			{
				// A failed lower point is not reported here; the missing comma after it raises the
				// error instead.
				Lower.FromString(sp);
				if (!sp.Pass(","))
					throw new SpatialVUException("Expected ',' after lower point");
				if (!Upper.FromString(sp))
					throw new SpatialVUException("Expected upper point after lower point");
			}
		}

		[Browsable(false)]
		public static BoundingBox Null
		{
			get
			{
				BoundingBox b = new BoundingBox();
				b.Empty = true;
				return b;
			}
		}

        [Browsable(false)]
		public double Volume
		{
			// Volume and Area use the corners without checking Empty.
			get { return Width() * Height() * Depth(); }
		}

        [Browsable(false)]
		public double Area
		{
			get { return (Width() * Height() + Width() * Depth() + Depth() * Height()) * 2; }
		}

		public override string ToString()
		{
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
			ToStringBuilder(sb);
			return sb.ToString();
		}

		public static bool operator==(BoundingBox a, BoundingBox b)
		{
			// Equality compares corners as well as the flag, so two Empty boxes with different
			// leftover corners are unequal.
			return a.Upper == b.Upper && a.Lower == b.Lower
				&& a.Empty == b.Empty;
		}

		public static bool operator!=(BoundingBox a, BoundingBox b)
		{
			return a.Upper != b.Upper || a.Lower != b.Lower
				|| a.Empty != b.Empty;
		}

		// IBinarySerialize

		public byte[] AsBinary()
		{
            System.IO.MemoryStream ms = new System.IO.MemoryStream();
            System.IO.BinaryWriter w = new System.IO.BinaryWriter(ms);
			Write(w);
			w.Flush();
			return ms.ToArray();
		}

		public void FromBinary(byte[] buffer)
		{
            System.IO.MemoryStream ms = new System.IO.MemoryStream(buffer);
            System.IO.BinaryReader r = new System.IO.BinaryReader(ms);
			Read(r);
		}

		public void ToStringBuilder(System.Text.StringBuilder sb)
		{
			if (Empty)
				sb.Append("Empty");
			else
			{
				Lower.ToStringBuilder(sb, " ");
				sb.Append(", ");
				Upper.ToStringBuilder(sb, " ");
			}
		}

		/// <summary>
		/// The binary form holds only the two corners, so Read always yields a non-empty box and an
		/// Empty box does not survive a round trip.
		/// </summary>
		public void Read(System.IO.BinaryReader r)
		{
			Lower.Read(r);
			Upper.Read(r);
			Empty = false;
		}

		public void Write(System.IO.BinaryWriter w)
		{
			Lower.Write(w);
			Upper.Write(w);
		}

		// INullable
        [Browsable(false)]
		public bool IsNull { get { return Empty; } }

        /// <summary>
        /// Determines the BoundingBox based on an Old Spatial Reference IDentification number and a New Spatial Reference IDentification number.
        /// </summary>
        /// <param name="oldSrid">Old SRID</param>
        /// <param name="newSrid">New SRID</param>
		public BoundingBox TransformCoordinates(int oldSrid, int newSrid)
		{
			if (oldSrid == newSrid)
				return this;
			return Transform(new CoordinateTransformation(oldSrid, newSrid));

		}
        /// <summary>
        /// Transforms this BoundingBox to a new CoordinateTransformation object.
        /// </summary>
        /// <param name="tx">CoordinateTransformation</param>
        /// <returns>Transformed locator.</returns>
		public BoundingBox Transform(CoordinateTransformation tx)
		{
			if (tx == null)
				return this;
			// Only the two corners are transformed and re-sorted; a rotating or curved transform
			// can leave parts of the original box outside the result.
			SPoint3D lo = tx.Transform3D(Lower);
			SPoint3D up = tx.Transform3D(Upper);
			return new BoundingBox(lo, up);
		}

        /// <summary>
        /// Maps a point to coordinates relative to the boundaries of this locator.
        /// </summary>
        /// <param name="pt">SPoint3D</param>
		public SPoint3D Map(SPoint3D pt)
		{
			// Maps Lower to (0,0,0) and Upper to (1,1,1); on a box with zero extent on an axis the
			// division gives infinity or NaN there.
			return new SPoint3D((pt.X - Lower.X) / (Upper.X - Lower.X),
				(pt.Y - Lower.Y) / (Upper.Y - Lower.Y),
				(pt.Z - Lower.Z) / (Upper.Z - Lower.Z));
		}
		/// <summary>
		/// Inverse of Map: (0.5, 0.5, 0.5) gives the box centre.
		/// </summary>
		public SPoint3D UnMap(SPoint3D pt)
		{
			return new SPoint3D(Lower.X + pt.X * (Upper.X - Lower.X),
					Lower.Y + pt.Y * (Upper.Y - Lower.Y),
					Lower.Z + pt.Z * (Upper.Z - Lower.Z));
		}

        /// <summary>
        /// Creates a BoundingBox from Lower and Upper SPoint3D parameters.
        /// </summary>
        /// <param name="xMin">Minimum SPoint3D.X</param>
        /// <param name="yMin">Minimum SPoint3D.Y</param>
        /// <param name="zMin">Minimum SPoint3D.Z</param>
        /// <param name="xMax">Maximum SPoint3D.X</param>
        /// <param name="yMax">Maximum SPoint3D.Y</param>
        /// <param name="zMax">Maximum SPoint3D.Z</param>
        /// <returns>BoundingBox</returns>
		static public BoundingBox FromXYZ(double xMin, double yMin, double zMin, double xMax, double yMax, double zMax)
		{
			return new BoundingBox(new SPoint3D(xMin, yMin, zMin), new SPoint3D(xMax, yMax, zMax));
		}

        /// <summary>
        /// Creates a locator from a point (center) and a size in the X, Y, and Z directions.
        /// </summary>
        /// <param name="x">X center</param>
        /// <param name="y">Y center</param>
        /// <param name="z">Z center</param>
        /// <param name="xSize">Size in X direction</param>
        /// <param name="ySize">Size in Y direction</param>
        /// <param name="zSize">Size in Z direction</param>
		static public BoundingBox FromCentrePoint(double x, double y, double z, double xSize, double ySize, double zSize)
		{
			return new BoundingBox(new SPoint3D(x - xSize / 2, y - ySize / 2, z - zSize / 2), new SPoint3D(x + xSize / 2, y + ySize / 2, z + zSize / 2));
		}

        /// <summary>
        /// Determines the (_) multiplier necessary for a point to exist on the plane of intersection.
        /// </summary>
        /// <param name="p">Point</param>
        /// <param name="v">Vector</param>
        /// <param name="mMin">Minimum multiplier</param>
        /// <param name="mMax">Maximum multiplier</param>
		public void GetMultiplierRange(SPoint3D p, SPoint3D v, out double mMin, out double mMax)
		{
			// This is the slab method: each axis with a non-zero direction narrows the parameter
			// range where p + m*v lies between that axis's planes.
			mMin = double.MinValue;
			mMax = double.MaxValue;
			// An axis with zero direction leaves the range unchanged even when p lies outside that
			// slab, so the caller must check that case itself.
			if (v.X != 0)
			{
				double m1 = (Lower.X - p.X) / v.X;
				double m2 = (Upper.X - p.X) / v.X;
				// The two plane parameters are ordered first because a negative direction
				// component swaps which plane is entered first.
				if (m1 < m2)
				{
					if (mMin < m1)
						mMin = m1;
					if (m2 < mMax)
						mMax = m2;
				}
				else
				{
					if (mMin < m2)
						mMin = m2;
					if (m1 < mMax)
						mMax = m1;
				}
			}
			if (v.Y != 0)
			{
				double m1 = (Lower.Y - p.Y) / v.Y;
				double m2 = (Upper.Y - p.Y) / v.Y;
				if (m1 < m2)
				{
					if (mMin < m1)
						mMin = m1;
					if (m2 < mMax)
						mMax = m2;
				}
				else
				{
					if (mMin < m2)
						mMin = m2;
					if (m1 < mMax)
						mMax = m1;
				}
			}
			if (v.Z != 0)
			{
				double m1 = (Lower.Z - p.Z) / v.Z;
				double m2 = (Upper.Z - p.Z) / v.Z;
				if (m1 < m2)
				{
					if (mMin < m1)
						mMin = m1;
					if (m2 < mMax)
						mMax = m2;
				}
				else
				{
					if (mMin < m2)
						mMin = m2;
					if (m1 < mMax)
						mMax = m1;
				}
			}
		}

	}
}
