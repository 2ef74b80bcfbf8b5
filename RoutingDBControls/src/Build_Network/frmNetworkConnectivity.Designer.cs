using System;
namespace RoutingDBControls.Build_Network
{
    partial class frmNetworkConnectivity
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(
                typeof(frmNetworkConnectivity));
            this.propGrid = new DevExpress.XtraVerticalGrid.PropertyGridControl();
            this.repRowSpinEdit = new DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit();
            this.rowNodeCount = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.rowBaseNode = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.rowReachable = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.rowOneway = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.rowCanReach = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.rowPartial = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.rowUnreachable = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            this.btnRemoveNoAccess = new System.Windows.Forms.Button();
            this.rowStatus = new DevExpress.XtraVerticalGrid.Rows.EditorRow();
            ((System.ComponentModel.ISupportInitialize)(this.propGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repRowSpinEdit)).BeginInit();
            this.SuspendLayout();
            //
            // propGrid
            //
            this.propGrid.Anchor = ((System.Windows.Forms.AnchorStyles)
                ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                   | System.Windows.Forms.AnchorStyles.Left)
                  | System.Windows.Forms.AnchorStyles.Right)));
            this.propGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.propGrid.Location = new System.Drawing.Point(2, 4);
            this.propGrid.Name = "propGrid";
            this.propGrid.OptionsBehavior.AllowRecordComparison = false;
            this.propGrid.OptionsBehavior.AllowSort = false;
            this.propGrid.OptionsBehavior.PropertySort = DevExpress.XtraVerticalGrid.PropertySort.NoSort;
            this.propGrid.OptionsBehavior.UseEnterAsTab = true;
            this.propGrid.OptionsCollectionEditor.AllowMultiSelect = false;
            this.propGrid.OptionsCollectionEditor.AllowSearch = false;
            this.propGrid.OptionsMenu.ShowConditionalFormattingItem = true;
            this.propGrid.OptionsView.AllowReadOnlyRowAppearance = DevExpress.Utils.DefaultBoolean.True;
            this.propGrid.RecordWidth = 47;
            this.propGrid.RepositoryItems.AddRange(
                new DevExpress.XtraEditors.Repository.RepositoryItem[] {this.repRowSpinEdit});
            this.propGrid.RowHeaderWidth = 153;
            this.propGrid.Rows.AddRange(new DevExpress.XtraVerticalGrid.Rows.BaseRow[]
                {
                    this.rowNodeCount, this.rowBaseNode, this.rowReachable, this.rowOneway, this.rowCanReach,
                    this.rowPartial, this.rowUnreachable, this.rowStatus
                });
            this.propGrid.Size = new System.Drawing.Size(432, 203);
            this.propGrid.TabIndex = 0;
            //
            // repRowSpinEdit
            //
            this.repRowSpinEdit.AutoHeight = false;
            this.repRowSpinEdit.Buttons.AddRange(
                new DevExpress.XtraEditors.Controls.EditorButton[]
                {
                    new DevExpress.XtraEditors.Controls.EditorButton(
                        DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)
                });
            this.repRowSpinEdit.DisplayFormat.FormatString = "n0";
            this.repRowSpinEdit.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.repRowSpinEdit.IsFloatValue = false;
            this.repRowSpinEdit.MaskSettings.Set("mask", "N0");
            this.repRowSpinEdit.Name = "repRowSpinEdit";
            //
            // rowNodeCount
            //
            this.rowNodeCount.Name = "rowNodeCount";
            this.rowNodeCount.Properties.AllowEdit = false;
            this.rowNodeCount.Properties.Caption = "Node Count";
            this.rowNodeCount.Properties.DisplayFormat.FormatString = "n0";
            this.rowNodeCount.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.rowNodeCount.Properties.FieldName = "NodeCount";
            this.rowNodeCount.Properties.ReadOnly = true;
            this.rowNodeCount.Properties.ToolTip = "The number of Nodes in the network." + Environment.NewLine +
                                                   "(validated on Model Execution)";
            //
            // rowBaseNode
            //
            this.rowBaseNode.Name = "rowBaseNode";
            this.rowBaseNode.Properties.Caption = "Base Node";
            this.rowBaseNode.Properties.DisplayFormat.FormatString = "n0";
            this.rowBaseNode.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.rowBaseNode.Properties.FieldName = "BaseNodeIndex";
            this.rowBaseNode.Properties.RowEdit = this.repRowSpinEdit;
            this.rowBaseNode.Properties.ToolTip =
                "The Node in the network that all accessibility calculations are made against.";
            //
            // rowReachable
            //
            this.rowReachable.Name = "rowReachable";
            this.rowReachable.Properties.Caption = "Reachable";
            this.rowReachable.Properties.FieldName = "NodesReachable";
            this.rowReachable.Properties.ReadOnly = true;
            this.rowReachable.Properties.ToolTip =
                "The number of Nodes (including the base Node) that can access all other Nodes in the network.";
            //
            // rowOneway
            //
            this.rowOneway.Name = "rowOneway";
            this.rowOneway.Properties.Caption = "Undirected Links";
            this.rowOneway.Properties.DisplayFormat.FormatString = "n0";
            this.rowOneway.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.rowOneway.Properties.FieldName = "OnewayCount";
            this.rowOneway.Properties.ReadOnly = true;
            this.rowOneway.Properties.ToolTip =
                "The total count of Links that do not represent a two-way connection in the network.";
            //
            // rowCanReach
            //
            this.rowCanReach.Name = "rowCanReach";
            this.rowCanReach.Properties.Caption = "Can Reach";
            this.rowCanReach.Properties.DisplayFormat.FormatString = "n0";
            this.rowCanReach.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.rowCanReach.Properties.FieldName = "NodesCanReach";
            this.rowCanReach.Properties.ReadOnly = true;
            this.rowCanReach.Properties.ToolTip =
                "The number of Nodes (including the base Node) that can be accessed from the Base Node (at least)";
            //
            // rowPartial
            //
            this.rowPartial.Name = "rowPartial";
            this.rowPartial.Properties.Caption = "Partially Reachable";
            this.rowPartial.Properties.DisplayFormat.FormatString = "n0";
            this.rowPartial.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.rowPartial.Properties.FieldName = "NodesPartiallyReachable";
            this.rowPartial.Properties.ReadOnly = true;
            //
            // rowUnreachable
            //
            this.rowUnreachable.Name = "rowUnreachable";
            this.rowUnreachable.Properties.Caption = "Unreachable";
            this.rowUnreachable.Properties.DisplayFormat.FormatString = "n0";
            this.rowUnreachable.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.rowUnreachable.Properties.FieldName = "NodesUnreachable";
            this.rowUnreachable.Properties.ReadOnly = true;
            //
            // btnRemoveNoAccess
            //
            this.btnRemoveNoAccess.Anchor =
                ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom
                                                      | System.Windows.Forms.AnchorStyles.Left)));
            this.btnRemoveNoAccess.Location = new System.Drawing.Point(12, 215);
            this.btnRemoveNoAccess.Name = "btnRemoveNoAccess";
            this.btnRemoveNoAccess.Size = new System.Drawing.Size(140, 28);
            this.btnRemoveNoAccess.TabIndex = 1;
            this.btnRemoveNoAccess.Text = "Remove Unreachable";
            this.btnRemoveNoAccess.UseVisualStyleBackColor = true;
            this.btnRemoveNoAccess.Click += new System.EventHandler(this.btnRemoveNoAccess_Click);
            //
            // rowStatus
            //
            this.rowStatus.Name = "rowStatus";
            this.rowStatus.Properties.Caption = "Status";
            this.rowStatus.Properties.DisplayFormat.FormatString = "n0";
            this.rowStatus.Properties.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.rowStatus.Properties.FieldName = "NetworkConnectivityStatus";
            this.rowStatus.Properties.ReadOnly = true;
            this.rowStatus.Properties.ToolTip = "The connectivity status of the network." + Environment.NewLine +
                                                "(validated on Model Execution)";
            //
            // frmNetworkConnectivity
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(435, 250);
            this.Controls.Add(this.btnRemoveNoAccess);
            this.Controls.Add(this.propGrid);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "frmNetworkConnectivity";
            this.Text = "Network Connectivity";
            ((System.ComponentModel.ISupportInitialize)(this.propGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repRowSpinEdit)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion

        private DevExpress.XtraVerticalGrid.PropertyGridControl propGrid;
        private DevExpress.XtraEditors.Repository.RepositoryItemSpinEdit repRowSpinEdit;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowNodeCount;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowBaseNode;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowReachable;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowOneway;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowCanReach;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowPartial;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowUnreachable;
        private System.Windows.Forms.Button btnRemoveNoAccess;
        private DevExpress.XtraVerticalGrid.Rows.EditorRow rowStatus;
    }
}
