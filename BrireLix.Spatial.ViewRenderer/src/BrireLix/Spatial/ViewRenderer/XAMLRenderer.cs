/*
 * Converts map and scene geometry into markup elements such as Polygon, Polyline, MultiPolygon and
 * Label, written as text through a BinaryWriter to an output stream that can be gzip-compressed.
 * The constructor fills a table that maps each geometry type to a handler. Draw clips a geometry
 * to the visible screen area when clipping is on, reduces it to its base object and sends it to
 * the handler registered for its exact runtime type. Each handler converts world vertices to
 * screen coordinates through the RenderProperties and prints one element. Calls must run in order:
 * StartDraw opens the writer and builds the clip polygon, then Draw and annotation calls, then
 * EndDraw flushes and releases the writer; StartAnnotation must run before MeasureString.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.IO.Compression;
using BrireLix.Spatial;
using Point = BrireLix.Spatial.SqlServer.Point;

namespace BrireLix.Spatial.ViewRenderer
{
	/// <summary>
	/// A IViewRenderer class that renders to a XAML output stream. 
	/// </summary>
	public class XAMLRenderer : IViewRenderer
	{
	#region Construction
		/// <summary>
		/// Initializes a new instance of the <see cref="XAMLRenderer"/> class.
		/// </summary>
		/// <param name="rp">The <see cref="RenderProperties"/> object to use for rendering.</param>
		public XAMLRenderer(RenderProperties rp)
		{
			// m_rp is not checked here; GetColour, StartDraw and every handler read it for
			// coordinate conversion and control size, so a null value only fails at the first
			// draw.
			m_rp = rp;
			SetUpHandlerFunctions();
		}

		/// <summary>
		/// Dictionary.Add throws if a type is registered twice, so this must run once per instance;
		/// only the constructor calls it.
		/// </summary>
		private void SetUpHandlerFunctions()
		{
			// Draw and DrawGeometryCollection look up the exact runtime type, so a subclass gets
			// no handler from its base type's entry and must be registered itself.
			Handlers.Add( typeof(TinZ), new RenderHandler(DrawTin) ) ;
			Handlers.Add( typeof(Arc), new RenderHandler(DrawArc) ) ;
			Handlers.Add( typeof(ArcZ), new RenderHandler(DrawArcZ) ) ;
			Handlers.Add( typeof(LineString), new RenderHandler(DrawLineString) ) ;
			Handlers.Add( typeof(LineStringZ), new RenderHandler(DrawLineStringZ) );
			Handlers.Add(typeof(MultiLineString), new RenderHandler(DrawMultiLineString));
			Handlers.Add(typeof(MultiLineStringZ), new RenderHandler(DrawMultiLineStringZ));
			Handlers.Add( typeof(Box3D), new RenderHandler(DrawBox3D));
			Handlers.Add( typeof(GeometryCollection), new RenderHandler(DrawGeometryCollection) );
			Handlers.Add( typeof(Polygon), new RenderHandler(DrawPolygon) ) ;
			Handlers.Add( typeof(MultiPolygon), new RenderHandler(DrawMultiPolygon) ) ;
			Handlers.Add( typeof(MultiPoint), new RenderHandler(DrawMultiPoint) ) ;
			Handlers.Add( typeof(MultiPointZ), new RenderHandler(DrawMultiPointZ) );
			Handlers.Add( typeof(Point), new RenderHandler(DrawPoint) ) ;
			Handlers.Add( typeof(PointZ), new RenderHandler(DrawPointZ) );
			// DrawTin reads its argument through an as-cast to TinZ, so each type routed to it
			// must be a TinZ at runtime for its facets to be reached.
			Handlers.Add( typeof(Tetrahedron), new RenderHandler(DrawTin) ) ;
			Handlers.Add( typeof(Spheroid), new RenderHandler(DrawTin) );
			Handlers.Add( typeof(Cone), new RenderHandler(DrawTin) );
			Handlers.Add( typeof(OpenCone), new RenderHandler(DrawTin) );
			Handlers.Add( typeof(Cap), new RenderHandler(DrawTin) );
			Handlers.Add( typeof(Disc), new RenderHandler(DrawTin) );
			Handlers.Add( typeof(Ellipse), new RenderHandler(DrawEllipse) );
			Handlers.Add( typeof(Wall), new RenderHandler(DrawTin) );
			Handlers.Add( typeof(Dump), new RenderHandler(DrawTin) );
			Handlers.Add( typeof(Image2D), new RenderHandler(DrawImage2D) );
			Handlers.Add( typeof(Image3D), new RenderHandler(DrawImage3D) );
			// An object whose base object is exactly Geometry reaches a handler that writes
			// nothing, rather than raising the unhandled-type exception.
			Handlers.Add( typeof(Geometry), new RenderHandler(DrawGeometry) );
			Handlers.Add( typeof(PolygonZ), new RenderHandler(DrawPolygonZ) );
			Handlers.Add( typeof(MultiPolygonZ), new RenderHandler(DrawMultiPolygonZ) );
			Handlers.Add( typeof(DynamicGeometry), new RenderHandler(DrawDynamicGeometry));
		}

		/// <summary>
		/// Sends the generated geometry back through Draw, so it is clipped and dispatched like any
		/// top-level geometry; a null generated geometry produces no output.
		/// </summary>
		private void DrawDynamicGeometry(Geometry g)
		{
			DynamicGeometry dg = (DynamicGeometry)g;
			Geometry cg = dg.GeneratedGeometry;

			if(cg != null)
				Draw(cg);
		}
		#endregion

		#region Fields
		private Color m_AmbientColour = Color.White;
		private RenderProperties m_rp = null;
		/// <summary>
		/// GetColour scales the attribute alpha by 1 minus this value, so only values from 0 to 1
		/// keep the alpha within what Color.FromArgb accepts.
		/// </summary>
		private float m_transparency = 0.0f;
		/// <summary>
		/// The property setters copy into these held instances through Assign, so the getters
		/// always return the same three objects.
		/// </summary>
		private PerspectiveTransform m_model = new PerspectiveTransform(0.0, 0.0, 0.0);
		private PerspectiveTransform m_view = new PerspectiveTransform();
		private PerspectiveTransform m_projection = new PerspectiveTransform();
		private FillMode m_fillMode = FillMode.Solid;
		private int m_DepthBias = 0;
		/// <summary>
		/// Left null, StartDraw creates a MemoryStream here, and later draws keep writing to that
		/// same stream.
		/// </summary>
		private Stream m_OutputStream = null;
		/// <summary>
		/// Rebuilt on every StartDraw from the control size at that moment; changing ClipOutput
		/// takes effect only at the next StartDraw.
		/// </summary>
		private Polygon m_Clipper = null;
		private bool m_ClipOutput = false;
		private bool m_bCompressOutput = false;
		/// <summary>
		/// Holds a writer only between StartDraw and EndDraw; every Print overload writes through
		/// it without checking for null.
		/// </summary>
		private BinaryWriter m_bw = null;
		private bool m_bBusyDrawing = false;
		private bool m_bCancelDraw = false;
		/// <summary>
		/// Exposed through Handlers, so callers can add or replace entries after construction.
		/// </summary>
		private Dictionary<Type, RenderHandler> m_h = new Dictionary<Type, RenderHandler>() ;
		private DrapeSet m_DrapeSet;
		private RenderAttributes m_Attributes;
		#endregion

		#region Props
		/// <summary>
		/// Global transparency setting
		/// </summary>
		/// <value>The transparency.</value>
		public float Transparency
		{
			get
			{
				return m_transparency;
			}
			/// <summary>
			/// Sets the transparency.
			/// </summary>
			/// <value>The transparency.</value>
			set
			{
				m_transparency = value;
			}
		}

		/// <summary>
		/// Gets the colour.
		/// </summary>
		/// <returns></returns>
		private Color GetColour()
		{
			Color c;

			// Exact zero skips the alpha math and keeps the attribute colour's own alpha. Example:
			// transparency 0.25 with attribute alpha 200 gives 200 × 0.75 = 150.
			if(m_transparency == 0.0)
				c = RenderAttributes.Colour.Color();
			else
			{
				double alpha = 1.0 - m_transparency;
				c = Color.FromArgb((int)(m_Attributes.Colour.A*alpha), m_Attributes.Colour.Color());
			}

			// Only when FlipColoursSameAsBG is set is the colour passed to FlipIfEqual together
			// with the control's background colour; otherwise it is used as is.
			Color color = FlipColoursSameAsBG ? c.FlipIfEqual(m_rp.Control.BackColor) : c;
			return color;
		}

		/// <summary>
		/// This function is called when the PView panel is resized and provides the renderer an opportunity
		/// to resize its rendering context if necessary
		/// </summary>
		public void Resize()
		{
		}

		/// <summary>
		/// Gets or sets the model transform.
		/// </summary>
		/// <value>The model transform.</value>
		public PerspectiveTransform ModelTransform
		{
			get
			{
				return m_model;
			}
			set
			{
				// Copies into the existing instance rather than replacing the field, so references
				// taken from the getter stay live.
				m_model.Assign(value);
			}
		}

		/// <summary>
		/// Gets or sets the view transform.
		/// </summary>
		/// <value>The view transform.</value>
		public PerspectiveTransform ViewTransform
		{
			get
			{
				return m_view;
			}
			set
			{
				m_view.Assign(value);
			}
		}

		/// <summary>
		/// Gets or sets the projection transform.
		/// </summary>
		/// <value>The projection transform.</value>
		public PerspectiveTransform ProjectionTransform
		{
			get
			{
				return m_projection;
			}
			set
			{
				m_projection.Assign(value);
			}
		}

		/// <summary>
		/// Gets the current LightList
		/// </summary>
		public ILightList LightList
		{
			get
			{
				return null;
			}
		}
		

		/// <summary>
		/// Gets or sets the ambient colour.
		/// </summary>
		/// <value>The ambient colour.</value>
		public Color AmbientColour
		{
			get
			{
				return m_AmbientColour;
			}
			set
			{
				m_AmbientColour = value;
			}
		}
		/// <summary>
		/// Fill mode desired for polygons and facets
		/// </summary>
		public FillMode FillMode
		{
			get
			{
				return m_fillMode;
			}
			set
			{
				m_fillMode = value;
			}
		}
		
		/// <summary>
		/// Gets or sets the depth bias.
		/// </summary>
		public int DepthBias
		{
			get
			{
				return m_DepthBias;
			}
			set
			{
				m_DepthBias = value;
			}
		}

		/// <summary>
		/// Gets or sets the drape set.
		/// </summary>
		/// <value>The drape set.</value>
		public DrapeSet DrapeSet
		{
			set { m_DrapeSet = value; }
			get { return m_DrapeSet; }
		}
    #endregion
    #region Private Methods
        /// <summary>
        /// Writes the number wrapped in double quotes with no attribute name; the line handlers use
        /// it for the width after the colour.
        /// </summary>
        private void PrintIntType(int type)
        {
            Print("\"");
            PrintInt(type);
            Print("\"");
        }
        /// <summary>
        /// Returns its argument unchanged so callers can write the print and the assignment in one
        /// step.
        /// </summary>
        private Color PrintColour(Color c)
        {
            Print("\"");
            PrintColourHelper(c);
            Print("\"");
            return c;
        }
        /// <summary>
        /// Writes a c="…" fragment; the polygon handlers place it inside their single-quoted f1c
        /// attribute.
        /// </summary>
        private Color Print(Color c)
        {
            Print("'c=\"");
            PrintColourHelper(c);
            Print("\"");
            return c;
        }
        /// <summary>
        /// A colour built from a known name prints that name, such as Red. Any other colour prints
        /// # and its ARGB value as eight uppercase hex digits, alpha first: alpha 128 with pure red
        /// gives #80FF0000. Colours from Color.FromArgb print in hex even when their values match a
        /// named colour.
        /// </summary>
        private Color PrintColourHelper(Color c)
        {
            if(c.IsNamedColor)
                Print(c.Name);
            else
            {
                Print('#');
                Print(c.ToArgb().ToString("X8"));
            }

            return c;
        }

        /// <summary>
        /// Written in the invariant culture, so the decimal separator is always a point.
        /// </summary>
        private void Print(float a)
        {
            Print(a.ToString(System.Globalization.CultureInfo.InvariantCulture));
        }

        private void PrintInt(int i)
        {
            Print(i.ToString());
        }
        private void Print(PointF[] points)
        {
            Print(points, 0);
        }

        /// <summary>
        /// Only consecutive repeats are dropped, and they are compared before truncation. The
        /// sentinel ensures the first point in the range is always written. Example:
        /// (1,1),(1,1),(2,3) prints "1,1 2,3 ", while (1.2,1) followed by (1.7,1) prints "1,1 1,1
        /// ".
        /// </summary>
        private void Print(PointF[] points, int start)
        {
            PointF last = new PointF(Single.MaxValue, Single.MaxValue);

            for(int i=start; i<points.GetLength(0); i++)
            {
                PointF p = points[i];

                if(p.X != last.X || p.Y != last.Y)
                {
                    Print(p);
                    last = p;
                }
            }
        }
        /// <summary>
        /// The cast truncates toward zero: 12.9 becomes 12 and -0.5 becomes 0. Each point ends with
        /// a space separator.
        /// </summary>
        private void Print(PointF p)
        {
            PrintInt((int)p.X);
            Print(',');
            PrintInt((int)p.Y);
            Print(' ');
        }

        private void Print(System.Drawing.Point[] p)
        {
            Print(p, 0);
        }

        /// <summary>
        /// Same consecutive-duplicate rule as the float overload, compared on whole screen pixels.
        /// </summary>
        private void Print(System.Drawing.Point[] points, int start)
        {
            System.Drawing.Point last = new System.Drawing.Point(Int32.MaxValue, Int32.MaxValue);

            for(int i=start; i<points.GetLength(0); i++)
            {
                System.Drawing.Point p = points[i];

                if(p.X != last.X || p.Y != last.Y)
                {
                    Print(p);
                    last = p;
                }
            }
        }

        private void Print(System.Drawing.Point p)
        {
            PrintInt(p.X);
            Print(',');
            PrintInt(p.Y);
            Print(' ');
        }
        #endregion

    #region IViewRenderer implementation
        /// <summary>
        /// Gets or sets the output stream.
        /// </summary>
        /// <value>The output stream.</value>
		public Stream OutputStream
		{
			get 
			{
				return m_OutputStream;
			}
			set
			{
				m_OutputStream = value;
			}
		}
        /// <summary>
        /// Prints the specified s.
        /// </summary>
        /// <param name="s">The s.</param>
		private void Print(string s)
		{
			// Writing a char array adds no length prefix; BinaryWriter.Write(string) would prefix
			// one and corrupt the text stream. Chars are encoded with the writer's encoding, UTF-8
			// by default.
			m_bw.Write(s.ToCharArray(), 0, s.Length);
		}
		/// <summary>
		/// Prints the specified c.
		/// </summary>
		/// <param name="c">The c.</param>
		private void Print(char c)
		{
			// BinaryWriter.Write(char) writes the encoded character alone, without a prefix.
			m_bw.Write(c);
		}


		/// <summary>
		/// Gets or sets a value indicating whether all output is to be clipped to the extents of the visible control
		/// </summary>
		/// <value><c>true</c> if [clip output]; otherwise, <c>false</c>.</value>
		public bool ClipOutput
		{
			get
			{
				return m_ClipOutput;
			}
			set
			{
				m_ClipOutput = value;
			}
		}

        /// <summary>
        /// Gets or sets a value indicating whether [use compression].
        /// </summary>
        /// <value><c>true</c> if [use compression]; otherwise, <c>false</c>.</value>
		public bool UseCompression
		{
			get 
			{
				return m_bCompressOutput;
			}
			set
			{
				m_bCompressOutput = value;
			}
		}
        /// <summary>
        /// Starts the draw.
        /// </summary>
        /// <param name="background">The background.</param>
		public void StartDraw(System.Drawing.Image background)
		{
			// The background image is not used. The stream is not reset, so each draw appends to
			// whatever it already holds.
			if(m_OutputStream == null)
			{
				m_OutputStream = new MemoryStream() ;
			}

			if(m_bCompressOutput)
			{
				// A new writer is wrapped around the same stream on every StartDraw. The output is
				// compressed only when UseCompression was set before this call.
				m_bw = new BinaryWriter(new GZipStream(m_OutputStream, CompressionMode.Compress, true));
			}
			else
			{
				m_bw = new BinaryWriter(m_OutputStream);
			}

			// The four control corners are mapped from screen to world and projected, and the
			// first corner is repeated to close the ring. The clip area therefore matches the view
			// at the moment StartDraw runs.
			if(m_ClipOutput)
				m_Clipper = new Polygon
				(
					new LineString 
					(
						m_rp.ScreenCoordsToWorld(0, 0).Project(),
						m_rp.ScreenCoordsToWorld(m_rp.Control.Width, 0).Project(),
						m_rp.ScreenCoordsToWorld(m_rp.Control.Width, m_rp.Control.Height).Project(),
						m_rp.ScreenCoordsToWorld(0, m_rp.Control.Height).Project(),
						m_rp.ScreenCoordsToWorld(0, 0).Project()
					)
				);
			else
				m_Clipper = null;
		}

		/// <summary>
		/// Ends the XAML output.
		/// </summary>
		public void EndDraw()
		{
			// The stream is flushed but not closed, so the caller keeps ownership of it. Any Print
			// call after this throws until the next StartDraw.
			m_bw.Flush();
			// Closing the gzip stream writes its final block; the output stream stays open.
			if (m_bw.BaseStream is GZipStream)
				m_bw.BaseStream.Dispose();
			m_bw = null;
			m_bCancelDraw = false;
		}
		/// <summary>
		/// Drawing status indicator. Must be asynchronously settable.
		/// </summary>
		/// <value><c>true</c> if [busy drawing]; otherwise, <c>false</c>.</value>
		public bool BusyDrawing
		{
			get
			{
				return m_bBusyDrawing;
			}
		}

		/// <summary>
		/// Draws the specified g.
		/// </summary>
		/// <param name="g">The g.</param>
        public void Draw(Geometry g)
        {
            // Once CancelDraw has run, every later Draw returns at once until EndDraw clears the
            // flag.
            if (m_bCancelDraw)
                return;

            try
            {
                m_bBusyDrawing = true;
                RenderHandler f;

                // The clipper is converted with g.MakeSame before the intersection. The base
                // object is taken afterwards, so dispatch uses the type of the clipped result.
                if (m_Clipper != null)
                    g = g.Intersection(g.MakeSame(m_Clipper));

                g = g.BaseObject();

				// An unregistered type raises SpatialVUException; the finally block still resets
				// the busy flag when that happens.
				if(Handlers.TryGetValue(g.GetType(), out f))
					f(g);
				else
					throw new SpatialVUException("Unhandled geometry type in Draw():" + g.GetType().ToString());
            }
            finally
            {
                m_bBusyDrawing = false;
            }
        }
        /// <summary>
        /// Cancels the draw.
        /// </summary>
        public void CancelDraw()
		{
			m_bCancelDraw = true;
		}
		/// <summary>
		/// Gets a value indicating whether this instance is draw cancelled.
		/// </summary>
		/// <value><c>true</c> if this instance is draw cancelled; otherwise, <c>false</c>.</value>
		public bool IsDrawCancelled
		{
			get
			{
				return m_bCancelDraw;
			}
		}
		/// <summary>
		/// Gets the handlers.
		/// </summary>
		/// <value>The handlers.</value>
		public Dictionary<Type, RenderHandler> Handlers
		{
			get
			{
				// Returns the live dictionary rather than a copy.
				return m_h;
			}
		}
		/// <summary>
		/// Gets or sets the render attributes used to render the geometry
		/// </summary>
		public RenderAttributes RenderAttributes
		{
			get
			{
				return m_Attributes;
			}
			set
			{
				m_Attributes = value;
			}
		}
    #endregion
    #region Geometry-specific methods
        /// <summary>
		/// Draws the specified g.
		/// </summary>
		/// <param name="g">The g.</param>
		private void DrawTin(Geometry g)
		{
			// A facet is skipped when the negated dot product of its normal with the view Z axis
			// is 0 or less. Example with Z = (0,0,1): normal (0,0,-1) gives 1 and is drawn, normal
			// (0,0,1) gives -1 and is skipped, and edge-on facets give 0 and are skipped.
			TinZ t = (g as TinZ);

			if(!t.Visible)
				return;

			if(t.Facets.Count > 0) 
			{
				Color c = GetColour();
				PointF[] p = new PointF[4];

				for(int i=0; i<t.Facets.Count; i++)
				{
					TinZ.Facet f = t.Facets[i];
					double crossProd = -f.Normal.Dot(m_rp.Axes.Z);

					if(crossProd <=0)
						continue;

					Color.FromArgb((int)c.A, (int)(c.R*crossProd), (int)(c.G*crossProd), (int)(c.B*crossProd)) ;
					// The first vertex is repeated to close the triangle. p[0] is printed on its
					// own and the rest from index 1, so the closing point is always written
					// because the duplicate check restarts from its sentinel.
					p[0] = m_rp.WorldCoordsToScreenF(f.Vertex1.Position);
					p[1] = m_rp.WorldCoordsToScreenF(f.Vertex2.Position);
					p[2] = m_rp.WorldCoordsToScreenF(f.Vertex3.Position);
					p[3] = m_rp.WorldCoordsToScreenF(f.Vertex1.Position);

					// Each visible facet becomes its own Polygon element filled with the unshaded
					// colour returned by GetColour.
					Print("<Polygon p='");
					Print(p[0]);
					Print("' ") ;
					Print(p, 1);
					Print("' f1c='");
					Print(c);
					Print("'/>");
				}
			}
        }

		/// <summary>
		/// Draws the specified g.
		/// </summary>
		/// <param name="g">The g.</param>
		private void DrawBox3D(Geometry g)
		{
			// Box3D goes through the same TinZ cast and facet loop as the solid types.
			DrawTin(g);
		}

		/// <summary>
		/// Draws the specified g.
		/// </summary>
		/// <param name="g">The g.</param>
        private void DrawArc(Geometry g)
		{
			Arc e = (g as Arc) ;

			if(!e.Visible)
				return;

			// Calls the handler directly rather than Draw, so the generated line string is neither
			// clipped again nor checked for cancellation.
			DrawLineString(e.ToLineString()) ;
		}
        /// <summary>
        /// Draws the specified g.
        /// </summary>
        private void DrawArcZ(Geometry g)
		{
			ArcZ a = (g as ArcZ);

			if(!a.Visible)
				return;

			// As in DrawArc, the converted line string bypasses Draw and its clipping.
			DrawLineStringZ(a.ToLineString());
		}

        /// <summary>
        /// Draws the specified g.
        /// </summary>
        /// <param name="g">The g.</param>
        private void DrawEllipse(Geometry g)
		{
			Ellipse e = g as Ellipse ;

			if(!e.Visible)
				return ;

			// The ellipse is written as an ordinary Polygon element built from its polygon
			// approximation.
			DrawPolygon(e.ToPolygon()) ;
		}

        /// <summary>
        /// Draws the specified g.
        /// </summary>
        /// <param name="g">The g.</param>
        private void DrawImage2D(Geometry g)
		{
		}

        /// <summary>
        /// Draws the specified g.
        /// </summary>
        /// <param name="g">The g.</param>
        private void DrawImage3D(Geometry g)
		{}
        /// <summary>
        /// Draws the specified g.
        /// </summary>
        private void DrawLineStringZ(Geometry g)
		{
			// At least two vertices are needed. Float screen coordinates are truncated when
			// printed, and the width is truncated too, so 2.7 becomes 2. Output shape: <Polyline
			// p='x,y ' x,y '"#FF0000FF""2"/>.
			LineStringZ l = g as LineStringZ;

			if(!l.Visible)
				return;

			if(l.VertexCount > 1)
			{
                double width = RenderAttributes.Width;
				PointF[] points = m_rp.WorldCoordsToScreenF(l.VertexList);
				Color col = GetColour();

				Print("<Polyline p='");
				Print(points[0]);
				Print("' ");
				Print(points, 1);
				Print("'");
				col = PrintColour(col);
				PrintIntType((int)width);
				Print("/>");
			}
        }

        /// <summary>
        /// Draws the specified g.
        /// </summary>
        /// <param name="g">The g.</param>
        private void DrawPolygon(Geometry g)
		{
			// Coordinates are whole screen pixels. Each interior ring follows the outer ring in
			// the same p attribute, introduced by i=. The outer ring needs more than one vertex,
			// or nothing is written.
			Polygon e = g as Polygon;

			if(!e.Visible)
				return;

			if(e.OuterRing.VertexCount > 1)
			{
                Color col = GetColour();

				Print("<Polygon p='");
				System.Drawing.Point[] points = m_rp.WorldCoordsToScreen(e.OuterRing.VertexList);
				Print(points[0]);
				Print("' ");
				Print(points, 1);

				for(int i=0; i<e.NumInteriorRings(); i++)
				{
					points = m_rp.WorldCoordsToScreen(e.InteriorRings[i].VertexList);

					Print("' i='");
					Print(points[0]);
					Print("' ");
					Print(points, 1);
				}

				Print("' f1c='");
				Print(col);
				Print("'/>");
			}
		}

		/// <summary>
		/// Draws the specified g.
		/// </summary>
		/// <param name="g">The g.</param>
		private void DrawMultiPolygon(Geometry g)
		{
			// An empty collection writes nothing. Members whose outer ring has two or fewer
			// vertices are skipped, and every kept outer ring and interior ring is introduced by
			// i= within a single element sharing one fill colour.
			MultiPolygon e = g as MultiPolygon ;

			if(!e.Visible)
				return;

			if(e.NumGeometries() == 0)
				return;

            Color col = GetColour();
			int nGeoms = e.NumGeometries();

			Print("<MultiPolygon p='");
			
			for(int i=0; i<nGeoms; i++)
			{
				Polygon p = e[i];

				// Requires at least three outer vertices here, a stricter limit than the
				// single-polygon handler's two.
				if(p.OuterRing.VertexCount <= 2)
					continue;

				Print("' i='");
				System.Drawing.Point[] points = m_rp.WorldCoordsToScreen(p.OuterRing.VertexList);
				Print(points[0]);
				Print("' ");
				Print(points, 1);

				int nInner = p.NumInteriorRings();

				for(int j=0; j<nInner; j++)
				{
					points = m_rp.WorldCoordsToScreen(p.InteriorRings[j].VertexList);
					Print("' i='");
					Print(points[0]);
					Print("' ");
					Print(points, 1);
				}
			}

			Print("' f1c='");
			Print(col);
			Print("'/>");
		}

		/// <summary>
		/// Registered for the base Geometry type and writes nothing.
		/// </summary>
		private void DrawGeometry(Geometry g)
		{
		}
		/// <summary>
		/// Draws the specified g.
		/// </summary>
		/// <param name="g">The g.</param>
        private void DrawPoint(Geometry g)
		{
			// Points produce no markup in this renderer; only the visibility check runs.
			Point p = g as Point;

			if(!p.Visible)
				return;
		}

		/// <summary>
		/// Draws the specified g.
		/// </summary>
		/// <param name="g">The g.</param>
        private void DrawPointZ(Geometry g)
		{
			PointZ p = g as PointZ;

			if(!p.Visible)
				return ;
		}

        /// <summary>
        /// Draws the specified g.
        /// </summary>
        /// <param name="g">The g.</param>
        private void DrawMultiPoint(Geometry g)
		{
			// Highlighted and NumPoints are read and their results discarded; no markup is written
			// for multipoints.
			MultiPoint p = g as MultiPoint ;

			if(!p.Visible)
				return ;

			_ = p.Highlighted;
			p.NumPoints() ;
		}

		/// <summary>
		/// Draws the specified g.
		/// </summary>
		/// <param name="g">The g.</param>
        private void DrawMultiPointZ(Geometry g)
		{
			MultiPointZ p = g as MultiPointZ;
			
			if(!p.Visible)
				return;

			_ = p.Highlighted;
			p.NumPoints();
        }

        /// <summary>
        /// Draws the specified g.
        /// </summary>
        private void DrawLineString(Geometry g)
		{
			// Integer-pixel counterpart of DrawLineStringZ, with the same element layout, width
			// truncation and two-vertex minimum.
			LineString l = g as LineString ;
			
			if(!l.Visible)
				return ;

			if(l.VertexCount > 1)
			{
                double width = RenderAttributes.Width;
				System.Drawing.Point[] points = m_rp.WorldCoordsToScreen(l.VertexList) ;
				Color c = GetColour();

                Print("<Polyline p='");
                Print(points[0]);
                Print("' ");
                Print(points, 1);
                Print("'");
                c = PrintColour(c);
                PrintIntType((int)width);
                Print("/>");
			}
		}

		/// <summary>
		/// Draws the specified g.
		/// </summary>
        /// <param name="g">The g.</param>
        private void DrawMultiLineStringZ(Geometry g)
		{
			// All parts go into one Polyline element, each introduced by i=. Parts with no
			// vertices are skipped, which keeps points[0] from indexing an empty array. A
			// single-vertex part is still written, and a collection with no parts still emits an
			// element with an empty p attribute.
			MultiLineStringZ m = g as MultiLineStringZ;


			if(!m.Visible)
				return ;

            Color c = GetColour();
            Print("<Polyline p='");
            LineStringZ l;

            for(int i=0; i<m.NumGeometries(); i++)
            {
                l = m[i];

                if(l.VertexCount > 0)
                {
                    PointF[] points = m_rp.WorldCoordsToScreenF(l.VertexList);

                    Print("' i='");
                    Print(points[0]);
                    Print("' ");
                    Print(points, 1);
                }
            }

            Print("' f1c='");
            c = PrintColour(c);
			double width = RenderAttributes.Width;
			PrintIntType((int)width);
            Print("/>");
		}

		/// <summary>
		/// Draws the specified g.
		/// </summary>
		/// <param name="g">The g.</param>
        private void DrawMultiLineString(Geometry g)
		{
			// Integer-pixel counterpart of DrawMultiLineStringZ, with the same part rules.
			MultiLineString m = g as MultiLineString ;
			
			if(!m.Visible)
				return ;

            Color c = GetColour();
            Print("<Polyline p='");
            LineString l;

            for(int i=0; i<m.NumGeometries(); i++)
            {
                l = m[i];

                if(l.VertexCount > 0)
                {
                    System.Drawing.Point[] points = m_rp.WorldCoordsToScreen(l.VertexList);

                    Print("' i='");
                    Print(points[0]);
                    Print("' ");
                    Print(points, 1);
                }
            }

            Print("' f1c='");
            c = PrintColour(c);
            double width = RenderAttributes.Width;
			PrintIntType((int)width);
            Print("/>");
		}

        /// <summary>
        /// Draws the specified g.
        /// </summary>
        /// <param name="g">The g.</param>
        private void DrawGeometryCollection(Geometry g)
		{
			// Members are dispatched straight from the handler table rather than through Draw.
			// They are not clipped individually, the cancel flag is not checked between them, and
			// the busy flag is left untouched. An unregistered member type throws the same
			// exception as Draw.
			GeometryCollection geometries = g as GeometryCollection;

			foreach(Geometry geom in geometries)
			{
				RenderHandler f;
				
				if(Handlers.TryGetValue(geom.BaseObject().GetType(), out f))
					f(geom.BaseObject());
				else
					throw new SpatialVUException("Unhandled geometry type in Draw():" + geom.BaseObject().GetType().ToString());
			}
		}

		/// <summary>
		/// Draws the specified g.
		/// </summary>
		/// <param name="g">The g.</param>
		private void DrawPolygonZ(Geometry g)
		{
			// Same output as DrawPolygon, used for the 3D polygon type.
			PolygonZ e = g as PolygonZ;

			if(!e.Visible)
				return;

			if(e.OuterRing.VertexCount > 1)
			{
				Color col = GetColour();

				Print("<Polygon p='");
				System.Drawing.Point[] points = m_rp.WorldCoordsToScreen(e.OuterRing.VertexList);
				Print(points[0]);
				Print("' ");
				Print(points, 1);

				for(int i=0; i<e.NumInteriorRings(); i++)
				{
					points = m_rp.WorldCoordsToScreen(e.InteriorRings[i].VertexList);

					Print("' i='");
					Print(points[0]);
					Print("' ");
					Print(points, 1);
				}

				Print("' f1c='");
				Print(col);
				Print("'/>");
			}
		}

		/// <summary>
		/// Draws the specified g.
		/// </summary>
		/// <param name="g">The g.</param>
        private void DrawMultiPolygonZ(Geometry g)
		{
			// Unlike DrawMultiPolygon, each member is written as a separate Polygon element.
			// DrawPolygonZ reads its argument through an as-cast, so MakeSame must return a
			// PolygonZ.
			MultiPolygonZ e = g as MultiPolygonZ;

			if(!e.Visible)
				return;

			int nGeoms = e.NumGeometries();

			for(int i=0; i<nGeoms; i++)
			{
				PolygonZ p = e[i];

                DrawPolygonZ(e.MakeSame(p)) ;
			}
		}
    #endregion
    #region IDisposable Members

        /// <summary>
        /// Releases unmanaged resources and performs other cleanup operations before the
        /// <see cref="IViewRenderer"/> is reclaimed by garbage collection.
        /// </summary>
		public void Dispose()
		{
			m_gMeasureString?.Dispose();
			m_tempStringBitmap?.Dispose();
			m_gMeasureString = null;
			m_tempStringBitmap = null;
		}

        #endregion
        #region IViewRenderer Members

        /// <summary>
        /// Validates the renderer.
        /// </summary>
        /// <returns></returns>
		public bool ValidateRenderer()
		{
			// No setup is required, so the renderer always reports itself as valid.
			return true;
		}

        /// <summary>
        /// Snapshots are not supported by this renderer; always returns null.
        /// </summary>
        /// <returns></returns>
		public System.Drawing.Image GetSnapshot()
		{
			return null;
        }

        #endregion
        #region IViewRenderer Members


        /// <summary>
        /// Gets a values indicating whether this renderer object supports partial/incremental
        /// drawing of views.
        /// </summary>
        /// <value>false</value>
        public bool SupportsPartialDraw
        {
            // Callers must therefore redraw the whole scene; the clip overload of EndDraw writes
            // nothing and leaves the writer open.
            get { return false; }
        }

        /// <summary>
        /// Redraw *part of* the view scene.
        /// </summary>
        /// <param name="clip">A rectangle in viewport coordinates (east-north-up)</param>
        public void EndDraw(Rectangle clip)
        {
        }

        #endregion

        #region IViewRenderer Members

        /// <summary>
        /// Describes the type of rendering context
        /// </summary>
        public RendererType RendererType
        {
            get 
            { 
                return RendererType.XAML ;
            }
		}
        #endregion
        #region IViewRenderer Members


        /// <summary>
        /// Determines how renderers with a white background treat pure white anti-aliasing artefacts.
        /// When true they render them as pure black. This shoud help with the printing lines and text in white
        /// on a black printer.
        /// N.B. This doesn't cover shading..
        /// </summary>
		private bool m_bMonochromeOutput = false;
		/// <summary>
		/// Only GetColour reads this flag, so geometry colours can be flipped, while label and
		/// DrawLine colours are always printed as given.
		/// </summary>
		public bool FlipColoursSameAsBG
		{
			get 
			{
				return m_bMonochromeOutput;
			}
			set
			{
				m_bMonochromeOutput = value;
			}
		}
        #region IViewRenderer Members


        /// <summary>
        /// Gets the flag indicating that this renderer requires (some) geometry be projected 
		/// to viewport coordinates before rendering.
        /// </summary>
        public bool RequiresSeparateOffsets
        {
            get { return false; }
        }
        #endregion

        #region IViewRenderer Members


        /// <summary>
        /// Offsets are not supported by this renderer.
        /// </summary>
        /// <value>The offset.</value>
        public SPoint3D Offset
        {
            // Both accessors throw NotSupportedException, consistent with RequiresSeparateOffsets
            // being false.
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }
        #endregion
        #endregion
        #region Annotation Members
        /// <summary>
        /// Created by StartAnnotation; MeasureString throws a NullReferenceException until that has
        /// run.
        /// </summary>
        private System.Drawing.Graphics m_gMeasureString = null;
        private System.Drawing.Bitmap m_tempStringBitmap = null;
        public void StartAnnotation()
        {
            // Only the first call creates the measuring surface; later calls reuse it.
            if(m_gMeasureString == null)
            {
                m_tempStringBitmap = new Bitmap(1, 1);
                m_gMeasureString = Graphics.FromImage(m_tempStringBitmap);
            }
        }

        public void DrawImageUnscaled(System.Drawing.Image image, int x, int y)
        {}

        public void DrawImageUnscaled(System.Drawing.Image image, int x, int y, PointF vx, PointF vy)
        {}

        /// <summary>
        /// Measures with GDI+ on a one-pixel bitmap, so the size is in that surface's default units
        /// rather than markup units.
        /// </summary>
        public SizeF MeasureString(string text, Font font)
        {
            SizeF s = m_gMeasureString.MeasureString(text, font);
            return s;
        }

        /// <summary>
        /// Draws a text string on the XAML plane
        /// </summary>
        /// <param name="text">The text.</param>
        /// <param name="font">The font.</param>
        /// <param name="color">The color.</param>
        /// <param name="TextBorderWidth">Width of the text border.</param>
        /// <param name="TextPadding">The text padding.</param>
        /// <param name="TextBorderColor">Color of the text border.</param>
        /// <param name="TextBackgroundColor">Color of the text background.</param>
        /// <param name="bp">The bp.</param>
        /// <param name="vx">The vx.</param>
        /// <param name="vy">The vy.</param>
        /// <param name="haloWidth">Width of the halo.</param>
        /// <param name="haloColour">Color of the halo.</param>
        public void DrawString(string text, Font font, Color color, int TextBorderWidth, int TextPadding, Color TextBorderColor, Color TextBackgroundColor, PointF bp, PointF vx, PointF vy, int haloWidth, Color haloColour)
		{
			// The clipper's presence stands in for clipping being on. The base point is tested in
			// screen coordinates, and a point exactly on the right or bottom edge is kept.
			if(m_Clipper != null)
			{
			    if(bp.X <0 || bp.Y <0 || bp.X > m_rp.Control.Width || bp.Y > m_rp.Control.Height)
				    return;
			}
			
			// The ampersand must be escaped first; otherwise the entities added for <, > and
			// apostrophe would be escaped a second time, for example &lt; becoming &amp;lt;.
			text = text.Replace("&", "&amp;") ;
			text = text.Replace("<", "&lt;") ;
			text = text.Replace(">", "&gt;");
			// The apostrophe is replaced because every attribute value here is delimited with
			// single quotes.
			text = text.Replace("'", "&#39;");

            // Border, padding, background, halo and vy are not written; only the text, font,
            // colour, position and rotation reach the output.
            Print("<Label ");
            Print("Content ='");
            Print(text);
            Print("'");
            Print(" ");
            Print("FontFamily ='");
            Print(font.FontFamily.Name);
            Print("'");
            Print(" ");
            Print("FontSize ='");
            // Font.Size is in the font's own unit.
            Print(font.Size);
            Print("'");
            Print(" ");
            Print("FontStyle ='");
            Print(font.Italic ? "Italic" : "Normal");
            Print("'");
            Print(" ");
            Print("FontWeight ='");
            Print(font.Bold ? "Bold" : "Normal");
            Print("'");
            Print(" ");
            Print("Foreground ='");
            PrintColourHelper(color);
            Print("'");
            Print(" ");
            Print("Canvas.Left ='");
            Print(bp.X);
            Print("'");
            Print(" ");
            Print("Canvas.Top ='");
            Print(bp.Y);
            Print("'");
            Print(" ");

            // A baseline pointing straight right needs no transform. Otherwise the angle comes
            // from Atan2: vx=(0,1) gives rotate(90deg), vx=(-1,0) gives 180, and vx=(0,0) gives 0.
            if(vx.Y == 0 && vx.X>0)
            {
                Print("/>");
            }
            else
            {
                Print("RenderTransform = ");
                Print("'");
                Print("rotate(");
                Print((float)(Math.Atan2(vx.Y, vx.X) * 180 / Math.PI));
                Print("deg");
                Print(")");
                Print("'");
                Print(">");
            }
        }

        /// <summary>
        /// This overload writes nothing.
        /// </summary>
        public void DrawString(string text, Font font, Color color, int TextBorderWidth, int TextPadding, Color TextBorderColor, Color TextBackgroundColor, PointF bp, int haloWidth, Color haloColour)
        {}


        /// <summary>
        /// Draws a line with end coordinates in viewport (screen) units
        /// </summary>
        /// <param name="pfa">Point A in screen units</param>
        /// <param name="pfb">Point B in screen units</param>
        public void DrawLine(Pen pen, PointF pfa, PointF pfb)
        {
            // Both screen points are truncated to whole pixels without the duplicate check. The
            // pen colour and width follow, each in double quotes.
            Print("<Polyline Points= ");
            Print(pfa);
            Print(" ");
            Print(pfb);
            PrintColour(pen.Color);
            PrintIntType((int)pen.Width);
            Print("/>");
        }

        /// <summary>
        /// Rectangle, pie and donut calls write nothing in this renderer.
        /// </summary>
        public void DrawRectangle(Pen pen, Rectangle rect)
        {}

        public void FillRectangle(Brush brush, Rectangle rect)
        {}

        public void DrawPie(Pen pen, Rectangle rect, float startAngleDeg, float sweepDeg)
        {}

        public void FillPie(Brush brush, Rectangle rect, float startAngleDeg, float sweepDeg)
        {}
      
        public void DrawDonut(Pen pen, Rectangle rect, Rectangle inner, float startAngleDeg, float sweepDeg)
        {}

        public void FillDonut(Brush brush, Rectangle rect, Rectangle inner, float startAngleDeg, float sweepDeg)
        {}
        #endregion
    }
}
