using System;

namespace BrireLix.Spatial
{
    /// <summary>
    /// Delegate evaluates the grade given a location and grid cell block size
    /// </summary>
    /// <param name="point">The center of the block cell</param>
    /// <param name="dx">The size of the block in the X dimension</param>
    /// <param name="dy">The size of the block in the Y dimension</param>
    /// <param name="dz">The size of the block in the Z dimension</param>
    /// <param name="density">The normal density of the rock used for calculating tonnages</param>
    /// <param name="grades">An array of grades representing the original ore grades for the variable</param>
    /// <returns>Array of grades</returns>
    public delegate double[] PointEvaluatorDelegate(ref SPoint3D point, double dx, double dy, double dz, double density, double[] grades);
}
