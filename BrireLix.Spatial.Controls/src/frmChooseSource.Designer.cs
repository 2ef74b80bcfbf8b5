namespace BrireLix.Spatial.Controls
{
	partial class frmChooseSource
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
			this.lvMain = new System.Windows.Forms.ListView();
			this.SuspendLayout();
			// 
			// lvMain
			// 
			this.lvMain.Activation = System.Windows.Forms.ItemActivation.OneClick;
			this.lvMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.lvMain.FullRowSelect = true;
			this.lvMain.HideSelection = false;
			this.lvMain.HotTracking = true;
			this.lvMain.HoverSelection = true;
			this.lvMain.Location = new System.Drawing.Point(0, 0);
			this.lvMain.MultiSelect = false;
			this.lvMain.Name = "lvMain";
			this.lvMain.ShowItemToolTips = true;
			this.lvMain.Size = new System.Drawing.Size(200, 103);
			this.lvMain.TabIndex = 0;
			this.lvMain.UseCompatibleStateImageBehavior = false;
			this.lvMain.View = System.Windows.Forms.View.List;
			this.lvMain.ItemActivate += new System.EventHandler(this.lvMain_ItemActivate);
			// 
			// frmChooseSource
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(200, 103);
			this.Controls.Add(this.lvMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = "frmChooseLoadType";
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Choose Worksheet";
			this.ResumeLayout(false);

		}

		private System.Windows.Forms.ListView lvMain;
	}
}
