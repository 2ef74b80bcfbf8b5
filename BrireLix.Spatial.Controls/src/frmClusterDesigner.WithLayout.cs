using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;
using System.Xml.Serialization;
using System.Linq;


using BrireLix.Spatial;
using BrireLix.Spatial.VU;



using BrireLix.Spatial.Extensions;
using BrireLix.Spatial.Controls.UserControls;
using DevExpress.XtraEditors;

namespace BrireLix.Spatial.Controls
{


    /// <summary>
    /// A form for grouping the objects of a layer into clusters.
    /// </summary>
    public class frmClusterDesigner : Form
    {
        // This represents a list of fields to append to the cluster data grid.
        private GridDataFieldList gridFields = new GridDataFieldList();

        /// <summary>
        /// The only constructor.
        /// </summary>
        public frmClusterDesigner()
        {
            // Initialise form components.
            InitializeComponent();
        }

        /// <summary>
        /// The current layer being analysed.
        /// </summary>
        private Layer currentLayer = null;

        /// <summary>
        /// The data table that underlied the layer.
        /// </summary>
        private DataTable clusterTable;

        /// <summary>
        /// Current manager to use.
        /// </summary>
        private SceneManager sceneManager = null;

        /// <summary>
        /// The current manager.
        /// </summary>
        public SceneManager Manager
        {
            get { return sceneManager; }
            set
            {
                // Register for the highlight event.
                sceneManager = value;
                // Highlight changes elsewhere in the scene must refresh the grid so the unbound
                // highlight column is recomputed.
                sceneManager.HighlightedChanged += OnHighlightedChanged;
                // Set the layer level manager as well.
                layerChoices.Manager = value;
            }
        }

        private void OnHighlightedChanged(object sender, EventArgs e)
        {
           
            // RefreshData raises CustomUnboundColumnData again, so "UnboundColumn" picks up the
            // new highlight states.
            dataView.RefreshData();
           
        }

        private LayerChangedArgs layerChangedHandlers = null;
        public event LayerChangedArgs LayerChanged
        {
            // The handlers are kept in a field so that NotifyClusterChanged can test for listeners
            // and invoke them directly.
            add { layerChangedHandlers = (LayerChangedArgs)Delegate.Combine(layerChangedHandlers, value); }
            remove { layerChangedHandlers = (LayerChangedArgs)Delegate.Remove(layerChangedHandlers, value); }
        }

        /// <summary>
        /// Gets or sets the layer.
        /// </summary>
        public Layer SelectedLayer
        {
            get { return layerChoices.SelectedLayer; }
            set { layerChoices.SelectedLayer = value; }
        }

        /// <summary>
        /// The column selected for cluster analysis.
        /// </summary>
        public DataColumn ClusterColumn
        {
            get
            {
                // Get the selected form item.
                return clusterFieldCombo.SelectedItem as DataColumn;
            }
        }

        private string GetLastClusterField()
        {
            string _ClusterColumnName = Properties.Settings.Default.LastClusterField;
            // An empty setting, as on first use, falls back to the name "Clusters".
            if (_ClusterColumnName == string.Empty)
            {
                _ClusterColumnName = "Clusters";
            }
            return _ClusterColumnName;
        }

        /// <summary>
        /// Handles the selected layer changed event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnSelectedLayerChanged(object sender, EventArgs e)
        {
            // Setup the user interface to use the last cluster column.
            LoadClusterFields(GetLastClusterField());
        }

        /// <summary>
        /// Handles the form load event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnFormLoad(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Sets up the user interface.
        /// </summary>
        private void LoadClusterFields(string sColumnToFind)
        {
            // Get the layer level settings.
            currentLayer = layerChoices.SelectedLayer;

            // Clear any existing data sources and lists.
            clusterFieldCombo.DataSource = null;
            fieldRepositoryCombo.Items.Clear();
            // Aggregations are restored from settings on every layer change and then filtered
            // against the new layer's columns.
            gridFields.FromString(Properties.Settings.Default.LastClusterAggregations);
            // Clear the displayed data grid.
            dataGrid.DataSource = null;


            // Get the data table of the layer.
            if (currentLayer != null)
            {
                clusterTable = currentLayer.Data as DataTable;
            }
            else
            {
                clusterTable = null;
            }

            // Check if valid data is selected.
            if (clusterTable != null)
            {
                // Remove the fields that no longer exist in the list.
                for (int i = gridFields.Count - 1; i >= 0; i--)
                {
                    // Fields saved for another layer are dropped when the current table lacks the
                    // column. Iterating backwards keeps RemoveAt from skipping the element after
                    // each removal.
                    if (!clusterTable.Columns.Contains(gridFields[i].Field))
                    {
                        gridFields.RemoveAt(i);
                    }
                }

                // Create a new bindable list.
                BindingList<DataColumn> DataCollection = new BindingList<DataColumn>();

                // Add the valid fields to the data collection.
                for (int i = 0; i < clusterTable.Columns.Count; i++)
                {
                    // Geometry columns are left out of the cluster field list because they hold
                    // shapes, not labels.
                    if (clusterTable.Columns[i].DataType != typeof(Geometry))
                    {
                        DataCollection.Add(clusterTable.Columns[i]);
                    }
                }

                // Hook the data source up to the combo box.
                clusterFieldCombo.DataSource = DataCollection;
                // Items are shown by Caption, and the saved field is looked up by Caption on the
                // next line.
                clusterFieldCombo.DisplayMember = "Caption";

                // Select the last cluster column.
                var _ClusterColumn = DataCollection.FirstOrDefault(y => y.Caption == sColumnToFind);
                // When no caption matches, the combo keeps whatever item the data binding
                // selected.
                if (_ClusterColumn != null)
                {
                    clusterFieldCombo.SelectedItem = _ClusterColumn;
                }

                // Add the columns to the append combo box
                foreach (DataColumn _col in clusterTable.Columns)
                {
                    // Every column, geometry included, is offered as an aggregation field.
                    fieldRepositoryCombo.Items.Add(_col.ColumnName);
                }

                // Link the data grid to the user interface.
                dataGrid.DataSource = clusterTable;
            }


            // Connect the append fields data to the datagrid.
            aggregationGrid.DataSource = gridFields;

            // Propose a colour for the next cluster.
            RefreshColourPicker();
        }

        /// <summary>
        /// Gets the text values of the specified data table column.
        /// </summary>
        /// <param name="data">The input data table</param>
        /// <returns>The column text values</returns>
        private static IEnumerable<string> GetColumnNames(DataTable data)
        {
            // Loop with enumerator.
            foreach (DataColumn _Column in data.Columns)
            {
                // This enumeration is lazy. Columns are read when the dialog enumerates
                // UsedColumns, not when this method is called.
                yield return _Column.ColumnName;
            }
            yield break;
        }

        /// <summary>
        /// Handles the include groups checked changed event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnIncludeGroupsChanged(object sender, EventArgs e)
        {
            // Toggling the check rebuilds the grid columns and grouping from scratch.
            RebuildGroupView(includeGroupsCheck.Checked);
        }

