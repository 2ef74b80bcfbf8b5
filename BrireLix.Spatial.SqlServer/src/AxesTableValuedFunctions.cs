/*
 * Yields a PointZ for each integer grid cell in the inclusive x, y and z ranges, mapped through
 * Axes.UnMapXYZ, with z varying fastest.
 */
using System.Collections.Generic;
using System.Collections;


namespace BrireLix.Spatial.SqlServer
{
	public static class AxesTableValuedFunctions
	{
		public static void SelectGridPoints(object obj, out Geometry ptz)
		{
			ptz = obj as PointZ;
		}


		public static IEnumerable Gridpoints(Axes axes, int xMin, int xMax, int yMin, int yMax, int zMin, int zMax)
		{
			for (int i = xMin; i <= xMax; i++)
			{
				for (int j = yMin; j <= yMax; j++)
				{
					for (int k = zMin; k <= zMax; k++)
					{
						yield return new PointZ(axes.UnMapXYZ(i, j, k));
					}
				}
			}
		}
	}
}
