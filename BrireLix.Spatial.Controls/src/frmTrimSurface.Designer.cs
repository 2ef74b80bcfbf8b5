namespace BrireLix.Spatial.Controls
{
    partial class frmTrimSurface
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTrimSurface));
			this.label1 = new System.Windows.Forms.Label();
			this.numDistance = new System.Windows.Forms.NumericUpDown();
			this.cmdFilter = new DevExpress.XtraEditors.SimpleButton();
			this.lblStatus = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.numDistance)).BeginInit();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(12, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(52, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Distance:";
			// 
			// numDistance
			// 
			this.numDistance.DecimalPlaces = 4;
			this.numDistance.Location = new System.Drawing.Point(70, 7);
			this.numDistance.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.numDistance.Name = "numDistance";
			this.numDistance.Size = new System.Drawing.Size(82, 20);
			this.numDistance.TabIndex = 1;
			this.numDistance.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// cmdFilter
			// 
			this.cmdFilter.Location = new System.Drawing.Point(170, 4);
			this.cmdFilter.Name = "cmdFilter";
			this.cmdFilter.Size = new System.Drawing.Size(99, 23);
			this.cmdFilter.TabIndex = 2;
			this.cmdFilter.Text = "Trim Selected";
			this.cmdFilter.Click += new System.EventHandler(this.cmdFilter_Click);
			// 
			// lblStatus
			// 
			this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblStatus.Location = new System.Drawing.Point(12, 32);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(257, 18);
			this.lblStatus.TabIndex = 3;
			// 
			// frmTrimSurface
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(281, 57);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.cmdFilter);
			this.Controls.Add(this.numDistance);
			this.Controls.Add(this.label1);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmTrimSurface";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "Trim Surface";
			((System.ComponentModel.ISupportInitialize)(this.numDistance)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numDistance;
        private DevExpress.XtraEditors.SimpleButton cmdFilter;
        private System.Windows.Forms.Label lblStatus;
    }
}
