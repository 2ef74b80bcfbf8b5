using System.Drawing;
using System.Drawing.Drawing2D;

namespace BrireLix.Spatial.ViewRenderer
{
    public partial class GDIRenderer
    {
        /// <summary>Fills each facet of the surface with the current colour (the printing renderer rasterises surfaces through this).</summary>
        public void RenderTriangulatedSurface(TinZ tin)
        {
            if (!tin.Visible) return;
            using (var brush = new SolidBrush(GetColour()))
            {
                foreach (var f in tin.Facets)
                {
                    PointF[] pts = { _properties.WorldCoordsToScreenF(f.Vertex1.Position), _properties.WorldCoordsToScreenF(f.Vertex2.Position), _properties.WorldCoordsToScreenF(f.Vertex3.Position) };
                    if (FillMode == FillMode.WireFrame)
                        using (Pen pen = GetPen()) _graphics.DrawPolygon(pen, pts);
                    else
                        _graphics.FillPolygon(brush, pts);
                }
            }
        }
    }

    /// <summary>
    /// Stand-in for the OpenGL renderer, whose native bindings (Windows opengl32) are not built here: it draws through GDI+,
    /// so printing with RendererType.OpenGL still gives the picture.
    /// </summary>
    public class OGLRenderer : GDIRenderer
    {
        public OGLRenderer(RenderProperties rp, Graphics g, Color backColour) : base(rp, g, backColour) { }
    }
}
