/*
 * Tests the file, database and tile loaders end to end. Each test writes a small input into a
 * per-test temporary folder, or points at a database or a local HTTP server, then joins a loader
 * to a layer with LoaderLayer. It calls Load or Save and checks the layer's Data, schema or bounds
 * and the loader's Error. LoaderLayer is shared with the other parts of this partial class and
 * with GridShapeWmsTests. LayerLoadersTileServer answers tile and WMS requests on a free loopback
 * port and records what was asked. The PostgreSQL tests return early when BRIRELIX_PG is unset.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Npgsql;
using Xunit;

namespace BrireLix.Tests.LayerLoaders
{
	/// <summary>
	/// The layer loaders as the viewer runs them: the loader is set on a layer of a SceneManager, the
	/// layer's connection string (a folder or a database) and command text (a file or a query) say what
	/// to read, and Load fills the layer's Data or keeps the failure in Error.
	/// </summary>
	public partial class LayerLoaderTests : IDisposable
	{
		/// <summary>
		/// A new folder for each test instance; the other parts of this partial class write their
		/// files here too.
		/// </summary>
		private readonly string dir = Path.Combine(Path.GetTempPath(), "l040-" + Guid.NewGuid().ToString("N"));

		public LayerLoaderTests() { Directory.CreateDirectory(dir); }

		/// <summary>
		/// A file still held by a loader makes the delete throw IOException, which is ignored so
		/// cleanup never fails a test.
		/// </summary>
		public void Dispose() { try { Directory.Delete(dir, true); } catch (IOException) { } }

		/// <summary>A layer with the loader joined both ways, as the loader editor does.</summary>
		internal static Layer LoaderLayer(ILayerLoader loader, string connection, string command, SceneManager manager = null)
		{
			// Tests that set a scene scale first pass their own manager, since some loaders read
			// it; the rest get a fresh one.
			manager = manager ?? new SceneManager();
			var layer = new Layer(manager, "l040", manager.LayerSet, true);
			layer.Loader = loader;
			loader.Layer = layer;
			layer.ConnectionString = connection;
			layer.CommandText = command;
			return layer;
		}

		[Fact]
		public void CsvFileLoadsIntoLayerTable()
		{
			// The first line gives the column names, and depth then parses to a number convertible
			// to 150.0 for A2.
			File.WriteAllLines(Path.Combine(dir, "holes.csv"), new[] { "name,x,y,depth", "A1,10.5,20,100", "A2,11.5,21,150", "B7,12.5,22,75" });
			var loader = new CsvLayerLoader();
			Layer layer = LoaderLayer(loader, dir, "holes.csv");

			loader.Load();

			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			Assert.Equal(new[] { "name", "x", "y", "depth" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.Equal(new[] { "A1", "A2", "B7" }, table.Rows.Cast<DataRow>().Select(r => r["name"].ToString()));
			Assert.Equal(150.0, Convert.ToDouble(table.Rows[1]["depth"]));
		}

		[Fact]
		public void CsvLoaderRefusesDynamicLayerAndKeepsTheError()
		{
			File.WriteAllLines(Path.Combine(dir, "holes.csv"), new[] { "name,x", "A1,1" });
			var loader = new CsvLayerLoader();
			Layer layer = LoaderLayer(loader, dir, "holes.csv");
			// With DynamicLoad set the loader refuses: Error holds a SpatialVUException and Data
			// is left without a table.
			layer.DynamicLoad = true;

			loader.Load();

			Assert.IsType<SpatialVUException>(loader.Error);
			Assert.Null(layer.Data as DataTable);
		}

		[Fact]
		public void KmlPlacemarksLoadWithTheirGeometry()
		{
			// KML coordinates are longitude,latitude,altitude, so the points' X runs from 115.5 to
			// 115.7 and their Y reaches -31.8 at most.
			File.WriteAllText(Path.Combine(dir, "sites.kml"),
				"<?xml version=\"1.0\" encoding=\"UTF-8\"?><kml xmlns=\"http://www.opengis.net/kml/2.2\"><Document>" +
				"<Placemark><name>Camp</name><Point><coordinates>115.5,-31.9,0</coordinates></Point></Placemark>" +
				"<Placemark><name>Haul road</name><LineString><coordinates>115.5,-31.9,0 115.6,-31.8,0 115.7,-31.85,0</coordinates></LineString></Placemark>" +
				"</Document></kml>");
			var loader = new KmlFileLayerLoader();
			Layer layer = LoaderLayer(loader, dir, "sites.kml");

			loader.Load();

			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			Assert.Equal(2, table.Rows.Count);
			// The geometry column is found by its type, not its name, whatever the loader calls
			// it.
			DataColumn geometryColumn = table.Columns.Cast<DataColumn>().Single(c => typeof(Geometry).IsAssignableFrom(c.DataType));
			var bounds = BoundingBox.Null;
			// BoundingBox.Null is the start value of the union, so the loop ends with the bounds
			// of both placemarks.
			foreach (DataRow r in table.Rows) bounds = bounds.Union(((Geometry)r[geometryColumn]).Bounds());
			Assert.Equal(115.5, bounds.Lower.X, 6);
			Assert.Equal(115.7, bounds.Upper.X, 6);
			Assert.Equal(-31.8, bounds.Upper.Y, 6);
		}

		[Fact]
		public void ObjMeshLoadsAsOneSurface()
		{
			// OBJ vertices are numbered from 1. A face entry such as 1/1 keeps only the vertex
			// index before the slash, so both faces use the same four vertices.
			File.WriteAllLines(Path.Combine(dir, "pad.obj"), new[] { "# pad", "v 0 0 5", "v 10 0 5", "v 10 10 6", "v 0 10 6", "f 1/1 2/2 3/3", "f 1 3 4" });
			var loader = new ObjFileLayerLoader();
			Layer layer = LoaderLayer(loader, dir, "pad.obj");

			loader.Load();

			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			// Both faces end up in a single TinZ in the table's one row.
			var tin = Assert.IsType<TinZ>(Assert.Single(table.Rows.Cast<DataRow>())[0]);
			Assert.Equal(4, tin.Vertices.Count);
			// FacetsCsv starts with a header line, which is skipped here. Each facet ring repeats
			// its first vertex: face 1 2 3 gives (0 0 5),(10 0 5),(10 10 6) and back to (0 0 5).
			Assert.Equal(new[] { "\"Tin Z(((0 0 5,10 0 5,10 10 6,0 0 5)))\"", "\"Tin Z(((0 0 5,10 10 6,0 10 6,0 0 5)))\"" }, tin.FacetsCsv().Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries).Skip(1));
			Assert.Equal(6, tin.Bounds().Upper.Z, 6);
		}

		[Fact]
		public void DxfEntitiesLoadWithTheirType()
		{
			// DXF is pairs of group code and value: 0 starts an entity, 8 gives its layer,
			// 10/20/30 its first point and 11/21/31 a LINE's second point.
			File.WriteAllLines(Path.Combine(dir, "pit.dxf"), new[] { "0", "SECTION", "2", "ENTITIES",
				"0", "LINE", "8", "crest", "10", "0", "20", "0", "30", "5", "11", "10", "21", "0", "31", "5",
				"0", "POINT", "8", "survey", "10", "2", "20", "3", "30", "4", "0", "ENDSEC", "0", "EOF" });
			var loader = new DXFLayerLoader();
			Layer layer = LoaderLayer(loader, dir, "pit.dxf");

			loader.Load();

			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			// The rows keep the file's entity order: the LINE on crest, then the POINT on survey.
			Assert.Equal(new[] { "crest", "survey" }, table.Rows.Cast<DataRow>().Select(r => r["Layer"].ToString()));
			Assert.Equal(new[] { "LINESTRING Z", "POINT Z" }, table.Rows.Cast<DataRow>().Select(r => r["Type"].ToString()));
		}

		[Fact]
		public void XyzFileWithACommentAndABlankLineLoadsThreePoints()
		{
			string file = Path.Combine(dir, "pts.xyz");
			// A comment line and an empty line sit among the three points, and both must be
			// skipped.
			File.WriteAllText(file, "# comment\r\n1 2 3\r\n4.5 5 6\r\n\r\n7 8 9.25\r\n");
			var loader = new XyzLayerLoader();
			// As the viewer's open-file handler sets it up: the file's full path is the command text.
			Layer layer = LoaderLayer(loader, null, file);

			// Load runs on a worker thread, and the test fails after ten seconds if Load has not
			// returned, instead of blocking the run.
			Assert.True(Task.Run(loader.Load).Wait(10000));

			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			Assert.Equal(new[] { new SPoint3D(1, 2, 3), new SPoint3D(4.5, 5, 6), new SPoint3D(7, 8, 9.25) },
				table.Rows.Cast<DataRow>().Select(r => ((PointZ)r[0]).Position));
		}

		[Fact]
		public void ObjAndOffQuadFacesEachCoverTheirSquare()
		{
			File.WriteAllLines(Path.Combine(dir, "sq.obj"), new[] { "v 0 0 0", "v 1 0 0", "v 1 1 0", "v 0 1 0", "f 1 2 3 4" });
			File.WriteAllLines(Path.Combine(dir, "sq.off"), new[] { "OFF", "4 1 0", "0 0 0", "1 0 0", "1 1 0", "0 1 0", "4 0 1 2 3" });
			foreach (ILayerLoader loader in new ILayerLoader[] { new ObjFileLayerLoader(), new OffFileLayerLoader() })
			{
				// Neither loader gets a connection string; the command text holds the full path.
				Layer layer = LoaderLayer(loader, null, Path.Combine(dir, loader is ObjFileLayerLoader ? "sq.obj" : "sq.off"));

				loader.Load();

				Assert.Null(loader.Error);
				var tin = Assert.IsType<TinZ>(Assert.Single(((DataTable)layer.Data).Rows.Cast<DataRow>())[0]);
				// The one quad becomes two triangles whose areas add up to the unit square's 1.
				Assert.Equal(2, tin.GetFacetCount());
				Assert.Equal(1, tin.Area(), 9);
				// Two facets of area 1 over the unit square overlap unless together they reach each corner.
				var hit = new SPoint3D();
				// A vertical ray through (0.2, 0.7) must hit the surface at Z = 0.
				Assert.True(tin.IntersectRay(new SPoint3D(0.2, 0.7, 1), new SPoint3D(0.2, 0.7, -1), ref hit));
			}
		}

		[Fact]
		public void ShapefileLoadsShapesWithTheChosenColumns()
		{
			using (var acc = new ShapeFileAccessor())
			{
				// Two fields, NAME as text of 20 and GRADE as numeric 8.2; column 0 of CurrentRow
				// holds the shape.
				acc.Create(Path.Combine(dir, "blocks.shp"), "NAME,C20;GRADE,N8.2");
				foreach (var (x, name, grade) in new[] { (0.0, "north", 1.5), (20.0, "south", 2.25) })
				{
					// Each triangle runs from x to x + 10, so the second, starting at 20, ends at
					// 30, the layer's upper X checked below.
					acc.CurrentRow[0] = new PolygonZ(new LineStringZ(new[] { new SPoint3D(x, 0, 0), new SPoint3D(x + 10, 0, 0), new SPoint3D(x + 10, 10, 0), new SPoint3D(x, 0, 0) }));
					acc.CurrentRow[1] = name;
					acc.CurrentRow[2] = grade;
					acc.Write();
				}
				acc.Close();
			}
			var loader = new ShapeFileLayerLoader();
			// grade picks one attribute column: NAME is left out, and GEOMETRY is kept first.
			Layer layer = LoaderLayer(loader, dir, "blocks.shp, grade");

			loader.Load();

			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			// Names are compared upper-case, so the case the loader gives them does not matter.
			Assert.Equal(new[] { "GEOMETRY", "GRADE" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName.ToUpperInvariant()));
			Assert.Equal(new[] { 1.5, 2.25 }, table.Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r[1])));
			Assert.Equal(30, layer.StaticBounds.Upper.X, 6);
		}

		[Fact]
		public void DataminePointFileLoadsPointsFromItsXyzFields()
		{
			using (var dm = new DatamineAccessor())
			{
				dm.Create(Path.Combine(dir, "pts.dm"), "X;Y;Z;AU");
				foreach (var (x, au) in new[] { (100.0, 1.25), (110.0, 3.5) })
				{
					dm.CurrentRow["X"] = x; dm.CurrentRow["Y"] = 200.0; dm.CurrentRow["Z"] = 50.0; dm.CurrentRow["AU"] = au;
					dm.Write();
				}
				dm.Close();
			}
			var loader = new DataminePointFileLayerLoader();
			// There is no column list after the file name, so every column is loaded, AU included,
			// and X, Y and Z give each row's point.
			Layer layer = LoaderLayer(loader, dir, "pts.dm");

			loader.Load();

			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			Assert.Equal(new[] { 1.25, 3.5 }, table.Rows.Cast<DataRow>().Select(r => Convert.ToDouble(r["AU"])));
			var second = Assert.IsAssignableFrom<Geometry>(table.Rows[1]["Geometry"]).Bounds();
			Assert.Equal(110, second.Lower.X, 6);
			Assert.Equal(50, second.Lower.Z, 6);
		}

		[Fact]
		public void LasPointCloudLoadsPointsWithClassAndHeaderBounds()
		{
			// A LAS 1.2 file of point format 0: a 227-byte header, then 20-byte records of scaled integer x, y, z and the class.
			var header = new byte[227];
			Array.Copy(new[] { (byte)'L', (byte)'A', (byte)'S', (byte)'F' }, header, 4);
			header[24] = 1; header[25] = 2;
			// The header size, the offset of the first record, the record length 20 and the point
			// count 3 go at their fixed offsets; the count matches the three records written
			// below.
			BitConverter.GetBytes((ushort)227).CopyTo(header, 94);
			BitConverter.GetBytes(227u).CopyTo(header, 96);
			BitConverter.GetBytes((ushort)20).CopyTo(header, 105);
			BitConverter.GetBytes(3u).CopyTo(header, 107);
			// Three scales, three offsets, then the max and min of X, Y and Z. A point's
			// coordinate is its integer times the scale plus the offset, so (150, 300, 1200)
			// becomes (1001.5, 2003, 12).
			double[] scaleOffsetBounds = { 0.01, 0.01, 0.01, 1000, 2000, 0, 1002, 1000, 2003, 2000, 12, 10 };
			for (int i = 0; i < scaleOffsetBounds.Length; i++) BitConverter.GetBytes(scaleOffsetBounds[i]).CopyTo(header, 131 + 8 * i);
			using (var file = new BinaryWriter(File.Create(Path.Combine(dir, "scan.las"))))
			{
				file.Write(header);
				foreach (var (x, y, z, cls) in new[] { (0, 0, 1000, 2), (150, 300, 1200, 2), (200, 25, 1100, 6) })
				{
					// Three 4-byte integers, a 2-byte value and two 1-byte values, the last being
					// the class, then four zero bytes make each record 20 bytes.
					file.Write(x); file.Write(y); file.Write(z); file.Write((ushort)0); file.Write((byte)0); file.Write((byte)cls); file.Write(new byte[4]);
				}
			}
			var loader = new LasFileLayerLoader();
			Layer layer = LoaderLayer(loader, dir, "scan.las");

			loader.Load();

			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			Assert.Equal(new[] { 2, 2, 6 }, table.Rows.Cast<DataRow>().Select(r => (int)r["Classification"]));
			BoundingBox second = ((Geometry)table.Rows[1]["Geometry"]).Bounds();
			Assert.Equal(1001.5, second.Lower.X, 6);
			Assert.Equal(2003, second.Lower.Y, 6);
			Assert.Equal(12, second.Lower.Z, 6);
			Assert.Equal(1002, layer.StaticBounds.Upper.X, 6);
		}

		private string WriteSurpacStrings()
		{
			string path = Path.Combine(dir, "pit.str");
			using (var sf = new SurpacFile())
			{
				sf.Create(path, SurpacFile.DataTypeEnum.Strings);
				// One string of three points, with two descriptions that the load maps to the
				// names given after the data type.
				sf.Geometry = new LineStringZ(new[] { new SPoint3D(100, 200, 10), new SPoint3D(110, 200, 12), new SPoint3D(110, 215, 14) });
				sf.Descriptions.Add("crest"); sf.Descriptions.Add("bench 1");
				sf.Write();
				sf.Close();
			}
			return path;
		}

		[Fact]
		public void SurpacStringFileLoadsStringsAndDescriptions()
		{
			WriteSurpacStrings();
			var loader = new SurpacFileLayerLoader();
			// After the file name come the data type strings and then one column name per
			// description, in order: kind gets crest and bench gets bench 1.
			Layer layer = LoaderLayer(loader, dir, "pit.str, strings, kind, bench");

			loader.Load();

			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			// The loader's own columns come first, then the description names.
			Assert.Equal(new[] { "Geometry", "ObjectNumber", "TrisolationNumber", "kind", "bench" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			DataRow row = Assert.Single(table.Rows.Cast<DataRow>());
			Assert.Equal("crest", row["kind"]);
			Assert.Equal("bench 1", row["bench"]);
			BoundingBox b = ((Geometry)row["Geometry"]).Bounds();
			Assert.Equal(100, b.Lower.X, 6);
			Assert.Equal(215, b.Upper.Y, 6);
			Assert.Equal(14, b.Upper.Z, 6);
		}

		[Fact]
		public void SurpacMultiStringsGiveEachStringWithItsNumber()
		{
			// Lines with string number 0 separate the strings, and the last of them ends the file
			// with END. String 1 has three points 10 apart, string 2 has two points 10 apart, and
			// each string's first point carries its description.
			File.WriteAllLines(Path.Combine(dir, "roads.str"), new[] { "roads,19-Dec-26,,", "0, 0.000, 0.000, 0.000,",
				"1, 0.000, 0.000, 0.000, main", "1, 10.000, 0.000, 0.000", "1, 20.000, 0.000, 0.000", "0, 0.000, 0.000, 0.000,",
				"2, 5.000, 0.000, 0.000, track", "2, 5.000, 10.000, 0.000", "0, 0.000, 0.000, 0.000, END" });
			var loader = new SurpacFileLayerLoader();
			Layer layer = LoaderLayer(loader, dir, "roads.str,MultiStrings,kind");

			loader.Load();

			Assert.Null(loader.Error);
			var rows = Assert.IsType<DataTable>(layer.Data).Rows.Cast<DataRow>().ToList();
			Assert.Equal(new[] { 1, 2 }, rows.Select(r => (int)r["ObjectNumber"]));
			Assert.Equal(new[] { "main", "track" }, rows.Select(r => r["kind"]));
			// The lengths follow from the points: 10 + 10 = 20 for string 1 and 10 for string 2.
			Assert.Equal(new[] { 20.0, 10.0 }, rows.Select(r => ((Geometry)r["Geometry"]).Length()));
		}

		[Fact]
		public void SurpacUnknownDataTypeFailsAndLeavesPreviousData()
		{
			WriteSurpacStrings();
			var loader = new SurpacFileLayerLoader();
			Layer layer = LoaderLayer(loader, dir, "pit.str, strings");
			loader.Load();
			// The first load succeeds, and its table is kept to compare by reference.
			var previous = Assert.IsType<DataTable>(layer.Data);

			// contours is not a data type the loader knows.
			layer.CommandText = "pit.str, contours";
			loader.Load();

			Assert.IsType<ArgumentException>(loader.Error);
			// The failed load leaves the earlier table in place as the same object, neither
			// replaced nor set to null.
			Assert.Same(previous, layer.Data);
		}

		[Fact]
		public void SvuLayerNotYetLoadedShowsTheFilesFields()
		{
			using (var svu = new SVUFile())
			{
				// Values are set on the same Field objects that were given to Create before Add,
				// which takes the geometry.
				var fields = new List<SVUFile.Field> { new SVUFile.Field("Name", typeof(string)), new SVUFile.Field("Depth", typeof(double)) };
				svu.Create(Path.Combine(dir, "wells.svu"), fields);
				fields[0].Value = "W1";
				fields[1].Value = 12.5;
				svu.Add(Geometry.Parse("POINT(10 20)"));
				svu.Close();
			}
			Layer layer = LoaderLayer(new SVUFileLayerLoader(), dir, "wells.svu");

			// DataSchema is read with no Load, so the columns come from the file's field list,
			// with the geometry column first and Depth kept as double.
			var schema = Assert.IsType<DataTable>(layer.DataSchema);
			Assert.Equal(new[] { "geometry", "Name", "Depth" }, schema.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.Equal(typeof(double), schema.Columns["Depth"].DataType);
			Assert.Empty(schema.Rows);
		}

		[Fact]
		public void TableServiceLayerSaveReportsTheFailure()
		{
			var loader = new RowSetLayerLoader();
			Layer layer = LoaderLayer(loader, "QubeXL", "Model.Table");
			layer.Data = new DataTable("Table");

			// Save reports through Error, and a thrown exception would fail the test, so the
			// NotImplementedException must arrive as the Error value.
			loader.Save(); // as SaveLayerDataCommand saves: Error == null is success

			Assert.IsType<NotImplementedException>(loader.Error);
		}

		[Fact]
		public void SqliteQueryLoadsTableRows()
		{
			string cs = "Data Source=file=" + Path.Combine(dir, "holes.db");
			using (var con = new Community.CsharpSqlite.SQLiteClient.SqliteConnection(cs))
			{
				con.Open();
				using (var cmd = con.CreateCommand())
				{
					cmd.CommandText = "CREATE TABLE holes (id integer primary key, name text, depth real); INSERT INTO holes VALUES (1, 'A1', 100), (2, 'A2', 150)";
					cmd.ExecuteNonQuery();
				}
			}
			var loader = new SqliteLayerLoader();
			Layer layer = LoaderLayer(loader, cs, "SELECT id, name, depth FROM holes ORDER BY id");

			loader.Load();

			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			// The DataTable takes the name of the queried table, holes.
			Assert.Equal("holes", table.TableName);
			Assert.Equal(new[] { "A1", "A2" }, table.Rows.Cast<DataRow>().Select(r => (string)r["name"]));
			Assert.Equal(150.0, Convert.ToDouble(table.Rows[1]["depth"]));
		}

		[Fact]
		public void SqliteEditsAreSavedBackAndTheirBlobsReadBack()
		{
			string cs = "Data Source=file=" + Path.Combine(dir, "pits.db");
			// Turns WKT into its binary form as a SQLite hex literal; BitConverter.ToString
			// separates the bytes with dashes, which are removed.
			string Wkb(string wkt) => "X'" + BitConverter.ToString(Geometry.FromWKT(wkt).AsBinary().Value).Replace("-", "") + "'";
			using (var con = new Community.CsharpSqlite.SQLiteClient.SqliteConnection(cs))
			{
				con.Open();
				using (var cmd = con.CreateCommand())
				{
					cmd.CommandText = "CREATE TABLE pits (id integer primary key, name text, depth real, photo blob, shape blob); INSERT INTO pits VALUES " +
						"(1, 'P1', 3, x'FFD801', " + Wkb("POINT(1 1)") + "), (2, 'P2', 8, x'FFD802', " + Wkb("LINESTRING(0 0,3 4)") + "), " +
						"(3, 'P3', 12, x'FFD803', " + Wkb("POINT(3 3)") + "), (4, 'P4', 20, x'FFD804', " + Wkb("POINT(5 5)") + ")";
					cmd.ExecuteNonQuery();
				}
			}
			var loader = new SqliteLayerLoader();
			// The filter depth > 5 loads P2, P3 and P4 in that order, so Rows[0] is P2, Rows[1] is
			// P3 and Rows[2] is P4.
			Layer layer = LoaderLayer(loader, cs, "SELECT id, name, depth, photo, shape FROM pits WHERE depth > 5");
			loader.Load();
			var table = (DataTable)layer.Data;
			table.Rows[0]["name"] = "P2b";
			table.Rows[1]["depth"] = 15.0;
			table.Rows[2].Delete();
			// A new row with a byte blob and a Geometry value, which the save must write back in
			// binary form.
			table.Rows.Add(5, "P5", 30.0, new byte[] { 0xFF, 0xD8, 0x05, 0x00 }, Geometry.FromWKT("POINT(7 8)"));

			loader.Save(null, null, null); // as "Save Layer Database Changes" saves: Error == null is success

			Assert.Null(loader.Error);
			var reader = new SqliteLayerLoader();
			// Read back without the filter. P1 was never loaded and stays, P4 was deleted, so the
			// rows are P1, P2b, P3 and P5, and rows[2] is P3 with its new depth.
			Layer again = LoaderLayer(reader, cs, "SELECT id, name, depth, photo, shape FROM pits ORDER BY id");
			reader.Load();
			var rows = ((DataTable)again.Data).Rows.Cast<DataRow>().ToList();
			Assert.Equal(new[] { "P1", "P2b", "P3", "P5" }, rows.Select(r => (string)r["name"]));
			Assert.Equal(15.0, Convert.ToDouble(rows[2]["depth"]));
			Assert.Equal(new byte[] { 0xFF, 0xD8, 0x05, 0x00 }, rows[3]["photo"]);
			// Each shape blob comes back as a Geometry whose ToString gives the WKT, including
			// P5's newly saved point.
			Assert.Equal(new[] { "POINT(1 1)", "LINESTRING(0 0,3 4)", "POINT(3 3)", "POINT(7 8)" }, rows.Select(r => r["shape"].ToString()));
		}

		[Fact]
		public void SqliteQueryGivesTheGeometriesOfItsBinaryShapeColumn()
		{
			string cs = "Data Source=file=" + Path.Combine(dir, "mines.db");
			string Wkb(string wkt) => "X'" + BitConverter.ToString(Geometry.FromWKT(wkt).AsBinary().Value).Replace("-", "") + "'";
			using (var con = new Community.CsharpSqlite.SQLiteClient.SqliteConnection(cs))
			{
				con.Open();
				using (var cmd = con.CreateCommand())
				{
					cmd.CommandText = "CREATE TABLE pits (id integer primary key, name text, depth real, shape blob); INSERT INTO pits VALUES " +
						"(1, 'P1', 3, " + Wkb("POINT(1 1)") + "), (2, 'P2', 8, " + Wkb("LINESTRING(0 0,3 4)") + "), " +
						"(3, 'P3', 12, " + Wkb("POLYGON((0 0,4 0,4 4,0 4,0 0))") + "), (4, 'P4', 20, " + Wkb("POINT(5 5)") + ")";
					cmd.ExecuteNonQuery();
				}
			}
			var loader = new SqliteLayerLoader();
			// depth > 5 keeps ids 2, 3 and 4, so the geometries are the line, the polygon and the
			// last point, in id order.
			Layer layer = LoaderLayer(loader, cs, "SELECT * FROM pits WHERE depth > 5 ORDER BY id");

			loader.Load();

			Assert.Null(loader.Error);
			Assert.Equal(new[] { "LINESTRING(0 0,3 4)", "POLYGON((0 0,4 0,4 4,0 4,0 0))", "POINT(5 5)" }, layer.AllGeometries.Select(g => g.ToString()));
		}

		[Fact]
		public void PostgreSqlQueryLoadsTableRows()
		{
			string cs = Environment.GetEnvironmentVariable("BRIRELIX_PG");
			if (string.IsNullOrEmpty(cs)) return; // no PostgreSQL here (README: .ci/run starts it and sets BRIRELIX_PG)
			using (var con = new NpgsqlConnection(cs))
			{
				con.Open();
				// The table is recreated on each run and dropped in finally, even when an assert
				// fails.
				new NpgsqlCommand("DROP TABLE IF EXISTS l040_holes; CREATE TABLE l040_holes (id integer primary key, name text, depth double precision); " +
					"INSERT INTO l040_holes VALUES (1, 'A1', 100), (2, 'A2', 150)", con).ExecuteNonQuery();
			}
			try
			{
				var loader = new PostgreSQLLayerLoader();
				Layer layer = LoaderLayer(loader, cs, "SELECT id, name, depth FROM l040_holes ORDER BY id");

				loader.Load();

				Assert.Null(loader.Error);
				var table = Assert.IsType<DataTable>(layer.Data);
				Assert.Equal(new[] { "A1", "A2" }, table.Rows.Cast<DataRow>().Select(r => (string)r["name"]));
				// double precision comes back as a .NET double, so a direct cast works.
				Assert.Equal(150.0, (double)table.Rows[1]["depth"]);
			}
			finally
			{
				using (var con = new NpgsqlConnection(cs)) { con.Open(); new NpgsqlCommand("DROP TABLE IF EXISTS l040_holes", con).ExecuteNonQuery(); }
			}
		}

		/// <summary>
		/// A map server on 127.0.0.1: a WMS GetCapabilities request gets Capabilities (text/xml), every other request a
		/// small PNG; it records the paths and queries asked for.
		/// </summary>
		private sealed class LayerLoadersTileServer : IDisposable
		{
			private readonly HttpListener listener = new HttpListener();
			public readonly List<string> Paths = new List<string>();
			public readonly List<string> Queries = new List<string>();
			public string Capabilities = string.Empty;
			public readonly string Prefix;

			public LayerLoadersTileServer()
			{
				int port = 0;
				// Binding a TcpListener to port 0 lets the system pick a free port, which is read
				// and then released for the HttpListener prefix.
				var probe = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
				probe.Start(); port = ((IPEndPoint)probe.LocalEndpoint).Port; probe.Stop();
				Prefix = "http://127.0.0.1:" + port + "/";
				listener.Prefixes.Add(Prefix);
				listener.Start();
				// Requests are served on a background thread, so the test thread stays free and
				// this thread never keeps the process alive.
				new Thread(Serve) { IsBackground = true }.Start();
			}

			private void Serve()
			{
				// The 8-by-8 PNG is made once and sent for every request that is not a
				// capabilities request; the preview test checks its 8-pixel width.
				byte[] png;
				using (var bm = new Bitmap(8, 8))
				using (var ms = new MemoryStream())
				{
					using (Graphics g = Graphics.FromImage(bm)) g.Clear(Color.SteelBlue);
					bm.Save(ms, ImageFormat.Png);
					png = ms.ToArray();
				}
				while (listener.IsListening)
				{
					HttpListenerContext ctx;
					// GetContext throws once Dispose stops the listener, and the thread then
					// returns.
					try { ctx = listener.GetContext(); } catch (Exception) { return; }
					// One lock covers both lists, so each path stays paired with its query at the
					// same index.
					lock (Paths) { Paths.Add(ctx.Request.Url.AbsolutePath); Queries.Add(ctx.Request.Url.Query); }
					// The match is on the exact text REQUEST=GetCapabilities in the query.
					bool capabilities = ctx.Request.Url.Query.Contains("REQUEST=GetCapabilities");
					byte[] body = capabilities ? System.Text.Encoding.UTF8.GetBytes(Capabilities) : png;
					ctx.Response.ContentType = capabilities ? "text/xml" : "image/png";
					ctx.Response.OutputStream.Write(body, 0, body.Length);
					ctx.Response.Close();
				}
			}

			public void Dispose() { listener.Stop(); listener.Close(); }
		}

		// A view of longitude 10..20, latitude 40..50.
		private static BrireLix.Spatial.Frustrum TenToTwentyByFortyToFiftyView() => new BrireLix.Spatial.Frustrum
		{
			FLT = new SPoint3D(10, 50, 1), FRT = new SPoint3D(20, 50, 1), FLB = new SPoint3D(10, 40, 1), FRB = new SPoint3D(20, 40, 1),
			BLT = new SPoint3D(10, 50, -1), BRT = new SPoint3D(20, 50, -1), BLB = new SPoint3D(10, 40, -1), BRB = new SPoint3D(20, 40, -1),
		};

		[Fact]
		public void WebTileLoaderFetchesTheViewsTilesFromTheUrlTemplate()
		{
			using (var server = new LayerLoadersTileServer())
			{
				var loader = new WebTileLayerLoader();
				// The command text is the URL template with {zoom}, {x} and {y} placeholders,
				// followed after the comma by the proxy setting.
				Layer layer = LoaderLayer(loader, string.Empty, server.Prefix + "tiles/{zoom}/{x}/{y}.png, No Proxy");
				// The view the scene asks for: longitude 10..20, latitude 40..50 (north-east quarter at zoom 1).
				layer.FrustrumToLoad = TenToTwentyByFortyToFiftyView();
				var loaded = new ManualResetEventSlim();
				// Loaded may fire before any tile has come in, so the signal is set only once Data
				// holds a row.
				loader.Loaded += (s, e) => { if ((layer.Data as DataTable)?.Rows.Count > 0) loaded.Set(); };

				loader.Load();

				Assert.Null(loader.Error);
				// The failure message lists the paths the server saw and the loader's error,
				// showing how far the load got.
				Assert.True(loaded.Wait(20000), "no tile arrived: " + string.Join(" ", server.Paths) + " " + loader.Error);
				var table = Assert.IsType<DataTable>(layer.Data);
				// Only one tile, zoom 1 with x 1 and y 0, covers the view.
				DataRow tile = Assert.Single(table.Rows.Cast<DataRow>());
				Assert.Equal(1, Convert.ToInt32(tile["Zoom"]));
				Assert.Equal(1, Convert.ToInt32(tile["x"]));
				Assert.Equal(0, Convert.ToInt32(tile["y"]));
				Assert.Contains("/tiles/1/1/0.png", server.Paths);
			}
		}
		[Fact]
		public void GoogleLayerWithTheProxyFlagNoRequestsTilesWithoutAProxy()
		{
			var loader = new GoogleLayerLoader();
			Layer layer = LoaderLayer(loader, string.Empty, "Satellite,N");
			layer.FrustrumToLoad = TenToTwentyByFortyToFiftyView();

			loader.Load();

			// The request is built and sent (no tile comes back here); an empty proxy address made building it throw.
			Assert.False(loader.Error is UriFormatException, loader.Error?.ToString());
		}
		[Fact]
		public void OpenStreetMapsLayerBuildsItsTileRequestsOverHttp()
		{
			var manager = new SceneManager();
			// The loader picks its zoom level from the first scene's scale: this one gives level 1.
			BrireLix.Tests.SpatialVU.SceneTrackingTests.Scene(manager).ViewScale = 300000000;
			var loader = new OpenStreetMapsLayerLoader();
			Layer layer = LoaderLayer(loader, string.Empty, string.Empty, manager);
			layer.FrustrumToLoad = TenToTwentyByFortyToFiftyView();

			loader.Load();

			// The request is built and sent (no tile comes back here); an "attp" scheme made building it throw.
			Assert.False(loader.Error is NotSupportedException, loader.Error?.ToString());
		}
		[Fact]
		public void AViewFaceLyingOnTheGroundGivesItsCornersAsTheGroundPoints()
		{
			// The tile loaders take the view's ground outline from these points; a face on Z = 0 gave NaN points too.
			var frustrum = new BrireLix.Spatial.Frustrum
			{
				FLT = new SPoint3D(10, 50, 0), FRT = new SPoint3D(20, 50, 0), FLB = new SPoint3D(10, 40, 0), FRB = new SPoint3D(20, 40, 0),
				BLT = new SPoint3D(10, 50, -1), BRT = new SPoint3D(20, 50, -1), BLB = new SPoint3D(10, 40, -1), BRB = new SPoint3D(20, 40, -1),
			};
			// Only X and Y are compared, sorted as text, so the order in which the frustum gives
			// the points does not matter.
			var points = frustrum.ZeroHorzPlanePoints.Select(p => p.X + "," + p.Y).OrderBy(p => p);
			Assert.Equal(new[] { "10,40", "10,50", "20,40", "20,50" }, points);
		}
		[Fact]
		public void WmsCapabilitiesAndPreviewMapComeFromTheServerUrl()
		{
			using (var server = new LayerLoadersTileServer())
			{
				// The root layer has only a geographic box, 110..120 by -35..-30. pits has its own
				// EPSG:28350 box, and roads has neither.
				server.Capabilities = "<?xml version=\"1.0\"?><WMS_Capabilities version=\"1.3.0\" xmlns=\"http://www.opengis.net/wms\" xmlns:xlink=\"http://www.w3.org/1999/xlink\">" +
					"<Service><Name>WMS</Name><Title>Test</Title></Service><Capability><Request><GetMap><Format>image/tiff</Format><Format>image/png</Format>" +
					"<DCPType><HTTP><Get><OnlineResource xlink:href=\"" + server.Prefix + "map?\"/></Get></HTTP></DCPType></GetMap></Request>" +
					"<Layer><Title>Root</Title><CRS>EPSG:4326</CRS><EX_GeographicBoundingBox><westBoundLongitude>110</westBoundLongitude><eastBoundLongitude>120</eastBoundLongitude>" +
					"<southBoundLatitude>-35</southBoundLatitude><northBoundLatitude>-30</northBoundLatitude></EX_GeographicBoundingBox>" +
					"<Layer opaque=\"1\"><Name>pits</Name><Title>Open pits</Title><CRS>EPSG:28350</CRS><BoundingBox CRS=\"EPSG:28350\" minx=\"380000\" miny=\"6400000\" maxx=\"390000\" maxy=\"6410000\"/></Layer>" +
					"<Layer><Name>roads</Name><Title>Roads</Title></Layer></Layer></Capability></WMS_Capabilities>";
				var wms = new WMSFunctions();
				WMSCapabilities caps = null;
				string error = null;
				// Both the success event and the error event set the same signal, so a failure
				// ends the wait at once and shows up in error.
				var ready = new ManualResetEventSlim();
				wms.CapabilitiesReady += c => { caps = c; ready.Set(); };
				wms.CapabilitiesErrorOccurred += m => { error = m; ready.Set(); };

				// The request runs in the background, and the result arrives through the events
				// above.
				wms.GetCapabilities(server.Prefix + "wms", null);

				Assert.True(ready.Wait(20000), "no capabilities");
				Assert.Null(error);
				WMSLayerInfo root = Assert.Single(caps.Layers);
				Assert.Equal("Root", root.Title);
				Assert.Equal(new[] { "pits", "roads" }, root.Layers.Select(l => l.Name));
				// The first request the server saw was GetCapabilities.
				Assert.Contains("REQUEST=GetCapabilities", server.Queries[0]);
				// The GetMap address comes from the OnlineResource in the capabilities, not from
				// the URL that was asked.
				Assert.Equal(server.Prefix + "map?", caps.GetMapRequestUri);

				// The query a WMS layer is saved with: the first layer's own box and CRS, a format this viewer can draw.
				string query = WMSFunctions.DefaultMapQueryUri(caps, root.Layers, out int srid, out string bounds);
				// srid and bounds come from pits, the first layer: EPSG:28350 and its box in
				// minx,miny,maxx,maxy order.
				Assert.Equal(28350, srid);
				Assert.Equal("380000,6400000,390000,6410000", bounds);
				Assert.Contains("LAYERS=pits,roads", query);
				// image/tiff is listed first, but image/png is the format picked.
				Assert.Contains("FORMAT=image/png", query);
				Assert.Contains("TRANSPARENT=FALSE", query);

				// A layer without a box of its own takes its parent's geographic box.
				Assert.Equal("110,-35,120,-30", root.Layers[1].LatLonBoundingBox.BBoxQueryString());

				Image preview = null;
				var previewed = new ManualResetEventSlim();
				wms.PreviewMapReady += img => { preview = img; previewed.Set(); };
				wms.PreviewMapErrorOccurred += m => { error = m; previewed.Set(); };
				using (var owner = new System.Windows.Forms.Control())
				{
					// Only roads is previewed, so the request's box is the parent's geographic
					// box.
					wms.GetPreviewMap(caps, root.Layers.Skip(1).ToList(), owner, 64, 32);
					Assert.True(previewed.Wait(20000), "no preview");
				}
				Assert.Null(error);
				// The server sends the same 8-pixel image whatever size was asked, so the width is
				// 8, not 64.
				Assert.Equal(8, preview.Width);
				Assert.Contains(server.Queries, q => q.Contains("REQUEST=GetMap") && q.Contains("LAYERS=roads") && q.Contains("BBOX=110,-35,120,-30"));
			}
		}

		[Fact]
		public void GrdFileLoadsItsCellsWithTheirNamedFields()
		{
			// With origin 1000, 2000 and cells of 10 by 20, the points at 1005 and 1015 are the
			// centres of two neighbouring cells in one row.
			using (var grd = new GrdFile { Origin = new SPoint3D(1000, 2000, 0), CellSize = new SPoint3D(10, 20, 5) })
			{
				grd.Create(Path.Combine(dir, "model.grd"));
				foreach (double[] r in new[] { new[] { 1005.0, 2010, 50, 2.5, 7 }, new[] { 1015.0, 2010, 50, 3.5, 8 } })
				{
					grd.Geometry = new PointZ(new SPoint3D(r[0], r[1], r[2]));
					// Fields is reused for each record, so it is cleared before the record's two
					// values are added.
					grd.Fields.Clear();
					grd.Fields.Add(r[3]);
					grd.Fields.Add(r[4]);
					grd.Write();
				}
			}
			var loader = new GRDFileLayerLoader();
			// Polygons2D asks for the cells as flat polygons. Only one field name, Grade, is
			// given, so the second field gets Column1.
			Layer layer = LoaderLayer(loader, dir, "model.grd,Polygons2D,Grade");

			loader.Load();

			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			Assert.Equal(new[] { "Geometry", "Grade", "Column1" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.Equal(new object[] { 2.5, 3.5 }, table.Rows.Cast<DataRow>().Select(r => r["Grade"]));
			Assert.Equal(8.0, table.Rows[1]["Column1"]);
			var cell = Assert.IsType<Polygon>(table.Rows[1]["Geometry"]);
			// A cell is 10 by 20, an area of 200, and the second record's cell is centred at X
			// 1015.
			Assert.Equal(200, cell.Area(), 6);
			Assert.Equal(1015, cell.Bounds().Center().X, 6);
		}

		[Fact]
		public void GrdLoaderRefusesAnUnknownGridType()
		{
			var loader = new GRDFileLayerLoader();
			// model.grd is not written in this test. Blocks is not a grid type the loader accepts,
			// and the error message names it.
			Layer layer = LoaderLayer(loader, dir, "model.grd,Blocks");

			loader.Load();

			Assert.Contains("Blocks", loader.Error.Message);
			// A refused load leaves Data null.
			Assert.Null(layer.Data);
		}
	}
}
