/*
 * Tests get each loader's editor panel from LayerLoaderUIMaps and check that the panel reads the
 * layer's CommandText and ConnectionString and that Save writes them back in the loader's own
 * format.
 */
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's loader panels as the layer property pages find them (LayerLoaderUIMaps), on a layer made here.</summary>
	[Collection("WinForms")]
	public class LoaderPanelTests
	{
		[Fact]
		public void DgnPanelReadsAndWritesTheLoadTypeInTheLoadersCommandForm()
		{
			var manager = new SceneManager();
			// The layer's ConnectionString holds the name drawings, and the panel reports that
			// name, not the path it maps to.
			manager.LayerSet.ConnectionStrings["drawings"] = "/data/dgn";
			Layer layer = LayerPropertiesTests.NewLayer(manager, "plan");
			// The DGN command form is file|LoadType.
			layer.CommandText = "site.dgn|ByLayer";
			layer.ConnectionString = "drawings";
			var loader = new DGNFileLayerLoader { Layer = layer };

			using (var panel = Assert.IsType<DGNFileLayerLoaderUICtl>(LayerLoaderUIMaps.GetUI(loader)))
			{
				Assert.Equal(DGNFileLayerLoader.LoadTypeEnum.ByLayer, panel.LoadType);
				Assert.Equal("drawings", panel.ConnectionString);

				panel.LoadType = DGNFileLayerLoader.LoadTypeEnum.Flat;
				Assert.True(panel.Save());
				// Flat drops the suffix from the command; ByTagSet below writes it back.
				Assert.Equal("site.dgn", layer.CommandText);
				Assert.Equal("drawings", layer.ConnectionString);

				panel.LoadType = DGNFileLayerLoader.LoadTypeEnum.ByTagSet;
				panel.Save();
				Assert.Equal("site.dgn|ByTagSet", layer.CommandText);
			}
		}

		[Fact]
		public void GrdLoaderGetsTheGrdPanelWhichKeepsTheLayersGridType()
		{
			var manager = new SceneManager();
			Layer layer = LayerPropertiesTests.NewLayer(manager, "grades");
			// The GRD command holds file, grid type and column, separated by commas.
			layer.CommandText = "model.grd,Polygons,Grade";
			var loader = new GRDFileLayerLoader { Layer = layer };

			using (var panel = Assert.IsType<GrdFileLayerLoaderUICtl>(LayerLoaderUIMaps.GetUI(loader)))
			{
				Assert.True(panel.Save());
				Assert.Equal("model.grd,Polygons,Grade", layer.CommandText);
				// After the save with grid type Polygons, the layer's Dimension is 1.
				Assert.Equal(1, layer.Dimension);
			}
		}
	}
}
