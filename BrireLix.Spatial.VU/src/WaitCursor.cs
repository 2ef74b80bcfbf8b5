/*
 * Shows the wait cursor on a control while the object lives, as in a using block; null does
 * nothing.
 */
using System.Windows.Forms;
namespace BrireLix.Spatial.VU
{
	public class WaitCursor : System.IDisposable
	{
		private Control ctl_;
		public WaitCursor(Control ctl = null)
		{
			ctl_ = ctl;
			if (ctl_ != null)
			{
				ctl_.UseWaitCursor = true;
				Application.DoEvents();
			}
		}
		public void Dispose()
		{
			if (ctl_ != null)
			{
				ctl_.UseWaitCursor = false;
			}
		}
	}
}
