/*
 * Checks the instrument and parser catalogue and the data types of BrireLix.Instruments by writing
 * small observation files to disk and parsing them. Most parser tests encode the same single shot,
 * so one shared assertion covers every format. The other tests cover unit conversion, dot decimals
 * under another culture, snapshots and reverts, CSV and XML output, the known-points list and
 * face-left/face-right averaging. Tests that switch the thread to German culture, which uses comma
 * decimals, restore it in a finally block so later tests on the thread are unaffected.
 */
using System;
using System.IO;
using System.Linq;
using BrireLix.Instruments;
using Xunit;

namespace BrireLix.Tests.Instruments
{
    public class InstrumentsTests
    {
        // Small observation files are written to a temp folder and read back as the program does.
        static string Write(string name, string text)
        {
            // Each call gets a new folder named by a fresh GUID, so files of the same name from
            // different tests never collide.
            string dir = Path.Combine(Path.GetTempPath(), "brirelix-instruments-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        /// <summary>
        /// Looks the parser up by its catalogue name in a new loader and parses the file's whole
        /// text.
        /// </summary>
        static MeasurementSet Parse(string parserName, string path) =>
            new InstrumentLoader().Lookup(parserName).Parse(File.ReadAllText(path), false);

        // One station STN1 (instrument height 1.55) with one shot to P01 (code PT): HA 45.5, VA 90, SD 12.345, target height 1.3.
        static void AssertOneShot(MeasurementSet set)
        {
            // Stations without shots are ignored, but exactly one station must carry shots.
            var st = set.Single(s => s.MeasureMents.Count > 0);
            Assert.Equal("STN1", st.StationName);
            Assert.Equal(1.55, st.InstrumentHeight, 6);
            var m = st.MeasureMents.Single();
            Assert.Equal("P01", m.PointName);
            Assert.Equal(45.5, m.HA.Value, 6);
            Assert.Equal(90.0, m.VA.Value, 6);
            Assert.Equal(12.345, m.SD.Value, 6);
            // The reflector height is compared by magnitude, so a parser that stores it with a
            // negative sign still passes.
            Assert.Equal(1.3, Math.Abs(m.ReflectorHeight), 6);
            Assert.Equal("PT", m.PointCode);
        }

        [Fact]
        public void LoaderFindsInstrumentsAndParsersAndRestoresSettingsFromXml()
        {
            var loader = new InstrumentLoader();
            Assert.Equal(new[] { "Leica", "Leica Flexline (IDEX format)", "Leica Flexline (XML/LandXML format)", "Topcon" },
                loader.LoaderMap.Keys.OrderBy(k => k, StringComparer.Ordinal).ToArray());
            Assert.Equal(new[] { "Download", "GMSI PEG-5 parser", "Generic CSV Data", "LAND XML Parser", "Sokkia GSI", "Sokkia Idex", "Topcon" },
                loader.ParserMap.Keys.OrderBy(k => k, StringComparer.Ordinal).ToArray());

            // The key is Topcon but topcon is looked up, so the lookup must ignore case. The
            // parameter text must also survive ToXml and FromXml unchanged.
            string xml = loader.ToXml(loader.Lookup("topcon", "/dev/ttyS3,19200,Even,7,Two,None;job7"));
            var restored = new InstrumentLoader().FromXml(xml);
            Assert.IsType<TopconInstrument>(restored);
            Assert.Equal("/dev/ttyS3,19200,Even,7,Two,None;job7", restored.Parameters);
            // A name that matches no instrument in the catalogue must raise InstrumentException
            // rather than return null.
            Assert.Throws<InstrumentException>(() => loader.FromXml("<Instrument name=\"Nikon\"/>"));
        }

        /// <summary>
        /// Hz is marked as degrees-minutes-seconds, so 45.3000 in the files below means 45°30', the
        /// 45.5 that AssertOneShot expects. SetupStationValue STN marks the rows whose Code starts
        /// a new station.
        /// </summary>
        const string CsvSettings = "<CSVParser SetupStationValue=\"STN\"><CsvParameters HasHeader=\"True\" AllowBlankLines=\"True\">"
            + "<CsvParameter ColumnName=\"Name\" Property=\"PointName\" IsDms=\"False\" />"
            + "<CsvParameter ColumnName=\"Code\" Property=\"PointCode\" IsDms=\"False\" />"
            + "<CsvParameter ColumnName=\"Ht\" Property=\"ReflectorHeight\" IsDms=\"False\" />"
            + "<CsvParameter ColumnName=\"Hz\" Property=\"HA\" IsDms=\"True\" />"
            + "<CsvParameter ColumnName=\"V\" Property=\"VA\" IsDms=\"False\" />"
            + "<CsvParameter ColumnName=\"Dist\" Property=\"SD\" IsDms=\"False\" />"
            + "</CsvParameters></CSVParser>";

        [Fact]
        public void CsvParserMapsColumnsAndStartsStationsOnTheSetupCode()
        {
            var parser = (CSVParser)new InstrumentLoader().Lookup("Generic CSV Data");
            parser.Parameters = CsvSettings;
            // The STN1 row has code STN, so it opens a station and its Ht of 1.55 becomes the
            // instrument height. The P01 row is then a shot from that station.
            string text = File.ReadAllText(Write("obs.csv", "Name,Code,Ht,Hz,V,Dist\r\nSTN1,STN,1.55,,,\r\nP01,PT,1.3,45.3000,90,12.345\r\n"));

            // As the program does: the settings control is shown the file first, then the file is parsed.
            parser.SetConfigUISampleData(parser.GetConfigUI(), text);
            AssertOneShot(parser.Parse(text, false));

            // The settings survive a round trip through their XML text.
            var copy = new CSVParser { Parameters = parser.Parameters };
            Assert.Equal("STN", copy.SetupStationValue);
            Assert.Equal("Dist", copy.CsvParameters.Single(p => p.Property == "SD").ColumnName);
        }

        [Fact]
        public void CsvParserReadsEachFileByItsOwnHeader()
        {
            // Parsed without the settings control: first a file with one column order, then one with another.
            var parser = new CSVParser();
            parser.Parameters = CsvSettings;
            AssertOneShot(parser.Parse("Name,Code,Ht,Hz,V,Dist\r\nSTN1,STN,1.55,,,\r\nP01,PT,1.3,45.3000,90,12.345\r\n", false));
            // The same values in another column order must still parse. Columns are therefore
            // matched by header name in each file, not by the positions found in an earlier file.
            AssertOneShot(parser.Parse("Code,Name,Dist,V,Hz,Ht\r\nSTN,STN1,,,,1.55\r\nPT,P01,12.345,90,45.3000,1.3\r\n", false));
        }

        [Theory]
        [InlineData("Sokkia GSI", "obs.gsi", "*F20000+0000STN1 580000+00001550 \r*D20000+00000P01 410000+000000PT 210003+00455000 220003+00900000 310000+00012345 870000+00001300 \r")]
        [InlineData("Sokkia Idex", "obs.idex", "<IDEX_File_Version_1_2_1>\r\n<RE><IDEX_File_Version_1_2_1>\r\n<SE>\r\n<RE><SE>\r\n<DL> <RE><DL> <TA> <JP> <SN> STN1 <HI> 1.55 <RE><JP> <OV> (x) PT, P01, 0, 45.3000, 90.0000, 12.345, 1.3, a, 10, b, c; <RE><OV> <RE><TA>")]
        [InlineData("LAND XML Parser", "obs.xml", "<?xml version=\"1.0\"?><LandXML xmlns=\"http://www.landxml.org/schema/LandXML-1.2\"><Survey><Instrument>"
            + "<InstSetup id=\"S1\" stn=\"STN1\" instHt=\"1.55\"><Survey rodHt=\"1.3\" slopeDist=\"12.345\" horizAngle=\"45.3000\" zenithAngle=\"90.0000\" desc=\"PT\">"
            + "<PointName name=\"P01@BS\">100.5 200.25 10</PointName></Survey></InstSetup></Instrument></Survey></LandXML>")]
        [InlineData("Topcon", "obs.gts", "'STN1_)1.55_+P01_*PT_,1.3_ ?12345m 0900000 0453000d_")]
        public void ObservationFileParsersReadOneShot(string parser, string file, string text)
        {
            // Each format encodes the one shot that AssertOneShot checks.
            AssertOneShot(Parse(parser, Write(file, text)));
        }

        [Fact]
        public void IdexAndLandXmlReadDotDecimalsUnderACommaDecimalCulture()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // German culture uses a comma as its decimal separator, so a parser relying on the
            // current culture would misread 1.55 and 12.345.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                AssertOneShot(Parse("Sokkia Idex", Write("obs.idex", "<IDEX_File_Version_1_2_1>\r\n<RE><IDEX_File_Version_1_2_1>\r\n<SE>\r\n<RE><SE>\r\n<DL> <RE><DL> <TA> <JP> <SN> STN1 <HI> 1.55 <RE><JP> "
                    + "<OV> (x) PT, P01, 0, 45.3000, 90.0000, 12.345, 1.3, a, 10, b, c; <RE><OV> <RE><TA>")));
                var set = Parse("LAND XML Parser", Write("obs.xml", "<?xml version=\"1.0\"?><LandXML xmlns=\"http://www.landxml.org/schema/LandXML-1.2\"><Survey><Instrument>"
                    + "<InstSetup id=\"S1\" stn=\"STN1\" instHt=\"1.55\"><Survey rodHt=\"1.3\" slopeDist=\"12.345\" horizAngle=\"45.3000\" zenithAngle=\"90.0000\" desc=\"PT\">"
                    + "<PointName name=\"P01@BS\">100.5 200.25 10</PointName></Survey></InstSetup></Instrument></Survey></LandXML>"));
                AssertOneShot(set);
                // The PointName text holds the point's X, Y and Z, separated by spaces.
                Assert.Equal(new double?[] { 100.5, 200.25, 10 }, new[] { set[0].MeasureMents[0].X, set[0].MeasureMents[0].Y, set[0].MeasureMents[0].Z });
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void GsiLinesEndedByCrLfReadTheStationAndItsPoints()
        {
            // Each record here ends in CR LF, while the GSI text in the theory above ends its
            // records with a bare CR.
            var set = Parse("Sokkia GSI", Write("obs.gsi", "*F20000+00000ST1 580000+00001550 \r\n*D20000+00000P01 310000+00012345 \r\n*D20000+00000P02 310000+00023456 \r\n"));

            var st = set.Single(s => s.MeasureMents.Count > 0);
            Assert.Equal("ST1", st.StationName);
            Assert.Equal(new[] { "P01", "P02" }, st.MeasureMents.Select(m => m.PointName));
        }

