/*
 * Lets the user define a dump baseline as a list of 3D points and turn it into a dump surface that
 * is added to the scene. Points are held in one DumpData list that is bound to the grid. They get
 * there from clicks on the scene in drawing mode, from a point pasted off the clipboard, or from
 * the vertices of a selected linestring. Create Dump copies the points and the three numeric
 * parameters into a Dump, may clip it against highlighted TinZ surfaces, then adds it to the
 * new-object layer with an undo entry. The constructor attaches the scene mouse and reset handlers
 * and closing detaches them; the Draw Baseline checkbox switches the preview drawing and the scene
 * context menu on and off.
 */
using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.VU;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.SurfaceIQ.Properties;

namespace BrireLix.Spatial.SurfaceIQ
{
    public class frmBuildDump : Form
    {
        /// <summary>
        /// Wraps a plain list so that every change raises ListChanged, which lets the bound grid
        /// refresh rows as points are added, moved by the mouse or removed. The search, sort and
        /// index members of IBindingList throw NotSupportedException, and IsSorted reports false.
        /// </summary>
        public class DumpData : IList<DumpDataItem>, IBindingList
        {
            /// <summary>
            /// Backing store. Each mutating member changes this list first and then raises
            /// ListChanged with the position it touched.
            /// </summary>
            private List<DumpDataItem> __Items = new List<DumpDataItem>();

            public int IndexOf(DumpDataItem item)
            {
                return __Items.IndexOf(item);
            }

            public void Insert(int index, DumpDataItem item)
            {
                __Items.Insert(index, item);
                // The event reports the insertion index, so rows from index onward are shifted
                // down by one in the bound view.
                OnListChanged(ListChangedType.ItemAdded, index);
            }

            public void RemoveAt(int index)
            {
                __Items.RemoveAt(index);
                OnListChanged(ListChangedType.ItemDeleted, index);
            }

            public DumpDataItem this[int index]
            {
                get
                {
                    return __Items[index];
                }
                set
                {
                    __Items[index] = value;
                    OnListChanged(ListChangedType.ItemChanged, index);
                }
            }

            public void Add(DumpDataItem item)
            {
                __Items.Add(item);
                // The index is taken after the add, so it is the new last position: with 3 items
                // the list grows to 4 and the event reports index 3.
                OnListChanged(ListChangedType.ItemAdded, __Items.Count - 1);
            }

            public void Clear()
            {
                __Items.Clear();
                // Reset tells binders to reload everything; the index 0 carries no position here.
                OnListChanged(ListChangedType.Reset, 0);
            }

            public bool Contains(DumpDataItem item)
            {
                return __Items.Contains(item);
            }

            public void CopyTo(DumpDataItem[] array, int arrayIndex)
            {
                __Items.CopyTo(array, arrayIndex);
            }

