/*
 * Represents a 3D affine transform as three matrix rows plus an offset, where a point p maps to
 * (Rows[0]·p + Offset.X, Rows[1]·p + Offset.Y, Rows[2]·p + Offset.Z). Static factories build
 * scales, translations, axis rotations and a four-parameter least-squares fit, and these combine
 * through the composition operator, where lhs * rhs applies rhs first. TryInvert builds the
 * inverse from cofactors, and GetTransformType sorts the matrix into flag values that Description
 * turns into text. Read/Write and Parse/ToStringBuilder give binary and text forms that use the
 * same component order: the offset, then rows 0, 1 and 2.
 */
using System;
using System.IO;
using System.Text;
namespace BrireLix.Spatial.SqlServer
{
	[Serializable]
	public sealed partial class AffineTransform : IBinarySerialize, System.Data.SqlTypes.INullable
	{
		/// <summary>
		/// These are shared static instances whose Rows array is public and mutable. Code that
		/// needs to change a transform must copy one first, as RotateAboutAxis does with
		/// AssignFrom, or every user of the shared instance sees the change.
		/// </summary>
		public static readonly AffineTransform Identity = new AffineTransform(new SPoint3D(1.0, 0.0, 0.0), new SPoint3D(0.0, 1.0, 0.0), new SPoint3D(0.0, 0.0, 1.0));

		/// <summary>
		/// Row 0 is (0,1,0) and row 1 is (-1,0,0), so a point (x, y, z) maps to (y, -x, z);
		/// GetTransformType recognises exactly these rows as SurveyToCartesian.
		/// </summary>
		public static readonly AffineTransform SurveyToCartesian = new AffineTransform(new SPoint3D(0.0, 1.0, 0.0), new SPoint3D(-1.0, 0.0, 0.0), new SPoint3D(0.0, 0.0, 1.0));

		public static readonly AffineTransform Zero = new AffineTransform();

		/// <summary>
		/// Every component is SPoint3D.Null, which makes IsNull true; the Null property returns
		/// this instance.
		/// </summary>
		public static readonly AffineTransform _Null = new AffineTransform(SPoint3D.Null, SPoint3D.Null, SPoint3D.Null, SPoint3D.Null);

		public SPoint3D Offset;

		/// <summary>
		/// Each instance allocates its own three-element array; Rows[i] is output row i, so a
		/// matrix entry is Rows[row][column].
		/// </summary>
		public SPoint3D[] Rows = new SPoint3D[3];

		public AffineTransform()
		{
			Rows[0] = default(SPoint3D);
			Rows[1] = default(SPoint3D);
			Rows[2] = default(SPoint3D);
		}

		/// <summary>
		/// Offset is not assigned here and stays at default(SPoint3D).
		/// </summary>
		public AffineTransform(SPoint3D r1, SPoint3D r2, SPoint3D r3)
		{
			Rows[0] = r1;
			Rows[1] = r2;
			Rows[2] = r3;
		}

		/// <summary>
		/// Identity rows with the given offset, which gives a pure translation.
		/// </summary>
		public AffineTransform(SPoint3D offset)
		{
			Offset = offset;
			Rows[0] = new SPoint3D(1.0, 0.0, 0.0);
			Rows[1] = new SPoint3D(0.0, 1.0, 0.0);
			Rows[2] = new SPoint3D(0.0, 0.0, 1.0);
		}

		public AffineTransform(double offX, double offY, double offZ)
		{
			Offset = new SPoint3D(offX, offY, offZ);
			Rows[0] = new SPoint3D(1.0, 0.0, 0.0);
			Rows[1] = new SPoint3D(0.0, 1.0, 0.0);
			Rows[2] = new SPoint3D(0.0, 0.0, 1.0);
		}

		public AffineTransform(SPoint3D offset, SPoint3D r1, SPoint3D r2, SPoint3D r3)
		{
			Offset = offset;
			Rows[0] = r1;
			Rows[1] = r2;
			Rows[2] = r3;
		}

		public static AffineTransform UniformScaleTransform(double scale)
		{
			return new AffineTransform(default(SPoint3D), new SPoint3D(scale, 0.0, 0.0), new SPoint3D(0.0, scale, 0.0), new SPoint3D(0.0, 0.0, scale));
		}

