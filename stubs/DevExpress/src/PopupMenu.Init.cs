// Stand-in for outside code (DevExpress WinForms): components the designers bracket with ISupportInitialize (011 workspace designer); nothing to defer here.
using System.ComponentModel;

namespace DevExpress.XtraBars
{
    public partial class PopupMenu : ISupportInitialize { void ISupportInitialize.BeginInit() { } void ISupportInitialize.EndInit() { } }
    public partial class BarAndDockingController : ISupportInitialize { void ISupportInitialize.BeginInit() { } void ISupportInitialize.EndInit() { } }
}
namespace DevExpress.Utils
{
    public partial class SvgImageCollection : ISupportInitialize { void ISupportInitialize.BeginInit() { } void ISupportInitialize.EndInit() { } }
}
