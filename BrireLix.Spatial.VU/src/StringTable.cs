/// <summary>
/// Lookup of this assembly's hidden strings (called as apa and Get). The table and its decoder
/// are not in the sources, so nothing is decoded: each id comes back marked as such, as "_" and
/// the id's unsigned value (a form that also stands as an XML element or attribute name). The
/// texts, element and attribute names it stands for are lost (README lists the jobs this touches).
/// </summary>
internal static class StringTable
{
	internal static string apa(int id) => "_" + unchecked((uint)id);

	internal static string Get(int id) => apa(id);
}
