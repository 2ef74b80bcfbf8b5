/*
 * Signature for evaluating at a point, given dx, dy, dz, a density and a grade array, with the
 * point passed by ref.
 */
namespace BrireLix.Spatial.SqlServer {
public delegate double[] PointEvaluatorDelegate(ref SPoint3D point, double dx, double dy, double dz, double density, double[] grades);
}
