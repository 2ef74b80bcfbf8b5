using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using DevExpress.XtraEditors.Repository;

namespace BrireLix.Spatial.Controls.UserControls
{
    public partial class ucSqlConnection : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private TextBox txtUsername;
        private ComboBox cbDatabase;
        private TextBox txtPassword;
        private ComboBox cbServer;
        private SimpleButton cmdTest;
        private CheckBox chkIntegrated;
        private LayoutControl ucSqlConnectionlayoutControl1ConvertedLayout;
        private LayoutControlGroup layoutControlGroup1;
        private LayoutControlGroup tblCredentialsitem;
        private LayoutControlItem txtUsernameitem;
        private LayoutControlItem cbDatabaseitem;
        private LayoutControlItem txtPassworditem;
        private LayoutControlItem cbServeritem;
        private LayoutControlItem chkIntegrateditem;
        private LayoutControlItem cmdTestitem;
        private CheckEdit chkTrustCertificates;
        private LayoutControlItem layoutControlItem1;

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
            DevExpress.XtraLayout.ColumnDefinition columnDefinition1 = new DevExpress.XtraLayout.ColumnDefinition();
            DevExpress.XtraLayout.ColumnDefinition columnDefinition2 = new DevExpress.XtraLayout.ColumnDefinition();
            DevExpress.XtraLayout.ColumnDefinition columnDefinition3 = new DevExpress.XtraLayout.ColumnDefinition();
            DevExpress.XtraLayout.ColumnDefinition columnDefinition4 = new DevExpress.XtraLayout.ColumnDefinition();
            DevExpress.XtraLayout.RowDefinition rowDefinition1 = new DevExpress.XtraLayout.RowDefinition();
            DevExpress.XtraLayout.RowDefinition rowDefinition2 = new DevExpress.XtraLayout.RowDefinition();
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.cbDatabase = new System.Windows.Forms.ComboBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.cbServer = new System.Windows.Forms.ComboBox();
            this.cmdTest = new DevExpress.XtraEditors.SimpleButton();
            this.chkIntegrated = new System.Windows.Forms.CheckBox();
            this.ucSqlConnectionlayoutControl1ConvertedLayout = new DevExpress.XtraLayout.LayoutControl();
            this.layoutControlGroup1 = new DevExpress.XtraLayout.LayoutControlGroup();
            this.tblCredentialsitem = new DevExpress.XtraLayout.LayoutControlGroup();
            this.txtUsernameitem = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbDatabaseitem = new DevExpress.XtraLayout.LayoutControlItem();
            this.txtPassworditem = new DevExpress.XtraLayout.LayoutControlItem();
            this.cbServeritem = new DevExpress.XtraLayout.LayoutControlItem();
            this.chkIntegrateditem = new DevExpress.XtraLayout.LayoutControlItem();
            this.cmdTestitem = new DevExpress.XtraLayout.LayoutControlItem();
            this.chkTrustCertificates = new DevExpress.XtraEditors.CheckEdit();
            this.layoutControlItem1 = new DevExpress.XtraLayout.LayoutControlItem();
            ((System.ComponentModel.ISupportInitialize)(this.ucSqlConnectionlayoutControl1ConvertedLayout)).BeginInit();
            this.ucSqlConnectionlayoutControl1ConvertedLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tblCredentialsitem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsernameitem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDatabaseitem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassworditem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbServeritem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIntegrateditem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdTestitem)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTrustCertificates.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).BeginInit();
            this.SuspendLayout();
            // 
            // txtUsername
            // 
            this.txtUsername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUsername.Location = new System.Drawing.Point(95, 60);
            this.txtUsername.Margin = new System.Windows.Forms.Padding(4);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(255, 25);
            this.txtUsername.TabIndex = 12;
            // 
            // cbDatabase
            // 
            this.cbDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDatabase.FormattingEnabled = true;
            this.cbDatabase.Location = new System.Drawing.Point(446, 89);
            this.cbDatabase.Margin = new System.Windows.Forms.Padding(4);
            this.cbDatabase.Name = "cbDatabase";
            this.cbDatabase.Size = new System.Drawing.Size(255, 24);
            this.cbDatabase.TabIndex = 18;
            this.cbDatabase.DropDown += new System.EventHandler(this.cbDatabase_DropDown);
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.Location = new System.Drawing.Point(446, 60);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(4);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(255, 25);
            this.txtPassword.TabIndex = 14;
            // 
            // cbServer
            // 
            this.cbServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.cbServer.FormattingEnabled = true;
            this.cbServer.Location = new System.Drawing.Point(95, 89);
            this.cbServer.Margin = new System.Windows.Forms.Padding(4);
            this.cbServer.Name = "cbServer";
            this.cbServer.Size = new System.Drawing.Size(255, 24);
            this.cbServer.TabIndex = 16;
            this.cbServer.DropDown += new System.EventHandler(this.cbServer_DropDown);
            this.cbServer.TextChanged += new System.EventHandler(this.cbServer_TextChanged);
            // 
            // cmdTest
            // 
            this.cmdTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdTest.Location = new System.Drawing.Point(533, 3);
            this.cmdTest.Margin = new System.Windows.Forms.Padding(4);
            this.cmdTest.Name = "cmdTest";
            this.cmdTest.Size = new System.Drawing.Size(168, 27);
            this.cmdTest.StyleController = this.ucSqlConnectionlayoutControl1ConvertedLayout;
            this.cmdTest.TabIndex = 22;
            this.cmdTest.Text = "Test Connection";
            this.cmdTest.Click += new System.EventHandler(this.cmdTest_Click);
            // 
            // chkIntegrated
            // 
            this.chkIntegrated.Location = new System.Drawing.Point(3, 3);
            this.chkIntegrated.Margin = new System.Windows.Forms.Padding(4);
            this.chkIntegrated.Name = "chkIntegrated";
            this.chkIntegrated.Size = new System.Drawing.Size(526, 25);
            this.chkIntegrated.TabIndex = 21;
            this.chkIntegrated.Text = "Integrated Security";
            this.chkIntegrated.UseVisualStyleBackColor = true;
            this.chkIntegrated.CheckedChanged += new System.EventHandler(this.chkIntegrated_CheckedChanged);
            // 
            // ucSqlConnectionlayoutControl1ConvertedLayout
            // 
            this.ucSqlConnectionlayoutControl1ConvertedLayout.Controls.Add(this.txtUsername);
            this.ucSqlConnectionlayoutControl1ConvertedLayout.Controls.Add(this.cbDatabase);
            this.ucSqlConnectionlayoutControl1ConvertedLayout.Controls.Add(this.txtPassword);
            this.ucSqlConnectionlayoutControl1ConvertedLayout.Controls.Add(this.cbServer);
            this.ucSqlConnectionlayoutControl1ConvertedLayout.Controls.Add(this.chkIntegrated);
            this.ucSqlConnectionlayoutControl1ConvertedLayout.Controls.Add(this.cmdTest);
            this.ucSqlConnectionlayoutControl1ConvertedLayout.Controls.Add(this.chkTrustCertificates);
            this.ucSqlConnectionlayoutControl1ConvertedLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucSqlConnectionlayoutControl1ConvertedLayout.Location = new System.Drawing.Point(0, 0);
            this.ucSqlConnectionlayoutControl1ConvertedLayout.Name = "ucSqlConnectionlayoutControl1ConvertedLayout";
            this.ucSqlConnectionlayoutControl1ConvertedLayout.Root = this.layoutControlGroup1;
            this.ucSqlConnectionlayoutControl1ConvertedLayout.Size = new System.Drawing.Size(704, 158);
            this.ucSqlConnectionlayoutControl1ConvertedLayout.TabIndex = 24;
            // 
            // layoutControlGroup1
            // 
            this.layoutControlGroup1.EnableIndentsWithoutBorders = DevExpress.Utils.DefaultBoolean.False;
            this.layoutControlGroup1.GroupBordersVisible = false;
            this.layoutControlGroup1.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.tblCredentialsitem,
            this.chkIntegrateditem,
            this.cmdTestitem,
            this.layoutControlItem1});
            this.layoutControlGroup1.Name = "layoutControlGroup1";
            this.layoutControlGroup1.Padding = new DevExpress.XtraLayout.Utils.Padding(1, 1, 1, 1);
            this.layoutControlGroup1.Size = new System.Drawing.Size(704, 158);
            this.layoutControlGroup1.TextVisible = false;
            // 
            // tblCredentialsitem
            // 
            this.tblCredentialsitem.GroupBordersVisible = false;
            this.tblCredentialsitem.Items.AddRange(new DevExpress.XtraLayout.BaseLayoutItem[] {
            this.txtUsernameitem,
            this.cbDatabaseitem,
            this.txtPassworditem,
            this.cbServeritem});
            this.tblCredentialsitem.LayoutMode = DevExpress.XtraLayout.Utils.LayoutMode.Table;
            this.tblCredentialsitem.Location = new System.Drawing.Point(0, 57);
            this.tblCredentialsitem.Name = "tblCredentialsitem";
            columnDefinition1.SizeType = System.Windows.Forms.SizeType.AutoSize;
            columnDefinition1.Width = 20D;
            columnDefinition2.SizeType = System.Windows.Forms.SizeType.Percent;
            columnDefinition2.Width = 50D;
            columnDefinition3.SizeType = System.Windows.Forms.SizeType.AutoSize;
            columnDefinition3.Width = 20D;
            columnDefinition4.SizeType = System.Windows.Forms.SizeType.Percent;
            columnDefinition4.Width = 50D;
            this.tblCredentialsitem.OptionsTableLayoutGroup.ColumnDefinitions.AddRange(new DevExpress.XtraLayout.ColumnDefinition[] {
            columnDefinition1,
            columnDefinition2,
            columnDefinition3,
            columnDefinition4});
            rowDefinition1.Height = 29D;
            rowDefinition1.SizeType = System.Windows.Forms.SizeType.AutoSize;
            rowDefinition2.Height = 70D;
            rowDefinition2.SizeType = System.Windows.Forms.SizeType.AutoSize;
            this.tblCredentialsitem.OptionsTableLayoutGroup.RowDefinitions.AddRange(new DevExpress.XtraLayout.RowDefinition[] {
            rowDefinition1,
            rowDefinition2});
            this.tblCredentialsitem.Size = new System.Drawing.Size(702, 99);
            this.tblCredentialsitem.Text = " ";
            // 
            // txtUsernameitem
            // 
            this.txtUsernameitem.Control = this.txtUsername;
            this.txtUsernameitem.Location = new System.Drawing.Point(20, 0);
            this.txtUsernameitem.Name = "txtUsernameitem";
            this.txtUsernameitem.OptionsTableLayoutItem.ColumnIndex = 1;
            this.txtUsernameitem.Size = new System.Drawing.Size(331, 29);
            this.txtUsernameitem.Text = "User ID:";
            this.txtUsernameitem.TextLocation = DevExpress.Utils.Locations.Left;
            this.txtUsernameitem.TextSize = new System.Drawing.Size(60, 16);
            // 
            // cbDatabaseitem
            // 
            this.cbDatabaseitem.Control = this.cbDatabase;
            this.cbDatabaseitem.Location = new System.Drawing.Point(371, 29);
            this.cbDatabaseitem.Name = "cbDatabaseitem";
            this.cbDatabaseitem.OptionsTableLayoutItem.ColumnIndex = 3;
            this.cbDatabaseitem.OptionsTableLayoutItem.RowIndex = 1;
            this.cbDatabaseitem.Size = new System.Drawing.Size(331, 70);
            this.cbDatabaseitem.Text = "Database:";
            this.cbDatabaseitem.TextLocation = DevExpress.Utils.Locations.Left;
            this.cbDatabaseitem.TextSize = new System.Drawing.Size(60, 16);
            // 
            // txtPassworditem
            // 
            this.txtPassworditem.Control = this.txtPassword;
            this.txtPassworditem.Location = new System.Drawing.Point(371, 0);
            this.txtPassworditem.Name = "txtPassworditem";
            this.txtPassworditem.OptionsTableLayoutItem.ColumnIndex = 3;
            this.txtPassworditem.Size = new System.Drawing.Size(331, 29);
            this.txtPassworditem.Text = "Password:";
            this.txtPassworditem.TextLocation = DevExpress.Utils.Locations.Left;
            this.txtPassworditem.TextSize = new System.Drawing.Size(60, 16);
            // 
            // cbServeritem
            // 
            this.cbServeritem.Control = this.cbServer;
            this.cbServeritem.Location = new System.Drawing.Point(20, 29);
            this.cbServeritem.Name = "cbServeritem";
            this.cbServeritem.OptionsTableLayoutItem.ColumnIndex = 1;
            this.cbServeritem.OptionsTableLayoutItem.RowIndex = 1;
            this.cbServeritem.Size = new System.Drawing.Size(331, 70);
            this.cbServeritem.Text = "Server:";
            this.cbServeritem.TextLocation = DevExpress.Utils.Locations.Left;
            this.cbServeritem.TextSize = new System.Drawing.Size(60, 16);
            // 
            // chkIntegrateditem
            // 
            this.chkIntegrateditem.Control = this.chkIntegrated;
            this.chkIntegrateditem.Location = new System.Drawing.Point(0, 0);
            this.chkIntegrateditem.Name = "chkIntegrateditem";
            this.chkIntegrateditem.Size = new System.Drawing.Size(530, 29);
            this.chkIntegrateditem.TextSize = new System.Drawing.Size(0, 0);
            this.chkIntegrateditem.TextVisible = false;
            // 
            // cmdTestitem
            // 
            this.cmdTestitem.Control = this.cmdTest;
            this.cmdTestitem.Location = new System.Drawing.Point(530, 0);
            this.cmdTestitem.Name = "cmdTestitem";
            this.cmdTestitem.Size = new System.Drawing.Size(172, 57);
            this.cmdTestitem.TextSize = new System.Drawing.Size(0, 0);
            this.cmdTestitem.TextVisible = false;
            // 
            // chkTrustCertificates
            // 
            this.chkTrustCertificates.Location = new System.Drawing.Point(3, 32);
            this.chkTrustCertificates.Name = "chkTrustCertificates";
            this.chkTrustCertificates.Properties.Caption = "Trust server certificate";
            this.chkTrustCertificates.Size = new System.Drawing.Size(526, 24);
            this.chkTrustCertificates.StyleController = this.ucSqlConnectionlayoutControl1ConvertedLayout;
            this.chkTrustCertificates.TabIndex = 23;
            // 
            // layoutControlItem1
            // 
            this.layoutControlItem1.Control = this.chkTrustCertificates;
            this.layoutControlItem1.Location = new System.Drawing.Point(0, 29);
            this.layoutControlItem1.Name = "layoutControlItem1";
            this.layoutControlItem1.Size = new System.Drawing.Size(530, 28);
            this.layoutControlItem1.TextSize = new System.Drawing.Size(0, 0);
            this.layoutControlItem1.TextVisible = false;
            // 
            // ucSqlConnection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.ucSqlConnectionlayoutControl1ConvertedLayout);
            this.Margin = new System.Windows.Forms.Padding(4);
            this.Name = "ucSqlConnection";
            this.Size = new System.Drawing.Size(704, 158);
            ((System.ComponentModel.ISupportInitialize)(this.ucSqlConnectionlayoutControl1ConvertedLayout)).EndInit();
            this.ucSqlConnectionlayoutControl1ConvertedLayout.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlGroup1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tblCredentialsitem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtUsernameitem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbDatabaseitem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtPassworditem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbServeritem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkIntegrateditem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmdTestitem)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.chkTrustCertificates.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.layoutControlItem1)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
