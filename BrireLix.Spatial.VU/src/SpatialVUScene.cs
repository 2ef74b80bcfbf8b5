using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.ViewRenderer;
using BrireLix.Spatial.VU.Scene;
using Point = System.Drawing.Point;

namespace BrireLix.Spatial.VU
{
	/// <summary>
	/// The map view: a WinForms control that shows its SceneSettings (the scene manager's layers,
	/// view, legend and scale bar) through a view renderer, and hands mouse and keyboard input to
	/// the scene manager, whose current command acts on it.
	/// </summary>
	public partial class SpatialVUScene : UserControl
	{
		public delegate void ViewEventDelegate(SpatialVUScene sender);

		/// <summary>Phase of an interactive tracking (rubber-band) operation.</summary>
		public enum TrackEventState { Started, Changed, Ended, Cancelled }

		private SceneSettings sceneSettings;
		private bool dynamicDraw;
		private bool trackingGeometryActive;
		private bool trackingLineStringActive;
		private int updateLock;
		private Bitmap lastFrame;
		private Point mousePos;
		private int rubberBand; // index of the tracked line's rubber-band vertex (0: none yet)

		public SpatialVUScene() : this(false) { }

		public SpatialVUScene(bool headless)
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
			sceneSettings = new SceneSettings(headless);
			sceneSettings.RenderProps.Control = this;
			base.BackColor = sceneSettings.BackColor;
			sceneSettings.Engine.SceneList.Add(this);
		}

		public event ViewEventDelegate OnViewChanged;
		public event EventHandler<TrackEventState> TrackedStringChanged;

		[Browsable(false)]
		public SceneSettings SceneSettings => sceneSettings;

		/// <summary>The scene manager whose layers are shown; setting it moves this view to the other manager.</summary>
		[Browsable(false)]
		public SceneManager Engine
		{
			get { return sceneSettings.Engine; }
			set
			{
				if (value == null || value == sceneSettings.Engine) return;
				sceneSettings.Engine.SceneList.Remove(this);
				sceneSettings.Engine = value;
				value.SceneList.Add(this);
				Invalidate();
			}
		}

		[Browsable(false)]
		public RenderProperties RenderProps => sceneSettings.RenderProps;

		public override Color BackColor
		{
			get { return base.BackColor; }
			set { base.BackColor = value; if (sceneSettings != null) sceneSettings.BackColor = value; }
		}

		public bool PrintPreviewScene { get; set; }
		public bool IsMiniMap { get; set; }
		public bool EnableContextMenu { get; set; } = true;
		public bool UseBounds { get; set; }
		public bool PointSnapped { get; set; }
		public Cursor SnapCursor { get; set; } = Cursors.Hand;
		public SceneManager.SnapTypeEnum SnapType { get; set; }
		public RendererType RendererType { get; set; } = RendererType.GDIPlus;
		public int MousePosX => mousePos.X;
		public int MousePosY => mousePos.Y;

		/// <summary>While locked (nested), the view does not redraw.</summary>
		public bool UpdateLocked
		{
			get { return updateLock > 0; }
			set { updateLock = Math.Max(0, updateLock + (value ? 1 : -1)); if (!value && updateLock == 0) Invalidate(); }
		}

