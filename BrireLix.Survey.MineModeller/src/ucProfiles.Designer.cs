namespace BrireLix.Survey.MineModeller {
    partial class ucProfiles {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelProfiles = new System.Windows.Forms.Label();
            this.profileGridControl = new DevExpress.XtraGrid.GridControl();
            this.profileGridView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colLayer = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cbLayers = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.colSelectedOnly = new DevExpress.XtraGrid.Columns.GridColumn();
            this.labelEndZ = new System.Windows.Forms.Label();
            this.labelEndY = new System.Windows.Forms.Label();
            this.eXmaz = new System.Windows.Forms.NumericUpDown();
            this.eXmay = new System.Windows.Forms.NumericUpDown();
            this.eXmax = new System.Windows.Forms.NumericUpDown();
            this.labelEnd = new System.Windows.Forms.Label();
            this.lblStatus = new System.Windows.Forms.Label();
            this.chkPoints = new System.Windows.Forms.CheckBox();
            this.buttonSwap = new System.Windows.Forms.Button();
            this.buttonRun = new System.Windows.Forms.Button();
            this.labelStartZ = new System.Windows.Forms.Label();
            this.labelStartY = new System.Windows.Forms.Label();
            this.eXmiz = new System.Windows.Forms.NumericUpDown();
            this.eXmiy = new System.Windows.Forms.NumericUpDown();
            this.eXmix = new System.Windows.Forms.NumericUpDown();
            this.labelStart = new System.Windows.Forms.Label();
            this.buttonClose = new System.Windows.Forms.Button();
            this.lblTitle = new System.Windows.Forms.Label();
            this.contextMenu1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenu2 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.exportToPictureToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printingSystem1 = new DevExpress.XtraPrinting.PrintingSystem(this.components);
            this.printableComponentLink1 = new DevExpress.XtraPrinting.PrintableComponentLink(this.components);
            this.panel2 = new System.Windows.Forms.GroupBox();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.profileGridControl)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.profileGridView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLayers)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eXmaz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eXmay)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eXmax)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eXmiz)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eXmiy)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.eXmix)).BeginInit();
            this.contextMenu1.SuspendLayout();
            this.contextMenu2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.labelProfiles);
            this.panel1.Controls.Add(this.profileGridControl);
            this.panel1.Controls.Add(this.labelEndZ);
            this.panel1.Controls.Add(this.labelEndY);
            this.panel1.Controls.Add(this.eXmaz);
            this.panel1.Controls.Add(this.eXmay);
            this.panel1.Controls.Add(this.eXmax);
            this.panel1.Controls.Add(this.labelEnd);
            this.panel1.Controls.Add(this.lblStatus);
            this.panel1.Controls.Add(this.chkPoints);
            this.panel1.Controls.Add(this.buttonSwap);
            this.panel1.Controls.Add(this.buttonRun);
            this.panel1.Controls.Add(this.labelStartZ);
            this.panel1.Controls.Add(this.labelStartY);
            this.panel1.Controls.Add(this.eXmiz);
            this.panel1.Controls.Add(this.eXmiy);
            this.panel1.Controls.Add(this.eXmix);
            this.panel1.Controls.Add(this.labelStart);
            this.panel1.Controls.Add(this.buttonClose);
            this.panel1.Controls.Add(this.lblTitle);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = StringTable.ip(-1571722759);
            this.panel1.Size = new System.Drawing.Size(535, 262);
            this.panel1.TabIndex = 0;
            // 
            // labelProfiles
            // 
            this.labelProfiles.AutoSize = true;
            this.labelProfiles.Location = new System.Drawing.Point(24, 110);
            this.labelProfiles.Name = StringTable.ip(-1571696872);
            this.labelProfiles.Size = new System.Drawing.Size(41, 13);
            this.labelProfiles.TabIndex = 39;
            this.labelProfiles.Text = StringTable.ip(-1571748795);
            // 
            // profileGridControl
            // 
            this.profileGridControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.profileGridControl.Location = new System.Drawing.Point(70, 110);
            this.profileGridControl.MainView = this.profileGridView;
            this.profileGridControl.Name = StringTable.ip(-1571748777);
            this.profileGridControl.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.cbLayers});
            this.profileGridControl.Size = new System.Drawing.Size(451, 120);
            this.profileGridControl.TabIndex = 38;
            this.profileGridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.profileGridView});
            // 
            // profileGridView
            // 
            this.profileGridView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colLayer,
            this.colSelectedOnly});
            this.profileGridView.GridControl = this.profileGridControl;
            this.profileGridView.Name = StringTable.ip(-1571748762);
            this.profileGridView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.profileGridView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.profileGridView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.profileGridView.OptionsView.ShowGroupPanel = false;
            // 
            // colLayer
            // 
            this.colLayer.Caption = StringTable.ip(-1571697147);
            this.colLayer.ColumnEdit = this.cbLayers;
            this.colLayer.FieldName = StringTable.ip(-1571697147);
            this.colLayer.Name = StringTable.ip(-1571748743);
            this.colLayer.Visible = true;
            this.colLayer.VisibleIndex = 0;
            // 
            // cbLayers
            // 
            this.cbLayers.AutoHeight = false;
            this.cbLayers.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.cbLayers.Name = StringTable.ip(-1571748853);
            // 
            // colSelectedOnly
            // 
            this.colSelectedOnly.Caption = StringTable.ip(-1571748840);
            this.colSelectedOnly.FieldName = StringTable.ip(-1571748828);
            this.colSelectedOnly.Name = StringTable.ip(-1571748813);
            this.colSelectedOnly.Visible = true;
            this.colSelectedOnly.VisibleIndex = 1;
            // 
            // labelEndZ
            // 
            this.labelEndZ.AutoSize = true;
            this.labelEndZ.Location = new System.Drawing.Point(229, 81);
            this.labelEndZ.Name = StringTable.ip(-1571685990);
            this.labelEndZ.Size = new System.Drawing.Size(17, 13);
            this.labelEndZ.TabIndex = 36;
            this.labelEndZ.Text = StringTable.ip(-1571689317);
            // 
            // labelEndY
            // 
            this.labelEndY.AutoSize = true;
            this.labelEndY.Location = new System.Drawing.Point(229, 55);
            this.labelEndY.Name = StringTable.ip(-1571691365);
            this.labelEndY.Size = new System.Drawing.Size(17, 13);
            this.labelEndY.TabIndex = 34;
            this.labelEndY.Text = StringTable.ip(-1571689232);
            // 
            // eXmaz
            // 
            this.eXmaz.DecimalPlaces = 3;
            this.eXmaz.Location = new System.Drawing.Point(250, 79);
            this.eXmaz.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.eXmaz.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.eXmaz.Name = StringTable.ip(-1571732844);
            this.eXmaz.Size = new System.Drawing.Size(120, 20);
            this.eXmaz.TabIndex = 37;
            this.eXmaz.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // eXmay
            // 
            this.eXmay.DecimalPlaces = 3;
            this.eXmay.Location = new System.Drawing.Point(250, 53);
            this.eXmay.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.eXmay.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.eXmay.Name = StringTable.ip(-1571732826);
            this.eXmay.Size = new System.Drawing.Size(120, 20);
            this.eXmay.TabIndex = 35;
            // 
            // eXmax
            // 
            this.eXmax.DecimalPlaces = 3;
            this.eXmax.Location = new System.Drawing.Point(250, 27);
            this.eXmax.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.eXmax.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.eXmax.Name = StringTable.ip(-1571732808);
            this.eXmax.Size = new System.Drawing.Size(120, 20);
            this.eXmax.TabIndex = 33;
            // 
            // labelEnd
            // 
            this.labelEnd.AutoSize = true;
            this.labelEnd.Location = new System.Drawing.Point(211, 29);
            this.labelEnd.Name = StringTable.ip(-1571696820);
            this.labelEnd.Size = new System.Drawing.Size(33, 13);
            this.labelEnd.TabIndex = 32;
            this.labelEnd.Text = StringTable.ip(-1571748644);
            // 
            // lblStatus
            // 
            this.lblStatus.Font = new System.Drawing.Font(StringTable.ip(-1571686377), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblStatus.Location = new System.Drawing.Point(4, 236);
            this.lblStatus.Name = StringTable.ip(-1571725560);
            this.lblStatus.Size = new System.Drawing.Size(323, 23);
            this.lblStatus.TabIndex = 29;
            this.lblStatus.Text = StringTable.ip(-1571748656);
            this.lblStatus.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // chkPoints
            // 
            this.chkPoints.AutoSize = true;
            this.chkPoints.Location = new System.Drawing.Point(382, 30);
            this.chkPoints.Name = StringTable.ip(-1571725374);
            this.chkPoints.Size = new System.Drawing.Size(47, 17);
            this.chkPoints.TabIndex = 15;
            this.chkPoints.Text = StringTable.ip(-1571725331);
            this.chkPoints.UseVisualStyleBackColor = true;
            this.chkPoints.CheckedChanged += new System.EventHandler(this.checkPoints_CheckedChanged);
            // 
            // buttonSwap
            // 
            this.buttonSwap.Location = new System.Drawing.Point(382, 52);
            this.buttonSwap.Name = StringTable.ip(-1571725757);
            this.buttonSwap.Size = new System.Drawing.Size(49, 23);
            this.buttonSwap.TabIndex = 16;
            this.buttonSwap.Text = StringTable.ip(-1571725739);
            this.buttonSwap.UseVisualStyleBackColor = true;
            this.buttonSwap.Click += new System.EventHandler(this.buttonSwap_Click);
            // 
            // buttonRun
            // 
            this.buttonRun.Location = new System.Drawing.Point(333, 236);
            this.buttonRun.Name = StringTable.ip(-1571748619);
            this.buttonRun.Size = new System.Drawing.Size(75, 23);
            this.buttonRun.TabIndex = 30;
            this.buttonRun.Text = StringTable.ip(-1571738144);
            this.buttonRun.UseVisualStyleBackColor = true;
            this.buttonRun.Click += new System.EventHandler(this.buttonRun_Click);
            // 
            // labelStartZ
            // 
            this.labelStartZ.AutoSize = true;
            this.labelStartZ.Location = new System.Drawing.Point(49, 81);
            this.labelStartZ.Name = StringTable.ip(-1571686088);
            this.labelStartZ.Size = new System.Drawing.Size(17, 13);
            this.labelStartZ.TabIndex = 5;
            this.labelStartZ.Text = StringTable.ip(-1571689317);
            // 
            // labelStartY
            // 
            this.labelStartY.AutoSize = true;
            this.labelStartY.Location = new System.Drawing.Point(49, 55);
            this.labelStartY.Name = StringTable.ip(-1571691424);
            this.labelStartY.Size = new System.Drawing.Size(17, 13);
            this.labelStartY.TabIndex = 3;
            this.labelStartY.Text = StringTable.ip(-1571689232);
            // 
            // eXmiz
            // 
            this.eXmiz.DecimalPlaces = 3;
            this.eXmiz.Location = new System.Drawing.Point(70, 79);
            this.eXmiz.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.eXmiz.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.eXmiz.Name = StringTable.ip(-1571734198);
            this.eXmiz.Size = new System.Drawing.Size(120, 20);
            this.eXmiz.TabIndex = 6;
            this.eXmiz.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // eXmiy
            // 
            this.eXmiy.DecimalPlaces = 3;
            this.eXmiy.Location = new System.Drawing.Point(70, 53);
            this.eXmiy.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.eXmiy.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.eXmiy.Name = StringTable.ip(-1571734182);
            this.eXmiy.Size = new System.Drawing.Size(120, 20);
            this.eXmiy.TabIndex = 4;
            // 
            // eXmix
            // 
            this.eXmix.DecimalPlaces = 3;
            this.eXmix.Location = new System.Drawing.Point(70, 27);
            this.eXmix.Maximum = new decimal(new int[] {
            410065408,
            2,
            0,
            0});
            this.eXmix.Minimum = new decimal(new int[] {
            410065408,
            2,
            0,
            -2147483648});
            this.eXmix.Name = StringTable.ip(-1571734166);
            this.eXmix.Size = new System.Drawing.Size(120, 20);
            this.eXmix.TabIndex = 2;
            // 
            // labelStart
            // 
            this.labelStart.AutoSize = true;
            this.labelStart.Location = new System.Drawing.Point(21, 29);
            this.labelStart.Name = StringTable.ip(-1571699725);
            this.labelStart.Size = new System.Drawing.Size(43, 13);
            this.labelStart.TabIndex = 1;
            this.labelStart.Text = StringTable.ip(-1571748734);
            // 
            // buttonClose
            // 
            this.buttonClose.Image = ImageResources.GetBitmap34();
            this.buttonClose.Location = new System.Drawing.Point(409, 236);
            this.buttonClose.Name = StringTable.ip(-1571686259);
            this.buttonClose.Size = new System.Drawing.Size(66, 23);
            this.buttonClose.TabIndex = 31;
            this.buttonClose.Text = StringTable.ip(-1571686244);
            this.buttonClose.TextImageRelation = System.Windows.Forms.TextImageRelation.ImageBeforeText;
            this.buttonClose.UseVisualStyleBackColor = true;
            this.buttonClose.Click += new System.EventHandler(this.ucSurfaceChange_Enter);
            // 
            // lblTitle
            // 
            this.lblTitle.AutoSize = true;
            this.lblTitle.Font = new System.Drawing.Font(StringTable.ip(-1571686377), 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.lblTitle.Location = new System.Drawing.Point(3, 7);
            this.lblTitle.Name = StringTable.ip(-1571686283);
            this.lblTitle.Size = new System.Drawing.Size(49, 13);
            this.lblTitle.TabIndex = 0;
            this.lblTitle.Text = StringTable.ip(-1571707437);
            // 
            // contextMenu1
            // 
            this.contextMenu1.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.contextMenu1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem1,
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4});
            this.contextMenu1.Name = StringTable.ip(-1571701540);
            this.contextMenu1.Size = new System.Drawing.Size(206, 188);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Image = ImageResources.GetBitmap89();
            this.toolStripMenuItem1.Name = StringTable.ip(-1571701527);
            this.toolStripMenuItem1.Size = new System.Drawing.Size(205, 46);
            this.toolStripMenuItem1.Text = StringTable.ip(-1571686238);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Image = ImageResources.GetBitmap28();
            this.toolStripMenuItem2.Name = StringTable.ip(-1571701619);
            this.toolStripMenuItem2.Size = new System.Drawing.Size(205, 46);
            this.toolStripMenuItem2.Text = StringTable.ip(-1571701595);
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Image = ImageResources.GetBitmap15();
            this.toolStripMenuItem3.Name = StringTable.ip(-1571700918);
            this.toolStripMenuItem3.Size = new System.Drawing.Size(205, 46);
            this.toolStripMenuItem3.Text = StringTable.ip(-1571700896);
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Image = ImageResources.GetBitmap01();
            this.toolStripMenuItem4.Name = StringTable.ip(-1571700985);
            this.toolStripMenuItem4.Size = new System.Drawing.Size(205, 46);
            this.toolStripMenuItem4.Text = StringTable.ip(-1571700957);
            // 
            // contextMenu2
            // 
            this.contextMenu2.ImageScalingSize = new System.Drawing.Size(40, 40);
            this.contextMenu2.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportToPictureToolStripMenuItem});
            this.contextMenu2.Name = StringTable.ip(-1571727298);
            this.contextMenu2.Size = new System.Drawing.Size(127, 50);
            // 
            // exportToPictureToolStripMenuItem
            // 
            this.exportToPictureToolStripMenuItem.Image = ImageResources.GetBitmap01();
            this.exportToPictureToolStripMenuItem.Name = StringTable.ip(-1571727311);
            this.exportToPictureToolStripMenuItem.Size = new System.Drawing.Size(126, 46);
            this.exportToPictureToolStripMenuItem.Text = StringTable.ip(-1571727122);
            this.exportToPictureToolStripMenuItem.Click += new System.EventHandler(this.exportToPictureToolStripMenuItem_Click);
            // 
            // printingSystem1
            // 
            this.printingSystem1.Links.AddRange(new object[] {
            this.printableComponentLink1});
            // 
            // printableComponentLink1
            // 
            this.printableComponentLink1.PrintingSystemBase = this.printingSystem1;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.Location = new System.Drawing.Point(0, 268);
            this.panel2.Name = StringTable.ip(-1571748716);
            this.panel2.Size = new System.Drawing.Size(532, 237);
            this.panel2.TabIndex = 2;
            this.panel2.TabStop = false;
            this.panel2.Text = StringTable.ip(-1571738144);
            // 
            // ucProfiles
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = StringTable.ip(-1571748698);
            this.Size = new System.Drawing.Size(535, 508);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.profileGridControl)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.profileGridView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cbLayers)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eXmaz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eXmay)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eXmax)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eXmiz)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eXmiy)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.eXmix)).EndInit();
            this.contextMenu1.ResumeLayout(false);
            this.contextMenu2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.printingSystem1)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Button buttonClose;
        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.CheckBox chkPoints;
        private System.Windows.Forms.Button buttonSwap;
        private System.Windows.Forms.Button buttonRun;
        private System.Windows.Forms.Label labelStartZ;
        private System.Windows.Forms.Label labelStartY;
        private System.Windows.Forms.NumericUpDown eXmiz;
        private System.Windows.Forms.NumericUpDown eXmiy;
        private System.Windows.Forms.NumericUpDown eXmix;
        private System.Windows.Forms.Label labelStart;
        private System.Windows.Forms.ContextMenuStrip contextMenu1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem2;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem3;
        private System.Windows.Forms.ContextMenuStrip contextMenu2;
        private System.Windows.Forms.ToolStripMenuItem exportToPictureToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItem4;
        private DevExpress.XtraPrinting.PrintingSystem printingSystem1;
        private DevExpress.XtraPrinting.PrintableComponentLink printableComponentLink1;
        private System.Windows.Forms.Label labelEndZ;
        private System.Windows.Forms.Label labelEndY;
        private System.Windows.Forms.NumericUpDown eXmaz;
        private System.Windows.Forms.NumericUpDown eXmay;
        private System.Windows.Forms.NumericUpDown eXmax;
        private System.Windows.Forms.Label labelEnd;
        private DevExpress.XtraGrid.GridControl profileGridControl;
        private DevExpress.XtraGrid.Views.Grid.GridView profileGridView;
        private System.Windows.Forms.Label labelProfiles;
        private DevExpress.XtraGrid.Columns.GridColumn colLayer;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox cbLayers;
        private DevExpress.XtraGrid.Columns.GridColumn colSelectedOnly;
        private System.Windows.Forms.GroupBox panel2;
    }
}
