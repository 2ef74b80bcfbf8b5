// Stand-in for the VSTO Excel runtime (Microsoft.Office.Tools.Excel), not served: the factory VSTO hands to an Excel
// add-in's constructor (task panes and ribbons come from the common factory).
namespace Microsoft.Office.Tools.Excel
{
    public class ApplicationFactory : Microsoft.Office.Tools.Factory
    {
    }
}
