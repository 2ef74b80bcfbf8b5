using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using BrireLix.Spatial.SqlServer;
using Xunit;

namespace BrireLix.Tests.SpatialSqlServer
{
    public class SurfaceAndMiningFormatTests : IDisposable
    {
        readonly string dir = Path.Combine(Path.GetTempPath(), "surfacetail-" + Guid.NewGuid().ToString("N"));

        public SurfaceAndMiningFormatTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        string F(string name) { return Path.Combine(dir, name); }

        // Two roads written as multi-strings, a single line and a two-part one, read back as two roads of 1 and 2 parts.
        [Fact]
        public void SurpacMultiStringsReadBackFeatureByFeature()
        {
            using (var w = new SurpacFile())
            {
                w.Create(F("roads.str"), SurpacFile.DataTypeEnum.MultiStrings);
                w.Geometry = Geometry.Parse("LINESTRING Z(0 0 1,10 0 1)");
                w.Write();
                w.Geometry = Geometry.Parse("MULTILINESTRING Z((0 5 1,10 5 1),(0 8 1,10 8 1))");
                w.Write();
            }
            var r = new SurpacFile();
            r.Open(F("roads.str"), SurpacFile.DataTypeEnum.MultiStrings);
            var parts = new System.Collections.Generic.List<int>();
            while (r.Read())
                parts.Add(r.Geometry.NumGeometries());
            r.Close();
            Assert.Equal(new[] { 1, 2 }, parts);
        }

        // A string written where the decimal mark is a comma reads back with its length of 12.5.
        [Fact]
        public void SurpacStringWrittenUnderACommaCultureReadsBack()
        {
            CultureInfo was = Thread.CurrentThread.CurrentCulture;
            Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
            try
            {
                using (var w = new SurpacFile())
                {
                    w.Create(F("pit.str"), SurpacFile.DataTypeEnum.Strings);
                    w.Geometry = Geometry.Parse("LINESTRING Z(0 0 1.5,12.5 0 1.5)");
                    w.Write();
                }
            }
            finally { Thread.CurrentThread.CurrentCulture = was; }
            var r = new SurpacFile();
            r.Open(F("pit.str"), SurpacFile.DataTypeEnum.Strings);
            Assert.True(r.Read());
            Assert.Equal(12.5, r.Geometry.Length(), 6);
            r.Close();
        }

        static TinZ TwoFacets()
        {
            var tin = new TinZ();
            tin.Vertices.Bounds = new BoundingBox(0, 0, 0, 10, 10, 5);
            TinZ.Vertex a = tin.AddVertex(new SPoint3D(0, 0, 0)), b = tin.AddVertex(new SPoint3D(10, 0, 0));
            TinZ.Vertex c = tin.AddVertex(new SPoint3D(10, 10, 5)), d = tin.AddVertex(new SPoint3D(0, 10, 5));
            tin.AddFacet(a, b, c);
            tin.AddFacet(a, c, d);
            return tin;
        }

        // A surface stored in the plain binary form keeps its 4 shared corners; the slab from z -1 to 6 holds it whole.
        [Fact]
        public void SurfaceKeepsSharedCornersAndASlabAroundItKeepsItWhole()
        {
            var read = (TinZ)Geometry.FromBinary(TwoFacets().AsBinary().Value);
            Assert.Equal(4, read.Vertices.Count);
            var slab = Assert.IsType<TinZ>(TwoFacets().Slice(new SPoint3D(0, 0, 1), -1, 6));
            Assert.Equal(2, slab.Facets.Count);
        }

        // Three plan points make one facet on its three vertices.
        [Fact]
        public void ThreePlanPointsMakeOneFacetOnItsVertices()
        {
            TinZ tin = TinZ.BuildFrom2DPoints(new[] { new SPoint2D(0, 0), new SPoint2D(4, 0), new SPoint2D(0, 3) });
            Assert.Equal(3, tin.Vertices.Count);
            Assert.Equal(6.0, tin.Facets.Single().Area(), 6);
        }

