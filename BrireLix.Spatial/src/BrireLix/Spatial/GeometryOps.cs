namespace BrireLix.Spatial {
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Operations that can be performed on any geometry objects.
	/// </summary>
	public static class GeometryOps {
		/// <summary>
		/// A circle around a location.
		/// </summary>
		/// <param name="center">Circle center.</param>
		/// <param name="radius">Circle radius.</param>
		/// <param name="pieces">Vertices in the circle</param>
		/// <returns></returns>
		public static IEnumerable<SPoint2D> PointsAbout(SPoint2D center, double radius, int pieces) {
			// Add a new circle about it
			double theta = 2 * System.Math.PI / pieces;
			// Pieces counts down, so zero or negative pieces yields nothing. The start point is
			// not repeated at the end. For example, pieces 4 and radius 1 about the origin give
			// about (1,0), (0,1), (-1,0), (0,-1).
			for (double t = 0; pieces-- > 0; t += theta)
				yield return new SPoint2D(radius * System.Math.Cos(t), radius * System.Math.Sin(t)) + center;
		}

		/// <summary>
		/// A circle around each of several locations.
		/// </summary>
		/// <param name="centers">Circle centers.</param>
		/// <param name="radius">Circle radius.</param>
		/// <param name="pieces">Vertices in each circle</param>
		/// <returns></returns>
		public static IEnumerable<SPoint2D> PointsAbout(IEnumerable<SPoint2D> centers, double radius, int pieces) {
			foreach (SPoint2D center in centers)
				foreach (SPoint2D p in PointsAbout(center, radius, pieces))
					yield return p;
		}

		/// <summary>
		/// A series of evenly distributed points along a sphere's surface.
		/// </summary>
		/// <param name="center">Sphere's center.</param>
		/// <param name="xAxis">Sphere's first equatorial semi-axis.</param>
		/// <param name="yAxis">Sphere's second equatorial semi-axis.</param>
		/// <param name="zAxis">Sphere's polar semi-axis.</param>
		/// <param name="stacks">Stacks.</param>
		/// <param name="slices">Slices.</param>
		/// <returns></returns>
		public static IEnumerable<SPoint3D> PointsAbout(SPoint3D center, SPoint3D xAxis, SPoint3D yAxis, SPoint3D zAxis, int stacks = 15, int slices = 15) {
			var cosCache = new double[slices];
			var sinCache = new double[slices];
			var sinHalfCache = new double[stacks];
			var cosHalfCache = new double[stacks];
			for (int i = 0; i < slices; i++) {
				var theta1 = 2 * System.Math.PI * i / slices;
				sinCache[i] = System.Math.Sin(theta1);
				cosCache[i] = System.Math.Cos(theta1);
			}
			for (int i = 0; i < stacks; i++) {
				// Stack angles start at minus half pi and step by pi over stacks without reaching
				// plus half pi. For example, stacks 2 gives minus half pi and zero.
				var theta2 = -System.Math.PI / 2 + System.Math.PI * i / stacks;
				sinHalfCache[i] = System.Math.Sin(theta2);
				cosHalfCache[i] = System.Math.Cos(theta2);
			}
			// Each pole is yielded once, and the ring loop starts at 1 so the bottom ring does not
			// repeat it. Total points are 2 + (stacks - 1) * slices, which is 212 for the
			// defaults.
			yield return center - zAxis;
			for (int j = 1; j < stacks; j++) {
				var z = center + zAxis * sinHalfCache[j];
				for (int i = 0; i < slices; i++)
					yield return z + (xAxis * cosCache[i] + yAxis * sinCache[i]) * cosHalfCache[j];
			}
			yield return center + zAxis;
		}
	}
}
