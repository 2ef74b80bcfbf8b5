/*
 * Shows a ColorSet as rows of equal swatches that wrap to the control width, and outlines the
 * active swatch in bold. Colours can be dragged out, dropped in or reordered. SwatchPosition turns
 * an index into a cell rectangle, and SwatchIndex turns a point back into an index, both using the
 * same padding and cell-size arithmetic. A left press on a swatch stores it as the pending drag
 * item, and a move of more than 5 pixels starts DoDragDrop. _dragging stays true for the whole
 * drag call, so SwatchDropped can tell a drop on this control from a drop that came from
 * elsewhere.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using BrireLix.Spatial.VU.Colours;

namespace BrireLix.Spatial.Controls
{
   public class ucColourList : Control, IucColour
   {
      /// <summary>
      /// _padding is both the margin before the first cell and the gap between neighbouring cells.
      /// </summary>
      private int _padding = 10;
      private ColorSet _colors;
      private Color _dragItem;
      private int _dragIndex;
      private bool _dragging;
      /// <summary>
      /// Point.Empty here means no press is pending that could start a drag.
      /// </summary>
      private Point _dragPosition;
      private int _cellWidth = 32;
      private int _cellHeight = 32;
      private int _activeIndex = -1;

      public ucColourList()
      {
         DoubleBuffered = true;

         InitializeComponent();
      }

      public ColorSet Colors
      {
         get => _colors;
         set
         {
            _colors = value;
            Invalidate();
         }
      }

      public int ItemPadding
      {
         get => _padding;
         set
         {
            _padding = value;
            Invalidate();
         }
      }

      public int CellWidth
      {
         get => _cellWidth;
         // Changing the cell size does not repaint, so the new size appears only at the next
         // paint.
         set => _cellWidth = value;
      }

      public int CellHeight
      {
         get => _cellHeight;
         set => _cellHeight = value;
      }

      public int ActiveIndex
      {
         get => _activeIndex;
         set
         {
            _activeIndex = value;
            Invalidate();
         }
      }

      /// <summary>
      /// Gets the number of colours that can fit on a row
      /// </summary>
      private int ItemsRow()
      {
         // Example: width 200, padding 10 and cell width 32 give (200 - 10) / 42 = 4 per row.
         // Math.Max keeps the count at 1 or more, so the division and modulo in the callers never
         // see zero.
         return Math.Max(1, (Width - _padding) / (_cellWidth + _padding));
      }

      /// <summary>
      /// Gets the position of a swatch in the control, given its index
      /// </summary>
      private Rectangle SwatchPosition(int index)
      {
         int per = ItemsRow();

         int row = index / per;
         int col = index % per;

         return new Rectangle(_padding + col * (_cellWidth + _padding), _padding + row * (_cellHeight + _padding), _cellWidth, _cellHeight);
      }

      /// <summary>
      /// Gets the index of the colour at a given point
      /// </summary>
      private int SwatchIndex(Point point, bool strict)
      {
         // Strict mode returns -1 for points in the margins or the gaps. Neither mode checks the
         // result against the colour count, so callers must range-check it.
         if (strict)
         {
            if (point.X < _padding || point.Y < _padding) { return -1; }
         }

         int col = (point.X - _padding) / (_cellWidth + _padding);
         int off = (point.X - _padding) % (_cellWidth + _padding);

         if (strict && col >= ItemsRow()) { return -1; }

         if (strict && off > _cellWidth) { return -1; }

         int row = (point.Y - _padding) / (_cellHeight + _padding);
         off = (point.Y - _padding) % (_cellHeight + _padding);

         if (strict && off > _cellHeight) { return -1; }

         // Example with 4 per row: point (60, 60) gives column 50 / 42 = 1 with remainder 8 and
         // row 1, so the index is 1 + 1 × 4 = 5.
         return col + row * ItemsRow();
      }

      protected override void OnPaint(PaintEventArgs e)
      {
         if (_colors is not null && _colors.Count > 0)
         {
            for (int i = 0; i < _colors.Count; i++)
            {
               Rectangle rect = SwatchPosition(i);

               using SolidBrush brush = new SolidBrush(_colors[i]);
               using Pen pen = new Pen(Color.Black);
               e.Graphics.FillRectangle(brush, rect);
               e.Graphics.DrawRectangle(pen, rect);

               if (_activeIndex == i)
               {
                  using Pen activePen = new Pen(Color.Black, 4F);
                  e.Graphics.DrawRectangle(activePen, rect);
               }
            }
         }
      }

      private void ColourList_MouseMove(object sender, MouseEventArgs e)
      {
         // Check if dragging
         if (e.Button != MouseButtons.None && !_dragging)
         {
            if (e.Button == MouseButtons.Left)
            {
               if (Math.Abs(e.Location.X - _dragPosition.X) > 5 || Math.Abs(e.Location.Y - _dragPosition.Y) > 5)
               {
                  if (!_dragPosition.IsEmpty)
                  {
                     _dragging = true;
                     // Clearing the position stops the same press from starting a second drag
                     // after this one returns.
                     _dragPosition = Point.Empty;
                     // DoDragDrop does not return until the drop ends, so _dragging is still true
                     // while SwatchDropped runs for a drop on this control.
                     DoDragDrop(_dragItem, DragDropEffects.Copy | DragDropEffects.Scroll);
                     _dragging = false;
                  }
               }
            }
         }
      }

      private void ColourList_MouseDown(object sender, MouseEventArgs e)
      {
         int iIndex = SwatchIndex(e.Location, true);

         // Setting the property repaints, and a press in a gap sets -1, which clears the
         // highlight.
         ActiveIndex = iIndex;

         if (_colors is not null && iIndex >= 0 && iIndex < _colors.Count)
         {
            _dragItem = _colors[iIndex];
            _dragPosition = e.Location;
            _dragIndex = iIndex;
            _dragging = false;
         }
         else
         {
            _dragPosition = Point.Empty;
         }
      }

      private void InitializeComponent()
      {
         SuspendLayout();
         // 
         // ucColourList
         // 
         AllowDrop = true;
         DragDrop += new DragEventHandler(ColourList_DragDrop);
         DragOver += new DragEventHandler(ColourList_DragOver);
         MouseDown += new MouseEventHandler(ColourList_MouseDown);
         MouseMove += new MouseEventHandler(ColourList_MouseMove);
         ResumeLayout(false);
      }

      private void ColourList_DragOver(object sender, DragEventArgs e)
      {
         if (ColorSet.HasColour(e.Data))
         {
            e.Effect = DragDropEffects.Copy | DragDropEffects.Move;
         }
      }

      private void ColourList_DragDrop(object sender, DragEventArgs e)
      {
         if (ColorSet.HasColour(e.Data))
         {
            SwatchDropped(e, ColorSet.GetColour(e.Data));
         }
      }

      private void SwatchDropped(DragEventArgs e, Color c)
      {
         if (_colors is null) { return; }

         // The non-strict lookup maps a drop in a gap to the cell before it. The clamps below turn
         // an index past the end into Count, which appends.
         int index = SwatchIndex(PointToClient(new Point(e.X, e.Y)), false);

         index = Math.Max(0, index);
         index = Math.Min(index, _colors.Count);

         if (_dragging)
         {
            // Example: moving index 1 onto index 4 inserts at 3, because removing index 1 shifts
            // the later colours down by one.
            if (_dragIndex < index) { index--; }

            _colors.RemoveAt(_dragIndex);
         }

         _colors.Insert(index, c);

         Invalidate();
      }

      void IucColour.Invalidate()
      {
         Invalidate();
      }
   }
}
