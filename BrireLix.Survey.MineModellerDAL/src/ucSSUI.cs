/*
 * Builds and parses a SQL Server connection string through SqlConnectionStringBuilder on a Windows
 * Forms panel, with fields for server, database, and either integrated security or a user name and
 * password. The constructor lays the controls out top to bottom, and ConnectionString reads or
 * fills all of them in one step.
 */
using System;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Survey.MineModellerDAL
{
    /// <summary>Panel for a SQL Server connection string: server, database and sign-in.</summary>
    public class ucSSUI : UserControl, IMineModellerDataUI
    {
        readonly TextBox txtServer = new TextBox(), txtDatabase = new TextBox(), txtUser = new TextBox(), txtPassword = new TextBox { UseSystemPasswordChar = true };
        readonly CheckBox chkIntegrated = new CheckBox { Text = "Integrated security" };

        public ucSSUI()
        {
            int y = 4;
            // Each pair puts its label at x 4 and its control at x 80, with rows 28 apart; the
            // check box row has an empty label.
            foreach (var (label, box) in new (string, Control)[] { ("Server", txtServer), ("Database", txtDatabase), ("", chkIntegrated), ("User", txtUser), ("Password", txtPassword) })
            {
                Controls.Add(new Label { Text = label, Location = new System.Drawing.Point(4, y + 3), AutoSize = true });
                box.Location = new System.Drawing.Point(80, y);
                box.Width = 180;
                Controls.Add(box);
                y += 28;
            }
            // Ticking integrated security disables the user and password boxes.
            chkIntegrated.CheckedChanged += (s, e) => txtUser.Enabled = txtPassword.Enabled = !chkIntegrated.Checked;
            Size = new Size(277, 167);
        }

        public string ConnectionString
        {
            get
            {
                var b = new SqlConnectionStringBuilder { DataSource = txtServer.Text, InitialCatalog = txtDatabase.Text, IntegratedSecurity = chkIntegrated.Checked };
                // Credentials are added only without integrated security, so typed values are
                // dropped while it is ticked.
                if (!chkIntegrated.Checked) { b.UserID = txtUser.Text; b.Password = txtPassword.Text; }
                return b.ConnectionString;
            }
            set
            {
                // A null value parses as an empty string, which leaves every field empty and the
                // check box unticked.
                var b = new SqlConnectionStringBuilder(value ?? string.Empty);
                txtServer.Text = b.DataSource;
                txtDatabase.Text = b.InitialCatalog;
                chkIntegrated.Checked = b.IntegratedSecurity;
                txtUser.Text = b.UserID;
                txtPassword.Text = b.Password;
            }
        }

        bool IMineModellerDataUI.Validate()
        {
            return base.Validate();
        }
    }

    /// <summary>The same panel for the SQL Server back end that keeps its SQL hidden.</summary>
    public class ucSSEUI : ucSSUI { }
}
