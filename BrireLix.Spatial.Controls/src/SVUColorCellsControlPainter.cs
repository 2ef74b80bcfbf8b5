/*
 * Paints the colour grid: the background first, then for each of cellsCount indexes the fill
 * colour taken from the view info, a pressed-style border and, on the selected cell only, a focus
 * rectangle.
 */
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Drawing;
using DevExpress.Utils;
using DevExpress.Utils.Drawing;

namespace BrireLix.Spatial.Controls
{
    public class SVUColorCellsControlPainter : BaseControlPainter {
        int cellsCount;

        public SVUColorCellsControlPainter(int cellsCount) {
            this.cellsCount = cellsCount;
        }
        protected override void DrawContent(ControlGraphicsInfoArgs info) {
            SVUColorCellsControlViewInfo vi = info.ViewInfo as SVUColorCellsControlViewInfo;
            vi.PaintAppearance.DrawBackground(info.Cache, vi.ClientRect);
            for(int i = 0; i < cellsCount; i++) {
                Rectangle cellRect = vi.GetCellRect(i);
                using(SolidBrush cellBrush = new SolidBrush(System.Drawing.Color.FromArgb(vi.GetCellColor(i).ToArgb()))) info.Graphics.FillRectangle(cellBrush, cellRect);
                vi.CellBorderPainter.DrawObject(new BorderObjectInfoArgs(info.Cache, cellRect, null, ObjectState.Pressed));
                // Inflated by 2 pixels so the focus outline sits in the 3 pixel gap around the
                // cell rather than over its colour.
                if(i == vi.SelectedCellIndex) ControlPaint.DrawFocusRectangle(info.Graphics, Rectangle.Inflate(cellRect, 2, 2));
            }
        }
    }
}
