using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Point = BrireLix.Spatial.SqlServer.Point;

namespace BrireLix.Spatial.ViewRenderer
{
    /// <summary>
    /// ViewRenderer that writes Feature keys and screen coordinates to a stream using
    /// the BinaryWriter
    /// </summary>
    public class BinaryRenderer : IViewRenderer, IDisposable
    {
        /// <summary>
        /// Renderer item codes
        /// </summary>
        public enum ItemCode : byte { FilledPath = 0, Path = 1, Text = 2, Font = 3, FillColour = 4, LineColour = 5, FontColour = 6, LineThickness = 7, Data = 8 };

        /// <summary>
        /// Marker for end of points in a path
        /// </summary>
        public const short NumberMarker = short.MinValue;
        
        /// <summary>
        /// The current drawing attributes
        /// </summary>
        private RenderAttributes					__RenderAttributes;

        /// <summary>
        /// Ambient light level
        /// </summary>
        private Color							__AmbientColour = Color.White;

	    /// <summary>
	    /// The render properties provide a pointer back to the containing control
	    /// </summary>
	    private ViewRenderer.RenderProperties						__renderProperties = null;

        /// <summary>
        /// Transparency, compared to the value in the renderAttributes
        /// </summary>
        private float                           __Transparency = 0;

        /// <summary>
        /// Matrix that defines the 4x4 transformation required to rotate and scale and translate the model
        /// </summary>

        private PerspectiveTransform				__ModelTransform = new PerspectiveTransform();

        /// <summary>
        /// Matrix that defines the view transformation, which rotates and translates the scene into an appropriate
        /// view position. 
        /// </summary>
        private PerspectiveTransform				__ViewTransform = new PerspectiveTransform();

        /// <summary>
        /// Matrix that defines the perspective projection matrix that transforms the view scene so it is correctly projected onto
        /// a 2D plane for rendering. Shadow transforms for drop shadows etc can be typically defined here also.
        /// </summary>
        private PerspectiveTransform				__ProjectionTransform = new PerspectiveTransform();

        /// <summary>
        /// The current fill rendering mode
        /// </summary>
        private FillMode __FillMode = FillMode.Solid;

        /// <summary>
        /// The current depth bias
        /// </summary>
        private int __DepthBias = 0;

        /// <summary>
        /// The current line thickness
        /// </summary>
        private int __lt = -1;

        /// <summary>
        /// The current line colour code
        /// </summary>
        private Color __lc = Color.Black;

        /// <summary>
        /// The current fill colour code
        /// </summary>
        private Color __fc = Color.Black;

        /// <summary>
        /// The current font name
        /// </summary>
        private string __fo = string.Empty;

        /// <summary>
        /// The curent font size
        /// </summary>
        private float __fs = 0;

        /// <summary>
        /// True if font is italic
        /// </summary>
        private bool __fi = false;

        /// <summary>
        /// True if font is bold
        /// </summary>
        private bool __fb = false;

        /// <summary>
        /// The current text colour
        /// </summary>
        private Color __tc = Color.Black;

        /// <summary>
        /// The current output stream
        /// </summary>
        private Stream __BR = null;

        /// <summary>
        /// The current polygon used to calculate images to clip to
        /// </summary>
        private Polygon __polygon = null;

        /// <summary>
        /// True if the control is currently rendering
        /// </summary>
        private bool __IsRendering = false;

        /// <summary>
        /// True to clip the output
        /// </summary>
        private bool __clipOutput = false;

        /// <summary>
        /// True to use compression on the output
        /// </summary>
        private bool __useCompression = false;

        /// <summary>
        /// The current binary writer
        /// </summary>
        private BinaryWriter __currentWriter = null;

        /// <summary>
        /// True if drawing has been cancelled
        /// </summary>
        private bool __drawCancelled = false;

        /// <summary>
        /// The valid list of renderer handlers supported by this render engine
        /// </summary>
        private Dictionary<System.Type, ViewRenderer.RenderHandler> __handlers = new Dictionary<System.Type, ViewRenderer.RenderHandler>();

		/// <summary>
		/// Create the BinaryRenderer for the supplied render properties
		/// </summary>

		public BinaryRenderer(RenderProperties rp)
		{

            // The render properties supply the control size, the axes and the world-to-screen
            // conversions that every handler and StartDraw rely on, so they must be set before any
            // drawing.
            __renderProperties = rp;

            // Dispatch table for IViewRenderer handlers by feature type

            initDefaultHandlers();
        }

        /// <summary>
        /// The amount of transparency that should be applied, compared to the value in the renderAttributes
        /// </summary>
        public float Transparency
        {
            get
            {
                return __Transparency;
            }
            set
            {
                __Transparency = value;
            }
        }

        /// <summary>
        /// Get colour of fill, giving precedence to partial transparency
        /// </summary>
        /// <returns></returns>
        private Color getFillColour()
        {
            Color fillColour;

            // With no extra transparency the attribute colour is used unchanged, alpha included.
            if(__Transparency == 0)
            {
                fillColour = RenderAttributes.Colour.Color();
            }
            else
            {
                // Extra transparency scales the attribute alpha down. For example, an alpha of 200
                // with Transparency 0.25 gives 200 * 0.75 = 150. The RGB channels are kept.
                double layerAlpha = 1 - __Transparency;
                fillColour = Color.FromArgb((int)(__RenderAttributes.Colour.A * layerAlpha), __RenderAttributes.Colour.Color());
            }

            // When FlipColoursSameAsBG is set, a colour equal to the control background is passed
            // through FlipIfEqual so that features do not vanish against it.
            return FlipColoursSameAsBG? fillColour.FlipIfEqual(__renderProperties.Control.BackColor) : fillColour;
        }


