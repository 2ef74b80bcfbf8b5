/*
 * Holds an integer Number together with a PointF Point.
 */
using System.Drawing;
namespace BrireLix.Spatial.VU
{
	internal struct CoordsError
	{
		public int Number;
		public PointF Point;
	}
}