        [Fact]
        public void TopconDistancesInUsFeetAndInchesReadAsMetres()
        {
            // The first distance carries unit f and the second carries i. The expected values are
            // 10 US survey feet (10 × 1200/3937 ≈ 3.048006 m) and 10 inches (0.254 m).
            var set = Parse("Topcon", Write("obs.gts", "'STN1_)1.55_+P01_ ?+00010000f 0900000 0453000d_+P02_ ?+00010000i 0900000 0453000d_"));

            var shots = set.Single(s => s.MeasureMents.Count > 0).MeasureMents;
            Assert.Equal(3.048006, shots[0].SD.Value, 6);
            Assert.Equal(0.254, shots[1].SD.Value, 6);
        }

        [Fact]
        public void TopconSurveyorRecordIsKeptOnTheStation()
        {
            // The surveyor and location records between the station and its height must be stored
            // on the station.
            var set = Parse("Topcon", Write("obs.gts", "'STN1_@@@J Smith_@f@Level 3_)1.55_+P01_*PT_,1.3_ ?12345m 0900000 0453000d_"));

            var st = set.Single(s => s.MeasureMents.Count > 0);
            Assert.Equal("J Smith", st.Surveyor);
            Assert.Equal("Level 3", st.Location);
        }

        [Fact]
        public void MeasurementSetSnapshotRevertAndOutputs()
        {
            // The trailing x, y and z records give the shot coordinates 100.5, 200.25 and 10 that
            // the outputs below expect.
            var set = Parse("Topcon", Write("obs.gts", "'STN1_)1.55_+P01_*PT_,1.3_ ?12345m 0900000 0453000d_x100500_y200250_z10000"));
            set.SnapshotOriginal();
            set.CurrentIndex = 0;
            set[0].StationName = "MOVED";
            set[0].MeasureMents.Clear();
            Assert.True(set.CurrentSetChanged());
            // Reverting restores both the name and the cleared shots, so the snapshot must hold
            // its own copies rather than the live station and list.
            set.RevertToOriginal();
            Assert.False(set.CurrentSetChanged());
            AssertOneShot(set);

            // Text output: the download parser writes the set as XML and reads it back, snapshot included.
            var download = new DownloadParser();
            var back = Parse("Download", Write("obs.test", download.Format(set)));
            AssertOneShot(back);
            Assert.Equal(100.5, back[0].MeasureMents[0].X.Value, 6);
            // An OriginalList with one station shows that the snapshot was written out and read
            // back along with the current data.
            Assert.Single(back.OriginalList);

            string[] csv = set.MeasurementSetToCSV().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
            Assert.Equal(3, csv.Length);
            Assert.StartsWith("\"Station Name\",\"Station Code\"", csv[0]);
            Assert.StartsWith("\"STN1\",\"\",1.55,", csv[1]);
            // A shot row leaves the three station columns empty. It then gives name, code,
            // reflector height, VA 90, HA 45.5 and X, Y, Z, followed by four empty columns.
            Assert.Equal(",,,\"P01\",\"PT\",1.3,90,45.5,100.5,200.25,10,,,,", csv[2]);
            // Every line, the header included, has 15 comma-separated fields, which holds only
            // while no field contains a comma.
            Assert.All(csv, line => Assert.Equal(15, line.Split(',').Length));
        }

