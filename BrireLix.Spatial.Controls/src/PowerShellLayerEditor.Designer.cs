partial class PowerShellLayerEditor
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
        this.btnOpen = new DevExpress.XtraEditors.SimpleButton();
        this.txtCommandText = new System.Windows.Forms.TextBox();
        this.txtConnectionString = new System.Windows.Forms.TextBox();
        this.btnInsertDefaultColumns = new DevExpress.XtraEditors.SimpleButton();
        this.lblText = new System.Windows.Forms.Label();
        this.lblConnectionString = new System.Windows.Forms.Label();
        this.btnTest = new DevExpress.XtraEditors.SimpleButton();
        this.SuspendLayout();
        // 
        // btnOpen
        // 
        this.btnOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
        this.btnOpen.Location = new System.Drawing.Point(403, 5);
        this.btnOpen.Name = "btnOpen";
        this.btnOpen.Size = new System.Drawing.Size(27, 23);
        this.btnOpen.TabIndex = 2;
        this.btnOpen.Text = "...";
        this.toolTip.SetToolTip(this.btnOpen, "Select PowerShell script file that contains customer functions which are used in" +
    " the script below.");
        this.btnOpen.Click += new System.EventHandler(this.btnOpen_Click);
        // 
        // txtCommandText
        // 
        this.txtCommandText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.txtCommandText.Location = new System.Drawing.Point(82, 38);
        this.txtCommandText.Multiline = true;
        this.txtCommandText.Name = "txtCommandText";
        this.txtCommandText.Size = new System.Drawing.Size(348, 241);
        this.txtCommandText.TabIndex = 7;
        this.toolTip.SetToolTip(this.txtCommandText, "PowerShell script that returns a collection of spatial data to layer.");
        // 
        // txtConnectionString
        // 
        this.txtConnectionString.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.txtConnectionString.Location = new System.Drawing.Point(82, 7);
        this.txtConnectionString.Name = "txtConnectionString";
        this.txtConnectionString.Size = new System.Drawing.Size(315, 20);
        this.txtConnectionString.TabIndex = 1;
        this.toolTip.SetToolTip(this.txtConnectionString, "Select PowerShell script file that contains customer functions which are used in" +
    " the script below.");
        // 
        // btnInsertDefaultColumns
        // 
        this.btnInsertDefaultColumns.Location = new System.Drawing.Point(6, 66);
        this.btnInsertDefaultColumns.Name = "btnInsertDefaultColumns";
        this.btnInsertDefaultColumns.Size = new System.Drawing.Size(68, 23);
        this.btnInsertDefaultColumns.TabIndex = 9;
        this.btnInsertDefaultColumns.Text = "Template";
        this.toolTip.SetToolTip(this.btnInsertDefaultColumns, "Insert \"insertstatement\" for short-cut filling in of parameter values and general" +
    " active layer.");
        this.btnInsertDefaultColumns.Click += new System.EventHandler(this.btnInsertDefaultColumns_Click);
        // 
        // lblText
        // 
        this.lblText.AutoSize = true;
        this.lblText.Location = new System.Drawing.Point(3, 10);
        this.lblText.Name = "lblText";
        this.lblText.Size = new System.Drawing.Size(56, 13);
        this.lblText.TabIndex = 0;
        this.lblText.Text = "Shell file:";
        // 
        // lblConnectionString
        // 
        this.lblConnectionString.AutoSize = true;
        this.lblConnectionString.Location = new System.Drawing.Point(3, 38);
        this.lblConnectionString.Name = "lblConnectionString";
        this.lblConnectionString.Size = new System.Drawing.Size(37, 13);
        this.lblConnectionString.TabIndex = 6;
        this.lblConnectionString.Text = "Script:";
        // 
        // btnTest
        // 
        this.btnTest.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
        this.btnTest.Location = new System.Drawing.Point(6, 247);
        this.btnTest.Name = "btnTest";
        this.btnTest.Size = new System.Drawing.Size(53, 23);
        this.btnTest.TabIndex = 8;
        this.btnTest.Text = "&Test...";
        this.btnTest.Click += new System.EventHandler(this.btnTest_Click);
        // 
        // PowerShellLayerEditor
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.btnInsertDefaultColumns);
        this.Controls.Add(this.btnTest);
        this.Controls.Add(this.txtCommandText);
        this.Controls.Add(this.lblConnectionString);
        this.Controls.Add(this.btnOpen);
        this.Controls.Add(this.txtConnectionString);
        this.Controls.Add(this.lblText);
        this.Name = "PowerShellLayerEditor";
        this.Size = new System.Drawing.Size(436, 282);
        this.ResumeLayout(false);
        this.PerformLayout();

	}

	#endregion

	private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Label lblText;
    private System.Windows.Forms.Label lblConnectionString;
    private System.Windows.Forms.TextBox txtConnectionString;
    private DevExpress.XtraEditors.SimpleButton btnOpen;
    private DevExpress.XtraEditors.SimpleButton btnInsertDefaultColumns;
    private DevExpress.XtraEditors.SimpleButton btnTest;
    private System.Windows.Forms.TextBox txtCommandText;
}
