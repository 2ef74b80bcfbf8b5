/*
 * A Marker ties a 3D world point to a pixel anchor on the scene's control, projected through
 * RenderProps, and paints itself straight onto the control with CreateGraphics. With
 * SaveBackground on, it copies the screen pixels under its bounds before drawing and paints them
 * back to erase itself, so changes to a visible marker go restore, change, recapture, draw, mostly
 * through ApplyChange. With it off, the affected rectangles are invalidated instead.
 * MarkerSet.Reindex chains markers by Priority through NextMarker, and a move hides overlapping
 * markers further along that chain and reshows them afterwards so their saved pixels stay
 * consistent. Drags arrive through the internal OnMouse methods, which set ScreenLocation and
 * raise the marker's own mouse events.
 */
using BrireLix.Spatial.VU.Scene;
using System;
using System.Collections.Generic;
using System.Drawing;
using Point = System.Drawing.Point;
using System.ComponentModel;
using System.Threading;
using System.Windows.Forms;
using BrireLix.Spatial;
namespace BrireLix.Spatial.VU
{
    /// <summary>
    /// CompareTo orders markers by Priority alone, which is the order MarkerSet.Reindex sorts by;
    /// the converter lets a property grid expand the public properties.
    /// </summary>
    [TypeConverterAttribute(typeof(ExpandableObjectConverter))]
    public class Marker : IComparable<Marker>
    {
        /// <summary>
        /// Neighbours in ascending Priority order, set by MarkerSet.Reindex and null at the chain
        /// ends; moves walk NextMarker to find overlapping visible markers to hide.
        /// </summary>
        internal Marker NextMarker = null;
        internal Marker PreviousMarker = null;

        private SceneSettings sceneData;
        private String markerKey = String.Empty;
        private Boolean isVisible = false;
        private String text = String.Empty;
        private Object tag = null;
        private Boolean saveBackground = true;
        private VerticalPlacement verticalPlacement = VerticalPlacement.VCenter;
        private HorizontalAlignment horizontalPlacement = HorizontalAlignment.Center;
        /// <summary>
        /// screenLocation is this point's projection truncated to whole pixels, and bounds is
        /// derived from screenLocation by GetBounds.
        /// </summary>
        private SPoint3D position;
        private Int32 width = 10;
        private Int32 height = 10;
        private Point screenLocation;
        private Rectangle bounds;
        /// <summary>
        /// Screen pixels captured under bounds before the marker was drawn, Width by Height;
        /// painting them back at bounds erases the marker. Null until the first capture.
        /// </summary>
        private Bitmap background = null;

        private ContextMenuStrip contextMenuStrip = null;
        private MouseEventHandler mouseMoveHandler = null;
        private EventHandler mouseUpHandler = null;
        private MouseEventHandler mouseDownHandler = null;
        private EventHandler mouseClickHandler = null;
        private EventHandler mouseDoubleClickHandler = null;
        private EventHandler mouseHoverHandler = null;

        /// <summary>
        /// Position is assigned last because its setter projects through sceneData. The starting
        /// bounds are empty and never intersect the client area, so the setter takes its off-client
        /// branch and just computes screenLocation and bounds, unless the projection is exactly (0,
        /// 0), where it returns early and bounds stays empty.
        /// </summary>
        internal Marker(
            SceneSettings data,
            String key,
            SPoint3D position)
        {
            markerKey = key;
            sceneData = data;
            this.Position = position;
        }

        public SceneSettings SceneData
        {
            get { return (sceneData); }
        }

        public String Key
        {
            get { return (markerKey); }
        }

        public String Text
        {
            get { return (text); }
            // Goes through ApplyChange so a visible marker is erased and redrawn; there is no
            // equality check, so the same text still redraws.
            set
            {
                ApplyChange(delegate { text = value; });
            }
        }

        public Object Tag
        {
            get { return (tag); }
            set { tag = value; }
        }

