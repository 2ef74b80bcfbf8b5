namespace BrireLix.Spatial.SqlServer
{
    /// <summary>
    /// Interpolates and produces a fit to a generalized set of points
    /// between four points.  These algorithms use the Catmull-Rom spline
    /// to do the interpolation.  The Catmull-Rom spline maps a continuous curve
    /// through a set of points p1,p2,p3 and p4
    /// </summary>
    public class Spline
    {
        private double _A;
        private double _B;
        private double _C;
        private double _D;
        
        /// <summary>
        /// Create a spline interpolating between point 2 and 3 through
        /// the a curve that passes though points 1 and 4
        /// </summary>
        /// <param name="par1">Value at t=-1 (value 1)</param>
        /// <param name="par2">Value at t=0 (value 2)</param>
        /// <param name="par3">Value at t=1 (value 3)</param>
        /// <param name="par4">value at t=2 (value 4)</param>
        /// <param name="tension">Defaults to 0 (Catmull-Rom spline). Represents the tension on the spline as a value between -1 and 1.
        /// Essentially, the closer this value is to -1, the looser and closer to straight lines the spline is, and the closer
        /// the value is to 1, the tighter the spline is</param>
        public Spline(double par1, double par2, double par3, double par4, double tension = 0.0)
        {
            // With tension 0 this gives a = 0.5, the standard Catmull-Rom weight; with tension 1,
            // a = 0, so the curve between par2 and par3 becomes a cubic with zero end slopes.
            double a = (1 - tension) / 2;

            // The coefficients of the cubic in t. At t=0 the value is par2 (the D term), and at
            // t=1 the sum A+B+C+D reduces to par3, so the curve passes through both middle values.
            _A = -par1*a + par2*(2-a) + par3*(a-2) + par4*a;
            _B = par1*2*a + par2*(a-3) + par3*(3-2*a) - par4*a;
            // The slope at t=0 is a*(par3-par1); for example, with par1=0, par3=2 and a=0.5 the
            // slope is 1.
            _C = -par1*a + par3*a;         // c coefficent in polynomial form.

            _D = par2;         // d coefficient in polynomial form.
        }

        /// <summary>
        /// Evaluate the spline at a given parameter
        /// </summary>
        /// <param name="t">The parameter to evaluate the spline curve at</param>
        /// <returns>The value at t</returns>
        public double Eval(double t)
        {
            // Horner form, so only three multiplications are needed. The value is meaningful for t
            // in [0,1]; outside that range it extrapolates.
            return ((_A*t+_B)*t + _C)*t + _D;
        }
    }
}
