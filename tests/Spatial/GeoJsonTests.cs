/*
 * Writes a small GeoJSON file, or a table of geometries, to a temporary file and checks what comes
 * back from it. One test reads a FeatureCollection through GeoJson.FromFile and ToDataDable, then
 * checks the column order, the column types, each row's geometry kind and its property values. The
 * other writes a DataTable with ToGeoJsonCollection and loads it through a GeoJsonFileLayerLoader
 * tied to a Layer. Each test deletes its file in a finally block, whether its asserts pass or not.
 */
using System;
using System.Data;
using System.IO;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;
using GeoJson = BrireLix.Spatial.GeoJson;

namespace BrireLix.Tests.Spatial
{
    public class GeoJsonTests
    {
        [Fact]
        public void ReadsAFeatureCollectionIntoALayerTable()
        {
            // A fresh GUID in the name gives each run its own file, so tests running at once never
            // share one.
            var file = Path.Combine(Path.GetTempPath(), "spatial-" + Guid.NewGuid().ToString("N") + ".geojson");
            File.WriteAllText(file, @"{ ""type"": ""FeatureCollection"", ""features"": [
  { ""type"": ""Feature"", ""geometry"": { ""type"": ""Point"", ""coordinates"": [ 10.5, 59.9 ] }, ""properties"": { ""name"": ""Well A"", ""depth"": 120.5, ""rank"": 1 } },
  { ""type"": ""Feature"", ""geometry"": { ""type"": ""Point"", ""coordinates"": [ 11, 60, 250 ] }, ""properties"": { ""name"": ""Well B"", ""depth"": null, ""rank"": 2 } },
  { ""type"": ""Feature"", ""geometry"": { ""type"": ""LineString"", ""coordinates"": [ [0, 0], [3, 4], [3, 10] ] }, ""properties"": { ""name"": ""Road"" } },
  { ""type"": ""Feature"", ""geometry"": { ""type"": ""Polygon"", ""coordinates"": [ [[0,0],[10,0],[10,10],[0,10],[0,0]], [[2,2],[4,2],[4,4],[2,4],[2,2]] ] }, ""properties"": { ""name"": ""Pit"", ""depth"": 30.0 } }
] }");
            try
            {
                var geojson = GeoJson.FromFile(file);
                DataTable table = geojson.ToDataDable();

                // The geometry column comes first, then the property names in the order they first
                // appear; "rank" is missing from the last two features and still gets a column.
                Assert.Equal(new[] { "Geometry", "name", "depth", "rank" }, new[] { table.Columns[0].ColumnName, table.Columns[1].ColumnName, table.Columns[2].ColumnName, table.Columns[3].ColumnName });
                // "depth" holds 120.5, null and 30.0 and is absent from one feature, and its
                // column still comes out as double.
                Assert.Equal(typeof(double), table.Columns["depth"].DataType);
                Assert.Equal(4, table.Rows.Count);

                var a = Assert.IsType<Point>(table.Rows[0][0]);
                Assert.Equal(10.5, a.X); Assert.Equal(59.9, a.Y);
                Assert.Equal("Well A", table.Rows[0]["name"]);
                Assert.Equal(120.5, table.Rows[0]["depth"]);
                // Whole numbers such as rank come back as long, hence 1L rather than 1.
                Assert.Equal(1L, table.Rows[0]["rank"]);

                // The third coordinate, 250, makes this a PointZ rather than a Point.
                var b = Assert.IsType<PointZ>(table.Rows[1][0]);
                Assert.Equal(250, b.Z);
                Assert.Equal(DBNull.Value, table.Rows[1]["depth"]);

                var road = Assert.IsType<LineString>(table.Rows[2][0]);
                Assert.Equal(3, road.NumPoints());
                // The segments (0,0)-(3,4) and (3,4)-(3,10) are 5 and 6 long, 11 in all, checked
                // to 9 decimal places.
                Assert.Equal(11, road.Length(), 9);
                // A property absent from a feature reads as DBNull, the same as an explicit null.
                Assert.Equal(DBNull.Value, table.Rows[2]["rank"]);

                var pit = Assert.IsType<Polygon>(table.Rows[3][0]);
                Assert.Single(pit.InteriorRings);
                // The 10 x 10 outer ring less the 2 x 2 hole gives 100 - 4 = 96.
                Assert.Equal(96, pit.Area(), 9);
                Assert.Equal("Pit", table.Rows[3]["name"]);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void ATableWrittenAsAFeatureCollectionLoadsBackThroughTheGeoJsonLoader()
        {
            var source = new DataTable();
            source.Columns.Add("Shape", typeof(Geometry));
            source.Columns.Add("Code", typeof(string));
            source.Columns.Add("RL", typeof(double));
            source.Rows.Add(Geometry.Parse("POINT(10 20)"), "CP1", 101.5);
            source.Rows.Add(Geometry.Parse("POINT(30 40)"), "CP2", 99.25);
            var file = Path.Combine(Path.GetTempPath(), "spatial-" + Guid.NewGuid().ToString("N") + ".geojson");
            try
            {
                // Disposing the stream before Load writes out every byte and releases the file,
                // which File.Create opens without sharing.
                using (var st = File.Create(file))
                    source.ToGeoJsonCollection(st);
                // As the viewer's open-file handler sets the loader up: the file's full path is the command text.
                var loader = new GeoJsonFileLayerLoader();
                var manager = new SceneManager();
                var layer = new Layer(manager, "geojson", manager.LayerSet, true) { Loader = loader, CommandText = file };
                // The layer points at the loader and the loader back at the layer; both links are
                // set before Load runs.
                loader.Layer = layer;

                loader.Load();

                Assert.Null(loader.Error);
                var table = Assert.IsType<DataTable>(layer.Data);
                Assert.Equal(new object[] { "CP1", "CP2" }, new[] { table.Rows[0]["Code"], table.Rows[1]["Code"] });
                Assert.Equal(new object[] { 101.5, 99.25 }, new[] { table.Rows[0]["RL"], table.Rows[1]["RL"] });
                // Column 0 of the loaded table holds the geometry, and row 1 is the point written
                // as POINT(30 40).
                Assert.Equal(30, Assert.IsType<Point>(table.Rows[1][0]).X);
            }
            finally { File.Delete(file); }
        }
    }
}
