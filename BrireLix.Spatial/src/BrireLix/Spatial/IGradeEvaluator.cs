namespace BrireLix.Spatial
{
    /// <summary>
    /// This interface visits each of the evaluator objects getting and setting values for the grids.  
    /// An evaluator is the object used to process a point to determine the grades and dimensions.  
    /// It may exist for grid or wireframe data.
    /// </summary>
    public interface IGradeEvaluator
    {
        /// <summary>
        /// The name of the evaluator object
        /// </summary>
        string Name { get; }
        /// <summary>
        /// The names of the grades that the evaluator will produce
        /// </summary>
        string[] GradeNames { get; }



        /// <summary>
        /// The density properties are settable so each evaluation can override the default.
        /// </summary>
        double DefaultDensity { get; set; }
        double ThicknessToUse { get; set; }
        double WidthToUse { get; set; }
        double DepthToUse { get; set; }
        double HeightToUse { get; set; }
        /// <summary>
        /// Evaluates the object in 3D space producing a grade and  dimension value(s) (tonnage)
        /// </summary>
        /// <param name="geo">The geometry to evaluate</param>
        /// <param name="density">The density of the rock</param>
        double[] Evaluate(Geometry geo, ref double density, ref double dimension);
        /// <summary>
        /// Evaluates the object in the X-Y dimension producing a grade and dimension value(s) (tonnage)
        /// </summary>
        /// <param name="geo">The geometry to evaluate</param>
        /// <param name="density">The desnity of the rock</param>
        /// <param name="dimension">Tonnages "dimension"</param>
        double[] Evaluate2D(Geometry geo, ref double density, ref double dimension);
    }
}
