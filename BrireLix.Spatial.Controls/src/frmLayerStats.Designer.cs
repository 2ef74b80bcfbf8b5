namespace BrireLix.Spatial.Controls {
    partial class frmLayerStats {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLayerStats));
            this.chkSelected = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.cbVariable = new System.Windows.Forms.ComboBox();
            this.pgMain = new System.Windows.Forms.ProgressBar();
            this.stsMain = new BrireLix.Spatial.Controls.ucStats();
            this.label2 = new System.Windows.Forms.Label();
            this.numBuckets = new System.Windows.Forms.NumericUpDown();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.numBuckets)).BeginInit();
            this.SuspendLayout();
            // 
            // chkSelected
            // 
            this.chkSelected.AutoSize = true;
            this.chkSelected.Location = new System.Drawing.Point(32, 93);
            this.chkSelected.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.chkSelected.Name = "chkSelected";
            this.chkSelected.Size = new System.Drawing.Size(334, 36);
            this.chkSelected.TabIndex = 0;
            this.chkSelected.Text = "Selected features only";
            this.chkSelected.UseVisualStyleBackColor = true;
            this.chkSelected.CheckedChanged += new System.EventHandler(this.chkSelected_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(29, 24);
            this.label1.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(128, 32);
            this.label1.TabIndex = 1;
            this.label1.Text = "Variable:";
            // 
            // cbVariable
            // 
            this.cbVariable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbVariable.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVariable.FormattingEnabled = true;
            this.cbVariable.Location = new System.Drawing.Point(173, 17);
            this.cbVariable.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cbVariable.Name = "cbVariable";
            this.cbVariable.Size = new System.Drawing.Size(1857, 39);
            this.cbVariable.TabIndex = 2;
            this.cbVariable.SelectedIndexChanged += new System.EventHandler(this.cbVariable_SelectedIndexChanged);
            // 
            // pgMain
            // 
            this.pgMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pgMain.Location = new System.Drawing.Point(1149, 91);
            this.pgMain.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.pgMain.Name = "pgMain";
            this.pgMain.Size = new System.Drawing.Size(888, 55);
            this.pgMain.TabIndex = 4;
            this.pgMain.Visible = false;
            // 
            // stsMain
            // 
            this.stsMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.stsMain.Histogram = null;
            this.stsMain.HistogramTitle = "No Data";
            this.stsMain.Location = new System.Drawing.Point(32, 148);
            this.stsMain.Margin = new System.Windows.Forms.Padding(21, 17, 21, 17);
            this.stsMain.Name = "stsMain";
            this.stsMain.Size = new System.Drawing.Size(2013, 875);
            this.stsMain.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(715, 95);
            this.label2.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(258, 32);
            this.label2.TabIndex = 5;
            this.label2.Text = "Number of buckets:";
            // 
            // numBuckets
            // 
            this.numBuckets.Location = new System.Drawing.Point(997, 91);
            this.numBuckets.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numBuckets.Maximum = new decimal(new int[] { 1000, 0, 0, 0 });
            this.numBuckets.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            this.numBuckets.Name = "numBuckets";
            this.numBuckets.Size = new System.Drawing.Size(136, 38);
            this.numBuckets.TabIndex = 6;
            this.numBuckets.Value = new decimal(new int[] { 16, 0, 0, 0 });
            this.numBuckets.ValueChanged += new System.EventHandler(this.numBuckets_ValueChanged);
            // 
            // chkVisible
            // 
            this.chkVisible.AutoSize = true;
            this.chkVisible.Location = new System.Drawing.Point(397, 93);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.Size = new System.Drawing.Size(308, 36);
            this.chkVisible.TabIndex = 7;
            this.chkVisible.Text = "Visible features only";
            this.chkVisible.UseVisualStyleBackColor = true;
            this.chkVisible.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
            // 
            // frmLayerStats
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(2077, 1052);
            this.Controls.Add(this.chkVisible);
            this.Controls.Add(this.numBuckets);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.pgMain);
            this.Controls.Add(this.stsMain);
            this.Controls.Add(this.cbVariable);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.chkSelected);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "frmLayerStats";
            this.Text = "Stats";
            ((System.ComponentModel.ISupportInitialize)(this.numBuckets)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.CheckBox chkSelected;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbVariable;
        private ucStats stsMain;
        private System.Windows.Forms.ProgressBar pgMain;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numBuckets;
        private System.Windows.Forms.CheckBox chkVisible;
    }
}
