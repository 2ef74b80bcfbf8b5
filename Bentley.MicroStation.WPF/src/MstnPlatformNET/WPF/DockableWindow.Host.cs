// Stand-in for the host's side of 050 (the C++/CLI half of Bentley.MstnPlatformNET.WPF that did not ship): the base of the host's
// WPF windows and the attach step that puts a dockable window's content into 005's window adapter. The host program is not here:
// the adapter is a plain top-level form holding the content in an ElementHost.
using System;
using System.Windows;
using System.Windows.Input;
using Bentley.ResourceManagement;
using MSWF = System.Windows.Forms;

namespace Bentley.MstnPlatformNET.WPF
{
    public delegate void DockEventHandler(object sender, DockEventArgs e);

    /// <summary>A WPF window whose frame the host provides; the derived class decides how it is shown, hidden and closed.</summary>
    public abstract class HostedControl : Window
    {
        public new virtual bool Activate() => base.Activate();
        public new virtual void Close() { base.Close(); }
        public new virtual void Hide() { base.Hide(); }
        public new virtual void Show() { base.Show(); }
        public abstract void Detach();
        protected virtual bool AutoOpen { get; set; }
        protected virtual string AutoOpenKeyin { set { } }
    }

    internal struct DockableWindowHolder { }

    public partial class DockableWindow
    {
        /// <summary>
        /// Attaches the window to the add-in's lifetime under the given name: its content moves into an ElementHost on a
        /// 005 window adapter of the given size, whose form events come back as this window's activated/closing/closed events.
        /// </summary>
        public void Attach(IMatchLifetime addIn, string name, System.Drawing.Size size)
        {
            var content = Content as UIElement;
            Content = null;
            m_elementHost = new MSWF.Integration.ElementHost { Dock = MSWF.DockStyle.Fill, Child = content };
            m_dockableAdapter = new DockableAdapter(this) { ClientSize = size, Text = Title };
            m_dockableAdapter.Controls.Add(m_elementHost);
            m_dockableAdapter.Activated += ActivatedEventConverter;
            m_dockableAdapter.Deactivate += DeactivateEventConverter;
            m_dockableAdapter.FormClosing += ClosingEventConverter;
            m_dockableAdapter.FormClosed += ClosedEventConverter;
            m_windowContent = new Windowing.WindowContent(m_dockableAdapter);
            m_dockableAdapter.AttachAsTopLevelForm(addIn, true, name);
            // The WPF window itself is never shown (its form is), so the host completes its initialization on attach: OnInitialized
            // (where a window such as MineModellerWindow checks the licence) runs before the form can be shown.
            if (!IsInitialized)
            {
                BeginInit();
                EndInit();
            }
        }

        // The host handles its own function keys and undo/redo; this host has none to forward to.
        void KeyEventHandler(object sender, KeyEventArgs e) { }
        void UndoExecuted(object sender, ExecutedRoutedEventArgs args) { args.Handled = true; }
        void RedoExecuted(object sender, ExecutedRoutedEventArgs args) { args.Handled = true; }

        /// <summary>Centres an owned child window on the adapter's form once its native window exists.</summary>
        void CenterChildWindow(object sender, EventArgs e)
        {
            var child = (Window)sender;
            var bounds = m_dockableAdapter.Bounds;
            child.Left = bounds.Left + (bounds.Width - child.ActualWidth) / 2;
            child.Top = bounds.Top + (bounds.Height - child.ActualHeight) / 2;
        }
    }
}
