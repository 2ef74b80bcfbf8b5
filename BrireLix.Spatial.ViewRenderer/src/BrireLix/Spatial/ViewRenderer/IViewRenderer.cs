/*
 * Declares the contract a view renderer implements, along with the delegate and two enums it uses.
 * An implementation exposes model, view and projection transforms, an offset, lights, ambient
 * colour, and drape and fill settings. It draws through StartDraw, Draw and EndDraw, and
 * SupportsPartialDraw sits beside an EndDraw overload that takes a clip rectangle. Handlers maps a
 * runtime Type to a RenderHandler callback. The remaining members are 2D primitives for images,
 * text, lines, rectangles, pies and donuts.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;

namespace BrireLix.Spatial.ViewRenderer {
	/// <summary>
	/// Signature of the callbacks stored in Handlers; each one receives the Geometry to render.
	/// </summary>
	public delegate void RenderHandler(Geometry go);
	 
	/// <summary>
	/// Extends IDisposable, so callers dispose a renderer when they are done with it.
	/// </summary>
	public interface IViewRenderer : IDisposable {
		PerspectiveTransform ModelTransform { get; set; }
		PerspectiveTransform ViewTransform { get; set; }
		PerspectiveTransform ProjectionTransform { get; set; }
		bool RequiresSeparateOffsets { get; }
		SPoint3D Offset { get; set; }
		ILightList LightList { get; }
		Color AmbientColour { get; set; }
		RenderAttributes RenderAttributes { get; set; }
		DrapeSet DrapeSet { get; set; }
		FillMode FillMode { get; set; }
		float Transparency {
			get;
			set;
		}
		int DepthBias {
			get;
			set;
		}
		bool FlipColoursSameAsBG { get; set; }
		


		bool ValidateRenderer();
		void StartDraw(Image background);
		Image GetSnapshot();
		void Draw(Geometry g);
		void EndDraw();
        bool SupportsPartialDraw { get; }
        void EndDraw(Rectangle clip);
        void StartAnnotation();
		void CancelDraw();
		bool IsDrawCancelled { get; }
		void Resize();
		Dictionary<Type, RenderHandler> Handlers { get; }

		RendererType RendererType { get; }
		void DrawImageUnscaled(Image image, int x, int y);
		void DrawImageUnscaled(Image image, int x, int y, PointF vx, PointF vy);
		SizeF MeasureString(string text, Font font);
		/// <summary>
		/// This overload adds the vx and vy vectors to the base point bp; the next overload omits
		/// them.
		/// </summary>
		void DrawString(string text, Font font, Color color, int borderWidth, int borderPadding, Color BorderColor, Color BackgroundColor, PointF bp, PointF vx, PointF vy, int haloWidth, Color haloColour);
		void DrawString(string text, Font font, Color color, int borderWidth, int borderPadding, Color BorderColor, Color BackgroundColor, PointF bp, int haloWidth, Color haloColour) ;
		void DrawLine(Pen pen, PointF pfa, PointF pfb);
		void DrawRectangle(Pen pen, Rectangle rect);
		void FillRectangle(Brush brush, Rectangle rect);
		void DrawPie(Pen pen, Rectangle rect, float startAngleDeg, float sweepDeg);
		void DrawDonut(Pen pen, Rectangle rect, Rectangle inner, float startAngleDeg, float sweepDeg);
		void FillPie(Brush brush, Rectangle rect, float startAngleDeg, float sweepDeg);
		void FillDonut(Brush brush, Rectangle rect, Rectangle inner, float startAngleDeg, float sweepDeg);

	}


	/// <summary>
	/// Values read and set through the FillMode property.
	/// </summary>
	public enum FillMode {
		Solid,
		WireFrame,
		Point
	}


	/// <summary>
	/// Values returned by the RendererType property.
	/// </summary>
	public enum RendererType {
		None,
		OpenGL,
		GDIPlus,
		DirectX,
		XAML,
		XTRAPRINTING,
		UserDefined,
		Both
	}
}
