/*
 * Shows, retitles and closes a progress form; omitted texts default to "Please Wait" and
 * "Processing...".
 */
using System.Windows.Forms;
namespace BrireLix.Spatial.VU
{
	public interface IBusyNotify
	{
		void ShowProgressForm(string caption = "Please Wait", string description = "Processing...");
		void SetProgressCaption(string caption = "Please Wait");
		void SetProgressDescription(string description = "Processing...");
		void CloseProgressForm();
	}
}
