namespace BrireLix.Properties
{
	/// <summary>The texts the task resources dialog asks with (its resource file is not in the sources; written plainly).</summary>
	internal static class Resources
	{
		internal static string ConfirmDeleteResourceUsage => "Delete the selected resource usage?";
		internal static string Confirmation => "Confirmation";
	}
}
