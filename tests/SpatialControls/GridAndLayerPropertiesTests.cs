/*
 * Tests drive the data grid, geometry list and layer property pages through private handlers found
 * by reflection, while a WinForms timer answers the modal dialogs and message boxes those handlers
 * open. WellsLayer and the shared helpers in LayerPropertiesTests build small layers on a fresh
 * SceneManager. RunColumnCommand wraps a grid column command so that the edit dialog is filled on
 * its first showing and cancelled on any later one. The palette test points the static
 * PallatteItemList.AppName at a temporary folder and restores it in finally, since a static value
 * outlives the test.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using DevExpress.Utils.Menu;
using DevExpress.XtraGrid.Views.Grid;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>
	/// 026's data grid (ucGrid), geometry list (ucGeometryCollection) and layer property pages (ucLayerProperties) on a
	/// SceneManager and layers made here (the scene stays behind its licence check): a failed column step keeps the layer's
	/// column and its settings, a removal takes the rows picked, and a preset or a save keeps the data it does not cover.
	/// </summary>
	[Collection("WinForms")]
	public class GridAndLayerPropertiesTests
	{
		/// <summary>
		/// Two rows with Depth 10 and 25 and no geometry column; after a failed column command the
		/// asserts compare against exactly these values.
		/// </summary>
		private static Layer WellsLayer(SceneManager manager)
		{
			var wells = new DataTable("wells");
			wells.Columns.Add("Name", typeof(string));
			wells.Columns.Add("Depth", typeof(double));
			wells.Rows.Add("north", 10.0);
			wells.Rows.Add("south", 25.0);
			return new Layer(manager, "wells", manager.LayerSet, true) { Data = wells, Description = "wells" };
		}

		/// <summary>
		/// Runs a column command of the grid while its dialog is answered: the first showing by fill, each later one with
		/// Cancel; the failure message is closed.
		/// </summary>
		private static void RunColumnCommand(Layer layer, string method, string field, Action<frmEditColumn> fill)
		{
			// dialogs counts the edit-dialog showings the timer handles; answered stays true while
			// that showing is still visible, so one showing is handled only once.
			int dialogs = 0;
			bool answered = false;
			using (var form = new Form())
			{
				var grid = new ucGrid { Dock = DockStyle.Fill, Manager = layer.Engine };
				form.Controls.Add(grid);
				form.Show();
				// The form is shown before the layer is set, and DoEvents runs pending messages so
				// the grid has built its view before the command reads its columns.
				grid.Layer = layer;
				Application.DoEvents();
				// A WinForms timer ticks on the UI thread, so it keeps running inside the modal
				// loop of the dialog that the reflective call below opens; without it that call
				// would not return.
				var answer = new Timer { Interval = 50 };
				answer.Tick += (s, e) =>
				{
					// Clears answered once no edit dialog is visible, so a dialog shown again
					// after a failed OK counts as a new showing.
					answered = answered && Application.OpenForms.OfType<frmEditColumn>().Any(f => f.Visible);
					// OpenForms is copied with ToList because closing a message box changes that
					// collection during the loop.
					foreach (var open in Application.OpenForms.Cast<Form>().ToList())
					{
						if (open is frmEditColumn dialog && dialog.Visible && !answered)
						{
							answered = true;
							// Post-increment: the first showing sees 0 and is filled and
							// confirmed; a second showing sees 1 and gets Cancel.
							if (dialogs++ > 0)
							{
								dialog.DialogResult = DialogResult.Cancel;
								continue;
							}
							fill(dialog);
							// Runs the dialog's OK handler as a click on its button would.
							typeof(frmEditColumn).GetMethod("cmdOk_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(dialog, new object[] { dialog, EventArgs.Empty });
						}
						else if (open.GetType().Name.Contains("MessageBox") && open.Visible)
							open.Close();
					}
				};
				answer.Start();
				// A command on an existing column finds it through the menu item's Tag; AddColumn
				// is passed a null field and so gets a null Tag.
				var column = field == null ? null : ((GridView)grid.GridControl.MainView).Columns.ColumnByFieldName(field);
				// Invoke blocks until the command returns, which needs the timer to have answered
				// every dialog it showed.
				typeof(ucGrid).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new DXMenuItem { Tag = column } });
				answer.Stop();
			}
			// Two showings mean the failed OK reopened the dialog once and the Cancel on the
			// reopened dialog ended the command.
			Assert.Equal(2, dialogs);
		}

		[Fact]
		public void AddingAColumnUnderATakenNameKeepsTheColumnThatHasIt()
		{
			var manager = new SceneManager();
			Layer layer = WellsLayer(manager);
			// A non-default Format marks the stored settings that the failed add must leave in
			// place.
			layer.ColumnProperties["Depth"].Format = "0.000";
			// Depth already exists, so the add fails and the reopened dialog is cancelled.
			RunColumnCommand(layer, "AddColumn", null, dialog => dialog.ColumnName = "Depth");

			var wells = (DataTable)layer.Data;
			Assert.Equal(new[] { "Name", "Depth" }, wells.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
			Assert.Equal(new[] { 10.0, 25.0 }, wells.Rows.Cast<DataRow>().Select(r => (double)r["Depth"]));
			Assert.Equal("0.000", layer.ColumnProperties["Depth"].Format);
		}

		[Fact]
		public void AFailedColumnEditKeepsTheColumnsStoredSettings()
		{
			var manager = new SceneManager();
			Layer layer = WellsLayer(manager);
			layer.ColumnProperties["Depth"].Format = "0.000";
			// A column that holds data cannot take another type: the edit fails and is then cancelled.
			RunColumnCommand(layer, "EditColumn", "Depth", dialog => dialog.DataType = typeof(string));

			// The type stays double and Format stays 0.000, so neither the table nor
			// ColumnProperties took the rejected edit.
			Assert.Equal(typeof(double), ((DataTable)layer.Data).Columns["Depth"].DataType);
			Assert.True(layer.ColumnProperties.ContainsColumn("Depth"));
			Assert.Equal("0.000", layer.ColumnProperties["Depth"].Format);
		}

		[Fact]
		public void RemovingTheSelectedGeometriesTakesThoseAndKeepsTheRest()
		{
			var items = new List<Geometry> { Geometry.Parse("POINT(1 1)"), Geometry.Parse("POINT(2 2)"), Geometry.Parse("POINT(3 3)") };
			// The third point is the one left unselected and the only one expected to remain.
			Geometry kept = items[2];
			using (var form = new Form())
			using (var list = new ucGeometryCollection { Dock = DockStyle.Fill })
			{
				form.Controls.Add(list);
				form.Show();
				list.Items = items;
				Application.DoEvents();
				var view = LayerPropertiesTests.Field<GridView>(list, "_gridView");
				// The selection is cleared first so that exactly rows 0 and 1 are selected when
				// the remove handler runs.
				view.ClearSelection();
				view.SelectRow(0);
				view.SelectRow(1);
				typeof(ucGeometryCollection).GetMethod("_RemoveFromCollectionToolStripMenuItem_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(list, new object[] { list, EventArgs.Empty });
				// Items must hold only the unselected third point.
				Assert.Equal(new[] { kept }, list.Items);
			}
		}

		[Fact]
		public void DrawingStylePresetLeavesTheHeatMapColours()
		{
			// AppName is static; it is saved here and put back in finally.
			string keptApp = BrireLix.Spatial.Controls.Pallette.PallatteItemList.AppName;
			// A new GUID folder keeps preset files from other runs out of this test.
			string folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "c026g-" + Guid.NewGuid().ToString("N"));
			BrireLix.Spatial.Controls.Pallette.PallatteItemList.AppName = folder;
			try
			{
				var manager = new SceneManager();
				Layer layer = LayerPropertiesTests.NewLayer(manager, "grades");
				// Blue is added last, so the check after saving can find it as the last colour.
				layer.HeatMapColours.Add(new LayerThemeItem(layer) { Color = Color.Blue });
				int colours = layer.HeatMapColours.Count;
				using (var pages = new ucLayerProperties())
				{
					pages.Layer = layer;
					pages.GetType().GetMethod("cmdStylingPallette_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pages, new object[] { pages, EventArgs.Empty });
					// The click leaves the palette window open, so it is fetched from OpenForms;
					// Single fails if none or more than one is open.
					using (var palette = Application.OpenForms.OfType<frmPallette>().Single())
					{
						// The preset is captured from the layer itself and applied back; index 0
						// is the one just added, because the folder starts empty.
						palette.AddCurrent("plain lines");
						Assert.True(palette.ApplyItem(0, false));
						palette.Close();
					}
					Assert.True(pages.SaveChanges());
				}
				// Same count, with blue still last: applying the drawing-style preset left the
				// heat-map list as it was.
				Assert.Equal(colours, layer.HeatMapColours.Count);
				Assert.Equal(Color.Blue.ToArgb(), layer.HeatMapColours.Last().Color.ToArgb());
			}
			finally
			{
				BrireLix.Spatial.Controls.Pallette.PallatteItemList.AppName = keptApp;
				if (System.IO.Directory.Exists(folder)) System.IO.Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void SavingAChangeOverEditedDataOfALayerWithoutLoaderAsksAndKeepsTheData()
		{
			var manager = new SceneManager();
			Layer layer = LayerPropertiesTests.NewLayer(manager, "sketch");
			// The loader was taken off at an earlier save (a blank loader box); the data was edited since.
			layer.Loader = null;
			// SetModified marks the data as edited; together with the null loader this makes the
			// save ask before it writes.
			layer.SetModified();
			bool display = layer.Display;
			int asked = 0;
			using (var pages = new ucLayerProperties())
			{
				pages.Layer = layer;
				// Flipping Display gives the save a change to write.
				LayerPropertiesTests.Field<CheckBox>(pages, "chkDisplay").Checked = !display;
				// The question is answered with a close: the save stops.
				var answer = new Timer { Interval = 50 };
				// Counts every visible message box and closes it; a close is not a yes, and the
				// save stops.
				answer.Tick += (s, e) =>
				{
					foreach (var box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox") && f.Visible).ToList())
					{
						asked++;
						box.Close();
					}
				};
				answer.Start();
				bool saved = pages.SaveChanges();
				answer.Stop();
				// The save is refused, one question was asked, and all three rows from NewLayer
				// are still in the table.
				Assert.False(saved);
			}
			Assert.Equal(1, asked);
			Assert.Equal(3, ((DataTable)layer.Data).Rows.Count);
		}
	}
}
