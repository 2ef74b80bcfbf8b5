namespace BrireLix.Spatial {
	using System;
	using System.Collections.Generic;

	/// <summary>
	/// A 2D image geometry. Mapped pixel.
	/// </summary>
	[Serializable()]
	public sealed partial class Image2D : BoundedGeometry, IVertexEnumerable2D, IVertexEditable, IDisposable {
		/// <summary>
		/// Only the exterior ring's vertices are listed, not individual pixels.
		/// </summary>
		public IEnumerable<SPoint2D> Vertices {
			get {
				foreach (SPoint2D v in this.ExteriorRing().Vertices)
					yield return v;
			}
		}
	}
}
