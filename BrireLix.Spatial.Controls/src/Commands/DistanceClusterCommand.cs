/*
 * Opens the single distance clustering window, or makes an open one visible and activates it.
 * Layer changes reported by the form are passed on through the static UpdateLayerControl event.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms;
namespace BrireLix.Spatial.Controls.Commands
{
	public class DistanceClusterCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Distance Cluster"; }
		}
		protected override void OnStartup()
		{
			frmDistanceCluster dlg = null;
			foreach (Form frm in Application.OpenForms)
			{
				if (frm is frmDistanceCluster)
				{
					dlg = frm as frmDistanceCluster;
					break;
				}
			}
			if (dlg == null)
			{
				dlg = new frmDistanceCluster();
				dlg.Manager = Manager;
				dlg.Show(Manager.ActiveScene);
				// The handler is attached only when the form is created, so a reused form never
				// gets a second subscription.
				dlg.LayerChanged += (l) =>
				{
					if (UpdateLayerControl != null)
					{
						UpdateLayerControl(l);
					}
				};
			}
			else
			{
				dlg.Activate();
				dlg.Visible = true;
			}
			FireOnEnded();
		}

		/// <summary>
		/// Static, so subscribers hear about layer changes from any instance of this command.
		/// </summary>
		public static event frmDistanceCluster.LayerChangedArgs UpdateLayerControl;
	}
}