        public Boolean SaveBackground
        {
            get { return (saveBackground); }
            // Only stores the flag; nothing is captured, restored or invalidated until the next
            // show, hide, move or ApplyChange.
            set
            {
                saveBackground = value;
            }
        }

        /// <summary>
        /// Uses the capture and restore steps whatever SaveBackground says and never invalidates:
        /// with SaveBackground off, CaptureBackground does nothing and hiding paints only a bitmap
        /// kept from an earlier capture.
        /// </summary>
        internal void SetVisible(Boolean value)
        {
            if (isVisible == value) { return; }
            Graphics offscreen;
            if (!isVisible)
            {
                isVisible = value;
                // The capture must come before the draw, or the saved bitmap would contain the
                // marker itself and hiding could not erase it.
                CaptureBackground();
                offscreen = sceneData.RenderProps.Control.CreateGraphics();
                if (renderer != null)
                {
                    renderer.Draw(offscreen, bounds, this);
                }
                offscreen.Dispose();
                return;
            }
            isVisible = value;
            Graphics g = sceneData.RenderProps.Control.CreateGraphics();
            DrawBackground(g);
            g.Dispose();

        }


        public Boolean Visible
        {
            get { return (isVisible); }
            // With SaveBackground on this takes the same capture-then-draw and restore steps as
            // SetVisible; with it off it only invalidates bounds and draws nothing itself.
            set
            {
                if (isVisible == value) { return; }
                if (saveBackground)
                {

                    Graphics offscreen;
                    if (!this.Visible)
                    {
                        isVisible = value;
                        CaptureBackground();
                        offscreen = sceneData.RenderProps.Control.CreateGraphics();
                        if (renderer != null)
                        {
                            renderer.Draw(offscreen, bounds, this);
                        }
                        offscreen.Dispose();
                        return;
                    }
                    isVisible = value;
                    Graphics g = sceneData.RenderProps.Control.CreateGraphics();
                    DrawBackground(g);
                    g.Dispose();
                    return;
                }
                isVisible = value;
                sceneData.RenderProps.Control.Invalidate(bounds);
            }
        }

        public VerticalPlacement VerticalPlacement
        {
            get { return (verticalPlacement); }
            set { ApplyChange(delegate { verticalPlacement = value; }); }
        }

        public HorizontalAlignment HorizontalPlacement
        {
            get { return (horizontalPlacement); }
            set { ApplyChange(delegate { horizontalPlacement = value; }); }
        }

        public SPoint3D Position
        {
            get { return (position); }
            // position is stored before the early return, so the world point changes even when the
            // pixel location does not. oldPosition holds the new projection, and the return
            // compares its floats with the integer location, so it fires only on an exactly whole,
            // unchanged point.
            set
            {
                position = value;
                PointF oldPosition = sceneData.RenderProps.WorldCoordsToScreenF(position);

                if (oldPosition.X == screenLocation.X && oldPosition.Y == screenLocation.Y) { return; }
                if (saveBackground)
                {
                    // When the old bounds lie off the client area nothing is on screen to restore,
                    // so the location and bounds are updated and a visible marker is drawn anew.
                    if (!sceneData.RenderProps.Control.ClientRectangle.IntersectsWith(bounds))
                    {
                        screenLocation.X = (Int32)oldPosition.X;
                        screenLocation.Y = (Int32)oldPosition.Y;
                        bounds = GetCurrentBounds();
                        if (isVisible)
                        {
                            CaptureBackground();
                            ReDraw();
                        }
                        return;
                    }

                    // Only markers after this one in the chain are gathered, and only visible ones
                    // overlapping the current bounds.
                    Marker _this;
                    List<Marker> markers = new List<Marker>();
                    for (_this = NextMarker;
                        _this != null; _this = _this.NextMarker)
                    {
                        if (_this.Visible && _this.bounds.IntersectsWith(bounds))
                        {
                            markers.Add(_this);
                        }
                    }

                    // Hidden from the end of the chain back, because each later marker's saved
                    // pixels include the earlier ones; hiding forward would leave an earlier
                    // marker's image painted over a later one that is still on screen.
                    for (Int32 n = markers.Count - 1; n >= 0; n--)
                    {
                        markers[n].Visible = false;
                    }
                    // ApplyChange erases with the old bitmap, then recomputes bounds from the new
                    // screenLocation through GetCurrentBounds, replacing the rectangle built here,
                    // and recaptures and redraws if on screen.
                    ApplyChange(delegate
                    {
                        screenLocation.X = (Int32)oldPosition.X;
                        screenLocation.Y = (Int32)oldPosition.Y;
                        bounds = new Rectangle(
                            screenLocation.X - width / 2, screenLocation.Y - height / 2, width, height);
                    });
                    // Reshown in chain order so each recaptures pixels that already include this
                    // marker in its new place.
                    for (Int32 n = 0; n < markers.Count; n++)
                    {
                        markers[n].Visible = true;
                    }
                    return;
                }
                screenLocation = new Point(
                    (Int32)oldPosition.X, (Int32)oldPosition.Y);
                bounds = GetCurrentBounds();
                sceneData.RenderProps.Control.Invalidate(bounds);
            }
        }

