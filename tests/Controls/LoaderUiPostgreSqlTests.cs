using System;
using System.Data;
using System.Linq;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using Npgsql;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>
	/// The PostgreSQL loader's settings panel (026) over 040's PostgreSQLLayerLoader: the connection and query the panel
	/// writes to the layer are the ones the loader then reads the rows by. Needs BRIRELIX_PG (skipped without it).
	/// </summary>
	[Collection("PanelsWinForms")]
	public class LoaderUiPostgreSqlTests
	{
		[Fact]
		public void PostgreSqlPanelSettingsLoadTheQueriedRows()
		{
			string cs = Environment.GetEnvironmentVariable("BRIRELIX_PG");
			if (string.IsNullOrEmpty(cs)) return; // no PostgreSQL here (.ci/run starts it and sets BRIRELIX_PG)
			using (var con = new NpgsqlConnection(cs))
			{
				con.Open();
				new NpgsqlCommand("DROP TABLE IF EXISTS c026b2_wells; CREATE TABLE c026b2_wells (id integer primary key, name text, depth double precision); " +
					"INSERT INTO c026b2_wells VALUES (1, 'W1', 12.5), (2, 'W2', 30)", con).ExecuteNonQuery();
			}
			try
			{
				var manager = new SceneManager();
				var loader = new PostgreSQLLayerLoader();
				var layer = new Layer(manager, "wells", manager.LayerSet, true) { Loader = loader };
				loader.Layer = layer;
				using (var ui = new PostgreSQLLayerLoaderUICtl(loader))
				{
					ui.ConnectionString = cs;
					ui.CommandText = "SELECT id, name, depth FROM c026b2_wells ORDER BY id";
					Assert.True(ui.Save());

					// An empty connection falls back to this machine with integrated security.
					ui.ConnectionString = "";
					Assert.EndsWith(";integrated security=true", ui.ConnectionString);
				}
				Assert.StartsWith("server=127.0.0.1;database=", layer.ConnectionString);
				Assert.Equal("SELECT id, name, depth FROM c026b2_wells ORDER BY id", layer.CommandText);

				loader.Load();
				Assert.Null(loader.Error);
				var table = Assert.IsType<DataTable>(layer.Data);
				Assert.Equal(new[] { "W1", "W2" }, table.Rows.Cast<DataRow>().Select(r => (string)r["name"]));
				Assert.Equal(30.0, (double)table.Rows[1]["depth"]);
			}
			finally
			{
				using (var con = new NpgsqlConnection(cs)) { con.Open(); new NpgsqlCommand("DROP TABLE IF EXISTS c026b2_wells", con).ExecuteNonQuery(); }
			}
		}
	}
}
