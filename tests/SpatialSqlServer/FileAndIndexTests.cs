/*
 * Checks several independent helpers: the degrees-minutes-seconds text conversions, a block
 * evaluator over a block table, ellipse overlays with a polygon, the binary round trip of a dump,
 * and a reverse geocoder's radius search. Each test builds its input in memory and checks one
 * derived number against a value worked out by hand.
 */
using System;
using System.Data;
using System.IO;
using BrireLix.Spatial.SqlServer;
using Xunit;

namespace BrireLix.Tests.SpatialSqlServer
{
    public class FileAndIndexTests
    {
        [Fact]
        public void DegreesMinutesSecondsKeepTheSignBelowOneDegreeAndCarryFullSeconds()
        {
            // At -0.5 the degree part is 0, which carries no sign, so the minus must be written in
            // front: -0º30'00''. Reading that text back gives -0.5.
            Assert.Equal("-0º30'00''", ((double?)-0.5).WriteDMS());
            Assert.Equal(-0.5, "-0º30'00''".ReadDMS().Value, 9);
            // Seconds that round up to 60 carry into the minutes and degrees.
            Assert.Equal("13º00'00''", ((double?)12.9999999999).WriteDMS());
        }

        [Fact]
        public void BlockRangeStopsAtTheBlockHoldingTheBoxEdge()
        {
            var table = new DataTable();
            foreach (string c in new[] { "IJK", "XC", "YC", "ZC", "XINC", "YINC", "ZINC", "AU" })
                table.Columns.Add(c, typeof(double));
            // Three 10-unit blocks lie along x with centres 5, 15 and 25, so they span 0..10,
            // 10..20 and 20..30. Each block has AU 1.
            for (int i = 0; i < 3; i++)
                table.Rows.Add(i, i * 10 + 5, 5, 5, 10, 10, 10, 1.0);
            var evaluator = new DataTableBlockEvaluator(table, new SPoint3D(0, 0, 0), new SPoint3D(10, 0, 0),
                new SPoint3D(0, 10, 0), new SPoint3D(0, 0, 10), 3, 1, 1, null, null, "AU");
            // A box reaching halfway into the second block covers the first two blocks only.
            double[] totals = evaluator.Evaluate(new BoundingBox(1, 1, 1, 15, 9, 9),
                delegate (ref SPoint3D p, double sx, double sy, double sz, double sg, double[] grades) { return new double[] { 1 }; });
            Assert.Equal(2.0, totals[0]);
        }

        [Fact]
        public void EllipseUnionAndSymmetricDifferenceWithAPolygonKeepBothShapes()
        {
            var ellipse = new Ellipse(new SPoint2D(0, 0), new SPoint2D(10, 0), new SPoint2D(0, 10));
            Geometry square = Geometry.Parse("POLYGON((0 0,20 0,20 20,0 20,0 0))");
            double shared = ellipse.Intersection(square).Area();
            // The union keeps the ellipse itself; the symmetric difference holds polygon parts of it.
            Assert.Equal(ellipse.Area() + square.Area() - shared, ellipse.Union(square).Area(), 3);
            // The symmetric difference uses the area of the ellipse's polygon, not its exact area:
            // polygon + square - 2*shared.
            Assert.Equal(ellipse.ToPolygon().Area() + square.Area() - 2 * shared, ellipse.SymmetricDifference(square).Area(), 3);
        }

        [Fact]
        public void DumpReadFromBinaryHasItsMesh()
        {
            var dump = (Dump)Geometry.BuildDump(Geometry.Parse("LINESTRING Z(0 0 0,10 0 0,10 10 0,0 10 0,0 0 0)"), 2, 10, 1);
            var stream = new MemoryStream();
            dump.Write(new BinaryWriter(stream));
            // The stream is rewound after writing; without this, Read would start at the end of
            // the data.
            stream.Position = 0;
            var back = new Dump();
            back.Read(new BinaryReader(stream));
            Assert.True(dump.Vertices.Count > 0);
            Assert.Equal(dump.Vertices.Count, back.Vertices.Count);
            Assert.Equal(dump.Area(), back.Area(), 6);
        }

        [Fact]
        public void ClosestShapeBeyondTheRadiusIsNotFound()
        {
            var coder = new ReverseGeocoder(new BoundingBox(0, 0, 0, 100, 100, 0), 10, 10);
            // The line's box holds the point, but the line itself is 90 away.
            coder.Add(Geometry.Parse("LINESTRING(0 0,100 0,100 100)"));
            // A radius of 5 finds nothing, while a radius of 100 finds the line at distance 90.
            Assert.Null(coder.FindClosest(new SPoint2D(10, 90), 5));
            Assert.Equal(90.0, coder.FindClosest(new SPoint2D(10, 90), 100).Distance, 6);
        }
    }
}
