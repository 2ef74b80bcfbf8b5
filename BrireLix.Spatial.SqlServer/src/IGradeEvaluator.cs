/*
 * Contract for a named evaluator that returns a double array for a geometry, in full or 2D form.
 * Density and dimension are passed by ref so the call can change them.
 */
namespace BrireLix.Spatial.SqlServer {
public interface IGradeEvaluator {
    string Name { get; }

    string[] GradeNames { get; }

    double DefaultDensity { get; set; }

    double ThicknessToUse { get; set; }

    double WidthToUse { get; set; }

    double DepthToUse { get; set; }

    double HeightToUse { get; set; }

    double[] Evaluate(Geometry geo, ref double density, ref double dimension);

    double[] Evaluate2D(Geometry geo, ref double density, ref double dimension);
}
}
