/*
 * Opens the single automatic clustering window, or shows and activates the open one. The form's
 * LayerChanged notifications are forwarded once per form through the static UpdateLayerControl
 * event.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms;
namespace BrireLix.Spatial.Controls.Commands
{
	public class AutoClusterCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Auto Cluster"; }
		}
		protected override void OnStartup()
		{
			frmAutoCluster dlg = null;
			foreach (Form frm in Application.OpenForms)
			{
				if (frm is frmAutoCluster)
				{
					dlg = frm as frmAutoCluster;
					break;
				}
			}
			if (dlg == null)
			{
				dlg = new frmAutoCluster();
				dlg.Manager = Manager;
				dlg.Show(Manager.ActiveScene);
				dlg.LayerChanged += (l) =>
				{
					// With no subscribers, the notification is simply dropped.
					UpdateLayerControl?.Invoke(l);
				}; 
			}
			else
			{
				dlg.Activate();
				dlg.Visible = true;
			}
			FireOnEnded();
		}
		public static event frmAutoCluster.LayerChangedArgs UpdateLayerControl;
	}
}
