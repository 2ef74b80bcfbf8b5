/*
 * Lets the user tag the features of one map layer with cluster names stored in a chosen column,
 * colour each cluster through a layer theme, and inspect cluster totals in a grouped grid. On the
 * Settings tab, SetFieldOptions loads the chosen layer's DataTable, its non-geometry columns and
 * the saved summary columns. Switching to the Clusters tab saves those choices and rebuilds the
 * grid through SetupGrid. Assigning, renaming, removing or recolouring clusters writes straight
 * into the layer's DataRows and colour mappers, then FireSceneChanges notifies the SceneManager,
 * refreshes the layer and picks a fresh contrasting colour. All handlers share _Layer, _Data and
 * the column chosen in cbField, so a layer and cluster field must be chosen before the cluster
 * commands can act.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using DevExpress.XtraGrid.Views.Grid;
using System.Data;
using System.IO;
using BrireLix.Spatial.Controls.Properties;
using System.Xml;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using System.Text;

namespace BrireLix.Spatial.Controls
{
    public partial class frmClusterDesigner : Form
    {
        /// <summary>
        /// Layer chosen in cbLayer; only SetFieldOptions sets it, and every cluster command reads
        /// it.
        /// </summary>
        private Layer _Layer;
        /// <summary>
        /// The layer's data viewed as a DataTable, or null when no layer is chosen or its data is
        /// not a DataTable; it is the cluster grid's data source and the table cluster names are
        /// written into.
        /// </summary>
        private DataTable _Data;
        /// <summary>
        /// Column name preselected in cbField when no cluster field has been saved in the settings.
        /// </summary>
        const string STR_DefaultClusterCol = "Cluster";

        /// <summary>
        /// Scene manager given through the Manager property; SetColor, FireSceneChanges and the
        /// pan, zoom and highlight commands read it without checking, so it must be set before
        /// those run.
        /// </summary>
        private SceneManager _Manager;
        /// <summary>
        /// Field name of the unbound grid column whose values come from each row's geometry
        /// Highlighted flag.
        /// </summary>
        private const string selectedColName = "$Selected";
        /// <summary>
        /// Name of the layer theme that AssignCluster creates or reuses to colour features by
        /// cluster value.
        /// </summary>
        private const string ClusterTheme = "ClusterTheme";

        /// <summary>
        /// One summary column of the cluster grid: a data column name plus an aggregation word that
        /// SetupGrid maps to a grid summary type.
        /// </summary>
        [Obfuscation(Exclude=true)]
    public class GridDataField
        {
            private string _Field = "";
            public string Field
            {
                get { return _Field; }
                set { _Field = value; }
            }
            private string _Aggregation = "";
            public string Aggregation
            {
                get { return _Aggregation; }
                set { _Aggregation = value; }
            }
        }
        /// <summary>
        /// Bindable list of summary columns; grdFieldSelection is bound to it, so rows added or
        /// deleted in that grid edit the list directly, and the list round-trips through XML into
        /// one settings string.
        /// </summary>
        [Obfuscation(Exclude=true)]
    public class GridDataFieldList : BindingList<GridDataField>
        {
            private const string STR_FieldList = "FieldList";
            private const string STR_Field = "Field";
            private const string STR_Name = "Name";
            private const string STR_Aggregation = "Aggregation";

            /// <summary>
            /// Writes one FieldList element holding one Field element per entry, each with Name and
            /// Aggregation attributes taken from the entry.
            /// </summary>
            public void WriteXml(XmlWriter xw)
            {
                xw.WriteStartElement(STR_FieldList);
                foreach (GridDataField col in this)
                {
                    xw.WriteStartElement(STR_Field);
                    xw.WriteAttributeString(STR_Name, col.Field);
                    xw.WriteAttributeString(STR_Aggregation, col.Aggregation);
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
            }
            /// <summary>
            /// Replaces the list contents with the Field children of a FieldList element; an
            /// element of any other name throws before Clear, so the old entries survive a wrong
            /// document.
            /// </summary>
            public void ReadXml(XmlElement xn)
            {
                if (xn.Name != STR_FieldList) throw new SpatialVUException("Expected FieldList");

                Clear();
                foreach (XmlNode nd in xn.SelectNodes(STR_Field))
                {
                    GridDataField col = new GridDataField();
                    // A missing Name attribute gives an empty field name, and a missing
                    // Aggregation attribute gives Max.
                    col.Field = XmlHelper.Attribute(nd, STR_Name, "");
                    col.Aggregation = XmlHelper.Attribute(nd, STR_Aggregation, "Max");
                    Add(col);
                }
            }

            /// <summary>
            /// Produces the string that SaveDefaults stores in LastClusterAggregations and
            /// FromString reads back.
            /// </summary>
            public override string ToString()
            {
                StringBuilder sb = new StringBuilder();
                // Disposing the writer at the end of the using block flushes all output into the
                // StringBuilder before it is read.
                using (XmlWriter xw = XmlWriter.Create(sb))
                {
                    WriteXml(xw);
                }
                return sb.ToString();
            }

            /// <summary>
            /// Inverse of ToString: a null, empty or whitespace string clears the list; any other
            /// text must parse as XML with a FieldList root, or LoadXml or ReadXml throws.
            /// </summary>
            public void FromString(string st)
            {
                if (String.IsNullOrWhiteSpace(st))
                {
                    Clear();
                }
                else
                {
                    XmlDocument xd = new XmlDocument();
                    xd.LoadXml(st);
                    ReadXml(xd.DocumentElement);
                }
            }

        }

        /// <summary>
        /// Summary columns shown in the cluster grid; reloaded from the settings whenever a layer
        /// is chosen and saved back when the Clusters tab opens.
        /// </summary>
        GridDataFieldList summaryColumnList = new GridDataFieldList();

        public frmClusterDesigner()
        {
            InitializeComponent();
        }

        public SceneManager Manager
        {
            get
            {
                return _Manager;
            }
            // Setting the manager hands it to cbLayer and subscribes to HighlightedChanged, so the
            // grid's Selected column follows highlighting done in the scenes.
            set
            {
                _Manager = value;
                _Manager.HighlightedChanged += _Manager_HighlightedChanged;
                cbLayer.Manager = value;
            }
        }

        /// <summary>
        /// Re-reads the grid data so the unbound Selected column, and any grouping on it, shows the
        /// new highlight flags.
        /// </summary>
        private void _Manager_HighlightedChanged(object sender, EventArgs e)
        {
            ClusterDisplayGridView.RefreshData();
        }

        /// <summary>
        /// Pass-through to cbLayer; the form's own _Layer changes only when SetFieldOptions runs.
        /// </summary>
        public Layer SelectedLayer
        {
            get { return cbLayer.SelectedLayer; }
            set
            {
                cbLayer.SelectedLayer = value;
            }
        }

        /// <summary>
        /// Column chosen in cbField, or null when nothing is chosen; it is read afresh on each
        /// access, so changing cbField redirects every later cluster write.
        /// </summary>
        public DataColumn ClusterColumn
        {
            get { return cbField.SelectedItem as DataColumn; }
        }

        /// <summary>
        /// Cluster column name saved from the last session, or Cluster when the saved value is
        /// empty; used only to preselect cbField.
        /// </summary>
        string ClusterFieldDefault
        {
            get
            {
                // Set it up based on last state
                var lastClusterField = Settings.Default.LastClusterField;
                if (lastClusterField == "")
                {
                    // Set a default value
                    lastClusterField = STR_DefaultClusterCol;
                }
                return lastClusterField;
            }
        }


        /// <summary>
        /// Wired to cbLayer's SelectedLayerChanged; a new layer reloads the field options and
        /// prefers the last saved cluster column.
        /// </summary>
        private void cbLayer_SelectedIndexChanged(object sender, EventArgs e)
        {
            SetFieldOptions(ClusterFieldDefault);
        }

        /// <summary>
        /// Rebuilds the Settings tab for the layer in cbLayer: it reloads the summary columns from
        /// the settings, drops entries whose column the table lacks, fills cbField with
        /// non-geometry columns (preselecting clusterField when present) and FieldsComboBox with
        /// every column name, binds both grids and picks a new cluster colour.
        /// </summary>
        private void SetFieldOptions(string clusterField)
        {
            _Layer = cbLayer.SelectedLayer;
            // Unbinding first keeps cbField and the cluster grid from showing the previous layer's
            // columns while the new ones are built.
            cbField.DataSource = null;
            FieldsComboBox.Items.Clear();

            // The saved list is reloaded on every call, so edits in the field grid that have not
            // been saved are discarded when the layer changes.
            summaryColumnList.FromString(Settings.Default.LastClusterAggregations);

            grdClusterDisplay.DataSource = null;

            if (_Layer != null)
            {
                _Data = _Layer.Data as DataTable;
            }
            else
            {
                _Data = null;
            }

            if (_Data != null)
            {
                // Remove any columns that have been deleted in the data
                for (int i = summaryColumnList.Count - 1; i >= 0; --i)
                {
                    // Clean up on load
                    if (!_Data.Columns.Contains(summaryColumnList[i].Field))
                    {
                        summaryColumnList.RemoveAt(i);
                    }
                }

                BindingList<DataColumn> possColumns = new BindingList<DataColumn>();
                for (int i = 0; i < _Data.Columns.Count; i++)
                {
                    // Geometry columns are left out of the cluster field choices.
                    if (_Data.Columns[i].DataType != typeof(Geometry))
                    {
                        possColumns.Add(_Data.Columns[i]);
                    }
                }
                cbField.DataSource = possColumns;
                cbField.DisplayMember = "ColumnName";
                // When no column has the name clusterField, cbField keeps whatever item the
                // binding selected.
                var dc = possColumns.FirstOrDefault(c => c.ColumnName == clusterField);
                if (dc != null)
                {
                    cbField.SelectedItem = dc;
                }

                // Unlike cbField, the summary field choices include every column, geometry columns
                // among them.
                foreach (DataColumn dc2 in _Data.Columns)
                {
                    FieldsComboBox.Items.Add(dc2.ColumnName);
                }

                grdClusterDisplay.DataSource = _Data;
            }
            // Bound even when there is no data, so the field grid still shows the list.
            grdFieldSelection.DataSource = summaryColumnList;

            // Set the color in a separate routine
            SetColor();
        }

        /// <summary>
        /// Lazily yields the table's column names; frmNewColumnName receives the sequence as
        /// UsedColumns, so the names are read only when that form enumerates it.
        /// </summary>
        private static IEnumerable<string> ColumnNames(DataTable dt)
        {
            foreach (DataColumn dc in dt.Columns)
            {
                yield return dc.ColumnName;
            }
        }

        /// <summary>
        /// Rebuilds the grid with or without a second grouping level on the Selected column.
        /// </summary>
        private void GroupBySelectedCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            SetupGrid(GroupBySelectedCheckBox.Checked);
        }

        /// <summary>
        /// After a Yes answer, clears the cluster value of every row in the table and every colour
        /// entry in the ClusterTheme mapper; No or Cancel leaves everything unchanged.
        /// </summary>
        private void clearClustersToolStripItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure you want to clear all clusters?", "Clear Clusters", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
            {
                return;
            }

            Cursor.Current = Cursors.WaitCursor;

            // The data-update and load-data pairs bracket the loop, so the grid and the table do
            // not react to each single row change.
            ClusterDisplayGridView.BeginDataUpdate();

            _Data.BeginLoadData();
            foreach (DataRow dr in _Data.Rows)
            {
                if (dr != null && dr.RowState != DataRowState.Deleted) dr[ClusterColumn] = DBNull.Value;
            }
            _Data.EndLoadData();

            ClusterDisplayGridView.EndDataUpdate();

            // remove theme
            LayerTheme lt = _Layer.Themes[ClusterTheme];
            if (lt != null)
            {
                if (lt.StringColourMapper != null)
                {
                    lt.StringColourMapper.Clear();
                }
            }

            Cursor.Current = Cursors.Default;
            // Passing true picks a new contrasting colour now that the cluster colours are gone.
            FireSceneChanges(true);
        }

        private void frmClusterDesigner_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Asks for an unused column name, adds it to the layer table as a string column and
        /// reloads the field options with it preselected; Cancel adds nothing.
        /// </summary>
        private void btnAddClusterField_Click(object sender, EventArgs e)
        {
            if (_Layer == null) return;
            var dt = _Layer.Data as DataTable;
            if (dt == null) return;
            using (var frm = new frmNewColumnName())
            {
                frm.UsedColumns = ColumnNames(dt);
                frm.Text = "New Cluster Column";
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    string newField = frm.ColumnName;
                    // The new column is empty in every row, so no feature starts in a cluster.
                    dt.Columns.Add(newField, typeof(string));
                    SetFieldOptions(newField);
                }
            }
        }

        /// <summary>
        /// Rebuilds the cluster grid columns from scratch: an unbound Selected column pinned right,
        /// the cluster column grouped with a count, then one column per summary entry carrying both
        /// a footer summary and a per-group summary. With groupSelected each cluster group splits
        /// again by highlight state. Finally the name combo is refilled with the existing cluster
        /// values.
        /// </summary>
        private void SetupGrid(bool groupSelected)
        {
            ClusterDisplayGridView.Columns.Clear();
            DataColumn dcCluster = ClusterColumn;
            // With no cluster column there is nothing to group on, so the grid stays without
            // columns after the Clear above.
            if (dcCluster == null)
            {
                MessageBox.Show("No Summary column chosen!");
                return;
            }
            try
            {
                Cursor.Current = Cursors.WaitCursor;

                var gcSelected = ClusterDisplayGridView.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn()
                {
                    Caption = "Selected",
                    Visible = true,
                    UnboundType = DevExpress.Data.UnboundColumnType.Boolean,
                    Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Right,
                    FieldName = selectedColName,
                    SortOrder = DevExpress.Data.ColumnSortOrder.Descending
                }
                );

                // Group summaries are cleared each time, because they would otherwise pile up
                // across rebuilds.
                ClusterDisplayGridView.GroupSummary.Clear();

                // MAke the clusters, then sum up the selected etc feedback
                var gcCluster = ClusterDisplayGridView.Columns.Add(
                    new DevExpress.XtraGrid.Columns.GridColumn
                    {
                        Caption = dcCluster.Caption,
                        FieldName = dcCluster.ColumnName
                    });
                // gcCluster is the index that Columns.Add returned; grouping by the cluster column
                // makes each distinct cluster value one group row, and rows without a value gather
                // in their own group.
                ClusterDisplayGridView.Columns[gcCluster].Group();
                // The footer count totals all rows, while the group summary added next counts the
                // rows of each cluster.
                ClusterDisplayGridView.Columns[gcCluster].Summary.Add(DevExpress.Data.SummaryItemType.Count);

                ClusterDisplayGridView.Columns[gcCluster].VisibleIndex = 0;

                ClusterDisplayGridView.GroupSummary.Add(DevExpress.Data.SummaryItemType.Count, dcCluster.ColumnName, ClusterDisplayGridView.Columns[gcCluster]);
                // Grouping Selected after the cluster column makes it the inner level, so each
                // cluster splits into highlighted and unhighlighted rows.
                if (groupSelected)
                {
                    ClusterDisplayGridView.Columns[selectedColName].Group();
                }

                foreach (GridDataField col in summaryColumnList)
                {
                    DevExpress.XtraGrid.Columns.GridColumn gc = new DevExpress.XtraGrid.Columns.GridColumn();
                    gc.Caption = col.Field;
                    gc.FieldName = col.Field;

                    // An aggregation word outside the five cases keeps None, and that column then
                    // shows no summary value.
                    DevExpress.Data.SummaryItemType dc = DevExpress.Data.SummaryItemType.None;
                    switch (col.Aggregation)
                    {
                        case "Sum":
                            dc = DevExpress.Data.SummaryItemType.Sum;
                            break;
                        case "Average":
                            dc = DevExpress.Data.SummaryItemType.Average;
                            break;
                        case "Maximum":
                            dc = DevExpress.Data.SummaryItemType.Max;
                            break;
                        case "Minimum":
                            dc = DevExpress.Data.SummaryItemType.Min;
                            break;
                        case "Count":
                            dc = DevExpress.Data.SummaryItemType.Count;
                            break;
                    }

                    int gridColumn = ClusterDisplayGridView.Columns.Add(gc);
                    ClusterDisplayGridView.Columns[gridColumn].Summary.Add(dc);
                    // Setting VisibleIndex to the collection index keeps the summary columns in
                    // list order.
                    ClusterDisplayGridView.Columns[gridColumn].VisibleIndex = gridColumn;
                    // The same aggregation is also added as a group summary, so each cluster group
                    // row shows its own total.
                    ClusterDisplayGridView.GroupSummary.Add(dc, col.Field, ClusterDisplayGridView.Columns[gridColumn]);
                }

                //Make sure it doesn't drop it when someone sorts a field
                ClusterDisplayGridView.Columns[selectedColName].SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
                ClusterDisplayGridView.Columns[selectedColName].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;


                // Expands the top level so each cluster's rows or inner groups are visible at
                // once.
                ClusterDisplayGridView.ExpandGroupLevel(0);

                // Set up the new cluster value combo box
                this.txtNewClusterValue.Items.Clear();
                // Refills the name combo with the layer's existing values of the cluster column,
                // so an existing cluster can be picked rather than retyped.
                this.txtNewClusterValue.Items.AddRange(_Layer.UniqueValues(dcCluster.ColumnName, 1000).ToList()
                    .ToArray());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Failed: " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Entering the Clusters tab saves the settings choices and rebuilds the grid, so changes
        /// to the layer, cluster field or summary columns take effect there.
        /// </summary>
        private void tabMain_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Setup when clusters are chosen
            if (tabMain.SelectedTab == tpClusters)
            {
                SaveDefaults();
                SetupGrid(GroupBySelectedCheckBox.Checked);
            }
        }

        /// <summary>
        /// Stores the cluster column name (the old value is kept when none is chosen) and the
        /// serialised summary list in the user settings, then saves them.
        /// </summary>
        void SaveDefaults()
        {
            if (ClusterColumn != null)
            {
                Settings.Default.LastClusterField = ClusterColumn.ColumnName;
            }
            Settings.Default.LastClusterAggregations = summaryColumnList.ToString();

            Settings.Default.Save();
        }

        /// <summary>
        /// Removes the field-grid rows the user selected from the summary list.
        /// </summary>
        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {

            int[] selectedRows = gvFieldSelection.GetSelectedRows();
            BindingList<GridDataField> toRemove = new BindingList<GridDataField>();
            foreach (int rh in selectedRows)
            {

                // A handle without a GridDataField yields null, and removing null from the list
                // finds nothing to remove.
                GridDataField grdDf = gvFieldSelection.GetRow(rh) as GridDataField;
                toRemove.Add(grdDf);
            }
            // The items are collected first and removed afterwards, because removing from the
            // bound list while reading handles would shift the handles still to be read.
            foreach (GridDataField gdf in toRemove)
            {
                summaryColumnList.Remove(gdf);
            }
        }

        /// <summary>
        /// Paints a row's indicator in the colour mapped to its cluster value; a row whose value
        /// has no mapped colour keeps the default indicator.
        /// </summary>
        private void gvClusterDisplay_CustomDrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            if (_Layer != null)
            {
                var td = _Layer.StringColourMapper;
                if (td != null)
                {
                    // A group row gives its group value, which is the cluster name on the outer
                    // level; otherwise the data row's cluster value is tried, and null becomes an empty
                    // string so that ToString can be called.
                    object rowvalue = ClusterDisplayGridView.GetGroupRowValue(e.RowHandle);
                    if (rowvalue == null)
                    {
                        DataRow dataRow = ClusterDisplayGridView.GetDataRow(e.RowHandle);
                        if (dataRow != null && ClusterColumn != null) rowvalue = dataRow[ClusterColumn];
                    }
                    if (rowvalue == null)
                    {
                        rowvalue = "";
                    }
                    LayerThemeItem lti;
                    if (td.TryGetValue(rowvalue.ToString(), out lti))
                    {

                        using (var brush = new SolidBrush(lti.Color))
                        {
                            e.Graphics.FillRectangle(brush, e.Bounds);
                        }
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// The finally block restores the default cursor even when the assignment throws.
        /// </summary>
        private void cmdAddSelected_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                AssignCluster();

            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Writes the typed cluster name, or null for a blank name, into the cluster column of each
        /// highlighted geometry's DataRow. It then makes sure ClusterTheme exists, has a colour
        /// entry for the name, colours by the cluster column and is the current theme. Finally the
        /// selection is cleared and the scene is refreshed.
        /// </summary>
        void AssignCluster()
        {
            if (_Layer == null || _Data == null)
            {
                MessageBox.Show("Please select a layer.", "No Layer Selected", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            if (_Layer.HighlightedCount == 0)
            {
                MessageBox.Show("Please select/highlight some geometries in the selected layer.", "No selected geometries", MessageBoxButtons.OK, MessageBoxIcon.Information);
                return;
            }
            var newValue = GetNewValue();
            // A blank name removes features from their clusters, so it needs an explicit Yes.
            if (newValue == null)
            {
                if (MessageBox.Show("Using a blank cluster name removes selected items from clusters. Are you sure?", "Blank Cluster", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != System.Windows.Forms.DialogResult.Yes)
                {
                    return;
                }
            }
            if (newValue != null)
            {
                // New names join the combo so they can be picked again without retyping.
                if (!txtNewClusterValue.Items.Contains(newValue))
                {
                    txtNewClusterValue.Items.Add(newValue);
                }
            }

            // Assign
            ClusterDisplayGridView.BeginDataUpdate();
            _Data.BeginLoadData();
            // Both suspension pairs wrap the write loop and are released in reverse order after
            // it.
            _Data.RespondToEvents(false);
            foreach (Geometry gm in _Layer.HighlightedGeometries())
            {
                // Only geometries whose Tag is a DataRow are written; all others are skipped.
                DataRow dr = gm.Tag as DataRow;
                var useval = newValue as object;

                if (newValue == null)
                {
                    useval = DBNull.Value;
                }
                if (dr != null) dr[ClusterColumn] = useval;
            }
            _Data.RespondToEvents(true);
            _Data.EndLoadData();
            ClusterDisplayGridView.EndDataUpdate();

            // Check the thematic
            LayerTheme lt = _Layer.Themes[ClusterTheme];
            if (lt == null)
            {
                lt = new LayerTheme(_Layer);
                lt.Name = ClusterTheme;
                _Layer.Themes.Add(lt);
            }

            if (lt.StringColourMapper == null)
            {
                lt.StringColourMapper = new StringThemeMapper(_Layer);
            }

            // A name already in the mapper keeps its existing colour; only a new name takes the
            // picker's colour.
            if (newValue != null && lt.StringColourMapper.ToList().Find(it => it.StringMapped == newValue) == null)
            {
                lt.StringColourMapper.Add(new LayerThemeItem(_Layer)
                {
                    StringMapped = newValue,
                    Color = cpNewClusterColor.Color
                });
            }
            string themeColumnName = ClusterColumn.ColumnName;
            // The colour column is an expression built from the cluster column name; for a column
            // named Cluster it becomes Row['Cluster'].
            lt.ColourColumn = "Row['" + themeColumnName + "']";
            this.txtNewClusterValue.Text = "";
            // End Thematic frame
            // Zero the selection
            _Layer.Engine.UnSelectAll();
            // Turn on the thematics
            if (_Layer.CurrentTheme != lt) _Layer.CurrentTheme = lt;
            // Passing true picks a fresh contrasting colour for the next cluster.
            FireSceneChanges(true);
        }

        /// <summary>
        /// Returns the combo text trimmed, or null when it is empty or only whitespace; for
        /// example, '  North ' gives 'North'.
        /// </summary>
        private string GetNewValue()
        {
            string newValue = this.txtNewClusterValue.Text.Trim();
            if (newValue == "")
            {
                return null;
            }
            return newValue;
        }

        /// <summary>
        /// Fills the unbound Selected column with the Highlighted flag of the row's geometry; a row
        /// without geometry leaves the value unset.
        /// </summary>
        private void gvClusterDisplay_CustomUnboundColumnData(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            if (e.Column.FieldName == selectedColName)
            {
                if (e.IsGetData)
                {
                    Geometry geom = (e.Row as DataRowView).Row.GetGeometry();
                    if (geom != null)
                    {
                        e.Value = geom.Highlighted;
                    }
                }
            }
        }

        /// <summary>
        /// Removes features from clusters. With exactly one group row selected, every row whose
        /// cluster text equals the group value is cleared and that name's colour entry is dropped
        /// from ClusterTheme. Otherwise only the selected data rows are cleared, and the colours
        /// stay.
        /// </summary>
        private void btnDeleteClusters_Click(object sender, EventArgs e)
        {
            var clist = ClusterColumn;

            int[] selectedRows = ClusterDisplayGridView.GetSelectedRows();
            if (selectedRows.Length == 1 && ClusterDisplayGridView.IsGroupRow(selectedRows[0]))
            {
                object valObj = ClusterDisplayGridView.GetGroupRowValue(selectedRows[0]);
                // A null or DBNull group value, the unclustered group, falls through to the
                // per-row path, where a group row yields no DataRow and nothing changes.
                if (valObj != DBNull.Value && valObj != null)
                {
                    // A bool value marks a group on the Selected level rather than a cluster, so
                    // the command refuses.
                    if (valObj is bool)
                    {
                        MessageBox.Show("Please select a cluster group or actual row", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    Cursor.Current = Cursors.WaitCursor;

                    string val = valObj.ToString();
                    ClusterDisplayGridView.BeginDataUpdate();
                    _Data.BeginLoadData();
                    _Data.RespondToEvents(false);
                    foreach (DataRow dr in _Data.Rows)
                    {
                        // A deleted row's values cannot be read without an exception, so it is
                        // skipped.
                        if (dr.RowState == DataRowState.Deleted) continue;
                        // Comparing as text matches the stored value to the group value whatever
                        // the column's type.
                        if (dr[clist].ToString() == val)
                        {
                            dr[clist] = DBNull.Value;
                        }
                    }
                    _Data.RespondToEvents(true);
                    _Data.EndLoadData();
                    ClusterDisplayGridView.EndDataUpdate();
                    RemoveThematic(val);
                    // Passing false keeps the picker's current colour.
                    FireSceneChanges(false);
                    Cursor.Current = Cursors.Default;

                    return;
                }
            }

            _Data.BeginLoadData();
            foreach (int rh in selectedRows)
            {
                DataRow dr = ClusterDisplayGridView.GetDataRow(rh);
                if (dr != null) dr[clist] = DBNull.Value;
            }
            _Data.EndLoadData();
            FireSceneChanges(false);


        }

        /// <summary>
        /// Drops the colour entry for one cluster name from ClusterTheme when both the theme and
        /// the entry exist; other names keep their colours.
        /// </summary>
        void RemoveThematic(string thematicValue)
        {
            // Check the thematic
            LayerTheme lt = _Layer.Themes[ClusterTheme];
            if (lt != null)
            {
                if (lt.StringColourMapper != null)
                {
                    LayerThemeItem lti = lt.StringColourMapper.ToList().Find(it => it.StringMapped == thematicValue);
                    if (lti != null)
                    {
                        lt.StringColourMapper.Remove(lti);
                    }
                }
            }

        }

        /// <summary>
        /// Moves rows to the typed cluster name: one selected cluster group renames every row in
        /// it, and otherwise each selected data row takes the new name. The name then gets a colour
        /// entry on the layer's own mapper if it has none.
        /// </summary>
        private void changeClusterToolStripMenuItem_Click(object sender, EventArgs e)
        {
            string newValue = GetNewValue();
            if (newValue == null)
            {
                MessageBox.Show("Please choose the new cluster name", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                txtNewClusterValue.Focus();
                return;
            }

            var clist = ClusterColumn;

            int[] selectedRows = ClusterDisplayGridView.GetSelectedRows();
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ClusterDisplayGridView.BeginDataUpdate();
                _Data.BeginLoadData();

                if (selectedRows.Length == 1 && ClusterDisplayGridView.IsGroupRow(selectedRows[0]))
                {
                    object val = ClusterDisplayGridView.GetGroupRowValue(selectedRows[0]);
                    if (val != DBNull.Value && val != null)
                    {
                        // Returning here still runs the finally block, so the grid and table
                        // updates are always closed.
                        if (val is bool)
                        {
                            MessageBox.Show("Please select a cluster group or actual row", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }

                        string valStr = val.ToString();
                        foreach (DataRow dr in _Data.Rows)
                        {
                            if (dr.RowState == DataRowState.Deleted) continue;
                            if (dr[clist].ToString() == valStr)
                            {
                                dr[clist] = newValue;
                            }
                        }
                    }
                }
                else
                {
                    foreach (int rh in selectedRows)
                    {
                        DataRow dr = ClusterDisplayGridView.GetDataRow(rh);
                        if (dr != null) dr[clist] = newValue;
                    }
                }
            }
            finally
            {
                _Data.EndLoadData();
                ClusterDisplayGridView.EndDataUpdate();
                Cursor.Current = Cursors.Default;
            }

            // This command and the colour command update the layer's own StringColourMapper and
            // ColourColumn, whereas AssignCluster updates those of ClusterTheme.
            if (_Layer.StringColourMapper == null)
            {
                _Layer.StringColourMapper = new StringThemeMapper(_Layer);
            }

            if (_Layer.StringColourMapper.ToList().Find(it => it.StringMapped == newValue) == null)
            {
                _Layer.StringColourMapper.Add(new LayerThemeItem(_Layer)
                {
                    StringMapped = newValue,
                    Color = cpNewClusterColor.Color
                });
            }

            _Layer.ColourColumn = "Row['" + ClusterColumn.ColumnName + "']";
            // Refreshes the first selected row so that its indicator is repainted in the mapped
            // colour.
            if (selectedRows.Length > 0)
            {
                ClusterDisplayGridView.RefreshRow(selectedRows[0]);
            }
            FireSceneChanges(true);

        }

        /// <summary>
        /// Common tail of the edit commands: it tells the manager the cluster column changed,
        /// refreshes the layer from its data, optionally picks a new contrasting colour, raises
        /// LayerChanged and redraws the scenes; _Layer and a cluster column must be set.
        /// </summary>
        void FireSceneChanges(bool setColor = true)
        {

            if (Manager != null)
            {
                Manager.FireLayerColumnDataChanged(_Layer, new string[] { ClusterColumn.ColumnName });
            }
            _Layer.RefreshSource();

            if (setColor)
            {
                SetColor();
            }
            if (LayerChanged != null) LayerChanged(_Layer);
            _Manager.RefreshScenes();
        }

        /// <summary>
        /// Sets the picker's colour for the cluster of the first selected data row, adding a mapper
        /// entry when the name has none; when the first selection is a group row there is no
        /// DataRow and nothing happens.
        /// </summary>
        private void assignColorToolStripMenuItem_Click(object sender, EventArgs e)
        {
            int[] selectedRows = ClusterDisplayGridView.GetSelectedRows();
            if (selectedRows.Count() == 0)
            {
                return;
            }
            DataRow dr = ClusterDisplayGridView.GetDataRow(selectedRows[0]);
            if (dr == null)
            {
                return;
            }
            string val = Convert.ToString(dr[ClusterColumn]);

            if (_Layer.StringColourMapper == null)
            {
                _Layer.StringColourMapper = new StringThemeMapper(_Layer);
            }
            LayerThemeItem lti = _Layer.StringColourMapper.ToList().Find(it => it.StringMapped == val);
            if (lti == null)
            {
                _Layer.StringColourMapper.Add(new LayerThemeItem(_Layer)
                {
                    StringMapped = val,
                    Color = cpNewClusterColor.Color
                });
            }
            else
            {
                lti.Color = cpNewClusterColor.Color;
            }

            _Layer.ColourColumn = "Row['" + ClusterColumn.ColumnName + "']";
            ClusterDisplayGridView.RefreshRow(selectedRows[0]);
            FireSceneChanges(true);
        }

        /// <summary>
        /// Raised with the edited layer at the end of FireSceneChanges, so the host can react after
        /// any cluster edit.
        /// </summary>
        public delegate void LayerChangedArgs(Layer layer);
        public event LayerChangedArgs LayerChanged;

        /// <summary>
        /// Collects the colours already in use (each mapped cluster colour, the layer's default and
        /// selected colours and the scene background) and sets the picker to the colour
        /// GetUniqueContrastColor derives from that list.
        /// </summary>
        private void SetColor()
        {
            // Called on each Get/Set Data to default the color
            // called (usually) by cbLayer_SelectedIndexChanged when the layer changes
            if (_Layer == null) return;
            List<SVUColor> col = new List<SVUColor>();
            if (_Layer.StringColourMapper != null && _Layer.StringColourMapper.Count > 0)
            {
                foreach (LayerThemeItem lti in _Layer.StringColourMapper)
                {
                    col.Add(lti.Colour);
                }
            }
            col.Add(_Layer.DefaultColour);
            col.Add(_Layer.SelectedColour);
            // The background colour is passed without its alpha.
            col.Add(SVUColor.FromArgb(_Manager.ActiveScene.BackColor.R, _Manager.ActiveScene.BackColor.G, _Manager.ActiveScene.BackColor.B));

            var randomColor = SVUColor.GetUniqueContrastColor(col);
            cpNewClusterColor.Color = Color.FromArgb(randomColor.A, randomColor.R, randomColor.G, randomColor.B);

        }

        /// <summary>
        /// A user's close only hides the form and cancels the close, so the form and its state stay
        /// alive to be shown again; the manager is first told that the cluster column may have changed.
        /// </summary>
        private void frmClusterDesigner_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (ClusterColumn != null)
            {
                Manager.FireLayerColumnDataChanged(_Layer, new string[] { ClusterColumn.ColumnName });
            }
            if (e.CloseReason != CloseReason.UserClosing) return;
            Hide();
            e.Cancel = true;
        }

        /// <summary>
        /// Zoom the scene to the selected geometries
        /// </summary>
        private void zoomSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Layer != null)
                {
                    var dt = _Layer.Data as DataTable;
                    if (dt == null) return;

                    // Every chosen geometry's bounds are merged into this box, which starts empty.
                    BoundingBox bounds = new BoundingBox() { Empty = true };
                    int[] selectedRows = ClusterDisplayGridView.GetSelectedRows();
                    // The table stays locked while its rows are scanned, against other code that
                    // locks the same table.
                    lock (dt)
                    {
                        if (selectedRows.Length == 1 && ClusterDisplayGridView.IsGroupRow(selectedRows[0]))
                        {
                            object val = ClusterDisplayGridView.GetGroupRowValue(selectedRows[0]);
                            if (val != DBNull.Value && val != null)
                            {
                                if (val is bool)
                                {
                                    MessageBox.Show("Please select a cluster group or actual row", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }

                                foreach (DataRow dr in _Data.Rows)
                                {
                                    if (dr.RowState == DataRowState.Deleted) continue;
                                    // Equals compares the stored value and the group value by type
                                    // and value, unlike the text comparison used when removing or
                                    // renaming.
                                    if (Equals(dr[ClusterColumn], val))
                                    {
                                        Geometry gm = dr.GetGeometry();
                                        if (gm != null)
                                        {
                                            bounds.UnionWithBox(gm.Bounds());
                                        }

                                    }
                                }

                            }

                        }
                        else
                        {
                            foreach (int selectedRow in selectedRows)
                            {
                                Geometry gm = getGeometry(selectedRow);
                                if (gm != null)
                                {
                                    bounds.UnionWithBox(gm.Bounds());
                                }
                            }
                        }
                    }

                    // When no geometry was found, the box is still empty and is passed to Zoom as
                    // it is.
                    _Manager.ActiveScene.Zoom(bounds, false);
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Zoom Failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Moves the view to the mean centroid of the chosen geometries: the centroids are summed
        /// and divided by their count; for example, (0,0,0) and (10,4,0) give (5,2,0). The result
        /// is then shifted along the view Z vector before it becomes the scene centre.
        /// </summary>
        private void panSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                if (_Layer != null)
                {
                    var dt = _Layer.Data as DataTable;
                    if (dt == null) return;

                    SPoint3D cc = new SPoint3D();
                    int[] selectedRows = ClusterDisplayGridView.GetSelectedRows();
                    lock (dt)
                    {
                        int selCount = 0;
                        if (selectedRows.Length == 1 && ClusterDisplayGridView.IsGroupRow(selectedRows[0]))
                        {
                            object val = ClusterDisplayGridView.GetGroupRowValue(selectedRows[0]);
                            if (val != DBNull.Value && val != null)
                            {
                                if (val is bool)
                                {
                                    MessageBox.Show("Please select a cluster group or actual row", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return;
                                }
                                foreach (DataRow dr in _Data.Rows)
                                {
                                    if (dr.RowState == DataRowState.Deleted) continue;
                                    if (Equals(dr[ClusterColumn], val))
                                    {
                                        Geometry gm = dr.GetGeometry();
                                        if (gm != null)
                                        {
                                            Geometry centroid = gm.Centroid();
                                            cc += new SPoint3D(centroid.X, centroid.Y, centroid.Z);
                                            selCount++;
                                        }
                                    }
                                }
                            }

                        }
                        else
                        {
                            foreach (int selectedRow in selectedRows)
                            {
                                Geometry gm = getGeometry(selectedRow);
                                if (gm != null)
                                {
                                    Geometry centroid = gm.Centroid();
                                    cc += new SPoint3D(centroid.X, centroid.Y, centroid.Z);
                                    selCount++;
                                }
                            }
                        }
                        // With zero geometries the division is skipped and the sum is used
                        // unchanged.
                        if (selCount > 0)
                        {
                            cc /= (double)selCount;
                        }
                    }
                    // Moves the centre back by half the view depth along the view direction; for
                    // example, with ViewZVector (0,0,1) and depth 100, a centroid at z 0 gives a
                    // centre at z -50.
                    cc -= ((_Manager.ActiveScene.ViewZVector * _Manager.ActiveScene.ViewDepth) / 2d);
                    _Manager.ActiveScene.Center = cc;
                    _Manager.RefreshScenes();
                }

            }
            catch (Exception ex)
            {
                MessageBox.Show("Pan Failed: " + ex.Message);

            }
        }

        /// <summary>
        /// Returns the geometry behind a grid row handle: through the DataRowView's row when the
        /// grid is bound to a table, or else the row object itself if it is a Geometry; negative
        /// handles, which are group rows, give null.
        /// </summary>
        Geometry getGeometry(int index)
        {
            if (index < 0) return null;
            var dt4 = ClusterDisplayGridView.GetRow(index) as DataRowView;
            if (dt4 != null)
            {
                return dt4.Row.GetGeometry();
            }
            else
            {
                return ClusterDisplayGridView.GetRow(index) as Geometry;
            }

        }

        private void selectInGraphicsToolstripMenuItem_Click(object sender, EventArgs e)
        {
            HighlightInGraphics(true);
        }

        /// <summary>
        /// Sets or clears Highlighted on the geometries of the selected cluster group or rows, then
        /// raises the manager's highlight change, which also refreshes this form's grid through
        /// _Manager_HighlightedChanged.
        /// </summary>
        void HighlightInGraphics(bool highlight)
        {
            if (_Layer != null)
            {
                var dt = _Layer.Data as DataTable;
                if (dt == null) return;

                lock (dt)
                {
                    int[] selectedRows = ClusterDisplayGridView.GetSelectedRows();
                    if (selectedRows.Length == 1 && ClusterDisplayGridView.IsGroupRow(selectedRows[0]))
                    {
                        object val = ClusterDisplayGridView.GetGroupRowValue(selectedRows[0]);
                        if (val != DBNull.Value && val != null)
                        {
                            if (val is bool)
                            {
                                MessageBox.Show("Please select a cluster group or actual row", "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                            }
                            foreach (DataRow dr in _Data.Rows)
                            {
                                if (dr.RowState == DataRowState.Deleted) continue;
                                if (Equals(dr[ClusterColumn], val))
                                {
                                    Geometry gm = dr.GetGeometry();
                                    if (gm != null)
                                    {
                                        gm.Highlighted = highlight;
                                    }
                                }
                            }

                        }

                    }
                    else
                    {
                        foreach (int selectedRow in selectedRows)
                        {
                            Geometry gm = getGeometry(selectedRow);
                            if (gm != null)
                            {
                                gm.Highlighted = highlight;
                            }
                        }
                    }
                }

                _Manager.FireHighlightedChanged();
                _Manager.RefreshScenes();
            }
        }

        /// <summary>
        /// Works like selecting, but clears the highlight flags instead.
        /// </summary>
        private void unSelectInGraphicsToolstripMenuItem_Click(object sender, EventArgs e)
        {
            HighlightInGraphics(false);
        }

    }



}