		public static AffineTransform ScaleTransform(double xScale, double yScale, double zScale)
		{
			return new AffineTransform(default(SPoint3D), new SPoint3D(xScale, 0.0, 0.0), new SPoint3D(0.0, yScale, 0.0), new SPoint3D(0.0, 0.0, zScale));
		}

		/// <summary>
		/// Builds an orthonormal frame whose first row is the normalized axis, so applying the
		/// frame turns a point into coordinates along the axis and along two perpendicular
		/// directions. Read right to left, the composition moves the point so pointAbout sits at
		/// the origin, expresses it in the frame, scales only the first coordinate, maps back with
		/// the transpose and moves back by pointAbout.
		/// </summary>
		public static AffineTransform ScaleAlongAxis(double scale, SPoint3D axis, SPoint3D pointAbout)
		{
			SPoint3D sPoint3D = axis.Normalize();
			// A second direction is formed from the axis and the Z axis. When that result is
			// shorter than 1E-3 the axis is close to Z, so the Y axis is used instead and the
			// normalization below does not work on a near-zero vector.
			SPoint3D sPoint3D2 = sPoint3D * new SPoint3D(0.0, 0.0, 1.0);
			if (sPoint3D2.Length() < 1E-3)
			{
				sPoint3D2 = sPoint3D * new SPoint3D(0.0, 1.0, 0.0);
			}
			sPoint3D2.NormalizeInPlace();
			SPoint3D sPoint3D3 = (sPoint3D * sPoint3D2).Normalize();
			AffineTransform affineTransform = new AffineTransform(sPoint3D, sPoint3D2, sPoint3D3);
			// For orthonormal rows the transpose is the inverse rotation; both frame transforms
			// keep the default offset from the three-row constructor, which Transpose copies.
			AffineTransform affineTransform2 = affineTransform.Transpose();
			return new AffineTransform(pointAbout) * affineTransform2 * ScaleTransform(scale, 1.0, 1.0) * affineTransform * new AffineTransform(pointAbout * -1.0);
		}

		public static AffineTransform FromOffsetAndRows(double offX, double offY, double offZ, double xx, double xy, double xz, double yx, double yy, double yz, double zx, double zy, double zz)
		{
			return new AffineTransform(new SPoint3D(offX, offY, offZ), new SPoint3D(xx, xy, xz), new SPoint3D(yx, yy, yz), new SPoint3D(zx, zy, zz));
		}

		public static AffineTransform FromRows(double xx, double xy, double xz, double yx, double yy, double yz, double zx, double zy, double zz)
		{
			return new AffineTransform(new SPoint3D(xx, xy, xz), new SPoint3D(yx, yy, yz), new SPoint3D(zx, zy, zz));
		}

		public static AffineTransform FromOffset(double dx, double dy, double dz)
		{
			return new AffineTransform(dx, dy, dz);
		}

		/// <summary>
		/// Converts degrees to radians, so 90 becomes π/2, and forwards to RotateAboutAxis.
		/// </summary>
		public static AffineTransform RotateAboutAxisDegrees(int axis, double angleDegrees)
		{
			return RotateAboutAxis(axis, angleDegrees / 180.0 * Math.PI);
		}

		/// <summary>
		/// axis 0, 1 and 2 select X, Y and Z; any other value falls through the switch and returns
		/// identity. For axis 2 and 90 degrees, the rows become (0,1,0) and (-1,0,0) up to rounding
		/// of cos, the same rows as SurveyToCartesian, so (1,0,0) maps to (0,-1,0).
		/// </summary>
		public static AffineTransform RotateAboutAxis(int axis, double angle)
		{
			AffineTransform affineTransform = new AffineTransform();
			// Starts from a copy of Identity so that the row edits below do not alter the shared
			// static instance.
			affineTransform.AssignFrom(Identity);
			double cos = Math.Cos(angle);
			double sin = Math.Sin(angle);
			switch (axis)
			{
			case 0:
				affineTransform.Rows[1][2] = sin;
				affineTransform.Rows[1][1] = cos;
				affineTransform.Rows[2][1] = 0.0 - sin;
				affineTransform.Rows[2][2] = cos;
				break;
			case 1:
				affineTransform.Rows[0][2] = sin;
				affineTransform.Rows[0][0] = cos;
				affineTransform.Rows[2][0] = 0.0 - sin;
				affineTransform.Rows[2][2] = cos;
				break;
			case 2:
				affineTransform.Rows[0][1] = sin;
				affineTransform.Rows[0][0] = cos;
				affineTransform.Rows[1][0] = 0.0 - sin;
				affineTransform.Rows[1][1] = cos;
				break;
			}
			return affineTransform;
		}

