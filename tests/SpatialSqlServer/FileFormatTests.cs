/*
 * Writes each file format with one accessor instance, then reads it back with a new instance and
 * compares the lengths, values and counts of what was written. Hand-written text files cover
 * Surfer grids, CSV and XYZ line endings, and LAS logs. XML strings are used for KML and LandXML.
 * Each test class instance makes its own GUID-named directory under the temp path in the
 * constructor, and Dispose deletes it recursively. xUnit builds a new instance for every test, so
 * tests never share files.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using BrireLix.Spatial.SqlServer;
using Xunit;

namespace BrireLix.Tests.SpatialSqlServer
{
    public class FileFormatTests : IDisposable
    {
        /// <summary>
        /// Every instance gets a different GUID, so the directory is unique per test.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "spatialsql-" + Guid.NewGuid().ToString("N"));

        public FileFormatTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        /// <summary>
        /// Every file a test makes goes inside the test's own directory, so Dispose removes it.
        /// </summary>
        string F(string name) { return Path.Combine(dir, name); }

        [Fact]
        public void ShapefileWithDbf()
        {
            var w = new ShapeFileAccessor();
            // The field list separates fields with semicolons and each name from its type with a
            // comma. CurrentRow[0] holds the shape, and the attributes follow in list order at 1
            // and 2.
            w.Create(F("a.shp"), "NAME,C10;LEN,N8");
            w.CurrentRow[0] = Geometry.Parse("LINESTRING(0 0,3 4)");
            w.CurrentRow[1] = "road";
            w.CurrentRow[2] = 5;
            w.Write();
            w.Close();
            var r = new ShapeFileAccessor();
            r.Open(F("a.shp"));
            DataRow row = r.Read();
            // The line from (0 0) to (3 4) has length 5.
            Assert.Equal(5.0, ((Geometry)row[0]).Length(), 6);
            // Trim removes the padding that a fixed-width text field can add.
            Assert.Equal("road", row[1].ToString().Trim());
            // After the only record, Read returns null.
            Assert.Null(r.Read());
            r.Close();
        }

        // A negative value in a float field wider than its text.
        [Fact]
        public void NegativeFloatInDbfReadsBack()
        {
            // The stored value may come back as a different numeric type, so it is converted
            // before the compare.
            Assert.Equal(-1.5, Convert.ToDouble(DbfRoundTrip("V,F8", -1.5)));
        }

        // Negative values in number fields, with and without decimals.
        [Fact]
        public void NegativeNumbersInDbfReadBack()
        {
            Assert.Equal(-7.0, Convert.ToDouble(DbfRoundTrip("V,N10", -7)));
            Assert.Equal(-1.25, Convert.ToDouble(DbfRoundTrip("V,N10.2", -1.25)));
        }

        /// <summary>
        /// Writes a one-point shapefile with a single attribute field and returns that attribute as
        /// read back. A GUID file name lets one test call this more than once.
        /// </summary>
        object DbfRoundTrip(string field, object value)
        {
            string name = F(Guid.NewGuid().ToString("N") + ".shp");
            var w = new ShapeFileAccessor();
            w.Create(name, field);
            w.CurrentRow[0] = Geometry.Parse("POINT(1 2)");
            w.CurrentRow[1] = value;
            w.Write();
            w.Close();
            var r = new ShapeFileAccessor();
            r.Open(name);
            object back = r.Read()[1];
            r.Close();
            return back;
        }

        // Bounds of a shapefile of 3D points, which ShapeFile itself writes, are read from the index.
        [Fact]
        public void ShapefileOfPointZGivesItsBounds()
        {
            var w = new ShapeFile();
            w.Create(F("p.shp"));
            // Two 3D points are written, so the index has two entries.
            w.Write(new PointZ(new SPoint3D(1, 2, 3)));
            w.Write(new PointZ(new SPoint3D(4, 5, 6)));
            w.Close();
            var r = new ShapeFile();
            r.OpenRead(F("p.shp"));
            // The index bounds must be populated before ShxEntries is read. The last entry belongs
            // to the second point, whose box tops out at (4 5 6).
            r.PopulateSHXBounds();
            BoundingBox b = r.ShxEntries[r.ShxEntries.Length - 1].Bounds;
            Assert.Equal(new[] { 4.0, 5.0, 6.0 }, new[] { b.Upper.X, b.Upper.Y, b.Upper.Z });
            r.Close();
        }

        [Fact]
        public void Dxf()
        {
            var w = new DXFAccessor();
            w.Create(F("a.dxf"));
            w.CurrentRow[0] = Geometry.Parse("LINESTRING Z(0 0 1,3 4 1)");
            w.CurrentRow[1] = "L1";
            w.Write();
            w.Close();
            var r = new DXFAccessor();
            r.Open(F("a.dxf"));
            DataRow row = r.Read();
            // The 3D line from (0 0 1) to (3 4 1) has length 5.
            Assert.Equal(5.0, ((Geometry)row[0]).Length(), 6);
            Assert.Equal("L1", row[1]);
            r.Close();
        }

        [Fact]
        public void SurpacString()
        {
            var w = new SurpacFile();
            w.Create(F("a.str"), SurpacFile.DataTypeEnum.Strings);
            w.Geometry = Geometry.Parse("LINESTRING Z(0 0 1,3 4 1,6 8 1)");
            w.Write();
            w.Close();
            var r = new SurpacFile();
            r.Open(F("a.str"), SurpacFile.DataTypeEnum.Strings);
            Assert.True(r.Read());
            // Two 5-long segments, (0 0)-(3 4) and (3 4)-(6 8), total 10.
            Assert.Equal(10.0, r.Geometry.Length(), 6);
            r.Close();
        }

        [Fact]
        public void DatamineBinary()
        {
            var w = new DMBinaryFile();
            // Fields are added before Create, and each record is chosen through RecordNumber
            // before its values are set.
            w.AddField("XC", false);
            w.AddField("GRADE", false);
            w.Create(F("a.dm"));
            for (int i = 0; i < 3; i++)
            {
                w.RecordNumber = i;
                w.SetFieldValue(0, 10.0 * i);
                w.SetFieldValue(1, 0.5 + i);
            }
            w.Close();
            var r = new DMBinaryFile();
            r.Open(F("a.dm"), true);
            Assert.Equal(3, r.RecordCount);
            r.RecordNumber = 2;
            // Record 2 holds GRADE 0.5 + 2 = 2.5, looked up by field name.
            Assert.Equal(2.5, r.GetDoubleFieldValue(r.FindField("GRADE")), 5);
            r.Close();
        }

        [Fact]
        public void Grd()
        {
            // The point (105 205) is the centre of the first cell, 100..110 by 200..210.
            var w = new GrdFile { Origin = new SPoint3D(100, 200, 0), CellSize = new SPoint3D(10, 10, 5) };
            w.Create(F("a.grd"));
            w.Geometry = Geometry.Parse("POINT Z(105 205 2)");
            w.Fields.Add(1.5);
            w.Write();
            w.Close();
            var r = new GrdFile();
            r.Open(F("a.grd"), GrdFile.GridTypeEnum.Points);
            Assert.True(r.Read());
            Assert.Equal(1.5, r.Fields[0], 6);
            // Read back as grid points, the first cell's centre x is 105.
            Assert.Equal(105.0, r.Geometry.Centroid().UnderlyingPoint.X, 6);
            r.Close();
        }

        [Fact]
        public void SurferAsciiGrd()
        {
            // After DSAA come the node counts (3 by 2), the x range, the y range, the z range
            // (1..9), and then the rows of values.
            File.WriteAllText(F("s.grd"), "DSAA\r\n3 2\r\n0 30\r\n0 20\r\n1 9\r\n1 2 3\r\n4 5 99\r\n");
            GridZ grid = GridZ.LoadSurferGRD(F("s.grd"));
            Assert.Equal(3, grid.NX);
            Assert.Equal(2, grid.NY);
            float[,,] data = (float[,,])grid.Variables[0].RawData;
            // The data is indexed [x, y, z]: the second row's second value is 5.
            Assert.Equal(5f, data[1, 1, 0]);
            // Values outside the header's z range are blanks.
            Assert.True(float.IsNaN(data[2, 1, 0]));
        }

        [Fact]
        public void SurferAsciiGridNodesStandWhereTheHeaderSays()
        {
            // Surfer's header gives the first and last node: x 0..20 over 3 nodes, y 0..10 over 2.
            File.WriteAllText(F("n.grd"), "DSAA\r\n3 2\r\n0 20\r\n0 10\r\n1 6\r\n1 2 3\r\n4 5 6\r\n");
            GridZ grid = GridZ.LoadSurferGRD(F("n.grd"));
            Assert.Equal(new SPoint3D(0, 0, 0), grid.GetPoint(0, 0, 0));
            // Node spacing is (20-0)/(3-1) = 10 on x and (10-0)/(2-1) = 10 on y, so node (2,1) is
            // at (20 10).
            Assert.Equal(new SPoint3D(10, 0, 0), grid.GetPoint(1, 0, 0));
            Assert.Equal(new SPoint3D(20, 10, 0), grid.GetPoint(2, 1, 0));
        }

        [Fact]
        public void Csv()
        {
            var w = new CsvFile();
            w.Create(F("a.csv"), new[] { "X", "Y", "NAME" });
            w.CurrentRow[0] = 1.5; w.CurrentRow[1] = 2.5; w.CurrentRow[2] = "p1";
            w.Write();
            w.Close();
            var r = new CsvFile();
            r.Open(F("a.csv"));
            DataRow row = r.Read();
            Assert.Equal("p1", row["NAME"].ToString());
            // The value is converted because the column's type as read back may not be double.
            Assert.Equal(2.5, Convert.ToDouble(row["Y"]), 6);
            r.Close();
        }

        [Fact]
        public void Xyz()
        {
            var w = new XyzFile();
            w.Create(F("a.xyz"));
            w.CurrentPoint = new SPoint3D(1, 2, 3);
            w.Write();
            w.Close();
            var r = new XyzFile();
            r.Open(F("a.xyz"));
            Assert.True(r.Read());
            Assert.Equal(new SPoint3D(1, 2, 3), r.CurrentPoint);
            // Only one point was written, so the second Read returns false.
            Assert.False(r.Read());
            r.Close();
        }

        [Fact]
        public void LastLineEndsAtALoneLineBreak()
        {
            // Both files end with a single \n, and that final break must not yield an extra empty
            // record.
            File.WriteAllText(F("p.csv"), "1,100,200,50,S1\n2,110,200,51,S2\n");
            // With no header, the first line is data; column 4 is the fifth value.
            using (var csv = new CsvFile { HasHeader = false })
            {
                csv.Open(F("p.csv"));
                Assert.Equal("S1", csv.Read()[4].ToString());
                Assert.Equal("S2", csv.Read()[4].ToString());
                Assert.Null(csv.Read());
            }
            File.WriteAllText(F("p.xyz"), "100 200 50\n110 200 51\n");
            var r = new XyzFile();
            r.Open(F("p.xyz"));
            Assert.True(r.Read());
            Assert.True(r.Read());
            Assert.Equal(new SPoint3D(110, 200, 51), r.CurrentPoint);
            Assert.False(r.Read());
            r.Close();
        }

        [Fact]
        public void Las()
        {
            // The depths run from 10 to 11 in steps of 0.5, giving 3 entries. The -999.25 on the
            // last line is the file's NULL value and reads as NaN.
            File.WriteAllText(F("w1.las"),
                "~Version\r\nVERS. 2.0 : CWLS\r\nWRAP. NO :\r\n" +
                "~Well\r\nSTRT.M 10.0 : START\r\nSTOP.M 11.0 : STOP\r\nSTEP.M 0.5 : STEP\r\nNULL. -999.25 : NULL\r\nWELL. W1 : WELL\r\n" +
                "~Curve\r\nDEPT.M : DEPTH\r\nGR.API : GAMMA\r\n" +
                "~ASCII\r\n10.0 50\r\n10.5 60\r\n11.0 -999.25\r\n");
            var las = new LogAsciiStandardFile();
            las.Open(F("w1.las"));
            WellTrace trace = las.Traces.First();
            Assert.Equal(3, trace.EntryCount);
            // Values[1] is the GR curve, which comes after DEPT.
            Assert.Equal(60.0, (double)trace.Entries.ElementAt(1).Values[1], 6);
            Assert.True(double.IsNaN((double)trace.Entries.ElementAt(2).Values[1]));
        }

        [Fact]
        public void LasNullValueBelongsToItsFileAndParameterDescriptionsLoseTheColon()
        {
            const string head = "~Version\r\nVERS. 2.0 : CWLS\r\nWRAP. NO :\r\n";
            const string tail = "~Curve\r\nDEPT.M : DEPTH\r\nGR.API : GAMMA\r\n~ASCII\r\n10.0 -999.25\r\n";
            File.WriteAllText(F("n1.las"), head + "~Well\r\nNULL. -999.25 : NULL\r\n" + tail);
            File.WriteAllText(F("n2.las"), head + "~Well\r\nWELL. W2 : WELL\r\n~Parameter\r\nBHT.DEGC 35.5 : BOTTOM HOLE TEMPERATURE\r\n" + tail);
            var las = new LogAsciiStandardFile();
            las.Open(F("n1.las"));
            // Both files load into one object, giving one trace each. Only the first file declares
            // NULL -999.25.
            las.Open(F("n2.las"));
            WellTrace first = las.Traces.First(), second = las.Traces.Last();
            Assert.True(double.IsNaN((double)first.Entries.First().Values[1]));
            // The second file declares no NULL value, so its -999.25 is a reading.
            Assert.Equal(-999.25, (double)second.Entries.First().Values[1], 6);
            // The parameter's description is the text after the colon, with the colon removed.
            Assert.Equal("BOTTOM HOLE TEMPERATURE", second.Parameters.Single(q => q.Name == "BHT").Description);
        }

        // The second file names no well, so it cannot be keyed by WELL.
        [Fact]
        public void LasTracesStayWhenTheKeyPropertyIsMissing()
        {
            const string head = "~Version\r\nVERS. 2.0 : CWLS\r\nWRAP. NO :\r\n";
            const string tail = "~Curve\r\nDEPT.M : DEPTH\r\nGR.API : GAMMA\r\n~ASCII\r\n10.0 50\r\n";
            File.WriteAllText(F("k1.las"), head + "~Well\r\nWELL. W1 : WELL\r\n" + tail);
            File.WriteAllText(F("k2.las"), head + "~Well\r\nSTRT.M 10.0 : START\r\n" + tail);
            var las = new LogAsciiStandardFile();
            las.Open(F("k1.las"));
            las.Open(F("k2.las"));
            // Keying by WELL fails because the second trace has no WELL, but both traces stay.
            Assert.ThrowsAny<Exception>(() => las.Traces.KeyProperty = "WELL");
            Assert.Equal(2, las.Traces.Count);
        }

        [Fact]
        public void Kml()
        {
            string kml = "<kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document><Placemark><name>A</name>" +
                "<LineString><coordinates>0,0,0 3,4,0</coordinates></LineString></Placemark></Document></kml>";
            DataTable t = BrireLix.Spatial.SqlServer.Kml.LoadKmlIntoDataTable(kml, "");
            Assert.Equal(1, t.Rows.Count);
            // The single placemark becomes one row, with its geometry in column 0.
            Assert.True(((Geometry)t.Rows[0][0]).Length() > 0);
        }

        [Fact]
        public void LandXml()
        {
            string xml = "<LandXML xmlns=\"http://www.landxml.org/schema/LandXML-1.2\"><CgPoints>" +
                "<CgPoint name=\"P1\">200.0 100.0 5.0</CgPoint></CgPoints></LandXML>";
            DataTable t = LandXML.LoadLandXmlIntoDataTable(xml, "");
            Assert.Equal(1, t.Rows.Count);
        }

        [Fact]
        public void LandXmlSurfaceFacesNameTheirPointsById()
        {
            // The faces list point ids rather than positions. Each triangle has cross product
            // (2,0,-4), so each has area √20/2 = √5, and the two give 2√5.
            string xml = "<LandXML xmlns=\"http://www.landxml.org/schema/LandXML-1.2\"><Surfaces><Surface name=\"S\"><Definition surfType=\"TIN\"><Pnts>" +
                "<P id=\"101\">0 0 0</P><P id=\"102\">0 2 0</P><P id=\"103\">2 2 1</P><P id=\"104\">2 0 1</P></Pnts>" +
                "<Faces><F>101 102 103</F><F>101 103 104</F></Faces></Definition></Surface></Surfaces></LandXML>";
            var tin = Assert.IsType<TinZ>(LandXML.LoadLandXmlIntoDataTable(xml, "").Rows.Cast<DataRow>().Single()[0]);
            Assert.Equal(2, tin.Facets.Count);
            Assert.Equal(2 * Math.Sqrt(5), tin.Area(), 6);
        }

        [Fact]
        public void GeoJsonWritten()
        {
            string json = Geometry.Parse("POINT(1 2)").ToGeoJSON();
            // The check expects exactly one space after the colon in the written JSON.
            Assert.Contains("\"type\": \"Point\"", json);
            Assert.Contains("1", json);
        }

        [Fact]
        public void Svu()
        {
            var w = new SVUFileAccessor();
            // The field list is comma-separated "name type" pairs, and a bounding box is given at
            // creation. Column 0 holds the shape.
            w.Create(F("a.svu"), "NAME STRING, VAL DOUBLE", new BoundingBox(0, 0, 0, 10, 10, 10));
            w.CurrentRow[0] = Geometry.Parse("POINT Z(1 2 3)");
            w.CurrentRow[1] = "p";
            w.CurrentRow[2] = 4.5;
            w.Write();
            w.Close();
            var r = new SVUFileAccessor();
            r.Open(F("a.svu"));
            DataRow row = r.Read();
            Assert.Equal("p", row[1]);
            // The compare is between objects, so VAL must come back as a boxed double.
            Assert.Equal(4.5, row[2]);
            r.Close();
        }
    }
}
