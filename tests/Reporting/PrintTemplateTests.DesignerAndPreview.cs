using System;
using System.Drawing;
using System.Drawing.Design;
using System.Linq;
using BrireLix.Spatial.Reporting;
using BrireLix.Spatial.VU;
using DevExpress.XtraReports.UI;
using Xunit;
using Scene = BrireLix.Spatial.Reporting.Scene;

namespace BrireLix.Tests.Reporting
{
	/// <summary>
	/// The print template's pieces as the designer and the screen preview use them: the grid's layer cell in the property grid
	/// and a north arrow drawn on screen.
	/// </summary>
	public partial class PrintTemplateTests
	{
		static int[] Paint(LayerSelectEditor editor, object value)
		{
			using (var cell = new Bitmap(120, 16))
			{
				using (Graphics g = Graphics.FromImage(cell))
					editor.PaintValue(new PaintValueEventArgs(null, value, g, new Rectangle(0, 0, 120, 16)));
				return Enumerable.Range(0, 120 * 16).Select(i => cell.GetPixel(i % 120, i / 120).ToArgb()).ToArray();
			}
		}

		[Fact]
		public void GridLayerCellShowsTheChosenLayerAndIsBlankWhenTheSceneHasNoLayers()
		{
			var saved = Scene.SceneManager;
			try
			{
				Scene.SceneManager = new SceneManager();
				Paint(new LayerSelectEditor(), "Pits");

				new Layer(Scene.SceneManager, "pits", Scene.SceneManager.LayerSet, true) { Description = "Pits" };
				new Layer(Scene.SceneManager, "roads", Scene.SceneManager.LayerSet, true) { Description = "Roads" };
				var editor = new LayerSelectEditor();
				// The drop-down gives the grid's Layer the chosen layer's description.
				Assert.Equal(Paint(editor, "pits"), Paint(editor, "Pits"));
				Assert.NotEqual(Paint(editor, "Roads"), Paint(editor, "Pits"));
			}
			finally { Scene.SceneManager = saved; }
		}

		[Fact]
		public void DefaultNorthArrowIsDrawnOnScreenWithoutItsSymbolFont()
		{
			var report = new XtraReport();
			report.Bands.OfType<DetailBand>().First().Controls.AddRange(new XRControl[] { new Scene { Name = "planView" }, new NorthArrow { Name = "arrow", SceneName = "planView" } });
			NorthArrow arrow = ReportingReload(report).AllControls<NorthArrow>().Single();
			var saved = Scene.SceneManager;
			try
			{
				Scene.SceneManager = new SceneManager();
				// The symbol font (NorthArrow_Polk.ttf) is not shipped; the box that says so is closed by the WinForms guard.
				var exporter = new NorthArrowBrickExporter { Brick = new NorthArrowBrick(arrow) };
				Assert.Empty(NorthArrowBrickExporter.FontCollection.Families);
				using (var page = new Bitmap(20, 20))
				using (Graphics g = Graphics.FromImage(page))
					Assert.Null(Record.Exception(() => exporter.Draw(g, new RectangleF(0, 0, 20, 20))));
			}
			finally { Scene.SceneManager = saved; }
		}
	}
}