		// Scene settings shown on the control (the scene properties panel and the designer set them).
		public FillMode Fillmode { get => sceneSettings.FillMode; set { sceneSettings.FillMode = value; Invalidate(); } }
		public WireframeDrawModeEnum WireframeDrawMode { get => sceneSettings.WireframeDrawMode; set { sceneSettings.WireframeDrawMode = value; Invalidate(); } }
		public int MaxImages { get => RenderProps.MaxValues.Images; set => RenderProps.MaxValues.Images = value; }
		public int MaxGeometriesPerArea { get => RenderProps.MaxValues.GeometriesPerArea; set => RenderProps.MaxValues.GeometriesPerArea = value; }
		public int MaxAnnotations { get => RenderProps.MaxValues.Annotations; set => RenderProps.MaxValues.Annotations = value; }
		/// <summary>Milliseconds a frame may take.</summary>
		public double DrawTimeLimit { get => RenderProps.MaxValues.DrawTime; set => RenderProps.MaxValues.DrawTime = (int)value; }
		public int HookResolution { get => sceneSettings.HookResolution; set => sceneSettings.HookResolution = value; }
		public int SnapResolution { get => sceneSettings.SnapResolution; set => sceneSettings.SnapResolution = value; }
		public double SnapDepth { get => sceneSettings.SnapDepth; set => sceneSettings.SnapDepth = value; }
		public double DynamicLoadBufferFactor { get => sceneSettings.DynamicLoadBufferFactor; set => sceneSettings.DynamicLoadBufferFactor = value; }
		public bool UseBackgroundLayerLoading { get => sceneSettings.UseBackgroundLayerLoading; set => sceneSettings.UseBackgroundLayerLoading = value; }
		public int MaxSavedViewStates { get => sceneSettings.MaxSavedViewStates; set => sceneSettings.MaxSavedViewStates = value; }
		public Color AmbientColour { get; set; } = Color.White;
		/// <summary>The marker last clicked in this view.</summary>
		public Marker ClickedMarker { get; set; }
		public bool SkeletonEditing { get; set; }
		public bool UseDefaultKeystrokeHandling { get; set; } = true;
		public bool FillTrackLineString { get => Engine.FillTrackLineString; set => Engine.FillTrackLineString = value; }
		public int HookedEditVertex { get => Engine.HookedEditVertex; set => Engine.HookedEditVertex = value; }
		public int SelectedEditVertex { get => Engine.SelectedEditVertex; set => Engine.SetSelectedEditVertex(value); }
		public Layer NewObjectlayer { get => Engine.NewObjectlayer; set => Engine.NewObjectlayer = value; }

		/// <summary>Raised after each frame is drawn.</summary>
		public event EventHandler OnDrawingComplete;

		public BrireLix.Spatial.VU.Commands.ICommandHandler CurrentCommand { get => Engine.CurrentCommand; set => Engine.CurrentCommand = value; }
		public Legend Legend => sceneSettings.Legend;
		public ScaleBar ScaleBar => sceneSettings.ScaleBar;
		public DisplayGrid DisplayGrid { get => sceneSettings.DisplayGrid; set => sceneSettings.DisplayGrid = value; }
		public bool EnableGrid { get => sceneSettings.EnableGrid; set { sceneSettings.EnableGrid = value; Invalidate(); } }
		public bool ShowAxes { get => sceneSettings.ShowAxes; set { sceneSettings.ShowAxes = value; Invalidate(); } }
		public bool DisplayCrossHair { get => sceneSettings.DisplayCrossHair; set { sceneSettings.DisplayCrossHair = value; Invalidate(); } }
		public Pen CrossHairPen { get => sceneSettings.CrossHairPen; set => sceneSettings.CrossHairPen = value; }
		public float CrossHairRadiusmm { get => sceneSettings.CrossHairRadiusmm; set => sceneSettings.CrossHairRadiusmm = value; }
		public double ActiveDepth { get => sceneSettings.ActiveDepth; set => sceneSettings.ActiveDepth = value; }
		public bool AllowSaveState { get => sceneSettings.AllowSaveState; set => sceneSettings.AllowSaveState = value; }
		public string LayerSettingsXML { get => sceneSettings.LayerSettingsXML; set => sceneSettings.LayerSettingsXML = value; }
		public ParameterSet Parameters => sceneSettings.Parameters;
		public float DPIX => (float)RenderProps.UPIX;
		public float DPIY => (float)RenderProps.UPIY;

		public SPoint3D Center { get => RenderProps.View.Center; set { RenderProps.View.Center = value; ViewChanged(); } }
		public double ViewScale { get => RenderProps.ViewScale; set { RenderProps.ViewScale = value; ViewChanged(); } }
		public double ViewScaleInputFactor { get => RenderProps.View.ScaleInputFactor; set { RenderProps.View.ScaleInputFactor = value; ViewChanged(); } }
		public double ViewDepth { get => RenderProps.View.Depth; set { RenderProps.View.Depth = value; ViewChanged(); } }
		public double ViewDistance { get => RenderProps.View.Distance; set { RenderProps.View.Distance = value; ViewChanged(); } }
		public double ViewDip { get => RenderProps.ViewDip; set { RenderProps.ViewDip = value; ViewChanged(); } }
		public double ViewDirection { get => RenderProps.ViewDirection; set { RenderProps.ViewDirection = value; ViewChanged(); } }
		public double ViewRotation { get => RenderProps.ViewRotation; set { RenderProps.ViewRotation = value; ViewChanged(); } }
		public SPoint3D ViewXVector => RenderProps.Axes.X;
		public SPoint3D ViewYVector => RenderProps.Axes.Y;
		public SPoint3D ViewZVector => RenderProps.Axes.Z;

