/*
 * Shows a layer's data in a pivot control and turns the pivot's selected rows into map actions:
 * highlighting their geometries or zooming to their combined bounds. The ribbon buttons and the
 * pivot's SelectionChanged and FocusedCellChanged events all lead into SelectOnly, SetSelection
 * and ZoomSelected, and the two auto check boxes decide whether the events do anything. The pivot
 * layout is a string kept on the layer. It is restored after Load, written back on FormClosing,
 * and also exchanged through the view-state methods, where a null state closes the window and an
 * empty one hides it. A wait form opened in the constructor stays up until the Load handler closes
 * it.
 */
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using BrireLix.Spatial.Controls.Forms;
using BrireLix.Spatial.Controls.Helpers;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Forms
{
    /// <summary>
    /// Form to show a layer as a pivot grid and charts. This form is part of the docking shell and accessible via the navigation layer in the work space.
    /// </summary>
    public partial class frmPivot : DevExpress.XtraBars.Ribbon.RibbonForm, IDataUI, IViewState
    {
        /// <summary>
        /// Create a new frmPivot object.
        /// </summary>
        public frmPivot()
        {
            InitializeComponent();
            // The wait form stays open until frmPivot_Load closes it, so it covers the time in
            // which Show assigns the layer and position.
            splshMain.ShowWaitForm();
        }
        /// <summary>
        /// The layer to show the pivot for.
        /// </summary>
        public Layer Layer 
        {
            get
            {
                // The form keeps no layer field of its own; the pivot control holds it, so the map
                // actions and the layout methods all use whatever was last assigned there.
                return ctlPivot.Layer;
            }
            set
            {
                ctlPivot.Layer = value; 
            }
        }

      

        /// <summary>
        /// Get/set the underlying source data.
        /// </summary>
        public object Data
        {
            get
            {
                return ctlPivot.Data;
            }
            set
            {
                ctlPivot.Data = value;
            }
        }
        /// <summary>
        /// Return IEnumerable of selected data rows
        /// </summary>
        /// <returns>IEnumerable of selected data rows.</returns>
        public IEnumerable<System.Data.DataRow> GetSelected()
        {
            return ctlPivot.GetSelected();
        }

        private void barBtnHighlight_ItemClick(object sender, ItemClickEventArgs e)
        {
            SelectOnly();
        }

        private void SelectOnly()
        {
            // Clearing the engine's selection first leaves only the pivot's current rows
            // highlighted; Add to Selection calls SetSelection(true) alone and so keeps earlier
            // highlights.
            Layer.Engine.UnSelectAll();
            SetSelection(true);

        }

        private void SetSelection(bool value)
        {
            // Rows without a geometry are skipped. The event and the scene refresh still run once
            // after the loop, even when nothing was selected.
            foreach (var row in ctlPivot.GetSelected())
            {
                var g = row.GetGeometry();
                if (g != null)
                {
                    g.Highlighted = value;
                }
            }
            Layer.Engine.FireHighlightedChanged();
            Layer.Engine.RefreshScenes();

        }

        private void barBtnZoomSelected_ItemClick(object sender, ItemClickEventArgs e)
        {
            ZoomSelected();
        }

        private void ZoomSelected()
        {
            // An empty box lets the first union take that geometry's bounds. If no selected row
            // has a geometry, the box stays empty and is still handed to Zoom.
            var bounds = new BoundingBox() { Empty = true};
            foreach (var row in ctlPivot.GetSelected())
            {
                var g = row.GetGeometry();
                if (g != null)
                {
                    bounds.UnionWithBox(g.Bounds());
                }
            }
            // If there is no layer, engine or active scene, nothing happens.
            Layer?.Engine?.ActiveScene?.Zoom(bounds, true);
        }

        private void barBtnAddToSelection_ItemClick(object sender, ItemClickEventArgs e)
        {
            SetSelection(true);
        }

        private void barBtnRemoveFromSelection_ItemClick(object sender, ItemClickEventArgs e)
        {
            SetSelection(false);
        }

        private void ctlPivot_SelectionChanged(object sender, EventArgs e)
        {
            // EditValue is null until the check box has been used, and null counts as off.
            // Highlighting runs before zooming.
            if (barEditAutoHighlight.EditValue != null && (bool)barEditAutoHighlight.EditValue)
            {
                SelectOnly();
            }
            if (barEditAutoZoom.EditValue != null && (bool)barEditAutoZoom.EditValue)
            {
                ZoomSelected();
            }

        }

        private void barBtnExportPivot_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Only the chosen path reaches SavePivot. Any exception it throws is shown in a
            // message box and does not leave the click handler.
            var dlg = new SaveFileDialog() { Title = "Export Pivot data", Filter = "Comma seperated value files (*.csv)|*.csv|Excel Files (*.xlsx)|*.xlsx" };
            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    ctlPivot.SavePivot(dlg.FileName);
                }
                catch (Exception ex) 
                {
                    MessageBox.Show("Export failed: " + ex.Message);
                }
            }
        }

        private void ctlPivot_FocusedCellChanged(object sender, EventArgs e)
        {
            // Follows the same rules as ctlPivot_SelectionChanged, so moving the focused cell also
            // highlights or zooms when the check boxes are on.
            if (barEditAutoHighlight.EditValue != null && (bool)barEditAutoHighlight.EditValue)
            {
                SelectOnly();
            }
            if (barEditAutoZoom.EditValue != null && (bool)barEditAutoZoom.EditValue)
            {
                ZoomSelected();
            }

        }

        private void barBtnAddField_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (var dlg = new frmChooseColumns())
            {

            var src             = new DataSourceComputedValue(Layer);
            // Only the first item of each field tuple is offered. The pseudo-column "<Count>" is
            // put at the front of the list, and selectedColumns is a snapshot taken before the
            // dialog opens.
            var possibleColumns = src.FieldNames(true, true, true, false).Select(f => f.Item1).ToList();
            var selectedColumns = ctlPivot.AddedColumns().ToList();
            possibleColumns.Insert(0, "<Count>");
            dlg.PossibleColumns = possibleColumns;
            dlg.SelectedColumns = selectedColumns;

            if (dlg.ShowDialog(this) == DialogResult.OK)
            {
                var selectedCols = dlg.SelectedColumns;
                try
                {
                    splshMain.ShowWaitForm();
                    splshMain.SetWaitFormDescription("Loading...");
                    // Compares the before and after states for each offered column. For example,
                    // with {A,B} before and {B,C} after, C is added, A is removed and B is left as
                    // it is. An added column that is not in possibleColumns is never removed. If
                    // an exception occurs, columns handled before it stay changed, and finally
                    // still closes the wait form.
                    foreach (var c in possibleColumns) 
                    {
                        var previouslySelected  = selectedColumns.Contains(c);
                        var nowSelected         = selectedCols.Contains(c);
                        if (nowSelected && !previouslySelected) 
                        {
                            // The field name is used for both arguments.
                            ctlPivot.AddColumn(c,c);
                        }
                        else if (previouslySelected && !nowSelected)
                        {
                            ctlPivot.RemoveColumn(c);
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Addinf field failed: " + ex.Message);
                }
                finally
                {
                    splshMain.CloseWaitForm();
                }
            }
            }
        }

        private void frmPivot_Load(object sender, EventArgs e)
        {
            // Closes the wait form opened in the constructor. Show assigns the layer before
            // showing the form, so RestoreLayout can find the stored layout here.
            splshMain.CloseWaitForm();
            RestoreLayout();
        }

        private void barBtnPrintChart_ItemClick(object sender, ItemClickEventArgs e)
        {
            ctlPivot.ShowPrintChartPreview();
        }

        private void barBtnPrintPivot_ItemClick(object sender, ItemClickEventArgs e)
        {
            ctlPivot.ShowPivotPrintPreview();
        }

        private void barBtnManageFields_ItemClick(object sender, ItemClickEventArgs e)
        {
            using (var dlg = new frmManagePivotFields())
            {
                dlg.Fields = ctlPivot.Fields;
                // The dialog works on the pivot's Fields directly. Nothing is read back after it
                // closes.
                dlg.ShowDialog();
            }
        }

        /// <summary>
        /// Restore the layout of the pivot and charts from the string stored in the layer.
        /// </summary>
        public void RestoreLayout() 
        {
            // A missing or whitespace-only layout is skipped, and the pivot keeps its current
            // layout.
            if (Layer != null && !string.IsNullOrWhiteSpace(Layer.PivotGridLayout)) 
            {
                ctlPivot.RestoreLayoutFromString(Layer.PivotGridLayout);
            }
        }

        /// <summary>
        /// Save the layout of the pivot and charts to the string stored in the layer.
        /// Called when this form closes or before application closes by the shell. 
        /// </summary>
        public void SaveLayout()
        {
            if (Layer != null)
            {
                // Overwrites the layer's stored layout each time.
                Layer.PivotGridLayout = ctlPivot.SaveLayoutToString();
            }
        }

        private void frmPivot_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The layout is written to the layer before the engine is told that the window set
            // changed.
            SaveLayout();
            Layer?.Engine.FireUIWindowsChanged();
        }

        /// <summary>
        /// Get the string value of the view state. For this form it is the layout of the pivot and charts.
        /// </summary>
        /// <param name="item">not used</param>
        /// <returns>string definition of view state</returns>
        public string GetViewStateString(ViewStateItem item)
        {
            // The item argument is ignored. The string is the same as SaveLayout produces, but it
            // is not stored on the layer.
            return ctlPivot.SaveLayoutToString();
        }

        /// <summary>
        /// Set the state of this form from the string value.
        /// </summary>
        /// <param name="state">String to set the state of this form.</param>
        /// <param name="pos">Position in the view</param>
        public void SetViewStateString(string state, WindowPosition pos = null)
        {
            // Null closes the form and an empty string hides it. Any other value applies the
            // position, restores the layout, and then makes sure the window is visible and not
            // minimized. Layer.PivotGridLayout is not touched on this path.
            if (state == null) 
            {
                Close();
                return;
            }
            if (state == "")
            {
                Hide();
                return;
            }
            pos?.Apply(this);
            ctlPivot.RestoreLayoutFromString(state);
            Activate();
            if (!Visible)
                Visible = true;
            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Get the image to show this item in the navigation panel
        /// </summary>
        /// <param name="useTransparentBg">not used</param>
        /// <returns>Image ot show in the navigation panels window list gallery</returns>
        public System.Drawing.Image GetThumbnail(bool useTransparentBg)
        {
            // A new bitmap the size of the form is made on each call, and the caller owns it.
            var thumb = new System.Drawing.Bitmap(Width, Height);
            DrawToBitmap(thumb, new System.Drawing.Rectangle(0, 0, Width, Height));
            return thumb;
        }

        /// <summary>
        /// Show the pivot grids bound to layer
        /// </summary>
        /// <param name="layer">Layer to bind this controls layout to</param>
        /// <param name="pos">Position of the window</param>
        public static frmPivot Show (Layer layer, WindowPosition pos = null)
        {
            var result = new frmPivot();
            // The position is applied while the form is hidden. The layer is set before Show so
            // that Load can restore its layout. The layer must not be null, because its
            // Description and Engine are used directly, and the active scene becomes the owner
            // window.
            result.Visible = false;
            pos?.Apply(result);
            result.Layer = layer;
            result.Text = "Pivot: " + layer.Description;
            result.Show(layer.Engine.ActiveScene);
            return result;
        }

        /// <summary>
        /// Get the position of this window
        /// </summary>
        /// <returns>Position of window</returns>
        public WindowPosition GetPosition()
        {
            var wp      = new WindowPosition();
            wp.GetFrom(this);
            return   wp;
        }

        /// <summary>
        /// Set the windows position
        /// </summary>
        /// <param name="pos">position of window</param>
        public void SetPosition(WindowPosition pos)
        {
            // Unlike SetViewStateString, this does not check pos for null.
            pos.Apply(this);
        }

        /// <summary>
        /// Get a key for the form.
        /// </summary>
        /// <returns>Key for the form</returns>
        public string GetViewKey()
        {
            // With no layer, string concatenation with null gives just "Pivot:".
            return "Pivot:" + Layer?.Key;
        }

        /// <summary>
        /// Return name used to show window in navigation panel
        /// </summary>
        /// <returns>name used to show window in navigation panel</returns>
        public string GetViewDescription()
        {
            return "Pivot - " + Layer?.Description;
        }

        /// <summary>
        /// Get the text used in navigation panel before the description text.
        /// </summary>
        /// <returns>Thext used in navigation panel before the description text.</returns>
        public string GetViewType()
        {
            return "Pivot";
        }
    }
}
