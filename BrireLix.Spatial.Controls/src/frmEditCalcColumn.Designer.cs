namespace BrireLix.Spatial.Controls
{
	partial class frmEditCalcColumn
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmEditCalcColumn));
			this.pnlMain = new System.Windows.Forms.Panel();
			this.cmdOk = new DevExpress.XtraEditors.SimpleButton();
			this.ucEc = new ucEditCalcColumn();
			this.pnlMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// pnlMain
			// 
			this.pnlMain.Controls.Add(this.cmdOk);
			this.pnlMain.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.pnlMain.Location = new System.Drawing.Point(0, 386);
			this.pnlMain.Name = "pnlMain";
			this.pnlMain.Size = new System.Drawing.Size(599, 38);
			this.pnlMain.TabIndex = 1;
			// 
			// cmdOk
			// 
			this.cmdOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmdOk.Location = new System.Drawing.Point(512, 6);
			this.cmdOk.Name = "cmdOk";
			this.cmdOk.Size = new System.Drawing.Size(75, 23);
			this.cmdOk.TabIndex = 0;
			this.cmdOk.Text = "OK";
			this.cmdOk.Click += new System.EventHandler(this.cmdOk_Click);
			// 
			// ucEc
			// 
			this.ucEc.ColumnName = "";
			this.ucEc.Dock = System.Windows.Forms.DockStyle.Fill;
			this.ucEc.EditColumnIndex = -1;
			this.ucEc.Expression = "";
			this.ucEc.Format = "";
			this.ucEc.Location = new System.Drawing.Point(0, 0);
			this.ucEc.Name = "ucEc";
			this.ucEc.Size = new System.Drawing.Size(599, 386);
			this.ucEc.TabIndex = 0;
			this.ucEc.Table = null;
			// 
			// frmEditCalcColumn
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(599, 424);
			this.Controls.Add(this.ucEc);
			this.Controls.Add(this.pnlMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmEditCalcColumn";
			this.Text = "Calculated Column Properties";
			this.pnlMain.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.Panel pnlMain;
		private ucEditCalcColumn ucEc;
		private DevExpress.XtraEditors.SimpleButton cmdOk;
	}
}
