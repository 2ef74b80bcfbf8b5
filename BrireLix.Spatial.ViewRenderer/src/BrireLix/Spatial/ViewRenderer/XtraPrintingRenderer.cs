/*
 * Draws spatial geometry onto a DevExpress printing graphics surface, and also offers annotation
 * drawing (text, images, pies, donuts) on the same surface. A caller assigns RenderAttributes,
 * calls StartDraw, then calls Draw for each geometry, and finishes with EndDraw. Draw finds a
 * handler by the exact runtime type of the geometry's base object in the Handlers map. Each
 * handler projects world coordinates to screen through RenderProperties and paints with a pen or
 * brush derived from the current attributes and Transparency; that pen and brush are cached until
 * RenderAttributes is assigned again. Triangulated surfaces and images are first painted into
 * System.Drawing bitmaps and then handed to the DevExpress surface as PNG-encoded images.
 * Annotation calls use a separate graphics reference that StartAnnotation takes and EndDraw
 * clears.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using DevExpress.Drawing;
using DevExpress.Drawing.Internal;
using DevExpress.XtraPrinting;
using Point = BrireLix.Spatial.SqlServer.Point;

namespace BrireLix.Spatial.ViewRenderer
{
    public partial class XtraPrintingRenderer : IViewRenderer, IDisposable
    {
        /// <summary>
        /// Returned and set by AmbientColour only. It is separate from _backgroundColour, which is
        /// the colour StartDraw fills with.
        /// </summary>
        private System.Drawing.Color _bgColour = System.Drawing.Color.White;
        private RenderProperties _properties = null;
        /// <summary>
        /// Graphics passed to the full constructor. StartDraw copies it into _graphics, and
        /// GetGraphic hands it out for annotations. The one-argument constructor leaves it null,
        /// and drawing then depends on the Graphics property.
        /// </summary>
        private DevExpress.XtraPrinting.IGraphics _dxp_g = null;
        /// <summary>
        /// Region that StartDraw fills with the background colour. Its width and height are also
        /// truncated into _width and _height.
        /// </summary>
        private RectangleF _rect;
        private int _width, _height;
        /// <summary>
        /// Page extent in metres, derived in the full constructor from the pixel size and the page
        /// unit's units per inch.
        /// </summary>
        private double _sizeX, _sizeY;
        private System.Drawing.Color _backgroundColour = Color.Black;
        /// <summary>
        /// Fill and outline built lazily from the current RenderAttributes by GetBrush and
        /// GetPen(). Both are reset to null whenever RenderAttributes is assigned.
        /// </summary>
        private DXBrush _brush = null;
        private DXPen _pen = null;
        /// <summary>
        /// Pen caches. One is keyed by colour and integer width, for widths other than 0 and 1. The
        /// other is keyed by colour alone, for widths 0 and 1. Each is cleared once it grows past
        /// 10000 entries.
        /// </summary>
        private Dictionary<PenKey, DXPen> _colouredPenLookup = new Dictionary<PenKey, DXPen>();
        private Dictionary<Color, DXPen> _penLookup = new Dictionary<Color, DXPen>();
        /// <summary>
        /// The three transform instances are created once and never replaced; the property setters
        /// copy values into them.
        /// </summary>
        private PerspectiveTransform _transform = new PerspectiveTransform();
        private PerspectiveTransform _viewTransform = new PerspectiveTransform();
        private PerspectiveTransform _projectTransform = new PerspectiveTransform();
        private FillMode _style = FillMode.Solid;
        private int _bias = 0;
        private DrapeSet _dsHandler;
        /// <summary>
        /// Active drawing target. Draw returns at once while it is null. StartDraw sets it from
        /// _dxp_g, and EndDraw clears it.
        /// </summary>
        private DevExpress.XtraPrinting.IGraphics _graphics = null;
        /// <summary>
        /// True while Draw is running one handler; reported by BusyDrawing.
        /// </summary>
        private bool busyDrawing = false;
        /// <summary>
        /// Set by CancelDraw and cleared by StartDraw. Draw checks it only on entry, so a handler
        /// that is already running still finishes.
        /// </summary>
        private bool cancelDraw = false;
        private RenderAttributes _ra;
        /// <summary>
        /// Maps exact runtime types to render methods. SetHandlers fills it, and Handlers exposes
        /// it so callers can add or replace entries.
        /// </summary>
        private Dictionary<Type, RenderHandler> _handlers = new Dictionary<Type, RenderHandler>();
        /// <summary>
        /// 0 is opaque and 1 is fully transparent. GetColour and RenderUsingAffine scale alpha by 1
        /// minus this value.
        /// </summary>
        private float transparency = 0f;
        /// <summary>
        /// Reused buffer for the 12-point wire path of RenderBlockZ; each call overwrites it.
        /// </summary>
        private PointF[] trPts = new PointF[12];
        /// <summary>
        /// Reused buffer for one closed block face: four corners plus the first corner repeated.
        /// </summary>
        private PointF[] trPtsBlock = new PointF[5];
        private bool _flipColoursSameAsBG;
        /// <summary>
        /// Reused buffer for the three parallelogram corners of an image: upper-left, upper-right
        /// and lower-left. Image handlers and DrawImageUnscaled overwrite it.
        /// </summary>
        private PointF[] gpTarget = new PointF[3];



        /// <summary>
        /// 
        /// </summary>
        /// <param name="rp">RenderProperties defining mapping of world to screen coordinates</param>
        public XtraPrintingRenderer(RenderProperties rp)
        {
            // Only the properties are stored and no drawing target is bound. StartDraw returns
            // early without one, so the Graphics property must be set before Draw produces output.
            _properties = rp;
            // SetHandlers uses Dictionary.Add, so it runs exactly once per instance; a second call
            // would throw on the first duplicate type.
            SetHandlers();
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="rp">RenderProperties defining mapping of world to screen coordinates</param>
        /// <param name="g">Graphics object in which to render</param>
        /// <param name="rect">Rendering region</param>
        /// <param name="backClr">Background colour</param>
        public XtraPrintingRenderer(RenderProperties rp, DevExpress.XtraPrinting.IGraphics g, RectangleF rect, Color backClr)
        {
            _properties = rp;
            _rect = rect;
            _width = (int)rect.Width;
            _height = (int)rect.Height;
            // The pixel extent divided by units per inch gives inches, times 2.54 gives
            // centimetres, and the division by 100 gives metres. Example: width 2480 in Document
            // units (300 per inch) gives 2480 / 300 = 8.27 in, 21.0 cm, 0.21. Math.Abs keeps the
            // result positive for a rectangle with negative size.
            _sizeX = Math.Abs(_width / XtraPrintingRenderer.DPIPageUnit(g) * 2.54 / 100);
            _sizeY = Math.Abs(_height / XtraPrintingRenderer.DPIPageUnitY(g) * 2.54 / 100);
            _dxp_g = g;
            _backgroundColour = backClr;

            SetHandlers();
        }

        /// <summary>
        /// Get the number of dots-per-inch for the current page
        /// </summary>
        /// <returns></returns>
        private static double DPIPageUnit(DevExpress.XtraPrinting.IGraphics a)
        {
            // Returns how many page units make one inch for the printing system's current page
            // unit. Document counts 300, Point 72, Millimeter 25.4 and Inch 1. Display and Pixel
            // use the graphics' own Dpi. Any other unit throws SpatialVUException.
            switch (a.PrintingSystem.Graph.PageUnit)
            {
                case DXGraphicsUnit.Document: return 300;
                case DXGraphicsUnit.Inch: return 1;
                case DXGraphicsUnit.Millimeter: return 25.4;
                case DXGraphicsUnit.Display:
                case DXGraphicsUnit.Pixel: return a.Dpi;
                case DXGraphicsUnit.Point: return 72;
            }

            throw new SpatialVUException("Invalid PageUnit");
        }

        /// <summary>
        /// Get the number of dots-per-inch for the current page
        /// </summary>
        /// <returns></returns>
        private static double DPIPageUnitY(DevExpress.XtraPrinting.IGraphics a)
        {
            // Same mapping as DPIPageUnit, used for the vertical extent.
            switch (a.PrintingSystem.Graph.PageUnit)
            {
                case DXGraphicsUnit.Document: return 300;
                case DXGraphicsUnit.Inch: return 1;
                case DXGraphicsUnit.Millimeter: return 25.4;
                case DXGraphicsUnit.Display:
                case DXGraphicsUnit.Pixel: return a.Dpi;
                case DXGraphicsUnit.Point: return 72;
            }

            throw new SpatialVUException("Invalid PageUnit");
        }

        /// <summary>
        /// Convert RenderAttributes to a DX brush
        /// </summary>
        /// <returns></returns>
        private DXBrush GetBrush()
        {
            // Built once per RenderAttributes value. Without a texture it is a solid brush in the
            // current colour. With a texture it is a clamped texture brush whose image goes
            // through a PNG round trip. The texture brush does not use GetColour, so Transparency
            // and colour flipping do not affect it.
            if (_brush == null)
            {
                if (_ra.Texture == null)
                    _brush = new DXSolidBrush(GetColour());
                else
                    _brush = new DXTextureBrush(ToDXImage(_ra.Texture as Image), DXWrapMode.Clamp);
            }

            return _brush;
        }

        /// <summary>
        /// Convert RenderAttributes to a DX pen
        /// </summary>
        /// <returns></returns>
        private DXPen GetPen()
        {
            // Requests width 0, so the pen comes from the colour-only cache and is shared with
            // every other width 0 or 1 request of that colour.
            if (_pen == null)
                _pen = GetPen(GetColour(), 0);
            return _pen;
        }

        /// <summary>
        /// Convert RenderAttributes to a DX pen
        /// </summary>
        /// <returns></returns>
        private DXPen GetPen(Color c, double w)
        {
            DXPen pen;

            // Widths 0 and 1 share one pen per colour, created with the default width. Other
            // widths are keyed on colour plus the integer part of the width. So 2.2 and 2.7 map to
            // the same key and share whichever pen was created first.
            if (w == 0 || w == 1)
            {
                //
                // Caching pens based on colour only,  if the width is zero coloured pens are very inefficient
                //
                if (!_penLookup.TryGetValue(c, out pen))
                {
                    pen = new DXPen(c);
                    pen.LineJoin = DXLineJoin.Round;
                    pen.EndCap = DXLineCap.Square;
                    // Past 10000 pens the whole cache is dropped at once rather than evicting
                    // single entries. Pens already handed out keep working.
                    if (_penLookup.Count > 10000)
                        _penLookup.Clear();
                    _penLookup.Add(c, pen);
                }
            }
            else
            {
                //
                // Caching pens based on colour and width
                //
                PenKey k = new PenKey(c, (int)w);
                if (!_colouredPenLookup.TryGetValue(k, out pen))
                {
                    pen = new DXPen(c, (float)w);
                    pen.LineJoin = DXLineJoin.Round;
                    pen.EndCap = DXLineCap.Square;
                    if (_colouredPenLookup.Count > 10000)
                        _colouredPenLookup.Clear();
                    _colouredPenLookup.Add(k, pen);
                }
            }

            // Cached pens are shared between calls, and SetPenLinePattern may have made one
            // dashed. Every pen is therefore reset to solid before it is returned, and callers
            // reapply the pattern.
            pen.DashStyle = DXDashStyle.Solid;

            return pen;
        }

        private void SetPenLinePattern(DXPen p, LinePattern style, double patternScale, float spaceLength, float dashLength)
        {
            // Only the five listed patterns change DashStyle. Any other value leaves the style as
            // it was, which after GetPen is solid.
            switch (style)
            {
                case LinePattern.Solid:
                    p.DashStyle = DXDashStyle.Solid;
                    break;
                case LinePattern.Dash:
                    p.DashStyle = DXDashStyle.Dash;
                    break;
                case LinePattern.Dot:
                    p.DashStyle = DXDashStyle.Dot;
                    break;
                case LinePattern.DashDot:
                    p.DashStyle = DXDashStyle.DashDot;
                    break;
                case LinePattern.DashDotDot:
                    p.DashStyle = DXDashStyle.DashDotDot;
                    break;
            }

            // For any non-solid pattern, the given dash and gap lengths replace the named style's
            // spacing. Example: dashLength 4 and spaceLength 2 alternate a 4-unit dash with a
            // 2-unit gap.
            if (style != LinePattern.Solid)
                p.DashPattern = new float[] { dashLength, spaceLength };
        }

        private void SetHandlers()
        {
            // Keys are exact runtime types, because Draw looks up GetType() of the base object; a
            // subclass without its own entry is not matched by its parent's handler. Several solid
            // types are routed to RenderTinZ and drawn as triangulated surfaces.
            Handlers.Add(typeof(TinZ), RenderTinZ);
            Handlers.Add(typeof(Arc), RenderArc);
            Handlers.Add(typeof(ArcZ), RenderArcZ);
            Handlers.Add(typeof(LineString), RenderLineString);
            Handlers.Add(typeof(LineStringZ), RenderLineStringZ);
            Handlers.Add(typeof(MultiLineString), RenderMultiLineString);
            Handlers.Add(typeof(MultiLineStringZ), RenderMultiLineStringZ);
            Handlers.Add(typeof(Box3D), RenderBox3D);
            Handlers.Add(typeof(GeometryCollection), RenderGeometryCollection);
            Handlers.Add(typeof(Polygon), RenderPolygon);
            Handlers.Add(typeof(MultiPolygon), RenderMultiPolygon);
            Handlers.Add(typeof(MultiPoint), RenderMultiPoint);
            Handlers.Add(typeof(MultiPointZ), RenderMultiPointZ);
            Handlers.Add(typeof(Point), RenderPoint);
            Handlers.Add(typeof(PointZ), RenderPointZ);
            Handlers.Add(typeof(Tetrahedron), RenderTinZ);
            Handlers.Add(typeof(Spheroid), RenderTinZ);
            Handlers.Add(typeof(Cone), RenderTinZ);
            Handlers.Add(typeof(OpenCone), RenderTinZ);
            Handlers.Add(typeof(Cap), RenderTinZ);
            Handlers.Add(typeof(Disc), RenderTinZ);
            Handlers.Add(typeof(Wall), RenderTinZ);
            Handlers.Add(typeof(Ellipse), RenderEllipse);
            Handlers.Add(typeof(Dump), RenderTinZ);
            Handlers.Add(typeof(Image2D), RenderImage2D);
            Handlers.Add(typeof(Image3D), RenderImage3D);
            // The Geometry base type itself maps to a handler that draws nothing.
            Handlers.Add(typeof(Geometry), RenderGeometry);
            Handlers.Add(typeof(PolygonZ), RenderPolygonZ);
            Handlers.Add(typeof(MultiPolygonZ), RenderMultiPolygonZ);
            Handlers.Add(typeof(GraphicText), RenderGraphicText);
            Handlers.Add(typeof(GraphicTextZ), RenderGraphicTextZ);
            Handlers.Add(typeof(RingSurface), RenderRingSurface);
            Handlers.Add(typeof(GridZ), RenderGridZ);
            Handlers.Add(typeof(BlockZ), RenderBlockZ);
            Handlers.Add(typeof(DynamicGeometry), RenderDynamicGeometry);
        }

        void RenderDynamicGeometry(Geometry a)
        {
            // The generated geometry goes back through Draw, so it gets the same cancel check and
            // handler lookup. A null result draws nothing.
            Geometry g = ((DynamicGeometry)a).GeneratedGeometry;

            if (g != null)
                Draw(g);
        }

        /// <summary>
        /// Resize the swap buffers to the size of the parent control
        /// </summary>
        public void Resize()
        {
        }

        /// <summary>
        /// The modelling transform
        /// </summary>
        public PerspectiveTransform ModelTransform
        {
            // The getter returns the held instance. The setter copies value into it through Assign
            // instead of storing the reference.
            get { return _transform; }
            set { _transform.Assign(value); }
        }

        /// <summary>
        /// The viewing transform
        /// </summary>
        public PerspectiveTransform ViewTransform
        {
            get { return _viewTransform; }
            set { _viewTransform.Assign(value); }
        }

        /// <summary>
        /// The projection transform
        /// </summary>
        public PerspectiveTransform ProjectionTransform
        {
            get { return _projectTransform; }
            set { _projectTransform.Assign(value); }
        }

        /// <summary>
        /// The light source for the scene
        /// </summary>
        public ILightList LightList
        {
            // This renderer has no lighting, so callers receive null.
            get { return null; }
        }

        /// <summary>
        /// Get or set the ambient lighting colour
        /// </summary>
        public System.Drawing.Color AmbientColour
        {
            // Only stored here; the background fill in StartDraw uses _backgroundColour instead.
            get { return _bgColour; }
            set { _bgColour = value; }
        }

        /// <summary>
        /// The fill mode for this instance
        /// </summary>
        public FillMode FillMode
        {
            get { return _style; }
            set { _style = value; }
        }

        /// <summary>
        /// A z order value
        /// </summary>
        public int DepthBias
        {
            get { return _bias; }
            set { _bias = value; }
        }

        /// <summary>
        /// Get or set the DrapeSet for this instance
        /// </summary>
        public DrapeSet DrapeSet
        {
            // Passed on to the GDI renderer that CreateTinImage uses to draw triangulated
            // surfaces.
            get { return _dsHandler; }
            set { _dsHandler = value; }
        }

        /// <summary>
        /// Get or set the Graphics object in which we are rendering
        /// </summary>
        public DevExpress.XtraPrinting.IGraphics Graphics
        {
            // Setting this binds a target for renderers created without graphics. StartDraw
            // overwrites it when the full constructor supplied one.
            get { return _graphics; }
            set { _graphics = value; }
        }

        /// <summary>
        /// Start drawing
        /// </summary>
        /// <param name="background">Background image to draw,  if null we use the background colour</param>
        public void StartDraw(System.Drawing.Image background)
        {
            // The cancel flag is cleared before the null check, so a new frame can draw again even
            // when there are no constructor graphics.
            cancelDraw = false;

            if (_dxp_g == null)
                return;

            _graphics = _dxp_g;

            // Only a null background triggers the fill of _rect; a supplied image is not drawn
            // here.
            if (background == null)
                _graphics.FillRectangle(new DXSolidBrush(_backgroundColour), _rect);
        }

        /// <summary>
        /// Finish drawing
        /// </summary>
        public void EndDraw()
        {
            // The annotation graphics from StartAnnotation are released and dropped, so annotation
            // calls made after EndDraw have no target.
            ReleaseGraphic(_dxp_g1);
            _dxp_g1 = null;

            // Both branches leave _graphics null. Draw then does nothing until StartDraw or the
            // Graphics setter supplies a target again.
            if (_dxp_g == null)
            {
                if (_graphics != null)
                    _graphics = null;
            }
            else
                _graphics = null;
        }

        /// <summary>
        /// Is an instance of this renderer busy drawing data?
        /// </summary>
        public bool BusyDrawing
        {
            get { return busyDrawing; }
        }

        /// <summary>
        /// Clear the current scene and draw the specified geometry object
        /// </summary>
        /// <param name="g"></param>
        public void Draw(Geometry g)
        {
            // A cancelled frame or a missing target returns silently instead of throwing.
            if (cancelDraw)
                return;

            if (_graphics == null)
                return;

            try
            {
                // busyDrawing is cleared in finally, so an exception from a handler does not leave
                // the renderer reporting busy.
                busyDrawing = true;
                RenderHandler render;

                // The exact type of BaseObject() selects the handler, and the handler receives
                // that base object rather than g. An unregistered type throws SpatialVUException
                // naming the type.
                if (Handlers.TryGetValue(g.BaseObject().GetType(), out render))
                    render(g.BaseObject());
                else
                    throw new SpatialVUException("No rendering handler registered for " + g.BaseObject().GetType().ToString());
            }
            finally
            {
                busyDrawing = false;
            }
        }

        /// <summary>
        /// Stop current or next drawing operation
        /// </summary>
        public void CancelDraw()
        {
            // Takes effect at the start of the next Draw call; StartDraw clears it again.
            cancelDraw = true;
        }

        /// <summary>
        /// Is the last draw operation cancelled?
        /// </summary>
        public bool IsDrawCancelled
        {
            get { return cancelDraw; }
        }

        /// <summary>
        /// Get the rendering handlers.   These maps the geometry objects to 
        /// the methods used for rendering,   you can insert new handlers here to override
        /// standard rendering,  or supply handling for new instance types.
        /// </summary>
        public Dictionary<Type, RenderHandler> Handlers
        {
            get { return _handlers; }
        }

        /// <summary>
        /// Set the transparency factor - ranges 0 (opaque) - 1 (transparent)
        /// </summary>
        public float Transparency
        {
            get { return transparency; }
            set { transparency = value; }
        }

        /// <summary>
        /// Convert our alphargb colour into rgb and factor in any transparency setting
        /// </summary>
        private Color GetColour()
        {
            Color c;

            // At 0 the attribute colour is used unchanged. Otherwise its alpha is scaled by 1 -
            // transparency and truncated. Example: alpha 200 with transparency 0.25 gives 200 *
            // 0.75 = 150.
            if (transparency == 0)
                c = RenderAttributes.Colour.Color();
            else
            {
                double alpha = 1f - transparency;
                c = Color.FromArgb((int)(_ra.Colour.A * alpha), _ra.Colour.Color());
            }

            // With FlipColoursSameAsBG set, the colour is passed through FlipIfEqual with the back
            // colour of the control held by RenderProperties.
            return FlipColoursSameAsBG ? c.FlipIfEqual(_properties.Control.BackColor) : c;
        }

        /// <summary>
        /// Get or set the RenderAttributes 
        /// </summary>
        public RenderAttributes RenderAttributes
        {
            get { return _ra; }
            set
            {
                // Clearing _pen and _brush makes GetPen() and GetBrush() rebuild from the new
                // attributes. Changing Transparency does not clear them, so a new transparency
                // reaches the cached pen and brush only after the next assignment here.
                _ra = value;
                _pen = null;
                _brush = null;
            }
        }

        /// <summary>
        /// Render the supplied RingSurface
        /// </summary>
        /// <param name="go"></param>
        public void RenderRingSurface(Geometry go)
        {
            // A ring surface is drawn through its MultiLineStringZ form, one line string per ring.
            MultiLineStringZ m = go as MultiLineStringZ;

            if (!m.Visible)
                return;

            RenderMultiLineStringZ(m);
        }


        /// <summary>
        /// Render a GraphicText item
        /// </summary>
        /// <param name="a"></param>
        void RenderGraphicText(Geometry a)
        {
            // Text is drawn as its polygon shapes and filled with the current brush, like any
            // other multipolygon.
            GraphicText gT = a as GraphicText;

            if (!gT.Visible)
                return;

            RenderMultiPolygon(gT.Polygon);
        }

        /// <summary>
        /// Render a GraphicText item
        /// </summary>
        /// <param name="a"></param>
        void RenderGraphicTextZ(Geometry a)
        {
            GraphicTextZ gT = a as GraphicTextZ;

            if (!gT.Visible)
                return;

            RenderMultiPolygonZ(gT.Polygon);
        }

        /// <summary>
        /// Render the supplied grid
        /// </summary>
        /// <param name="a"></param>
        void RenderGridZ(Geometry a)
        {
            // The context carries the renderer and the grid to the per-point callbacks that are
            // passed to GridZ.ProcessPoints.
            GridRenderContext context = new GridRenderContext();
            context.Renderer = this;

            if (!a.Visible)
                return;

            context.Grid = a as GridZ;

            // An index of -1 means there is no colour variable. Index 0 is then passed to
            // ProcessPoints, and HasColourVariable is false.
            int cv = context.Grid.ColourVariableIndex;
            context.HasColourVariable = true;

            if (cv == -1)
            {
                cv = 0;
                context.HasColourVariable = false;
            }

            // The attribute's GridDisplay picks one of four presentations; any other value draws
            // nothing.
            if (_ra.GridDisplay == GridZ.PresentationStyles.Points)
            {
                GridPointContext points = new GridPointContext();
                points.Context = context;
                // The attribute width becomes the marker size. HalfWidth is at least 1, so width 0
                // or 1 still gives 1, and width 5 gives 2.
                points.Size = (int)_ra.Width;
                points.HalfWidth = points.Size / 2;

                if (points.HalfWidth == 0)
                    points.HalfWidth = 1;

                context.Grid.ProcessPoints(cv, points.ProcessPoint);
            }
            else if (_ra.GridDisplay == GridZ.PresentationStyles.Blocks)
            {
                GridColumnContext columns = new GridColumnContext();
                columns.Context = context;
                columns.Width = (int)_ra.Width;

                // One cell step is projected once. The world origin, origin + Vx, origin + Vx + Vy
                // and origin + Vy are turned into screen points, and the origin's screen point is
                // subtracted from the last three. The results are screen offsets of one step along
                // Vx, along Vx + Vy and along Vy. Example: origin at (100, 200) and origin + Vx at
                // (110, 198) give OriginPoint (10, -2).
                SPoint3D pt = new SPoint3D();
                System.Drawing.Point origin = _properties.WorldCoordsToScreen(pt);
                pt += context.Grid.Vx3D;
                columns.OriginPoint = _properties.WorldCoordsToScreen(pt);
                pt += context.Grid.Vy3D;
                columns.CornerPoint = _properties.WorldCoordsToScreen(pt);
                pt -= context.Grid.Vx3D;
                columns.EndPoint = _properties.WorldCoordsToScreen(pt);

                columns.OriginPoint.X -= origin.X;
                columns.OriginPoint.Y -= origin.Y;
                columns.CornerPoint.X -= origin.X;
                columns.CornerPoint.Y -= origin.Y;
                columns.EndPoint.X -= origin.X;
                columns.EndPoint.Y -= origin.Y;

                context.Grid.ProcessPoints(cv, columns.ProcessPoint);
            }
            else if (_ra.GridDisplay == GridZ.PresentationStyles.Lines)
            {
                // Same cell-step offsets as the block case, stored under the row context's names.
                GridRowContext rows = new GridRowContext();
                rows.Context = context;

                SPoint3D pt = new SPoint3D();
                System.Drawing.Point origin = _properties.WorldCoordsToScreen(pt);
                pt += context.Grid.Vx3D;
                rows.FirstCorner = _properties.WorldCoordsToScreen(pt);
                pt += context.Grid.Vy3D;
                rows.SecondCorner = _properties.WorldCoordsToScreen(pt);
                pt -= context.Grid.Vx3D;
                rows.ThirdCorner = _properties.WorldCoordsToScreen(pt);

                rows.FirstCorner.X -= origin.X;
                rows.FirstCorner.Y -= origin.Y;
                rows.SecondCorner.X -= origin.X;
                rows.SecondCorner.Y -= origin.Y;
                rows.ThirdCorner.X -= origin.X;
                rows.ThirdCorner.Y -= origin.Y;

                context.Grid.ProcessPoints(cv, rows.ProcessPoint);
            }
            else if (_ra.GridDisplay == GridZ.PresentationStyles.Image)
            {
                // The image presentation stretches the grid's image over a parallelogram through
                // RenderUsingAffine; a null image draws nothing.
                GridZ g = context.Grid;
                Image image = g.Image as Image;

                if (image != null)
                {
                    PointF[] target = new PointF[3];
                    // The points are the upper-left, upper-right and lower-left corners. The first
                    // two lie NY steps along Vy from the base point and span NX steps along Vx.
                    // The third is the base point moved half a step along Vx and back half a step
                    // along Vy.
                    target[0] = _properties.WorldCoordsToScreenF(g.BasePoint3D + g.Vy3D * (double)g.NY);
                    target[1] = _properties.WorldCoordsToScreenF(g.BasePoint3D + g.Vy3D * (double)g.NY + g.Vx3D * (double)g.NX);
                    target[2] = _properties.WorldCoordsToScreenF(g.BasePoint3D + g.Vx3D / 2d - g.Vy3D / 2d);

                    RenderUsingAffine(target, image);
                }
            }
        }

        /// <summary>
        /// Render the supplied block
        /// </summary>
        /// <param name="a"></param>
        void RenderBlockZ(Geometry a)
        {
            if (!a.Visible)
                return;

            BlockZ b = a as BlockZ;
            // A positive width draws a wire frame with a pen; zero or less fills three shaded
            // faces.
            double width = _ra.Width;

            // The Z axis of the view axes picks the block's starting corner: each size is negated
            // when the matching axis component is negative. Example: XSize 10, centre X 50 and
            // Axes.Z.X = -0.3 give x = -10, a corner X of 55, and edges running towards 45.
            SPoint3D ld = _properties.Axes.Z;

            double x, y, z;

            if (ld.X < 0)
                x = -b.XSize;
            else
                x = (double)b.XSize;

            if (ld.Y < 0)
                y = -b.YSize;
            else
                y = (double)b.YSize;

            if (ld.Z < 0)
                z = -b.ZSize;
            else
                z = (double)b.ZSize;

            SPoint3D c = b.CenterPoint;

            c.X -= x / 2; c.Y -= y / 2; c.Z -= z / 2;

            if (width > 0)
            {
                Color colour = GetColour();
                DXPen pen = GetPen(colour, width);
                SetPenLinePattern(pen, _ra.Pattern, _ra.PatternScale, _ra.LineSpaceLength, _ra.DashLength);

                // The 12 points trace one continuous polyline over nine edges. Two edges are
                // walked out and back (corner to +Y, and corner to +Z) to keep the path unbroken.
                // The three edges meeting at the corner offset by x, y and z together are not
                // drawn. The net movement is zero, so c ends back at the corner.
                int i = 0;

                c.X += x;
                trPts[i++] = _properties.WorldCoordsToScreen(c);
                c.Y += y;
                trPts[i++] = _properties.WorldCoordsToScreen(c);
                c.X -= x;
                trPts[i++] = _properties.WorldCoordsToScreen(c);
                c.Z += z;
                trPts[i++] = _properties.WorldCoordsToScreen(c);
                c.Y -= y;
                trPts[i++] = _properties.WorldCoordsToScreen(c);
                c.X += x;
                trPts[i++] = _properties.WorldCoordsToScreen(c);
                c.Z -= z;
                trPts[i++] = _properties.WorldCoordsToScreen(c);
                c.X -= x;
                trPts[i++] = _properties.WorldCoordsToScreen(c);
                c.Y += y;
                trPts[i++] = _properties.WorldCoordsToScreen(c);

                c.Y -= y;
                trPts[i++] = _properties.WorldCoordsToScreen(c);
                c.Z += z;
                trPts[i++] = _properties.WorldCoordsToScreen(c);
                c.Z -= z;
                trPts[i++] = _properties.WorldCoordsToScreen(c);

                _graphics.DrawLines(pen, trPts);
            }
            else
            {
                // Every face starts and ends at the corner c; trPtsBlock[4] repeats trPtsBlock[0]
                // to close it. c is restored after each face.
                Color colour = GetColour();

                trPtsBlock[0] = _properties.WorldCoordsToScreen(c);
                trPtsBlock[4] = trPtsBlock[0];
                double s = ld.X;
                if (s < 0)
                    s = -s;
                // Each face colour keeps the attribute alpha and multiplies R, G and B by the
                // absolute view-axis component normal to that face, capped at 255. Example: R 200
                // with |Axes.Z.X| = 0.6 gives 120. This first face lies in the Y-Z plane.
                Color faceColour1 = Color.FromArgb(colour.A, Math.Min((int)(colour.R * s), 255), Math.Min((int)(colour.G * s), 255), Math.Min((int)(colour.B * s), 255));
                c.Y += y;
                trPtsBlock[1] = _properties.WorldCoordsToScreen(c);
                c.Z += z;
                trPtsBlock[2] = _properties.WorldCoordsToScreen(c);
                c.Y -= y;
                trPtsBlock[3] = _properties.WorldCoordsToScreen(c);
                c.Z -= z;
                DXGraphicsPath p = new DXGraphicsPath();
                p.AddPolygon(trPtsBlock);
                _graphics.FillPath(new DXSolidBrush(faceColour1), p);
                s = ld.Y;
                if (s < 0)
                    s = -s;
                // X-Z face, shaded by |Axes.Z.Y|.
                Color faceColour2 = Color.FromArgb(colour.A, Math.Min((int)(colour.R * s), 255), Math.Min((int)(colour.G * s), 255), Math.Min((int)(colour.B * s), 255));
                c.X += x;
                trPtsBlock[1] = _properties.WorldCoordsToScreen(c);
                c.Z += z;
                trPtsBlock[2] = _properties.WorldCoordsToScreen(c);
                c.X -= x;
                trPtsBlock[3] = _properties.WorldCoordsToScreen(c);
                c.Z -= z;
                p = new DXGraphicsPath();
                p.AddPolygon(trPtsBlock);
                _graphics.FillPath(new DXSolidBrush(faceColour2), p);
                s = ld.Z;
                if (s < 0)
                    s = -s;
                // X-Y face, shaded by |Axes.Z.Z|.
                Color faceColour3 = Color.FromArgb(colour.A, Math.Min((int)(colour.R * s), 255), Math.Min((int)(colour.G * s), 255), Math.Min((int)(colour.B * s), 255));
                c.X += x;
                trPtsBlock[1] = _properties.WorldCoordsToScreen(c);
                c.Y += y;
                trPtsBlock[2] = _properties.WorldCoordsToScreen(c);
                c.X -= x;
                trPtsBlock[3] = _properties.WorldCoordsToScreen(c);
                c.Y -= y;
                p = new DXGraphicsPath();
                p.AddPolygon(trPtsBlock);
                _graphics.FillPath(new DXSolidBrush(faceColour3), p);
            }
        }

        /// <summary>
        /// Convert the supplied tinz into a renderable image
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        /// <param name="xdpi"></param>
        /// <param name="ydpi"></param>
        /// <param name="ra"></param>
        /// <param name="tinz"></param>
        /// <returns></returns>
        private Image CreateTinImage(int width, int height, float xdpi, float ydpi, RenderAttributes ra, TinZ tinz)
        {
            // The bitmap matches the target's clip size and DPI, so RenderTinZ can lay it over the
            // clip bounds without rescaling. MakeTransparent is applied before any drawing.
            Bitmap image = new Bitmap(width, height, PixelFormat.Format24bppRgb);
            image.SetResolution(xdpi, ydpi);
            image.MakeTransparent();

            System.Drawing.Graphics g = System.Drawing.Graphics.FromImage(image);

            try
            {
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.TextRenderingHint = TextRenderingHint.SingleBitPerPixelGridFit;

                // Surface drawing is delegated to a GDI renderer that shares the same
                // RenderProperties, attributes and DrapeSet, so triangles are projected like all
                // other geometry. The Graphics object is disposed in finally. The bitmap goes to
                // the caller, which disposes it.
                GDIRenderer r = new GDIRenderer(_properties, g, Color.Transparent);
                r.RenderAttributes = ra;
                r.DrapeSet = DrapeSet;
                r.Graphics = g;
                r.RenderTriangulatedSurface(tinz);
            }
            finally
            {
                g.Dispose();
            }

            return image;
        }

        private void RenderTinZ(Geometry a)
        {
            TinZ t = a as TinZ;

            if (!a.Visible)
                return;

            // Hidden geometry and tins without facets return before a full-clip bitmap is
            // allocated.
            if (t.Facets.Count <= 0)
                return;


            // The whole clip area is rasterised, converted to a DevExpress image by PNG encoding,
            // and drawn over ClipBounds. The using block disposes the GDI bitmap after conversion.
            // The target's single Dpi value is used for both axes.
            using (Image i = CreateTinImage((int)_graphics.ClipBounds.Width, (int)_graphics.ClipBounds.Height, _graphics.Dpi, _graphics.Dpi, _ra, t))
                _graphics.DrawImage(ToDXImage(i), _graphics.ClipBounds);

        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="a"></param>
        void RenderBox3D(Geometry a)
        {
            // Boxes go through the triangulated surface path.
            RenderTinZ(a);
        }

        /// <summary>
        /// Render the supplied arcz
        /// </summary>
        /// <param name="a"></param>
        private void RenderArcZ(Geometry a)
        {
            ArcZ arc = a as ArcZ;

            if (!a.Visible)
                return;

            /// Use LineStringZ implementation for render,  
            RenderLineStringZ(((ArcZ)arc).ToLineString());
        }

        /// <summary>
        /// Render the supplied ellipse
        /// </summary>
        /// <param name="a"></param>
        private void RenderEllipse(Geometry a)
        {
            Ellipse ellipse = a as Ellipse;

            if (!ellipse.Visible)
                return;

            //
            // Use Polygon's render for this
            RenderPolygon(ellipse.ToPolygon());
        }

        /// <summary>
        /// Draw the supplied image 2d
        /// </summary>
        /// <param name="a"></param>
        private void RenderImage2D(Geometry a)
        {
            Image2D geo = a as Image2D;

            if (!geo.Visible)
                return;

            // The corners are upper-left, upper-right and lower-left in the order a parallelogram
            // DrawImage expects: base + Vy, base + Vy + Vx, and base.
            gpTarget[0] = _properties.WorldCoordsToScreenF(geo.BasePoint + geo.Vy);
            gpTarget[1] = _properties.WorldCoordsToScreenF(geo.BasePoint + geo.Vy + geo.Vx);
            gpTarget[2] = _properties.WorldCoordsToScreenF(geo.BasePoint);

            Image image = geo.Image as Image;

            if (image != null)
                RenderUsingAffine(gpTarget, image);
        }

        private void RenderImage3D(Geometry a)
        {
            Image3D geo = a as Image3D;

            if (!geo.Visible)
                return;

            // Same corner layout as RenderImage2D, built from the 3D base point and vectors.
            gpTarget[0] = _properties.WorldCoordsToScreenF(geo.BasePoint3D + geo.Vy3D);
            gpTarget[1] = _properties.WorldCoordsToScreenF(geo.BasePoint3D + geo.Vy3D + geo.Vx3D);
            gpTarget[2] = _properties.WorldCoordsToScreenF(geo.BasePoint3D);

            Image image = geo.Image as Image;

            if (image != null)
                RenderUsingAffine(gpTarget, image);
        }

        /// <summary>
        /// Given the input image,  render it in the rectilinear region defined by gpTarget,  an array of 
        /// 3 screen points.
        /// 
        /// Draw the image into a bitmap of the required size,  then draw the bitmap
        /// </summary>
        /// <param name="src"></param>
        /// <param name="gpTarget"></param>
        private Image RenderUsingAffine(System.Drawing.Image src, PointF[] gpTarget)
        {
            // w and h are the parallelogram's bounding width and height: the sum of the absolute X
            // extents, and of the absolute Y extents, of its two edges. Both are forced to at
            // least 1.
            int w = (int)(Math.Abs(gpTarget[1].X - gpTarget[0].X) + Math.Abs(gpTarget[2].X - gpTarget[0].X));
            int h = (int)(Math.Abs(gpTarget[1].Y - gpTarget[0].Y) + Math.Abs(gpTarget[2].Y - gpTarget[0].Y));

            if (w <= 0)
                w = 1;
            if (h <= 0)
                h = 1;

            // The bitmap is twice the bounding size, and the first corner is placed at (w, h), so
            // edges running up to w left or h up from it still fit. Example: corners (100, 50),
            // (160, 50), (100, 90) give w 60, h 40, a 120 by 80 bitmap, and local corners (60,
            // 40), (120, 40), (60, 80).
            Bitmap b = new Bitmap(w * 2, h * 2);
            b.MakeTransparent(Color.Transparent);

            System.Drawing.Graphics gr = System.Drawing.Graphics.FromImage(b);

            try
            {
                // The bitmap's page unit follows the target: Display when the target is
                // GdiGraphics, Document otherwise.
                if (_graphics is GdiGraphics)
                    gr.PageUnit = System.Drawing.GraphicsUnit.Display;
                else
                    gr.PageUnit = System.Drawing.GraphicsUnit.Document;

                PointF[] screen = new PointF[3] { new PointF(w, h), new PointF(w + gpTarget[1].X - gpTarget[0].X, h + gpTarget[1].Y - gpTarget[0].Y), new PointF(w + gpTarget[2].X - gpTarget[0].X, h + gpTarget[2].Y - gpTarget[0].Y) };

                // With no transparency the image is drawn straight onto the three corners.
                // Otherwise a colour matrix scales only the alpha channel by 1 - Transparency, so
                // a transparency of 0.4 keeps 60% of each pixel's alpha.
                if (Transparency == 0)
                    gr.DrawImage(src, screen);
                else
                {
                    ImageAttributes m = new ImageAttributes();
                    float a = 1f - Transparency;

                    float[][] colorMatrixElements = {
                                                   new float[] {1,  0,  0,  0, 0},        // red
                                                   new float[] {0,  1,  0,  0, 0},        // green
                                                   new float[] {0,  0,  1,  0, 0},        // blue
                                                   new float[] {0,  0,  0,  a, 0},        // alpha
                                                   new float[] {0,  0,  0,  0, 1}};        // three translations

                    ColorMatrix colorMatrix = new ColorMatrix(colorMatrixElements);

                    m.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                    gr.DrawImage(
                    src,
                    screen,
                    new Rectangle(0, 0, src.Width, src.Height),
                    GraphicsUnit.Pixel,
                    m);
                }
            }
            finally
            {
                // Dispose Graphics
                if (gr != null)
                    gr.Dispose();
            }

            // Moving gpTarget[0] back by (w, h) gives the bitmap's top-left on screen. In the
            // example, (100, 50) becomes (40, 10), and drawing the bitmap there puts local (60,
            // 40) back at (100, 50). The caller draws at the updated gpTarget[0].
            gpTarget[0].X -= w;
            gpTarget[0].Y -= h;

            return b;
        }

        /// <summary>
        /// Render using a source image sampled from an affine transformation into another rectilinear  
        /// </summary>
        /// <param name="gpTarget"></param>
        /// <param name="image"></param>
        private void RenderUsingAffine(PointF[] gpTarget, System.Drawing.Image image)
        {
            // Any exception while rasterising or drawing is caught and ignored, so one failing
            // image leaves a gap instead of ending the frame.
            try
            {
                // The intermediate bitmap already carries the transparency: RenderUsingAffine(Image,
                // PointF[]) scales its alpha by 1 - Transparency.
                using (Image rendered = RenderUsingAffine(image, gpTarget))
                    _graphics.DrawImage(ToDXImage(rendered), new RectangleF(gpTarget[0].X, gpTarget[0].Y, (float)rendered.Width, (float)rendered.Height));
            }
            catch { }
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="a"></param>
        private void RenderArc(Geometry a)
        {
            Arc arc = a as Arc;

            if (!a.Visible)
                return;

            // Arcs are drawn as their line string approximation through RenderLineString.
            RenderLineString(((Arc)arc).ToLineString());
        }

        /// <summary>
        /// Draws the specified line to the current clip context. The line will be a single colour and
        /// have a single width.
        /// </summary>
        /// <param name="a"></param>
        private void RenderLineStringZ(Geometry a)
        {
            LineStringZ l = a as LineStringZ;

            if (!a.Visible)
                return;

            // Fewer than two vertices draw nothing.
            if (l.VertexCount <= 1)
                return;

            double width = _ra.Width;

            // All vertices are projected in one call. The pen uses the attribute width and comes
            // from the cache for that colour and integer width.
            PointF[] arr = _properties.WorldCoordsToScreenF(l.VertexList);
            Color colour = GetColour();

            DXPen pen = GetPen(colour, width);

            SetPenLinePattern(pen, _ra.Pattern, _ra.PatternScale, _ra.LineSpaceLength, _ra.DashLength);

            // The single-point branch runs only if projection yields one point for a line that had
            // at least two vertices.
            if (arr.Length > 1)
                _graphics.DrawLines(pen, arr);
            else if (arr.Length != 0)
                DrawAPoint(a, arr[0]);
        }

        /// <summary>
        /// Draws the specified line to the current clip context. The line will be a single colour and
        /// have a single width.
        /// </summary>
        /// <param name="a"></param>
        private void RenderLineString(Geometry a)
        {
            LineString l = a as LineString;

            if (!a.Visible)
                return;

            if (l.VertexCount <= 1)
                return;

            PointF[] arr = _properties.WorldCoordsToScreenF(l.VertexList);

            // Unlike RenderLineStringZ, the pen is fetched only when there is a line to draw.
            if (arr.Length > 1)
            {
                double width = _ra.Width;
                Color colour = GetColour();

                DXPen pen = GetPen(colour, width);

                SetPenLinePattern(pen, _ra.Pattern, _ra.PatternScale, _ra.LineSpaceLength, _ra.DashLength);

                _graphics.DrawLines(pen, arr);
            }
            else if (arr.Length != 0)
                DrawAPoint(a, arr[0]);
        }

        /// <summary>
        /// Render the supplied MultiLineStringZ
        /// </summary>
        /// <param name="a"></param>
        private void RenderMultiLineStringZ(Geometry a)
        {
            MultiLineStringZ geo = a as MultiLineStringZ;

            if (!a.Visible)
                return;

            // GeometryN is 1-based, hence i + 1; the indexers used by the other multi-geometries
            // here are 0-based.
            for (int i = 0; i < geo.NumGeometries(); i++)
                RenderLineStringZ(geo.GeometryN(i + 1));
        }

        /// <summary>
        /// Draw a single pixel at the supplied screen position
        /// </summary>
        /// <param name="a"></param>
        /// <param name="p"></param>
        private void DrawAPoint(Geometry a, PointF p)
        {
            // The point is truncated to whole pixels and drawn as a one-pixel horizontal segment
            // with the cached attribute pen.
            int x = (int)p.X;
            int y = (int)p.Y;

            _graphics.DrawLine(GetPen(), x, y, x + 1, y);
        }

        /// <summary>
        /// Render the supplied point
        /// </summary>
        /// <param name="a"></param>
        private void RenderPoint(Geometry a)
        {
            Point pt = a as Point;

            if (!a.Visible)
                return;

            // A width of 1 or less draws a one-pixel segment. Larger widths fill a circle of
            // diameter (int)Width centred on the point; width 5 gives half 2 and a 5-unit box from
            // (x - 2, y - 2). The test uses the float width, so 1.5 takes the circle branch with
            // diameter 1.
            System.Drawing.Point p = _properties.WorldCoordsToScreen(pt.UnderlyingPoint);
            System.Drawing.Point e = p;

            if (_ra.Width <= 1f)
            {
                e.X += 1;
                _graphics.DrawLine(GetPen(), p, e);
            }
            else
            {
                int size = (int)_ra.Width;
                int half = size / 2;

                _graphics.FillEllipse(new DXSolidBrush(GetColour()), new RectangleF(p.X - half, p.Y - half, size, size));
            }
        }

        /// <summary>
        /// Render the supplied point
        /// </summary>
        /// <param name="a"></param>
        private void RenderPointZ(Geometry a)
        {
            PointZ pt = a as PointZ;

            if (!a.Visible)
                return;

            System.Drawing.Point p = _properties.WorldCoordsToScreen(pt.UnderlyingPoint);
            System.Drawing.Point e = p;
            // The threshold is tested on the truncated width, so 1.5 becomes 1 and draws a single
            // pixel, unlike RenderPoint.
            int size = (int)_ra.Width;

            if (size <= 1)
            {
                e.X += 1;
                _graphics.DrawLine(GetPen(), p, e);
            }
            else
            {
                int half = size / 2;

                _graphics.FillEllipse(new DXSolidBrush(GetColour()), new RectangleF(p.X - half, p.Y - half, size, size));
            }
        }

        /// <summary>
        /// Render the supplied multipoint
        /// </summary>
        /// <param name="a"></param>
        private void RenderMultiPoint(Geometry a)
        {
            MultiPoint geo = a as MultiPoint;

            if (!a.Visible)
                return;

            // Widths up to 1 draw one-pixel marks with the shared cached pen. Larger widths draw
            // each point as a horizontal segment from x - half to x + half, with a pen as wide as
            // the size, giving a roughly square mark. Example: size 6 gives a 6-wide line from x -
            // 3 to x + 3.
            int size = (int)_ra.Width;

            if (size <= 1)
            {
                DXPen pen = GetPen();
                int pointCount = geo.NumPoints();

                for (int i = 0; i < pointCount; i++)
                {
                    System.Drawing.Point p = _properties.WorldCoordsToScreen(geo[i].UnderlyingPoint);
                    System.Drawing.Point e = p;
                    e.X += 1;
                    _graphics.DrawLine(pen, p, e);
                }
            }
            else
            {
                DXPen pen = GetPen(GetColour(), size);
                int half = size / 2;
                int pointCount = geo.NumPoints();

                for (int i = 0; i < pointCount; i++)
                {
                    System.Drawing.Point p = _properties.WorldCoordsToScreen(geo[i].UnderlyingPoint);
                    System.Drawing.Point e = p;
                    e.X += half;
                    p.X -= half;
                    _graphics.DrawLine(pen, p, e);
                }
            }
        }

        /// <summary>
        /// Render the supplied multipoint
        /// </summary>
        /// <param name="a"></param>
        private void RenderMultiPointZ(Geometry a)
        {
            MultiPointZ geo = a as MultiPointZ;

            if (!a.Visible)
                return;

            // Same marking rules as RenderMultiPoint, applied to 3D points.
            int size = (int)_ra.Width;

            if (size <= 1)
            {
                DXPen pen = GetPen();
                int pointCount = geo.NumPoints();

                for (int i = 0; i < pointCount; i++)
                {
                    System.Drawing.Point p = _properties.WorldCoordsToScreen(geo[i].UnderlyingPoint);
                    System.Drawing.Point e = p;
                    e.X += 1;
                    _graphics.DrawLine(pen, p, e);
                }
            }
            else
            {
                DXPen pen = GetPen(GetColour(), size);
                int half = size / 2;
                int pointCount = geo.NumPoints();

                for (int i = 0; i < pointCount; i++)
                {
                    System.Drawing.Point p = _properties.WorldCoordsToScreen(geo[i].UnderlyingPoint);
                    System.Drawing.Point e = p;
                    e.X += half;
                    p.X -= half;
                    _graphics.DrawLine(pen, p, e);
                }
            }
        }

        /// <summary>
        /// Generic geometry objects are not drawn
        /// </summary>
        /// <param name="a"></param>
        private void RenderGeometry(Geometry a)
        {
        }

        /// <summary>
        /// 
        /// </summary>
        /// <param name="a"></param>
        private void RenderPolygon(Geometry a)
        {
            Polygon p = a as Polygon;

            if (!a.Visible)
                return;

            // An outer ring with fewer than two vertices draws nothing. A ring that projects to
            // one or two points draws only its first point.
            if (p.OuterRing.VertexCount <= 1)
                return;

            PointF[] poly, ring;

            // Polygons are filled with GetBrush only; no outline is drawn.
            if (p.NumInteriorRings() == 0)
            {
                poly = _properties.WorldCoordsToScreenF(p.OuterRing.VertexList);

                if (poly.Length > 2)
                {
                    DXGraphicsPath path = new DXGraphicsPath();
                    path.AddPolygon(poly);

                    _graphics.FillPath(GetBrush(), path);
                }
                else if (poly.Length != 0)
                    DrawAPoint(a, poly[0]);
            }
            else
            {
                // Interior rings are added as further figures in the same path as the outer ring,
                // so whether they appear as holes depends on the path's fill mode. Rings that
                // project to fewer than three points are skipped. No rings are added when the
                // outer ring itself is too small.
                DXGraphicsPath path = new DXGraphicsPath();
                poly = _properties.WorldCoordsToScreenF(p.OuterRing.VertexList);

                if (poly.Length > 2)
                {
                    path.AddPolygon(poly);
                    int numRings = p.NumInteriorRings();

                    for (int i = 0; i < numRings; i++)
                    {
                        ring = _properties.WorldCoordsToScreenF(p.InteriorRings[i].VertexList);
                        if (ring.Length > 2)
                            path.AddPolygon(ring);
                    }
                    _graphics.FillPath(GetBrush(), path);
                }
                else if (poly.Length != 0)
                    DrawAPoint(a, poly[0]);
            }
        }

        /// <summary>
        /// Draw a multipolygon using the generic render handler
        /// </summary>
        /// <param name="a"></param>
        private void RenderMultiPolygon(Geometry a)
        {
            MultiPolygon geo = a as MultiPolygon;

            if (!a.Visible)
                return;

            // The indexer is 0-based. Each member goes through RenderPolygon, which applies its
            // own visibility check.
            int polygonCount = geo.NumGeometries();
            for (int gi = 0; gi < polygonCount; gi++)
            {
                Geometry p = geo[gi];

                RenderPolygon(p);
            }
        }

        /// <summary>
        /// Render the supplied polygon
        /// </summary>
        /// <param name="a"></param>
        private void RenderPolygonZ(Geometry a)
        {
            PolygonZ p = a as PolygonZ;

            if (!a.Visible)
                return;

            // Same steps as RenderPolygon, applied to 3D polygons.
            if (p.OuterRing.VertexCount <= 1)
                return;

            PointF[] poly, ring;

            if (p.NumInteriorRings() == 0)
            {
                poly = _properties.WorldCoordsToScreenF(p.OuterRing.VertexList);

                if (poly.Length > 2)
                {
                    DXGraphicsPath path = new DXGraphicsPath();
                    path.AddPolygon(poly);

                    _graphics.FillPath(GetBrush(), path);
                }
                else if (poly.Length != 0)
                    DrawAPoint(a, poly[0]);
            }
            else
            {
                DXGraphicsPath path = new DXGraphicsPath();
                poly = _properties.WorldCoordsToScreenF(p.OuterRing.VertexList);

                if (poly.Length > 2)
                {
                    path.AddPolygon(poly);
                    int numRings = p.NumInteriorRings();

                    for (int i = 0; i < numRings; i++)
                    {
                        ring = _properties.WorldCoordsToScreenF(p.InteriorRings[i].VertexList);
                        if (ring.Length > 2)
                            path.AddPolygon(ring);
                    }
                    _graphics.FillPath(GetBrush(), path);
                }
                else if (poly.Length != 0)
                    DrawAPoint(a, poly[0]);
            }
        }

        /// <summary>
        /// Draw a multipolygon using the generic render handler
        /// </summary>
        /// <param name="a"></param>
        private void RenderMultiPolygonZ(Geometry a)
        {
            MultiPolygonZ geo = a as MultiPolygonZ;

            if (!a.Visible)
                return;

            int polygonCount = geo.NumGeometries();
            for (int gi = 0; gi < polygonCount; gi++)
            {
                PolygonZ p = (PolygonZ)geo[gi];

                // Each member is passed through geo.MakeSame before it is drawn.
                RenderPolygonZ(geo.MakeSame(p));
            }
        }

        /// <summary>
        /// Render the supplied MultiLineString
        /// </summary>
        /// <param name="a"></param>
        private void RenderMultiLineString(Geometry a)
        {
            MultiLineString geo = a as MultiLineString;

            if (!a.Visible)
                return;

            int lineCount = geo.NumGeometries();

            for (int i = 0; i < lineCount; i++)
            {
                // Each member must be a LineString; the cast throws otherwise.
                LineString l = (LineString)geo[i];

                RenderLineString(l);
            }
        }

        private void RenderGeometryCollection(Geometry a)
        {
            // Members are dispatched through Handlers as Draw does, but without the cancel, target
            // and busy checks. The collection's own Visible flag is not consulted.
            GeometryCollection g = a as GeometryCollection;

            foreach (Geometry go in g)
            {
                RenderHandler render;

                if (Handlers.TryGetValue(go.BaseObject().GetType(), out render))
                    render(go.BaseObject());
                else
                    throw new SpatialVUException("No rendering handler registered for " + go.BaseObject().GetType().ToString());
            }
        }

        /// <summary>
        /// Dispose of /any instance resources
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Dummy method to report on the integrity of the renderer
        /// </summary>
        /// <returns></returns>
        public bool ValidateRenderer()
        {
            // Always reports the renderer as valid.
            return true;
        }

        /// <summary>
        /// Get a copy of the rendered output
        /// </summary>
        /// <returns></returns>
        public System.Drawing.Image GetSnapshot()
        {
            // No copy of the printed output is kept, so this returns null.
            return null;
        }

        /// <summary>
        /// return true if the IViewRenderer supports partial rendering
        /// </summary>
        public bool SupportsPartialDraw
        {
            get { return true; }
        }

        /// <summary>
        /// Finish drawing
        /// </summary>
        public void EndDraw(Rectangle clip)
        {
            // Same steps as EndDraw().
            ReleaseGraphic(_dxp_g1);
            _dxp_g1 = null;

            if (_dxp_g == null)
            {
                if (_graphics != null)
                    _graphics = null;
            }
            else
                _graphics = null;
        }

        /// <summary>
        /// 
        /// </summary>
        public RendererType RendererType
        {
            get { return RendererType.XTRAPRINTING; }
        }

        /// <summary>
        /// The graphics engine supports the renderer flipping colour for colour match
        /// to the background.  This is not a GL issue,  but complex drawing operations 
        /// may render with the same colour when this should not happen (e.g. GDI windows
        /// cannot draw line ends)
        /// </summary>
        public bool FlipColoursSameAsBG
        {
            get { return _flipColoursSameAsBG; }
            set { _flipColoursSameAsBG = value; }
        }

        /// <summary>
        /// Some graphics engines do not track offsets between successive draw instructions
        /// (e.g. GDI+),  they require a fresh offset for every drawn object to be specified
        /// to prevent artifacts appearing in the image.   
        /// </summary>
        public bool RequiresSeparateOffsets
        {
            get
            {
                // Offsets are not needed here, and Offset throws NotSupportedException, so callers
                // check this flag before using Offset.
                return false;
            }
        }

        /// <summary>
        /// For engines that need offsets provided as part of every draw call
        /// </summary>
        public SPoint3D Offset
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #region Annotation rendering support
        private DevExpress.XtraPrinting.IGraphics GetGraphic()
        {
            // Returns the constructor graphics, or null when the renderer was made without any.
            DevExpress.XtraPrinting.IGraphics r = null;

            if (_dxp_g == null)
            {
            }
            else
                r = _dxp_g;

            return r;
        }


        /// <summary>
        /// No resources are freed here.
        /// </summary>
        private void ReleaseGraphic(DevExpress.XtraPrinting.IGraphics g)
        {
        }

        /// <summary>
        /// Target of every annotation call. StartAnnotation sets it and EndDraw clears it, so
        /// annotation calls outside that window have no target.
        /// </summary>
        private DevExpress.XtraPrinting.IGraphics _dxp_g1 = null;

        /// <summary>
        /// Start indicates beginning annotation drawing
        /// </summary>
        public void StartAnnotation()
        {
            // With the one-argument constructor this stays null, because GetGraphic has nothing to
            // return.
            _dxp_g1 = GetGraphic();
        }


        /// <summary>
        /// Draw using this colour and offset
        /// </summary>
        public void DrawImageUnscaled(System.Drawing.Image image, int x, int y)
        {
            // Draws at the image's own pixel size after converting it to a DevExpress image via
            // PNG.
            _dxp_g1.DrawImage(ToDXImage(image), new RectangleF(x, y, (float)image.Width, (float)image.Height));
        }

        /// <summary>
        /// Draw using this colour and offset
        /// </summary>
        public void DrawImageUnscaled(System.Drawing.Image image, int x, int y, PointF vx, PointF vy)
        {
            // If either vector is empty, meaning both components are zero, nothing is drawn.
            // Otherwise the image is drawn unrotated at (x, y) through the printing system's
            // Graph. gpTarget then receives (x, y), the end of vx scaled by the image width, and
            // the end of vy scaled by its height. Example: vx (1, 0), vy (0, 1) and a 40 by 20
            // image give (x + 40, y) and (x, y + 20).
            RectangleF p = new RectangleF(x, y, image.Width, image.Height);
            if (vx.IsEmpty || vy.IsEmpty)
                return;

            _dxp_g1.PrintingSystem.Graph.DrawImage(image, p);

            gpTarget[0] = new PointF(x, y);
            gpTarget[1] = new PointF(x + vx.X * image.Width, y + vx.Y * image.Width);
            gpTarget[2] = new PointF(x + vy.X * image.Height, y + vy.Y * image.Height);
        }

        /// <summary>
        /// Get the width and height of suppled string
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <returns></returns>
        public System.Drawing.SizeF MeasureString(string text, System.Drawing.Font font)
        {
            // The Graph font is swapped for the requested font only for the measurement, then
            // restored, so later text keeps its previous font.
            DXFont tmp = _dxp_g1.PrintingSystem.Graph.Font;
            _dxp_g1.PrintingSystem.Graph.Font = font;
            System.Drawing.SizeF r = _dxp_g1.PrintingSystem.Graph.MeasureString(text);
            _dxp_g1.PrintingSystem.Graph.Font = tmp;

            return r;
        }

        /// <summary>
        /// Draw the supplied string using the identified colour
        /// </summary>
        public void DrawString(string text, System.Drawing.Font font, System.Drawing.Color color, int TextBorderWidth, int TextPadding, Color TextBorderColor, Color TextBackgroundColor, PointF bp, PointF vx, PointF vy, int haloWidth, Color haloColour)
        {
            // The lengths of vx and vy serve only as a degeneracy test; either one below 0.01
            // draws nothing.
            float padXAsLength = (float)Math.Sqrt((double)(vx.X * vx.X) + (double)(vx.Y * vx.Y));
            float padYAsLength = (float)Math.Sqrt((double)(vy.X * vy.X) + (double)(vy.Y * vy.Y));

            if (padXAsLength < 0.01 || padYAsLength < 0.01)
                return;

            // The amount of angle to rotate the text
            float angle = (float)(Math.Atan2(vx.Y, vx.X) / Math.PI * 180.0f);

            // The angle comes from vx alone, in degrees; vx (0, 1) gives atan2(1, 0) = 90. The
            // surface state is saved before the transform changes.
            var state = _dxp_g1.Save();

            // Prepended in this order, the three calls make a rotation about bp: points are moved
            // so bp sits at the origin, rotated, then moved back. The unrotated DrawString below
            // therefore comes out turned by the angle around its anchor.
            _dxp_g1.TranslateTransform(bp.X, bp.Y, DXMatrixOrder.Prepend);
            _dxp_g1.RotateTransform(angle, DXMatrixOrder.Prepend);
            _dxp_g1.TranslateTransform(-bp.X, -bp.Y, DXMatrixOrder.Prepend);

            DrawString(text, font, color, TextBorderWidth, TextPadding, TextBorderColor, TextBackgroundColor, bp, haloWidth, haloColour);

            // The transform is reset, then the saved state is restored, returning the surface to
            // its earlier transform.
            _dxp_g1.ResetTransform();

            _dxp_g1.Restore(state);
        }

        /// <summary>
        /// Draw the supplied string using the identified colour
        /// </summary>
        public void DrawString(string text, System.Drawing.Font font, System.Drawing.Color color, int TextBorderWidth, int TextPadding,
            System.Drawing.Color TextBorderColor, System.Drawing.Color TextBackgroundColor, PointF bp, int haloWidth, Color haloColour)
        {
            // Text size is measured with the generic default format in the surface's page unit.
            // The background and border boxes grow from it by the padding plus a fixed margin.
            // Example: size 50 by 12 with padding 4 gives a box at (bp.X - 6, bp.Y - 6) that is 61
            // by 23.
            SizeF size = ((IDXMeasurer)_dxp_g1).MeasureString(text, (DXFont)font, 0f, DXStringFormat.CreateGenericDefault(), _dxp_g1.PageUnit, null);

            // Color equality also compares named state, so only Color.Transparent itself skips the
            // fill. An unnamed colour with zero alpha is still filled.
            if (TextBackgroundColor != Color.Transparent)
                _dxp_g1.FillRectangle(new DXSolidBrush(TextBackgroundColor), bp.X - 2 - TextPadding, bp.Y - 2 - TextPadding, size.Width + 3 + TextPadding * 2, size.Height + 3 + TextPadding * 2);

            if (TextBorderWidth > 0)
                _dxp_g1.DrawRectangle(new DXPen(TextBorderColor, Convert.ToSingle(TextBorderWidth)), new RectangleF(bp.X - 2 - TextPadding, bp.Y - 2 - TextPadding, size.Width + 3 + TextPadding * 2, size.Height + 3 + TextPadding * 2));

            // The text is drawn left-aligned with its top-left at bp, after the box, so it appears
            // on top.
            _dxp_g1.DrawString(text, font, new DXSolidBrush(color), new PointF(bp.X, bp.Y), new DXStringFormat() { Alignment = DXStringAlignment.Near });
        }

        /// <summary>
        /// Draw line from start point/pixel to end using the specified pen
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="pfa"></param>
        /// <param name="pfb"></param>
        public void DrawLine(System.Drawing.Pen pen, PointF pfa, PointF pfb)
        {
            // Only the pen's colour and width carry over; a new DevExpress pen is made for each
            // call.
            _dxp_g1.DrawLine(new DXPen(pen.Color, pen.Width), pfa, pfb);
        }

        /// <summary>
        /// Draw a rectangle using the supplied pen
        /// </summary>
        /// <param name="pen"></param>
        /// <param name="rect"></param>
        public void DrawRectangle(System.Drawing.Pen pen, Rectangle rect)
        {
            _dxp_g1.DrawRectangle(new DXPen(pen.Color, pen.Width), rect);
        }

        /// <summary>
        /// Convert a System.Drawing.Brush to a DX brush
        /// </summary>
        private DXBrush GetCairoBrush(System.Drawing.Brush a)
        {
            // Solid, hatch and linear gradient brushes are translated. A gradient keeps only its
            // rectangle and its first two colours. Any other brush type yields null.
            System.Drawing.SolidBrush s = a as System.Drawing.SolidBrush;
            if (s != null)
                return new DXSolidBrush(s.Color);

            System.Drawing.Drawing2D.HatchBrush h = a as System.Drawing.Drawing2D.HatchBrush;
            if (h != null)
                return new DXHatchBrush(h.HatchStyle, h.ForegroundColor, h.BackgroundColor);

            System.Drawing.Drawing2D.LinearGradientBrush l = a as System.Drawing.Drawing2D.LinearGradientBrush;
            if (l != null)
                return new DXLinearGradientBrush(l.Rectangle, l.LinearColors[0], l.LinearColors[1]);

            return null;
        }

        private DXImage ToDXImage(System.Drawing.Image a)
        {
            // The image is encoded as PNG into a memory stream, which is rewound and decoded by
            // DXImage.FromStream. The stream is not disposed here.
            MemoryStream ms = new MemoryStream();
            a.Save(ms, ImageFormat.Png);
            ms.Position = 0;
            return DXImage.FromStream(ms);
        }

        /// <summary>
        /// Paint background rectangle
        /// </summary>
        /// <param name="brush"></param>
        /// <param name="rect"></param>
        public void FillRectangle(System.Drawing.Brush brush, Rectangle rect)
        {
            _dxp_g1.FillRectangle(GetCairoBrush(brush), rect);
        }

        static DXGraphicsPath DXGraphicsPath(System.Drawing.Drawing2D.GraphicsPath a)
        {
            // An empty source path gives an empty DevExpress path. Otherwise the points, the
            // converted point types and the fill mode are carried over.
            if (a.PointCount == 0)
                return new DXGraphicsPath();

            return new DXGraphicsPath(a.PathPoints, GetCairoPathCommands(a.PathTypes), a.FillMode);
        }

        /// <summary>
        /// Paint a filled pie
        /// </summary>
        public void DrawPie(System.Drawing.Pen pen, System.Drawing.Rectangle rect, float startAngleDeg, float sweepDeg)
        {
            using (System.Drawing.Drawing2D.GraphicsPath p = new System.Drawing.Drawing2D.GraphicsPath())
            {
                // After the arc, a zero-length line at the rectangle's centre joins the arc's end
                // to that centre. The centre uses integer halves, so a 101-wide rectangle at X 0
                // has centre X 50.
                p.AddArc(rect, startAngleDeg, sweepDeg);
                PointF center = new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                p.AddLine(center, center);
                _dxp_g1.DrawPath(new DXPen(pen.Color, pen.Width), DXGraphicsPath(p));
            }
        }

        /// <summary>
        /// Paint a filled pie
        /// </summary>
        public void FillPie(System.Drawing.Brush brush, System.Drawing.Rectangle rect, float startAngleDeg, float sweepDeg)
        {
            using (System.Drawing.Drawing2D.GraphicsPath p = new System.Drawing.Drawing2D.GraphicsPath())
            {
                // Same path as DrawPie; filling closes the figure back to the arc's start, which
                // gives the wedge.
                p.AddArc(rect, startAngleDeg, sweepDeg);
                PointF center = new PointF(rect.X + rect.Width / 2, rect.Y + rect.Height / 2);
                p.AddLine(center, center);
                _dxp_g1.FillPath(GetCairoBrush(brush), DXGraphicsPath(p));
            }
        }

        /// <summary>
        /// Paint a filled donut
        /// </summary>
        public void DrawDonut(System.Drawing.Pen pen, System.Drawing.Rectangle rect, System.Drawing.Rectangle inner, float startAngleDeg, float sweepDeg)
        {
            using (System.Drawing.Drawing2D.GraphicsPath p = new System.Drawing.Drawing2D.GraphicsPath())
            {
                // The inner arc runs backwards from the end angle to the start angle, so the two
                // arcs form one ring-segment outline. Example: start 30 and sweep 90 give an outer
                // arc from 30 to 120 and an inner arc from 120 back to 30. An inner rectangle of 1
                // or less in either size is replaced by its centre, which yields a pie.
                p.AddArc(rect, startAngleDeg, sweepDeg);

                if (inner.Width > 1 && inner.Height > 1)
                    p.AddArc(inner, startAngleDeg + sweepDeg, -sweepDeg);
                else
                {
                    PointF center = new PointF(inner.X + inner.Width / 2, inner.Y + inner.Height / 2);
                    p.AddLine(center, center);
                }

                _dxp_g1.DrawPath(new DXPen(pen.Color, pen.Width), DXGraphicsPath(p));
            }
        }

        /// <summary>
        /// Paint a filled donut
        /// </summary>
        public void FillDonut(System.Drawing.Brush brush, System.Drawing.Rectangle rect, System.Drawing.Rectangle inner, float startAngleDeg, float sweepDeg)
        {
            using (System.Drawing.Drawing2D.GraphicsPath p = new System.Drawing.Drawing2D.GraphicsPath())
            {
                // Same outline as DrawDonut, filled with the converted brush.
                p.AddArc(rect, startAngleDeg, sweepDeg);

                if (inner.Width > 1 && inner.Height > 1)
                    p.AddArc(inner, startAngleDeg + sweepDeg, -sweepDeg);
                else
                {
                    PointF center = new PointF(inner.X + inner.Width / 2, inner.Y + inner.Height / 2);
                    p.AddLine(center, center);
                }
                _dxp_g1.FillPath(GetCairoBrush(brush), DXGraphicsPath(p));
            }
        }
        #endregion

        private sealed partial class GridRowContext
        {
            /// <summary>
            /// Screen offsets of one cell step along Vx, along Vx + Vy and along Vy, relative to
            /// the projected world origin; filled by RenderGridZ.
            /// </summary>
            public System.Drawing.Point FirstCorner;
            public System.Drawing.Point SecondCorner;
            public System.Drawing.Point ThirdCorner;
            public GridRenderContext Context;
        }

        private sealed partial class GridPointContext
        {
            /// <summary>
            /// Marker size taken from the attribute width, and its half, which is never below 1.
            /// </summary>
            public int HalfWidth;
            public int Size;
            public GridRenderContext Context;
        }

        /// <summary>
        /// State shared by the grid callbacks: the renderer, the grid, and whether a colour
        /// variable index was supplied.
        /// </summary>
        private sealed class GridRenderContext
        {
            public XtraPrintingRenderer Renderer;
            public bool HasColourVariable;
            public GridZ Grid;
        }

        private sealed partial class GridColumnContext
        {
            /// <summary>
            /// Same cell-step offsets as GridRowContext, plus the attribute width.
            /// </summary>
            public System.Drawing.Point OriginPoint;
            public System.Drawing.Point CornerPoint;
            public System.Drawing.Point EndPoint;
            public int Width;
            public GridRenderContext Context;
        }

        /// <summary>
        /// Dictionary key for width-specific pens. Equality uses the default struct comparison of
        /// Colour and Width.
        /// </summary>
        struct PenKey
        {
            public Color Colour;
            public float Width;

            /// <summary>
            /// The width arrives as an int, so keys only ever hold whole widths.
            /// </summary>
            public PenKey(Color c, int w)
            {
                Colour = c;
                Width = w;
            }

            public override int GetHashCode()
            {
                // The hash multiplies the integer width, with 0 treated as 1, by the ARGB value,
                // and truncates the product to 32 bits. Example: width 2 and ARGB 0xFF000001
                // (-16777215) give -33554430.
                int lid = (int)Width;
                if (lid == 0)
                    lid = 1;

                int hashCode = (int)((long)lid * (long)Colour.ToArgb());

                return hashCode;
            }
        }
    }
}
