/*
 * Turns geometry and annotation calls into XAML markup text (Path, TextBlock and Line elements)
 * written through a BinaryWriter onto an output stream, optionally gzip-compressed. StartDraw must
 * come first: it creates the writer, a MemoryStream when no stream was supplied, and the optional
 * clip polygon. Draw then clips each geometry, unwraps it with BaseObject and dispatches it by
 * exact runtime type through the handler table filled in the constructor. The draw methods convert
 * world coordinates to screen pixels through RenderProperties and take colour and width from
 * RenderAttributes. EndDraw flushes or closes the writer and drops it; neither StartDraw nor
 * EndDraw writes an enclosing root element.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Drawing;
using BrireLix.Spatial;
using BrireLix.Spatial.Extensions;
    
namespace BrireLix.Spatial.ViewRenderer
{    
	/// <summary>
	/// Keeps no scene: each draw call writes its markup straight away, so the output order is the
	/// order of the calls.
	/// </summary>
	public class XAMLRenderer : IViewRenderer, IDisposable
	{
		private DrapeSet m_drapeSet;
		private RenderAttributes m_renderAttributes = null;
		private System.Drawing.Color m_ambientColor = System.Drawing.Color.White;
		private RenderProperties m_renderProperties = null;
		/// <summary>
		/// Zero means the attribute colour is used unchanged; a value t scales the colour's alpha
		/// by 1 - t.
		/// </summary>
		private float m_transparency = 0;

		private PerspectiveTransform m_modelTransform = new PerspectiveTransform(0,0,0);
		private PerspectiveTransform m_viewTransform = new PerspectiveTransform();
		private PerspectiveTransform m_projectionTransform = new PerspectiveTransform();

		private FillMode m_fillMode = FillMode.Solid;
		private int m_depthBias = 0;

		/// <summary>
		/// Stays null until assigned or until StartDraw creates a MemoryStream; it is not closed by
		/// EndDraw.
		/// </summary>
		private Stream m_outputStream = null;

		/// <summary>
		/// Screen rectangle mapped back to projected world coordinates; it is non-null only while
		/// ClipOutput was set at the last StartDraw, and its presence also turns on the label
		/// bounds check in DrawString.
		/// </summary>
		private Polygon m_frustrumClipPolygon = null;
		private bool m_clipOutput = false;
		private bool m_useCompression = false;
		/// <summary>
		/// Exists only between StartDraw and EndDraw; every Write overload goes through it and
		/// fails while it is null.
		/// </summary>
		private BinaryWriter m_writer = null;

		/// <summary>
		/// Set for the length of a single Draw call and reported by BusyDrawing.
		/// </summary>
		private bool m_isProducing = false;
		/// <summary>
		/// Nothing in this class clears this flag, so after CancelDraw every later Draw returns at
		/// once.
		/// </summary>
		private bool m_isCancelling = false;

		/// <summary>
		/// Keyed by exact runtime type, so a subclass with no entry of its own is rejected by Draw
		/// rather than handled as its base type.
		/// </summary>
		Dictionary<System.Type, RenderHandler> m_handlers = new Dictionary<System.Type, RenderHandler>();

		public XAMLRenderer(RenderProperties rp)
		{
			m_renderProperties = rp;
			SetDelegates();
		}

		/// <summary>
		/// Called once from the constructor; Dictionary.Add throws on a duplicate key, so each type
		/// can be registered here only once.
		/// </summary>
		private void SetDelegates()
		{
			Handlers.Add(typeof(TinZ), new RenderHandler(this.DrawTinZ));

			Handlers.Add(typeof(Arc), new RenderHandler(this.DrawArc));
			Handlers.Add(typeof(ArcZ), new RenderHandler(this.DrawArcZ));
			
			Handlers.Add(typeof(LineString), new RenderHandler(this.DrawLineString));
			Handlers.Add(typeof(LineStringZ), new RenderHandler(this.DrawLineStringZ));
			Handlers.Add(typeof(MultiLineString), new RenderHandler(this.DrawMultiLineString));
			Handlers.Add(typeof(MultiLineStringZ), new RenderHandler(this.DrawMultiLineStringZ));

			Handlers.Add(typeof(Box3D), new RenderHandler(this.DrawBox3D));

			Handlers.Add(typeof(GeometryCollection), new RenderHandler(this.DrawGeometryCollection));
			
			Handlers.Add(typeof(Polygon), new RenderHandler(this.DrawPolygon));
			Handlers.Add(typeof(MultiPolygon), new RenderHandler(this.DrawMultiPolygon));
			
			Handlers.Add(typeof(MultiPoint), new RenderHandler(this.DrawMultiPoint));
			Handlers.Add(typeof(MultiPointZ), new RenderHandler(this.DrawMultiPointZ));
			
			Handlers.Add(typeof(Point), new RenderHandler(this.DrawPoint));
			Handlers.Add(typeof(PointZ), new RenderHandler(this.DrawPointZ));

			// These solid types share the facet writer DrawTinZ, which reads them through their
			// TinZ facets.
			Handlers.Add(typeof(Tetrahedron), new RenderHandler(this.DrawTinZ));
			Handlers.Add(typeof(Spheroid), new RenderHandler(this.DrawTinZ));
			Handlers.Add(typeof(Cone), new RenderHandler(this.DrawTinZ));
			Handlers.Add(typeof(OpenCone), new RenderHandler(this.DrawTinZ));
			Handlers.Add(typeof(Cap), new RenderHandler(this.DrawTinZ));
			Handlers.Add(typeof(Disc), new RenderHandler(this.DrawTinZ));
			
			Handlers.Add(typeof(Ellipse), new RenderHandler(this.DrawEllipse));

			Handlers.Add(typeof(Wall), new RenderHandler(this.DrawTinZ));
			Handlers.Add(typeof(Dump), new RenderHandler(this.DrawTinZ));

			Handlers.Add(typeof(Image2D), new RenderHandler(this.DrawImage2D));
			Handlers.Add(typeof(Image3D), new RenderHandler(this.DrawImage3D));

			// A bare Geometry is accepted and writes nothing, instead of making Draw throw.
			Handlers.Add(typeof(Geometry), new RenderHandler(this.DrawAbstractGeometry));

			Handlers.Add(typeof(PolygonZ), new RenderHandler(this.DrawPolygonZ));
			Handlers.Add(typeof(MultiPolygonZ), new RenderHandler(this.DrawMultiPolygonZ));

			Handlers.Add(typeof(DynamicGeometry), new RenderHandler(this.DrawDynamicGeometry));
		}

		/// <summary>
		/// Draws the geometry the dynamic object currently generates, going back through Draw so it
		/// is clipped and dispatched like any other input; a null result writes nothing.
		/// </summary>
		private void DrawDynamicGeometry(Geometry a)
		{
			Geometry g = ((DynamicGeometry)a).GeneratedGeometry;
			if (g != null)
			{
				Draw(g);
			}
		}

		#region IViewRenderer Members

		public float Transparency
		{
			get
			{
				return m_transparency;
			}
			set
			{
				m_transparency = value;
			}
		}

		/// <summary>
		/// Requires RenderAttributes to be set; the result is what every handler writes as Fill or
		/// Stroke.
		/// </summary>
		private System.Drawing.Color CurrentDrawColor
		{
			get
			{
				Color color;
				
				// Exactly zero keeps the colour as RenderAttributes supplies it, including a named
				// colour, which Prvt_Write then writes by name.
				if (m_transparency == 0)
					color = m_renderAttributes.Colour.Color();
				else
				{				
					// Example: transparency 0.25 and alpha 200 give tx = 0.75 and alpha (int)150;
					// FromArgb yields an unnamed colour, so it is written as hex.
					double tx = 1 - m_transparency;
					color = System.Drawing.Color.FromArgb(
						(int)(m_renderAttributes.Colour.A * tx),
						m_renderAttributes.Colour.Color());
				}

				// When enabled, the colour is passed to FlipIfEqual with the control's background
				// colour before use.
				Color c = FlipColoursSameAsBG ? color.FlipIfEqual(m_renderProperties.Control.BackColor) : color;
				
				return c;
			}
		}

		public void Resize()
		{
		}

		public PerspectiveTransform ModelTransform
		{
			get
			{
				return m_modelTransform;
			}
			set
			{
				// Assign is called on the held instance, so the field keeps pointing to the same
				// object and callers holding the getter's result still see that object.
				this.m_modelTransform.Assign(value);
			}
		}
		
		public PerspectiveTransform ViewTransform
		{
			get
			{				
				return m_viewTransform;
			}
			set
			{
				this.m_viewTransform.Assign(value);
			}
		}
		
		public PerspectiveTransform ProjectionTransform
		{
			get
			{				
				return m_projectionTransform;
			}
			set
			{
				this.m_projectionTransform.Assign(value);
			}
		}

		public ILightList LightList
		{
			get
			{
				return null;
			}
		}		
		
		public System.Drawing.Color AmbientColour
		{
			get
			{
				return m_ambientColor;
			}
			set
			{
				m_ambientColor = value;
			}
		}
		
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

		public int DepthBias
		{
			get
			{
				return m_depthBias;
			}
			set
			{
				m_depthBias = value;
			}
		}

		public DrapeSet DrapeSet
		{
			get
			{
				return m_drapeSet;
			}
			set
			{
				m_drapeSet = value;
			}
		}

		/// <summary>
		/// Writes an integer as a quoted attribute value, e.g. 3 becomes "3".
		/// </summary>
		private void WriteQuoted(int c)
		{
			Write("\"");
			Write(c);
			Write("\"");
		}

		/// <summary>
		/// Writes the colour between double quotes and returns it unchanged, so callers can write
		/// and keep the colour in one step.
		/// </summary>
		private System.Drawing.Color Write(System.Drawing.Color c)
		{
			Write("\"");
			c = Prvt_Write(c);
			Write("\"");
			return c;
		}

		private System.Drawing.Color WriteNoQuotes(System.Drawing.Color c)
		{
			Write("\"");
			c = Prvt_Write(c);
			Write("\"");
			return c;
		}

		/// <summary>
		/// Writes the colour body with no quotes: a named colour by its name, otherwise as # plus
		/// eight hex digits of ARGB.
		/// </summary>
		private Color Prvt_Write(Color c)
		{
			if (c.IsNamedColor)
			{
				Write(c.Name);
			}
			else
			{
				Write("#");
				// Example: an unnamed opaque pure red gives ToArgb 0xFFFF0000 and is written as
				// #FFFF0000.
				Write(c.ToArgb().ToString("X8"));
			}
			return c;
		}

		/// <summary>
		/// Invariant culture keeps '.' as the decimal separator, so the markup does not depend on
		/// the machine's locale.
		/// </summary>
		private void Write(float f)
		{
			Write(f.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
		
		private void Write(int i)
		{
			Write(i.ToString());
		}

		private void Write(System.Drawing.PointF[] p)
		{
			Write(p, 0);
		}

		/// <summary>
		/// Writes the points from index from onward, dropping each point equal to the one written
		/// just before it.
		/// </summary>
		private void Write(System.Drawing.PointF[] p, int from)
		{
			// The sentinel starts the comparison; a first point that equals it exactly is also
			// skipped.
			System.Drawing.PointF u = new System.Drawing.PointF(Single.MaxValue, Single.MaxValue);
			for (int i = from; i < p.GetLength(0); i++)
			{
				// Example: (1,2), (1,2), (3,4) writes "1,2 3,4 ", so repeated consecutive vertices
				// add no zero-length segments.
				if (p[i] != u)
				{
					Write(p[i]);
					u = p[i];
				}
			}
 		}


		/// <summary>
		/// Coordinates are cast to int, so fractions are truncated, e.g. (10.9, -3.7) is written as
		/// "10,-3 ".
		/// </summary>
		private void Write(System.Drawing.PointF p)
		{
			Write((int)p.X);
			Write(',');
			Write((int)p.Y);
			Write(' ');
		}

		private void Write(System.Drawing.Point[] p)
		{
			Write(p, 0);
		}

		/// <summary>
		/// Same duplicate-dropping loop as the PointF overload, for integer screen points.
		/// </summary>
		private void Write(System.Drawing.Point[] p, int from)
		{
			System.Drawing.Point u = new System.Drawing.Point(int.MaxValue, int.MaxValue);
			for (int i = from; i < p.GetLength(0); i++)
			{
				if (p[i] != u)
				{
					Write(p[i]);
					u = p[i];
				}
			}
 		}


		private void Write(System.Drawing.Point p)
		{
			Write(p.X);
			Write(',');
			Write(p.Y);
			Write(' ');
		}

		public Stream OutputStream
		{
			get
			{
				return m_outputStream;
			}
			set
			{
				m_outputStream = value;
			}
		}

		/// <summary>
		/// Passes the characters, not the string, so BinaryWriter writes the encoded text without
		/// its usual length prefix and the stream stays plain markup.
		/// </summary>
		private void Write(string s)
		{
			m_writer.Write(s.ToCharArray(), 0, s.Length);
		}

		/// <summary>
		/// Writes one character through the writer's encoding.
		/// </summary>
		private void Write(char s)
		{
			m_writer.Write(s);
		}

		public bool ClipOutput
		{
			get
			{
				return m_clipOutput;
			}
			set
			{
				m_clipOutput = value;
			}
		}

		public bool UseCompression
		{
			get
			{
				return m_useCompression;
			}
			set
			{
				m_useCompression = value;
			}
		}

		/// <summary>
		/// The background image is not used; this call only prepares the output and the clip
		/// region.
		/// </summary>
		public void StartDraw(Image background)
		{
			// A caller-supplied stream is reused across draws; otherwise the MemoryStream created
			// here stays as OutputStream.
			if (m_outputStream == null)
				m_outputStream = new MemoryStream();
			// The gzip stream is created with leaveOpen true, so closing it in EndDraw completes
			// the compressed data but leaves the output stream open for the caller.
			if (m_useCompression)
				m_writer = new BinaryWriter(new System.IO.Compression.GZipStream(m_outputStream, System.IO.Compression.CompressionMode.Compress, true));
			else
				m_writer = new BinaryWriter(m_outputStream);
			// The four control corners are mapped from screen to world and projected, and the
			// first corner is repeated to close the ring.
			if (m_clipOutput) 
				m_frustrumClipPolygon = new Polygon(new LineString[]{new LineString(
																		new SPoint2D[]{
																			this.m_renderProperties.ScreenCoordsToWorld(0, 0).Project(),
																			this.m_renderProperties.ScreenCoordsToWorld(this.m_renderProperties.Control.Width, 0).Project(),
																			this.m_renderProperties.ScreenCoordsToWorld(this.m_renderProperties.Control.Width, this.m_renderProperties.Control.Height).Project(),
																			this.m_renderProperties.ScreenCoordsToWorld(0, this.m_renderProperties.Control.Height).Project(),
																			this.m_renderProperties.ScreenCoordsToWorld(0, 0).Project()
																		})
																	 });
			else			
				m_frustrumClipPolygon = null;
		}

		/// <summary>
		/// Only a gzip target is closed, because its compressed data is complete only after
		/// closing; a plain stream is just flushed. Calling this without StartDraw fails on the
		/// null writer.
		/// </summary>
		public void EndDraw()
		{
			// BaseStream is the stream the writer was built on, so this tells which branch
			// StartDraw took.
			if (m_writer.BaseStream is System.IO.Compression.GZipStream)
				m_writer.Close();
			else
				m_writer.Flush();
			m_writer = null;
		}

		public bool BusyDrawing
		{
			get
			{
				return m_isProducing;
			}
		}

		/// <summary>
		/// Throws SpatialVUException for a type with no handler; the finally block clears the busy
		/// flag even then.
		/// </summary>
		public void Draw(Geometry g)
		{
			if (m_isCancelling)		
				return;

			try
			{

				m_isProducing = true;

				RenderHandler h;

				// The clip polygon is converted to the geometry's own form with MakeSame before
				// the intersection, and the intersection replaces the input.
				if (m_frustrumClipPolygon != null)
					g = g.Intersection(g.MakeSame(m_frustrumClipPolygon));
				// Unwrapping is done after clipping, so the lookup uses the type of the unwrapped
				// object.
				g = g.BaseObject();
				if (m_handlers.TryGetValue(g.GetType(), out h))
				{
					h(g);
				}
				else
				{
					throw new SpatialVUException("Unhandled object class: " + g.GetType().ToString());
				}
				
			}
			finally
			{
				m_isProducing = false;
			}
		}

		/// <summary>
		/// Only sets the flag; a Draw already running finishes its current geometry, and the flag
		/// is checked only when Draw starts.
		/// </summary>
		public void CancelDraw()
		{
			m_isCancelling = true;
		}

		public bool IsDrawCancelled
		{
			get
			{
				return m_isCancelling;
			}
		}

		public Dictionary<System.Type, RenderHandler> Handlers
		{
			get
			{
				return m_handlers;
			}
		}

		public RenderAttributes RenderAttributes
		{
			get
			{
				return m_renderAttributes;
			}
			set
			{
				m_renderAttributes = value;
			}
		}

		/// <summary>
		/// Writes each visible facet as a closed filled triangle, shaded by how directly its normal
		/// faces against the view's Z axis.
		/// </summary>
		private void DrawTinZ(Geometry g)
		{
			TinZ t = g as TinZ;
			if (!t.Visible) 
				return;

			if (t.Facets.Count > 0)
			{
				Color c = CurrentDrawColor;
				System.Drawing.PointF[] p = new System.Drawing.PointF[4];
				
				for (int i = 0; i < t.Facets.Count; i++)
				{
					TinZ.Facet f = t.Facets[i];
					// The shade factor is the negated dot product of the facet normal with the Z
					// axis, so it is positive only for facets whose normal points against Z.
					double msngl = -f.Normal.Dot(m_renderProperties.Axes.Z);
					// Facets at zero or below are skipped, so edge-on and back-facing facets write
					// nothing.
					if (msngl <= 0)
						continue;
					// Example: factor 0.5 and red 200 gives red 100; alpha is kept as it is.
					System.Drawing.Color col = System.Drawing.Color.FromArgb(c.A, (int)(c.R * msngl), (int)(c.G * msngl), (int)(c.B * msngl));
					p[0] = m_renderProperties.WorldCoordsToScreenF(f.Vertex1.Position);
					p[1] = m_renderProperties.WorldCoordsToScreenF(f.Vertex2.Position);
					p[2] = m_renderProperties.WorldCoordsToScreenF(f.Vertex3.Position);
					// The first vertex is repeated so the path returns to its start.
					p[3] = m_renderProperties.WorldCoordsToScreenF(f.Vertex1.Position);
					Write("<Path Data=\"M ");
					Write(p[0]);
					Write("L ");
					// Writes vertices 2, 3 and 1 after the L, giving "M x1,y1 L x2,y2 x3,y3 x1,y1
					// ".
					Write(p, 1);
					Write("\" Fill=");
					WriteNoQuotes(col);
					Write(" />" );
				}
			}
		}

		private void DrawBox3D(Geometry g)
		{
			DrawTinZ(g);
		}

		/// <summary>
		/// Converted to a 3D line string and written as a stroked path.
		/// </summary>
		private void DrawArcZ(Geometry a)
		{			
			ArcZ p = a as ArcZ;
			if (!p.Visible) 
				return;
			DrawLineStringZ(p.ToLineString());
		}
						
		private void DrawEllipse(Geometry a)
		{			
			Ellipse p = a as Ellipse;
			if (!p.Visible) 
				return;
			DrawPolygon(p.ToPolygon());
		}
						
		private void DrawImage2D(Geometry a)
		{			
		}
						
		private void DrawImage3D(Geometry a)
		{			
		}
						
		private void DrawArc(Geometry a)
		{			
			Arc p = a as Arc;
			if (!p.Visible) 
				return;
			DrawLineString(p.ToLineString());
		}

		/// <summary>
		/// Writes a stroked open path; fewer than two vertices write nothing.
		/// </summary>
		private void DrawLineStringZ(Geometry g)
		{
			LineStringZ ls = g as LineStringZ;
			if (!ls.Visible) 
				return;
			if (ls.VertexCount <= 1)
				return;

			
			double lw = this.m_renderAttributes.Width;
			// Float screen points are used here, but Write(PointF) truncates them to whole pixels
			// when writing.
			System.Drawing.PointF[] pw = m_renderProperties.WorldCoordsToScreenF(ls.VertexList);
			Color col = CurrentDrawColor;
			Write("<Path Data=\"M ");
			Write(pw[0]);
			Write("L ");
			Write(pw, 1);
			Write("\" Stroke=");
			col = Write(col);
			Write(" StrokeThickness=");
			// The width is truncated, e.g. 2.7 becomes StrokeThickness="2".
			WriteQuoted((int)lw);
			Write(" />");
		}

		/// <summary>
		/// Writes the outer ring and then each interior ring into one filled Path; fewer than two
		/// outer vertices write nothing.
		/// </summary>
		private void DrawPolygon(Geometry g)
		{
			Polygon p = g as Polygon;
			if (!p.Visible) 
				return;
			if (p.OuterRing.VertexCount <= 1)
				return;

			Color col = CurrentDrawColor;

			Write("<Path Data=\"M ");
			
			System.Drawing.Point[] ps = m_renderProperties.WorldCoordsToScreen(p.OuterRing.VertexList);
			Write(ps[0]);
			Write("L ");
			Write(ps, 1);

			// Interior rings are added to the same Data as further subpaths, each starting with M.
			int ifrm = p.NumInteriorRings();
			for (int ii = 0; ii < ifrm; ii++)
			{
				ps = m_renderProperties.WorldCoordsToScreen(p.InteriorRings[ii].VertexList);
				Write(" M ");
				Write(ps[0]);
				Write("L ");
				Write(ps, 1);
			}
			Write("\" Fill=");
			WriteNoQuotes(col);
			Write(" />");
		}

		/// <summary>
		/// All member polygons go into a single Path Data with one Fill, so every member gets the
		/// same colour.
		/// </summary>
		private void DrawMultiPolygon(Geometry g)
		{
			MultiPolygon mp = g as MultiPolygon;
			if (!mp.Visible) 
				return;
			if (mp.NumGeometries() == 0) 
				return;

			System.Drawing.Point[] p;		
			Polygon pp;

			Color col = CurrentDrawColor;
			int ni = mp.NumGeometries();
			Write("<Path Data=\"");
			for (int i = 0; i < ni; i++)
			{
				pp = mp[i];
				// A member whose outer ring has two or fewer vertices is left out, while the rest
				// are still written.
				if (pp.OuterRing.VertexCount <= 2) continue;
				Write("M ");
				p = m_renderProperties.WorldCoordsToScreen(pp.OuterRing.VertexList);

				Write(p[0]);
				Write("L ");
				Write(p, 1);
				int iFrm = pp.NumInteriorRings();
				for (int ii = 0; ii < iFrm; ii++)
				{
					p = m_renderProperties.WorldCoordsToScreen(pp.InteriorRings[ii].VertexList);
					
					Write("M ");
					Write(p[0]);
					Write("L ");
					Write(p, 1);
				}
			}
			Write("\" Fill=");
			WriteNoQuotes(col);
			Write(" />");
		}

		/// <summary>
		/// Members are dispatched straight from the handler table rather than through Draw, so they
		/// are not clipped again, the cancel flag is not checked for each member, and an unknown
		/// member type throws SpatialVUException.
		/// </summary>
		private void DrawGeometryCollection(Geometry a)
		{
			GeometryCollection gc = a as GeometryCollection;
			foreach (Geometry g in gc)
			{
				RenderHandler h;
				// Each member is unwrapped with BaseObject before both the lookup and the call,
				// matching what Draw does.
				if (m_handlers.TryGetValue(g.BaseObject().GetType(), out h))
				{
					h(g.BaseObject());
				}
				else
				{
					throw new SpatialVUException("Unhandled object class: " + g.BaseObject().GetType().ToString());
				}
			}
		}
				
		/// <summary>
		/// Same markup as DrawPolygon, for the 3D polygon type.
		/// </summary>
		private void DrawPolygonZ(Geometry g)
		{
			PolygonZ p = g as PolygonZ;
			if (!p.Visible) 
				return;
			if (p.OuterRing.VertexCount <= 1) 
				return;

			Color col = CurrentDrawColor;

			Write("<Path Data=\"M ");
			
			System.Drawing.Point[] ps = m_renderProperties.WorldCoordsToScreen(p.OuterRing.VertexList);
			Write(ps[0]);
			Write("L ");
			Write(ps, 1);

			int ifrm = p.NumInteriorRings();
			for (int ii = 0; ii < ifrm; ii++)
			{
				ps = m_renderProperties.WorldCoordsToScreen(p.InteriorRings[ii].VertexList);
				Write(" M ");
				Write(ps[0]);
				Write("L ");
				Write(ps, 1);
			}
			Write("\" Fill=");
			WriteNoQuotes(col);
			Write(" />");
		}

		/// <summary>
		/// Even a collection with no members passes the Visible check and then writes nothing.
		/// </summary>
		private void DrawMultiPolygonZ(Geometry g)
		{
			MultiPolygonZ mp = g as MultiPolygonZ;
			if (!mp.Visible) 
				return;
			int ni = mp.NumGeometries();
			for (int i = 0; i < ni; i++)
			{
				PolygonZ pp = mp[i];
				// Unlike MultiPolygon, each member is written as its own Path element. MakeSame
				// is used to give it the collection's form first.
				DrawPolygonZ(mp.MakeSame(pp));
			}
		}

		void DrawPoint(Geometry geom)
		{
			Point pt = geom as Point;
			if (!pt.Visible)
				return;
		}

		void DrawPointZ(Geometry geom)
		{
			PointZ pt = geom as PointZ;
			if (!pt.Visible)
				return;

		}

		void DrawMultiPoint(Geometry geom)
		{
			MultiPoint pt = geom as MultiPoint;
			if (!pt.Visible)
				return;
			bool hi = pt.Highlighted;
			int num = pt.NumPoints();
			for (int i = 0; i < num; i++)
			{
			}
		}

		void DrawMultiPointZ(Geometry geom)
		{
			MultiPointZ pt = geom as MultiPointZ;
			if (!pt.Visible)
				return;
			bool hi = pt.Highlighted;
			int num = pt.NumPoints();
			for (int i = 0; i < num; i++)
			{
			}
		}
				
		/// <summary>
		/// Stroked open path in whole-pixel screen points; fewer than two vertices write nothing.
		/// </summary>
		private void DrawLineString(Geometry g)
		{
			LineString ls = g as LineString;
			if (!ls.Visible) 
				return;
			if (ls.VertexCount <= 1) 
				return;

			double lw = this.m_renderAttributes.Width;
			System.Drawing.Point[] p = m_renderProperties.WorldCoordsToScreen(ls.VertexList);

			Color col = CurrentDrawColor;
			Write("<Path Data=\"M ");
			Write(p[0]);
			Write("L ");
			Write(p, 1);
			Write("\" Stroke=");
			col = Write(col);
			Write(" StrokeThickness=");
			WriteQuoted((int)lw);
			Write(" />");
		}

		/// <summary>
		/// All member lines share one Path Data and one Stroke; members without vertices are
		/// skipped, and a member with one vertex writes only its move.
		/// </summary>
		private void DrawMultiLineStringZ(Geometry g)
		{		
			MultiLineStringZ mls = g as MultiLineStringZ;
			if (!mls.Visible) return;
			Color col = CurrentDrawColor;
			Write("<Path Data=\"");

			for (int i = 0; i < mls.NumGeometries(); i++)
			{
				LineStringZ pp = mls[i];
				// With no usable members the element is still written, with an empty Data.
				if (pp.VertexCount <= 0) 
					continue;
				System.Drawing.PointF[] p = m_renderProperties.WorldCoordsToScreenF(pp.VertexList);
				Write("M ");
				Write(p[0]);
				Write("L ");
				Write(p, 1);
			}
			Write("\" Stroke=");
			Write(col);
			double lw = this.m_renderAttributes.Width;				
			Write(" StrokeThickness=");
			WriteQuoted((int)lw);
			Write(" />");
		}

		/// <summary>
		/// Integer-point counterpart of DrawMultiLineStringZ with the same single-Path layout.
		/// </summary>
		private void DrawMultiLineString(Geometry g)
		{		
			MultiLineString mls = g as MultiLineString;
			if (!mls.Visible) return;
			Color col = CurrentDrawColor;
			Write("<Path Data=\"");

			for (int i = 0; i < mls.NumGeometries(); i++)
			{
				LineString pp = mls[i];
				if (pp.VertexCount <= 0) 
					continue;
				System.Drawing.Point[] p = m_renderProperties.WorldCoordsToScreen(pp.VertexList);
				Write("M ");
				Write(p[0]);
				Write("L ");
				Write(p, 1);
			}
			Write("\" Stroke=");
			Write(col);
			double lw = this.m_renderAttributes.Width;				
			Write(" StrokeThickness=");
			WriteQuoted((int)lw);
			Write(" />");
		}

		private void DrawAbstractGeometry(Geometry a)
		{			
		}

		#endregion

		#region IDisposable Members

		/// <summary>
		/// Releases only the measuring bitmap and its Graphics made by StartAnnotation; the output
		/// stream is left to its owner.
		/// </summary>
		public void Dispose()
		{
			if (m_annDrawingSurface != null)
			{
				m_annDrawingSurface.Dispose();
				m_annDrawingSurface = null;
			}
			if (m_annBit != null)
			{
				m_annBit.Dispose();
				m_annBit = null;
			}
		}

		#endregion

		#region IViewRenderer Members

		public bool ValidateRenderer()
		{
			return true;
		}

		public Image GetSnapshot()
		{
			return null;
		}
		#endregion

		#region IViewRenderer Members


		public bool SupportsPartialDraw
		{
			get
			{
				return false;
			}
		}

		public void EndDraw(System.Drawing.Rectangle clip)
		{
		}

		public RendererType RendererType
		{
			get
			{
				return RendererType.XAML;
			}
		}

		bool m_flipBackgroundColor = false;

		public bool FlipColoursSameAsBG
		{
			get
			{
				return m_flipBackgroundColor;
			}
			set
			{
				m_flipBackgroundColor = value;
			}
		}

		public bool RequiresSeparateOffsets
		{
			get
			{
				return false;
			}
		}

		public SPoint3D Offset { get; set; }

		Bitmap m_annBit = null;
		Graphics m_annDrawingSurface = null;

		/// <summary>
		/// Creates a 1x1 bitmap solely to get a Graphics for MeasureString; repeat calls reuse it,
		/// and MeasureString fails until this has run.
		/// </summary>
		public void StartAnnotation()
		{
			if (m_annDrawingSurface == null)
			{
				m_annBit = new Bitmap(1, 1);
				m_annDrawingSurface = Graphics.FromImage(m_annBit);
			}
		}

		public void DrawImageUnscaled(System.Drawing.Image image, int x, int y)
		{
		}

		public void DrawImageUnscaled(System.Drawing.Image image, int x, int y, System.Drawing.PointF vx, System.Drawing.PointF vy)
		{
		}

		/// <summary>
		/// Text size comes from GDI+ on the bitmap surface, not from the XAML that is written.
		/// </summary>
		public System.Drawing.SizeF MeasureString(string text, System.Drawing.Font font)
		{
			return m_annDrawingSurface.MeasureString(text, font);
		}
		
		/// <summary>
		/// Writes the label as a TextBlock placed on the canvas at bp, rotated to follow vx;
		/// border, padding, background and halo arguments are not written.
		/// </summary>
		public void DrawString(string text, System.Drawing.Font font, System.Drawing.Color color, int TextBorderWidth, int TextPadding, System.Drawing.Color TextBorderColor, System.Drawing.Color TextBackgroundColor, System.Drawing.PointF bp, System.Drawing.PointF vx, System.Drawing.PointF vy, int haloWidth, System.Drawing.Color haloColour)
		{
			// With clipping on, a label whose anchor lies outside the control is dropped; an
			// anchor exactly on the right or bottom edge is still written.
			if ((m_frustrumClipPolygon != null))
				if ((bp.X < 0) | (bp.Y < 0)
					| (bp.X > m_renderProperties.Control.Width) | (bp.Y > m_renderProperties.Control.Height))	
					return;								
			// Text is escaped so it cannot end the attribute or open a tag. '&' and '<' become
			// entities, double quotes become apostrophes, and line breaks are indented to match the element
			// layout.
			text = text.Replace("&", "&amp;");
			text = text.Replace(@"<", "&lt;");
			text = text.Replace("\"", "'");
			text = text.Replace("\r\n", "\r\n          ");
			text = text.Replace("\n\r", "\r\n          ");

			Write("          <TextBlock Text=\"");
			Write(text);
			Write("\"\r\n");
			Write("          FontFamily=\"");
			Write(font.FontFamily.Name);
			Write("\"\r\n");
			Write("          FontSize=\"");
			Write(font.Size);
			Write("\"\r\n");
			Write("          FontStyle=\"");
			Write(font.Italic ? "Italic" : "Normal");
			Write("\"\r\n");
			Write("          FontWeight=\"");
			Write(font.Bold ? "Bold" : "Normal");
			Write("\"\r\n");
			Write("          Foreground=");
			Write(color);
			Write("\r\n");
			Write("          Canvas.Left=\"");
			Write(bp.X);
			Write("\"\r\n");
			Write("          Canvas.Top=\"");
			Write(bp.Y);
			Write("\"\r\n");
			// A direction pointing along positive X needs no rotation, so the element is closed
			// right away.
			if ((vx.Y == 0) && (vx.X > 0))
			{
				Write(" />");
			} 
			else 
			{
				Write(">\r\n");
				Write("             <TextBlock.RenderTransform>\r\n");
				Write("                 <RotateTransform Angle=\"");
				// The angle comes from atan2 of the direction, in degrees, e.g. vx = (0, 1) gives
				// 90 and vx = (-1, 0) gives 180.
				Write((float)(System.Math.Atan2(vx.Y, vx.X) * 180.0 / System.Math.PI));
				Write("\" />\r\n");
				Write("             </TextBlock.RenderTransform>\r\n");
				Write("          </TextBlock>\r\n");
			}
		}

		public void DrawString(string text, System.Drawing.Font font, System.Drawing.Color color, int TextBorderWidth, int TextPadding, System.Drawing.Color TextBorderColor, System.Drawing.Color TextBackgroundColor, System.Drawing.PointF bp, int haloWidth, System.Drawing.Color haloColour)
		{
		}
		
		/// <summary>
		/// Unlike the path writers, the end points are written as floats in invariant culture, not
		/// truncated to pixels.
		/// </summary>
		public void DrawLine(System.Drawing.Pen pen, System.Drawing.PointF pfa, System.Drawing.PointF pfb)
		{
			// X1 and Y1 receive the coordinates of pfa, and X2 and Y2 those of pfb.
			Write("<Line X1=\"");
			Write(pfa.X);
			Write("\" Y1=\"");
			Write(pfa.Y);
			Write("\" X2=\"");
			Write(pfb.X);
			Write("\" Y2=\"");
			Write(pfb.Y);
			Write("\" Stroke=");
			Write(pen.Color);
			Write(" StrokeThickness=");
			// The pen width is truncated to an integer, e.g. 1.5 is written as "1".
			WriteQuoted((int)pen.Width);
			Write(" />");
		}

		public void DrawRectangle(System.Drawing.Pen pen, System.Drawing.Rectangle rect)
		{
		}
		
		public void FillRectangle(System.Drawing.Brush brush, System.Drawing.Rectangle rect)
		{
		}

		public void DrawPie(System.Drawing.Pen pen, System.Drawing.Rectangle rect, float startAngleDeg, float sweepDeg)
		{
		}
		
		public void FillPie(System.Drawing.Brush brush, System.Drawing.Rectangle rect, float startAngleDeg, float sweepDeg)
		{
		}

		public void DrawDonut(System.Drawing.Pen pen, System.Drawing.Rectangle rect, System.Drawing.Rectangle inner, float startAngleDeg, float sweepDeg)
		{
		}
		
		public void FillDonut(Brush brush, Rectangle rect, Rectangle inner, float startAngleDeg, float sweepDeg)
		{
		}
		
		#endregion
	}
}
