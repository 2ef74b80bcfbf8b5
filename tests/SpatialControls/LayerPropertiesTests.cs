/*
 * Tests load a layer into the layer property pages, change the pages' private controls through
 * reflection, and check what SaveChanges writes back onto the layer: description, colour,
 * transparency, projection, loader settings and number themes. NewLayer and Field are also used by
 * the other test classes in this folder. GradesLayer and AutoFill set up the tests on a nine-grade
 * theme. Tests that change static settings (the standard projections, the palette folder) copy
 * them first and restore them in finally.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>
	/// 026's layer property pages (ucLayerProperties, the pages frmLayerProperties shows) on a SceneManager and a layer
	/// made here: the scene stays behind its licence check.
	/// </summary>
	[Collection("WinForms")]
	public class LayerPropertiesTests
	{
		/// <summary>
		/// Three points with Grade 2, 6 and 10; the first number-theme test expects exactly these
		/// values as its three auto-filled stops.
		/// </summary>
		internal static Layer NewLayer(SceneManager manager, string key)
		{
			var table = new DataTable(key);
			table.Columns.Add("Shape", typeof(Geometry));
			table.Columns.Add("Grade", typeof(double));
			table.Rows.Add(new PointZ(new SPoint3D(0, 0, 0)), 2.0);
			table.Rows.Add(new PointZ(new SPoint3D(5, 5, 0)), 6.0);
			table.Rows.Add(new PointZ(new SPoint3D(9, 1, 0)), 10.0);
			return new Layer(manager, key, manager.LayerSet, true) { Data = table, Description = key };
		}

		/// <summary>
		/// Reads a private instance field by name; a misspelt name makes GetField return null, and
		/// the call then fails with a NullReferenceException.
		/// </summary>
		internal static T Field<T>(object owner, string name)
			=> (T)owner.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(owner);

		[Fact]
		public void PropertyPagesWriteTheEditedDescriptionColourAndTransparencyOntoTheLayer()
		{
			var manager = new SceneManager();
			Layer layer = NewLayer(manager, "holes");
			using (var form = new Form())
			using (var pages = new ucLayerProperties { Dock = DockStyle.Fill })
			{
				form.Controls.Add(pages);
				pages.Layer = layer;
				Assert.Equal("holes", Field<TextBox>(pages, "txtDescription").Text);

				Field<TextBox>(pages, "txtDescription").Text = "drill holes";
				// The asserted SVUColor is built from the same ARGB values given to the colour
				// picker here.
				Field<DevExpress.XtraEditors.ColorPickEdit>(pages, "cpDefault").Color = Color.FromArgb(255, 200, 10, 30);
				// Trackbar value 4 is saved as transparency 0.4.
				Field<DevExpress.XtraEditors.ZoomTrackBarControl>(pages, "zcTransparency").Value = 4;

				Assert.True(pages.SaveChanges());
				Assert.Equal("drill holes", layer.Description);
				Assert.Equal((int)SVUColor.FromArgb(255, 200, 10, 30), (int)layer.DefaultColour);
				Assert.Equal(0.4f, layer.Transparency, 3);
			}
		}

		[Fact]
		public void PropertyPagesRefuseANumberThemeWithoutAColourColumn()
		{
			var manager = new SceneManager();
			Layer layer = NewLayer(manager, "grades");
			// A number theme item is added while the layer has no colour column, which is the
			// state the pages refuse to save.
			layer.NumberColourMapper.Items.Add(new LayerThemeItem(layer) { NumberMapped = 1, Colour = SVUColor.FromArgb(0, 0, 255) });
			using (var pages = new ucLayerProperties())
			{
				pages.Layer = layer;
				// A changed description shows that the refusal blocks every write, not only the
				// theme.
				Field<TextBox>(pages, "txtDescription").Text = "changed";
				// The warning box is closed by the test guard; nothing is written.
				Assert.False(pages.SaveChanges());
				Assert.Equal("grades", layer.Description);
			}
		}
		/// <summary>
		/// A WKT definition whose authority code, 4326, is the SRID the projection test expects.
		/// </summary>
		private const string Wgs84 =
			"GEOGCS[\"WGS 84\",DATUM[\"WGS_1984\",SPHEROID[\"WGS 84\",6378137,298.257223563,AUTHORITY[\"EPSG\",\"7030\"]],AUTHORITY[\"EPSG\",\"6326\"]]," +
			"PRIMEM[\"Greenwich\",0,AUTHORITY[\"EPSG\",\"8901\"]],UNIT[\"degree\",0.0174532925199433,AUTHORITY[\"EPSG\",\"9122\"]],AUTHORITY[\"EPSG\",\"4326\"]]";

		[Fact]
		public void ProjectionPageGivesTheLayerTheNamedProjectionOfItsSet()
		{
			var saved = BrireLix.Spatial.Controls.Properties.Settings.Default.StandardProjectionWKTs;
			// The setting is copied into an array because the restore builds a new collection; a
			// null setting gives an empty array.
			var kept = new string[saved?.Count ?? 0];
			saved?.CopyTo(kept, 0);
			// A single standard entry in the form SRID;WKT, which matches the WKT the set names
			// below.
			BrireLix.Spatial.Controls.Properties.Settings.Default.StandardProjectionWKTs = new System.Collections.Specialized.StringCollection { "4326;" + Wgs84 };
			try
			{
				var manager = new SceneManager();
				// The set's own named projection is what the page lists, under its name.
				manager.LayerSet.Projections["site grid"] = Wgs84;
				Layer layer = NewLayer(manager, "survey");
				using (var pages = new ucLayerProperties())
				{
					pages.Layer = layer;
					var page = Field<ucLayerProjection>(pages, "projMain");
					var known = Field<ComboBox>(page, "cboExistingProjections");
					// Only the set's name is listed, not the standard entry.
					Assert.Equal(new object[] { "site grid" }, known.Items.Cast<object>().ToArray());

					known.SelectedIndex = 0;
					page.GetType().GetMethod("btnApply_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(page, new object[] { page, EventArgs.Empty });
					Assert.True(pages.SaveChanges());
					// The stored WKT has its spaces removed, so the constant is compared with its
					// spaces stripped; the SRID 4326 matches the standard entry.
					Assert.Equal(Wgs84.Replace(" ", ""), layer.ProjectionWKT);
					Assert.Equal(4326, layer.SRID);
				}
			}
			finally
			{
				var restored = new System.Collections.Specialized.StringCollection();
				restored.AddRange(kept);
				BrireLix.Spatial.Controls.Properties.Settings.Default.StandardProjectionWKTs = restored;
			}
		}

		[Fact]
		public void LoaderWithoutItsOwnEditorIsEditedInTheDefaultEditorAndKeepsItsSettings()
		{
			var manager = new SceneManager();
			Layer layer = NewLayer(manager, "points");
			var loader = new BrireLix.Spatial.LayerLoaders.CsvLayerLoader { Layer = layer };
			layer.Loader = loader;
			layer.SetBaseline(false);
			// CsvLayerLoader has no editor of its own in the map, so GetUI returns the default
			// editor.
			Assert.IsType<BrireLix.Spatial.Controls.LayerLoaders.DefaultLayerLoaderUICtl>(BrireLix.Spatial.Controls.LayerLoaders.LayerLoaderUIMaps.GetUI(loader));
			using (var pages = new ucLayerProperties())
			{
				pages.Layer = layer;
				// The pages place the loader editor as the first child of gbLoaderProperties.
				var host = Field<Control>(pages, "gbLoaderProperties");
				var editor = Assert.IsType<BrireLix.Spatial.Controls.LayerLoaders.DefaultLayerLoaderUICtl>(host.Controls[0]);
				editor.CommandText = "holes.csv";
				editor.ConnectionString = "/data/site";

				Assert.True(pages.SaveChanges());
				// The loader object is the same one; only the layer's command and connection text
				// change.
				Assert.Same(loader, layer.Loader);
				Assert.Equal("holes.csv", layer.CommandText);
				Assert.Equal("/data/site", layer.ConnectionString);
			}
		}
		[Fact]
		public void NumberThemeIsFilledFromTheColourColumnAndSwitchedToSteps()
		{
			var manager = new SceneManager();
			Layer layer = NewLayer(manager, "assays");
			using (var form = new Form { Size = new Size(700, 600) })
			using (var pages = new ucLayerProperties { Dock = DockStyle.Fill })
			{
				form.Controls.Add(pages);
				form.Show();
				pages.Layer = layer;
				// Colour column Grade with three stops gives stops at 2, 6 and 10, the grades of
				// NewLayer's rows.
				Field<BrireLix.Spatial.Controls.UserControls.ucDataExpressionEdit>(pages, "ctlDataExpressionColourColumn").Value = "Grade";
				Field<NumericUpDown>(pages, "numAutoFillNumberCount").Value = 3;
				// Mono's DataGridView (under the grid stand-in) adds rows of its own when a bound empty list fills: the grid is unbound here.
				Field<DevExpress.XtraGrid.GridControl>(pages, "gcNumberTheme").DataSource = null;
				// The auto-fill handler builds the stops and leaves a linear mapper in place.
				pages.GetType().GetMethod("cmdAutoFillNumbers_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pages, new object[] { pages, EventArgs.Empty });

				NumberThemeList stops = layer.NumberColourMapper.Items;
				Assert.Equal(new double?[] { 2, 6, 10 }, stops.Select(i => i.NumberMapped).ToArray());
				Assert.IsType<LinearColourMapper>(layer.NumberColourMapper);
				// Linear: Grade 4, halfway from 2 to 6, is blended toward the second stop, so its
				// colour differs from the first stop's.
				Assert.NotEqual((int)stops.Values[0].Colour, (int)layer.NumberColourMapper.Map(4));

				// The step map keeps the stops; a value takes the colour of the stop below it, unblended.
				Field<ComboBox>(pages, "cbMapType").SelectedIndex = 1;
				// Index 1 of cbMapType is the step map; switching it keeps the same item list
				// object.
				Assert.IsType<StepColourMapper>(layer.NumberColourMapper);
				Assert.Same(stops, layer.NumberColourMapper.Items);
				// Step: Grade 4 gets exactly the colour of the stop at 2.
				Assert.Equal((int)stops.Values[0].Colour, (int)layer.NumberColourMapper.Map(4));
				// A custom format is typed in; the stop descriptions written at save use it.
				Field<ComboBox>(pages, "cmbThemeNumberFormat").Text = "0,0.0";
				Assert.True(pages.SaveChanges());
				Assert.Equal("Grade", layer.ColourColumn);
				// Each description runs from its stop's number to the next stop's: Values[1], the
				// stop at 6, reads 6 to 10 in format 0,0.0; ToString is used so the check follows
				// the current culture.
				Assert.Equal(6.0.ToString("0,0.0") + " < Number <= " + 10.0.ToString("0,0.0"), stops.Values[1].Description);
			}
		}
		/// <summary>9 points with Grade 1..9.</summary>
		private static Layer GradesLayer(SceneManager manager)
		{
			var table = new DataTable("grades");
			table.Columns.Add("Shape", typeof(Geometry));
			table.Columns.Add("Grade", typeof(double));
			// Grades 1 to 9 at x = 1 to 9; an auto fill of 3 then gives stops at 1, 5 and 9.
			for (int i = 1; i <= 9; i++)
				table.Rows.Add(new PointZ(new SPoint3D(i, 0, 0)), (double)i);
			return new Layer(manager, "grades", manager.LayerSet, true) { Data = table, Description = "grades" };
		}

		/// <summary>The pages shown on the layer, colour column Grade, Auto fill 3.</summary>
		private static void AutoFill(Form form, ucLayerProperties pages, Layer layer)
		{
			form.Controls.Add(pages);
			form.Show();
			pages.Layer = layer;
			Field<BrireLix.Spatial.Controls.UserControls.ucDataExpressionEdit>(pages, "ctlDataExpressionColourColumn").Value = "Grade";
			Field<NumericUpDown>(pages, "numAutoFillNumberCount").Value = 3;
			// Unbinds the theme grid, as the first number-theme test does, before the auto-fill
			// handler runs.
			Field<DevExpress.XtraGrid.GridControl>(pages, "gcNumberTheme").DataSource = null;
			pages.GetType().GetMethod("cmdAutoFillNumbers_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pages, new object[] { pages, EventArgs.Empty });
		}

		[Fact]
		public void NumberRangesInTheDefaultFormatGiveEachGradeItsRange()
		{
			var manager = new SceneManager();
			Layer layer = GradesLayer(manager);
			using (var form = new Form { Size = new Size(700, 600) })
			using (var pages = new ucLayerProperties { Dock = DockStyle.Fill })
			{
				AutoFill(form, pages, layer);
				// Index 1 is the step map.
				Field<ComboBox>(pages, "cbMapType").SelectedIndex = 1;

				// The theme's own number format is shown and applied as it is.
				Assert.True(pages.SaveChanges());
				IList<LayerThemeItem> stops = layer.NumberColourMapper.Items.Values;
				// With stops at 1, 5 and 9, grade 3 lies in the first stop's range (1 < 3 <= 5),
				// grade 6 in the second's and grade 9 maps to the last stop.
				Assert.Equal(new[] { stops[0], stops[1], stops[2] }, new double[] { 3, 6, 9 }.Select(g => layer.NumberColourMapper.MapItem(g)));
				// No format is typed here, so the description uses the theme's own format 0,0.
				Assert.Equal(stops[0].NumberMapped.Value.ToString("0,0") + " < Number <= " + stops[1].NumberMapped.Value.ToString("0,0"), stops[0].Description);
			}
		}

		[Fact]
		public void LinearNumberThemeDrawsAGradeBlendedBetweenTheStopsAroundIt()
		{
			var manager = new SceneManager();
			Layer layer = GradesLayer(manager);
			using (var form = new Form { Size = new Size(700, 600) })
			using (var pages = new ucLayerProperties { Dock = DockStyle.Fill })
			{
				AutoFill(form, pages, layer);
				Assert.True(pages.SaveChanges());
				Geometry[] points = layer.AllGeometries.ToArray();
				// The test takes points[0] and points[2] as the rows of grade 1 and grade 3.
				SVUColor one = layer.RenderAttributesFor(points[0]).Colour, three = layer.RenderAttributesFor(points[2]).Colour;
				// Stops 1 (0, 0, 255) and 5 (127, 0, 127): Grade 3 lies halfway between them.
				Assert.Equal(new[] { 0, 0, 255 }, new int[] { one.R, one.G, one.B });
				// Halfway: R = (0 + 127) / 2 = 63.5, truncated to 63; B = (255 + 127) / 2 = 191.
				Assert.Equal(new[] { 63, 0, 191 }, new int[] { three.R, three.G, three.B });
			}
		}

		[Fact]
		public void StylingPresetTakenFromOneLayerIsAppliedToAnother()
		{
			string keptApp = BrireLix.Spatial.Controls.Pallette.PallatteItemList.AppName;
			// A new GUID folder keeps preset files from other runs out of this test.
			string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "c026d-" + Guid.NewGuid().ToString("N"));
			// An absolute application name puts the palette files under the test's own folder.
			BrireLix.Spatial.Controls.Pallette.PallatteItemList.AppName = folder;
			try
			{
				var manager = new SceneManager();
				Layer roads = NewLayer(manager, "roads");
				Layer rivers = NewLayer(manager, "rivers");
				roads.DefaultColour = SVUColor.FromArgb(255, 180, 20, 20);
				using (var pages = new ucLayerProperties())
				{
					pages.Layer = roads;
					pages.GetType().GetMethod("cmdStylingPallette_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pages, new object[] { pages, EventArgs.Empty });
					using (var palette = Application.OpenForms.OfType<frmPallette>().Single())
					{
						palette.AddCurrent("red lines");
						// Adding a preset writes Palletes/Drawing Style.Style under the folder.
						Assert.True(System.IO.File.Exists(System.IO.Path.Combine(folder, "Palletes", "Drawing Style.Style")));

						// The pages are switched to rivers while the palette stays open, so the
						// preset is applied to rivers.
						pages.Layer = rivers;
						Assert.True(palette.ApplyItem(0, false));
						Assert.True(pages.SaveChanges());
						// The roads colour set above is now on rivers.
						Assert.Equal((int)SVUColor.FromArgb(255, 180, 20, 20), (int)rivers.DefaultColour);
						palette.Close();
					}
				}
			}
			finally
			{
				BrireLix.Spatial.Controls.Pallette.PallatteItemList.AppName = keptApp;
				if (System.IO.Directory.Exists(folder)) System.IO.Directory.Delete(folder, true);
			}
		}
	}
}
