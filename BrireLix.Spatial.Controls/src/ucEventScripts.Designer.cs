namespace BrireLix.Spatial.Controls
{
    partial class ucEventScripts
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

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucEventScripts));
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.tpBeforeEditScript = new System.Windows.Forms.TabPage();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tpRowChangedScript = new System.Windows.Forms.TabPage();
            this.tpRowNewScript = new System.Windows.Forms.TabPage();
            this.tpLoadFilterScript = new System.Windows.Forms.TabPage();
            this.tsMain = new System.Windows.Forms.ToolStrip();
            this.tsBtnCheck = new System.Windows.Forms.ToolStripButton();
            this.tsInsertColumn = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsInsertCalculation = new System.Windows.Forms.ToolStripDropDownButton();
            this.tabMain.SuspendLayout();
            this.tsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tpBeforeEditScript
            // 
            this.tpBeforeEditScript.Location = new System.Drawing.Point(4, 43);
            this.tpBeforeEditScript.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpBeforeEditScript.Name = "tpBeforeEditScript";
            this.tpBeforeEditScript.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpBeforeEditScript.Size = new System.Drawing.Size(1243, 588);
            this.tpBeforeEditScript.TabIndex = 2;
            this.tpBeforeEditScript.Text = "Before Edit Script";
            this.ttMain.SetToolTip(this.tpBeforeEditScript, "Script executed before editing. Return false to prevent editing.");
            this.tpBeforeEditScript.UseVisualStyleBackColor = true;
            // 
            // tabMain
            // 
            this.tabMain.Appearance = System.Windows.Forms.TabAppearance.FlatButtons;
            this.tabMain.Controls.Add(this.tpRowChangedScript);
            this.tabMain.Controls.Add(this.tpRowNewScript);
            this.tabMain.Controls.Add(this.tpBeforeEditScript);
            this.tabMain.Controls.Add(this.tpLoadFilterScript);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 52);
            this.tabMain.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(1251, 635);
            this.tabMain.TabIndex = 10;
            this.tabMain.SelectedIndexChanged += new System.EventHandler(this.tabMain_SelectedIndexChanged);
            // 
            // tpRowChangedScript
            // 
            this.tpRowChangedScript.Location = new System.Drawing.Point(4, 43);
            this.tpRowChangedScript.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpRowChangedScript.Name = "tpRowChangedScript";
            this.tpRowChangedScript.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpRowChangedScript.Size = new System.Drawing.Size(1243, 588);
            this.tpRowChangedScript.TabIndex = 0;
            this.tpRowChangedScript.Text = "Row Changed Script";
            this.tpRowChangedScript.UseVisualStyleBackColor = true;
            // 
            // tpRowNewScript
            // 
            this.tpRowNewScript.Location = new System.Drawing.Point(4, 43);
            this.tpRowNewScript.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpRowNewScript.Name = "tpRowNewScript";
            this.tpRowNewScript.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpRowNewScript.Size = new System.Drawing.Size(1243, 588);
            this.tpRowNewScript.TabIndex = 1;
            this.tpRowNewScript.Text = "New Row Script";
            this.tpRowNewScript.UseVisualStyleBackColor = true;
            // 
            // tpLoadFilterScript
            // 
            this.tpLoadFilterScript.Location = new System.Drawing.Point(4, 43);
            this.tpLoadFilterScript.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpLoadFilterScript.Name = "tpLoadFilterScript";
            this.tpLoadFilterScript.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpLoadFilterScript.Size = new System.Drawing.Size(1243, 588);
            this.tpLoadFilterScript.TabIndex = 3;
            this.tpLoadFilterScript.Text = "Load Filter Script";
            this.tpLoadFilterScript.UseVisualStyleBackColor = true;
            // 
            // tsMain
            // 
            this.tsMain.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.tsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsBtnCheck,
            this.tsInsertColumn,
            this.tsInsertCalculation});
            this.tsMain.Location = new System.Drawing.Point(0, 0);
            this.tsMain.Name = "tsMain";
            this.tsMain.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            this.tsMain.Size = new System.Drawing.Size(1251, 52);
            this.tsMain.TabIndex = 11;
            this.tsMain.Text = "toolStrip1";
            // 
            // tsBtnCheck
            // 
            this.tsBtnCheck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsBtnCheck.Image = ((System.Drawing.Image)(resources.GetObject("tsBtnCheck.Image")));
            this.tsBtnCheck.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsBtnCheck.Name = "tsBtnCheck";
            this.tsBtnCheck.Size = new System.Drawing.Size(197, 45);
            this.tsBtnCheck.Text = "Check Syntax";
            this.tsBtnCheck.Click += new System.EventHandler(this.tsBtnCheck_Click);
            // 
            // tsInsertColumn
            // 
            this.tsInsertColumn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsInsertColumn.Image = ((System.Drawing.Image)(resources.GetObject("tsInsertColumn.Image")));
            this.tsInsertColumn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsInsertColumn.Name = "tsInsertColumn";
            this.tsInsertColumn.Size = new System.Drawing.Size(230, 45);
            this.tsInsertColumn.Text = "Insert Column";
            this.tsInsertColumn.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            // 
            // tsInsertCalculation
            // 
            this.tsInsertCalculation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsInsertCalculation.Image = ((System.Drawing.Image)(resources.GetObject("tsInsertCalculation.Image")));
            this.tsInsertCalculation.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.tsInsertCalculation.Name = "tsInsertCalculation";
            this.tsInsertCalculation.Size = new System.Drawing.Size(272, 45);
            this.tsInsertCalculation.Text = "Insert Calculation";
            // 
            // ucEventScripts
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.tsMain);
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "ucEventScripts";
            this.Size = new System.Drawing.Size(1251, 687);
            this.Load += new System.EventHandler(this.ucEventScripts_Load);
            this.tabMain.ResumeLayout(false);
            this.tsMain.ResumeLayout(false);
            this.tsMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tpRowChangedScript;
        private System.Windows.Forms.TabPage tpRowNewScript;
        private System.Windows.Forms.ToolStrip tsMain;
        private System.Windows.Forms.ToolStripButton tsBtnCheck;
        private System.Windows.Forms.TabPage tpBeforeEditScript;
        private System.Windows.Forms.ToolStripDropDownButton tsInsertColumn;
        private System.Windows.Forms.ToolStripDropDownButton tsInsertCalculation;
        private System.Windows.Forms.TabPage tpLoadFilterScript;
    }
}
