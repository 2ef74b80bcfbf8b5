using System;
using System.Drawing;
using DevExpress.Drawing;

namespace BrireLix.Spatial.ViewRenderer
{
    // The half of XtraPrintingRenderer that the file leaves to another: the path-type conversion and the grid cell painters.
    public partial class XtraPrintingRenderer
    {
        /// <summary>The GDI+ path point types are the printing path's commands as they stand.</summary>
        static byte[] GetCairoPathCommands(byte[] pathTypes) => pathTypes;

        /// <summary>A cell's colour: its value in the colour variable (ARGB) when the grid has one, else the layer's colour.</summary>
        private static Color CellColour(GridRenderContext c, object val) => c.HasColourVariable ? Color.FromArgb(Convert.ToInt32(val)) : c.Renderer.GetColour();

        private sealed partial class GridPointContext
        {
            /// <summary>A square of Size pixels centred on the cell.</summary>
            public void ProcessPoint(object val, GridZ.LocationCell loc)
            {
                System.Drawing.Point p = Context.Renderer._properties.WorldCoordsToScreen(loc.Location);
                Context.Renderer._graphics.FillRectangle(new DXSolidBrush(CellColour(Context, val)), new RectangleF(p.X - HalfWidth, p.Y - HalfWidth, 2 * HalfWidth, 2 * HalfWidth));
            }
        }

        private sealed partial class GridColumnContext
        {
            /// <summary>The cell's face: the parallelogram of one cell step in X and Y from the cell's point.</summary>
            public void ProcessPoint(object val, GridZ.LocationCell loc)
            {
                System.Drawing.Point p = Context.Renderer._properties.WorldCoordsToScreen(loc.Location);
                var path = new DXGraphicsPath();
                path.AddPolygon(new PointF[] { p, new PointF(p.X + OriginPoint.X, p.Y + OriginPoint.Y), new PointF(p.X + CornerPoint.X, p.Y + CornerPoint.Y), new PointF(p.X + EndPoint.X, p.Y + EndPoint.Y) });
                Context.Renderer._graphics.FillPath(new DXSolidBrush(CellColour(Context, val)), path);
            }
        }

        private sealed partial class GridRowContext
        {
            /// <summary>The network: the lines from the cell's point to its neighbours in X and Y.</summary>
            public void ProcessPoint(object val, GridZ.LocationCell loc)
            {
                System.Drawing.Point p = Context.Renderer._properties.WorldCoordsToScreen(loc.Location);
                DXPen pen = Context.Renderer.GetPen(CellColour(Context, val), 0);
                Context.Renderer._graphics.DrawLine(pen, p, new PointF(p.X + FirstCorner.X, p.Y + FirstCorner.Y));
                Context.Renderer._graphics.DrawLine(pen, p, new PointF(p.X + ThirdCorner.X, p.Y + ThirdCorner.Y));
            }
        }
    }
}
