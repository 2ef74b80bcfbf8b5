using System;

namespace BrireLix.Spatial.ViewRenderer
{
	/// <summary>
	/// Limits on what one frame draws; the scene drawer counts against them and sets the flag when
	/// a layer had more geometries in the view than GeometriesPerArea.
	/// </summary>
	public class MaxValues
	{
		public int Annotations = 10000;
		public int GeometriesPerArea = 10000;
		public int Images = 10000;
		/// <summary>Milliseconds a frame may take.</summary>
		public int DrawTime = 3000;
		public bool GeometriesPerAreaExceeded;
	}

	/// <summary>The view's right (X), up (Y) and forward (Z) unit vectors in world space.</summary>
	public class ViewAxes
	{
		public SPoint3D X;
		public SPoint3D Y;
		public SPoint3D Z;
	}

	/// <summary>World position of pixel (0,0) (C) and the world step of one pixel along screen x (X) and y (Y).</summary>
	public class ScreenToWorldTransform
	{
		public SPoint3D C;
		public SPoint3D X;
		public SPoint3D Y;
	}

	/// <summary>
	/// The viewed volume: centre, depth, eye distance (0 = orthographic), its bounds and frustrum,
	/// and the scale (world metres shown per metre of screen).
	/// </summary>
	public class View
	{
		private double scale = 100.0;

		public BoundingBox Bounds;
		public SPoint3D Center;
		public double Depth;
		public double Distance;
		/// <summary>Factor from the scale callers give to the scale stored.</summary>
		public double ScaleInputFactor = 1.0;
		public Frustrum Frustrum;

		public double ViewScaleMetresPerPixel() { return scale; }

		public void ViewScaleMetresPerPixel(double value) { scale = value; }
	}

	/// <summary>Conversions between screen pixels and world units shared by the renderers and the scene.</summary>
	public static class RenderPropertyFunctions
	{
		/// <summary>Physical size in metres of a pixelWidth x pixelHeight area at upix/upiy pixels per inch.</summary>
		public static void GetWorldExtentsMetres(int pixelWidth, int pixelHeight, double upix, double upiy, out double extentX, out double extentY)
		{
			extentX = pixelWidth / upix * 0.0254;
			extentY = pixelHeight / upiy * 0.0254;
		}

		public static SPoint3D ScreenCoordsToWorld(ScreenToWorldTransform stw, int x, int y)
		{
			return stw.C + stw.X * x + stw.Y * y;
		}

		public static double GetWorldWidth(int width, ScreenToWorldTransform stw)
		{
			return (stw.X * width).Length();
		}

		public static double GetWorldHeight(int height, ScreenToWorldTransform stw)
		{
			return (stw.Y * height).Length();
		}

		/// <summary>World width (wh) and height (wv) a width x height pixel view shows.</summary>
		public static void GetViewWorldSize(out double wh, out double wv, int width, int height, RenderProperties props)
		{
			GetWorldExtentsMetres(width, height, props.UPIX, props.UPIY, out wh, out wv);
			wh *= props.View.ViewScaleMetresPerPixel() / props.UnitsPerMeter;
			wv *= props.View.ViewScaleMetresPerPixel() / props.UnitsPerMeter;
		}
	}
}
