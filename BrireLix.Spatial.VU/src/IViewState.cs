/*
 * A view that reports its key, description, type and thumbnail, and saves and restores its state
 * string and WindowPosition.
 */
using System.Windows.Forms;
using System.Drawing;
namespace BrireLix.Spatial.VU
{
	public interface IViewState
	{
		string GetViewKey();
		string GetViewDescription();
		string GetViewType();
		string GetViewStateString(ViewStateItem item);
		void SetViewStateString(string state, WindowPosition pos = null);
		Image GetThumbnail(bool useTransparentBg);
		WindowPosition GetPosition();
		void SetPosition(WindowPosition pos);
	}
}