        /// <summary>
        /// Initialise default handlers
        /// </summary>
        private void initDefaultHandlers()
        {
            // The default set of handlers for supported IViewRenderer
            Handlers.Add(typeof(TinZ), handleTIN3D);						// A TIN is rendered as a series of shaded triangles
            // Arcs are turned into line strings first, so they reach the receiver as ordinary Path
            // items.
            Handlers.Add(typeof(Arc), handleArc2D);							// An arc is converted to a LineString and rendered using 2D;
            Handlers.Add(typeof(ArcZ), handleArcZ);						    // An arc is converted to a LineStringZ and rendered using 3D;
            Handlers.Add(typeof(LineString), handleLine2D);					// A LineString is rendered as a sequence of lines at screen resolution in 2D
            Handlers.Add(typeof(LineStringZ), handleLine3D);				// A LineString is rendered as a sequence of lines at screen resolution in 3D
            Handlers.Add(typeof(MultiLineString), handleMultiLine2D);		// A MultiLineString is rendered as a MultiLine at screen resolution in 2D
            Handlers.Add(typeof(MultiLineStringZ), handleMultiLineStringZ);	// A MultiLineString is rendered as a MultiLine at screen resolution in 3D
            Handlers.Add(typeof(Box3D), handleBox3D);						// A bounding cube is rendered as a TIN
            // A collection dispatches each member itself instead of going back through Draw.
            Handlers.Add(typeof(GeometryCollection), handleCollection);		// Geometry Collection will be handled by recursion
            Handlers.Add(typeof(Polygon), handlePolygon2D);					// Polygon is rendered using 2D
            Handlers.Add(typeof(MultiPolygon), handleMultiPolygon2D);		// MultiPolygon is rendered using 2D
            Handlers.Add(typeof(MultiPoint), handleMultiPoint2D);			// MultiPoint produces no output
            Handlers.Add(typeof(MultiPointZ), handleMultiPoint3D);			// MultiPointZ produces no output
            Handlers.Add(typeof(Point), handlePoint2D);						// Point produces no output
            Handlers.Add(typeof(PointZ), handlePoint3D);					// PointZ produces no output
            Handlers.Add(typeof(Tetrahedron), handleTIN3D);                 // A tetrahedron is rendered as a TIN
            Handlers.Add(typeof(Spheroid), handleTIN3D);					// A spheroid is rendered as a TIN
            Handlers.Add(typeof(Cone), handleTIN3D);						// A cone is rendered as a TIN
            Handlers.Add(typeof(OpenCone), handleTIN3D);					// An open cone is rendered as a TIN
            Handlers.Add(typeof(Cap), handleTIN3D);							// A cap is rendered as a TIN
            Handlers.Add(typeof(Disc), handleTIN3D);						// A disc is rendered as a TIN
            Handlers.Add(typeof(Ellipse), handleEllipse2D);					// An ellipse is rendered at screen resolution in 2D		
            Handlers.Add(typeof(Wall), handleTIN3D);                        // A wall is rendered as a TIN
            Handlers.Add(typeof(Dump), handleTIN3D);                        // A dump is rendered as a TIN
            // Handlers that write nothing are still registered, because Draw throws for any type
            // missing from this table.
            Handlers.Add(typeof(Image2D), handleImage2D);					// Images produce no output
            Handlers.Add(typeof(Image3D), handleImage3D);					// Images produce no output
            Handlers.Add(typeof(BlockZ), handleBlockZ);                     // A block is rendered as its surface
            Handlers.Add(typeof(RingSurface), handleMultiLine3D);           // Rendered as a set of 3D lines
            Handlers.Add(typeof(Geometry), handleGeometry);                 // The base class produces no output
            // A dynamic geometry supplies its shape at draw time and is drawn through Draw.
            Handlers.Add(typeof(DynamicGeometry), handleDynamicGeometry);   // Allow dynamic types of geometry to be rendered
        }

        /// <summary>
        /// Handle dynamic generation and rendering of a weirdly shaped geometry
        /// </summary>
        /// <param name="gg">The geometry being rendered</param>
        void handleDynamicGeometry(Geometry gg)
        {
            // A null generated geometry simply draws nothing.
            Geometry generatedGeometry = gg.GeneratedGeometry;

            if (generatedGeometry != null)
            {
                // Going through Draw means the generated shape is clipped and dispatched by its
                // own type, and it is skipped once drawing has been cancelled.
                Draw(generatedGeometry);
            }
        }

        /// <summary>
        /// Called when the size of the control changes. No activity for this renderer
        /// </summary>
        public void Resize()
        {
        }

        /// <summary>
        /// Matrix containing the model transformation
        /// </summary>
        public PerspectiveTransform ModelTransform
        {
            get
            {
                return __ModelTransform;
            }
            set
            {
                // Assign copies the values into the matrix this renderer owns, so the reference is
                // never replaced, and callers that hold the getter's result keep seeing the
                // current transform.
                __ModelTransform.Assign(value);
            }
        }

        /// <summary>
        /// Matrix containing the view transformation
        /// </summary>
        public PerspectiveTransform ViewTransform
        {
            get
            {
                return __ViewTransform;
            }
            set
            {
                __ViewTransform.Assign(value);
            }
        }

        /// <summary>
        /// Matrix containing the projection transformation
        /// </summary>
        public PerspectiveTransform ProjectionTransform
        {
            get
            {
                return __ProjectionTransform;
            }
            set
            {
                __ProjectionTransform.Assign(value);
            }
        }

        /// <summary>
        /// List of lights supported by this renderer. This renderer supports none.
        /// </summary>
        public ILightList LightList
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Current ambient light level
        /// </summary>
        public Color AmbientColour
        {
            get
            {
                return __AmbientColour;
            }
            set
            {
                __AmbientColour = value;
            }
        }

