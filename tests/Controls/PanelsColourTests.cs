using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.VU.Colours;
using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>
	/// The palette editor's colour list (ucColourList, as frmColours shows it through IucColour) on a
	/// form under Xvfb: it draws the set's swatches row by row and a press picks the swatch under it.
	/// </summary>
	[Collection("PanelsWinForms")]
	public class PanelsColourTests
	{
		private sealed class PanelsPressableColourList : ucColourList
		{
			public void Press(int x, int y) => OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, x, y, 0));
		}

		[Fact]
		public void ColourListDrawsSwatchesAndPicksThePressedOne()
		{
			var set = new ColorSet();
			set.Clear();
			set.Add(Color.Red);
			set.Add(Color.Lime);
			set.Add(Color.Blue);
			set.Add(Color.Yellow);
			set.Add(Color.Magenta);
			using (var form = new Form { ClientSize = new Size(200, 120), ShowInTaskbar = false })
			{
				// 200 pixels hold four 32-pixel swatches with 10-pixel gaps per row, so the fifth starts row two.
				var list = new PanelsPressableColourList { Bounds = new Rectangle(0, 0, 200, 120) };
				form.Controls.Add(list);
				form.Show();
				IucColour view = list;
				view.Colors = set;

				using (var bmp = new Bitmap(200, 120))
				{
					list.DrawToBitmap(bmp, new Rectangle(0, 0, 200, 120));
					Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(26, 26).ToArgb());
					Assert.Equal(Color.Blue.ToArgb(), bmp.GetPixel(110, 26).ToArgb());
					Assert.Equal(Color.Yellow.ToArgb(), bmp.GetPixel(152, 26).ToArgb());
					Assert.Equal(Color.Magenta.ToArgb(), bmp.GetPixel(26, 68).ToArgb());
				}

				list.Press(115, 20);
				Assert.Equal(2, view.ActiveIndex);
				list.Press(20, 60);
				Assert.Equal(4, view.ActiveIndex);
				// A press in the gap between swatches picks nothing.
				list.Press(47, 20);
				Assert.Equal(-1, view.ActiveIndex);
			}
		}
	}
}

namespace BrireLix.Tests.Controls
{
	/// <summary>The layer panel's mini map is a second scene: without a licence it is refused like the scene itself.</summary>
	[Collection("PanelsWinForms")]
	public class PanelsMiniMapTests
	{
		[Fact]
		public void MiniMapStaysBehindTheSceneLicence()
		{
			Assert.Throws<System.ComponentModel.LicenseException>(() => new ucMiniMap());
		}
	}
}
