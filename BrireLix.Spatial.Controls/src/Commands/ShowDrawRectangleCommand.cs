/*
 * Opens the rectangle drawing window, or brings an already open one to the front so only one
 * exists. The command ends at once and leaves the interaction to the form.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
    public class ShowDrawRectangleCommand : CommandHandlerBase
    {
		public override string Name
		{
			get { return "DrawRectangle"; }
		}

		protected override void OnStartup()
		{
			frmDrawRectangle dlg = null;
			foreach (Form frm in Application.OpenForms)
			{
				if (frm is frmDrawRectangle)
				{
					dlg = frm as frmDrawRectangle;
					break;
				}
			}
			if (dlg == null)
			{
				dlg = new frmDrawRectangle() { Manager = Manager };
				// For a new form, ShowAtCursor is called before Show, which owns the form to the
				// active scene.
				dlg.ShowAtCursor();
				dlg.Show(Manager.ActiveScene);
			}
			else
			{
				dlg.Activate();
			}
			FireOnEnded();
		}
	}
}
