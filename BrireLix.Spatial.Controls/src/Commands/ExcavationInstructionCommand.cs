/*
 * Opens the single excavation instructions window once a target layer for new objects is
 * available. GetNewObjectLayer is asked for the layer named by DefaultExcavationLayerName; a null
 * result ends the command without opening anything. An open window is shown again and activated
 * instead of being duplicated.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
	public class ExcavationInstructionCommand : DrawCommandBase
	{
		public override string Name
		{
			get { return "Excavation Instruction"; }
		}
		protected override void OnStartup()
		{
			if (GetNewObjectLayer(DefaultExcavationLayerName) == null)
			{
				FireOnEnded();
				return;
			}

			frmExcavationInstructions dlg = null;

			foreach (Form frm in Application.OpenForms)
			{
				if (frm is frmExcavationInstructions)
				{
					dlg = frm as frmExcavationInstructions;
					break;
				}
			}

			if (dlg == null)
			{
				dlg = new frmExcavationInstructions();
				dlg.Manager = Manager;
				dlg.Show(Manager.ActiveScene);
			}
			else
			{
				dlg.Visible = true;
				dlg.Activate();
			}
			FireOnEnded();
		}
		/// <summary>
		/// The layer name passed to GetNewObjectLayer; it can be changed before the command starts.
		/// </summary>
		public string DefaultExcavationLayerName { get; set; } = "Survey Instructions";
	}
}
