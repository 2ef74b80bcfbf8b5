namespace BrireLix.Spatial.Controls
{
    partial class ucGeoColumnSpecs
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

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucGeoColumnSpecs));
            label1 = new System.Windows.Forms.Label();
            cbGeometryCreation = new System.Windows.Forms.ComboBox();
            pnlPoint = new System.Windows.Forms.Panel();
            cbPointZ = new System.Windows.Forms.ComboBox();
            label4 = new System.Windows.Forms.Label();
            cbPointY = new System.Windows.Forms.ComboBox();
            label3 = new System.Windows.Forms.Label();
            cbPointX = new System.Windows.Forms.ComboBox();
            label2 = new System.Windows.Forms.Label();
            pnlLine = new System.Windows.Forms.Panel();
            cbLineZ2 = new System.Windows.Forms.ComboBox();
            label8 = new System.Windows.Forms.Label();
            cbLineY2 = new System.Windows.Forms.ComboBox();
            label9 = new System.Windows.Forms.Label();
            cbLineX2 = new System.Windows.Forms.ComboBox();
            label10 = new System.Windows.Forms.Label();
            cbLineZ1 = new System.Windows.Forms.ComboBox();
            label5 = new System.Windows.Forms.Label();
            cbLineY1 = new System.Windows.Forms.ComboBox();
            label6 = new System.Windows.Forms.Label();
            cbLineX1 = new System.Windows.Forms.ComboBox();
            label7 = new System.Windows.Forms.Label();
            pnlTriangle = new System.Windows.Forms.Panel();
            cbTriangleZ3 = new System.Windows.Forms.ComboBox();
            label17 = new System.Windows.Forms.Label();
            cbTriangleY3 = new System.Windows.Forms.ComboBox();
            label18 = new System.Windows.Forms.Label();
            cbTriangleX3 = new System.Windows.Forms.ComboBox();
            label19 = new System.Windows.Forms.Label();
            cbTriangleZ2 = new System.Windows.Forms.ComboBox();
            label11 = new System.Windows.Forms.Label();
            cbTriangleY2 = new System.Windows.Forms.ComboBox();
            label12 = new System.Windows.Forms.Label();
            cbTriangleX2 = new System.Windows.Forms.ComboBox();
            label13 = new System.Windows.Forms.Label();
            cbTriangleZ1 = new System.Windows.Forms.ComboBox();
            label14 = new System.Windows.Forms.Label();
            cbTriangleY1 = new System.Windows.Forms.ComboBox();
            label15 = new System.Windows.Forms.Label();
            cbTriangleX1 = new System.Windows.Forms.ComboBox();
            label16 = new System.Windows.Forms.Label();
            pnlWKT = new System.Windows.Forms.Panel();
            cbWkt = new System.Windows.Forms.ComboBox();
            label20 = new System.Windows.Forms.Label();
            tabMain = new System.Windows.Forms.TabControl();
            tpDefault = new System.Windows.Forms.TabPage();
            panel1 = new System.Windows.Forms.Panel();
            label21 = new System.Windows.Forms.Label();
            tpPoints = new System.Windows.Forms.TabPage();
            tpLines = new System.Windows.Forms.TabPage();
            tpTriangles = new System.Windows.Forms.TabPage();
            tpWKT = new System.Windows.Forms.TabPage();
            tpGeoDatabase = new System.Windows.Forms.TabPage();
            pnlGeodatabase = new System.Windows.Forms.Panel();
            cbGeodatabaseColumn = new System.Windows.Forms.ComboBox();
            label25 = new System.Windows.Forms.Label();
            tpTriangulatedSurfacePoints = new System.Windows.Forms.TabPage();
            pnlTSPoints = new System.Windows.Forms.Panel();
            cbTSxCol = new System.Windows.Forms.ComboBox();
            cbTSIDcolumn = new System.Windows.Forms.ComboBox();
            label24 = new System.Windows.Forms.Label();
            label26 = new System.Windows.Forms.Label();
            label23 = new System.Windows.Forms.Label();
            cbTSzCol = new System.Windows.Forms.ComboBox();
            cbTSyCol = new System.Windows.Forms.ComboBox();
            label22 = new System.Windows.Forms.Label();
            tpBorehole = new System.Windows.Forms.TabPage();
            pnlBorehole = new System.Windows.Forms.Panel();
            cbBHDepth = new System.Windows.Forms.ComboBox();
            chkBHDirClockwise = new System.Windows.Forms.CheckBox();
            label28 = new System.Windows.Forms.Label();
            numBHDirEast = new System.Windows.Forms.NumericUpDown();
            cbBHID = new System.Windows.Forms.ComboBox();
            label35 = new System.Windows.Forms.Label();
            label31 = new System.Windows.Forms.Label();
            chkBHDipIncreasUp = new System.Windows.Forms.CheckBox();
            label33 = new System.Windows.Forms.Label();
            numBHDipHorz = new System.Windows.Forms.NumericUpDown();
            cbBHDip = new System.Windows.Forms.ComboBox();
            label30 = new System.Windows.Forms.Label();
            cbBHDirection = new System.Windows.Forms.ComboBox();
            cbBHCollarID = new System.Windows.Forms.ComboBox();
            label32 = new System.Windows.Forms.Label();
            label29 = new System.Windows.Forms.Label();
            cbBHDegrees = new System.Windows.Forms.ComboBox();
            cbBHCollarLayer = new System.Windows.Forms.ComboBox();
            label34 = new System.Windows.Forms.Label();
            label27 = new System.Windows.Forms.Label();
            tpSegmentExtraction = new System.Windows.Forms.TabPage();
            pnlSegmentExtraction = new System.Windows.Forms.Panel();
            cbSegDepthLength = new System.Windows.Forms.ComboBox();
            cbSegDepth = new System.Windows.Forms.ComboBox();
            label36 = new System.Windows.Forms.Label();
            cbSegID = new System.Windows.Forms.ComboBox();
            label38 = new System.Windows.Forms.Label();
            cbSegDepthTo = new System.Windows.Forms.ComboBox();
            cbSegLinkedID = new System.Windows.Forms.ComboBox();
            label42 = new System.Windows.Forms.Label();
            cbSegLinkedLayer = new System.Windows.Forms.ComboBox();
            label44 = new System.Windows.Forms.Label();
            tpBlocks = new System.Windows.Forms.TabPage();
            pnlBlock = new System.Windows.Forms.Panel();
            cbCentreY = new System.Windows.Forms.ComboBox();
            cbCentreZ = new System.Windows.Forms.ComboBox();
            label40 = new System.Windows.Forms.Label();
            label41 = new System.Windows.Forms.Label();
            cbXSize = new System.Windows.Forms.ComboBox();
            label39 = new System.Windows.Forms.Label();
            label43 = new System.Windows.Forms.Label();
            cbYSize = new System.Windows.Forms.ComboBox();
            cbCentreX = new System.Windows.Forms.ComboBox();
            label37 = new System.Windows.Forms.Label();
            label45 = new System.Windows.Forms.Label();
            cbZSize = new System.Windows.Forms.ComboBox();
            tpCircle = new System.Windows.Forms.TabPage();
            pnlCircle = new System.Windows.Forms.Panel();
            cbCirclePointY = new System.Windows.Forms.ComboBox();
            cbCircleRadius = new System.Windows.Forms.ComboBox();
            label48 = new System.Windows.Forms.Label();
            label46 = new System.Windows.Forms.Label();
            cbCirclePointX = new System.Windows.Forms.ComboBox();
            label47 = new System.Windows.Forms.Label();
            tpRadialLines = new System.Windows.Forms.TabPage();
            pnlRadialLines = new System.Windows.Forms.Panel();
            label56 = new System.Windows.Forms.Label();
            label55 = new System.Windows.Forms.Label();
            cbRadialX = new System.Windows.Forms.ComboBox();
            cbRadialZ = new System.Windows.Forms.ComboBox();
            label51 = new System.Windows.Forms.Label();
            label52 = new System.Windows.Forms.Label();
            cbRadialLinkedLayer = new System.Windows.Forms.ComboBox();
            cbRadialY = new System.Windows.Forms.ComboBox();
            label50 = new System.Windows.Forms.Label();
            label53 = new System.Windows.Forms.Label();
            cbRadialLinkedID = new System.Windows.Forms.ComboBox();
            cbRadialID = new System.Windows.Forms.ComboBox();
            label54 = new System.Windows.Forms.Label();
            label49 = new System.Windows.Forms.Label();
            tpScript = new System.Windows.Forms.TabPage();
            tsScript = new System.Windows.Forms.ToolStrip();
            tsBtnCheck = new System.Windows.Forms.ToolStripButton();
            tsInsertColumn = new System.Windows.Forms.ToolStripDropDownButton();
            tsInsertCalculation = new System.Windows.Forms.ToolStripDropDownButton();
            pnlMain = new System.Windows.Forms.Panel();
            txtScript = new Veldevik.Editor.SyntaxEdit(components);
            pnlPoint.SuspendLayout();
            pnlLine.SuspendLayout();
            pnlTriangle.SuspendLayout();
            pnlWKT.SuspendLayout();
            tabMain.SuspendLayout();
            tpDefault.SuspendLayout();
            panel1.SuspendLayout();
            tpPoints.SuspendLayout();
            tpLines.SuspendLayout();
            tpTriangles.SuspendLayout();
            tpWKT.SuspendLayout();
            tpGeoDatabase.SuspendLayout();
            pnlGeodatabase.SuspendLayout();
            tpTriangulatedSurfacePoints.SuspendLayout();
            pnlTSPoints.SuspendLayout();
            tpBorehole.SuspendLayout();
            pnlBorehole.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)numBHDirEast).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numBHDipHorz).BeginInit();
            tpSegmentExtraction.SuspendLayout();
            pnlSegmentExtraction.SuspendLayout();
            tpBlocks.SuspendLayout();
            pnlBlock.SuspendLayout();
            tpCircle.SuspendLayout();
            pnlCircle.SuspendLayout();
            tpRadialLines.SuspendLayout();
            pnlRadialLines.SuspendLayout();
            tpScript.SuspendLayout();
            tsScript.SuspendLayout();
            pnlMain.SuspendLayout();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(16, 29);
            label1.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(261, 32);
            label1.TabIndex = 0;
            label1.Text = "Geometry Creation:";
            // 
            // cbGeometryCreation
            // 
            cbGeometryCreation.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbGeometryCreation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbGeometryCreation.FormattingEnabled = true;
            cbGeometryCreation.Items.AddRange(new object[] { "Default", "Point", "Line", "Triangle", "TrianglePolygon", "TriangleLineString", "WKT", "GeoDatabase", "TriangulatedSurfacePoints", "Linestring", "Polygon", "Borehole De-survey", "Segment Extraction", "Block Extraction", "Circle", "Radial Lines", "Script" });
            cbGeometryCreation.Location = new System.Drawing.Point(293, 21);
            cbGeometryCreation.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbGeometryCreation.Name = "cbGeometryCreation";
            cbGeometryCreation.Size = new System.Drawing.Size(1119, 39);
            cbGeometryCreation.TabIndex = 1;
            cbGeometryCreation.SelectedIndexChanged += cbGeometryCreation_SelectedIndexChanged;
            // 
            // pnlPoint
            // 
            pnlPoint.Controls.Add(cbPointZ);
            pnlPoint.Controls.Add(label4);
            pnlPoint.Controls.Add(cbPointY);
            pnlPoint.Controls.Add(label3);
            pnlPoint.Controls.Add(cbPointX);
            pnlPoint.Controls.Add(label2);
            pnlPoint.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlPoint.Location = new System.Drawing.Point(8, 7);
            pnlPoint.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            pnlPoint.Name = "pnlPoint";
            pnlPoint.Size = new System.Drawing.Size(1353, 1051);
            pnlPoint.TabIndex = 2;
            // 
            // cbPointZ
            // 
            cbPointZ.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbPointZ.FormattingEnabled = true;
            cbPointZ.Location = new System.Drawing.Point(171, 134);
            cbPointZ.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbPointZ.Name = "cbPointZ";
            cbPointZ.Size = new System.Drawing.Size(1168, 39);
            cbPointZ.TabIndex = 5;
            cbPointZ.Tag = "Column";
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(8, 141);
            label4.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(144, 32);
            label4.TabIndex = 4;
            label4.Text = "Z Column:";
            // 
            // cbPointY
            // 
            cbPointY.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbPointY.FormattingEnabled = true;
            cbPointY.Location = new System.Drawing.Point(171, 72);
            cbPointY.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbPointY.Name = "cbPointY";
            cbPointY.Size = new System.Drawing.Size(1168, 39);
            cbPointY.TabIndex = 3;
            cbPointY.Tag = "Column";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(8, 79);
            label3.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(146, 32);
            label3.TabIndex = 2;
            label3.Text = "Y Column:";
            // 
            // cbPointX
            // 
            cbPointX.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbPointX.FormattingEnabled = true;
            cbPointX.Location = new System.Drawing.Point(171, 10);
            cbPointX.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbPointX.Name = "cbPointX";
            cbPointX.Size = new System.Drawing.Size(1168, 39);
            cbPointX.TabIndex = 1;
            cbPointX.Tag = "Column";
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(8, 17);
            label2.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(146, 32);
            label2.TabIndex = 0;
            label2.Text = "X Column:";
            // 
            // pnlLine
            // 
            pnlLine.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlLine.Controls.Add(cbLineZ2);
            pnlLine.Controls.Add(label8);
            pnlLine.Controls.Add(cbLineY2);
            pnlLine.Controls.Add(label9);
            pnlLine.Controls.Add(cbLineX2);
            pnlLine.Controls.Add(label10);
            pnlLine.Controls.Add(cbLineZ1);
            pnlLine.Controls.Add(label5);
            pnlLine.Controls.Add(cbLineY1);
            pnlLine.Controls.Add(label6);
            pnlLine.Controls.Add(cbLineX1);
            pnlLine.Controls.Add(label7);
            pnlLine.Location = new System.Drawing.Point(8, 7);
            pnlLine.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            pnlLine.Name = "pnlLine";
            pnlLine.Size = new System.Drawing.Size(1352, 992);
            pnlLine.TabIndex = 3;
            // 
            // cbLineZ2
            // 
            cbLineZ2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbLineZ2.FormattingEnabled = true;
            cbLineZ2.Location = new System.Drawing.Point(187, 336);
            cbLineZ2.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbLineZ2.Name = "cbLineZ2";
            cbLineZ2.Size = new System.Drawing.Size(1151, 39);
            cbLineZ2.TabIndex = 11;
            cbLineZ2.Tag = "Column";
            // 
            // label8
            // 
            label8.AutoSize = true;
            label8.Location = new System.Drawing.Point(8, 343);
            label8.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label8.Name = "label8";
            label8.Size = new System.Drawing.Size(160, 32);
            label8.TabIndex = 10;
            label8.Text = "Z2 Column:";
            // 
            // cbLineY2
            // 
            cbLineY2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbLineY2.FormattingEnabled = true;
            cbLineY2.Location = new System.Drawing.Point(187, 274);
            cbLineY2.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbLineY2.Name = "cbLineY2";
            cbLineY2.Size = new System.Drawing.Size(1151, 39);
            cbLineY2.TabIndex = 9;
            cbLineY2.Tag = "Column";
            // 
            // label9
            // 
            label9.AutoSize = true;
            label9.Location = new System.Drawing.Point(8, 281);
            label9.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label9.Name = "label9";
            label9.Size = new System.Drawing.Size(162, 32);
            label9.TabIndex = 8;
            label9.Text = "Y2 Column:";
            // 
            // cbLineX2
            // 
            cbLineX2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbLineX2.FormattingEnabled = true;
            cbLineX2.Location = new System.Drawing.Point(187, 212);
            cbLineX2.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbLineX2.Name = "cbLineX2";
            cbLineX2.Size = new System.Drawing.Size(1151, 39);
            cbLineX2.TabIndex = 7;
            cbLineX2.Tag = "Column";
            // 
            // label10
            // 
            label10.AutoSize = true;
            label10.Location = new System.Drawing.Point(8, 219);
            label10.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label10.Name = "label10";
            label10.Size = new System.Drawing.Size(162, 32);
            label10.TabIndex = 6;
            label10.Text = "X2 Column:";
            // 
            // cbLineZ1
            // 
            cbLineZ1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbLineZ1.FormattingEnabled = true;
            cbLineZ1.Location = new System.Drawing.Point(187, 134);
            cbLineZ1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbLineZ1.Name = "cbLineZ1";
            cbLineZ1.Size = new System.Drawing.Size(1151, 39);
            cbLineZ1.TabIndex = 5;
            cbLineZ1.Tag = "Column";
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(8, 141);
            label5.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(160, 32);
            label5.TabIndex = 4;
            label5.Text = "Z1 Column:";
            // 
            // cbLineY1
            // 
            cbLineY1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbLineY1.FormattingEnabled = true;
            cbLineY1.Location = new System.Drawing.Point(187, 72);
            cbLineY1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbLineY1.Name = "cbLineY1";
            cbLineY1.Size = new System.Drawing.Size(1151, 39);
            cbLineY1.TabIndex = 3;
            cbLineY1.Tag = "Column";
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(8, 79);
            label6.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(162, 32);
            label6.TabIndex = 2;
            label6.Text = "Y1 Column:";
            // 
            // cbLineX1
            // 
            cbLineX1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbLineX1.FormattingEnabled = true;
            cbLineX1.Location = new System.Drawing.Point(187, 10);
            cbLineX1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbLineX1.Name = "cbLineX1";
            cbLineX1.Size = new System.Drawing.Size(1151, 39);
            cbLineX1.TabIndex = 1;
            cbLineX1.Tag = "Column";
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(8, 17);
            label7.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(162, 32);
            label7.TabIndex = 0;
            label7.Text = "X1 Column:";
            // 
            // pnlTriangle
            // 
            pnlTriangle.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlTriangle.Controls.Add(cbTriangleZ3);
            pnlTriangle.Controls.Add(label17);
            pnlTriangle.Controls.Add(cbTriangleY3);
            pnlTriangle.Controls.Add(label18);
            pnlTriangle.Controls.Add(cbTriangleX3);
            pnlTriangle.Controls.Add(label19);
            pnlTriangle.Controls.Add(cbTriangleZ2);
            pnlTriangle.Controls.Add(label11);
            pnlTriangle.Controls.Add(cbTriangleY2);
            pnlTriangle.Controls.Add(label12);
            pnlTriangle.Controls.Add(cbTriangleX2);
            pnlTriangle.Controls.Add(label13);
            pnlTriangle.Controls.Add(cbTriangleZ1);
            pnlTriangle.Controls.Add(label14);
            pnlTriangle.Controls.Add(cbTriangleY1);
            pnlTriangle.Controls.Add(label15);
            pnlTriangle.Controls.Add(cbTriangleX1);
            pnlTriangle.Controls.Add(label16);
            pnlTriangle.Location = new System.Drawing.Point(0, 0);
            pnlTriangle.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            pnlTriangle.Name = "pnlTriangle";
            pnlTriangle.Size = new System.Drawing.Size(1360, 1006);
            pnlTriangle.TabIndex = 4;
            // 
            // cbTriangleZ3
            // 
            cbTriangleZ3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbTriangleZ3.FormattingEnabled = true;
            cbTriangleZ3.Location = new System.Drawing.Point(187, 539);
            cbTriangleZ3.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbTriangleZ3.Name = "cbTriangleZ3";
            cbTriangleZ3.Size = new System.Drawing.Size(1159, 39);
            cbTriangleZ3.TabIndex = 17;
            cbTriangleZ3.Tag = "Column";
            // 
            // label17
            // 
            label17.AutoSize = true;
            label17.Location = new System.Drawing.Point(8, 546);
            label17.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label17.Name = "label17";
            label17.Size = new System.Drawing.Size(160, 32);
            label17.TabIndex = 16;
            label17.Text = "Z3 Column:";
            // 
            // cbTriangleY3
            // 
            cbTriangleY3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbTriangleY3.FormattingEnabled = true;
            cbTriangleY3.Location = new System.Drawing.Point(187, 477);
            cbTriangleY3.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbTriangleY3.Name = "cbTriangleY3";
            cbTriangleY3.Size = new System.Drawing.Size(1159, 39);
            cbTriangleY3.TabIndex = 15;
            cbTriangleY3.Tag = "Column";
            // 
            // label18
            // 
            label18.AutoSize = true;
            label18.Location = new System.Drawing.Point(8, 484);
            label18.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label18.Name = "label18";
            label18.Size = new System.Drawing.Size(162, 32);
            label18.TabIndex = 14;
            label18.Text = "Y3 Column:";
            // 
            // cbTriangleX3
            // 
            cbTriangleX3.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbTriangleX3.FormattingEnabled = true;
            cbTriangleX3.Location = new System.Drawing.Point(187, 415);
            cbTriangleX3.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbTriangleX3.Name = "cbTriangleX3";
            cbTriangleX3.Size = new System.Drawing.Size(1159, 39);
            cbTriangleX3.TabIndex = 13;
            cbTriangleX3.Tag = "Column";
            // 
            // label19
            // 
            label19.AutoSize = true;
            label19.Location = new System.Drawing.Point(8, 422);
            label19.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label19.Name = "label19";
            label19.Size = new System.Drawing.Size(162, 32);
            label19.TabIndex = 12;
            label19.Text = "X3 Column:";
            // 
            // cbTriangleZ2
            // 
            cbTriangleZ2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbTriangleZ2.FormattingEnabled = true;
            cbTriangleZ2.Location = new System.Drawing.Point(187, 336);
            cbTriangleZ2.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbTriangleZ2.Name = "cbTriangleZ2";
            cbTriangleZ2.Size = new System.Drawing.Size(1159, 39);
            cbTriangleZ2.TabIndex = 11;
            cbTriangleZ2.Tag = "Column";
            // 
            // label11
            // 
            label11.AutoSize = true;
            label11.Location = new System.Drawing.Point(8, 343);
            label11.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label11.Name = "label11";
            label11.Size = new System.Drawing.Size(160, 32);
            label11.TabIndex = 10;
            label11.Text = "Z2 Column:";
            // 
            // cbTriangleY2
            // 
            cbTriangleY2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbTriangleY2.FormattingEnabled = true;
            cbTriangleY2.Location = new System.Drawing.Point(187, 274);
            cbTriangleY2.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbTriangleY2.Name = "cbTriangleY2";
            cbTriangleY2.Size = new System.Drawing.Size(1159, 39);
            cbTriangleY2.TabIndex = 9;
            cbTriangleY2.Tag = "Column";
            // 
            // label12
            // 
            label12.AutoSize = true;
            label12.Location = new System.Drawing.Point(8, 281);
            label12.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label12.Name = "label12";
            label12.Size = new System.Drawing.Size(162, 32);
            label12.TabIndex = 8;
            label12.Text = "Y2 Column:";
            // 
            // cbTriangleX2
            // 
            cbTriangleX2.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbTriangleX2.FormattingEnabled = true;
            cbTriangleX2.Location = new System.Drawing.Point(187, 212);
            cbTriangleX2.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbTriangleX2.Name = "cbTriangleX2";
            cbTriangleX2.Size = new System.Drawing.Size(1159, 39);
            cbTriangleX2.TabIndex = 7;
            cbTriangleX2.Tag = "Column";
            // 
            // label13
            // 
            label13.AutoSize = true;
            label13.Location = new System.Drawing.Point(8, 219);
            label13.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label13.Name = "label13";
            label13.Size = new System.Drawing.Size(162, 32);
            label13.TabIndex = 6;
            label13.Text = "X2 Column:";
            // 
            // cbTriangleZ1
            // 
            cbTriangleZ1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbTriangleZ1.FormattingEnabled = true;
            cbTriangleZ1.Location = new System.Drawing.Point(187, 134);
            cbTriangleZ1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbTriangleZ1.Name = "cbTriangleZ1";
            cbTriangleZ1.Size = new System.Drawing.Size(1159, 39);
            cbTriangleZ1.TabIndex = 5;
            cbTriangleZ1.Tag = "Column";
            // 
            // label14
            // 
            label14.AutoSize = true;
            label14.Location = new System.Drawing.Point(8, 141);
            label14.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label14.Name = "label14";
            label14.Size = new System.Drawing.Size(160, 32);
            label14.TabIndex = 4;
            label14.Text = "Z1 Column:";
            // 
            // cbTriangleY1
            // 
            cbTriangleY1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbTriangleY1.FormattingEnabled = true;
            cbTriangleY1.Location = new System.Drawing.Point(187, 72);
            cbTriangleY1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbTriangleY1.Name = "cbTriangleY1";
            cbTriangleY1.Size = new System.Drawing.Size(1159, 39);
            cbTriangleY1.TabIndex = 3;
            cbTriangleY1.Tag = "Column";
            // 
            // label15
            // 
            label15.AutoSize = true;
            label15.Location = new System.Drawing.Point(8, 79);
            label15.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label15.Name = "label15";
            label15.Size = new System.Drawing.Size(162, 32);
            label15.TabIndex = 2;
            label15.Text = "Y1 Column:";
            // 
            // cbTriangleX1
            // 
            cbTriangleX1.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbTriangleX1.FormattingEnabled = true;
            cbTriangleX1.Location = new System.Drawing.Point(187, 10);
            cbTriangleX1.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbTriangleX1.Name = "cbTriangleX1";
            cbTriangleX1.Size = new System.Drawing.Size(1159, 39);
            cbTriangleX1.TabIndex = 1;
            cbTriangleX1.Tag = "Column";
            // 
            // label16
            // 
            label16.AutoSize = true;
            label16.Location = new System.Drawing.Point(8, 17);
            label16.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label16.Name = "label16";
            label16.Size = new System.Drawing.Size(162, 32);
            label16.TabIndex = 0;
            label16.Text = "X1 Column:";
            // 
            // pnlWKT
            // 
            pnlWKT.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlWKT.Controls.Add(cbWkt);
            pnlWKT.Controls.Add(label20);
            pnlWKT.Location = new System.Drawing.Point(0, 0);
            pnlWKT.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            pnlWKT.Name = "pnlWKT";
            pnlWKT.Size = new System.Drawing.Size(1360, 1006);
            pnlWKT.TabIndex = 5;
            // 
            // cbWkt
            // 
            cbWkt.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbWkt.FormattingEnabled = true;
            cbWkt.Location = new System.Drawing.Point(141, 10);
            cbWkt.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbWkt.Name = "cbWkt";
            cbWkt.Size = new System.Drawing.Size(1204, 39);
            cbWkt.TabIndex = 19;
            cbWkt.Tag = "Column";
            // 
            // label20
            // 
            label20.AutoSize = true;
            label20.Location = new System.Drawing.Point(5, 17);
            label20.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label20.Name = "label20";
            label20.Size = new System.Drawing.Size(120, 32);
            label20.TabIndex = 18;
            label20.Text = "Column:";
            // 
            // tabMain
            // 
            tabMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tabMain.Controls.Add(tpDefault);
            tabMain.Controls.Add(tpPoints);
            tabMain.Controls.Add(tpLines);
            tabMain.Controls.Add(tpTriangles);
            tabMain.Controls.Add(tpWKT);
            tabMain.Controls.Add(tpGeoDatabase);
            tabMain.Controls.Add(tpTriangulatedSurfacePoints);
            tabMain.Controls.Add(tpBorehole);
            tabMain.Controls.Add(tpSegmentExtraction);
            tabMain.Controls.Add(tpBlocks);
            tabMain.Controls.Add(tpCircle);
            tabMain.Controls.Add(tpRadialLines);
            tabMain.Controls.Add(tpScript);
            tabMain.Location = new System.Drawing.Point(24, 79);
            tabMain.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tabMain.Name = "tabMain";
            tabMain.SelectedIndex = 0;
            tabMain.Size = new System.Drawing.Size(1389, 1123);
            tabMain.TabIndex = 5;
            tabMain.Tag = "Column";
            // 
            // tpDefault
            // 
            tpDefault.Controls.Add(panel1);
            tpDefault.Location = new System.Drawing.Point(10, 48);
            tpDefault.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpDefault.Name = "tpDefault";
            tpDefault.Size = new System.Drawing.Size(1369, 1065);
            tpDefault.TabIndex = 4;
            tpDefault.Text = "Default";
            tpDefault.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            panel1.Controls.Add(label21);
            panel1.Dock = System.Windows.Forms.DockStyle.Fill;
            panel1.Location = new System.Drawing.Point(0, 0);
            panel1.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(1369, 1065);
            panel1.TabIndex = 1;
            // 
            // label21
            // 
            label21.Dock = System.Windows.Forms.DockStyle.Fill;
            label21.Location = new System.Drawing.Point(0, 0);
            label21.Margin = new System.Windows.Forms.Padding(21, 19, 21, 19);
            label21.Name = "label21";
            label21.Size = new System.Drawing.Size(1369, 1065);
            label21.TabIndex = 0;
            label21.Text = resources.GetString("label21.Text");
            // 
            // tpPoints
            // 
            tpPoints.Controls.Add(pnlPoint);
            tpPoints.Location = new System.Drawing.Point(10, 48);
            tpPoints.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpPoints.Name = "tpPoints";
            tpPoints.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpPoints.Size = new System.Drawing.Size(1369, 1065);
            tpPoints.TabIndex = 0;
            tpPoints.Text = "Points";
            tpPoints.UseVisualStyleBackColor = true;
            // 
            // tpLines
            // 
            tpLines.Controls.Add(pnlLine);
            tpLines.Location = new System.Drawing.Point(10, 48);
            tpLines.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpLines.Name = "tpLines";
            tpLines.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpLines.Size = new System.Drawing.Size(1369, 1065);
            tpLines.TabIndex = 1;
            tpLines.Text = "Lines";
            tpLines.UseVisualStyleBackColor = true;
            // 
            // tpTriangles
            // 
            tpTriangles.Controls.Add(pnlTriangle);
            tpTriangles.Location = new System.Drawing.Point(10, 48);
            tpTriangles.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpTriangles.Name = "tpTriangles";
            tpTriangles.Size = new System.Drawing.Size(1369, 1065);
            tpTriangles.TabIndex = 2;
            tpTriangles.Text = "Triangles";
            tpTriangles.UseVisualStyleBackColor = true;
            // 
            // tpWKT
            // 
            tpWKT.Controls.Add(pnlWKT);
            tpWKT.Location = new System.Drawing.Point(10, 48);
            tpWKT.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpWKT.Name = "tpWKT";
            tpWKT.Size = new System.Drawing.Size(1369, 1065);
            tpWKT.TabIndex = 3;
            tpWKT.Text = "Well Known Text";
            tpWKT.UseVisualStyleBackColor = true;
            // 
            // tpGeoDatabase
            // 
            tpGeoDatabase.Controls.Add(pnlGeodatabase);
            tpGeoDatabase.Location = new System.Drawing.Point(10, 48);
            tpGeoDatabase.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpGeoDatabase.Name = "tpGeoDatabase";
            tpGeoDatabase.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpGeoDatabase.Size = new System.Drawing.Size(1369, 1065);
            tpGeoDatabase.TabIndex = 5;
            tpGeoDatabase.Text = "GeoDatabase";
            tpGeoDatabase.UseVisualStyleBackColor = true;
            // 
            // pnlGeodatabase
            // 
            pnlGeodatabase.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlGeodatabase.Controls.Add(cbGeodatabaseColumn);
            pnlGeodatabase.Controls.Add(label25);
            pnlGeodatabase.Location = new System.Drawing.Point(8, 7);
            pnlGeodatabase.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            pnlGeodatabase.Name = "pnlGeodatabase";
            pnlGeodatabase.Size = new System.Drawing.Size(1344, 992);
            pnlGeodatabase.TabIndex = 22;
            // 
            // cbGeodatabaseColumn
            // 
            cbGeodatabaseColumn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbGeodatabaseColumn.FormattingEnabled = true;
            cbGeodatabaseColumn.Location = new System.Drawing.Point(128, 7);
            cbGeodatabaseColumn.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbGeodatabaseColumn.Name = "cbGeodatabaseColumn";
            cbGeodatabaseColumn.Size = new System.Drawing.Size(1201, 39);
            cbGeodatabaseColumn.TabIndex = 21;
            cbGeodatabaseColumn.Tag = "Column";
            // 
            // label25
            // 
            label25.AutoSize = true;
            label25.Location = new System.Drawing.Point(-3, 14);
            label25.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label25.Name = "label25";
            label25.Size = new System.Drawing.Size(120, 32);
            label25.TabIndex = 20;
            label25.Text = "Column:";
            // 
            // tpTriangulatedSurfacePoints
            // 
            tpTriangulatedSurfacePoints.Controls.Add(pnlTSPoints);
            tpTriangulatedSurfacePoints.Location = new System.Drawing.Point(10, 48);
            tpTriangulatedSurfacePoints.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpTriangulatedSurfacePoints.Name = "tpTriangulatedSurfacePoints";
            tpTriangulatedSurfacePoints.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpTriangulatedSurfacePoints.Size = new System.Drawing.Size(1369, 1065);
            tpTriangulatedSurfacePoints.TabIndex = 6;
            tpTriangulatedSurfacePoints.Text = "TriangulatedSurfacePoints";
            tpTriangulatedSurfacePoints.UseVisualStyleBackColor = true;
            // 
            // pnlTSPoints
            // 
            pnlTSPoints.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlTSPoints.Controls.Add(cbTSxCol);
            pnlTSPoints.Controls.Add(cbTSIDcolumn);
            pnlTSPoints.Controls.Add(label24);
            pnlTSPoints.Controls.Add(label26);
            pnlTSPoints.Controls.Add(label23);
            pnlTSPoints.Controls.Add(cbTSzCol);
            pnlTSPoints.Controls.Add(cbTSyCol);
            pnlTSPoints.Controls.Add(label22);
            pnlTSPoints.Location = new System.Drawing.Point(8, 7);
            pnlTSPoints.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            pnlTSPoints.Name = "pnlTSPoints";
            pnlTSPoints.Size = new System.Drawing.Size(1352, 992);
            pnlTSPoints.TabIndex = 22;
            // 
            // cbTSxCol
            // 
            cbTSxCol.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbTSxCol.FormattingEnabled = true;
            cbTSxCol.Location = new System.Drawing.Point(179, 83);
            cbTSxCol.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbTSxCol.Name = "cbTSxCol";
            cbTSxCol.Size = new System.Drawing.Size(1164, 39);
            cbTSxCol.TabIndex = 7;
            cbTSxCol.Tag = "Column";
            // 
            // cbTSIDcolumn
            // 
            cbTSIDcolumn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbTSIDcolumn.FormattingEnabled = true;
            cbTSIDcolumn.Location = new System.Drawing.Point(179, 2);
            cbTSIDcolumn.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbTSIDcolumn.Name = "cbTSIDcolumn";
            cbTSIDcolumn.Size = new System.Drawing.Size(1164, 39);
            cbTSIDcolumn.TabIndex = 21;
            cbTSIDcolumn.Tag = "Column";
            // 
            // label24
            // 
            label24.AutoSize = true;
            label24.Location = new System.Drawing.Point(16, 91);
            label24.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label24.Name = "label24";
            label24.Size = new System.Drawing.Size(146, 32);
            label24.TabIndex = 6;
            label24.Text = "X Column:";
            // 
            // label26
            // 
            label26.AutoSize = true;
            label26.Location = new System.Drawing.Point(5, 10);
            label26.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label26.Name = "label26";
            label26.Size = new System.Drawing.Size(154, 32);
            label26.TabIndex = 20;
            label26.Text = "ID Column:";
            // 
            // label23
            // 
            label23.AutoSize = true;
            label23.Location = new System.Drawing.Point(16, 153);
            label23.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label23.Name = "label23";
            label23.Size = new System.Drawing.Size(146, 32);
            label23.TabIndex = 8;
            label23.Text = "Y Column:";
            // 
            // cbTSzCol
            // 
            cbTSzCol.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbTSzCol.FormattingEnabled = true;
            cbTSzCol.Location = new System.Drawing.Point(179, 207);
            cbTSzCol.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbTSzCol.Name = "cbTSzCol";
            cbTSzCol.Size = new System.Drawing.Size(1164, 39);
            cbTSzCol.TabIndex = 11;
            cbTSzCol.Tag = "Column";
            // 
            // cbTSyCol
            // 
            cbTSyCol.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbTSyCol.FormattingEnabled = true;
            cbTSyCol.Location = new System.Drawing.Point(179, 145);
            cbTSyCol.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbTSyCol.Name = "cbTSyCol";
            cbTSyCol.Size = new System.Drawing.Size(1164, 39);
            cbTSyCol.TabIndex = 9;
            cbTSyCol.Tag = "Column";
            // 
            // label22
            // 
            label22.AutoSize = true;
            label22.Location = new System.Drawing.Point(16, 215);
            label22.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label22.Name = "label22";
            label22.Size = new System.Drawing.Size(144, 32);
            label22.TabIndex = 10;
            label22.Text = "Z Column:";
            // 
            // tpBorehole
            // 
            tpBorehole.Controls.Add(pnlBorehole);
            tpBorehole.Location = new System.Drawing.Point(10, 48);
            tpBorehole.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpBorehole.Name = "tpBorehole";
            tpBorehole.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpBorehole.Size = new System.Drawing.Size(1369, 1065);
            tpBorehole.TabIndex = 7;
            tpBorehole.Text = "Borehole Desurvey";
            tpBorehole.UseVisualStyleBackColor = true;
            // 
            // pnlBorehole
            // 
            pnlBorehole.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlBorehole.Controls.Add(cbBHDepth);
            pnlBorehole.Controls.Add(chkBHDirClockwise);
            pnlBorehole.Controls.Add(label28);
            pnlBorehole.Controls.Add(numBHDirEast);
            pnlBorehole.Controls.Add(cbBHID);
            pnlBorehole.Controls.Add(label35);
            pnlBorehole.Controls.Add(label31);
            pnlBorehole.Controls.Add(chkBHDipIncreasUp);
            pnlBorehole.Controls.Add(label33);
            pnlBorehole.Controls.Add(numBHDipHorz);
            pnlBorehole.Controls.Add(cbBHDip);
            pnlBorehole.Controls.Add(label30);
            pnlBorehole.Controls.Add(cbBHDirection);
            pnlBorehole.Controls.Add(cbBHCollarID);
            pnlBorehole.Controls.Add(label32);
            pnlBorehole.Controls.Add(label29);
            pnlBorehole.Controls.Add(cbBHDegrees);
            pnlBorehole.Controls.Add(cbBHCollarLayer);
            pnlBorehole.Controls.Add(label34);
            pnlBorehole.Controls.Add(label27);
            pnlBorehole.Location = new System.Drawing.Point(8, 7);
            pnlBorehole.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            pnlBorehole.Name = "pnlBorehole";
            pnlBorehole.Size = new System.Drawing.Size(1344, 992);
            pnlBorehole.TabIndex = 48;
            // 
            // cbBHDepth
            // 
            cbBHDepth.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbBHDepth.FormattingEnabled = true;
            cbBHDepth.Location = new System.Drawing.Point(277, 107);
            cbBHDepth.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbBHDepth.Name = "cbBHDepth";
            cbBHDepth.Size = new System.Drawing.Size(1057, 39);
            cbBHDepth.TabIndex = 31;
            cbBHDepth.Tag = "Column";
            // 
            // chkBHDirClockwise
            // 
            chkBHDirClockwise.AutoSize = true;
            chkBHDirClockwise.Location = new System.Drawing.Point(701, 398);
            chkBHDirClockwise.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            chkBHDirClockwise.Name = "chkBHDirClockwise";
            chkBHDirClockwise.Size = new System.Drawing.Size(180, 36);
            chkBHDirClockwise.TabIndex = 47;
            chkBHDirClockwise.Text = "Clockwise";
            chkBHDirClockwise.UseVisualStyleBackColor = true;
            // 
            // label28
            // 
            label28.AutoSize = true;
            label28.Location = new System.Drawing.Point(19, 26);
            label28.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label28.Name = "label28";
            label28.Size = new System.Drawing.Size(154, 32);
            label28.TabIndex = 28;
            label28.Text = "ID Column:";
            // 
            // numBHDirEast
            // 
            numBHDirEast.Location = new System.Drawing.Point(453, 391);
            numBHDirEast.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            numBHDirEast.Maximum = new decimal(new int[] { 360, 0, 0, 0 });
            numBHDirEast.Minimum = new decimal(new int[] { 360, 0, 0, int.MinValue });
            numBHDirEast.Name = "numBHDirEast";
            numBHDirEast.Size = new System.Drawing.Size(232, 38);
            numBHDirEast.TabIndex = 46;
            // 
            // cbBHID
            // 
            cbBHID.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbBHID.FormattingEnabled = true;
            cbBHID.Location = new System.Drawing.Point(192, 19);
            cbBHID.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbBHID.Name = "cbBHID";
            cbBHID.Size = new System.Drawing.Size(1143, 39);
            cbBHID.TabIndex = 29;
            cbBHID.Tag = "Column";
            // 
            // label35
            // 
            label35.AutoSize = true;
            label35.Location = new System.Drawing.Point(40, 396);
            label35.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label35.Name = "label35";
            label35.Size = new System.Drawing.Size(387, 32);
            label35.TabIndex = 45;
            label35.Text = "Direction value for eastwards:";
            // 
            // label31
            // 
            label31.AutoSize = true;
            label31.Location = new System.Drawing.Point(37, 114);
            label31.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label31.Name = "label31";
            label31.Size = new System.Drawing.Size(203, 32);
            label31.TabIndex = 30;
            label31.Text = "Depth Column:";
            // 
            // chkBHDipIncreasUp
            // 
            chkBHDipIncreasUp.AutoSize = true;
            chkBHDipIncreasUp.Location = new System.Drawing.Point(653, 262);
            chkBHDipIncreasUp.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            chkBHDipIncreasUp.Name = "chkBHDipIncreasUp";
            chkBHDipIncreasUp.Size = new System.Drawing.Size(213, 36);
            chkBHDipIncreasUp.TabIndex = 44;
            chkBHDipIncreasUp.Text = "Increases up";
            chkBHDipIncreasUp.UseVisualStyleBackColor = true;
            // 
            // label33
            // 
            label33.AutoSize = true;
            label33.Location = new System.Drawing.Point(40, 334);
            label33.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label33.Name = "label33";
            label33.Size = new System.Drawing.Size(240, 32);
            label33.TabIndex = 34;
            label33.Text = "Direction Column:";
            // 
            // numBHDipHorz
            // 
            numBHDipHorz.Location = new System.Drawing.Point(371, 260);
            numBHDipHorz.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            numBHDipHorz.Maximum = new decimal(new int[] { 90, 0, 0, 0 });
            numBHDipHorz.Minimum = new decimal(new int[] { 90, 0, 0, int.MinValue });
            numBHDipHorz.Name = "numBHDipHorz";
            numBHDipHorz.Size = new System.Drawing.Size(232, 38);
            numBHDipHorz.TabIndex = 43;
            // 
            // cbBHDip
            // 
            cbBHDip.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbBHDip.FormattingEnabled = true;
            cbBHDip.Location = new System.Drawing.Point(280, 179);
            cbBHDip.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbBHDip.Name = "cbBHDip";
            cbBHDip.Size = new System.Drawing.Size(1055, 39);
            cbBHDip.TabIndex = 33;
            cbBHDip.Tag = "Column";
            // 
            // label30
            // 
            label30.AutoSize = true;
            label30.Location = new System.Drawing.Point(40, 265);
            label30.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label30.Name = "label30";
            label30.Size = new System.Drawing.Size(313, 32);
            label30.TabIndex = 42;
            label30.Text = "Dip value for horizontal:";
            // 
            // cbBHDirection
            // 
            cbBHDirection.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbBHDirection.FormattingEnabled = true;
            cbBHDirection.Location = new System.Drawing.Point(285, 327);
            cbBHDirection.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbBHDirection.Name = "cbBHDirection";
            cbBHDirection.Size = new System.Drawing.Size(1049, 39);
            cbBHDirection.TabIndex = 35;
            cbBHDirection.Tag = "Column";
            // 
            // cbBHCollarID
            // 
            cbBHCollarID.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbBHCollarID.FormattingEnabled = true;
            cbBHCollarID.Location = new System.Drawing.Point(208, 608);
            cbBHCollarID.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbBHCollarID.Name = "cbBHCollarID";
            cbBHCollarID.Size = new System.Drawing.Size(1127, 39);
            cbBHCollarID.TabIndex = 41;
            cbBHCollarID.Tag = "";
            // 
            // label32
            // 
            label32.AutoSize = true;
            label32.Location = new System.Drawing.Point(40, 186);
            label32.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label32.Name = "label32";
            label32.Size = new System.Drawing.Size(170, 32);
            label32.TabIndex = 32;
            label32.Text = "Dip Column:";
            // 
            // label29
            // 
            label29.AutoSize = true;
            label29.Location = new System.Drawing.Point(19, 615);
            label29.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label29.Name = "label29";
            label29.Size = new System.Drawing.Size(154, 32);
            label29.TabIndex = 40;
            label29.Text = "ID Column:";
            // 
            // cbBHDegrees
            // 
            cbBHDegrees.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbBHDegrees.FormattingEnabled = true;
            cbBHDegrees.Items.AddRange(new object[] { "Degrees", "Radians" });
            cbBHDegrees.Location = new System.Drawing.Point(285, 453);
            cbBHDegrees.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbBHDegrees.Name = "cbBHDegrees";
            cbBHDegrees.Size = new System.Drawing.Size(316, 39);
            cbBHDegrees.TabIndex = 36;
            // 
            // cbBHCollarLayer
            // 
            cbBHCollarLayer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbBHCollarLayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbBHCollarLayer.FormattingEnabled = true;
            cbBHCollarLayer.Location = new System.Drawing.Point(208, 544);
            cbBHCollarLayer.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbBHCollarLayer.Name = "cbBHCollarLayer";
            cbBHCollarLayer.Size = new System.Drawing.Size(1127, 39);
            cbBHCollarLayer.TabIndex = 39;
            cbBHCollarLayer.Tag = "Layer";
            cbBHCollarLayer.SelectedIndexChanged += cbBHCollarLayer_SelectedIndexChanged;
            // 
            // label34
            // 
            label34.AutoSize = true;
            label34.Location = new System.Drawing.Point(37, 460);
            label34.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label34.Name = "label34";
            label34.Size = new System.Drawing.Size(193, 32);
            label34.TabIndex = 37;
            label34.Text = "Angular Units:";
            // 
            // label27
            // 
            label27.AutoSize = true;
            label27.Location = new System.Drawing.Point(19, 551);
            label27.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label27.Name = "label27";
            label27.Size = new System.Drawing.Size(175, 32);
            label27.TabIndex = 38;
            label27.Text = "Collar Layer:";
            // 
            // tpSegmentExtraction
            // 
            tpSegmentExtraction.Controls.Add(pnlSegmentExtraction);
            tpSegmentExtraction.Location = new System.Drawing.Point(10, 48);
            tpSegmentExtraction.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpSegmentExtraction.Name = "tpSegmentExtraction";
            tpSegmentExtraction.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpSegmentExtraction.Size = new System.Drawing.Size(1369, 1065);
            tpSegmentExtraction.TabIndex = 8;
            tpSegmentExtraction.Text = "Segment Extraction";
            tpSegmentExtraction.UseVisualStyleBackColor = true;
            // 
            // pnlSegmentExtraction
            // 
            pnlSegmentExtraction.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlSegmentExtraction.Controls.Add(cbSegDepthLength);
            pnlSegmentExtraction.Controls.Add(cbSegDepth);
            pnlSegmentExtraction.Controls.Add(label36);
            pnlSegmentExtraction.Controls.Add(cbSegID);
            pnlSegmentExtraction.Controls.Add(label38);
            pnlSegmentExtraction.Controls.Add(cbSegDepthTo);
            pnlSegmentExtraction.Controls.Add(cbSegLinkedID);
            pnlSegmentExtraction.Controls.Add(label42);
            pnlSegmentExtraction.Controls.Add(cbSegLinkedLayer);
            pnlSegmentExtraction.Controls.Add(label44);
            pnlSegmentExtraction.Location = new System.Drawing.Point(8, 7);
            pnlSegmentExtraction.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            pnlSegmentExtraction.Name = "pnlSegmentExtraction";
            pnlSegmentExtraction.Size = new System.Drawing.Size(1344, 992);
            pnlSegmentExtraction.TabIndex = 49;
            // 
            // cbSegDepthLength
            // 
            cbSegDepthLength.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbSegDepthLength.FormattingEnabled = true;
            cbSegDepthLength.Items.AddRange(new object[] { "Depth To:", "Length:" });
            cbSegDepthLength.Location = new System.Drawing.Point(27, 179);
            cbSegDepthLength.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbSegDepthLength.Name = "cbSegDepthLength";
            cbSegDepthLength.Size = new System.Drawing.Size(233, 39);
            cbSegDepthLength.TabIndex = 42;
            // 
            // cbSegDepth
            // 
            cbSegDepth.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbSegDepth.FormattingEnabled = true;
            cbSegDepth.Location = new System.Drawing.Point(304, 107);
            cbSegDepth.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbSegDepth.Name = "cbSegDepth";
            cbSegDepth.Size = new System.Drawing.Size(1031, 39);
            cbSegDepth.TabIndex = 31;
            cbSegDepth.Tag = "Column";
            // 
            // label36
            // 
            label36.AutoSize = true;
            label36.Location = new System.Drawing.Point(19, 26);
            label36.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label36.Name = "label36";
            label36.Size = new System.Drawing.Size(154, 32);
            label36.TabIndex = 28;
            label36.Text = "ID Column:";
            // 
            // cbSegID
            // 
            cbSegID.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbSegID.FormattingEnabled = true;
            cbSegID.Location = new System.Drawing.Point(192, 19);
            cbSegID.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbSegID.Name = "cbSegID";
            cbSegID.Size = new System.Drawing.Size(1143, 39);
            cbSegID.TabIndex = 29;
            cbSegID.Tag = "Column";
            // 
            // label38
            // 
            label38.AutoSize = true;
            label38.Location = new System.Drawing.Point(19, 112);
            label38.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label38.Name = "label38";
            label38.Size = new System.Drawing.Size(203, 32);
            label38.TabIndex = 30;
            label38.Text = "Depth Column:";
            // 
            // cbSegDepthTo
            // 
            cbSegDepthTo.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbSegDepthTo.FormattingEnabled = true;
            cbSegDepthTo.Location = new System.Drawing.Point(304, 179);
            cbSegDepthTo.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbSegDepthTo.Name = "cbSegDepthTo";
            cbSegDepthTo.Size = new System.Drawing.Size(1031, 39);
            cbSegDepthTo.TabIndex = 33;
            cbSegDepthTo.Tag = "Column";
            // 
            // cbSegLinkedID
            // 
            cbSegLinkedID.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbSegLinkedID.FormattingEnabled = true;
            cbSegLinkedID.Location = new System.Drawing.Point(224, 334);
            cbSegLinkedID.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbSegLinkedID.Name = "cbSegLinkedID";
            cbSegLinkedID.Size = new System.Drawing.Size(1111, 39);
            cbSegLinkedID.TabIndex = 41;
            cbSegLinkedID.Tag = "";
            // 
            // label42
            // 
            label42.AutoSize = true;
            label42.Location = new System.Drawing.Point(19, 341);
            label42.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label42.Name = "label42";
            label42.Size = new System.Drawing.Size(154, 32);
            label42.TabIndex = 40;
            label42.Text = "ID Column:";
            // 
            // cbSegLinkedLayer
            // 
            cbSegLinkedLayer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbSegLinkedLayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbSegLinkedLayer.FormattingEnabled = true;
            cbSegLinkedLayer.Location = new System.Drawing.Point(224, 269);
            cbSegLinkedLayer.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbSegLinkedLayer.Name = "cbSegLinkedLayer";
            cbSegLinkedLayer.Size = new System.Drawing.Size(1111, 39);
            cbSegLinkedLayer.TabIndex = 39;
            cbSegLinkedLayer.Tag = "Layer";
            cbSegLinkedLayer.SelectedIndexChanged += cbSegLinkedLayer_SelectedIndexChanged;
            // 
            // label44
            // 
            label44.AutoSize = true;
            label44.Location = new System.Drawing.Point(19, 277);
            label44.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label44.Name = "label44";
            label44.Size = new System.Drawing.Size(185, 32);
            label44.TabIndex = 38;
            label44.Text = "Linked Layer:";
            // 
            // tpBlocks
            // 
            tpBlocks.Controls.Add(pnlBlock);
            tpBlocks.Location = new System.Drawing.Point(10, 48);
            tpBlocks.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpBlocks.Name = "tpBlocks";
            tpBlocks.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpBlocks.Size = new System.Drawing.Size(1369, 1065);
            tpBlocks.TabIndex = 9;
            tpBlocks.Text = "Blocks";
            tpBlocks.UseVisualStyleBackColor = true;
            // 
            // pnlBlock
            // 
            pnlBlock.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            pnlBlock.Controls.Add(cbCentreY);
            pnlBlock.Controls.Add(cbCentreZ);
            pnlBlock.Controls.Add(label40);
            pnlBlock.Controls.Add(label41);
            pnlBlock.Controls.Add(cbXSize);
            pnlBlock.Controls.Add(label39);
            pnlBlock.Controls.Add(label43);
            pnlBlock.Controls.Add(cbYSize);
            pnlBlock.Controls.Add(cbCentreX);
            pnlBlock.Controls.Add(label37);
            pnlBlock.Controls.Add(label45);
            pnlBlock.Controls.Add(cbZSize);
            pnlBlock.Location = new System.Drawing.Point(8, 7);
            pnlBlock.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            pnlBlock.Name = "pnlBlock";
            pnlBlock.Size = new System.Drawing.Size(1344, 992);
            pnlBlock.TabIndex = 18;
            // 
            // cbCentreY
            // 
            cbCentreY.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbCentreY.FormattingEnabled = true;
            cbCentreY.Location = new System.Drawing.Point(293, 72);
            cbCentreY.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbCentreY.Name = "cbCentreY";
            cbCentreY.Size = new System.Drawing.Size(1041, 39);
            cbCentreY.TabIndex = 15;
            cbCentreY.Tag = "Column";
            // 
            // cbCentreZ
            // 
            cbCentreZ.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbCentreZ.FormattingEnabled = true;
            cbCentreZ.Location = new System.Drawing.Point(293, 134);
            cbCentreZ.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbCentreZ.Name = "cbCentreZ";
            cbCentreZ.Size = new System.Drawing.Size(1041, 39);
            cbCentreZ.TabIndex = 17;
            cbCentreZ.Tag = "Column";
            // 
            // label40
            // 
            label40.AutoSize = true;
            label40.Location = new System.Drawing.Point(19, 212);
            label40.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label40.Name = "label40";
            label40.Size = new System.Drawing.Size(209, 32);
            label40.TabIndex = 6;
            label40.Text = "Size X Column:";
            // 
            // label41
            // 
            label41.AutoSize = true;
            label41.Location = new System.Drawing.Point(19, 141);
            label41.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label41.Name = "label41";
            label41.Size = new System.Drawing.Size(236, 32);
            label41.TabIndex = 16;
            label41.Text = "Centre Z Column:";
            // 
            // cbXSize
            // 
            cbXSize.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbXSize.FormattingEnabled = true;
            cbXSize.Location = new System.Drawing.Point(293, 205);
            cbXSize.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbXSize.Name = "cbXSize";
            cbXSize.Size = new System.Drawing.Size(1041, 39);
            cbXSize.TabIndex = 7;
            cbXSize.Tag = "Column";
            // 
            // label39
            // 
            label39.AutoSize = true;
            label39.Location = new System.Drawing.Point(19, 274);
            label39.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label39.Name = "label39";
            label39.Size = new System.Drawing.Size(209, 32);
            label39.TabIndex = 8;
            label39.Text = "Size Y Column:";
            // 
            // label43
            // 
            label43.AutoSize = true;
            label43.Location = new System.Drawing.Point(19, 79);
            label43.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label43.Name = "label43";
            label43.Size = new System.Drawing.Size(238, 32);
            label43.TabIndex = 14;
            label43.Text = "Centre Y Column:";
            // 
            // cbYSize
            // 
            cbYSize.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbYSize.FormattingEnabled = true;
            cbYSize.Location = new System.Drawing.Point(293, 267);
            cbYSize.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbYSize.Name = "cbYSize";
            cbYSize.Size = new System.Drawing.Size(1041, 39);
            cbYSize.TabIndex = 9;
            cbYSize.Tag = "Column";
            // 
            // cbCentreX
            // 
            cbCentreX.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbCentreX.FormattingEnabled = true;
            cbCentreX.Location = new System.Drawing.Point(293, 10);
            cbCentreX.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbCentreX.Name = "cbCentreX";
            cbCentreX.Size = new System.Drawing.Size(1041, 39);
            cbCentreX.TabIndex = 13;
            cbCentreX.Tag = "Column";
            // 
            // label37
            // 
            label37.AutoSize = true;
            label37.Location = new System.Drawing.Point(19, 336);
            label37.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label37.Name = "label37";
            label37.Size = new System.Drawing.Size(207, 32);
            label37.TabIndex = 10;
            label37.Text = "Size Z Column:";
            // 
            // label45
            // 
            label45.AutoSize = true;
            label45.Location = new System.Drawing.Point(19, 17);
            label45.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label45.Name = "label45";
            label45.Size = new System.Drawing.Size(238, 32);
            label45.TabIndex = 12;
            label45.Text = "Centre X Column:";
            // 
            // cbZSize
            // 
            cbZSize.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbZSize.FormattingEnabled = true;
            cbZSize.Location = new System.Drawing.Point(293, 329);
            cbZSize.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbZSize.Name = "cbZSize";
            cbZSize.Size = new System.Drawing.Size(1041, 39);
            cbZSize.TabIndex = 11;
            cbZSize.Tag = "Column";
            // 
            // tpCircle
            // 
            tpCircle.Controls.Add(pnlCircle);
            tpCircle.Location = new System.Drawing.Point(10, 48);
            tpCircle.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpCircle.Name = "tpCircle";
            tpCircle.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpCircle.Size = new System.Drawing.Size(1369, 1065);
            tpCircle.TabIndex = 10;
            tpCircle.Text = "Circle";
            tpCircle.UseVisualStyleBackColor = true;
            // 
            // pnlCircle
            // 
            pnlCircle.Controls.Add(cbCirclePointY);
            pnlCircle.Controls.Add(cbCircleRadius);
            pnlCircle.Controls.Add(label48);
            pnlCircle.Controls.Add(label46);
            pnlCircle.Controls.Add(cbCirclePointX);
            pnlCircle.Controls.Add(label47);
            pnlCircle.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlCircle.Location = new System.Drawing.Point(8, 7);
            pnlCircle.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            pnlCircle.Name = "pnlCircle";
            pnlCircle.Size = new System.Drawing.Size(1353, 1051);
            pnlCircle.TabIndex = 12;
            // 
            // cbCirclePointY
            // 
            cbCirclePointY.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbCirclePointY.FormattingEnabled = true;
            cbCirclePointY.Location = new System.Drawing.Point(181, 76);
            cbCirclePointY.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbCirclePointY.Name = "cbCirclePointY";
            cbCirclePointY.Size = new System.Drawing.Size(1162, 39);
            cbCirclePointY.TabIndex = 9;
            cbCirclePointY.Tag = "Column";
            // 
            // cbCircleRadius
            // 
            cbCircleRadius.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbCircleRadius.FormattingEnabled = true;
            cbCircleRadius.Location = new System.Drawing.Point(181, 138);
            cbCircleRadius.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbCircleRadius.Name = "cbCircleRadius";
            cbCircleRadius.Size = new System.Drawing.Size(1162, 39);
            cbCircleRadius.TabIndex = 11;
            cbCircleRadius.Tag = "Column";
            // 
            // label48
            // 
            label48.AutoSize = true;
            label48.Location = new System.Drawing.Point(19, 21);
            label48.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label48.Name = "label48";
            label48.Size = new System.Drawing.Size(146, 32);
            label48.TabIndex = 6;
            label48.Text = "X Column:";
            // 
            // label46
            // 
            label46.AutoSize = true;
            label46.Location = new System.Drawing.Point(19, 145);
            label46.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label46.Name = "label46";
            label46.Size = new System.Drawing.Size(111, 32);
            label46.TabIndex = 10;
            label46.Text = "Radius:";
            // 
            // cbCirclePointX
            // 
            cbCirclePointX.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbCirclePointX.FormattingEnabled = true;
            cbCirclePointX.Location = new System.Drawing.Point(181, 14);
            cbCirclePointX.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbCirclePointX.Name = "cbCirclePointX";
            cbCirclePointX.Size = new System.Drawing.Size(1162, 39);
            cbCirclePointX.TabIndex = 7;
            cbCirclePointX.Tag = "Column";
            // 
            // label47
            // 
            label47.AutoSize = true;
            label47.Location = new System.Drawing.Point(19, 83);
            label47.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label47.Name = "label47";
            label47.Size = new System.Drawing.Size(146, 32);
            label47.TabIndex = 8;
            label47.Text = "Y Column:";
            // 
            // tpRadialLines
            // 
            tpRadialLines.Controls.Add(pnlRadialLines);
            tpRadialLines.Location = new System.Drawing.Point(10, 48);
            tpRadialLines.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpRadialLines.Name = "tpRadialLines";
            tpRadialLines.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpRadialLines.Size = new System.Drawing.Size(1369, 1065);
            tpRadialLines.TabIndex = 11;
            tpRadialLines.Text = "Radial Lines";
            tpRadialLines.UseVisualStyleBackColor = true;
            // 
            // pnlRadialLines
            // 
            pnlRadialLines.Controls.Add(label56);
            pnlRadialLines.Controls.Add(label55);
            pnlRadialLines.Controls.Add(cbRadialX);
            pnlRadialLines.Controls.Add(cbRadialZ);
            pnlRadialLines.Controls.Add(label51);
            pnlRadialLines.Controls.Add(label52);
            pnlRadialLines.Controls.Add(cbRadialLinkedLayer);
            pnlRadialLines.Controls.Add(cbRadialY);
            pnlRadialLines.Controls.Add(label50);
            pnlRadialLines.Controls.Add(label53);
            pnlRadialLines.Controls.Add(cbRadialLinkedID);
            pnlRadialLines.Controls.Add(cbRadialID);
            pnlRadialLines.Controls.Add(label54);
            pnlRadialLines.Controls.Add(label49);
            pnlRadialLines.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlRadialLines.Location = new System.Drawing.Point(8, 7);
            pnlRadialLines.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            pnlRadialLines.Name = "pnlRadialLines";
            pnlRadialLines.Size = new System.Drawing.Size(1353, 1051);
            pnlRadialLines.TabIndex = 54;
            // 
            // label56
            // 
            label56.AutoSize = true;
            label56.Location = new System.Drawing.Point(8, 346);
            label56.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            label56.Name = "label56";
            label56.Size = new System.Drawing.Size(1054, 32);
            label56.TabIndex = 55;
            label56.Text = "Layer to draw lines to. Usually one point in this layer links to many in the main layer";
            // 
            // label55
            // 
            label55.AutoSize = true;
            label55.Location = new System.Drawing.Point(8, 17);
            label55.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            label55.Name = "label55";
            label55.Size = new System.Drawing.Size(788, 32);
            label55.TabIndex = 54;
            label55.Text = "Draw lines from points in this layer to centroids in linked layer.";
            // 
            // cbRadialX
            // 
            cbRadialX.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbRadialX.FormattingEnabled = true;
            cbRadialX.Location = new System.Drawing.Point(189, 153);
            cbRadialX.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbRadialX.Name = "cbRadialX";
            cbRadialX.Size = new System.Drawing.Size(1154, 39);
            cbRadialX.TabIndex = 49;
            cbRadialX.Tag = "Column";
            // 
            // cbRadialZ
            // 
            cbRadialZ.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbRadialZ.FormattingEnabled = true;
            cbRadialZ.Location = new System.Drawing.Point(189, 277);
            cbRadialZ.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbRadialZ.Name = "cbRadialZ";
            cbRadialZ.Size = new System.Drawing.Size(1154, 39);
            cbRadialZ.TabIndex = 53;
            cbRadialZ.Tag = "Column";
            // 
            // label51
            // 
            label51.AutoSize = true;
            label51.Location = new System.Drawing.Point(8, 403);
            label51.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label51.Name = "label51";
            label51.Size = new System.Drawing.Size(185, 32);
            label51.TabIndex = 44;
            label51.Text = "Linked Layer:";
            // 
            // label52
            // 
            label52.AutoSize = true;
            label52.Location = new System.Drawing.Point(8, 284);
            label52.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label52.Name = "label52";
            label52.Size = new System.Drawing.Size(144, 32);
            label52.TabIndex = 52;
            label52.Text = "Z Column:";
            // 
            // cbRadialLinkedLayer
            // 
            cbRadialLinkedLayer.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbRadialLinkedLayer.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            cbRadialLinkedLayer.FormattingEnabled = true;
            cbRadialLinkedLayer.Location = new System.Drawing.Point(221, 396);
            cbRadialLinkedLayer.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbRadialLinkedLayer.Name = "cbRadialLinkedLayer";
            cbRadialLinkedLayer.Size = new System.Drawing.Size(1122, 39);
            cbRadialLinkedLayer.TabIndex = 45;
            cbRadialLinkedLayer.Tag = "Layer";
            cbRadialLinkedLayer.SelectedIndexChanged += cbRadialLinkedLayer_SelectedIndexChanged;
            // 
            // cbRadialY
            // 
            cbRadialY.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbRadialY.FormattingEnabled = true;
            cbRadialY.Location = new System.Drawing.Point(189, 215);
            cbRadialY.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbRadialY.Name = "cbRadialY";
            cbRadialY.Size = new System.Drawing.Size(1154, 39);
            cbRadialY.TabIndex = 51;
            cbRadialY.Tag = "Column";
            // 
            // label50
            // 
            label50.AutoSize = true;
            label50.Location = new System.Drawing.Point(8, 467);
            label50.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label50.Name = "label50";
            label50.Size = new System.Drawing.Size(154, 32);
            label50.TabIndex = 46;
            label50.Text = "ID Column:";
            // 
            // label53
            // 
            label53.AutoSize = true;
            label53.Location = new System.Drawing.Point(8, 222);
            label53.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label53.Name = "label53";
            label53.Size = new System.Drawing.Size(146, 32);
            label53.TabIndex = 50;
            label53.Text = "Y Column:";
            // 
            // cbRadialLinkedID
            // 
            cbRadialLinkedID.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbRadialLinkedID.FormattingEnabled = true;
            cbRadialLinkedID.Location = new System.Drawing.Point(221, 460);
            cbRadialLinkedID.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbRadialLinkedID.Name = "cbRadialLinkedID";
            cbRadialLinkedID.Size = new System.Drawing.Size(1122, 39);
            cbRadialLinkedID.TabIndex = 47;
            cbRadialLinkedID.Tag = "";
            // 
            // cbRadialID
            // 
            cbRadialID.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            cbRadialID.FormattingEnabled = true;
            cbRadialID.Location = new System.Drawing.Point(189, 88);
            cbRadialID.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            cbRadialID.Name = "cbRadialID";
            cbRadialID.Size = new System.Drawing.Size(1154, 39);
            cbRadialID.TabIndex = 43;
            cbRadialID.Tag = "Column";
            // 
            // label54
            // 
            label54.AutoSize = true;
            label54.Location = new System.Drawing.Point(8, 160);
            label54.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label54.Name = "label54";
            label54.Size = new System.Drawing.Size(146, 32);
            label54.TabIndex = 48;
            label54.Text = "X Column:";
            // 
            // label49
            // 
            label49.AutoSize = true;
            label49.Location = new System.Drawing.Point(8, 95);
            label49.Margin = new System.Windows.Forms.Padding(8, 0, 8, 0);
            label49.Name = "label49";
            label49.Size = new System.Drawing.Size(154, 32);
            label49.TabIndex = 42;
            label49.Text = "ID Column:";
            // 
            // tpScript
            // 
            tpScript.Controls.Add(txtScript);
            tpScript.Controls.Add(tsScript);
            tpScript.Location = new System.Drawing.Point(10, 48);
            tpScript.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpScript.Name = "tpScript";
            tpScript.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            tpScript.Size = new System.Drawing.Size(1369, 1065);
            tpScript.TabIndex = 12;
            tpScript.Text = "Script";
            tpScript.UseVisualStyleBackColor = true;
            // 
            // tsScript
            // 
            tsScript.ImageScalingSize = new System.Drawing.Size(32, 32);
            tsScript.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { tsBtnCheck, tsInsertColumn, tsInsertCalculation });
            tsScript.Location = new System.Drawing.Point(8, 7);
            tsScript.Name = "tsScript";
            tsScript.Padding = new System.Windows.Forms.Padding(0, 0, 5, 0);
            tsScript.Size = new System.Drawing.Size(1353, 62);
            tsScript.TabIndex = 12;
            tsScript.Text = "toolStrip1";
            // 
            // tsBtnCheck
            // 
            tsBtnCheck.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            tsBtnCheck.Image = (System.Drawing.Image)resources.GetObject("tsBtnCheck.Image");
            tsBtnCheck.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsBtnCheck.Name = "tsBtnCheck";
            tsBtnCheck.Size = new System.Drawing.Size(197, 55);
            tsBtnCheck.Text = "Check Syntax";
            tsBtnCheck.Click += tsBtnCheck_Click;
            // 
            // tsInsertColumn
            // 
            tsInsertColumn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            tsInsertColumn.Image = (System.Drawing.Image)resources.GetObject("tsInsertColumn.Image");
            tsInsertColumn.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsInsertColumn.Name = "tsInsertColumn";
            tsInsertColumn.Size = new System.Drawing.Size(230, 55);
            tsInsertColumn.Text = "Insert Column";
            tsInsertColumn.TextImageRelation = System.Windows.Forms.TextImageRelation.TextBeforeImage;
            // 
            // tsInsertCalculation
            // 
            tsInsertCalculation.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            tsInsertCalculation.Image = (System.Drawing.Image)resources.GetObject("tsInsertCalculation.Image");
            tsInsertCalculation.ImageTransparentColor = System.Drawing.Color.Magenta;
            tsInsertCalculation.Name = "tsInsertCalculation";
            tsInsertCalculation.Size = new System.Drawing.Size(272, 55);
            tsInsertCalculation.Text = "Insert Calculation";
            // 
            // pnlMain
            // 
            pnlMain.Controls.Add(cbGeometryCreation);
            pnlMain.Controls.Add(tabMain);
            pnlMain.Controls.Add(label1);
            pnlMain.Dock = System.Windows.Forms.DockStyle.Fill;
            pnlMain.Location = new System.Drawing.Point(0, 0);
            pnlMain.Margin = new System.Windows.Forms.Padding(5, 5, 5, 5);
            pnlMain.Name = "pnlMain";
            pnlMain.Size = new System.Drawing.Size(1437, 1223);
            pnlMain.TabIndex = 6;
            // 
            // txtScript
            // 
            txtScript.BackColor = System.Drawing.SystemColors.Window;
            txtScript.Dock = System.Windows.Forms.DockStyle.Fill;
            txtScript.Location = new System.Drawing.Point(8, 69);
            txtScript.Name = "txtScript";
            txtScript.Size = new System.Drawing.Size(1353, 989);
            txtScript.TabIndex = 13;
            txtScript.Text = "";
            // 
            // ucGeoColumnSpecs
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            Controls.Add(pnlMain);
            Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            Name = "ucGeoColumnSpecs";
            Size = new System.Drawing.Size(1437, 1223);
            pnlPoint.ResumeLayout(false);
            pnlPoint.PerformLayout();
            pnlLine.ResumeLayout(false);
            pnlLine.PerformLayout();
            pnlTriangle.ResumeLayout(false);
            pnlTriangle.PerformLayout();
            pnlWKT.ResumeLayout(false);
            pnlWKT.PerformLayout();
            tabMain.ResumeLayout(false);
            tpDefault.ResumeLayout(false);
            panel1.ResumeLayout(false);
            tpPoints.ResumeLayout(false);
            tpLines.ResumeLayout(false);
            tpTriangles.ResumeLayout(false);
            tpWKT.ResumeLayout(false);
            tpGeoDatabase.ResumeLayout(false);
            pnlGeodatabase.ResumeLayout(false);
            pnlGeodatabase.PerformLayout();
            tpTriangulatedSurfacePoints.ResumeLayout(false);
            pnlTSPoints.ResumeLayout(false);
            pnlTSPoints.PerformLayout();
            tpBorehole.ResumeLayout(false);
            pnlBorehole.ResumeLayout(false);
            pnlBorehole.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)numBHDirEast).EndInit();
            ((System.ComponentModel.ISupportInitialize)numBHDipHorz).EndInit();
            tpSegmentExtraction.ResumeLayout(false);
            pnlSegmentExtraction.ResumeLayout(false);
            pnlSegmentExtraction.PerformLayout();
            tpBlocks.ResumeLayout(false);
            pnlBlock.ResumeLayout(false);
            pnlBlock.PerformLayout();
            tpCircle.ResumeLayout(false);
            pnlCircle.ResumeLayout(false);
            pnlCircle.PerformLayout();
            tpRadialLines.ResumeLayout(false);
            pnlRadialLines.ResumeLayout(false);
            pnlRadialLines.PerformLayout();
            tpScript.ResumeLayout(false);
            tpScript.PerformLayout();
            tsScript.ResumeLayout(false);
            tsScript.PerformLayout();
            pnlMain.ResumeLayout(false);
            pnlMain.PerformLayout();
            ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox cbGeometryCreation;
        private System.Windows.Forms.Panel pnlPoint;
        private System.Windows.Forms.ComboBox cbPointZ;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbPointY;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox cbPointX;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Panel pnlLine;
        private System.Windows.Forms.ComboBox cbLineZ2;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.ComboBox cbLineY2;
        private System.Windows.Forms.Label label9;
        private System.Windows.Forms.ComboBox cbLineX2;
        private System.Windows.Forms.Label label10;
        private System.Windows.Forms.ComboBox cbLineZ1;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.ComboBox cbLineY1;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ComboBox cbLineX1;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.Panel pnlTriangle;
        private System.Windows.Forms.ComboBox cbTriangleZ3;
        private System.Windows.Forms.Label label17;
        private System.Windows.Forms.ComboBox cbTriangleY3;
        private System.Windows.Forms.Label label18;
        private System.Windows.Forms.ComboBox cbTriangleX3;
        private System.Windows.Forms.Label label19;
        private System.Windows.Forms.ComboBox cbTriangleZ2;
        private System.Windows.Forms.Label label11;
        private System.Windows.Forms.ComboBox cbTriangleY2;
        private System.Windows.Forms.Label label12;
        private System.Windows.Forms.ComboBox cbTriangleX2;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox cbTriangleZ1;
        private System.Windows.Forms.Label label14;
        private System.Windows.Forms.ComboBox cbTriangleY1;
        private System.Windows.Forms.Label label15;
        private System.Windows.Forms.ComboBox cbTriangleX1;
        private System.Windows.Forms.Label label16;
        private System.Windows.Forms.Panel pnlWKT;
        private System.Windows.Forms.ComboBox cbWkt;
        private System.Windows.Forms.Label label20;
        private System.Windows.Forms.TabControl tabMain;
        private System.Windows.Forms.TabPage tpPoints;
        private System.Windows.Forms.TabPage tpLines;
        private System.Windows.Forms.TabPage tpTriangles;
        private System.Windows.Forms.TabPage tpWKT;
        private System.Windows.Forms.TabPage tpDefault;
        private System.Windows.Forms.Label label21;
        private System.Windows.Forms.TabPage tpGeoDatabase;
        private System.Windows.Forms.ComboBox cbGeodatabaseColumn;
        private System.Windows.Forms.Label label25;
        private System.Windows.Forms.TabPage tpTriangulatedSurfacePoints;
        private System.Windows.Forms.ComboBox cbTSIDcolumn;
        private System.Windows.Forms.Label label26;
        private System.Windows.Forms.ComboBox cbTSzCol;
        private System.Windows.Forms.Label label22;
        private System.Windows.Forms.ComboBox cbTSyCol;
        private System.Windows.Forms.Label label23;
        private System.Windows.Forms.ComboBox cbTSxCol;
        private System.Windows.Forms.Label label24;
        private System.Windows.Forms.Panel pnlGeodatabase;
        private System.Windows.Forms.Panel pnlTSPoints;
        private System.Windows.Forms.TabPage tpBorehole;
        private System.Windows.Forms.Label label32;
        private System.Windows.Forms.ComboBox cbBHDirection;
        private System.Windows.Forms.ComboBox cbBHDip;
        private System.Windows.Forms.Label label33;
        private System.Windows.Forms.ComboBox cbBHDepth;
        private System.Windows.Forms.Label label31;
        private System.Windows.Forms.ComboBox cbBHID;
        private System.Windows.Forms.Label label28;
        private System.Windows.Forms.Label label34;
        private System.Windows.Forms.ComboBox cbBHDegrees;
        private System.Windows.Forms.ComboBox cbBHCollarID;
        private System.Windows.Forms.Label label29;
        private System.Windows.Forms.ComboBox cbBHCollarLayer;
        private System.Windows.Forms.Label label27;
        private System.Windows.Forms.CheckBox chkBHDipIncreasUp;
        private System.Windows.Forms.NumericUpDown numBHDipHorz;
        private System.Windows.Forms.Label label30;
        private System.Windows.Forms.CheckBox chkBHDirClockwise;
        private System.Windows.Forms.NumericUpDown numBHDirEast;
        private System.Windows.Forms.Label label35;
        private System.Windows.Forms.Panel pnlBorehole;
        private System.Windows.Forms.TabPage tpSegmentExtraction;
        private System.Windows.Forms.Panel pnlSegmentExtraction;
        private System.Windows.Forms.ComboBox cbSegDepthLength;
        private System.Windows.Forms.ComboBox cbSegDepth;
        private System.Windows.Forms.Label label36;
        private System.Windows.Forms.ComboBox cbSegID;
        private System.Windows.Forms.Label label38;
        private System.Windows.Forms.ComboBox cbSegDepthTo;
        private System.Windows.Forms.ComboBox cbSegLinkedID;
        private System.Windows.Forms.Label label42;
        private System.Windows.Forms.ComboBox cbSegLinkedLayer;
        private System.Windows.Forms.Label label44;
        private System.Windows.Forms.TabPage tpBlocks;
        private System.Windows.Forms.Panel pnlBlock;
        private System.Windows.Forms.ComboBox cbCentreY;
        private System.Windows.Forms.ComboBox cbCentreZ;
        private System.Windows.Forms.Label label40;
        private System.Windows.Forms.Label label41;
        private System.Windows.Forms.ComboBox cbXSize;
        private System.Windows.Forms.Label label39;
        private System.Windows.Forms.Label label43;
        private System.Windows.Forms.ComboBox cbYSize;
        private System.Windows.Forms.ComboBox cbCentreX;
        private System.Windows.Forms.Label label37;
        private System.Windows.Forms.Label label45;
        private System.Windows.Forms.ComboBox cbZSize;
        private System.Windows.Forms.TabPage tpCircle;
        private System.Windows.Forms.ComboBox cbCircleRadius;
        private System.Windows.Forms.Label label46;
        private System.Windows.Forms.ComboBox cbCirclePointY;
        private System.Windows.Forms.Label label47;
        private System.Windows.Forms.ComboBox cbCirclePointX;
        private System.Windows.Forms.Label label48;
        private System.Windows.Forms.Panel pnlCircle;
        private System.Windows.Forms.TabPage tpRadialLines;
        private System.Windows.Forms.ComboBox cbRadialZ;
        private System.Windows.Forms.Label label52;
        private System.Windows.Forms.ComboBox cbRadialY;
        private System.Windows.Forms.Label label53;
        private System.Windows.Forms.ComboBox cbRadialX;
        private System.Windows.Forms.Label label54;
        private System.Windows.Forms.Label label49;
        private System.Windows.Forms.ComboBox cbRadialID;
        private System.Windows.Forms.ComboBox cbRadialLinkedID;
        private System.Windows.Forms.Label label50;
        private System.Windows.Forms.ComboBox cbRadialLinkedLayer;
        private System.Windows.Forms.Label label51;
        private System.Windows.Forms.Panel pnlRadialLines;
        private System.Windows.Forms.Label label56;
        private System.Windows.Forms.Label label55;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel pnlMain;
        private System.Windows.Forms.TabPage tpScript;
        private System.Windows.Forms.ToolStrip tsScript;
        private System.Windows.Forms.ToolStripButton tsBtnCheck;
        private System.Windows.Forms.ToolStripDropDownButton tsInsertColumn;
        private System.Windows.Forms.ToolStripDropDownButton tsInsertCalculation;
        private Veldevik.Editor.SyntaxEdit txtScript;
    }
}
