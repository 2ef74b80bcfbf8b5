using System.Data;
using System.Linq;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>
	/// The new-layer panel (026 NullLayerLoaderUICtl with its column list) over 031's NullLayerLoader: the columns shown
	/// are the layer's definition, Save writes them back, and the loader then makes the layer's empty table from them.
	/// </summary>
	[Collection("PanelsWinForms")]
	public class LoaderUiNewLayerTests
	{
		[Fact]
		public void NewLayerPanelColumnsBecomeTheLayersTable()
		{
			var manager = new SceneManager();
			var loader = new NullLayerLoader();
			var layer = new Layer(manager, "new", manager.LayerSet, true) { Loader = loader };
			loader.Layer = layer;
			layer.CommandText = "\"Hole\",System.String, mscorlib;\"Depth\",System.Double, mscorlib;\"ID\",System.Int32, mscorlib|True|1|1;";

			using (var ui = new NullLayerLoaderUICtl(loader))
			{
				layer.CommandText = "";
				Assert.True(ui.Save());

				// A definition that does not parse shows no columns.
				ui.CommandText = "Hole,System.String";
				Assert.Equal("", ui.CommandText);
			}

			loader.Load();
			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			Assert.Equal(new[] { "Hole", "Depth", "ID" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.Equal(typeof(double), table.Columns["Depth"].DataType);
			Assert.True(table.Columns["ID"].AutoIncrement);
			Assert.Equal(0, table.Rows.Count);
		}
	}
}
