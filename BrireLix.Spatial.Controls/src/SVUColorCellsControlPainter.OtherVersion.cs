/*
 * Paints a fixed number of color cells: each index gets its rectangle filled with the cell's color
 * and a pressed-state border, and the selected index also gets a focus rectangle.
 */
using DevExpress.XtraEditors.Drawing;
using DevExpress.Utils.Drawing;
using System.Drawing;
using System.Windows.Forms;

namespace BrireLix.Spatial.Controls
{
    public class SVUColorCellsControlPainter : BaseControlPainter
    {
        /// <summary>
        /// Set once in the constructor; the view info must supply rectangles and colors for every
        /// index below it.
        /// </summary>
        int fCellsCount;

        public SVUColorCellsControlPainter(int cellsCount)
        {
            fCellsCount = cellsCount;
        }

        protected override void DrawContent(ControlGraphicsInfoArgs info)
        {
            SVUColorCellsControlViewInfo vi = info.ViewInfo as SVUColorCellsControlViewInfo;
            vi.PaintAppearance.DrawBackground(info.Cache, vi.ClientRect);
            for (int i = 0; i < fCellsCount; i++)
            {
                Rectangle cellRect = vi.GetCellRect(i);
                using (SolidBrush cellBrush = new SolidBrush(Color.FromArgb(vi.GetCellColor(i).ToArgb())))
                    info.Graphics.FillRectangle(cellBrush, cellRect);
                vi.CellBorderPainter.DrawObject(new DevExpress.Utils.Drawing.BorderObjectInfoArgs(
                    info.Cache, cellRect, null, ObjectState.Pressed));
                if (i == vi.SelectedCellIndex)
                    ControlPaint.DrawFocusRectangle(info.Graphics, Rectangle.Inflate(cellRect, 2, 2));
            }
        }

    }
}
