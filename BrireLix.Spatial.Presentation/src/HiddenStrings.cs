/// <summary>
/// Lookups of this assembly's hidden strings (called as StringLookup.oh and bi.oh, the resource names of
/// IconSource and LocalizedResources). Their table and decoder are not in the sources, so nothing is
/// decoded: each id comes back marked as such ("#" and the id). The resource sets they name are not
/// in the sources either, so the icons they would give are blank.
/// </summary>
internal static class StringLookup
{
    internal static string oh(int id) => "#" + id;
}

internal static class bi
{
    internal static string oh(int id) => StringLookup.oh(id);
}
