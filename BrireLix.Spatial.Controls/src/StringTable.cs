/// <summary>
/// Lookup of this assembly's hidden strings (called as alp). The table and its decoder are not in
/// the sources, so nothing is decoded: each id comes back marked as such, as "_" and the id's
/// unsigned value (as 031's StringTable does). The texts it stands for are lost (README lists the jobs).
/// </summary>
internal static class StringTable
{
	internal static string alp(int id) => "_" + unchecked((uint)id);
}
