using System;

namespace Bentley.MstnPlatformNET.Diagnostics
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A class for providing process information when MicroStation calls a managed dll.
    /// MicroStation makes C# .NET calls from multiple threads. So MicroStation .NET SDK
    /// users need a way to determine if .NET calls from MicroStation are on the MicroStation UI
    /// thread or on other utility threads. MicroStation does not provide external API access to
    /// these threads but does offer some mechanism for thread ids and here we use those mechanisms
    /// to provide an SDK user a way of knowing if a MicroStation .NET method call is made from the
    /// MicroStation UI thread.
    /// </summary>
    public partial class ProcessInformation
    {
        private ProcessInformation() { }

        /// <summary>
        /// This is the Win32 thread id, not the managed thread id, because the main thread id from
        /// ustation.dll is an OS id.
        /// </summary>
        [DllImport("kernel32", CharSet = CharSet.Unicode, PreserveSig = true, SetLastError = false)]
        static extern Int32 GetCurrentThreadId();
        [DllImport("ustation.dll", CharSet = CharSet.Unicode, PreserveSig = true, SetLastError = false, CallingConvention = CallingConvention.Cdecl)]
        static extern Int32 mdlWin32_getMainThreadId();

        /// <summary>
        /// These are filled by doStaticInitialization. Both the static constructor and each
        /// property call it.
        /// </summary>
        static bool s_isMicroStation;
        static int s_mainMicroStationThread;
        static bool s_setStatics;

        static ProcessInformation()
        {
            doStaticInitialization();
        }

        /// <summary>
        /// Returns true if the current process is MicroStation, but not MicroStation Geographics Validation.
        /// </summary>
        public static bool IsMicroStation
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                doStaticInitialization();
                return s_isMicroStation;
            }
        }

        /// <summary>
        /// Returns true if the current process is MicroStation, but not MicroStation Geographics
        /// Validation and the current thread is the UI thread in MicroStation.
        /// </summary>
        public static bool IsMicroStationMainThread
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                doStaticInitialization();
                // Outside MicroStation the answer is always false, and thread ids are never
                // compared.
                if (!s_isMicroStation)
                    return false;
                return GetCurrentThreadId() == s_mainMicroStationThread ? true : false;
            }
        }
    }
}
