/*
 * Command holding an unparsed parameter string in CmdParameters. Its IsAllowed skips the feature
 * aspect check and returns the stored flag, which the base constructor sets to true.
 */
using System.Runtime.InteropServices;

namespace Bentley.MstnPlatformNET.Commands
{
    public class NamedMstnCommand : MstnCommand
    {
        private string m_unparsed;

        public string CmdParameters
        {
            set
            {
                this.m_unparsed = value;
            }
            get
            {
                return this.m_unparsed;
            }
        }

        public override bool IsAllowed
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return this.m_isAllowed;
            }
        }
    }
}
