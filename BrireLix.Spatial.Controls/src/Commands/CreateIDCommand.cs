/*
 * Opens the single ID creation window for the current layer, or shows and activates the one
 * already open. No layer selected means a message and an immediate end. An existing form keeps the
 * layer it was given when it was created; it is not switched to the new current layer.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.DynamicTrees;
using BrireLix.Spatial.Controls.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
	public class CreateIDCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Create Id's"; }
		}
		protected override void OnStartup()
		{
			var layer = Manager.CurrentLayer;
			if (layer == null)
			{
				MessageBox.Show("Please select a layer");
				FireOnEnded();
				return;
			}
			frmCreateIDs dlg = null;

			foreach (Form frm in Application.OpenForms)
			{
				if (frm is frmCreateIDs)
				{
					dlg = frm as frmCreateIDs;
					break;
				}
			}

			if (dlg == null)
			{
				dlg = new frmCreateIDs();
				dlg.Layer = layer;
				dlg.Show(Manager.ActiveScene);
			}
			else
			{
				dlg.Activate();
				// Visible is set so that a hidden form reappears, not just gains focus.
				dlg.Visible = true;
			}
			FireOnEnded();
		}

		public static event frmAutoCluster.LayerChangedArgs UpdateLayerControl;
	}
}
