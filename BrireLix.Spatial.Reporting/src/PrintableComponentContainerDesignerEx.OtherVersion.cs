/*
 * Designer for printable component containers that always allows a control to be cut in the report
 * designer.
 */
using DevExpress.XtraReports.Design;
using DevExpress.XtraReports.UI;
using Instrumentation;


namespace BrireLix.Spatial.Reporting
{
    public class PrintableComponentContainerDesignerEx : DevExpress.XtraReports.Design.WinControlContainerDesigner
    {
        public override bool CanCutControl
        {
            get
            {
                return true;                
            }
        }

    }
}
