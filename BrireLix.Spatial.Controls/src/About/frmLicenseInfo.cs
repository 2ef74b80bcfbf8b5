/*
 * Shows a modal licensing dialog whose three tabs choose between a cloud login, a pasted or
 * file-loaded licence key, and a licence server URL. The caller assigns Parameters, and its setter
 * fills the controls. The selected tab index doubles as the licence type. OK checks only the
 * fields of the selected tab, then copies every field back into the same Parameters object and
 * closes with DialogResult.OK. Cancel closes without that copy.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.About
{
    /// <summary>
    /// Collects licence settings through three tab pages and writes them into the object held in
    /// Parameters, which the caller can read back after the dialog ends. Data comes in through the
    /// Parameters setter, which pushes the stored values into the controls through the public
    /// properties. It goes out through the OK handler, which validates the selected tab and then
    /// copies the properties back. The password takes a different path: the edit handler writes it
    /// out on each change, and the setter never loads it in. Parameters must be assigned before the
    /// dialog is shown, because a password edit or an OK click reads the field.
    /// </summary>
    internal class frmLicenseInfo : Form
    {
        /// <summary>
        /// Caller-supplied settings object that OK and every password edit write into, so it must
        /// be assigned before the dialog is shown.
        /// </summary>
        Parameters parameters;
        private TextBox txtLicense;
        private DevExpress.XtraEditors.SimpleButton btnLoad;
        private DevExpress.XtraEditors.SimpleButton btnOk;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private System.ComponentModel.IContainer components;
        private ToolTip ttMain;
        private DevExpress.XtraEditors.PanelControl OkCancelPanelControl;
        /// <summary>
        /// Read-only display at the top of the dialog; its text comes only from the embedded
        /// resource loaded in the constructor.
        /// </summary>
        private DevExpress.XtraRichEdit.RichEditControl reSYVETIA;
        /// <summary>
        /// The designer selects the local file page, index 1, so a dialog opened without setting
        /// Parameters starts on the File licence type.
        /// </summary>
        private DevExpress.XtraTab.XtraTabControl tabLicType;
        private DevExpress.XtraTab.XtraTabPage tpLocalLicense;
        private DevExpress.XtraTab.XtraTabPage tpServerLicense;
        private TextBox txtLicenseServer;
        private Label label1;
        private DevExpress.XtraTab.XtraTabPage tpCloudLicense;
        private TableLayoutPanel tabLayCloud;
        private DevExpress.XtraEditors.LabelControl labelControl1;
        /// <summary>
        /// Its raw text is what OK validates, while UserName returns it trimmed, so an entry of
        /// only spaces fails the check instead of saving an empty name.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit txtUsername;
        private DevExpress.XtraEditors.LabelControl labelControl2;
        /// <summary>
        /// Masked with '*' in the designer; its EditValueChanged handler is the only place the
        /// password reaches Parameters.
        /// </summary>
        private DevExpress.XtraEditors.TextEdit txtPassword;
        private DevExpress.XtraEditors.CheckEdit chkSavePassword;

        public frmLicenseInfo()
        {
            // Must run before the resource load below, because reSYVETIA is created inside
            // InitializeComponent.
            InitializeComponent();
            // Loads an RTF document embedded in this assembly into the read-only rich edit box at
            // the top of the dialog; the using block closes the resource stream once it has been
            // read.
            using (var reader = new System.IO.StreamReader(this.GetType().Assembly.GetManifestResourceStream("BrireLix.Spatial.Controls.AboutSYVETIA.rtf")))
            {
                reSYVETIA.RtfText = reader.ReadToEnd();
            }
        }

        public Parameters Parameters
        {
            get => parameters;
            // Order matters here. Setting the server URL switches to the Server tab when the URL
            // is non-blank, and the stored licence type assigned next overrides that. So a saved
            // Cloud type with a leftover URL still opens on the Cloud tab.
            set
            {
                // The value is dereferenced straight away, so assigning null throws here before
                // any control changes.
                parameters = value;
                LicenseServerURL = parameters.ServerUrl;
                this.LicenseType = parameters.LicenseType;
                this.LicenseKey = parameters.LicenseKey;
                // The password box is not filled here, so it opens empty whatever
                // Parameters.Password holds.
                UserName = parameters.Username;
                SavePassword = parameters.SavePassword;
            }
        }

        public string LicenseServerURL
        { get=>txtLicenseServer.Text;
               set
            {
                txtLicenseServer.Text = value;
                // A blank or whitespace URL leaves the current tab unchanged.
                if (!String.IsNullOrWhiteSpace(value))
                {
                    this.LicenseType = Parameters.LicenseTypeEnum.Server;
                }
            }
        }

        public Parameters.LicenseTypeEnum LicenseType
        {
            // The enum is cast straight to and from the tab index, so its values must follow the
            // page order added in InitializeComponent: 0 is the Cloud page, 1 the local file page
            // and 2 the server page. Reordering the tabs changes which licence type is reported.
            get => (Parameters.LicenseTypeEnum)this.tabLicType.SelectedTabPageIndex;
            set { this.tabLicType.SelectedTabPageIndex = (int)value; }
        }

        public string LicenseKey
        { get => txtLicense.Text;
            set
            {
                txtLicense.Text = value;
            }
        }

        private void btnLoad_Click(object sender, EventArgs e)
        {
            // The filter at index 1 is preselected, so the dialog first lists only .lic files
            // until the user picks the second filter.
            OpenFileDialog fileDialog = new OpenFileDialog();
            fileDialog.Title = "Select the licence file provided by BrireLix Software Solutions";
            fileDialog.Filter = "Licence Files (*.lic)|*.lic|All files (*.*)|*.*";

            // Cancelling the file dialog leaves the current key text untouched.
            if (fileDialog.ShowDialog() != DialogResult.OK)
            {
                return;
            }

            try
            {
                // The whole file becomes the key text. A read error such as a missing or locked
                // file is reported, and the previous text is kept because the assignment never
                // runs.
                string content = System.IO.File.ReadAllText(fileDialog.FileName);
                // Replaces the whole key text rather than appending, so loading a second file
                // discards the first.
                txtLicense.Text = content;

            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to load file: " + ex.Message);
            }
        }

        public string UserName
        { get=>txtUsername.Text.Trim();
            set { txtUsername.Text = value; }
        }

        public string Password
        {
            get => this.txtPassword.Text;
            set { txtPassword.Text = value; }
        }

        public bool SavePassword
        {
            get => chkSavePassword.Checked;
            set { chkSavePassword.Checked = value; }
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Each case checks only the inputs its own tab needs. A failed check returns with the
            // dialog still open, before anything below is copied.
            switch (LicenseType)
            {
                case Parameters.LicenseTypeEnum.Cloud:
                    if (string.IsNullOrWhiteSpace(txtUsername.Text))
                    {
                        MessageBox.Show("Please enter the Username/Email.", "No user name/email entered", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    if (string.IsNullOrWhiteSpace(txtPassword.Text))
                    {
                        MessageBox.Show("Please enter a valid password.", "No password entered", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    break;

                case Parameters.LicenseTypeEnum.Server:
                    if (string.IsNullOrWhiteSpace(txtLicenseServer.Text))
                    {
                        MessageBox.Show("Please enter the license server URL in the textbox.", "No license server URL entered", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    break;

                case Parameters.LicenseTypeEnum.File:
                    if (string.IsNullOrWhiteSpace(txtLicense.Text))
                    {
                        MessageBox.Show("Please enter the license info in the textbox.", "No license entered", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                        return;
                    }
                    break;

            }
            // Every field is copied whichever tab is selected, so values typed on the other tabs
            // also end up in Parameters.
            this.parameters.LicenseType = LicenseType;
            this.parameters.Username = UserName;
            this.parameters.SavePassword = SavePassword;
            this.parameters.ServerUrl = LicenseServerURL;
            this.parameters.LicenseKey = LicenseKey;

            // The caller sees DialogResult.OK only on this path, and only this path copies the
            // non-password fields.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The designer also makes this the form's CancelButton, so pressing Esc ends up with
            // the same Cancel result.
            DialogResult = DialogResult.Cancel;
            Close();
        }

        private void frmLicenseInfo_Load(object sender, EventArgs e)
        {
            // The title is built from the running application's product name, replacing the
            // designer's default text.
            this.Text = Application.ProductName + " Licensing Information";
        }

        private void txtPassword_EditValueChanged(object sender, EventArgs e)
        {
            // The password goes into Parameters on every edit rather than in the OK handler, so it
            // reaches the settings object as soon as it is typed.
            this.parameters.Password = txtPassword.Text;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // components holds only the tooltip, which is created with it; the child controls are
            // disposed by base.Dispose through the form's Controls collection.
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLicenseInfo));
            this.txtLicense = new System.Windows.Forms.TextBox();
            this.btnLoad = new DevExpress.XtraEditors.SimpleButton();
            this.btnOk = new DevExpress.XtraEditors.SimpleButton();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.reSYVETIA = new DevExpress.XtraRichEdit.RichEditControl();
            this.OkCancelPanelControl = new DevExpress.XtraEditors.PanelControl();
            this.tabLicType = new DevExpress.XtraTab.XtraTabControl();
            this.tpCloudLicense = new DevExpress.XtraTab.XtraTabPage();
            this.tabLayCloud = new System.Windows.Forms.TableLayoutPanel();
            this.labelControl1 = new DevExpress.XtraEditors.LabelControl();
            this.txtUsername = new DevExpress.XtraEditors.TextEdit();
            this.labelControl2 = new DevExpress.XtraEditors.LabelControl();
            this.txtPassword = new DevExpress.XtraEditors.TextEdit();
            this.chkSavePassword = new DevExpress.XtraEditors.CheckEdit();
            this.tpLocalLicense = new DevExpress.XtraTab.XtraTabPage();
            this.tpServerLicense = new DevExpress.XtraTab.XtraTabPage();
            this.txtLicenseServer = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.OkCancelPanelControl)).BeginInit();
            this.OkCancelPanelControl.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tabLicType)).BeginInit();
            this.tabLicType.SuspendLayout();
            this.tpCloudLicense.SuspendLayout();
            this.tabLayCloud.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsername.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSavePassword.Properties)).BeginInit();
            this.tpLocalLicense.SuspendLayout();
            this.tpServerLicense.SuspendLayout();
            this.SuspendLayout();
            // 
            // txtLicense
            // 
            this.txtLicense.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLicense.BackColor = System.Drawing.Color.White;
            this.txtLicense.Location = new System.Drawing.Point(3, 3);
            this.txtLicense.Multiline = true;
            this.txtLicense.Name = "txtLicense";
            this.txtLicense.Size = new System.Drawing.Size(331, 88);
            this.txtLicense.TabIndex = 0;
            this.ttMain.SetToolTip(this.txtLicense, "Paste the license obtained from the https://licensing.example site here and click " +
        "OK to load it");
            // 
            // btnLoad
            // 
            this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnLoad.Location = new System.Drawing.Point(3, 98);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(145, 23);
            this.btnLoad.TabIndex = 1;
            this.btnLoad.Text = "Load license from file";
            this.btnLoad.Click += new System.EventHandler(this.btnLoad_Click);
            // 
            // btnOk
            // 
            this.btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOk.Location = new System.Drawing.Point(164, 6);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = "OK";
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(248, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // reSYVETIA
            // 
            this.reSYVETIA.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            this.reSYVETIA.Dock = System.Windows.Forms.DockStyle.Top;
            this.reSYVETIA.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
            this.reSYVETIA.Location = new System.Drawing.Point(0, 0);
            this.reSYVETIA.Name = "reSYVETIA";
            this.reSYVETIA.Options.HorizontalRuler.ShowLeftIndent = false;
            this.reSYVETIA.Options.HorizontalRuler.ShowRightIndent = false;
            this.reSYVETIA.Options.HorizontalRuler.ShowTabs = false;
            this.reSYVETIA.Options.HorizontalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            this.reSYVETIA.Options.VerticalRuler.Visibility = DevExpress.XtraRichEdit.RichEditRulerVisibility.Hidden;
            this.reSYVETIA.ReadOnly = true;
            this.reSYVETIA.Size = new System.Drawing.Size(335, 190);
            this.reSYVETIA.TabIndex = 7;
            // 
            // OkCancelPanelControl
            // 
            this.OkCancelPanelControl.Controls.Add(this.btnCancel);
            this.OkCancelPanelControl.Controls.Add(this.btnOk);
            this.OkCancelPanelControl.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.OkCancelPanelControl.Location = new System.Drawing.Point(0, 341);
            this.OkCancelPanelControl.Name = "OkCancelPanelControl";
            this.OkCancelPanelControl.Size = new System.Drawing.Size(335, 34);
            this.OkCancelPanelControl.TabIndex = 10;
            // 
            // tabLicType
            // 
            this.tabLicType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabLicType.Location = new System.Drawing.Point(0, 190);
            this.tabLicType.Name = "tabLicType";
            this.tabLicType.SelectedTabPage = this.tpLocalLicense;
            this.tabLicType.Size = new System.Drawing.Size(335, 151);
            this.tabLicType.TabIndex = 2;
            this.tabLicType.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpCloudLicense,
            this.tpLocalLicense,
            this.tpServerLicense});
            // 
            // tpCloudLicense
            // 
            this.tpCloudLicense.Controls.Add(this.tabLayCloud);
            this.tpCloudLicense.Margin = new System.Windows.Forms.Padding(1);
            this.tpCloudLicense.Name = "tpCloudLicense";
            this.tpCloudLicense.Size = new System.Drawing.Size(333, 126);
            this.tpCloudLicense.Text = "Cloud License";
            // 
            // tabLayCloud
            // 
            this.tabLayCloud.ColumnCount = 2;
            this.tabLayCloud.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tabLayCloud.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.tabLayCloud.Controls.Add(this.labelControl1, 0, 0);
            this.tabLayCloud.Controls.Add(this.txtUsername, 1, 0);
            this.tabLayCloud.Controls.Add(this.labelControl2, 0, 1);
            this.tabLayCloud.Controls.Add(this.txtPassword, 1, 1);
            this.tabLayCloud.Controls.Add(this.chkSavePassword, 0, 2);
            this.tabLayCloud.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabLayCloud.Location = new System.Drawing.Point(0, 0);
            this.tabLayCloud.Margin = new System.Windows.Forms.Padding(2);
            this.tabLayCloud.Name = "tabLayCloud";
            this.tabLayCloud.RowCount = 4;
            this.tabLayCloud.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tabLayCloud.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tabLayCloud.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tabLayCloud.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tabLayCloud.Size = new System.Drawing.Size(333, 126);
            this.tabLayCloud.TabIndex = 0;
            // 
            // labelControl1
            // 
            this.labelControl1.Location = new System.Drawing.Point(3, 3);
            this.labelControl1.Name = "labelControl1";
            this.labelControl1.Size = new System.Drawing.Size(52, 13);
            this.labelControl1.TabIndex = 0;
            this.labelControl1.Text = "Username:";
            // 
            // txtUsername
            // 
            this.txtUsername.Location = new System.Drawing.Point(103, 1);
            this.txtUsername.Margin = new System.Windows.Forms.Padding(1);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(150, 20);
            this.txtUsername.TabIndex = 1;
            // 
            // labelControl2
            // 
            this.labelControl2.Location = new System.Drawing.Point(3, 25);
            this.labelControl2.Name = "labelControl2";
            this.labelControl2.Size = new System.Drawing.Size(50, 13);
            this.labelControl2.TabIndex = 2;
            this.labelControl2.Text = "Password:";
            // 
            // txtPassword
            // 
            this.txtPassword.Location = new System.Drawing.Point(103, 23);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(1);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.Properties.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(150, 20);
            this.txtPassword.TabIndex = 3;
            this.txtPassword.EditValueChanged += new System.EventHandler(this.txtPassword_EditValueChanged);
            // 
            // chkSavePassword
            // 
            this.chkSavePassword.AutoSizeInLayoutControl = true;
            this.chkSavePassword.Location = new System.Drawing.Point(3, 47);
            this.chkSavePassword.Name = "chkSavePassword";
            this.chkSavePassword.Properties.AutoWidth = true;
            this.chkSavePassword.Properties.Caption = "Save password";
            this.chkSavePassword.Size = new System.Drawing.Size(96, 20);
            this.chkSavePassword.TabIndex = 4;
            // 
            // tpLocalLicense
            // 
            this.tpLocalLicense.Controls.Add(this.txtLicense);
            this.tpLocalLicense.Controls.Add(this.btnLoad);
            this.tpLocalLicense.Name = "tpLocalLicense";
            this.tpLocalLicense.Size = new System.Drawing.Size(333, 126);
            this.tpLocalLicense.Text = "Local License File";
            // 
            // tpServerLicense
            // 
            this.tpServerLicense.Controls.Add(this.txtLicenseServer);
            this.tpServerLicense.Controls.Add(this.label1);
            this.tpServerLicense.Name = "tpServerLicense";
            this.tpServerLicense.Size = new System.Drawing.Size(333, 126);
            this.tpServerLicense.Text = "Server License";
            // 
            // txtLicenseServer
            // 
            this.txtLicenseServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLicenseServer.Location = new System.Drawing.Point(132, 28);
            this.txtLicenseServer.Name = "txtLicenseServer";
            this.txtLicenseServer.Size = new System.Drawing.Size(149, 21);
            this.txtLicenseServer.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(27, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(103, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "License Server URL:";
            // 
            // frmLicenseInfo
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(335, 375);
            this.Controls.Add(this.tabLicType);
            this.Controls.Add(this.reSYVETIA);
            this.Controls.Add(this.OkCancelPanelControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmLicenseInfo";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "License Information";
            this.Load += new System.EventHandler(this.frmLicenseInfo_Load);
            ((System.ComponentModel.ISupportInitialize)(this.OkCancelPanelControl)).EndInit();
            this.OkCancelPanelControl.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tabLicType)).EndInit();
            this.tabLicType.ResumeLayout(false);
            this.tpCloudLicense.ResumeLayout(false);
            this.tabLayCloud.ResumeLayout(false);
            this.tabLayCloud.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsername.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassword.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkSavePassword.Properties)).EndInit();
            this.tpLocalLicense.ResumeLayout(false);
            this.tpLocalLicense.PerformLayout();
            this.tpServerLicense.ResumeLayout(false);
            this.tpServerLicense.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
