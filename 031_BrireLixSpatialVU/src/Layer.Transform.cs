// Layer member that the DGN, DWG and image loaders (040) call, written from their callers: the way
// from scene coordinates back to the layer source's own.
using BrireLix.Spatial.SqlServer;

namespace BrireLix.Spatial.VU
{
	public partial class Layer
	{
		/// <summary>Scene coordinates back to the layer source's (the inverse of the layer's transformation); null when the layer is not reprojected.</summary>
		public CoordinateTransformation ReverseCoordinateTransformation =>
			coordinateTransform == null || string.IsNullOrEmpty(sourceProjectionWkt) || string.IsNullOrEmpty(engine?.ProjectionWKT) ? null
			: inverseTransform ?? (inverseTransform = new CoordinateTransformation(engine.ProjectionWKT, sourceProjectionWkt));
	}
}
