namespace SpatialXL
{
    // The designer part of the add-in: the host objects that Initialize sets (the Excel application, the task panes).
    public sealed partial class ThisAddIn
    {
        internal Microsoft.Office.Interop.Excel.Application Application;
        internal Microsoft.Office.Tools.CustomTaskPaneCollection CustomTaskPanes;
    }
}
