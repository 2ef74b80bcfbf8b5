/*
 * Exercises the model behind the layer panel without showing the panel. It covers the LayerSet
 * visibility history, a layer copied through XML text, the SaveTargets filter list, a shapefile
 * save and reload, property pages with no selected image, and the stored background layer. Layers
 * come from LayerPanelNamedLayer: two points coloured by Kind. Tests that change the static
 * SaveTargets.Targets list or the stored Defaults undo that in finally blocks, so later tests see
 * the same state.
 */
using System.Data;
using System.Linq;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>
	/// What the layer panel (ucLayerSet, still left out) rests on, on a SceneManager made here (the
	/// scene stays behind its licence check): the visibility history behind isolate / back / forward,
	/// the copy and paste of a layer, the save-as target list and the background-layer default.
	/// </summary>
	[Collection("PanelsWinForms")]
	public class LayerPanelJobsTests
	{
		/// <summary>
		/// ColourColumn is Kind, whose two values "road" and "river" give the string theme two
		/// items, as the first test asserts.
		/// </summary>
		private static Layer LayerPanelNamedLayer(SceneManager manager, string key)
		{
			var table = new DataTable(key);
			table.Columns.Add("Shape", typeof(Geometry));
			table.Columns.Add("Kind", typeof(string));
			table.Rows.Add(new PointZ(new SPoint3D(0, 0, 0)), "road");
			table.Rows.Add(new PointZ(new SPoint3D(5, 5, 0)), "river");
			var layer = new Layer(manager, key, manager.LayerSet, true) { Data = table };
			layer.ColourColumn = "Kind";
			return layer;
		}

		[Fact]
		public void VisibilityHistoryStepsBackAndForwardOverThemeItems()
		{
			var manager = new SceneManager();
			Layer layer = LayerPanelNamedLayer(manager, "features");
			// The theme must be built before MapItem can find the "river" item.
			layer.RefreshStringTheme();
			LayerThemeItem river = layer.StringColourMapper.MapItem("river");
			Assert.Equal(2, layer.StringColourMapper.Count);

			// Isolate "road" as the panel does: state before, change, state after.
			manager.LayerSet.PushVisibilityIfEmpty();
			river.Visible = false;
			// UpdateTheme applies the hidden item to the layer, so one of two features is visible.
			layer.UpdateTheme();
			manager.LayerSet.PushVisibility();
			Assert.Equal(1, layer.VisibleCount);

			Assert.True(manager.LayerSet.IsPreviousVisibility());
			// Stepping back restores the state before the change: river visible, two features.
			manager.LayerSet.PreviousVisibility();
			Assert.True(river.Visible);
			Assert.Equal(2, layer.VisibleCount);

			Assert.True(manager.LayerSet.IsNextVisibility());
			manager.LayerSet.NextVisibility();
			Assert.False(river.Visible);
			Assert.Equal(1, layer.VisibleCount);

			// A new state after stepping back drops the states ahead of it.
			manager.LayerSet.PreviousVisibility();
			// Hiding the whole layer is a new state pushed after the step back, so the forward
			// state is gone.
			layer.Visible = false;
			manager.LayerSet.PushVisibility();
			Assert.False(manager.LayerSet.IsNextVisibility());
		}

		[Fact]
		public void CopiedLayerPastesAsANewLayerWithItsSettings()
		{
			var manager = new SceneManager();
			Layer layer = LayerPanelNamedLayer(manager, "roads");
			layer.Visible = false;
			layer.Transparency = 0.4f;

			// Passing true gives XML text, which FromString reads back as a new Layer of the same
			// manager.
			string copied = layer.ToString(true);
			Assert.StartsWith("<?xml ", copied);
			Layer pasted = Layer.FromString(manager, copied);
			// New keys keep the pasted layer from sharing the original's key.
			pasted.MakeNewKeys();

			Assert.False(pasted.Visible);
			Assert.Equal(0.4f, pasted.Transparency);
			Assert.NotEqual(layer.Key, pasted.Key);
			var rows = (DataTable)pasted.Data;
			// Data rows come back in their order, with the geometry's text unchanged.
			Assert.Equal(new[] { "road", "river" }, rows.Rows.Cast<DataRow>().Select(r => (string)r["Kind"]));
			Assert.Equal(new PointZ(new SPoint3D(5, 5, 0)).ToString(), rows.Rows[1]["Shape"].ToString());
		}

		[Fact]
		public void SaveDialogListsTheRegisteredTargetsOneBased()
		{
			var csv = new SaveTarget("Comma separated", "*.csv", null);
			var svu = new SaveTarget("Spatial data", "*.svu", null);
			SaveTargets.Targets.Add(csv);
			SaveTargets.Targets.Add(svu);
			try
			{
				// Other targets may already be registered, so positions are measured from csv's
				// own index. If csv sits at index 4, csv is 5 and svu is 6. FilterIndex accepts a
				// pattern or a full filter string and returns 0 for an unknown one.
				int first = SaveTargets.Targets.IndexOf(csv) + 1;
				Assert.Equal(first + 1, SaveTargets.FilterIndex("*.svu"));
				Assert.Equal(first, SaveTargets.FilterIndex(csv.FilterString()));
				Assert.Equal(0, SaveTargets.FilterIndex("*.none"));
				// Contains rather than Equal, because other registered targets can come before or
				// after these two.
				Assert.Contains("Comma separated (*.csv)|*.csv|Spatial data (*.svu)|*.svu", SaveTargets.FilterString());
			}
			finally
			{
				// The static list is shared, so the added targets are removed even when an assert
				// fails.
				SaveTargets.Targets.Remove(csv);
				SaveTargets.Targets.Remove(svu);
			}
		}

		[Fact]
		public void LayerSavedThroughTheViewersShapefileTargetOpensAgainWithItsShapesAndGrade()
		{
			string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "save-target-" + System.Guid.NewGuid().ToString("N"));
			System.IO.Directory.CreateDirectory(folder);
			// The snapshot lets the finally block remove exactly the targets that Register added.
			var before = SaveTargets.Targets.ToList();
			BrireLix.Spatial.Presentation.SaveTargetFiles.Register();
			try
			{
				var manager = new SceneManager();
				var table = new DataTable("parcels");
				table.Columns.Add("Geometry", typeof(Geometry));
				table.Columns.Add("Grade", typeof(double));
				table.Rows.Add(Geometry.Parse("POLYGON((0 0,10 0,10 10,0 0))"), 1.0);
				table.Rows.Add(Geometry.Parse("POLYGON((20 0,30 0,30 10,20 0))"), 2.0);
				var layer = new Layer(manager, "parcels", manager.LayerSet, true) { Data = table, Description = "parcels" };

				// As Saving.PromptAndSaveAsData hands the chosen target to its handler.
				SaveTarget shp = SaveTargets.Targets[SaveTargets.FilterIndex("*.shp") - 1];
				// The mandatory fields are reset and pointed at the layer before the handler runs.
				shp.MandatoryFields.Reset();
				shp.MandatoryFields.DataSource = layer;
				shp.Handler(System.IO.Path.Combine(folder, "parcels.shp"), shp, layer, layer.Bounds(), manager.ProjectionWKT);

				var loader = new BrireLix.Spatial.LayerLoaders.ShapeFileLayerLoader();
				// The loader takes the folder as the connection string and the file name as the
				// command text. It is given the layer before Load.
				var opened = new Layer(manager, "opened", manager.LayerSet, true) { Loader = loader, ConnectionString = folder, CommandText = "parcels.shp" };
				loader.Layer = opened;
				loader.Load();

				// A null Error means the load worked; the grades then come back in row order.
				Assert.Null(loader.Error);
				var read = Assert.IsType<DataTable>(opened.Data);
				Assert.Equal(new[] { 1.0, 2.0 }, read.Rows.Cast<DataRow>().Select(r => System.Convert.ToDouble(r["Grade"])));
				// A shapefile holds polygons as multipolygons.
				Assert.Equal(new[] { "MULTIPOLYGON(((0 0,10 0,10 10,0 0)))", "MULTIPOLYGON(((20 0,30 0,30 10,20 0)))" }, read.Rows.Cast<DataRow>().Select(r => r[read.GetGeometryColumnIndex()].ToString()));
			}
			finally
			{
				SaveTargets.Targets.RemoveAll(t => !before.Contains(t));
				System.IO.Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void LayerWithoutASelectedImageOpensInItsPropertyPages()
		{
			var manager = new SceneManager();
			Layer layer = LayerPanelNamedLayer(manager, "wells");
			// With no selected image, the pages must still open, showing empty text and no
			// picture.
			layer.SelectedImage = null;

			using (var pages = new ucLayerProperties())
			{
				pages.Layer = layer;

				Assert.Equal("", BrireLix.Tests.SpatialControls.LayerPropertiesTests.Field<System.Windows.Forms.TextBox>(pages, "txtSelectedImage").Text);
				Assert.Null(BrireLix.Tests.SpatialControls.LayerPropertiesTests.Field<System.Windows.Forms.PictureBox>(pages, "pbSelectedImage").Image);
			}
		}

		[Fact]
		public void BackgroundLayerDefaultIsStoredAndRestored()
		{
			var manager = new SceneManager();
			Layer a = LayerPanelNamedLayer(manager, "a");
			Layer b = LayerPanelNamedLayer(manager, "b");
			a.IsBackgroundLayer = true;
			try
			{
				// Saving b as the background layer clears the flag on a, so one layer in the set
				// holds it.
				Defaults.SaveBackgroundLayer(b, manager.LayerSet);
				Assert.False(a.IsBackgroundLayer);
				Assert.True(b.IsBackgroundLayer);

				var other = new SceneManager();
				// A fresh manager reads the stored default back as a new layer at index 0 of its
				// set.
				Layer restored = Defaults.LoadBackgroundLayer(other);
				Assert.NotNull(restored);
				Assert.True(restored.IsBackgroundLayer);
				Assert.Same(restored, other.LayerSet[0]);
			}
			finally
			{
				// Saving null clears the stored default for later runs.
				Defaults.SaveBackgroundLayer(null, manager.LayerSet);
			}
		}
	}
}
