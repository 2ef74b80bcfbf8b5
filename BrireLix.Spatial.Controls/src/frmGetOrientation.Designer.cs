namespace BrireLix.Spatial.Controls {
    partial class frmGetOrientation {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmGetOrientation));
            this.txtDip = new System.Windows.Forms.TextBox();
            this.txtDirection = new System.Windows.Forms.TextBox();
            this.txtRotation = new System.Windows.Forms.TextBox();
            this.lblDip = new System.Windows.Forms.Label();
            this.lblDirection = new System.Windows.Forms.Label();
            this.lblRotation = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.SuspendLayout();
            // 
            // txtDip
            // 
            this.txtDip.Location = new System.Drawing.Point(41, 24);
            this.txtDip.Name = "txtDip";
            this.txtDip.Size = new System.Drawing.Size(64, 20);
            this.txtDip.TabIndex = 0;
            this.txtDip.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.txtDip, "View dip");
            this.txtDip.Leave += new System.EventHandler(this.handleDipChange);
            // 
            // txtDirection
            // 
            this.txtDirection.Location = new System.Drawing.Point(171, 24);
            this.txtDirection.Name = "txtDirection";
            this.txtDirection.Size = new System.Drawing.Size(71, 20);
            this.txtDirection.TabIndex = 1;
            this.txtDirection.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.txtDirection, "View direction");
            this.txtDirection.Leave += new System.EventHandler(this.handleDirectionChange);
            // 
            // txtRotation
            // 
            this.txtRotation.Location = new System.Drawing.Point(304, 24);
            this.txtRotation.Name = "txtRotation";
            this.txtRotation.Size = new System.Drawing.Size(66, 20);
            this.txtRotation.TabIndex = 2;
            this.txtRotation.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.toolTip1.SetToolTip(this.txtRotation, "View rotation");
            this.txtRotation.Leave += new System.EventHandler(this.handleRotationChange);
            // 
            // lblDip
            // 
            this.lblDip.AutoSize = true;
            this.lblDip.Location = new System.Drawing.Point(9, 27);
            this.lblDip.Name = "lblDip";
            this.lblDip.Size = new System.Drawing.Size(26, 13);
            this.lblDip.TabIndex = 5;
            this.lblDip.Text = "Dip:";
            // 
            // lblDirection
            // 
            this.lblDirection.AutoSize = true;
            this.lblDirection.Location = new System.Drawing.Point(113, 27);
            this.lblDirection.Name = "lblDirection";
            this.lblDirection.Size = new System.Drawing.Size(52, 13);
            this.lblDirection.TabIndex = 6;
            this.lblDirection.Text = "Direction:";
            // 
            // lblRotation
            // 
            this.lblRotation.AutoSize = true;
            this.lblRotation.Location = new System.Drawing.Point(248, 27);
            this.lblRotation.Name = "lblRotation";
            this.lblRotation.Size = new System.Drawing.Size(50, 13);
            this.lblRotation.TabIndex = 7;
            this.lblRotation.Text = "Rotation:";
            // 
            // menuStrip1
            // 
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Padding = new System.Windows.Forms.Padding(3, 1, 0, 1);
            this.menuStrip1.Size = new System.Drawing.Size(387, 24);
            this.menuStrip1.TabIndex = 8;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // frmGetOrientation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(387, 48);
            this.Controls.Add(this.lblRotation);
            this.Controls.Add(this.lblDirection);
            this.Controls.Add(this.lblDip);
            this.Controls.Add(this.txtRotation);
            this.Controls.Add(this.txtDirection);
            this.Controls.Add(this.txtDip);
            this.Controls.Add(this.menuStrip1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "frmGetOrientation";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Get Orientation";
            this.Load += new System.EventHandler(this.frmGetOrientation_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.TextBox txtDip;
        private System.Windows.Forms.TextBox txtDirection;
        private System.Windows.Forms.TextBox txtRotation;
        private System.Windows.Forms.Label lblDip;
        private System.Windows.Forms.Label lblDirection;
        private System.Windows.Forms.Label lblRotation;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.MenuStrip menuStrip1;
    }
}
