using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    partial class PSLayerLoaderUICtl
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
            this.components = new System.ComponentModel.Container();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.cmdBrowse = new DevExpress.XtraEditors.SimpleButton();
            this.txtScript = new System.Windows.Forms.TextBox();
            this.txtScriptFile = new System.Windows.Forms.TextBox();
            this.cmdInsertBasePath = new DevExpress.XtraEditors.SimpleButton();
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.cmdTest = new DevExpress.XtraEditors.SimpleButton();
            this.SuspendLayout();
            // 
            // cmdBrowse
            // 
            this.cmdBrowse.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowse.Location = new System.Drawing.Point(403, 5);
            this.cmdBrowse.Name = "cmdBrowse";
            this.cmdBrowse.Size = new System.Drawing.Size(27, 23);
            this.cmdBrowse.TabIndex = 2;
            this.cmdBrowse.Text = "...";
            this.ttMain.SetToolTip(this.cmdBrowse, "Browse for script file");
            this.cmdBrowse.Click += new System.EventHandler(this.cmdBrowseFile_Click);
            // 
            // txtScript
            // 
            this.txtScript.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtScript.Location = new System.Drawing.Point(82, 38);
            this.txtScript.Multiline = true;
            this.txtScript.Name = "txtScript";
            this.txtScript.Size = new System.Drawing.Size(348, 241);
            this.txtScript.TabIndex = 7;
            this.ttMain.SetToolTip(this.txtScript, "List columns to include, seperated by comma or spaces. To choose all columns just" +
        " clear this textbox");
            // 
            // txtScriptFile
            // 
            this.txtScriptFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtScriptFile.Location = new System.Drawing.Point(82, 7);
            this.txtScriptFile.Name = "txtScriptFile";
            this.txtScriptFile.Size = new System.Drawing.Size(315, 20);
            this.txtScriptFile.TabIndex = 1;
            this.ttMain.SetToolTip(this.txtScriptFile, "Base folder for shape files");
            // 
            // cmdInsertBasePath
            // 
            this.cmdInsertBasePath.Location = new System.Drawing.Point(6, 66);
            this.cmdInsertBasePath.Name = "cmdInsertBasePath";
            this.cmdInsertBasePath.Size = new System.Drawing.Size(68, 23);
            this.cmdInsertBasePath.TabIndex = 9;
            this.cmdInsertBasePath.Text = "Base Path";
            this.ttMain.SetToolTip(this.cmdInsertBasePath, "Insert reference to layer file folder.");
            this.cmdInsertBasePath.Click += new System.EventHandler(this.cmdInsertBasePath_Click);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(56, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Script File:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 38);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(37, 13);
            this.label3.TabIndex = 6;
            this.label3.Text = "Script:";
            // 
            // cmdTest
            // 
            this.cmdTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdTest.Location = new System.Drawing.Point(6, 247);
            this.cmdTest.Name = "cmdTest";
            this.cmdTest.Size = new System.Drawing.Size(53, 23);
            this.cmdTest.TabIndex = 8;
            this.cmdTest.Text = "Test";
            this.cmdTest.Click += new System.EventHandler(this.cmdTest_Click);
            // 
            // PSLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdInsertBasePath);
            this.Controls.Add(this.cmdTest);
            this.Controls.Add(this.txtScript);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.cmdBrowse);
            this.Controls.Add(this.txtScriptFile);
            this.Controls.Add(this.label1);
            this.Name = "PSLayerLoaderUICtl";
            this.Size = new System.Drawing.Size(436, 282);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
        #endregion

        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtScriptFile;
        private DevExpress.XtraEditors.SimpleButton cmdBrowse;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox txtScript;
        private DevExpress.XtraEditors.SimpleButton cmdTest;
        private DevExpress.XtraEditors.SimpleButton cmdInsertBasePath;
    }
}