		public static SPoint3D operator *(AffineTransform tx, SPoint3D pt)
		{
			return new SPoint3D(tx.Rows[0].Dot(pt) + tx.Offset.X, tx.Rows[1].Dot(pt) + tx.Offset.Y, tx.Rows[2].Dot(pt) + tx.Offset.Z);
		}

		/// <summary>
		/// The result applies rhs first and then lhs. Its rows are the matrix product of lhs with
		/// rhs, and its offset is lhs applied to rhs's offset, because lhs(Mr·p + r) = Ml·Mr·p +
		/// (Ml·r + l).
		/// </summary>
		public static AffineTransform operator *(AffineTransform lhs, AffineTransform rhs)
		{
			AffineTransform affineTransform = new AffineTransform();
			affineTransform.Offset = lhs * rhs.Offset;
			for (int i = 0; i < 3; i++)
			{
				// Entry (i, c) is row i of lhs dotted with column c of rhs.
				affineTransform.Rows[i].X = lhs.Rows[i].X * rhs.Rows[0].X + lhs.Rows[i].Y * rhs.Rows[1].X + lhs.Rows[i].Z * rhs.Rows[2].X;
				affineTransform.Rows[i].Y = lhs.Rows[i].X * rhs.Rows[0].Y + lhs.Rows[i].Y * rhs.Rows[1].Y + lhs.Rows[i].Z * rhs.Rows[2].Y;
				affineTransform.Rows[i].Z = lhs.Rows[i].X * rhs.Rows[0].Z + lhs.Rows[i].Y * rhs.Rows[1].Z + lhs.Rows[i].Z * rhs.Rows[2].Z;
			}
			return affineTransform;
		}

		public AffineTransform ComposeWith(AffineTransform rhs)
		{
			return this * rhs;
		}

		/// <summary>
		/// Throws SpatialVUException when TryInvert reports a determinant below tolerance.
		/// </summary>
		public AffineTransform Inverse()
		{
			AffineTransform rc;
			if (!TryInvert(out rc))
			{
				throw new SpatialVUException("Transform is singular");
			}
			return rc;
		}

		/// <summary>
		/// Computes the inverse matrix as the adjugate divided by the determinant. Only the first
		/// column of cofactors exists at the determinant check, so on a false return rc is partly
		/// filled and should not be used.
		/// </summary>
		public bool TryInvert(out AffineTransform rc)
		{
			rc = new AffineTransform();
			rc.Rows[0].X = Rows[1].Y * Rows[2].Z - Rows[1].Z * Rows[2].Y;
			rc.Rows[1].X = -(Rows[1].X * Rows[2].Z - Rows[1].Z * Rows[2].X);
			rc.Rows[2].X = Rows[1].X * Rows[2].Y - Rows[1].Y * Rows[2].X;
			// Finds the determinant by expansion along row 0, using the cofactors just stored in
			// rc's first column; its magnitude is compared with TOLERANCE2D from the shared
			// parameters.
			double num = Rows[0].X * rc.Rows[0].X + Rows[0].Y * rc.Rows[1].X + Rows[0].Z * rc.Rows[2].X;
			if (Math.Abs(num) < Parameters.TheParameters.TOLERANCE2D)
			{
				return false;
			}
			rc.Rows[0].Y = -(Rows[0].Y * Rows[2].Z - Rows[0].Z * Rows[2].Y);
			rc.Rows[1].Y = Rows[0].X * Rows[2].Z - Rows[0].Z * Rows[2].X;
			rc.Rows[2].Y = -(Rows[0].X * Rows[2].Y - Rows[0].Y * Rows[2].X);
			rc.Rows[0].Z = Rows[0].Y * Rows[1].Z - Rows[0].Z * Rows[1].Y;
			rc.Rows[1].Z = -(Rows[0].X * Rows[1].Z - Rows[0].Z * Rows[1].X);
			rc.Rows[2].Z = Rows[0].X * Rows[1].Y - Rows[0].Y * Rows[1].X;
			rc.Rows[0] = rc.Rows[0] / num;
			rc.Rows[1] = rc.Rows[1] / num;
			rc.Rows[2] = rc.Rows[2] / num;
			// The inverse offset is -(M⁻¹·Offset). This must run while rc's offset is still
			// untouched, because Apply adds rc's own offset to the result.
			rc.Offset = rc.Apply(Offset) * -1.0;
			return true;
		}

