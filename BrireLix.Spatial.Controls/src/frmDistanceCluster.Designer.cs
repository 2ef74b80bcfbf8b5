namespace BrireLix.Spatial.Controls {
    public partial class frmDistanceCluster {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if ( disposing && ( components != null ) ) {
                components.Dispose() ;
            }
            base.Dispose(disposing) ;
        }

        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmDistanceCluster));
            this.components = new System.ComponentModel.Container();
            this.layerLabel = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.addColumnButton = new DevExpress.XtraEditors.SimpleButton();
            this.categoryComboBox = new System.Windows.Forms.ComboBox();
            this.clusterLabel = new System.Windows.Forms.Label();
            this.clusterComboBox = new System.Windows.Forms.ComboBox();
            this.clusterContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.clusterMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.categoryContextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.selectAllItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearSelectionItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomItem = new System.Windows.Forms.ToolStripMenuItem();
            this.firstSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.exportItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importItem = new System.Windows.Forms.ToolStripMenuItem();
            this.secondSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.refreshItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteItem = new System.Windows.Forms.ToolStripMenuItem();
            this.onlyHighlightedCheckBox = new System.Windows.Forms.CheckBox();
            this.onlyVisibleCheckBox = new System.Windows.Forms.CheckBox();
            this.distanceLabel = new System.Windows.Forms.Label();
            this.distanceBox = new System.Windows.Forms.NumericUpDown();
            this.clusterButton = new DevExpress.XtraEditors.SimpleButton();
            this.clearButton = new DevExpress.XtraEditors.SimpleButton();
            this.statusStrip = new System.Windows.Forms.StatusStrip();
            this.statusLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.categoryLabel = new System.Windows.Forms.Label();
            this.layerChoices = new BrireLix.Spatial.Controls.UserControls.ucLayerChoices();
            this.clusterContextMenu.SuspendLayout();
            this.categoryContextMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.distanceBox)).BeginInit();
            this.statusStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // layerLabel
            // 
            this.layerLabel.AutoSize = true;
            this.layerLabel.Location = new System.Drawing.Point(10, 10);
            this.layerLabel.Name = "lblLayerChoice";
            this.layerLabel.Size = new System.Drawing.Size(36, 13);
            this.layerLabel.TabIndex = 0;
            this.layerLabel.Text = "Layer:";
            // 
            // addColumnButton
            // 
            this.addColumnButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.addColumnButton.Location = new System.Drawing.Point(443, 32);
            this.addColumnButton.Name = "cbNewField";
            this.addColumnButton.Size = new System.Drawing.Size(95, 23);
            this.addColumnButton.TabIndex = 4;
            this.addColumnButton.Text = "New Field...";
            this.toolTip.SetToolTip(this.addColumnButton, "Click to add a new string field to hold the result of this clustering operation.");
            this.addColumnButton.Click += new System.EventHandler(this.OnAddColumnClick);
            // 
            // categoryComboBox
            // 
            this.categoryComboBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.categoryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.categoryComboBox.FormattingEnabled = true;
            this.categoryComboBox.Location = new System.Drawing.Point(133, 91);
            this.categoryComboBox.Name = "cbCategoryField";
            this.categoryComboBox.Size = new System.Drawing.Size(298, 21);
            this.categoryComboBox.TabIndex = 9;
            this.toolTip.SetToolTip(this.categoryComboBox, "The field (optional) that categorizes data, so only items in the same category are clustered");
            // 
            // clusterLabel
            // 
            this.clusterLabel.AutoSize = true;
            this.clusterLabel.Location = new System.Drawing.Point(10, 37);
            this.clusterLabel.Name = "lblClusterField";
            this.clusterLabel.Size = new System.Drawing.Size(67, 13);
            this.clusterLabel.TabIndex = 2;
            this.clusterLabel.Text = "Cluster Field:";
            // 
            // clusterComboBox
            // 
            this.clusterComboBox.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.clusterComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.clusterComboBox.FormattingEnabled = true;
            this.clusterComboBox.Location = new System.Drawing.Point(133, 34);
            this.clusterComboBox.Name = "cbClusterField";
            this.clusterComboBox.Size = new System.Drawing.Size(298, 21);
            this.clusterComboBox.TabIndex = 3;
            // 
            // clusterContextMenu
            // 
            this.clusterContextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.clusterContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.clusterMenuItem});
            this.clusterContextMenu.Name = "addNewColumn";
            this.clusterContextMenu.Size = new System.Drawing.Size(124, 42);
            // 
            // clusterMenuItem
            // 
            this.clusterMenuItem.Image = ( (System.Drawing.Image)( global::ImageResources.GetBitmap183() ) );
            this.clusterMenuItem.Name = "strName";
            this.clusterMenuItem.Size = new System.Drawing.Size(123, 38);
            this.clusterMenuItem.Text = "String";
            // 
            // categoryContextMenu
            // 
            this.categoryContextMenu.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.categoryContextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAllItem,
            this.clearSelectionItem,
            this.zoomItem,
            this.firstSeparator,
            this.exportItem,
            this.importItem,
            this.secondSeparator,
            this.refreshItem,
            this.deleteItem});
            this.categoryContextMenu.Name = "addNewColumn";
            this.categoryContextMenu.Size = new System.Drawing.Size(201, 282);
            // 
            // selectAllItem
            // 
            this.selectAllItem.Image = ( (System.Drawing.Image)( resources.GetObject("sumItem.Image") ) );
            this.selectAllItem.Name = "sumItem";
            this.selectAllItem.Size = new System.Drawing.Size(200, 38);
            this.selectAllItem.Text = "Sum value";
            // 
            // clearSelectionItem
            // 
            this.clearSelectionItem.Image = ( (System.Drawing.Image)( global::ImageResources.GetBitmap183() ) );
            this.clearSelectionItem.Name = "avgItem";
            this.clearSelectionItem.Size = new System.Drawing.Size(200, 38);
            this.clearSelectionItem.Text = "Average value";
            // 
            // zoomItem
            // 
            this.zoomItem.Image = ( (System.Drawing.Image)( global::ImageResources.GetBitmap045() ) );
            this.zoomItem.Name = "strctrlfill";
            this.zoomItem.Size = new System.Drawing.Size(200, 38);
            this.zoomItem.Text = "Clear Cells";
            // 
            // firstSeparator
            // 
            this.firstSeparator.Name = "toolStripSeparator1";
            this.firstSeparator.Size = new System.Drawing.Size(197, 6);
            // 
            // exportItem
            // 
            this.exportItem.Image = ( (System.Drawing.Image)( global::ImageResources.GetBitmap215() ) );
            this.exportItem.Name = "cutItem";
            this.exportItem.Size = new System.Drawing.Size(200, 38);
            this.exportItem.Text = "Cut";
            // 
            // importItem
            // 
            this.importItem.Image = ( (System.Drawing.Image)( global::ImageResources.GetBitmap138() ) );
            this.importItem.Name = "copyItem";
            this.importItem.Size = new System.Drawing.Size(200, 38);
            this.importItem.Text = "Copy";
            // 
            // secondSeparator
            // 
            this.secondSeparator.Name = "toolStripSeparator2";
            this.secondSeparator.Size = new System.Drawing.Size(197, 6);
            // 
            // refreshItem
            // 
            this.refreshItem.Image = ( (System.Drawing.Image)( global::ImageResources.GetBitmap123() ) );
            this.refreshItem.Name = "paste1Item";
            this.refreshItem.Size = new System.Drawing.Size(200, 38);
            this.refreshItem.Text = "Paste";
            // 
            // deleteItem
            // 
            this.deleteItem.Name = "paste2Item";
            this.deleteItem.Size = new System.Drawing.Size(200, 38);
            this.deleteItem.Text = "Clear contents";
            // 
            // onlyHighlightedCheckBox
            // 
            this.onlyHighlightedCheckBox.AutoSize = true;
            this.onlyHighlightedCheckBox.Location = new System.Drawing.Point(14, 61);
            this.onlyHighlightedCheckBox.Name = "chkHighlighted";
            this.onlyHighlightedCheckBox.Size = new System.Drawing.Size(90, 17);
            this.onlyHighlightedCheckBox.TabIndex = 5;
            this.onlyHighlightedCheckBox.Tag = "";
            this.onlyHighlightedCheckBox.Text = "Highlighted Only";
            this.onlyHighlightedCheckBox.UseVisualStyleBackColor = true;
            // 
            // onlyVisibleCheckBox
            // 
            this.onlyVisibleCheckBox.AutoSize = true;
            this.onlyVisibleCheckBox.Location = new System.Drawing.Point(133, 61);
            this.onlyVisibleCheckBox.Name = "chkScene";
            this.onlyVisibleCheckBox.Size = new System.Drawing.Size(78, 17);
            this.onlyVisibleCheckBox.TabIndex = 6;
            this.onlyVisibleCheckBox.Text = "Visible Only";
            this.onlyVisibleCheckBox.UseVisualStyleBackColor = true;
            // 
            // distanceLabel
            // 
            this.distanceLabel.AutoSize = true;
            this.distanceLabel.Location = new System.Drawing.Point(11, 125);
            this.distanceLabel.Name = "lblDistance";
            this.distanceLabel.Size = new System.Drawing.Size(116, 13);
            this.distanceLabel.TabIndex = 15;
            this.distanceLabel.Text = "Cluster within distance";
            // 
            // distanceBox
            // 
            this.distanceBox.DecimalPlaces = 1;
            this.distanceBox.Location = new System.Drawing.Point(133, 123);
            this.distanceBox.Maximum = new decimal(new int[] {
            276447231,
            23283,
            0,
            0});
            this.distanceBox.Minimum = new decimal(new int[] {
            1316134911,
            2328,
            0,
            -2147483648});
            this.distanceBox.Name = "numDistance";
            this.distanceBox.Size = new System.Drawing.Size(65, 20);
            this.distanceBox.TabIndex = 16;
            // 
            // clusterButton
            // 
            this.clusterButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.clusterButton.Location = new System.Drawing.Point(461, 180);
            this.clusterButton.Name = "cbCluster";
            this.clusterButton.Size = new System.Drawing.Size(75, 29);
            this.clusterButton.TabIndex = 19;
            this.clusterButton.Text = "Cluster";
            this.clusterButton.Click += new System.EventHandler(this.OnClusterClick);
            // 
            // clearButton
            // 
            this.clearButton.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.clearButton.Location = new System.Drawing.Point(431, 61);
            this.clearButton.Name = "cbClear";
            this.clearButton.Size = new System.Drawing.Size(107, 23);
            this.clearButton.TabIndex = 7;
            this.clearButton.Text = "Clear ClusterId";
            this.clearButton.Click += new System.EventHandler(this.OnClearClick);
            // 
            // statusStrip
            // 
            this.statusStrip.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.statusStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.statusLabel});
            this.statusStrip.Location = new System.Drawing.Point(0, 209);
            this.statusStrip.Name = "statusStrip1";
            this.statusStrip.Size = new System.Drawing.Size(543, 22);
            this.statusStrip.TabIndex = 20;
            // 
            // statusLabel
            // 
            this.statusLabel.Name = "textStatus";
            this.statusLabel.Size = new System.Drawing.Size(39, 17);
            this.statusLabel.Text = "Ready";
            // 
            // categoryLabel
            // 
            this.categoryLabel.AutoSize = true;
            this.categoryLabel.Location = new System.Drawing.Point(10, 94);
            this.categoryLabel.Name = "lblCategoryNames";
            this.categoryLabel.Size = new System.Drawing.Size(87, 13);
            this.categoryLabel.TabIndex = 8;
            this.categoryLabel.Text = "Category Fields:";
            // 
            // layerChoices
            // 
            this.layerChoices.Anchor = ( (System.Windows.Forms.AnchorStyles)( ( ( System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left )
                        | System.Windows.Forms.AnchorStyles.Right ) ) );
            this.layerChoices.ExcludeBackground = true;
            this.layerChoices.Location = new System.Drawing.Point(133, 7);
            this.layerChoices.Manager = null;
            this.layerChoices.Margin = new System.Windows.Forms.Padding(6);
            this.layerChoices.Name = "ucLayerChoices";
            this.layerChoices.OnlyWithData = true;
            this.layerChoices.SelectedLayer = null;
            this.layerChoices.Size = new System.Drawing.Size(298, 21);
            this.layerChoices.TabIndex = 1;
            this.layerChoices.SelectedLayerChanged += new System.EventHandler(this.OnSelectedLayerChanged);
            // 
            // frmDistanceCluster
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(543, 231);
            this.Controls.Add(this.categoryComboBox);
            this.Controls.Add(this.categoryLabel);
            this.Controls.Add(this.statusStrip);
            this.Controls.Add(this.clearButton);
            this.Controls.Add(this.clusterButton);
            this.Controls.Add(this.distanceBox);
            this.Controls.Add(this.distanceLabel);
            this.Controls.Add(this.onlyVisibleCheckBox);
            this.Controls.Add(this.onlyHighlightedCheckBox);
            this.Controls.Add(this.layerChoices);
            this.Controls.Add(this.addColumnButton);
            this.Controls.Add(this.clusterComboBox);
            this.Controls.Add(this.layerLabel);
            this.Controls.Add(this.clusterLabel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ( (System.Drawing.Icon)( resources.GetObject("$this.Icon") ) );
            this.MaximumSize = new System.Drawing.Size(595, 435);
            this.MinimumSize = new System.Drawing.Size(352, 270);
            this.Name = "frmDistanceCluster";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Distance Cluster";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.OnFormLoad);
            this.clusterContextMenu.ResumeLayout(false);
            this.categoryContextMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.distanceBox)).EndInit();
            this.statusStrip.ResumeLayout(false);
            this.statusStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label layerLabel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label clusterLabel;
        private System.Windows.Forms.ComboBox clusterComboBox;
        private DevExpress.XtraEditors.SimpleButton addColumnButton;
        private System.Windows.Forms.ContextMenuStrip clusterContextMenu;
        private System.Windows.Forms.ToolStripMenuItem clusterMenuItem;
        private System.Windows.Forms.ContextMenuStrip categoryContextMenu;
        private System.Windows.Forms.ToolStripMenuItem selectAllItem;
        private System.Windows.Forms.ToolStripMenuItem clearSelectionItem;
        private System.Windows.Forms.ToolStripMenuItem zoomItem;
        private System.Windows.Forms.ToolStripSeparator firstSeparator;
        private System.Windows.Forms.ToolStripMenuItem exportItem;
        private System.Windows.Forms.ToolStripMenuItem importItem;
        private System.Windows.Forms.ToolStripSeparator secondSeparator;
        private System.Windows.Forms.ToolStripMenuItem refreshItem;
        private System.Windows.Forms.ToolStripMenuItem deleteItem;
        private BrireLix.Spatial.Controls.UserControls.ucLayerChoices layerChoices;
        private System.Windows.Forms.CheckBox onlyHighlightedCheckBox;
        private System.Windows.Forms.CheckBox onlyVisibleCheckBox;
        private System.Windows.Forms.Label distanceLabel;
        private System.Windows.Forms.NumericUpDown distanceBox;
        private DevExpress.XtraEditors.SimpleButton clusterButton;
        private DevExpress.XtraEditors.SimpleButton clearButton;
        private System.Windows.Forms.StatusStrip statusStrip;
        private System.Windows.Forms.ToolStripStatusLabel statusLabel;
        private System.Windows.Forms.ComboBox categoryComboBox;
        private System.Windows.Forms.Label categoryLabel;
    }
}
