/*
 * Hosts one ucGrid (ctlGrid) under a ribbon, and nearly every member forwards to that grid, so the
 * form holds no data of its own. The constructor and Load sync the Filter Graphics check and the
 * edit-mode list with the grid, restore the saved layout and push the grid's filter to the map
 * graphics. Closing reverses this: it saves the layout and the Filter Graphics setting, detaches
 * the data and scene manager, and tells the layer's engine to refresh. The static Show opens a
 * window for a layer, and the static CreateSheet hook decides whether pivoting is offered. The
 * IViewState members let the host save and restore the window through the grid's layout string and
 * the window position.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.OleDb;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraLayout.Helpers;
using DevExpress.XtraPivotGrid;
using BrireLix.Spatial;
using BrireLix.Spatial.Controls;
using BrireLix.Spatial.LayerLoaders;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Filtering;
using BrireLix.Tabular;
using DevExpress.Utils;
using DevExpress.XtraBars;

namespace BrireLix.Spatial.Controls
{
    /// <summary>
    /// Implements a form that displays a grdi and allows the user to view, edit and export to excel the data on the grid.
    /// </summary>
    public partial class frmGrid : DevExpress.XtraBars.Ribbon.RibbonForm, IFormDataFilter, IDataUI, IViewState
    {
        

        /// <summary>
        /// Static function that can be used to show/export the pivot data as an Excel Sheet.
        /// </summary>
        public static Action<object[,], string> CreateSheet;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Constructor
        /// </summary>
        public frmGrid()
        {
            InitializeComponent();
            // Restores the user's last Filter Graphics choice, which frmGrid_FormClosing writes
            // back to the settings.
            this.barChkFilterGraphics.Checked = Properties.Settings.Default.AutoHideOnFilter;
            // The list index and the enum value are treated as the same number here and in
            // BarCbEditMode_ListItemClick, so the list's entries must stay in the enum's order.
            barCbEditMode.DataIndex = (int)ctlGrid.EditFormShowMode;
            // The caption shows the enum name, for example Inplace, in place of the designer's
            // "Edit Mode" text.
            barCbEditMode.Caption = ctlGrid.EditFormShowMode.ToString();
            ctlGrid.EditFormCaption = "Editing";
        }


        /// <summary>
        /// Handles the form load event and ensures that the grid is loaded with the correct layout.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmGrid_Load(object sender, EventArgs e)
        {
            // remember the layout 
            ctlGrid.RestoreLayout();
            // Runs after RestoreLayout so that the restored grid state is what reaches the map
            // graphics.
            ctlGrid.ApplyFiltersToSpatial();
            // Read again after RestoreLayout so the list matches the edit mode in effect once the
            // layout is applied.
            barCbEditMode.DataIndex = (int)ctlGrid.EditFormShowMode;
            barCbEditMode.Caption = ctlGrid.EditFormShowMode.ToString();
        }


        /// <summary>
        /// Handles the form closing event and ensures that the layout is saved correctly.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmGrid_FormClosing(object sender, FormClosingEventArgs e)
        {
            // save the current layout to be restored on next load
            ctlGrid.SaveLayout();
            Properties.Settings.Default.AutoHideOnFilter = this.barChkFilterGraphics.Checked;
            Properties.Settings.Default.Save();

            // Data and Manager are cleared before the last ApplyFiltersToSpatial call, so that
            // call runs with the grid detached. Layer is kept, because the engine calls below
            // reach the engine through it.
            ctlGrid.HideColumnsPane();
            this.Data = null;
            this.Manager = null;
            ctlGrid.ApplyFiltersToSpatial();
            this.Layer?.Engine?.FireUIWindowsChanged();
            this.Layer?.Engine?.RefreshScenes();
        }

        #region Properties exposing underlying grid control properties and objects 
        /// <summary>
        /// Gets/Sets the Layer associated with this grid view ..
        /// </summary>
        public BrireLix.Spatial.VU.Layer Layer
        {
            // Returns null when there is no grid control, and the setter then does nothing.
            get { return ctlGrid != null ? ctlGrid.Layer : null; }
            set { if (ctlGrid != null) ctlGrid.Layer = value; }
        }

        /// <summary>
        /// Gets/Sets the DataSource for the grid control within the grid control set ...
        /// </summary>
        public object Data
        {
            get { return ctlGrid?.Data; }
            set { if (ctlGrid != null) ctlGrid.Data = value; }
        }

        /// <summary>
        /// Sets the scene manager
        /// </summary>
        public VU.SceneManager Manager
        {
            // Write-only; the form keeps no copy, and the value lives only on the grid.
            set { if (ctlGrid != null) ctlGrid.Manager = value; }
        }

        /// <summary>
        /// Gets the Grid Control ..
        /// </summary>
        public GridControl GridControl
        {
            // Unlike Layer and Data, this has no null check on ctlGrid.
            get { return ctlGrid.GridControl; }
        }

        /// <summary>
        /// Display the edit form showing the current record ..
        /// </summary>
        public void ShowEditForm()
        {
            ctlGrid.ShowEditForm();
        }

        /// <summary>
        /// Get/Set the edit form caption
        /// </summary>
        public String EditFormCaption
        {
            get { return ctlGrid.EditFormCaption; }
            set { ctlGrid.EditFormCaption = value; }
        }

        /// <summary>
        /// Get/Set the current record index .. 
        /// </summary>
        public int CurrentRecordIndex
        {
            get { return ctlGrid.CurrentRecordIndex; }
            set { ctlGrid.CurrentRecordIndex = value; }
        }

        /// <summary>
        /// Gets the filtered view of the data being projected as a graphic.
        /// </summary>
        public object DataFiltered
        {
            // Returns the same object as Data, and the setter discards any value assigned.
            get { return this.Data; }
            set {}
        }

        /// <summary>
        /// Selects the records on the grid that correspond to the highlighted records in the scene
        /// </summary>
        public void SelectFromHighlighted()
        {
            ctlGrid.SelectFromHighlighted();
        }

        /// <summary>
        /// Refreshes the data on the grid.
        /// </summary>
        public void RefreshData()
        {
            ctlGrid.RefreshData();
        }
        #endregion

        #region Create Selection Set
        private void BarChkFilterGraphics_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            // The grid's flag is updated first, so the following ApplyFiltersToSpatial call uses
            // the new choice and the map changes at once.
            ctlGrid.AutoHideOnFiltered = barChkFilterGraphics.Checked;
            ctlGrid.ApplyFiltersToSpatial();
        }
#endregion
 

        #region Begin/Ende Update ...
        /// <summary>
        /// Implements begin update on the underlying data source.
        /// </summary>
        /// <param name="doIt"></param>
        public void BeginUpdateSource(bool doIt)
        {
            ctlGrid.BeginUpdateSource(doIt);
        }

        /// <summary>
        /// Static method to begin update on all forms showing the given data table.
        /// </summary>
        /// <param name="dt"></param>
        /// <param name="doIt"></param>
        public static void BeginUpdateAllSources(DataTable dt, bool doIt)
        {
            // Only open frmGrid windows whose Data is the same DataTable instance as dt are
            // affected. A window whose Data is not a DataTable yields null there, so a null dt
            // matches those windows and any window with no data.
            foreach (Form form in Application.OpenForms)
            {
                frmGrid frm = form as frmGrid;
                if (frm != null)
                {
                    if (frm.Data as DataTable == dt)
                        frm.BeginUpdateSource(doIt);
                }
            }
        }
        #endregion

        #region Toolstrip event handlers ..
        /// <summary>
        /// Activates the form.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void frmGrid_Activated(object sender, EventArgs e)
        {
            // Checked on every activation, so a CreateSheet assigned after the window opened shows
            // the Pivot button the next time the window is activated.
            barBtnPivot.Visibility = CreateSheet != null ? BarItemVisibility.Always : BarItemVisibility.Never;
        }


        
        #endregion

        #region Show/Hide Column pane
        private void barBtnColumns_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Toggles the pane, so one button both opens and closes it.
            if (ctlGrid.ColumnsPaneVisible())
                ctlGrid.HideColumnsPane();
            else
                ctlGrid.ShowColumnsPane();
        }
   #endregion

        #region Show/Hide data row based on filter 
        /// <summary>
        /// This method is called before a row of data is displayed in a image label marker callout. 
        /// Implement this in a child class to control which rows are exported. 
        /// This is called only when GrdForm.AutoHideOnFiltered is true.
        /// </summary>
        /// <param name="dataSourceIndex">The data source index of the row.</param>
        /// <returns>Returns true if the row is included in the export controlled by the filter.</returns>
        public bool IsRowFiltered(int dataSourceIndex)
        {
            // With no grid, or with auto-hide off, every row counts as included. Otherwise the
            // grid's filter decides; for example, with auto-hide on, a row that the filter removes
            // returns false.
            if (this.ctlGrid == null) return true;
            if (!ctlGrid.AutoHideOnFiltered) return true;

            return ctlGrid.IsRowVisible(dataSourceIndex);
        }
        #endregion

        #region IViewState Interface
        /// <summary>
        /// Gets the ViewState as an opaque string. Serialize and Deserialize the returned string into 
        /// objects that describe the view state.
        /// </summary>
        /// <param name="item">The view state item.</param>
        /// <returns>
        /// Returns the ViewState as an opaque string.
        /// </returns>
        public string GetViewStateString(VU.ViewStateItem item)
        {
            // item is not used, so every request gets the same layout string.
            return ctlGrid.GetLayoutString();
        }

        /// <summary>
        /// Sets the ViewState based on an opaque string. Serialize and Deserialize the returned string into 
        /// objects that describe the view state.
        /// </summary>
        /// <param name="state">The state opaque string.</param>
        /// <param name="pos">The window position.</param>
        public void SetViewStateString(string state, WindowPosition pos = null)
        {
            // A null or empty state closes the window instead of restoring it, so the host can
            // remove a saved grid view this way.
            if (state == null)
            {
                this.Close();
                return;
            }

            if (state == "")
            {
                this.Close();
                return;
            }

            // Position and layout are applied before the window is shown and restored from
            // minimized, and the filter is pushed to the map last so the graphics match the
            // restored layout.
            this.SetPosition(pos);
            ctlGrid.SetLayoutString(state);
            this.Activate();
            if (!this.Visible)
                this.Visible = true;
            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;

            ctlGrid.ApplyFiltersToSpatial();
        }


        /// <summary>
        /// Gets an image representing this view, or null if none is available.
        /// </summary>
        /// <param name="useTransparentBg">If true, the image has transparent background where available.</param>
        /// <returns>An image representing this view.</returns>
        public Image GetThumbnail(bool useTransparentBg)
        {
            // The bitmap covers the whole form, borders included. useTransparentBg is not read,
            // and each call returns a new Bitmap.
            Bitmap bm = new Bitmap(this.Width, this.Height);
            this.DrawToBitmap(bm, new Rectangle(0, 0, this.Width, this.Height));
            return bm;
        }

        /// <summary>
        /// Shows the LayerData viewing window
        /// </summary>
        /// <param name="layer">The VU Layer whose data is being edited.</param> 
        /// <returns>And instance of an LayerData frame control</returns>
        public static frmGrid Show(Layer layer, WindowPosition pos = null)
        {
            // layer must not be null, and its Engine supplies both the scene manager and, through
            // ActiveScene, the owner window. Manager is set before Layer, so the grid already has
            // a manager when it receives the layer.
            frmGrid ctrl = new frmGrid();
            ctrl.Manager = layer.Engine;
            ctrl.Layer = layer;
            ctrl.Text = "Layer Data: " + layer.Description;
            pos?.Apply(ctrl);
            // Opens the window without blocking. Because it is owned by the active scene, it stays
            // above that scene and minimizes with it.
            ctrl.Show(layer.Engine.ActiveScene);
            return ctrl;
        }
        #endregion

        private void BarCbEditMode_ListItemClick(object sender, ListItemClickEventArgs e)
        {
            // The clicked index becomes the enum value; for example, picking the third entry,
            // "Form Popup", gives value 2.
            ctlGrid.EditFormShowMode = (ucGrid.EditorShowModeEnum)barCbEditMode.DataIndex;
            barCbEditMode.Caption = ctlGrid.EditFormShowMode.ToString();
        }

        private void BarBtnDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Deletion and its confirmation are left to the grid control.
            ctlGrid.DeleteSelected();
        }

        private void BarBtnProperties_ItemClick(object sender, ItemClickEventArgs e)
        {
            ctlGrid.ShowProperties();
        }

        private void BarBtnZoom_ItemClick(object sender, ItemClickEventArgs e)
        {
            // false zooms to the selected rows without highlighting them; the Zoom and Highlight
            // button passes true.
            ctlGrid.ZoomSelected(false);
        }

        private void BarBtnZoomAndHighlight_ItemClick(object sender, ItemClickEventArgs e)
        {
            ctlGrid.ZoomSelected(true);
        }

        private void BarBtnPan_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Pans the map to the selected rows' features.
            ctlGrid.PanSelected();
        }

        private void BarBtnSelectAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Wired to the Highlight All button despite the handler's name.
            ctlGrid.HighlightAll();
        }

        private void BarBtnUnSelectAll_ItemClick(object sender, ItemClickEventArgs e)
        {
            ctlGrid.UnHighlightAll();
        }

        private void BarBtnHighlight_ItemClick(object sender, ItemClickEventArgs e)
        {
            // true highlights the selected rows' graphics, and the Un Highlight Selected handler
            // passes false.
            ctlGrid.HighlightInGraphics(true);
        }

        private void BarBtnUnHighlight_ItemClick(object sender, ItemClickEventArgs e)
        {
            ctlGrid.HighlightInGraphics(false);
        }

        private void BarBtnCopy_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Copies as plain rows; the Copy Html button copies the same selection as HTML.
            ctlGrid.CopySelected();
        }

        private void BarBtnCopyHtml_ItemClick(object sender, ItemClickEventArgs e)
        {
            ctlGrid.CopySelectedAsHtml();
        }

        private void BarBtnExportXls_ItemClick(object sender, ItemClickEventArgs e)
        {
            // The file choice and the export itself are handled by the grid control.
            ctlGrid.ExportXls();
        }

        
        private void BarBtnPrint_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Opens the grid's print preview rather than printing straight away.
            ctlGrid.HandlePrintPreview();
        }


        #region Pivot Data

        private void BarBtnPivot_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Checked again here because the button's visibility is only refreshed on activation.
            if (CreateSheet == null)
                return;

            frmPivotData frm = new frmPivotData();
            // If Data is not a DataTable, the dialog receives null.
            frm.DataTable = this.Data as DataTable;
            if (frm.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    DataTable dt = frm.DataTable;
                    // The dialog's row, column and result column choices become a two-dimensional
                    // array, which is handed to CreateSheet together with the sheet name.
                    object[,] data = dt.Pivot(frm.RowIndex, frm.ColIndex, frm.ResultIndex);
                    CreateSheet(data, frm.SheetName);
                }
                catch (Exception ex)
                {
                    // Any failure in pivoting or in sheet creation is shown to the user and not
                    // rethrown.
                    MessageBox.Show("Failed: " + ex.Message);
                }

            }
            frm.Dispose();
        }

        #endregion

        private void barBtnRefresh_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Same action as the public RefreshData.
            ctlGrid.RefreshData();
        }


        public WindowPosition GetPosition()
        {
            // Captures the window's current position into a new WindowPosition for the view state.
            WindowPosition pos = new WindowPosition();
            pos.GetFrom(this);
            return pos;
        }

        public void SetPosition(WindowPosition pos)
        {
            // A null position leaves the window where it is.
            pos?.Apply(this);
        }

        public string GetViewKey()
        {
            // The key joins the view type with the layer key; with no layer or no key, the result
            // is just "Grid:".
            return "Grid:" + this.Layer?.Key;
        }

        public string GetViewDescription()
        {
            // With no layer, the result is "Grid - " followed by nothing.
            return "Grid - " + this.Layer?.Description;
        }

        public string GetViewType()
        {
            // Fixed type name, matching the "Grid" prefix of GetViewKey.
            return "Grid";
        }
    }
}
