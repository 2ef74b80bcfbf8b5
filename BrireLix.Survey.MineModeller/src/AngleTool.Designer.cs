namespace BrireLix.Survey.MineModeller
{
    partial class AngleTool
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AngleTool));
            this.labelAcute = new DevExpress.XtraEditors.LabelControl();
            this.textAcute = new DevExpress.XtraEditors.TextEdit();
            this.textObtuse = new DevExpress.XtraEditors.TextEdit();
            this.labelObtuse = new DevExpress.XtraEditors.LabelControl();
            this.bnSelect = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.textAcute.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.textObtuse.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelAcute
            // 
            this.labelAcute.Location = new System.Drawing.Point(12, 12);
            this.labelAcute.Name = "labelAcute";
            this.labelAcute.Size = new System.Drawing.Size(68, 16);
            this.labelAcute.TabIndex = 0;
            this.labelAcute.Text = "Acute Angle";
            // 
            // textAcute
            // 
            this.textAcute.Location = new System.Drawing.Point(12, 34);
            this.textAcute.Name = "textAcute";
            this.textAcute.Size = new System.Drawing.Size(125, 22);
            this.textAcute.TabIndex = 1;
            // 
            // textObtuse
            // 
            this.textObtuse.Location = new System.Drawing.Point(12, 84);
            this.textObtuse.Name = "textObtuse";
            this.textObtuse.Size = new System.Drawing.Size(125, 22);
            this.textObtuse.TabIndex = 3;
            // 
            // labelObtuse
            // 
            this.labelObtuse.Location = new System.Drawing.Point(12, 62);
            this.labelObtuse.Name = "labelObtuse";
            this.labelObtuse.Size = new System.Drawing.Size(76, 16);
            this.labelObtuse.TabIndex = 2;
            this.labelObtuse.Text = "Obtuse Angle";
            // 
            // bnSelect
            // 
            this.bnSelect.Location = new System.Drawing.Point(43, 112);
            this.bnSelect.Name = "bnSelect";
            this.bnSelect.Size = new System.Drawing.Size(94, 29);
            this.bnSelect.TabIndex = 4;
            this.bnSelect.Text = "Select";
            this.bnSelect.Click += new System.EventHandler(this.bnSelect_Click);
            // 
            // AngleTool
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(157, 154);
            this.Controls.Add(this.bnSelect);
            this.Controls.Add(this.textObtuse);
            this.Controls.Add(this.labelObtuse);
            this.Controls.Add(this.textAcute);
            this.Controls.Add(this.labelAcute);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AngleTool";
            this.Text = "Angle Tool";
            ((System.ComponentModel.ISupportInitialize)(this.textAcute.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.textObtuse.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private DevExpress.XtraEditors.LabelControl labelAcute;
        private DevExpress.XtraEditors.TextEdit textAcute;
        private DevExpress.XtraEditors.TextEdit textObtuse;
        private DevExpress.XtraEditors.LabelControl labelObtuse;
        private DevExpress.XtraEditors.SimpleButton bnSelect;
    }
}