        public Int32 Width
        {
            get { return (width); }
            set
            {
                // An unchanged size skips the erase-and-redraw; a new size makes CaptureBackground
                // allocate a bitmap of that size.
                if (width == value) { return; }
                ApplyChange(delegate { width = value; });
            }
        }

        public Int32 Height
        {
            get { return (height); }
            set
            {
                if (height == value) { return; }
                ApplyChange(delegate { height = value; });
            }
        }

        private delegate void ChangeAction();
        /// <summary>
        /// A hidden marker just takes the change and new bounds. A visible one with saved pixels is
        /// erased, changed, then recaptured and drawn on the same Graphics. If the new bounds miss
        /// the client area it stops there, still Visible but undrawn. Without saved pixels, old and
        /// new bounds are invalidated.
        /// </summary>
        private void ApplyChange(ChangeAction change)
        {
            if (!isVisible)
            {
                change();
                // Bounds here follow the placement settings through GetCurrentBounds.
                bounds = GetCurrentBounds();
                return;
            }
            if (saveBackground)
            {
                Graphics g = sceneData.RenderProps.Control.CreateGraphics();
                // Must run before change() and the bounds update, since DrawBackground paints at
                // the bounds field as it stands.
                DrawBackground(g);
                change();
                bounds = GetCurrentBounds();
                if (!sceneData.RenderProps.Control.ClientRectangle.IntersectsWith(bounds))
                {
                    g.Dispose();
                    return;
                }
                CaptureBackground();
                if (renderer != null)
                {
                    renderer.Draw(g, bounds, this);
                }
                g.Dispose();
                return;
            }
            // Invalidating before and after the change repaints both the vacated and the newly
            // covered rectangle.
            sceneData.RenderProps.Control.Invalidate(bounds);
            change();
            bounds = GetCurrentBounds();
            sceneData.RenderProps.Control.Invalidate(bounds);
        }

