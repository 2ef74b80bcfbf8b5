namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>Projections the tile loaders name by a short code.</summary>
	public enum Cs2Cs { SphericalMercator }

	/// <summary>Helpers the tile loaders share.</summary>
	public static class LayerLoaderUtils
	{
		/// <summary>The WKT of a projection named by its code.</summary>
		public static string ProjectionToWKT(Cs2Cs projection)
		{
			switch (projection)
			{
				case Cs2Cs.SphericalMercator: return BrireLix.Spatial.Spd.Projection.ProjCS_WGS_1984_WEB_Mercator;
				default: return string.Empty;
			}
		}
	}
}

namespace BrireLix.Spatial.Spd
{
	/// <summary>Projection definitions (WKT) that the web tile loaders set on their layers.</summary>
	public static class Projection
	{
		/// <summary>WGS 84 / Pseudo-Mercator (spherical Web Mercator of the web map tiles), as GoogleLayerLoader writes it.</summary>
		public const string ProjCS_WGS_1984_WEB_Mercator = "PROJCS[\"WGS 84 / Pseudo-Mercator\",GEOGCS[\"Popular Visualization CRS\",DATUM[\"Popular_Visualization_Datum\",SPHEROID[\"Popular Visualisation Sphere\",6378137,0,AUTHORITY[\"EPSG\",\"7059\"]],TOWGS84[0,0,0,0,0,0,0],AUTHORITY[\"EPSG\",\"6055\"]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433],AUTHORITY[\"EPSG\",\"4055\"]],PROJECTION[\"Mercator_1SP\"],PARAMETER[\"central_meridian\",0],PARAMETER[\"scale_factor\",1],PARAMETER[\"false_easting\",0],PARAMETER[\"false_northing\",0],UNIT[\"metre\",1,AUTHORITY[\"EPSG\",\"9001\"]],AXIS[\"X\",EAST],AXIS[\"Y\",NORTH],EXTENSION[\"PROJ4\",\"+proj=merc +a=6378137 +b=6378137 +lat_ts=0 +lon_0=0 +x_0=0 +y_0=0 +k=1 +units=m +nadgrids=@null +wktext  +no_defs\"],AUTHORITY[\"EPSG\",\"900913\"]]";
	}
}
