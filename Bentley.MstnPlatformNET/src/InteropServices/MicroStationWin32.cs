using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Bentley.MstnPlatformNET.InteropServices
{
    /// <summary>
    /// Structure that implements IWin32Window with the Handle 
    /// to the currently running MicroStation process
    /// </summary>
    public class MicroStationWin32 : IWin32Window
        {

        /// <summary>
        /// this constructor sets up the handle to the Process
        /// being used by MicroStation
        /// </summary>
        public MicroStationWin32()
            {
            // The process is captured once; the handle itself is read through it on each get.
            currentProcess = Process.GetCurrentProcess();
            }

        private Process currentProcess = null;

        /// <summary>
        /// exposes the handle of the MicroStation process
        /// </summary>
        public virtual IntPtr Handle
            {
            get
                {
                IntPtr handle = new IntPtr();
                // The main window handle of the process is returned; it can be IntPtr.Zero when no
                // main window exists.
                handle = currentProcess.MainWindowHandle;
                return handle;
                }
            }
        }
    }
