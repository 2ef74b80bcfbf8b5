namespace SpatialXL
{
	partial class frmColourSelectedInExcel
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmColourSelectedInExcel));
			this.label1 = new System.Windows.Forms.Label();
			this.clrMain = new DevExpress.XtraEditors.ColorPickEdit();
			this.chkNone = new System.Windows.Forms.CheckBox();
			this.cmdSelect = new System.Windows.Forms.Button();
			this.chkColourText = new System.Windows.Forms.CheckBox();
			this.chkColourBackground = new System.Windows.Forms.CheckBox();
			this.ttMain = new System.Windows.Forms.ToolTip(this.components);
			this.pnlColour = new System.Windows.Forms.Panel();
			((System.ComponentModel.ISupportInitialize)(this.clrMain.Properties)).BeginInit();
			this.pnlColour.SuspendLayout();
			this.SuspendLayout();
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(13, 9);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(40, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Colour:";
			// 
			// clrMain
			// 
			this.clrMain.EditValue = System.Drawing.Color.FromArgb(255, 192, 128);
			this.clrMain.Location = new System.Drawing.Point(59, 6);
			this.clrMain.Name = "clrMain";
			this.clrMain.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.clrMain.Properties.AutomaticColor = System.Drawing.Color.FromArgb(255, 192, 128);
			this.clrMain.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
				new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.clrMain.Properties.ColorDialogOptions.AllowTransparency = false;
			this.clrMain.Properties.ColorDialogOptions.ShowMakeWebSafeButton = false;
			this.clrMain.Size = new System.Drawing.Size(120, 20);
			this.clrMain.TabIndex = 1;
			// 
			// chkNone
			// 
			this.chkNone.AutoSize = true;
			this.chkNone.Location = new System.Drawing.Point(196, 8);
			this.chkNone.Name = "chkNone";
			this.chkNone.Size = new System.Drawing.Size(105, 17);
			this.chkNone.TabIndex = 4;
			this.chkNone.Text = "Use Clear Colour";
			this.chkNone.UseVisualStyleBackColor = true;
			this.chkNone.CheckedChanged += new System.EventHandler(this.chkNone_CheckedChanged);
			// 
			// cmdSelect
			// 
			this.cmdSelect.Location = new System.Drawing.Point(16, 12);
			this.cmdSelect.Name = "cmdSelect";
			this.cmdSelect.Size = new System.Drawing.Size(75, 23);
			this.cmdSelect.TabIndex = 5;
			this.cmdSelect.Text = "Select";
			this.ttMain.SetToolTip(this.cmdSelect, "Select and or colour selected cells");
			this.cmdSelect.UseVisualStyleBackColor = true;
			this.cmdSelect.Click += new System.EventHandler(this.cmdSelect_Click);
			// 
			// chkColourText
			// 
			this.chkColourText.AutoSize = true;
			this.chkColourText.Location = new System.Drawing.Point(234, 16);
			this.chkColourText.Name = "chkColourText";
			this.chkColourText.Size = new System.Drawing.Size(80, 17);
			this.chkColourText.TabIndex = 6;
			this.chkColourText.Text = "Colour Text";
			this.ttMain.SetToolTip(this.chkColourText, "Set the text colour as well");
			this.chkColourText.UseVisualStyleBackColor = true;
			this.chkColourText.CheckedChanged += new System.EventHandler(this.chkColourText_CheckedChanged);
			// 
			// chkColourBackground
			// 
			this.chkColourBackground.AutoSize = true;
			this.chkColourBackground.Location = new System.Drawing.Point(108, 16);
			this.chkColourBackground.Name = "chkColourBackground";
			this.chkColourBackground.Size = new System.Drawing.Size(117, 17);
			this.chkColourBackground.TabIndex = 7;
			this.chkColourBackground.Text = "Colour Background";
			this.ttMain.SetToolTip(this.chkColourBackground, "Set the background colour as well");
			this.chkColourBackground.UseVisualStyleBackColor = true;
			this.chkColourBackground.CheckedChanged += new System.EventHandler(this.chkColourBackground_CheckedChanged);
			// 
			// pnlColour
			// 
			this.pnlColour.Controls.Add(this.clrMain);
			this.pnlColour.Controls.Add(this.label1);
			this.pnlColour.Controls.Add(this.chkNone);
			this.pnlColour.Location = new System.Drawing.Point(2, 39);
			this.pnlColour.Name = "pnlColour";
			this.pnlColour.Size = new System.Drawing.Size(312, 32);
			this.pnlColour.TabIndex = 8;
			// 
			// frmColourSelectedInExcel
			// 
			this.AcceptButton = this.cmdSelect;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(319, 68);
			this.Controls.Add(this.pnlColour);
			this.Controls.Add(this.chkColourBackground);
			this.Controls.Add(this.chkColourText);
			this.Controls.Add(this.cmdSelect);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmColourSelectedInExcel";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Select in Excel";
			((System.ComponentModel.ISupportInitialize)(this.clrMain.Properties)).EndInit();
			this.pnlColour.ResumeLayout(false);
			this.pnlColour.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();
		}

		private System.Windows.Forms.Label label1;
		private DevExpress.XtraEditors.ColorPickEdit clrMain;
		private System.Windows.Forms.CheckBox chkNone;
		private System.Windows.Forms.Button cmdSelect;
		private System.Windows.Forms.ToolTip ttMain;
		private System.Windows.Forms.CheckBox chkColourText;
		private System.Windows.Forms.CheckBox chkColourBackground;
		private System.Windows.Forms.Panel pnlColour;
	}
}
