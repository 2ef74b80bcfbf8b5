namespace BrireLix.Spatial.Controls.LayerLoaders
{
    partial class OracleLayerLoaderUICtl
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.lblCommand = new System.Windows.Forms.Label();
            this.cmdTest = new DevExpress.XtraEditors.SimpleButton();
            this.cbDatabase = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.chkIntegrated = new System.Windows.Forms.CheckBox();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.txtUsername = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.tblCredentials = new System.Windows.Forms.TableLayoutPanel();
            this.label4 = new System.Windows.Forms.Label();
            this.cmdQueryBuilder = new DevExpress.XtraEditors.SimpleButton();
            this.cmdGeoColumns = new DevExpress.XtraEditors.SimpleButton();
            this.txtCommand = new Veldevik.Editor.SyntaxEdit(this.components);
            this.tblCredentials.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblCommand
            // 
            this.lblCommand.AutoSize = true;
            this.lblCommand.Location = new System.Drawing.Point(16, 229);
            this.lblCommand.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblCommand.Name = "lblCommand";
            this.lblCommand.Size = new System.Drawing.Size(152, 32);
            this.lblCommand.TabIndex = 2;
            this.lblCommand.Text = "Command:";
            // 
            // cmdTest
            // 
            this.cmdTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdTest.Location = new System.Drawing.Point(621, 7);
            this.cmdTest.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmdTest.Name = "cmdTest";
            this.cmdTest.Size = new System.Drawing.Size(307, 55);
            this.cmdTest.TabIndex = 1;
            this.cmdTest.Text = "Test Connection";
            this.ttMain.SetToolTip(this.cmdTest, "Test the connection information.");
            this.cmdTest.Click += new System.EventHandler(this.cmdTest_Click);
            // 
            // cbDatabase
            // 
            this.cbDatabase.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblCredentials.SetColumnSpan(this.cbDatabase, 3);
            this.cbDatabase.FormattingEnabled = true;
            this.cbDatabase.Location = new System.Drawing.Point(168, 59);
            this.cbDatabase.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cbDatabase.Name = "cbDatabase";
            this.cbDatabase.Size = new System.Drawing.Size(744, 39);
            this.cbDatabase.TabIndex = 5;
            this.ttMain.SetToolTip(this.cbDatabase, "Type in the Oracle database and service name eg: Server/orcl");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Location = new System.Drawing.Point(8, 0);
            this.label1.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(144, 52);
            this.label1.TabIndex = 0;
            this.label1.Text = "User ID:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkIntegrated
            // 
            this.chkIntegrated.AutoSize = true;
            this.chkIntegrated.Location = new System.Drawing.Point(19, 17);
            this.chkIntegrated.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.chkIntegrated.Name = "chkIntegrated";
            this.chkIntegrated.Size = new System.Drawing.Size(290, 36);
            this.chkIntegrated.TabIndex = 0;
            this.chkIntegrated.Text = "Integrated Security";
            this.ttMain.SetToolTip(this.chkIntegrated, "To use integrated security check this item.\r\nThis means you are authenticated usi" +
        "ng your windows logon.");
            this.chkIntegrated.UseVisualStyleBackColor = true;
            this.chkIntegrated.CheckedChanged += new System.EventHandler(this.chkIntegrated_CheckedChanged);
            // 
            // txtPassword
            // 
            this.txtPassword.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPassword.Location = new System.Drawing.Point(629, 7);
            this.txtPassword.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.txtPassword.Name = "txtPassword";
            this.txtPassword.PasswordChar = '*';
            this.txtPassword.Size = new System.Drawing.Size(283, 38);
            this.txtPassword.TabIndex = 3;
            this.ttMain.SetToolTip(this.txtPassword, "Enter your password on the database");
            // 
            // txtUsername
            // 
            this.txtUsername.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtUsername.Location = new System.Drawing.Point(168, 7);
            this.txtUsername.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.txtUsername.Name = "txtUsername";
            this.txtUsername.Size = new System.Drawing.Size(283, 38);
            this.txtUsername.TabIndex = 1;
            this.ttMain.SetToolTip(this.txtUsername, "Enter your user name on the database");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label2.Location = new System.Drawing.Point(467, 0);
            this.label2.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(146, 52);
            this.label2.TabIndex = 2;
            this.label2.Text = "Password:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tblCredentials
            // 
            this.tblCredentials.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tblCredentials.ColumnCount = 4;
            this.tblCredentials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblCredentials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblCredentials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblCredentials.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tblCredentials.Controls.Add(this.label4, 0, 1);
            this.tblCredentials.Controls.Add(this.label1, 0, 0);
            this.tblCredentials.Controls.Add(this.txtUsername, 1, 0);
            this.tblCredentials.Controls.Add(this.label2, 2, 0);
            this.tblCredentials.Controls.Add(this.txtPassword, 3, 0);
            this.tblCredentials.Controls.Add(this.cbDatabase, 1, 1);
            this.tblCredentials.Location = new System.Drawing.Point(8, 72);
            this.tblCredentials.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tblCredentials.Name = "tblCredentials";
            this.tblCredentials.RowCount = 2;
            this.tblCredentials.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCredentials.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblCredentials.Size = new System.Drawing.Size(920, 136);
            this.tblCredentials.TabIndex = 1;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label4.Location = new System.Drawing.Point(8, 52);
            this.label4.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(144, 84);
            this.label4.TabIndex = 4;
            this.label4.Text = "Database:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmdQueryBuilder
            // 
            this.cmdQueryBuilder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdQueryBuilder.Location = new System.Drawing.Point(712, 215);
            this.cmdQueryBuilder.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmdQueryBuilder.Name = "cmdQueryBuilder";
            this.cmdQueryBuilder.Size = new System.Drawing.Size(213, 55);
            this.cmdQueryBuilder.TabIndex = 4;
            this.cmdQueryBuilder.Text = "Query Builder";
            this.cmdQueryBuilder.Click += new System.EventHandler(this.cmdQueryBuilder_Click);
            // 
            // cmdGeoColumns
            // 
            this.cmdGeoColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdGeoColumns.Location = new System.Drawing.Point(371, 215);
            this.cmdGeoColumns.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmdGeoColumns.Name = "cmdGeoColumns";
            this.cmdGeoColumns.Size = new System.Drawing.Size(325, 55);
            this.cmdGeoColumns.TabIndex = 5;
            this.cmdGeoColumns.Text = "Geometry Extraction";
            this.cmdGeoColumns.Click += new System.EventHandler(this.cmdGeoColumns_Click);
            // 
            // txtCommand
            // 
            this.txtCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtCommand.BackColor = System.Drawing.SystemColors.Window;
            this.txtCommand.Location = new System.Drawing.Point(22, 280);
            this.txtCommand.Name = "txtCommand";
            this.txtCommand.Size = new System.Drawing.Size(898, 337);
            this.txtCommand.TabIndex = 6;
            this.txtCommand.Text = "";
            // 
            // OracleLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.txtCommand);
            this.Controls.Add(this.cmdGeoColumns);
            this.Controls.Add(this.cmdQueryBuilder);
            this.Controls.Add(this.tblCredentials);
            this.Controls.Add(this.cmdTest);
            this.Controls.Add(this.chkIntegrated);
            this.Controls.Add(this.lblCommand);
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "OracleLayerLoaderUICtl";
            this.Size = new System.Drawing.Size(952, 630);
            this.tblCredentials.ResumeLayout(false);
            this.tblCredentials.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblCommand;
        private DevExpress.XtraEditors.SimpleButton cmdTest;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.ComboBox cbDatabase;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkIntegrated;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtUsername;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TableLayoutPanel tblCredentials;
        private DevExpress.XtraEditors.SimpleButton cmdQueryBuilder;
        private System.Windows.Forms.Label label4;
        private DevExpress.XtraEditors.SimpleButton cmdGeoColumns;
        private Veldevik.Editor.SyntaxEdit txtCommand;

    }
}
