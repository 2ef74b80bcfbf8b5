namespace BrireLix.Spatial.LayerLoaders
{
	/// <summary>
	/// Assembly attribute values that GlobalAssemblyInfo.cs names (the shared constants file is not in the sources).
	/// </summary>
	internal static class AssemblyConstants
	{
		internal const string CompanyName = "BrireLix Software Solutions";
		internal const string ProductNameSuffix = "BrireLix Spatial Layer Loaders";
		internal const string Copyright = "Copyright © BrireLix Software Solutions";
		internal const string Version = "1.0.0.0";
		internal const string FileVersion = "1.0.0.0";
		internal const string ProductVersion = "1.0.0.0";
	}
}
