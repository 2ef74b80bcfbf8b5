/*
 * Draws a marker as a filled, outlined ellipse inside its rectangle and hit-tests screen points
 * against that ellipse.
 */
using System;
using System.Drawing;
using Point = System.Drawing.Point;

namespace BrireLix.Spatial.VU
{
	public class EllipseMarkerRenderer : IMarkerRenderer
	{
		#region Variables
		private Color formfillcol = System.Drawing.Color.Red;
		private Color formbordercol = System.Drawing.Color.Black;
		private int formborderwidth;
		#endregion
		#region Constructor
		public EllipseMarkerRenderer()
		{
		}
		#endregion
		#region Properties
		public Color FillColour { get { return this.formfillcol; } set { this.formfillcol = value; } }
		public Color BorderColour { get { return this.formbordercol; } set { this.formbordercol = value; } }
		public int BorderWidth { get { return this.formborderwidth; } set { this.formborderwidth = value; } }
		#endregion
		#region IMarkerRenderer members
		public void Draw(System.Drawing.Graphics g, System.Drawing.Rectangle rect, Marker marker)
		{
			// Shrinks the rectangle by one pixel on each side, so a 10×10 rectangle at (0,0)
			// becomes 8×8 at (1,1).
			rect.Inflate(-1, -1);
			using (SolidBrush brush = new SolidBrush(this.formfillcol))
			{
				g.FillEllipse(brush, rect);
			}
			using (Pen pen = new Pen(this.formbordercol, this.formborderwidth))
			{
				g.DrawEllipse(pen, rect);
			}
		}

		public bool HitTest(System.Drawing.Point pt, Marker marker)
		{
			if (!marker.Rectangle.Contains(pt))
			{
				return false;
			}
			// The point is made relative to ScreenLocation, which the test treats as the ellipse
			// centre; x²/w² + y²/h² ≤ 0.25 is the ellipse with half-width and half-height
			// semi-axes, so with a width of 20, an offset of (10,0) gives 100/400 = 0.25, a hit on
			// the edge.
			pt = new Point((pt.X-marker.ScreenLocation.X), (pt.Y-marker.ScreenLocation.Y));
			return (Math.Pow(pt.X, 2)/Math.Pow(marker.Width, 2)+
				Math.Pow(pt.Y, 2)/Math.Pow(marker.Height, 2) <= 0.25);
		}
		#endregion
	}
}
