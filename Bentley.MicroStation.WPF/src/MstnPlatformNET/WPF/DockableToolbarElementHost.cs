/*
 * An ElementHost that puts WPF content into a Windows Forms control tree for one DockableToolbar,
 * whose reference it keeps in m_toolbar for as long as the host exists.
 */
using System.Windows;
using System.Windows.Forms;

namespace Bentley.MstnPlatformNET.WPF
    {
    class DockableToolbarElementHost : System.Windows.Forms.Integration.ElementHost
        {
        // members
        DockableToolbar m_toolbar;

        // operations
        public DockableToolbarElementHost (DockableToolbar toolbar)
            {
            try   
                {
                m_toolbar = toolbar;
                }
            catch
                {
                this.Dispose (true);
                }
            }
        }
    }
