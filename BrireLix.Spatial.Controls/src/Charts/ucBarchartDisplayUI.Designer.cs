namespace BrireLix.Spatial.Controls.Charts
{
    partial class ucBarchartDisplayUI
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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label60 = new System.Windows.Forms.Label();
            this.label61 = new System.Windows.Forms.Label();
            this.numChartBorderWidth = new System.Windows.Forms.NumericUpDown();
            this.numChartTopmargin = new System.Windows.Forms.NumericUpDown();
            this.numChartSidemargin = new System.Windows.Forms.NumericUpDown();
            this.numChartItemSpace = new System.Windows.Forms.NumericUpDown();
            this.numChartBottomMargin = new System.Windows.Forms.NumericUpDown();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.cpChartBackColour = new DevExpress.XtraEditors.ColorPickEdit();
            this.cpChartBorderColour = new DevExpress.XtraEditors.ColorPickEdit();
            this.label6 = new System.Windows.Forms.Label();
            this.cmdAddBar = new DevExpress.XtraEditors.SimpleButton();
            this.cpBarFillColour = new DevExpress.XtraEditors.ColorPickEdit();
            this.cpBarBorderColour = new DevExpress.XtraEditors.ColorPickEdit();
            this.cbColumns = new System.Windows.Forms.ComboBox();
            this.lbBars = new System.Windows.Forms.ListBox();
            this.label3 = new System.Windows.Forms.Label();
            this.numBarMin = new System.Windows.Forms.NumericUpDown();
            this.label66 = new System.Windows.Forms.Label();
            this.label71 = new System.Windows.Forms.Label();
            this.numBarMax = new System.Windows.Forms.NumericUpDown();
            this.label67 = new System.Windows.Forms.Label();
            this.label70 = new System.Windows.Forms.Label();
            this.numBarBorderWidth = new System.Windows.Forms.NumericUpDown();
            this.label69 = new System.Windows.Forms.Label();
            this.cmdRemoveBar = new DevExpress.XtraEditors.SimpleButton();
            this.cmdCalculate = new DevExpress.XtraEditors.SimpleButton();
            this.gbPreview = new System.Windows.Forms.GroupBox();
            this.pbPreview = new System.Windows.Forms.PictureBox();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.splitMain = new System.Windows.Forms.SplitContainer();
            this.xtraTabMain = new DevExpress.XtraTab.XtraTabControl();
            this.tpMain = new DevExpress.XtraTab.XtraTabPage();
            this.tpBars = new DevExpress.XtraTab.XtraTabPage();
            ((System.ComponentModel.ISupportInitialize)(this.numChartBorderWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numChartTopmargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numChartSidemargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numChartItemSpace)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numChartBottomMargin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpChartBackColour.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpChartBorderColour.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpBarFillColour.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpBarBorderColour.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBarMin)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBarMax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBarBorderWidth)).BeginInit();
            this.gbPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbPreview)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).BeginInit();
            this.splitMain.Panel1.SuspendLayout();
            this.splitMain.Panel2.SuspendLayout();
            this.splitMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabMain)).BeginInit();
            this.xtraTabMain.SuspendLayout();
            this.tpMain.SuspendLayout();
            this.tpBars.SuspendLayout();
            this.SuspendLayout();
            // 
            // label60
            // 
            this.label60.AutoSize = true;
            this.label60.Location = new System.Drawing.Point(2, 51);
            this.label60.Name = "label60";
            this.label60.Size = new System.Drawing.Size(67, 13);
            this.label60.TabIndex = 23;
            this.label60.Text = "Border Color";
            this.label60.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label61
            // 
            this.label61.AutoSize = true;
            this.label61.Location = new System.Drawing.Point(3, 89);
            this.label61.Name = "label61";
            this.label61.Size = new System.Drawing.Size(70, 13);
            this.label61.TabIndex = 24;
            this.label61.Text = "Border Width";
            this.label61.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numChartBorderWidth
            // 
            this.numChartBorderWidth.Location = new System.Drawing.Point(106, 87);
            this.numChartBorderWidth.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.numChartBorderWidth.Name = "numChartBorderWidth";
            this.numChartBorderWidth.Size = new System.Drawing.Size(60, 21);
            this.numChartBorderWidth.TabIndex = 31;
            this.numChartBorderWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numChartBorderWidth.ValueChanged += new System.EventHandler(this.numChartBorderWidth_ValueChanged);
            // 
            // numChartTopmargin
            // 
            this.numChartTopmargin.Location = new System.Drawing.Point(319, 17);
            this.numChartTopmargin.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.numChartTopmargin.Name = "numChartTopmargin";
            this.numChartTopmargin.Size = new System.Drawing.Size(55, 21);
            this.numChartTopmargin.TabIndex = 35;
            this.numChartTopmargin.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numChartTopmargin.ValueChanged += new System.EventHandler(this.numChartTopmargin_ValueChanged);
            // 
            // numChartSidemargin
            // 
            this.numChartSidemargin.Location = new System.Drawing.Point(319, 49);
            this.numChartSidemargin.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numChartSidemargin.Name = "numChartSidemargin";
            this.numChartSidemargin.Size = new System.Drawing.Size(55, 21);
            this.numChartSidemargin.TabIndex = 34;
            this.numChartSidemargin.Value = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.numChartSidemargin.ValueChanged += new System.EventHandler(this.numChartSidemargin_ValueChanged);
            // 
            // numChartItemSpace
            // 
            this.numChartItemSpace.Location = new System.Drawing.Point(319, 87);
            this.numChartItemSpace.Name = "numChartItemSpace";
            this.numChartItemSpace.Size = new System.Drawing.Size(55, 21);
            this.numChartItemSpace.TabIndex = 33;
            this.numChartItemSpace.ValueChanged += new System.EventHandler(this.numChartItemSpace_ValueChanged);
            // 
            // numChartBottomMargin
            // 
            this.numChartBottomMargin.Location = new System.Drawing.Point(319, 123);
            this.numChartBottomMargin.Maximum = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numChartBottomMargin.Name = "numChartBottomMargin";
            this.numChartBottomMargin.Size = new System.Drawing.Size(55, 21);
            this.numChartBottomMargin.TabIndex = 32;
            this.numChartBottomMargin.Value = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.numChartBottomMargin.ValueChanged += new System.EventHandler(this.numChartBottomMargin_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(233, 19);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(60, 13);
            this.label1.TabIndex = 36;
            this.label1.Text = "Top Margin";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(233, 51);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(62, 13);
            this.label2.TabIndex = 37;
            this.label2.Text = "Side Margin";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(233, 89);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(44, 13);
            this.label4.TabIndex = 38;
            this.label4.Text = "Spacing";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(233, 125);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(76, 13);
            this.label5.TabIndex = 39;
            this.label5.Text = "Bottom Margin";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cpChartBackColour
            // 
            this.cpChartBackColour.EditValue = System.Drawing.Color.Empty;
            this.cpChartBackColour.Location = new System.Drawing.Point(106, 16);
            this.cpChartBackColour.Name = "cpChartBackColour";
            this.cpChartBackColour.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cpChartBackColour.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.cpChartBackColour.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cpChartBackColour.Properties.ColorDialogOptions.ShowMakeWebSafeButton = false;
            this.cpChartBackColour.Size = new System.Drawing.Size(109, 20);
            this.cpChartBackColour.TabIndex = 40;
            this.cpChartBackColour.EditValueChanged += new System.EventHandler(this.UpdatePreview);
            // 
            // cpChartBorderColour
            // 
            this.cpChartBorderColour.EditValue = System.Drawing.Color.Empty;
            this.cpChartBorderColour.Location = new System.Drawing.Point(106, 48);
            this.cpChartBorderColour.Name = "cpChartBorderColour";
            this.cpChartBorderColour.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cpChartBorderColour.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.cpChartBorderColour.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cpChartBorderColour.Properties.ColorDialogOptions.ShowMakeWebSafeButton = false;
            this.cpChartBorderColour.Size = new System.Drawing.Size(109, 20);
            this.cpChartBorderColour.TabIndex = 41;
            this.cpChartBorderColour.EditValueChanged += new System.EventHandler(this.UpdatePreview);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(3, 19);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(91, 13);
            this.label6.TabIndex = 42;
            this.label6.Text = "Background Color";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmdAddBar
            // 
            this.cmdAddBar.AutoSize = true;
            this.cmdAddBar.BackColor = System.Drawing.Color.Transparent;
            this.cmdAddBar.Location = new System.Drawing.Point(304, 17);
            this.cmdAddBar.Name = "cmdAddBar";
            this.cmdAddBar.Size = new System.Drawing.Size(68, 23);
            this.cmdAddBar.TabIndex = 4;
            this.cmdAddBar.Text = "Add";
            this.cmdAddBar.Click += new System.EventHandler(this.cmdAddBar_Click);
            // 
            // cpBarFillColour
            // 
            this.cpBarFillColour.EditValue = System.Drawing.Color.Empty;
            this.cpBarFillColour.Location = new System.Drawing.Point(292, 121);
            this.cpBarFillColour.Name = "cpBarFillColour";
            this.cpBarFillColour.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cpBarFillColour.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.cpBarFillColour.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cpBarFillColour.Properties.ColorDialogOptions.ShowMakeWebSafeButton = false;
            this.cpBarFillColour.Size = new System.Drawing.Size(80, 20);
            this.cpBarFillColour.TabIndex = 56;
            this.cpBarFillColour.EditValueChanged += new System.EventHandler(this.UpdatePreview);
            // 
            // cpBarBorderColour
            // 
            this.cpBarBorderColour.EditValue = System.Drawing.Color.Empty;
            this.cpBarBorderColour.Location = new System.Drawing.Point(292, 58);
            this.cpBarBorderColour.Name = "cpBarBorderColour";
            this.cpBarBorderColour.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cpBarBorderColour.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.cpBarBorderColour.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cpBarBorderColour.Properties.ColorDialogOptions.ShowMakeWebSafeButton = false;
            this.cpBarBorderColour.Size = new System.Drawing.Size(80, 20);
            this.cpBarBorderColour.TabIndex = 55;
            this.cpBarBorderColour.EditValueChanged += new System.EventHandler(this.UpdatePreview);
            // 
            // cbColumns
            // 
            this.cbColumns.FormattingEnabled = true;
            this.cbColumns.Location = new System.Drawing.Point(80, 19);
            this.cbColumns.Name = "cbColumns";
            this.cbColumns.Size = new System.Drawing.Size(184, 21);
            this.cbColumns.TabIndex = 1;
            this.cbColumns.DropDown += new System.EventHandler(this.cbColumns_DropDown);
            // 
            // lbBars
            // 
            this.lbBars.FormattingEnabled = true;
            this.lbBars.Location = new System.Drawing.Point(26, 61);
            this.lbBars.Name = "lbBars";
            this.lbBars.Size = new System.Drawing.Size(147, 186);
            this.lbBars.TabIndex = 2;
            this.lbBars.SelectedIndexChanged += new System.EventHandler(this.lbBars_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(23, 22);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Columns:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numBarMin
            // 
            this.numBarMin.DecimalPlaces = 3;
            this.numBarMin.Location = new System.Drawing.Point(292, 179);
            this.numBarMin.Maximum = new decimal(new int[] {
            -727379968,
            232,
            0,
            0});
            this.numBarMin.Minimum = new decimal(new int[] {
            276447232,
            23283,
            0,
            -2147483648});
            this.numBarMin.Name = "numBarMin";
            this.numBarMin.Size = new System.Drawing.Size(80, 21);
            this.numBarMin.TabIndex = 52;
            this.numBarMin.ValueChanged += new System.EventHandler(this.numBarMin_ValueChanged);
            // 
            // label66
            // 
            this.label66.AutoSize = true;
            this.label66.Location = new System.Drawing.Point(203, 61);
            this.label66.Name = "label66";
            this.label66.Size = new System.Drawing.Size(68, 13);
            this.label66.TabIndex = 43;
            this.label66.Text = "BorderColor:";
            this.label66.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label71
            // 
            this.label71.AutoSize = true;
            this.label71.Location = new System.Drawing.Point(203, 179);
            this.label71.Name = "label71";
            this.label71.Size = new System.Drawing.Size(51, 13);
            this.label71.TabIndex = 51;
            this.label71.Text = "Minimum:";
            this.label71.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numBarMax
            // 
            this.numBarMax.DecimalPlaces = 3;
            this.numBarMax.Location = new System.Drawing.Point(292, 152);
            this.numBarMax.Maximum = new decimal(new int[] {
            1215752192,
            23,
            0,
            0});
            this.numBarMax.Minimum = new decimal(new int[] {
            -727379968,
            232,
            0,
            -2147483648});
            this.numBarMax.Name = "numBarMax";
            this.numBarMax.Size = new System.Drawing.Size(80, 21);
            this.numBarMax.TabIndex = 50;
            this.numBarMax.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.numBarMax.ValueChanged += new System.EventHandler(this.numBarMax_ValueChanged);
            // 
            // label67
            // 
            this.label67.AutoSize = true;
            this.label67.Location = new System.Drawing.Point(203, 91);
            this.label67.Name = "label67";
            this.label67.Size = new System.Drawing.Size(71, 13);
            this.label67.TabIndex = 45;
            this.label67.Text = "BorderWidth:";
            this.label67.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label70
            // 
            this.label70.AutoSize = true;
            this.label70.Location = new System.Drawing.Point(203, 152);
            this.label70.Name = "label70";
            this.label70.Size = new System.Drawing.Size(55, 13);
            this.label70.TabIndex = 49;
            this.label70.Text = "Maximum:";
            this.label70.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numBarBorderWidth
            // 
            this.numBarBorderWidth.AutoSize = true;
            this.numBarBorderWidth.Location = new System.Drawing.Point(292, 89);
            this.numBarBorderWidth.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.numBarBorderWidth.Name = "numBarBorderWidth";
            this.numBarBorderWidth.Size = new System.Drawing.Size(29, 21);
            this.numBarBorderWidth.TabIndex = 46;
            this.numBarBorderWidth.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numBarBorderWidth.ValueChanged += new System.EventHandler(this.numBarBorderWidth_ValueChanged);
            // 
            // label69
            // 
            this.label69.AutoSize = true;
            this.label69.Location = new System.Drawing.Point(203, 124);
            this.label69.Name = "label69";
            this.label69.Size = new System.Drawing.Size(48, 13);
            this.label69.TabIndex = 47;
            this.label69.Text = "FillColor:";
            this.label69.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cmdRemoveBar
            // 
            this.cmdRemoveBar.AutoSize = true;
            this.cmdRemoveBar.Location = new System.Drawing.Point(206, 218);
            this.cmdRemoveBar.Name = "cmdRemoveBar";
            this.cmdRemoveBar.Size = new System.Drawing.Size(75, 23);
            this.cmdRemoveBar.TabIndex = 53;
            this.cmdRemoveBar.Text = "Remove";
            this.cmdRemoveBar.Click += new System.EventHandler(this.cmdRemoveBar_Click);
            // 
            // cmdCalculate
            // 
            this.cmdCalculate.AutoSize = true;
            this.cmdCalculate.Location = new System.Drawing.Point(292, 218);
            this.cmdCalculate.Name = "cmdCalculate";
            this.cmdCalculate.Size = new System.Drawing.Size(69, 23);
            this.cmdCalculate.TabIndex = 54;
            this.cmdCalculate.Text = "Calculate";
            this.ttMain.SetToolTip(this.cmdCalculate, "calculate the range from the data if any");
            this.cmdCalculate.Click += new System.EventHandler(this.cmdCalculate_Click);
            // 
            // gbPreview
            // 
            this.gbPreview.Controls.Add(this.pbPreview);
            this.gbPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gbPreview.Location = new System.Drawing.Point(0, 0);
            this.gbPreview.Name = "gbPreview";
            this.gbPreview.Size = new System.Drawing.Size(328, 457);
            this.gbPreview.TabIndex = 6;
            this.gbPreview.TabStop = false;
            this.gbPreview.Text = "Preview";
            // 
            // pbPreview
            // 
            this.pbPreview.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pbPreview.Location = new System.Drawing.Point(3, 16);
            this.pbPreview.Name = "pbPreview";
            this.pbPreview.Size = new System.Drawing.Size(322, 438);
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
            this.splitMain.Panel1.Controls.Add(this.xtraTabMain);
            // 
            // splitMain.Panel2
            // 
            this.splitMain.Panel2.Controls.Add(this.gbPreview);
            this.splitMain.Size = new System.Drawing.Size(1012, 457);
            this.splitMain.SplitterDistance = 680;
            this.splitMain.TabIndex = 7;
            // 
            // xtraTabMain
            // 
            this.xtraTabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabMain.Location = new System.Drawing.Point(0, 0);
            this.xtraTabMain.Name = "xtraTabMain";
            this.xtraTabMain.SelectedTabPage = this.tpMain;
            this.xtraTabMain.Size = new System.Drawing.Size(680, 457);
            this.xtraTabMain.TabIndex = 6;
            this.xtraTabMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpMain,
            this.tpBars});
            // 
            // tpMain
            // 
            this.tpMain.Controls.Add(this.numChartBottomMargin);
            this.tpMain.Controls.Add(this.label6);
            this.tpMain.Controls.Add(this.numChartItemSpace);
            this.tpMain.Controls.Add(this.label60);
            this.tpMain.Controls.Add(this.numChartSidemargin);
            this.tpMain.Controls.Add(this.label61);
            this.tpMain.Controls.Add(this.numChartTopmargin);
            this.tpMain.Controls.Add(this.label5);
            this.tpMain.Controls.Add(this.cpChartBackColour);
            this.tpMain.Controls.Add(this.label4);
            this.tpMain.Controls.Add(this.cpChartBorderColour);
            this.tpMain.Controls.Add(this.label2);
            this.tpMain.Controls.Add(this.label1);
            this.tpMain.Controls.Add(this.numChartBorderWidth);
            this.tpMain.Name = "tpMain";
            this.tpMain.Size = new System.Drawing.Size(678, 432);
            this.tpMain.Text = "Chart";
            // 
            // tpBars
            // 
            this.tpBars.Controls.Add(this.cmdCalculate);
            this.tpBars.Controls.Add(this.cmdRemoveBar);
            this.tpBars.Controls.Add(this.numBarMin);
            this.tpBars.Controls.Add(this.cpBarFillColour);
            this.tpBars.Controls.Add(this.label71);
            this.tpBars.Controls.Add(this.cmdAddBar);
            this.tpBars.Controls.Add(this.numBarMax);
            this.tpBars.Controls.Add(this.cpBarBorderColour);
            this.tpBars.Controls.Add(this.label70);
            this.tpBars.Controls.Add(this.lbBars);
            this.tpBars.Controls.Add(this.label67);
            this.tpBars.Controls.Add(this.label69);
            this.tpBars.Controls.Add(this.numBarBorderWidth);
            this.tpBars.Controls.Add(this.label66);
            this.tpBars.Controls.Add(this.label3);
            this.tpBars.Controls.Add(this.cbColumns);
            this.tpBars.Name = "tpBars";
            this.tpBars.Size = new System.Drawing.Size(678, 432);
            this.tpBars.Text = "Bars";
            // 
            // ucBarchartDisplayUI
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.splitMain);
            this.Name = "ucBarchartDisplayUI";
            this.Size = new System.Drawing.Size(1012, 457);
            ((System.ComponentModel.ISupportInitialize)(this.numChartBorderWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numChartTopmargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numChartSidemargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numChartItemSpace)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numChartBottomMargin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpChartBackColour.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpChartBorderColour.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpBarFillColour.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpBarBorderColour.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBarMin)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBarMax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBarBorderWidth)).EndInit();
            this.gbPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pbPreview)).EndInit();
            this.splitMain.Panel1.ResumeLayout(false);
            this.splitMain.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitMain)).EndInit();
            this.splitMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabMain)).EndInit();
            this.xtraTabMain.ResumeLayout(false);
            this.tpMain.ResumeLayout(false);
            this.tpMain.PerformLayout();
            this.tpBars.ResumeLayout(false);
            this.tpBars.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.NumericUpDown numChartItemSpace;
        private System.Windows.Forms.NumericUpDown numChartSidemargin;
        private System.Windows.Forms.NumericUpDown numChartTopmargin;
        private System.Windows.Forms.Label label60;
        private System.Windows.Forms.Label label61;
        private System.Windows.Forms.NumericUpDown numChartBorderWidth;
        private System.Windows.Forms.ComboBox cbColumns;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ListBox lbBars;
        private System.Windows.Forms.NumericUpDown numBarMin;
        private System.Windows.Forms.Label label66;
        private System.Windows.Forms.Label label71;
        private System.Windows.Forms.NumericUpDown numBarMax;
        private System.Windows.Forms.Label label67;
        private System.Windows.Forms.Label label70;
        private System.Windows.Forms.NumericUpDown numBarBorderWidth;
        private System.Windows.Forms.Label label69;
        private DevExpress.XtraEditors.SimpleButton cmdAddBar;
        private DevExpress.XtraEditors.SimpleButton cmdRemoveBar;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.GroupBox gbPreview;
        private System.Windows.Forms.PictureBox pbPreview;
        private DevExpress.XtraEditors.SimpleButton cmdCalculate;
        private System.Windows.Forms.ToolTip ttMain;
        private DevExpress.XtraEditors.ColorPickEdit cpChartBackColour;
        private DevExpress.XtraEditors.ColorPickEdit cpChartBorderColour;
        private DevExpress.XtraEditors.ColorPickEdit cpBarFillColour;
        private DevExpress.XtraEditors.ColorPickEdit cpBarBorderColour;
        private System.Windows.Forms.SplitContainer splitMain;
        private System.Windows.Forms.NumericUpDown numChartBottomMargin;
        private System.Windows.Forms.Label label5;
        private DevExpress.XtraTab.XtraTabControl xtraTabMain;
        private DevExpress.XtraTab.XtraTabPage tpMain;
        private DevExpress.XtraTab.XtraTabPage tpBars;
        private System.Windows.Forms.Label label6;
    }
}