        // A wall along a 100 m line, turned to text and parsed back, keeps its facets.
        [Fact]
        public void WallParsedFromItsTextKeepsItsSurface()
        {
            var wall = new Wall
            {
                LeftSlopes = new System.Collections.Generic.List<double> { 1 },
                RightSlopes = new System.Collections.Generic.List<double> { 1 },
                CrestWidths = new System.Collections.Generic.List<double> { 4 },
                BaseCentreLine = (LineStringZ)Geometry.Parse("LINESTRING Z(0 0 900,100 0 900)"),
            };
            Assert.NotEqual(0, wall.Facets.Count);
            Assert.Equal(wall.Facets.Count, Wall.Parse(wall.ToString()).Facets.Count);
        }

        // A logged hole read again from XML with a text variable: its parameter once, its rock and its name in a table.
        [Fact]
        public void WellTraceReadFromXmlWithATextVariableMakesATable()
        {
            File.WriteAllText(F("w1.las"), "~Version\r\nVERS. 2.0 : CWLS\r\nWRAP. NO :\r\n~Well\r\nWELL. W1 : WELL\r\n" +
                "~Curve\r\nDEPT.M : DEPTH\r\n~ASCII\r\n10.0\r\n");
            var las = new LogAsciiStandardFile();
            las.Open(F("w1.las"));
            WellTrace trace = las.Traces.First();
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml("<WellTrace><properties><property Name='Name' Units='' Value='S:DH1' Description=''/></properties><variables>" +
                "<variable Name='DEPT' ValueType='Number' Units='m' Description=''/><variable Name='Rock' ValueType='String' Units='' Description=''/></variables>" +
                "<parameters><parameter Name='BHT' ValueType='Number' Units='' Description='' Value='N:35'/></parameters>" +
                "<entries><entry Depth='5'><v>N:5</v><v>S:granite</v></entry></entries></WellTrace>");
            trace.ReadXml(doc.DocumentElement);
            trace.ReadXml(doc.DocumentElement);
            Assert.Equal("granite", las.Traces.ToDataTable().Rows[0]["Rock"]);
            Assert.Single(trace.Parameters);
            DataRow row = trace.ToDataTable("Name").Rows[0];
            Assert.Equal(new object[] { "DH1", 5.0, "granite" }, new[] { row["Name"], row["Depth"], row["Rock"] });
        }

        // The counts line "2, 3, 4, 5" is read like the sizes line before it.
        [Fact]
        public void WhittleParameterFileWithCommasReads()
        {
            File.WriteAllText(F("pit.par"), "1, 10, 10, 5, 0, 0, 0\n2, 3, 4, 5\n");
            var w = new WhittleBlockModelFile();
            w.ReadParameterFile(F("pit.par"));
            Assert.Equal(10.0, w.XInc);
        }

        // A workplace read from text with plan boundaries gets an outline around both.
        [Fact]
        public void WorkplaceFromTextWithPlanBoundariesCalculates()
        {
            Workplace wp = Workplace.Parse("Workplace(width=5,leftboundary=LINESTRING(0 5,10 5),rightboundary=LINESTRING(0 0,10 0))");
            wp.Calculate();
            Assert.Equal(50.0, wp.Boundary.Area(), 6);
        }

        // A packed opaque colour reads as itself, whether written signed or unsigned.
        [Fact]
        public void PackedOpaqueColoursRead()
        {
            Assert.Equal(unchecked((int)0xFF0000FF), XmlHelper.SVUColorFromString("4278190335").ToArgb());
            Assert.Equal(unchecked((int)0xFF0000FF), XmlHelper.SVUColorFromString("-16776961").ToArgb());
        }

        // A numeric column stays numeric when the extractor is saved and read back.
        [Fact]
        public void XmlExtractorKeepsANumericColumn()
        {
            var x = new XmlDataExtractor();
            x.Columns.Add(new XmlDataExtractor.ColumnEntry { Name = "Depth", Query = "@d", IsNumeric = true });
            var sb = new StringBuilder();
            using (var w = System.Xml.XmlWriter.Create(sb))
                x.WriteXml(w);
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml(sb.ToString());
            var y = new XmlDataExtractor();
            y.ReadXml(doc.DocumentElement);
            Assert.True(y.Columns.Single().IsNumeric);
        }

