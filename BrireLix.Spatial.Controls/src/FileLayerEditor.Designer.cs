partial class FileLayerEditor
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
        this.toolTip = new System.Windows.Forms.ToolTip(this.components);
        this.label1 = new System.Windows.Forms.Label();
        this.txtConnectionString = new System.Windows.Forms.TextBox();
        this.btnConnectionString = new DevExpress.XtraEditors.SimpleButton();
        this.lblCommand = new System.Windows.Forms.Label();
        this.txtCommand = new System.Windows.Forms.TextBox();
        this.btnCommand = new DevExpress.XtraEditors.SimpleButton();
        this.SuspendLayout();
        // 
        // btnConnectionString
        // 
        this.btnConnectionString.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnConnectionString.Location = new System.Drawing.Point(321, 13);
        this.btnConnectionString.Name = "btnConnectionString";
        this.btnConnectionString.Size = new System.Drawing.Size(27, 23);
        this.btnConnectionString.TabIndex = 2;
        this.btnConnectionString.Text = "...";
        this.toolTip.SetToolTip(this.btnConnectionString, "Browse for folder file");
        this.btnConnectionString.Click += new System.EventHandler(this.txtFolder_Browse);
        // 
        // btnCommand
        // 
        this.btnCommand.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnCommand.Location = new System.Drawing.Point(321, 39);
        this.btnCommand.Name = "btnCommand";
        this.btnCommand.Size = new System.Drawing.Size(27, 23);
        this.btnCommand.TabIndex = 5;
        this.btnCommand.Text = "...";
        this.toolTip.SetToolTip(this.btnCommand, "GEOJSON files|*.json");
        this.btnCommand.Click += new System.EventHandler(this.txtPath_Browse);
        // 
        // txtConnectionString
        // 
        this.txtConnectionString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.txtConnectionString.Location = new System.Drawing.Point(128, 15);
        this.txtConnectionString.Name = "txtConnectionString";
        this.txtConnectionString.Size = new System.Drawing.Size(187, 20);
        this.txtConnectionString.TabIndex = 1;
        this.toolTip.SetToolTip(this.txtConnectionString, "Enter connection string or parent layer");
        // 
        // txtCommand
        // 
        this.txtCommand.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.txtCommand.Location = new System.Drawing.Point(128, 41);
        this.txtCommand.Name = "txtCommand";
        this.txtCommand.Size = new System.Drawing.Size(187, 20);
        this.txtCommand.TabIndex = 4;
        this.toolTip.SetToolTip(this.txtCommand, "Enter the path to the .geojson file");
        // 
        // label1
        // 
        this.label1.AutoSize = true;
        this.label1.Location = new System.Drawing.Point(3, 18);
        this.label1.Name = "label1";
        this.label1.Size = new System.Drawing.Size(66, 13);
        this.label1.TabIndex = 0;
        this.label1.Text = "Connection";
        // 
        // lblCommand
        // 
        this.lblCommand.AutoSize = true;
        this.lblCommand.Location = new System.Drawing.Point(3, 44);
        this.lblCommand.Name = "lblCommand";
        this.lblCommand.Size = new System.Drawing.Size(75, 13);
        this.lblCommand.TabIndex = 3;
        this.lblCommand.Text = "GEOJSON";
        // 
        // FolderUrlBrowserControl
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.btnCommand);
        this.Controls.Add(this.txtCommand);
        this.Controls.Add(this.lblCommand);
        this.Controls.Add(this.btnConnectionString);
        this.Controls.Add(this.txtConnectionString);
        this.Controls.Add(this.label1);
        this.Name = "FolderUrlBrowserControl";
        this.Size = new System.Drawing.Size(354, 76);
        this.ResumeLayout(false);
        this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TextBox txtConnectionString;
    private DevExpress.XtraEditors.SimpleButton btnConnectionString;
    private System.Windows.Forms.Label lblCommand;
    private System.Windows.Forms.TextBox txtCommand;
    private DevExpress.XtraEditors.SimpleButton btnCommand;
}
