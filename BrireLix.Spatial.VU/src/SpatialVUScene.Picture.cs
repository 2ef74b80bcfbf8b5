using System;
using System.Drawing;
using System.Linq;
using BrireLix.Spatial.ViewRenderer;

namespace BrireLix.Spatial.VU
{
	public partial class SpatialVUScene
	{
		/// <summary>
		/// The scene drawn to a picture of the given size and resolution (the dashboard's scene image, the clipboard copy):
		/// the visible layers through the scene's GDI renderer, with the view fitted to the picture at that resolution.
		/// The view and resolution of the scene itself are put back afterwards.
		/// </summary>
		public Image GetPicture(int widthPixels, int heightPixels, float dpiX, float dpiY)
		{
			double upix = RenderProps.UPIX, upiy = RenderProps.UPIY;
			var bm = new Bitmap(Math.Max(1, widthPixels), Math.Max(1, heightPixels));
			bm.SetResolution(dpiX, dpiY);
			try
			{
				RenderProps.UPIX = dpiX;
				RenderProps.UPIY = dpiY;
				RenderProps.ComputeView(bm.Width, bm.Height, new BinaryRenderer(RenderProps));
				var layers = Engine.LayerSet.ItemsPlusDescendentsReverse.Where(l => l.ActuallyVisible(sceneSettings)).ToList();
				using (Graphics g = Graphics.FromImage(bm))
					RenderLayers(layers, RenderProps, g, BackColor);
			}
			finally
			{
				RenderProps.UPIX = upix;
				RenderProps.UPIY = upiy;
				UpdateTransform();
			}
			return bm;
		}
	}
}
