/*
 * Samples a 3D curve by sliding a four-point window along the control points, building one
 * Spline3D segment per position and evaluating it at curveRes even steps. With zero, one or two
 * points no curve is built and the points are returned as given.
 */
using System.Collections.Generic;
using System.Drawing;


namespace BrireLix.Spatial
{
    #region Class Spline3D

    /// <summary>
    /// Represents a 3D spline object.
    /// </summary>
    public partial class Spline3D
    {
        #region Methods
        
        // Iterate over all points in the equivalent polygon.
        private static IEnumerable<SPoint3D> GetPoints(IList<SPoint3D> controlPoints, Color color, int curveRes)
        {
            int count = controlPoints.Count;
            if (count == 0)
                yield break;
            if (count == 1)
            {
                yield return controlPoints[0];
                yield break;
            }
            if (count == 2)
            {
                yield return controlPoints[0];
                yield return controlPoints[1];
                yield break;
            }
            // When the ends match within 1e-06 the curve is closed: the point before the last
            // starts the curve and point 1 finishes it.
            bool closed = controlPoints[0].PracticallyEqual(controlPoints[count - 1], 1e-06);
            SPoint3D ip = controlPoints[0];
            SPoint3D a = controlPoints[0];
            SPoint3D b = controlPoints[1];
            SPoint3D c = controlPoints[2];
            if (closed)
                ip = controlPoints[count - 2];
            for (int region = 2; region <= count; region++)
            {
                Spline3D spl = new Spline3D(ip, a, b, c, color);
                for (int s = 0; s < curveRes; s++)
                {
                    // A curveRes of zero or less yields no samples, which leaves only the final
                    // point.
                    yield return spl.Eval((double)s / curveRes);
                }
                // Now rotate the master set of control points.
                ip = a;
                a = b;
                b = c;
                // On an open curve c keeps the last point for the final segment, so that end point
                // repeats in the window.
                if (region < count - 1)
                    c = controlPoints[region + 1];
                else if (closed)
                    c = controlPoints[1];
            }
            // Always draw last curve to its end.
            yield return controlPoints[count - 1];
            yield break;
        }

        #endregion
    }

    #endregion
}
