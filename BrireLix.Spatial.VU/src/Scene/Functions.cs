/*
 * Static helpers for the scene viewer: hover text for a data row, the colour of an image item, a
 * least-squares line through points, rendering the scene to a bitmap or a print surface, bounds of
 * layers and zooming to them, and choosing a layer theme by scale. The render and print methods
 * overwrite fields of the shared RenderProps (UPIX, UPIY, ClipRectangle, drawing origin), run a
 * SceneDrawer with a chosen renderer, then put back the saved resolution and, when printing, the
 * origin and clip. Every zoom entry point builds a BoundingBox through the GetBounds overloads.
 * Zoom turns a pixel size into world metres, and the private ZoomFit then sets ViewScale, the view
 * centre and the depth on RenderProps.
 */
using DevExpress.Drawing.Internal;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraPrinting;
using BrireLix.Spatial.Geometries;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.Extensions;
using BrireLix.Spatial.VU.Scene;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Color = System.Drawing.Color;
using System.Text;
using Graphics = System.Drawing.Graphics;
using Image = System.Drawing.Image;

namespace BrireLix.Spatial.VU.Scene
{
    public class Functions
    {
        #region Private static helper methods

        /// <summary>
        /// Grows the step dx tenfold until both spans, lMax-lMin and uMax-uMin, hold at most 30
        /// steps, snapping each min down and each max up to a multiple of the new step. For
        /// example, lMin=3, lMax=480, dx=1 gives 477 steps, so dx=10 with range 0..480 (48 steps),
        /// then dx=100 with range 0..500 (5 steps), and the loop stops. If the spans already fit,
        /// nothing changes and no snapping happens. dx must be positive for the loop to end.
        /// </summary>
        public static void GetDecimalRange(ref double lMin, ref double lMax, ref double uMin, ref double uMax, ref double dx)
        {
            while (((lMax - lMin) / dx > 30) || ((uMax - uMin) / dx > 30))
            {
                dx = 10 * dx;

                lMin = Math.Floor(lMin / dx) * dx;
                lMax = Math.Ceiling(lMax / dx) * dx;
                uMin = Math.Floor(uMin / dx) * dx;
                uMax = Math.Ceiling(uMax / dx) * dx;
            }
         
        }

       

        #endregion

        #region Interactive display of information on hover 

        /// <summary>
        /// Builds one line of text: the layer's description when the table belongs to a layer, then
        /// "column:value" pairs joined by " || ". A null row gives an empty string, and a null cell
        /// prints as "null".
        /// </summary>
        public static string GetDataRowText(DataRow dr)
        {
            if (dr == null)
                return string.Empty;
            DataTable dt = dr.Table;
            StringBuilder text = new StringBuilder();
            if (Layer.FromObject(dt) != null)
                text.Append(Layer.FromObject(dt).Description);
            //Has all columns except for the layer's geometry
            for (int i = 0; i < dt.Columns.Count; i++)
            {
                // Binary and geometry columns are skipped because their text would be meaningless
                // in a tooltip.
                if (dt.Columns[i].DataType != typeof(byte[]) && dt.Columns[i].DataType != typeof(Geometry))
                {

                    string val = dr.IsNull(i) ? "null" : dr[i].ToString();
                    // A 25-character value becomes its first 17 characters plus "...", so no value
                    // shown is longer than 20 characters.
                    if (val.Length > 20)
                        val = val.Substring(0, 17) + "...";
                    if (text.Length > 0)
                        text.Append(" || ");
                    text.Append(dt.Columns[i].ColumnName);
                    text.Append(":");
                    text.Append(val);

                }
                // The check runs after every column, skipped ones included, so the result can pass
                // 50 characters by up to one whole pair.
                if (text.Length > 50)//Default display shows 50 chars
                {
                    break;
                }
            }
            return text.ToString();
        }

        #endregion

        #region HighlightColor

        /// <summary>
        /// The image's own colour wins. Only when it is empty does the geometry state decide:
        /// highlighted uses the layer's selected colour, then the geometry's current render
        /// attributes, then the layer's default colour.
        /// </summary>
        public static void SetImageItemColour(Layer layer, Geometry geo, ImageItem it)
        {
            if (it.Image.Color.IsEmpty)
            {
                //Overriden value for the layer
                if (geo.Highlighted)
                    it.Color = layer.SelectedColour.Color();
                else if (geo.CurrentRenderAttributes != null)
                    it.Color = geo.CurrentRenderAttributes.Colour.Color();
                else
                    it.Color = layer.DefaultColour.Color();
            }
            else
                it.Color = it.Image.Color;
        }

