namespace BrireLix.Spatial {
	using System.Collections;
	using System.Collections.Generic;
	using System;

	/// <summary>
	/// A collection of geometry objects that are related to each other spatially.
	/// </summary>
	[Serializable()]
	public partial class GeometryCollection : BoundedGeometry, IEnumerable<Geometry>, IVertexEnumerable, IVertexSnapable, IVertexEditable {

		/// <summary>
		/// 3D vertex lists take precedence over 2D ones, which are projected. Members whose base
		/// object offers neither add no vertices.
		/// </summary>
		public IEnumerable<SPoint3D> Vertices {
			get {
				foreach (Geometry geom in this._Objects)
				if (geom.BaseObject() is IVertexEnumerable) {
					foreach (SPoint3D v in ((IVertexEnumerable)geom.BaseObject()).Vertices)
						yield return v;
				} else if (geom.BaseObject() is IVertexEnumerable2D) {
					foreach (SPoint2D v in ((IVertexEnumerable2D)geom.BaseObject()).Vertices)
						yield return v.Project3D();
				}
			}
		}

		/// <summary>
		/// Unlike Vertices, this checks the member itself rather than its base object.
		/// </summary>
		public IEnumerable<IEnumerable<SPoint3D>> SnapableVertices {
			get {
				foreach (Geometry geom in this._Objects)
				if (geom is IVertexSnapable)
					foreach (IEnumerable<SPoint3D> p in ((IVertexSnapable)geom).SnapableVertices)
						yield return p;
			}
		}

		/// <summary>
		/// The vertices of a polygon, ordered by how its area faces the plane of two axes.
		/// </summary>
		/// <param name="axisA">First axis.</param>
		/// <param name="axisB">Second axis.</param>
		/// <param name="polygon">The polygon.</param>
		/// <param name="clockwise">Whether the vertices should run against the axes' facing.</param>
		/// <returns></returns>
		public static IEnumerable<SPoint3D> OrientedVertices(SPoint3D axisA, SPoint3D axisB, Polygon3D polygon, bool clockwise) {
			// A zero product counts as not opposite, so edge-on or zero-area polygons keep their
			// stored order.
			bool opposite = (axisA * axisB).Dot(polygon.AreaVector()) < 0d;
			// Stored order is kept when clockwise equals opposite. Otherwise it is yielded back to
			// front.
			if (clockwise == opposite) {
				foreach (SPoint3D v in polygon.VertexList)
					yield return v;
			} else {
				for (int i = polygon.VertexList.Count - 1; i >= 0; i--)
					yield return polygon[i];
			}
		}

		/// <summary>
		/// The vertices of a flat polygon, ordered by how its area faces the plane of two axes.
		/// </summary>
		/// <param name="axisA">First axis.</param>
		/// <param name="axisB">Second axis.</param>
		/// <param name="polygon">The polygon.</param>
		/// <param name="clockwise">Whether the vertices should run against the axes' facing.</param>
		/// <returns></returns>
		public static IEnumerable<SPoint2D> OrientedVertices(SPoint3D axisA, SPoint3D axisB, Polygon2D polygon, bool clockwise) {
			// The flat polygon's area vector is the Z axis scaled by its signed area, so the sign
			// of the area decides the facing.
			bool opposite = (axisA * axisB).Dot(SPoint3D.ZAxis * polygon.SignedArea()) < 0d;
			if (clockwise == opposite) {
				foreach (SPoint2D v in polygon.VertexList)
					yield return v;
			} else {
				for (int i = polygon.VertexList.Count - 1; i >= 0; i--)
					yield return polygon[i];
			}
		}
	}
}
