// Stand-in for DevExpress printing/drawing members that the printing renderer (043 XtraPrintingRenderer) and the print designer's
// report controls (047) call: the pen style names over the GDI+ ones the pen stand-in holds, transform order overloads, and
// GdiGraphics, the printing target over a GDI+ Graphics. Own code written from the callers.
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.Drawing;

namespace DevExpress.Drawing
{
    public static partial class DXDashStyle { public const DashStyle Solid = DashStyle.Solid, Dash = DashStyle.Dash, Dot = DashStyle.Dot, DashDot = DashStyle.DashDot, DashDotDot = DashStyle.DashDotDot, Custom = DashStyle.Custom; }
    public static partial class DXLineCap { public const LineCap Flat = LineCap.Flat, Square = LineCap.Square, Round = LineCap.Round; }
    public static partial class DXLineJoin { public const LineJoin Miter = LineJoin.Miter, Bevel = LineJoin.Bevel, Round = LineJoin.Round; }
    public enum DXMatrixOrder { Prepend, Append }
}

namespace DevExpress.XtraPrinting
{
    public partial interface IGraphics
    {
        void TranslateTransform(float dx, float dy, DXMatrixOrder order);
        void RotateTransform(float angle, DXMatrixOrder order);
    }

    /// <summary>A printed page drawn on a GDI+ Graphics; its page unit is the printing system graph's (the Graphics is set up to match by the caller).</summary>
    public partial class GdiGraphics : IGraphics, DevExpress.Drawing.Internal.IDXGraphicsBase
    {
        public GdiGraphics(Graphics graphics, PrintingSystemBase ps) { Graphics = graphics; PrintingSystem = ps; }
        public Graphics Graphics { get; }
        public PrintingSystemBase PrintingSystem { get; }
        public RectangleF ClipBounds => Graphics.ClipBounds;
        public DXGraphicsUnit PageUnit => PrintingSystem.Graph.PageUnit;
        public float Dpi => Graphics.DpiX;
        public Font Font { get; set; } = System.Windows.Forms.Control.DefaultFont;
        public BrickStringFormat StringFormat { get; set; } = new BrickStringFormat();
        public void SetClip(RectangleF r, DXClipCombineMode mode) => Graphics.SetClip(r, (CombineMode)mode);
        static Pen P(DXPen p) => new Pen(p.Color, p.Width) { DashStyle = p.DashStyle, StartCap = p.StartCap, EndCap = p.EndCap, LineJoin = p.LineJoin };
        /// <summary>
        /// Any brush other than a solid one is painted as a flat colour in this stub: a hatch brush
        /// gives only its foreground colour and any other kind gives gray, unlike DevExpress, which
        /// draws the hatch or gradient itself.
        /// </summary>
        static Brush B(DXBrush b) => b is DXSolidBrush s ? new SolidBrush(s.Color) : b is DXHatchBrush h ? new SolidBrush(h.ForegroundColor) : (Brush)new SolidBrush(Color.Gray);
        static Font F(DXFont f) => new Font(f.Name, f.Size, (FontStyle)f.Style);
        public void DrawLines(DXPen pen, PointF[] points) { using (var p = P(pen)) Graphics.DrawLines(p, points); }
        public void DrawPath(DXPen pen, DXGraphicsPath path) { using (var p = P(pen)) Graphics.DrawPath(p, path.Path); }
        public void DrawRectangle(DXPen pen, RectangleF r) { using (var p = P(pen)) Graphics.DrawRectangle(p, r.X, r.Y, r.Width, r.Height); }
        public void FillEllipse(DXBrush brush, RectangleF r) { using (var b = B(brush)) Graphics.FillEllipse(b, r); }
        public void FillPath(DXBrush brush, DXGraphicsPath path) { using (var b = B(brush)) Graphics.FillPath(b, path.Path); }
        public void FillRectangle(DXBrush brush, RectangleF r) { using (var b = B(brush)) Graphics.FillRectangle(b, r); }
        public void FillRectangle(DXBrush brush, float x, float y, float w, float h) => FillRectangle(brush, new RectangleF(x, y, w, h));
        public void ResetTransform() => Graphics.ResetTransform();
        public object Save() => Graphics.Save();
        public void Restore(object state) => Graphics.Restore((GraphicsState)state);
        public void RotateTransform(float angle) => Graphics.RotateTransform(angle);
        public void RotateTransform(float angle, DXMatrixOrder order) => Graphics.RotateTransform(angle, (MatrixOrder)order);
        public void ScaleTransform(float sx, float sy) => Graphics.ScaleTransform(sx, sy);
        public void TranslateTransform(float dx, float dy) => Graphics.TranslateTransform(dx, dy);
        public void TranslateTransform(float dx, float dy, DXMatrixOrder order) => Graphics.TranslateTransform(dx, dy, (MatrixOrder)order);
        public void DrawString(string s, Color fore, RectangleF r, BorderSide sides) { using (var b = new SolidBrush(fore)) Graphics.DrawString(s, Font, b, r); }
        /// <summary>
        /// The DXStringFormat argument is ignored in this stub, so alignment, wrapping and trimming
        /// fall back to GDI+ defaults, unlike DevExpress, which applies the format.
        /// </summary>
        public void DrawString(string s, DXFont font, DXBrush brush, RectangleF r, DXStringFormat format) { using (var f = F(font)) using (var b = B(brush)) Graphics.DrawString(s, f, b, r); }
        public void DrawString(string s, DXFont font, DXBrush brush, PointF p, DXStringFormat format) { using (var f = F(font)) using (var b = B(brush)) Graphics.DrawString(s, f, b, p); }
        public void DrawLine(DXPen pen, float x1, float y1, float x2, float y2) { using (var p = P(pen)) Graphics.DrawLine(p, x1, y1, x2, y2); }
        public void DrawLine(DXPen pen, PointF a, PointF b) => DrawLine(pen, a.X, a.Y, b.X, b.Y);
        public void DrawLine(PointF a, PointF b, Color c, float width) { using (var p = new Pen(c, width)) Graphics.DrawLine(p, a, b); }
        /// <summary>
        /// Only the back colour is filled in this stub; the sides and border arguments are ignored,
        /// so no border is drawn, unlike DevExpress.
        /// </summary>
        public void DrawRect(RectangleF r, BorderSide sides, Color back, Color border) { using (var b = new SolidBrush(back)) Graphics.FillRectangle(b, r); }
        public void DrawImage(Image image, RectangleF r) => Graphics.DrawImage(image, r);
        public SizeF MeasureString(string s) => Graphics.MeasureString(s ?? "", Font);
    }
}
