using System.Windows.Forms;

namespace BrireLix.OfficeTools
{
    /// <summary>
    /// The floating window of a TaskPaneHost: holds the hosted control while the pane is hidden.
    /// </summary>
    public class HostForm : Form
    {
        private FormWindowState _lastState = FormWindowState.Normal;

        public HostForm()
        {
            ShowInTaskbar = false;
            Resize += (s, e) => { if (WindowState != FormWindowState.Minimized) _lastState = WindowState; };
        }

        public void AddControl(UserControl uc) { Controls.Add(uc); }
        public void RemoveControl(UserControl uc) { Controls.Remove(uc); }
        public bool ContainsControl(UserControl uc) { return Controls.Contains(uc); }

        /// <summary>The window state from before the form was minimised.</summary>
        public FormWindowState GetLastWindowState() { return _lastState; }
    }
}
