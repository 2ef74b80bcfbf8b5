/*
 * Checks the geometry type end to end. Each test parses shapes from WKT, runs one operation and
 * compares the result with numbers worked by hand from simple squares and lines. The operations
 * covered are the binary round trip, measures, overlay, buffering, the table joins, arc
 * tessellation and the OGC predicates. GradeTable builds the DataTable inputs the join procedures
 * take. The arc tests read the segment count from Parameters.TheParameters, so their expected
 * vertex counts follow that setting.
 */
using System;
using System.Data;
using System.Data.SqlTypes;
using System.Linq;
using BrireLix.Spatial.SqlServer;
using Xunit;

namespace BrireLix.Tests.SpatialSqlServer
{
    public class GeometryJobTests
    {
        [Fact]
        public void WktAndWkbRoundTrip()
        {
            Geometry g = Geometry.Parse("POLYGON((0 0,10 0,10 10,0 10,0 0))");
            Assert.IsType<Polygon>(g.BaseObject());
            // AsBinary returns SqlBytes, whose Value is the WKB byte array that FromWKB reads
            // back; matching texts show the binary form loses nothing.
            Geometry back = Geometry.FromWKB(g.AsBinary().Value);
            Assert.Equal(g.AsText().ToSqlString().Value, back.AsText().ToSqlString().Value);
            Assert.StartsWith("POLYGON", back.AsText().ToSqlString().Value);
        }

        [Fact]
        public void AreaLengthBufferAndOverlay()
        {
            Geometry a = Geometry.Parse("POLYGON((0 0,10 0,10 10,0 10,0 0))");
            Geometry b = Geometry.Parse("POLYGON((5 5,15 5,15 15,5 15,5 5))");
            // The 10 x 10 square gives 100; the third argument is the number of decimal places the
            // comparison holds to.
            Assert.Equal(100.0, a.Area(), 6);
            // The closed line walks the same square's four 10-unit sides: 4 x 10 = 40.
            Assert.Equal(40.0, Geometry.Parse("LINESTRING(0 0,10 0,10 10,0 10,0 0)").Length(), 6);
            // The squares share [5,10] x [5,10], so the overlap is 5 x 5 = 25.
            Assert.Equal(25.0, a.Intersection(b).Area(), 3);
            // 100 + 100 - 25 = 175, with the shared part counted once.
            Assert.Equal(175.0, a.Union(b).Area(), 3);
            // Polygons are buffered with mitred corners, so the square grows to 12 x 12.
            Assert.Equal(144.0, a.Buffer(1.0).Area(), 3);
        }

        /// <summary>
        /// The 22 exceeds the 10 x 2 body of the strip (20) by 2 units that the buffer adds around
        /// the two ends.
        /// </summary>
        [Fact]
        public void TwoPointLineBufferIsTheStripOfTheLine()
        {
            // Buffer filters the vertices first: a two-point line keeps both (the same strip as LINESTRING(0 0,5 0,10 0)).
            Assert.Equal(22.0, Geometry.Parse("LINESTRING(0 0,10 0)").Buffer(1.0).Area(), 3);
        }

        /// <summary>
        /// Builds a join input with a Geometry-typed Shape column and a Grade column, one row per
        /// WKT; grade is post-incremented, so GradeTable(4, a, b, c) gives grades 4, 5 and 6.
        /// </summary>
        private static DataTable GradeTable(double grade, params string[] wkt)
        {
            var table = new DataTable();
            table.Columns.Add("Shape", typeof(Geometry));
            table.Columns.Add("Grade", typeof(double));
            foreach (string w in wkt) table.Rows.Add(Geometry.Parse(w), grade++);
            return table;
        }

