namespace BrireLix.Spatial.Controls {
    partial class ucLayerProperties {

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        void InitializeComponentPart2()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucLayerProperties));
            DevExpress.Utils.SuperToolTip superToolTip3 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem3 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip6 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem4 = new DevExpress.Utils.ToolTipTitleItem();
            DevExpress.Utils.SuperToolTip superToolTip7 = new DevExpress.Utils.SuperToolTip();
            DevExpress.Utils.ToolTipTitleItem toolTipTitleItem5 = new DevExpress.Utils.ToolTipTitleItem();
            this.tpStylingBasic.Controls.Add(this.cmdStylingPallette);
            this.tpStylingBasic.Controls.Add(this.lblGeometryExample);
            this.tpStylingBasic.Controls.Add(this.groupBox2);
            this.tpStylingBasic.Controls.Add(this.label39);
            this.tpStylingBasic.Controls.Add(this.cbLinePattern);
            this.tpStylingBasic.Controls.Add(this.lblPatternLength);
            this.tpStylingBasic.Controls.Add(this.numDashLength);
            this.tpStylingBasic.Controls.Add(this.label47);
            this.tpStylingBasic.Controls.Add(this.numSpaceLength);
            this.tpStylingBasic.Controls.Add(this.cpSelected);
            this.tpStylingBasic.Controls.Add(this.cpDefault);
            this.tpStylingBasic.Controls.Add(this.numSelectedThickness);
            this.tpStylingBasic.Controls.Add(this.label32);
            this.tpStylingBasic.Controls.Add(this.label6);
            this.tpStylingBasic.Controls.Add(this.numLineWidth);
            this.tpStylingBasic.Controls.Add(this.label25);
            this.tpStylingBasic.Controls.Add(this.label1);
            this.tpStylingBasic.Name = "tpStylingBasic";
            this.tpStylingBasic.Padding = new System.Windows.Forms.Padding(3);
            this.tpStylingBasic.Size = new System.Drawing.Size(583, 420);
            this.tpStylingBasic.Text = "Basic";
            // 
            // chkFillSelected
            // 
            this.chkFillSelected.AutoSize = true;
            this.chkFillSelected.Location = new System.Drawing.Point(375, 35);
            this.chkFillSelected.Name = "chkFillSelected";
            this.chkFillSelected.Size = new System.Drawing.Size(81, 17);
            this.chkFillSelected.TabIndex = 10;
            this.chkFillSelected.Text = "Fill selected";
            this.ttMain.SetToolTip(this.chkFillSelected, "Fill selected geometries with the fill colour.\r\nOtherwise only the border is set" +
        " to the selected colour.");
            this.chkFillSelected.UseVisualStyleBackColor = true;
            // 
            // cmdStylingPallette
            // 
            this.cmdStylingPallette.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdStylingPallette.AutoSize = true;
            this.cmdStylingPallette.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.cmdStylingPallette.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("cmdStylingPallette.ImageOptions.SvgImage")));
            this.cmdStylingPallette.Location = new System.Drawing.Point(537, 9);
            this.cmdStylingPallette.Margin = new System.Windows.Forms.Padding(2);
            this.cmdStylingPallette.Name = "cmdStylingPallette";
            this.cmdStylingPallette.Size = new System.Drawing.Size(38, 36);
            toolTipTitleItem3.Text = "Predefined settings";
            superToolTip3.Items.Add(toolTipTitleItem3);
            this.cmdStylingPallette.SuperTip = superToolTip3;
            this.cmdStylingPallette.TabIndex = 16;
            this.cmdStylingPallette.Click += new System.EventHandler(this.cmdStylingPallette_Click);
            // 
            // lblGeometryExample
            // 
            this.lblGeometryExample.BackColor = System.Drawing.SystemColors.Control;
            this.lblGeometryExample.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.lblGeometryExample.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.lblGeometryExample.Location = new System.Drawing.Point(3, 380);
            this.lblGeometryExample.Name = "lblGeometryExample";
            this.lblGeometryExample.Size = new System.Drawing.Size(577, 37);
            this.lblGeometryExample.TabIndex = 17;
            this.lblGeometryExample.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.lblGeometryExample.Paint += new System.Windows.Forms.PaintEventHandler(this.lblGeometryExample_Paint);
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.cpBorderColour);
            this.groupBox2.Controls.Add(this.label48);
            this.groupBox2.Controls.Add(this.numBorderDash);
            this.groupBox2.Controls.Add(this.numLineBorderWidth);
            this.groupBox2.Controls.Add(this.label49);
            this.groupBox2.Controls.Add(this.cbBorderPattern);
            this.groupBox2.Controls.Add(this.numBorderSpace);
            this.groupBox2.Controls.Add(this.label40);
            this.groupBox2.Controls.Add(this.label13);
            this.groupBox2.Controls.Add(this.label14);
            this.groupBox2.Location = new System.Drawing.Point(4, 107);
            this.groupBox2.Margin = new System.Windows.Forms.Padding(2);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Padding = new System.Windows.Forms.Padding(2);
            this.groupBox2.Size = new System.Drawing.Size(422, 94);
            this.groupBox2.TabIndex = 15;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "Borders";
            // 
            // cpBorderColour
            // 
            this.cpBorderColour.AllowDrop = true;
            this.cpBorderColour.EditValue = System.Drawing.Color.Empty;
            this.cpBorderColour.Location = new System.Drawing.Point(244, 18);
            this.cpBorderColour.Name = "cpBorderColour";
            this.cpBorderColour.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cpBorderColour.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.cpBorderColour.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cpBorderColour.Size = new System.Drawing.Size(129, 20);
            this.cpBorderColour.TabIndex = 5;
            this.cpBorderColour.ColorChanged += new System.EventHandler(this.RefreshGeometry);
            // 
            // label48
            // 
            this.label48.AutoSize = true;
            this.label48.Location = new System.Drawing.Point(208, 44);
            this.label48.Name = "label48";
            this.label48.Size = new System.Drawing.Size(68, 13);
            this.label48.TabIndex = 6;
            this.label48.Text = "Dash length:";
            // 
            // numBorderDash
            // 
            this.numBorderDash.DecimalPlaces = 1;
            this.numBorderDash.Location = new System.Drawing.Point(284, 43);
            this.numBorderDash.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numBorderDash.Name = "numBorderDash";
            this.numBorderDash.Size = new System.Drawing.Size(52, 21);
            this.numBorderDash.TabIndex = 7;
            this.numBorderDash.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numBorderDash.ValueChanged += new System.EventHandler(this.RefreshGeometry);
            // 
            // numLineBorderWidth
            // 
            this.numLineBorderWidth.Location = new System.Drawing.Point(84, 19);
            this.numLineBorderWidth.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numLineBorderWidth.Name = "numLineBorderWidth";
            this.numLineBorderWidth.Size = new System.Drawing.Size(54, 21);
            this.numLineBorderWidth.TabIndex = 1;
            this.numLineBorderWidth.ValueChanged += new System.EventHandler(this.RefreshGeometry);
            // 
            // label49
            // 
            this.label49.AutoSize = true;
            this.label49.Location = new System.Drawing.Point(208, 68);
            this.label49.Name = "label49";
            this.label49.Size = new System.Drawing.Size(73, 13);
            this.label49.TabIndex = 8;
            this.label49.Text = "Space length:";
            // 
            // cbBorderPattern
            // 
            this.cbBorderPattern.FormattingEnabled = true;
            this.cbBorderPattern.Location = new System.Drawing.Point(84, 42);
            this.cbBorderPattern.Name = "cbBorderPattern";
            this.cbBorderPattern.Size = new System.Drawing.Size(113, 21);
            this.cbBorderPattern.TabIndex = 3;
            this.cbBorderPattern.SelectedIndexChanged += new System.EventHandler(this.RefreshGeometry);
            // 
            // numBorderSpace
            // 
            this.numBorderSpace.DecimalPlaces = 1;
            this.numBorderSpace.Location = new System.Drawing.Point(284, 66);
            this.numBorderSpace.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numBorderSpace.Name = "numBorderSpace";
            this.numBorderSpace.Size = new System.Drawing.Size(52, 21);
            this.numBorderSpace.TabIndex = 9;
            this.numBorderSpace.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numBorderSpace.ValueChanged += new System.EventHandler(this.RefreshGeometry);
            // 
            // label40
            // 
            this.label40.AutoSize = true;
            this.label40.Location = new System.Drawing.Point(8, 46);
            this.label40.Name = "label40";
            this.label40.Size = new System.Drawing.Size(47, 13);
            this.label40.TabIndex = 2;
            this.label40.Text = "Pattern:";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(8, 21);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(57, 13);
            this.label13.TabIndex = 0;
            this.label13.Text = "Thickness:";
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(196, 21);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(42, 13);
            this.label14.TabIndex = 4;
            this.label14.Text = "Colour:";
            // 
            // label39
            // 
            this.label39.AutoSize = true;
            this.label39.Location = new System.Drawing.Point(10, 61);
            this.label39.Name = "label39";
            this.label39.Size = new System.Drawing.Size(47, 13);
            this.label39.TabIndex = 4;
            this.label39.Text = "Pattern:";
            // 
            // cbLinePattern
            // 
            this.cbLinePattern.FormattingEnabled = true;
            this.cbLinePattern.Location = new System.Drawing.Point(92, 57);
            this.cbLinePattern.Name = "cbLinePattern";
            this.cbLinePattern.Size = new System.Drawing.Size(113, 21);
            this.cbLinePattern.TabIndex = 5;
            this.cbLinePattern.SelectedIndexChanged += new System.EventHandler(this.RefreshGeometry);
            // 
            // lblPatternLength
            // 
            this.lblPatternLength.AutoSize = true;
            this.lblPatternLength.Location = new System.Drawing.Point(217, 59);
            this.lblPatternLength.Name = "lblPatternLength";
            this.lblPatternLength.Size = new System.Drawing.Size(68, 13);
            this.lblPatternLength.TabIndex = 11;
            this.lblPatternLength.Text = "Dash length:";
            // 
            // numDashLength
            // 
            this.numDashLength.DecimalPlaces = 1;
            this.numDashLength.Location = new System.Drawing.Point(306, 57);
            this.numDashLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDashLength.Name = "numDashLength";
            this.numDashLength.Size = new System.Drawing.Size(44, 21);
            this.numDashLength.TabIndex = 12;
            this.numDashLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDashLength.ValueChanged += new System.EventHandler(this.RefreshGeometry);
            // 
            // label47
            // 
            this.label47.AutoSize = true;
            this.label47.Location = new System.Drawing.Point(217, 83);
            this.label47.Name = "label47";
            this.label47.Size = new System.Drawing.Size(73, 13);
            this.label47.TabIndex = 13;
            this.label47.Text = "Space length:";
            // 
            // numSpaceLength
            // 
            this.numSpaceLength.DecimalPlaces = 1;
            this.numSpaceLength.Location = new System.Drawing.Point(306, 83);
            this.numSpaceLength.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numSpaceLength.Name = "numSpaceLength";
            this.numSpaceLength.Size = new System.Drawing.Size(44, 21);
            this.numSpaceLength.TabIndex = 14;
            this.numSpaceLength.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numSpaceLength.ValueChanged += new System.EventHandler(this.RefreshGeometry);
            // 
            // cpSelected
            // 
            this.cpSelected.AllowDrop = true;
            this.cpSelected.EditValue = System.Drawing.Color.Empty;
            this.cpSelected.Location = new System.Drawing.Point(288, 6);
            this.cpSelected.Name = "cpSelected";
            this.cpSelected.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.cpSelected.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cpSelected.Size = new System.Drawing.Size(131, 20);
            this.cpSelected.TabIndex = 7;
            this.cpSelected.ColorChanged += new System.EventHandler(this.RefreshGeometry);
            // 
            // cpDefault
            // 
            this.cpDefault.AllowDrop = true;
            this.cpDefault.EditValue = System.Drawing.Color.Empty;
            this.cpDefault.Location = new System.Drawing.Point(56, 6);
            this.cpDefault.Name = "cpDefault";
            this.cpDefault.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cpDefault.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.cpDefault.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cpDefault.Size = new System.Drawing.Size(135, 20);
            this.cpDefault.TabIndex = 1;
            this.cpDefault.ColorChanged += new System.EventHandler(this.RefreshGeometry);
            // 
            // numSelectedThickness
            // 
            this.numSelectedThickness.Location = new System.Drawing.Point(306, 31);
            this.numSelectedThickness.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numSelectedThickness.Name = "numSelectedThickness";
            this.numSelectedThickness.Size = new System.Drawing.Size(50, 21);
            this.numSelectedThickness.TabIndex = 9;
            this.numSelectedThickness.ValueChanged += new System.EventHandler(this.RefreshGeometry);
            // 
            // label32
            // 
            this.label32.AutoSize = true;
            this.label32.Location = new System.Drawing.Point(198, 33);
            this.label32.Name = "label32";
            this.label32.Size = new System.Drawing.Size(101, 13);
            this.label32.TabIndex = 8;
            this.label32.Text = "Selected Thickness:";
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(10, 35);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(80, 13);
            this.label6.TabIndex = 2;
            this.label6.Text = "Size/Thickness:";
            // 
            // numLineWidth
            // 
            this.numLineWidth.Location = new System.Drawing.Point(92, 33);
            this.numLineWidth.Maximum = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.numLineWidth.Name = "numLineWidth";
            this.numLineWidth.Size = new System.Drawing.Size(44, 21);
            this.numLineWidth.TabIndex = 3;
            this.numLineWidth.ValueChanged += new System.EventHandler(this.RefreshGeometry);
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.label25.Location = new System.Drawing.Point(198, 9);
            this.label25.Name = "label25";
            this.label25.Size = new System.Drawing.Size(86, 13);
            this.label25.TabIndex = 6;
            this.label25.Text = "Selected Colour:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(42, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Colour:";
            // 
            // tpStylingImages
            // 
            this.tpStylingImages.Controls.Add(this.numSelImageScale);
            this.tpStylingImages.Controls.Add(this.numDefltImageScale);
            this.tpStylingImages.Controls.Add(this.cmdImagesAndIconsPallette);
            this.tpStylingImages.Controls.Add(this.label44);
            this.tpStylingImages.Controls.Add(this.label43);
            this.tpStylingImages.Controls.Add(this.chkUseImageAsFill);
            this.tpStylingImages.Controls.Add(this.chkAlignImageAlongObject);
            this.tpStylingImages.Controls.Add(this.numImageGap);
            this.tpStylingImages.Controls.Add(this.label33);
            this.tpStylingImages.Controls.Add(this.cmdSelectedImageChar);
            this.tpStylingImages.Controls.Add(this.cmdDefaultImageChar);
            this.tpStylingImages.Controls.Add(this.cmdSelectedImage);
            this.tpStylingImages.Controls.Add(this.txtSelectedImage);
            this.tpStylingImages.Controls.Add(this.label27);
            this.tpStylingImages.Controls.Add(this.cbVertical);
            this.tpStylingImages.Controls.Add(this.label19);
            this.tpStylingImages.Controls.Add(this.cbHorizontal);
            this.tpStylingImages.Controls.Add(this.label20);
            this.tpStylingImages.Controls.Add(this.cmdDefaultImage);
            this.tpStylingImages.Controls.Add(this.txtDefaultImage);
            this.tpStylingImages.Controls.Add(this.label16);
            this.tpStylingImages.Controls.Add(this.pbSelectedImage);
            this.tpStylingImages.Controls.Add(this.pbDefaultImage);
            this.tpStylingImages.Name = "tpStylingImages";
            this.tpStylingImages.Padding = new System.Windows.Forms.Padding(3);
            this.tpStylingImages.Size = new System.Drawing.Size(603, 420);
            this.tpStylingImages.Text = "Images and Icons";
            // 
            // numSelImageScale
            // 
            this.numSelImageScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numSelImageScale.DecimalPlaces = 1;
            this.numSelImageScale.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numSelImageScale.Location = new System.Drawing.Point(528, 31);
            this.numSelImageScale.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            65536});
            this.numSelImageScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numSelImageScale.Name = "numSelImageScale";
            this.numSelImageScale.Size = new System.Drawing.Size(39, 21);
            this.numSelImageScale.TabIndex = 65;
            this.ttMain.SetToolTip(this.numSelImageScale, "Selected Image Scale");
            this.numSelImageScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numDefltImageScale
            // 
            this.numDefltImageScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numDefltImageScale.DecimalPlaces = 1;
            this.numDefltImageScale.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numDefltImageScale.Location = new System.Drawing.Point(528, 7);
            this.numDefltImageScale.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            65536});
            this.numDefltImageScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numDefltImageScale.Name = "numDefltImageScale";
            this.numDefltImageScale.Size = new System.Drawing.Size(39, 21);
            this.numDefltImageScale.TabIndex = 64;
            this.ttMain.SetToolTip(this.numDefltImageScale, "Default image scale");
            this.numDefltImageScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cmdImagesAndIconsPallette
            // 
            this.cmdImagesAndIconsPallette.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdImagesAndIconsPallette.AutoSize = true;
            this.cmdImagesAndIconsPallette.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.cmdImagesAndIconsPallette.Location = new System.Drawing.Point(552, 7);
            this.cmdImagesAndIconsPallette.Margin = new System.Windows.Forms.Padding(2);
            this.cmdImagesAndIconsPallette.Name = "cmdImagesAndIconsPallette";
            this.cmdImagesAndIconsPallette.Size = new System.Drawing.Size(10, 20);
            toolTipTitleItem4.Text = "Predefined settings";
            superToolTip6.Items.Add(toolTipTitleItem4);
            this.cmdImagesAndIconsPallette.SuperTip = superToolTip6;
            this.cmdImagesAndIconsPallette.TabIndex = 63;
            this.cmdImagesAndIconsPallette.Click += new System.EventHandler(this.cmdImagesAndIconsPallette_Click);
            // 
            // label44
            // 
            this.label44.AutoSize = true;
            this.label44.Location = new System.Drawing.Point(354, 60);
            this.label44.Name = "label44";
            this.label44.Size = new System.Drawing.Size(81, 13);
            this.label44.TabIndex = 61;
            this.label44.Text = "Selected Image";
            // 
            // label43
            // 
            this.label43.AutoSize = true;
            this.label43.Location = new System.Drawing.Point(256, 60);
            this.label43.Name = "label43";
            this.label43.Size = new System.Drawing.Size(75, 13);
            this.label43.TabIndex = 62;
            this.label43.Text = "Default Image";
            // 
            // chkUseImageAsFill
            // 
            this.chkUseImageAsFill.AutoSize = true;
            this.chkUseImageAsFill.Location = new System.Drawing.Point(11, 136);
            this.chkUseImageAsFill.Name = "chkUseImageAsFill";
            this.chkUseImageAsFill.Size = new System.Drawing.Size(106, 17);
            this.chkUseImageAsFill.TabIndex = 59;
            this.chkUseImageAsFill.Text = "Use Image as Fill";
            this.chkUseImageAsFill.UseVisualStyleBackColor = true;
            // 
            // chkAlignImageAlongObject
            // 
            this.chkAlignImageAlongObject.AutoSize = true;
            this.chkAlignImageAlongObject.Location = new System.Drawing.Point(11, 113);
            this.chkAlignImageAlongObject.Name = "chkAlignImageAlongObject";
            this.chkAlignImageAlongObject.Size = new System.Drawing.Size(114, 17);
            this.chkAlignImageAlongObject.TabIndex = 58;
            this.chkAlignImageAlongObject.Text = "Align Along Object";
            this.chkAlignImageAlongObject.UseVisualStyleBackColor = true;
            // 
            // numImageGap
            // 
            this.numImageGap.Location = new System.Drawing.Point(186, 113);
            this.numImageGap.Name = "numImageGap";
            this.numImageGap.Size = new System.Drawing.Size(54, 21);
            this.numImageGap.TabIndex = 57;
            // 
            // label33
            // 
            this.label33.AutoSize = true;
            this.label33.Location = new System.Drawing.Point(126, 115);
            this.label33.Name = "label33";
            this.label33.Size = new System.Drawing.Size(57, 13);
            this.label33.TabIndex = 56;
            this.label33.Text = "Gap (mm):";
            // 
            // cmdSelectedImageChar
            // 
            this.cmdSelectedImageChar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSelectedImageChar.Location = new System.Drawing.Point(483, 30);
            this.cmdSelectedImageChar.Name = "cmdSelectedImageChar";
            this.cmdSelectedImageChar.Size = new System.Drawing.Size(39, 20);
            this.cmdSelectedImageChar.TabIndex = 51;
            this.cmdSelectedImageChar.Text = "Char";
            this.cmdSelectedImageChar.Click += new System.EventHandler(this.cmdSelectedImageChar_Click);
            // 
            // cmdDefaultImageChar
            // 
            this.cmdDefaultImageChar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDefaultImageChar.Location = new System.Drawing.Point(483, 5);
            this.cmdDefaultImageChar.Name = "cmdDefaultImageChar";
            this.cmdDefaultImageChar.Size = new System.Drawing.Size(39, 21);
            this.cmdDefaultImageChar.TabIndex = 47;
            this.cmdDefaultImageChar.Text = "Char";
            this.cmdDefaultImageChar.Click += new System.EventHandler(this.cmdDefaultImageChar_Click);
            // 
            // cmdSelectedImage
            // 
            this.cmdSelectedImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdSelectedImage.Location = new System.Drawing.Point(455, 30);
            this.cmdSelectedImage.Name = "cmdSelectedImage";
            this.cmdSelectedImage.Size = new System.Drawing.Size(23, 20);
            this.cmdSelectedImage.TabIndex = 50;
            this.cmdSelectedImage.Text = "...";
            this.cmdSelectedImage.Click += new System.EventHandler(this.cmdSelectedImage_Click);
            // 
            // txtSelectedImage
            // 
            this.txtSelectedImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtSelectedImage.Location = new System.Drawing.Point(98, 31);
            this.txtSelectedImage.Name = "txtSelectedImage";
            this.txtSelectedImage.Size = new System.Drawing.Size(352, 21);
            this.txtSelectedImage.TabIndex = 49;
            this.txtSelectedImage.TextChanged += new System.EventHandler(this.txtSelectedImage_TextChanged);
            // 
            // label27
            // 
            this.label27.AutoSize = true;
            this.label27.Location = new System.Drawing.Point(8, 34);
            this.label27.Name = "label27";
            this.label27.Size = new System.Drawing.Size(85, 13);
            this.label27.TabIndex = 48;
            this.label27.Text = "Selected Image:";
            // 
            // cbVertical
            // 
            this.cbVertical.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbVertical.FormattingEnabled = true;
            this.cbVertical.Items.AddRange(new object[] {
            "Top",
            "VCenter",
            "Bottom"});
            this.cbVertical.Location = new System.Drawing.Point(126, 84);
            this.cbVertical.Name = "cbVertical";
            this.cbVertical.Size = new System.Drawing.Size(113, 21);
            this.cbVertical.TabIndex = 55;
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(8, 87);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(93, 13);
            this.label19.TabIndex = 54;
            this.label19.Text = "VerticalAlignment:";
            // 
            // cbHorizontal
            // 
            this.cbHorizontal.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHorizontal.FormattingEnabled = true;
            this.cbHorizontal.Items.AddRange(new object[] {
            "Left",
            "Center",
            "Right"});
            this.cbHorizontal.Location = new System.Drawing.Point(126, 57);
            this.cbHorizontal.Name = "cbHorizontal";
            this.cbHorizontal.Size = new System.Drawing.Size(113, 21);
            this.cbHorizontal.TabIndex = 53;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(8, 60);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(109, 13);
            this.label20.TabIndex = 52;
            this.label20.Text = "Horizontal Alignment:";
            // 
            // cmdDefaultImage
            // 
            this.cmdDefaultImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdDefaultImage.Location = new System.Drawing.Point(454, 5);
            this.cmdDefaultImage.Name = "cmdDefaultImage";
            this.cmdDefaultImage.Size = new System.Drawing.Size(23, 20);
            this.cmdDefaultImage.TabIndex = 46;
            this.cmdDefaultImage.Text = "...";
            this.cmdDefaultImage.Click += new System.EventHandler(this.cmdDefaultImage_Click);
            // 
            // txtDefaultImage
            // 
            this.txtDefaultImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtDefaultImage.Location = new System.Drawing.Point(98, 6);
            this.txtDefaultImage.Name = "txtDefaultImage";
            this.txtDefaultImage.Size = new System.Drawing.Size(352, 21);
            this.txtDefaultImage.TabIndex = 44;
            this.txtDefaultImage.TextChanged += new System.EventHandler(this.txtDefaultImage_TextChanged);
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(8, 9);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(79, 13);
            this.label16.TabIndex = 43;
            this.label16.Text = "Default Image:";
            // 
            // pbSelectedImage
            // 
            this.pbSelectedImage.Location = new System.Drawing.Point(356, 79);
            this.pbSelectedImage.Name = "pbSelectedImage";
            this.pbSelectedImage.Size = new System.Drawing.Size(85, 105);
            this.pbSelectedImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbSelectedImage.TabIndex = 60;
            this.pbSelectedImage.TabStop = false;
            // 
            // pbDefaultImage
            // 
            this.pbDefaultImage.Location = new System.Drawing.Point(256, 79);
            this.pbDefaultImage.Name = "pbDefaultImage";
            this.pbDefaultImage.Size = new System.Drawing.Size(81, 105);
            this.pbDefaultImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbDefaultImage.TabIndex = 45;
            this.pbDefaultImage.TabStop = false;
            // 
            // tpStylingLineImages
            // 
            this.tpStylingLineImages.Controls.Add(this.numEndImageScale);
            this.tpStylingLineImages.Controls.Add(this.numStartImageScale);
            this.tpStylingLineImages.Controls.Add(this.cmdLineImagesPallette);
            this.tpStylingLineImages.Controls.Add(this.label46);
            this.tpStylingLineImages.Controls.Add(this.label45);
            this.tpStylingLineImages.Controls.Add(this.chkAlignStart);
            this.tpStylingLineImages.Controls.Add(this.chkAlignEnd);
            this.tpStylingLineImages.Controls.Add(this.chkShowEndImage);
            this.tpStylingLineImages.Controls.Add(this.btnEndImageChar);
            this.tpStylingLineImages.Controls.Add(this.btnStartImageChar);
            this.tpStylingLineImages.Controls.Add(this.btnEndImage);
            this.tpStylingLineImages.Controls.Add(this.btnStartImage);
            this.tpStylingLineImages.Controls.Add(this.txtEndImage);
            this.tpStylingLineImages.Controls.Add(this.txtStartImage);
            this.tpStylingLineImages.Controls.Add(this.label42);
            this.tpStylingLineImages.Controls.Add(this.label41);
            this.tpStylingLineImages.Controls.Add(this.pbEndImage);
            this.tpStylingLineImages.Controls.Add(this.pbStartImage);
            this.tpStylingLineImages.Name = "tpStylingLineImages";
            this.tpStylingLineImages.Padding = new System.Windows.Forms.Padding(3);
            this.tpStylingLineImages.Size = new System.Drawing.Size(603, 420);
            this.tpStylingLineImages.Text = "Line Images";
            // 
            // numEndImageScale
            // 
            this.numEndImageScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numEndImageScale.DecimalPlaces = 1;
            this.numEndImageScale.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numEndImageScale.Location = new System.Drawing.Point(535, 32);
            this.numEndImageScale.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            65536});
            this.numEndImageScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numEndImageScale.Name = "numEndImageScale";
            this.numEndImageScale.Size = new System.Drawing.Size(39, 21);
            this.numEndImageScale.TabIndex = 66;
            this.numEndImageScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // numStartImageScale
            // 
            this.numStartImageScale.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.numStartImageScale.DecimalPlaces = 1;
            this.numStartImageScale.Increment = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numStartImageScale.Location = new System.Drawing.Point(535, 6);
            this.numStartImageScale.Maximum = new decimal(new int[] {
            99,
            0,
            0,
            65536});
            this.numStartImageScale.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            65536});
            this.numStartImageScale.Name = "numStartImageScale";
            this.numStartImageScale.Size = new System.Drawing.Size(39, 21);
            this.numStartImageScale.TabIndex = 65;
            this.numStartImageScale.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // cmdLineImagesPallette
            // 
            this.cmdLineImagesPallette.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdLineImagesPallette.AutoSize = true;
            this.cmdLineImagesPallette.ImageOptions.Location = DevExpress.XtraEditors.ImageLocation.MiddleCenter;
            this.cmdLineImagesPallette.Location = new System.Drawing.Point(555, 7);
            this.cmdLineImagesPallette.Margin = new System.Windows.Forms.Padding(2);
            this.cmdLineImagesPallette.Name = "cmdLineImagesPallette";
            this.cmdLineImagesPallette.Size = new System.Drawing.Size(10, 20);
            toolTipTitleItem5.Text = "Predefined settings";
            superToolTip7.Items.Add(toolTipTitleItem5);
            this.cmdLineImagesPallette.SuperTip = superToolTip7;
            this.cmdLineImagesPallette.TabIndex = 60;
            this.cmdLineImagesPallette.Click += new System.EventHandler(this.cmdLineImagesPallette_Click);
            // 
            // label46
            // 
            this.label46.AutoSize = true;
            this.label46.Location = new System.Drawing.Point(106, 62);
            this.label46.Name = "label46";
            this.label46.Size = new System.Drawing.Size(58, 13);
            this.label46.TabIndex = 59;
            this.label46.Text = "End Image";
            // 
            // label45
            // 
            this.label45.AutoSize = true;
            this.label45.Location = new System.Drawing.Point(4, 62);
            this.label45.Name = "label45";
            this.label45.Size = new System.Drawing.Size(64, 13);
            this.label45.TabIndex = 58;
            this.label45.Text = "Start Image";
            // 
            // chkAlignStart
            // 
            this.chkAlignStart.AutoSize = true;
            this.chkAlignStart.Location = new System.Drawing.Point(213, 129);
            this.chkAlignStart.Name = "chkAlignStart";
            this.chkAlignStart.Size = new System.Drawing.Size(106, 17);
            this.chkAlignStart.TabIndex = 57;
            this.chkAlignStart.Text = "Align StartImage";
            this.chkAlignStart.UseVisualStyleBackColor = true;
            // 
            // chkAlignEnd
            // 
            this.chkAlignEnd.AutoSize = true;
            this.chkAlignEnd.Location = new System.Drawing.Point(213, 106);
            this.chkAlignEnd.Name = "chkAlignEnd";
            this.chkAlignEnd.Size = new System.Drawing.Size(100, 17);
            this.chkAlignEnd.TabIndex = 56;
            this.chkAlignEnd.Text = "Align EndImage";
            this.chkAlignEnd.UseVisualStyleBackColor = true;
            // 
            // chkShowEndImage
            // 
            this.chkShowEndImage.AutoSize = true;
            this.chkShowEndImage.Location = new System.Drawing.Point(213, 81);
            this.chkShowEndImage.Name = "chkShowEndImage";
            this.chkShowEndImage.Size = new System.Drawing.Size(152, 17);
            this.chkShowEndImage.TabIndex = 55;
            this.chkShowEndImage.Text = "Show End Image If Closed";
            this.chkShowEndImage.UseVisualStyleBackColor = true;
            // 
            // btnEndImageChar
            // 
            this.btnEndImageChar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEndImageChar.Location = new System.Drawing.Point(490, 31);
            this.btnEndImageChar.Name = "btnEndImageChar";
            this.btnEndImageChar.Size = new System.Drawing.Size(39, 20);
            this.btnEndImageChar.TabIndex = 52;
            this.btnEndImageChar.Text = "Char";
            this.btnEndImageChar.Click += new System.EventHandler(this.btnEndImageChar_Click);
            // 
            // btnStartImageChar
            // 
            this.btnStartImageChar.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStartImageChar.Location = new System.Drawing.Point(490, 5);
            this.btnStartImageChar.Name = "btnStartImageChar";
            this.btnStartImageChar.Size = new System.Drawing.Size(39, 20);
            this.btnStartImageChar.TabIndex = 51;
            this.btnStartImageChar.Text = "Char";
            this.btnStartImageChar.Click += new System.EventHandler(this.btnStartImageChar_Click);
            // 
            // btnEndImage
            // 
            this.btnEndImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnEndImage.Location = new System.Drawing.Point(461, 31);
            this.btnEndImage.Name = "btnEndImage";
            this.btnEndImage.Size = new System.Drawing.Size(23, 20);
            this.btnEndImage.TabIndex = 50;
            this.btnEndImage.Text = "...";
            this.btnEndImage.Click += new System.EventHandler(this.btnEndImage_Click);
            // 
            // btnStartImage
            // 
            this.btnStartImage.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnStartImage.Location = new System.Drawing.Point(461, 5);
            this.btnStartImage.Name = "btnStartImage";
            this.btnStartImage.Size = new System.Drawing.Size(23, 20);
            this.btnStartImage.TabIndex = 49;
            this.btnStartImage.Text = "...";
            this.btnStartImage.Click += new System.EventHandler(this.btnStartImage_Click);
            // 
            // txtEndImage
            // 
            this.txtEndImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtEndImage.Location = new System.Drawing.Point(78, 32);
            this.txtEndImage.Name = "txtEndImage";
            this.txtEndImage.Size = new System.Drawing.Size(377, 21);
            this.txtEndImage.TabIndex = 47;
            this.txtEndImage.TextChanged += new System.EventHandler(this.txtEndImage_TextChanged);
            // 
            // txtStartImage
            // 
            this.txtStartImage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtStartImage.Location = new System.Drawing.Point(78, 6);
            this.txtStartImage.Name = "txtStartImage";
            this.txtStartImage.Size = new System.Drawing.Size(378, 21);
            this.txtStartImage.TabIndex = 48;
            this.txtStartImage.TextChanged += new System.EventHandler(this.txtStartImage_TextChanged);
            // 
            // label42
            // 
            this.label42.AutoSize = true;
            this.label42.Location = new System.Drawing.Point(4, 35);
            this.label42.Name = "label42";
            this.label42.Size = new System.Drawing.Size(62, 13);
            this.label42.TabIndex = 45;
            this.label42.Text = "End Image:";
            // 
            // label41
            // 
            this.label41.AutoSize = true;
            this.label41.Location = new System.Drawing.Point(4, 9);
            this.label41.Name = "label41";
            this.label41.Size = new System.Drawing.Size(68, 13);
            this.label41.TabIndex = 46;
            this.label41.Text = "Start Image:";
            // 
            // pbEndImage
            // 
            this.pbEndImage.Location = new System.Drawing.Point(106, 81);
            this.pbEndImage.Name = "pbEndImage";
            this.pbEndImage.Size = new System.Drawing.Size(87, 94);
            this.pbEndImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbEndImage.TabIndex = 53;
            this.pbEndImage.TabStop = false;
            // 
            // pbStartImage
            // 
            this.pbStartImage.Location = new System.Drawing.Point(4, 81);
            this.pbStartImage.Name = "pbStartImage";
            this.pbStartImage.Size = new System.Drawing.Size(81, 94);
            this.pbStartImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pbStartImage.TabIndex = 54;
            this.pbStartImage.TabStop = false;
            // 
            // tpStylingGrid
            // 
            this.tpStylingGrid.Controls.Add(this.cbSelectedGridDisplay);
            this.tpStylingGrid.Controls.Add(this.label63);
            this.tpStylingGrid.Controls.Add(this.cbGridDisplay);
            this.tpStylingGrid.Controls.Add(this.label11);
            this.tpStylingGrid.Margin = new System.Windows.Forms.Padding(2);
            this.tpStylingGrid.Name = "tpStylingGrid";
            this.tpStylingGrid.Size = new System.Drawing.Size(603, 420);
            this.tpStylingGrid.Text = "Grid objects";
            // 
            // cbSelectedGridDisplay
            // 
            this.cbSelectedGridDisplay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbSelectedGridDisplay.FormattingEnabled = true;
            this.cbSelectedGridDisplay.Items.AddRange(new object[] {
            "Points",
            "Lines",
            "Blocks",
            "Image"});
            this.cbSelectedGridDisplay.Location = new System.Drawing.Point(308, 11);
            this.cbSelectedGridDisplay.Name = "cbSelectedGridDisplay";
            this.cbSelectedGridDisplay.Size = new System.Drawing.Size(94, 21);
            this.cbSelectedGridDisplay.TabIndex = 21;
            this.ttMain.SetToolTip(this.cbSelectedGridDisplay, "For grid layers determines the selected display style for the gridded data");
            // 
            // label63
            // 
            this.label63.AutoSize = true;
            this.label63.Location = new System.Drawing.Point(192, 14);
            this.label63.Name = "label63";
            this.label63.Size = new System.Drawing.Size(111, 13);
            this.label63.TabIndex = 20;
            this.label63.Text = "Selected Grid Display:";
            // 
            // cbGridDisplay
            // 
            this.cbGridDisplay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGridDisplay.FormattingEnabled = true;
            this.cbGridDisplay.Items.AddRange(new object[] {
            "Points",
            "Lines",
            "Blocks",
            "Image"});
            this.cbGridDisplay.Location = new System.Drawing.Point(78, 11);
            this.cbGridDisplay.Name = "cbGridDisplay";
            this.cbGridDisplay.Size = new System.Drawing.Size(94, 21);
            this.cbGridDisplay.TabIndex = 19;
            this.ttMain.SetToolTip(this.cbGridDisplay, "For grid layers determines the display style for the gridded data");
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 14);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(67, 13);
            this.label11.TabIndex = 18;
            this.label11.Text = "Grid Display:";
            // 
            // tpSurfaces
            // 
            this.tpSurfaces.Controls.Add(this.tabSurfaces);
            this.tpSurfaces.Name = "tpSurfaces";
            this.tpSurfaces.Size = new System.Drawing.Size(603, 420);
            this.tpSurfaces.Text = "Surfaces";
            // 
            // tabSurfaces
            // 
            this.tabSurfaces.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabSurfaces.Location = new System.Drawing.Point(0, 0);
            this.tabSurfaces.Name = "tabSurfaces";
            this.tabSurfaces.SelectedTabPage = this.tpSurfaceImages;
            this.tabSurfaces.Size = new System.Drawing.Size(603, 420);
            this.tabSurfaces.TabIndex = 0;
            this.tabSurfaces.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpSurfaceImages});
            // 
            // tpSurfaceImages
            // 
            this.tpSurfaceImages.Controls.Add(this.gdDrapeImages);
            this.tpSurfaceImages.Name = "tpSurfaceImages";
            this.tpSurfaceImages.Size = new System.Drawing.Size(601, 395);
            this.tpSurfaceImages.Text = "Drape Images";
            // 
            // gdDrapeImages
            // 
            this.gdDrapeImages.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdDrapeImages.Location = new System.Drawing.Point(0, 0);
            this.gdDrapeImages.MainView = this.gvDrapeImages;
            this.gdDrapeImages.Name = "gdDrapeImages";
            this.gdDrapeImages.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repItemDrapeImageProjWKT});
            this.gdDrapeImages.Size = new System.Drawing.Size(601, 395);
            this.gdDrapeImages.TabIndex = 0;
            this.gdDrapeImages.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvDrapeImages});
            // 
            // gvDrapeImages
            // 
            this.gvDrapeImages.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcDrapeImageName,
            this.gcDrapeImageBp,
            this.gcDrapeImageVx,
            this.gcDrapeImageVy,
            this.gcDrapeImageScale,
            this.gcDrapeImageProjectionWKT});
            this.gvDrapeImages.GridControl = this.gdDrapeImages;
            this.gvDrapeImages.Name = "gvDrapeImages";
            this.gvDrapeImages.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gvDrapeImages_PopupMenuShowing);
            // 
            // gcDrapeImageName
            // 
            this.gcDrapeImageName.Caption = "Name";
            this.gcDrapeImageName.FieldName = "Name";
            this.gcDrapeImageName.Name = "gcDrapeImageName";
            this.gcDrapeImageName.Visible = true;
            this.gcDrapeImageName.VisibleIndex = 0;
            // 
            // gcDrapeImageBp
            // 
            this.gcDrapeImageBp.Caption = "Base Point";
            this.gcDrapeImageBp.FieldName = "Location";
            this.gcDrapeImageBp.Name = "gcDrapeImageBp";
            this.gcDrapeImageBp.Visible = true;
            this.gcDrapeImageBp.VisibleIndex = 1;
            // 
            // gcDrapeImageVx
            // 
            this.gcDrapeImageVx.Caption = "Vx";
            this.gcDrapeImageVx.FieldName = "Vx";
            this.gcDrapeImageVx.Name = "gcDrapeImageVx";
            this.gcDrapeImageVx.Visible = true;
            this.gcDrapeImageVx.VisibleIndex = 2;
            // 
            // gcDrapeImageVy
            // 
            this.gcDrapeImageVy.Caption = "Vy";
            this.gcDrapeImageVy.FieldName = "Vy";
            this.gcDrapeImageVy.Name = "gcDrapeImageVy";
            this.gcDrapeImageVy.Visible = true;
            this.gcDrapeImageVy.VisibleIndex = 3;
            // 
            // gcDrapeImageScale
            // 
            this.gcDrapeImageScale.Caption = "Scale";
            this.gcDrapeImageScale.FieldName = "MaximumScale";
            this.gcDrapeImageScale.Name = "gcDrapeImageScale";
            this.gcDrapeImageScale.ToolTip = "Maximum scale to use this draping image. 0 for none";
            this.gcDrapeImageScale.Visible = true;
            this.gcDrapeImageScale.VisibleIndex = 4;
            // 
            // gcDrapeImageProjectionWKT
            // 
            this.gcDrapeImageProjectionWKT.Caption = "Projection WKT";
            this.gcDrapeImageProjectionWKT.ColumnEdit = this.repItemDrapeImageProjWKT;
            this.gcDrapeImageProjectionWKT.FieldName = "ProjectionWKT";
            this.gcDrapeImageProjectionWKT.Name = "gcDrapeImageProjectionWKT";
            this.gcDrapeImageProjectionWKT.Visible = true;
            this.gcDrapeImageProjectionWKT.VisibleIndex = 5;
            // 
            // repItemDrapeImageProjWKT
            // 
            this.repItemDrapeImageProjWKT.Name = "repItemDrapeImageProjWKT";
            // 
            // tpText
            // 
            this.tpText.Controls.Add(this.tabTextSettings);
            this.tpText.Controls.Add(this.lblFontExample);
            this.tpText.Name = "tpText";
            this.tpText.Size = new System.Drawing.Size(591, 451);
            this.tpText.Text = "Text";
            // 
            // tabTextSettings
            // 
            this.tabTextSettings.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabTextSettings.Location = new System.Drawing.Point(0, 0);
            this.tabTextSettings.Name = "tabTextSettings";
            this.tabTextSettings.SelectedTabPage = this.tpTextBasic;
            this.tabTextSettings.Size = new System.Drawing.Size(591, 414);
            this.tabTextSettings.TabIndex = 40;
            this.tabTextSettings.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpTextBasic,
            this.tpTextEffects});
            // 
            // tpTextBasic
            // 
            this.tpTextBasic.Controls.Add(this.ctlDataExpressionTextColumn);
            this.tpTextBasic.Controls.Add(this.groupBox3);
            this.tpTextBasic.Controls.Add(this.chkAlineAlong);
            this.tpTextBasic.Controls.Add(this.chkUniquelbl);
            this.tpTextBasic.Controls.Add(this.txtTextFormat);
            this.tpTextBasic.Controls.Add(this.luTextFormat);
            this.tpTextBasic.Controls.Add(this.label3);
            this.tpTextBasic.Controls.Add(this.chkVisibility);
            this.tpTextBasic.Controls.Add(this.numAnnotationPriority);
            this.tpTextBasic.Controls.Add(this.label9);
            this.tpTextBasic.Controls.Add(this.numTextScaleFrom);
            this.tpTextBasic.Controls.Add(this.numTextScaleTo);
            this.tpTextBasic.Controls.Add(this.label26);
            this.tpTextBasic.Controls.Add(this.label22);
            this.tpTextBasic.Controls.Add(this.label8);
            this.tpTextBasic.Name = "tpTextBasic";
            this.tpTextBasic.Padding = new System.Windows.Forms.Padding(3);
            this.tpTextBasic.Size = new System.Drawing.Size(589, 389);
            this.tpTextBasic.Text = "Basic";
            // 
            // ctlDataExpressionTextColumn
            // 
            this.ctlDataExpressionTextColumn.Layer = null;
            this.ctlDataExpressionTextColumn.Location = new System.Drawing.Point(80, 7);
            this.ctlDataExpressionTextColumn.Margin = new System.Windows.Forms.Padding(1);
            this.ctlDataExpressionTextColumn.Name = "ctlDataExpressionTextColumn";
            this.ctlDataExpressionTextColumn.Size = new System.Drawing.Size(366, 20);
            this.ctlDataExpressionTextColumn.SyntaxEditor = null;
            this.ctlDataExpressionTextColumn.TabIndex = 18;
            this.ctlDataExpressionTextColumn.Value = "";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.button1);
            this.groupBox3.Controls.Add(this.button9);
            this.groupBox3.Controls.Add(this.button2);
            this.groupBox3.Controls.Add(this.button8);
            this.groupBox3.Controls.Add(this.button4);
            this.groupBox3.Controls.Add(this.button6);
            this.groupBox3.Controls.Add(this.button3);
            this.groupBox3.Controls.Add(this.button5);
            this.groupBox3.Controls.Add(this.button7);
            this.groupBox3.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.groupBox3.Location = new System.Drawing.Point(228, 97);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(90, 95);
            this.groupBox3.TabIndex = 15;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "Positioning";
            // 
            // button1
            // 
            this.button1.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button1.Appearance.Options.UseFont = true;
            this.button1.Location = new System.Drawing.Point(8, 16);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(25, 23);
            this.button1.TabIndex = 0;
            this.button1.Text = "2";
            this.ttMain.SetToolTip(this.button1, "TopLeft");
            // 
            // button9
            // 
            this.button9.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button9.Appearance.Options.UseFont = true;
            this.button9.Location = new System.Drawing.Point(56, 64);
            this.button9.Name = "button9";
            this.button9.Size = new System.Drawing.Size(25, 23);
            this.button9.TabIndex = 7;
            this.button9.Text = "3";
            this.ttMain.SetToolTip(this.button9, "BottomRight");
            // 
            // button2
            // 
            this.button2.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button2.Appearance.Options.UseFont = true;
            this.button2.Location = new System.Drawing.Point(32, 16);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(25, 23);
            this.button2.TabIndex = 1;
            this.button2.Text = "3";
            this.ttMain.SetToolTip(this.button2, "TopCenter");
            // 
            // button8
            // 
            this.button8.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button8.Appearance.Options.UseFont = true;
            this.button8.Location = new System.Drawing.Point(32, 64);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(25, 23);
            this.button8.TabIndex = 6;
            this.button8.Text = "2";
            this.ttMain.SetToolTip(this.button8, "BottomCenter");
            // 
            // button4
            // 
            this.button4.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button4.Appearance.Options.UseFont = true;
            this.button4.Location = new System.Drawing.Point(8, 40);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(25, 23);
            this.button4.TabIndex = 3;
            this.button4.Text = "0";
            this.ttMain.SetToolTip(this.button4, "MiddleLeft");
            // 
            // button6
            // 
            this.button6.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button6.Appearance.Options.UseFont = true;
            this.button6.Location = new System.Drawing.Point(56, 40);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(25, 23);
            this.button6.TabIndex = 4;
            this.button6.Text = "0";
            this.ttMain.SetToolTip(this.button6, "MiddleRight");
            // 
            // button3
            // 
            this.button3.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button3.Appearance.Options.UseFont = true;
            this.button3.Location = new System.Drawing.Point(56, 16);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(25, 23);
            this.button3.TabIndex = 2;
            this.button3.Text = "1";
            this.ttMain.SetToolTip(this.button3, "TopRight");
            // 
            // button5
            // 
            this.button5.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button5.Appearance.ForeColor = System.Drawing.Color.Black;
            this.button5.Appearance.Options.UseFont = true;
            this.button5.Appearance.Options.UseForeColor = true;
            this.button5.Location = new System.Drawing.Point(32, 40);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(25, 23);
            this.button5.TabIndex = 46;
            this.button5.Text = "3";
            this.ttMain.SetToolTip(this.button5, "MiddleCenter");
            // 
            // button7
            // 
            this.button7.Appearance.Font = new System.Drawing.Font("Microsoft Sans Serif", 7F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.button7.Appearance.Options.UseFont = true;
        }

        #endregion
    }
}
