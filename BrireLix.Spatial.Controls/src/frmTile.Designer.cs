namespace BrireLix.Spatial.Controls
{
    partial class frmTile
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmTile));
            this.tpOutput = new System.Windows.Forms.TabPage();
            this.panel3 = new System.Windows.Forms.Panel();
            this.numSRID = new System.Windows.Forms.NumericUpDown();
            this.label15 = new System.Windows.Forms.Label();
            this.chkCreateTable = new System.Windows.Forms.CheckBox();
            this.txtTable = new System.Windows.Forms.TextBox();
            this.label13 = new System.Windows.Forms.Label();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ctlSqlite = new BrireLix.Spatial.Controls.UserControls.ucSqliteConnection();
            this.ctlSQL = new BrireLix.Spatial.Controls.UserControls.ucSqlConnection();
            this.panel1 = new System.Windows.Forms.Panel();
            this.cbOutputType = new System.Windows.Forms.ComboBox();
            this.tpTileArea = new System.Windows.Forms.TabPage();
            this.chkWholeWorld = new System.Windows.Forms.CheckBox();
            this.cmdSameHeight = new DevExpress.XtraEditors.SimpleButton();
            this.cmdSameWidth = new DevExpress.XtraEditors.SimpleButton();
            this.lblHeight = new System.Windows.Forms.Label();
            this.lblWidth = new System.Windows.Forms.Label();
            this.numYMax = new System.Windows.Forms.NumericUpDown();
            this.numXMax = new System.Windows.Forms.NumericUpDown();
            this.numYMin = new System.Windows.Forms.NumericUpDown();
            this.numXMin = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.tpTileAttributes = new System.Windows.Forms.TabPage();
            this.lblStartScale = new System.Windows.Forms.Label();
            this.lblFinalScale = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.numCompress = new System.Windows.Forms.NumericUpDown();
            this.label22 = new System.Windows.Forms.Label();
            this.numZoomLevelsEnd = new System.Windows.Forms.NumericUpDown();
            this.label19 = new System.Windows.Forms.Label();
            this.numZoomLevels = new System.Windows.Forms.NumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.chkTransparent = new System.Windows.Forms.CheckBox();
            this.numDPI = new System.Windows.Forms.NumericUpDown();
            this.label14 = new System.Windows.Forms.Label();
            this.cbImageType = new System.Windows.Forms.ComboBox();
            this.label8 = new System.Windows.Forms.Label();
            this.cbScale = new System.Windows.Forms.ComboBox();
            this.label7 = new System.Windows.Forms.Label();
            this.tpTileSize = new System.Windows.Forms.TabPage();
            this.label17 = new System.Windows.Forms.Label();
            this.numYOverlap = new System.Windows.Forms.NumericUpDown();
            this.numXOverlap = new System.Windows.Forms.NumericUpDown();
            this.label16 = new System.Windows.Forms.Label();
            this.numYCount = new System.Windows.Forms.NumericUpDown();
            this.numXCount = new System.Windows.Forms.NumericUpDown();
            this.numHeight = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numWidth = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.tabMain = new System.Windows.Forms.TabControl();
            this.cmdGenerate = new DevExpress.XtraEditors.SimpleButton();
            this.cmdClose = new DevExpress.XtraEditors.SimpleButton();
            this.label20 = new System.Windows.Forms.Label();
            this.lblTileCount = new System.Windows.Forms.Label();
            this.cmdSaveTilerSettings = new DevExpress.XtraEditors.SimpleButton();
            this.cmdLoadTilerSettings = new DevExpress.XtraEditors.SimpleButton();
            this.pnlBottom = new System.Windows.Forms.Panel();
            this.tsStsLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.tsProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.stsMain = new System.Windows.Forms.StatusStrip();
            this.btnCancel = new System.Windows.Forms.ToolStripButton();
            this.tpOutput.SuspendLayout();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSRID)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.tpTileArea.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXMin)).BeginInit();
            this.tpTileAttributes.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCompress)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZoomLevelsEnd)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZoomLevels)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDPI)).BeginInit();
            this.tpTileSize.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYOverlap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXOverlap)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXCount)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).BeginInit();
            this.tabMain.SuspendLayout();
            this.pnlBottom.SuspendLayout();
            this.stsMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // tpOutput
            // 
            this.tpOutput.Controls.Add(this.panel3);
            this.tpOutput.Controls.Add(this.panel2);
            this.tpOutput.Controls.Add(this.panel1);
            this.tpOutput.Location = new System.Drawing.Point(10, 48);
            this.tpOutput.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpOutput.Name = "tpOutput";
            this.tpOutput.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpOutput.Size = new System.Drawing.Size(1305, 633);
            this.tpOutput.TabIndex = 3;
            this.tpOutput.Text = "Output";
            this.tpOutput.UseVisualStyleBackColor = true;
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.numSRID);
            this.panel3.Controls.Add(this.label15);
            this.panel3.Controls.Add(this.chkCreateTable);
            this.panel3.Controls.Add(this.txtTable);
            this.panel3.Controls.Add(this.label13);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel3.Location = new System.Drawing.Point(8, 497);
            this.panel3.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(1289, 129);
            this.panel3.TabIndex = 15;
            // 
            // numSRID
            // 
            this.numSRID.Location = new System.Drawing.Point(141, 69);
            this.numSRID.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numSRID.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.numSRID.Name = "numSRID";
            this.numSRID.Size = new System.Drawing.Size(200, 38);
            this.numSRID.TabIndex = 9;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(29, 74);
            this.label15.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(88, 32);
            this.label15.TabIndex = 8;
            this.label15.Text = "SRID:";
            // 
            // chkCreateTable
            // 
            this.chkCreateTable.AutoSize = true;
            this.chkCreateTable.Checked = true;
            this.chkCreateTable.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkCreateTable.Location = new System.Drawing.Point(584, 12);
            this.chkCreateTable.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.chkCreateTable.Name = "chkCreateTable";
            this.chkCreateTable.Size = new System.Drawing.Size(216, 36);
            this.chkCreateTable.TabIndex = 7;
            this.chkCreateTable.Text = "Create Table";
            this.chkCreateTable.UseVisualStyleBackColor = true;
            // 
            // txtTable
            // 
            this.txtTable.Location = new System.Drawing.Point(141, 7);
            this.txtTable.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.txtTable.Name = "txtTable";
            this.txtTable.Size = new System.Drawing.Size(393, 38);
            this.txtTable.TabIndex = 6;
            this.txtTable.Text = "Tiles";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(27, 14);
            this.label13.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(94, 32);
            this.label13.TabIndex = 5;
            this.label13.Text = "Table:";
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.ctlSqlite);
            this.panel2.Controls.Add(this.ctlSQL);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(8, 88);
            this.panel2.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(1289, 538);
            this.panel2.TabIndex = 14;
            // 
            // ctlSqlite
            // 
            this.ctlSqlite.ConnectionString = "data source=file://";
            this.ctlSqlite.DatabasePath = "";
            this.ctlSqlite.Dock = System.Windows.Forms.DockStyle.Top;
            this.ctlSqlite.Location = new System.Drawing.Point(0, 0);
            this.ctlSqlite.Margin = new System.Windows.Forms.Padding(16, 14, 16, 14);
            this.ctlSqlite.Name = "ctlSqlite";
            this.ctlSqlite.Size = new System.Drawing.Size(1289, 83);
            this.ctlSqlite.TabIndex = 12;
            // 
            // ctlSQL
            // 
            this.ctlSQL.ConnectionString = "server=(local);database=;user id=;Password=";
            this.ctlSQL.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlSQL.Location = new System.Drawing.Point(0, 0);
            this.ctlSQL.Margin = new System.Windows.Forms.Padding(16, 14, 16, 14);
            this.ctlSQL.Name = "ctlSQL";
            this.ctlSQL.Size = new System.Drawing.Size(1289, 538);
            this.ctlSQL.TabIndex = 10;
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.cbOutputType);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(8, 7);
            this.panel1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(1289, 81);
            this.panel1.TabIndex = 13;
            // 
            // cbOutputType
            // 
            this.cbOutputType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbOutputType.FormattingEnabled = true;
            this.cbOutputType.Items.AddRange(new object[] {
            "Sqlite",
            "Sql Server"});
            this.cbOutputType.Location = new System.Drawing.Point(24, 14);
            this.cbOutputType.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cbOutputType.Name = "cbOutputType";
            this.cbOutputType.Size = new System.Drawing.Size(321, 39);
            this.cbOutputType.TabIndex = 11;
            this.cbOutputType.SelectedIndexChanged += new System.EventHandler(this.cbOutputType_SelectedIndexChanged);
            // 
            // tpTileArea
            // 
            this.tpTileArea.Controls.Add(this.chkWholeWorld);
            this.tpTileArea.Controls.Add(this.cmdSameHeight);
            this.tpTileArea.Controls.Add(this.cmdSameWidth);
            this.tpTileArea.Controls.Add(this.lblHeight);
            this.tpTileArea.Controls.Add(this.lblWidth);
            this.tpTileArea.Controls.Add(this.numYMax);
            this.tpTileArea.Controls.Add(this.numXMax);
            this.tpTileArea.Controls.Add(this.numYMin);
            this.tpTileArea.Controls.Add(this.numXMin);
            this.tpTileArea.Controls.Add(this.label6);
            this.tpTileArea.Controls.Add(this.label5);
            this.tpTileArea.Controls.Add(this.label4);
            this.tpTileArea.Controls.Add(this.label3);
            this.tpTileArea.Location = new System.Drawing.Point(10, 48);
            this.tpTileArea.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpTileArea.Name = "tpTileArea";
            this.tpTileArea.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpTileArea.Size = new System.Drawing.Size(1305, 633);
            this.tpTileArea.TabIndex = 2;
            this.tpTileArea.Text = "Tile Area";
            this.tpTileArea.UseVisualStyleBackColor = true;
            // 
            // chkWholeWorld
            // 
            this.chkWholeWorld.AutoSize = true;
            this.chkWholeWorld.Location = new System.Drawing.Point(24, 262);
            this.chkWholeWorld.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.chkWholeWorld.Name = "chkWholeWorld";
            this.chkWholeWorld.Size = new System.Drawing.Size(432, 36);
            this.chkWholeWorld.TabIndex = 22;
            this.chkWholeWorld.Text = "Calc quadkeys as whole world";
            this.chkWholeWorld.UseVisualStyleBackColor = true;
            // 
            // cmdSameHeight
            // 
            this.cmdSameHeight.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSameHeight.Location = new System.Drawing.Point(-12275, -5330);
            this.cmdSameHeight.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmdSameHeight.Name = "cmdSameHeight";
            this.cmdSameHeight.Size = new System.Drawing.Size(280, 55);
            this.cmdSameHeight.TabIndex = 20;
            this.cmdSameHeight.Text = "Same As Height";
            this.cmdSameHeight.Click += new System.EventHandler(this.cmdSameHeight_Click);
            // 
            // cmdSameWidth
            // 
            this.cmdSameWidth.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSameWidth.Location = new System.Drawing.Point(-12627, -5330);
            this.cmdSameWidth.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmdSameWidth.Name = "cmdSameWidth";
            this.cmdSameWidth.Size = new System.Drawing.Size(280, 55);
            this.cmdSameWidth.TabIndex = 20;
            this.cmdSameWidth.Text = "Same As Width";
            this.cmdSameWidth.Click += new System.EventHandler(this.cmdSameWidth_Click);
            // 
            // lblHeight
            // 
            this.lblHeight.AutoSize = true;
            this.lblHeight.Location = new System.Drawing.Point(875, 122);
            this.lblHeight.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblHeight.Name = "lblHeight";
            this.lblHeight.Size = new System.Drawing.Size(108, 32);
            this.lblHeight.TabIndex = 17;
            this.lblHeight.Text = "label22";
            // 
            // lblWidth
            // 
            this.lblWidth.AutoSize = true;
            this.lblWidth.Location = new System.Drawing.Point(875, 55);
            this.lblWidth.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblWidth.Name = "lblWidth";
            this.lblWidth.Size = new System.Drawing.Size(108, 32);
            this.lblWidth.TabIndex = 16;
            this.lblWidth.Text = "label21";
            // 
            // numYMax
            // 
            this.numYMax.DecimalPlaces = 8;
            this.numYMax.Location = new System.Drawing.Point(520, 117);
            this.numYMax.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numYMax.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numYMax.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numYMax.Name = "numYMax";
            this.numYMax.Size = new System.Drawing.Size(336, 38);
            this.numYMax.TabIndex = 15;
            this.numYMax.ValueChanged += new System.EventHandler(this.numYMax_ValueChanged);
            // 
            // numXMax
            // 
            this.numXMax.DecimalPlaces = 8;
            this.numXMax.Location = new System.Drawing.Point(168, 117);
            this.numXMax.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numXMax.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numXMax.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numXMax.Name = "numXMax";
            this.numXMax.Size = new System.Drawing.Size(336, 38);
            this.numXMax.TabIndex = 14;
            this.numXMax.ValueChanged += new System.EventHandler(this.numXMax_ValueChanged);
            // 
            // numYMin
            // 
            this.numYMin.DecimalPlaces = 8;
            this.numYMin.Location = new System.Drawing.Point(520, 55);
            this.numYMin.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numYMin.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numYMin.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numYMin.Name = "numYMin";
            this.numYMin.Size = new System.Drawing.Size(336, 38);
            this.numYMin.TabIndex = 13;
            this.numYMin.ValueChanged += new System.EventHandler(this.numYMin_ValueChanged);
            // 
            // numXMin
            // 
            this.numXMin.DecimalPlaces = 8;
            this.numXMin.Location = new System.Drawing.Point(168, 55);
            this.numXMin.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numXMin.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numXMin.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
            this.numXMin.Name = "numXMin";
            this.numXMin.Size = new System.Drawing.Size(336, 38);
            this.numXMin.TabIndex = 12;
            this.numXMin.ValueChanged += new System.EventHandler(this.numXMin_ValueChanged);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(16, 122);
            this.label6.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(144, 32);
            this.label6.TabIndex = 11;
            this.label6.Text = "Maximum:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(16, 60);
            this.label5.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(137, 32);
            this.label5.TabIndex = 10;
            this.label5.Text = "Minimum:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(651, 7);
            this.label4.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(33, 32);
            this.label4.TabIndex = 9;
            this.label4.Text = "Y";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(291, 7);
            this.label3.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(33, 32);
            this.label3.TabIndex = 8;
            this.label3.Text = "X";
            // 
            // tpTileAttributes
            // 
            this.tpTileAttributes.Controls.Add(this.lblStartScale);
            this.tpTileAttributes.Controls.Add(this.lblFinalScale);
            this.tpTileAttributes.Controls.Add(this.label23);
            this.tpTileAttributes.Controls.Add(this.numCompress);
            this.tpTileAttributes.Controls.Add(this.label22);
            this.tpTileAttributes.Controls.Add(this.numZoomLevelsEnd);
            this.tpTileAttributes.Controls.Add(this.label19);
            this.tpTileAttributes.Controls.Add(this.numZoomLevels);
            this.tpTileAttributes.Controls.Add(this.label18);
            this.tpTileAttributes.Controls.Add(this.chkTransparent);
            this.tpTileAttributes.Controls.Add(this.numDPI);
            this.tpTileAttributes.Controls.Add(this.label14);
            this.tpTileAttributes.Controls.Add(this.cbImageType);
            this.tpTileAttributes.Controls.Add(this.label8);
            this.tpTileAttributes.Controls.Add(this.cbScale);
            this.tpTileAttributes.Controls.Add(this.label7);
            this.tpTileAttributes.Location = new System.Drawing.Point(10, 48);
            this.tpTileAttributes.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpTileAttributes.Name = "tpTileAttributes";
            this.tpTileAttributes.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpTileAttributes.Size = new System.Drawing.Size(1305, 633);
            this.tpTileAttributes.TabIndex = 1;
            this.tpTileAttributes.Text = "Tile Attributes";
            this.tpTileAttributes.UseVisualStyleBackColor = true;
            // 
            // lblStartScale
            // 
            this.lblStartScale.AutoSize = true;
            this.lblStartScale.Location = new System.Drawing.Point(208, 165);
            this.lblStartScale.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblStartScale.Name = "lblStartScale";
            this.lblStartScale.Size = new System.Drawing.Size(86, 32);
            this.lblStartScale.TabIndex = 26;
            this.lblStartScale.Text = "123.4";
            // 
            // lblFinalScale
            // 
            this.lblFinalScale.AutoSize = true;
            this.lblFinalScale.Location = new System.Drawing.Point(384, 165);
            this.lblFinalScale.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblFinalScale.Name = "lblFinalScale";
            this.lblFinalScale.Size = new System.Drawing.Size(86, 32);
            this.lblFinalScale.TabIndex = 25;
            this.lblFinalScale.Text = "123.4";
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(16, 165);
            this.label23.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(108, 32);
            this.label23.TabIndex = 24;
            this.label23.Text = "Scales:";
            // 
            // numCompress
            // 
            this.numCompress.Location = new System.Drawing.Point(816, 222);
            this.numCompress.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numCompress.Name = "numCompress";
            this.numCompress.Size = new System.Drawing.Size(160, 38);
            this.numCompress.TabIndex = 23;
            this.numCompress.Value = new decimal(new int[] {
            75,
            0,
            0,
            0});
            this.numCompress.Visible = false;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(531, 231);
            this.label22.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(265, 32);
            this.label22.TabIndex = 22;
            this.label22.Text = "Compression Level:";
            this.label22.Visible = false;
            // 
            // numZoomLevelsEnd
            // 
            this.numZoomLevelsEnd.Location = new System.Drawing.Point(392, 100);
            this.numZoomLevelsEnd.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numZoomLevelsEnd.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.numZoomLevelsEnd.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numZoomLevelsEnd.Name = "numZoomLevelsEnd";
            this.numZoomLevelsEnd.Size = new System.Drawing.Size(101, 38);
            this.numZoomLevelsEnd.TabIndex = 21;
            this.numZoomLevelsEnd.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numZoomLevelsEnd.ValueChanged += new System.EventHandler(this.numZoomLevelsEnd_ValueChanged);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(333, 105);
            this.label19.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(38, 32);
            this.label19.TabIndex = 20;
            this.label19.Text = "to";
            // 
            // numZoomLevels
            // 
            this.numZoomLevels.Location = new System.Drawing.Point(216, 100);
            this.numZoomLevels.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numZoomLevels.Maximum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.numZoomLevels.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numZoomLevels.Name = "numZoomLevels";
            this.numZoomLevels.Size = new System.Drawing.Size(101, 38);
            this.numZoomLevels.TabIndex = 19;
            this.numZoomLevels.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numZoomLevels.ValueChanged += new System.EventHandler(this.numZoomLevels_ValueChanged);
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(16, 105);
            this.label18.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(184, 32);
            this.label18.TabIndex = 18;
            this.label18.Text = "Zoom Levels:";
            // 
            // chkTransparent
            // 
            this.chkTransparent.AutoSize = true;
            this.chkTransparent.Checked = true;
            this.chkTransparent.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkTransparent.Location = new System.Drawing.Point(216, 353);
            this.chkTransparent.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.chkTransparent.Name = "chkTransparent";
            this.chkTransparent.Size = new System.Drawing.Size(409, 36);
            this.chkTransparent.TabIndex = 10;
            this.chkTransparent.Text = "Use transparent background";
            this.chkTransparent.UseVisualStyleBackColor = true;
            // 
            // numDPI
            // 
            this.numDPI.Location = new System.Drawing.Point(216, 291);
            this.numDPI.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numDPI.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numDPI.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDPI.Name = "numDPI";
            this.numDPI.Size = new System.Drawing.Size(141, 38);
            this.numDPI.TabIndex = 9;
            this.numDPI.Value = new decimal(new int[] {
            96,
            0,
            0,
            0});
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(16, 296);
            this.label14.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(68, 32);
            this.label14.TabIndex = 8;
            this.label14.Text = "DPI:";
            // 
            // cbImageType
            // 
            this.cbImageType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbImageType.FormattingEnabled = true;
            this.cbImageType.Items.AddRange(new object[] {
            "image/png",
            "image/jpeg",
            "image/gif",
            "image/bmp",
            "image/tiff"});
            this.cbImageType.Location = new System.Drawing.Point(208, 224);
            this.cbImageType.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cbImageType.Name = "cbImageType";
            this.cbImageType.Size = new System.Drawing.Size(300, 39);
            this.cbImageType.TabIndex = 7;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(16, 231);
            this.label8.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(170, 32);
            this.label8.TabIndex = 6;
            this.label8.Text = "Image Type:";
            // 
            // cbScale
            // 
            this.cbScale.FormattingEnabled = true;
            this.cbScale.Items.AddRange(new object[] {
            "100",
            "200",
            "400",
            "500",
            "1000",
            "2000",
            "5000",
            "10000",
            "20000",
            "40000",
            "50000",
            "100000",
            "200000",
            "500000",
            "1000000",
            "2000000",
            "3000000"});
            this.cbScale.Location = new System.Drawing.Point(211, 31);
            this.cbScale.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cbScale.Name = "cbScale";
            this.cbScale.Size = new System.Drawing.Size(377, 39);
            this.cbScale.TabIndex = 5;
            this.cbScale.TextChanged += new System.EventHandler(this.cbScale_SelectedIndexChanged);
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(16, 38);
            this.label7.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(94, 32);
            this.label7.TabIndex = 4;
            this.label7.Text = "Scale:";
            // 
            // tpTileSize
            // 
            this.tpTileSize.Controls.Add(this.label17);
            this.tpTileSize.Controls.Add(this.numYOverlap);
            this.tpTileSize.Controls.Add(this.numXOverlap);
            this.tpTileSize.Controls.Add(this.label16);
            this.tpTileSize.Controls.Add(this.numYCount);
            this.tpTileSize.Controls.Add(this.numXCount);
            this.tpTileSize.Controls.Add(this.numHeight);
            this.tpTileSize.Controls.Add(this.label2);
            this.tpTileSize.Controls.Add(this.numWidth);
            this.tpTileSize.Controls.Add(this.label1);
            this.tpTileSize.Location = new System.Drawing.Point(10, 48);
            this.tpTileSize.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpTileSize.Name = "tpTileSize";
            this.tpTileSize.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tpTileSize.Size = new System.Drawing.Size(1305, 633);
            this.tpTileSize.TabIndex = 0;
            this.tpTileSize.Text = "Tile Size";
            this.tpTileSize.UseVisualStyleBackColor = true;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(717, 26);
            this.label17.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(114, 32);
            this.label17.TabIndex = 17;
            this.label17.Text = "Overlap";
            // 
            // numYOverlap
            // 
            this.numYOverlap.Location = new System.Drawing.Point(725, 138);
            this.numYOverlap.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numYOverlap.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numYOverlap.Name = "numYOverlap";
            this.numYOverlap.Size = new System.Drawing.Size(176, 38);
            this.numYOverlap.TabIndex = 16;
            this.numYOverlap.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numYOverlap.ValueChanged += new System.EventHandler(this.TileSize_ValueChanged);
            // 
            // numXOverlap
            // 
            this.numXOverlap.Location = new System.Drawing.Point(725, 74);
            this.numXOverlap.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numXOverlap.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numXOverlap.Name = "numXOverlap";
            this.numXOverlap.Size = new System.Drawing.Size(176, 38);
            this.numXOverlap.TabIndex = 15;
            this.numXOverlap.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numXOverlap.ValueChanged += new System.EventHandler(this.TileSize_ValueChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(483, 26);
            this.label16.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(198, 32);
            this.label16.TabIndex = 14;
            this.label16.Text = "Capture Count";
            // 
            // numYCount
            // 
            this.numYCount.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numYCount.Location = new System.Drawing.Point(491, 138);
            this.numYCount.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numYCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numYCount.Name = "numYCount";
            this.numYCount.Size = new System.Drawing.Size(176, 38);
            this.numYCount.TabIndex = 13;
            this.numYCount.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.numYCount.ValueChanged += new System.EventHandler(this.TileSize_ValueChanged);
            // 
            // numXCount
            // 
            this.numXCount.Location = new System.Drawing.Point(491, 74);
            this.numXCount.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numXCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numXCount.Name = "numXCount";
            this.numXCount.Size = new System.Drawing.Size(176, 38);
            this.numXCount.TabIndex = 12;
            this.numXCount.Value = new decimal(new int[] {
            16,
            0,
            0,
            0});
            this.numXCount.ValueChanged += new System.EventHandler(this.TileSize_ValueChanged);
            // 
            // numHeight
            // 
            this.numHeight.Increment = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.numHeight.Location = new System.Drawing.Point(237, 138);
            this.numHeight.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numHeight.Maximum = new decimal(new int[] {
            8192,
            0,
            0,
            0});
            this.numHeight.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.numHeight.Name = "numHeight";
            this.numHeight.Size = new System.Drawing.Size(176, 38);
            this.numHeight.TabIndex = 11;
            this.numHeight.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.numHeight.ValueChanged += new System.EventHandler(this.TileSize_ValueChanged);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(16, 143);
            this.label2.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(207, 32);
            this.label2.TabIndex = 10;
            this.label2.Text = "Height (Pixels):";
            // 
            // numWidth
            // 
            this.numWidth.Increment = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.numWidth.Location = new System.Drawing.Point(237, 74);
            this.numWidth.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.numWidth.Maximum = new decimal(new int[] {
            8192,
            0,
            0,
            0});
            this.numWidth.Minimum = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.numWidth.Name = "numWidth";
            this.numWidth.Size = new System.Drawing.Size(176, 38);
            this.numWidth.TabIndex = 9;
            this.numWidth.Value = new decimal(new int[] {
            256,
            0,
            0,
            0});
            this.numWidth.ValueChanged += new System.EventHandler(this.TileSize_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(16, 79);
            this.label1.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(197, 32);
            this.label1.TabIndex = 8;
            this.label1.Text = "Width (Pixels):";
            // 
            // tabMain
            // 
            this.tabMain.Controls.Add(this.tpTileSize);
            this.tabMain.Controls.Add(this.tpTileAttributes);
            this.tabMain.Controls.Add(this.tpTileArea);
            this.tabMain.Controls.Add(this.tpOutput);
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedIndex = 0;
            this.tabMain.Size = new System.Drawing.Size(1325, 691);
            this.tabMain.TabIndex = 8;
            // 
            // cmdGenerate
            // 
            this.cmdGenerate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdGenerate.Location = new System.Drawing.Point(960, 14);
            this.cmdGenerate.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmdGenerate.Name = "cmdGenerate";
            this.cmdGenerate.Size = new System.Drawing.Size(171, 55);
            this.cmdGenerate.TabIndex = 1;
            this.cmdGenerate.Text = "Generate";
            this.cmdGenerate.Click += new System.EventHandler(this.cmdGenerate_Click);
            // 
            // cmdClose
            // 
            this.cmdClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClose.Location = new System.Drawing.Point(1147, 14);
            this.cmdClose.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmdClose.Name = "cmdClose";
            this.cmdClose.Size = new System.Drawing.Size(152, 55);
            this.cmdClose.TabIndex = 2;
            this.cmdClose.Text = "Close";
            this.cmdClose.Click += new System.EventHandler(this.cmdClose_Click);
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(27, 26);
            this.label20.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(152, 32);
            this.label20.TabIndex = 3;
            this.label20.Text = "Tile Count:";
            // 
            // lblTileCount
            // 
            this.lblTileCount.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.lblTileCount.Location = new System.Drawing.Point(197, 26);
            this.lblTileCount.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            this.lblTileCount.Name = "lblTileCount";
            this.lblTileCount.Size = new System.Drawing.Size(747, 29);
            this.lblTileCount.TabIndex = 4;
            this.lblTileCount.Text = "11111";
            // 
            // cmdSaveTilerSettings
            // 
            this.cmdSaveTilerSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSaveTilerSettings.Location = new System.Drawing.Point(960, 83);
            this.cmdSaveTilerSettings.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmdSaveTilerSettings.Name = "cmdSaveTilerSettings";
            this.cmdSaveTilerSettings.Size = new System.Drawing.Size(339, 55);
            this.cmdSaveTilerSettings.TabIndex = 5;
            this.cmdSaveTilerSettings.Text = "Save Tiler Settings";
            this.cmdSaveTilerSettings.Click += new System.EventHandler(this.cmdSaveTilerSettings_Click);
            // 
            // cmdLoadTilerSettings
            // 
            this.cmdLoadTilerSettings.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdLoadTilerSettings.Location = new System.Drawing.Point(608, 86);
            this.cmdLoadTilerSettings.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmdLoadTilerSettings.Name = "cmdLoadTilerSettings";
            this.cmdLoadTilerSettings.Size = new System.Drawing.Size(317, 50);
            this.cmdLoadTilerSettings.TabIndex = 6;
            this.cmdLoadTilerSettings.Text = "Load Tiler Settings";
            this.cmdLoadTilerSettings.Click += new System.EventHandler(this.cmdLoadTilerSettings_Click);
            // 
            // pnlBottom
            // 
            this.pnlBottom.Controls.Add(this.cmdLoadTilerSettings);
            this.pnlBottom.Controls.Add(this.cmdSaveTilerSettings);
            this.pnlBottom.Controls.Add(this.lblTileCount);
            this.pnlBottom.Controls.Add(this.label20);
            this.pnlBottom.Controls.Add(this.cmdClose);
            this.pnlBottom.Controls.Add(this.cmdGenerate);
            this.pnlBottom.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlBottom.Location = new System.Drawing.Point(0, 691);
            this.pnlBottom.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.pnlBottom.Name = "pnlBottom";
            this.pnlBottom.Size = new System.Drawing.Size(1325, 150);
            this.pnlBottom.TabIndex = 9;
            // 
            // tsStsLabel
            // 
            this.tsStsLabel.AutoSize = false;
            this.tsStsLabel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.tsStsLabel.Name = "tsStsLabel";
            this.tsStsLabel.Size = new System.Drawing.Size(275, 38);
            this.tsStsLabel.Text = "Ready";
            this.tsStsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tsProgress
            // 
            this.tsProgress.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.tsProgress.Name = "tsProgress";
            this.tsProgress.Size = new System.Drawing.Size(333, 64);
            this.tsProgress.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
            this.tsProgress.ToolTipText = "Tiling Progress";
            this.tsProgress.Visible = false;
            // 
            // stsMain
            // 
            this.stsMain.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.stsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsStsLabel,
            this.btnCancel,
            this.tsProgress});
            this.stsMain.LayoutStyle = System.Windows.Forms.ToolStripLayoutStyle.HorizontalStackWithOverflow;
            this.stsMain.Location = new System.Drawing.Point(0, 841);
            this.stsMain.Name = "stsMain";
            this.stsMain.Padding = new System.Windows.Forms.Padding(3, 0, 37, 0);
            this.stsMain.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.stsMain.ShowItemToolTips = true;
            this.stsMain.Size = new System.Drawing.Size(1325, 51);
            this.stsMain.SizingGrip = false;
            this.stsMain.TabIndex = 0;
            // 
            // btnCancel
            // 
            this.btnCancel.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.btnCancel.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btnCancel.Image = ((System.Drawing.Image)(resources.GetObject("btnCancel.Image")));
            this.btnCancel.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(58, 75);
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Visible = false;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_ButtonClick);
            // 
            // frmTile
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(1325, 892);
            this.Controls.Add(this.tabMain);
            this.Controls.Add(this.pnlBottom);
            this.Controls.Add(this.stsMain);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "frmTile";
            this.Text = "Generate Tiles";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmTile_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.frmTile_FormClosed);
            this.Load += new System.EventHandler(this.frmTile_Load);
            this.tpOutput.ResumeLayout(false);
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numSRID)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.tpTileArea.ResumeLayout(false);
            this.tpTileArea.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXMin)).EndInit();
            this.tpTileAttributes.ResumeLayout(false);
            this.tpTileAttributes.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCompress)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZoomLevelsEnd)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numZoomLevels)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDPI)).EndInit();
            this.tpTileSize.ResumeLayout(false);
            this.tpTileSize.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numYOverlap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXOverlap)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numYCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numXCount)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numHeight)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numWidth)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.pnlBottom.ResumeLayout(false);
            this.pnlBottom.PerformLayout();
            this.stsMain.ResumeLayout(false);
            this.stsMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabPage tpOutput;
        private System.Windows.Forms.NumericUpDown numSRID;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.CheckBox chkCreateTable;
        private System.Windows.Forms.TextBox txtTable;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.TabPage tpTileArea;
        private DevExpress.XtraEditors.SimpleButton cmdSameHeight;
        private DevExpress.XtraEditors.SimpleButton cmdSameWidth;
        private System.Windows.Forms.Label lblHeight;
        private System.Windows.Forms.Label lblWidth;
        private System.Windows.Forms.NumericUpDown numYMax;
        private System.Windows.Forms.NumericUpDown numXMax;
        private System.Windows.Forms.NumericUpDown numYMin;
        private System.Windows.Forms.NumericUpDown numXMin;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TabPage tpTileAttributes;
        private System.Windows.Forms.NumericUpDown numZoomLevelsEnd;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.NumericUpDown numZoomLevels;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.CheckBox chkTransparent;
        private System.Windows.Forms.NumericUpDown numDPI;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cbImageType;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbScale;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TabPage tpTileSize;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.NumericUpDown numYOverlap;
        private System.Windows.Forms.NumericUpDown numXOverlap;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.NumericUpDown numYCount;
        private System.Windows.Forms.NumericUpDown numXCount;
        private System.Windows.Forms.NumericUpDown numHeight;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numWidth;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.NumericUpDown numCompress;
        private System.Windows.Forms.Label lblFinalScale;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label lblStartScale;
        private System.Windows.Forms.ComboBox cbOutputType;
        private BrireLix.Spatial.Controls.UserControls.ucSqlConnection ctlSQL;
        private BrireLix.Spatial.Controls.UserControls.ucSqliteConnection ctlSqlite;
        private System.Windows.Forms.CheckBox chkWholeWorld;
        private DevExpress.XtraEditors.SimpleButton cmdGenerate;
        private DevExpress.XtraEditors.SimpleButton cmdClose;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.Label lblTileCount;
        private DevExpress.XtraEditors.SimpleButton cmdSaveTilerSettings;
        private DevExpress.XtraEditors.SimpleButton cmdLoadTilerSettings;
        private System.Windows.Forms.Panel pnlBottom;
        private System.Windows.Forms.StatusStrip stsMain;
        private System.Windows.Forms.ToolStripStatusLabel tsStsLabel;
        private System.Windows.Forms.ToolStripProgressBar tsProgress;
        private System.Windows.Forms.ToolStripButton btnCancel;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;
    }
}
