using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using BrireLix.Spatial.Controls.UserControls;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace BrireLix.Spatial.Controls
{
    public partial class frmAutoCluster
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmAutoCluster));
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
            this.cbAggregationField = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.cbAggregation = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.numAggLimit = new System.Windows.Forms.NumericUpDown();
            this.cmdCompute = new DevExpress.XtraEditors.SimpleButton();
            this.cmdClearClusterValues = new DevExpress.XtraEditors.SimpleButton();
            this.stsStripMain = new System.Windows.Forms.StatusStrip();
            this.stsLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.numAggTotal = new System.Windows.Forms.NumericUpDown();
            this.label5 = new System.Windows.Forms.Label();
            this.numAproxClusters = new System.Windows.Forms.NumericUpDown();
            this.label6 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.tabClusterType = new System.Windows.Forms.TabControl();
            this.tpRectangular = new System.Windows.Forms.TabPage();
            this.tpRadial = new System.Windows.Forms.TabPage();
            this.label8 = new System.Windows.Forms.Label();
            this.txtCenterPoint = new System.Windows.Forms.TextBox();
            this.chkPickCenter = new System.Windows.Forms.CheckBox();
            this.label9 = new System.Windows.Forms.Label();
            this.cbLayer = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.ctxFieldGrid.SuspendLayout();
            this.ctxClusterDisplay.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAggLimit)).BeginInit();
            this.stsStripMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAggTotal)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAproxClusters)).BeginInit();
            this.tabClusterType.SuspendLayout();
            this.tpRadial.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(20, 19);
            this.label1.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(72, 25);
            this.label1.TabIndex = 0;
            this.label1.Text = "Layer:";
            // 
            // btnAddClusterField
            // 
            this.btnAddClusterField.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnAddClusterField.Location = new System.Drawing.Point(691, 62);
            this.btnAddClusterField.Margin = new System.Windows.Forms.Padding(6);
            this.btnAddClusterField.Name = "btnAddClusterField";
            this.btnAddClusterField.Size = new System.Drawing.Size(190, 44);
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
            this.cbClusterCategory.Location = new System.Drawing.Point(220, 175);
            this.cbClusterCategory.Margin = new System.Windows.Forms.Padding(6);
            this.cbClusterCategory.Name = "cbClusterCategory";
            this.cbClusterCategory.Size = new System.Drawing.Size(443, 33);
            this.cbClusterCategory.TabIndex = 9;
            this.ttMain.SetToolTip(this.cbClusterCategory, "Cluster within values in this field. Ensures that all items in a cluster have the" +
        " same category");
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(20, 71);
            this.label2.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(139, 25);
            this.label2.TabIndex = 2;
            this.label2.Text = "Cluster Field:";
            // 
            // cbField
            // 
            this.cbField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbField.FormattingEnabled = true;
            this.cbField.Location = new System.Drawing.Point(220, 65);
            this.cbField.Margin = new System.Windows.Forms.Padding(6);
            this.cbField.Name = "cbField";
            this.cbField.Size = new System.Drawing.Size(443, 33);
            this.cbField.TabIndex = 3;
            this.cbField.SelectedIndexChanged += new System.EventHandler(this.cbField_SelectedIndexChanged);
            // 
            // ctxFieldGrid
            // 
            this.ctxFieldGrid.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.ctxFieldGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.ctxFieldGrid.Name = "ctxFieldGrid";
            this.ctxFieldGrid.Size = new System.Drawing.Size(177, 42);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.smallfail;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new System.Drawing.Size(176, 38);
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
            this.ctxClusterDisplay.Size = new System.Drawing.Size(328, 282);
            // 
            // changeClusterToolStripMenuItem
            // 
            this.changeClusterToolStripMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("changeClusterToolStripMenuItem.Image")));
            this.changeClusterToolStripMenuItem.Name = "changeClusterToolStripMenuItem";
            this.changeClusterToolStripMenuItem.Size = new System.Drawing.Size(327, 38);
            this.changeClusterToolStripMenuItem.Text = "Change cluster";
            // 
            // btnRemoveFromCluster
            // 
            this.btnRemoveFromCluster.Image = global::BrireLix.Spatial.Controls.Properties.Resources.smallfail;
            this.btnRemoveFromCluster.Name = "btnRemoveFromCluster";
            this.btnRemoveFromCluster.Size = new System.Drawing.Size(327, 38);
            this.btnRemoveFromCluster.Text = "Remove from cluster";
            // 
            // clearClustersToolStripItem
            // 
            this.clearClustersToolStripItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Close_16x16;
            this.clearClustersToolStripItem.Name = "clearClustersToolStripItem";
            this.clearClustersToolStripItem.Size = new System.Drawing.Size(327, 38);
            this.clearClustersToolStripItem.Text = "Clear Clusters";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(324, 6);
            // 
            // zoomSelectedToolStripMenuItem
            // 
            this.zoomSelectedToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.Zoom;
            this.zoomSelectedToolStripMenuItem.Name = "zoomSelectedToolStripMenuItem";
            this.zoomSelectedToolStripMenuItem.Size = new System.Drawing.Size(327, 38);
            this.zoomSelectedToolStripMenuItem.Text = "Zoom Selected";
            // 
            // panSelectedToolStripMenuItem
            // 
            this.panSelectedToolStripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.pMove;
            this.panSelectedToolStripMenuItem.Name = "panSelectedToolStripMenuItem";
            this.panSelectedToolStripMenuItem.Size = new System.Drawing.Size(327, 38);
            this.panSelectedToolStripMenuItem.Text = "Pan Selected";
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(324, 6);
            // 
            // selectInGraphicsToolstripMenuItem
            // 
            this.selectInGraphicsToolstripMenuItem.Image = global::BrireLix.Spatial.Controls.Properties.Resources.NewReportWizard;
            this.selectInGraphicsToolstripMenuItem.Name = "selectInGraphicsToolstripMenuItem";
            this.selectInGraphicsToolstripMenuItem.Size = new System.Drawing.Size(327, 38);
            this.selectInGraphicsToolstripMenuItem.Text = "Select in graphics";
            // 
            // unSelectInGraphicsToolstripMenuItem
            // 
            this.unSelectInGraphicsToolstripMenuItem.Name = "unSelectInGraphicsToolstripMenuItem";
            this.unSelectInGraphicsToolstripMenuItem.Size = new System.Drawing.Size(327, 38);
            this.unSelectInGraphicsToolstripMenuItem.Text = "Unselect in graphics";
            // 
            // chkSelected
            // 
            this.chkSelected.AutoSize = true;
            this.chkSelected.Location = new System.Drawing.Point(28, 117);
            this.chkSelected.Margin = new System.Windows.Forms.Padding(6);
            this.chkSelected.Name = "chkSelected";
            this.chkSelected.Size = new System.Drawing.Size(174, 29);
            this.chkSelected.TabIndex = 5;
            this.chkSelected.Tag = "";
            this.chkSelected.Text = "Selected only";
            this.chkSelected.UseVisualStyleBackColor = true;
            this.chkSelected.CheckedChanged += new System.EventHandler(this.chkSelected_CheckedChanged);
            // 
            // chkVisible
            // 
            this.chkVisible.AutoSize = true;
            this.chkVisible.Location = new System.Drawing.Point(220, 117);
            this.chkVisible.Margin = new System.Windows.Forms.Padding(6);
            this.chkVisible.Name = "chkVisible";
            this.chkVisible.Size = new System.Drawing.Size(154, 29);
            this.chkVisible.TabIndex = 6;
            this.chkVisible.Text = "Visible only";
            this.chkVisible.UseVisualStyleBackColor = true;
            this.chkVisible.CheckedChanged += new System.EventHandler(this.chkVisible_CheckedChanged);
            // 
            // cbAggregationField
            // 
            this.cbAggregationField.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAggregationField.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAggregationField.FormattingEnabled = true;
            this.cbAggregationField.Location = new System.Drawing.Point(220, 227);
            this.cbAggregationField.Margin = new System.Windows.Forms.Padding(6);
            this.cbAggregationField.Name = "cbAggregationField";
            this.cbAggregationField.Size = new System.Drawing.Size(443, 33);
            this.cbAggregationField.TabIndex = 11;
            this.cbAggregationField.SelectedIndexChanged += new System.EventHandler(this.cbAggregationField_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(20, 233);
            this.label3.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(180, 25);
            this.label3.TabIndex = 10;
            this.label3.Text = "Aggregation field:";
            // 
            // cbAggregation
            // 
            this.cbAggregation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cbAggregation.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAggregation.FormattingEnabled = true;
            this.cbAggregation.Items.AddRange(new object[] {
            "Sum",
            "Count"});
            this.cbAggregation.Location = new System.Drawing.Point(681, 227);
            this.cbAggregation.Margin = new System.Windows.Forms.Padding(6);
            this.cbAggregation.Name = "cbAggregation";
            this.cbAggregation.Size = new System.Drawing.Size(124, 33);
            this.cbAggregation.TabIndex = 12;
            this.cbAggregation.SelectedIndexChanged += new System.EventHandler(this.cbAggregation_SelectedIndexChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(22, 333);
            this.label4.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(185, 25);
            this.label4.TabIndex = 15;
            this.label4.Text = "Aggregation Limit:";
            // 
            // numAggLimit
            // 
            this.numAggLimit.DecimalPlaces = 1;
            this.numAggLimit.Location = new System.Drawing.Point(220, 329);
            this.numAggLimit.Margin = new System.Windows.Forms.Padding(6);
            this.numAggLimit.Maximum = new decimal(new int[] {
            276447231,
            23283,
            0,
            0});
            this.numAggLimit.Minimum = new decimal(new int[] {
            1316134911,
            2328,
            0,
            -2147483648});
            this.numAggLimit.Name = "numAggLimit";
            this.numAggLimit.Size = new System.Drawing.Size(176, 31);
            this.numAggLimit.TabIndex = 16;
            this.numAggLimit.Leave += new System.EventHandler(this.numAggLimit_Leave);
            // 
            // cmdCompute
            // 
            this.cmdCompute.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCompute.Location = new System.Drawing.Point(728, 630);
            this.cmdCompute.Margin = new System.Windows.Forms.Padding(6);
            this.cmdCompute.Name = "cmdCompute";
            this.cmdCompute.Size = new System.Drawing.Size(150, 56);
            this.cmdCompute.TabIndex = 19;
            this.cmdCompute.Text = "Compute";
            this.cmdCompute.Click += new System.EventHandler(this.cmdCompute_Click);
            // 
            // cmdClearClusterValues
            // 
            this.cmdClearClusterValues.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdClearClusterValues.Location = new System.Drawing.Point(669, 117);
            this.cmdClearClusterValues.Margin = new System.Windows.Forms.Padding(6);
            this.cmdClearClusterValues.Name = "cmdClearClusterValues";
            this.cmdClearClusterValues.Size = new System.Drawing.Size(214, 44);
            this.cmdClearClusterValues.TabIndex = 7;
            this.cmdClearClusterValues.Text = "Clear cluster values";
            this.cmdClearClusterValues.Click += new System.EventHandler(this.cmdClearClusterValues_Click);
            // 
            // stsStripMain
            // 
            this.stsStripMain.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.stsStripMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stsLabel});
            this.stsStripMain.Location = new System.Drawing.Point(0, 692);
            this.stsStripMain.Name = "stsStripMain";
            this.stsStripMain.Padding = new System.Windows.Forms.Padding(2, 0, 28, 0);
            this.stsStripMain.Size = new System.Drawing.Size(893, 37);
            this.stsStripMain.TabIndex = 20;
            // 
            // stsLabel
            // 
            this.stsLabel.Name = "stsLabel";
            this.stsLabel.Size = new System.Drawing.Size(79, 32);
            this.stsLabel.Text = "Ready";
            // 
            // numAggTotal
            // 
            this.numAggTotal.DecimalPlaces = 1;
            this.numAggTotal.Increment = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.numAggTotal.Location = new System.Drawing.Point(220, 279);
            this.numAggTotal.Margin = new System.Windows.Forms.Padding(6);
            this.numAggTotal.Maximum = new decimal(new int[] {
            276447231,
            23283,
            0,
            0});
            this.numAggTotal.Minimum = new decimal(new int[] {
            1874919423,
            2328306,
            0,
            -2147483648});
            this.numAggTotal.Name = "numAggTotal";
            this.numAggTotal.ReadOnly = true;
            this.numAggTotal.Size = new System.Drawing.Size(176, 31);
            this.numAggTotal.TabIndex = 14;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(20, 283);
            this.label5.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(188, 25);
            this.label5.TabIndex = 13;
            this.label5.Text = "Aggregation Total:";
            // 
            // numAproxClusters
            // 
            this.numAproxClusters.Location = new System.Drawing.Point(220, 379);
            this.numAproxClusters.Margin = new System.Windows.Forms.Padding(6);
            this.numAproxClusters.Maximum = new decimal(new int[] {
            1215752191,
            23,
            0,
            0});
            this.numAproxClusters.Name = "numAproxClusters";
            this.numAproxClusters.ReadOnly = true;
            this.numAproxClusters.Size = new System.Drawing.Size(156, 31);
            this.numAproxClusters.TabIndex = 18;
            this.numAproxClusters.ThousandsSeparator = true;
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(24, 383);
            this.label6.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(173, 25);
            this.label6.TabIndex = 17;
            this.label6.Text = "Aprox # clusters:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(20, 181);
            this.label7.Margin = new System.Windows.Forms.Padding(6, 0, 6, 0);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(179, 25);
            this.label7.TabIndex = 8;
            this.label7.Text = "Cluster Category:";
            // 
            // tabClusterType
            // 
            this.tabClusterType.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.tabClusterType.Controls.Add(this.tpRectangular);
            this.tabClusterType.Controls.Add(this.tpRadial);
            this.tabClusterType.Location = new System.Drawing.Point(29, 468);
            this.tabClusterType.Name = "tabClusterType";
            this.tabClusterType.SelectedIndex = 0;
            this.tabClusterType.Size = new System.Drawing.Size(854, 153);
            this.tabClusterType.TabIndex = 21;
            // 
            // tpRectangular
            // 
            this.tpRectangular.Location = new System.Drawing.Point(8, 39);
            this.tpRectangular.Name = "tpRectangular";
            this.tpRectangular.Padding = new System.Windows.Forms.Padding(3);
            this.tpRectangular.Size = new System.Drawing.Size(838, 106);
            this.tpRectangular.TabIndex = 0;
            this.tpRectangular.Text = "Rectangular";
            this.tpRectangular.UseVisualStyleBackColor = true;
            // 
            // tpRadial
            // 
            this.tpRadial.Controls.Add(this.chkPickCenter);
            this.tpRadial.Controls.Add(this.txtCenterPoint);
            this.tpRadial.Controls.Add(this.label8);
            this.tpRadial.Location = new System.Drawing.Point(8, 39);
            this.tpRadial.Name = "tpRadial";
            this.tpRadial.Padding = new System.Windows.Forms.Padding(3);
            this.tpRadial.Size = new System.Drawing.Size(838, 106);
            this.tpRadial.TabIndex = 1;
            this.tpRadial.Text = "Radial/Pie";
            this.tpRadial.UseVisualStyleBackColor = true;
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(26, 15);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(135, 25);
            this.label8.TabIndex = 0;
            this.label8.Text = "Center point:";
            // 
            // txtCenterPoint
            // 
            this.txtCenterPoint.Location = new System.Drawing.Point(183, 12);
            this.txtCenterPoint.Name = "txtCenterPoint";
            this.txtCenterPoint.Size = new System.Drawing.Size(346, 31);
            this.txtCenterPoint.TabIndex = 1;
            // 
            // chkPickCenter
            // 
            this.chkPickCenter.AutoSize = true;
            this.chkPickCenter.Location = new System.Drawing.Point(546, 15);
            this.chkPickCenter.Name = "chkPickCenter";
            this.chkPickCenter.Size = new System.Drawing.Size(85, 29);
            this.chkPickCenter.TabIndex = 2;
            this.chkPickCenter.Text = "Pick";
            this.chkPickCenter.UseVisualStyleBackColor = true;
            this.chkPickCenter.CheckedChanged += new System.EventHandler(this.chkPickCenter_CheckedChanged);
            // 
            // label9
            // 
            this.label9.AutoSize = true;
            this.label9.Location = new System.Drawing.Point(23, 432);
            this.label9.Name = "label9";
            this.label9.Size = new System.Drawing.Size(133, 25);
            this.label9.TabIndex = 22;
            this.label9.Text = "Cluster type:";
            // 
            // cbLayer
            // 
            this.cbLayer.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cbLayer.ExcludeBackground = true;
            this.cbLayer.Location = new System.Drawing.Point(220, 13);
            this.cbLayer.Manager = null;
            this.cbLayer.Margin = new System.Windows.Forms.Padding(12);
            this.cbLayer.Name = "cbLayer";
            this.cbLayer.OnlyWithData = true;
            this.cbLayer.SelectedLayer = null;
            this.cbLayer.Size = new System.Drawing.Size(447, 40);
            this.cbLayer.TabIndex = 1;
            this.cbLayer.SelectedLayerChanged += new System.EventHandler(this.cbLayer_SelectedIndexChanged);
            // 
            // frmAutoCluster
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(893, 729);
            this.Controls.Add(this.label9);
            this.Controls.Add(this.tabClusterType);
            this.Controls.Add(this.cbClusterCategory);
            this.Controls.Add(this.label7);
            this.Controls.Add(this.numAproxClusters);
            this.Controls.Add(this.label6);
            this.Controls.Add(this.numAggTotal);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.stsStripMain);
            this.Controls.Add(this.cmdClearClusterValues);
            this.Controls.Add(this.cmdCompute);
            this.Controls.Add(this.numAggLimit);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.cbAggregation);
            this.Controls.Add(this.cbAggregationField);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.chkVisible);
            this.Controls.Add(this.chkSelected);
            this.Controls.Add(this.cbLayer);
            this.Controls.Add(this.btnAddClusterField);
            this.Controls.Add(this.cbField);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Margin = new System.Windows.Forms.Padding(6);
            this.MaximumSize = new System.Drawing.Size(1174, 800);
            this.MinimumSize = new System.Drawing.Size(688, 484);
            this.Name = "frmAutoCluster";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Auto cluster";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmAutoCluster_FormClosing);
            this.Load += new System.EventHandler(this.frmAutoCluster_Load);
            this.ctxFieldGrid.ResumeLayout(false);
            this.ctxClusterDisplay.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numAggLimit)).EndInit();
            this.stsStripMain.ResumeLayout(false);
            this.stsStripMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numAggTotal)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numAproxClusters)).EndInit();
            this.tabClusterType.ResumeLayout(false);
            this.tpRadial.ResumeLayout(false);
            this.tpRadial.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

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
        private System.Windows.Forms.ComboBox cbAggregationField;
        private System.Windows.Forms.ComboBox cbAggregation;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.NumericUpDown numAggLimit;
        private System.Windows.Forms.Label label3;
        private DevExpress.XtraEditors.SimpleButton cmdCompute;
        private DevExpress.XtraEditors.SimpleButton cmdClearClusterValues;
        private System.Windows.Forms.StatusStrip stsStripMain;
        private System.Windows.Forms.NumericUpDown numAggTotal;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.NumericUpDown numAproxClusters;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.ToolStripStatusLabel stsLabel;
        private System.Windows.Forms.ComboBox cbClusterCategory;
        private System.Windows.Forms.Label label7;
        private System.Windows.Forms.TabControl tabClusterType;
        private System.Windows.Forms.TabPage tpRectangular;
        private System.Windows.Forms.TabPage tpRadial;
        private System.Windows.Forms.CheckBox chkPickCenter;
        private System.Windows.Forms.TextBox txtCenterPoint;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label9;
    }
}
