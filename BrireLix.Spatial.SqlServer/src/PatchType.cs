namespace BrireLix.Spatial.SqlServer
{
    /// <summary>Part types of a shapefile MultiPatch record, as the shapefile format numbers them.</summary>
    public enum PatchType
    {
        TriangleStrip = 0,
        TriangleFan = 1,
        Outer = 2,
        InnerRing = 3,
        FirstRing = 4,
        Ring = 5
    }
}