        [Fact]
        public void PointListOpensAndSavesKnownPointsCsv()
        {
            string path = Write("points.csv", "StationName,X,Y,Z,Location,Surveyor,FieldBook,FieldBookPage\r\n"
                + "S1,1000.5,2000.25,100,Decline,AB,FB1,3\r\nS2,1010,2000,101.5,Decline,AB,FB1,4\r\n");
            var points = new PointList { FileName = path };
            points.Open();
            Assert.Equal(2, points.Count);
            Assert.False(points.IsDirty);
            // The file says S1, so Lookup must ignore case.
            Assert.Equal(2000.25, points.Lookup("s1").Y.Value, 6);

            // Saving under a new name and opening that file in a second list checks that what Save
            // writes, Open can read.
            points.FileName = Path.ChangeExtension(path, ".saved.csv");
            points.Save();
            var again = new PointList { FileName = points.FileName };
            again.Open();
            var s2 = again.Lookup("S2");
            Assert.Equal(101.5, s2.Z.Value, 6);
            Assert.Equal("FB1", s2.FieldBook);
            Assert.Equal("4", s2.FieldBookPage);
        }

        [Fact]
        public void PointListKeepsTheLeadingZerosOfNamesAndPages()
        {
            var points = new PointList { FileName = Write("points.csv", "StationName,X,Y,Z,Location,Surveyor,FieldBook,FieldBookPage\r\n"
                + "001,1000,2000,100,,,FB1,03\r\n002,1010,2000,101,,,FB1,03\r\n0103,1020,2000,102,,,FB1,04\r\n") };
            points.Open();
            Assert.Equal(1000, points.Lookup("001").X.Value, 6);
            // Names and pages are kept as text. As numbers, 001 and 0103 would become 1 and 103,
            // and pages 03 and 04 would lose their zeros.
            Assert.Equal(new[] { "03", "03", "04" }, new[] { "001", "002", "0103" }.Select(n => points.Lookup(n).FieldBookPage));
        }

