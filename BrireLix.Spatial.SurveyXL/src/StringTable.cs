/// <summary>
/// Lookup of this assembly's hidden strings (called as GetString and bv). The table and its decoder
/// are not in the sources, so nothing is decoded: each id comes back marked as such, as "_" and the id's
/// unsigned value. The texts, control names, setting and resource names they stand for are lost (README lists the jobs this touches).
/// </summary>
internal static class StringTable
{
	internal static string GetString(int id) => "_" + unchecked((uint)id);

	internal static string bv(int id) => GetString(id);
}
