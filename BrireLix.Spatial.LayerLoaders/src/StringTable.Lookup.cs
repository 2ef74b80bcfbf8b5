/// <summary>
/// Lookup of this assembly's hidden strings (called as GetString and el). The table and its decoder are not
/// in the sources (StringTable.cs holds only the decoder's fields and stays out of the build), so nothing is
/// decoded: each id comes back marked as such, as "_" and the id's unsigned value. The texts it stands for are
/// lost (the README lists the jobs this touches).
/// </summary>
internal static class StringTable
{
	internal static string GetString(int id) => "_" + unchecked((uint)id);

	internal static string el(int id) => GetString(id);
}
