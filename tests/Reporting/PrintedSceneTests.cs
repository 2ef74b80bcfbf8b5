using System;
using System.Drawing;
using BrireLix.Spatial;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.ViewRenderer;
using DevExpress.XtraPrinting;
using Xunit;

namespace BrireLix.Tests.Reporting
{
	/// <summary>
	/// The scene picture of a printed template is drawn by the printing renderer onto the page's graphics (Scene.Functions.PrintScene,
	/// behind the scene licence, hands it the scene's view): a layer's polygon lands inside the picture's area in its colour.
	/// </summary>
	public class PrintedSceneTests
	{
		[Fact]
		public void PrintingRendererDrawsThePolygonIntoThePicturesArea()
		{
			var square = new PolygonZ(new LineStringZ(new[] { new SPoint3D(0, 0, 0), new SPoint3D(10, 0, 0), new SPoint3D(10, 10, 0), new SPoint3D(0, 10, 0), new SPoint3D(0, 0, 0) }));
			var rp = new RenderProperties();
			rp.View.Center = new SPoint3D(5, 5, 0);
			RenderPropertyFunctions.GetWorldExtentsMetres(100, 100, rp.UPIX, rp.UPIY, out double ex, out double ey);
			rp.View.ViewScaleMetresPerPixel(20 * rp.UnitsPerMeter / ex);
			var ps = new PrintingSystemBase();
			ps.Graph.PageUnit = DevExpress.Drawing.DXGraphicsUnit.Pixel;
			using (var bm = new Bitmap(100, 100))
			{
				using (Graphics g = Graphics.FromImage(bm))
				using (var r = new XtraPrintingRenderer(rp, new GdiGraphics(g, ps), new RectangleF(0, 0, 100, 100), Color.White))
				{
					rp.ComputeView(100, 100, r);
					r.StartDraw(null);
					r.RenderAttributes = new RenderAttributes { Colour = SVUColor.FromArgb(255, 0, 0) };
					r.Draw(square);
					r.EndDraw();
				}
				Assert.Equal(Color.FromArgb(255, 0, 0).ToArgb(), bm.GetPixel(50, 50).ToArgb());
				// The view is twice the square's size: the page around it keeps the background.
				Assert.Equal(Color.White.ToArgb(), bm.GetPixel(5, 5).ToArgb());
			}
		}
	}
}
