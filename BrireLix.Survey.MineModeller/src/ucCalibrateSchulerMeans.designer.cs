namespace BrireLix.Survey.MineModeller
{
    partial class ucCalibrateSchulerMeans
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
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.btnReport = new System.Windows.Forms.Button();
            this.editStdDev = new DegreeTextBox();
            this.editAzimuthIndicatedNorth = new DegreeTextBox();
            this.label1L = new System.Windows.Forms.Label();
            this.editMeridianConvergence = new DegreeTextBox();
            this.label2L = new System.Windows.Forms.Label();
            this.editBearingIndicatedNorth = new DegreeTextBox();
            this.label3L = new System.Windows.Forms.Label();
            this.editAngleToNorth = new DegreeTextBox();
            this.label4L = new System.Windows.Forms.Label();
            this.editMeanAngleToReference = new DegreeTextBox();
            this.label5L = new System.Windows.Forms.Label();
            this.btnClear = new System.Windows.Forms.Button();
            this.chkDMS = new System.Windows.Forms.CheckBox();
            this.labelJobName = new System.Windows.Forms.Label();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnLoad = new System.Windows.Forms.Button();
            this.btnExport = new System.Windows.Forms.Button();
            this.pnlTop = new System.Windows.Forms.Panel();
            this.panel1 = new System.Windows.Forms.Panel();
            this.commonCtrl = new BrireLix.Survey.MineModeller.ucGyroCommon();
            this.dtTaken = new System.Windows.Forms.DateTimePicker();
            this.gridControl = new DevExpress.XtraGrid.GridControl();
            this.gridContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.mnuInsertItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mnuDeleteItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colIndex = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAzimuthGyroIndicatedNorth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colBearingGyroIndicatedNorth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colMeanGyroAngleToReference = new DevExpress.XtraGrid.Columns.GridColumn();
            this.colAngleToNorth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColBearingIndicatedNorthDMS = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColBearingGyroIndicatedNorthDMS = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColAngleToNorthDMS = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridColMeanAngleToReferenceDMS = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
            this.pnlBottom.SuspendLayout();
            this.pnlTop.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
            this.gridContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.btnReport);
            this.pnlBottom.Controls.Add(this.editStdDev);
            this.pnlBottom.Controls.Add(this.editAzimuthIndicatedNorth);
            this.pnlBottom.Controls.Add(this.label1L);
            this.pnlBottom.Controls.Add(this.editMeridianConvergence);
            this.pnlBottom.Controls.Add(this.label2L);
            this.pnlBottom.Controls.Add(this.editBearingIndicatedNorth);
            this.pnlBottom.Controls.Add(this.label3L);
            this.pnlBottom.Controls.Add(this.editAngleToNorth);
            this.pnlBottom.Controls.Add(this.label4L);
            this.pnlBottom.Controls.Add(this.editMeanAngleToReference);
            this.pnlBottom.Controls.Add(this.label5L);
            this.pnlBottom.Controls.Add(this.btnClear);
            this.pnlBottom.Controls.Add(this.chkDMS);
            this.pnlBottom.Controls.Add(this.labelJobName);
            this.pnlBottom.Controls.Add(this.btnSave);
            this.pnlBottom.Controls.Add(this.btnLoad);
            this.pnlBottom.Controls.Add(this.btnExport);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 286);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(597, 147);
            this.pnlBottom.TabIndex = 1;
            // 
            // btnReport
            // 
            this.btnReport.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.btnReport.Image = ImageResources.GetBitmap67();
            this.btnReport.Location = new System.Drawing.Point(145, 120);
            this.btnReport.Name = "btnReport";
            this.btnReport.Size = new System.Drawing.Size(65, 24);
            this.btnReport.TabIndex = 5;
            this.btnReport.Text = "Print";
            this.btnReport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnReport.UseVisualStyleBackColor = true;
            this.btnReport.Click += new System.EventHandler(this.OnReport);
            // 
            // editStdDev
            // 
            this.editStdDev.SetAllowNegative(true);
            this.editStdDev.SetNumberFormat("0.0000");
            this.editStdDev.Location = new System.Drawing.Point(178, 5);
            this.editStdDev.Name = "editStdDev";
            this.editStdDev.ReadOnly = true;
            this.editStdDev.Size = new System.Drawing.Size(114, 20);
            this.editStdDev.TabIndex = 43;
            this.editStdDev.TabStop = false;
            this.editStdDev.SetUseDms(true);
            this.editStdDev.SetValue(null);
            // 
            // editAzimuthIndicatedNorth
            // 
            this.editAzimuthIndicatedNorth.SetAllowNegative(true);
            this.editAzimuthIndicatedNorth.SetNumberFormat("0.0000");
            this.editAzimuthIndicatedNorth.Location = new System.Drawing.Point(467, 59);
            this.editAzimuthIndicatedNorth.Name = "editAzimuthIndicatedNorth";
            this.editAzimuthIndicatedNorth.ReadOnly = true;
            this.editAzimuthIndicatedNorth.Size = new System.Drawing.Size(114, 20);
            this.editAzimuthIndicatedNorth.TabIndex = 27;
            this.editAzimuthIndicatedNorth.TabStop = false;
            this.editAzimuthIndicatedNorth.SetUseDms(true);
            this.editAzimuthIndicatedNorth.SetValue(null);
            // 
            // label1L
            // 
            this.label1L.AutoSize = true;
            this.label1L.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1L.Location = new System.Drawing.Point(303, 62);
            this.label1L.Name = "label1L";
            this.label1L.Size = new System.Drawing.Size(160, 13);
            this.label1L.TabIndex = 26;
            this.label1L.Text = "Raw Azimuth Gyro Indicated North";
            // 
            // editMeridianConvergence
            // 
            this.editMeridianConvergence.SetAllowNegative(true);
            this.editMeridianConvergence.SetNumberFormat("0.0000");
            this.editMeridianConvergence.Location = new System.Drawing.Point(467, 33);
            this.editMeridianConvergence.Name = "editMeridianConvergence";
            this.editMeridianConvergence.ReadOnly = true;
            this.editMeridianConvergence.Size = new System.Drawing.Size(114, 20);
            this.editMeridianConvergence.TabIndex = 25;
            this.editMeridianConvergence.TabStop = false;
            this.editMeridianConvergence.SetUseDms(true);
            this.editMeridianConvergence.SetValue(null);
            // 
            // label2L
            // 
            this.label2L.AutoSize = true;
            this.label2L.Location = new System.Drawing.Point(303, 36);
            this.label2L.Name = "label2L";
            this.label2L.Size = new System.Drawing.Size(117, 13);
            this.label2L.TabIndex = 24;
            this.label2L.Text = "Meridian Convergence";
            // 
            // editBearingIndicatedNorth
            // 
            this.editBearingIndicatedNorth.SetAllowNegative(true);
            this.editBearingIndicatedNorth.SetNumberFormat("0.0000");
            this.editBearingIndicatedNorth.Location = new System.Drawing.Point(467, 7);
            this.editBearingIndicatedNorth.Name = "editBearingIndicatedNorth";
            this.editBearingIndicatedNorth.ReadOnly = true;
            this.editBearingIndicatedNorth.Size = new System.Drawing.Size(114, 20);
            this.editBearingIndicatedNorth.TabIndex = 23;
            this.editBearingIndicatedNorth.TabStop = false;
            this.editBearingIndicatedNorth.SetUseDms(true);
            this.editBearingIndicatedNorth.SetValue(null);
            // 
            // label3L
            // 
            this.label3L.AutoSize = true;
            this.label3L.Location = new System.Drawing.Point(303, 10);
            this.label3L.Name = "label3L";
            this.label3L.Size = new System.Drawing.Size(159, 13);
            this.label3L.TabIndex = 22;
            this.label3L.Text = "Raw Bearing Indicated North";
            // 
            // editAngleToNorth
            // 
            this.editAngleToNorth.SetAllowNegative(true);
            this.editAngleToNorth.SetNumberFormat("0.0000");
            this.editAngleToNorth.Location = new System.Drawing.Point(178, 60);
            this.editAngleToNorth.Name = "editAngleToNorth";
            this.editAngleToNorth.ReadOnly = true;
            this.editAngleToNorth.Size = new System.Drawing.Size(114, 20);
            this.editAngleToNorth.TabIndex = 19;
            this.editAngleToNorth.TabStop = false;
            this.editAngleToNorth.SetUseDms(true);
            this.editAngleToNorth.SetValue(null);
            // 
            // label4L
            // 
            this.label4L.AutoSize = true;
            this.label4L.Location = new System.Drawing.Point(14, 63);
            this.label4L.Name = "label4L";
            this.label4L.Size = new System.Drawing.Size(157, 13);
            this.label4L.TabIndex = 18;
            this.label4L.Text = "Indicated Gyro Angle to None";
            // 
            // editMeanAngleToReference
            // 
            this.editMeanAngleToReference.SetAllowNegative(true);
            this.editMeanAngleToReference.SetNumberFormat("0.0000");
            this.editMeanAngleToReference.Location = new System.Drawing.Point(178, 34);
            this.editMeanAngleToReference.Name = "editMeanAngleToReference";
            this.editMeanAngleToReference.ReadOnly = true;
            this.editMeanAngleToReference.Size = new System.Drawing.Size(114, 20);
            this.editMeanAngleToReference.TabIndex = 17;
            this.editMeanAngleToReference.TabStop = false;
            this.editMeanAngleToReference.SetUseDms(true);
            this.editMeanAngleToReference.SetValue(null);
            // 
            // label5L
            // 
            this.label5L.AutoSize = true;
            this.label5L.Location = new System.Drawing.Point(14, 34);
            this.label5L.Name = "label5L";
            this.label5L.Size = new System.Drawing.Size(101, 13);
            this.label5L.TabIndex = 16;
            this.label5L.Text = "Mean Angle to None";
            // 
            // btnClear
            // 
            this.btnClear.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnClear.Image = ImageResources.GetBitmap15();
            this.btnClear.Location = new System.Drawing.Point(287, 120);
            this.btnClear.Name = "btnClear";
            this.btnClear.Size = new System.Drawing.Size(65, 24);
            this.btnClear.TabIndex = 7;
            this.btnClear.Text = "Delete All";
            this.btnClear.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnClear.UseVisualStyleBackColor = true;
            this.btnClear.Click += new System.EventHandler(this.OnClear);
            // 
            // chkDMS
            // 
            this.chkDMS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.chkDMS.AutoSize = true;
            this.chkDMS.Checked = true;
            this.chkDMS.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkDMS.Location = new System.Drawing.Point(544, 116);
            this.chkDMS.Name = "chkDMS";
            this.chkDMS.Size = new System.Drawing.Size(50, 17);
            this.chkDMS.TabIndex = 7;
            this.chkDMS.Text = "DMS";
            this.chkDMS.UseVisualStyleBackColor = true;
            this.chkDMS.CheckedChanged += new System.EventHandler(this.viewStyleCheckedChanged);
            // 
            // labelJobName
            // 
            this.labelJobName.AutoSize = true;
            this.labelJobName.Location = new System.Drawing.Point(14, 8);
            this.labelJobName.Name = "labelJobName";
            this.labelJobName.Size = new System.Drawing.Size(158, 13);
            this.labelJobName.TabIndex = 13;
            this.labelJobName.Text = "Standard Deviation to Reference";
            // 
            // btnSave
            // 
            this.btnSave.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnSave.Image = ImageResources.GetBitmap78();
            this.btnSave.Location = new System.Drawing.Point(74, 120);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(65, 24);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "Save";
            this.btnSave.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.OnSaveXML);
            // 
            // btnLoad
            // 
            this.btnLoad.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnLoad.Image = ImageResources.GetBitmap76();
            this.btnLoad.Location = new System.Drawing.Point(216, 120);
            this.btnLoad.Name = "btnLoad";
            this.btnLoad.Size = new System.Drawing.Size(65, 24);
            this.btnLoad.TabIndex = 6;
            this.btnLoad.Text = "Load";
            this.btnLoad.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnLoad.UseVisualStyleBackColor = true;
            this.btnLoad.Click += new System.EventHandler(this.OnLoad);
            // 
            // btnExport
            // 
            this.btnExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnExport.Image = ImageResources.GetBitmap34();
            this.btnExport.Location = new System.Drawing.Point(3, 120);
            this.btnExport.Name = "btnExport";
            this.btnExport.Size = new System.Drawing.Size(65, 24);
            this.btnExport.TabIndex = 3;
            this.btnExport.Text = "Export";
            this.btnExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnExport.UseVisualStyleBackColor = true;
            this.btnExport.Click += new System.EventHandler(this.closeButton_Click);
            // 
            // pnlTop
            // 
            this.pnlTop.Controls.Add(this.panel1);
            this.pnlTop.Controls.Add(this.dtTaken);
            this.pnlTop.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTop.Location = new System.Drawing.Point(0, 0);
            this.pnlTop.Name = "pnlTop";
            this.pnlTop.Size = new System.Drawing.Size(597, 189);
            this.pnlTop.TabIndex = 0;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.commonCtrl);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(597, 190);
            this.panel1.TabIndex = 0;
            // 
            // commonCtrl
            // 
            this.commonCtrl.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.commonCtrl.DMS = true;
            this.commonCtrl.EditContainer = null;
            this.commonCtrl.Job = null;
            this.commonCtrl.Location = new System.Drawing.Point(3, 3);
            this.commonCtrl.Name = "commonCtrl";
            this.commonCtrl.Size = new System.Drawing.Size(591, 187);
            this.commonCtrl.TabIndex = 0;
            // 
            // dtTaken
            // 
            this.dtTaken.CustomFormat = "dd/MM/yyyy hh:mm";
            this.dtTaken.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtTaken.Location = new System.Drawing.Point(64, 33);
            this.dtTaken.Name = "dtTaken";
            this.dtTaken.Size = new System.Drawing.Size(196, 20);
            this.dtTaken.TabIndex = 6;
            // 
            // gridControl
            // 
            this.gridControl.ContextMenuStrip = this.gridContextMenuStrip;
            this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridControl.Location = new System.Drawing.Point(0, 189);
            this.gridControl.MainView = this.gridView;
            this.gridControl.Name = "gridControl";
            this.gridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
            this.gridControl.Size = new System.Drawing.Size(597, 97);
            this.gridControl.TabIndex = 1;
            this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView});
            // 
            // gridContextMenuStrip
            // 
            this.gridContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuInsertItem,
            this.mnuDeleteItem});
            this.gridContextMenuStrip.Name = "gridContextMenuStrip";
            this.gridContextMenuStrip.Size = new System.Drawing.Size(108, 48);
            // 
            // mnuInsertItem
            // 
            this.mnuInsertItem.Image = ImageResources.GetBitmap27();
            this.mnuInsertItem.Name = "mnuInsertItem";
            this.mnuInsertItem.Size = new System.Drawing.Size(107, 22);
            this.mnuInsertItem.Text = "Insert";
            this.mnuInsertItem.Click += new System.EventHandler(this.OnInsertItem);
            // 
            // mnuDeleteItem
            // 
            this.mnuDeleteItem.Image = ImageResources.GetBitmap80();
            this.mnuDeleteItem.Name = "mnuDeleteItem";
            this.mnuDeleteItem.Size = new System.Drawing.Size(107, 22);
            this.mnuDeleteItem.Text = "Delete";
            this.mnuDeleteItem.Click += new System.EventHandler(this.OnDeleteItem);
            // 
            // gridView
            // 
            this.gridView.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(255)))), ((int)(((byte)(192)))));
            this.gridView.Appearance.EvenRow.Options.UseBackColor = true;
            this.gridView.Appearance.Row.Font = new System.Drawing.Font("Microsoft Sans Serif", 8F);
            this.gridView.Appearance.Row.Options.UseFont = true;
            this.gridView.Appearance.ViewCaption.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(128)))));
            this.gridView.Appearance.ViewCaption.ForeColor = System.Drawing.Color.Black;
            this.gridView.Appearance.ViewCaption.Options.UseBackColor = true;
            this.gridView.Appearance.ViewCaption.Options.UseForeColor = true;
            this.gridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colIndex,
            this.colAzimuthGyroIndicatedNorth,
            this.colBearingGyroIndicatedNorth,
            this.colMeanGyroAngleToReference,
            this.colAngleToNorth,
            this.gridColBearingIndicatedNorthDMS,
            this.gridColBearingGyroIndicatedNorthDMS,
            this.gridColAngleToNorthDMS,
            this.gridColMeanAngleToReferenceDMS});
            this.gridView.GridControl = this.gridControl;
            this.gridView.Name = "gridView";
            this.gridView.OptionsBehavior.AllowPartialRedrawOnScrolling = false;
            this.gridView.OptionsCustomization.AllowColumnMoving = false;
            this.gridView.OptionsCustomization.AllowFilter = false;
            this.gridView.OptionsCustomization.AllowGroup = false;
            this.gridView.OptionsCustomization.AllowSort = false;
            this.gridView.OptionsFilter.AllowColumnMRUFilterList = false;
            this.gridView.OptionsFilter.AllowFilterEditor = false;
            this.gridView.OptionsFilter.AllowMRUFilterList = false;
            this.gridView.OptionsView.EnableAppearanceEvenRow = true;
            this.gridView.OptionsView.EnableAppearanceOddRow = true;
            this.gridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView.OptionsView.ShowGroupPanel = false;
            this.gridView.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.OnGridViewCellValueChanged);
            // 
            // colIndex
            // 
            this.colIndex.Caption = "#";
            this.colIndex.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.colIndex.FieldName = "Number";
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
            // colAzimuthGyroIndicatedNorth
            // 
            this.colAzimuthGyroIndicatedNorth.Caption = "West";
            this.colAzimuthGyroIndicatedNorth.DisplayFormat.FormatString = "0.0000";
            this.colAzimuthGyroIndicatedNorth.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colAzimuthGyroIndicatedNorth.FieldName = "West";
            this.colAzimuthGyroIndicatedNorth.Name = "colAzimuthGyroIndicatedNorth";
            this.colAzimuthGyroIndicatedNorth.Visible = true;
            this.colAzimuthGyroIndicatedNorth.VisibleIndex = 1;
            // 
            // colBearingGyroIndicatedNorth
            // 
            this.colBearingGyroIndicatedNorth.Caption = "East";
            this.colBearingGyroIndicatedNorth.DisplayFormat.FormatString = "0.0000";
            this.colBearingGyroIndicatedNorth.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colBearingGyroIndicatedNorth.FieldName = "East";
            this.colBearingGyroIndicatedNorth.Name = "colBearingGyroIndicatedNorth";
            this.colBearingGyroIndicatedNorth.Visible = true;
            this.colBearingGyroIndicatedNorth.VisibleIndex = 2;
            // 
            // colMeanGyroAngleToReference
            // 
            this.colMeanGyroAngleToReference.Caption = "Mean Left";
            this.colMeanGyroAngleToReference.DisplayFormat.FormatString = "0.0000";
            this.colMeanGyroAngleToReference.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colMeanGyroAngleToReference.FieldName = "MeanLeft";
            this.colMeanGyroAngleToReference.Name = "colMeanGyroAngleToReference";
            this.colMeanGyroAngleToReference.OptionsColumn.AllowEdit = false;
            this.colMeanGyroAngleToReference.OptionsColumn.AllowFocus = false;
            this.colMeanGyroAngleToReference.Visible = true;
            this.colMeanGyroAngleToReference.VisibleIndex = 3;
            // 
            // colAngleToNorth
            // 
            this.colAngleToNorth.Caption = "Mean Right";
            this.colAngleToNorth.DisplayFormat.FormatString = "0.0000";
            this.colAngleToNorth.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
            this.colAngleToNorth.FieldName = "MeanRight";
            this.colAngleToNorth.Name = "colAngleToNorth";
            this.colAngleToNorth.OptionsColumn.AllowEdit = false;
            this.colAngleToNorth.OptionsColumn.AllowFocus = false;
            this.colAngleToNorth.Visible = true;
            this.colAngleToNorth.VisibleIndex = 4;
            // 
            // gridColBearingIndicatedNorthDMS
            // 
            this.gridColBearingIndicatedNorthDMS.AppearanceCell.Options.UseTextOptions = true;
            this.gridColBearingIndicatedNorthDMS.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColBearingIndicatedNorthDMS.Caption = "West";
            this.gridColBearingIndicatedNorthDMS.FieldName = "WestDMS";
            this.gridColBearingIndicatedNorthDMS.Name = "gridColBearingIndicatedNorthDMS";
            this.gridColBearingIndicatedNorthDMS.Visible = true;
            this.gridColBearingIndicatedNorthDMS.VisibleIndex = 5;
            // 
            // gridColBearingGyroIndicatedNorthDMS
            // 
            this.gridColBearingGyroIndicatedNorthDMS.AppearanceCell.Options.UseTextOptions = true;
            this.gridColBearingGyroIndicatedNorthDMS.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColBearingGyroIndicatedNorthDMS.Caption = "East";
            this.gridColBearingGyroIndicatedNorthDMS.FieldName = "EastDMS";
            this.gridColBearingGyroIndicatedNorthDMS.Name = "gridColBearingGyroIndicatedNorthDMS";
            this.gridColBearingGyroIndicatedNorthDMS.Visible = true;
            this.gridColBearingGyroIndicatedNorthDMS.VisibleIndex = 6;
            // 
            // gridColAngleToNorthDMS
            // 
            this.gridColAngleToNorthDMS.AppearanceCell.Options.UseTextOptions = true;
            this.gridColAngleToNorthDMS.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColAngleToNorthDMS.Caption = "Mean Left";
            this.gridColAngleToNorthDMS.FieldName = "MeanLeftDMS";
            this.gridColAngleToNorthDMS.Name = "gridColAngleToNorthDMS";
            this.gridColAngleToNorthDMS.OptionsColumn.AllowFocus = false;
            this.gridColAngleToNorthDMS.Visible = true;
            this.gridColAngleToNorthDMS.VisibleIndex = 7;
            // 
            // gridColMeanAngleToReferenceDMS
            // 
            this.gridColMeanAngleToReferenceDMS.AppearanceCell.Options.UseTextOptions = true;
            this.gridColMeanAngleToReferenceDMS.AppearanceCell.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
            this.gridColMeanAngleToReferenceDMS.Caption = "Mean Right";
            this.gridColMeanAngleToReferenceDMS.FieldName = "MeanRightDMS";
            this.gridColMeanAngleToReferenceDMS.Name = "gridColMeanAngleToReferenceDMS";
            this.gridColMeanAngleToReferenceDMS.OptionsColumn.AllowFocus = false;
            this.gridColMeanAngleToReferenceDMS.Visible = true;
            this.gridColMeanAngleToReferenceDMS.VisibleIndex = 8;
            // 
            // repositoryItemTextEdit1
            // 
            this.repositoryItemTextEdit1.AllowNullInput = DevExpress.Utils.DefaultBoolean.True;
            this.repositoryItemTextEdit1.AutoHeight = false;
            this.repositoryItemTextEdit1.DisplayFormat.FormatString = "0.0000";
            this.repositoryItemTextEdit1.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEdit1.EditFormat.FormatString = "0.0000";
            this.repositoryItemTextEdit1.EditFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repositoryItemTextEdit1.Name = "repositoryItemTextEdit1";
            // 
            // ucCalibrateSchulerMeans
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl);
            this.Controls.Add(this.pnlTop);
            this.Controls.Add(this.pnlBottom);
            this.Name = "ucCalibrateSchulerMeans";
            this.Size = new System.Drawing.Size(597, 433);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.pnlTop.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
            this.gridContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlBottom;
        private DevExpress.XtraGrid.GridControl gridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView;
        private System.Windows.Forms.Button btnReport;
        private System.Windows.Forms.DateTimePicker dtTaken;
        private System.Windows.Forms.Button btnLoad;
        private DevExpress.XtraGrid.Columns.GridColumn colIndex;
        private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
        private System.Windows.Forms.Button btnSave;
        private DevExpress.XtraGrid.Columns.GridColumn colAzimuthGyroIndicatedNorth;
        private DevExpress.XtraGrid.Columns.GridColumn colBearingGyroIndicatedNorth;
        private DevExpress.XtraGrid.Columns.GridColumn colMeanGyroAngleToReference;
        private DevExpress.XtraGrid.Columns.GridColumn colAngleToNorth;
        private System.Windows.Forms.Label labelJobName;
        private System.Windows.Forms.ContextMenuStrip gridContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem mnuInsertItem;
        private System.Windows.Forms.ToolStripMenuItem mnuDeleteItem;
        private System.Windows.Forms.CheckBox chkDMS;
        private DevExpress.XtraGrid.Columns.GridColumn gridColBearingIndicatedNorthDMS;
        private DevExpress.XtraGrid.Columns.GridColumn gridColBearingGyroIndicatedNorthDMS;
        private DevExpress.XtraGrid.Columns.GridColumn gridColAngleToNorthDMS;
        private DevExpress.XtraGrid.Columns.GridColumn gridColMeanAngleToReferenceDMS;
        private System.Windows.Forms.Button btnClear;
        private System.Windows.Forms.Button btnExport;
        private System.Windows.Forms.Panel pnlTop;
        private System.Windows.Forms.Panel panel1;
        private ucGyroCommon commonCtrl;
        private DegreeTextBox editMeanAngleToReference;
        private System.Windows.Forms.Label label5L;
        private DegreeTextBox editAngleToNorth;
        private System.Windows.Forms.Label label4L;
        private DegreeTextBox editBearingIndicatedNorth;
        private System.Windows.Forms.Label label3L;
        private DegreeTextBox editMeridianConvergence;
        private System.Windows.Forms.Label label2L;
        private DegreeTextBox editAzimuthIndicatedNorth;
        private System.Windows.Forms.Label label1L;
        private DegreeTextBox editStdDev;
    }
}
