namespace BrireLix.Spatial.Controls
{
	partial class frmCreateIDs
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCreateIDs));
			this.chklMain = new System.Windows.Forms.CheckedListBox();
			this.cmdOK = new DevExpress.XtraEditors.SimpleButton();
			this.cmdCancel = new DevExpress.XtraEditors.SimpleButton();
			this.label1 = new System.Windows.Forms.Label();
			this.btnAddIDField = new DevExpress.XtraEditors.SimpleButton();
			this.cbField = new System.Windows.Forms.ComboBox();
			this.label2 = new System.Windows.Forms.Label();
			this.splshMain = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::BrireLix.Spatial.Controls.Forms.WaitForm), true, true);
			this.SuspendLayout();
			// 
			// chklMain
			// 
			this.chklMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.chklMain.CheckOnClick = true;
			this.chklMain.FormattingEnabled = true;
			this.chklMain.Location = new System.Drawing.Point(12, 39);
			this.chklMain.Name = "chklMain";
			this.chklMain.Size = new System.Drawing.Size(332, 139);
			this.chklMain.TabIndex = 0;
			// 
			// cmdOK
			// 
			this.cmdOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmdOK.Location = new System.Drawing.Point(12, 259);
			this.cmdOK.Name = "cmdOK";
			this.cmdOK.Size = new System.Drawing.Size(75, 23);
			this.cmdOK.TabIndex = 1;
			this.cmdOK.Text = "OK";
			this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// cmdCancel
			// 
			this.cmdCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.cmdCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cmdCancel.Location = new System.Drawing.Point(94, 259);
			this.cmdCancel.Name = "cmdCancel";
			this.cmdCancel.Size = new System.Drawing.Size(75, 23);
			this.cmdCancel.TabIndex = 2;
			this.cmdCancel.Text = "Cancel";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 16);
			this.label1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(175, 13);
			this.label1.TabIndex = 3;
			this.label1.Text = "Columns to include in ID calculation";
			// 
			// btnAddIDField
			// 
			this.btnAddIDField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddIDField.Location = new System.Drawing.Point(254, 225);
			this.btnAddIDField.Name = "btnAddIDField";
			this.btnAddIDField.Size = new System.Drawing.Size(95, 23);
			this.btnAddIDField.TabIndex = 7;
			this.btnAddIDField.Text = "New ID field";
			this.btnAddIDField.Click += new System.EventHandler(this.btnAddIDField_Click);
			// 
			// cbField
			// 
			this.cbField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbField.FormattingEnabled = true;
			this.cbField.Location = new System.Drawing.Point(12, 228);
			this.cbField.Name = "cbField";
			this.cbField.Size = new System.Drawing.Size(230, 21);
			this.cbField.TabIndex = 6;
			// 
			// label2
			// 
			this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(10, 206);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(46, 13);
			this.label2.TabIndex = 5;
			this.label2.Text = "ID Field:";
			// 
			// splshMain
			// 
			this.splshMain.ClosingDelay = 500;
			// 
			// frmCreateIDs
			// 
			this.AcceptButton = this.cmdOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cmdCancel;
			this.ClientSize = new System.Drawing.Size(356, 294);
			this.Controls.Add(this.btnAddIDField);
			this.Controls.Add(this.cbField);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.cmdCancel);
			this.Controls.Add(this.cmdOK);
			this.Controls.Add(this.chklMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmCreateIDs";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Create IDs from columns";
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		private System.Windows.Forms.CheckedListBox chklMain;
		private DevExpress.XtraEditors.SimpleButton cmdOK;
		private DevExpress.XtraEditors.SimpleButton cmdCancel;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraEditors.SimpleButton btnAddIDField;
		private System.Windows.Forms.ComboBox cbField;
		private System.Windows.Forms.Label label2;
		private DevExpress.XtraSplashScreen.SplashScreenManager splshMain;
	}
}
