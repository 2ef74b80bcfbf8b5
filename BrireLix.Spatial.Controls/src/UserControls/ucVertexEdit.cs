/*
 * Shows the points of the current geometry as grid rows whose cells read and write through the
 * geometry's vertex-editing interface, so an edit in the grid changes the shape itself. Setting
 * Geometry rebuilds the row list. Every ribbon command records an undo entry with the scene
 * manager before it changes vertices, then rebuilds the rows and redraws the scenes. Setting
 * SceneManager hooks two events: the dynamic drawing pass, which writes vertex numbers on the
 * drawing, and the undo stack's change event, which reloads the geometry from its data row so undo
 * and redo show in the grid. The focused grid row is the vertex that commands act on, and it is
 * drawn in bold.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls.UserControls
{
    public class ucVertexEdit : DevExpress.XtraEditors.XtraUserControl
    {
        Geometry _Geometry;
        /// <summary>
        /// Vertex-editing view of the geometry's base object. It is null when that object does not
        /// support it, which empties the grid and turns off number drawing.
        /// </summary>
        IVertexEditable edit;
        /// <summary>
        /// Data row of the current geometry, kept so the geometry can be rebuilt from it after an
        /// undo or redo.
        /// </summary>
        DataRow dataRow;
        /// <summary>
        /// Minimum screen distance between drawn labels. Zero means not yet measured; on the first
        /// draw it is set from the bold font's size for a two-digit label.
        /// </summary>
        float smallestDist = 0f;
        /// <summary>
        /// Normal label font; the bold one below marks the focused vertex.
        /// </summary>
        System.Drawing.Font VtxFont = new System.Drawing.Font("Tahoma", 16, System.Drawing.FontStyle.Regular);
        System.Drawing.Font VtxSelFont = new System.Drawing.Font("Tahoma", 16, System.Drawing.FontStyle.Bold);
        System.Drawing.Brush VtxBrush = new System.Drawing.SolidBrush(System.Drawing.Color.Black);
        BrireLix.Spatial.VU.SceneManager sceneManager;

        private System.ComponentModel.IContainer components = null;
        private DevExpress.XtraGrid.GridControl gdMain;
        private DevExpress.XtraGrid.Views.Grid.GridView gvMain;
        private DevExpress.XtraBars.Ribbon.RibbonControl ribbonControl;
        private DevExpress.XtraBars.Ribbon.RibbonPage ribbonPage1;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup1;
        private DevExpress.XtraBars.BarButtonItem bbiPrintPreview;
        private DevExpress.XtraBars.Ribbon.RibbonPageGroup ribbonPageGroup2;
        private DevExpress.XtraBars.Ribbon.RibbonStatusBar ribbonStatusBar;
        private DevExpress.XtraBars.BarStaticItem bsiRecordsCount;
        private DevExpress.XtraBars.BarButtonItem bbiDelete;
        private GridColumn gcIndex;
        private GridColumn gcX;
        private GridColumn gcY;
        private GridColumn gcZ;
        private DevExpress.XtraBars.BarCheckItem barChkNumbers;
        private DevExpress.XtraBars.BarButtonItem barBtnInsertBefore;
        private DevExpress.XtraBars.BarButtonItem barBtnInsertAfter;
        private DevExpress.XtraBars.BarButtonItem barBtnUp;
        private DevExpress.XtraBars.BarButtonItem barBtnDown;

        public ucVertexEdit()
        {
            InitializeComponent();
        }

        void bbiPrintPreview_ItemClick(object sender, DevExpress.XtraBars.ItemClickEventArgs e)
        {
            gdMain.ShowRibbonPrintPreview();
        }

        /// <summary>
        /// Setting this rebuilds the edit interface, the data row, the grid rows and the count
        /// caption from the new value. A null value leaves edit null, so the grid gets an empty
        /// list and the caption reads Count : 0.
        /// </summary>
        public Geometry Geometry
        {
            get
            {
                return _Geometry;
            }
            set
            {
                _Geometry = value;
                edit = _Geometry?.BaseObject() as IVertexEditable;
                dataRow = _Geometry?.GetData();
                var source = GetDataSource();
                gdMain.DataSource = source;
                bsiRecordsCount.Caption = $"Count : {source.Count}";
            }
        }

        /// <summary>
        /// Moves both event subscriptions from the old manager to the new one, so a replaced
        /// manager no longer redraws or reloads this panel.
        /// </summary>
        public BrireLix.Spatial.VU.SceneManager SceneManager
        {
            get
            {
                return sceneManager;
            }
            set
            {
                if (sceneManager != null)
                {
                    sceneManager.DrawDynamics -= SceneManager_DrawDynamics;
                    sceneManager.UndoStack.StateChanged -= UndoStack_StateChanged;
                }
                sceneManager = value;
                if (sceneManager != null)
                {
                    sceneManager.DrawDynamics += SceneManager_DrawDynamics;
                    sceneManager.UndoStack.StateChanged += UndoStack_StateChanged;
                }
            }
        }

        void UndoStack_StateChanged(object sender, EventArgs e)
        {
            // The focused row position is saved before the geometry is reassigned and restored
            // after, so the same row stays focused once the rows are rebuilt.
            var focus = gvMain.FocusedRowHandle;
            Geometry = dataRow?.GetGeometry();
            gvMain.FocusedRowHandle = focus;
        }

        /// <summary>
        /// Draws each vertex index at its screen position when Numbers is checked, with the focused
        /// vertex in bold.
        /// </summary>
        void SceneManager_DrawDynamics(SpatialVUScene scene, System.Drawing.Graphics g)
        {
            if (edit == null)
                return;
            if (smallestDist == 0f)
            {
                var holdSize = g.MeasureString("99", VtxSelFont);
                smallestDist = Math.Max(holdSize.Height, holdSize.Width);
            }
            var count = edit.EditableVertexCount;
            var vertical = gvMain.FocusedRowHandle;
            var prevPoint = new System.Drawing.PointF();
            var firstPoint = new System.Drawing.PointF();
            if (barChkNumbers.Checked)
            {
                for (int iv = 0; iv < count; iv++)
                {
                    var font = iv == vertical ? VtxSelFont : VtxFont;
                    var pt = scene.WorldCoordsToScreenF(edit.GetEditableVertex(iv));
                    // A label is drawn only if its Manhattan screen distance to both the last
                    // drawn label and vertex 0 exceeds smallestDist. With smallestDist 30, a last
                    // label at (100,100) and this point at (110,115), the distance is 10+15=25, so
                    // the label is skipped. prevPoint then stays put, so the next point is still
                    // compared with the label actually drawn.
                    if (Math.Abs(pt.X - prevPoint.X) + Math.Abs(pt.Y - prevPoint.Y) > smallestDist && Math.Abs(pt.X - firstPoint.X) + Math.Abs(pt.Y - firstPoint.Y) > smallestDist)
                    {
                        g.DrawString(iv.ToString(), font, VtxBrush, pt);
                        prevPoint = pt;
                    }
                    // firstPoint is recorded whether or not vertex 0's label was drawn, so later
                    // labels close to vertex 0 are suppressed.
                    if (iv == 0)
                        firstPoint = pt;
                }
            }
        }

        /// <summary>
        /// Builds one row per vertex holding only the geometry and an index, so each cell reads the
        /// current vertex on demand. Indices are fixed when a row is created, so the list must be
        /// rebuilt whenever the vertex count changes.
        /// </summary>
        public BindingList<Vertex> GetDataSource()
        {
            var retVal = new BindingList<Vertex>();
            if (edit != null)
            {
                for (int iv = 0; iv < edit.EditableVertexCount; iv++)
                {
                    retVal.Add(new Vertex() { Geometry = _Geometry, Index = iv });
                }
            }
            return retVal;
        }

        /// <summary>
        /// Grid row standing for one vertex of the geometry by its index.
        /// </summary>
        public class Vertex
        {
            Geometry _Geometry;
            IVertexEditable edit;
            private int _Index;

            public Geometry Geometry
            {
                get { return _Geometry; }
                set
                {
                    _Geometry = value;
                    edit = _Geometry.BaseObject() as IVertexEditable;
                }
            }
            public int Index
            {
                get { return _Index; }
                set { _Index = value; }
            }
            public double X
            {
                // Each setter rebuilds the whole point, reads the other two coordinates back
                // through their getters and writes it at the same index. Setting X to 5 on vertex
                // (1,2,3) writes (5,2,3).
                set { edit.SetEditableVertex(new SPoint3D(value, this.Y, this.Z), _Index); }
                get { return edit.GetEditableVertex(_Index).X; }
            }
            public double Y
            {
                set { edit.SetEditableVertex(new SPoint3D(this.X, value, this.Z), _Index); }
                get { return edit.GetEditableVertex(_Index).Y; }
            }
            public double Z
            {
                set { edit.SetEditableVertex(new SPoint3D(this.X, this.Y, value), _Index); }
                get { return edit.GetEditableVertex(_Index).Z; }
            }
        }

        /// <summary>
        /// Deletes all selected rows after a Yes answer. No, Cancel or an empty selection leave the
        /// shape unchanged and add no undo entry.
        /// </summary>
        private void BbiDelete_ItemClick(object sender, ItemClickEventArgs e)
        {
            var indices = gvMain.GetSelectedRows();
            if (indices.Length == 0) return;
            if (System.Windows.Forms.MessageBox.Show("Are you sure", "Delete vertices", System.Windows.Forms.MessageBoxButtons.YesNoCancel) != System.Windows.Forms.DialogResult.Yes) return;

            SceneManager.SetUndoRow(BrireLix.Spatial.VU.UndoItem.State.Change, _Geometry, "Delete Vtx");
            // Indices are deleted from highest to lowest so a deletion never shifts an index still
            // waiting. With rows 1 and 3 of five selected, deleting 1 first would move the old
            // vertex 3 to index 2.
            foreach (var i in indices.OrderByDescending(i => i))
            {
                edit.DeleteEditableVertex(i);
            }
            gdMain.DataSource = GetDataSource();
            bsiRecordsCount.Caption = $"Count : {edit.EditableVertexCount}";
            sceneManager?.RefreshScenes();
        }

        private void BarChkNumbers_CheckedChanged(object sender, ItemClickEventArgs e)
        {
            sceneManager?.RefreshScenes();
        }

        private void GvMain_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
        {
            sceneManager?.RefreshScenes();
        }

        /// <summary>
        /// Picks a position for the new vertex from the focused vertex's neighbours, then inserts
        /// it before that vertex. If no row is focused, nothing happens.
        /// </summary>
        private void BarBtnInsertBefore_ItemClick(object sender, ItemClickEventArgs e)
        {
            var vertical = gvMain.FocusedRowHandle;
            if (vertical < 0)
                return;
            SPoint3D newPoint;
            // At the first vertex the point is extrapolated outward. With vertex 0 at (10,0) and
            // vertex 1 at (20,0), 2·(10,0)−(20,0) gives (0,0), one segment length before the
            // start. An empty shape uses the mouse location. A lone vertex is offset by a fifth of
            // the active scene's world width along its view X vector.
            if (vertical == 0)
            {
                if (edit.EditableVertexCount == 0)
                    newPoint = sceneManager.MouseWorldLocation();
                else
                {
                    newPoint = edit.GetEditableVertex(vertical);
                    if (edit.EditableVertexCount > 1)
                        newPoint = newPoint + newPoint - edit.GetEditableVertex(vertical + 1);
                    else
                        newPoint -= sceneManager.ActiveScene.ViewXVector * sceneManager.ActiveScene.WorldWidth / 5d;
                }
            }
            else if (vertical == edit.EditableVertexCount - 1)
            {
                // At the last vertex the point is the midpoint with the previous vertex. With
                // (20,0) and (30,0) it is (25,0).
                newPoint = edit.GetEditableVertex(vertical);
                if (edit.EditableVertexCount > 1)
                    newPoint = (newPoint + edit.GetEditableVertex(vertical - 1)) / 2;
                else
                    newPoint += sceneManager.ActiveScene.ViewXVector * sceneManager.ActiveScene.WorldWidth / 5d;
            }
            else
            {
                newPoint = (edit.GetEditableVertex(vertical - 1) + edit.GetEditableVertex(vertical)) / 2;
            }
            // The undo entry is recorded before the insert so it captures the shape as it was.
            SceneManager.SetUndoRow(BrireLix.Spatial.VU.UndoItem.State.Change, _Geometry, "Insert Vtx Before");
            edit.InsertEditableVertexBefore(newPoint, vertical);
            gdMain.DataSource = GetDataSource();
            bsiRecordsCount.Caption = $"Count : {edit.EditableVertexCount}";
            sceneManager?.RefreshScenes();
        }

        /// <summary>
        /// Mirrors insert-before: midpoints between neighbours inside the shape, extrapolation past
        /// the end.
        /// </summary>
        private void BarBtnInsertAfter_ItemClick(object sender, ItemClickEventArgs e)
        {
            var vertical = gvMain.FocusedRowHandle;
            if (vertical < 0)
                return;
            SPoint3D newPoint;
            // Index 0 is tested first, so a lone vertex takes this branch and the offset is
            // subtracted, placing the new point in the negative view X direction.
            if (vertical == 0)
            {
                if (edit.EditableVertexCount == 0)
                    newPoint = sceneManager.MouseWorldLocation();
                else
                {
                    newPoint = edit.GetEditableVertex(vertical);
                    if (edit.EditableVertexCount > 1)
                        newPoint = (newPoint + edit.GetEditableVertex(vertical + 1)) / 2;
                    else
                        newPoint -= sceneManager.ActiveScene.ViewXVector * sceneManager.ActiveScene.WorldWidth / 5d;
                }
            }
            else if (vertical == edit.EditableVertexCount - 1)
            {
                // Past the last vertex the point is extrapolated. With (20,0) then (30,0),
                // 2·(30,0)−(20,0) gives (40,0).
                newPoint = edit.GetEditableVertex(vertical);
                if (edit.EditableVertexCount > 1)
                    newPoint = newPoint + newPoint - edit.GetEditableVertex(vertical - 1);
                else
                    newPoint += sceneManager.ActiveScene.ViewXVector * sceneManager.ActiveScene.WorldWidth / 5d;
            }
            else
            {
                newPoint = (edit.GetEditableVertex(vertical) + edit.GetEditableVertex(vertical + 1)) / 2;
            }
            SceneManager.SetUndoRow(BrireLix.Spatial.VU.UndoItem.State.Change, _Geometry, "Insert Vtx After");
            edit.InsertEditableVertexAfter(newPoint, vertical);
            gdMain.DataSource = GetDataSource();
            bsiRecordsCount.Caption = $"Count : {edit.EditableVertexCount}";
            sceneManager?.RefreshScenes();
        }

        /// <summary>
        /// Moves a vertex up by swapping its coordinates with the vertex above in two writes. The
        /// rows keep their indices, so focus is moved afterwards to follow the vertex. The first
        /// row, or no focused row, does nothing.
        /// </summary>
        private void BarBtnUp_ItemClick(object sender, ItemClickEventArgs e)
        {
            var vertical = gvMain.FocusedRowHandle;
            if (vertical <= 0)
                return;
            SceneManager.SetUndoRow(BrireLix.Spatial.VU.UndoItem.State.Change, _Geometry, "Move Vtx Up");
            var hold = edit.GetEditableVertex(vertical);
            var holdAbove = edit.GetEditableVertex(vertical - 1);
            edit.SetEditableVertex(holdAbove, vertical);
            edit.SetEditableVertex(hold, vertical - 1);
            gdMain.DataSource = GetDataSource();
            sceneManager?.RefreshScenes();
            gvMain.FocusedRowHandle = vertical - 1;
        }

        /// <summary>
        /// Same swap downward. The last row, or no focused row, does nothing.
        /// </summary>
        private void BarBtnDown_ItemClick(object sender, ItemClickEventArgs e)
        {
            var vertical = gvMain.FocusedRowHandle;
            if (vertical < 0 || vertical == edit.EditableVertexCount - 1)
                return;
            SceneManager.SetUndoRow(BrireLix.Spatial.VU.UndoItem.State.Change, _Geometry, "Move Vtx down");
            var hold = edit.GetEditableVertex(vertical + 1);
            var holdAbove = edit.GetEditableVertex(vertical);
            edit.SetEditableVertex(holdAbove, vertical + 1);
            edit.SetEditableVertex(hold, vertical);
            gdMain.DataSource = GetDataSource();
            sceneManager?.RefreshScenes();
            gvMain.FocusedRowHandle = vertical + 1;
        }
        /// <summary>
        /// Redraws the scenes once the grid has committed a row edit.
        /// </summary>
        private void GvMain_RowUpdated(object sender, DevExpress.XtraGrid.Views.Base.RowObjectEventArgs e)
        {
            sceneManager.RefreshScenes();
        }

        private void GvMain_ValidateRow(object sender, DevExpress.XtraGrid.Views.Base.ValidateRowEventArgs e)
        {
            // e.Valid is never changed, so validation always passes.
        }

        private void GvMain_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
        {
            // Records an undo entry before the edited cell value is written to the vertex.
            SceneManager.SetUndoRow(BrireLix.Spatial.VU.UndoItem.State.Change, _Geometry, "Edit vertex");
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            if (disposing)
            {
                VtxFont.Dispose();
                VtxSelFont.Dispose();
                VtxBrush.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds a grid with a read-only Index column and X, Y and Z columns. Sorting, grouping
        /// and column moving are off, so row order always matches vertex order. Multi-select is on
        /// for deletion. The ribbon items are wired to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ucVertexEdit));
            SuperToolTip superToolTip1 = new SuperToolTip();
            ToolTipTitleItem toolTipTitleItem1 = new ToolTipTitleItem();
            ToolTipItem toolTipItem1 = new ToolTipItem();
            this.gdMain = new DevExpress.XtraGrid.GridControl();
            this.gvMain = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcIndex = new GridColumn();
            this.gcX = new GridColumn();
            this.gcY = new GridColumn();
            this.gcZ = new GridColumn();
            this.ribbonControl = new DevExpress.XtraBars.Ribbon.RibbonControl();
            this.bbiPrintPreview = new DevExpress.XtraBars.BarButtonItem();
            this.bsiRecordsCount = new DevExpress.XtraBars.BarStaticItem();
            this.bbiDelete = new DevExpress.XtraBars.BarButtonItem();
            this.barChkNumbers = new DevExpress.XtraBars.BarCheckItem();
            this.barBtnInsertBefore = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnInsertAfter = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnUp = new DevExpress.XtraBars.BarButtonItem();
            this.barBtnDown = new DevExpress.XtraBars.BarButtonItem();
            this.ribbonPage1 = new DevExpress.XtraBars.Ribbon.RibbonPage();
            this.ribbonPageGroup1 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonPageGroup2 = new DevExpress.XtraBars.Ribbon.RibbonPageGroup();
            this.ribbonStatusBar = new DevExpress.XtraBars.Ribbon.RibbonStatusBar();
            ((System.ComponentModel.ISupportInitialize)(this.gdMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).BeginInit();
            this.SuspendLayout();
            // 
            // gdMain
            // 
            this.gdMain.AllowDrop = true;
            this.gdMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gdMain.EmbeddedNavigator.Margin = new System.Windows.Forms.Padding(6);
            this.gdMain.Location = new System.Drawing.Point(0, 244);
            this.gdMain.MainView = this.gvMain;
            this.gdMain.Margin = new System.Windows.Forms.Padding(6);
            this.gdMain.MenuManager = this.ribbonControl;
            this.gdMain.Name = "gdMain";
            this.gdMain.Size = new System.Drawing.Size(1600, 856);
            this.gdMain.TabIndex = 2;
            this.gdMain.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvMain});
            // 
            // gvMain
            // 
            this.gvMain.BorderStyle = DevExpress.XtraEditors.Controls.BorderStyles.NoBorder;
            this.gvMain.Columns.AddRange(new GridColumn[] {
            this.gcIndex,
            this.gcX,
            this.gcY,
            this.gcZ});
            this.gvMain.DetailHeight = 673;
            this.gvMain.FixedLineWidth = 4;
            this.gvMain.GridControl = this.gdMain;
            this.gvMain.Name = "gvMain";
            this.gvMain.OptionsClipboard.AllowCopy = DefaultBoolean.True;
            this.gvMain.OptionsClipboard.AllowCsvFormat = DefaultBoolean.True;
            this.gvMain.OptionsClipboard.AllowExcelFormat = DefaultBoolean.True;
            this.gvMain.OptionsClipboard.AllowTxtFormat = DefaultBoolean.True;
            this.gvMain.OptionsCustomization.AllowColumnMoving = false;
            this.gvMain.OptionsCustomization.AllowGroup = false;
            this.gvMain.OptionsCustomization.AllowSort = false;
            this.gvMain.OptionsSelection.MultiSelect = true;
            this.gvMain.OptionsView.EnableAppearanceEvenRow = true;
            this.gvMain.OptionsView.EnableAppearanceOddRow = true;
            this.gvMain.OptionsView.ShowGroupPanel = false;
            this.gvMain.FocusedRowChanged += new DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventHandler(this.GvMain_FocusedRowChanged);
            this.gvMain.ValidateRow += new DevExpress.XtraGrid.Views.Base.ValidateRowEventHandler(this.GvMain_ValidateRow);
            this.gvMain.ValidatingEditor += new DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventHandler(this.GvMain_ValidatingEditor);
            this.gvMain.RowUpdated += new DevExpress.XtraGrid.Views.Base.RowObjectEventHandler(this.GvMain_RowUpdated);
            // 
            // gcIndex
            // 
            this.gcIndex.Caption = "Index";
            this.gcIndex.FieldName = "Index";
            this.gcIndex.MinWidth = 40;
            this.gcIndex.Name = "gcIndex";
            this.gcIndex.OptionsColumn.AllowEdit = false;
            this.gcIndex.OptionsColumn.AllowGroup = DefaultBoolean.False;
            this.gcIndex.OptionsColumn.AllowMove = false;
            this.gcIndex.OptionsColumn.AllowSort = DefaultBoolean.False;
            this.gcIndex.OptionsColumn.FixedWidth = true;
            this.gcIndex.Visible = true;
            this.gcIndex.VisibleIndex = 0;
            this.gcIndex.Width = 150;
            // 
            // gcX
            // 
            this.gcX.Caption = "X";
            this.gcX.DisplayFormat.FormatString = "0.000";
            this.gcX.DisplayFormat.FormatType = FormatType.Numeric;
            this.gcX.FieldName = "X";
            this.gcX.MinWidth = 40;
            this.gcX.Name = "gcX";
            this.gcX.Visible = true;
            this.gcX.VisibleIndex = 1;
            this.gcX.Width = 150;
            // 
            // gcY
            // 
            this.gcY.Caption = "Y";
            this.gcY.FieldName = "Y";
            this.gcY.MinWidth = 40;
            this.gcY.Name = "gcY";
            this.gcY.Visible = true;
            this.gcY.VisibleIndex = 2;
            this.gcY.Width = 150;
            // 
            // gcZ
            // 
            this.gcZ.Caption = "Z";
            this.gcZ.FieldName = "Z";
            this.gcZ.MinWidth = 40;
            this.gcZ.Name = "gcZ";
            this.gcZ.Visible = true;
            this.gcZ.VisibleIndex = 3;
            this.gcZ.Width = 150;
            // 
            // ribbonControl
            // 
            this.ribbonControl.ExpandCollapseItem.Id = 0;
            this.ribbonControl.Items.AddRange(new DevExpress.XtraBars.BarItem[] {
            this.ribbonControl.ExpandCollapseItem,
            this.ribbonControl.SearchEditItem,
            this.bbiPrintPreview,
            this.bsiRecordsCount,
            this.bbiDelete,
            this.barChkNumbers,
            this.barBtnInsertBefore,
            this.barBtnInsertAfter,
            this.barBtnUp,
            this.barBtnDown});
            this.ribbonControl.Location = new System.Drawing.Point(0, 0);
            this.ribbonControl.Margin = new System.Windows.Forms.Padding(6);
            this.ribbonControl.MaxItemId = 26;
            this.ribbonControl.Name = "ribbonControl";
            this.ribbonControl.Pages.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPage[] {
            this.ribbonPage1});
            this.ribbonControl.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonControlStyle.Office2013;
            this.ribbonControl.ShowApplicationButton = DefaultBoolean.False;
            this.ribbonControl.Size = new System.Drawing.Size(1600, 244);
            this.ribbonControl.StatusBar = this.ribbonStatusBar;
            this.ribbonControl.ToolbarLocation = DevExpress.XtraBars.Ribbon.RibbonQuickAccessToolbarLocation.Hidden;
            // 
            // bbiPrintPreview
            // 
            this.bbiPrintPreview.Caption = "Print Preview";
            this.bbiPrintPreview.Id = 14;
            this.bbiPrintPreview.ImageOptions.ImageUri.Uri = "Preview";
            this.bbiPrintPreview.Name = "bbiPrintPreview";
            this.bbiPrintPreview.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.bbiPrintPreview_ItemClick);
            // 
            // bsiRecordsCount
            // 
            this.bsiRecordsCount.Caption = "Count : 0";
            this.bsiRecordsCount.Id = 15;
            this.bsiRecordsCount.Name = "bsiRecordsCount";
            // 
            // bbiDelete
            // 
            this.bbiDelete.Caption = "Delete Vertex";
            this.bbiDelete.Id = 18;
            this.bbiDelete.ImageOptions.ImageUri.Uri = "Delete";
            this.bbiDelete.Name = "bbiDelete";
            this.bbiDelete.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.bbiDelete.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BbiDelete_ItemClick);
            // 
            // barChkNumbers
            // 
            this.barChkNumbers.Caption = "Numbers";
            this.barChkNumbers.CheckBoxVisibility = DevExpress.XtraBars.CheckBoxVisibility.BeforeText;
            this.barChkNumbers.Id = 20;
            this.barChkNumbers.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barChkNumbers.ImageOptions.SvgImage")));
            this.barChkNumbers.Name = "barChkNumbers";
            this.barChkNumbers.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            toolTipTitleItem1.Text = "Numbers";
            toolTipItem1.LeftIndent = 6;
            toolTipItem1.Text = "Show numbers next to vertices";
            superToolTip1.Items.Add(toolTipTitleItem1);
            superToolTip1.Items.Add(toolTipItem1);
            this.barChkNumbers.SuperTip = superToolTip1;
            this.barChkNumbers.CheckedChanged += new DevExpress.XtraBars.ItemClickEventHandler(this.BarChkNumbers_CheckedChanged);
            // 
            // barBtnInsertBefore
            // 
            this.barBtnInsertBefore.Caption = "Insert Before";
            this.barBtnInsertBefore.Id = 21;
            this.barBtnInsertBefore.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnInsertBefore.ImageOptions.SvgImage")));
            this.barBtnInsertBefore.Name = "barBtnInsertBefore";
            this.barBtnInsertBefore.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnInsertBefore.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnInsertBefore_ItemClick);
            // 
            // barBtnInsertAfter
            // 
            this.barBtnInsertAfter.Caption = "Insert After";
            this.barBtnInsertAfter.Id = 22;
            this.barBtnInsertAfter.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnInsertAfter.ImageOptions.SvgImage")));
            this.barBtnInsertAfter.Name = "barBtnInsertAfter";
            this.barBtnInsertAfter.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnInsertAfter.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnInsertAfter_ItemClick);
            // 
            // barBtnUp
            // 
            this.barBtnUp.Caption = "Move Up";
            this.barBtnUp.Id = 23;
            this.barBtnUp.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnUp.ImageOptions.SvgImage")));
            this.barBtnUp.Name = "barBtnUp";
            this.barBtnUp.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnUp.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnUp_ItemClick);
            // 
            // barBtnDown
            // 
            this.barBtnDown.Caption = "Move Down";
            this.barBtnDown.Id = 24;
            this.barBtnDown.ImageOptions.SvgImage = ((DevExpress.Utils.Svg.SvgImage)(resources.GetObject("barBtnDown.ImageOptions.SvgImage")));
            this.barBtnDown.Name = "barBtnDown";
            this.barBtnDown.RibbonStyle = DevExpress.XtraBars.Ribbon.RibbonItemStyles.SmallWithText;
            this.barBtnDown.ItemClick += new DevExpress.XtraBars.ItemClickEventHandler(this.BarBtnDown_ItemClick);
            // 
            // ribbonPage1
            // 
            this.ribbonPage1.Groups.AddRange(new DevExpress.XtraBars.Ribbon.RibbonPageGroup[] {
            this.ribbonPageGroup1,
            this.ribbonPageGroup2});
            this.ribbonPage1.MergeOrder = 0;
            this.ribbonPage1.Name = "ribbonPage1";
            this.ribbonPage1.Text = "Home";
            // 
            // ribbonPageGroup1
            // 
            this.ribbonPageGroup1.AllowTextClipping = false;
            this.ribbonPageGroup1.CaptionButtonVisible = DefaultBoolean.False;
            this.ribbonPageGroup1.ItemLinks.Add(this.barBtnInsertBefore);
            this.ribbonPageGroup1.ItemLinks.Add(this.barBtnInsertAfter);
            this.ribbonPageGroup1.ItemLinks.Add(this.bbiDelete);
            this.ribbonPageGroup1.ItemLinks.Add(this.barBtnUp);
            this.ribbonPageGroup1.ItemLinks.Add(this.barBtnDown);
            this.ribbonPageGroup1.ItemLinks.Add(this.barChkNumbers);
            this.ribbonPageGroup1.Name = "ribbonPageGroup1";
            this.ribbonPageGroup1.Text = "Tasks";
            // 
            // ribbonPageGroup2
            // 
            this.ribbonPageGroup2.AllowTextClipping = false;
            this.ribbonPageGroup2.CaptionButtonVisible = DefaultBoolean.False;
            this.ribbonPageGroup2.ItemLinks.Add(this.bbiPrintPreview);
            this.ribbonPageGroup2.Name = "ribbonPageGroup2";
            this.ribbonPageGroup2.Text = "Print and Export";
            // 
            // ribbonStatusBar
            // 
            this.ribbonStatusBar.ItemLinks.Add(this.bsiRecordsCount);
            this.ribbonStatusBar.Location = new System.Drawing.Point(0, 1100);
            this.ribbonStatusBar.Margin = new System.Windows.Forms.Padding(6);
            this.ribbonStatusBar.Name = "ribbonStatusBar";
            this.ribbonStatusBar.Ribbon = this.ribbonControl;
            this.ribbonStatusBar.Size = new System.Drawing.Size(1600, 54);
            // 
            // ucVertexEdit
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(12F, 25F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.gdMain);
            this.Controls.Add(this.ribbonStatusBar);
            this.Controls.Add(this.ribbonControl);
            this.Margin = new System.Windows.Forms.Padding(6);
            this.Name = "ucVertexEdit";
            this.Size = new System.Drawing.Size(1600, 1154);
            ((System.ComponentModel.ISupportInitialize)(this.gdMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.gvMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.ribbonControl)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
