/*
 * Runs the LoginSurveyXL command by showing the login dialog modally. Only an OK result writes the
 * trimmed username and the password, as typed, into the manager's parameters. Any other result
 * leaves those entries unchanged.
 */
using BrireLix.Spatial.Survey.Controls.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.SurveyXL.Commands
{
	public class LoginSurveyXLCommand : CommandHandlerBase
    {
        public LoginSurveyXLCommand()
		{

		}

        public override string Name
		{
			get { return "LoginSurveyXL"; }
		}

		protected override void OnStartup()
		{
            frmLogin login = new frmLogin();
            // frmLogin sets OK only when the trimmed username is non-empty, so a blank name never
            // reaches the parameters.
            if (login.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Manager.Parameters["username"] = login.Username;
                Manager.Parameters["password"] = login.Password;
            }
            login.Dispose();
			FireOnEnded();
		}
	}
}
