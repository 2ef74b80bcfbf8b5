namespace BrireLix.Spatial.Controls.Forms.Draw
{
	partial class TessellationForm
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

		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TessellationForm));
			this.TessellatorShapeComboBox = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.DrawTessellationButton = new DevExpress.XtraEditors.SimpleButton();
			this.DrawBoundaryButton = new DevExpress.XtraEditors.SimpleButton();
			this.ClearBoundariesButton = new DevExpress.XtraEditors.SimpleButton();
			this.label3 = new System.Windows.Forms.Label();
			this.BoundaryModeComboBox = new System.Windows.Forms.ComboBox();
			this.OriginLabel = new System.Windows.Forms.Label();
			this.OriginXNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.OriginYNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.OriginZNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.XAxisZNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.XAxisYNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.XAxisXNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.XAxislabel = new System.Windows.Forms.Label();
			this.YAxisZNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.YAxisYNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.YAxisXNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.YXisLabel = new System.Windows.Forms.Label();
			this.RefreshAxesButton = new DevExpress.XtraEditors.SimpleButton();
			this.AxesPanel = new System.Windows.Forms.Panel();
			this.WidthLabel = new System.Windows.Forms.Label();
			this.HeightLabel = new System.Windows.Forms.Label();
			this.HeightNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.WidthNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.ZAxisZNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.ZAxisYNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.ZAxisXNumericUpDown = new System.Windows.Forms.NumericUpDown();
			this.ZAxisLabel = new System.Windows.Forms.Label();
			this.ProgressPanel = new System.Windows.Forms.Panel();
			this.TessellationProgressBar = new System.Windows.Forms.ProgressBar();
			this.btnCancelButton = new DevExpress.XtraEditors.SimpleButton();
			this.ShowBoundariesCheckBox = new System.Windows.Forms.CheckBox();
			this.BoundariesPanel = new System.Windows.Forms.Panel();
			this.OptionsPanel = new System.Windows.Forms.Panel();
			this.TessellationPanel = new System.Windows.Forms.Panel();
			this.tmrProgress = new System.Windows.Forms.Timer(this.components);
			((System.ComponentModel.ISupportInitialize)(this.OriginXNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.OriginYNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.OriginZNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.XAxisZNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.XAxisYNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.XAxisXNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.YAxisZNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.YAxisYNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.YAxisXNumericUpDown)).BeginInit();
			this.AxesPanel.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.HeightNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.WidthNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ZAxisZNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ZAxisYNumericUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ZAxisXNumericUpDown)).BeginInit();
			this.ProgressPanel.SuspendLayout();
			this.BoundariesPanel.SuspendLayout();
			this.OptionsPanel.SuspendLayout();
			this.TessellationPanel.SuspendLayout();
			this.SuspendLayout();
			// 
			// TessellatorShapeComboBox
			// 
			this.TessellatorShapeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.TessellatorShapeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.TessellatorShapeComboBox.FormattingEnabled = true;
			this.TessellatorShapeComboBox.Location = new System.Drawing.Point(88, 3);
			this.TessellatorShapeComboBox.Name = "TessellatorShapeComboBox";
			this.TessellatorShapeComboBox.Size = new System.Drawing.Size(217, 21);
			this.TessellatorShapeComboBox.TabIndex = 0;
			this.TessellatorShapeComboBox.SelectedIndexChanged += new System.EventHandler(this.TessellatorShapeComboBox_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(1, 6);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(38, 13);
			this.label1.TabIndex = 1;
			this.label1.Text = "Shape";
			// 
			// DrawTessellationButton
			// 
			this.DrawTessellationButton.Location = new System.Drawing.Point(187, 133);
			this.DrawTessellationButton.Name = "DrawTessellationButton";
			this.DrawTessellationButton.Size = new System.Drawing.Size(118, 23);
			this.DrawTessellationButton.TabIndex = 2;
			this.DrawTessellationButton.Text = "Draw Tessellation";
			this.DrawTessellationButton.Click += new System.EventHandler(this.DrawTessellationButton_Click);
			// 
			// DrawBoundaryButton
			// 
			this.DrawBoundaryButton.Location = new System.Drawing.Point(4, 3);
			this.DrawBoundaryButton.Name = "DrawBoundaryButton";
			this.DrawBoundaryButton.Size = new System.Drawing.Size(92, 23);
			this.DrawBoundaryButton.TabIndex = 3;
			this.DrawBoundaryButton.Text = "Draw boundary";
			this.DrawBoundaryButton.Click += new System.EventHandler(this.DrawBoundaryButton_Click);
			// 
			// ClearBoundariesButton
			// 
			this.ClearBoundariesButton.Location = new System.Drawing.Point(102, 3);
			this.ClearBoundariesButton.Name = "ClearBoundariesButton";
			this.ClearBoundariesButton.Size = new System.Drawing.Size(98, 23);
			this.ClearBoundariesButton.TabIndex = 4;
			this.ClearBoundariesButton.Text = "Clear boundaries";
			this.ClearBoundariesButton.Click += new System.EventHandler(this.ClearBoundariesButton_Click);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(1, 33);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(81, 13);
			this.label3.TabIndex = 7;
			this.label3.Text = "Boundary mode";
			// 
			// BoundaryModeComboBox
			// 
			this.BoundaryModeComboBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.BoundaryModeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.BoundaryModeComboBox.FormattingEnabled = true;
			this.BoundaryModeComboBox.Items.AddRange(new object[] {
            "Select",
            "Draw"});
			this.BoundaryModeComboBox.Location = new System.Drawing.Point(88, 30);
			this.BoundaryModeComboBox.Name = "BoundaryModeComboBox";
			this.BoundaryModeComboBox.Size = new System.Drawing.Size(217, 21);
			this.BoundaryModeComboBox.TabIndex = 8;
			this.BoundaryModeComboBox.SelectedIndexChanged += new System.EventHandler(this.BoundaryModeComboBox_SelectedIndexChanged);
			// 
			// OriginLabel
			// 
			this.OriginLabel.AutoSize = true;
			this.OriginLabel.Location = new System.Drawing.Point(5, 5);
			this.OriginLabel.Name = "OriginLabel";
			this.OriginLabel.Size = new System.Drawing.Size(34, 13);
			this.OriginLabel.TabIndex = 9;
			this.OriginLabel.Text = "Origin";
			// 
			// OriginXNumericUpDown
			// 
			this.OriginXNumericUpDown.DecimalPlaces = 3;
			this.OriginXNumericUpDown.Location = new System.Drawing.Point(68, 3);
			this.OriginXNumericUpDown.Maximum = new decimal(new int[] {
            32000000,
            0,
            0,
            0});
			this.OriginXNumericUpDown.Minimum = new decimal(new int[] {
            32000000,
            0,
            0,
            -2147483648});
			this.OriginXNumericUpDown.Name = "OriginXNumericUpDown";
			this.OriginXNumericUpDown.Size = new System.Drawing.Size(75, 20);
			this.OriginXNumericUpDown.TabIndex = 10;
			// 
			// OriginYNumericUpDown
			// 
			this.OriginYNumericUpDown.DecimalPlaces = 3;
			this.OriginYNumericUpDown.Location = new System.Drawing.Point(149, 3);
			this.OriginYNumericUpDown.Maximum = new decimal(new int[] {
            32000000,
            0,
            0,
            0});
			this.OriginYNumericUpDown.Minimum = new decimal(new int[] {
            32000000,
            0,
            0,
            -2147483648});
			this.OriginYNumericUpDown.Name = "OriginYNumericUpDown";
			this.OriginYNumericUpDown.Size = new System.Drawing.Size(75, 20);
			this.OriginYNumericUpDown.TabIndex = 11;
			// 
			// OriginZNumericUpDown
			// 
			this.OriginZNumericUpDown.DecimalPlaces = 3;
			this.OriginZNumericUpDown.Location = new System.Drawing.Point(230, 3);
			this.OriginZNumericUpDown.Maximum = new decimal(new int[] {
            32000000,
            0,
            0,
            0});
			this.OriginZNumericUpDown.Minimum = new decimal(new int[] {
            32000000,
            0,
            0,
            -2147483648});
			this.OriginZNumericUpDown.Name = "OriginZNumericUpDown";
			this.OriginZNumericUpDown.Size = new System.Drawing.Size(75, 20);
			this.OriginZNumericUpDown.TabIndex = 12;
			// 
			// XAxisZNumericUpDown
			// 
			this.XAxisZNumericUpDown.DecimalPlaces = 3;
			this.XAxisZNumericUpDown.Location = new System.Drawing.Point(230, 29);
			this.XAxisZNumericUpDown.Maximum = new decimal(new int[] {
            32000000,
            0,
            0,
            0});
			this.XAxisZNumericUpDown.Minimum = new decimal(new int[] {
            32000000,
            0,
            0,
            -2147483648});
			this.XAxisZNumericUpDown.Name = "XAxisZNumericUpDown";
			this.XAxisZNumericUpDown.Size = new System.Drawing.Size(75, 20);
			this.XAxisZNumericUpDown.TabIndex = 16;
			// 
			// XAxisYNumericUpDown
			// 
			this.XAxisYNumericUpDown.DecimalPlaces = 3;
			this.XAxisYNumericUpDown.Location = new System.Drawing.Point(149, 29);
			this.XAxisYNumericUpDown.Maximum = new decimal(new int[] {
            32000000,
            0,
            0,
            0});
			this.XAxisYNumericUpDown.Minimum = new decimal(new int[] {
            32000000,
            0,
            0,
            -2147483648});
			this.XAxisYNumericUpDown.Name = "XAxisYNumericUpDown";
			this.XAxisYNumericUpDown.Size = new System.Drawing.Size(75, 20);
			this.XAxisYNumericUpDown.TabIndex = 15;
			// 
			// XAxisXNumericUpDown
			// 
			this.XAxisXNumericUpDown.DecimalPlaces = 3;
			this.XAxisXNumericUpDown.Location = new System.Drawing.Point(68, 29);
			this.XAxisXNumericUpDown.Maximum = new decimal(new int[] {
            32000000,
            0,
            0,
            0});
			this.XAxisXNumericUpDown.Minimum = new decimal(new int[] {
            32000000,
            0,
            0,
            -2147483648});
			this.XAxisXNumericUpDown.Name = "XAxisXNumericUpDown";
			this.XAxisXNumericUpDown.Size = new System.Drawing.Size(75, 20);
			this.XAxisXNumericUpDown.TabIndex = 14;
			// 
			// XAxislabel
			// 
			this.XAxislabel.AutoSize = true;
			this.XAxislabel.Location = new System.Drawing.Point(5, 31);
			this.XAxislabel.Name = "XAxislabel";
			this.XAxislabel.Size = new System.Drawing.Size(36, 13);
			this.XAxislabel.TabIndex = 13;
			this.XAxislabel.Text = "X Axis";
			// 
			// YAxisZNumericUpDown
			// 
			this.YAxisZNumericUpDown.DecimalPlaces = 3;
			this.YAxisZNumericUpDown.Location = new System.Drawing.Point(230, 55);
			this.YAxisZNumericUpDown.Maximum = new decimal(new int[] {
            32000000,
            0,
            0,
            0});
			this.YAxisZNumericUpDown.Minimum = new decimal(new int[] {
            32000000,
            0,
            0,
            -2147483648});
			this.YAxisZNumericUpDown.Name = "YAxisZNumericUpDown";
			this.YAxisZNumericUpDown.Size = new System.Drawing.Size(75, 20);
			this.YAxisZNumericUpDown.TabIndex = 20;
			// 
			// YAxisYNumericUpDown
			// 
			this.YAxisYNumericUpDown.DecimalPlaces = 3;
			this.YAxisYNumericUpDown.Location = new System.Drawing.Point(149, 55);
			this.YAxisYNumericUpDown.Maximum = new decimal(new int[] {
            32000000,
            0,
            0,
            0});
			this.YAxisYNumericUpDown.Minimum = new decimal(new int[] {
            32000000,
            0,
            0,
            -2147483648});
			this.YAxisYNumericUpDown.Name = "YAxisYNumericUpDown";
			this.YAxisYNumericUpDown.Size = new System.Drawing.Size(75, 20);
			this.YAxisYNumericUpDown.TabIndex = 19;
			// 
			// YAxisXNumericUpDown
			// 
			this.YAxisXNumericUpDown.DecimalPlaces = 3;
			this.YAxisXNumericUpDown.Location = new System.Drawing.Point(68, 55);
			this.YAxisXNumericUpDown.Maximum = new decimal(new int[] {
            32000000,
            0,
            0,
            0});
			this.YAxisXNumericUpDown.Minimum = new decimal(new int[] {
            32000000,
            0,
            0,
            -2147483648});
			this.YAxisXNumericUpDown.Name = "YAxisXNumericUpDown";
			this.YAxisXNumericUpDown.Size = new System.Drawing.Size(75, 20);
			this.YAxisXNumericUpDown.TabIndex = 18;
			// 
			// YXisLabel
			// 
			this.YXisLabel.AutoSize = true;
			this.YXisLabel.Location = new System.Drawing.Point(5, 57);
			this.YXisLabel.Name = "YXisLabel";
			this.YXisLabel.Size = new System.Drawing.Size(36, 13);
			this.YXisLabel.TabIndex = 17;
			this.YXisLabel.Text = "Y Axis";
			// 
			// RefreshAxesButton
			// 
			this.RefreshAxesButton.Location = new System.Drawing.Point(4, 133);
			this.RefreshAxesButton.Name = "RefreshAxesButton";
			this.RefreshAxesButton.Size = new System.Drawing.Size(118, 23);
			this.RefreshAxesButton.TabIndex = 21;
			this.RefreshAxesButton.Text = "Get scene axes";
			this.RefreshAxesButton.Click += new System.EventHandler(this.RefreshAxesButton_Click);
			// 
			// AxesPanel
			// 
			this.AxesPanel.Controls.Add(this.WidthLabel);
			this.AxesPanel.Controls.Add(this.HeightLabel);
			this.AxesPanel.Controls.Add(this.HeightNumericUpDown);
			this.AxesPanel.Controls.Add(this.WidthNumericUpDown);
			this.AxesPanel.Controls.Add(this.ZAxisZNumericUpDown);
			this.AxesPanel.Controls.Add(this.ZAxisYNumericUpDown);
			this.AxesPanel.Controls.Add(this.ZAxisXNumericUpDown);
			this.AxesPanel.Controls.Add(this.ZAxisLabel);
			this.AxesPanel.Controls.Add(this.RefreshAxesButton);
			this.AxesPanel.Controls.Add(this.DrawTessellationButton);
			this.AxesPanel.Controls.Add(this.YAxisZNumericUpDown);
			this.AxesPanel.Controls.Add(this.OriginLabel);
			this.AxesPanel.Controls.Add(this.OriginXNumericUpDown);
			this.AxesPanel.Controls.Add(this.YAxisYNumericUpDown);
			this.AxesPanel.Controls.Add(this.OriginYNumericUpDown);
			this.AxesPanel.Controls.Add(this.YAxisXNumericUpDown);
			this.AxesPanel.Controls.Add(this.OriginZNumericUpDown);
			this.AxesPanel.Controls.Add(this.YXisLabel);
			this.AxesPanel.Controls.Add(this.XAxislabel);
			this.AxesPanel.Controls.Add(this.XAxisZNumericUpDown);
			this.AxesPanel.Controls.Add(this.XAxisXNumericUpDown);
			this.AxesPanel.Controls.Add(this.XAxisYNumericUpDown);
			this.AxesPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.AxesPanel.Location = new System.Drawing.Point(0, 85);
			this.AxesPanel.Name = "AxesPanel";
			this.AxesPanel.Size = new System.Drawing.Size(317, 164);
			this.AxesPanel.TabIndex = 22;
			// 
			// WidthLabel
			// 
			this.WidthLabel.AutoSize = true;
			this.WidthLabel.Location = new System.Drawing.Point(5, 109);
			this.WidthLabel.Name = "WidthLabel";
			this.WidthLabel.Size = new System.Drawing.Size(52, 13);
			this.WidthLabel.TabIndex = 29;
			this.WidthLabel.Text = "Width (m)";
			// 
			// HeightLabel
			// 
			this.HeightLabel.AutoSize = true;
			this.HeightLabel.Location = new System.Drawing.Point(164, 109);
			this.HeightLabel.Name = "HeightLabel";
			this.HeightLabel.Size = new System.Drawing.Size(55, 13);
			this.HeightLabel.TabIndex = 28;
			this.HeightLabel.Text = "Height (m)";
			// 
			// HeightNumericUpDown
			// 
			this.HeightNumericUpDown.DecimalPlaces = 3;
			this.HeightNumericUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.HeightNumericUpDown.Location = new System.Drawing.Point(230, 107);
			this.HeightNumericUpDown.Maximum = new decimal(new int[] {
            32000000,
            0,
            0,
            0});
			this.HeightNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
			this.HeightNumericUpDown.Name = "HeightNumericUpDown";
			this.HeightNumericUpDown.Size = new System.Drawing.Size(75, 20);
			this.HeightNumericUpDown.TabIndex = 27;
			this.HeightNumericUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// WidthNumericUpDown
			// 
			this.WidthNumericUpDown.DecimalPlaces = 3;
			this.WidthNumericUpDown.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.WidthNumericUpDown.Location = new System.Drawing.Point(67, 107);
			this.WidthNumericUpDown.Maximum = new decimal(new int[] {
            32000000,
            0,
            0,
            0});
			this.WidthNumericUpDown.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            196608});
			this.WidthNumericUpDown.Name = "WidthNumericUpDown";
			this.WidthNumericUpDown.Size = new System.Drawing.Size(75, 20);
			this.WidthNumericUpDown.TabIndex = 26;
			this.WidthNumericUpDown.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
			// 
			// ZAxisZNumericUpDown
			// 
			this.ZAxisZNumericUpDown.DecimalPlaces = 3;
			this.ZAxisZNumericUpDown.Location = new System.Drawing.Point(229, 81);
			this.ZAxisZNumericUpDown.Maximum = new decimal(new int[] {
            32000000,
            0,
            0,
            0});
			this.ZAxisZNumericUpDown.Minimum = new decimal(new int[] {
            32000000,
            0,
            0,
            -2147483648});
			this.ZAxisZNumericUpDown.Name = "ZAxisZNumericUpDown";
			this.ZAxisZNumericUpDown.Size = new System.Drawing.Size(75, 20);
			this.ZAxisZNumericUpDown.TabIndex = 25;
			// 
			// ZAxisYNumericUpDown
			// 
			this.ZAxisYNumericUpDown.DecimalPlaces = 3;
			this.ZAxisYNumericUpDown.Location = new System.Drawing.Point(149, 81);
			this.ZAxisYNumericUpDown.Maximum = new decimal(new int[] {
            32000000,
            0,
            0,
            0});
			this.ZAxisYNumericUpDown.Minimum = new decimal(new int[] {
            32000000,
            0,
            0,
            -2147483648});
			this.ZAxisYNumericUpDown.Name = "ZAxisYNumericUpDown";
			this.ZAxisYNumericUpDown.Size = new System.Drawing.Size(75, 20);
			this.ZAxisYNumericUpDown.TabIndex = 24;
			// 
			// ZAxisXNumericUpDown
			// 
			this.ZAxisXNumericUpDown.DecimalPlaces = 3;
			this.ZAxisXNumericUpDown.Location = new System.Drawing.Point(67, 81);
			this.ZAxisXNumericUpDown.Maximum = new decimal(new int[] {
            32000000,
            0,
            0,
            0});
			this.ZAxisXNumericUpDown.Minimum = new decimal(new int[] {
            32000000,
            0,
            0,
            -2147483648});
			this.ZAxisXNumericUpDown.Name = "ZAxisXNumericUpDown";
			this.ZAxisXNumericUpDown.Size = new System.Drawing.Size(75, 20);
			this.ZAxisXNumericUpDown.TabIndex = 23;
			// 
			// ZAxisLabel
			// 
			this.ZAxisLabel.AutoSize = true;
			this.ZAxisLabel.Location = new System.Drawing.Point(5, 83);
			this.ZAxisLabel.Name = "ZAxisLabel";
			this.ZAxisLabel.Size = new System.Drawing.Size(36, 13);
			this.ZAxisLabel.TabIndex = 22;
			this.ZAxisLabel.Text = "Z Axis";
			// 
			// ProgressPanel
			// 
			this.ProgressPanel.Controls.Add(this.TessellationProgressBar);
			this.ProgressPanel.Controls.Add(this.btnCancelButton);
			this.ProgressPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.ProgressPanel.Location = new System.Drawing.Point(0, 249);
			this.ProgressPanel.Name = "ProgressPanel";
			this.ProgressPanel.Size = new System.Drawing.Size(317, 29);
			this.ProgressPanel.TabIndex = 23;
			this.ProgressPanel.Visible = false;
			// 
			// TessellationProgressBar
			// 
			this.TessellationProgressBar.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TessellationProgressBar.Location = new System.Drawing.Point(0, 0);
			this.TessellationProgressBar.MarqueeAnimationSpeed = 30;
			this.TessellationProgressBar.Name = "TessellationProgressBar";
			this.TessellationProgressBar.Size = new System.Drawing.Size(243, 29);
			this.TessellationProgressBar.Style = System.Windows.Forms.ProgressBarStyle.Continuous;
			this.TessellationProgressBar.TabIndex = 23;
			// 
			// btnCancelButton
			// 
			this.btnCancelButton.Dock = System.Windows.Forms.DockStyle.Right;
			this.btnCancelButton.Image = global::BrireLix.Spatial.Controls.Properties.Resources.smallfail;
			this.btnCancelButton.Location = new System.Drawing.Point(243, 0);
			this.btnCancelButton.Name = "CancelButton";
			this.btnCancelButton.Size = new System.Drawing.Size(74, 29);
			this.btnCancelButton.TabIndex = 22;
			this.btnCancelButton.Text = "Cancel";
			this.btnCancelButton.Click += new System.EventHandler(this.CancelButton_Click);
			// 
			// ShowBoundariesCheckBox
			// 
			this.ShowBoundariesCheckBox.AutoSize = true;
			this.ShowBoundariesCheckBox.Checked = true;
			this.ShowBoundariesCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ShowBoundariesCheckBox.Location = new System.Drawing.Point(206, 7);
			this.ShowBoundariesCheckBox.Name = "ShowBoundariesCheckBox";
			this.ShowBoundariesCheckBox.Size = new System.Drawing.Size(109, 17);
			this.ShowBoundariesCheckBox.TabIndex = 26;
			this.ShowBoundariesCheckBox.Text = "Show Boundaries";
			this.ShowBoundariesCheckBox.UseVisualStyleBackColor = true;
			this.ShowBoundariesCheckBox.CheckedChanged += new System.EventHandler(this.ShowBoundariesCheckBox_CheckedChanged);
			// 
			// BoundariesPanel
			// 
			this.BoundariesPanel.Controls.Add(this.ShowBoundariesCheckBox);
			this.BoundariesPanel.Controls.Add(this.ClearBoundariesButton);
			this.BoundariesPanel.Controls.Add(this.DrawBoundaryButton);
			this.BoundariesPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.BoundariesPanel.Location = new System.Drawing.Point(0, 54);
			this.BoundariesPanel.Name = "BoundariesPanel";
			this.BoundariesPanel.Size = new System.Drawing.Size(317, 31);
			this.BoundariesPanel.TabIndex = 24;
			// 
			// OptionsPanel
			// 
			this.OptionsPanel.Controls.Add(this.label1);
			this.OptionsPanel.Controls.Add(this.BoundaryModeComboBox);
			this.OptionsPanel.Controls.Add(this.label3);
			this.OptionsPanel.Controls.Add(this.TessellatorShapeComboBox);
			this.OptionsPanel.Dock = System.Windows.Forms.DockStyle.Top;
			this.OptionsPanel.Location = new System.Drawing.Point(0, 0);
			this.OptionsPanel.Name = "OptionsPanel";
			this.OptionsPanel.Size = new System.Drawing.Size(317, 54);
			this.OptionsPanel.TabIndex = 25;
			// 
			// TessellationPanel
			// 
			this.TessellationPanel.Controls.Add(this.AxesPanel);
			this.TessellationPanel.Controls.Add(this.BoundariesPanel);
			this.TessellationPanel.Controls.Add(this.OptionsPanel);
			this.TessellationPanel.Dock = System.Windows.Forms.DockStyle.Fill;
			this.TessellationPanel.Location = new System.Drawing.Point(0, 0);
			this.TessellationPanel.Name = "TessellationPanel";
			this.TessellationPanel.Size = new System.Drawing.Size(317, 249);
			this.TessellationPanel.TabIndex = 26;
			// 
			// tmrProgress
			// 
			this.tmrProgress.Interval = 1000;
			this.tmrProgress.Tick += new System.EventHandler(this.tmrProgress_Tick);
			// 
			// TessellationForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(317, 278);
			this.Controls.Add(this.TessellationPanel);
			this.Controls.Add(this.ProgressPanel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "TessellationForm";
			this.ShowIcon = false;
			this.Text = "Create Tessellation";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.TessellationForm_FormClosing);
			this.Load += new System.EventHandler(this.TessellationForm_Load);
			this.VisibleChanged += new System.EventHandler(this.TessellationForm_VisibleChanged);
			((System.ComponentModel.ISupportInitialize)(this.OriginXNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.OriginYNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.OriginZNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.XAxisZNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.XAxisYNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.XAxisXNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.YAxisZNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.YAxisYNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.YAxisXNumericUpDown)).EndInit();
			this.AxesPanel.ResumeLayout(false);
			this.AxesPanel.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.HeightNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.WidthNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ZAxisZNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ZAxisYNumericUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ZAxisXNumericUpDown)).EndInit();
			this.ProgressPanel.ResumeLayout(false);
			this.BoundariesPanel.ResumeLayout(false);
			this.BoundariesPanel.PerformLayout();
			this.OptionsPanel.ResumeLayout(false);
			this.OptionsPanel.PerformLayout();
			this.TessellationPanel.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion

		private System.Windows.Forms.ComboBox TessellatorShapeComboBox;
		private System.Windows.Forms.Label label1;
		private DevExpress.XtraEditors.SimpleButton DrawTessellationButton;
		private DevExpress.XtraEditors.SimpleButton DrawBoundaryButton;
		private DevExpress.XtraEditors.SimpleButton ClearBoundariesButton;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.ComboBox BoundaryModeComboBox;
		private System.Windows.Forms.Label OriginLabel;
		private System.Windows.Forms.NumericUpDown OriginXNumericUpDown;
		private System.Windows.Forms.NumericUpDown OriginYNumericUpDown;
		private System.Windows.Forms.NumericUpDown OriginZNumericUpDown;
		private System.Windows.Forms.NumericUpDown XAxisZNumericUpDown;
		private System.Windows.Forms.NumericUpDown XAxisYNumericUpDown;
		private System.Windows.Forms.NumericUpDown XAxisXNumericUpDown;
		private System.Windows.Forms.Label XAxislabel;
		private System.Windows.Forms.NumericUpDown YAxisZNumericUpDown;
		private System.Windows.Forms.NumericUpDown YAxisYNumericUpDown;
		private System.Windows.Forms.NumericUpDown YAxisXNumericUpDown;
		private System.Windows.Forms.Label YXisLabel;
		private DevExpress.XtraEditors.SimpleButton RefreshAxesButton;
		private System.Windows.Forms.Panel AxesPanel;
		private System.Windows.Forms.Panel ProgressPanel;
		private System.Windows.Forms.ProgressBar TessellationProgressBar;
		private DevExpress.XtraEditors.SimpleButton btnCancelButton;
		private System.Windows.Forms.NumericUpDown ZAxisZNumericUpDown;
		private System.Windows.Forms.NumericUpDown ZAxisYNumericUpDown;
		private System.Windows.Forms.NumericUpDown ZAxisXNumericUpDown;
		private System.Windows.Forms.Label ZAxisLabel;
		private System.Windows.Forms.CheckBox ShowBoundariesCheckBox;
		private System.Windows.Forms.Panel BoundariesPanel;
		private System.Windows.Forms.Panel OptionsPanel;
		private System.Windows.Forms.Panel TessellationPanel;
		private System.Windows.Forms.Label WidthLabel;
		private System.Windows.Forms.Label HeightLabel;
		private System.Windows.Forms.NumericUpDown HeightNumericUpDown;
		private System.Windows.Forms.NumericUpDown WidthNumericUpDown;
		private System.Windows.Forms.Timer tmrProgress;
	}
}
