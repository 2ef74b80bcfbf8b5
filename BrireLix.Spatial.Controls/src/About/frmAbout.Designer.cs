namespace BrireLix.Spatial.Controls.About
{
    partial class frmAbout
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Label lblLicStatA;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lblAppName;
        private DevExpress.XtraEditors.SimpleButton btnUpdate;
        private System.Windows.Forms.RichTextBox rtAck;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.LinkLabel linkProductWeb;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tpCredits;
        private System.Windows.Forms.TabPage tpVersions;
        private System.Windows.Forms.RichTextBox rtVersions;
        private System.Windows.Forms.Label lblMachine;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem requestLicenseToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem sendInfoToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem closeToolStripMenuItem;
        private System.Windows.Forms.TextBox txtLicStatus;
        private DevExpress.XtraRichEdit.RichEditControl rePTSS;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdatesMoolStripMenuItem;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
            this.lblLicStatA = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lblAppName = new System.Windows.Forms.Label();
            this.btnUpdate = new DevExpress.XtraEditors.SimpleButton();
            this.rtAck = new System.Windows.Forms.RichTextBox();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.txtLicStatus = new System.Windows.Forms.TextBox();
            this.linkProductWeb = new System.Windows.Forms.LinkLabel();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tpCredits = new System.Windows.Forms.TabPage();
            this.tpVersions = new System.Windows.Forms.TabPage();
            this.rtVersions = new System.Windows.Forms.RichTextBox();
            this.lblMachine = new System.Windows.Forms.Label();
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForUpdatesMoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.requestLicenseToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendInfoToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.closeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rePTSS = new DevExpress.XtraRichEdit.RichEditControl();
            this.pnlBottom.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tpCredits.SuspendLayout();
            this.tpVersions.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblLicStatA
            // 
            this.lblLicStatA.AutoSize = true;
            this.lblLicStatA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblLicStatA.Location = new System.Drawing.Point(5, 10);
            this.lblLicStatA.Name = "lblLicStatA";
            this.lblLicStatA.Size = new System.Drawing.Size(80, 13);
            this.lblLicStatA.TabIndex = 8;
            this.lblLicStatA.Text = "License Status:";
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblVersion.Location = new System.Drawing.Point(-1, 230);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(450, 14);
            this.lblVersion.TabIndex = 18;
            this.lblVersion.Text = "1.0.0.0";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblAppName
            // 
            this.lblAppName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblAppName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblAppName.Location = new System.Drawing.Point(0, 217);
            this.lblAppName.Name = "lblAppName";
            this.lblAppName.Size = new System.Drawing.Size(443, 13);
            this.lblAppName.TabIndex = 17;
            this.lblAppName.Text = "\"AppName\"";
            this.lblAppName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // btnUpdate
            // 
            this.btnUpdate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnUpdate.Location = new System.Drawing.Point(2, 447);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(108, 23);
            this.btnUpdate.TabIndex = 19;
            this.btnUpdate.Text = "Update License";
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // rtAck
            // 
            this.rtAck.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtAck.Location = new System.Drawing.Point(3, 3);
            this.rtAck.Name = "rtAck";
            this.rtAck.ReadOnly = true;
            this.rtAck.Size = new System.Drawing.Size(436, 149);
            this.rtAck.TabIndex = 21;
            this.rtAck.Text = "";
            this.rtAck.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtAck_LinkClicked);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlBottom.Controls.Add(this.txtLicStatus);
            this.pnlBottom.Controls.Add(this.lblLicStatA);
            this.pnlBottom.Location = new System.Drawing.Point(0, 476);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(450, 100);
            this.pnlBottom.TabIndex = 22;
            // 
            // txtLicStatus
            // 
            this.txtLicStatus.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLicStatus.Location = new System.Drawing.Point(90, 9);
            this.txtLicStatus.Margin = new System.Windows.Forms.Padding(2);
            this.txtLicStatus.Multiline = true;
            this.txtLicStatus.Name = "txtLicStatus";
            this.txtLicStatus.ReadOnly = true;
            this.txtLicStatus.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtLicStatus.Size = new System.Drawing.Size(355, 87);
            this.txtLicStatus.TabIndex = 9;
            // 
            // linkProductWeb
            // 
            this.linkProductWeb.AutoSize = true;
            this.linkProductWeb.Location = new System.Drawing.Point(101, 97);
            this.linkProductWeb.Name = "linkProductWeb";
            this.linkProductWeb.Size = new System.Drawing.Size(0, 13);
            this.linkProductWeb.TabIndex = 23;
            this.linkProductWeb.Visible = false;
            this.linkProductWeb.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkSXLWeb_LinkClicked);
            // 
            // tabMain
            // 
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMain.Controls.Add(this.tpCredits);
            this.tabMain.Controls.Add(this.tpVersions);
            this.tabMain.Location = new System.Drawing.Point(0, 260);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(450, 181);
            this.tabMain.TabIndex = 25;
            this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
            // 
            // tpCredits
            // 
            this.tpCredits.Controls.Add(this.rtAck);
            this.tpCredits.Location = new System.Drawing.Point(4, 22);
            this.tpCredits.Name = "tpCredits";
            this.tpCredits.Padding = new System.Windows.Forms.Padding(3);
            this.tpCredits.Size = new System.Drawing.Size(442, 155);
            this.tpCredits.TabIndex = 0;
            this.tpCredits.Text = "Credits";
            this.tpCredits.UseVisualStyleBackColor = true;
            // 
            // tpVersions
            // 
            this.tpVersions.Controls.Add(this.rtVersions);
            this.tpVersions.Location = new System.Drawing.Point(4, 22);
            this.tpVersions.Name = "tpVersions";
            this.tpVersions.Padding = new System.Windows.Forms.Padding(3);
            this.tpVersions.Size = new System.Drawing.Size(442, 155);
            this.tpVersions.TabIndex = 1;
            this.tpVersions.Text = "Versions";
            this.tpVersions.UseVisualStyleBackColor = true;
            // 
            // rtVersions
            // 
            this.rtVersions.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtVersions.Location = new System.Drawing.Point(3, 3);
            this.rtVersions.Name = "rtVersions";
            this.rtVersions.ReadOnly = true;
            this.rtVersions.Size = new System.Drawing.Size(436, 149);
            this.rtVersions.TabIndex = 22;
            this.rtVersions.Text = "";
            // 
            // lblMachine
            // 
            this.lblMachine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblMachine.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.875F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblMachine.Location = new System.Drawing.Point(1, 244);
            this.lblMachine.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblMachine.Name = "lblMachine";
            this.lblMachine.Size = new System.Drawing.Size(449, 12);
            this.lblMachine.TabIndex = 26;
            this.lblMachine.Text = "Machine";
            this.lblMachine.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(3, 1, 0, 1);
            this.menuStrip1.Size = new System.Drawing.Size(450, 24);
            this.menuStrip1.TabIndex = 27;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkForUpdatesMoolStripMenuItem,
            this.requestLicenseToolStripMenuItem,
            this.sendInfoToolStripMenuItem,
            this.closeToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 22);
            this.fileToolStripMenuItem.Text = "File";
            // 
            // checkForUpdatesMoolStripMenuItem
            // 
            this.checkForUpdatesMoolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.pubevent;
            this.checkForUpdatesMoolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.checkForUpdatesMoolStripMenuItem.Name = "checkForUpdatesMoolStripMenuItem";
            this.checkForUpdatesMoolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.checkForUpdatesMoolStripMenuItem.Text = "Check for updates";
            this.checkForUpdatesMoolStripMenuItem.Click += new System.EventHandler(this.checkForUpdatesToolStripMenuItem_Click);
            // 
            // requestLicenseToolStripMenuItem
            // 
            this.requestLicenseToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.BOOrder_16x16;
            this.requestLicenseToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.requestLicenseToolStripMenuItem.Name = "requestLicenseToolStripMenuItem";
            this.requestLicenseToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.requestLicenseToolStripMenuItem.Text = "Request License...";
            this.requestLicenseToolStripMenuItem.Click += new System.EventHandler(this.requestLicenseToolStripMenuItem_Click);
            // 
            // sendInfoToolStripMenuItem
            // 
            this.sendInfoToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.SendIMG_16x16;
            this.sendInfoToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.sendInfoToolStripMenuItem.Name = "sendInfoToolStripMenuItem";
            this.sendInfoToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.sendInfoToolStripMenuItem.Text = "Send Info...";
            this.sendInfoToolStripMenuItem.Click += new System.EventHandler(this.sendInfoToolStripMenuItem_Click);
            // 
            // closeToolStripMenuItem
            // 
            this.closeToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Close_16x161;
            this.closeToolStripMenuItem.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.closeToolStripMenuItem.Name = "closeToolStripMenuItem";
            this.closeToolStripMenuItem.Size = new System.Drawing.Size(180, 22);
            this.closeToolStripMenuItem.Text = "Close";
            this.closeToolStripMenuItem.Click += new System.EventHandler(this.closeToolStripMenuItem_Click);
            // 
            // rePTSS
            // 
            this.rePTSS.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            this.rePTSS.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.rePTSS.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
            this.rePTSS.Location = new System.Drawing.Point(3, 27);
            this.rePTSS.Name = "rePTSS";
            this.rePTSS.Options.HorizontalRuler.ShowLeftIndent = false;
            this.rePTSS.Options.HorizontalRuler.ShowRightIndent = false;
            this.rePTSS.Options.HorizontalRuler.ShowTabs = false;
            this.rePTSS.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            this.rePTSS.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            this.rePTSS.ReadOnly = true;
            this.rePTSS.Size = new System.Drawing.Size(450, 180);
            this.rePTSS.TabIndex = 28;
            // 
            // frmAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(450, 576);
            this.Controls.Add(this.rePTSS);
            this.Controls.Add(this.lblMachine);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.linkProductWeb);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.btnUpdate);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblAppName);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About \"AppName\"";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmAbout_Load);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.tabMain.ResumeLayout(false);
            this.tpCredits.ResumeLayout(false);
            this.tpVersions.ResumeLayout(false);
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
