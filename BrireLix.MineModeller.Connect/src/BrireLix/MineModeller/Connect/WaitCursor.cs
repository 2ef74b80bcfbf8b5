/*
 * Shows the wait cursor from construction until Dispose, then restores whatever cursor was current
 * before, so it suits a using block.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.MineModeller.Connect {
    public class WaitCursor : IDisposable {
        private Cursor _previousCursor;

        public WaitCursor() {
            _previousCursor = Cursor.Current;

            Cursor.Current = Cursors.WaitCursor;
        }

        #region IDisposable Members
        public void Dispose() {
            Cursor.Current = _previousCursor;
        }
        #endregion
    }
}
