namespace BrireLix.Spatial.Controls.UserControls
{
    partial class ucScanXML
    {
        private System.Collections.Generic.IEnumerator<Document.MatchResult> results;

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
            this.grdMatches = new DevExpress.XtraGrid.GridControl();
            this.gvMatches = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcolPath = new DevExpress.XtraGrid.Columns.GridColumn();
            this.ctlBrowser = new BrireLix.Spatial.Controls.UserControls.ucXmlBrowser();
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.label1 = new System.Windows.Forms.Label();
            this.txtScanFile = new System.Windows.Forms.TextBox();
            this.cmdOpen = new DevExpress.XtraEditors.SimpleButton();
            this.cmdRestart = new DevExpress.XtraEditors.SimpleButton();
            this.cmdNext = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.grdMatches)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMatches)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // grdMatches
            // 
            this.grdMatches.Cursor = System.Windows.Forms.Cursors.Default;
            this.grdMatches.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grdMatches.Location = new System.Drawing.Point(0, 0);
            this.grdMatches.MainView = this.gvMatches;
            this.grdMatches.Name = "grdMatches";
            this.grdMatches.Size = new System.Drawing.Size(465, 153);
            this.grdMatches.TabIndex = 0;
            this.grdMatches.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMatches});
            // 
            // gvMatches
            // 
            this.gvMatches.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcolPath});
            this.gvMatches.GridControl = this.grdMatches;
            this.gvMatches.Name = "gvMatches";
            this.gvMatches.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvMatches.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvMatches.OptionsBehavior.EditingMode = DevExpress.XtraGrid.Views.Grid.GridEditingMode.Inplace;
            this.gvMatches.OptionsCustomization.AllowGroup = false;
            this.gvMatches.OptionsSelection.MultiSelect = true;
            this.gvMatches.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvMatches.OptionsView.ShowGroupPanel = false;
            // 
            // gcolPath
            // 
            this.gcolPath.Caption = "Match Paths";
            this.gcolPath.FieldName = "Path";
            this.gcolPath.Name = "gcolPath";
            this.gcolPath.Visible = true;
            this.gcolPath.VisibleIndex = 0;
            // 
            // ctlBrowser
            // 
            this.ctlBrowser.Doc = null;
            this.ctlBrowser.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlBrowser.Location = new System.Drawing.Point(0, 0);
            this.ctlBrowser.Name = "ctlBrowser";
            this.ctlBrowser.Size = new System.Drawing.Size(465, 236);
            this.ctlBrowser.TabIndex = 1;
            // 
            // splitMain
            // 
            this.splitMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.splitMain.Location = new System.Drawing.Point(6, 72);
            this.splitMain.Name = "splitMain";
            this.splitMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.Controls.Add(this.grdMatches);
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.ctlBrowser);
            this.splitMain.Size = new System.Drawing.Size(465, 393);
            this.splitMain.SplitterDistance = 153;
            this.splitMain.TabIndex = 2;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 4);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(54, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Scan File:";
            // 
            // txtScanFile
            // 
            this.txtScanFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtScanFile.Location = new System.Drawing.Point(66, 1);
            this.txtScanFile.Name = "txtScanFile";
            this.txtScanFile.ReadOnly = true;
            this.txtScanFile.Size = new System.Drawing.Size(342, 20);
            this.txtScanFile.TabIndex = 4;
            // 
            // cmdOpen
            // 
            this.cmdOpen.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdOpen.Location = new System.Drawing.Point(415, 0);
            this.cmdOpen.Name = "cmdOpen";
            this.cmdOpen.Size = new System.Drawing.Size(56, 23);
            this.cmdOpen.TabIndex = 5;
            this.cmdOpen.Text = "Open";
            this.cmdOpen.Click += new System.EventHandler(this.cmdOpen_Click);
            // 
            // cmdRestart
            // 
            this.cmdRestart.Location = new System.Drawing.Point(9, 27);
            this.cmdRestart.Name = "cmdRestart";
            this.cmdRestart.Size = new System.Drawing.Size(75, 23);
            this.cmdRestart.TabIndex = 6;
            this.cmdRestart.Text = "Restart";
            this.cmdRestart.Click += new System.EventHandler(this.cmdRestart_Click);
            // 
            // cmdNext
            // 
            this.cmdNext.Location = new System.Drawing.Point(100, 27);
            this.cmdNext.Name = "cmdNext";
            this.cmdNext.Size = new System.Drawing.Size(111, 23);
            this.cmdNext.TabIndex = 7;
            this.cmdNext.Text = "Next";
            this.cmdNext.Click += new System.EventHandler(this.cmdNext_Click);
            // 
            // ucScanXML
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmdNext);
            this.Controls.Add(this.cmdRestart);
            this.Controls.Add(this.cmdOpen);
            this.Controls.Add(this.txtScanFile);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.splitMain);
            this.Name = "ucScanXML";
            this.Size = new System.Drawing.Size(474, 472);
            ((System.ComponentModel.ISupportInitialize)(this.grdMatches)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMatches)).EndInit();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private DevExpress.XtraGrid.GridControl grdMatches;
        private DevExpress.XtraGrid.Views.Grid.GridView gvMatches;
        private DevExpress.XtraGrid.Columns.GridColumn gcolPath;
        private Document doc = new Document();
        private BrireLix.Spatial.Controls.UserControls.ucXmlBrowser ctlBrowser;
        private System.Windows.Forms.SplitContainer splitMain;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtScanFile;
        private DevExpress.XtraEditors.SimpleButton cmdOpen;
        private DevExpress.XtraEditors.SimpleButton cmdRestart;
        private DevExpress.XtraEditors.SimpleButton cmdNext;
    }
}
