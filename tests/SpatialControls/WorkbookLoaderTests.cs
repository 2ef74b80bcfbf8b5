/*
 * Saves a one-sheet workbook to a temporary xlsx file, points a layer at a sheet range and edits
 * that range through the loader's panel. The panel's Save writes the range back to the layer, and
 * Load then fills the layer's DataTable from the saved range. A range on a missing sheet is
 * reported through the loader's Error after Load returns.
 */
using System;
using System.Data;
using System.IO;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using DevExpress.Spreadsheet;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's workbook layer panel over 040's ExternalExcelLayerLoader, on a layer and a workbook made here.</summary>
	[Collection("WinForms")]
	public class WorkbookLoaderTests
	{
		[Fact]
		public void RangeChosenInThePanelIsLoadedAsTheLayersRecords()
		{
			// A GUID in the name keeps runs apart; the finally block deletes the file.
			string path = Path.Combine(Path.GetTempPath(), "sc7-" + Guid.NewGuid().ToString("N") + ".xlsx");
			try
			{
				using (var book = new Workbook())
				{
					Worksheet sheet = book.Worksheets[0];
					sheet.Name = "Holes";
					object[,] cells = { { "Hole", "X", "Y" }, { "H1", 100.5, 200.0 }, { "H2", 110.0, 205.0 } };
					for (int r = 0; r < 3; r++)
						for (int c = 0; c < 3; c++)
							sheet.Cells[r, c].Value = CellValue.FromObject(cells[r, c]);
					book.SaveDocument(path);
				}
				var manager = new SceneManager();
				// CommandText names a sheet and a cell range; A1:C3 covers the header row plus two
				// data rows.
				var layer = new Layer(manager, "holes", manager.LayerSet, true) { Description = "holes", ConnectionString = path, CommandText = "Holes!A1:C3" };
				var loader = new ExternalExcelLayerLoader { Layer = layer };
				using (var panel = Assert.IsType<ExternalExcelLayerLoaderUICtl>(LayerLoaderUIMaps.GetUI(loader)))
				{
					Assert.Equal("Holes!A1:C3", panel.CommandText);
					// Narrowing the range to A1:C2 leaves the header and one data row, so the
					// loaded table has 1 row.
					panel.CommandText = "Holes!A1:C2";
					Assert.True(panel.Save());
				}
				Assert.Equal("Holes!A1:C2", layer.CommandText);
				loader.Load();
				Assert.Null(loader.Error);
				var table = Assert.IsType<DataTable>(layer.Data);
				// Numeric cells load as a double column, so 100.5 compares equal as a double.
				Assert.Equal(typeof(double), table.Columns["X"].DataType);
				Assert.Equal(1, table.Rows.Count);
				Assert.Equal("H1", table.Rows[0]["Hole"]);
				Assert.Equal(100.5, table.Rows[0]["X"]);

				// Load does not throw for a sheet that is not in the workbook; it reports the
				// problem through Error instead.
				layer.CommandText = "Collars!A1";
				loader.Load();
				Assert.Contains("no sheet Collars", loader.Error.Message);
			}
			finally
			{
				File.Delete(path);
			}
		}
	}
}
