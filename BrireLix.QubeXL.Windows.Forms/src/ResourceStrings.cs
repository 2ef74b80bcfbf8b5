/// <summary>
/// Lookup of this assembly's hidden strings (called as ResourceStrings.fu). The table and its decoder are not in the
/// sources, so nothing is decoded: each id comes back marked as such, as "_" and the id's unsigned value. The texts
/// it stands for are lost (README lists the jobs this touches).
/// </summary>
internal static class ResourceStrings
{
    internal static string fu(int id) => "_" + unchecked((uint)id);
}

/// <summary>
/// Lookup of this assembly's hidden strings (called as ResourceTexts.fu): as ResourceStrings, nothing is decoded;
/// each id comes back marked as such.
/// </summary>
internal static class ResourceTexts
{
    internal static string fu(int id) => "_" + unchecked((uint)id);
}
