// Stand-in for DevExpress WPF's ribbon (outside code, not served): a window, and item containers on
// ItemsControl/ToolBar that hold the bar items; no ribbon rendering.
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace DevExpress.Xpf.Ribbon
{
    public class DXRibbonWindow : Window { }

    public enum RibbonStyle { Office2019 }

    public class RibbonControl : ItemsControl
    {
        public RibbonStyle RibbonStyle { get; set; }
        public Collection<object> PageHeaderItems { get; } = new Collection<object>();
    }

    public class RibbonDefaultPageCategory : ItemsControl { }

    public class RibbonPage : ItemsControl
    {
        public object Caption { get; set; }
    }

    public class RibbonPageGroup : ToolBar
    {
        public object Caption { get => Header; set => Header = value; }
    }

    public class BarButtonGroup : ItemsControl { }

    public class RibbonStatusBarControl : StatusBar
    {
        public Collection<object> LeftItems { get; } = new Collection<object>();
        public Collection<object> RightItems { get; } = new Collection<object>();
    }
}
