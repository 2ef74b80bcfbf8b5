/// <summary>
/// Lookup of this assembly's hidden strings (called as gf and Get). The table and its decoder are not in
/// the sources, so nothing is decoded: each id comes back marked as such, as "_" and the id's
/// unsigned value. The captions, messages and names it stands for are lost (README lists the jobs).
/// </summary>
internal static class StringTable
{
	internal static string gf(int id) => "_" + unchecked((uint)id);

	internal static string Get(int id) => gf(id);
}
