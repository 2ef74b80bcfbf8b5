namespace BrireLix.Spatial
{
    /// <summary>
    /// Structure defining a 2D matrix for coordinate rotation etc.
    /// </summary>
    public struct Matrix2D
    {
        /// <summary>
        /// The X,X coefficient.
        /// </summary>
        public double XX;
        /// <summary>
        /// The X,Y coefficient.
        /// </summary>
        public double XY;
        /// <summary>
        /// The Y,X coefficient.
        /// </summary>
        public double YX;
        /// <summary>
        /// The Y,Y coefficient.
        /// </summary>
        public double YY;

        public Matrix2D(double xx, double xy, double yx, double yy)
        {
            XX = xx;
            XY = xy;
            YX = yx;
            YY = yy;
        }

        /// <summary>
        /// Applys this matrix to X and Y to create a transformed coordinate.
        /// </summary>
        /// <param name="x">Initial X value.</param>
        /// <param name="y">Initial Y value.</param>
        /// <param name="ax">Transformed X value.</param>
        /// <param name="ay">Transformed Y value.</param>
        public void Apply(double x, double y, out double ax, out double ay)
        {
            // Treats (x,y) as a column vector: ax = XX*x + XY*y. For example, a 90 degree rotation
            // (0,-1,1,0) maps (1,0) to (0,1).
            ax = XX * x + XY * y;
            ay = YX * x + YY * y;
        }

        /// <summary>
        /// Inverts a matrix.
        /// </summary>
        /// <returns>The inverted matrix.</returns>
        /// <remarks>If the matrix cannot be inverted (e.g. singular or degenerate matrix) a SpatialVUException is thrown.</remarks>
        public Matrix2D Invert()
        {
            // This is the determinant. The inverse swaps the diagonal and negates the off-diagonal
            // terms, all divided by d; for example (2,0,0,4) inverts to (0.5,0,0,0.25).
            double d = XX * YY - XY * YX;
            // Only an exact zero is rejected, so nearly singular matrices still invert and may
            // give huge coefficients.
            if (d == 0) throw new SpatialVUException("Uninvertible 2D matrix");
            return new Matrix2D
            {
                XX = YY / d,
                XY = -XY / d,
                YX = -YX / d,
                YY = XX / d
            };
        }
    }
}
