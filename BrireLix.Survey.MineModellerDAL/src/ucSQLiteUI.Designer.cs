namespace BrireLix.Survey.MineModellerDAL
{
	partial class ucSQLiteUI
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

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblSource = new System.Windows.Forms.Label();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.cmbFile = new System.Windows.Forms.Button();
			this.txtFileName = new System.Windows.Forms.TextBox();
			this.btnMigrate = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// lblSource
			// 
			this.lblSource.AutoSize = true;
			this.lblSource.Location = new System.Drawing.Point(3, 5);
			this.lblSource.Name = "lblSource";
			this.lblSource.Size = new System.Drawing.Size(75, 13);
			this.lblSource.TabIndex = 15;
			this.lblSource.Text = "Database File:";
			// 
			// cmbFile
			// 
			this.cmbFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.cmbFile.Location = new System.Drawing.Point(247, 3);
			this.cmbFile.Name = "cmbFile";
			this.cmbFile.Size = new System.Drawing.Size(24, 21);
			this.cmbFile.TabIndex = 17;
			this.cmbFile.Text = "...";
			this.toolTip1.SetToolTip(this.cmbFile, "Browse for a SQLite database file");
			this.cmbFile.UseVisualStyleBackColor = true;
			this.cmbFile.Click += new System.EventHandler(this.cmbFile_Click);
			// 
			// txtFileName
			// 
			this.txtFileName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
			| System.Windows.Forms.AnchorStyles.Right)));
			this.txtFileName.Location = new System.Drawing.Point(82, 3);
			this.txtFileName.Name = "txtFileName";
			this.txtFileName.Size = new System.Drawing.Size(163, 20);
			this.txtFileName.TabIndex = 16;
			this.toolTip1.SetToolTip(this.txtFileName, "The path of the SQLite database file");
			// 
			// btnMigrate
			// 
			this.btnMigrate.Location = new System.Drawing.Point(6, 30);
			this.btnMigrate.Name = "btnMigrate";
			this.btnMigrate.Size = new System.Drawing.Size(191, 23);
			this.btnMigrate.TabIndex = 20;
			this.btnMigrate.Text = "Create New Database";
			this.toolTip1.SetToolTip(this.btnMigrate, "Create a new SQLite database file");
			this.btnMigrate.UseVisualStyleBackColor = true;
			this.btnMigrate.Click += new System.EventHandler(this.btnMigrate_Click);
			// 
			// ucSQLiteUI
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnMigrate);
			this.Controls.Add(this.lblSource);
			this.Controls.Add(this.cmbFile);
			this.Controls.Add(this.txtFileName);
			this.Name = "ucSQLiteUI";
			this.Size = new System.Drawing.Size(274, 65);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		#endregion

		private System.Windows.Forms.ToolTip toolTip1;
		private System.Windows.Forms.Label lblSource;
		private System.Windows.Forms.Button cmbFile;
		private System.Windows.Forms.TextBox txtFileName;
		private System.Windows.Forms.Button btnMigrate;
	}
}
