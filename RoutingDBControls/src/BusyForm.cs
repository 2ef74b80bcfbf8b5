namespace RoutingDBControls
{
    /// <summary>The wait form the screens show while they open, save or calculate.</summary>
    public class BusyForm : DevExpress.XtraWaitForm.WaitForm
    {
        public BusyForm()
        {
            Text = "Please wait";
        }
    }
}
