/*
 * Round-trips a layer through the viewer's .svu file format. A two-row table of geometries and
 * fields is saved by one SVUFileLayerLoader into a temp folder, and a second layer reads it back
 * through another loader. The folder path serves as the connection string and the file name as the
 * command text. The folder is deleted afterwards whatever the outcome.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.Presentation
{
    // The viewer's own data file (.svu), as its open-file table loads it: a layer made here is written through the loader and a
    // second layer reads it back.
    public class PresentationSvuFileTests
    {
        [Fact]
        public void ALayerWrittenToAnSvuFileLoadsBackWithItsGeometriesAndFields()
        {
            string folder = Path.Combine(Path.GetTempPath(), "presentation-svu-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            try
            {
                var manager = new SceneManager();
                var table = new DataTable("wells");
                table.Columns.Add("Geometry", typeof(Geometry));
                table.Columns.Add("Name", typeof(string));
                table.Columns.Add("Depth", typeof(double));
                table.Rows.Add(Geometry.Parse("POINT(10 20)"), "W1", 12.5);
                table.Rows.Add(Geometry.Parse("LINESTRING(0 0,5 5)"), "W2", 30.0);
                // The folder is the connection string and "wells.svu" the command text, so the
                // reader below opens the same file.
                var saved = new Layer(manager) { Description = "wells", ConnectionString = folder, CommandText = "wells.svu", Data = table };
                var writer = new SVUFileLayerLoader { Layer = saved };
                writer.Save(null, null, null);
                Assert.Null(writer.Error);

                // Only the location is given, with no Data, so everything asserted comes from the
                // file.
                var opened = new Layer(manager) { Description = "opened", ConnectionString = folder, CommandText = "wells.svu" };
                var reader = new SVUFileLayerLoader { Layer = opened };
                reader.Load();

                Assert.Null(reader.Error);
                var read = Assert.IsType<DataTable>(opened.Data);
                Assert.Equal(new[] { "W1", "W2" }, read.Rows.Cast<DataRow>().Select(r => (string)r["Name"]));
                Assert.Equal(30.0, (double)read.Rows[1]["Depth"]);
                // DataRow lookup by name ignores case when only one column matches, so "geometry"
                // finds the saved "Geometry" column. Both sides are compared as text.
                Assert.Equal(Geometry.Parse("POINT(10 20)").ToString(), read.Rows[0]["geometry"].ToString());
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
