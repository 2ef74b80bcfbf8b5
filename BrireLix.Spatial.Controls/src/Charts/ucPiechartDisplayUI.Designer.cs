namespace BrireLix.Spatial.Controls.Charts
{
    partial class ucPiechartDisplayUI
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
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gbPreview = new System.Windows.Forms.GroupBox();
            this.pbPreview = new System.Windows.Forms.PictureBox();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.tblMain = new System.Windows.Forms.TableLayoutPanel();
            this.gdChart = new DevExpress.XtraGrid.GridControl();
            this.gvChart = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcRingWidth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemWidthEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.gcRingBorderColour = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemColor = new DevExpress.XtraEditors.Repository.RepositoryItemColorEdit();
            this.gcBorderWidth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gvPies = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemColumnEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gcPieFillColour = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPieBorderColour = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPieBorderWidth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gbPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            this.tblMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdChart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvChart)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemWidthEdit)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvPies)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColumnEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // gbPreview
            // 
            this.gbPreview.Controls.Add(this.pbPreview);
            this.gbPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbPreview.Location = new System.Drawing.Point(0, 0);
            this.gbPreview.Name = "gbPreview";
            this.gbPreview.Size = new System.Drawing.Size(216, 294);
            this.gbPreview.TabIndex = 6;
            this.gbPreview.TabStop = false;
            this.gbPreview.Text = "Preview";
            // 
            // pbPreview
            // 
            this.pbPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbPreview.Location = new System.Drawing.Point(3, 16);
            this.pbPreview.Name = "pbPreview";
            this.pbPreview.Size = new System.Drawing.Size(210, 275);
            this.pbPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbPreview.TabIndex = 0;
            this.pbPreview.TabStop = false;
            // 
            // splitMain
            // 
            this.splitMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.splitMain.Location = new System.Drawing.Point(0, 0);
            this.splitMain.Name = "splitMain";
            // 
            // splitMain.Panel1
            // 
            this.splitMain.Panel1.Controls.Add(this.tblMain);
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.gbPreview);
            this.splitMain.Size = new System.Drawing.Size(622, 294);
            this.splitMain.SplitterDistance = 402;
            this.splitMain.TabIndex = 7;
            // 
            // tblMain
            // 
            this.tblMain.ColumnCount = 2;
            this.tblMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblMain.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tblMain.Controls.Add(this.gdChart, 0, 1);
            this.tblMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tblMain.Location = new System.Drawing.Point(0, 0);
            this.tblMain.Name = "tblMain";
            this.tblMain.RowCount = 2;
            this.tblMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMain.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tblMain.Size = new System.Drawing.Size(402, 294);
            this.tblMain.TabIndex = 1;
            // 
            // gdChart
            // 
            this.tblMain.SetColumnSpan(this.gdChart, 2);
            this.gdChart.Dock = System.Windows.Forms.DockStyle.Fill;
            gridLevelNode1.LevelTemplate = this.gvPies;
            gridLevelNode1.RelationName = "Pies";
            this.gdChart.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gdChart.Location = new System.Drawing.Point(3, 3);
            this.gdChart.MainView = this.gvChart;
            this.gdChart.Name = "gdChart";
            this.gdChart.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemWidthEdit,
            this.repositoryItemColor,
            this.repositoryItemColumnEdit});
            this.gdChart.Size = new System.Drawing.Size(396, 288);
            this.gdChart.TabIndex = 0;
            this.gdChart.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvChart,
            this.gvPies});
            // 
            // gvChart
            // 
            this.gvChart.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcRingWidth,
            this.gcRingBorderColour,
            this.gcBorderWidth});
            this.gvChart.GridControl = this.gdChart;
            this.gvChart.Name = "gvChart";
            this.gvChart.OptionsDetail.AllowExpandEmptyDetails = true;
            this.gvChart.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Top;
            this.gvChart.OptionsView.ShowGroupPanel = false;
            this.gvChart.MasterRowGetLevelDefaultView += new DevExpress.XtraGrid.Views.Grid.MasterRowGetLevelDefaultViewEventHandler(this.gvChart_MasterRowGetLevelDefaultView);
            this.gvChart.MasterRowGetChildList += new DevExpress.XtraGrid.Views.Grid.MasterRowGetChildListEventHandler(this.gvChart_MasterRowGetChildList);
            this.gvChart.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gvChart_CellValueChanged);
            // 
            // gcRingWidth
            // 
            this.gcRingWidth.Caption = "Ring Width";
            this.gcRingWidth.ColumnEdit = this.repositoryItemWidthEdit;
            this.gcRingWidth.FieldName = "RingWidth";
            this.gcRingWidth.Name = "gcRingWidth";
            this.gcRingWidth.Visible = true;
            this.gcRingWidth.VisibleIndex = 0;
            // 
            // repositoryItemWidthEdit
            // 
            this.repositoryItemWidthEdit.AutoHeight = false;
            this.repositoryItemWidthEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemWidthEdit.MaxValue = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.repositoryItemWidthEdit.Name = "repositoryItemWidthEdit";
            // 
            // gcRingBorderColour
            // 
            this.gcRingBorderColour.Caption = "Border Colour";
            this.gcRingBorderColour.ColumnEdit = this.repositoryItemColor;
            this.gcRingBorderColour.FieldName = "BorderColor";
            this.gcRingBorderColour.Name = "gcRingBorderColour";
            this.gcRingBorderColour.Visible = true;
            this.gcRingBorderColour.VisibleIndex = 1;
            // 
            // repositoryItemColor
            // 
            this.repositoryItemColor.AutoHeight = false;
            this.repositoryItemColor.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColor.Name = "repositoryItemColor";
            // 
            // gcBorderWidth
            // 
            this.gcBorderWidth.Caption = "Border Width";
            this.gcBorderWidth.ColumnEdit = this.repositoryItemWidthEdit;
            this.gcBorderWidth.FieldName = "BorderWidth";
            this.gcBorderWidth.Name = "gcBorderWidth";
            this.gcBorderWidth.Visible = true;
            this.gcBorderWidth.VisibleIndex = 2;
            // 
            // gvPies
            // 
            this.gvPies.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcColumnName,
            this.gcPieFillColour,
            this.gcPieBorderColour,
            this.gcPieBorderWidth});
            this.gvPies.GridControl = this.gdChart;
            this.gvPies.Name = "gvPies";
            this.gvPies.OptionsDetail.ShowDetailTabs = false;
            this.gvPies.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Top;
            this.gvPies.OptionsView.ShowGroupPanel = false;
            this.gvPies.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gvPies_CellValueChanged);
            // 
            // gcColumnName
            // 
            this.gcColumnName.Caption = "Column Name";
            this.gcColumnName.ColumnEdit = this.repositoryItemColumnEdit;
            this.gcColumnName.FieldName = "ColumnName";
            this.gcColumnName.Name = "gcColumnName";
            this.gcColumnName.Visible = true;
            this.gcColumnName.VisibleIndex = 0;
            // 
            // repositoryItemColumnEdit
            // 
            this.repositoryItemColumnEdit.AutoHeight = false;
            this.repositoryItemColumnEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemColumnEdit.Name = "repositoryItemColumnEdit";
            // 
            // gcPieFillColour
            // 
            this.gcPieFillColour.Caption = "Fill Colour";
            this.gcPieFillColour.ColumnEdit = this.repositoryItemColor;
            this.gcPieFillColour.FieldName = "FillColor";
            this.gcPieFillColour.Name = "gcPieFillColour";
            this.gcPieFillColour.Visible = true;
            this.gcPieFillColour.VisibleIndex = 1;
            // 
            // gcPieBorderColour
            // 
            this.gcPieBorderColour.Caption = "Border Colour";
            this.gcPieBorderColour.ColumnEdit = this.repositoryItemColor;
            this.gcPieBorderColour.FieldName = "BorderColor";
            this.gcPieBorderColour.Name = "gcPieBorderColour";
            this.gcPieBorderColour.Visible = true;
            this.gcPieBorderColour.VisibleIndex = 2;
            // 
            // gcPieBorderWidth
            // 
            this.gcPieBorderWidth.Caption = "Border Width";
            this.gcPieBorderWidth.ColumnEdit = this.repositoryItemWidthEdit;
            this.gcPieBorderWidth.FieldName = "BorderWidth";
            this.gcPieBorderWidth.Name = "gcPieBorderWidth";
            this.gcPieBorderWidth.Visible = true;
            this.gcPieBorderWidth.VisibleIndex = 3;
            // 
            // ucPiechartDisplayUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.splitMain);
            this.Name = "ucPiechartDisplayUI";
            this.Size = new System.Drawing.Size(622, 294);
            this.gbPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbPreview)).EndInit();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            this.tblMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gdChart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvChart)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemWidthEdit)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvPies)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemColumnEdit)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox gbPreview;
        private System.Windows.Forms.PictureBox pbPreview;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.SplitContainer splitMain;
        private System.Windows.Forms.TableLayoutPanel tblMain;
        private DevExpress.XtraGrid.GridControl gdChart;
        private DevExpress.XtraGrid.Views.Grid.GridView gvChart;
        private DevExpress.XtraGrid.Columns.GridColumn gcRingWidth;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repositoryItemWidthEdit;
        private DevExpress.XtraGrid.Columns.GridColumn gcRingBorderColour;
        private DevExpress.XtraEditors.Repository.RepositoryItemColorEdit repositoryItemColor;
        private DevExpress.XtraGrid.Columns.GridColumn gcBorderWidth;
        private DevExpress.XtraGrid.Views.Grid.GridView gvPies;
        private DevExpress.XtraGrid.Columns.GridColumn gcColumnName;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repositoryItemColumnEdit;
        private DevExpress.XtraGrid.Columns.GridColumn gcPieFillColour;
        private DevExpress.XtraGrid.Columns.GridColumn gcPieBorderColour;
        private DevExpress.XtraGrid.Columns.GridColumn gcPieBorderWidth;
    }
}
