// Layer member that the DGN, DWG and image loaders (040) call, written from their callers: the way
// from scene coordinates back to the layer source's own.
using BrireLix.Spatial.SqlServer;

namespace BrireLix.Spatial.VU
{
	public partial class Layer
	{
		/// <summary>Scene coordinates back to the layer source's (the inverse of the layer's transformation); null when the layer is not reprojected.</summary>
		public BrireLix.Spatial.SqlServer.CoordinateTransformation ReverseCoordinateTransformation =>
			coordinateTransform == null || string.IsNullOrEmpty(sourceProjectionWkt) || string.IsNullOrEmpty(engine?.ProjectionWKT) ? null
			: reverseTransform ?? (reverseTransform = new BrireLix.Spatial.SqlServer.CoordinateTransformation(engine.ProjectionWKT, sourceProjectionWkt));
		// The geometry and bounds transforms (022) take 022's CoordinateTransformation, as Layer.Loading.cs makes it.
		private BrireLix.Spatial.SqlServer.CoordinateTransformation reverseTransform;
	}
}