		/// <summary>The world box the view shows (after the last draw or transform update).</summary>
		public BoundingBox ViewBounds { get { UpdateTransform(); return RenderProps.View.Bounds; } }

		/// <summary>Bounds of every layer with data.</summary>
		public BoundingBox SceneBounds => Engine.LayerSet.ItemsPlusDescendents.Aggregate(BoundingBox.Null, (b, l) => Union(b, l.Bounds()));

		/// <summary>The world-to-pixel transform for the control's current size.</summary>
		public PerspectiveTransform WorldToScreenTransform { get { UpdateTransform(); return RenderProps.Transform; } }

		/// <summary>Brings the view transform in line with the control's size.</summary>
		public void UpdateTransform()
		{
			RenderProps.ComputeView(Math.Max(1, Width), Math.Max(1, Height), new BinaryRenderer(RenderProps));
		}

		private void ViewChanged()
		{
			UpdateTransform();
			OnViewChanged?.Invoke(this);
			Engine.RaiseViewChanged(this);
			if (updateLock == 0) Invalidate();
		}

		public SPoint3D ScreenCoordsToWorld(int x, int y) { UpdateTransform(); return RenderProps.ScreenCoordsToWorld(x, y); }
		public Point WorldCoordsToScreen(SPoint3D pt) { UpdateTransform(); return RenderProps.WorldCoordsToScreen(pt); }
		public Point WorldCoordsToScreen(SPoint2D pt) { UpdateTransform(); return RenderProps.WorldCoordsToScreen(pt); }
		public Point[] WorldCoordsToScreen(IEnumerable<SPoint3D> pts) { UpdateTransform(); return pts.Select(p => RenderProps.WorldCoordsToScreen(p)).ToArray(); }
		public PointF[] WorldCoordsToScreenF(IEnumerable<SPoint3D> pts) { UpdateTransform(); return pts.Select(p => RenderProps.WorldCoordsToScreenF(p)).ToArray(); }
		public PointF[] WorldCoordsToScreenF(IEnumerable<SPoint2D> pts) { UpdateTransform(); return pts.Select(p => RenderProps.WorldCoordsToScreenF(p)).ToArray(); }
		public PointF WorldCoordsToScreenF(SPoint3D pt) { UpdateTransform(); return RenderProps.WorldCoordsToScreenF(pt); }
		public PointF WorldCoordsToScreenF(SPoint2D pt) { UpdateTransform(); return RenderProps.WorldCoordsToScreenF(pt); }
		/// <summary>World width and height the control shows.</summary>
		public double WorldWidth { get { UpdateTransform(); return RenderProps.GetWorldWidth(Width); } }
		public double WorldHeight { get { UpdateTransform(); return RenderProps.GetWorldHeight(Height); } }

		/// <summary>True when the screen point lies inside the control.</summary>
		public bool NotOverFlow(PointF p) => p.X >= 0 && p.Y >= 0 && p.X < Width && p.Y < Height;

		/// <summary>The renderer of the last frame; its snapshot is that frame.</summary>
		public IViewRenderer ViewRenderer => new GDIRenderer(RenderProps, lastFrame ?? Snapshot(), BackColor);

		public void GetViewWorldSize(out double width, out double height) => RenderPropertyFunctions.GetViewWorldSize(out width, out height, Width, Height, RenderProps);

		/// <summary>Centres the view on the box and sets the scale so the box just fits the control.</summary>
		public void ZoomFit(BoundingBox box)
		{
			if (box.Empty || Width <= 0 || Height <= 0) return;
			sceneSettings.SaveState();
			FitView(RenderProps, box, Width, Height);
			ViewChanged();
		}

		/// <summary>Centres the view of a width x height pixel area on the box and sets the scale so the box just fits.</summary>
		private static void FitView(RenderProperties rp, BoundingBox box, int width, int height)
		{
			rp.View.Center = (box.Lower + box.Upper) * 0.5;
			RenderPropertyFunctions.GetWorldExtentsMetres(width, height, rp.UPIX, rp.UPIY, out double ex, out double ey);
			double w = Math.Max(box.Upper.X - box.Lower.X, 1e-9) * rp.UnitsPerMeter, h = Math.Max(box.Upper.Y - box.Lower.Y, 1e-9) * rp.UnitsPerMeter;
			rp.View.ViewScaleMetresPerPixel(Math.Max(w / ex, h / ey));
			if (rp.View.Depth < box.Upper.Z - box.Lower.Z) rp.View.Depth = 2 * (box.Upper.Z - box.Lower.Z);
			rp.ComputeView(width, height, new BinaryRenderer(rp));
		}

