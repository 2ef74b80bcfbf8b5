/*
 * A 2x2 matrix for linear maps of plane coordinates, with application to a point and inversion.
 */
namespace BrireLix.Spatial.SqlServer
{
    public struct Matrix2D
    {
        public double XX;
        public double XY;
        public double YX;
        public double YY;

        public Matrix2D(double xx, double xy, double yx, double yy)
        {
            XX = xx;
            XY = xy;
            YX = yx;
            YY = yy;
        }

        /// <summary>
        /// The rows are (XX, XY) and (YX, YY). For example, XX 0, XY -1, YX 1, YY 0 maps (1, 0) to
        /// (0, 1).
        /// </summary>
        public void Apply(double x, double y, out double ax,out double ay)
        {
            ax = XX * x + XY * y;
            ay = YX * x + YY * y;
        }

        public Matrix2D Invert()
        {
            // Rejects only an exactly zero determinant. For XX 2, YY 4 and zero off-diagonals, the
            // determinant is 8 and the inverse has 0.5 and 0.25 on its diagonal.
            double det = XX * YY - XY * YX;
            if (det == 0)
            {
                throw new SpatialVUException("Uninvertible 2D matrix");
            }
            Matrix2D Result = new Matrix2D();
            Result.XX = YY / det;
            Result.XY = -XY / det;
            Result.YX = -YX / det;
            Result.YY = XX / det;
            return Result;
        }
        
    }
}
