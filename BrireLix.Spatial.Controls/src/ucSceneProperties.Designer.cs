namespace BrireLix.Spatial.Controls
{
    partial class ucSceneProperties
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
            components = new System.ComponentModel.Container();
            this.tabMain = new DevExpress.XtraTab.XtraTabControl();
            this.tpDisplay = new DevExpress.XtraTab.XtraTabPage();
            this.tablePanel3 = new DevExpress.Utils.Layout.TablePanel();
            this.numCrosshairRadiusmm = new System.Windows.Forms.NumericUpDown();
            this.label25 = new System.Windows.Forms.Label();
            this.spinDrawtime = new DevExpress.XtraEditors.SpinEdit();
            this.spinCrosshairThickness = new DevExpress.XtraEditors.SpinEdit();
            this.label1 = new System.Windows.Forms.Label();
            this.label15 = new System.Windows.Forms.Label();
            this.lblDrawingTime = new System.Windows.Forms.Label();
            this.cpBackColour = new DevExpress.XtraEditors.ColorPickEdit();
            this.cpCrossHairColour = new DevExpress.XtraEditors.ColorPickEdit();
            this.label14 = new System.Windows.Forms.Label();
            this.chkFlipIfSameAsBG = new System.Windows.Forms.CheckBox();
            this.chkCrosshair = new System.Windows.Forms.CheckBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label13 = new System.Windows.Forms.Label();
            this.chkShowAxes = new System.Windows.Forms.CheckBox();
            this.cbFillMode = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbRenderer = new System.Windows.Forms.ComboBox();
            this.tpProjection = new DevExpress.XtraTab.XtraTabPage();
            this.projMain = new BrireLix.Spatial.Controls.ucProjection();
            this.tpPerspective = new DevExpress.XtraTab.XtraTabPage();
            this.tablePanel4 = new DevExpress.Utils.Layout.TablePanel();
            this.spinViewDistance = new DevExpress.XtraEditors.SpinEdit();
            this.spinViewDepth = new DevExpress.XtraEditors.SpinEdit();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.tpPerformance = new DevExpress.XtraTab.XtraTabPage();
            this.tablePanel2 = new DevExpress.Utils.Layout.TablePanel();
            this.spinMaxStaticShapeFileSize = new DevExpress.XtraEditors.SpinEdit();
            this.spinMaxImages = new DevExpress.XtraEditors.SpinEdit();
            this.spinMaxAnnotations = new DevExpress.XtraEditors.SpinEdit();
            this.spinMaxGeometriesPerArea = new DevExpress.XtraEditors.SpinEdit();
            this.spinDynamicLoadFactor = new DevExpress.XtraEditors.SpinEdit();
            this.label7 = new System.Windows.Forms.Label();
            this.label12 = new System.Windows.Forms.Label();
            this.chkBgLayerLoad = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label11 = new System.Windows.Forms.Label();
            this.label17 = new System.Windows.Forms.Label();
            this.tpEditing = new DevExpress.XtraTab.XtraTabPage();
            this.tablePanel1 = new DevExpress.Utils.Layout.TablePanel();
            this.spinSnapResolution = new DevExpress.XtraEditors.SpinEdit();
            this.label26 = new System.Windows.Forms.Label();
            this.spinDrawingVerticalTolerance = new DevExpress.XtraEditors.SpinEdit();
            this.spinSnapDepth = new DevExpress.XtraEditors.SpinEdit();
            this.spinHookResolution = new DevExpress.XtraEditors.SpinEdit();
            this.spinActiveDepth = new DevExpress.XtraEditors.SpinEdit();
            this.label24 = new System.Windows.Forms.Label();
            this.label10 = new System.Windows.Forms.Label();
            this.label23 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.tpGrid = new DevExpress.XtraTab.XtraTabPage();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.pgGrid = new DevExpress.XtraVerticalGrid.PropertyGridControl();
            this.pgDesc = new DevExpress.XtraVerticalGrid.PropertyDescriptionControl();
            this.tablePanel7 = new DevExpress.Utils.Layout.TablePanel();
            this.spinGridHeight = new DevExpress.XtraEditors.SpinEdit();
            this.spinGridWidth = new DevExpress.XtraEditors.SpinEdit();
            this.cmdSetGridToScene = new DevExpress.XtraEditors.SimpleButton();
            this.label19 = new System.Windows.Forms.Label();
            this.label20 = new System.Windows.Forms.Label();
            this.chkCoordinateGrid = new System.Windows.Forms.CheckBox();
            this.label18 = new System.Windows.Forms.Label();
            this.tpSceneTips = new DevExpress.XtraTab.XtraTabPage();
            this.tablePanel6 = new DevExpress.Utils.Layout.TablePanel();
            this.spinTipShowDelay = new DevExpress.XtraEditors.SpinEdit();
            this.label16 = new System.Windows.Forms.Label();
            this.tpLegend = new DevExpress.XtraTab.XtraTabPage();
            this.tablePanel5 = new DevExpress.Utils.Layout.TablePanel();
            this.chkShowScaleBar = new System.Windows.Forms.CheckBox();
            this.cbLegndAlign = new System.Windows.Forms.ComboBox();
            this.chkShowLegend = new System.Windows.Forms.CheckBox();
            this.label22 = new System.Windows.Forms.Label();
            this.pgLegend = new DevExpress.XtraVerticalGrid.PropertyGridControl();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).BeginInit();
            this.tabMain.SuspendLayout();
            this.tpDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel3)).BeginInit();
            this.tablePanel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCrosshairRadiusmm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinDrawtime.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinCrosshairThickness.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpBackColour.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpCrossHairColour.Properties)).BeginInit();
            this.tpProjection.SuspendLayout();
            this.tpPerspective.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel4)).BeginInit();
            this.tablePanel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinViewDistance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinViewDepth.Properties)).BeginInit();
            this.tpPerformance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel2)).BeginInit();
            this.tablePanel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinMaxStaticShapeFileSize.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinMaxImages.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinMaxAnnotations.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinMaxGeometriesPerArea.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinDynamicLoadFactor.Properties)).BeginInit();
            this.tpEditing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel1)).BeginInit();
            this.tablePanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinSnapResolution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinDrawingVerticalTolerance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinSnapDepth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinHookResolution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinActiveDepth.Properties)).BeginInit();
            this.tpGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel1)).BeginInit();
            this.splitContainerControl1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel2)).BeginInit();
            this.splitContainerControl1.Panel2.SuspendLayout();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pgGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel7)).BeginInit();
            this.tablePanel7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinGridHeight.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinGridWidth.Properties)).BeginInit();
            this.tpSceneTips.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel6)).BeginInit();
            this.tablePanel6.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinTipShowDelay.Properties)).BeginInit();
            this.tpLegend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel5)).BeginInit();
            this.tablePanel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pgLegend)).BeginInit();
            this.SuspendLayout();
            // 
            // tabMain
            // 
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Name = "tabMain";
            this.tabMain.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Top;
            this.tabMain.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.tabMain.SelectedTabPage = this.tpDisplay;
            this.tabMain.ShowTabHeader = DevExpress.Utils.DefaultBoolean.True;
            this.tabMain.Size = new System.Drawing.Size(776, 589);
            this.tabMain.TabIndex = 0;
            this.tabMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpDisplay,
            this.tpProjection,
            this.tpPerspective,
            this.tpPerformance,
            this.tpEditing,
            this.tpGrid,
            this.tpSceneTips,
            this.tpLegend});
            // 
            // tpDisplay
            // 
            this.tpDisplay.Controls.Add(this.tablePanel3);
            this.tpDisplay.Name = "tpDisplay";
            this.tpDisplay.Padding = new System.Windows.Forms.Padding(3);
            this.tpDisplay.Size = new System.Drawing.Size(684, 587);
            this.tpDisplay.Text = "Display";
            // 
            // tablePanel3
            // 
            this.tablePanel3.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 5F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 55F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 50F)});
            this.tablePanel3.Controls.Add(this.numCrosshairRadiusmm);
            this.tablePanel3.Controls.Add(this.label25);
            this.tablePanel3.Controls.Add(this.spinDrawtime);
            this.tablePanel3.Controls.Add(this.spinCrosshairThickness);
            this.tablePanel3.Controls.Add(this.label1);
            this.tablePanel3.Controls.Add(this.label15);
            this.tablePanel3.Controls.Add(this.lblDrawingTime);
            this.tablePanel3.Controls.Add(this.cpBackColour);
            this.tablePanel3.Controls.Add(this.cpCrossHairColour);
            this.tablePanel3.Controls.Add(this.label14);
            this.tablePanel3.Controls.Add(this.chkFlipIfSameAsBG);
            this.tablePanel3.Controls.Add(this.chkCrosshair);
            this.tablePanel3.Controls.Add(this.label2);
            this.tablePanel3.Controls.Add(this.label13);
            this.tablePanel3.Controls.Add(this.chkShowAxes);
            this.tablePanel3.Controls.Add(this.cbFillMode);
            this.tablePanel3.Controls.Add(this.label3);
            this.tablePanel3.Controls.Add(this.label4);
            this.tablePanel3.Controls.Add(this.cbRenderer);
            this.tablePanel3.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanel3.Location = new System.Drawing.Point(3, 3);
            this.tablePanel3.Name = "tablePanel3";
            this.tablePanel3.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
            this.tablePanel3.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tablePanel3.Size = new System.Drawing.Size(678, 581);
            this.tablePanel3.TabIndex = 1;
            // 
            // numCrosshairRadiusmm
            // 
            this.tablePanel3.SetColumn(this.numCrosshairRadiusmm, 1);
            this.numCrosshairRadiusmm.DecimalPlaces = 1;
            this.numCrosshairRadiusmm.Location = new System.Drawing.Point(118, 147);
            this.numCrosshairRadiusmm.Margin = new System.Windows.Forms.Padding(1);
            this.numCrosshairRadiusmm.Name = "numCrosshairRadiusmm";
            this.tablePanel3.SetRow(this.numCrosshairRadiusmm, 6);
            this.numCrosshairRadiusmm.Size = new System.Drawing.Size(373, 21);
            this.numCrosshairRadiusmm.TabIndex = 22;
            // 
            // label25
            // 
            this.label25.AutoSize = true;
            this.tablePanel3.SetColumn(this.label25, 0);
            this.label25.Location = new System.Drawing.Point(1, 151);
            this.label25.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.label25.Name = "label25";
            this.tablePanel3.SetRow(this.label25, 6);
            this.label25.Size = new System.Drawing.Size(115, 13);
            this.label25.TabIndex = 21;
            this.label25.Text = "Crosshair radius (mm):";
            // 
            // spinDrawtime
            // 
            this.tablePanel3.SetColumn(this.spinDrawtime, 1);
            this.spinDrawtime.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinDrawtime.Location = new System.Drawing.Point(120, 198);
            this.spinDrawtime.Name = "spinDrawtime";
            this.spinDrawtime.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinDrawtime.Properties.MaxValue = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.spinDrawtime.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.tablePanel3.SetRow(this.spinDrawtime, 8);
            this.spinDrawtime.Size = new System.Drawing.Size(369, 20);
            this.spinDrawtime.TabIndex = 20;
            this.spinDrawtime.ToolTip = "Time in seconds after which to terminate drawing";
            // 
            // spinCrosshairThickness
            // 
            this.tablePanel3.SetColumn(this.spinCrosshairThickness, 1);
            this.spinCrosshairThickness.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinCrosshairThickness.Location = new System.Drawing.Point(120, 172);
            this.spinCrosshairThickness.Name = "spinCrosshairThickness";
            this.spinCrosshairThickness.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinCrosshairThickness.Properties.MaxValue = new decimal(new int[] {
            50,
            0,
            0,
            0});
            this.tablePanel3.SetRow(this.spinCrosshairThickness, 7);
            this.spinCrosshairThickness.Size = new System.Drawing.Size(369, 20);
            this.spinCrosshairThickness.TabIndex = 19;
            this.spinCrosshairThickness.ToolTip = "Thickness of crosshair";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.tablePanel3.SetColumn(this.label1, 0);
            this.label1.Location = new System.Drawing.Point(3, 6);
            this.label1.Name = "label1";
            this.tablePanel3.SetRow(this.label1, 0);
            this.label1.Size = new System.Drawing.Size(101, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Background Colour:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label15
            // 
            this.label15.AutoSize = true;
            this.tablePanel3.SetColumn(this.label15, 0);
            this.label15.Location = new System.Drawing.Point(3, 175);
            this.label15.Name = "label15";
            this.tablePanel3.SetRow(this.label15, 7);
            this.label15.Size = new System.Drawing.Size(103, 13);
            this.label15.TabIndex = 12;
            this.label15.Text = "Crosshair thickness:";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDrawingTime
            // 
            this.lblDrawingTime.AutoSize = true;
            this.tablePanel3.SetColumn(this.lblDrawingTime, 0);
            this.lblDrawingTime.Location = new System.Drawing.Point(3, 201);
            this.lblDrawingTime.Name = "lblDrawingTime";
            this.tablePanel3.SetRow(this.lblDrawingTime, 8);
            this.lblDrawingTime.Size = new System.Drawing.Size(96, 13);
            this.lblDrawingTime.TabIndex = 16;
            this.lblDrawingTime.Text = "Draw time limit (s):";
            this.lblDrawingTime.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cpBackColour
            // 
            this.tablePanel3.SetColumn(this.cpBackColour, 1);
            this.cpBackColour.EditValue = System.Drawing.Color.Empty;
            this.cpBackColour.Location = new System.Drawing.Point(120, 3);
            this.cpBackColour.Name = "cpBackColour";
            this.cpBackColour.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cpBackColour.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.cpBackColour.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.tablePanel3.SetRow(this.cpBackColour, 0);
            this.cpBackColour.Size = new System.Drawing.Size(369, 20);
            this.cpBackColour.TabIndex = 14;
            // 
            // cpCrossHairColour
            // 
            this.tablePanel3.SetColumn(this.cpCrossHairColour, 1);
            this.cpCrossHairColour.EditValue = System.Drawing.Color.Empty;
            this.cpCrossHairColour.Location = new System.Drawing.Point(120, 123);
            this.cpCrossHairColour.Name = "cpCrossHairColour";
            this.cpCrossHairColour.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cpCrossHairColour.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.cpCrossHairColour.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.tablePanel3.SetRow(this.cpCrossHairColour, 5);
            this.cpCrossHairColour.Size = new System.Drawing.Size(369, 20);
            this.cpCrossHairColour.TabIndex = 15;
            // 
            // label14
            // 
            this.label14.AutoSize = true;
            this.tablePanel3.SetColumn(this.label14, 0);
            this.label14.Location = new System.Drawing.Point(3, 126);
            this.label14.Name = "label14";
            this.tablePanel3.SetRow(this.label14, 5);
            this.label14.Size = new System.Drawing.Size(88, 13);
            this.label14.TabIndex = 10;
            this.label14.Text = "Crosshair colour:";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkFlipIfSameAsBG
            // 
            this.chkFlipIfSameAsBG.AutoSize = true;
            this.tablePanel3.SetColumn(this.chkFlipIfSameAsBG, 2);
            this.chkFlipIfSameAsBG.Location = new System.Drawing.Point(495, 4);
            this.chkFlipIfSameAsBG.Name = "chkFlipIfSameAsBG";
            this.tablePanel3.SetRow(this.chkFlipIfSameAsBG, 0);
            this.chkFlipIfSameAsBG.Size = new System.Drawing.Size(180, 17);
            this.chkFlipIfSameAsBG.TabIndex = 18;
            this.chkFlipIfSameAsBG.Text = "Flip colours same as background";
            this.ttMain.SetToolTip(this.chkFlipIfSameAsBG, "Flip colour of element if same as background");
            this.chkFlipIfSameAsBG.UseVisualStyleBackColor = true;
            // 
            // chkCrosshair
            // 
            this.chkCrosshair.AutoSize = true;
            this.tablePanel3.SetColumn(this.chkCrosshair, 1);
            this.chkCrosshair.Location = new System.Drawing.Point(120, 103);
            this.chkCrosshair.Name = "chkCrosshair";
            this.tablePanel3.SetRow(this.chkCrosshair, 4);
            this.chkCrosshair.Size = new System.Drawing.Size(15, 14);
            this.chkCrosshair.TabIndex = 9;
            this.ttMain.SetToolTip(this.chkCrosshair, "Show crosshair in this scene");
            this.chkCrosshair.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.tablePanel3.SetColumn(this.label2, 0);
            this.label2.Location = new System.Drawing.Point(3, 29);
            this.label2.Name = "label2";
            this.tablePanel3.SetRow(this.label2, 1);
            this.label2.Size = new System.Drawing.Size(64, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Show Axes:";
            this.label2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.tablePanel3.SetColumn(this.label13, 0);
            this.label13.Location = new System.Drawing.Point(3, 103);
            this.label13.Name = "label13";
            this.tablePanel3.SetRow(this.label13, 4);
            this.label13.Size = new System.Drawing.Size(85, 13);
            this.label13.TabIndex = 8;
            this.label13.Text = "Show Crosshair:";
            this.label13.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkShowAxes
            // 
            this.chkShowAxes.AutoSize = true;
            this.tablePanel3.SetColumn(this.chkShowAxes, 1);
            this.chkShowAxes.Location = new System.Drawing.Point(120, 29);
            this.chkShowAxes.Name = "chkShowAxes";
            this.tablePanel3.SetRow(this.chkShowAxes, 1);
            this.chkShowAxes.Size = new System.Drawing.Size(15, 14);
            this.chkShowAxes.TabIndex = 3;
            this.ttMain.SetToolTip(this.chkShowAxes, "Show the X,Y,Z axes in bottom left hand corner of display");
            this.chkShowAxes.UseVisualStyleBackColor = true;
            // 
            // cbFillMode
            // 
            this.tablePanel3.SetColumn(this.cbFillMode, 1);
            this.cbFillMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbFillMode.FormattingEnabled = true;
            this.cbFillMode.Items.AddRange(new object[] {
            "Solid",
            "Wireframe",
            "Point"});
            this.cbFillMode.Location = new System.Drawing.Point(120, 76);
            this.cbFillMode.Name = "cbFillMode";
            this.tablePanel3.SetRow(this.cbFillMode, 3);
            this.cbFillMode.Size = new System.Drawing.Size(369, 21);
            this.cbFillMode.TabIndex = 7;
            this.ttMain.SetToolTip(this.cbFillMode, "How surfaces are drawn");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.tablePanel3.SetColumn(this.label3, 0);
            this.label3.Location = new System.Drawing.Point(3, 53);
            this.label3.Name = "label3";
            this.tablePanel3.SetRow(this.label3, 2);
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Renderer:";
            this.label3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.tablePanel3.SetColumn(this.label4, 0);
            this.label4.Location = new System.Drawing.Point(3, 80);
            this.label4.Name = "label4";
            this.tablePanel3.SetRow(this.label4, 3);
            this.label4.Size = new System.Drawing.Size(52, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Fill mode:";
            this.label4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbRenderer
            // 
            this.tablePanel3.SetColumn(this.cbRenderer, 1);
            this.cbRenderer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbRenderer.FormattingEnabled = true;
            this.cbRenderer.Items.AddRange(new object[] {
            "OpenGL",
            "GDIPlus",
            "DirectX"});
            this.cbRenderer.Location = new System.Drawing.Point(120, 49);
            this.cbRenderer.Name = "cbRenderer";
            this.tablePanel3.SetRow(this.cbRenderer, 2);
            this.cbRenderer.Size = new System.Drawing.Size(369, 21);
            this.cbRenderer.TabIndex = 5;
            this.ttMain.SetToolTip(this.cbRenderer, "The renderer for display.\r\nUse GDIPlus for GIS work or high speed 3D rendering\r\nDirectX" +
                    " or OpenGL for realistic 3D rendering (Not full supported at present)\r\n");
            // 
            // tpProjection
            // 
            this.tpProjection.Controls.Add(this.projMain);
            this.tpProjection.Name = "tpProjection";
            this.tpProjection.Padding = new System.Windows.Forms.Padding(3);
            this.tpProjection.Size = new System.Drawing.Size(684, 587);
            this.tpProjection.Text = "Projection";
            // 
            // projMain
            // 
            this.projMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.projMain.Location = new System.Drawing.Point(3, 3);
            this.projMain.Margin = new System.Windows.Forms.Padding(6);
            this.projMain.Name = "projMain";
            this.projMain.ProjectionWKT = "";
            this.projMain.Size = new System.Drawing.Size(678, 581);
            this.projMain.SRID = 0;
            this.projMain.TabIndex = 1;
            // 
            // tpPerspective
            // 
            this.tpPerspective.Controls.Add(this.tablePanel4);
            this.tpPerspective.Name = "tpPerspective";
            this.tpPerspective.Padding = new System.Windows.Forms.Padding(3);
            this.tpPerspective.Size = new System.Drawing.Size(684, 587);
            this.tpPerspective.Text = "Perspective";
            // 
            // tablePanel4
            // 
            this.tablePanel4.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 5F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 55F)});
            this.tablePanel4.Controls.Add(this.spinViewDistance);
            this.tablePanel4.Controls.Add(this.spinViewDepth);
            this.tablePanel4.Controls.Add(this.label5);
            this.tablePanel4.Controls.Add(this.label6);
            this.tablePanel4.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanel4.Location = new System.Drawing.Point(3, 3);
            this.tablePanel4.Name = "tablePanel4";
            this.tablePanel4.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
            this.tablePanel4.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tablePanel4.Size = new System.Drawing.Size(678, 581);
            this.tablePanel4.TabIndex = 1;
            // 
            // spinViewDistance
            // 
            this.tablePanel4.SetColumn(this.spinViewDistance, 1);
            this.spinViewDistance.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinViewDistance.Location = new System.Drawing.Point(23, 23);
            this.spinViewDistance.Name = "spinViewDistance";
            this.spinViewDistance.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinViewDistance.Properties.DisplayFormat.FormatString = "0.000";
            this.spinViewDistance.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinViewDistance.Properties.MaxValue = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.tablePanel4.SetRow(this.spinViewDistance, 1);
            this.spinViewDistance.Size = new System.Drawing.Size(100, 20);
            this.spinViewDistance.TabIndex = 4;
            this.spinViewDistance.ToolTip = "How far the viewplane is from the camera. 0 for orthogonal projection";
            // 
            // spinViewDepth
            // 
            this.tablePanel4.SetColumn(this.spinViewDepth, 1);
            this.spinViewDepth.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinViewDepth.Location = new System.Drawing.Point(23, 3);
            this.spinViewDepth.Name = "spinViewDepth";
            this.spinViewDepth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinViewDepth.Properties.DisplayFormat.FormatString = "0.000";
            this.spinViewDepth.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinViewDepth.Properties.MaxValue = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.tablePanel4.SetRow(this.spinViewDepth, 0);
            this.spinViewDepth.Size = new System.Drawing.Size(100, 20);
            this.spinViewDepth.TabIndex = 3;
            this.spinViewDepth.ToolTip = "How deep into the view is data visible";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.tablePanel4.SetColumn(this.label5, 0);
            this.label5.Location = new System.Drawing.Point(3, 0);
            this.label5.Name = "label5";
            this.tablePanel4.SetRow(this.label5, 0);
            this.label5.Size = new System.Drawing.Size(14, 20);
            this.label5.TabIndex = 0;
            this.label5.Text = "View Depth:";
            this.label5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.tablePanel4.SetColumn(this.label6, 0);
            this.label6.Location = new System.Drawing.Point(3, 20);
            this.label6.Name = "label6";
            this.tablePanel4.SetRow(this.label6, 1);
            this.label6.Size = new System.Drawing.Size(13, 20);
            this.label6.TabIndex = 2;
            this.label6.Text = "Perspective:";
            this.label6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tpPerformance
            // 
            this.tpPerformance.Controls.Add(this.tablePanel2);
            this.tpPerformance.Name = "tpPerformance";
            this.tpPerformance.Padding = new System.Windows.Forms.Padding(3);
            this.tpPerformance.Size = new System.Drawing.Size(684, 587);
            this.tpPerformance.Text = "Performance";
            // 
            // tablePanel2
            // 
            this.tablePanel2.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 5F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 34.56F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 70.44F)});
            this.tablePanel2.Controls.Add(this.spinMaxStaticShapeFileSize);
            this.tablePanel2.Controls.Add(this.spinMaxImages);
            this.tablePanel2.Controls.Add(this.spinMaxAnnotations);
            this.tablePanel2.Controls.Add(this.spinMaxGeometriesPerArea);
            this.tablePanel2.Controls.Add(this.spinDynamicLoadFactor);
            this.tablePanel2.Controls.Add(this.label7);
            this.tablePanel2.Controls.Add(this.label12);
            this.tablePanel2.Controls.Add(this.chkBgLayerLoad);
            this.tablePanel2.Controls.Add(this.label9);
            this.tablePanel2.Controls.Add(this.label8);
            this.tablePanel2.Controls.Add(this.label11);
            this.tablePanel2.Controls.Add(this.label17);
            this.tablePanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanel2.Location = new System.Drawing.Point(3, 3);
            this.tablePanel2.Name = "tablePanel2";
            this.tablePanel2.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
            this.tablePanel2.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tablePanel2.Size = new System.Drawing.Size(678, 581);
            this.tablePanel2.TabIndex = 1;
            // 
            // spinMaxStaticShapeFileSize
            // 
            this.tablePanel2.SetColumn(this.spinMaxStaticShapeFileSize, 1);
            this.spinMaxStaticShapeFileSize.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinMaxStaticShapeFileSize.Location = new System.Drawing.Point(23, 103);
            this.spinMaxStaticShapeFileSize.Name = "spinMaxStaticShapeFileSize";
            this.spinMaxStaticShapeFileSize.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinMaxStaticShapeFileSize.Properties.MaxValue = new decimal(new int[] {
            -589934592,
            1,
            0,
            0});
            this.tablePanel2.SetRow(this.spinMaxStaticShapeFileSize, 5);
            this.spinMaxStaticShapeFileSize.Size = new System.Drawing.Size(211, 20);
            this.spinMaxStaticShapeFileSize.TabIndex = 15;
            this.spinMaxStaticShapeFileSize.ToolTip = "Size of shape files after they are loaded automatically with dynamic loading";
            // 
            // spinMaxImages
            // 
            this.tablePanel2.SetColumn(this.spinMaxImages, 1);
            this.spinMaxImages.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinMaxImages.Location = new System.Drawing.Point(23, 83);
            this.spinMaxImages.Name = "spinMaxImages";
            this.spinMaxImages.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinMaxImages.Properties.MaxValue = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.tablePanel2.SetRow(this.spinMaxImages, 4);
            this.spinMaxImages.Size = new System.Drawing.Size(211, 20);
            this.spinMaxImages.TabIndex = 14;
            this.spinMaxImages.ToolTip = "Maximum number of images to display on the screen";
            // 
            // spinMaxAnnotations
            // 
            this.tablePanel2.SetColumn(this.spinMaxAnnotations, 1);
            this.spinMaxAnnotations.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinMaxAnnotations.Location = new System.Drawing.Point(23, 63);
            this.spinMaxAnnotations.Name = "spinMaxAnnotations";
            this.spinMaxAnnotations.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinMaxAnnotations.Properties.MaxValue = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.tablePanel2.SetRow(this.spinMaxAnnotations, 3);
            this.spinMaxAnnotations.Size = new System.Drawing.Size(211, 20);
            this.spinMaxAnnotations.TabIndex = 13;
            this.spinMaxAnnotations.ToolTip = "Maximum number of text labels to display on the screen";
            // 
            // spinMaxGeometriesPerArea
            // 
            this.tablePanel2.SetColumn(this.spinMaxGeometriesPerArea, 1);
            this.spinMaxGeometriesPerArea.EditValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.spinMaxGeometriesPerArea.Location = new System.Drawing.Point(23, 23);
            this.spinMaxGeometriesPerArea.Name = "spinMaxGeometriesPerArea";
            this.spinMaxGeometriesPerArea.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinMaxGeometriesPerArea.Properties.MaxValue = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.spinMaxGeometriesPerArea.Properties.MinValue = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.tablePanel2.SetRow(this.spinMaxGeometriesPerArea, 1);
            this.spinMaxGeometriesPerArea.Size = new System.Drawing.Size(211, 20);
            this.spinMaxGeometriesPerArea.TabIndex = 12;
            this.spinMaxGeometriesPerArea.ToolTip = "Maximum number of geometries per indexed area. Used to allow displaying data with " +
                    "huge amounts of geometries in areas successfully";
            // 
            // spinDynamicLoadFactor
            // 
            this.tablePanel2.SetColumn(this.spinDynamicLoadFactor, 1);
            this.spinDynamicLoadFactor.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinDynamicLoadFactor.Location = new System.Drawing.Point(23, 43);
            this.spinDynamicLoadFactor.Name = "spinDynamicLoadFactor";
            this.spinDynamicLoadFactor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinDynamicLoadFactor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinDynamicLoadFactor.Properties.DisplayFormat.FormatString = "0.00";
            this.spinDynamicLoadFactor.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinDynamicLoadFactor.Properties.MaxValue = new decimal(new int[] {
            4,
            0,
            0,
            0});
            this.tablePanel2.SetRow(this.spinDynamicLoadFactor, 2);
            this.spinDynamicLoadFactor.Size = new System.Drawing.Size(211, 20);
            this.spinDynamicLoadFactor.TabIndex = 11;
            this.spinDynamicLoadFactor.ToolTip = "Amount extra to load around current screen to make panning smoother in dynamic lo" +
                    "ad mode";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.tablePanel2.SetColumn(this.label7, 0);
            this.label7.Location = new System.Drawing.Point(3, 0);
            this.label7.Name = "label7";
            this.tablePanel2.SetRow(this.label7, 0);
            this.label7.Size = new System.Drawing.Size(14, 20);
            this.label7.TabIndex = 0;
            this.label7.Text = "Use background layer loading:";
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.tablePanel2.SetColumn(this.label12, 0);
            this.label12.Location = new System.Drawing.Point(3, 80);
            this.label12.Name = "label12";
            this.tablePanel2.SetRow(this.label12, 4);
            this.label12.Size = new System.Drawing.Size(14, 20);
            this.label12.TabIndex = 8;
            this.label12.Text = "Maximum images on display:";
            this.label12.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkBgLayerLoad
            // 
            this.chkBgLayerLoad.AutoSize = true;
            this.tablePanel2.SetColumn(this.chkBgLayerLoad, 1);
            this.chkBgLayerLoad.Location = new System.Drawing.Point(23, 3);
            this.chkBgLayerLoad.Name = "chkBgLayerLoad";
            this.tablePanel2.SetRow(this.chkBgLayerLoad, 0);
            this.chkBgLayerLoad.Size = new System.Drawing.Size(15, 14);
            this.chkBgLayerLoad.TabIndex = 1;
            this.ttMain.SetToolTip(this.chkBgLayerLoad, "Load layer data in the background. Recommended in most cases");
            this.chkBgLayerLoad.UseVisualStyleBackColor = true;
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.tablePanel2.SetColumn(this.label9, 0);
            this.label9.Location = new System.Drawing.Point(3, 20);
            this.label9.Name = "label9";
            this.tablePanel2.SetRow(this.label9, 1);
            this.label9.Size = new System.Drawing.Size(14, 20);
            this.label9.TabIndex = 4;
            this.label9.Text = "Maximum geometries per area:";
            this.label9.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.tablePanel2.SetColumn(this.label8, 0);
            this.label8.Location = new System.Drawing.Point(3, 40);
            this.label8.Name = "label8";
            this.tablePanel2.SetRow(this.label8, 2);
            this.label8.Size = new System.Drawing.Size(14, 20);
            this.label8.TabIndex = 2;
            this.label8.Text = "Dynamic load factor:";
            this.label8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.tablePanel2.SetColumn(this.label11, 0);
            this.label11.Location = new System.Drawing.Point(3, 60);
            this.label11.Name = "label11";
            this.tablePanel2.SetRow(this.label11, 3);
            this.label11.Size = new System.Drawing.Size(14, 20);
            this.label11.TabIndex = 6;
            this.label11.Text = "Maximum annotations on display:";
            this.label11.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label17
            // 
            this.label17.AutoSize = true;
            this.tablePanel2.SetColumn(this.label17, 0);
            this.label17.Location = new System.Drawing.Point(3, 100);
            this.label17.Name = "label17";
            this.tablePanel2.SetRow(this.label17, 5);
            this.label17.Size = new System.Drawing.Size(14, 20);
            this.label17.TabIndex = 10;
            this.label17.Text = "Maximum static load shape file size (bytes):";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tpEditing
            // 
            this.tpEditing.Controls.Add(this.tablePanel1);
            this.tpEditing.Name = "tpEditing";
            this.tpEditing.Padding = new System.Windows.Forms.Padding(3);
            this.tpEditing.Size = new System.Drawing.Size(684, 587);
            this.tpEditing.Text = "Editing";
            // 
            // tablePanel1
            // 
            this.tablePanel1.AutoScroll = true;
            this.tablePanel1.AutoSize = true;
            this.tablePanel1.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tablePanel1.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 22.64F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 37.36F)});
            this.tablePanel1.Controls.Add(this.spinSnapResolution);
            this.tablePanel1.Controls.Add(this.label26);
            this.tablePanel1.Controls.Add(this.spinDrawingVerticalTolerance);
            this.tablePanel1.Controls.Add(this.spinSnapDepth);
            this.tablePanel1.Controls.Add(this.spinHookResolution);
            this.tablePanel1.Controls.Add(this.spinActiveDepth);
            this.tablePanel1.Controls.Add(this.label24);
            this.tablePanel1.Controls.Add(this.label10);
            this.tablePanel1.Controls.Add(this.label23);
            this.tablePanel1.Controls.Add(this.label21);
            this.tablePanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanel1.Location = new System.Drawing.Point(3, 3);
            this.tablePanel1.Name = "tablePanel1";
            this.tablePanel1.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
            this.tablePanel1.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tablePanel1.Size = new System.Drawing.Size(678, 581);
            this.tablePanel1.TabIndex = 0;
            // 
            // spinSnapResolution
            // 
            this.tablePanel1.SetColumn(this.spinSnapResolution, 1);
            this.spinSnapResolution.EditValue = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.spinSnapResolution.Location = new System.Drawing.Point(23, 43);
            this.spinSnapResolution.Name = "spinSnapResolution";
            this.spinSnapResolution.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinSnapResolution.Properties.MaxValue = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.tablePanel1.SetRow(this.spinSnapResolution, 2);
            this.spinSnapResolution.Size = new System.Drawing.Size(51, 20);
            this.spinSnapResolution.TabIndex = 5;
            // 
            // label26
            // 
            this.label26.AutoSize = true;
            this.tablePanel1.SetColumn(this.label26, 0);
            this.label26.Location = new System.Drawing.Point(3, 40);
            this.label26.Name = "label26";
            this.tablePanel1.SetRow(this.label26, 2);
            this.label26.Size = new System.Drawing.Size(13, 20);
            this.label26.TabIndex = 4;
            this.label26.Text = "Snap resolution:";
            // 
            // spinDrawingVerticalTolerance
            // 
            this.tablePanel1.SetColumn(this.spinDrawingVerticalTolerance, 1);
            this.spinDrawingVerticalTolerance.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinDrawingVerticalTolerance.Location = new System.Drawing.Point(23, 83);
            this.spinDrawingVerticalTolerance.Name = "spinDrawingVerticalTolerance";
            this.spinDrawingVerticalTolerance.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinDrawingVerticalTolerance.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinDrawingVerticalTolerance.Properties.DisplayFormat.FormatString = "0.00";
            this.spinDrawingVerticalTolerance.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinDrawingVerticalTolerance.Properties.MaxValue = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.tablePanel1.SetRow(this.spinDrawingVerticalTolerance, 4);
            this.spinDrawingVerticalTolerance.Size = new System.Drawing.Size(110, 20);
            this.spinDrawingVerticalTolerance.TabIndex = 9;
            this.spinDrawingVerticalTolerance.ToolTip = "Maximum difference in vertical distance between drawn vertices before an error is" +
                    " displayed";
            // 
            // spinSnapDepth
            // 
            this.tablePanel1.SetColumn(this.spinSnapDepth, 1);
            this.spinSnapDepth.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinSnapDepth.Location = new System.Drawing.Point(23, 63);
            this.spinSnapDepth.Name = "spinSnapDepth";
            this.spinSnapDepth.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinSnapDepth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinSnapDepth.Properties.DisplayFormat.FormatString = "0.00";
            this.spinSnapDepth.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinSnapDepth.Properties.MaxValue = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.tablePanel1.SetRow(this.spinSnapDepth, 3);
            this.spinSnapDepth.Size = new System.Drawing.Size(110, 20);
            this.spinSnapDepth.TabIndex = 7;
            this.spinSnapDepth.ToolTip = "Maximum depth from viewplane that items will be snapped to";
            // 
            // spinHookResolution
            // 
            this.tablePanel1.SetColumn(this.spinHookResolution, 1);
            this.spinHookResolution.EditValue = new decimal(new int[] {
            3,
            0,
            0,
            0});
            this.spinHookResolution.Location = new System.Drawing.Point(23, 23);
            this.spinHookResolution.Name = "spinHookResolution";
            this.spinHookResolution.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinHookResolution.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinHookResolution.Properties.IsFloatValue = false;
            this.spinHookResolution.Properties.MaskSettings.Set("mask", "N00");
            this.spinHookResolution.Properties.MaxValue = new decimal(new int[] {
            32,
            0,
            0,
            0});
            this.tablePanel1.SetRow(this.spinHookResolution, 1);
            this.spinHookResolution.Size = new System.Drawing.Size(51, 20);
            this.spinHookResolution.TabIndex = 3;
            this.spinHookResolution.ToolTip = "Selecting resolution in pixels. Increase this value to make it easier to select " +
                    "items. Make it smaller to select more precisely";
            // 
            // spinActiveDepth
            // 
            this.tablePanel1.SetColumn(this.spinActiveDepth, 1);
            this.spinActiveDepth.EditValue = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.spinActiveDepth.Location = new System.Drawing.Point(23, 3);
            this.spinActiveDepth.Name = "spinActiveDepth";
            this.spinActiveDepth.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinActiveDepth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinActiveDepth.Properties.DisplayFormat.FormatString = "0.00";
            this.spinActiveDepth.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinActiveDepth.Properties.MaxValue = new decimal(new int[] {
            10000000,
            0,
            0,
            0});
            this.tablePanel1.SetRow(this.spinActiveDepth, 0);
            this.spinActiveDepth.Size = new System.Drawing.Size(110, 20);
            this.spinActiveDepth.TabIndex = 1;
            this.spinActiveDepth.ToolTip = "Depth below viewplane at which drawing occurs";
            // 
            // label24
            // 
            this.label24.AutoSize = true;
            this.tablePanel1.SetColumn(this.label24, 0);
            this.label24.Location = new System.Drawing.Point(3, 80);
            this.label24.Name = "label24";
            this.tablePanel1.SetRow(this.label24, 4);
            this.label24.Size = new System.Drawing.Size(13, 20);
            this.label24.TabIndex = 8;
            this.label24.Text = "Vertical tolerance:";
            this.label24.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.tablePanel1.SetColumn(this.label10, 0);
            this.label10.Location = new System.Drawing.Point(3, 0);
            this.label10.Name = "label10";
            this.tablePanel1.SetRow(this.label10, 0);
            this.label10.Size = new System.Drawing.Size(14, 20);
            this.label10.TabIndex = 0;
            this.label10.Text = "Active depth:";
            this.label10.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.tablePanel1.SetColumn(this.label23, 0);
            this.label23.Location = new System.Drawing.Point(3, 60);
            this.label23.Name = "label23";
            this.tablePanel1.SetRow(this.label23, 3);
            this.label23.Size = new System.Drawing.Size(13, 20);
            this.label23.TabIndex = 6;
            this.label23.Text = "Snapping depth:";
            this.label23.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.tablePanel1.SetColumn(this.label21, 0);
            this.label21.Location = new System.Drawing.Point(3, 20);
            this.label21.Name = "label21";
            this.tablePanel1.SetRow(this.label21, 1);
            this.label21.Size = new System.Drawing.Size(13, 20);
            this.label21.TabIndex = 2;
            this.label21.Text = "Selecting resolution:";
            this.label21.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tpGrid
            // 
            this.tpGrid.Controls.Add(this.splitContainerControl1);
            this.tpGrid.Controls.Add(this.tablePanel7);
            this.tpGrid.Name = "tpGrid";
            this.tpGrid.Size = new System.Drawing.Size(684, 587);
            this.tpGrid.Text = "Coordinate Grid";
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 94);
            this.splitContainerControl1.Name = "splitContainerControl1";
            this.splitContainerControl1.Panel1.Controls.Add(this.pgGrid);
            this.splitContainerControl1.Panel1.Text = "Panel1";
            this.splitContainerControl1.Panel2.Controls.Add(this.pgDesc);
            this.splitContainerControl1.Panel2.Text = "Panel2";
            this.splitContainerControl1.Size = new System.Drawing.Size(684, 493);
            this.splitContainerControl1.SplitterPosition = 56;
            this.splitContainerControl1.TabIndex = 12;
            // 
            // pgGrid
            // 
            this.pgGrid.BandsInterval = 1;
            this.pgGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.pgGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgGrid.Location = new System.Drawing.Point(0, 0);
            this.pgGrid.Name = "pgGrid";
            this.pgGrid.OptionsBehavior.ResizeRowHeaders = false;
            this.pgGrid.OptionsView.AllowReadOnlyRowAppearance = DevExpress.Utils.DefaultBoolean.True;
            this.pgGrid.OptionsView.FixedLineWidth = 1;
            this.pgGrid.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.pgGrid.ShowButtonMode = DevExpress.XtraVerticalGrid.ShowButtonModeEnum.ShowAlways;
            this.pgGrid.Size = new System.Drawing.Size(684, 427);
            this.pgGrid.TabIndex = 0;
            // 
            // pgDesc
            // 
            this.pgDesc.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.pgDesc.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgDesc.Location = new System.Drawing.Point(0, 0);
            this.pgDesc.Name = "pgDesc";
            this.pgDesc.PropertyGrid = this.pgGrid;
            this.pgDesc.Size = new System.Drawing.Size(684, 56);
            this.pgDesc.TabIndex = 0;
            this.pgDesc.TabStop = false;
            // 
            // tablePanel7
            // 
            this.tablePanel7.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 55F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 55F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 50F)});
            this.tablePanel7.Controls.Add(this.spinGridHeight);
            this.tablePanel7.Controls.Add(this.spinGridWidth);
            this.tablePanel7.Controls.Add(this.cmdSetGridToScene);
            this.tablePanel7.Controls.Add(this.label19);
            this.tablePanel7.Controls.Add(this.label20);
            this.tablePanel7.Controls.Add(this.chkCoordinateGrid);
            this.tablePanel7.Controls.Add(this.label18);
            this.tablePanel7.Dock = System.Windows.Forms.DockStyle.Top;
            this.tablePanel7.Location = new System.Drawing.Point(0, 0);
            this.tablePanel7.Name = "tablePanel7";
            this.tablePanel7.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
            this.tablePanel7.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tablePanel7.Size = new System.Drawing.Size(684, 94);
            this.tablePanel7.TabIndex = 11;
            // 
            // spinGridHeight
            // 
            this.tablePanel7.SetColumn(this.spinGridHeight, 1);
            this.spinGridHeight.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.spinGridHeight.Location = new System.Drawing.Point(238, 51);
            this.spinGridHeight.Name = "spinGridHeight";
            this.spinGridHeight.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinGridHeight.Properties.DisplayFormat.FormatString = "0.000";
            this.spinGridHeight.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinGridHeight.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.spinGridHeight.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.spinGridHeight.Properties.ReadOnly = true;
            this.tablePanel7.SetRow(this.spinGridHeight, 2);
            this.spinGridHeight.Size = new System.Drawing.Size(229, 20);
            this.spinGridHeight.TabIndex = 11;
            // 
            // spinGridWidth
            // 
            this.tablePanel7.SetColumn(this.spinGridWidth, 1);
            this.spinGridWidth.EditValue = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.spinGridWidth.Location = new System.Drawing.Point(238, 24);
            this.spinGridWidth.Name = "spinGridWidth";
            this.spinGridWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinGridWidth.Properties.DisplayFormat.FormatString = "0.000";
            this.spinGridWidth.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinGridWidth.Properties.MaxValue = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.spinGridWidth.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            196608});
            this.spinGridWidth.Properties.ReadOnly = true;
            this.tablePanel7.SetRow(this.spinGridWidth, 1);
            this.spinGridWidth.Size = new System.Drawing.Size(229, 20);
            this.spinGridWidth.TabIndex = 10;
            // 
            // cmdSetGridToScene
            // 
            this.cmdSetGridToScene.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.cmdSetGridToScene.AutoSize = true;
            this.tablePanel7.SetColumn(this.cmdSetGridToScene, 2);
            this.cmdSetGridToScene.Location = new System.Drawing.Point(473, 23);
            this.cmdSetGridToScene.Name = "cmdSetGridToScene";
            this.tablePanel7.SetRow(this.cmdSetGridToScene, 1);
            this.cmdSetGridToScene.Size = new System.Drawing.Size(99, 22);
            this.cmdSetGridToScene.TabIndex = 9;
            this.cmdSetGridToScene.Text = "Set to current view";
            this.ttMain.SetToolTip(this.cmdSetGridToScene, "Set the grid to be oriented to the current view with the width and height of cells" +
                    " specified");
            this.cmdSetGridToScene.Click += new System.EventHandler(this.cmdSetGridToScene_Click);
            // 
            // label19
            // 
            this.label19.AutoSize = true;
            this.tablePanel7.SetColumn(this.label19, 0);
            this.label19.Location = new System.Drawing.Point(3, 27);
            this.label19.Name = "label19";
            this.tablePanel7.SetRow(this.label19, 1);
            this.label19.Size = new System.Drawing.Size(39, 13);
            this.label19.TabIndex = 5;
            this.label19.Text = "Width:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label20
            // 
            this.label20.AutoSize = true;
            this.tablePanel7.SetColumn(this.label20, 0);
            this.label20.Location = new System.Drawing.Point(3, 54);
            this.label20.Name = "label20";
            this.tablePanel7.SetRow(this.label20, 2);
            this.label20.Size = new System.Drawing.Size(42, 13);
            this.label20.TabIndex = 7;
            this.label20.Text = "Height:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkCoordinateGrid
            // 
            this.chkCoordinateGrid.AutoSize = true;
            this.tablePanel7.SetColumn(this.chkCoordinateGrid, 1);
            this.chkCoordinateGrid.Location = new System.Drawing.Point(238, 3);
            this.chkCoordinateGrid.Name = "chkCoordinateGrid";
            this.tablePanel7.SetRow(this.chkCoordinateGrid, 0);
            this.chkCoordinateGrid.Size = new System.Drawing.Size(15, 14);
            this.chkCoordinateGrid.TabIndex = 1;
            this.ttMain.SetToolTip(this.chkCoordinateGrid, "Load layer data in the background. Recommended in most cases");
            this.chkCoordinateGrid.UseVisualStyleBackColor = true;
            // 
            // label18
            // 
            this.label18.AutoSize = true;
            this.tablePanel7.SetColumn(this.label18, 0);
            this.label18.Location = new System.Drawing.Point(3, 3);
            this.label18.Name = "label18";
            this.tablePanel7.SetRow(this.label18, 0);
            this.label18.Size = new System.Drawing.Size(115, 13);
            this.label18.TabIndex = 0;
            this.label18.Text = "Show Coordinate Grid:";
            // 
            // tpSceneTips
            // 
            this.tpSceneTips.Controls.Add(this.tablePanel6);
            this.tpSceneTips.Name = "tpSceneTips";
            this.tpSceneTips.Size = new System.Drawing.Size(684, 587);
            this.tpSceneTips.Text = "Scene Tips";
            // 
            // tablePanel6
            // 
            this.tablePanel6.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 5F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 55F)});
            this.tablePanel6.Controls.Add(this.spinTipShowDelay);
            this.tablePanel6.Controls.Add(this.label16);
            this.tablePanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanel6.Location = new System.Drawing.Point(0, 0);
            this.tablePanel6.Name = "tablePanel6";
            this.tablePanel6.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
            this.tablePanel6.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tablePanel6.Size = new System.Drawing.Size(684, 587);
            this.tablePanel6.TabIndex = 4;
            // 
            // spinTipShowDelay
            // 
            this.tablePanel6.SetColumn(this.spinTipShowDelay, 1);
            this.spinTipShowDelay.EditValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spinTipShowDelay.Location = new System.Drawing.Point(23, 3);
            this.spinTipShowDelay.Name = "spinTipShowDelay";
            this.spinTipShowDelay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinTipShowDelay.Properties.MaxValue = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.spinTipShowDelay.Properties.MinValue = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.tablePanel6.SetRow(this.spinTipShowDelay, 0);
            this.spinTipShowDelay.Size = new System.Drawing.Size(76, 20);
            this.spinTipShowDelay.TabIndex = 2;
            this.spinTipShowDelay.ToolTip = "Delay in milliseconds before showing tooltip, if tooltips are enabled";
            // 
            // label16
            // 
            this.label16.AutoSize = true;
            this.tablePanel6.SetColumn(this.label16, 0);
            this.label16.Location = new System.Drawing.Point(3, 0);
            this.label16.Name = "label16";
            this.tablePanel6.SetRow(this.label16, 0);
            this.label16.Size = new System.Drawing.Size(14, 20);
            this.label16.TabIndex = 1;
            this.label16.Text = "Show delay (ms):";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tpLegend
            // 
            this.tpLegend.Controls.Add(this.tablePanel5);
            this.tpLegend.Name = "tpLegend";
            this.tpLegend.Size = new System.Drawing.Size(684, 587);
            this.tpLegend.Text = "Legend/Scale";
            // 
            // tablePanel5
            // 
            this.tablePanel5.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 50F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 55F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 50F)});
            this.tablePanel5.Controls.Add(this.chkShowScaleBar);
            this.tablePanel5.Controls.Add(this.cbLegndAlign);
            this.tablePanel5.Controls.Add(this.chkShowLegend);
            this.tablePanel5.Controls.Add(this.label22);
            this.tablePanel5.Controls.Add(this.pgLegend);
            this.tablePanel5.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanel5.Location = new System.Drawing.Point(0, 0);
            this.tablePanel5.Name = "tablePanel5";
            this.tablePanel5.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.Absolute, 26F)});
            this.tablePanel5.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tablePanel5.Size = new System.Drawing.Size(684, 587);
            this.tablePanel5.TabIndex = 5;
            // 
            // chkShowScaleBar
            // 
            this.chkShowScaleBar.AutoSize = true;
            this.tablePanel5.SetColumn(this.chkShowScaleBar, 0);
            this.chkShowScaleBar.Location = new System.Drawing.Point(3, 23);
            this.chkShowScaleBar.Name = "chkShowScaleBar";
            this.tablePanel5.SetRow(this.chkShowScaleBar, 1);
            this.chkShowScaleBar.Size = new System.Drawing.Size(14, 14);
            this.chkShowScaleBar.TabIndex = 1;
            this.chkShowScaleBar.Text = "Show Scale Bar";
            this.chkShowScaleBar.UseVisualStyleBackColor = true;
            // 
            // cbLegndAlign
            // 
            this.tablePanel5.SetColumn(this.cbLegndAlign, 2);
            this.cbLegndAlign.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLegndAlign.FormattingEnabled = true;
            this.cbLegndAlign.Location = new System.Drawing.Point(42, 2);
            this.cbLegndAlign.Margin = new System.Windows.Forms.Padding(2);
            this.cbLegndAlign.Name = "cbLegndAlign";
            this.tablePanel5.SetRow(this.cbLegndAlign, 0);
            this.cbLegndAlign.Size = new System.Drawing.Size(154, 21);
            this.cbLegndAlign.TabIndex = 2;
            // 
            // chkShowLegend
            // 
            this.chkShowLegend.AutoSize = true;
            this.tablePanel5.SetColumn(this.chkShowLegend, 0);
            this.chkShowLegend.Location = new System.Drawing.Point(3, 3);
            this.chkShowLegend.Name = "chkShowLegend";
            this.tablePanel5.SetRow(this.chkShowLegend, 0);
            this.chkShowLegend.Size = new System.Drawing.Size(14, 14);
            this.chkShowLegend.TabIndex = 0;
            this.chkShowLegend.Text = "Show Legend";
            this.chkShowLegend.UseVisualStyleBackColor = true;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.tablePanel5.SetColumn(this.label22, 1);
            this.label22.Location = new System.Drawing.Point(22, 0);
            this.label22.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label22.Name = "label22";
            this.tablePanel5.SetRow(this.label22, 0);
            this.label22.Size = new System.Drawing.Size(16, 20);
            this.label22.TabIndex = 3;
            this.label22.Text = "Legend Alignment:";
            this.label22.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pgLegend
            // 
            this.tablePanel5.SetColumn(this.pgLegend, 0);
            this.tablePanel5.SetColumnSpan(this.pgLegend, 3);
            this.pgLegend.Cursor = System.Windows.Forms.Cursors.Default;
            this.pgLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pgLegend.Location = new System.Drawing.Point(3, 43);
            this.pgLegend.Name = "pgLegend";
            this.pgLegend.OptionsView.AllowReadOnlyRowAppearance = DevExpress.Utils.DefaultBoolean.True;
            this.tablePanel5.SetRow(this.pgLegend, 2);
            this.pgLegend.Size = new System.Drawing.Size(678, 541);
            this.pgLegend.TabIndex = 0;
            // 
            // ucSceneProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabMain);
            this.Name = "ucSceneProperties";
            this.Size = new System.Drawing.Size(776, 589);
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.tpDisplay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel3)).EndInit();
            this.tablePanel3.ResumeLayout(false);
            this.tablePanel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numCrosshairRadiusmm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinDrawtime.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinCrosshairThickness.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpBackColour.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpCrossHairColour.Properties)).EndInit();
            this.tpProjection.ResumeLayout(false);
            this.tpPerspective.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel4)).EndInit();
            this.tablePanel4.ResumeLayout(false);
            this.tablePanel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinViewDistance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinViewDepth.Properties)).EndInit();
            this.tpPerformance.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel2)).EndInit();
            this.tablePanel2.ResumeLayout(false);
            this.tablePanel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinMaxStaticShapeFileSize.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinMaxImages.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinMaxAnnotations.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinMaxGeometriesPerArea.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinDynamicLoadFactor.Properties)).EndInit();
            this.tpEditing.ResumeLayout(false);
            this.tpEditing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel1)).EndInit();
            this.tablePanel1.ResumeLayout(false);
            this.tablePanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinSnapResolution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinDrawingVerticalTolerance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinSnapDepth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinHookResolution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinActiveDepth.Properties)).EndInit();
            this.tpGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel1)).EndInit();
            this.splitContainerControl1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel2)).EndInit();
            this.splitContainerControl1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pgGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel7)).EndInit();
            this.tablePanel7.ResumeLayout(false);
            this.tablePanel7.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinGridHeight.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinGridWidth.Properties)).EndInit();
            this.tpSceneTips.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel6)).EndInit();
            this.tablePanel6.ResumeLayout(false);
            this.tablePanel6.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinTipShowDelay.Properties)).EndInit();
            this.tpLegend.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tablePanel5)).EndInit();
            this.tablePanel5.ResumeLayout(false);
            this.tablePanel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pgLegend)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraTab.XtraTabControl tabMain;
        private DevExpress.XtraTab.XtraTabPage tpDisplay;
        private DevExpress.XtraTab.XtraTabPage tpProjection;
        private DevExpress.XtraTab.XtraTabPage tpPerspective;
        private DevExpress.XtraTab.XtraTabPage tpPerformance;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbRenderer;
        private System.Windows.Forms.ComboBox cbFillMode;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkShowAxes;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.CheckBox chkBgLayerLoad;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ToolTip ttMain;
        private DevExpress.XtraTab.XtraTabPage tpEditing;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.CheckBox chkCrosshair;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private DevExpress.XtraTab.XtraTabPage tpGrid;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.CheckBox chkCoordinateGrid;
        private DevExpress.XtraVerticalGrid.PropertyGridControl pgGrid;
        private DevExpress.XtraVerticalGrid.PropertyDescriptionControl pgDesc;
        private DevExpress.XtraTab.XtraTabPage tpSceneTips;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label17;
        private DevExpress.XtraEditors.ColorPickEdit cpBackColour;
        private DevExpress.XtraEditors.ColorPickEdit cpCrossHairColour;
        private System.Windows.Forms.Label lblDrawingTime;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private DevExpress.XtraEditors.SimpleButton cmdSetGridToScene;
        private DevExpress.XtraTab.XtraTabPage tpLegend;
        private System.Windows.Forms.CheckBox chkShowLegend;
        private System.Windows.Forms.CheckBox chkShowScaleBar;
        private ucProjection projMain;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.ComboBox cbLegndAlign;
        private System.Windows.Forms.CheckBox chkFlipIfSameAsBG;
        private DevExpress.XtraVerticalGrid.PropertyGridControl pgLegend;
        private DevExpress.Utils.Layout.TablePanel tablePanel1;
        private DevExpress.XtraEditors.SpinEdit spinDrawingVerticalTolerance;
        private DevExpress.XtraEditors.SpinEdit spinSnapDepth;
        private DevExpress.XtraEditors.SpinEdit spinHookResolution;
        private DevExpress.XtraEditors.SpinEdit spinActiveDepth;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.Label label21;
        private DevExpress.Utils.Layout.TablePanel tablePanel2;
        private DevExpress.XtraEditors.SpinEdit spinMaxGeometriesPerArea;
        private DevExpress.XtraEditors.SpinEdit spinDynamicLoadFactor;
        private DevExpress.XtraEditors.SpinEdit spinMaxStaticShapeFileSize;
        private DevExpress.XtraEditors.SpinEdit spinMaxImages;
        private DevExpress.XtraEditors.SpinEdit spinMaxAnnotations;
        private DevExpress.Utils.Layout.TablePanel tablePanel3;
        private DevExpress.XtraEditors.SpinEdit spinDrawtime;
        private DevExpress.XtraEditors.SpinEdit spinCrosshairThickness;
        private DevExpress.Utils.Layout.TablePanel tablePanel4;
        private DevExpress.XtraEditors.SpinEdit spinViewDistance;
        private DevExpress.XtraEditors.SpinEdit spinViewDepth;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.Utils.Layout.TablePanel tablePanel7;
        private DevExpress.XtraEditors.SpinEdit spinGridHeight;
        private DevExpress.XtraEditors.SpinEdit spinGridWidth;
        private DevExpress.Utils.Layout.TablePanel tablePanel6;
        private DevExpress.XtraEditors.SpinEdit spinTipShowDelay;
        private DevExpress.Utils.Layout.TablePanel tablePanel5;

        private System.Windows.Forms.NumericUpDown numCrosshairRadiusmm;
        private System.Windows.Forms.Label label25;
        private DevExpress.XtraEditors.SpinEdit spinSnapResolution;
        private System.Windows.Forms.Label label26;
    }
}
