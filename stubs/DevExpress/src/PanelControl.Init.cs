// Stand-in for DevExpress (outside code): panels and the toolbar form strip take part in the designer's BeginInit/EndInit like the
// real ones (026 ucGrid's and frmCustomSummary's designers cast them to ISupportInitialize). Nothing to defer in this stand-in.
namespace DevExpress.XtraEditors
{
    public partial class PanelControl : System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() { }
        void System.ComponentModel.ISupportInitialize.EndInit() { }
    }
}

namespace DevExpress.XtraBars.ToolbarForm
{
    // The toolbar form's bar strip, initialised by designers like the other bar controls (026 frmCustomSummary).
    public partial class ToolbarFormControl : System.ComponentModel.ISupportInitialize
    {
        void System.ComponentModel.ISupportInitialize.BeginInit() { }
        void System.ComponentModel.ISupportInitialize.EndInit() { }
    }
}
