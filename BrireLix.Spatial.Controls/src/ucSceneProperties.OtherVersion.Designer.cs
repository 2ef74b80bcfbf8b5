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

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.xtraTabControl1 = new DevExpress.XtraTab.XtraTabControl();
            this.tabPageGeneral = new DevExpress.XtraTab.XtraTabPage();
            this.tablePanelGeneral = new DevExpress.Utils.Layout.TablePanel();
            this.nudCrossHairRadiusmm = new System.Windows.Forms.NumericUpDown();
            this.lblCrossHairRadius = new System.Windows.Forms.Label();
            this.spinEdit_DrawTimeLimit = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditCrossHairPenWidth = new DevExpress.XtraEditors.SpinEdit();
            this.lblBackgroundColour = new System.Windows.Forms.Label();
            this.lblCrosshairPenWidth = new System.Windows.Forms.Label();
            this.lblDrawTimeLimit = new System.Windows.Forms.Label();
            this.colourPickEditBgColour = new DevExpress.XtraEditors.ColorPickEdit();
            this.cpCrosshairPen = new DevExpress.XtraEditors.ColorPickEdit();
            this.lblCrosshairColour = new System.Windows.Forms.Label();
            this.cbxFlipColoursBG = new System.Windows.Forms.CheckBox();
            this.cbDisplayCrossHair = new System.Windows.Forms.CheckBox();
            this.lblShowAxes = new System.Windows.Forms.Label();
            this.lblCrosshair = new System.Windows.Forms.Label();
            this.cbShowAxes = new System.Windows.Forms.CheckBox();
            this.cboFillMode = new System.Windows.Forms.ComboBox();
            this.lblRenderer = new System.Windows.Forms.Label();
            this.lblFillMode = new System.Windows.Forms.Label();
            this.cboRenderer = new System.Windows.Forms.ComboBox();
            this.tabPageProjection = new DevExpress.XtraTab.XtraTabPage();
            this.ucProjection1 = new ucProjection();
            this.tabPageView = new DevExpress.XtraTab.XtraTabPage();
            this.tablePanelView = new DevExpress.Utils.Layout.TablePanel();
            this.spinEditViewDistance = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditViewDepth = new DevExpress.XtraEditors.SpinEdit();
            this.lblViewDepth = new System.Windows.Forms.Label();
            this.lblViewDistance = new System.Windows.Forms.Label();
            this.tabPageLoading = new DevExpress.XtraTab.XtraTabPage();
            this.tablePanelLoading = new DevExpress.Utils.Layout.TablePanel();
            this.spinEditStaticLoadSizeMbTreshold = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditImages = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditAnnotations = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditMaxVisOjbs = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditLoadBufferFactor = new DevExpress.XtraEditors.SpinEdit();
            this.lblBackgroundLoading = new System.Windows.Forms.Label();
            this.lblMaxImages = new System.Windows.Forms.Label();
            this.cbBackgroundLayerLoading = new System.Windows.Forms.CheckBox();
            this.lblMaxGeometries = new System.Windows.Forms.Label();
            this.lblLoadBufferFactor = new System.Windows.Forms.Label();
            this.lblMaxAnnotations = new System.Windows.Forms.Label();
            this.lblStaticLoadSize = new System.Windows.Forms.Label();
            this.tabPageDrawing = new DevExpress.XtraTab.XtraTabPage();
            this.tablePanelDrawing = new DevExpress.Utils.Layout.TablePanel();
            this.spinEditDrawingVerticalTolerance = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditSnapDepth = new DevExpress.XtraEditors.SpinEdit();
            this.nudHookResolution = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditActiveDepth = new DevExpress.XtraEditors.SpinEdit();
            this.lblVerticalTolerance = new System.Windows.Forms.Label();
            this.lblActiveDepth = new System.Windows.Forms.Label();
            this.lblSnapDepth = new System.Windows.Forms.Label();
            this.lblHookResolution = new System.Windows.Forms.Label();
            this.tabPageGrid = new DevExpress.XtraTab.XtraTabPage();
            this.splitContainerControl1 = new DevExpress.XtraEditors.SplitContainerControl();
            this.propertyGrid1 = new DevExpress.XtraVerticalGrid.PropertyGridControl();
            this.propertyDescriptionControl1 = new DevExpress.XtraVerticalGrid.PropertyDescriptionControl();
            this.tablePanelGrid = new DevExpress.Utils.Layout.TablePanel();
            this.spinEditVertSpacing = new DevExpress.XtraEditors.SpinEdit();
            this.spinEditHorizSpacing = new DevExpress.XtraEditors.SpinEdit();
            this.btnDisplayGridSize = new DevExpress.XtraEditors.SimpleButton();
            this.lblHorizSpacing = new System.Windows.Forms.Label();
            this.lblVertSpacing = new System.Windows.Forms.Label();
            this.cbxShowGrid = new System.Windows.Forms.CheckBox();
            this.lblShowGrid = new System.Windows.Forms.Label();
            this.tabPageTooltips = new DevExpress.XtraTab.XtraTabPage();
            this.tablePanelTooltips = new DevExpress.Utils.Layout.TablePanel();
            this.nudTooltipDelay = new DevExpress.XtraEditors.SpinEdit();
            this.lblTooltipDelay = new System.Windows.Forms.Label();
            this.tabPageLegend = new DevExpress.XtraTab.XtraTabPage();
            this.tablePanelLegend = new DevExpress.Utils.Layout.TablePanel();
            this.cbxShowScaleBar = new System.Windows.Forms.CheckBox();
            this.cboLegendAlignment = new System.Windows.Forms.ComboBox();
            this.cbMostVisible = new System.Windows.Forms.CheckBox();
            this.lblLegendAlignment = new System.Windows.Forms.Label();
            this.propertyGrid2 = new DevExpress.XtraVerticalGrid.PropertyGridControl();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.lblSnapResolution = new System.Windows.Forms.Label();
            this.spinEditSnapResolution = new DevExpress.XtraEditors.SpinEdit();
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).BeginInit();
            this.xtraTabControl1.SuspendLayout();
            this.tabPageGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanelGeneral)).BeginInit();
            this.tablePanelGeneral.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCrossHairRadiusmm)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_DrawTimeLimit.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCrossHairPenWidth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.colourPickEditBgColour.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpCrosshairPen.Properties)).BeginInit();
            this.tabPageProjection.SuspendLayout();
            this.tabPageView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanelView)).BeginInit();
            this.tablePanelView.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditViewDistance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditViewDepth.Properties)).BeginInit();
            this.tabPageLoading.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanelLoading)).BeginInit();
            this.tablePanelLoading.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditStaticLoadSizeMbTreshold.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditImages.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditAnnotations.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMaxVisOjbs.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditLoadBufferFactor.Properties)).BeginInit();
            this.tabPageDrawing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanelDrawing)).BeginInit();
            this.tablePanelDrawing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDrawingVerticalTolerance.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSnapDepth.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHookResolution.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditActiveDepth.Properties)).BeginInit();
            this.tabPageGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel1)).BeginInit();
            this.splitContainerControl1.Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel2)).BeginInit();
            this.splitContainerControl1.Panel2.SuspendLayout();
            this.splitContainerControl1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGrid1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanelGrid)).BeginInit();
            this.tablePanelGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditVertSpacing.Properties)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditHorizSpacing.Properties)).BeginInit();
            this.tabPageTooltips.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanelTooltips)).BeginInit();
            this.tablePanelTooltips.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTooltipDelay.Properties)).BeginInit();
            this.tabPageLegend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanelLegend)).BeginInit();
            this.tablePanelLegend.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGrid2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSnapResolution.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // xtraTabControl1
            // 
            this.xtraTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.xtraTabControl1.HeaderLocation = DevExpress.XtraTab.TabHeaderLocation.Left;
            this.xtraTabControl1.HeaderOrientation = DevExpress.XtraTab.TabOrientation.Horizontal;
            this.xtraTabControl1.Location = new System.Drawing.Point(0, 0);
            this.xtraTabControl1.Name = StringTable.alp(-136129642);
            this.xtraTabControl1.SelectedTabPage = this.tabPageGeneral;
            this.xtraTabControl1.ShowTabHeader = DevExpress.Utils.DefaultBoolean.True;
            this.xtraTabControl1.Size = new System.Drawing.Size(776, 589);
            this.xtraTabControl1.TabIndex = 0;
            this.xtraTabControl1.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tabPageGeneral,
            this.tabPageProjection,
            this.tabPageView,
            this.tabPageLoading,
            this.tabPageDrawing,
            this.tabPageGrid,
            this.tabPageTooltips,
            this.tabPageLegend});
            // 
            // tabPageGeneral
            // 
            this.tabPageGeneral.Controls.Add(this.tablePanelGeneral);
            this.tabPageGeneral.Name = StringTable.alp(-136281884);
            this.tabPageGeneral.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageGeneral.Size = new System.Drawing.Size(684, 587);
            this.tabPageGeneral.Text = StringTable.alp(-136117406);
            // 
            // tablePanelGeneral
            // 
            this.tablePanelGeneral.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 5F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 55F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F)});
            this.tablePanelGeneral.Controls.Add(this.nudCrossHairRadiusmm);
            this.tablePanelGeneral.Controls.Add(this.lblCrossHairRadius);
            this.tablePanelGeneral.Controls.Add(this.spinEdit_DrawTimeLimit);
            this.tablePanelGeneral.Controls.Add(this.spinEditCrossHairPenWidth);
            this.tablePanelGeneral.Controls.Add(this.lblBackgroundColour);
            this.tablePanelGeneral.Controls.Add(this.lblCrosshairPenWidth);
            this.tablePanelGeneral.Controls.Add(this.lblDrawTimeLimit);
            this.tablePanelGeneral.Controls.Add(this.colourPickEditBgColour);
            this.tablePanelGeneral.Controls.Add(this.cpCrosshairPen);
            this.tablePanelGeneral.Controls.Add(this.lblCrosshairColour);
            this.tablePanelGeneral.Controls.Add(this.cbxFlipColoursBG);
            this.tablePanelGeneral.Controls.Add(this.cbDisplayCrossHair);
            this.tablePanelGeneral.Controls.Add(this.lblShowAxes);
            this.tablePanelGeneral.Controls.Add(this.lblCrosshair);
            this.tablePanelGeneral.Controls.Add(this.cbShowAxes);
            this.tablePanelGeneral.Controls.Add(this.cboFillMode);
            this.tablePanelGeneral.Controls.Add(this.lblRenderer);
            this.tablePanelGeneral.Controls.Add(this.lblFillMode);
            this.tablePanelGeneral.Controls.Add(this.cboRenderer);
            this.tablePanelGeneral.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanelGeneral.Location = new System.Drawing.Point(3, 3);
            this.tablePanelGeneral.Name = StringTable.alp(-136281868);
            this.tablePanelGeneral.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F)});
            this.tablePanelGeneral.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tablePanelGeneral.Size = new System.Drawing.Size(678, 581);
            this.tablePanelGeneral.TabIndex = 1;
            // 
            // nudCrossHairRadiusmm
            // 
            this.tablePanelGeneral.SetColumn(this.nudCrossHairRadiusmm, 1);
            this.nudCrossHairRadiusmm.DecimalPlaces = 1;
            this.nudCrossHairRadiusmm.Location = new System.Drawing.Point(118, 147);
            this.nudCrossHairRadiusmm.Margin = new System.Windows.Forms.Padding(1);
            this.nudCrossHairRadiusmm.Name = StringTable.alp(-136278266);
            this.tablePanelGeneral.SetRow(this.nudCrossHairRadiusmm, 6);
            this.nudCrossHairRadiusmm.Size = new System.Drawing.Size(373, 21);
            this.nudCrossHairRadiusmm.TabIndex = 22;
            // 
            // lblCrossHairRadius
            // 
            this.lblCrossHairRadius.AutoSize = true;
            this.tablePanelGeneral.SetColumn(this.lblCrossHairRadius, 0);
            this.lblCrossHairRadius.Location = new System.Drawing.Point(1, 151);
            this.lblCrossHairRadius.Margin = new System.Windows.Forms.Padding(1, 0, 1, 0);
            this.lblCrossHairRadius.Name = StringTable.alp(-136104054);
            this.tablePanelGeneral.SetRow(this.lblCrossHairRadius, 6);
            this.lblCrossHairRadius.Size = new System.Drawing.Size(115, 13);
            this.lblCrossHairRadius.TabIndex = 21;
            this.lblCrossHairRadius.Text = StringTable.alp(-136278245);
            // 
            // spinEdit_DrawTimeLimit
            // 
            this.tablePanelGeneral.SetColumn(this.spinEdit_DrawTimeLimit, 1);
            this.spinEdit_DrawTimeLimit.EditValue = new decimal(new int[] { 1, 0, 0, 0 });
            this.spinEdit_DrawTimeLimit.Location = new System.Drawing.Point(120, 198);
            this.spinEdit_DrawTimeLimit.Name = StringTable.alp(-136278210);
            this.spinEdit_DrawTimeLimit.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEdit_DrawTimeLimit.Properties.MaxValue = new decimal(new int[] { 50, 0, 0, 0 });
            this.spinEdit_DrawTimeLimit.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            this.tablePanelGeneral.SetRow(this.spinEdit_DrawTimeLimit, 8);
            this.spinEdit_DrawTimeLimit.Size = new System.Drawing.Size(369, 20);
            this.spinEdit_DrawTimeLimit.TabIndex = 20;
            this.spinEdit_DrawTimeLimit.ToolTip = StringTable.alp(-136278197);
            // 
            // spinEditCrossHairPenWidth
            // 
            this.tablePanelGeneral.SetColumn(this.spinEditCrossHairPenWidth, 1);
            this.spinEditCrossHairPenWidth.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditCrossHairPenWidth.Location = new System.Drawing.Point(120, 172);
            this.spinEditCrossHairPenWidth.Name = StringTable.alp(-136278144);
            this.spinEditCrossHairPenWidth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditCrossHairPenWidth.Properties.MaxValue = new decimal(new int[] { 50, 0, 0, 0 });
            this.tablePanelGeneral.SetRow(this.spinEditCrossHairPenWidth, 7);
            this.spinEditCrossHairPenWidth.Size = new System.Drawing.Size(369, 20);
            this.spinEditCrossHairPenWidth.TabIndex = 19;
            this.spinEditCrossHairPenWidth.ToolTip = StringTable.alp(-136278105);
            // 
            // lblBackgroundColour
            // 
            this.lblBackgroundColour.AutoSize = true;
            this.tablePanelGeneral.SetColumn(this.lblBackgroundColour, 0);
            this.lblBackgroundColour.Location = new System.Drawing.Point(3, 6);
            this.lblBackgroundColour.Name = StringTable.alp(-136127094);
            this.tablePanelGeneral.SetRow(this.lblBackgroundColour, 0);
            this.lblBackgroundColour.Size = new System.Drawing.Size(101, 13);
            this.lblBackgroundColour.TabIndex = 0;
            this.lblBackgroundColour.Text = StringTable.alp(-136278086);
            this.lblBackgroundColour.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCrosshairPenWidth
            // 
            this.lblCrosshairPenWidth.AutoSize = true;
            this.tablePanelGeneral.SetColumn(this.lblCrosshairPenWidth, 0);
            this.lblCrosshairPenWidth.Location = new System.Drawing.Point(3, 175);
            this.lblCrosshairPenWidth.Name = StringTable.alp(-136074679);
            this.tablePanelGeneral.SetRow(this.lblCrosshairPenWidth, 7);
            this.lblCrosshairPenWidth.Size = new System.Drawing.Size(103, 13);
            this.lblCrosshairPenWidth.TabIndex = 12;
            this.lblCrosshairPenWidth.Text = StringTable.alp(-136278051);
            this.lblCrosshairPenWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblDrawTimeLimit
            // 
            this.lblDrawTimeLimit.AutoSize = true;
            this.tablePanelGeneral.SetColumn(this.lblDrawTimeLimit, 0);
            this.lblDrawTimeLimit.Location = new System.Drawing.Point(3, 201);
            this.lblDrawTimeLimit.Name = StringTable.alp(-136278026);
            this.tablePanelGeneral.SetRow(this.lblDrawTimeLimit, 8);
            this.lblDrawTimeLimit.Size = new System.Drawing.Size(96, 13);
            this.lblDrawTimeLimit.TabIndex = 16;
            this.lblDrawTimeLimit.Text = StringTable.alp(-136278515);
            this.lblDrawTimeLimit.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // colourPickEditBgColour
            // 
            this.tablePanelGeneral.SetColumn(this.colourPickEditBgColour, 1);
            this.colourPickEditBgColour.EditValue = System.Drawing.Color.Empty;
            this.colourPickEditBgColour.Location = new System.Drawing.Point(120, 3);
            this.colourPickEditBgColour.Name = StringTable.alp(-136278490);
            this.colourPickEditBgColour.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.colourPickEditBgColour.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.colourPickEditBgColour.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.tablePanelGeneral.SetRow(this.colourPickEditBgColour, 0);
            this.colourPickEditBgColour.Size = new System.Drawing.Size(369, 20);
            this.colourPickEditBgColour.TabIndex = 14;
            // 
            // cpCrosshairPen
            // 
            this.tablePanelGeneral.SetColumn(this.cpCrosshairPen, 1);
            this.cpCrosshairPen.EditValue = System.Drawing.Color.Empty;
            this.cpCrosshairPen.Location = new System.Drawing.Point(120, 123);
            this.cpCrosshairPen.Name = StringTable.alp(-136278477);
            this.cpCrosshairPen.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.cpCrosshairPen.Properties.AutomaticColor = System.Drawing.Color.Black;
            this.cpCrosshairPen.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.tablePanelGeneral.SetRow(this.cpCrosshairPen, 5);
            this.cpCrosshairPen.Size = new System.Drawing.Size(369, 20);
            this.cpCrosshairPen.TabIndex = 15;
            // 
            // lblCrosshairColour
            // 
            this.lblCrosshairColour.AutoSize = true;
            this.tablePanelGeneral.SetColumn(this.lblCrosshairColour, 0);
            this.lblCrosshairColour.Location = new System.Drawing.Point(3, 126);
            this.lblCrosshairColour.Name = StringTable.alp(-136074538);
            this.tablePanelGeneral.SetRow(this.lblCrosshairColour, 5);
            this.lblCrosshairColour.Size = new System.Drawing.Size(88, 13);
            this.lblCrosshairColour.TabIndex = 10;
            this.lblCrosshairColour.Text = StringTable.alp(-136278453);
            this.lblCrosshairColour.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxFlipColoursBG
            // 
            this.cbxFlipColoursBG.AutoSize = true;
            this.tablePanelGeneral.SetColumn(this.cbxFlipColoursBG, 2);
            this.cbxFlipColoursBG.Location = new System.Drawing.Point(495, 4);
            this.cbxFlipColoursBG.Name = StringTable.alp(-136278429);
            this.tablePanelGeneral.SetRow(this.cbxFlipColoursBG, 0);
            this.cbxFlipColoursBG.Size = new System.Drawing.Size(180, 17);
            this.cbxFlipColoursBG.TabIndex = 18;
            this.cbxFlipColoursBG.Text = StringTable.alp(-136278405);
            this.toolTip1.SetToolTip(this.cbxFlipColoursBG, StringTable.alp(-136278367));
            this.cbxFlipColoursBG.UseVisualStyleBackColor = true;
            // 
            // cbDisplayCrossHair
            // 
            this.cbDisplayCrossHair.AutoSize = true;
            this.tablePanelGeneral.SetColumn(this.cbDisplayCrossHair, 1);
            this.cbDisplayCrossHair.Location = new System.Drawing.Point(120, 103);
            this.cbDisplayCrossHair.Name = StringTable.alp(-136278318);
            this.tablePanelGeneral.SetRow(this.cbDisplayCrossHair, 4);
            this.cbDisplayCrossHair.Size = new System.Drawing.Size(15, 14);
            this.cbDisplayCrossHair.TabIndex = 9;
            this.toolTip1.SetToolTip(this.cbDisplayCrossHair, StringTable.alp(-136278289));
            this.cbDisplayCrossHair.UseVisualStyleBackColor = true;
            // 
            // lblShowAxes
            // 
            this.lblShowAxes.AutoSize = true;
            this.tablePanelGeneral.SetColumn(this.lblShowAxes, 0);
            this.lblShowAxes.Location = new System.Drawing.Point(3, 29);
            this.lblShowAxes.Name = StringTable.alp(-136127604);
            this.tablePanelGeneral.SetRow(this.lblShowAxes, 1);
            this.lblShowAxes.Size = new System.Drawing.Size(64, 13);
            this.lblShowAxes.TabIndex = 2;
            this.lblShowAxes.Text = StringTable.alp(-136278776);
            this.lblShowAxes.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblCrosshair
            // 
            this.lblCrosshair.AutoSize = true;
            this.tablePanelGeneral.SetColumn(this.lblCrosshair, 0);
            this.lblCrosshair.Location = new System.Drawing.Point(3, 103);
            this.lblCrosshair.Name = StringTable.alp(-136073983);
            this.tablePanelGeneral.SetRow(this.lblCrosshair, 4);
            this.lblCrosshair.Size = new System.Drawing.Size(85, 13);
            this.lblCrosshair.TabIndex = 8;
            this.lblCrosshair.Text = StringTable.alp(-136278757);
            this.lblCrosshair.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbShowAxes
            // 
            this.cbShowAxes.AutoSize = true;
            this.tablePanelGeneral.SetColumn(this.cbShowAxes, 1);
            this.cbShowAxes.Location = new System.Drawing.Point(120, 29);
            this.cbShowAxes.Name = StringTable.alp(-136278735);
            this.tablePanelGeneral.SetRow(this.cbShowAxes, 1);
            this.cbShowAxes.Size = new System.Drawing.Size(15, 14);
            this.cbShowAxes.TabIndex = 3;
            this.toolTip1.SetToolTip(this.cbShowAxes, StringTable.alp(-136278717));
            this.cbShowAxes.UseVisualStyleBackColor = true;
            // 
            // cboFillMode
            // 
            this.tablePanelGeneral.SetColumn(this.cboFillMode, 1);
            this.cboFillMode.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboFillMode.FormattingEnabled = true;
            this.cboFillMode.Items.AddRange(new object[] {
            StringTable.alp(-136278653),
            StringTable.alp(-136278633),
            StringTable.alp(-136115341)});
            this.cboFillMode.Location = new System.Drawing.Point(120, 76);
            this.cboFillMode.Name = StringTable.alp(-136278617);
            this.tablePanelGeneral.SetRow(this.cboFillMode, 3);
            this.cboFillMode.Size = new System.Drawing.Size(369, 21);
            this.cboFillMode.TabIndex = 7;
            this.toolTip1.SetToolTip(this.cboFillMode, StringTable.alp(-136278602));
            // 
            // lblRenderer
            // 
            this.lblRenderer.AutoSize = true;
            this.tablePanelGeneral.SetColumn(this.lblRenderer, 0);
            this.lblRenderer.Location = new System.Drawing.Point(3, 53);
            this.lblRenderer.Name = StringTable.alp(-136127580);
            this.tablePanelGeneral.SetRow(this.lblRenderer, 2);
            this.lblRenderer.Size = new System.Drawing.Size(56, 13);
            this.lblRenderer.TabIndex = 4;
            this.lblRenderer.Text = StringTable.alp(-136278571);
            this.lblRenderer.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblFillMode
            // 
            this.lblFillMode.AutoSize = true;
            this.tablePanelGeneral.SetColumn(this.lblFillMode, 0);
            this.lblFillMode.Location = new System.Drawing.Point(3, 80);
            this.lblFillMode.Name = StringTable.alp(-136127556);
            this.tablePanelGeneral.SetRow(this.lblFillMode, 3);
            this.lblFillMode.Size = new System.Drawing.Size(52, 13);
            this.lblFillMode.TabIndex = 6;
            this.lblFillMode.Text = StringTable.alp(-136278555);
            this.lblFillMode.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cboRenderer
            // 
            this.tablePanelGeneral.SetColumn(this.cboRenderer, 1);
            this.cboRenderer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboRenderer.FormattingEnabled = true;
            this.cboRenderer.Items.AddRange(new object[] {
            StringTable.alp(-136278540),
            StringTable.alp(-136278533),
            StringTable.alp(-136279031)});
            this.cboRenderer.Location = new System.Drawing.Point(120, 49);
            this.cboRenderer.Name = StringTable.alp(-136279009);
            this.tablePanelGeneral.SetRow(this.cboRenderer, 2);
            this.cboRenderer.Size = new System.Drawing.Size(369, 21);
            this.cboRenderer.TabIndex = 5;
            this.toolTip1.SetToolTip(this.cboRenderer, StringTable.alp(-136278994));
            // 
            // tabPageProjection
            // 
            this.tabPageProjection.Controls.Add(this.ucProjection1);
            this.tabPageProjection.Name = StringTable.alp(-136250460);
            this.tabPageProjection.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageProjection.Size = new System.Drawing.Size(684, 587);
            this.tabPageProjection.Text = StringTable.alp(-136114159);
            // 
            // ucProjection1
            // 
            this.ucProjection1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ucProjection1.Location = new System.Drawing.Point(3, 3);
            this.ucProjection1.Margin = new System.Windows.Forms.Padding(6);
            this.ucProjection1.Name = StringTable.alp(-136103797);
            this.ucProjection1.ProjectionWKT = string.Empty;
            this.ucProjection1.Size = new System.Drawing.Size(678, 581);
            this.ucProjection1.SRID = 0;
            this.ucProjection1.TabIndex = 1;
            // 
            // tabPageView
            // 
            this.tabPageView.Controls.Add(this.tablePanelView);
            this.tabPageView.Name = StringTable.alp(-136278827);
            this.tabPageView.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageView.Size = new System.Drawing.Size(684, 587);
            this.tabPageView.Text = StringTable.alp(-136278815);
            // 
            // tablePanelView
            // 
            this.tablePanelView.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 5F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 55F)});
            this.tablePanelView.Controls.Add(this.spinEditViewDistance);
            this.tablePanelView.Controls.Add(this.spinEditViewDepth);
            this.tablePanelView.Controls.Add(this.lblViewDepth);
            this.tablePanelView.Controls.Add(this.lblViewDistance);
            this.tablePanelView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanelView.Location = new System.Drawing.Point(3, 3);
            this.tablePanelView.Name = StringTable.alp(-136278797);
            this.tablePanelView.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F)});
            this.tablePanelView.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tablePanelView.Size = new System.Drawing.Size(678, 581);
            this.tablePanelView.TabIndex = 1;
            // 
            // spinEditViewDistance
            // 
            this.tablePanelView.SetColumn(this.spinEditViewDistance, 1);
            this.spinEditViewDistance.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditViewDistance.Location = new System.Drawing.Point(76, 29);
            this.spinEditViewDistance.Name = StringTable.alp(-136279283);
            this.spinEditViewDistance.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditViewDistance.Properties.DisplayFormat.FormatString = StringTable.alp(-136124356);
            this.spinEditViewDistance.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditViewDistance.Properties.MaxValue = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.tablePanelView.SetRow(this.spinEditViewDistance, 1);
            this.spinEditViewDistance.Size = new System.Drawing.Size(100, 20);
            this.spinEditViewDistance.TabIndex = 4;
            this.spinEditViewDistance.ToolTip = StringTable.alp(-136279270);
            // 
            // spinEditViewDepth
            // 
            this.tablePanelView.SetColumn(this.spinEditViewDepth, 1);
            this.spinEditViewDepth.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditViewDepth.Location = new System.Drawing.Point(76, 3);
            this.spinEditViewDepth.Name = StringTable.alp(-136279186);
            this.spinEditViewDepth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditViewDepth.Properties.DisplayFormat.FormatString = StringTable.alp(-136124356);
            this.spinEditViewDepth.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditViewDepth.Properties.MaxValue = new decimal(new int[] { 1000000000, 0, 0, 0 });
            this.tablePanelView.SetRow(this.spinEditViewDepth, 0);
            this.spinEditViewDepth.Size = new System.Drawing.Size(100, 20);
            this.spinEditViewDepth.TabIndex = 3;
            this.spinEditViewDepth.ToolTip = StringTable.alp(-136279174);
            // 
            // lblViewDepth
            // 
            this.lblViewDepth.AutoSize = true;
            this.tablePanelView.SetColumn(this.lblViewDepth, 0);
            this.lblViewDepth.Location = new System.Drawing.Point(3, 6);
            this.lblViewDepth.Name = StringTable.alp(-136127532);
            this.tablePanelView.SetRow(this.lblViewDepth, 0);
            this.lblViewDepth.Size = new System.Drawing.Size(65, 13);
            this.lblViewDepth.TabIndex = 0;
            this.lblViewDepth.Text = StringTable.alp(-136279127);
            this.lblViewDepth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblViewDistance
            // 
            this.lblViewDistance.AutoSize = true;
            this.tablePanelView.SetColumn(this.lblViewDistance, 0);
            this.lblViewDistance.Location = new System.Drawing.Point(3, 32);
            this.lblViewDistance.Name = StringTable.alp(-136127508);
            this.tablePanelView.SetRow(this.lblViewDistance, 1);
            this.lblViewDistance.Size = new System.Drawing.Size(67, 13);
            this.lblViewDistance.TabIndex = 2;
            this.lblViewDistance.Text = StringTable.alp(-136279109);
            this.lblViewDistance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageLoading
            // 
            this.tabPageLoading.Controls.Add(this.tablePanelLoading);
            this.tabPageLoading.Name = StringTable.alp(-136279084);
            this.tabPageLoading.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageLoading.Size = new System.Drawing.Size(684, 587);
            this.tabPageLoading.Text = StringTable.alp(-136279072);
            // 
            // tablePanelLoading
            // 
            this.tablePanelLoading.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 5F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 34.56F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 70.44F)});
            this.tablePanelLoading.Controls.Add(this.spinEditStaticLoadSizeMbTreshold);
            this.tablePanelLoading.Controls.Add(this.spinEditImages);
            this.tablePanelLoading.Controls.Add(this.spinEditAnnotations);
            this.tablePanelLoading.Controls.Add(this.spinEditMaxVisOjbs);
            this.tablePanelLoading.Controls.Add(this.spinEditLoadBufferFactor);
            this.tablePanelLoading.Controls.Add(this.lblBackgroundLoading);
            this.tablePanelLoading.Controls.Add(this.lblMaxImages);
            this.tablePanelLoading.Controls.Add(this.cbBackgroundLayerLoading);
            this.tablePanelLoading.Controls.Add(this.lblMaxGeometries);
            this.tablePanelLoading.Controls.Add(this.lblLoadBufferFactor);
            this.tablePanelLoading.Controls.Add(this.lblMaxAnnotations);
            this.tablePanelLoading.Controls.Add(this.lblStaticLoadSize);
            this.tablePanelLoading.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanelLoading.Location = new System.Drawing.Point(3, 3);
            this.tablePanelLoading.Name = StringTable.alp(-136279054);
            this.tablePanelLoading.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F)});
            this.tablePanelLoading.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tablePanelLoading.Size = new System.Drawing.Size(678, 581);
            this.tablePanelLoading.TabIndex = 1;
            // 
            // spinEditStaticLoadSizeMbTreshold
            // 
            this.tablePanelLoading.SetColumn(this.spinEditStaticLoadSizeMbTreshold, 1);
            this.spinEditStaticLoadSizeMbTreshold.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditStaticLoadSizeMbTreshold.Location = new System.Drawing.Point(224, 127);
            this.spinEditStaticLoadSizeMbTreshold.Name = StringTable.alp(-136279540);
            this.spinEditStaticLoadSizeMbTreshold.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditStaticLoadSizeMbTreshold.Properties.MaxValue = new decimal(new int[] { -589934592, 1, 0, 0 });
            this.tablePanelLoading.SetRow(this.spinEditStaticLoadSizeMbTreshold, 5);
            this.spinEditStaticLoadSizeMbTreshold.Size = new System.Drawing.Size(144, 20);
            this.spinEditStaticLoadSizeMbTreshold.TabIndex = 15;
            this.spinEditStaticLoadSizeMbTreshold.ToolTip = StringTable.alp(-136279505);
            // 
            // spinEditImages
            // 
            this.tablePanelLoading.SetColumn(this.spinEditImages, 1);
            this.spinEditImages.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditImages.Location = new System.Drawing.Point(224, 101);
            this.spinEditImages.Name = StringTable.alp(-136279432);
            this.spinEditImages.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditImages.Properties.MaxValue = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.tablePanelLoading.SetRow(this.spinEditImages, 4);
            this.spinEditImages.Size = new System.Drawing.Size(144, 20);
            this.spinEditImages.TabIndex = 14;
            this.spinEditImages.ToolTip = StringTable.alp(-136279404);
            // 
            // spinEditAnnotations
            // 
            this.tablePanelLoading.SetColumn(this.spinEditAnnotations, 1);
            this.spinEditAnnotations.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditAnnotations.Location = new System.Drawing.Point(224, 75);
            this.spinEditAnnotations.Name = StringTable.alp(-136279348);
            this.spinEditAnnotations.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditAnnotations.Properties.MaxValue = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.tablePanelLoading.SetRow(this.spinEditAnnotations, 3);
            this.spinEditAnnotations.Size = new System.Drawing.Size(144, 20);
            this.spinEditAnnotations.TabIndex = 13;
            this.spinEditAnnotations.ToolTip = StringTable.alp(-136279321);
            // 
            // spinEditMaxVisOjbs
            // 
            this.tablePanelLoading.SetColumn(this.spinEditMaxVisOjbs, 1);
            this.spinEditMaxVisOjbs.EditValue = new decimal(new int[] { 100, 0, 0, 0 });
            this.spinEditMaxVisOjbs.Location = new System.Drawing.Point(224, 23);
            this.spinEditMaxVisOjbs.Name = StringTable.alp(-136279782);
            this.spinEditMaxVisOjbs.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditMaxVisOjbs.Properties.MaxValue = new decimal(new int[] { 1000000, 0, 0, 0 });
            this.spinEditMaxVisOjbs.Properties.MinValue = new decimal(new int[] { 100, 0, 0, 0 });
            this.tablePanelLoading.SetRow(this.spinEditMaxVisOjbs, 1);
            this.spinEditMaxVisOjbs.Size = new System.Drawing.Size(144, 20);
            this.spinEditMaxVisOjbs.TabIndex = 12;
            this.spinEditMaxVisOjbs.ToolTip = StringTable.alp(-136279749);
            // 
            // spinEditLoadBufferFactor
            // 
            this.tablePanelLoading.SetColumn(this.spinEditLoadBufferFactor, 1);
            this.spinEditLoadBufferFactor.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditLoadBufferFactor.Location = new System.Drawing.Point(224, 49);
            this.spinEditLoadBufferFactor.Name = StringTable.alp(-136279614);
            this.spinEditLoadBufferFactor.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinEditLoadBufferFactor.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditLoadBufferFactor.Properties.DisplayFormat.FormatString = StringTable.alp(-136118837);
            this.spinEditLoadBufferFactor.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditLoadBufferFactor.Properties.MaxValue = new decimal(new int[] { 4, 0, 0, 0 });
            this.tablePanelLoading.SetRow(this.spinEditLoadBufferFactor, 2);
            this.spinEditLoadBufferFactor.Size = new System.Drawing.Size(144, 20);
            this.spinEditLoadBufferFactor.TabIndex = 11;
            this.spinEditLoadBufferFactor.ToolTip = StringTable.alp(-136279578);
            // 
            // lblBackgroundLoading
            // 
            this.lblBackgroundLoading.AutoSize = true;
            this.tablePanelLoading.SetColumn(this.lblBackgroundLoading, 0);
            this.lblBackgroundLoading.Location = new System.Drawing.Point(3, 3);
            this.lblBackgroundLoading.Name = StringTable.alp(-136127996);
            this.tablePanelLoading.SetRow(this.lblBackgroundLoading, 0);
            this.lblBackgroundLoading.Size = new System.Drawing.Size(152, 13);
            this.lblBackgroundLoading.TabIndex = 0;
            this.lblBackgroundLoading.Text = StringTable.alp(-136279993);
            // 
            // lblMaxImages
            // 
            this.lblMaxImages.AutoSize = true;
            this.tablePanelLoading.SetColumn(this.lblMaxImages, 0);
            this.lblMaxImages.Location = new System.Drawing.Point(3, 104);
            this.lblMaxImages.Name = StringTable.alp(-136127788);
            this.tablePanelLoading.SetRow(this.lblMaxImages, 4);
            this.lblMaxImages.Size = new System.Drawing.Size(142, 13);
            this.lblMaxImages.TabIndex = 8;
            this.lblMaxImages.Text = StringTable.alp(-136279965);
            this.lblMaxImages.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbBackgroundLayerLoading
            // 
            this.cbBackgroundLayerLoading.AutoSize = true;
            this.tablePanelLoading.SetColumn(this.cbBackgroundLayerLoading, 1);
            this.cbBackgroundLayerLoading.Location = new System.Drawing.Point(224, 3);
            this.cbBackgroundLayerLoading.Name = StringTable.alp(-136279934);
            this.tablePanelLoading.SetRow(this.cbBackgroundLayerLoading, 0);
            this.cbBackgroundLayerLoading.Size = new System.Drawing.Size(15, 14);
            this.cbBackgroundLayerLoading.TabIndex = 1;
            this.toolTip1.SetToolTip(this.cbBackgroundLayerLoading, StringTable.alp(-136279911));
            this.cbBackgroundLayerLoading.UseVisualStyleBackColor = true;
            // 
            // lblMaxGeometries
            // 
            this.lblMaxGeometries.AutoSize = true;
            this.tablePanelLoading.SetColumn(this.lblMaxGeometries, 0);
            this.lblMaxGeometries.Location = new System.Drawing.Point(3, 26);
            this.lblMaxGeometries.Name = StringTable.alp(-136127948);
            this.tablePanelLoading.SetRow(this.lblMaxGeometries, 1);
            this.lblMaxGeometries.Size = new System.Drawing.Size(155, 13);
            this.lblMaxGeometries.TabIndex = 4;
            this.lblMaxGeometries.Text = StringTable.alp(-136279846);
            this.lblMaxGeometries.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblLoadBufferFactor
            // 
            this.lblLoadBufferFactor.AutoSize = true;
            this.tablePanelLoading.SetColumn(this.lblLoadBufferFactor, 0);
            this.lblLoadBufferFactor.Location = new System.Drawing.Point(3, 52);
            this.lblLoadBufferFactor.Name = StringTable.alp(-136127972);
            this.tablePanelLoading.SetRow(this.lblLoadBufferFactor, 2);
            this.lblLoadBufferFactor.Size = new System.Drawing.Size(106, 13);
            this.lblLoadBufferFactor.TabIndex = 2;
            this.lblLoadBufferFactor.Text = StringTable.alp(-136268025);
            this.lblLoadBufferFactor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblMaxAnnotations
            // 
            this.lblMaxAnnotations.AutoSize = true;
            this.tablePanelLoading.SetColumn(this.lblMaxAnnotations, 0);
            this.lblMaxAnnotations.Location = new System.Drawing.Point(3, 78);
            this.lblMaxAnnotations.Name = StringTable.alp(-136127828);
            this.tablePanelLoading.SetRow(this.lblMaxAnnotations, 3);
            this.lblMaxAnnotations.Size = new System.Drawing.Size(166, 13);
            this.lblMaxAnnotations.TabIndex = 6;
            this.lblMaxAnnotations.Text = StringTable.alp(-136268008);
            this.lblMaxAnnotations.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblStaticLoadSize
            // 
            this.lblStaticLoadSize.AutoSize = true;
            this.tablePanelLoading.SetColumn(this.lblStaticLoadSize, 0);
            this.lblStaticLoadSize.Location = new System.Drawing.Point(3, 130);
            this.lblStaticLoadSize.Name = StringTable.alp(-136074575);
            this.tablePanelLoading.SetRow(this.lblStaticLoadSize, 5);
            this.lblStaticLoadSize.Size = new System.Drawing.Size(215, 13);
            this.lblStaticLoadSize.TabIndex = 10;
            this.lblStaticLoadSize.Text = StringTable.alp(-136267962);
            this.lblStaticLoadSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageDrawing
            // 
            this.tabPageDrawing.Controls.Add(this.tablePanelDrawing);
            this.tabPageDrawing.Name = StringTable.alp(-136250811);
            this.tabPageDrawing.Padding = new System.Windows.Forms.Padding(3);
            this.tabPageDrawing.Size = new System.Drawing.Size(684, 587);
            this.tabPageDrawing.Text = StringTable.alp(-136080996);
            // 
            // tablePanelDrawing
            // 
            this.tablePanelDrawing.AutoScroll = true;
            this.tablePanelDrawing.AutoSize = true;
            this.tablePanelDrawing.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.tablePanelDrawing.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 22.64F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 37.36F)});
            this.tablePanelDrawing.Controls.Add(this.spinEditSnapResolution);
            this.tablePanelDrawing.Controls.Add(this.lblSnapResolution);
            this.tablePanelDrawing.Controls.Add(this.spinEditDrawingVerticalTolerance);
            this.tablePanelDrawing.Controls.Add(this.spinEditSnapDepth);
            this.tablePanelDrawing.Controls.Add(this.nudHookResolution);
            this.tablePanelDrawing.Controls.Add(this.spinEditActiveDepth);
            this.tablePanelDrawing.Controls.Add(this.lblVerticalTolerance);
            this.tablePanelDrawing.Controls.Add(this.lblActiveDepth);
            this.tablePanelDrawing.Controls.Add(this.lblSnapDepth);
            this.tablePanelDrawing.Controls.Add(this.lblHookResolution);
            this.tablePanelDrawing.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanelDrawing.Location = new System.Drawing.Point(3, 3);
            this.tablePanelDrawing.Name = StringTable.alp(-136120180);
            this.tablePanelDrawing.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F)});
            this.tablePanelDrawing.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tablePanelDrawing.Size = new System.Drawing.Size(678, 581);
            this.tablePanelDrawing.TabIndex = 0;
            // 
            // spinEditDrawingVerticalTolerance
            // 
            this.tablePanelDrawing.SetColumn(this.spinEditDrawingVerticalTolerance, 1);
            this.spinEditDrawingVerticalTolerance.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditDrawingVerticalTolerance.Location = new System.Drawing.Point(113, 107);
            this.spinEditDrawingVerticalTolerance.Name = StringTable.alp(-136267917);
            this.spinEditDrawingVerticalTolerance.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinEditDrawingVerticalTolerance.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditDrawingVerticalTolerance.Properties.DisplayFormat.FormatString = StringTable.alp(-136118837);
            this.spinEditDrawingVerticalTolerance.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditDrawingVerticalTolerance.Properties.MaxValue = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.tablePanelDrawing.SetRow(this.spinEditDrawingVerticalTolerance, 4);
            this.spinEditDrawingVerticalTolerance.Size = new System.Drawing.Size(110, 20);
            this.spinEditDrawingVerticalTolerance.TabIndex = 9;
            this.spinEditDrawingVerticalTolerance.ToolTip = StringTable.alp(-136267876);
            // 
            // spinEditSnapDepth
            // 
            this.tablePanelDrawing.SetColumn(this.spinEditSnapDepth, 1);
            this.spinEditSnapDepth.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditSnapDepth.Location = new System.Drawing.Point(113, 81);
            this.spinEditSnapDepth.Name = StringTable.alp(-136267778);
            this.spinEditSnapDepth.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinEditSnapDepth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditSnapDepth.Properties.DisplayFormat.FormatString = StringTable.alp(-136118837);
            this.spinEditSnapDepth.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditSnapDepth.Properties.MaxValue = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.tablePanelDrawing.SetRow(this.spinEditSnapDepth, 3);
            this.spinEditSnapDepth.Size = new System.Drawing.Size(110, 20);
            this.spinEditSnapDepth.TabIndex = 7;
            this.spinEditSnapDepth.ToolTip = StringTable.alp(-136268278);
            // 
            // nudHookResolution
            // 
            this.tablePanelDrawing.SetColumn(this.nudHookResolution, 1);
            this.nudHookResolution.EditValue = new decimal(new int[] { 3, 0, 0, 0 });
            this.nudHookResolution.Location = new System.Drawing.Point(113, 29);
            this.nudHookResolution.Name = StringTable.alp(-136268203);
            this.nudHookResolution.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.nudHookResolution.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.nudHookResolution.Properties.IsFloatValue = false;
            this.nudHookResolution.Properties.MaskSettings.Set(StringTable.alp(-136268180), StringTable.alp(-136100653));
            this.nudHookResolution.Properties.MaxValue = new decimal(new int[] { 32, 0, 0, 0 });
            this.tablePanelDrawing.SetRow(this.nudHookResolution, 1);
            this.nudHookResolution.Size = new System.Drawing.Size(51, 20);
            this.nudHookResolution.TabIndex = 3;
            this.nudHookResolution.ToolTip = StringTable.alp(-136268175);
            // 
            // spinEditActiveDepth
            // 
            this.tablePanelDrawing.SetColumn(this.spinEditActiveDepth, 1);
            this.spinEditActiveDepth.EditValue = new decimal(new int[] { 0, 0, 0, 0 });
            this.spinEditActiveDepth.Location = new System.Drawing.Point(113, 3);
            this.spinEditActiveDepth.Name = StringTable.alp(-136268033);
            this.spinEditActiveDepth.Properties.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.spinEditActiveDepth.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditActiveDepth.Properties.DisplayFormat.FormatString = StringTable.alp(-136118837);
            this.spinEditActiveDepth.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditActiveDepth.Properties.MaxValue = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.tablePanelDrawing.SetRow(this.spinEditActiveDepth, 0);
            this.spinEditActiveDepth.Size = new System.Drawing.Size(110, 20);
            this.spinEditActiveDepth.TabIndex = 1;
            this.spinEditActiveDepth.ToolTip = StringTable.alp(-136268523);
            // 
            // lblVerticalTolerance
            // 
            this.lblVerticalTolerance.AutoSize = true;
            this.tablePanelDrawing.SetColumn(this.lblVerticalTolerance, 0);
            this.lblVerticalTolerance.Location = new System.Drawing.Point(3, 110);
            this.lblVerticalTolerance.Name = StringTable.alp(-136103946);
            this.tablePanelDrawing.SetRow(this.lblVerticalTolerance, 4);
            this.lblVerticalTolerance.Size = new System.Drawing.Size(94, 13);
            this.lblVerticalTolerance.TabIndex = 8;
            this.lblVerticalTolerance.Text = StringTable.alp(-136268479);
            this.lblVerticalTolerance.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblActiveDepth
            // 
            this.lblActiveDepth.AutoSize = true;
            this.tablePanelDrawing.SetColumn(this.lblActiveDepth, 0);
            this.lblActiveDepth.Location = new System.Drawing.Point(3, 6);
            this.lblActiveDepth.Name = StringTable.alp(-136127868);
            this.tablePanelDrawing.SetRow(this.lblActiveDepth, 0);
            this.lblActiveDepth.Size = new System.Drawing.Size(72, 13);
            this.lblActiveDepth.TabIndex = 0;
            this.lblActiveDepth.Text = StringTable.alp(-136268453);
            this.lblActiveDepth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblSnapDepth
            // 
            this.lblSnapDepth.AutoSize = true;
            this.tablePanelDrawing.SetColumn(this.lblSnapDepth, 0);
            this.lblSnapDepth.Location = new System.Drawing.Point(3, 84);
            this.lblSnapDepth.Name = StringTable.alp(-136076295);
            this.tablePanelDrawing.SetRow(this.lblSnapDepth, 3);
            this.lblSnapDepth.Size = new System.Drawing.Size(86, 13);
            this.lblSnapDepth.TabIndex = 6;
            this.lblSnapDepth.Text = StringTable.alp(-136268425);
            this.lblSnapDepth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblHookResolution
            // 
            this.lblHookResolution.AutoSize = true;
            this.tablePanelDrawing.SetColumn(this.lblHookResolution, 0);
            this.lblHookResolution.Location = new System.Drawing.Point(3, 32);
            this.lblHookResolution.Name = StringTable.alp(-136076703);
            this.tablePanelDrawing.SetRow(this.lblHookResolution, 1);
            this.lblHookResolution.Size = new System.Drawing.Size(104, 13);
            this.lblHookResolution.TabIndex = 2;
            this.lblHookResolution.Text = StringTable.alp(-136268403);
            this.lblHookResolution.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageGrid
            // 
            this.tabPageGrid.Controls.Add(this.splitContainerControl1);
            this.tabPageGrid.Controls.Add(this.tablePanelGrid);
            this.tabPageGrid.Name = StringTable.alp(-136274228);
            this.tabPageGrid.Size = new System.Drawing.Size(1031, 587);
            this.tabPageGrid.Text = StringTable.alp(-136268383);
            // 
            // splitContainerControl1
            // 
            this.splitContainerControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.splitContainerControl1.FixedPanel = DevExpress.XtraEditors.SplitFixedPanel.Panel2;
            this.splitContainerControl1.Horizontal = false;
            this.splitContainerControl1.Location = new System.Drawing.Point(0, 94);
            this.splitContainerControl1.Name = StringTable.alp(-136082154);
            this.splitContainerControl1.Panel1.Controls.Add(this.propertyGrid1);
            this.splitContainerControl1.Panel1.Text = StringTable.alp(-136081668);
            this.splitContainerControl1.Panel2.Controls.Add(this.propertyDescriptionControl1);
            this.splitContainerControl1.Panel2.Text = StringTable.alp(-136082173);
            this.splitContainerControl1.Size = new System.Drawing.Size(1031, 493);
            this.splitContainerControl1.SplitterPosition = 56;
            this.splitContainerControl1.TabIndex = 12;
            // 
            // propertyGrid1
            // 
            this.propertyGrid1.BandsInterval = 1;
            this.propertyGrid1.Cursor = System.Windows.Forms.Cursors.Default;
            this.propertyGrid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid1.Location = new System.Drawing.Point(0, 0);
            this.propertyGrid1.Name = StringTable.alp(-136268353);
            this.propertyGrid1.OptionsBehavior.ResizeRowHeaders = false;
            this.propertyGrid1.OptionsView.AllowReadOnlyRowAppearance = DevExpress.Utils.DefaultBoolean.True;
            this.propertyGrid1.OptionsView.FixedLineWidth = 1;
            this.propertyGrid1.Padding = new System.Windows.Forms.Padding(2, 3, 2, 3);
            this.propertyGrid1.ShowButtonMode = DevExpress.XtraVerticalGrid.ShowButtonModeEnum.ShowAlways;
            this.propertyGrid1.Size = new System.Drawing.Size(1031, 427);
            this.propertyGrid1.TabIndex = 0;
            // 
            // propertyDescriptionControl1
            // 
            this.propertyDescriptionControl1.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.Simple;
            this.propertyDescriptionControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyDescriptionControl1.Location = new System.Drawing.Point(0, 0);
            this.propertyDescriptionControl1.Name = StringTable.alp(-136268350);
            this.propertyDescriptionControl1.PropertyGrid = this.propertyGrid1;
            this.propertyDescriptionControl1.Size = new System.Drawing.Size(1031, 56);
            this.propertyDescriptionControl1.TabIndex = 0;
            this.propertyDescriptionControl1.TabStop = false;
            // 
            // tablePanelGrid
            // 
            this.tablePanelGrid.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 55F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 55F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.Relative, 50F)});
            this.tablePanelGrid.Controls.Add(this.spinEditVertSpacing);
            this.tablePanelGrid.Controls.Add(this.spinEditHorizSpacing);
            this.tablePanelGrid.Controls.Add(this.btnDisplayGridSize);
            this.tablePanelGrid.Controls.Add(this.lblHorizSpacing);
            this.tablePanelGrid.Controls.Add(this.lblVertSpacing);
            this.tablePanelGrid.Controls.Add(this.cbxShowGrid);
            this.tablePanelGrid.Controls.Add(this.lblShowGrid);
            this.tablePanelGrid.Dock = System.Windows.Forms.DockStyle.Top;
            this.tablePanelGrid.Location = new System.Drawing.Point(0, 0);
            this.tablePanelGrid.Name = StringTable.alp(-136268335);
            this.tablePanelGrid.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F)});
            this.tablePanelGrid.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tablePanelGrid.Size = new System.Drawing.Size(1031, 94);
            this.tablePanelGrid.TabIndex = 11;
            // 
            // spinEditVertSpacing
            // 
            this.tablePanelGrid.SetColumn(this.spinEditVertSpacing, 1);
            this.spinEditVertSpacing.EditValue = new decimal(new int[] { 1, 0, 0, 196608 });
            this.spinEditVertSpacing.Location = new System.Drawing.Point(357, 43);
            this.spinEditVertSpacing.Name = StringTable.alp(-136268317);
            this.spinEditVertSpacing.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditVertSpacing.Properties.DisplayFormat.FormatString = StringTable.alp(-136124356);
            this.spinEditVertSpacing.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditVertSpacing.Properties.MaxValue = new decimal(new int[] { 100000, 0, 0, 0 });
            this.spinEditVertSpacing.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 196608 });
            this.tablePanelGrid.SetRow(this.spinEditVertSpacing, 2);
            this.spinEditVertSpacing.Size = new System.Drawing.Size(348, 20);
            this.spinEditVertSpacing.TabIndex = 11;
            // 
            // spinEditHorizSpacing
            // 
            this.tablePanelGrid.SetColumn(this.spinEditHorizSpacing, 1);
            this.spinEditHorizSpacing.EditValue = new decimal(new int[] { 1, 0, 0, 196608 });
            this.spinEditHorizSpacing.Location = new System.Drawing.Point(357, 23);
            this.spinEditHorizSpacing.Name = StringTable.alp(-136268290);
            this.spinEditHorizSpacing.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditHorizSpacing.Properties.DisplayFormat.FormatString = StringTable.alp(-136124356);
            this.spinEditHorizSpacing.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.spinEditHorizSpacing.Properties.MaxValue = new decimal(new int[] { 100000, 0, 0, 0 });
            this.spinEditHorizSpacing.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 196608 });
            this.tablePanelGrid.SetRow(this.spinEditHorizSpacing, 1);
            this.spinEditHorizSpacing.Size = new System.Drawing.Size(348, 20);
            this.spinEditHorizSpacing.TabIndex = 10;
            // 
            // btnDisplayGridSize
            // 
            this.btnDisplayGridSize.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.btnDisplayGridSize.AutoSize = true;
            this.tablePanelGrid.SetColumn(this.btnDisplayGridSize, 2);
            this.btnDisplayGridSize.Location = new System.Drawing.Point(712, 23);
            this.btnDisplayGridSize.Name = StringTable.alp(-136268790);
            this.tablePanelGrid.SetRow(this.btnDisplayGridSize, 1);
            this.btnDisplayGridSize.Size = new System.Drawing.Size(142, 14);
            this.btnDisplayGridSize.TabIndex = 9;
            this.btnDisplayGridSize.Text = StringTable.alp(-136268766);
            this.toolTip1.SetToolTip(this.btnDisplayGridSize, StringTable.alp(-136268732));
            this.btnDisplayGridSize.Click += new System.EventHandler(this.btnDisplayGridSize_Click);
            // 
            // lblHorizSpacing
            // 
            this.lblHorizSpacing.AutoSize = true;
            this.tablePanelGrid.SetColumn(this.lblHorizSpacing, 0);
            this.lblHorizSpacing.Location = new System.Drawing.Point(3, 23);
            this.lblHorizSpacing.Name = StringTable.alp(-136074919);
            this.tablePanelGrid.SetRow(this.lblHorizSpacing, 1);
            this.lblHorizSpacing.Size = new System.Drawing.Size(39, 13);
            this.lblHorizSpacing.TabIndex = 5;
            this.lblHorizSpacing.Text = StringTable.alp(-136116530);
            this.lblHorizSpacing.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lblVertSpacing
            // 
            this.lblVertSpacing.AutoSize = true;
            this.tablePanelGrid.SetColumn(this.lblVertSpacing, 0);
            this.lblVertSpacing.Location = new System.Drawing.Point(3, 43);
            this.lblVertSpacing.Name = StringTable.alp(-136074863);
            this.tablePanelGrid.SetRow(this.lblVertSpacing, 2);
            this.lblVertSpacing.Size = new System.Drawing.Size(42, 13);
            this.lblVertSpacing.TabIndex = 7;
            this.lblVertSpacing.Text = StringTable.alp(-136275938);
            this.lblVertSpacing.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // cbxShowGrid
            // 
            this.cbxShowGrid.AutoSize = true;
            this.tablePanelGrid.SetColumn(this.cbxShowGrid, 1);
            this.cbxShowGrid.Location = new System.Drawing.Point(357, 3);
            this.cbxShowGrid.Name = StringTable.alp(-136268639);
            this.tablePanelGrid.SetRow(this.cbxShowGrid, 0);
            this.cbxShowGrid.Size = new System.Drawing.Size(15, 14);
            this.cbxShowGrid.TabIndex = 1;
            this.toolTip1.SetToolTip(this.cbxShowGrid, StringTable.alp(-136279911));
            this.cbxShowGrid.UseVisualStyleBackColor = true;
            // 
            // lblShowGrid
            // 
            this.lblShowGrid.AutoSize = true;
            this.tablePanelGrid.SetColumn(this.lblShowGrid, 0);
            this.lblShowGrid.Location = new System.Drawing.Point(3, 3);
            this.lblShowGrid.Name = StringTable.alp(-136074946);
            this.tablePanelGrid.SetRow(this.lblShowGrid, 0);
            this.lblShowGrid.Size = new System.Drawing.Size(115, 13);
            this.lblShowGrid.TabIndex = 0;
            this.lblShowGrid.Text = StringTable.alp(-136268615);
            // 
            // tabPageTooltips
            // 
            this.tabPageTooltips.Controls.Add(this.tablePanelTooltips);
            this.tabPageTooltips.Name = StringTable.alp(-136268579);
            this.tabPageTooltips.Size = new System.Drawing.Size(1031, 587);
            this.tabPageTooltips.Text = StringTable.alp(-136250579);
            // 
            // tablePanelTooltips
            // 
            this.tablePanelTooltips.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 5F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 55F)});
            this.tablePanelTooltips.Controls.Add(this.nudTooltipDelay);
            this.tablePanelTooltips.Controls.Add(this.lblTooltipDelay);
            this.tablePanelTooltips.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanelTooltips.Location = new System.Drawing.Point(0, 0);
            this.tablePanelTooltips.Name = StringTable.alp(-136268561);
            this.tablePanelTooltips.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F)});
            this.tablePanelTooltips.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tablePanelTooltips.Size = new System.Drawing.Size(1031, 587);
            this.tablePanelTooltips.TabIndex = 4;
            // 
            // nudTooltipDelay
            // 
            this.tablePanelTooltips.SetColumn(this.nudTooltipDelay, 1);
            this.nudTooltipDelay.EditValue = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudTooltipDelay.Location = new System.Drawing.Point(23, 3);
            this.nudTooltipDelay.Name = StringTable.alp(-136268551);
            this.nudTooltipDelay.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.nudTooltipDelay.Properties.MaxValue = new decimal(new int[] { 10000, 0, 0, 0 });
            this.nudTooltipDelay.Properties.MinValue = new decimal(new int[] { 1, 0, 0, 0 });
            this.tablePanelTooltips.SetRow(this.nudTooltipDelay, 0);
            this.nudTooltipDelay.Size = new System.Drawing.Size(76, 20);
            this.nudTooltipDelay.TabIndex = 2;
            this.nudTooltipDelay.ToolTip = StringTable.alp(-136269034);
            // 
            // lblTooltipDelay
            // 
            this.lblTooltipDelay.AutoSize = true;
            this.tablePanelTooltips.SetColumn(this.lblTooltipDelay, 0);
            this.lblTooltipDelay.Location = new System.Drawing.Point(3, 0);
            this.lblTooltipDelay.Name = StringTable.alp(-136074386);
            this.tablePanelTooltips.SetRow(this.lblTooltipDelay, 0);
            this.lblTooltipDelay.Size = new System.Drawing.Size(14, 20);
            this.lblTooltipDelay.TabIndex = 1;
            this.lblTooltipDelay.Text = StringTable.alp(-136268966);
            this.lblTooltipDelay.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // tabPageLegend
            // 
            this.tabPageLegend.Controls.Add(this.tablePanelLegend);
            this.tabPageLegend.Name = StringTable.alp(-136268941);
            this.tabPageLegend.Size = new System.Drawing.Size(1031, 587);
            this.tabPageLegend.Text = StringTable.alp(-136268928);
            // 
            // tablePanelLegend
            // 
            this.tablePanelLegend.Columns.AddRange(new DevExpress.Utils.Layout.TablePanelColumn[] {
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 55F),
            new DevExpress.Utils.Layout.TablePanelColumn(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 50F)});
            this.tablePanelLegend.Controls.Add(this.cbxShowScaleBar);
            this.tablePanelLegend.Controls.Add(this.cboLegendAlignment);
            this.tablePanelLegend.Controls.Add(this.cbMostVisible);
            this.tablePanelLegend.Controls.Add(this.lblLegendAlignment);
            this.tablePanelLegend.Controls.Add(this.propertyGrid2);
            this.tablePanelLegend.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tablePanelLegend.Location = new System.Drawing.Point(0, 0);
            this.tablePanelLegend.Name = StringTable.alp(-136268899);
            this.tablePanelLegend.Rows.AddRange(new DevExpress.Utils.Layout.TablePanelRow[] {
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F),
            new DevExpress.Utils.Layout.TablePanelRow(DevExpress.Utils.Layout.TablePanelEntityStyle.AutoSize, 26F)});
            this.tablePanelLegend.ShowGrid = DevExpress.Utils.DefaultBoolean.False;
            this.tablePanelLegend.Size = new System.Drawing.Size(1031, 587);
            this.tablePanelLegend.TabIndex = 5;
            // 
            // cbxShowScaleBar
            // 
            this.cbxShowScaleBar.AutoSize = true;
            this.tablePanelLegend.SetColumn(this.cbxShowScaleBar, 0);
            this.cbxShowScaleBar.Location = new System.Drawing.Point(3, 23);
            this.cbxShowScaleBar.Name = StringTable.alp(-136268881);
            this.tablePanelLegend.SetRow(this.cbxShowScaleBar, 1);
            this.cbxShowScaleBar.Size = new System.Drawing.Size(14, 14);
            this.cbxShowScaleBar.TabIndex = 1;
            this.cbxShowScaleBar.Text = StringTable.alp(-136268859);
            this.cbxShowScaleBar.UseVisualStyleBackColor = true;
            // 
            // cboLegendAlignment
            // 
            this.tablePanelLegend.SetColumn(this.cboLegendAlignment, 2);
            this.cboLegendAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboLegendAlignment.FormattingEnabled = true;
            this.cboLegendAlignment.Location = new System.Drawing.Point(42, 2);
            this.cboLegendAlignment.Margin = new System.Windows.Forms.Padding(2);
            this.cboLegendAlignment.Name = StringTable.alp(-136268848);
            this.tablePanelLegend.SetRow(this.cboLegendAlignment, 0);
            this.cboLegendAlignment.Size = new System.Drawing.Size(154, 21);
            this.cboLegendAlignment.TabIndex = 2;
            // 
            // cbMostVisible
            // 
            this.cbMostVisible.AutoSize = true;
            this.tablePanelLegend.SetColumn(this.cbMostVisible, 0);
            this.cbMostVisible.Location = new System.Drawing.Point(3, 3);
            this.cbMostVisible.Name = StringTable.alp(-136268819);
            this.tablePanelLegend.SetRow(this.cbMostVisible, 0);
            this.cbMostVisible.Size = new System.Drawing.Size(14, 14);
            this.cbMostVisible.TabIndex = 0;
            this.cbMostVisible.Text = StringTable.alp(-136268807);
            this.cbMostVisible.UseVisualStyleBackColor = true;
            // 
            // lblLegendAlignment
            // 
            this.lblLegendAlignment.AutoSize = true;
            this.tablePanelLegend.SetColumn(this.lblLegendAlignment, 1);
            this.lblLegendAlignment.Location = new System.Drawing.Point(22, 0);
            this.lblLegendAlignment.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.lblLegendAlignment.Name = StringTable.alp(-136076723);
            this.tablePanelLegend.SetRow(this.lblLegendAlignment, 0);
            this.lblLegendAlignment.Size = new System.Drawing.Size(16, 20);
            this.lblLegendAlignment.TabIndex = 3;
            this.lblLegendAlignment.Text = StringTable.alp(-136269301);
            this.lblLegendAlignment.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // propertyGrid2
            // 
            this.tablePanelLegend.SetColumn(this.propertyGrid2, 0);
            this.tablePanelLegend.SetColumnSpan(this.propertyGrid2, 3);
            this.propertyGrid2.Cursor = System.Windows.Forms.Cursors.Default;
            this.propertyGrid2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid2.Location = new System.Drawing.Point(3, 43);
            this.propertyGrid2.Name = StringTable.alp(-136269277);
            this.propertyGrid2.OptionsView.AllowReadOnlyRowAppearance = DevExpress.Utils.DefaultBoolean.True;
            this.tablePanelLegend.SetRow(this.propertyGrid2, 2);
            this.propertyGrid2.Size = new System.Drawing.Size(1025, 541);
            this.propertyGrid2.TabIndex = 0;
            // 
            // lblSnapResolution
            // 
            this.lblSnapResolution.AutoSize = true;
            this.tablePanelDrawing.SetColumn(this.lblSnapResolution, 0);
            this.lblSnapResolution.Location = new System.Drawing.Point(3, 58);
            this.lblSnapResolution.Name = StringTable.alp(-136104444);
            this.tablePanelDrawing.SetRow(this.lblSnapResolution, 2);
            this.lblSnapResolution.Size = new System.Drawing.Size(85, 13);
            this.lblSnapResolution.TabIndex = 4;
            this.lblSnapResolution.Text = StringTable.alp(-136269264);
            // 
            // spinEditSnapResolution
            // 
            this.tablePanelDrawing.SetColumn(this.spinEditSnapResolution, 1);
            this.spinEditSnapResolution.EditValue = new decimal(new int[] { 3, 0, 0, 0 });
            this.spinEditSnapResolution.Location = new System.Drawing.Point(113, 55);
            this.spinEditSnapResolution.Name = StringTable.alp(-136269239);
            this.spinEditSnapResolution.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.spinEditSnapResolution.Properties.MaxValue = new decimal(new int[] { 32, 0, 0, 0 });
            this.tablePanelDrawing.SetRow(this.spinEditSnapResolution, 2);
            this.spinEditSnapResolution.Size = new System.Drawing.Size(51, 20);
            this.spinEditSnapResolution.TabIndex = 5;
            // 
            // ucSceneProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.xtraTabControl1);
            this.Name = StringTable.alp(-136269216);
            this.Size = new System.Drawing.Size(776, 589);
            ((System.ComponentModel.ISupportInitialize)(this.xtraTabControl1)).EndInit();
            this.xtraTabControl1.ResumeLayout(false);
            this.tabPageGeneral.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tablePanelGeneral)).EndInit();
            this.tablePanelGeneral.ResumeLayout(false);
            this.tablePanelGeneral.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudCrossHairRadiusmm)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEdit_DrawTimeLimit.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditCrossHairPenWidth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.colourPickEditBgColour.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cpCrosshairPen.Properties)).EndInit();
            this.tabPageProjection.ResumeLayout(false);
            this.tabPageView.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tablePanelView)).EndInit();
            this.tablePanelView.ResumeLayout(false);
            this.tablePanelView.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditViewDistance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditViewDepth.Properties)).EndInit();
            this.tabPageLoading.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tablePanelLoading)).EndInit();
            this.tablePanelLoading.ResumeLayout(false);
            this.tablePanelLoading.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditStaticLoadSizeMbTreshold.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditImages.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditAnnotations.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditMaxVisOjbs.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditLoadBufferFactor.Properties)).EndInit();
            this.tabPageDrawing.ResumeLayout(false);
            this.tabPageDrawing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanelDrawing)).EndInit();
            this.tablePanelDrawing.ResumeLayout(false);
            this.tablePanelDrawing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditDrawingVerticalTolerance.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSnapDepth.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.nudHookResolution.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditActiveDepth.Properties)).EndInit();
            this.tabPageGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel1)).EndInit();
            this.splitContainerControl1.Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1.Panel2)).EndInit();
            this.splitContainerControl1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainerControl1)).EndInit();
            this.splitContainerControl1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.propertyGrid1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tablePanelGrid)).EndInit();
            this.tablePanelGrid.ResumeLayout(false);
            this.tablePanelGrid.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditVertSpacing.Properties)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditHorizSpacing.Properties)).EndInit();
            this.tabPageTooltips.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tablePanelTooltips)).EndInit();
            this.tablePanelTooltips.ResumeLayout(false);
            this.tablePanelTooltips.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudTooltipDelay.Properties)).EndInit();
            this.tabPageLegend.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.tablePanelLegend)).EndInit();
            this.tablePanelLegend.ResumeLayout(false);
            this.tablePanelLegend.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.propertyGrid2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.spinEditSnapResolution.Properties)).EndInit();
            this.ResumeLayout(false);

        }

        private DevExpress.XtraTab.XtraTabControl xtraTabControl1;
        private DevExpress.XtraTab.XtraTabPage tabPageGeneral;
        private DevExpress.XtraTab.XtraTabPage tabPageProjection;
        private DevExpress.XtraTab.XtraTabPage tabPageView;
        private DevExpress.XtraTab.XtraTabPage tabPageLoading;
        private System.Windows.Forms.Label lblBackgroundColour;
        private System.Windows.Forms.Label lblShowAxes;
        private System.Windows.Forms.ComboBox cboRenderer;
        private System.Windows.Forms.ComboBox cboFillMode;
        private System.Windows.Forms.Label lblRenderer;
        private System.Windows.Forms.CheckBox cbShowAxes;
        private System.Windows.Forms.Label lblFillMode;
        private System.Windows.Forms.Label lblViewDepth;
        private System.Windows.Forms.Label lblViewDistance;
        private System.Windows.Forms.Label lblBackgroundLoading;
        private System.Windows.Forms.CheckBox cbBackgroundLayerLoading;
        private System.Windows.Forms.Label lblLoadBufferFactor;
        private System.Windows.Forms.Label lblMaxGeometries;
        private System.Windows.Forms.ToolTip toolTip1;
        private DevExpress.XtraTab.XtraTabPage tabPageDrawing;
        private System.Windows.Forms.Label lblMaxImages;
        private System.Windows.Forms.Label lblMaxAnnotations;
        private System.Windows.Forms.CheckBox cbDisplayCrossHair;
        private System.Windows.Forms.Label lblCrosshair;
        private System.Windows.Forms.Label lblCrosshairColour;
        private System.Windows.Forms.Label lblCrosshairPenWidth;
        private DevExpress.XtraTab.XtraTabPage tabPageGrid;
        private System.Windows.Forms.Label lblShowGrid;
        private System.Windows.Forms.CheckBox cbxShowGrid;
        private DevExpress.XtraVerticalGrid.PropertyGridControl propertyGrid1;
        private DevExpress.XtraVerticalGrid.PropertyDescriptionControl propertyDescriptionControl1;
        private DevExpress.XtraTab.XtraTabPage tabPageTooltips;
        private System.Windows.Forms.Label lblTooltipDelay;
        private System.Windows.Forms.Label lblStaticLoadSize;
        private DevExpress.XtraEditors.ColorPickEdit colourPickEditBgColour;
        private DevExpress.XtraEditors.ColorPickEdit cpCrosshairPen;
        private System.Windows.Forms.Label lblDrawTimeLimit;
        private System.Windows.Forms.Label lblHorizSpacing;
        private System.Windows.Forms.Label lblVertSpacing;
        private DevExpress.XtraEditors.SimpleButton btnDisplayGridSize;
        private DevExpress.XtraTab.XtraTabPage tabPageLegend;
        private System.Windows.Forms.CheckBox cbMostVisible;
        private System.Windows.Forms.CheckBox cbxShowScaleBar;
        private ucProjection ucProjection1;
        private System.Windows.Forms.Label lblLegendAlignment;
        private System.Windows.Forms.ComboBox cboLegendAlignment;
        private System.Windows.Forms.CheckBox cbxFlipColoursBG;
        private DevExpress.XtraVerticalGrid.PropertyGridControl propertyGrid2;
        private DevExpress.Utils.Layout.TablePanel tablePanelDrawing;
        private DevExpress.XtraEditors.SpinEdit spinEditDrawingVerticalTolerance;
        private DevExpress.XtraEditors.SpinEdit spinEditSnapDepth;
        private DevExpress.XtraEditors.SpinEdit nudHookResolution;
        private DevExpress.XtraEditors.SpinEdit spinEditActiveDepth;
        private System.Windows.Forms.Label lblVerticalTolerance;
        private System.Windows.Forms.Label lblActiveDepth;
        private System.Windows.Forms.Label lblSnapDepth;
        private System.Windows.Forms.Label lblHookResolution;
        private DevExpress.Utils.Layout.TablePanel tablePanelLoading;
        private DevExpress.XtraEditors.SpinEdit spinEditMaxVisOjbs;
        private DevExpress.XtraEditors.SpinEdit spinEditLoadBufferFactor;
        private DevExpress.XtraEditors.SpinEdit spinEditStaticLoadSizeMbTreshold;
        private DevExpress.XtraEditors.SpinEdit spinEditImages;
        private DevExpress.XtraEditors.SpinEdit spinEditAnnotations;
        private DevExpress.Utils.Layout.TablePanel tablePanelGeneral;
        private DevExpress.XtraEditors.SpinEdit spinEdit_DrawTimeLimit;
        private DevExpress.XtraEditors.SpinEdit spinEditCrossHairPenWidth;
        private DevExpress.Utils.Layout.TablePanel tablePanelView;
        private DevExpress.XtraEditors.SpinEdit spinEditViewDistance;
        private DevExpress.XtraEditors.SpinEdit spinEditViewDepth;
        private DevExpress.XtraEditors.SplitContainerControl splitContainerControl1;
        private DevExpress.Utils.Layout.TablePanel tablePanelGrid;
        private DevExpress.XtraEditors.SpinEdit spinEditVertSpacing;
        private DevExpress.XtraEditors.SpinEdit spinEditHorizSpacing;
        private DevExpress.Utils.Layout.TablePanel tablePanelTooltips;
        private DevExpress.XtraEditors.SpinEdit nudTooltipDelay;
        private DevExpress.Utils.Layout.TablePanel tablePanelLegend;
        private System.Windows.Forms.NumericUpDown nudCrossHairRadiusmm;
        private System.Windows.Forms.Label lblCrossHairRadius;
        private DevExpress.XtraEditors.SpinEdit spinEditSnapResolution;
        private System.Windows.Forms.Label lblSnapResolution;
    }
}
