namespace BrireLix.Survey.MineModeller
{
    partial class ucSingleSetupButton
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
            this.txtStatus = new System.Windows.Forms.TextBox();
            this.dtpDate = new System.Windows.Forms.DateTimePicker();
            this.lblDate = new System.Windows.Forms.Label();
            this.txtSurveyor = new System.Windows.Forms.TextBox();
            this.lblSurveyor = new System.Windows.Forms.Label();
            this.Label2 = new System.Windows.Forms.Label();
            this.cmdCreate = new System.Windows.Forms.Button();
            this.btnZoom = new System.Windows.Forms.Button();
            this.cmdOK = new System.Windows.Forms.Button();
            this.lblNewBtnName = new System.Windows.Forms.Label();
            this.txtNewBtnName = new System.Windows.Forms.TextBox();
            this.lblSetupPeg = new System.Windows.Forms.Label();
            this.cmbSetupPeg = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbBackSite = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblBackSite = new System.Windows.Forms.Label();
            this.tlpButton = new System.Windows.Forms.TableLayoutPanel();
            this.ucButton1LeftVA = new DegreeTextBox();
            this.ucButton1RightVA = new DegreeTextBox();
            this.ucButtonDifference = new DegreeTextBox();
            this.ucMeanVA1 = new DegreeTextBox();
            this.lblButtonLeftVA = new System.Windows.Forms.Label();
            this.lblButtonRightVA = new System.Windows.Forms.Label();
            this.lblButtonDifference = new System.Windows.Forms.Label();
            this.lblButtonMean = new System.Windows.Forms.Label();
            this.Label_Button = new System.Windows.Forms.Label();
            this.lblButtonTitle = new System.Windows.Forms.Label();
            this.tlpArcs = new System.Windows.Forms.TableLayoutPanel();
            this.ucArc2RightAngle = new DegreeTextBox();
            this.ucArcCheckRight = new DegreeTextBox();
            this.ucArc2RightToNew = new DegreeTextBox();
            this.ucArc2LeftAngle = new DegreeTextBox();
            this.ucArc2RightToBack = new DegreeTextBox();
            this.ucArcCheckLeft = new DegreeTextBox();
            this.ucArc1RightAngle = new DegreeTextBox();
            this.ucArc2LeftToNew = new DegreeTextBox();
            this.ucArc1LeftAngle = new DegreeTextBox();
            this.ucArcRightToNew = new DegreeTextBox();
            this.ucArc2LeftToBack = new DegreeTextBox();
            this.ucArc1LeftToNew = new DegreeTextBox();
            this.lblArcLeft = new System.Windows.Forms.Label();
            this.lblArcRight = new System.Windows.Forms.Label();
            this.lblArcAngle = new System.Windows.Forms.Label();
            this.lblArcCheck = new System.Windows.Forms.Label();
            this.lblArcMean = new System.Windows.Forms.Label();
            this.lblArcToBack = new System.Windows.Forms.Label();
            this.lblArcToNew = new System.Windows.Forms.Label();
            this.ucArc1LeftToBack = new DegreeTextBox();
            this.ucArc1RightToBack = new DegreeTextBox();
            this.ucArcMean = new DegreeTextBox();
            this.lblArcsTitle = new System.Windows.Forms.Label();
            this.ucArcDifference = new DegreeTextBox();
            this.lblArcDifference = new System.Windows.Forms.Label();
            this.tlpSetupToNew = new System.Windows.Forms.TableLayoutPanel();
            this.ucVD = new NumericTextBox();
            this.ucHD = new NumericTextBox();
            this.lblMeanVAHeader = new System.Windows.Forms.Label();
            this.lblInstHeight = new System.Windows.Forms.Label();
            this.lblBobsHeight = new System.Windows.Forms.Label();
            this.lblSlopeDist = new System.Windows.Forms.Label();
            this.lblHD = new System.Windows.Forms.Label();
            this.lblVD = new System.Windows.Forms.Label();
            this.ucButton1MeanAngle = new DegreeTextBox();
            this.ucInstHeight = new NumericTextBox();
            this.ucBobsHeight = new NumericTextBox();
            this.ucSlopeDist = new NumericTextBox();
            this.lbl_Button = new System.Windows.Forms.Label();
            this.lblSetupToNewTitle = new System.Windows.Forms.Label();
            this.tlpBackCheck = new System.Windows.Forms.TableLayoutPanel();
            this.lblBackCheckDifference = new System.Windows.Forms.Label();
            this.lblBackCheckDatabase = new System.Windows.Forms.Label();
            this.ucBackCheckSD = new NumericTextBox();
            this.ucBackCheckInstrHt = new NumericTextBox();
            this.ucBackCheckHDDelta = new NumericTextBox();
            this.ucBackCheckBtnHt = new NumericTextBox();
            this.ucBackCheckDBHD = new NumericTextBox();
            this.ucBackCheckLeftVA = new DegreeTextBox();
            this.ucBackCheckHDCorrected = new NumericTextBox();
            this.ucBackCheckElevationDelta = new NumericTextBox();
            this.ucBackCheckRightVA = new DegreeTextBox();
            this.ucMeanBackCheckVA = new DegreeTextBox();
            this.ucBackCheckDBElevation = new NumericTextBox();
            this.lblBackCheckLeft = new System.Windows.Forms.Label();
            this.ucBackCheckElevation = new NumericTextBox();
            this.lblBackCheckRight = new System.Windows.Forms.Label();
            this.lblBackCheckMean = new System.Windows.Forms.Label();
            this.lblBackCheckTitle = new System.Windows.Forms.Label();
            this.lblBackCheckElevation = new System.Windows.Forms.Label();
            this.lblBackCheckHD = new System.Windows.Forms.Label();
            this.lblBackCheckSD = new System.Windows.Forms.Label();
            this.lblBackCheckBtnHt = new System.Windows.Forms.Label();
            this.lblBackCheckInstrHt = new System.Windows.Forms.Label();
            this.lblBackCheckHeader = new System.Windows.Forms.Label();
            this.tlpCoordinates = new System.Windows.Forms.TableLayoutPanel();
            this.lblSetupPegRow = new System.Windows.Forms.Label();
            this.lblNorthings = new System.Windows.Forms.Label();
            this.lblEastings = new System.Windows.Forms.Label();
            this.lblRL = new System.Windows.Forms.Label();
            this.lblFloor = new System.Windows.Forms.Label();
            this.ucSetupPegNorthings = new NumericTextBox();
            this.ucSetupPegEastings = new NumericTextBox();
            this.ucSetupPegRL = new NumericTextBox();
            this.ucSetupPegFloor = new NumericTextBox();
            this.txtButtonNorthings = new NumericTextBox();
            this.txtButtonEastings = new NumericTextBox();
            this.txtButtonRL = new NumericTextBox();
            this.ucNewBtnFloor = new NumericTextBox();
            this.lblBackBearing = new System.Windows.Forms.Label();
            this.ucSetupToButtonAngle = new DegreeTextBox();
            this.lblForwardBearing = new System.Windows.Forms.Label();
            this.ucVA1 = new DegreeTextBox();
            this.lblNewBtnRow = new System.Windows.Forms.Label();
            this.lblRoofHeight = new System.Windows.Forms.Label();
            this.ucRoofHeight = new NumericTextBox();
            this.lblCoordinatesTitle = new System.Windows.Forms.Label();
            this.tlpComments = new System.Windows.Forms.TableLayoutPanel();
            this.lblFieldBook = new System.Windows.Forms.Label();
            this.txtFieldBookPage = new System.Windows.Forms.TextBox();
            this.lblFieldBookPage = new System.Windows.Forms.Label();
            this.txtFieldBook = new System.Windows.Forms.TextBox();
            this.txtNewComments = new DevExpress.XtraRichEdit.RichEditControl();
            this.lblComments = new System.Windows.Forms.Label();
            this.lblNewComments = new System.Windows.Forms.Label();
            this.txtNewCommentsOut = new System.Windows.Forms.RichTextBox();
            this.btnApprove = new System.Windows.Forms.Button();
            this.btnPrintSimpleDoc = new System.Windows.Forms.Button();
            this.btnExternalInstrument = new System.Windows.Forms.Button();
            this.btnQuickGetValues = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.tlpButtons = new System.Windows.Forms.TableLayoutPanel();
            this.btnEdit = new System.Windows.Forms.Button();
            this.pnlMain = new System.Windows.Forms.Panel();
            this.tablePanel1 = new DevExpress.Utils.Layout.TablePanel();
            this.ucGrade1 = new ucGrade();
            this.tlpHeader = new System.Windows.Forms.TableLayoutPanel();
            this.btnReadings = new System.Windows.Forms.Button();
            this.cmbPegType = new DevExpress.XtraEditors.ComboBoxEdit();
            this.cmbWorkPlace = new DevExpress.XtraEditors.ComboBoxEdit();
            this.lblPegType = new System.Windows.Forms.Label();
            this.lblWorkPlace = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.cmbSetupPeg.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbBackSite.Properties)).BeginInit();
            this.tlpButton.SuspendLayout();
            this.tlpArcs.SuspendLayout();
            this.tlpSetupToNew.SuspendLayout();
            this.tlpBackCheck.SuspendLayout();
            this.tlpCoordinates.SuspendLayout();
            this.tlpComments.SuspendLayout();
            this.pnlButtons.SuspendLayout();
            this.tlpButtons.SuspendLayout();
            this.pnlMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel1)).BeginInit();
            this.tablePanel1.SuspendLayout();
            this.tlpHeader.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPegType.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWorkPlace.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // txtStatus
            // 
            this.txtStatus.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtStatus.Location = new System.Drawing.Point(812, 3);
            this.txtStatus.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtStatus.Name = StringTable.Get(-1571731073);
            this.txtStatus.ReadOnly = true;
            this.txtStatus.Size = new System.Drawing.Size(275, 19);
            this.txtStatus.TabIndex = 17;
            this.txtStatus.TabStop = false;
            // 
            // dtpDate
            // 
            this.dtpDate.CustomFormat = StringTable.Get(-1571686023);
            this.dtpDate.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dtpDate.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpDate.Location = new System.Drawing.Point(575, 28);
            this.dtpDate.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.dtpDate.Name = StringTable.Get(-1571686144);
            this.dtpDate.Size = new System.Drawing.Size(420, 19);
            this.dtpDate.TabIndex = 6;
            // 
            // lblDate
            // 
            this.lblDate.AutoSize = true;
            this.lblDate.Location = new System.Drawing.Point(492, 25);
            this.lblDate.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblDate.Name = StringTable.Get(-1571686067);
            this.lblDate.Size = new System.Drawing.Size(33, 13);
            this.lblDate.TabIndex = 5;
            this.lblDate.Text = StringTable.Get(-1571686049);
            this.lblDate.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtSurveyor
            // 
            this.txtSurveyor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtSurveyor.Location = new System.Drawing.Point(68, 28);
            this.txtSurveyor.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtSurveyor.Name = StringTable.Get(-1571684673);
            this.txtSurveyor.ReadOnly = true;
            this.txtSurveyor.Size = new System.Drawing.Size(420, 19);
            this.txtSurveyor.TabIndex = 4;
            this.txtSurveyor.TabStop = false;
            this.txtSurveyor.WordWrap = false;
            // 
            // lblSurveyor
            // 
            this.lblSurveyor.AutoSize = true;
            this.lblSurveyor.Location = new System.Drawing.Point(2, 25);
            this.lblSurveyor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSurveyor.Name = StringTable.Get(-1571684622);
            this.lblSurveyor.Size = new System.Drawing.Size(52, 13);
            this.lblSurveyor.TabIndex = 3;
            this.lblSurveyor.Text = StringTable.Get(-1571684732);
            this.lblSurveyor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // Label2
            // 
            this.Label2.AutoSize = true;
            this.tlpHeader.SetColumnSpan(this.Label2, 2);
            this.Label2.Font = new System.Drawing.Font(StringTable.Get(-1571686377), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Label2.Location = new System.Drawing.Point(2, 0);
            this.Label2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.Label2.Name = StringTable.Get(-1571686342);
            this.Label2.Size = new System.Drawing.Size(134, 13);
            this.Label2.TabIndex = 0;
            this.Label2.Text = StringTable.Get(-1571749343);
            this.Label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmdCreate
            // 
            this.cmdCreate.AutoSize = true;
            this.cmdCreate.Image = ImageResources.GetBitmap78();
            this.cmdCreate.Location = new System.Drawing.Point(2, 3);
            this.cmdCreate.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cmdCreate.Name = StringTable.Get(-1571686172);
            this.cmdCreate.Size = new System.Drawing.Size(60, 39);
            this.cmdCreate.TabIndex = 19;
            this.cmdCreate.Text = StringTable.Get(-1571686154);
            this.cmdCreate.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cmdCreate.UseVisualStyleBackColor = true;
            this.cmdCreate.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnZoom
            // 
            this.btnZoom.AutoSize = true;
            this.btnZoom.Image = ImageResources.GetBitmap89();
            this.btnZoom.Location = new System.Drawing.Point(137, 3);
            this.btnZoom.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnZoom.Name = StringTable.Get(-1571686256);
            this.btnZoom.Size = new System.Drawing.Size(60, 39);
            this.btnZoom.TabIndex = 20;
            this.btnZoom.Text = StringTable.Get(-1571686238);
            this.btnZoom.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnZoom.UseVisualStyleBackColor = true;
            this.btnZoom.Click += new System.EventHandler(this.btnZoom_Click);
            // 
            // cmdOK
            // 
            this.cmdOK.AutoSize = true;
            this.cmdOK.Image = ImageResources.GetBitmap34();
            this.cmdOK.Location = new System.Drawing.Point(407, 3);
            this.cmdOK.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cmdOK.Name = StringTable.Get(-1571686259);
            this.cmdOK.Size = new System.Drawing.Size(60, 39);
            this.cmdOK.TabIndex = 21;
            this.cmdOK.Text = StringTable.Get(-1571686244);
            this.cmdOK.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.cmdOK.UseVisualStyleBackColor = true;
            this.cmdOK.Click += new System.EventHandler(this.cmdOK_Click);
            // 
            // lblNewBtnName
            // 
            this.lblNewBtnName.AutoSize = true;
            this.lblNewBtnName.Location = new System.Drawing.Point(492, 0);
            this.lblNewBtnName.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblNewBtnName.Name = StringTable.Get(-1571691424);
            this.lblNewBtnName.Size = new System.Drawing.Size(54, 13);
            this.lblNewBtnName.TabIndex = 1;
            this.lblNewBtnName.Text = StringTable.Get(-1571688953);
            this.lblNewBtnName.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // txtNewBtnName
            // 
            this.txtNewBtnName.AcceptsReturn = true;
            this.txtNewBtnName.Dock = System.Windows.Forms.DockStyle.Fill;
            this.txtNewBtnName.Location = new System.Drawing.Point(575, 3);
            this.txtNewBtnName.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtNewBtnName.Name = StringTable.Get(-1571731184);
            this.txtNewBtnName.Size = new System.Drawing.Size(420, 19);
            this.txtNewBtnName.TabIndex = 2;
            this.txtNewBtnName.Tag = "EnableDisable";
            this.txtNewBtnName.Leave += new System.EventHandler(this.txtNewSite_TextChanged);
            // 
            // lblSetupPeg
            // 
            this.lblSetupPeg.AutoSize = true;
            this.lblSetupPeg.Location = new System.Drawing.Point(2, 50);
            this.lblSetupPeg.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSetupPeg.Name = StringTable.Get(-1571686088);
            this.lblSetupPeg.Size = new System.Drawing.Size(60, 13);
            this.lblSetupPeg.TabIndex = 7;
            this.lblSetupPeg.Text = StringTable.Get(-1571685939);
            this.lblSetupPeg.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmbSetupPeg
            // 
            this.cmbSetupPeg.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbSetupPeg.Location = new System.Drawing.Point(68, 53);
            this.cmbSetupPeg.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cmbSetupPeg.Name = StringTable.Get(-1571685891);
            this.cmbSetupPeg.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbSetupPeg.Size = new System.Drawing.Size(420, 20);
            this.cmbSetupPeg.TabIndex = 8;
            this.cmbSetupPeg.Tag = "EnableDisable";
            this.cmbSetupPeg.SelectedIndexChanged += new System.EventHandler(this.cmbSetupPeg_SelectedIndexChanged);
            // 
            // cmbBackSite
            // 
            this.cmbBackSite.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbBackSite.Location = new System.Drawing.Point(575, 53);
            this.cmbBackSite.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cmbBackSite.Name = StringTable.Get(-1571686310);
            this.cmbBackSite.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbBackSite.Size = new System.Drawing.Size(420, 20);
            this.cmbBackSite.TabIndex = 10;
            this.cmbBackSite.Tag = "EnableDisable";
            this.cmbBackSite.SelectedIndexChanged += new System.EventHandler(this.cmbBackSite_SelectedIndexChanged_1);
            // 
            // lblBackSite
            // 
            this.lblBackSite.AutoSize = true;
            this.lblBackSite.Location = new System.Drawing.Point(492, 50);
            this.lblBackSite.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBackSite.Name = StringTable.Get(-1571685990);
            this.lblBackSite.Size = new System.Drawing.Size(79, 13);
            this.lblBackSite.TabIndex = 9;
            this.lblBackSite.Text = StringTable.Get(-1571685969);
            this.lblBackSite.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlpButton
            // 
            this.tlpButton.AutoSize = true;
            this.tlpButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tablePanel1.SetColumn(this.tlpButton, 0);
            this.tlpButton.ColumnCount = 2;
            this.tlpButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpButton.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpButton.Controls.Add(this.ucButton1LeftVA, 1, 2);
            this.tlpButton.Controls.Add(this.ucButton1RightVA, 1, 3);
            this.tlpButton.Controls.Add(this.ucButtonDifference, 1, 4);
            this.tlpButton.Controls.Add(this.ucMeanVA1, 1, 5);
            this.tlpButton.Controls.Add(this.lblButtonLeftVA, 0, 2);
            this.tlpButton.Controls.Add(this.lblButtonRightVA, 0, 3);
            this.tlpButton.Controls.Add(this.lblButtonDifference, 0, 4);
            this.tlpButton.Controls.Add(this.lblButtonMean, 0, 5);
            this.tlpButton.Controls.Add(this.Label_Button, 1, 1);
            this.tlpButton.Controls.Add(this.lblButtonTitle, 0, 0);
            this.tlpButton.Location = new System.Drawing.Point(2, 116);
            this.tlpButton.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tlpButton.Name = StringTable.Get(-1571731168);
            this.tablePanel1.SetRow(this.tlpButton, 1);
            this.tlpButton.RowCount = 7;
            this.tlpButton.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpButton.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpButton.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpButton.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpButton.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpButton.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpButton.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpButton.Size = new System.Drawing.Size(126, 134);
            this.tlpButton.TabIndex = 0;
            // 
            // ucButton1LeftVA
            // 
            this.ucButton1LeftVA.SetAllowNegative(true);
            this.ucButton1LeftVA.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucButton1LeftVA.Location = new System.Drawing.Point(43, 29);
            this.ucButton1LeftVA.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucButton1LeftVA.Name = StringTable.Get(-1571730994);
            this.ucButton1LeftVA.Size = new System.Drawing.Size(81, 21);
            this.ucButton1LeftVA.TabIndex = 4;
            this.ucButton1LeftVA.Tag = "EnableDisable";
            this.ucButton1LeftVA.Text = StringTable.Get(-1571687151);
            this.ucButton1LeftVA.SetUseDms(true);
            this.ucButton1LeftVA.SetValue(0D);
            this.ucButton1LeftVA.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            // 
            // ucButton1RightVA
            // 
            this.ucButton1RightVA.SetAllowNegative(true);
            this.ucButton1RightVA.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucButton1RightVA.Location = new System.Drawing.Point(43, 56);
            this.ucButton1RightVA.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucButton1RightVA.Name = StringTable.Get(-1571730970);
            this.ucButton1RightVA.Size = new System.Drawing.Size(81, 21);
            this.ucButton1RightVA.TabIndex = 7;
            this.ucButton1RightVA.Tag = "EnableDisable";
            this.ucButton1RightVA.Text = StringTable.Get(-1571687151);
            this.ucButton1RightVA.SetUseDms(true);
            this.ucButton1RightVA.SetValue(0D);
            this.ucButton1RightVA.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            // 
            // ucButtonDifference
            // 
            this.ucButtonDifference.SetAllowNegative(true);
            this.ucButtonDifference.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucButtonDifference.Location = new System.Drawing.Point(43, 83);
            this.ucButtonDifference.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucButtonDifference.Name = StringTable.Get(-1571730957);
            this.ucButtonDifference.ReadOnly = true;
            this.ucButtonDifference.Size = new System.Drawing.Size(81, 21);
            this.ucButtonDifference.TabIndex = 10;
            this.ucButtonDifference.TabStop = false;
            this.ucButtonDifference.Text = StringTable.Get(-1571687151);
            this.ucButtonDifference.SetUseDms(true);
            this.ucButtonDifference.SetValue(0D);
            // 
            // ucMeanVA1
            // 
            this.ucMeanVA1.SetAllowNegative(true);
            this.ucMeanVA1.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucMeanVA1.Location = new System.Drawing.Point(43, 110);
            this.ucMeanVA1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucMeanVA1.Name = StringTable.Get(-1571731029);
            this.ucMeanVA1.ReadOnly = true;
            this.ucMeanVA1.Size = new System.Drawing.Size(81, 21);
            this.ucMeanVA1.TabIndex = 13;
            this.ucMeanVA1.TabStop = false;
            this.ucMeanVA1.Text = StringTable.Get(-1571687151);
            this.ucMeanVA1.SetUseDms(true);
            this.ucMeanVA1.SetValue(0D);
            // 
            // lblButtonLeftVA
            // 
            this.lblButtonLeftVA.AutoSize = true;
            this.lblButtonLeftVA.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblButtonLeftVA.Location = new System.Drawing.Point(2, 26);
            this.lblButtonLeftVA.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblButtonLeftVA.Name = StringTable.Get(-1571696820);
            this.lblButtonLeftVA.Size = new System.Drawing.Size(37, 27);
            this.lblButtonLeftVA.TabIndex = 3;
            this.lblButtonLeftVA.Text = StringTable.Get(-1571686932);
            this.lblButtonLeftVA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblButtonRightVA
            // 
            this.lblButtonRightVA.AutoSize = true;
            this.lblButtonRightVA.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblButtonRightVA.Location = new System.Drawing.Point(2, 53);
            this.lblButtonRightVA.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblButtonRightVA.Name = StringTable.Get(-1571696872);
            this.lblButtonRightVA.Size = new System.Drawing.Size(37, 27);
            this.lblButtonRightVA.TabIndex = 6;
            this.lblButtonRightVA.Text = StringTable.Get(-1571686926);
            this.lblButtonRightVA.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblButtonDifference
            // 
            this.lblButtonDifference.AutoSize = true;
            this.lblButtonDifference.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblButtonDifference.Location = new System.Drawing.Point(2, 80);
            this.lblButtonDifference.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblButtonDifference.Name = StringTable.Get(-1571699725);
            this.lblButtonDifference.Size = new System.Drawing.Size(37, 27);
            this.lblButtonDifference.TabIndex = 9;
            this.lblButtonDifference.Text = StringTable.Get(-1571731389);
            this.lblButtonDifference.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblButtonMean
            // 
            this.lblButtonMean.AutoSize = true;
            this.lblButtonMean.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblButtonMean.Location = new System.Drawing.Point(2, 107);
            this.lblButtonMean.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblButtonMean.Name = StringTable.Get(-1571700190);
            this.lblButtonMean.Size = new System.Drawing.Size(37, 27);
            this.lblButtonMean.TabIndex = 12;
            this.lblButtonMean.Text = StringTable.Get(-1571687015);
            this.lblButtonMean.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // Label_Button
            // 
            this.Label_Button.AutoSize = true;
            this.Label_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Label_Button.Location = new System.Drawing.Point(43, 13);
            this.Label_Button.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.Label_Button.Name = StringTable.Get(-1571731369);
            this.Label_Button.Size = new System.Drawing.Size(81, 13);
            this.Label_Button.TabIndex = 1;
            this.Label_Button.Text = StringTable.Get(-1571731358);
            this.Label_Button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblButtonTitle
            // 
            this.lblButtonTitle.AutoSize = true;
            this.tlpButton.SetColumnSpan(this.lblButtonTitle, 2);
            this.lblButtonTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblButtonTitle.Font = new System.Drawing.Font(StringTable.Get(-1571686377), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblButtonTitle.Location = new System.Drawing.Point(2, 0);
            this.lblButtonTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblButtonTitle.Name = StringTable.Get(-1571691365);
            this.lblButtonTitle.Size = new System.Drawing.Size(122, 13);
            this.lblButtonTitle.TabIndex = 0;
            this.lblButtonTitle.Text = StringTable.Get(-1571686977);
            this.lblButtonTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlpArcs
            // 
            this.tlpArcs.AutoSize = true;
            this.tlpArcs.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tablePanel1.SetColumn(this.tlpArcs, 0);
            this.tlpArcs.ColumnCount = 5;
            this.tlpArcs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpArcs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpArcs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpArcs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpArcs.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpArcs.Controls.Add(this.ucArc2RightAngle, 4, 5);
            this.tlpArcs.Controls.Add(this.ucArcCheckRight, 2, 6);
            this.tlpArcs.Controls.Add(this.ucArc2RightToNew, 4, 4);
            this.tlpArcs.Controls.Add(this.ucArc2LeftAngle, 3, 5);
            this.tlpArcs.Controls.Add(this.ucArc2RightToBack, 4, 3);
            this.tlpArcs.Controls.Add(this.ucArcCheckLeft, 1, 6);
            this.tlpArcs.Controls.Add(this.ucArc1RightAngle, 2, 5);
            this.tlpArcs.Controls.Add(this.ucArc2LeftToNew, 3, 4);
            this.tlpArcs.Controls.Add(this.ucArc1LeftAngle, 1, 5);
            this.tlpArcs.Controls.Add(this.ucArcRightToNew, 2, 4);
            this.tlpArcs.Controls.Add(this.ucArc2LeftToBack, 3, 3);
            this.tlpArcs.Controls.Add(this.ucArc1LeftToNew, 1, 4);
            this.tlpArcs.Controls.Add(this.lblArcLeft, 1, 2);
            this.tlpArcs.Controls.Add(this.lblArcRight, 2, 2);
            this.tlpArcs.Controls.Add(this.lblArcAngle, 0, 5);
            this.tlpArcs.Controls.Add(this.lblArcCheck, 0, 6);
            this.tlpArcs.Controls.Add(this.lblArcMean, 0, 7);
            this.tlpArcs.Controls.Add(this.lblArcToBack, 0, 3);
            this.tlpArcs.Controls.Add(this.lblArcToNew, 0, 4);
            this.tlpArcs.Controls.Add(this.ucArc1LeftToBack, 1, 3);
            this.tlpArcs.Controls.Add(this.ucArc1RightToBack, 2, 3);
            this.tlpArcs.Controls.Add(this.ucArcMean, 1, 7);
            this.tlpArcs.Controls.Add(this.lblArcsTitle, 0, 0);
            this.tlpArcs.Controls.Add(this.ucArcDifference, 3, 7);
            this.tlpArcs.Controls.Add(this.lblArcDifference, 2, 7);
            this.tlpArcs.Location = new System.Drawing.Point(2, 256);
            this.tlpArcs.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tlpArcs.Name = StringTable.Get(-1571749180);
            this.tablePanel1.SetRow(this.tlpArcs, 2);
            this.tlpArcs.RowCount = 9;
            this.tlpArcs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpArcs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpArcs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpArcs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpArcs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpArcs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpArcs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpArcs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpArcs.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpArcs.Size = new System.Drawing.Size(358, 161);
            this.tlpArcs.TabIndex = 14;
            // 
            // ucArc2RightAngle
            // 
            this.ucArc2RightAngle.SetAllowNegative(true);
            this.ucArc2RightAngle.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArc2RightAngle.Location = new System.Drawing.Point(286, 82);
            this.ucArc2RightAngle.Margin = new System.Windows.Forms.Padding(2);
            this.ucArc2RightAngle.Name = StringTable.Get(-1571731306);
            this.ucArc2RightAngle.ReadOnly = true;
            this.ucArc2RightAngle.Size = new System.Drawing.Size(70, 21);
            this.ucArc2RightAngle.TabIndex = 29;
            this.ucArc2RightAngle.TabStop = false;
            this.ucArc2RightAngle.Text = StringTable.Get(-1571687151);
            this.ucArc2RightAngle.SetUseDms(true);
            this.ucArc2RightAngle.SetValue(0D);
            // 
            // ucArcCheckRight
            // 
            this.ucArcCheckRight.SetAllowNegative(true);
            this.ucArcCheckRight.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArcCheckRight.Location = new System.Drawing.Point(138, 110);
            this.ucArcCheckRight.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucArcCheckRight.Name = StringTable.Get(-1571731227);
            this.ucArcCheckRight.ReadOnly = true;
            this.ucArcCheckRight.Size = new System.Drawing.Size(66, 21);
            this.ucArcCheckRight.TabIndex = 24;
            this.ucArcCheckRight.TabStop = false;
            this.ucArcCheckRight.Text = StringTable.Get(-1571687151);
            this.ucArcCheckRight.SetUseDms(true);
            this.ucArcCheckRight.SetValue(0D);
            // 
            // ucArc2RightToNew
            // 
            this.ucArc2RightToNew.SetAllowNegative(true);
            this.ucArc2RightToNew.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArc2RightToNew.Location = new System.Drawing.Point(286, 55);
            this.ucArc2RightToNew.Margin = new System.Windows.Forms.Padding(2);
            this.ucArc2RightToNew.Name = StringTable.Get(-1571730568);
            this.ucArc2RightToNew.Size = new System.Drawing.Size(70, 21);
            this.ucArc2RightToNew.TabIndex = 27;
            this.ucArc2RightToNew.Tag = "EnableDisable";
            this.ucArc2RightToNew.Text = StringTable.Get(-1571687151);
            this.ucArc2RightToNew.SetUseDms(true);
            this.ucArc2RightToNew.SetValue(0D);
            // 
            // ucArc2LeftAngle
            // 
            this.ucArc2LeftAngle.SetAllowNegative(true);
            this.ucArc2LeftAngle.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArc2LeftAngle.Location = new System.Drawing.Point(208, 82);
            this.ucArc2LeftAngle.Margin = new System.Windows.Forms.Padding(2);
            this.ucArc2LeftAngle.Name = StringTable.Get(-1571731266);
            this.ucArc2LeftAngle.ReadOnly = true;
            this.ucArc2LeftAngle.Size = new System.Drawing.Size(74, 21);
            this.ucArc2LeftAngle.TabIndex = 28;
            this.ucArc2LeftAngle.TabStop = false;
            this.ucArc2LeftAngle.Text = StringTable.Get(-1571687151);
            this.ucArc2LeftAngle.SetUseDms(true);
            this.ucArc2LeftAngle.SetValue(0D);
            // 
            // ucArc2RightToBack
            // 
            this.ucArc2RightToBack.SetAllowNegative(true);
            this.ucArc2RightToBack.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArc2RightToBack.Location = new System.Drawing.Point(286, 28);
            this.ucArc2RightToBack.Margin = new System.Windows.Forms.Padding(2);
            this.ucArc2RightToBack.Name = StringTable.Get(-1571730494);
            this.ucArc2RightToBack.Size = new System.Drawing.Size(70, 21);
            this.ucArc2RightToBack.TabIndex = 23;
            this.ucArc2RightToBack.Tag = "EnableDisable";
            this.ucArc2RightToBack.Text = StringTable.Get(-1571687151);
            this.ucArc2RightToBack.SetUseDms(true);
            this.ucArc2RightToBack.SetValue(0D);
            // 
            // ucArcCheckLeft
            // 
            this.ucArcCheckLeft.SetAllowNegative(true);
            this.ucArcCheckLeft.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArcCheckLeft.Location = new System.Drawing.Point(69, 110);
            this.ucArcCheckLeft.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucArcCheckLeft.Name = StringTable.Get(-1571731316);
            this.ucArcCheckLeft.ReadOnly = true;
            this.ucArcCheckLeft.Size = new System.Drawing.Size(65, 21);
            this.ucArcCheckLeft.TabIndex = 23;
            this.ucArcCheckLeft.TabStop = false;
            this.ucArcCheckLeft.Text = StringTable.Get(-1571687151);
            this.ucArcCheckLeft.SetUseDms(true);
            this.ucArcCheckLeft.SetValue(0D);
            // 
            // ucArc1RightAngle
            // 
            this.ucArc1RightAngle.SetAllowNegative(true);
            this.ucArc1RightAngle.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArc1RightAngle.Location = new System.Drawing.Point(138, 83);
            this.ucArc1RightAngle.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucArc1RightAngle.Name = StringTable.Get(-1571730615);
            this.ucArc1RightAngle.ReadOnly = true;
            this.ucArc1RightAngle.Size = new System.Drawing.Size(66, 21);
            this.ucArc1RightAngle.TabIndex = 19;
            this.ucArc1RightAngle.TabStop = false;
            this.ucArc1RightAngle.Text = StringTable.Get(-1571687151);
            this.ucArc1RightAngle.SetUseDms(true);
            this.ucArc1RightAngle.SetValue(0D);
            // 
            // ucArc2LeftToNew
            // 
            this.ucArc2LeftToNew.SetAllowNegative(true);
            this.ucArc2LeftToNew.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArc2LeftToNew.Location = new System.Drawing.Point(208, 55);
            this.ucArc2LeftToNew.Margin = new System.Windows.Forms.Padding(2);
            this.ucArc2LeftToNew.Name = StringTable.Get(-1571730686);
            this.ucArc2LeftToNew.Size = new System.Drawing.Size(74, 21);
            this.ucArc2LeftToNew.TabIndex = 25;
            this.ucArc2LeftToNew.Tag = "EnableDisable";
            this.ucArc2LeftToNew.Text = StringTable.Get(-1571687151);
            this.ucArc2LeftToNew.SetUseDms(true);
            this.ucArc2LeftToNew.SetValue(0D);
            // 
            // ucArc1LeftAngle
            // 
            this.ucArc1LeftAngle.SetAllowNegative(true);
            this.ucArc1LeftAngle.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArc1LeftAngle.Location = new System.Drawing.Point(69, 83);
            this.ucArc1LeftAngle.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucArc1LeftAngle.Name = StringTable.Get(-1571730607);
            this.ucArc1LeftAngle.ReadOnly = true;
            this.ucArc1LeftAngle.Size = new System.Drawing.Size(65, 21);
            this.ucArc1LeftAngle.TabIndex = 18;
            this.ucArc1LeftAngle.TabStop = false;
            this.ucArc1LeftAngle.Text = StringTable.Get(-1571687151);
            this.ucArc1LeftAngle.SetUseDms(true);
            this.ucArc1LeftAngle.SetValue(0D);
            // 
            // ucArcRightToNew
            // 
            this.ucArcRightToNew.SetAllowNegative(true);
            this.ucArcRightToNew.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArcRightToNew.Location = new System.Drawing.Point(138, 56);
            this.ucArcRightToNew.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucArcRightToNew.Name = StringTable.Get(-1571730641);
            this.ucArcRightToNew.Size = new System.Drawing.Size(66, 21);
            this.ucArcRightToNew.TabIndex = 5;
            this.ucArcRightToNew.Tag = "EnableDisable";
            this.ucArcRightToNew.Text = StringTable.Get(-1571687151);
            this.ucArcRightToNew.SetUseDms(true);
            this.ucArcRightToNew.SetValue(0D);
            this.ucArcRightToNew.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            // 
            // ucArc2LeftToBack
            // 
            this.ucArc2LeftToBack.SetAllowNegative(true);
            this.ucArc2LeftToBack.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArc2LeftToBack.Location = new System.Drawing.Point(208, 28);
            this.ucArc2LeftToBack.Margin = new System.Windows.Forms.Padding(2);
            this.ucArc2LeftToBack.Name = StringTable.Get(-1571730451);
            this.ucArc2LeftToBack.Size = new System.Drawing.Size(74, 21);
            this.ucArc2LeftToBack.TabIndex = 22;
            this.ucArc2LeftToBack.Tag = "EnableDisable";
            this.ucArc2LeftToBack.Text = StringTable.Get(-1571687151);
            this.ucArc2LeftToBack.SetUseDms(true);
            this.ucArc2LeftToBack.SetValue(0D);
            // 
            // ucArc1LeftToNew
            // 
            this.ucArc1LeftToNew.SetAllowNegative(true);
            this.ucArc1LeftToNew.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArc1LeftToNew.Location = new System.Drawing.Point(69, 56);
            this.ucArc1LeftToNew.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucArc1LeftToNew.Name = StringTable.Get(-1571730631);
            this.ucArc1LeftToNew.Size = new System.Drawing.Size(65, 21);
            this.ucArc1LeftToNew.TabIndex = 4;
            this.ucArc1LeftToNew.Tag = "EnableDisable";
            this.ucArc1LeftToNew.Text = StringTable.Get(-1571687151);
            this.ucArc1LeftToNew.SetUseDms(true);
            this.ucArc1LeftToNew.SetValue(0D);
            this.ucArc1LeftToNew.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            // 
            // lblArcLeft
            // 
            this.lblArcLeft.AutoSize = true;
            this.lblArcLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblArcLeft.Location = new System.Drawing.Point(69, 13);
            this.lblArcLeft.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblArcLeft.Name = StringTable.Get(-1571715553);
            this.lblArcLeft.Size = new System.Drawing.Size(65, 13);
            this.lblArcLeft.TabIndex = 3;
            this.lblArcLeft.Text = StringTable.Get(-1571730441);
            this.lblArcLeft.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblArcRight
            // 
            this.lblArcRight.AutoSize = true;
            this.lblArcRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblArcRight.Location = new System.Drawing.Point(138, 13);
            this.lblArcRight.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblArcRight.Name = StringTable.Get(-1571715571);
            this.lblArcRight.Size = new System.Drawing.Size(66, 13);
            this.lblArcRight.TabIndex = 4;
            this.lblArcRight.Text = StringTable.Get(-1571730550);
            this.lblArcRight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblArcAngle
            // 
            this.lblArcAngle.AutoSize = true;
            this.lblArcAngle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblArcAngle.Location = new System.Drawing.Point(2, 80);
            this.lblArcAngle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblArcAngle.Name = StringTable.Get(-1571715138);
            this.lblArcAngle.Size = new System.Drawing.Size(63, 27);
            this.lblArcAngle.TabIndex = 17;
            this.lblArcAngle.Text = StringTable.Get(-1571730530);
            this.lblArcAngle.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblArcCheck
            // 
            this.lblArcCheck.AutoSize = true;
            this.lblArcCheck.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblArcCheck.Location = new System.Drawing.Point(2, 107);
            this.lblArcCheck.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblArcCheck.Name = StringTable.Get(-1571730516);
            this.lblArcCheck.Size = new System.Drawing.Size(63, 27);
            this.lblArcCheck.TabIndex = 22;
            this.lblArcCheck.Text = StringTable.Get(-1571730498);
            this.lblArcCheck.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblArcMean
            // 
            this.lblArcMean.AutoSize = true;
            this.lblArcMean.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblArcMean.Location = new System.Drawing.Point(2, 134);
            this.lblArcMean.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblArcMean.Name = StringTable.Get(-1571730865);
            this.lblArcMean.Size = new System.Drawing.Size(63, 27);
            this.lblArcMean.TabIndex = 25;
            this.lblArcMean.Text = StringTable.Get(-1571730879);
            this.lblArcMean.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblArcToBack
            // 
            this.lblArcToBack.AutoSize = true;
            this.lblArcToBack.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblArcToBack.Location = new System.Drawing.Point(2, 26);
            this.lblArcToBack.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblArcToBack.Name = StringTable.Get(-1571730863);
            this.lblArcToBack.Size = new System.Drawing.Size(63, 27);
            this.lblArcToBack.TabIndex = 7;
            this.lblArcToBack.Text = StringTable.Get(-1571730845);
            this.lblArcToBack.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblArcToNew
            // 
            this.lblArcToNew.AutoSize = true;
            this.lblArcToNew.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblArcToNew.Location = new System.Drawing.Point(2, 53);
            this.lblArcToNew.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblArcToNew.Name = StringTable.Get(-1571730825);
            this.lblArcToNew.Size = new System.Drawing.Size(63, 27);
            this.lblArcToNew.TabIndex = 12;
            this.lblArcToNew.Text = StringTable.Get(-1571730935);
            this.lblArcToNew.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucArc1LeftToBack
            // 
            this.ucArc1LeftToBack.SetAllowNegative(true);
            this.ucArc1LeftToBack.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArc1LeftToBack.Location = new System.Drawing.Point(69, 29);
            this.ucArc1LeftToBack.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucArc1LeftToBack.Name = StringTable.Get(-1571730916);
            this.ucArc1LeftToBack.Size = new System.Drawing.Size(65, 21);
            this.ucArc1LeftToBack.TabIndex = 0;
            this.ucArc1LeftToBack.Tag = "EnableDisable";
            this.ucArc1LeftToBack.Text = StringTable.Get(-1571687151);
            this.ucArc1LeftToBack.SetUseDms(true);
            this.ucArc1LeftToBack.SetValue(0D);
            this.ucArc1LeftToBack.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            // 
            // ucArc1RightToBack
            // 
            this.ucArc1RightToBack.SetAllowNegative(true);
            this.ucArc1RightToBack.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArc1RightToBack.Location = new System.Drawing.Point(138, 29);
            this.ucArc1RightToBack.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucArc1RightToBack.Name = StringTable.Get(-1571730906);
            this.ucArc1RightToBack.Size = new System.Drawing.Size(66, 21);
            this.ucArc1RightToBack.TabIndex = 1;
            this.ucArc1RightToBack.Tag = "EnableDisable";
            this.ucArc1RightToBack.Text = StringTable.Get(-1571687151);
            this.ucArc1RightToBack.SetUseDms(true);
            this.ucArc1RightToBack.SetValue(0D);
            this.ucArc1RightToBack.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            // 
            // ucArcMean
            // 
            this.ucArcMean.SetAllowNegative(true);
            this.ucArcMean.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArcMean.Location = new System.Drawing.Point(69, 137);
            this.ucArcMean.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucArcMean.Name = StringTable.Get(-1571730895);
            this.ucArcMean.ReadOnly = true;
            this.ucArcMean.Size = new System.Drawing.Size(65, 21);
            this.ucArcMean.TabIndex = 26;
            this.ucArcMean.TabStop = false;
            this.ucArcMean.Text = StringTable.Get(-1571687151);
            this.ucArcMean.SetUseDms(true);
            this.ucArcMean.SetValue(0D);
            // 
            // lblArcsTitle
            // 
            this.lblArcsTitle.AutoSize = true;
            this.tlpArcs.SetColumnSpan(this.lblArcsTitle, 2);
            this.lblArcsTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblArcsTitle.Font = new System.Drawing.Font(StringTable.Get(-1571686377), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblArcsTitle.Location = new System.Drawing.Point(2, 0);
            this.lblArcsTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblArcsTitle.Name = StringTable.Get(-1571730806);
            this.lblArcsTitle.Size = new System.Drawing.Size(132, 13);
            this.lblArcsTitle.TabIndex = 0;
            this.lblArcsTitle.Text = StringTable.Get(-1571689026);
            this.lblArcsTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucArcDifference
            // 
            this.ucArcDifference.SetAllowNegative(true);
            this.ucArcDifference.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucArcDifference.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucArcDifference.Location = new System.Drawing.Point(208, 136);
            this.ucArcDifference.Margin = new System.Windows.Forms.Padding(2);
            this.ucArcDifference.Name = StringTable.Get(-1571731238);
            this.ucArcDifference.ReadOnly = true;
            this.ucArcDifference.Size = new System.Drawing.Size(74, 21);
            this.ucArcDifference.TabIndex = 30;
            this.ucArcDifference.TabStop = false;
            this.ucArcDifference.Text = StringTable.Get(-1571687151);
            this.ucArcDifference.SetUseDms(true);
            this.ucArcDifference.SetValue(0D);
            // 
            // lblArcDifference
            // 
            this.lblArcDifference.AutoSize = true;
            this.lblArcDifference.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblArcDifference.Location = new System.Drawing.Point(139, 134);
            this.lblArcDifference.Name = StringTable.Get(-1571715492);
            this.lblArcDifference.Size = new System.Drawing.Size(64, 27);
            this.lblArcDifference.TabIndex = 31;
            this.lblArcDifference.Text = StringTable.Get(-1571687096);
            this.lblArcDifference.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tlpSetupToNew
            // 
            this.tlpSetupToNew.AutoSize = true;
            this.tablePanel1.SetColumn(this.tlpSetupToNew, 0);
            this.tlpSetupToNew.ColumnCount = 7;
            this.tlpSetupToNew.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSetupToNew.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSetupToNew.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSetupToNew.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSetupToNew.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSetupToNew.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSetupToNew.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpSetupToNew.Controls.Add(this.ucVD, 6, 1);
            this.tlpSetupToNew.Controls.Add(this.ucHD, 5, 1);
            this.tlpSetupToNew.Controls.Add(this.lblMeanVAHeader, 1, 0);
            this.tlpSetupToNew.Controls.Add(this.lblInstHeight, 2, 0);
            this.tlpSetupToNew.Controls.Add(this.lblBobsHeight, 3, 0);
            this.tlpSetupToNew.Controls.Add(this.lblSlopeDist, 4, 0);
            this.tlpSetupToNew.Controls.Add(this.lblHD, 5, 0);
            this.tlpSetupToNew.Controls.Add(this.lblVD, 6, 0);
            this.tlpSetupToNew.Controls.Add(this.ucButton1MeanAngle, 1, 1);
            this.tlpSetupToNew.Controls.Add(this.ucInstHeight, 2, 1);
            this.tlpSetupToNew.Controls.Add(this.ucBobsHeight, 3, 1);
            this.tlpSetupToNew.Controls.Add(this.ucSlopeDist, 4, 1);
            this.tlpSetupToNew.Controls.Add(this.lbl_Button, 0, 1);
            this.tlpSetupToNew.Controls.Add(this.lblSetupToNewTitle, 0, 0);
            this.tlpSetupToNew.Location = new System.Drawing.Point(2, 423);
            this.tlpSetupToNew.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tlpSetupToNew.Name = StringTable.Get(-1571730770);
            this.tablePanel1.SetRow(this.tlpSetupToNew, 3);
            this.tlpSetupToNew.RowCount = 4;
            this.tlpSetupToNew.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSetupToNew.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSetupToNew.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSetupToNew.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpSetupToNew.Size = new System.Drawing.Size(564, 40);
            this.tlpSetupToNew.TabIndex = 18;
            // 
            // ucVD
            // 
            this.ucVD.SetAutoSelect(true);
            this.ucVD.SetDecimalPlaces(3);
            this.ucVD.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucVD.Location = new System.Drawing.Point(483, 16);
            this.ucVD.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucVD.SetMaxValue(0D);
            this.ucVD.SetMinValue(0D);
            this.ucVD.Name = StringTable.Get(-1571732121);
            this.ucVD.ReadOnly = true;
            this.ucVD.Size = new System.Drawing.Size(79, 21);
            this.ucVD.TabIndex = 15;
            this.ucVD.TabStop = false;
            this.ucVD.WriteValue(null);
            // 
            // ucHD
            // 
            this.ucHD.SetAutoSelect(true);
            this.ucHD.SetDecimalPlaces(3);
            this.ucHD.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucHD.Location = new System.Drawing.Point(411, 16);
            this.ucHD.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucHD.SetMaxValue(0D);
            this.ucHD.SetMinValue(0D);
            this.ucHD.Name = StringTable.Get(-1571732217);
            this.ucHD.ReadOnly = true;
            this.ucHD.Size = new System.Drawing.Size(68, 21);
            this.ucHD.TabIndex = 14;
            this.ucHD.TabStop = false;
            this.ucHD.WriteValue(null);
            // 
            // lblMeanVAHeader
            // 
            this.lblMeanVAHeader.AutoSize = true;
            this.lblMeanVAHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblMeanVAHeader.Location = new System.Drawing.Point(78, 0);
            this.lblMeanVAHeader.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblMeanVAHeader.Name = StringTable.Get(-1571732201);
            this.lblMeanVAHeader.Size = new System.Drawing.Size(99, 13);
            this.lblMeanVAHeader.TabIndex = 2;
            this.lblMeanVAHeader.Text = StringTable.Get(-1571732183);
            this.lblMeanVAHeader.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblInstHeight
            // 
            this.lblInstHeight.AutoSize = true;
            this.lblInstHeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblInstHeight.Location = new System.Drawing.Point(181, 0);
            this.lblInstHeight.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblInstHeight.Name = StringTable.Get(-1571732170);
            this.lblInstHeight.Size = new System.Drawing.Size(66, 13);
            this.lblInstHeight.TabIndex = 3;
            this.lblInstHeight.Text = StringTable.Get(-1571685762);
            this.lblInstHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBobsHeight
            // 
            this.lblBobsHeight.AutoSize = true;
            this.lblBobsHeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBobsHeight.Location = new System.Drawing.Point(251, 0);
            this.lblBobsHeight.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBobsHeight.Name = StringTable.Get(-1571732024);
            this.lblBobsHeight.Size = new System.Drawing.Size(59, 13);
            this.lblBobsHeight.TabIndex = 4;
            this.lblBobsHeight.Text = StringTable.Get(-1571685885);
            this.lblBobsHeight.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSlopeDist
            // 
            this.lblSlopeDist.AutoSize = true;
            this.lblSlopeDist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSlopeDist.Location = new System.Drawing.Point(314, 0);
            this.lblSlopeDist.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSlopeDist.Name = StringTable.Get(-1571732006);
            this.lblSlopeDist.Size = new System.Drawing.Size(93, 13);
            this.lblSlopeDist.TabIndex = 5;
            this.lblSlopeDist.Text = StringTable.Get(-1571685850);
            this.lblSlopeDist.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHD
            // 
            this.lblHD.AutoSize = true;
            this.lblHD.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblHD.Location = new System.Drawing.Point(411, 0);
            this.lblHD.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblHD.Name = StringTable.Get(-1571731988);
            this.lblHD.Size = new System.Drawing.Size(68, 13);
            this.lblHD.TabIndex = 6;
            this.lblHD.Text = StringTable.Get(-1571685687);
            this.lblHD.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblVD
            // 
            this.lblVD.AutoSize = true;
            this.lblVD.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblVD.Location = new System.Drawing.Point(483, 0);
            this.lblVD.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblVD.Name = StringTable.Get(-1571731970);
            this.lblVD.Size = new System.Drawing.Size(79, 13);
            this.lblVD.TabIndex = 7;
            this.lblVD.Text = StringTable.Get(-1571731984);
            this.lblVD.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucButton1MeanAngle
            // 
            this.ucButton1MeanAngle.SetAllowNegative(true);
            this.ucButton1MeanAngle.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucButton1MeanAngle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucButton1MeanAngle.Location = new System.Drawing.Point(78, 16);
            this.ucButton1MeanAngle.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucButton1MeanAngle.Name = StringTable.Get(-1571732066);
            this.ucButton1MeanAngle.ReadOnly = true;
            this.ucButton1MeanAngle.Size = new System.Drawing.Size(99, 21);
            this.ucButton1MeanAngle.TabIndex = 10;
            this.ucButton1MeanAngle.TabStop = false;
            this.ucButton1MeanAngle.SetUseDms(true);
            this.ucButton1MeanAngle.SetValue(null);
            // 
            // ucInstHeight
            // 
            this.ucInstHeight.SetAutoSelect(true);
            this.ucInstHeight.SetDecimalPlaces(3);
            this.ucInstHeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucInstHeight.Location = new System.Drawing.Point(181, 16);
            this.ucInstHeight.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucInstHeight.SetMaxValue(0D);
            this.ucInstHeight.SetMinValue(0D);
            this.ucInstHeight.Name = StringTable.Get(-1571732034);
            this.ucInstHeight.Size = new System.Drawing.Size(66, 21);
            this.ucInstHeight.TabIndex = 0;
            this.ucInstHeight.Tag = "EnableDisable";
            this.ucInstHeight.WriteValue(null);
            this.ucInstHeight.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            this.ucInstHeight.Validated += new System.EventHandler(this.ucBackCheckInstrHt_ValueChanged);
            // 
            // ucBobsHeight
            // 
            this.ucBobsHeight.SetAutoSelect(true);
            this.ucBobsHeight.SetDecimalPlaces(3);
            this.ucBobsHeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucBobsHeight.Location = new System.Drawing.Point(251, 16);
            this.ucBobsHeight.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucBobsHeight.SetMaxValue(0D);
            this.ucBobsHeight.SetMinValue(0D);
            this.ucBobsHeight.Name = StringTable.Get(-1571732392);
            this.ucBobsHeight.Size = new System.Drawing.Size(59, 21);
            this.ucBobsHeight.TabIndex = 1;
            this.ucBobsHeight.Tag = "EnableDisable";
            this.ucBobsHeight.WriteValue(null);
            this.ucBobsHeight.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            // 
            // ucSlopeDist
            // 
            this.ucSlopeDist.SetAutoSelect(true);
            this.ucSlopeDist.SetDecimalPlaces(3);
            this.ucSlopeDist.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucSlopeDist.Location = new System.Drawing.Point(314, 16);
            this.ucSlopeDist.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucSlopeDist.SetMaxValue(0D);
            this.ucSlopeDist.SetMinValue(0D);
            this.ucSlopeDist.Name = StringTable.Get(-1571732364);
            this.ucSlopeDist.Size = new System.Drawing.Size(93, 21);
            this.ucSlopeDist.TabIndex = 2;
            this.ucSlopeDist.Tag = "EnableDisable";
            this.ucSlopeDist.WriteValue(null);
            this.ucSlopeDist.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            // 
            // lbl_Button
            // 
            this.lbl_Button.AutoSize = true;
            this.lbl_Button.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lbl_Button.Location = new System.Drawing.Point(2, 13);
            this.lbl_Button.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lbl_Button.Name = StringTable.Get(-1571732258);
            this.lbl_Button.Size = new System.Drawing.Size(72, 27);
            this.lbl_Button.TabIndex = 27;
            this.lbl_Button.Text = StringTable.Get(-1571732245);
            this.lbl_Button.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSetupToNewTitle
            // 
            this.lblSetupToNewTitle.AutoSize = true;
            this.lblSetupToNewTitle.Font = new System.Drawing.Font(StringTable.Get(-1571723192), 8.142858F, System.Drawing.FontStyle.Bold);
            this.lblSetupToNewTitle.Location = new System.Drawing.Point(3, 0);
            this.lblSetupToNewTitle.Name = StringTable.Get(-1571730722);
            this.lblSetupToNewTitle.Size = new System.Drawing.Size(62, 13);
            this.lblSetupToNewTitle.TabIndex = 28;
            this.lblSetupToNewTitle.Text = StringTable.Get(-1571732344);
            this.lblSetupToNewTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlpBackCheck
            // 
            this.tlpBackCheck.AutoSize = true;
            this.tlpBackCheck.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tablePanel1.SetColumn(this.tlpBackCheck, 0);
            this.tlpBackCheck.ColumnCount = 7;
            this.tlpBackCheck.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpBackCheck.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpBackCheck.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpBackCheck.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpBackCheck.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpBackCheck.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpBackCheck.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpBackCheck.Controls.Add(this.lblBackCheckDifference, 2, 4);
            this.tlpBackCheck.Controls.Add(this.lblBackCheckDatabase, 2, 3);
            this.tlpBackCheck.Controls.Add(this.ucBackCheckSD, 4, 2);
            this.tlpBackCheck.Controls.Add(this.ucBackCheckInstrHt, 2, 2);
            this.tlpBackCheck.Controls.Add(this.ucBackCheckHDDelta, 5, 4);
            this.tlpBackCheck.Controls.Add(this.ucBackCheckBtnHt, 3, 2);
            this.tlpBackCheck.Controls.Add(this.ucBackCheckDBHD, 5, 3);
            this.tlpBackCheck.Controls.Add(this.ucBackCheckLeftVA, 1, 2);
            this.tlpBackCheck.Controls.Add(this.ucBackCheckHDCorrected, 5, 2);
            this.tlpBackCheck.Controls.Add(this.ucBackCheckElevationDelta, 6, 4);
            this.tlpBackCheck.Controls.Add(this.ucBackCheckRightVA, 1, 3);
            this.tlpBackCheck.Controls.Add(this.ucMeanBackCheckVA, 1, 4);
            this.tlpBackCheck.Controls.Add(this.ucBackCheckDBElevation, 6, 3);
            this.tlpBackCheck.Controls.Add(this.lblBackCheckLeft, 0, 2);
            this.tlpBackCheck.Controls.Add(this.ucBackCheckElevation, 6, 2);
            this.tlpBackCheck.Controls.Add(this.lblBackCheckRight, 0, 3);
            this.tlpBackCheck.Controls.Add(this.lblBackCheckMean, 0, 4);
            this.tlpBackCheck.Controls.Add(this.lblBackCheckTitle, 0, 0);
            this.tlpBackCheck.Controls.Add(this.lblBackCheckElevation, 6, 1);
            this.tlpBackCheck.Controls.Add(this.lblBackCheckHD, 5, 1);
            this.tlpBackCheck.Controls.Add(this.lblBackCheckSD, 4, 1);
            this.tlpBackCheck.Controls.Add(this.lblBackCheckBtnHt, 3, 1);
            this.tlpBackCheck.Controls.Add(this.lblBackCheckInstrHt, 2, 1);
            this.tlpBackCheck.Controls.Add(this.lblBackCheckHeader, 0, 1);
            this.tlpBackCheck.Location = new System.Drawing.Point(2, 3);
            this.tlpBackCheck.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tlpBackCheck.Name = StringTable.Get(-1571749143);
            this.tablePanel1.SetRow(this.tlpBackCheck, 0);
            this.tlpBackCheck.RowCount = 6;
            this.tlpBackCheck.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpBackCheck.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpBackCheck.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpBackCheck.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpBackCheck.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpBackCheck.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpBackCheck.Size = new System.Drawing.Size(525, 107);
            this.tlpBackCheck.TabIndex = 1;
            // 
            // lblBackCheckDifference
            // 
            this.lblBackCheckDifference.AutoSize = true;
            this.tlpBackCheck.SetColumnSpan(this.lblBackCheckDifference, 2);
            this.lblBackCheckDifference.Location = new System.Drawing.Point(116, 80);
            this.lblBackCheckDifference.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBackCheckDifference.Name = StringTable.Get(-1571685706);
            this.lblBackCheckDifference.Size = new System.Drawing.Size(61, 13);
            this.lblBackCheckDifference.TabIndex = 13;
            this.lblBackCheckDifference.Text = StringTable.Get(-1571687096);
            this.lblBackCheckDifference.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBackCheckDatabase
            // 
            this.lblBackCheckDatabase.AutoSize = true;
            this.tlpBackCheck.SetColumnSpan(this.lblBackCheckDatabase, 2);
            this.lblBackCheckDatabase.Location = new System.Drawing.Point(116, 53);
            this.lblBackCheckDatabase.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBackCheckDatabase.Name = StringTable.Get(-1571685733);
            this.lblBackCheckDatabase.Size = new System.Drawing.Size(84, 13);
            this.lblBackCheckDatabase.TabIndex = 10;
            this.lblBackCheckDatabase.Text = StringTable.Get(-1571685715);
            this.lblBackCheckDatabase.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucBackCheckSD
            // 
            this.ucBackCheckSD.SetAutoSelect(true);
            this.ucBackCheckSD.SetDecimalPlaces(3);
            this.ucBackCheckSD.Location = new System.Drawing.Point(272, 29);
            this.ucBackCheckSD.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucBackCheckSD.SetMaxValue(0D);
            this.ucBackCheckSD.SetMinValue(0D);
            this.ucBackCheckSD.Name = StringTable.Get(-1571685751);
            this.ucBackCheckSD.Size = new System.Drawing.Size(80, 21);
            this.ucBackCheckSD.TabIndex = 7;
            this.ucBackCheckSD.Tag = "EnableDisable";
            this.ucBackCheckSD.WriteValue(null);
            this.ucBackCheckSD.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            // 
            // ucBackCheckInstrHt
            // 
            this.ucBackCheckInstrHt.SetAutoSelect(true);
            this.ucBackCheckInstrHt.SetDecimalPlaces(3);
            this.ucBackCheckInstrHt.Location = new System.Drawing.Point(116, 29);
            this.ucBackCheckInstrHt.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucBackCheckInstrHt.SetMaxValue(0D);
            this.ucBackCheckInstrHt.SetMinValue(0D);
            this.ucBackCheckInstrHt.Name = StringTable.Get(-1571685637);
            this.ucBackCheckInstrHt.Size = new System.Drawing.Size(79, 21);
            this.ucBackCheckInstrHt.TabIndex = 5;
            this.ucBackCheckInstrHt.Tag = "EnableDisable";
            this.ucBackCheckInstrHt.WriteValue(null);
            this.ucBackCheckInstrHt.TextChanged += new System.EventHandler(this.ucBackCheckInstrHt_ValueChanged);
            this.ucBackCheckInstrHt.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            // 
            // ucBackCheckHDDelta
            // 
            this.ucBackCheckHDDelta.SetAutoSelect(true);
            this.ucBackCheckHDDelta.SetDecimalPlaces(3);
            this.ucBackCheckHDDelta.Location = new System.Drawing.Point(356, 83);
            this.ucBackCheckHDDelta.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucBackCheckHDDelta.SetMaxValue(0D);
            this.ucBackCheckHDDelta.SetMinValue(0D);
            this.ucBackCheckHDDelta.Name = StringTable.Get(-1571685406);
            this.ucBackCheckHDDelta.ReadOnly = true;
            this.ucBackCheckHDDelta.Size = new System.Drawing.Size(81, 21);
            this.ucBackCheckHDDelta.TabIndex = 14;
            this.ucBackCheckHDDelta.TabStop = false;
            this.ucBackCheckHDDelta.WriteValue(null);
            // 
            // ucBackCheckBtnHt
            // 
            this.ucBackCheckBtnHt.SetAutoSelect(true);
            this.ucBackCheckBtnHt.SetDecimalPlaces(3);
            this.ucBackCheckBtnHt.Location = new System.Drawing.Point(199, 29);
            this.ucBackCheckBtnHt.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucBackCheckBtnHt.SetMaxValue(0D);
            this.ucBackCheckBtnHt.SetMinValue(0D);
            this.ucBackCheckBtnHt.Name = StringTable.Get(-1571687082);
            this.ucBackCheckBtnHt.Size = new System.Drawing.Size(69, 21);
            this.ucBackCheckBtnHt.TabIndex = 6;
            this.ucBackCheckBtnHt.Tag = "EnableDisable";
            this.ucBackCheckBtnHt.WriteValue(null);
            this.ucBackCheckBtnHt.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            // 
            // ucBackCheckDBHD
            // 
            this.ucBackCheckDBHD.SetAutoSelect(true);
            this.ucBackCheckDBHD.SetDecimalPlaces(3);
            this.ucBackCheckDBHD.Location = new System.Drawing.Point(356, 56);
            this.ucBackCheckDBHD.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucBackCheckDBHD.SetMaxValue(0D);
            this.ucBackCheckDBHD.SetMinValue(0D);
            this.ucBackCheckDBHD.Name = StringTable.Get(-1571685467);
            this.ucBackCheckDBHD.ReadOnly = true;
            this.ucBackCheckDBHD.Size = new System.Drawing.Size(81, 21);
            this.ucBackCheckDBHD.TabIndex = 11;
            this.ucBackCheckDBHD.TabStop = false;
            this.ucBackCheckDBHD.WriteValue(null);
            // 
            // ucBackCheckLeftVA
            // 
            this.ucBackCheckLeftVA.SetAllowNegative(true);
            this.ucBackCheckLeftVA.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucBackCheckLeftVA.Location = new System.Drawing.Point(43, 29);
            this.ucBackCheckLeftVA.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucBackCheckLeftVA.Name = StringTable.Get(-1571687165);
            this.ucBackCheckLeftVA.Size = new System.Drawing.Size(69, 21);
            this.ucBackCheckLeftVA.TabIndex = 3;
            this.ucBackCheckLeftVA.Tag = "EnableDisable";
            this.ucBackCheckLeftVA.Text = StringTable.Get(-1571687151);
            this.ucBackCheckLeftVA.SetUseDms(true);
            this.ucBackCheckLeftVA.SetValue(0D);
            this.ucBackCheckLeftVA.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            // 
            // ucBackCheckHDCorrected
            // 
            this.ucBackCheckHDCorrected.SetAutoSelect(true);
            this.ucBackCheckHDCorrected.SetDecimalPlaces(3);
            this.ucBackCheckHDCorrected.Location = new System.Drawing.Point(356, 29);
            this.ucBackCheckHDCorrected.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucBackCheckHDCorrected.SetMaxValue(0D);
            this.ucBackCheckHDCorrected.SetMinValue(0D);
            this.ucBackCheckHDCorrected.Name = StringTable.Get(-1571685798);
            this.ucBackCheckHDCorrected.ReadOnly = true;
            this.ucBackCheckHDCorrected.Size = new System.Drawing.Size(81, 21);
            this.ucBackCheckHDCorrected.TabIndex = 8;
            this.ucBackCheckHDCorrected.TabStop = false;
            this.ucBackCheckHDCorrected.WriteValue(null);
            // 
            // ucBackCheckElevationDelta
            // 
            this.ucBackCheckElevationDelta.SetAutoSelect(true);
            this.ucBackCheckElevationDelta.SetDecimalPlaces(3);
            this.ucBackCheckElevationDelta.Location = new System.Drawing.Point(441, 83);
            this.ucBackCheckElevationDelta.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucBackCheckElevationDelta.SetMaxValue(0D);
            this.ucBackCheckElevationDelta.SetMinValue(0D);
            this.ucBackCheckElevationDelta.Name = StringTable.Get(-1571685412);
            this.ucBackCheckElevationDelta.ReadOnly = true;
            this.ucBackCheckElevationDelta.Size = new System.Drawing.Size(82, 21);
            this.ucBackCheckElevationDelta.TabIndex = 15;
            this.ucBackCheckElevationDelta.TabStop = false;
            this.ucBackCheckElevationDelta.WriteValue(null);
            // 
            // ucBackCheckRightVA
            // 
            this.ucBackCheckRightVA.SetAllowNegative(true);
            this.ucBackCheckRightVA.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucBackCheckRightVA.Location = new System.Drawing.Point(43, 56);
            this.ucBackCheckRightVA.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucBackCheckRightVA.Name = StringTable.Get(-1571687135);
            this.ucBackCheckRightVA.Size = new System.Drawing.Size(69, 21);
            this.ucBackCheckRightVA.TabIndex = 5;
            this.ucBackCheckRightVA.Tag = "EnableDisable";
            this.ucBackCheckRightVA.Text = StringTable.Get(-1571687151);
            this.ucBackCheckRightVA.SetUseDms(true);
            this.ucBackCheckRightVA.SetValue(0D);
            this.ucBackCheckRightVA.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            // 
            // ucMeanBackCheckVA
            // 
            this.ucMeanBackCheckVA.SetAllowNegative(true);
            this.ucMeanBackCheckVA.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucMeanBackCheckVA.Location = new System.Drawing.Point(43, 83);
            this.ucMeanBackCheckVA.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucMeanBackCheckVA.Name = StringTable.Get(-1571686964);
            this.ucMeanBackCheckVA.ReadOnly = true;
            this.ucMeanBackCheckVA.Size = new System.Drawing.Size(69, 21);
            this.ucMeanBackCheckVA.TabIndex = 7;
            this.ucMeanBackCheckVA.TabStop = false;
            this.ucMeanBackCheckVA.Text = StringTable.Get(-1571687151);
            this.ucMeanBackCheckVA.SetUseDms(true);
            this.ucMeanBackCheckVA.SetValue(0D);
            // 
            // ucBackCheckDBElevation
            // 
            this.ucBackCheckDBElevation.SetAutoSelect(true);
            this.ucBackCheckDBElevation.SetDecimalPlaces(3);
            this.ucBackCheckDBElevation.Location = new System.Drawing.Point(441, 56);
            this.ucBackCheckDBElevation.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucBackCheckDBElevation.SetMaxValue(0D);
            this.ucBackCheckDBElevation.SetMinValue(0D);
            this.ucBackCheckDBElevation.Name = StringTable.Get(-1571685391);
            this.ucBackCheckDBElevation.ReadOnly = true;
            this.ucBackCheckDBElevation.Size = new System.Drawing.Size(82, 21);
            this.ucBackCheckDBElevation.TabIndex = 12;
            this.ucBackCheckDBElevation.TabStop = false;
            this.ucBackCheckDBElevation.WriteValue(null);
            // 
            // lblBackCheckLeft
            // 
            this.lblBackCheckLeft.AutoSize = true;
            this.lblBackCheckLeft.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBackCheckLeft.Location = new System.Drawing.Point(2, 26);
            this.lblBackCheckLeft.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBackCheckLeft.Name = StringTable.Get(-1571686950);
            this.lblBackCheckLeft.Size = new System.Drawing.Size(37, 27);
            this.lblBackCheckLeft.TabIndex = 2;
            this.lblBackCheckLeft.Text = StringTable.Get(-1571686932);
            this.lblBackCheckLeft.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucBackCheckElevation
            // 
            this.ucBackCheckElevation.SetAutoSelect(true);
            this.ucBackCheckElevation.SetDecimalPlaces(3);
            this.ucBackCheckElevation.Location = new System.Drawing.Point(441, 29);
            this.ucBackCheckElevation.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucBackCheckElevation.SetMaxValue(0D);
            this.ucBackCheckElevation.SetMinValue(0D);
            this.ucBackCheckElevation.Name = StringTable.Get(-1571685480);
            this.ucBackCheckElevation.ReadOnly = true;
            this.ucBackCheckElevation.Size = new System.Drawing.Size(82, 21);
            this.ucBackCheckElevation.TabIndex = 9;
            this.ucBackCheckElevation.TabStop = false;
            this.ucBackCheckElevation.WriteValue(null);
            // 
            // lblBackCheckRight
            // 
            this.lblBackCheckRight.AutoSize = true;
            this.lblBackCheckRight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBackCheckRight.Location = new System.Drawing.Point(2, 53);
            this.lblBackCheckRight.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBackCheckRight.Name = StringTable.Get(-1571686944);
            this.lblBackCheckRight.Size = new System.Drawing.Size(37, 27);
            this.lblBackCheckRight.TabIndex = 4;
            this.lblBackCheckRight.Text = StringTable.Get(-1571686926);
            this.lblBackCheckRight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBackCheckMean
            // 
            this.lblBackCheckMean.AutoSize = true;
            this.lblBackCheckMean.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBackCheckMean.Location = new System.Drawing.Point(2, 80);
            this.lblBackCheckMean.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBackCheckMean.Name = StringTable.Get(-1571687033);
            this.lblBackCheckMean.Size = new System.Drawing.Size(37, 27);
            this.lblBackCheckMean.TabIndex = 6;
            this.lblBackCheckMean.Text = StringTable.Get(-1571687015);
            this.lblBackCheckMean.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblBackCheckTitle
            // 
            this.lblBackCheckTitle.AutoSize = true;
            this.tlpBackCheck.SetColumnSpan(this.lblBackCheckTitle, 2);
            this.lblBackCheckTitle.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBackCheckTitle.Font = new System.Drawing.Font(StringTable.Get(-1571686377), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblBackCheckTitle.Location = new System.Drawing.Point(2, 0);
            this.lblBackCheckTitle.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBackCheckTitle.Name = StringTable.Get(-1571686995);
            this.lblBackCheckTitle.Size = new System.Drawing.Size(110, 13);
            this.lblBackCheckTitle.TabIndex = 0;
            this.lblBackCheckTitle.Text = StringTable.Get(-1571685593);
            this.lblBackCheckTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBackCheckElevation
            // 
            this.lblBackCheckElevation.AutoSize = true;
            this.lblBackCheckElevation.Location = new System.Drawing.Point(441, 13);
            this.lblBackCheckElevation.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBackCheckElevation.Name = StringTable.Get(-1571685671);
            this.lblBackCheckElevation.Size = new System.Drawing.Size(51, 13);
            this.lblBackCheckElevation.TabIndex = 4;
            this.lblBackCheckElevation.Text = StringTable.Get(-1571685653);
            this.lblBackCheckElevation.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBackCheckHD
            // 
            this.lblBackCheckHD.AutoSize = true;
            this.lblBackCheckHD.Location = new System.Drawing.Point(356, 13);
            this.lblBackCheckHD.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBackCheckHD.Name = StringTable.Get(-1571685833);
            this.lblBackCheckHD.Size = new System.Drawing.Size(51, 13);
            this.lblBackCheckHD.TabIndex = 3;
            this.lblBackCheckHD.Text = StringTable.Get(-1571685687);
            this.lblBackCheckHD.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBackCheckSD
            // 
            this.lblBackCheckSD.AutoSize = true;
            this.lblBackCheckSD.Location = new System.Drawing.Point(272, 13);
            this.lblBackCheckSD.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBackCheckSD.Name = StringTable.Get(-1571685868);
            this.lblBackCheckSD.Size = new System.Drawing.Size(56, 13);
            this.lblBackCheckSD.TabIndex = 2;
            this.lblBackCheckSD.Text = StringTable.Get(-1571685850);
            this.lblBackCheckSD.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBackCheckBtnHt
            // 
            this.lblBackCheckBtnHt.AutoSize = true;
            this.lblBackCheckBtnHt.Location = new System.Drawing.Point(199, 13);
            this.lblBackCheckBtnHt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBackCheckBtnHt.Name = StringTable.Get(-1571685775);
            this.lblBackCheckBtnHt.Size = new System.Drawing.Size(39, 13);
            this.lblBackCheckBtnHt.TabIndex = 1;
            this.lblBackCheckBtnHt.Text = StringTable.Get(-1571685885);
            this.lblBackCheckBtnHt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBackCheckInstrHt
            // 
            this.lblBackCheckInstrHt.AutoSize = true;
            this.lblBackCheckInstrHt.Location = new System.Drawing.Point(116, 13);
            this.lblBackCheckInstrHt.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBackCheckInstrHt.Name = StringTable.Get(-1571685780);
            this.lblBackCheckInstrHt.Size = new System.Drawing.Size(44, 13);
            this.lblBackCheckInstrHt.TabIndex = 0;
            this.lblBackCheckInstrHt.Text = StringTable.Get(-1571685762);
            this.lblBackCheckInstrHt.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblBackCheckHeader
            // 
            this.lblBackCheckHeader.AutoSize = true;
            this.tlpBackCheck.SetColumnSpan(this.lblBackCheckHeader, 2);
            this.lblBackCheckHeader.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBackCheckHeader.Location = new System.Drawing.Point(2, 13);
            this.lblBackCheckHeader.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBackCheckHeader.Name = StringTable.Get(-1571687351);
            this.lblBackCheckHeader.Size = new System.Drawing.Size(110, 13);
            this.lblBackCheckHeader.TabIndex = 1;
            this.lblBackCheckHeader.Text = StringTable.Get(-1571687333);
            this.lblBackCheckHeader.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // tlpCoordinates
            // 
            this.tlpCoordinates.AutoSize = true;
            this.tablePanel1.SetColumn(this.tlpCoordinates, 0);
            this.tlpCoordinates.ColumnCount = 5;
            this.tlpCoordinates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCoordinates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCoordinates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCoordinates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCoordinates.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpCoordinates.Controls.Add(this.lblSetupPegRow, 0, 1);
            this.tlpCoordinates.Controls.Add(this.lblNorthings, 1, 0);
            this.tlpCoordinates.Controls.Add(this.lblEastings, 2, 0);
            this.tlpCoordinates.Controls.Add(this.lblRL, 3, 0);
            this.tlpCoordinates.Controls.Add(this.lblFloor, 4, 0);
            this.tlpCoordinates.Controls.Add(this.ucSetupPegNorthings, 1, 1);
            this.tlpCoordinates.Controls.Add(this.ucSetupPegEastings, 2, 1);
            this.tlpCoordinates.Controls.Add(this.ucSetupPegRL, 3, 1);
            this.tlpCoordinates.Controls.Add(this.ucSetupPegFloor, 4, 1);
            this.tlpCoordinates.Controls.Add(this.txtButtonNorthings, 1, 4);
            this.tlpCoordinates.Controls.Add(this.txtButtonEastings, 2, 4);
            this.tlpCoordinates.Controls.Add(this.txtButtonRL, 3, 4);
            this.tlpCoordinates.Controls.Add(this.ucNewBtnFloor, 4, 4);
            this.tlpCoordinates.Controls.Add(this.lblBackBearing, 0, 2);
            this.tlpCoordinates.Controls.Add(this.ucSetupToButtonAngle, 1, 2);
            this.tlpCoordinates.Controls.Add(this.lblForwardBearing, 2, 2);
            this.tlpCoordinates.Controls.Add(this.ucVA1, 3, 2);
            this.tlpCoordinates.Controls.Add(this.lblNewBtnRow, 0, 4);
            this.tlpCoordinates.Controls.Add(this.lblRoofHeight, 3, 3);
            this.tlpCoordinates.Controls.Add(this.ucRoofHeight, 4, 3);
            this.tlpCoordinates.Controls.Add(this.lblCoordinatesTitle, 0, 0);
            this.tlpCoordinates.Location = new System.Drawing.Point(2, 469);
            this.tlpCoordinates.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.tlpCoordinates.Name = StringTable.Get(-1571732297);
            this.tablePanel1.SetRow(this.tlpCoordinates, 4);
            this.tlpCoordinates.RowCount = 6;
            this.tlpCoordinates.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpCoordinates.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpCoordinates.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpCoordinates.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpCoordinates.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpCoordinates.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpCoordinates.Size = new System.Drawing.Size(458, 121);
            this.tlpCoordinates.TabIndex = 0;
            // 
            // lblSetupPegRow
            // 
            this.lblSetupPegRow.AutoSize = true;
            this.lblSetupPegRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblSetupPegRow.Location = new System.Drawing.Point(2, 13);
            this.lblSetupPegRow.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblSetupPegRow.Name = StringTable.Get(-1571731644);
            this.lblSetupPegRow.Size = new System.Drawing.Size(72, 27);
            this.lblSetupPegRow.TabIndex = 4;
            this.lblSetupPegRow.Text = StringTable.Get(-1571685939);
            this.lblSetupPegRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblNorthings
            // 
            this.lblNorthings.AutoSize = true;
            this.lblNorthings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNorthings.Location = new System.Drawing.Point(78, 0);
            this.lblNorthings.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblNorthings.Name = StringTable.Get(-1571731626);
            this.lblNorthings.Size = new System.Drawing.Size(82, 13);
            this.lblNorthings.TabIndex = 0;
            this.lblNorthings.Text = StringTable.Get(-1571688186);
            this.lblNorthings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblEastings
            // 
            this.lblEastings.AutoSize = true;
            this.lblEastings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblEastings.Location = new System.Drawing.Point(164, 0);
            this.lblEastings.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblEastings.Name = StringTable.Get(-1571731608);
            this.lblEastings.Size = new System.Drawing.Size(104, 13);
            this.lblEastings.TabIndex = 1;
            this.lblEastings.Text = StringTable.Get(-1571688142);
            this.lblEastings.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblRL
            // 
            this.lblRL.AutoSize = true;
            this.lblRL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRL.Location = new System.Drawing.Point(272, 0);
            this.lblRL.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRL.Name = StringTable.Get(-1571731590);
            this.lblRL.Size = new System.Drawing.Size(86, 13);
            this.lblRL.TabIndex = 2;
            this.lblRL.Text = StringTable.Get(-1571687937);
            this.lblRL.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // lblFloor
            // 
            this.lblFloor.AutoSize = true;
            this.lblFloor.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblFloor.Location = new System.Drawing.Point(362, 0);
            this.lblFloor.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblFloor.Name = StringTable.Get(-1571731700);
            this.lblFloor.Size = new System.Drawing.Size(94, 13);
            this.lblFloor.TabIndex = 3;
            this.lblFloor.Text = StringTable.Get(-1571688030);
            this.lblFloor.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ucSetupPegNorthings
            // 
            this.ucSetupPegNorthings.SetAutoSelect(true);
            this.ucSetupPegNorthings.SetDecimalPlaces(3);
            this.ucSetupPegNorthings.Location = new System.Drawing.Point(78, 16);
            this.ucSetupPegNorthings.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucSetupPegNorthings.SetMaxValue(0D);
            this.ucSetupPegNorthings.SetMinValue(0D);
            this.ucSetupPegNorthings.Name = StringTable.Get(-1571731682);
            this.ucSetupPegNorthings.ReadOnly = true;
            this.ucSetupPegNorthings.Size = new System.Drawing.Size(82, 21);
            this.ucSetupPegNorthings.TabIndex = 5;
            this.ucSetupPegNorthings.Text = StringTable.Get(-1571731666);
            this.ucSetupPegNorthings.WriteValue(12345678.123D);
            // 
            // ucSetupPegEastings
            // 
            this.ucSetupPegEastings.SetAutoSelect(true);
            this.ucSetupPegEastings.SetDecimalPlaces(3);
            this.ucSetupPegEastings.Location = new System.Drawing.Point(164, 16);
            this.ucSetupPegEastings.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucSetupPegEastings.SetMaxValue(0D);
            this.ucSetupPegEastings.SetMinValue(0D);
            this.ucSetupPegEastings.Name = StringTable.Get(-1571731651);
            this.ucSetupPegEastings.ReadOnly = true;
            this.ucSetupPegEastings.Size = new System.Drawing.Size(104, 21);
            this.ucSetupPegEastings.TabIndex = 6;
            this.ucSetupPegEastings.Text = StringTable.Get(-1571731666);
            this.ucSetupPegEastings.WriteValue(12345678.123D);
            // 
            // ucSetupPegRL
            // 
            this.ucSetupPegRL.SetAutoSelect(true);
            this.ucSetupPegRL.SetDecimalPlaces(3);
            this.ucSetupPegRL.Location = new System.Drawing.Point(272, 16);
            this.ucSetupPegRL.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucSetupPegRL.SetMaxValue(0D);
            this.ucSetupPegRL.SetMinValue(0D);
            this.ucSetupPegRL.Name = StringTable.Get(-1571731507);
            this.ucSetupPegRL.ReadOnly = true;
            this.ucSetupPegRL.Size = new System.Drawing.Size(86, 21);
            this.ucSetupPegRL.TabIndex = 7;
            this.ucSetupPegRL.Text = StringTable.Get(-1571731666);
            this.ucSetupPegRL.WriteValue(12345678.123D);
            // 
            // ucSetupPegFloor
            // 
            this.ucSetupPegFloor.SetAutoSelect(true);
            this.ucSetupPegFloor.SetDecimalPlaces(3);
            this.ucSetupPegFloor.Location = new System.Drawing.Point(362, 16);
            this.ucSetupPegFloor.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucSetupPegFloor.SetMaxValue(0D);
            this.ucSetupPegFloor.SetMinValue(0D);
            this.ucSetupPegFloor.Name = StringTable.Get(-1571731491);
            this.ucSetupPegFloor.ReadOnly = true;
            this.ucSetupPegFloor.Size = new System.Drawing.Size(94, 21);
            this.ucSetupPegFloor.TabIndex = 8;
            this.ucSetupPegFloor.Text = StringTable.Get(-1571731666);
            this.ucSetupPegFloor.WriteValue(12345678.123D);
            // 
            // txtButtonNorthings
            // 
            this.txtButtonNorthings.SetAutoSelect(true);
            this.txtButtonNorthings.SetDecimalPlaces(3);
            this.txtButtonNorthings.Location = new System.Drawing.Point(78, 97);
            this.txtButtonNorthings.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtButtonNorthings.SetMaxValue(0D);
            this.txtButtonNorthings.SetMinValue(0D);
            this.txtButtonNorthings.Name = StringTable.Get(-1571731479);
            this.txtButtonNorthings.ReadOnly = true;
            this.txtButtonNorthings.Size = new System.Drawing.Size(82, 21);
            this.txtButtonNorthings.TabIndex = 16;
            this.txtButtonNorthings.WriteValue(null);
            // 
            // txtButtonEastings
            // 
            this.txtButtonEastings.SetAutoSelect(true);
            this.txtButtonEastings.SetDecimalPlaces(3);
            this.txtButtonEastings.Location = new System.Drawing.Point(164, 97);
            this.txtButtonEastings.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtButtonEastings.SetMaxValue(0D);
            this.txtButtonEastings.SetMinValue(0D);
            this.txtButtonEastings.Name = StringTable.Get(-1571731461);
            this.txtButtonEastings.ReadOnly = true;
            this.txtButtonEastings.Size = new System.Drawing.Size(104, 21);
            this.txtButtonEastings.TabIndex = 17;
            this.txtButtonEastings.WriteValue(null);
            // 
            // txtButtonRL
            // 
            this.txtButtonRL.SetAutoSelect(true);
            this.txtButtonRL.SetDecimalPlaces(3);
            this.txtButtonRL.Location = new System.Drawing.Point(272, 97);
            this.txtButtonRL.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtButtonRL.SetMaxValue(0D);
            this.txtButtonRL.SetMinValue(0D);
            this.txtButtonRL.Name = StringTable.Get(-1571731571);
            this.txtButtonRL.ReadOnly = true;
            this.txtButtonRL.Size = new System.Drawing.Size(86, 21);
            this.txtButtonRL.TabIndex = 18;
            this.txtButtonRL.WriteValue(null);
            // 
            // ucNewBtnFloor
            // 
            this.ucNewBtnFloor.SetAutoSelect(true);
            this.ucNewBtnFloor.SetDecimalPlaces(3);
            this.ucNewBtnFloor.Location = new System.Drawing.Point(362, 97);
            this.ucNewBtnFloor.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucNewBtnFloor.SetMaxValue(0D);
            this.ucNewBtnFloor.SetMinValue(0D);
            this.ucNewBtnFloor.Name = StringTable.Get(-1571731553);
            this.ucNewBtnFloor.ReadOnly = true;
            this.ucNewBtnFloor.Size = new System.Drawing.Size(94, 21);
            this.ucNewBtnFloor.TabIndex = 19;
            this.ucNewBtnFloor.WriteValue(null);
            // 
            // lblBackBearing
            // 
            this.lblBackBearing.AutoSize = true;
            this.lblBackBearing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblBackBearing.Location = new System.Drawing.Point(2, 40);
            this.lblBackBearing.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblBackBearing.Name = StringTable.Get(-1571731539);
            this.lblBackBearing.Size = new System.Drawing.Size(72, 27);
            this.lblBackBearing.TabIndex = 9;
            this.lblBackBearing.Text = StringTable.Get(-1571731521);
            this.lblBackBearing.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucSetupToButtonAngle
            // 
            this.ucSetupToButtonAngle.SetAllowNegative(true);
            this.ucSetupToButtonAngle.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucSetupToButtonAngle.Location = new System.Drawing.Point(78, 43);
            this.ucSetupToButtonAngle.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucSetupToButtonAngle.Name = StringTable.Get(-1571731893);
            this.ucSetupToButtonAngle.ReadOnly = true;
            this.ucSetupToButtonAngle.Size = new System.Drawing.Size(82, 21);
            this.ucSetupToButtonAngle.TabIndex = 10;
            this.ucSetupToButtonAngle.SetUseDms(true);
            this.ucSetupToButtonAngle.SetValue(null);
            // 
            // lblForwardBearing
            // 
            this.lblForwardBearing.AutoSize = true;
            this.lblForwardBearing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblForwardBearing.Location = new System.Drawing.Point(164, 40);
            this.lblForwardBearing.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblForwardBearing.Name = StringTable.Get(-1571731884);
            this.lblForwardBearing.Size = new System.Drawing.Size(104, 27);
            this.lblForwardBearing.TabIndex = 11;
            this.lblForwardBearing.Text = StringTable.Get(-1571731866);
            this.lblForwardBearing.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucVA1
            // 
            this.ucVA1.SetAllowNegative(true);
            this.ucVA1.SetNumberFormat(StringTable.Get(-1571687153));
            this.ucVA1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucVA1.Location = new System.Drawing.Point(272, 43);
            this.ucVA1.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucVA1.Name = StringTable.Get(-1571731855);
            this.ucVA1.ReadOnly = true;
            this.ucVA1.Size = new System.Drawing.Size(86, 21);
            this.ucVA1.TabIndex = 12;
            this.ucVA1.SetUseDms(true);
            this.ucVA1.SetValue(null);
            // 
            // lblNewBtnRow
            // 
            this.lblNewBtnRow.AutoSize = true;
            this.lblNewBtnRow.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblNewBtnRow.Location = new System.Drawing.Point(2, 94);
            this.lblNewBtnRow.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblNewBtnRow.Name = StringTable.Get(-1571731943);
            this.lblNewBtnRow.Size = new System.Drawing.Size(72, 27);
            this.lblNewBtnRow.TabIndex = 15;
            this.lblNewBtnRow.Text = StringTable.Get(-1571688953);
            this.lblNewBtnRow.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // lblRoofHeight
            // 
            this.lblRoofHeight.AutoSize = true;
            this.lblRoofHeight.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lblRoofHeight.Location = new System.Drawing.Point(272, 67);
            this.lblRoofHeight.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblRoofHeight.Name = StringTable.Get(-1571731925);
            this.lblRoofHeight.Size = new System.Drawing.Size(86, 27);
            this.lblRoofHeight.TabIndex = 13;
            this.lblRoofHeight.Text = StringTable.Get(-1571731907);
            this.lblRoofHeight.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ucRoofHeight
            // 
            this.ucRoofHeight.SetAutoSelect(true);
            this.ucRoofHeight.SetDecimalPlaces(3);
            this.ucRoofHeight.Location = new System.Drawing.Point(362, 70);
            this.ucRoofHeight.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.ucRoofHeight.SetMaxValue(0D);
            this.ucRoofHeight.SetMinValue(0D);
            this.ucRoofHeight.Name = StringTable.Get(-1571731768);
            this.ucRoofHeight.Size = new System.Drawing.Size(94, 21);
            this.ucRoofHeight.TabIndex = 20;
            this.ucRoofHeight.WriteValue(null);
            this.ucRoofHeight.Leave += new System.EventHandler(this.ucNumericUpDown_Leave);
            // 
            // lblCoordinatesTitle
            // 
            this.lblCoordinatesTitle.AutoSize = true;
            this.lblCoordinatesTitle.Font = new System.Drawing.Font(StringTable.Get(-1571723192), 8.142858F, System.Drawing.FontStyle.Bold);
            this.lblCoordinatesTitle.Location = new System.Drawing.Point(3, 0);
            this.lblCoordinatesTitle.Name = StringTable.Get(-1571730716);
            this.lblCoordinatesTitle.Size = new System.Drawing.Size(49, 13);
            this.lblCoordinatesTitle.TabIndex = 21;
            this.lblCoordinatesTitle.Text = StringTable.Get(-1571721733);
            this.lblCoordinatesTitle.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tlpComments
            // 
            this.tlpComments.AutoSize = true;
            this.tlpComments.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tablePanel1.SetColumn(this.tlpComments, 0);
            this.tlpComments.ColumnCount = 2;
            this.tlpComments.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpComments.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpComments.Controls.Add(this.lblFieldBook, 0, 0);
            this.tlpComments.Controls.Add(this.txtFieldBookPage, 1, 1);
            this.tlpComments.Controls.Add(this.lblFieldBookPage, 0, 1);
            this.tlpComments.Controls.Add(this.txtFieldBook, 1, 0);
            this.tlpComments.Controls.Add(this.txtNewComments, 1, 2);
            this.tlpComments.Controls.Add(this.lblComments, 0, 2);
            this.tlpComments.Controls.Add(this.lblNewComments, 0, 3);
            this.tlpComments.Controls.Add(this.txtNewCommentsOut, 1, 3);
            this.tlpComments.Location = new System.Drawing.Point(3, 608);
            this.tlpComments.Name = StringTable.Get(-1571749133);
            this.tablePanel1.SetRow(this.tlpComments, 6);
            this.tlpComments.RowCount = 4;
            this.tlpComments.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpComments.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpComments.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpComments.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpComments.Size = new System.Drawing.Size(667, 330);
            this.tlpComments.TabIndex = 4;
            // 
            // lblFieldBook
            // 
            this.lblFieldBook.AutoSize = true;
            this.lblFieldBook.Location = new System.Drawing.Point(2, 0);
            this.lblFieldBook.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblFieldBook.Name = StringTable.Get(-1571685926);
            this.lblFieldBook.Size = new System.Drawing.Size(86, 13);
            this.lblFieldBook.TabIndex = 0;
            this.lblFieldBook.Text = StringTable.Get(-1571749219);
            // 
            // txtFieldBookPage
            // 
            this.txtFieldBookPage.Location = new System.Drawing.Point(92, 30);
            this.txtFieldBookPage.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtFieldBookPage.Name = StringTable.Get(-1571684716);
            this.txtFieldBookPage.Size = new System.Drawing.Size(130, 21);
            this.txtFieldBookPage.TabIndex = 3;
            // 
            // lblFieldBookPage
            // 
            this.lblFieldBookPage.AutoSize = true;
            this.lblFieldBookPage.Location = new System.Drawing.Point(2, 27);
            this.lblFieldBookPage.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblFieldBookPage.Name = StringTable.Get(-1571686061);
            this.lblFieldBookPage.Size = new System.Drawing.Size(83, 13);
            this.lblFieldBookPage.TabIndex = 2;
            this.lblFieldBookPage.Text = StringTable.Get(-1571749209);
            // 
            // txtFieldBook
            // 
            this.txtFieldBook.Location = new System.Drawing.Point(92, 3);
            this.txtFieldBook.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.txtFieldBook.Name = StringTable.Get(-1571686099);
            this.txtFieldBook.Size = new System.Drawing.Size(276, 21);
            this.txtFieldBook.TabIndex = 1;
            // 
            // txtNewComments
            // 
            this.txtNewComments.ActiveViewType = DevExpress.XtraRichEdit.RichEditViewType.Simple;
            this.txtNewComments.LayoutUnit = DevExpress.XtraRichEdit.DocumentLayoutUnit.Pixel;
            this.txtNewComments.Location = new System.Drawing.Point(93, 57);
            this.txtNewComments.Name = StringTable.Get(-1571685518);
            this.txtNewComments.ReadOnly = true;
            this.txtNewComments.Size = new System.Drawing.Size(571, 182);
            this.txtNewComments.TabIndex = 4;
            // 
            // lblComments
            // 
            this.lblComments.AutoSize = true;
            this.lblComments.Location = new System.Drawing.Point(3, 54);
            this.lblComments.Name = StringTable.Get(-1571715484);
            this.lblComments.Size = new System.Drawing.Size(45, 13);
            this.lblComments.TabIndex = 5;
            this.lblComments.Text = StringTable.Get(-1571731801);
            // 
            // lblNewComments
            // 
            this.lblNewComments.AutoSize = true;
            this.lblNewComments.Location = new System.Drawing.Point(3, 242);
            this.lblNewComments.Name = StringTable.Get(-1571730788);
            this.lblNewComments.Size = new System.Drawing.Size(56, 13);
            this.lblNewComments.TabIndex = 6;
            this.lblNewComments.Text = StringTable.Get(-1571733110);
            // 
            // txtNewCommentsOut
            // 
            this.txtNewCommentsOut.Location = new System.Drawing.Point(93, 245);
            this.txtNewCommentsOut.Name = StringTable.Get(-1571749199);
            this.txtNewCommentsOut.Size = new System.Drawing.Size(571, 82);
            this.txtNewCommentsOut.TabIndex = 7;
            this.txtNewCommentsOut.Text = "";
            // 
            // btnApprove
            // 
            this.btnApprove.AutoSize = true;
            this.btnApprove.Location = new System.Drawing.Point(542, 3);
            this.btnApprove.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnApprove.Name = StringTable.Get(-1571731786);
            this.btnApprove.Size = new System.Drawing.Size(60, 39);
            this.btnApprove.TabIndex = 18;
            this.btnApprove.Text = StringTable.Get(-1571733177);
            this.btnApprove.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnApprove.UseVisualStyleBackColor = true;
            this.btnApprove.Click += new System.EventHandler(this.btnApprove_Click);
            // 
            // btnPrintSimpleDoc
            // 
            this.btnPrintSimpleDoc.AutoSize = true;
            this.btnPrintSimpleDoc.Image = ImageResources.GetBitmap76();
            this.btnPrintSimpleDoc.Location = new System.Drawing.Point(272, 3);
            this.btnPrintSimpleDoc.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.btnPrintSimpleDoc.Name = StringTable.Get(-1571686215);
            this.btnPrintSimpleDoc.Size = new System.Drawing.Size(60, 39);
            this.btnPrintSimpleDoc.TabIndex = 22;
            this.btnPrintSimpleDoc.Text = StringTable.Get(-1571685560);
            this.btnPrintSimpleDoc.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.btnPrintSimpleDoc.UseVisualStyleBackColor = true;
            this.btnPrintSimpleDoc.Click += new System.EventHandler(this.btnPrintSimpleDoc_Click);
            // 
            // btnExternalInstrument
            // 
            this.btnExternalInstrument.AutoSize = true;
            this.btnExternalInstrument.Location = new System.Drawing.Point(997, 0);
            this.btnExternalInstrument.Margin = new System.Windows.Forms.Padding(0);
            this.btnExternalInstrument.Name = StringTable.Get(-1571699977);
            this.btnExternalInstrument.Size = new System.Drawing.Size(92, 23);
            this.btnExternalInstrument.TabIndex = 23;
            this.btnExternalInstrument.Text = StringTable.Get(-1571700087);
            this.btnExternalInstrument.UseVisualStyleBackColor = true;
            this.btnExternalInstrument.Click += new System.EventHandler(this.btnExternalInstrument_Click);
            // 
            // btnQuickGetValues
            // 
            this.btnQuickGetValues.AutoSize = true;
            this.btnQuickGetValues.Location = new System.Drawing.Point(997, 25);
            this.btnQuickGetValues.Margin = new System.Windows.Forms.Padding(0);
            this.btnQuickGetValues.Name = StringTable.Get(-1571700031);
            this.btnQuickGetValues.Size = new System.Drawing.Size(92, 23);
            this.btnQuickGetValues.TabIndex = 24;
            this.btnQuickGetValues.Text = StringTable.Get(-1571699989);
            this.btnQuickGetValues.UseVisualStyleBackColor = true;
            this.btnQuickGetValues.Click += new System.EventHandler(this.btnQuickGetValues_Click);
            // 
            // pnlButtons
            // 
            this.pnlButtons.Controls.Add(this.tlpButtons);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 975);
            this.pnlButtons.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.pnlButtons.Name = StringTable.Get(-1571686186);
            this.pnlButtons.Size = new System.Drawing.Size(1089, 48);
            this.pnlButtons.TabIndex = 26;
            // 
            // tlpButtons
            // 
            this.tlpButtons.ColumnCount = 7;
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.43831F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.43831F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.43831F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.43831F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.43831F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 12.43432F));
            this.tlpButtons.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 25.37414F));
            this.tlpButtons.Controls.Add(this.cmdCreate, 0, 0);
            this.tlpButtons.Controls.Add(this.txtStatus, 6, 0);
            this.tlpButtons.Controls.Add(this.btnZoom, 1, 0);
            this.tlpButtons.Controls.Add(this.btnApprove, 4, 0);
            this.tlpButtons.Controls.Add(this.cmdOK, 3, 0);
            this.tlpButtons.Controls.Add(this.btnPrintSimpleDoc, 2, 0);
            this.tlpButtons.Controls.Add(this.btnEdit, 5, 0);
            this.tlpButtons.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tlpButtons.Location = new System.Drawing.Point(0, 0);
            this.tlpButtons.Name = StringTable.Get(-1571733203);
            this.tlpButtons.RowCount = 1;
            this.tlpButtons.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpButtons.Size = new System.Drawing.Size(1089, 48);
            this.tlpButtons.TabIndex = 23;
            // 
            // btnEdit
            // 
            this.btnEdit.AutoSize = true;
            this.btnEdit.Location = new System.Drawing.Point(678, 3);
            this.btnEdit.Name = StringTable.Get(-1571714126);
            this.btnEdit.Size = new System.Drawing.Size(60, 39);
            this.btnEdit.TabIndex = 23;
            this.btnEdit.Text = StringTable.Get(-1571733187);
            this.btnEdit.UseVisualStyleBackColor = true;
            this.btnEdit.Click += new System.EventHandler(this.btnEdit_Click);
            // 
            // pnlMain
            // 
            this.pnlMain.Controls.Add(this.tablePanel1);
            this.pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMain.Location = new System.Drawing.Point(0, 122);
            this.pnlMain.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.pnlMain.Name = StringTable.Get(-1571707392);
            this.pnlMain.Size = new System.Drawing.Size(1089, 853);
            this.pnlMain.TabIndex = 27;
            // 
            // tablePanel1
            // 
            this.tablePanel1.AutoScroll = true;
            this.tablePanel1.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 5F)});
            this.tablePanel1.Controls.Add(this.tlpComments);
            this.tablePanel1.Controls.Add(this.ucGrade1);
            this.tablePanel1.Controls.Add(this.tlpBackCheck);
            this.tablePanel1.Controls.Add(this.tlpButton);
            this.tablePanel1.Controls.Add(this.tlpCoordinates);
            this.tablePanel1.Controls.Add(this.tlpArcs);
            this.tablePanel1.Controls.Add(this.tlpSetupToNew);
            this.tablePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanel1.Location = new System.Drawing.Point(0, 0);
            this.tablePanel1.Name = StringTable.Get(-1571733018);
            this.tablePanel1.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F)});
            this.tablePanel1.Size = new System.Drawing.Size(1089, 853);
            this.tablePanel1.TabIndex = 18;
            // 
            // ucGrade1
            // 
            this.ucGrade1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ucGrade1.CalcType = ucGrade.CalcTypeEnum.Slope;
            this.ucGrade1.ChainLength = 0D;
            this.tablePanel1.SetColumn(this.ucGrade1, 0);
            this.ucGrade1.HD = null;
            this.ucGrade1.Location = new System.Drawing.Point(5, 599);
            this.ucGrade1.Margin = new System.Windows.Forms.Padding(5, 6, 5, 6);
            this.ucGrade1.Name = StringTable.Get(-1571731738);
            this.ucGrade1.NewGradeElevation = null;
            this.ucGrade1.NewPegType = null;
            this.tablePanel1.SetRow(this.ucGrade1, 5);
            this.ucGrade1.SetupChainLength = 0D;
            this.ucGrade1.SetupElevation = 0D;
            this.ucGrade1.SetupGradeElevation = null;
            this.ucGrade1.Size = new System.Drawing.Size(1062, 0);
            this.ucGrade1.Slope = null;
            this.ucGrade1.SlopeType = ucGrade.SlopeTypeEnum.Degrees;
            this.ucGrade1.TabIndex = 0;
            // 
            // tlpHeader
            // 
            this.tlpHeader.AutoSize = true;
            this.tlpHeader.ColumnCount = 5;
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.tlpHeader.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.tlpHeader.Controls.Add(this.btnReadings, 4, 2);
            this.tlpHeader.Controls.Add(this.Label2, 0, 0);
            this.tlpHeader.Controls.Add(this.btnQuickGetValues, 4, 1);
            this.tlpHeader.Controls.Add(this.cmbPegType, 3, 3);
            this.tlpHeader.Controls.Add(this.cmbBackSite, 3, 2);
            this.tlpHeader.Controls.Add(this.cmbWorkPlace, 1, 3);
            this.tlpHeader.Controls.Add(this.lblNewBtnName, 2, 0);
            this.tlpHeader.Controls.Add(this.lblPegType, 2, 3);
            this.tlpHeader.Controls.Add(this.cmbSetupPeg, 1, 2);
            this.tlpHeader.Controls.Add(this.lblBackSite, 2, 2);
            this.tlpHeader.Controls.Add(this.txtSurveyor, 1, 1);
            this.tlpHeader.Controls.Add(this.lblWorkPlace, 0, 3);
            this.tlpHeader.Controls.Add(this.lblSetupPeg, 0, 2);
            this.tlpHeader.Controls.Add(this.txtNewBtnName, 3, 0);
            this.tlpHeader.Controls.Add(this.lblDate, 2, 1);
            this.tlpHeader.Controls.Add(this.lblSurveyor, 0, 1);
            this.tlpHeader.Controls.Add(this.dtpDate, 3, 1);
            this.tlpHeader.Controls.Add(this.btnExternalInstrument, 4, 0);
            this.tlpHeader.Dock = System.Windows.Forms.DockStyle.Top;
            this.tlpHeader.Location = new System.Drawing.Point(0, 0);
            this.tlpHeader.Name = StringTable.Get(-1571750574);
            this.tlpHeader.RowCount = 5;
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.tlpHeader.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.tlpHeader.Size = new System.Drawing.Size(1089, 122);
            this.tlpHeader.TabIndex = 27;
            // 
            // btnReadings
            // 
            this.btnReadings.AutoSize = true;
            this.btnReadings.Location = new System.Drawing.Point(997, 50);
            this.btnReadings.Margin = new System.Windows.Forms.Padding(0);
            this.btnReadings.Name = StringTable.Get(-1571750553);
            this.btnReadings.Size = new System.Drawing.Size(92, 23);
            this.btnReadings.TabIndex = 25;
            this.btnReadings.Text = StringTable.Get(-1571711382);
            this.btnReadings.UseVisualStyleBackColor = true;
            this.btnReadings.Click += new System.EventHandler(this.btnReadings_Click);
            // 
            // cmbPegType
            // 
            this.cmbPegType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbPegType.Location = new System.Drawing.Point(575, 79);
            this.cmbPegType.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cmbPegType.Name = StringTable.Get(-1571686006);
            this.cmbPegType.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbPegType.Size = new System.Drawing.Size(420, 20);
            this.cmbPegType.TabIndex = 14;
            // 
            // cmbWorkPlace
            // 
            this.cmbWorkPlace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbWorkPlace.Location = new System.Drawing.Point(68, 79);
            this.cmbWorkPlace.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.cmbWorkPlace.Name = StringTable.Get(-1571686297);
            this.cmbWorkPlace.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cmbWorkPlace.Size = new System.Drawing.Size(420, 20);
            this.cmbWorkPlace.TabIndex = 12;
            this.cmbWorkPlace.Tag = "EnableDisable";
            // 
            // lblPegType
            // 
            this.lblPegType.AutoSize = true;
            this.lblPegType.Location = new System.Drawing.Point(492, 76);
            this.lblPegType.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblPegType.Name = StringTable.Get(-1571685960);
            this.lblPegType.Size = new System.Drawing.Size(56, 13);
            this.lblPegType.TabIndex = 13;
            this.lblPegType.Text = StringTable.Get(-1571686326);
            this.lblPegType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblWorkPlace
            // 
            this.lblWorkPlace.AutoSize = true;
            this.lblWorkPlace.Location = new System.Drawing.Point(2, 76);
            this.lblWorkPlace.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblWorkPlace.Name = StringTable.Get(-1571686283);
            this.lblWorkPlace.Size = new System.Drawing.Size(62, 13);
            this.lblWorkPlace.TabIndex = 11;
            this.lblWorkPlace.Text = StringTable.Get(-1571686394);
            this.lblWorkPlace.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ucSingleSetupButton
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.pnlMain);
            this.Controls.Add(this.pnlButtons);
            this.Controls.Add(this.tlpHeader);
            this.Font = new System.Drawing.Font(StringTable.Get(-1571686377), 7.875F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Margin = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.Name = StringTable.Get(-1571750543);
            this.Size = new System.Drawing.Size(1089, 1023);
            this.Load += new System.EventHandler(this.ucSingleSetupButton_Load);
            ((System.ComponentModel.ISupportInitialize)(this.cmbSetupPeg.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbBackSite.Properties)).EndInit();
            this.tlpButton.ResumeLayout(false);
            this.tlpButton.PerformLayout();
            this.tlpArcs.ResumeLayout(false);
            this.tlpArcs.PerformLayout();
            this.tlpSetupToNew.ResumeLayout(false);
            this.tlpSetupToNew.PerformLayout();
            this.tlpBackCheck.ResumeLayout(false);
            this.tlpBackCheck.PerformLayout();
            this.tlpCoordinates.ResumeLayout(false);
            this.tlpCoordinates.PerformLayout();
            this.tlpComments.ResumeLayout(false);
            this.tlpComments.PerformLayout();
            this.pnlButtons.ResumeLayout(false);
            this.tlpButtons.ResumeLayout(false);
            this.tlpButtons.PerformLayout();
            this.pnlMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel1)).EndInit();
            this.tablePanel1.ResumeLayout(false);
            this.tablePanel1.PerformLayout();
            this.tlpHeader.ResumeLayout(false);
            this.tlpHeader.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cmbPegType.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cmbWorkPlace.Properties)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.TextBox txtStatus;
        private System.Windows.Forms.DateTimePicker dtpDate;
        private System.Windows.Forms.Label lblDate;
        private System.Windows.Forms.TextBox txtSurveyor;
        private System.Windows.Forms.Label lblSurveyor;
        private System.Windows.Forms.Label Label2;
        private System.Windows.Forms.Button cmdCreate;
        private System.Windows.Forms.Button btnZoom;
        private System.Windows.Forms.Button cmdOK;
        private System.Windows.Forms.Label lblNewBtnName;
        private System.Windows.Forms.TextBox txtNewBtnName;
        private System.Windows.Forms.Label lblSetupPeg;
        private DevExpress.XtraEditors.ComboBoxEdit cmbSetupPeg;
        private DevExpress.XtraEditors.ComboBoxEdit cmbBackSite;
        private System.Windows.Forms.Label lblBackSite;
        private System.Windows.Forms.TableLayoutPanel tlpButton;
        private System.Windows.Forms.Label lblButtonLeftVA;
        private System.Windows.Forms.Label lblButtonRightVA;
        private System.Windows.Forms.Label lblButtonDifference;
        private System.Windows.Forms.Label lblButtonMean;
        private System.Windows.Forms.TableLayoutPanel tlpArcs;
        private System.Windows.Forms.Label lblArcLeft;
        private System.Windows.Forms.Label lblArcRight;
        private System.Windows.Forms.Label lblArcAngle;
        private System.Windows.Forms.Label lblArcCheck;
        private System.Windows.Forms.Label lblArcMean;
        private System.Windows.Forms.Label lblArcToBack;
        private System.Windows.Forms.Label lblArcToNew;
        private DegreeTextBox ucArcCheckRight;
        private DegreeTextBox ucArcCheckLeft;
        private DegreeTextBox ucArc1RightAngle;
        private DegreeTextBox ucArc1LeftAngle;
        private DegreeTextBox ucArcRightToNew;
        private DegreeTextBox ucArc1LeftToNew;
        private DegreeTextBox ucArc1LeftToBack;
        private DegreeTextBox ucArc1RightToBack;
        private DegreeTextBox ucArcMean;
        private System.Windows.Forms.Label lblArcsTitle;
        private System.Windows.Forms.TableLayoutPanel tlpSetupToNew;
        private System.Windows.Forms.Label lblMeanVAHeader;
        private System.Windows.Forms.Label lblInstHeight;
        private System.Windows.Forms.Label lblBobsHeight;
        private System.Windows.Forms.Label lblSlopeDist;
        private System.Windows.Forms.Label lblHD;
        private System.Windows.Forms.Label lblVD;
        private NumericTextBox ucVD;
        private NumericTextBox ucHD;
        private DegreeTextBox ucButton1MeanAngle;
        private NumericTextBox ucInstHeight;
        private NumericTextBox ucBobsHeight;
        private NumericTextBox ucSlopeDist;
        private System.Windows.Forms.Label lbl_Button;
        private System.Windows.Forms.TableLayoutPanel tlpCoordinates;
        private System.Windows.Forms.Label lblSetupPegRow;
        private System.Windows.Forms.Label lblNorthings;
        private System.Windows.Forms.Label lblEastings;
        private System.Windows.Forms.Label lblRL;
        private System.Windows.Forms.Label lblFloor;
        private NumericTextBox ucSetupPegNorthings;
        private NumericTextBox ucSetupPegEastings;
        private NumericTextBox ucSetupPegRL;
        private NumericTextBox ucSetupPegFloor;
        private NumericTextBox txtButtonNorthings;
        private NumericTextBox txtButtonEastings;
        private NumericTextBox txtButtonRL;
        private NumericTextBox ucNewBtnFloor;
        private System.Windows.Forms.Label lblBackBearing;
        private DegreeTextBox ucSetupToButtonAngle;
        private System.Windows.Forms.Label lblForwardBearing;
        private DegreeTextBox ucVA1;
        private System.Windows.Forms.Label lblNewBtnRow;
        private System.Windows.Forms.Label lblRoofHeight;
        private NumericTextBox ucRoofHeight;
        private System.Windows.Forms.Button btnApprove;
        private System.Windows.Forms.TextBox txtFieldBookPage;
        private System.Windows.Forms.Label lblFieldBookPage;
        private System.Windows.Forms.TextBox txtFieldBook;
        private System.Windows.Forms.Label lblFieldBook;
        private System.Windows.Forms.TableLayoutPanel tlpBackCheck;
        private DegreeTextBox ucBackCheckLeftVA;
        private DegreeTextBox ucBackCheckRightVA;
        private DegreeTextBox ucMeanBackCheckVA;
        private System.Windows.Forms.Label lblBackCheckLeft;
        private System.Windows.Forms.Label lblBackCheckRight;
        private System.Windows.Forms.Label lblBackCheckMean;
        private System.Windows.Forms.Label lblBackCheckTitle;
        private System.Windows.Forms.Label lblBackCheckHeader;
        private NumericTextBox ucBackCheckDBElevation;
        private NumericTextBox ucBackCheckElevation;
        private NumericTextBox ucBackCheckDBHD;
        private NumericTextBox ucBackCheckHDCorrected;
        private System.Windows.Forms.Label lblBackCheckInstrHt;
        private System.Windows.Forms.Label lblBackCheckBtnHt;
        private System.Windows.Forms.Label lblBackCheckSD;
        private System.Windows.Forms.Label lblBackCheckHD;
        private System.Windows.Forms.Label lblBackCheckElevation;
        private NumericTextBox ucBackCheckInstrHt;
        private NumericTextBox ucBackCheckBtnHt;
        private NumericTextBox ucBackCheckSD;
        private System.Windows.Forms.Label lblBackCheckDatabase;
        private NumericTextBox ucBackCheckElevationDelta;
        private NumericTextBox ucBackCheckHDDelta;
        private System.Windows.Forms.Label lblBackCheckDifference;
        private System.Windows.Forms.Button btnPrintSimpleDoc;
        private System.Windows.Forms.Button btnExternalInstrument;
        private System.Windows.Forms.Button btnQuickGetValues;
        private DegreeTextBox ucButton1LeftVA;
        private DegreeTextBox ucButton1RightVA;
        private DegreeTextBox ucButtonDifference;
        private DegreeTextBox ucMeanVA1;
        private System.Windows.Forms.Label Label_Button;
        private System.Windows.Forms.Label lblButtonTitle;
        private ucGrade ucGrade1;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.Panel pnlMain;
        private DegreeTextBox ucArc2RightAngle;
        private DegreeTextBox ucArc2RightToNew;
        private DegreeTextBox ucArc2LeftAngle;
        private DegreeTextBox ucArc2RightToBack;
        private DegreeTextBox ucArc2LeftToNew;
        private DegreeTextBox ucArc2LeftToBack;
        private DegreeTextBox ucArcDifference;
        private System.Windows.Forms.Label lblArcDifference;
        private System.Windows.Forms.TableLayoutPanel tlpComments;
        private System.Windows.Forms.TableLayoutPanel tlpButtons;
        private System.Windows.Forms.TableLayoutPanel tlpHeader;
        private System.Windows.Forms.Button btnReadings;
        private DevExpress.XtraEditors.ComboBoxEdit cmbPegType;
        private DevExpress.XtraEditors.ComboBoxEdit cmbWorkPlace;
        private System.Windows.Forms.Label lblPegType;
        private System.Windows.Forms.Label lblWorkPlace;
        private DevExpress.XtraRichEdit.RichEditControl txtNewComments;
        private System.Windows.Forms.Label lblComments;
        private DevExpress.Utils.Layout.TablePanel tablePanel1;
        private System.Windows.Forms.Label lblCoordinatesTitle;
        private System.Windows.Forms.Label lblSetupToNewTitle;
        private System.Windows.Forms.Button btnEdit;
        private System.Windows.Forms.Label lblNewComments;
        private System.Windows.Forms.RichTextBox txtNewCommentsOut;
    }
}
