// Stand-in for outside code (DevExpress RichEdit): the behaviour options a rich edit control's Options.Behavior holds.
namespace DevExpress.XtraRichEdit
{
    public partial class RichEditBehaviorOptions
    {
        public DocumentCapability Printing { get; set; }
        public DocumentCapability SaveAs { get; set; }
        public DocumentCapability ShowPopupMenu { get; set; }
        public DocumentCapability Zooming { get; set; }
    }
}
