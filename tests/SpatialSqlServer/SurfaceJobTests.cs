using System.Collections.Generic;
using System.Linq;
using BrireLix.Spatial.SqlServer;
using Xunit;

namespace BrireLix.Tests.SpatialSqlServer
{
    public class SurfaceJobTests
    {
        // A triangular ring at z = 0 with one point inside it at depth 9: the managed TIN builder
        // (ear clipping, then each point inserted into the facet it falls in) gives a pit of 3 facets.
        static TinZ Pit()
        {
            var ring = Geometry.Parse("LINESTRING Z(0 0 0,10 0 0,0 10 0,0 0 0)");
            var pts = Geometry.Parse("MULTIPOINT Z((2 2 -9))");
            return TinZ.BuildFromRingAndPoints(ring, pts);
        }

        [Fact]
        public void TinFromPointsAndContour()
        {
            TinZ tin = Pit();
            Assert.Equal(3, tin.Facets.Count);
            // At half depth the contour is the ring shrunk by half towards the bottom point.
            Geometry contour = tin.Contour(new SPoint3D(0, 0, 1), -4.5);
            Assert.Equal((20 + System.Math.Sqrt(200)) / 2, contour.Length(), 3);
        }

        [Fact]
        public void VolumeBelowPlane()
        {
            // A pyramid of base 50 and depth 9 holds 150 below z = 0.
            Assert.Equal(150.0, Pit().VolumeBelowPlane(new SPoint3D(0, 0, 1), 0.0), 3);
        }

        [Fact]
        public void VolumeBetweenSurfaces()
        {
            var ring = Geometry.Parse("LINESTRING Z(0 0 0,10 0 0,0 10 0,0 0 0)");
            TinZ top = TinZ.BuildFromRingAndPoints(ring, Geometry.Parse("MULTIPOINT Z((2 2 0))"));
            IList<Geometry> cuts, fills;
            top.CutAndFill(Pit(), out cuts, out fills);
            // The flat top lies above the pit everywhere: one fill solid of the pit's 150.
            Assert.Empty(cuts);
            Assert.Equal(150.0, System.Math.Abs(fills.Sum(g => g.Volume())), 3);
        }

        [Fact]
        public void DrapeRaisesAPointBelowTheSurfaceOntoIt()
        {
            // A flat surface at z 10 over a 2D point, draped along the plan view's direction (looking down).
            TinZ flat = TinZ.BuildFromRingAndPoints(Geometry.Parse("LINESTRING Z(0 0 10,100 0 10,100 100 10,0 100 10,0 0 10)"), Geometry.Parse("MULTIPOINT Z((50 50 10))"));
            SPoint3D p = ((PointZ)flat.Drape(Geometry.Parse("POINT(30 40)"), new SPoint3D(0, 0, -1)).BaseObject()).BasePoint3D;
            Assert.Equal(new[] { 30, 40, 10.0 }, new[] { p.X, p.Y, p.Z });
        }

        [Fact]
        public void ClusteringSplitsByValue()
        {
            var ac = new AutoCluster<int>();
            for (int i = 0; i < 10; i++)
                ac.RootNode.Add(i, new SPoint2D(i < 5 ? i : 100 + i, 0), 1.0);
            ac.Process(5.0);
            var leaves = ac.RootNode.LeafNodes.ToList();
            Assert.Equal(2, leaves.Count);
            Assert.All(leaves, l => Assert.Equal(5.0, l.Value));
        }

        [Fact]
        public void SpatialIndexQueries()
        {
            var idx = new GeoIndexer(new BoundingBox(0, 0, 0, 100, 100, 10), 10, 10, 1);
            idx.Add(Geometry.Parse("POINT(5 5)"));
            idx.Add(Geometry.Parse("POINT(50 50)"));
            idx.Add(Geometry.Parse("LINESTRING(80 80,90 90)"));
            var found = idx.TouchingBounds(new BoundingBox(40, 40, 0, 95, 95, 10)).ToList();
            Assert.Equal(2, found.Count);
        }

        // The jobs below run on stubs/NativeGeometry, the stand-in for the product's native geogram and manifold libraries.

        [Fact]
        public void SurfaceOfAPolygonWithAHoleLeavesTheHoleOpen()
        {
            var gc = new GeometryCollection();
            gc.Add(Geometry.Parse("POLYGON Z((0 0 5,20 0 5,20 20 5,0 20 5,0 0 5),(5 5 5,15 5 5,15 15 5,5 15 5,5 5 5))"));
            TinZ tin = (TinZ)gc.BuildSurface(new SPoint3D(0, 0, 1));
            // 400 less the hole's 100: every facet lies inside the outer ring and none in the hole.
            Assert.Equal(8, tin.Facets.Count);
            Assert.Equal(300, tin.Area(), 6);
        }

