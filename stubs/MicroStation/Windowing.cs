// Stand-in for outside code: the CAD host's window-docking namespace (Bentley.Windowing): the dock location that 006's feature aspects
// name, and the docking frame's content and listener interfaces that 050's dockable window implements.
namespace Bentley.Windowing
{
    public enum DockLocation
    {
        Left,
        Right,
        Top,
        Bottom
    }
}

namespace Bentley.Windowing
{
    /// <summary>Content of a host docking frame; closing it closes the frame's form.</summary>
    public class WindowContent
    {
        public WindowContent(System.Windows.Forms.Form form) { Form = form; }
        public System.Windows.Forms.Form Form { get; }
        public void Close() { Form.Close(); }
    }

    public class ContentCloseEventArgs : System.ComponentModel.CancelEventArgs { }
    public delegate void ContentCloseEventHandler(object sender, ContentCloseEventArgs e);
}

namespace Bentley.Windowing.Docking
{
    public enum AutoHideState { Collapsed, Expanded }

    public interface IDockChangeListener
    {
        void OnDocking(System.Windows.Forms.Control newParent, System.Windows.Forms.DockStyle where);
        void OnDocked(System.Windows.Forms.Control newParent, System.Windows.Forms.DockStyle where);
        void OnUndocking(System.Windows.Forms.Control newParent);
        void OnUndocked(System.Windows.Forms.Control newParent);
        void OnParentClosing(System.ComponentModel.CancelEventArgs e);
    }

    public interface IAutoHideListener
    {
        void OnAutoHideChanging(AutoHideState autoHideState);
        void OnAutoHideChanged(AutoHideState autoHideState);
        bool IsAutoHideAllowedToExpand();
        bool IsAutoHideAllowedToCollapse();
    }

    public interface IFocusListener { void SetFocus(); void RemoveFocus(); }
}
