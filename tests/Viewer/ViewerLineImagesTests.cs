using System.Data;
using System.Drawing;
using System.Linq;
using BrireLix.Spatial.SqlServer;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.Viewer
{
	/// <summary>
	/// The layer panel's picture of a line layer (Layer.GenerateThumbnail): a line style with images repeats them along the
	/// swatch's polyline (Layer.GetImageItems over device points, through ImagePolyline).
	/// </summary>
	public class ViewerLineImagesTests
	{
		[Fact]
		public void LineSwatchRepeatsTheStylesImageAlongItsLine()
		{
			var manager = new SceneManager();
			var table = new DataTable("roads");
			table.Columns.Add("Shape", typeof(Geometry));
			table.Rows.Add(Geometry.Parse("LINESTRING(0 0,10 10)"));
			var roads = new Layer(manager, "roads", manager.LayerSet, true) { Data = table, Description = "roads" };
			roads.DefaultColour = SVUColor.FromArgb(0, 0, 255);
			roads.BorderWidth = 0;
			roads.Dimension = GeoDataDimension.Line;
			var red = new Bitmap(8, 8);
			using (Graphics g = Graphics.FromImage(red)) g.Clear(Color.Red);
			// As an image read from a file (Mono gives a new bitmap no resolution, which the swatch divides by).
			red.SetResolution(96, 96);
			roads.DefaultImage = new ImageWrapper(red, string.Empty);
			roads.AlignImageAlongObject = true;

			int RedPixels()
			{
				using (Bitmap swatch = roads.GenerateThumbnail(60, 60))
					return Enumerable.Range(0, 60).Sum(x => Enumerable.Range(0, 60).Select(y => swatch.GetPixel(x, y)).Count(c => c.A > 128 && c.R > 128 && c.B < 128));
			}

			roads.ImageGap = 0;
			Assert.Equal(0, RedPixels());
			// One image every 3 mm along the swatch's line.
			roads.ImageGap = 3;
			Assert.True(RedPixels() > 16);
		}
	}
}
