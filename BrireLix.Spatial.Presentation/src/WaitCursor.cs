using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Presentation {
	/// <summary>
	/// This class manages a wait cursor as an IDisposable enabling it to be scoped as a using block and always return
	/// to the existing cursor
	/// </summary>
	public class WaitCursor: IDisposable 
	{
        Cursor prior;  


        /// <summary>
        /// Initializes a new instance of the WaitCursor class.
        /// </summary>
		public WaitCursor()
		{
            // The prior cursor is captured so nested WaitCursors restore in reverse order as each
            // using block ends.
            prior = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}

        #region IDisposable Members
        /// <summary>
        /// Run the IDispose protocol on the window after the using clause has been served- restore the
        /// old cursor.
        /// </summary>
		public void Dispose()
		{
            // Disposing twice simply restores the same prior cursor again.
            Cursor.Current = prior;
		}

        #endregion
    }
}
