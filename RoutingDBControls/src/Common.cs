namespace RoutingDBControls
{
	/// <summary>
	/// The screens' text resources (Common.RM.GetString(name)). The resource file is not in the
	/// sources, so each lookup returns its own resource name.
	/// </summary>
	internal static class Common
	{
		internal static readonly NamedText RM = new NamedText();

		internal sealed class NamedText
		{
			public string GetString(string name) => name;
		}
	}
}
