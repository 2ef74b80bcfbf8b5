namespace BrireLix.Survey.MineModeller
{
    partial class frmPegTypePlotParameters
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Panel pnlButtons;
        private System.Windows.Forms.TabControl tabControl1;
        private System.Windows.Forms.TabPage tabPage1;
        private ucChooseColumns ucLeftColumns;
        private System.Windows.Forms.Label txtleftlabel;
        private System.Windows.Forms.CheckBox chkLeftBorder;
        private ucChooseColumns ucRightColumns;
        private System.Windows.Forms.Label txtrightlabel;
        private System.Windows.Forms.CheckBox chkRightBorder;
        private System.Windows.Forms.Label lblNumCircles;
        private System.Windows.Forms.NumericUpDown numNumCircles;
        private System.Windows.Forms.CheckBox chkPlotAtFloorElevation;
        private System.Windows.Forms.Label lblSymbolSize;
        private System.Windows.Forms.NumericUpDown numDotSize;
        private System.Windows.Forms.TabPage tabPage2;
        private DevExpress.XtraEditors.ColorPickEdit colourPickerLayerColour;
        private DevExpress.XtraEditors.ColorPickEdit colourAnnotationRight;
        private DevExpress.XtraEditors.ColorPickEdit colourAnnotationLeft;
        private System.Windows.Forms.Label layerAnnotationColourLabel;
        private System.Windows.Forms.Label txtLayerStyleLabel;
        private System.Windows.Forms.NumericUpDown numCircleThickness;
        private System.Windows.Forms.Label txtCircleThickness;
        private System.Windows.Forms.Label txtDotThickness;
        private System.Windows.Forms.Label txtDotSizelabel;
        private System.Windows.Forms.NumericUpDown numDotThickness;
        private System.Windows.Forms.Label txtLayerToUseLabel;
        private System.Windows.Forms.ComboBox cboLayer;
        private System.Windows.Forms.NumericUpDown numAnnotationTextSize;
        private System.Windows.Forms.Label txtAnnotationTextSizeLabel;
        private System.Windows.Forms.Label txtAnnotationMustbeinyourDatabaseLabel;
        private DevExpress.XtraEditors.FontEdit FontComboBox;
        private System.Windows.Forms.ComboBox cboFontFamily;
        private System.Windows.Forms.Label txtFontFamilylabel;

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
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.pnlButtons = new System.Windows.Forms.Panel();
            this.tabControl1 = new System.Windows.Forms.TabControl();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.chkRightBorder = new System.Windows.Forms.CheckBox();
            this.numCircleThickness = new System.Windows.Forms.NumericUpDown();
            this.txtDotThickness = new System.Windows.Forms.Label();
            this.txtleftlabel = new System.Windows.Forms.Label();
            this.txtCircleThickness = new System.Windows.Forms.Label();
            this.chkLeftBorder = new System.Windows.Forms.CheckBox();
            this.chkPlotAtFloorElevation = new System.Windows.Forms.CheckBox();
            this.txtrightlabel = new System.Windows.Forms.Label();
            this.numDotSize = new System.Windows.Forms.NumericUpDown();
            this.lblNumCircles = new System.Windows.Forms.Label();
            this.numNumCircles = new System.Windows.Forms.NumericUpDown();
            this.lblSymbolSize = new System.Windows.Forms.Label();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.numAnnotationTextSize = new System.Windows.Forms.NumericUpDown();
            this.cboLayer = new System.Windows.Forms.ComboBox();
            this.txtLayerToUseLabel = new System.Windows.Forms.Label();
            this.numDotThickness = new System.Windows.Forms.NumericUpDown();
            this.FontComboBox = new DevExpress.XtraEditors.FontEdit();
            this.txtAnnotationTextSizeLabel = new System.Windows.Forms.Label();
            this.colourPickerLayerColour = new DevExpress.XtraEditors.ColorPickEdit();
            this.colourAnnotationRight = new DevExpress.XtraEditors.ColorPickEdit();
            this.layerAnnotationColourLabel = new System.Windows.Forms.Label();
            this.txtFontFamilylabel = new System.Windows.Forms.Label();
            this.colourAnnotationLeft = new DevExpress.XtraEditors.ColorPickEdit();
            this.txtAnnotationMustbeinyourDatabaseLabel = new System.Windows.Forms.Label();
            this.txtLayerStyleLabel = new System.Windows.Forms.Label();
            this.txtDotSizelabel = new System.Windows.Forms.Label();
            this.cboFontFamily = new System.Windows.Forms.ComboBox();
            this.ucRightColumns = new BrireLix.Survey.MineModeller.ucChooseColumns();
            this.ucLeftColumns = new BrireLix.Survey.MineModeller.ucChooseColumns();
            this.pnlButtons.SuspendLayout();
            this.tabControl1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCircleThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDotSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNumCircles)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAnnotationTextSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDotThickness)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontComboBox.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colourPickerLayerColour.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colourAnnotationRight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colourAnnotationLeft.Properties)).BeginInit();
            this.SuspendLayout();
            btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            btnOK.Location = new System.Drawing.Point(346, 11);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 7;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(this.btnOK_Click);
            btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right));
            btnCancel.Location = new System.Drawing.Point(438, 11);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 8;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            this.pnlButtons.Controls.Add(this.btnOK);
            this.pnlButtons.Controls.Add(this.btnCancel);
            this.pnlButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.pnlButtons.Location = new System.Drawing.Point(0, 392);
            this.pnlButtons.Name = "pnlButtons";
            this.pnlButtons.Size = new System.Drawing.Size(534, 44);
            this.pnlButtons.TabIndex = 17;
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl1.Location = new System.Drawing.Point(0, 0);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            this.tabControl1.Size = new System.Drawing.Size(534, 392);
            this.tabControl1.TabIndex = 18;
            this.tabPage1.Controls.Add(this.chkRightBorder);
            this.tabPage1.Controls.Add(this.ucRightColumns);
            this.tabPage1.Controls.Add(this.ucLeftColumns);
            this.tabPage1.Controls.Add(this.numDotSize);
            this.tabPage1.Controls.Add(this.txtleftlabel);
            this.tabPage1.Controls.Add(this.lblSymbolSize);
            this.tabPage1.Controls.Add(this.chkLeftBorder);
            this.tabPage1.Controls.Add(this.chkPlotAtFloorElevation);
            this.tabPage1.Controls.Add(this.txtrightlabel);
            this.tabPage1.Controls.Add(this.numNumCircles);
            this.tabPage1.Controls.Add(this.lblNumCircles);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(526, 366);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = "Columns/Appearance";
            this.tabPage1.UseVisualStyleBackColor = true;
            this.chkRightBorder.AutoSize = true;
            this.chkRightBorder.Location = new System.Drawing.Point(441, 45);
            this.chkRightBorder.Name = "chkRightBorder";
            this.chkRightBorder.Size = new System.Drawing.Size(62, 17);
            this.chkRightBorder.TabIndex = 16;
            this.chkRightBorder.Text = "Border";
            this.chkRightBorder.UseVisualStyleBackColor = true;
            this.numDotSize.DecimalPlaces = 3;
            this.numDotSize.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numDotSize.Location = new System.Drawing.Point(231, 15);
            this.numDotSize.Name = "numDotThickness2";
            this.numDotSize.Size = new System.Drawing.Size(55, 20);
            this.numDotSize.TabIndex = 20;
            this.numDotSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtleftlabel.Location = new System.Drawing.Point(263, 42);
            this.txtleftlabel.Name = "txtleftlabel";
            this.txtleftlabel.Size = new System.Drawing.Size(99, 23);
            this.txtleftlabel.TabIndex = 13;
            this.txtleftlabel.Text = "Right annotation";
            this.txtleftlabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.lblSymbolSize.AutoSize = true;
            this.lblSymbolSize.Location = new System.Drawing.Point(186, 20);
            this.lblSymbolSize.Name = "txtCircleThickness";
            this.lblSymbolSize.Size = new System.Drawing.Size(30, 13);
            this.lblSymbolSize.TabIndex = 19;
            this.lblSymbolSize.Text = "Line";
            this.lblSymbolSize.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.chkLeftBorder.AutoSize = true;
            this.chkLeftBorder.Location = new System.Drawing.Point(189, 46);
            this.chkLeftBorder.Name = "chkLeftBorder";
            this.chkLeftBorder.Size = new System.Drawing.Size(62, 17);
            this.chkLeftBorder.TabIndex = 15;
            this.chkLeftBorder.Text = "Border";
            this.chkLeftBorder.UseVisualStyleBackColor = true;
            this.chkPlotAtFloorElevation.AutoSize = true;
            this.chkPlotAtFloorElevation.Location = new System.Drawing.Point(321, 16);
            this.chkPlotAtFloorElevation.Name = "chkPlotAtFloorElevation";
            this.chkPlotAtFloorElevation.Size = new System.Drawing.Size(125, 17);
            this.chkPlotAtFloorElevation.TabIndex = 24;
            this.chkPlotAtFloorElevation.Text = "Plot at floor elevation";
            this.chkPlotAtFloorElevation.UseVisualStyleBackColor = true;
            this.txtrightlabel.Location = new System.Drawing.Point(17, 42);
            this.txtrightlabel.Name = "txtrightlabel";
            this.txtrightlabel.Size = new System.Drawing.Size(99, 23);
            this.txtrightlabel.TabIndex = 11;
            this.txtrightlabel.Text = "Left annotation";
            this.txtrightlabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.numNumCircles.Location = new System.Drawing.Point(126, 15);
            this.numNumCircles.Maximum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numNumCircles.Name = "numNumCircles";
            this.numNumCircles.Size = new System.Drawing.Size(35, 20);
            this.numNumCircles.TabIndex = 22;
            this.lblNumCircles.Location = new System.Drawing.Point(15, 10);
            this.lblNumCircles.Name = "lblNumCircles";
            this.lblNumCircles.Size = new System.Drawing.Size(99, 26);
            this.lblNumCircles.TabIndex = 21;
            this.lblNumCircles.Text = "Max number of circles";
            this.lblNumCircles.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.tabPage2.Controls.Add(this.cboFontFamily);
            this.tabPage2.Controls.Add(this.txtLayerStyleLabel);
            this.tabPage2.Controls.Add(this.txtAnnotationTextSizeLabel);
            this.tabPage2.Controls.Add(this.numAnnotationTextSize);
            this.tabPage2.Controls.Add(this.cboLayer);
            this.tabPage2.Controls.Add(this.txtLayerToUseLabel);
            this.tabPage2.Controls.Add(this.numCircleThickness);
            this.tabPage2.Controls.Add(this.FontComboBox);
            this.tabPage2.Controls.Add(this.numDotThickness);
            this.tabPage2.Controls.Add(this.txtAnnotationMustbeinyourDatabaseLabel);
            this.tabPage2.Controls.Add(this.colourPickerLayerColour);
            this.tabPage2.Controls.Add(this.colourAnnotationRight);
            this.tabPage2.Controls.Add(this.layerAnnotationColourLabel);
            this.tabPage2.Controls.Add(this.txtFontFamilylabel);
            this.tabPage2.Controls.Add(this.colourAnnotationLeft);
            this.tabPage2.Controls.Add(this.txtDotSizelabel);
            this.tabPage2.Controls.Add(this.txtCircleThickness);
            this.tabPage2.Controls.Add(this.txtDotThickness);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(526, 366);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = "Style";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.txtAnnotationTextSizeLabel.AutoSize = true;
            this.txtAnnotationTextSizeLabel.Location = new System.Drawing.Point(15, 25);
            this.txtAnnotationTextSizeLabel.Name = "txtAnnotationTextSizeLabel";
            this.txtAnnotationTextSizeLabel.Size = new System.Drawing.Size(36, 13);
            this.txtAnnotationTextSizeLabel.TabIndex = 3;
            this.txtAnnotationTextSizeLabel.Text = "Text size";
            this.txtAnnotationTextSizeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.numAnnotationTextSize.AutoSize = true;
            this.numAnnotationTextSize.DecimalPlaces = 3;
            this.numAnnotationTextSize.Location = new System.Drawing.Point(172, 228);
            this.numAnnotationTextSize.Name = "numAnnotationTextSize";
            this.numAnnotationTextSize.Size = new System.Drawing.Size(62, 20);
            this.numAnnotationTextSize.TabIndex = 15;
            this.numAnnotationTextSize.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.cboLayer.FormattingEnabled = true;
            this.cboLayer.Location = new System.Drawing.Point(172, 19);
            this.cboLayer.Name = "cboLayer";
            this.cboLayer.Size = new System.Drawing.Size(157, 21);
            this.cboLayer.TabIndex = 0;
            this.cboLayer.Text = "Peg Survey";
            this.txtLayerToUseLabel.AutoSize = true;
            this.txtLayerToUseLabel.Location = new System.Drawing.Point(15, 50);
            this.txtLayerToUseLabel.Name = "txtLayerToUseLabel";
            this.txtLayerToUseLabel.Size = new System.Drawing.Size(40, 13);
            this.txtLayerToUseLabel.TabIndex = 1;
            this.txtLayerToUseLabel.Text = "Layer";
            this.txtLayerToUseLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.numCircleThickness.AutoSize = true;
            this.numCircleThickness.Location = new System.Drawing.Point(172, 98);
            this.numCircleThickness.Name = "numCircleThickness";
            this.numCircleThickness.Size = new System.Drawing.Size(41, 20);
            this.numCircleThickness.TabIndex = 6;
            this.numCircleThickness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.FontComboBox.Location = new System.Drawing.Point(172, 176);
            this.FontComboBox.Name = "FontComboBox";
            this.FontComboBox.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.FontComboBox.Size = new System.Drawing.Size(157, 20);
            this.FontComboBox.TabIndex = 12;
            this.colourPickerLayerColour.EditValue = System.Drawing.Color.White;
            this.colourPickerLayerColour.Location = new System.Drawing.Point(172, 46);
            this.colourPickerLayerColour.Name = "colourPickerLayerColour";
            this.colourPickerLayerColour.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.colourPickerLayerColour.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colourPickerLayerColour.Properties.NullColor = System.Drawing.Color.Empty;
            this.colourPickerLayerColour.Size = new System.Drawing.Size(157, 20);
            this.colourPickerLayerColour.TabIndex = 11;
            this.colourAnnotationRight.EditValue = System.Drawing.Color.White;
            this.colourAnnotationRight.Location = new System.Drawing.Point(172, 150);
            this.colourAnnotationRight.Name = "colourAnnotationRight";
            this.colourAnnotationRight.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.colourAnnotationRight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colourAnnotationRight.Properties.NullColor = System.Drawing.Color.Empty;
            this.colourAnnotationRight.Size = new System.Drawing.Size(157, 20);
            this.colourAnnotationRight.TabIndex = 9;
            this.layerAnnotationColourLabel.AutoSize = true;
            this.layerAnnotationColourLabel.Location = new System.Drawing.Point(15, 154);
            this.layerAnnotationColourLabel.Name = "layerAnnotationColourLabel";
            this.layerAnnotationColourLabel.Size = new System.Drawing.Size(146, 13);
            this.layerAnnotationColourLabel.TabIndex = 8;
            this.layerAnnotationColourLabel.Text = "Layer annotation (right) colour";
            this.layerAnnotationColourLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtFontFamilylabel.AutoSize = true;
            this.txtFontFamilylabel.Location = new System.Drawing.Point(15, 78);
            this.txtFontFamilylabel.Name = "txtFontFamilylabel";
            this.txtFontFamilylabel.Size = new System.Drawing.Size(151, 13);
            this.txtFontFamilylabel.TabIndex = 4;
            this.txtFontFamilylabel.Text = "Font Family (for FWS and Text)";
            this.txtFontFamilylabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.colourAnnotationLeft.EditValue = System.Drawing.Color.White;
            this.colourAnnotationLeft.Location = new System.Drawing.Point(172, 124);
            this.colourAnnotationLeft.Name = "colourAnnotationLeft";
            this.colourAnnotationLeft.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.colourAnnotationLeft.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colourAnnotationLeft.Properties.NullColor = System.Drawing.Color.Empty;
            this.colourAnnotationLeft.Size = new System.Drawing.Size(157, 20);
            this.colourAnnotationLeft.TabIndex = 10;
            this.txtAnnotationMustbeinyourDatabaseLabel.AutoSize = true;
            this.txtAnnotationMustbeinyourDatabaseLabel.Location = new System.Drawing.Point(15, 232);
            this.txtAnnotationMustbeinyourDatabaseLabel.Name = "txtAnnotationMustbeinyourDatabaseLabel";
            this.txtAnnotationMustbeinyourDatabaseLabel.Size = new System.Drawing.Size(113, 13);
            this.txtAnnotationMustbeinyourDatabaseLabel.TabIndex = 14;
            this.txtAnnotationMustbeinyourDatabaseLabel.Text = "Annotation text size";
            this.txtAnnotationMustbeinyourDatabaseLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtLayerStyleLabel.AutoSize = true;
            this.txtLayerStyleLabel.Location = new System.Drawing.Point(15, 205);
            this.txtLayerStyleLabel.Name = "lblSymbol";
            this.txtLayerStyleLabel.Size = new System.Drawing.Size(58, 13);
            this.txtLayerStyleLabel.TabIndex = 16;
            this.txtLayerStyleLabel.Text = "Symbol";
            this.txtDotSizelabel.AutoSize = true;
            this.txtDotSizelabel.Location = new System.Drawing.Point(15, 180);
            this.txtDotSizelabel.Name = "txtDotSizelabel";
            this.txtDotSizelabel.Size = new System.Drawing.Size(90, 13);
            this.txtDotSizelabel.TabIndex = 13;
            this.txtDotSizelabel.Text = "Annotation font";
            this.txtDotSizelabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.txtCircleThickness.AutoSize = true;
            this.txtCircleThickness.Location = new System.Drawing.Point(15, 128);
            this.txtCircleThickness.Name = "txtCircleThickness";
            this.txtCircleThickness.Size = new System.Drawing.Size(139, 13);
            this.txtCircleThickness.TabIndex = 7;
            this.txtCircleThickness.Text = "Layer annotation (left) colour";
            this.txtCircleThickness.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.numDotThickness.AutoSize = true;
            this.numDotThickness.Location = new System.Drawing.Point(172, 72);
            this.numDotThickness.Name = "numDotThickness";
            this.numDotThickness.Size = new System.Drawing.Size(41, 20);
            this.numDotThickness.TabIndex = 2;
            this.numDotThickness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.txtDotThickness.AutoSize = true;
            this.txtDotThickness.Location = new System.Drawing.Point(15, 102);
            this.txtDotThickness.Name = "txtDotThickness";
            this.txtDotThickness.Size = new System.Drawing.Size(117, 13);
            this.txtDotThickness.TabIndex = 5;
            this.txtDotThickness.Text = "Layer colour (symbol)";
            this.txtDotThickness.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.cboFontFamily.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFontFamily.FormattingEnabled = true;
            this.cboFontFamily.Location = new System.Drawing.Point(171, 202);
            this.cboFontFamily.Name = "cboFontFamily";
            this.cboFontFamily.Size = new System.Drawing.Size(160, 21);
            this.cboFontFamily.TabIndex = 17;
            this.cboFontFamily.SelectedIndexChanged += new System.EventHandler(this.cboFontFamily_SelectedIndexChanged);
            this.ucRightColumns.AllColumns = null;
            this.ucRightColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.ucRightColumns.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ucRightColumns.Layers = null;
            this.ucRightColumns.Location = new System.Drawing.Point(264, 70);
            this.ucRightColumns.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucRightColumns.Name = "ucRightColumns";
            this.ucRightColumns.Size = new System.Drawing.Size(239, 279);
            this.ucRightColumns.TabIndex = 14;
            this.ucLeftColumns.AllColumns = null;
            this.ucLeftColumns.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.ucLeftColumns.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.ucLeftColumns.Layers = null;
            this.ucLeftColumns.Location = new System.Drawing.Point(18, 70);
            this.ucLeftColumns.Margin = new System.Windows.Forms.Padding(4, 5, 4, 5);
            this.ucLeftColumns.Name = "ucLeftColumns";
            this.ucLeftColumns.Size = new System.Drawing.Size(238, 279);
            this.ucLeftColumns.TabIndex = 12;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(534, 436);
            this.Controls.Add(this.tabControl1);
            this.Controls.Add(this.pnlButtons);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmPegTypePlotParameters";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Peg Plotting Parameters";
            this.pnlButtons.ResumeLayout(false);
            this.tabControl1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            this.tabPage1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCircleThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDotSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numNumCircles)).EndInit();
            this.tabPage2.ResumeLayout(false);
            this.tabPage2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAnnotationTextSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDotThickness)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.FontComboBox.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colourPickerLayerColour.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colourAnnotationRight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colourAnnotationLeft.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
