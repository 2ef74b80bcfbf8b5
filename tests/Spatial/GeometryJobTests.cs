/*
 * Exercises several spatial routines, each test building its input in code and checking the result
 * against values that can be worked out by hand. It covers the LatLong to World Mercator
 * transformation, the registration of SRID pairs, Delaunay triangulation of five points and
 * rectangle tessellation of a polygon with a hole. It also covers a U3D write-and-read round trip
 * through a MemoryStream, PathComparer's route deviation, and two Sweep classes fed the same
 * segments.
 */
using System.IO;
using System.Linq;
using BrireLix.Spatial;
using BrireLix.Spatial.SqlServer;
using CoordinateTransformation = BrireLix.Spatial.CoordinateTransformation;
using BrireLix.Spatial.Tesselation;
using BrireLix.Spatial.U3D;
using Xunit;

namespace BrireLix.Tests.Spatial
{
    public class GeometryJobTests
    {
        [Fact]
        public void TransformsLatLongToMercatorAndBack()
        {
            var ct = new CoordinateTransformation(CoordinateTransformation.LatLongWKT, CoordinateTransformation.WorldMercatorWKT);
            var xy = ct.Transform2D(new SPoint2D(10, 0));
            // At the equator, 10 degrees of longitude is 6378137 m x 10 x pi / 180, about
            // 1113194.908 m, and latitude 0 maps to y = 0.
            Assert.Equal(1113194.908, xy.X, 3);
            Assert.Equal(0, xy.Y, 3);
            var back = ct.InverseTransform2D(new SPoint2D(xy.X, 1000000));
            // Longitude comes back as 10 whatever the northing, since in Mercator x depends on
            // longitude alone.
            Assert.Equal(10, back.X, 6);
            Assert.Equal(9.005883, back.Y, 6);
        }

        [Fact]
        public void ReloadedAndReinitializedSridPairsUseTheNewPairBothWays()
        {
            // Loading a pair a second time replaces it.
            CoordinateTransformation.LoadTransformation(904326, CoordinateTransformation.LatLongWKT, 903395, CoordinateTransformation.WorldMercatorWKT);
            CoordinateTransformation.LoadTransformation(904326, CoordinateTransformation.LatLongWKT, 903395, CoordinateTransformation.WorldMercatorWKT);
            var ct = new CoordinateTransformation(904326, 903395);
            // Initialize swaps the direction: forward now runs from 903395 to 904326, so metres
            // come back as degrees and the inverse gives metres again.
            ct.Initialize(903395, 904326);
            Assert.Equal(10, ct.Transform2D(new SPoint2D(1113194.908, 0)).X, 6);
            Assert.Equal(1113194.908, ct.InverseTransform2D(new SPoint2D(10, 0)).X, 3);
            // WKT cut off with an unclosed bracket is rejected.
            Assert.False(CoordinateTransformation.Isvalid("PROJCS[\"broken\""));
        }

        [Fact]
        public void TriangulatesASquareWithItsCentre()
        {
            var d = new DelaunayTriangulation<int>();
            foreach (var p in new[] { new SPoint2D(0, 0), new SPoint2D(4, 0), new SPoint2D(4, 4), new SPoint2D(0, 4), new SPoint2D(2, 2) })
                d.GetVertices().Add(new DelaunayTriangulation<int>.Vertex2(p));
            d.Triangulate();
            var triangles = d.GetTriangles();
            // Five points with four on the hull give 2 x 5 - 4 - 2 = 4 triangles, each one fanning
            // out from the centre (2, 2).
            Assert.Equal(4, triangles.Count);
            Assert.All(triangles, t => Assert.Contains(new SPoint2D(2, 2), new[] { t.GetVertexA().GetPosition(), t.GetVertexB().GetPosition(), t.GetVertexC().GetPosition() }));
        }

