/*
 * Drives the binary, markup and printing renderers through one StartDraw, Draw and EndDraw cycle
 * each, on a view that View sets up first. Binary and Gunzip let a test compare an uncompressed
 * stream byte for byte with a decompressed compressed one. That way the compression, cancel and
 * multipolygon cases are all checked against the same plain bytes. The markup test runs under a
 * German culture, whose decimal separator is a comma, to show numbers still come out with a point.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Text;
using System.Threading;
using BrireLix.Spatial;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.ViewRenderer;
using DevExpress.XtraPrinting;
using Xunit;

namespace BrireLix.Tests.Viewer
{
	/// <summary>
	/// The stream renderers (binary and markup) as a scene hands them a view, and the printing renderer drawing an image onto a page.
	/// </summary>
	public class ViewRendererTests
	{
		/// <summary>
		/// Closed ring, first point repeated last; its centre (5, 5) is the centre View uses.
		/// </summary>
		private static readonly Polygon Square = new Polygon(new LineString(new[] { new SPoint2D(0, 0), new SPoint2D(10, 0), new SPoint2D(10, 10), new SPoint2D(0, 10), new SPoint2D(0, 0) }));

		/// <summary>A view 20 units across centred on (5, 5), as the scene computes it for the renderer it draws through.</summary>
		private static RenderProperties View(RenderProperties rp, int width, int height, IViewRenderer renderer)
		{
			rp.View.Center = new SPoint3D(5, 5, 0);
			// The scale below is 20 times UnitsPerMeter over the horizontal extent ex, which spans
			// 20 units across the width.
			RenderPropertyFunctions.GetWorldExtentsMetres(width, height, rp.UPIX, rp.UPIY, out double ex, out double ey);
			rp.View.ViewScaleMetresPerPixel(20 * rp.UnitsPerMeter / ex);
			// Runs after centre and scale are set, so the transform it computes for this renderer
			// uses them.
			rp.ComputeView(width, height, renderer);
			return rp;
		}

		private static byte[] Binary(bool compress, Action<BinaryRenderer> draw)
		{
			var rp = new RenderProperties();
			// The MemoryStream output is what lets Binary cast it back and read every byte.
			var r = new BinaryRenderer(rp) { UseCompression = compress, OutputStream = new MemoryStream() };
			View(rp, 100, 100, r);
			// A fixed colour keeps compressed and plain runs writing the same content.
			r.RenderAttributes = new RenderAttributes { Colour = SVUColor.Red };
			draw(r);
			return ((MemoryStream)r.OutputStream).ToArray();
		}

		private static byte[] Gunzip(byte[] data)
		{
			using (var z = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
			using (var back = new MemoryStream())
			{
				// Reads to the end of the gzip data; a stream left incomplete would not match the
				// plain bytes.
				z.CopyTo(back);
				return back.ToArray();
			}
		}

		[Fact]
		public void BinaryRendererStreamsAreWholeAfterCancelAndCompression()
		{
			Action<BinaryRenderer> square = r => { r.StartDraw(null); r.Draw(Square); r.EndDraw(); };
			byte[] plain = Binary(false, square);
			Assert.NotEmpty(plain);
			// Equal after decompression means compression changes only the encoding.
			Assert.Equal(plain, Gunzip(Binary(true, square)));
			// A cancelled cycle draws nothing; the next one draws again.
			Assert.Equal(plain, Binary(false, r => { r.CancelDraw(); square(r); square(r); }));
			// A multipolygon of one polygon is written as that polygon is, closing marker included.
			Assert.Equal(plain, Binary(false, r => { r.StartDraw(null); r.Draw(new MultiPolygon(Square)); r.EndDraw(); }));
		}

		[Fact]
		public void MarkupRendererWritesInvariantNumbersAndWholeCompressedOutput()
		{
			CultureInfo culture = Thread.CurrentThread.CurrentCulture;
			// Under de-DE, 8.5 formatted with the current culture would read 8,5 and miss the
			// asserted text.
			Thread.CurrentThread.CurrentCulture = new CultureInfo("de-DE");
			try
			{
				// Each call builds its own renderer and view, so the plain and compressed outputs
				// are independent.
				string Markup(bool compress)
				{
					var rp = new RenderProperties();
					var r = new XAMLRenderer(rp) { UseCompression = compress, OutputStream = new MemoryStream() };
					View(rp, 100, 100, r);
					r.StartDraw(null);
					// A fractional size, so the decimal separator shows up in the output.
					using (var font = new Font(FontFamily.GenericSansSerif, 8.5f))
						r.DrawString("A", font, Color.Black, 0, 0, Color.Black, Color.White, new PointF(12.5f, 20), new PointF(1, 0), new PointF(0, 1), 0, Color.White);
					r.EndDraw();
					byte[] data = ((MemoryStream)r.OutputStream).ToArray();
					return Encoding.UTF8.GetString(compress ? Gunzip(data) : data);
				}
				string text = Markup(false);
				Assert.Contains("FontSize ='8.5'", text);
				Assert.Contains("Canvas.Left ='12.5'", text);
				Assert.Equal(text, Markup(true));
			}
			finally
			{
				// Restored so later tests on this thread keep their culture.
				Thread.CurrentThread.CurrentCulture = culture;
			}
		}

		[Fact]
		public void ScreenToWorldStaysFiniteWhenTheControlCollapses()
		{
			var rp = new RenderProperties();
			View(rp, 200, 100, new BinaryRenderer(rp));
			// Recomputes with a width of 0, as a collapsed control would report; the conversion
			// after it must still give finite coordinates.
			rp.ComputeView(0, 100, new BinaryRenderer(rp));
			SPoint3D p = rp.ScreenCoordsToWorld(10, 10);
			Assert.False(double.IsNaN(p.X) || double.IsInfinity(p.X) || double.IsNaN(p.Y), p.ToString());
		}

		[Fact]
		public void PrintingRendererDrawsAHalfTransparentImageOntoThePage()
		{
			var ps = new PrintingSystemBase();
			// Page units in pixels, so the 100 by 100 rectangle lines up with the bitmap.
			ps.Graph.PageUnit = DevExpress.Drawing.DXGraphicsUnit.Pixel;
			using (var image = new Bitmap(4, 4))
			using (var bm = new Bitmap(100, 100))
			{
				using (Graphics g = Graphics.FromImage(image)) g.Clear(Color.Blue);
				var rp = new RenderProperties();
				using (Graphics g = Graphics.FromImage(bm))
				using (var r = new XtraPrintingRenderer(rp, new GdiGraphics(g, ps), new RectangleF(0, 0, 100, 100), Color.White))
				{
					View(rp, 100, 100, r);
					r.Transparency = 0.5f;
					r.StartDraw(null);
					r.RenderAttributes = new RenderAttributes { Colour = SVUColor.Red };
					// The image spans 0 to 10 on both axes, so screen pixel (50, 50), the world
					// point (5, 5), falls inside it.
					r.Draw(new Image2D { BasePoint = new SPoint2D(0, 0), Vx = new SPoint2D(10, 0), Vy = new SPoint2D(0, 10), Image = image });
					r.EndDraw();
				}
				Color c = bm.GetPixel(50, 50);
				// Half blue over white blends to about (128, 128, 255), giving blue above 100 and
				// red below 200.
				Assert.True(c.B > 100 && c.R < 200, c.ToString());
			}
		}
	}
}
