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
    }
}