            public int Count
            {
                get { return __Items.Count; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }

            public bool Remove(DumpDataItem item)
            {
                // The index is looked up before removal so the ItemDeleted event can report where
                // the item was. An item that is not found raises no event and returns false.
                int i = __Items.IndexOf(item);
                if (i >= 0)
                {
                    __Items.RemoveAt(i);
                    OnListChanged(ListChangedType.ItemDeleted, i);
                    return true;
                }
                else
                    return false;
            }

            public IEnumerator<DumpDataItem> GetEnumerator()
            {
                return __Items.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return __Items.GetEnumerator();
            }

            #region IBindingList Members
            public void AddIndex(PropertyDescriptor property)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Creates a row with a default vertex, appends it and raises ItemAdded before
            /// returning it to the binding client that asked for it.
            /// </summary>
            public object AddNew()
            {
                DumpDataItem item = new DumpDataItem();
                __Items.Add(item);
                OnListChanged(ListChangedType.ItemAdded, __Items.Count - 1);
                return item;
            }

            public bool AllowEdit
            {
                get { return true; }
            }

            public bool AllowNew
            {
                get { return true; }
            }

            public bool AllowRemove
            {
                get { return true; }
            }

            public void ApplySort(PropertyDescriptor property, ListSortDirection direction)
            {
                throw new NotSupportedException();
            }

            public int Find(PropertyDescriptor property, object key)
            {
                throw new NotSupportedException();
            }

            public bool IsSorted
            {
                get { return false; }
            }

            #region ListChanged

            public event ListChangedEventHandler ListChanged;

            private void OnListChanged(ListChangedType e, int index, int oldIndex)
            {
                if (ListChanged != null)
                {
                    ListChanged(this, new ListChangedEventArgs(e, index, oldIndex));
                }
            }

            private void OnListChanged(ListChangedType e, int index)
            {
                if (ListChanged != null)
                {
                    ListChanged(this, new ListChangedEventArgs(e, index));
                }
            }

            #endregion

            public void RemoveIndex(PropertyDescriptor property)
            {
                throw new NotSupportedException();
            }

            public void RemoveSort()
            {
                throw new NotSupportedException();
            }

            public ListSortDirection SortDirection
            {
                get { throw new NotSupportedException(); }
            }

            public PropertyDescriptor SortProperty
            {
                get { throw new NotSupportedException(); }
            }

            public bool SupportsChangeNotification
            {
                get { return true; }
            }

            public bool SupportsSearching
            {
                get { throw new NotSupportedException(); }
            }

            public bool SupportsSorting
            {
                get { throw new NotSupportedException(); }
            }

            #endregion

            #region IList Members

            /// <summary>
            /// The value is stored through an "as" cast, so anything that is not a DumpDataItem is
            /// stored as null. The returned position is the new last index.
            /// </summary>
            public int Add(object value)
            {
                __Items.Add(value as DumpDataItem);
                OnListChanged(ListChangedType.ItemAdded, __Items.Count - 1);
                return __Items.Count - 1;
            }

            public bool Contains(object value)
            {
                return __Items.Contains(value as DumpDataItem);
            }

            public int IndexOf(object value)
            {
                return __Items.IndexOf(value as DumpDataItem);
            }

            public void Insert(int index, object value)
            {
                __Items.Insert(index, value as DumpDataItem);
                OnListChanged(ListChangedType.ItemAdded, index);
            }

            public bool IsFixedSize
            {
                get { return false; }
            }

            public void Remove(object value)
            {
                // Only the first matching entry is removed. A value that is not found leaves the
                // list unchanged and raises no event.
                int i = __Items.IndexOf(value as DumpDataItem);
                if (i >= 0)
                {
                    __Items.RemoveAt(i);
                    OnListChanged(ListChangedType.ItemDeleted, i);
                }
            }

            object System.Collections.IList.this[int index]
            {
                get
                {
                    return __Items[index];
                }
                set
                {
                    __Items[index] = value as DumpDataItem;
                    OnListChanged(ListChangedType.ItemChanged, index);
                }
            }

            #endregion

            #region ICollection Members

            /// <summary>
            /// Writes items one by one starting at index: with index 2 and three items, slots 2, 3
            /// and 4 of the target array are filled.
            /// </summary>
            public void CopyTo(Array array, int index)
            {
                for (int i = 0; i < __Items.Count; i++)
                {
                    array.SetValue(__Items[i], index + i);
                }
            }

            #endregion

            #region Synchronization

            public bool IsSynchronized
            {
                get { return false; }
            }

            public object SyncRoot
            {
                get { throw new NotSupportedException(); }
            }
            #endregion
        }

        /// <summary>
        /// One grid row. X, Y and Z read and write the coordinates of the held vertex, so the grid
        /// columns bound to those field names edit the point directly.
        /// </summary>
        public class DumpDataItem
        {
            public DumpDataItem()
            {
            }

            SPoint3D __Vertex;

            public SPoint3D Vertex
            {
                get { return __Vertex; }
                set { __Vertex = value; }
            }

            public double X
            {
                get
                {
                    return __Vertex.X;
                }
                set
                {
                    __Vertex.X = value;
                }
            }

            public double Y
            {
                get
                {
                    return __Vertex.Y;
                }
                set
                {
                    __Vertex.Y = value;
                }
            }

            public double Z
            {
                get
                {
                    return __Vertex.Z;
                }
                set
                {
                    __Vertex.Z = value;
                }
            }
        }

        //Spatial API references
        private ISpatialUIHost __Host;
        /// <summary>
        /// Shared point list. The grid, the mouse handlers, the preview drawing and BuildDump all
        /// read or change this same instance.
        /// </summary>
        DumpData __DumpData = new DumpData();

