using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using Npgsql;
using Xunit;

namespace BrireLix.Tests.LayerLoaders
{
	/// <summary>
	/// The database loaders of 040 (PostgreSQL, PowerShell) as the viewer runs them: a background load that is
	/// started again, the schema that the layer editor reads, and a background load that fails.
	/// </summary>
	public partial class LayerLoaderTests
	{
		/// <summary>Runs StartLoad and waits for Loaded.</summary>
		private static void StartAndWait(ILayerLoader loader)
		{
			using (var done = new ManualResetEventSlim())
			{
				EventHandler handler = (s, e) => done.Set();
				loader.Loaded += handler;
				loader.StartLoad();
				Assert.True(done.Wait(TimeSpan.FromSeconds(30)));
				loader.Loaded -= handler;
			}
		}

		private static void Execute(string cs, string sql)
		{
			using (var con = new NpgsqlConnection(cs)) { con.Open(); new NpgsqlCommand(sql, con).ExecuteNonQuery(); }
		}

		[Fact]
		public void PostgreSqlLoadStartedAgainKeepsTheNewQuerysRows()
		{
			string cs = Environment.GetEnvironmentVariable("BRIRELIX_PG");
			if (string.IsNullOrEmpty(cs)) return; // no PostgreSQL here (README: .ci/run starts it and sets BRIRELIX_PG)
			var loader = new PostgreSQLLayerLoader();
			Layer layer = LoaderLayer(loader, cs, "SELECT 'old' AS name FROM pg_sleep(1.5)");
			loader.StartLoad();
			Thread.Sleep(300); // the first query is running on the server
			layer.CommandText = "SELECT 'new' AS name";

			StartAndWait(loader);
			Thread.Sleep(2000); // past the end of the first query

			Assert.Null(loader.Error);
			Assert.Equal("new", ((DataTable)layer.Data).Rows[0]["name"]);
		}

		[Fact]
		public void PostgreSqlSchemaOfTheQueryHasItsColumnsAndNoRows()
		{
			string cs = Environment.GetEnvironmentVariable("BRIRELIX_PG");
			if (string.IsNullOrEmpty(cs)) return;
			Execute(cs, "DROP TABLE IF EXISTS l040_h7_wells; CREATE TABLE l040_h7_wells (id integer primary key, name text); INSERT INTO l040_h7_wells VALUES (1, 'W1'), (2, 'W2')");
			try
			{
				var loader = new PostgreSQLLayerLoader();
				LoaderLayer(loader, cs, "SELECT id, name FROM l040_h7_wells");

				var schema = Assert.IsType<DataTable>(loader.LoadSchema());

				Assert.Equal(new[] { "id", "name" }, schema.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
				Assert.Empty(schema.Rows.Cast<DataRow>());
			}
			finally
			{
				Execute(cs, "DROP TABLE IF EXISTS l040_h7_wells");
			}
		}

		[Fact]
		public void PowerShellBackgroundLoadThatFailsKeepsTheFailureInError()
		{
			string script = Path.Combine(Path.GetTempPath(), "l040-" + Guid.NewGuid().ToString("N") + ".ps1");
			File.WriteAllText(script, "Get-Date");
			try
			{
				var loader = new PSLayerLoader();
				LoaderLayer(loader, script, string.Empty);

				StartAndWait(loader); // no PowerShell engine runs here, so the runspace cannot be made

				Assert.NotNull(loader.Error);
			}
			finally
			{
				File.Delete(script);
			}
		}
	}
}
