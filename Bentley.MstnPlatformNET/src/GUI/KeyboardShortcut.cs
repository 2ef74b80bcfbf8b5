using System.Windows.Forms;


namespace Bentley.MstnPlatformNET.GUI
{
    /// <summary>
    /// .NET wrapper around native KeyboardShortcut implementation. Represents a command that is assigned to a Keyboard Shortcut.
    /// </summary>
    public class KeyboardShortcut
    {
        /// <ignore>
        internal unsafe KeyboardShortcut(global::KeyboardShortcut* nativeShortcut)
        {
            // Stores the native pointer only; nothing in this class frees it.
            m_shortcutNativeP = nativeShortcut;
        }

        #region MEMBERS

        unsafe global::KeyboardShortcut* m_shortcutNativeP;

        #endregion // MEMBERS
    }
}