        /// <summary>
        /// A handler for the clear values and labels button.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnClearClusterClick(object sender, EventArgs e)
        {
            // Get the user to confirm.
            if (MessageBox.Show("This will clear all cluster labels and cluster colours, Do you want to continue?", "Clear Aggregated Values", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes)
            {
                return;
            }
            
            // The wait cursor is set only after the user confirms, so cancelling leaves the cursor
            // alone.
            Cursor.Current = Cursors.WaitCursor;
            // Begin the data update.
            dataView.BeginDataUpdate();

            // Stop processing events.
            clusterTable.BeginLoadData();

            // Process each geometry row.
            foreach (DataRow _Row in clusterTable.Rows)
            {
                // Check if the data row is not null.
                if (_Row != null && _Row.RowState != System.Data.DataRowState.Deleted)
                {
                    // Every row of the cluster column is set to DBNull, which removes all rows
                    // from their named clusters.
                    _Row[ClusterColumn] = DBNull.Value;
                }
            }

            // Restart processing events.
            clusterTable.EndLoadData();

            // End the data update.
            dataView.EndDataUpdate();

            // Clear the theme.
            var g = currentLayer.Themes["View.ClusterDesigner Theme"];
            // The theme is looked up by this exact name. Apply creates it under the same name and
            // RemoveThemeItem reads it, so all three strings must stay equal.
            if (g != null)
            {
                if (g.StringColourMapper != null)
                {
                    g.StringColourMapper.Clear();
                }
            }

            // Reset the cursor
            Cursor.Current = Cursors.Default;

            // Passing true proposes a new colour, since cleared colours are free to reuse.
            NotifyClusterChanged(true);
        }

        /// <summary>
        /// A handler for the new column button.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnNewColumnClick(object sender, EventArgs e)
        {
            // Get the current layer.
            if (currentLayer == null)
            {
                return;
            }

            // Get the data table object.
            DataTable _Table = currentLayer.Data as DataTable;

            // Check the data table is not null.
            if (_Table == null)
            {
                return;
            }

            // Create a form to get a valed column name.
            frmNewColumnName frmNCN = new frmNewColumnName();

            // Set the existing table names.
            frmNCN.UsedColumns = GetColumnNames(_Table);

            // Set the form caption.
            frmNCN.Text = "Enter a name for the layer.";

            // Show the form.
            if (frmNCN.ShowDialog() == DialogResult.OK)
            {
                // Get the ne column name.
                string _ColumnName = frmNCN.ColumnName;

                // Add the new column to the data.
                _Table.Columns.Add(_ColumnName, typeof(string));

                // Setup the user interface with the new column.
                LoadClusterFields(_ColumnName);
            }
            frmNCN.Dispose();
        }

        /// <summary>
        /// Performs the main display logic.
        /// </summary>
        private void RebuildGroupView(bool _InQuery)
        {
            // Clear the exsiting columns.
            dataView.Columns.Clear();

            // Get the unagg field from the combo
            DataColumn _Column = ClusterColumn;

            // Check the column exists.
            if (_Column == null)
            {
                // Display an error message.
                MessageBox.Show("Please select a aggregation column.");

                // Exit 
                return;
            }

            // Setup the data grid view.
            try
            {
                // Set the cursor state to wait.
                Cursor.Current = Cursors.WaitCursor;

                // Append the highlight state column (unbound).
                dataView.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn()
                {
                    Caption = "<<Count>>",
                    Visible = true,
                    UnboundType = DevExpress.Data.UnboundColumnType.Boolean,
                    Fixed = DevExpress.XtraGrid.Columns.FixedStyle.Right,
                    FieldName = "UnboundColumn",
                    SortOrder = DevExpress.Data.ColumnSortOrder.Descending
                });

                // Clear any existing summary columns.
                dataView.GroupSummary.Clear();

                // Append the aggregation column.
                int _GroupColumnPosition = dataView.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn() { Caption = _Column.Caption, FieldName = _Column.ColumnName });
                // Grouping by the cluster column creates group rows whose value is the cluster
                // label. The menu handlers rely on these to act on a whole cluster.
                dataView.Columns[_GroupColumnPosition].Group();
                // The Count summary on the group column feeds both the group rows and the footer
                // added below.
                dataView.Columns[_GroupColumnPosition].Summary.Add(DevExpress.Data.SummaryItemType.Count);

                // Set position in datagrid.
                dataView.Columns[_GroupColumnPosition].VisibleIndex = 0;

                // Add to the total footer.
                dataView.GroupSummary.Add(DevExpress.Data.SummaryItemType.Count, _Column.ColumnName, dataView.Columns[_GroupColumnPosition]);

                // Check if the highlight state is to be grouped.
                if (_InQuery)
                {
                    // Group by this column.
                    dataView.Columns["UnboundColumn"].Group();
                }

                // Append each of the other aggregation columns.
                foreach (GridDataField _DataField in gridFields)
                {
                    // The FieldName is the table column name, so an aggregation field must exist
                    // in clusterTable. LoadClusterFields removes the fields that do not.
                    int _AggregationColumnPosition = dataView.Columns.Add(new DevExpress.XtraGrid.Columns.GridColumn() { Caption = _DataField.Field, FieldName = _DataField.Field });

                    // Sets the function 
                    DevExpress.Data.SummaryItemType _AggregationType = DevExpress.Data.SummaryItemType.None;
                    // These strings must match the items of aggregationRepositoryCombo exactly.
                    // Any other value, including the "None" default from ReadXml, leaves the
                    // summary type as None.
                    switch (_DataField.Aggregation)
                    {
                        case "Sum":
                            _AggregationType = DevExpress.Data.SummaryItemType.Sum;
                            break;
                        case "Avg":
                            _AggregationType = DevExpress.Data.SummaryItemType.Average;
                            break;
                        case "Max":
                            _AggregationType = DevExpress.Data.SummaryItemType.Max;
                            break;
                        case "Min":
                            _AggregationType = DevExpress.Data.SummaryItemType.Min;
                            break;
                        case "Count":
                            _AggregationType = DevExpress.Data.SummaryItemType.Count;
                            break;
                    }

                    // Add the associated grid column.
                    dataView.Columns[_AggregationColumnPosition].Summary.Add(_AggregationType);
                    // The unbound column sits at position 0 and the cluster column at 1, so the
                    // aggregation columns take visible indexes 2, 3 and so on in list order.
                    dataView.Columns[_AggregationColumnPosition].VisibleIndex = _AggregationColumnPosition;

                    // Add to the total footer.
                    dataView.GroupSummary.Add(_AggregationType, _DataField.Field, dataView.Columns[_AggregationColumnPosition]);
                }

                // Sort the unbound column ascending by its display text.
                dataView.Columns["UnboundColumn"].SortMode = DevExpress.XtraGrid.ColumnSortMode.DisplayText;
                // This overrides the Descending order given when the column was created. The last
                // assignment is the one that applies.
                dataView.Columns["UnboundColumn"].SortOrder = DevExpress.Data.ColumnSortOrder.Ascending;

                // Expand first group level.
                dataView.ExpandGroupLevel(0);

                // Get the unique values for the given column to use as options in the highlight search
                valueCombo.Items.Clear();
                // At most 1000 distinct values are offered in the value list. Values are added as
                // objects, so GetEnteredValue reads them back through the combo text.
                valueCombo.Items.AddRange(new List<object>(currentLayer.UniqueValues(_Column.ColumnName, 1000)).ToArray());

            }
            catch (Exception ex)
            {
                MessageBox.Show("There was a problem grouping the data table:\r\n" + ex.Message);
            }
            finally
            {
                // Reset the cursor.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Handles the select tab changed event.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnTabChanged(object sender, EventArgs e)
        {
            // The grid is rebuilt only on entering the Clusters tab. Settings are saved first, so
            // aggregation edits made on the Fields tab persist and are used.
            if (tabControl.SelectedTab == dataTab)
            {
                // Save the settings.
                SaveSettings();

                // Display the currently set grid options
                RebuildGroupView(includeGroupsCheck.Checked);
            }
        }

        /// <summary>
        /// Saves the current settings.
        /// </summary>
        private void SaveSettings()
        {
            // Save the settings for the next time the form is loaded.
            if (ClusterColumn != null)
            {
                // The ColumnName is stored. The next load matches it against Caption.
                Properties.Settings.Default.LastClusterField = ClusterColumn.ColumnName;
            }
            Properties.Settings.Default.LastClusterAggregations = gridFields.ToString();
            // Saving writes both the field and the aggregations for the next session.
            Properties.Settings.Default.Save();
        }

        /// <summary>
        /// A handler for the remove button.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnRemoveAggregationClick(object sender, EventArgs e)
        {
            // Get the selected row.
            int[] _Rows = aggregationView.GetSelectedRows();

            // The list of fields to remove.
            BindingList<GridDataField> _RemoveList = new BindingList<GridDataField>();

            // Add each to the remove list.
            foreach (int _Row in _Rows)
            {
                // Get the item to remove.
                GridDataField _ItemToRemove = aggregationView.GetRow(_Row) as GridDataField;

                // Mark for removal.
                _RemoveList.Add(_ItemToRemove);
            }

            // Remove each item
            foreach (GridDataField _Item in _RemoveList)
            {
                // Remove from the field list.
                gridFields.Remove(_Item);
            }
        }

        /// <summary>
        /// Handles custom drawing of the rows 
        /// </summary>
        /// <param name="sender">The event sender</param>
        /// <param name="e">The event arguments.</param>
        private void DrawRowIndicator(object sender, DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventArgs e)
        {
            // Check the layer is valid.
            if (currentLayer != null)
            {
                // Get the string theme mapper.
                StringThemeMapper _ColumnThemeMapper = currentLayer.StringColourMapper;

                // Check the theme mapper isn't null.
                if (_ColumnThemeMapper != null)
                {
                    // To get the label, check if the object is a group row, in which case
                    // get the group caption, otherwise the row's cluster value.
                    object _GridObject = dataView.GetGroupRowValue(e.RowHandle);
                    // A group row yields its group value. A data row yields null here, so its
                    // cluster value is used instead.
                    if (_GridObject == null && ClusterColumn != null)
                    {
                        _GridObject = dataView.GetDataRow(e.RowHandle)?[ClusterColumn];
                    }
                    if (_GridObject == null)
                    {
                        // An empty string keeps the ToString call below from running on null.
                        _GridObject = string.Empty;
                    }

                    // Try to get a matching object label for the current row.
                    LayerThemeItem _MatchingTheme;
                    // The indicator is filled only when the row's text has a colour mapping.
                    // Otherwise e.Handled stays false and the default indicator is drawn.
                    if ((_MatchingTheme = _ColumnThemeMapper.MapItem(_GridObject.ToString())) != null)
                    {
                        // Setup the color as a brush.
                        using (SolidBrush _Brush = new SolidBrush(_MatchingTheme.Color))
                        {
                            e.Graphics.FillRectangle(_Brush, e.Bounds);
                        }

                        // Mark the indicator as drawn.
                        e.Handled = true;
                    }
                }
            }
        }

        /// <summary>
        /// A handler for the apply button.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnApplyClick(object sender, EventArgs e)
        {
            try
            {
                // Set a wait cursor.
                Cursor.Current = Cursors.WaitCursor;

                // Apply the settings.
                ApplyClusterToHighlighted();
            }
            finally
            {
                // Restore the cursor.
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Assigns the entered cluster value and colour to the highlighted objects.
        /// </summary>
        private void ApplyClusterToHighlighted()
        {
            // Check some settings are available.
            if (currentLayer == null || clusterTable == null)
            {
                // There is no layer or table to write to, so nothing is changed.
                MessageBox.Show("Please ensure that the layer and any other options are selected.", "Insufficient Options", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Check there are enough settings available.
            if (currentLayer.HighlightedCount == 0)
            {
                // With nothing highlighted there are no rows to assign.
                MessageBox.Show("Please ensure that some objects are selected.", "Cluster Objects", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
                return;
            }

            // Get the current cluster value.
            string _EnteredValue = GetEnteredValue();

            // If there is none, prompt to continue without a cluster label.
            if (_EnteredValue == null)
            {
                // With no value, the highlighted rows are set to DBNull and drawn with the layer's
                // default settings, after the user confirms.
                if (MessageBox.Show("Selected items will be rendered with the default settings.  Do you want to continue?", "Render Cluster Colors", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question) != DialogResult.Yes) return;
            }
            else
            {
                // Otherwise add the new element to the combobox list.
                if (!valueCombo.Items.Contains(_EnteredValue))
                {
                    // New labels are added to the list so they can be picked again.
                    valueCombo.Items.Add(_EnteredValue);
                }
            }

            // Begin the update.
            dataView.BeginDataUpdate();

            // Stop processing events.
            clusterTable.BeginLoadData();

            // Stop all geometry events from firing.
            DataSetExtensions.RespondToEvents(clusterTable, false);

            // Process the highlighted objects.
            foreach (Geometry _Geometry in currentLayer.HighlightedGeometries())
            {
                // Geometries whose Tag is not a DataRow are skipped below.
                DataRow _Row = _Geometry.Tag as DataRow;

                // Make sure we properly handle 'null' as a limit value.
                object _ClusterValue = _EnteredValue;
                // An empty entry is stored as DBNull, the same marker that the clear actions
                // write.
                if (_EnteredValue == null) _ClusterValue = DBNull.Value;
                
                // Check the geometry tag is a data row.
                if (_Row != null)
                {
                    // Geometry events were switched off above and are switched back on before
                    // EndLoadData, so the suspensions nest in reverse order.
                    _Row[ClusterColumn] = _ClusterValue;
                }
            }

            // Start geometry events again.
            DataSetExtensions.RespondToEvents(clusterTable, true);

            // Restart processing events.
            clusterTable.EndLoadData();

            // End the data update.
            dataView.EndDataUpdate();

            // Set the theme.
            var _Theme = currentLayer.Themes["View.ClusterDesigner Theme"];
            // On first use the current theme is cloned and given the designer's name, so later
            // lookups by that name find it.
            if (_Theme == null)
            {
                _Theme = currentLayer.CurrentTheme.Clone();
                _Theme.Name = "View.ClusterDesigner Theme";
            }
            if (_Theme.StringColourMapper == null)
            {
                // A mapper is created on demand so the label-to-colour mapping below has somewhere
                // to go.
                _Theme.StringColourMapper = new StringThemeMapper(currentLayer);
            }


            // Check the cluster value isnt null.
            if (_EnteredValue != null)
            {
                
                // Check the column mapper contains the cluster name.
                if (_Theme.StringColourMapper.ToList().Find(f => f.StringMapped == _EnteredValue) == null)
                {
                    // Add a cluster color, name mapping.
                    _Theme.StringColourMapper.Add(new LayerThemeItem(currentLayer) { StringMapped = _EnteredValue, Color = colourPicker.Color });
                }
                
            }

            // Set the current cluster attribute label.
            string _ClusterName = ClusterColumn.ColumnName;

            // Colour the theme by the cluster column.
            _Theme.ColourColumn = "[" + _ClusterName + "]";
            

            // Reset the combo appended value.
            valueCombo.Text = string.Empty;

            // Clear other settings.
            currentLayer.Engine.UnSelectAll();

            // Set the theme in the layer.
            if (currentLayer.CurrentTheme != _Theme)
            {
                // Assigning only when the theme differs avoids setting the same theme again.
                currentLayer.CurrentTheme = _Theme;
            }

            // Finally signal the changes and refresh the scenes.
            NotifyClusterChanged(true);
        }

        /// <summary>
        /// Gets the entered cluster value.
        /// </summary>
        /// <returns>The entered cluster value, or null if there is none.</returns>
        private string GetEnteredValue()
        {
            // Get the string from the control.
            string _AceptString = valueCombo.Text.Trim();

            // Check the string length.
            if (_AceptString == string.Empty)
            {
                // Whitespace-only input counts as no value, because the text is trimmed first.
                return null;
            }

            // Return the typed in string.
            return _AceptString;
        }

        /// <summary>
        /// Supplies the highlight state of each row to the unbound column.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void GetUnboundValue(object sender, DevExpress.XtraGrid.Views.Base.CustomColumnDataEventArgs e)
        {
            // Check this is the correct custom column.
            if (e.Column.FieldName == "UnboundColumn" && e.IsGetData)
            {
                // Get the feature highlight state.
                Geometry _Geometry = (e.Row as System.Data.DataRowView).Row.GetGeometry();

                // Check the geometry is set. If this is zero the value will not be rendered.
                if (_Geometry != null)
                {
                    // When a row has no geometry, no value is set, and the cell is left
                    // unrendered.
                    e.Value = _Geometry.Highlighted;
                }
            }
        }

        /// <summary>
        /// A handler for the clear selected cluster values menu item.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnClearSelectedGroupClick(object sender, EventArgs e)
        {
            // Get the selected rows.
            int[] _Rows = dataView.GetSelectedRows();

            // Check there is only one selected row and it is a group row.
            if (_Rows.Length == 1 && dataView.IsGroupRow(_Rows[0]))
            {
                // The cluster group value;
                object _GroupValue = dataView.GetGroupRowValue(_Rows[0]);

                // Check the group value is set and not db null.
                if (_GroupValue != DBNull.Value && _GroupValue != null)
                {
                    // A single group row clears the whole cluster and drops its colour mapping.
                    Cursor.Current = Cursors.WaitCursor;

                    // Set the value.
                    string _ClusterValue = _GroupValue.ToString();

                    // Begin the update.
                    dataView.BeginDataUpdate();

                    // Stop processing events.
                    clusterTable.BeginLoadData();

                    // Stop firing geometry events.
                    DataSetExtensions.RespondToEvents(clusterTable, false);

                    // Loop through each row.
                    foreach (DataRow _Row in clusterTable.Rows)
                    {
                        // Check if the row is deleted and the cluster column value is the same as the one passed in.
                        if (_Row.RowState != System.Data.DataRowState.Deleted && _Row[ClusterColumn].ToString() == _ClusterValue)
                        {
                            // Set to null
                            _Row[ClusterColumn] = DBNull.Value;
                        }
                    }

                    // Resume firing geometry events.
                    DataSetExtensions.RespondToEvents(clusterTable, true);

                    // Restart processing events.
                    clusterTable.EndLoadData();

                    // End the data update.
                    dataView.EndDataUpdate();

                    // The colour mapping is removed only on this whole-cluster path. Clearing
                    // individual rows keeps the mapping.
                    RemoveThemeItem(_ClusterValue);


                    // Fire and show the changes.
                    NotifyClusterChanged(false);

                    // User interface style.
                    Cursor.Current = Cursors.Default;

                    // Returning here skips the per-row clear below.
                    return;
                }
            }

            // Otherwise just clear the selected rows.

            // Stop processing events.
            clusterTable.BeginLoadData();

            // Apply the settings.
            foreach (int _Row in _Rows)
            {
                // Get the data row from the index.
                DataRow _DataRow = dataView.GetDataRow(_Row);

                // Check the data row isn't null.
                if (_DataRow != null)
                {
                    // Group rows return null from GetDataRow and are skipped, so only data rows
                    // are cleared.
                    _DataRow[ClusterColumn] = DBNull.Value;
                }
            }

            // Restart processing events.
            clusterTable.EndLoadData();

            // Passing false keeps the current colour proposal.
            NotifyClusterChanged(false);
        }

        /// <summary>
        /// Removes a cluster color mapping.
        /// </summary>
        /// <param name="sClusterValue">The layer object label.</param>
        private void RemoveThemeItem(string sClusterValue)
        {
            // Check the color.
            var _Theme = currentLayer.Themes["View.ClusterDesigner Theme"];
            // There is nothing to remove when the designer theme or its mapper is missing.
            if (_Theme != null)
            {
                if (_Theme.StringColourMapper != null)
                {
                    // Check for an existing mapper.
                    LayerThemeItem _Match = _Theme.StringColourMapper.ToList().Find(f => f.StringMapped == sClusterValue);

                    // Check the match is set.
                    if (_Match != null)
                    {
                        // Remove the element.
                        _Theme.StringColourMapper.Remove(_Match);
                    }
                }
            }
        }

        /// <summary>
        /// Apply the given settings to the currently selected rows in the data grid.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnAssignValueClick(object sender, EventArgs e)
        {
            // Get the current cluster value
            string _EnteredValue = GetEnteredValue();

            // Check the cluster value isnt null.
            if (_EnteredValue == null)
            {
                // Assigning needs a label, unlike Apply, which can fall back to DBNull.
                MessageBox.Show("Please enter a cluster value to apply to the selected data.");
                valueCombo.Focus();
                return;
            }

            // Get the selected rows.
            int[] _Rows = dataView.GetSelectedRows();


            // Set a wait cursor.
            Cursor.Current = Cursors.WaitCursor;

            // Start the update.
            dataView.BeginDataUpdate();

            // Suppress the data singals.
            clusterTable.BeginLoadData();

            // Check the user has selected a group row.
            // Also, check the length of the selection, a limitation of this is that
            // we can't make two clusters one after the other.
            object _GroupValue;
            // A single selected group row relabels every row of that cluster. Any other selection
            // relabels only the selected data rows.
            DataRow _DataRow;
            if (_Rows.Length == 1 && dataView.IsGroupRow(_Rows[0]))
            {
                _GroupValue = dataView.GetGroupRowValue(_Rows[0]);
                // An unassigned group, with a DBNull or null value, is left unchanged.
                if (_GroupValue != DBNull.Value && _GroupValue != null)
                {
                    // Set the cluster value.
                    string _ClusterValue = _GroupValue.ToString();

                    // Loop through each row in the resource table.
                    foreach (DataRow _Row in clusterTable.Rows)
                    {
                        // Check the row is not deleted and the cluster column is the same as the cluster value.
                        if (_Row.RowState != System.Data.DataRowState.Deleted && _Row[ClusterColumn].ToString() == _ClusterValue)
                        {
                            // Assign the new cluster value.
                            _Row[ClusterColumn] = _EnteredValue;
                        }
                    }
                }
            }
            else
            {
                // Iterate over the selected rows.
                foreach (int _Row in _Rows)
                {
                    // Get the data row.
                    _DataRow = dataView.GetDataRow(_Row);

                    // Assign the new cluster value.
                    if (_DataRow != null)
                    {
                        // Group rows in a multi-row selection give a null DataRow and are skipped.
                        _DataRow[ClusterColumn] = _EnteredValue;
                    }
                }
            }

            // Restart the data signals.
            clusterTable.EndLoadData();

            // Fire the data change event.
            dataView.EndDataUpdate();

            // Set the highlight theme for the label.
            if (currentLayer.StringColourMapper == null)
            {
                // A mapper is created on demand before the new label's colour is added.
                currentLayer.StringColourMapper = new StringThemeMapper(currentLayer);
            }

            // Check for an existing mapper.
            if (currentLayer.StringColourMapper.ToList().Find(f => f.StringMapped == _EnteredValue) == null)
            {
                // Add a mapper for the cluster colour.
                currentLayer.StringColourMapper.Add(new LayerThemeItem(currentLayer) { StringMapped = _EnteredValue, Color = colourPicker.Color });
            }

            // Set the layer to use the bespoke values.
            currentLayer.ColourColumn = "[" + ClusterColumn.ColumnName + "]";

            // Refresh the view row.
            if (_Rows.Length > 0)
            {
                // Only the first selected row is redrawn here. The full refresh comes from
                // NotifyClusterChanged.
                dataView.RefreshRow(_Rows[0]);
            }

            // Reset the cursor
            Cursor.Current = Cursors.Default;

            // Fire and show the changes.
            NotifyClusterChanged(true);
        }

        /// <summary>
        /// Signals the changes of the data in the ClusterColumn to the manager and the listeners
        /// and refreshes the scenes.
        /// </summary>
        /// <param name="refreshColourPicker">Flag to indicate if a new contrasting colour
        /// is to be proposed</param>
        private void NotifyClusterChanged(bool refreshColourPicker)
        {
            // Listeners are told which column changed so they reread only the cluster column.
            sceneManager?.FireLayerColumnDataChanged(currentLayer, new string[] { ClusterColumn.ColumnName });
            // The source is refreshed before a new colour is proposed and before listeners redraw.
            currentLayer.RefreshSource();


            // Propose a colour for the next cluster.
            if (refreshColourPicker)
            {
                // The proposal takes into account the colours just added.
                RefreshColourPicker();
            }

            // Due to the Layer changes above the screen display will need refreshing.
            if (layerChangedHandlers != null)
            {
                // Layer listeners are called after the data and colours are updated.
                layerChangedHandlers(currentLayer);
            }

            // Refresh the scene and the layers objects.
            sceneManager.RefreshScenes();
        }

        /// <summary>
        /// A handler for the select colour button.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnColourGroupClick(object sender, EventArgs e)
        {
            // Get the selected rows.
            int[] _Rows = dataView.GetSelectedRows();

            // Check there isnt
            if (_Rows.Count() == 0)
                return;

            // Check the selected object is a row otherwise it is a grouping row 
            DataRow _Row = dataView.GetDataRow(_Rows[0]);

            // Check if it isnt a row.
            if (_Row == null)
                return;

            // The current cluster value
            string _ClusterValue = Convert.ToString(_Row[ClusterColumn]);

            // Check there is a label mapper.
            if (currentLayer.StringColourMapper == null)
            {
                // A mapper is created on demand before the cluster's colour is set.
                currentLayer.StringColourMapper = new StringThemeMapper(currentLayer);
            }

            // Check for an existing colour for a given layer object label.
            LayerThemeItem _MatchingTheme = currentLayer.StringColourMapper.ToList().Find(f => f.StringMapped == _ClusterValue);

            // Check the match is not null.
            if (_MatchingTheme == null)
            {
                // Add a colour mapping lor the given cluster value
                currentLayer.StringColourMapper.Add(new LayerThemeItem(currentLayer) { StringMapped = _ClusterValue, Color = colourPicker.Color });
            }
            else
            {
                // Change the existing cluster colour.
                _MatchingTheme.Color = colourPicker.Color;
            }

            // Set the cluster colour column.
            currentLayer.ColourColumn = "[" + ClusterColumn.ColumnName + "]";

            // Refresh the view row.
            dataView.RefreshRow(_Rows[0]);

            // Passing true proposes a new colour once this one is taken.
            NotifyClusterChanged(true);
        }

        /// <summary>
        /// Proposes a colour that contrasts with the colours already in use.
        /// </summary>
        private void RefreshColourPicker()
        {
            // Check the layer is set.
            if (currentLayer == null)
            {
                // Without a layer there are no colours in use to avoid.
                return;
            }

            // Collect the colours in use.
            List<SVUColor> _UsedColours = new List<SVUColor>();
            // Only colours already mapped to labels are collected. A null or empty mapper adds
            // none.
            if (currentLayer.StringColourMapper != null && currentLayer.StringColourMapper.Count > 0)
            {
                foreach (LayerThemeItem _Item in currentLayer.StringColourMapper)
                {
                    _UsedColours.Add(_Item.Colour);
                }
            }
            // The default and selection colours are avoided as well, so a cluster stays
            // distinguishable from them.
            _UsedColours.Add(currentLayer.DefaultColour);
            _UsedColours.Add(currentLayer.SelectedColour);

            // Add the scene background colour.
            Color _BackColour = sceneManager.ActiveScene.BackColor;
            // Only RGB is taken from the background, so its alpha plays no part in the comparison.
            _UsedColours.Add(SVUColor.FromArgb(_BackColour.R, _BackColour.G, _BackColour.B));

            // Pick a colour that differs from all of them.
            SVUColor _Contrast = SVUColor.GetUniqueContrastColor(_UsedColours);
            // The picker receives the proposed colour with its alpha included.
            colourPicker.Color = Color.FromArgb(_Contrast.A, _Contrast.R, _Contrast.G, _Contrast.B);
        }

        /// <summary>
        /// Handles the form closing event by hiding the form.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnFormClosing(object sender, FormClosingEventArgs e)
        {
            // Signal the changes of the cluster column.
            if (ClusterColumn != null)
            {
                // Listeners are told about the cluster column on close, because edits may not yet
                // have been signalled.
                Manager.FireLayerColumnDataChanged(currentLayer, new string[] { ClusterColumn.ColumnName });
            }

            // Hide rather than close when the user closes the form.
            if (e.CloseReason != CloseReason.UserClosing) return;
            this.Visible = false;
            // Cancelling the close keeps the form instance, with its layer and settings, for reuse
            // when it is shown again.
            e.Cancel = true;
        }

        /// <summary>
        /// Zooms the active scene to the selected rows or cluster.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnZoomToSelectionClick(object sender, EventArgs e)
        {
            try
            {
                if (currentLayer != null)
                {
                    // Get the data table object.
                    DataTable _Table = currentLayer.Data as DataTable;
                    if (_Table == null)
                    {
                        return;
                    }

                    // Start with empty bounds.
                    BoundingBox _Bounds = default(BoundingBox);
                    // Empty bounds let the first union take that geometry's box as a whole. If
                    // nothing is found, Zoom receives bounds still marked empty.
                    _Bounds.Empty = true;

                    // Get the selected rows.
                    int[] _Rows = dataView.GetSelectedRows();

                    // The table is locked while its rows and geometries are read, so other code
                    // that locks the same table cannot change them mid-scan.
                    lock (_Table)
                    {
                        // Check if a single group row is selected.
                        if (_Rows.Length == 1 && dataView.IsGroupRow(_Rows[0]))
                        {
                            object _GroupValue = dataView.GetGroupRowValue(_Rows[0]);
                            if (_GroupValue != DBNull.Value && _GroupValue != null)
                            {
                                // Add the bounds of every object in the cluster.
                                foreach (DataRow _Row in clusterTable.Rows)
                                {
                                    // object.Equals compares the stored value with the group value
                                    // as typed objects. Clear and assign compare their ToString
                                    // forms instead, so a non-string cluster column can match
                                    // differently across these menu items.
                                    if (_Row.RowState != System.Data.DataRowState.Deleted && object.Equals(_Row[ClusterColumn], _GroupValue))
                                    {
                                        Geometry _Geometry = _Row.GetGeometry();
                                        if (_Geometry != null)
                                        {
                                            _Bounds.UnionWithBox(_Geometry.Bounds());
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Add the bounds of every selected row.
                            foreach (int _RowHandle in _Rows)
                            {
                                Geometry _Geometry = GetGeometryAt(_RowHandle);
                                if (_Geometry != null)
                                {
                                    _Bounds.UnionWithBox(_Geometry.Bounds());
                                }
                            }
                        }
                    }

                    // Zoom to the collected bounds.
                    sceneManager.ActiveScene.Zoom(_Bounds, false);
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was a problem zooming to the selection:\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Centres the active scene on the selected rows or cluster.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnCentreOnSelectionClick(object sender, EventArgs e)
        {
            try
            {
                if (currentLayer != null)
                {
                    // Get the data table object.
                    DataTable _Table = currentLayer.Data as DataTable;
                    if (_Table == null)
                    {
                        return;
                    }

                    SPoint3D _Centre = default(SPoint3D);
                    int _Count;

                    // Get the selected rows.
                    int[] _Rows = dataView.GetSelectedRows();

                    lock (_Table)
                    {
                        _Count = 0;

                        // Check if a single group row is selected.
                        if (_Rows.Length == 1 && dataView.IsGroupRow(_Rows[0]))
                        {
                            object _GroupValue = dataView.GetGroupRowValue(_Rows[0]);
                            if (_GroupValue != DBNull.Value && _GroupValue != null)
                            {
                                // Sum the centroids of every object in the cluster.
                                foreach (DataRow _Row in clusterTable.Rows)
                                {
                                    if (_Row.RowState != System.Data.DataRowState.Deleted && object.Equals(_Row[ClusterColumn], _GroupValue))
                                    {
                                        Geometry _Geometry = _Row.GetGeometry();
                                        if (_Geometry != null)
                                        {
                                            Geometry _Centroid = _Geometry.Centroid();
                                            _Centre += new SPoint3D(_Centroid.X, _Centroid.Y, _Centroid.Z);
                                            _Count++;
                                        }
                                    }
                                }
                            }
                        }
                        else
                        {
                            // Sum the centroids of every selected row.
                            foreach (int _RowHandle in _Rows)
                            {
                                Geometry _Geometry = GetGeometryAt(_RowHandle);
                                if (_Geometry != null)
                                {
                                    Geometry _Centroid = _Geometry.Centroid();
                                    _Centre += new SPoint3D(_Centroid.X, _Centroid.Y, _Centroid.Z);
                                    _Count++;
                                }
                            }
                        }

                        // Average the centroids.
                        if (_Count > 0)
                        {
                            // The centre is the mean of the centroids. For example, (0,0,0) and
                            // (4,2,0) sum to (4,2,0), and dividing by 2 gives (2,1,0). With no
                            // geometries the count stays 0 and the centre stays at the default
                            // origin.
                            _Centre /= (double)_Count;
                        }
                    }

                    // Move the view so that the centre is in the middle of the view depth.
                    _Centre -= sceneManager.ActiveScene.ViewZVector * sceneManager.ActiveScene.ViewDepth / 2d;
                    // The centre was moved back along the view Z vector by half the view depth, so
                    // the target sits mid-depth. With a depth of 100 it sits 50 units in front of
                    // the view origin.
                    sceneManager.ActiveScene.Center = _Centre;
                    sceneManager.RefreshScenes();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("There was a problem centring on the selection:\r\n" + ex.Message);
            }
        }

        /// <summary>
        /// Gets the geometry of a grid row.
        /// </summary>
        /// <param name="rowHandle">The grid row handle.</param>
        /// <returns>The geometry, or null if there is none.</returns>
        private Geometry GetGeometryAt(int rowHandle)
        {
            // Group rows have no geometry.
            if (rowHandle < 0)
            {
                // Group rows in the grid have negative handles, so only data rows reach GetRow.
                return null;
            }

            DataRowView _RowView = dataView.GetRow(rowHandle) as DataRowView;
            if (_RowView != null)
            {
                return _RowView.Row.GetGeometry();
            }
            // This covers a grid source that yields Geometry objects directly instead of
            // DataRowView rows.
            return dataView.GetRow(rowHandle) as Geometry;
        }

        /// <summary>
        /// A handler for the highlight menu item.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnHighlightSelectionClick(object sender, EventArgs e)
        {
            SetHighlight(true);
        }

        /// <summary>
        /// Sets the highlight state of the selected rows or cluster.
        /// </summary>
        /// <param name="highlighted">The highlight state to set.</param>
        private void SetHighlight(bool highlighted)
        {
            if (currentLayer != null)
            {
                // Get the data table object.
                DataTable _Table = currentLayer.Data as DataTable;
                if (_Table == null)
                {
                    return;
                }

                // The table is locked while the highlight flags are set.
                lock (_Table)
                {
                    // Get the selected rows.
                    int[] _Rows = dataView.GetSelectedRows();

                    // Check if a single group row is selected.
                    if (_Rows.Length == 1 && dataView.IsGroupRow(_Rows[0]))
                    {
                        object _GroupValue = dataView.GetGroupRowValue(_Rows[0]);
                        if (_GroupValue != DBNull.Value && _GroupValue != null)
                        {
                            // Set the state of every object in the cluster.
                            foreach (DataRow _Row in clusterTable.Rows)
                            {
                                if (_Row.RowState != System.Data.DataRowState.Deleted && object.Equals(_Row[ClusterColumn], _GroupValue))
                                {
                                    Geometry _Geometry = _Row.GetGeometry();
                                    if (_Geometry != null)
                                    {
                                        _Geometry.Highlighted = highlighted;
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Set the state of every selected row.
                        foreach (int _RowHandle in _Rows)
                        {
                            Geometry _Geometry = GetGeometryAt(_RowHandle);
                            if (_Geometry != null)
                            {
                                _Geometry.Highlighted = highlighted;
                            }
                        }
                    }
                }

                // Signal the change and refresh the scenes.
                sceneManager.FireHighlightedChanged();
                // Raising the event also triggers OnHighlightedChanged, which refreshes the grid's
                // highlight column.
                sceneManager.RefreshScenes();
            }
        }

        /// <summary>
        /// A handler for the unhighlight menu item.
        /// </summary>
        /// <param name="sender">The event sender.</param>
        /// <param name="e">The event arguments.</param>
        private void OnUnhighlightSelectionClick(object sender, EventArgs e)
        {
            SetHighlight(false);
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed.</param>
        protected override void Dispose(bool disposing)
        {
            // Components are disposed only on an explicit Dispose, not from a finalizer.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label layerLabel;
        private System.Windows.Forms.ToolTip toolTip;
        private System.Windows.Forms.Label fieldLabel;
        private System.Windows.Forms.ComboBox clusterFieldCombo;
        private DevExpress.XtraGrid.GridControl aggregationGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView aggregationView;
        private DevExpress.XtraGrid.Columns.GridColumn fieldColumn;
        private DevExpress.XtraGrid.Columns.GridColumn aggregationColumn;
        private System.Windows.Forms.TabControl tabControl;
        private System.Windows.Forms.TabPage aggregationTab;
        private System.Windows.Forms.TabPage dataTab;
        private DevExpress.XtraGrid.GridControl dataGrid;
        private DevExpress.XtraGrid.Views.Grid.GridView dataView;
        private System.Windows.Forms.ContextMenuStrip aggregationMenu;
        private System.Windows.Forms.ToolStripMenuItem removeFieldMenuItem;
        private DevExpress.XtraEditors.SimpleButton applyButton;
        private System.Windows.Forms.Label valueLabel;
        private System.Windows.Forms.Panel aggregationPanel;
        private System.Windows.Forms.Panel topPanel;
        private System.Windows.Forms.Panel valuePanel;
        private System.Windows.Forms.Panel gridPanel;
        private DevExpress.XtraEditors.ColorPickEdit colourPicker;
        private System.Windows.Forms.ContextMenuStrip dataMenu;
        private System.Windows.Forms.ToolStripMenuItem clearMenuItem;
        private System.Windows.Forms.ToolStripMenuItem assignMenuItem;
        private System.Windows.Forms.FlowLayoutPanel controlPanel;
        private DevExpress.XtraEditors.SimpleButton newColumnButton;
        private System.Windows.Forms.ToolStripMenuItem zoomMenuItem;
        private System.Windows.Forms.ToolStripMenuItem centreMenuItem;
        private System.Windows.Forms.ToolStripMenuItem highlightMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unhighlightMenuItem;
        private System.Windows.Forms.ToolStripSeparator separator1;
        private System.Windows.Forms.ToolStripSeparator separator2;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox fieldRepositoryCombo;
        private DevExpress.XtraEditors.Repository.RepositoryItemComboBox aggregationRepositoryCombo;
        private System.Windows.Forms.CheckBox includeGroupsCheck;
        private System.Windows.Forms.ComboBox valueCombo;
        private System.Windows.Forms.ToolStripMenuItem clearAllMenuItem;
        private ucLayerChoices layerChoices;

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(frmClusterDesigner));
            this.layerLabel = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.applyButton = new DevExpress.XtraEditors.SimpleButton();
            this.newColumnButton = new DevExpress.XtraEditors.SimpleButton();
            this.fieldLabel = new System.Windows.Forms.Label();
            this.clusterFieldCombo = new System.Windows.Forms.ComboBox();
            this.aggregationGrid = new DevExpress.XtraGrid.GridControl();
            this.aggregationMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.removeFieldMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aggregationView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.fieldColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.fieldRepositoryCombo = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.aggregationColumn = new DevExpress.XtraGrid.Columns.GridColumn();
            this.aggregationRepositoryCombo = new DevExpress.XtraEditors.Repository.RepositoryItemComboBox();
            this.tabControl = new System.Windows.Forms.TabControl();
            this.aggregationTab = new System.Windows.Forms.TabPage();
            this.aggregationPanel = new System.Windows.Forms.Panel();
            this.topPanel = new System.Windows.Forms.Panel();
            this.layerChoices = new ucLayerChoices();
            this.dataTab = new System.Windows.Forms.TabPage();
            this.gridPanel = new System.Windows.Forms.Panel();
            this.dataGrid = new DevExpress.XtraGrid.GridControl();
            this.dataMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.assignMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.separator1 = new System.Windows.Forms.ToolStripSeparator();
            this.zoomMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.centreMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.separator2 = new System.Windows.Forms.ToolStripSeparator();
            this.highlightMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unhighlightMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.dataView = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.controlPanel = new System.Windows.Forms.FlowLayoutPanel();
            this.valuePanel = new System.Windows.Forms.Panel();
            this.valueCombo = new System.Windows.Forms.ComboBox();
            this.valueLabel = new System.Windows.Forms.Label();
            this.colourPicker = new DevExpress.XtraEditors.ColorPickEdit();
            this.includeGroupsCheck = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.aggregationGrid)).BeginInit();
            this.aggregationMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.aggregationView)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.fieldRepositoryCombo)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.aggregationRepositoryCombo)).BeginInit();
            this.tabControl.SuspendLayout();
            this.aggregationTab.SuspendLayout();
            this.aggregationPanel.SuspendLayout();
            this.topPanel.SuspendLayout();
            this.dataTab.SuspendLayout();
            this.gridPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).BeginInit();
            this.dataMenu.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dataView)).BeginInit();
            this.controlPanel.SuspendLayout();
            this.valuePanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colourPicker.Properties)).BeginInit();
            this.SuspendLayout();
            // 
            // layerLabel
            // 
            this.layerLabel.AutoSize = true;
            this.layerLabel.Location = new System.Drawing.Point(5, 8);
            this.layerLabel.Name = "layerLabel";
            this.layerLabel.Size = new System.Drawing.Size(36, 13);
            this.layerLabel.TabIndex = 0;
            this.layerLabel.Text = "Layer:";
            // 
            // applyButton
            // 
            this.applyButton.Location = new System.Drawing.Point(3, 37);
            this.applyButton.Margin = new System.Windows.Forms.Padding(3, 5, 3, 3);
            this.applyButton.Name = "applyButton";
            this.applyButton.Size = new System.Drawing.Size(100, 23);
            this.applyButton.TabIndex = 3;
            this.applyButton.Text = "Apply";
            this.toolTip.SetToolTip(this.applyButton, "Assign the value and colour to the highlighted objects.");
            this.applyButton.Click += new System.EventHandler(this.OnApplyClick);
            // 
            // newColumnButton
            // 
            this.newColumnButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.newColumnButton.Location = new System.Drawing.Point(288, 30);
            this.newColumnButton.Name = "newColumnButton";
            this.newColumnButton.Size = new System.Drawing.Size(95, 23);
            this.newColumnButton.TabIndex = 4;
            this.newColumnButton.Text = "New Column";
            this.toolTip.SetToolTip(this.newColumnButton, "Add a new column to hold the cluster values.");
            this.newColumnButton.Click += new System.EventHandler(this.OnNewColumnClick);
            // 
            // fieldLabel
            // 
            this.fieldLabel.AutoSize = true;
            this.fieldLabel.Location = new System.Drawing.Point(5, 35);
            this.fieldLabel.Name = "fieldLabel";
            this.fieldLabel.Size = new System.Drawing.Size(67, 13);
            this.fieldLabel.TabIndex = 2;
            this.fieldLabel.Text = "Cluster Field:";
            // 
            // clusterFieldCombo
            // 
            this.clusterFieldCombo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.clusterFieldCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.clusterFieldCombo.FormattingEnabled = true;
            this.clusterFieldCombo.Location = new System.Drawing.Point(76, 32);
            this.clusterFieldCombo.Name = "clusterFieldCombo";
            this.clusterFieldCombo.Size = new System.Drawing.Size(206, 21);
            this.clusterFieldCombo.TabIndex = 3;
            // 
            // aggregationGrid
            // 
            this.aggregationGrid.ContextMenuStrip = this.aggregationMenu;
            this.aggregationGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.aggregationGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aggregationGrid.Location = new System.Drawing.Point(0, 0);
            this.aggregationGrid.MainView = this.aggregationView;
            this.aggregationGrid.Name = "aggregationGrid";
            this.aggregationGrid.RepositoryItems.AddRange(new DevExpress.XtraEditors.Repository.RepositoryItem[] {
            this.aggregationRepositoryCombo,
            this.fieldRepositoryCombo});
            this.aggregationGrid.Size = new System.Drawing.Size(386, 352);
            this.aggregationGrid.TabIndex = 4;
            this.aggregationGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.aggregationView});
            // 
            // aggregationMenu
            // 
            this.aggregationMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.removeFieldMenuItem});
            this.aggregationMenu.Name = "contextMenu";
            this.aggregationMenu.Size = new System.Drawing.Size(108, 26);
            // 
            // removeFieldMenuItem
            // 
            this.removeFieldMenuItem.Image = ImageResources.GetBitmap183();
            this.removeFieldMenuItem.Name = "removeFieldMenuItem";
            this.removeFieldMenuItem.Size = new System.Drawing.Size(107, 22);
            this.removeFieldMenuItem.Text = "Remove";
            this.removeFieldMenuItem.Click += new System.EventHandler(this.OnRemoveAggregationClick);
            // 
            // aggregationView
            // 
            this.aggregationView.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.fieldColumn,
            this.aggregationColumn});
            this.aggregationView.GridControl = this.aggregationGrid;
            this.aggregationView.GroupPanelText = "Fields to aggregate";
            this.aggregationView.Name = "aggregationView";
            this.aggregationView.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.aggregationView.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.aggregationView.OptionsCustomization.AllowColumnMoving = false;
            this.aggregationView.OptionsCustomization.AllowGroup = false;
            this.aggregationView.OptionsCustomization.AllowSort = false;
            this.aggregationView.OptionsSelection.MultiSelect = true;
            this.aggregationView.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            // 
            // fieldColumn
            // 
            this.fieldColumn.Caption = "Field";
            this.fieldColumn.ColumnEdit = this.fieldRepositoryCombo;
            this.fieldColumn.FieldName = "Field";
            this.fieldColumn.Name = "fieldColumn";
            this.fieldColumn.Visible = true;
            this.fieldColumn.VisibleIndex = 0;
            // 
            // fieldRepositoryCombo
            // 
            this.fieldRepositoryCombo.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.fieldRepositoryCombo.AutoHeight = false;
            this.fieldRepositoryCombo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.fieldRepositoryCombo.Name = "fieldRepositoryCombo";
            this.fieldRepositoryCombo.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // aggregationColumn
            // 
            this.aggregationColumn.Caption = "Aggregation";
            this.aggregationColumn.ColumnEdit = this.aggregationRepositoryCombo;
            this.aggregationColumn.FieldName = "Aggregation";
            this.aggregationColumn.Name = "aggregationColumn";
            this.aggregationColumn.Visible = true;
            this.aggregationColumn.VisibleIndex = 1;
            // 
            // aggregationRepositoryCombo
            // 
            this.aggregationRepositoryCombo.AllowNullInput = DevExpress.Utils.DefaultBoolean.False;
            this.aggregationRepositoryCombo.AutoHeight = false;
            this.aggregationRepositoryCombo.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.aggregationRepositoryCombo.Items.AddRange(new object[] {
            "Sum",
            "Avg",
            "Max",
            "Min",
            "Count"});
            this.aggregationRepositoryCombo.Name = "aggregationRepositoryCombo";
            this.aggregationRepositoryCombo.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            // 
            // tabControl
            // 
            this.tabControl.Controls.Add(this.aggregationTab);
            this.tabControl.Controls.Add(this.dataTab);
            this.tabControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControl.Location = new System.Drawing.Point(0, 0);
            this.tabControl.Name = "tabControl";
            this.tabControl.SelectedIndex = 0;
            this.tabControl.Size = new System.Drawing.Size(400, 449);
            this.tabControl.TabIndex = 5;
            this.tabControl.SelectedIndexChanged += new System.EventHandler(this.OnTabChanged);
            // 
            // aggregationTab
            // 
            this.aggregationTab.Controls.Add(this.aggregationPanel);
            this.aggregationTab.Controls.Add(this.topPanel);
            this.aggregationTab.Location = new System.Drawing.Point(4, 22);
            this.aggregationTab.Name = "aggregationTab";
            this.aggregationTab.Padding = new System.Windows.Forms.Padding(3);
            this.aggregationTab.Size = new System.Drawing.Size(392, 423);
            this.aggregationTab.TabIndex = 0;
            this.aggregationTab.Text = "Fields";
            this.aggregationTab.UseVisualStyleBackColor = true;
            // 
            // aggregationPanel
            // 
            this.aggregationPanel.Controls.Add(this.aggregationGrid);
            this.aggregationPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.aggregationPanel.Location = new System.Drawing.Point(3, 68);
            this.aggregationPanel.Name = "aggregationPanel";
            this.aggregationPanel.Size = new System.Drawing.Size(386, 352);
            this.aggregationPanel.TabIndex = 6;
            // 
            // topPanel
            // 
            this.topPanel.Controls.Add(this.layerChoices);
            this.topPanel.Controls.Add(this.newColumnButton);
            this.topPanel.Controls.Add(this.layerLabel);
            this.topPanel.Controls.Add(this.clusterFieldCombo);
            this.topPanel.Controls.Add(this.fieldLabel);
            this.topPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.topPanel.Location = new System.Drawing.Point(3, 3);
            this.topPanel.Name = "topPanel";
            this.topPanel.Size = new System.Drawing.Size(386, 65);
            this.topPanel.TabIndex = 5;
            // 
            // layerChoices
            // 
            this.layerChoices.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.layerChoices.ExcludeBackground = true;
            this.layerChoices.Location = new System.Drawing.Point(76, 5);
            this.layerChoices.Manager = null;
            this.layerChoices.Name = "layerChoices";
            this.layerChoices.OnlyWithData = true;
            this.layerChoices.SelectedLayer = null;
            this.layerChoices.Size = new System.Drawing.Size(206, 21);
            this.layerChoices.TabIndex = 6;
            this.layerChoices.SelectedLayerChanged += new System.EventHandler(this.OnSelectedLayerChanged);
            // 
            // dataTab
            // 
            this.dataTab.Controls.Add(this.gridPanel);
            this.dataTab.Controls.Add(this.controlPanel);
            this.dataTab.Location = new System.Drawing.Point(4, 22);
            this.dataTab.Name = "dataTab";
            this.dataTab.Padding = new System.Windows.Forms.Padding(3);
            this.dataTab.Size = new System.Drawing.Size(392, 423);
            this.dataTab.TabIndex = 1;
            this.dataTab.Text = "Clusters";
            this.dataTab.UseVisualStyleBackColor = true;
            // 
            // gridPanel
            // 
            this.gridPanel.Controls.Add(this.dataGrid);
            this.gridPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridPanel.Location = new System.Drawing.Point(3, 66);
            this.gridPanel.Name = "gridPanel";
            this.gridPanel.Size = new System.Drawing.Size(386, 354);
            this.gridPanel.TabIndex = 4;
            // 
            // dataGrid
            // 
            this.dataGrid.ContextMenuStrip = this.dataMenu;
            this.dataGrid.Cursor = System.Windows.Forms.Cursors.Default;
            this.dataGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.dataGrid.Location = new System.Drawing.Point(0, 0);
            this.dataGrid.MainView = this.dataView;
            this.dataGrid.Name = "dataGrid";
            this.dataGrid.Size = new System.Drawing.Size(386, 354);
            this.dataGrid.TabIndex = 0;
            this.dataGrid.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.dataView});
            // 
            // dataMenu
            // 
            this.dataMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.assignMenuItem,
            this.clearMenuItem,
            this.clearAllMenuItem,
            this.separator1,
            this.zoomMenuItem,
            this.centreMenuItem,
            this.separator2,
            this.highlightMenuItem,
            this.unhighlightMenuItem});
            this.dataMenu.Name = "contextMenu";
            this.dataMenu.Size = new System.Drawing.Size(185, 170);
            // 
            // assignMenuItem
            // 
            this.assignMenuItem.Image = ((System.Drawing.Image)(resources.GetObject("assignMenuItem.Image")));
            this.assignMenuItem.Name = "assignMenuItem";
            this.assignMenuItem.Size = new System.Drawing.Size(184, 22);
            this.assignMenuItem.Text = "Assign Value";
            this.assignMenuItem.Click += new System.EventHandler(this.OnAssignValueClick);
            // 
            // clearMenuItem
            // 
            this.clearMenuItem.Image = ImageResources.GetBitmap183();
            this.clearMenuItem.Name = "clearMenuItem";
            this.clearMenuItem.Size = new System.Drawing.Size(184, 22);
            this.clearMenuItem.Text = "Clear Selected";
            this.clearMenuItem.Click += new System.EventHandler(this.OnClearSelectedGroupClick);
            // 
            // clearAllMenuItem
            // 
            this.clearAllMenuItem.Image = ImageResources.GetBitmap045();
            this.clearAllMenuItem.Name = "clearAllMenuItem";
            this.clearAllMenuItem.Size = new System.Drawing.Size(184, 22);
            this.clearAllMenuItem.Text = "Clear Aggregated Values";
            this.clearAllMenuItem.Click += new System.EventHandler(this.OnClearClusterClick);
            // 
            // separator1
            // 
            this.separator1.Name = "separator1";
            this.separator1.Size = new System.Drawing.Size(181, 6);
            // 
            // zoomMenuItem
            // 
            this.zoomMenuItem.Image = ImageResources.GetBitmap215();
            this.zoomMenuItem.Name = "zoomMenuItem";
            this.zoomMenuItem.Size = new System.Drawing.Size(184, 22);
            this.zoomMenuItem.Text = "Zoom To";
            this.zoomMenuItem.Click += new System.EventHandler(this.OnZoomToSelectionClick);
            // 
            // centreMenuItem
            // 
            this.centreMenuItem.Image = ImageResources.GetBitmap138();
            this.centreMenuItem.Name = "centreMenuItem";
            this.centreMenuItem.Size = new System.Drawing.Size(184, 22);
            this.centreMenuItem.Text = "Centre On";
            this.centreMenuItem.Click += new System.EventHandler(this.OnCentreOnSelectionClick);
            // 
            // separator2
            // 
            this.separator2.Name = "separator2";
            this.separator2.Size = new System.Drawing.Size(181, 6);
            // 
            // highlightMenuItem
            // 
            this.highlightMenuItem.Image = ImageResources.GetBitmap123();
            this.highlightMenuItem.Name = "highlightMenuItem";
            this.highlightMenuItem.Size = new System.Drawing.Size(184, 22);
            this.highlightMenuItem.Text = "Highlight";
            this.highlightMenuItem.Click += new System.EventHandler(this.OnHighlightSelectionClick);
            // 
            // unhighlightMenuItem
            // 
            this.unhighlightMenuItem.Name = "unhighlightMenuItem";
            this.unhighlightMenuItem.Size = new System.Drawing.Size(184, 22);
            this.unhighlightMenuItem.Text = "Unhighlight";
            this.unhighlightMenuItem.Click += new System.EventHandler(this.OnUnhighlightSelectionClick);
            // 
            // dataView
            // 
            this.dataView.GridControl = this.dataGrid;
            this.dataView.Name = "dataView";
            this.dataView.OptionsBehavior.AutoPopulateColumns = false;
            this.dataView.OptionsBehavior.ReadOnly = true;
            this.dataView.OptionsCustomization.AllowGroup = false;
            this.dataView.OptionsMenu.EnableColumnMenu = false;
            this.dataView.OptionsSelection.MultiSelect = true;
            this.dataView.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
            this.dataView.OptionsView.ShowAutoFilterRow = true;
            this.dataView.OptionsView.ShowFooter = true;
            this.dataView.OptionsView.ShowGroupedColumns = true;
            this.dataView.OptionsView.ShowGroupPanel = false;
            this.dataView.CustomDrawRowIndicator += new DevExpress.XtraGrid.Views.Grid.RowIndicatorCustomDrawEventHandler(this.DrawRowIndicator);
            this.dataView.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.GetUnboundValue);
            // 
            // controlPanel
            // 
            this.controlPanel.AutoSize = true;
            this.controlPanel.Controls.Add(this.valuePanel);
            this.controlPanel.Controls.Add(this.colourPicker);
            this.controlPanel.Controls.Add(this.applyButton);
            this.controlPanel.Controls.Add(this.includeGroupsCheck);
            this.controlPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.controlPanel.Location = new System.Drawing.Point(3, 3);
            this.controlPanel.Name = "controlPanel";
            this.controlPanel.Size = new System.Drawing.Size(386, 63);
            this.controlPanel.TabIndex = 15;
            // 
            // valuePanel
            // 
            this.valuePanel.AutoSize = true;
            this.valuePanel.Controls.Add(this.valueCombo);
            this.valuePanel.Controls.Add(this.valueLabel);
            this.valuePanel.Location = new System.Drawing.Point(3, 3);
            this.valuePanel.Name = "valuePanel";
            this.valuePanel.Size = new System.Drawing.Size(240, 26);
            this.valuePanel.TabIndex = 5;
            // 
            // valueCombo
            // 
            this.valueCombo.FormattingEnabled = true;
            this.valueCombo.Location = new System.Drawing.Point(79, 2);
            this.valueCombo.Name = "valueCombo";
            this.valueCombo.Size = new System.Drawing.Size(158, 21);
            this.valueCombo.TabIndex = 2;
            // 
            // valueLabel
            // 
            this.valueLabel.AutoSize = true;
            this.valueLabel.Location = new System.Drawing.Point(2, 6);
            this.valueLabel.Name = "valueLabel";
            this.valueLabel.Size = new System.Drawing.Size(71, 13);
            this.valueLabel.TabIndex = 1;
            this.valueLabel.Text = "Cluster Value:";
            // 
            // colourPicker
            // 
            this.colourPicker.EditValue = System.Drawing.Color.Empty;
            this.colourPicker.Location = new System.Drawing.Point(249, 6);
            this.colourPicker.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
            this.colourPicker.Name = "colourPicker";
            this.colourPicker.Properties.AutomaticColor = System.Drawing.Color.Magenta;
            this.colourPicker.Properties.Buttons.AddRange(new DevExpress.XtraEditors.Controls.EditorButton[] {
            new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo)});
            this.colourPicker.Properties.ColorDialogOptions.ShowMakeWebSafeButton = false;
            this.colourPicker.Size = new System.Drawing.Size(131, 20);
            this.colourPicker.TabIndex = 14;
            // 
            // includeGroupsCheck
            // 
            this.includeGroupsCheck.AutoSize = true;
            this.includeGroupsCheck.Checked = true;
            this.includeGroupsCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.includeGroupsCheck.Location = new System.Drawing.Point(109, 40);
            this.includeGroupsCheck.Margin = new System.Windows.Forms.Padding(3, 8, 3, 3);
            this.includeGroupsCheck.Name = "includeGroupsCheck";
            this.includeGroupsCheck.Size = new System.Drawing.Size(112, 17);
            this.includeGroupsCheck.TabIndex = 15;
            this.includeGroupsCheck.Text = "Group by highlight";
            this.includeGroupsCheck.UseVisualStyleBackColor = true;
            this.includeGroupsCheck.CheckedChanged += new System.EventHandler(this.OnIncludeGroupsChanged);
            // 
            // frmClusterDesigner
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(400, 449);
            this.Controls.Add(this.tabControl);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MinimumSize = new System.Drawing.Size(275, 39);
            this.Name = "frmClusterDesigner";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Cluster Designer";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.OnFormLoad);
            ((System.ComponentModel.ISupportInitialize)(this.aggregationGrid)).EndInit();
            this.aggregationMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.aggregationView)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.fieldRepositoryCombo)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.aggregationRepositoryCombo)).EndInit();
            this.tabControl.ResumeLayout(false);
            this.aggregationTab.ResumeLayout(false);
            this.aggregationPanel.ResumeLayout(false);
            this.topPanel.ResumeLayout(false);
            this.topPanel.PerformLayout();
            this.dataTab.ResumeLayout(false);
            this.dataTab.PerformLayout();
            this.gridPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataGrid)).EndInit();
            this.dataMenu.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dataView)).EndInit();
            this.controlPanel.ResumeLayout(false);
            this.controlPanel.PerformLayout();
            this.valuePanel.ResumeLayout(false);
            this.valuePanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.colourPicker.Properties)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// A field to aggregate in the cluster grid.
        /// </summary>
        public class GridDataField
        {
            private string _Field = string.Empty;
            private string _Aggregation = string.Empty;

            public GridDataField()
            {
            }

            /// <summary>
            /// The name of the field.
            /// </summary>
            public string Field
            {
                get { return _Field; }
                set { _Field = value; }
            }

            /// <summary>
            /// The aggregation applied to the field.
            /// </summary>
            public string Aggregation
            {
                get { return _Aggregation; }
                set { _Aggregation = value; }
            }
        }

        /// <summary>
        /// A bindable list of fields to aggregate, storable as xml.
        /// </summary>
        public class GridDataFieldList : BindingList<GridDataField>
        {
            /// <summary>
            /// These names fix the stored format, e.g. &lt;FieldList&gt;&lt;Field Name="Area"
            /// Aggregation="Sum"/&gt;&lt;/FieldList&gt;. Renaming any of them stops lists saved in
            /// user settings from being read back.
            /// </summary>
            private const string STR_FieldList = "FieldList";
            private const string STR_Field = "Field";
            private const string STR_Name = "Name";
            private const string STR_Aggregation = "Aggregation";

            public GridDataFieldList()
            {
            }

            /// <summary>
            /// Writes the list as xml.
            /// </summary>
            /// <param name="xw">The xml writer.</param>
            public void WriteXml(XmlWriter xw)
            {
                xw.WriteStartElement(STR_FieldList);
                foreach (GridDataField _DataField in this)
                {
                    xw.WriteStartElement(STR_Field);
                    xw.WriteAttributeString(STR_Name, _DataField.Field);
                    xw.WriteAttributeString(STR_Aggregation, _DataField.Aggregation);
                    xw.WriteEndElement();
                }
                xw.WriteEndElement();
            }

            /// <summary>
            /// Reads the list from an xml element.
            /// </summary>
            /// <param name="xn">The field list element.</param>
            public void ReadXml(XmlElement xn)
            {
                // Only a FieldList element is accepted. Any other root element throws, so a
                // settings string with a different root fails here rather than producing an empty
                // list.
                if (xn.Name != STR_FieldList)
                {
                    throw new SpatialVUException("The element is not a field list.");
                }
                // The list is replaced, not merged, so reading twice never duplicates fields.
                this.Clear();
                foreach (XmlNode _Node in xn.SelectNodes(STR_Field))
                {
                    GridDataField _DataField = new GridDataField();
                    _DataField.Field = XmlHelper.Attribute(_Node, STR_Name, string.Empty);
                    // A missing Aggregation attribute becomes "None". The grid rebuild has no case
                    // for that string and gives such a field a SummaryItemType.None summary.
                    _DataField.Aggregation = XmlHelper.Attribute(_Node, STR_Aggregation, "None");
                    this.Add(_DataField);
                }
            }

            /// <summary>
            /// Gets the list as an xml string.
            /// </summary>
            /// <returns>The xml string.</returns>
            public override string ToString()
            {
                StringBuilder _Builder = new StringBuilder();
                // Disposing the writer at the end of the using block flushes it, so the builder
                // only holds the complete document after this block.
                using (XmlWriter _Writer = XmlWriter.Create(_Builder))
                {
                    WriteXml(_Writer);
                }
                return _Builder.ToString();
            }

            /// <summary>
            /// Loads the list from an xml string.
            /// </summary>
            /// <param name="st">The xml string.</param>
            public void FromString(string st)
            {
                // Null, empty or whitespace-only input yields an empty list instead of an XML
                // parse error, as on the first run before any aggregations are saved.
                if (string.IsNullOrWhiteSpace(st))
                {
                    this.Clear();
                    return;
                }
                XmlDocument _Document = new XmlDocument();
                // With no resolver, the document does not fetch external DTDs or entities while it
                // loads.
                _Document.XmlResolver = null;
                // Text that is not well-formed XML throws XmlException from here, and
                // LoadClusterFields lets it propagate.
                _Document.LoadXml(st);
                ReadXml(_Document.DocumentElement);
            }
        }

        /// <summary>
        /// Signals that a layer has changed.
        /// </summary>
        /// <param name="layer">The changed layer.</param>
        public delegate void LayerChangedArgs(Layer layer);

    }
}
