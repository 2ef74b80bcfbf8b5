/*
 * Converts between System.Drawing.Color and SVUColor by copying A, R, G and B, and inverts the RGB
 * of a colour when it matches a background colour in RGB, ignoring alpha.
 */
using System.Drawing;

namespace BrireLix.Spatial
{
	public static class ColourExtensions
	{
		public static Color Color(this SVUColor svc)
		{
			return System.Drawing.Color.FromArgb(svc.A, svc.R, svc.G, svc.B);
		}

		public static SVUColor SVUColor(this Color col)
		{
			return BrireLix.Spatial.SqlServer.SVUColor.FromArgb(col.A, col.R, col.G, col.B);
		}

		public static Color Flip(this Color col)
		{
			// ~R & 0xff equals 255 - R, so 10 becomes 245; alpha is kept as it is.
			return System.Drawing.Color.FromArgb(col.A, ~col.R & 0xff, ~col.G & 0xff, ~col.B & 0xff);
		}

		public static bool Equal(this Color col, Color rhs)
		{
			return (col.R == rhs.R) && (col.G == rhs.G) && (col.B == rhs.B);
		}

		public static Color FlipIfEqual(this Color col, Color bg)
		{
			if (col.Equal(bg))
			{
				return col.Flip();
			}
			return col;
		}
	}
}
