// The axis numbers the rotation editor shows and AffineTransform.RotateAboutAxis takes (0, 1, 2 = X, Y, Z).
namespace BrireLix.Spatial.Controls.AffineTransformEditors
{
	public static class AffineTransformHelpers
	{
		public enum Axis { X, Y, Z }
	}
}
