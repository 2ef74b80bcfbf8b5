/*
 * Checks that SQL layer panels round-trip connection strings. The server and file-table panels
 * write the layer's saved string back unchanged. The save panel rewrites Data Source and Database
 * Name keys into server and Database form.
 */
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's SQL layer panels read a layer's saved connection string into their boxes and write it back on save.</summary>
	[Collection("WinForms")]
	public class SqlLayerEditorsTests
	{
		/// <summary>
		/// Each call makes its own manager, so layers made in one test share no layer set.
		/// </summary>
		private static Layer NewLayer(string connectionString)
		{
			var manager = new SceneManager();
			return new Layer(manager, "pits", manager.LayerSet, true) { ConnectionString = connectionString, CommandText = "select * from pits" };
		}

		[Fact]
		public void ServerAndFileTablePanelsKeepTheSavedConnection()
		{
			// The whole string must come back exactly as given, with key case, order, credentials
			// and Connect Timeout kept.
			const string server = "Data Source=srv;Initial Catalog=gis;user id=u;password=p;Connect Timeout=300";
			Layer layer = NewLayer(server);
			using (var panel = new SqlLayerEditor6(new SqlLayerLoader { Layer = layer }))
				Assert.True(panel.Save());
			Assert.Equal(server, layer.ConnectionString);

			const string fileTable = "TABLE=pits;FIELDGEOM=shape;FILEPATH=/data/pits.txt";
			layer = NewLayer(fileTable);
			using (var panel = new SqlLayerEditor3(new SqlLayerLoader { Layer = layer }))
				Assert.True(panel.Save());
			Assert.Equal(fileTable, layer.ConnectionString);
		}

		[Fact]
		public void SavePanelReadsDataSourceAndDatabaseNameKeys()
		{
			var loader = new SqlLayerLoader { Layer = NewLayer(""), UISaveConnectionString = "Data Source=srv;Database Name=gis;User Id=u;Password=p" };
			using (var panel = new SqlLayerSaveEditor(loader))
				Assert.True(panel.ApplyChanges());
			// Data Source becomes server and Database Name becomes Database, while User Id and
			// Password pass through unchanged.
			Assert.Equal("server=srv;Database=gis;User Id=u;Password=p", loader.UISaveConnectionString);
		}
	}
}
