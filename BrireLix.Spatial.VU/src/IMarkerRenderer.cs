using System.Drawing;
using Point = System.Drawing.Point;
namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// this interface allows a class to provide rendering functionality to a marker style item
	/// </summary>
	public interface IMarkerRenderer
	{
		/// <summary>
		/// Draws a marker into rect and tests whether a point lands on it.
		/// </summary>
		void Draw(Graphics g, Rectangle rect, Marker marker);
		bool HitTest(Point pt, Marker marker);
	}
}