		/// <summary>Fits the view to every layer.</summary>
		public void ZoomFit() => ZoomFit(SceneBounds);

		public void ZoomFit(Layer layer) => ZoomFit(layer.Bounds());
		public void ZoomFit(IEnumerable<Layer> layers) => ZoomFit(layers.Aggregate(BoundingBox.Null, (b, l) => Union(b, l.Bounds())));

		public void ZoomFitIncludingDescendents(Layer layer) => ZoomFit(layer.Children.ItemsPlusDescendents.Aggregate(layer.Bounds(), (b, l) => Union(b, l.Bounds())));

		/// <summary>Scales the view by factor (below 1 zooms in) about the view centre.</summary>
		public void Zoom(double factor) { sceneSettings.SaveState(); RenderProps.View.ViewScaleMetresPerPixel(RenderProps.View.ViewScaleMetresPerPixel() * factor); ViewChanged(); }

		/// <summary>Fits the view to a world box (saving the previous view first when asked).</summary>
		public void Zoom(BoundingBox box, bool saveState)
		{
			bool allow = AllowSaveState;
			AllowSaveState = allow && saveState;
			ZoomFit(box);
			AllowSaveState = allow;
		}

		public void Pan(double dx, double dy, double dz) { RenderProps.Pan(dx, dy, dz); ViewChanged(); }

		public void Rotate(double angleRadians, SPoint3D about) { RenderProps.Rotate(angleRadians, about); ViewChanged(); }

		public void SetViewOrientation(SPoint3D vx, SPoint3D vy, SPoint3D vz) { RenderProps.SetViewOrientation(vx, vy, vz); ViewChanged(); }
		public void SetViewOrientation(SPoint3D vx, SPoint3D vy, SPoint3D vz, SPoint3D center) { RenderProps.SetViewOrientation(vx, vy, vz, center); ViewChanged(); }

		/// <summary>Centres the view on the point at the given scale.</summary>
		public void SetViewScalePosition(double scale, SPoint3D center) { RenderProps.View.Center = center; RenderProps.ViewScale = scale; ViewChanged(); }

		public LocationBookmark GetViewState() => sceneSettings.GetViewState();
		public void GetViewState(LocationBookmark vs) => sceneSettings.GetViewState(vs);
		public void SetViewState(LocationBookmark vs) { sceneSettings.SetViewState(vs); ViewChanged(); }
		public void SaveState() => sceneSettings.SaveState();
		public void NextViewState() { sceneSettings.NextViewState(); ViewChanged(); }
		public void PreviousViewState() { sceneSettings.PreviousViewState(); ViewChanged(); }
		public bool IsANextViewState() => sceneSettings.IsANextViewState();
		public bool IsAPreviousViewState() => sceneSettings.IsAPreviousViewState();
		public void SaveToStream(Stream stream, bool compress = true) => sceneSettings.SaveToStream(stream, compress);

		/// <summary>Hooks (hit-tests) the geometries of the visible, selectable layers at the mouse position within the hook resolution; true when any was hooked.</summary>
		public bool Hook(HookList list) => Hook(mousePos.X, mousePos.Y, list);

		/// <summary>Hooks the geometries of the visible, selectable layers at a screen point, nearest first.</summary>
		public bool Hook(int x, int y, HookList list)
		{
			UpdateTransform();
			return HookLayers(Engine.LayerSet.ItemsPlusDescendents.Where(l => l.ActuallyVisible(sceneSettings)), RenderProps, x, y, sceneSettings.HookResolution, list);
		}

		/// <summary>Hooks the visible geometries of the selectable layers within tolerance pixels of the screen point (the view's transform).</summary>
		private static bool HookLayers(IEnumerable<Layer> layers, RenderProperties rp, int x, int y, double tolerance, HookList list)
		{
			foreach (Layer l in layers.Where(l => l.EffectiveSelectability))
			{
				foreach (Geometry g in l.AllGeometries)
				{
					if (g.Visible) g.Hook(x, y, rp.Transform, tolerance, list);
				}
			}
			return list.Count > 0;
		}

