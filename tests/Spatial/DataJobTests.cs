/*
 * Round-trip tests for the spatial data readers and writers: OSM import through its node, way and
 * relation events, GPX loading into a DataTable, the multi-stream StreamFile container,
 * DataTableConsolidator, and scripted Scriptlets. Inputs are either inline strings or files
 * written under unique temporary names, and each file is deleted in a finally block. The scriptlet
 * cache is a shared static list, so its test clears it both before and after use.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using BrireLix.Spatial;
using BrireLix.Spatial.SqlServer;
using Scriptlet = BrireLix.Spatial.Scriptlet;
using ScriptletList = BrireLix.Spatial.ScriptletList;
using BrireLix.Spatial.Consolidation;
using BrireLix.Spatial.GPX;
using BrireLix.Spatial.OSM;
using BrireLix.Spatial.Series;
using Xunit;

namespace BrireLix.Tests.Spatial
{
    public class DataJobTests
    {
        /// <summary>
        /// The "N" format gives 32 hex digits with no hyphens, so each call gives a fresh path and
        /// tests cannot overwrite each other's files.
        /// </summary>
        static string TempFile(string name) => Path.Combine(Path.GetTempPath(), "spatial-" + Guid.NewGuid().ToString("N") + "-" + name);

        [Fact]
        public void ReadsASmallOsmFile()
        {
            // The input has a node with a name tag, a plain node, a way over both, and a relation
            // whose member is that way.
            const string osm = "<?xml version='1.0'?><osm version='0.6'><bounds minlat='51.5' minlon='-0.2' maxlat='51.6' maxlon='-0.1'/>"
                + "<node id='1' lat='51.51' lon='-0.15'><tag k='name' v='A'/></node><node id='2' lat='51.52' lon='-0.14'/>"
                + "<way id='10'><nd ref='1'/><nd ref='2'/><tag k='highway' v='residential'/></way>"
                + "<relation id='20'><member type='way' ref='10' role='outer'/></relation></osm>";
            var nodes = new List<OSMImport.Node>();
            var ways = new List<OSMImport.Way>();
            var relations = new List<OSMImport.Relation>();
            // The handlers are attached before OpenOSM and Process, so every element Process
            // reports reaches the lists.
            using (var import = new OSMImport())
            {
                import.NodeEvent += (o, n) => nodes.Add(n);
                import.WayEvent += (o, w) => ways.Add(w);
                import.RelationEvent += (o, r) => relations.Add(r);
                import.OpenOSM(new MemoryStream(Encoding.UTF8.GetBytes(osm)));
                import.Process();
                // Bounds.Upper holds the maximum corner with longitude as X, so X is maxlon, -0.1.
                Assert.Equal(-0.1, import.Bounds.Upper.X, 6);
            }
            Assert.Equal(new[] { "1", "2" }, nodes.Select(n => n.Id));
            Assert.Equal(51.51, nodes[0].Lat, 6);
            Assert.Equal("A", nodes[0].Tags["name"]);
            Assert.Equal(new[] { "1", "2" }, ways.Single().NodeIds);
            Assert.Equal("10", relations.Single().Members.Single().Ref);
        }

        [Fact]
        public void ReadsTheElementRightAfterAnUnknownOneInCompactOsm()
        {
            // The elements are written with no whitespace between them. The unknown elements note
            // and meta (with its nested x) sit directly before the node and the way, and both must
            // still be read.
            const string osm = "<osm version='0.6'><note>export</note><node id='1' lat='51.51' lon='-0.15'/>"
                + "<meta><x/></meta><way id='10'><nd ref='1'/></way></osm>";
            var nodes = new List<OSMImport.Node>();
            var ways = new List<OSMImport.Way>();
            using (var import = new OSMImport())
            {
                import.NodeEvent += (o, n) => nodes.Add(n);
                import.WayEvent += (o, w) => ways.Add(w);
                import.OpenOSM(new MemoryStream(Encoding.UTF8.GetBytes(osm)));
                import.Process();
            }
            Assert.Equal("1", nodes.Single().Id);
            Assert.Equal("10", ways.Single().Id);
        }

        [Fact]
        public void ReadsAGpxFileIntoALayerTable()
        {
            var file = TempFile("track.gpx");
            // The file holds one waypoint with elevation and name, and one track with a single
            // segment of three points.
            File.WriteAllText(file, "<?xml version='1.0'?><gpx version='1.1' creator='test' xmlns='http://www.topografix.com/GPX/1/1'>"
                + "<wpt lat='51.5' lon='-0.1'><ele>12.5</ele><name>Start</name></wpt>"
                + "<trk><name>Walk</name><trkseg><trkpt lat='51.5' lon='-0.1'/><trkpt lat='51.6' lon='-0.2'/><trkpt lat='51.7' lon='-0.2'/></trkseg></trk></gpx>");
            try
            {
                var gpx = new GPXLib();
                gpx.LoadFromFile(file);
                var table = gpx.LoadIntoTable();
                // Each waypoint and each track becomes a row, waypoint first, so the three track
                // points form one LineString row and not three.
                Assert.Equal(2, table.Rows.Count);
                Assert.Equal("Start", table.Rows[0]["Name"]);
                Assert.Equal(12.5, (double)table.Rows[0]["Elevation"]);
                var track = (LineString)table.Rows[1]["Geometry"];
                Assert.Equal("trk", table.Rows[1]["Type"]);
                Assert.Equal(3, track.VertexCount);
                // Vertex X is longitude and Y is latitude, so the second track point, at lat 51.6
                // and lon -0.2, reads back as (-0.2, 51.6).
                Assert.Equal(-0.2, track[1].X, 6);
                Assert.Equal(51.6, track[1].Y, 6);
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void WritesAndReadsBackAStreamFile()
        {
            var file = TempFile("streams.bin");
            // The bytes i * 7 wrap modulo 256. At 3000 bytes the first stream fills five whole
            // 512-byte blocks and part of a sixth.
            var data = Enumerable.Range(0, 3000).Select(i => (byte)(i * 7)).ToArray();
            try
            {
                var sf = new BrireLix.Spatial.StreamFile.File();
                sf.Create(file, 512);
                // Each AddStream makes later Write calls go to the named stream.
                sf.AddStream("first");
                sf.Write(data, 0, data.Length);
                sf.AddStream("second");
                sf.Write(new byte[] { 1, 2, 3 }, 0, 3);
                sf.Close();

                var rf = new BrireLix.Spatial.StreamFile.File();
                rf.OpenRead(file);
                Assert.True(rf.SetStream("first"));
                Assert.Equal(data.Length, rf.Length);
                var back = new byte[data.Length];
                Assert.Equal(data.Length, rf.Read(back, 0, back.Length));
                Assert.Equal(data, back);
                Assert.True(rf.SetStream("second"));
                Assert.Equal(3, rf.Length);
                // SetStream returns false for a name that was never added.
                Assert.False(rf.SetStream("third"));
                rf.Close();
            }
            finally
            {
                File.Delete(file);
            }
        }

        [Fact]
        public void ConsolidatesASmallTableAndListsASeries()
        {
            var table = new DataTable();
            table.Columns.Add("Hole", typeof(string));
            table.Columns.Add("Rock", typeof(string));
            table.Columns.Add("Grade", typeof(double));
            table.Rows.Add("H1", "ore", 2.0);
            table.Rows.Add("H1", "waste", 0.5);
            table.Rows.Add("H1", "ore", 3.0);
            table.Rows.Add("H2", "waste", 0.1);

            Assert.Equal(new[] { "H1", "H2" }, table.Rows.Cast<DataRow>().Select(r => (string)r["Hole"]).DistinctValues().OrderBy(s => s));
            // With the argument 1, only one of the two distinct hole names comes back.
            Assert.Single(table.Rows.Cast<DataRow>().Select(r => (string)r["Hole"]).DistinctValues(1));

            // Rows are grouped by Hole. In each NewColumnName the "?" becomes the type name for
            // Sum and Count, and each distinct value for ItemCount and ItemPercentage, as the
            // column list below shows.
            var c = new DataTableConsolidator(table) { KeyColumnName = "Hole" };
            c.Items.Add(new DataTableConsolidatorItem { ColumnName = "Grade", NewColumnName = "Grade-?", Type = DataTableConsolidationTypeEnum.Sum });
            c.Items.Add(new DataTableConsolidatorItem { ColumnName = "Rock", NewColumnName = "Rock-?", Type = DataTableConsolidationTypeEnum.ItemCount });
            c.Items.Add(new DataTableConsolidatorItem { ColumnName = "Rock", NewColumnName = "Rows-?", Type = DataTableConsolidationTypeEnum.Count });
            c.Items.Add(new DataTableConsolidatorItem { ColumnName = "Rock", NewColumnName = "Pct-?", Type = DataTableConsolidationTypeEnum.ItemPercentage });
            var result = c.Consolidate();

            Assert.Equal(new[] { "Hole", "Grade-Sum", "Rock-ore", "Rock-waste", "Rows-Count", "Pct-ore", "Pct-waste" }, result.Columns.Cast<DataColumn>().Select(col => col.ColumnName));
            var h1 = result.Rows.Cast<DataRow>().Single(r => (string)r["Hole"] == "H1");
            // For H1, Sum is 2 + 0.5 + 3 = 5.5. Its rows are two ore and one waste out of three,
            // so Pct-ore is 2 / 3 * 100 ≈ 66.67.
            Assert.Equal(5.5, (double)h1["Grade-Sum"], 6);
            Assert.Equal(2.0, (double)h1["Rock-ore"]);
            Assert.Equal(1.0, (double)h1["Rock-waste"]);
            Assert.Equal(3.0, (double)h1["Rows-Count"]);
            Assert.Equal(200.0 / 3, (double)h1["Pct-ore"], 6);
            // PercentProgress reports 100 once Consolidate has returned.
            Assert.Equal(100, c.PercentProgress());
        }

        [Fact]
        public void SavesAndLoadsAScriptletListAsXml()
        {
            var file = TempFile("scriptlets.xml");
            // Cache is a shared static list. Clearing it first keeps entries left by other code
            // out of the name check.
            var list = ScriptletList.Cache;
            list.Clear();
            list.Add(new Scriptlet { Name = "double", Script = "function run(x) { return x * 2; }" });
            list.Add(new Scriptlet { Name = "hello", Script = "function run() { return 'hello'; }" });
            try
            {
                ScriptletList.SaveCacheXmlFile(file);
                list.Clear();
                ScriptletList.LoadCacheFromXmlFile(file);
                Assert.Equal(new[] { "double", "hello" }, list.Select(s => s.Name));
                Assert.Equal("function run(x) { return x * 2; }", list["double"].Script);
                // The script returns the number as a double, so 21 * 2 comes back as 42.0.
                Assert.Equal(42.0, list["double"].ExecuteFunction("run", new ParameterValueList(new object[] { 21 })));
            }
            finally
            {
                list.Clear();
                File.Delete(file);
            }
        }

        [Fact]
        public void ARunScriptletRunsItsNewScriptOnceChanged()
        {
            var s = new Scriptlet { Name = "twice", Script = "function run(x) { return x * 2; }" };
            Assert.Equal(42.0, s.ExecuteFunction("run", new ParameterValueList(new object[] { 21 })));
            // Changing Script changes what the next ExecuteFunction runs: 21 * 3 = 63.
            s.Script = "function run(x) { return x * 3; }";
            Assert.Equal(63.0, s.ExecuteFunction("run", new ParameterValueList(new object[] { 21 })));
        }

        // Small blocks and a five-block cache: stream "b" evicts the block "a" is still writing in
        // and grows the file past one allocation-table block; "b" is then read after seeks.
        [Fact]
        public void StreamFileKeepsItsDataAcrossStreamsAndSeeks()
        {
            var file = TempFile("streams2.bin");
            var a = Enumerable.Range(0, 200).Select(i => (byte)(i + 1)).ToArray();
            // Stream b is 60 * 512 = 30720 bytes, or 60 blocks, far more than the five-block cache
            // holds.
            var b = Enumerable.Range(0, 60 * 512).Select(i => (byte)(i * 7 + 3)).ToArray();
            try
            {
                var sf = new BrireLix.Spatial.StreamFile.File();
                sf.Create(file, 512);
                sf.CacheSize = 5;
                sf.AddStream("a");
                sf.Write(a, 0, 100);
                sf.AddStream("b");
                sf.Write(b, 0, b.Length);
                // Adding "a" again continues the existing stream. The read-back below finds all
                // 200 bytes of a in order, the second half after the first.
                sf.AddStream("a");
                sf.Write(a, 100, 100);
                sf.Close();

                var rf = new BrireLix.Spatial.StreamFile.File();
                rf.OpenRead(file);
                Assert.True(rf.SetStream("a"));
                var backA = new byte[a.Length];
                Assert.Equal(a.Length, rf.Read(backA, 0, backA.Length));
                Assert.Equal(a, backA);
                Assert.True(rf.SetStream("b"));
                var backB = new byte[b.Length];
                Assert.Equal(b.Length, rf.Read(backB, 0, backB.Length));
                Assert.Equal(b, backB);
                // A Seek from Begin is measured in the current stream, so offset 1000 reads
                // b[1000].
                rf.Seek(1000, SeekOrigin.Begin);
                Assert.Equal(b[1000], rf.ReadByte());
                // An offset of -2 from End reads the last two bytes. The next ReadByte returns -1
                // at the end of the stream.
                rf.Seek(-2, SeekOrigin.End);
                Assert.Equal(b[b.Length - 2], rf.ReadByte());
                Assert.Equal(b[b.Length - 1], rf.ReadByte());
                Assert.Equal(-1, rf.ReadByte());
                Assert.Equal(b.Length, rf.Length);
                rf.Close();
            }
            finally
            {
                File.Delete(file);
            }
        }
    }
}
