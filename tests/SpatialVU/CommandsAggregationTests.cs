using System;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;
using Avro;
using Avro.File;
using Avro.Generic;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Aggregation;
using BrireLix.Spatial.VU.Commands;
using Xunit;
using SqlAggregation = BrireLix.Spatial.SqlServer.Aggregation;

namespace BrireLix.Tests.SpatialVU
{
	/// <summary>
	/// The viewer's layer aggregation, bar charts, map tiles, Avro files and drawing tools, each on plain input. The tools run in
	/// a scene begun behind its licence check as SceneTrackingTests does (20 px a unit round (5, 5)).
	/// </summary>
	[Collection("WinForms")]
	public class CommandsAggregationTests
	{
		static Layer Shapes(SceneManager manager, string key, params string[] wkt)
		{
			var table = new DataTable(key);
			table.Columns.Add("Shape", typeof(Geometry));
			foreach (string w in wkt) table.Rows.Add(Geometry.Parse(w));
			return new Layer(manager, key, manager.LayerSet, true) { Data = table, Description = key, AllowGraphicEditing = true };
		}

		static void Mouse(SpatialVUScene scene, string handler, MouseButtons button, double x, double y)
		{
			System.Drawing.Point p = scene.WorldCoordsToScreen(new SPoint3D(x, y, 0));
			typeof(SpatialVUScene).GetMethod(handler, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(scene, new object[] { new MouseEventArgs(button, 1, p.X, p.Y, 0) });
		}

		static void Click(SpatialVUScene scene, double x, double y)
		{
			Mouse(scene, "OnMouseMove", MouseButtons.None, x, y);
			Mouse(scene, "OnMouseDown", MouseButtons.Left, x, y);
			Mouse(scene, "OnMouseClick", MouseButtons.Left, x, y);
		}

		/// <summary>
		/// A block half covered by a rich source (grade 200, so 100 by area) and holding two small ones: the mean skips the
		/// source with no tonnes, the proportional maximum is the weighted grade, and a code inside a longer code still counts.
		/// </summary>
		[Fact]
		public void AggregationAveragesOnlyGivenValuesKeepsTheWeightedMaximumAndWholeDistinctCodes()
		{
			var manager = new SceneManager();
			Layer source = Shapes(manager, "samples", "POLYGON((5 0,15 0,15 10,5 10,5 0))", "POLYGON((1 1,3 1,3 3,1 3,1 1))", "POLYGON((6 6,8 6,8 8,6 8,6 6))");
			var data = (DataTable)source.Data;
			data.Columns.Add("Tonnes", typeof(double));
			data.Columns.Add("Grade", typeof(double));
			data.Columns.Add("Code", typeof(string));
			object[][] values = { new object[] { DBNull.Value, 200.0, "AB" }, new object[] { 10.0, 60.0, "A" }, new object[] { 4.0, 30.0, "B" } };
			for (int i = 0; i < 3; i++) for (int c = 0; c < 3; c++) data.Rows[i][c + 1] = values[i][c];
			Layer blocks = Shapes(manager, "blocks", "POLYGON((0 0,10 0,10 10,0 10,0 0))");
			var aggregator = new LayerAggregator
			{
				SourceLayer = source,
				TargetLayer = blocks,
				Aggregations = new[]
				{
					new AggregationDataField { Field = "Tonnes", Aggregation = AggregationEnum.Average, NewName = "MeanTonnes" },
					new AggregationDataField { Field = "Grade", Aggregation = AggregationEnum.Maximum, NewName = "TopGrade", Proportional = true },
					new AggregationDataField { Field = "Code", Aggregation = AggregationEnum.Distinct, NewName = "Codes" },
				}
			};

			aggregator.PerformAggregation();

			DataRow block = ((DataTable)blocks.Data).Rows[0];
			Assert.Equal(7.0, Convert.ToDouble(block["MeanTonnes"]), 6);
			Assert.Equal(100.0, Convert.ToDouble(block["TopGrade"]), 6);
			Assert.Equal(new[] { "A", "AB", "B" }, block["Codes"].ToString().Split(new[] { BrireLix.Spatial.VU.Properties.Resources.LayerAggregator_Comma }, StringSplitOptions.None).OrderBy(c => c));

			// The SQL Server part's aggregator keeps the same rules for the maximum and the distinct codes.
			var target = new DataTable("blocks");
			target.Columns.Add("Shape", typeof(Geometry));
			Geometry square = Geometry.Parse("POLYGON((0 0,10 0,10 10,0 10,0 0))");
			square.Tag = target.Rows.Add(square);
			new SqlAggregation.Aggregator
			{
				SourceDataTable = data,
				TargetDataTable = target,
				Aggregations = new[]
				{
					new SqlAggregation.AggregationItem { Field = "Grade", Aggregation = SqlAggregation.AggregationEnum.Maximum, NewName = "TopGrade" },
					new SqlAggregation.AggregationItem { Field = "Code", Aggregation = SqlAggregation.AggregationEnum.Distinct, NewName = "Codes" },
				}
			}.PerformAggregation();
			Assert.Equal(100.0, Convert.ToDouble(target.Rows[0]["TopGrade"]), 6);
			Assert.Equal(new[] { "A", "AB", "B" }, target.Rows[0]["Codes"].ToString().Split(';').OrderBy(c => c));
		}

		[Fact]
		public void FailedAggregationStillTurnsTheTargetTablesEventsBackOn()
		{
			var manager = new SceneManager();
			Layer source = Shapes(manager, "samples", "POLYGON((1 1,3 1,3 3,1 3,1 1))");
			Layer blocks = Shapes(manager, "blocks", "POLYGON((0 0,10 0,10 10,0 10,0 0))");
			var aggregator = new LayerAggregator { SourceLayer = source, TargetLayer = blocks, Aggregations = new[] { new AggregationDataField { Field = "Tonnes", Aggregation = AggregationEnum.Sum, NewName = "TotalTonnes" } } };

			Assert.ThrowsAny<Exception>(() => aggregator.PerformAggregation());

			Assert.True(((DataTable)blocks.Data).RespondToEvents());
		}

		/// <summary>A saved chart reads back its bars, and a chart drawn into a box off the origin stands its bars on the box's bottom margin.</summary>
		[Fact]
		public void BarChartReadsBackItsSavedBarsAndDrawsThemInsideItsBox()
		{
			var chart = new BarChartDisplay();
			chart.Items.Add(new BarChartDisplay.ChartDisplayItem { ColumnName = "Tonnes", FillColor = Color.Blue, BorderColor = Color.Blue });
			var text = new StringWriter();
			using (XmlWriter writer = XmlWriter.Create(text)) chart.WriteXML(writer);
			var document = new XmlDocument();
			document.LoadXml(text.ToString());
			var loaded = new BarChartDisplay();
			loaded.ReadXML(document.DocumentElement);
			Assert.Equal("Tonnes", loaded.Items.Single().ColumnName);

			using (var bitmap = new Bitmap(200, 200))
			{
				using (Graphics g = Graphics.FromImage(bitmap)) chart.Render(g, new Rectangle(100, 100, 60, 60), null);
				// With no row the bar takes a value in the middle half of its range: at least 13 of the 54 px inside the margins.
				Assert.Equal(Color.Blue.ToArgb(), bitmap.GetPixel(110, 150).ToArgb());
				Assert.Equal(Color.Silver.ToArgb(), bitmap.GetPixel(110, 158).ToArgb());
			}
		}

		[Fact]
		public void LastTileOfTheDeepestLevelSpansOneTile()
		{
			int last = (1 << 23) - 1;
			string quadKey = BingTileSystem.TileXYToQuadKey(last, last, 23);

			BingTileSystem.QuadKeyToTopLeftLatLong(quadKey, out _, out _, out double width, out double height);
			BingTileSystem.QuadKeyToLatLongBounds(quadKey, out double north, out double west, out double south, out double east);

			Assert.InRange(width, 1e-6, 1e-4);
			Assert.InRange(height, 1e-6, 1e-4);
			Assert.InRange(east - west, 1e-6, 1e-4);
			Assert.InRange(north - south, 1e-6, 1e-4);
		}

		[Fact]
		public void AvroFileWithAFixedFieldOpensWithItsBytes()
		{
			var schema = (RecordSchema)Schema.Parse("{\"type\":\"record\",\"name\":\"Hole\",\"fields\":[{\"name\":\"Tag\",\"type\":{\"type\":\"fixed\",\"name\":\"Tag4\",\"size\":4}},{\"name\":\"Depth\",\"type\":\"double\"}]}");
			string path = Path.GetTempFileName();
			try
			{
				using (IFileWriter<GenericRecord> writer = DataFileWriter<GenericRecord>.OpenWriter(new GenericDatumWriter<GenericRecord>(schema), path))
				{
					var record = new GenericRecord(schema);
					record.Add("Tag", new GenericFixed((FixedSchema)schema["Tag"].Schema, new byte[] { 1, 2, 3, 4 }));
					record.Add("Depth", 12.5);
					writer.Append(record);
				}
				using (var accessor = new BrireLix.Spatial.AvroFileAccessor())
				{
					accessor.Open(path);
					DataRow row = accessor.Read();
					Assert.Equal(new byte[] { 1, 2, 3, 4 }, (byte[])row["Tag"]);
					Assert.Equal(12.5, row["Depth"]);
				}
			}
			finally { File.Delete(path); }
		}

		/// <summary>The tracking the presentation scene asks for (open outline, its own prompt, a line begun) is what the user continues.</summary>
		[Fact]
		public void GeneralPolyTrackContinuesTheGivenLineWithTheGivenFillAndPrompt()
		{
			var manager = new SceneManager();
			SpatialVUScene scene = SceneTrackingTests.Scene(manager);
			string prompt = null;
			manager.PromptHandler = t => prompt = t;
			Geometry traced = null;
			var initial = new LineStringZ(new[] { new SPoint3D(1, 1, 0), new SPoint3D(4, 1, 0) });
			manager.CurrentCommand = new GeneralPolyTrackCommand(manager, false, "Trace the pit edge", initial) { Completed = g => traced = g };

			Assert.False(manager.FillTrackLineString);
			Assert.Equal("Trace the pit edge", prompt);
			Click(scene, 4, 5);
			Mouse(scene, "OnMouseDoubleClick", MouseButtons.Left, 4, 5);

			var line = (LineStringZ)traced;
			Assert.Equal(3, line.VertexCount);
			Assert.Equal(1, line[0].X, 3);
			Assert.Equal(5, line[2].Y, 1);
		}

		[Fact]
		public void ZoomBoxZoomsInOnALeftClickOnly()
		{
			var manager = new SceneManager();
			SpatialVUScene scene = SceneTrackingTests.Scene(manager);
			scene.ViewScale = 250;
			manager.CurrentCommand = new ZoomBoxCommand();
			double scale = scene.ViewScale;

			Mouse(scene, "OnMouseDown", MouseButtons.Right, 5, 5);
			Mouse(scene, "OnMouseUp", MouseButtons.Right, 5, 5);
			Assert.Equal(scale, scene.ViewScale, 6);

			Mouse(scene, "OnMouseDown", MouseButtons.Left, 5, 5);
			Mouse(scene, "OnMouseUp", MouseButtons.Left, 5, 5);
			Assert.Equal(scale / 1.4, scene.ViewScale, 6);
		}

		/// <summary>A drag of 2.4 with a snap step of 2 draws a circle of radius 2, and only what that circle holds is selected.</summary>
		[Fact]
		public void SelectCircleSelectsWithinTheSnappedRadius()
		{
			var manager = new SceneManager();
			Layer layer = Shapes(manager, "holes", "POINT(6.5 5)", "POINT(7.2 5)");
			SpatialVUScene scene = SceneTrackingTests.Scene(manager);
			layer.DisplayedGeometries[scene.SceneSettings] = layer.AllGeometries.ToList();
			manager.ActiveScene = scene;
			manager.CurrentCommand = new SelectCircleCommand(true) { SnapInterval = 2 };

			Mouse(scene, "OnMouseMove", MouseButtons.None, 5, 5);
			Mouse(scene, "OnMouseDown", MouseButtons.Left, 5, 5);
			Mouse(scene, "OnMouseMove", MouseButtons.Left, 7.4, 5);
			Mouse(scene, "OnMouseUp", MouseButtons.Left, 7.4, 5);

			Assert.Equal(new[] { true, false }, layer.AllGeometries.Select(g => g.Highlighted));
		}

		/// <summary>
		/// A split line ending inside the polygon is refused (its message box is closed): in-place splitting keeps the polygon
		/// and the tool waits for a new line, which then cuts the polygon into its two halves.
		/// </summary>
		[Fact]
		public void SplitPolygonInPlaceKeepsThePolygonOnARefusedLineAndSplitsWithTheNextOne()
		{
			var manager = new SceneManager();
			Layer layer = Shapes(manager, "blocks", "POLYGON((0 0,10 0,10 10,0 10,0 0))");
			layer.AllGeometries.Single().Highlighted = true;
			SpatialVUScene scene = SceneTrackingTests.Scene(manager);
			manager.CurrentCommand = new SplitPolygonCommand { SplitInPlace = true };

			using (var closer = new Timer { Interval = 50 })
			{
				closer.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) box.Close(); };
				closer.Start();
				Click(scene, -1, 5);
				Click(scene, 5, 5);
				Mouse(scene, "OnMouseDoubleClick", MouseButtons.Left, 5, 5);
			}
			Assert.Equal(100, layer.AllGeometries.Single().Area(), 3);

