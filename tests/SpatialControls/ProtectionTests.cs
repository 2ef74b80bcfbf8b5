/*
 * Checks the file protection page and the SVU loader panel against real .svu files written to a
 * fresh temp folder. In the first test, a ucFileProtection page bound to a FieldList over the
 * source layer stores protection settings, and SVUFileLayerLoader.Save writes them into the file.
 * A second layer loading that file then carries the protection and shows it read-only in its
 * panel. After the file is saved again with a past expiry, the load is refused. The second test
 * checks that a column list in the panel's command text limits the columns loaded. Each test
 * deletes its folder recursively in finally.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Saving;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>026's file protection page and the SVU file loader panel, on a SceneManager and layers made here (the scene stays behind its licence check).</summary>
	[Collection("WinForms")]
	public class ProtectionTests
	{
		/// <summary>
		/// Two rows with a geometry, a numeric Grade and a string Hole; folder and holes.svu give
		/// saving and reloading the same file.
		/// </summary>
		private static Layer SvuLayer(SceneManager manager, string key, string folder)
		{
			var table = new DataTable(key);
			table.Columns.Add("Shape", typeof(Geometry));
			table.Columns.Add("Grade", typeof(double));
			table.Columns.Add("Hole", typeof(string));
			table.Rows.Add(new PointZ(new SPoint3D(0, 0, 0)), 2.0, "H1");
			table.Rows.Add(new PointZ(new SPoint3D(5, 5, 1)), 6.0, "H2");
			return new Layer(manager, key, manager.LayerSet, true) { Data = table, Description = key, ConnectionString = folder, CommandText = "holes.svu" };
		}

		[Fact]
		public void ProtectionPageWritesTheSavedFilesProtectionWhichItsPanelShowsAndWhoseExpiryRefusesTheLoad()
		{
			var manager = new SceneManager();
			string folder = Path.Combine(Path.GetTempPath(), "sc7-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				Layer source = SvuLayer(manager, "holes", folder);
				// The page writes its settings into this FieldList, and the same list is handed to
				// the loader's Save so they reach the file.
				var fields = new FieldList { DataSource = source };
				using (var page = new ucFileProtection { TargetFields = fields })
				{
					page.IsProtected = true;
					page.Attribution = "Survey dept";
					page.Expiry = DateTime.Today.AddYears(1);
					Assert.True(page.Save());
					// The file is written after page.Save, so it carries the protection just set.
					new SVUFileLayerLoader { Layer = source }.Save(folder, fields, "holes");

					// A separate layer with no data reads the file back, so the checks below see
					// only what the file held.
					Layer opened = new Layer(manager, "opened", manager.LayerSet, true) { ConnectionString = folder, CommandText = "holes.svu" };
					var loader = new SVUFileLayerLoader { Layer = opened };
					loader.Load();
					Assert.Null(loader.Error);
					Assert.Equal(2, ((DataTable)opened.Data).Rows.Count);
					Assert.True(opened.Protection.IsProtected);
					using (var panel = Assert.IsType<SVUFileLayerLoaderUICtl>(LayerLoaderUIMaps.GetUI(loader)))
					{
						// The protection button's private handler fills the panel's
						// ctlFileProtection; it shows the file's settings and is disabled, so the
						// loaded protection is not edited there.
						typeof(SVUFileLayerLoaderUICtl).GetMethod("btnProtection_Click", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(panel, new object[] { null, EventArgs.Empty });
						var shown = (ucFileProtection)typeof(SVUFileLayerLoaderUICtl).GetField("ctlFileProtection", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(panel);
						Assert.True(shown.IsProtected);
						Assert.Equal("Survey dept", shown.Attribution);
						Assert.False(shown.Enabled);
					}

					// Yesterday's expiry is saved into the file again, so the same loader's next
					// Load ends with an error whose message names the expiry; ?. turns a missing
					// error into a failed Contains.
					page.Expiry = DateTime.Today.AddDays(-1);
					Assert.True(page.Save());
					new SVUFileLayerLoader { Layer = source }.Save(folder, fields, "holes");
					loader.Load();
					Assert.Contains("expired", loader.Error?.Message);
				}
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}

		[Fact]
		public void SvuPanelsColumnListIsTheColumnsTheLoaderReads()
		{
			var manager = new SceneManager();
			string folder = Path.Combine(Path.GetTempPath(), "sc7-" + Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(folder);
			try
			{
				Layer source = SvuLayer(manager, "holes", folder);
				// Saved with no field list, so this file has no protection settings.
				new SVUFileLayerLoader { Layer = source }.Save(folder, null, "holes");
				Layer opened = new Layer(manager, "opened", manager.LayerSet, true) { ConnectionString = folder, CommandText = "holes.svu" };
				var loader = new SVUFileLayerLoader { Layer = opened };
				using (var panel = Assert.IsType<SVUFileLayerLoaderUICtl>(LayerLoaderUIMaps.GetUI(loader)))
				{
					// Text after the file name, comma separated, names the columns to read: the
					// loaded table then has only "geometry" and Hole, and Grade is left out.
					panel.CommandText = "holes.svu, Hole";
					Assert.True(panel.Save());
				}
				loader.Load();
				Assert.Null(loader.Error);
				var table = (DataTable)opened.Data;
				Assert.Equal(new[] { "geometry", "Hole" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
				Assert.Equal("H2", table.Rows[1]["Hole"]);
			}
			finally
			{
				Directory.Delete(folder, true);
			}
		}
	}
}
