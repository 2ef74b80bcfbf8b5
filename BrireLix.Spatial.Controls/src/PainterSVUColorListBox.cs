/*
 * Draws each list item with the standard painter, then overlays its color swatch in the item's
 * ColorRect.
 */
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.ViewInfo;
using System.Drawing;

namespace BrireLix.Spatial.Controls
{
    public class PainterSVUColorListBox : BaseListBoxPainter
    {
        public PainterSVUColorListBox() { }
        protected override void DrawItemCore(ControlGraphicsInfoArgs info, BaseListBoxViewInfo.ItemInfo itemInfo, ListBoxDrawItemEventArgs e)
        {
            var item = (SVUColorListBoxViewInfo.ColorItemInfo)(itemInfo);
            var vi = (info.ViewInfo) as SVUColorListBoxViewInfo;
            base.DrawItemCore(info, itemInfo, e);

            // The item color is converted through its ARGB value into a System.Drawing brush. The
            // swatch is filled after the base draw so it stays visible, then outlined in the
            // window-text system color.
            info.Cache.FillRectangle(info.Cache.GetSolidBrush(Color.FromArgb(item.Color.ToArgb())), item.ColorRect);
            info.Cache.DrawRectangle(info.Cache.GetPen(vi.GetSystemColor(SystemColors.WindowText)), item.ColorRect);
		}
    }
}
