using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BrireLix.Spatial.Survey.Controls.Forms
{
    public partial class frmLogin : Form
    {
        protected override void Dispose(bool disposing)
        {
            if (disposing && components is object)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private IContainer components;

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(frmLogin));
            lblUsername = new System.Windows.Forms.Label();
            txtUsername = new System.Windows.Forms.TextBox();
            Label1 = new System.Windows.Forms.Label();
            txtPassword = new System.Windows.Forms.TextBox();
            btnLogin = new System.Windows.Forms.Button();
            btnLogin.Click += new EventHandler(btnLogin_Click);
            SuspendLayout();
            lblUsername.AutoSize = true;
            lblUsername.Location = new System.Drawing.Point(12, 9);
            lblUsername.Name = StringTable.GetString(-1281910398);
            lblUsername.Size = new System.Drawing.Size(58, 13);
            lblUsername.TabIndex = 0;
            lblUsername.Text = StringTable.GetString(-1281910377);
            txtUsername.Location = new System.Drawing.Point(76, 6);
            txtUsername.Name = StringTable.GetString(-1281910297);
            txtUsername.Size = new System.Drawing.Size(182, 20);
            txtUsername.TabIndex = 1;
            Label1.AutoSize = true;
            Label1.Location = new System.Drawing.Point(12, 35);
            Label1.Name = StringTable.GetString(-1281910283);
            Label1.Size = new System.Drawing.Size(56, 13);
            Label1.TabIndex = 2;
            Label1.Text = StringTable.GetString(-1281910330);
            txtPassword.Location = new System.Drawing.Point(76, 32);
            txtPassword.Name = StringTable.GetString(-1281910314);
            txtPassword.PasswordChar = '*';
            txtPassword.Size = new System.Drawing.Size(182, 20);
            txtPassword.TabIndex = 3;
            btnLogin.Location = new System.Drawing.Point(181, 58);
            btnLogin.Name = StringTable.GetString(-1281910492);
            btnLogin.Size = new System.Drawing.Size(75, 23);
            btnLogin.TabIndex = 4;
            btnLogin.Text = StringTable.GetString(-1281910473);
            btnLogin.UseVisualStyleBackColor = true;
            AcceptButton = btnLogin;
            AutoScaleDimensions = new System.Drawing.SizeF(6.0f, 13.0f);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(268, 89);
            Controls.Add(btnLogin);
            Controls.Add(txtPassword);
            Controls.Add(Label1);
            Controls.Add(txtUsername);
            Controls.Add(lblUsername);
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = (System.Drawing.Icon)resources.GetObject(StringTable.GetString(-1281910469));
            Name = StringTable.GetString(-1281910520);
            StartPosition = FormStartPosition.CenterScreen;
            Text = StringTable.GetString(-1281910501);
            ResumeLayout(false);
            PerformLayout();
        }

        private Label lblUsername;
        private TextBox txtUsername;
        private Label Label1;
        private TextBox txtPassword;
        private Button btnLogin;
    }
}
