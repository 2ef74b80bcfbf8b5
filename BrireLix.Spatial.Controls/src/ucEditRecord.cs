/*
 * Edits one record at a time from a layer's DataTable or IRowSet through a generated form of label
 * and editor pairs, with a grid of all rows and their detail rows on a second tab. Setting Layer
 * assigns Data, which rebinds the grid and builds its columns and lookup editors through
 * GridViewExpandCells; ResetEditControls then builds the form from those grid columns, so Data
 * must be in place first. The form editors and the grid share one data source, and the panel's
 * BindingContext entry for it is the currency manager that CurrentRecordIndex, Save and Cancel
 * move, commit and roll back. Row validation in the grid and in the panel runs the layer's
 * row-changed script through a Jint engine created on first use.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Data;
using System.Linq;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Columns;
using DevExpress.Utils;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;                                                                                                                                                                                            

namespace BrireLix.Spatial.Controls
{

    /// <summary>
    /// Control that provides a data grid editor interface for 2D or 3D spatial data, allowing the user to edit individual records.
    /// </summary>
    public class ucEditRecord : UserControl
    {
        
        #region Member Variables...

        /// <summary>
        /// Holds the caller's row set only while Data is an IRowSet; the grid itself sees a
        /// BindableRowSet wrapper, so column metadata such as HasScript is looked up here by
        /// case-insensitive name. Data resets it to null on every assignment.
        /// </summary>
        private IRowSet mrow_set = null;
        /// <summary>
        /// Registry key name under which SaveLayout and RestoreLayout store the grid layout; both
        /// read this one value, so a saved layout only comes back under the same key.
        /// </summary>
        private string layout = "ucEditRecord";
        private SceneManager manager;
        private Layer layer;
        /// <summary>
        /// Position in the bound data source of the record the form shows; -1 tells
        /// EnsureDataRowSelected to start a new record instead of moving to an existing one.
        /// </summary>
        private int record_index = 0;
        private ContextMenuStrip contextMenuStrip1;
        private System.ComponentModel.IContainer components;
        private ToolStripMenuItem addToolStripMenuItem;
        private DevExpress.XtraGrid.GridControl gridControlLibraries;
        private DevExpress.XtraGrid.Views.Grid.GridView gridViewLibraries;
        private TabControl tabControl1;
        private TabPage Record;
        private TabPage Records;
        /// <summary>
        /// Table layout that hosts the generated label and editor pairs; its BindingContext is the
        /// one whose currency manager positions, commits and cancels the current record, since the
        /// editors placed in it inherit that context from this parent.
        /// </summary>
        private TableLayoutPanel panel;
        /// <summary>
        /// Backing value for AddingMode; read only by EnsureDataRowSelected when choosing which tab
        /// to open.
        /// </summary>
        private bool bAdding = false;
        /// <summary>
        /// Backing delegate for the NewRow event, changed only through the event's atomic add and
        /// remove accessors and invoked from the DataTable TableNewRow handler.
        /// </summary>
        private NewRowDelegate pNewRow;
        /// <summary>
        /// Script engine created for the first row whose layer has a row-changed script, then
        /// reused for every later script run by this control.
        /// </summary>
        private Jint.Engine jsEngine = null;

        #endregion

        /// <summary>
        /// Delegate for handling a new row being added to the underlying data source.
        /// </summary>
        public delegate void NewRowDelegate(DataRow dr);

        #region Public Methods...

        /// <summary>
        /// Create a new instance of this data selection control.
        /// </summary>
        public ucEditRecord()
        {
           
            // Builds the designer-defined tabs, grid and panel; nothing is bound until Data or
            // Layer is set, so the form and grid start empty.
            InitializeComponent();
        
        }
                
        /// <summary>
        /// Gets or sets the <see cref="DataTable"/> or <see cref="IRowSet"/> into which the editor will apply changes.
        /// </summary>
        public object Data
        {
            get
            {
                // For a DataTable this is the table itself, but for an IRowSet it is the
                // BindableRowSet wrapper made in the setter, not the object that was assigned.
                return gridControlLibraries.DataSource;
            }
            set
            {

                // Cleared first so that a DataTable or null assignment never leaves an old row set
                // behind for the metadata lookups.
                mrow_set = null;

                // Detaches from the previous table before rebinding so its new-row and row-changed
                // events stop reaching this control; because the same pair is subscribed again
                // below, assigning the same table twice still leaves one subscription each.
                DataTable lDataTable = gridControlLibraries.DataSource as DataTable;
                if (lDataTable != null)
                {
                    lDataTable.TableNewRow -= LDataTable_TableNewRow;
                    lDataTable.RowChanged -= BindingContext_PositionChanged;
                }

                // Batches the column rebuild so the grid lays out and redraws once at EndUpdate.
                this.gridControlLibraries.BeginUpdate();

                // Clear the grid columns...
                this.gridViewLibraries.Columns.Clear();
               
                // Any value that is neither a DataTable nor an IRowSet, null included, takes the
                // else branch and leaves the grid unbound with no columns.
                DataTable lTable = value as DataTable;

                if (lTable != null)
                {

                    // Set the new source...
                    this.gridControlLibraries.DataSource = value;

                    // Row-changed events reuse the position handler, so after any row change the
                    // grid's visibility is brought back in line with whether the current record
                    // has detail rows.
                    lTable.TableNewRow += LDataTable_TableNewRow;
                    lTable.RowChanged += BindingContext_PositionChanged;

                    // Use checked list filter popups...
                    foreach (GridColumn lGCol in this.gridViewLibraries.Columns)
                        lGCol.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;

                    // Walks the table's columns to make auto-number fields read-only, add grid
                    // columns the grid does not yet have, hide geometry and attach lookups; the
                    // checked-list filter loop above only reached columns present before this
                    // walk.
                    foreach (DataColumn lColumn in lTable.Columns)
                    {

                        // Disable editing of auto-number fields etc.
                        if (lColumn.AutoIncrement == true)
                        {
                            // Auto-increment values are generated by the table, so the grid cell
                            // is made both read-only and not editable.
                            GridColumn lGCol = this.gridViewLibraries.Columns.ColumnByFieldName(lColumn.ColumnName);
                            if (lGCol != null)
                            {
                                lGCol.OptionsColumn.ReadOnly = true;
                                lGCol.OptionsColumn.AllowEdit = false;
                            }
                        }

                        GridColumn lCol = this.gridViewLibraries.Columns.ColumnByFieldName(lColumn.ColumnName);
                        if (lCol == null)
                        {
                            
                            // Field does not have a column added to the grid yet, so add it...
                            lCol = this.gridViewLibraries.Columns.AddField(lColumn.ColumnName);
                            // Columns added here are shown by default; the geometry test and
                            // GridViewExpandCells below may still change that.
                            lCol.Visible = true;
                        }

                        // Geometry values are hidden in the grid; IsFieldVisible also keeps them
                        // out of the form.
                        if ( lColumn.DataType == typeof(Geometry) )
                        {
                            lCol.Visible = false;           // Don't allow display of geometry values...
                        }

                        // Runs after the visibility choice above; for a column without a lookup it
                        // assigns Visible from the layer's column properties, so that setting is
                        // the one that finally applies.
                        GridViewExpandCells(lColumn.ColumnName, this.gridViewLibraries);

                    }
                
                }
                else
                {                    

                    // Unbound first so the grid drops the old source before a row set wrapper, if
                    // any, is attached.
                    this.gridControlLibraries.DataSource = null;

                    IRowSet lRowSet = value as IRowSet;
                    if (lRowSet != null)
                    {
                        
                        mrow_set = lRowSet;
                        
                        // NewRow is never raised for this kind of source, as no TableNewRow
                        // subscription is made on this path.
                        this.gridControlLibraries.DataSource = new BindableRowSet(lRowSet);

                        // Use checked list filter popups...
                        foreach (GridColumn lGCol in this.gridViewLibraries.Columns)
                        {
                            lGCol.OptionsFilter.FilterPopupMode = DevExpress.XtraGrid.Columns.FilterPopupMode.CheckedList;
                        }

                        // Same column pass as for a DataTable but without the auto-increment step;
                        // read-only state for these columns comes from HasScript in
                        // GridViewExpandCells.
                        foreach (IColumn lColumn in lRowSet.Table.Columns)
                        {

                            GridColumn lCol = this.gridViewLibraries.Columns.ColumnByFieldName(lColumn.Name);
                            if (lCol == null)
                            {
                                // Field does not have a column added to the grid yet, so add it...
                                lCol =  this.gridViewLibraries.Columns.AddField(lColumn.Name);
                                lCol.Visible = true;
                            }

                            if (lColumn.Type == typeof(Geometry))
                            {
                                lCol.Visible = false;           // Don't allow display of geometry values...
                            }
                        
                            GridViewExpandCells(lColumn.Name, this.gridViewLibraries);

                        }

                    
                    }
                    
                }

                // Ends the batch begun above so the grid lays out the new columns.
                this.gridControlLibraries.EndUpdate();

            }
        
        }

        /// <summary>
        /// Clean up resources used by this control.
        /// </summary>
        public void Cleanup()
        {
            // Pending edits are discarded while the source is still bound, since Cancel works
            // through the binding manager of the current DataSource.
            Cancel();

            // Assigning null unhooks the table events, clears the grid columns and leaves the grid
            // unbound, through the same setter path used for rebinding.
            Data = null;

            DataTable lDataTable = gridControlLibraries.DataSource as DataTable;
            if (lDataTable != null)
            {
                lDataTable.TableNewRow -= LDataTable_TableNewRow;
                lDataTable.RowChanged -= BindingContext_PositionChanged;
            }

        }

        /// <summary>
        /// Hooked to DataTable.RowChanged; after each row change it reads the form's current
        /// position, expands that row in the grid, and shows the grid only when the row has detail
        /// rows, leaving a plain row to the form editors.
        /// </summary>
        private void BindingContext_PositionChanged(object sender, DataRowChangeEventArgs e)
        {
            
            // Returns early while the control has no binding context or after the source is
            // cleared, since looking up the currency manager needs both.
            if (panel.BindingContext == null || gridControlLibraries.DataSource == null)
            {
                return;
            }

            BindingManagerBase lBind = panel.BindingContext[gridControlLibraries.DataSource];
            if (lBind != null)
            {
                // Binding positions index the data source, so GetRowHandle converts them to grid
                // row handles; position 3, for example, maps to the handle of the fourth source
                // row.
                int lPosition = lBind.Position;

                gridViewLibraries.ExpandMasterRow(gridViewLibraries.GetRowHandle(lPosition));
                if (gridViewLibraries.IsMasterRow(gridViewLibraries.GetRowHandle(lPosition)) == true)
                {
                    // True means this row is a master row with detail data rows...
                    gridControlLibraries.Visible = true;
                }
                else
                {
                    // False means this data row is a regular data row to edit...
                    gridControlLibraries.Visible = false;
                }

            }
                
        }


        #region Manager member property...

        /// <summary>
        /// Gets or sets the scene manager with which this control will interact.
        /// </summary>
        public SceneManager Manager
        {
            get { return manager; }
            set { manager = value; }
        }

        #endregion

        #region Layer member property...

        /// <summary>
        /// Gets or sets the <see cref="BrireLix.Spatial.VU.Layer"/> which this editor shows.
        /// </summary>
        public Layer Layer
        {
            get { return layer; }
            set 
            {

                // Stored before Data is assigned because the form build and the visibility and
                // editability checks all read this.layer.
                layer = value;

                if (value != null)
                {

                    // Rebinding first rebuilds the grid columns, which ResetEditControls at the
                    // end of this setter uses to lay out the form.
                    Data = layer.Data;

                    // Grid cells accept edits only when the layer allows graphic editing and its
                    // data is writable; either one failing makes the whole view read-only.
                    this.gridViewLibraries.OptionsBehavior.Editable = layer.AllowGraphicEditing && !layer.IsDataReadOnly;

                    if (layer.AllowGraphicEditing)
                    {

                        // With graphic editing on, the grid shows its new-item row at the bottom
                        // only when the layer's Display flag is false; a displayed layer gets no
                        // new-item row.
                        if (layer.Display)
                        {
                            this.gridViewLibraries.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
                        }
                        else
                        {
                            this.gridViewLibraries.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
                        }

                    }
                    else
                        this.gridViewLibraries.OptionsView.NewItemRowPosition = NewItemRowPosition.None;

                }
                else
                    Data = null;

                // Runs for a null layer as well, which then removes every editor control and
                // leaves the panel empty.
                ResetEditControls();

            }
        }

        #endregion

        #region CurrentRecordIndex member property...

        /// <summary>
        /// Gets or sets the currently selected record index.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int CurrentRecordIndex
        {
            get { return record_index; }
            set 
            { 
                
                // Setting the index immediately moves the form to that record; -1 starts a new
                // record instead.
                record_index = value;
                
                EnsureDataRowSelected();
                
            }
        }

        #endregion

        /// <summary>
        /// Moves the shared currency manager to record_index so the form editors show that record,
        /// or, for -1, cancels any pending edit and appends a new row; it then picks the tab. The
        /// grid is shown only when the chosen row is a master row with detail rows, since a plain
        /// row is edited through the form.
        /// </summary>
        private void EnsureDataRowSelected()
        {

            if (gridControlLibraries.DataSource != null)
            {

                if (record_index != -1)
                {

                    // Position on the panel's binding manager drives every bound form editor at
                    // once.
                    panel.BindingContext[gridControlLibraries.DataSource].Position = record_index;
                    gridViewLibraries.ExpandMasterRow(gridViewLibraries.GetRowHandle(record_index));

                    // Only show master grid if the master row is expanded...
                    if (gridViewLibraries.IsMasterRow(gridViewLibraries.GetRowHandle(record_index)) == true)
                    {
                        // True means this row is a master row with detail data rows...
                        gridControlLibraries.Visible = true;
                    }
                    else
                    {
                        // False means this data row is a regular data row to edit...
                        gridControlLibraries.Visible = false;
                    }

                }
                else
                {

                    // We have no rows so add a new one manually...
                    panel.BindingContext[gridControlLibraries.DataSource].CancelCurrentEdit();              // Cancel pending changes...

                    // AddNew starts a new row that stays pending until EndCurrentEdit commits it
                    // or CancelCurrentEdit discards it.
                    panel.BindingContext[gridControlLibraries.DataSource].AddNew();
                    // With no editable fields nothing could be typed into the new row, so it is
                    // committed at once.
                    if (GetNumberOfEditableFields() == 0)
                        panel.BindingContext[gridControlLibraries.DataSource].EndCurrentEdit();             // No editable fields so end edit...

                    // A freshly added row has no detail rows yet, so the grid stays hidden.
                    gridControlLibraries.Visible = false;

                }

            }

            // Example: a layer whose visible columns are all read-only gives zero editable fields,
            // so in adding mode the Records tab opens for entering child rows; every other case
            // opens the Record form tab.
            if (this.GetNumberOfEditableFields() == 0 && AddingMode == true)
                tabControl1.SelectedTab = Records;                // Have no editable columns, so always show child table rows...
            else
                tabControl1.SelectedTab = Record;        // User has editable columns, so select editor as first tab...

        }

        /// <summary>
        /// Refresh the data source to re-load its data from the source connection.
        /// </summary>
        public void RefreshData()
        {

            // Makes the grid re-read its bound object; it does not rebind, rebuild columns or
            // rebuild the form editors.
            gridControlLibraries.RefreshDataSource();
        
        }

        /// <summary>
        /// Restore the previously saved control layout.
        /// </summary>
        public void RestoreLayout()
        {

            this.gridViewLibraries.RestoreLayoutFromRegistry(layout);                                       // Re-store the grid table layout state...
            this.gridViewLibraries.ClearColumnsFilter();                                                    // Remove any leftover filtering settings from last session...

        }
        
        /// <summary>
        /// Save the current control layout so it can be restored later.
        /// </summary>
        public void SaveLayout()
        {
           
            this.gridViewLibraries.SaveLayoutToRegistry(layout);                                            // Save grid table layout state...

        }
        
        /// <summary>
        /// Forwards each row created by the bound table's NewRow to NewRow subscribers; it fires
        /// when the row is created, before it is added to the table.
        /// </summary>
        private void LDataTable_TableNewRow(object sender, DataTableNewRowEventArgs e)
        {

            if (pNewRow != null)
                pNewRow(e.Row);

        }

        private void gridView1_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {

        }

        /// <summary>
        /// Event that gets raised when a new row is added to the underlying data source.  This event is not raised if editing a
        /// data source of type <see cref="IRowSet"/>.
        /// </summary>
        public event NewRowDelegate NewRow
        {
            // Combines the handler into a new delegate and publishes it only if pNewRow still
            // holds the value read; if another thread changed it meanwhile, the compare fails and
            // the loop retries with the fresh value.
            add
            {

                NewRowDelegate lHandler;
                NewRowDelegate lHandler2;

                do
                {
                    lHandler = pNewRow;
                    lHandler2 = (NewRowDelegate)System.Delegate.Combine(lHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref pNewRow, lHandler2, lHandler) != lHandler);

            }
            // Mirror of add: removes the handler and retries until the swap succeeds against an
            // unchanged pNewRow; removing a handler that was never added leaves the delegate as it
            // was.
            remove
            {

                NewRowDelegate lHandler;
                NewRowDelegate lHandler2;

                do
                {
                    lHandler = pNewRow;
                    lHandler2 = (NewRowDelegate)System.Delegate.Remove(lHandler, value);
                } while (System.Threading.Interlocked.CompareExchange(ref pNewRow, lHandler2, lHandler) != lHandler);

            }
        }

        /// <summary>
        /// Turns a field name into a label: underscores and dots become spaces, the first letter
        /// and each letter after a space are upper-cased, all others lower-cased. ROAD_NAME becomes
        /// Road Name and parcel.id becomes Parcel Id; captions pass through too, so GIS Code
        /// becomes Gis Code.
        /// </summary>
        private string GetFriendlyName(string FieldName)
        {

            System.Text.StringBuilder lStr = new System.Text.StringBuilder(FieldName);

            for (int i = 0; i < lStr.Length; i++)
            {

                // The new space then goes through the case step below, where Char.ToLower leaves
                // it a space, and the next letter sees it as the start of a word.
                if (lStr[i] == '_' || lStr[i] == '.')
                    lStr[i] = ' ';              // Remove underscores and dots...

                if (i > 0)
                {
                    if (lStr[i - 1] == ' ')
                        lStr[i] = Char.ToUpper(lStr[i]);    // Upper case the first letter of each word...
                    else
                        lStr[i] = Char.ToLower(lStr[i]);    // Lower case the rest of a word...
                }
                else
                    lStr[i] = Char.ToUpper(lStr[i]);        // First letter of string always upper...

            }

            return lStr.ToString();
        
        }

        /// <summary>
        /// Check if a column is considered to be editable.
        /// </summary>
        private bool ColumnIsEditable(GridColumn Column)
        {

            // A column must pass every visibility rule first, so hidden, unbound, geometry and
            // binary columns are never counted as editable.
            if (IsFieldVisible(Column) == false)
                return false;

            ColumnProperties lColumnProperties = layer.ColumnProperties[Column.FieldName];

            // The grid's own source decides the test: a DataTable is checked for read-only
            // columns, while any other source falls back to the row set, where a scripted column
            // is not editable.
            DataTable lColumnTable = Column.View.GridControl.DataSource as DataTable;
            if (lColumnTable != null)
            {

                if (lColumnTable.Columns[Column.FieldName].ReadOnly == true)
                    return false;

            }
            else
            {

                if (mrow_set != null)
                {

                    IColumn lColumn = (from x in mrow_set.Table.Columns
                                       where string.Compare(x.Name, Column.FieldName, true) == 0
                                       select x).FirstOrDefault();

                    // A name with no match in the row set gives null here and the column counts as
                    // editable.
                    if (lColumn?.HasScript ?? false)
                        return false;
                }
                
            }

            return true;

        }

        /// <summary>
        /// Check if a column is considered to be visible for display purposes.
        /// </summary>
        private bool IsFieldVisible(GridColumn Column)
        {

            // Unbound columns hold no record values the form could bind to.
            if (Column.UnboundType != DevExpress.Data.UnboundColumnType.Bound)
                return false;               // No display of unbound columns...

            // Binary and geometry values have no form editor, so they never get a label and editor
            // pair.
            if (Column.ColumnType == typeof(Geometry) || Column.ColumnType == typeof(byte[]))
                return false;               // Don't display geometry columns...

            ColumnProperties lColumnProperties = layer.ColumnProperties[Column.FieldName];

            DataTable lColumnTable = Column.View.GridControl.DataSource as DataTable;
            if (lColumnTable != null)
            {

                // Auto-increment columns are hidden from the form only when the layer has
                // properties for the column; without a properties entry this test passes.
                if (lColumnProperties != null && (lColumnProperties.Visible == false || lColumnTable.Columns[Column.FieldName].AutoIncrement == true))
                    return false;                                // Column should not be visible, or has auto increments so not display...

            }
            else
            {

                if (mrow_set != null)
                {

                    IColumn lColumn = (from x in mrow_set.Table.Columns
                                       where string.Compare(x.Name, Column.FieldName, true) == 0
                                       select x).FirstOrDefault();

                    if (lColumn.HasScript)
                        return false;                               // This column is virtual so no display...

                    // Column properties hide a row set column only when an entry exists and is
                    // marked invisible; a missing entry leaves it visible.
                    if (lColumnProperties != null && lColumnProperties.Visible == false)
                        return false;

                }

            }

            return true;

        }

        /// <summary>
        /// Get the total count of fields that are considered to be displayable on this form.
        /// </summary>
        private int GetNumberOfVisibleFields()
        {

            int lCount = 0;

            // Counts over the top-level grid columns, so the result follows whatever the Data
            // setter and GridViewExpandCells produced; ResetEditControls uses it to size the panel
            // rows.
            foreach (GridColumn lCol in this.gridViewLibraries.Columns)
            {

                if (IsFieldVisible(lCol) == true)
                    lCount++;

            }

            return lCount;

        }

        /// <summary>
        /// Get the total count of fields that are considered to be editable on this form.
        /// </summary>
        private int GetNumberOfEditableFields()
        {

            int lCount = 0;
            
            // Example: five visible columns of which two are read-only in the DataTable give
            // three.
            foreach (GridColumn lCol in this.gridViewLibraries.Columns)
            {

                if (ColumnIsEditable(lCol) == true)
                    lCount++;

            }

            return lCount;
        }

        /// <summary>
        /// Rebuilds the form from scratch: removes and disposes the old editors, then lays out one
        /// label and one editor per visible grid column, EditorColumns pairs to a row, each editor
        /// bound to the current record of the grid's data source.
        /// </summary>
        private void ResetEditControls()
        {

            System.Windows.Forms.TableLayoutPanel p = panel;

            try
            {

                // Counted before the old controls go, as it only reads grid columns and the layer.
                int lFieldCount = GetNumberOfVisibleFields();        // Total number of visible fields...

                // Hidden and with layout suspended while controls are replaced, so the panel does
                // not redraw per control; the finally block restores both.
                p.Visible = false;
                p.SuspendLayout();

                // Bindings are cleared before disposal so the old editors stop pushing values into
                // the current record.
                foreach (Control c in p.Controls)
                    c.DataBindings.Clear();               // Detach from control...

                // The controls are copied out first so they can still be disposed after Clear has
                // emptied the panel's collection.
                Control[] lOldControls = p.Controls.Cast<Control>().ToArray();
                p.Controls.Clear();
                foreach (Control c in lOldControls)
                    c.Dispose();
                // Designer row and column styles are dropped so only the styles added below apply.
                p.RowStyles.Clear();
                p.ColumnStyles.Clear();

                if (layer != null)
                {

                    // Each field takes two cells, a label and an editor, so EditorColumns 3 gives
                    // six panel columns.
                    p.ColumnCount = 2 * layer.EditorColumns;                            // # of controls per row...
                    // One row per EditorColumns fields, rounded up, plus one spare row; seven
                    // fields at three per row give ceil(7/3) = 3 rows plus 1, so 4.
                    p.RowCount = ((int)Math.Ceiling((double)lFieldCount / (double)layer.EditorColumns)) + 1;     // # of rows in table layout panel...

                    for (int i = 0; i < layer.EditorColumns; i++)
                    {
                        // Labels size to their text, and each editor column takes a 70 percent
                        // share of the remaining width.
                        p.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                        p.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 70));
                    }


                    p.Padding = new Padding(6);         // Space around edges and each column...

                    int lRow = 0;
                    int lColumn = 0;

                    // Read from the layer rather than the grid; for a row set layer this is null
                    // and the row set branch below sets read-only state instead.
                    DataTable lTable = layer.Data as DataTable;

                    // Add a label and an editor control for each column to be displayed...
                    foreach (GridColumn lCol in this.gridViewLibraries.Columns)
                    {

                        // Only visible columns advance the cell position, so hidden columns leave
                        // no gaps in the form.
                        if (IsFieldVisible(lCol) == true)
                        {

                            ColumnProperties lColumnProperties = layer.ColumnProperties[lCol.FieldName];

                            // The caption is preferred over the field name when set, and either
                            // passes through GetFriendlyName with a trailing colon.
                            System.Windows.Forms.Label lLabel = new System.Windows.Forms.Label() { Text = GetFriendlyName((lCol.Caption != String.Empty) ? lCol.Caption : lCol.FieldName) + ":", Dock = DockStyle.Fill, AutoSize = true, TextAlign = System.Drawing.ContentAlignment.MiddleLeft };

                            p.Controls.Add(lLabel);
                            p.SetCellPosition(lLabel, new TableLayoutPanelCellPosition(lColumn * 2, lRow));

                            // A column without a real column editor gets a label only, yet still
                            // uses up its editor cell, which stays empty.
                            if (lCol.RealColumnEdit != null)
                            {

                                // A standalone editor is created from the column's repository item
                                // and given its settings, so lookups set on the grid column also
                                // appear in the form.
                                DevExpress.XtraEditors.BaseEdit lEditor = lCol.RealColumnEdit.CreateEditor();       // Make a new editor control...
                                lEditor.Properties.Assign(lCol.RealColumnEdit);
                                // Binding to the same source object as the grid makes the editor
                                // follow the panel's currency manager; the bound member is the
                                // column properties name rather than the grid field name.
                                lEditor.DataBindings.Add("EditValue", gridControlLibraries.DataSource, lColumnProperties.ColumnName);              // Bind to underlying record...
                                
                                if (lTable != null)
                                {
                                    // With graphic editing off the whole form is read-only,
                                    // matching the grid's Editable setting in the Layer setter.
                                    lEditor.Properties.ReadOnly = lTable.Columns[lCol.FieldName].ReadOnly || layer.AllowGraphicEditing == false; // If not allowed graphic editing then block attribute editing...
                                    // Contains guards this lookup because it indexes the table by
                                    // the properties name rather than the grid field name.
                                    if (lTable.Columns.Contains(lColumnProperties.ColumnName) && lTable.Columns[lColumnProperties.ColumnName].AutoIncrement == true)
                                        lEditor.Properties.ReadOnly = true;                                                         // Block editing of auto increments...
                                }
                                else
                                {

                                    if (mrow_set != null)
                                    {

                                        IColumn lRowSetColumn = (from x in mrow_set.Table.Columns
                                                                 where string.Compare(x.Name, lCol.FieldName, true) == 0
                                                                 select x).FirstOrDefault();

                                        // Row set columns are read-only exactly when scripted;
                                        // this path has no graphic-editing check.
                                        lEditor.Properties.ReadOnly = lRowSetColumn.HasScript;                                      // Block virtual/calculated columns being edited...

                                    }

                                }


                                // Do formatting for editor string components...
                                lEditor.Properties.AutoHeight = true;
                                lEditor.Dock = DockStyle.Fill;

                                // A layer format applies to numeric types as a numeric pattern and
                                // to DateTime and TimeSpan as a date pattern; other types ignore
                                // it. Without a format, doubles and floats show four decimals, so
                                // 3.14159 displays as 3.1416, and dates use the general pattern g,
                                // short date plus short time; integers keep their default.
                                if (lColumnProperties.Format != String.Empty)
                                {
                                    if (lCol.ColumnType == typeof(double) || lCol.ColumnType == typeof(float) || lCol.ColumnType == typeof(int) || lCol.ColumnType == typeof(long) || lCol.ColumnType == typeof(decimal) || lCol.ColumnType == typeof(Int16))
                                    {
                                        lEditor.Properties.DisplayFormat.FormatType = FormatType.Numeric;
                                        lEditor.Properties.DisplayFormat.FormatString = lColumnProperties.Format;
                                    }
                                    else
                                    {
                                        if (lCol.ColumnType == typeof(DateTime) || lCol.ColumnType == typeof(TimeSpan))
                                        {
                                            lEditor.Properties.DisplayFormat.FormatType = FormatType.DateTime;
                                            lEditor.Properties.DisplayFormat.FormatString = lColumnProperties.Format;
                                        }

                                    }

                                }
                                else if (lCol.ColumnType == typeof(double) || lCol.ColumnType == typeof(float))
                                {
                                    lEditor.Properties.DisplayFormat.FormatType = FormatType.Numeric;
                                    lEditor.Properties.DisplayFormat.FormatString = "n4";
                                }
                                else if (lCol.ColumnType == typeof(DateTime) || lCol.ColumnType == typeof(TimeSpan))
                                {
                                    lEditor.Properties.DisplayFormat.FormatType = FormatType.DateTime;
                                    lEditor.Properties.DisplayFormat.FormatString = "g";
                                }


                                // The editor sits in the odd panel column right of its label; with
                                // EditorColumns 2 the third field's label lands at (0, 1) and its
                                // editor at (1, 1).
                                p.Controls.Add(lEditor);
                                p.SetCellPosition(lEditor, new TableLayoutPanelCellPosition((lColumn * 2) + 1, lRow));

                            }

                            // Example with EditorColumns 2: fields go to pair columns 0 and 1,
                            // then wrap to 0 on the next row.
                            lColumn++;

                            if (lColumn == layer.EditorColumns)
                            {
                                lColumn = 0;
                                lRow++;
                            }

                        }

                    }

                }


            }
            finally
            {

                // Runs even after an exception, so the panel is never left hidden, disabled or
                // with layout suspended.
                p.ResumeLayout();
                p.Visible = true;
                p.Enabled = true;

            }

        }
        
        /// <summary>
        /// If true, then the editor is in the mode for adding a new row.
        /// </summary>
        public bool AddingMode
        {
            get { return bAdding; }
            set { bAdding = value; }
        }
        
        /// <summary>
        /// Save the current row.
        /// </summary>
        public bool Save()
        {

            // Without a bound source there is nothing to commit and the result is false.
            if (gridControlLibraries.DataSource != null)
            {
                
                // Only a current item that is a DataRowView, as for a DataTable source, is checked for being new.
                DataRowView lDataRow = panel.BindingContext[gridControlLibraries.DataSource].Current as DataRowView;
                if (lDataRow != null && lDataRow.IsNew)
                {

                    // Save new row...
                    panel.BindingContext[gridControlLibraries.DataSource].EndCurrentEdit();
                    // The index is re-read from the binding manager after the commit, and the
                    // setter re-selects that row and resets the tab.
                    this.CurrentRecordIndex = panel.BindingContext[gridControlLibraries.DataSource].Position;           // Set to current added row.

                    // Returns true only in this case, a newly saved row that has detail rows; a
                    // plain new row or an edited existing row returns false.
                    if (gridViewLibraries.IsMasterRow(gridViewLibraries.GetRowHandle(record_index)) == true)
                    {

                        // If new record has detail rows then set selected tab for the user to start adding sub-records...
                        tabControl1.SelectedTab = Records;
                        return true;

                    }

                }
                else
                {

                    // Save current...
                    panel.BindingContext[gridControlLibraries.DataSource].EndCurrentEdit();                                // Update the currently edit row/save changes...

                }

            }

            return false;

        }
        
        /// <summary>
        /// Cancel any changed applied to the current row.
        /// </summary>
        public void Cancel()
        {

            // Rolls back only the pending edit of the current record, including a row started by
            // AddNew, which is then discarded.
            if (gridControlLibraries.DataSource != null)
                panel.BindingContext[gridControlLibraries.DataSource].CancelCurrentEdit();        // Cancel pending changes...

        }


        /// <summary>
        /// Deletes the focused row of whichever grid view has focus, which may be a detail view,
        /// after the user confirms with Yes; No and Cancel both leave the row.
        /// </summary>
        private void delete_click(object sender, EventArgs e)
        {

            // Returns null when the focused row is not backed by a DataRow, as with a row set
            // source, so nothing is deleted then.
            DataRow lRow = (gridControlLibraries.FocusedView as GridView).GetFocusedDataRow();     // Get first selected row...
            if (lRow != null)
            {

                if (MessageBox.Show("Are you sure you wish to delete this record?", "Delete Confirmation", MessageBoxButtons.YesNoCancel) != DialogResult.Yes)
                    return;

                // A row added since the last AcceptChanges is removed at once; an existing row is
                // only marked Deleted in its table.
                lRow.Delete();                                              // Delete current row...

            }

        }

        /// <summary>
        /// Fires when a detail view is created for an expanded master row; its columns then get the
        /// same lookups and formats as the main view through GridViewExpandCells.
        /// </summary>
        private void gridView1_ViewRegistered(object sender, DevExpress.XtraGrid.ViewOperationEventArgs e)
        {

            // Only detail views bound through a DataView are handled; other sources are left as
            // they are.
            DataTable lDataTable = (e.View.DataSource as System.Data.DataView)?.Table;

            // View has been registered...
            if (lDataTable != null)
            {

                foreach (DataColumn lColumn in lDataTable.Columns)
                    GridViewExpandCells(lColumn.ColumnName, e.View as GridView);

            }

        }

        private void gridViewI1_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {
            DataRow lRow = e.Row as DataRow;
            if (lRow != null)
            {
                // Runs the layer's row-change script before the grid accepts the row; a script
                // error marks the row invalid with its message.
                try
                {
                    UpdateRow(lRow);
                }
                catch (Exception ex)
                {
                    // Marking the row invalid keeps it in edit in the grid, which shows ErrorText
                    // to the user.
                    e.Valid = false;
                    e.ErrorText = ex.Message;
                }
            }
        }


        /// <summary>
        /// Finds the layer for the row through Layer.FromObject and, if it has a non-blank
        /// row-changed script, runs it with the row exposed as row and the layer's engine as
        /// engine.
        /// </summary>
        private void UpdateRow(DataRow row)
        {
            Layer lLayer = Layer.FromObject(row);
            if(!string.IsNullOrWhiteSpace(lLayer?.RowChangedScript))
            {
                // Created once and kept, so global values a script leaves behind remain for the
                // next run.
                if (jsEngine == null)
                    jsEngine = Layer.CreateScriptEngine();

                try
                {
                    // Globals are set before every run so each execution sees the current row, not
                    // one from an earlier call.
                    jsEngine.SetValue<Layer.DataRowWrapper>("row", new Layer.DataRowWrapper(row));
                    jsEngine.SetValue<SceneManager>("engine", lLayer?.Engine);

                    jsEngine.Execute(lLayer.RowChangedScript);
                }
                catch (Jint.Runtime.JavaScriptException ex)
                {

                    // Script errors are rethrown as a plain Exception whose message is the full
                    // exception text, which both validation handlers show to the user; other
                    // exceptions pass through unchanged.
                    throw new Exception(ex.ToString());

                }
            }
        }

        /// <summary>
        /// Runs the row-changed script on the form's current row when focus leaves the panel; a
        /// failing script shows its message and cancels, so focus stays in the form. Only
        /// DataRowView items yield a row, so row set sources are not scripted here.
        /// </summary>
        private void panel_Validating(object sender, CancelEventArgs e)
        {
            BindingManagerBase lBindingManagaer = panel.BindingContext[gridControlLibraries.DataSource];
            if (lBindingManagaer != null)
            {
                DataRow lrow = (lBindingManagaer.Current as DataRowView)?.Row;
                if (lrow != null)
                {
                    try
                    {
                        UpdateRow(lrow);
                    }
                    catch (Exception ex)
                    {
                        MessageBox.Show(ex.Message);
                        e.Cancel = true;
                    }
                }
               
            }
        }

        /// <summary>
        /// Sizes the columns of the detail view just opened under the expanded row to fit their
        /// content.
        /// </summary>
        private void gridViewLibraries_MasterRowExpanded(object sender, CustomMasterRowEventArgs e)
        {
            GridView lView = gridViewLibraries.GetVisibleDetailView(e.RowHandle) as GridView;
            lView.BestFitColumns();
        }

       
        #endregion

        #region Dispose(bool disposing)

        ///<summary>
        ///Clean up any resources being used.
        ///</summary>
        protected override void Dispose(bool disposing)
        {
            // The components container owns the context menu, so disposing it frees that too; the
            // grid and tabs are child controls and go with base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            gridControlLibraries = new DevExpress.XtraGrid.GridControl();
            contextMenuStrip1 = new ContextMenuStrip(components);
            addToolStripMenuItem = new ToolStripMenuItem();
            gridViewLibraries = new DevExpress.XtraGrid.Views.Grid.GridView();
            tabControl1 = new TabControl();
            Record = new TabPage();
            panel = new TableLayoutPanel();
            Records = new TabPage();
            ((System.ComponentModel.ISupportInitialize)gridControlLibraries).BeginInit();
            contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)gridViewLibraries).BeginInit();
            tabControl1.SuspendLayout();
            Record.SuspendLayout();
            Records.SuspendLayout();
            this.SuspendLayout();
            // 
            // gridControlLibraries
            // 
            gridControlLibraries.ContextMenuStrip = contextMenuStrip1;
            gridControlLibraries.Cursor = Cursors.Default;
            gridControlLibraries.Dock = DockStyle.Fill;
            // 
            // gridControlLibraries.EmbeddedNavigator
            // 
            gridControlLibraries.EmbeddedNavigator.Margin = new Padding(6, 6, 6, 6);
            gridControlLibraries.Location = new System.Drawing.Point(6, 6);
            gridControlLibraries.MainView = gridViewLibraries;
            gridControlLibraries.Margin = new Padding(6, 6, 6, 6);
            gridControlLibraries.Name = "gridControlLibraries";
            gridControlLibraries.Size = new System.Drawing.Size(1210, 674);
            gridControlLibraries.TabIndex = 1;
            gridControlLibraries.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] { gridViewLibraries });
            gridControlLibraries.ViewRegistered += gridView1_ViewRegistered;
            // 
            // contextMenuStrip1
            // 
            contextMenuStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            contextMenuStrip1.Items.AddRange(new ToolStripItem[] { addToolStripMenuItem });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new System.Drawing.Size(177, 42);
            // 
            // addToolStripMenuItem
            // 
            addToolStripMenuItem.Image = (System.Drawing.Image)ImageResources.GetBitmap183();
            addToolStripMenuItem.Name = "addToolStripMenuItem";
            addToolStripMenuItem.Size = new System.Drawing.Size(176, 38);
            addToolStripMenuItem.Text = "Delete";
            addToolStripMenuItem.Click += delete_click;
            // 
            // gridViewLibraries
            // 
            gridViewLibraries.Appearance.EvenRow.BackColor = System.Drawing.Color.FromArgb(255, 255, 192);
            gridViewLibraries.Appearance.EvenRow.Options.UseBackColor = true;
            gridViewLibraries.GridControl = gridControlLibraries;
            gridViewLibraries.Name = "gridViewLibraries";
            gridViewLibraries.OptionsBehavior.AllowIncrementalSearch = true;
            gridViewLibraries.OptionsBehavior.AllowPixelScrolling = DefaultBoolean.False;
            gridViewLibraries.OptionsBehavior.Editable = false;
            gridViewLibraries.OptionsBehavior.EditingMode = DevExpress.XtraGrid.Views.Grid.GridEditingMode.Inplace;
            gridViewLibraries.OptionsCustomization.AllowColumnMoving = false;
            gridViewLibraries.OptionsCustomization.AllowFilter = false;
            gridViewLibraries.OptionsCustomization.AllowGroup = false;
            gridViewLibraries.OptionsCustomization.AllowQuickHideColumns = false;
            gridViewLibraries.OptionsCustomization.AllowSort = false;
            gridViewLibraries.OptionsDetail.AllowExpandEmptyDetails = true;
            gridViewLibraries.OptionsDetail.AllowOnlyOneMasterRowExpanded = true;
            gridViewLibraries.OptionsDetail.AutoZoomDetail = true;
            gridViewLibraries.OptionsDetail.EnableDetailToolTip = true;
            gridViewLibraries.OptionsFilter.AllowColumnMRUFilterList = false;
            gridViewLibraries.OptionsFilter.AllowFilterEditor = false;
            gridViewLibraries.OptionsFilter.AllowFilterIncrementalSearch = false;
            gridViewLibraries.OptionsFilter.AllowMRUFilterList = false;
            gridViewLibraries.OptionsFilter.AllowMultiSelectInCheckedFilterPopup = false;
            gridViewLibraries.OptionsFilter.ShowAllTableValuesInCheckedFilterPopup = false;
            gridViewLibraries.OptionsFilter.UseNewCustomFilterDialog = true;
            gridViewLibraries.OptionsFind.AllowFindPanel = false;
            gridViewLibraries.OptionsFind.FindMode = DevExpress.XtraEditors.FindMode.Always;
            gridViewLibraries.OptionsMenu.EnableColumnMenu = false;
            gridViewLibraries.OptionsMenu.EnableFooterMenu = false;
            gridViewLibraries.OptionsMenu.EnableGroupPanelMenu = false;
            gridViewLibraries.OptionsMenu.ShowGroupSummaryEditorItem = true;
            gridViewLibraries.OptionsView.ColumnAutoWidth = false;
            gridViewLibraries.OptionsView.EnableAppearanceEvenRow = true;
            gridViewLibraries.OptionsView.EnableAppearanceOddRow = true;
            gridViewLibraries.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleIfExpanded;
            gridViewLibraries.OptionsView.ShowGroupPanel = false;
            gridViewLibraries.MasterRowExpanded += gridViewLibraries_MasterRowExpanded;
            gridViewLibraries.MasterRowGetLevelDefaultView += GridViewExpanded;
            gridViewLibraries.CustomRowCellEdit += GridViewExpanded;
            gridViewLibraries.CustomRowCellEditForEditing += GridViewEditing;
            gridViewLibraries.CellValueChanged += gridView1_CellValueChanged;
            gridViewLibraries.ValidateRow += gridViewI1_ValidateRow;
            // 
            // tabControl1
            // 
            tabControl1.Controls.Add(Record);
            tabControl1.Controls.Add(Records);
            tabControl1.Dock = DockStyle.Fill;
            tabControl1.Location = new System.Drawing.Point(0, 0);
            tabControl1.Margin = new Padding(6, 6, 6, 6);
            tabControl1.Name = "tabControl1";
            tabControl1.SelectedIndex = 0;
            tabControl1.Size = new System.Drawing.Size(1238, 733);
            tabControl1.TabIndex = 2;
            // 
            // Record
            // 
            Record.AutoScroll = true;
            Record.Controls.Add(panel);
            Record.Location = new System.Drawing.Point(8, 39);
            Record.Margin = new Padding(6, 6, 6, 6);
            Record.Name = "Record";
            Record.Padding = new Padding(6, 6, 6, 6);
            Record.Size = new System.Drawing.Size(1222, 686);
            Record.TabIndex = 0;
            Record.Text = "Record";
            Record.UseVisualStyleBackColor = true;
            // 
            // panel
            // 
            panel.AutoScroll = true;
            panel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            panel.BackColor = System.Drawing.Color.Transparent;
            panel.ColumnCount = 2;
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            panel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            panel.Dock = DockStyle.Fill;
            panel.Location = new System.Drawing.Point(6, 6);
            panel.Margin = new Padding(6, 6, 6, 6);
            panel.Name = "panel";
            panel.RowCount = 2;
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            panel.RowStyles.Add(new RowStyle(SizeType.Percent, 50F));
            panel.Size = new System.Drawing.Size(1210, 674);
            panel.TabIndex = 0;
            panel.Validating += panel_Validating;
            // 
            // Records
            // 
            Records.Controls.Add(gridControlLibraries);
            Records.Location = new System.Drawing.Point(8, 39);
            Records.Margin = new Padding(6, 6, 6, 6);
            Records.Name = "Records";
            Records.Padding = new Padding(6, 6, 6, 6);
            Records.Size = new System.Drawing.Size(1222, 686);
            Records.TabIndex = 1;
            Records.Text = "Records";
            Records.UseVisualStyleBackColor = true;
            // 
            // ucEditRecord
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(tabControl1);
            Margin = new Padding(6, 6, 6, 6);
            Name = "ucEditRecord";
            Size = new System.Drawing.Size(1238, 733);
            ((System.ComponentModel.ISupportInitialize)gridControlLibraries).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)gridViewLibraries).EndInit();
            tabControl1.ResumeLayout(false);
            Record.ResumeLayout(false);
            Records.ResumeLayout(false);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Called when a cell starts editing; if the column has no repository item yet, its lookup
        /// or format is built then, for the view that raised the event.
        /// </summary>
        private void GridViewEditing(object sender, CustomRowCellEditEventArgs e)
        {
            // Columns that already have a repository item are skipped; a column without a lookup
            // keeps ColumnEdit null, so its formats and flags are reapplied on each call.
            if (e.Column.ColumnEdit == null)
            {
                string lname = e.Column.FieldName;

                GridView lView = sender as GridView;

                GridViewExpandCells(lname, lView);
            }
                
        }

        /// <summary>
        /// Configures one grid column from the layer's column properties: a lookup layer or lookup
        /// list turns it into a grid lookup editor, otherwise number formats, read-only and
        /// visibility are set. The DataTable path applies when the view is bound through a
        /// DataView; any other source uses mrow_set, and with neither nothing changes.
        /// </summary>
        private void GridViewExpandCells(string columnName, GridView gridView)
        {
            GridColumn lgCol;
            ColumnProperties lczCol;
            RepositoryItemGridLookUpEdit lCombo;
            DataTable lDataTable = (gridView.DataSource as System.Data.DataView)?.Table;

            
            if (lDataTable != null)
            {

                // Indexed by name, so a column missing from the table gives null here.
                DataColumn lNewCol = lDataTable.Columns[columnName];

                // The layer is looked up from the view's table rather than taken from this.layer.
                Layer lLayer = Layer.FromObject(lDataTable);                    // Get layer instance with column data...
                if (lLayer != null)
                {
                    lczCol = lLayer.ColumnProperties[columnName];

                    lgCol = gridView.Columns.ColumnByFieldName(lczCol.ColumnName);

                    if (lczCol != null && lgCol != null)
                    {
                        // A lookup layer takes priority over a lookup list; either lookup shows
                        // the display column and stores the value column.
                        if (lczCol.LookupLayer != null)
                        {

                            // Add lookup to drop-down cell...
                            lCombo = new RepositoryItemGridLookUpEdit()
                            {
                                DataSource = lczCol.LookupLayer.Data,
                                DisplayMember = lczCol.DisplayColumnName,
                                ValueMember = lczCol.ValueColumnName,
                                BestFitMode = BestFitMode.BestFitResizePopup,
                                NullText = string.Empty

                            };

                            lCombo.AllowNullInput = (lNewCol.AllowDBNull == true ? DefaultBoolean.True : DefaultBoolean.False);       // Stop editing field being set to NULL in DataRow if not allowed...

                            // Cache lookup repository item...
                            gridControlLibraries.RepositoryItems.Add(lCombo);

                            // Assigning ColumnEdit makes the cell-editor handlers skip this column
                            // from now on.
                            lgCol.ColumnEdit = lCombo;

                        }
                        else
                        {
                            // A list lookup binds to the list items' DisplayMember and ValueMember
                            // properties.
                            if (lczCol.LookupList.Count > 0)
                            {

                                // Add lookup to drop-down cell...
                                lCombo = new RepositoryItemGridLookUpEdit()
                                {
                                    DataSource = lczCol.LookupList,
                                    DisplayMember = "DisplayMember",
                                    ValueMember = "ValueMember",
                                    BestFitMode = BestFitMode.BestFitResizePopup,
                                    NullText = string.Empty
                                };

                                lCombo.AllowNullInput = (lNewCol.AllowDBNull == true ? DefaultBoolean.True : DefaultBoolean.False);       // Stop editing field being set to NULL in DataRow if not allowed...

                                // Cache repository item...
                                gridControlLibraries.RepositoryItems.Add(lCombo);

                                lgCol.ColumnEdit = lCombo;

                            }
                            else
                            {

                                // Same format rules as the form editors, except that dates get no
                                // pattern here.
                                if (lczCol.Format != string.Empty)
                                {
                                    if (lgCol.ColumnType == typeof(double) || lgCol.ColumnType == typeof(float) || lgCol.ColumnType == typeof(int) || lgCol.ColumnType == typeof(long) || lgCol.ColumnType == typeof(decimal) || lgCol.ColumnType == typeof(Int16))
                                    {
                                        lgCol.DisplayFormat.FormatType = FormatType.Numeric;
                                        lgCol.DisplayFormat.FormatString = lczCol.Format;
                                    }
                                }
                                else
                                {
                                    if (lgCol.ColumnType == typeof(double) || lgCol.ColumnType == typeof(float))
                                    {
                                        lgCol.DisplayFormat.FormatType = FormatType.Numeric;
                                        lgCol.DisplayFormat.FormatString = "n4";
                                    }
                                }



                                // Read-only and visibility come from the table column and
                                // properties only for non-lookup columns; lookup columns keep
                                // their current values.
                                lgCol.OptionsColumn.ReadOnly = lNewCol.ReadOnly;
                                lgCol.Visible = lczCol.Visible;

                            }

                        }

                        // See if this column is a child column as part of a relation and make it read-only (since inserting a new parent record value will update the child automatically)...
                        foreach (DataRelation lRelation in lDataTable.ParentRelations)
                        {

                            // Any child column of a parent relation ends up read-only whichever
                            // branch ran above, lookup columns included.
                            foreach (DataColumn lRelationColumn in lRelation.ChildColumns)
                            {

                                if (string.Compare(lRelationColumn.ColumnName, lczCol.ColumnName, true) == 0)
                                {
                                    lgCol.OptionsColumn.ReadOnly = true;                                                    // Parent-child relation between tables so must disable...
                                }

                            }

                        }

                    }

                }


            }
            else
            {
                // Row set path: the same lookup and format rules, but AllowNullInput stays at its
                // default, read-only follows HasScript, and relations are not checked.
                if (mrow_set != null)
                {

                    IColumn lTestColumn = (from x in mrow_set.Table.Columns
                                           where string.Compare(x.Name, columnName, true) == 0
                                           select x).FirstOrDefault();

                    Layer lLayer = Layer.FromObject(mrow_set);                    // Get layer instance with column data...
                    if (lLayer != null)
                    {
                        ColumnProperties lColumnProperties = lLayer.ColumnProperties[columnName];

                        GridColumn lGridCol = gridView.Columns.ColumnByFieldName(lColumnProperties.ColumnName);

                        if (lColumnProperties != null && lGridCol != null)
                        {

                            if (lColumnProperties.LookupLayer != null)
                            {

                                // Add lookup to drop-down cell...
                                lCombo = new RepositoryItemGridLookUpEdit()
                                {
                                    DataSource = lColumnProperties.LookupLayer.Data,
                                    DisplayMember = lColumnProperties.DisplayColumnName,
                                    ValueMember = lColumnProperties.ValueColumnName,
                                    BestFitMode = BestFitMode.BestFitResizePopup,
                                    NullText = string.Empty
                                };

                                // Cache repository item...
                                gridControlLibraries.RepositoryItems.Add(lCombo);
                                lGridCol.ColumnEdit = lCombo;

                            }
                            else
                            {
                                if (lColumnProperties.LookupList.Count > 0)
                                {

                                    // Add lookup to drop-down cell...
                                    lCombo = new RepositoryItemGridLookUpEdit()
                                    {
                                        DataSource = lColumnProperties.LookupList,
                                        DisplayMember = "DisplayMember",
                                        ValueMember = "ValueMember",
                                        BestFitMode = BestFitMode.BestFitResizePopup,
                                        NullText = string.Empty
                                    };

                                    // Cache repository item...
                                    gridControlLibraries.RepositoryItems.Add(lCombo);

                                    lGridCol.ColumnEdit = lCombo;

                                }
                                else
                                {
                                    // Set column display formats etc...

                                    if (lColumnProperties.Format != string.Empty)
                                    {
                                        if (lGridCol.ColumnType == typeof(double) || lGridCol.ColumnType == typeof(float) || lGridCol.ColumnType == typeof(int) || lGridCol.ColumnType == typeof(long) || lGridCol.ColumnType == typeof(decimal) || lGridCol.ColumnType == typeof(Int16))
                                        {
                                            lGridCol.DisplayFormat.FormatType = FormatType.Numeric;
                                            lGridCol.DisplayFormat.FormatString = lColumnProperties.Format;
                                        }
                                    }
                                    else
                                    {
                                        if (lGridCol.ColumnType == typeof(double) || lGridCol.ColumnType == typeof(float))
                                        {
                                            lGridCol.DisplayFormat.FormatType = FormatType.Numeric;
                                            lGridCol.DisplayFormat.FormatString = "n4";
                                        }
                                    }

                                    // Scripted columns cannot be typed into in the grid.
                                    lGridCol.OptionsColumn.ReadOnly = lTestColumn.HasScript;
                                    lGridCol.Visible = lColumnProperties.Visible;

                                }

                            }

                        }

                    }

                }

            }

        }

        /// <summary>
        /// Uses gridViewLibraries itself as the pattern for every detail level and puts the
        /// new-item row at the bottom; because the pattern is the main view, the top level also
        /// gets a bottom new-item row, whatever the Layer setter chose.
        /// </summary>
        private void GridViewExpanded(object sender, MasterRowGetLevelDefaultViewEventArgs e)
        {
            gridViewLibraries.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
            e.DefaultView = gridViewLibraries;
        }
        /// <summary>
        /// Called as the grid picks an editor for each cell; columns without a repository item get
        /// their lookup or format from GridViewExpandCells for the view that raised the event.
        /// </summary>
        private void GridViewExpanded(object sender, CustomRowCellEditEventArgs e)
        {
            if (e.Column.ColumnEdit == null)
            {
                string lname = e.Column.FieldName;

                GridView lView = sender as GridView;

                GridViewExpandCells(lname, lView);
            }
        }
    }
}
