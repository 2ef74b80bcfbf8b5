/*
 * Builds layers in a SceneManager from DataTables whose Shape column holds geometries, then checks
 * drawing, hit testing, theming, filtering, selection, view bookmarks, undo and saving against
 * them. SquaresLayer supplies three known squares and values. FittedView turns a layer's bounds
 * into a view, and Picture draws each geometry with the attributes its layer resolves for it.
 * Pixel checks can then map world points to the screen through that same view. The filter test's
 * registered handler and the CSV test's temp file are removed in finally blocks.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using Xunit;

namespace BrireLix.Tests.Viewer
{
	/// <summary>
	/// The viewer core, begun behind the scene licence check (no licence here): a SceneManager with
	/// a layer of three squares themed by value, drawn and hit-tested through the view transform.
	/// </summary>
	public class ViewerTests
	{
		/// <summary>
		/// Closed ring at z 0, its first point repeated as the last.
		/// </summary>
		private static PolygonZ Square(double x, double y, double size) =>
			new PolygonZ(new LineStringZ(new[] { new SPoint3D(x, y, 0), new SPoint3D(x + size, y, 0), new SPoint3D(x + size, y + size, 0), new SPoint3D(x, y + size, 0), new SPoint3D(x, y, 0) }));

		/// <summary>Squares at x 0, 20 and 40 (size 10) with values 2, 12 and 25, themed green / orange / red by value ranges (a step map).</summary>
		private static Layer SquaresLayer(SceneManager manager, string key = "squares")
		{
			var table = new DataTable(key);
			table.Columns.Add("Shape", typeof(Geometry));
			table.Columns.Add("Name", typeof(string));
			table.Columns.Add("Value", typeof(double));
			table.Rows.Add(Square(0, 0, 10), "low", 2.0);
			table.Rows.Add(Square(20, 0, 10), "middle", 12.0);
			table.Rows.Add(Square(40, 0, 10), "high", 25.0);
			// Passing manager.LayerSet adds the layer to it, as the LayerAdded count in the layer
			// set test shows.
			var layer = new Layer(manager, key, manager.LayerSet, true) { Data = table };
			layer.ColourColumn = "Value";
			// A step mapper treats each item's NumberMapped as the lower bound of its band: value
			// 2 falls in 0 to 10 (green), 12 in 10 to 20 (orange), 25 in 20 and above (red).
			layer.NumberColourMapper = new StepColourMapper(layer);
			layer.NumberColourMapper.Items.Add(new LayerThemeItem(layer) { NumberMapped = 0, Colour = SVUColor.Green, Description = "0 - 10" });
			layer.NumberColourMapper.Items.Add(new LayerThemeItem(layer) { NumberMapped = 10, Colour = SVUColor.Orange, Description = "10 - 20" });
			layer.NumberColourMapper.Items.Add(new LayerThemeItem(layer) { NumberMapped = 20, Colour = SVUColor.Red, Description = "20 and more" });
			return layer;
		}

		private static RenderProperties FittedView(Layer layer, int width, int height)
		{
			// Centre the view on the layer and scale it so the layer's width fills the area.
			BoundingBox box = layer.Bounds().ExpandByFactor(0.2);
			var rp = new RenderProperties();
			rp.View.Center = (box.Lower + box.Upper) * 0.5;
			RenderPropertyFunctions.GetWorldExtentsMetres(width, height, rp.UPIX, rp.UPIY, out double ex, out double ey);
			// The larger of the two ratios wins, so the box fits both ways; for the 50-wide,
			// 10-tall squares on 300 by 120, the width term governs.
			rp.View.ViewScaleMetresPerPixel(Math.Max((box.Upper.X - box.Lower.X) * rp.UnitsPerMeter / ex, (box.Upper.Y - box.Lower.Y) * rp.UnitsPerMeter / ey));
			// This renderer only serves ComputeView; it has no stream and draws nothing.
			rp.ComputeView(width, height, new BinaryRenderer(rp));
			return rp;
		}

		/// <summary>The layer's geometries drawn with their theme attributes through the GDI renderer, as the scene draws a layer.</summary>
		private static Bitmap Picture(Layer layer, RenderProperties rp, int width, int height)
		{
			var bm = new Bitmap(width, height);
			using (Graphics g = Graphics.FromImage(bm))
			using (var r = new GDIRenderer(rp, g, Color.White))
			{
				r.StartDraw(null);
				foreach (Geometry geo in layer.AllGeometries)
				{
					// Set for each geometry before Draw, so the theme colour follows that
					// geometry's row.
					r.RenderAttributes = layer.RenderAttributesFor(geo);
					r.Draw(geo);
				}
				r.EndDraw();
			}
			return bm;
		}

		/// <summary>
		/// The float screen point is truncated to a pixel index.
		/// </summary>
		private static Color Pixel(Bitmap bm, PointF p) => bm.GetPixel((int)p.X, (int)p.Y);

		[Fact]
		public void SceneIsRefusedWithoutLicence()
		{
			Assert.Throws<System.ComponentModel.LicenseException>(() => new SpatialVUScene());
		}

		[Fact]
		public void GdiRendererDrawsThemedLayersIntoBitmap()
		{
			var manager = new SceneManager();
			Layer layer = SquaresLayer(manager);
			RenderProperties rp = FittedView(layer, 300, 120);
			using (Bitmap bm = Picture(layer, rp, 300, 120))
			{
				// Each checked point is a square's centre; (15, 5) lies in the gap between the
				// first two squares and stays background white.
				Assert.Equal(Color.Green.ToArgb(), Pixel(bm, rp.WorldCoordsToScreenF(new SPoint3D(5, 5, 0))).ToArgb());
				Assert.Equal(Color.Orange.ToArgb(), Pixel(bm, rp.WorldCoordsToScreenF(new SPoint3D(25, 5, 0))).ToArgb());
				Assert.Equal(Color.Red.ToArgb(), Pixel(bm, rp.WorldCoordsToScreenF(new SPoint3D(45, 5, 0))).ToArgb());
				Assert.Equal(Color.White.ToArgb(), Pixel(bm, rp.WorldCoordsToScreenF(new SPoint3D(15, 5, 0))).ToArgb());
			}
		}

		[Fact]
		public void GdiRendererDrawsASurfaceAndAnImageOfALayer()
		{
			var manager = new SceneManager();
			var table = new DataTable("surface");
			table.Columns.Add("Shape", typeof(Geometry));
			// The surface spans x 0 to 10 and takes the red default attributes.
			table.Rows.Add(new TinZ(new LineStringZ(new SPoint3D(0, 0, 0), new SPoint3D(10, 0, 0)), new LineStringZ(new SPoint3D(0, 10, 1), new SPoint3D(10, 10, 1))));
			using (var image = new Bitmap(4, 4))
			{
				using (Graphics g = Graphics.FromImage(image)) g.Clear(Color.Blue);
				// Vx and Vy are the image's edge vectors, placing it over x 20 to 30; x 15 between
				// the two stays white.
				table.Rows.Add(new Image2D { BasePoint = new SPoint2D(20, 0), Vx = new SPoint2D(10, 0), Vy = new SPoint2D(0, 10), Image = image });
				var layer = new Layer(manager, "surface", manager.LayerSet, true) { Data = table };
				layer.DefaultRenderAttributes = new RenderAttributes { Colour = SVUColor.Red };
				RenderProperties rp = FittedView(layer, 300, 120);
				using (Bitmap bm = Picture(layer, rp, 300, 120))
				{
					Assert.Equal(Color.Red.ToArgb(), Pixel(bm, rp.WorldCoordsToScreenF(new SPoint3D(2, 5, 0))).ToArgb());
					Assert.Equal(Color.Blue.ToArgb(), Pixel(bm, rp.WorldCoordsToScreenF(new SPoint3D(25, 5, 0))).ToArgb());
					Assert.Equal(Color.White.ToArgb(), Pixel(bm, rp.WorldCoordsToScreenF(new SPoint3D(15, 5, 0))).ToArgb());
				}
			}
		}

		[Fact]
		public void WorldToScreenAndBackAtTwoZoomLevels()
		{
			var rp = new RenderProperties();
			rp.View.Center = new SPoint3D(100, 50, 0);
			var renderer = new BinaryRenderer(rp);
			var world = new SPoint3D(103, 52, 0);
			double[] offsets = new double[2];
			for (int i = 0; i < 2; i++)
			{
				// The first pass uses scale 100, the second 50.
				rp.ViewScale = i == 0 ? 100 : 50;
				rp.ComputeView(200, 100, renderer);
				PointF centre = rp.WorldCoordsToScreenF(rp.View.Center);
				// The view centre maps to the middle of the 200 by 100 area.
				Assert.Equal(100f, centre.X, 3);
				Assert.Equal(50f, centre.Y, 3);
				System.Drawing.Point p = rp.WorldCoordsToScreen(world);
				// World y 52 lies above the centre at 50, so it maps to a smaller screen y.
				Assert.True(p.Y < 50, "north is up the screen");
				SPoint3D back = rp.ScreenCoordsToWorld(p.X, p.Y);
				// The tolerance is one pixel's world width, since WorldCoordsToScreen returns
				// whole pixels.
				Assert.True(Math.Abs(back.X - world.X) < rp.GetWorldWidth(1) && Math.Abs(back.Y - world.Y) < rp.GetWorldWidth(1), $"{back} vs {world}");
				// At scale 50 the 3-unit x offset covers twice the pixels it does at 100, which
				// the ratio below checks.
				offsets[i] = p.X - 100;
			}
			// Halving the scale (zooming in) doubles the screen distance from the centre.
			Assert.Equal(2.0, offsets[1] / offsets[0], 1);
		}

		[Fact]
		public void LayerSetAddLookupReorderRemove()
		{
			var manager = new SceneManager();
			int added = 0, deleted = 0;
			manager.LayerSet.LayerAdded += (s, e) => added++;
			manager.LayerSet.LayerDeleted += (s, e) => deleted++;
			var a = new Layer(manager, "a", manager.LayerSet, true);
			var b = new Layer(manager, "b", manager.LayerSet, true);
			// c's parent is a.Children, so LayerSet's LayerAdded counts only a and b.
			var c = new Layer(manager, "c", a.Children, true);
			Assert.Equal(2, added);
			// "B" finds b, so key lookup ignores case.
			Assert.Same(b, manager.LayerSet.Lookup("B"));
			// A child is found through its parent's key and a slash.
			Assert.Same(c, manager.LayerSet.Lookup("a/c"));
			Assert.Equal("a/c", c.FullKey());
			// Depth-first order: a, then its child c, then b.
			Assert.Equal(new[] { a, c, b }, manager.LayerSet.ItemsPlusDescendents.ToArray());
			// Renaming b to its sibling's key is refused.
			Assert.Throws<SpatialVUException>(() => b.Key = "a");
			// Moves b from index 1 to 0, and each layer's Index follows.
			manager.LayerSet.Move(1, 0);
			Assert.Equal(new[] { b, a }, manager.LayerSet.ToArray());
			Assert.Equal(0, b.Index);
			Assert.True(manager.LayerSet.Remove(b));
			Assert.Equal(1, deleted);
			Assert.Null(manager.LayerSet.Lookup("b"));
			Assert.Equal(0, a.Index);
		}

		[Fact]
		public void ThemeColoursByNumberRangesAndByTextValues()
		{
			var manager = new SceneManager();
			Layer layer = SquaresLayer(manager);
			DataRowCollection rows = ((DataTable)layer.Data).Rows;
			Geometry[] shapes = layer.AllGeometries.ToArray();
			// Values 2, 12 and 25 pick the three bands in order.
			Assert.Equal(new[] { "0 - 10", "10 - 20", "20 and more" }, rows.Cast<DataRow>().Select(r => layer.ThemeItemFor(r).Description));
			Assert.Equal(SVUColor.Orange.ToArgb(), layer.RenderAttributesFor(shapes[1]).Colour.ToArgb());

			layer.ColourColumn = "Name";
			// "LOW" matches "low", so text mapping ignores case; "middle" has no item.
			layer.StringColourMapper.Add(new LayerThemeItem(layer) { StringMapped = "LOW", Colour = SVUColor.Blue });
			layer.StringColourMapper.Add(new LayerThemeItem(layer) { StringMapped = "high", Colour = SVUColor.Yellow });
			Assert.Equal(SVUColor.Blue.ToArgb(), layer.RenderAttributesFor(shapes[0]).Colour.ToArgb());
			Assert.Equal(SVUColor.Yellow.ToArgb(), layer.RenderAttributesFor(shapes[2]).Colour.ToArgb());
			// A text with no theme item is drawn with the theme's default attributes.
			Assert.Same(layer.DefaultRenderAttributes, layer.RenderAttributesFor(shapes[1]));
		}

		[Fact]
		public void LegendItemsComeFromTheLayersTheme()
		{
			var manager = new SceneManager();
			Layer layer = SquaresLayer(manager);
			Assert.Equal(new[] { "0 - 10", "10 - 20", "20 and more" }, layer.CurrentTheme.ActiveThemeItems.Select(i => i.Description));
			layer.ColourColumn = "Name";
			// With the colour column on Name, the text items make up the legend instead of the
			// number bands.
			layer.StringColourMapper.Add(new LayerThemeItem(layer) { StringMapped = "low", Description = "Low" });
			// A text mapping takes the legend's place before the number ranges.
			Assert.Equal(new[] { "Low" }, layer.CurrentTheme.ActiveThemeItems.Select(i => i.Description));
		}

		[Fact]
		public void HookFindsTheFeatureUnderAScreenPoint()
		{
			var manager = new SceneManager();
			Layer layer = SquaresLayer(manager);
			RenderProperties rp = FittedView(layer, 300, 120);
			PointF onMiddle = rp.WorldCoordsToScreenF(new SPoint3D(25, 5, 0));
			var list = new HookList();
			// Hook adds to the list each geometry within 3 pixels of the screen point.
			foreach (Geometry geo in layer.AllGeometries) geo.Hook((int)onMiddle.X, (int)onMiddle.Y, rp.Transform, 3, list);
			Assert.NotEmpty(list);
			Assert.Equal("middle", ((DataRow)list[0].Geometry.Tag)["Name"]);
			PointF between = rp.WorldCoordsToScreenF(new SPoint3D(15, 5, 0));
			var none = new HookList();
			foreach (Geometry geo in layer.AllGeometries) geo.Hook((int)between.X, (int)between.Y, rp.Transform, 3, none);
			// World x 15 is 5 units from either neighbour, more than 3 pixels at this view, so
			// nothing is hit.
			Assert.Empty(none);
		}

		[Fact]
		public void RectangleFindsTheFeaturesItTouches()
		{
			var manager = new SceneManager();
			Layer layer = SquaresLayer(manager);
			// Rebuilds the layer's index before the box query.
			layer.ReIndex();
			// The box covers x 8 to 22, y 2 to 8, z -1 to 1, overlapping low (0 to 10) and middle
			// (20 to 30) but not high.
			var names = layer.GetGeometriesIn(new BoundingBox(8, 2, -1, 22, 8, 1)).Select(g => (string)((DataRow)g.Tag)["Name"]);
			// Sorted by name length, low (3) before middle (6), so result order does not matter.
			Assert.Equal(new[] { "low", "middle" }, names.OrderBy(n => n.Length));
			// x 11 to 19 lies wholly in the gap.
			Assert.Empty(layer.GetGeometriesIn(new BoundingBox(11, 2, -1, 19, 8, 1)));
		}

		/// <summary>A data filter as a grid form or loader registers it: rows whose value passes the predicate stay shown.</summary>
		private sealed class ValueFilter : BrireLix.Spatial.VU.Filtering.IFormDataFilter
		{
			private readonly Func<double, bool> keep;
			public ValueFilter(DataTable table, Func<double, bool> keep) { DataFiltered = table; this.keep = keep; }
			public object DataFiltered { get; set; }
			/// <summary>
			/// A true result keeps the row shown; for this test, only values above 10.
			/// </summary>
			public bool IsRowFiltered(int index) => keep((double)((DataTable)DataFiltered).Rows[index]["Value"]);
		}

		[Fact]
		public void FilterHidesRowsAndSelectAllTakesTheShownOnes()
		{
			var manager = new SceneManager();
			Layer layer = SquaresLayer(manager);
			var filter = new ValueFilter((DataTable)layer.Data, v => v > 10);
			// The handler list is static and shared, so it is removed in finally whatever the
			// update does.
			BrireLix.Spatial.VU.Filtering.Manager.ExternalFilterhandlers.Add(filter);
			try
			{
				// Visibility is computed while the filter is registered and stays set after it is
				// removed.
				BrireLix.Spatial.VU.Filtering.Manager.UpdateLayerVisibility(layer);
			}
			finally
			{
				BrireLix.Spatial.VU.Filtering.Manager.ExternalFilterhandlers.Remove(filter);
			}
			Assert.Equal(new[] { false, true, true }, layer.AllGeometries.Select(g => g.Visible));
			// Green's only row, value 2, is hidden, so its visible count is 0.
			Assert.Equal(new[] { 0, 1, 1 }, layer.NumberColourMapper.Items.Select(i => i.VisibleCount));
			// SelectAll highlights only the visible geometries.
			manager.SelectAll();
			Assert.Equal(new[] { "middle", "high" }, manager.HighlightedGeometries().Select(g => (string)((DataRow)g.Tag)["Name"]));
		}

		[Fact]
		public void SelectAllFlipAndUnselectHighlightFeatures()
		{
			var manager = new SceneManager();
			Layer layer = SquaresLayer(manager);
			((Geometry)((DataTable)layer.Data).Rows[0]["Shape"]).Highlighted = true;
			// Flipping turns low off and middle and high on.
			manager.FlipSelection();
			Assert.Equal(new[] { "middle", "high" }, manager.HighlightedGeometries().Select(g => (string)((DataRow)g.Tag)["Name"]));
			manager.SelectAll();
			Assert.Equal(3, layer.HighlightedCount);
			manager.UnSelectAll();
			Assert.Equal(0, manager.HighlightedGeometriesCount());
		}

		[Fact]
		public void ViewStatesSaveAndRestore()
		{
			var rp = new RenderProperties();
			rp.View.Center = new SPoint3D(10, 20, 0);
			rp.ViewScale = 250;
			// The bookmark holds centre, scale and the three view axes.
			var saved = new LocationBookmark { Name = "home", ViewCenter = rp.View.Center, ViewScale = rp.ViewScale, Vx = rp.Axes.X, Vy = rp.Axes.Y, Vz = rp.Axes.Z };
			var list = new ViewStateList();
			list.Add(saved);
			// Round trip through the list's text form.
			ViewStateList read = ViewStateList.FromString(list.ToString());
			LocationBookmark back = read.Lookup("home");
			Assert.NotNull(back);
			Assert.Equal(250, back.ViewScale, 6);
			Assert.Equal(10, back.ViewCenter.X, 6);
			Assert.Equal(20, back.ViewCenter.Y, 6);
		}

		[Fact]
		public void UndoAndRedoOfAGeometryEdit()
		{
			var manager = new SceneManager();
			Layer layer = SquaresLayer(manager);
			Geometry before = layer.AllGeometries.First();
			var row = (DataRow)before.Tag;
			// Recorded before the change, so undo has the old shape to restore.
			manager.SetUndoRow(UndoItem.State.Modified, before, "move");
			row["Shape"] = Square(100, 100, 10);
			Assert.True(manager.UndoStack.CanUndo);
			manager.UndoStack.Undo();
			// Undo puts the square back at x 0; redo moves it to 100 again.
			Assert.Equal(0, ((Geometry)row["Shape"]).Bounds().Lower.X, 6);
			Assert.True(manager.UndoStack.CanRedo);
			manager.UndoStack.Redo();
			Assert.Equal(100, ((Geometry)row["Shape"]).Bounds().Lower.X, 6);
		}

		[Fact]
		public void SessionLayersComeBackWithNamesRowsAndLoaders()
		{
			// A unique temp name, so parallel runs do not share the file.
			string csv = Path.Combine(Path.GetTempPath(), "sites-" + Guid.NewGuid().ToString("N") + ".csv");
			File.WriteAllLines(csv, new[] { "Name,X,Y", "S1,5,5", "S2,6,6" });
			try
			{
				var manager = new SceneManager();
				var table = new DataTable("wells");
				table.Columns.Add("Shape", typeof(Geometry));
				table.Columns.Add("Name", typeof(string));
				table.Columns.Add("Grade", typeof(double));
				for (int i = 1; i <= 3; i++) table.Rows.Add(new PointZ(new SPoint3D(10 * i, 5, 100 + i)), "W" + i, (double)i);
				new Layer(manager, "wells", manager.LayerSet, true) { Data = table, Description = "Wells" };
				// The sites layer as the viewer's CSV handler adds it: the file is the layer's command text.
				var sites = new Layer(manager, "sites", manager.LayerSet, true) { CommandText = csv, Description = "sites" };
				// The loader reads the file named in CommandText.
				sites.Loader = new BrireLix.Spatial.LayerLoaders.CsvLayerLoader { Layer = sites };
				sites.Load();
				var text = new System.Text.StringBuilder();
				using (XmlWriter xw = XmlWriter.Create(text)) manager.LayerSet.WriteXML(xw, true);
				var doc = new XmlDocument();
				doc.LoadXml(text.ToString());

				// A fresh manager, so everything checked comes from the XML.
				var back = new SceneManager();
				back.LayerSet.ReadXML(doc.DocumentElement);
				Layer wells = back.LayerSet.Lookup("wells");
				Assert.Equal("Wells", wells.Description);
				DataRow[] rows = ((DataTable)wells.Data).Rows.Cast<DataRow>().ToArray();
				Assert.Equal(new object[] { "W1", "W2", "W3" }, rows.Select(r => r["Name"]));
				Assert.Equal(new object[] { 1.0, 2.0, 3.0 }, rows.Select(r => r["Grade"]));
				// The second well, i = 2, sits at (20, 5, 102).
				Assert.Equal(new SPoint3D(20, 5, 102), ((PointZ)wells.AllGeometries.ElementAt(1)).Location);
				Layer site = back.LayerSet.Lookup("sites");
				Assert.Equal("sites", site.Description);
				Assert.IsType<BrireLix.Spatial.LayerLoaders.CsvLayerLoader>(site.Loader);
				// The sites layer comes back with its loader, its path and its rows S1 and S2.
				Assert.Equal(csv, site.CommandText);
				Assert.Equal(new object[] { "S1", "S2" }, ((DataTable)site.Data).Rows.Cast<DataRow>().Select(r => r["Name"]));
			}
			finally
			{
				File.Delete(csv);
			}
		}

		[Fact]
		public void FieldListMapsAndFiltersTheLayersRecords()
		{
			var manager = new SceneManager();
			Layer layer = SquaresLayer(manager);
			var fields = new FieldList { DataSource = layer };
			// One field per column, each target named after its column.
			Assert.Equal(new[] { "Shape", "Name", "Value" }, fields.Select(f => f.TargetField));
			// Record index 1 is the middle square.
			Assert.Equal("middle", fields[1].GetValue(1));
			fields[2].TargetField = "Name";
			// Two fields targeting Name fail validation, which reports index 2.
			Assert.False(fields.Validate());
			Assert.Equal(2, fields.ValidationErrorIndex);
			fields[2].TargetField = "Amount";
			Assert.True(fields.Validate());
			((Geometry)((DataTable)layer.Data).Rows[2]["Shape"]).Highlighted = true;
			fields.SaveOnlySelected = true;
			// With SaveOnlySelected, only the highlighted record 2 passes ShouldSave.
			Assert.Equal(new[] { 2 }, Enumerable.Range(0, layer.RecordCount()).Where(fields.ShouldSave));
		}
	}
}
