// Stand-in for DevExpress layout items (outside code): designer code (026's connection panels) casts each
// layout item to ISupportInitialize around its layout, as the real items allow; BeginInit/EndInit stand in Layout.cs.
namespace DevExpress.XtraLayout
{
    public partial class BaseLayoutItem : System.ComponentModel.ISupportInitialize { }
}
