namespace BrireLix.Spatial.Controls.Forms
{
    /// <summary>
    /// The part's wait form, shown by the grids' and forms' splash screen managers while data loads:
    /// a progress panel whose caption and description follow SetCaption/SetDescription.
    /// </summary>
    public class WaitForm : DevExpress.XtraWaitForm.WaitForm
    {
        private readonly DevExpress.XtraWaitForm.ProgressPanel progressPanel = new DevExpress.XtraWaitForm.ProgressPanel { Dock = System.Windows.Forms.DockStyle.Fill };

        public WaitForm()
        {
            Controls.Add(progressPanel);
        }
    }
}
