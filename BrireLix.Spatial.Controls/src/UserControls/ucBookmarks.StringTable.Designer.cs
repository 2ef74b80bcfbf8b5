#pragma warning disable 1591

namespace BrireLix.Spatial.Controls.UserControls
{
    partial class ucBookmarks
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
            this.gridBookMarks = new DevExpress.XtraGrid.GridControl();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.goTo = new System.Windows.Forms.ToolStripMenuItem();
            this.addCurrent = new System.Windows.Forms.ToolStripMenuItem();
            this.replaceIt = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.contextLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.contextSave = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteSelectedBookmarks = new System.Windows.Forms.ToolStripMenuItem();
            this.viewBookmarks = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDescription = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLat = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colLon = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAlt = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFilter = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panel1 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.gridBookMarks)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.viewBookmarks)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridBookMarks
            // 
            this.gridBookMarks.ContextMenuStrip = this.contextMenuStrip1;
            this.gridBookMarks.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridBookMarks.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(6);
            this.gridBookMarks.Location = new System.Drawing.Point(0, 0);
            this.gridBookMarks.MainView = this.viewBookmarks;
            this.gridBookMarks.Margin = new System.Windows.Forms.Padding(6);
            this.gridBookMarks.Name = "gridBookMarks";
            this.gridBookMarks.Size = new System.Drawing.Size(1072, 602);
            this.gridBookMarks.TabIndex = 0;
            this.gridBookMarks.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.viewBookmarks});
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.goTo,
            this.addCurrent,
            this.replaceIt,
            this.toolStripSeparator1,
            this.contextLoad,
            this.contextSave,
            this.toolStripSeparator3,
            this.deleteSelectedBookmarks});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(324, 288);
            // 
            // goTo
            // 
            this.goTo.Image = global::ImageResources.GetBitmap126();
            this.goTo.Name = "goTo";
            this.goTo.Size = new System.Drawing.Size(323, 38);
            this.goTo.Text = "Go To Highlighted";
            this.goTo.Click += new System.EventHandler(this.goTo_Click);
            // 
            // addCurrent
            // 
            this.addCurrent.Image = global::ImageResources.GetBitmap003();
            this.addCurrent.Name = "addCurrent";
            this.addCurrent.Size = new System.Drawing.Size(323, 38);
            this.addCurrent.Text = "Add Current As New";
            this.addCurrent.Click += new System.EventHandler(this.addCurrent_Click);
            // 
            // replaceIt
            // 
            this.replaceIt.Image = global::ImageResources.GetBitmap154();
            this.replaceIt.Name = "replaceIt";
            this.replaceIt.Size = new System.Drawing.Size(323, 38);
            this.replaceIt.Text = "Replace Highlighted With Current";
            this.replaceIt.Click += new System.EventHandler(this.replaceCurrent_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(320, 6);
            // 
            // contextLoad
            // 
            this.contextLoad.Image = global::ImageResources.GetBitmap080();
            this.contextLoad.Name = "contextLoad";
            this.contextLoad.Size = new System.Drawing.Size(323, 38);
            this.contextLoad.Text = "Load";
            this.contextLoad.Click += new System.EventHandler(this.contextLoad_Click);
            // 
            // contextSave
            // 
            this.contextSave.Image = global::ImageResources.GetBitmap156();
            this.contextSave.Name = "contextSave";
            this.contextSave.Size = new System.Drawing.Size(323, 38);
            this.contextSave.Text = "Save";
            this.contextSave.Click += new System.EventHandler(this.contextSave_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(320, 6);
            // 
            // deleteSelectedBookmarks
            // 
            this.deleteSelectedBookmarks.Image = global::ImageResources.GetBitmap152();
            this.deleteSelectedBookmarks.Name = "deleteSelectedBookmarks";
            this.deleteSelectedBookmarks.Size = new System.Drawing.Size(323, 38);
            this.deleteSelectedBookmarks.Text = "Delete Highlighted";
            this.deleteSelectedBookmarks.Click += new System.EventHandler(this.deleteSelectedBookmarks_Click);
            // 
            // viewBookmarks
            // 
            this.viewBookmarks.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colName,
            this.colDescription,
            this.gridColumn1,
            this.gridColumn2,
            this.gridColumn3,
            this.gridColumn4,
            this.colLat,
            this.colLon,
            this.colAlt,
            this.colFilter});
            this.viewBookmarks.GridControl = this.gridBookMarks;
            this.viewBookmarks.Name = "viewBookmarks";
            this.viewBookmarks.NewItemRowText = "(New Bookmark, press Enter to save)";
            this.viewBookmarks.OptionsCustomization.AllowGroup = false;
            this.viewBookmarks.OptionsNavigation.AutoFocusNewRow = true;
            this.viewBookmarks.OptionsNavigation.EnterMoveNextColumn = true;
            this.viewBookmarks.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.viewBookmarks.OptionsView.ShowAutoFilterRow = true;
            this.viewBookmarks.OptionsView.ShowGroupPanel = false;
            this.viewBookmarks.OptionsView.ShowViewCaption = true;
            // 
            // colName
            // 
            this.colName.Caption = "Name";
            this.colName.FieldName = "Name";
            this.colName.Name = "colName";
            this.colName.Visible = true;
            this.colName.VisibleIndex = 0;
            // 
            // colDescription
            // 
            this.colDescription.Caption = "Description";
            this.colDescription.FieldName = "Description";
            this.colDescription.Name = "colDescription";
            this.colDescription.Visible = true;
            this.colDescription.VisibleIndex = 1;
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = "Lat/Y";
            this.gridColumn1.DisplayFormat.FormatString = "0.#########";
            this.gridColumn1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn1.FieldName = "Latitude";
            this.gridColumn1.Name = "gridColumn1";
            this.gridColumn1.Tag = "Advanced";
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 2;
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = "Lon/X";
            this.gridColumn2.FieldName = "Longitude";
            this.gridColumn2.Name = "gridColumn2";
            this.gridColumn2.Tag = "Advanced";
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 3;
            // 
            // gridColumn3
            // 
            this.gridColumn3.Caption = "Alt/Z";
            this.gridColumn3.FieldName = "Altitude";
            this.gridColumn3.Name = "gridColumn3";
            this.gridColumn3.Tag = "Advanced";
            this.gridColumn3.Visible = true;
            this.gridColumn3.VisibleIndex = 4;
            // 
            // gridColumn4
            // 
            this.gridColumn4.Caption = "Pitch";
            this.gridColumn4.FieldName = "Pitch";
            this.gridColumn4.Name = "gridColumn4";
            this.gridColumn4.Tag = "Advanced";
            this.gridColumn4.Visible = true;
            this.gridColumn4.VisibleIndex = 5;
            // 
            // colLat
            // 
            this.colLat.Caption = "Yaw";
            this.colLat.FieldName = "Yaw";
            this.colLat.Name = "colLat";
            this.colLat.OptionsColumn.AllowEdit = false;
            this.colLat.Tag = "Advanced";
            this.colLat.Visible = true;
            this.colLat.VisibleIndex = 6;
            // 
            // colLon
            // 
            this.colLon.Caption = "Roll";
            this.colLon.FieldName = "Roll";
            this.colLon.Name = "colLon";
            this.colLon.OptionsColumn.AllowEdit = false;
            this.colLon.Tag = "Advanced";
            this.colLon.Visible = true;
            this.colLon.VisibleIndex = 7;
            // 
            // colAlt
            // 
            this.colAlt.Caption = "Filter";
            this.colAlt.FieldName = "Filter";
            this.colAlt.Name = "colAlt";
            this.colAlt.OptionsColumn.AllowEdit = false;
            this.colAlt.Tag = "Advanced";
            this.colAlt.Visible = true;
            this.colAlt.VisibleIndex = 8;
            // 
            // colFilter
            // 
            this.colFilter.Caption = "Background Color";
            this.colFilter.FieldName = "BackgroundColour";
            this.colFilter.Name = "colFilter";
            this.colFilter.Tag = "Advanced";
            this.colFilter.Visible = true;
            this.colFilter.VisibleIndex = 9;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.Controls.Add(this.gridBookMarks);
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1072, 602);
            this.panel1.TabIndex = 1;
            // 
            // ucBookmarks
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel1);
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "ucBookmarks";
            this.Size = new System.Drawing.Size(1078, 608);
            ((System.ComponentModel.ISupportInitialize)(this.gridBookMarks)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.viewBookmarks)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridBookMarks;
        private DevExpress.XtraGrid.Views.Grid.GridView viewBookmarks;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem goTo;
        private System.Windows.Forms.ToolStripMenuItem addCurrent;
        private System.Windows.Forms.ToolStripMenuItem replaceIt;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem contextLoad;
        private System.Windows.Forms.ToolStripMenuItem contextSave;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem deleteSelectedBookmarks;
        private DevExpress.XtraGrid.Columns.GridColumn colName;
        private DevExpress.XtraGrid.Columns.GridColumn colDescription;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
        private DevExpress.XtraGrid.Columns.GridColumn colLat;
        private DevExpress.XtraGrid.Columns.GridColumn colLon;
        private DevExpress.XtraGrid.Columns.GridColumn colAlt;
        private DevExpress.XtraGrid.Columns.GridColumn colFilter;
        private System.Windows.Forms.Panel panel1;
    }
}

#pragma warning restore 1591
