/*
 * Tests the Datamine string and point loaders on files that WriteDatamine writes into the shared
 * temporary folder. The string test loads one segmented file and checks its rows. The point test
 * compares the columns of LoadSchema, read first, with those of a later Load.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.LayerLoaders
{
	/// <summary>
	/// The Datamine string loader's rows and the Datamine point loader's schema, read from
	/// files written through the accessor, as the viewer loads them.
	/// </summary>
	public partial class LayerLoaderTests
	{
		private void WriteDatamine(string name, string columns, params object[][] records)
		{
			using (var dm = new DatamineAccessor())
			{
				dm.Create(Path.Combine(dir, name), columns);
				foreach (var record in records)
				{
					// Values are set by column position, in the order of the semicolon-separated
					// column list.
					for (int i = 0; i < record.Length; i++) dm.CurrentRow[i] = record[i];
					dm.Write();
				}
				dm.Close();
			}
		}

		[Fact]
		public void StringFileWhoseFirstRecordLacksACoordinateGivesOnlyRealLines()
		{
			// The first record has no XFROM. SEGID 1 covers that record and the next two, and
			// SEGID 2 covers the last one.
			WriteDatamine("str.dm", "XFROM;YFROM;ZFROM;SEGID",
				new object[] { DBNull.Value, 0.0, 0.0, 1.0 },
				new object[] { 1.0, 2.0, 3.0, 1.0 }, new object[] { 4.0, 5.0, 6.0, 1.0 }, new object[] { 7.0, 8.0, 9.0, 2.0 });
			var loader = new DatamineStringFileLayerLoader();
			Layer layer = LoaderLayer(loader, dir, "str.dm");

			loader.Load();

			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			// One row per SEGID comes back, 1.0 and then 2.0, and the record without a coordinate
			// adds no row of its own.
			Assert.Equal(new object[] { 1.0, 2.0 }, table.Rows.Cast<DataRow>().Select(r => r["SEGID"]));
			Assert.All(table.Rows.Cast<DataRow>(), r => Assert.IsType<LineStringZ>(r[0]));
		}

		[Fact]
		public void PointFileSchemaListsOnlyTheCommandTextColumnsAsLoadDoes()
		{
			WriteDatamine("pts.dm", "X;Y;Z;AU", new object[] { 100.0, 200.0, 50.0, 1.25 });
			var loader = new DataminePointFileLayerLoader();
			Layer layer = LoaderLayer(loader, dir, "pts.dm, x, y, z");

			// The schema is taken before any Load, so it has to come from the command text alone.
			var schema = Assert.IsType<DataTable>(loader.LoadSchema());
			loader.Load();

			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			Assert.Equal(new[] { "Geometry", "X", "Y", "Z" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.Equal(table.Columns.Cast<DataColumn>().Select(c => c.ColumnName), schema.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
		}
	}
}
