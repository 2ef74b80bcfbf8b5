namespace SpatialXL
{
	partial class frmWarnExpiry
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

		private void InitializeComponent()
		{
			this.lblMessage = new System.Windows.Forms.Label();
			this.lnkMail = new System.Windows.Forms.LinkLabel();
			this.lnkSite = new System.Windows.Forms.LinkLabel();
			this.cmdOK = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblMessage
			// 
			this.lblMessage.AutoSize = true;
			this.lblMessage.Location = new System.Drawing.Point(13, 13);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(451, 25);
			this.lblMessage.TabIndex = 0;
			this.lblMessage.Text = "Your SpatialXL License will expire in {d} days.";
			// 
			// lnkMail
			// 
			this.lnkMail.AutoSize = true;
			this.lnkMail.Location = new System.Drawing.Point(13, 66);
			this.lnkMail.Name = "lnkMail";
			this.lnkMail.Size = new System.Drawing.Size(226, 25);
			this.lnkMail.TabIndex = 1;
			this.lnkMail.TabStop = true;
			this.lnkMail.Text = "Mail spatial-vendor.example";
			this.lnkMail.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkMail_LinkClicked);
			// 
			// lnkSite
			// 
			this.lnkSite.AutoSize = true;
			this.lnkSite.Location = new System.Drawing.Point(13, 113);
			this.lnkSite.Name = "lnkSite";
			this.lnkSite.Size = new System.Drawing.Size(272, 25);
			this.lnkSite.TabIndex = 2;
			this.lnkSite.TabStop = true;
			this.lnkSite.Text = "Visit https://spatial-vendor.example";
			this.lnkSite.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.lnkSite_LinkClicked);
			// 
			// cmdOK
			// 
			this.cmdOK.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdOK.Location = new System.Drawing.Point(428, 127);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(115, 46);
			this.cmdOK.TabIndex = 3;
			this.cmdOK.Text = "OK";
			this.cmdOK.UseVisualStyleBackColor = true;
			// 
			// frmWarnExpiry
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdOK;
			this.ClientSize = new System.Drawing.Size(555, 185);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.lnkSite);
			this.Controls.Add(this.lnkMail);
			this.Controls.Add(this.lblMessage);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmWarnExpiry";
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "License Expiry";
			this.Load += new System.EventHandler(this.frmWarnExpiry_Load);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label lblMessage;
		private System.Windows.Forms.LinkLabel lnkMail;
		private System.Windows.Forms.LinkLabel lnkSite;
		private System.Windows.Forms.Button cmdOK;
	}
}
