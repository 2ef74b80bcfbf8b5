namespace BrireLix.Spatial.Controls
{
    partial class frmLayerOperations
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmLayerOperations));
            this.spltLayerOps = new System.Windows.Forms.SplitContainer();
            this.tabLayerOps = new System.Windows.Forms.TabControl();
            this.tabBuffer = new System.Windows.Forms.TabPage();
            this.tabCtlBufferType = new System.Windows.Forms.TabControl();
            this.tabBufferTypeDistance = new System.Windows.Forms.TabPage();
            this.numDistance = new System.Windows.Forms.NumericUpDown();
            this.lblDist = new System.Windows.Forms.Label();
            this.tabBufferAggregationValue = new System.Windows.Forms.TabPage();
            this.label23 = new System.Windows.Forms.Label();
            this.numAggBufferValue = new System.Windows.Forms.NumericUpDown();
            this.cmbBufferAggColumn = new System.Windows.Forms.ComboBox();
            this.label22 = new System.Windows.Forms.Label();
            this.label21 = new System.Windows.Forms.Label();
            this.ctlLayerChoice = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.tabClip = new System.Windows.Forms.TabPage();
            this.lblClipGeo = new System.Windows.Forms.Label();
            this.txtClipGeo = new System.Windows.Forms.TextBox();
            this.ctxClipGeoOptions = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pasteFromClipboardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.useSelectedGeometryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearGeometryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tabIntersection = new System.Windows.Forms.TabPage();
            this.chkBottomRemainders = new System.Windows.Forms.CheckBox();
            this.chkTopRemainders = new System.Windows.Forms.CheckBox();
            this.chkIntersection = new System.Windows.Forms.CheckBox();
            this.tabContour = new System.Windows.Forms.TabPage();
            this.chkPolyContours = new System.Windows.Forms.CheckBox();
            this.numContourInterval = new System.Windows.Forms.NumericUpDown();
            this.label4 = new System.Windows.Forms.Label();
            this.numContourTo = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.numContourFrom = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.cbContourVariable = new System.Windows.Forms.ComboBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tabDistance = new System.Windows.Forms.TabPage();
            this.numDistJoinDist = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.chkDistBottom = new System.Windows.Forms.CheckBox();
            this.chkDistTop = new System.Windows.Forms.CheckBox();
            this.chkDistInclude = new System.Windows.Forms.CheckBox();
            this.tpDrape = new System.Windows.Forms.TabPage();
            this.cmdClearDraped = new DevExpress.XtraEditors.SimpleButton();
            this.cmdAddSelectedDraped = new DevExpress.XtraEditors.SimpleButton();
            this.ctlDrapeSurfaces = new BrireLix.Spatial.Controls.ucGeometryCollection();
            this.tpVoronoi = new System.Windows.Forms.TabPage();
            this.numVoronoiBoxPadding = new System.Windows.Forms.NumericUpDown();
            this.label13 = new System.Windows.Forms.Label();
            this.chkVoronoiBox = new System.Windows.Forms.CheckBox();
            this.numVorExternalMaxSize = new System.Windows.Forms.NumericUpDown();
            this.label7 = new System.Windows.Forms.Label();
            this.numVorInternalMaxSize = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.tpGridData = new System.Windows.Forms.TabPage();
            this.tabGridDataPars = new System.Windows.Forms.TabControl();
            this.tpGridParameters = new System.Windows.Forms.TabPage();
            this.panel1 = new System.Windows.Forms.Panel();
            this.chkUseZeroForMissing = new System.Windows.Forms.CheckBox();
            this.label16 = new System.Windows.Forms.Label();
            this.rbGridCalcNumCells = new System.Windows.Forms.RadioButton();
            this.rbGridCalcAreaBounds = new System.Windows.Forms.RadioButton();
            this.rbGridCalcCellSize = new System.Windows.Forms.RadioButton();
            this.cmdResetGridDefaults = new DevExpress.XtraEditors.SimpleButton();
            this.label15 = new System.Windows.Forms.Label();
            this.numGridBottomLeftZ = new System.Windows.Forms.NumericUpDown();
            this.numGridCellCountsZ = new System.Windows.Forms.NumericUpDown();
            this.numGridBoundsZ = new System.Windows.Forms.NumericUpDown();
            this.numCellSizeZ = new System.Windows.Forms.NumericUpDown();
            this.label17 = new System.Windows.Forms.Label();
            this.label14 = new System.Windows.Forms.Label();
            this.numCellSizeY = new System.Windows.Forms.NumericUpDown();
            this.numGridBoundsY = new System.Windows.Forms.NumericUpDown();
            this.numGridCellCountsY = new System.Windows.Forms.NumericUpDown();
            this.numGridBottomLeftY = new System.Windows.Forms.NumericUpDown();
            this.label18 = new System.Windows.Forms.Label();
            this.label19 = new System.Windows.Forms.Label();
            this.numCellSizeX = new System.Windows.Forms.NumericUpDown();
            this.label20 = new System.Windows.Forms.Label();
            this.numGridBoundsX = new System.Windows.Forms.NumericUpDown();
            this.numGridCellCountsX = new System.Windows.Forms.NumericUpDown();
            this.numGridBottomLeftX = new System.Windows.Forms.NumericUpDown();
            this.tpGridDataSmoothing = new System.Windows.Forms.TabPage();
            this.numExponent = new System.Windows.Forms.NumericUpDown();
            this.label12 = new System.Windows.Forms.Label();
            this.numMaximumToConsider = new System.Windows.Forms.NumericUpDown();
            this.label11 = new System.Windows.Forms.Label();
            this.numMinimumToConsider = new System.Windows.Forms.NumericUpDown();
            this.label10 = new System.Windows.Forms.Label();
            this.numSearchRadius = new System.Windows.Forms.NumericUpDown();
            this.label9 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.cbGridDataSmoothingMethod = new System.Windows.Forms.ComboBox();
            this.grdGridData = new DevExpress.XtraGrid.GridControl();
            this.ctxGridData = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteGridDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveUpGridDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveDownGridDataToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gvGridData = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcGridDataField = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repCBFields = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gcGridDataAggregation = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repCBAggregation = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gcGridDataNewName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tpMultiIntersection = new System.Windows.Forms.TabPage();
            this.gcMultiIntersect = new DevExpress.XtraGrid.GridControl();
            this.gvMultiIntersect = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcLayerName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPrefix = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tpGeneralOperation = new System.Windows.Forms.TabPage();
            this.ctlGeneralOp = new BrireLix.Spatial.Controls.ucGeneralOperation();
            this.chkSelected = new System.Windows.Forms.CheckBox();
            this.btnCancel = new DevExpress.XtraEditors.SimpleButton();
            this.btnOK = new DevExpress.XtraEditors.SimpleButton();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.spltLayerOps)).BeginInit();
            this.spltLayerOps.Panel1.SuspendLayout();
            this.spltLayerOps.Panel2.SuspendLayout();
            this.spltLayerOps.SuspendLayout();
            this.tabLayerOps.SuspendLayout();
            this.tabBuffer.SuspendLayout();
            this.tabCtlBufferType.SuspendLayout();
            this.tabBufferTypeDistance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDistance)).BeginInit();
            this.tabBufferAggregationValue.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAggBufferValue)).BeginInit();
            this.tabClip.SuspendLayout();
            this.ctxClipGeoOptions.SuspendLayout();
            this.tabIntersection.SuspendLayout();
            this.tabContour.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numContourInterval)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numContourTo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numContourFrom)).BeginInit();
            this.tabDistance.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDistJoinDist)).BeginInit();
            this.tpDrape.SuspendLayout();
            this.tpVoronoi.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numVoronoiBoxPadding)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVorExternalMaxSize)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVorInternalMaxSize)).BeginInit();
            this.tpGridData.SuspendLayout();
            this.tabGridDataPars.SuspendLayout();
            this.tpGridParameters.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numGridBottomLeftZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridCellCountsZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridBoundsZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCellSizeZ)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCellSizeY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridBoundsY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridCellCountsY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridBottomLeftY)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCellSizeX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridBoundsX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridCellCountsX)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridBottomLeftX)).BeginInit();
            this.tpGridDataSmoothing.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numExponent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaximumToConsider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinimumToConsider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSearchRadius)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdGridData)).BeginInit();
            this.ctxGridData.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvGridData)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCBFields)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCBAggregation)).BeginInit();
            this.tpMultiIntersection.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gcMultiIntersect)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMultiIntersect)).BeginInit();
            this.tpGeneralOperation.SuspendLayout();
            this.SuspendLayout();
            // 
            // spltLayerOps
            // 
            this.spltLayerOps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spltLayerOps.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
            this.spltLayerOps.Location = new System.Drawing.Point(0, 0);
            this.spltLayerOps.Name = "spltLayerOps";
            this.spltLayerOps.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // spltLayerOps.Panel1
            // 
            this.spltLayerOps.Panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(220)))), ((int)(((byte)(255)))));
            this.spltLayerOps.Panel1.Controls.Add(this.tabLayerOps);
            // 
            // spltLayerOps.Panel2
            // 
            this.spltLayerOps.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.spltLayerOps.Panel2.Controls.Add(this.chkSelected);
            this.spltLayerOps.Panel2.Controls.Add(this.btnCancel);
            this.spltLayerOps.Panel2.Controls.Add(this.btnOK);
            this.spltLayerOps.Size = new System.Drawing.Size(502, 437);
            this.spltLayerOps.SplitterDistance = 341;
            this.spltLayerOps.TabIndex = 0;
            // 
            // tabLayerOps
            // 
            this.tabLayerOps.Controls.Add(this.tabBuffer);
            this.tabLayerOps.Controls.Add(this.tabClip);
            this.tabLayerOps.Controls.Add(this.tabIntersection);
            this.tabLayerOps.Controls.Add(this.tabContour);
            this.tabLayerOps.Controls.Add(this.tabDistance);
            this.tabLayerOps.Controls.Add(this.tpDrape);
            this.tabLayerOps.Controls.Add(this.tpVoronoi);
            this.tabLayerOps.Controls.Add(this.tpGridData);
            this.tabLayerOps.Controls.Add(this.tpMultiIntersection);
            this.tabLayerOps.Controls.Add(this.tpGeneralOperation);
            this.tabLayerOps.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabLayerOps.Location = new System.Drawing.Point(0, 0);
            this.tabLayerOps.Name = "tabLayerOps";
            this.tabLayerOps.SelectedIndex = 0;
            this.tabLayerOps.Size = new System.Drawing.Size(502, 341);
            this.tabLayerOps.TabIndex = 2;
            // 
            // tabBuffer
            // 
            this.tabBuffer.BackColor = System.Drawing.Color.Transparent;
            this.tabBuffer.Controls.Add(this.tabCtlBufferType);
            this.tabBuffer.Location = new System.Drawing.Point(4, 22);
            this.tabBuffer.Name = "tabBuffer";
            this.tabBuffer.Padding = new System.Windows.Forms.Padding(3);
            this.tabBuffer.Size = new System.Drawing.Size(494, 315);
            this.tabBuffer.TabIndex = 0;
            this.tabBuffer.Text = "Buffer";
            // 
            // tabCtlBufferType
            // 
            this.tabCtlBufferType.Controls.Add(this.tabBufferTypeDistance);
            this.tabCtlBufferType.Controls.Add(this.tabBufferAggregationValue);
            this.tabCtlBufferType.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabCtlBufferType.Location = new System.Drawing.Point(3, 3);
            this.tabCtlBufferType.Name = "tabCtlBufferType";
            this.tabCtlBufferType.SelectedIndex = 0;
            this.tabCtlBufferType.Size = new System.Drawing.Size(488, 309);
            this.tabCtlBufferType.TabIndex = 4;
            // 
            // tabBufferTypeDistance
            // 
            this.tabBufferTypeDistance.Controls.Add(this.numDistance);
            this.tabBufferTypeDistance.Controls.Add(this.lblDist);
            this.tabBufferTypeDistance.Location = new System.Drawing.Point(4, 22);
            this.tabBufferTypeDistance.Name = "tabBufferTypeDistance";
            this.tabBufferTypeDistance.Padding = new System.Windows.Forms.Padding(3);
            this.tabBufferTypeDistance.Size = new System.Drawing.Size(480, 283);
            this.tabBufferTypeDistance.TabIndex = 0;
            this.tabBufferTypeDistance.Text = "Fixed Distance";
            this.tabBufferTypeDistance.UseVisualStyleBackColor = true;
            // 
            // numDistance
            // 
            this.numDistance.DecimalPlaces = 3;
            this.numDistance.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numDistance.Location = new System.Drawing.Point(80, 6);
            this.numDistance.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numDistance.Minimum = new decimal(new int[] {
            1000000,
            0,
            0,
            -2147483648});
            this.numDistance.Name = "numDistance";
            this.numDistance.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numDistance.Size = new System.Drawing.Size(88, 20);
            this.numDistance.TabIndex = 3;
            this.numDistance.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numDistance.ThousandsSeparator = true;
            this.ttMain.SetToolTip(this.numDistance, "Use a negative value to shrink objects");
            // 
            // lblDist
            // 
            this.lblDist.AutoSize = true;
            this.lblDist.Location = new System.Drawing.Point(7, 9);
            this.lblDist.Name = "lblDist";
            this.lblDist.Size = new System.Drawing.Size(66, 13);
            this.lblDist.TabIndex = 2;
            this.lblDist.Text = "Distance (m)";
            // 
            // tabBufferAggregationValue
            // 
            this.tabBufferAggregationValue.Controls.Add(this.label23);
            this.tabBufferAggregationValue.Controls.Add(this.numAggBufferValue);
            this.tabBufferAggregationValue.Controls.Add(this.cmbBufferAggColumn);
            this.tabBufferAggregationValue.Controls.Add(this.label22);
            this.tabBufferAggregationValue.Controls.Add(this.label21);
            this.tabBufferAggregationValue.Controls.Add(this.ctlLayerChoice);
            this.tabBufferAggregationValue.Location = new System.Drawing.Point(4, 22);
            this.tabBufferAggregationValue.Name = "tabBufferAggregationValue";
            this.tabBufferAggregationValue.Padding = new System.Windows.Forms.Padding(3);
            this.tabBufferAggregationValue.Size = new System.Drawing.Size(480, 283);
            this.tabBufferAggregationValue.TabIndex = 1;
            this.tabBufferAggregationValue.Text = "Aggregation Value";
            this.tabBufferAggregationValue.UseVisualStyleBackColor = true;
            // 
            // label23
            // 
            this.label23.AutoSize = true;
            this.label23.Location = new System.Drawing.Point(12, 77);
            this.label23.Name = "label23";
            this.label23.Size = new System.Drawing.Size(37, 13);
            this.label23.TabIndex = 5;
            this.label23.Text = "Value:";
            // 
            // numAggBufferValue
            // 
            this.numAggBufferValue.DecimalPlaces = 2;
            this.numAggBufferValue.Location = new System.Drawing.Point(67, 75);
            this.numAggBufferValue.Maximum = new decimal(new int[] {
            276447231,
            23283,
            0,
            0});
            this.numAggBufferValue.Minimum = new decimal(new int[] {
            -727379969,
            232,
            0,
            -2147483648});
            this.numAggBufferValue.Name = "numAggBufferValue";
            this.numAggBufferValue.Size = new System.Drawing.Size(120, 20);
            this.numAggBufferValue.TabIndex = 4;
            // 
            // cmbBufferAggColumn
            // 
            this.cmbBufferAggColumn.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbBufferAggColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBufferAggColumn.FormattingEnabled = true;
            this.cmbBufferAggColumn.Location = new System.Drawing.Point(67, 42);
            this.cmbBufferAggColumn.Name = "cmbBufferAggColumn";
            this.cmbBufferAggColumn.Size = new System.Drawing.Size(409, 21);
            this.cmbBufferAggColumn.TabIndex = 3;
            // 
            // label22
            // 
            this.label22.AutoSize = true;
            this.label22.Location = new System.Drawing.Point(12, 45);
            this.label22.Name = "label22";
            this.label22.Size = new System.Drawing.Size(45, 13);
            this.label22.TabIndex = 2;
            this.label22.Text = "Column:";
            // 
            // label21
            // 
            this.label21.AutoSize = true;
            this.label21.Location = new System.Drawing.Point(12, 18);
            this.label21.Name = "label21";
            this.label21.Size = new System.Drawing.Size(33, 13);
            this.label21.TabIndex = 1;
            this.label21.Text = "Layer";
            // 
            // ctlLayerChoice
            // 
            this.ctlLayerChoice.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLayerChoice.ExcludeBackground = true;
            this.ctlLayerChoice.Location = new System.Drawing.Point(67, 14);
            this.ctlLayerChoice.Manager = null;
            this.ctlLayerChoice.Margin = new System.Windows.Forms.Padding(6);
            this.ctlLayerChoice.Name = "ctlLayerChoice";
            this.ctlLayerChoice.OnlyWithData = true;
            this.ctlLayerChoice.SelectedLayer = null;
            this.ctlLayerChoice.Size = new System.Drawing.Size(407, 21);
            this.ctlLayerChoice.TabIndex = 0;
            this.ctlLayerChoice.SelectedLayerChanged += new System.EventHandler(this.ctlLayerChoice_SelectedLayerChanged);
            // 
            // tabClip
            // 
            this.tabClip.BackColor = System.Drawing.Color.Transparent;
            this.tabClip.Controls.Add(this.lblClipGeo);
            this.tabClip.Controls.Add(this.txtClipGeo);
            this.tabClip.Location = new System.Drawing.Point(4, 22);
            this.tabClip.Name = "tabClip";
            this.tabClip.Padding = new System.Windows.Forms.Padding(3);
            this.tabClip.Size = new System.Drawing.Size(494, 315);
            this.tabClip.TabIndex = 1;
            this.tabClip.Text = "Clip";
            // 
            // lblClipGeo
            // 
            this.lblClipGeo.AutoSize = true;
            this.lblClipGeo.Location = new System.Drawing.Point(8, 3);
            this.lblClipGeo.Name = "lblClipGeo";
            this.lblClipGeo.Size = new System.Drawing.Size(72, 13);
            this.lblClipGeo.TabIndex = 1;
            this.lblClipGeo.Text = "Clip Geometry";
            // 
            // txtClipGeo
            // 
            this.txtClipGeo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtClipGeo.ContextMenuStrip = this.ctxClipGeoOptions;
            this.txtClipGeo.Location = new System.Drawing.Point(3, 19);
            this.txtClipGeo.MaxLength = 1;
            this.txtClipGeo.Multiline = true;
            this.txtClipGeo.Name = "txtClipGeo";
            this.txtClipGeo.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.txtClipGeo.Size = new System.Drawing.Size(487, 276);
            this.txtClipGeo.TabIndex = 0;
            this.txtClipGeo.TextChanged += new System.EventHandler(this.txtClipGeo_TextChanged);
            // 
            // ctxClipGeoOptions
            // 
            this.ctxClipGeoOptions.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctxClipGeoOptions.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pasteFromClipboardToolStripMenuItem,
            this.useSelectedGeometryToolStripMenuItem,
            this.clearGeometryToolStripMenuItem});
            this.ctxClipGeoOptions.Name = "ctxClipGeoOptions";
            this.ctxClipGeoOptions.Size = new System.Drawing.Size(196, 70);
            // 
            // pasteFromClipboardToolStripMenuItem
            // 
            this.pasteFromClipboardToolStripMenuItem.Name = "pasteFromClipboardToolStripMenuItem";
            this.pasteFromClipboardToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.pasteFromClipboardToolStripMenuItem.Text = "Paste Geometry WKT ";
            this.pasteFromClipboardToolStripMenuItem.Click += new System.EventHandler(this.pasteFromClipboardToolStripMenuItem_Click);
            // 
            // useSelectedGeometryToolStripMenuItem
            // 
            this.useSelectedGeometryToolStripMenuItem.Enabled = false;
            this.useSelectedGeometryToolStripMenuItem.Name = "useSelectedGeometryToolStripMenuItem";
            this.useSelectedGeometryToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.useSelectedGeometryToolStripMenuItem.Text = "Use Selected Geometry";
            this.useSelectedGeometryToolStripMenuItem.Click += new System.EventHandler(this.useSelectedGeometryToolStripMenuItem_Click);
            // 
            // clearGeometryToolStripMenuItem
            // 
            this.clearGeometryToolStripMenuItem.Name = "clearGeometryToolStripMenuItem";
            this.clearGeometryToolStripMenuItem.Size = new System.Drawing.Size(195, 22);
            this.clearGeometryToolStripMenuItem.Text = "Clear Geometry";
            this.clearGeometryToolStripMenuItem.Click += new System.EventHandler(this.clearGeometryToolStripMenuItem_Click);
            // 
            // tabIntersection
            // 
            this.tabIntersection.BackColor = System.Drawing.Color.Transparent;
            this.tabIntersection.Controls.Add(this.chkBottomRemainders);
            this.tabIntersection.Controls.Add(this.chkTopRemainders);
            this.tabIntersection.Controls.Add(this.chkIntersection);
            this.tabIntersection.Location = new System.Drawing.Point(4, 22);
            this.tabIntersection.Name = "tabIntersection";
            this.tabIntersection.Padding = new System.Windows.Forms.Padding(3);
            this.tabIntersection.Size = new System.Drawing.Size(494, 315);
            this.tabIntersection.TabIndex = 2;
            this.tabIntersection.Text = "Intersection Join";
            // 
            // chkBottomRemainders
            // 
            this.chkBottomRemainders.AutoSize = true;
            this.chkBottomRemainders.Location = new System.Drawing.Point(6, 52);
            this.chkBottomRemainders.Name = "chkBottomRemainders";
            this.chkBottomRemainders.Size = new System.Drawing.Size(148, 17);
            this.chkBottomRemainders.TabIndex = 2;
            this.chkBottomRemainders.Text = "Include bottom layer remainders";
            this.chkBottomRemainders.UseVisualStyleBackColor = true;
            // 
            // chkTopRemainders
            // 
            this.chkTopRemainders.AutoSize = true;
            this.chkTopRemainders.Location = new System.Drawing.Point(6, 29);
            this.chkTopRemainders.Name = "chkTopRemainders";
            this.chkTopRemainders.Size = new System.Drawing.Size(141, 17);
            this.chkTopRemainders.TabIndex = 1;
            this.chkTopRemainders.Text = "Include top layer remainders";
            this.chkTopRemainders.UseVisualStyleBackColor = true;
            // 
            // chkIntersection
            // 
            this.chkIntersection.AutoSize = true;
            this.chkIntersection.Location = new System.Drawing.Point(6, 6);
            this.chkIntersection.Name = "chkIntersection";
            this.chkIntersection.Size = new System.Drawing.Size(124, 17);
            this.chkIntersection.TabIndex = 0;
            this.chkIntersection.Text = "Include intersections";
            this.chkIntersection.UseVisualStyleBackColor = true;
            // 
            // tabContour
            // 
            this.tabContour.Controls.Add(this.chkPolyContours);
            this.tabContour.Controls.Add(this.numContourInterval);
            this.tabContour.Controls.Add(this.label4);
            this.tabContour.Controls.Add(this.numContourTo);
            this.tabContour.Controls.Add(this.label3);
            this.tabContour.Controls.Add(this.numContourFrom);
            this.tabContour.Controls.Add(this.label2);
            this.tabContour.Controls.Add(this.cbContourVariable);
            this.tabContour.Controls.Add(this.label1);
            this.tabContour.Location = new System.Drawing.Point(4, 22);
            this.tabContour.Name = "tabContour";
            this.tabContour.Padding = new System.Windows.Forms.Padding(3);
            this.tabContour.Size = new System.Drawing.Size(494, 315);
            this.tabContour.TabIndex = 3;
            this.tabContour.Text = "Contour Variable";
            this.tabContour.UseVisualStyleBackColor = true;
            // 
            // chkPolyContours
            // 
            this.chkPolyContours.AutoSize = true;
            this.chkPolyContours.Location = new System.Drawing.Point(15, 119);
            this.chkPolyContours.Name = "chkPolyContours";
            this.chkPolyContours.Size = new System.Drawing.Size(134, 17);
            this.chkPolyContours.TabIndex = 8;
            this.chkPolyContours.Text = "Filled polygon contours";
            this.chkPolyContours.UseVisualStyleBackColor = true;
            // 
            // numContourInterval
            // 
            this.numContourInterval.DecimalPlaces = 3;
            this.numContourInterval.Location = new System.Drawing.Point(111, 93);
            this.numContourInterval.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numContourInterval.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.numContourInterval.Name = "numContourInterval";
            this.numContourInterval.Size = new System.Drawing.Size(120, 20);
            this.numContourInterval.TabIndex = 7;
            this.numContourInterval.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 95);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(45, 13);
            this.label4.TabIndex = 6;
            this.label4.Text = "Interval:";
            // 
            // numContourTo
            // 
            this.numContourTo.DecimalPlaces = 3;
            this.numContourTo.Location = new System.Drawing.Point(111, 67);
            this.numContourTo.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numContourTo.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.numContourTo.Name = "numContourTo";
            this.numContourTo.Size = new System.Drawing.Size(120, 20);
            this.numContourTo.TabIndex = 5;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(63, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Contour To:";
            // 
            // numContourFrom
            // 
            this.numContourFrom.DecimalPlaces = 3;
            this.numContourFrom.Location = new System.Drawing.Point(111, 41);
            this.numContourFrom.Maximum = new decimal(new int[] {
            1410065408,
            2,
            0,
            0});
            this.numContourFrom.Minimum = new decimal(new int[] {
            1410065408,
            2,
            0,
            -2147483648});
            this.numContourFrom.Name = "numContourFrom";
            this.numContourFrom.Size = new System.Drawing.Size(120, 20);
            this.numContourFrom.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(73, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Contour From:";
            // 
            // cbContourVariable
            // 
            this.cbContourVariable.FormattingEnabled = true;
            this.cbContourVariable.Location = new System.Drawing.Point(111, 14);
            this.cbContourVariable.Name = "cbContourVariable";
            this.cbContourVariable.Size = new System.Drawing.Size(230, 21);
            this.cbContourVariable.TabIndex = 1;
            this.cbContourVariable.DropDown += new System.EventHandler(this.cbContourVariable_DropDown);
            this.cbContourVariable.SelectedIndexChanged += new System.EventHandler(this.cbContourVariable_SelectedIndexChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 17);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(48, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Variable:";
            // 
            // tabDistance
            // 
            this.tabDistance.Controls.Add(this.numDistJoinDist);
            this.tabDistance.Controls.Add(this.label5);
            this.tabDistance.Controls.Add(this.chkDistBottom);
            this.tabDistance.Controls.Add(this.chkDistTop);
            this.tabDistance.Controls.Add(this.chkDistInclude);
            this.tabDistance.Location = new System.Drawing.Point(4, 22);
            this.tabDistance.Name = "tabDistance";
            this.tabDistance.Padding = new System.Windows.Forms.Padding(3);
            this.tabDistance.Size = new System.Drawing.Size(494, 315);
            this.tabDistance.TabIndex = 4;
            this.tabDistance.Text = "Distance Join";
            this.tabDistance.UseVisualStyleBackColor = true;
            // 
            // numDistJoinDist
            // 
            this.numDistJoinDist.DecimalPlaces = 3;
            this.numDistJoinDist.Increment = new decimal(new int[] {
            1,
            0,
            0,
            131072});
            this.numDistJoinDist.Location = new System.Drawing.Point(78, 7);
            this.numDistJoinDist.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.numDistJoinDist.Name = "numDistJoinDist";
            this.numDistJoinDist.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numDistJoinDist.Size = new System.Drawing.Size(126, 20);
            this.numDistJoinDist.TabIndex = 7;
            this.numDistJoinDist.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numDistJoinDist.ThousandsSeparator = true;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 9);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(66, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Distance (m)";
            // 
            // chkDistBottom
            // 
            this.chkDistBottom.AutoSize = true;
            this.chkDistBottom.Location = new System.Drawing.Point(8, 86);
            this.chkDistBottom.Name = "chkDistBottom";
            this.chkDistBottom.Size = new System.Drawing.Size(103, 17);
            this.chkDistBottom.TabIndex = 5;
            this.chkDistBottom.Text = "Include all bottom layer";
            this.chkDistBottom.UseVisualStyleBackColor = true;
            // 
            // chkDistTop
            // 
            this.chkDistTop.AutoSize = true;
            this.chkDistTop.Location = new System.Drawing.Point(8, 63);
            this.chkDistTop.Name = "chkDistTop";
            this.chkDistTop.Size = new System.Drawing.Size(96, 17);
            this.chkDistTop.TabIndex = 4;
            this.chkDistTop.Text = "Include all top layer";
            this.chkDistTop.UseVisualStyleBackColor = true;
            // 
            // chkDistInclude
            // 
            this.chkDistInclude.AutoSize = true;
            this.chkDistInclude.Location = new System.Drawing.Point(8, 40);
            this.chkDistInclude.Name = "chkDistInclude";
            this.chkDistInclude.Size = new System.Drawing.Size(134, 17);
            this.chkDistInclude.TabIndex = 3;
            this.chkDistInclude.Text = "Include within distance";
            this.chkDistInclude.UseVisualStyleBackColor = true;
            // 
            // tpDrape
            // 
            this.tpDrape.Controls.Add(this.cmdClearDraped);
            this.tpDrape.Controls.Add(this.cmdAddSelectedDraped);
            this.tpDrape.Controls.Add(this.ctlDrapeSurfaces);
            this.tpDrape.Location = new System.Drawing.Point(4, 22);
            this.tpDrape.Name = "tpDrape";
            this.tpDrape.Padding = new System.Windows.Forms.Padding(3);
            this.tpDrape.Size = new System.Drawing.Size(494, 315);
            this.tpDrape.TabIndex = 5;
            this.tpDrape.Text = "Drape";
            this.tpDrape.UseVisualStyleBackColor = true;
            // 
            // cmdClearDraped
            // 
            this.cmdClearDraped.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClearDraped.Location = new System.Drawing.Point(396, 36);
            this.cmdClearDraped.Name = "cmdClearDraped";
            this.cmdClearDraped.Size = new System.Drawing.Size(86, 23);
            this.cmdClearDraped.TabIndex = 2;
            this.cmdClearDraped.Text = "Clear";
            this.cmdClearDraped.Click += new System.EventHandler(this.cmdClearDraped_Click);
            // 
            // cmdAddSelectedDraped
            // 
            this.cmdAddSelectedDraped.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdAddSelectedDraped.Location = new System.Drawing.Point(396, 7);
            this.cmdAddSelectedDraped.Name = "cmdAddSelectedDraped";
            this.cmdAddSelectedDraped.Size = new System.Drawing.Size(91, 23);
            this.cmdAddSelectedDraped.TabIndex = 1;
            this.cmdAddSelectedDraped.Text = "Add Selected";
            this.cmdAddSelectedDraped.Click += new System.EventHandler(this.cmdAddSelectedDraped_Click);
            // 
            // ctlDrapeSurfaces
            // 
            this.ctlDrapeSurfaces.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlDrapeSurfaces.Location = new System.Drawing.Point(0, 0);
            this.ctlDrapeSurfaces.Manager = null;
            this.ctlDrapeSurfaces.Margin = new System.Windows.Forms.Padding(6);
            this.ctlDrapeSurfaces.Name = "ctlDrapeSurfaces";
            this.ctlDrapeSurfaces.Size = new System.Drawing.Size(390, 292);
            this.ctlDrapeSurfaces.TabIndex = 0;
            this.ctlDrapeSurfaces.TreeLayerControl = null;
            // 
            // tpVoronoi
            // 
            this.tpVoronoi.Controls.Add(this.numVoronoiBoxPadding);
            this.tpVoronoi.Controls.Add(this.label13);
            this.tpVoronoi.Controls.Add(this.chkVoronoiBox);
            this.tpVoronoi.Controls.Add(this.numVorExternalMaxSize);
            this.tpVoronoi.Controls.Add(this.label7);
            this.tpVoronoi.Controls.Add(this.numVorInternalMaxSize);
            this.tpVoronoi.Controls.Add(this.label6);
            this.tpVoronoi.Location = new System.Drawing.Point(4, 22);
            this.tpVoronoi.Name = "tpVoronoi";
            this.tpVoronoi.Padding = new System.Windows.Forms.Padding(3);
            this.tpVoronoi.Size = new System.Drawing.Size(494, 315);
            this.tpVoronoi.TabIndex = 6;
            this.tpVoronoi.Text = "Voronoi Diagram";
            this.tpVoronoi.UseVisualStyleBackColor = true;
            // 
            // numVoronoiBoxPadding
            // 
            this.numVoronoiBoxPadding.Location = new System.Drawing.Point(228, 14);
            this.numVoronoiBoxPadding.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numVoronoiBoxPadding.Name = "numVoronoiBoxPadding";
            this.numVoronoiBoxPadding.Size = new System.Drawing.Size(89, 20);
            this.numVoronoiBoxPadding.TabIndex = 14;
            this.ttMain.SetToolTip(this.numVoronoiBoxPadding, "Width in world units of padding around box");
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(152, 16);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(70, 13);
            this.label13.TabIndex = 13;
            this.label13.Text = "Box Padding:";
            // 
            // chkVoronoiBox
            // 
            this.chkVoronoiBox.AutoSize = true;
            this.chkVoronoiBox.Checked = true;
            this.chkVoronoiBox.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkVoronoiBox.Location = new System.Drawing.Point(8, 15);
            this.chkVoronoiBox.Name = "chkVoronoiBox";
            this.chkVoronoiBox.Size = new System.Drawing.Size(133, 17);
            this.chkVoronoiBox.TabIndex = 12;
            this.chkVoronoiBox.Text = "Draw Box around Area";
            this.ttMain.SetToolTip(this.chkVoronoiBox, "Draw a box enclosing data, this is the usual way of drawing the Voronoi diagram");
            this.chkVoronoiBox.UseVisualStyleBackColor = true;
            // 
            // numVorExternalMaxSize
            // 
            this.numVorExternalMaxSize.DecimalPlaces = 3;
            this.numVorExternalMaxSize.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numVorExternalMaxSize.Location = new System.Drawing.Point(155, 74);
            this.numVorExternalMaxSize.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numVorExternalMaxSize.Name = "numVorExternalMaxSize";
            this.numVorExternalMaxSize.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numVorExternalMaxSize.Size = new System.Drawing.Size(70, 20);
            this.numVorExternalMaxSize.TabIndex = 11;
            this.numVorExternalMaxSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numVorExternalMaxSize.ThousandsSeparator = true;
            this.ttMain.SetToolTip(this.numVorExternalMaxSize, "Maximum cell size of  boundary cells. 0 takes default of 10% of data extents");
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(11, 76);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(141, 13);
            this.label7.TabIndex = 10;
            this.label7.Text = "Maximum boundary cell size:";
            // 
            // numVorInternalMaxSize
            // 
            this.numVorInternalMaxSize.DecimalPlaces = 3;
            this.numVorInternalMaxSize.Increment = new decimal(new int[] {
            10,
            0,
            0,
            0});
            this.numVorInternalMaxSize.Location = new System.Drawing.Point(155, 48);
            this.numVorInternalMaxSize.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numVorInternalMaxSize.Name = "numVorInternalMaxSize";
            this.numVorInternalMaxSize.RightToLeft = System.Windows.Forms.RightToLeft.No;
            this.numVorInternalMaxSize.Size = new System.Drawing.Size(70, 20);
            this.numVorInternalMaxSize.TabIndex = 9;
            this.numVorInternalMaxSize.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.numVorInternalMaxSize.ThousandsSeparator = true;
            this.ttMain.SetToolTip(this.numVorInternalMaxSize, "Maximum cell size of  internal cells. 0 takes default of 10% of data extents");
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(11, 50);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(131, 13);
            this.label6.TabIndex = 8;
            this.label6.Text = "Maximum internal cell size:";
            // 
            // tpGridData
            // 
            this.tpGridData.Controls.Add(this.tabGridDataPars);
            this.tpGridData.Controls.Add(this.grdGridData);
            this.tpGridData.Location = new System.Drawing.Point(4, 22);
            this.tpGridData.Name = "tpGridData";
            this.tpGridData.Padding = new System.Windows.Forms.Padding(3);
            this.tpGridData.Size = new System.Drawing.Size(494, 315);
            this.tpGridData.TabIndex = 7;
            this.tpGridData.Text = "Grid Data";
            this.tpGridData.UseVisualStyleBackColor = true;
            // 
            // tabGridDataPars
            // 
            this.tabGridDataPars.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabGridDataPars.Controls.Add(this.tpGridParameters);
            this.tabGridDataPars.Controls.Add(this.tpGridDataSmoothing);
            this.tabGridDataPars.Location = new System.Drawing.Point(6, 110);
            this.tabGridDataPars.Name = "tabGridDataPars";
            this.tabGridDataPars.SelectedIndex = 0;
            this.tabGridDataPars.Size = new System.Drawing.Size(485, 192);
            this.tabGridDataPars.TabIndex = 2;
            // 
            // tpGridParameters
            // 
            this.tpGridParameters.Controls.Add(this.panel1);
            this.tpGridParameters.Location = new System.Drawing.Point(4, 22);
            this.tpGridParameters.Name = "tpGridParameters";
            this.tpGridParameters.Padding = new System.Windows.Forms.Padding(3);
            this.tpGridParameters.Size = new System.Drawing.Size(477, 166);
            this.tpGridParameters.TabIndex = 0;
            this.tpGridParameters.Text = "Grid Settings";
            this.tpGridParameters.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.Transparent;
            this.panel1.Controls.Add(this.chkUseZeroForMissing);
            this.panel1.Controls.Add(this.label16);
            this.panel1.Controls.Add(this.rbGridCalcNumCells);
            this.panel1.Controls.Add(this.rbGridCalcAreaBounds);
            this.panel1.Controls.Add(this.rbGridCalcCellSize);
            this.panel1.Controls.Add(this.cmdResetGridDefaults);
            this.panel1.Controls.Add(this.label15);
            this.panel1.Controls.Add(this.numGridBottomLeftZ);
            this.panel1.Controls.Add(this.numGridCellCountsZ);
            this.panel1.Controls.Add(this.numGridBoundsZ);
            this.panel1.Controls.Add(this.numCellSizeZ);
            this.panel1.Controls.Add(this.label17);
            this.panel1.Controls.Add(this.label14);
            this.panel1.Controls.Add(this.numCellSizeY);
            this.panel1.Controls.Add(this.numGridBoundsY);
            this.panel1.Controls.Add(this.numGridCellCountsY);
            this.panel1.Controls.Add(this.numGridBottomLeftY);
            this.panel1.Controls.Add(this.label18);
            this.panel1.Controls.Add(this.label19);
            this.panel1.Controls.Add(this.numCellSizeX);
            this.panel1.Controls.Add(this.label20);
            this.panel1.Controls.Add(this.numGridBoundsX);
            this.panel1.Controls.Add(this.numGridCellCountsX);
            this.panel1.Controls.Add(this.numGridBottomLeftX);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel1.Location = new System.Drawing.Point(3, 3);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(471, 160);
            this.panel1.TabIndex = 4;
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
            this.chkUseZeroForMissing.Text = "Use zero for missing values";
            this.chkUseZeroForMissing.UseVisualStyleBackColor = true;
            // 
            // label16
            // 
            this.label16.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label16.AutoSize = true;
            this.label16.Location = new System.Drawing.Point(222, 9);
            this.label16.Name = "label16";
            this.label16.Size = new System.Drawing.Size(14, 13);
            this.label16.TabIndex = 2;
            this.label16.Text = "Y";
            this.label16.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // rbGridCalcNumCells
            // 
            this.rbGridCalcNumCells.AutoSize = true;
            this.rbGridCalcNumCells.Location = new System.Drawing.Point(398, 86);
            this.rbGridCalcNumCells.Name = "rbGridCalcNumCells";
            this.rbGridCalcNumCells.Size = new System.Drawing.Size(143, 17);
            this.rbGridCalcNumCells.TabIndex = 29;
            this.rbGridCalcNumCells.Text = "Calculate number of cells";
            this.rbGridCalcNumCells.UseVisualStyleBackColor = true;
            this.rbGridCalcNumCells.CheckedChanged += new System.EventHandler(this.gridCalc_CheckedChanged);
            // 
            // rbGridCalcAreaBounds
            // 
            this.rbGridCalcAreaBounds.AutoSize = true;
            this.rbGridCalcAreaBounds.Location = new System.Drawing.Point(398, 60);
            this.rbGridCalcAreaBounds.Name = "rbGridCalcAreaBounds";
            this.rbGridCalcAreaBounds.Size = new System.Drawing.Size(133, 17);
            this.rbGridCalcAreaBounds.TabIndex = 27;
            this.rbGridCalcAreaBounds.Text = "Calculate Area Bounds";
            this.rbGridCalcAreaBounds.UseVisualStyleBackColor = true;
            this.rbGridCalcAreaBounds.CheckedChanged += new System.EventHandler(this.gridCalc_CheckedChanged);
            // 
            // rbGridCalcCellSize
            // 
            this.rbGridCalcCellSize.AutoSize = true;
            this.rbGridCalcCellSize.Checked = true;
            this.rbGridCalcCellSize.Location = new System.Drawing.Point(398, 34);
            this.rbGridCalcCellSize.Name = "rbGridCalcCellSize";
            this.rbGridCalcCellSize.Size = new System.Drawing.Size(109, 17);
            this.rbGridCalcCellSize.TabIndex = 28;
            this.rbGridCalcCellSize.TabStop = true;
            this.rbGridCalcCellSize.Text = "Calculate cell size";
            this.rbGridCalcCellSize.UseVisualStyleBackColor = true;
            this.rbGridCalcCellSize.CheckedChanged += new System.EventHandler(this.gridCalc_CheckedChanged);
            // 
            // cmdResetGridDefaults
            // 
            this.cmdResetGridDefaults.Location = new System.Drawing.Point(398, 6);
            this.cmdResetGridDefaults.Name = "cmdResetGridDefaults";
            this.cmdResetGridDefaults.Size = new System.Drawing.Size(95, 19);
            this.cmdResetGridDefaults.TabIndex = 23;
            this.cmdResetGridDefaults.Text = "Reset Defaults";
            this.cmdResetGridDefaults.Click += new System.EventHandler(this.cmdResetGridDefaults_Click);
            // 
            // label15
            // 
            this.label15.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label15.AutoSize = true;
            this.label15.Location = new System.Drawing.Point(322, 9);
            this.label15.Name = "label15";
            this.label15.Size = new System.Drawing.Size(14, 13);
            this.label15.TabIndex = 3;
            this.label15.Text = "Z";
            this.label15.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // numGridBottomLeftZ
            // 
            this.numGridBottomLeftZ.DecimalPlaces = 2;
            this.numGridBottomLeftZ.Location = new System.Drawing.Point(295, 109);
            this.numGridBottomLeftZ.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.numGridBottomLeftZ.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
            this.numGridBottomLeftZ.Name = "numGridBottomLeftZ";
            this.numGridBottomLeftZ.Size = new System.Drawing.Size(82, 20);
            this.numGridBottomLeftZ.TabIndex = 19;
            this.numGridBottomLeftZ.Leave += new System.EventHandler(this.GridPars_Leave);
            // 
            // numGridCellCountsZ
            // 
            this.numGridCellCountsZ.Location = new System.Drawing.Point(295, 83);
            this.numGridCellCountsZ.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numGridCellCountsZ.Name = "numGridCellCountsZ";
            this.numGridCellCountsZ.Size = new System.Drawing.Size(82, 20);
            this.numGridCellCountsZ.TabIndex = 16;
            this.numGridCellCountsZ.Leave += new System.EventHandler(this.GridPars_Leave);
            // 
            // numGridBoundsZ
            // 
            this.numGridBoundsZ.DecimalPlaces = 2;
            this.numGridBoundsZ.Location = new System.Drawing.Point(295, 57);
            this.numGridBoundsZ.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numGridBoundsZ.Name = "numGridBoundsZ";
            this.numGridBoundsZ.Size = new System.Drawing.Size(82, 20);
            this.numGridBoundsZ.TabIndex = 13;
            this.numGridBoundsZ.Leave += new System.EventHandler(this.GridPars_Leave);
            // 
            // numCellSizeZ
            // 
            this.numCellSizeZ.DecimalPlaces = 2;
            this.numCellSizeZ.Location = new System.Drawing.Point(295, 31);
            this.numCellSizeZ.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numCellSizeZ.Name = "numCellSizeZ";
            this.numCellSizeZ.Size = new System.Drawing.Size(82, 20);
            this.numCellSizeZ.TabIndex = 10;
            this.numCellSizeZ.Leave += new System.EventHandler(this.GridPars_Leave);
            // 
            // label17
            // 
            this.label17.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label17.AutoSize = true;
            this.label17.Location = new System.Drawing.Point(3, 31);
            this.label17.Name = "label17";
            this.label17.Size = new System.Drawing.Size(50, 13);
            this.label17.TabIndex = 4;
            this.label17.Text = "Cell Size:";
            this.label17.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label14
            // 
            this.label14.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label14.AutoSize = true;
            this.label14.Location = new System.Drawing.Point(127, 9);
            this.label14.Name = "label14";
            this.label14.Size = new System.Drawing.Size(14, 13);
            this.label14.TabIndex = 0;
            this.label14.Text = "X";
            this.label14.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // numCellSizeY
            // 
            this.numCellSizeY.DecimalPlaces = 2;
            this.numCellSizeY.Location = new System.Drawing.Point(195, 29);
            this.numCellSizeY.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numCellSizeY.Name = "numCellSizeY";
            this.numCellSizeY.Size = new System.Drawing.Size(82, 20);
            this.numCellSizeY.TabIndex = 9;
            this.numCellSizeY.Leave += new System.EventHandler(this.GridPars_Leave);
            // 
            // numGridBoundsY
            // 
            this.numGridBoundsY.DecimalPlaces = 2;
            this.numGridBoundsY.Location = new System.Drawing.Point(195, 56);
            this.numGridBoundsY.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numGridBoundsY.Name = "numGridBoundsY";
            this.numGridBoundsY.Size = new System.Drawing.Size(82, 20);
            this.numGridBoundsY.TabIndex = 12;
            this.numGridBoundsY.Leave += new System.EventHandler(this.GridPars_Leave);
            // 
            // numGridCellCountsY
            // 
            this.numGridCellCountsY.Location = new System.Drawing.Point(195, 81);
            this.numGridCellCountsY.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numGridCellCountsY.Name = "numGridCellCountsY";
            this.numGridCellCountsY.Size = new System.Drawing.Size(82, 20);
            this.numGridCellCountsY.TabIndex = 15;
            this.numGridCellCountsY.Leave += new System.EventHandler(this.GridPars_Leave);
            // 
            // numGridBottomLeftY
            // 
            this.numGridBottomLeftY.DecimalPlaces = 2;
            this.numGridBottomLeftY.Location = new System.Drawing.Point(195, 106);
            this.numGridBottomLeftY.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.numGridBottomLeftY.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
            this.numGridBottomLeftY.Name = "numGridBottomLeftY";
            this.numGridBottomLeftY.Size = new System.Drawing.Size(82, 20);
            this.numGridBottomLeftY.TabIndex = 18;
            this.numGridBottomLeftY.Leave += new System.EventHandler(this.GridPars_Leave);
            // 
            // label18
            // 
            this.label18.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label18.AutoSize = true;
            this.label18.Location = new System.Drawing.Point(3, 56);
            this.label18.Name = "label18";
            this.label18.Size = new System.Drawing.Size(71, 13);
            this.label18.TabIndex = 5;
            this.label18.Text = "Area Bounds:";
            this.label18.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // label19
            // 
            this.label19.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label19.AutoSize = true;
            this.label19.Location = new System.Drawing.Point(3, 83);
            this.label19.Name = "label19";
            this.label19.Size = new System.Drawing.Size(83, 13);
            this.label19.TabIndex = 6;
            this.label19.Text = "Number of cells:";
            this.label19.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numCellSizeX
            // 
            this.numCellSizeX.DecimalPlaces = 2;
            this.numCellSizeX.Location = new System.Drawing.Point(97, 29);
            this.numCellSizeX.Maximum = new decimal(new int[] {
            1000000,
            0,
            0,
            0});
            this.numCellSizeX.Name = "numCellSizeX";
            this.numCellSizeX.Size = new System.Drawing.Size(82, 20);
            this.numCellSizeX.TabIndex = 8;
            this.numCellSizeX.Leave += new System.EventHandler(this.GridPars_Leave);
            // 
            // label20
            // 
            this.label20.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label20.AutoSize = true;
            this.label20.Location = new System.Drawing.Point(3, 108);
            this.label20.Name = "label20";
            this.label20.Size = new System.Drawing.Size(64, 13);
            this.label20.TabIndex = 7;
            this.label20.Text = "Bottom Left:";
            this.label20.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // numGridBoundsX
            // 
            this.numGridBoundsX.DecimalPlaces = 2;
            this.numGridBoundsX.Location = new System.Drawing.Point(97, 54);
            this.numGridBoundsX.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numGridBoundsX.Name = "numGridBoundsX";
            this.numGridBoundsX.Size = new System.Drawing.Size(82, 20);
            this.numGridBoundsX.TabIndex = 11;
            this.numGridBoundsX.Leave += new System.EventHandler(this.GridPars_Leave);
            // 
            // numGridCellCountsX
            // 
            this.numGridCellCountsX.Location = new System.Drawing.Point(97, 81);
            this.numGridCellCountsX.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numGridCellCountsX.Name = "numGridCellCountsX";
            this.numGridCellCountsX.Size = new System.Drawing.Size(82, 20);
            this.numGridCellCountsX.TabIndex = 14;
            this.numGridCellCountsX.Leave += new System.EventHandler(this.GridPars_Leave);
            // 
            // numGridBottomLeftX
            // 
            this.numGridBottomLeftX.DecimalPlaces = 2;
            this.numGridBottomLeftX.Location = new System.Drawing.Point(97, 106);
            this.numGridBottomLeftX.Maximum = new decimal(new int[] {
            100000000,
            0,
            0,
            0});
            this.numGridBottomLeftX.Minimum = new decimal(new int[] {
            100000000,
            0,
            0,
            -2147483648});
            this.numGridBottomLeftX.Name = "numGridBottomLeftX";
            this.numGridBottomLeftX.Size = new System.Drawing.Size(82, 20);
            this.numGridBottomLeftX.TabIndex = 17;
            this.numGridBottomLeftX.Leave += new System.EventHandler(this.GridPars_Leave);
            // 
            // tpGridDataSmoothing
            // 
            this.tpGridDataSmoothing.Controls.Add(this.numExponent);
            this.tpGridDataSmoothing.Controls.Add(this.label12);
            this.tpGridDataSmoothing.Controls.Add(this.numMaximumToConsider);
            this.tpGridDataSmoothing.Controls.Add(this.label11);
            this.tpGridDataSmoothing.Controls.Add(this.numMinimumToConsider);
            this.tpGridDataSmoothing.Controls.Add(this.label10);
            this.tpGridDataSmoothing.Controls.Add(this.numSearchRadius);
            this.tpGridDataSmoothing.Controls.Add(this.label9);
            this.tpGridDataSmoothing.Controls.Add(this.label8);
            this.tpGridDataSmoothing.Controls.Add(this.cbGridDataSmoothingMethod);
            this.tpGridDataSmoothing.Location = new System.Drawing.Point(4, 22);
            this.tpGridDataSmoothing.Name = "tpGridDataSmoothing";
            this.tpGridDataSmoothing.Padding = new System.Windows.Forms.Padding(3);
            this.tpGridDataSmoothing.Size = new System.Drawing.Size(477, 166);
            this.tpGridDataSmoothing.TabIndex = 1;
            this.tpGridDataSmoothing.Text = "Smoothing";
            this.tpGridDataSmoothing.UseVisualStyleBackColor = true;
            // 
            // numExponent
            // 
            this.numExponent.Location = new System.Drawing.Point(383, 12);
            this.numExponent.Maximum = new decimal(new int[] {
            9,
            0,
            0,
            0});
            this.numExponent.Name = "numExponent";
            this.numExponent.Size = new System.Drawing.Size(53, 20);
            this.numExponent.TabIndex = 9;
            this.ttMain.SetToolTip(this.numExponent, "Higher values decrease the effect of further away values on the estimated value");
            // 
            // label12
            // 
            this.label12.AutoSize = true;
            this.label12.Location = new System.Drawing.Point(322, 14);
            this.label12.Name = "label12";
            this.label12.Size = new System.Drawing.Size(55, 13);
            this.label12.TabIndex = 8;
            this.label12.Text = "Exponent:";
            // 
            // numMaximumToConsider
            // 
            this.numMaximumToConsider.Location = new System.Drawing.Point(121, 88);
            this.numMaximumToConsider.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numMaximumToConsider.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numMaximumToConsider.Name = "numMaximumToConsider";
            this.numMaximumToConsider.Size = new System.Drawing.Size(64, 20);
            this.numMaximumToConsider.TabIndex = 7;
            this.ttMain.SetToolTip(this.numMaximumToConsider, "Maximum number of values to consider within search radius");
            this.numMaximumToConsider.Value = new decimal(new int[] {
            10,
            0,
            0,
            0});
            // 
            // label11
            // 
            this.label11.AutoSize = true;
            this.label11.Location = new System.Drawing.Point(6, 90);
            this.label11.Name = "label11";
            this.label11.Size = new System.Drawing.Size(109, 13);
            this.label11.TabIndex = 6;
            this.label11.Text = "Maximum to consider:";
            // 
            // numMinimumToConsider
            // 
            this.numMinimumToConsider.Location = new System.Drawing.Point(120, 63);
            this.numMinimumToConsider.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.numMinimumToConsider.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numMinimumToConsider.Name = "numMinimumToConsider";
            this.numMinimumToConsider.Size = new System.Drawing.Size(64, 20);
            this.numMinimumToConsider.TabIndex = 5;
            this.ttMain.SetToolTip(this.numMinimumToConsider, "Minimum number of values to have before a new value can be calculated");
            this.numMinimumToConsider.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // label10
            // 
            this.label10.AutoSize = true;
            this.label10.Location = new System.Drawing.Point(6, 65);
            this.label10.Name = "label10";
            this.label10.Size = new System.Drawing.Size(106, 13);
            this.label10.TabIndex = 4;
            this.label10.Text = "Minimum to consider:";
            // 
            // numSearchRadius
            // 
            this.numSearchRadius.DecimalPlaces = 3;
            this.numSearchRadius.Location = new System.Drawing.Point(120, 38);
            this.numSearchRadius.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
            this.numSearchRadius.Name = "numSearchRadius";
            this.numSearchRadius.Size = new System.Drawing.Size(105, 20);
            this.numSearchRadius.TabIndex = 3;
            this.ttMain.SetToolTip(this.numSearchRadius, "How far arount an empty value to search for values to average as the estimate for" +
        " the current value");
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(6, 40);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(80, 13);
            this.label9.TabIndex = 2;
            this.label9.Text = "Search Radius:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 14);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(99, 13);
            this.label8.TabIndex = 1;
            this.label8.Text = "Smoothing Method:";
            // 
            // cbGridDataSmoothingMethod
            // 
            this.cbGridDataSmoothingMethod.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbGridDataSmoothingMethod.FormattingEnabled = true;
            this.cbGridDataSmoothingMethod.Items.AddRange(new object[] {
            "None",
            "Inverse Distance Weighting"});
            this.cbGridDataSmoothingMethod.Location = new System.Drawing.Point(121, 11);
            this.cbGridDataSmoothingMethod.Name = "cbGridDataSmoothingMethod";
            this.cbGridDataSmoothingMethod.Size = new System.Drawing.Size(185, 21);
            this.cbGridDataSmoothingMethod.TabIndex = 0;
            this.ttMain.SetToolTip(this.cbGridDataSmoothingMethod, "Choose the smoothing method");
            // 
            // grdGridData
            // 
            this.grdGridData.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grdGridData.ContextMenuStrip = this.ctxGridData;
            this.grdGridData.Location = new System.Drawing.Point(3, 3);
            this.grdGridData.MainView = this.gvGridData;
            this.grdGridData.Name = "grdGridData";
            this.grdGridData.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repCBAggregation,
            this.repCBFields});
            this.grdGridData.Size = new System.Drawing.Size(484, 151);
            this.grdGridData.TabIndex = 0;
            this.grdGridData.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvGridData});
            // 
            // ctxGridData
            // 
            this.ctxGridData.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctxGridData.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteGridDataToolStripMenuItem,
            this.moveUpGridDataToolStripMenuItem,
            this.moveDownGridDataToolStripMenuItem});
            this.ctxGridData.Name = "ctxGridData";
            this.ctxGridData.Size = new System.Drawing.Size(152, 118);
            // 
            // deleteGridDataToolStripMenuItem
            // 
            this.deleteGridDataToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Cross;
            this.deleteGridDataToolStripMenuItem.Name = "deleteGridDataToolStripMenuItem";
            this.deleteGridDataToolStripMenuItem.Size = new System.Drawing.Size(151, 38);
            this.deleteGridDataToolStripMenuItem.Text = "Delete";
            this.deleteGridDataToolStripMenuItem.Click += new System.EventHandler(this.deleteGridDataToolStripMenuItem_Click);
            // 
            // moveUpGridDataToolStripMenuItem
            // 
            this.moveUpGridDataToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Grey_Up;
            this.moveUpGridDataToolStripMenuItem.Name = "moveUpGridDataToolStripMenuItem";
            this.moveUpGridDataToolStripMenuItem.Size = new System.Drawing.Size(151, 38);
            this.moveUpGridDataToolStripMenuItem.Text = "MoveUp";
            this.moveUpGridDataToolStripMenuItem.Click += new System.EventHandler(this.moveUpGridDataToolStripMenuItem_Click);
            // 
            // moveDownGridDataToolStripMenuItem
            // 
            this.moveDownGridDataToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Grey_Down;
            this.moveDownGridDataToolStripMenuItem.Name = "moveDownGridDataToolStripMenuItem";
            this.moveDownGridDataToolStripMenuItem.Size = new System.Drawing.Size(151, 38);
            this.moveDownGridDataToolStripMenuItem.Text = "MoveDown";
            this.moveDownGridDataToolStripMenuItem.Click += new System.EventHandler(this.moveDownGridDataToolStripMenuItem_Click);
            // 
            // gvGridData
            // 
            this.gvGridData.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcGridDataField,
            this.gcGridDataAggregation,
            this.gcGridDataNewName});
            this.gvGridData.DetailHeight = 182;
            this.gvGridData.FixedLineWidth = 1;
            this.gvGridData.GridControl = this.grdGridData;
            this.gvGridData.GroupPanelText = "Choose the fields you want in the grid";
            this.gvGridData.Name = "gvGridData";
            this.gvGridData.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvGridData.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvGridData.OptionsCustomization.AllowColumnMoving = false;
            this.gvGridData.OptionsCustomization.AllowGroup = false;
            this.gvGridData.OptionsCustomization.AllowSort = false;
            this.gvGridData.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvGridData.PreviewIndent = 0;
            // 
            // gcGridDataField
            // 
            this.gcGridDataField.Caption = "Field";
            this.gcGridDataField.ColumnEdit = this.repCBFields;
            this.gcGridDataField.FieldName = "Field";
            this.gcGridDataField.MinWidth = 10;
            this.gcGridDataField.Name = "gcGridDataField";
            this.gcGridDataField.Visible = true;
            this.gcGridDataField.VisibleIndex = 0;
            this.gcGridDataField.Width = 37;
            // 
            // repCBFields
            // 
            this.repCBFields.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.repCBFields.AutoHeight = false;
            this.repCBFields.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repCBFields.Name = "repCBFields";
            this.repCBFields.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // gcGridDataAggregation
            // 
            this.gcGridDataAggregation.Caption = "Aggregation";
            this.gcGridDataAggregation.ColumnEdit = this.repCBAggregation;
            this.gcGridDataAggregation.FieldName = "Aggregation";
            this.gcGridDataAggregation.MinWidth = 10;
            this.gcGridDataAggregation.Name = "gcGridDataAggregation";
            this.gcGridDataAggregation.Visible = true;
            this.gcGridDataAggregation.VisibleIndex = 1;
            this.gcGridDataAggregation.Width = 37;
            // 
            // repCBAggregation
            // 
            this.repCBAggregation.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.repCBAggregation.AutoHeight = false;
            this.repCBAggregation.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repCBAggregation.Items.AddRange(new object[] {
            "Sum",
            "Average",
            "Maximum",
            "Minimum",
            "Count"});
            this.repCBAggregation.Name = "repCBAggregation";
            this.repCBAggregation.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // gcGridDataNewName
            // 
            this.gcGridDataNewName.Caption = "New Name";
            this.gcGridDataNewName.FieldName = "NewName";
            this.gcGridDataNewName.MinWidth = 10;
            this.gcGridDataNewName.Name = "gcGridDataNewName";
            this.gcGridDataNewName.Visible = true;
            this.gcGridDataNewName.VisibleIndex = 2;
            this.gcGridDataNewName.Width = 37;
            // 
            // tpMultiIntersection
            // 
            this.tpMultiIntersection.Controls.Add(this.gcMultiIntersect);
            this.tpMultiIntersection.Location = new System.Drawing.Point(4, 22);
            this.tpMultiIntersection.Name = "tpMultiIntersection";
            this.tpMultiIntersection.Padding = new System.Windows.Forms.Padding(3);
            this.tpMultiIntersection.Size = new System.Drawing.Size(494, 315);
            this.tpMultiIntersection.TabIndex = 8;
            this.tpMultiIntersection.Text = "Multi Intersection";
            this.tpMultiIntersection.UseVisualStyleBackColor = true;
            // 
            // gcMultiIntersect
            // 
            this.gcMultiIntersect.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gcMultiIntersect.Location = new System.Drawing.Point(3, 3);
            this.gcMultiIntersect.MainView = this.gvMultiIntersect;
            this.gcMultiIntersect.Name = "gcMultiIntersect";
            this.gcMultiIntersect.Size = new System.Drawing.Size(488, 309);
            this.gcMultiIntersect.TabIndex = 0;
            this.gcMultiIntersect.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMultiIntersect});
            // 
            // gvMultiIntersect
            // 
            this.gvMultiIntersect.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcLayerName,
            this.gcPrefix});
            this.gvMultiIntersect.DetailHeight = 182;
            this.gvMultiIntersect.FixedLineWidth = 1;
            this.gvMultiIntersect.GridControl = this.gcMultiIntersect;
            this.gvMultiIntersect.Name = "gvMultiIntersect";
            this.gvMultiIntersect.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
            this.gvMultiIntersect.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
            this.gvMultiIntersect.OptionsView.ShowGroupPanel = false;
            this.gvMultiIntersect.PreviewIndent = 0;
            this.gvMultiIntersect.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gvMultiIntersect_CustomUnboundColumnData);
            // 
            // gcLayerName
            // 
            this.gcLayerName.Caption = "Layer";
            this.gcLayerName.FieldName = "LayerName";
            this.gcLayerName.MinWidth = 10;
            this.gcLayerName.Name = "gcLayerName";
            this.gcLayerName.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.gcLayerName.Visible = true;
            this.gcLayerName.VisibleIndex = 0;
            this.gcLayerName.Width = 37;
            // 
            // gcPrefix
            // 
            this.gcPrefix.Caption = "Prefix";
            this.gcPrefix.FieldName = "Prefix";
            this.gcPrefix.MinWidth = 10;
            this.gcPrefix.Name = "gcPrefix";
            this.gcPrefix.ToolTip = "Prefix to use on result columns";
            this.gcPrefix.UnboundType = DevExpress.Data.UnboundColumnType.String;
            this.gcPrefix.Visible = true;
            this.gcPrefix.VisibleIndex = 1;
            this.gcPrefix.Width = 37;
            // 
            // tpGeneralOperation
            // 
            this.tpGeneralOperation.Controls.Add(this.ctlGeneralOp);
            this.tpGeneralOperation.Location = new System.Drawing.Point(4, 22);
            this.tpGeneralOperation.Name = "tpGeneralOperation";
            this.tpGeneralOperation.Padding = new System.Windows.Forms.Padding(3);
            this.tpGeneralOperation.Size = new System.Drawing.Size(494, 315);
            this.tpGeneralOperation.TabIndex = 9;
            this.tpGeneralOperation.Text = "General Operation";
            this.tpGeneralOperation.UseVisualStyleBackColor = true;
            // 
            // ctlGeneralOp
            // 
            this.ctlGeneralOp.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ctlGeneralOp.Expression = "";
            this.ctlGeneralOp.Location = new System.Drawing.Point(3, 3);
            this.ctlGeneralOp.Margin = new System.Windows.Forms.Padding(6);
            this.ctlGeneralOp.Name = "ctlGeneralOp";
            this.ctlGeneralOp.Size = new System.Drawing.Size(488, 309);
            this.ctlGeneralOp.TabIndex = 0;
            this.ctlGeneralOp.Table = null;
            // 
            // chkSelected
            // 
            this.chkSelected.AutoSize = true;
            this.chkSelected.Location = new System.Drawing.Point(95, 10);
            this.chkSelected.Name = "chkSelected";
            this.chkSelected.Size = new System.Drawing.Size(124, 17);
            this.chkSelected.TabIndex = 2;
            this.chkSelected.Text = "Selected Geometries";
            this.chkSelected.UseVisualStyleBackColor = true;
            this.chkSelected.CheckedChanged += new System.EventHandler(this.chkSelected_CheckedChanged);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnCancel.Location = new System.Drawing.Point(438, 6);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(60, 23);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(4, 6);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(60, 23);
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // frmLayerOperations
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(502, 437);
            this.Controls.Add(this.spltLayerOps);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmLayerOperations";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Layer Operation";
            this.spltLayerOps.Panel1.ResumeLayout(false);
            this.spltLayerOps.Panel2.ResumeLayout(false);
            this.spltLayerOps.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spltLayerOps)).EndInit();
            this.spltLayerOps.ResumeLayout(false);
            this.tabLayerOps.ResumeLayout(false);
            this.tabBuffer.ResumeLayout(false);
            this.tabCtlBufferType.ResumeLayout(false);
            this.tabBufferTypeDistance.ResumeLayout(false);
            this.tabBufferTypeDistance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDistance)).EndInit();
            this.tabBufferAggregationValue.ResumeLayout(false);
            this.tabBufferAggregationValue.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAggBufferValue)).EndInit();
            this.tabClip.ResumeLayout(false);
            this.tabClip.PerformLayout();
            this.ctxClipGeoOptions.ResumeLayout(false);
            this.tabIntersection.ResumeLayout(false);
            this.tabIntersection.PerformLayout();
            this.tabContour.ResumeLayout(false);
            this.tabContour.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numContourInterval)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numContourTo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numContourFrom)).EndInit();
            this.tabDistance.ResumeLayout(false);
            this.tabDistance.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numDistJoinDist)).EndInit();
            this.tpDrape.ResumeLayout(false);
            this.tpVoronoi.ResumeLayout(false);
            this.tpVoronoi.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numVoronoiBoxPadding)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVorExternalMaxSize)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numVorInternalMaxSize)).EndInit();
            this.tpGridData.ResumeLayout(false);
            this.tabGridDataPars.ResumeLayout(false);
            this.tpGridParameters.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numGridBottomLeftZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridCellCountsZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridBoundsZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCellSizeZ)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCellSizeY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridBoundsY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridCellCountsY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridBottomLeftY)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numCellSizeX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridBoundsX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridCellCountsX)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numGridBottomLeftX)).EndInit();
            this.tpGridDataSmoothing.ResumeLayout(false);
            this.tpGridDataSmoothing.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numExponent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaximumToConsider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMinimumToConsider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSearchRadius)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grdGridData)).EndInit();
            this.ctxGridData.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvGridData)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCBFields)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCBAggregation)).EndInit();
            this.tpMultiIntersection.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gcMultiIntersect)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMultiIntersect)).EndInit();
            this.tpGeneralOperation.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.SplitContainer spltLayerOps;
        private DevExpress.XtraEditors.SimpleButton btnCancel;
        private DevExpress.XtraEditors.SimpleButton btnOK;
        private System.Windows.Forms.TabControl tabLayerOps;
        private System.Windows.Forms.TabPage tabBuffer;
        private System.Windows.Forms.NumericUpDown numDistance;
        private System.Windows.Forms.Label lblDist;
        private System.Windows.Forms.TabPage tabClip;
        private System.Windows.Forms.TabPage tabIntersection;
        private System.Windows.Forms.CheckBox chkBottomRemainders;
        private System.Windows.Forms.CheckBox chkTopRemainders;
        private System.Windows.Forms.CheckBox chkIntersection;
        private System.Windows.Forms.Label lblClipGeo;
        private System.Windows.Forms.TextBox txtClipGeo;
        private System.Windows.Forms.ContextMenuStrip ctxClipGeoOptions;
        private System.Windows.Forms.ToolStripMenuItem useSelectedGeometryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearGeometryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteFromClipboardToolStripMenuItem;
        private System.Windows.Forms.TabPage tabContour;
        private System.Windows.Forms.NumericUpDown numContourInterval;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numContourTo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.NumericUpDown numContourFrom;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbContourVariable;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkSelected;
        private System.Windows.Forms.TabPage tabDistance;
        private System.Windows.Forms.NumericUpDown numDistJoinDist;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.CheckBox chkDistBottom;
        private System.Windows.Forms.CheckBox chkDistTop;
        private System.Windows.Forms.CheckBox chkDistInclude;
        private System.Windows.Forms.CheckBox chkPolyContours;
        private System.Windows.Forms.TabPage tpDrape;
        private ucGeometryCollection ctlDrapeSurfaces;
        private DevExpress.XtraEditors.SimpleButton cmdClearDraped;
        private DevExpress.XtraEditors.SimpleButton cmdAddSelectedDraped;
        private System.Windows.Forms.TabPage tpVoronoi;
        private System.Windows.Forms.NumericUpDown numVorExternalMaxSize;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.NumericUpDown numVorInternalMaxSize;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.TabPage tpGridData;
        private DevExpress.XtraGrid.GridControl grdGridData;
        private DevExpress.XtraGrid.Views.Grid.GridView gvGridData;
        private DevExpress.XtraGrid.Columns.GridColumn gcGridDataField;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repCBFields;
        private DevExpress.XtraGrid.Columns.GridColumn gcGridDataAggregation;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repCBAggregation;
        private System.Windows.Forms.ContextMenuStrip ctxGridData;
        private System.Windows.Forms.ToolStripMenuItem deleteGridDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveUpGridDataToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem moveDownGridDataToolStripMenuItem;
        private DevExpress.XtraGrid.Columns.GridColumn gcGridDataNewName;
        private System.Windows.Forms.TabControl tabGridDataPars;
        private System.Windows.Forms.TabPage tpGridParameters;
        private System.Windows.Forms.TabPage tpGridDataSmoothing;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbGridDataSmoothingMethod;
        private System.Windows.Forms.NumericUpDown numExponent;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.NumericUpDown numMaximumToConsider;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.NumericUpDown numMinimumToConsider;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.NumericUpDown numSearchRadius;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.CheckBox chkUseZeroForMissing;
        private System.Windows.Forms.CheckBox chkVoronoiBox;
        private System.Windows.Forms.NumericUpDown numVoronoiBoxPadding;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.NumericUpDown numCellSizeX;
        private System.Windows.Forms.NumericUpDown numCellSizeY;
        private System.Windows.Forms.NumericUpDown numCellSizeZ;
        private System.Windows.Forms.NumericUpDown numGridBoundsX;
        private System.Windows.Forms.NumericUpDown numGridBoundsY;
        private System.Windows.Forms.NumericUpDown numGridBoundsZ;
        private System.Windows.Forms.NumericUpDown numGridCellCountsX;
        private System.Windows.Forms.NumericUpDown numGridCellCountsY;
        private System.Windows.Forms.NumericUpDown numGridCellCountsZ;
        private System.Windows.Forms.NumericUpDown numGridBottomLeftX;
        private System.Windows.Forms.NumericUpDown numGridBottomLeftY;
        private System.Windows.Forms.NumericUpDown numGridBottomLeftZ;
        private DevExpress.XtraEditors.SimpleButton cmdResetGridDefaults;
        private System.Windows.Forms.RadioButton rbGridCalcCellSize;
        private System.Windows.Forms.RadioButton rbGridCalcAreaBounds;
        private System.Windows.Forms.RadioButton rbGridCalcNumCells;
        private System.Windows.Forms.TabPage tpMultiIntersection;
        private DevExpress.XtraGrid.GridControl gcMultiIntersect;
        private DevExpress.XtraGrid.Views.Grid.GridView gvMultiIntersect;
        private DevExpress.XtraGrid.Columns.GridColumn gcLayerName;
        private DevExpress.XtraGrid.Columns.GridColumn gcPrefix;
        private System.Windows.Forms.TabControl tabCtlBufferType;
        private System.Windows.Forms.TabPage tabBufferTypeDistance;
        private System.Windows.Forms.TabPage tabBufferAggregationValue;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.NumericUpDown numAggBufferValue;
        private System.Windows.Forms.ComboBox cmbBufferAggColumn;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.Label label21;
        private UserControls.ucLayerChoices ctlLayerChoice;
        private System.Windows.Forms.TabPage tpGeneralOperation;
        private ucGeneralOperation ctlGeneralOp;
        private System.Windows.Forms.Panel panel1;
    }
}
