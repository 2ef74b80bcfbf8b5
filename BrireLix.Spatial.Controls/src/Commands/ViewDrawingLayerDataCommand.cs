/*
 * Shows the attribute grid for the current layer, one window per layer. A grid already open for
 * that layer has its data refreshed and is activated instead of being duplicated. Layers without
 * data, and the case where no layer is selected, are reported in a message box.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.DynamicTrees;
using BrireLix.Spatial.Controls.Forms;
namespace BrireLix.Spatial.Controls.Commands
{
	public class ViewDrawingLayerDataCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "ViewDrawingLayerData"; }
		}
		protected override void OnStartup()
		{
			try
			{
				var layer = Manager.CurrentLayer;
				if (layer == null)
				{
					MessageBox.Show("Please select a layer");
					FireOnEnded();
					return;
				}
				if (layer.Data != null)
				{
					frmGrid dlg = null;

					foreach (Form frm in Application.OpenForms)
					{
						// Forms are matched by layer, so grids for different layers can be open
						// side by side.
						if (frm is frmGrid && (frm as frmGrid).Layer == layer)
						{
							dlg = frm as frmGrid;
							break;
						}
					}

					if (dlg == null)
					{
						dlg = new frmGrid();
						dlg.Manager = Manager;
						dlg.Layer = layer;
						dlg.Text = "Layer Data: " + layer.Description;
						dlg.Show(Manager.ActiveScene);
					}
					else
					{
						// An existing grid reloads its data before it comes forward, so edits made
						// since it opened become visible.
						dlg.RefreshData();
						dlg.TopLevel = true;
						dlg.Activate();
					}
					FireOnEnded();
				}
				else
				{
					MessageBox.Show("Active layer has no data");
					FireOnEnded();
				}
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Unable to show layer data: " + ex.Message);
			}
		}
	}
}
