using System;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public partial class frmBackGroundWorker : global::System.Windows.Forms.Form
    {
        private global::System.ComponentModel.IContainer components = null;
        private global::DevExpress.XtraEditors.SimpleButton btnCancel;
        private global::System.Windows.Forms.Label lblLoaderText;
        private global::DevExpress.XtraEditors.ProgressBarControl progressWorker;
        private global::System.Windows.Forms.Timer tmrPoll;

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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmBackGroundWorker));
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.lblLoaderText = new System.Windows.Forms.Label();
            this.progressWorker = new DevExpress.XtraEditors.ProgressBarControl();
            this.tmrPoll = new System.Windows.Forms.Timer(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.progressWorker.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // btnCancel
            // 
            this.btnCancel.Location = new global::System.Drawing.Point(82, 62);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new global::System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new global::System.EventHandler(this.btnCancel_Click);
            this.btnCancel.MouseEnter += new global::System.EventHandler(this.btnCancel_MouseEnter);
            this.btnCancel.MouseLeave += new global::System.EventHandler(this.btnCancel_MouseLeave);
            // 
            // lblLoaderText
            // 
            this.lblLoaderText.AutoSize = true;
            this.lblLoaderText.Font = new global::System.Drawing.Font("Microsoft Sans Serif", 8.25F, global::System.Drawing.FontStyle.Regular, global::System.Drawing.GraphicsUnit.Point, 0);
            this.lblLoaderText.Location = new global::System.Drawing.Point(13, 13);
            this.lblLoaderText.Name = "lblLoaderText";
            this.lblLoaderText.Size = new global::System.Drawing.Size(45, 13);
            this.lblLoaderText.TabIndex = 1;
            this.lblLoaderText.Text = "Loading";
            // 
            // progressWorker
            // 
            this.progressWorker.EditValue = 50;
            this.progressWorker.Location = new global::System.Drawing.Point(12, 38);
            this.progressWorker.Name = "progressWorker";
            this.progressWorker.Properties.EndColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
            this.progressWorker.Properties.ShowTitle = true;
            this.progressWorker.Properties.StartColor = global::System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
            this.progressWorker.Size = new global::System.Drawing.Size(231, 18);
            this.progressWorker.TabIndex = 2;
            // 
            // tmrPoll
            // 
            this.tmrPoll.Interval = 500;
            this.tmrPoll.Tick += new global::System.EventHandler(this.tmrPoll_Tick);
            // 
            // frmBackGroundWorker
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(255, 97);
            this.Controls.Add(this.progressWorker);
            this.Controls.Add(this.lblLoaderText);
            this.Controls.Add(this.btnCancel);
            this.Cursor = global::System.Windows.Forms.Cursors.WaitCursor;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((global::System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "frmBackGroundWorker";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Calculating ...";
            this.FormClosing += new global::System.Windows.Forms.FormClosingEventHandler(this.frmBackGroundWorker_FormClosing);
            ((System.ComponentModel.ISupportInitialize)(this.progressWorker.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
