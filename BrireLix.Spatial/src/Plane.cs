/*
 * Represents a plane as a point, a normalised normal and the offset s = point · normal, and
 * classifies points and boxes by the sign of point · normal - s with a tolerance of 1e-05. A
 * disabled plane contains everything, so it never rejects in Contains or Intersects.
 */
using System;

namespace BrireLix.Spatial
{
	public class Plane
	{
		private SPoint3D sPoint3D;
		private SPoint3D sNormal;
		private double s;
		private bool enabled = true;

		public Plane()
		{
		}

		public Plane(SPoint3D pt, SPoint3D nrm)
		{
			sPoint3D.Copy(pt);
			sNormal.Copy(nrm);
			sNormal.NormalizeInPlace();
			// s is the offset along the normal, which makes pt · normal - s the signed distance
			// once the normal has unit length.
			s = sPoint3D.Dot(sNormal);
		}

		public SPoint3D Point { get { return sPoint3D; } }

		public SPoint3D Normal { get { return sNormal; } }

		public bool Contains(SPoint3D pt)
		{
			// With normal (0, 0, 1) and point (0, 0, 2), s = 2; z = 1.999995 gives -5e-06 and
			// still counts as contained.
			return enabled ? (pt.Dot(sNormal) - s) >= -1e-05 : true;
		}

		public bool Contains(double x, double y, double z)
		{
			return enabled ? (x * sNormal.X + y * sNormal.Y + z * sNormal.Z - s) >= -1e-05 : true;
		}

		public bool Enabled { get { return enabled; } set { enabled = value; } }

		/// <summary>
		/// True when any of the eight corners lies on the kept side; Contains(BoundingBox) below
		/// needs all eight.
		/// </summary>
		public bool Intersects(BoundingBox box)
		{
			if (this.Contains(box.Lower.X, box.Lower.Y, box.Lower.Z)) return true;
			if (this.Contains(box.Upper.X, box.Lower.Y, box.Lower.Z)) return true;
			if (this.Contains(box.Lower.X, box.Upper.Y, box.Lower.Z)) return true;
			if (this.Contains(box.Upper.X, box.Upper.Y, box.Lower.Z)) return true;
			if (this.Contains(box.Lower.X, box.Lower.Y, box.Upper.Z)) return true;
			if (this.Contains(box.Upper.X, box.Lower.Y, box.Upper.Z)) return true;
			if (this.Contains(box.Lower.X, box.Upper.Y, box.Upper.Z)) return true;
			if (this.Contains(box.Upper.X, box.Upper.Y, box.Upper.Z)) return true;
			return false;
		}

		public bool Contains(BoundingBox box)
		{
			if (!this.Contains(box.Lower.X, box.Lower.Y, box.Lower.Z)) return false;
			if (!this.Contains(box.Upper.X, box.Lower.Y, box.Lower.Z)) return false;
			if (!this.Contains(box.Lower.X, box.Upper.Y, box.Lower.Z)) return false;
			if (!this.Contains(box.Upper.X, box.Upper.Y, box.Lower.Z)) return false;
			if (!this.Contains(box.Lower.X, box.Lower.Y, box.Upper.Z)) return false;
			if (!this.Contains(box.Upper.X, box.Lower.Y, box.Upper.Z)) return false;
			if (!this.Contains(box.Lower.X, box.Upper.Y, box.Upper.Z)) return false;
			if (!this.Contains(box.Upper.X, box.Upper.Y, box.Upper.Z)) return false;
			return true;
		}

		/// <summary>
		/// s is not compared; it follows from the point and normal.
		/// </summary>
		public override bool Equals(object obj)
		{
			if (obj is Plane)
			{
				Plane that = obj as Plane;
				return (that.sNormal == this.sNormal && that.sPoint3D == this.sPoint3D && that.Enabled == this.Enabled);
			}
			return false;
		}

		public Plane Copy()
		{
			return new Plane(this.sPoint3D, this.sNormal);
		}
	}
}
