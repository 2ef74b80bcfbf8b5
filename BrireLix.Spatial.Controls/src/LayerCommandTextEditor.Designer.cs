partial class LayerCommandTextEditor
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
        this.lblText = new System.Windows.Forms.Label();
        this.lblConnectionString = new System.Windows.Forms.Label();
        this.txtReferer = new System.Windows.Forms.TextBox();
        this.lblKey = new System.Windows.Forms.Label();
        this.txtUserAgent = new System.Windows.Forms.TextBox();
        this.txtKey = new System.Windows.Forms.TextBox();
        this.lblSchema = new System.Windows.Forms.Label();
        this.chkTransparent = new System.Windows.Forms.CheckBox();
        this.pnlWMTS = new System.Windows.Forms.Panel();
        this.cboTileServer = new System.Windows.Forms.ComboBox();
        this.pnlWMTS.SuspendLayout();
        this.SuspendLayout();
        // 
        // lblText
        // 
        this.lblText.AutoSize = true;
        this.lblText.Location = new System.Drawing.Point(3, 9);
        this.lblText.Name = "lblText";
        this.lblText.Size = new System.Drawing.Size(70, 13);
        this.lblText.TabIndex = 6;
        this.lblText.Text = "Tile service:";
        // 
        // lblConnectionString
        // 
        this.lblConnectionString.AutoSize = true;
        this.lblConnectionString.Location = new System.Drawing.Point(5, 6);
        this.lblConnectionString.Name = "lblConnectionString";
        this.lblConnectionString.Size = new System.Drawing.Size(76, 13);
        this.lblConnectionString.TabIndex = 8;
        this.lblConnectionString.Text = "Referer value:";
        // 
        // txtReferer
        // 
        this.txtReferer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.txtReferer.Location = new System.Drawing.Point(87, 3);
        this.txtReferer.Name = "txtReferer";
        this.txtReferer.Size = new System.Drawing.Size(224, 20);
        this.txtReferer.TabIndex = 9;
        // 
        // lblKey
        // 
        this.lblKey.AutoSize = true;
        this.lblKey.Location = new System.Drawing.Point(5, 59);
        this.lblKey.Name = "lblKey";
        this.lblKey.Size = new System.Drawing.Size(58, 13);
        this.lblKey.TabIndex = 10;
        this.lblKey.Text = "Key:";
        // 
        // txtUserAgent
        // 
        this.txtUserAgent.Location = new System.Drawing.Point(87, 30);
        this.txtUserAgent.Name = "txtUserAgent";
        this.txtUserAgent.Size = new System.Drawing.Size(103, 20);
        this.txtUserAgent.TabIndex = 11;
        // 
        // txtKey
        // 
        this.txtKey.Location = new System.Drawing.Point(87, 56);
        this.txtKey.Name = "txtKey";
        this.txtKey.PasswordChar = '*';
        this.txtKey.Size = new System.Drawing.Size(103, 20);
        this.txtKey.TabIndex = 12;
        // 
        // lblSchema
        // 
        this.lblSchema.AutoSize = true;
        this.lblSchema.Location = new System.Drawing.Point(5, 33);
        this.lblSchema.Name = "lblSchema";
        this.lblSchema.Size = new System.Drawing.Size(56, 13);
        this.lblSchema.TabIndex = 13;
        this.lblSchema.Text = "Agent value:";
        // 
        // chkTransparent
        // 
        this.chkTransparent.AutoSize = true;
        this.chkTransparent.Location = new System.Drawing.Point(58, 36);
        this.chkTransparent.Name = "chkTransparent";
        this.chkTransparent.Size = new System.Drawing.Size(105, 17);
        this.chkTransparent.TabIndex = 14;
        this.chkTransparent.Text = "WMTS required";
        this.chkTransparent.UseVisualStyleBackColor = true;
        this.chkTransparent.CheckedChanged += new System.EventHandler(this.chkTransparent_CheckedChanged);
        // 
        // pnlWMTS
        // 
        this.pnlWMTS.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
        | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.pnlWMTS.Controls.Add(this.txtReferer);
        this.pnlWMTS.Controls.Add(this.lblConnectionString);
        this.pnlWMTS.Controls.Add(this.lblSchema);
        this.pnlWMTS.Controls.Add(this.lblKey);
        this.pnlWMTS.Controls.Add(this.txtKey);
        this.pnlWMTS.Controls.Add(this.txtUserAgent);
        this.pnlWMTS.Location = new System.Drawing.Point(6, 59);
        this.pnlWMTS.Name = "pnlWMTS";
        this.pnlWMTS.Size = new System.Drawing.Size(314, 97);
        this.pnlWMTS.TabIndex = 15;
        // 
        // cboTileServer
        // 
        this.cboTileServer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
        | System.Windows.Forms.AnchorStyles.Right)));
        this.cboTileServer.FormattingEnabled = true;
        this.cboTileServer.Location = new System.Drawing.Point(79, 6);
        this.cboTileServer.Name = "cboTileServer";
        this.cboTileServer.Size = new System.Drawing.Size(238, 21);
        this.cboTileServer.TabIndex = 16;
        // 
        // LayerCommandTextEditor
        // 
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.Controls.Add(this.cboTileServer);
        this.Controls.Add(this.pnlWMTS);
        this.Controls.Add(this.chkTransparent);
        this.Controls.Add(this.lblText);
        this.Name = "LayerCommandTextEditor";
        this.Size = new System.Drawing.Size(328, 162);
        this.pnlWMTS.ResumeLayout(false);
        this.pnlWMTS.PerformLayout();
        this.ResumeLayout(false);
        this.PerformLayout();

	}

	#endregion

	private System.Windows.Forms.ToolTip toolTip;
    private System.Windows.Forms.Label lblText;
    private System.Windows.Forms.Label lblConnectionString;
    private System.Windows.Forms.TextBox txtReferer;
    private System.Windows.Forms.Label lblKey;
    private System.Windows.Forms.TextBox txtUserAgent;
    private System.Windows.Forms.TextBox txtKey;
    private System.Windows.Forms.Label lblSchema;
    private System.Windows.Forms.CheckBox chkTransparent;
    private System.Windows.Forms.Panel pnlWMTS;
    private System.Windows.Forms.ComboBox cboTileServer;
}
