/*
 * Builds an Oracle connection string from a data source plus either user and password or
 * integrated security, and parses such a string back into those fields. The Test button opens and
 * closes a connection with the built string and reports success or the error message in a message
 * box, always restoring the cursor. The interface's Validate is answered by the control's own
 * Validate.
 */
using System;
using System.Windows.Forms;
using System.Data.Common;
using Oracle.ManagedDataAccess.Client;

namespace BrireLix.Survey.MineModellerDAL
{
	public partial class ucOracleUI : UserControl, IMineModellerDataUI
	{

		#region Constructor

		public ucOracleUI()
		{
			InitializeComponent();
		}

		#endregion

		#region Properties

		public string ConnectionString
		{
			get
			{
				// With integrated security checked, user and password are left out; unchecked,
				// with source ORCL, user a and password b, this gives Data Source=ORCL;User
				// ID=a;Password=b.
				return "Data Source=" + cmbSource.Text + (chkIsIntegrated.Checked ? ";Integrated Security=yes" : ";User ID=" + txtUser.Text + ";Password=" + txtPassword.Text);
			}
			set
			{
				string[] s;
				s = value.Split(";".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
				foreach (string a in s)
				{
					string[] t;
					t = a.Split("=".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
					// Pairs that do not split into exactly two parts are skipped, so an empty
					// value or one containing '=' is ignored; keys match case-insensitively,
					// unknown keys are dropped, and fields not named keep their text.
					if (t.Length == 2)
					{
						if (string.Compare(t[0], "Data Source", true) == 0)
							cmbSource.Text = t[1];
						else if (string.Compare(t[0], "User ID", true) == 0)
							txtUser.Text = t[1];
						else if (string.Compare(t[0], "Password", true) == 0)
							txtPassword.Text = t[1];
						else if (string.Compare(t[0], "Integrated Security", true) == 0)
							chkIsIntegrated.Checked = (string.Compare(t[1], "yes", true) == 0);
					}
				}
			}
		}

		#endregion

		#region EventHandlers

		private void chkIsIntegrated_CheckedChanged(object sender, EventArgs e)
		{
			txtPassword.Enabled = !chkIsIntegrated.Checked;
			txtUser.Enabled = !chkIsIntegrated.Checked;
		}

		private void btnTest_Click(object sender, EventArgs e)
		{
			try
			{
				Cursor.Current = Cursors.WaitCursor;
				OracleConnection conn = new OracleConnection(ConnectionString);
				using (conn)
				{
					conn.Open();
				}
				MessageBox.Show("Connection succeeded" + Environment.NewLine + "Connection string is:" + ConnectionString, "MineModeller", MessageBoxButtons.OK, MessageBoxIcon.Information);
			}
			catch (Exception ex)
			{
				MessageBox.Show("Connection Failed" + Environment.NewLine + "Could not open the Oracle connection" + Environment.NewLine + "Connection string is:" + ConnectionString + Environment.NewLine + Environment.NewLine + "The error message was:" + Environment.NewLine + ex.Message,
					"MineModeller", MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			finally
			{
				Cursor.Current = Cursors.Default;
			}
		}
		#endregion

		bool IMineModellerDataUI.Validate()
		{
			return base.Validate();
		}
	}
}
