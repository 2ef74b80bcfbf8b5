using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>
	/// A loader's settings panel (the folder loader UI of 026) on a layer of a SceneManager made here,
	/// begun behind the scene licence check: it shows the layer's connection and command and writes
	/// the edited settings back to the layer; a named connection of the layer set stays a name.
	/// </summary>
	[Collection("PanelsWinForms")]
	public class LoaderUiFolderTests
	{
		private static (Layer layer, NullLayerLoader loader) FolderLayer(SceneManager manager)
		{
			var loader = new NullLayerLoader();
			var layer = new Layer(manager, "folder", manager.LayerSet, true) { Loader = loader };
			loader.Layer = layer;
			return (layer, loader);
		}

		private static TextBox FolderBox(Control ui) => ui.Controls.OfType<TextBox>().First(t => t.Name == "tbConnectionString");

		[Fact]
		public void FolderLoaderUiWritesItsSettingsAndKeepsNamedConnections()
		{
			var manager = new SceneManager();
			manager.LayerSet.ConnectionStrings["maps"] = "  /data/maps \r\n";
			var (layer, loader) = FolderLayer(manager);
			layer.ConnectionString = "maps";
			layer.CommandText = "  *.shp \r\n";

			using (var ui = new FolderLayerLoaderControl(loader))
			{
				// The name resolves: the box shows the folder (tidied) and is locked; the name is what is kept.
				Assert.Equal("maps", ui.ConnectionString);
				Assert.Equal("*.shp", ui.CommandText);
				Assert.Equal("/data/maps", FolderBox(ui).Text);
				Assert.False(FolderBox(ui).Enabled);

				ui.CommandText = "*.tab";
				Assert.True(ui.Validate());
				Assert.True(ui.Save());
				Assert.Equal("maps", layer.ConnectionString);
				Assert.Equal("*.tab", layer.CommandText);
				Assert.Equal(0, layer.Dimension);

				// A folder that is no connection name is taken as typed, trimmed, and can be edited.
				ui.ConnectionString = "  /tmp/survey  ";
				Assert.True(FolderBox(ui).Enabled);
				ui.Save();
				Assert.Equal("/tmp/survey", layer.ConnectionString);
			}
		}

		[Fact]
		public void FileLoaderUiStoresTheThirdDimensionItemAsASurface()
		{
			var manager = new SceneManager();
			var (layer, loader) = FolderLayer(manager);
			layer.CommandText = "/data/maps";

			using (var ui = new FileLayerLoaderUI(loader))
			{
				ui.Controls.OfType<ComboBox>().Single().SelectedIndex = 2;
				Assert.True(ui.Save());
				Assert.Equal(GeoDataDimension.Surface, layer.Dimension);
			}
		}

		[Fact]
		public void FolderLoaderUiWithoutLoaderShowsNothing()
		{
			using (var ui = new FolderLayerLoaderControl(null))
			{
				Assert.Equal(string.Empty, ui.ConnectionString);
				Assert.Equal(string.Empty, ui.CommandText);
				Assert.True(FolderBox(ui).Enabled);
			}
		}
	}
}
