using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraRichEdit;

namespace BrireLix.MineModeller.Connect.Forms.About
{
    partial class frmAbout
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblVersion = new System.Windows.Forms.Label();
            this.lbl2 = new System.Windows.Forms.Label();
            this.cmdRefreshLicense = new DevExpress.XtraEditors.SimpleButton();
            this.rtbAcknowledgements = new System.Windows.Forms.RichTextBox();
            this.pnlStatus = new System.Windows.Forms.Panel();
            this.txtReason = new System.Windows.Forms.TextBox();
            this.llProductLink = new System.Windows.Forms.LinkLabel();
            this.tcSystemInfo = new System.Windows.Forms.TabControl();
            this.tpPortable = new System.Windows.Forms.TabPage();
            this.tpTechnicalInfo = new System.Windows.Forms.TabPage();
            this.rtbTechnicalInfo = new System.Windows.Forms.RichTextBox();
            this.lbl5 = new System.Windows.Forms.Label();
            this.msMain = new System.Windows.Forms.MenuStrip();
            this.mnuFile = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuCheckForUpdates = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuRequestLicense = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuLicenseOnline = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuClose = new System.Windows.Forms.ToolStripMenuItem();
            this.rtbPortable = new DevExpress.XtraRichEdit.RichEditControl();
            this.pnlStatus.SuspendLayout();
            this.tcSystemInfo.SuspendLayout();
            this.tpPortable.SuspendLayout();
            this.tpTechnicalInfo.SuspendLayout();
            this.msMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.AutoSize = true;
            this.lblStatus.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(5, 10);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new System.Drawing.Size(80, 13);
            this.lblStatus.TabIndex = 8;
            this.lblStatus.Text = "License status:";
            // 
            // lblVersion
            // 
            this.lblVersion.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lblVersion.Location = new System.Drawing.Point(-1, 230);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new System.Drawing.Size(450, 14);
            this.lblVersion.TabIndex = 18;
            this.lblVersion.Text = "Version";
            this.lblVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lbl2
            // 
            this.lbl2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl2.Location = new System.Drawing.Point(0, 217);
            this.lbl2.Name = "lbl2";
            this.lbl2.Size = new System.Drawing.Size(443, 13);
            this.lbl2.TabIndex = 17;
            this.lbl2.Text = "Application";
            this.lbl2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // cmdRefreshLicense
            // 
            this.cmdRefreshLicense.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdRefreshLicense.Location = new System.Drawing.Point(2, 447);
            this.cmdRefreshLicense.Name = "cmdRefreshLicense";
            this.cmdRefreshLicense.Size = new System.Drawing.Size(108, 23);
            this.cmdRefreshLicense.TabIndex = 19;
            this.cmdRefreshLicense.Text = "Refresh License";
            this.cmdRefreshLicense.Click += new System.EventHandler(this.cmdRefreshLicense_Click);
            // 
            // rtbAcknowledgements
            // 
            this.rtbAcknowledgements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbAcknowledgements.Location = new System.Drawing.Point(3, 3);
            this.rtbAcknowledgements.Name = "rtbAcknowledgements";
            this.rtbAcknowledgements.ReadOnly = true;
            this.rtbAcknowledgements.Size = new System.Drawing.Size(436, 149);
            this.rtbAcknowledgements.TabIndex = 21;
            this.rtbAcknowledgements.Text = "";
            this.rtbAcknowledgements.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.rtbAcknowledgements_LinkClicked);
            // 
            // pnlStatus
            // 
            this.pnlStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pnlStatus.Controls.Add(this.txtReason);
            this.pnlStatus.Controls.Add(this.lblStatus);
            this.pnlStatus.Location = new System.Drawing.Point(0, 476);
            this.pnlStatus.Name = "pnlStatus";
            this.pnlStatus.Size = new System.Drawing.Size(450, 100);
            this.pnlStatus.TabIndex = 22;
            // 
            // txtReason
            // 
            this.txtReason.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtReason.Location = new System.Drawing.Point(90, 9);
            this.txtReason.Margin = new System.Windows.Forms.Padding(2);
            this.txtReason.Multiline = true;
            this.txtReason.Name = "txtReason";
            this.txtReason.ReadOnly = true;
            this.txtReason.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.txtReason.Size = new System.Drawing.Size(355, 87);
            this.txtReason.TabIndex = 9;
            // 
            // llProductLink
            // 
            this.llProductLink.AutoSize = true;
            this.llProductLink.Location = new System.Drawing.Point(101, 97);
            this.llProductLink.Name = "llProductLink";
            this.llProductLink.Size = new System.Drawing.Size(0, 13);
            this.llProductLink.TabIndex = 23;
            this.llProductLink.Visible = false;
            this.llProductLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llProduct_LinkClicked);
            // 
            // tcSystemInfo
            // 
            this.tcSystemInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.tcSystemInfo.Controls.Add(this.tpPortable);
            this.tcSystemInfo.Controls.Add(this.tpTechnicalInfo);
            this.tcSystemInfo.Location = new System.Drawing.Point(0, 260);
            this.tcSystemInfo.Name = "tcSystemInfo";
            this.tcSystemInfo.SelectedIndex = 0;
            this.tcSystemInfo.Size = new System.Drawing.Size(450, 181);
            this.tcSystemInfo.TabIndex = 25;
            this.tcSystemInfo.SelectedIndexChanged += new System.EventHandler(this.tabPages_SelectedIndexChanged);
            // 
            // tpPortable
            // 
            this.tpPortable.Controls.Add(this.rtbAcknowledgements);
            this.tpPortable.Location = new System.Drawing.Point(4, 22);
            this.tpPortable.Name = "tpPortable";
            this.tpPortable.Padding = new System.Windows.Forms.Padding(3);
            this.tpPortable.Size = new System.Drawing.Size(442, 155);
            this.tpPortable.TabIndex = 0;
            this.tpPortable.Text = "Acknowledgements";
            this.tpPortable.UseVisualStyleBackColor = true;
            // 
            // tpTechnicalInfo
            // 
            this.tpTechnicalInfo.Controls.Add(this.rtbTechnicalInfo);
            this.tpTechnicalInfo.Location = new System.Drawing.Point(4, 22);
            this.tpTechnicalInfo.Name = "tpTechnicalInfo";
            this.tpTechnicalInfo.Padding = new System.Windows.Forms.Padding(3);
            this.tpTechnicalInfo.Size = new System.Drawing.Size(442, 155);
            this.tpTechnicalInfo.TabIndex = 1;
            this.tpTechnicalInfo.Text = "Technical Info";
            this.tpTechnicalInfo.UseVisualStyleBackColor = true;
            // 
            // rtbTechnicalInfo
            // 
            this.rtbTechnicalInfo.Dock = System.Windows.Forms.DockStyle.Fill;
            this.rtbTechnicalInfo.Location = new System.Drawing.Point(3, 3);
            this.rtbTechnicalInfo.Name = "rtbTechnicalInfo";
            this.rtbTechnicalInfo.ReadOnly = true;
            this.rtbTechnicalInfo.Size = new System.Drawing.Size(436, 149);
            this.rtbTechnicalInfo.TabIndex = 22;
            this.rtbTechnicalInfo.Text = "";
            // 
            // lbl5
            // 
            this.lbl5.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.lbl5.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.875F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lbl5.Location = new System.Drawing.Point(1, 244);
            this.lbl5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbl5.Name = "lbl5";
            this.lbl5.Size = new System.Drawing.Size(449, 12);
            this.lbl5.TabIndex = 26;
            this.lbl5.Text = "Domain \\ Machine (User";
            this.lbl5.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // msMain
            // 
            this.msMain.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.msMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuFile});
            this.msMain.Location = new System.Drawing.Point(0, 0);
            this.msMain.Name = "msMain";
            this.msMain.Padding = new System.Windows.Forms.Padding(3, 1, 0, 1);
            this.msMain.Size = new System.Drawing.Size(450, 24);
            this.msMain.TabIndex = 27;
            this.msMain.Text = "msMain";
            // 
            // mnuFile
            // 
            this.mnuFile.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuCheckForUpdates,
            this.mnuRequestLicense,
            this.mnuLicenseOnline,
            this.mnuClose});
            this.mnuFile.Name = "mnuFile";
            this.mnuFile.Size = new System.Drawing.Size(37, 22);
            this.mnuFile.Text = "File";
            // 
            // mnuCheckForUpdates
            // 
            this.mnuCheckForUpdates.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mnuCheckForUpdates.Name = "mnuCheckForUpdates";
            this.mnuCheckForUpdates.Size = new System.Drawing.Size(180, 22);
            this.mnuCheckForUpdates.Text = "Check for Updates";
            this.mnuCheckForUpdates.Click += new System.EventHandler(this.cmdAbout_Click);
            // 
            // mnuRequestLicense
            // 
            this.mnuRequestLicense.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mnuRequestLicense.Name = "mnuRequestLicense";
            this.mnuRequestLicense.Size = new System.Drawing.Size(180, 22);
            this.mnuRequestLicense.Text = "Request License";
            this.mnuRequestLicense.Click += new System.EventHandler(this.cmdRequestLicense_Click);
            // 
            // mnuLicenseOnline
            // 
            this.mnuLicenseOnline.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mnuLicenseOnline.Name = "mnuLicenseOnline";
            this.mnuLicenseOnline.Size = new System.Drawing.Size(180, 22);
            this.mnuLicenseOnline.Text = "License Online";
            this.mnuLicenseOnline.Click += new System.EventHandler(this.cmdLicenseOnline_Click);
            // 
            // mnuClose
            // 
            this.mnuClose.ImageScaling = System.Windows.Forms.ToolStripItemImageScaling.None;
            this.mnuClose.Name = "mnuClose";
            this.mnuClose.Size = new System.Drawing.Size(180, 22);
            this.mnuClose.Text = "Close";
            this.mnuClose.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // rtbPortable
            // 
            this.rtbPortable.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            this.rtbPortable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.rtbPortable.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
            this.rtbPortable.Location = new System.Drawing.Point(3, 27);
            this.rtbPortable.Name = "rtbPortable";
            this.rtbPortable.Options.HorizontalRuler.ShowLeftIndent = false;
            this.rtbPortable.Options.HorizontalRuler.ShowRightIndent = false;
            this.rtbPortable.Options.HorizontalRuler.ShowTabs = false;
            this.rtbPortable.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            this.rtbPortable.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            this.rtbPortable.ReadOnly = true;
            this.rtbPortable.Size = new System.Drawing.Size(450, 180);
            this.rtbPortable.TabIndex = 28;
            // 
            // frmAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
            this.ClientSize = new System.Drawing.Size(450, 576);
            this.Controls.Add(this.rtbPortable);
            this.Controls.Add(this.lbl5);
            this.Controls.Add(this.tcSystemInfo);
            this.Controls.Add(this.llProductLink);
            this.Controls.Add(this.pnlStatus);
            this.Controls.Add(this.cmdRefreshLicense);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lbl2);
            this.Controls.Add(this.msMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.msMain;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmAbout_Load);
            this.pnlStatus.ResumeLayout(false);
            this.pnlStatus.PerformLayout();
            this.tcSystemInfo.ResumeLayout(false);
            this.tpPortable.ResumeLayout(false);
            this.tpTechnicalInfo.ResumeLayout(false);
            this.msMain.ResumeLayout(false);
            this.msMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblVersion;
        private System.Windows.Forms.Label lbl2;
        private DevExpress.XtraEditors.SimpleButton cmdRefreshLicense;
        private System.Windows.Forms.RichTextBox rtbAcknowledgements;
        private System.Windows.Forms.Panel pnlStatus;
        private System.Windows.Forms.LinkLabel llProductLink;
        private System.Windows.Forms.TabControl tcSystemInfo;
        private System.Windows.Forms.TabPage tpPortable;
        private System.Windows.Forms.TabPage tpTechnicalInfo;
        private System.Windows.Forms.RichTextBox rtbTechnicalInfo;
        private System.Windows.Forms.Label lbl5;
        private System.Windows.Forms.MenuStrip msMain;
        private System.Windows.Forms.ToolStripMenuItem mnuFile;
        private System.Windows.Forms.ToolStripMenuItem mnuRequestLicense;
        private System.Windows.Forms.ToolStripMenuItem mnuLicenseOnline;
        private System.Windows.Forms.ToolStripMenuItem mnuClose;
        private System.Windows.Forms.TextBox txtReason;
        private DevExpress.XtraRichEdit.RichEditControl rtbPortable;
        private System.Windows.Forms.ToolStripMenuItem mnuCheckForUpdates;
    }
}
