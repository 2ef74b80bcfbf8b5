namespace BrireLix.QubeXL.Windows.Forms.Forms
	{
	partial class frmDashboardViewer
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
			if(disposing && ( components != null ))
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
			this.dashboardViewerMain = new DevExpress.DashboardWin.DashboardViewer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.dashboardViewerMain)).BeginInit();
			this.SuspendLayout();
			this.dashboardViewerMain.Appearance.BackColor = System.Drawing.Color.FromArgb(210, 210, 210);
			this.dashboardViewerMain.Appearance.Options.UseBackColor = true;
			this.dashboardViewerMain.AsyncMode = true;
			this.dashboardViewerMain.DataSourceOptions.ObjectDataSourceLoadingBehavior = DevExpress.DataAccess.DocumentLoadingBehavior.LoadAsIs;
			this.dashboardViewerMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.dashboardViewerMain.Location = new System.Drawing.Point(0, 0);
			this.dashboardViewerMain.Name = ResourceStrings.fu(-550228585);
			this.dashboardViewerMain.Size = new System.Drawing.Size(800, 450);
			this.dashboardViewerMain.TabIndex = 0;
			this.dashboardViewerMain.DataLoading += new DevExpress.DashboardCommon.DataLoadingEventHandler(this.dashboardViewerMain_DataLoading);
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(800, 450);
			this.Controls.Add(this.dashboardViewerMain);
			this.Name = ResourceStrings.fu(-550228607);
			this.Text = ResourceStrings.fu(-550228607);
			((System.ComponentModel.ISupportInitialize)(this.dashboardViewerMain)).EndInit();
			this.ResumeLayout(false);
			}
		#endregion

		private DevExpress.DashboardWin.DashboardViewer dashboardViewerMain;
		}
	}
