/*
 * Signals busy work only by switching the active scene's cursor to the wait cursor and back to the
 * default; the caption and description methods do nothing. With no active scene or a null cursor,
 * neither call changes anything.
 */
namespace BrireLix.Spatial.VU
{
	using System.Windows.Forms;

	public class DefaultBusyNotify : IBusyNotify
	{
		private SceneManager mgr;
		public DefaultBusyNotify(SceneManager mgr)
		{
			this.mgr = mgr;
		}

		public void CloseProgressForm()
		{
			if (mgr.ActiveScene?.Cursor is not null)
			{
				mgr.ActiveScene.Cursor = Cursors.Default;
			}
		}

		public void SetProgressCaption(string caption = "Please Wait")
		{
		}

		public void SetProgressDescription(string description = "Processing...")
		{
		}

		public void ShowProgressForm(string caption = "Please Wait", string description = "Processing...")
		{
			if (mgr.ActiveScene?.Cursor is not null)
			{
				mgr.ActiveScene.Cursor = Cursors.WaitCursor;
			}
		}
	}
}
