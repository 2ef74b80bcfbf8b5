namespace Bentley.MstnPlatformNET.GUI
{
    using System;
    using System.Runtime.InteropServices;
    using System.Windows.Forms;

    /// <summary>
    /// .NET wrapper around native KeyboardShortcutsManager implementation. Manages the Keyboard Shortcuts within MicroStation.
    /// </summary>
    public class KeyboardShortcutsManager : IDisposable
    {
        /// <ignore>
        static KeyboardShortcutsManager s_instance = null;

        #region PRIVATE METHODS
        /// <summary>
        /// Use Instance, which creates the manager lazily on first read.
        /// </summary>
        private KeyboardShortcutsManager()
        {
        }

        /// <summary>
        /// Nothing is released; the manager holds no state of its own.
        /// </summary>
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
        }
        #endregion

        #region PUBLIC MEMBERS
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion

        #region PUBLIC PROPERTIES
        /// <summary>
        /// Returns the singleton instance of the Keyboard Shortcut
        /// </summary>
        public static KeyboardShortcutsManager Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new KeyboardShortcutsManager();
                
                return s_instance;
            }
        }
        
        /// <summary>
        /// Returns True if it is safe to call ProcessKey.
        /// </summary>
        public unsafe bool KeyboardShortcutsAvailable
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // Reports whether the current shortcut container's dialog is initialized. Check
                // this before calling ProcessKey.
                bool ret = Module1.systemShortcuts_useDialogInitialized((KeyboardShortcutContainer*)Module1.systemShortcuts_getCurrentContainer());
                GC.KeepAlive(this);
                return ret;
            }
        }
        #endregion

        #region PUBLIC METHODS
        /// <summary>
        /// Handles processing of Keyboard Input messages and see if they map to MS commands.
        /// </summary>
        /// <param name="keys">keys object that represents the message</param>
        /// <returns>returns true if it handled processing the input, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool ProcessKey(Keys keys)
        {
            bool ret;

            // MAPVK_VK_TO_VSC gives a scan code, so despite its name virtKey holds a scan code.
            // The value is 0 when no translation exists.
            int virtKey = (int)Module1.MapVirtualKeyW((UInt32)keys, 0/*MAPVK_VK_TO_VSC*/);
            
            // The scan code is matched against the current shortcut container.
            ret = Module1.rscContextMgrUseDialog_ProcessKey(Module1.systemShortcuts_getCurrentContainer(), virtKey);
            GC.KeepAlive(this);
            return ret;
        }
        #endregion
    }
}
