// Stand-in for DevExpress WinForms (outside code, not served): the members the query builder controls (041) call
// that the other stand-in files lack. Own code written from the callers.
namespace DevExpress.XtraGrid
{
    public partial class GridSplitContainer : System.ComponentModel.ISupportInitialize { public void BeginInit() { } public void EndInit() { } }
}
namespace DevExpress.XtraEditors
{
    public partial class SplitGroupPanel : System.ComponentModel.ISupportInitialize { public void BeginInit() { } public void EndInit() { } }
}
