// The halves of Utilities and ProcessInformation that the host's native bridge fills in the CAD program: here they take the
// running session from the host stand-in (stubs/MicroStation). The main thread id stays 0 (it is native).
using Bentley.Interop.MicroStationDGN;

namespace Bentley.MstnPlatformNET.InteropServices
{
    public partial class Utilities
    {
        static void doStaticInitialization()
        {
            if (s_setStatics) return;
            s_pApp = Application.Running;
            s_isMicroStation = s_pApp != null;
            s_setStatics = s_isMicroStation;
        }

        /// <summary>The running host's COM application (null outside the host).</summary>
        public static Application ComApp { get { doStaticInitialization(); return s_pApp; } }
    }
}

namespace Bentley.MstnPlatformNET.Diagnostics
{
    public partial class ProcessInformation
    {
        static void doStaticInitialization()
        {
            if (s_setStatics) return;
            s_isMicroStation = Application.Running != null;
            s_setStatics = s_isMicroStation;
        }
    }
}
