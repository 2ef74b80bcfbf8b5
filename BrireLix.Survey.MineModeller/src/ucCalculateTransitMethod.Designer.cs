namespace BrireLix.Survey.MineModeller
{
  partial class ucCalculateTransitMethod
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
      if(disposing && (components != null))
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
      this.panelBottom = new System.Windows.Forms.Panel();
      this.tableLayoutPanelResults = new System.Windows.Forms.TableLayoutPanel();
      this.labelMeanTimeDifference = new System.Windows.Forms.Label();
      this.checkBoxDMS = new System.Windows.Forms.CheckBox();
      this.textBoxBearingToReferenceStation = new DegreeTextBox();
      this.buttonListImport = new System.Windows.Forms.Button();
      this.textBoxMeanTimeDifference = new DegreeTextBox();
      this.buttonListExport = new System.Windows.Forms.Button();
      this.labelBearingToReferenceStation = new System.Windows.Forms.Label();
      this.buttonPrint = new System.Windows.Forms.Button();
      this.textBoxTimeDifferenceStdDev = new DegreeTextBox();
      this.buttonCalculateC = new System.Windows.Forms.Button();
      this.textBoxSpare1 = new DegreeTextBox();
      this.textBoxMeridianConvergence = new DegreeTextBox();
      this.textBoxAmplitudeStdDev = new DegreeTextBox();
      this.labelMeridianConvergence = new System.Windows.Forms.Label();
      this.textBoxTotalAzimuthGyroIndicatedNorth = new DegreeTextBox();
      this.textBoxMeanGyroAngleToReference = new DegreeTextBox();
      this.textBoxSpare2 = new DegreeTextBox();
      this.labelMeanGyroAngleToReference = new System.Windows.Forms.Label();
      this.labelMeanAmplitude = new System.Windows.Forms.Label();
      this.labelSpare2 = new System.Windows.Forms.Label();
      this.textBoxMeanAmplitude = new DegreeTextBox();
      this.labelAzimuthGyroIndicatedNorth = new System.Windows.Forms.Label();
      this.labelC = new System.Windows.Forms.Label();
      this.textBoxTotalC = new DegreeTextBox();
      this.labelSpare1 = new System.Windows.Forms.Label();
      this.panelTop = new System.Windows.Forms.Panel();
      this.tableLayoutPanelTop = new System.Windows.Forms.TableLayoutPanel();
      this.ucGyroCommon = new ucGyroCommon();
      this.textBoxTotalAzimuth = new DegreeTextBox();
      this.labelAzimuth = new System.Windows.Forms.Label();
      this.gridControlMain = new DevExpress.XtraGrid.GridControl();
      this.contextMenuStripGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.toolStripMenuItemAdd = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItemRemove = new System.Windows.Forms.ToolStripMenuItem();
      this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.gridColumnIndex = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridColumnReading = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridColumnCorrection = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridColumnGyroNorth = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridColumnReadingDMS = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridColumnCorrectionDMS = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridColumnGyroNorthDMS = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridColumnAmplitude = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridColumnTimeDifference = new DevExpress.XtraGrid.Columns.GridColumn();
      this.repositoryItemTextEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemTextEdit();
      this.panelGrid = new System.Windows.Forms.Panel();
      this.panelBottom.SuspendLayout();
      this.tableLayoutPanelResults.SuspendLayout();
      this.panelTop.SuspendLayout();
      this.tableLayoutPanelTop.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridControlMain)).BeginInit();
      this.contextMenuStripGrid.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).BeginInit();
      this.panelGrid.SuspendLayout();
      this.SuspendLayout();
      // 
      // panelBottom
      // 
      this.panelBottom.AutoSize = true;
      this.panelBottom.Controls.Add(this.tableLayoutPanelResults);
      this.panelBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
      this.panelBottom.Location = new System.Drawing.Point(0, 317);
      this.panelBottom.Name = "panelBottom";
      this.panelBottom.Size = new System.Drawing.Size(909, 160);
      this.panelBottom.TabIndex = 1;
      // 
      // tableLayoutPanelResults
      // 
      this.tableLayoutPanelResults.AutoSize = true;
      this.tableLayoutPanelResults.ColumnCount = 6;
      this.tableLayoutPanelResults.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
      this.tableLayoutPanelResults.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
      this.tableLayoutPanelResults.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
      this.tableLayoutPanelResults.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
      this.tableLayoutPanelResults.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
      this.tableLayoutPanelResults.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 16.66667F));
      this.tableLayoutPanelResults.Controls.Add(this.labelMeanTimeDifference, 0, 0);
      this.tableLayoutPanelResults.Controls.Add(this.checkBoxDMS, 5, 5);
      this.tableLayoutPanelResults.Controls.Add(this.buttonListImport, 3, 5);
      this.tableLayoutPanelResults.Controls.Add(this.textBoxMeanTimeDifference, 1, 0);
      this.tableLayoutPanelResults.Controls.Add(this.buttonListExport, 2, 5);
      this.tableLayoutPanelResults.Controls.Add(this.buttonPrint, 1, 5);
      this.tableLayoutPanelResults.Controls.Add(this.textBoxTimeDifferenceStdDev, 2, 0);
      this.tableLayoutPanelResults.Controls.Add(this.buttonCalculateC, 0, 5);
      this.tableLayoutPanelResults.Controls.Add(this.textBoxAmplitudeStdDev, 5, 0);
      this.tableLayoutPanelResults.Controls.Add(this.labelMeanGyroAngleToReference, 0, 3);
      this.tableLayoutPanelResults.Controls.Add(this.labelMeanAmplitude, 3, 0);
      this.tableLayoutPanelResults.Controls.Add(this.textBoxMeanAmplitude, 4, 0);
      this.tableLayoutPanelResults.Controls.Add(this.labelC, 0, 1);
      this.tableLayoutPanelResults.Controls.Add(this.labelSpare1, 0, 2);
      this.tableLayoutPanelResults.Controls.Add(this.labelBearingToReferenceStation, 3, 4);
      this.tableLayoutPanelResults.Controls.Add(this.textBoxBearingToReferenceStation, 5, 4);
      this.tableLayoutPanelResults.Controls.Add(this.textBoxMeridianConvergence, 5, 3);
      this.tableLayoutPanelResults.Controls.Add(this.textBoxSpare2, 5, 2);
      this.tableLayoutPanelResults.Controls.Add(this.textBoxTotalAzimuthGyroIndicatedNorth, 5, 1);
      this.tableLayoutPanelResults.Controls.Add(this.labelAzimuthGyroIndicatedNorth, 3, 1);
      this.tableLayoutPanelResults.Controls.Add(this.labelSpare2, 3, 2);
      this.tableLayoutPanelResults.Controls.Add(this.labelMeridianConvergence, 3, 3);
      this.tableLayoutPanelResults.Controls.Add(this.textBoxTotalC, 2, 1);
      this.tableLayoutPanelResults.Controls.Add(this.textBoxSpare1, 2, 2);
      this.tableLayoutPanelResults.Controls.Add(this.textBoxMeanGyroAngleToReference, 2, 3);
      this.tableLayoutPanelResults.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanelResults.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanelResults.Name = "tableLayoutPanelResults";
      this.tableLayoutPanelResults.RowCount = 6;
      this.tableLayoutPanelResults.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelResults.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelResults.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelResults.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelResults.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelResults.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelResults.Size = new System.Drawing.Size(909, 160);
      this.tableLayoutPanelResults.TabIndex = 45;
      // 
      // labelMeanTimeDifference
      // 
      this.labelMeanTimeDifference.AutoSize = true;
      this.labelMeanTimeDifference.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelMeanTimeDifference.Location = new System.Drawing.Point(3, 0);
      this.labelMeanTimeDifference.Name = "labelMeanTimeDifference";
      this.labelMeanTimeDifference.Size = new System.Drawing.Size(145, 26);
      this.labelMeanTimeDifference.TabIndex = 1;
      this.labelMeanTimeDifference.Text = "Mean time difference:";
      this.labelMeanTimeDifference.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // checkBoxDMS
      // 
      this.checkBoxDMS.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this.checkBoxDMS.AutoSize = true;
      this.checkBoxDMS.Checked = true;
      this.checkBoxDMS.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxDMS.Location = new System.Drawing.Point(856, 140);
      this.checkBoxDMS.Name = "checkBoxDMS";
      this.checkBoxDMS.Size = new System.Drawing.Size(50, 17);
      this.checkBoxDMS.TabIndex = 11;
      this.checkBoxDMS.Text = "DMS";
      this.checkBoxDMS.UseVisualStyleBackColor = true;
      this.checkBoxDMS.CheckedChanged += new System.EventHandler(this.radioButtonDMS_CheckedChanged);
      // 
      // textBoxBearingToReferenceStation
      // 
      this.textBoxBearingToReferenceStation.SetAllowNegative(true);
      this.textBoxBearingToReferenceStation.SetNumberFormat("0.0000");
      this.textBoxBearingToReferenceStation.Location = new System.Drawing.Point(758, 107);
      this.textBoxBearingToReferenceStation.Name = "textBoxBearingToReferenceStation";
      this.textBoxBearingToReferenceStation.ReadOnly = true;
      this.textBoxBearingToReferenceStation.Size = new System.Drawing.Size(114, 20);
      this.textBoxBearingToReferenceStation.TabIndex = 44;
      this.textBoxBearingToReferenceStation.SetUseDms(true);
      this.textBoxBearingToReferenceStation.SetValue(null);
      // 
      // buttonListImport
      // 
      this.buttonListImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonListImport.AutoSize = true;
      this.buttonListImport.Image = ImageResources.GetBitmap67();
      this.buttonListImport.Location = new System.Drawing.Point(456, 133);
      this.buttonListImport.Name = "buttonListImport";
      this.buttonListImport.Size = new System.Drawing.Size(60, 24);
      this.buttonListImport.TabIndex = 20;
      this.buttonListImport.Text = "Import";
      this.buttonListImport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.buttonListImport.UseVisualStyleBackColor = true;
      this.buttonListImport.Click += new System.EventHandler(this.buttonListImport_Click);
      // 
      // textBoxMeanTimeDifference
      // 
      this.textBoxMeanTimeDifference.SetAllowNegative(true);
      this.textBoxMeanTimeDifference.SetNumberFormat("0.0000");
      this.textBoxMeanTimeDifference.Location = new System.Drawing.Point(154, 3);
      this.textBoxMeanTimeDifference.Name = "textBoxMeanTimeDifference";
      this.textBoxMeanTimeDifference.ReadOnly = true;
      this.textBoxMeanTimeDifference.Size = new System.Drawing.Size(100, 20);
      this.textBoxMeanTimeDifference.TabIndex = 2;
      this.textBoxMeanTimeDifference.TabStop = false;
      this.textBoxMeanTimeDifference.SetUseDms(true);
      this.textBoxMeanTimeDifference.SetValue(null);
      // 
      // buttonListExport
      // 
      this.buttonListExport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonListExport.AutoSize = true;
      this.buttonListExport.Image = ImageResources.GetBitmap78();
      this.buttonListExport.Location = new System.Drawing.Point(305, 133);
      this.buttonListExport.Name = "buttonListExport";
      this.buttonListExport.Size = new System.Drawing.Size(60, 24);
      this.buttonListExport.TabIndex = 11;
      this.buttonListExport.Text = "Export";
      this.buttonListExport.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.buttonListExport.UseVisualStyleBackColor = true;
      this.buttonListExport.Click += new System.EventHandler(this.buttonListExport_Click);
      // 
      // labelBearingToReferenceStation
      // 
      this.labelBearingToReferenceStation.AutoSize = true;
      this.tableLayoutPanelResults.SetColumnSpan(this.labelBearingToReferenceStation, 2);
      this.labelBearingToReferenceStation.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelBearingToReferenceStation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelBearingToReferenceStation.Location = new System.Drawing.Point(456, 104);
      this.labelBearingToReferenceStation.Name = "labelBearingToReferenceStation";
      this.labelBearingToReferenceStation.Size = new System.Drawing.Size(296, 26);
      this.labelBearingToReferenceStation.TabIndex = 43;
      this.labelBearingToReferenceStation.Text = "Bearing to reference station:";
      this.labelBearingToReferenceStation.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // buttonPrint
      // 
      this.buttonPrint.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonPrint.AutoSize = true;
      this.buttonPrint.Image = ImageResources.GetBitmap76();
      this.buttonPrint.Location = new System.Drawing.Point(154, 133);
      this.buttonPrint.Name = "buttonPrint";
      this.buttonPrint.Size = new System.Drawing.Size(60, 24);
      this.buttonPrint.TabIndex = 12;
      this.buttonPrint.Text = "Print";
      this.buttonPrint.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.buttonPrint.UseVisualStyleBackColor = true;
      this.buttonPrint.Click += new System.EventHandler(this.buttonPrint_Click);
      // 
      // textBoxTimeDifferenceStdDev
      // 
      this.textBoxTimeDifferenceStdDev.SetAllowNegative(true);
      this.textBoxTimeDifferenceStdDev.SetNumberFormat("0.0000");
      this.textBoxTimeDifferenceStdDev.Location = new System.Drawing.Point(305, 3);
      this.textBoxTimeDifferenceStdDev.Name = "textBoxTimeDifferenceStdDev";
      this.textBoxTimeDifferenceStdDev.ReadOnly = true;
      this.textBoxTimeDifferenceStdDev.Size = new System.Drawing.Size(73, 20);
      this.textBoxTimeDifferenceStdDev.TabIndex = 5;
      this.textBoxTimeDifferenceStdDev.TabStop = false;
      this.textBoxTimeDifferenceStdDev.SetUseDms(true);
      this.textBoxTimeDifferenceStdDev.SetValue(null);
      // 
      // buttonCalculateC
      // 
      this.buttonCalculateC.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.buttonCalculateC.AutoSize = true;
      this.buttonCalculateC.Image = ImageResources.GetBitmap34();
      this.buttonCalculateC.Location = new System.Drawing.Point(3, 133);
      this.buttonCalculateC.Name = "buttonCalculateC";
      this.buttonCalculateC.Size = new System.Drawing.Size(60, 24);
      this.buttonCalculateC.TabIndex = 10;
      this.buttonCalculateC.Text = "Calc C";
      this.buttonCalculateC.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
      this.buttonCalculateC.UseVisualStyleBackColor = true;
      this.buttonCalculateC.Click += new System.EventHandler(this.CalculateC_Click);
      // 
      // textBoxSpare1
      // 
      this.textBoxSpare1.SetAllowNegative(true);
      this.textBoxSpare1.SetNumberFormat("0.0000");
      this.textBoxSpare1.Location = new System.Drawing.Point(305, 55);
      this.textBoxSpare1.Name = "textBoxSpare1";
      this.textBoxSpare1.ReadOnly = true;
      this.textBoxSpare1.Size = new System.Drawing.Size(114, 20);
      this.textBoxSpare1.TabIndex = 42;
      this.textBoxSpare1.SetUseDms(true);
      this.textBoxSpare1.SetValue(null);
      // 
      // textBoxMeridianConvergence
      // 
      this.textBoxMeridianConvergence.SetAllowNegative(true);
      this.textBoxMeridianConvergence.SetNumberFormat("0.0000");
      this.textBoxMeridianConvergence.Location = new System.Drawing.Point(758, 81);
      this.textBoxMeridianConvergence.Name = "textBoxMeridianConvergence";
      this.textBoxMeridianConvergence.ReadOnly = true;
      this.textBoxMeridianConvergence.Size = new System.Drawing.Size(114, 20);
      this.textBoxMeridianConvergence.TabIndex = 39;
      this.textBoxMeridianConvergence.SetUseDms(true);
      this.textBoxMeridianConvergence.SetValue(null);
      // 
      // textBoxAmplitudeStdDev
      // 
      this.textBoxAmplitudeStdDev.SetAllowNegative(true);
      this.textBoxAmplitudeStdDev.SetNumberFormat("0.0000");
      this.textBoxAmplitudeStdDev.Location = new System.Drawing.Point(758, 3);
      this.textBoxAmplitudeStdDev.Name = "textBoxAmplitudeStdDev";
      this.textBoxAmplitudeStdDev.ReadOnly = true;
      this.textBoxAmplitudeStdDev.Size = new System.Drawing.Size(73, 20);
      this.textBoxAmplitudeStdDev.TabIndex = 6;
      this.textBoxAmplitudeStdDev.TabStop = false;
      this.textBoxAmplitudeStdDev.Tag = "NeverModify";
      this.textBoxAmplitudeStdDev.SetUseDms(false);
      this.textBoxAmplitudeStdDev.SetValue(null);
      // 
      // labelMeridianConvergence
      // 
      this.labelMeridianConvergence.AutoSize = true;
      this.tableLayoutPanelResults.SetColumnSpan(this.labelMeridianConvergence, 2);
      this.labelMeridianConvergence.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelMeridianConvergence.Location = new System.Drawing.Point(456, 78);
      this.labelMeridianConvergence.Name = "labelMeridianConvergence";
      this.labelMeridianConvergence.Size = new System.Drawing.Size(296, 26);
      this.labelMeridianConvergence.TabIndex = 38;
      this.labelMeridianConvergence.Text = "Meridian convergence:";
      this.labelMeridianConvergence.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textBoxTotalAzimuthGyroIndicatedNorth
      // 
      this.textBoxTotalAzimuthGyroIndicatedNorth.SetAllowNegative(true);
      this.textBoxTotalAzimuthGyroIndicatedNorth.SetNumberFormat("0.0000");
      this.textBoxTotalAzimuthGyroIndicatedNorth.Location = new System.Drawing.Point(758, 29);
      this.textBoxTotalAzimuthGyroIndicatedNorth.Name = "textBoxTotalAzimuthGyroIndicatedNorth";
      this.textBoxTotalAzimuthGyroIndicatedNorth.Size = new System.Drawing.Size(114, 20);
      this.textBoxTotalAzimuthGyroIndicatedNorth.TabIndex = 41;
      this.textBoxTotalAzimuthGyroIndicatedNorth.SetUseDms(true);
      this.textBoxTotalAzimuthGyroIndicatedNorth.SetValue(null);
      // 
      // textBoxMeanGyroAngleToReference
      // 
      this.textBoxMeanGyroAngleToReference.SetAllowNegative(true);
      this.textBoxMeanGyroAngleToReference.SetNumberFormat("0.0000");
      this.textBoxMeanGyroAngleToReference.Location = new System.Drawing.Point(305, 81);
      this.textBoxMeanGyroAngleToReference.Name = "textBoxMeanGyroAngleToReference";
      this.textBoxMeanGyroAngleToReference.ReadOnly = true;
      this.textBoxMeanGyroAngleToReference.Size = new System.Drawing.Size(114, 20);
      this.textBoxMeanGyroAngleToReference.TabIndex = 33;
      this.textBoxMeanGyroAngleToReference.SetUseDms(true);
      this.textBoxMeanGyroAngleToReference.SetValue(null);
      // 
      // textBoxSpare2
      // 
      this.textBoxSpare2.SetAllowNegative(true);
      this.textBoxSpare2.SetNumberFormat("0.0000");
      this.textBoxSpare2.Location = new System.Drawing.Point(758, 55);
      this.textBoxSpare2.Name = "textBoxSpare2";
      this.textBoxSpare2.ReadOnly = true;
      this.textBoxSpare2.Size = new System.Drawing.Size(114, 20);
      this.textBoxSpare2.TabIndex = 37;
      this.textBoxSpare2.SetUseDms(true);
      this.textBoxSpare2.SetValue(null);
      // 
      // labelMeanGyroAngleToReference
      // 
      this.labelMeanGyroAngleToReference.AutoSize = true;
      this.tableLayoutPanelResults.SetColumnSpan(this.labelMeanGyroAngleToReference, 2);
      this.labelMeanGyroAngleToReference.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelMeanGyroAngleToReference.Location = new System.Drawing.Point(3, 78);
      this.labelMeanGyroAngleToReference.Name = "labelMeanGyroAngleToReference";
      this.labelMeanGyroAngleToReference.Size = new System.Drawing.Size(296, 26);
      this.labelMeanGyroAngleToReference.TabIndex = 32;
      this.labelMeanGyroAngleToReference.Text = "Mean gyro angle to reference:";
      this.labelMeanGyroAngleToReference.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // labelMeanAmplitude
      // 
      this.labelMeanAmplitude.AutoSize = true;
      this.labelMeanAmplitude.Location = new System.Drawing.Point(456, 0);
      this.labelMeanAmplitude.Name = "labelMeanAmplitude";
      this.labelMeanAmplitude.Size = new System.Drawing.Size(56, 13);
      this.labelMeanAmplitude.TabIndex = 3;
      this.labelMeanAmplitude.Text = "Amplitude:";
      // 
      // labelSpare2
      // 
      this.labelSpare2.AutoSize = true;
      this.tableLayoutPanelResults.SetColumnSpan(this.labelSpare2, 2);
      this.labelSpare2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelSpare2.Location = new System.Drawing.Point(456, 52);
      this.labelSpare2.Name = "labelSpare2";
      this.labelSpare2.Size = new System.Drawing.Size(296, 26);
      this.labelSpare2.TabIndex = 36;
      this.labelSpare2.Text = "Gyro north azimuth:";
      this.labelSpare2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textBoxMeanAmplitude
      // 
      this.textBoxMeanAmplitude.SetAllowNegative(true);
      this.textBoxMeanAmplitude.SetNumberFormat("0.0000");
      this.textBoxMeanAmplitude.Location = new System.Drawing.Point(607, 3);
      this.textBoxMeanAmplitude.Name = "textBoxMeanAmplitude";
      this.textBoxMeanAmplitude.ReadOnly = true;
      this.textBoxMeanAmplitude.Size = new System.Drawing.Size(100, 20);
      this.textBoxMeanAmplitude.TabIndex = 4;
      this.textBoxMeanAmplitude.TabStop = false;
      this.textBoxMeanAmplitude.Tag = "NeverModify";
      this.textBoxMeanAmplitude.SetUseDms(false);
      this.textBoxMeanAmplitude.SetValue(null);
      // 
      // labelAzimuthGyroIndicatedNorth
      // 
      this.labelAzimuthGyroIndicatedNorth.AutoSize = true;
      this.tableLayoutPanelResults.SetColumnSpan(this.labelAzimuthGyroIndicatedNorth, 2);
      this.labelAzimuthGyroIndicatedNorth.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelAzimuthGyroIndicatedNorth.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelAzimuthGyroIndicatedNorth.Location = new System.Drawing.Point(456, 26);
      this.labelAzimuthGyroIndicatedNorth.Name = "labelAzimuthGyroIndicatedNorth";
      this.labelAzimuthGyroIndicatedNorth.Size = new System.Drawing.Size(296, 26);
      this.labelAzimuthGyroIndicatedNorth.TabIndex = 40;
      this.labelAzimuthGyroIndicatedNorth.Text = "Azimuth gyro indicated north:";
      this.labelAzimuthGyroIndicatedNorth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // labelC
      // 
      this.labelC.AutoSize = true;
      this.tableLayoutPanelResults.SetColumnSpan(this.labelC, 2);
      this.labelC.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.labelC.Location = new System.Drawing.Point(3, 26);
      this.labelC.Name = "labelC";
      this.labelC.Size = new System.Drawing.Size(296, 26);
      this.labelC.TabIndex = 13;
      this.labelC.Text = "C:";
      this.labelC.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // textBoxTotalC
      // 
      this.textBoxTotalC.SetAllowNegative(true);
      this.textBoxTotalC.SetNumberFormat("0.0000");
      this.textBoxTotalC.Location = new System.Drawing.Point(305, 29);
      this.textBoxTotalC.Name = "textBoxTotalC";
      this.textBoxTotalC.Size = new System.Drawing.Size(100, 20);
      this.textBoxTotalC.TabIndex = 16;
      this.textBoxTotalC.SetUseDms(true);
      this.textBoxTotalC.SetValue(null);
      // 
      // labelSpare1
      // 
      this.labelSpare1.AutoSize = true;
      this.tableLayoutPanelResults.SetColumnSpan(this.labelSpare1, 2);
      this.labelSpare1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelSpare1.Location = new System.Drawing.Point(3, 52);
      this.labelSpare1.Name = "labelSpare1";
      this.labelSpare1.Size = new System.Drawing.Size(296, 26);
      this.labelSpare1.TabIndex = 28;
      this.labelSpare1.Text = "Gyro north correction:";
      this.labelSpare1.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // panelTop
      // 
      this.panelTop.AutoSize = true;
      this.panelTop.Controls.Add(this.tableLayoutPanelTop);
      this.panelTop.Dock = System.Windows.Forms.DockStyle.Top;
      this.panelTop.Location = new System.Drawing.Point(0, 0);
      this.panelTop.Name = "panelTop";
      this.panelTop.Size = new System.Drawing.Size(909, 214);
      this.panelTop.TabIndex = 0;
      // 
      // tableLayoutPanelTop
      // 
      this.tableLayoutPanelTop.AutoSize = true;
      this.tableLayoutPanelTop.ColumnCount = 2;
      this.tableLayoutPanelTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanelTop.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanelTop.Controls.Add(this.ucGyroCommon, 0, 0);
      this.tableLayoutPanelTop.Controls.Add(this.textBoxTotalAzimuth, 1, 1);
      this.tableLayoutPanelTop.Controls.Add(this.labelAzimuth, 0, 1);
      this.tableLayoutPanelTop.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanelTop.Location = new System.Drawing.Point(0, 0);
      this.tableLayoutPanelTop.Name = "tableLayoutPanelTop";
      this.tableLayoutPanelTop.RowCount = 2;
      this.tableLayoutPanelTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelTop.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanelTop.Size = new System.Drawing.Size(909, 214);
      this.tableLayoutPanelTop.TabIndex = 3;
      // 
      // ucGyroCommon
      // 
      this.ucGyroCommon.AutoSize = true;
      this.tableLayoutPanelTop.SetColumnSpan(this.ucGyroCommon, 2);
      this.ucGyroCommon.DMS = true;
      this.ucGyroCommon.Dock = System.Windows.Forms.DockStyle.Fill;
      this.ucGyroCommon.EditContainer = null;
      this.ucGyroCommon.Job = null;
      this.ucGyroCommon.Location = new System.Drawing.Point(3, 3);
      this.ucGyroCommon.Name = "ucGyroCommon";
      this.ucGyroCommon.Size = new System.Drawing.Size(903, 182);
      this.ucGyroCommon.TabIndex = 0;
      // 
      // textBoxTotalAzimuth
      // 
      this.textBoxTotalAzimuth.SetAllowNegative(true);
      this.textBoxTotalAzimuth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
      this.textBoxTotalAzimuth.SetNumberFormat("0.0000");
      this.textBoxTotalAzimuth.Location = new System.Drawing.Point(56, 191);
      this.textBoxTotalAzimuth.Name = "textBoxTotalAzimuth";
      this.textBoxTotalAzimuth.Size = new System.Drawing.Size(100, 20);
      this.textBoxTotalAzimuth.TabIndex = 2;
      this.textBoxTotalAzimuth.SetUseDms(true);
      this.textBoxTotalAzimuth.SetValue(null);
      this.textBoxTotalAzimuth.AddValueChanged(new System.EventHandler(this.textBoxTotalAzimuth_TextChanged));
      // 
      // labelAzimuth
      // 
      this.labelAzimuth.AutoSize = true;
      this.labelAzimuth.Dock = System.Windows.Forms.DockStyle.Fill;
      this.labelAzimuth.Location = new System.Drawing.Point(3, 188);
      this.labelAzimuth.Name = "labelAzimuth";
      this.labelAzimuth.Size = new System.Drawing.Size(47, 26);
      this.labelAzimuth.TabIndex = 1;
      this.labelAzimuth.Text = "Azimuth:";
      this.labelAzimuth.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
      // 
      // gridControlMain
      // 
      this.gridControlMain.ContextMenuStrip = this.contextMenuStripGrid;
      this.gridControlMain.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridControlMain.Location = new System.Drawing.Point(0, 0);
      this.gridControlMain.MainView = this.gridView1;
      this.gridControlMain.Name = "gridControlMain";
      this.gridControlMain.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemTextEdit1});
      this.gridControlMain.Size = new System.Drawing.Size(909, 103);
      this.gridControlMain.TabIndex = 0;
      this.gridControlMain.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1});
      // 
      // contextMenuStripGrid
      // 
      this.contextMenuStripGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemAdd,
            this.toolStripMenuItemRemove});
      this.contextMenuStripGrid.Name = "contextMenuStripGrid";
      this.contextMenuStripGrid.Size = new System.Drawing.Size(108, 48);
      // 
      // toolStripMenuItemAdd
      // 
      this.toolStripMenuItemAdd.Image = ImageResources.GetBitmap27();
      this.toolStripMenuItemAdd.Name = "toolStripMenuItemAdd";
      this.toolStripMenuItemAdd.Size = new System.Drawing.Size(107, 22);
      this.toolStripMenuItemAdd.Text = "Add";
      this.toolStripMenuItemAdd.Click += new System.EventHandler(this.buttonAdd_Click);
      // 
      // toolStripMenuItemRemove
      // 
      this.toolStripMenuItemRemove.Image = ImageResources.GetBitmap80();
      this.toolStripMenuItemRemove.Name = "toolStripMenuItemRemove";
      this.toolStripMenuItemRemove.Size = new System.Drawing.Size(107, 22);
      this.toolStripMenuItemRemove.Text = "Remove";
      this.toolStripMenuItemRemove.Click += new System.EventHandler(this.ButtonRemove_Click);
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
      this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumnIndex,
            this.gridColumnReading,
            this.gridColumnCorrection,
            this.gridColumnGyroNorth,
            this.gridColumnReadingDMS,
            this.gridColumnCorrectionDMS,
            this.gridColumnGyroNorthDMS,
            this.gridColumnAmplitude,
            this.gridColumnTimeDifference});
      this.gridView1.GridControl = this.gridControlMain;
      this.gridView1.Name = "gridView1";
      this.gridView1.OptionsBehavior.AllowPartialRedrawOnScrolling = false;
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
      this.gridView1.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView1_CellValueChanged);
      // 
      // gridColumnIndex
      // 
      this.gridColumnIndex.Caption = "No.";
      this.gridColumnIndex.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
      this.gridColumnIndex.FieldName = "Index";
      this.gridColumnIndex.Name = "gridColumnIndex";
      this.gridColumnIndex.OptionsColumn.AllowEdit = false;
      this.gridColumnIndex.OptionsColumn.AllowFocus = false;
      this.gridColumnIndex.OptionsColumn.AllowIncrementalSearch = false;
      this.gridColumnIndex.OptionsColumn.AllowMove = false;
      this.gridColumnIndex.OptionsColumn.AllowSize = false;
      this.gridColumnIndex.OptionsColumn.FixedWidth = true;
      this.gridColumnIndex.Tag = "AlwaysShow";
      this.gridColumnIndex.Visible = true;
      this.gridColumnIndex.VisibleIndex = 0;
      this.gridColumnIndex.Width = 30;
      // 
      // gridColumnReading
      // 
      this.gridColumnReading.Caption = "Reading";
      this.gridColumnReading.DisplayFormat.FormatString = "0.0000";
      this.gridColumnReading.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
      this.gridColumnReading.FieldName = "Reading";
      this.gridColumnReading.Name = "gridColumnReading";
      this.gridColumnReading.Visible = true;
      this.gridColumnReading.VisibleIndex = 1;
      // 
      // gridColumnCorrection
      // 
      this.gridColumnCorrection.Caption = "Correction";
      this.gridColumnCorrection.DisplayFormat.FormatString = "0.0000";
      this.gridColumnCorrection.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
      this.gridColumnCorrection.FieldName = "Correction";
      this.gridColumnCorrection.Name = "gridColumnCorrection";
      this.gridColumnCorrection.OptionsColumn.AllowEdit = false;
      this.gridColumnCorrection.OptionsColumn.AllowFocus = false;
      this.gridColumnCorrection.Visible = true;
      this.gridColumnCorrection.VisibleIndex = 2;
      // 
      // gridColumnGyroNorth
      // 
      this.gridColumnGyroNorth.Caption = "Gyro North";
      this.gridColumnGyroNorth.DisplayFormat.FormatString = "0.0000";
      this.gridColumnGyroNorth.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
      this.gridColumnGyroNorth.FieldName = "GyroNorth";
      this.gridColumnGyroNorth.Name = "gridColumnGyroNorth";
      this.gridColumnGyroNorth.OptionsColumn.AllowEdit = false;
      this.gridColumnGyroNorth.OptionsColumn.AllowFocus = false;
      this.gridColumnGyroNorth.Visible = true;
      this.gridColumnGyroNorth.VisibleIndex = 3;
      // 
      // gridColumnReadingDMS
      // 
      this.gridColumnReadingDMS.Caption = "Reading";
      this.gridColumnReadingDMS.FieldName = "ReadingDMS";
      this.gridColumnReadingDMS.Name = "gridColumnReadingDMS";
      this.gridColumnReadingDMS.Visible = true;
      this.gridColumnReadingDMS.VisibleIndex = 6;
      // 
      // gridColumnCorrectionDMS
      // 
      this.gridColumnCorrectionDMS.Caption = "Correction";
      this.gridColumnCorrectionDMS.FieldName = "CorrectionDMS";
      this.gridColumnCorrectionDMS.Name = "gridColumnCorrectionDMS";
      this.gridColumnCorrectionDMS.OptionsColumn.AllowEdit = false;
      this.gridColumnCorrectionDMS.OptionsColumn.AllowFocus = false;
      this.gridColumnCorrectionDMS.Visible = true;
      this.gridColumnCorrectionDMS.VisibleIndex = 7;
      // 
      // gridColumnGyroNorthDMS
      // 
      this.gridColumnGyroNorthDMS.Caption = "Gyro North";
      this.gridColumnGyroNorthDMS.FieldName = "GyroNorthDMS";
      this.gridColumnGyroNorthDMS.Name = "gridColumnGyroNorthDMS";
      this.gridColumnGyroNorthDMS.OptionsColumn.AllowEdit = false;
      this.gridColumnGyroNorthDMS.OptionsColumn.AllowFocus = false;
      this.gridColumnGyroNorthDMS.Visible = true;
      this.gridColumnGyroNorthDMS.VisibleIndex = 8;
      // 
      // gridColumnAmplitude
      // 
      this.gridColumnAmplitude.Caption = "Amplitude";
      this.gridColumnAmplitude.DisplayFormat.FormatString = "0.0000";
      this.gridColumnAmplitude.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
      this.gridColumnAmplitude.FieldName = "Amplitude";
      this.gridColumnAmplitude.Name = "gridColumnAmplitude";
      this.gridColumnAmplitude.Tag = "AlwaysShow";
      this.gridColumnAmplitude.Visible = true;
      this.gridColumnAmplitude.VisibleIndex = 4;
      // 
      // gridColumnTimeDifference
      // 
      this.gridColumnTimeDifference.Caption = "Time Difference";
      this.gridColumnTimeDifference.DisplayFormat.FormatString = "0.0000";
      this.gridColumnTimeDifference.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Custom;
      this.gridColumnTimeDifference.FieldName = "TimeDifference";
      this.gridColumnTimeDifference.Name = "gridColumnTimeDifference";
      this.gridColumnTimeDifference.OptionsColumn.AllowEdit = false;
      this.gridColumnTimeDifference.OptionsColumn.AllowFocus = false;
      this.gridColumnTimeDifference.Tag = "AlwaysShow";
      this.gridColumnTimeDifference.Visible = true;
      this.gridColumnTimeDifference.VisibleIndex = 5;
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
      // panelGrid
      // 
      this.panelGrid.Controls.Add(this.gridControlMain);
      this.panelGrid.Dock = System.Windows.Forms.DockStyle.Fill;
      this.panelGrid.Location = new System.Drawing.Point(0, 214);
      this.panelGrid.Name = "panelGrid";
      this.panelGrid.Size = new System.Drawing.Size(909, 103);
      this.panelGrid.TabIndex = 2;
      // 
      // ucCalculateTransitMethod
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.panelGrid);
      this.Controls.Add(this.panelTop);
      this.Controls.Add(this.panelBottom);
      this.Name = "ucCalculateTransitMethod";
      this.Size = new System.Drawing.Size(909, 477);
      this.panelBottom.ResumeLayout(false);
      this.panelBottom.PerformLayout();
      this.tableLayoutPanelResults.ResumeLayout(false);
      this.tableLayoutPanelResults.PerformLayout();
      this.panelTop.ResumeLayout(false);
      this.panelTop.PerformLayout();
      this.tableLayoutPanelTop.ResumeLayout(false);
      this.tableLayoutPanelTop.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridControlMain)).EndInit();
      this.contextMenuStripGrid.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.repositoryItemTextEdit1)).EndInit();
      this.panelGrid.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private System.Windows.Forms.Panel panelBottom;
    private System.Windows.Forms.Panel panelTop;
    private DevExpress.XtraGrid.GridControl gridControlMain;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
    private System.Windows.Forms.Button buttonCalculateC;
    private System.Windows.Forms.Button buttonPrint;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumnIndex;
    private DevExpress.XtraEditors.Repository.RepositoryItemTextEdit repositoryItemTextEdit1;
    private System.Windows.Forms.Button buttonListExport;
    private System.Windows.Forms.ContextMenuStrip contextMenuStripGrid;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemAdd;
    private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemRemove;
    private System.Windows.Forms.Label labelAzimuth;
    private DegreeTextBox textBoxTotalAzimuth;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumnReading;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumnCorrection;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumnGyroNorth;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumnAmplitude;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumnTimeDifference;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumnReadingDMS;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumnCorrectionDMS;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumnGyroNorthDMS;
    private DegreeTextBox textBoxMeanAmplitude;
    private System.Windows.Forms.Label labelMeanAmplitude;
    private DegreeTextBox textBoxMeanTimeDifference;
    private System.Windows.Forms.Label labelMeanTimeDifference;
    private System.Windows.Forms.Label labelC;
    private System.Windows.Forms.CheckBox checkBoxDMS;
    private DegreeTextBox textBoxTotalC;
    private System.Windows.Forms.Button buttonListImport;
    private ucGyroCommon ucGyroCommon;
    private DegreeTextBox textBoxTotalAzimuthGyroIndicatedNorth;
    private System.Windows.Forms.Label labelAzimuthGyroIndicatedNorth;
    private DegreeTextBox textBoxMeridianConvergence;
    private System.Windows.Forms.Label labelMeridianConvergence;
    private DegreeTextBox textBoxMeanGyroAngleToReference;
    private System.Windows.Forms.Label labelMeanGyroAngleToReference;
    private System.Windows.Forms.Label labelSpare1;
    private DegreeTextBox textBoxSpare1;
    private DegreeTextBox textBoxAmplitudeStdDev;
    private DegreeTextBox textBoxTimeDifferenceStdDev;
    private DegreeTextBox textBoxBearingToReferenceStation;
    private System.Windows.Forms.Label labelBearingToReferenceStation;
    private DegreeTextBox textBoxSpare2;
    private System.Windows.Forms.Label labelSpare2;
    private System.Windows.Forms.Panel panelGrid;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanelTop;
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanelResults;
  }
}
