using System;
using System.Windows.Forms;
using BrireLix.Spatial.RoutingDB;

namespace RoutingDBControls
{
    /// <summary>
    /// Base of the build-network loaders (SQL, shape file, layer, OpenStreetMap): holds the router
    /// and a background builder for it, passes the builder's status on to the host, and keeps the
    /// loader's controls disabled (with Cancel shown) until the build reports completion.
    /// </summary>
    public class NetworkBuilderControl : UserControl
    {
        public delegate void StatusAlertDelegate(string status, int progress);
        public delegate void CancelVisibleDelegate(bool cancelVisible);

        public event StatusAlertDelegate StatusAlert;
        public event CancelVisibleDelegate CancelVisible;

        protected BackgroundNetworkBuilder _NetworkBuilder;
        Router router;
        Control disabled;

        public Router Router
        {
            get { return router; }
            set
            {
                router = value;
                _NetworkBuilder = new BackgroundNetworkBuilder(router);
                _NetworkBuilder.StatusAlert += NetworkBuilder_StatusAlert;
            }
        }

        protected void OnStatusAlert(string status, int progress)
        {
            StatusAlert?.Invoke(status, progress);
        }

        protected void DisableControls(Control control)
        {
            disabled = control;
            control.Enabled = false;
            CancelVisible?.Invoke(true);
        }

        void NetworkBuilder_StatusAlert(string status, int progress)
        {
            OnStatusAlert(status, progress);
            if (progress >= 100 && disabled != null)
            {
                Action enable = () => { disabled.Enabled = true; disabled = null; CancelVisible?.Invoke(false); };
                if (InvokeRequired) BeginInvoke(enable); else enable();
            }
        }

        public void Cancel()
        {
            _NetworkBuilder?.Cancel();
        }
    }
}
