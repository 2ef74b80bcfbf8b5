namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>
	/// What the file loaders share: the name of the geometry column they add to a layer's table.
	/// </summary>
	public static class BaseSpatialLayerLoader
	{
		public const string DefaultDisplayColumnName = "Geometry";
	}
}
