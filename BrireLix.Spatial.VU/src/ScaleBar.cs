/*
 * Draws a map scale bar in the bottom-right corner of the print area through an IViewRenderer,
 * labelled with a rounded ground distance. Draw first inverts any pen or text colour that equals
 * the scene background. It then measures the world distance covered by WidthMm on screen, rounds
 * that down to one significant digit and shortens the bar to match. The box is sized from the
 * measured label, so its width changes with the text. CopySettings copies styling only, leaving
 * the scene and print area size as they are.
 */
using System;
using System.Drawing;
using BrireLix.Spatial.ViewRenderer;

namespace BrireLix.Spatial.VU;

public class ScaleBar
{
    private Font _font = new Font("Arial", 8);
    private Pen _borderPen = new Pen(Color.Black, 2);
    private Size printAreaSize;
    private Pen _barPen = new Pen(Color.Black, 3);
    private Color _textColour = Color.Black;
    private bool visible;
    private Color _backgroundColour = Color.Transparent;
    private float _widthMm = 30;
    private Scene.SceneSettings scene;

    public ScaleBar(Scene.SceneSettings scene)
    {
        this.scene = scene;

    }
    public Font Font { get => _font; set => _font = value; }
    public Pen BorderPen { get => _borderPen; set => _borderPen = value; }
    public Size PrintAreaSize { get => printAreaSize; set => printAreaSize = value; }
    public Pen BarPen { get => _barPen; set => _barPen = value; }
    public Color TextColour { get => _textColour; set => _textColour = value; }
    public Color BackgroundColour { get => _backgroundColour; set => _backgroundColour = value; }
    public float WidthMm { get => _widthMm; set => _widthMm = value; }
    public bool Visible { get => visible; set => visible = value; }
    public Scene.SceneSettings Scene { get => scene; set => scene = value; }
    public float ScaleBarHeight(IViewRenderer vr)
    {
        // Twice the height of the widest expected label, the same offset Draw places the bar above
        // the bottom of the print area.
        return vr.MeasureString("99999 km", _font).Height * 2;
    }

    private Color negative(Color a)
    {
        // Inverts red, green and blue but keeps alpha, so opaque black becomes opaque white.
        return Color.FromArgb(a.A, 255 - a.R, 255 - a.G, 255 - a.B);

    }

    /// <summary>
    /// Changes the pens and text colour themselves, so an inverted colour stays after this call.
    /// </summary>
    private void CheckColors()
    {
        if (scene.BackColor == _barPen.Color)
        {
            _barPen.Color = negative(_barPen.Color);
        }
        if (scene.BackColor == _textColour)
        {
            _textColour = negative(_textColour);
        }
        if (scene.BackColor == _borderPen.Color)
        {
            _borderPen.Color = negative(_borderPen.Color);
        }
    }

    public void Draw(IViewRenderer vr)
    {
        CheckColors();

        var txt = "99999 km";
        var sz = vr.MeasureString(txt, _font);
        var barWidth = _widthMm / 25.4f * (float)scene.RenderProps.UPIX;
        SPoint3D pfrom, pto;
        double drawDistance;

        // This first placement only gives two screen points whose world distance is measured; the
        // drawn box is placed again below once the label width is known.
        var p1 = new PointF(scene.RenderProps.DrawingOriginX + printAreaSize.Width - barWidth - 10, scene.RenderProps.DrawingOriginY + printAreaSize.Height - sz.Height * 2);
        var p2 = new PointF(p1.X + barWidth, p1.Y);
        pfrom = scene.RenderProps.ScreenCoordsToWorld((int)p1.X, (int)p1.Y);
        pto = scene.RenderProps.ScreenCoordsToWorld((int)p2.X, (int)p2.Y);
        if (scene.Engine.ProjectionData != null)
        {
            pfrom = scene.Engine.ProjectionData.PointToCartesian(pfrom);
            pto = scene.Engine.ProjectionData.PointToCartesian(pto);
        }
        double dist = pfrom.DistanceTo(pto);

        var l = 1d;

        // Avoids Log10 of zero; with a zero distance l stays 1, drawDistance is 0 and the bar is
        // drawn 1 unit long.
        if (dist != 0)
            l = Math.Pow(10, Math.Floor(Math.Log10(dist)));
        // Example: a measured 3742 gives l = 1000, n = 3 and drawDistance = 3000, so the bar
        // becomes barWidth * 3000 / 3742, a little shorter than WidthMm.
        var n = Math.Floor(dist / l);
        drawDistance = l * n;
        var x = dist == 0 ? 1 : (float)(barWidth * drawDistance / dist);

        if (drawDistance >= 1000)
        {
            var km = drawDistance / 1000;
            // Any drawDistance of 1000 or more is a digit times a power of ten of at least 1000,
            // so the whole-number "0" format loses nothing.
            txt = km.ToString("0") + " km";
        }
        else
        {
            txt = drawDistance.ToString("0") + " m";
        }

        sz = vr.MeasureString(txt, _font);
        // The box holds the label, a 10 unit gap and the bar, with 10 units of padding at each
        // end, and ends 10 units short of the print area's right edge.
        p1 = new PointF(scene.RenderProps.DrawingOriginX + printAreaSize.Width - x - sz.Width - 30, scene.RenderProps.DrawingOriginY + printAreaSize.Height - sz.Height * 2);
        p2 = new PointF(p1.X + x + sz.Width + 20, p1.Y);
        var rct = Rectangle.Round(new RectangleF(p1, new SizeF(p2.X - p1.X, sz.Height)));
        var rct2 = rct;
        rct2.Inflate((int)BorderPen.Width * 2, (int)BorderPen.Width * 2);

        // Draw background
        using (var backgroundBrush = new SolidBrush(_backgroundColour))
            vr.FillRectangle(backgroundBrush, rct2);
        vr.DrawRectangle(_borderPen, rct2);
        vr.DrawString(txt, _font, _textColour, 0, 2, Color.Transparent, Color.Transparent, new PointF(rct.Left, rct.Top), 0, Color.Empty);
        var xx = (float)rct.Left + sz.Width + 10;
        var end = rct.Left + sz.Width + 10 + x;
        vr.DrawLine(_barPen, new PointF(xx, rct.Top + sz.Height / 2), new PointF(end, rct.Top + sz.Height / 2));
        vr.DrawLine(_barPen, new PointF(xx, rct.Top + sz.Height / 4), new PointF(xx, rct.Top + sz.Height * 3 / 4));
        vr.DrawLine(_barPen, new PointF(end, rct.Top + sz.Height / 4), new PointF(end, rct.Top + sz.Height * 3 / 4));
    }
    public void CopySettings(ScaleBar rhs)
    {
        _backgroundColour = rhs._backgroundColour;
        // Pens and font are cloned so the two scale bars share no objects that CheckColors could
        // change.
        _borderPen = rhs._borderPen.Clone() as Pen;
        _font = rhs._font.Clone() as Font;
        _textColour = rhs._textColour;
        _barPen = rhs._barPen.Clone() as Pen;
        _widthMm = rhs._widthMm;
        visible = rhs.visible;

    }
}
