using DevExpress.XtraEditors;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.UserControls
{
    partial class ucDataExpressionEdit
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.luMain = new DevExpress.XtraEditors.LookUpEdit();
            this.pnlEdit = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.luMain.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // luMain
            // 
            this.luMain.Location = new System.Drawing.Point(1051, -2);
            this.luMain.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.luMain.Name = "luMain";
            this.luMain.Properties.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
            this.luMain.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.luMain.Properties.HideSelection = false;
            this.luMain.Properties.PopupWidthMode = DevExpress.XtraEditors.PopupWidthMode.ContentWidth;
            this.luMain.Size = new System.Drawing.Size(69, 48);
            this.luMain.TabIndex = 1;
            this.luMain.EditValueChanged += new System.EventHandler(this.luMain_EditValueChanged);
            // 
            // pnlEdit
            // 
            this.pnlEdit.Location = new System.Drawing.Point(3, 0);
            this.pnlEdit.Name = "pnlEdit";
            this.pnlEdit.Size = new System.Drawing.Size(1050, 60);
            this.pnlEdit.TabIndex = 2;
            // 
            // ucDataExpressionEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlEdit);
            this.Controls.Add(this.luMain);
            this.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            this.Name = "ucDataExpressionEdit";
            this.Size = new System.Drawing.Size(1120, 60);
            this.Resize += new System.EventHandler(this.ucDataExpressionEdit_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.luMain.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private LookUpEdit luMain;
        private Panel pnlEdit;
    }

}
