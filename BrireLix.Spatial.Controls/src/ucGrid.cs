/*
 * Hosts a DevExpress grid bound to a layer's attribute data, either a DataTable or an IRowSet
 * wrapped in BindableRowSet, and keeps its columns, editability and the columns flyout in step
 * with that data. Setting Layer loads Data, which adds missing columns, hides geometry columns,
 * restores the saved layout and best-fits; events from the SceneManager and the layer reload Data
 * when it changes. Menu handlers turn the grid's selected row handles into geometries through
 * getGeometry, then highlight, zoom, pan or delete them and notify the manager. Calculated columns
 * are unbound grid columns whose values come from the layer's CalculatedColumns on demand, and row
 * scripts run through one shared Jint engine that is created on first use.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.Utils.Win;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Menu;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;
using DevExpress.XtraPrinting;
using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Columns;
using BrireLix.Spatial.VU.Layers;
using ColumnTypeEnum = BrireLix.Spatial.VU.Layers.CalculatedColumn.ColumnTypeEnum;
using GridColumn = DevExpress.XtraGrid.Columns.GridColumn;
using Jint;
using DevExpress.XtraSplashScreen;

namespace BrireLix.Spatial.Controls
{
    public partial class ucGrid : UserControl
    {
        /// <summary>
        /// Scene manager whose data-change events are subscribed in the Manager setter; also used
        /// for zooming, scene refreshes, undo records and highlight notifications.
        /// </summary>
        private SceneManager _Manager;
        private Layer _Layer;
        /// <summary>
        /// Script engine shared by the validate and before-edit handlers; it is created on first
        /// use and then kept, so values set on it (Row, Manager) carry over between script runs.
        /// </summary>
        private Jint.Engine je;
        /// <summary>
        /// Menu items that UpdateEditabilityUI shows or hides together, depending on whether the
        /// layer's top-level layer set allows data copy.
        /// </summary>
        private List<ToolStripItem> _CopyDataItems = new List<ToolStripItem>();

        public ucGrid()
        {
            InitializeComponent();

            // The list is filled after InitializeComponent because the menu items exist only once
            // it has run.
            _CopyDataItems.AddRange(new ToolStripItem[] { toolStripSeparator3, copySelectedAsHTML, ExportToolStripMenuItem, microsoftExcelxlsxToolStripMenuItem, copySelectedDataToolStripMenuItem, copySelectedAsHTML, PrintPreview });
        }

        /// <summary>
        /// The getter returns the bound source, so after an IRowSet has been assigned it returns
        /// the BindableRowSet wrapper, not the row set itself.
        /// </summary>
        public object Data
        {
            get { return gdMain.DataSource; }
            set
            {
                Cursor.Current = Cursors.WaitCursor;
                // BeginUpdate and EndUpdate bracket the rebinding so the grid repaints once
                // instead of once per change.
                gdMain.BeginUpdate();
                var rs = value as IRowSet;
                if (rs != null)
                {
                    gdMain.DataSource = new BindableRowSet(rs);
                }
                else
                {
                    rs = null;
                    gdMain.DataSource = value;
                }
                gdMain.EndUpdate();
                // A null value only unbinds the grid; column setup, layout restore and best-fit
                // are all skipped.
                if (value == null) return;

                var dt = value as DataTable;
                if (dt != null)
                {
                    // Excel-style filter popups are set on the columns that exist right after
                    // binding; columns added by the loop below keep the default popup mode.
                    foreach (var item in gvMain.Columns)
                    {
                        ((GridColumn)item).OptionsFilter.FilterPopupMode = FilterPopupMode.Excel;
                    }
                    // Each table column is matched to a grid column by field name, and one the
                    // grid lacks is added and shown.
                    foreach (DataColumn dc in dt.Columns)
                    {
                        GridColumn col = gvMain.Columns.ColumnByFieldName(dc.ColumnName);
                        if (col == null)
                        {
                            col = gvMain.Columns.AddField(dc.ColumnName);
                            col.Visible = true;
                        }
                        // Auto-increment and read-only table columns are locked in the grid so
                        // cells whose values the table generates or forbids changing cannot be
                        // edited.
                        if (dc.AutoIncrement || dc.ReadOnly)
                        {
                            if (col != null)
                            {
                                col.OptionsColumn.ReadOnly = true;
                                col.OptionsColumn.AllowEdit = false;
                            }
                        }

                        // Geometry values are hidden from view; shapes are reached through
                        // getGeometry rather than shown as cell text.
                        if (dc.DataType == typeof(Geometry))
                        {
                            col.Visible = false;
                        }
                    }
                }
                else if (rs != null)
                {
                    foreach (var item in gvMain.Columns)
                    {
                        ((GridColumn)item).OptionsFilter.FilterPopupMode = FilterPopupMode.Excel;
                    }
                    // Same column pass for an IRowSet, driven by its table's IColumn metadata; a
                    // column with a script is locked because its values are computed.
                    foreach (IColumn dc in rs.Table.Columns)
                    {
                        GridColumn col = gvMain.Columns.ColumnByFieldName(dc.Name);
                        if (col == null)
                        {
                            col = gvMain.Columns.AddField(dc.Name);
                            col.Visible = true;
                        }
                        if (dc.HasScript && col != null)
                        {
                            col.OptionsColumn.ReadOnly = true;
                            col.OptionsColumn.AllowEdit = false;
                        }

                        if (dc.Type == typeof(Geometry))
                        {
                            col.Visible = false;
                        }
                    }
                }

                // The layout is restored only after all columns exist, so saved settings can bind
                // to them; UpdateEditabilityUI runs after it so its settings are the ones left in
                // place.
                try
                {

                    RestoreLayout();
                    UpdateEditabilityUI();

                    // Best-fit errors are swallowed so that a sizing problem does not stop the
                    // data from showing.
                    try
                    {
                        if (gvColumns.Columns.Count < 100) //Be nice for large grids.
                        {
                            // BestFitMaxRowCount limits how many rows best-fit measures: up to
                            // 1000 rows in this branch, a single row in the other.
                            gvMain.OptionsView.BestFitMaxRowCount = 1000;
                            gvMain.BestFitColumns();
                        }
                        else
                        {
                            gvMain.OptionsView.BestFitMaxRowCount = 1;
                            gvMain.BestFitColumns();
                        }

                    }
                    catch
                    {
                    }

                }
                finally
                {
                    // Runs even when layout restore or editability setup throws, so the wait
                    // cursor does not stay after an error.
                    Cursor.Current = Cursors.Default;
                }

            }
        }

        public SceneManager Manager
        {
            get => _Manager;
            set
            {
                // The old manager is unsubscribed first so its events no longer reload this grid
                // after a new manager is assigned.
                if (_Manager != null)
                {
                    _Manager.OnLayerDataChanged -= _Manager_OnLayerDataChanged;
                    _Manager.LayerColumnDataChanged -= _Manager_LayerColumnDataChanged;
                }
                _Manager = value;
                if (_Manager != null)
                {
                    // Removing before adding leaves exactly one subscription even when the same
                    // manager is assigned twice.
                    _Manager.OnLayerDataChanged -= _Manager_OnLayerDataChanged;
                    _Manager.LayerColumnDataChanged -= _Manager_LayerColumnDataChanged;
                    _Manager.OnLayerDataChanged += _Manager_OnLayerDataChanged;
                    _Manager.LayerColumnDataChanged += _Manager_LayerColumnDataChanged;
                }
            }
        }

        /// <summary>
        /// Reloads the grid when the manager reports column changes for this control's layer.
        /// Assigning null first unbinds the old source so the grid rebuilds its columns against the
        /// new schema, and tableCalcs is cleared because the cached percentage totals were computed
        /// from the old contents.
        /// </summary>
        private void _Manager_LayerColumnDataChanged(Layer lay, IEnumerable<string> columns)
        {
            if (lay == _Layer)
            {
                Data = null;
                Data = Layer.Data;
                tableCalcs.Clear();
            }
        }

        /// <summary>
        /// Performs the same reload as the column-change handler, but marshalled through DoInvoke
        /// so it also works when the event is raised off the UI thread; the layer is matched by
        /// reference to the sender.
        /// </summary>
        private void _Manager_OnLayerDataChanged(object sender, EventArgs e)
        {
            var lay = sender as Layer;
            if (lay == _Layer)
            {
                DoInvoke(() =>
                {
                    Data = null;
                    Data = Layer.Data;
                    tableCalcs.Clear();
                });
            }
        }

        public Layer Layer
        {
            get => _Layer;
            // Moves the SourceRefreshed subscription from the old layer to the new one, and loads
            // data only when the new layer's loader can browse data, otherwise clearing the grid.
            // Assigning the same layer again rebinds it with a single subscription, which
            // RefreshData relies on.
            set
            {
                if (_Layer != null)
                {
                    _Layer.SourceRefreshed -= _Layer_SourceRefreshed;
                }
                _Layer = value;
                if (value != null && value.Loader.CanBrowseData)
                {
                    Data = value.Data;
                    UpdateEditabilityUI();
                }
                else
                {
                    Data = null;
                }

                if (_Layer != null)
                {
                    _Layer.SourceRefreshed += _Layer_SourceRefreshed;
                }
            }
        }

        /// <summary>
        /// Rows are editable only when the layer allows graphic editing and its data is not
        /// read-only. Even then, the new-item row appears at the bottom only for layers that are
        /// not displayed, so displayed layers never get it here.
        /// </summary>
        private void UpdateEditabilityUI()
        {
            gvMain.OptionsBehavior.Editable = _Layer.AllowGraphicEditing && !_Layer.IsDataReadOnly;
            if (_Layer.AllowGraphicEditing && !_Layer.IsDataReadOnly)
            {
                if (_Layer.Display)
                {
                    gvMain.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
                }
                else
                {
                    gvMain.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
                }
            }
            else
            {
                gvMain.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
            }

            gvMain.OptionsEditForm.FormCaptionFormat = "Editing " + _Layer.Description;

            // The ?. together with == true treats a missing top-level layer set as not allowing
            // copy, which hides the copy and export items.
            _CopyDataItems.ForEach(cd => cd.Visible = _Layer.TopLevelLayerSet?.AllowDataCopy == true);
        }

        /// <summary>
        /// Runs the action on the UI thread: Invoke blocks the caller until the action finishes
        /// there, otherwise the action runs inline on the current thread.
        /// </summary>
        private void DoInvoke(Action action)
        {
            if (this.InvokeRequired)
            {
                this.Invoke(action);
            }
            else
            {
                action();
            }
        }

        /// <summary>
        /// After the layer's source refreshes, shape visibility is re-synced with the grid filter
        /// when auto-hide is on, and the editability settings are reapplied from the layer's
        /// current flags.
        /// </summary>
        private void _Layer_SourceRefreshed(object sender, EventArgs e)
        {
            DoInvoke(() =>
            {
                if (_AutoHideOnFiltered)
                {
                    SetVisibilityFromBeingFiltered();
                    _Manager?.FireFilteredChanged();
                }

                UpdateEditabilityUI();
            });
        }

        public int CurrentRecordIndex
        {
            // Converts the focused row handle to its position in the data source; the two differ
            // once the grid is sorted, filtered or grouped.
            get => gvMain.GetDataSourceRowIndex(gvMain.FocusedRowHandle);
            set
            {
                // The setter goes the other way, from a data-source index to a row handle.
                gvMain.FocusedRowHandle = gvMain.GetRowHandle(value);
            }
        }

        public GridControl GridControl { get { return gdMain; } }

        #region event handlers

        /// <summary>
        /// Acts only on DataTable sources and needs a layer. A rebinding generates columns from the
        /// table alone, so an unbound column is added back for every calculated column of the
        /// layer; AddUnboundColumn skips names that are already present.
        /// </summary>
        private void gvMain_DataSourceChanged(object sender, EventArgs e)
        {
            if (!(gdMain.DataSource is DataTable)) return;

            foreach (var cc in _Layer.CalculatedColumns)
            {
                this.AddUnboundColumn(cc.Name, cc.ColumnType, FixedStyle.None, cc.Format);
            }

            // The flyout grid is bound to the main view's own column collection, so its rows are
            // the GridColumn objects and edits to Name, Format, Visible or Visible Index write
            // straight into the main grid.
            gdColumns.DataSource = gvMain.Columns;
        }

        /// <summary>
        /// Adds a grid-only column whose values are pulled per row through
        /// gvMain_CustomUnboundColumnData, and does nothing when a column with that field name
        /// already exists. Number types get a numeric display and group format, while DateTime and
        /// TimeSpan both get a date-time format.
        /// </summary>
        private void AddUnboundColumn(string fieldName, ColumnTypeEnum type, FixedStyle fixedStyle = FixedStyle.None, string format = "", bool readOnly = true)
        {
            if (gvMain.Columns.ColumnByFieldName(fieldName) == null)
            {
                GridColumn col = gvMain.Columns.AddField(fieldName);
                // Using Columns.Count as the visible index puts the new column after all existing
                // ones.
                col.VisibleIndex = gvMain.Columns.Count;
                col.Caption = fieldName;
                col.Fixed = fixedStyle;
                col.OptionsColumn.ReadOnly = readOnly;
                col.OptionsEditForm.Visible = DefaultBoolean.False;
                // The unbound type tells the grid what kind of value to expect, which drives its
                // sorting, filtering and summaries.
                col.UnboundType = CalcColTypeToDX(type);
                if (type == ColumnTypeEnum.Integer || type == ColumnTypeEnum.Number)
                {
                    col.DisplayFormat.FormatType = FormatType.Numeric;
                    col.DisplayFormat.FormatString = format;
                    col.GroupFormat.FormatString = format;
                }
                else if (type == ColumnTypeEnum.DateTime || type == ColumnTypeEnum.TimeSpan)
                {
                    col.DisplayFormat.FormatType = FormatType.DateTime;
                    col.DisplayFormat.FormatString = format;
                    col.GroupFormat.FormatString = format;
                }
            }
        }

        /// <summary>
        /// Supplies cell values for unbound columns by looking the field name up in the layer's
        /// calculated columns and running that column's calculation on the row, for DataRowView and
        /// IRow rows alike. Only reads are handled; writes to an unbound cell are ignored.
        /// </summary>
        private void gvMain_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            var dr = e.Row as DataRowView;
            if (dr != null)
            {
                var rr = _Layer.CalculatedColumns[e.Column.FieldName];
                if (e.IsGetData)
                {
                    try
                    {
                        e.Value = rr.Calculation(dr.Row);
                    }
                    catch (Exception ex)
                    {
                        // A calculation that throws shows its error message as the cell value, so
                        // a single bad row does not stop the grid from drawing.
                        e.Value = ex.Message;
                    }
                }
            }
            else
            {
                var drt = e.Row as IRow;
                if (drt != null)
                {
                    var rr = _Layer.CalculatedColumns[e.Column.FieldName];
                    if (e.IsGetData)
                    {
                        try
                        {
                            e.Value = rr.Calculation(drt);
                        }
                        catch (Exception ex)
                        {
                            e.Value = ex.Message;
                        }
                    }
                }
            }
        }

        #endregion

        #region Operations
        /// <summary>
        /// Turns a grid row handle into a shape: DataTable rows and IRow rows use their
        /// GetGeometry, and a row that is itself a Geometry is returned as is. Negative handles, as
        /// used for group and new-item rows, return null.
        /// </summary>
        private Geometry getGeometry(int index)
        {
            if (index < 0) return null;
            object orow = gvMain.GetRow(index);
            if (orow is DataRowView drv)
            {
                return drv.Row.GetGeometry();
            }
            else if (orow is IRow irow)
            {
                return irow.GetGeometry();
            }
            return gvMain.GetRow(index) as Geometry;
        }

        private void zoomSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ZoomSelected();
        }

        /// <summary>
        /// Builds a bounding box over the shapes of every selected row and zooms the focused scene
        /// to it; when highlight is set, those shapes are also highlighted. Layers that are not
        /// displayed skip the zoom, but the highlighted notification is still sent.
        /// </summary>
        public void ZoomSelected(bool highlight = false)
        {
            if (_Layer == null) return;
            if (_Layer.Data == null) return;
            try
            {
                if (_Layer.Display)
                {
                    BoundingBox bb = new BoundingBox();
                    bb.Empty = true;
                    var indexes = gvMain.GetSelectedRows();
                    // Locking the layer's data object keeps other code that locks the same object
                    // from changing rows while geometries are read.
                    lock (_Layer.Data)
                    {
                        foreach (int index in indexes)
                        {
                            var gm = getGeometry(index);

                            if (gm != null)
                            {
                                // Rows without a shape add nothing; if no selected row has one,
                                // the box passed to Zoom stays empty.
                                bb.UnionWithBox(gm.Bounds());
                                if (highlight)
                                {
                                    gm.Highlighted = true;
                                }
                            }
                        }
                    }
                    _Manager.FocusedScene.Zoom(bb, false);
                }

                if (highlight)
                {
                    Manager.FireHighlightedChanged();
                }
            }
            catch (Exception ex)
            {
                // Errors are reported to the user rather than thrown out of the menu handler.
                MessageBox.Show("Zoom Failed: " + ex.Message);
            }
        }

        private void zoomHighlightToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ZoomSelected(true);
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HighlightAll();
        }

        /// <summary>
        /// Highlights every visible shape of a displayed layer and selects every grid row; hidden
        /// shapes keep their current state. Nothing happens for a layer that is not displayed.
        /// </summary>
        public void HighlightAll()
        {
            if (_Layer == null) return;
            if (_Layer.Display)
            {
                foreach (var gm in _Layer.AllGeometries)
                {
                    if (gm.Visible)
                        gm.Highlighted = true;
                }

                gvMain.SelectAll();
                _Manager.FireHighlightedChanged();
                _Manager.RefreshScenes();
            }
        }

        private void unselectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            UnHighlightAll();
        }

        /// <summary>
        /// Mirror of HighlightAll: clears the highlight on the visible shapes and the grid
        /// selection, and only for a displayed layer.
        /// </summary>
        public void UnHighlightAll()
        {
            if (_Layer == null) return;
            if (_Layer.Display)
            {
                foreach (var gm in _Layer.AllGeometries)
                    if (gm.Visible)
                        gm.Highlighted = false;
                gvMain.ClearSelection();
                _Manager.FireHighlightedChanged();
                _Manager.RefreshScenes();
            }
        }

        private void deleteToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DeleteSelected();
        }

        /// <summary>
        /// Deletes the selected rows of a DataTable-backed layer and records them for undo first.
        /// Displayed layers delete through the layer's geometry API; other layers use
        /// DataRow.Delete, which marks an existing row as deleted and removes a newly added one.
        /// </summary>
        public void DeleteSelected()
        {
            try
            {
                if (_Layer != null)
                {
                    var dt = _Layer.Data as DataTable;
                    if (dt == null) return;
                    var indexes = gvMain.GetSelectedRows();
                    lock (dt)
                    {
                        if (_Layer.Display)
                        {
                            // All geometries are collected before any deletion, because deleting
                            // changes the grid's row handles and would shift the indexes that
                            // remain.
                            List<Geometry> gms = new List<Geometry>();
                            foreach (int index in indexes)
                            {
                                var gm = getGeometry(index);
                                gms.Add(gm);
                            }
                            // The undo record is made while the items still exist, before any of
                            // them is deleted.
                            _Manager.SetUndoRows(UndoItem.State.Deleted, gms, "Deletion");
                            foreach (var gm in gms)
                            {
                                _Layer.DeleteGeometry(gm);
                            }
                        }
                        else
                        {
                            List<DataRow> rows = new List<DataRow>();
                            foreach (int index in indexes)
                            {
                                var row = gvMain.GetDataRow(index);
                                // GetDataRow returns null for handles that are not data rows, such
                                // as group rows, so those are skipped.
                                if (row != null)
                                    rows.Add(row);
                            }
                            _Manager.SetUndoRows(UndoItem.State.Deleted, rows, "Deletion");
                            foreach (var row in rows)
                            {
                                row.Delete();
                            }
                        }
                    }
                    _Manager.FireHighlightedChanged();
                    _Manager.RefreshScenes();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Delete failed: " + ex.Message);
            }
        }

        internal void ShowColumnsPane()
        {
            // MarkFocusedColumn reads flyColumns.Visible, so it has to run after ShowPopup to put
            // the marker on the focused column.
            flyColumns.ShowPopup();
            MarkFocusedColumn();
        }

        internal void HideColumnsPane()
        {
            flyColumns.HidePopup();
            // With the flyout hidden, MarkFocusedColumn clears the header images of every column
            // and adds none.
            MarkFocusedColumn();
        }

        internal bool ColumnsPaneVisible()
        {
            return flyColumns.Visible;
        }


        private void panSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PanSelected();
        }

        /// <summary>
        /// Moves the focused scene's center to the mean centroid of the selected rows' shapes, then
        /// steps back half the view depth along the view Z vector. Example: centroids (0,0,0) and
        /// (10,20,0) with two rows selected give (5,10,0) before that offset; the divisor is the
        /// number of selected rows that have a shape.
        /// </summary>
        public void PanSelected()
        {
            if (_Layer == null) return;
            try
            {
                if (_Layer.Display)
                {
                    DataTable dt = _Layer.Data as DataTable;
                    if (dt == null) return;
                    var indexes = gvMain.GetSelectedRows();
                    SPoint3D pt = new SPoint3D();
                    int count = 0;
                    lock (dt)
                    {
                        foreach (int index in indexes)
                        {
                            var gm = getGeometry(index);
                            if (gm != null)
                            {
                                var center = gm.Centroid();
                                pt += new SPoint3D(center.X, center.Y, center.Z);
                                ++count;
                            }
                        }
                        // With no selected row having a shape the sum stays zero and the division
                        // is skipped.
                        if (count > 0)
                            pt /= count;
                    }
                    pt -= _Manager.FocusedScene.ViewZVector * _Manager.FocusedScene.ViewDepth / 2;
                    _Manager.FocusedScene.Center = pt;
                    _Manager.RefreshScenes();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Pan Failed: " + ex.Message);
            }
        }

        private void copySelectedDataToolStripMenuItem_Click(object sender, EventArgs e)
        {
            CopySelected();
        }

        /// <summary>
        /// Returns true, after telling the user, when the layer is protected or its engine's layer
        /// set does not allow data copy; with no layer it returns false, so the caller goes on.
        /// </summary>
        private bool FailIfProtected()
        {
            if (_Layer == null) return false;
            if (_Layer.Protection.IsProtected || !_Layer.Engine.LayerSet.AllowDataCopy)
            {
                MessageBox.Show("Unable to complete operation: Layer is protected");
                return true;
            }
            return false;
        }

        /// <summary>
        /// Copies the selected rows as tab-separated text with a header line, after the user picks
        /// columns from the table's columns plus the layer's calculated ones. Only DataTable
        /// sources are handled.
        /// </summary>
        public void CopySelected()
        {
            if (FailIfProtected()) return;
            var dt = gdMain.DataSource as DataTable;
            if (dt == null) return;
            var indexes = gvMain.GetSelectedRows();
            // Row handles are replaced by the rows' positions in the DataTable, so
            // GetTableDataAsText can index dt.Rows directly; handles without a data row are dropped.
            var rowIndexes = new List<int>();
            for (int i = 0; i < indexes.Length; ++i)
            {
                DataRow dr = gvMain.GetDataRow(indexes[i]);
                if (dr != null)
                    rowIndexes.Add(dr.Table.Rows.IndexOf(dr));
            }
            indexes = rowIndexes.ToArray();

            //Ask user what columns to copy
            frmChooseColumns cc = new frmChooseColumns();
            var lst = new List<string>();
            foreach (DataColumn dc in dt.Columns)
            {
                lst.Add(dc.ColumnName);
            }
            foreach (var c in _Layer.CalculatedColumns)
            {
                lst.Add(c.Name);
            }
            cc.PossibleColumns = lst;
            // All columns start checked; SelectedColumns is read back from the dialog after OK.
            cc.SelectedColumns = lst;

            if (cc.ShowDialog(this) != DialogResult.OK)
                return;

            Cursor.Current = Cursors.WaitCursor;

            IList<string> selectedColumns = cc.SelectedColumns;
            try
            {
                Clipboard.Clear();
                Clipboard.SetText(GetTableDataAsText(dt, selectedColumns, indexes).ToString());
                MessageBox.Show("The layer's data has been copied to the clipboard.", "", MessageBoxButtons.OK, MessageBoxIcon.Information);

            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to copy data: " + ex.Message);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }

        }

        /// <summary>
        /// Builds the clipboard text: a header line, then one line per index, with tabs between
        /// cells and CRLF between lines. The first Geometry column among the chosen ones is split
        /// into chunks of at most maxCellSize characters, spread over extra columns named after it
        /// with _1, _2 and so on.
        /// </summary>
        private StringBuilder GetTableDataAsText(DataTable dt, IList<string> columns, int[] indexes)
        {
            const int maxCellSize = 32000;
            int geomCol = -1;
            for (int i = 0; i < columns.Count; ++i)
            {
                if (dt.Columns.Contains(columns[i]) && dt.Columns[columns[i]].DataType == typeof(Geometry))
                {
                    geomCol = i;
                    break;
                }
            }
            int maxGeomLength = 0;
            if (geomCol >= 0)
            {
                for (int r = 0; r < indexes.Length; ++r)
                {
                    if (dt.Rows[indexes[r]][columns[geomCol]] is Geometry geom)
                    {
                        maxGeomLength = Math.Max(maxGeomLength, geom.ToString().Length);
                    }
                }
            }
            // Number of cells the geometry needs, from its longest text: for example 70000
            // characters gives ceil(70000 / 32000) = 3 cells, Shape, Shape_1 and Shape_2, holding
            // 32000, 32000 and 6000 characters.
            int maxLengthGeom = (int)Math.Ceiling((double)maxGeomLength / maxCellSize);
            //write header
            StringBuilder sb = new StringBuilder();
            for (int c = 0; c < columns.Count; ++c)
            {
                if (c > 0)
                    sb.Append('\t');
                sb.Append(columns[c]);
                if (c == geomCol)
                {
                    for (int g = 0; g < maxLengthGeom - 1; ++g)
                    {
                        sb.Append('\t');
                        sb.Append(columns[c]);
                        sb.Append('_');
                        sb.Append((g + 1).ToString());
                    }
                }
            }
            sb.Append("\r\n");

            for (int r = 0; r < indexes.Length; ++r)
            {
                DataRow dr = dt.Rows[indexes[r]];
                // The row's shape is read once through GetGeometry and used for every chunk of the
                // geometry cells.
                Geometry g = dr.GetGeometry();
                for (int c = 0; c < columns.Count; ++c)
                {
                    if (c > 0)
                        sb.Append('\t');
                    if (dr.Table.Columns.Contains(columns[c]))
                    {
                        if (c != geomCol)
                        {
                            // Null and DBNull cells are left empty; other values are written
                            // through NumberFormatter.
                            if (dr[columns[c]] != null && !dr.IsNull(columns[c]))
                                sb.Append(NumberFormatter.ToString(dr[columns[c]]));
                        }
                        else
                        {
                            string tGeom = g == null ? "" : g.ToString();
                            int gIndex = 0;
                            for (int j = 0; j < maxLengthGeom; ++j)
                            {
                                if (j > 0)
                                    sb.Append('\t');
                                if (gIndex < tGeom.Length)
                                {
                                    int gl = Math.Min(maxCellSize, tGeom.Length - gIndex);
                                    // A chunk that starts with '-' gets a leading space, so the
                                    // cell text does not begin with a minus sign.
                                    if (tGeom[gIndex] == '-')
                                        sb.Append(' ');
                                    sb.Append(tGeom, gIndex, gl);
                                    // Once the text runs out, the remaining chunk columns get only
                                    // their tab separators, so each line has as many cells as the
                                    // header.
                                    gIndex += gl;
                                }
                            }
                        }
                    }
                    else
                    {
                        // Names not found in the table are treated as calculated columns and
                        // computed for this row; null and DBNull results become empty cells.
                        var val = _Layer.CalculatedColumns[columns[c]].Calculation(dr);
                        if (val == null || val == DBNull.Value)
                            val = "";

                        sb.Append(NumberFormatter.ToString(val));
                    }
                }
                sb.Append("\r\n");
            }
            return sb;
        }

        private void propertiesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            ShowProperties();
        }

        /// <summary>
        /// Opens the geometry properties dialog for the focused row's shape; it opens only for a
        /// displayed layer with DataTable data whose focused row holds a shape.
        /// </summary>
        public void ShowProperties()
        {
            if (_Layer == null) return;
            if (_Layer.Display)
            {
                if (_Layer.Data is DataTable)
                {
                    DataRow dr = gvMain.GetDataRow(gvMain.FocusedRowHandle);
                    if (dr != null)
                    {
                        Geometry gm = dr.GetGeometry();
                        if (gm != null)
                        {
                            frmGeometryProperties pr = new frmGeometryProperties(gm, Manager);
                            pr.ShowDialog(this);
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Shows the delete item and its separator only when the layer allows graphic editing,
        /// applying the same rule whether or not the layer is displayed; with no layer both are
        /// hidden. The copy items are handled by UpdateEditabilityUI instead.
        /// </summary>
        private void ctxMnuLayerData_Opening(object sender, CancelEventArgs e)
        {
            if (_Layer == null)
            {
                tsSep1.Visible = false;
                deleteToolStripMenuItem.Visible = false;
                return;
            }
            if (_Layer.Display)
            {
                tsSep1.Visible = _Layer.AllowGraphicEditing;
                deleteToolStripMenuItem.Visible = _Layer.AllowGraphicEditing;
            }
            else
            {
                tsSep1.Visible = _Layer.AllowGraphicEditing;
                deleteToolStripMenuItem.Visible = _Layer.AllowGraphicEditing;
            }

        }

        /// <summary>
        /// Reassigns the current layer so the Layer setter reloads its data and renews the
        /// SourceRefreshed subscription.
        /// </summary>
        public void RefreshData()
        {
            Layer = _Layer;
        }
        public void ShowEditForm()
        {
            gvMain.ShowPopupEditForm();
        }

        /// <summary>
        /// Makes sure a Boolean calculated column named Selected, computed as
        /// Row.Geometry.Highlighted, exists, then filters the grid to rows where it is true; for
        /// displayed layers it also selects each row whose shape is highlighted and unselects the
        /// rest.
        /// </summary>
        public void SelectFromHighlighted()
        {
            var col = gvMain.Columns.ColumnByFieldName("Selected");
            if (col == null)
            {
                // The column is added to the layer's calculated columns as well as to the grid, so
                // gvMain_DataSourceChanged adds it back after later rebinds.
                AddCalculatedColumn(gvMain.Columns.Count, "Selected", "Row.Geometry.Highlighted", "", ColumnTypeEnum.Boolean);
                col = gvMain.Columns.ColumnByFieldName("Selected");
            }
            if (col != null)
            {
                // Any earlier filter on the column is dropped before the Selected = true condition
                // is set; the filter change raises ColumnFilterChanged, which runs the auto-hide
                // path when it is enabled.
                col.ClearFilter();
                col.FilterInfo = new DevExpress.XtraGrid.Columns.ColumnFilterInfo(new BinaryOperator("Selected", true));
            }
            if (_Layer.Display)
            {
                //Set selection from highlighted
                for (int i = 0; i < gvMain.RowCount; ++i)
                {
                    int handle = gvMain.GetVisibleRowHandle(i);
                    var gm = getGeometry(handle);
                    if (gm != null && gm.Highlighted)
                    {
                        gvMain.SelectRow(handle);
                    }
                    else
                    {
                        gvMain.UnselectRow(handle);
                    }
                }
            }
        }

        private void selectInGraphicsToolstripMenuItem_Click(object sender, EventArgs e)
        {
            HighlightInGraphics(true);
        }

        /// <summary>
        /// Sets or clears the highlight on the visible shapes of the selected rows, for DataTable
        /// layers only. Scenes are refreshed and listeners notified even when the layer is not
        /// displayed and nothing has changed.
        /// </summary>
        public void HighlightInGraphics(bool highlight)
        {
            if (_Layer != null)
            {
                var dt = _Layer.Data as DataTable;
                if (dt == null) return;
                if (_Layer.Display)
                {
                    lock (dt)
                    {
                        var indexes = gvMain.GetSelectedRows();
                        foreach (int index in indexes)
                        {
                            var gm = getGeometry(index);
                            if (gm != null && gm.Visible)
                                gm.Highlighted = highlight;
                        }
                    }
                }
                Manager.RefreshScenes();
                Manager.FireHighlightedChanged();
            }
        }

        private void unSelectInGraphicsToolstripMenuItem_Click(object sender, EventArgs e)
        {
            HighlightInGraphics(false);
        }

        /// <summary>
        /// Extends the grid's built-in menus. Column header menus get statistics, set-values and
        /// column management items, each tagged with the clicked column; footer summary menus get a
        /// Percentage toggle, tagged with the column's field name, plus an Add item.
        /// </summary>
        private void gvMain_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            if (e.MenuType == GridMenuType.Column)
            {
                DXMenuItem stats = new DXMenuItem("Statistics") { Image = Properties.Resources.Stats, Tag = e.HitInfo.Column };
                e.Menu.Items.Add(stats);
                stats.Click += statsMenuItem_Click;

                DXMenuItem setVal = new DXMenuItem("Set values") { Image = Properties.Resources.table, Tag = e.HitInfo.Column };
                e.Menu.Items.Add(setVal);
                setVal.Click += setValueMenuItem_Click;

                DXMenuItem addItem = new DXMenuItem("Add Stored Column") { BeginGroup = true, Image = Properties.Resources.BTN_additem, Tag = e.HitInfo.Column };
                e.Menu.Items.Add(addItem);
                addItem.Click += addMenuItem_Click;

                DXMenuItem addCalc = new DXMenuItem("Add Calculated Column") { Image = Properties.Resources.BTN_additem, Tag = e.HitInfo.Column };
                e.Menu.Items.Add(addCalc);
                addCalc.Click += addCalcMenuItem_Click;

                DXMenuItem editItem = new DXMenuItem("Edit Column") { Image = Properties.Resources.BTN_TOC_edit, Tag = e.HitInfo.Column };
                e.Menu.Items.Add(editItem);
                editItem.Click += editMenuItem_Click;

                DXMenuItem delItem = new DXMenuItem("Delete Column") { Image = Properties.Resources.smallfail, Tag = e.HitInfo.Column };
                e.Menu.Items.Add(delItem);
                delItem.Click += delMenuItem_Click;
            }
            else if (e.MenuType == GridMenuType.Summary)
            {
                if (e.HitInfo.HitTest == GridHitTest.FooterCell && e.HitInfo.Column != null)
                {
                    DXMenuCheckItem percItem = new DXMenuCheckItem("Percentage") { Image = Properties.Resources.Percentage, Tag = e.HitInfo.Column.FieldName };
                    e.Menu.Items.Insert(5, percItem);
                    percItem.Click += percSummaryMenuItem_Click;
                    // The check mark shows whether a percentage group summary for this column
                    // already exists.
                    percItem.Checked = FindPercSummary(e.HitInfo.Column) != null;
                }
                DXMenuCheckItem addItem = new DXMenuCheckItem("Add...") { Image = Properties.Resources.Percentage };
                e.Menu.Items.Add(addItem);
                addItem.Click += AddSummaryMenuItem_Click;
            }
        }

        private void AddSummaryMenuItem_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Pairs a name and a script with a group column and a display column; Exception exposes
        /// the error recorded when parsing the script.
        /// </summary>
        public class SummaryCalculation
        {
            private Exception exception;
            Acornima.Ast.Program program;
            public string Name { get; set; }
            string script = "";
            public Exception Exception => exception;
            public string Script
            {
                get => script;
                set
                {
                    if (script != value)
                    {
                        try
                        {
                            exception = null;
                            script = value;
                            Acornima.Parser p = new Acornima.Parser();
                            program = p.ParseScript(script);
                        }
                        catch (Exception ex)
                        {
                            exception = ex;
                        }
                    }
                }
            }
            public string GroupColumn { get; set; }

            public string DisplayColumn { get; set; }
        }

        /// <summary>
        /// Percentage summaries are recognised by a Tag equal to the column's field name, and the
        /// first match is returned; a null column always returns null.
        /// </summary>
        private GridGroupSummaryItem FindPercSummary(GridColumn gc)
        {
            foreach (GridGroupSummaryItem item in gvMain.GroupSummary)
            {
                if (gc != null && item.Tag as string == gc.FieldName)
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Toggles the percentage group summary: removes it if it exists, otherwise adds a Custom
        /// group summary whose values come from gvMain_CustomSummaryCalculate. The "{0:N2}%" format
        /// shows, for example, 12.3456 as 12.35%.
        /// </summary>
        private void percSummaryMenuItem_Click(object sender, EventArgs e)
        {
            GridColumn gc = gvMain.Columns[(sender as DXMenuItem).Tag as string];
            var sumItem = FindPercSummary(gc);
            if (sumItem != null)
            {
                gvMain.GroupSummary.Remove(sumItem);
            }
            else
            {
                GridGroupSummaryItem customGroupSummary = new GridGroupSummaryItem(DevExpress.Data.SummaryItemType.Custom, gc.FieldName, gc, "{0:N2}%");
                // The Tag is what FindPercSummary and gvMain_CustomSummaryCalculate use to find
                // the column again.
                customGroupSummary.Tag = gc.FieldName;
                gvMain.GroupSummary.Add(customGroupSummary);
            }
        }

        /// <summary>
        /// Asks for confirmation, then removes the clicked column from the grid and from the layer;
        /// only Yes goes ahead, while No and Cancel both stop.
        /// </summary>
        private void delMenuItem_Click(object sender, EventArgs e)
        {
            if (_Layer != null)
            {
                if (MessageBox.Show("Are you sure you want to delete the selected column from the layer?", "", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Exclamation) != DialogResult.Yes)
                    return;

                try
                {
                    GridColumn tag = (sender as DXMenuItem).Tag as GridColumn;
                    gvMain.Columns.Remove(tag);
                    _Layer.RemoveColumn(tag.FieldName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Delete column failed: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Opens the statistics window with all statistic fields for the clicked column of the
        /// current layer.
        /// </summary>
        private void statsMenuItem_Click(object sender, EventArgs e)
        {
            if (_Layer == null) return;
            var grid = (sender as DXMenuItem).Tag as GridColumn;
            frmLayerStats.Show(_Layer, grid.FieldName, 16);
        }

        /// <summary>
        /// Opens the set-values dialog for a stored column over the selected rows. Calculated
        /// columns are refused and at least two rows must be selected; selected handles that are
        /// not DataRowView rows, such as group rows, become null entries in the array passed to the
        /// dialog.
        /// </summary>
        private void setValueMenuItem_Click(object sender, EventArgs e)
        {
            if (_Layer == null) return;
            var dt = _Layer.Data as DataTable;
            if (dt != null)
            {
                var grid = (sender as DXMenuItem).Tag as GridColumn;
                if (grid.UnboundType != DevExpress.Data.UnboundColumnType.Bound)
                {
                    MessageBox.Show("Cannot set values to calculated columns");
                    return;
                }
                var col = dt.Columns[grid.FieldName];
                if (col != null)
                {
                    var selRows = gvMain.GetSelectedRows();
                    if (selRows == null || selRows.Length <= 1)
                    {
                        MessageBox.Show("Please select more than one row to set values");
                        return;
                    }
                    DataRow[] rows = new DataRow[selRows.Length];
                    for (int i = 0; i < selRows.Length; ++i)
                    {
                        if (gvMain.GetRow(selRows[i]) is DataRowView drv)
                        {
                            rows[i] = drv.Row;
                        }
                        else
                        {
                            rows[i] = null;
                        }
                    }
                    frmSetColumnValue sc = new frmSetColumnValue()
                    {
                        Manager = _Manager,
                        Table = dt,
                        EditColumnIndex = col.Ordinal,
                        Rows = rows,
                        BeginUpdateSource = BeginUpdateSource
                    };
                    sc.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Callback given to the set-values dialog: true suspends the grid's data updates and false
        /// resumes them, so calls have to come in pairs.
        /// </summary>
        public void BeginUpdateSource(bool doIt)
        {
            if (doIt)
            {
                gvMain.BeginDataUpdate();
            }
            else
            {
                gvMain.EndDataUpdate();
            }
        }

        private void editMenuItem_Click(object sender, EventArgs e)
        {
            EditColumn(sender);
        }

        /// <summary>
        /// Edits either a stored DataTable column or a calculated column through its dialog. After
        /// a failure the error is shown and the dialog opens again so the user can correct the
        /// values; the loop ends on success or when the dialog is cancelled.
        /// </summary>
        private void EditColumn(object sender)
        {
            if (_Layer == null) return;
            var dt = _Layer.Data as DataTable;
            if (dt != null)
            {
                var grid = (sender as DXMenuItem).Tag as GridColumn;
                if (grid == null) return;

                if (grid.UnboundType == DevExpress.Data.UnboundColumnType.Bound)
                {
                    var col = dt.Columns[grid.FieldName];
                    if (col == null)
                        return;

                    frmEditColumn ec = new frmEditColumn();
                    ec.Table = dt;
                    ec.EditColumnIndex = col.Ordinal;

                    while (ec.ShowDialog(this) == DialogResult.OK)
                    {
                        var oldProperties = _Layer.ColumnProperties[col.ColumnName];
                        try
                        {
                            // The old properties entry is removed before a possible rename, and
                            // the new properties are stored under the final name further down.
                            _Layer.ColumnProperties.Remove(col.ColumnName);

                            // The comparison ignores case, so a change only in letter case does
                            // not rename the column.
                            if (string.Compare(col.ColumnName, ec.ColumnName, true) != 0)
                            {
                                col.ColumnName = ec.ColumnName;
                                grid.Caption = ec.ColumnName;
                                grid.FieldName = ec.ColumnName;
                            }

                            if (col.AutoIncrement != ec.AutoIncrement) //If we want an autoincriment column we need to haven't had set the seed and such before....
                            {
                                col.AutoIncrement = ec.AutoIncrement;
                            }

                            if (col.AutoIncrementSeed != ec.AutoIncrementSeed)
                            {
                                col.AutoIncrementSeed = -1; //Zero might cause problems - lets just be safe and set then reset
                                col.AutoIncrementSeed = 0;
                                col.AutoIncrementSeed = ec.AutoIncrementSeed;
                            }

                            if (col.AutoIncrementStep != ec.AutoIncrementStep)
                            {
                                col.AutoIncrementStep = -1;
                                col.AutoIncrementStep = ec.AutoIncrementStep;
                            }

                            if (col.Unique != ec.Unique)
                            {
                                col.Unique = ec.Unique;
                            }

                            // AllowDBNull is the inverse of Required, so equal values mean the two
                            // disagree: for example Required true with AllowDBNull true sets
                            // AllowDBNull to false.
                            if (col.AllowDBNull == ec.Required)
                            {
                                col.AllowDBNull = !ec.Required;
                            }

                            if (col.MaxLength != ec.MaxLength)
                            {
                                col.MaxLength = ec.MaxLength;
                            }

                            if (col.ReadOnly != ec.ReadOnly)
                            {
                                col.ReadOnly = ec.ReadOnly;
                            }

                            // ADO.NET throws when DataType is changed on a column that already
                            // holds data; that lands in the catch, and the dialog reopens.
                            if (ec.DataType != col.DataType)
                            {
                                col.DataType = ec.DataType;
                            }

                            _Layer.ColumnProperties[col.ColumnName] = ec.ColumnProperties;

                            // A non-empty initial expression is written into every live row after
                            // the type and property changes.
                            CalculateColumn(dt, col.ColumnName, ec.InitialExpression);

                            // Checking Key makes this column the only primary key, replacing any
                            // existing key; unchecking it on a key column clears the whole primary
                            // key, other key columns included.
                            if (dt.PrimaryKey.Contains(col))
                            {
                                if (!ec.Key)
                                {
                                    dt.PrimaryKey = new DataColumn[] { };
                                }
                            }
                            else
                            {
                                if (ec.Key)
                                {
                                    dt.PrimaryKey = new DataColumn[] { col };
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Unless new ones were stored, the old properties go back under the
                            // column's current name.
                            if (!_Layer.ColumnProperties.ContainsColumn(col.ColumnName))
                            {
                                oldProperties.ColumnName = col.ColumnName;
                                _Layer.ColumnProperties[col.ColumnName] = oldProperties;
                            }
                            MessageBox.Show("Setting new column properties failed: " + ex.Message);
                            continue;
                        }
                        break;
                    }

                }
                else
                {
                    // Calculated columns are looked up by field name; one that is not found ends
                    // the edit.
                    CalculatedColumn cc = _Layer.CalculatedColumns[grid.FieldName];
                    if (cc == null)
                        return;

                    frmEditCalcColumn ecc = new frmEditCalcColumn();
                    ecc.Table = dt;
                    ecc.EditColumnIndex = _Layer.CalculatedColumns.IndexOf(cc);

                    while (ecc.ShowDialog(this) == DialogResult.OK)
                    {
                        try
                        {
                            // Same case-insensitive rename rule as for stored columns; the grid's
                            // field name follows the new name so the unbound lookup still finds
                            // the column.
                            if (string.Compare(cc.Name, ecc.ColumnName, true) != 0)
                            {
                                cc.Name = ecc.ColumnName;
                                grid.FieldName = cc.Name;
                            }
                            cc.Script = ecc.Expression;
                            cc.ColumnType = ecc.DataType;
                            // The grid's unbound type follows the new column type; display and
                            // group formats are updated only for numeric types.
                            grid.UnboundType = CalcColTypeToDX(cc.ColumnType);
                            cc.Format = ecc.Format;
                            if (ecc.DataType == ColumnTypeEnum.Number || ecc.DataType == ColumnTypeEnum.Integer)
                            {
                                grid.DisplayFormat.FormatType = FormatType.Numeric;
                                grid.DisplayFormat.FormatString = ecc.Format;
                                grid.GroupFormat.FormatType = FormatType.Numeric;
                                grid.GroupFormat.FormatString = ecc.Format;
                            }
                        }
                        catch (Exception ex)
                        {
                            MessageBox.Show("Setting new column properties failed: " + ex.Message);
                            continue;
                        }
                        break;
                    }
                }
            }
        }

        private void addMenuItem_Click(object sender, EventArgs e)
        {
            AddColumn(sender);
        }

        /// <summary>
        /// Creates a stored column from the dialog, adds it to the table and to the grid just right
        /// of the clicked column, then fills it from the initial expression. If any step fails, the
        /// column is removed from the table and the grid and the dialog opens again.
        /// </summary>
        private void AddColumn(object sender)
        {
            if (_Layer == null) return;
            var dt = _Layer.Data as DataTable;
            string newEx = "";
            if (dt != null)
            {
                frmEditColumn ec = new frmEditColumn();
                var hitInfo = (sender as DXMenuItem).Tag as GridColumn;
                ec.Table = dt;
                ec.EditColumnIndex = -1;
                ec.InitialExpression = newEx;
                while (ec.ShowDialog(this) == DialogResult.OK)
                {
                    Type t = ec.DataType;
                    var col = new DataColumn(ec.ColumnName, t);

                    try
                    {
                        // Auto-increment settings are applied before the column joins the table.
                        col.AutoIncrement = ec.AutoIncrement;
                        col.AutoIncrementSeed = ec.AutoIncrementSeed;
                        col.AutoIncrementStep = ec.AutoIncrementStep;
                        dt.Columns.Add(col);
                        _Layer.ColumnProperties[ec.ColumnName] = ec.ColumnProperties;


                        int nextIndex = 0;
                        // Without a clicked column the new column goes first, at visible index 0.
                        if (hitInfo != null)
                        {
                            nextIndex = hitInfo.VisibleIndex + 1;
                        }
                        gvMain.Columns.Add(new GridColumn()
                        {
                            FieldName = ec.ColumnName,
                            Caption = ec.ColumnName,
                            VisibleIndex = nextIndex
                        });
                        CalculateColumn(dt, ec.ColumnName, ec.InitialExpression);
                    }
                    catch (Exception ex)
                    {
                        // The rollback removes whatever was added, so a retry with the same name
                        // does not clash with a leftover column.
                        if (col.Table == dt)
                            dt.Columns.Remove(col);
                        foreach (GridColumn item in gvMain.Columns)
                        {
                            if (item.FieldName == ec.ColumnName && !dt.Columns.Contains(ec.ColumnName))
                            {
                                gvMain.Columns.Remove(item);
                                break;
                            }
                        }
                        MessageBox.Show("Add column failed: " + ex.Message);
                        continue;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Evaluates the script once per row and writes the result into the given column, behind a
        /// wait form; an empty or blank expression does nothing. BeginLoadData holds back
        /// notifications, index upkeep and constraint checks during the bulk write, and the finally
        /// block restores everything even when a row throws, letting the error reach the caller's
        /// retry loop.
        /// </summary>
        private void CalculateColumn(DataTable dt, string column, string expression)
        {
            if (string.IsNullOrWhiteSpace(expression)) return;

            splshMain.ShowWaitForm();
            splshMain.SetWaitFormDescription("Calculating...");

            try
            {
                dt.BeginLoadData();
                dt.RespondToEvents(false);
                // A throwaway CalculatedColumn only runs the script; it is not added to the layer,
                // and it gets the target column's system type.
                var cc = new CalculatedColumn() { Script = expression, ColumnSystemType = dt.Columns[column].DataType };
                foreach (DataRow dr in dt.Rows)
                {
                    // Deleted rows are skipped because ADO.NET refuses to read or write the values
                    // of a deleted row.
                    if (dr.RowState != DataRowState.Deleted && dr.RowState != DataRowState.Detached)
                    {
                        dr[column] = cc.Calculation(dr);
                    }
                }
            }
            finally
            {
                dt.RespondToEvents(true);
                dt.EndLoadData();
                splshMain.CloseWaitForm();
            }
        }

        private void addCalcMenuItem_Click(object sender, EventArgs e)
        {
            AddCalcColumn(sender);
        }


        /// <summary>
        /// Collects a calculated column definition from the dialog and adds it after the clicked
        /// column, or at the end when no column was clicked; the dialog reopens after a failure.
        /// </summary>
        private void AddCalcColumn(object sender)
        {
            if (_Layer == null) return;
            var dt = _Layer.Data as DataTable;
            if (dt != null)
            {
                frmEditCalcColumn ec = new frmEditCalcColumn();
                var hitInfo = (sender as DXMenuItem).Tag as GridColumn;
                int nextIndex = _Layer.Data is DataTable ? gvMain.Columns.Count : 0;
                if (hitInfo != null)
                {
                    nextIndex = hitInfo.VisibleIndex + 1;
                }
                ec.Table = dt;
                ec.EditColumnIndex = -1;
                while (ec.ShowDialog(this) == DialogResult.OK)
                {
                    try
                    {
                        var name = ec.ColumnName;
                        var script = ec.Expression;
                        var format = ec.Format;
                        var dataType = ec.DataType;
                        AddCalculatedColumn(nextIndex, name, script, format, dataType);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show("Add column failed: " + ex.Message);
                        continue;
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Registers the calculated column with the layer and adds a matching unbound grid column;
        /// gvMain_CustomUnboundColumnData later fills its cells by looking up the same name.
        /// Numeric types get the format for both cells and group rows.
        /// </summary>
        private void AddCalculatedColumn(int nextIndex, string name, string script, string format, ColumnTypeEnum dataType)
        {
            var cc = new CalculatedColumn();
            cc.Name = name;
            cc.Script = script;
            cc.Format = format;
            cc.ColumnType = dataType;
            _Layer.CalculatedColumns.Add(cc);

            GridColumn gc = new GridColumn()
            {
                FieldName = name,
                Caption = name,
                VisibleIndex = nextIndex,
                UnboundType = CalcColTypeToDX(dataType),
            };
            if (dataType == ColumnTypeEnum.Number || dataType == ColumnTypeEnum.Integer)
            {
                gc.DisplayFormat.FormatType = FormatType.Numeric;
                gc.DisplayFormat.FormatString = format;
                gc.GroupFormat.FormatType = FormatType.Numeric;
                gc.GroupFormat.FormatString = format;
            }
            gvMain.Columns.Add(gc);
        }

        /// <summary>
        /// Maps the layer's column types to DevExpress unbound types; Number becomes Decimal, and
        /// any value not listed, such as TimeSpan, falls back to Decimal.
        /// </summary>
        private static UnboundColumnType CalcColTypeToDX(ColumnTypeEnum dataT)
        {
            UnboundColumnType ret = UnboundColumnType.Decimal;
            switch (dataT)
            {
                case ColumnTypeEnum.Boolean:
                    ret = UnboundColumnType.Boolean;
                    break;
                case ColumnTypeEnum.DateTime:
                    ret = UnboundColumnType.DateTime;
                    break;
                case ColumnTypeEnum.Integer:
                    ret = UnboundColumnType.Integer;
                    break;
                case ColumnTypeEnum.Number:
                    ret = UnboundColumnType.Decimal;
                    break;
                case ColumnTypeEnum.String:
                    ret = UnboundColumnType.String;
                    break;
                case ColumnTypeEnum.Object:
                    ret = UnboundColumnType.Object;
                    break;
            }
            return ret;
        }

        private void copySelectedAsHTML_Click(object sender, EventArgs e)
        {
            CopySelectedAsHtml();
        }

        /// <summary>
        /// Writes the view's HTML export into a memory stream, rewinds it so the reader starts at
        /// the beginning, and puts the markup on the clipboard as plain text.
        /// </summary>
        public void CopySelectedAsHtml()
        {
            if (FailIfProtected()) return;
            try
            {
                MemoryStream ms = new MemoryStream();
                HtmlExportOptions opt = new HtmlExportOptions("UTF-8", Application.ProductName, true);
                gvMain.ExportToHtml(ms, opt);
                ms.Position = 0;
                Clipboard.SetText(new StreamReader(ms).ReadToEnd());
            }
            catch (Exception ex)
            {
                MessageBox.Show("Copy Failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Holding Shift while data loads skips the saved layout and keeps the columns as
        /// generated.
        /// </summary>
        public void RestoreLayout()
        {
            if (Control.ModifierKeys != Keys.Shift)
            {
                if (_Layer != null)
                {
                    string ser = _Layer.GridLayout;
                    if (!string.IsNullOrWhiteSpace(ser))
                    {
                        SetLayoutString(ser);
                    }
                }
            }
        }

        /// <summary>
        /// Reads the format that GetLayoutString writes: an optional edit-mode name followed by the
        /// layout XML, split at the first '&lt;'. For example "PopupForm&lt;...&gt;" sets
        /// EditFormShowMode to PopupForm and restores the rest, while a string that starts with
        /// '&lt;' or has no '&lt;' at all is used whole as the layout.
        /// </summary>
        public void SetLayoutString(string ser)
        {
            if (ser == null) return;
            var idx = ser.IndexOf('<');
            var xmlData = ser;
            if (idx > 0)
            {
                var showMode = ser.Substring(0, idx);
                // A prefix that is not an EditorShowModeEnum name is dropped, and the current edit
                // mode stays.
                if (Enum.TryParse<EditorShowModeEnum>(showMode, out var eh))
                {
                    EditFormShowMode = eh;
                }

                xmlData = ser.Substring(idx);
            }

            var sr = new MemoryStream();
            var sw = new StreamWriter(sr);
            sw.Write(xmlData);
            sw.Flush();
            sr.Position = 0;
            try
            {
                // A layout that fails to restore is discarded silently, leaving the current layout
                // in place.
                gvMain.RestoreLayoutFromStream(sr);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Writes the edit mode's enum name and then the view layout into the same stream. Flush
        /// has to come before SaveLayoutToStream so the name's bytes come before the layout; the
        /// result is the prefix-plus-XML text that SetLayoutString splits.
        /// </summary>
        public string GetLayoutString()
        {
            var sr = new MemoryStream();
            var sw = new StreamWriter(sr);
            sw.Write(EditFormShowMode);
            sw.Flush();
            gvMain.SaveLayoutToStream(sr);
            sr.Position = 0;
            return new StreamReader(sr).ReadToEnd();
        }

        /// <summary>
        /// Stores the current layout on the layer, where RestoreLayout reads it back the next time
        /// data is loaded.
        /// </summary>
        public void SaveLayout()
        {
            if (_Layer != null)
            {
                _Layer.GridLayout = GetLayoutString();
            }
        }

        /// <summary>
        /// When true, filter changes and layer source refreshes push the grid filter onto shape
        /// visibility and raise the manager's filtered notification.
        /// </summary>
        bool _AutoHideOnFiltered = true;
        public bool AutoHideOnFiltered
        {
            set { _AutoHideOnFiltered = value; }
            get { return _AutoHideOnFiltered; }
        }

        /// <summary>
        /// A data-source index counts as visible when no filter is active, when it is negative, or
        /// when its row handle has a visible index of zero or more in the filtered view.
        /// </summary>
        public bool IsRowVisible(int sourceIndex) //Works for filters only
        {

            if (string.IsNullOrWhiteSpace(gvMain.ActiveFilterString))
            {
                return true;
            }
            else
            {
                if (sourceIndex < 0)
                {
                    return true; //Probably a master active from an XtraDetailTab
                }
                int rowHandle = gvMain.GetRowHandle(sourceIndex);
                return ((gdMain.MainView as GridView).GetVisibleIndex(rowHandle) >= 0);
            }
        }

        /// <summary>
        /// Maps the row to its position in the table first; IndexOf gives -1 for a row that is not
        /// in the table, which the other overload treats as visible. With no layer it returns
        /// false.
        /// </summary>
        public bool IsRowVisible(DataRow dr)
        {
            if (_Layer == null) return false;
            DataTable dt = _Layer.Data as DataTable;
            return IsRowVisible(dt.Rows.IndexOf(dr));
        }
        /// <summary>
        /// Hands the layer to the filtering manager to update shape visibility, then redraws the
        /// scenes; errors are shown as a message box instead of being thrown.
        /// </summary>
        private void SetVisibilityFromBeingFiltered()
        {
            try
            {
                if (_Layer != null)
                {
                    VU.Filtering.Manager.UpdateLayerVisibility(_Layer);
                    _Manager?.RefreshScenes();
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show("Hiding filtered Failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Every filter change on the grid, including ones set by code, updates shape visibility
        /// while auto-hide is on.
        /// </summary>
        private void gvMain_ColumnFilterChanged(object sender, EventArgs e)
        {
            if (_AutoHideOnFiltered)
            {
                SetVisibilityFromBeingFiltered();
                _Manager?.FireFilteredChanged();
            }
        }

        /// <summary>
        /// Runs the same visibility update and filtered notification whatever AutoHideOnFiltered is
        /// set to.
        /// </summary>
        public void ApplyFiltersToSpatial()
        {
            SetVisibilityFromBeingFiltered();
            _Manager?.FireFilteredChanged();
        }

        /// <summary>
        /// Same conversion as the CurrentRecordIndex setter: a data-source index becomes a row
        /// handle, which is then focused.
        /// </summary>
        public void SetFocusedRow(int index)
        {
            gvMain.FocusedRowHandle = gvMain.GetRowHandle(index);
        }

        public string EditFormCaption
        {
            get => gvMain.OptionsEditForm.FormCaptionFormat;
            set => gvMain.OptionsEditForm.FormCaptionFormat = value;
        }

        /// <summary>
        /// Exposes the grid's editing mode as a three-value enum. Both inplace edit-form modes read
        /// back as InplaceForm, and writing InplaceForm always picks EditFormInplace, so
        /// EditFormInplaceHideCurrentRow does not survive a save and restore.
        /// </summary>
        public EditorShowModeEnum EditFormShowMode
        {
            get
            {
                return gvMain.OptionsBehavior.EditingMode switch
                {
                    GridEditingMode.EditForm => EditorShowModeEnum.PopupForm,
                    GridEditingMode.EditFormInplace => EditorShowModeEnum.InplaceForm,
                    GridEditingMode.EditFormInplaceHideCurrentRow => EditorShowModeEnum.InplaceForm,
                    GridEditingMode.Inplace => EditorShowModeEnum.Inplace,
                    _ => EditorShowModeEnum.Inplace,
                };
            }
            set
            {
                switch (value)
                {
                    case EditorShowModeEnum.Inplace:
                        gvMain.OptionsBehavior.EditingMode = GridEditingMode.Inplace;
                        break;
                    case EditorShowModeEnum.InplaceForm:
                        gvMain.OptionsBehavior.EditingMode = GridEditingMode.EditFormInplace;
                        break;
                    case EditorShowModeEnum.PopupForm:
                        gvMain.OptionsBehavior.EditingMode = GridEditingMode.EditForm;
                        break;
                    default:
                        gvMain.OptionsBehavior.EditingMode = GridEditingMode.Inplace;
                        break;
                }
            }
        }

        public enum EditorShowModeEnum
        {
            Inplace,
            InplaceForm,
            PopupForm,
        }

        /// <summary>
        /// Editors are set up lazily: only columns without an editor go through SetupEditorProps.
        /// Once a lookup editor is assigned, later cells of that column skip the setup, while
        /// columns that get no editor are set up again for every cell.
        /// </summary>
        private void gvMain_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column.ColumnEdit == null)
            {
                var fieldName = e.Column.FieldName;
                GridView gv = sender as GridView;
                SetupEditorProps(fieldName, gv);
            }
        }

        /// <summary>
        /// Does nothing unless the view's source is a DataView. The owning layer is found from the
        /// table, and its ColumnProperties for the field choose the editor: a grid lookup over
        /// another layer's data, a lookup over a fixed Display/Value list, or, with neither,
        /// display formats for number and date columns. Columns without a lookup also take their
        /// read-only flag from the table column and their visibility from the properties.
        /// </summary>
        private void SetupEditorProps(string fieldName, GridView gv)
        {
            var dv = gv.DataSource as DataView;
            if (dv == null) return;
            DataTable dt = dv.Table;

            if (dt != null)
            {
                Layer ly = Layer.FromObject(dt);
                if (ly != null)
                {
                    ColumnProperties cp = ly.ColumnProperties[fieldName];
                    var col = cp == null ? null : gv.Columns.ColumnByFieldName(cp.ColumnName);
                    var dtCol = dt.Columns[fieldName];

                    if (cp != null && col != null)
                    {
                        if (cp.LookupLayer != null)
                        {
                            RepositoryItemGridLookUpEdit ri = new RepositoryItemGridLookUpEdit();
                            ri.DataSource = cp.LookupLayer.Data;
                            ri.DisplayMember = cp.DisplayColumnName;
                            ri.ValueMember = cp.ValueColumnName;
                            ri.BestFitMode = BestFitMode.BestFitResizePopup;
                            ri.NullText = "";
                            // Empty input is allowed in the lookup only when the table column
                            // allows DBNull.
                            if (dtCol != null)
                                ri.AllowNullInput = !dtCol.AllowDBNull ? DefaultBoolean.False : DefaultBoolean.True;
                            // The repository item is added to the grid control's collection before
                            // it is assigned to the column.
                            gdMain.RepositoryItems.Add(ri);
                            col.ColumnEdit = ri;
                            return;
                        }
                        else if (cp.LookupList.Count > 0)
                        {
                            RepositoryItemGridLookUpEdit ri = new RepositoryItemGridLookUpEdit();
                            ri.DataSource = cp.LookupList;
                            ri.DisplayMember = "Display";
                            ri.ValueMember = "Value";
                            ri.BestFitMode = BestFitMode.BestFitResizePopup;
                            ri.NullText = "";
                            if (dtCol != null)
                                ri.AllowNullInput = !dtCol.AllowDBNull ? DefaultBoolean.False : DefaultBoolean.True;
                            gdMain.RepositoryItems.Add(ri);
                            col.ColumnEdit = ri;
                            return;
                        }
                        else
                        {
                            if (cp.Format != "")
                            {
                                if (col.ColumnType == typeof(double) || col.ColumnType == typeof(float) ||
                                     col.ColumnType == typeof(int) || col.ColumnType == typeof(long) || col.ColumnType == typeof(decimal) ||
                                     col.ColumnType == typeof(short))
                                {
                                    col.DisplayFormat.FormatType = FormatType.Numeric;
                                    col.DisplayFormat.FormatString = cp.Format;
                                }
                                else if (col.ColumnType == typeof(DateTime) || col.ColumnType == typeof(TimeSpan))
                                {
                                    col.DisplayFormat.FormatType = FormatType.DateTime;
                                    col.DisplayFormat.FormatString = cp.Format;
                                }
                            }
                            else
                            {
                                if (col.ColumnType == typeof(double) || col.ColumnType == typeof(float))
                                {
                                    col.DisplayFormat.FormatType = FormatType.Numeric;
                                    // Doubles and floats without a format use the general "G"
                                    // format, so for example 0.1 + 0.2 shows as 0.3.
                                    col.DisplayFormat.FormatString = "G";
                                }
                            }
                        }

                        if (dtCol != null)
                            col.OptionsColumn.ReadOnly = dtCol.ReadOnly;

                        col.Visible = cp.Visible;
                    }
                }
            }
        }

        /// <summary>
        /// Detail levels reuse gvMain as their view, and every such request also sets the main
        /// view's new-item row to the bottom.
        /// </summary>
        private void gvMain_MasterRowGetLevelDefaultView(object sender, MasterRowGetLevelDefaultViewEventArgs e)
        {
            gvMain.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            e.DefaultView = gvMain;
        }

        private void gvMain_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column.ColumnEdit == null)
            {
                var fieldName = e.Column.FieldName;
                GridView gv = sender as GridView;
                SetupEditorProps(fieldName, gv);
            }
        }

        /// <summary>
        /// Types whose values are summed for percentage summaries; values of any other type, such
        /// as strings or dates, are counted.
        /// </summary>
        static bool IsNumeric(Type type)
        {
            if (type == typeof(double) || type == typeof(float) || type == typeof(decimal) || type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte))
                return true;
            return false;
        }

        /// <summary>
        /// Running state of one column's percentage summary: the sum or count for the current
        /// group, whether the column is summed or counted, and the table that supplies the grand
        /// total.
        /// </summary>
        class PercValue
        {
            public double Value;
            public bool IsNumeric;
            public DataTable Dt;
        }
        /// <summary>
        /// Keyed by field name and replaced at each summary Start, so one group is accumulated at a
        /// time.
        /// </summary>
        Dictionary<string, PercValue> percentageSummaries = new Dictionary<string, PercValue>();
        /// <summary>
        /// Whole-table totals cached under keys such as "sum(Area)" or "count(Name)"; reused across
        /// groups and redraws until the layer's data reloads and clears them.
        /// </summary>
        Dictionary<string, double> tableCalcs = new Dictionary<string, double>();

        /// <summary>
        /// Computes each group's share of the whole table as a percentage. Numeric columns divide
        /// the group's sum by the table's sum; other columns divide the group's count of non-null
        /// cells by the table's count of live rows. Example: a group with Area values 20 and 30 in
        /// a table whose Area sum is 200 gives 50 / 200 * 100 = 25, shown as 25.00%.
        /// </summary>
        private void gvMain_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
        {
            GridSummaryItem item = e.Item as GridSummaryItem;
            GridView view = sender as GridView;
            // The summary's Tag holds the field name set in percSummaryMenuItem_Click; a summary
            // without a matching column is ignored.
            GridColumn column = view.Columns[item.Tag as string];
            if (column == null) return;

            if (e.SummaryProcess == CustomSummaryProcess.Start)
            {
                percentageSummaries[column.FieldName] = new PercValue()
                {
                    Value = 0.0,
                    IsNumeric = IsNumeric(column.ColumnType),
                    Dt = view.GridControl.DataSource as DataTable
                };
            }

            if (e.SummaryProcess == CustomSummaryProcess.Calculate)
            {
                PercValue pv = percentageSummaries[column.FieldName];
                DataRow dr = view.GetDataRow(e.RowHandle);
                // Null cells add nothing, to numeric sums and to counts alike.
                if (!dr.IsNull(column.FieldName))
                {
                    if (pv.IsNumeric)
                    {
                        var val = dr[column.FieldName];
                        pv.Value += Convert.ToDouble(val);
                    }
                    else
                    {
                        pv.Value++;
                    }
                }
            }

            if (e.SummaryProcess == CustomSummaryProcess.Finalize)
            {
                PercValue pv = percentageSummaries[column.FieldName];
                DataTable dt = pv.Dt;
                double total = 0.0;

                string calcKey = pv.IsNumeric ? $"sum({column.FieldName})" : $"count({column.FieldName})";

                // The table total is computed once per key and then taken from tableCalcs for
                // every later group.
                if (!tableCalcs.TryGetValue(calcKey, out total))
                {
                    if (dt != null)
                    {
                        if (pv.IsNumeric)
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                // Grand totals skip deleted and detached rows; numeric totals also
                                // skip nulls, while counts include rows whose cell is null.
                                if (dr.RowState != DataRowState.Detached && dr.RowState != DataRowState.Deleted && !dr.IsNull(column.FieldName))
                                {
                                    total += Convert.ToDouble(dr[column.FieldName]);
                                }
                            }
                        }
                        else
                        {
                            foreach (DataRow dr in dt.Rows)
                            {
                                if (dr.RowState != DataRowState.Detached && dr.RowState != DataRowState.Deleted)
                                {
                                    total++;
                                }
                            }
                        }
                    }
                    tableCalcs[calcKey] = total;
                }

                e.TotalValue = pv.Value / total * 100.0;
            }
        }

        private void gdMain_ProcessGridKey(object sender, KeyEventArgs e)
        {
            // Marking Ctrl+C as handled stops the grid's own copy, so data reaches the clipboard
            // through this control's copy commands, which check FailIfProtected.
            if (e.Control && e.KeyCode == Keys.C)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// Runs the layer's row-changed script, when there is one, with Row bound to a wrapper of
        /// the edited row (DataRowView or IRow) and Manager bound to the layer's engine.
        /// </summary>
        private void gvMain_ValidateRow(object sender, ValidateRowEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_Layer.RowChangedScript))
            {
                if (je == null)
                    je = Layer.CreateScriptEngine();
                try
                {
                    if (e.Row is DataRowView drv)
                    {
                        je.SetValue("Row", new Layer.DataRowWrapper(drv.Row));
                    }
                    else if (e.Row is IRow tr)
                    {
                        je.SetValue("Row", new Layer.TableRowWrapper(tr));
                    }
                    je.SetValue("Manager", Layer?.Engine);
                    je.Execute(_Layer.RowChangedScript);
                }
                catch (Jint.Runtime.JavaScriptException ex)
                {
                    // A JavaScript error is rethrown as a plain Exception carrying the script
                    // error's full text.
                    throw new Exception(ex.ToString());
                }

            }
        }

        private void PrintPreview_Click(object sender, EventArgs e)
        {
            if (FailIfProtected()) return;
            HandlePrintPreview();
        }

        public void HandlePrintPreview()
        {
            // Checked here as well as in the menu handler, because this method is public and can
            // be called directly.
            if (FailIfProtected()) return;
            gvMain.OptionsPrint.UsePrintStyles = true;
            gvMain.ShowRibbonPrintPreview();
        }

        private void microsoftExcelxlsxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (FailIfProtected()) return;
            ExportXls();
        }

        /// <summary>
        /// Asks for an .xlsx path and exports the view there; cancelling the dialog does nothing,
        /// and export errors are shown instead of thrown.
        /// </summary>
        public void ExportXls()
        {
            if (FailIfProtected()) return;
            var sfd = new SaveFileDialog()
            {
                Title = "Export to Excel (Xlsx)",
                DefaultExt = "xlsx",
                Filter = "Microsoft Excel files (*.xlsx)|*.xlsx"
            };
            if (sfd.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    gvMain.ExportToXlsx(sfd.FileName);
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Export failed: " + ex.Message);
                }
            }
        }

        private void flyColumns_ButtonClick(object sender, FlyoutPanelButtonClickEventArgs e)
        {
            if ((e.Button as DevExpress.XtraBars.Docking2010.IButton)?.Properties.Caption == "Close")
            {
                // CloseEditor saves any pending cell edit in the columns grid before the pane
                // hides.
                gvColumns.CloseEditor();
                HideColumnsPane();
            }
        }

        private void gvColumns_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            MarkFocusedColumn();
        }

        /// <summary>
        /// The flyout's focused row is a GridColumn of the main grid. Every other column, and every
        /// column once the flyout is closed, loses its header image, and while the flyout is open
        /// the focused column, if visible, is scrolled into view and given the bullet image.
        /// </summary>
        private void MarkFocusedColumn()
        {
            GridColumn gc = gvColumns.GetFocusedRow() as GridColumn;
            foreach (GridColumn gcit in gvMain.Columns)
            {
                if (gcit != gc || !flyColumns.Visible)
                {
                    if (gcit.Image != null)
                    {
                        gcit.Image = null;
                    }
                }
            }
            if (flyColumns.Visible && gc != null && gc.Visible)
            {
                gvMain.MakeColumnVisible(gc);
                gc.Image = Properties.Resources.BULLET;
            }
        }

        private void ucGrid_Resize(object sender, EventArgs e)
        {
            // Keeps the flyout at two thirds of the control's height with integer division, for
            // example 428 pixels gives 285; an open flyout's form is resized as well.
            flyColumns.Height = 2 * Height / 3;
            if (flyColumns.Visible)
            {
                flyColumns.FlyoutPanelState.Form.Height = 2 * Height / 3;
            }
        }

        private void gvMain_MasterRowExpanded(object sender, CustomMasterRowEventArgs e)
        {
            // Best-fits the detail view's columns each time a master row is expanded.
            var detView = gvMain.GetVisibleDetailView(e.RowHandle) as GridView;
            detView.BestFitColumns();
        }

        /// <summary>
        /// Runs the before-edit script for the focused row; the editor opens only when the script
        /// returns the JavaScript boolean true. A script error is shown and leaves the editor
        /// allowed, because Cancel is then never set.
        /// </summary>
        private void gvMain_ShowingEditor(object sender, CancelEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_Layer.RowBeforeEditScript))
            {
                if (je == null)
                    je = Layer.CreateScriptEngine();
                try
                {
                    je.SetValue("Row", new Layer.DataRowWrapper(gvMain.GetFocusedDataRow()));
                    je.SetValue("Manager", Layer?.Engine);
                    var result = je.Evaluate(_Layer.RowBeforeEditScript);
                    // Only the boolean true matches, so truthy results such as 1 or a non-empty
                    // string still cancel the edit.
                    e.Cancel = !(result == Jint.Native.JsBoolean.True);
                }
                catch (Jint.Runtime.JavaScriptException ex)
                {
                    MessageBox.Show("Script Error: " + ex.ToString());
                }

            }
        }

        /// <summary>
        /// Applies the same before-edit script to the popup edit form: a true result enables every
        /// non-button control, any other result disables them, and buttons are never touched.
        /// </summary>
        private void gvMain_ShowingPopupEditForm(object sender, ShowingPopupEditFormEventArgs e)
        {
            if (!string.IsNullOrWhiteSpace(_Layer.RowBeforeEditScript))
            {
                if (je == null)
                    je = Layer.CreateScriptEngine();
                try
                {
                    je.SetValue("Row", new Layer.DataRowWrapper(gvMain.GetFocusedDataRow()));
                    je.SetValue("Manager", Layer?.Engine);
                    var result = je.Evaluate(_Layer.RowBeforeEditScript) == Jint.Native.JsBoolean.True;
                    if (!result)
                    {
                        foreach (Control c in e.EditForm.Controls)
                        {
                            if (!(c is Button)) c.Enabled = false;
                        }
                    }
                    else
                    {
                        foreach (Control c in e.EditForm.Controls)
                        {
                            if (!(c is Button)) c.Enabled = true;
                        }
                    }

                }
                catch (Jint.Runtime.JavaScriptException ex)
                {
                    MessageBox.Show("Script Error: " + ex.ToString());
                }

            }
        }

        /// <summary>
        /// Refreshes the main grid after a value changes in the columns flyout, so the change shows
        /// at once.
        /// </summary>
        private void gvColumns_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            gvMain.RefreshData();
        }
    }
    #endregion
}
