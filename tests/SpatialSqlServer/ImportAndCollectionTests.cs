using System;
using System.Linq;
using BrireLix.Spatial.SqlServer;
using Xunit;

namespace BrireLix.Tests.SpatialSqlServer
{
    public class ImportAndCollectionTests
    {
        [Fact]
        public void AreaPortionBelowAPlaneTakesEveryPolygonAndEveryLeg()
        {
            var up = new SPoint3D(0, 1, 0);
            // Two 2 x 2 squares side by side: 4 units of area lie below y = 1, one piece in each square.
            foreach (string wkt in new[] { "MULTIPOLYGON(((0 0,2 0,2 2,0 2,0 0)),((4 0,6 0,6 2,4 2,4 0)))",
                "MULTIPOLYGON Z(((0 0 0,2 0 0,2 2 0,0 2 0,0 0 0)),((4 0 0,6 0 0,6 2 0,4 2 0,4 0 0)))" })
            {
                Geometry portion = Geometry.Parse(wkt).ExtractAreaPortion(up, 4, 1e-6);
                Assert.Equal(2, portion.NumGeometries());
                Assert.Equal(4.0, portion.Area(), 3);
            }
            // An arch whose two legs stand below y = 1: both legs, 1 x 1 each, make up the 2 units below it.
            Geometry arch = Geometry.Parse("POLYGON((0 0,1 0,1 2,2 2,2 0,3 0,3 3,0 3,0 0))");
            Geometry legs = arch.ExtractAreaPortion(up, 2, 1e-6);
            Assert.Equal(2, legs.NumGeometries());
            Assert.Equal(1.0, legs.Bounds().Upper.Y, 3);
        }

        [Fact]
        public void LineIntersectionKeepsTheOverlapBesideTheCrossingPoint()
        {
            // The line runs along the first line from x = 2 to 10 and crosses the second at (20, 0).
            Geometry lines = Geometry.Parse("MULTILINESTRING Z((0 0 0,10 0 0),(20 -5 0,20 5 0))");
            Geometry both = lines.Intersection(Geometry.Parse("LINESTRING Z(2 0 0,25 0 0)"));
            Assert.Equal(8.0, both.Length(), 6);
            Assert.Equal(2, both.NumGeometries());
            // One line overlapping another from x = 2 to 8 and crossing it at (10, 5).
            Geometry single = Geometry.Parse("LINESTRING Z(0 0 0,10 0 0,10 10 0)").Intersection(Geometry.Parse("LINESTRING Z(2 0 0,8 0 0,8 5 0,12 5 0)"));
            Assert.Equal(6.0, single.Length(), 6);
            Assert.Equal(2, single.NumGeometries());
        }

        [Fact]
        public void BigEndianWkbWithoutSridReadsSridZero()
        {
            byte[] wkb = { 0, 0, 0, 0, 1, 0x40, 0x24, 0, 0, 0, 0, 0, 0, 0x40, 0x34, 0x19, 0x99, 0x99, 0x99, 0x99, 0x9A };
            Geometry p = Geometry.FromWKB(wkb);
            Assert.Equal(new[] { 10.0, 20.1 }, new[] { p.Bounds().Lower.X, p.Bounds().Lower.Y });
            Assert.Equal(0, p.SRID);
        }

        [Fact]
        public void EvenIntervalsOfFourValuesInTwoAreMinimumCutAndMaximum()
        {
            // Buckets 0-2, 2-4, 4-6 and 6-10 hold 1, then 2 and 3, then 4.
            var h = new Histogram(0, 10, 4);
            foreach (double v in new[] { 1.0, 2, 3, 4 })
                h.Add(v);
            Assert.Equal(new[] { 1.0, 3, 4 }, h.GetEvenIntervals(2).ToArray());
            Assert.Equal(3.0, h.Median);
        }
    }
}
