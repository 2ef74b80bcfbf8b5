namespace BrireLix.Spatial.Controls
{
    partial class frmJoin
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmJoin));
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
            this.gcLink = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repLinkEdit = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.cmdJoin = new DevExpress.XtraEditors.SimpleButton();
            this.pgMain = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.chkJoinSelected = new System.Windows.Forms.CheckBox();
            this.tmrProgress = new System.Windows.Forms.Timer(this.components);
            this.cbLayerToJoin = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.chkCreateLayer = new System.Windows.Forms.CheckBox();
            this.tabUsing.SuspendLayout();
            this.tpByLayer.SuspendLayout();
            this.tpByShapeFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repLinkEdit)).BeginInit();
            this.SuspendLayout();
            // 
            // tabUsing
            // 
            this.tabUsing.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabUsing.Controls.Add(this.tpByLayer);
            this.tabUsing.Controls.Add(this.tpByShapeFile);
            this.tabUsing.Location = new System.Drawing.Point(2, 56);
            this.tabUsing.Name = "tabUsing";
            this.tabUsing.SelectedIndex = 0;
            this.tabUsing.Size = new System.Drawing.Size(474, 87);
            this.tabUsing.TabIndex = 0;
            // 
            // tpByLayer
            // 
            this.tpByLayer.Controls.Add(this.cbUsingLayer);
            this.tpByLayer.Controls.Add(this.chkUseSelected);
            this.tpByLayer.Controls.Add(this.label1);
            this.tpByLayer.Location = new System.Drawing.Point(4, 22);
            this.tpByLayer.Name = "tpByLayer";
            this.tpByLayer.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.tpByLayer.Size = new System.Drawing.Size(466, 61);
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
            this.cbUsingLayer.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.cbUsingLayer.Name = "cbUsingLayer";
            this.cbUsingLayer.OnlyWithData = true;
            this.cbUsingLayer.SelectedLayer = null;
            this.cbUsingLayer.Size = new System.Drawing.Size(412, 21);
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
            this.tpByShapeFile.Padding = new System.Windows.Forms.Padding(3, 3, 3, 3);
            this.tpByShapeFile.Size = new System.Drawing.Size(466, 61);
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
            this.gdColumns.Location = new System.Drawing.Point(4, 145);
            this.gdColumns.MainView = this.gvColumns;
            this.gdColumns.Name = "gdColumns";
            this.gdColumns.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repLinkEdit});
            this.gdColumns.Size = new System.Drawing.Size(472, 231);
            this.gdColumns.TabIndex = 1;
            this.gdColumns.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvColumns});
            // 
            // gvColumns
            // 
            this.gvColumns.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcColumn,
            this.gcNewColumn,
            this.gcUse,
            this.gcLink});
            this.gvColumns.DetailHeight = 182;
            this.gvColumns.FixedLineWidth = 1;
            this.gvColumns.GridControl = this.gdColumns;
            this.gvColumns.GroupPanelText = "Columns to add in join";
            this.gvColumns.LevelIndent = 0;
            this.gvColumns.Name = "gvColumns";
            this.gvColumns.OptionsCustomization.AllowGroup = false;
            this.gvColumns.OptionsView.ShowAutoFilterRow = true;
            this.gvColumns.PreviewIndent = 0;
            // 
            // gcColumn
            // 
            this.gcColumn.Caption = "Column";
            this.gcColumn.FieldName = "Name";
            this.gcColumn.MinWidth = 10;
            this.gcColumn.Name = "gcColumn";
            this.gcColumn.OptionsColumn.AllowEdit = false;
            this.gcColumn.OptionsColumn.ReadOnly = true;
            this.gcColumn.Visible = true;
            this.gcColumn.VisibleIndex = 0;
            this.gcColumn.Width = 37;
            // 
            // gcNewColumn
            // 
            this.gcNewColumn.Caption = "New Column";
            this.gcNewColumn.FieldName = "NewName";
            this.gcNewColumn.MinWidth = 10;
            this.gcNewColumn.Name = "gcNewColumn";
            this.gcNewColumn.Visible = true;
            this.gcNewColumn.VisibleIndex = 1;
            this.gcNewColumn.Width = 37;
            // 
            // gcUse
            // 
            this.gcUse.Caption = "Use";
            this.gcUse.FieldName = "Use";
            this.gcUse.MinWidth = 10;
            this.gcUse.Name = "gcUse";
            this.gcUse.Visible = true;
            this.gcUse.VisibleIndex = 2;
            this.gcUse.Width = 37;
            // 
            // gcLink
            // 
            this.gcLink.Caption = "Link";
            this.gcLink.ColumnEdit = this.repLinkEdit;
            this.gcLink.FieldName = "LinkName";
            this.gcLink.MinWidth = 10;
            this.gcLink.Name = "gcLink";
            this.gcLink.Visible = true;
            this.gcLink.VisibleIndex = 3;
            this.gcLink.Width = 37;
            // 
            // repLinkEdit
            // 
            this.repLinkEdit.AutoHeight = false;
            this.repLinkEdit.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repLinkEdit.Name = "repLinkEdit";
            // 
            // cmdJoin
            // 
            this.cmdJoin.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdJoin.Location = new System.Drawing.Point(394, 381);
            this.cmdJoin.Name = "cmdJoin";
            this.cmdJoin.Size = new System.Drawing.Size(75, 23);
            this.cmdJoin.TabIndex = 2;
            this.cmdJoin.Text = "Join";
            this.cmdJoin.Click += new System.EventHandler(this.cmdJoin_Click);
            // 
            // pgMain
            // 
            this.pgMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.pgMain.Location = new System.Drawing.Point(4, 382);
            this.pgMain.Name = "pgMain";
            this.pgMain.Size = new System.Drawing.Size(378, 23);
            this.pgMain.TabIndex = 3;
            this.pgMain.Visible = false;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(4, 13);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(82, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Layer to Join to:";
            // 
            // chkJoinSelected
            // 
            this.chkJoinSelected.AutoSize = true;
            this.chkJoinSelected.Location = new System.Drawing.Point(96, 34);
            this.chkJoinSelected.Name = "chkJoinSelected";
            this.chkJoinSelected.Size = new System.Drawing.Size(110, 17);
            this.chkJoinSelected.TabIndex = 6;
            this.chkJoinSelected.Text = "Join selected only";
            this.chkJoinSelected.UseVisualStyleBackColor = true;
            // 
            // tmrProgress
            // 
            this.tmrProgress.Interval = 1000;
            this.tmrProgress.Tick += new System.EventHandler(this.tmrProgress_Tick);
            // 
            // cbLayerToJoin
            // 
            this.cbLayerToJoin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbLayerToJoin.ExcludeBackground = true;
            this.cbLayerToJoin.Location = new System.Drawing.Point(96, 10);
            this.cbLayerToJoin.Manager = null;
            this.cbLayerToJoin.Margin = new System.Windows.Forms.Padding(6, 6, 6, 6);
            this.cbLayerToJoin.Name = "cbLayerToJoin";
            this.cbLayerToJoin.OnlyWithData = true;
            this.cbLayerToJoin.SelectedLayer = null;
            this.cbLayerToJoin.Size = new System.Drawing.Size(376, 21);
            this.cbLayerToJoin.TabIndex = 7;
            this.cbLayerToJoin.SelectedLayerChanged += new System.EventHandler(this.cbLayerToJoin_SelectedLayerChanged);
            // 
            // chkCreateLayer
            // 
            this.chkCreateLayer.AutoSize = true;
            this.chkCreateLayer.Location = new System.Drawing.Point(218, 34);
            this.chkCreateLayer.Name = "chkCreateLayer";
            this.chkCreateLayer.Size = new System.Drawing.Size(105, 17);
            this.chkCreateLayer.TabIndex = 8;
            this.chkCreateLayer.Text = "Create new layer";
            this.chkCreateLayer.UseVisualStyleBackColor = true;
            // 
            // frmJoin
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(476, 412);
            this.Controls.Add(this.chkCreateLayer);
            this.Controls.Add(this.cbLayerToJoin);
            this.Controls.Add(this.chkJoinSelected);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.pgMain);
            this.Controls.Add(this.cmdJoin);
            this.Controls.Add(this.gdColumns);
            this.Controls.Add(this.tabUsing);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmJoin";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Join Layers";
            this.tabUsing.ResumeLayout(false);
            this.tpByLayer.ResumeLayout(false);
            this.tpByLayer.PerformLayout();
            this.tpByShapeFile.ResumeLayout(false);
            this.tpByShapeFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repLinkEdit)).EndInit();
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
        private DevExpress.XtraEditors.SimpleButton cmdJoin;
        private System.Windows.Forms.ProgressBar pgMain;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.CheckBox chkJoinSelected;
        private System.Windows.Forms.Label lblShapeFilePrompt;
        private DevExpress.XtraGrid.Columns.GridColumn gcColumn;
        private DevExpress.XtraGrid.Columns.GridColumn gcNewColumn;
        private DevExpress.XtraGrid.Columns.GridColumn gcUse;
        private System.Windows.Forms.Timer tmrProgress;
        private BrireLix.Spatial.Controls.UserControls.ucLayerChoices cbLayerToJoin;
        private BrireLix.Spatial.Controls.UserControls.ucLayerChoices cbUsingLayer;
        private DevExpress.XtraGrid.Columns.GridColumn gcLink;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repLinkEdit;
        private System.Windows.Forms.CheckBox chkCreateLayer;
    }
}
