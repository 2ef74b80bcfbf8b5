using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.IO.XML;
using Bentley.MstnPlatformNET.GUI;
using Bentley.MstnPlatformNET.InteropServices;
using MstnError = Bentley.MstnPlatformNET.InteropServices.ECDgnError.Status;

using Bentley.MstnPlatformNET.Localization;
using Bentley.UI.Attributes;
using Bentley.UI.Controls.WinForms;


using Bentley.MstnPlatformNET.Diagnostics;
namespace Bentley.MstnPlatformNET.WinForms
{
    /// <summary>
    /// Initial code for CPP to managed code bridge.
    /// </summary>
    partial class HookController
        {
        #region DLLImports


        [DllImport(dllName: "ustation.dll", SetLastError = false, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern Int32 mdlInput_sendKeyin(string keyin, Int32 literal, Int32 position, string taskID);

        // Hook Registration for WindowProc
        [DllImport(dllName: "ustation.dll", SetLastError = false, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        private static extern Int32 mdlWin32_setMainMessageFilter(MainMessageLoopFilter lpfn);

        [DllImport(dllName: "ustation.dll", SetLastError = false, ExactSpelling = false, CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Auto)]
        private static extern Int32 mdlSystem_setCurrMdlDesc(IntPtr newDescr);

        #endregion
        #region Mdl Resource Managment

        private static bool setDomainUnloadHandler = false;
        #endregion

        #region WindowProc

        private delegate Int32 MainMessageLoopFilter(
                System.IntPtr WindowHWND, Int32 MessageNumber,
                System.IntPtr WParam, System.IntPtr LParam,
                Int32 X, Int32 Y,
                Int32 handled);
        static private unsafe void* s_winformMdlInterface;
        /// <summary>
        /// Kept in a static field so the delegate stays reachable while the host holds its function
        /// pointer; a collected delegate would leave the native loop calling freed code.
        /// </summary>
        static private MainMessageLoopFilter m_hookProc;

        ///<summary>
        /// Install the Windows Message Hook
        ///</summary>
        internal static void SetMessageHook()
            {
            // Avoid doing this more than once from the same Thread.
            if (m_hookProc != null)
                return;
            // Run this only once from the MicroStation Thread
            if (!ProcessInformation.IsMicroStationMainThread)
                return;

            // Make sure we are listening to the Domain Unload event...
            SetDomainUnload();

            // The field is assigned before registration, so the delegate is referenced from the
            // moment the host receives it.
            m_hookProc = new MainMessageLoopFilter(MainMessageFilter);
            mdlWin32_setMainMessageFilter(m_hookProc);
            }
        
        /// <summary>
        /// Clear the Windows Message Hook
        /// </summary>
        internal static void ClearMessageHook()
            {
            // Avoid doing this more than once from the same Thread.
            if (m_hookProc == null)
                return;

            // The host is unregistered before the field is cleared, so the native loop never calls
            // a delegate that has lost its last reference.
            mdlWin32_setMainMessageFilter(null);
            m_hookProc = null;
            }

        /// <summary>
        /// Sets the Domain Unload Method
        /// </summary>
        internal static void SetDomainUnload()
            {
            // The unload handler is attached at most once per application domain; without this
            // guard every hook install would add another subscription.
            if (setDomainUnloadHandler)
                return;

            AppDomain appDomain = AppDomain.CurrentDomain;
            appDomain.DomainUnload += new System.EventHandler(currentDomain_DomainUnload);
            setDomainUnloadHandler = true;
            }


        /// <summary>
        /// Private so the class is used only through its static members.
        /// </summary>
        private HookController()
            {
            }
        /// <summary>
        /// On domain unload the hook is removed, so the host stops calling into a domain whose code
        /// is going away.
        /// </summary>
        private static void currentDomain_DomainUnload(object sender, EventArgs e)
            {
            ClearMessageHook();
            }

        /// <summary>
        /// Sets the host's current descriptor only when the control sits on an Adapter whose owner
        /// add-in implements IMdlAttributes; otherwise the current descriptor is left unchanged.
        /// </summary>
        private static void SetMdlDescriptorForControl(System.Windows.Forms.Control control)
            {
            Adapter adapter = control.FindForm() as Adapter;
            if (null != adapter) 
                {
                Bentley.Internal.MstnPlatformNET.IMdlAttributes mdlAttributes = adapter.OwnerAddIn as Bentley.Internal.MstnPlatformNET.IMdlAttributes;
                if (null != mdlAttributes)
                    mdlSystem_setCurrMdlDesc(mdlAttributes.GetMdlDescriptor());
                }
            }

        /// <summary>
        /// Main message loop Callback from C++ to .NET.
        /// </summary>
        /// <param name="WindowHWND">The HWND value of the destination window.</param>
        /// <param name="MessageNumber">The Windows message number being decoded.</param>
        /// <param name="WParam">The value of the WParam field in the native message.</param>
        /// <param name="LParam">The value of the LParam field in the native message.</param>
        /// <param name="X">The lower word of the LParam, cast to Int32 for convenience.</param>
        /// <param name="Y">The upper word of the LParam, cast to Int32 for convenience.</param>
        /// <param name="handled">non-zero if the native code has already called TranslateMessage or DispatchMessage.</param>
        private static Int32 MainMessageFilter(
                System.IntPtr WindowHWND, Int32 MessageNumber,
                System.IntPtr WParam, System.IntPtr LParam,
                Int32 X, Int32 Y,
                Int32 handled
                )
            {
            // Any non-zero value from native code counts as already handled; the pre-processor may
            // change it.
            bool bHandled = (handled != 0);

            // pass exceptions back to .NET excpetion processing machinery.
            try
                {
                PreProcessMessageHandler(WindowHWND, MessageNumber, WParam, LParam, X, Y, ref bHandled);
                }
            catch (System.Exception exception) 
                {
                // Exceptions must not unwind into the native message loop, so they are routed to
                // the Windows Forms thread exception handler instead.
                System.Windows.Forms.Application.OnThreadException(exception);
                }
            // Reports the possibly updated handled state back to the host as 1 or 0.
            return bHandled ? 1 : 0;
            }
        #endregion
        }
    }
