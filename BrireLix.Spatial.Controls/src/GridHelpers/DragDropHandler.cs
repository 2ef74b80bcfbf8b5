/*
 * Lets the user reorder rows of a DevExpress GridView by dragging them with the left mouse button,
 * and reports each drop to a callback supplied by the caller. The constructor hooks the view's
 * mouse events and the grid control's drag events. A plain left press on a data row records its
 * hit info, and moving the pointer beyond the system drag rectangle starts DoDragDrop with that
 * hit info as the payload. DragOver allows Move only over a different data row, DragDrop passes
 * the source and target row handles to MoveRow, and Remove or Dispose detaches all four handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base.ViewInfo;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraGrid.Views.Grid.ViewInfo;

namespace BrireLix.Spatial.Controls.GridHelpers
{
    public class DragDropHandler : IDisposable
    {
        /// <summary>
        /// Hit info of the row under the last qualifying press, or null when no drag may start;
        /// OnMouseDown sets it and it is cleared once a drag begins.
        /// </summary>
        private GridHitInfo downHitInfo;

        /// <summary>
        /// Receives the source row handle and then the target row handle on each drop; while it is
        /// null, drops do nothing.
        /// </summary>
        private Action<int, int> moveRow;

        private GridView view;

        public DragDropHandler(GridView gv, Action<int, int> moveRow = null)
        {
            view = gv;
            this.moveRow = moveRow;
            gv.GridControl.AllowDrop = true;
            gv.MouseDown += OnMouseDown;
            gv.MouseMove += OnMouseMove;
            gv.GridControl.DragOver += OnDragOver;
            gv.GridControl.DragDrop += OnDragDrop;
        }

        public Action<int, int> MoveRow
        {
            get { return moveRow; }
            set { moveRow = value; }
        }

        /// <summary>
        /// Clearing the view makes a second call do nothing; the MoveRow callback is kept.
        /// </summary>
        public void Remove()
        {
            if (view != null)
            {
                view.MouseDown -= OnMouseDown;
                view.MouseMove -= OnMouseMove;
                view.GridControl.DragOver -= OnDragOver;
                view.GridControl.DragDrop -= OnDragDrop;
                view = null;
            }
        }

        private void OnMouseDown(object e, MouseEventArgs g)
        {
            GridView gridView = e as GridView;

            downHitInfo = null;
            GridHitInfo inf = gridView.CalcHitInfo(new Point(g.X, g.Y));

            // Holding any modifier key leaves downHitInfo null, so a click made with a modifier
            // never starts a drag.
            if (Control.ModifierKeys != Keys.None)
            {
                return;
            }

            // The new-item row is excluded so it can never be a drag source.
            if (g.Button == MouseButtons.Left && inf.InRow && inf.RowHandle != GridControl.NewItemRowHandle)
                downHitInfo = inf;
        }

        private void OnMouseMove(object e, MouseEventArgs g)
        {
            GridView gridView = e as GridView;

            if (g.Button == MouseButtons.Left && downHitInfo != null)
            {
                Size dragSize = SystemInformation.DragSize;
                // A rectangle of SystemInformation.DragSize centred on the press point: a 4x4 size
                // around (100,50) spans x 98..101 and y 48..51, and the drag starts only once the
                // pointer leaves it.
                Rectangle dragRect = new Rectangle(new Point(downHitInfo.HitPoint.X - dragSize.Width / 2,
                    downHitInfo.HitPoint.Y - dragSize.Height / 2), dragSize);

                if (!dragRect.Contains(new Point(g.X, g.Y)))
                {
                    // DoDragDrop blocks until the drag ends, and clearing afterwards stops the
                    // same press from starting a second drag.
                    gridView.GridControl.DoDragDrop(downHitInfo, DragDropEffects.All);
                    downHitInfo = null;
                }
            }
        }

        private void OnDragOver(object e, DragEventArgs g)
        {
            if (g.Data.GetDataPresent(typeof(GridHitInfo)))
            {
                GridHitInfo info = g.Data.GetData(typeof(GridHitInfo)) as GridHitInfo;
                if (info == null)
                    return;

                GridControl grid = e as GridControl;
                // Drag event coordinates are in screen space, so PointToClient converts them
                // before the hit test.
                GridHitInfo hitInfo = (grid.MainView as GridView).CalcHitInfo(grid.PointToClient(new Point(g.X, g.Y)));
                // Over the source row itself, the new-item row or any area outside a row, the
                // effect is None and the cursor shows that no drop is possible.
                if (hitInfo.InRow && hitInfo.RowHandle != info.RowHandle &&
                    hitInfo.RowHandle != GridControl.NewItemRowHandle)
                    g.Effect = DragDropEffects.Move;
                else
                    g.Effect = DragDropEffects.None;
            }
        }

        private void OnDragDrop(object e, DragEventArgs g)
        {
            GridControl grid = e as GridControl;
            GridView view = grid.MainView as GridView;
            GridHitInfo info = g.Data.GetData(typeof(GridHitInfo)) as GridHitInfo;
            GridHitInfo dropInfo = view.CalcHitInfo(grid.PointToClient(new Point(g.X, g.Y)));

            int fromRowHandle = info.RowHandle;
            int toRowHandle = dropInfo.RowHandle;
            // Both handles are passed as they are, and the callback decides how the rows are
            // reordered.
            moveRow?.Invoke(fromRowHandle, toRowHandle);
        }

        public void Dispose()
        {
            Remove();
        }
    }
}
