/*
 * Assigns cluster numbers to the features of a scene layer's attribute table. Picking a layer
 * through layerChoices calls PopulateColumnLists, which fills the cluster, category and aggregate
 * field lists from the layer's DataTable (kept in currentLayer and layerData), and each option
 * change calls RecalculateAggregate to show the summed or counted total and an estimated cluster
 * count. OnRunClick validates the choices, then calls ClusterRows once per category value; each
 * call filters rows, feeds them to a tree clusterer or a distance-ordered linear one depending on
 * the selected tab, and writes node numbers into the cluster column while continuing one running
 * number. OnClearClick resets that column for the filtered rows, and closing hides the form and
 * saves the last choices to settings.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Controls.Properties;

namespace BrireLix.Spatial.Controls
{
    public class frmAutoCluster : Form
    {
        #region Member Variables

        /// <summary>
        /// The layer picked in layerChoices, captured by PopulateColumnLists; OnAddColumnClick and
        /// OnRunClick act on it.
        /// </summary>
        private Layer currentLayer;

        /// <summary>
        /// The DataTable of currentLayer, or null when there is no layer or its data is not a
        /// DataTable; the counting, clustering and clearing code reads its rows.
        /// </summary>
        private DataTable layerData = null;

        /// <summary>
        /// Set through Manager; OnPickLocationChanged and SetReferencePoint use it without a null
        /// check, while OnRunClick checks it before notifying and refreshing.
        /// </summary>
        private SceneManager sceneManager = null;

        /// <summary>
        /// Backing delegate for the LayerChanged event, combined and removed by its accessors.
        /// </summary>
        private LayerChangedArgs layerChanged = null;

        #endregion

        #region Windows Form Designer generated code

        private System.ComponentModel.IContainer components = null;

        private Label layerLabel;

        private ToolTip toolTip;

        private Label clusterFieldLabel;

        private ComboBox clusterComboBox;

        private ContextMenuStrip layerContextMenu;

        private ToolStripMenuItem layerContextMenuItem;

        private ContextMenuStrip columnContextMenu;

        private ToolStripMenuItem pasteMenuItem;

        private ToolStripMenuItem copyMenuItem;

        private DevExpress.XtraEditors.SimpleButton newColumnButton;

        private ToolStripMenuItem selectAllMenuItem;

        private ToolStripMenuItem invertMenuItem;

        private ToolStripMenuItem zoomMenuItem;

        private ToolStripMenuItem exportMenuItem;

        private ToolStripSeparator separatorOne;

        private ToolStripSeparator separatorTwo;

        private ToolStripMenuItem deleteMenuItem;

        private UserControls.ucLayerChoices layerChoices;

        private CheckBox onlyHighlightedCheckBox;

        private CheckBox onlyVisibleCheckBox;

        private ComboBox aggregateComboBox;

        private ComboBox aggregationModeComboBox;

        private Label limitLabel;

        /// <summary>
        /// Holds the limit handed to the clusterers' Process calls and used as the divisor of the
        /// cluster count estimate.
        /// </summary>
        private NumericUpDown limitNumeric;

        private Label aggregateLabel;

        private DevExpress.XtraEditors.SimpleButton runButton;

        private DevExpress.XtraEditors.SimpleButton clearButton;

        private StatusStrip statusStrip;

        /// <summary>
        /// Read-only display of the total computed by RecalculateAggregate.
        /// </summary>
        private NumericUpDown totalNumeric;

        private Label totalLabel;

        /// <summary>
        /// Read-only display of the estimated number of clusters.
        /// </summary>
        private NumericUpDown clusterCountNumeric;

        private Label clusterCountLabel;

        private ToolStripStatusLabel statusLabel;

        private ComboBox categoryComboBox;

        private Label categoryLabel;

        /// <summary>
        /// Its selected tab decides in ClusterRows whether the tree or the linear clusterer runs.
        /// </summary>
        private TabControl modeTabs;

        private TabPage treeTab;

        private TabPage linearTab;

        private CheckBox pickLocationCheckBox;

        /// <summary>
        /// Holds the reference point text for linear clustering, typed by hand or filled in by
        /// SetReferencePoint.
        /// </summary>
        private TextBox referenceTextBox;

        private Label referenceLabel;

        private Label hintLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources =
                new System.ComponentModel.ComponentResourceManager(typeof(frmAutoCluster));
            layerLabel = new Label();
            toolTip = new ToolTip(components);
            newColumnButton = new DevExpress.XtraEditors.SimpleButton();
            categoryComboBox = new ComboBox();
            clusterFieldLabel = new Label();
            clusterComboBox = new ComboBox();
            layerContextMenu = new ContextMenuStrip(components);
            layerContextMenuItem = new ToolStripMenuItem();
            columnContextMenu = new ContextMenuStrip(components);
            copyMenuItem = new ToolStripMenuItem();
            pasteMenuItem = new ToolStripMenuItem();
            deleteMenuItem = new ToolStripMenuItem();
            separatorOne = new ToolStripSeparator();
            selectAllMenuItem = new ToolStripMenuItem();
            invertMenuItem = new ToolStripMenuItem();
            separatorTwo = new ToolStripSeparator();
            zoomMenuItem = new ToolStripMenuItem();
            exportMenuItem = new ToolStripMenuItem();
            onlyHighlightedCheckBox = new CheckBox();
            onlyVisibleCheckBox = new CheckBox();
            aggregateComboBox = new ComboBox();
            aggregateLabel = new Label();
            aggregationModeComboBox = new ComboBox();
            limitLabel = new Label();
            limitNumeric = new NumericUpDown();
            runButton = new DevExpress.XtraEditors.SimpleButton();
            clearButton = new DevExpress.XtraEditors.SimpleButton();
            statusStrip = new StatusStrip();
            statusLabel = new ToolStripStatusLabel();
            totalNumeric = new NumericUpDown();
            totalLabel = new Label();
            clusterCountNumeric = new NumericUpDown();
            clusterCountLabel = new Label();
            categoryLabel = new Label();
            modeTabs = new TabControl();
            treeTab = new TabPage();
            linearTab = new TabPage();
            referenceLabel = new Label();
            referenceTextBox = new TextBox();
            pickLocationCheckBox = new CheckBox();
            hintLabel = new Label();
            layerChoices = new UserControls.ucLayerChoices();
            layerContextMenu.SuspendLayout();
            columnContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)limitNumeric).BeginInit();
            statusStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)totalNumeric).BeginInit();
            ((System.ComponentModel.ISupportInitialize)clusterCountNumeric).BeginInit();
            modeTabs.SuspendLayout();
            linearTab.SuspendLayout();
            SuspendLayout();
            // 
            // layerLabel
            // 
            layerLabel.AutoSize = true;
            layerLabel.Location = new System.Drawing.Point(20, 19);
            layerLabel.Margin = new Padding(6, 0, 6, 0);
            layerLabel.Name = StringTable.alp(-136127094);
            layerLabel.Size = new System.Drawing.Size(72, 25);
            layerLabel.TabIndex = 0;
            layerLabel.Text = StringTable.alp(-136055999);
            // 
            // newColumnButton
            // 
            newColumnButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            newColumnButton.Location = new System.Drawing.Point(691, 62);
            newColumnButton.Margin = new Padding(6);
            newColumnButton.Name = StringTable.alp(-136055980);
            newColumnButton.Size = new System.Drawing.Size(190, 44);
            newColumnButton.TabIndex = 4;
            newColumnButton.Text = StringTable.alp(-136055953);
            toolTip.SetToolTip(newColumnButton, StringTable.alp(-136055929));
            newColumnButton.Click += new System.EventHandler(this.OnAddColumnClick);
            // 
            // categoryComboBox
            // 
            categoryComboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            categoryComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            categoryComboBox.FormattingEnabled = true;
            categoryComboBox.Location = new System.Drawing.Point(220, 175);
            categoryComboBox.Margin = new Padding(6);
            categoryComboBox.Name = StringTable.alp(-136055853);
            categoryComboBox.Size = new System.Drawing.Size(443, 33);
            categoryComboBox.TabIndex = 9;
            toolTip.SetToolTip(categoryComboBox, StringTable.alp(-136055829));
            // 
            // clusterFieldLabel
            // 
            clusterFieldLabel.AutoSize = true;
            clusterFieldLabel.Location = new System.Drawing.Point(20, 71);
            clusterFieldLabel.Margin = new Padding(6, 0, 6, 0);
            clusterFieldLabel.Name = StringTable.alp(-136127604);
            clusterFieldLabel.Size = new System.Drawing.Size(139, 25);
            clusterFieldLabel.TabIndex = 2;
            clusterFieldLabel.Text = StringTable.alp(-136056239);
            // 
            // clusterComboBox
            // 
            clusterComboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            clusterComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            clusterComboBox.FormattingEnabled = true;
            clusterComboBox.Location = new System.Drawing.Point(220, 65);
            clusterComboBox.Margin = new Padding(6);
            clusterComboBox.Name = StringTable.alp(-136056212);
            clusterComboBox.Size = new System.Drawing.Size(443, 33);
            clusterComboBox.TabIndex = 3;
            clusterComboBox.SelectedIndexChanged += new System.EventHandler(this.OnClusterFieldChanged);
            // 
            // layerContextMenu
            // 
            layerContextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
            layerContextMenu.Items.AddRange(new ToolStripItem[]
            {
                  layerContextMenuItem,
            });
            layerContextMenu.Name = StringTable.alp(-136056206);
            layerContextMenu.Size = new System.Drawing.Size(177, 42);
            // 
            // layerContextMenuItem
            // 
            layerContextMenuItem.Image = ((System.Drawing.Image)(ImageResources.GetBitmap183()));
            layerContextMenuItem.Name = StringTable.alp(-136146279);
            layerContextMenuItem.Size = new System.Drawing.Size(176, 38);
            layerContextMenuItem.Text = StringTable.alp(-136133165);
            // 
            // columnContextMenu
            // 
            columnContextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
            columnContextMenu.Items.AddRange(new ToolStripItem[]
            {
            copyMenuItem,
            pasteMenuItem,
            deleteMenuItem,
            separatorOne,
            selectAllMenuItem,
            invertMenuItem,
            separatorTwo,
            zoomMenuItem,
            exportMenuItem});
            columnContextMenu.Name = StringTable.alp(-136056206);
            columnContextMenu.Size = new System.Drawing.Size(328, 282);
            // 
            // copyMenuItem
            // 
            copyMenuItem.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.alp(-136056177))));
            copyMenuItem.Name = StringTable.alp(-136056144);
            copyMenuItem.Size = new System.Drawing.Size(327, 38);
            copyMenuItem.Text = StringTable.alp(-136056097);
            // 
            // pasteMenuItem
            // 
            pasteMenuItem.Image = ((System.Drawing.Image)(ImageResources.GetBitmap183()));
            pasteMenuItem.Name = StringTable.alp(-136056086);
            pasteMenuItem.Size = new System.Drawing.Size(327, 38);
            pasteMenuItem.Text = StringTable.alp(-136056561);
            // 
            // deleteMenuItem
            // 
            deleteMenuItem.Image = ((System.Drawing.Image)(ImageResources.GetBitmap045()));
            deleteMenuItem.Name = StringTable.alp(-136056543);
            deleteMenuItem.Size = new System.Drawing.Size(327, 38);
            deleteMenuItem.Text = StringTable.alp(-136056512);
            // 
            // separatorOne
            // 
            separatorOne.Name = StringTable.alp(-136061763);
            separatorOne.Size = new System.Drawing.Size(324, 6);
            // 
            // selectAllMenuItem
            // 
            selectAllMenuItem.Image = ((System.Drawing.Image)(ImageResources.GetBitmap215()));
            selectAllMenuItem.Name = StringTable.alp(-136056481);
            selectAllMenuItem.Size = new System.Drawing.Size(327, 38);
            selectAllMenuItem.Text = StringTable.alp(-136150257);
            // 
            // invertMenuItem
            // 
            invertMenuItem.Image = ((System.Drawing.Image)(ImageResources.GetBitmap138()));
            invertMenuItem.Name = StringTable.alp(-136056453);
            invertMenuItem.Size = new System.Drawing.Size(327, 38);
            invertMenuItem.Text = StringTable.alp(-136056412);
            // 
            // separatorTwo
            // 
            separatorTwo.Name = StringTable.alp(-136061853);
            separatorTwo.Size = new System.Drawing.Size(324, 6);
            // 
            // zoomMenuItem
            // 
            zoomMenuItem.Image = ((System.Drawing.Image)(ImageResources.GetBitmap123()));
            zoomMenuItem.Name = StringTable.alp(-136056399);
            zoomMenuItem.Size = new System.Drawing.Size(327, 38);
            zoomMenuItem.Text = StringTable.alp(-136056359);
            // 
            // exportMenuItem
            // 
            exportMenuItem.Name = StringTable.alp(-136056336);
            exportMenuItem.Size = new System.Drawing.Size(327, 38);
            exportMenuItem.Text = StringTable.alp(-136056806);
            // 
            // onlyHighlightedCheckBox
            // 
            onlyHighlightedCheckBox.AutoSize = true;
            onlyHighlightedCheckBox.Location = new System.Drawing.Point(28, 117);
            onlyHighlightedCheckBox.Margin = new Padding(6);
            onlyHighlightedCheckBox.Name = StringTable.alp(-136056769);
            onlyHighlightedCheckBox.Size = new System.Drawing.Size(174, 29);
            onlyHighlightedCheckBox.TabIndex = 5;
            onlyHighlightedCheckBox.Tag = string.Empty;
            onlyHighlightedCheckBox.Text = StringTable.alp(-136134319);
            onlyHighlightedCheckBox.UseVisualStyleBackColor = true;
            onlyHighlightedCheckBox.CheckedChanged += new System.EventHandler(this.OnOnlyHighlightedChanged);
            // 
            // onlyVisibleCheckBox
            // 
            onlyVisibleCheckBox.AutoSize = true;
            onlyVisibleCheckBox.Location = new System.Drawing.Point(220, 117);
            onlyVisibleCheckBox.Margin = new Padding(6);
            onlyVisibleCheckBox.Name = StringTable.alp(-136056759);
            onlyVisibleCheckBox.Size = new System.Drawing.Size(154, 29);
            onlyVisibleCheckBox.TabIndex = 6;
            onlyVisibleCheckBox.Text = StringTable.alp(-136159215);
            onlyVisibleCheckBox.UseVisualStyleBackColor = true;
            onlyVisibleCheckBox.CheckedChanged += new System.EventHandler(this.OnOnlyVisibleChanged);
            // 
            // aggregateComboBox
            // 
            aggregateComboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            aggregateComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            aggregateComboBox.FormattingEnabled = true;
            aggregateComboBox.Location = new System.Drawing.Point(220, 227);
            aggregateComboBox.Margin = new Padding(6);
            aggregateComboBox.Name = StringTable.alp(-136056744);
            aggregateComboBox.Size = new System.Drawing.Size(443, 33);
            aggregateComboBox.TabIndex = 11;
            aggregateComboBox.SelectedIndexChanged += new System.EventHandler(this.OnAggregateFieldChanged);
            // 
            // aggregateLabel
            // 
            aggregateLabel.AutoSize = true;
            aggregateLabel.Location = new System.Drawing.Point(20, 233);
            aggregateLabel.Margin = new Padding(6, 0, 6, 0);
            aggregateLabel.Name = StringTable.alp(-136127580);
            aggregateLabel.Size = new System.Drawing.Size(180, 25);
            aggregateLabel.TabIndex = 10;
            aggregateLabel.Text = StringTable.alp(-136056717);
            // 
            // aggregationModeComboBox
            // 
            aggregationModeComboBox.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            aggregationModeComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            aggregationModeComboBox.FormattingEnabled = true;
            aggregationModeComboBox.Items.AddRange(new object[]
            {
            StringTable.alp(-136067123),
            StringTable.alp(-136143449)});
            aggregationModeComboBox.Location = new System.Drawing.Point(681, 227);
            aggregationModeComboBox.Margin = new Padding(6);
            aggregationModeComboBox.Name = StringTable.alp(-136056694);
            aggregationModeComboBox.Size = new System.Drawing.Size(124, 33);
            aggregationModeComboBox.TabIndex = 12;
            aggregationModeComboBox.SelectedIndexChanged += new System.EventHandler(this.OnAggregationModeChanged);
            // 
            // limitLabel
            // 
            limitLabel.AutoSize = true;
            limitLabel.Location = new System.Drawing.Point(22, 333);
            limitLabel.Margin = new Padding(6, 0, 6, 0);
            limitLabel.Name = StringTable.alp(-136127556);
            limitLabel.Size = new System.Drawing.Size(185, 25);
            limitLabel.TabIndex = 15;
            limitLabel.Text = StringTable.alp(-136056666);
            // 
            // limitNumeric
            // 
            limitNumeric.DecimalPlaces = 1;
            limitNumeric.Location = new System.Drawing.Point(220, 329);
            limitNumeric.Margin = new Padding(6);
            limitNumeric.Maximum = new decimal(new int[]
            {
            276447231,
            23283,
            0,
            0});
            limitNumeric.Minimum = new decimal(new int[]
            {
            1316134911,
            2328,
            0,
            -2147483648});
            limitNumeric.Name = StringTable.alp(-136056647);
            limitNumeric.Size = new System.Drawing.Size(176, 31);
            limitNumeric.TabIndex = 16;
            limitNumeric.Leave += new System.EventHandler(this.OnLimitLeave);
            // 
            // runButton
            // 
            runButton.Anchor = (AnchorStyles.Bottom | AnchorStyles.Right);
            runButton.Location = new System.Drawing.Point(728, 630);
            runButton.Margin = new Padding(6);
            runButton.Name = StringTable.alp(-136056629);
            runButton.Size = new System.Drawing.Size(150, 56);
            runButton.TabIndex = 19;
            runButton.Text = StringTable.alp(-136056614);
            runButton.Click += new System.EventHandler(this.OnRunClick);
            // 
            // clearButton
            // 
            clearButton.Anchor = (AnchorStyles.Top | AnchorStyles.Right);
            clearButton.Location = new System.Drawing.Point(669, 117);
            clearButton.Margin = new Padding(6);
            clearButton.Name = StringTable.alp(-136056600);
            clearButton.Size = new System.Drawing.Size(214, 44);
            clearButton.TabIndex = 7;
            clearButton.Text = StringTable.alp(-136056020);
            clearButton.Click += new System.EventHandler(this.OnClearClick);
            // 
            // statusStrip
            // 
            statusStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            statusStrip.Items.AddRange(new ToolStripItem[]
            {
            statusLabel});
            statusStrip.Location = new System.Drawing.Point(0, 692);
            statusStrip.Name = StringTable.alp(-136052980);
            statusStrip.Padding = new Padding(2, 0, 28, 0);
            statusStrip.Size = new System.Drawing.Size(893, 37);
            statusStrip.TabIndex = 20;
            // 
            // statusLabel
            // 
            statusLabel.Name = StringTable.alp(-136052967);
            statusLabel.Size = new System.Drawing.Size(79, 32);
            statusLabel.Text = StringTable.alp(-136161285);
            // 
            // totalNumeric
            // 
            totalNumeric.DecimalPlaces = 1;
            totalNumeric.Increment = new decimal(new int[]
            {
            0,
            0,
            0,
            0});
            totalNumeric.Location = new System.Drawing.Point(220, 279);
            totalNumeric.Margin = new Padding(6);
            totalNumeric.Maximum = new decimal(new int[]
            {
            276447231,
            23283,
            0,
            0});
            totalNumeric.Minimum = new decimal(new int[]
            {
            1874919423,
            2328306,
            0,
            -2147483648});
            totalNumeric.Name = StringTable.alp(-136052946);
            totalNumeric.ReadOnly = true;
            totalNumeric.Size = new System.Drawing.Size(176, 31);
            totalNumeric.TabIndex = 14;
            // 
            // totalLabel
            // 
            totalLabel.AutoSize = true;
            totalLabel.Location = new System.Drawing.Point(20, 283);
            totalLabel.Margin = new Padding(6, 0, 6, 0);
            totalLabel.Name = StringTable.alp(-136127532);
            totalLabel.Size = new System.Drawing.Size(188, 25);
            totalLabel.TabIndex = 13;
            totalLabel.Text = StringTable.alp(-136052936);
            // 
            // clusterCountNumeric
            // 
            clusterCountNumeric.Location = new System.Drawing.Point(220, 379);
            clusterCountNumeric.Margin = new Padding(6);
            clusterCountNumeric.Maximum = new decimal(new int[]
            {
            1215752191,
            23,
            0,
            0});
            clusterCountNumeric.Name = StringTable.alp(-136052909);
            clusterCountNumeric.ReadOnly = true;
            clusterCountNumeric.Size = new System.Drawing.Size(156, 31);
            clusterCountNumeric.TabIndex = 18;
            clusterCountNumeric.ThousandsSeparator = true;
            // 
            // clusterCountLabel
            // 
            clusterCountLabel.AutoSize = true;
            clusterCountLabel.Location = new System.Drawing.Point(24, 383);
            clusterCountLabel.Margin = new Padding(6, 0, 6, 0);
            clusterCountLabel.Name = StringTable.alp(-136127508);
            clusterCountLabel.Size = new System.Drawing.Size(173, 25);
            clusterCountLabel.TabIndex = 17;
            clusterCountLabel.Text = StringTable.alp(-136052888);
            // 
            // categoryLabel
            // 
            categoryLabel.AutoSize = true;
            categoryLabel.Location = new System.Drawing.Point(20, 181);
            categoryLabel.Margin = new Padding(6, 0, 6, 0);
            categoryLabel.Name = StringTable.alp(-136127996);
            categoryLabel.Size = new System.Drawing.Size(179, 25);
            categoryLabel.TabIndex = 8;
            categoryLabel.Text = StringTable.alp(-136052864);
            // 
            // modeTabs
            // 
            modeTabs.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
            | AnchorStyles.Left)
            | AnchorStyles.Right)));
            modeTabs.Controls.Add(treeTab);
            modeTabs.Controls.Add(linearTab);
            modeTabs.Location = new System.Drawing.Point(29, 468);
            modeTabs.Name = StringTable.alp(-136052840);
            modeTabs.SelectedIndex = 0;
            modeTabs.Size = new System.Drawing.Size(854, 153);
            modeTabs.TabIndex = 21;
            // 
            // treeTab
            // 
            treeTab.Location = new System.Drawing.Point(8, 39);
            treeTab.Name = StringTable.alp(-136052809);
            treeTab.Padding = new Padding(3);
            treeTab.Size = new System.Drawing.Size(838, 106);
            treeTab.TabIndex = 0;
            treeTab.Text = StringTable.alp(-136052797);
            treeTab.UseVisualStyleBackColor = true;
            // 
            // linearTab
            // 
            linearTab.Controls.Add(pickLocationCheckBox);
            linearTab.Controls.Add(referenceTextBox);
            linearTab.Controls.Add(referenceLabel);
            linearTab.Location = new System.Drawing.Point(8, 39);
            linearTab.Name = StringTable.alp(-136052771);
            linearTab.Padding = new Padding(3);
            linearTab.Size = new System.Drawing.Size(838, 106);
            linearTab.TabIndex = 1;
            linearTab.Text = StringTable.alp(-136052766);
            linearTab.UseVisualStyleBackColor = true;
            // 
            // referenceLabel
            // 
            referenceLabel.AutoSize = true;
            referenceLabel.Location = new System.Drawing.Point(26, 15);
            referenceLabel.Name = StringTable.alp(-136127972);
            referenceLabel.Size = new System.Drawing.Size(135, 25);
            referenceLabel.TabIndex = 0;
            referenceLabel.Text = StringTable.alp(-136052739);
            // 
            // referenceTextBox
            // 
            referenceTextBox.Location = new System.Drawing.Point(183, 12);
            referenceTextBox.Name = StringTable.alp(-136053239);
            referenceTextBox.Size = new System.Drawing.Size(346, 31);
            referenceTextBox.TabIndex = 1;
            // 
            // pickLocationCheckBox
            // 
            pickLocationCheckBox.AutoSize = true;
            pickLocationCheckBox.Location = new System.Drawing.Point(546, 15);
            pickLocationCheckBox.Name = StringTable.alp(-136053212);
            pickLocationCheckBox.Size = new System.Drawing.Size(85, 29);
            pickLocationCheckBox.TabIndex = 2;
            pickLocationCheckBox.Text = StringTable.alp(-136053200);
            pickLocationCheckBox.UseVisualStyleBackColor = true;
            pickLocationCheckBox.CheckedChanged += new System.EventHandler(this.OnPickLocationChanged);
            // 
            // hintLabel
            // 
            hintLabel.AutoSize = true;
            hintLabel.Location = new System.Drawing.Point(23, 432);
            hintLabel.Name = StringTable.alp(-136127948);
            hintLabel.Size = new System.Drawing.Size(133, 25);
            hintLabel.TabIndex = 22;
            hintLabel.Text = StringTable.alp(-136053179);
            // 
            // layerChoices
            // 
            layerChoices.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
            layerChoices.ExcludeBackground = true;
            layerChoices.Location = new System.Drawing.Point(220, 13);
            layerChoices.Manager = null;
            layerChoices.Margin = new Padding(12);
            layerChoices.Name = StringTable.alp(-136053167);
            layerChoices.OnlyWithData = true;
            layerChoices.SelectedLayer = null;
            layerChoices.Size = new System.Drawing.Size(447, 40);
            layerChoices.TabIndex = 1;
            layerChoices.SelectedLayerChanged += new System.EventHandler(this.OnLayerSelectionChanged);
            // 
            // frmAutoCluster
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(893, 729);
            Controls.Add(hintLabel);
            Controls.Add(modeTabs);
            Controls.Add(categoryComboBox);
            Controls.Add(categoryLabel);
            Controls.Add(clusterCountNumeric);
            Controls.Add(clusterCountLabel);
            Controls.Add(totalNumeric);
            Controls.Add(totalLabel);
            Controls.Add(statusStrip);
            Controls.Add(clearButton);
            Controls.Add(runButton);
            Controls.Add(limitNumeric);
            Controls.Add(limitLabel);
            Controls.Add(aggregationModeComboBox);
            Controls.Add(aggregateComboBox);
            Controls.Add(aggregateLabel);
            Controls.Add(onlyVisibleCheckBox);
            Controls.Add(onlyHighlightedCheckBox);
            Controls.Add(layerChoices);
            Controls.Add(newColumnButton);
            Controls.Add(clusterComboBox);
            Controls.Add(layerLabel);
            Controls.Add(clusterFieldLabel);
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            Icon = ((System.Drawing.Icon)(resources.GetObject(StringTable.alp(-136130261))));
            Margin = new Padding(6);
            MaximumSize = new System.Drawing.Size(1174, 800);
            MinimumSize = new System.Drawing.Size(688, 484);
            Name = StringTable.alp(-136053145);
            StartPosition = FormStartPosition.CenterParent;
            Text = StringTable.alp(-136053134);
            FormClosing += new FormClosingEventHandler(this.OnFormClosingSaveSettings);
            Load += new System.EventHandler(this.OnFormLoad);
            layerContextMenu.ResumeLayout(false);
            columnContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)limitNumeric).EndInit();
            statusStrip.ResumeLayout(false);
            statusStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)totalNumeric).EndInit();
            ((System.ComponentModel.ISupportInitialize)clusterCountNumeric).EndInit();
            modeTabs.ResumeLayout(false);
            linearTab.ResumeLayout(false);
            linearTab.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }

        #endregion

        #region Constructors

        public frmAutoCluster()
        {
            InitializeComponent();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Also passes the manager to layerChoices; it must be set before the pick-location box is
        /// ticked.
        /// </summary>
        public SceneManager Manager
        {
            get => sceneManager;
            set
            {
                sceneManager = value;
                layerChoices.Manager = value;
            }
        }

        /// <summary>
        /// Reads and writes the choice control directly; currentLayer and layerData change only
        /// when PopulateColumnLists runs.
        /// </summary>
        public Layer SelectedLayer
        {
            get => layerChoices.SelectedLayer;
            set => layerChoices.SelectedLayer = value;
        }

        /// <summary>
        /// Null when nothing is selected.
        /// </summary>
        public DataColumn ClusterColumn => clusterComboBox.SelectedItem as DataColumn;

        /// <summary>
        /// The placeholder entry has no owning table and maps to null, meaning no category split.
        /// </summary>
        public DataColumn CategoryColumn => categoryComboBox.SelectedItem is DataColumn column && column.Table != null ? column : null;

        public DataColumn AggregateColumn => aggregateComboBox.SelectedItem as DataColumn;

        /// <summary>
        /// Backed by limitNumeric, which OnRunClick also reads for the clustering limit; the value
        /// is saved on close and restored on load.
        /// </summary>
        public double AggregationLimit
        {
            get => limitNumeric.GetValue();
            set => limitNumeric.SetValue(value);
        }

        public double AggregationTotal
        {
            get => totalNumeric.GetValue();
            set => totalNumeric.SetValue(value);
        }

        /// <summary>
        /// Shows the number of matching features or, when the limit is non-zero, the estimate
        /// derived from the total.
        /// </summary>
        public int ClusterCount
        {
            get => clusterCountNumeric.GetIntValue();
            set => clusterCountNumeric.SetIntValue(value);
        }

        #endregion

        /// <summary>
        /// Falls back to a default field name when no cluster field has been stored yet.
        /// </summary>
        private string GetLastClusterField()
        {
            string s = Settings.Default.LastAutoClusterField;
            // Only an exactly empty setting takes the fallback; a null setting is returned
            // unchanged.
            if (s == string.Empty)
            {
                s = StringTable.alp(-136055789);
            }

            return s;
        }

        /// <summary>
        /// Explicit accessors keep the handlers in layerChanged.
        /// </summary>
        public event LayerChangedArgs LayerChanged
        {
            add => layerChanged = (LayerChangedArgs)System.Delegate.Combine(layerChanged, value);
            remove => layerChanged = (LayerChangedArgs)System.Delegate.Remove(layerChanged, value);
        }

        #region Events

        private void OnLayerSelectionChanged(object sender, EventArgs e)
        {
            // The lists are rebuilt from the last saved cluster field, not from the current
            // selection, and the totals are recomputed afterwards so they read the new aggregate
            // column.
            PopulateColumnLists(GetLastClusterField());
            RecalculateAggregate();
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Updates the fields.
        /// </summary>
        private void PopulateColumnLists(string oldCol)
        {
            currentLayer = layerChoices.SelectedLayer;

            // The cluster list is unbound first so it releases the old layer's columns before
            // layerData is replaced.
            clusterComboBox.DataSource = null;
            // A layer whose data is not a DataTable leaves layerData null, so no lists are rebound
            // for it.
            if (currentLayer != null)
            {
                layerData = currentLayer.Data as DataTable;
            }
            else
            {
                layerData = null;
            }

            if (layerData != null)
            {
                // categories feeds the cluster list and test the category list; both hold the same
                // columns, test with the placeholder in front.
                BindingList<DataColumn> categories = new BindingList<DataColumn>();
                BindingList<DataColumn> aggregates = new BindingList<DataColumn>();
                // The category list opens with a placeholder column that belongs to no table;
                // CategoryColumn treats any column without a Table as "no category", which is why
                // index 0 is selected below.
                BindingList<DataColumn> test = new BindingList<DataColumn> {
                    new DataColumn(StringTable.alp(-136055775))
                };
                for (int i = 0; i < layerData.Columns.Count; i++)
                {
                    // Geometry and binary columns cannot be used as cluster or category fields.
                    if (layerData.Columns[i].DataType != typeof(Geometry) && layerData.Columns[i].DataType != typeof(byte[]))
                    {
                        categories.Add(layerData.Columns[i]);
                        test.Add(layerData.Columns[i]);
                    }

                    // Only numeric column types can be summed, so only they are offered as
                    // aggregate fields.
                    if (layerData.Columns[i].DataType == typeof(double) || layerData.Columns[i].DataType == typeof(float) || layerData.Columns[i].DataType == typeof(int) || layerData.Columns[i].DataType == typeof(short) || layerData.Columns[i].DataType == typeof(decimal))
                    {
                        aggregates.Add(layerData.Columns[i]);
                    }
                }

                // No ValueMember is set, so SelectedItem and SelectedValue are the bound
                // DataColumn objects themselves.
                clusterComboBox.DataSource = categories;
                clusterComboBox.DisplayMember = StringTable.alp(-136131419);

                aggregateComboBox.DataSource = aggregates;
                aggregateComboBox.DisplayMember = StringTable.alp(-136131419);

                categoryComboBox.DataSource = test;
                categoryComboBox.DisplayMember = StringTable.alp(-136131419);
                // Index 0 is the placeholder, so each rebuild starts with no category split.
                categoryComboBox.SelectedIndex = 0;

                // Reselects the previously used cluster field by exact, case-sensitive name; when
                // it is absent the binding's default item stays selected.
                DataColumn col = categories.FirstOrDefault(i => i.ColumnName.Equals(oldCol));
                if (col != null)
                {
                    clusterComboBox.SelectedItem = col;
                }
            }
        }

        #endregion

        #region Private Static Methods

        private static System.Collections.Generic.IEnumerable<string> ListColumnNames(DataTable table)
        {
            // Iterated lazily, so the names are read from the table when the result is enumerated,
            // and they include the geometry and binary columns that the field lists leave out.
            foreach (DataColumn column in table.Columns)
            {
                yield return column.ColumnName;
            }
        }

        #endregion

        #region GUI Events

        private void OnAddColumnClick(object sender, EventArgs e)
        {
            // Adding a column needs a selected layer whose data is a DataTable; otherwise the
            // click does nothing.
            if (currentLayer == null)
            {
                return;
            }

            DataTable table = currentLayer.Data as DataTable;
            if (table == null)
            {
                return;
            }

            frmNewColumnName frmNew = new frmNewColumnName();
            frmNew.UsedColumns = ListColumnNames(table);
            frmNew.Text = StringTable.alp(-136055756);
            // Only an OK result adds the column; the dialog receives this table's lazy name
            // sequence through UsedColumns.
            if (frmNew.ShowDialog() == DialogResult.OK)
            {
                string name = frmNew.ColumnName;
                // New columns are always text, so cluster numbers written into them are stored as
                // strings.
                table.Columns.Add(name, typeof(string));
                // The new text column passes the type filter, so it lands in the cluster list and,
                // being passed as oldCol, becomes the selected cluster field.
                PopulateColumnLists(name);
            }
        }

        /// <summary>
        /// Closing only hides the form and cancels the close, so one instance is reused and its
        /// state survives. The last choices are saved each time.
        /// </summary>
        private void OnFormClosingSaveSettings(object sender, FormClosingEventArgs e)
        {
            Visible = false;
            e.Cancel = true;

            Settings.Default.LastAutoClusterAggregation = aggregationModeComboBox.SelectedIndex;
            // SelectedValue is the DataColumn itself, so its text form is what is stored and later
            // compared against ColumnName in PopulateColumnLists.
            if (aggregateComboBox.SelectedValue != null)
            {
                Settings.Default.LastAutoClusterAggregationField = aggregateComboBox.SelectedValue.ToString();
            }

            if (clusterComboBox.SelectedValue != null)
            {
                Settings.Default.LastAutoClusterField = clusterComboBox.SelectedValue.ToString();
            }

            Settings.Default.LastAutoClusterLimit = AggregationLimit;
            // One Save call persists all four values.
            Settings.Default.Save();
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            // A stored index outside the items' range makes this assignment throw.
            aggregationModeComboBox.SelectedIndex = Settings.Default.LastAutoClusterAggregation;
            // Restores the limit saved by OnFormClosingSaveSettings.
            AggregationLimit = Settings.Default.LastAutoClusterLimit;
        }

        /// <summary>
        /// Returns each distinct value of the category column over the live rows, DBNull included.
        /// An empty array means no category split; it does not mean the layer is empty.
        /// </summary>
        private object[] GetCategoryValues()
        {
            // get list of values to cluster on
            DataColumn categoryColumn = CategoryColumn;
            if (categoryColumn == null)
            {
                return new object[0];
            }

            // DBNull.Value is a single shared instance, so all empty cells collapse into one
            // category entry.
            System.Collections.Generic.HashSet<object> values = new System.Collections.Generic.HashSet<object>();
            foreach (DataRow row in layerData.Rows)
            {
                // Deleted and detached rows are skipped here and in every other row loop of this
                // form, since their values cannot be read normally.
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    object o = row[categoryColumn];
                    values.Add(o);
                }
            }

            return values.ToArray();
        }

        /// <summary>
        /// Returns the highest integer in the cluster column over live rows, or null when the
        /// column is unset or no cell converts. Cells that fail Convert.ToInt32 are ignored.
        /// </summary>
        private System.Nullable<int> GetMaxClusterNumber()
        {
            DataColumn clusterColumn = ClusterColumn;
            // No cluster column yields null, which OnRunClick turns into 0.
            if (clusterColumn == null)
            {
                return default(int?);
            }

            int? maxcluster = null;
            foreach (DataRow row in layerData.Rows)
            {
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                {
                    object o = row[clusterColumn];
                    if (o != global::System.DBNull.Value)
                    {
                        try
                        {
                            // Convert.ToInt32 accepts numeric text and rounds fractional numbers
                            // to the nearest even integer; cells "3", 7, 2.5 and "x" give 3, 7, 2
                            // and a skipped failure, so the result is 7.
                            int num = Convert.ToInt32(o);
                            if (!maxcluster.HasValue || num > maxcluster.Value)
                            {
                                maxcluster = new int?(num);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
            }

            return maxcluster;
        }

        private void RecalculateAggregate()
        {
            DataColumn aggregateColumn = AggregateColumn;
            // Without an aggregate field or a table, the displayed totals keep their last values.
            if (aggregateColumn == null || layerData == null)
            {
                return;
            }

            // Index 1 of the aggregation mode list counts features; index 0 sums the aggregate
            // column. OnRunClick relies on the same meaning.
            bool countEntries = aggregationModeComboBox.SelectedIndex == 1;
            bool onlyVisible = onlyVisibleCheckBox.Checked;
            bool onlyHighlighted = onlyHighlightedCheckBox.Checked;
            int count = 0;
            // Stays null until a value is added, so a run with nothing to sum shows a total of 0.
            double? num = null;
            // The aggregate list can still hold a column from the previous layer while the lists
            // are rebound, so the column must belong to the current table before its values are
            // read.
            if (layerData.Columns.IndexOf(aggregateColumn) >= 0)
            {
                foreach (DataRow row in layerData.Rows)
                {
                    if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached)
                    {
                        Geometry obj = row.GetGeometry();
                        // Rows without geometry, and rows filtered out by the two boxes, add to
                        // neither the count nor the total.
                        if (obj != null && (!onlyHighlighted || obj.Highlighted) && (!onlyVisible || obj.Visible))
                        {
                            count++;
                            if (!countEntries)
                            {
                                object o = row[aggregateColumn];
                                // Empty cells and values that fail to convert are skipped, so they
                                // add nothing to the total but are still counted in count.
                                if (o != global::System.DBNull.Value)
                                {
                                    try
                                    {
                                        if (!num.HasValue)
                                        {
                                            num = new double?(Convert.ToDouble(o));
                                        }
                                        else
                                        {
                                            double? nullable = num;
                                            double num2 = Convert.ToDouble(o);
                                            num = (nullable != null) ? new double?(nullable.GetValueOrDefault() + num2) : default;
                                        }
                                    }
                                    catch
                                    {
                                    }
                                }

                                continue;
                            }

                            // Count mode adds 1.0 per feature, so the total equals count; 4
                            // matching features with a limit of 3 give a total of 4 and an
                            // estimate of 1.
                            if (!num.HasValue)
                            {
                                num = new double?(0.0);
                            }

                            double? nullable2 = num;
                            double num3 = 1.0;
                            num = (nullable2 != null) ? new double?(nullable2.GetValueOrDefault() + num3) : default;
                        }
                    }
                }
            }

            AggregationTotal = (num.HasValue ? num.Value : 0.0);
            ClusterCount = count;
            // A zero limit would divide by zero, so the estimate then stays at the number of
            // matching features. Example: total 250 with limit 100 gives 2, since the cast
            // truncates.
            if (AggregationLimit != 0.0)
            {
                ClusterCount = (int)(AggregationTotal / AggregationLimit);
            }
        }

        private void OnRunClick(
            object sender,
            EventArgs e)
        {
            DataColumn clusterColumn = ClusterColumn;
            DataColumn aggregateColumn = AggregateColumn;
            DataColumn categories = CategoryColumn;
            object[] list;
            // Checks run in order, and the first failure shows its message, focuses that control
            // and stops; index -1 means no aggregation mode has been chosen.
            if (aggregationModeComboBox.SelectedIndex == -1)
            {
                System.Windows.Forms.MessageBox.Show(StringTable.alp(-136055729));
                aggregationModeComboBox.Focus();
            }
            else if (clusterColumn == null)
            {
                System.Windows.Forms.MessageBox.Show(StringTable.alp(-136055704));
                clusterComboBox.Focus();
            }
            else if (aggregateColumn == null && aggregationModeComboBox.SelectedIndex != 1)
            {
                System.Windows.Forms.MessageBox.Show(StringTable.alp(-136055660));
                // The focus goes to the aggregate list, the field the message concerns.
                aggregateComboBox.Focus();
            }
            else
            {
                // Collect the category values before any row is renumbered, so this run cannot
                // change which categories exist.
                list = GetCategoryValues();
                // The wait cursor is set inside the try so the finally block always restores the
                // default cursor.
                try
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    bool countEntries = aggregationModeComboBox.SelectedIndex == 1;
                    bool onlyVisible = onlyVisibleCheckBox.Checked;
                    bool onlyHighlighted = onlyHighlightedCheckBox.Checked;
                    double limit = limitNumeric.GetValue();
                    // New numbers start from the highest existing cluster number, so features
                    // clustered before keep their numbers and new clusters do not collide with
                    // them. With no usable numbers this starts at 0.
                    int number = GetMaxClusterNumber() ?? 0;
                    if (list.Length == 0)
                    {
                        // With no category column selected, a single null entry makes the loop
                        // below run exactly once; ClusterRows then ignores it because its category
                        // column is null too.
                        list = new object[1];
                    }

                    // Each call returns the running number, which is fed into the call for the
                    // next category value.
                    foreach (object o in list)
                    {
                        number = ClusterRows(clusterColumn, aggregateColumn, countEntries, onlyVisible, onlyHighlighted, limit, number, categories, o);
                    }

                    if (sceneManager != null)
                    {
                        // Listeners are told only about the cluster column, the one column this
                        // run writes.
                        sceneManager.FireLayerColumnDataChanged(currentLayer, new[]
                        {
                                clusterColumn.ColumnName
                            });
                    }

                    // The layer source and the scenes are refreshed after the column is written.
                    currentLayer?.RefreshSource();
                    if (sceneManager != null)
                    {
                        sceneManager.RefreshScenes();
                    }

                    System.Windows.Forms.MessageBox.Show(StringTable.alp(-136055617));
                }
                catch (System.Exception ex)
                {
                    // Any failure, including a bad reference point, ends the run here; numbers
                    // already written for earlier category values stay in the table.
                    System.Windows.Forms.MessageBox.Show(StringTable.alp(-136132570) + ex.Message);
                }
                finally
                {
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
                }
            }
        }

        /// <summary>
        /// Assigns cluster numbers to the filtered rows of one category value and returns the next
        /// running number, so successive categories continue one sequence instead of restarting. A
        /// null categoryColumn means every row is a candidate; a null categoryValue with a non-null
        /// column only matches rows whose cell equals null, not DBNull.
        /// </summary>
        private int ClusterRows(
            DataColumn outputColumn,
            DataColumn orderColumn,
            bool countEntries,
            bool onlyVisible,
            bool onlyHighlighted,
            double limit,
            int num,
            DataColumn categoryColumn,
            object categoryValue)
        {
            // Collects the rows of this category that have geometry and pass the highlighted and
            // visible filters.
            System.Collections.Generic.List<DataRow> list = new System.Collections.Generic.List<DataRow>();
            foreach (DataRow row in layerData.Rows)
            {
                // Equals is called on the cell value, so categoryValue must match both value and
                // boxed type; DBNull cells form their own category because GetCategoryValues
                // collects DBNull as a distinct value.
                if (row.RowState != DataRowState.Deleted && row.RowState != DataRowState.Detached && (categoryColumn == null || row[categoryColumn].Equals(categoryValue)))
                {
                    Geometry obj = row.GetGeometry();
                    if (obj != null && (!onlyHighlighted || obj.Highlighted) && (!onlyVisible || obj.Visible))
                    {
                        list.Add(row);
                    }
                }
            }

            if (modeTabs.SelectedTab == treeTab)
            {
                // The tree clusterer is filled with every row before Process runs with the limit
                // and Renumber assigns the numbers.
                AutoCluster<DataRow> autoCluster = new AutoCluster<DataRow>();
                foreach (DataRow item in list)
                {
                    // In count mode the 0 read here is not used, since the weight passed below is
                    // 1.0; an empty cell weighs 0.
                    object obj2 = countEntries ? 0 : item[orderColumn];
                    if (obj2 == global::System.DBNull.Value)
                    {
                        obj2 = 0;
                    }

                    // In count mode every feature weighs 1.0, so the limit becomes a maximum
                    // number of features per cluster. Each row's position is the projected
                    // centroid of its geometry.
                    autoCluster.RootNode.Add(item, item.GetGeometry().Centroid().UnderlyingPoint.Project(), countEntries ? 1.0 : Convert.ToDouble(obj2));
                }

                autoCluster.Process(limit);
                // Renumber advances num by reference, so after this call it holds the value the
                // next category must start from.
                autoCluster.RootNode.Renumber(ref num);
                layerData.BeginLoadData();
                // Change events are suppressed while the cluster column is rewritten;
                // RespondToEvents(true) and EndLoadData run afterwards in the finally block.
                layerData.RespondToEvents(false);
                try
                {
                    // Only leaf nodes carry numbers onto rows; every item in a leaf gets that
                    // leaf's number.
                    foreach (AutoCluster<DataRow>.Node leafNode in autoCluster.RootNode.LeafNodes)
                    {
                        foreach (AutoCluster<DataRow>.Item item2 in leafNode.Items)
                        {
                            // Tag is indexed as a DataRow here, the row added above, so its
                            // cluster column takes the number.
                            item2.Tag[outputColumn] = leafNode.Number;
                        }
                    }
                }
                finally
                {
                    layerData.RespondToEvents(true);
                    layerData.EndLoadData();
                }
            }
            else
            {
                LinearAutoCluster<DataRow> linearAutoCluster = new LinearAutoCluster<DataRow>();
                // The reference point is parsed from the text box on every call; an empty or
                // malformed entry throws here, and the exception surfaces through the message box
                // in OnRunClick.
                SPoint2D center = SPoint2D.Parse(new System.Data.SqlTypes.SqlString(referenceTextBox.Text));
                Func<SPoint2D, double> func = delegate(SPoint2D c)
                {
                    double num2 = center.X - c.X;
                    double num3 = center.Y - c.Y;
                    // Returns the squared distance, which orders features from the reference point
                    // like the true distance without a square root. Example: a centroid 3 east and
                    // 4 north of the point gives 25.
                    return num2 * num2 + num3 * num3;
                };
                // Each row is keyed by its centroid's squared distance from the reference point
                // and weighted as in tree mode.
                foreach (DataRow item3 in list)
                {
                    object obj3 = countEntries ? 0 : item3[orderColumn];
                    if (obj3 == global::System.DBNull.Value)
                    {
                        obj3 = 0;
                    }

                    linearAutoCluster.RootNode.Add(item3, func.Invoke(item3.GetGeometry().Centroid().UnderlyingPoint.Project()), countEntries ? 1.0 : Convert.ToDouble(obj3));
                }

                // The linear clusterer numbers from the root node's value and leaves the next free
                // number there, which is read back once processing is done.
                linearAutoCluster.RootNode.Number = num;
                // Process runs after the start number is set on the root, then every node's items
                // take that node's number.
                linearAutoCluster.Process(limit);
                layerData.BeginLoadData();
                layerData.RespondToEvents(false);
                try
                {
                    // Unlike the tree branch, every node in Nodes writes its number, not only
                    // leaves.
                    foreach (LinearAutoCluster<DataRow>.Node node in linearAutoCluster.Nodes)
                    {
                        foreach (LinearAutoCluster<DataRow>.Item item4 in node.Items)
                        {
                            item4.Tag[outputColumn] = node.Number;
                        }
                    }
                }
                finally
                {
                    layerData.RespondToEvents(true);
                    layerData.EndLoadData();
                }

                num = linearAutoCluster.RootNode.Number;
            }

            return num;
        }

        private void OnClearClick(
            object sender,
            EventArgs e)
        {
            // Without a cluster column there is nothing to clear, so a message is shown and the
            // method returns.
            DataColumn clusterColumn = ClusterColumn;
            if (clusterColumn == null)
            {
                System.Windows.Forms.MessageBox.Show(StringTable.alp(-136055616));
                return;
            }

            // Only an explicit Yes continues; No and Cancel both leave the column untouched.
            if (System.Windows.Forms.MessageBox.Show(string.Format(StringTable.alp(-136055569), clusterColumn), StringTable.alp(-136056020), MessageBoxButtons.YesNoCancel) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }

            try
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                bool flag = onlyHighlightedCheckBox.Checked;
                bool flag2 = onlyVisibleCheckBox.Checked;
                // As in ClusterRows, change events are suppressed while the column is rewritten
                // and restored in the finally block.
                layerData.BeginLoadData();
                layerData.RespondToEvents(false);
                try
                {
                    foreach (DataRow row in layerData.Rows)
                    {
                        if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
                        {
                            continue;
                        }

                        Geometry geometry = row.GetGeometry();
                        // Clearing uses the same highlighted and visible filters as clustering, so
                        // only the features a run would touch are reset.
                        if (geometry != null && (!flag || geometry.Highlighted) && (!flag2 || geometry.Visible))
                        {
                            // Cleared cells are DBNull, which GetMaxClusterNumber skips, so the
                            // next run starts numbering from the highest remaining value.
                            row[clusterColumn] = global::System.DBNull.Value;
                        }
                    }
                }
                finally
                {
                    layerData.RespondToEvents(true);
                    layerData.EndLoadData();
                }
            }
            catch (System.Exception ex)
            {
                // A failure leaves the rows cleared so far as DBNull; the message shows the
                // exception text.
                System.Windows.Forms.MessageBox.Show(StringTable.alp(-136132570) + ex.Message);
            }
            finally
            {
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }

        private void OnAggregationModeChanged(
            object sender,
            EventArgs e)
        {
            // The aggregate field matters only when summing; count mode ignores it.
            aggregateComboBox.Enabled = (aggregationModeComboBox.SelectedIndex == 0);
            // The totals follow the new mode at once.
            RecalculateAggregate();
        }

        private void OnLimitLeave(
            object sender,
            EventArgs e)
        {
            // The estimate is recomputed when the limit box loses focus, not while its value
            // changes.
            RecalculateAggregate();
        }

        private void OnAggregateFieldChanged(
            object sender,
            EventArgs e)
        {
            RecalculateAggregate();
        }

        private void OnClusterFieldChanged(
            object sender,
            EventArgs e)
        {
            // RecalculateAggregate does not read the cluster field, but it runs again on every
            // change of it.
            RecalculateAggregate();
        }

        private void OnOnlyVisibleChanged(
            object sender,
            EventArgs e)
        {
            RecalculateAggregate();
        }

        private void OnOnlyHighlightedChanged(
            object sender,
            EventArgs e)
        {
            RecalculateAggregate();
        }

        private void OnPickLocationChanged(object sender, EventArgs e)
        {
            // sceneManager must be set, since both branches dereference it.
            if (pickLocationCheckBox.Checked)
            {
                // Removing before adding keeps the handler from being attached twice when the box
                // is checked again.
                sceneManager.MouseClick -= SetReferencePoint;
                sceneManager.MouseClick += SetReferencePoint;
            }
            else
            {
                sceneManager.MouseClick -= SetReferencePoint;
            }
        }

        private void SetReferencePoint(object sender, MouseEventArgs e)
        {
            if (pickLocationCheckBox.Checked)
            {
                // The text written here is what ClusterRows later parses with SPoint2D.Parse, so
                // both sides must use the same point format.
                referenceTextBox.Text = sceneManager.MouseWorldLocation().Project().ToString();
                // Unchecking after one pick detaches the handler through OnPickLocationChanged, so
                // each check captures exactly one click.
                pickLocationCheckBox.Checked = false;
            }
        }

        #endregion

        /// <summary>
        /// Called when [layer changed].
        /// </summary>
        /// <param name="layer">The layer.</param>
        public delegate void LayerChangedArgs(Layer layer);
    }
}
