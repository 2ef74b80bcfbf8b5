/*
 * Tests operations beyond plain overlay: joining line pieces, point tests against a possibly
 * extruded shape, boundaries of collections, and moves of cap, disc and cone shapes. It also
 * covers the text and binary round trips of traverses and grids. Each test builds a small shape by
 * hand and checks a count, a coordinate or a reparsed form.
 */
using System;
using System.IO;
using System.Linq;
using System.Data.SqlTypes;
using BrireLix.Spatial.SqlServer;
using Xunit;

namespace BrireLix.Tests.SpatialSqlServer
{
    public class GeometryOpsTests
    {
        [Fact]
        public void LinesJoinInOrderAndExtrudedPolygonHoldsItsInside()
        {
            // Three pieces given end to start make one line.
            Geometry joined = Geometry.OrderMultiLineString(Geometry.Parse("MULTILINESTRING((0 0,1 0),(1 0,2 0),(2 0,3 0))"), 0.01);
            // The joined result is still a collection, now holding a single line, because the
            // three pieces meet within the 0.01 tolerance.
            Assert.Equal(1, ((GeometryCollection)joined.BaseObject()).NumGeometries());
            Assert.Equal(3.0, joined.Length(), 6);

            // The 10 x 10 square is lifted into 3D; (5, 5) lies inside it and (5, 20) lies beyond
            // its upper edge.
            Geometry square = Geometry.Parse("POLYGON((0 0,10 0,10 10,0 10,0 0))").Project3D();
            Assert.True(GeometryOps.PossiblyExtrudedGeometryContainsPoint(square, 1, 1, 0, new SPoint3D(5, 5, 0)));
            Assert.False(GeometryOps.PossiblyExtrudedGeometryContainsPoint(square, 1, 1, 0, new SPoint3D(5, 20, 0)));
        }

        [Fact]
        public void BoundaryOfTwoLinesIsTheirEndPoints()
        {
            Geometry b = Geometry.Parse("GEOMETRYCOLLECTION(LINESTRING(0 0,1 0),LINESTRING(5 5,6 5))").Boundary();
            // Each line's boundary is its two end points, so the collection maps member by member
            // onto two multipoints.
            Assert.Equal("GEOMETRYCOLLECTION(MULTIPOINT(0 0,1 0),MULTIPOINT(5 5,6 5))", b.ToString());
        }

        [Fact]
        public void TraverseTextParsesBack()
        {
            GeoTraverse t = new GeoTraverse();
            t.AddSegment(new SPoint3D(0, 0, 0), new SPoint3D(1, 0, 0));
            t.AddSegment(new SPoint3D(1, 0, 0), new SPoint3D(1, 1, 0));
            // Parse takes the SqlString form, and the reparsed traverse must print the same text.
            GeoTraverse back = GeoTraverse.Parse(new SqlString(t.ToString()));
            Assert.Equal(2, back.Segments.Count);
            Assert.Equal(t.ToString(), back.ToString());
        }

        // A moved cap, disc or cone keeps its new place when written out and when its mesh is rebuilt.
        [Fact]
        public void MovedCapDiscAndConeKeepTheirPlace()
        {
            SPoint3D o = new SPoint3D(0, 0, 0), x = new SPoint3D(1, 0, 0), y = new SPoint3D(0, 1, 0), z = new SPoint3D(0, 0, 1);
            foreach (Geometry g in new Geometry[] { new Cap(o, x, y, z, 0), new Disc(o, x, y), new OpenCone(o, x, y, z, 0.5) })
            {
                Geometry moved = g.Transform(AffineTransform.FromOffset(10, 0, 0));
                Assert.Equal(10.0, ((PointZ)moved.Centroid().BaseObject()).X, 6);
                Assert.Equal(moved.Bounds().Lower.X, Geometry.Parse(moved.ToString()).Bounds().Lower.X, 6);
                // The clone keeps the moved bounds too, with lower X above 8 after a move of 10.
                Assert.True(moved.Clone().Bounds().Lower.X > 8.0);
            }
        }

        [Fact]
        public void GridWithFloatAndDecimalVariablesRoundTripsThroughBinary()
        {
            GridZ grid = new GridZ(new SPoint3D(0, 0, 0), new SPoint3D(1, 0, 0), new SPoint3D(0, 1, 0), new SPoint3D(0, 0, 1), 2, 1, 1);
            grid.Variables.Add<float>("f").Data[1, 0, 0] = 2.5f;
            grid.Variables.Add<decimal>("d").Data[1, 0, 0] = 7.25m;
            // Both variables come back typed and in the order they were added: float at 0, decimal
            // at 1.
            GridZ back = (GridZ)Geometry.FromBinary(grid.AsBinary().Value);
            Assert.Equal(2.5f, ((float[,,])back.Variables[0].RawData)[1, 0, 0]);
            Assert.Equal(7.25m, ((decimal[,,])back.Variables[1].RawData)[1, 0, 0]);
        }
    }
}
