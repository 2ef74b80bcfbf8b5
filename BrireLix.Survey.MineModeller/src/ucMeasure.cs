// Stand-in for the measuring screen that ucMain opens: the first commit holds neither it nor the job it runs, so it is the
// minimal editor panel ucMain can open and close (README: Out of the build).
using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller
{
    public class ucMeasure : UserControl, IEditorDocument
    {
        private IEditContainer container;

        public delegate void ProgressDelegate(string msg, int progress);

        /// <summary>ucMain shows the messages and percentages in its status bar.</summary>
        public event ProgressDelegate Progress;


        public ucMeasure()
        {
            Controls.Add(new Label { Dock = DockStyle.Fill, Text = "Not available in this version." });
        }

        public void SetContainer(IEditContainer container) { this.container = container; }
        public bool Close() { return true; }
        public bool Save() { return true; }
        public bool CanClose() { return true; }
        public void Print() { }
    }
}
