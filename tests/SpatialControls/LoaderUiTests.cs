/*
 * Checks that loader panels built by LayerLoaderUIMaps.GetUI for a layer's loader leave what the
 * layer stored untouched. A CSV layer's named connection survives the default panel's Save. An
 * Excel workbook panel opened with automatic querying on still shows the stored sheet and range.
 * The second test writes a real two-sheet workbook to the temp folder and changes a shared user
 * setting, so its finally block puts the setting back, saves it and deletes the file.
 */
using System;
using System.IO;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using DevExpress.Spreadsheet;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's loader panels, as LayerLoaderUIMaps builds them for a layer's loader, keep what the layer stored.</summary>
	[Collection("WinForms")]
	public class LoaderUiTests
	{
		[Fact]
		public void DefaultPanelSavesTheNamedConnectionNotItsText()
		{
			var manager = new SceneManager();
			// The layer set maps the name "site" to a folder while the layer stores only the name,
			// so the assertion can tell the name from the resolved "/data/site".
			manager.LayerSet.ConnectionStrings["site"] = "/data/site";
			Layer layer = LayerPropertiesTests.NewLayer(manager, "points");
			layer.ConnectionString = "site";
			layer.CommandText = "holes.csv";
			var loader = new CsvLayerLoader { Layer = layer };
			// Assert.IsType checks that the map picks the default panel for a CSV loader and gives
			// it back typed, so Save can be called and the panel disposed.
			using (var panel = Assert.IsType<DefaultLayerLoaderUICtl>(LayerLoaderUIMaps.GetUI(loader)))
				Assert.True(panel.Save());
			Assert.Equal("site", layer.ConnectionString);
		}

		[Fact]
		public void WorkbookPanelWithQueryingOnKeepsTheStoredSheetAndRange()
		{
			// A GUID in the name keeps separate runs from sharing one workbook file.
			string path = Path.Combine(Path.GetTempPath(), "loaderui-" + Guid.NewGuid().ToString("N") + ".xlsx");
			var settings = BrireLix.Spatial.Controls.Properties.Settings.Default;
			// AutoQueryExcel is a persisted user setting shared by the whole run, so its value is
			// kept here and restored in finally.
			bool kept = settings.AutoQueryExcel;
			try
			{
				using (var book = new Workbook())
				{
					book.Worksheets[0].Name = "Collars";
					// Cells are zero-based, so [2,2] is C3 on Collars and [4,3] is D5 on Assays;
					// each sheet only needs some content.
					book.Worksheets[0].Cells[2, 2].Value = CellValue.FromObject(1.0);
					Worksheet second = book.Worksheets.Add("Assays");
					second.Cells[4, 3].Value = CellValue.FromObject(2.0);
					book.SaveDocument(path);
				}
				// Switched on after the file is written, so the panel built below queries the
				// workbook as it opens, and its CommandText must still be the layer's stored
				// range.
				settings.AutoQueryExcel = true;
				var manager = new SceneManager();
				var layer = new Layer(manager, "assays", manager.LayerSet, true) { ConnectionString = path, CommandText = "Assays!B2:C3" };
				var loader = new ExternalExcelLayerLoader { Layer = layer };
				using (var panel = Assert.IsType<ExternalExcelLayerLoaderUICtl>(LayerLoaderUIMaps.GetUI(loader)))
					Assert.Equal("Assays!B2:C3", panel.CommandText);
			}
			finally
			{
				settings.AutoQueryExcel = kept;
				// Saving the restored value keeps a failed assertion from leaving automatic
				// querying changed for later runs.
				settings.Save();
				File.Delete(path);
			}
		}
	}
}
