using System.Collections.Generic;

namespace BrireLix.Spatial.VU
{
	/// <summary>A vertical mass: a plan outline standing between a bottom and a top height.</summary>
	public class Mass
	{
		public Mass(Geometry polygon, double bottom, double top) { Polygon = polygon; Bottom = bottom; Top = top; }
		public Geometry Polygon { get; private set; }
		public double Bottom { get; private set; }
		public double Top { get; private set; }
	}

	public partial class Layer
	{
		/// <summary>
		/// The layer's visible geometries as vertical masses: each one's plan shape (projected to 2D) between
		/// the lowest and highest heights of its bounds.
		/// </summary>
		public IEnumerable<Mass> VerticalMasses()
		{
			foreach (Geometry g in AllGeometries)
			{
				if (!g.Visible) continue;
				BoundingBox b = g.Bounds();
				yield return new Mass(g.Project2D(), b.Lower.Z, b.Upper.Z);
			}
		}
	}

	public partial class SceneManager
	{
		/// <summary>The highlighted geometries that may be edited (HighlightedEditableGeometries under the name 026's commands use).</summary>
		public IList<Geometry> GetHighlightedEditableGeometries() { return HighlightedEditableGeometries(); }
	}
}
