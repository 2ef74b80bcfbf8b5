// Stand-in for Syncfusion's WinForms tools (Syncfusion.Windows.Forms.Tools, not served): the status strip button 035's levels screen shows.
using System.Windows.Forms;

namespace Syncfusion.Windows.Forms.Tools
{
    public class StatusStripButton : ToolStripButton
    {
        public string StatusString { get; set; }
    }
}
