/*
 * Draws geometry onto a GDI+ Graphics by looking up a handler for each geometry's type, walking up
 * its base types until one is found. The constructor fills the handler table, then merges in the
 * printing renderer's kinds. The handlers read the shared render attributes, FillMode,
 * Transparency and the background colour at draw time, so those settings must be in place before
 * Draw is called. StartDraw clears the cancel flag and prepares the surface. After CancelDraw,
 * every later Draw call returns at once until the next StartDraw.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using Point = BrireLix.Spatial.SqlServer.Point;

namespace BrireLix.Spatial.ViewRenderer
{
	/// <summary>
	/// Renderer that draws geometry with GDI+ (System.Drawing) on a Graphics: points as dots,
	/// lines with the attribute's pen, polygons filled, surfaces by their facets, and the other kinds
	/// through the printing renderer's handlers (GDIRenderer.PrintingKinds.cs). World coordinates go to pixels through the
	/// RenderProperties transform; handlers are keyed by the geometry's exact type, as in the other
	/// renderers.
	/// </summary>
	public partial class GDIRenderer : IViewRenderer, IDisposable
	{
		/// <summary>
		/// Supplies WorldCoordsToScreenF, which every geometry handler uses to turn world positions
		/// into pixels.
		/// </summary>
		private readonly RenderProperties _properties;
		private Graphics _graphics;
		private readonly Color _backgroundColour;
		private RenderAttributes _ra = new RenderAttributes();
		private readonly Dictionary<Type, RenderHandler> _handlers = new Dictionary<Type, RenderHandler>();
		/// <summary>
		/// Only CancelDraw sets this and only StartDraw clears it; while it is set, a collection
		/// stops drawing partway through because each member's Draw returns early.
		/// </summary>
		private bool cancelDraw;

		public GDIRenderer(RenderProperties rp, Graphics g, Color backColour)
		{
			_properties = rp;
			_graphics = g;
			_backgroundColour = backColour;
			// Dictionary.Add throws on a duplicate key, so AddPrintingRendererKinds runs last and
			// skips any type already registered here.
			Handlers.Add(typeof(Point), RenderPoint);
			Handlers.Add(typeof(PointZ), RenderPoint);
			Handlers.Add(typeof(MultiPoint), RenderCollection);
			Handlers.Add(typeof(MultiPointZ), RenderCollection);
			Handlers.Add(typeof(LineString), RenderLineString);
			Handlers.Add(typeof(LineStringZ), RenderLineString);
			Handlers.Add(typeof(MultiLineString), RenderCollection);
			Handlers.Add(typeof(MultiLineStringZ), RenderCollection);
			Handlers.Add(typeof(Polygon), RenderPolygon);
			Handlers.Add(typeof(PolygonZ), RenderPolygon);
			Handlers.Add(typeof(MultiPolygon), RenderCollection);
			Handlers.Add(typeof(MultiPolygonZ), RenderCollection);
			Handlers.Add(typeof(GeometryCollection), RenderCollection);
			// A no-op entry for the base Geometry type, so a type with no closer handler draws
			// nothing; because it is registered first, the printing kinds cannot override it.
			Handlers.Add(typeof(Geometry), a => { });
			AddPrintingRendererKinds();
		}

		/// <summary>Draws into the image; GetSnapshot returns a copy of it.</summary>
		public GDIRenderer(RenderProperties rp, Image target, Color backColour) : this(rp, Graphics.FromImage(target), backColour)
		{
			// Only this constructor sets the target image; with the Graphics-only constructor it
			// stays null, and GetSnapshot then returns null.
			_target = target;
		}

		private readonly Image _target;

		public PerspectiveTransform ModelTransform { get; set; } = new PerspectiveTransform();
		public PerspectiveTransform ViewTransform { get; set; } = new PerspectiveTransform();
		public PerspectiveTransform ProjectionTransform { get; set; } = new PerspectiveTransform();
		public bool RequiresSeparateOffsets => false;
		public SPoint3D Offset { get; set; }
		public ILightList LightList => null;
		public Color AmbientColour { get; set; } = Color.White;
		public DrapeSet DrapeSet { get; set; }
		public FillMode FillMode { get; set; } = FillMode.Solid;
		public float Transparency { get; set; }
		public int DepthBias { get; set; }
		public bool FlipColoursSameAsBG { get; set; }
		public bool SupportsPartialDraw => true;
		public bool IsDrawCancelled => cancelDraw;
		public Dictionary<Type, RenderHandler> Handlers => _handlers;
		public RendererType RendererType => RendererType.GDIPlus;

		public RenderAttributes RenderAttributes
		{
			get { return _ra; }
			// Null is replaced with default attributes so the handlers can read _ra without null
			// checks.
			set { _ra = value ?? new RenderAttributes(); }
		}

		public Graphics Graphics { get => _graphics; set => _graphics = value; }

		public bool ValidateRenderer() => _graphics != null;

		/// <summary>Clears to the background colour, or draws the background image.</summary>
		public void StartDraw(Image background)
		{
			cancelDraw = false;
			// The background image is drawn at its own size from the top left. If there is no
			// image, a Transparent background colour leaves whatever was already on the Graphics.
			if (background != null) _graphics.DrawImageUnscaled(background, 0, 0);
			else if (_backgroundColour != Color.Transparent) _graphics.Clear(_backgroundColour);
			_graphics.SmoothingMode = SmoothingMode.AntiAlias;
		}

		public void StartAnnotation() { }

		public void EndDraw() { }

		public void EndDraw(Rectangle clip) { }

		public void CancelDraw() => cancelDraw = true;

		public void Resize() { }

		/// <summary>
		/// Returns a clone, so the caller can dispose the snapshot independently of the image still
		/// being drawn on.
		/// </summary>
		public Image GetSnapshot() => (Image)_target?.Clone();

		public void Dispose() { }

		/// <summary>Draws the geometry through the handler for its type (or the nearest base type that has one).</summary>
		public void Draw(Geometry g)
		{
			if (cancelDraw || _graphics == null || g == null) return;
			// Handlers receive the result of BaseObject, not g itself. An exact type match wins;
			// otherwise, for example, a subclass of LineStringZ with no entry of its own falls
			// back to LineStringZ's handler.
			Geometry b = g.BaseObject();
			for (Type t = b.GetType(); t != null; t = t.BaseType)
			{
				if (Handlers.TryGetValue(t, out RenderHandler render))
				{
					render(b);
					return;
				}
			}
		}

		private Color GetColour()
		{
			Color c = Color.FromArgb(_ra.Colour.A, _ra.Colour.R, _ra.Colour.G, _ra.Colour.B);
			// Transparency is meant to lie in 0..1: alpha 200 with Transparency 0.25 gives 150.
			// Values above 1 give a negative alpha, which makes Color.FromArgb throw.
			if (Transparency != 0) c = Color.FromArgb((int)(c.A * (1f - Transparency)), c);
			// ToArgb includes alpha, so only an exact match flips. A white line on a white
			// background becomes black, and its alpha is kept.
			if (FlipColoursSameAsBG && c.ToArgb() == _backgroundColour.ToArgb()) c = Color.FromArgb(c.A, 255 - c.R, 255 - c.G, 255 - c.B);
			return c;
		}

		/// <summary>Pen of the attribute's colour; width is in pixels, at least 1.</summary>
		private Pen GetPen()
		{
			// Widths below one pixel, including 0, are drawn as 1.
			var pen = new Pen(GetColour(), Math.Max(1f, _ra.Width));
			// Solid and any pattern not listed keep the pen's default solid style.
			switch (_ra.Pattern)
			{
				case LinePattern.Dash: pen.DashStyle = DashStyle.Dash; break;
				case LinePattern.Dot: pen.DashStyle = DashStyle.Dot; break;
				case LinePattern.DashDot: pen.DashStyle = DashStyle.DashDot; break;
				case LinePattern.DashDotDot: pen.DashStyle = DashStyle.DashDotDot; break;
			}
			return pen;
		}

		private void RenderPoint(Geometry a)
		{
			if (!a.Visible) return;
			// Point here is the SqlServer Point imported by the alias at the top of the file.
			SPoint3D wp = a is PointZ pz ? pz.UnderlyingPoint : ((Point)a).UnderlyingPoint;
			PointF p = _properties.WorldCoordsToScreenF(wp);
			// The dot is centred on the point and is at least 3 pixels across; with width 2, a
			// 3-pixel circle starts 1.5 pixels up and left of the point.
			float size = Math.Max(3f, _ra.Width);
			using (var brush = new SolidBrush(GetColour())) _graphics.FillEllipse(brush, p.X - size / 2, p.Y - size / 2, size, size);
		}

		private void RenderLineString(Geometry a)
		{
			if (!a.Visible) return;
			PointF[] arr = a is LineStringZ lz ? _properties.WorldCoordsToScreenF(lz.VertexList) : _properties.WorldCoordsToScreenF(((LineString)a).VertexList);
			using (Pen pen = GetPen())
			{
				// DrawLines needs two or more points, so a single vertex is marked with a
				// one-pixel horizontal stroke; an empty vertex list draws nothing.
				if (arr.Length > 1) _graphics.DrawLines(pen, arr);
				else if (arr.Length == 1) _graphics.DrawLine(pen, arr[0].X, arr[0].Y, arr[0].X + 1, arr[0].Y);
			}
		}

		/// <summary>Fills the outer ring, leaving the interior rings open; in wireframe mode draws the rings.</summary>
		private void RenderPolygon(Geometry a)
		{
			if (!a.Visible) return;
			var rings = new List<PointF[]>();
			if (a is PolygonZ pz)
			{
				rings.Add(_properties.WorldCoordsToScreenF(pz.OuterRing.VertexList));
				for (int i = 0; i < pz.NumInteriorRings(); i++) rings.Add(_properties.WorldCoordsToScreenF(pz.InteriorRings[i].VertexList));
			}
			else
			{
				Polygon p = (Polygon)a;
				rings.Add(_properties.WorldCoordsToScreenF(p.OuterRing.VertexList));
				for (int i = 0; i < p.NumInteriorRings(); i++) rings.Add(_properties.WorldCoordsToScreenF(p.InteriorRings[i].VertexList));
			}
			// An outer ring with fewer than three screen points draws nothing. An interior ring
			// that short is skipped on its own.
			if (rings[0].Length < 3) return;
			// With Alternate fill, pixels inside an interior ring are covered twice and left
			// unfilled, which is how the holes appear.
			using (var path = new GraphicsPath(System.Drawing.Drawing2D.FillMode.Alternate))
			{
				foreach (PointF[] r in rings)
				{
					if (r.Length > 2) path.AddPolygon(r);
				}
				if (FillMode == FillMode.WireFrame)
				{
					using (Pen pen = GetPen()) _graphics.DrawPath(pen, path);
				}
				else
				{
					using (var brush = new SolidBrush(GetColour())) _graphics.FillPath(brush, path);
				}
			}
		}

		private void RenderCollection(Geometry a)
		{
			if (!a.Visible) return;
			// Members go back through Draw, so nested collections recurse, each member gets its
			// own type lookup, and the cancel flag is checked for every member.
			foreach (Geometry g in (System.Collections.IEnumerable)a) Draw(g);
		}

		public void DrawImageUnscaled(Image image, int x, int y) => _graphics.DrawImageUnscaled(image, x, y);

		public void DrawImageUnscaled(Image image, int x, int y, PointF vx, PointF vy)
		{
			// DrawImage maps the image's top-left, top-right and bottom-left corners to these
			// three points. vx and vy are direction vectors per image pixel, so vx (1,0) and vy
			// (0,1) place the image unscaled.
			var pts = new[] { new PointF(x, y), new PointF(x + vx.X * image.Width, y + vx.Y * image.Width), new PointF(x + vy.X * image.Height, y + vy.Y * image.Height) };
			_graphics.DrawImage(image, pts);
		}

		public SizeF MeasureString(string text, Font font) => _graphics.MeasureString(text, font);

		public void DrawString(string text, Font font, Color color, int borderWidth, int borderPadding, Color borderColor, Color backgroundColor, PointF bp, PointF vx, PointF vy, int haloWidth, Color haloColour)
		{
			// Save and Restore keep the translation and rotation from affecting later drawing.
			// Only vx sets the angle: vx (0,1) gives 90 degrees.
			GraphicsState state = _graphics.Save();
			_graphics.TranslateTransform(bp.X, bp.Y);
			_graphics.RotateTransform((float)(Math.Atan2(vx.Y, vx.X) * 180.0 / Math.PI));
			DrawString(text, font, color, borderWidth, borderPadding, borderColor, backgroundColor, PointF.Empty, haloWidth, haloColour);
			_graphics.Restore(state);
		}

		/// <summary>Text at bp (top left) on an optional background box with border, with an optional halo.</summary>
		public void DrawString(string text, Font font, Color color, int borderWidth, int borderPadding, Color borderColor, Color backgroundColor, PointF bp, int haloWidth, Color haloColour)
		{
			SizeF size = _graphics.MeasureString(text, font);
			// The box extends borderPadding beyond the measured text on every side.
			var box = new RectangleF(bp.X - borderPadding, bp.Y - borderPadding, size.Width + 2 * borderPadding, size.Height + 2 * borderPadding);
			// A fully transparent background colour fills nothing.
			if (backgroundColor.A != 0 && backgroundColor != Color.Empty)
			{
				using (var b = new SolidBrush(backgroundColor)) _graphics.FillRectangle(b, box);
			}
			if (borderWidth > 0)
			{
				using (var p = new Pen(borderColor, borderWidth)) _graphics.DrawRectangle(p, box.X, box.Y, box.Width, box.Height);
			}
			if (haloWidth > 0)
			{
				using (var path = new GraphicsPath())
				using (var p = new Pen(haloColour, haloWidth * 2) { LineJoin = LineJoin.Round })
				{
					// The em size converts points to device pixels: 12 pt at 96 dpi gives 16 px.
					// The pen is twice haloWidth because a stroke spreads half its width to each
					// side of the glyph outline. The halo is drawn before the text so the text
					// sits on top.
					path.AddString(text, font.FontFamily, (int)font.Style, _graphics.DpiY * font.SizeInPoints / 72f, bp, StringFormat.GenericDefault);
					_graphics.DrawPath(p, path);
				}
			}
			using (var b = new SolidBrush(color)) _graphics.DrawString(text, font, b, bp);
		}

		public void DrawLine(Pen pen, PointF pfa, PointF pfb) => _graphics.DrawLine(pen, pfa, pfb);

		public void DrawRectangle(Pen pen, Rectangle rect) => _graphics.DrawRectangle(pen, rect);

		public void FillRectangle(Brush brush, Rectangle rect) => _graphics.FillRectangle(brush, rect);

		public void DrawPie(Pen pen, Rectangle rect, float startAngleDeg, float sweepDeg) => _graphics.DrawPie(pen, rect, startAngleDeg, sweepDeg);

		public void FillPie(Brush brush, Rectangle rect, float startAngleDeg, float sweepDeg) => _graphics.FillPie(brush, rect, startAngleDeg, sweepDeg);

		public void DrawDonut(Pen pen, Rectangle rect, Rectangle inner, float startAngleDeg, float sweepDeg)
		{
			// The outline is only the two arcs, with no radial edges joining them.
			_graphics.DrawArc(pen, rect, startAngleDeg, sweepDeg);
			_graphics.DrawArc(pen, inner, startAngleDeg, sweepDeg);
		}

		public void FillDonut(Brush brush, Rectangle rect, Rectangle inner, float startAngleDeg, float sweepDeg)
		{
			using (var path = new GraphicsPath())
			{
				// Both pies go into one path with the default alternate fill, so the inner pie is
				// covered twice and left empty, and only the band between the two is painted.
				path.AddPie(rect, startAngleDeg, sweepDeg);
				path.AddPie(inner, startAngleDeg, sweepDeg);
				_graphics.FillPath(brush, path);
			}
		}
	}
}