        /// <summary>
        /// Current fill mode
        /// </summary>
        public FillMode FillMode
        {
            get
            {
                return __FillMode;
            }
            set
            {
                __FillMode = value;
            }
        }

		/// <summary>
		/// Render 3D with depth bias. This causes a polygon to be rendered in a slightly different depth position 
		/// when examined in a perspective view.
		/// </summary>
		public int DepthBias
		{
			get
			{
				return __DepthBias;
			}
			set
			{
				__DepthBias = value;
			}
		}

		/// <summary>
		/// Set the level of line thickness for renderering
		/// </summary>
		/// <param name="thickness">Thickness</param>
		///  

		void setThickness(int thickness)
		{
			// A LineThickness item is written only when the requested thickness differs from the
			// cached one.
			if(thickness != __lt)
			{
				outCmd(BinaryRenderer.ItemCode.LineThickness);
				// The thickness goes out as a 16-bit value, so any fractional part of a width is
				// already lost in the int cast made by the callers.
				outShort((short)thickness);
			}
		}
		/// <summary>
		/// Set the level of fill colour for rendering
		/// </summary>
		/// <param name="c">Colour</param>
		///  

		void setFillColour(Color c)
		{
			// State items are written only when the value changes, so the receiver has to keep the
			// last fill colour and apply it to later paths. The cache starts as black, so a first
			// fill in black writes no item, and the receiver must therefore start from black too.
			if(c != __fc)
			{
				outCmd(BinaryRenderer.ItemCode.FillColour);
				outColour(c);

				__fc = c;
			}
		}

		/// <summary>
		/// Set the level of line colourr for rendering
		/// </summary>
		/// <param name="c">Colour</param>
		///  

		void setLineColour(System.Drawing.Color c)
		{
			// The same change-only rule applies to line colour, and it also starts from black.
			if(c != __lc)
			{
				outCmd(BinaryRenderer.ItemCode.LineColour);
				outColour(c);

				__lc = c;
			}
		}

		void outColour(Color c)
		{
			// A colour is written as one 32-bit ARGB integer, alpha in the high byte.
			__currentWriter.Write(c.ToArgb());
		}
		void outInt(int i)
		{
			__currentWriter.Write(i);
		}
		void outShort(short s)
		{
			__currentWriter.Write(s);
		}
		void outFloat(float f)
		{
			__currentWriter.Write(f);
		}
		void outCmd(BinaryRenderer.ItemCode ic)
		{
			__currentWriter.Write((byte)ic);
		}

		void outMarker()
		{
			// short.MinValue is used as the terminator because it is read from the same 16-bit
			// slot as a coordinate.
			__currentWriter.Write(BinaryRenderer.NumberMarker);
		}
		void outBool(bool b)
		{
			__currentWriter.Write(b);
		}
		/// <summary>
		/// Output a drawn path
		/// </summary>
		/// <param name="points"></param>
		///

		void output(System.Drawing.PointF[] points)
		{
			// Consecutive points can sometimes be identical, as the algorithm does not know that the coordinates will be rounded off. 
			// We can conserve bandwidth by only outputting points when they differ from the previous point.

			System.Drawing.PointF lp = new PointF(float.MaxValue, float.MaxValue);

			// Starting the last point at float.MaxValue makes sure the first point is always
			// written for normal screen coordinates.
			for(int i = 0 ; i < points.GetLength(0) ; i++)
			{
				System.Drawing.PointF p = points[i];

				// Only consecutive duplicates are dropped. A point that repeats an earlier,
				// non-adjacent point is still written, so a closed ring keeps its closing vertex.
				if(p.X != lp.X || p.Y != lp.Y)
				{
					outPointF(p);
					lp = p;
				}
			}

			// The marker ends this point list. Callers add further markers to close the ring group
			// and the item.
			outMarker();
		}

		void outPointF(System.Drawing.PointF p)
		{
			// Coordinates are truncated to 16 bits. A screen x of 12.9 becomes 12, and values
			// outside -32768..32767 do not fit. A point that lands exactly on -32768 reads back as
			// the end marker.
			outShort((short)p.X);
			outShort((short)p.Y);
		}

		/// <summary>
		/// Output a drawn path
		/// </summary>
		/// <param name="points"></param>
		///

		void output(System.Drawing.Point[] points)
		{
			// Consecutive points can sometimes be identical, as the algorithm does not know that the coordinates will be rounded off. 
			// We can conserve bandwidth by only outputting points when they differ from the previous point.

			System.Drawing.Point lp = new System.Drawing.Point(int.MaxValue, int.MaxValue);

			// Both overloads compare exact values. Here the comparison is on integers, because the
			// points were already rounded to whole pixels by WorldCoordsToScreen.
			for(int i = 0 ; i < points.GetLength(0) ; i++)
			{
				System.Drawing.Point p = points[i];

				if(p.X != lp.X || p.Y != lp.Y)
				{

					outPointI(p);
					lp = p;
				}
			}

			outMarker();
		}

		void outPointI(System.Drawing.Point p)
		{
			outShort((short)p.X);
			outShort((short)p.Y);
		}
		/// <summary>
		/// Set the current font
		/// </summary>
		/// <param name="font">Font to use</param>
		///  

		void setFont(System.Drawing.Font font)
		{
			// A Font item is written only when the family name, size, italic or bold state
			// changes. The cache starts with an empty name and size 0, so the first text always
			// writes a Font item.
			if(font.FontFamily.Name != __fo || font.Size != __fs || __fi != font.Italic || __fb != font.Bold)
			{
                // Font item layout: the length-prefixed family name, then the size as a float,
                // then an italic byte and a bold byte.
                outCmd(BinaryRenderer.ItemCode.Font);
                outString(font.FontFamily.Name);
                outFloat(font.Size);
                outBool(font.Italic);
                outBool(font.Bold);

                __fo = font.FontFamily.Name;
				__fs = font.Size;
				__fi = font.Italic;
				__fb = font.Bold;
			}
		}

