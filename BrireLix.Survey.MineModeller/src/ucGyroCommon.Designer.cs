namespace BrireLix.Survey.MineModeller
{
    partial class ucGyroCommon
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
            this.labelAzimuthObserved = new System.Windows.Forms.Label();
            this.tableLayoutPanelPegs = new System.Windows.Forms.TableLayoutPanel();
            this.numericUpDownReferencePlanZ = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownReferencePlanY = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownReferencePlanX = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownSetupPlanZ = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownSetupPlanY = new System.Windows.Forms.NumericUpDown();
            this.numericUpDownSetupPlanX = new System.Windows.Forms.NumericUpDown();
            this.labelPeg = new System.Windows.Forms.Label();
            this.labelSetup = new System.Windows.Forms.Label();
            this.labelReference = new System.Windows.Forms.Label();
            this.labelX = new System.Windows.Forms.Label();
            this.labelY = new System.Windows.Forms.Label();
            this.labelZ = new System.Windows.Forms.Label();
            this.comboBoxReferencePeg = new DevExpress.XtraEditors.ComboBoxEdit();
            this.comboBoxSetupPeg = new DevExpress.XtraEditors.ComboBoxEdit();
            this.CheckBoxSetupPlanet = new System.Windows.Forms.CheckBox();
            this.checkBoxPickReferenceFromPlan = new System.Windows.Forms.CheckBox();
            this.labelPick = new System.Windows.Forms.Label();
            this.textBoxRecorder = new System.Windows.Forms.TextBox();
            this.labelRecorder = new System.Windows.Forms.Label();
            this.textBoxInstrumentNumber = new System.Windows.Forms.TextBox();
            this.labelInstrumentNumber = new System.Windows.Forms.Label();
            this.textBoxWorkplace = new System.Windows.Forms.TextBox();
            this.labelWorkplace = new System.Windows.Forms.Label();
            this.dateTimePickerStartSurvey = new System.Windows.Forms.DateTimePicker();
            this.labelStartSurvey = new System.Windows.Forms.Label();
            this.TextBoxSurveyor = new System.Windows.Forms.TextBox();
            this.labelSurveyor = new System.Windows.Forms.Label();
            this.labelSurveyType = new System.Windows.Forms.Label();
            this.angleEditAzimuthObservered = new DegreeTextBox();
            this.angleEditCalculatedBearing = new DegreeTextBox();
            this.labelCalculatedBearing = new System.Windows.Forms.Label();
            this.tableLayoutPanelPegs.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownReferencePlanZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownReferencePlanY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownReferencePlanX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSetupPlanZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSetupPlanY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSetupPlanX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxReferencePeg.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxSetupPeg.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // labelAzimuthObserved
            // 
            this.labelAzimuthObserved.AutoSize = true;
            this.labelAzimuthObserved.Location = new System.Drawing.Point(5, 162);
            this.labelAzimuthObserved.Name = StringTable.ip(-1571730825);
            this.labelAzimuthObserved.Size = new System.Drawing.Size(149, 13);
            this.labelAzimuthObserved.TabIndex = 33;
            this.labelAzimuthObserved.Text = StringTable.ip(-1571732764);
            // 
            // tableLayoutPanelPegs
            // 
            this.tableLayoutPanelPegs.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tableLayoutPanelPegs.ColumnCount = 7;
            this.tableLayoutPanelPegs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelPegs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelPegs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelPegs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelPegs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelPegs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelPegs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tableLayoutPanelPegs.Controls.Add(this.numericUpDownReferencePlanZ, 6, 2);
            this.tableLayoutPanelPegs.Controls.Add(this.numericUpDownReferencePlanY, 5, 2);
            this.tableLayoutPanelPegs.Controls.Add(this.numericUpDownReferencePlanX, 4, 2);
            this.tableLayoutPanelPegs.Controls.Add(this.numericUpDownSetupPlanZ, 6, 1);
            this.tableLayoutPanelPegs.Controls.Add(this.numericUpDownSetupPlanY, 5, 1);
            this.tableLayoutPanelPegs.Controls.Add(this.numericUpDownSetupPlanX, 4, 1);
            this.tableLayoutPanelPegs.Controls.Add(this.labelPeg, 1, 0);
            this.tableLayoutPanelPegs.Controls.Add(this.labelSetup, 0, 1);
            this.tableLayoutPanelPegs.Controls.Add(this.labelReference, 0, 2);
            this.tableLayoutPanelPegs.Controls.Add(this.labelX, 4, 0);
            this.tableLayoutPanelPegs.Controls.Add(this.labelY, 5, 0);
            this.tableLayoutPanelPegs.Controls.Add(this.labelZ, 6, 0);
            this.tableLayoutPanelPegs.Controls.Add(this.comboBoxReferencePeg, 1, 2);
            this.tableLayoutPanelPegs.Controls.Add(this.comboBoxSetupPeg, 1, 1);
            this.tableLayoutPanelPegs.Controls.Add(this.CheckBoxSetupPlanet, 2, 1);
            this.tableLayoutPanelPegs.Controls.Add(this.checkBoxPickReferenceFromPlan, 2, 2);
            this.tableLayoutPanelPegs.Controls.Add(this.labelPick, 2, 0);
            this.tableLayoutPanelPegs.Location = new System.Drawing.Point(11, 83);
            this.tableLayoutPanelPegs.Name = StringTable.ip(-1571732862);
            this.tableLayoutPanelPegs.RowCount = 3;
            this.tableLayoutPanelPegs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPegs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPegs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tableLayoutPanelPegs.Size = new System.Drawing.Size(485, 69);
            this.tableLayoutPanelPegs.TabIndex = 11;
            // 
            // numericUpDownReferencePlanZ
            // 
            this.numericUpDownReferencePlanZ.DecimalPlaces = 3;
            this.numericUpDownReferencePlanZ.Location = new System.Drawing.Point(399, 42);
            this.numericUpDownReferencePlanZ.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numericUpDownReferencePlanZ.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numericUpDownReferencePlanZ.Name = StringTable.ip(-1571732844);
            this.numericUpDownReferencePlanZ.Size = new System.Drawing.Size(76, 20);
            this.numericUpDownReferencePlanZ.TabIndex = 19;
            this.numericUpDownReferencePlanZ.ValueChanged += new System.EventHandler(this.Value_Changed);
            // 
            // numericUpDownReferencePlanY
            // 
            this.numericUpDownReferencePlanY.DecimalPlaces = 3;
            this.numericUpDownReferencePlanY.Location = new System.Drawing.Point(317, 42);
            this.numericUpDownReferencePlanY.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numericUpDownReferencePlanY.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numericUpDownReferencePlanY.Name = StringTable.ip(-1571732826);
            this.numericUpDownReferencePlanY.Size = new System.Drawing.Size(76, 20);
            this.numericUpDownReferencePlanY.TabIndex = 18;
            this.numericUpDownReferencePlanY.ValueChanged += new System.EventHandler(this.Value_Changed);
            // 
            // numericUpDownReferencePlanX
            // 
            this.numericUpDownReferencePlanX.DecimalPlaces = 3;
            this.numericUpDownReferencePlanX.Location = new System.Drawing.Point(235, 42);
            this.numericUpDownReferencePlanX.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numericUpDownReferencePlanX.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numericUpDownReferencePlanX.Name = StringTable.ip(-1571732808);
            this.numericUpDownReferencePlanX.Size = new System.Drawing.Size(76, 20);
            this.numericUpDownReferencePlanX.TabIndex = 17;
            this.numericUpDownReferencePlanX.ValueChanged += new System.EventHandler(this.Value_Changed);
            // 
            // numericUpDownSetupPlanZ
            // 
            this.numericUpDownSetupPlanZ.DecimalPlaces = 3;
            this.numericUpDownSetupPlanZ.Location = new System.Drawing.Point(399, 16);
            this.numericUpDownSetupPlanZ.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numericUpDownSetupPlanZ.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numericUpDownSetupPlanZ.Name = StringTable.ip(-1571734198);
            this.numericUpDownSetupPlanZ.Size = new System.Drawing.Size(76, 20);
            this.numericUpDownSetupPlanZ.TabIndex = 12;
            this.numericUpDownSetupPlanZ.ValueChanged += new System.EventHandler(this.Value_Changed);
            // 
            // numericUpDownSetupPlanY
            // 
            this.numericUpDownSetupPlanY.DecimalPlaces = 3;
            this.numericUpDownSetupPlanY.Location = new System.Drawing.Point(317, 16);
            this.numericUpDownSetupPlanY.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numericUpDownSetupPlanY.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numericUpDownSetupPlanY.Name = StringTable.ip(-1571734182);
            this.numericUpDownSetupPlanY.Size = new System.Drawing.Size(76, 20);
            this.numericUpDownSetupPlanY.TabIndex = 11;
            this.numericUpDownSetupPlanY.ValueChanged += new System.EventHandler(this.Value_Changed);
            // 
            // numericUpDownSetupPlanX
            // 
            this.numericUpDownSetupPlanX.DecimalPlaces = 3;
            this.numericUpDownSetupPlanX.Location = new System.Drawing.Point(235, 16);
            this.numericUpDownSetupPlanX.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numericUpDownSetupPlanX.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numericUpDownSetupPlanX.Name = StringTable.ip(-1571734166);
            this.numericUpDownSetupPlanX.Size = new System.Drawing.Size(76, 20);
            this.numericUpDownSetupPlanX.TabIndex = 10;
            this.numericUpDownSetupPlanX.ValueChanged += new System.EventHandler(this.Value_Changed);
            // 
            // labelPeg
            // 
            this.labelPeg.AutoSize = true;
            this.labelPeg.Location = new System.Drawing.Point(47, 0);
            this.labelPeg.Name = StringTable.ip(-1571715553);
            this.labelPeg.Size = new System.Drawing.Size(55, 13);
            this.labelPeg.TabIndex = 0;
            this.labelPeg.Text = StringTable.ip(-1571734150);
            // 
            // labelSetup
            // 
            this.labelSetup.AutoSize = true;
            this.labelSetup.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelSetup.Location = new System.Drawing.Point(3, 13);
            this.labelSetup.Name = StringTable.ip(-1571715571);
            this.labelSetup.Size = new System.Drawing.Size(38, 26);
            this.labelSetup.TabIndex = 6;
            this.labelSetup.Text = StringTable.ip(-1571734262);
            this.labelSetup.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelReference
            // 
            this.labelReference.AutoSize = true;
            this.labelReference.Dock = System.Windows.Forms.DockStyle.Fill;
            this.labelReference.Location = new System.Drawing.Point(3, 39);
            this.labelReference.Name = StringTable.ip(-1571715492);
            this.labelReference.Size = new System.Drawing.Size(38, 30);
            this.labelReference.TabIndex = 13;
            this.labelReference.Text = StringTable.ip(-1571734241);
            this.labelReference.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // labelX
            // 
            this.labelX.AutoSize = true;
            this.labelX.Location = new System.Drawing.Point(235, 0);
            this.labelX.Name = StringTable.ip(-1571715138);
            this.labelX.Size = new System.Drawing.Size(14, 13);
            this.labelX.TabIndex = 3;
            this.labelX.Text = StringTable.ip(-1571688186);
            // 
            // labelY
            // 
            this.labelY.AutoSize = true;
            this.labelY.Location = new System.Drawing.Point(317, 0);
            this.labelY.Name = StringTable.ip(-1571730516);
            this.labelY.Size = new System.Drawing.Size(14, 13);
            this.labelY.TabIndex = 4;
            this.labelY.Text = StringTable.ip(-1571688142);
            // 
            // labelZ
            // 
            this.labelZ.AutoSize = true;
            this.labelZ.Location = new System.Drawing.Point(399, 0);
            this.labelZ.Name = StringTable.ip(-1571730865);
            this.labelZ.Size = new System.Drawing.Size(14, 13);
            this.labelZ.TabIndex = 5;
            this.labelZ.Text = StringTable.ip(-1571687937);
            // 
            // comboBoxReferencePeg
            // 
            this.comboBoxReferencePeg.Location = new System.Drawing.Point(47, 42);
            this.comboBoxReferencePeg.Name = StringTable.ip(-1571734254);
            this.comboBoxReferencePeg.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxReferencePeg.Size = new System.Drawing.Size(148, 20);
            this.comboBoxReferencePeg.TabIndex = 1;
            this.comboBoxReferencePeg.Leave += new System.EventHandler(this.comboBoxReferencePeg_Leave);
            // 
            // comboBoxSetupPeg
            // 
            this.comboBoxSetupPeg.Location = new System.Drawing.Point(47, 16);
            this.comboBoxSetupPeg.Name = StringTable.ip(-1571734236);
            this.comboBoxSetupPeg.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.comboBoxSetupPeg.Size = new System.Drawing.Size(148, 20);
            this.comboBoxSetupPeg.TabIndex = 0;
            this.comboBoxSetupPeg.Leave += new System.EventHandler(this.comboBoxSetupPeg_Leave);
            // 
            // CheckBoxSetupPlanet
            // 
            this.CheckBoxSetupPlanet.AutoSize = true;
            this.CheckBoxSetupPlanet.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.CheckBoxSetupPlanet.Location = new System.Drawing.Point(201, 16);
            this.CheckBoxSetupPlanet.Name = StringTable.ip(-1571734220);
            this.CheckBoxSetupPlanet.Size = new System.Drawing.Size(15, 14);
            this.CheckBoxSetupPlanet.TabIndex = 8;
            this.CheckBoxSetupPlanet.TabStop = false;
            this.CheckBoxSetupPlanet.UseVisualStyleBackColor = true;
            this.CheckBoxSetupPlanet.CheckedChanged += new System.EventHandler(this.CheckBoxSetupPlanet_CheckedChanged);
            // 
            // checkBoxPickReferenceFromPlan
            // 
            this.checkBoxPickReferenceFromPlan.AutoSize = true;
            this.checkBoxPickReferenceFromPlan.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.checkBoxPickReferenceFromPlan.Location = new System.Drawing.Point(201, 42);
            this.checkBoxPickReferenceFromPlan.Name = StringTable.ip(-1571734050);
            this.checkBoxPickReferenceFromPlan.Size = new System.Drawing.Size(15, 14);
            this.checkBoxPickReferenceFromPlan.TabIndex = 15;
            this.checkBoxPickReferenceFromPlan.TabStop = false;
            this.checkBoxPickReferenceFromPlan.UseVisualStyleBackColor = true;
            this.checkBoxPickReferenceFromPlan.CheckedChanged += new System.EventHandler(this.checkBoxPickReferenceFromPlan_CheckedChanged);
            // 
            // labelPick
            // 
            this.labelPick.AutoSize = true;
            this.labelPick.Location = new System.Drawing.Point(201, 0);
            this.labelPick.Name = StringTable.ip(-1571730863);
            this.labelPick.Size = new System.Drawing.Size(28, 13);
            this.labelPick.TabIndex = 1;
            this.labelPick.Text = StringTable.ip(-1571725331);
            // 
            // textBoxRecorder
            // 
            this.textBoxRecorder.Location = new System.Drawing.Point(294, 33);
            this.textBoxRecorder.Name = StringTable.ip(-1571734040);
            this.textBoxRecorder.Size = new System.Drawing.Size(151, 20);
            this.textBoxRecorder.TabIndex = 6;
            // 
            // labelRecorder
            // 
            this.labelRecorder.AutoSize = true;
            this.labelRecorder.Location = new System.Drawing.Point(215, 36);
            this.labelRecorder.Name = StringTable.ip(-1571686061);
            this.labelRecorder.Size = new System.Drawing.Size(54, 13);
            this.labelRecorder.TabIndex = 5;
            this.labelRecorder.Text = StringTable.ip(-1571734026);
            // 
            // textBoxInstrumentNumber
            // 
            this.textBoxInstrumentNumber.Location = new System.Drawing.Point(321, 57);
            this.textBoxInstrumentNumber.Name = StringTable.ip(-1571734138);
            this.textBoxInstrumentNumber.Size = new System.Drawing.Size(124, 20);
            this.textBoxInstrumentNumber.TabIndex = 10;
            // 
            // labelInstrumentNumber
            // 
            this.labelInstrumentNumber.AutoSize = true;
            this.labelInstrumentNumber.Location = new System.Drawing.Point(215, 60);
            this.labelInstrumentNumber.Name = StringTable.ip(-1571685960);
            this.labelInstrumentNumber.Size = new System.Drawing.Size(99, 13);
            this.labelInstrumentNumber.TabIndex = 9;
            this.labelInstrumentNumber.Text = StringTable.ip(-1571734100);
            // 
            // textBoxWorkplace
            // 
            this.textBoxWorkplace.Location = new System.Drawing.Point(64, 57);
            this.textBoxWorkplace.Name = StringTable.ip(-1571734091);
            this.textBoxWorkplace.Size = new System.Drawing.Size(142, 20);
            this.textBoxWorkplace.TabIndex = 8;
            // 
            // labelWorkplace
            // 
            this.labelWorkplace.AutoSize = true;
            this.labelWorkplace.Location = new System.Drawing.Point(8, 60);
            this.labelWorkplace.Name = StringTable.ip(-1571685926);
            this.labelWorkplace.Size = new System.Drawing.Size(51, 13);
            this.labelWorkplace.TabIndex = 7;
            this.labelWorkplace.Text = StringTable.ip(-1571734461);
            // 
            // dateTimePickerStartSurvey
            // 
            this.dateTimePickerStartSurvey.CustomFormat = StringTable.ip(-1571686023);
            this.dateTimePickerStartSurvey.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dateTimePickerStartSurvey.Location = new System.Drawing.Point(64, 33);
            this.dateTimePickerStartSurvey.Name = StringTable.ip(-1571686144);
            this.dateTimePickerStartSurvey.Size = new System.Drawing.Size(142, 20);
            this.dateTimePickerStartSurvey.TabIndex = 4;
            // 
            // labelStartSurvey
            // 
            this.labelStartSurvey.AutoSize = true;
            this.labelStartSurvey.Location = new System.Drawing.Point(8, 37);
            this.labelStartSurvey.Name = StringTable.ip(-1571686067);
            this.labelStartSurvey.Size = new System.Drawing.Size(33, 13);
            this.labelStartSurvey.TabIndex = 3;
            this.labelStartSurvey.Text = StringTable.ip(-1571686049);
            // 
            // TextBoxSurveyor
            // 
            this.TextBoxSurveyor.Location = new System.Drawing.Point(294, 6);
            this.TextBoxSurveyor.Name = StringTable.ip(-1571684673);
            this.TextBoxSurveyor.ReadOnly = true;
            this.TextBoxSurveyor.Size = new System.Drawing.Size(151, 20);
            this.TextBoxSurveyor.TabIndex = 2;
            this.TextBoxSurveyor.TabStop = false;
            // 
            // labelSurveyor
            // 
            this.labelSurveyor.AutoSize = true;
            this.labelSurveyor.Location = new System.Drawing.Point(215, 10);
            this.labelSurveyor.Name = StringTable.ip(-1571684622);
            this.labelSurveyor.Size = new System.Drawing.Size(52, 13);
            this.labelSurveyor.TabIndex = 1;
            this.labelSurveyor.Text = StringTable.ip(-1571684732);
            // 
            // labelSurveyType
            // 
            this.labelSurveyType.AutoSize = true;
            this.labelSurveyType.Font = new System.Drawing.Font(StringTable.ip(-1571686377), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelSurveyType.Location = new System.Drawing.Point(3, 10);
            this.labelSurveyType.Name = StringTable.ip(-1571734445);
            this.labelSurveyType.Size = new System.Drawing.Size(156, 13);
            this.labelSurveyType.TabIndex = 0;
            this.labelSurveyType.Text = StringTable.ip(-1571734432);
            // 
            // angleEditAzimuthObservered
            // 
            this.angleEditAzimuthObservered.SetAllowNegative(true);
            this.angleEditAzimuthObservered.SetNumberFormat(StringTable.ip(-1571687153));
            this.angleEditAzimuthObservered.Location = new System.Drawing.Point(160, 159);
            this.angleEditAzimuthObservered.Name = StringTable.ip(-1571734527);
            this.angleEditAzimuthObservered.Size = new System.Drawing.Size(100, 20);
            this.angleEditAzimuthObservered.TabIndex = 12;
            this.angleEditAzimuthObservered.SetUseDms(true);
            this.angleEditAzimuthObservered.SetValue(null);
            this.angleEditAzimuthObservered.AddValueChanged(new System.EventHandler(this.Value_Changed));
            // 
            // angleEditCalculatedBearing
            // 
            this.angleEditCalculatedBearing.SetAllowNegative(true);
            this.angleEditCalculatedBearing.SetNumberFormat(StringTable.ip(-1571687153));
            this.angleEditCalculatedBearing.Location = new System.Drawing.Point(386, 159);
            this.angleEditCalculatedBearing.Name = StringTable.ip(-1571734465);
            this.angleEditCalculatedBearing.ReadOnly = true;
            this.angleEditCalculatedBearing.Size = new System.Drawing.Size(100, 20);
            this.angleEditCalculatedBearing.TabIndex = 14;
            this.angleEditCalculatedBearing.TabStop = false;
            this.angleEditCalculatedBearing.SetUseDms(true);
            this.angleEditCalculatedBearing.SetValue(null);
            // 
            // labelCalculatedBearing
            // 
            this.labelCalculatedBearing.AutoSize = true;
            this.labelCalculatedBearing.Location = new System.Drawing.Point(268, 162);
            this.labelCalculatedBearing.Name = StringTable.ip(-1571715484);
            this.labelCalculatedBearing.Size = new System.Drawing.Size(112, 13);
            this.labelCalculatedBearing.TabIndex = 13;
            this.labelCalculatedBearing.Text = StringTable.ip(-1571734327);
            // 
            // ucGyroCommon
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.angleEditCalculatedBearing);
            this.Controls.Add(this.labelCalculatedBearing);
            this.Controls.Add(this.angleEditAzimuthObservered);
            this.Controls.Add(this.labelAzimuthObserved);
            this.Controls.Add(this.tableLayoutPanelPegs);
            this.Controls.Add(this.textBoxRecorder);
            this.Controls.Add(this.labelRecorder);
            this.Controls.Add(this.textBoxInstrumentNumber);
            this.Controls.Add(this.labelInstrumentNumber);
            this.Controls.Add(this.textBoxWorkplace);
            this.Controls.Add(this.labelWorkplace);
            this.Controls.Add(this.dateTimePickerStartSurvey);
            this.Controls.Add(this.labelStartSurvey);
            this.Controls.Add(this.TextBoxSurveyor);
            this.Controls.Add(this.labelSurveyor);
            this.Controls.Add(this.labelSurveyType);
            this.Name = StringTable.ip(-1571734291);
            this.Size = new System.Drawing.Size(499, 182);
            this.tableLayoutPanelPegs.ResumeLayout(false);
            this.tableLayoutPanelPegs.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownReferencePlanZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownReferencePlanY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownReferencePlanX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSetupPlanZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSetupPlanY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownSetupPlanX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxReferencePeg.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.comboBoxSetupPeg.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private DegreeTextBox angleEditAzimuthObservered;
        private System.Windows.Forms.Label labelAzimuthObserved;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanelPegs;
        private System.Windows.Forms.NumericUpDown numericUpDownReferencePlanZ;
        private System.Windows.Forms.NumericUpDown numericUpDownReferencePlanY;
        private System.Windows.Forms.NumericUpDown numericUpDownReferencePlanX;
        private System.Windows.Forms.NumericUpDown numericUpDownSetupPlanZ;
        private System.Windows.Forms.NumericUpDown numericUpDownSetupPlanY;
        private System.Windows.Forms.NumericUpDown numericUpDownSetupPlanX;
        private System.Windows.Forms.Label labelPeg;
        private System.Windows.Forms.Label labelSetup;
        private System.Windows.Forms.Label labelReference;
        private System.Windows.Forms.Label labelX;
        private System.Windows.Forms.Label labelY;
        private System.Windows.Forms.Label labelZ;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxReferencePeg;
        private DevExpress.XtraEditors.ComboBoxEdit comboBoxSetupPeg;
        private System.Windows.Forms.CheckBox CheckBoxSetupPlanet;
        private System.Windows.Forms.CheckBox checkBoxPickReferenceFromPlan;
        private System.Windows.Forms.Label labelPick;
        private System.Windows.Forms.TextBox textBoxRecorder;
        private System.Windows.Forms.Label labelRecorder;
        private System.Windows.Forms.TextBox textBoxInstrumentNumber;
        private System.Windows.Forms.Label labelInstrumentNumber;
        private System.Windows.Forms.TextBox textBoxWorkplace;
        private System.Windows.Forms.Label labelWorkplace;
        private System.Windows.Forms.DateTimePicker dateTimePickerStartSurvey;
        private System.Windows.Forms.Label labelStartSurvey;
        private System.Windows.Forms.TextBox TextBoxSurveyor;
        private System.Windows.Forms.Label labelSurveyor;
        private System.Windows.Forms.Label labelSurveyType;
        private DegreeTextBox angleEditCalculatedBearing;
        private System.Windows.Forms.Label labelCalculatedBearing;
    }
}
