namespace BrireLix.Spatial.VU
{
	public partial class Layer
	{
		/// <summary>
		/// Builds the transformation from the layer's own projection to the scene's, once, when both are known and differ
		/// (Scene.Functions.GetBounds reads CoordinateTransformation after this).
		/// </summary>
		public void InitTransformation()
		{
			string sceneWkt = engine?.ProjectionWKT;
			if (coordinateTransform == null && !string.IsNullOrEmpty(sourceProjectionWkt) && !string.IsNullOrEmpty(sceneWkt) && sourceProjectionWkt != sceneWkt)
				coordinateTransform = new BrireLix.Spatial.SqlServer.CoordinateTransformation(sourceProjectionWkt, sceneWkt);
		}
	}
}