	    /// <summary>
	    /// Set the colour of the text
	    /// </summary>
	    /// <param name="c">Colour to draw the text</param>
		void setFontColour(Color c)
		{
			// Text colour is cached separately from line and fill colour, and it also starts from
			// black.
			if(c != __tc)
			{
				outCmd(BinaryRenderer.ItemCode.FontColour);
				outColour(c);

				__tc = c;
			}
		}

	    /// <summary>
	    /// This output stream where output occurs. During device render is typically set to a MemoryStream. This should
	    /// be set as the stream that you wish to have the scene rendered to before calling Draw()
	    /// </summary>
	    public Stream OutputStream
	    {
		    get
		    {
			    return __BR;
		    }
		    set
		    {
			    // The stream is used as given. StartDraw creates a MemoryStream only when none has
			    // been set.
			    __BR = value;
		    }
	    }

	    /// <summary>
        /// Output a string
        /// </summary>
        /// <param name="s">The string to output</param>
        void outString(string s)
        { 
	        // BinaryWriter writes the string with a length prefix before its encoded bytes, so the
	        // receiver reads it with a matching ReadString.
	        __currentWriter.Write(s);
        }

        /// <summary>
        /// Output a character
        /// </summary>
        /// <param name="c">The character to output</param>
        void outChar(char c)
        {
	        __currentWriter.Write(c);
        }

        /// <summary>
        /// True if we are to clip the output to screen.
        /// </summary>
        public bool ClipOutput
        {
            get
            {
                return __clipOutput;
            }
            set
            {
	            __clipOutput = value;
            }
        }

        /// <summary>
        /// True to use compression
        /// </summary>
        public bool UseCompression
        {
	        get
	        {
		        return __useCompression;
	        }
	        set
	        {
		        __useCompression = value;
	        }
        }

        /// <summary>
        /// This must be called to specify the image to be used as the background for
        /// the current rendering operation
        /// </summary>
        /// <param name="background">The background image</param>
        public void StartDraw(Image background)
        {
            if(__BR == null)
            {
                // With no stream set, a MemoryStream is created and kept, so later draws keep
                // appending to it.
                __BR = new MemoryStream();
            }

            if(__useCompression)
            {
	            // When compression is on, every item goes through gzip, so the receiver has to
	            // decompress the whole stream before it can read any item.
	            __currentWriter = new BinaryWriter(new GZipStream(__BR, CompressionMode.Compress, true));
            }
            else
            {
	            __currentWriter = new BinaryWriter(__BR);
            }

            if(__clipOutput)
			{
                // The clip region is the control's rectangle taken back into world coordinates and
                // projected to 2D. The first corner is repeated at the end to close the ring.
                __polygon = new Polygon(new LineString[] { new LineString(new SPoint2D[] 
														                                  { __renderProperties.ScreenCoordsToWorld(0,0).Project(), 
														                                    __renderProperties.ScreenCoordsToWorld(__renderProperties.Control.Width, 0).Project(), 
														                                    __renderProperties.ScreenCoordsToWorld(__renderProperties.Control.Width, __renderProperties.Control.Height).Project(), 
														                                    __renderProperties.ScreenCoordsToWorld(0, __renderProperties.Control.Height).Project(), 
														                                    __renderProperties.ScreenCoordsToWorld(0,0).Project(), 
																					   }) });
			}
			else
			{
				// With no polygon, Draw does not clip and DrawString does not test label
				// positions.
				__polygon = null;
			}
        }

         /// <summary>
        /// This must be called to complete the current rendering operation
        /// </summary>
        public void EndDraw()
        {
            // Flushing pushes buffered bytes into the stream. The writer is then dropped, so no
            // out* call may run until the next StartDraw.
            __currentWriter.Flush();
            if (__currentWriter.BaseStream is GZipStream)
            {
                // Closing the gzip stream writes its final block; the output stream stays open.
                __currentWriter.BaseStream.Dispose();
            }
            __currentWriter = null;
            __drawCancelled = false;
        }

        /// <summary>
        /// True if the renderer is currently undertaking drawing
        /// </summary>
        public bool BusyDrawing
        {
	        get
	        {
		        return __IsRendering;
	        }
        }

        /// <summary>
        /// Draw the supplied Geometry subject to the render attributes provided. 
        /// </summary>
        /// <param name="g">The geometry feature to be rendered</param>
        public void Draw(Geometry g)
        {
	        // Once cancelled, every later Draw returns at once until EndDraw clears the flag.
	        if(__drawCancelled)
	        {
		        return;
	        }
	        try
	        {
                __IsRendering = true;

		        // Geometry is cut to the visible area in world space, converted to the same kind
		        // as the clip polygon, before it is projected. This keeps clipped shapes inside
		        // the short coordinate range.
		        if(__polygon != null)
		        {
			        g = g.Intersection(g.MakeSame(__polygon));
		        }

		        // BaseObject is applied after clipping, so the handler is chosen by the type of
		        // what is actually drawn.
		        g = g.BaseObject();

		        // Look up the geometry type in the handlers table.

		        ViewRenderer.RenderHandler rh;

		        // The lookup matches the exact type. A subclass of a registered type is not found
		        // and causes the exception below.
		        if(__handlers.TryGetValue(g.GetType(), out rh))
		        {
			        rh(g);
		        }
		        else
		        {
			        // An unregistered geometry type ends the draw with an exception. Anything
			        // already written stays in the stream.
			        throw new SpatialVUException("217ad8da-1669-4598-b8da-541edf83a041" + g.GetType());
		        }
	        }
	        finally
	        {
		        // The busy flag is cleared even when a handler throws.
		        __IsRendering = false;
	        }
        }