        #endregion

        /// <summary>
        /// Fits a least-squares line in one pass of sums. pos is the centroid, and dir is (var x,
        /// cov xy), the direction of the regression of y on x, scaled to unit length. For
        /// (0,0),(1,1),(2,2) the means are 1 and 1, and the mean of x² and of xy is 5/3 each, so
        /// dir=(2/3,2/3), which normalises to (0.707,0.707).
        /// </summary>
        public static void LineThrough(IEnumerable<PointF> pts, out PointF pos, out PointF dir)
        {
            int i = 0;  /* Number of observations */
            float sumx = 0, sumy = 0, sumx2 = 0, xysum = 0;

            foreach (PointF pt in pts)
            {
                sumx += pt.X;
                sumy += pt.Y;
                sumx2 += pt.X * pt.X;
                xysum += pt.X * pt.Y;
                i++;
            }
            // No points: both outputs are zero vectors.
            if (i == 0)
            {
                pos = new PointF();
                dir = new PointF();
                return;
            }

            //Mean for x and y
            float sx = sumx / i;
            float sy = sumy / i;

            float smx = sumx2 / i;
            float smxy = xysum / i;

            pos = new PointF(sx, sy);
            // dir is left unscaled when its length is at most 1e-9. A single point gives var = cov
            // = 0 exactly, so dir stays (0,0).
            dir = new PointF(smx - sx * sx, smxy - sx * sy);

            float mag = dir.X * dir.X + dir.Y * dir.Y;
            mag = (float)Math.Sqrt(mag);
            if (mag > 1e-9)
            {
                dir.X /= mag;
                dir.Y /= mag;
            }
        }


        /// <summary>
        /// Fits the same kind of line as LineThrough, but only to the vertices around the middle of
        /// the polyline, so the result follows the local direction there. The input is copied to a
        /// list because it is walked several times.
        /// </summary>
        public static void LineThroughWidth(IEnumerable<PointF> pts, float width, out PointF pos, out PointF dir)
        {
            //Width is is the distance of the line throug, will go half this width forwards and backwards
            List<PointF> line = new List<PointF>(pts);
            // pt is scratch storage reused for each segment end in the loops below.
            PointF pt;

            int i = 0;  /* Number of observations */
            float sumx = 0, sumy = 0, sumx2 = 0, xysum = 0;

            float len = 0;
            // First pass: the total polyline length, as the sum of the segment lengths.
            for (int j = 0; j < line.Count - 1; j++)
            {
                pt = line[j + 1];
                float X = pt.X;
                pt = line[j];
                float _X = X - pt.X;
                pt = line[j + 1];
                float Y = pt.Y;
                pt = line[j];
                float _Y = Y - pt.Y;
                len += (float)Math.Sqrt(_X * _X + _Y * _Y);
            }

            int si = 0;
            int ei = line.Count - 1;

            // If width exceeds the total length this becomes negative, and the start search below
            // then stops at segment 0.
            len = (len - width) / 2; //Because we want to go out half the length each way
            float d = 0;
            // si becomes the first segment at which the running length passes the halfway offset.
            // For five vertices at x=0..4 with unit segments and width 2, len=1, and si=1 because
            // segment 1 brings the running length to 2, which is more than 1.
            for (int j = 0; j < line.Count - 1; j++)
            {
                pt = line[j + 1];
                float X = pt.X;
                pt = line[j];
                float _X = X - pt.X;
                pt = line[j + 1];
                float Y = pt.Y;
                pt = line[j];
                float _Y = Y - pt.Y;
                var seglen = (float)Math.Sqrt(_X * _X + _Y * _Y);
                if ((d + seglen) > len)
                {
                    si = j;
                    break;
                }
                d += seglen;
            }
            d = 0;
            // The width is measured from segment si+1 onward, and ei is the end vertex of the
            // segment that passes it. In the example no segment passes 2, so ei keeps its default
            // of 4 and vertices 1..4 are fitted.
            for (int j = si + 1; j < line.Count - 1; j++)
            {
                pt = line[j + 1];
                float X = pt.X;
                pt = line[j];
                float _X = X - pt.X;
                pt = line[j + 1];
                float Y = pt.Y;
                pt = line[j];
                float _Y = Y - pt.Y;
                var seglen = (float)Math.Sqrt(_X * _X + _Y * _Y);
                if ((d + seglen) > width)
                {
                    ei = j + 1;
                    break;
                }
                d += seglen;
            }
            // The clamps keep 0 <= si < ei < Count whenever there are at least two vertices. One
            // vertex gives si=ei=0, and an empty list gives no points and zero outputs.
            if (ei >= line.Count)
                ei = line.Count - 1;
            if (si >= ei)
                si = ei - 1;
            if (si < 0)
                si = 0;


            // From here the fit matches LineThrough, but it uses only vertices si..ei inclusive.
            for (int j = si; j <= ei; j++)
            {
                var p = line[j];
                sumx += p.X;
                sumy += p.Y;
                sumx2 += p.X * p.X;
                xysum += p.X * p.Y;
                i++;
            }
            if (i == 0)
            {
                pos = new PointF();
                dir = new PointF();
                return;
            }

            //Mean for x and y
            float sx = sumx / i;
            float sy = sumy / i;

            float smx = sumx2 / i;
            float smxy = xysum / i;

            pos = new PointF(sx, sy);
            dir = new PointF(smx - sx * sx, smxy - sx * sy);

            float mag = dir.X * dir.X + dir.Y * dir.Y;
            mag = (float)Math.Sqrt(mag);
            if (mag > 1e-10)
            {
                dir.X /= mag;
                dir.Y /= mag;
            }
        }