        // An edge from (1,0) to (4,4) enters the band left of x = 2 and leaves right of it: the band splits at y = 4/3.
        [Fact]
        public void SweepSplitsWhereAnEdgeAddedFirstInItsBandCrossesAnother()
        {
            var s = new BrireLix.Spatial.Sweep();
            var t = new BrireLix.Spatial.SqlServer.Sweep();
            foreach (var x in new[] { 2.0, 10.0 })
            {
                s.Add(x, 0, x, 4);
                t.Add(x, 0, x, 4);
            }
            s.Add(1, 0, 4, 4);
            t.Add(1, 0, 4, 4);
            Assert.Equal(new[] { 0.0, 4 / 3.0 }, s.Lines.Select(l => l.Lower), new RoundedEquality());
            Assert.Equal(new[] { 0.0, 4 / 3.0 }, t.Lines.Select(l => l.Lower), new RoundedEquality());
        }

        class RoundedEquality : System.Collections.Generic.IEqualityComparer<double>
        {
            public bool Equals(double a, double b) { return Math.Abs(a - b) < 1e-9; }
            public int GetHashCode(double a) { return 0; }
        }

        // A drawing with a layer table and one line gives the line, tagged with its layer.
        [Fact]
        public void DrawingWithALayerTableGivesItsLines()
        {
            string xml = "<vdml><O F=\"Layers\" T=\"vdLayers\"><O F=\"_Item\" T=\"vdLayer\"><P F=\"Name\" V=\"PIT\"/></O></O>" +
                "<O F=\"Entities\"><O F=\"_Item\" T=\"vdPolyline\"><P F=\"Layer\" V=\"PIT\"/>" +
                "<P F=\"VertexList\"><P F=\"_Item\" V=\"LINESTRING Z (0 0 1, 3 4 1)\"/></P></O></O></vdml>";
            var lines = new BrireLix.Spatial.SqlServer.VDraw().SearchGeometries(new MemoryStream(Encoding.UTF8.GetBytes(xml))).ToList();
            Assert.Equal("PIT", Assert.Single(lines).Tag);
        }

        // A spec with first and second lags, turned to text and back, keeps them; its binary form is just its data.
        [Fact]
        public void VariogramSpecRoundTripsAndNullIsNull()
        {
            var spec = new VariogramSpec { FirstLagInterval = 7, SecondLagInterval = 30 };
            VariogramSpec back = VariogramSpec.Parse(spec.ToString());
            Assert.Equal(new[] { 7.0, 30.0 }, new[] { back.FirstLagInterval, back.SecondLagInterval });
            Assert.True(VariogramSpec.Null.IsNull);
            var ms = new MemoryStream();
            spec.Write(new BinaryWriter(ms));
            Assert.Equal(ms.Length, spec.AsBinary().Length);
        }

        // A tape in the older layout, its point straight under the tape, keeps the point's name, ties and location.
        [Fact]
        public void TapeXmlWithPointsUnderTheTapeKeepsThem()
        {
            var doc = new System.Xml.XmlDocument();
            doc.LoadXml("<GeoTape length='60' name='T1'><GeoTapePoint name='A' description='' location='1 2 3' dz='0'>" +
                "<tie length='4' tapepos='5'/></GeoTapePoint></GeoTape>");
            var tape = new GeoTape();
            tape.ReadXml(doc.DocumentElement);
            GeoTapePoint point = tape.FindPoint("A");
            Assert.NotNull(point);
            Assert.Single(point.Ties);
            Assert.Equal(new[] { 1.0, 2, 3 }, new[] { point.LocationX, point.LocationY, point.LocationZ });
        }

        // A grid turned to text and parsed back has the same text, also inside a collection.
        [Fact]
        public void GridParsedFromItsTextKeepsItsCounts()
        {
            var grid = new GridZ(new SPoint3D(1, 2, 3), new SPoint3D(10, 0, 0), new SPoint3D(0, 10, 0), new SPoint3D(0, 0, 5), 2, 3, 4);
            Assert.Equal(grid.ToString(), GridZ.Parse(grid.ToString()).ToString());
            string both = "GEOMETRYCOLLECTION(" + grid.ToString() + ",POINT(1 2))";
            Assert.Equal(2, Geometry.Parse(both).NumGeometries());
        }
    }
}
