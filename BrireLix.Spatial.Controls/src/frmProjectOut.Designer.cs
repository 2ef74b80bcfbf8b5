namespace BrireLix.Spatial.Controls
{
    partial class frmProjectOut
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmProjectOut));
            this.gcProject = new DevExpress.XtraGrid.GridControl();
            this.ctxMnuGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gvProject = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcIndex = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcHor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcVert = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cmdAddCopy = new DevExpress.XtraEditors.SimpleButton();
            this.numCopy = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.txtBaseGeo = new System.Windows.Forms.TextBox();
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.cmdDrawAsSurface = new DevExpress.XtraEditors.SimpleButton();
            this.cmdDrawAsLines = new DevExpress.XtraEditors.SimpleButton();
            this.cmdZoom = new DevExpress.XtraEditors.SimpleButton();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.tpBaseGeometry = new System.Windows.Forms.TabPage();
            this.cmdPaste = new DevExpress.XtraEditors.SimpleButton();
            this.tpSlope = new System.Windows.Forms.TabPage();
            this.lblSlope = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.gcProject)).BeginInit();
            this.ctxMnuGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvProject)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCopy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tabMain.SuspendLayout();
            this.tpBaseGeometry.SuspendLayout();
            this.tpSlope.SuspendLayout();
            this.SuspendLayout();
            // 
            // gcProject
            // 
            this.gcProject.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gcProject.ContextMenuStrip = this.ctxMnuGrid;
            this.gcProject.Location = new System.Drawing.Point(-2, 30);
            this.gcProject.MainView = this.gvProject;
            this.gcProject.Name = "gcProject";
            this.gcProject.Size = new System.Drawing.Size(306, 186);
            this.gcProject.TabIndex = 0;
            this.gcProject.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvProject});
            // 
            // ctxMnuGrid
            // 
            this.ctxMnuGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteSelectedToolStripMenuItem,
            this.deleteAllToolStripMenuItem});
            this.ctxMnuGrid.Name = "ctxMnuGrid";
            this.ctxMnuGrid.Size = new System.Drawing.Size(155, 48);
            // 
            // deleteSelectedToolStripMenuItem
            // 
            this.deleteSelectedToolStripMenuItem.Name = "deleteSelectedToolStripMenuItem";
            this.deleteSelectedToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.deleteSelectedToolStripMenuItem.Text = "Delete Selected";
            this.deleteSelectedToolStripMenuItem.Click += new System.EventHandler(this.deleteSelectedToolStripMenuItem_Click);
            // 
            // deleteAllToolStripMenuItem
            // 
            this.deleteAllToolStripMenuItem.Name = "deleteAllToolStripMenuItem";
            this.deleteAllToolStripMenuItem.Size = new System.Drawing.Size(154, 22);
            this.deleteAllToolStripMenuItem.Text = "Delete All";
            this.deleteAllToolStripMenuItem.Click += new System.EventHandler(this.deleteAllToolStripMenuItem_Click);
            // 
            // gvProject
            // 
            this.gvProject.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcIndex,
            this.gcHor,
            this.gcVert});
            this.gvProject.GridControl = this.gcProject;
            this.gvProject.Name = "gvProject";
            this.gvProject.OptionsDetail.EnableMasterViewMode = false;
            this.gvProject.OptionsDetail.ShowDetailTabs = false;
            this.gvProject.OptionsDetail.SmartDetailExpand = false;
            this.gvProject.OptionsSelection.MultiSelect = true;
            this.gvProject.OptionsView.EnableAppearanceEvenRow = true;
            this.gvProject.OptionsView.EnableAppearanceOddRow = true;
            this.gvProject.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvProject.OptionsView.ShowFooter = true;
            this.gvProject.OptionsView.ShowGroupPanel = false;
            this.gvProject.SelectionChanged += new DevExpress.Data.SelectionChangedEventHandler(this.gvProject_SelectionChanged);
            // 
            // gcIndex
            // 
            this.gcIndex.Caption = "Index";
            this.gcIndex.FieldName = "Index";
            this.gcIndex.Name = "gcIndex";
            this.gcIndex.OptionsColumn.AllowEdit = false;
            this.gcIndex.OptionsColumn.AllowMove = false;
            this.gcIndex.OptionsColumn.FixedWidth = true;
            this.gcIndex.OptionsColumn.TabStop = false;
            this.gcIndex.OptionsFilter.AllowAutoFilter = false;
            this.gcIndex.Visible = true;
            this.gcIndex.VisibleIndex = 0;
            // 
            // gcHor
            // 
            this.gcHor.Caption = "Horizontal";
            this.gcHor.FieldName = "Hor";
            this.gcHor.Name = "gcHor";
            this.gcHor.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum)});
            this.gcHor.Visible = true;
            this.gcHor.VisibleIndex = 1;
            // 
            // gcVert
            // 
            this.gcVert.Caption = "Vertical";
            this.gcVert.FieldName = "Vert";
            this.gcVert.Name = "gcVert";
            this.gcVert.Summary.AddRange(new DevExpress.XtraGrid.GridSummaryItem[] {
            new DevExpress.XtraGrid.GridColumnSummaryItem(DevExpress.Data.SummaryItemType.Sum)});
            this.gcVert.Visible = true;
            this.gcVert.VisibleIndex = 2;
            // 
            // cmdAddCopy
            // 
            this.cmdAddCopy.Location = new System.Drawing.Point(3, 3);
            this.cmdAddCopy.Name = "cmdAddCopy";
            this.cmdAddCopy.Size = new System.Drawing.Size(75, 23);
            this.cmdAddCopy.TabIndex = 1;
            this.cmdAddCopy.Text = "Add copy";
            this.cmdAddCopy.Click += new System.EventHandler(this.cmdAddCopy_Click);
            // 
            // numCopy
            // 
            this.numCopy.Location = new System.Drawing.Point(84, 6);
            this.numCopy.Maximum = new decimal(new int[] {
            5,
            0,
            0,
            0});
            this.numCopy.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numCopy.Name = "numCopy";
            this.numCopy.Size = new System.Drawing.Size(34, 20);
            this.numCopy.TabIndex = 2;
            this.numCopy.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(124, 8);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(34, 13);
            this.label1.TabIndex = 3;
            this.label1.Text = "Rows";
            // 
            // txtBaseGeo
            // 
            this.txtBaseGeo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtBaseGeo.Location = new System.Drawing.Point(3, 27);
            this.txtBaseGeo.Multiline = true;
            this.txtBaseGeo.Name = "txtBaseGeo";
            this.txtBaseGeo.ReadOnly = true;
            this.txtBaseGeo.Size = new System.Drawing.Size(284, 92);
            this.txtBaseGeo.TabIndex = 4;
            // 
            // splitContainer1
            // 
            this.splitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(0, 0);
            this.splitContainer1.Name = "splitContainer1";
            this.splitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.cmdDrawAsSurface);
            this.splitContainer1.Panel1.Controls.Add(this.cmdDrawAsLines);
            this.splitContainer1.Panel1.Controls.Add(this.cmdZoom);
            this.splitContainer1.Panel1.Controls.Add(this.tabMain);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.cmdAddCopy);
            this.splitContainer1.Panel2.Controls.Add(this.gcProject);
            this.splitContainer1.Panel2.Controls.Add(this.label1);
            this.splitContainer1.Panel2.Controls.Add(this.numCopy);
            this.splitContainer1.Size = new System.Drawing.Size(304, 406);
            this.splitContainer1.SplitterDistance = 186;
            this.splitContainer1.TabIndex = 5;
            // 
            // cmdDrawAsSurface
            // 
            this.cmdDrawAsSurface.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdDrawAsSurface.AutoSize = true;
            this.cmdDrawAsSurface.Location = new System.Drawing.Point(186, 156);
            this.cmdDrawAsSurface.Name = "cmdDrawAsSurface";
            this.cmdDrawAsSurface.Size = new System.Drawing.Size(94, 23);
            this.cmdDrawAsSurface.TabIndex = 9;
            this.cmdDrawAsSurface.Text = "Draw as surface";
            this.cmdDrawAsSurface.Click += new System.EventHandler(this.cmdDrawAsSurface_Click);
            // 
            // cmdDrawAsLines
            // 
            this.cmdDrawAsLines.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdDrawAsLines.AutoSize = true;
            this.cmdDrawAsLines.Location = new System.Drawing.Point(100, 156);
            this.cmdDrawAsLines.Name = "cmdDrawAsLines";
            this.cmdDrawAsLines.Size = new System.Drawing.Size(80, 23);
            this.cmdDrawAsLines.TabIndex = 8;
            this.cmdDrawAsLines.Text = "Draw as lines";
            this.cmdDrawAsLines.Click += new System.EventHandler(this.cmdDrawAsLines_Click);
            // 
            // cmdZoom
            // 
            this.cmdZoom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdZoom.Location = new System.Drawing.Point(7, 156);
            this.cmdZoom.Name = "cmdZoom";
            this.cmdZoom.Size = new System.Drawing.Size(75, 23);
            this.cmdZoom.TabIndex = 7;
            this.cmdZoom.Text = "Zoom";
            this.cmdZoom.Click += new System.EventHandler(this.cmdZoom_Click);
            // 
            // tabMain
            // 
            this.tabMain.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabMain.Controls.Add(this.tpBaseGeometry);
            this.tabMain.Controls.Add(this.tpSlope);
            this.tabMain.Location = new System.Drawing.Point(3, 3);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(298, 149);
            this.tabMain.TabIndex = 6;
            // 
            // tpBaseGeometry
            // 
            this.tpBaseGeometry.Controls.Add(this.cmdPaste);
            this.tpBaseGeometry.Controls.Add(this.txtBaseGeo);
            this.tpBaseGeometry.Location = new System.Drawing.Point(4, 22);
            this.tpBaseGeometry.Name = "tpBaseGeometry";
            this.tpBaseGeometry.Padding = new System.Windows.Forms.Padding(3);
            this.tpBaseGeometry.Size = new System.Drawing.Size(290, 123);
            this.tpBaseGeometry.TabIndex = 0;
            this.tpBaseGeometry.Text = "Base Geometry";
            this.tpBaseGeometry.UseVisualStyleBackColor = true;
            // 
            // cmdPaste
            // 
            this.cmdPaste.Location = new System.Drawing.Point(8, 3);
            this.cmdPaste.Name = "cmdPaste";
            this.cmdPaste.Size = new System.Drawing.Size(130, 23);
            this.cmdPaste.TabIndex = 5;
            this.cmdPaste.Text = "Paste from clipboard";
            this.cmdPaste.Click += new System.EventHandler(this.cmdPaste_Click);
            // 
            // tpSlope
            // 
            this.tpSlope.Controls.Add(this.lblSlope);
            this.tpSlope.Location = new System.Drawing.Point(4, 22);
            this.tpSlope.Name = "tpSlope";
            this.tpSlope.Padding = new System.Windows.Forms.Padding(3);
            this.tpSlope.Size = new System.Drawing.Size(290, 123);
            this.tpSlope.TabIndex = 1;
            this.tpSlope.Text = "Slope";
            this.tpSlope.UseVisualStyleBackColor = true;
            // 
            // lblSlope
            // 
            this.lblSlope.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblSlope.Location = new System.Drawing.Point(6, 3);
            this.lblSlope.Name = "lblSlope";
            this.lblSlope.Size = new System.Drawing.Size(278, 33);
            this.lblSlope.TabIndex = 0;
            this.lblSlope.Text = "No selection";
            // 
            // frmProjectOut
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(304, 406);
            this.Controls.Add(this.splitContainer1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmProjectOut";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Project up/out";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmProjectOut_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.gcProject)).EndInit();
            this.ctxMnuGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvProject)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCopy)).EndInit();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel1.PerformLayout();
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.tabMain.ResumeLayout(false);
            this.tpBaseGeometry.ResumeLayout(false);
            this.tpBaseGeometry.PerformLayout();
            this.tpSlope.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private DevExpress.XtraGrid.GridControl gcProject;
        private DevExpress.XtraGrid.Views.Grid.GridView gvProject;
        private DevExpress.XtraGrid.Columns.GridColumn gcIndex;
        private DevExpress.XtraGrid.Columns.GridColumn gcHor;
        private DevExpress.XtraGrid.Columns.GridColumn gcVert;
        private DevExpress.XtraEditors.SimpleButton cmdAddCopy;
        private System.Windows.Forms.NumericUpDown numCopy;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ContextMenuStrip ctxMnuGrid;
        private System.Windows.Forms.ToolStripMenuItem deleteSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteAllToolStripMenuItem;
        private System.Windows.Forms.TextBox txtBaseGeo;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tpBaseGeometry;
        private System.Windows.Forms.TabPage tpSlope;
        private DevExpress.XtraEditors.SimpleButton cmdPaste;
        private DevExpress.XtraEditors.SimpleButton cmdZoom;
        private DevExpress.XtraEditors.SimpleButton cmdDrawAsSurface;
        private DevExpress.XtraEditors.SimpleButton cmdDrawAsLines;
        private System.Windows.Forms.Label lblSlope;
    }
}
