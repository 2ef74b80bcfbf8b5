/// <summary>
/// Lookup of this assembly's hidden strings (called as cg). The table and its decoder are not in the sources, so nothing is
/// decoded: each id comes back marked as such, as "_" and the id's unsigned value. The texts (control names, captions,
/// resource names) are lost.
/// </summary>
internal static class StringTable
{
	internal static string cg(int id) => "_" + unchecked((uint)id);
}
