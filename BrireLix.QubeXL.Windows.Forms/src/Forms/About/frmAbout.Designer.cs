namespace BrireLix.QubeXL.Windows.Forms.Forms.About
{
    partial class frmAbout
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label appVersion;
        private System.Windows.Forms.Label appName;
        private DevExpress.XtraEditors.SimpleButton licenseButton;
        private System.Windows.Forms.RichTextBox acknowledgements;
        private System.Windows.Forms.LinkLabel liProducts;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage tabPageAcknowledgements;
        private System.Windows.Forms.TabPage tabPageAssemblies;
        private System.Windows.Forms.RichTextBox acknowledgements2;
        private System.Windows.Forms.Label userIDLabel;
        private System.Windows.Forms.MenuStrip menuStrip;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem investigateToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem featureRequestToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exitToolStripMenuItem;
        private System.Windows.Forms.TextBox qubexlLicenseString;
        private DevExpress.XtraRichEdit.RichEditControl richEditControl;
        private DevExpress.XtraTab.XtraTabControl licenseTabControl;
        private DevExpress.XtraTab.XtraTabPage tabPageQubleXLLicense;
        private DevExpress.XtraTab.XtraTabPage tabPageSpatialLicense;
        private System.Windows.Forms.Label licenseStringLabel;
        private System.Windows.Forms.TextBox qubexlSpatialLicenseString;
        private System.Windows.Forms.ToolStripMenuItem checkForUpdatesToolStripMenuItem;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAbout));
            this.label1 = new System.Windows.Forms.Label();
            this.appVersion = new System.Windows.Forms.Label();
            this.appName = new System.Windows.Forms.Label();
            this.licenseButton = new DevExpress.XtraEditors.SimpleButton();
            this.acknowledgements = new System.Windows.Forms.RichTextBox();
            this.qubexlLicenseString = new System.Windows.Forms.TextBox();
            this.liProducts = new System.Windows.Forms.LinkLabel();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.tabPageAcknowledgements = new System.Windows.Forms.TabPage();
            this.tabPageAssemblies = new System.Windows.Forms.TabPage();
            this.acknowledgements2 = new System.Windows.Forms.RichTextBox();
            this.userIDLabel = new System.Windows.Forms.Label();
            this.menuStrip = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.checkForUpdatesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.investigateToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.featureRequestToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exitToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.richEditControl = new DevExpress.XtraRichEdit.RichEditControl();
            this.licenseTabControl = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageQubleXLLicense = new DevExpress.XtraTab.XtraTabPage();
            this.tabPageSpatialLicense = new DevExpress.XtraTab.XtraTabPage();
            this.licenseStringLabel = new System.Windows.Forms.Label();
            this.qubexlSpatialLicenseString = new System.Windows.Forms.TextBox();
            this.tabControl.SuspendLayout();
            this.tabPageAcknowledgements.SuspendLayout();
            this.tabPageAssemblies.SuspendLayout();
            this.menuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.licenseTabControl)).BeginInit();
            this.licenseTabControl.SuspendLayout();
            this.tabPageQubleXLLicense.SuspendLayout();
            this.tabPageSpatialLicense.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 8;
            this.label1.Text = "License Status:";
            // 
            // appVersion
            // 
            this.appVersion.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.appVersion.Location = new System.Drawing.Point(-1, 230);
            this.appVersion.Name = "appVersion";
            this.appVersion.Size = new System.Drawing.Size(496, 14);
            this.appVersion.TabIndex = 18;
            this.appVersion.Text = "Version";
            this.appVersion.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // appName
            // 
            this.appName.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.appName.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.appName.Location = new System.Drawing.Point(0, 217);
            this.appName.Name = "appName";
            this.appName.Size = new System.Drawing.Size(489, 13);
            this.appName.TabIndex = 17;
            this.appName.Text = "Application";
            this.appName.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // licenseButton
            // 
            this.licenseButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.licenseButton.Location = new System.Drawing.Point(2, 347);
            this.licenseButton.Name = "licenseButton";
            this.licenseButton.Size = new System.Drawing.Size(108, 23);
            this.licenseButton.TabIndex = 19;
            this.licenseButton.Text = "Change License";
            this.licenseButton.Click += new System.EventHandler(this.licenseButton_Click);
            // 
            // acknowledgements
            // 
            this.acknowledgements.Dock = System.Windows.Forms.DockStyle.Fill;
            this.acknowledgements.Location = new System.Drawing.Point(3, 3);
            this.acknowledgements.Name = "acknowledgements";
            this.acknowledgements.ReadOnly = true;
            this.acknowledgements.Size = new System.Drawing.Size(482, 49);
            this.acknowledgements.TabIndex = 21;
            this.acknowledgements.Text = "";
            this.acknowledgements.LinkClicked += new System.Windows.Forms.LinkClickedEventHandler(this.acknowledgements_LinkClicked);
            // 
            // qubexlLicenseString
            // 
            this.qubexlLicenseString.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.qubexlLicenseString.Location = new System.Drawing.Point(88, 6);
            this.qubexlLicenseString.Margin = new System.Windows.Forms.Padding(2);
            this.qubexlLicenseString.Multiline = true;
            this.qubexlLicenseString.Name = "qubexlLicenseString";
            this.qubexlLicenseString.ReadOnly = true;
            this.qubexlLicenseString.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.qubexlLicenseString.Size = new System.Drawing.Size(396, 66);
            this.qubexlLicenseString.TabIndex = 9;
            // 
            // liProducts
            // 
            this.liProducts.AutoSize = true;
            this.liProducts.Location = new System.Drawing.Point(101, 97);
            this.liProducts.Name = "liProducts";
            this.liProducts.Size = new System.Drawing.Size(0, 13);
            this.liProducts.TabIndex = 23;
            this.liProducts.Visible = false;
            this.liProducts.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.liProducts_LinkClicked);
            // 
            // tabControl
            // 
            this.tabControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.tabControl.Controls.Add(this.tabPageAcknowledgements);
            this.tabControl.Controls.Add(this.tabPageAssemblies);
            this.tabControl.Location = new System.Drawing.Point(0, 260);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(496, 81);
            this.tabControl.TabIndex = 25;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.tabControl_SelectedIndexChanged);
            // 
            // tabPageAcknowledgements
            // 
            this.tabPageAcknowledgements.Controls.Add(this.acknowledgements);
            this.tabPageAcknowledgements.Location = new System.Drawing.Point(4, 22);
            this.tabPageAcknowledgements.Name = "tabPageAcknowledgements";
            this.tabPageAcknowledgements.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAcknowledgements.Size = new System.Drawing.Size(488, 55);
            this.tabPageAcknowledgements.TabIndex = 0;
            this.tabPageAcknowledgements.Text = "Acknowledgements";
            this.tabPageAcknowledgements.UseVisualStyleBackColor = true;
            // 
            // tabPageAssemblies
            // 
            this.tabPageAssemblies.Controls.Add(this.acknowledgements2);
            this.tabPageAssemblies.Location = new System.Drawing.Point(4, 22);
            this.tabPageAssemblies.Name = "tabPageAssemblies";
            this.tabPageAssemblies.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageAssemblies.Size = new System.Drawing.Size(446, 55);
            this.tabPageAssemblies.TabIndex = 1;
            this.tabPageAssemblies.Text = "Assemblies";
            this.tabPageAssemblies.UseVisualStyleBackColor = true;
            // 
            // acknowledgements2
            // 
            this.acknowledgements2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.acknowledgements2.Location = new System.Drawing.Point(3, 3);
            this.acknowledgements2.Name = "acknowledgements2";
            this.acknowledgements2.ReadOnly = true;
            this.acknowledgements2.Size = new System.Drawing.Size(440, 49);
            this.acknowledgements2.TabIndex = 22;
            this.acknowledgements2.Text = "";
            // 
            // userIDLabel
            // 
            this.userIDLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.userIDLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 7.875F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.userIDLabel.Location = new System.Drawing.Point(1, 244);
            this.userIDLabel.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.userIDLabel.Name = "userIDLabel";
            this.userIDLabel.Size = new System.Drawing.Size(495, 12);
            this.userIDLabel.TabIndex = 26;
            this.userIDLabel.Text = "User ID";
            this.userIDLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // menuStrip
            // 
            this.menuStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.menuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem});
            this.menuStrip.Location = new System.Drawing.Point(0, 0);
            this.menuStrip.Name = "menuStrip";
            this.menuStrip.Padding = new System.Windows.Forms.Padding(3, 1, 0, 1);
            this.menuStrip.Size = new System.Drawing.Size(496, 24);
            this.menuStrip.TabIndex = 27;
            this.menuStrip.Text = "menuStrip";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.checkForUpdatesToolStripMenuItem,
            this.investigateToolStripMenuItem,
            this.featureRequestToolStripMenuItem,
            this.exitToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(37, 22);
            this.fileToolStripMenuItem.Text = "&File";
            // 
            // checkForUpdatesToolStripMenuItem
            // 
            this.checkForUpdatesToolStripMenuItem.Name = "checkForUpdatesToolStripMenuItem";
            this.checkForUpdatesToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.checkForUpdatesToolStripMenuItem.Text = "Check for Updates";
            this.checkForUpdatesToolStripMenuItem.Click += new System.EventHandler(this.btnCheckVersion_Click);
            // 
            // investigateToolStripMenuItem
            // 
            this.investigateToolStripMenuItem.Name = "investigateToolStripMenuItem";
            this.investigateToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.investigateToolStripMenuItem.Text = "Please Investigate";
            this.investigateToolStripMenuItem.Click += new System.EventHandler(this.investigateButton_Click);
            // 
            // featureRequestToolStripMenuItem
            // 
            this.featureRequestToolStripMenuItem.Name = "featureRequestToolStripMenuItem";
            this.featureRequestToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.featureRequestToolStripMenuItem.Text = "Feature Request";
            this.featureRequestToolStripMenuItem.Click += new System.EventHandler(this.featureRequestButton_Click);
            // 
            // exitToolStripMenuItem
            // 
            this.exitToolStripMenuItem.Name = "exitToolStripMenuItem";
            this.exitToolStripMenuItem.Size = new System.Drawing.Size(173, 22);
            this.exitToolStripMenuItem.Text = "Close";
            this.exitToolStripMenuItem.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // richEditControl
            // 
            this.richEditControl.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            this.richEditControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.richEditControl.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
            this.richEditControl.Location = new System.Drawing.Point(3, 27);
            this.richEditControl.Name = "richEditControl";
            this.richEditControl.Options.HorizontalRuler.ShowLeftIndent = false;
            this.richEditControl.Options.HorizontalRuler.ShowRightIndent = false;
            this.richEditControl.Options.HorizontalRuler.ShowTabs = false;
            this.richEditControl.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            this.richEditControl.Options.HorizontalScrollbar.Visibility = DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Hidden;
            this.richEditControl.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            this.richEditControl.Options.VerticalScrollbar.Visibility = DevExpress.XtraRichEdit.RichEditScrollbarVisibility.Hidden;
            this.richEditControl.ReadOnly = true;
            this.richEditControl.Size = new System.Drawing.Size(496, 180);
            this.richEditControl.TabIndex = 28;
            this.richEditControl.Unit = DevExpress.Office.DocumentUnit.Point;
            // 
            // licenseTabControl
            // 
            this.licenseTabControl.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.licenseTabControl.Location = new System.Drawing.Point(2, 374);
            this.licenseTabControl.Margin = new System.Windows.Forms.Padding(2);
            this.licenseTabControl.Name = "licenseTabControl";
            this.licenseTabControl.SelectedTabPage = this.tabPageQubleXLLicense;
            this.licenseTabControl.Size = new System.Drawing.Size(492, 101);
            this.licenseTabControl.TabIndex = 29;
            this.licenseTabControl.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageQubleXLLicense,
            this.tabPageSpatialLicense});
            // 
            // tabPageQubleXLLicense
            // 
            this.tabPageQubleXLLicense.Controls.Add(this.label1);
            this.tabPageQubleXLLicense.Controls.Add(this.qubexlLicenseString);
            this.tabPageQubleXLLicense.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageQubleXLLicense.Name = "tabPageQubleXLLicense";
            this.tabPageQubleXLLicense.Size = new System.Drawing.Size(490, 76);
            this.tabPageQubleXLLicense.Text = "QubeXL";
            // 
            // tabPageSpatialLicense
            // 
            this.tabPageSpatialLicense.Controls.Add(this.licenseStringLabel);
            this.tabPageSpatialLicense.Controls.Add(this.qubexlSpatialLicenseString);
            this.tabPageSpatialLicense.Margin = new System.Windows.Forms.Padding(2);
            this.tabPageSpatialLicense.Name = "tabPageSpatialLicense";
            this.tabPageSpatialLicense.Size = new System.Drawing.Size(448, 76);
            this.tabPageSpatialLicense.Text = "Spatial";
            // 
            // licenseStringLabel
            // 
            this.licenseStringLabel.AutoSize = true;
            this.licenseStringLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.licenseStringLabel.Location = new System.Drawing.Point(5, 6);
            this.licenseStringLabel.Name = "licenseStringLabel";
            this.licenseStringLabel.Size = new System.Drawing.Size(80, 13);
            this.licenseStringLabel.TabIndex = 10;
            this.licenseStringLabel.Text = "License Status:";
            // 
            // qubexlSpatialLicenseString
            // 
            this.qubexlSpatialLicenseString.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.qubexlSpatialLicenseString.Location = new System.Drawing.Point(91, 6);
            this.qubexlSpatialLicenseString.Margin = new System.Windows.Forms.Padding(2);
            this.qubexlSpatialLicenseString.Multiline = true;
            this.qubexlSpatialLicenseString.Name = "qubexlSpatialLicenseString";
            this.qubexlSpatialLicenseString.ReadOnly = true;
            this.qubexlSpatialLicenseString.ScrollBars = System.Windows.Forms.ScrollBars.Both;
            this.qubexlSpatialLicenseString.Size = new System.Drawing.Size(350, 66);
            this.qubexlSpatialLicenseString.TabIndex = 11;
            // 
            // frmAbout
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(220, 220, 255);
            this.ClientSize = new System.Drawing.Size(496, 476);
            this.Controls.Add(this.licenseTabControl);
            this.Controls.Add(this.richEditControl);
            this.Controls.Add(this.userIDLabel);
            this.Controls.Add(this.tabControl);
            this.Controls.Add(this.liProducts);
            this.Controls.Add(this.licenseButton);
            this.Controls.Add(this.appVersion);
            this.Controls.Add(this.appName);
            this.Controls.Add(this.menuStrip);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmAbout";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "About";
            this.TopMost = true;
            this.Load += new System.EventHandler(this.frmAbout_Load);
            this.tabControl.ResumeLayout(false);
            this.tabPageAcknowledgements.ResumeLayout(false);
            this.tabPageAssemblies.ResumeLayout(false);
            this.menuStrip.ResumeLayout(false);
            this.menuStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.licenseTabControl)).EndInit();
            this.licenseTabControl.ResumeLayout(false);
            this.tabPageQubleXLLicense.ResumeLayout(false);
            this.tabPageQubleXLLicense.PerformLayout();
            this.tabPageSpatialLicense.ResumeLayout(false);
            this.tabPageSpatialLicense.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
