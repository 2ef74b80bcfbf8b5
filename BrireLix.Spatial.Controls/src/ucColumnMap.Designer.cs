namespace BrireLix.Spatial.Controls
{
    partial class ucColumnMap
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
            this.components = new System.ComponentModel.Container();
            this.gcColumns = new DevExpress.XtraGrid.GridControl();
            this.gvColumns = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcSource = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repCbSource = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.gcTarget = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcPrimaryKey = new DevExpress.XtraGrid.Columns.GridColumn();
            this.tclGrid = new DevExpress.Utils.ToolTipController(this.components);
            this.cmdAddAll = new DevExpress.XtraEditors.SimpleButton();
            this.cmdClear = new DevExpress.XtraEditors.SimpleButton();
            this.chkSaveSelectedOnly = new System.Windows.Forms.CheckBox();
            this.chkSaveVisibleOnly = new System.Windows.Forms.CheckBox();
            this.cmdDelete = new DevExpress.XtraEditors.SimpleButton();
            this.chkUpdateLayer = new System.Windows.Forms.CheckBox();
            this.pnlRight = new System.Windows.Forms.Panel();
            this.cmdDown = new DevExpress.XtraEditors.SimpleButton();
            this.cmdUp = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.gcColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCbSource)).BeginInit();
            this.pnlRight.SuspendLayout();
            this.SuspendLayout();
            // 
            // gcColumns
            // 
            this.gcColumns.Cursor = System.Windows.Forms.Cursors.Default;
            this.gcColumns.Dock = System.Windows.Forms.DockStyle.Fill;
            // 
            // gcColumns.EmbeddedNavigator
            // 
            this.gcColumns.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(6);
            this.gcColumns.Location = new System.Drawing.Point(0, 0);
            this.gcColumns.MainView = this.gvColumns;
            this.gcColumns.Margin = new System.Windows.Forms.Padding(6);
            this.gcColumns.Name = "gcColumns";
            this.gcColumns.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repCbSource});
            this.gcColumns.Size = new System.Drawing.Size(1199, 632);
            this.gcColumns.TabIndex = 0;
            this.gcColumns.ToolTipController = this.tclGrid;
            this.gcColumns.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvColumns});
            // 
            // gvColumns
            // 
            this.gvColumns.ActiveFilterEnabled = false;
            this.gvColumns.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcSource,
            this.gcTarget,
            this.gcPrimaryKey});
            this.gvColumns.DetailHeight = 646;
            this.gvColumns.FixedLineWidth = 4;
            this.gvColumns.GridControl = this.gcColumns;
            this.gvColumns.Name = "gvColumns";
            this.gvColumns.NewItemRowText = "Enter extra columns here";
            this.gvColumns.OptionsCustomization.AllowColumnMoving = false;
            this.gvColumns.OptionsCustomization.AllowColumnResizing = false;
            this.gvColumns.OptionsCustomization.AllowGroup = false;
            this.gvColumns.OptionsCustomization.AllowSort = false;
            this.gvColumns.OptionsView.EnableAppearanceEvenRow = true;
            this.gvColumns.OptionsView.EnableAppearanceOddRow = true;
            this.gvColumns.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvColumns.OptionsView.ShowAutoFilterRow = true;
            this.gvColumns.OptionsView.ShowGroupPanel = false;
            this.gvColumns.OptionsView.ShowViewCaption = true;
            this.gvColumns.ViewCaption = "Choose fields to export";
            this.gvColumns.RowCellStyle += new DevExpress.XtraGrid.Views.Grid.RowCellStyleEventHandler(this.gvColumns_RowCellStyle);
            this.gvColumns.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gvColumns_FocusedRowChanged);
            this.gvColumns.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gvColumns_CellValueChanged);
            // 
            // gcSource
            // 
            this.gcSource.Caption = "Source";
            this.gcSource.ColumnEdit = this.repCbSource;
            this.gcSource.FieldName = "SourceField";
            this.gcSource.MinWidth = 37;
            this.gcSource.Name = "gcSource";
            this.gcSource.Visible = true;
            this.gcSource.VisibleIndex = 0;
            this.gcSource.Width = 137;
            // 
            // repCbSource
            // 
            this.repCbSource.AutoHeight = false;
            this.repCbSource.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repCbSource.Name = "repCbSource";
            // 
            // gcTarget
            // 
            this.gcTarget.Caption = "Target";
            this.gcTarget.FieldName = "TargetField";
            this.gcTarget.MinWidth = 37;
            this.gcTarget.Name = "gcTarget";
            this.gcTarget.Visible = true;
            this.gcTarget.VisibleIndex = 1;
            this.gcTarget.Width = 137;
            // 
            // gcPrimaryKey
            // 
            this.gcPrimaryKey.Caption = "Primary Key";
            this.gcPrimaryKey.FieldName = "PrimaryKey";
            this.gcPrimaryKey.MinWidth = 37;
            this.gcPrimaryKey.Name = "gcPrimaryKey";
            this.gcPrimaryKey.Visible = true;
            this.gcPrimaryKey.VisibleIndex = 2;
            this.gcPrimaryKey.Width = 137;
            // 
            // tclGrid
            // 
            this.tclGrid.Rounded = true;
            this.tclGrid.ToolTipType = DevExpress.Utils.ToolTipType.SuperTip;
            // 
            // cmdAddAll
            // 
            this.cmdAddAll.Location = new System.Drawing.Point(18, 391);
            this.cmdAddAll.Margin = new System.Windows.Forms.Padding(6);
            this.cmdAddAll.Name = "cmdAddAll";
            this.cmdAddAll.Size = new System.Drawing.Size(138, 42);
            this.cmdAddAll.TabIndex = 4;
            this.cmdAddAll.Text = "Add all";
            this.tclGrid.SetTitle(this.cmdAddAll, "Add all");
            this.tclGrid.SetToolTip(this.cmdAddAll, "Add all possible fields");
            this.cmdAddAll.Click += new System.EventHandler(this.cmdAddAll_Click);
            // 
            // cmdClear
            // 
            this.cmdClear.Location = new System.Drawing.Point(18, 336);
            this.cmdClear.Margin = new System.Windows.Forms.Padding(6);
            this.cmdClear.Name = "cmdClear";
            this.cmdClear.Size = new System.Drawing.Size(138, 42);
            this.cmdClear.TabIndex = 3;
            this.cmdClear.Text = "Reset";
            this.tclGrid.SetTitle(this.cmdClear, "Reset");
            this.tclGrid.SetToolTip(this.cmdClear, "Reset to only default fields");
            this.cmdClear.Click += new System.EventHandler(this.cmdClear_Click);
            // 
            // chkSaveSelectedOnly
            // 
            this.chkSaveSelectedOnly.AutoSize = true;
            this.chkSaveSelectedOnly.Location = new System.Drawing.Point(13, 6);
            this.chkSaveSelectedOnly.Margin = new System.Windows.Forms.Padding(6);
            this.chkSaveSelectedOnly.Name = "chkSaveSelectedOnly";
            this.chkSaveSelectedOnly.Size = new System.Drawing.Size(203, 29);
            this.chkSaveSelectedOnly.TabIndex = 8;
            this.chkSaveSelectedOnly.Text = "Save selected only";
            this.tclGrid.SetTitle(this.chkSaveSelectedOnly, "Save selected only");
            this.tclGrid.SetToolTip(this.chkSaveSelectedOnly, "Save only records with selected geometries");
            this.chkSaveSelectedOnly.UseVisualStyleBackColor = true;
            this.chkSaveSelectedOnly.CheckedChanged += new System.EventHandler(this.chkSaveSelectedOnly_CheckedChanged);
            // 
            // chkSaveVisibleOnly
            // 
            this.chkSaveVisibleOnly.AutoSize = true;
            this.chkSaveVisibleOnly.Location = new System.Drawing.Point(13, 50);
            this.chkSaveVisibleOnly.Margin = new System.Windows.Forms.Padding(6);
            this.chkSaveVisibleOnly.Name = "chkSaveVisibleOnly";
            this.chkSaveVisibleOnly.Size = new System.Drawing.Size(184, 29);
            this.chkSaveVisibleOnly.TabIndex = 7;
            this.chkSaveVisibleOnly.Text = "Save visible only";
            this.tclGrid.SetTitle(this.chkSaveVisibleOnly, "Save visible only");
            this.tclGrid.SetToolTip(this.chkSaveVisibleOnly, "Save only records with visible geometries");
            this.chkSaveVisibleOnly.UseVisualStyleBackColor = true;
            this.chkSaveVisibleOnly.CheckedChanged += new System.EventHandler(this.chkSaveVisibleOnly_CheckedChanged);
            // 
            // cmdDelete
            // 
            this.cmdDelete.Location = new System.Drawing.Point(15, 170);
            this.cmdDelete.Margin = new System.Windows.Forms.Padding(6);
            this.cmdDelete.Name = "cmdDelete";
            this.cmdDelete.Size = new System.Drawing.Size(138, 42);
            this.cmdDelete.TabIndex = 0;
            this.cmdDelete.Text = "Delete";
            this.tclGrid.SetTitle(this.cmdDelete, "Delete");
            this.tclGrid.SetToolTip(this.cmdDelete, "Delete column");
            this.cmdDelete.Click += new System.EventHandler(this.cmdDelete_Click);
            // 
            // chkUpdateLayer
            // 
            this.chkUpdateLayer.AutoSize = true;
            this.chkUpdateLayer.Location = new System.Drawing.Point(13, 92);
            this.chkUpdateLayer.Margin = new System.Windows.Forms.Padding(6);
            this.chkUpdateLayer.Name = "chkUpdateLayer";
            this.chkUpdateLayer.Size = new System.Drawing.Size(148, 29);
            this.chkUpdateLayer.TabIndex = 9;
            this.chkUpdateLayer.Text = "Update layer";
            this.tclGrid.SetTitle(this.chkUpdateLayer, "Update layer");
            this.tclGrid.SetToolTip(this.chkUpdateLayer, "Checking this causes the current layer to be updated to point to this file");
            this.chkUpdateLayer.UseVisualStyleBackColor = true;
            this.chkUpdateLayer.CheckedChanged += new System.EventHandler(this.chkUpdateLayer_CheckedChanged);
            // 
            // pnlRight
            // 
            this.pnlRight.Controls.Add(this.chkUpdateLayer);
            this.pnlRight.Controls.Add(this.chkSaveSelectedOnly);
            this.pnlRight.Controls.Add(this.chkSaveVisibleOnly);
            this.pnlRight.Controls.Add(this.cmdAddAll);
            this.pnlRight.Controls.Add(this.cmdClear);
            this.pnlRight.Controls.Add(this.cmdDown);
            this.pnlRight.Controls.Add(this.cmdUp);
            this.pnlRight.Controls.Add(this.cmdDelete);
            this.pnlRight.Dock = System.Windows.Forms.DockStyle.Right;
            this.pnlRight.Location = new System.Drawing.Point(1199, 0);
            this.pnlRight.Margin = new System.Windows.Forms.Padding(6);
            this.pnlRight.Name = "pnlRight";
            this.pnlRight.Size = new System.Drawing.Size(259, 632);
            this.pnlRight.TabIndex = 1;
            // 
            // cmdDown
            // 
            this.cmdDown.Location = new System.Drawing.Point(17, 281);
            this.cmdDown.Margin = new System.Windows.Forms.Padding(6);
            this.cmdDown.Name = "cmdDown";
            this.cmdDown.Size = new System.Drawing.Size(138, 42);
            this.cmdDown.TabIndex = 2;
            this.cmdDown.Text = "Down";
            this.cmdDown.Click += new System.EventHandler(this.cmdDown_Click);
            // 
            // cmdUp
            // 
            this.cmdUp.Location = new System.Drawing.Point(17, 225);
            this.cmdUp.Margin = new System.Windows.Forms.Padding(6);
            this.cmdUp.Name = "cmdUp";
            this.cmdUp.Size = new System.Drawing.Size(138, 42);
            this.cmdUp.TabIndex = 1;
            this.cmdUp.Text = "Up";
            this.cmdUp.Click += new System.EventHandler(this.cmdUp_Click);
            // 
            // ucColumnMap
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(11F, 24F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gcColumns);
            this.Controls.Add(this.pnlRight);
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "ucColumnMap";
            this.Size = new System.Drawing.Size(1458, 632);
            ((System.ComponentModel.ISupportInitialize)(this.gcColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repCbSource)).EndInit();
            this.pnlRight.ResumeLayout(false);
            this.pnlRight.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private DevExpress.XtraGrid.GridControl gcColumns;
        private DevExpress.XtraGrid.Views.Grid.GridView gvColumns;
        private DevExpress.XtraGrid.Columns.GridColumn gcSource;
        private DevExpress.XtraGrid.Columns.GridColumn gcTarget;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox repCbSource;
        private System.Windows.Forms.Panel pnlRight;
        private DevExpress.XtraEditors.SimpleButton cmdAddAll;
        private DevExpress.XtraEditors.SimpleButton cmdClear;
        private DevExpress.XtraEditors.SimpleButton cmdDown;
        private DevExpress.XtraEditors.SimpleButton cmdUp;
        private DevExpress.XtraEditors.SimpleButton cmdDelete;
        private DevExpress.Utils.ToolTipController tclGrid;
        private DevExpress.XtraGrid.Columns.GridColumn gcPrimaryKey;
        private System.Windows.Forms.CheckBox chkSaveSelectedOnly;
        private System.Windows.Forms.CheckBox chkSaveVisibleOnly;
        private System.Windows.Forms.CheckBox chkUpdateLayer;
    }
}
