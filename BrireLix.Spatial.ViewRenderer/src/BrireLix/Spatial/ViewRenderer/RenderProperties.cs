/*
 * Holds the camera state of a 3D view (axes, centre, depth, scale, Z exaggeration and resolution)
 * and turns it into matrices, clipping planes and coordinate conversions. ComputeView is the
 * central step. It builds a view matrix from Axes and View.Center, then a projection that is
 * orthographic when View.Distance is 0 and perspective otherwise, then a screen matrix. It hands
 * these to an IViewRenderer, and it stores their product in Transform along with the ScreenToWorld
 * mapping, the visible and redraw box filters and the frustum bounds. The orientation setters,
 * Rotate and Pan only change Axes and View.Center, so ComputeView must run again before the world
 * and screen conversions, which read Transform or ScreenToWorld, reflect them.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using BrireLix.Spatial.ViewRenderer;
using Point = System.Drawing.Point;
// https://stackoverflow.com/questions/2946668/c-sharp-disable-warning-cs0067-the-field-x-is-never-used
#pragma warning disable 414, 3021, 168

namespace BrireLix.Spatial.ViewRenderer {

    /// <summary>
    /// Base class that holds info about the view.
    /// </summary>
    public class RenderProperties {
        /// <summary>
        /// Public and static, so one value is shared by every instance and can be changed from
        /// anywhere.
        /// </summary>
        public static float MinPenWidthMM = 0.1f;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Control _Control;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private MaxValues _maxValues;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private PerspectiveTransform _Transform;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private ViewAxes _ViewAxes;
        /// <summary>
        /// Created with the instance and never reassigned in this class; ComputeView fills its C, X
        /// and Y members, but only when both pixel sizes are non-zero.
        /// </summary>
        private ScreenToWorldTransform _ScreenToWorld = new ScreenToWorldTransform();
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private View _View;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _zExaggeration = 1.0;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _unitsPerMeter;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _drawingOriginX;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int _drawingOriginY;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BoxFilter _visibleBoxFilter;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BoxFilter _redrawBoxFilter;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BoundingBox _boundingBox;
        /// <summary>
        /// Horizontal resolution value passed to GetWorldExtentsMetres and used as the divisor in
        /// WorldMetresPerPixel; the constructor sets 96.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _UPIX;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private double _UPIY;
        /// <summary>
        /// Pixel rectangle for partial redraws; when it is empty, ComputeView makes the redraw
        /// filter a copy of the visible one.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Rectangle _clipRectangle;

        /// <summary>
        /// Initializes the <see cref="RenderProperties"/> class.
        /// </summary>
        public RenderProperties() {
            this.Transform = new PerspectiveTransform();
            // Default axes point right along +X, up along +Y and forward along -Z, a view straight
            // down. For these axes ViewDip reads -90, ViewDirection 0 and ViewRotation 0.
            this.Axes = new ViewAxes() { X = new SPoint3D(1.0, 0.0, 0.0), Y = new SPoint3D(0.0, 1.0, 0.0), Z = new SPoint3D(0.0, 0.0, -1.0) };
            // Distance 0 makes ComputeView use the orthographic projection. Depth 1000 sets how
            // far the back plane lies beyond Center along the forward axis.
            this.View = new View() { Bounds = BoundingBox.Null, Center = new SPoint3D(0.0, 0.0, -1.0), Depth = 1000.0, Distance = 0.0, ScaleInputFactor = 1.0 };
            // Stores 100 as the metres-per-pixel scale, which ViewScale reads back divided by
            // ScaleInputFactor, here 1.
            this.View.ViewScaleMetresPerPixel(100.0);
            this.UPIX = 96.0;
            this.UPIY = 96.0;
            this.UnitsPerMeter = 1.0;
            this.DrawingOriginX = 0;
            this.DrawingOriginY = 0;
            // These setters are private, so the filter objects and RedrawBounds are only replaced
            // inside this class, RedrawBoxFilter by a copy in ComputeView.
            this.VisibleBoxFilter = new BoxFilter();
            this.RedrawBoxFilter = new BoxFilter();
            this.RedrawBounds = BoundingBox.Null;
            this.ClipRectangle = new Rectangle();
            this.MaxValues = new MaxValues();
        }

        /// <summary>
        /// Gets or sets the control.
        /// </summary>
        /// <value>The control.</value>
        public Control Control { get { return _Control; } set { this._Control = value; } }
        /// <summary>
        /// Gets or sets the maximum values.
        /// </summary>
        /// <value>The maximum values.</value>
        public MaxValues MaxValues { get { return _maxValues; } set { this._maxValues = value; } }
        /// <summary>
        /// Gets or sets the transform.
        /// </summary>
        /// <value>The transform.</value>
        public PerspectiveTransform Transform { get { return _Transform; } set { this._Transform = value; } }
        /// <summary>
        /// Gets or sets the axes.
        /// </summary>
        /// <value>The axes.</value>
        public ViewAxes Axes { get { return _ViewAxes; } set { this._ViewAxes = value; } }
        /// <summary>
        /// Gets the screen to world transform.
        /// </summary>
        /// <value>The screen to world transform.</value>
        public ScreenToWorldTransform ScreenToWorld { get { return this._ScreenToWorld; } }
        /// <summary>
        /// Gets or sets the view.
        /// </summary>
        /// <value>The view.</value>
        public View View { get { return _View; } set { this._View = value; } }
        /// <summary>
        /// Gets or sets the z exaggeration.
        /// </summary>
        /// <value>The z exaggeration.</value>
        public double ZExaggeration { get { return this._zExaggeration; } set { _zExaggeration = value; } }
        /// <summary>
        /// Gets or sets the units per meter.
        /// </summary>
        /// <value>The units per meter.</value>
        public double UnitsPerMeter { get { return this._unitsPerMeter; } set { this._unitsPerMeter = value; } }
        /// <summary>
        /// Gets or sets the drawing origin x.
        /// </summary>
        /// <value>The drawing origin x.</value>
        public int DrawingOriginX { get { return this._drawingOriginX; } set { this._drawingOriginX = value; } }
        /// <summary>
        /// Gets or sets the drawing origin y.
        /// </summary>
        /// <value>The drawing origin y.</value>
        public int DrawingOriginY { get { return this._drawingOriginY; } set { this._drawingOriginY = value; } }
        /// <summary>
        /// Gets or sets the visible box filter.
        /// </summary>
        /// <value>The visible box filter.</value>
        public BoxFilter VisibleBoxFilter { get { return this._visibleBoxFilter; } private set { this._visibleBoxFilter = value; } }
        /// <summary>
        /// Gets or sets the redraw box filter.
        /// </summary>
        /// <value>The redraw box filter.</value>
        public BoxFilter RedrawBoxFilter { get { return this._redrawBoxFilter; } private set { this._redrawBoxFilter = value; } }

        /// <summary>
        /// Gets or sets the redraw bounding box.
        /// </summary>
        /// <value>The redraw bounding box.</value>
        public BoundingBox RedrawBounds { get { return this._boundingBox; } private set { this._boundingBox = value; } }
        /// <summary>
        /// Gets or sets the UPIX.
        /// </summary>
        /// <value>The UPIX.</value>
        public double UPIX { get { return this._UPIX; } set { _UPIX = value; } }
        /// <summary>
        /// Gets or sets the UPIY.
        /// </summary>
        /// <value>The UPIY.</value>
        public double UPIY { get { return this._UPIY; } set { _UPIY = value; } }
        /// <summary>
        /// Gets or sets the clip rectangle.
        /// </summary>
        /// <value>The clip rectangle.</value>
        public Rectangle ClipRectangle { get { return this._clipRectangle; } set { this._clipRectangle = value; } }
        /// <summary>
        /// Gets or sets the view dip.
        /// </summary>
        /// <value>The view dip.</value>
        public double ViewDip {
            get {
                // Dip is the elevation of the forward axis in degrees: atan2 of its Z part against
                // its horizontal length, from -90 (straight down) to +90 (straight up). For
                // example, Z = (0.707, 0, -0.707) gives -45.
                var d = System.Math.Atan2(this.Axes.Z.Z, System.Math.Sqrt(this.Axes.Z.X * this.Axes.Z.X + this.Axes.Z.Y * this.Axes.Z.Y)) / System.Math.PI * 180.0;
                return d;
            }
            // Rebuilds every axis through SetViewOrientation from the new dip and the current
            // direction and rotation.
            set { this.SetViewOrientation(value, this.ViewDirection, this.ViewRotation); }
        }
        /// <summary>
        /// Gets or sets the view direction.
        /// </summary>
        /// <value>The view direction.</value>
        public double ViewDirection {
            get {
                double d;
                // When the forward axis is vertical within 1e-6, it has no horizontal bearing, so
                // 0 is returned.
                if (System.Math.Abs(Axes.Z.Z - 1) < 1e-06 || System.Math.Abs(Axes.Z.Z + 1) < 1e-06) {
                    d = 0;
                } else {
                    // Turns the math angle, counter-clockwise from +X, into a bearing clockwise
                    // from +Y. Forward along +X gives 90 - 0 = 90, along +Y gives 0, and along -X
                    // gives 90 - 180 = -90, which is wrapped to 270.
                    d = 90.0 - System.Math.Atan2(this.Axes.Z.Y, this.Axes.Z.X) / System.Math.PI * 180.0;
                    if (d < 0.0) { d += 360.0; }
                }

                return d;
            }
            set { this.SetViewOrientation(this.ViewDip, value, this.ViewRotation); }
        }
        /// <summary>
        /// Gets or sets the view scale.
        /// </summary>
        /// <value>The view scale.</value>
        public double ViewScale {
            // Reads the stored metres per pixel divided by ScaleInputFactor; the setter multiplies
            // back, so with a factor of 2, setting 50 stores 100.
            get { return this.View.ViewScaleMetresPerPixel() / this.View.ScaleInputFactor; }
            set {
                var dist = value * this.View.ScaleInputFactor; ;
                // The write is skipped when the stored scale already equals the new value.
                if (dist != this.View.ViewScaleMetresPerPixel()) {
                    this.View.ViewScaleMetresPerPixel(dist);
                }
            }
        }
        /// <summary>
        /// Computes the view.
        /// </summary>
        /// <param name="pixelWidth">Width of the pixel.</param>
        /// <param name="pixelHeight">Height of the pixel.</param>
        /// <param name="viewRenderer">The view renderer.</param>
        public void ComputeView(int pixelWidth, int pixelHeight, IViewRenderer viewRenderer) {
            // With a null renderer nothing is computed, and every transform, filter and bound
            // keeps its previous value.
            if (viewRenderer != null) {
                // The view matrix uses axes whose Z is multiplied by ZExaggeration, while the
                // ScreenToWorld mapping uses X and Y axes whose Z is divided by it. With
                // exaggeration 2 and right = (1, 0, 0.5), right becomes (1, 0, 1) and right2
                // becomes (1, 0, 0.25).
                SPoint3D right = this.ZStretch(this.Axes.X);
                SPoint3D up = this.ZStretch(this.Axes.Y);
                SPoint3D forward = this.ZStretch(this.Axes.Z);
                SPoint3D right2 = this.ZShrink(this.Axes.X);
                SPoint3D up2 = this.ZShrink(this.Axes.Y);
                // The renderer's model transform is reset to identity on every call.
                viewRenderer.ModelTransform = PerspectiveTransform.Identity;
                // All sixteen entries of Transform are overwritten from here on, so the
                // world-to-pixel product stored by the previous call does not build up. Right, up
                // and forward fill the Xn0, Xn1 and Xn2 entries, and X3n hold the offset, starting
                // with View.Distance in X32.
                this.Transform.X00 = right.X;
                this.Transform.X01 = up.X;
                this.Transform.X02 = forward.X;
                this.Transform.X10 = right.Y;
                this.Transform.X11 = up.Y;
                this.Transform.X12 = forward.Y;
                this.Transform.X20 = right.Z;
                this.Transform.X21 = up.Z;
                this.Transform.X22 = forward.Z;
                this.Transform.X30 = 0.0;
                this.Transform.X31 = 0.0;
                this.Transform.X32 = this.View.Distance;
                this.Transform.X03 = 0.0; this.Transform.X13 = 0.0; this.Transform.X23 = 0.0; this.Transform.X33 = 1.0;
                // Renderers that want offsets separately receive Transform at this point, before
                // the centre terms are added below, together with -Center as Offset. This
                // assignment therefore has to stay ahead of the += lines.
                if (viewRenderer.RequiresSeparateOffsets) {
                    viewRenderer.ViewTransform = this.Transform;
                    viewRenderer.Offset = this.View.Center * -1.0;
                }

                // Subtracts Center's component on each stretched axis, so Center lands at the
                // origin of view space, apart from Distance along forward. For example, Center =
                // (10, 0, 0) and right = (1, 0, 0) give X30 = -10.
                this.Transform.X30 += -this.View.Center.Dot(right);
                this.Transform.X31 += -this.View.Center.Dot(up);
                this.Transform.X32 += -this.View.Center.Dot(forward);

                if (!viewRenderer.RequiresSeparateOffsets) {

                    viewRenderer.ViewTransform = this.Transform;
                }

                double extentX;
                double extentY;
                // dx and dy are the visible width and height in world units: each extent times
                // ViewScaleMetresPerPixel, divided by UnitsPerMeter.
                RenderPropertyFunctions.GetWorldExtentsMetres(pixelWidth, pixelHeight, this.UPIX, this.UPIY, out extentX, out extentY);
                // adjust for units per meter
                double dx = extentX * this.View.ViewScaleMetresPerPixel() / this.UnitsPerMeter;
                double dy = extentY * this.View.ViewScaleMetresPerPixel() / this.UnitsPerMeter;
                // A zero extent is replaced by 1 so the 2/dx and 2/dy terms stay finite. The
                // ScreenToWorld block further down still uses the raw extents.
                if (dx == 0.0) dx = 1;
                if (dy == 0.0) dy = 1;

                PerspectiveTransform proj = new PerspectiveTransform();
                // This is an exact comparison, so any non-zero Distance, however small, selects
                // perspective.
                if (this.View.Distance == 0.0) {
                    // orthographic
                    {
                        // Maps the half-width to 1: with dx = 200, X00 = 0.01, so a point 100
                        // units right of centre becomes 1. Depth is scaled by
                        // 1/(Depth/UnitsPerMeter), and the same value is used as the offset in
                        // X32.
                        proj.X00 = 2.0 / dx;
                        proj.X10 = 0;
                        proj.X20 = 0;
                        proj.X30 = 0;
                        proj.X01 = 0;
                        proj.X11 = 2.0 / dy;
                        proj.X21 = 0;
                        proj.X31 = 0;
                        proj.X02 = 0;
                        proj.X12 = 0;
                        proj.X22 = 1.0 / (this.View.Depth / this.UnitsPerMeter);
                        proj.X32 = 1.0 / (this.View.Depth / this.UnitsPerMeter);
                        proj.X03 = 0;
                        proj.X13 = 0;
                        proj.X23 = 0;
                        proj.X33 = 1;
                    }
                }
                else {
                    // perspective
                    proj.X00 = (2.0 * this.View.Distance) / dx;
                    proj.X10 = 0.0;
                    proj.X20 = 0.0;
                    proj.X30 = 0.0;

                    proj.X01 = 0.0;
                    proj.X11 = (2.0 * this.View.Distance) / dy;
                    proj.X21 = 0.0;
                    proj.X31 = 0.0;

                    proj.X02 = 0.0;
                    proj.X12 = 0;

                    // Maps the near and far depths to 0 and 1 after the divide. With Distance 10,
                    // Depth 90 and UnitsPerMeter 1, X22 ≈ 1.111 and X32 ≈ -11.11. Forward 10
                    // (Center) then gives 0/10 = 0, and forward 100 gives 100/100 = 1.
                    proj.X22 = (this.View.Distance + this.View.Depth) / this.View.Depth;
                    proj.X32 = -this.View.Distance * ((this.View.Distance + this.View.Depth) / (this.View.Depth)) / this.UnitsPerMeter;

                    proj.X03 = 0.0;
                    proj.X13 = 0.0;
                    // X23 = 1 and X33 = 0 make the fourth output equal to the forward coordinate,
                    // so results are divided by depth.
                    proj.X23 = 1.0;
                    proj.X33 = 0.0;
                }
                // The renderer receives the projection on its own, whatever the pixel size.
                viewRenderer.ProjectionTransform = proj;

                // With either size 0 this is skipped and the screen-to-world mapping keeps its old
                // values.
                if (pixelWidth != 0 && pixelHeight != 0) {
                    // C is the world point under pixel (0, 0): Center moved half the width back
                    // along right2 and half the height forward along up2.
                    this._ScreenToWorld.C =
                        this.View.Center
                        - (right2 * (extentX * this.View.ViewScaleMetresPerPixel() / this.UnitsPerMeter * 0.5))
                        + (up2 * (extentY * this.View.ViewScaleMetresPerPixel() / this.UnitsPerMeter * 0.5));

                    // X and Y are the world steps per pixel, and Y is negated because pixel rows
                    // grow downward. For example, a world width of 200 across 400 pixels gives 0.5
                    // along right2 per pixel.
                    this._ScreenToWorld.X = (right2 * (extentX * this.View.ViewScaleMetresPerPixel() / this.UnitsPerMeter / pixelWidth));
                    this._ScreenToWorld.Y = (up2 * (-extentY * this.View.ViewScaleMetresPerPixel() / this.UnitsPerMeter / pixelHeight));

                    PerspectiveTransform screen = new PerspectiveTransform();
                    // Maps normalized -1..1 to pixels with Y flipped. With width 400 and
                    // DrawingOriginX 0, x = -1 lands at 0 and x = 1 at 400; the drawing origin
                    // shifts both axes.
                    screen.X00 = pixelWidth / 2.0;
                    screen.X10 = 0.0;
                    screen.X20 = 0.0;
                    screen.X30 = pixelWidth / 2.0 + this.DrawingOriginX;

                    screen.X01 = 0.0;
                    screen.X11 = -pixelHeight / 2.0;
                    screen.X21 = 0.0;
                    screen.X31 = pixelHeight / 2.0 + this.DrawingOriginY;

                    screen.X02 = 0.0;
                    screen.X12 = 0.0;
                    screen.X22 = 1.0;
                    screen.X32 = 0.0;

                    screen.X03 = 0.0;
                    screen.X13 = 0.0;
                    screen.X23 = 0.0;
                    screen.X33 = 1.0;

                    // From here Transform maps world to pixels (view, then projection, then
                    // screen). It is only rebuilt when both sizes are given, so a call with a 0 size
                    // leaves the world-to-pixel part unapplied.
                    this.Transform.Assign(this.Transform * (proj * screen));
                }

                // compute the visible bounds
                Frustrum frustrum = new Frustrum();

                // The front plane passes through Center and the back plane lies
                // Depth/UnitsPerMeter further along forward; their normals point toward each
                // other.
                this.VisibleBoxFilter.Front = new Plane(this.View.Center, forward);
                this.VisibleBoxFilter.Back = new Plane(this.View.Center + forward * this.View.Depth / this.UnitsPerMeter, forward * -1.0);

                // win and hin are half the visible width and height along the stretched right and
                // up axes; the front corners are Center ± win ± hin.
                SPoint3D win = right * (dx / 2.0);
                SPoint3D hin = up * (dy / 2.0);
                SPoint3D depth = forward * this.View.Depth / this.UnitsPerMeter;
                frustrum.FLT = this.View.Center - win + hin;
                frustrum.FLB = this.View.Center - win - hin;
                frustrum.FRT = this.View.Center + win + hin;
                frustrum.FRB = this.View.Center + win - hin;

                if (this.View.Distance == 0.0) {
                    // In the orthographic case the side planes run parallel to forward through the
                    // front edges, with normals facing back toward Center. The back corners are
                    // the front ones shifted by depth.
                    this.VisibleBoxFilter.Left = new Plane(this.View.Center - win, right);
                    this.VisibleBoxFilter.Right = new Plane(this.View.Center + win, right * -1.0);
                    this.VisibleBoxFilter.Top = new Plane(this.View.Center + hin, up * -1.0);
                    this.VisibleBoxFilter.Bottom = new Plane(this.View.Center - hin, up);

                    frustrum.BLT = frustrum.FLT + depth;
                    frustrum.BLB = frustrum.FLB + depth;
                    frustrum.BRT = frustrum.FRT + depth;
                    frustrum.BRB = frustrum.FRB + depth;
                }
                else {
                    // In the perspective case the back face is widened by (Depth +
                    // Distance/UnitsPerMeter)/(Distance/UnitsPerMeter). With UnitsPerMeter 1,
                    // Distance 10, Depth 90 and dx 200, winb = 200 * 100 / 10 = 2000, a back
                    // half-width of 1000.
                    var winb = dx * (this.View.Depth + this.View.Distance / this.UnitsPerMeter) / (this.View.Distance / this.UnitsPerMeter);
                    var hinb = dy * (this.View.Depth + this.View.Distance / this.UnitsPerMeter) / (this.View.Distance / this.UnitsPerMeter);
                    SPoint3D winback = right * (winb / 2.0);
                    SPoint3D hinback = up * (hinb / 2.0);

                    frustrum.BLT = this.View.Center - winback + hinback + depth;
                    frustrum.BLB = this.View.Center - winback - hinback + depth;
                    frustrum.BRT = this.View.Center + winback + hinback + depth;
                    frustrum.BRB = this.View.Center + winback - hinback + depth;

                    // Each side normal is the SPoint3D product of the edge running from a front
                    // corner to its back corner with up or right. The operand order is swapped for
                    // the opposite side so the two normals point opposite ways.
                    SPoint3D v1 = depth - winback + win;
                    this.VisibleBoxFilter.Left = new Plane(this.View.Center - win, (v1 * up).Normalize());
                    SPoint3D v2 = depth + winback - win;
                    this.VisibleBoxFilter.Right = new Plane(this.View.Center + win, (up * v2).Normalize());
                    SPoint3D v3 = depth + hinback - hin;
                    this.VisibleBoxFilter.Top = new Plane(this.View.Center + hin, (v3 * right).Normalize());
                    SPoint3D v4 = depth - hinback + hin;
                    this.VisibleBoxFilter.Bottom = new Plane(this.View.Center - hin, (right * v4).Normalize());
                }
                // The frustum corners are kept on View, and their bounds become View.Bounds, which
                // GetWorldRectangleF later reads.
                this.View.Frustrum = frustrum;
                this.View.Bounds = frustrum.Bounds;
                Rectangle rect = this.ClipRectangle;
                // A separate redraw volume is built only when ClipRectangle is non-empty and the
                // renderer supports partial drawing.
                if (!rect.IsEmpty && viewRenderer.SupportsPartialDraw) {

                    // transform the screen into the view box
                    this.RedrawBoxFilter.Front = new Plane(this.View.Center, forward);
                    // The back offset is depth, which already includes the UnitsPerMeter division,
                    // so it matches the visible filter's back plane.
                    this.RedrawBoxFilter.Back = new Plane(this.View.Center + depth, forward * -1.0);

                    // Converts the clip edges from pixels to world offsets from the centre as
                    // dx*(pixel - width/2)/width. For example, width 400, dx 200 and Left 100 give
                    // -50. width/2 is integer division, so an odd width puts the centre half a
                    // pixel low. Top and bottom are negated because pixel Y grows downward.
                    double rleft = dx * (rect.Left - pixelWidth / 2) / pixelWidth;
                    double rright = dx * (rect.Right - pixelWidth / 2) / pixelWidth;
                    double rtop = -dy * (rect.Top - pixelHeight / 2) / pixelHeight;
                    double rbottom = -dy * (rect.Bottom - pixelHeight / 2) / pixelHeight;

                    // dpx and dpy are the left and right offsets along right, and dtx and dpz the
                    // top and bottom offsets along up; each front corner adds one of each to
                    // Center.
                    SPoint3D dpx = right * rleft;
                    SPoint3D dpy = right * rright;
                    SPoint3D dpz = up * rbottom;
                    SPoint3D dtx = up * rtop;
                    Frustrum frust = new Frustrum();
                    frust.FLT = this.View.Center + dpx + dtx;
                    frust.FLB = this.View.Center + dpx + dpz;
                    frust.FRT = this.View.Center + dpy + dtx;
                    frust.FRB = this.View.Center + dpy + dpz;

                    if (this.View.Distance == 0.0) {
                        // In the orthographic case the redraw planes run parallel to forward
                        // through the clip edges, like the visible filter's.
                        this.RedrawBoxFilter.Left = new Plane(this.View.Center + dpx, right);
                        this.RedrawBoxFilter.Right = new Plane(this.View.Center + dpy, right * -1.0);
                        this.RedrawBoxFilter.Top = new Plane(this.View.Center + dtx, up * -1.0);
                        this.RedrawBoxFilter.Bottom = new Plane(this.View.Center + dpz, up);

                        frust.BLT = frust.FLT + depth;
                        frust.BLB = frust.FLB + depth;
                        frust.BRT = frust.FRT + depth;
                        frust.BRB = frust.FRB + depth;
                    }
                    else {
                        // The back face scales the same pixel fractions by the widened extent
                        // dx*(Depth + Distance)/Distance.
                        var wpx = dx * (this.View.Depth + this.View.Distance) / this.View.Distance;
                        var hpx = dy * (this.View.Depth + this.View.Distance) / this.View.Distance;
                        var rpleft = wpx * (rect.Left - pixelWidth / 2) / pixelWidth;
                        var rpright = wpx * (rect.Right - pixelWidth / 2) / pixelWidth;
                        var rptop = -hpx * (rect.Top - pixelHeight / 2) / pixelHeight;
                        var rpbottom = -hpx * (rect.Bottom - pixelHeight / 2) / pixelHeight;

                        SPoint3D drpxx = right * rpleft;
                        SPoint3D drpyy = right * rpright;
                        SPoint3D drpzz = up * rpbottom;
                        SPoint3D drpgg = up * rptop;

                        frust.BLT = this.View.Center + drpxx + drpgg + depth;
                        frust.BLB = this.View.Center + drpxx + drpzz + depth;
                        frust.BRT = this.View.Center + drpyy + drpgg + depth;
                        frust.BRB = this.View.Center + drpyy + drpzz + depth;

                        // Side normals come from the edge joining the front clip point to the back
                        // clip point, combined with up or right in the same order as the visible
                        // filter.
                        SPoint3D v1 = depth + drpxx - dpx;
                        this.RedrawBoxFilter.Left = new Plane(this.View.Center + dpx, (v1 * up).Normalize());
                        SPoint3D v2 = depth + drpyy - dpy;
                        this.RedrawBoxFilter.Right = new Plane(this.View.Center + dpy, (up * v2).Normalize());
                        SPoint3D v3 = depth + drpgg - dtx;
                        this.RedrawBoxFilter.Top = new Plane(this.View.Center + dtx, (v3 * right).Normalize());
                        SPoint3D v4 = depth + drpzz - dpz;
                        this.RedrawBoxFilter.Bottom = new Plane(this.View.Center + dpz, (right * v4).Normalize());
                    }
                    // RedrawBounds covers only the sub-frustum under the clip rectangle.
                    this.RedrawBounds = frust.Bounds;
                }
                else {
                    // Without a partial redraw, the redraw region is the whole visible view.
                    this.RedrawBounds = this.View.Bounds;
                    this.RedrawBoxFilter = this.VisibleBoxFilter.Copy();
                }

            }
        }
        /// <summary>
        /// Sets the view orientation.
        /// </summary>
        /// <param name="vx">The vx.</param>
        /// <param name="vy">The vy.</param>
        /// <param name="vz">The vz.</param>
        public void SetViewOrientation(SPoint3D vx, SPoint3D vy, SPoint3D vz) {
            // Axes are stored exactly as given, with no normalizing or perpendicularity check, and
            // ComputeView uses them directly as matrix entries.
            this.Axes.X = vx;
            this.Axes.Y = vy;
            this.Axes.Z = vz;
        }

        /// <summary>
        /// Sets the view orientation.
        /// </summary>
        /// <param name="vx">The vx.</param>
        /// <param name="vy">The vy.</param>
        /// <param name="vz">The vz.</param>
        /// <param name="center">The center.</param>
        public void SetViewOrientation(SPoint3D vx, SPoint3D vy, SPoint3D vz, SPoint3D center) {
            // Works like the three-axis form but also moves View.Center.
            this.View.Center = center;
            this.Axes.X = vx;
            this.Axes.Y = vy;
            this.Axes.Z = vz;
        }

        /// <summary>
        /// Sets the view orientation.
        /// </summary>
        /// <param name="dip">The dip.</param>
        /// <param name="dir">The dir.</param>
        /// <param name="rot">The rot.</param>
        public void SetViewOrientation(double dip, double dir, double rot) {
            // The input direction is the bearing, not the angle so 
            // we need to convert by subtracting from the horizontal axis
            dir = 90 - dir;

            // All three angles are given in degrees and converted to radians.
            double rd = (rot / 180.0) * System.Math.PI;
            double rc = System.Math.Cos(rd);
            double rs = System.Math.Sin(rd);

            double dd = (dip / 180.0) * System.Math.PI;
            double dc = System.Math.Cos(dd);
            double ds = System.Math.Sin(dd);

            double d = (dir / 180.0) * System.Math.PI;
            double dx = System.Math.Cos(d);
            double dy = System.Math.Sin(d);

            // vz is the forward axis: the horizontal direction (cos dir, sin dir) scaled by cos
            // dip, with sin dip as the vertical part. Dip -90 gives (0, 0, -1) for any direction.
            SPoint3D vz = new SPoint3D(dx * dc, dy * dc, ds);
            SPoint3D ez = new SPoint3D(dy, -dx, 0.0);
            // For a view straight down or straight up, the right axis is pinned to +X or -X, so
            // dir no longer matters. ViewRotation measures from the same pinned axes in these
            // cases.
            if (System.Math.Abs(vz.Z + 1) < 0.00001) {
                ez = new SPoint3D(1.0, 0.0, 0.0);

            }
            else if (System.Math.Abs(vz.Z - 1) < 0.00001) {
                ez = new SPoint3D(-1.0, 0.0, 0.0);
            }


            // ey, the SPoint3D product of ez and vz, is the up axis before roll.
            SPoint3D ey = ez * vz;
            // Rolls the right/up pair by rot about vz; rot = 90 gives vx = ey and vy = -ez.
            SPoint3D vx = ez * rc + ey * rs;
            SPoint3D vy = ey * rc - ez * rs;
            this.SetViewOrientation(vx, vy, vz);
        }
        /// <summary>
        /// Screens the coords to world.
        /// </summary>
        /// <param name="X">The x.</param>
        /// <param name="Y">The y.</param>
        /// <returns>SPoint3D.</returns>
        public SPoint3D ScreenCoordsToWorld(int X, int Y) {
            // Delegates to RenderPropertyFunctions with ScreenToWorld, which ComputeView only
            // refreshes when both pixel sizes are non-zero.
            SPoint3D p = RenderPropertyFunctions.ScreenCoordsToWorld(this.ScreenToWorld, X, Y);
            return p;
        }

        /// <summary>
        /// Worlds the coords to screen.
        /// </summary>
        /// <param name="pt">The pt.</param>
        public void WorldCoordsToScreen(ref SPoint3D pt) {
            // The result comes back through pt; Transform includes the pixel mapping only after a
            // ComputeView with non-zero sizes.
            this.Transform.ApplyRef(ref pt);
        }
        /// <summary>
        /// Worlds the coords to screen f.
        /// </summary>
        /// <param name="pt">The pt.</param>
        /// <returns>PointF.</returns>
        public PointF WorldCoordsToScreenF(SPoint3D pt) {
            // Only X and Y of the transformed point are kept, narrowed to float.
            this.Transform.ApplyRef(ref pt);
            PointF result = new PointF((float)pt.X, (float)pt.Y);
            return result;
        }
        /// <summary>
        /// Worlds the coords to screen f.
        /// </summary>
        /// <param name="pt">The pt.</param>
        /// <returns>PointF[].</returns>
        public PointF[] WorldCoordsToScreenF(IList<SPoint3D> pt) {
            // us counts the points kept so far in buffer; an empty list returns an empty array.
            int us = 0;
            int count = pt.Count;
            PointF[] buffer = new PointF[count];
            float ix = 0.0f, iy = 0.0f;
            int j = 0;

            SPoint3D pk0 = new SPoint3D();

            for (j = 0; j < count; j++) {
                pk0 = this.Transform.Apply(pt[j]);
                float nx = (float)pk0.X,
                    ny = (float)pk0.Y;

                // make sure it's non-zero distance
                var dx = nx - ix;
                var dy = ny - iy;
                // Keeps the first point, then only points more than one pixel away in X or Y from
                // the last kept point. X values 10.0, 10.6 and 11.2 keep 10.0 and 11.2.
                if ((j == 0) || (dx > 1.0f) || (dx < -1.0f) || (dy > 1.0f) || (dy < -1.0f)) {

                    buffer[us] = new PointF(nx, ny);
                    us++;
                    ix = nx;
                    iy = ny;
                }
            }
            // The array is trimmed only when points were dropped.
            if (us < count)
                buffer = buffer.Take(us).ToArray();

            return buffer;
        }

        /// <summary>
        /// Worlds the coords to screen.
        /// </summary>
        /// <param name="pt">The pt.</param>
        /// <returns>Point.</returns>
        public Point WorldCoordsToScreen(SPoint3D pt) {
            // The int casts truncate toward zero, so -0.5 and 0.5 both map to pixel 0.
            SPoint3D p = this.Transform.Apply(pt);
            Point result = new Point((int)(p.X), (int)(p.Y));
            return result;
        }

        /// <summary>
        /// Worlds the coords to screen.
        /// </summary>
        /// <param name="pt">The pt.</param>
        /// <returns>Point.</returns>
        public Point WorldCoordsToScreen(SPoint2D pt) {
            // The 2D point is lifted with Project3D before going through the full transform.
            SPoint3D p = this.Transform.Apply(pt.Project3D());
            Point result = new Point((int)(p.X), (int)(p.Y));
            return result;
        }
        /// <summary>
        /// Worlds the coords to screen.
        /// </summary>
        /// <param name="pt">The pt.</param>
        /// <returns>Point[].</returns>
        public Point[] WorldCoordsToScreen(IList<SPoint3D> pt) {
            // Applies the same thinning as the float overload, but to integer pixels, where a step
            // of exactly one pixel is dropped. A diagonal of one-pixel steps therefore keeps every
            // other point.
            int count = pt.Count;
            System.Collections.Generic.List<Point> lines = new System.Collections.Generic.List<Point>(count);
            // The j == 0 test keeps the first point regardless of these starting values.
            int ix = int.MaxValue, iy = int.MaxValue;
            int j = 0;
            int nx = 0, ny = 0;

            for (j = 0; j < count; j++) {
                this.Transform.Apply(pt[j], ref nx, ref ny);

                // make sure it's non-zero distance
                var dx = ix - nx;
                var dy = iy - ny;
                if ((j == 0) || (dx > 1) || (dx < -1) || (dy > 1) || (dy < -1)) {

                    lines.Add(new Point(nx, ny));
                    ix = nx;
                    iy = ny;
                }
            }

            Point[] buffer = lines.ToArray();
            return buffer;
        }
        /// <summary>
        /// Worlds the coords to screen.
        /// </summary>
        /// <param name="pt">The pt.</param>
        /// <returns>Point[].</returns>
        public Point[] WorldCoordsToScreen(IList<SPoint2D> pt) {
            int count = pt.Count;
            List<Point> lines = new List<Point>(count);

            // The i == 0 test keeps the first point even though the last-kept values start at 0.
            int ostx = 0;
            int osty = 0;

            // store the screen coordinate
            int nx = 0, ny = 0;

            for (int i = 0; i < count; i++) {

                // Apply2D writes the integer pixel position straight into nx and ny.
                this.Transform.Apply2D(pt[i], ref nx, ref ny);

                var dx = ostx - nx;
                var dy = osty - ny;
                if ((i == 0) || (dx > 1) || (dx < -1) || (dy > 1) || (dy < -1)) {

                    lines.Add(new Point(nx, ny));
                    ostx = nx; osty = ny;
                }
            }

            Point[] buffer = lines.ToArray();
            return buffer;
        }
        /// <summary>
        /// Worlds the coords to screen f.
        /// </summary>
        /// <param name="pt">The pt.</param>
        /// <returns>PointF[].</returns>
        public PointF[] WorldCoordsToScreenF(IList<SPoint2D> pt) {
            int count = pt.Count;
            List<PointF> lines = new List<PointF>(count);

            int ostx = 0;
            int osty = 0;

            // store the screen coordinate
            int nx = 0, ny = 0;

            SPoint2D spt = new SPoint2D();

            for (int i = 0; i < count; i++) {
                spt = this.Transform.Apply2D(pt[i]);
                // The coordinates are truncated to int before thinning and storing, so every
                // returned PointF holds whole numbers.
                nx = (int)spt.X; ny = (int)(spt.Y);

                var dx = ostx - nx;
                var dy = osty - ny;
                if ((i == 0) || (dx > 1) || (dx < -1) || (dy > 1) || (dy < -1)) {

                    lines.Add(new PointF(nx, ny));
                    ostx = nx; osty = ny;
                }
            }

            PointF[] buffer = lines.ToArray();
            return buffer;
        }
        /// <summary>
        /// Worlds the coords to screen f.
        /// </summary>
        /// <param name="p">The p.</param>
        /// <returns>PointF.</returns>
        public PointF WorldCoordsToScreenF(SPoint2D p) {
            // Lifts the 2D point with Project3D and transforms it without any thinning.
            SPoint3D a = p.Project3D();
            this.Transform.ApplyRef(ref a);
            PointF result = new PointF((float)a.X, (float)a.Y);
            return result;
        }
        /// <summary>
        /// Gets or sets the view rotation.
        /// </summary>
        /// <value>The view rotation.</value>
        public double ViewRotation {
            get {
                double r;
                // For vertical views the angle of Axes.X in the XY plane is measured against the
                // pinned axis from SetViewOrientation: -X looking up and +X looking down.
                if (System.Math.Abs(Axes.Z.Z - 1) < 1e-06) {
                    r = System.Math.Atan2(Axes.X.Y, -Axes.X.X) / System.Math.PI * 180.0;
                }
                else if (System.Math.Abs(Axes.Z.Z + 1) < 1e-06) {
                    r = System.Math.Atan2(Axes.X.Y, Axes.X.X) / System.Math.PI * 180.0;
                }
                else {
                    // Rebuilds the horizontal reference (Z.Y, -Z.X, 0), normalizes it, forms its
                    // product with Z, and takes the angle of Axes.X in that pair. Only this branch
                    // wraps results into 0..360; the vertical branches return -180..180.
                    SPoint3D axis = new SPoint3D(Axes.Z.Y, -Axes.Z.X, 0.0);
                    SPoint3D axis2 = axis.Normalize();
                    SPoint3D axis3 = (axis2 * Axes.Z);
                    double b = Axes.X.Dot(axis3), a = Axes.X.Dot(axis2);
                    r = System.Math.Atan2(b, a) / System.Math.PI * 180.0;
                    if (r < 0) r += 360;
                }

                return r;
            }
            // Rebuilds every axis through SetViewOrientation from the current dip and direction
            // and the new rotation.
            set { this.SetViewOrientation(this.ViewDip, this.ViewDirection, value); }
        }
        /// <summary>
        /// Rotates the specified angle radians.
        /// </summary>
        /// <param name="AngleRadians">The angle radians.</param>
        public void Rotate(double AngleRadians) {
            // rs holds the cosine and rc the sine. Axes.X and Axes.Y turn by the angle while
            // Axes.Z and Center stay put; at π/2, X becomes the old Y and Y the old -X.
            double rs = System.Math.Cos(AngleRadians);
            double rc = System.Math.Sin(AngleRadians);
            SPoint3D v1 = Axes.X * rs + Axes.Y * rc;
            SPoint3D v2 = Axes.Y * rs - Axes.X * rc;
            Axes.X = v1;
            Axes.Y = v2;
        }
        /// <summary>
        /// Rotates the specified angle radians.
        /// </summary>
        /// <param name="AngleRadians">The angle radians.</param>
        /// <param name="pt">The pt.</param>
        public void Rotate(double AngleRadians, SPoint3D pt) {
            // Rotates about the forward line through pt. Center's offset from pt is expressed on
            // the old X and Y axes, rotated, and added back to pt, so pt2 must be computed before
            // the axes are replaced. Any part of the offset along Z is dropped.
            var x = System.Math.Cos(AngleRadians);
            var y = System.Math.Sin(AngleRadians);
            var dx = (View.Center - pt);
            var px = dx.Dot(this.Axes.X);
            var py = dx.Dot(this.Axes.Y);
            SPoint3D pt2 = Axes.X * (x * px - y * py) + Axes.Y * (x * py + y * px);

            SPoint3D v1 = Axes.X * x + Axes.Y * y;
            SPoint3D v2 = Axes.Y * x - Axes.X * y;

            Axes.X = v1;
            Axes.Y = v2;

            this.View.Center = pt + pt2;
        }
        /// <summary>
        /// Rotates the specified dx.
        /// </summary>
        /// <param name="dx">The dx.</param>
        /// <param name="dy">The dy.</param>
        /// <param name="dz">The dz.</param>
        public void Rotate(double dx, double dy, double dz) {
            // keep the point on th screen centre, but rotate it around
            var pt = this.View.Center + (Axes.Z * dz);
            // eye is Center shifted by dx and dy in the view plane. forward is re-aimed from eye
            // at the pivot pt, dz along the old forward axis, and eye is then placed at distance
            // dz from pt.
            var eye = this.View.Center + (Axes.X * dx) + (Axes.Y * dy);
            var forward = pt - eye;
            forward.NormalizeInPlace();
            eye = pt - forward * dz;
            // side is perpendicular to the drag direction (dx, dy) in the view plane; with dx = dy
            // = 0 it is zero-length before NormalizeInPlace.
            var side = Axes.X * dy - Axes.Y * dx;
            side.NormalizeInPlace();
            var up = side * this.Axes.Z;
            up.NormalizeInPlace();
            var fs = side * forward;
            fs.NormalizeInPlace();
            // The new X and Y keep their components along side and move their components along up
            // onto fs, the product of side and forward.
            Axes.X = side * Axes.X.Dot(side) + fs * Axes.X.Dot(up);
            Axes.Y = side * Axes.Y.Dot(side) + fs * Axes.Y.Dot(up);
            Axes.Z = forward;

            // Center moves to the recomputed eye, so the pivot stays dz ahead on the new forward
            // axis.
            this.View.Center = eye;
        }
        /// <summary>
        /// Pans the specified dx.
        /// </summary>
        /// <param name="dx">The dx.</param>
        /// <param name="dy">The dy.</param>
        /// <param name="dz">The dz.</param>
        public void Pan(double dx, double dy, double dz) {
            // Moves Center along the current view axes, with dz along forward; the axes are
            // unchanged.
            this.View.Center = this.View.Center + (Axes.X * dx) + (Axes.Y * dy) + (Axes.Z * dz);
        }
        /// <summary>
        /// Gets the width of the world.
        /// </summary>
        /// <param name="width">The width.</param>
        /// <returns>System.Double.</returns>
        public double GetWorldWidth(int width) {
            // The distance from pixel (0, 0) to (width, 0) through ScreenToWorld, so it depends on
            // the last ComputeView and is never negative.
            SPoint3D lp = this.ScreenCoordsToWorld(0, 0) - this.ScreenCoordsToWorld(width, 0);
            var result = lp.Length();
            return result;
        }
        /// <summary>
        /// Gets the height of the world.
        /// </summary>
        /// <param name="height">The height.</param>
        /// <returns>System.Double.</returns>
        public double GetWorldHeight(int height) {
            // Same measurement vertically, from pixel (0, 0) to (0, height).
            SPoint3D lp = this.ScreenCoordsToWorld(0, 0) - this.ScreenCoordsToWorld(0, height);
            var result = lp.Length();
            return result;
        }
        /// <summary>
        /// Worlds the metres per pixel.
        /// </summary>
        /// <returns>System.Double.</returns>
        public double WorldMetresPerPixel() {
            // convert from DIPs (96 per inch) to pixels
            double result = (this.View.ViewScaleMetresPerPixel() / this.UPIX * 2.54d / 100.0d);
            // With the defaults, scale 100 and UPIX 96, this gives 100/96 * 0.0254 ≈ 0.02646.
            return result;
        }
        /// <summary>
        /// Gets the world rectangle f.
        /// </summary>
        /// <returns>RectangleF.</returns>
        public RectangleF GetWorldRectangleF() {
            // The rectangle is anchored at (0, 0); its width is the screen X of View.Bounds.Upper
            // and its height the screen Y of View.Bounds.Lower, both through Transform.
            RectangleF rect = new RectangleF(0, 0, (WorldCoordsToScreenF(this.View.Bounds.Upper)).X,
                (WorldCoordsToScreenF(this.View.Bounds.Lower).Y));
            return rect;
        }
        /// <summary>
        /// Used for the axes that go into the view matrix in ComputeView.
        /// </summary>
        private SPoint3D ZStretch(SPoint3D p) {
            SPoint3D p2 = new SPoint3D(p.X, p.Y, p.Z * this.ZExaggeration);
            return p2;
        }
        /// <summary>
        /// Used for the axes of the ScreenToWorld mapping, undoing the stretch on their Z parts.
        /// </summary>
        private SPoint3D ZShrink(SPoint3D p) {
            SPoint3D p2 = new SPoint3D(p.X, p.Y, p.Z / this.ZExaggeration);
            return p2;
        }
    }
}
