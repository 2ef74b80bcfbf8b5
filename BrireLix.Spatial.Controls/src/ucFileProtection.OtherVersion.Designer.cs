namespace BrireLix.Spatial.Controls
{
    partial class ucFileProtection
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucFileProtection));
            this.tableMain = new DevExpress.Utils.Layout.TablePanel();
            this.chkProtected = new DevExpress.XtraEditors.CheckEdit();
            this.txtMachineLock = new DevExpress.XtraEditors.TextEdit();
            this.txtCopyright = new DevExpress.XtraEditors.TextEdit();
            this.dtExpiry = new DevExpress.XtraEditors.DateEdit();
            this.label2 = new System.Windows.Forms.Label();
            this.chkExpiry = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.tableMain)).BeginInit();
            this.tableMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkProtected.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMachineLock.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCopyright.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtExpiry.Properties.CalendarTimeProperties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtExpiry.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // tableMain
            // 
            this.tableMain.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 40F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 60F)});
            this.tableMain.Controls.Add(this.chkProtected);
            this.tableMain.Controls.Add(this.txtMachineLock);
            this.tableMain.Controls.Add(this.txtCopyright);
            this.tableMain.Controls.Add(this.dtExpiry);
            this.tableMain.Controls.Add(this.label2);
            this.tableMain.Controls.Add(this.chkExpiry);
            this.tableMain.Controls.Add(this.label1);
            this.tableMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tableMain.Location = new System.Drawing.Point(0, 0);
            this.tableMain.Name = "tableMain";
            this.tableMain.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
            this.tableMain.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tableMain.Size = new System.Drawing.Size(349, 126);
            this.tableMain.TabIndex = 0;
            // 
            // chkProtected
            // 
            this.tableMain.SetColumn(this.chkProtected, 0);
            this.chkProtected.Location = new System.Drawing.Point(3, 3);
            this.chkProtected.Name = "chkProtected";
            this.chkProtected.Properties.Caption = "Protected";
            this.tableMain.SetRow(this.chkProtected, 0);
            this.chkProtected.Size = new System.Drawing.Size(75, 20);
            this.chkProtected.TabIndex = 10;
            this.chkProtected.ToolTip = "Check to make the output protected.\r\n\r\nProtected files cannot be saved in any other format but a protected format \r\nwith the same expiry, machine lock, copyright and password";
            // 
            // txtMachineLock
            // 
            this.tableMain.SetColumn(this.txtMachineLock, 1);
            this.txtMachineLock.Location = new System.Drawing.Point(84, 29);
            this.txtMachineLock.Name = "txtMachineLock";
            this.tableMain.SetRow(this.txtMachineLock, 1);
            this.txtMachineLock.Size = new System.Drawing.Size(262, 20);
            this.txtMachineLock.TabIndex = 9;
            this.txtMachineLock.ToolTip = resources.GetString("txtMachineLock.ToolTip");
            // 
            // txtCopyright
            // 
            this.tableMain.SetColumn(this.txtCopyright, 1);
            this.txtCopyright.Location = new System.Drawing.Point(84, 81);
            this.txtCopyright.Name = "txtCopyright";
            this.tableMain.SetRow(this.txtCopyright, 3);
            this.txtCopyright.Size = new System.Drawing.Size(262, 20);
            this.txtCopyright.TabIndex = 7;
            this.txtCopyright.ToolTip = "Attribution text to be displayed for the layer";
            // 
            // dtExpiry
            // 
            this.tableMain.SetColumn(this.dtExpiry, 1);
            this.dtExpiry.EditValue = null;
            this.dtExpiry.Location = new System.Drawing.Point(84, 55);
            this.dtExpiry.Name = "dtExpiry";
            this.dtExpiry.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.dtExpiry.Properties.CalendarTimeProperties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.tableMain.SetRow(this.dtExpiry, 2);
            this.dtExpiry.Size = new System.Drawing.Size(262, 20);
            this.dtExpiry.TabIndex = 6;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.tableMain.SetColumn(this.label2, 0);
            this.label2.Location = new System.Drawing.Point(3, 84);
            this.label2.Name = "label2";
            this.tableMain.SetRow(this.label2, 3);
            this.label2.Size = new System.Drawing.Size(62, 13);
            this.label2.TabIndex = 3;
            this.label2.Text = "Attribution:";
            // 
            // chkExpiry
            // 
            this.chkExpiry.AutoSize = true;
            this.tableMain.SetColumn(this.chkExpiry, 0);
            this.chkExpiry.Location = new System.Drawing.Point(3, 56);
            this.chkExpiry.Name = "chkExpiry";
            this.tableMain.SetRow(this.chkExpiry, 2);
            this.chkExpiry.Size = new System.Drawing.Size(56, 17);
            this.chkExpiry.TabIndex = 2;
            this.chkExpiry.Text = "Expiry";
            this.chkExpiry.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.tableMain.SetColumn(this.label1, 0);
            this.label1.Location = new System.Drawing.Point(3, 32);
            this.label1.Name = "label1";
            this.tableMain.SetRow(this.label1, 1);
            this.label1.Size = new System.Drawing.Size(74, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Machine Lock:";
            // 
            // ucFileProtection
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tableMain);
            this.Name = "ucFileProtection";
            this.Size = new System.Drawing.Size(349, 126);
            ((System.ComponentModel.ISupportInitialize)(this.tableMain)).EndInit();
            this.tableMain.ResumeLayout(false);
            this.tableMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.chkProtected.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtMachineLock.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtCopyright.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtExpiry.Properties.CalendarTimeProperties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dtExpiry.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        private DevExpress.Utils.Layout.TablePanel tableMain;
        private DevExpress.XtraEditors.CheckEdit chkProtected;
        private DevExpress.XtraEditors.TextEdit txtMachineLock;
        private DevExpress.XtraEditors.TextEdit txtCopyright;
        private DevExpress.XtraEditors.DateEdit dtExpiry;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.CheckBox chkExpiry;
        private System.Windows.Forms.Label label1;
    }
}
