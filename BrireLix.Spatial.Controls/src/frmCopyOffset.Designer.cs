namespace BrireLix.Spatial.Controls
{
    partial class frmCopyOffset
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmCopyOffset));
            this.ctlShift = new BrireLix.Spatial.Controls.AffineTransformEditors.ucEditShift();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.chkSelectCopy = new System.Windows.Forms.CheckBox();
            this.cmdCopy = new DevExpress.XtraEditors.SimpleButton();
            this.tabXForm = new System.Windows.Forms.TabControl();
            this.tpShift = new System.Windows.Forms.TabPage();
            this.tpGeneral = new System.Windows.Forms.TabPage();
            this.ctlTxGroup = new BrireLix.Spatial.Controls.ucTransformGroup();
            this.tabXForm.SuspendLayout();
            this.tpShift.SuspendLayout();
            this.tpGeneral.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlShift
            // 
            this.ctlShift.Location = new System.Drawing.Point(0, 4);
            this.ctlShift.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.ctlShift.Name = "ctlShift";
            this.ctlShift.Size = new System.Drawing.Size(547, 221);
            this.ctlShift.TabIndex = 0;
            this.ctlShift.Xform = null;
            // 
            // chkSelectCopy
            // 
            this.chkSelectCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkSelectCopy.AutoSize = true;
            this.chkSelectCopy.Location = new System.Drawing.Point(22, 371);
            this.chkSelectCopy.Name = "chkSelectCopy";
            this.chkSelectCopy.Size = new System.Drawing.Size(206, 36);
            this.chkSelectCopy.TabIndex = 2;
            this.chkSelectCopy.Text = "Select Copy";
            this.ttMain.SetToolTip(this.chkSelectCopy, "When checked, unselect source objects and select copied objects. This allows repe" +
        "tative shifting");
            this.chkSelectCopy.UseVisualStyleBackColor = true;
            // 
            // cmdCopy
            // 
            this.cmdCopy.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCopy.Location = new System.Drawing.Point(814, 428);
            this.cmdCopy.Name = "cmdCopy";
            this.cmdCopy.Size = new System.Drawing.Size(144, 55);
            this.cmdCopy.TabIndex = 3;
            this.cmdCopy.Text = "Copy";
            this.cmdCopy.Click += new System.EventHandler(this.cmdCopy_Click);
            // 
            // tabXForm
            // 
            this.tabXForm.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabXForm.Controls.Add(this.tpShift);
            this.tabXForm.Controls.Add(this.tpGeneral);
            this.tabXForm.Location = new System.Drawing.Point(12, 12);
            this.tabXForm.Name = "tabXForm";
            this.tabXForm.SelectedIndex = 0;
            this.tabXForm.Size = new System.Drawing.Size(956, 336);
            this.tabXForm.TabIndex = 4;
            // 
            // tpShift
            // 
            this.tpShift.Controls.Add(this.ctlShift);
            this.tpShift.Location = new System.Drawing.Point(10, 48);
            this.tpShift.Name = "tpShift";
            this.tpShift.Padding = new System.Windows.Forms.Padding(3);
            this.tpShift.Size = new System.Drawing.Size(936, 278);
            this.tpShift.TabIndex = 0;
            this.tpShift.Text = "Shift";
            this.tpShift.UseVisualStyleBackColor = true;
            // 
            // tpGeneral
            // 
            this.tpGeneral.Controls.Add(this.ctlTxGroup);
            this.tpGeneral.Location = new System.Drawing.Point(10, 48);
            this.tpGeneral.Name = "tpGeneral";
            this.tpGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneral.Size = new System.Drawing.Size(936, 278);
            this.tpGeneral.TabIndex = 1;
            this.tpGeneral.Text = "General";
            this.tpGeneral.UseVisualStyleBackColor = true;
            // 
            // ctlTxGroup
            // 
            this.ctlTxGroup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlTxGroup.Location = new System.Drawing.Point(3, 3);
            this.ctlTxGroup.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.ctlTxGroup.Name = "ctlTxGroup";
            this.ctlTxGroup.Size = new System.Drawing.Size(930, 272);
            this.ctlTxGroup.TabIndex = 0;
            this.ctlTxGroup.XformGroup = null;
            // 
            // frmCopyOffset
            // 
            this.AcceptButton = this.cmdCopy;
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(975, 495);
            this.Controls.Add(this.tabXForm);
            this.Controls.Add(this.cmdCopy);
            this.Controls.Add(this.chkSelectCopy);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "frmCopyOffset";
            this.Text = "Copy with offset/Transform";
            this.tabXForm.ResumeLayout(false);
            this.tpShift.ResumeLayout(false);
            this.tpGeneral.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
        private AffineTransformEditors.ucEditShift ctlShift;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.CheckBox chkSelectCopy;
        private DevExpress.XtraEditors.SimpleButton cmdCopy;
        private System.Windows.Forms.TabControl tabXForm;
        private System.Windows.Forms.TabPage tpShift;
        private System.Windows.Forms.TabPage tpGeneral;
        private ucTransformGroup ctlTxGroup;
    }
}
