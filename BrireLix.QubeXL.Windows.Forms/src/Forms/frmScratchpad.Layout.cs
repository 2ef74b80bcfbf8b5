using System.Windows.Forms;

namespace BrireLix.QubeXL.Windows.Forms.Forms
{
    /// <summary>
    /// The scratchpad window's layout (its InitializeComponent is not in the first commit), in its plainest working form: the
    /// formula bar over the spreadsheet, which takes model tables dropped from the workspace's tree; the ribbon command
    /// fields stay unset.
    /// </summary>
    public partial class frmScratchpad
    {
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            spreadsheetControl1 = new DevExpress.XtraSpreadsheet.SpreadsheetControl { Dock = DockStyle.Fill, AllowDrop = true };
            spreadsheetFormulaBar1 = new DevExpress.XtraSpreadsheet.SpreadsheetFormulaBar { Dock = DockStyle.Top, Height = 24, SpreadsheetControl = spreadsheetControl1 };
            SuspendLayout();
            spreadsheetControl1.DragOver += OnDragOver;
            spreadsheetControl1.DragDrop += OnDragDrop;
            Controls.Add(spreadsheetControl1);
            Controls.Add(spreadsheetFormulaBar1);
            ClientSize = new System.Drawing.Size(900, 600);
            Name = "frmScratchpad";
            Text = "Scratchpad";
            FormClosing += OnFormClosing;
            ResumeLayout(false);
        }
    }
}
