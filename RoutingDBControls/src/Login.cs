/*
 * A modal dialog that fills its user name and save-password box from the given Parameters object
 * but leaves the password box empty. The same object is written back only when the form closes
 * with an OK result.
 */
using System.Windows.Forms;

namespace RoutingDBControls
{
    /// <summary>
    /// Asks for the licence account's user name and password (and whether to keep the password)
    /// when the licence check needs them; OK writes them to the licence parameters.
    /// </summary>
    public class Login : Form
    {
        readonly TextBox txtUser = new TextBox { Dock = DockStyle.Top };
        readonly TextBox txtPassword = new TextBox { Dock = DockStyle.Top, UseSystemPasswordChar = true };
        readonly CheckBox chkSave = new CheckBox { Dock = DockStyle.Top, Text = "Remember password" };

        public Login(Parameters parameters)
        {
            Text = "Licence login";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            ClientSize = new System.Drawing.Size(300, 170);
            var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
            // Docked controls added later are placed nearer the edge, so the Top controls are
            // added bottom-up to show the user name label first, and OK ends up below Cancel.
            Controls.Add(chkSave);
            Controls.Add(txtPassword);
            Controls.Add(new Label { Text = "Password", Dock = DockStyle.Top });
            Controls.Add(txtUser);
            Controls.Add(new Label { Text = "User name", Dock = DockStyle.Top });
            Controls.Add(cancel);
            Controls.Add(ok);
            // Enter triggers OK and Escape triggers Cancel.
            AcceptButton = ok;
            CancelButton = cancel;
            txtUser.Text = parameters.Username ?? string.Empty;
            chkSave.Checked = parameters.SavePassword;
            FormClosing += (o, e) =>
            {
                // Cancel or the title-bar close leaves the parameters unchanged. OK always
                // overwrites the password, even with empty text.
                if (DialogResult != DialogResult.OK) return;
                parameters.Username = txtUser.Text;
                parameters.Password = txtPassword.Text;
                parameters.SavePassword = chkSave.Checked;
            };
        }
    }
}
