namespace Bentley.MstnPlatformNET.WinForms.ViewAttributesDialogInterface
{
    using Bentley.MstnPlatform;
    using System.Runtime.ExceptionServices;
    using System.Windows.Forms;

    public abstract partial class ViewSeedOptionsTabPage : TabPage
    {
        private unsafe VADEditingContext* m_editingContext;

        protected unsafe ViewSeedOptionsTabPage()
        {
            // The context pointer starts out null, and GetEditingContext returns null until
            // something assigns it.
            this.m_editingContext = null;
        }

        private void DisposeUnmanagedResources()
        {
            this.DisposeManagedResources();
        }

        public unsafe VADEditingContext* GetEditingContext()
        {
            return this.m_editingContext;
        }

        /// <summary>
        /// Called by the framework to allow a you to mark the dirty rect corresponding to the UI controls that
        /// would need updiating when copying settings.
        /// </summary>
        /// <param name="sourceViewIndex">The index that you should copy settings from.</param>
        /// <param name="destinationViewIndex">The index that you should copy settings to.</param>
        public virtual void CopySettings(int sourceViewIndex, int destinationViewIndex)
        {
        }

        /// <summary>
        /// On both paths, base.Dispose runs in a finally block even if the local cleanup throws.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                try
                {
                    this.DisposeUnmanagedResources();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            else
            {
                try
                {
                    this.DisposeManagedResources();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }
    }
}
