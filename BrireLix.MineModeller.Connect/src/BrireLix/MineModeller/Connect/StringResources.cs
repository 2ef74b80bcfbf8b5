/// <summary>
/// Lookup of this assembly's hidden strings (called as StringResources.GetString). The table and its decoder are not in the
/// sources, so nothing is decoded: each id comes back marked as such, as "_" and the id's unsigned value (the convention of
/// 031's StringTable). The texts it stands for (captions, control names, the product name) are lost.
/// </summary>
internal static class StringResources
{
    internal static string GetString(int id) => "_" + unchecked((uint)id);
}
