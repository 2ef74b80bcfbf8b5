using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.Controls.Commands;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SpatialControls
{
	/// <summary>
	/// The map tilers (031 Tiler/MultiTiler, TileItem) and 026's tile window. A tile's extent and image come from the capture scene the
	/// tiler builds from its SpatialVUScene, which is licensed: only what runs before it is tested here (tile numbers, quad keys, level
	/// scales, the window's own checks).
	/// </summary>
	[Collection("WinForms")]
	public class TilerTests
	{
		[Fact]
		public void TilesAreNumberedByTheQuadKeyOfTheirZoomLevel()
		{
			var tiler = new MultiTiler { TopScale = 100000 };
			tiler.CurrentZoomLevel = 3;
			Assert.Equal(25000, tiler.Tiler.Scale);

			TileItem tile = tiler.GenerateTiles("3,5").Single();
			Assert.Equal(3, tile.Nx);
			Assert.Equal(5, tile.Ny);
			Assert.Equal(3, tile.ZoomLevel);
			// One digit a level, x bit + 2 * y bit, the key the tile layer loaders look tiles up by.
			Assert.Equal("213", tile.QuadKey);
			Assert.Equal(BingTileSystem.TileXYToQuadKey(3, 5, 3), tile.QuadKey);
			Tiler.DecodeQuadKey(tile.QuadKey, out int x, out int y, out int depth);
			Assert.Equal((3, 5, 3), (x, y, depth));

			// A level below one is ignored: the tiles keep the level set before.
			tiler.CurrentZoomLevel = 0;
			Assert.Equal("003", tiler.GenerateTiles("1,1").Single().QuadKey);

			Assert.Throws<ApplicationException>(() => tiler.GenerateTiles("1;2").ToList());
			Assert.Throws<ArgumentException>(() => Tiler.DecodeQuadKey("214", out x, out y, out depth));
		}

		[Fact]
		public void GenerateTilesOpensOneTileWindowThatAsksForATableFirst()
		{
			var manager = new SceneManager();
			var messages = new List<string>();
			var closer = new Timer { Interval = 50 };
			closer.Tick += (s, e) =>
			{
				foreach (Form box in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
				{
					messages.Add(string.Join(" ", box.GetType().GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
						.Where(f => f.FieldType == typeof(string)).Select(f => f.GetValue(box))));
					box.Close();
				}
			};
			closer.Start();
			try
			{
				new GenerateTilesCommand { Manager = manager };
				new GenerateTilesCommand { Manager = manager };
				frmTile form = Application.OpenForms.OfType<frmTile>().Single();
				try
				{
					form.Controls.Find("txtTable", true).Single().Text = " ";
					var generate = form.Controls.Find("cmdGenerate", true).Single();
					typeof(Control).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(generate, new object[] { EventArgs.Empty });
					Application.DoEvents();
					Assert.True(messages.Any(m => m.Contains("Please enter a table name")), string.Join("|", messages) + "#" + messages.Count);
					Assert.Equal("tpOutput", ((TabControl)form.Controls.Find("tabMain", true).Single()).SelectedTab.Name);
				}
				finally
				{
					form.Close();
					form.Dispose();
				}
			}
			finally
			{
				closer.Dispose();
			}
		}
	}
}
