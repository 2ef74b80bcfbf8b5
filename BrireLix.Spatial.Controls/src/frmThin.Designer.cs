using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class frmThin : global::System.Windows.Forms.Form
    {
        private global::System.ComponentModel.IContainer components = null;
        private global::System.Windows.Forms.Label label1;
        private global::System.Windows.Forms.NumericUpDown numDistance;
        private DevExpress.XtraEditors.SimpleButton cmdFilter;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.ToolTip ttMain;

        [global::System.Diagnostics.DebuggerNonUserCode()]
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        [global::System.Diagnostics.DebuggerStepThrough()]
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmThin));
            label1 = new Label();
            numDistance = new NumericUpDown();
            cmdFilter = new DevExpress.XtraEditors.SimpleButton();
            lblStatus = new Label();
            ttMain = new ToolTip(components);
            ((System.ComponentModel.ISupportInitialize)numDistance).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new global::System.Drawing.Point(16, 11);
            label1.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
            label1.Name = "label1";
            label1.Size = new global::System.Drawing.Size(102, 16);
            label1.TabIndex = 0;
            label1.Text = "Thinning Factor:";
            // 
            // numDistance
            // 
            numDistance.DecimalPlaces = 4;
            numDistance.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            numDistance.Location = new global::System.Drawing.Point(147, 9);
            numDistance.Margin = new global::System.Windows.Forms.Padding(4);
            numDistance.Maximum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            numDistance.Name = "numDistance";
            numDistance.Size = new global::System.Drawing.Size(109, 22);
            numDistance.TabIndex = 1;
            ttMain.SetToolTip(numDistance, "In case of surfaces, the minimum distance allowed between vertices, \r\notherwise" +
        " the sine of minimum angle to preserver between adjacent segments");
            numDistance.Value = new decimal(new int[] {
            3,
            0,
            0,
            65536});
            // 
            // cmdFilter
            // 
            cmdFilter.Location = new global::System.Drawing.Point(264, 5);
            cmdFilter.Margin = new global::System.Windows.Forms.Padding(4);
            cmdFilter.Name = "cmdFilter";
            cmdFilter.Size = new global::System.Drawing.Size(127, 28);
            cmdFilter.TabIndex = 2;
            cmdFilter.Text = "Thin Selected";
            cmdFilter.Click += new EventHandler(cmdFilter_Click);
            // 
            // lblStatus
            // 
            lblStatus.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left) | global::System.Windows.Forms.AnchorStyles.Right));
            lblStatus.Location = new global::System.Drawing.Point(16, 39);
            lblStatus.Margin = new global::System.Windows.Forms.Padding(4, 0, 4, 0);
            lblStatus.Name = "lblStatus";
            lblStatus.Size = new global::System.Drawing.Size(375, 22);
            lblStatus.TabIndex = 3;
            // 
            // frmThin
            // 
            AutoScaleDimensions = new global::System.Drawing.SizeF(8F, 16F);
            AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new global::System.Drawing.Size(407, 70);
            Controls.Add(lblStatus);
            Controls.Add(cmdFilter);
            Controls.Add(numDistance);
            Controls.Add(label1);
            FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            Margin = new global::System.Windows.Forms.Padding(4);
            Name = "frmThin";
            ShowIcon = false;
            ShowInTaskbar = false;
            StartPosition = global::System.Windows.Forms.FormStartPosition.Manual;
            Text = "Thin";
            ((System.ComponentModel.ISupportInitialize)numDistance).EndInit();
            ResumeLayout(false);
            PerformLayout();

        }
    }
}
