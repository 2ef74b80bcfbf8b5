// Stand-in for DevExpress WPF's docking (outside code, not served): panels are content controls stacked in
// groups; nothing docks or floats.
using System.Windows;
using System.Windows.Controls;

namespace DevExpress.Xpf.Docking
{
    public class DockLayoutManager : ContentControl { }

    public class LayoutGroup : StackPanel
    {
        public GridLength ItemWidth { get; set; }
    }

    public class LayoutPanel : ContentControl
    {
        public object Caption { get; set; }
    }
}
