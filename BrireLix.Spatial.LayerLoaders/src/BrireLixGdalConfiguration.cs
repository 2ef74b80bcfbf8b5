// GDAL set-up that ImageFileLayerLoader.InitGdal calls and that exists nowhere: written from its caller (the base options, then the
// raster and vector drivers). GDAL itself is a plain stand-in here (stubs/GDAL).
using System;
using System.IO;
using OSGeo.GDAL;

namespace BrireLix.Spatial.LayerLoaders
{
	internal static class BrireLixGdalConfiguration
	{
		/// <summary>Base options: GDAL's data folder beside this assembly (when shipped) and the open-dataset pool size.</summary>
		public static void DoBaseBrireLixGdalConfiguration()
		{
			string dataFolder = Path.Combine(Path.GetDirectoryName(typeof(BrireLixGdalConfiguration).Assembly.Location), "gdal", "data");
			if (Directory.Exists(dataFolder))
				Gdal.SetConfigOption("GDAL_DATA", dataFolder);
			Gdal.SetConfigOption("GDAL_MAX_DATASET_POOL_SIZE", "450");
		}

		/// <summary>Registers the raster drivers.</summary>
		public static void ConfigureGdal()
		{
			Gdal.AllRegister();
		}

		/// <summary>Registers the vector drivers (GDAL registers both kinds together).</summary>
		public static void ConfigureOgr()
		{
			Gdal.AllRegister();
		}
	}
}