        public Point ScreenLocation
        {
            get
            {
                return (screenLocation);
            }
            set
            {
                if (value.X != screenLocation.X || value.Y != screenLocation.Y)
                {
                    // w is the current position's offset from View.Center along Axes.Z; adding
                    // Axes.Z * w to the unprojected pixel carries that offset over to the new
                    // position.
                    Double w = (position - sceneData.RenderProps.View.Center).Dot(
                        sceneData.RenderProps.Axes.Z);
                    position = sceneData.RenderProps.ScreenCoordsToWorld(value.X, value.Y)
                        + sceneData.RenderProps.Axes.Z * w;

                    if (saveBackground)
                    {
                        Marker _this;
                        List<Marker> markers = new List<Marker>();
                        for (_this = NextMarker; _this != null; _this = _this.NextMarker)
                        {
                            if (_this.Visible && _this.bounds.IntersectsWith(bounds))
                            {
                                markers.Add(_this);
                            }
                        }
                        for (Int32 n = markers.Count - 1; n >= 0; n--)
                        {
                            markers[n].Visible = false;
                        }
                        // The single-blit path needs a saved bitmap and a move shorter than the
                        // marker on both axes, so old and new bounds overlap: a 10 by 10 marker
                        // moved by (3, 2) qualifies, a move of (10, 0) goes through ApplyChange.
                        if (isVisible && Math.Abs(
                            value.X - screenLocation.X) < width && Math.Abs(
                            value.Y - screenLocation.Y) < height && background != null)
                        {
                            MoveBackground(value);
                        }
                        else
                        {
                            ApplyChange(delegate
                            {
                                screenLocation = value;
                                bounds = new Rectangle(
                                    screenLocation.X - width / 2, screenLocation.Y - height / 2, width, height);
                            });
                        }
                        for (Int32 n = 0; n < markers.Count; n++)
                        {
                            markers[n].Visible = true;
                        }
                        return;
                    }
                    // bgRemove is read before screenLocation changes, so it is the old rectangle;
                    // the union repaints both in one request.
                    Rectangle bgRemove = GetCurrentBounds();
                    Rectangle bgCreate = GetBounds(value);
                    screenLocation = value;
                    bounds = bgCreate;
                    sceneData.RenderProps.Control.Invalidate(
                        Rectangle.Union(bgRemove, bgCreate));
                }
            }
        }

        /// <summary>
        /// Copies the screen area covering old and new bounds, paints the saved pixels over the old
        /// spot to get the scene without the marker, keeps the new spot as the next background,
        /// draws the marker there and puts the whole copy back in one draw. Example: old bounds
        /// (100, 100, 10, 10) and a move of (3, 2) give bgCreate (103, 102, 10, 10), bgUpdate (100,
        /// 100, 13, 12) and a drawing offset of (3, 2).
        /// </summary>
        private void MoveBackground(Point location)
        {
            Rectangle bgCreate = GetBounds(location);
            Rectangle bgUpdate = Rectangle.Union(bgCreate, bounds);

            Bitmap bg = new Bitmap(bgUpdate.Width, bgUpdate.Height);
            Graphics g = Graphics.FromImage(bg);
            Rectangle locationScreen = sceneData.RenderProps.Control.RectangleToScreen(bgUpdate);
            g.CopyFromScreen(locationScreen.Location, new Point(0, 0), bgUpdate.Size);
            g.DrawImageUnscaled(background, bounds.Left - bgUpdate.Left, bounds.Top - bgUpdate.Top);
            g.Dispose();

            g = Graphics.FromImage(background);
            g.DrawImage(bg, 0, 0, new Rectangle(bgCreate.Left - bgUpdate.Left, bgCreate.Top - bgUpdate.Top, width, height), System.Drawing.GraphicsUnit.Pixel);
            g.Dispose();

            if (renderer != null)
            {
                g = Graphics.FromImage(bg);
                renderer.Draw(g, new Rectangle(bgCreate.Left - bgUpdate.Left, bgCreate.Top - bgUpdate.Top, width, height), this);
                g.Dispose();
            }
            g = sceneData.RenderProps.Control.CreateGraphics();
            // bounds changes only here, after every offset into bg has been taken from the old
            // bounds.
            bounds = bgCreate;
            screenLocation = location;
            g.DrawImageUnscaled(bg, bgUpdate);
            g.Dispose();
            bg.Dispose();
        }

        public Rectangle Rectangle
        {
            get
            {
                return (bounds);
            }
        }

