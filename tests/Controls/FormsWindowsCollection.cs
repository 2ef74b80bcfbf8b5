using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>The 026 data-form and command tests open WinForms windows: they run alone, one at a time.</summary>
	[CollectionDefinition("ControlsWindows", DisableParallelization = true)]
	public class FormsWindowsCollection
	{
	}
}
