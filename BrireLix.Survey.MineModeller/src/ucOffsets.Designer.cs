using System;
using System.Windows.Forms;

namespace BrireLix.Survey.MineModeller
{
	public partial class ucOffsets
	{
		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colIndex = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colStationID = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.colLeft = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colRight = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTapeMeasured = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colCumulativeDist = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAzimuth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colSlope = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colTapeError = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPlainX = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPlainY = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colPlainZ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colHeight = new DevExpress.XtraGrid.Columns.GridColumn();
            this.panel3 = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.chkShowHeight = new System.Windows.Forms.CheckBox();
            this.btnPrint = new System.Windows.Forms.Button();
            this.label5 = new System.Windows.Forms.Label();
            this.cmbLayer = new System.Windows.Forms.ComboBox();
            this.cmbMeasureFrom = new System.Windows.Forms.ComboBox();
            this.btnEndJoinPeg = new System.Windows.Forms.Button();
            this.chkCheckError = new System.Windows.Forms.CheckBox();
            this.chkComments = new System.Windows.Forms.CheckBox();
            this.btnCalculate = new System.Windows.Forms.Button();
            this.dateTimeJob = new System.Windows.Forms.DateTimePicker();
            this.label18 = new System.Windows.Forms.Label();
            this.txtSurveyor = new System.Windows.Forms.TextBox();
            this.label19 = new System.Windows.Forms.Label();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.numEndJoinZ = new System.Windows.Forms.NumericUpDown();
            this.numEndJoinY = new System.Windows.Forms.NumericUpDown();
            this.numEndJoinX = new System.Windows.Forms.NumericUpDown();
            this.numEndZ = new System.Windows.Forms.NumericUpDown();
            this.numEndY = new System.Windows.Forms.NumericUpDown();
            this.numEndX = new System.Windows.Forms.NumericUpDown();
            this.numEndJoinTape = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.label9 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.numEndTape = new System.Windows.Forms.NumericUpDown();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label16 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.txtEndTapeJoinPeg = new DevExpress.XtraEditors.ComboBoxEdit();
            this.txtEndXYZJoinPeg = new DevExpress.XtraEditors.ComboBoxEdit();
            this.chkSelectStart = new System.Windows.Forms.CheckBox();
            this.chkSelectEnd = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.label4 = new System.Windows.Forms.Label();
            this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem(this.components);
            this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
            this.tabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.tabPage1 = new DevExpress.XtraTab.XtraTabPage();
            this.tabPage2 = new DevExpress.XtraTab.XtraTabPage();
            this.txtComments = new System.Windows.Forms.TextBox();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.panel3.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numEndJoinZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndJoinY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndJoinX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndJoinTape)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndTape)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEndTapeJoinPeg.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEndXYZJoinPeg.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).BeginInit();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            this.tabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControl1
            // 
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = "gridControl1";
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridControl1.Size = new System.Drawing.Size(775, 233);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
            // 
            // gridView1
            // 
            this.gridView1.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.gridView1.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView1.Appearance.Row.Font = new System.Drawing.Font("Tahoma", 8F);
            this.gridView1.Appearance.Row.Options.UseFont = true;
            this.gridView1.Appearance.ViewCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.gridView1.Appearance.ViewCaption.ForeColor = System.Drawing.Color.Black;
            this.gridView1.Appearance.ViewCaption.Options.UseBackColor = true;
            this.gridView1.Appearance.ViewCaption.Options.UseForeColor = true;
            this.gridView1.ColumnPanelRowHeight = 0;
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colIndex,
            this.colStationID,
            this.colLeft,
            this.colRight,
            this.colTapeMeasured,
            this.colCumulativeDist,
            this.colAzimuth,
            this.colSlope,
            this.colTapeError,
            this.colPlainX,
            this.colPlainY,
            this.colPlainZ,
            this.colHeight});
            this.gridView1.FixedLineWidth = 4;
            this.gridView1.FooterPanelHeight = 0;
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.GroupRowHeight = 0;
            this.gridView1.LevelIndent = 0;
            this.gridView1.Name = "gridView1";
            this.gridView1.OptionsBehavior.AllowPartialRedrawOnScrolling = false;
            this.gridView1.OptionsClipboard.PasteMode = DevExpress.Export.PasteMode.Append;
            this.gridView1.OptionsCustomization.AllowColumnMoving = false;
            this.gridView1.OptionsCustomization.AllowFilter = false;
            this.gridView1.OptionsCustomization.AllowGroup = false;
            this.gridView1.OptionsCustomization.AllowSort = false;
            this.gridView1.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridView1.OptionsFilter.AllowFilterEditor = false;
            this.gridView1.OptionsFilter.AllowMRUFilterList = false;
            this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView1.OptionsView.EnableAppearanceOddRow = true;
            this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            this.gridView1.PreviewIndent = 0;
            this.gridView1.RowHeight = 0;
            this.gridView1.ViewCaptionHeight = 0;
            this.gridView1.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridView1_PopupMenuShowing);
            this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
            // 
            // colIndex
            // 
            this.colIndex.Caption = StringTable.ip(-1571743384);
            this.colIndex.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colIndex.FieldName = "colIndex";
            this.colIndex.Name = "colIndex";
            this.colIndex.OptionsColumn.AllowEdit = false;
            this.colIndex.OptionsColumn.AllowFocus = false;
            this.colIndex.OptionsColumn.AllowIncrementalSearch = false;
            this.colIndex.OptionsColumn.AllowMove = false;
            this.colIndex.OptionsColumn.AllowSize = false;
            this.colIndex.OptionsColumn.FixedWidth = true;
            this.colIndex.Visible = true;
            this.colIndex.VisibleIndex = 0;
            this.colIndex.Width = 30;
            // 
            // colStationID
            // 
            this.colStationID.Caption = "Station";
            this.colStationID.ColumnEdit = this.repositoryItemTextEdit1;
            this.colStationID.FieldName = "StationID";
            this.colStationID.Name = "colStationID";
            this.colStationID.OptionsColumn.AllowEdit = false;
            this.colStationID.OptionsColumn.AllowFocus = false;
            this.colStationID.Visible = true;
            this.colStationID.VisibleIndex = 1;
            this.colStationID.Width = 46;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.DisplayFormat.FormatString = "0.000";
            this.repositoryItemTextEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEdit1.EditFormat.FormatString = "0.000";
            this.repositoryItemTextEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // colLeft
            // 
            this.colLeft.Caption = "Left";
            this.colLeft.ColumnEdit = this.repositoryItemTextEdit1;
            this.colLeft.FieldName = "DYL";
            this.colLeft.Name = "colLeft";
            this.colLeft.OptionsColumn.AllowEdit = false;
            this.colLeft.OptionsColumn.AllowFocus = false;
            this.colLeft.Visible = true;
            this.colLeft.VisibleIndex = 2;
            this.colLeft.Width = 46;
            // 
            // colRight
            // 
            this.colRight.Caption = "Right";
            this.colRight.ColumnEdit = this.repositoryItemTextEdit1;
            this.colRight.FieldName = "DYR";
            this.colRight.Name = "colRight";
            this.colRight.OptionsColumn.AllowEdit = false;
            this.colRight.OptionsColumn.AllowFocus = false;
            this.colRight.Visible = true;
            this.colRight.VisibleIndex = 3;
            this.colRight.Width = 46;
            // 
            // colTapeMeasured
            // 
            this.colTapeMeasured.Caption = "Tape";
            this.colTapeMeasured.ColumnEdit = this.repositoryItemTextEdit1;
            this.colTapeMeasured.FieldName = "TapeMeasured";
            this.colTapeMeasured.Name = "colTapeMeasured";
            this.colTapeMeasured.Visible = true;
            this.colTapeMeasured.VisibleIndex = 4;
            this.colTapeMeasured.Width = 46;
            // 
            // colCumulativeDist
            // 
            this.colCumulativeDist.Caption = "Cumulative";
            this.colCumulativeDist.ColumnEdit = this.repositoryItemTextEdit1;
            this.colCumulativeDist.FieldName = "DX";
            this.colCumulativeDist.Name = "colCumulativeDist";
            this.colCumulativeDist.Visible = true;
            this.colCumulativeDist.VisibleIndex = 5;
            this.colCumulativeDist.Width = 46;
            // 
            // colAzimuth
            // 
            this.colAzimuth.AppearanceCell.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.colAzimuth.AppearanceCell.BackColor2 = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.colAzimuth.AppearanceCell.Options.UseBackColor = true;
            this.colAzimuth.Caption = "Azimuth";
            this.colAzimuth.ColumnEdit = this.repositoryItemTextEdit1;
            this.colAzimuth.FieldName = "Azimuth";
            this.colAzimuth.Name = "colAzimuth";
            this.colAzimuth.Visible = true;
            this.colAzimuth.VisibleIndex = 6;
            this.colAzimuth.Width = 46;
            // 
            // colSlope
            // 
            this.colSlope.Caption = "Slope";
            this.colSlope.ColumnEdit = this.repositoryItemTextEdit1;
            this.colSlope.FieldName = "Slope";
            this.colSlope.Name = "colSlope";
            this.colSlope.Visible = true;
            this.colSlope.VisibleIndex = 7;
            this.colSlope.Width = 46;
            // 
            // colTapeError
            // 
            this.colTapeError.Caption = "Tape Error";
            this.colTapeError.ColumnEdit = this.repositoryItemTextEdit1;
            this.colTapeError.FieldName = "TapeError";
            this.colTapeError.Name = "colTapeError";
            this.colTapeError.Visible = true;
            this.colTapeError.VisibleIndex = 8;
            this.colTapeError.Width = 46;
            // 
            // colPlainX
            // 
            this.colPlainX.Caption = "Local E";
            this.colPlainX.ColumnEdit = this.repositoryItemTextEdit1;
            this.colPlainX.FieldName = "LocalEasting";
            this.colPlainX.Name = "colPlainX";
            this.colPlainX.OptionsColumn.AllowEdit = false;
            this.colPlainX.OptionsColumn.AllowFocus = false;
            this.colPlainX.Visible = true;
            this.colPlainX.VisibleIndex = 9;
            this.colPlainX.Width = 46;
            // 
            // colPlainY
            // 
            this.colPlainY.Caption = "Local N";
            this.colPlainY.ColumnEdit = this.repositoryItemTextEdit1;
            this.colPlainY.FieldName = "LocalNorthing";
            this.colPlainY.Name = "colPlainY";
            this.colPlainY.OptionsColumn.AllowEdit = false;
            this.colPlainY.OptionsColumn.AllowFocus = false;
            this.colPlainY.Visible = true;
            this.colPlainY.VisibleIndex = 10;
            this.colPlainY.Width = 46;
            // 
            // colPlainZ
            // 
            this.colPlainZ.Caption = "Local RL";
            this.colPlainZ.ColumnEdit = this.repositoryItemTextEdit1;
            this.colPlainZ.FieldName = "LocalRL";
            this.colPlainZ.Name = "colPlainZ";
            this.colPlainZ.OptionsColumn.AllowEdit = false;
            this.colPlainZ.OptionsColumn.AllowFocus = false;
            this.colPlainZ.Visible = true;
            this.colPlainZ.VisibleIndex = 11;
            this.colPlainZ.Width = 50;
            // 
            // colHeight
            // 
            this.colHeight.Caption = "Height";
            this.colHeight.FieldName = "Height";
            this.colHeight.Name = "colHeight";
            // 
            // panel3
            // 
            this.panel3.AutoSize = true;
            this.panel3.Controls.Add(this.btnOK);
            this.panel3.Controls.Add(this.chkShowHeight);
            this.panel3.Controls.Add(this.btnPrint);
            this.panel3.Controls.Add(this.label5);
            this.panel3.Controls.Add(this.cmbLayer);
            this.panel3.Controls.Add(this.cmbMeasureFrom);
            this.panel3.Controls.Add(this.btnEndJoinPeg);
            this.panel3.Controls.Add(this.chkCheckError);
            this.panel3.Controls.Add(this.chkComments);
            this.panel3.Controls.Add(this.btnCalculate);
            this.panel3.Controls.Add(this.dateTimeJob);
            this.panel3.Controls.Add(this.label18);
            this.panel3.Controls.Add(this.txtSurveyor);
            this.panel3.Controls.Add(this.label19);
            this.panel3.Controls.Add(this.tableLayoutPanel1);
            this.panel3.Controls.Add(this.button1);
            this.panel3.Controls.Add(this.label4);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 0);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(777, 185);
            this.panel3.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnOK.AutoSize = true;
            this.btnOK.Image = ImageResources.GetBitmap72();
            this.btnOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOK.Location = new System.Drawing.Point(446, 4);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(70, 23);
            this.btnOK.TabIndex = 37;
            this.btnOK.Text = "     &Save";
            this.btnOK.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btnOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // chkShowHeight
            // 
            this.chkShowHeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkShowHeight.AutoSize = true;
            this.chkShowHeight.Location = new System.Drawing.Point(354, 163);
            this.chkShowHeight.Name = "chkShowHeight";
            this.chkShowHeight.Size = new System.Drawing.Size(90, 17);
            this.chkShowHeight.TabIndex = 36;
            this.chkShowHeight.Text = "Show Height";
            this.chkShowHeight.UseVisualStyleBackColor = true;
            this.chkShowHeight.CheckedChanged += new System.EventHandler(this.chkShowHeight_CheckedChanged);
            // 
            // btnPrint
            // 
            this.btnPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnPrint.AutoSize = true;
            this.btnPrint.Image = ImageResources.GetBitmap76();
            this.btnPrint.Location = new System.Drawing.Point(648, 3);
            this.btnPrint.Name = "btnPrint";
            this.btnPrint.Size = new System.Drawing.Size(60, 23);
            this.btnPrint.TabIndex = 35;
            this.btnPrint.Text = "     &Print";
            this.btnPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnPrint.UseVisualStyleBackColor = true;
            this.btnPrint.Click += new System.EventHandler(this.btnPrint_Click);
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(3, 32);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(36, 13);
            this.label5.TabIndex = 34;
            this.label5.Text = "Layer:";
            // 
            // cmbLayer
            // 
            this.cmbLayer.DisplayMember = "Name";
            this.cmbLayer.FormattingEnabled = true;
            this.cmbLayer.Location = new System.Drawing.Point(45, 29);
            this.cmbLayer.Name = "cmbLayer";
            this.cmbLayer.Size = new System.Drawing.Size(171, 21);
            this.cmbLayer.TabIndex = 33;
            // 
            // cmbMeasureFrom
            // 
            this.cmbMeasureFrom.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmbMeasureFrom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbMeasureFrom.FormattingEnabled = true;
            this.cmbMeasureFrom.Items.AddRange(new object[] {
            "Job",
            "Start of Job",
            "Closest Survey"});
            this.cmbMeasureFrom.Location = new System.Drawing.Point(3, 161);
            this.cmbMeasureFrom.Name = "cmbMeasureFrom";
            this.cmbMeasureFrom.Size = new System.Drawing.Size(121, 21);
            this.cmbMeasureFrom.TabIndex = 13;
            this.cmbMeasureFrom.SelectedIndexChanged += new System.EventHandler(this.cmbMeasureFrom_SelectedIndexChanged);
            // 
            // btnEndJoinPeg
            // 
            this.btnEndJoinPeg.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEndJoinPeg.AutoSize = true;
            this.btnEndJoinPeg.Image = ImageResources.GetBitmap78();
            this.btnEndJoinPeg.Location = new System.Drawing.Point(584, 3);
            this.btnEndJoinPeg.Name = "btnEndJoinPeg";
            this.btnEndJoinPeg.Size = new System.Drawing.Size(62, 23);
            this.btnEndJoinPeg.TabIndex = 11;
            this.btnEndJoinPeg.Text = "Closing Peg";
            this.btnEndJoinPeg.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnEndJoinPeg.UseVisualStyleBackColor = true;
            this.btnEndJoinPeg.Click += new System.EventHandler(this.btnEndJoinPeg_Click);
            // 
            // chkCheckError
            // 
            this.chkCheckError.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkCheckError.AutoSize = true;
            this.chkCheckError.Location = new System.Drawing.Point(235, 163);
            this.chkCheckError.Name = "chkCheckError";
            this.chkCheckError.Size = new System.Drawing.Size(112, 17);
            this.chkCheckError.TabIndex = 15;
            this.chkCheckError.Text = "Show Check Error";
            this.chkCheckError.UseVisualStyleBackColor = true;
            this.chkCheckError.CheckedChanged += new System.EventHandler(this.chkCheckError_CheckedChanged);
            // 
            // chkComments
            // 
            this.chkComments.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.chkComments.AutoSize = true;
            this.chkComments.Location = new System.Drawing.Point(132, 163);
            this.chkComments.Name = "chkComments";
            this.chkComments.Size = new System.Drawing.Size(97, 17);
            this.chkComments.TabIndex = 14;
            this.chkComments.Text = "Show Comment";
            this.chkComments.UseVisualStyleBackColor = true;
            this.chkComments.CheckedChanged += new System.EventHandler(this.chkComments_CheckedChanged);
            // 
            // btnCalculate
            // 
            this.btnCalculate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCalculate.AutoSize = true;
            this.btnCalculate.Image = ImageResources.GetBitmap89();
            this.btnCalculate.Location = new System.Drawing.Point(516, 3);
            this.btnCalculate.Name = "btnCalculate";
            this.btnCalculate.Size = new System.Drawing.Size(66, 23);
            this.btnCalculate.TabIndex = 12;
            this.btnCalculate.Text = "     &Check";
            this.btnCalculate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnCalculate.UseVisualStyleBackColor = true;
            this.btnCalculate.Click += new System.EventHandler(this.btnCalculate_Click);
            // 
            // dateTimeJob
            // 
            this.dateTimeJob.Location = new System.Drawing.Point(261, 29);
            this.dateTimeJob.Name = "dateTimeJob";
            this.dateTimeJob.Size = new System.Drawing.Size(196, 20);
            this.dateTimeJob.TabIndex = 6;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(222, 32);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(33, 13);
            this.label18.TabIndex = 5;
            this.label18.Text = "Date:";
            // 
            // txtSurveyor
            // 
            this.txtSurveyor.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSurveyor.Location = new System.Drawing.Point(127, 4);
            this.txtSurveyor.Name = "txtSurveyor";
            this.txtSurveyor.ReadOnly = true;
            this.txtSurveyor.Size = new System.Drawing.Size(313, 20);
            this.txtSurveyor.TabIndex = 4;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(71, 7);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(52, 13);
            this.label19.TabIndex = 3;
            this.label19.Text = "Surveyor:";
            // 
            // tableLayoutPanel1
            // 
            this.tableLayoutPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanel1.ColumnCount = 7;
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.numEndJoinZ, 6, 2);
            this.tableLayoutPanel1.Controls.Add(this.numEndJoinY, 5, 2);
            this.tableLayoutPanel1.Controls.Add(this.numEndJoinX, 4, 2);
            this.tableLayoutPanel1.Controls.Add(this.numEndZ, 6, 1);
            this.tableLayoutPanel1.Controls.Add(this.numEndY, 5, 1);
            this.tableLayoutPanel1.Controls.Add(this.numEndX, 4, 1);
            this.tableLayoutPanel1.Controls.Add(this.numEndJoinTape, 3, 1);
            this.tableLayoutPanel1.Controls.Add(this.label15, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label9, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.label10, 0, 2);
            this.tableLayoutPanel1.Controls.Add(this.numEndTape, 3, 2);
            this.tableLayoutPanel1.Controls.Add(this.label8, 3, 0);
            this.tableLayoutPanel1.Controls.Add(this.label7, 4, 0);
            this.tableLayoutPanel1.Controls.Add(this.label16, 5, 0);
            this.tableLayoutPanel1.Controls.Add(this.label17, 6, 0);
            this.tableLayoutPanel1.Controls.Add(this.txtEndTapeJoinPeg, 1, 2);
            this.tableLayoutPanel1.Controls.Add(this.txtEndXYZJoinPeg, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkSelectStart, 2, 1);
            this.tableLayoutPanel1.Controls.Add(this.chkSelectEnd, 2, 2);
            this.tableLayoutPanel1.Controls.Add(this.label1, 2, 0);
            this.tableLayoutPanel1.Location = new System.Drawing.Point(6, 52);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 4;
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(771, 105);
            this.tableLayoutPanel1.TabIndex = 9;
            // 
            // numEndJoinZ
            // 
            this.numEndJoinZ.DecimalPlaces = 3;
            this.numEndJoinZ.Location = new System.Drawing.Point(475, 42);
            this.numEndJoinZ.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numEndJoinZ.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numEndJoinZ.Name = "numEndJoinZ";
            this.numEndJoinZ.Size = new System.Drawing.Size(76, 20);
            this.numEndJoinZ.TabIndex = 19;
            // 
            // numEndJoinY
            // 
            this.numEndJoinY.DecimalPlaces = 3;
            this.numEndJoinY.Location = new System.Drawing.Point(393, 42);
            this.numEndJoinY.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numEndJoinY.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numEndJoinY.Name = "numEndJoinY";
            this.numEndJoinY.Size = new System.Drawing.Size(76, 20);
            this.numEndJoinY.TabIndex = 18;
            // 
            // numEndJoinX
            // 
            this.numEndJoinX.DecimalPlaces = 3;
            this.numEndJoinX.Location = new System.Drawing.Point(311, 42);
            this.numEndJoinX.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numEndJoinX.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numEndJoinX.Name = "numEndJoinX";
            this.numEndJoinX.Size = new System.Drawing.Size(76, 20);
            this.numEndJoinX.TabIndex = 17;
            // 
            // numEndZ
            // 
            this.numEndZ.DecimalPlaces = 3;
            this.numEndZ.Location = new System.Drawing.Point(475, 16);
            this.numEndZ.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numEndZ.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numEndZ.Name = "numEndZ";
            this.numEndZ.Size = new System.Drawing.Size(76, 20);
            this.numEndZ.TabIndex = 12;
            // 
            // numEndY
            // 
            this.numEndY.DecimalPlaces = 3;
            this.numEndY.Location = new System.Drawing.Point(393, 16);
            this.numEndY.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numEndY.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numEndY.Name = "numEndY";
            this.numEndY.Size = new System.Drawing.Size(76, 20);
            this.numEndY.TabIndex = 11;
            // 
            // numEndX
            // 
            this.numEndX.DecimalPlaces = 3;
            this.numEndX.Location = new System.Drawing.Point(311, 16);
            this.numEndX.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numEndX.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numEndX.Name = "numEndX";
            this.numEndX.Size = new System.Drawing.Size(76, 20);
            this.numEndX.TabIndex = 10;
            // 
            // numEndJoinTape
            // 
            this.numEndJoinTape.DecimalPlaces = 3;
            this.numEndJoinTape.Location = new System.Drawing.Point(229, 16);
            this.numEndJoinTape.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numEndJoinTape.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numEndJoinTape.Name = "numEndJoinTape";
            this.numEndJoinTape.Size = new System.Drawing.Size(76, 20);
            this.numEndJoinTape.TabIndex = 9;
            this.numEndJoinTape.ValueChanged += new System.EventHandler(this.Control_ValueChanged);
            this.numEndJoinTape.Leave += new System.EventHandler(this.numEndJoinTape_Leave);
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(41, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(55, 13);
            this.label15.TabIndex = 0;
            this.label15.Text = "End Points:";
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label9.Location = new System.Drawing.Point(3, 13);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(32, 26);
            this.label9.TabIndex = 6;
            this.label9.Text = "XYZ:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label10.Location = new System.Drawing.Point(3, 39);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(32, 26);
            this.label10.TabIndex = 13;
            this.label10.Text = "Tape:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numEndTape
            // 
            this.numEndTape.DecimalPlaces = 3;
            this.numEndTape.Location = new System.Drawing.Point(229, 42);
            this.numEndTape.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numEndTape.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numEndTape.Name = "numEndTape";
            this.numEndTape.Size = new System.Drawing.Size(76, 20);
            this.numEndTape.TabIndex = 16;
            this.numEndTape.ValueChanged += new System.EventHandler(this.numEndTape_ValueChanged);
            this.numEndTape.Leave += new System.EventHandler(this.numEndTape_Leave);
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(229, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(72, 13);
            this.label8.TabIndex = 2;
            this.label8.Text = "Job Points:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(311, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(14, 13);
            this.label7.TabIndex = 3;
            this.label7.Text = "X";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(393, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(14, 13);
            this.label16.TabIndex = 4;
            this.label16.Text = "Y";
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(475, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(14, 13);
            this.label17.TabIndex = 5;
            this.label17.Text = "Z";
            // 
            // txtEndTapeJoinPeg
            // 
            this.txtEndTapeJoinPeg.Location = new System.Drawing.Point(41, 42);
            this.txtEndTapeJoinPeg.Name = "txtEndTapeJoinPeg";
            this.txtEndTapeJoinPeg.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtEndTapeJoinPeg.Size = new System.Drawing.Size(148, 20);
            this.txtEndTapeJoinPeg.TabIndex = 14;
            this.txtEndTapeJoinPeg.Leave += new System.EventHandler(this.txtEndTapeJoinPeg_Leave);
            // 
            // txtEndXYZJoinPeg
            // 
            this.txtEndXYZJoinPeg.Location = new System.Drawing.Point(41, 16);
            this.txtEndXYZJoinPeg.Name = "txtEndXYZJoinPeg";
            this.txtEndXYZJoinPeg.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.txtEndXYZJoinPeg.Size = new System.Drawing.Size(148, 20);
            this.txtEndXYZJoinPeg.TabIndex = 7;
            this.txtEndXYZJoinPeg.Leave += new System.EventHandler(this.txtEndXYZJoinPeg_Leave);
            // 
            // chkSelectStart
            // 
            this.chkSelectStart.AutoSize = true;
            this.chkSelectStart.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkSelectStart.Location = new System.Drawing.Point(195, 16);
            this.chkSelectStart.Name = "chkSelectStart";
            this.chkSelectStart.Size = new System.Drawing.Size(15, 14);
            this.chkSelectStart.TabIndex = 8;
            this.chkSelectStart.UseVisualStyleBackColor = true;
            this.chkSelectStart.CheckedChanged += new System.EventHandler(this.chkSelectStart_CheckedChanged);
            // 
            // chkSelectEnd
            // 
            this.chkSelectEnd.AutoSize = true;
            this.chkSelectEnd.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.chkSelectEnd.Location = new System.Drawing.Point(195, 42);
            this.chkSelectEnd.Name = "chkSelectEnd";
            this.chkSelectEnd.Size = new System.Drawing.Size(15, 14);
            this.chkSelectEnd.TabIndex = 15;
            this.chkSelectEnd.UseVisualStyleBackColor = true;
            this.chkSelectEnd.CheckedChanged += new System.EventHandler(this.chkSelectEnd_CheckedChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(195, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(28, 13);
            this.label1.TabIndex = 1;
            this.label1.Text = "Pick:";
            // 
            // button1
            // 
            this.button1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.button1.AutoSize = true;
            this.button1.Image = ImageResources.GetBitmap34();
            this.button1.Location = new System.Drawing.Point(714, 3);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(60, 23);
            this.button1.TabIndex = 10;
            this.button1.Text = StringTable.ip(-1571686244);
            this.button1.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font(StringTable.ip(-1571686377), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label4.Location = new System.Drawing.Point(3, 7);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(62, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = StringTable.ip(-1571703268);
            // 
            // printingSystem1
            // 
            this.printingSystem1.Links.AddRange(new object[] {
            this.printableComponentLink1});
            // 
            // printableComponentLink1
            // 
            this.printableComponentLink1.Component = this.gridControl1;
            this.printableComponentLink1.PrintingSystemBase = this.printingSystem1;
            // 
            // tabControl1
            // 
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 185);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedTabPage = this.tabPage1;
            this.tabControl1.Size = new System.Drawing.Size(777, 258);
            this.tabControl1.TabIndex = 2;
            this.tabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPage1,
            this.tabPage2});
            // 
            // tabPage1
            // 
            this.tabPage1.Controls.Add(this.gridControl1);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Size = new System.Drawing.Size(775, 233);
            this.tabPage1.Text = "Offset Data";
            // 
            // tabPage2
            // 
            this.tabPage2.Controls.Add(this.txtComments);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Size = new System.Drawing.Size(775, 233);
            this.tabPage2.Text = "Comments";
            // 
            // txtComments
            // 
            this.txtComments.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtComments.Location = new System.Drawing.Point(0, 0);
            this.txtComments.Multiline = true;
            this.txtComments.Name = "txtComments";
            this.txtComments.Size = new System.Drawing.Size(775, 233);
            this.txtComments.TabIndex = 0;
            this.txtComments.TextChanged += new System.EventHandler(this.txtComments_TextChanged);
            // 
            // ucOffsets
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.panel3);
            this.Name = "ucOffsets";
            this.Size = new System.Drawing.Size(777, 443);
            this.Load += new System.EventHandler(this.ucJob_Load);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numEndJoinZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndJoinY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndJoinX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndJoinTape)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numEndTape)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEndTapeJoinPeg.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.txtEndXYZJoinPeg.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tabControl1)).EndInit();
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

	}
}