		/// <summary>
		/// Swaps the rows and columns of the matrix but copies Offset unchanged rather than
		/// transforming it; for orthonormal rows the matrix part is the inverse rotation.
		/// </summary>
		public AffineTransform Transpose()
		{
			AffineTransform affineTransform = new AffineTransform
			{
				Offset = Offset
			};
			affineTransform.Rows[0] = new SPoint3D(Rows[0].X, Rows[1].X, Rows[2].X);
			affineTransform.Rows[1] = new SPoint3D(Rows[0].Y, Rows[1].Y, Rows[2].Y);
			affineTransform.Rows[2] = new SPoint3D(Rows[0].Z, Rows[1].Z, Rows[2].Z);
			return affineTransform;
		}

		public void ApplyTo(ref SPoint3D pt)
		{
			SPoint3D sPoint3D = Apply(pt);
			pt = sPoint3D;
		}

		/// <summary>
		/// Uses the same arithmetic as the point operator: each coordinate is its row dotted with
		/// pt, plus the matching offset component.
		/// </summary>
		public SPoint3D Apply(SPoint3D pt)
		{
			double x = Rows[0].Dot(pt) + Offset.X;
			double z = Rows[2].Dot(pt) + Offset.Z;
			double y = Rows[1].Dot(pt) + Offset.Y;
			SPoint3D result = default(SPoint3D);
			result.X = x;
			result.Y = y;
			result.Z = z;
			return result;
		}

		/// <summary>
		/// Transforms all eight corners and unions them into a box that starts from
		/// BoundingBox.Null. Under a rotation the result is the axis-aligned box around the rotated
		/// corners, which can be larger than the input box.
		/// </summary>
		public BoundingBox Apply(BoundingBox bd)
		{
			BoundingBox result = BoundingBox.Null;
			for (int i = 0; i < 8; i++)
			{
				result.UnionWithSPoint3D(Apply(bd.Vertex(i)));
			}
			return result;
		}

		/// <summary>
		/// Lifts the point to 3D with Project3D, applies the full transform including the Z row and
		/// the offset, and projects back with Project, so Z terms in the rows can affect the 2D
		/// result.
		/// </summary>
		public SPoint2D Apply2D(SPoint2D p)
		{
			SPoint3D sPoint3D = p.Project3D();
			SPoint3D sPoint3D2 = new SPoint3D(Rows[0].Dot(sPoint3D) + Offset.X, Rows[1].Dot(sPoint3D) + Offset.Y, Rows[2].Dot(sPoint3D) + Offset.Z);
			return sPoint3D2.Project();
		}

		/// <summary>
		/// Maps both pt and the default point, then subtracts the two images. The offset is added
		/// to both and cancels, so only the matrix acts, which suits direction or difference
		/// vectors.
		/// </summary>
		public void ApplyZeroRelative(ref SPoint3D pt)
		{
			SPoint3D pt2 = default(SPoint3D);
			ApplyTo(ref pt2);
			ApplyTo(ref pt);
			pt = pt - pt2;
		}

		/// <summary>
		/// Same subtraction of the default point's image as ApplyZeroRelative, going through
		/// Project3D and Project.
		/// </summary>
		public void ApplyZeroRelative2D(ref SPoint2D p)
		{
			SPoint3D sPoint3D = p.Project3D();
			SPoint3D sPoint3D2 = default(SPoint3D);
			ApplyTo(ref sPoint3D2);
			ApplyTo(ref sPoint3D);
			sPoint3D -= sPoint3D2;
			p = sPoint3D.Project();
		}

		/// <summary>
		/// Reads in the order Write writes: the offset, then rows 0 to 2. The components are read
		/// in place through the field and the array elements; copying them into locals first would
		/// lose the values.
		/// </summary>
		public void Read(BinaryReader r)
		{
			Offset.Read(r);
			Rows[0].Read(r);
			Rows[1].Read(r);
			Rows[2].Read(r);
		}

		public void Write(BinaryWriter w)
		{
			Offset.Write(w);
			Rows[0].Write(w);
			Rows[1].Write(w);
			Rows[2].Write(w);
		}

