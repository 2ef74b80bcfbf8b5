/*
 * Hosts draggable Table controls on a scrolling panel, each wrapping an SQLQueryTable, and draws
 * the relation lines between their columns. Tables arrive through AddTable, either called directly
 * or from a dropped SQLTable; AddTable links query table and control both ways through Tag, places
 * the control on a free grid cell and forwards the control's events through this surface's own
 * events. Each paint computes every relation's polyline and caches it in the relation's Tag.
 * Mouse-down hit-tests those cached points to pick the highlighted relation and the context menu,
 * so hit testing always reflects the last paint. GetSQL turns the current tables into a FROM
 * clause.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using BrireLix.SQL.Engine;
using System.Drawing.Drawing2D;

namespace BrireLix.SQL.QueryBuilderControls
{
    public class QueryDesignSurface : Panel
    {
        public delegate void CloseClickedDelegate(SQLQueryTable table);
        public delegate void ColumnCheckChangedDelegate(SQLQueryTable table, int index, bool isChecked);
        public delegate void RelationEventDelegate(SQLQueryRelation relation);
        public delegate void TableEventDelegate(SQLQueryTable table);

        private ContextMenuStrip relationContextMenu;
        private ContextMenuStrip defaultContextMenu;

        /// <summary>
        /// Each handler field holds the combined delegate list for one public event; the custom
        /// add/remove accessors below update these fields, and the Raise methods invoke them only
        /// when non-null.
        /// </summary>
        private CloseClickedDelegate closeClickedHandlers;
        private ColumnCheckChangedDelegate columnCheckChangedHandlers;

        private TableEventDelegate tableAddedHandlers;
        private TableEventDelegate tableRemovedHandlers;

        private RelationEventDelegate relationAddedHandlers;

        //not blocked
        private bool raiseColumnCheckEvents = true;
        private Pen linePen;
        private Pen highlightedLinePen;

        private Pen lineBorderPen;
        private Pen highlightedLineBorderPen;

        /// <summary>
        /// Length of the horizontal stub from a column's edge point to the first bend of a relation
        /// line; with a column point at X=200 the bend sits at X=212 (or X=188 when leaving a left
        /// edge).
        /// </summary>
        private int lineCornerOffset = 12;
        /// <summary>
        /// Fills the 10x10 end dots drawn where a relation's AllLeft or AllRight flag is set; the
        /// highlighted brush repaints those dots for the highlighted relation on top.
        /// </summary>
        private Brush markerBrush = new SolidBrush(Color.Blue);
        private Brush highlightedMarkerBrush = new SolidBrush(Color.Purple);


        /// <summary>
        /// Chosen by the mouse-down hit test or the public property and painted last in the
        /// highlight colours; RemoveTable and Clear reset it because it may refer to a relation
        /// that has just been removed.
        /// </summary>
        private SQLQueryRelation highlightedRelation;
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Grid cell size in pixels used by FindFreeLocation for candidate positions and by
        /// OverlapsAnyTable as the padding kept around existing tables.
        /// </summary>
        private int gridSpacing = 32;



        /// <summary>
        /// InitializeSurface wires the paint, mouse and drag handlers first; double buffering keeps
        /// the frequent Refresh calls from flickering. Both line pens are 4 pixels wide with arrow
        /// anchors at both ends, and the border pens stay null unless a caller assigns them.
        /// </summary>
        public QueryDesignSurface()
        {
            InitializeSurface();
            this.DoubleBuffered = true;
            linePen = new Pen(Color.Blue, 4);
            linePen.StartCap = LineCap.ArrowAnchor;
            linePen.EndCap = LineCap.ArrowAnchor;
            linePen.LineJoin = LineJoin.Round;

            highlightedLinePen = new Pen(Color.Purple, 4);
            highlightedLinePen.StartCap = LineCap.ArrowAnchor;
            highlightedLinePen.EndCap = LineCap.ArrowAnchor;
            highlightedLinePen.LineJoin = LineJoin.Round;
        }


        /// <summary>
        /// Creates the Table control for a query table, sizes it, places it and hooks its events,
        /// then raises TableAdded. The control joins Controls before placement, which is why
        /// FindFreeLocation receives tc as the control to ignore in its overlap test.
        /// </summary>
        public void AddTable(SQLQueryTable table, Point position)
        {

            Table tc = new Table();
            tc.SQLTable = table;
            // Back link from query table to its control; RemoveTable, GetRelationPoints,
            // IsMirrored and FindTableByReference all depend on it.
            table.Tag = tc;

            this.Controls.Add(tc);
            tc.FitToContents(false, 180);
            // Point.IsEmpty is true for (0,0), so Point.Empty and new Point(0,0) both request
            // automatic placement, and so does a drop that lands exactly on the client origin.
            if (position.IsEmpty)
            {
                position = FindFreeLocation(tc.DisplayRectangle, tc);
            }
            tc.Location = position;


            // Subscriptions happen after placement, and TableAdded is raised only once the control
            // is fully set up.
            tc.CloseClicked += new Table.CloseClickedDelegate(RaiseCloseClicked);
            tc.ColumnCheckChanged += new Table.ColumnCheckChangedDelegate(RaiseColumnCheckChanged);
            tc.RelationAdded += new Table.RelationAddedDelegate(RaiseRelationAdded);

            if (tableAddedHandlers != null)
                tableAddedHandlers(table);



        }

        /// <summary>
        /// Looks for an existing control whose table has the same Reference() and swaps the new
        /// query table into it, keeping the control's position; otherwise the table is added with
        /// automatic placement. Clearing Marked means a later RemoveMarked keeps this table, while
        /// tables marked by MarkTables and not replaced are removed.
        /// </summary>
        public void ReplaceTable(SQLQueryTable table)
        {
            Table tc = FindTableByReference(table);
            if (tc != null)
            {
                tc.SQLTable = table;
                table.Tag = tc;
                tc.Marked = false;
                this.Refresh();
            }
            else
                AddTable(table, new Point(0, 0));
        }


        /// <summary>
        /// Match is case-insensitive on Reference(); the result comes from the found table's Tag,
        /// which AddTable and ReplaceTable set to its control.
        /// </summary>
        private Table FindTableByReference(SQLQueryTable tableToFind)
        {
            foreach (Table tc in EnumerateTables())
            {
                SQLQueryTable tab = tc.SQLTable;
                if (string.Compare(tab.Reference(), tableToFind.Reference(), true) == 0)
                    return tab.Tag as Table;
            }

            return null;
        }

        /// <summary>
        /// Forwards a RelationAdded event from any hosted Table control to this surface's
        /// subscribers.
        /// </summary>
        private void RaiseRelationAdded(SQLQueryRelation relation)
        {
            if (relationAddedHandlers != null)
                relationAddedHandlers(relation);
        }



        /// <summary>
        /// Expects a table added through this surface, since its control is read from Tag. The
        /// control leaves Controls first, so the Tables loop below no longer visits the removed
        /// table. Its own relations are cleared, and every relation in the other tables that points
        /// at it is removed.
        /// </summary>
        public void RemoveTable(SQLQueryTable table)
        {
            Table tc = table.Tag as Table;
            this.Controls.Remove(tc);

            tc.SQLTable.Relations.Clear();
            foreach (SQLQueryTable other in Tables)
                foreach (SQLQueryRelation rel in new List<SQLQueryRelation>(other.Relations))
                    if (rel.LeftTable == table || rel.RightTable == table)
                        other.Relations.Remove(rel);
            highlightedRelation = null;

            // TableRemoved fires before the control is disposed and before the repaint.
            if (tableRemovedHandlers != null)
                tableRemovedHandlers(table);
            tc.Dispose();
            this.Refresh();
        }


        /// <summary>
        /// Clears each table's relations and raises TableRemoved while the controls are still
        /// present, because Tables enumerates Controls. It then snapshots the Table controls before
        /// Controls.Clear, since afterwards EnumerateTables would yield nothing to dispose.
        /// Controls.Clear also removes any non-Table children.
        /// </summary>
        public void Clear()
        {

            foreach (SQLQueryTable tab in Tables)
            {
                tab.Relations.Clear();
                if (tableRemovedHandlers != null)
                    tableRemovedHandlers(tab);
            }

            List<Table> tables = new List<Table>(EnumerateTables());
            this.Controls.Clear();
            foreach (Table tc in tables)
                tc.Dispose();
            highlightedRelation = null;
        }

        /// <summary>
        /// The flag is cleared while each table's checks are reset, so the surface's
        /// ColumnCheckChanged does not fire for these programmatic changes.
        /// </summary>
        public void ClearAllChecks()
        {
            raiseColumnCheckEvents = false;
            foreach (Table tc in EnumerateTables())
            {
                tc.ClearChecks();
            }
            raiseColumnCheckEvents = true;
        }

        /// <summary>
        /// Passes the same text and state to every table's SetChecked, with ColumnCheckChanged
        /// forwarding suppressed for the duration.
        /// </summary>
        public void SetColumnCheck(string text, bool check)
        {
            raiseColumnCheckEvents = false;
            foreach (Table tc in EnumerateTables())
            {
                tc.SetChecked(text, check);
            }
            raiseColumnCheckEvents = true;
        }

        /// <summary>
        /// Marks every hosted table; ReplaceTable clears the mark, and RemoveMarked then deletes
        /// whatever is still marked.
        /// </summary>
        public void MarkTables()
        {
            foreach (Table tc in EnumerateTables())
                tc.Marked = true;

        }

        public void RemoveMarked()
        {
            // The marked controls are collected first because RemoveTable removes from Controls,
            // which EnumerateTables is lazily walking.
            List<Table> removeTables = new List<Table>();

            foreach (Table tc in EnumerateTables())
                if (tc.Marked)
                    removeTables.Add(tc);

            foreach (Table tabToremove in removeTables)
                RemoveTable(tabToremove.SQLTable);

        }


        /// <summary>
        /// Menu that HandleMouseDown assigns as ContextMenuStrip when the press lands on a
        /// relation; DefaultMenu is used otherwise.
        /// </summary>
        public ContextMenuStrip RelationMenu
        {
            get { return relationContextMenu; }
            set { relationContextMenu = value; }
        }

        public ContextMenuStrip DefaultMenu
        {
            get { return defaultContextMenu; }
            set { defaultContextMenu = value; }
        }






        //Events



        private void HandleMouseDown(object sender, MouseEventArgs e)
        {
            // Hit-tests with resolution 3, meaning within 3 pixels of a cached segment, and
            // repaints so the new highlight, or its removal, shows at once. Setting
            // ContextMenuStrip on button down decides which menu the following right-click opens.
            Focus();
            highlightedRelation = GetHookedRelation(e.Location, 3);
            this.Refresh();
            if (highlightedRelation != null)
            {
                this.ContextMenuStrip = relationContextMenu;
            }
            else
            {
                this.ContextMenuStrip = defaultContextMenu;
            }
        }

        /// <summary>
        /// Drops the event while raiseColumnCheckEvents is false, as it is during ClearAllChecks
        /// and SetColumnCheck.
        /// </summary>
        void RaiseColumnCheckChanged(SQLQueryTable table, int index, bool isChecked)
        {
            if (raiseColumnCheckEvents)
                if (columnCheckChangedHandlers != null)
                    columnCheckChangedHandlers(table, index, isChecked);
        }

        void RaiseCloseClicked(SQLQueryTable table)
        {
            if (closeClickedHandlers != null)
                closeClickedHandlers(table);
        }


        /// <summary>
        /// Lock-free update: read the current list, build the combined list, and store it only if
        /// the field still holds the value that was read; if another thread changed it in between,
        /// retry with the newer value. The four other events below use the same loop on their own
        /// fields.
        /// </summary>
        public event CloseClickedDelegate CloseClicked
        {
            add
            {
                CloseClickedDelegate o = closeClickedHandlers;
                CloseClickedDelegate n;
                do
                {
                    n = o;
                    CloseClickedDelegate c = (CloseClickedDelegate)
                               System.Delegate.Combine(n, value);
                    o = System.Threading.Interlocked.CompareExchange(ref closeClickedHandlers, c, n);
                }
                while (o != n);
            }
            remove
            {
                CloseClickedDelegate o = closeClickedHandlers;
                CloseClickedDelegate n;
                do
                {
                    n = o;
                    CloseClickedDelegate c = (CloseClickedDelegate)
                               System.Delegate.Remove(n, value);
                    o = System.Threading.Interlocked.CompareExchange(ref closeClickedHandlers, c, n);
                }
                while (o != n);
            }
        }

        public event ColumnCheckChangedDelegate ColumnCheckChanged
        {
            add
            {
                ColumnCheckChangedDelegate o = columnCheckChangedHandlers;
                ColumnCheckChangedDelegate n;
                do
                {
                    n = o;
                    ColumnCheckChangedDelegate c = (ColumnCheckChangedDelegate)
                               System.Delegate.Combine(n, value);
                    o = System.Threading.Interlocked.CompareExchange(ref columnCheckChangedHandlers, c, n);
                }
                while (o != n);
            }
            remove
            {
                ColumnCheckChangedDelegate o = columnCheckChangedHandlers;
                ColumnCheckChangedDelegate n;
                do
                {
                    n = o;
                    ColumnCheckChangedDelegate c = (ColumnCheckChangedDelegate)
                               System.Delegate.Remove(n, value);
                    o = System.Threading.Interlocked.CompareExchange(ref columnCheckChangedHandlers, c, n);
                }
                while (o != n);
            }
        }

        public event TableEventDelegate TableAdded
        {
            add
            {
                TableEventDelegate o = tableAddedHandlers;
                TableEventDelegate n;
                do
                {
                    n = o;
                    TableEventDelegate c = (TableEventDelegate)
                               System.Delegate.Combine(n, value);
                    o = System.Threading.Interlocked.CompareExchange(ref tableAddedHandlers, c, n);
                }
                while (o != n);
            }
            remove
            {
                TableEventDelegate o = tableAddedHandlers;
                TableEventDelegate n;
                do
                {
                    n = o;
                    TableEventDelegate c = (TableEventDelegate)
                               System.Delegate.Remove(n, value);
                    o = System.Threading.Interlocked.CompareExchange(ref tableAddedHandlers, c, n);
                }
                while (o != n);
            }
        }


        public event TableEventDelegate TableRemoved
        {
            add
            {
                TableEventDelegate o = tableRemovedHandlers;
                TableEventDelegate n;
                do
                {
                    n = o;
                    TableEventDelegate c = (TableEventDelegate)
                               System.Delegate.Combine(n, value);
                    o = System.Threading.Interlocked.CompareExchange(ref tableRemovedHandlers, c, n);
                }
                while (o != n);
            }
            remove
            {
                TableEventDelegate o = tableRemovedHandlers;
                TableEventDelegate n;
                do
                {
                    n = o;
                    TableEventDelegate c = (TableEventDelegate)
                               System.Delegate.Remove(n, value);
                    o = System.Threading.Interlocked.CompareExchange(ref tableRemovedHandlers, c, n);
                }
                while (o != n);
            }
        }


        public event RelationEventDelegate RelationAdded
        {
            add
            {
                RelationEventDelegate o = relationAddedHandlers;
                RelationEventDelegate n;
                do
                {
                    n = o;
                    RelationEventDelegate c = (RelationEventDelegate)
                               System.Delegate.Combine(n, value);
                    o = System.Threading.Interlocked.CompareExchange(ref relationAddedHandlers, c, n);
                }
                while (o != n);
            }
            remove
            {
                RelationEventDelegate o = relationAddedHandlers;
                RelationEventDelegate n;
                do
                {
                    n = o;
                    RelationEventDelegate c = (RelationEventDelegate)
                               System.Delegate.Remove(n, value);
                    o = System.Threading.Interlocked.CompareExchange(ref relationAddedHandlers, c, n);
                }
                while (o != n);
            }
        }


        /// <summary>
        /// Walks every table's Relations list in control order. A relation held in more than one
        /// table's list is yielded once per list, and GetHookedRelation returns on the first hit.
        /// </summary>
        public IEnumerable<SQLQueryRelation> Relations
        {
            get
            {
                foreach (SQLQueryTable table in Tables)
                {
                    foreach (SQLQueryRelation relation in table.Relations)
                        yield return relation;
                }
            }
        }


        /// <summary>
        /// Lazy over Controls, skipping controls without a query table; changing Controls while
        /// this is being enumerated breaks the iteration, which is why the removal methods snapshot
        /// first.
        /// </summary>
        public IEnumerable<SQLQueryTable> Tables
        {
            get
            {
                foreach (Control c in EnumerateTables())
                {
                    Table tc = (Table)c;
                    if (tc.SQLTable != null)
                        yield return tc.SQLTable;
                }
            }
        }

        /// <summary>
        /// Filters the panel's children down to Table controls, in Controls order.
        /// </summary>
        private IEnumerable<Table> EnumerateTables()
        {
            foreach (Control c in this.Controls)
            {
                if (c is Table)
                    yield return (Table)c;
            }
        }



        public Pen LineBorderPen
        {
            get { return lineBorderPen; }
            set { lineBorderPen = value; }
        }

        public Pen HighlightedLineBorderPen
        {
            get { return highlightedLineBorderPen; }
            set { highlightedLineBorderPen = value; }
        }

        public Pen LinePen
        {
            get { return linePen; }
            set { linePen = value; }
        }

        public Pen HighlightedLinePen
        {
            get { return highlightedLinePen; }
            set { highlightedLinePen = value; }
        }

        /// <summary>
        /// Builds a four-point polyline for a relation. It returns an empty array when either table
        /// has no Table control in its Tag. A self-relation loops out from the right edge by
        /// lineCornerOffset. Otherwise the horizontal layout picks one of three shapes. Only the
        /// mirrored shape, with the right table wholly left of the left table, starts at the right
        /// table; IsMirrored tests the same condition so the end markers can be swapped.
        /// </summary>
        private Point[] GetRelationPoints(SQLQueryRelation relation)
        {
            Table right;
            Table tcLeft = relation.LeftTable.Tag as Table;
            right = relation.RightTable.Tag as Table;
            if (tcLeft == null || right == null)
                return new Point[] { };

            if (right == tcLeft)
            {
                Point ptR = right.RightPosition(relation.RightColumnIndex);
                Point ptL = right.RightPosition(relation.LeftColumnIndex);

                return new Point[]{
					ptL,
					new Point(ptL.X+lineCornerOffset, ptL.Y),
					new Point(ptR.X+lineCornerOffset, ptR.Y),
					ptR,
				};
            }

            // Strict comparison: tables whose edges touch or overlap horizontally fall through to
            // the last case.
            if (tcLeft.Location.X + tcLeft.Width < right.Location.X)
            {
                Point ptL = tcLeft.RightPosition(relation.LeftColumnIndex);

                Point p3 = new Point(ptL.X + lineCornerOffset, ptL.Y);
                Point ptR = right.LeftPosition(relation.RightColumnIndex);
                Point p2 = new Point(ptR.X - lineCornerOffset, ptR.Y);
                return new Point[] { 
					ptL,
					p3,						  
					p2, 
					ptR,
				};
            }
            else if (right.Location.X + right.Width < tcLeft.Location.X)
            {
                Point ptR = right.RightPosition(relation.RightColumnIndex);
                Point p2 = new Point(ptR.X + lineCornerOffset, ptR.Y);

                Point ptL = tcLeft.LeftPosition(relation.LeftColumnIndex);
                Point p3 = new Point(ptL.X - lineCornerOffset, ptL.Y);

                return new Point[] { 
					ptR, 
					p2,						  
					p3,						  
					ptL,
				};
            }
            else
            {
                // Both ends leave from right edges and share one vertical run at the larger X plus
                // the offset; for right-edge points at X=190 and X=250 both stubs extend to X=262.
                Point pt1 = tcLeft.RightPosition(relation.LeftColumnIndex);
                Point pt2 = right.RightPosition(relation.RightColumnIndex);
                int x = Math.Max(pt1.X + lineCornerOffset,
                    pt2.X + lineCornerOffset);
                return new Point[] { 
					pt1, 
					new Point(x,  pt1.Y),
					new Point(x, pt2.Y), 
					pt2,
				};
            }
        }







        public Brush MarkerBrush
        {
            get { return markerBrush; }
            set { markerBrush = value; }
        }


        public Brush HighlightedMarkerBrush
        {
            get { return highlightedMarkerBrush; }
            set { highlightedMarkerBrush = value; }
        }



        /// <summary>
        /// Caches the points in rel.Tag even when empty, so GetHookedRelation and the highlight
        /// pass use exactly what this paint computed. Each 10x10 dot starts at the first point or
        /// ends at the last point and is vertically centred on the line.
        /// </summary>
        private void DrawRelation(Graphics g, SQLQueryRelation rel)
        {
            Point[] pts = GetRelationPoints(rel);
            rel.Tag = pts;


            if (pts.Length == 0)
                return;

            // In the mirrored shape pts[0] belongs to the right table, so AllRight marks the start
            // and AllLeft the end.
            bool mirrored = IsMirrored(rel);
            if (mirrored ? rel.AllRight : rel.AllLeft)
                g.FillEllipse(markerBrush, pts[0].X, pts[0].Y - 5, 10, 10);


            if (mirrored ? rel.AllLeft : rel.AllRight)
                g.FillEllipse(markerBrush, pts[pts.Length - 1].X - 10, pts[pts.Length - 1].Y - 5, 10, 10);


            g.DrawLines(linePen, pts);
        }


        /// <summary>
        /// True exactly when GetRelationPoints takes its mirrored branch: two distinct tables with
        /// the right one wholly left of the left one.
        /// </summary>
        private bool IsMirrored(SQLQueryRelation rel)
        {
            Table tcLeft = rel.LeftTable?.Tag as Table;
            Table right = rel.RightTable?.Tag as Table;
            return tcLeft != null && right != null && tcLeft != right &&
                right.Location.X + right.Width < tcLeft.Location.X;
        }

        /// <summary>
        /// Draws each relation only while visiting its left table, so a relation also listed in the
        /// right table's Relations is drawn once. The highlighted relation is repainted afterwards
        /// in the highlight pen and brush so it lies on top, reusing the points DrawRelation cached
        /// during this pass.
        /// </summary>
        private void HandlePaint(object sender, PaintEventArgs e)
        {
            e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
            e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

            foreach (Table tc in EnumerateTables())
            {
                if (tc.SQLTable != null)
                    foreach (SQLQueryRelation rel in tc.SQLTable.Relations)
                    {
                        if (rel.LeftTable == tc.SQLTable)
                        {
                            DrawRelation(e.Graphics, rel);
                        }
                    }

            }



            if (highlightedRelation != null)
            {
                Point[] pts = highlightedRelation.Tag as Point[];

                bool mirrored = IsMirrored(highlightedRelation);
                if (mirrored ? highlightedRelation.AllRight : highlightedRelation.AllLeft)
                    e.Graphics.FillEllipse(highlightedMarkerBrush, pts[0].X, pts[0].Y - 5, 10, 10);


                if (mirrored ? highlightedRelation.AllLeft : highlightedRelation.AllRight)
                    e.Graphics.FillEllipse(highlightedMarkerBrush, pts[pts.Length - 1].X - 10, pts[pts.Length - 1].Y - 5, 10, 10);

                // The highlighted line itself is drawn only when both ends have a table.
                if (highlightedRelation.LeftTable != null &&
                    highlightedRelation.RightTable != null)
                    e.Graphics.DrawLines(highlightedLinePen, pts);
            }

        }



        /// <summary>
        /// Compares the candidate, case-insensitively, against each table's alias, or against its
        /// table's ToString() when the alias is empty.
        /// </summary>
        private bool TableNameExists(string name)
        {
            foreach (SQLQueryTable tab in Tables)
            {
                if (tab.Alias == string.Empty)
                {
                    if (string.Compare(tab.Table.ToString(), name, true) == 0)
                        return true;
                }
                else
                {
                    if (string.Compare(tab.Alias, name, true) == 0)
                        return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Picks the first free alias by repeated IncrementAlias: with "Orders" and "Orders_2"
        /// present, "Orders" becomes "Orders_2" and then "Orders_3". Point.Empty lets AddTable
        /// place the table automatically.
        /// </summary>
        public SQLQueryTable AddTable(SQLTable table)
        {
            string n = table.Name;

            while (TableNameExists(n))
            {
                n = IncrementAlias(n);
            }

            SQLQueryTable tab = new SQLQueryTable(table, n);
            AddTable(tab, Point.Empty);
            return tab;
        }

        /// <summary>
        /// Same alias choice as AddTable(SQLTable); the drop's screen coordinates become the client
        /// point used as the new table's top-left corner.
        /// </summary>
        private void HandleDragDrop(object sender, DragEventArgs e)
        {
            SQLTable sqlTable = e.Data.GetData(typeof(SQLTable)) as SQLTable;

            string n = sqlTable.Name;

            while (TableNameExists(n))
            {
                n = IncrementAlias(n);
            }
            SQLQueryTable tab = new SQLQueryTable(sqlTable, n);

            AddTable(tab, this.PointToClient(new Point(e.X, e.Y)));


        }


        /// <summary>
        /// Increments a numeric suffix after the last underscore, or appends "_2" when there is
        /// none or it is not a number. Examples: "Orders" gives "Orders_2", "Orders_9" gives
        /// "Orders_10", "order_items" gives "order_items_2", "x_" gives "x__2".
        /// </summary>
        private string IncrementAlias(string n)
        {
            int i = n.LastIndexOf('_');
            if (i == -1)
                return n + "_2";
            i++;
            string s = n.Substring(i);
            int v = 0;

            if (int.TryParse(s, out v))
            {
                v++;
                return n.Substring(0, i) + v.ToString();
            }
            return n + "_2";
        }


        private void HandleDragEnter(object sender, DragEventArgs e)
        {
            // Only SQLTable data is accepted, as a copy; anything else shows the no-drop cursor.
            if (e.Data.GetDataPresent(typeof(SQLTable)))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {

                e.Effect = DragDropEffects.None;
            }

        }

        private void HandleDragLeave(object sender, EventArgs e)
        {

        }

        private void HandleDragOver(object sender, DragEventArgs e)
        {

            // Repeats the DragEnter check on every move so the effect stays set while the drag
            // crosses the panel.
            if (e.Data.GetDataPresent(typeof(SQLTable)))
            {
                e.Effect = DragDropEffects.Copy;
            }
            else
            {

                e.Effect = DragDropEffects.None;
            }
        }


        /// <summary>
        /// Setting this does not repaint; callers must Refresh to show the change.
        /// </summary>
        public SQLQueryRelation HighlightedRelation
        {
            get { return highlightedRelation; }
            set { highlightedRelation = value; }
        }

        /// <summary>
        /// Returns the first relation whose cached polyline passes within resolution pixels of pt,
        /// or null. Relations with a null Tag, never drawn, are skipped.
        /// </summary>
        public SQLQueryRelation GetHookedRelation(Point pt, int resolution)
        {
            foreach (SQLQueryRelation rel in Relations)
            {
                if (rel.Tag != null && HitTestRelation(rel.Tag as Point[], pt, resolution))
                    return rel;
            }
            return null;
        }


        /// <summary>
        /// resolution = 1 => very exact
        /// reolution = 10 => not so exact
        /// </summary>
        private bool HitTestRelation(Point[] pts, Point pt, int resolution)
        {
            // Tests each consecutive pair of points as a segment; an empty or one-point array has
            // no segments and never hits.
            for (int i = 0; i < pts.Length - 1; i++)
            {
                if (IsPointNearSegment(pts[i], pts[i + 1], pt, resolution))
                    return true;
            }
            return false;

        }

        private bool IsPointNearSegment(Point pt1, Point pt2, Point pt3, int resolution)
        {
            // The test is strictly less than the squared resolution: with resolution 3, squared
            // distances 0 to 8 hit and 9 does not.
            return SquareDistanceFromPointToLineSegment(pt3, pt1, pt2) < resolution * resolution;

        }


        /// <summary>
        /// Squared distance from pt to the segment, using the projection v·e of
        /// pt-relative-to-linePt1 onto the segment vector. Example: segment (0,0)-(10,0) and pt
        /// (4,3) give v=(4,3), e=(10,0), elensq=100 and ve=40, so the result is 25 - 1600/100 = 9.
        /// </summary>
        public static int SquareDistanceFromPointToLineSegment(Point pt, Point linePt1, Point linePt2)
        {
            Point v = new Point(pt.X - linePt1.X, pt.Y - linePt1.Y);
            Point e = new Point(linePt2.X - linePt1.X, linePt2.Y - linePt1.Y);

            long elensq = e.X * e.X + e.Y * e.Y;
            // A segment with squared length 0 or 1 is treated as its two endpoints and the nearer
            // one is used.
            if (Math.Abs(elensq) < 2)
                return Math.Min(
                    (pt.X - linePt1.X) * (pt.X - linePt1.X) + (pt.Y - linePt1.Y) * (pt.Y - linePt1.Y),
                    (pt.X - linePt2.X) * (pt.X - linePt2.X) + (pt.Y - linePt2.Y) * (pt.Y - linePt2.Y));


            long ve = v.X * e.X + v.Y * e.Y;
            // Projection before linePt1 means linePt1 is nearest; projection past linePt2 means
            // linePt2 is nearest; otherwise the perpendicular distance applies, truncated by
            // integer division.
            if (ve <= 0)
            {
                return (int)(v.X * v.X + v.Y * v.Y);
            }
            else if (ve >= elensq)
            {
                return (int)(
                    (pt.X - linePt2.X) * (pt.X - linePt2.X) + (pt.Y - linePt2.Y) * (pt.Y - linePt2.Y));
            }
            else
            {
                return (int)(v.X * v.X + v.Y * v.Y - ve * ve / elensq);
            }



        }





        /// <summary>
        /// Delegates to SQLQueryTable.GenerateFromClause with the tables in Controls order.
        /// </summary>
        public string GetSQL(ISQLDialect dialect)
        {
            return SQLQueryTable.GenerateFromClause(this.Tables, dialect);
        }


        private Rectangle GetTablesBounds()
        {
            Rectangle rc = Rectangle.Empty;

            foreach (Table tc in EnumerateTables())
            {
                rc = Rectangle.Union(rc, tc.ClientRectangle);
            }
            return rc;

        }

        /// <summary>
        /// Scans grid points row by row, top to bottom and left to right, starting one cell in from
        /// the corner, and returns the first point where a box of rc's size clears every other
        /// table. With the default width 274 and spacing 32, cx is 8, so X runs from 32 to 288. If
        /// nothing fits, it falls back to (32,32), overlap and all.
        /// </summary>
        private Point FindFreeLocation(Rectangle rc, Control subj)
        {
            int cx = this.Width / gridSpacing;
            int cy = this.Height / gridSpacing;

            for (int y = 0; y <= cy; y++)
            {
                for (int x = 0; x <= cx; x++)
                {
                    Point pt = new Point(gridSpacing + x * gridSpacing, gridSpacing + y * gridSpacing);
                    Rectangle rect = new Rectangle(pt, rc.Size);
                    if (!OverlapsAnyTable(rect, subj))
                        return pt;
                }
            }
            return new Point(gridSpacing, gridSpacing);
        }

        /// <summary>
        /// The candidate is inflated by gridSpacing on every side, so tables closer than 32 pixels
        /// count as overlapping: a 180x100 box at (32,32) tests as (0,0) with size 244x164. Each
        /// table's rectangle is its Location plus its DisplayRectangle size, and subj is ignored.
        /// </summary>
        private bool OverlapsAnyTable(Rectangle rc, Control subj)
        {
            Rectangle rc1 = rc;
            rc1.Inflate(gridSpacing, gridSpacing);
            foreach (Table tc in EnumerateTables())
            {
                if (tc != subj)
                {
                    Point pt = tc.Location;
                    Rectangle rcTest = tc.DisplayRectangle;
                    Rectangle rect = new Rectangle(pt, rcTest.Size);
                    if (rect.IntersectsWith(rc1))
                        return true;
                }
            }
            return false;
        }


        private void InitializeSurface()
        {
            // AllowDrop enables the drag handlers, and AutoScroll lets tables placed beyond the
            // visible area be scrolled into view.
            this.SuspendLayout();
            // 
            // QueryDesignSurface
            // 
            this.AllowDrop = true;
            this.AutoScroll = true;
            this.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(192)))), ((int)(((byte)(192)))), ((int)(((byte)(255)))));
            this.Size = new System.Drawing.Size(274, 150);
            this.Paint += new System.Windows.Forms.PaintEventHandler(HandlePaint);
            this.DragOver += new System.Windows.Forms.DragEventHandler(HandleDragOver);
            this.DragDrop += new System.Windows.Forms.DragEventHandler(HandleDragDrop);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(HandleMouseDown);
            this.DragLeave += new System.EventHandler(HandleDragLeave);
            this.DragEnter += new System.Windows.Forms.DragEventHandler(HandleDragEnter);
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }





}
