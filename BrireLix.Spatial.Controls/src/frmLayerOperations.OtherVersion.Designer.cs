namespace BrireLix.Spatial.Controls
{
	partial class frmLayerOperations
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLayerOperations));
			this.splitContainerMain = new System.Windows.Forms.SplitContainer();
			this.tcOperations = new System.Windows.Forms.TabControl();
			this.tpBuffer = new System.Windows.Forms.TabPage();
			this.tabInformationAggregation = new System.Windows.Forms.TabControl();
			this.tpInfoManualType = new System.Windows.Forms.TabPage();
			this.nudWorldScale = new System.Windows.Forms.NumericUpDown();
			this.lblWorldScale = new System.Windows.Forms.Label();
			this.tpInfoLayerAttributes = new System.Windows.Forms.TabPage();
			this.lblAggValue = new System.Windows.Forms.Label();
			this.nudAggValue = new System.Windows.Forms.NumericUpDown();
			this.cboRadiusScalingField = new System.Windows.Forms.ComboBox();
			this.lblField = new System.Windows.Forms.Label();
			this.lblLayer = new System.Windows.Forms.Label();
			this.layerChoicesBuffer = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
			this.tpClip = new System.Windows.Forms.TabPage();
			this.lblClipWKT = new System.Windows.Forms.Label();
			this.txtClipWKT = new System.Windows.Forms.TextBox();
			this.cmsClipWKT = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuClipboardWKT = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuPasteWKT = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuCopyWKT = new System.Windows.Forms.ToolStripMenuItem();
			this.tpIntersectionJoin = new System.Windows.Forms.TabPage();
			this.chkIfIntersections = new System.Windows.Forms.CheckBox();
			this.chkRemainingBottom = new System.Windows.Forms.CheckBox();
			this.chkRemainingTop = new System.Windows.Forms.CheckBox();
			this.tpContour = new System.Windows.Forms.TabPage();
			this.chkFilledContours = new System.Windows.Forms.CheckBox();
			this.nudContourInterval = new System.Windows.Forms.NumericUpDown();
			this.lblContourInterval = new System.Windows.Forms.Label();
			this.nudContourTo = new System.Windows.Forms.NumericUpDown();
			this.lblContourTo = new System.Windows.Forms.Label();
			this.nudContourFrom = new System.Windows.Forms.NumericUpDown();
			this.lblContourFrom = new System.Windows.Forms.Label();
			this.cboContourColumn = new System.Windows.Forms.ComboBox();
			this.lblContourColumn = new System.Windows.Forms.Label();
			this.tpDistance = new System.Windows.Forms.TabPage();
			this.nudJoinDistance = new System.Windows.Forms.NumericUpDown();
			this.lblJoinDistance = new System.Windows.Forms.Label();
			this.chkRemainingItems = new System.Windows.Forms.CheckBox();
			this.chkPropagateItem = new System.Windows.Forms.CheckBox();
			this.chkAttribToAllWithinDistance = new System.Windows.Forms.CheckBox();
			this.tpDrape = new System.Windows.Forms.TabPage();
			this.btnRemoveSurfaces = new DevExpress.XtraEditors.SimpleButton();
			this.btnAddSurfaces = new DevExpress.XtraEditors.SimpleButton();
			this.clipSurfacesListGeometryCollection = new ucGeometryCollection();
			this.tpVoronoi = new System.Windows.Forms.TabPage();
			this.nudVoronoiBoxPadding = new System.Windows.Forms.NumericUpDown();
			this.lblVoronoiBoxPadding = new System.Windows.Forms.Label();
			this.chkVoronoiDrawBox = new System.Windows.Forms.CheckBox();
			this.nudVoronoiBoundaryCellSize = new System.Windows.Forms.NumericUpDown();
			this.lblVoronoiBoundaryCellSize = new System.Windows.Forms.Label();
			this.nudVoronoiInternalCellSize = new System.Windows.Forms.NumericUpDown();
			this.lblVoronoiInternalCellSize = new System.Windows.Forms.Label();
			this.tpGridData = new System.Windows.Forms.TabPage();
			this.tcGridSettings = new System.Windows.Forms.TabControl();
			this.tpGridDimensions = new System.Windows.Forms.TabPage();
			this.pnlGridDimensions = new System.Windows.Forms.Panel();
			this.chkUseZeroForMissing = new System.Windows.Forms.CheckBox();
			this.lblY = new System.Windows.Forms.Label();
			this.radDivisionsFixed = new System.Windows.Forms.RadioButton();
			this.radDimensionsFixed = new System.Windows.Forms.RadioButton();
			this.radCellsFixed = new System.Windows.Forms.RadioButton();
			this.btnDefaultGrid = new DevExpress.XtraEditors.SimpleButton();
			this.lblZ = new System.Windows.Forms.Label();
			this.ntxtMinZ = new System.Windows.Forms.NumericUpDown();
			this.ntxtDivZ = new System.Windows.Forms.NumericUpDown();
			this.nudZLength = new System.Windows.Forms.NumericUpDown();
			this.ntxtCellZ = new System.Windows.Forms.NumericUpDown();
			this.lblCellSize = new System.Windows.Forms.Label();
			this.lblX = new System.Windows.Forms.Label();
			this.ntxtCellY = new System.Windows.Forms.NumericUpDown();
			this.nudYLength = new System.Windows.Forms.NumericUpDown();
			this.ntxtDivY = new System.Windows.Forms.NumericUpDown();
			this.ntxtMinY = new System.Windows.Forms.NumericUpDown();
			this.lblLengths = new System.Windows.Forms.Label();
			this.lblDivisions = new System.Windows.Forms.Label();
			this.ntxtCellX = new System.Windows.Forms.NumericUpDown();
			this.lblBasePoint = new System.Windows.Forms.Label();
			this.nudXLength = new System.Windows.Forms.NumericUpDown();
			this.ntxtDivX = new System.Windows.Forms.NumericUpDown();
			this.ntxtMinX = new System.Windows.Forms.NumericUpDown();
			this.tpGridInterpolation = new System.Windows.Forms.TabPage();
			this.nudExponent = new System.Windows.Forms.NumericUpDown();
			this.lblExponent = new System.Windows.Forms.Label();
			this.nudMaxToConsider = new System.Windows.Forms.NumericUpDown();
			this.lblMaxToConsider = new System.Windows.Forms.Label();
			this.nudMinToConsider = new System.Windows.Forms.NumericUpDown();
			this.lblMinToConsider = new System.Windows.Forms.Label();
			this.nudSearchRadius = new System.Windows.Forms.NumericUpDown();
			this.lblSearchRadius = new System.Windows.Forms.Label();
			this.lblSmoothingMethod = new System.Windows.Forms.Label();
			this.cboSmoothingMethod = new System.Windows.Forms.ComboBox();
			this.gridGridDataFormulas = new DevExpress.XtraGrid.GridControl();
			this.cmsGridFormulas = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.mnuRemoveFormula = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMoveUp = new System.Windows.Forms.ToolStripMenuItem();
			this.mnuMoveDown = new System.Windows.Forms.ToolStripMenuItem();
			this.gridViewGridDataFormulas = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.colField = new DevExpress.XtraGrid.Columns.GridColumn();
			this.cboEvaluate = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.colAggregation = new DevExpress.XtraGrid.Columns.GridColumn();
			this.cboAggregation = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
			this.colNewName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.tpLayerTables = new System.Windows.Forms.TabPage();
			this.gridLayersToAggregate = new DevExpress.XtraGrid.GridControl();
			this.gvLayersToAggregate = new DevExpress.XtraGrid.Views.Grid.GridView();
			this.gridFormulaName = new DevExpress.XtraGrid.Columns.GridColumn();
			this.gridFormulaPrefix = new DevExpress.XtraGrid.Columns.GridColumn();
			this.tpGeneralOperations = new System.Windows.Forms.TabPage();
			this.generalOperationsView = new ucGeneralOperation();
			this.chkUseSelected = new System.Windows.Forms.CheckBox();
			this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
			this.btnOk = new DevExpress.XtraEditors.SimpleButton();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).BeginInit();
			this.splitContainerMain.Panel1.SuspendLayout();
			this.splitContainerMain.Panel2.SuspendLayout();
			this.splitContainerMain.SuspendLayout();
			this.tcOperations.SuspendLayout();
			this.tpBuffer.SuspendLayout();
			this.tabInformationAggregation.SuspendLayout();
			this.tpInfoManualType.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudWorldScale)).BeginInit();
			this.tpInfoLayerAttributes.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAggValue)).BeginInit();
			this.tpClip.SuspendLayout();
			this.cmsClipWKT.SuspendLayout();
			this.tpIntersectionJoin.SuspendLayout();
			this.tpContour.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudContourInterval)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudContourTo)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudContourFrom)).BeginInit();
			this.tpDistance.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudJoinDistance)).BeginInit();
			this.tpDrape.SuspendLayout();
			this.tpVoronoi.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudVoronoiBoxPadding)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudVoronoiBoundaryCellSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudVoronoiInternalCellSize)).BeginInit();
			this.tpGridData.SuspendLayout();
			this.tcGridSettings.SuspendLayout();
			this.tpGridDimensions.SuspendLayout();
			this.pnlGridDimensions.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.ntxtMinZ)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtDivZ)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudZLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtCellZ)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtCellY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudYLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtDivY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtMinY)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtCellX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudXLength)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtDivX)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtMinX)).BeginInit();
			this.tpGridInterpolation.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudExponent)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxToConsider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinToConsider)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSearchRadius)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gridGridDataFormulas)).BeginInit();
			this.cmsGridFormulas.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridViewGridDataFormulas)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cboEvaluate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.cboAggregation)).BeginInit();
			this.tpLayerTables.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.gridLayersToAggregate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.gvLayersToAggregate)).BeginInit();
			this.tpGeneralOperations.SuspendLayout();
			this.SuspendLayout();
			// 
			// splitContainerMain
			// 
			this.splitContainerMain.Dock = System.Windows.Forms.DockStyle.Fill;
			this.splitContainerMain.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
			this.splitContainerMain.Location = new System.Drawing.Point(0, 0);
			this.splitContainerMain.Name = "splitContainerMain";
			this.splitContainerMain.Orientation = System.Windows.Forms.Orientation.Horizontal;
			this.splitContainerMain.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
			this.splitContainerMain.Panel1.Controls.Add(this.tcOperations);
			this.splitContainerMain.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.splitContainerMain.Panel2.Controls.Add(this.chkUseSelected);
			this.splitContainerMain.Panel2.Controls.Add(this.btnCancel);
			this.splitContainerMain.Panel2.Controls.Add(this.btnOk);
			this.splitContainerMain.Size = new System.Drawing.Size(502, 437);
			this.splitContainerMain.SplitterDistance = 341;
			this.splitContainerMain.TabIndex = 0;
			// 
			// tcOperations
			// 
			this.tcOperations.Controls.Add(this.tpBuffer);
			this.tcOperations.Controls.Add(this.tpClip);
			this.tcOperations.Controls.Add(this.tpIntersectionJoin);
			this.tcOperations.Controls.Add(this.tpContour);
			this.tcOperations.Controls.Add(this.tpDistance);
			this.tcOperations.Controls.Add(this.tpDrape);
			this.tcOperations.Controls.Add(this.tpVoronoi);
			this.tcOperations.Controls.Add(this.tpGridData);
			this.tcOperations.Controls.Add(this.tpLayerTables);
			this.tcOperations.Controls.Add(this.tpGeneralOperations);
			this.tcOperations.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tcOperations.Location = new System.Drawing.Point(0, 0);
			this.tcOperations.Name = "tcOperations";
			this.tcOperations.SelectedIndex = 0;
			this.tcOperations.Size = new System.Drawing.Size(502, 341);
			this.tcOperations.TabIndex = 2;
			// 
			// tpBuffer
			// 
			this.tpBuffer.BackColor = System.Drawing.Color.Transparent;
			this.tpBuffer.Controls.Add(this.tabInformationAggregation);
			this.tpBuffer.Location = new System.Drawing.Point(4, 22);
			this.tpBuffer.Name = "tpBuffer";
			this.tpBuffer.Padding = new System.Windows.Forms.Padding(3);
			this.tpBuffer.Size = new System.Drawing.Size(494, 315);
			this.tpBuffer.TabIndex = 0;
			this.tpBuffer.Text = "Buffer";
			// 
			// tabInformationAggregation
			// 
			this.tabInformationAggregation.Controls.Add(this.tpInfoManualType);
			this.tabInformationAggregation.Controls.Add(this.tpInfoLayerAttributes);
			this.tabInformationAggregation.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabInformationAggregation.Location = new System.Drawing.Point(3, 3);
			this.tabInformationAggregation.Name = "tabInformationAggregation";
			this.tabInformationAggregation.SelectedIndex = 0;
			this.tabInformationAggregation.Size = new System.Drawing.Size(488, 309);
			this.tabInformationAggregation.TabIndex = 4;
			// 
			// tpInfoManualType
			// 
			this.tpInfoManualType.Controls.Add(this.nudWorldScale);
			this.tpInfoManualType.Controls.Add(this.lblWorldScale);
			this.tpInfoManualType.Location = new System.Drawing.Point(4, 22);
			this.tpInfoManualType.Name = "tpInfoManualType";
			this.tpInfoManualType.Padding = new System.Windows.Forms.Padding(3);
			this.tpInfoManualType.Size = new System.Drawing.Size(480, 283);
			this.tpInfoManualType.TabIndex = 0;
			this.tpInfoManualType.Text = "Fixed Distance";
			this.tpInfoManualType.UseVisualStyleBackColor = true;
			// 
			// nudWorldScale
			// 
			this.nudWorldScale.DecimalPlaces = 3;
			this.nudWorldScale.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.nudWorldScale.Location = new System.Drawing.Point(80, 6);
			this.nudWorldScale.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.nudWorldScale.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
			this.nudWorldScale.Name = "nudWorldScale";
			this.nudWorldScale.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.nudWorldScale.Size = new System.Drawing.Size(88, 20);
			this.nudWorldScale.TabIndex = 3;
			this.nudWorldScale.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudWorldScale.ThousandsSeparator = true;
			this.toolTip.SetToolTip(this.nudWorldScale, "Buffer distance in world units");
			// 
			// lblWorldScale
			// 
			this.lblWorldScale.AutoSize = true;
			this.lblWorldScale.Location = new System.Drawing.Point(7, 9);
			this.lblWorldScale.Name = "lblWorldScale";
			this.lblWorldScale.Size = new System.Drawing.Size(66, 13);
			this.lblWorldScale.TabIndex = 2;
			this.lblWorldScale.Text = "Distance:";
			// 
			// tpInfoLayerAttributes
			// 
			this.tpInfoLayerAttributes.Controls.Add(this.lblAggValue);
			this.tpInfoLayerAttributes.Controls.Add(this.nudAggValue);
			this.tpInfoLayerAttributes.Controls.Add(this.cboRadiusScalingField);
			this.tpInfoLayerAttributes.Controls.Add(this.lblField);
			this.tpInfoLayerAttributes.Controls.Add(this.lblLayer);
			this.tpInfoLayerAttributes.Controls.Add(this.layerChoicesBuffer);
			this.tpInfoLayerAttributes.Location = new System.Drawing.Point(4, 22);
			this.tpInfoLayerAttributes.Name = "tpInfoLayerAttributes";
			this.tpInfoLayerAttributes.Padding = new System.Windows.Forms.Padding(3);
			this.tpInfoLayerAttributes.Size = new System.Drawing.Size(480, 283);
			this.tpInfoLayerAttributes.TabIndex = 1;
			this.tpInfoLayerAttributes.Text = "Layer Attribute";
			this.tpInfoLayerAttributes.UseVisualStyleBackColor = true;
			// 
			// lblAggValue
			// 
			this.lblAggValue.AutoSize = true;
			this.lblAggValue.Location = new System.Drawing.Point(12, 77);
			this.lblAggValue.Name = "lblAggValue";
			this.lblAggValue.Size = new System.Drawing.Size(37, 13);
			this.lblAggValue.TabIndex = 5;
			this.lblAggValue.Text = "Scale:";
			// 
			// nudAggValue
			// 
			this.nudAggValue.DecimalPlaces = 2;
			this.nudAggValue.Location = new System.Drawing.Point(67, 75);
			this.nudAggValue.Maximum = new decimal(new int[] {
            276447231,
            23283,
            0,
            0});
			this.nudAggValue.Minimum = new decimal(new int[] {
            -727379969,
            232,
            0,
            -2147483648});
			this.nudAggValue.Name = "nudAggValue";
			this.nudAggValue.Size = new System.Drawing.Size(120, 20);
			this.nudAggValue.TabIndex = 4;
			// 
			// cboRadiusScalingField
			// 
			this.cboRadiusScalingField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.cboRadiusScalingField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboRadiusScalingField.FormattingEnabled = true;
			this.cboRadiusScalingField.Location = new System.Drawing.Point(67, 42);
			this.cboRadiusScalingField.Name = "cboRadiusScalingField";
			this.cboRadiusScalingField.Size = new System.Drawing.Size(409, 21);
			this.cboRadiusScalingField.TabIndex = 3;
			// 
			// lblField
			// 
			this.lblField.AutoSize = true;
			this.lblField.Location = new System.Drawing.Point(12, 45);
			this.lblField.Name = "lblField";
			this.lblField.Size = new System.Drawing.Size(45, 13);
			this.lblField.TabIndex = 2;
			this.lblField.Text = "Field:";
			// 
			// lblLayer
			// 
			this.lblLayer.AutoSize = true;
			this.lblLayer.Location = new System.Drawing.Point(12, 18);
			this.lblLayer.Name = "lblLayer";
			this.lblLayer.Size = new System.Drawing.Size(33, 13);
			this.lblLayer.TabIndex = 1;
			this.lblLayer.Text = "Layer";
			// 
			// layerChoicesBuffer
			// 
			this.layerChoicesBuffer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.layerChoicesBuffer.ExcludeBackground = true;
			this.layerChoicesBuffer.Location = new System.Drawing.Point(67, 14);
			this.layerChoicesBuffer.Manager = null;
			this.layerChoicesBuffer.Margin = new System.Windows.Forms.Padding(6);
			this.layerChoicesBuffer.Name = "layerChoicesBuffer";
			this.layerChoicesBuffer.OnlyWithData = true;
			this.layerChoicesBuffer.SelectedLayer = null;
			this.layerChoicesBuffer.Size = new System.Drawing.Size(407, 21);
			this.layerChoicesBuffer.TabIndex = 0;
			this.layerChoicesBuffer.SelectedLayerChanged += new System.EventHandler(this.btnMaxWorldExt_Click);
			// 
			// tpClip
			// 
			this.tpClip.BackColor = System.Drawing.Color.Transparent;
			this.tpClip.Controls.Add(this.lblClipWKT);
			this.tpClip.Controls.Add(this.txtClipWKT);
			this.tpClip.Location = new System.Drawing.Point(4, 22);
			this.tpClip.Name = "tpClip";
			this.tpClip.Padding = new System.Windows.Forms.Padding(3);
			this.tpClip.Size = new System.Drawing.Size(494, 315);
			this.tpClip.TabIndex = 1;
			this.tpClip.Text = "Clip";
			// 
			// lblClipWKT
			// 
			this.lblClipWKT.AutoSize = true;
			this.lblClipWKT.Location = new System.Drawing.Point(8, 3);
			this.lblClipWKT.Name = "lblClipWKT";
			this.lblClipWKT.Size = new System.Drawing.Size(72, 13);
			this.lblClipWKT.TabIndex = 1;
			this.lblClipWKT.Text = "Clip polygon:";
			// 
			// txtClipWKT
			// 
			this.txtClipWKT.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.txtClipWKT.ContextMenuStrip = this.cmsClipWKT;
			this.txtClipWKT.Location = new System.Drawing.Point(3, 19);
			this.txtClipWKT.MaxLength = 1;
			this.txtClipWKT.Multiline = true;
			this.txtClipWKT.Name = "txtClipWKT";
			this.txtClipWKT.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txtClipWKT.Size = new System.Drawing.Size(487, 276);
			this.txtClipWKT.TabIndex = 0;
			this.txtClipWKT.TextChanged += new System.EventHandler(this.txtClipWKT_TextChanged);
			// 
			// cmsClipWKT
			// 
			this.cmsClipWKT.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.cmsClipWKT.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuClipboardWKT,
            this.mnuPasteWKT,
            this.mnuCopyWKT});
			this.cmsClipWKT.Name = "cmsClipWKT";
			this.cmsClipWKT.Size = new System.Drawing.Size(196, 70);
			// 
			// mnuClipboardWKT
			// 
			this.mnuClipboardWKT.Name = "mnuClipboardWKT";
			this.mnuClipboardWKT.Size = new System.Drawing.Size(195, 22);
			this.mnuClipboardWKT.Text = "Paste from clipboard";
			this.mnuClipboardWKT.Click += new System.EventHandler(this.mnuClipboardWKT_Click);
			// 
			// mnuPasteWKT
			// 
			this.mnuPasteWKT.Enabled = false;
			this.mnuPasteWKT.Name = "mnuPasteWKT";
			this.mnuPasteWKT.Size = new System.Drawing.Size(195, 22);
			this.mnuPasteWKT.Text = "Paste clip geometry";
			this.mnuPasteWKT.Click += new System.EventHandler(this.mnuPasteWKT_Click);
			// 
			// mnuCopyWKT
			// 
			this.mnuCopyWKT.Name = "mnuCopyWKT";
			this.mnuCopyWKT.Size = new System.Drawing.Size(195, 22);
			this.mnuCopyWKT.Text = "Clear";
			this.mnuCopyWKT.Click += new System.EventHandler(this.mnuCopyWKT_Click);
			// 
			// tpIntersectionJoin
			// 
			this.tpIntersectionJoin.BackColor = System.Drawing.Color.Transparent;
			this.tpIntersectionJoin.Controls.Add(this.chkIfIntersections);
			this.tpIntersectionJoin.Controls.Add(this.chkRemainingBottom);
			this.tpIntersectionJoin.Controls.Add(this.chkRemainingTop);
			this.tpIntersectionJoin.Location = new System.Drawing.Point(4, 22);
			this.tpIntersectionJoin.Name = "tpIntersectionJoin";
			this.tpIntersectionJoin.Padding = new System.Windows.Forms.Padding(3);
			this.tpIntersectionJoin.Size = new System.Drawing.Size(494, 315);
			this.tpIntersectionJoin.TabIndex = 2;
			this.tpIntersectionJoin.Text = "Intersection Join";
			// 
			// chkIfIntersections
			// 
			this.chkIfIntersections.AutoSize = true;
			this.chkIfIntersections.Location = new System.Drawing.Point(6, 52);
			this.chkIfIntersections.Name = "chkIfIntersections";
			this.chkIfIntersections.Size = new System.Drawing.Size(148, 17);
			this.chkIfIntersections.TabIndex = 2;
			this.chkIfIntersections.Text = "Include intersections";
			this.chkIfIntersections.UseVisualStyleBackColor = true;
			// 
			// chkRemainingBottom
			// 
			this.chkRemainingBottom.AutoSize = true;
			this.chkRemainingBottom.Location = new System.Drawing.Point(6, 29);
			this.chkRemainingBottom.Name = "chkRemainingBottom";
			this.chkRemainingBottom.Size = new System.Drawing.Size(141, 17);
			this.chkRemainingBottom.TabIndex = 1;
			this.chkRemainingBottom.Text = "Include bottom remainders";
			this.chkRemainingBottom.UseVisualStyleBackColor = true;
			// 
			// chkRemainingTop
			// 
			this.chkRemainingTop.AutoSize = true;
			this.chkRemainingTop.Location = new System.Drawing.Point(6, 6);
			this.chkRemainingTop.Name = "chkRemainingTop";
			this.chkRemainingTop.Size = new System.Drawing.Size(124, 17);
			this.chkRemainingTop.TabIndex = 0;
			this.chkRemainingTop.Text = "Include top remainders";
			this.chkRemainingTop.UseVisualStyleBackColor = true;
			// 
			// tpContour
			// 
			this.tpContour.Controls.Add(this.chkFilledContours);
			this.tpContour.Controls.Add(this.nudContourInterval);
			this.tpContour.Controls.Add(this.lblContourInterval);
			this.tpContour.Controls.Add(this.nudContourTo);
			this.tpContour.Controls.Add(this.lblContourTo);
			this.tpContour.Controls.Add(this.nudContourFrom);
			this.tpContour.Controls.Add(this.lblContourFrom);
			this.tpContour.Controls.Add(this.cboContourColumn);
			this.tpContour.Controls.Add(this.lblContourColumn);
			this.tpContour.Location = new System.Drawing.Point(4, 22);
			this.tpContour.Name = "tpContour";
			this.tpContour.Padding = new System.Windows.Forms.Padding(3);
			this.tpContour.Size = new System.Drawing.Size(494, 315);
			this.tpContour.TabIndex = 3;
			this.tpContour.Text = "Contour";
			this.tpContour.UseVisualStyleBackColor = true;
			// 
			// chkFilledContours
			// 
			this.chkFilledContours.AutoSize = true;
			this.chkFilledContours.Location = new System.Drawing.Point(15, 119);
			this.chkFilledContours.Name = "chkFilledContours";
			this.chkFilledContours.Size = new System.Drawing.Size(134, 17);
			this.chkFilledContours.TabIndex = 8;
			this.chkFilledContours.Text = "Filled polygon contours";
			this.chkFilledContours.UseVisualStyleBackColor = true;
			// 
			// nudContourInterval
			// 
			this.nudContourInterval.DecimalPlaces = 3;
			this.nudContourInterval.Location = new System.Drawing.Point(111, 93);
			this.nudContourInterval.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
			this.nudContourInterval.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
			this.nudContourInterval.Name = "nudContourInterval";
			this.nudContourInterval.Size = new System.Drawing.Size(120, 20);
			this.nudContourInterval.TabIndex = 7;
			this.nudContourInterval.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// lblContourInterval
			// 
			this.lblContourInterval.AutoSize = true;
			this.lblContourInterval.Location = new System.Drawing.Point(12, 95);
			this.lblContourInterval.Name = "lblContourInterval";
			this.lblContourInterval.Size = new System.Drawing.Size(45, 13);
			this.lblContourInterval.TabIndex = 6;
			this.lblContourInterval.Text = "Interval:";
			// 
			// nudContourTo
			// 
			this.nudContourTo.DecimalPlaces = 3;
			this.nudContourTo.Location = new System.Drawing.Point(111, 67);
			this.nudContourTo.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
			this.nudContourTo.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
			this.nudContourTo.Name = "nudContourTo";
			this.nudContourTo.Size = new System.Drawing.Size(120, 20);
			this.nudContourTo.TabIndex = 5;
			// 
			// lblContourTo
			// 
			this.lblContourTo.AutoSize = true;
			this.lblContourTo.Location = new System.Drawing.Point(12, 69);
			this.lblContourTo.Name = "lblContourTo";
			this.lblContourTo.Size = new System.Drawing.Size(63, 13);
			this.lblContourTo.TabIndex = 4;
			this.lblContourTo.Text = "To value:";
			// 
			// nudContourFrom
			// 
			this.nudContourFrom.DecimalPlaces = 3;
			this.nudContourFrom.Location = new System.Drawing.Point(111, 41);
			this.nudContourFrom.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
			this.nudContourFrom.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
			this.nudContourFrom.Name = "nudContourFrom";
			this.nudContourFrom.Size = new System.Drawing.Size(120, 20);
			this.nudContourFrom.TabIndex = 3;
			// 
			// lblContourFrom
			// 
			this.lblContourFrom.AutoSize = true;
			this.lblContourFrom.Location = new System.Drawing.Point(12, 43);
			this.lblContourFrom.Name = "lblContourFrom";
			this.lblContourFrom.Size = new System.Drawing.Size(73, 13);
			this.lblContourFrom.TabIndex = 2;
			this.lblContourFrom.Text = "From value:";
			// 
			// cboContourColumn
			// 
			this.cboContourColumn.FormattingEnabled = true;
			this.cboContourColumn.Location = new System.Drawing.Point(111, 14);
			this.cboContourColumn.Name = "cboContourColumn";
			this.cboContourColumn.Size = new System.Drawing.Size(230, 21);
			this.cboContourColumn.TabIndex = 1;
			this.cboContourColumn.DropDown += new System.EventHandler(this.btnContourPopulateColumns_DropDown);
			this.cboContourColumn.SelectedIndexChanged += new System.EventHandler(this.cboContourColumn_SelectedIndexChanged);
			// 
			// lblContourColumn
			// 
			this.lblContourColumn.AutoSize = true;
			this.lblContourColumn.Location = new System.Drawing.Point(12, 17);
			this.lblContourColumn.Name = "lblContourColumn";
			this.lblContourColumn.Size = new System.Drawing.Size(48, 13);
			this.lblContourColumn.TabIndex = 0;
			this.lblContourColumn.Text = "Variable:";
			// 
			// tpDistance
			// 
			this.tpDistance.Controls.Add(this.nudJoinDistance);
			this.tpDistance.Controls.Add(this.lblJoinDistance);
			this.tpDistance.Controls.Add(this.chkRemainingItems);
			this.tpDistance.Controls.Add(this.chkPropagateItem);
			this.tpDistance.Controls.Add(this.chkAttribToAllWithinDistance);
			this.tpDistance.Location = new System.Drawing.Point(4, 22);
			this.tpDistance.Name = "tpDistance";
			this.tpDistance.Padding = new System.Windows.Forms.Padding(3);
			this.tpDistance.Size = new System.Drawing.Size(494, 315);
			this.tpDistance.TabIndex = 4;
			this.tpDistance.Text = "Distance Join";
			this.tpDistance.UseVisualStyleBackColor = true;
			// 
			// nudJoinDistance
			// 
			this.nudJoinDistance.DecimalPlaces = 3;
			this.nudJoinDistance.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
			this.nudJoinDistance.Location = new System.Drawing.Point(78, 7);
			this.nudJoinDistance.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
			this.nudJoinDistance.Name = "nudJoinDistance";
			this.nudJoinDistance.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.nudJoinDistance.Size = new System.Drawing.Size(126, 20);
			this.nudJoinDistance.TabIndex = 7;
			this.nudJoinDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudJoinDistance.ThousandsSeparator = true;
			// 
			// lblJoinDistance
			// 
			this.lblJoinDistance.AutoSize = true;
			this.lblJoinDistance.Location = new System.Drawing.Point(6, 9);
			this.lblJoinDistance.Name = "lblJoinDistance";
			this.lblJoinDistance.Size = new System.Drawing.Size(66, 13);
			this.lblJoinDistance.TabIndex = 6;
			this.lblJoinDistance.Text = "Distance:";
			// 
			// chkRemainingItems
			// 
			this.chkRemainingItems.AutoSize = true;
			this.chkRemainingItems.Location = new System.Drawing.Point(8, 86);
			this.chkRemainingItems.Name = "chkRemainingItems";
			this.chkRemainingItems.Size = new System.Drawing.Size(103, 17);
			this.chkRemainingItems.TabIndex = 5;
			this.chkRemainingItems.Text = "Remaining items";
			this.chkRemainingItems.UseVisualStyleBackColor = true;
			// 
			// chkPropagateItem
			// 
			this.chkPropagateItem.AutoSize = true;
			this.chkPropagateItem.Location = new System.Drawing.Point(8, 63);
			this.chkPropagateItem.Name = "chkPropagateItem";
			this.chkPropagateItem.Size = new System.Drawing.Size(96, 17);
			this.chkPropagateItem.TabIndex = 4;
			this.chkPropagateItem.Text = "Propagate item";
			this.chkPropagateItem.UseVisualStyleBackColor = true;
			// 
			// chkAttribToAllWithinDistance
			// 
			this.chkAttribToAllWithinDistance.AutoSize = true;
			this.chkAttribToAllWithinDistance.Location = new System.Drawing.Point(8, 40);
			this.chkAttribToAllWithinDistance.Name = "chkAttribToAllWithinDistance";
			this.chkAttribToAllWithinDistance.Size = new System.Drawing.Size(134, 17);
			this.chkAttribToAllWithinDistance.TabIndex = 3;
			this.chkAttribToAllWithinDistance.Text = "All within distance";
			this.chkAttribToAllWithinDistance.UseVisualStyleBackColor = true;
			// 
			// tpDrape
			// 
			this.tpDrape.Controls.Add(this.btnRemoveSurfaces);
			this.tpDrape.Controls.Add(this.btnAddSurfaces);
			this.tpDrape.Controls.Add(this.clipSurfacesListGeometryCollection);
			this.tpDrape.Location = new System.Drawing.Point(4, 22);
			this.tpDrape.Name = "tpDrape";
			this.tpDrape.Padding = new System.Windows.Forms.Padding(3);
			this.tpDrape.Size = new System.Drawing.Size(494, 315);
			this.tpDrape.TabIndex = 5;
			this.tpDrape.Text = "Drape";
			this.tpDrape.UseVisualStyleBackColor = true;
			// 
			// btnRemoveSurfaces
			// 
			this.btnRemoveSurfaces.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnRemoveSurfaces.Location = new System.Drawing.Point(396, 36);
			this.btnRemoveSurfaces.Name = "btnRemoveSurfaces";
			this.btnRemoveSurfaces.Size = new System.Drawing.Size(86, 23);
			this.btnRemoveSurfaces.TabIndex = 2;
			this.btnRemoveSurfaces.Text = "Clear";
			this.btnRemoveSurfaces.Click += new System.EventHandler(this.btnRemoveSurfaces_Click);
			// 
			// btnAddSurfaces
			// 
			this.btnAddSurfaces.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnAddSurfaces.Location = new System.Drawing.Point(396, 7);
			this.btnAddSurfaces.Name = "btnAddSurfaces";
			this.btnAddSurfaces.Size = new System.Drawing.Size(91, 23);
			this.btnAddSurfaces.TabIndex = 1;
			this.btnAddSurfaces.Text = "Add surfaces";
			this.btnAddSurfaces.Click += new System.EventHandler(this.btnAddSurfaces_Click);
			// 
			// clipSurfacesListGeometryCollection
			// 
			this.clipSurfacesListGeometryCollection.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.clipSurfacesListGeometryCollection.Location = new System.Drawing.Point(0, 0);
			this.clipSurfacesListGeometryCollection.Manager = null;
			this.clipSurfacesListGeometryCollection.Margin = new System.Windows.Forms.Padding(6);
			this.clipSurfacesListGeometryCollection.Name = "clipSurfacesListGeometryCollection";
			this.clipSurfacesListGeometryCollection.Size = new System.Drawing.Size(390, 292);
			this.clipSurfacesListGeometryCollection.TabIndex = 0;
			this.clipSurfacesListGeometryCollection.TreeLayerControl = null;
			// 
			// tpVoronoi
			// 
			this.tpVoronoi.Controls.Add(this.nudVoronoiBoxPadding);
			this.tpVoronoi.Controls.Add(this.lblVoronoiBoxPadding);
			this.tpVoronoi.Controls.Add(this.chkVoronoiDrawBox);
			this.tpVoronoi.Controls.Add(this.nudVoronoiBoundaryCellSize);
			this.tpVoronoi.Controls.Add(this.lblVoronoiBoundaryCellSize);
			this.tpVoronoi.Controls.Add(this.nudVoronoiInternalCellSize);
			this.tpVoronoi.Controls.Add(this.lblVoronoiInternalCellSize);
			this.tpVoronoi.Location = new System.Drawing.Point(4, 22);
			this.tpVoronoi.Name = "tpVoronoi";
			this.tpVoronoi.Padding = new System.Windows.Forms.Padding(3);
			this.tpVoronoi.Size = new System.Drawing.Size(494, 315);
			this.tpVoronoi.TabIndex = 6;
			this.tpVoronoi.Text = "Voronoi";
			this.tpVoronoi.UseVisualStyleBackColor = true;
			// 
			// nudVoronoiBoxPadding
			// 
			this.nudVoronoiBoxPadding.Location = new System.Drawing.Point(228, 14);
			this.nudVoronoiBoxPadding.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.nudVoronoiBoxPadding.Name = "nudVoronoiBoxPadding";
			this.nudVoronoiBoxPadding.Size = new System.Drawing.Size(89, 20);
			this.nudVoronoiBoxPadding.TabIndex = 14;
			this.toolTip.SetToolTip(this.nudVoronoiBoxPadding, "Padding around the bounding box");
			// 
			// lblVoronoiBoxPadding
			// 
			this.lblVoronoiBoxPadding.AutoSize = true;
			this.lblVoronoiBoxPadding.Location = new System.Drawing.Point(152, 16);
			this.lblVoronoiBoxPadding.Name = "lblVoronoiBoxPadding";
			this.lblVoronoiBoxPadding.Size = new System.Drawing.Size(70, 13);
			this.lblVoronoiBoxPadding.TabIndex = 13;
			this.lblVoronoiBoxPadding.Text = "Box padding:";
			// 
			// chkVoronoiDrawBox
			// 
			this.chkVoronoiDrawBox.AutoSize = true;
			this.chkVoronoiDrawBox.Checked = true;
			this.chkVoronoiDrawBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkVoronoiDrawBox.Location = new System.Drawing.Point(8, 15);
			this.chkVoronoiDrawBox.Name = "chkVoronoiDrawBox";
			this.chkVoronoiDrawBox.Size = new System.Drawing.Size(133, 17);
			this.chkVoronoiDrawBox.TabIndex = 12;
			this.chkVoronoiDrawBox.Text = "Bounding box";
			this.toolTip.SetToolTip(this.chkVoronoiDrawBox, "Enclose the cells in a box around the points");
			this.chkVoronoiDrawBox.UseVisualStyleBackColor = true;
			// 
			// nudVoronoiBoundaryCellSize
			// 
			this.nudVoronoiBoundaryCellSize.DecimalPlaces = 3;
			this.nudVoronoiBoundaryCellSize.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudVoronoiBoundaryCellSize.Location = new System.Drawing.Point(155, 74);
			this.nudVoronoiBoundaryCellSize.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.nudVoronoiBoundaryCellSize.Name = "nudVoronoiBoundaryCellSize";
			this.nudVoronoiBoundaryCellSize.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.nudVoronoiBoundaryCellSize.Size = new System.Drawing.Size(70, 20);
			this.nudVoronoiBoundaryCellSize.TabIndex = 11;
			this.nudVoronoiBoundaryCellSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudVoronoiBoundaryCellSize.ThousandsSeparator = true;
			this.toolTip.SetToolTip(this.nudVoronoiBoundaryCellSize, "Maximum size of cells on the boundary");
			// 
			// lblVoronoiBoundaryCellSize
			// 
			this.lblVoronoiBoundaryCellSize.AutoSize = true;
			this.lblVoronoiBoundaryCellSize.Location = new System.Drawing.Point(11, 76);
			this.lblVoronoiBoundaryCellSize.Name = "lblVoronoiBoundaryCellSize";
			this.lblVoronoiBoundaryCellSize.Size = new System.Drawing.Size(141, 13);
			this.lblVoronoiBoundaryCellSize.TabIndex = 10;
			this.lblVoronoiBoundaryCellSize.Text = "Max boundary cell size:";
			// 
			// nudVoronoiInternalCellSize
			// 
			this.nudVoronoiInternalCellSize.DecimalPlaces = 3;
			this.nudVoronoiInternalCellSize.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
			this.nudVoronoiInternalCellSize.Location = new System.Drawing.Point(155, 48);
			this.nudVoronoiInternalCellSize.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.nudVoronoiInternalCellSize.Name = "nudVoronoiInternalCellSize";
			this.nudVoronoiInternalCellSize.RightToLeft = System.Windows.Forms.RightToLeft.No;
			this.nudVoronoiInternalCellSize.Size = new System.Drawing.Size(70, 20);
			this.nudVoronoiInternalCellSize.TabIndex = 9;
			this.nudVoronoiInternalCellSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.nudVoronoiInternalCellSize.ThousandsSeparator = true;
			this.toolTip.SetToolTip(this.nudVoronoiInternalCellSize, "Maximum size of internal cells");
			// 
			// lblVoronoiInternalCellSize
			// 
			this.lblVoronoiInternalCellSize.AutoSize = true;
			this.lblVoronoiInternalCellSize.Location = new System.Drawing.Point(11, 50);
			this.lblVoronoiInternalCellSize.Name = "lblVoronoiInternalCellSize";
			this.lblVoronoiInternalCellSize.Size = new System.Drawing.Size(131, 13);
			this.lblVoronoiInternalCellSize.TabIndex = 8;
			this.lblVoronoiInternalCellSize.Text = "Max internal cell size:";
			// 
			// tpGridData
			// 
			this.tpGridData.Controls.Add(this.tcGridSettings);
			this.tpGridData.Controls.Add(this.gridGridDataFormulas);
			this.tpGridData.Location = new System.Drawing.Point(4, 22);
			this.tpGridData.Name = "tpGridData";
			this.tpGridData.Padding = new System.Windows.Forms.Padding(3);
			this.tpGridData.Size = new System.Drawing.Size(494, 315);
			this.tpGridData.TabIndex = 7;
			this.tpGridData.Text = "Grid Data";
			this.tpGridData.UseVisualStyleBackColor = true;
			// 
			// tcGridSettings
			// 
			this.tcGridSettings.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.tcGridSettings.Controls.Add(this.tpGridDimensions);
			this.tcGridSettings.Controls.Add(this.tpGridInterpolation);
			this.tcGridSettings.Location = new System.Drawing.Point(6, 110);
			this.tcGridSettings.Name = "tcGridSettings";
			this.tcGridSettings.SelectedIndex = 0;
			this.tcGridSettings.Size = new System.Drawing.Size(485, 192);
			this.tcGridSettings.TabIndex = 2;
			// 
			// tpGridDimensions
			// 
			this.tpGridDimensions.Controls.Add(this.pnlGridDimensions);
			this.tpGridDimensions.Location = new System.Drawing.Point(4, 22);
			this.tpGridDimensions.Name = "tpGridDimensions";
			this.tpGridDimensions.Padding = new System.Windows.Forms.Padding(3);
			this.tpGridDimensions.Size = new System.Drawing.Size(477, 166);
			this.tpGridDimensions.TabIndex = 0;
			this.tpGridDimensions.Text = "Dimensions";
			this.tpGridDimensions.UseVisualStyleBackColor = true;
			// 
			// pnlGridDimensions
			// 
			this.pnlGridDimensions.BackColor = System.Drawing.Color.Transparent;
			this.pnlGridDimensions.Controls.Add(this.chkUseZeroForMissing);
			this.pnlGridDimensions.Controls.Add(this.lblY);
			this.pnlGridDimensions.Controls.Add(this.radDivisionsFixed);
			this.pnlGridDimensions.Controls.Add(this.radDimensionsFixed);
			this.pnlGridDimensions.Controls.Add(this.radCellsFixed);
			this.pnlGridDimensions.Controls.Add(this.btnDefaultGrid);
			this.pnlGridDimensions.Controls.Add(this.lblZ);
			this.pnlGridDimensions.Controls.Add(this.ntxtMinZ);
			this.pnlGridDimensions.Controls.Add(this.ntxtDivZ);
			this.pnlGridDimensions.Controls.Add(this.nudZLength);
			this.pnlGridDimensions.Controls.Add(this.ntxtCellZ);
			this.pnlGridDimensions.Controls.Add(this.lblCellSize);
			this.pnlGridDimensions.Controls.Add(this.lblX);
			this.pnlGridDimensions.Controls.Add(this.ntxtCellY);
			this.pnlGridDimensions.Controls.Add(this.nudYLength);
			this.pnlGridDimensions.Controls.Add(this.ntxtDivY);
			this.pnlGridDimensions.Controls.Add(this.ntxtMinY);
			this.pnlGridDimensions.Controls.Add(this.lblLengths);
			this.pnlGridDimensions.Controls.Add(this.lblDivisions);
			this.pnlGridDimensions.Controls.Add(this.ntxtCellX);
			this.pnlGridDimensions.Controls.Add(this.lblBasePoint);
			this.pnlGridDimensions.Controls.Add(this.nudXLength);
			this.pnlGridDimensions.Controls.Add(this.ntxtDivX);
			this.pnlGridDimensions.Controls.Add(this.ntxtMinX);
			this.pnlGridDimensions.Dock = System.Windows.Forms.DockStyle.Fill;
			this.pnlGridDimensions.Location = new System.Drawing.Point(3, 3);
			this.pnlGridDimensions.Name = "pnlGridDimensions";
			this.pnlGridDimensions.Size = new System.Drawing.Size(471, 160);
			this.pnlGridDimensions.TabIndex = 4;
			// 
			// chkUseZeroForMissing
			// 
			this.chkUseZeroForMissing.AutoSize = true;
			this.chkUseZeroForMissing.Checked = true;
			this.chkUseZeroForMissing.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkUseZeroForMissing.Location = new System.Drawing.Point(398, 110);
			this.chkUseZeroForMissing.Name = "chkUseZeroForMissing";
			this.chkUseZeroForMissing.Size = new System.Drawing.Size(154, 17);
			this.chkUseZeroForMissing.TabIndex = 2;
			this.chkUseZeroForMissing.Text = "Zero for missing values";
			this.chkUseZeroForMissing.UseVisualStyleBackColor = true;
			// 
			// lblY
			// 
			this.lblY.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblY.AutoSize = true;
			this.lblY.Location = new System.Drawing.Point(222, 9);
			this.lblY.Name = "lblY";
			this.lblY.Size = new System.Drawing.Size(14, 13);
			this.lblY.TabIndex = 2;
			this.lblY.Text = "Y";
			this.lblY.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// radDivisionsFixed
			// 
			this.radDivisionsFixed.AutoSize = true;
			this.radDivisionsFixed.Location = new System.Drawing.Point(398, 86);
			this.radDivisionsFixed.Name = "radDivisionsFixed";
			this.radDivisionsFixed.Size = new System.Drawing.Size(143, 17);
			this.radDivisionsFixed.TabIndex = 29;
			this.radDivisionsFixed.Text = "Calculate divisions";
			this.radDivisionsFixed.UseVisualStyleBackColor = true;
			this.radDivisionsFixed.CheckedChanged += new System.EventHandler(this.radCellsFixed_CheckedChanged);
			// 
			// radDimensionsFixed
			// 
			this.radDimensionsFixed.AutoSize = true;
			this.radDimensionsFixed.Location = new System.Drawing.Point(398, 60);
			this.radDimensionsFixed.Name = "radDimensionsFixed";
			this.radDimensionsFixed.Size = new System.Drawing.Size(133, 17);
			this.radDimensionsFixed.TabIndex = 27;
			this.radDimensionsFixed.Text = "Calculate lengths";
			this.radDimensionsFixed.UseVisualStyleBackColor = true;
			this.radDimensionsFixed.CheckedChanged += new System.EventHandler(this.radCellsFixed_CheckedChanged);
			// 
			// radCellsFixed
			// 
			this.radCellsFixed.AutoSize = true;
			this.radCellsFixed.Checked = true;
			this.radCellsFixed.Location = new System.Drawing.Point(398, 34);
			this.radCellsFixed.Name = "radCellsFixed";
			this.radCellsFixed.Size = new System.Drawing.Size(109, 17);
			this.radCellsFixed.TabIndex = 28;
			this.radCellsFixed.TabStop = true;
			this.radCellsFixed.Text = "Calculate cell size";
			this.radCellsFixed.UseVisualStyleBackColor = true;
			this.radCellsFixed.CheckedChanged += new System.EventHandler(this.radCellsFixed_CheckedChanged);
			// 
			// btnDefaultGrid
			// 
			this.btnDefaultGrid.Location = new System.Drawing.Point(398, 6);
			this.btnDefaultGrid.Name = "btnDefaultGrid";
			this.btnDefaultGrid.Size = new System.Drawing.Size(95, 19);
			this.btnDefaultGrid.TabIndex = 23;
			this.btnDefaultGrid.Text = "Defaults";
			this.btnDefaultGrid.Click += new System.EventHandler(this.btnDefaultGrid_Click);
			// 
			// lblZ
			// 
			this.lblZ.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblZ.AutoSize = true;
			this.lblZ.Location = new System.Drawing.Point(322, 9);
			this.lblZ.Name = "lblZ";
			this.lblZ.Size = new System.Drawing.Size(14, 13);
			this.lblZ.TabIndex = 3;
			this.lblZ.Text = "Z";
			this.lblZ.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ntxtMinZ
			// 
			this.ntxtMinZ.DecimalPlaces = 2;
			this.ntxtMinZ.Location = new System.Drawing.Point(295, 109);
			this.ntxtMinZ.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
			this.ntxtMinZ.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
			this.ntxtMinZ.Name = "ntxtMinZ";
			this.ntxtMinZ.Size = new System.Drawing.Size(82, 20);
			this.ntxtMinZ.TabIndex = 19;
			this.ntxtMinZ.Leave += new System.EventHandler(this.nct_Leave);
			// 
			// ntxtDivZ
			// 
			this.ntxtDivZ.Location = new System.Drawing.Point(295, 83);
			this.ntxtDivZ.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.ntxtDivZ.Name = "ntxtDivZ";
			this.ntxtDivZ.Size = new System.Drawing.Size(82, 20);
			this.ntxtDivZ.TabIndex = 16;
			this.ntxtDivZ.Leave += new System.EventHandler(this.nct_Leave);
			// 
			// nudZLength
			// 
			this.nudZLength.DecimalPlaces = 2;
			this.nudZLength.Location = new System.Drawing.Point(295, 57);
			this.nudZLength.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.nudZLength.Name = "nudZLength";
			this.nudZLength.Size = new System.Drawing.Size(82, 20);
			this.nudZLength.TabIndex = 13;
			this.nudZLength.Leave += new System.EventHandler(this.nct_Leave);
			// 
			// ntxtCellZ
			// 
			this.ntxtCellZ.DecimalPlaces = 2;
			this.ntxtCellZ.Location = new System.Drawing.Point(295, 31);
			this.ntxtCellZ.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.ntxtCellZ.Name = "ntxtCellZ";
			this.ntxtCellZ.Size = new System.Drawing.Size(82, 20);
			this.ntxtCellZ.TabIndex = 10;
			this.ntxtCellZ.Leave += new System.EventHandler(this.nct_Leave);
			// 
			// lblCellSize
			// 
			this.lblCellSize.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblCellSize.AutoSize = true;
			this.lblCellSize.Location = new System.Drawing.Point(3, 31);
			this.lblCellSize.Name = "lblCellSize";
			this.lblCellSize.Size = new System.Drawing.Size(50, 13);
			this.lblCellSize.TabIndex = 4;
			this.lblCellSize.Text = "Cell size";
			this.lblCellSize.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblX
			// 
			this.lblX.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblX.AutoSize = true;
			this.lblX.Location = new System.Drawing.Point(127, 9);
			this.lblX.Name = "lblX";
			this.lblX.Size = new System.Drawing.Size(14, 13);
			this.lblX.TabIndex = 0;
			this.lblX.Text = "X";
			this.lblX.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			// 
			// ntxtCellY
			// 
			this.ntxtCellY.DecimalPlaces = 2;
			this.ntxtCellY.Location = new System.Drawing.Point(195, 29);
			this.ntxtCellY.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.ntxtCellY.Name = "ntxtCellY";
			this.ntxtCellY.Size = new System.Drawing.Size(82, 20);
			this.ntxtCellY.TabIndex = 9;
			this.ntxtCellY.Leave += new System.EventHandler(this.nct_Leave);
			// 
			// nudYLength
			// 
			this.nudYLength.DecimalPlaces = 2;
			this.nudYLength.Location = new System.Drawing.Point(195, 56);
			this.nudYLength.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.nudYLength.Name = "nudYLength";
			this.nudYLength.Size = new System.Drawing.Size(82, 20);
			this.nudYLength.TabIndex = 12;
			this.nudYLength.Leave += new System.EventHandler(this.nct_Leave);
			// 
			// ntxtDivY
			// 
			this.ntxtDivY.Location = new System.Drawing.Point(195, 81);
			this.ntxtDivY.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.ntxtDivY.Name = "ntxtDivY";
			this.ntxtDivY.Size = new System.Drawing.Size(82, 20);
			this.ntxtDivY.TabIndex = 15;
			this.ntxtDivY.Leave += new System.EventHandler(this.nct_Leave);
			// 
			// ntxtMinY
			// 
			this.ntxtMinY.DecimalPlaces = 2;
			this.ntxtMinY.Location = new System.Drawing.Point(195, 106);
			this.ntxtMinY.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
			this.ntxtMinY.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
			this.ntxtMinY.Name = "ntxtMinY";
			this.ntxtMinY.Size = new System.Drawing.Size(82, 20);
			this.ntxtMinY.TabIndex = 18;
			this.ntxtMinY.Leave += new System.EventHandler(this.nct_Leave);
			// 
			// lblLengths
			// 
			this.lblLengths.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblLengths.AutoSize = true;
			this.lblLengths.Location = new System.Drawing.Point(3, 56);
			this.lblLengths.Name = "lblLengths";
			this.lblLengths.Size = new System.Drawing.Size(71, 13);
			this.lblLengths.TabIndex = 5;
			this.lblLengths.Text = "Lengths";
			this.lblLengths.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// lblDivisions
			// 
			this.lblDivisions.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblDivisions.AutoSize = true;
			this.lblDivisions.Location = new System.Drawing.Point(3, 83);
			this.lblDivisions.Name = "lblDivisions";
			this.lblDivisions.Size = new System.Drawing.Size(83, 13);
			this.lblDivisions.TabIndex = 6;
			this.lblDivisions.Text = "Divisions";
			this.lblDivisions.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// ntxtCellX
			// 
			this.ntxtCellX.DecimalPlaces = 2;
			this.ntxtCellX.Location = new System.Drawing.Point(97, 29);
			this.ntxtCellX.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
			this.ntxtCellX.Name = "ntxtCellX";
			this.ntxtCellX.Size = new System.Drawing.Size(82, 20);
			this.ntxtCellX.TabIndex = 8;
			this.ntxtCellX.Leave += new System.EventHandler(this.nct_Leave);
			// 
			// lblBasePoint
			// 
			this.lblBasePoint.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.lblBasePoint.AutoSize = true;
			this.lblBasePoint.Location = new System.Drawing.Point(3, 108);
			this.lblBasePoint.Name = "lblBasePoint";
			this.lblBasePoint.Size = new System.Drawing.Size(64, 13);
			this.lblBasePoint.TabIndex = 7;
			this.lblBasePoint.Text = "Base point";
			this.lblBasePoint.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// nudXLength
			// 
			this.nudXLength.DecimalPlaces = 2;
			this.nudXLength.Location = new System.Drawing.Point(97, 54);
			this.nudXLength.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.nudXLength.Name = "nudXLength";
			this.nudXLength.Size = new System.Drawing.Size(82, 20);
			this.nudXLength.TabIndex = 11;
			this.nudXLength.Leave += new System.EventHandler(this.nct_Leave);
			// 
			// ntxtDivX
			// 
			this.ntxtDivX.Location = new System.Drawing.Point(97, 81);
			this.ntxtDivX.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.ntxtDivX.Name = "ntxtDivX";
			this.ntxtDivX.Size = new System.Drawing.Size(82, 20);
			this.ntxtDivX.TabIndex = 14;
			this.ntxtDivX.Leave += new System.EventHandler(this.nct_Leave);
			// 
			// ntxtMinX
			// 
			this.ntxtMinX.DecimalPlaces = 2;
			this.ntxtMinX.Location = new System.Drawing.Point(97, 106);
			this.ntxtMinX.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
			this.ntxtMinX.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
			this.ntxtMinX.Name = "ntxtMinX";
			this.ntxtMinX.Size = new System.Drawing.Size(82, 20);
			this.ntxtMinX.TabIndex = 17;
			this.ntxtMinX.Leave += new System.EventHandler(this.nct_Leave);
			// 
			// tpGridInterpolation
			// 
			this.tpGridInterpolation.Controls.Add(this.nudExponent);
			this.tpGridInterpolation.Controls.Add(this.lblExponent);
			this.tpGridInterpolation.Controls.Add(this.nudMaxToConsider);
			this.tpGridInterpolation.Controls.Add(this.lblMaxToConsider);
			this.tpGridInterpolation.Controls.Add(this.nudMinToConsider);
			this.tpGridInterpolation.Controls.Add(this.lblMinToConsider);
			this.tpGridInterpolation.Controls.Add(this.nudSearchRadius);
			this.tpGridInterpolation.Controls.Add(this.lblSearchRadius);
			this.tpGridInterpolation.Controls.Add(this.lblSmoothingMethod);
			this.tpGridInterpolation.Controls.Add(this.cboSmoothingMethod);
			this.tpGridInterpolation.Location = new System.Drawing.Point(4, 22);
			this.tpGridInterpolation.Name = "tpGridInterpolation";
			this.tpGridInterpolation.Padding = new System.Windows.Forms.Padding(3);
			this.tpGridInterpolation.Size = new System.Drawing.Size(477, 166);
			this.tpGridInterpolation.TabIndex = 1;
			this.tpGridInterpolation.Text = "Interpolation";
			this.tpGridInterpolation.UseVisualStyleBackColor = true;
			// 
			// nudExponent
			// 
			this.nudExponent.Location = new System.Drawing.Point(383, 12);
			this.nudExponent.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
			this.nudExponent.Name = "nudExponent";
			this.nudExponent.Size = new System.Drawing.Size(53, 20);
			this.nudExponent.TabIndex = 9;
			this.toolTip.SetToolTip(this.nudExponent, "Exponent of the distance weighting");
			// 
			// lblExponent
			// 
			this.lblExponent.AutoSize = true;
			this.lblExponent.Location = new System.Drawing.Point(322, 14);
			this.lblExponent.Name = "lblExponent";
			this.lblExponent.Size = new System.Drawing.Size(55, 13);
			this.lblExponent.TabIndex = 8;
			this.lblExponent.Text = "Exponent:";
			// 
			// nudMaxToConsider
			// 
			this.nudMaxToConsider.Location = new System.Drawing.Point(121, 88);
			this.nudMaxToConsider.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.nudMaxToConsider.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudMaxToConsider.Name = "nudMaxToConsider";
			this.nudMaxToConsider.Size = new System.Drawing.Size(64, 20);
			this.nudMaxToConsider.TabIndex = 7;
			this.toolTip.SetToolTip(this.nudMaxToConsider, "Maximum number of points to consider");
			this.nudMaxToConsider.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
			// 
			// lblMaxToConsider
			// 
			this.lblMaxToConsider.AutoSize = true;
			this.lblMaxToConsider.Location = new System.Drawing.Point(6, 90);
			this.lblMaxToConsider.Name = "lblMaxToConsider";
			this.lblMaxToConsider.Size = new System.Drawing.Size(109, 13);
			this.lblMaxToConsider.TabIndex = 6;
			this.lblMaxToConsider.Text = "Maximum points:";
			// 
			// nudMinToConsider
			// 
			this.nudMinToConsider.Location = new System.Drawing.Point(120, 63);
			this.nudMinToConsider.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.nudMinToConsider.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.nudMinToConsider.Name = "nudMinToConsider";
			this.nudMinToConsider.Size = new System.Drawing.Size(64, 20);
			this.nudMinToConsider.TabIndex = 5;
			this.toolTip.SetToolTip(this.nudMinToConsider, "Minimum number of points to consider");
			this.nudMinToConsider.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			// 
			// lblMinToConsider
			// 
			this.lblMinToConsider.AutoSize = true;
			this.lblMinToConsider.Location = new System.Drawing.Point(6, 65);
			this.lblMinToConsider.Name = "lblMinToConsider";
			this.lblMinToConsider.Size = new System.Drawing.Size(106, 13);
			this.lblMinToConsider.TabIndex = 4;
			this.lblMinToConsider.Text = "Minimum points:";
			// 
			// nudSearchRadius
			// 
			this.nudSearchRadius.DecimalPlaces = 3;
			this.nudSearchRadius.Location = new System.Drawing.Point(120, 38);
			this.nudSearchRadius.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.nudSearchRadius.Name = "nudSearchRadius";
			this.nudSearchRadius.Size = new System.Drawing.Size(105, 20);
			this.nudSearchRadius.TabIndex = 3;
			this.toolTip.SetToolTip(this.nudSearchRadius, "Radius within which points are used");
			// 
			// lblSearchRadius
			// 
			this.lblSearchRadius.AutoSize = true;
			this.lblSearchRadius.Location = new System.Drawing.Point(6, 40);
			this.lblSearchRadius.Name = "lblSearchRadius";
			this.lblSearchRadius.Size = new System.Drawing.Size(80, 13);
			this.lblSearchRadius.TabIndex = 2;
			this.lblSearchRadius.Text = "Search radius:";
			// 
			// lblSmoothingMethod
			// 
			this.lblSmoothingMethod.AutoSize = true;
			this.lblSmoothingMethod.Location = new System.Drawing.Point(6, 14);
			this.lblSmoothingMethod.Name = "lblSmoothingMethod";
			this.lblSmoothingMethod.Size = new System.Drawing.Size(99, 13);
			this.lblSmoothingMethod.TabIndex = 1;
			this.lblSmoothingMethod.Text = "Smoothing method:";
			// 
			// cboSmoothingMethod
			// 
			this.cboSmoothingMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cboSmoothingMethod.FormattingEnabled = true;
			this.cboSmoothingMethod.Items.AddRange(new object[] {
            "Inverse Distance",
            "Nearest Neighbour"});
			this.cboSmoothingMethod.Location = new System.Drawing.Point(121, 11);
			this.cboSmoothingMethod.Name = "cboSmoothingMethod";
			this.cboSmoothingMethod.Size = new System.Drawing.Size(185, 21);
			this.cboSmoothingMethod.TabIndex = 0;
			this.toolTip.SetToolTip(this.cboSmoothingMethod, "Method used to interpolate the grid values");
			// 
			// gridGridDataFormulas
			// 
			this.gridGridDataFormulas.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.gridGridDataFormulas.ContextMenuStrip = this.cmsGridFormulas;
			this.gridGridDataFormulas.Location = new System.Drawing.Point(3, 3);
			this.gridGridDataFormulas.MainView = this.gridViewGridDataFormulas;
			this.gridGridDataFormulas.Name = "gridGridDataFormulas";
			this.gridGridDataFormulas.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.cboAggregation,
            this.cboEvaluate});
			this.gridGridDataFormulas.Size = new System.Drawing.Size(484, 151);
			this.gridGridDataFormulas.TabIndex = 0;
			this.gridGridDataFormulas.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridViewGridDataFormulas});
			// 
			// cmsGridFormulas
			// 
			this.cmsGridFormulas.ImageScalingSize = new System.Drawing.Size(32, 32);
			this.cmsGridFormulas.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnuRemoveFormula,
            this.mnuMoveUp,
            this.mnuMoveDown});
			this.cmsGridFormulas.Name = "cmsGridFormulas";
			this.cmsGridFormulas.Size = new System.Drawing.Size(152, 118);
			// 
			// mnuRemoveFormula
			// 
			this.mnuRemoveFormula.Image = ImageResources.GetBitmap062();
			this.mnuRemoveFormula.Name = "mnuRemoveFormula";
			this.mnuRemoveFormula.Size = new System.Drawing.Size(151, 38);
			this.mnuRemoveFormula.Text = "Remove";
			this.mnuRemoveFormula.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// mnuMoveUp
			// 
			this.mnuMoveUp.Image = ImageResources.GetBitmap094();
			this.mnuMoveUp.Name = "mnuMoveUp";
			this.mnuMoveUp.Size = new System.Drawing.Size(151, 38);
			this.mnuMoveUp.Text = "Move Up";
			this.mnuMoveUp.Click += new System.EventHandler(this.btnPropMoveUp_Click);
			// 
			// mnuMoveDown
			// 
			this.mnuMoveDown.Image = ImageResources.GetBitmap091();
			this.mnuMoveDown.Name = "mnuMoveDown";
			this.mnuMoveDown.Size = new System.Drawing.Size(151, 38);
			this.mnuMoveDown.Text = "Move Down";
			this.mnuMoveDown.Click += new System.EventHandler(this.btnPropMoveDown_Click);
			// 
			// gridViewGridDataFormulas
			// 
			this.gridViewGridDataFormulas.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colField,
            this.colAggregation,
            this.colNewName});
			this.gridViewGridDataFormulas.DetailHeight = 182;
			this.gridViewGridDataFormulas.FixedLineWidth = 1;
			this.gridViewGridDataFormulas.GridControl = this.gridGridDataFormulas;
			this.gridViewGridDataFormulas.GroupPanelText = "Aggregation formulas";
			this.gridViewGridDataFormulas.Name = "gridViewGridDataFormulas";
			this.gridViewGridDataFormulas.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
			this.gridViewGridDataFormulas.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
			this.gridViewGridDataFormulas.OptionsCustomization.AllowColumnMoving = false;
			this.gridViewGridDataFormulas.OptionsCustomization.AllowGroup = false;
			this.gridViewGridDataFormulas.OptionsCustomization.AllowSort = false;
			this.gridViewGridDataFormulas.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
			this.gridViewGridDataFormulas.PreviewIndent = 0;
			// 
			// colField
			// 
			this.colField.Caption = "Field";
			this.colField.ColumnEdit = this.cboEvaluate;
			this.colField.FieldName = "Field";
			this.colField.MinWidth = 10;
			this.colField.Name = "colField";
			this.colField.Visible = true;
			this.colField.VisibleIndex = 0;
			this.colField.Width = 37;
			// 
			// cboEvaluate
			// 
			this.cboEvaluate.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cboEvaluate.AutoHeight = false;
			this.cboEvaluate.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cboEvaluate.Name = "cboEvaluate";
			this.cboEvaluate.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// colAggregation
			// 
			this.colAggregation.Caption = "Aggregation";
			this.colAggregation.ColumnEdit = this.cboAggregation;
			this.colAggregation.FieldName = "Aggregation";
			this.colAggregation.MinWidth = 10;
			this.colAggregation.Name = "colAggregation";
			this.colAggregation.Visible = true;
			this.colAggregation.VisibleIndex = 1;
			this.colAggregation.Width = 37;
			// 
			// cboAggregation
			// 
			this.cboAggregation.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
			this.cboAggregation.AutoHeight = false;
			this.cboAggregation.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
			this.cboAggregation.Items.AddRange(new object[] {
            "Mean",
            "Minimum",
            "Maximum",
            "Sum",
            "Count"});
			this.cboAggregation.Name = "cboAggregation";
			this.cboAggregation.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
			// 
			// colNewName
			// 
			this.colNewName.Caption = "New Name";
			this.colNewName.FieldName = "NewName";
			this.colNewName.MinWidth = 10;
			this.colNewName.Name = "colNewName";
			this.colNewName.Visible = true;
			this.colNewName.VisibleIndex = 2;
			this.colNewName.Width = 37;
			// 
			// tpLayerTables
			// 
			this.tpLayerTables.Controls.Add(this.gridLayersToAggregate);
			this.tpLayerTables.Location = new System.Drawing.Point(4, 22);
			this.tpLayerTables.Name = "tpLayerTables";
			this.tpLayerTables.Padding = new System.Windows.Forms.Padding(3);
			this.tpLayerTables.Size = new System.Drawing.Size(494, 315);
			this.tpLayerTables.TabIndex = 8;
			this.tpLayerTables.Text = "Layer Tables";
			this.tpLayerTables.UseVisualStyleBackColor = true;
			// 
			// gridLayersToAggregate
			// 
			this.gridLayersToAggregate.Dock = System.Windows.Forms.DockStyle.Fill;
			this.gridLayersToAggregate.Location = new System.Drawing.Point(3, 3);
			this.gridLayersToAggregate.MainView = this.gvLayersToAggregate;
			this.gridLayersToAggregate.Name = "gridLayersToAggregate";
			this.gridLayersToAggregate.Size = new System.Drawing.Size(488, 309);
			this.gridLayersToAggregate.TabIndex = 0;
			this.gridLayersToAggregate.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvLayersToAggregate});
			// 
			// gvLayersToAggregate
			// 
			this.gvLayersToAggregate.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridFormulaName,
            this.gridFormulaPrefix});
			this.gvLayersToAggregate.DetailHeight = 182;
			this.gvLayersToAggregate.FixedLineWidth = 1;
			this.gvLayersToAggregate.GridControl = this.gridLayersToAggregate;
			this.gvLayersToAggregate.Name = "gvLayersToAggregate";
			this.gvLayersToAggregate.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
			this.gvLayersToAggregate.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
			this.gvLayersToAggregate.OptionsView.ShowGroupPanel = false;
			this.gvLayersToAggregate.PreviewIndent = 0;
			this.gvLayersToAggregate.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gvLayersToAggregate_CustomUnboundColumnData);
			// 
			// gridFormulaName
			// 
			this.gridFormulaName.Caption = "Layer";
			this.gridFormulaName.FieldName = "LayerName";
			this.gridFormulaName.MinWidth = 10;
			this.gridFormulaName.Name = "gridFormulaName";
			this.gridFormulaName.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.gridFormulaName.Visible = true;
			this.gridFormulaName.VisibleIndex = 0;
			this.gridFormulaName.Width = 37;
			// 
			// gridFormulaPrefix
			// 
			this.gridFormulaPrefix.Caption = "Prefix";
			this.gridFormulaPrefix.FieldName = "Prefix";
			this.gridFormulaPrefix.MinWidth = 10;
			this.gridFormulaPrefix.Name = "gridFormulaPrefix";
			this.gridFormulaPrefix.ToolTip = "Prefix added to the column names of the layer";
			this.gridFormulaPrefix.UnboundType = DevExpress.Data.UnboundColumnType.String;
			this.gridFormulaPrefix.Visible = true;
			this.gridFormulaPrefix.VisibleIndex = 1;
			this.gridFormulaPrefix.Width = 37;
			// 
			// tpGeneralOperations
			// 
			this.tpGeneralOperations.Controls.Add(this.generalOperationsView);
			this.tpGeneralOperations.Location = new System.Drawing.Point(4, 22);
			this.tpGeneralOperations.Name = "tpGeneralOperations";
			this.tpGeneralOperations.Padding = new System.Windows.Forms.Padding(3);
			this.tpGeneralOperations.Size = new System.Drawing.Size(494, 315);
			this.tpGeneralOperations.TabIndex = 9;
			this.tpGeneralOperations.Text = "General";
			this.tpGeneralOperations.UseVisualStyleBackColor = true;
			// 
			// generalOperationsView
			// 
			this.generalOperationsView.Dock = System.Windows.Forms.DockStyle.Fill;
			this.generalOperationsView.Expression = string.Empty;
			this.generalOperationsView.Location = new System.Drawing.Point(3, 3);
			this.generalOperationsView.Margin = new System.Windows.Forms.Padding(6);
			this.generalOperationsView.Name = "generalOperationsView";
			this.generalOperationsView.Size = new System.Drawing.Size(488, 309);
			this.generalOperationsView.TabIndex = 0;
			this.generalOperationsView.Table = null;
			// 
			// chkUseSelected
			// 
			this.chkUseSelected.AutoSize = true;
			this.chkUseSelected.Location = new System.Drawing.Point(95, 10);
			this.chkUseSelected.Name = "chkUseSelected";
			this.chkUseSelected.Size = new System.Drawing.Size(124, 17);
			this.chkUseSelected.TabIndex = 2;
			this.chkUseSelected.Text = "Selected geometries";
			this.chkUseSelected.UseVisualStyleBackColor = true;
			this.chkUseSelected.CheckedChanged += new System.EventHandler(this.chkUseSelected_CheckedChanged);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(438, 6);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.Size = new System.Drawing.Size(60, 23);
			this.btnCancel.TabIndex = 1;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnOperate_Click);
			// 
			// btnOk
			// 
			this.btnOk.Location = new System.Drawing.Point(4, 6);
			this.btnOk.Name = "btnOk";
			this.btnOk.Size = new System.Drawing.Size(60, 23);
			this.btnOk.TabIndex = 0;
			this.btnOk.Text = "OK";
			this.btnOk.Click += new System.EventHandler(this.BtnOkClick);
			// 
			// frmLayerOperations
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(502, 437);
			this.Controls.Add(this.splitContainerMain);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "frmLayerOperations";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Layer Operations";
			this.splitContainerMain.Panel1.ResumeLayout(false);
			this.splitContainerMain.Panel2.ResumeLayout(false);
			this.splitContainerMain.Panel2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.splitContainerMain)).EndInit();
			this.splitContainerMain.ResumeLayout(false);
			this.tcOperations.ResumeLayout(false);
			this.tpBuffer.ResumeLayout(false);
			this.tabInformationAggregation.ResumeLayout(false);
			this.tpInfoManualType.ResumeLayout(false);
			this.tpInfoManualType.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudWorldScale)).EndInit();
			this.tpInfoLayerAttributes.ResumeLayout(false);
			this.tpInfoLayerAttributes.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudAggValue)).EndInit();
			this.tpClip.ResumeLayout(false);
			this.tpClip.PerformLayout();
			this.cmsClipWKT.ResumeLayout(false);
			this.tpIntersectionJoin.ResumeLayout(false);
			this.tpIntersectionJoin.PerformLayout();
			this.tpContour.ResumeLayout(false);
			this.tpContour.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudContourInterval)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudContourTo)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudContourFrom)).EndInit();
			this.tpDistance.ResumeLayout(false);
			this.tpDistance.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudJoinDistance)).EndInit();
			this.tpDrape.ResumeLayout(false);
			this.tpVoronoi.ResumeLayout(false);
			this.tpVoronoi.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudVoronoiBoxPadding)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudVoronoiBoundaryCellSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudVoronoiInternalCellSize)).EndInit();
			this.tpGridData.ResumeLayout(false);
			this.tcGridSettings.ResumeLayout(false);
			this.tpGridDimensions.ResumeLayout(false);
			this.pnlGridDimensions.ResumeLayout(false);
			this.pnlGridDimensions.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.ntxtMinZ)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtDivZ)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudZLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtCellZ)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtCellY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudYLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtDivY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtMinY)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtCellX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudXLength)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtDivX)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.ntxtMinX)).EndInit();
			this.tpGridInterpolation.ResumeLayout(false);
			this.tpGridInterpolation.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.nudExponent)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMaxToConsider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudMinToConsider)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.nudSearchRadius)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gridGridDataFormulas)).EndInit();
			this.cmsGridFormulas.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridViewGridDataFormulas)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cboEvaluate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.cboAggregation)).EndInit();
			this.tpLayerTables.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.gridLayersToAggregate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.gvLayersToAggregate)).EndInit();
			this.tpGeneralOperations.ResumeLayout(false);
			this.ResumeLayout(false);
		}
		#endregion

		private System.Windows.Forms.SplitContainer splitContainerMain;
		private DevExpress.XtraEditors.SimpleButton btnCancel;
		private DevExpress.XtraEditors.SimpleButton btnOk;
		private System.Windows.Forms.TabControl tcOperations;
		private System.Windows.Forms.TabPage tpBuffer;
		private System.Windows.Forms.NumericUpDown nudWorldScale;
		private System.Windows.Forms.Label lblWorldScale;
		private System.Windows.Forms.TabPage tpClip;
		private System.Windows.Forms.TabPage tpIntersectionJoin;
		private System.Windows.Forms.CheckBox chkIfIntersections;
		private System.Windows.Forms.CheckBox chkRemainingBottom;
		private System.Windows.Forms.CheckBox chkRemainingTop;
		private System.Windows.Forms.Label lblClipWKT;
		private System.Windows.Forms.TextBox txtClipWKT;
		private System.Windows.Forms.ContextMenuStrip cmsClipWKT;
		private System.Windows.Forms.ToolStripMenuItem mnuPasteWKT;
		private System.Windows.Forms.ToolStripMenuItem mnuCopyWKT;
		private System.Windows.Forms.ToolStripMenuItem mnuClipboardWKT;
		private System.Windows.Forms.TabPage tpContour;
		private System.Windows.Forms.NumericUpDown nudContourInterval;
		private System.Windows.Forms.Label lblContourInterval;
		private System.Windows.Forms.NumericUpDown nudContourTo;
		private System.Windows.Forms.Label lblContourTo;
		private System.Windows.Forms.NumericUpDown nudContourFrom;
		private System.Windows.Forms.Label lblContourFrom;
		private System.Windows.Forms.ComboBox cboContourColumn;
		private System.Windows.Forms.Label lblContourColumn;
		private System.Windows.Forms.CheckBox chkUseSelected;
		private System.Windows.Forms.TabPage tpDistance;
		private System.Windows.Forms.NumericUpDown nudJoinDistance;
		private System.Windows.Forms.Label lblJoinDistance;
		private System.Windows.Forms.CheckBox chkRemainingItems;
		private System.Windows.Forms.CheckBox chkPropagateItem;
		private System.Windows.Forms.CheckBox chkAttribToAllWithinDistance;
		private System.Windows.Forms.CheckBox chkFilledContours;
		private System.Windows.Forms.TabPage tpDrape;
		private ucGeometryCollection clipSurfacesListGeometryCollection;
		private DevExpress.XtraEditors.SimpleButton btnRemoveSurfaces;
		private DevExpress.XtraEditors.SimpleButton btnAddSurfaces;
		private System.Windows.Forms.TabPage tpVoronoi;
		private System.Windows.Forms.NumericUpDown nudVoronoiBoundaryCellSize;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Label lblVoronoiBoundaryCellSize;
		private System.Windows.Forms.NumericUpDown nudVoronoiInternalCellSize;
		private System.Windows.Forms.Label lblVoronoiInternalCellSize;
		private System.Windows.Forms.TabPage tpGridData;
		private DevExpress.XtraGrid.GridControl gridGridDataFormulas;
		private DevExpress.XtraGrid.Views.Grid.GridView gridViewGridDataFormulas;
		private DevExpress.XtraGrid.Columns.GridColumn colField;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cboEvaluate;
		private DevExpress.XtraGrid.Columns.GridColumn colAggregation;
		private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cboAggregation;
		private System.Windows.Forms.ContextMenuStrip cmsGridFormulas;
		private System.Windows.Forms.ToolStripMenuItem mnuRemoveFormula;
		private System.Windows.Forms.ToolStripMenuItem mnuMoveUp;
		private System.Windows.Forms.ToolStripMenuItem mnuMoveDown;
		private DevExpress.XtraGrid.Columns.GridColumn colNewName;
		private System.Windows.Forms.TabControl tcGridSettings;
		private System.Windows.Forms.TabPage tpGridDimensions;
		private System.Windows.Forms.TabPage tpGridInterpolation;
		private System.Windows.Forms.Label lblSmoothingMethod;
		private System.Windows.Forms.ComboBox cboSmoothingMethod;
		private System.Windows.Forms.NumericUpDown nudExponent;
		private System.Windows.Forms.Label lblExponent;
		private System.Windows.Forms.NumericUpDown nudMaxToConsider;
		private System.Windows.Forms.Label lblMaxToConsider;
		private System.Windows.Forms.NumericUpDown nudMinToConsider;
		private System.Windows.Forms.Label lblMinToConsider;
		private System.Windows.Forms.NumericUpDown nudSearchRadius;
		private System.Windows.Forms.Label lblSearchRadius;
		private System.Windows.Forms.CheckBox chkUseZeroForMissing;
		private System.Windows.Forms.CheckBox chkVoronoiDrawBox;
		private System.Windows.Forms.NumericUpDown nudVoronoiBoxPadding;
		private System.Windows.Forms.Label lblVoronoiBoxPadding;
		private System.Windows.Forms.Label lblY;
		private System.Windows.Forms.Label lblX;
		private System.Windows.Forms.Label lblZ;
		private System.Windows.Forms.Label lblCellSize;
		private System.Windows.Forms.Label lblLengths;
		private System.Windows.Forms.Label lblDivisions;
		private System.Windows.Forms.Label lblBasePoint;
		private System.Windows.Forms.NumericUpDown ntxtCellX;
		private System.Windows.Forms.NumericUpDown ntxtCellY;
		private System.Windows.Forms.NumericUpDown ntxtCellZ;
		private System.Windows.Forms.NumericUpDown nudXLength;
		private System.Windows.Forms.NumericUpDown nudYLength;
		private System.Windows.Forms.NumericUpDown nudZLength;
		private System.Windows.Forms.NumericUpDown ntxtDivX;
		private System.Windows.Forms.NumericUpDown ntxtDivY;
		private System.Windows.Forms.NumericUpDown ntxtDivZ;
		private System.Windows.Forms.NumericUpDown ntxtMinX;
		private System.Windows.Forms.NumericUpDown ntxtMinY;
		private System.Windows.Forms.NumericUpDown ntxtMinZ;
		private DevExpress.XtraEditors.SimpleButton btnDefaultGrid;
		private System.Windows.Forms.RadioButton radCellsFixed;
		private System.Windows.Forms.RadioButton radDimensionsFixed;
		private System.Windows.Forms.RadioButton radDivisionsFixed;
		private System.Windows.Forms.TabPage tpLayerTables;
		private DevExpress.XtraGrid.GridControl gridLayersToAggregate;
		private DevExpress.XtraGrid.Views.Grid.GridView gvLayersToAggregate;
		private DevExpress.XtraGrid.Columns.GridColumn gridFormulaName;
		private DevExpress.XtraGrid.Columns.GridColumn gridFormulaPrefix;
		private System.Windows.Forms.TabControl tabInformationAggregation;
		private System.Windows.Forms.TabPage tpInfoManualType;
		private System.Windows.Forms.TabPage tpInfoLayerAttributes;
		private System.Windows.Forms.Label lblAggValue;
		private System.Windows.Forms.NumericUpDown nudAggValue;
		private System.Windows.Forms.ComboBox cboRadiusScalingField;
		private System.Windows.Forms.Label lblField;
		private System.Windows.Forms.Label lblLayer;
		private BrireLix.Spatial.Controls.UserControls.ucLayerChoices layerChoicesBuffer;
		private System.Windows.Forms.TabPage tpGeneralOperations;
		private ucGeneralOperation generalOperationsView;
		private System.Windows.Forms.Panel pnlGridDimensions;
	}
}
