using Xunit;

namespace BrireLix.Tests.Controls
{
	/// <summary>The panel and loader UI tests create WinForms controls: Mono's WinForms runs them one at a time, apart from other tests.</summary>
	[CollectionDefinition("PanelsWinForms", DisableParallelization = true)]
	public class PanelsWinFormsCollection { }
}