        /// <summary>
        /// Cancels the current drawing operation. If drawing has not started at the time this method returns, no drawing will take place
        /// and the IViewRenderer will be ready for another drawing cycle. If drawing is currently under way, the engine will halt as soon
        /// as possible and abandon the current drawing. This method returns before the drawing operation has halted however, so your code
        /// must check for the end of the process before starting again.
        /// </summary>
        public void CancelDraw()
        {
	        // This only sets a flag. A handler that is already running completes its current item.
	        __drawCancelled = true;
        }

        /// <summary>
        /// True if drawing has been cancelled
        /// </summary>
        public bool IsDrawCancelled
        {
	        get 
	        { 
		        return __drawCancelled;
	        }
        }

        /// <summary>
        /// The array of geometry handlers supported by this IViewRenderer type
        /// </summary>
        public Dictionary<System.Type, RenderHandler> Handlers
        {
	        get
	        {
		        return __handlers;
	        }
        }

        /// <summary>
        /// Current render attributes
        /// </summary>
        public RenderAttributes RenderAttributes
        {
            get
            {
                return __RenderAttributes;
            }
            set
            {
                __RenderAttributes = value;
            }
        }

        /// <summary>
        /// Render a BlockZ by rendering its surface
        /// </summary>
        /// <param name="g"></param>
        void handleBlockZ(Geometry g)
        {
            BlockZ blockz = g as BlockZ;

            // Hidden blocks write nothing. Visible ones are drawn as the TIN surface they convert
            // to.
            if (!blockz.Visible)
            {
                return;
            }
            handleTIN3D(blockz.ToSurface());
        }

        /// <summary>
        /// Render a ring surface as a set of 3D lines
        /// </summary>
        /// <param name="g"></param>
        void handleMultiLine3D(Geometry g)
        {
	        MultiLineStringZ mls = g as MultiLineStringZ;

	        // The cast expects a MultiLineStringZ, and RingSurface is registered against this
	        // handler.
	        if(!mls.Visible)
	        {
		        return;
	        }

            handleMultiLineStringZ(mls);
        }

	    /// <summary>
	    /// Render a TIN surface.
	    /// </summary>
	    /// <param name="g"></param>
	    ///

	    void handleTIN3D(Geometry g)
	    {
            // The cast expects a TinZ, so every type mapped to this handler has to be a TinZ.
            TinZ tin = g as TinZ;

            if (!tin.Visible)
            {
                return;
            }

		    // An empty TIN writes nothing at all, not even the trailing marker.
		    if(tin.Facets.Count > 0)
		    {
                Color fc = getFillColour();

			    PointF[] p = new PointF[4];

			    for(int i = 0 ; i < tin.Facets.Count ; i++)
			    {
				    TinZ.Facet f = tin.Facets[i];

                    // Shade the facet by its inclination to the view axis; facets facing away are skipped.

                    double inclination = -f.Normal.Dot(__renderProperties.Axes.Z);

                    if(inclination <= 0)
	                {
	                    continue;
	                }

				    // RGB is scaled by the inclination while alpha is kept. For example, fill
				    // (255, 200, 100, 40) at inclination 0.5 gives (255, 100, 50, 20).
				    Color c = Color.FromArgb(fc.A, (int)(fc.R * inclination), (int)(fc.G * inclination), (int)(fc.B * inclination));

				    p[0] = __renderProperties.WorldCoordsToScreenF(f.Vertex1.Position);
				    p[1] = __renderProperties.WorldCoordsToScreenF(f.Vertex2.Position);
				    p[2] = __renderProperties.WorldCoordsToScreenF(f.Vertex3.Position);
 				    // The first vertex is repeated to close the triangle, so each facet writes up
 				    // to four points.
 				    p[3] = __renderProperties.WorldCoordsToScreenF(f.Vertex1.Position);

                    // The shaded colour often changes from facet to facet, so a FillColour item
                    // may come before each FilledPath.
                    setFillColour(c);
				    outCmd(BinaryRenderer.ItemCode.FilledPath);
				    output(p);
				    // Each facet is its own FilledPath item: the points, a marker ending the ring,
				    // and a marker ending the item.
				    outMarker();
				}

				// A final extra marker closes the whole TIN.
				outMarker();
			}
	    }

	    /// <summary>
	    /// Render Box3D, we can handle that by just drawing the TIN that we previously generated.
	    /// </summary>
	    /// <param name="g">3D extent to be rendered</param>
        void handleBox3D(Geometry g)
        {
            handleTIN3D(g);
        }

        /// <summary>
        /// Render an ArcZ
        /// </summary>
        /// <param name="g">The arc to be rendered</param>
        void handleArcZ(Geometry g)
        {
            ArcZ arc = g as ArcZ;

            if(!arc.Visible)
            {
                return;
            }
            handleLine3D(arc.ToLineString());
        }

        /// <summary>
        /// Renders a Ellipse as a filled polygon.
        /// </summary>
        /// <param name="g"></param>
        void handleEllipse2D(Geometry g)
        {
            Ellipse ellipse = g as Ellipse;

            if(!ellipse.Visible)
            {
                return;
            }
            handlePolygon2D(ellipse.ToPolygon());
        }

        /// <summary>
        /// Image2D produces no output in this renderer.
        /// </summary>
        /// <param name="g">The Image geometry to be rendered</param>
        ///

        void handleImage2D(Geometry g)
        {
        }

        /// <summary>
	    /// Image3D produces no output in this renderer.
	    /// </summary>
	    /// <param name="g"></param>
	    ///

	    void handleImage3D(Geometry g)
	    {
	    }


	    /// <summary>
	    /// Draw an Arc2D by treating it as a LineString
	    /// </summary>
	    /// <param name="g"></param>
	    ///

