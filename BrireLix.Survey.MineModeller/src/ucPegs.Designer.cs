namespace BrireLix.Survey.MineModeller
{
    partial class ucPegs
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucPegs));
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colPegId = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCoordinateSystem = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCode = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colGroup = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colElevation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFloor = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colReef = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colNorthing = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colEasting = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRL = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colDate = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colFieldBook = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPage = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colType = new DevExpress.XtraGrid.Columns.GridColumn();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.panToMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.excelFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.excelWorksheetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.convertCoordinatesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printPreviewMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.separator6 = new System.Windows.Forms.ToolStripSeparator();
            this.plotToScreenMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.plotOptionsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.resurveySelectedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.newResurveyMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.separator3 = new System.Windows.Forms.ToolStripSeparator();
            this.copySelectedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.separator4 = new System.Windows.Forms.ToolStripSeparator();
            this.lookForBacksightMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.showPegsForJobMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.separator5 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteSelectedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.projectionLabel = new System.Windows.Forms.Label();
            this.projectionTextBox = new System.Windows.Forms.TextBox();
            this.printingSystem = new DevExpress.XtraPrinting.PrintingSystem(this.components);
            this.printableComponentLink = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
            this.bottomPanel = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            this.contextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem)).BeginInit();
            this.bottomPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControl
            // 
            this.gridControl.ContextMenuStrip = this.contextMenu;
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            gridLevelNode1.RelationName = "PegJobResult";
            this.gridControl.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridControl.Location = new System.Drawing.Point(0, 0);
            this.gridControl.MainView = this.gridView;
            this.gridControl.Margin = new System.Windows.Forms.Padding(0);
            this.gridControl.Name = "dgv";
            this.gridControl.Size = new System.Drawing.Size(1726, 1007);
            this.gridControl.TabIndex = 0;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            this.gridControl.DataSourceChanged += new System.EventHandler(this.gridControl_DataSourceChanged);
            // 
            // gridView
            // 
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colPegId,
            this.colCoordinateSystem,
            this.colCode,
            this.colGroup,
            this.colElevation,
            this.colFloor,
            this.colReef,
            this.colNorthing,
            this.colEasting,
            this.colRL,
            this.colDate,
            this.colFieldBook,
            this.colPage,
            this.colType});
            this.gridView.DetailHeight = 518;
            this.gridView.FixedLineWidth = 1;
            this.gridView.GridControl = this.gridControl;
            this.gridView.LevelIndent = 0;
            this.gridView.Name = "dgw";
            this.gridView.OptionsBehavior.AllowIncrementalSearch = true;
            this.gridView.OptionsBehavior.Editable = false;
            this.gridView.OptionsDetail.AllowExpandEmptyDetails = true;
            this.gridView.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            this.gridView.OptionsDetail.EnableDetailToolTip = true;
            this.gridView.OptionsDetail.SmartDetailHeight = true;
            this.gridView.OptionsFilter.UseNewCustomFilterDialog = true;
            this.gridView.OptionsNavigation.EnterMoveNextColumn = true;
            this.gridView.OptionsPrint.PrintSelectedRowsOnly = true;
            this.gridView.OptionsSelection.MultiSelect = true;
            this.gridView.OptionsView.ColumnAutoWidth = false;
            this.gridView.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView.OptionsView.EnableAppearanceOddRow = true;
            this.gridView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
            this.gridView.OptionsView.ShowAutoFilterRow = true;
            this.gridView.OptionsView.ShowFooter = true;
            this.gridView.OptionsView.ShowGroupedColumns = true;
            this.gridView.PreviewIndent = 0;
            this.gridView.ViewCaption = "Data View";
            this.gridView.ColumnFilterChanged += new System.EventHandler(this.gridView_ColumnFilterChanged);
            this.gridView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridView_CustomUnboundColumnData);
            // 
            // colPegId
            // 
            this.colPegId.Caption = "ID";
            this.colPegId.FieldName = "PegID";
            this.colPegId.MinWidth = 32;
            this.colPegId.Name = "dgx";
            this.colPegId.Visible = true;
            this.colPegId.VisibleIndex = 0;
            this.colPegId.Width = 117;
            // 
            // colCoordinateSystem
            // 
            this.colCoordinateSystem.Caption = "Coordinate System";
            this.colCoordinateSystem.FieldName = "CartographicDatum";
            this.colCoordinateSystem.MinWidth = 32;
            this.colCoordinateSystem.Name = "dgy";
            this.colCoordinateSystem.Visible = true;
            this.colCoordinateSystem.VisibleIndex = 1;
            this.colCoordinateSystem.Width = 117;
            // 
            // colCode
            // 
            this.colCode.Caption = "Code";
            this.colCode.FieldName = "PegTypeCode";
            this.colCode.MinWidth = 32;
            this.colCode.Name = "dhe";
            this.colCode.Visible = true;
            this.colCode.VisibleIndex = 2;
            this.colCode.Width = 117;
            // 
            // colGroup
            // 
            this.colGroup.AppearanceCell.Options.UseTextOptions = true;
            this.colGroup.AppearanceCell.TextOptions.Trimming = DevExpress.Utils.Trimming.Word;
            this.colGroup.Caption = "Group";
            this.colGroup.FieldName = "PegGroupCode";
            this.colGroup.MinWidth = 32;
            this.colGroup.Name = "dhz";
            this.colGroup.Visible = true;
            this.colGroup.VisibleIndex = 3;
            this.colGroup.Width = 117;
            // 
            // colElevation
            // 
            this.colElevation.Caption = "Elevation";
            this.colElevation.DisplayFormat.FormatString = "f";
            this.colElevation.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colElevation.FieldName = "GradeElevation";
            this.colElevation.MinWidth = 32;
            this.colElevation.Name = "dhc";
            this.colElevation.Visible = true;
            this.colElevation.VisibleIndex = 9;
            this.colElevation.Width = 133;
            // 
            // colFloor
            // 
            this.colFloor.Caption = "Floor";
            this.colFloor.DisplayFormat.FormatString = "f";
            this.colFloor.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colFloor.FieldName = "FloorElevation";
            this.colFloor.MinWidth = 32;
            this.colFloor.Name = "dhm";
            this.colFloor.Visible = true;
            this.colFloor.VisibleIndex = 7;
            this.colFloor.Width = 127;
            // 
            // colReef
            // 
            this.colReef.Caption = "Reef";
            this.colReef.DisplayFormat.FormatString = "f";
            this.colReef.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colReef.FieldName = "ReefElevation";
            this.colReef.MinWidth = 32;
            this.colReef.Name = "dhd";
            this.colReef.Visible = true;
            this.colReef.VisibleIndex = 8;
            this.colReef.Width = 123;
            // 
            // colNorthing
            // 
            this.colNorthing.Caption = "Northing";
            this.colNorthing.DisplayFormat.FormatString = "f";
            this.colNorthing.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colNorthing.FieldName = "SY";
            this.colNorthing.MinWidth = 32;
            this.colNorthing.Name = "dgz";
            this.colNorthing.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            this.colNorthing.Visible = true;
            this.colNorthing.VisibleIndex = 5;
            this.colNorthing.Width = 117;
            // 
            // colEasting
            // 
            this.colEasting.Caption = "Easting";
            this.colEasting.DisplayFormat.FormatString = "f";
            this.colEasting.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colEasting.FieldName = "SX";
            this.colEasting.MinWidth = 32;
            this.colEasting.Name = "dha";
            this.colEasting.UnboundType = DevExpress.Data.UnboundColumnType.Decimal;
            this.colEasting.Visible = true;
            this.colEasting.VisibleIndex = 4;
            this.colEasting.Width = 117;
            // 
            // colRL
            // 
            this.colRL.Caption = "RL";
            this.colRL.DisplayFormat.FormatString = "f";
            this.colRL.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colRL.FieldName = "Z";
            this.colRL.MinWidth = 32;
            this.colRL.Name = "dhb";
            this.colRL.Visible = true;
            this.colRL.VisibleIndex = 6;
            this.colRL.Width = 117;
            // 
            // colDate
            // 
            this.colDate.Caption = "Date";
            this.colDate.FieldName = "Date";
            this.colDate.MinWidth = 32;
            this.colDate.Name = "did";
            this.colDate.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colDate.Visible = true;
            this.colDate.VisibleIndex = 10;
            this.colDate.Width = 117;
            // 
            // colFieldBook
            // 
            this.colFieldBook.Caption = "Field Book";
            this.colFieldBook.FieldName = "FieldBook";
            this.colFieldBook.MinWidth = 32;
            this.colFieldBook.Name = "die";
            this.colFieldBook.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colFieldBook.Visible = true;
            this.colFieldBook.VisibleIndex = 11;
            this.colFieldBook.Width = 117;
            // 
            // colPage
            // 
            this.colPage.Caption = "Page";
            this.colPage.FieldName = "Page";
            this.colPage.MinWidth = 32;
            this.colPage.Name = "dif";
            this.colPage.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.colPage.Visible = true;
            this.colPage.VisibleIndex = 12;
            this.colPage.Width = 117;
            // 
            // colType
            // 
            this.colType.Caption = "Type";
            this.colType.FieldName = "Type";
            this.colType.MinWidth = 32;
            this.colType.Name = "dig";
            this.colType.UnboundType = DevExpress.Data.UnboundColumnType.DateTime;
            this.colType.Visible = true;
            this.colType.VisibleIndex = 13;
            this.colType.Width = 117;
            // 
            // contextMenu
            // 
            this.contextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.panToMenuItem,
            this.zoomToMenuItem,
            this.separator1,
            this.exportMenuItem,
            this.printMenuItem,
            this.printPreviewMenuItem,
            this.separator6,
            this.plotToScreenMenuItem,
            this.plotOptionsMenuItem,
            this.separator2,
            this.resurveySelectedMenuItem,
            this.newResurveyMenuItem,
            this.separator3,
            this.copySelectedMenuItem,
            this.separator4,
            this.lookForBacksightMenuItem,
            this.showPegsForJobMenuItem,
            this.separator5,
            this.deleteSelectedMenuItem});
            this.contextMenu.Name = "dhf";
            this.contextMenu.Size = new System.Drawing.Size(579, 768);
            // 
            // panToMenuItem
            // 
            this.panToMenuItem.Image = ((System.Drawing.Image)(global::ImageResources.GetBitmap61()));
            this.panToMenuItem.Name = "dhg";
            this.panToMenuItem.Size = new System.Drawing.Size(578, 56);
            this.panToMenuItem.Text = "Last setup";
            this.panToMenuItem.Click += new System.EventHandler(this.panToMenuItem_Click);
            // 
            // zoomToMenuItem
            // 
            this.zoomToMenuItem.Image = ((System.Drawing.Image)(global::ImageResources.GetBitmap89()));
            this.zoomToMenuItem.Name = "dhh";
            this.zoomToMenuItem.Size = new System.Drawing.Size(578, 56);
            this.zoomToMenuItem.Text = "Zoom to";
            this.zoomToMenuItem.Click += new System.EventHandler(this.zoomToMenuItem_Click);
            // 
            // separator1
            // 
            this.separator1.Name = "dhn";
            this.separator1.Size = new System.Drawing.Size(575, 6);
            // 
            // exportMenuItem
            // 
            this.exportMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.excelFileMenuItem,
            this.excelWorksheetMenuItem,
            this.convertCoordinatesMenuItem});
            this.exportMenuItem.Image = ((System.Drawing.Image)(global::ImageResources.GetBitmap30()));
            this.exportMenuItem.Name = "dhi";
            this.exportMenuItem.Size = new System.Drawing.Size(578, 56);
            this.exportMenuItem.Text = "Export";
            this.exportMenuItem.DropDownOpening += new System.EventHandler(this.exportMenuItem_DropDownOpening);
            // 
            // excelFileMenuItem
            // 
            this.excelFileMenuItem.Image = ((System.Drawing.Image)(global::ImageResources.GetBitmap29()));
            this.excelFileMenuItem.Name = "dhj";
            this.excelFileMenuItem.Size = new System.Drawing.Size(387, 66);
            this.excelFileMenuItem.Text = "Excel file";
            this.excelFileMenuItem.Click += new System.EventHandler(this.excelFileMenuItem_Click);
            // 
            // excelWorksheetMenuItem
            // 
            this.excelWorksheetMenuItem.Image = ((System.Drawing.Image)(global::ImageResources.GetBitmap33()));
            this.excelWorksheetMenuItem.Name = "dhk";
            this.excelWorksheetMenuItem.Size = new System.Drawing.Size(387, 66);
            this.excelWorksheetMenuItem.Text = "Excel Worksheet";
            this.excelWorksheetMenuItem.Click += new System.EventHandler(this.excelWorksheetMenuItem_Click);
            // 
            // convertCoordinatesMenuItem
            // 
            this.convertCoordinatesMenuItem.Image = ((System.Drawing.Image)(global::ImageResources.GetBitmap73()));
            this.convertCoordinatesMenuItem.Name = "dhr";
            this.convertCoordinatesMenuItem.Size = new System.Drawing.Size(387, 66);
            this.convertCoordinatesMenuItem.Text = "Convert Coordinates";
            this.convertCoordinatesMenuItem.Click += new System.EventHandler(this.convertCoordinatesMenuItem_Click);
            // 
            // printMenuItem
            // 
            this.printMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("dii.Image")));
            this.printMenuItem.Name = "dii";
            this.printMenuItem.Size = new System.Drawing.Size(578, 56);
            this.printMenuItem.Text = "Print";
            this.printMenuItem.Click += new System.EventHandler(this.printMenuItem_Click);
            // 
            // printPreviewMenuItem
            // 
            this.printPreviewMenuItem.Image = ((System.Drawing.Image)(global::ImageResources.GetBitmap76()));
            this.printPreviewMenuItem.Name = "dil";
            this.printPreviewMenuItem.Size = new System.Drawing.Size(578, 56);
            this.printPreviewMenuItem.Text = "Print Preview";
            this.printPreviewMenuItem.Click += new System.EventHandler(this.printPreviewMenuItem_Click);
            // 
            // separator6
            // 
            this.separator6.Name = "dih";
            this.separator6.Size = new System.Drawing.Size(575, 6);
            // 
            // plotToScreenMenuItem
            // 
            this.plotToScreenMenuItem.Image = ((System.Drawing.Image)(global::ImageResources.GetBitmap68()));
            this.plotToScreenMenuItem.Name = "dhl";
            this.plotToScreenMenuItem.Size = new System.Drawing.Size(578, 56);
            this.plotToScreenMenuItem.Text = "Plot to Screen";
            this.plotToScreenMenuItem.Click += new System.EventHandler(this.plotToScreenMenuItem_Click);
            // 
            // plotOptionsMenuItem
            // 
            this.plotOptionsMenuItem.Image = ((System.Drawing.Image)(global::ImageResources.GetBitmap27()));
            this.plotOptionsMenuItem.Name = "dia";
            this.plotOptionsMenuItem.Size = new System.Drawing.Size(578, 56);
            this.plotOptionsMenuItem.Text = "Plot Options";
            this.plotOptionsMenuItem.Click += new System.EventHandler(this.plotOptionsMenuItem_Click);
            // 
            // separator2
            // 
            this.separator2.Name = "dho";
            this.separator2.Size = new System.Drawing.Size(575, 6);
            // 
            // resurveySelectedMenuItem
            // 
            this.resurveySelectedMenuItem.Image = ((System.Drawing.Image)(global::ImageResources.GetBitmap01()));
            this.resurveySelectedMenuItem.Name = "dhp";
            this.resurveySelectedMenuItem.Size = new System.Drawing.Size(578, 56);
            this.resurveySelectedMenuItem.Text = "Re-survey Selected";
            this.resurveySelectedMenuItem.Click += new System.EventHandler(this.resurveySelectedMenuItem_Click);
            // 
            // newResurveyMenuItem
            // 
            this.newResurveyMenuItem.Image = ((System.Drawing.Image)(global::ImageResources.GetBitmap27()));
            this.newResurveyMenuItem.Name = "dhq";
            this.newResurveyMenuItem.Size = new System.Drawing.Size(578, 56);
            this.newResurveyMenuItem.Text = "New Re-survey";
            this.newResurveyMenuItem.Click += new System.EventHandler(this.newResurveyMenuItem_Click);
            // 
            // separator3
            // 
            this.separator3.Name = "dht";
            this.separator3.Size = new System.Drawing.Size(575, 6);
            // 
            // copySelectedMenuItem
            // 
            this.copySelectedMenuItem.Image = ((System.Drawing.Image)(global::ImageResources.GetBitmap05()));
            this.copySelectedMenuItem.Name = "dhs";
            this.copySelectedMenuItem.Size = new System.Drawing.Size(578, 56);
            this.copySelectedMenuItem.Text = "Copy Selected";
            this.copySelectedMenuItem.Click += new System.EventHandler(this.copySelectedMenuItem_Click);
            // 
            // separator4
            // 
            this.separator4.Name = "dhu";
            this.separator4.Size = new System.Drawing.Size(575, 6);
            // 
            // lookForBacksightMenuItem
            // 
            this.lookForBacksightMenuItem.Image = ((System.Drawing.Image)(global::ImageResources.GetBitmap50()));
            this.lookForBacksightMenuItem.Name = "dhv";
            this.lookForBacksightMenuItem.Size = new System.Drawing.Size(578, 56);
            this.lookForBacksightMenuItem.Text = "Look for backsight";
            this.lookForBacksightMenuItem.Click += new System.EventHandler(this.lookForBacksightMenuItem_Click);
            // 
            // showPegsForJobMenuItem
            // 
            this.showPegsForJobMenuItem.Name = "dhw";
            this.showPegsForJobMenuItem.Size = new System.Drawing.Size(578, 56);
            this.showPegsForJobMenuItem.Text = "Show pegs for job";
            this.showPegsForJobMenuItem.Click += new System.EventHandler(this.showPegsForJobMenuItem_Click);
            // 
            // separator5
            // 
            this.separator5.Name = "dhx";
            this.separator5.Size = new System.Drawing.Size(575, 6);
            // 
            // deleteSelectedMenuItem
            // 
            this.deleteSelectedMenuItem.Image = ((System.Drawing.Image)(global::ImageResources.GetBitmap80()));
            this.deleteSelectedMenuItem.Name = "dhy";
            this.deleteSelectedMenuItem.Size = new System.Drawing.Size(578, 56);
            this.deleteSelectedMenuItem.Text = "Delete selected";
            this.deleteSelectedMenuItem.Click += new System.EventHandler(this.deleteSelectedMenuItem_Click);
            // 
            // projectionLabel
            // 
            this.projectionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.projectionLabel.AutoSize = true;
            this.projectionLabel.Location = new System.Drawing.Point(811, 17);
            this.projectionLabel.Margin = new System.Windows.Forms.Padding(10, 0, 10, 0);
            this.projectionLabel.Name = "dib";
            this.projectionLabel.Size = new System.Drawing.Size(332, 37);
            this.projectionLabel.TabIndex = 1;
            this.projectionLabel.Text = "Current Projection Name:";
            // 
            // projectionTextBox
            // 
            this.projectionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.projectionTextBox.Location = new System.Drawing.Point(1182, 9);
            this.projectionTextBox.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.projectionTextBox.Name = "dic";
            this.projectionTextBox.ReadOnly = true;
            this.projectionTextBox.Size = new System.Drawing.Size(527, 44);
            this.projectionTextBox.TabIndex = 2;
            // 
            // printingSystem
            // 
            this.printingSystem.Links.AddRange(new object[] {
            this.printableComponentLink});
            // 
            // printableComponentLink
            // 
            this.printableComponentLink.Component = this.gridControl;
            this.printableComponentLink.PrintingSystemBase = this.printingSystem;
            // 
            // bottomPanel
            // 
            this.bottomPanel.Controls.Add(this.projectionTextBox);
            this.bottomPanel.Controls.Add(this.projectionLabel);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 1007);
            this.bottomPanel.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.bottomPanel.Name = "dim";
            this.bottomPanel.Size = new System.Drawing.Size(1726, 75);
            this.bottomPanel.TabIndex = 3;
            // 
            // ucPegs
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(19F, 37F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.gridControl);
            this.Controls.Add(this.bottomPanel);
            this.Margin = new System.Windows.Forms.Padding(10, 9, 10, 9);
            this.Name = "ucPegs";
            this.Size = new System.Drawing.Size(1726, 1082);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            this.contextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            this.bottomPanel.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private DevExpress.XtraGrid.Columns.GridColumn colPegId;
        private DevExpress.XtraGrid.Columns.GridColumn colCoordinateSystem;
        private DevExpress.XtraGrid.Columns.GridColumn colNorthing;
        private DevExpress.XtraGrid.Columns.GridColumn colEasting;
        private DevExpress.XtraGrid.Columns.GridColumn colRL;
        private DevExpress.XtraGrid.Columns.GridColumn colElevation;
        private DevExpress.XtraGrid.Columns.GridColumn colReef;
        private DevExpress.XtraGrid.Columns.GridColumn colCode;
        private System.Windows.Forms.ContextMenuStrip contextMenu;
        private System.Windows.Forms.ToolStripMenuItem panToMenuItem;
        private System.Windows.Forms.ToolStripMenuItem zoomToMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportMenuItem;
        private System.Windows.Forms.ToolStripMenuItem excelFileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem excelWorksheetMenuItem;
        private System.Windows.Forms.ToolStripMenuItem plotToScreenMenuItem;
        private DevExpress.XtraGrid.Columns.GridColumn colFloor;
        private System.Windows.Forms.ToolStripSeparator separator1;
        private System.Windows.Forms.ToolStripSeparator separator2;
        private System.Windows.Forms.ToolStripMenuItem resurveySelectedMenuItem;
        private System.Windows.Forms.ToolStripMenuItem newResurveyMenuItem;
        private System.Windows.Forms.ToolStripMenuItem convertCoordinatesMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copySelectedMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator3;
        private System.Windows.Forms.ToolStripSeparator separator4;
        private System.Windows.Forms.ToolStripMenuItem lookForBacksightMenuItem;
        private System.Windows.Forms.ToolStripMenuItem showPegsForJobMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator5;
        private System.Windows.Forms.ToolStripMenuItem deleteSelectedMenuItem;
        private DevExpress.XtraGrid.Columns.GridColumn colGroup;
        private System.Windows.Forms.ToolStripMenuItem plotOptionsMenuItem;
        private System.Windows.Forms.Label projectionLabel;
        private System.Windows.Forms.TextBox projectionTextBox;
        private DevExpress.XtraGrid.Columns.GridColumn colDate;
        private DevExpress.XtraGrid.Columns.GridColumn colFieldBook;
        private DevExpress.XtraGrid.Columns.GridColumn colPage;
        private DevExpress.XtraGrid.Columns.GridColumn colType;
        private System.Windows.Forms.ToolStripSeparator separator6;
        private System.Windows.Forms.ToolStripMenuItem printMenuItem;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem;
        private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink;
        private System.Windows.Forms.ToolStripMenuItem printPreviewMenuItem;
        private System.Windows.Forms.Panel bottomPanel;
    }
}
