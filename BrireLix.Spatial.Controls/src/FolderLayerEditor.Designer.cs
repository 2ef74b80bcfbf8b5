using System.ComponentModel;

internal sealed partial class FolderLayerEditor {
    /// <summary> 
    /// Required designer variable.
    /// </summary>
    private global::System.ComponentModel.IContainer components;

    /// <summary> 
    /// Clean up any resources being used.
    /// </summary>
    protected override void Dispose(bool disposing) {
        if (disposing && (components != null)) {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent() {
        this.components = new global::System.ComponentModel.Container();
        global::System.ComponentModel.ComponentResourceManager resources = new global::System.ComponentModel.ComponentResourceManager(typeof(global::FolderLayerEditor));
        this.toolTip1 = new global::System.Windows.Forms.ToolTip(this.components);
        this.browseFilePath = new global::DevExpress.XtraEditors.SimpleButton();
        this.SpecifyColumnSpecs = new global::DevExpress.XtraEditors.SimpleButton();
        this.FilePath = new global::System.Windows.Forms.TextBox();
        this.ColumnSpecsFilePath = new global::System.Windows.Forms.TextBox();
        this.FileNameLabel = new global::System.Windows.Forms.Label();
        this.ColumnSpecsLabel = new global::System.Windows.Forms.Label();
        this.SuspendLayout();
        // 
        // browseFilePath
        // 
        this.browseFilePath.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
        this.browseFilePath.Location = new global::System.Drawing.Point(331, 13);
        this.browseFilePath.Name = "browseFilePath";
        this.browseFilePath.Size = new global::System.Drawing.Size(27, 23);
        this.browseFilePath.TabIndex = 2;
        this.browseFilePath.Text = resources.GetString("browseFilePath.Text");
        this.toolTip1.SetToolTip(this.browseFilePath, resources.GetString("browseFilePath.ToolTip"));
        this.browseFilePath.Click += new global::System.EventHandler(this.browseFilePath_Click);
        // 
        // SpecifyColumnSpecs
        // 
        this.SpecifyColumnSpecs.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Right;
        this.SpecifyColumnSpecs.Location = new global::System.Drawing.Point(331, 39);
        this.SpecifyColumnSpecs.Name = "SpecifyColumnSpecs";
        this.SpecifyColumnSpecs.Size = new global::System.Drawing.Size(27, 23);
        this.SpecifyColumnSpecs.TabIndex = 5;
        this.SpecifyColumnSpecs.Text = resources.GetString("SpecifyColumnSpecs.Text");
        this.toolTip1.SetToolTip(this.SpecifyColumnSpecs, resources.GetString("SpecifyColumnSpecs.ToolTip"));
        this.SpecifyColumnSpecs.Click += new global::System.EventHandler(this.SpecifyColumnSpecs_Click);
        // 
        // FilePath
        // 
        this.FilePath.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
        this.FilePath.Location = new global::System.Drawing.Point(128, 15);
        this.FilePath.Name = "FilePath";
        this.FilePath.Size = new global::System.Drawing.Size(197, 20);
        this.FilePath.TabIndex = 1;
        this.toolTip1.SetToolTip(this.FilePath, resources.GetString("FilePath.ToolTip"));
        // 
        // ColumnSpecsFilePath
        // 
        this.ColumnSpecsFilePath.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
        this.ColumnSpecsFilePath.Location = new global::System.Drawing.Point(128, 41);
        this.ColumnSpecsFilePath.Name = "ColumnSpecsFilePath";
        this.ColumnSpecsFilePath.Size = new global::System.Drawing.Size(197, 20);
        this.ColumnSpecsFilePath.TabIndex = 4;
        this.toolTip1.SetToolTip(this.ColumnSpecsFilePath, resources.GetString("ColumnSpecsFilePath.ToolTip"));
        // 
        // FileNameLabel
        // 
        this.FileNameLabel.AutoSize = true;
        this.FileNameLabel.Location = new global::System.Drawing.Point(3, 18);
        this.FileNameLabel.Name = "FileNameLabel";
        this.FileNameLabel.Size = new global::System.Drawing.Size(108, 13);
        this.FileNameLabel.TabIndex = 0;
        this.FileNameLabel.Text = resources.GetString("FileNameLabel.Text");
        // 
        // ColumnSpecsLabel
        // 
        this.ColumnSpecsLabel.AutoSize = true;
        this.ColumnSpecsLabel.Location = new global::System.Drawing.Point(3, 44);
        this.ColumnSpecsLabel.Name = "ColumnSpecsLabel";
        this.ColumnSpecsLabel.Size = new global::System.Drawing.Size(74, 13);
        this.ColumnSpecsLabel.TabIndex = 3;
        this.ColumnSpecsLabel.Text = resources.GetString("ColumnSpecsLabel.Text");
        // 
        // FolderLayerEditor
        // 
        this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.SpecifyColumnSpecs);
        this.Controls.Add(this.ColumnSpecsFilePath);
        this.Controls.Add(this.ColumnSpecsLabel);
        this.Controls.Add(this.browseFilePath);
        this.Controls.Add(this.FilePath);
        this.Controls.Add(this.FileNameLabel);
        this.Name = "FolderLayerEditor";
        this.Size = new global::System.Drawing.Size(364, 75);
        this.ResumeLayout(false);
        this.PerformLayout();
    }

    #endregion

    private global::System.Windows.Forms.ToolTip toolTip1;
    private global::DevExpress.XtraEditors.SimpleButton SpecifyColumnSpecs;
    private global::DevExpress.XtraEditors.SimpleButton browseFilePath;
    private global::System.Windows.Forms.TextBox ColumnSpecsFilePath;
    private global::System.Windows.Forms.TextBox FilePath;
    private global::System.Windows.Forms.Label FileNameLabel;
    private global::System.Windows.Forms.Label ColumnSpecsLabel;
}
