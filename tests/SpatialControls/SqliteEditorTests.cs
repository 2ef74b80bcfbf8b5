using System.IO;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's SQLite layer panel SqlLayerEditor4 over 040's SqliteLayerLoader, on a layer made here (the scene stays behind its licence check).</summary>
	[Collection("WinForms")]
	public class SqliteEditorTests
	{
		[Fact]
		public void PanelShowsTheLayersDatabaseAndSavesItWithTheEditedQuery()
		{
			var manager = new SceneManager();
			var layer = new Layer(manager, "pits", manager.LayerSet, true) { Description = "pits" };
			var db = Path.Combine(Path.GetTempPath(), "mines.db");
			layer.ConnectionString = "Version=3;DATABASE=" + db + "\r\n";
			layer.CommandText = "select * from pits";
			using (var panel = new SqlLayerEditor4(new SqliteLayerLoader { Layer = layer }))
			{
				Assert.Equal("select * from pits", panel.CommandText);
				panel.CommandText = "select * from pits where depth > 10";
				Assert.True(panel.Save());
			}
			// Only the database is kept, its line break taken off.
			Assert.Equal("DATABASE=" + db, layer.ConnectionString);
			Assert.Equal("select * from pits where depth > 10", layer.CommandText);

			// A named connection of the layer set stays a name.
			manager.LayerSet.ConnectionStrings["mines"] = "DATABASE=" + db;
			layer.ConnectionString = "mines";
			using (var panel = new SqlLayerEditor4(new SqliteLayerLoader { Layer = layer }))
				Assert.True(panel.Save());
			Assert.Equal("mines", layer.ConnectionString);
		}
	}
}
