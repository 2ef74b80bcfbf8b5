/*
 * Hosts one ucGrid in a ribbon window and forwards nearly every property, button and interface
 * call to it. Load restores the grid layout and pushes its filters to the spatial side. Closing
 * saves the layout and the auto-hide setting, detaches data and manager, re-applies filters and
 * asks the engine to refresh. The static Show wires a new window to a layer. The view-state
 * members save and restore layout and position as strings.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial.VU.Filtering;
using BrireLix.Spatial.VU;


namespace BrireLix.Spatial.Controls
{
    public partial class frmGrid : DevExpress.XtraBars.Ribbon.RibbonForm, IFormDataFilter, IDataUI, IViewState
    {
        /// <summary>
        /// Shared by all instances: while it is null, activation hides the worksheet button and its
        /// click returns at once. It receives the pivoted array and the sheet name.
        /// </summary>
        public static Action<object[,], string> CreateSheet;

        public frmGrid() : base()
        {
            InitializeComponent();
            ckbAutoHide.Checked = Properties.Settings.Default.AutoHideOnFilter;
            // DataIndex holds the enum's numeric value, so the list's entries must stay in the
            // same order as EditorShowModeEnum; bliEditorCaption_ListItemClick casts DataIndex
            // back to the enum.
            this.bliEditorCaption.DataIndex = (int)this.ucGrid1.EditFormShowMode;
            this.bliEditorCaption.Caption = this.ucGrid1.EditFormShowMode.ToString();
            this.ucGrid1.EditFormCaption = "Record Editor";
        }

        // bound to the form's Load event
        private void frmGridDataFilters_Load(object sender, System.EventArgs e)
        {
            // The layout is restored before filters go to the spatial side, and the editor list is
            // re-synced afterwards in case the restored layout changed the show mode.
            this.ucGrid1.RestoreLayout();
            this.ucGrid1.ApplyFiltersToSpatial();

            this.bliEditorCaption.DataIndex = (int)this.ucGrid1.EditFormShowMode;
            this.bliEditorCaption.Caption = this.ucGrid1.EditFormShowMode.ToString();
        }

        private void frmGridDataFilters_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Layout and the auto-hide choice are persisted before the grid is detached below.
            this.ucGrid1.SaveLayout();
            Properties.Settings.Default.AutoHideOnFilter = ckbAutoHide.Checked;
            Properties.Settings.Default.Save();

            this.ucGrid1.HideColumnsPane();
            // Data and Manager are cleared before ApplyFiltersToSpatial, so that call runs with no
            // data or manager attached.
            this.Data = null;
            this.Manager = null;
            ucGrid1.ApplyFiltersToSpatial();

            // The null-conditionals let a window that never got a Layer close without error.
            this.Layer?.Engine?.FireUIWindowsChanged();
            this.Layer?.Engine?.RefreshScenes();
        }

		/// <summary>
		/// The setter does nothing while ucGrid1 is null, so a value set at that point is lost.
		/// </summary>
		public VU.Layer Layer
		{
			get => ucGrid1?.Layer;
			set
			{
				if (ucGrid1 != null)
					ucGrid1.Layer = value;
			}
		}

        public object Data
        {
            get => ucGrid1?.Data;
            set
            {
                if (ucGrid1 != null)
                    ucGrid1.Data = value;
            }
        }

        /// <summary>
        /// Write-only: it only passes the manager to the grid.
        /// </summary>
        public SceneManager Manager
        {
            set
            {
                if (ucGrid1 != null)
                    ucGrid1.Manager = value;
            }
        }

        public DevExpress.XtraGrid.GridControl GridControl => ucGrid1.GridControl;

        // show the record editor
        public void ShowEditForm()
        {
            this.ucGrid1.ShowEditForm();
        }

        public string EditFormCaption
        {
            get => ucGrid1.EditFormCaption;
            set => ucGrid1.EditFormCaption = value;
        }

        public int CurrentRecordIndex
        {
            get => ucGrid1.CurrentRecordIndex;
            set => ucGrid1.CurrentRecordIndex = value;
        }

        #region IDataFilter Members

        /// <summary>
        /// Returns the whole Data object, and assigned values are discarded.
        /// </summary>
        public object DataFiltered
        {
            get => Data;
            set { }
        }

        public void SelectFromHighlighted()
        {
            ucGrid1.SelectFromHighlighted();
        }

        public void RefreshData()
        {
            ucGrid1.RefreshData();
        }

        #endregion

        // toggle the AutoHideOnFiltered setting
        private void ckbAutoHide_CheckedChanged(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Re-applies filters right away, so the spatial view picks up the new auto-hide
            // setting.
            this.ucGrid1.AutoHideOnFiltered = ckbAutoHide.Checked;
            ucGrid1.ApplyFiltersToSpatial();

        }

        public void BeginUpdateSource(bool doIt)
        {
            this.ucGrid1.BeginUpdateSource(doIt);
        }

		/// <summary>
		/// Compares by reference against Data taken as a DataTable. If dt is null, every grid whose
		/// Data is null or is not a DataTable also matches.
		/// </summary>
		public static void BeginUpdateAllSources(DataTable dt, bool doIt)
		{
			foreach (Form f in Application.OpenForms)
			{
				if (f is frmGrid && (f as frmGrid).Data as DataTable == dt)
				{
					(f as frmGrid).BeginUpdateSource(doIt);
				}
			}
		}

        #region Event Handlers

        private void frmGrid_Activated(object sender, EventArgs e)
        {
            // Checked on every activation because CreateSheet is static and can be assigned at any
            // time.
            this.barButtonXls.Visibility = (CreateSheet != null)
                ? DevExpress.XtraBars.BarItemVisibility.Always
                : DevExpress.XtraBars.BarItemVisibility.Never;
        }

        private void bliEditorCaption_ListItemClick(object sender, DevExpress.XtraBars.ListItemClickEventArgs e)
        {
            this.ucGrid1.EditFormShowMode = (ucGrid.EditorShowModeEnum)this.bliEditorCaption.DataIndex;
            this.bliEditorCaption.Caption = this.ucGrid1.EditFormShowMode.ToString();
        }

        private void barButtonPopup_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            // Toggles the columns pane: hides it when shown, otherwise shows it.
            if (this.ucGrid1.ColumnsPaneVisible())
            {
                this.ucGrid1.HideColumnsPane();
                return;
            }
            this.ucGrid1.ShowColumnsPane();
        }

        private void barButtonItem23_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ucGrid1.DeleteSelected();
        }

        private void barButtonItem26_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ucGrid1.ShowProperties();
        }

        private void barButton27_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ucGrid1.ZoomSelected(false);
        }

        private void barButton28_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ucGrid1.ZoomSelected(true);
        }

        private void barButton29_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ucGrid1.PanSelected();
        }

        private void btnHighlightAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ucGrid1.HighlightAll();
        }

        private void btnUnhighlightAll_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ucGrid1.UnHighlightAll();
        }

        private void btnHighLightSelectedInGraphics_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ucGrid1.HighlightInGraphics(true);
        }

        private void btnHighLightRowsInGraphics_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ucGrid1.HighlightInGraphics(false);
        }

        private void barButtonCopySelected_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ucGrid1.CopySelected();
        }

        private void barButtonCopySelectedHtml_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ucGrid1.CopySelectedAsHtml();
        }

        private void barButtonExportXls_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ucGrid1.ExportXls();
        }

        private void barButtonPrintPreview_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            ucGrid1.HandlePrintPreview();
        }

        private void barButtonXls_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            if (CreateSheet == null) return;

            // The using block disposes the pivot dialog on every path, including Cancel.
            using (var fpd = new frmPivotData())
            {
            // Becomes null when Data is not a DataTable.
            fpd.DataTable = this.Data as DataTable;
            if (fpd.ShowDialog(this) == DialogResult.OK)
            {
                try
                {
                    // Builds the pivot from the row, column and result indices chosen in the
                    // dialog. Any exception from Pivot or CreateSheet ends up in the message box.
                    var pivot = DataSetExtensions.Pivot(fpd.DataTable, fpd.RowIndex, fpd.ColIndex, fpd.ResultIndex);
                    CreateSheet(pivot, fpd.SheetName);
                }
                catch(Exception ex)
                {
                    MessageBox.Show("Can't save to worksheet: " + ex.Message);
                }    
            }
            }
        }
        #endregion

        private void barButton33_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            this.ucGrid1.RefreshData();
        }

        #region IViewState members
        public WindowPosition GetPosition()
        {
            var pos = new WindowPosition();
            pos.GetFrom(this);
            return pos;
        }

        public void SetPosition(WindowPosition pos)
        {
            pos?.Apply(this);
        }

        /// <summary>
        /// Null parts concatenate as empty strings: a Layer key "roads" gives "DataTable-roads",
        /// and no Layer gives "DataTable-".
        /// </summary>
        public string GetViewKey()
        {
            return "DataTable-" + this.Layer?.Key;
        }

        public string GetViewDescription()
        {
            return "Data-" + this.Layer?.Description;
        }

        public string GetViewType()
        {
            return "frmGrid";
        }
        public string GetViewStateString(VU.ViewStateItem item)
        {
            return this.ucGrid1.GetLayoutString();
        }

        /// <summary>
        /// A null or empty state closes the window instead of restoring it. Otherwise the position
        /// is applied first, then the grid layout. The window is then activated, made visible and
        /// un-minimized, and the restored filters are pushed to the spatial side.
        /// </summary>
        public void SetViewStateString(string state, WindowPosition pos = null)
        {
            if (state == null)
            {
                Close();
                return;
            }

            if (state == string.Empty)
            {
                Close();
                return;
            }

            SetPosition(pos);
            this.ucGrid1.SetLayoutString(state);
            Activate();
            if (!Visible)
            {
                Visible = true;
            }

            if (this.WindowState == FormWindowState.Minimized)
                this.WindowState = FormWindowState.Normal;


            this.ucGrid1.ApplyFiltersToSpatial();
        }

        public Image GetThumbnail(bool useTransparentBg)
        {
            // Captures the whole window, frame included, at its current size. The caller owns the
            // returned Bitmap.
            var img = new Bitmap(this.Width, this.Height);
            DrawToBitmap(img, new Rectangle(0, 0, this.Width, this.Height));
            return img;
        }
        #endregion

        /// <summary>
        /// layer must be non-null, and so must its Engine: the engine serves both as Manager and,
        /// through ActiveScene, as the owner window.
        /// </summary>
        public static frmGrid Show(Layer layer, WindowPosition pos = null)
        {
            var form = new frmGrid();
            form.Manager = layer.Engine;
            form.Layer = layer;
            form.Text = "Data:" + layer.Description;

            // The position is applied before Show, so the window appears where it belongs.
            pos?.Apply(form);
            form.Show(layer.Engine.ActiveScene);
            return form;
        }

        /// <summary>
        /// True means the row passes. With no grid or with auto-hide off every row passes;
        /// otherwise the result follows the grid's row visibility, e.g. a filtered-out row 5
        /// returns false.
        /// </summary>
        public bool IsRowFiltered(int dataSourceIndex)
        {
            if (this.ucGrid1 == null) return true;
            if (!this.ucGrid1.AutoHideOnFiltered) return true;
            return this.ucGrid1.IsRowVisible(dataSourceIndex);
        }
    }
}
