/*
 * Checks geometry types beyond plain lines and polygons: arcs, a 3D convex hull, tetrahedral
 * complexes, a Datamine table round trip and a containment classifier. Each test builds its shapes
 * from WKT or coordinates, runs one operation, and compares lengths, areas, counts or returned
 * values. The arc tests convert to a line string or transform the arc. The solid tests compare
 * simplex counts after a text round trip and an offset. The Datamine test writes a file to the
 * temp directory and reads it back.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using BrireLix.Spatial.SqlServer;
using Xunit;

namespace BrireLix.Tests.SpatialSqlServer
{
    public class CurveAndSolidTests
    {
        [Fact]
        public void ArcsKeepTheirShapeWhenDrawnThroughThreePointsAndWhenMoved()
        {
            // Draw Circle's 2D arc from (10,0) over (0,10) to (0,-10) around the origin: three quarters of the circle.
            var through = (LineString)new Arc(new SPoint2D(10, 0), new SPoint2D(0, 10), new SPoint2D(0, -10)).ToLineString();
            // Coordinates are rounded to 9 decimals to absorb floating error. The line string
            // starts at (0,-10) and ends at (10,0), the reverse of the order in which the points
            // were given.
            var ends = new[] { through[0], through[through.VertexCount - 1] }.Select(p => (Math.Round(p.X, 9), Math.Round(p.Y, 9)));
            Assert.Equal(new[] { (0.0, -10.0), (10.0, 0.0) }, ends);
            // Three quarters of a radius-10 circle is 0.75*2*π*10 ≈ 47.12. The lower bound allows
            // for the chords of the approximating line being a little shorter than the arc.
            Assert.InRange(through.Length(), 46.5, 47.2);

            // A clockwise quarter circle moved 5 to the east and north is still a quarter circle.
            var quarter = new Arc(new SPoint2D(0, 0), new SPoint2D(10, 0), new SPoint2D(0, 10), Math.PI / 2, 0, true);
            // A pure offset must not change the length, which is compared to 9 decimals.
            Assert.Equal(quarter.Length(), quarter.Transform(AffineTransform.FromOffset(5, 5, 0)).Length(), 9);
        }

        [Fact]
        public void ConvexHullOfPointsBelowTheOriginIsTheirBox()
        {
            Geometry corners = Geometry.Parse("MULTIPOINT Z((-20 -20 -20),(-10 -20 -20),(-20 -10 -20),(-10 -10 -20),(-20 -20 -10),(-10 -20 -10),(-20 -10 -10),(-10 -10 -10),(-14 -15 -16))");
            // The hull is the 10-unit cube spanned by the eight corners, and its surface is 6*100
            // = 600. The ninth point lies inside and adds nothing.
            Assert.Equal(600.0, corners.ConvexHull().Area(), 6);
        }

        [Fact]
        public void TetrahedraSurviveTextRoundTripAndMove()
        {
            var cube = new ComplexZ();
            // The cube's eight corners plus one inner point are triangulated into tetrahedra.
            cube.TriangulateMultiPoint((MultiPointZ)Geometry.Parse("MULTIPOINT Z((0 0 0),(10 0 0),(0 10 0),(10 10 0),(0 0 10),(10 0 10),(0 10 10),(10 10 10),(4 5 6))").BaseObject(), false);
            int count = cube.Simplexes.Count;
            Assert.True(count > 0);

            // The WKT text round trip and the 100-unit offset must each keep the simplex count.
            Assert.Equal(count, ComplexZ.Parse(cube.ToString()).Simplexes.Count);
            Assert.Equal(count, ((ComplexZ)cube.Transform(AffineTransform.FromOffset(100, 0, 0))).Simplexes.Count);
        }

        [Fact]
        public void DatamineTableKeepsBlankAndFullPrecisionGrades()
        {
            string path = Path.Combine(Path.GetTempPath(), "curves-" + Guid.NewGuid().ToString("N") + ".dm");
            try
            {
                using (var dm = new DatamineAccessor())
                {
                    dm.Create(path, "AU");
                    // This value has more digits than single precision holds; the next row stores
                    // a null.
                    dm.CurrentRow["AU"] = 1.2345678901;
                    dm.Write();
                    dm.CurrentRow["AU"] = DBNull.Value;
                    dm.Write();
                    dm.Close();
                }
                using (var dm = new DatamineAccessor())
                {
                    dm.Open(path, true);
                    // The grade must come back exactly as written, and the null row must come back
                    // as DBNull.Value.
                    Assert.Equal(1.2345678901, (double)dm.Read()["AU"]);
                    Assert.Equal(DBNull.Value, dm.Read()["AU"]);
                }
            }
            finally
            {
                File.Delete(path);
            }
        }

        [Fact]
        public void ClassifierFindsTheGeometryColumnAfterAnObjectColumn()
        {
            var regions = new DataTable();
            // The object-typed ID column comes before the geometry column, so the classifier
            // cannot take the first column as the shape.
            regions.Columns.Add("ID", typeof(object));
            regions.Columns.Add("Geometry", typeof(Geometry));
            regions.Columns.Add("Rock", typeof(string));
            regions.Rows.Add(1, Geometry.Parse("POLYGON((0 0,10 0,10 10,0 10,0 0))"), "granite");
            regions.Rows.Add(2, Geometry.Parse("POLYGON((10 0,20 0,20 10,10 10,10 0))"), "shale");
            Geometry sample = Geometry.Parse("POINT(15 5)");

            // Index 2 is the Rock column. (15 5) lies in the second square, 10..20 by 0..10, so
            // both classifiers answer shale.
            var sql = new ContainsClassifier { Table = regions, ClassificationIndex = 2 };
            var screens = new BrireLix.Spatial.ContainsClassifier { Table = regions, ClassificationIndex = 2 };
            Assert.Equal("shale", sql.Classify(sample));
            Assert.Equal("shale", screens.Classify(sample));
        }
    }
}
