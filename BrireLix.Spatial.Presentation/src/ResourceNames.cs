namespace BrireLix.Spatial.Presentation
{
    /// <summary>
    /// The control's message texts (dxSpatialScene names Resources.ResourceNames.X). Their resource file is not in the
    /// sources, so each text is its resource name, as in 031's Resources.
    /// </summary>
    internal static class Resources
    {
        internal static class ResourceNames
        {
            internal const string ErrorCaption = nameof(ErrorCaption);
        }
    }
}