        /// <summary>
        /// Does nothing without a captured bitmap or when bounds miss the client area, the same
        /// test CaptureBackground uses before saving.
        /// </summary>
        internal void DrawBackground(Graphics g)
        {
            if (background == null) { return; }
            if (!sceneData.RenderProps.Control.ClientRectangle.IntersectsWith(bounds))
            {
                return;
            }
            g.DrawImageUnscaled(background, bounds.Location);
        }

        /// <summary>
        /// Reads what the screen shows at bounds at this moment, not the control's own rendering.
        /// It is skipped when SaveBackground is off or bounds miss the client area, which leaves
        /// any earlier bitmap in place, and the bitmap is recreated when Width or Height changed.
        /// </summary>
        internal void CaptureBackground()
        {
            if (!saveBackground) { return; }
            if (!sceneData.RenderProps.Control.ClientRectangle.IntersectsWith(bounds))
            {
                return;
            }
            if (background == null || background.Width != width || background.Height != height)
            {
                if (background != null) { background.Dispose(); }
                background = new Bitmap(this.Width, this.Height);
            }
            Graphics g = Graphics.FromImage(background);
            Rectangle location = sceneData.RenderProps.Control.RectangleToScreen(bounds);
            try
            {
                // Exceptions from CopyFromScreen are ignored, so the bitmap keeps its previous or
                // freshly allocated pixels.
                g.CopyFromScreen(
                    location.Location, new Point(0, 0), new Size(width, height));
            }
            catch (Exception)
            {
            }
            g.Dispose();
        }

        private Rectangle GetCurrentBounds()
        {
            return GetBounds(screenLocation);
        }

        /// <summary>
        /// location is an anchor shifted by the placement settings. Example: location (50, 40),
        /// Width 10, Height 6 gives (45, 37) for Center and VCenter, (40, 34) for Right and Bottom,
        /// and (50, 40) for Left and Top; a Width of 9 centred starts at x 46 through integer
        /// division.
        /// </summary>
        private Rectangle GetBounds(Point location)
        {
            Int32 x = location.X, y = location.Y;
            switch (horizontalPlacement)
            {
                case (System.Windows.Forms.HorizontalAlignment.Left):
                    break;
                case (System.Windows.Forms.HorizontalAlignment.Center):
                    x -= width / 2;
                    break;
                case (System.Windows.Forms.HorizontalAlignment.Right):
                    x -= width;
                    break;
            }
            switch (verticalPlacement)
            {
                case (VerticalPlacement.VCenter):
                    y -= height / 2;
                    break;
                case (VerticalPlacement.Top):
                    break;
                case (VerticalPlacement.Bottom):
                    y -= height;
                    break;
            }
            return (new System.Drawing.Rectangle(x, y, width, height));
        }

        /// <summary>
        /// Reprojects position and draws on the given Graphics when visible and on screen. The old
        /// spot is neither restored nor invalidated here, and the capture saves whatever the screen
        /// shows at the new bounds when this runs.
        /// </summary>
        internal void Relocate(Graphics g)
        {
            PointF oldPosition = sceneData.RenderProps.WorldCoordsToScreenF(position);
            screenLocation.X = (Int32)oldPosition.X;
            screenLocation.Y = (Int32)oldPosition.Y;
            bounds = GetCurrentBounds();
            if (this.Visible && sceneData.RenderProps.Control.ClientRectangle.IntersectsWith(bounds))
            {
                CaptureBackground();
                if (renderer != null)
                {
                    renderer.Draw(g, bounds, this);
                }
            }
        }

        public ContextMenuStrip ContextMenuStrip
        {
            get { return (contextMenuStrip); }
            set { contextMenuStrip = value; }
        }

