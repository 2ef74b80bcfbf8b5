/*
 * Opens the single dynamic aggregation window bound to the scene manager, or brings the open one
 * to the front. The command ends as soon as the form is shown; failures to show it appear in a
 * message box.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.VU.DynamicTrees;
using BrireLix.Spatial.Controls.Forms;
namespace BrireLix.Spatial.Controls.Commands
{
	public class DynamicAggregationCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "DynamicAggregation"; }
		}
		protected override void OnStartup()
		{
			try
			{
				frmDynamicAggregation dlg = null;

				foreach (Form frm in Application.OpenForms)
				{
					if (frm is frmDynamicAggregation)
					{
						dlg = frm as frmDynamicAggregation;
						break;
					}
				}

				if (dlg == null)
				{
					dlg = new frmDynamicAggregation();
					dlg.Manager = Manager;
					dlg.Show(Manager.ActiveScene);
				}
				else
				{
					// TopLevel is set again before activation for a form that already exists.
					dlg.TopLevel = true;
					dlg.Activate();
				}
				FireOnEnded();
			}
			catch (System.Exception ex)
			{
				MessageBox.Show("Unable to show dynamic agregation form " + ex.Message);
			}
		}
	}
}