        private IContainer components;
        private Label label1;
        private NumericUpDown numCrestElevation;
        private NumericUpDown numSlope;
        private Label label2;
        private NumericUpDown numBaselineHeight;
        private Label label3;
        private CheckBox chkDrawBaseline;
        private StatusStrip stsMain;
        private ToolStripStatusLabel stsLabelMain;
        private ToolTip toolTip;
        private Label label4;
        private DevExpress.XtraGrid.GridControl gdPoints;
        private DevExpress.XtraGrid.Views.Grid.GridView gvPoints;
        private DevExpress.XtraGrid.Columns.GridColumn gcX;
        private DevExpress.XtraGrid.Columns.GridColumn gcY;
        private DevExpress.XtraGrid.Columns.GridColumn gcZ;
        private DevExpress.XtraGrid.Columns.GridColumn gcCrestWidth;
        private DevExpress.XtraGrid.Columns.GridColumn gcLeftSlopes;
        private DevExpress.XtraGrid.Columns.GridColumn gcRightSlopes;
        private DevExpress.XtraEditors.SimpleButton cmdCreateDump;
        private ContextMenuStrip ctxGrid;
        private ToolStripMenuItem pastePointToolStripMenuItem;
        private ToolStripMenuItem deletePointToolStripMenuItem;
        private ToolStripMenuItem clearToolStripMenuItem;
        private DevExpress.XtraEditors.SimpleButton cmdCopyFromSelected;

        /// <summary>
        /// InitializeComponent must run first, because it creates gdPoints, which is then bound to
        /// the point list. The four scene handlers attached here are detached again in
        /// LocalFormClosing.
        /// </summary>
        public frmBuildDump(ISpatialUIHost host)
        {
            __Host = host;

            InitializeComponent();

            __Host.SceneManager.MouseDown += new EventHandler<MouseEventArgs>(LocalMouseDown);
            __Host.SceneManager.MouseMove += new EventHandler<MouseEventArgs>(LocalMouseMove);
            __Host.SceneManager.MouseDoubleClick += new EventHandler<MouseEventArgs>(LocalMouseDoubleClick);
            __Host.SceneManager.ResetUIRequested += new EventHandler<SceneManager.ResetUIEventArgs>(LocalResetUIRequested);

            gdPoints.DataSource = __DumpData;
        }

        public void SetStatusText(string text)
        {
            stsLabelMain.Text = text;
            // DoEvents processes pending window messages so the label repaints at once; this can
            // also run other queued handlers before the method returns.
            Application.DoEvents();
        }

        void LocalResetUIRequested(object sender, SceneManager.ResetUIEventArgs s)
        {
            // A reset requested by this form is ignored. Any other requester ends drawing mode,
            // removes the preview handler and gives the scene its context menu back.
            if (s.Requestor != this)
            {
                chkDrawBaseline.Checked = false;
                __Host.SceneManager.DrawDynamics -= LocalDrawDynamics;
                __Host.SceneManager.EnableContextMenu(true);
                SetStatusText("");
            }
        }

        void LocalMouseDoubleClick(object sender, MouseEventArgs s)
        {
            // Unchecking the box runs LocalCheckedChanged, which ends drawing mode.
            if (chkDrawBaseline.Checked)
            {
                chkDrawBaseline.Checked = false;
            }
        }

        void LocalMouseDown(object sender, MouseEventArgs s)
        {
            // In drawing mode the last item is the floating point that LocalMouseMove keeps moving
            // to the cursor. A left click adds a new floating point at the click position, so the
            // previous one stays where it was.
            if (chkDrawBaseline.Checked && s.Button == MouseButtons.Left)
            {
                SpatialVUScene scene = sender as SpatialVUScene;

                __DumpData.Add(new DumpDataItem() { Vertex = scene.MouseWorldLocation() });
                __Host.SceneManager.RefreshDynamics(null);
                gvPoints.MakeRowVisible(__DumpData.Count - 1, true);
            }
            else if (chkDrawBaseline.Checked && s.Button == MouseButtons.Right)
            {
                // Removing the floating point makes the last fixed point the one that follows the
                // cursor, which undoes one click. For example, [A, B, float] becomes [A, B], and
                // the next mouse move drags B. The Count > 1 check keeps one item so
                // LocalMouseMove's Count - 1 index stays valid.
                if (__DumpData.Count > 1)
                {
                    __DumpData.RemoveAt(__DumpData.Count - 1);
                    __Host.SceneManager.RefreshDynamics(null);
                }
            }
        }

