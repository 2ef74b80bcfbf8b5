// Stand-in for outside code (DevExpress layout control): whether the user may customize the layout at run time (026 frmPivot's designer sets it).
namespace DevExpress.XtraLayout
{
    public partial class LayoutControl
    {
        public bool AllowCustomization { get; set; } = true;
    }
}
