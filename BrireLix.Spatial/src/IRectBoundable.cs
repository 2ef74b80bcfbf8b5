/*
 * Lets a type report its extent as a single 2D RectangleF.
 */
using System.Drawing;

namespace BrireLix.Spatial
{
	public interface IRectBoundable
	{
		RectangleF Bounds();
	}
}
