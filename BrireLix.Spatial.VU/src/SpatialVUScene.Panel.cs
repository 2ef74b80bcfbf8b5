// SpatialVUScene member the layer panel (026 ucLayerSet: zoom to a theme item) calls.
using System.Linq;

namespace BrireLix.Spatial.VU
{
	public partial class SpatialVUScene
	{
		/// <summary>Fits the view to the geometries the theme item coloured at the last theme pass.</summary>
		public void ZoomFit(LayerThemeItem item) => ZoomFit(item.Geometries.Aggregate(BoundingBox.Null, (b, g) => Union(b, g.Bounds())));
	}
}
