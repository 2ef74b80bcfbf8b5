/*
 * Runs the login command against a real login form. An Application.Idle handler waits until a
 * frmLogin is open, fills its two text boxes with padded values and clicks its accept button.
 * Setting CurrentCommand then completes with the scene parameters set: the user name trimmed and
 * the password kept with its spaces.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.Survey.Controls.Forms;
using BrireLix.Spatial.SurveyXL.Commands;
using BrireLix.Spatial.VU;
using Xunit;

namespace BrireLix.Tests.SurveyXL
{
    public class SurveyXLLoginTests
    {
        [Fact]
        public void LoginCommandKeepsTheTrimmedUserNameAndThePasswordAsTyped()
        {
            var manager = new SceneManager();
            // The handler is declared as null first so that the lambda can refer to itself and
            // unsubscribe.
            EventHandler type = null;
            type = (o, e) =>
            {
                var login = Application.OpenForms.OfType<frmLogin>().FirstOrDefault();
                if (login == null) return;
                // Unsubscribing on the first idle event that finds the form makes sure the boxes
                // are filled and accepted only once.
                Application.Idle -= type;
                var boxes = login.Controls.OfType<TextBox>().ToList();
                // The two boxes are told apart only by the password mask character.
                boxes.Single(b => b.PasswordChar == '*').Text = " secret ";
                boxes.Single(b => b.PasswordChar != '*').Text = "  surveyor ";
                ((Button)login.AcceptButton).PerformClick();
            };
            Application.Idle += type;

            // As the add-in's Login button does.
            manager.CurrentCommand = new LoginSurveyXLCommand();

            Assert.Equal("surveyor", manager.Parameters["username"]);
            Assert.Equal(" secret ", manager.Parameters["password"]);
        }
    }
}
