namespace BrireLix.Schedule.Core
{
	/// <summary>
	/// Lookup of this assembly's hidden strings (called as Get). The table and its decoder are not in the
	/// sources, so nothing is decoded: each id comes back marked as such, as "_" and the id's unsigned value
	/// (a form that also stands as an XML element or attribute name). The texts it stands for are lost.
	/// </summary>
	internal static class StringTable
	{
		internal static string Get(int id) => "_" + unchecked((uint)id);
	}
}
