/*
 * Opens the single layer consolidation window bound to the scene manager, or makes an open one
 * visible and activates it. The command ends immediately and leaves the work to the form.
 */
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms;
using System.Windows.Forms;
using BrireLix.Spatial.VU.Filtering.CommandLine;
using BrireLix.Spatial.VU.Filtering;
using BrireLix.Spatial.VU.DynamicTrees;
using BrireLix.Spatial.VU.Configuration;
namespace BrireLix.Spatial.Controls.Commands
{
	public class ConsolidateLayerCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Consolidate Layers"; }
		}
		protected override void OnStartup()
		{
			ConsolidateLayerForm dlg = null;
			foreach (Form frm in Application.OpenForms)
			{
				if (frm is ConsolidateLayerForm)
				{
					dlg = frm as ConsolidateLayerForm;
					break;
				}
			}
			if (dlg == null)
			{
				dlg = new ConsolidateLayerForm();
				dlg.Manager = Manager;
				dlg.Show(Manager.ActiveScene);
			}
			else
			{
				dlg.Activate();
				dlg.Visible = true;
			}
			FireOnEnded();
		}
	}
}
