using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using DevExpress.XtraPrinting;

namespace BrireLix.Spatial.ViewRenderer
{
    public partial class GDIRenderer
    {
        /// <summary>
        /// The kinds the printing renderer draws and this one has no handler of its own for: surfaces (TinZ and the solids and
        /// boxes drawn as TINs) by their facets, dynamic geometry as the geometry it generates, and arcs, ellipses, texts, grids,
        /// blocks and images through the printing renderer's own handlers, drawn on this Graphics through GdiGraphics.
        /// </summary>
        private void AddPrintingRendererKinds()
        {
            Handlers.Add(typeof(TinZ), a => RenderTriangulatedSurface((TinZ)a));
            Handlers.Add(typeof(DynamicGeometry), a => Draw(((DynamicGeometry)a).GeneratedGeometry));
            var print = new XtraPrintingRenderer(_properties);
            foreach (KeyValuePair<Type, RenderHandler> h in print.Handlers)
                if (!typeof(TinZ).IsAssignableFrom(h.Key) && !Handlers.ContainsKey(h.Key))
                    Handlers.Add(h.Key, a =>
                    {
                        print.Graphics = new GdiGraphics(_graphics, null);
                        print.RenderAttributes = _ra;
                        print.FillMode = FillMode;
                        print.Transparency = Transparency;
                        print.DrapeSet = DrapeSet;
                        h.Value(a);
                    });
        }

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