        [Fact]
        public void DistanceClustersSplitGroupsFartherApartThanTheLimit()
        {
            var dc = new DistanceClusterer<int>();
            for (int i = 0; i < 6; i++)
                dc.Add(new SPoint2D(500000 + (i < 3 ? 0 : 100) + i % 3, 5000000 + (i % 3 == 2 ? 2 : 0)), i);
            var utm33 = CoordinateTransformation.GetInfo("PROJCS[\"WGS 84 / UTM zone 33N\",GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563]],PRIMEM[\"Greenwich\",0],UNIT[\"degree\",0.0174532925199433]],PROJECTION[\"Transverse_Mercator\"],PARAMETER[\"latitude_of_origin\",0],PARAMETER[\"central_meridian\",15],PARAMETER[\"scale_factor\",0.9996],PARAMETER[\"false_easting\",500000],PARAMETER[\"false_northing\",0],UNIT[\"metre\",1]]");
            var groups = dc.Process(5, utm33).Where(g => g.Count > 0).Select(g => string.Join(",", g.OrderBy(i => i))).OrderBy(g => g);
            Assert.Equal(new[] { "0,1,2", "3,4,5" }, groups);
            // Fewer than three points: the clusterer's own message, from the triangulator's error.
            var two = new DistanceClusterer<int>();
            two.Add(new SPoint2D(0, 0), 0);
            two.Add(new SPoint2D(1, 0), 1);
            Assert.Equal("Triangulation error: fewer than three points", Assert.Throws<SpatialVUException>(() => two.Process(5, utm33)).Message);
        }

        // A closed 10 m box from (o o o), its facets facing out.
        static TinZ Box(double o)
        {
            var c = Enumerable.Range(0, 8).Select(i => new SPoint3D(o + (i % 4 == 1 || i % 4 == 2 ? 10 : 0), o + (i % 4 >= 2 ? 10 : 0), o + (i >= 4 ? 10 : 0))).ToArray();
            var tin = new TinZ();
            tin.Vertices.Bounds = new BoundingBox(o, o, o, o + 10, o + 10, o + 10);
            int[] f = { 0, 2, 1, 0, 3, 2, 4, 5, 6, 4, 6, 7, 0, 1, 5, 0, 5, 4, 1, 2, 6, 1, 6, 5, 2, 3, 7, 2, 7, 6, 3, 0, 4, 3, 4, 7 };
            for (int i = 0; i < f.Length; i += 3)
                tin.AddFacet(c[f[i]], c[f[i + 1]], c[f[i + 2]]);
            return tin;
        }

        [Fact]
        public void UnionAndDifferenceOfOverlappingBoxes()
        {
            // The boxes overlap in a 5 m cube of 125.
            Assert.Equal(1875, Box(0).Union(Box(5)).Volume(), 6);
            Assert.Equal(875, Box(0).Difference(Box(5)).Volume(), 6);
        }

        [Fact]
        public void MeshSavedAndLoadedAgain()
        {
            string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "brirelix-box.off");
            Box(0).WriteToGeogramFile(file);
            TinZ back = TinZ.FromGeogramFile(file);
            System.IO.File.Delete(file);
            Assert.Equal(12, back.Facets.Count);
            Assert.Equal(1000, back.Volume(), 6);
        }

        [Fact]
        public void PointsAndLinesIntersectAPlainBox()
        {
            TinZ box = Box(0);
            Assert.IsType<PointZ>(new PointZ(new SPoint3D(5, 5, 5)).Intersection(box).BaseObject());
            Assert.Equal(1, Geometry.Parse("MULTIPOINT Z((5 5 5),(-20 -20 -20),(20 20 20))").Intersection(box).NumGeometries());
            Assert.NotEqual(0, Geometry.Parse("MULTILINESTRING Z((-5 5 5,15 5 5))").BaseObject().Intersection(box).NumGeometries());
        }

        [Fact]
        public void PointsOutsideABoxAreItsDifference()
        {
            Geometry points = Geometry.Parse("MULTIPOINT Z((5 5 5),(-20 -20 -20),(20 20 20))");
            Assert.Equal(2, points.Difference(Box(0)).NumGeometries());
            Assert.IsType<GeometryCollection>(points.SymmetricDifference(Box(0)));
        }

        [Fact]
        public void PointsWhoseBoundsMissPartOfABoxAreFoundInIt()
        {
            // The points' bounds are a line through the box, far smaller than the box.
            Geometry points = Geometry.Parse("MULTIPOINT Z((5 5 5),(50 5 5))");
            Assert.Equal("MULTIPOINT Z(5 5 5)", points.Intersection(Box(0)).ToString());
            Assert.Equal("MULTIPOINT Z(50 5 5)", points.Difference(Box(0)).ToString());
        }
    }
}
