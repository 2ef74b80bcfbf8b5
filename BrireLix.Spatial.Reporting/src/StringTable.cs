/// <summary>
/// Lookup of this assembly's hidden strings (called as fp). The table and its decoder are not in the sources, so
/// nothing is decoded: each id comes back marked as such, as "_" and the id's unsigned value. The texts (menu
/// captions, the designer images' resource names) are lost.
/// </summary>
internal static class StringTable
{
	internal static string fp(int id) => "_" + unchecked((uint)id);
}
