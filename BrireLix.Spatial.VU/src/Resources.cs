namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// Message texts of the script loader. Their resource file is not in the sources, so each text
	/// is its resource name.
	/// </summary>
	internal static class Resources
	{
		internal static string PLFAIL => nameof(PLFAIL);
		internal static string PLFMES => nameof(PLFMES);
		internal static string PLFMT => nameof(PLFMT);
		internal static string PLNEX => nameof(PLNEX);
		internal static string PLUNKT => nameof(PLUNKT);
		internal static string SIDGRE => nameof(SIDGRE);
	}
}
