namespace BrireLix.Survey.MineModellerDAL
{
	partial class ucOracleUI
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.chkIsIntegrated = new System.Windows.Forms.CheckBox();
			this.lblUser = new System.Windows.Forms.Label();
			this.txtUser = new System.Windows.Forms.TextBox();
			this.lblPassword = new System.Windows.Forms.Label();
			this.txtPassword = new System.Windows.Forms.TextBox();
			this.cmbSource = new System.Windows.Forms.ComboBox();
			this.lblSource = new System.Windows.Forms.Label();
			this.btnTest = new System.Windows.Forms.Button();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// chkIsIntegrated
			// 
			this.chkIsIntegrated.AutoSize = true;
			this.chkIsIntegrated.Location = new System.Drawing.Point(3, 6);
			this.chkIsIntegrated.Name = "chkIsIntegrated";
			this.chkIsIntegrated.Size = new System.Drawing.Size(115, 17);
			this.chkIsIntegrated.TabIndex = 0;
			this.chkIsIntegrated.Text = "Integrated Security";
			this.toolTip1.SetToolTip(this.chkIsIntegrated, "Use the Windows login to connect to the database");
			this.chkIsIntegrated.UseVisualStyleBackColor = true;
			this.chkIsIntegrated.CheckedChanged += new System.EventHandler(this.chkIsIntegrated_CheckedChanged);
			// 
			// lblUser
			// 
			this.lblUser.AutoSize = true;
			this.lblUser.Location = new System.Drawing.Point(4, 35);
			this.lblUser.Name = "lblUser";
			this.lblUser.Size = new System.Drawing.Size(46, 13);
			this.lblUser.TabIndex = 1;
			this.lblUser.Text = "User ID:";
			// 
			// txtUser
			// 
			this.txtUser.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtUser.Location = new System.Drawing.Point(66, 32);
			this.txtUser.Name = "txtUser";
			this.txtUser.Size = new System.Drawing.Size(208, 20);
			this.txtUser.TabIndex = 2;
			this.toolTip1.SetToolTip(this.txtUser, "The user name for the database");
			// 
			// lblPassword
			// 
			this.lblPassword.AutoSize = true;
			this.lblPassword.Location = new System.Drawing.Point(4, 59);
			this.lblPassword.Name = "lblPassword";
			this.lblPassword.Size = new System.Drawing.Size(56, 13);
			this.lblPassword.TabIndex = 3;
			this.lblPassword.Text = "Password:";
			// 
			// txtPassword
			// 
			this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtPassword.Location = new System.Drawing.Point(66, 59);
			this.txtPassword.Name = "txtPassword";
			this.txtPassword.PasswordChar = '*';
			this.txtPassword.Size = new System.Drawing.Size(208, 20);
			this.txtPassword.TabIndex = 4;
			this.toolTip1.SetToolTip(this.txtPassword, "The password for the database user");
			// 
			// cmbSource
			// 
			this.cmbSource.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.cmbSource.FormattingEnabled = true;
			this.cmbSource.Location = new System.Drawing.Point(65, 89);
			this.cmbSource.Name = "cmbSource";
			this.cmbSource.Size = new System.Drawing.Size(209, 21);
			this.cmbSource.TabIndex = 8;
			this.toolTip1.SetToolTip(this.cmbSource, "The Oracle data source");
			// 
			// lblSource
			// 
			this.lblSource.AutoSize = true;
			this.lblSource.Location = new System.Drawing.Point(3, 90);
			this.lblSource.Name = "lblSource";
			this.lblSource.Size = new System.Drawing.Size(56, 13);
			this.lblSource.TabIndex = 7;
			this.lblSource.Text = "Source:";
			// 
			// btnTest
			// 
			this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnTest.Location = new System.Drawing.Point(199, 3);
			this.btnTest.Name = "btnTest";
			this.btnTest.Size = new System.Drawing.Size(75, 23);
			this.btnTest.TabIndex = 9;
			this.btnTest.Text = "Test";
			this.toolTip1.SetToolTip(this.btnTest, "Test the connection to the database");
			this.btnTest.UseVisualStyleBackColor = true;
			this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
			// 
			// ucOracleUI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnTest);
			this.Controls.Add(this.cmbSource);
			this.Controls.Add(this.lblSource);
			this.Controls.Add(this.txtPassword);
			this.Controls.Add(this.lblPassword);
			this.Controls.Add(this.txtUser);
			this.Controls.Add(this.lblUser);
			this.Controls.Add(this.chkIsIntegrated);
			this.Name = "ucOracleUI";
			this.Size = new System.Drawing.Size(277, 122);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.CheckBox chkIsIntegrated;
		private System.Windows.Forms.Label lblUser;
		private System.Windows.Forms.TextBox txtUser;
		private System.Windows.Forms.Label lblPassword;
		private System.Windows.Forms.TextBox txtPassword;
		private System.Windows.Forms.ComboBox cmbSource;
		private System.Windows.Forms.Label lblSource;
		private System.Windows.Forms.Button btnTest;
		private System.Windows.Forms.ToolTip toolTip1;
	}
}
