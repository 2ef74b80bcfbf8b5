namespace BrireLix.Spatial.Controls
{
    partial class frmClassifyByInclusion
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

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmClassifyByInclusion));
            this.tabUsing = new System.Windows.Forms.TabControl();
            this.tpByLayer = new System.Windows.Forms.TabPage();
            this.cbUsingLayer = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.chkUseSelected = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.tpByShapeFile = new System.Windows.Forms.TabPage();
            this.lblShapeFilePrompt = new System.Windows.Forms.Label();
            this.cmdBrowseShape = new DevExpress.XtraEditors.SimpleButton();
            this.txtShapeFile = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.gdColumns = new DevExpress.XtraGrid.GridControl();
            this.gvColumns = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcNewColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcUse = new DevExpress.XtraGrid.Columns.GridColumn();
            this.cmdClassify = new DevExpress.XtraEditors.SimpleButton();
            this.pgMain = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.chkClassifySelected = new System.Windows.Forms.CheckBox();
            this.tmrProgress = new System.Windows.Forms.Timer(this.components);
            this.cbLayerToClassify = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.tabUsing.SuspendLayout();
            this.tpByLayer.SuspendLayout();
            this.tpByShapeFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvColumns)).BeginInit();
            this.SuspendLayout();
            // 
            // tabUsing
            // 
            this.tabUsing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabUsing.Controls.Add(this.tpByLayer);
            this.tabUsing.Controls.Add(this.tpByShapeFile);
            this.tabUsing.Location = new System.Drawing.Point(2, 61);
            this.tabUsing.Name = "tabUsing";
            this.tabUsing.SelectedIndex = 0;
            this.tabUsing.Size = new System.Drawing.Size(411, 84);
            this.tabUsing.TabIndex = 0;
            // 
            // tpByLayer
            // 
            this.tpByLayer.Controls.Add(this.cbUsingLayer);
            this.tpByLayer.Controls.Add(this.chkUseSelected);
            this.tpByLayer.Controls.Add(this.label1);
            this.tpByLayer.Location = new System.Drawing.Point(4, 22);
            this.tpByLayer.Name = "tpByLayer";
            this.tpByLayer.Padding = new System.Windows.Forms.Padding(3);
            this.tpByLayer.Size = new System.Drawing.Size(403, 58);
            this.tpByLayer.TabIndex = 0;
            this.tpByLayer.Text = "Using Layer";
            this.tpByLayer.UseVisualStyleBackColor = true;
            // 
            // cbUsingLayer
            // 
            this.cbUsingLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbUsingLayer.ExcludeBackground = true;
            this.cbUsingLayer.Location = new System.Drawing.Point(47, 6);
            this.cbUsingLayer.Manager = null;
            this.cbUsingLayer.Name = "cbUsingLayer";
            this.cbUsingLayer.OnlyWithData = true;
            this.cbUsingLayer.SelectedLayer = null;
            this.cbUsingLayer.Size = new System.Drawing.Size(348, 21);
            this.cbUsingLayer.TabIndex = 3;
            this.cbUsingLayer.SelectedLayerChanged += new System.EventHandler(this.cbUsingLayer_SelectedIndexChanged);
            // 
            // chkUseSelected
            // 
            this.chkUseSelected.AutoSize = true;
            this.chkUseSelected.Location = new System.Drawing.Point(48, 34);
            this.chkUseSelected.Name = "chkUseSelected";
            this.chkUseSelected.Size = new System.Drawing.Size(151, 17);
            this.chkUseSelected.TabIndex = 2;
            this.chkUseSelected.Text = "Use selected features only";
            this.chkUseSelected.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Layer:";
            // 
            // tpByShapeFile
            // 
            this.tpByShapeFile.Controls.Add(this.lblShapeFilePrompt);
            this.tpByShapeFile.Controls.Add(this.cmdBrowseShape);
            this.tpByShapeFile.Controls.Add(this.txtShapeFile);
            this.tpByShapeFile.Controls.Add(this.label2);
            this.tpByShapeFile.Location = new System.Drawing.Point(4, 22);
            this.tpByShapeFile.Name = "tpByShapeFile";
            this.tpByShapeFile.Padding = new System.Windows.Forms.Padding(3);
            this.tpByShapeFile.Size = new System.Drawing.Size(403, 58);
            this.tpByShapeFile.TabIndex = 1;
            this.tpByShapeFile.Text = "Using ShapeFile";
            this.tpByShapeFile.UseVisualStyleBackColor = true;
            // 
            // lblShapeFilePrompt
            // 
            this.lblShapeFilePrompt.AutoSize = true;
            this.lblShapeFilePrompt.ForeColor = System.Drawing.Color.LightCoral;
            this.lblShapeFilePrompt.Location = new System.Drawing.Point(8, 33);
            this.lblShapeFilePrompt.Name = "lblShapeFilePrompt";
            this.lblShapeFilePrompt.Size = new System.Drawing.Size(113, 13);
            this.lblShapeFilePrompt.TabIndex = 3;
            this.lblShapeFilePrompt.Text = "No Shapefile specified";
            // 
            // cmdBrowseShape
            // 
            this.cmdBrowseShape.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdBrowseShape.Location = new System.Drawing.Point(365, 5);
            this.cmdBrowseShape.Name = "cmdBrowseShape";
            this.cmdBrowseShape.Size = new System.Drawing.Size(30, 23);
            this.cmdBrowseShape.TabIndex = 2;
            this.cmdBrowseShape.Text = "...";
            this.cmdBrowseShape.Click += new System.EventHandler(this.cmdBrowseShape_Click);
            // 
            // txtShapeFile
            // 
            this.txtShapeFile.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtShapeFile.Location = new System.Drawing.Point(95, 7);
            this.txtShapeFile.Name = "txtShapeFile";
            this.txtShapeFile.ReadOnly = true;
            this.txtShapeFile.Size = new System.Drawing.Size(264, 20);
            this.txtShapeFile.TabIndex = 1;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 10);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(81, 13);
            this.label2.TabIndex = 0;
            this.label2.Text = "Shape file path:";
            // 
            // gdColumns
            // 
            this.gdColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gdColumns.Location = new System.Drawing.Point(4, 147);
            this.gdColumns.MainView = this.gvColumns;
            this.gdColumns.Name = "gdColumns";
            this.gdColumns.Size = new System.Drawing.Size(409, 172);
            this.gdColumns.TabIndex = 1;
            this.gdColumns.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvColumns});
            // 
            // gvColumns
            // 
            this.gvColumns.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcColumn,
            this.gcNewColumn,
            this.gcUse});
            this.gvColumns.GridControl = this.gdColumns;
            this.gvColumns.Name = "gvColumns";
            this.gvColumns.OptionsView.ShowAutoFilterRow = true;
            // 
            // gcColumn
            // 
            this.gcColumn.Caption = "Column";
            this.gcColumn.FieldName = "Name";
            this.gcColumn.Name = "gcColumn";
            this.gcColumn.OptionsColumn.AllowEdit = false;
            this.gcColumn.OptionsColumn.ReadOnly = true;
            this.gcColumn.Visible = true;
            this.gcColumn.VisibleIndex = 0;
            // 
            // gcNewColumn
            // 
            this.gcNewColumn.Caption = "New Column";
            this.gcNewColumn.FieldName = "NewName";
            this.gcNewColumn.Name = "gcNewColumn";
            this.gcNewColumn.Visible = true;
            this.gcNewColumn.VisibleIndex = 1;
            // 
            // gcUse
            // 
            this.gcUse.Caption = "Use";
            this.gcUse.FieldName = "Use";
            this.gcUse.Name = "gcUse";
            this.gcUse.Visible = true;
            this.gcUse.VisibleIndex = 2;
            // 
            // cmdClassify
            // 
            this.cmdClassify.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClassify.Location = new System.Drawing.Point(334, 325);
            this.cmdClassify.Name = "cmdClassify";
            this.cmdClassify.Size = new System.Drawing.Size(75, 23);
            this.cmdClassify.TabIndex = 2;
            this.cmdClassify.Text = "Classify";
            this.cmdClassify.Click += new System.EventHandler(this.cmdClassify_Click);
            // 
            // pgMain
            // 
            this.pgMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pgMain.Location = new System.Drawing.Point(4, 325);
            this.pgMain.Name = "pgMain";
            this.pgMain.Size = new System.Drawing.Size(324, 23);
            this.pgMain.TabIndex = 3;
            this.pgMain.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 13);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(86, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Layer to Classify:";
            // 
            // chkClassifySelected
            // 
            this.chkClassifySelected.AutoSize = true;
            this.chkClassifySelected.Location = new System.Drawing.Point(96, 37);
            this.chkClassifySelected.Name = "chkClassifySelected";
            this.chkClassifySelected.Size = new System.Drawing.Size(126, 17);
            this.chkClassifySelected.TabIndex = 6;
            this.chkClassifySelected.Text = "Classify selected only";
            this.chkClassifySelected.UseVisualStyleBackColor = true;
            // 
            // tmrProgress
            // 
            this.tmrProgress.Interval = 1000;
            this.tmrProgress.Tick += new System.EventHandler(this.tmrProgress_Tick);
            // 
            // cbLayerToClassify
            // 
            this.cbLayerToClassify.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbLayerToClassify.ExcludeBackground = true;
            this.cbLayerToClassify.Location = new System.Drawing.Point(96, 10);
            this.cbLayerToClassify.Manager = null;
            this.cbLayerToClassify.Name = "cbLayerToClassify";
            this.cbLayerToClassify.OnlyWithData = true;
            this.cbLayerToClassify.SelectedLayer = null;
            this.cbLayerToClassify.Size = new System.Drawing.Size(313, 21);
            this.cbLayerToClassify.TabIndex = 7;
            // 
            // frmClassifyByInclusion
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(413, 355);
            this.Controls.Add(this.cbLayerToClassify);
            this.Controls.Add(this.chkClassifySelected);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pgMain);
            this.Controls.Add(this.cmdClassify);
            this.Controls.Add(this.gdColumns);
            this.Controls.Add(this.tabUsing);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmClassifyByInclusion";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Classify by inclusion";
            this.tabUsing.ResumeLayout(false);
            this.tpByLayer.ResumeLayout(false);
            this.tpByLayer.PerformLayout();
            this.tpByShapeFile.ResumeLayout(false);
            this.tpByShapeFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvColumns)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.TabControl tabUsing;
        private System.Windows.Forms.TabPage tpByLayer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TabPage tpByShapeFile;
        private DevExpress.XtraEditors.SimpleButton cmdBrowseShape;
        private System.Windows.Forms.TextBox txtShapeFile;
        private System.Windows.Forms.Label label2;
        private DevExpress.XtraGrid.GridControl gdColumns;
        private DevExpress.XtraGrid.Views.Grid.GridView gvColumns;
        private System.Windows.Forms.CheckBox chkUseSelected;
        private DevExpress.XtraEditors.SimpleButton cmdClassify;
        private System.Windows.Forms.ProgressBar pgMain;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkClassifySelected;
        private System.Windows.Forms.Label lblShapeFilePrompt;
        private DevExpress.XtraGrid.Columns.GridColumn gcColumn;
        private DevExpress.XtraGrid.Columns.GridColumn gcNewColumn;
        private DevExpress.XtraGrid.Columns.GridColumn gcUse;
        private System.Windows.Forms.Timer tmrProgress;
        private BrireLix.Spatial.Controls.UserControls.ucLayerChoices cbLayerToClassify;
        private BrireLix.Spatial.Controls.UserControls.ucLayerChoices cbUsingLayer;
    }
}
