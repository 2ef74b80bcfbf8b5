/*
 * Draws a colour set as a wrapped strip of fixed-size swatches with a bold border on the active
 * one, and supports drag and drop. The layout is computed from the control width, cell size and
 * padding. CellRect maps an index to its rectangle, and HitIndex maps a point back to an index. A
 * press on a swatch records it as a drag source. Moving more than 5 pixels starts a drag, and a
 * flag raised around that call lets a drop on the same control reorder instead of copy.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public class ucColourList : Control, IucColour
    {
        #region Private

        private VU.Colours.ColorSet _Colors;

        /// <summary>
        /// Drag state captured on mouse down; dragPoint is reset to empty once a drag starts so the
        /// same press can't start a second one.
        /// </summary>
        private Color dragColor;
        private int dragIndex;
        private bool dragging;
        private Point dragPoint;

        /// <summary>
        /// Gap in pixels around and between cells; it also offsets the first cell from the top-left
        /// corner.
        /// </summary>
        private int padding = 10;
        private int cellWidth = 32;
        private int cellHeight = 32;

        /// <summary>
        /// -1 means no swatch is highlighted.
        /// </summary>
        private int activeIndex = -1;

        #endregion

        public ucColourList()
        {
            DoubleBuffered = true;
            InitializeComponent();
        }

        public VU.Colours.ColorSet Colors
        {
            get => _Colors;
            set
            {
                _Colors = value;
                Invalidate();
            }
        }

        public int ItemPadding
        {
            get => padding;
            set
            {
                padding = value;
                Invalidate();
            }
        }

        public int CellWidth
        {
            get => cellWidth;
            // Unlike ItemPadding, this doesn't repaint, so the new size shows at the next paint.
            set => cellWidth = value;
        }

        public int CellHeight
        {
            get => cellHeight;
            set => cellHeight = value;
        }

        public int ActiveIndex
        {
            get => activeIndex;
            set
            {
                activeIndex = value;
                Invalidate();
            }
        }

        #region internal

        private int GetCols()
        {
            // Example: width 200, padding 10 and cell width 32 give (200-10)/42 = 4 columns. There
            // is always at least one column, so index math never divides by zero.
            return Math.Max(1, (Width - padding) / (cellWidth + padding));
        }

        private Rectangle CellRect(int index)
        {
            int cols = GetCols();
            int row = index / cols;
            int col = index % cols;
            return new Rectangle(padding + col * (cellWidth + padding), padding + row * (cellHeight + padding), cellWidth, cellHeight);
        }

        /// <summary>
        /// With precise set, points in the padding gaps return -1. The index is not checked against
        /// the colour count, so callers must range-check it.
        /// </summary>
        private int HitIndex(Point pt, bool precise = true)
        {
            if (precise)
            {
                if (pt.X < padding || pt.Y < padding) return -1;
            }

            int col = (pt.X - padding) / (cellWidth + padding);
            if (precise && col >= GetCols()) return -1;
            int p = (pt.X - padding) % (cellWidth + padding);
            if (precise && p > cellWidth) return -1;
            int row = (pt.Y - padding) / (cellHeight + padding);
            p = (pt.Y - padding) % (cellHeight + padding);
            if (precise && p > cellHeight) return -1;
            // Example with 4 columns: point (60, 60) gives column 50/42 = 1, remainder 8 inside
            // the cell, row 1, so the index is 1 + 1×4 = 5.
            return col + row * GetCols();
        }

        #endregion

        protected override void OnPaint(PaintEventArgs e)
        {
            if (_Colors != null && _Colors.Count > 0)
                for (int i = 0; i < _Colors.Count; i++)
                {
                    Rectangle rect = CellRect(i);
                    using (SolidBrush brush = new SolidBrush(_Colors[i]))
                        e.Graphics.FillRectangle(brush, rect);
                    using (Pen pen = new Pen(Color.Black))
                        e.Graphics.DrawRectangle(pen, rect);
                    if (activeIndex == i)
                        using (Pen thick = new Pen(Color.Black, 4))
                            e.Graphics.DrawRectangle(thick, rect);
                }
        }


        private void ctlMouseMove(object sender, MouseEventArgs e)
        {

            // Only a left-button move that isn't already inside a drag can start one.
            if (e.Button != MouseButtons.None && !dragging && e.Button == MouseButtons.Left)
            {
                if (Math.Abs(e.Location.X - dragPoint.X) > 5 || Math.Abs(e.Location.Y - dragPoint.Y) > 5)
                {
                    if (!dragPoint.IsEmpty)
                    {
                        dragging = true;
                        dragPoint = new Point();
                        // Blocks until the drop finishes; because dragging is true during the
                        // call, DropColour can see that the drop came from this control.
                        DoDragDrop(dragColor, DragDropEffects.Copy | DragDropEffects.Scroll);
                        dragging = false;
                    }
                }
            }
        }

        private void ctlMouseDown(object sender, MouseEventArgs e)
        {
            int d = HitIndex(e.Location, true);
            // Setting this repaints, and a press in a gap clears the highlight with -1.
            ActiveIndex = d;
            dragPoint = new Point();
            if (_Colors != null && d >= 0 && d < _Colors.Count)
            {
                dragColor = _Colors[d];
                dragPoint = e.Location;
                dragIndex = d;
                dragging = false;
            }
        }

        #region Drop

        private void InitializeComponent()
        {
            SuspendLayout();
            //
            // ucColourList
            //
            AllowDrop = true;
            DragDrop += ucColourList_DragDrop;
            DragOver += ucColourList_DragOver;
            MouseDown += ctlMouseDown;
            MouseMove += ctlMouseMove;
            ResumeLayout(false);
        }

        private void ucColourList_DragOver(object sender, DragEventArgs e)
        {
            if (VU.Colours.ColorSet.HasColour(e.Data))
                e.Effect = DragDropEffects.Copy | DragDropEffects.Move;
        }


        private void ucColourList_DragDrop(object sender, DragEventArgs e)
        {
            if (VU.Colours.ColorSet.HasColour(e.Data))
            {
                DropColour(e, VU.Colours.ColorSet.GetColour(e.Data));
            }
        }

        private void DropColour(DragEventArgs e, Color col)
        {
            if (_Colors == null) return;
            // A drop in a gap or padding counts for the cell it follows. An index past the end is
            // clamped to Count, which appends.
            int index = HitIndex(PointToClient(new Point(e.X, e.Y)), false);

            index = Math.Max(0, index);
            index = Math.Min(index, _Colors.Count);

            if (dragging)
            {
                // Example: dragging index 1 onto index 4 lowers the target to 3, because removing
                // index 1 shifts the later colours down by one.
                if (dragIndex < index) index--;
                _Colors.RemoveAt(dragIndex);
            }

            _Colors.Insert(index, col);
            Invalidate();
        }

        #endregion
        /// <summary>
        /// Explicit interface implementation that forwards to the control's own repaint.
        /// </summary>
        void IucColour.Invalidate() => Invalidate();
    }
}