		/// <summary>Hooks one geometry (its vertices and edges) at the mouse position.</summary>
		public bool Hook(Geometry geo, HookList list)
		{
			UpdateTransform();
			return geo.Hook(mousePos.X, mousePos.Y, RenderProps.Transform, sceneSettings.HookResolution, list);
		}

		public void DoInvoke(Action a) { if (InvokeRequired) Invoke(a); else a(); }

		/// <summary>Graphics to draw dynamics (tracked shapes) straight on the control; EndDynamicDraw ends it.</summary>
		public Graphics StartDynamicDraw() { dynamicDraw = true; return IsHandleCreated ? CreateGraphics() : null; }

		/// <summary>World position of the mouse.</summary>
		public SPoint3D MouseWorldLocation() => ScreenCoordsToWorld(mousePos.X, mousePos.Y);
		public void EndDynamicDraw() { dynamicDraw = false; Invalidate(); }
		public void SetTrackingGeometryActive(bool active) { trackingGeometryActive = active; Invalidate(); }
		public void SetTrackingLineStringActive(bool active)
		{
			trackingLineStringActive = active;
			TrackedStringChanged?.Invoke(this, active ? TrackEventState.Started : TrackEventState.Ended);
			Invalidate();
		}

		/// <summary>Draws the geometries the current command is dragging.</summary>
		public void DrawTrackedGeometries(Graphics g) => DrawWorking(g, Engine.TrackedGeometries);

		/// <summary>Draws the line the current command is tracking.</summary>
		public void DrawTrackedLineString(Graphics g) { if (Engine.TrackedLineString != null) DrawWorking(g, new Geometry[] { Engine.TrackedLineString }); }

		/// <summary>Draws the geometry being edited.</summary>
		public void DrawEditGeometry(Graphics g) { if (Engine.EditGeometry != null) DrawWorking(g, new[] { Engine.EditGeometry }); }

		private void DrawWorking(Graphics g, IEnumerable<Geometry> geos)
		{
			UpdateTransform();
			using (var r = new GDIRenderer(RenderProps, g, BackColor))
			{
				r.StartAnnotation();
				r.RenderAttributes = Engine.DrawRenderAttributes;
				foreach (Geometry geo in geos) r.Draw(geo);
				r.EndDraw();
			}
		}

		/// <summary>Draws the scene into g (the control's client area size): every visible layer through the GDI renderer, then the dynamics.</summary>
		public void Render(Graphics g)
		{
			UpdateTransform();
			var layers = Engine.LayerSet.ItemsPlusDescendentsReverse.Where(l => l.ActuallyVisible(sceneSettings)).ToList();
			RenderLayers(layers, RenderProps, g, BackColor);
			// What each layer shows in this scene, for the selection and snapping commands.
			foreach (Layer l in layers) l.DisplayedGeometries[sceneSettings] = l.AllGeometries.Where(geo => geo.Visible && geo.Bounds().Intersects(RenderProps.View.Bounds)).ToList();
			if (trackingLineStringActive) DrawTrackedLineString(g);
			if (trackingGeometryActive) DrawTrackedGeometries(g);
			if (DisplayCrossHair)
			{
				float rr = CrossHairRadiusmm / 25.4f * g.DpiX;
				g.DrawLine(CrossHairPen, mousePos.X - rr, mousePos.Y, mousePos.X + rr, mousePos.Y);
				g.DrawLine(CrossHairPen, mousePos.X, mousePos.Y - rr, mousePos.X, mousePos.Y + rr);
			}
		}

		/// <summary>Draws the layers (first drawn first, so later ones lie on top) with each geometry's theme attributes through the GDI renderer.</summary>
		private static void RenderLayers(IEnumerable<Layer> layers, RenderProperties rp, Graphics g, Color backColour)
		{
			using (var r = new GDIRenderer(rp, g, backColour))
			{
				r.StartDraw(null);
				foreach (Layer l in layers)
				{
					foreach (Geometry geo in l.AllGeometries)
					{
						if (!geo.Visible) continue;
						r.RenderAttributes = l.RenderAttributesFor(geo);
						r.Draw(geo);
					}
				}
				r.EndDraw();
			}
		}

