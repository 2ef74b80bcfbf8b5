using System;

using System.Drawing;

namespace Bentley.MstnPlatformNET.GUI
{
    /// <summary>
    /// Implements the IViewWidget interface for RasterViews(PhotoManager)
    /// </summary>
    public partial class RasterViewWidget : IViewWidget, IDisposable
        {
        /// <summary>
        /// Native widget owned by this instance and released through Dispose or the finalizer.
        /// </summary>
        unsafe InteropRasterViewWidget* m_nativeWidget;

        ///<summary>
        /// Creates a RasterViewWidget for given 0-based viewIndex
        ///</summary>
        public unsafe RasterViewWidget(int viewIndex)
            {
            m_nativeWidget = RasterViewWidget_new (viewIndex, this);
            // Keeps this object reachable until native creation, which receives this instance, has
            // returned.
            GC.KeepAlive (this);
            }

        /// <summary>
        /// This function is called by MicroStation if the user hovers over the parent view.
        /// </summary>
        /// <param name="point">The point in view coordinates where the user moved to.</param>
        public virtual int OnMouseOver(PointF point)
            {
            // no-op in base
            return 0;
            }

        /// <summary>
        /// This virtual function is called by MicroStation if the user hovers off of the parent view.
        /// </summary>
        /// <param name="point">The point in view coordinates where the user moved off of the view.</param>
        public virtual int OnMouseExit(PointF point)
            {
            // no-op in base
            return 0;
            }

        /// <summary>
        /// Releases the native widget.
        /// </summary>
        [System.Runtime.ExceptionServices.HandleProcessCorruptedStateExceptions]
        protected virtual void Dispose(bool disposing)
            {
            // Runs whether or not disposing is true, so the finalizer path also releases the
            // native widget.
            FreeNativeResources();
            }

        /// <summary>
        /// Releases the native widget and suppresses finalization.
        /// </summary>
        public void Dispose()
            {
            Dispose(true);
            // Finalization is suppressed because the native widget has already been released.
            GC.SuppressFinalize(this);
            }

        ~RasterViewWidget()
            {
            Dispose(false);
            }

    }
}