        /// <summary>
        /// Turns the current points and parameters into a dump, clips it if possible, stores it on
        /// a layer with an undo entry and returns it.
        /// </summary>
        private Geometry BuildDump()
        {
            Dump dump = new Dump();
            foreach (var bl in __DumpData)
            {
                // Baseline vertices are added in list order, so the row order in the grid is the
                // order of the baseline.
                dump.BaseLine.Add(bl.Vertex);
            }

            dump.CrestElevation = (double)numCrestElevation.Value;
            dump.Slope = (double)numSlope.Value;
            dump.BaselineHeight = (double)numBaselineHeight.Value;

            Geometry geo = dump;

            // A null geometry is returned without clipping or being added to a layer.
            if (geo.IsNull)
                return geo;

            //Clipping
            {
                // Every highlighted TinZ surface is merged into one clipper; other highlighted
                // geometry types are skipped.
                var checkSurfaces = new List<TinZ>(__Host.SceneManager.HighlightedGeometries().Where((x, i) => x as TinZ != null).Cast<TinZ>());
                var clipper = new TinZ();
                clipper.MergWithList(checkSurfaces);

                // The dump geometry is handled as a TinZ here. When the split returns null, the
                // unclipped dump is kept.
                var splitGeo = ((TinZ)geo).SplitClosed(clipper);
                if (splitGeo != null)
                {
                    TinZ t1 = splitGeo[0] as TinZ;
                    TinZ t2 = splitGeo[1] as TinZ;
                    // If one piece has no facets, the other piece is used whole.
                    if (t1.Facets.Count == 0)
                        geo = t2;
                    else if (t2.Facets.Count == 0)
                        geo = t1;
                    else
                    {
                        // If both pieces have facets, the one with the higher centroid is kept:
                        // with centroid Z values of 105 for t1 and 98 for t2, t1 is used.
                        if (t1.Centroid().Z > t2.Centroid().Z)
                            geo = t1;
                        else
                            geo = t2;
                    }
                }
            }

            Layer theLayer = __Host.SceneManager.NewObjectlayer;
            // The first dump with no new-object layer creates a "New Dumps" layer with a single
            // Geometry column, registers it with the host and stores it as the new-object layer,
            // so later dumps go to the same layer.
            if (theLayer == null)
            {
                theLayer = new Layer(__Host.SceneManager);

                theLayer.Description = "New Dumps";

                var dt = new DataTable();
                dt.Columns.Add("Geometry", typeof(Geometry));
                theLayer.Data = dt;
                theLayer.Dimension = 3;
                theLayer.ThumbNail = null;
                theLayer.UpdateTheme();
                __Host.AddLayer(theLayer, null, false, false, false);

                __Host.SceneManager.NewObjectlayer = theLayer;
            }
            theLayer.AddGeometry(geo, null /*new_row_action*/);
            // The undo row is recorded after the geometry is on the layer, so it refers to the
            // added object.
            __Host.SceneManager.SetUndoRow(UndoItem.State.Added, geo, "Build Dump");

            __Host.SceneManager.RefreshScenes();
            return geo;
        }

        void LocalMouseMove(object sender, MouseEventArgs s)
        {
            if (chkDrawBaseline.Checked)
            {
                // Moves the floating last point to the cursor. This depends on LocalCheckedChanged
                // having added a placeholder item when drawing mode started.
                DumpDataItem d = __DumpData[__DumpData.Count - 1];
                d.Vertex = __Host.SceneManager.MouseWorldLocation();
                // The vertex is changed in place without raising ListChanged, so the grid is
                // refreshed explicitly.
                gdPoints.Refresh();
                __Host.SceneManager.RefreshDynamics(null);
            }
        }

        private void LocalDrawDynamics(SpatialVUScene scene, Graphics graphics)
        {
            // At least two points are needed to form a line, so a lone floating point draws
            // nothing.
            if (__DumpData.Count > 1)
            {
                var sp = new PointF[__DumpData.Count];
                for (int i = 0; i < __DumpData.Count; i++)
                {
                    sp[i] = scene.WorldCoordsToScreenF(__DumpData[i].Vertex);
                }
                // The baseline is drawn as a 3-pixel, partly transparent gray polyline in screen
                // coordinates; the pen is disposed after each frame.
                using (var pen = new Pen(System.Drawing.Color.FromArgb(192, System.Drawing.Color.Gray), 3.0F))
                    graphics.DrawLines(pen, sp);
            }
        }

