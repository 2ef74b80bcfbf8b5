/*
 * Holds eight corner points, gives their bounding box, moves every corner through a coordinate
 * transformation, and collects the 2D points where the twelve edges meet z = 0 by passing each
 * edge through EdgePoints.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrireLix.Spatial
{
	public struct Frustrum
	{
		public SPoint3D FLT;
		public SPoint3D FRT;
		public SPoint3D FLB;
		public SPoint3D FRB;
		public SPoint3D BLT;
		public SPoint3D BRT;
		public SPoint3D BLB;
		public SPoint3D BRB;

		public BoundingBox Bounds
		{
			get
			{
				BoundingBox bb = new BoundingBox();
				bb.Empty = true;
				bb.UnionWithSPoint3D(FLT);
				bb.UnionWithSPoint3D(FLB);
				bb.UnionWithSPoint3D(FRT);
				bb.UnionWithSPoint3D(FRB);
				bb.UnionWithSPoint3D(BLT);
				bb.UnionWithSPoint3D(BLB);
				bb.UnionWithSPoint3D(BRT);
				bb.UnionWithSPoint3D(BRB);
				return bb;
			}
		}
		public IEnumerable<SPoint2D> ZeroHorzPlanePoints
		{
			get
			{
				// Four edges ring the F corners, four join each F corner to its B partner and four
				// ring the B corners; Union drops points its default comparer treats as equal,
				// such as a corner reached by three edges.
				return EdgePoints(FLB, FRB).Union(EdgePoints(FRB, FRT)).Union(EdgePoints(FRT, FLT)).Union(EdgePoints(FLT, FLB))
					.Union(EdgePoints(FLB, BLB)).Union(EdgePoints(FRB, BRB)).Union(EdgePoints(FRT, BRT)).Union(EdgePoints(FLT, BLT))
					.Union(EdgePoints(BLB, BRB)).Union(EdgePoints(BRB, BRT)).Union(EdgePoints(BRT, BLT)).Union(EdgePoints(BLT, BLB));
			}
		}

		internal static IEnumerable<SPoint2D> EdgePoints(SPoint3D sp1, SPoint3D sp2)
		{
			// An endpoint within TOLERANCE2D of z = 0 is reported as it is.
			if (Math.Abs(sp1.Z) < Parameters.TheParameters.TOLERANCE2D)
			{
				yield return sp1.Project();
			}
			if (Math.Abs(sp2.Z) < Parameters.TheParameters.TOLERANCE2D)
			{
				yield return sp2.Project();
			}
			// Skipped when both ends lie on the plane, where the endpoints above already cover it.
			if (((sp1.Z <= 0 && sp2.Z >= 0) || (sp1.Z >= 0 && sp2.Z <= 0)) && sp1.Z != sp2.Z)
			{
				// Linear interpolation to z = 0, with a divisor the check above keeps nonzero:
				// sp1.Z = -1 and sp2.Z = 3 give f = 0.25, a quarter of the way from sp1.
				double f = (0 - sp1.Z) / (sp2.Z - sp1.Z);
				yield return (sp1 + (sp2 - sp1) * f).Project();
			}
		}
		/// <summary>
		/// Mutates this struct in place, so calling it on a copy, such as a value read from a
		/// property, leaves the source unchanged.
		/// </summary>
		public void InverseTransform(BrireLix.Spatial.CoordinateTransformation tx)
		{
			this.FLT = tx.InverseTransform3D(this.FLT);
			this.FRT = tx.InverseTransform3D(this.FRT);
			this.FLB = tx.InverseTransform3D(this.FLB);
			this.FRB = tx.InverseTransform3D(this.FRB);
			this.BLT = tx.InverseTransform3D(this.BLT);
			this.BRT = tx.InverseTransform3D(this.BRT);
			this.BLB = tx.InverseTransform3D(this.BLB);
			this.BRB = tx.InverseTransform3D(this.BRB);

		}
		public void Transform(BrireLix.Spatial.CoordinateTransformation tx)
		{
			this.FLT = tx.Transform3D(this.FLT);
			this.FRT = tx.Transform3D(this.FRT);
			this.FLB = tx.Transform3D(this.FLB);
			this.FRB = tx.Transform3D(this.FRB);
			this.BLT = tx.Transform3D(this.BLT);
			this.BRT = tx.Transform3D(this.BRT);
			this.BLB = tx.Transform3D(this.BLB);
			this.BRB = tx.Transform3D(this.BRB);
		}


	}
}