        [Fact]
        public void PointListReadsKnownPointsWithUnixLineEnds()
        {
            var points = new PointList { FileName = Write("points.csv", "StationName,X,Y,Z,Location,Surveyor,FieldBook,FieldBookPage\n"
                + "S1,1000.5,2000.25,100,Decline,AB,FB1,3\nS2,1010,2000,101.5,Decline,AB,FB1,4\n") };
            points.Open();
            Assert.Equal(2, points.Count);
            Assert.Equal(new[] { "3", "4" }, new[] { "S1", "S2" }.Select(n => points.Lookup(n).FieldBookPage));

            // A grid cancelling an edit restores the station as it was when the edit began, however often it began.
            var s1 = points.Lookup("S1");
            // The second BeginEdit, made after the change, must not replace the state saved by the
            // first; otherwise the cancel would keep Moved.
            s1.BeginEdit();
            s1.Location = "Moved";
            s1.BeginEdit();
            s1.CancelEdit();
            Assert.Equal("Decline", s1.Location);
        }

        [Fact]
        public void CommentsAndQuotedNamesSurviveSnapshotsSettingsAndCsv()
        {
            var set = Parse("Topcon", Write("obs.gts", "'STN1_)1.55_+P01_*PT_,1.3_ ?12345m 0900000 0453000d_"));
            set[0].StationName = "STN \"A\"";
            set[0].MeasureMents[0].Comment = "checked";
            set.SnapshotOriginal();
            // The snapshot copies comments along with the other shot fields.
            Assert.Equal("checked", set.OriginalList[0].MeasureMents[0].Comment);

            // The set's CSV doubles inner quotes and writes dot decimals whatever the machine's culture.
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
            try
            {
                string[] csv = set.MeasurementSetToCSV().Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries);
                Assert.StartsWith("\"STN \"\"A\"\"\",\"\",1.55,", csv[1]);
                Assert.StartsWith(",,,\"P01\",\"PT\",1.3,", csv[2]);
            }
            finally
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = culture;
            }

            // Instrument settings holding markup characters come back as saved.
            var loader = new InstrumentLoader();
            // The ampersand and angle brackets in the parameters must be escaped by ToXml and
            // unescaped by FromXml.
            var restored = loader.FromXml(loader.ToXml(loader.Lookup("topcon", "/dev/ttyS3,19200,Even,7,Two,None;R&D <1>")));
            Assert.Equal("/dev/ttyS3,19200,Even,7,Two,None;R&D <1>", restored.Parameters);
        }

        [Fact]
        public void PointCalculationAveragesFaceLeftAndFaceRight()
        {
            // Face left VA 80, face right VA 280 (they add up to 360), slope distance 100, bearing 30.
            var list = new PointCalculationList();
            // The second line names p9, differing only in case, so Add must merge both sightings
            // into one point.
            list.Add("P9", 0, 30, 80, 100);
            list.Add("p9", 0, 30.002, 280.002, 100.002);
            var p = list.Single();
            // One sighting counts as normal and one as transit; the only large difference between
            // them is the VA, 80 against 280.
            Assert.Equal(1, p.HANormalCount);
            Assert.Equal(1, p.HATransitCount);
            // The instrument stands at 1000, 2000, 100. The expectation uses a sight exactly 10°
            // above horizontal: 80 from face left and 360 − 280.002 = 79.998 from face right
            // average to 80. The distances average to 100.001, giving hd = cos 10° × 100.001 ≈
            // 98.48 and a rise of sin 10° × 100.001 ≈ 17.37.
            Assert.True(p.Calculate(1000, 2000, 100, out double x, out double y, out double z));
            double hd = Math.Cos(10 * Math.PI / 180) * 100.001;
            // A bearing of 30° puts sin 30° = cos 60° of the horizontal distance on X and cos 30°
            // = sin 60° on Y. The 0.01 tolerance absorbs the 0.001° bearing gap between the faces,
            // about 0.0017 m at 98 m.
            Assert.Equal(1000 + Math.Cos(60 * Math.PI / 180) * hd, x, 0.01);
            Assert.Equal(2000 + Math.Sin(60 * Math.PI / 180) * hd, y, 0.01);
            Assert.Equal(100 + Math.Sin(10 * Math.PI / 180) * 100.001, z, 0.01);
        }

        [Fact]
        public void SightingsOfABacksightZeroedOnTheInstrumentAreFoundByName()
        {
            // Station A as the single-button setup's Get values reads it: B left at HA 0 (as zeroed), N1 at 90, B right at 180,
            // N1 right at 270; the same lookups as with B at 10.
            var station = new StationMeasurements { StationName = "A" };
            foreach (var (name, ha, va) in new[] { ("B", 0.0, 90.0), ("N1", 90.0, 88.0), ("B", 180.0, 270.0), ("N1", 270.0, 272.0) })
                station.MeasureMents.Add(new Measurement { PointName = name, HA = ha, VA = va, SD = 10 });
            Assert.Equal(new[] { "B", "N1" }, new[] { station.FirstSight(), station.SecondSight() });
            // The boolean picks the face: true gives the sighting with VA under 180, and false
            // gives the one over 180. B's HA of 0 must count as a real sighting.
            Assert.Equal(new double?[] { 0, 180, 90, 270 }, new[] { ("B", true), ("B", false), ("N1", true), ("N1", false) }
                .Select(s => Assert.Single(station.MeasurementsFor(s.Item1, s.Item2)).HA));
        }
    }
}
