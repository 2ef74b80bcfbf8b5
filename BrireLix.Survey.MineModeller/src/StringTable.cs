/// <summary>
/// Lookup of this assembly's hidden strings (called as ip, Get and GetString). The table and its decoder
/// are not in the sources, so nothing is decoded: each id comes back marked as such, as "_" and the id's
/// unsigned value. The texts, field names and SQL they stand for are lost (README lists the jobs this touches).
/// </summary>
internal static class StringTable
{
	internal static string ip(int id) => "_" + unchecked((uint)id);

	internal static string Get(int id) => ip(id);

	internal static string GetString(int id) => ip(id);
}
