namespace BrireLix.Spatial.Controls.LayerLoaders
{
    partial class NullLayerLoaderUICtl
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
            this.ctlDataColumns = new ucDataTableColumns();
            this.chkAllowEdits = new System.Windows.Forms.CheckBox();
            this.cbDefaultColumnSets = new System.Windows.Forms.ComboBox();
            this.cmdCreateDef = new DevExpress.XtraEditors.SimpleButton();
            this.tabMain = new DevExpress.XtraTab.XtraTabControl();
            this.tpColumns = new DevExpress.XtraTab.XtraTabPage();
            this.tpInitialization = new DevExpress.XtraTab.XtraTabPage();
            this.chkVisibleOnly = new System.Windows.Forms.CheckBox();
            this.gbExpression = new System.Windows.Forms.GroupBox();
            this.txtExpression = new Veldevik.Editor.SyntaxEdit(this.components);
            this.ddSetColumn = new DevExpress.XtraEditors.DropDownButton();
            this.cmdCheckExpression = new DevExpress.XtraEditors.SimpleButton();
            this.ddOperator = new DevExpress.XtraEditors.DropDownButton();
            this.ddColumns = new DevExpress.XtraEditors.DropDownButton();
            this.label1 = new System.Windows.Forms.Label();
            this.ctlLayer = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.cmdGeoColumns = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).BeginInit();
            this.tabMain.SuspendLayout();
            this.tpColumns.SuspendLayout();
            this.tpInitialization.SuspendLayout();
            this.gbExpression.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctlDataColumns
            // 
            this.ctlDataColumns.AllowEdits = false;
            this.ctlDataColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlDataColumns.Location = new System.Drawing.Point(37, 86);
            this.ctlDataColumns.Margin = new System.Windows.Forms.Padding(16, 14, 16, 14);
            this.ctlDataColumns.Name = "ctlDataColumns";
            this.ctlDataColumns.Size = new System.Drawing.Size(1422, 673);
            this.ctlDataColumns.TabIndex = 0;
            this.ctlDataColumns.Changed += new System.EventHandler(this.ctlDataColumns_Changed);
            // 
            // chkAllowEdits
            // 
            this.chkAllowEdits.AutoSize = true;
            this.chkAllowEdits.Location = new System.Drawing.Point(64, 33);
            this.chkAllowEdits.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.chkAllowEdits.Name = "chkAllowEdits";
            this.chkAllowEdits.Size = new System.Drawing.Size(211, 38);
            this.chkAllowEdits.TabIndex = 1;
            this.chkAllowEdits.Text = "Edit columns";
            this.chkAllowEdits.UseVisualStyleBackColor = true;
            this.chkAllowEdits.CheckedChanged += new System.EventHandler(this.chkAllowEdits_CheckedChanged);
            // 
            // cbDefaultColumnSets
            // 
            this.cbDefaultColumnSets.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbDefaultColumnSets.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbDefaultColumnSets.FormattingEnabled = true;
            this.cbDefaultColumnSets.Location = new System.Drawing.Point(309, 26);
            this.cbDefaultColumnSets.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cbDefaultColumnSets.Name = "cbDefaultColumnSets";
            this.cbDefaultColumnSets.Size = new System.Drawing.Size(951, 41);
            this.cbDefaultColumnSets.TabIndex = 2;
            this.cbDefaultColumnSets.Visible = false;
            // 
            // cmdCreateDef
            // 
            this.cmdCreateDef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCreateDef.Location = new System.Drawing.Point(1278, 21);
            this.cmdCreateDef.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmdCreateDef.Name = "cmdCreateDef";
            this.cmdCreateDef.Size = new System.Drawing.Size(179, 55);
            this.cmdCreateDef.TabIndex = 3;
            this.cmdCreateDef.Text = "Create";
            this.cmdCreateDef.Visible = false;
            this.cmdCreateDef.Click += new System.EventHandler(this.cmdCreateDef_Click);
            // 
            // tabMain
            // 
            this.tabMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabMain.Location = new System.Drawing.Point(0, 0);
            this.tabMain.Margin = new System.Windows.Forms.Padding(5);
            this.tabMain.Name = "tabMain";
            this.tabMain.SelectedTabPage = this.tpColumns;
            this.tabMain.Size = new System.Drawing.Size(1489, 928);
            this.tabMain.TabIndex = 4;
            this.tabMain.TabPages.AddRange(new DevExpress.XtraTab.XtraTabPage[] {
            this.tpColumns,
            this.tpInitialization});
            // 
            // tpColumns
            // 
            this.tpColumns.Controls.Add(this.cmdGeoColumns);
            this.tpColumns.Controls.Add(this.ctlDataColumns);
            this.tpColumns.Controls.Add(this.cmdCreateDef);
            this.tpColumns.Controls.Add(this.chkAllowEdits);
            this.tpColumns.Controls.Add(this.cbDefaultColumnSets);
            this.tpColumns.Margin = new System.Windows.Forms.Padding(5);
            this.tpColumns.Name = "tpColumns";
            this.tpColumns.Size = new System.Drawing.Size(1485, 867);
            this.tpColumns.Text = "Columns";
            this.tpColumns.Tooltip = "Setup columns";
            // 
            // tpInitialization
            // 
            this.tpInitialization.Controls.Add(this.chkVisibleOnly);
            this.tpInitialization.Controls.Add(this.gbExpression);
            this.tpInitialization.Controls.Add(this.label1);
            this.tpInitialization.Controls.Add(this.ctlLayer);
            this.tpInitialization.Margin = new System.Windows.Forms.Padding(5);
            this.tpInitialization.Name = "tpInitialization";
            this.tpInitialization.Size = new System.Drawing.Size(1487, 952);
            this.tpInitialization.Text = "Initialization";
            this.tpInitialization.Tooltip = "Specify initialization for layer data if needed";
            // 
            // chkVisibleOnly
            // 
            this.chkVisibleOnly.AutoSize = true;
            this.chkVisibleOnly.Location = new System.Drawing.Point(37, 91);
            this.chkVisibleOnly.Margin = new System.Windows.Forms.Padding(5);
            this.chkVisibleOnly.Name = "chkVisibleOnly";
            this.chkVisibleOnly.Size = new System.Drawing.Size(191, 38);
            this.chkVisibleOnly.TabIndex = 4;
            this.chkVisibleOnly.Text = "Visible only";
            this.chkVisibleOnly.UseVisualStyleBackColor = true;
            // 
            // gbExpression
            // 
            this.gbExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gbExpression.Controls.Add(this.txtExpression);
            this.gbExpression.Controls.Add(this.ddSetColumn);
            this.gbExpression.Controls.Add(this.cmdCheckExpression);
            this.gbExpression.Controls.Add(this.ddOperator);
            this.gbExpression.Controls.Add(this.ddColumns);
            this.gbExpression.Location = new System.Drawing.Point(21, 143);
            this.gbExpression.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.gbExpression.Name = "gbExpression";
            this.gbExpression.Padding = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.gbExpression.Size = new System.Drawing.Size(1445, 799);
            this.gbExpression.TabIndex = 3;
            this.gbExpression.TabStop = false;
            this.gbExpression.Text = "Initial Value Expression";
            // 
            // txtExpression
            // 
            this.txtExpression.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtExpression.BackColor = System.Drawing.SystemColors.Window;
            this.txtExpression.Location = new System.Drawing.Point(17, 123);
            this.txtExpression.Name = "txtExpression";
            this.txtExpression.Size = new System.Drawing.Size(1417, 666);
            this.txtExpression.TabIndex = 5;
            this.txtExpression.Text = "";
            // 
            // ddSetColumn
            // 
            this.ddSetColumn.Location = new System.Drawing.Point(16, 48);
            this.ddSetColumn.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.ddSetColumn.Name = "ddSetColumn";
            this.ddSetColumn.Size = new System.Drawing.Size(360, 55);
            this.ddSetColumn.TabIndex = 4;
            this.ddSetColumn.Text = "Insert set column";
            // 
            // cmdCheckExpression
            // 
            this.cmdCheckExpression.Location = new System.Drawing.Point(1173, 48);
            this.cmdCheckExpression.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmdCheckExpression.Name = "cmdCheckExpression";
            this.cmdCheckExpression.Size = new System.Drawing.Size(200, 55);
            this.cmdCheckExpression.TabIndex = 2;
            this.cmdCheckExpression.Text = "Check";
            this.cmdCheckExpression.Click += new System.EventHandler(this.cmdCheckExpression_Click);
            // 
            // ddOperator
            // 
            this.ddOperator.Location = new System.Drawing.Point(797, 48);
            this.ddOperator.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.ddOperator.Name = "ddOperator";
            this.ddOperator.Size = new System.Drawing.Size(360, 55);
            this.ddOperator.TabIndex = 1;
            this.ddOperator.Text = "Insert Calculation";
            // 
            // ddColumns
            // 
            this.ddColumns.Location = new System.Drawing.Point(421, 48);
            this.ddColumns.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.ddColumns.Name = "ddColumns";
            this.ddColumns.Size = new System.Drawing.Size(360, 55);
            this.ddColumns.TabIndex = 0;
            this.ddColumns.Text = "Insert Column Access";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(32, 24);
            this.label1.Margin = new System.Windows.Forms.Padding(5, 0, 5, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(259, 34);
            this.label1.TabIndex = 1;
            this.label1.Text = "Layer to copy from:";
            // 
            // ctlLayer
            // 
            this.ctlLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ctlLayer.ExcludeBackground = true;
            this.ctlLayer.Location = new System.Drawing.Point(344, 24);
            this.ctlLayer.Manager = null;
            this.ctlLayer.Margin = new System.Windows.Forms.Padding(21, 17, 21, 17);
            this.ctlLayer.Name = "ctlLayer";
            this.ctlLayer.OnlyWithData = true;
            this.ctlLayer.SelectedLayer = null;
            this.ctlLayer.Size = new System.Drawing.Size(1123, 50);
            this.ctlLayer.TabIndex = 0;
            this.ctlLayer.SelectedLayerChanged += new System.EventHandler(this.ctlLayer_SelectedLayerChanged);
            // 
            // cmdGeoColumns
            // 
            this.cmdGeoColumns.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdGeoColumns.Location = new System.Drawing.Point(1144, 780);
            this.cmdGeoColumns.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.cmdGeoColumns.Name = "cmdGeoColumns";
            this.cmdGeoColumns.Size = new System.Drawing.Size(315, 55);
            this.cmdGeoColumns.TabIndex = 27;
            this.cmdGeoColumns.Text = "Geometry Extraction";
            this.cmdGeoColumns.Click += new System.EventHandler(this.cmdGeoColumns_Click);
            // 
            // NullLayerLoaderUICtl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(16F, 31F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.tabMain);
            this.Margin = new System.Windows.Forms.Padding(8, 7, 8, 7);
            this.Name = "NullLayerLoaderUICtl";
            this.Size = new System.Drawing.Size(1489, 928);
            this.Load += new System.EventHandler(this.NullLayerLoaderUICtl_Load);
            ((System.ComponentModel.ISupportInitialize)(this.tabMain)).EndInit();
            this.tabMain.ResumeLayout(false);
            this.tpColumns.ResumeLayout(false);
            this.tpColumns.PerformLayout();
            this.tpInitialization.ResumeLayout(false);
            this.tpInitialization.PerformLayout();
            this.gbExpression.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        private ucDataTableColumns ctlDataColumns;
        private System.Windows.Forms.CheckBox chkAllowEdits;
        private System.Windows.Forms.ComboBox cbDefaultColumnSets;
        private DevExpress.XtraEditors.SimpleButton cmdCreateDef;
        private DevExpress.XtraTab.XtraTabControl tabMain;
        private DevExpress.XtraTab.XtraTabPage tpColumns;
        private DevExpress.XtraTab.XtraTabPage tpInitialization;
        private System.Windows.Forms.Label label1;
        private BrireLix.Spatial.Controls.UserControls.ucLayerChoices ctlLayer;
        private System.Windows.Forms.GroupBox gbExpression;
        private DevExpress.XtraEditors.SimpleButton cmdCheckExpression;
        private DevExpress.XtraEditors.DropDownButton ddOperator;
        private DevExpress.XtraEditors.DropDownButton ddColumns;
        private DevExpress.XtraEditors.DropDownButton ddSetColumn;
        private System.Windows.Forms.CheckBox chkVisibleOnly;
        private Veldevik.Editor.SyntaxEdit txtExpression;
        private DevExpress.XtraEditors.SimpleButton cmdGeoColumns;
    }
}
