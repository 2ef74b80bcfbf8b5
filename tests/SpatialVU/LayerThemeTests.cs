using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Xml;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialVU
{
	/// <summary>
	/// A viewer layer's themes saved and read back, its theme list, its key and the tables it takes in as data,
	/// begun behind the scene licence check (a SceneManager with no scene).
	/// </summary>
	public class LayerThemeTests
	{
		private static byte[] Wkb(string wkt) => Geometry.FromWKT(wkt).AsBinary().Value;

		[Fact]
		public void SavedThemeReadsBackItsSettings()
		{
			var manager = new SceneManager();
			var layer = new Layer(manager, "roads", manager.LayerSet, true);
			LayerTheme theme = layer.CurrentTheme;
			theme.SelectedColour = SVUColor.Magenta;
			theme.MinimumScale = 1000;
			theme.MinimumScaleText = 1000;
			theme.TextVerticalPlacement = VerticalPlacement.Bottom;

			var sb = new StringBuilder();
			using (XmlWriter xw = XmlWriter.Create(sb))
			{
				theme.WriteXML(xw);
			}
			var doc = new XmlDocument();
			doc.LoadXml(sb.ToString());
			var read = new LayerTheme(layer);
			read.ReadXML(doc.DocumentElement, false);

			Assert.Equal((int)SVUColor.Magenta, (int)read.SelectedColour);
			Assert.Equal(0d, read.MaximumThemeScale);
			Assert.Equal(1000d, read.MinimumScaleText);
			Assert.Equal(VerticalPlacement.Bottom, read.TextVerticalPlacement);
		}

		[Fact]
		public void ThemeListKeepsNamesAndIndexInStep()
		{
			var manager = new SceneManager();
			var layer = new Layer(manager, "roads", manager.LayerSet, true);
			LayerThemeSet themes = layer.Themes;
			LayerTheme one = themes.Add("one");
			LayerTheme two = themes.Add("two");
			Assert.Equal("two", two.Name);
			Assert.Same(one, themes["one"]);

			// Putting a theme named like another entry in place of "two" is refused and leaves the list as it was.
			Assert.ThrowsAny<Exception>(() => themes[themes.IndexOf(two)] = new LayerTheme(layer, "one", null));
			Assert.Same(two, themes["two"]);
			Assert.Contains(two, themes);

			// A theme stored over "one" is found by its own name.
			var uno = new LayerTheme(layer, "uno", null);
			themes["one"] = uno;
			Assert.Same(uno, themes["uno"]);
			Assert.Null(themes["one"]);
			Assert.True(themes.Remove("uno"));
			Assert.DoesNotContain(uno, themes);
		}

		[Fact]
		public void LayerTakesItsOwnKeyAndDataWithoutThrowing()
		{
			var manager = new SceneManager();
			var layer = new Layer(manager, "roads", manager.LayerSet, true);
			layer.Key = "roads";
			Assert.Same(layer, manager.LayerSet.Lookup("roads"));

			// An empty collection read through an int indexer (not a list) has no dimension.
			layer.Data = new Dictionary<int, Geometry>();
			Assert.Equal(GeoDataDimension.Unknown, layer.Dimension);
		}

		[Fact]
		public void TableGeometryColumnsAreConvertedAndTheTableReleased()
		{
			var manager = new SceneManager();

			// "A" already has its companion column, so it is skipped; "B" still becomes geometry.
			var table = new DataTable("wells");
			table.Columns.Add("A", typeof(byte[]));
			table.Columns.Add("A!G", typeof(string));
			table.Columns.Add("B", typeof(byte[]));
			table.Rows.Add(Wkb("POINT(1 2)"), "kept", Wkb("POINT(3 4)"));
			new Layer(manager, "wells", manager.LayerSet, true) { Data = table };
			Assert.Equal(3d, Assert.IsAssignableFrom<Geometry>(table.Rows[0]["B"]).Bounds().Lower.X);

			// With point columns named, a geometry blob column does not stop the load.
			var points = new DataTable("points");
			points.Columns.Add("X", typeof(double));
			points.Columns.Add("Y", typeof(double));
			points.Columns.Add("Blob", typeof(byte[]));
			points.Rows.Add(5.0, 6.0, Wkb("POINT(1 2)"));
			var layer = new Layer(manager, "points", manager.LayerSet, true);
			layer.ColumnSpecs.GeoType = GeoColumnSpecs.GeoTypeEnum.Point;
			layer.ColumnSpecs.PointXColumn = "X";
			layer.ColumnSpecs.PointYColumn = "Y";
			layer.Data = points;
			Assert.Equal(GeoDataDimension.Point, layer.Dimension);

			// A row that cannot be read fails the load, and the table answers events again.
			var bad = new DataTable("bad");
			bad.Columns.Add("Shape", typeof(byte[]));
			bad.Rows.Add(Wkb("POINT(1 2)"));
			bad.Rows.Add(new byte[] { 1, 2, 3 });
			Assert.Throws<SpatialVUException>(() => new Layer(manager, "bad", manager.LayerSet, true) { Data = bad });
			Assert.True(bad.RespondToEvents());
		}
	}
}