        /// <summary>
        /// The combined delegate is stored only if the field still holds the value read; otherwise
        /// the loop retries with the newer one, so concurrent adds and removes are not lost. The
        /// other events use the same loop.
        /// </summary>
        public event MouseEventHandler MouseMove
        {
            add
            {
                MouseEventHandler orig, curr, comb;
                curr = mouseMoveHandler;
                do
                {
                    orig = curr;
                    comb = orig + value;
                    curr = Interlocked.CompareExchange<MouseEventHandler>(
                        ref mouseMoveHandler, comb, orig);
                }
                while (curr != orig);
            }
            remove
            {
                MouseEventHandler orig, curr, comb;
                curr = mouseMoveHandler;
                do
                {
                    orig = curr;
                    comb = orig - value;
                    curr = Interlocked.CompareExchange<MouseEventHandler>(
                        ref mouseMoveHandler, comb, orig);
                }
                while (curr != orig);
            }
        }

        public event EventHandler MouseUp
        {
            add
            {
                EventHandler orig, curr, comb;
                curr = mouseUpHandler;
                do
                {
                    orig = curr;
                    comb = orig + value;
                    curr = Interlocked.CompareExchange<EventHandler>(
                        ref mouseUpHandler, comb, orig);
                }
                while (curr != orig);
            }
            remove
            {
                EventHandler orig, curr, comb;
                curr = mouseUpHandler;
                do
                {
                    orig = curr;
                    comb = orig - value;
                    curr = Interlocked.CompareExchange<EventHandler>(
                        ref mouseUpHandler, comb, orig);
                }
                while (curr != orig);
            }
        }

        public event MouseEventHandler MouseDown
        {
            add
            {
                MouseEventHandler orig, curr, comb;
                curr = mouseDownHandler;
                do
                {
                    orig = curr;
                    comb = orig + value;
                    curr = Interlocked.CompareExchange<MouseEventHandler>(
                        ref mouseDownHandler, comb, orig);
                }
                while (curr != orig);
            }
            remove
            {
                MouseEventHandler orig, curr, comb;
                curr = mouseDownHandler;
                do
                {
                    orig = curr;
                    comb = orig - value;
                    curr = Interlocked.CompareExchange<MouseEventHandler>(
                        ref mouseDownHandler, comb, orig);
                }
                while (curr != orig);
            }
        }

        public event EventHandler MouseClick
        {
            add
            {
                EventHandler orig, curr, comb;
                curr = mouseClickHandler;
                do
                {
                    orig = curr;
                    comb = orig + value;
                    curr = Interlocked.CompareExchange<EventHandler>(
                        ref mouseClickHandler, comb, orig);
                }
                while (curr != orig);
            }
            remove
            {
                EventHandler orig, curr, comb;
                curr = mouseClickHandler;
                do
                {
                    orig = curr;
                    comb = orig - value;
                    curr = Interlocked.CompareExchange<EventHandler>(
                        ref mouseClickHandler, comb, orig);
                }
                while (curr != orig);
            }
        }

        public event EventHandler MouseDoubleClick
        {
            add
            {
                EventHandler orig, curr, comb;
                curr = mouseDoubleClickHandler;
                do
                {
                    orig = curr;
                    comb = orig + value;
                    curr = Interlocked.CompareExchange<EventHandler>(
                        ref mouseDoubleClickHandler, comb, orig);
                }
                while (curr != orig);
            }
            remove
            {
                EventHandler orig, curr, comb;
                curr = mouseDoubleClickHandler;
                do
                {
                    orig = curr;
                    comb = orig - value;
                    curr = Interlocked.CompareExchange<EventHandler>(
                        ref mouseDoubleClickHandler, comb, orig);
                }
                while (curr != orig);
            }
        }

        public event EventHandler MouseHover
        {
            add
            {
                EventHandler orig, curr, comb;
                curr = mouseHoverHandler;
                do
                {
                    orig = curr;
                    comb = orig + value;
                    curr = Interlocked.CompareExchange<EventHandler>(
                        ref mouseHoverHandler, comb, orig);
                }
                while (curr != orig);
            }
            remove
            {
                EventHandler orig, curr, comb;
                curr = mouseHoverHandler;
                do
                {
                    orig = curr;
                    comb = orig - value;
                    curr = Interlocked.CompareExchange<EventHandler>(
                        ref mouseHoverHandler, comb, orig);
                }
                while (curr != orig);
            }
        }