	    void handleArc2D(Geometry g)
	    {
            Arc arc = g as Arc;

            if (!arc.Visible)
            {
                return;
            }
		    handleLine2D(arc.ToLineString());
        }


	    /// <summary>
	    /// Draw an LineString3D 
	    /// </summary>
	    /// <param name="g"></param>
	    ///

	    void handleLine3D(Geometry g)
	    {
            LineStringZ ls = g as LineStringZ;

            if (!ls.Visible)
            {
                return;
            }
		    // A line string with fewer than two vertices writes nothing.
		    if (ls.VertexCount > 1)
		    {
                PointF[] pt = __renderProperties.WorldCoordsToScreenF(ls.VertexList);

			    // Lines use the fill colour, so the transparency and background-flip rules also
			    // apply to line colour.
			    Color c = getFillColour();

                setLineColour(c);
			    // The width is truncated, so 1.9 becomes 1.
			    setThickness((int)__RenderAttributes.Width);

                // Path item layout: one or more point lists, each ended by a marker, then one more
                // marker that ends the item.
                outCmd(BinaryRenderer.ItemCode.Path);

                // Draw the line
                output(pt);

                outMarker();

                outMarker();
			}
		}

        /// <summary>
        /// Draw a Polygon object
        /// </summary>
        /// <param name="g">The polygon to draw</param>
        ///
        void handlePolygon2D(Geometry g)
        {
            Polygon p = g as Polygon;

            if (!p.Visible)
            {
                return;
            }

            // The outer ring needs at least two vertices. Otherwise nothing is written, not even
            // the FillColour item.
            if (p.OuterRing.VertexCount > 1)
            {
                Color fc = getFillColour();

                // The fill colour has to be set before the FilledPath code so the receiver applies
                // it to this path.
                setFillColour(fc);
                
                outCmd(BinaryRenderer.ItemCode.FilledPath);

                System.Drawing.Point[] poly = __renderProperties.WorldCoordsToScreen(p.OuterRing.VertexList);

                // Draw the Outer Ring
                output(poly);

                outMarker();

                // Every interior ring follows the outer ring as its own marker-ended point list
                // inside the same item.
                int ringCount = p.NumInteriorRings();

                // Draw Interior Rings
                for (int i = 0; i < ringCount; i++)
                {
                    poly = __renderProperties.WorldCoordsToScreen(p.InteriorRings[i].VertexList);
                    output(poly);

                    outMarker();
                }

                // This handler ends with two markers, while the TIN writes one per facet. The
                // receiver has to read to match.
                outMarker();
                outMarker();
            }
        }

        /// <summary>
        /// Draw a MultiPolygon object
        /// </summary>
        /// <param name="g">The multipolygon to draw</param>
        ///

        void handleMultiPolygon2D(Geometry g)
        {
            MultiPolygon mpy = g as MultiPolygon;

            if (!mpy.Visible)
            {
                return;
            }
            int polygonCount = mpy.NumGeometries();

            // An empty multipolygon writes nothing.
            if (polygonCount == 0)
            {
                return;
            }

            Color fc = getFillColour();
            int numGeometries = mpy.NumGeometries();

            // Draw each polygon
            setFillColour(fc);
            // All member polygons share a single FilledPath item and a single fill colour.
            outCmd(BinaryRenderer.ItemCode.FilledPath);

            for (int i = 0; i < numGeometries; i++)
            {
                Polygon p = mpy[i];

                // Draw the Outer Ring
                if (p.OuterRing.VertexCount <= 2)
                {
                    continue;
                }

                System.Drawing.Point[] poly = __renderProperties.WorldCoordsToScreen(p.OuterRing.VertexList);

                output(poly);
                outMarker();

                int nInt = p.NumInteriorRings();

                for (int j = 0; j < nInt; j++)
                {
                    poly = __renderProperties.WorldCoordsToScreen(p.InteriorRings[j].VertexList);

                    output(poly);
                    outMarker();
                }

                // One marker after each polygon's rings separates the member polygons.
                outMarker();
            }

            outMarker();
        }

        /// <summary>
        /// The base Geometry type produces no output.
        /// </summary>
        void handleGeometry(Geometry g)
        {
            
        }

        /// <summary>
        /// Draw a collection of geometries
        /// </summary>
        /// <param name="g">The collection to draw</param>
        ///
        void handleCollection(Geometry g)
        {
            GeometryCollection gc = g as GeometryCollection;

            foreach(Geometry geom in gc)
            {
                RenderHandler rh;

                // Members are looked up by their BaseObject type and then drawn straight away,
                // without the clip step that Draw applies.
                if(__handlers.TryGetValue(geom.BaseObject().GetType(), out rh))
                {
                    rh(geom.BaseObject());
                }
                else
                {
                    // A member of an unregistered type ends the whole collection with an
                    // exception.
                    throw new SpatialVUException("217ad8da-1669-4598-b8da-541edf83a041" + geom.BaseObject().GetType());
                }
            }
        }

        /// <summary>
        /// Draw a Polygon object
        /// </summary>
        /// <param name="g">The polygon to draw</param>
        ///
        void handlePolygonZ(Geometry g)
        {
            PolygonZ p = g as PolygonZ;

            if (!p.Visible)
            {
                return;
            }
            // A PolygonZ writes the same item layout as a 2D Polygon.
            if (p.OuterRing.VertexCount > 1)
            {
                Color fc = getFillColour();

                setFillColour(fc);
                outCmd(BinaryRenderer.ItemCode.FilledPath);

                System.Drawing.Point[] poly = __renderProperties.WorldCoordsToScreen(p.OuterRing.VertexList);

                // Draw the Outer Ring
                output(poly);

                outMarker();


                int ringCount = p.NumInteriorRings();

                for (int i = 0; i < ringCount; i++)
                {
                    poly = __renderProperties.WorldCoordsToScreen(p.InteriorRings[i].VertexList);
                    output(poly);

                    outMarker();
                }

                outMarker();
                outMarker();
            }
        }

