using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Layers;
using BrireLix.Spatial.VU.OracleGeometryDecoder;
using Xunit;

namespace BrireLix.Tests.SpatialVU
{
	/// <summary>
	/// The viewer's column specifications, computed values, colour mappers, image helpers and Oracle decoder, each fed plain input.
	/// </summary>
	public class ColumnsImagesMarkersTests : IDisposable
	{
		readonly string dir = Path.Combine(Path.GetTempPath(), "vucolumns-" + Guid.NewGuid().ToString("N"));

		public ColumnsImagesMarkersTests() { Directory.CreateDirectory(dir); }

		public void Dispose() { Directory.Delete(dir, true); }

		// A polygon layer read from East/North/RL columns keeps those names when its specification is saved and read back.
		[Fact]
		public void PolygonSpecificationKeepsItsPointColumnsThroughXml()
		{
			var spec = new GeoColumnSpecs { GeoType = GeoColumnSpecs.GeoTypeEnum.Polygon, PointXColumn = "East", PointYColumn = "North", PointZColumn = "RL" };
			var back = new GeoColumnSpecs();
			back.FromString(spec.ToString());
			Assert.Equal(new[] { "East", "North", "RL" }, new[] { back.PointXColumn, back.PointYColumn, back.PointZColumn });
		}

		// Triangle rows become lines through their three corners, and a point row without X gives no point even when its Z is missing too.
		[Fact]
		public void TriangleAndPointRowsAreReadFromTheirColumns()
		{
			var triangles = new DataTable();
			foreach (string c in new[] { "AX", "AY", "AZ", "BX", "BY", "BZ", "CX", "CY", "CZ" })
				triangles.Columns.Add(c, typeof(double));
			DataRow tri = triangles.Rows.Add(0.0, 0.0, 1.0, 10.0, 0.0, 1.0, 0.0, 10.0, 1.0);
			var spec = new GeoColumnSpecs
			{
				GeoType = GeoColumnSpecs.GeoTypeEnum.TriangleLineString,
				TrianglePoint1XColumn = "AX", TrianglePoint1YColumn = "AY", TrianglePoint1ZColumn = "AZ",
				TrianglePoint2XColumn = "BX", TrianglePoint2YColumn = "BY", TrianglePoint2ZColumn = "BZ",
				TrianglePoint3XColumn = "CX", TrianglePoint3YColumn = "CY", TrianglePoint3ZColumn = "CZ",
			};
			Assert.True(spec.Setup(triangles), spec.ErrorMessage);
			var line = (LineStringZ)spec.ExtractGeometry(tri);
			Assert.Equal(new[] { 0.0, 10.0, 0.0 }, Enumerable.Range(0, 3).Select(i => line[i].X));

			var points = new DataTable();
			points.Columns.Add("X", typeof(double));
			points.Columns.Add("Y", typeof(double));
			points.Columns.Add("Z", typeof(double));
			DataRow noX = points.Rows.Add(DBNull.Value, 2.0, DBNull.Value);
			var pointSpec = new GeoColumnSpecs { GeoType = GeoColumnSpecs.GeoTypeEnum.Point };
			Assert.True(pointSpec.Setup(points), pointSpec.ErrorMessage);
			Assert.Equal(typeof(Geometry), pointSpec.ExtractGeometry(noX).GetType());
		}

		// A coordinate grid drawn with 1.5 and 2.5 wide lines is saved and read back with those widths.
		[Fact]
		public void DisplayGridReadsBackFractionalPenWidths()
		{
			var grid = new DisplayGrid();
			grid.SubintervalPen = new Pen(Color.Red, 1.5f);
			grid.XAxis.Pen = new Pen(Color.Blue, 2.5f);
			var back = new DisplayGrid();
			back.FromString(grid.ToString());
			Assert.Equal(1.5f, back.SubintervalPen.Width);
			Assert.Equal(2.5f, back.XAxis.Pen.Width);
		}

		// A colour saved as the framework writes it ("Color [Red]") reads back as red.
		[Fact]
		public void ColourTextOfTheFrameworkReadsBack()
		{
			Assert.Equal(Color.Red.ToArgb(), Helpers.ColorFromString(Color.Red.ToString()).ToArgb());
		}

