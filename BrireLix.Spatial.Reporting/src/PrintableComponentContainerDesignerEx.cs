using DevExpress.XtraReports.Design;
using DevExpress.XtraReports.UI;


namespace BrireLix.Spatial.Reporting
{
	/// <summary>
	/// A custom container designer that allows controls to be cut
	/// </summary>
	public class PrintableComponentContainerDesignerEx : WinControlContainerDesigner
    {
        /// <summary>
        /// Control over whether the user can cut a control
        /// </summary>
        public override bool CanCutControl
        {
            get
            {
                // Always true, so the designer allows Cut for controls hosted by this container
                // designer.
                return true;
            }
        }
    }
}