        /// <summary>
        /// Draw a MultiPolygon object
        /// </summary>
        /// <param name="g">The multipolygon to draw</param>
        ///

        void handleMultiPolygonZ(Geometry g)
        {
            MultiPolygonZ mpy = g as MultiPolygonZ;

            if (!mpy.Visible)
            {
                return;
            }

            int polygonCount = mpy.NumGeometries();

            // Draw each polygon

            for (int i = 0; i < polygonCount; i++)
            {
                // Each member is drawn as a separate polygon, with its own FilledPath item.
                PolygonZ p = mpy[i] as PolygonZ;

                handlePolygonZ(p);
            }
        }
        #region Point Draw Methods
        /// <summary>
        /// A point in 3D space produces no output.
        /// </summary>
        /// <param name="g"></param>
        void handlePoint3D(Geometry g)
        {
            PointZ point = g as PointZ;

            if (!point.Visible)
            {
                return;
            }
        }

        /// <summary>
        /// A 2D point produces no output.
        /// </summary>
        /// <param name="g"></param>
        void handlePoint2D(Geometry g)
        {
            Point point = g as Point;

            if (!point.Visible)
            {
                return;
            }
        }

        /// <summary>
        /// A multipoint in 2D space produces no output.
        /// </summary>
        /// <param name="g"></param>
        void handleMultiPoint2D(Geometry g)
        {
            MultiPoint multipoint = g as MultiPoint;

            if (!multipoint.Visible)
            {
                return;
            }

            bool isHotItem = multipoint.Highlighted;

            int pointCount = multipoint.NumPoints();

            for (int i = 0; i < pointCount; i++)
            {
            }
        }

        /// <summary>
        /// A multipoint in 3D produces no output.
        /// </summary>
        /// <param name="g"></param>
        void handleMultiPoint3D(Geometry g)
        {
            MultiPointZ multipoint = g as MultiPointZ;

            if (!multipoint.Visible)
            {
                return;
            }

            bool isHotItem = multipoint.Highlighted;

            int pointCount = multipoint.NumPoints();

            for (int i = 0; i < pointCount; i++)
            {
            }
        }
		#endregion
		#region Line Draw Methods

		/// <summary>
        /// Draw a LineString at screen resolution.
        /// </summary>
        /// <param name="g"></param>
        void handleLine2D(Geometry g)
        {
            LineString ls = g as LineString;

            if (!ls.Visible)
            {
                return;
            }
            // WorldCoordsToScreen rounds to whole pixels, unlike the float version used for 3D
            // lines.
            if (ls.VertexCount > 1)
            {
                System.Drawing.Point[] pt = __renderProperties.WorldCoordsToScreen(ls.VertexList);

                Color c = getFillColour();

                setLineColour(c);

                 setThickness((int)__RenderAttributes.Width);

                outCmd(BinaryRenderer.ItemCode.Path);
                output(pt);

                outMarker();
                outMarker();
            }
        }

        /// <summary>
        /// Draw a MultiLine at screen resolution.
        /// </summary>
        /// <param name="g"></param>
        void handleMultiLine2D(Geometry g)
        {
            MultiLineString mls = g as MultiLineString;

            if (!mls.Visible)
            {
                return;
            }

            Color c = getFillColour();

            setLineColour(c);

             setThickness((int)__RenderAttributes.Width);

            // One Path item holds every member line, separated by markers.
            outCmd(BinaryRenderer.ItemCode.Path);

            int lineCount = mls.NumGeometries();

            for (int i = 0; i < lineCount; i++)
            {
                LineString ls = mls[i];

                // Members with any vertices are written, including a single point.
                if (ls.VertexCount > 0)
                {
                    System.Drawing.Point[] pt = __renderProperties.WorldCoordsToScreen(ls.VertexList);

                    // Draw the line
                    output(pt);

                    outMarker();
                }
            }
            outMarker();
        }

        /// <summary>
	    /// Render a MultiLine3D object.
	    /// </summary>
	    /// <param name="g"></param>
        void handleMultiLineStringZ(Geometry g)
        {
            MultiLineStringZ mls = g as MultiLineStringZ;

            if (!mls.Visible) { return; }

            Color c = getFillColour();

            setLineColour(c);
            setThickness((int)__RenderAttributes.Width);

            outCmd(BinaryRenderer.ItemCode.Path);

		    int lineCount = mls.NumGeometries();

		    for(int i = 0 ; i < lineCount ; i++)
		    {
			    LineStringZ ls = mls[i];

			    if(ls.VertexCount > 0)
			    {
				    // 3D lines go through float screen points, which are truncated only when
				    // written.
				    PointF[] pt = __renderProperties.WorldCoordsToScreenF(ls.VertexList);

                    // Draw the line
                    output(pt);

                    outMarker();
                }
            }
            outMarker();
        }
        #endregion

        public void Dispose()
        {
            if (gfx != null)
            {
                gfx.Dispose();
                gfx = null;
            }
            if (dummy != null)
            {
                dummy.Dispose();
                dummy = null;
            }
        }

        public bool ValidateRenderer()
        {
            return true;
        }

        public System.Drawing.Image GetSnapshot()
        {
            return null;
        }

        public bool SupportsPartialDraw
        {
            get
            {
                return false;
            }
        }

        public void EndDraw(Rectangle clip)
        {
        }

