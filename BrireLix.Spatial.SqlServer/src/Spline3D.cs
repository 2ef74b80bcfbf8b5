using System.Collections.Generic;

namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Interpolates and produces a fit to a generalized set of points
    /// between four points.  These algorithms use the Catmull-Rom spline
    /// to do the interpolation.  The Catmull-Rom spline maps a continuous curve
    /// through a set of points p1,p2,p3 and p4
    /// </summary>
    public partial class Spline3D
    {
        private Spline splineX;
        private Spline splineY;
        private Spline splineZ;

        /// <summary>
        /// Create a spline interpolating between point 2 and 3 through
        /// the a curve that passes though points 1 and 4
        /// </summary>
        /// <param name="p1">Value at t=-1 (value 1)</param>
        /// <param name="p2">Value at t=0 (value 2)</param>
        /// <param name="p3">Value at t=1 (value 3)</param>
        /// <param name="p4">value at t=2 (value 4)</param>
        /// <param name="tension">Defaults to 0 (Catmull-Rom spline). Represents the tension on the spline as a value between -1 and 1.
        /// Essentially, the closer this value is to -1, the looser and closer to straight lines the spline is, and the closer
        /// the value is to 1, the tighter the spline is</param>
        public Spline3D(SPoint3D p1, SPoint3D p2, SPoint3D p3, SPoint3D p4, double tension = 0.0)
        {
            splineX = new Spline(p1.X, p2.X, p3.X, p4.X, tension);
            splineY = new Spline(p1.Y, p2.Y, p3.Y, p4.Y, tension);
            splineZ = new Spline(p1.Z, p2.Z, p3.Z, p4.Z, tension);
        }

        /// <summary>
        /// Evaluate the spline at a given parameter
        /// </summary>
        /// <param name="t">The parameter to evaluate the spline curve at</param>
        /// <returns>The value at t</returns>
        public SPoint3D Eval(double t)
        {
            return new SPoint3D(splineX.Eval(t), splineY.Eval(t), splineZ.Eval(t));
        }

        /// <summary>
        /// Returns a set of points which lie on the catmull-rom cubic subspline
        /// through the specified set of points
        /// </summary> 
        /// <param name="pts">The points that this spline should pass through</param> 
        /// <param name="countPerSeg">The number of points wanted between each set of 
        ///     points as a fractional value</param> 
        /// <param name="tension">Defaults to 0 (Catmull-Rom spline). Represents the tension on the spline as a value between -1 and 1.
        /// Essentially, the closer this value is to -1, the looser and closer to straight lines the spline is, and the closer
        /// the value is to 1, the tighter the spline is</param>
        /// <returns>An enumeration of points which lie on the spline defined by the specified set of points
        /// and passing through each of the points in the specified list.</returns>
        public static IEnumerable<SPoint3D> Points(IList<SPoint3D> pts, int countPerSeg,double tension=0)
        {
            int iPt;
            // Runs from -2 so the first segment can use a mirrored point in front of pts[0]. At
            // least 2 points are needed: with 1 point pts[1] is out of range, and with 0 the final
            // line fails.
            for (iPt = -2; iPt < pts.Count; iPt++)
            {
                SPoint3D p1, p2, p3, p4;

                // Skips the -2 pass and the passes that would need p3 beyond the list end, so a
                // list of n points gives n-1 segments.
                if (iPt == -2 || iPt >= pts.Count - 2)
                    continue;

                if (iPt == -1)
                    p1 = pts[0] + (pts[0] - pts[1]);
                else
                    p1 = pts[iPt];

                p2 = pts[iPt + 1];
                p3 = pts[iPt + 2];

                // On the last segment, pts[iPt+2] is the final point, so a mirrored point past the
                // end is used in its place.
                if (iPt == pts.Count - 3)
                    p4 = pts[iPt + 2] + (pts[iPt + 2] - pts[iPt + 1]);
                else
                    p4 = pts[iPt + 3];

                Spline3D spline = new Spline3D(p1, p2, p3, p4, tension);


                // Each segment yields only its start point and the interior points (t < 1); with
                // countPerSeg 4 the samples are at 0, 0.25, 0.5 and 0.75, and the final point is
                // added once after the loop.
                for (int i = 0; i < countPerSeg; i++)
                {
                    yield return spline.Eval((double)i / (double)countPerSeg);
                }
            }
            yield return pts[pts.Count - 1];        
        
        }
    }
}
