namespace BrireLix.Spatial.Controls.Forms
{
    partial class PublishSpatialForm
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishSpatialForm));
            this.CancelFormButton = new DevExpress.XtraEditors.SimpleButton();
            this.SaveButton = new DevExpress.XtraEditors.SimpleButton();
            this.CommandPanel = new System.Windows.Forms.Panel();
            this.FileLocationPanel = new System.Windows.Forms.Panel();
            this.FileLocationButtonEdit = new DevExpress.XtraEditors.ButtonEdit();
            this.FileLocationLabel = new System.Windows.Forms.Label();
            this.PasswordPanel = new System.Windows.Forms.Panel();
            this.PublishPasswordUserControl = new BrireLix.Spatial.Controls.UserControls.PasswordUserControl();
            this.ExpiryPanel = new System.Windows.Forms.Panel();
            this.txtLockMachine = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.ClipDataCheckBox = new System.Windows.Forms.CheckBox();
            this.AllowDataCopyCheckBox = new System.Windows.Forms.CheckBox();
            this.ExpiryDateEdit = new DevExpress.XtraEditors.DateEdit();
            this.ExpiryDateCheckBox = new System.Windows.Forms.CheckBox();
            this.LogoPanel = new System.Windows.Forms.Panel();
            this.ClientLogoLabel = new System.Windows.Forms.Label();
            this.ClientLogoPictureEdit = new DevExpress.XtraEditors.PictureEdit();
            this.PublisherWebsiteTextBox = new System.Windows.Forms.TextBox();
            this.PublisherWebsiteLabel = new System.Windows.Forms.Label();
            this.PublisherLogoLabel = new System.Windows.Forms.Label();
            this.PublisherLogoPictureEdit = new DevExpress.XtraEditors.PictureEdit();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.CommandPanel.SuspendLayout();
            this.FileLocationPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FileLocationButtonEdit.Properties)).BeginInit();
            this.PasswordPanel.SuspendLayout();
            this.ExpiryPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ExpiryDateEdit.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExpiryDateEdit.Properties)).BeginInit();
            this.LogoPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ClientLogoPictureEdit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.PublisherLogoPictureEdit.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // CancelFormButton
            // 
            this.CancelFormButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.CancelFormButton.Image = global::BrireLix.Spatial.Controls.Properties.Resources.smallfail;
            this.CancelFormButton.Location = new System.Drawing.Point(483, 6);
            this.CancelFormButton.Margin = new System.Windows.Forms.Padding(6);
            this.CancelFormButton.Name = "CancelFormButton";
            this.CancelFormButton.Size = new System.Drawing.Size(150, 48);
            this.CancelFormButton.TabIndex = 1;
            this.CancelFormButton.Text = "Cancel";
            this.CancelFormButton.Click += new System.EventHandler(this.CancelButton_Click);
            // 
            // SaveButton
            // 
            this.SaveButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.SaveButton.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Save;
            this.SaveButton.Location = new System.Drawing.Point(321, 6);
            this.SaveButton.Margin = new System.Windows.Forms.Padding(6);
            this.SaveButton.Name = "SaveButton";
            this.SaveButton.Size = new System.Drawing.Size(150, 48);
            this.SaveButton.TabIndex = 2;
            this.SaveButton.Text = "Save";
            this.SaveButton.Click += new System.EventHandler(this.SaveButton_Click);
            // 
            // CommandPanel
            // 
            this.CommandPanel.Controls.Add(this.SaveButton);
            this.CommandPanel.Controls.Add(this.CancelFormButton);
            this.CommandPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.CommandPanel.Location = new System.Drawing.Point(0, 657);
            this.CommandPanel.Margin = new System.Windows.Forms.Padding(6);
            this.CommandPanel.Name = "CommandPanel";
            this.CommandPanel.Size = new System.Drawing.Size(643, 62);
            this.CommandPanel.TabIndex = 3;
            // 
            // FileLocationPanel
            // 
            this.FileLocationPanel.Controls.Add(this.FileLocationButtonEdit);
            this.FileLocationPanel.Controls.Add(this.FileLocationLabel);
            this.FileLocationPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.FileLocationPanel.Location = new System.Drawing.Point(0, 0);
            this.FileLocationPanel.Margin = new System.Windows.Forms.Padding(6);
            this.FileLocationPanel.Name = "FileLocationPanel";
            this.FileLocationPanel.Size = new System.Drawing.Size(643, 56);
            this.FileLocationPanel.TabIndex = 4;
            // 
            // FileLocationButtonEdit
            // 
            this.FileLocationButtonEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.FileLocationButtonEdit.Location = new System.Drawing.Point(200, 12);
            this.FileLocationButtonEdit.Margin = new System.Windows.Forms.Padding(6);
            this.FileLocationButtonEdit.Name = "FileLocationButtonEdit";
            this.FileLocationButtonEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton()});
            this.FileLocationButtonEdit.Size = new System.Drawing.Size(419, 34);
            this.FileLocationButtonEdit.TabIndex = 5;
            this.FileLocationButtonEdit.ToolTip = resources.GetString("FileLocationButtonEdit.ToolTip");
            this.FileLocationButtonEdit.ToolTipTitle = "Publish File";
            this.FileLocationButtonEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(this.FileLocationButtonEdit_ButtonClick);
            // 
            // FileLocationLabel
            // 
            this.FileLocationLabel.AutoSize = true;
            this.FileLocationLabel.Location = new System.Drawing.Point(6, 17);
            this.FileLocationLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.FileLocationLabel.Name = "FileLocationLabel";
            this.FileLocationLabel.Size = new System.Drawing.Size(53, 25);
            this.FileLocationLabel.TabIndex = 4;
            this.FileLocationLabel.Text = "File:";
            // 
            // PasswordPanel
            // 
            this.PasswordPanel.Controls.Add(this.PublishPasswordUserControl);
            this.PasswordPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.PasswordPanel.Location = new System.Drawing.Point(0, 56);
            this.PasswordPanel.Margin = new System.Windows.Forms.Padding(6);
            this.PasswordPanel.Name = "PasswordPanel";
            this.PasswordPanel.Size = new System.Drawing.Size(643, 144);
            this.PasswordPanel.TabIndex = 5;
            // 
            // PublishPasswordUserControl
            // 
            this.PublishPasswordUserControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.PublishPasswordUserControl.Location = new System.Drawing.Point(0, 0);
            this.PublishPasswordUserControl.Margin = new System.Windows.Forms.Padding(12);
            this.PublishPasswordUserControl.Name = "PublishPasswordUserControl";
            this.PublishPasswordUserControl.Size = new System.Drawing.Size(643, 144);
            this.PublishPasswordUserControl.TabIndex = 0;
            // 
            // ExpiryPanel
            // 
            this.ExpiryPanel.Controls.Add(this.txtLockMachine);
            this.ExpiryPanel.Controls.Add(this.label1);
            this.ExpiryPanel.Controls.Add(this.ClipDataCheckBox);
            this.ExpiryPanel.Controls.Add(this.AllowDataCopyCheckBox);
            this.ExpiryPanel.Controls.Add(this.ExpiryDateEdit);
            this.ExpiryPanel.Controls.Add(this.ExpiryDateCheckBox);
            this.ExpiryPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.ExpiryPanel.Location = new System.Drawing.Point(0, 200);
            this.ExpiryPanel.Margin = new System.Windows.Forms.Padding(6);
            this.ExpiryPanel.Name = "ExpiryPanel";
            this.ExpiryPanel.Size = new System.Drawing.Size(643, 151);
            this.ExpiryPanel.TabIndex = 6;
            // 
            // txtLockMachine
            // 
            this.txtLockMachine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtLockMachine.Location = new System.Drawing.Point(202, 105);
            this.txtLockMachine.Name = "txtLockMachine";
            this.txtLockMachine.Size = new System.Drawing.Size(414, 31);
            this.txtLockMachine.TabIndex = 6;
            this.toolTip1.SetToolTip(this.txtLockMachine, resources.GetString("txtLockMachine.ToolTip"));
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(21, 108);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(175, 25);
            this.label1.TabIndex = 5;
            this.label1.Text = "Lock to machine:";
            // 
            // ClipDataCheckBox
            // 
            this.ClipDataCheckBox.AutoSize = true;
            this.ClipDataCheckBox.Location = new System.Drawing.Point(312, 62);
            this.ClipDataCheckBox.Margin = new System.Windows.Forms.Padding(6);
            this.ClipDataCheckBox.Name = "ClipDataCheckBox";
            this.ClipDataCheckBox.Size = new System.Drawing.Size(275, 29);
            this.ClipDataCheckBox.TabIndex = 4;
            this.ClipDataCheckBox.Text = "Clip data to current view";
            this.toolTip1.SetToolTip(this.ClipDataCheckBox, "Only applies to layers that have been made internal.");
            this.ClipDataCheckBox.UseVisualStyleBackColor = true;
            // 
            // AllowDataCopyCheckBox
            // 
            this.AllowDataCopyCheckBox.AutoSize = true;
            this.AllowDataCopyCheckBox.Checked = true;
            this.AllowDataCopyCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.AllowDataCopyCheckBox.Location = new System.Drawing.Point(26, 62);
            this.AllowDataCopyCheckBox.Margin = new System.Windows.Forms.Padding(6);
            this.AllowDataCopyCheckBox.Name = "AllowDataCopyCheckBox";
            this.AllowDataCopyCheckBox.Size = new System.Drawing.Size(267, 29);
            this.AllowDataCopyCheckBox.TabIndex = 3;
            this.AllowDataCopyCheckBox.Text = "Allow data to be copied";
            this.AllowDataCopyCheckBox.UseVisualStyleBackColor = true;
            // 
            // ExpiryDateEdit
            // 
            this.ExpiryDateEdit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.ExpiryDateEdit.EditValue = null;
            this.ExpiryDateEdit.Location = new System.Drawing.Point(200, 12);
            this.ExpiryDateEdit.Margin = new System.Windows.Forms.Padding(6);
            this.ExpiryDateEdit.Name = "ExpiryDateEdit";
            this.ExpiryDateEdit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ExpiryDateEdit.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.ExpiryDateEdit.Properties.CalendarTimeProperties.DisplayFormat.FormatString = "yyyy-DD-mm";
            this.ExpiryDateEdit.Properties.CalendarTimeProperties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.ExpiryDateEdit.Properties.CalendarTimeProperties.EditFormat.FormatString = "yyyy-DD-mm";
            this.ExpiryDateEdit.Properties.CalendarTimeProperties.EditFormat.FormatType = DevExpress.Utils.FormatType.DateTime;
            this.ExpiryDateEdit.Size = new System.Drawing.Size(419, 34);
            this.ExpiryDateEdit.TabIndex = 2;
            // 
            // ExpiryDateCheckBox
            // 
            this.ExpiryDateCheckBox.AutoSize = true;
            this.ExpiryDateCheckBox.Location = new System.Drawing.Point(24, 15);
            this.ExpiryDateCheckBox.Margin = new System.Windows.Forms.Padding(6);
            this.ExpiryDateCheckBox.Name = "ExpiryDateCheckBox";
            this.ExpiryDateCheckBox.Size = new System.Drawing.Size(156, 29);
            this.ExpiryDateCheckBox.TabIndex = 0;
            this.ExpiryDateCheckBox.Text = "Expire Data";
            this.ExpiryDateCheckBox.UseVisualStyleBackColor = true;
            // 
            // LogoPanel
            // 
            this.LogoPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.LogoPanel.Controls.Add(this.ClientLogoLabel);
            this.LogoPanel.Controls.Add(this.ClientLogoPictureEdit);
            this.LogoPanel.Controls.Add(this.PublisherWebsiteTextBox);
            this.LogoPanel.Controls.Add(this.PublisherWebsiteLabel);
            this.LogoPanel.Controls.Add(this.PublisherLogoLabel);
            this.LogoPanel.Controls.Add(this.PublisherLogoPictureEdit);
            this.LogoPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.LogoPanel.Location = new System.Drawing.Point(0, 351);
            this.LogoPanel.Margin = new System.Windows.Forms.Padding(6);
            this.LogoPanel.Name = "LogoPanel";
            this.LogoPanel.Size = new System.Drawing.Size(643, 306);
            this.LogoPanel.TabIndex = 7;
            // 
            // ClientLogoLabel
            // 
            this.ClientLogoLabel.AutoSize = true;
            this.ClientLogoLabel.Location = new System.Drawing.Point(34, 175);
            this.ClientLogoLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.ClientLogoLabel.Name = "ClientLogoLabel";
            this.ClientLogoLabel.Size = new System.Drawing.Size(120, 25);
            this.ClientLogoLabel.TabIndex = 6;
            this.ClientLogoLabel.Text = "Client logo:";
            // 
            // ClientLogoPictureEdit
            // 
            this.ClientLogoPictureEdit.Cursor = System.Windows.Forms.Cursors.Default;
            this.ClientLogoPictureEdit.Location = new System.Drawing.Point(198, 150);
            this.ClientLogoPictureEdit.Margin = new System.Windows.Forms.Padding(6);
            this.ClientLogoPictureEdit.Name = "ClientLogoPictureEdit";
            this.ClientLogoPictureEdit.Size = new System.Drawing.Size(240, 77);
            this.ClientLogoPictureEdit.TabIndex = 5;
            this.ClientLogoPictureEdit.DoubleClick += new System.EventHandler(this.ClientLogoPictureEdit_DoubleClick);
            // 
            // PublisherWebsiteTextBox
            // 
            this.PublisherWebsiteTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.PublisherWebsiteTextBox.Location = new System.Drawing.Point(198, 100);
            this.PublisherWebsiteTextBox.Margin = new System.Windows.Forms.Padding(6);
            this.PublisherWebsiteTextBox.Name = "PublisherWebsiteTextBox";
            this.PublisherWebsiteTextBox.Size = new System.Drawing.Size(417, 31);
            this.PublisherWebsiteTextBox.TabIndex = 4;
            // 
            // PublisherWebsiteLabel
            // 
            this.PublisherWebsiteLabel.AutoSize = true;
            this.PublisherWebsiteLabel.Location = new System.Drawing.Point(6, 106);
            this.PublisherWebsiteLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.PublisherWebsiteLabel.Name = "PublisherWebsiteLabel";
            this.PublisherWebsiteLabel.Size = new System.Drawing.Size(187, 25);
            this.PublisherWebsiteLabel.TabIndex = 3;
            this.PublisherWebsiteLabel.Text = "Publisher website:";
            // 
            // PublisherLogoLabel
            // 
            this.PublisherLogoLabel.AutoSize = true;
            this.PublisherLogoLabel.Location = new System.Drawing.Point(34, 37);
            this.PublisherLogoLabel.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.PublisherLogoLabel.Name = "PublisherLogoLabel";
            this.PublisherLogoLabel.Size = new System.Drawing.Size(155, 25);
            this.PublisherLogoLabel.TabIndex = 2;
            this.PublisherLogoLabel.Text = "Publisher logo:";
            // 
            // PublisherLogoPictureEdit
            // 
            this.PublisherLogoPictureEdit.Cursor = System.Windows.Forms.Cursors.Default;
            this.PublisherLogoPictureEdit.Location = new System.Drawing.Point(198, 12);
            this.PublisherLogoPictureEdit.Margin = new System.Windows.Forms.Padding(6);
            this.PublisherLogoPictureEdit.Name = "PublisherLogoPictureEdit";
            this.PublisherLogoPictureEdit.Size = new System.Drawing.Size(240, 77);
            this.PublisherLogoPictureEdit.TabIndex = 1;
            this.PublisherLogoPictureEdit.DoubleClick += new System.EventHandler(this.PublisherLogoPictureEdit_DoubleClick);
            // 
            // PublishSpatialForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(643, 719);
            this.Controls.Add(this.LogoPanel);
            this.Controls.Add(this.ExpiryPanel);
            this.Controls.Add(this.PasswordPanel);
            this.Controls.Add(this.CommandPanel);
            this.Controls.Add(this.FileLocationPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(6);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PublishSpatialForm";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Publish Settings";
            this.CommandPanel.ResumeLayout(false);
            this.FileLocationPanel.ResumeLayout(false);
            this.FileLocationPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.FileLocationButtonEdit.Properties)).EndInit();
            this.PasswordPanel.ResumeLayout(false);
            this.ExpiryPanel.ResumeLayout(false);
            this.ExpiryPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ExpiryDateEdit.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ExpiryDateEdit.Properties)).EndInit();
            this.LogoPanel.ResumeLayout(false);
            this.LogoPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ClientLogoPictureEdit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.PublisherLogoPictureEdit.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraEditors.SimpleButton CancelFormButton;
        private DevExpress.XtraEditors.SimpleButton SaveButton;
        private System.Windows.Forms.Panel CommandPanel;
        private System.Windows.Forms.Panel FileLocationPanel;
        private System.Windows.Forms.Label FileLocationLabel;
        private DevExpress.XtraEditors.ButtonEdit FileLocationButtonEdit;
        private System.Windows.Forms.Panel PasswordPanel;
        private BrireLix.Spatial.Controls.UserControls.PasswordUserControl PublishPasswordUserControl;
        private System.Windows.Forms.Panel ExpiryPanel;
        private System.Windows.Forms.CheckBox ExpiryDateCheckBox;
        private DevExpress.XtraEditors.DateEdit ExpiryDateEdit;
        private System.Windows.Forms.CheckBox AllowDataCopyCheckBox;
        private System.Windows.Forms.Panel LogoPanel;
        private System.Windows.Forms.TextBox PublisherWebsiteTextBox;
        private System.Windows.Forms.Label PublisherWebsiteLabel;
        private System.Windows.Forms.Label PublisherLogoLabel;
        private DevExpress.XtraEditors.PictureEdit PublisherLogoPictureEdit;
        private System.Windows.Forms.Label ClientLogoLabel;
        private DevExpress.XtraEditors.PictureEdit ClientLogoPictureEdit;
        private System.Windows.Forms.CheckBox ClipDataCheckBox;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.TextBox txtLockMachine;
        private System.Windows.Forms.Label label1;
    }
}
