namespace BrireLix.Spatial.Controls
{
    partial class frmConvertTo2D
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
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmConvertTo2D));
			this.cmdConvert = new DevExpress.XtraEditors.SimpleButton();
			this.lblStatus = new System.Windows.Forms.Label();
			this.ttMain = new System.Windows.Forms.ToolTip(this.components);
			this.SuspendLayout();
			// 
			// cmdConvert
			// 
			this.cmdConvert.Location = new System.Drawing.Point(198, 4);
			this.cmdConvert.Name = "cmdConvert";
			this.cmdConvert.Size = new System.Drawing.Size(95, 23);
			this.cmdConvert.TabIndex = 2;
			this.cmdConvert.Text = "Convert Selected";
			this.cmdConvert.Click += new System.EventHandler(this.cmdConvert_Click);
			// 
			// lblStatus
			// 
			this.lblStatus.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblStatus.Location = new System.Drawing.Point(12, 32);
			this.lblStatus.Name = "lblStatus";
			this.lblStatus.Size = new System.Drawing.Size(281, 18);
			this.lblStatus.TabIndex = 3;
			// 
			// frmConvertTo2D
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(305, 57);
			this.Controls.Add(this.lblStatus);
			this.Controls.Add(this.cmdConvert);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmConvertTo2D";
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Text = "ConvertTo2D";
			this.ResumeLayout(false);
		}

        #endregion

        private DevExpress.XtraEditors.SimpleButton cmdConvert;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ToolTip ttMain;
    }
}
