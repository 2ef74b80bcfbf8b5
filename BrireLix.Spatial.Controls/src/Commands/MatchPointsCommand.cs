/*
 * Opens the single point matching window at the cursor, aimed at the layer current at that moment,
 * or activates the open one. A reused window keeps the layer it was given when it was created.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.DynamicTrees;
using BrireLix.Spatial.Controls.Forms;
namespace BrireLix.Spatial.Controls.Commands
{
	public class MatchPointsCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "MatchPoints"; }
		}
		protected override void OnStartup()
		{
			frmMatchPoints dlg = null;

			foreach (Form frm in Application.OpenForms)
			{
				if (frm is frmMatchPoints)
				{
					dlg = frm as frmMatchPoints;
					break;
				}
			}

			if (dlg == null)
			{
				dlg = new frmMatchPoints();
				dlg.Manager = Manager;
				dlg.LayerToMatch = Manager.CurrentLayer;
				dlg.ShowAtCursor();
				// ShowAtCursor comes before Show, which makes the active scene the owner.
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