		/// <summary>
		/// Expects text shaped like ToString output: the offset and then three rows, each a
		/// space-separated triple, with commas between the four groups. A null SqlString throws
		/// from Value.
		/// </summary>
		public static AffineTransform Parse(System.Data.SqlTypes.SqlString s)
		{
			StringParser stringParser = new StringParser(s.Value);
			AffineTransform result = new AffineTransform();
			result.ParseComponents(stringParser);
			return result;
		}

		/// <summary>
		/// Parses into the existing Offset and Rows and throws SpatialVUException at the first
		/// group or comma that does not match; groups parsed before the failure keep their new
		/// values.
		/// </summary>
		internal void ParseComponents(StringParser pars)
		{
			if (!Offset.FromString(pars))
			{
				throw new SpatialVUException("Expected offsets seperated by spaces");
			}
			if (!pars.Pass(","))
			{
				throw new SpatialVUException("Expected comma after offsets");
			}
			if (!Rows[0].FromString(pars))
			{
				throw new SpatialVUException("Expected first row seperated by spaces");
			}
			if (!pars.Pass(","))
			{
				throw new SpatialVUException("Expected comma after first row");
			}
			if (!Rows[1].FromString(pars))
			{
				throw new SpatialVUException("Expected second row seperated by spaces");
			}
			if (!pars.Pass(","))
			{
				throw new SpatialVUException("Expected comma after second row");
			}
			if (!Rows[2].FromString(pars))
			{
				throw new SpatialVUException("Expected third row seperated by spaces");
			}
		}