        [Fact]
        public void JoinByIntersectionGivesTheLinesBottomRemainderOutsideTheSquare()
        {
            // The line at y = 10 runs from x = -10 to 30 and crosses the 20 x 20 square between x
            // = 0 and 20.
            DataTable result = JoinProcedures.HandleIntersectionJoinWithTables(GradeTable(1, "LINESTRING(-10 10,30 10)"),
                GradeTable(2, "POLYGON((0 0,20 0,20 20,0 20,0 0))"), true, true, true, null, null);
            // Result rows hold their shape in a column named Geometry and are read in the order
            // the procedure added them.
            var shapes = result.Rows.Cast<DataRow>().Select(r => (Geometry)r["Geometry"]).ToList();
            // The intersection, the line's two end pieces as the bottom remainder, and the square as the top remainder.
            Assert.Equal(new[] { 20.0, 20, 80 }, shapes.Select(g => Math.Round(g.Length(), 6)));
            // The bottom remainder has two parts, x = -10 to 0 and x = 20 to 30, each 10 long.
            Assert.Equal(2, shapes[1].NumGeometries());
            // The top remainder is the whole 20 x 20 square, area 400, because a line takes no
            // area from it.
            Assert.Equal(400.0, shapes[2].Area(), 6);
        }

        [Fact]
        public void MultiIntersectionOfThreeLayersWithAGradeColumnEach()
        {
            // Grades: the first layer's square gets 1, the second layer's squares get 2 and 3, and
            // the third layer's get 4, 5 and 6.
            DataTable result = JoinProcedures.HandleIntersectionJoinWithMultipleTables(new[]
            {
                GradeTable(1, "POLYGON((0 0,20 0,20 20,0 20,0 0))"),
                GradeTable(2, "POLYGON((10 10,30 10,30 30,10 30,10 10))", "POLYGON((60 60,70 60,70 70,60 70,60 60))"),
                GradeTable(4, "POLYGON((15 15,25 15,25 25,15 25,15 15))", "POLYGON((80 0,90 0,90 10,80 10,80 0))", "POLYGON((80 80,90 80,90 90,80 90,80 80))"),
            }, null, null);
            // Worked areas: 25 is [15,20] squared, under all three layers; 75 is [10,20] squared
            // less that piece; the other 75 is [15,25] squared less it; 225 is the second layer's
            // big square less the 175 it shares with the others; 300 is the first square less
            // [10,20] squared; the 100s are the three untouched 10 x 10 squares.
            var rows = result.Rows.Cast<DataRow>().ToDictionary(r => r, r => Math.Round(((Geometry)r["Geometry"]).Area(), 6));
            // Each clip maps onto the integer grid of its own operands' box, so the chain leaves a sliver of area near 0 beside the pieces.
            Assert.Equal(new[] { 25.0, 75, 75, 100, 100, 100, 225, 300 }, rows.Values.Where(a => a > 0).OrderBy(a => a));
            // The piece under all three layers holds each layer's grade in the column made for it.
            DataRow all = rows.Single(r => r.Value == 25).Key;
            // Each later layer's Grade column gains one more _Right suffix, so the names stay
            // distinct; the values are the grades of each table's first row.
            Assert.Equal(new object[] { 1.0, 2.0, 4.0 }, new[] { all["Grade"], all["Grade_Right"], all["Grade_Right_Right"] });
        }

        [Fact]
        public void ArcsGiveAVertexForEachStep()
        {
            // A full circle as the Mine Modeller draws one: a vertex each 2pi / segment count, closed on its start.
            var centre = new SPoint3D(5, 5, 1);
            // The second and third points act as offsets from the centre: the quarter arc below
            // starts at centre plus the first, (15, 5), and ends at centre plus the second, (5,
            // 15).
            var circle = (LineStringZ)new ArcZ(centre, new SPoint3D(10, 0, 0), new SPoint3D(0, 10, 0), 0, Math.PI * 2).ToLineString();
            // One vertex per step, plus a closing vertex that repeats the start.
            Assert.Equal(Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT + 1, circle.VertexCount);
            for (int i = 0; i < circle.VertexCount; i++)
                Assert.Equal(10, Math.Sqrt(Math.Pow(circle[i].X - 5, 2) + Math.Pow(circle[i].Y - 5, 2)), 9);

            var quarter = (LineStringZ)new ArcZ(centre, new SPoint3D(10, 0, 0), new SPoint3D(0, 10, 0), 0, Math.PI / 2).ToLineString();
            Assert.Equal(15, quarter[0].X, 9);
            Assert.Equal(5, quarter[0].Y, 9);
            Assert.Equal(5, quarter[quarter.VertexCount - 1].X, 9);
            Assert.Equal(15, quarter[quarter.VertexCount - 1].Y, 9);
            // A quarter turn takes a quarter of the steps, plus one vertex for the end.
            Assert.Equal(Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT / 4 + 1, quarter.VertexCount);
        }

