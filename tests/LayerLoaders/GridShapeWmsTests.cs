/*
 * Tests the SQLite, SQLite tile, shapefile and WMS loaders on edge cases, each through a layer
 * that LoaderLayer from LayerLoaderTests builds. Every test gets its own temporary folder, which
 * the constructor makes and Dispose deletes, and the SQLite tests write databases there and read
 * them back. Execute runs raw SQL for setup. Read loads rows through a fresh SqliteLayerLoader, so
 * a saved table is checked by the same read path the viewer uses.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using BrireLix.Tests.SpatialVU;
using Community.CsharpSqlite.SQLiteClient;
using Xunit;
using static BrireLix.Tests.LayerLoaders.LayerLoaderTests;

namespace BrireLix.Tests.LayerLoaders
{
	/// <summary>
	/// 040's SQLite, SQLite tile, shapefile and WMS loaders on awkward inputs: saving to a table that does
	/// not exist yet, exporting keyed and empty fields, panning cached tiles, a shapefile that names a missing field, and a
	/// WMS view wider than the server's extent.
	/// </summary>
	[Collection("WinForms")]
	public class GridShapeWmsTests : IDisposable
	{
		/// <summary>
		/// xUnit builds a new instance for each test, so the Guid gives each test a folder of its
		/// own and no two tests share files.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "l040m-" + Guid.NewGuid().ToString("N"));

		public GridShapeWmsTests() { Directory.CreateDirectory(dir); }

		/// <summary>
		/// Deleting throws IOException while a loader still holds a file; the exception is
		/// swallowed so cleanup never turns a passing test into a failure.
		/// </summary>
		public void Dispose() { try { Directory.Delete(dir, true); } catch (IOException) { } }

		/// <summary>
		/// Opens a connection for this one command only. The SQL may hold several statements
		/// separated by semicolons, and the tile test's setup relies on that.
		/// </summary>
		private static void Execute(string cs, string sql)
		{
			using (var con = new SqliteConnection(cs))
			{
				con.Open();
				using (var cmd = con.CreateCommand())
				{
					cmd.CommandText = sql;
					cmd.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Reads back through the loader rather than raw SQL, and fails the test at once if the
		/// load set Error, so each caller gets either the rows or a clear failure.
		/// </summary>
		private static List<DataRow> Read(string cs, string query)
		{
			var reader = new SqliteLayerLoader();
			Layer layer = LoaderLayer(reader, cs, query);
			reader.Load();
			Assert.Null(reader.Error);
			return ((DataTable)layer.Data).Rows.Cast<DataRow>().ToList();
		}

		[Fact]
		public void SqliteLayerSavedWhereItsTableIsMissingCreatesItWithEveryRow()
		{
			string cs = "Data Source=file=" + Path.Combine(dir, "new.db");
			var loader = new SqliteLayerLoader();
			Layer layer = LoaderLayer(loader, cs, "SELECT * FROM pits");
			var table = new DataTable("pits");
			table.Columns.Add("id", typeof(int));
			table.Columns.Add("name", typeof(string));
			table.Columns.Add("shape", typeof(Geometry));
			table.Rows.Add(1, "P1", Geometry.FromWKT("POINT(1 2)"));
			// The second row has no shape, yet its name must still be read back, so a null
			// geometry must not stop its row being written.
			table.Rows.Add(2, "P2", null);
			table.AcceptChanges(); // as a table read from another source
			layer.Data = table;

			// Null arguments save into the layer's own connection. The table pits does not exist
			// in new.db, and both rows are unchanged after AcceptChanges, so the asserts pass only
			// if the save creates the table and writes every row, not only the changed ones.
			loader.Save(null, null, null);

			Assert.Null(loader.Error);
			List<DataRow> rows = Read(cs, "SELECT id, name, shape FROM pits ORDER BY id");
			Assert.Equal(new[] { "P1", "P2" }, rows.Select(r => (string)r["name"]));
			Assert.Equal("POINT(1 2)", rows[0]["shape"].ToString());
		}

		[Fact]
		public void SqliteExportWritesTwoKeyFieldsFloatsAndEmptyValues()
		{
			string cs = "Data Source=file=" + Path.Combine(dir, "export.db");
			var loader = new SqliteLayerLoader();
			Layer layer = LoaderLayer(loader, cs, "SELECT * FROM assays");
			var table = new DataTable("assays");
			table.Columns.Add("hole", typeof(int));
			table.Columns.Add("part", typeof(int));
			table.Columns.Add("grade", typeof(float));
			table.Columns.Add("depth", typeof(int));
			table.Rows.Add(1, 1, 2.5f, 10);
			table.Rows.Add(1, 2, 1.25f, null);
			layer.Data = table;
			var fields = new FieldList { DataSource = layer };
			// Both hole and part are keys: the two rows share hole 1, so only the pairs (1,1) and
			// (1,2) tell them apart.
			fields[0].PrimaryKey = fields[1].PrimaryKey = true;

			// Here the target connection, field list and table name are given, so the rows go to a
			// new table assays2 rather than to assays.
			loader.Save(cs, fields, "assays2");

			Assert.Null(loader.Error);
			List<DataRow> rows = Read(cs, "SELECT part, grade, depth FROM assays2 ORDER BY part");
			// 2.5 and 1.25 are exact in float, so comparing them as double needs no tolerance.
			Assert.Equal(new[] { 2.5, 1.25 }, rows.Select(r => Convert.ToDouble(r["grade"])));
			// Depth is compared as Int64 whatever integer type SQLite returns, and the second
			// row's null must come back as DBNull, not 0.
			Assert.Equal(new object[] { 10L, DBNull.Value }, rows.Select(r => r["depth"] is DBNull ? r["depth"] : Convert.ToInt64(r["depth"])));
		}

		[Fact]
		public void SqliteLocalReferenceIsReplacedWhole()
		{
			var loader = new SqliteLayerLoader();
			Layer layer = LoaderLayer(loader, "", "");
			layer.SourcePath = Path.Combine(dir, "maps", "site.svx");
			// The folder of the layer's associated path is what the marker is replaced by.
			string folder = Path.GetDirectoryName(layer.AssociatedPath());

			// The whole marker is replaced: the expected text keeps only the backslash and file
			// name after the folder, so no letter of LOCALREF may remain.
			Assert.Equal("Data Source=" + folder + "\\pits.db", loader.ReplaceLocalref("Data Source=LOCALREF\\pits.db"));
		}

		[Fact]
		public void SqliteTilesPannedKeepTheCachedTilesStillInView()
		{
			string cs = "Data Source=file=" + Path.Combine(dir, "tiles.db");
			// The tile blob is a point's binary form written as a SQLite hex literal X'...'; the
			// dashes that BitConverter.ToString puts between bytes are removed.
			string wkb = "X'" + BitConverter.ToString(Geometry.FromWKT("POINT(1 1)").AsBinary().Value).Replace("-", "") + "'";
			// Parameters gives a tiled extent of 0..100 in both axes with three zoom levels. Only
			// four tiles of zoom level 2 are stored, at columns and rows 0 and 1, each with its
			// quadkey from TileXYToQuadKey.
			Execute(cs, "CREATE TABLE Parameters (Name text, left real, bottom real, right real, top real, size real, zoomlevels int, projection_wkt text);" +
				"INSERT INTO Parameters VALUES ('tiles', 0, 0, 100, 100, 1000, 3, ''); CREATE TABLE tiles (data blob, tilex int, tiley int, zoomlevel int, quadkey text);" +
				string.Concat(new[] { (0, 0), (0, 1), (1, 0), (1, 1) }.Select(t => "INSERT INTO tiles VALUES (" + wkb + ", " + t.Item1 + ", " + t.Item2 + ", 2, '" +
				SqliteTileLayerLoader.TileXYToQuadKey(t.Item1, t.Item2, 2) + "');")));
			var manager = new SceneManager();
			SceneTrackingTests.Scene(manager).ViewScale = 1000; // zoom level 2: 4 by 4 tiles of 25 units
			var loader = new SqliteTileLayerLoader();
			Layer layer = LoaderLayer(loader, cs, "tiles", manager);
			// With 25-unit tiles, 0..49 covers columns 0 and 1 and rows 0 and 1, so this first
			// load fetches all four stored tiles into the cache.
			layer.BoundsToLoad = new BoundingBox(0, 0, 0, 49, 49, 0);
			loader.Load();
			Execute(cs, "DELETE FROM tiles"); // what is cached is not asked for again

			layer.BoundsToLoad = new BoundingBox(30, 0, 0, 74, 49, 0); // tile columns 1 and 2

			loader.Load();
			Assert.Null(loader.Error);
			// After the pan, 30/25 = 1.2 and 74/25 = 2.96 give columns 1 and 2. Column 2 was never
			// stored and the table is now empty, so only the cached column-1 tiles (1,0) and (1,1)
			// can appear, and column 0's tiles must be gone.
			Assert.Equal(new[] { "1 0", "1 1" }, ((DataTable)layer.Data).Rows.Cast<DataRow>().Select(r => r["TileX"] + " " + r["TileY"]).OrderBy(s => s));
		}

		[Fact]
		public void ShapefileNamingAMissingFieldIsClosedAfterTheFailedLoad()
		{
			using (var acc = new ShapeFileAccessor())
			{
				// The file gets one text field, NAME, and no GRADE field.
				acc.Create(Path.Combine(dir, "blocks.shp"), "NAME,C20");
				acc.CurrentRow[0] = Geometry.FromWKT("POINT(1 1)");
				acc.CurrentRow[1] = "north";
				acc.Write();
				acc.Close();
			}
			var loader = new ShapeFileLayerLoader();
			// The text after the comma names a column, grade, that the file lacks, so the load
			// must fail.
			LoaderLayer(loader, dir, "blocks.shp, grade");

			loader.Load();

			// FileShare.None below throws if any handle is still open, so opening each of the
			// shapefile's files proves that the failed load closed them.
			Assert.IsType<SpatialVUException>(loader.Error);
			foreach (string ext in new[] { "shp", "dbf" }) // no handle of the failed load left
				using (new FileStream(Path.Combine(dir, "blocks." + ext), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
		}

		[Fact]
		public void WmsViewWiderThanTheServerExtentGetsTheTilesItOverlaps()
		{
			// BBOX is given empty.
			var parameters = new Dictionary<string, string> { { "FORMAT", "image/png" }, { "BBOX", "" } };

			// The view runs 50..200 but the server extent ends at 100, so only the overlap of
			// 50..100 in both axes can be covered.
			var images = new WMSImageParameters(new Uri("http://localhost/wms"), parameters, null, new BoundingBox(0, 0, 0, 100, 100, 0), new BoundingBox(50, 50, 0, 200, 200, 0));

			// 4 by 4 cells of 25 units; rows and columns 1 to 3 meet the overlap 50..100.
			Assert.Equal(9, images.TileSet.Count);
			// CoveredBounds ends at the server's edge, 100, not at the view's 200.
			Assert.Equal(100, images.CoveredBounds.Upper.X, 6);
		}
	}
}
