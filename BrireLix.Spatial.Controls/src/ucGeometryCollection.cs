/*
 * A WinForms user control that shows a list of geometries in a DevExpress grid and runs actions on
 * the selected rows from a context menu. Geometries come into the backing list in two ways: from
 * the highlighted geometries of every layer in the manager's layer set, filtered by type code and
 * by ExcludeItems, or from a sequence the caller passes in. After each change the list is rebound
 * through _UpdateGrid. The rebind raises DataSourceChanged, which adds the unbound columns again,
 * and their cell values are computed row by row in CustomUnboundColumnData. The zoom, centre and
 * highlight actions use Manager directly, so it must be set before they run.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public class ucGeometryCollection : UserControl
    {
        /// <summary>
        /// Layer tree used by Show Parent; when it is null, that action does nothing.
        /// </summary>
        private ucLayerSet _treeLayer;

        /// <summary>
        /// Supplies the highlighted geometries and the active scene used for zoom and centre;
        /// assigning it also sets whether the copy menu item is visible.
        /// </summary>
        private SceneManager _manager;

        private IContainer components;

        private GridControl gridControl1;

        private GridView _gridView;

        private ContextMenuStrip contextMenuStrip1;

        private ToolStripMenuItem _ZoomToSelectedToolStripMenuItem;

        private ToolStripMenuItem _CenterOnSelectedToolStripMenuItem;

        private ToolStripMenuItem _HighlightSelectionToolStripMenuItem;

        private ToolStripMenuItem _RemoveHighlightSelectionToolStripMenuItem;

        private ToolStripMenuItem _CopyToClipBoardToolStripMenuItem;

        private ToolStripMenuItem _ShowAttributesToolStripMenuItem;

        private ToolStripMenuItem _ShowParentToolStripMenuItem;

        private GridColumn _nameColumn;

        private ToolStripMenuItem _RemoveFromCollectionToolStripMenuItem;

        /// <summary>
        /// Bound as the grid's data source. LoadSelectedGeometries and the Items setter replace it
        /// with another list, while the other methods change it in place.
        /// </summary>
        private List<Geometry> _geometries = new List<Geometry>();

        /// <summary>
        /// Geometries skipped by LoadSelectedGeometries and AddSelectedGeometries; LoadGeometries
        /// does not check this list.
        /// </summary>
        private List<Geometry> _excludeItems = new List<Geometry>();

        /// <summary>
        /// Registry key under which the grid layout is saved and restored.
        /// </summary>
        private string _savedLayout = "geometrycollection";

        public ucGeometryCollection()
        {
            InitializeComponent();
        }

        public ucLayerSet TreeLayerControl
        {
            get { return _treeLayer; }
            set { _treeLayer = value; }
        }

        public SceneManager Manager
        {
            get { return _manager; }
            set
            {
                _manager = value;
                // The copy item is hidden only when a manager is set and its layer set forbids
                // data copy; a null manager leaves the item visible.
                if (_manager != null && !_manager.LayerSet.AllowDataCopy)
                {
                    _CopyToClipBoardToolStripMenuItem.Visible = false;
                }
                else
                {
                    _CopyToClipBoardToolStripMenuItem.Visible = true;
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Geometry> Items
        {
            get { return _geometries; }
            set
            {
                _geometries = value;
                // The data source is cleared before the new list is assigned so the grid rebinds;
                // unlike _UpdateGrid, the existing columns are kept.
                gridControl1.DataSource = null;
                gridControl1.DataSource = _geometries;
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<Geometry> ExcludeItems
        {
            get { return _excludeItems; }
            set { _excludeItems = value; }
        }

        /// <summary>
        /// Empties the list in place, so a caller that got the list through Items sees it empty
        /// too; a null list is left alone and the grid is not refreshed.
        /// </summary>
        public void ClearGeometries()
        {
            if (_geometries != null)
            {
                _geometries.Clear();
                _UpdateGrid();
            }
        }

        /// <summary>
        /// Builds a new list, so a list obtained earlier through Items keeps its old contents. A
        /// null filter means no filtering on that side; for example, include {A, B} and exclude {B}
        /// keeps only type A. The list itself is not checked, so a geometry returned by more than
        /// one layer is listed once per occurrence.
        /// </summary>
        public void LoadSelectedGeometries(IList<GeometryTypeCode> includeTypes = null,
            IList<GeometryTypeCode> excludeTypes = null)
        {
            _geometries = new List<Geometry>();
            // With no manager the list stays empty and the grid is rebound to it.
            if (_manager == null)
            {
                _UpdateGrid();
                return;
            }

            foreach (var layer in _manager.LayerSet.ItemsPlusDescendents)
            {
                foreach (var geom in layer.HighlightedGeometries())
                {
                    if (includeTypes == null || includeTypes.Contains(geom.GeometryCode))
                    {
                        if (excludeTypes == null || !excludeTypes.Contains(geom.GeometryCode))
                        {
                            if (!_excludeItems.Contains(geom))
                            {
                                _geometries.Add(geom);
                            }
                        }
                    }
                }
            }

            _UpdateGrid();
        }

        /// <summary>
        /// Rebinds the grid to the current list and resets its columns; every public method that
        /// changes the list ends here.
        /// </summary>
        private void _UpdateGrid()
        {
            gridControl1.DataSource = null;
            // Clearing the columns also drops the designer-made "Name" column, so it is added again
            // here. The geometry, layer and measure columns come back through _onLoad on
            // DataSourceChanged.
            _gridView.Columns.Clear();
            _nameColumn = _gridView.Columns.AddField("Name");
            _nameColumn.Caption = "Name";
            _nameColumn.VisibleIndex = 0;
            gridControl1.DataSource = _geometries;
        }

        /// <summary>
        /// Appends highlighted geometries that pass the same filters, skipping any already in the
        /// list. Each check is a linear List.Contains, so the cost grows with the list size. With
        /// no manager, neither the list nor the grid changes.
        /// </summary>
        public void AddSelectedGeometries(IList<GeometryTypeCode> includeTypes = null,
            IList<GeometryTypeCode> excludeTypes = null)
        {
            if (_manager == null)
            {
                return;
            }

            if (_geometries == null)
            {
                _geometries = new List<Geometry>();
            }

            Cursor.Current = Cursors.WaitCursor;
            foreach (var layer in _manager.LayerSet.ItemsPlusDescendents)
            {
                foreach (var geom in layer.HighlightedGeometries())
                {
                    if (includeTypes == null || includeTypes.Contains(geom.GeometryCode))
                    {
                        if (excludeTypes == null || !excludeTypes.Contains(geom.GeometryCode))
                        {
                            if (!_geometries.Contains(geom) && !_excludeItems.Contains(geom))
                            {
                                _geometries.Add(geom);
                            }
                        }
                    }
                }
            }

            _UpdateGrid();
            Cursor.Current = Cursors.Default;
        }

        /// <summary>
        /// Removes from the list each geometry that is currently highlighted in any layer.
        /// List.Remove drops only the first occurrence of a repeated geometry.
        /// </summary>
        public void RemoveSelectedGeometries()
        {
            if (_manager == null)
            {
                return;
            }

            if (_geometries == null)
            {
                return;
            }

            foreach (var layer in _manager.LayerSet.ItemsPlusDescendents)
            {
                foreach (var geom in layer.HighlightedGeometries())
                {
                    if (_geometries.Contains(geom))
                    {
                        _geometries.Remove(geom);
                    }
                }
            }

            _UpdateGrid();
        }

        /// <summary>
        /// Appends the given geometries with no duplicate or ExcludeItems check; a null sequence
        /// makes AddRange throw ArgumentNullException.
        /// </summary>
        public void LoadGeometries(IEnumerable<Geometry> geometries)
        {
            if (_geometries == null)
            {
                _geometries = new List<Geometry>();
            }

            _geometries.AddRange(geometries);
            _UpdateGrid();
        }

        /// <summary>
        /// Runs on every DataSourceChanged, including the null assignment in _UpdateGrid. Each
        /// column is added only if missing, so repeated rebinds do not duplicate them. The geometry
        /// column goes in at visible index 0, ahead of Name.
        /// </summary>
        private void _onLoad(object sender, EventArgs e)
        {
            if (_gridView.Columns.ColumnByFieldName("geometry") == null)
            {
                var g1 = _gridView.Columns.AddField("geometry");
                g1.UnboundType = UnboundColumnType.Object;
                g1.VisibleIndex = 0;
            }

            _AddField("layer_name", typeof(string));
            _AddField("length");
            _AddField("area");
            _AddField("volume");
        }

        /// <summary>
        /// A null type defaults to double. Double and decimal map to a numeric unbound column, bool
        /// to boolean, and anything else to string. Each column is read-only and appended after the
        /// existing ones because VisibleIndex is set to the column count. The empty default
        /// displayFormat leaves the numbers without a format string.
        /// </summary>
        private void _AddField(string fieldName, Type type = null, string displayFormat = "")
        {
            if (type == null)
            {
                type = typeof(double);
            }

            if (_gridView.Columns.ColumnByFieldName(fieldName) == null)
            {
                var g1 = _gridView.Columns.AddField(fieldName);
                g1.VisibleIndex = _gridView.Columns.Count;
                if (type == typeof(double) || type == typeof(decimal))
                {
                    g1.UnboundType = UnboundColumnType.Decimal;
                    g1.OptionsColumn.AllowEdit = false;
                    g1.DisplayFormat.FormatType = FormatType.Numeric;
                    g1.DisplayFormat.FormatString = displayFormat;
                    g1.GroupFormat.FormatString = displayFormat;
                }
                else if (type == typeof(bool))
                {
                    g1.UnboundType = UnboundColumnType.Boolean;
                    g1.OptionsColumn.AllowEdit = false;
                }
                else
                {
                    g1.UnboundType = UnboundColumnType.String;
                    g1.OptionsColumn.AllowEdit = false;
                }
            }
        }

        /// <summary>
        /// Supplies cell values for unbound columns on demand, computed from the row's geometry.
        /// Rows that are not geometries are ignored. A layer name is given only when a layer can be
        /// resolved from the geometry's Tag; otherwise the cell gets no value.
        /// </summary>
        private void _gridViewGeometries_CustomUnboundColumnData(object sender, CustomColumnDataEventArgs e)
        {
            var g = e.Row as Geometry;
            if (g == null)
            {
                return;
            }

            if (e.Column.FieldName == "length")
            {
                e.Value = g.Length();
            }
            else if (e.Column.FieldName == "area")
            {
                e.Value = g.Area();
            }
            else if (e.Column.FieldName == "volume")
            {
                e.Value = g.Volume();
            }
            else if (e.Column.FieldName == "geometry")
            {
                e.Value = g;
            }
            else if (e.Column.FieldName == "layer_name")
            {
                var layer = Layer.FromObject(g.Tag);
                if (layer != null)
                {
                    e.Value = layer.Description;
                }
            }
        }

        /// <summary>
        /// Starts from an empty box and unites the bounds of each selected geometry. With nothing
        /// selected the box stays empty and the scene is not zoomed.
        /// </summary>
        private void _ZoomToSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var bbox = new BoundingBox { Empty = true };
            foreach (var g in _GetSelectedGeometries())
            {
                bbox.UnionWithBox(g.Bounds());
            }

            if (!bbox.Empty)
            {
                _manager.ActiveScene.Zoom(bbox, true);
            }
        }

        private IEnumerable<Geometry> _GetSelectedGeometries()
        {
            foreach (var row in _gridView.GetSelectedRows())
            {
                if (_gridView.GetRow(row) is Geometry g)
                {
                    yield return g;
                }
            }
        }

        /// <summary>
        /// Centres the scene on the mean of the selected centroids; for example, centroids (0,0,0)
        /// and (4,2,0) give (2,1,0). With no selection, count stays 0, so there is no division and
        /// no change.
        /// </summary>
        private void _CenterOnSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            SPoint3D pt = new SPoint3D();

            int count = 0;
            foreach (var g in _GetSelectedGeometries())
            {
                count++;
                pt = pt + g.Centroid().UnderlyingPoint;
            }

            if (count > 0)
            {
                pt = pt / count;
                _manager.ActiveScene.Center = pt;
            }
        }

        /// <summary>
        /// Sets the highlight flag on each selected geometry, then raises one change notification
        /// and redraws the scenes once, not once per geometry.
        /// </summary>
        private void _HighlightSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HashSet<Layer> layers = new HashSet<Layer>();
            foreach (var g in _GetSelectedGeometries())
            {
                g.Highlighted = true;
                layers.Add(Layer.FromObject(g));
            }

            _manager.FireHighlightedChanged();
            _manager.RefreshScenes();
        }

        /// <summary>
        /// Clears the highlight flag on each selected geometry, then notifies and refreshes once,
        /// as Highlight Selection does.
        /// </summary>
        private void _removehighlightSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            HashSet<Layer> layers = new HashSet<Layer>();
            foreach (var g in _GetSelectedGeometries())
            {
                g.Highlighted = false;
                layers.Add(Layer.FromObject(g));
            }

            _manager.FireHighlightedChanged();
            _manager.RefreshScenes();
        }

        private void _CopyToClipBoardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _gridView.CopyToClipboard();
        }

        /// <summary>
        /// Acts on the focused row, not the whole selection. The dialog is modal, owned by this
        /// control and disposed when it closes.
        /// </summary>
        private void _showAttributesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var g = _gridView.GetFocusedRow() as Geometry;
            if (g != null)
            {
                using (var frm = new frmGeometryProperties(g, Manager))
                {
                    frm.ShowDialog(this);
                }
            }
        }

        /// <summary>
        /// Resolves the focused geometry's layer from its Tag and selects that layer in the tree,
        /// but only when both the layer and the tree are available.
        /// </summary>
        private void _ShowParentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            var g = _gridView.GetFocusedRow() as Geometry;
            if (g != null)
            {
                var layer = Layer.FromObject(g.Tag);
                if (layer != null && _treeLayer != null)
                {
                    _treeLayer.SelectedLayer = layer;
                }
            }
        }

        private void _RemoveFromCollectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The selected rows are copied into a list before any is removed, so removing from
            // the list here never shifts the rows still to be resolved.
            foreach (var geom in new List<Geometry>(_GetSelectedGeometries()))
            {
                _geometries.Remove(geom);
            }

            _UpdateGrid();
        }

        /// <summary>
        /// Reads the layout saved under _savedLayout; columns are added again on the next rebind
        /// only when absent.
        /// </summary>
        public void RestoreLayout()
        {
            _gridView.RestoreLayoutFromRegistry(_savedLayout);
        }

        public void SaveLayout()
        {
            _gridView.SaveLayoutToRegistry(_savedLayout);
        }

        /// <summary>
        /// Marking Ctrl+C as handled stops the grid's own copy, so copying happens only through the
        /// menu item, which is hidden when the manager forbids data copy.
        /// </summary>
        private void _gridGeometry_ProcessGridKey(object sender, KeyEventArgs e)
        {
            if (e.Control && e.KeyCode == Keys.C)
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// The components container owns the context menu, so disposing it releases the menu as
        /// well.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Automatic column population is turned off, so the grid shows only the columns added
        /// here, in _UpdateGrid and in _onLoad. The grid is multi-select and read-only. The grid
        /// key, unbound data and data source events, plus the menu clicks, are wired to this
        /// control's handlers.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            gridControl1 = new GridControl();
            contextMenuStrip1 = new ContextMenuStrip(components);
            _ZoomToSelectedToolStripMenuItem = new ToolStripMenuItem();
            _CenterOnSelectedToolStripMenuItem = new ToolStripMenuItem();
            _HighlightSelectionToolStripMenuItem = new ToolStripMenuItem();
            _RemoveHighlightSelectionToolStripMenuItem = new ToolStripMenuItem();
            _CopyToClipBoardToolStripMenuItem = new ToolStripMenuItem();
            _ShowAttributesToolStripMenuItem = new ToolStripMenuItem();
            _ShowParentToolStripMenuItem = new ToolStripMenuItem();
            _RemoveFromCollectionToolStripMenuItem = new ToolStripMenuItem();
            _gridView = new GridView();
            _nameColumn = new GridColumn();
            ((ISupportInitialize)gridControl1).BeginInit();
            contextMenuStrip1.SuspendLayout();
            ((ISupportInitialize)_gridView).BeginInit();
            SuspendLayout();

            gridControl1.ContextMenuStrip = contextMenuStrip1;
            gridControl1.Cursor = Cursors.Default;
            gridControl1.Dock = DockStyle.Fill;
            gridControl1.Location = new Point(0, 0);
            gridControl1.MainView = _gridView;
            gridControl1.Name = "gridControl1";
            gridControl1.Size = new Size(449, 390);
            gridControl1.TabIndex = 1;
            gridControl1.ViewCollection.AddRange(new BaseView[] { _gridView });
            gridControl1.ProcessGridKey += _gridGeometry_ProcessGridKey;

            contextMenuStrip1.Items.AddRange(new ToolStripItem[]
            {
                _ZoomToSelectedToolStripMenuItem,
                _CenterOnSelectedToolStripMenuItem,
                _HighlightSelectionToolStripMenuItem,
                _RemoveHighlightSelectionToolStripMenuItem,
                _CopyToClipBoardToolStripMenuItem,
                _ShowAttributesToolStripMenuItem,
                _ShowParentToolStripMenuItem,
                _RemoveFromCollectionToolStripMenuItem
            });
            contextMenuStrip1.Name = "contextMenuStrip1";
            contextMenuStrip1.Size = new Size(177, 180);

            _ZoomToSelectedToolStripMenuItem.Image = ImageResources.GetBitmap215();
            _ZoomToSelectedToolStripMenuItem.Name = "_ZoomToSelectedToolStripMenuItem";
            _ZoomToSelectedToolStripMenuItem.Size = new Size(176, 22);
            _ZoomToSelectedToolStripMenuItem.Text = "Zoom to Selected";
            _ZoomToSelectedToolStripMenuItem.Click += _ZoomToSelectedToolStripMenuItem_Click;

            _CenterOnSelectedToolStripMenuItem.Image = ImageResources.GetBitmap138();
            _CenterOnSelectedToolStripMenuItem.Name = "_CenterOnSelectedToolStripMenuItem";
            _CenterOnSelectedToolStripMenuItem.Size = new Size(176, 22);
            _CenterOnSelectedToolStripMenuItem.Text = "Center on Selected";
            _CenterOnSelectedToolStripMenuItem.Click += _CenterOnSelectedToolStripMenuItem_Click;

            _HighlightSelectionToolStripMenuItem.Image = ImageResources.GetBitmap102();
            _HighlightSelectionToolStripMenuItem.Name = "_HighlightSelectionToolStripMenuItem";
            _HighlightSelectionToolStripMenuItem.Size = new Size(176, 22);
            _HighlightSelectionToolStripMenuItem.Text = "Highlight Selection";
            _HighlightSelectionToolStripMenuItem.Click += _HighlightSelectionToolStripMenuItem_Click;

            _RemoveHighlightSelectionToolStripMenuItem.Image = ImageResources.GetBitmap203();
            _RemoveHighlightSelectionToolStripMenuItem.Name = "_RemoveHighlightSelectionToolStripMenuItem";
            _RemoveHighlightSelectionToolStripMenuItem.Size = new Size(176, 22);
            _RemoveHighlightSelectionToolStripMenuItem.Text = "Remove Highlight";
            _RemoveHighlightSelectionToolStripMenuItem.Click += _removehighlightSelectionToolStripMenuItem_Click;

            _CopyToClipBoardToolStripMenuItem.Image = ImageResources.GetBitmap027();
            _CopyToClipBoardToolStripMenuItem.Name = "_CopyToClipBoardToolStripMenuItem";
            _CopyToClipBoardToolStripMenuItem.Size = new Size(176, 22);
            _CopyToClipBoardToolStripMenuItem.Text = "Copy to Clipboard";
            _CopyToClipBoardToolStripMenuItem.Click += _CopyToClipBoardToolStripMenuItem_Click;

            _ShowAttributesToolStripMenuItem.Image = ImageResources.GetBitmap188();
            _ShowAttributesToolStripMenuItem.Name = "_ShowAttributesToolStripMenuItem";
            _ShowAttributesToolStripMenuItem.Size = new Size(176, 22);
            _ShowAttributesToolStripMenuItem.Text = "Show Attributes";
            _ShowAttributesToolStripMenuItem.Click += _showAttributesToolStripMenuItem_Click;

            _ShowParentToolStripMenuItem.Image = ImageResources.GetBitmap123();
            _ShowParentToolStripMenuItem.Name = "_ShowParentToolStripMenuItem";
            _ShowParentToolStripMenuItem.Size = new Size(176, 22);
            _ShowParentToolStripMenuItem.Text = "Show Parent";
            _ShowParentToolStripMenuItem.Click += _ShowParentToolStripMenuItem_Click;

            _RemoveFromCollectionToolStripMenuItem.Image = ImageResources.GetBitmap070();
            _RemoveFromCollectionToolStripMenuItem.Name = "_RemoveFromCollectionToolStripMenuItem";
            _RemoveFromCollectionToolStripMenuItem.Size = new Size(176, 22);
            _RemoveFromCollectionToolStripMenuItem.Text = "Remove from Collection";
            _RemoveFromCollectionToolStripMenuItem.Click += _RemoveFromCollectionToolStripMenuItem_Click;

            _gridView.Columns.AddRange(new GridColumn[] { _nameColumn });
            _gridView.GridControl = gridControl1;
            _gridView.Name = "_gridView";
            _gridView.OptionsBehavior.AllowIncrementalSearch = true;
            _gridView.OptionsBehavior.AutoPopulateColumns = false;
            _gridView.OptionsBehavior.Editable = false;
            _gridView.OptionsBehavior.ReadOnly = true;
            _gridView.OptionsSelection.MultiSelect = true;
            _gridView.OptionsView.EnableAppearanceEvenRow = true;
            _gridView.OptionsView.EnableAppearanceOddRow = true;
            _gridView.OptionsView.GroupFooterShowMode = GroupFooterShowMode.VisibleAlways;
            _gridView.OptionsView.ShowAutoFilterRow = true;
            _gridView.OptionsView.ShowFooter = true;
            _gridView.OptionsView.ShowGroupedColumns = true;
            _gridView.CustomUnboundColumnData += _gridViewGeometries_CustomUnboundColumnData;
            _gridView.DataSourceChanged += _onLoad;

            _nameColumn.Caption = "Name";
            _nameColumn.FieldName = "Name";
            _nameColumn.Name = "_nameColumn";
            _nameColumn.Visible = true;
            _nameColumn.VisibleIndex = 0;

            AutoScaleDimensions = new SizeF(6f, 13f);
            AutoScaleMode = AutoScaleMode.Font;
            Controls.Add(gridControl1);
            Name = "ucGeometryCollection";
            Size = new Size(449, 390);
            ((ISupportInitialize)gridControl1).EndInit();
            contextMenuStrip1.ResumeLayout(false);
            ((ISupportInitialize)_gridView).EndInit();
            ResumeLayout(false);
        }
    }
}