        #region OverlayColor - for highlighting a drawing

        /// <summary>
        /// Rebuilds source with its alpha multiplied by 1-factor and truncated to an integer,
        /// passing source as the base colour. For example, alpha 200 with factor 0.25 gives 150,
        /// and factor 1 gives 0.
        /// </summary>
        private static void OverlayColor(ref SVUColor source, double factor)
        {
            double fb = 1.0 - factor;
            source = SVUColor.FromArgb((int)(source.A * fb), source);
        }

        #endregion

        #region Get parts of the world

        #region Image2D

        /// <summary>
        /// Renders the scene into a bitmap, then georeferences it from the view centre and axes so
        /// ImageExtensions.LoadImage can place it in world coordinates with the given format and
        /// srid.
        /// </summary>
        public static Image2D Get2DTile(string format, int widthPixels, int heightPixels, float dpiX, float dpiY,
            int srid, SceneSettings scenesettings, RendererType rendererType)
        {
            System.Drawing.Image im = GetPicture(widthPixels, heightPixels, dpiX, dpiY, scenesettings, rendererType);
            // Pixels divided by dpi gives inches; times 2.54 gives centimetres; divided by 100
            // gives metres; scaling by ViewScale and ScaleInputFactor gives world units. For
            // example, 1000 px at 100 dpi is 0.254 m, and with ViewScale 1000 and factor 1 that is
            // 254 units across.
            double ux = widthPixels / dpiX * 2.54 / 100 * scenesettings.RenderProps.ViewScale *
                        scenesettings.RenderProps.View.ScaleInputFactor;
            double uy = heightPixels / dpiY * 2.54 / 100 * scenesettings.RenderProps.ViewScale *
                        scenesettings.RenderProps.View.ScaleInputFactor;
            //Get the 3 reference points for input metres
            SPoint3D upperLeft = scenesettings.RenderProps.View.Center - scenesettings.RenderProps.Axes.X * (ux / 2) -
                                 scenesettings.RenderProps.Axes.Y * (uy / 2);
            // Passes the corner point and the full X and Y edge vectors of the tile, each passed
            // through Project().
            return ImageExtensions.LoadImage(format, upperLeft.Project(), (scenesettings.RenderProps.Axes.X * ux).Project(),
                (scenesettings.RenderProps.Axes.Y * uy).Project(), im, srid);
        }
        /// <summary>
        /// Renders the scene with GDI+ into a new 24bpp bitmap of the requested pixel size and
        /// resolution. The caller owns the returned image.
        /// </summary>
        public static Image GetPicture(int widthPixels, int heightPixels, float dpiX, float dpiY, SceneSettings scene,
            RendererType rendererType)
        {

            Bitmap bm = new Bitmap(widthPixels, heightPixels, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
            bm.SetResolution(dpiX, dpiY);
            if (scene.BackColor == Color.Transparent)
                bm.MakeTransparent();
            Image im = bm;
            //Need to save properties affected
            bool render = false;
            // UPIX/UPIY are saved here and restored in finally. ClipRectangle is cleared and not
            // restored.
            double tdpix = scene.RenderProps.UPIX;
            double tdpiy = scene.RenderProps.UPIY;
            Graphics g = Graphics.FromImage(im);
            g.CompositingQuality = CompositingQuality.HighQuality;
            g.SmoothingMode = SmoothingMode.AntiAlias;
            g.InterpolationMode = InterpolationMode.HighQualityBicubic;
            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.SingleBitPerPixelGridFit;

            // Setting units per inch to the bitmap's dpi makes physical sizes in the scene map
            // onto this bitmap's pixels.
            scene.RenderProps.UPIX = dpiX;
            scene.RenderProps.UPIY = dpiY;
            scene.RenderProps.ClipRectangle = Rectangle.Empty;
            try
            {
                //Use the GDI renderer
                IViewRenderer renderer = new GDIRenderer(scene.RenderProps, g, scene.BackColor);
                // render turns true only once the GDIRenderer is built, so the ReleaseHdc and
                // RotateFlip branches in finally run only when that constructor throws.
                render = true;
                SceneDrawer rend = new SceneDrawer();
                rend.Render(widthPixels, heightPixels, scene, renderer, false);
            }
            finally
            {
                scene.RenderProps.UPIX = tdpix;
                scene.RenderProps.UPIY = tdpiy;
                if (!render)
                    g.ReleaseHdc();
                g.Dispose();
                if (!render)
                    im.RotateFlip(RotateFlipType.Rotate180FlipX);
            }
            return im;
        }

        #endregion

        #region Printing with DevExpress and MS renderers

        /// <summary>
        /// Units per inch of the DevExpress page unit: Document 300, Inch 1, Millimeter 25.4, Point
        /// 72, Pixel the device dpi. Any other unit throws. The same value serves both axes.
        /// </summary>
        public static double GetUPI(IGraphics g)
        {

            switch (g.PrintingSystem.Graph.PageUnit)
            {
                case DevExpress.Drawing.DXGraphicsUnit.Document:
                    return 300;
                case DevExpress.Drawing.DXGraphicsUnit.Inch:
                    return 1;
                case DevExpress.Drawing.DXGraphicsUnit.Millimeter:
                    return 25.4; //1 inch = 25.4mm
                case DevExpress.Drawing.DXGraphicsUnit.Pixel:
                    return g.Dpi;
                case DevExpress.Drawing.DXGraphicsUnit.Point:
                    return 72;
                default:
                    throw new SpatialVUException("PrintingProvider not supported");
            }
        }

        /// <summary>
        /// Horizontal units per inch for the GDI+ page unit, using DpiX for Pixel. Units such as
        /// Display and World throw.
        /// </summary>
        public static double GetUPIX(Graphics g)
        {
            switch (g.PageUnit)
            {
                case GraphicsUnit.Document:
                    return 300;
                case GraphicsUnit.Inch:
                    return 1;
                case GraphicsUnit.Millimeter:
                    return 25.4; //1 inch = 25.4mm
                case GraphicsUnit.Pixel:
                    return g.DpiX;
                case GraphicsUnit.Point:
                    return 72;
                default:
                    throw new SpatialVUException("Graphics units not supported for printing");
            }
        }

        /// <summary>
        /// Vertical counterpart of GetUPIX, using DpiY for Pixel.
        /// </summary>
        public static double GetUPIY(Graphics g)
        {
            switch (g.PageUnit)
            {
                case GraphicsUnit.Document:
                    return 300;
                case GraphicsUnit.Inch:
                    return 1;
                case GraphicsUnit.Millimeter:
                    return 25.4; //1 inch = 25.4mm
                case GraphicsUnit.Pixel:
                    return g.DpiY;
                case GraphicsUnit.Point:
                    return 72;
                default:
                    throw new SpatialVUException("Graphics units not supported for printing");
            }
        }

        /// <summary>
        /// Prints the scene into printArea on a GDI+ Graphics with the OpenGL or GDI+ renderer. An
        /// unsupported renderer type throws before any setting is changed, and printArea is
        /// returned unchanged.
        /// </summary>
        public static Rectangle PrintScene(Graphics g, Rectangle printArea, RendererType rendType, SceneSettings sceneSettings)
        {
            if (rendType == RendererType.Both)
                throw new SpatialVUException("Need to select a renderer in the print drawing function");
            IViewRenderer ren;
            if (rendType == RendererType.OpenGL)
                ren = new OGLRenderer(sceneSettings.RenderProps, g, sceneSettings.RenderProps.Control.BackColor);
            else if (rendType == RendererType.GDIPlus)
                ren = new GDIRenderer(sceneSettings.RenderProps, g, sceneSettings.RenderProps.Control.BackColor);
            else
                throw new SpatialVUException("Unsupported renderer for printing");

            //When printing need to save these temporarily so the resolution changes need to be before setting the clip
            double tdpix = sceneSettings.RenderProps.UPIX;
            double tdpiy = sceneSettings.RenderProps.UPIY;
            // The resolution is switched to the printer's units per inch before the clip is set,
            // as the comment above requires.
            sceneSettings.RenderProps.UPIX = GetUPIX(g);
            sceneSettings.RenderProps.UPIY = GetUPIY(g);
            sceneSettings.RenderProps.ClipRectangle = Rectangle.Empty;

            // The previous clip is saved only as its bounding rectangle and is restored as that
            // rectangle.
            System.Drawing.RectangleF rectangleF = g.ClipBounds;
            g.SetClip(printArea);

            int similarilyX = sceneSettings.RenderProps.DrawingOriginX;
            int similarilyTopY = sceneSettings.RenderProps.DrawingOriginY;
            // The drawing origin moves to the top-left of printArea, so the scene is drawn inside
            // that rectangle and not at the page origin.
            sceneSettings.RenderProps.DrawingOriginX = printArea.Left;
            sceneSettings.RenderProps.DrawingOriginY = printArea.Top;

            SceneDrawer rend = new SceneDrawer();
            rend.Render(printArea.Width, printArea.Height, sceneSettings, ren, false);

            // Print dynamics fire after the scene, so they draw on top and inside the printArea
            // clip.
            sceneSettings.Engine.FireDrawPrintDynamics(sceneSettings, g);

            g.SetClip(rectangleF);

            sceneSettings.RenderProps.DrawingOriginX = similarilyX;
            sceneSettings.RenderProps.DrawingOriginY = similarilyTopY;
            sceneSettings.RenderProps.UPIX = tdpix;
            sceneSettings.RenderProps.UPIY = tdpiy;
            ren.Dispose();

            return printArea;
        }

        /// <summary>
        /// DevExpress printing variant. XtraPrintingRenderer receives printArea directly, and one
        /// units-per-inch value from GetUPI is used for both axes.
        /// </summary>
        public static Rectangle PrintScene(IGraphics g, Rectangle printArea, SceneSettings sceneSettings)
        {
            IViewRenderer ren = new XtraPrintingRenderer(sceneSettings.RenderProps, g, printArea, sceneSettings.RenderProps.Control.BackColor);

            //When printing need to save these temporarily so the resolution changes need to be before setting the clip
            double tdpix = sceneSettings.RenderProps.UPIX;
            double tdpiy = sceneSettings.RenderProps.UPIY;
            sceneSettings.RenderProps.UPIX = GetUPI(g);
            sceneSettings.RenderProps.UPIY = GetUPI(g);
            sceneSettings.RenderProps.ClipRectangle = Rectangle.Empty;

            int similarilyX = sceneSettings.RenderProps.DrawingOriginX;
            int similarilyTopY = sceneSettings.RenderProps.DrawingOriginY;
            sceneSettings.RenderProps.DrawingOriginX = printArea.Left;
            sceneSettings.RenderProps.DrawingOriginY = printArea.Top;
            // g must also implement IDXGraphicsBase for the clip calls; otherwise the cast throws.
            IDXGraphicsBase dxGraphics = (IDXGraphicsBase)g;
            RectangleF rectangleF = dxGraphics.ClipBounds;
            dxGraphics.SetClip(printArea, DevExpress.Drawing.DXClipCombineMode.Replace);

            SceneDrawer rend = new SceneDrawer();
            // The finally restores the clip, origin and resolution even when rendering or the
            // dynamics handlers throw.
            try
            {
                rend.Render(printArea.Width, printArea.Height, sceneSettings, ren, false);
                sceneSettings.Engine.FireDrawDXDynamics(sceneSettings, g);

            }
            finally
            {
                dxGraphics.SetClip(rectangleF, DevExpress.Drawing.DXClipCombineMode.Replace);
                sceneSettings.RenderProps.DrawingOriginX = similarilyX;
                sceneSettings.RenderProps.DrawingOriginY = similarilyTopY;
                sceneSettings.RenderProps.UPIX = tdpix;
                sceneSettings.RenderProps.UPIY = tdpiy;
            }
            ren.Dispose();

            return printArea;
        }

        #endregion

        #endregion

        #region Zoom/ Fit


        /// <summary>
        /// Union of the bounds of the item's visible geometries. With none, the result is an
        /// empty-flagged box, while BoundingBox.Null is returned only for a null layer.
        /// </summary>
        public static BoundingBox GetBounds(LayerThemeItem item)
        {
            BoundingBox bound = new BoundingBox();//We will reserve true null for when no geometries at all, so no scene at all as well
            bound.Empty = true;
            foreach (Geometry geo in item.Geometries)
            {
                if (!geo.Visible) continue;
                bound.UnionWithBox(geo.Bounds());
            }
            return bound;
        }

        /// <summary>
        /// With includeDescendents true this gives the same result as
        /// GetBoundsIncludingDescendents.
        /// </summary>
        public static BoundingBox GetBounds(Layer layer, bool includeDescendents)
        {
            BoundingBox box = GetBounds(layer);
            if (includeDescendents)
            {
                foreach (Layer child in layer.Children.ItemsPlusDescendents)
                {
                    box.UnionWithBox(GetBounds(child));
                }
            }
            return box;
        }

        /// <summary>
        /// Bounds of one layer, without children. A null layer gives BoundingBox.Null, and a hidden
        /// layer or one without data gives an empty box.
        /// </summary>
        public static BoundingBox GetBounds(Layer layer)
        {
            if (layer == null) return BoundingBox.Null;

            BoundingBox bound;

            // Dynamically loaded layers with stored bounds skip the geometry scan. This path
            // ignores Display and visibility and applies the input transform, then the coordinate
            // transformation.
            if (layer.DynamicLoad && !layer.StaticBounds.Empty)//Quicker none the less to get bounds from the DB
            {
                bound = layer.StaticBounds;
                if (layer.InputTransform.Count > 0)
                    bound = (layer.InputTransform.Result).Apply(bound);
                // InitTransformation runs before CoordinateTransformation is read.
                layer.InitTransformation();
                if (layer.CoordinateTransformation != null)
                    layer.CoordinateTransformation.Transform(ref bound);
                return bound;
            }
            bound = new BoundingBox();
            bound.Empty = true;
            if (layer.Display)
            {
                if (layer.Data == null || !layer.EffectiveVisibility)
                    return bound;
                // Only geometries whose Visible is true widen the box.
                foreach (Geometry geo in layer.AllGeometries)
                {
                    if (!geo.Visible) continue;
                    bound.UnionWithBox(geo.Bounds());
                }

            }
            return bound;
        }


        public static BoundingBox GetBoundsIncludingDescendents(Layer layer)
        {
            BoundingBox box = GetBounds(layer);
            foreach (Layer child in layer.Children.ItemsPlusDescendents)
            {
                box.UnionWithBox(GetBounds(child));
            }
            return box;
        }

        /// <summary>
        /// Walks every layer in the set, nested ones included, and skips layers whose own Visible
        /// is false. Each layer's bounds cover that layer alone, so no layer is counted twice.
        /// </summary>
        public static BoundingBox GetBounds(LayerSet Layers)
        {
            BoundingBox box = new BoundingBox();
            box.Empty = true;
            foreach (Layer layer in Layers.ItemsPlusDescendents)
            {
                if (!layer.Visible) continue;
                box.UnionWithBox(GetBounds(layer));
            }
            return box;
        }

        /// <summary>
        /// width and height are in pixels and go through Zoom. The overload below takes sizes
        /// already in world units.
        /// </summary>
        public static void ZoomFit(SceneSettings sceneData, int width, int height)
        {
            Zoom(GetBounds(sceneData.Engine.LayerSet), sceneData, width, height);
        }

        public static void ZoomFit(double worldWidth, double worldHeight, SceneSettings sceneData)
        {
            ZoomFit(GetBounds(sceneData.Engine.LayerSet), worldWidth, worldHeight, sceneData);
        }

        public static void ZoomFit(Layer layer, SceneSettings sceneData, int width, int height)
        {
            Zoom(GetBounds(layer, true), sceneData, width, height);
        }

        /// <summary>
        /// Unions each layer with its descendants. Shared descendants do no harm because a union is
        /// unchanged by repeats.
        /// </summary>
        public static void ZoomFit(IEnumerable<Layer> layers, SceneSettings sceneData, int width, int height)
        {
            BoundingBox box = new BoundingBox();
            box.Empty = true;
            foreach (Layer layer in layers)
            {
                box.UnionWithBox(GetBounds(layer, true));
            }

            Zoom(box, sceneData, width, height);
        }

        public static void ZoomFit(LayerThemeItem item, SceneSettings sceneData, int width, int height)
        {
            Zoom(GetBounds(item), sceneData, width, height);
        }

        public static void ZoomFitIncludingDescendents(Layer layer, SceneSettings sceneData, int width, int height)
        {
            Zoom(GetBoundsIncludingDescendents(layer), sceneData, width, height);
        }

        /// <summary>
        /// Fits bounds into a window of width × height world units by setting ViewScale, moving the
        /// view centre and possibly deepening the view. An empty box changes nothing.
        /// </summary>
        private static void ZoomFit(BoundingBox bounds, double width, double height, SceneSettings data, bool setDepth = true)
        {
            if (bounds.Empty)
                return;

            SPoint3D pt = (bounds.Upper + bounds.Lower) / 2;

            double my = 0;
            double mx = 0;
            //Find the maximum X,Y
            for (int i = 0; i < 8; i++)
            {
                double my1 = Math.Abs(
                    (bounds.Vertex(i) - pt).Dot(data.RenderProps.Axes.Y));
                if (my1 > my)
                    my = my1;
                double mx1 = Math.Abs(
                    (bounds.Vertex(i) - pt).Dot(data.RenderProps.Axes.X));
                if (mx1 > mx)
                    mx = mx1;
            }

            my *= 2;
            mx *= 2;

            double dx = mx;
            double dy = my;
            double worldWidth = width;
            double worldHeight = height;

            // Scale per axis is box extent over window extent. A 400×100 box in a 0.5×0.25 window
            // gives sx=800 and sy=400.
            double sx = dx / worldWidth;
            double sy = dy / worldHeight;

            // emptybounds means the box has no extent across the screen axes, such as a single
            // point. A zero ratio is replaced by 1 so it cannot decide the scale.
            bool emptybounds = sx == 0 && sy == 0;
            if (sx == 0)
                sx = 1;
            if (sy == 0)
                sy = 1;

            double m = sx;
            if (sy > sx)
                m = sy;
            // The larger ratio is used with a 10% margin, so 800 becomes 880/ScaleInputFactor. For
            // a point the scale is only ever reduced, to 1.1/ScaleInputFactor, when the current
            // ViewScale exceeds 1/ScaleInputFactor.
            if (!emptybounds || data.RenderProps.ViewScale > m / data.RenderProps.View.ScaleInputFactor)
                data.RenderProps.ViewScale = (m * 1.1) / data.RenderProps.View.ScaleInputFactor; //Magnify the view a bit

            double maxZ = (bounds.Vertex(0) - pt).Dot(data.RenderProps.Axes.Z);
            for (int i = 1; i < 8; i++)
            {
                double mz = (bounds.Vertex(i) - pt).Dot(data.RenderProps.Axes.Z);
                if (mz > maxZ)
                    maxZ = mz;
            }

            // The centre steps back along -Z by the farthest corner distance along Z, so the whole
            // box lies in front of the view.
            pt -= data.RenderProps.Axes.Z * Math.Abs(maxZ);

            data.RenderProps.View.Center = pt;
            // Depth only grows: it becomes the largest of 2|maxZ|, 1 and the current depth.
            if (setDepth)
                data.RenderProps.View.Depth = Math.Max(2 * Math.Abs(maxZ), Math.Max(1, data.RenderProps.View.Depth));
        }



        /// <summary>
        /// Zooms to the rows of dt whose row number, read from column rowNoColIndex, falls in any
        /// inclusive pair of rowRanges. rowRanges must hold an even number of entries. With
        /// highlight true, all highlights in the layer set are cleared first, the matching
        /// geometries are marked, and the change event fires.
        /// </summary>
        public static void ZoomSelected(List<int> rowRanges, DataTable dt, int rowNoColIndex, LayerSet layers, SceneSettings sceneData, int width, int height,
            bool highlight = false)
        {
            BoundingBox box = new BoundingBox();
            box.Empty = true;
            if (highlight)
            {
                foreach (Layer layer in layers.ItemsPlusDescendents)
                {
                    foreach (Geometry g in layer.AllGeometries)
                    {
                        g.Highlighted = false;
                    }
                }
            }

            Layer layer1 = Layer.FromObject(dt);
            // Rows are considered only when the table belongs to a displayed layer.
            if ((layer1 != null) && (layer1.Display))
            {
                foreach (DataRow dr in dt.Rows)
                {
                    int rowNo = Convert.ToInt32(dr[rowNoColIndex]);
                    for (int j = 0; j < rowRanges.Count;
                        j += 2) //From and to range pairs
                    {
                        if (rowRanges[j] <= rowNo && rowRanges[j + 1] >= rowNo)
                        {
                            var g = dr.GetGeometry();
                            // Each break leaves the range loop after the first matching pair. A
                            // row without geometry adds nothing.
                            if (g == null)
                                break;
                            box.UnionWithBox(g.Bounds());
                            if (!highlight)
                                break;
                            g.Highlighted = true;
                            break;
                        }
                    }
                }
            }

            if (highlight)
                layers.Engine.FireHighlightedChanged();
            // If nothing matched, the box stays empty and Zoom leaves the view unchanged, even
            // though highlights may already have been cleared.
            Zoom(box, sceneData, width, height);
        }

        /// <summary>
        /// Converts the pixel window into world metres using the current UPIX/UPIY, so call it
        /// after any resolution change. An empty box is ignored.
        /// </summary>
        public static void Zoom(BoundingBox bounds, SceneSettings sceneData, int width, int height, bool setDepth = true)
        {
            if (bounds.Empty)
                return;

            double worldWidth, worldHeight;
            RenderPropertyFunctions.GetWorldExtentsMetres(width, height, sceneData.RenderProps.UPIX, sceneData.RenderProps.UPIY,
                out worldWidth, out worldHeight);
            ZoomFit(bounds, worldWidth, worldHeight, sceneData, setDepth);
        }

        #endregion

        #region Theme

        /// <summary>
        /// Switches dynamically themed layers to the first theme whose inclusive scale range
        /// contains the current ViewScale. A layer with exactly one theme is never changed. The
        /// switch happens only when the names differ, ignoring case. If no theme matches, the
        /// current theme stays.
        /// </summary>
        public static void ChangeLayerTheme(Layer layer, SceneSettings sceneData)
        {
            if (layer.Themes.Count != 1 && layer.DynamicLoadTheme)
            {
                LayerTheme theTheme = null;
                foreach (LayerTheme theme in layer.Themes)
                {
                    if (sceneData.RenderProps.ViewScale >= theme.MinimumThemeScale &&
                        sceneData.RenderProps.ViewScale <= theme.MaximumThemeScale)
                    {
                        theTheme = theme;
                        break;
                    }
                }

                if (theTheme != null && string.Compare(layer.CurrentTheme.Name, theTheme.Name, true) != 0)
                    layer.CurrentTheme = theTheme;
            }
        }

        #endregion



        #region Scene

        /// <summary>
        /// Collects the highlighted geometries of every layer, nested ones included, that is
        /// effectively visible and allows graphic editing.
        /// </summary>
        public static IList<Geometry> GetHighlightedEditableGeometries(SceneManager manager)
        {
            List<Geometry> geos = new List<Geometry>();
            foreach (Layer layer in manager.LayerSet.ItemsPlusDescendents)
            {
                if (layer.EffectiveVisibility && layer.AllowGraphicEditing)//Layers or their parents are off
                    geos.AddRange(layer.HighlightedGeometries());
            }
            return geos;
        }

        #endregion

    }
}