        private void LocalCheckedChanged(object sender, EventArgs e)
        {
            // Entering drawing mode discards existing points and adds one placeholder vertex for
            // the cursor to drive. The scene context menu is turned off so right clicks can undo
            // points.
            if (chkDrawBaseline.Checked)
            {
                __Host.SceneManager.DrawDynamics += new SceneManager.DrawDynamicsDelegate(LocalDrawDynamics);
                __Host.SceneManager.EnableContextMenu(false);

                __DumpData.Clear();
                __DumpData.Add(new DumpDataItem() { Vertex = new SPoint3D() });
                SetStatusText("Draw dump baseline");
            }
            else
            {
                // A new delegate for the same method removes the earlier subscription, since
                // delegates compare equal by target and method.
                __Host.SceneManager.DrawDynamics -= new SceneManager.DrawDynamicsDelegate(LocalDrawDynamics);
                __Host.SceneManager.EnableContextMenu(true);
                SetStatusText("");
            }
            __Host.SceneManager.RefreshDynamics(null);
        }

        /// <summary>
        /// NumericUpDown throws if a stored value is outside its Minimum and Maximum, for example a
        /// negative slope, because slope and baseline height keep the default minimum of 0.
        /// </summary>
        private void LocalLoad(object sender, EventArgs e)
        {
            numCrestElevation.Value = (decimal)Settings.Default.DefaultDumpCrestHeight;
            numBaselineHeight.Value = (decimal)Settings.Default.DumpBaselineHeight;
            numSlope.Value = (decimal)Settings.Default.DumpSlope;
        }

        /// <summary>
        /// Saves the parameters for the next session, then detaches every scene handler the
        /// constructor and drawing mode attached and re-enables the scene context menu, so the
        /// closed form gets no more scene events.
        /// </summary>
        private void LocalFormClosing(object sender, FormClosingEventArgs e)
        {
            Settings.Default.DefaultDumpCrestHeight = (double)numCrestElevation.Value;
            Settings.Default.DumpBaselineHeight = (double)numBaselineHeight.Value;
            Settings.Default.DumpSlope = (double)numSlope.Value;
            Settings.Default.Save();

            __Host.SceneManager.DrawDynamics -= new SceneManager.DrawDynamicsDelegate(LocalDrawDynamics);
            __Host.SceneManager.EnableContextMenu(true);
            __Host.SceneManager.MouseDown -= new EventHandler<MouseEventArgs>(LocalMouseDown);
            __Host.SceneManager.MouseMove -= new EventHandler<MouseEventArgs>(LocalMouseMove);
            __Host.SceneManager.MouseDoubleClick -= new EventHandler<MouseEventArgs>(LocalMouseDoubleClick);
            __Host.SceneManager.ResetUIRequested -= new EventHandler<SceneManager.ResetUIEventArgs>(LocalResetUIRequested);
        }

        private void LocalCreateDump_click(object sender, EventArgs e)
        {
            // Any exception from building, clipping or adding the dump is shown in a message box
            // instead of propagating.
            try
            {
                BuildDump();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Unable to draw dump: " + ex.Message);
                return;
            }
        }

        private void LocalPointGrid_DoubleClick(object sender, EventArgs e)
        {
            // Leaves drawing mode, then closes the baseline by appending the first item. The same
            // object is then in the list twice, so editing either row changes both.
            chkDrawBaseline.Checked = false;

            if (__DumpData.Count > 0)
                __DumpData.Add(__DumpData[0]);
        }

        private void LocalCopyPointClick(object sender, EventArgs e)
        {
            var text = Clipboard.GetText();
            if(string.IsNullOrWhiteSpace(text))
            {
                MessageBox.Show("No point in clipboard");
                return;
            }

            SPoint3D p = new SPoint3D();
            try 
            {
                // Parse failures are handled in two ways: FromString returning false and
                // FromString throwing both show the same message and leave the list unchanged.
                if (!p.FromString(new StringParser(text)))
                {
                    MessageBox.Show("Invalid point data in clipboard");
                    return;
                }
            }
            catch (Exception)
            {
                MessageBox.Show("Invalid point data in clipboard");
                return;
            }

            // The pasted point goes before the focused row. When no data row is focused the index
            // is negative and the point is appended.
            int i = gvPoints.GetFocusedDataSourceRowIndex();

            var di = new DumpDataItem() { Vertex = p };
            if (i >= 0)
            {
                __DumpData.Insert(i, di);
            }
            else
            {
                __DumpData.Add(di);
            }
        }

        private void LocalDeletePointClick(object sender, EventArgs e)
        {
            // Leaves drawing mode first so the floating point cannot be among the rows being
            // removed while the mouse still drives it.
            chkDrawBaseline.Checked = false;

            int[] selected = gvPoints.GetSelectedRows();
            // Removes from the end of the array backwards. With selected rows 1 and 3, row 3 goes
            // first, so removing row 1 does not shift row 3 to index 2.
            for (int i = selected.Length - 1; i >= 0; i--)
                __DumpData.RemoveAt(selected[i]);
        }