        public RendererType RendererType
        {
            get
            {
                // This reports RendererType.XAML to callers.
                return RendererType.XAML;
            }
        }
        bool sameAsBg = false;
        public bool FlipColoursSameAsBG
        {
            get
            {
                return sameAsBg;
            }
            set
            {
                sameAsBg = value;
            }
        }

        public bool RequiresSeparateOffsets
        {
            get { return false; }
        }

        SPoint3D offset;
        public SPoint3D Offset
        {
            get
            {
                return offset;
            }
            set
            {
                offset = value;
            }
        }

        DrapeSet dd = null;
        public DrapeSet DrapeSet
        {
            get
            {
                return dd;
            }
            set
            {
                dd = value;
            }
        }
        #region Annotation methods
        /// <summary>
        /// Graphics object used to measure annotation text
        /// </summary>
        /// 
        System.Drawing.Graphics gfx = null;
        System.Drawing.Bitmap dummy = null;

        public void StartAnnotation()
        {
            if (gfx == null)
            {
                dummy = new Bitmap(1, 1);
                // The measuring Graphics is created once and reused for every MeasureString call.
                gfx = Graphics.FromImage(dummy);
            }
        }

        /// <summary>
        /// This method is required by the Annotation class, to draw images at screen resolution
        /// </summary>
        /// <param name="image">Image to draw</param>
        /// <param name="x">X position of text</param>
        /// <param name="y">Y position of text</param>
        public void DrawImageUnscaled(System.Drawing.Image image, int x, int y)
        {
            
        }

        /// <summary>
        /// This method is required by the Annotation class, to draw images at screen resolution
        /// </summary>
        /// <param name="image">Image to draw</param>
        /// <param name="x">X position of text</param>
        /// <param name="y">Y position of text</param>
        /// <param name="vx">Vector, X axis graph space</param>
        /// <param name="vy">Vector, Y axis graph space</param>
        public void DrawImageUnscaled(System.Drawing.Image image, int x, int y, PointF vx, PointF vy)
        {

        }

        public SizeF MeasureString(string text, Font font)
        {
            // StartAnnotation must have been called first, because gfx is created there.
            SizeF size = gfx.MeasureString(text, font);

            return size;
        }

        public void DrawString(string text, Font font, Color color, int TextBorderWidth, int TextPadding, Color TextBorderColor, Color TextBackgroundColor, PointF bp, PointF vx, PointF vy, int haloWidth, Color haloColour)
        {
            // When clipping is on, a label is dropped whole if its base point lies outside the
            // control. There is no partial clipping of text.
            if (__polygon != null)
            {
                if (bp.X < 0 || bp.Y < 0 || bp.X > __renderProperties.Control.Width || bp.Y > __renderProperties.Control.Height)
                {
                    return;
                }
            }
            // Font and colour items come before the Text item, so the receiver already has them
            // when the text arrives.
            setFont(font);
            setFontColour(color);

            // Text item layout: the string, the base point as two shorts, then the rotation in
            // degrees as a float.
            outCmd(BinaryRenderer.ItemCode.Text);
            outString(text);
            outPointF(bp);
            // A baseline along +x is written as exactly 0.
            if (vx.Y == 0 && vx.X > 0)
            {
                outFloat(0);
            }
            else
            {
                // Rotation in degrees from the baseline vector. For example, vx = (0, 1) gives 90,
                // and vx = (-1, 0) gives 180.
                outFloat((float)(Math.Atan2(vx.Y, vx.X) * 180 / Math.PI));
            }
        }
        
        public void DrawString(string text, Font font, Color color, int TextBorderWidth, int TextPadding, Color TextBorderColor, Color TextBackgroundColor, PointF bp, int haloWidth, Color haloColour)
        {
        }
        /// <summary>
        /// Draw a line to the display area at screen resolution
        /// </summary>
        /// <param name="pen">Drawing pen attributes</param>
        /// <param name="pfa">Start of line</param>
        /// <param name="pfb">End of line</param>
        public void DrawLine(Pen pen, PointF pfa, PointF pfb)
        {
            // Pen colour and width go through the same change-only caches as geometry lines.
            setLineColour(pen.Color);
            setThickness((int)pen.Width);

            outCmd(BinaryRenderer.ItemCode.Path);
            // A single segment is written as one point list holding both ends, without dropping
            // duplicates.
            outPointF(pfa);
            outPointF(pfb);
            outMarker();

            // The second marker ends the Path item.
            outMarker();
        }

        /// <summary>
        /// Draw a rectangle; produces no output in this renderer
        /// </summary>
        /// <param name="pen">Drawing pen attributes</param>
        /// <param name="rect">Rectangle to draw</param>
        public void DrawRectangle(Pen pen, Rectangle rect)
        {
        }

        /// <summary>
        /// Fill a rectangle; produces no output in this renderer
        /// </summary>
        /// <param name="brush">Fill brush</param>
        /// <param name="rect">Rectangle to fill</param>
        public void FillRectangle(Brush brush, Rectangle rect)
        {
        }

        /// <summary>
        /// Draw a pie; produces no output in this renderer
        /// </summary>
        public void DrawPie(Pen pen, Rectangle rect, float startAngleDeg, float sweepDeg)
        {
        }

        /// <summary>
        /// Fill a pie; produces no output in this renderer
        /// </summary>
        public void FillPie(Brush brush, Rectangle rect, float startAngleDeg, float sweepDeg)
        {
        }

        /// <summary>
        /// Draw a donut; produces no output in this renderer
        /// </summary>
        public void DrawDonut(Pen pen, Rectangle rect, Rectangle inner, float startAngleDeg, float sweepDeg)
        {
        }

        /// <summary>
        /// Fill a donut; produces no output in this renderer
        /// </summary>
        public void FillDonut(Brush brush, Rectangle rect, Rectangle inner, float startAngleDeg, float sweepDeg)
        {
        }
        #endregion
    }
}
