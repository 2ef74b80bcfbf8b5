/*
 * Tests overlay of points with polygons, relation matrices of point sets, the text form of render
 * attributes and the pit optimiser. The geometry checks compare exact WKT or DE-9IM strings. The
 * optimiser test builds a block-model table and sets the default slope on the shared
 * SlopeSettingsHandler.Instance. It then runs the solver twice on the same table under a time
 * limit and restores the slope afterwards.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using System.Threading.Tasks;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.SqlServer.OptimumShell;
using Xunit;

namespace BrireLix.Tests.SpatialSqlServer
{
    public class PointPolygonAndShellTests
    {
        [Fact]
        public void PointsOutsideAPolygonSurviveItsUnionAndDifference()
        {
            Geometry square = Geometry.Parse("POLYGON((0 0,10 0,10 10,0 10,0 0))");
            // A point outside the square cannot merge into it, so the union becomes a collection
            // holding both.
            Assert.Equal("GEOMETRYCOLLECTION(POLYGON((0 0,10 0,10 10,0 10,0 0)),POINT(20 5))",
                square.Union(Geometry.Parse("POINT(20 5)")).AsText().ToSqlString().Value);
            // (5 5) lies inside the square and drops out, leaving only (20 5), still as a
            // multipoint.
            Assert.Equal("GEOMETRYCOLLECTION(POLYGON((0 0,10 0,10 10,0 10,0 0)),MULTIPOINT(20 5))",
                square.Union(Geometry.Parse("MULTIPOINT((5 5),(20 5))")).AsText().ToSqlString().Value);
            // The point lies within the triangle's bounds but outside the triangle.
            Assert.Equal("POINT(8 8)", Geometry.Parse("POINT(8 8)").Difference(Geometry.Parse("POLYGON((0 0,10 0,0 10,0 0))")).AsText().ToSqlString().Value);
        }

        [Fact]
        public void APolygonZIntersectsAPointInsideIt()
        {
            Geometry pz = Geometry.Parse("POLYGON Z((0 0 1,10 0 1,10 10 1,0 10 1,0 0 1))");
            Assert.Equal(1, pz.Intersects(Geometry.Parse("POINT Z(5 5 1)")));
        }

        [Fact]
        public void ATextureSurvivesTheXmlFormOfRenderAttributes()
        {
            var ra = new RenderAttributes { Texture = new byte[] { 1, 2, 3, 250 } };
            // The texture includes a byte above 127 and must come back unchanged through the text
            // form.
            Assert.Equal(new byte[] { 1, 2, 3, 250 }, (byte[])RenderAttributes.Parse(new SqlString(ra.ToString())).Texture);
        }

        // A 5 x 5 x 2 model of 10 m blocks: the bottom centre block, worth 10, needs the nine blocks above it
        // at a 30 degree slope, each worth -1; the model's edge blocks are never mined.
        [Fact]
        public void RerunningThePitOptimiserOnTheSameModelGivesTheSamePit()
        {
            var dt = new DataTable();
            foreach (string c in new[] { "IX", "IY", "IZ", "NX", "NY", "NZ" }) dt.Columns.Add(c, typeof(int));
            foreach (string c in new[] { "XINC", "YINC", "ZINC", "Value", "XC", "YC", "ZC" }) dt.Columns.Add(c, typeof(double));
            dt.Columns.Add("Region", typeof(string));
            for (int i = 0; i < 5; i++)
                for (int j = 0; j < 5; j++)
                    for (int k = 0; k < 2; k++)
                        dt.Rows.Add(i, j, k, 5, 5, 2, 10.0, 10.0, 10.0, k == 1 ? -1.0 : (i == 2 && j == 2 ? 10.0 : 0.0), 5 + 10 * i, 5 + 10 * j, 5 + 10 * k, "");
            // The solver is given each column's position by name.
            var columns = dt.Columns.Cast<DataColumn>().ToDictionary(c => c.ColumnName, c => c.Ordinal);
            double slope = SlopeSettingsHandler.Instance.DefaultSlope;
            // The default slope lives on a shared instance, so it is saved first and put back in
            // the finally block.
            SlopeSettingsHandler.Instance.DefaultSlope = 30;
            try
            {
                // The second run works on the table the first run wrote FlaggedForMining into, and
                // must flag the same blocks.
                for (int run = 0; run < 2; run++)
                {
                    // Run as a task, so that a solver caught in a loop fails the test instead of stalling it.
                    Task job = Task.Run(() => { DataTable arcs; Solver.Instance.ApplyLerchsGrossman(dt, columns, out arcs); });
                    Assert.True(job.Wait(TimeSpan.FromSeconds(30)));
                    // Ten blocks are flagged: the centre block and the nine that cover it, since
                    // 10 - 9 = 1 is still a gain.
                    Assert.Equal(10, dt.Rows.Cast<DataRow>().Count(r => (int)r["FlaggedForMining"] == 1));
                }
            }
            finally
            {
                SlopeSettingsHandler.Instance.DefaultSlope = slope;
            }
        }

        [Fact]
        public void TwoPointSetsSharingOnePointRelateWithoutRecursing()
        {
            Geometry a = Geometry.Parse("MULTIPOINT Z((0 0 0),(1 1 1))");
            // With one shared point (1,1,1), the interiors meet (0), and each set has a point in
            // the other's exterior (0 at IE and EI). Point sets have no boundary (F), and the
            // exterior-exterior entry is 3 for these Z geometries.
            Assert.Equal("0F0FFF0F3", a.Relation(Geometry.Parse("MULTIPOINT Z((1 1 1),(2 2 2))")));
            // For identical sets, only the interiors meet each other and only the exteriors meet
            // each other.
            Assert.Equal("0FFFFFFF3", a.Relation(Geometry.Parse("MULTIPOINT Z((1 1 1),(0 0 0))")));
            // With no shared point, each interior lies wholly in the other's exterior.
            Assert.Equal("FF0FFF0F3", a.Relation(Geometry.Parse("MULTIPOINT Z((5 5 5))")));
        }

        [Fact]
        public void TwoPointSetsIntersectInTheirSharedPoint()
        {
            Geometry shared = Geometry.Parse("MULTIPOINT Z((0 0 0),(1 1 1))").Intersection(Geometry.Parse("MULTIPOINT Z((1 1 1),(2 2 2))"));
            Assert.Equal("MULTIPOINT Z(1 1 1)", shared.ToString());
        }

        [Fact]
        public void APointSetRelatesToOneOfItsPointsAsContainingIt()
        {
            Geometry set = Geometry.Parse("MULTIPOINT Z((0 0 0),(1 1 1))");
            // The set's interior meets the point, and the set's other point lies in the point's
            // exterior.
            Assert.Equal("0F0FFFFF3", set.Relation(Geometry.Parse("POINT Z(1 1 1)")));
            // Seen from the point, the same relation is the transposed matrix.
            Assert.Equal("0FFFFF0F3", Geometry.Parse("POINT Z(1 1 1)").Relation(set));
            // A one-point multipoint and the equal point relate as identical sets.
            Assert.Equal("0FFFFFFF3", Geometry.Parse("MULTIPOINT Z((1 1 1))").Relation(Geometry.Parse("POINT Z(1 1 1)")));
        }
    }
}
