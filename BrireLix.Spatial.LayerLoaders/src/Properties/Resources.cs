namespace BrireLix.Spatial.LayerLoaders.Properties
{
	/// <summary>
	/// The part's message and name resources (its .resx is not in the sources): the texts the Surpac and
	/// VDraw loaders show, written from their callers.
	/// </summary>
	internal static class Resources
	{
		internal const string ID_SURPACFILE = "Surpac File";
		internal const string ID_VDRAWFILE = "VDraw File";
		internal const string ERR_INVALID_SURPAC = "The file is not a valid Surpac file.";
		internal const string ERR_DYNAMICLOAD = "Dynamic loading is not supported by this loader.";
		internal const string ERR_LOADFILTERSCRIPT = "Load filter script is not supported in loader/layer type \"{0}\".";
		internal const string ERR_LAYER_DATATABLE = "The layer holds no data table.";
		internal const string ERR_FEATURENOTSUPPORTED = "This feature is not supported.";
	}
}

namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>The viewer's message resources that the tile loaders show (not in the sources), written from their callers.</summary>
	internal static class SpatialVUProperties
	{
		internal const string LoadTilesFailed = "Too many tiles to load for this view: zoom in to load the map.";
	}
}
