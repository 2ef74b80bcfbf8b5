using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.Commands;

namespace BrireLix.Spatial.Controls
{
    public partial class frmAddCircle : global::System.Windows.Forms.Form
    {
        private global::System.ComponentModel.IContainer components;
        private global::System.Windows.Forms.Label label1;
        private global::System.Windows.Forms.ComboBox cbCircleType;
        private global::System.Windows.Forms.CheckBox chk3D;
        private global::System.Windows.Forms.CheckBox chkLockRadius;
        private global::System.Windows.Forms.Label lblRadiusDiam;
        private global::System.Windows.Forms.CheckBox chkDraw;
        private global::System.Windows.Forms.TextBox txtRadius;
        private global::System.Windows.Forms.CheckBox chkArc;
        private global::System.Windows.Forms.Label label2;
        private global::System.Windows.Forms.CheckBox chkFill;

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
            global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(frmAddCircle));
            this.label1 = new global::System.Windows.Forms.Label();
            this.cbCircleType = new global::System.Windows.Forms.ComboBox();
            this.chk3D = new global::System.Windows.Forms.CheckBox();
            this.chkLockRadius = new global::System.Windows.Forms.CheckBox();
            this.lblRadiusDiam = new global::System.Windows.Forms.Label();
            this.chkDraw = new global::System.Windows.Forms.CheckBox();
            this.txtRadius = new global::System.Windows.Forms.TextBox();
            this.chkArc = new global::System.Windows.Forms.CheckBox();
            this.label2 = new global::System.Windows.Forms.Label();
            this.chkFill = new global::System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new global::System.Drawing.Point(3, 9);
            this.label1.Name = "label1";
            this.label1.Size = new global::System.Drawing.Size(62, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Draw Type:";
            // 
            // cbCircleType
            // 
            this.cbCircleType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbCircleType.FormattingEnabled = true;
            this.cbCircleType.Items.AddRange(new object[] {
            "Left, Mid, Right",
            "Center, Radius",
            "Left, Right. Mid"});
            this.cbCircleType.Location = new global::System.Drawing.Point(82, 6);
            this.cbCircleType.Name = "cbCircleType";
            this.cbCircleType.Size = new global::System.Drawing.Size(121, 21);
            this.cbCircleType.TabIndex = 1;
            this.cbCircleType.SelectedIndexChanged += new global::System.EventHandler(this.cbCircleType_SelectedIndexChanged);
            // 
            // chk3D
            // 
            this.chk3D.AutoSize = true;
            this.chk3D.Location = new global::System.Drawing.Point(209, 9);
            this.chk3D.Name = "chk3D";
            this.chk3D.Size = new global::System.Drawing.Size(40, 17);
            this.chk3D.TabIndex = 4;
            this.chk3D.Text = "3D";
            this.chk3D.UseVisualStyleBackColor = true;
            this.chk3D.CheckedChanged += new global::System.EventHandler(this.chk3D_CheckedChanged);
            // 
            // chkLockRadius
            // 
            this.chkLockRadius.AutoSize = true;
            this.chkLockRadius.Location = new global::System.Drawing.Point(165, 38);
            this.chkLockRadius.Name = "chkLockRadius";
            this.chkLockRadius.Size = new global::System.Drawing.Size(15, 14);
            this.chkLockRadius.TabIndex = 3;
            this.chkLockRadius.UseVisualStyleBackColor = true;
            this.chkLockRadius.CheckedChanged += new global::System.EventHandler(this.chkLockRadius_CheckedChanged);
            // 
            // lblRadiusDiam
            // 
            this.lblRadiusDiam.AutoSize = true;
            this.lblRadiusDiam.Location = new global::System.Drawing.Point(3, 38);
            this.lblRadiusDiam.Name = "lblRadiusDiam";
            this.lblRadiusDiam.Size = new global::System.Drawing.Size(60, 13);
            this.lblRadiusDiam.TabIndex = 2;
            this.lblRadiusDiam.Text = "Radius (m):";
            // 
            // chkDraw
            // 
            this.chkDraw.AutoSize = true;
            this.chkDraw.ImageAlign = global::System.Drawing.ContentAlignment.MiddleLeft;
            this.chkDraw.Location = new global::System.Drawing.Point(182, 69);
            this.chkDraw.Name = "chkDraw";
            this.chkDraw.Size = new global::System.Drawing.Size(51, 17);
            this.chkDraw.TabIndex = 8;
            this.chkDraw.Text = "Draw";
            this.chkDraw.TextImageRelation = global::System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.chkDraw.UseVisualStyleBackColor = true;
            this.chkDraw.CheckedChanged += new global::System.EventHandler(this.chkDraw_CheckedChanged);
            // 
            // txtRadius
            // 
            this.txtRadius.Location = new global::System.Drawing.Point(82, 34);
            this.txtRadius.Name = "txtRadius";
            this.txtRadius.Size = new global::System.Drawing.Size(77, 20);
            this.txtRadius.TabIndex = 3;
            this.txtRadius.Leave += new global::System.EventHandler(this.txtRadius_Leave);
            // 
            // chkArc
            // 
            this.chkArc.AutoSize = true;
            this.chkArc.Location = new global::System.Drawing.Point(209, 28);
            this.chkArc.Name = "chkArc";
            this.chkArc.Size = new global::System.Drawing.Size(42, 17);
            this.chkArc.TabIndex = 5;
            this.chkArc.Text = "Arc";
            this.chkArc.UseVisualStyleBackColor = true;
            this.chkArc.CheckedChanged += new global::System.EventHandler(this.chkArc_CheckedChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new global::System.Drawing.Point(3, 68);
            this.label2.Name = "label2";
            this.label2.Size = new global::System.Drawing.Size(139, 13);
            this.label2.TabIndex = 7;
            this.label2.Text = "Check draw to start drawing";
            // 
            // chkFill
            // 
            this.chkFill.AutoSize = true;
            this.chkFill.Location = new global::System.Drawing.Point(209, 46);
            this.chkFill.Name = "chkFill";
            this.chkFill.Size = new global::System.Drawing.Size(38, 17);
            this.chkFill.TabIndex = 6;
            this.chkFill.Text = "Fill";
            this.chkFill.UseVisualStyleBackColor = true;
            this.chkFill.CheckedChanged += new global::System.EventHandler(this.chkFill_CheckedChanged);
            // 
            // frmAddCircle
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(255, 93);
            this.Controls.Add(this.chkFill);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.chkArc);
            this.Controls.Add(this.chkDraw);
            this.Controls.Add(this.txtRadius);
            this.Controls.Add(this.lblRadiusDiam);
            this.Controls.Add(this.chkLockRadius);
            this.Controls.Add(this.chk3D);
            this.Controls.Add(this.cbCircleType);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmAddCircle";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Add Arc or Circle";
            this.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(this.frmAddCircle_FormClosing);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
