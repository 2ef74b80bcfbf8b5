using System;
using System.Threading;

namespace RoutingDBControls
{
    /// <summary>
    /// Base of the workers that run network jobs on a task: a cancellation source per job and the
    /// status and error events the screens listen to.
    /// </summary>
    public class BackgroundWorker
    {
        public delegate void StatusAlertDelegate(string text, int percent);
        public delegate void ErrorOccuredDelegate(Exception error);

        public event StatusAlertDelegate StatusAlert;
        public event ErrorOccuredDelegate ErrorOccured;

        protected CancellationTokenSource _CancellationTokenSource;

        public virtual void Cancel()
        {
            _CancellationTokenSource?.Cancel();
        }

        protected void OnStatusAlert(string text, int percent)
        {
            StatusAlert?.Invoke(text, percent);
        }

        protected void OnErrorOccured(Exception error)
        {
            ErrorOccured?.Invoke(error);
        }
    }
}
