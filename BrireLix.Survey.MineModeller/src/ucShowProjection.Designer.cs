namespace BrireLix.Survey.MineModeller
{
	partial class ucShowProjection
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

		/// <summary>
		/// Required method for Designer support.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			this.lblProjection = new System.Windows.Forms.Label();
			this.tbProjection = new System.Windows.Forms.TextBox();
			this.btnProjection = new System.Windows.Forms.Button();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// lblProjection
			// 
			this.lblProjection.AutoSize = true;
			this.lblProjection.Location = new System.Drawing.Point(3, 9);
			this.lblProjection.Name = StringTable.ip(-1571686283);
			this.lblProjection.Size = new System.Drawing.Size(93, 13);
			this.lblProjection.TabIndex = 0;
			this.lblProjection.Text = StringTable.ip(-1571749464);
			// 
			// tbProjection
			// 
			this.tbProjection.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.tbProjection.Location = new System.Drawing.Point(102, 6);
			this.tbProjection.Name = StringTable.ip(-1571749810);
			this.tbProjection.ReadOnly = true;
			this.tbProjection.Size = new System.Drawing.Size(197, 20);
			this.tbProjection.TabIndex = 1;
			this.toolTip.SetToolTip(this.tbProjection, StringTable.ip(-1571749796));
			// 
			// btnProjection
			// 
			this.btnProjection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnProjection.Location = new System.Drawing.Point(305, 4);
			this.btnProjection.Name = StringTable.ip(-1571749764);
			this.btnProjection.Size = new System.Drawing.Size(26, 23);
			this.btnProjection.TabIndex = 2;
			this.btnProjection.Text = StringTable.ip(-1571691236);
			this.toolTip.SetToolTip(this.btnProjection, StringTable.ip(-1571749880));
			this.btnProjection.UseVisualStyleBackColor = true;
			this.btnProjection.Click += new System.EventHandler(this.showProjectionDialog);
			// 
			// ucShowProjection
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.btnProjection);
			this.Controls.Add(this.tbProjection);
			this.Controls.Add(this.lblProjection);
			this.MaximumSize = new System.Drawing.Size(500, 32);
			this.MinimumSize = new System.Drawing.Size(200, 32);
			this.Name = StringTable.ip(-1571749834);
			this.Size = new System.Drawing.Size(334, 32);
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label lblProjection;
		private System.Windows.Forms.TextBox tbProjection;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Button btnProjection;
	}
}
