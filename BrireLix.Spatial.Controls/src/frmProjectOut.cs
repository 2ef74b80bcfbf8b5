/*
 * Turns a pasted 3D line string and a table of horizontal and vertical offsets into a projected
 * ring surface, which previews live in the scene manager and can be written to the active layer or
 * copied to the clipboard. The offset table is ProjectEntries, a hand-written binding list that
 * the grid edits directly. Every add, removal, clear or cell edit raises ListChanged or
 * ListItemChanged, and both go to Rebuild. Rebuild clears theRingSurface, turns each row into a
 * point in row order, projects the base geometry through those points and hands the surface to the
 * manager as tracked geometry. Manager should be assigned before any rows or geometry arrive,
 * because Rebuild skips the preview without it and Draw and Zoom use it directly. Closing the form
 * detaches the tracked geometry again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using BrireLix.Spatial.VU;

namespace BrireLix.Spatial.Controls
{
    public partial class frmProjectOut : Form
    {
        /// <summary>
        /// Scene manager that receives the preview, the drawn geometry and the undo entries; it
        /// stays null until the Manager property is set.
        /// </summary>
        private SceneManager _Manager;
        /// <summary>
        /// Holds the current projection and is rebuilt in place rather than replaced, so the object
        /// tracked by the manager is the same one that Draw writes and Zoom measures.
        /// </summary>
        private RingSurface theRingSurface = new RingSurface();
        /// <summary>
        /// Null until a line string is pasted or assigned; while it is null, Rebuild leaves the
        /// surface empty.
        /// </summary>
        private Geometry baseGeometry = null;
        /// <summary>
        /// Bound to the grid in the constructor; its row order is the order in which offsets become
        /// projection points.
        /// </summary>
        private ProjectEntries entries = new ProjectEntries();

        public frmProjectOut()
        {
            InitializeComponent();
            // The grid binds before the handlers below are attached, so nothing is rebuilt while
            // the empty list is bound.
            gcProject.DataSource = entries;

            // Structural changes (add, delete, clear, replace) arrive here, and Hor or Vert edits
            // on attached rows arrive through ListItemChanged; both rebuild the whole projection.
            entries.ListChanged += new ListChangedEventHandler(entries_ListChanged);
            entries.ListItemChanged += new EventHandler(entries_ListItemChanged);
        }

        void entries_ListItemChanged(object sender, EventArgs e)
        {
            Rebuild();
        }

        void entries_ListChanged(object sender, ListChangedEventArgs e)
        {
            Rebuild();
        }

        /// <summary>
        /// Draw the projection to the active layer
        /// </summary>
        /// <param name="asString">IF true, then draw as lines (more readable). IF false, then draw is a surface outline</param>
        private void Draw(bool asString)
        {
            // A layer is written only when it exists, allows graphic editing and has backing data;
            // otherwise the result goes to the clipboard. Manager itself must already be set,
            // since it is dereferenced here.
            if (Manager.NewObjectlayer != null && Manager.NewObjectlayer.AllowGraphicEditing && Manager.NewObjectlayer.Data != null)
            {
                if (asString)
                {
                    foreach (Geometry line in theRingSurface.Objects)
                    {
                        Manager.NewObjectlayer.AddGeometry(line);
                        Manager.NewObjectlayer.RefreshGeometry(line);
                    }
                    // One undo entry covers every line added in the loop above, so a single undo
                    // removes all of them together.
                    Manager.SetUndoRows(UndoItem.State.Added, theRingSurface.Objects, "Projected lines");
                }
                else
                {
                    // Surface mode writes one geometry built from the same projection, with its
                    // own undo entry.
                    Geometry surface = theRingSurface.ToSurface();
                    Manager.NewObjectlayer.AddGeometry(surface);
                    Manager.NewObjectlayer.RefreshGeometry(surface);
                    Manager.SetUndoRow(UndoItem.State.Added, surface, "Projected lines as surface");
                }
                Manager.RefreshScenes();
            }
            else
            {
                if (asString)
                {
                    // The clipboard path writes each line's ToString text, or the surface's text
                    // in surface mode, so the result can be pasted elsewhere when no layer is
                    // ready.
                    StringBuilder sb = new StringBuilder();
                    foreach (Geometry line in theRingSurface.Objects)
                        sb.AppendLine(line.ToString());

                    Clipboard.SetText(sb.ToString());
                }
                else
                    Clipboard.SetText(theRingSurface.ToSurface().ToString());
                MessageBox.Show("Copied to clipboard. Set an active layer to draw to a layer.");
            }

        }

        /// <summary>
        /// Rebuild the projection any time the data (surface, eye location) changes
        /// </summary>
        private void Rebuild()
        {
            // Clearing first means a rebuild after deleting rows, or after the base geometry is
            // set to null, never keeps stale projections.
            theRingSurface.Clear();

            if (baseGeometry != null)
            {
                // Each row becomes a 2D point (Hor, Vert) in list order; for example rows (1, 2)
                // and (3, 0) give points (1,2) then (3,0).
                MultiPoint eye = new MultiPoint();
                foreach (ProjectEntry item in entries)
                {
                    eye.AddPoint(new SqlServer.Point(new SPoint2D(item.Hor, item.Vert)));
                }
                theRingSurface.AddProjections(baseGeometry, eye, true);
                if (_Manager != null)
                {
                    // The basepoint is set to SPoint3D.Null and the surface object is handed over
                    // as-is, so the manager draws the current rebuild without copying it here.
                    _Manager.TrackingGeometryActive = true;
                    _Manager.TrackedGeometryBasePoint = SPoint3D.Null;
                    _Manager.TrackedGeometry = theRingSurface;
                    _Manager.RefreshScenes();
                }
            }
        }

        public SceneManager Manager
        {
            get { return _Manager; }
            set { _Manager = value; }
        }

        public Geometry BaseGeometry
        {
            get
            { return baseGeometry; }
            // Assigning shows the geometry text in the read-only box, or clears the box for null,
            // and then rebuilds the projection at once.
            set
            {
                baseGeometry = value;
                if (value != null)
                    txtBaseGeo.Text = baseGeometry.ToString();
                else
                    txtBaseGeo.Text = "";
                Rebuild();
            }
        }

        public RingSurface TheRingSurface
        {
            get { return theRingSurface; }
        }

        /// <summary>
        /// Sums Hor and Vert over all selected rows and shows the combined angle and slope. For
        /// example, rows (2, 1) and (2, 1) sum to hor 4 and vert 2, giving "Angle: 26.57 degrees"
        /// and "Slope: 1 : 0.500".
        /// </summary>
        private void gvProject_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            double hor = 0, vert = 0;
            foreach (int i in gvProject.GetSelectedRows())
            {
                ProjectEntry pe = gvProject.GetRow(i) as ProjectEntry;
                hor += pe.Hor;
                vert += pe.Vert;
            }

            // Zero sums in both directions, for example with no selection or opposite rows
            // cancelling out, show "No data"; zero horizontal with non-zero vertical would divide
            // by zero, so it is shown as "Vertical".
            if (hor == 0 && vert == 0)
                lblSlope.Text = "No data";
            else if (hor == 0 && vert != 0)
                lblSlope.Text = "Vertical";
            else
            {
                // Math.Atan returns radians between -PI/2 and PI/2, so the degree value lies
                // between -90 and 90 and a negative horizontal sum with positive vertical reads as
                // a negative angle.
                double angle = Math.Atan(vert / hor) / Math.PI * 180.0;
                lblSlope.Text = "Angle: " + angle.ToString("0.00") + " degrees\r\nSlope: 1 : " + (vert / hor).ToString("0.000");
            }
        }

        private void cmdAddCopy_Click(object sender, EventArgs e)
        {
            // Appends copies of the last copyCount rows in their original order; numCopy is limited
            // to 1..5 by the designer and copyCount is capped by the row count. With rows A, B, C and
            // copyCount 2, sources are indices 1 and 2, so B and C are appended.
            int copyCount = Math.Min(entries.Count, (int)numCopy.Value);
            if (copyCount > 0)
            {
                // The count is captured before the loop so the newly appended rows do not shift
                // which source rows are read.
                int count = entries.Count;
                for (int i = 0; i < copyCount; i++)
                {
                    // Hor and Vert are set while the new entry is still detached, so they fire no
                    // item events; the single Add fires ListChanged and rebuilds once per copied
                    // row.
                    ProjectEntry pe = new ProjectEntry();
                    ProjectEntry src = entries[count - copyCount + i];
                    pe.Vert = src.Vert;
                    pe.Hor = src.Hor;
                    entries.Add(pe);
                }
            }
        }

        private void deleteSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The selected rows are copied into a list so they can be sorted.
            List<int> rows = new List<int>(gvProject.GetSelectedRows());
            if (rows != null && rows.Count > 0)
            {
                if (MessageBox.Show("Are you sure?", "Delete Selected", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
                {
                    // Every selected handle is resolved to its entry before anything is removed,
                    // so removals cannot shift which rows the handles refer to.
                    rows.Sort();
                    rows.Reverse();
                    List<ProjectEntry> selected = new List<ProjectEntry>();
                    foreach (int i in rows)
                    {
                        ProjectEntry pe = gvProject.GetRow(i) as ProjectEntry;
                        if (pe != null)
                            selected.Add(pe);
                    }
                    foreach (ProjectEntry pe in selected)
                    {
                        entries.Remove(pe);
                    }
                }
            }
        }

        private void deleteAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (MessageBox.Show("Are you sure?", "Delete All", MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
            {
                // Clear detaches every entry and fires one Reset, so the preview is rebuilt once
                // rather than once per row.
                entries.Clear();
            }
        }

        /// <summary>
        /// Set the base geometry from the clipboard.
        /// </summary>
        private void cmdPaste_Click(object sender, EventArgs e)
        {
            String text = Clipboard.GetText();
            if (text != null)
            {
                try
                {
                    // Text is parsed as WKT and reduced with BaseObject; a 2D line string is
                    // lifted to 3D, a 3D line string is kept, and any other type is rejected by
                    // throwing.
                    Geometry base_geo = Geometry.FromWKT(text);
                    base_geo = base_geo.BaseObject();
                    if (base_geo.GeometryCode == GeometryTypeCode.LINESTRING)
                        base_geo = base_geo.Project3D();
                    else if (base_geo.GeometryCode != GeometryTypeCode.LINESTRING_Z)
                        throw new SpatialVUException("Only linestrings are supported");
                    // Assignment comes last, so any parse or type failure leaves the previous base
                    // geometry and preview untouched.
                    BaseGeometry = base_geo;
                }
                catch (Exception ex)
                {
                    MessageBox.Show("Unable tyo paste from clipboard: " + ex.Message);
                }
            }
        }

        private void cmdZoom_Click(object sender, EventArgs e)
        {
            if (theRingSurface != null)
            {
                // Zooms the active scene to the bounds of the current projection; this requires
                // Manager and an active scene to be set.
                Manager.ActiveScene.Zoom(theRingSurface.Bounds(), true);
            }
        }

        private void cmdDrawAsLines_Click(object sender, EventArgs e)
        {
            Draw(true);
        }

        private void cmdDrawAsSurface_Click(object sender, EventArgs e)
        {
            Draw(false);
        }

        private void frmProjectOut_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Removing the tracked geometry on close stops the scenes from showing a preview the
            // form no longer updates.
            if (Manager != null)
            {
                Manager.TrackedGeometry = null;
                Manager.TrackingGeometryActive = false;
            }
        }

        /// <summary>
        /// One row of offsets. It keeps a back-reference to its owning list so that edits made in
        /// the grid can report themselves and trigger a rebuild.
        /// </summary>
        public class ProjectEntry
        {
            /// <summary>
            /// Set by Add and the non-generic indexer and cleared by Clear, Remove and replacement;
            /// while it is null, edits raise no events.
            /// </summary>
            private ProjectEntries list = null;
            /// <summary>
            /// Returns the List this entry is being managed by.
            /// </summary>
            public ProjectEntries List
            {
                get { return list; }
                internal set { list = value; }
            }
            /// <summary>
            /// The index in the list fetched from the underlying list
            /// </summary>
            public int Index
            {
                // One-based position for the grid's read-only Index column, found by a linear
                // IndexOf on every read; a detached entry shows 0. For example the third row shows
                // 3.
                get { return list == null ? 0 : list.IndexOf(this) + 1; }
            }

            private double _Hor;
            public double Hor
            {
                get
                { return _Hor; }
                set
                {
                    // The value is stored before the event fires, so Rebuild reads the new offset.
                    _Hor = value;
                    if (list != null)
                        list.FireListItemChanged(this);
                }
            }

            private double _Vert;
            public double Vert
            {
                get
                { return _Vert; }
                set
                {
                    // Same notification rule as Hor: only an attached entry raises
                    // ListItemChanged.
                    _Vert = value;
                    if (list != null)
                        list.FireListItemChanged(this);
                }
            }
        }

        /// <summary>
        /// Implements a basic list as an IList<ProjectEntry> so it can be bound to DataSource properties.
        /// This uses a ListChanged event to inform bound controls of changes.
        /// Any operations implemented by this list should perform the modification on the private 'items' and then fire the ListChanged event.
        /// </summary>
        public class ProjectEntries : IList<ProjectEntry>, IBindingList
        {
            /// <summary>
            /// Backing store; every public change goes through it and then raises ListChanged or
            /// ListItemChanged.
            /// </summary>
            private List<ProjectEntry> items = new List<ProjectEntry>();

            #region IBindingList members
            #region IBindingList members - Data Binding

            public void AddIndex(PropertyDescriptor property)
            {
                throw new NotSupportedException();
            }

            /// <summary>
            /// Build a new ProjectEntry and add it to the list.  This is automatically called when a GridControl binds to this list.
            /// </summary>
            /// <returns>The ProjectEntry built</returns>
            public object AddNew()
            {
                // Built with zero offsets and added through Add, so it is attached and its
                // ItemAdded event triggers a rebuild straight away.
                ProjectEntry toAdd = new ProjectEntry();
                this.Add(toAdd);
                return toAdd;
            }

            /// <summary>
            /// Explicitly defines if this list can be edited without AddNew/CancelNew.  In this example is always returns true.
            /// </summary>
            public bool AllowEdit
            { get { return true; } }

            /// <summary>
            /// Explicitly defines if this list can support adding new items.  In this example is always returns true.
            /// </summary>
            public bool AllowNew
            { get { return true; } }

            /// <summary>
            /// Explicitly defines if this list can support removal of items.  In this example is always returns true.
            /// </summary>
            public bool AllowRemove
            { get { return true; } }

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
                get { throw new NotSupportedException(); }
            }
            #region IBindingList members - Data Binding - Change Notification
            /// <summary>
            /// Launched after the list changes and informs the bound control(s) of the change type and index changed.
            /// </summary>
            public event ListChangedEventHandler ListChanged;

            /// <summary>
            /// The default index of -1 is used for Reset, where no single row applies.
            /// </summary>
            private void FireListChanged(ListChangedType type, int index = -1)
            {
                if (ListChanged != null)
                    ListChanged(this, new ListChangedEventArgs(type, index));
            }

            /// <summary>
            /// Fired by the ProjectEntry.Hor and ProjectEntry.Vert properties when a value is changed.
            /// </summary>
            public event EventHandler ListItemChanged;

            /// <summary>
            /// The entry itself is passed as the sender; the form's handler ignores it and rebuilds
            /// everything.
            /// </summary>
            internal void FireListItemChanged(ProjectEntry entry)
            {
                if (ListItemChanged != null)
                    ListItemChanged(entry, new EventArgs());
            }
            #endregion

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

            #region IList members
            /// <summary>
            /// Finds the index of a given ProjectEntry in this list
            /// </summary>
            /// <param name="item">The ProjectEntry to find</param>
            /// <returns>The numeric index of the item in the list, or -1 if it does not exist.</returns>
            public int IndexOf(ProjectEntry item)
            {
                return items.IndexOf(item);
            }

            /// <summary>
            /// Insert a new ProjectEntry item into the list at a specific location.
            /// </summary>
            /// <param name="index">The integer index to insert it before (may be Count to insert at end)</param>
            /// <param name="item">The ProjectEntry to insert.</param>
            public void Insert(int index, ProjectEntry item)
            {
                // Raises ItemAdded at the insert position.
                items.Insert(index, item);
                item.List = this;
                FireListChanged(ListChangedType.ItemAdded, index);
            }

            /// <summary>
            /// Removes an item from the list at a specific index
            /// </summary>
            /// <param name="index">The integer index of the ProjectEntry in the list.</param>
            public void RemoveAt(int index)
            {
                // Raises ItemDeleted with the index the row had before removal.
                items.RemoveAt(index);
                FireListChanged(ListChangedType.ItemDeleted, index);
            }

            /// <summary>
            /// Get or set the ProjectEntry item at a given index.  This does not set the ListItemChanged event since it costs time, and this method is generally called at a low level.
            /// </summary>
            /// <param name="index">The integer index of the ProjectEntry</param>
            /// <returns>The ProjectEntry at the given index</returns>
            public ProjectEntry this[int index]
            {
                get
                {
                    return items[index];
                }
                set
                {
                    // Replacing through this typed indexer raises ItemChanged for that index.
                    items[index] = value;
                    FireListChanged(ListChangedType.ItemChanged, index);
                }
            }
            #endregion

            #region ICollection members
            /// <summary>
            /// Adds a new ProjectEntry to the list.
            /// </summary>
            /// <param name="item">The item to ad</param>
            public void Add(ProjectEntry item)
            {
                // The entry is attached before the event fires, so its later Hor and Vert edits
                // notify this list; Count - 1 is the index it was placed at.
                this.items.Add(item);
                item.List = this;
                FireListChanged(ListChangedType.ItemAdded, Count - 1);
            }

            /// <summary>
            /// Clears the current item list and fires the ListChanged event so bound controls will update.
            /// </summary>
            public void Clear()
            {
                // Entries are detached first so that edits to rows held elsewhere no longer
                // trigger rebuilds.
                foreach (ProjectEntry entry in items)
                {
                    entry.List = null;
                }
                items.Clear();
                FireListChanged(ListChangedType.Reset);
            }

            public bool Contains(ProjectEntry item)
            {
                return items.Contains(item);
            }

            public void CopyTo(ProjectEntry[] array, int arrayIndex)
            {
                items.CopyTo(array, arrayIndex);
            }

            public int Count
            {
                get { return items.Count; }
            }

            public bool IsReadOnly
            {
                get { return false; }
            }
            #region ICollection members - Removal
            /// <summary>
            /// Removes a ProjectEntry from the list, and fires the ListChanged event if this item was in the list.
            /// </summary>
            /// <param name="item">The item to remove - It finds it based on Equals</param>
            /// <returns>True if the removal occurred, otherwise false.</returns>
            public bool Remove(ProjectEntry item)
            {
                // Finds the row by Equals, which ProjectEntry does not override, so only the same
                // instance matches; the event is raised only when a row was removed.
                int index = items.IndexOf(item);
                if (index >= 0)
                {
                    items.RemoveAt(index);
                    item.List = null;
                    FireListChanged(ListChangedType.ItemDeleted, index);
                    return true;
                }
                return false;
            }
            #endregion

            #endregion
            #region IEnumerable members

            public IEnumerator<ProjectEntry> GetEnumerator()
            {
                return items.GetEnumerator();
            }
            #endregion

            #region From IList explicit
            #region From IList non-generic
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return items.GetEnumerator();
            }
            #endregion
            #region From IList unsupported
            /// <summary>
            /// The non-generic add, search, insert and remove members throw, so rows must come
            /// through AddNew or the typed members.
            /// </summary>
            public int Add(object value)
            {
                throw new NotSupportedException();
            }
            public bool Contains(object value)
            {
                throw new NotSupportedException();
            }
            public int IndexOf(object value)
            {
                throw new NotSupportedException();
            }
            public void Insert(int index, object value)
            {
                throw new NotSupportedException();
            }
            public bool IsFixedSize
            {
                get { throw new NotSupportedException(); }
            }
            public void Remove(object value)
            {
                throw new NotSupportedException();
            }
            #endregion
            #endregion

            #region From IList explicit implementation
            /// <summary>
            /// Explicit implementation of interface IList.Item
            /// </summary>
            /// <param name="index">Index of the item to be retrived or updated</param>
            /// <returns>(Currently updated with) the item at the index given.</returns>
            object System.Collections.IList.this[int index]
            {
                get
                {
                    return items[index];
                }
                set
                {
                    // The old entry is detached and the new one attached before notifying; this
                    // raises ListItemChanged rather than ListChanged, and the form rebuilds on
                    // either.
                    ProjectEntry props = value as ProjectEntry;
                    items[index].List = null;
                    items[index] = props;
                    props.List = this;
                    FireListItemChanged(props);
                }
            }
            #endregion

            #region ICollection members - non matching
            public void CopyTo(Array array, int index)
            {
                // Copies through a temporary typed array so a non-generic Array target of a
                // compatible element type can receive the rows.
                items.ToArray().CopyTo(array, index);
            }

            public bool IsSynchronized
            {
                get { throw new NotSupportedException(); }
            }

            public object SyncRoot
            {
                get { throw new NotSupportedException(); }
            }
            #endregion
        }
    }
}
