namespace BrireLix.Spatial.Controls.UserControls
{
    partial class ucXmlBrowser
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
            this.tlMain = new DevExpress.XtraTreeList.TreeList();
            this.tcName = new DevExpress.XtraTreeList.Columns.TreeListColumn();
            ((System.ComponentModel.ISupportInitialize)(this.tlMain)).BeginInit();
            this.SuspendLayout();
            // 
            // tlMain
            // 
            this.tlMain.Columns.AddRange(new DevExpress.XtraTreeList.Columns.TreeListColumn[] {
            this.tcName});
            this.tlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlMain.Location = new System.Drawing.Point(0, 0);
            this.tlMain.Name = "tlMain";
            this.tlMain.OptionsBehavior.Editable = false;
            this.tlMain.OptionsBehavior.EnableFiltering = true;
            this.tlMain.OptionsBehavior.ReadOnly = true;
            this.tlMain.OptionsBehavior.ResizeNodes = false;
            this.tlMain.OptionsFilter.FilterMode = DevExpress.XtraTreeList.FilterMode.Extended;
            this.tlMain.OptionsFind.AllowFindPanel = true;
            this.tlMain.OptionsFind.AlwaysVisible = true;
            this.tlMain.OptionsSelection.MultiSelect = true;
            this.tlMain.OptionsView.ShowSummaryFooter = true;
            this.tlMain.Size = new System.Drawing.Size(336, 329);
            this.tlMain.TabIndex = 5;
            this.tlMain.PopupMenuShowing += new DevExpress.XtraTreeList.PopupMenuShowingEventHandler(this.tlMain_PopupMenuShowing);
            this.tlMain.VirtualTreeGetChildNodes += new DevExpress.XtraTreeList.VirtualTreeGetChildNodesEventHandler(this.tlMain_VirtualTreeGetChildNodes);
            this.tlMain.VirtualTreeGetCellValue += new DevExpress.XtraTreeList.VirtualTreeGetCellValueEventHandler(this.tlMain_VirtualTreeGetCellValue);
            // 
            // tcName
            // 
            this.tcName.Caption = "Tag";
            this.tcName.FieldName = "Name";
            this.tcName.Name = "tcName";
            this.tcName.OptionsColumn.AllowSort = false;
            this.tcName.Visible = true;
            this.tcName.VisibleIndex = 0;
            // 
            // ucXmlBrowser
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tlMain);
            this.Name = "ucXmlBrowser";
            this.Size = new System.Drawing.Size(336, 329);
            ((System.ComponentModel.ISupportInitialize)(this.tlMain)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTreeList.TreeList tlMain;
        private DevExpress.XtraTreeList.Columns.TreeListColumn tcName;
    }
}