        private IMarkerRenderer renderer = null;
        public IMarkerRenderer Renderer
        {
            get { return (renderer); }
            // Repaints at once; with a null renderer only the saved background is painted and
            // HitTest falls back to bounds.
            set
            {
                renderer = value;
                ReDraw();
            }
        }

        /// <summary>
        /// Erases with the saved pixels and draws again without recapturing, so the bitmap has to
        /// match the current bounds.
        /// </summary>
        public void ReDraw()
        {
            if (isVisible == true &&
                sceneData.RenderProps.Control.ClientRectangle.IntersectsWith(bounds))
            {
                Graphics buffer = sceneData.RenderProps.Control.CreateGraphics();
                DrawBackground(buffer);
                if (renderer != null)
                {
                    renderer.Draw(buffer, this.bounds, this);
                }
                buffer.Dispose();
            }
        }

        public Boolean HitTest(Point pt)
        {
            if (!isVisible) { return (false); }
            if (renderer == null)
            {
                return (this.bounds.Contains(pt));
            }
            return (renderer.HitTest(pt, this));
        }

        /// <summary>
        /// Pointer minus screenLocation at mouse-down. Example: a press at (105, 98) with the
        /// anchor at (100, 100) gives (5, -2), and the pointer at (120, 110) then puts the anchor
        /// at (115, 112).
        /// </summary>
        private Point dragOffset;

        internal void OnMouseDown(MouseEventArgs e)
        {
            dragOffset = new Point(
                e.Location.X - screenLocation.X, e.Location.Y - screenLocation.Y);
            if (mouseDownHandler != null)
            {
                mouseDownHandler(this, e);
            }
        }

        internal void OnMouseUp(MouseEventArgs e)
        {
            if (mouseUpHandler != null)
            {
                mouseUpHandler(this, e);
            }
        }

        private Boolean allowMove = true;
        public Boolean AllowMove
        {
            get { return (allowMove); }
            set { allowMove = value; }
        }

        private Int32 priority = 0;
        public Int32 Priority
        {
            get
            {
                return (priority);
            }
            set
            {
                // Each assignment re-sorts the owning set and rebuilds the chain, even when the
                // value is unchanged.
                priority = value;
                sceneData.Markers.Reindex();
            }
        }

        internal void OnMouseMove(MouseEventArgs e)
        {
            // With AllowMove false this returns before MouseMove subscribers are called as well.
            if (!allowMove) { return; }
            if (e.Button == MouseButtons.Left)
            {
                this.ScreenLocation = new Point(
                    e.X - dragOffset.X, e.Y - dragOffset.Y);
            }
            if (mouseMoveHandler != null)
            {
                mouseMoveHandler(this, e);
            }
        }

        internal void OnMouseClick(EventArgs e)
        {
            if (mouseClickHandler != null)
            {
                mouseClickHandler(this, e);
            }
        }

        internal void OnMouseDoubleClick(EventArgs e)
        {
            if (mouseDoubleClickHandler != null)
            {
                mouseDoubleClickHandler(this, e);
            }
        }

        internal void OnMouseHover(EventArgs e)
        {
            if (mouseHoverHandler != null)
            {
                mouseHoverHandler(this, e);
            }
        }

        /// <summary>
        /// Priorities are compared directly, so values far apart, for example int.MaxValue and -1,
        /// still give the right sign.
        /// </summary>
        public Int32 CompareTo(Marker other)
        {
            // Ascending, so Reindex puts lower priorities earlier in the list and the NextMarker
            // chain; a null other throws NullReferenceException.
            return (priority.CompareTo(other.priority));
        }
    }
}
