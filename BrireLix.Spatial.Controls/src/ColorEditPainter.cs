/*
 * Paints a DevExpress button-edit style editor that shows a color: a filled, outlined swatch next
 * to the buttons, and the color's display text in its own rectangle. All layout comes from
 * SVUColorEditViewInfo, which supplies the swatch and text rectangles, the color, and whether the
 * color is centered. The painter only reads these values and never changes them.
 */
using System.Drawing;
using DevExpress.Utils.Drawing;
using DevExpress.XtraEditors.Drawing;
using DevExpress.XtraEditors.ViewInfo;

namespace BrireLix.Spatial.Controls
{
    public class ColorEditPainter : ButtonEditPainter
    {
        /// <summary>
        /// Initializes a new instance of the ColorEditPainter class.
        /// </summary>
        public ColorEditPainter() { }

        /// <summary>
        /// The base pass runs first. When the view info reports a centered color, the content area
        /// is then refilled with the back brush, covering whatever the base drew there. The direct
        /// cast requires info.ViewInfo to be an SVUColorEditViewInfo.
        /// </summary>
        protected override void DrawTextBoxArea(ControlGraphicsInfoArgs info)
        {
            base.DrawTextBoxArea(info);

            if ((((SVUColorEditViewInfo)info.ViewInfo).IsColorCentered()))
            {
                var viewInfo = info.ViewInfo as TextEditViewInfo;
                var brush = viewInfo.PaintAppearance.GetBackBrush(info.Cache, viewInfo.Bounds);
                info.Paint.FillRectangle(info.Graphics, brush, viewInfo.ContentRect);
            }


        }
        /// <summary>
        /// Replaces the base text drawing entirely, so text appears only through DrawColorText.
        /// </summary>
        protected override void DrawText(ControlGraphicsInfoArgs info)
        {
            this.DrawColorText(info);
        }

        protected override void DrawButtons(ControlGraphicsInfoArgs info)
        {
            // The swatch is painted before the base buttons, so any button that overlaps
            // ColorBoxRect is drawn on top of it.
            this.DrawColorBox(info);
            base.DrawButtons(info);
        }

        protected virtual void DrawColorBox(ControlGraphicsInfoArgs info)
        {
            var viewInfo = info.ViewInfo as SVUColorEditViewInfo;
            if (viewInfo.ColorBoxRect.IsEmpty)
            {
                return;
            }

            // The fill color is rebuilt from its ARGB value. The outline uses the system
            // window-text color as the view info maps it.
            info.Paint.FillRectangle(info.Graphics, info.Cache.GetSolidBrush(Color.FromArgb(viewInfo.Color.ToArgb())), viewInfo.ColorBoxRect);
            info.Paint.DrawRectangle(info.Graphics, info.Cache.GetPen(viewInfo.GetSystemColor(SystemColors.WindowText)), viewInfo.ColorBoxRect);
        }

        protected virtual void DrawColorText(ControlGraphicsInfoArgs info)
        {
            var viewInfo = info.ViewInfo as SVUColorEditViewInfo;
            if (viewInfo.ColorTextRect.IsEmpty)
            {
                return;
            }

            DrawString(info, viewInfo.ColorTextRect, viewInfo.DisplayText, viewInfo.PaintAppearance);
        }
    }
}