		// An expression compiled for a grid layer and then for a table layer is evaluated on the table's rows.
		[Fact]
		public void ComputedValueFollowsTheLayerItIsCompiledFor()
		{
			var manager = new SceneManager();
			var grid = new GridZ(new SPoint3D(0, 0, 0), new SPoint3D(1, 0, 0), new SPoint3D(0, 1, 0), new SPoint3D(0, 0, 1), 2, 1, 1);
			var table = new DataTable("values");
			table.Columns.Add("A", typeof(double));
			table.Rows.Add(5.0);
			var value = new DataSourceComputedValue(new Layer(manager, "grid", manager.LayerSet, true) { Data = grid }) { Expression = "7" };
			Assert.True(value.Compile(), value.ErrorString);

			value.Layer = new Layer(manager, "values", manager.LayerSet, true) { Data = table };
			value.Expression = "3";
			Assert.True(value.Compile(), value.ErrorString);
			Assert.Equal(3.0, Convert.ToDouble(value.GetValue(0)));
		}

		// A date column takes the script's date as a DateTime, and an object column a plain number.
		[Fact]
		public void CalculatedColumnsGiveDotNetValues()
		{
			var table = new DataTable("events");
			table.Columns.Add("When", typeof(DateTime));
			DataRow row = table.Rows.Add(DateTime.MinValue);

			var when = new CalculatedColumn { Name = "When", ColumnType = CalculatedColumn.ColumnTypeEnum.DateTime, Script = "new Date(Date.UTC(2020, 5, 15, 12))" };
			row["When"] = when.Calculation(row);
			Assert.Equal(new DateTime(2020, 6, 15), ((DateTime)row["When"]).Date);

			var answer = new CalculatedColumn { Name = "Answer", ColumnType = CalculatedColumn.ColumnTypeEnum.Object, Script = "40 + 2" };
			Assert.Equal(42.0, Convert.ToDouble(answer.Calculation(row)));
		}

		// Below the first numbered stop a mapper that also has a stop for null gives the first numbered stop's colour.
		[Fact]
		public void LinearColourMapperWithANullStopMapsLowValues()
		{
			var mapper = new LinearColourMapper(null);
			mapper.Items.Add(new LayerThemeItem(null) { NumberMapped = null, Colour = SVUColor.Black });
			mapper.Items.Add(new LayerThemeItem(null) { NumberMapped = 0, Colour = SVUColor.Red });
			mapper.Items.Add(new LayerThemeItem(null) { NumberMapped = 10, Colour = SVUColor.Blue });
			Assert.Equal(SVUColor.Red.ToArgb(), mapper.Map(-5).ToArgb());
		}

		// The ascending sort puts 1, 2, 3 in that order and the descending one reverses it.
		[Fact]
		public void NumberThemesSortInTheAskedDirection()
		{
			var list = new NumberThemeList(null);
			foreach (double n in new[] { 3.0, 1.0, 2.0 })
				list.Add(new LayerThemeItem(null) { NumberMapped = n });
			list.Sort(false);
			Assert.Equal(new double?[] { 1, 2, 3 }, list.Select(i => i.NumberMapped));
			list.Sort(true);
			Assert.Equal(new double?[] { 3, 2, 1 }, list.Select(i => i.NumberMapped));
		}

		// Removing the second of two themes for 5 leaves the first one found for 5.
		[Fact]
		public void RemovingADuplicateNumberThemeKeepsTheFirst()
		{
			var list = new NumberThemeList(null);
			var first = new LayerThemeItem(null) { NumberMapped = 5 };
			var second = new LayerThemeItem(null) { NumberMapped = 5 };
			list.Add(first);
			list.Add(second);
			list.Remove(second);
			Assert.True(list.TryGetValue(5, out LayerThemeItem found));
			Assert.Same(first, found);
		}

		static OracleGeometry Decode(decimal gtype, decimal[] elements, decimal[] ordinates)
		{
			var udt = new Dictionary<object, object> { [0] = gtype, [1] = 4326m, [3] = elements, [4] = ordinates };
			var g = new OracleGeometry();
			g.ToCustomObject(null, udt);
			return g;
		}

