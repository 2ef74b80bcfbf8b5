/*
 * Shows a layer's attribute data in a DevExpress grid and ties the grid to the layer's geometries
 * and to the scene manager. Assigning Layer feeds Data, which wraps row sets for binding, adds and
 * configures grid columns, restores any saved layout and fits column widths; manager and layer
 * events later rebind Data, marshalling some of that work to the UI thread. Context-menu and
 * column-menu commands take the selected row handles and resolve each to a geometry or DataRow for
 * zooming, panning, highlighting, deleting, copying and column editing. Calculated columns are
 * unbound grid columns whose cells come from the layer's CalculatedColumns, and optional row
 * scripts run in one shared Jint engine before edits and when a row is validated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using DevExpress.Data;
using DevExpress.Data.Filtering;
using DevExpress.Utils;
using DevExpress.Utils.Menu;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Jint.Native;
using Jint.Runtime;
using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.Tabular;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Columns;
using BrireLix.Spatial.VU.Layers;
using static BrireLix.Spatial.VU.DataSetExtensions;
using Layer = BrireLix.Spatial.VU.Layer;
using Geometry = BrireLix.Spatial.VU.Geometry;

namespace BrireLix.Spatial.Controls
{
  // Control that is a view of the data contained in the
  // DataTable of a Layer object

  public class ucGrid : System.Windows.Forms.UserControl
  {
    /// <summary>
    /// Container handed to the context menu in InitializeComponent; Dispose releases it and
    /// everything registered in it.
    /// </summary>
    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.ToolStripMenuItem menuZoom;
    private System.Windows.Forms.ToolStripMenuItem menuPan;
    private System.Windows.Forms.ToolStripMenuItem menuHall;
    private System.Windows.Forms.ToolStripMenuItem menuUnhighlightAll;
    private System.Windows.Forms.ToolStripMenuItem menuCopy;
    private System.Windows.Forms.ToolStripMenuItem menuProperties;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem8;
    private System.Windows.Forms.ToolStripMenuItem menuDel;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem7;
    private System.Windows.Forms.ToolStripMenuItem menuHighlightInGraphics;
    private System.Windows.Forms.ToolStripMenuItem menuUnhighlightInGraphics;
    private System.Windows.Forms.ToolStripMenuItem menuCopHtml;
    private System.Windows.Forms.ToolStripSeparator toolStripMenuItem2, toolStripMenuItem4, toolStripMenuItem6;

    /// <summary>
    /// Main grid that shows the layer rows; its MainView is gridView1, and the flyout is anchored
    /// over it.
    /// </summary>
    private DevExpress.XtraGrid.GridControl gridControl;
    private System.Windows.Forms.ToolStripMenuItem menuZoomHighlight;
    private System.Windows.Forms.ToolStripMenuItem menuPrintPreview;
    private System.Windows.Forms.ToolStripMenuItem menuExport;
    private System.Windows.Forms.ToolStripMenuItem exportToExceltoolStripMenuItem;
    private DevExpress.Utils.FlyoutPanel flyout_layerProperties;
    private DevExpress.Utils.FlyoutPanelControl flyoutPanelControl1;
    /// <summary>
    /// Grid inside the properties flyout; gridView1_DataSourceChanged binds it to
    /// gridView1.Columns, so each of its rows is a GridColumn of the main view.
    /// </summary>
    private DevExpress.XtraGrid.GridControl gridColumns;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView4;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn1;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn2;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn3;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn4;
    private DevExpress.XtraGrid.Columns.GridColumn gridColumn5;
    /// <summary>
    /// Wait form shown by ComputeExpr while an expression fills a whole column.
    /// </summary>
    private DevExpress.XtraSplashScreen.SplashScreenManager splashScreenManager1;
    private DevExpress.XtraGrid.Views.Grid.GridView gridView1;

    /// <summary>
    /// Items whose Visible flag follows the top-level layer set's AllowDataCopy setting;
    /// UpdateEditabilityState applies UpdateToolStripMenuItem to each after a layer is bound or its
    /// source is refreshed.
    /// </summary>
    List<ToolStripItem> toolbarMenu = new List<ToolStripItem>();

    /// <summary>
    /// Created on first use by whichever row script runs first and reused afterwards, so values set
    /// with SetValue stay in the engine from one script call to the next.
    /// </summary>
    Jint.Engine engine;

    public ucGrid()
    {
      InitializeComponent();
      // Must follow InitializeComponent, which creates these items; before that call the fields
      // are still null.
      toolbarMenu.AddRange(new ToolStripItem[] { toolStripMenuItem4, menuCopHtml, menuExport, exportToExceltoolStripMenuItem, menuCopy, menuCopHtml, menuPrintPreview });
    }

    /// <summary>
    /// The getter returns what the grid is bound to, which is the BindableRowSet wrapper rather
    /// than the IRowSet itself when a row set was assigned.
    /// </summary>
    public object Data
    {
      get => gridControl.DataSource;
      set
      {
        Cursor.Current = Cursors.WaitCursor;
        // BeginUpdate and EndUpdate bracket the source swap so the grid rebuilds and repaints once
        // for the new source.
        gridControl.BeginUpdate();
        if (value is IRowSet rs)
        {
          gridControl.DataSource = new BindableRowSet(rs);
        }
        else
        {
          // The pattern variable is not assigned on this path, so it is cleared here; the later rs
          // != null test then picks the row-set branch only when a row set was assigned.
          rs = null;
          gridControl.DataSource = value;
        }
        
        gridControl.EndUpdate();

        // Existing grid columns are matched by field name and reused; only DataTable columns with
        // no grid column yet are added through AddField.
        if (value is System.Data.DataTable table)
        {
          // This runs before the loop below adds columns, so it reaches only the columns the grid
          // already holds at this point.
          foreach (GridColumn serverColumn in gridView1.Columns)
          {
            serverColumn.OptionsFilter.FilterPopupMode = FilterPopupMode.Excel;
          }

          foreach (System.Data.DataColumn column in table.Columns)
          {
            GridColumn serverColumn = gridView1.Columns.ColumnByFieldName(column.ColumnName);
            if (serverColumn == null)
            {
              serverColumn = gridView1.Columns.AddField(column.ColumnName);
              serverColumn.Visible = true;
            }
            // Auto-increment and read-only DataColumns are locked in the grid, so cell editing
            // cannot write values the table would reject or overwrite.
            if (column.AutoIncrement || column.ReadOnly)
            {
              if(serverColumn !=null)
              {
                serverColumn.OptionsColumn.ReadOnly = true;
                serverColumn.OptionsColumn.AllowEdit = false;
              }
            }
            // Geometry columns stay in the column set but are hidden rather than shown as text.
            if (column.DataType == typeof(Geometry))
              serverColumn.Visible = false;
          }
        }
        else if (rs != null)
        {
          foreach (GridColumn serverColumn in gridView1.Columns)
          {
            serverColumn.OptionsFilter.FilterPopupMode = FilterPopupMode.Excel;
          }

          // Same column pass as the DataTable branch, driven by the row set's own column
          // descriptions.
          foreach (IColumn column in rs.Table.Columns)
          {
            GridColumn serverColumn = gridView1.Columns.ColumnByFieldName(column.Name);
            if (serverColumn == null)
            { 
              serverColumn = gridView1.Columns.AddField(column.Name);
              serverColumn.Visible = true;
            }
            // Columns with a script are locked, since their values come from the script rather
            // than from user input.
            if (column.HasScript  && serverColumn !=null)
            {
              serverColumn.OptionsColumn.ReadOnly = true;
              serverColumn.OptionsColumn.AllowEdit = false;
            }
            if (column.Type == typeof(Geometry))
              serverColumn.Visible = false;
            
          }
        }

        try
        {
          // The layout is restored after the columns exist, so saved settings can match them by
          // field name; the finally block resets the cursor even if binding or restoring throws.
          this.RestoreLayout();


          // Errors while fitting widths are swallowed, so a failure here cannot stop the binding
          // or skip the cursor reset.
          try
          {
            // Best fit samples up to 1000 rows when there are fewer than 100 columns; with 100 or
            // more columns it measures a single row, which bounds the fitting work on wide tables.
            if (gridView1.Columns.Count < 100)
            {
              gridView1.OptionsView.BestFitMaxRowCount = 1000;
              gridView1.BestFitColumns();
            }
            else
            {
              gridView1.OptionsView.BestFitMaxRowCount = 1;
              gridView1.BestFitColumns();
            }
          }
          catch
          {

          }

        }
        finally
        {
          Cursor.Current = Cursors.Default;
        }
          
      }
    }

    SceneManager manager;
    /// <summary>
    /// Moves the two data-change subscriptions from the old manager to the new one; a null value
    /// just detaches from the old manager.
    /// </summary>
    public SceneManager Manager
    {
      get => manager;
      set
      {
        if (manager != null)
        {
          manager.OnLayerDataChanged -= new EventHandler(manager_OnLayerDataChanged);
          manager.LayerColumnDataChanged -= manager_LayerColumnDataChanged;
        }
        manager = value;
        if (manager != null)
        {
          // Removing before adding leaves exactly one subscription per event, even when the same
          // manager is assigned twice.
          manager.OnLayerDataChanged -= new EventHandler(manager_OnLayerDataChanged);
          manager.LayerColumnDataChanged -= manager_LayerColumnDataChanged;
          manager.OnLayerDataChanged += new EventHandler(manager_OnLayerDataChanged);
          manager.LayerColumnDataChanged += manager_LayerColumnDataChanged;
        }
      }
    }

    /// <summary>
    /// Rebinds only for this control's layer; setting Data to null first forces a full unbind and
    /// rebind, and the summary denominators cached in calibration are dropped because they were
    /// computed from the old data. Unlike the layer-data event, this one runs on the calling
    /// thread.
    /// </summary>
    private void manager_LayerColumnDataChanged(Layer layer, IEnumerable<string> cols)
    {
      if (layer == this.layer)
      {
        this.Data = null;
        this.Data = this.Layer.Data;
        this.calibration.Clear();
      }

    }

    /// <summary>
    /// Acts only when the sender is this control's layer and runs ReloadData through RunOnUiThread,
    /// so the event may be raised from any thread.
    /// </summary>
    private void manager_OnLayerDataChanged(object sender, EventArgs e)
    {
      if (sender as Layer == this.layer)
        this.RunOnUiThread(ReloadData);
    }

    private Layer layer;

    public Layer Layer
    {
      get => layer;
      // Detaches SourceRefreshed from the previous layer before switching; data is bound, and
      // editability set, only when the new layer's loader can browse data, otherwise the grid is
      // cleared.
      set
      {
        if (layer != null)
          layer.SourceRefreshed -= Layer_SourceRefreshed;
        layer = value;
        if (value != null && value.Loader.CanBrowseData)
        {
          this.Data = value.Data;
          UpdateEditabilityState(); 
        }
        else
          this.Data = null;
        if (layer != null)
          layer.SourceRefreshed += Layer_SourceRefreshed;
      }
    }

    

    /// <summary>
    /// Requires a bound layer. The grid is editable only when graphic editing is allowed and the
    /// data is not read-only; even then the new-item row appears at the bottom only for layers that
    /// are not displayed, so displayed layers never add rows from the grid.
    /// </summary>
    void UpdateEditabilityState()
    {
      this.gridView1.OptionsBehavior.Editable = layer.AllowGraphicEditing && layer.IsDataReadOnly == false;

      if (layer.AllowGraphicEditing && layer.IsDataReadOnly == false)
      {
     
        if (layer.Display == true)
          this.gridView1.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
        else
          this.gridView1.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
      }
      else
      {
        this.gridView1.OptionsView.NewItemRowPosition = NewItemRowPosition.None;
      }
      this.gridView1.OptionsEditForm.FormCaptionFormat = "Edit record for layer: " + layer.Description;
      toolbarMenu.ForEach(UpdateToolStripMenuItem);
    }

    /// <summary>
    /// Invoke is synchronous, so a caller on another thread waits until the action has finished on
    /// the UI thread.
    /// </summary>
    void RunOnUiThread(Action action)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(action);
        return;
      }
      action();
    }

    void UpdateToolStripMenuItem(ToolStripItem item)
    {
      // A layer with no top-level layer set hides the items, because the null-coalescing default
      // is false.
      item.Visible = layer.TopLevelLayerSet?.AllowDataCopy ?? false;
    }

    /// <summary>
    /// Raised by the layer, possibly off the UI thread, so the refresh is marshalled before it
    /// touches any control.
    /// </summary>
    void Layer_SourceRefreshed(object sender, EventArgs e)
    {
      this.RunOnUiThread(ApplySourceRefresh);
    }

    /// <summary>
    /// Same rebind sequence as the column-change handler: unbind, rebind the layer's current data,
    /// then drop cached summary denominators.
    /// </summary>
    void ReloadData()
    {
      this.Data = null;
      this.Data = this.Layer.Data;
      this.calibration.Clear();
    }

    /// <summary>
    /// When AutoHideOnFiltered is set, the grid's filter is pushed to the layer's spatial
    /// visibility and listeners are told; editability is updated in every case, since the refreshed
    /// source may change the layer's flags.
    /// </summary>
    void ApplySourceRefresh()
    {
      if (AutoHideOnFiltered)
      {
        LayerFilters_UpdateFilters();
        this.manager?.FireFilteredChanged();
      }
      UpdateEditabilityState();
    }

    /// <summary>
    /// Converts between the data-source row index and the grid row handle, which differ once the
    /// view is sorted, filtered or grouped; the getter yields a negative value when no data row is
    /// focused.
    /// </summary>
    public Int32 CurrentRecordIndex
    {
      get => gridView1.GetDataSourceRowIndex(gridView1.FocusedRowHandle);
      set 
      {
        gridView1.FocusedRowHandle = gridView1.GetRowHandle(value);
      }
    }

    
    public GridControl GridControl => gridControl;

    /// <summary>
    /// Calculated columns are added here only for DataTable sources; for any other source the
    /// handler returns before the flyout grid is rebound as well.
    /// </summary>
    void gridView1_DataSourceChanged(object sender, System.EventArgs e)
    {
      if (!(gridControl.DataSource is DataTable))
        return;
      foreach (CalculatedColumn c2 in layer.CalculatedColumns)
      {
        // Columns created here are unpinned and locked; NewCalcColumn skips any name the grid
        // already has, so a rebind does not duplicate them.
        this.NewCalcColumn(c2.Name, c2.ColumnType, FixedStyle.None, c2.Format, true);
      }

      // The flyout lists the main view's own GridColumn objects, so edits made there change the
      // live columns directly.
      gridColumns.DataSource=gridView1.Columns;

    }

    /// <summary>
    /// Adds an unbound column for an existing calculated column; its values come from
    /// gridView1_CustomUnboundColumnData, and it is kept out of the edit form. Numeric and date
    /// types get the stored format for both display and group rows.
    /// </summary>
    void NewCalcColumn(string name, CalculatedColumn.ColumnTypeEnum dataType, FixedStyle pinned, string format, bool locked)
    {
      if(gridView1.Columns.ColumnByFieldName(name) ==null)
      {
        var c = gridView1.Columns.AddField(name);
        // Count already includes the column just added, so the new column goes after all others.
        c.VisibleIndex = gridView1.Columns.Count;
        c.Caption = name;
        c.Fixed = pinned;
        c.OptionsColumn.ReadOnly = locked;
        c.OptionsEditForm.Visible = DefaultBoolean.False;
        c.UnboundType = ToUnbound(dataType);

        if (dataType == CalculatedColumn.ColumnTypeEnum.Int || dataType == CalculatedColumn.ColumnTypeEnum.Float)
        {
          c.DisplayFormat.FormatType = FormatType.Numeric;
          c.DisplayFormat.FormatString = format;
          c.GroupFormat.FormatString = format;
        }

        else if (dataType == CalculatedColumn.ColumnTypeEnum.Date || dataType == CalculatedColumn.ColumnTypeEnum.Time)
        {
          c.DisplayFormat.FormatType = FormatType.DateTime;
          c.DisplayFormat.FormatString = format;
          c.GroupFormat.FormatString = format;
        }
      }
    }
    /// <summary>
    /// Supplies cell values for unbound columns by looking the calculated column up by field name
    /// and running its calculation on the underlying DataRow or IRow. A failing calculation puts
    /// the exception message in the cell instead of throwing, and set-data requests are ignored, so
    /// these cells cannot be written back.
    /// </summary>
    private void gridView1_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
    {
      if (e.Row is DataRowView drv)
      {
        var c = layer.CalculatedColumns[e.Column.FieldName];
        if (e.IsGetData)
        {
          try
          {
            e.Value = c.Calculation(drv.Row);
          }
          catch (Exception ex)
          {
            e.Value = ex.Message;
          }
        }
      }
      else
      {
        if (e.Row is IRow row)
        {
          var c = layer.CalculatedColumns[e.Column.FieldName];
          if (e.IsGetData)
          {
            try
            {
              e.Value = c.Calculation(row);
            }
            catch (Exception ex)
            {
              e.Value = ex.Message;
            }
          }
        }
      }
    }

    /// <summary>
    /// Negative handles, which the grid uses for group rows and the new-item row, give null.
    /// Otherwise the row is tried as a DataRowView, then as an IRow, and finally the row object
    /// itself is returned if it is a Geometry.
    /// </summary>
    Geometry GetGeometry(int rowhandle)
    {
      if (rowhandle < 0)
        return null;

      object o = this.gridView1.GetRow(rowhandle);
      if (o is DataRowView r)
        return r.Row.GetGeometry();
      if (o is IRow table)
        return table.GetGeometry();

      return gridView1.GetRow(rowhandle) as Geometry;
    }

    void zoomAllMenu_Click(object sender, System.EventArgs e)
    {
      ZoomSelected(false);
    }

        
    /// <summary>
    /// Builds one bounding box around the geometries of the selected rows, optionally marking each
    /// as highlighted, and zooms the focused scene to it. Rows without a geometry are skipped; the
    /// box starts empty, and it is passed to Zoom even when no selected row had a geometry. Any
    /// error is reported in a message box instead of being thrown.
    /// </summary>
    public void ZoomSelected(bool highlight = false)
    {
      if (layer == null)
        return;
      if (layer.Data == null)
        return;
      try
      {
        if (layer.Display)
        {
          BoundingBox box;
          box = new BoundingBox() { Empty = true };
          int[] selected = gridView1.GetSelectedRows();
          // The layer data is locked while geometries are read and flagged, which keeps other code
          // that locks the same object from changing it mid-loop.
          lock (layer.Data)
          {
            foreach (int sel in selected)
            {
              Geometry geom = GetGeometry(sel);
              if (geom != null)
              {
                box.UnionWithBox(geom.Bounds());
                if (highlight)
                  geom.Highlighted = true;
              }
            }
          }
          this.manager.FocusedScene.Zoom(box, false);
        }

        // The highlight event fires whenever highlight is true, including for layers that are not
        // displayed.
        if (highlight == true) this.Manager.FireHighlightedChanged();
      }
      catch (Exception ex)
      {
        MessageBox.Show("Unable to zoom: " + ex.Message);
      }
            
    }

        void ZoomSelectedHighlightMenu_Click(object sender, System.EventArgs e)
        {
            ZoomSelected(true);
        }

        void HighlightAllMenu_Click(object sender, System.EventArgs e)
        {
            HighlightAll();
        }

        /// <summary>
        /// Highlights only geometries that are currently visible, selects every grid row, then
        /// notifies listeners and repaints the scenes; nothing happens for a layer that is not
        /// displayed.
        /// </summary>
        public void HighlightAll()
        {

            if (layer == null)
                return;

            if (layer.Display)
            {
                foreach (Geometry geom in layer.AllGeometries)
                {
                    if (geom.Visible)
                        geom.Highlighted = true;
                }
                gridView1.SelectAll();
                this.manager.FireHighlightedChanged();
                this.manager.RefreshScenes();
            }
        }

        void UnhighlightAllMenu_Click(object sender, System.EventArgs e)
        {
            UnHighlightAll();
        }

        /// <summary>
        /// Mirror of HighlightAll: clears the flag on visible geometries, clears the grid
        /// selection, then notifies listeners and repaints.
        /// </summary>
        public void UnHighlightAll()
        {
            if (layer == null)
                return;

            if (layer.Display)
            {
                foreach (Geometry geom in layer.AllGeometries)
                {
                    if (geom.Visible)
                        geom.Highlighted = false;
                }
                gridView1.ClearSelection();
                this.manager.FireHighlightedChanged();
                this.manager.RefreshScenes();
            }
        }

        void deleteSelectedMenu_Click(object sender, System.EventArgs e)
        {
            DeleteSelected();
        }

        /// <summary>
        /// Works only for DataTable layers. A displayed layer deletes through the layer's geometry
        /// API, while any other layer deletes its DataRows directly; in both cases an undo entry is
        /// recorded before anything is removed. Errors are shown in a message box rather than
        /// thrown.
        /// </summary>
        public void DeleteSelected()
        {
            try
            {
                if (this.layer != null)
                {
                    if (!(this.layer.Data is DataTable table))
                        return;

                    // Build list of iterators (numbers)
                    int[] selecteditems = gridView1.GetSelectedRows();

                    if (this.layer.Display)
                    {
                        lock (table)
                        {
                            // Build list of geometry references (objects) - required because the
                            // collection shrinks after the first delete
                            List<Geometry> geomList = new List<Geometry>();
                            foreach (int iIterator in selecteditems) // for each selected item
                            {

                                // Get geometry
                                var geometry = GetGeometry(iIterator);

                                // Add geometry to delete list
                                geomList.Add(geometry);
                            }

                            this.manager.SetUndoRows(UndoItem.State.Deleted, geomList, "Remove");
                            foreach (Geometry geometry in geomList) this.layer.DeleteGeometry(geometry);
                        }
                    }
                    else
                    {
                        // Use system.data to handle the deleting
                        lock (table)
                        {
                            // Handles that map to no DataRow, such as group rows, give null and
                            // are filtered out before undo and delete.
                            List<DataRow> rows = selecteditems.Select(s => gridView1.GetDataRow(s)).Where(r => r != null).ToList();

                            this.manager.SetUndoRows(UndoItem.State.Deleted, rows, "Remove");

                            // DataRow.Delete marks existing rows as Deleted, while rows still in
                            // the Added state are removed from the table at once.
                            foreach (DataRow row in rows)
                                row.Delete();
                        }
                    }
                    // Listeners and scenes are refreshed after either kind of delete.
                    this.manager.FireHighlightedChanged();
                    this.manager.RefreshScenes();

                }
            }
            catch (Exception e)
            {
                MessageBox.Show("Unable to delete DataRows: " + e.Message);
            }

        }

    /// <summary>
    /// Show the properties edit flyout.
    /// </summary>
    internal void ShowPopupPanel()
    {
      this.flyout_layerProperties.ShowPopup();
      // Called after the flyout opens so the column marker reflects that it is now visible.
      UpdateGridView();
    }

    /// <summary>
    /// Hide the properties edit flyout.
    /// </summary>
    internal void HidePopupPanel()
    {
      flyout_layerProperties.HidePopup();
      // Called after hiding so UpdateGridView clears the marker image from every column.
      UpdateGridView();
    }

    /// <summary>
    /// Return true only if the properties edit flyout is visible.
    /// </summary>
    internal bool IsPopupVisible()
    {
      return flyout_layerProperties.Visible;
    }


    void PanSelectedMenu_Click(object sender, System.EventArgs e)
    {
      PanSelected();
    }
    /// <summary>
    /// Centres the focused scene on the average centroid of the selected rows' geometries. Example:
    /// centroids (0,0,0) and (10,20,0) average to (5,10,0); with ViewZVector (0,0,1) and ViewDepth
    /// 40, Center becomes (5,10,-20). When no selected row has a geometry, the sum is left as the
    /// parameterless SPoint3D and is still offset and applied.
    /// </summary>
    public void PanSelected()
    {
      if (layer == null)
        return;
      try
      {
        if (layer.Display)
        {
          SPoint3D pos;
          if (!(layer.Data is DataTable dt))
            return;
          pos = new SPoint3D();
          int[] selected = gridView1.GetSelectedRows();
          int count = 0;
          lock (dt)
          {
            foreach (int sel in selected)
            {
              Geometry geom = GetGeometry(sel);
              if (geom != null)
              {
                Geometry cent = geom.Centroid();
                pos += new SPoint3D(cent.X, cent.Y, cent.Z);
                ++count;
              }
            }
            // The sum of centroids is divided by the number of selected rows that have a geometry.
            if (count > 0)
              pos /= count;
          }
          // Moves the centre back by half the view depth along the view's Z axis, taken from the
          // averaged point.
          pos -= this.Manager.FocusedScene.ViewZVector * this.Manager.FocusedScene.ViewDepth / 2;
          this.Manager.FocusedScene.Center = pos;
          this.Manager.RefreshScenes();
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show("Unable to pan: " + ex.Message);
      }
    }

    void copyToClipRowsMenu_Click(object sender, System.EventArgs e)
    {
      
      CopySelected();
    }

    /// <summary>
    /// Shows a message as a side effect when it returns true, so callers simply return afterwards.
    /// No layer counts as not protected; otherwise copying is blocked by layer protection or by the
    /// layer set's AllowDataCopy flag.
    /// </summary>
    bool IsCopyProtected()
    {
      if (this.layer == null)
        return false;
      if (layer.Protection.IsProtected || layer.Engine.LayerSet.AllowDataCopy == false)
      {
        MessageBox.Show("Copy disabled.");
        return true;
      }
      else
        return false;
    }

    /// <summary>
    /// Copies selected rows as tab-separated text for a DataTable source only. Selected handles
    /// become table row indices, the user picks columns from the table columns followed by
    /// calculated column names (all preselected), and CreateClipboartText builds the text;
    /// clipboard failures are reported, and the cursor is always reset.
    /// </summary>
    public void CopySelected()
    {
      if (IsCopyProtected())
        return;

      if (!(gridControl.DataSource is DataTable dt))
        return;
      int[] rows = gridView1.GetSelectedRows();
      for(int i =0; i<rows.Length;i++)
      {
        
        DataRow row = gridView1.GetDataRow(rows[i]);
        // IndexOf gives -1 for rows not found in the table, and those entries are removed on the
        // next line.
        rows[i] = row == null ? -1 : row.Table.Rows.IndexOf(row);
      }
      rows = rows.Where(r => r >= 0).ToArray();
      var form = new frmChooseColumns();
      IList<string> cols = new List<string>();
      foreach (DataColumn c in dt.Columns)
        cols.Add(c.ColumnName);
      foreach (CalculatedColumn calc in layer.CalculatedColumns)
        cols.Add(calc.Name);
      form.PossibleColumns = cols;
      // The same list object is passed as both the possible and the selected columns, so the
      // dialog opens with everything chosen.
      form.SelectedColumns = cols;
      if (form.ShowDialog(this) != DialogResult.OK)
        return;
      Cursor.Current = Cursors.WaitCursor;
      cols = form.SelectedColumns;
      try
      {
        Clipboard.Clear();
        Clipboard.SetText(CreateClipboartText(dt, cols, rows).ToString());
        MessageBox.Show("Selected row(s) copied to the clipboard.", string.Empty, MessageBoxButtons.OK, MessageBoxIcon.Information);
      }
      catch (Exception ex)
      {
        MessageBox.Show("Could not copy selected rows:  " + ex.Message);
      }
      finally
      {
        Cursor.Current = Cursors.Default;
      }
    }

    /// <summary>
    /// Writes a header line and one line per row, cells separated by tabs and lines ended with
    /// CRLF. Only the first selected geometry column is split into pieces of at most 32000
    /// characters, using enough header cells for the longest geometry text. Example: a longest text
    /// of 70000 characters gives geomSplit 3 and header cells Geom, Geom_1 and Geom_2, while rows
    /// with shorter text leave their trailing pieces empty.
    /// </summary>
    StringBuilder CreateClipboartText(DataTable table, IList<string> cols, int[] rows)
    {
      int colIndex, i;
      int geomIndex = -1;
      for (i = 0; i < cols.Count; i++)
        if (table.Columns.Contains(cols[i]) && table.Columns[cols[i]].DataType == typeof(Geometry))
        {
          geomIndex = i;
          break;
        }
      const int pasteLimit = 32000;
      int maxGeomLen = 0;
      if (geomIndex >= 0)
        for (i = 0; i < rows.Length; i++)
        {
          Geometry g = table.Rows[rows[i]][cols[geomIndex]] as Geometry;
          if (g != null)
            maxGeomLen = Math.Max(maxGeomLen, g.ToString().Length);
        }
      // With no geometry text at all, geomSplit is 0: the header keeps the single column name and
      // each row leaves that cell empty, so the cell count per line stays the same.
      int geomSplit = (int)Math.Ceiling((double)maxGeomLen / pasteLimit);
      StringBuilder sb = new StringBuilder();
      for (colIndex = 0; colIndex < cols.Count; colIndex++)
      {
        if (colIndex > 0)
          sb.Append('\t');
        sb.Append(cols[colIndex]);
        if (colIndex == geomIndex)
          for (i = 0; i < geomSplit - 1; i++)
          {
            sb.Append('\t');
            sb.Append(cols[colIndex]);
            sb.Append('_');
            sb.Append((i + 1).ToString());
          }
      }

      sb.Append("\r\n");
      for (i = 0; i < rows.Length; i++)
      {
        DataRow row = table.Rows[rows[i]];
        // The geometry cell text is taken from row.GetGeometry(), not from the selected column's
        // own value.
        Geometry geom = row.GetGeometry();
        for (colIndex = 0; colIndex < cols.Count; colIndex++)
        {
          if (colIndex > 0)
            sb.Append('\t');
          if (row.Table.Columns.Contains(cols[colIndex]))
          {
            if (colIndex != geomIndex)
            {
              // Null or DBNull values leave the cell empty, but the preceding tab is still
              // written, so the columns stay aligned.
              if (row[cols[colIndex]] != null && !row.IsNull(cols[colIndex]))
                sb.Append(NumberFormatter.ToString(row[cols[colIndex]]));
            }
            else
            {
              string geomText;
              if (geom == null)
                geomText = string.Empty;
              else
                geomText = geom.ToString();
              int start = 0;
              for (int j = 0; j < geomSplit; j++)
              {
                if (j > 0)
                  sb.Append('\t');
                if (start < geomText.Length)
                {
                  int carry = Math.Min(pasteLimit, geomText.Length - start);
                  // A piece that starts with '-' is written with one leading space.
                  if (geomText[start] == '-')
                    sb.Append(' ');
                  sb.Append(geomText, start, carry );
                  start += carry;
                }
              }
            }
          }
          else
          {
            // Names not found in the table are treated as calculated columns and evaluated for the
            // row; null or DBNull results become empty cells.
            object fieldValue = layer.CalculatedColumns[cols[colIndex]].Calculation(row);
            if (fieldValue == null || fieldValue == DBNull.Value)
              fieldValue = string.Empty;
            sb.Append(NumberFormatter.ToString(fieldValue));
          }
        }
        sb.Append("\r\n");

      }
      return sb;
    }
    void propertiesMenu_Click(object sender, System.EventArgs e)
    {
      ShowProperties();
    }

    /// <summary>
    /// Opens the geometry properties dialog for the focused row, only for displayed DataTable
    /// layers whose focused row has a geometry.
    /// </summary>
    public void ShowProperties()
    {
      if (this.layer == null)
        return;

      if (layer.Display)
      {
        if (!(layer.Data is DataTable))
          return;

        DataRow dataRow = gridView1.GetDataRow(gridView1.FocusedRowHandle);
            
        if (dataRow != null)
        {
          Geometry lineString = dataRow.GetGeometry();

          if (lineString != null)
          {
            new frmGeometryProperties(lineString, this.Manager).ShowDialog(this);
          }
        }
      }
    }

    /// <summary>
    /// The delete item and its separator are shown only when the layer allows graphic editing, in
    /// either display state, and are hidden when no layer is bound.
    /// </summary>
    void contextMenuGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e)
    {
      if (this.layer == null)
      {
        this.toolStripMenuItem8.Visible = false;
        this.menuDel.Visible = false;
        return;
      }

      if (layer.Display)
      {
        this.toolStripMenuItem8.Visible = layer.AllowGraphicEditing;
        this.menuDel.Visible = layer.AllowGraphicEditing;
      }
      else
      {
        this.toolStripMenuItem8.Visible = layer.AllowGraphicEditing;
        this.menuDel.Visible = layer.AllowGraphicEditing;
      }
    }

    /// <summary>
    /// Reassigning the same layer reruns the setter: SourceRefreshed is detached and reattached,
    /// the data is rebound and editability is recomputed.
    /// </summary>
    public void RefreshData()
    {
      this.Layer = layer;
    }

    public void ShowEditForm()
    {
      gridView1.ShowPopupEditForm();
    }

    /// <summary>
    /// Running state for custom summaries, keyed by field name, carried from the Start step through
    /// Calculate to Finalize.
    /// </summary>
    Dictionary<string, CellSummaryState> summaries = new Dictionary<string, CellSummaryState>();
    /// <summary>
    /// Table-wide denominators for percentage summaries, keyed by summary kind and field name;
    /// cleared whenever the data is rebound.
    /// </summary>
    Dictionary<string, double> calibration = new Dictionary<string, double>();

    public void SelectFromHighlighted()
    {

      // remove any existing IsSelected filter
      GridColumn fCol = gridView1.Columns.ColumnByFieldName("Is Selected");
      if (fCol == null)
      {
        // The index overload registers a Bool calculated column in the layer whose name and script
        // text are both "Is Selected", and appends its grid column at the end.
        this.NewCalcColumn(gridView1.Columns.Count, "Is Selected", "Is Selected", string.Empty, CalculatedColumn.ColumnTypeEnum.Bool);
        fCol = gridView1.Columns.ColumnByFieldName("Is Selected");
      }
      if (fCol != null)
      {
        fCol.ClearFilter();
        // The new filter replaces whatever filter that column had, so the grid keeps only rows
        // whose calculated value is true.
        fCol.FilterInfo = new ColumnFilterInfo(new BinaryOperator("Is Selected", true));
      }


      // Select all visible rows
      if (layer.Display)
      {
        // Each visible row's handle is passed to GetGeometry, so for a displayed layer the selection
        // follows each geometry's highlight state.
        for (int i = 0; i < gridView1.RowCount; i++)
        {
          // RowCount and visible indices reflect the filter just applied, so only rows passing it
          // are visited.
          int handle = gridView1.GetVisibleRowHandle(i);
          Geometry geom = GetGeometry(handle);
          if (geom != null && geom.Highlighted)
            gridView1.SelectRow(handle);
          else 
            gridView1.UnselectRow(handle);
        }
      }
    }

    void ZoomAndHighlightMenu_Click(object sender, System.EventArgs e)
    {
      HighlightInGraphics(true);
    }
    /// <summary>
    /// Sets the highlight flag of each visible geometry in the selected rows of a DataTable layer;
    /// scenes are repainted and the highlight event raised even when the layer is not displayed.
    /// </summary>
    public void HighlightInGraphics(bool highlight)
    {
      if (this.layer != null)
      {
        if (!(layer.Data is DataTable dt))
          return;
          
        if (layer.Display)
        {
          // Get currently selected row(s)
          lock (dt)
          {
            foreach (int iIterator in gridView1.GetSelectedRows())
            {
              Geometry lineString = GetGeometry(iIterator);
              if (lineString != null && lineString.Visible)
                // Set graphic selection status
                lineString.Highlighted = highlight;
            }
          }
        }

        // Repaint the scene
        this.Manager.RefreshScenes();
        this.Manager.FireHighlightedChanged();
      }
    }
    void UnselectInGraphicsMenu_Click(object sender, System.EventArgs e)
    {
      HighlightInGraphics(false);
    }

    /// <summary>
    /// Column-header menus get six commands, each tagged with the clicked GridColumn. Footer
    /// summary menus get a check item tagged with the field name string, which currencyMenu_Click
    /// expects, plus an options item.
    /// </summary>
    void gridView1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
    {
      if (e.MenuType == GridMenuType.Column)
      {
        var statsItem = new DXMenuItem(StringTable.alp(-136119245)) { Image = ImageResources.GetBitmap187(), Tag = e.HitInfo.Column };
        e.Menu.Items.Add(statsItem);
        statsItem.Click += menuLayerStatistics_Click;
        var setValueItem = new DXMenuItem(StringTable.alp(-136102508)) { Image = ImageResources.GetBitmap193(), Tag = e.HitInfo.Column };
        e.Menu.Items.Add(setValueItem);
        setValueItem.Click += FactorMenu_Click;
        var newColumnItem = new DXMenuItem(StringTable.alp(-136102489)) { BeginGroup = true, Image = ImageResources.GetBitmap026(), Tag = e.HitInfo.Column };
        e.Menu.Items.Add(newColumnItem);
        newColumnItem.Click += newColMenu_Click;
        var newCalcColumnItem = new DXMenuItem(StringTable.alp(-136102465)) { Image = ImageResources.GetBitmap026(), Tag = e.HitInfo.Column };
        e.Menu.Items.Add(newCalcColumnItem);
        newCalcColumnItem.Click += newCalcColMenu_Click;
        var editColumnItem = new DXMenuItem(StringTable.alp(-136102445)) { Image = ImageResources.GetBitmap032(), Tag = e.HitInfo.Column };
        e.Menu.Items.Add(editColumnItem);
        editColumnItem.Click += menuEditColumn_Click;
        var removeColumnItem = new DXMenuItem(StringTable.alp(-136102419)) { Image = ImageResources.GetBitmap183(), Tag = e.HitInfo.Column };
        e.Menu.Items.Add(removeColumnItem);
        removeColumnItem.Click += removeColumnMenu_Click;
        return;
      }
      if (e.MenuType == GridMenuType.Summary)
      {
        if (e.HitInfo.HitTest == DevExpress.XtraGrid.Views.Grid.ViewInfo.GridHitTest.RowFooter && e.HitInfo.Column != null)
        {
          var summaryItem = new DXMenuCheckItem(StringTable.alp(-136143368)) { Image = ImageResources.GetBitmap137(), Tag = e.HitInfo.Column.FieldName };
          // Insert at position 5 expects the menu to already hold at least five items; the list
          // throws otherwise.
          e.Menu.Items.Insert(5, summaryItem);
          summaryItem.Click += currencyMenu_Click;
          // Checked reflects whether a group summary tagged with this field already exists.
          summaryItem.Checked = FindColumnItem(e.HitInfo.Column) != null;
        }
        var optionsItem = new DXMenuCheckItem(StringTable.alp(-136102407)) { Image = ImageResources.GetBitmap137() };
        e.Menu.Items.Add(optionsItem);
        optionsItem.Click += summaryMenu_Click;
      }
    }

    void summaryMenu_Click(object sender, EventArgs e)
    {
    }

    /// <summary>
    /// Matches by Tag rather than by summary field, so only group summaries created by
    /// currencyMenu_Click are found.
    /// </summary>
    GridGroupSummaryItem FindColumnItem(GridColumn column)
    {
      foreach (GridGroupSummaryItem item in gridView1.GroupSummary)
        if (Equals(item.Tag, column.FieldName))
          return item;
      return null;
    }

    /// <summary>
    /// Toggles a custom group summary for the clicked field: an existing one is removed, otherwise
    /// a new one is added. Its value is computed in bandedGridView1_CustomSummaryCalculate, which
    /// gives a percentage of the table-wide total.
    /// </summary>
    void currencyMenu_Click(object sender, EventArgs e)
    {
      var col = gridView1.Columns[((DXMenuItem)sender).Tag as string];
      var summary = FindColumnItem(col);
      if (summary != null)
      {
        gridView1.GroupSummary.Remove(summary);
        return;
      }
      summary = new GridGroupSummaryItem(SummaryItemType.Custom, col.FieldName, col, "Sum = {0:#,#}") { Tag = col.FieldName};
      gridView1.GroupSummary.Add(summary);
    }
    /// <summary>
    /// Asks for confirmation and continues only on Yes. Bound columns are removed from the
    /// DataTable and calculated ones from the layer's CalculatedColumns, after which the grid
    /// column goes; with no layer, or data that is not a DataTable, nothing is removed.
    /// </summary>
    void removeColumnMenu_Click(object sender, EventArgs e)
    {
      DataTable editTable = null;
      if (this.layer != null)
      {
        editTable = layer.Data as DataTable;

        if (MessageBox.Show("This will remove the selected column.  Please confirm you want to proceed.", string.Empty, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Warning) != DialogResult.Yes)
          return;
      }
      if (editTable != null)
      {
        try
        {
          GridColumn serverColumn = (sender as DXMenuItem).Tag as GridColumn;
          if(serverColumn.UnboundType == DevExpress.Data.UnboundColumnType.Bound)
            editTable.Columns.Remove(serverColumn.FieldName);
          else
            layer.CalculatedColumns.Remove(layer.CalculatedColumns[serverColumn.FieldName]);
          this.gridView1.Columns.Remove(serverColumn);
        }
        catch (Exception en)
        {
          MessageBox.Show("Could not delete column.  " + en.Message);
        }
      }
    }
    void menuLayerStatistics_Click(object sender, System.EventArgs e)
    {
      if (this.layer == null)
        return;

      var column = (sender as DXMenuItem).Tag as GridColumn;
      frmLayerStats.Show(this.layer, column.FieldName, frmLayerStats.StatTypes.ColumnStats, null);
    }
    /// <summary>
    /// Opens the set-value form for a bound column across the selected rows. It needs a DataTable
    /// layer, a column present in the table and at least two selected rows.
    /// </summary>
    void FactorMenu_Click(object sender, EventArgs e)
    {
      if (layer == null)
        return;
      DataTable dt = layer.Data as DataTable;
      if (dt != null)
      {
        GridColumn serverColumn = (sender as DXMenuItem).Tag as GridColumn;
        if (serverColumn.UnboundType != DevExpress.Data.UnboundColumnType.Bound)
        {
          MessageBox.Show("Calculated columns cannot be used in editing operations.");
          return;
        }
        DataColumn column = dt.Columns[serverColumn.FieldName];
        if (column == null)
          return;
        var changeValue = gridView1.GetSelectedRows();
        if (changeValue == null || changeValue.Length <= 1)
        {
          System.Windows.Forms.MessageBox.Show("Only one row was selected.\rChange attribute value for all rows cannot be used.");
          return;
        }
        // The array keeps one slot per selected handle, with null for handles that are not
        // DataRowViews, so its positions line up with the selection.
        DataRow[] rows = new DataRow[changeValue.Length];
        for (int i = 0; i < changeValue.Length; i++)
        {
          DataRowView drw = gridView1.GetRow(changeValue[i]) as DataRowView;
          if (drw != null)
            rows[i] = drw.Row;
          else 
            rows[i] = null;
        }
        var form = new frmSetColumnValue() 
        { 
          Manager = manager, 
          Table = dt, 
          EditColumnIndex = column.Ordinal,
          Rows = rows,
          BeginUpdateSource = BeginUpdateSource
        };
        form.ShowDialog(this);
      }
    }

    /// <summary>
    /// True starts a data update and false ends it; each call with true needs a matching call with
    /// false, or the grid stays suspended.
    /// </summary>
    public void BeginUpdateSource(bool doIt)
    {
      if (doIt)
        gridView1.BeginDataUpdate();
      else
        gridView1.EndDataUpdate();
    }

    void menuEditColumn_Click(object sender, System.EventArgs e)
    {
      this.EditColumn(sender);
    }

    /// <summary>
    /// Edits a bound column through frmEditColumn or a calculated column through frmEditCalcColumn.
    /// Either dialog is shown again after a failed edit and closes after a successful one; settings
    /// applied before a failure are not undone.
    /// </summary>
    void EditColumn(object sender)
    {
      if (this.layer == null)
        return;
      DataTable dt = layer.Data as DataTable;
      if (dt != null)
      {
        var serverColumn = (sender as DXMenuItem).Tag as GridColumn;
        if (serverColumn == null)
          return;
        
        if(serverColumn.UnboundType == DevExpress.Data.UnboundColumnType.Bound)
        {

          DataColumn column = dt.Columns[serverColumn.FieldName];
          if (column == null)
            return;
          var form = new frmEditColumn();
          form.Table = dt;
          form.EditColumnIndex = column.Ordinal;
          while (form.ShowDialog(this) == DialogResult.OK)
          {
            // Kept so the catch block can restore the properties after they have been removed
            // below.
            var oldProperties = layer.ColumnProperties[column.ColumnName];
            try
            {
              layer.ColumnProperties.Remove(column.ColumnName);

              // The comparison ignores case, so a change only in letter case is not applied.
              // Example: renaming "name" to "Name" keeps "name".
              if (string.Compare(column.ColumnName, form.ColumnName, true) != 0)
                column.ColumnName = form.ColumnName;

              if (column.AutoIncrement != form.AutoIncrement)
                column.AutoIncrement = form.AutoIncrement;

              if (column.AutoIncrementSeed != form.AutoIncrementSeed)
              {
                // AutoIncrementSeed cannot be less than AutoIncrementStep and it
                // cannot be less than AutoIncrementSeed when AutoIncrementStep is positive.
                // This code will normally set things correctly however, if a user
                // adds a new column and wants to set these to other-than defaults, we need to
                // insure the requirements are met. We could'nt find any description of
                // DataTable behavior when we create a new column, but we don't like the
                // silent setting of values to '1' when theres no indication things
                // did not work properly.
                column.AutoIncrementSeed = -1;
                column.AutoIncrementSeed = 0;
                column.AutoIncrementSeed = form.AutoIncrementSeed;
              }

              if (column.AutoIncrementStep != form.AutoIncrementStep)
              {
                // Passing through -1 first mirrors the seed handling above before the requested
                // step is set.
                column.AutoIncrementStep = -1;
                column.AutoIncrementStep = form.AutoIncrementStep;
              }

              if (column.Unique != form.Unique)
                column.Unique = form.Unique;

              // AllowDBNull is the inverse of Required, so equal values mean they disagree.
              // Example: Required true with AllowDBNull true sets AllowDBNull to false.
              if (column.AllowDBNull == form.Required)
                column.AllowDBNull = !form.Required;

              if (column.MaxLength != form.MaxLength)
                column.MaxLength = form.MaxLength;

              if (column.ReadOnly != form.ReadOnly)
                column.ReadOnly = form.ReadOnly;

              // DataColumn refuses a type change once the column holds data, and that exception
              // lands in the catch below.
              if (form.DataType != column.DataType)
                column.DataType = form.DataType;


              // Stored under the possibly renamed column name.
              layer.ColumnProperties[column.ColumnName] = form.ColumnProperties;

              // Fills every live row from the expression; a blank expression leaves the values
              // unchanged.
              ComputeExpr(dt, column.ColumnName, form.InitialExpression);

              // The key becomes this single column or is cleared completely, so other columns in a
              // multi-column key are dropped either way.
              if (dt.PrimaryKey.Contains(column))
              {
                if (!form.Key)
                  dt.PrimaryKey = new DataColumn[0];
              }
              else
              {
                if (form.Key)
                  dt.PrimaryKey = new DataColumn[] { column };
              }
            }
            catch (Exception ex)
            {
              // Unless new ones were stored, the old properties go back under the current name.
              if (!layer.ColumnProperties.ContainsColumn(column.ColumnName))
              {
                oldProperties.ColumnName = column.ColumnName;
                layer.ColumnProperties[column.ColumnName] = oldProperties;
              }
              MessageBox.Show("Cannot edit the column: " + ex.Message);
              // Reopens the dialog with the user's entries so the edit can be corrected or
              // cancelled.
              continue;
            }
            return;
          }
        }
        else
        {
          var cc = layer.CalculatedColumns[serverColumn.FieldName];
          if(cc == null)
            return;
          var form = new frmEditCalcColumn();
          form.Table = dt;
          form.EditColumnIndex = layer.CalculatedColumns.IndexOf(cc);
          while (form.ShowDialog(this) == DialogResult.OK)
          {
            try
            {

              // Renaming changes both the calculated column and the grid column's FieldName, so
              // the unbound lookup by field name keeps finding it.
              if (string.Compare(cc.Name, form.ColumnName, true) != 0)
              {
                cc.Name = form.ColumnName;
                serverColumn.FieldName = cc.Name;
              }


              cc.Script = form.Expression;
              cc.ColumnType = form.DataType;
              serverColumn.UnboundType = ToUnbound(cc.ColumnType);
              cc.Format = form.Format;
              if (form.DataType == CalculatedColumn.ColumnTypeEnum.Float || form.DataType == CalculatedColumn.ColumnTypeEnum.Int)
              {
                serverColumn.DisplayFormat.FormatType = FormatType.Numeric;
                serverColumn.DisplayFormat.FormatString = form.Format;
                serverColumn.GroupFormat.FormatType = FormatType.Numeric;
                serverColumn.GroupFormat.FormatString = form.Format;
              }
            }
            catch (Exception ex)
            {
              MessageBox.Show("Cannot edit the column: " + ex.Message);
              continue;
            }
            return;
          }
        }
      }
    }

    void newColMenu_Click(object sender, EventArgs e)
    {
      NewColumnCommand((sender as DXMenuItem).Tag as GridColumn);
    }

    /// <summary>
    /// Adds a table column from the dialog settings, stores its column properties, places a grid
    /// column right after the clicked one and fills it from the initial expression. On failure the
    /// column is taken out of the table and the grid again and the dialog reopens.
    /// </summary>
    void NewColumnCommand(GridColumn beforeColumn)
    {
      if (this.layer == null)
        return;
      DataTable dt = layer.Data as DataTable;
      if (dt != null)
      {
            
        var form = new frmEditColumn();
            
        form.Table = dt;
        form.EditColumnIndex = -1;
        form.InitialExpression = string.Empty;

        while (form.ShowDialog(this) == DialogResult.OK)
        {
          DataColumn column = new DataColumn(form.ColumnName, form.DataType);
          try
          {

            column.AutoIncrement = form.AutoIncrement;
            column.AutoIncrementSeed = form.AutoIncrementSeed;
            column.AutoIncrementStep = form.AutoIncrementStep;

            {
              dt.Columns.Add(column);
              layer.ColumnProperties[form.ColumnName] = form.ColumnProperties;
              // With no clicked column the new grid column goes first.
              int index = 0;
              if (beforeColumn != null)
                index = beforeColumn.VisibleIndex + 1;
              gridView1.Columns.Add(new GridColumn() { FieldName = form.ColumnName, Caption = form.ColumnName, VisibleIndex = index });
              ComputeExpr(dt, form.ColumnName, form.InitialExpression);
            }

          }
          catch (Exception ex)
          {
            // Table equals dt only if the Add succeeded, so rollback runs only for a column that
            // was actually added.
            if (column.Table == dt)
            {
              dt.Columns.Remove(column);
              var added = gridView1.Columns.Cast<GridColumn>().FirstOrDefault(c => c.FieldName == form.ColumnName);
              if (added != null)
                gridView1.Columns.Remove(added);
            }
            MessageBox.Show("Cannot create the column: " + ex.Message);
            continue;
          }
          return;
        }
      }
    }

    /// <summary>
    /// Evaluates a script for every live row and writes the result into the column, skipping blank
    /// expressions. BeginLoadData suspends notifications, index upkeep and constraints during the
    /// fill, and the finally block restores events, ends loading and closes the wait form even when
    /// a row fails; EndLoadData may itself throw if the new values break a constraint.
    /// </summary>
    void ComputeExpr(DataTable table, string colName, string expr)
    {
      if (string.IsNullOrWhiteSpace(expr))
        return;
      this.splashScreenManager1.ShowWaitForm();
      this.splashScreenManager1.SetWaitFormDescription("Calculating Values...");
      try
      {
        table.BeginLoadData();
        table.RespondToEvents(false);
        CalculatedColumn calc = new CalculatedColumn();
        calc.Script = expr;
        // The calculation is told the column's system type before any row is evaluated.
        calc.ColumnSystemType = table.Columns[colName].DataType;
        foreach (DataRow row in table.Rows)
        {
          // Deleted and detached rows are skipped, since reading or writing their values throws.
          if (row.RowState == DataRowState.Deleted || row.RowState == DataRowState.Detached)
            continue;
          row[colName] = calc.Calculation(row);
        }
      }
      finally
      {
        table.RespondToEvents(true);
        table.EndLoadData();
        this.splashScreenManager1.CloseWaitForm();
      }
    }

    void newCalcColMenu_Click(object sender, EventArgs e)
    {
      NewCalcColumnCommand((sender as DXMenuItem).Tag as GridColumn);
    }

    /// <summary>
    /// The insert position is computed once, before the dialog loop; a failed attempt reopens the
    /// dialog and a success leaves the loop.
    /// </summary>
    void NewCalcColumnCommand(GridColumn beforeColumn)
    {
      if (this.layer == null)
        return;
      DataTable dt = layer.Data as DataTable;
      if (dt != null)
      {
            
        var form = new frmEditCalcColumn();
        int index = gridView1.Columns.Count;
        if (beforeColumn != null)
          index = beforeColumn.VisibleIndex + 1;
        form.Table = dt;
        form.EditColumnIndex = -1;
        while (form.ShowDialog(this) == DialogResult.OK)
        {
          try
          {
            string newColName = form.ColumnName;
            string newColExpr = form.Expression;
            string newColFormat = form.Format;
            CalculatedColumn.ColumnTypeEnum newColType = form.DataType;
            NewCalcColumn(index, newColName, newColExpr, newColFormat, newColType);
          }
          catch (Exception ex)
          {
            MessageBox.Show("Cannot create the column: " + ex.Message);
            continue;
          }
        break;
        }
      }
    }

    /// <summary>
    /// The calculated column is added to the layer before its grid column, so when the grid first
    /// asks for unbound values, the lookup by field name in gridView1_CustomUnboundColumnData
    /// already finds it.
    /// </summary>
    void NewCalcColumn(int index, string name, string expr, string format, CalculatedColumn.ColumnTypeEnum type)
    {
      CalculatedColumn newColumn = new CalculatedColumn();
      newColumn.Name = name;
      newColumn.Script = expr;
      newColumn.Format = format;
      newColumn.ColumnType = type;
      this.layer.CalculatedColumns.Add(newColumn);
      var col = new GridColumn() { FieldName = name, Caption = name, VisibleIndex = index, UnboundType = ToUnbound(type) };
      if (type == CalculatedColumn.ColumnTypeEnum.Float || type == CalculatedColumn.ColumnTypeEnum.Int)
      {
        col.DisplayFormat.FormatType = FormatType.Numeric;
        col.DisplayFormat.FormatString = format;
        col.GroupFormat.FormatType = FormatType.Numeric;
        col.GroupFormat.FormatString = format;
      }
      this.gridView1.Columns.Add(col);
    }

    /// <summary>
    /// Maps calculated column types to unbound grid types; Percent maps to Object, and any value
    /// without a case, Time included, falls back to Decimal.
    /// </summary>
    static DevExpress.Data.UnboundColumnType ToUnbound(CalculatedColumn.ColumnTypeEnum type)
    {
      DevExpress.Data.UnboundColumnType ret = DevExpress.Data.UnboundColumnType.Decimal;
      switch (type)
      {
        case CalculatedColumn.ColumnTypeEnum.Bool:
          ret = DevExpress.Data.UnboundColumnType.Boolean;
          break;
        case CalculatedColumn.ColumnTypeEnum.Date:
          ret = DevExpress.Data.UnboundColumnType.DateTime;
          break;
        case CalculatedColumn.ColumnTypeEnum.Int:
          ret = DevExpress.Data.UnboundColumnType.Integer;
          break;
        case CalculatedColumn.ColumnTypeEnum.Float:
          ret = DevExpress.Data.UnboundColumnType.Decimal;
          break;
        case CalculatedColumn.ColumnTypeEnum.String:
          ret = DevExpress.Data.UnboundColumnType.String;
          break;
        case CalculatedColumn.ColumnTypeEnum.Percent:
          ret = DevExpress.Data.UnboundColumnType.Object;
          break;

      }
      return ret;
    }



    void copyToClipHtmlMenu_Click(object sender, EventArgs e)
    {
      CopySelectedAsHtml();
    }

    /// <summary>
    /// Exports the grid view to HTML in memory, reads it back as text and puts the markup on the
    /// clipboard as plain text; failures are shown in a message box.
    /// </summary>
    public void CopySelectedAsHtml()
    {
      if (IsCopyProtected())
        return;

      try
      {
        MemoryStream htmlStream = new MemoryStream();
        DevExpress.XtraPrinting.HtmlExportOptions export = new DevExpress.XtraPrinting.HtmlExportOptions("Use Excel", Application.ProductName, true);

        gridView1.ExportToHtml(htmlStream, export);

        // Export leaves the position at the end of the stream, so it is rewound before reading.
        htmlStream.Position = 0;

        System.IO.StreamReader contents = new StreamReader(htmlStream);

        Clipboard.SetText(contents.ReadToEnd());
      }
      catch (Exception ex)
      {
        MessageBox.Show(StringTable.alp(-136103114) + ex.Message);
      }
    }

    #region RestoreLayout/SaveLayout

    /// <summary>
    /// Helper function to restore the layout of the grid control from a default, if one is set, when the data is
    /// initially set.
    /// </summary>
    public void RestoreLayout()
    {
      // Holding Shift while data is bound skips the saved layout, leaving the grid's default
      // arrangement.
      if(Control.ModifierKeys !=Keys.Shift)
      if (this.layer != null && !string.IsNullOrWhiteSpace(this.layer.GridLayout))
      {
        SetLayoutString(this.layer.GridLayout);
      }
    }

    /// <summary>
    /// Apply a serialized string of layout data, usually from the Layer object, to the GridView.
    /// </summary>
    /// <param name="ser"></param>
    public void SetLayoutString(string ser)
    {
      // The string may begin with an EditorShowModeEnum name before the first '<', followed by the
      // layout XML. Example: "PopupForm<...>" sets EditFormShowMode to PopupForm and restores from
      // "<...>". A prefix that does not parse is still stripped, a string with no prefix is used
      // whole, and restore errors are swallowed.
      if (ser == null)
        return;
      int i = ser.IndexOf('<');
      string s = ser;
      if (i > 0)
      {
        if (Enum.TryParse(ser.Substring(0, i), out EditorShowModeEnum result))
          EditFormShowMode = result;
        s = ser.Substring(i);
      }
      var s0 = new MemoryStream();
      // StreamWriter writes UTF-8 by default; the writer is flushed and left open, because
      // disposing it would close the stream before the restore reads it.
      var sw = new StreamWriter(s0);
      sw.Write(s);
      sw.Flush();
      s0.Position = 0;
      try
      {
        gridView1.RestoreLayoutFromStream(s0);
      }
      catch
      {

      }
      
    }

    /// <summary>
    /// Get a serialized string of layout data
    /// </summary>
    /// <returns></returns>
    public string GetLayoutString()
    {
      // Writes the editing-mode name and then the grid layout XML into the same stream, the shape
      // SetLayoutString splits apart. The writer is flushed but not disposed, since disposing
      // would close the stream before SaveLayoutToStream writes.
      var stream = new MemoryStream();
      var sw = new StreamWriter(stream);
      sw.Write(EditFormShowMode);
      sw.Flush();
      gridView1.SaveLayoutToStream(stream);
      stream.Position = 0;
      string ret = new StreamReader(stream).ReadToEnd();
      return ret;
    }

    /// <summary>
    /// Save the current layout of the GridView to the current Layer.
    /// </summary>
    public void SaveLayout()
    {
      if (layer != null)
      {
        layer.GridLayout = GetLayoutString();
      }
    }

    #endregion

    /// <summary>
    /// When true, grid filter changes and source refreshes are pushed to the layer's spatial
    /// visibility.
    /// </summary>
    public bool AutoHideOnFiltered { get; set; } = true;

    /// <summary>
    /// A negative source index counts as visible; otherwise the row is visible when its handle has
    /// a visible index, which is negative for rows the view hides, as by a filter.
    /// </summary>
    public bool IsRowVisible(int sourceIndex)
    {
      if (sourceIndex < 0)
        return true;
      return gridView1.GetVisibleIndex(gridView1.GetRowHandle(sourceIndex)) >= 0;
    }

    public bool IsRowVisible(DataRow dr)
    {
      if (layer == null)
        return false;
      DataTable dt = layer.Data as DataTable;

      // A row not found in the table gives index -1, which the overload above reports as visible.
      return IsRowVisible(dt.Rows.IndexOf(dr));
    }

    /// <summary>
    /// Recomputes which of the layer's features are visible, then repaints; errors are shown rather
    /// than thrown, so filter handlers never fail.
    /// </summary>
    private void LayerFilters_UpdateFilters()
    {
      try
      {
        if (this.layer != null)
        {
          BrireLix.Spatial.VU.Filtering.Manager.UpdateLayerVisibility(this.layer);
          this.manager?.RefreshScenes();
        }
      }
      catch (Exception ex)
      {
        MessageBox.Show(@"Error updating filters: " + ex.Message);
      }
    }

    void gridView1_ColumnFilterChanged(object sender, EventArgs e)
    {
      if (AutoHideOnFiltered == true)
      {
        LayerFilters_UpdateFilters();
        this.manager?.FireFilteredChanged();
      }
    }

    /// <summary>
    /// Same push as the automatic path, done whether or not AutoHideOnFiltered is set.
    /// </summary>
    public void ApplyFiltersToSpatial()
    {
      LayerFilters_UpdateFilters();
      this.manager?.FireFilteredChanged();
    }

    public void SetFocusedRow(int index)
    {
      gridView1.FocusedRowHandle = gridView1.GetRowHandle(index);
    }

    public string EditFormCaption
    {
      get => gridView1.OptionsEditForm.FormCaptionFormat;
      set => gridView1.OptionsEditForm.FormCaptionFormat = value;
    }

    /// <summary>
    /// Three editing modes map to the grid's GridEditingMode. EditForm and EditFormInplace both
    /// read as InplaceForm, and the setter writes EditForm for it, so a round trip turns
    /// EditFormInplace into EditForm; unknown values read and write as Inplace.
    /// </summary>
    public EditorShowModeEnum EditFormShowMode
    {
      get
      {
        switch (gridView1.OptionsBehavior.EditingMode)
        {
          case GridEditingMode.EditFormInplaceHideCurrentRow:
            return EditorShowModeEnum.PopupForm;
          case GridEditingMode.EditForm:
          case GridEditingMode.EditFormInplace:
            return EditorShowModeEnum.InplaceForm;
          case GridEditingMode.Inplace:
            return EditorShowModeEnum.Inplace;
          default:
            return EditorShowModeEnum.Inplace;
        }
      }
      set
      {
        switch (value)
        {
          case EditorShowModeEnum.Inplace:
            gridView1.OptionsBehavior.EditingMode = GridEditingMode.Inplace;
            break;
          case EditorShowModeEnum.InplaceForm:
            gridView1.OptionsBehavior.EditingMode = GridEditingMode.EditForm;
            break;
          case EditorShowModeEnum.PopupForm:
            gridView1.OptionsBehavior.EditingMode = GridEditingMode.EditFormInplaceHideCurrentRow;
            break;
          default:
            gridView1.OptionsBehavior.EditingMode = GridEditingMode.Inplace;
            break;
        }
      }
    }

    /// <summary>
    /// Runs only for columns without an editor yet; ProcessCellEdit assigns a permanent ColumnEdit
    /// when a lookup applies, so later calls for that column skip it.
    /// </summary>
    void bandedGridView1_CustomRowCellEdit(object sender, CustomRowCellEditEventArgs e)
    {
      if (e.Column.ColumnEdit == null)
      {
        string fieldName = e.Column.FieldName;
        var gridView = sender as GridView;
        ProcessCellEdit(fieldName, gridView);
      }
    }

    /// <summary>
    /// Configures a column from its layer's column properties, only when the view's source is a
    /// DataView with an owning layer. A lookup layer or lookup list gives a grid lookup editor and
    /// returns at once, so the read-only and visibility settings at the end apply only to columns
    /// without a lookup.
    /// </summary>
    void ProcessCellEdit(string fieldName, GridView gridView)
    {
      DataView view = gridView.DataSource as DataView;
      if (view == null)
        return;
      DataTable table = view.Table;
      if (table != null)
      {
        Layer owner = Layer.FromObject(table);
        if (owner != null)
        {
          ColumnProperties p = owner.ColumnProperties[fieldName];
          // The grid column is found by the property's own ColumnName, not by the field name
          // passed in.
          GridColumn serverColumn = p == null ? null : gridView.Columns.ColumnByFieldName(p.ColumnName);
          DataColumn dataColumn = table.Columns[fieldName];
          if (p != null && serverColumn != null)
          {
            if (p.LookupLayer != null)
            {
              RepositoryItemGridLookUpEdit edit = new RepositoryItemGridLookUpEdit();
              edit.DataSource = p.LookupLayer.Data;
              edit.DisplayMember = p.DisplayColumnName;
              edit.ValueMember = p.ValueColumnName;
              edit.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
              edit.NullText = string.Empty;
              edit.AllowNullInput = dataColumn.AllowDBNull ? DefaultBoolean.True : DefaultBoolean.False;
              gridControl.RepositoryItems.Add(edit);
              serverColumn.ColumnEdit = edit;
              return;
            }
            // A fixed list is shown through its Text member and stored through its Value member.
            if (p.LookupList.Count > 0)
            {
              RepositoryItemGridLookUpEdit edit = new RepositoryItemGridLookUpEdit();
              edit.DataSource = p.LookupList;
              edit.DisplayMember = "Text";
              edit.ValueMember = "Value";
              edit.BestFitMode = DevExpress.XtraEditors.Controls.BestFitMode.BestFitResizePopup;
              edit.NullText = string.Empty;
              if (dataColumn != null)
                edit.AllowNullInput = dataColumn.AllowDBNull ? DefaultBoolean.True : DefaultBoolean.False;
              gridControl.RepositoryItems.Add(edit);
              serverColumn.ColumnEdit = edit;
              return;
            }
            // A non-empty format is applied to numeric or date/time columns; with an empty format,
            // double and float columns get a default numeric format string.
            if (p.Format != string.Empty)
            {
              if (serverColumn.ColumnType == typeof(double) || serverColumn.ColumnType == typeof(float) || serverColumn.ColumnType == typeof(int) ||
                  serverColumn.ColumnType == typeof(long) || serverColumn.ColumnType == typeof(decimal) || serverColumn.ColumnType == typeof(short))
              {
                serverColumn.DisplayFormat.FormatType = FormatType.Numeric;
                serverColumn.DisplayFormat.FormatString = p.Format;
              }
              else if (serverColumn.ColumnType == typeof(DateTime) || serverColumn.ColumnType == typeof(TimeSpan))
              {
                serverColumn.DisplayFormat.FormatType = FormatType.DateTime;
                serverColumn.DisplayFormat.FormatString = p.Format;
              }
            }
            else if (serverColumn.ColumnType == typeof(double) || serverColumn.ColumnType == typeof(float))
            {
              serverColumn.DisplayFormat.FormatType = FormatType.Numeric;
              serverColumn.DisplayFormat.FormatString = StringTable.alp(-136110239);
            }
            if (dataColumn != null)
              serverColumn.OptionsColumn.ReadOnly = dataColumn.ReadOnly;
            serverColumn.Visible = p.Visible;
          }
        }
      }
    }


    /// <summary>
    /// The detail level reuses gridView1 as its view and turns on the new-item row at the bottom.
    /// </summary>
    private void bandedGridView1_MasterRowGetLevelDefaultView(object sender, MasterRowGetLevelDefaultViewEventArgs e)
    {
      gridView1.OptionsView.NewItemRowPosition = NewItemRowPosition.Bottom;
      e.DefaultView = gridView1;
    }

    void bandedGridView1_CustomRowCellEditForEditing(object sender, CustomRowCellEditEventArgs e)
    {
      if (e.Column.ColumnEdit == null)
      {
        string fieldName = e.Column.FieldName;
        var gridView = sender as GridView;
        ProcessCellEdit(fieldName, gridView);
      }
    }

    static bool IsNumber(Type type)
    {
      if (type == typeof(double) || type == typeof(float) || type == typeof(decimal) || type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(byte))
        return true;
      return false;
    }
    /// <summary>
    /// Gives a group's share of the table-wide total as a percentage. Start resets the field's
    /// state, Calculate adds each non-null value, or 1 per non-null cell for non-numeric columns,
    /// and Finalize divides by the table total and multiplies by 100. Example: group values 10 and
    /// 30 with a table total of 200 give 20.
    /// </summary>
    void bandedGridView1_CustomSummaryCalculate(object sender, CustomSummaryEventArgs e)
    {
      GridSummaryItem si = e.Item as GridSummaryItem;
      GridView view = sender as GridView;
      // The column is found through the summary's Tag, so only summaries tagged with a field name,
      // as currencyMenu_Click makes them, are computed here.
      GridColumn column = view.Columns[si.Tag as string];
      if (column == null)
        return;
      if(e.SummaryProcess ==  CustomSummaryProcess.Start)
      {
        summaries[column.FieldName] = new CellSummaryState 
        {
          runningTotal = 0,
          usesNumericSum = IsNumber(column.ColumnType),
          sourceTable = view.GridControl.DataSource as DataTable
        };
      }
      if(e.SummaryProcess == CustomSummaryProcess.Calculate)
      {
        var calc = summaries[column.FieldName];
        var row = view.GetDataRow(e.RowHandle);
        if(!row.IsNull(column.FieldName))
        {
          if (calc.usesNumericSum)
          {
            var value = row[column.FieldName];
            calc.runningTotal += Convert.ToDouble(value);
          }
          else
            calc.runningTotal += 1;
        }
      }
      if (e.SummaryProcess == CustomSummaryProcess.Finalize)
      {
        var calc = summaries[column.FieldName];
        DataTable table = calc.sourceTable;
        string key = calc.usesNumericSum
          ? StringTable.alp(-136103050) + column.FieldName + StringTable.alp(-136179891)
          : StringTable.alp(-136103069) + column.FieldName + StringTable.alp(-136179891);
        // The denominator is computed once per key and reused until calibration is cleared on
        // rebind; in count mode it counts every live row, including rows whose cell is null.
        if (!calibration.TryGetValue(key, out double cal))
        {
          cal = 0;
          if (table != null)
          {

            if (calc.usesNumericSum)
            {
              foreach (DataRow r in table.Rows)
              {
                if (r.RowState == DataRowState.Deleted || r.RowState == DataRowState.Detached || r.IsNull(column.FieldName))
                  continue;
                cal += Convert.ToDouble(r[column.FieldName]);
              }
            }
            else
            {
              foreach (DataRow r in table.Rows)
              {
                if (r.RowState == DataRowState.Deleted || r.RowState == DataRowState.Detached)
                  continue;
                cal += 1;
              }
            }
          }
          calibration[key] = cal;
        }
        // With a zero denominator the double division gives Infinity or NaN instead of throwing.
        e.TotalValue = calc.runningTotal / cal * 100;
      }
    }

    private void gridView1_ProcessGridKey(object sender, KeyEventArgs e)
    {
      // Consuming the key leaves copying to the menu commands, each of which checks
      // IsCopyProtected.
      if (e.Control && e.KeyCode == Keys.C) // Prevent Copy via Ctrl+C
        e.Handled = true;
    }

    /// <summary>
    /// Runs the layer's row-changed script with the row and the layer's engine exposed as script
    /// variables. Script errors are rethrown as a plain Exception carrying the script error text;
    /// the engine is shared, so a row of neither type leaves the previous row value in place.
    /// </summary>
    void bandedGridView1_ValidateRow(object sender, ValidateRowEventArgs e)
    {
      if (!string.IsNullOrWhiteSpace(layer.RowChangedScript))
      {
        if (engine == null)
          engine = Layer.CreateScriptEngine();
        try
        {
          // Provide the current row values as a variable
          if (e.Row is DataRowView drv1)
            engine.SetValue(StringTable.alp(-136183069), new Layer.DataRowWrapper(drv1.Row));
          else
          if (e.Row is IRow table)
            engine.SetValue(StringTable.alp(-136183069), new Layer.TableRowWrapper(table));
          engine.SetValue(StringTable.alp(-136183075), Layer?.Engine);
          engine.Execute(layer.RowChangedScript);

        }
        catch (JavaScriptException js)
        {
          throw new Exception(js.ToString());
        }

      }
    }

    

    void PrintPreviewMenu_Click(object sender, EventArgs e)
    {
      if (IsCopyProtected())
        return;
      HandlePrintPreview();
    }


    /// <summary>
    /// Checks protection itself as well, so direct callers are covered too; print styles are turned
    /// on before the ribbon preview opens.
    /// </summary>
    public void HandlePrintPreview()
    {
      if (IsCopyProtected())
        return;
      gridView1.OptionsPrint.UsePrintStyles = true;
      gridView1.ShowRibbonPrintPreview();
    }

    void exportToExceltoolStripMenuItem_Click(object sender, EventArgs e)
    {
      if (IsCopyProtected())
        return;
      this.ExportXls();
    }

    /// <summary>
    /// Asks for a target file and exports the view as xlsx; export errors are shown, and cancelling
    /// the dialog does nothing.
    /// </summary>
    public void ExportXls()
    {
      if (IsCopyProtected())
        return;
      SaveFileDialog sav = new SaveFileDialog
      {
        Title = "Export Data",
        DefaultExt = "xlsx",
        Filter = "Excel files|*.xlsx|All files|*.*"
      };
      if (sav.ShowDialog() == DialogResult.OK)
      {
        try
        {
          gridView1.ExportToXlsx(sav.FileName);
        }
        catch (Exception ex)
        {
          MessageBox.Show("Cannot export file. " + ex.Message);
        }
      }
    }

    void layerProperties_ButtonClick(object sender, DevExpress.Utils.FlyoutPanelButtonClickEventArgs e)
    {
      if (e.Button.Caption == "Close")
      {
        // Closing the flyout grid's editor first commits any pending cell edit before the panel
        // hides.
        this.gridView4.CloseEditor();
        this.HidePopupPanel();
      }
    }

    void gridView4_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
    {
      UpdateGridView();
    }

    /// <summary>
    /// The flyout's focused row is a GridColumn of the main view, because the flyout grid is bound
    /// to gridView1.Columns. While the flyout is open that column gets the marker image and is
    /// scrolled into view; every other column, and all of them once the flyout is closed, lose the
    /// image.
    /// </summary>
    void UpdateGridView()
    {
      GridColumn col = gridView4.GetFocusedRow() as GridColumn;
      foreach (GridColumn c in gridView1.Columns)
      {
        // Only the column focused in the open flyout keeps the marker image.
        if ((c != col || !flyout_layerProperties.Visible) && c.Image != null)
          c.Image = null;
      }
      if (this.flyout_layerProperties.Visible && col != null)
        if (col.Visible)
        {
          gridView1.MakeColumnVisible(col);
          col.Image = ImageResources.GetBitmap034();
        }
    }

    private void UcGrid_Resize(object sender, EventArgs e)
    {
      // The flyout is kept at two thirds of the control height. Example: Height 428 gives 856 / 3
      // = 285 in integer division; an open flyout's form is resized as well.
      flyout_layerProperties.Height = 2 * Height / 3;

      if (flyout_layerProperties.Visible == true)
        flyout_layerProperties.FlyoutPanelState.Form.Height = 2 * Height / 3;

    }

    void gridView1_MasterRowExpanded(object sender, DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventArgs e)
    {
      // Fits the columns of the detail view that was just expanded.
      GridView view = (gridView1.GetVisibleDetailView(e.RowHandle) as GridView);
      view.BestFitColumns();
    }

    /// <summary>
    /// Evaluates the layer's before-edit script with the focused DataRow and the layer's engine
    /// exposed; only a result of boolean true lets the editor open. Any other value cancels, and a
    /// script error cancels and shows the message.
    /// </summary>
    private void gridView1_ShowingEditor(object sender, CancelEventArgs e)
    {
      if (!string.IsNullOrWhiteSpace(this.layer.RowBeforeEditScript))
      {
        if (this.engine == null)
          this.engine = Layer.CreateScriptEngine();

        try
        {
          // Provide the current row values as a variable
          this.engine.SetValue(StringTable.alp(-136183069), new Layer.DataRowWrapper(this.gridView1.GetFocusedDataRow()));

          this.engine.SetValue(StringTable.alp(-136183075), this.Layer?.Engine);

          JsValue ok = this.engine.Evaluate(this.layer.RowBeforeEditScript);

          e.Cancel = !(ok == JsBoolean.True);
        }
        catch (JavaScriptException js)
        {
          e.Cancel = true;
          MessageBox.Show("Cannot edit the row due to script constraints.\r" + js.ToString());
        }
      }
    }

    /// <summary>
    /// Same before-edit script as for in-place editing, but instead of cancelling, every control in
    /// the edit form except buttons is disabled or enabled, so the form can still be closed when
    /// editing is refused.
    /// </summary>
    private void gridView1_ShowingPopupEditForm(object sender, ShowingPopupEditFormEventArgs e)
    {
      if (!string.IsNullOrWhiteSpace(this.layer.RowBeforeEditScript))
      {
        if (this.engine == null)
          this.engine = Layer.CreateScriptEngine();

        try
        {
          // Provide the current row values as a variable
          this.engine.SetValue(StringTable.alp(-136183069), new Layer.DataRowWrapper(this.gridView1.GetFocusedDataRow()));

          this.engine.SetValue(StringTable.alp(-136183075), this.Layer?.Engine);

          JsValue ok = this.engine.Evaluate(this.layer.RowBeforeEditScript);

          if (!(ok == JsBoolean.True))
          {
            foreach( Control c in e.EditForm.Controls)
            {
              if (c is Button == false)
                c.Enabled = false;
            }
          }
          else
          {
            foreach (Control c in e.EditForm.Controls)
            {
              if (c is Button == false)
                c.Enabled = true;
            }
          }
        }
        catch (JavaScriptException js)
        {
          foreach (Control c in e.EditForm.Controls)
          {
            if (c is Button == false)
              c.Enabled = false;
          }
          MessageBox.Show("Cannot edit the row due to script constraints.\r" + js.ToString());
        }
      }
    }

    void gridView4_CellValueChanged(object sender, CellValueChangedEventArgs e)
    {
      // A change made in the flyout alters a live column of gridView1, so the main view refreshes
      // to show it.
      gridView1.RefreshData();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates the context menu, the main grid, the properties flyout and its column grid, and
    /// wires every event handler used above; the constructor calls it before touching any control
    /// field.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.Windows.Forms.ContextMenuStrip contextMenuGrid;
      DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions buttonImageOptions1 = new DevExpress.XtraEditors.ButtonsPanelControl.ButtonImageOptions();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucGrid));
      this.menuZoom = new System.Windows.Forms.ToolStripMenuItem();
      this.menuZoomHighlight = new System.Windows.Forms.ToolStripMenuItem();
      this.menuPan = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
      this.menuHall = new System.Windows.Forms.ToolStripMenuItem();
      this.menuUnhighlightAll = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripSeparator();
      this.menuCopy = new System.Windows.Forms.ToolStripMenuItem();
      this.menuCopHtml = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripSeparator();
      this.menuExport = new System.Windows.Forms.ToolStripMenuItem();
      this.exportToExceltoolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.menuPrintPreview = new System.Windows.Forms.ToolStripMenuItem();
      this.menuProperties = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem7 = new System.Windows.Forms.ToolStripSeparator();
      this.menuHighlightInGraphics = new System.Windows.Forms.ToolStripMenuItem();
      this.menuUnhighlightInGraphics = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem8 = new System.Windows.Forms.ToolStripSeparator();
      this.menuDel = new System.Windows.Forms.ToolStripMenuItem();
      this.gridControl = new DevExpress.XtraGrid.GridControl();
      this.gridView1 = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.flyout_layerProperties = new DevExpress.Utils.FlyoutPanel();
      this.flyoutPanelControl1 = new DevExpress.Utils.FlyoutPanelControl();
      this.gridColumns = new DevExpress.XtraGrid.GridControl();
      this.gridView4 = new DevExpress.XtraGrid.Views.Grid.GridView();
      this.gridColumn1 = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridColumn2 = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridColumn3 = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridColumn4 = new DevExpress.XtraGrid.Columns.GridColumn();
      this.gridColumn5 = new DevExpress.XtraGrid.Columns.GridColumn();
      this.splashScreenManager1 = new DevExpress.XtraSplashScreen.SplashScreenManager(this, typeof(global::BrireLix.Spatial.Controls.Forms.WaitForm), true, true, typeof(System.Windows.Forms.UserControl));
      contextMenuGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
      contextMenuGrid.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView1)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.flyout_layerProperties)).BeginInit();
      this.flyout_layerProperties.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.flyoutPanelControl1)).BeginInit();
      this.flyoutPanelControl1.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.gridColumns)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView4)).BeginInit();
      this.SuspendLayout();
      // 
      // contextMenuGrid
      // 
      contextMenuGrid.ImageScalingSize = new System.Drawing.Size(32, 32);
      contextMenuGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.menuZoom,
        this.menuZoomHighlight,
        this.menuPan,
        this.toolStripMenuItem2,
        this.menuHall,
        this.menuUnhighlightAll,
        this.toolStripMenuItem4,
        this.menuCopy,
        this.menuCopHtml,
        this.toolStripMenuItem6,
        this.menuExport,
        this.menuPrintPreview,
        this.menuProperties,
        this.toolStripMenuItem7,
        this.menuHighlightInGraphics,
        this.menuUnhighlightInGraphics,
        this.toolStripMenuItem8,
        this.menuDel});
      contextMenuGrid.Name = "contextMenuGrid";
      contextMenuGrid.Size = new System.Drawing.Size(199, 528);
      contextMenuGrid.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuGrid_Opening);
      // 
      // menuZoom
      // 
      this.menuZoom.Image = ImageResources.GetBitmap216();
      this.menuZoom.Name = "menuZoom";
      this.menuZoom.Size = new System.Drawing.Size(198, 38);
      this.menuZoom.Text = StringTable.alp(-136150257);
      this.menuZoom.Click += new System.EventHandler(this.zoomAllMenu_Click);
      // 
      // menuZoomHighlight
      // 
      this.menuZoomHighlight.Name = "menuZoomHighlight";
      this.menuZoomHighlight.Size = new System.Drawing.Size(198, 38);
      this.menuZoomHighlight.Text = StringTable.alp(-136072484);
      this.menuZoomHighlight.Click += new System.EventHandler(this.ZoomSelectedHighlightMenu_Click);
      // 
      // menuPan
      // 
      this.menuPan.Image = ImageResources.GetBitmap098();
      this.menuPan.Name = "menuPan";
      this.menuPan.Size = new System.Drawing.Size(198, 38);
      this.menuPan.Text = StringTable.alp(-136056412);
      this.menuPan.Click += new System.EventHandler(this.PanSelectedMenu_Click);
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      this.toolStripMenuItem2.Size = new System.Drawing.Size(195, 6);
      // 
      // menuHall
      // 
      this.menuHall.Name = "menuHall";
      this.menuHall.Size = new System.Drawing.Size(198, 38);
      this.menuHall.Text = StringTable.alp(-136172990);
      this.menuHall.Click += new System.EventHandler(this.HighlightAllMenu_Click);
      // 
      // menuUnhighlightAll
      // 
      this.menuUnhighlightAll.Name = "menuUnhighlightAll";
      this.menuUnhighlightAll.Size = new System.Drawing.Size(198, 38);
      this.menuUnhighlightAll.Text = StringTable.alp(-136103415);
      this.menuUnhighlightAll.Click += new System.EventHandler(this.UnhighlightAllMenu_Click);
      // 
      // toolStripMenuItem4
      // 
      this.toolStripMenuItem4.Name = "toolStripMenuItem4";
      this.toolStripMenuItem4.Size = new System.Drawing.Size(195, 6);
      // 
      // menuCopy
      // 
      this.menuCopy.Name = "menuCopy";
      this.menuCopy.Size = new System.Drawing.Size(198, 38);
      this.menuCopy.Text = StringTable.alp(-136102358);
      this.menuCopy.Click += new System.EventHandler(this.copyToClipRowsMenu_Click);
      // 
      // menuCopHtml
      // 
      this.menuCopHtml.Name = "menuCopHtml";
      this.menuCopHtml.Size = new System.Drawing.Size(198, 38);
      this.menuCopHtml.Text = StringTable.alp(-136103363);
      this.menuCopHtml.Click += new System.EventHandler(this.copyToClipHtmlMenu_Click);
      // 
      // toolStripMenuItem6
      // 
      this.toolStripMenuItem6.Name = "toolStripMenuItem6";
      this.toolStripMenuItem6.Size = new System.Drawing.Size(195, 6);
      // 
      // menuExport
      // 
      this.menuExport.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
        this.exportToExceltoolStripMenuItem});
      this.menuExport.Name = "menuExport";
      this.menuExport.Size = new System.Drawing.Size(198, 38);
      this.menuExport.Text = StringTable.alp(-136150884);
      // 
      // exportToExceltoolStripMenuItem
      // 
      this.exportToExceltoolStripMenuItem.Image = ImageResources.GetBitmap077();
      this.exportToExceltoolStripMenuItem.Name = "exportToExceltoolStripMenuItem";
      this.exportToExceltoolStripMenuItem.Size = new System.Drawing.Size(189, 22);
      this.exportToExceltoolStripMenuItem.Text = StringTable.alp(-136103274);
      this.exportToExceltoolStripMenuItem.Click += new System.EventHandler(this.exportToExceltoolStripMenuItem_Click);
      // 
      // menuPrintPreview
      // 
      this.menuPrintPreview.Name = "menuPrintPreview";
      this.menuPrintPreview.Size = new System.Drawing.Size(198, 38);
      this.menuPrintPreview.Text = StringTable.alp(-136103231);
      this.menuPrintPreview.Click += new System.EventHandler(this.PrintPreviewMenu_Click);
      // 
      // menuProperties
      // 
      this.menuProperties.Image = ImageResources.GetBitmap147();
      this.menuProperties.Name = "menuProperties";
      this.menuProperties.Size = new System.Drawing.Size(198, 38);
      this.menuProperties.Text = StringTable.alp(-136073047);
      this.menuProperties.Click += new System.EventHandler(this.propertiesMenu_Click);
      // 
      // toolStripMenuItem7
      // 
      this.toolStripMenuItem7.Name = "toolStripMenuItem7";
      this.toolStripMenuItem7.Size = new System.Drawing.Size(195, 6);
      // 
      // menuHighlightInGraphics
      // 
      this.menuHighlightInGraphics.Name = "menuHighlightInGraphics";
      this.menuHighlightInGraphics.Size = new System.Drawing.Size(198, 38);
      this.menuHighlightInGraphics.Text = StringTable.alp(-136056359);
      this.menuHighlightInGraphics.Click += new System.EventHandler(this.ZoomAndHighlightMenu_Click);
      // 
      // menuUnhighlightInGraphics
      // 
      this.menuUnhighlightInGraphics.Name = "menuUnhighlightInGraphics";
      this.menuUnhighlightInGraphics.Size = new System.Drawing.Size(198, 38);
      this.menuUnhighlightInGraphics.Text = StringTable.alp(-136056806);
      this.menuUnhighlightInGraphics.Click += new System.EventHandler(this.UnselectInGraphicsMenu_Click);
      // 
      // toolStripMenuItem8
      // 
      this.toolStripMenuItem8.Name = "toolStripMenuItem8";
      this.toolStripMenuItem8.Size = new System.Drawing.Size(195, 6);
      // 
      // menuDel
      // 
      this.menuDel.Image = ImageResources.GetBitmap036();
      this.menuDel.Name = "menuDel";
      this.menuDel.Size = new System.Drawing.Size(198, 38);
      this.menuDel.Text = StringTable.alp(-136133165);
      this.menuDel.Click += new System.EventHandler(this.deleteSelectedMenu_Click);
      // 
      // gridControl
      // 
      this.gridControl.ContextMenuStrip = contextMenuGrid;
      this.gridControl.Cursor = System.Windows.Forms.Cursors.Default;
      this.gridControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridControl.Location = new System.Drawing.Point(0, 0);
      this.gridControl.MainView = this.gridView1;
      this.gridControl.Name = "gridControl";
      this.gridControl.Size = new System.Drawing.Size(755, 428);
      this.gridControl.TabIndex = 1;
      this.gridControl.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
        this.gridView1});
      this.gridControl.ProcessGridKey += new System.Windows.Forms.KeyEventHandler(this.gridView1_ProcessGridKey);
      // 
      // gridView1
      // 
      this.gridView1.ColumnPanelRowHeight = 0;
      this.gridView1.DetailHeight = 182;
      this.gridView1.FixedLineWidth = 1;
      this.gridView1.FooterPanelHeight = 0;
      this.gridView1.GridControl = this.gridControl;
      this.gridView1.GroupRowHeight = 0;
      this.gridView1.LevelIndent = 0;
      this.gridView1.Name = "gridView1";
      this.gridView1.OptionsBehavior.AllowIncrementalSearch = true;
      this.gridView1.OptionsBehavior.AllowPixelScrolling = DevExpress.Utils.DefaultBoolean.False;
      this.gridView1.OptionsBehavior.Editable = false;
      this.gridView1.OptionsBehavior.EditingMode = DevExpress.XtraGrid.Views.Grid.GridEditingMode.EditFormInplaceHideCurrentRow;
      this.gridView1.OptionsDetail.AllowExpandEmptyDetails = true;
      this.gridView1.OptionsDetail.EnableDetailToolTip = true;
      this.gridView1.OptionsFilter.DefaultFilterEditorView = DevExpress.XtraEditors.FilterEditorViewMode.TextAndVisual;
      this.gridView1.OptionsFilter.ShowAllTableValuesInCheckedFilterPopup = false;
      this.gridView1.OptionsFilter.UseNewCustomFilterDialog = true;
      this.gridView1.OptionsFind.FindMode = DevExpress.XtraEditors.FindMode.Always;
      this.gridView1.OptionsLayout.StoreFormatRules = true;
      this.gridView1.OptionsMenu.ShowConditionalFormattingItem = true;
      this.gridView1.OptionsMenu.ShowGroupSummaryEditorItem = true;
      this.gridView1.OptionsNavigation.EnterMoveNextColumn = true;
      this.gridView1.OptionsScrollAnnotations.ShowCustomAnnotations = DevExpress.Utils.DefaultBoolean.True;
      this.gridView1.OptionsScrollAnnotations.ShowErrors = DevExpress.Utils.DefaultBoolean.True;
      this.gridView1.OptionsScrollAnnotations.ShowFocusedRow = DevExpress.Utils.DefaultBoolean.True;
      this.gridView1.OptionsScrollAnnotations.ShowSelectedRows = DevExpress.Utils.DefaultBoolean.True;
      this.gridView1.OptionsSelection.MultiSelect = true;
      this.gridView1.OptionsView.AnimationType = DevExpress.XtraGrid.Views.Base.GridAnimationType.AnimateAllContent;
      this.gridView1.OptionsView.ColumnAutoWidth = false;
      this.gridView1.OptionsView.EnableAppearanceEvenRow = true;
      this.gridView1.OptionsView.EnableAppearanceOddRow = true;
      this.gridView1.OptionsView.GroupFooterShowMode = DevExpress.XtraGrid.Views.Grid.GroupFooterShowMode.VisibleAlways;
      this.gridView1.OptionsView.ShowAutoFilterRow = true;
      this.gridView1.OptionsView.ShowFooter = true;
      this.gridView1.OptionsView.ShowGroupedColumns = true;
      this.gridView1.PreviewIndent = 0;
      this.gridView1.RowHeight = 0;
      this.gridView1.ViewCaptionHeight = 0;
      this.gridView1.MasterRowExpanded += new DevExpress.XtraGrid.Views.Grid.CustomMasterRowEventHandler(this.gridView1_MasterRowExpanded);
      this.gridView1.MasterRowGetLevelDefaultView += new DevExpress.XtraGrid.Views.Grid.MasterRowGetLevelDefaultViewEventHandler(this.bandedGridView1_MasterRowGetLevelDefaultView);
      this.gridView1.ShowingPopupEditForm += new DevExpress.XtraGrid.Views.Grid.ShowingPopupEditFormEventHandler(this.gridView1_ShowingPopupEditForm);
      this.gridView1.CustomRowCellEdit += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.bandedGridView1_CustomRowCellEdit);
      this.gridView1.CustomRowCellEditForEditing += new DevExpress.XtraGrid.Views.Grid.CustomRowCellEditEventHandler(this.bandedGridView1_CustomRowCellEditForEditing);
      this.gridView1.PopupMenuShowing += new DevExpress.XtraGrid.Views.Grid.PopupMenuShowingEventHandler(this.gridView1_PopupMenuShowing);
      this.gridView1.CustomSummaryCalculate += new DevExpress.Data.CustomSummaryEventHandler(this.bandedGridView1_CustomSummaryCalculate);
      this.gridView1.ShowingEditor += new System.ComponentModel.CancelEventHandler(this.gridView1_ShowingEditor);
      this.gridView1.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.bandedGridView1_ValidateRow);
      this.gridView1.ColumnFilterChanged += new System.EventHandler(this.gridView1_ColumnFilterChanged);
      this.gridView1.CustomUnboundColumnData += new DevExpress.XtraGrid.Views.Base.CustomColumnDataEventHandler(this.gridView1_CustomUnboundColumnData);
      this.gridView1.DataSourceChanged += new System.EventHandler(this.gridView1_DataSourceChanged);
      // 
      // flyout_layerProperties
      // 
      this.flyout_layerProperties.Controls.Add(this.flyoutPanelControl1);
      this.flyout_layerProperties.Location = new System.Drawing.Point(183, 42);
      this.flyout_layerProperties.Margin = new System.Windows.Forms.Padding(2);
      this.flyout_layerProperties.Name = "flyout_layerProperties";
      this.flyout_layerProperties.Options.AnchorType = DevExpress.Utils.Win.PopupToolWindowAnchor.Left;
      this.flyout_layerProperties.OptionsButtonPanel.ButtonPanelHeight = 16;
      buttonImageOptions1.Image = ((System.Drawing.Image)(resources.GetObject(StringTable.alp(-136103172))));
      this.flyout_layerProperties.OptionsButtonPanel.Buttons.AddRange(new DevExpress.XtraEditors.ButtonPanel.IBaseButton[] {
        new DevExpress.Utils.PeekFormButton("Close", true, buttonImageOptions1, DevExpress.XtraBars.Docking2010.ButtonStyle.PushButton, string.Empty, -1, true, null, true, false, true, null, -1, false)});
      this.flyout_layerProperties.OptionsButtonPanel.ShowButtonPanel = true;
      this.flyout_layerProperties.OwnerControl = this.gridControl;
      this.flyout_layerProperties.Padding = new System.Windows.Forms.Padding(0, 16, 0, 0);
      this.flyout_layerProperties.Size = new System.Drawing.Size(439, 309);
      this.flyout_layerProperties.TabIndex = 2;
      this.flyout_layerProperties.ButtonClick += new DevExpress.Utils.FlyoutPanelButtonClickEventHandler(this.layerProperties_ButtonClick);
      // 
      // flyoutPanelControl1
      // 
      this.flyoutPanelControl1.Controls.Add(this.gridColumns);
      this.flyoutPanelControl1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.flyoutPanelControl1.FlyoutPanel = this.flyout_layerProperties;
      this.flyoutPanelControl1.Location = new System.Drawing.Point(0, 16);
      this.flyoutPanelControl1.Margin = new System.Windows.Forms.Padding(2);
      this.flyoutPanelControl1.Name = "flyoutPanelControl1";
      this.flyoutPanelControl1.Size = new System.Drawing.Size(439, 293);
      this.flyoutPanelControl1.TabIndex = 0;
      // 
      // gridColumns
      // 
      this.gridColumns.Dock = System.Windows.Forms.DockStyle.Fill;
      this.gridColumns.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(2);
      this.gridColumns.Location = new System.Drawing.Point(2, 2);
      this.gridColumns.MainView = this.gridView4;
      this.gridColumns.Margin = new System.Windows.Forms.Padding(2);
      this.gridColumns.Name = "gridColumns";
      this.gridColumns.Size = new System.Drawing.Size(435, 289);
      this.gridColumns.TabIndex = 0;
      this.gridColumns.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
        this.gridView4});
      // 
      // gridView4
      // 
      this.gridView4.ColumnPanelRowHeight = 0;
      this.gridView4.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
        this.gridColumn1,
        this.gridColumn2,
        this.gridColumn3,
        this.gridColumn4,
        this.gridColumn5});
      this.gridView4.DetailHeight = 182;
      this.gridView4.FixedLineWidth = 1;
      this.gridView4.FooterPanelHeight = 0;
      this.gridView4.GridControl = this.gridColumns;
      this.gridView4.GroupRowHeight = 0;
      this.gridView4.LevelIndent = 0;
      this.gridView4.Name = "gridView4";
      this.gridView4.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.False;
      this.gridView4.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.False;
      this.gridView4.OptionsCustomization.CustomizationFormSearchBoxVisible = true;
      this.gridView4.OptionsFilter.UseNewCustomFilterDialog = true;
      this.gridView4.OptionsImageLoad.AnimationType = DevExpress.Utils.ImageContentAnimationType.None;
      this.gridView4.OptionsLayout.Columns.StoreAllOptions = true;
      this.gridView4.OptionsLayout.Columns.StoreAppearance = true;
      this.gridView4.OptionsLayout.LayoutVersion = StringTable.alp(-136078863);
      this.gridView4.OptionsLayout.StoreAllOptions = true;
      this.gridView4.OptionsLayout.StoreAppearance = true;
      this.gridView4.OptionsLayout.StoreFormatRules = true;
      this.gridView4.OptionsView.AnimationType = DevExpress.XtraGrid.Views.Base.GridAnimationType.AnimateAllContent;
      this.gridView4.OptionsView.EnableAppearanceEvenRow = true;
      this.gridView4.OptionsView.EnableAppearanceOddRow = true;
      this.gridView4.OptionsView.ShowAutoFilterRow = true;
      this.gridView4.OptionsView.ShowGroupPanel = false;
      this.gridView4.OptionsView.ShowViewCaption = true;
      this.gridView4.PreviewIndent = 0;
      this.gridView4.RowHeight = 0;
      this.gridView4.ViewCaption = StringTable.alp(-136065788);
      this.gridView4.ViewCaptionHeight = 0;
      this.gridView4.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.gridView4_FocusedRowChanged);
      this.gridView4.CellValueChanged += new DevExpress.XtraGrid.Views.Base.CellValueChangedEventHandler(this.gridView4_CellValueChanged);
      // 
      // gridColumn1
      // 
      this.gridColumn1.Caption = StringTable.alp(-136127484);
      this.gridColumn1.FieldName = StringTable.alp(-136149221);
      this.gridColumn1.MinWidth = 10;
      this.gridColumn1.Name = "gridColumn1";
      this.gridColumn1.Visible = true;
      this.gridColumn1.VisibleIndex = 0;
      this.gridColumn1.Width = 37;
      // 
      // gridColumn2
      // 
      this.gridColumn2.Caption = StringTable.alp(-136103610);
      this.gridColumn2.FieldName = StringTable.alp(-136103595);
      this.gridColumn2.MinWidth = 10;
      this.gridColumn2.Name = "gridColumn2";
      this.gridColumn2.Visible = true;
      this.gridColumn2.VisibleIndex = 1;
      this.gridColumn2.Width = 37;
      // 
      // gridColumn3
      // 
      this.gridColumn3.AppearanceHeader.Options.UseTextOptions = true;
      this.gridColumn3.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.gridColumn3.Caption = StringTable.alp(-136152834);
      this.gridColumn3.FieldName = StringTable.alp(-136152834);
      this.gridColumn3.MinWidth = 10;
      this.gridColumn3.Name = "gridColumn3";
      this.gridColumn3.Visible = true;
      this.gridColumn3.VisibleIndex = 2;
      this.gridColumn3.Width = 37;
      // 
      // gridColumn4
      // 
      this.gridColumn4.AppearanceHeader.Options.UseTextOptions = true;
      this.gridColumn4.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Far;
      this.gridColumn4.Caption = StringTable.alp(-136103553);
      this.gridColumn4.FieldName = StringTable.alp(-136103541);
      this.gridColumn4.MinWidth = 10;
      this.gridColumn4.Name = "gridColumn4";
      this.gridColumn4.Visible = true;
      this.gridColumn4.VisibleIndex = 3;
      this.gridColumn4.Width = 37;
      // 
      // gridColumn5
      // 
      this.gridColumn5.AppearanceHeader.Options.UseTextOptions = true;
      this.gridColumn5.AppearanceHeader.TextOptions.HAlignment = DevExpress.Utils.HorzAlignment.Center;
      this.gridColumn5.Caption = StringTable.alp(-136103501);
      this.gridColumn5.FieldName = StringTable.alp(-136103501);
      this.gridColumn5.MinWidth = 10;
      this.gridColumn5.Name = "gridColumn5";
      this.gridColumn5.Visible = true;
      this.gridColumn5.VisibleIndex = 4;
      this.gridColumn5.Width = 37;
      // 
      // splashScreenManager1
      // 
      this.splashScreenManager1.ClosingDelay = 500;
      // 
      // ucGrid
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.flyout_layerProperties);
      this.Controls.Add(this.gridControl);
      this.Name = "ucGrid";
      this.Size = new System.Drawing.Size(755, 428);
      this.Resize += new System.EventHandler(this.UcGrid_Resize);
      contextMenuGrid.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridControl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView1)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.flyout_layerProperties)).EndInit();
      this.flyout_layerProperties.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.flyoutPanelControl1)).EndInit();
      this.flyoutPanelControl1.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.gridColumns)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.gridView4)).EndInit();
      this.ResumeLayout(false);
    }

    /// <summary>
    /// Per-field running state for a custom summary: the total so far, whether values are summed or
    /// counted, and the table used for the denominator.
    /// </summary>
    private sealed class CellSummaryState
    {
      public double runningTotal;
      public bool usesNumericSum;
      public DataTable sourceTable;
    }

    /// <summary>
    /// Holds a named script with a group column and a display column. Setting Script parses it with
    /// Esprima; a parse error is kept in Exception instead of being thrown, the new text is stored
    /// either way, and program then keeps the last successful parse.
    /// </summary>
    public class SummaryCalculation
    {
      private string name;
      private Exception exception;
      private Esprima.Ast.Program program;
      private string groupColumn;
      private string displayColumn;
      private string script = string.Empty;

      public string Name
      {
        get => name;
        set => name = value;
      }

      public Exception Exception => exception;

      public string Script
      {
        get => script;
        set
        {
          // Assigning the same text again skips parsing, so Exception keeps its earlier value.
          if (script != value)
          {
            try
            {
              exception = null;
              script = value;
              Esprima.JavaScriptParser parser = new Esprima.JavaScriptParser();
              program = parser.ParseScript(script);
            }
            catch (Exception ex)
            {
              exception = ex;
            }
          }
        }
      }

      public string GroupColumn
      {
        get => groupColumn;
        set => groupColumn = value;
      }

      public string DisplayColumn
      {
        get => displayColumn;
        set => displayColumn = value;
      }
    }

    /// <summary>
    /// Value names are written as the prefix of saved layouts and read back with Enum.TryParse, so
    /// renaming a member stops stored layouts from setting the editing mode.
    /// </summary>
    public enum EditorShowModeEnum
    {
      Inplace = 0,
      InplaceForm = 1,
      PopupForm = 2,
    }
  }
}