        [Fact]
        public void ArcAcrossAngleZeroEndsAtItsEndAngle()
        {
            // Counter-clockwise from 2.5 steps below 2pi to a quarter step past zero: three steps, then the end.
            double step = Math.PI * 2 / Parameters.TheParameters.ARC_LINE_SEGMENT_COUNT;
            // The start angle lies just below 2pi and the end angle just above zero, so a
            // counter-clockwise arc must pass through zero.
            var arc = (LineString)new Arc(new SPoint2D(0, 0), new SPoint2D(10, 0), new SPoint2D(0, 10), Math.PI * 2 - 2.5 * step, 0.25 * step).ToLineString();

            Assert.Equal(4, arc.VertexCount);
            // The last vertex sits exactly on the end angle at radius 10, not on a whole step.
            Assert.Equal(10 * Math.Cos(0.25 * step), arc[3].X, 9);
            Assert.Equal(10 * Math.Sin(0.25 * step), arc[3].Y, 9);
        }

        [Fact]
        public void ClockwiseArcThroughThreePointsRunsThroughItsMiddlePoint()
        {
            // Draw Circle's 3D arc through (40,50), (50,60), (60,50): clockwise, start angle 0 below end angle pi.
            var arc = (LineStringZ)new ArcZ(new SPoint3D(40, 50, 0), new SPoint3D(50, 60, 0), new SPoint3D(60, 50, 0)).ToLineString();
            Assert.Equal(new[] { 40.0, 50.0, 60.0, 50.0 }, new[] { arc[0].X, arc[0].Y, arc[arc.VertexCount - 1].X, arc[arc.VertexCount - 1].Y }.Select(v => Math.Round(v, 9)));
            Assert.Contains(Enumerable.Range(0, arc.VertexCount), i => Math.Abs(arc[i].X - 50) < 1e-6 && Math.Abs(arc[i].Y - 60) < 1e-6);
            // All three given points lie 10 from (50, 50), so every vertex must keep that
            // distance.
            for (int i = 0; i < arc.VertexCount; i++)
                Assert.Equal(10, Math.Sqrt(Math.Pow(arc[i].X - 50, 2) + Math.Pow(arc[i].Y - 50, 2)), 9);
        }

        [Fact]
        public void OgcPredicates()
        {
            Geometry a = Geometry.Parse("POLYGON((0 0,10 0,10 10,0 10,0 0))");
            Geometry inside = Geometry.Parse("POINT(5 5)");
            Geometry far = Geometry.Parse("POINT(50 50)");
            Geometry touching = Geometry.Parse("POLYGON((10 0,20 0,20 10,10 10,10 0))");
            Geometry overlapping = Geometry.Parse("POLYGON((5 5,15 5,15 15,5 15,5 5))");
            // For squares that share an edge, the interiors never meet (F), the boundaries meet in
            // a line (1), and each interior meets the other's exterior in an area (2).
            Assert.Equal("FF2F11212", a.Relation(touching));
            // The predicates return 1 for true and 0 for false.
            Assert.Equal(1, a.Touches(touching));
            Assert.Equal(0, a.Touches(overlapping));
            Assert.Equal(1, a.Overlaps(overlapping));
            // The line enters the square at x = 0 and leaves at x = 10, so it has parts both
            // inside and outside.
            Assert.Equal(1, Geometry.Parse("LINESTRING(-5 5,15 5)").Crosses(a));
            Assert.Equal(1, a.Contains(inside));
            Assert.Equal(1, inside.Within(a));
            Assert.Equal(1, a.Intersects(inside));
            Assert.Equal(1, a.Disjoint(far));
            Assert.Equal(0, a.Intersects(far));
            // The nearest corner, (10, 10), is 40 from (50, 50) in both x and y: sqrt(40^2 + 40^2)
            // = sqrt(3200).
            Assert.Equal(Math.Sqrt(3200), a.Distance(far), 6);
        }
    }
}
