namespace BrireLix.QubeXL.Windows.Forms.Forms
	{
	partial class frmDateHierarchySettings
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
			this.lblHierarchyName = new System.Windows.Forms.Label();
			this.txtName = new System.Windows.Forms.TextBox();
			this.chkIncludeQuarters = new System.Windows.Forms.CheckBox();
			this.chkIncludeMonths = new System.Windows.Forms.CheckBox();
			this.chkIncludeDays = new System.Windows.Forms.CheckBox();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			this.lblHierarchyName.AutoSize = true;
			this.lblHierarchyName.Location = new System.Drawing.Point(12, 13);
			this.lblHierarchyName.Name = ResourceStrings.fu(-550201979);
			this.lblHierarchyName.Size = new System.Drawing.Size(86, 13);
			this.lblHierarchyName.TabIndex = 0;
			this.lblHierarchyName.Text = ResourceStrings.fu(-550229479);
			this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txtName.Location = new System.Drawing.Point(105, 9);
			this.txtName.Name = ResourceStrings.fu(-550202821);
			this.txtName.Size = new System.Drawing.Size(285, 20);
			this.txtName.TabIndex = 1;
			this.chkIncludeQuarters.AutoSize = true;
			this.chkIncludeQuarters.Location = new System.Drawing.Point(18, 46);
			this.chkIncludeQuarters.Name = ResourceStrings.fu(-550229501);
			this.chkIncludeQuarters.Size = new System.Drawing.Size(104, 17);
			this.chkIncludeQuarters.TabIndex = 2;
			this.chkIncludeQuarters.Text = ResourceStrings.fu(-550229263);
			this.chkIncludeQuarters.UseVisualStyleBackColor = true;
			this.chkIncludeMonths.AutoSize = true;
			this.chkIncludeMonths.Location = new System.Drawing.Point(18, 70);
			this.chkIncludeMonths.Name = ResourceStrings.fu(-550229286);
			this.chkIncludeMonths.Size = new System.Drawing.Size(99, 17);
			this.chkIncludeMonths.TabIndex = 3;
			this.chkIncludeMonths.Text = ResourceStrings.fu(-550229302);
			this.chkIncludeMonths.UseVisualStyleBackColor = true;
			this.chkIncludeDays.AutoSize = true;
			this.chkIncludeDays.Location = new System.Drawing.Point(18, 94);
			this.chkIncludeDays.Name = ResourceStrings.fu(-550229315);
			this.chkIncludeDays.Size = new System.Drawing.Size(88, 17);
			this.chkIncludeDays.TabIndex = 4;
			this.chkIncludeDays.Text = ResourceStrings.fu(-550229329);
			this.chkIncludeDays.UseVisualStyleBackColor = true;
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(234, 93);
			this.btnOK.Name = ResourceStrings.fu(-550229348);
			this.btnOK.Size = new System.Drawing.Size(75, 23);
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = ResourceStrings.fu(-550229368);
			this.btnOK.UseVisualStyleBackColor = true;
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.btnCancel.Location = new System.Drawing.Point(315, 93);
			this.btnCancel.Name = ResourceStrings.fu(-550229369);
			this.btnCancel.Size = new System.Drawing.Size(75, 23);
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = ResourceStrings.fu(-550186504);
			this.btnCancel.UseVisualStyleBackColor = true;
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			this.AcceptButton = this.btnOK;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(400, 128);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.chkIncludeDays);
			this.Controls.Add(this.chkIncludeMonths);
			this.Controls.Add(this.chkIncludeQuarters);
			this.Controls.Add(this.txtName);
			this.Controls.Add(this.lblHierarchyName);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Name = ResourceStrings.fu(-550229129);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = ResourceStrings.fu(-550229168);
			this.ResumeLayout(false);
			this.PerformLayout();
			}
		#endregion

		private System.Windows.Forms.Label lblHierarchyName;
		private System.Windows.Forms.TextBox txtName;
		private System.Windows.Forms.CheckBox chkIncludeQuarters;
		private System.Windows.Forms.CheckBox chkIncludeMonths;
		private System.Windows.Forms.CheckBox chkIncludeDays;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		}
	}
