namespace BrireLix.Spatial.Controls
{
    partial class frmDistanceCluster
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDistanceCluster));
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.ttMain = new System.Windows.Forms.ToolTip(this.components);
            this.btnAddClusterField = new DevExpress.XtraEditors.SimpleButton();
            this.cbClusterCategory = new System.Windows.Forms.ComboBox();
            this.label2 = new System.Windows.Forms.Label();
            this.cbField = new System.Windows.Forms.ComboBox();
            this.ctxFieldGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.ctxClusterDisplay = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.changeClusterToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.btnRemoveFromCluster = new System.Windows.Forms.ToolStripMenuItem();
            this.clearClustersToolStripItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.panSelectedToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.selectInGraphicsToolstripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unSelectInGraphicsToolstripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.chkSelected = new System.Windows.Forms.CheckBox();
            this.chkVisible = new System.Windows.Forms.CheckBox();
            this.label4 = new System.Windows.Forms.Label();
            this.numMaxDistance = new System.Windows.Forms.NumericUpDown();
            this.cmdCompute = new DevExpress.XtraEditors.SimpleButton();
            this.cmdClearClusterValues = new DevExpress.XtraEditors.SimpleButton();
            this.stsStripMain = new System.Windows.Forms.StatusStrip();
            this.stsLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.label7 = new System.Windows.Forms.Label();
            this.cbLayer = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.ctxFieldGrid.SuspendLayout();
            this.ctxClusterDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxDistance)).BeginInit();
            this.stsStripMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(10, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(36, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Layer:";
            // 
            // btnAddClusterField
            // 
            this.btnAddClusterField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddClusterField.Location = new System.Drawing.Point(443, 32);
            this.btnAddClusterField.Name = "btnAddClusterField";
            this.btnAddClusterField.Size = new System.Drawing.Size(95, 23);
            this.btnAddClusterField.TabIndex = 4;
            this.btnAddClusterField.Text = "New cluster field";
            this.ttMain.SetToolTip(this.btnAddClusterField, "Click here to add an extra field in your data to store the cluster values in.");
            this.btnAddClusterField.Click += new System.EventHandler(this.btnAddClusterField_Click);
            // 
            // cbClusterCategory
            // 
            this.cbClusterCategory.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbClusterCategory.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbClusterCategory.FormattingEnabled = true;
            this.cbClusterCategory.Location = new System.Drawing.Point(133, 91);
            this.cbClusterCategory.Name = "cbClusterCategory";
            this.cbClusterCategory.Size = new System.Drawing.Size(298, 21);
            this.cbClusterCategory.TabIndex = 9;
            this.ttMain.SetToolTip(this.cbClusterCategory, "Cluster within values in this field. Ensures that all items in a cluster have the same category");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(10, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(67, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Cluster Field:";
            // 
            // cbField
            // 
            this.cbField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbField.FormattingEnabled = true;
            this.cbField.Location = new System.Drawing.Point(133, 34);
            this.cbField.Name = "cbField";
            this.cbField.Size = new System.Drawing.Size(298, 21);
            this.cbField.TabIndex = 3;
            // 
            // ctxFieldGrid
            // 
            this.ctxFieldGrid.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctxFieldGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.ctxFieldGrid.Name = "ctxFieldGrid";
            this.ctxFieldGrid.Size = new System.Drawing.Size(124, 42);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.smallfail;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(123, 38);
            this.deleteToolStripMenuItem.Text = "Delete";
            // 
            // ctxClusterDisplay
            // 
            this.ctxClusterDisplay.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctxClusterDisplay.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.changeClusterToolStripMenuItem,
            this.btnRemoveFromCluster,
            this.clearClustersToolStripItem,
            this.toolStripSeparator1,
            this.zoomSelectedToolStripMenuItem,
            this.panSelectedToolStripMenuItem,
            this.toolStripSeparator2,
            this.selectInGraphicsToolstripMenuItem,
            this.unSelectInGraphicsToolstripMenuItem});
            this.ctxClusterDisplay.Name = "ctxFieldGrid";
            this.ctxClusterDisplay.Size = new System.Drawing.Size(201, 282);
            // 
            // changeClusterToolStripMenuItem
            // 
            this.changeClusterToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("changeClusterToolStripMenuItem.Image")));
            this.changeClusterToolStripMenuItem.Name = "changeClusterToolStripMenuItem";
            this.changeClusterToolStripMenuItem.Size = new System.Drawing.Size(200, 38);
            this.changeClusterToolStripMenuItem.Text = "Change cluster";
            // 
            // btnRemoveFromCluster
            // 
            this.btnRemoveFromCluster.Image = global::BrireLix.Spatial.Controls.Properties.Resources.smallfail;
            this.btnRemoveFromCluster.Name = "btnRemoveFromCluster";
            this.btnRemoveFromCluster.Size = new System.Drawing.Size(200, 38);
            this.btnRemoveFromCluster.Text = "Remove from cluster";
            // 
            // clearClustersToolStripItem
            // 
            this.clearClustersToolStripItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Close_16x16;
            this.clearClustersToolStripItem.Name = "clearClustersToolStripItem";
            this.clearClustersToolStripItem.Size = new System.Drawing.Size(200, 38);
            this.clearClustersToolStripItem.Text = "Clear Clusters";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(197, 6);
            // 
            // zoomSelectedToolStripMenuItem
            // 
            this.zoomSelectedToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Zoom;
            this.zoomSelectedToolStripMenuItem.Name = "zoomSelectedToolStripMenuItem";
            this.zoomSelectedToolStripMenuItem.Size = new System.Drawing.Size(200, 38);
            this.zoomSelectedToolStripMenuItem.Text = "Zoom Selected";
            // 
            // panSelectedToolStripMenuItem
            // 
            this.panSelectedToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.pMove;
            this.panSelectedToolStripMenuItem.Name = "panSelectedToolStripMenuItem";
            this.panSelectedToolStripMenuItem.Size = new System.Drawing.Size(200, 38);
            this.panSelectedToolStripMenuItem.Text = "Pan Selected";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(197, 6);
            // 
            // selectInGraphicsToolstripMenuItem
            // 
            this.selectInGraphicsToolstripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.NewReportWizard;
            this.selectInGraphicsToolstripMenuItem.Name = "selectInGraphicsToolstripMenuItem";
            this.selectInGraphicsToolstripMenuItem.Size = new System.Drawing.Size(200, 38);
            this.selectInGraphicsToolstripMenuItem.Text = "Select in graphics";
            // 
            // unSelectInGraphicsToolstripMenuItem
            // 
            this.unSelectInGraphicsToolstripMenuItem.Name = "unSelectInGraphicsToolstripMenuItem";
            this.unSelectInGraphicsToolstripMenuItem.Size = new System.Drawing.Size(200, 38);
            this.unSelectInGraphicsToolstripMenuItem.Text = "Unselect in graphics";
            // 
            // chkSelected
            // 
            this.chkSelected.AutoSize = true;
            this.chkSelected.Location = new System.Drawing.Point(14, 61);
            this.chkSelected.Name = "chkSelected";
            this.chkSelected.Size = new System.Drawing.Size(90, 17);
            this.chkSelected.TabIndex = 5;
            this.chkSelected.Tag = "";
            this.chkSelected.Text = "Selected only";
            this.chkSelected.UseVisualStyleBackColor = true;
            // 
            // chkVisible
            // 
            this.chkVisible.AutoSize = true;
            this.chkVisible.Location = new System.Drawing.Point(133, 61);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.Size = new System.Drawing.Size(78, 17);
            this.chkVisible.TabIndex = 6;
            this.chkVisible.Text = "Visible only";
            this.chkVisible.UseVisualStyleBackColor = true;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(11, 125);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(116, 13);
            this.label4.TabIndex = 15;
            this.label4.Text = "Maximum Distance (m):";
            // 
            // numMaxDistance
            // 
            this.numMaxDistance.DecimalPlaces = 1;
            this.numMaxDistance.Location = new System.Drawing.Point(133, 123);
            this.numMaxDistance.Maximum = new decimal(new int[] {
            276447231,
            23283,
            0,
            0});
            this.numMaxDistance.Minimum = new decimal(new int[] {
            1316134911,
            2328,
            0,
            -2147483648});
            this.numMaxDistance.Name = "numMaxDistance";
            this.numMaxDistance.Size = new System.Drawing.Size(65, 20);
            this.numMaxDistance.TabIndex = 16;
            // 
            // cmdCompute
            // 
            this.cmdCompute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCompute.Location = new System.Drawing.Point(461, 180);
            this.cmdCompute.Name = "cmdCompute";
            this.cmdCompute.Size = new System.Drawing.Size(75, 29);
            this.cmdCompute.TabIndex = 19;
            this.cmdCompute.Text = "Compute";
            this.cmdCompute.Click += new System.EventHandler(this.cmdCompute_Click);
            // 
            // cmdClearClusterValues
            // 
            this.cmdClearClusterValues.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClearClusterValues.Location = new System.Drawing.Point(431, 61);
            this.cmdClearClusterValues.Name = "cmdClearClusterValues";
            this.cmdClearClusterValues.Size = new System.Drawing.Size(107, 23);
            this.cmdClearClusterValues.TabIndex = 7;
            this.cmdClearClusterValues.Text = "Clear cluster values";
            this.cmdClearClusterValues.Click += new System.EventHandler(this.cmdClearClusterValues_Click);
            // 
            // stsStripMain
            // 
            this.stsStripMain.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.stsStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stsLabel});
            this.stsStripMain.Location = new System.Drawing.Point(0, 209);
            this.stsStripMain.Name = "stsStripMain";
            this.stsStripMain.Size = new System.Drawing.Size(543, 22);
            this.stsStripMain.TabIndex = 20;
            // 
            // stsLabel
            // 
            this.stsLabel.Name = "stsLabel";
            this.stsLabel.Size = new System.Drawing.Size(39, 17);
            this.stsLabel.Text = "Ready";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(10, 94);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(87, 13);
            this.label7.TabIndex = 8;
            this.label7.Text = "Cluster Category:";
            // 
            // cbLayer
            // 
            this.cbLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbLayer.ExcludeBackground = true;
            this.cbLayer.Location = new System.Drawing.Point(133, 7);
            this.cbLayer.Manager = null;
            this.cbLayer.Margin = new System.Windows.Forms.Padding(6);
            this.cbLayer.Name = "cbLayer";
            this.cbLayer.OnlyWithData = true;
            this.cbLayer.SelectedLayer = null;
            this.cbLayer.Size = new System.Drawing.Size(298, 21);
            this.cbLayer.TabIndex = 1;
            this.cbLayer.SelectedLayerChanged += new System.EventHandler(this.cbLayer_SelectedIndexChanged);
            // 
            // frmDistanceCluster
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(543, 231);
            this.Controls.Add(this.cbClusterCategory);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.stsStripMain);
            this.Controls.Add(this.cmdClearClusterValues);
            this.Controls.Add(this.cmdCompute);
            this.Controls.Add(this.numMaxDistance);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.chkVisible);
            this.Controls.Add(this.chkSelected);
            this.Controls.Add(this.cbLayer);
            this.Controls.Add(this.btnAddClusterField);
            this.Controls.Add(this.cbField);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximumSize = new System.Drawing.Size(595, 435);
            this.MinimumSize = new System.Drawing.Size(352, 270);
            this.Name = "frmDistanceCluster";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Distance cluster";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmDistanceCluster_FormClosing);
            this.Load += new System.EventHandler(this.frmDistanceCluster_Load);
            this.ctxFieldGrid.ResumeLayout(false);
            this.ctxClusterDisplay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numMaxDistance)).EndInit();
            this.stsStripMain.ResumeLayout(false);
            this.stsStripMain.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ToolTip ttMain;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox cbField;
        private System.Windows.Forms.ContextMenuStrip ctxFieldGrid;
        private System.Windows.Forms.ToolStripMenuItem deleteToolStripMenuItem;
        private System.Windows.Forms.ContextMenuStrip ctxClusterDisplay;
        private System.Windows.Forms.ToolStripMenuItem btnRemoveFromCluster;
        private System.Windows.Forms.ToolStripMenuItem changeClusterToolStripMenuItem;
        private DevExpress.XtraEditors.SimpleButton btnAddClusterField;
        private System.Windows.Forms.ToolStripMenuItem zoomSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem panSelectedToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectInGraphicsToolstripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unSelectInGraphicsToolstripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem clearClustersToolStripItem;
        private BrireLix.Spatial.Controls.UserControls.ucLayerChoices cbLayer;
        private System.Windows.Forms.CheckBox chkSelected;
        private System.Windows.Forms.CheckBox chkVisible;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numMaxDistance;
        private DevExpress.XtraEditors.SimpleButton cmdCompute;
        private DevExpress.XtraEditors.SimpleButton cmdClearClusterValues;
        private System.Windows.Forms.StatusStrip stsStripMain;
        private System.Windows.Forms.ToolStripStatusLabel stsLabel;
        private System.Windows.Forms.ComboBox cbClusterCategory;
        private System.Windows.Forms.Label label7;
    }
}
