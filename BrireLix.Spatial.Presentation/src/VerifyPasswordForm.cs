/*
 * A fixed-size dialog with one masked text box and OK and Cancel buttons; the caller shows it
 * modally and reads Password once it returns OK.
 */
using System.Windows.Forms;

namespace BrireLix.Spatial.Presentation
{
    /// <summary>
    /// Asks for the password of a protected spatial file; the opener checks it against the file's layer set.
    /// </summary>
    public class VerifyPasswordForm : Form
    {
        private readonly TextBox txtPassword = new TextBox { UseSystemPasswordChar = true, Dock = DockStyle.Top };

        public VerifyPasswordForm()
        {
            Text = "Password";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(280, 60);
            // Each button's DialogResult closes the form with that result when clicked, so no
            // click handlers are needed.
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Left };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Right };
            var buttons = new Panel { Dock = DockStyle.Bottom, Height = 28 };
            buttons.Controls.AddRange(new Control[] { ok, cancel });
            Controls.AddRange(new Control[] { buttons, txtPassword });
            // Enter presses OK and Esc presses Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public string Password
        {
            get { return txtPassword.Text; }
            // Setting this before showing prefills the masked box.
            set { txtPassword.Text = value; }
        }
    }
}
