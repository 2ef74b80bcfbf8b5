/*
 * Runs the OpenSurveyXL command: it asks the add-in passed at construction to show the mine
 * modeller, then signals that it has ended.
 */
using BrireLix.Spatial.Survey.Controls.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.SurveyXL.Commands
{
	public class OpenSurveyXLCommand : CommandHandlerBase
	{
		SurveyXLAddin m_Addin;

		public OpenSurveyXLCommand(SurveyXLAddin addin)
		{
			m_Addin = addin;
		}

		public override string Name
		{
			get { return "OpenSurveyXL"; }
		}

		protected override void OnStartup()
		{
			m_Addin.ShowMineModeller();
			FireOnEnded();
		}
	}

}
