/*
 * Tests a drawing reader and two file layer loaders using XML written inline in the letter-coded
 * layout. xUnit creates a new instance for each test, so each loader test gets its own temporary
 * folder, which Dispose deletes afterwards. VDrawLoaderLayer binds a loader to a fresh layer,
 * using the folder as the connection string and the file name as the command text; Load then fills
 * layer.Data or the layer's children. The other two tests parse XML directly into the Document
 * model and read geometries or nodes from it.
 */
using System;
using System.Data;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.SqlServer.FastXml;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.VDraw
{
	/// <summary>
	/// The Vulcan drawing reader (022 VDraw) and its layer loaders (040): drawings written in the test as
	/// the reader's paths lay them out (O = object, P = property, F = field name, T = type, V = value).
	/// </summary>
	public class VDrawReaderTests : IDisposable
	{
		private readonly string dir = Path.Combine(Path.GetTempPath(), "vd22-" + Guid.NewGuid().ToString("N"));

		public VDrawReaderTests() { Directory.CreateDirectory(dir); }

		/// <summary>
		/// Only an IOException is swallowed, so a file that cannot be deleted does not fail a test.
		/// </summary>
		public void Dispose() { try { Directory.Delete(dir, true); } catch (IOException) { } }

		private static Layer VDrawLoaderLayer(ILayerLoader loader, string connection, string command)
		{
			var manager = new SceneManager();
			var layer = new Layer(manager, "vd22", manager.LayerSet, true);
			// Layer and loader reference each other before Load is called.
			layer.Loader = loader;
			loader.Layer = layer;
			layer.ConnectionString = connection;
			layer.CommandText = command;
			return layer;
		}

		/// <summary>
		/// Builds one polyline entity with a Layer property, a single vertex-list item given as WKT
		/// text, and a GRADE extended property typed Double.
		/// </summary>
		private static string VDrawEntity(string layer, string geometry, string grade) =>
			"<O F=\"_Item\" T=\"vdPolyline\"><P F=\"Layer\" V=\"" + layer + "\"/>" +
			"<P F=\"VertexList\"><P F=\"_Item\" V=\"" + geometry + "\"/></P>" +
			"<O F=\"XProperties\" T=\"vdXProperties\"><O F=\"_Item\" T=\"vdXProperty\"><P F=\"Name\" V=\"GRADE\"/>" +
			"<P F=\"PropValue\" V=\"" + grade + "\" T=\"Double\"/></O></O></O>";

		[Fact]
		public void GzippedVdclLoadsEntitiesWithLayerAndPropertiesThroughTheLoader()
		{
			string xml = "<vdcl><O F=\"Model\"><O F=\"Entities\">" +
				VDrawEntity("PIT", "LINESTRING Z (0 0 100, 10 0 95, 10 5 90)", "1.5") +
				VDrawEntity("ROAD", "LINESTRING Z (1 1 0, 2 2 0)", "") + "</O></O></vdcl>";
			// The .vdcl file is written gzip-compressed and read back through the loader.
			using (var gz = new GZipStream(File.Create(Path.Combine(dir, "pit.vdcl")), CompressionMode.Compress))
			{
				byte[] bytes = Encoding.UTF8.GetBytes(xml);
				gz.Write(bytes, 0, bytes.Length);
			}
			var loader = new VDrawLayerLoader();
			Layer layer = VDrawLoaderLayer(loader, dir, "pit.vdcl");

			loader.Load();

			Assert.Null(loader.Error);
			var table = Assert.IsType<DataTable>(layer.Data);
			// The columns are the geometry, the layer name, and then one column per extended
			// property name, here GRADE.
			Assert.Equal(new[] { "Geometry", "Layer", "GRADE" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.Equal(new[] { "PIT", "ROAD" }, table.Rows.Cast<DataRow>().Select(r => (string)r["Layer"]));
			var line = Assert.IsType<LineStringZ>(table.Rows[0]["Geometry"]);
			// The Z values come from the third coordinate of each WKT point: 100, 95 and 90.
			Assert.Equal(new[] { 100.0, 95.0, 90.0 }, line.Vertices.Select(v => v.Z));
			Assert.Equal(10.0, line.Vertices.Last().X);
			Assert.Equal(1.5, (double)table.Rows[0]["GRADE"]);
			// An empty value stays empty.
			Assert.Equal(DBNull.Value, table.Rows[1]["GRADE"]);
		}

		[Fact]
		public void DrawingGeometriesCarryTheirLevelNamesAndSkipBlockEntities()
		{
			// Level BENCH has handle 7; entities refer to it through an H element, and the reader
			// turns that handle into the name found in each geometry's Tag.
			string xml = "<vdml><O F=\"Layers\" T=\"vdLayers\"><O F=\"_Item\" T=\"vdLayer\"><P F=\"Handle\" V=\"7\"/><P F=\"Name\" V=\"BENCH\"/></O></O>" +
				"<O F=\"Blocks\"><O F=\"Entities\" T=\"vdEntities\"><O F=\"_Item\" T=\"dwPolyline\"><H F=\"Layer\" V=\"7\"/></O></O></O>" +
				"<O F=\"Entities\" T=\"vdEntities\">" +
				"<O F=\"_Item\" T=\"dwPolyline\"><H F=\"Layer\" V=\"7\"/><O F=\"VertexList\"><P F=\"_Item\" T=\"Vertex\" V=\"0,0,5,0\"/><P F=\"_Item\" T=\"Vertex\" V=\"3,4,6,0\"/></O></O>" +
				"<O F=\"_Item\" T=\"dwPolyface\"><H F=\"Layer\" V=\"7\"/><O F=\"VertexList\"><P T=\"gPoint\" V=\"0,0,1\"/><P T=\"gPoint\" V=\"10,0,1\"/><P T=\"gPoint\" V=\"0,10,2\"/></O>" +
				"<O F=\"FaceList\"><P F=\"_Item\" V=\"1\"/><P F=\"_Item\" V=\"2\"/><P F=\"_Item\" V=\"3\"/><P F=\"_Item\" V=\"1\"/><P F=\"_Item\" V=\"-1\"/></O></O>" +
				"</O></vdml>";
			var document = new Document();
			document.Load(new MemoryStream(Encoding.UTF8.GetBytes(xml)));

			var geometries = new BrireLix.Spatial.SqlServer.VDraw().ReadGeometries(document).ToList();

			Assert.Equal(2, geometries.Count);
			var line = Assert.IsType<LineStringZ>(geometries[0]);
			Assert.Equal(new[] { "0 0 5", "3 4 6" }, line.Vertices.Select(v => v.X + " " + v.Y + " " + v.Z));
			var tin = Assert.IsType<TinZ>(geometries[1]);
			Assert.Equal(3, tin.Vertices.Count);
			Assert.Single(tin.Facets);
			Assert.All(geometries, g => Assert.Equal("BENCH", g.Tag));
		}

		[Fact]
		public void DocumentKeepsCDataAndTextAfterACommentInTheirOwnElement()
		{
			var document = new Document();
			// CDATA text and text that follows a comment each become the only child node of their
			// element, and the empty c element still appears as a child.
			document.Load(new MemoryStream(Encoding.UTF8.GetBytes("<r><g><a><![CDATA[x<y]]></a><b><!--note-->text</b><c/></g></r>")));

			Node g = document.Root.Children.Single();
			Assert.Equal(new[] { "a", "b", "c" }, g.Children.Select(n => n.Name));
			Assert.Equal("x<y", g.Children[0].Children.Single().Value);
			Assert.Equal("text", g.Children[1].Children.Single().Value);
		}

		[Fact]
		public void DcfShadesLoadAsChildLayersOneTablePerShade()
		{
			// Builds one shade holding a single DataField with the given name and an index-offset
			// value array.
			string Shade(string name) => "<S><O F=\"Storage\"><P F=\"DataFields\"><O T=\"DataField\"><P F=\"Name\" V=\"" + name + "\"/>" +
				"<O F=\"Values\"><O T=\"vdDcfIndexOffsetArray\"><O T=\"Index\"/></O></O><P F=\"Values\"><P F=\"Item\" V=\"2\"/></P></O></P></O></S>";
			File.WriteAllText(Path.Combine(dir, "plan.dcf"), Shade("SOLIZ") + Shade("GRADE"));
			var loader = new DcfFileLayerLoader();
			Layer layer = VDrawLoaderLayer(loader, dir, "plan.dcf");

			loader.Load();

			Assert.Null(loader.Error);
			Assert.Equal(2, layer.Children.Count);
			// Each of the two shades becomes a child layer whose table has an _Index column
			// followed by a column named "0".
			Assert.All(layer.Children.Cast<Layer>(), c => Assert.Equal(new[] { "_Index", "0" }, ((DataTable)c.Data).Columns.Cast<DataColumn>().Select(col => col.ColumnName)));
		}
	}
}
