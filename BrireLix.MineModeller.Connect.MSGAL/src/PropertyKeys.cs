/// <summary>
/// Lookup of this assembly's hidden strings (called as PropertyKeys.ResolveString). The table and its decoder are not in the
/// sources, so nothing is decoded: each id comes back marked as such, as "_" and the id's unsigned value (the convention of
/// 031's StringTable). WKT_PROPERTY, the design-file property that holds the projection, is the id under which the other
/// version of MSGraphics (StringResolver.Resolve(-744877061)) reads it, marked the same way.
/// </summary>
internal static class PropertyKeys
{
    internal static readonly string WKT_PROPERTY = "_" + unchecked((uint)-744877061);

    internal static string ResolveString(int id) => "_" + unchecked((uint)id);
}
