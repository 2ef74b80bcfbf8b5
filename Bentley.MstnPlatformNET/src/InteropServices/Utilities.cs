using System;
using System.Runtime.InteropServices;
using Bentley.Interop.MicroStationDGN;
using Bentley.MstnPlatformNET.Diagnostics;

namespace Bentley.MstnPlatformNET.InteropServices
    {
    /// <summary>
    /// Various utilities for .Net applications which use MicroStation interop
    /// </summary>
    ///
    public partial class Utilities
        {
        #region private utilities
        [DllImport(dllName: "ustation.dll", SetLastError = false, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl)]
        private static extern Int32 mdlWin32_getMainThreadId();
        [DllImport(dllName: "AutomationDGN.dll", ExactSpelling = false)]
        unsafe private static extern Int32 autoDgnGetApplicationObject(void** appObject);
        [DllImport(dllName: "AutomationDGN.dll", ExactSpelling = false)]
        private static extern Int32 autoDgnDecrementReferenceCount();

        [DllImport(dllName: "kernel32.dll", EntryPoint = "GetCurrentThreadId", ExactSpelling = false, CharSet = CharSet.Auto, SetLastError = false)]
        private static extern Int32 GetCurrentThreadId();

        /// <summary>
        /// Static state shared by all callers and filled lazily by doStaticInitialization.
        /// </summary>
        static Bentley.Interop.MicroStationDGN.Application s_pApp = null;
        static bool s_isMicroStation = false;
        static int s_mainMicroStationThread;

        /// <summary>
        /// Set once the statics have been initialized, so later property reads skip the work.
        /// </summary>
        static private bool s_setStatics = false;

        /// <summary>
        /// Private constructor to prevent this class from being exposed
        /// </summary>
        private Utilities()
            {
            }

        #endregion

        /// <summary>
        /// Returns true if the current module is running within a specific MicroStation product.ustation
        /// </summary>
        public static bool IsMicroStation
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                // Initialization happens on first use rather than at type load.
                doStaticInitialization ();
                return s_isMicroStation;
                }
            }

        /// <summary>
        /// Returns true if the calling thread is the MicroStation main thread
        /// </summary>
        public static bool IsMicroStationMainThread
            {
            [return: MarshalAs (UnmanagedType.U1)]
            get
                {
                doStaticInitialization ();
                doStaticInitialization ();
                // Outside the host this is always false without comparing thread ids.
                if (s_isMicroStation)
                    return GetCurrentThreadId () == s_mainMicroStationThread;
                else
                    return false;
                }
            }
        };

    }