        private void LocalClearClick(object sender, EventArgs e)
        {
            chkDrawBaseline.Checked = false;
            __DumpData.Clear();
        }

        private void LocalButtonClick(object sender, EventArgs e)
        {
            //Find a linestring
            var highlights = __Host.SceneManager.HighlightedGeometries();
            LineStringZ lsz = null;
            // Only the first LineStringZ among the highlighted geometries is used; any later ones
            // are ignored.
            foreach (Geometry highlight in highlights)
            {
                lsz = highlight as LineStringZ;
                if (lsz != null)
                    break;
            }

            if (lsz == null)
            {
                __Host.ShowMessage("No selected linestring", MessageBoxIcon.Information);
                return; 
            }

            // Leaves drawing mode before replacing the points, because starting or stopping it
            // would otherwise clear or drive the list being filled.
            chkDrawBaseline.Checked = false;
            __DumpData.Clear();
            foreach (var p in lsz.VertexList)
                __DumpData.Add(new DumpDataItem() { Vertex = p });
        }

        /// <summary>
        /// Disposes the designer container, which owns the tooltip and the grid context menu.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The three numeric editors keep three decimal places; crest elevation
        /// ranges from -10,000,000 to 10,000,000, while slope and baseline height range from 0 to
        /// 10,000,000. Only the X, Y and Z grid columns are visible. This method also wires the
        /// checkbox, buttons, context menu items, Load and FormClosing to their handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.label1 = new System.Windows.Forms.Label();
            this.numCrestElevation = new System.Windows.Forms.NumericUpDown();
            this.numSlope = new System.Windows.Forms.NumericUpDown();
            this.label2 = new System.Windows.Forms.Label();
            this.numBaselineHeight = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.chkDrawBaseline = new System.Windows.Forms.CheckBox();
            this.stsMain = new System.Windows.Forms.StatusStrip();
            this.stsLabelMain = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.cmdCreateDump = new DevExpress.XtraEditors.SimpleButton();
            this.gdPoints = new DevExpress.XtraGrid.GridControl();
            this.ctxGrid = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.pastePointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deletePointToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.clearToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.gvPoints = new DevExpress.XtraGrid.Views.Grid.GridView();
            this.gcX = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcY = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcZ = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcCrestWidth = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcLeftSlopes = new DevExpress.XtraGrid.Columns.GridColumn();
            this.gcRightSlopes = new DevExpress.XtraGrid.Columns.GridColumn();
            this.label4 = new System.Windows.Forms.Label();
            this.cmdCopyFromSelected = new DevExpress.XtraEditors.SimpleButton();
            ((System.ComponentModel.ISupportInitialize)(this.numCrestElevation)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSlope)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBaselineHeight)).BeginInit();
            this.stsMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdPoints)).BeginInit();
            this.ctxGrid.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gvPoints)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(81, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Crest Elevation:";
            // 
            // numCrestElevation
            // 
            this.numCrestElevation.DecimalPlaces = 3;
            this.numCrestElevation.Location = new System.Drawing.Point(99, 7);
            this.numCrestElevation.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.numCrestElevation.Minimum = new decimal(new int[] { 10000000, 0, 0, -2147483648 });
            this.numCrestElevation.Name = "numCrestElevation";
            this.numCrestElevation.Size = new System.Drawing.Size(101, 20);
            this.numCrestElevation.TabIndex = 1;
            this.toolTip.SetToolTip(this.numCrestElevation, "Elevation of crest of dump");
            this.numCrestElevation.Value = new decimal(new int[] { 1, 0, 0, 0 });
            // 
            // numSlope
            // 
            this.numSlope.DecimalPlaces = 3;
            this.numSlope.Location = new System.Drawing.Point(99, 33);
            this.numSlope.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.numSlope.Name = "numSlope";
            this.numSlope.Size = new System.Drawing.Size(101, 20);
            this.numSlope.TabIndex = 3;
            this.toolTip.SetToolTip(this.numSlope, "Slope of dump. 0 is vertical, else its units sideways per unit down");
            this.numSlope.Value = new decimal(new int[] { 10, 0, 0, 0 });
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(12, 35);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(37, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Slope:";
            // 
            // numBaselineHeight
            // 
            this.numBaselineHeight.DecimalPlaces = 3;
            this.numBaselineHeight.Location = new System.Drawing.Point(99, 59);
            this.numBaselineHeight.Maximum = new decimal(new int[] { 10000000, 0, 0, 0 });
            this.numBaselineHeight.Name = "numBaselineHeight";
            this.numBaselineHeight.Size = new System.Drawing.Size(101, 20);
            this.numBaselineHeight.TabIndex = 5;
            this.toolTip.SetToolTip(this.numBaselineHeight, "Height of drawn baseline above bottom of dump");
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 61);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(84, 13);
            this.label3.TabIndex = 4;
            this.label3.Text = "Baseline Height:";
            // 
            // chkDrawBaseline
            // 
            this.chkDrawBaseline.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.chkDrawBaseline.AutoSize = true;
            this.chkDrawBaseline.Location = new System.Drawing.Point(392, 8);
            this.chkDrawBaseline.Name = "chkDrawBaseline";
            this.chkDrawBaseline.Size = new System.Drawing.Size(94, 17);
            this.chkDrawBaseline.TabIndex = 6;
            this.chkDrawBaseline.Text = "Draw Baseline";
            this.toolTip.SetToolTip(this.chkDrawBaseline, "Click to draw the wall baseline by clicking on the scene");
            this.chkDrawBaseline.UseVisualStyleBackColor = true;
            this.chkDrawBaseline.CheckedChanged += new System.EventHandler(this.LocalCheckedChanged);
            // 
            // stsMain
            // 
            this.stsMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.stsLabelMain});
            this.stsMain.Location = new System.Drawing.Point(0, 353);
            this.stsMain.Name = "stsMain";
            this.stsMain.Size = new System.Drawing.Size(498, 22);
            this.stsMain.TabIndex = 7;
            this.stsMain.Text = "statusStrip1";
            // 
            // stsLabelMain
            // 
            this.stsLabelMain.Name = "stsLabelMain";
            this.stsLabelMain.Size = new System.Drawing.Size(0, 17);
            // 
            // cmdCreateDump
            // 
            this.cmdCreateDump.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCreateDump.Location = new System.Drawing.Point(346, 56);
            this.cmdCreateDump.Name = "cmdCreateDump";
            this.cmdCreateDump.Size = new System.Drawing.Size(139, 23);
            this.cmdCreateDump.TabIndex = 10;
            this.cmdCreateDump.Text = "Create Dump";
            this.toolTip.SetToolTip(this.cmdCreateDump, "Draw wall from paramaters");
            this.cmdCreateDump.Click += new System.EventHandler(this.LocalCreateDump_click);
            // 
            // gdPoints
            // 
            this.gdPoints.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.gdPoints.ContextMenuStrip = this.ctxGrid;
            this.gdPoints.Location = new System.Drawing.Point(15, 85);
            this.gdPoints.MainView = this.gvPoints;
            this.gdPoints.Name = "gdPoints";
            this.gdPoints.Size = new System.Drawing.Size(475, 230);
            this.gdPoints.TabIndex = 9;
            this.toolTip.SetToolTip(this.gdPoints, "Dump baseline points");
            this.gdPoints.ViewCollection.AddRange(new DevExpress.XtraGrid.Views.Base.BaseView[] {
            this.gvPoints});
            // 
            // ctxGrid
            // 
            this.ctxGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.pastePointToolStripMenuItem,
            this.deletePointToolStripMenuItem,
            this.clearToolStripMenuItem});
            this.ctxGrid.Name = "ctxGrid";
            this.ctxGrid.Size = new System.Drawing.Size(139, 70);
            // 
            // pastePointToolStripMenuItem
            // 
            this.pastePointToolStripMenuItem.Image = Resources.PastePoint;
            this.pastePointToolStripMenuItem.Name = "pastePointToolStripMenuItem";
            this.pastePointToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.pastePointToolStripMenuItem.Text = "Paste Point";
            this.pastePointToolStripMenuItem.Click += new System.EventHandler(this.LocalCopyPointClick);
            // 
            // deletePointToolStripMenuItem
            // 
            this.deletePointToolStripMenuItem.Image = Resources.DeletePoint;
            this.deletePointToolStripMenuItem.Name = "deletePointToolStripMenuItem";
            this.deletePointToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.deletePointToolStripMenuItem.Text = "Delete Point";
            this.deletePointToolStripMenuItem.Click += new System.EventHandler(this.LocalDeletePointClick);
            // 
            // clearToolStripMenuItem
            // 
            this.clearToolStripMenuItem.Name = "clearToolStripMenuItem";
            this.clearToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.clearToolStripMenuItem.Text = "Clear";
            this.clearToolStripMenuItem.Click += new System.EventHandler(this.LocalClearClick);
            // 
            // gvPoints
            // 
            this.gvPoints.Columns.AddRange(new DevExpress.XtraGrid.Columns.GridColumn[] {
            this.gcX,
            this.gcY,
            this.gcZ,
            this.gcCrestWidth,
            this.gcLeftSlopes,
            this.gcRightSlopes});
            this.gvPoints.GridControl = this.gdPoints;
            this.gvPoints.Name = "gvPoints";
            this.gvPoints.OptionsBehavior.AllowAddRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvPoints.OptionsBehavior.AllowDeleteRows = DevExpress.Utils.DefaultBoolean.True;
            this.gvPoints.OptionsView.NewItemRowPosition = DevExpress.XtraGrid.Views.Grid.NewItemRowPosition.Bottom;
            this.gvPoints.OptionsView.ShowGroupPanel = false;
            // 
            // gcX
            // 
            this.gcX.Caption = "X";
            this.gcX.FieldName = "X";
            this.gcX.Name = "gcX";
            this.gcX.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcX.Visible = true;
            this.gcX.VisibleIndex = 0;
            // 
            // gcY
            // 
            this.gcY.Caption = "Y";
            this.gcY.FieldName = "Y";
            this.gcY.Name = "gcY";
            this.gcY.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcY.Visible = true;
            this.gcY.VisibleIndex = 1;
            // 
            // gcZ
            // 
            this.gcZ.Caption = "Z";
            this.gcZ.FieldName = "Z";
            this.gcZ.Name = "gcZ";
            this.gcZ.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            this.gcZ.Visible = true;
            this.gcZ.VisibleIndex = 2;
            // 
            // gcCrestWidth
            // 
            this.gcCrestWidth.Caption = "Crest Width";
            this.gcCrestWidth.FieldName = "CrestWidth";
            this.gcCrestWidth.Name = "gcCrestWidth";
            this.gcCrestWidth.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            // 
            // gcLeftSlopes
            // 
            this.gcLeftSlopes.Caption = "Left Slope";
            this.gcLeftSlopes.FieldName = "LeftSlope";
            this.gcLeftSlopes.Name = "gcLeftSlopes";
            this.gcLeftSlopes.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            // 
            // gcRightSlopes
            // 
            this.gcRightSlopes.Caption = "Right Slope";
            this.gcRightSlopes.FieldName = "RightSlope";
            this.gcRightSlopes.Name = "gcRightSlopes";
            this.gcRightSlopes.OptionsColumn.AllowSort = DevExpress.Utils.DefaultBoolean.False;
            // 
            // label4
            // 
            this.label4.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(12, 330);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(227, 13);
            this.label4.TabIndex = 8;
            this.label4.Text = "Dump will be clipped by selected surface if any";
            // 
            // cmdCopyFromSelected
            // 
            this.cmdCopyFromSelected.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.cmdCopyFromSelected.Location = new System.Drawing.Point(346, 30);
            this.cmdCopyFromSelected.Name = "cmdCopyFromSelected";
            this.cmdCopyFromSelected.Size = new System.Drawing.Size(139, 23);
            this.cmdCopyFromSelected.TabIndex = 12;
            this.cmdCopyFromSelected.Text = "Copy from selected";
            this.cmdCopyFromSelected.Click += new System.EventHandler(this.LocalButtonClick);
            // 
            // frmBuildDump
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(498, 375);
            this.Controls.Add(this.gdPoints);
            this.Controls.Add(this.cmdCopyFromSelected);
            this.Controls.Add(this.cmdCreateDump);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.stsMain);
            this.Controls.Add(this.chkDrawBaseline);
            this.Controls.Add(this.numBaselineHeight);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.numSlope);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.numCrestElevation);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.SizableToolWindow;
            this.Name = "frmBuildDump";
            this.ShowInTaskbar = false;
            this.Text = "Build Dump";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.LocalFormClosing);
            this.Load += new System.EventHandler(this.LocalLoad);
            ((System.ComponentModel.ISupportInitialize)(this.numCrestElevation)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numSlope)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numBaselineHeight)).EndInit();
            this.stsMain.ResumeLayout(false);
            this.stsMain.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gdPoints)).EndInit();
            this.ctxGrid.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gvPoints)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
