// Layer members that the layer loaders (040) read and set while loading and saving, written from
// their callers: what part of the source to load, the text shown for the source, and the way back
// from scene coordinates to the source's own.
using BrireLix.Spatial.SqlServer;

namespace BrireLix.Spatial.VU
{
	public partial class Layer
	{
		/// <summary>A record filter script for the loaders; a loader that cannot apply one refuses the load while it is set.</summary>
		public string LoadFilterScript { get; set; } = string.Empty;

		/// <summary>The part of the source (in source coordinates) that dynamic loaders load for the scene being drawn.</summary>
		public BoundingBox BoundsToLoad { get; set; } = BoundingBox.Null;

		/// <summary>The view frustrum (in source coordinates) that tiled loaders load for the scene being drawn.</summary>
		public Frustrum FrustrumToLoad { get; set; }

		/// <summary>Credit for the source's data (map tiles), shown with the scene.</summary>
		public string Attribution { get; set; } = string.Empty;

		public double MaximumScaleText { get => CurrentTheme.MaximumScaleText; set => CurrentTheme.MaximumScaleText = value; }

		/// <summary>Starts the layer's parameters afresh, before SetDefaultParameters adds the defaults.</summary>
		public void SetBaseParameters() => parameters = new ParameterSet();

		/// <summary>
		/// A copy of a scene geometry in the layer source's coordinates: the scene's projection taken back
		/// to the source's, then the layer's input transform undone (the reverse of loading).
		/// </summary>
		public Geometry FromSceneToLayerSource(Geometry geometry)
		{
			if (geometry == null)
				return null;
			Geometry g = geometry.Clone();
			string sceneWkt = engine?.ProjectionWKT;
			if (coordinateTransform != null && !string.IsNullOrEmpty(sourceProjectionWkt) && !string.IsNullOrEmpty(sceneWkt))
				g.TransformCoordinateSystemInPlace(new BrireLix.Spatial.SqlServer.CoordinateTransformation(sceneWkt, sourceProjectionWkt));
			if (inputTransform.Count > 0)
				g.TransformInPlace(inputTransform.InverseResult);
			return g;
		}
	}
}
