/*
 * Shows the survey extrapolation form modally over the active scene; the command ends only after
 * the form closes.
 */
using System.Windows.Forms;
using BrireLix.Spatial.VU.Commands;
using BrireLix.Spatial.Controls.Forms;

namespace BrireLix.Spatial.Controls.Commands
{
	public class ExtrapolateSurveyCommand : CommandHandlerBase
	{
		public override string Name
		{
			get { return "Extrapolate Survey"; }
		}
		protected override void OnStartup()
		{
			using (var form = new frmExtrapolateSurvey() { Manager = Manager })
				form.ShowDialog(Manager.ActiveScene);
			FireOnEnded();
		}
	}
}
