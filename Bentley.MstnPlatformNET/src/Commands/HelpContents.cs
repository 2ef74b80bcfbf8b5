/*
 * Key-in command built on the fixed string HELPLOAD HELP CONTENTS.
 */
namespace Bentley.MstnPlatformNET.Commands
{
    // Help Contents command
    public class HelpContents : KeyinMstnCommand
    {
        public HelpContents() : base("HELPLOAD HELP CONTENTS")
        {
        }
    }
}
