using System;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Instruments
{
    partial class LeicaFlexlineProgressUI
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        private Label lbl_Status;
        private ListBox lb_Jobs;
        private Button btn_DownloadJob;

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
            this.lbl_Status = new Label();
            this.lb_Jobs = new ListBox();
            this.btn_DownloadJob = new Button();
            this.SuspendLayout();

            // 
            // progressInfoText
            // 
            this.lbl_Status.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.lbl_Status.Location = new System.Drawing.Point(3, 0);
            this.lbl_Status.Name = "LeicaFlexlineProgressUI";
            this.lbl_Status.Padding = new System.Windows.Forms.Padding(5);
            this.lbl_Status.Size = new System.Drawing.Size(260, 62);
            this.lbl_Status.TabIndex = 0;
            this.lbl_Status.Text = "Please wait as job list is populated...";

            // listbox to show job list and chose job
            this.lb_Jobs.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            this.lb_Jobs.FormattingEnabled = true;
            this.lb_Jobs.Location = new System.Drawing.Point(0, 65);
            this.lb_Jobs.Name = "listBox1";
            this.lb_Jobs.Size = new System.Drawing.Size(263, 108);
            this.lb_Jobs.TabIndex = 1;

            // start job download button
            this.btn_DownloadJob.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btn_DownloadJob.Location = new System.Drawing.Point(0, 179);
            this.btn_DownloadJob.Name = "button1";
            this.btn_DownloadJob.Size = new System.Drawing.Size(75, 23);
            this.btn_DownloadJob.TabIndex = 2;
            this.btn_DownloadJob.Text = "Download";
            this.btn_DownloadJob.UseVisualStyleBackColor = true;
            this.btn_DownloadJob.Click += new EventHandler(btn_DownloadJob_Click);

            // 
            // DownloadingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btn_DownloadJob);
            this.Controls.Add(this.lb_Jobs);
            this.Controls.Add(this.lbl_Status);
            this.Name = "DownloadingControl";
            this.Size = new System.Drawing.Size(266, 247);
            this.Load += new System.EventHandler(this.UserControl1_Load);
            this.ResumeLayout(false);

        }
        #endregion

    }
}
