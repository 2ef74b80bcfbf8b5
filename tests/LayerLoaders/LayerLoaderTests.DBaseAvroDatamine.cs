/*
 * Tests the dBase, Avro and Datamine loaders on small files written through their own accessors
 * into the shared temporary folder of LayerLoaderTests. WriteDbf and WriteAvro make two-row files
 * that the tests load through LoaderLayer. The dBase test checks that a failed load leaves no
 * handle, the Avro test saves and reloads, and the Datamine test compares the columns of Load and
 * LoadSchema.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using BrireLix.Spatial;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.LayerLoaders
{
	/// <summary>
	/// 040's dBase, Avro and Datamine loaders on plain files: a failed load's file handle, the Avro save's first column and
	/// the Datamine column list after the file name.
	/// </summary>
	public partial class LayerLoaderTests
	{
		private void WriteDbf(string name)
		{
			using (var dbf = new DBaseFile())
			{
				// One 8-character text field; each Write appends a record with the field's current
				// value, so the file holds A1 and then B2.
				dbf.Fields.Add(new DBaseFile.Field { Name = "NAME", Type = 'C', Length = 8 });
				dbf.Create(Path.Combine(dir, name));
				foreach (string value in new[] { "A1", "B2" })
				{
					dbf.Fields[0].Value = value;
					dbf.Write();
				}
				dbf.Close();
			}
		}

		private void WriteAvro(string name)
		{
			using (var avro = new AvroFileAccessor())
			{
				avro.StartSpec("dbdm", "Hole");
				avro.AddSpecField("Name", typeof(string));
				avro.AddSpecField("Depth", typeof(double));
				// The spec is built field by field and passed back to Create, so Name comes first
				// and Depth second.
				avro.Create(Path.Combine(dir, name), avro.GetSpec());
				foreach (var (hole, depth) in new[] { ("A1", 100.0), ("B2", 150.0) })
				{
					avro.CurrentRow["Name"] = hole; avro.CurrentRow["Depth"] = depth;
					avro.Write();
				}
				avro.Close();
			}
		}

		[Fact]
		public void DBaseLoadOfAMissingColumnClosesTheFile()
		{
			WriteDbf("parcels.dbf");
			var loader = new DBaseFileDataLoader();
			// area is not a field of parcels.dbf, so the load fails.
			LoaderLayer(loader, dir, "parcels.dbf, area");

			loader.Load();

			Assert.IsType<SpatialVUException>(loader.Error);
			// Opening with FileShare.None throws if the failed load left the file open.
			using (new FileStream(Path.Combine(dir, "parcels.dbf"), FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
		}

		[Fact]
		public void AvroSaveKeepsTheFirstColumn()
		{
			WriteAvro("holes.avro");
			var loader = new AvroFileLayerLoader();
			LoaderLayer(loader, dir, "holes.avro");
			loader.Load();

			// The null arguments save back to the same file; the reread must still find Name, the
			// first column, with both values.
			loader.Save(null, null, null);

			Assert.Null(loader.Error);
			var reread = new AvroFileLayerLoader();
			Layer layer = LoaderLayer(reread, dir, "holes.avro");
			reread.Load();
			Assert.Equal(new[] { "A1", "B2" }, ((DataTable)layer.Data).Rows.Cast<DataRow>().Select(r => r["Name"] as string));
		}

		/// <summary>The names after the file name pick the columns, in the loaded table and in the schema alike.</summary>
		[Fact]
		public void DatamineColumnListPicksTheColumnsOfDataAndSchema()
		{
			using (var dm = new DatamineAccessor())
			{
				dm.Create(Path.Combine(dir, "bm.dm"), "WESTINGS;NORTHING;ELEVATION;PX;PY;PZ;AU");
				foreach (string column in new[] { "WESTINGS", "NORTHING", "ELEVATION", "PX", "PY", "PZ", "AU" })
					dm.CurrentRow[column] = 5.0;
				dm.Write();
				dm.Close();
			}
			var data = new DatamineFileDataLoader();
			// The lower-case au still selects the AU column.
			Layer layer = LoaderLayer(data, dir, "bm.dm, au");
			data.Load();
			var blocks = new DatamineBlockModelLayerLoader();
			// The block model loader gets only the coordinate names, and its schema is read
			// without a Load.
			LoaderLayer(blocks, dir, "bm.dm, westings, northing, elevation, px, py, pz");

			Assert.Null(data.Error);
			Assert.Equal(new[] { "AU" }, ((DataTable)layer.Data).Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.Equal(new[] { "AU" }, ((DataTable)data.LoadSchema()).Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.DoesNotContain("AU", ((DataTable)blocks.LoadSchema()).Columns.Cast<DataColumn>().Select(c => c.ColumnName));
		}
	}
}
