using System;
using System.IO;
using System.Reflection;
using BrireLix.SelfExtractor;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.LayerLoaders;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using SpatialXL;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>
	/// 026's scene settings, projection and title bar panels, 032's bundle reader and 034's range loader panel, each made as
	/// its caller makes it: a set delay stays set, the built-in systems are listed whatever the saved list holds, showing a
	/// scene's state takes no focus, a file with no bundle is let go, saving the range keeps the layer's connection, and the
	/// add-in names a selection's columns past ZZ as Excel does.
	/// </summary>
	[Collection("WinForms")]
	public class ScenePropertiesStatsXLTests
	{
		[Fact]
		public void SceneSettingsKeepTheTooltipDelaySet()
		{
			using (var panel = new ucSceneProperties())
			{
				panel.ToolTipDelayMs = 500;
				Assert.Equal(500, panel.ToolTipDelayMs);
			}
		}

		[Fact]
		public void ProjectionPanelListsTheBuiltInSystemsWithNoSavedList()
		{
			var saved = BrireLix.Spatial.Controls.Properties.Settings.Default.StandardProjectionWKTs;
			BrireLix.Spatial.Controls.Properties.Settings.Default.StandardProjectionWKTs = null;
			try
			{
				using (var panel = new ucProjection())
				{
					panel.ProjectionWKT = CoordinateTransformation.GetdefaultSpatialReferenceSystemsDictionary()[32633];
					Assert.Equal(32633, panel.SelectedSRID);
				}
			}
			finally
			{
				BrireLix.Spatial.Controls.Properties.Settings.Default.StandardProjectionWKTs = saved;
			}
		}

		[Fact]
		public void TitleBarShowingItsSceneLeavesTheFocusedSceneAlone()
		{
			var manager = new SceneManager();
			SpatialVUScene own = BrireLix.Tests.SpatialVU.SceneTrackingTests.Scene(manager);
			SpatialVUScene other = BrireLix.Tests.SpatialVU.SceneTrackingTests.Scene(manager);
			manager.FocusedScene = other;
			using (var bar = new ucTitleBar())
			{
				bar.Scene = own;
				Assert.Same(other, manager.FocusedScene);
			}
		}

		[Fact]
		public void FileWithNoBundleIsLetGo()
		{
			string plain = Path.Combine(Path.GetTempPath(), "sfx-" + Guid.NewGuid().ToString("N") + ".txt");
			File.WriteAllText(plain, "no bundle here");
			try
			{
				Assert.Null(SelfExtractorUtils.GetEmbeddedDataStream(plain));
				using (new FileStream(plain, FileMode.Open, FileAccess.ReadWrite, FileShare.None)) { }
			}
			finally
			{
				File.Delete(plain);
			}
		}

		[Fact]
		public void RangePanelSaveKeepsTheLayersConnection()
		{
			var manager = new SceneManager();
			var loader = new ExcelLayerLoader();
			var layer = new Layer(manager, "xl", manager.LayerSet, true) { Loader = loader, ConnectionString = "Data Source=survey.xlsx" };
			loader.Layer = layer;
			var panel = (ILayerLoaderUI)loader.UIControl(false);
			panel.Save();
			Assert.Equal("Data Source=survey.xlsx", layer.ConnectionString);
			((IDisposable)panel).Dispose();
		}

		[Fact]
		public void SelectedColumnsPastZzAreNamedAsExcelNamesThem()
		{
			// A selection's column numbers are named for the layer overlap check: 703 follows ZZ.
			MethodInfo name = typeof(ThisAddIn).GetMethod("ColumnNameFromNumber", BindingFlags.NonPublic | BindingFlags.Static);
			Assert.Equal("ZZ", name.Invoke(null, new object[] { 702 }));
			Assert.Equal("AAA", name.Invoke(null, new object[] { 703 }));
			Assert.Equal("BAA", name.Invoke(null, new object[] { 1379 }));
		}
	}
}
