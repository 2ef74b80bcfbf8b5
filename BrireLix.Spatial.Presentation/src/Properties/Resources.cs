namespace BrireLix.Spatial.Presentation.Properties
{
    /// <summary>
    /// The part's image resources (their .resx is not in the sources): blank placeholders.
    /// </summary>
    internal static class Resources
    {
        internal static System.Drawing.Bitmap progress => new System.Drawing.Bitmap(100, 100);
    }
}
