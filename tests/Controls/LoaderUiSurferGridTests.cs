using System;
using System.IO;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>
	/// The Surfer grid loader's settings panel (026) over 040's SurferGridLayerLoader: the settings the
	/// panel writes to the layer are the ones the loader then loads the grid file by, through a named
	/// connection of the layer set.
	/// </summary>
	[Collection("PanelsWinForms")]
	public class LoaderUiSurferGridTests
	{
		private static void LoaderUiWriteSurfer6Grid(string path, int nx, int ny)
		{
			using (var bw = new BinaryWriter(File.Create(path)))
			{
				bw.Write(new[] { (byte)'D', (byte)'S', (byte)'B', (byte)'B' });
				bw.Write((short)nx);
				bw.Write((short)ny);
				foreach (double d in new[] { 100.0, 130.0, 200.0, 220.0, 0.0, 50.0 })
					bw.Write(d);
				for (int i = 0; i < nx * ny; i++)
					bw.Write((float)(i * 5));
			}
		}

		[Fact]
		public void SurferGridPanelSettingsLoadTheGrid()
		{
			string folder = Path.Combine(Path.GetTempPath(), "c026b-grid-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				LoaderUiWriteSurfer6Grid(Path.Combine(folder, "dem.grd"), 3, 2);
				var manager = new SceneManager();
				manager.LayerSet.ConnectionStrings["grids"] = folder;
				var loader = new SurferGridLayerLoader();
				var layer = new Layer(manager, "dem", manager.LayerSet, true) { Loader = loader };
				loader.Layer = layer;

				using (var ui = new SurferGridLayerLoaderUICtl(loader))
				{
					ui.ConnectionString = " grids ";
					ui.CommandText = "dem.grd";
					Assert.True(ui.Save());
				}
				Assert.Equal("grids", layer.ConnectionString);
				Assert.Equal("dem.grd", layer.CommandText);

				loader.Load();
				Assert.Null(loader.Error);
				var grid = Assert.IsType<GridZ>(layer.Data);
				Assert.Equal(3, grid.NX);
				Assert.Equal(2, grid.NY);

				// A file the connection's folder does not hold leaves the error on the loader.
				layer.CommandText = "missing.grd";
				loader.Load();
				Assert.IsType<FileNotFoundException>(loader.Error);
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void SurferGridPanelStoresTheLayerAsASurface()
		{
			var manager = new SceneManager();
			var loader = new SurferGridLayerLoader();
			var layer = new Layer(manager, "dem", manager.LayerSet, true) { Loader = loader };
			loader.Layer = layer;

			using (var ui = new SurferGridLayerLoaderUICtl(loader))
			{
				ui.CommandText = "dem.grd";
				Assert.True(ui.Save());
			}
			Assert.Equal(GeoDataDimension.Surface, layer.Dimension);
		}
	}
}