		public override string ToString()
		{
			StringBuilder stringBuilder = new StringBuilder();
			ToStringBuilder(stringBuilder);
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Writes the offset and the three rows with space-separated components and ", " between
		/// groups, which is the layout ParseComponents reads back.
		/// </summary>
		public void ToStringBuilder(StringBuilder sb)
		{
			Offset.ToStringBuilder(sb, " ");
			sb.Append(", ");
			Rows[0].ToStringBuilder(sb, " ");
			sb.Append(", ");
			Rows[1].ToStringBuilder(sb, " ");
			sb.Append(", ");
			Rows[2].ToStringBuilder(sb, " ");
		}

		public static AffineTransform Null
		{
			get
			{
				return _Null;
			}
		}

		/// <summary>
		/// True when any one of the four components is null, not only when all of them are.
		/// </summary>
		public bool IsNull
		{
			get
			{
				return Offset.IsNull || Rows[0].IsNull || Rows[1].IsNull || Rows[2].IsNull;
			}
		}

		/// <summary>
		/// Uses exact equality with no tolerance, so a rotation by 360 degrees that carries
		/// rounding noise in its sine terms is not identity.
		/// </summary>
		public bool IsIdentity
		{
			get
			{
				return Offset == SPoint3D.Zero && Rows[0] == new SPoint3D(1.0, 0.0, 0.0) && Rows[1] == new SPoint3D(0.0, 1.0, 0.0) && Rows[2] == new SPoint3D(0.0, 0.0, 1.0);
			}
		}

		/// <summary>
		/// Compares the offset and all three rows with the SPoint3D equality operator, with no
		/// tolerance.
		/// </summary>
		public override bool Equals(object obj)
		{
			AffineTransform affineTransform = obj as AffineTransform;
			if (affineTransform.Offset == Offset && affineTransform.Rows[0] == Rows[0] && affineTransform.Rows[1] == Rows[1])
			{
				return affineTransform.Rows[2] == Rows[2];
			}
			return false;
		}

		/// <summary>
		/// Copies element values into this instance's own Rows array instead of sharing rhs's
		/// array, so later edits to either transform stay separate.
		/// </summary>
		public void AssignFrom(AffineTransform rhs)
		{
			for (int i = 0; i < 3; i++)
			{
				Rows[i] = rhs.Rows[i];
			}
			Offset = rhs.Offset;
		}

		/// <summary>
		/// Sums the hashes of the same four components that Equals compares.
		/// </summary>
		public override int GetHashCode()
		{
			return Rows[0].GetHashCode() + Rows[1].GetHashCode() + Rows[2].GetHashCode() + Offset.GetHashCode();
		}

		/// <summary>
		/// Picks one text for the matrix category and then appends the shift. The tests run from
		/// the widest flag combination down because the flags share bits: Scale (12) contains
		/// UniformScale's bit 4 and GeneralRotation (160) contains AxisRotation's bit 32, so
		/// testing the smaller flag first would misreport them.
		/// </summary>
		public string Description
		{
			get
			{
				TransformType transformType = GetTransformType();
				StringBuilder stringBuilder = new StringBuilder();
				if ((transformType & TransformType.General) == TransformType.General)
				{
					stringBuilder.Append("General transform");
				}
				else if ((transformType & TransformType.GeneralRotation) == TransformType.GeneralRotation)
				{
					stringBuilder.Append("General rotation");
				}
				else if ((transformType & TransformType.AxisRotation) == TransformType.AxisRotation)
				{
					stringBuilder.Append("Rotate ");
					// The angle is read back from the entries RotateAboutAxis writes. For a Z
					// rotation of 30 degrees, Rows[0] is (cos, sin, 0), Atan2 gives 30 and the
					// text reads "Rotate 30.000 about Z axis".
					if (Rows[0].PracticallyEqual(new SPoint3D(1.0, 0.0, 0.0), 1E-4))
					{
						stringBuilder.Append((Math.Atan2(Rows[1][2], Rows[1][1]) / Math.PI * 180.0).ToString("0.000"));
						stringBuilder.Append(" about X axis");
					}
					else if (Rows[1].PracticallyEqual(new SPoint3D(0.0, 1.0, 0.0), 1E-4))
					{
						stringBuilder.Append((Math.Atan2(Rows[0][2], Rows[0][0]) / Math.PI * 180.0).ToString("0.000"));
						stringBuilder.Append(" about Y axis");
					}
					else if (Rows[2].PracticallyEqual(new SPoint3D(0.0, 0.0, 1.0), 1E-4))
					{
						stringBuilder.Append((Math.Atan2(Rows[0][1], Rows[0][0]) / Math.PI * 180.0).ToString("0.000"));
						stringBuilder.Append(" about Z axis");
					}
				}
				else if ((transformType & TransformType.Scale) == TransformType.Scale)
				{
					// Only diagonal entries that differ from 1 are listed; ScaleTransform(2, 1, 3)
					// gives "Scale X by 2, Scale Z by 3".
					if (Rows[0][0] != 1.0)
					{
						stringBuilder.Append("Scale X by " + Rows[0][0]);
					}
					if (Rows[1][1] != 1.0)
					{
						if (stringBuilder.Length > 0)
						{
							stringBuilder.Append(", ");
						}
						stringBuilder.Append("Scale Y by " + Rows[1][1]);
					}
					if (Rows[2][2] != 1.0)
					{
						if (stringBuilder.Length > 0)
						{
							stringBuilder.Append(", ");
						}
						stringBuilder.Append("Scale Z by " + Rows[2][2]);
					}
				}
				else if ((transformType & TransformType.UniformScale) == TransformType.UniformScale)
				{
					if (Rows[0][0] != 1.0)
					{
						stringBuilder.Append("Scale by " + Rows[0][0]);
					}
				}
				else if ((transformType & TransformType.SurveyToCartesian) == TransformType.SurveyToCartesian)
				{
					stringBuilder.Append("Survey to Cartesian");
				}
				else if (transformType == TransformType.Identity)
				{
					stringBuilder.Append("Identity");
				}
				else if (transformType == TransformType.Null)
				{
					stringBuilder.Append("Identity");
				}
				// Offset components equal to zero are left out. FromOffset(5, 0, 2) reads "Shift X
				// by 5, Z by 2" with no leading text, because its matrix is identity and
				// GetTransformType reports Shift alone.
				if ((transformType & TransformType.Shift) == TransformType.Shift)
				{
					if (stringBuilder.Length > 0)
					{
						stringBuilder.Append(", ");
					}
					stringBuilder.Append("Shift ");
					int num = 0;
					if (Offset[0] != 0.0)
					{
						stringBuilder.Append("X by " + Offset[0]);
						num++;
					}
					if (Offset[1] != 0.0)
					{
						if (num > 0)
						{
							stringBuilder.Append(", ");
						}
						stringBuilder.Append("Y by " + Offset[1]);
						num++;
					}
					if (Offset[2] != 0.0)
					{
						if (num > 0)
						{
							stringBuilder.Append(", ");
						}
						stringBuilder.Append("Z by " + Offset[2]);
						num++;
					}
				}
				return stringBuilder.ToString();
			}
		}

		/// <summary>
		/// Sets one matrix category, taken from the first branch that matches, then adds Shift when
		/// any offset component is non-zero. In order, the branches are: all off-diagonal entries
		/// exactly zero (Identity when the diagonal is all 1, UniformScale when all equal,
		/// otherwise Scale); the exact SurveyToCartesian rows; rows of unit length and mutually
		/// perpendicular within 1E-05 (AxisRotation when some row matches its unit axis within
		/// 1E-4, otherwise GeneralRotation); every row shorter than 0.001 (Null); anything else
		/// (General).
		/// </summary>
		public TransformType GetTransformType()
		{
			TransformType transformType = TransformType.None;
			if (Rows[0][1] == 0.0 && Rows[0][2] == 0.0 && Rows[1][0] == 0.0 && Rows[1][2] == 0.0 && Rows[2][0] == 0.0 && Rows[2][1] == 0.0)
			{
				if (Rows[0][0] == Rows[1][1] && Rows[1][1] == Rows[2][2])
				{
					if (Rows[0][0] == 1.0)
					{
						transformType |= TransformType.Identity;
					}
					else
					{
						transformType |= TransformType.UniformScale;
					}
				}
				else
				{
					transformType |= TransformType.Scale;
				}
			}
			else if (Rows[0][0] == 0.0 && Rows[0][1] == 1.0 && Rows[0][2] == 0.0 && Rows[1][0] == -1.0 && Rows[1][1] == 0.0 && Rows[1][2] == 0.0 && Rows[2][0] == 0.0 && Rows[2][1] == 0.0 && Rows[2][2] == 1.0)
			{
				transformType |= TransformType.SurveyToCartesian;
			}
			else if (Math.Abs(Rows[0].Length() - 1.0) < 1E-05 && Math.Abs(Rows[1].Length() - 1.0) < 1E-05 && Math.Abs(Rows[2].Length() - 1.0) < 1E-05 && Math.Abs(Rows[0].Dot(Rows[1])) < 1E-05 && Math.Abs(Rows[1].Dot(Rows[2])) < 1E-05 && Math.Abs(Rows[2].Dot(Rows[0])) < 1E-05)
			{
				if (Rows[0].PracticallyEqual(new SPoint3D(1.0, 0.0, 0.0), 1E-4) || Rows[1].PracticallyEqual(new SPoint3D(0.0, 1.0, 0.0), 1E-4) || Rows[2].PracticallyEqual(new SPoint3D(0.0, 0.0, 1.0), 1E-4))
				{
					transformType |= TransformType.AxisRotation;
				}
				else
				{
					transformType |= TransformType.GeneralRotation;
				}
			}
			else if (Rows[0].Length() < 0.001 && Rows[1].Length() < 0.001 && Rows[2].Length() < 0.001)
			{
				transformType |= TransformType.Null;
			}
			else
			{
				transformType |= TransformType.General;
			}
			if (Offset[0] != 0.0 || Offset[1] != 0.0 || Offset[2] != 0.0)
			{
				// A pure translation drops the Identity bit, so Identity alone always means a zero
				// offset.
				if (transformType == TransformType.Identity)
				{
					transformType = TransformType.Shift;
				}
				else
				{
					transformType |= TransformType.Shift;
				}
			}
			return transformType;
		}

		/// <summary>
		/// Takes vertices from geometries whose base objects enumerate 2D vertices and copies them
		/// into lists for the fit; input and output vertices are paired by position.
		/// </summary>
		public static AffineTransform LeastSquaresFit4ParameterGeo(Geometry input, Geometry output)
		{
			IVertexEnumerable2D inputVertices = input.BaseObject() as IVertexEnumerable2D;
			IVertexEnumerable2D outputVertices = output.BaseObject() as IVertexEnumerable2D;
			if (inputVertices == null || outputVertices == null)
			{
				throw new SpatialVUException("Helmert 4 Parameter expects two 2D point sets");
			}
			return LeastSquaresFit4Parameter(new System.Collections.Generic.List<SPoint2D>(inputVertices.Vertices2D), new System.Collections.Generic.List<SPoint2D>(outputVertices.Vertices2D));
		}

		/// <summary>
		/// Fits a four-parameter transform (scale, rotation and two shifts) to paired points by
		/// least squares. Sums are taken about the centroids, the angle comes from Atan2 of
		/// combinations of them, the scale comes from the cross sums projected on that angle, and
		/// row 2 is the Z axis.
		/// </summary>
		public static AffineTransform LeastSquaresFit4Parameter(System.Collections.Generic.IList<SPoint2D> input, System.Collections.Generic.IList<SPoint2D> output)
		{
			if (input.Count != output.Count)
			{
				throw new SpatialVUException("Input count does not match output count");
			}
			if (input.Count < 2)
			{
				throw new SpatialVUException("Point count insufficient. Specify two or more");
			}
			SPoint2D inputCentroid = default(SPoint2D);
			foreach (SPoint2D item in input)
			{
				inputCentroid += item;
			}
			inputCentroid /= (double)input.Count;
			SPoint2D outputCentroid = default(SPoint2D);
			foreach (SPoint2D item2 in output)
			{
				outputCentroid += item2;
			}
			outputCentroid /= (double)output.Count;
			double num = 0.0;
			double num2 = 0.0;
			double num3 = 0.0;
			double num4 = 0.0;
			double num5 = 0.0;
			double num6 = 0.0;
			double num7 = 0.0;
			double num8 = 0.0;
			// Deviations from a centroid sum to zero, so num is the sum of squared x deviations
			// and num2 the sum of squared y deviations. num3 to num6 pair input coordinates with
			// output deviations, and num7 and num8 mix input x and y deviations.
			for (int i = 0; i < input.Count; i++)
			{
				SPoint2D inputPoint = input[i];
				double x = inputPoint.X;
				double dx = x - inputCentroid.X;
				double y = inputPoint.Y;
				double dy = y - inputCentroid.Y;
				num += x * dx;
				num7 += x * dy;
				num8 += y * dx;
				num2 += y * dy;
				SPoint2D outputPoint = output[i];
				double outDx = outputPoint.X - outputCentroid.X;
				double outDy = outputPoint.Y - outputCentroid.Y;
				num3 += x * outDx;
				num5 += x * outDy;
				num6 += y * outDx;
				num4 += y * outDy;
			}
			// num + num2 is the total squared spread of the input about its centroid. It falls
			// below 1E-06 when the input points all coincide, and the scale division below needs
			// it to be non-zero.
			if (Math.Abs(num + num2) < 1E-06)
			{
				throw new SpatialVUException("Unable to generate transform from the input");
			}
			// Example: input (0,0),(1,0) with output (0,0),(0,2) gives angle π/2 and scale -2,
			// hence rows (0,-2,0) and (2,0,0) up to rounding and a zero offset, so (1,0) maps to
			// (0,2). The scale can come out negative, with its sign paired to the angle.
			double z = (0.0 - num3 - num4) * (num + num2) - (num7 - num8) * (num6 - num5);
			double angle = Math.Atan2((num7 - num8) * (num3 + num4) - (num + num2) * (num6 - num5), z);
			double cos = Math.Cos(angle);
			double sin = Math.Sin(angle);
			double scale = (num3 * cos + num6 * sin - num5 * sin + num4 * cos) / (num + num2);
			SPoint3D rowX = new SPoint3D(scale * cos, scale * sin, 0.0);
			SPoint3D rowY = new SPoint3D(0.0 - scale * sin, scale * cos, 0.0);
			AffineTransform affineTransform = new AffineTransform(rowX, rowY, SPoint3D.ZAxis);
			// The offset is computed last so that the input centroid lands exactly on the output
			// centroid.
			affineTransform.Offset = outputCentroid.Project3D() - affineTransform.Apply(inputCentroid.Project3D());
			return affineTransform;
		}

		/// <summary>
		/// Flag values overlap. Scale (12) includes UniformScale's 4, GeneralRotation (160)
		/// includes AxisRotation's 32, General (239) has every bit from 1 to 128 except Shift's 16,
		/// and GeneralShift (255) has all eight bits, so a test (t &amp; F) == F matches a combined
		/// flag only when all of its bits are set.
		/// </summary>
		[Flags]
		public enum TransformType
		{
			None = 0,
			Null = 1,
			Identity = 2,
			UniformScale = 4,
			Scale = 12,
			Shift = 16,
			AxisRotation = 32,
			SurveyToCartesian = 64,
			GeneralRotation = 160,
			GeneralShift = 255,
			General = 239
		}
	}
}
