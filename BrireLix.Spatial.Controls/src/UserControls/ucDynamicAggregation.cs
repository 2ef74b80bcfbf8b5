/*
 * Keeps a bindable list of layer aggregations and shows it in a master-detail grid, with layer
 * rows and their counts on top and each layer's column rows and sums nested below. Calculate
 * zeroes every count and sum, then walks each layer's geometries inside a bounding box. It counts
 * the visible ones that pass the caller's filter and carry a DataRow, and adds up their chosen
 * column values. The aggregation classes raise no change notifications, so RefreshData must follow
 * Calculate before the grid shows the new numbers. Manager must be set before the layer lookup
 * offers any layers.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.UserControls
{
    public class ucDynamicAggregation : UserControl
    {
        private SceneManager _Manager;
        private System.ComponentModel.IContainer components;
        private GridControl gdMain;
        private GridView gvMain;
        private GridColumn gcLayer;
        private GridColumn gcCount;
        private RepositoryItemLookUpEdit repLayerLookup;
        private GridView gvColumns;
        private GridColumn gcColumnName;
        private RepositoryItemLookUpEdit repLookupColumn;
        private GridColumn gcValue;
        private ContextMenuStrip ctxMain;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private LayerAggregationSet _Aggregations = new LayerAggregationSet();

        public class LayerAggregationSet : BindingList<LayerAggregation>
        {
            public LayerAggregationSet() { }

            /// <summary>
            /// Each call rebuilds the totals from scratch. For example, three visible geometries
            /// that pass the filter, whose column values are 2, DBNull and 5, give Count 3 and
            /// Value 7.
            /// </summary>
            public void Calculate(Func<Geometry,bool> filter, BoundingBox bounds)
            {
                foreach (LayerAggregation agg in this)
                {
                    agg.Count = 0;
                    foreach (ColumnAggregation ggc in agg.Columns)
                    {
                        ggc.Value = 0;
                    }

                    // Start the numbers crunching
                    if (agg.Layer == null)
                        continue;
                    foreach (Geometry g in agg.Layer.AllGeometriesInBounds(bounds))
                        if (g.Visible && filter(g))
                        {
                            // A geometry whose Tag is not a DataRow is left out of the count as
                            // well as the sums.
                            DataRow r = g.Tag as DataRow;
                            if (r != null)
                            {
                                agg.Count += 1;
                                foreach (ColumnAggregation ggc in agg.Columns)
                                {
                                    // The column is looked up by name on every row, so a name
                                    // missing from this layer's table adds nothing rather than
                                    // failing.
                                    int ix = r.Table.Columns.IndexOf(ggc.ColumnName);
                                    if (ix >= 0)
                                    {
                                        object O = r[ix];
                                        if (O != DBNull.Value)
                                            ggc.Value += System.Convert.ToDouble(O);
                                    }
                                }
                            }
                        }
                }
            }
        }

        public class LayerAggregation
        {
            /// <summary>
            /// Every new layer row starts with one empty column row, so the nested grid has a slot
            /// ready to pick a column.
            /// </summary>
            public LayerAggregation()
            {
                _Columns.Add(new ColumnAggregation());
            }
            
            private Layer _Layer;
            public Layer Layer
            {
                get { return _Layer; }
                set { _Layer = value; }
            }

            private int _Count;
            public int Count
            {
                get { return _Count; }
                set { _Count = value; }
            }

            private BindingList<ColumnAggregation> _Columns = new BindingList<ColumnAggregation>();
            public BindingList<ColumnAggregation> Columns
            {
                get { return _Columns; }
            }
        }

        public class ColumnAggregation
        {
            private string _ColumnName;
            public string ColumnName
            {
                get { return _ColumnName; }
                set { _ColumnName = value; }
            }

            private double _Value;
            public double Value
            {
                get { return _Value; }
                set { _Value = value; }
            }
        }

        /// <summary>
        /// The grid is bound to the BindingList itself, so adding or removing layers and columns
        /// shows in the grid without rebinding.
        /// </summary>
        public ucDynamicAggregation()
        {
            InitializeComponent();
            gdMain.DataSource = Aggregations;
        }

        public SceneManager Manager
        {
            get
            {
                return _Manager;
            }
            set
            {
                _Manager = value;
                // Setting Manager to null leaves the layer lookup holding the list it had before.
                if (_Manager != null)
                {
                    repLayerLookup.DataSource = _Manager.LayerSet.ItemsPlusDescendentsReverse;
                    repLayerLookup.DisplayMember = "IndentedDescription";
                }
            }
        }

        public LayerAggregationSet Aggregations
        {
            get { return _Aggregations; }
        }

        public void RefreshData()
        {
            // Goes through every view the grid has created, including expanded detail views, so
            // recalculated sums show in open column rows too.
            foreach (GridView G in gdMain.Views)
                G.RefreshData();
        }

        /// <summary>
        /// Sender is the detail view, and its SourceRow is the parent layer row. The column choices
        /// are therefore rebuilt from that layer's table each time an editor opens. Only decimal,
        /// double, int and long columns are offered, and each is stored by name.
        /// </summary>
        private void gvColumns_ShowingEditor(object sender, CancelEventArgs e)
        {
            Layer layer = ((sender as GridView).SourceRow as LayerAggregation).Layer;
            DataTable T = layer != null ? layer.Data as DataTable : null;
            if (T != null)
            {
                repLookupColumn.DataSource =
                    new List<DataColumn>(System.Linq.Enumerable.Cast<DataColumn>
                                             (T.Columns).Where
                                             (c => (c.DataType == typeof(decimal)) || (c.DataType == typeof(double)) ||
                                                   (c.DataType == typeof(int)) || (c.DataType == typeof(long))));
                repLookupColumn.ValueMember = "ColumnName";
                repLookupColumn.DisplayMember = "ColumnName";
            }
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The focused view is either the main view or an expanded detail view, which decides
            // whether a layer or a column is removed.
            GridView grid = (gdMain.FocusedView as GridView);
            LayerAggregation lAgg = grid.GetFocusedRow() as LayerAggregation;
            if (lAgg != null)
            {
                // Any answer other than Yes, Cancel included, leaves the list unchanged.
                if (MessageBox.Show("Are you sure you want to remove the current layer?", "Remove layer from Aggregation", MessageBoxButtons.YesNoCancel) !=
                    DialogResult.Yes)
                    return;
                Aggregations.Remove(lAgg);
            }
            else
            {
                ColumnAggregation cAgg = grid.GetFocusedRow() as ColumnAggregation;
                if (cAgg != null)
                {
                    // In a detail view, SourceRow is the layer row that owns the focused column.
                    LayerAggregation lgg = grid.SourceRow as LayerAggregation;
                    if (MessageBox.Show("Are you sure you want to remove the current column?", "Remove column from Aggregation", MessageBoxButtons.YesNoCancel) !=
                        DialogResult.Yes)
                        return;
                    lgg.Columns.Remove(cAgg);
                }
            }
        }

        private void gvColumns_ShownEditor(object sender, EventArgs e)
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
        /// The level node's RelationName "Columns" matches the LayerAggregation.Columns property,
        /// which is how each layer row gets its nested column grid.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            GridLevelNode gridLevelNode1 = new GridLevelNode();
            this.gvColumns = new GridView();
            this.gcColumnName = new GridColumn();
            this.repLookupColumn = new RepositoryItemLookUpEdit();
            this.gcValue = new GridColumn();
            this.gdMain = new GridControl();
            this.ctxMain = new ContextMenuStrip(this.components);
            this.deleteToolStripMenuItem = new ToolStripMenuItem();
            this.gvMain = new GridView();
            this.gcLayer = new GridColumn();
            this.repLayerLookup = new RepositoryItemLookUpEdit();
            this.gcCount = new GridColumn();
            ((System.ComponentModel.ISupportInitialize)(this.gvColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repLookupColumn)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdMain)).BeginInit();
            this.ctxMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.repLayerLookup)).BeginInit();
            this.SuspendLayout();
            // 
            // gvColumns
            // 
            this.gvColumns.Columns.AddRange(new GridColumn[] {
            this.gcColumnName,
            this.gcValue});
            this.gvColumns.GridControl = this.gdMain;
            this.gvColumns.Name = "gvColumns";
            this.gvColumns.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            this.gvColumns.OptionsView.ShowGroupPanel = false;
            this.gvColumns.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gvColumns_ShowingEditor);
            this.gvColumns.ShownEditor += new System.EventHandler(this.gvColumns_ShownEditor);
            // 
            // gcColumnName
            // 
            this.gcColumnName.Caption = "Column";
            this.gcColumnName.ColumnEdit = this.repLookupColumn;
            this.gcColumnName.FieldName = "ColumnName";
            this.gcColumnName.Name = "gcColumnName";
            this.gcColumnName.OptionsColumn.AllowSort = DefaultBoolean.False;
            this.gcColumnName.OptionsFilter.AllowAutoFilter = false;
            this.gcColumnName.Visible = true;
            this.gcColumnName.VisibleIndex = 0;
            // 
            // repLookupColumn
            // 
            this.repLookupColumn.AutoHeight = false;
            this.repLookupColumn.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.repLookupColumn.Columns.AddRange(new LookUpColumnInfo[] {
            new LookUpColumnInfo("ColumnName", "Column")});
            this.repLookupColumn.Name = "repLookupColumn";
            this.repLookupColumn.NullText = "<Choose Column>";
            // 
            // gcValue
            // 
            this.gcValue.Caption = "Sum";
            this.gcValue.DisplayFormat.FormatString = "0.00";
            this.gcValue.DisplayFormat.FormatType = FormatType.Numeric;
            this.gcValue.FieldName = "Value";
            this.gcValue.Name = "gcValue";
            this.gcValue.OptionsColumn.AllowEdit = false;
            this.gcValue.OptionsColumn.AllowSort = DefaultBoolean.False;
            this.gcValue.OptionsColumn.ReadOnly = true;
            this.gcValue.OptionsFilter.AllowAutoFilter = false;
            this.gcValue.Visible = true;
            this.gcValue.VisibleIndex = 1;
            // 
            // gdMain
            // 
            this.gdMain.ContextMenuStrip = this.ctxMain;
            this.gdMain.Dock = DockStyle.Fill;
            gridLevelNode1.LevelTemplate = this.gvColumns;
            gridLevelNode1.RelationName = "Columns";
            this.gdMain.LevelTree.Nodes.AddRange(new GridLevelNode[] {
            gridLevelNode1});
            this.gdMain.Location = new Point(0, 0);
            this.gdMain.MainView = this.gvMain;
            this.gdMain.Name = "gdMain";
            this.gdMain.RepositoryItems.AddRange(new RepositoryItem[] {
            this.repLayerLookup,
            this.repLookupColumn});
            this.gdMain.Size = new Size(503, 316);
            this.gdMain.TabIndex = 0;
            this.gdMain.ViewCollection.AddRange(new BaseView[] {
            this.gvMain,
            this.gvColumns});
            // 
            // ctxMain
            // 
            this.ctxMain.Items.AddRange(new ToolStripItem[] {
            this.deleteToolStripMenuItem});
            this.ctxMain.Name = "ctxMain";
            this.ctxMain.Size = new Size(108, 26);
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Image = Properties.Resources.RemoveLayer1;
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            this.deleteToolStripMenuItem.Size = new Size(107, 22);
            this.deleteToolStripMenuItem.Text = "Delete";
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.deleteToolStripMenuItem_Click);
            // 
            // gvMain
            // 
            this.gvMain.Columns.AddRange(new GridColumn[] {
            this.gcLayer,
            this.gcCount});
            this.gvMain.GridControl = this.gdMain;
            this.gvMain.Name = "gvMain";
            this.gvMain.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            this.gvMain.OptionsView.ShowGroupPanel = false;
            // 
            // gcLayer
            // 
            this.gcLayer.Caption = "Layer";
            this.gcLayer.ColumnEdit = this.repLayerLookup;
            this.gcLayer.FieldName = "Layer";
            this.gcLayer.Name = "gcLayer";
            this.gcLayer.OptionsColumn.AllowSort = DefaultBoolean.True;
            this.gcLayer.Visible = true;
            this.gcLayer.VisibleIndex = 0;
            // 
            // repLayerLookup
            // 
            this.repLayerLookup.AutoHeight = false;
            this.repLayerLookup.Buttons.AddRange(new EditorButton[] {
            new EditorButton(ButtonPredefines.Combo)});
            this.repLayerLookup.Columns.AddRange(new LookUpColumnInfo[] {
            new LookUpColumnInfo("IndentedDescription", "Layer")});
            this.repLayerLookup.Name = "repLayerLookup";
            this.repLayerLookup.NullText = "<Choose a layer>";
            // 
            // gcCount
            // 
            this.gcCount.Caption = "Count";
            this.gcCount.FieldName = "Count";
            this.gcCount.Name = "gcCount";
            this.gcCount.OptionsColumn.AllowSort = DefaultBoolean.True;
            this.gcCount.Visible = true;
            this.gcCount.VisibleIndex = 1;
            // 
            // ucDynamicAggregation
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.gdMain);
            this.Name = "ucDynamicAggregation";
            this.Size = new Size(503, 316);
            ((System.ComponentModel.ISupportInitialize)(this.gvColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repLookupColumn)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gdMain)).EndInit();
            this.ctxMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.repLayerLookup)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
