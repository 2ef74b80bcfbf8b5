namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// The layer operation that the parameter form (frmLayerOperations) is set up for and that the
    /// layer operation objects run when their worker starts.
    /// </summary>
    public enum OperationType
    {
        LayerFromSelected,
        Buffer,
        GeneralOperation,
        Clip,
        Contour,
        Drape,
        Voronoi,
        GridData,
        Distance,
        IntersectionJoin,
        MultiIntersection
    }
}
