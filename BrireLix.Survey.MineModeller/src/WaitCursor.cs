/*
 * Shows the wait cursor until Dispose restores the cursor captured at construction.
 */
using System;
using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller
{
	public class WaitCursor : IDisposable
	{
		private Cursor m_previous = null;

		public WaitCursor()
		{
			m_previous = Cursor.Current;
			Cursor.Current = Cursors.WaitCursor;
		}

		public void Dispose()
		{
			Cursor.Current = m_previous;
		}
	}
}
