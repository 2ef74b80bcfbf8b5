using DevExpress.XtraSplashScreen;
using BrireLix.Spatial.Controls.Forms.Editors;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls.Forms {
    /// <summary>
    /// frmPivot is a DevExpress RibbonForm which provides some additional functionality
    /// on top of a regular ucPivot such as:
    /// a) Highlight actions (select in the Pivot to highlight the Geometry in the Gis)!
    /// b) A Ribbon menu
    /// </summary>
    public partial class frmPivot : DevExpress.XtraBars.Ribbon.RibbonForm, IDataUI, IViewState {
        /// <summary>
        /// Initializes a new instance of the <see cref="frmPivot"/> class.
        /// </summary>
        public frmPivot() {
            InitializeComponent();
            // The wait form opened here is closed in frmPivot_Load, so it covers the time the
            // designer spends building the ribbon and pivot before the first show.
            splshMain.ShowWaitForm();
        }

        /// <summary>
        /// Gets or sets the associated <see cref="Layer"/> containing the dRelation's to visualise.
        /// </summary>
        public Layer Layer {
            get {
                return ucPivot1.Layer;
            }
            set {
                ucPivot1.Layer = value;
            }
        }

        /// <summary>
        /// Gets or sets the underlying Data Source for the Pivot view to display.
        /// </summary>
        /// <value>The data.</value>
        public object Data {
            get {
                return ucPivot1.Data;
            }
            set {
                ucPivot1.Data = value;
            }
        }

        /// <summary>
        /// Gets the selected DataRows in the Pivot view.
        /// </summary>
        /// <returns>IEnumerable&lt;DataRow&gt;.</returns>
        public IEnumerable<DataRow> GetSelected() => ucPivot1.GetSelected();


        /// <summary>
        /// Handles the ItemClick event of the barButtonUnselectFeature control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void barButtonUnselectFeature_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            _deSelectAll();
        }

        /// <summary>
        /// Deselcts all features.
        /// </summary>
        private void _deSelectAll() {
            //the engine also deselects any visible editors and
            //this should always be done from Spatial.VU.Engine!
            Layer.Engine.UnSelectAll();

            //highlight the features of the selected pivot rows...
            _setSelected(true);
        }

        /// <summary>
        /// Sets the highlighted state of the features behind the selected pivot rows.
        /// </summary>
        /// <param name="highlighted">If set to <c>true</c> the features are highlighted.</param>
        private void _setSelected(bool highlighted) {
            // Rows without a geometry are skipped. The engine event and the scene refresh run once
            // after the loop, even when no feature changed.
            foreach (DataRow dr in ucPivot1.GetSelected()) {
                var geom = dr.GetGeometry();
                if (geom != null) {
                    geom.Highlighted = highlighted;
                }
            }

            Layer.Engine.FireHighlightedChanged();
            Layer.Engine.RefreshScenes();
        }

        /// <summary>
        /// Handles the ItemClick event of the barButtonZoomToFeature control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void barButtonZoomToFeature_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            _zoomToSelected();
        }

        private void _zoomToSelected() {
            //get the bounds of the features in the datatable back across the selected query rows...
            var box = new BoundingBox() { Empty = true };
            foreach (DataRow dr in ucPivot1.GetSelected()) {
                var qdr = dr.GetGeometry();
                if (qdr == null) {
                    continue;
                }

                box.UnionWithBox(qdr.Bounds());
            }

            // With no layer, engine or active scene this does nothing.
            Layer?.Engine?.ActiveScene?.Zoom(box, true);
        }

        /// <summary>
        /// Handles the ItemClick event of the barbuttonHighlightFeature control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void barbuttonHighlightFeature_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            _setSelected(true);
        }

        /// <summary>
        /// Handles the ItemClick event of the barButtonUnhighlightFeature control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void barButtonUnhighlightFeature_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            _setSelected(false);
        }

        /// <summary>
        /// Handles the SelectionChanged event of the pivot control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void barEditItemHighlight_EditValueChanged(object sender, EventArgs e) {
            // The pivot's SelectionChanged event is wired to this handler and FocusedCellChanged
            // to the zoom handler, and both do the same work. EditValue stays null until a check
            // box is first toggled, so it is tested before the cast to bool.
            if (barEditItemHighlight.EditValue != null && ((bool)barEditItemHighlight.EditValue)) {
                // Auto highlight clears the engine's whole selection and then highlights only the
                // rows now selected in the pivot.
                _deSelectAll();
            }

            if (barEditItemZoomToFeature.EditValue != null && ((bool)barEditItemZoomToFeature.EditValue)) {
                _zoomToSelected();
            }
        }

        /// <summary>
        /// Handles the ItemClick event of the barButtonExportToFile control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void barButtonExportToFile_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            // The dialog offers only CSV files.
            var d = new SaveFileDialog() { Title = "Export Pivot Data ...", Filter = "CSV (Comma Separated Values) Files|*.csv" };
            if (d.ShowDialog(this) == DialogResult.OK) {
                try {
                    ucPivot1.SavePivot(d.FileName);
                } catch (Exception ex) {
                    MessageBox.Show("Error exporting Pivot Data to CSV: " + ex.Message);
                }
            }
        }

        /// <summary>
        /// Handles the FocusedCellChanged event of the pivot control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void barEditItemZoomToFeature_EditValueChanged(object sender, EventArgs e) {
            // This mirrors the selection handler, so a focus change also re-applies auto highlight
            // and auto zoom.
            if (barEditItemHighlight.EditValue != null && ((bool)barEditItemHighlight.EditValue)) {
                _deSelectAll();
            }

            if (barEditItemZoomToFeature.EditValue != null && ((bool)barEditItemZoomToFeature.EditValue)) {
                _zoomToSelected();
            }
        }

        /// <summary>
        /// Handles the ItemClick event of the barButtonItemChooseColumns control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void barButtonItemChooseColumns_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            using (var dlg = new frmChooseColumns()) {
            var dscv = new DataSourceComputedValue(Layer);
            var fields = dscv.FieldNames(true, true, true, false);

            var existing = ucPivot1.AddedColumns().ToList();
            // The pseudo entry is put first so the dialog offers it, and it is a member of fields,
            // so the loop below treats it like any other name.
            fields.Insert(0, "-Custom Column-");
            dlg.PossibleColumns = fields;
            dlg.SelectedColumns = existing;
            if (dlg.ShowDialog(this) == DialogResult.OK) {
                try {
                    splshMain.ShowWaitForm();
                    splshMain.SetWaitFormDescription("Updating Pivot Columns ...");
                    var top = dlg.SelectedColumns;
                    // The loop only walks the layer's field names plus the pseudo entry. A column
                    // that is already added but not in this list is neither added nor removed.
                    foreach (var c in fields) {
                        var contains = existing.Contains(c);
                        var request = top.Contains(c);
                        if (request && !contains) {
                            // Each column is added with its field name as its caption.
                            ucPivot1.AddColumn(c, c);
                        } else if (contains && !request) {
                            ucPivot1.RemoveColumn(c);
                        }
                    }
                } catch (Exception ex) {
                    MessageBox.Show("Error adding columns: " + ex.Message);
                } finally {
                    // The wait form is closed in finally, so an error in AddColumn or RemoveColumn
                    // does not leave it open.
                    splshMain.CloseWaitForm();
                }
            }
            }
        }

        /// <summary>
        /// Handles the Load event of the frmPivot control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void frmPivot_Load(object sender, EventArgs e) {
            // The wait form is closed before the stored layout is applied, and the layer must be
            // set before Load for the restore to have anything to apply.
            splshMain.CloseWaitForm();
            RestoreLayout();
        }

        /// <summary>
        /// Handles the ItemClick event of the barbuttonPrintPreview control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="DevExpress.XtraBars.ItemClickEventArgs"/> instance containing the event data.</param>
        private void barbuttonPrintPreview_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            ucPivot1.ShowPrintChartPreview();
        }

        private void barbuttonPivotGridPrintPreview_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            ucPivot1.ShowPivotPrintPreview();
        }

        private void barbuttonManageFields_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e) {
            var frm = new frmManagePivotFields() { Fields = ucPivot1.Fields };
            frm.ShowDialog();
        }

        /// <summary>
        /// Restores the pivot layout stored on the layer.
        /// </summary>
        public void RestoreLayout() {
            // A missing or blank layout leaves the pivot with its default layout.
            if (Layer != null && !string.IsNullOrWhiteSpace(Layer.PivotGridLayout)) {
                ucPivot1.RestoreLayoutFromString(Layer.PivotGridLayout);
            }
        }

        public void SaveLayout() {
            if (Layer != null) {
                // This runs on closing, so the next window opened for this layer restores the same
                // grid.
                Layer.PivotGridLayout = ucPivot1.SaveLayoutToString();
            }
        }

        /// <summary>
        /// Handles the FormClosing event of the frmPivot control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.Windows.Forms.FormClosingEventArgs"/> instance containing the event data.</param>
        private void frmPivot_FormClosing(object sender, FormClosingEventArgs e) {
            SaveLayout();
            Layer?.Engine.FireUIWindowsChanged();
        }

        /// <summary>
        /// The item argument is not used; the state is always the full pivot layout string, the
        /// same form SetViewStateString reads back.
        /// </summary>
        public string GetViewStateString(ViewStateItem item) => ucPivot1.SaveLayoutToString();

        public void SetViewStateString(string state, WindowPosition pos = null) {
            // A null state closes the window and an empty one only hides it. Any other string is
            // taken as a pivot layout.
            if (state == null) {
                Close();
                return;
            } else if (state == string.Empty) {
                Hide();
                return;
            }
            // The position is applied before the layout, and the window is then brought forward,
            // shown if hidden and restored if minimised.
            pos?.Apply(this);

            this.ucPivot1.RestoreLayoutFromString(state);

            Activate();
            if (!Visible)
                Visible = true;

            if (WindowState == FormWindowState.Minimized)
                WindowState = FormWindowState.Normal;
        }

        /// <summary>
        /// Gets the thumbnail image of this window in for the base map thumbnail list.
        /// </summary>
        /// <param name="useTransparentBg">If set to <c>true</c> [use transparent bg].</param>
        /// <returns>Image.</returns>
        public Image GetThumbnail(bool useTransparentBg) {
            // The bitmap covers the whole form, ribbon included, at its current size. A new Bitmap
            // is made on every call and handed to the caller.
            var img = new Bitmap(Width, Height);
            DrawToBitmap(img, new Rectangle(0, 0, Width, Height));
            return img;
        }

        public static frmPivot Show(Layer layer, WindowPosition pos = null) {
            var frm = new frmPivot();
            // The form stays hidden while the position is applied, so it first appears where pos
            // puts it.
            frm.Visible = false;
            pos?.Apply(frm);
            frm.Layer = layer;
            // Unlike the instance members, this reads layer without a null check, so the layer and
            // its engine must be set.
            frm.Text = "Pivot: " + layer.Description;
            // The active scene is passed as the owner window.
            frm.Show(layer.Engine.ActiveScene);
            return frm;
        }

        public WindowPosition GetPosition() {
            var pos = new WindowPosition();
            pos.GetFrom(this);
            return pos;
        }

        public void SetPosition(WindowPosition pos) {
            pos.Apply(this);
        }

        /// <summary>
        /// Gets the key identifying this window, built from the layer's key.
        /// </summary>
        /// <returns>System.String.</returns>
        public string GetViewKey() => "Pivot:" + Layer?.Key;

        /// <summary>
        /// Gets a user friendly description of the window, e.g.
        /// "Map: Connection Points".
        /// </summary>
        /// <returns>System.String.</returns>
        public string GetViewDescription() => "Pivot: " + Layer?.Description;

        /// <summary>
        /// Gets a user friendly description of the window's type.
        /// E.g. "DataPivot",
        /// "Layout" or "GisView"
        /// </summary>
        /// <returns>System.String.</returns>
        public string GetViewType() => "Pivot";
    }
}
