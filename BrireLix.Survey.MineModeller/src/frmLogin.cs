using System;
using System.Security.Principal;
using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller
{
	/// <summary>
	/// Surveyor and administrator sign-in, which the first commit names and does not hold. The current user's
	/// name stamps each job. Signing in as another Windows user (to act as an administrator) needs the Windows
	/// logon service, which is not here: a plain stand-in, it asks for the name and password and refuses, so
	/// Identity stays null and every administrator check stays in force.
	/// </summary>
	public class frmLogin : Form
	{
		private readonly TextBox txtUser = new TextBox { Left = 100, Top = 12, Width = 160 };
		private readonly TextBox txtPassword = new TextBox { Left = 100, Top = 40, Width = 160, UseSystemPasswordChar = true };

		public frmLogin()
		{
			Text = "Log in";
			ClientSize = new System.Drawing.Size(280, 110);
			var ok = new Button { Text = "OK", Left = 100, Top = 72 };
			var cancel = new Button { Text = "Cancel", Left = 185, Top = 72, DialogResult = DialogResult.Cancel };
			ok.Click += (s, e) =>
			{
				MessageBox.Show(this, "Windows logon is not available here.", Text);
				DialogResult = DialogResult.Cancel;
			};
			Controls.AddRange(new Control[] { new Label { Text = "User", Left = 12, Top = 15 }, txtUser, new Label { Text = "Password", Left = 12, Top = 43 }, txtPassword, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		/// <summary>The identity signed in through this dialog; null until a logon succeeds.</summary>
		public WindowsIdentity Identity { get; private set; }

		public static string FullUserName(WindowsIdentity identity)
		{
			return identity == null ? Environment.UserName : identity.Name;
		}

		public static string CurrentFullUserName()
		{
			return FullUserName(WindowsIdentity.GetCurrent());
		}
	}
}
