using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.LayerLoaders
{
    partial class ShapeFileLayerLoaderUICtl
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
            this.cmdBrowseFolder = new DevExpress.XtraEditors.SimpleButton();
            this.cmdBrowseFile = new DevExpress.XtraEditors.SimpleButton();
            this.txtColumns = new System.Windows.Forms.TextBox();
            this.cmdChooseColumns = new DevExpress.XtraEditors.SimpleButton();
            this.txtBaseFolder = new System.Windows.Forms.TextBox();
            this.txtPath = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.lblPath = new System.Windows.Forms.Label();
            this.lblColumns = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // cmdBrowseFolder
            // 
            this.cmdBrowseFolder.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseFolder.Location = new System.Drawing.Point(331, 13);
            this.cmdBrowseFolder.Name = "cmdBrowseFolder";
            this.cmdBrowseFolder.Size = new System.Drawing.Size(27, 23);
            this.cmdBrowseFolder.TabIndex = 2;
            this.cmdBrowseFolder.Text = "...";
            this.ttMain.SetToolTip(this.cmdBrowseFolder, "Browse for shapefile base folder");
            this.cmdBrowseFolder.Click += new System.EventHandler(this.cmdBrowseFolder_Click);
            // 
            // cmdBrowseFile
            // 
            this.cmdBrowseFile.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseFile.Location = new System.Drawing.Point(331, 39);
            this.cmdBrowseFile.Name = "cmdBrowseFile";
            this.cmdBrowseFile.Size = new System.Drawing.Size(27, 23);
            this.cmdBrowseFile.TabIndex = 5;
            this.cmdBrowseFile.Text = "...";
            this.ttMain.SetToolTip(this.cmdBrowseFile, "Browse for shape file");
            this.cmdBrowseFile.Click += new System.EventHandler(this.cmdBrowseFile_Click);
            // 
            // txtColumns
            // 
            this.txtColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtColumns.Location = new System.Drawing.Point(128, 80);
            this.txtColumns.Multiline = true;
            this.txtColumns.Name = "txtColumns";
            this.txtColumns.Size = new System.Drawing.Size(197, 101);
            this.txtColumns.TabIndex = 7;
            this.ttMain.SetToolTip(this.txtColumns, "List columns to include, seperated by comma or spaces. To choose all columns just" +
        " clear this textbox");
            // 
            // cmdChooseColumns
            // 
            this.cmdChooseColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdChooseColumns.Location = new System.Drawing.Point(331, 78);
            this.cmdChooseColumns.Name = "cmdChooseColumns";
            this.cmdChooseColumns.Size = new System.Drawing.Size(27, 23);
            this.cmdChooseColumns.TabIndex = 8;
            this.cmdChooseColumns.Text = "...";
            this.ttMain.SetToolTip(this.cmdChooseColumns, "Choose columns to include");
            this.cmdChooseColumns.Click += new System.EventHandler(this.cmdChooseColumns_Click);
            // 
            // txtBaseFolder
            // 
            this.txtBaseFolder.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBaseFolder.Location = new System.Drawing.Point(128, 15);
            this.txtBaseFolder.Name = "txtBaseFolder";
            this.txtBaseFolder.Size = new System.Drawing.Size(197, 20);
            this.txtBaseFolder.TabIndex = 1;
            this.ttMain.SetToolTip(this.txtBaseFolder, "Base folder for shape files");
            // 
            // txtPath
            // 
            this.txtPath.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtPath.Location = new System.Drawing.Point(128, 41);
            this.txtPath.Name = "txtPath";
            this.txtPath.Size = new System.Drawing.Size(197, 20);
            this.txtPath.TabIndex = 4;
            this.ttMain.SetToolTip(this.txtPath, "Shape file path");
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 18);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Shape File Base Folder:";
            // 
            // lblPath
            // 
            this.lblPath.AutoSize = true;
            this.lblPath.Location = new System.Drawing.Point(3, 44);
            this.lblPath.Name = "lblPath";
            this.lblPath.Size = new System.Drawing.Size(85, 13);
            this.lblPath.TabIndex = 3;
            this.lblPath.Text = "Shape File Path:";
            // 
            // lblColumns
            // 
            this.lblColumns.AutoSize = true;
            this.lblColumns.Location = new System.Drawing.Point(3, 83);
            this.lblColumns.Name = "lblColumns";
            this.lblColumns.Size = new System.Drawing.Size(50, 13);
            this.lblColumns.TabIndex = 6;
            this.lblColumns.Text = "Columns:";
            // 
            // ShapeFileLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdChooseColumns);
            this.Controls.Add(this.txtColumns);
            this.Controls.Add(this.lblColumns);
            this.Controls.Add(this.cmdBrowseFile);
            this.Controls.Add(this.txtPath);
            this.Controls.Add(this.lblPath);
            this.Controls.Add(this.cmdBrowseFolder);
            this.Controls.Add(this.txtBaseFolder);
            this.Controls.Add(this.label1);
            this.Name = "ShapeFileLayerLoaderUICtl";
            this.Size = new System.Drawing.Size(364, 184);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtBaseFolder;
        private DevExpress.XtraEditors.SimpleButton cmdBrowseFolder;
        private System.Windows.Forms.Label lblPath;
        private System.Windows.Forms.TextBox txtPath;
        private DevExpress.XtraEditors.SimpleButton cmdBrowseFile;
        private System.Windows.Forms.Label lblColumns;
        private System.Windows.Forms.TextBox txtColumns;
        private DevExpress.XtraEditors.SimpleButton cmdChooseColumns;
    }
}
