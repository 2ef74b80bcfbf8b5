/*
 * Static bridges notifying native dialog code when a ribbon command starts and finishes.
 */
namespace Bentley.MstnPlatformNET.Commands
{
	public sealed class MstnCommandHelper
	{
		public static void RibbonCommandExecuting()
		{
			Module1.mdlDialog_ribbonCommandExecuting();
		}

		public static void RibbonCommandExecuted()
		{
			Module1.mdlDialog_ribbonCommandExecuted();	
		}
	}
}