        [Fact]
        public void TesselatesAPolygonWithAHole()
        {
            var outer = new LineString(new SPoint2D(0, 0), new SPoint2D(6, 0), new SPoint2D(6, 6), new SPoint2D(0, 6), new SPoint2D(0, 0));
            var hole = new LineString(new SPoint2D(1.5, 1.5), new SPoint2D(4.5, 1.5), new SPoint2D(4.5, 4.5), new SPoint2D(1.5, 4.5), new SPoint2D(1.5, 1.5));
            var t = new RectangleTesselator();
            t.BoundaryGeometries.Add(new Polygon(new[] { outer, hole }));
            var cells = t.GetEnumerator().ToList();
            // Unit cells: the ring touches all cells of the 6 x 6 square but the four inside the hole.
            Assert.Equal(32, cells.Count);
            // The cell with lower corner (2, 2) spans 2..3 in x and in y, wholly inside the hole's
            // 1.5..4.5, so it is left out.
            Assert.DoesNotContain(cells, c => c.Bounds().Lower.X == 2 && c.Bounds().Lower.Y == 2);
        }

        [Fact]
        public void ExportsASmallMeshAsU3D()
        {
            var mesh = new CLODMeshContinuation { MeshName = "Square" };
            mesh.Positions.AddRange(new[] { new SPoint3D(0, 0, 0), new SPoint3D(1, 0, 0), new SPoint3D(1, 1, 0), new SPoint3D(0, 1, 0) });
            var stream = new MemoryStream();
            var writer = new BinaryWriter(stream);
            // The blocks are written header first, then the mesh declaration, then its
            // continuation, and they are read back in that same order.
            new FileHeader().Write(writer);
            new CLODMesh { MeshName = "Square" }.Write(writer);
            mesh.Write(writer);

            stream.Position = 0;
            // The header is read right after this check, so IsU3D has to leave the stream at its
            // start.
            Assert.True(DataBlock.IsU3D(stream));
            var reader = new BinaryReader(stream);
            Assert.IsType<FileHeader>(DataBlock.Read(reader));
            Assert.Equal("Square", Assert.IsType<CLODMesh>(DataBlock.Read(reader)).MeshName);
            var block = DataBlock.Read(reader);
            Assert.Equal(DataBlockType.CLODMeshContinuation, block.BlockType);
            // Reading the three blocks ends exactly at the stream's end, so each block's written
            // size matches what Read consumes.
            Assert.Equal(stream.Length, stream.Position);
        }

        // The plan point (5, 1) lies off the actual path's vertices, so a helper node is put into the actual path;
        // the actual points read back are still the path's own.
        [Fact]
        public void PathComparerKeepsTheActualPointsAfterInsertingAHelperNode()
        {
            var actual = new[] { new SPoint2D(0, 0), new SPoint2D(10, 0) };
            var c = new BrireLix.Spatial.PathComparer(new[] { new SPoint2D(0, 0), new SPoint2D(5, 1), new SPoint2D(10, 0) }, actual);
            Assert.Equal(actual, c.ActualPoints);
            // The plan point (5, 1) lies 1 off the actual segment along y = 0, and that sets the
            // maximum deviation.
            Assert.Equal(1, c.MaxRouteDeviation, 6);
        }

        // An edge crossing the verticals x = 2 and x = 4 in one band splits it where it crosses them, at y = 1 and y = 3.
        [Fact]
        public void SweepSplitsABandWhereANewEdgeCrossesItsItems()
        {
            var s = new BrireLix.Spatial.Sweep();
            // Both Sweep classes get the same segments and are expected to split the bands the
            // same way.
            var t = new BrireLix.Spatial.SqlServer.Sweep();
            foreach (var x in new[] { 0.0, 2.0, 4.0, 10.0 })
            {
                s.Add(x, 0, x, 4);
                t.Add(x, 0, x, 4);
            }
            // This edge runs along x = 1 + y, so it meets x = 2 at y = 1 and x = 4 at y = 3; x = 0
            // and x = 10 lie outside its 1..5 span.
            s.Add(1, 0, 5, 4);
            t.Add(1, 0, 5, 4);
            Assert.Equal(new[] { 0.0, 1.0, 3.0 }, s.Lines.Select(l => l.Lower));
            Assert.Equal(new[] { 0.0, 1.0, 3.0 }, t.Lines.Select(l => l.Lower));
        }
    }
}
