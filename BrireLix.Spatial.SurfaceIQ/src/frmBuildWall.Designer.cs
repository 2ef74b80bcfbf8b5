namespace BrireLix.Spatial.SurfaceIQ
{
    partial class frmBuildWall
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            label1 = new System.Windows.Forms.Label();
            numCrestElevation = new System.Windows.Forms.NumericUpDown();
            numMinimumHeight = new System.Windows.Forms.NumericUpDown();
            label2 = new System.Windows.Forms.Label();
            numBaselineHeight = new System.Windows.Forms.NumericUpDown();
            label3 = new System.Windows.Forms.Label();
            chkDrawBaseline = new System.Windows.Forms.CheckBox();
            stsMain = new System.Windows.Forms.StatusStrip();
            stsLabelMain = new System.Windows.Forms.ToolStripStatusLabel();
            toolTip1 = new System.Windows.Forms.ToolTip(components);
            cmdCreateWall = new DevExpress.XtraEditors.SimpleButton();
            gdPoints = new DevExpress.XtraGrid.GridControl();
            ctxGrid = new System.Windows.Forms.ContextMenuStrip(components);
            pastePointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            deletePointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            gvPoints = new DevExpress.XtraGrid.Views.Grid.GridView();
            gcX = new DevExpress.XtraGrid.Columns.GridColumn();
            gcY = new DevExpress.XtraGrid.Columns.GridColumn();
            gcZ = new DevExpress.XtraGrid.Columns.GridColumn();
            gcCrestWidth = new DevExpress.XtraGrid.Columns.GridColumn();
            gcLeftSlopes = new DevExpress.XtraGrid.Columns.GridColumn();
            gcRightSlopes = new DevExpress.XtraGrid.Columns.GridColumn();
            cmdCloseWall = new DevExpress.XtraEditors.SimpleButton();
            label4 = new System.Windows.Forms.Label();
            cmdCopyFromSelected = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)numCrestElevation).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numMinimumHeight).BeginInit();
            ((System.ComponentModel.ISupportInitialize)numBaselineHeight).BeginInit();
            stsMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gdPoints).BeginInit();
            ctxGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gvPoints).BeginInit();
            SuspendLayout();
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(12, 9);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(81, 13);
            label1.TabIndex = 0;
            label1.Text = "Crest Elevation:";
            // 
            // numCrestElevation
            // 
            numCrestElevation.DecimalPlaces = 3;
            numCrestElevation.Location = new System.Drawing.Point(99, 7);
            numCrestElevation.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            numCrestElevation.Minimum = new decimal(new int[] { 10000000, 0, 0, int.MinValue });
            numCrestElevation.Name = "numCrestElevation";
            numCrestElevation.Size = new System.Drawing.Size(101, 20);
            numCrestElevation.TabIndex = 1;
            toolTip1.SetToolTip(numCrestElevation, "Elevation of crest of wall");
            numCrestElevation.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numMinimumHeight
            // 
            numMinimumHeight.DecimalPlaces = 3;
            numMinimumHeight.Location = new System.Drawing.Point(99, 33);
            numMinimumHeight.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            numMinimumHeight.Name = "numMinimumHeight";
            numMinimumHeight.Size = new System.Drawing.Size(101, 20);
            numMinimumHeight.TabIndex = 3;
            toolTip1.SetToolTip(numMinimumHeight, "Minimum height of wall");
            numMinimumHeight.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(12, 35);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(85, 13);
            label2.TabIndex = 2;
            label2.Text = "Minimum Height:";
            // 
            // numBaselineHeight
            // 
            numBaselineHeight.DecimalPlaces = 3;
            numBaselineHeight.Location = new System.Drawing.Point(99, 59);
            numBaselineHeight.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            numBaselineHeight.Name = "numBaselineHeight";
            numBaselineHeight.Size = new System.Drawing.Size(101, 20);
            numBaselineHeight.TabIndex = 5;
            toolTip1.SetToolTip(numBaselineHeight, "Height of drawn baseline above bottom of wall");
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(12, 61);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(84, 13);
            label3.TabIndex = 4;
            label3.Text = "Baseline Height:";
            // 
            // chkDrawBaseline
            // 
            chkDrawBaseline.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            chkDrawBaseline.AutoSize = true;
            chkDrawBaseline.Location = new System.Drawing.Point(392, 8);
            chkDrawBaseline.Name = "chkDrawBaseline";
            chkDrawBaseline.Size = new System.Drawing.Size(94, 17);
            chkDrawBaseline.TabIndex = 6;
            chkDrawBaseline.Text = "Draw Baseline";
            toolTip1.SetToolTip(chkDrawBaseline, "Click to draw the wall baseline by clicking on the scene");
            chkDrawBaseline.UseVisualStyleBackColor = true;
            chkDrawBaseline.CheckedChanged += chkDrawBaseline_CheckedChanged;
            // 
            // stsMain
            // 
            stsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { stsLabelMain });
            stsMain.Location = new System.Drawing.Point(0, 353);
            stsMain.Name = "stsMain";
            stsMain.Size = new System.Drawing.Size(498, 22);
            stsMain.TabIndex = 7;
            stsMain.Text = "statusStrip1";
            // 
            // stsLabelMain
            // 
            stsLabelMain.Name = "stsLabelMain";
            stsLabelMain.Size = new System.Drawing.Size(0, 17);
            // 
            // cmdCreateWall
            // 
            cmdCreateWall.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdCreateWall.Location = new System.Drawing.Point(410, 56);
            cmdCreateWall.Name = "cmdCreateWall";
            cmdCreateWall.Size = new System.Drawing.Size(75, 23);
            cmdCreateWall.TabIndex = 10;
            cmdCreateWall.Text = "Create Wall";
            toolTip1.SetToolTip(cmdCreateWall, "Draw wall from paramaters");
            cmdCreateWall.Click += cmdCreateWall_Click;
            // 
            // gdPoints
            // 
            gdPoints.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            gdPoints.ContextMenuStrip = ctxGrid;
            gdPoints.Location = new System.Drawing.Point(15, 85);
            gdPoints.MainView = gvPoints;
            gdPoints.Name = "gdPoints";
            gdPoints.Size = new System.Drawing.Size(475, 230);
            gdPoints.TabIndex = 9;
            toolTip1.SetToolTip(gdPoints, "Wall baseline points");
            gdPoints.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gvPoints });
            // 
            // ctxGrid
            // 
            ctxGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] { pastePointToolStripMenuItem, deletePointToolStripMenuItem, clearToolStripMenuItem });
            ctxGrid.Name = "ctxGrid";
            ctxGrid.Size = new System.Drawing.Size(139, 70);
            // 
            // pastePointToolStripMenuItem
            // 
            pastePointToolStripMenuItem.Image = Properties.Resources.Assets___SurfacePrelude___Icons___16x16___paste_16x16;
            pastePointToolStripMenuItem.Name = "pastePointToolStripMenuItem";
            pastePointToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            pastePointToolStripMenuItem.Text = "Paste Point";
            pastePointToolStripMenuItem.Click += pasteToolStripMenuItem_Click;
            // 
            // deletePointToolStripMenuItem
            // 
            deletePointToolStripMenuItem.Image = Properties.Resources.Assets___SurfacePrelude___Icons___16x16___delete_16x16;
            deletePointToolStripMenuItem.Name = "deletePointToolStripMenuItem";
            deletePointToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            deletePointToolStripMenuItem.Text = "Delete Point";
            deletePointToolStripMenuItem.Click += deletePointToolStripMenuItem_Click;
            // 
            // clearToolStripMenuItem
            // 
            clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            clearToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            clearToolStripMenuItem.Text = "Clear";
            clearToolStripMenuItem.Click += clearToolStripMenuItem_Click;
            // 
            // gvPoints
            // 
            gvPoints.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] { gcX, gcY, gcZ, gcCrestWidth, gcLeftSlopes, gcRightSlopes });
            gvPoints.GridControl = gdPoints;
            gvPoints.Name = "gvPoints";
            gvPoints.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            gvPoints.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            gvPoints.OptionsView.ShowGroupPanel = false;
            // 
            // gcX
            // 
            gcX.Caption = "X";
            gcX.FieldName = "X";
            gcX.Name = "gcX";
            gcX.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gcX.Visible = true;
            gcX.VisibleIndex = 0;
            // 
            // gcY
            // 
            gcY.Caption = "Y";
            gcY.FieldName = "Y";
            gcY.Name = "gcY";
            gcY.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gcY.Visible = true;
            gcY.VisibleIndex = 1;
            // 
            // gcZ
            // 
            gcZ.Caption = "Z";
            gcZ.FieldName = "Z";
            gcZ.Name = "gcZ";
            gcZ.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gcZ.Visible = true;
            gcZ.VisibleIndex = 2;
            // 
            // gcCrestWidth
            // 
            gcCrestWidth.Caption = "Crest Width";
            gcCrestWidth.FieldName = "CrestWidth";
            gcCrestWidth.Name = "gcCrestWidth";
            gcCrestWidth.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gcCrestWidth.Visible = true;
            gcCrestWidth.VisibleIndex = 3;
            // 
            // gcLeftSlopes
            // 
            gcLeftSlopes.Caption = "Left Slope";
            gcLeftSlopes.FieldName = "LeftSlope";
            gcLeftSlopes.Name = "gcLeftSlopes";
            gcLeftSlopes.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gcLeftSlopes.Visible = true;
            gcLeftSlopes.VisibleIndex = 4;
            // 
            // gcRightSlopes
            // 
            gcRightSlopes.Caption = "Right Slope";
            gcRightSlopes.FieldName = "RightSlope";
            gcRightSlopes.Name = "gcRightSlopes";
            gcRightSlopes.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            gcRightSlopes.Visible = true;
            gcRightSlopes.VisibleIndex = 5;
            // 
            // cmdCloseWall
            // 
            cmdCloseWall.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdCloseWall.Location = new System.Drawing.Point(410, 30);
            cmdCloseWall.Name = "cmdCloseWall";
            cmdCloseWall.Size = new System.Drawing.Size(75, 23);
            cmdCloseWall.TabIndex = 11;
            cmdCloseWall.Text = "Close Wall";
            toolTip1.SetToolTip(cmdCloseWall, "Close wall");
            cmdCloseWall.Click += cmdCloseWall_Click;
            // 
            // label4
            // 
            label4.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(12, 330);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(220, 13);
            label4.TabIndex = 8;
            label4.Text = "Wall will be clipped by selected surface if any";
            // 
            // cmdCopyFromSelected
            // 
            cmdCopyFromSelected.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            cmdCopyFromSelected.Location = new System.Drawing.Point(271, 30);
            cmdCopyFromSelected.Name = "cmdCopyFromSelected";
            cmdCopyFromSelected.Size = new System.Drawing.Size(133, 23);
            cmdCopyFromSelected.TabIndex = 12;
            cmdCopyFromSelected.Text = "Copy from selected";
            cmdCopyFromSelected.Click += copyFromSelected_Click;
            // 
            // frmBuildWall
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(498, 375);
            Controls.Add(cmdCopyFromSelected);
            Controls.Add(gdPoints);
            Controls.Add(cmdCloseWall);
            Controls.Add(cmdCreateWall);
            Controls.Add(label4);
            Controls.Add(stsMain);
            Controls.Add(chkDrawBaseline);
            Controls.Add(numBaselineHeight);
            Controls.Add(label3);
            Controls.Add(numMinimumHeight);
            Controls.Add(label2);
            Controls.Add(numCrestElevation);
            Controls.Add(label1);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            Name = "frmBuildWall";
            ShowInTaskbar = false;
            Text = "Build Wall";
            FormClosing += frmBuildWall_FormClosing;
            Load += frmBuildWall_Load;
            ((System.ComponentModel.ISupportInitialize)numCrestElevation).EndInit();
            ((System.ComponentModel.ISupportInitialize)numMinimumHeight).EndInit();
            ((System.ComponentModel.ISupportInitialize)numBaselineHeight).EndInit();
            stsMain.ResumeLayout(false);
            stsMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)gdPoints).EndInit();
            ctxGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gvPoints).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.NumericUpDown numCrestElevation;
        private System.Windows.Forms.NumericUpDown numMinimumHeight;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.NumericUpDown numBaselineHeight;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkDrawBaseline;
        private System.Windows.Forms.StatusStrip stsMain;
        private System.Windows.Forms.ToolStripStatusLabel stsLabelMain;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.Label label4;
        private DevExpress.XtraGrid.GridControl gdPoints;
        private DevExpress.XtraGrid.Views.Grid.GridView gvPoints;
        private DevExpress.XtraGrid.Columns.GridColumn gcX;
        private DevExpress.XtraGrid.Columns.GridColumn gcY;
        private DevExpress.XtraGrid.Columns.GridColumn gcZ;
        private DevExpress.XtraGrid.Columns.GridColumn gcCrestWidth;
        private DevExpress.XtraGrid.Columns.GridColumn gcLeftSlopes;
        private DevExpress.XtraGrid.Columns.GridColumn gcRightSlopes;
        private DevExpress.XtraEditors.SimpleButton cmdCreateWall;
        private System.Windows.Forms.ContextMenuStrip ctxGrid;
        private System.Windows.Forms.ToolStripMenuItem pastePointToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deletePointToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem clearToolStripMenuItem;
        private DevExpress.XtraEditors.SimpleButton cmdCloseWall;
        private DevExpress.XtraEditors.SimpleButton cmdCopyFromSelected;
    }
}
