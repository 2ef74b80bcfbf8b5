/*
 * Sums chosen numeric columns for chosen map layers, counting the visible geometries that pass a
 * caller's filter inside a bounding box. The grid's main view binds to a LayerAggregationSet, with
 * one row per layer, and gridView2 is the detail template for each layer's ColumnAggregation rows.
 * Calculate resets and then refills each Count and Value from the DataRow tagged on each geometry;
 * RefreshData must follow so the grid shows the new figures. Manager must be set before layers can
 * be picked, and the column lookup is rebuilt for the parent layer each time a detail editor
 * opens.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using BrireLix.Spatial.VU;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace BrireLix.Spatial.Controls.UserControls
{
    public class ucDynamicAggregation : UserControl //Contains aggregation sets, one for each aggregated layer
    {
        /// <summary>
        /// One layer with its match count and the columns to sum; the constructor seeds one blank
        /// ColumnAggregation so the detail level starts with a row to fill in.
        /// </summary>
        public class LayerAggregation
        {
            Layer mLayer = null;
            int mCount = 0;
            BindingList<ColumnAggregation> mColumns = new BindingList<ColumnAggregation>(); //columns to aggregate

            public LayerAggregation()
            {
                mColumns.Add(new ColumnAggregation());
            }

            public Layer Layer { get { return mLayer; } set { mLayer = value; } }
            public BindingList<ColumnAggregation> Columns { get { return mColumns; } }

            /// <summary>
            /// Number of geometries counted by the last Calculate: visible, passing the filter and
            /// tagged with a DataRow.
            /// </summary>
            public Int32 Count { get { return mCount; } set { mCount = value; } }
        }

        public class LayerAggregationSet : BindingList<LayerAggregation>
        {
            /// <summary>
            /// For each layer, walks the geometries returned for the bounds and keeps those that
            /// are Visible and pass filter; filter is never called for hidden ones. Each kept row
            /// adds its column values to the sums, so geometries with Values 2.5, DBNull and 4 give
            /// Count 3 and Value 6.5.
            /// </summary>
            public void Calculate(Func<Geometry, bool> filter, BoundingBox bounds)
            {
                foreach (LayerAggregation set in this) //Iterate layers
                {
                    // Zeroing comes before the null-layer skip, so a row with no layer chosen
                    // shows zeros and not figures from an earlier run.
                    set.Count = 0;
                    foreach (ColumnAggregation aggregation in set.Columns) aggregation.Value = 0;
                    if (set.Layer == null) continue;

                    // This is where we aggregate
                    foreach (Geometry geo in set.Layer.AllGeometriesInBounds(bounds))
                    {
                        if (geo.Visible && filter(geo))
                        {
                            DataRow row = geo.Tag as DataRow;
                            // Geometries without a DataRow tag are neither counted nor summed.
                            if (row != null)
                            {
                                set.Count++;
                                foreach (ColumnAggregation aggregation in set.Columns) //Iterate aggregated columns
                                {
                                    // The ordinal is looked up through each row's own table, so a
                                    // column missing from that table adds nothing and raises no
                                    // error.
                                    Int32 ordinal = row.Table.Columns.IndexOf(aggregation.ColumnName);
                                    if (ordinal >= 0)
                                    {
                                        Object value = row[ordinal];
                                        // DBNull cells are skipped; Int32 and Double values, the
                                        // types the column lookup offers, both widen to Double.
                                        if (value != DBNull.Value) aggregation.Value += System.Convert.ToDouble(value);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        public class ColumnAggregation
        {
            String mColumnName;
            Double mValue = 0;

            public ColumnAggregation() { }

            public String ColumnName { get { return mColumnName; } set { mColumnName = value; } }
            public Double Value { get { return mValue; } set { mValue = value; } }
        }


        SceneManager mManager;
        LayerAggregationSet mAggregations = new LayerAggregationSet();
        private DevExpress.XtraGrid.GridControl gridControl1;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView1;
        private DevExpress.XtraGrid.Columns.GridColumn colColumnName;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit2;
        private DevExpress.XtraGrid.Views.Grid.GridView gridView2;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
        private DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit repositoryItemLookUpEdit1;
        private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.ContextMenuStrip LayerAggregationsContextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem deleteLayerContextMenuItem;
        private DevExpress.XtraGrid.Columns.GridColumn colValueText;

        public ucDynamicAggregation()
        {
            InitializeComponent(); //Must be before anything else

            // The grid holds the BindingList itself, so rows added or removed later through
            // Aggregations appear without rebinding.
            gridControl1.DataSource = Aggregations;
        }

        public SceneManager Manager
        {
            get { return mManager; }
            set
            {
                mManager = value;
                if (mManager != null)
                {
                    // The layer lookup shows each layer by Description; setting Manager to null
                    // leaves the old list in place.
                    this.repositoryItemLookUpEdit2.DataSource = mManager.LayerSet.ItemsPlusDescendentsReverse;
                    this.repositoryItemLookUpEdit2.DisplayMember = nameof(Layer.Description);
                }
            }
        }

        public LayerAggregationSet Aggregations { get { return mAggregations; } }

        public void RefreshData()
        {
            // The aggregation classes raise no property-change notifications, so new Count and
            // Value figures appear only after each view is refreshed.
            foreach (GridView view in gridControl1.Views) view.RefreshData();
        }

        /// <summary>
        /// Wired to the detail view, whose SourceRow is the parent LayerAggregation. Only Double
        /// and Int32 columns of that layer's DataTable are offered; if the layer has none or its
        /// Data is not a DataTable, the previous list stays.
        /// </summary>
        private void gridView1_ShowingEditor(object sender, CancelEventArgs e)
        {
            GridView view = sender as GridView;
            LayerAggregation aggregation = view.SourceRow as LayerAggregation; // To get the layer
            DataTable table = aggregation != null && aggregation.Layer != null ? aggregation.Layer.Data as DataTable : null;
            if (table != null) // Populate combo
            {
                repositoryItemLookUpEdit1.DataSource = new List<DataColumn>(from p in table.Columns.Cast<DataColumn>() where p.DataType == typeof(Double) || p.DataType == typeof(Int32) select p);
                repositoryItemLookUpEdit1.ValueMember = nameof(DataColumn.ColumnName);
                repositoryItemLookUpEdit1.DisplayMember = nameof(DataColumn.ColumnName);
            }
        }


        /// <summary>
        /// The menu serves both levels: the type of the focused row decides whether a whole layer
        /// or a single column is removed.
        /// </summary>
        private void deleteLayerContextMenuItem_Click(object sender, EventArgs e)
        {
            GridView view = (gridControl1.FocusedView) as GridView;
            LayerAggregation aggregation = view.GetFocusedRow() as LayerAggregation;
            if (aggregation != null)
            {
                // Only Yes removes the row; No and Cancel both leave it.
                if (MessageBox.Show("Are you sure you want to remove this layer from the analysis?", "Confirm Delete", MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;
                mAggregations.Remove(aggregation);
            }
            else // Is the focused row a ColumnAggregation
            {
                ColumnAggregation columnAggregation = view.GetFocusedRow() as ColumnAggregation;
                if (columnAggregation != null)
                {
                    // In the detail view SourceRow is the parent layer, whose Columns list owns
                    // the focused row.
                    LayerAggregation n = view.SourceRow as LayerAggregation;
                    if (MessageBox.Show("Are you sure you want to remove that column from the analysis?", "Confirm Delete", MessageBoxButtons.YesNoCancel) != DialogResult.Yes) return;
                    n.Columns.Remove(columnAggregation);
                }
            }
        }

        private void gridView1_ShownEditor(object sender, EventArgs e)
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the grid with gridView1 as the main view and gridView2 as the detail template,
        /// each with its own lookup editor, and attaches the delete menu.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DevExpress.XtraGrid.GridLevelNode gridLevelNode1 = new DevExpress.XtraGrid.GridLevelNode();
            this.gridView2 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemLookUpEdit1 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gridControl1 = new DevExpress.XtraGrid.GridControl();
            this.LayerAggregationsContextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.deleteLayerContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.colColumnName = new DevExpress.XtraGrid.Columns.GridColumn();
            this.repositoryItemLookUpEdit2 = new DevExpress.XtraEditors.Repository.RepositoryItemLookUpEdit();
            this.colValueText = new DevExpress.XtraGrid.Columns.GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).BeginInit();
            this.LayerAggregationsContextMenuStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit2)).BeginInit();
            this.SuspendLayout();
            // 
            // gridView2
            // 
            this.gridView2.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gridColumn1,
            this.gridColumn2});
            this.gridView2.GridControl = this.gridControl1;
            this.gridView2.Name = StringTable.alp(-136067206);
            this.gridView2.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView2.OptionsView.ShowGroupPanel = false;
            this.gridView2.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowingEditor);
            this.gridView2.ShownEditor += new System.EventHandler(this.gridView1_ShownEditor);
            // 
            // gridColumn1
            // 
            this.gridColumn1.Caption = StringTable.alp(-136067190);
            this.gridColumn1.ColumnEdit = this.repositoryItemLookUpEdit1;
            this.gridColumn1.FieldName = "ColumnName";
            this.gridColumn1.Name = StringTable.alp(-136131404);
            this.gridColumn1.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumn1.OptionsFilter.AllowAutoFilter = false;
            this.gridColumn1.Visible = true;
            this.gridColumn1.VisibleIndex = 0;
            // 
            // repositoryItemLookUpEdit1
            // 
            this.repositoryItemLookUpEdit1.AutoHeight = false;
            this.repositoryItemLookUpEdit1.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemLookUpEdit1.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("ColumnName", StringTable.alp(-136067190))});
            this.repositoryItemLookUpEdit1.Name = StringTable.alp(-136067175);
            this.repositoryItemLookUpEdit1.NullText = StringTable.alp(-136067145);
            // 
            // gridColumn2
            // 
            this.gridColumn2.Caption = StringTable.alp(-136067123);
            this.gridColumn2.DisplayFormat.FormatString = StringTable.alp(-136118837);
            this.gridColumn2.DisplayFormat.FormatType = DevExpress.Utils.FormatType.Numeric;
            this.gridColumn2.FieldName = StringTable.alp(-136144872);
            this.gridColumn2.Name = StringTable.alp(-136067113);
            this.gridColumn2.OptionsColumn.AllowEdit = false;
            this.gridColumn2.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gridColumn2.OptionsColumn.ReadOnly = true;
            this.gridColumn2.OptionsFilter.AllowAutoFilter = false;
            this.gridColumn2.Visible = true;
            this.gridColumn2.VisibleIndex = 1;
            // 
            // gridControl1
            // 
            this.gridControl1.ContextMenuStrip = this.LayerAggregationsContextMenuStrip;
            this.gridControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            gridLevelNode1.LevelTemplate = this.gridView2;
            gridLevelNode1.RelationName = StringTable.alp(-136158850);
            this.gridControl1.LevelTree.Nodes.AddRange(new DevExpress.XtraGrid.GridLevelNode[] {
            gridLevelNode1});
            this.gridControl1.Location = new System.Drawing.Point(0, 0);
            this.gridControl1.MainView = this.gridView1;
            this.gridControl1.Name = StringTable.alp(-136143499);
            this.gridControl1.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.repositoryItemLookUpEdit2,
            this.repositoryItemLookUpEdit1});
            this.gridControl1.Size = new System.Drawing.Size(503, 316);
            this.gridControl1.TabIndex = 0;
            this.gridControl1.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gridView1,
            this.gridView2});
            // 
            // LayerAggregationsContextMenuStrip
            // 
            this.LayerAggregationsContextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteLayerContextMenuItem});
            this.LayerAggregationsContextMenuStrip.Name = StringTable.alp(-136067099);
            this.LayerAggregationsContextMenuStrip.Size = new System.Drawing.Size(108, 26);
            // 
            // deleteLayerContextMenuItem
            // 
            this.deleteLayerContextMenuItem.Image = ImageResources.GetBitmap153();
            this.deleteLayerContextMenuItem.Name = StringTable.alp(-136146279);
            this.deleteLayerContextMenuItem.Size = new System.Drawing.Size(107, 22);
            this.deleteLayerContextMenuItem.Text = StringTable.alp(-136133165);
            this.deleteLayerContextMenuItem.Click += new System.EventHandler(this.deleteLayerContextMenuItem_Click);
            // 
            // gridView1
            // 
            this.gridView1.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.colColumnName,
            this.colValueText});
            this.gridView1.GridControl = this.gridControl1;
            this.gridView1.Name = StringTable.alp(-136143496);
            this.gridView1.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gridView1.OptionsView.ShowGroupPanel = false;
            // 
            // colColumnName
            // 
            this.colColumnName.Caption = StringTable.alp(-136067093);
            this.colColumnName.ColumnEdit = this.repositoryItemLookUpEdit2;
            this.colColumnName.FieldName = StringTable.alp(-136067093);
            this.colColumnName.Name = StringTable.alp(-136067073);
            this.colColumnName.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colColumnName.Visible = true;
            this.colColumnName.VisibleIndex = 0;
            // 
            // repositoryItemLookUpEdit2
            // 
            this.repositoryItemLookUpEdit2.AutoHeight = false;
            this.repositoryItemLookUpEdit2.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.repositoryItemLookUpEdit2.Columns.AddRange(new DevExpress.XtraEditors.Controls.LookUpColumnInfo[] {
            new DevExpress.XtraEditors.Controls.LookUpColumnInfo("Description", StringTable.alp(-136067093))});
            this.repositoryItemLookUpEdit2.Name = StringTable.alp(-136067571);
            this.repositoryItemLookUpEdit2.NullText = StringTable.alp(-136067560);
            // 
            // colValueText
            // 
            this.colValueText.Caption = StringTable.alp(-136143449);
            this.colValueText.FieldName = StringTable.alp(-136143449);
            this.colValueText.Name = StringTable.alp(-136143445);
            this.colValueText.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.True;
            this.colValueText.Visible = true;
            this.colValueText.VisibleIndex = 1;
            // 
            // ucDynamicAggregation
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gridControl1);
            this.Name = StringTable.alp(-136067535);
            this.Size = new System.Drawing.Size(503, 316);
            ((System.ComponentModel.ISupportInitialize)(this.gridView2)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gridControl1)).EndInit();
            this.LayerAggregationsContextMenuStrip.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repositoryItemLookUpEdit2)).EndInit();
            this.ResumeLayout(false);
        }
    }

}
