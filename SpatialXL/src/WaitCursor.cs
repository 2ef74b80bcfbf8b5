using System;
using System.Windows.Forms;

namespace SpatialXL
{
    /// <summary>
    /// Simple little 'using' class to simplify the management 
    /// of cursor state changes.
    /// </summary>
    /// 
    class WaitCursor : IDisposable
    {
        Cursor oldCursor = null;
        /// <summary>
        /// Remembers the current cursor so that Dispose restores it. Use it in a using block.
        /// </summary>
        public WaitCursor()
        {
            oldCursor = System.Windows.Forms.Cursor.Current;
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;
        }
        public void Dispose()
        {
            Cursor.Current = oldCursor;
        }
    }
}
