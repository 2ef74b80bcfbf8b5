/*
 * Collects a wall baseline as a list of points, each with a crest width and left and right slopes,
 * and turns it into a triangulated wall in the host scene. Points come from clicks in the scene
 * while Draw Baseline is checked, from the clipboard, or from the vertices of a highlighted
 * linestring. They live in one WallData list that is bound to the grid, and the grid follows it
 * through ListChanged. The constructor hooks the scene manager's mouse and reset events, and
 * checking the box hooks the overlay drawing; FormClosing removes all of these again and saves the
 * entry values as defaults. BuildWall reads the list and the three numeric boxes, clips the result
 * against the highlighted TINs and adds it to a layer.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

using BrireLix.Spatial.Controls.Addins;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.SurfaceIQ
{
    public partial class frmBuildWall : Form {
        private ISpatialUIHost mainform;
        /// <summary>
        /// The shared point list behind the grid. While drawing, its last item is a floating point
        /// that follows the cursor, and every drawing handler indexes Count-1, so the list must
        /// hold at least one item while the box is checked.
        /// </summary>
        private WallData mWallData=new WallData();
        
        /// <summary>
        /// InitializeComponent must run before the data source is assigned, since it creates
        /// gdPoints. The four scene manager subscriptions made here are removed again in
        /// frmBuildWall_FormClosing.
        /// </summary>
        public frmBuildWall(ISpatialUIHost host) {
            mainform=host;
            InitializeComponent();
            mainform.SceneManager.MouseDown+=mainform_MouseDown;
            mainform.SceneManager.MouseMove+=mainform_MouseMove;
            mainform.SceneManager.MouseDoubleClick+=mainform_MouseDoubleClick;
            mainform.SceneManager.ResetUIRequested+=frmBuildWall_ResetUIRequested;
            gdPoints.DataSource=mWallData;
        }

        public void SetStatusText(string text) {
            stsLabelMain.Text=text;
            // DoEvents pumps pending messages so the new text paints at once. It can also run
            // other queued events before this method returns.
            Application.DoEvents();
        }

        /// <summary>
        /// A double click ends drawing by unchecking the box, and CheckedChanged then detaches the
        /// overlay and turns the scene context menu back on.
        /// </summary>
        void mainform_MouseDoubleClick(object sender,MouseEventArgs e) {
            if (chkDrawBaseline.Checked) {
                chkDrawBaseline.Checked=false;
            }
        }

        /// <summary>
        /// A left click fixes the floating point where it is by appending a new floating item at
        /// the mouse position. The new item copies crest width and slopes from the previous last
        /// item. A right click drops the last point but never the only one: with 3 items it leaves
        /// 2, with 1 it does nothing.
        /// </summary>
        void mainform_MouseDown(object sender,MouseEventArgs e) {
            if (chkDrawBaseline.Checked && (e.Button==System.Windows.Forms.MouseButtons.Left)) {
                // The world position is read from the scene that raised the event, so clicks in
                // any scene view add points.
                var scene=sender as SpatialVUScene;
                var wall=mWallData[mWallData.Count-1];
                
				mWallData.Add(new WallDataItem() {
					Vertex=scene.MouseWorldLocation(),
					CrestWidth=wall.CrestWidth,
					LeftSlope=wall.LeftSlope,
					RightSlope=wall.RightSlope
				});
                // Scrolls the grid to the newly appended row so the live point stays visible.
                gvPoints.MakeRowVisible(mWallData.Count-1,true);
            } else if (chkDrawBaseline.Checked && (e.Button==System.Windows.Forms.MouseButtons.Right) && (mWallData.Count>1)) {
                mWallData.RemoveAt(mWallData.Count-1);
            }
            mainform.SceneManager.RefreshDynamics(null);
        }

        /// <summary>
        /// Copies each point into four parallel lists on Wall, so index n in every list describes
        /// the same baseline point. It then sets the form-wide crest elevation, minimum height and
        /// centreline height and converts the wall to a TinZ.
        /// </summary>
        private Geometry BuildWall() {
            var wall=new Wall();
            foreach (var pt in mWallData) {
                wall.BaseCentreLine.Add(pt.Vertex);
                wall.LeftSlopes.Add(pt.LeftSlope);
                wall.RightSlopes.Add(pt.RightSlope);
                wall.CrestWidths.Add(pt.CrestWidth);
            }
            wall.CrestElevation=(double)numCrestElevation.Value;
            wall.MinimumHeight=(double)numMinimumHeight.Value;
            wall.CentreLineHeight=(double)numBaselineHeight.Value;

            var result=(TinZ)wall;
            // A null wall is returned as it is, with no clipping and nothing added to a layer.
            if (result.IsNull) {
                return result;
            }
            // All highlighted TINs are merged into one clipper surface; highlighted geometries of
            // other types are ignored.
            var tins=mainform.SceneManager.HighlightedGeometries().Where(g => g is TinZ).Select(g => (TinZ)g);
			var clipper=new TinZ();
            clipper.MergWithList(tins.ToList());
            // SplitClosed yields two parts. If one part has no facets, the other is kept;
            // otherwise the part whose centroid is higher is kept. For example, with centroid Z
            // values of 12.0 for part 0 and 8.5 for part 1, part 0 is kept. When the split returns
            // null, the unclipped wall is kept.
            var shapes=result.SplitClosed(clipper);
            if (shapes!=null) {
                TinZ tinLow=shapes[0] as TinZ;
                TinZ tinHigh=shapes[1] as TinZ;
                if (tinLow.Facets.Count==0) {
                    result=tinHigh;
                }
                else if (tinHigh.Facets.Count==0) {
                    result=tinLow;
                }
                else if (tinLow.Centroid().Z>tinHigh.Centroid().Z) {
                    result=tinLow;
                }
                else {
                    result=tinHigh;
                }
            }
            // Walls go to the scene manager's new-object layer. When there is none, a 3D layer
            // with a single Geometry column is created, registered with the host and stored as
            // that layer, so later walls reuse it.
            var layer=mainform.SceneManager.NewObjectlayer;
            if (layer==null) {
				layer=new Layer(mainform.SceneManager);
				layer.Description="New Walls";
                var dataTable=new DataTable();
                dataTable.Columns.Add("Geometry",typeof(Geometry));
                layer.Data=dataTable;
                layer.Dimension=3;
                layer.ThumbNail=null;
                layer.UpdateTheme();
                mainform.AddLayer(layer,null,false,false,false);
				mainform.SceneManager.NewObjectlayer=layer;
            }
            layer.AddGeometry(result,null);
			// Records the addition for undo before the scenes repaint.
			mainform.SceneManager.SetUndoRow(UndoItem.State.Added,result,"Build Wall");
			mainform.SceneManager.RefreshScenes();
            return result;
        }

        /// <summary>
        /// Moves the floating last point to the cursor. Changing a property of an item raises no
        /// ListChanged, so the grid is refreshed by hand to show the new coordinates.
        /// </summary>
        void mainform_MouseMove(object sender,MouseEventArgs e) {
            if (chkDrawBaseline.Checked) {
                mWallData[mWallData.Count-1].Vertex=mainform.SceneManager.MouseWorldLocation();
                gdPoints.Refresh();
                mainform.SceneManager.RefreshDynamics(null);
            }
        }

        /// <summary>
        /// Draws the baseline as one polyline in screen coordinates, in semi-transparent gray 3
        /// pixels wide. It needs at least two points, so nothing is drawn while only the floating
        /// point exists.
        /// </summary>
        void frmBuildWall_DrawDynamics(SpatialVUScene sender,Graphics g) {
            if (mWallData.Count>1) {
                PointF[] points=new PointF[mWallData.Count];
                for (int n=0;n<mWallData.Count;n++) {
                    points[n]=sender.WorldCoordsToScreenF(mWallData[n].Vertex);
                }
                using (var pen=new Pen(Color.FromArgb(192,Color.Gray),3)) {
                    g.DrawLines(pen,points);
                }
            }
        }

        /// <summary>
        /// A reset asked for by any other requester stops drawing here; a reset this form asks for
        /// itself is ignored.
        /// </summary>
        void frmBuildWall_ResetUIRequested(object sender,SceneManager.ResetUIEventArgs e) {
            if (e.Requestor!=this) {
                chkDrawBaseline.Checked=false;
                this.mainform.SceneManager.DrawDynamics-=frmBuildWall_DrawDynamics;
                mainform.SceneManager.EnableContextMenu(true);
				SetStatusText("");
			}
        }

        /// <summary>
        /// Checking the box discards every existing point and starts a new list with one floating
        /// item that takes its crest width and slopes from the saved settings. The scene context
        /// menu stays off while right clicks remove points. Unchecking keeps the floating point in
        /// the list as the last vertex.
        /// </summary>
        void chkDrawBaseline_CheckedChanged(object sender,EventArgs e) {
            if (chkDrawBaseline.Checked) {
                this.mainform.SceneManager.DrawDynamics+=frmBuildWall_DrawDynamics;
                mainform.SceneManager.EnableContextMenu(false);
                mWallData.Clear();
                mWallData.Add(new WallDataItem() { 
                                    CrestWidth=Properties.Settings.Default.CrestWidth,
                                    LeftSlope=Properties.Settings.Default.DefaultLeftSlope,
                                    RightSlope=Properties.Settings.Default.DefaultRightSlope
                });
				SetStatusText("Draw wall baseline");
            }
            else {
                this.mainform.SceneManager.DrawDynamics-=frmBuildWall_DrawDynamics;
                mainform.SceneManager.EnableContextMenu(true);
				SetStatusText("");
            }
            this.mainform.SceneManager.RefreshDynamics(null);
        }

        /// <summary>
        /// Saved values must fall within each box's range: -10,000,000 to 10,000,000 for crest
        /// elevation, and 0 to 10,000,000 for the other two. NumericUpDown throws for a Value
        /// outside its range.
        /// </summary>
        void frmBuildWall_Load(object sender,EventArgs e) {
			numCrestElevation.Value=(decimal)Properties.Settings.Default.DefaultCrestElevation;
			numBaselineHeight.Value=(decimal)Properties.Settings.Default.BaselineHeight;
            numMinimumHeight.Value=(decimal)Properties.Settings.Default.MinimumWallHeight;
        }

        /// <summary>
        /// Only the first point's slopes are saved back as defaults, and the crest width setting is
        /// left unchanged. Every handler hooked in the constructor or by drawing is detached here.
        /// </summary>
        void frmBuildWall_FormClosing(object sender,FormClosingEventArgs e) {
            Properties.Settings.Default.DefaultCrestElevation=(double)numCrestElevation.Value;
            Properties.Settings.Default.BaselineHeight=(double)numBaselineHeight.Value;
            Properties.Settings.Default.MinimumWallHeight=(double)numMinimumHeight.Value;
            if (mWallData.Count>0) {
                Properties.Settings.Default.DefaultLeftSlope=mWallData[0].LeftSlope;
                Properties.Settings.Default.DefaultRightSlope=mWallData[0].RightSlope;
            }
            Properties.Settings.Default.Save();
            this.mainform.SceneManager.DrawDynamics-=frmBuildWall_DrawDynamics;
            mainform.SceneManager.EnableContextMenu(true);
            mainform.SceneManager.MouseDown-=mainform_MouseDown;
            mainform.SceneManager.MouseMove-=mainform_MouseMove;
            mainform.SceneManager.MouseDoubleClick-=mainform_MouseDoubleClick;
            mainform.SceneManager.ResetUIRequested-=frmBuildWall_ResetUIRequested;
        }

        /// <summary>
        /// Any exception is reported in a message box. If it happens before AddGeometry, no wall is
        /// added.
        /// </summary>
        private void cmdCreateWall_Click(object sender,EventArgs e) {
            try {
                BuildWall();
            }
            catch (Exception f) {
                MessageBox.Show("Unable to draw wall: "+f.Message);
            }
        }

        /// <summary>
        /// Stops drawing, then appends the first item again to close the loop: A,B,C becomes
        /// A,B,C,A. Both rows hold the same WallDataItem instance, so editing one in the grid
        /// changes the other.
        /// </summary>
        private void cmdCloseWall_Click(object sender,EventArgs e) {
			chkDrawBaseline.Checked=false;
			if (mWallData.Count > 0) {
				mWallData.Add(mWallData[0]);
			}
        }

        /// <summary>
        /// A parse that returns false and a parse that throws give the same message. The point is
        /// inserted before the focused row with that row's parameters. Focus on row 2 makes the new
        /// point row 2 and moves the old one to row 3. With no focused data row (a negative index),
        /// the point is appended with the saved defaults instead.
        /// </summary>
        private void pasteToolStripMenuItem_Click(object sender,EventArgs e) {
			var text=Clipboard.GetText();
			if (string.IsNullOrWhiteSpace(text)) {
				MessageBox.Show("No point in clipboard");
				return;
			}
			SPoint3D pt=default(SPoint3D);
			try {
				if (!pt.FromString(new StringParser(text))) {
					MessageBox.Show("Invalid point data in clipboard");
					return;
				}
			} catch (Exception) {
				MessageBox.Show("Invalid point data in clipboard");
				return;
			}
			var row = gvPoints.GetFocusedDataSourceRowIndex();
			var newWallItem=new WallDataItem() { Vertex=pt };
			if (row >= 0) {
				newWallItem.LeftSlope=mWallData[row].LeftSlope;
				newWallItem.RightSlope=mWallData[row].RightSlope;
				newWallItem.CrestWidth=mWallData[row].CrestWidth;
				mWallData.Insert(row,newWallItem);
			}
			else {
				newWallItem.CrestWidth=Properties.Settings.Default.CrestWidth;
				newWallItem.LeftSlope=Properties.Settings.Default.DefaultLeftSlope;
				newWallItem.RightSlope=Properties.Settings.Default.DefaultRightSlope;
				mWallData.Add(newWallItem);
			}
        }

        /// <summary>
        /// Drawing stops first, because the drawing handlers index the last item. Rows are removed
        /// from the highest position down, assuming the selection comes in ascending order: for
        /// rows [1,3], row 3 goes first, so row 1 is still at position 1 when it is removed.
        /// </summary>
        private void deletePointToolStripMenuItem_Click(object sender,EventArgs e) {
			chkDrawBaseline.Checked=false;
            var rows=gvPoints.GetSelectedRows();
			for (int i=rows.Length-1;i>=0;i--) {
                mWallData.RemoveAt(rows[i]);
            }
        }

        /// <summary>
        /// Drawing stops before the list empties, because the drawing handlers need at least one
        /// item.
        /// </summary>
        private void clearToolStripMenuItem_Click(object sender,EventArgs e) {
			chkDrawBaseline.Checked=false;
			mWallData.Clear();
        }

        /// <summary>
        /// Takes the first highlighted LineStringZ and replaces the whole list with its vertices.
        /// Every new point gets the current first point's crest width and slopes, or the saved
        /// defaults when the list is empty, so differing values on other points are lost.
        /// </summary>
        private void copyFromSelected_Click(object sender,EventArgs e) {
            var sel=mainform.SceneManager.HighlightedGeometries();
            LineStringZ ls = null;
            foreach (var geom in sel) {
                ls=geom as LineStringZ;
                if (ls!=null) {
                    break;
                }
            }
            if (ls==null) {
                mainform.ShowMessage("No selected linestring",MessageBoxIcon.Asterisk);
                return;
            }
			chkDrawBaseline.Checked=false;
            double crestWidth=Properties.Settings.Default.CrestWidth;
            double leftSlope=Properties.Settings.Default.DefaultLeftSlope;
            double rightSlope=Properties.Settings.Default.DefaultRightSlope;
            if (mWallData.Count>0) {
                crestWidth=mWallData[0].CrestWidth;
                leftSlope=mWallData[0].LeftSlope;
                rightSlope=mWallData[0].RightSlope;
            }
            mWallData.Clear();
            foreach (var p in ls.VertexList) {
                mWallData.Add(new WallDataItem() {
                    Vertex=p,
                    CrestWidth=crestWidth,
                    LeftSlope=leftSlope,
                    RightSlope=rightSlope
                });
            }
        }

        /// <summary>
        /// A list that implements IBindingList so the bound grid hears about every change. Each
        /// mutating member raises ListChanged with the affected index, and Clear raises Reset.
        /// Sorting, searching and indexing are not supported; the grid columns turn sorting off.
        /// </summary>
        public class WallData : IList<WallDataItem>, IBindingList, IList {
            private List<WallDataItem> mData=new List<WallDataItem>();

            public int IndexOf(WallDataItem item) {
                return mData.IndexOf(item);
            }

            public void Insert(int index,WallDataItem item) {
                mData.Insert(index,item);
                OnListChanged(ListChangedType.ItemAdded,index);
            }

            public void RemoveAt(int index) {
                mData.RemoveAt(index);
                OnListChanged(ListChangedType.ItemDeleted,index);
            }

            public WallDataItem this[int index] {
                get {
                    return mData[index];
                }
                // Replacing an item raises ItemChanged. Setting a property on an existing item
                // does not.
                set {
                    mData[index]=value;
                    OnListChanged(ListChangedType.ItemChanged,index);
                }
            }

            public void Add(WallDataItem item) {
                mData.Add(item);
                OnListChanged(ListChangedType.ItemAdded,mData.Count-1);
            }

            /// <summary>
            /// Reset makes the bound grid reread the whole list, and index 0 carries no meaning
            /// here.
            /// </summary>
            public void Clear() {
                mData.Clear();
                OnListChanged(ListChangedType.Reset,0);
            }

            public bool Contains(WallDataItem item) {
                return mData.Contains(item);
            }

            public void CopyTo(WallDataItem[] array,int arrayIndex) {
                mData.CopyTo(array,arrayIndex);
            }

            public int Count {
                get { return mData.Count; }
            }

            public bool IsReadOnly {
                get { return false; }
            }

            public bool Remove(WallDataItem item) {
                var i=mData.IndexOf(item);
                if (i>=0) {
                    mData.RemoveAt(i);
                    OnListChanged(ListChangedType.ItemDeleted,i);
                    return true;
                }
                return false;
            }

            public IEnumerator<WallDataItem> GetEnumerator() {
                return mData.GetEnumerator();
            }

            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
                return mData.GetEnumerator();
            }

            public void AddIndex(PropertyDescriptor property) {
                throw new NotSupportedException();
            }

            /// <summary>
            /// A binding consumer adding a row gets an item with zero slopes and width and a
            /// default vertex, not the saved defaults.
            /// </summary>
            public object AddNew() {
                var item=new WallDataItem();
                mData.Add(item);
                OnListChanged(ListChangedType.ItemAdded,mData.Count-1);
                return item;
            }

            public bool AllowEdit {
                get { return true; }
            }

            public bool AllowNew {
                get { return true; }
            }

            public bool AllowRemove {
                get { return true; }
            }

            public void ApplySort(PropertyDescriptor property,ListSortDirection direction) {
                throw new NotSupportedException();
            }

            public int Find(PropertyDescriptor property,object key) {
                throw new NotSupportedException();
            }

            public bool IsSorted {
                get { return false; }
            }

            private void OnListChanged(ListChangedType listChangedType,int newIndex,int oldIndex) {
                if (ListChanged!=null) {
                    ListChanged(this,new ListChangedEventArgs(listChangedType,newIndex,oldIndex));
                }
            }
            
            private void OnListChanged(ListChangedType listChangedType,int newIndex) {
                if (ListChanged!=null) {
                    ListChanged(this,new ListChangedEventArgs(listChangedType,newIndex));
                }
            }

            public event ListChangedEventHandler ListChanged;

            public void RemoveIndex(PropertyDescriptor property) {
                throw new NotSupportedException();
            }

            public void RemoveSort() {
                throw new NotSupportedException();
            }

            public ListSortDirection SortDirection {
                get { throw new NotSupportedException(); }
            }

            public PropertyDescriptor SortProperty {
                get { throw new NotSupportedException(); }
            }

            public bool SupportsChangeNotification {
                get { return true; }
            }

            public bool SupportsSearching {
                get { throw new NotSupportedException(); }
            }

            public bool SupportsSorting {
                get { throw new NotSupportedException(); }
            }

            /// <summary>
            /// The value is cast with as, so anything that is not a WallDataItem is stored as null.
            /// </summary>
            public int Add(object value) {
                mData.Add(value as WallDataItem);
                OnListChanged(ListChangedType.ItemAdded,mData.Count-1);
                return mData.Count-1;
            }

            public bool Contains(object value) {
                return mData.Contains(value as WallDataItem);
            }

            public int IndexOf(object value) {
                return mData.IndexOf(value as WallDataItem);
            }

            public void Insert(int index,object value) {
                mData.Insert(index,value as WallDataItem);
                OnListChanged(ListChangedType.ItemAdded,index);
            }

            public bool IsFixedSize {
                get { return false; }
            }

            public void Remove(object value) {
                var i=mData.IndexOf(value as WallDataItem);
                if (i>=0) {
                    mData.RemoveAt(i);
                    OnListChanged(ListChangedType.ItemDeleted,i);
                }
            }

            object System.Collections.IList.this[int index] {
                get {
                    return mData[index];
                }
                set {
                    mData[index]=value as WallDataItem;
                    OnListChanged(ListChangedType.ItemChanged,index);
                }
            }

            /// <summary>
            /// Copies the items one by one with SetValue, so any target array whose element type
            /// accepts WallDataItem works.
            /// </summary>
            public void CopyTo(Array array,int index) {
                for (int n=0;n<mData.Count;n++) {
                    array.SetValue(mData[n],index+n);
                }
            }

            public bool IsSynchronized {
                get { return false; }
            }

            public object SyncRoot {
                get { throw new NotSupportedException(); }
            }
        }

        /// <summary>
        /// One baseline point. X, Y and Z read and write the components of the stored vertex, so
        /// the grid columns can bind to them by field name, as can CrestWidth, LeftSlope and
        /// RightSlope.
        /// </summary>
        public class WallDataItem
        {
            private SPoint3D mVertex;
            private double mLeftSlope;
            private double mRightSlope;
            private double mCrestWidth;
            public SPoint3D Vertex {
                get { return mVertex; }
                set { mVertex=value; }
            }
            public double X {
                get { return mVertex.X; }
                set { mVertex.X=value; }
            }
            public double Y {
                get { return mVertex.Y; }
                set { mVertex.Y=value; }
            }
            public double Z {
                get { return mVertex.Z; }
                set { mVertex.Z=value; }
            }
            public double LeftSlope {
                get { return mLeftSlope; }
                set { mLeftSlope=value; }
            }
            public double RightSlope {
                get { return mRightSlope; }
                set { mRightSlope=value; }
            }
            public double CrestWidth {
                get { return mCrestWidth; }
                set { mCrestWidth=value; }
            }
        }
    }
}