			Click(scene, -1, 5);
			Click(scene, 11, 5);
			Click(scene, 11, 11);
			Click(scene, -1, 11);
			Mouse(scene, "OnMouseDoubleClick", MouseButtons.Left, -1, 11);

			Assert.Equal(new[] { 50.0, 50.0 }, layer.AllGeometries.Select(g => Math.Round(g.Area(), 3)));
		}

		/// <summary>
		/// A New Objects layer whose data is read-only: the excavation tool asks to make it editable, Yes is answered, and the
		/// tool started again does not ask a second time.
		/// </summary>
		[Fact]
		public void NewObjectsLayerMadeEditableIsNotAskedAboutAgain()
		{
			var manager = new SceneManager();
			manager.NewObjectlayer = Shapes(manager, "survey");
			manager.NewObjectlayer.IsDataReadOnly = true;
			var asked = new System.Collections.Generic.HashSet<Form>();
			try
			{
				using (var yes = new Timer { Interval = 50 })
				{
					yes.Tick += (s, e) => { foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList()) { asked.Add(box); box.DialogResult = DialogResult.Yes; } };
					yes.Start();
					new BrireLix.Spatial.Controls.Commands.ExcavationInstructionCommand().Manager = manager;
					new BrireLix.Spatial.Controls.Commands.ExcavationInstructionCommand().Manager = manager;
				}
			}
			finally
			{
				foreach (Form form in Application.OpenForms.OfType<BrireLix.Spatial.Controls.frmExcavationInstructions>().ToList()) form.Close();
			}
			Assert.Single(asked);
		}
	}
}