		/// <summary>The scene drawn to a bitmap the size of the control.</summary>
		public Bitmap Snapshot()
		{
			var bm = new Bitmap(Math.Max(1, Width), Math.Max(1, Height));
			using (Graphics g = Graphics.FromImage(bm)) Render(g);
			return bm;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			if (updateLock > 0) return;
			Engine.RaiseDrawingStart(this);
			Bitmap frame = Snapshot();
			e.Graphics.DrawImageUnscaled(frame, 0, 0);
			lastFrame?.Dispose();
			lastFrame = frame;
			base.OnPaint(e);
			Engine.RaiseDrawingComplete(this);
			OnDrawingComplete?.Invoke(this, EventArgs.Empty);
		}

		protected override void OnSizeChanged(EventArgs e) { base.OnSizeChanged(e); if (sceneSettings != null) ViewChanged(); }

		protected override void OnGotFocus(EventArgs e) { base.OnGotFocus(e); Engine.FocusedScene = this; }

		protected override void OnMouseEnter(EventArgs e) { base.OnMouseEnter(e); Engine.ActiveScene = this; }

		// Input goes to the scene manager, whose current command (CommandHandlerBase) listens to it.
		protected override void OnMouseDown(MouseEventArgs e) { base.OnMouseDown(e); Focus(); if (e.Button == MouseButtons.Left && e.Clicks == 1) TrackLineString(e, true); Engine.RaiseMouseDown(this, e); }
		protected override void OnMouseUp(MouseEventArgs e) { base.OnMouseUp(e); Engine.RaiseMouseUp(this, e); }
		protected override void OnMouseMove(MouseEventArgs e) { base.OnMouseMove(e); mousePos = e.Location; Engine.RaiseMouseMove(this, e); TrackLineString(e, false); if (DisplayCrossHair) Invalidate(); }
		protected override void OnMouseWheel(MouseEventArgs e) { base.OnMouseWheel(e); Engine.RaiseMouseWheel(this, e); }
		protected override void OnMouseClick(MouseEventArgs e) { base.OnMouseClick(e); Engine.RaiseMouseClick(this, e); TrackLineString(e, false); }
		protected override void OnMouseDoubleClick(MouseEventArgs e) { base.OnMouseDoubleClick(e); Engine.RaiseMouseDoubleClick(this, e); }
		protected override void OnClick(EventArgs e) { base.OnClick(e); Engine.RaiseClick(this, e); }
		protected override void OnDoubleClick(EventArgs e) { base.OnDoubleClick(e); Engine.RaiseDoubleClick(this, e); }
		protected override void OnKeyPress(KeyPressEventArgs e) { base.OnKeyPress(e); Engine.RaiseKeyPress(this, e); }

		/// <summary>
		/// While the manager tracks a line, its last vertex is the rubber-band point under the cursor (snap filter applied); a left
		/// press (not a double click's second) fixes it there before the command hears of it, makes it the base location and starts
		/// the next one. A line changed by its command (an undo) gets a new rubber-band point.
		/// </summary>
		private void TrackLineString(MouseEventArgs e, bool fix)
		{
			LineStringZ line = Engine.TrackedLineString;
			if (!Engine.TrackingLineStringActive || (line.VertexCount == 0 && !fix)) return;
			SPoint3D p = ScreenCoordsToWorld(e.X, e.Y);
			if (Engine.SnapFilter != null) p = Engine.SnapFilter(p);
			if (rubberBand > 0 && line.VertexCount - 1 == rubberBand) line[rubberBand] = p; else line.Add(p);
			if (fix) { line.Add(p); Engine.BaseWorldLocation = p; }
			rubberBand = line.VertexCount - 1;
			line.MakeDirty();
			Engine.TrackedLineString = line;
			using (Graphics g = StartDynamicDraw()) Engine.RaiseDrawRefreshLineString(g, WorldCoordsToScreen(line.Vertices));
			EndDynamicDraw();
			TrackedStringChanged?.Invoke(this, TrackEventState.Changed);
		}

		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			// Escape cancels the current command and returns to the default one.
			if (e.KeyCode == Keys.Escape) Engine.CurrentCommand?.Cancel();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) sceneSettings?.Engine?.SceneList.Remove(this);
			base.Dispose(disposing);
		}

		private static BoundingBox Union(BoundingBox a, BoundingBox b)
		{
			if (b.Empty) return a;
			if (a.Empty) return b;
			a.UnionWithBox(b);
			return a;
		}
	}
}
