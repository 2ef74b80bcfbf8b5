using System;
using System.Data;
using System.IO;
using BrireLix.Spatial.SqlServer;
using Xunit;

namespace BrireLix.Tests.SpatialSqlServer
{
    public class SurfaceStoreAndBoxTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "spatialsql-" + Guid.NewGuid().ToString("N"));

        public SurfaceStoreAndBoxTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        string F(string name) { return Path.Combine(dir, name); }

        // An SVU file closed before any geometry was added opens and fills an empty table.
        [Fact]
        public void SvuFileWithoutGeometryReadsAsEmpty()
        {
            var w = new SVUFile();
            w.Create(F("e.svu"), new BoundingBox(0, 0, 0, 10, 10, 10), new System.Collections.Generic.List<SVUFile.Field> { new SVUFile.Field("Name", typeof(string)) });
            w.Close();
            var r = new SVUFile();
            r.OpenRead(F("e.svu"));
            var dt = new DataTable();
            r.Fill(dt);
            Assert.Equal(0, dt.Rows.Count);
            r.Close();
        }

        // A 3D polygon with a hole, written in a using block, reads back as one polygon with its hole.
        [Fact]
        public void ShapefilePolygonZKeepsItsHole()
        {
            using (var w = new ShapeFile())
            {
                w.Create(F("h.shp"));
                w.Write(Geometry.Parse("POLYGON Z((0 0 1,10 0 1,10 10 1,0 10 1,0 0 1),(2 2 1,2 4 1,4 4 1,4 2 1,2 2 1))"));
            }
            var r = new ShapeFile();
            r.OpenRead(F("h.shp"));
            var g = Assert.IsType<MultiPolygonZ>(r.ReadNext());
            Assert.Equal(1, g.Count);
            Assert.Equal(1, g[0].NumInteriorRings());
            r.Close();
        }

        // Two collinear segments pointing opposite ways overlap from x=1 to x=2.
        [Fact]
        public void OppositeCollinearSegmentsMeetAtBothOverlapEnds()
        {
            var pt = new SPoint2D[2];
            var pos1 = new int[2];
            var pos2 = new int[2];
            int n = SPoint2D.Intersect(new SPoint2D(0, 0), new SPoint2D(2, 0), new SPoint2D(3, 0), new SPoint2D(1, 0), ref pt, ref pos1, ref pos2, 1e-9);
            Assert.Equal(2, n);
            Assert.Equal(new[] { 2.0, 1.0 }, new[] { pt[0].X, pt[1].X });
        }

        // Vertex 0 is the lower corner and vertex 1 the upper one, as for a 2D box.
        [Fact]
        public void OneDimensionalBoxVerticesRunFromLowerToUpper()
        {
            var box = new BoundingBox1D(2, 7);
            var box2D = new BoundingBox2D(new SPoint2D(2, 0), new SPoint2D(7, 0));
            Assert.Equal(new[] { box2D.Vertex(0).X, box2D.Vertex(1).X }, new[] { box.Vertex(0), box.Vertex(1) });
        }

        // SQL Server reads a stored value into an instance made by the parameterless constructor.
        [Fact]
        public void StoredTransformsReadBack()
        {
            var group = new SqlAffineTransformGroup(new AffineTransformGroup());
            group.Add(SqlAffineTransform.FromOffset(1, 2, 3));
            var ms = new MemoryStream();
            var w = new BinaryWriter(ms);
            SqlAffineTransform.FromOffset(1, 2, 3).Write(w);
            group.Write(w);
            ms.Position = 0;
            var rd = new BinaryReader(ms);
            var tx = new SqlAffineTransform();
            tx.Read(rd);
            var back = new SqlAffineTransformGroup();
            back.Read(rd);
            Assert.Equal(SqlAffineTransform.FromOffset(1, 2, 3).ToString(), tx.ToString());
            Assert.Equal(1, back.Count);
        }

        // Two groups built separately from the same transforms are equal.
        [Fact]
        public void GroupsWithTheSameTransformsAreEqual()
        {
            var a = new AffineTransformGroup();
            a.Add(AffineTransform.FromOffset(1, 2, 3));
            var b = new AffineTransformGroup();
            b.Add(AffineTransform.FromOffset(1, 2, 3));
            Assert.True(a.Equals(b));
        }

        // The default slope survives the text form that SQL Server and saved settings use.
        [Fact]
        public void SlopeRegionSetKeepsItsDefaultSlope()
        {
            var set = new SlopeRegionSet();
            set.DefaultSlope = 35;
            Assert.Equal(35, SlopeRegionSet.Parse(set.ToString()).DefaultSlope);
        }
    }
}