		// A 3D rectangle polygon keeps its five-corner ring, a solid of one surface of two triangles gives both, and a point
		// without Z is written with NULL for it.
		[Fact]
		public void OracleShapesDecodeToTheirGeometries()
		{
			var box = (PolygonZ)Decode(3003, new decimal[] { 1, 1003, 3 }, new decimal[] { 0, 0, 5, 10, 4, 5 }).GetGeometry();
			Assert.Equal(5, box.NumPoints());

			var solid = Decode(3008, new decimal[] { 1, 1007, 1, 1, 1006, 2, 1, 1003, 1, 13, 1003, 1 },
				new decimal[] { 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0, 0, 0, 0, 0, 0, 1, 0, 0, 0, 1, 0, 0, 0 });
			Assert.Equal(2, ((TinZ)solid.GetGeometry()).Facets.Count);

			var point = new OracleGeometry { SDO_GType = 2001, SDO_Point = new SDOPoint { X = 1, Y = 2 } };
			Assert.Contains("MDSYS.SDO_POINT_TYPE(1,2,NULL)", point.AsText);
		}

		// A grid three cells wide and one high is placed from its one row, and a world file written where the decimal mark is a
		// comma holds six numbers; an image type with no world file is saved without one.
		[Fact]
		public void GridImageLocationIsWrittenAsSixPlainNumbers()
		{
			var grid = new GridZ(new SPoint3D(0, 0, 0), new SPoint3D(1, 0, 0), new SPoint3D(0, 1, 0), new SPoint3D(0, 0, 1), 3, 1, 1);
			grid.Image = new Bitmap(3, 1);
			CultureInfo was = Thread.CurrentThread.CurrentCulture;
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				grid.SaveAsImage(Path.Combine(dir, "grid.png"));
				GridZExtensions.SaveLocationData(Path.Combine(dir, "grid.raw"), new SPoint3D(1, 2, 0), new SPoint3D(1, 0, 0), new SPoint3D(0, 1, 0));
			}
			finally { Thread.CurrentThread.CurrentCulture = was; }
			double[] values = File.ReadAllText(Path.Combine(dir, "grid.pwx")).Split(',').Select(s => double.Parse(s, CultureInfo.InvariantCulture)).ToArray();
			Assert.Equal(new[] { 1.0, 0, 0, -1, 0.5, 0.5 }, values);
			Assert.Equal(new[] { "grid.png", "grid.pwx" }, Directory.GetFiles(dir).Select(Path.GetFileName).OrderBy(n => n));
		}

		// An 8-bit indexed picture can be cropped.
		[Fact]
		public void IndexedImageCrops()
		{
			using (var gif = new Bitmap(8, 8, PixelFormat.Format8bppIndexed))
			{
				gif.SetResolution(96, 96);
				using (Image part = ImageHelper.CropImage(gif, 2, 2, 4, 4))
					Assert.Equal(new Size(4, 4), part.Size);
			}
		}

		// An image made from a colour is filled with it.
		[Fact]
		public void ImageFromAColourIsFilled()
		{
			var wrapper = new ImageWrapper();
			wrapper.MakeFromColour(Color.Red, 4, 4);
			Assert.Equal(Color.Red.ToArgb(), ((Bitmap)wrapper.Image).GetPixel(1, 1).ToArgb());
			wrapper.MakeFromColourRange(Color.Blue, Color.Blue, 4, 4);
			Assert.Equal(Color.Blue.ToArgb(), ((Bitmap)wrapper.Image).GetPixel(1, 1).ToArgb());
		}

		// Changing a value from one accented letter to another counts as a change, in the viewer's bag and the schedule's.
		[Fact]
		public void PropertyBagsNoticeAChangeOfAccentedLetter()
		{
			var bag = new BrireLix.Spatial.VU.PropertyBag();
			bag["name"] = "é";
			bag.SetUnModified();
			bag["name"] = "ü";
			Assert.True(bag.IsModified());

			var task = new BrireLix.Schedule.Core.PropertyBag();
			task["name"] = "é";
			task.SetUnModified();
			task["name"] = "ü";
			Assert.True(task.IsModified());
		}

		// Counting tiles on a tiler that has no level yet leaves its scale as it was.
		[Fact]
		public void CountingTilesLeavesANewTilerAsItWas()
		{
			var tiler = new MultiTiler { TopScale = 100000 };
			double scale = tiler.Tiler.Scale;
			tiler.NumberOfTiles(1, 3);
			Assert.Equal(scale, tiler.Tiler.Scale);
			Assert.Equal(-1, tiler.CurrentZoomLevel);
		}
	}
}
