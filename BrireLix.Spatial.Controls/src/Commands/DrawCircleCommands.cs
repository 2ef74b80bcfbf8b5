/*
 * Interactive circle-drawing commands share one base class. The base owns the preview pen, the
 * fill brush, the radius and the lock flags, and it paints whichever of geometryZ, geometryEllipse
 * or geometry is set as a screen-space polyline. Each concrete command keeps a stage counter that
 * mouse clicks advance. Every mouse move overwrites the point for the current stage, calls
 * BuildGeometry and refreshes, so the preview always follows the cursor. The final left click
 * hands geometryZ to AddNewGeometry and restarts at stage 0, while a right click steps back.
 * Setting Radius, MakeCircle or Fill from outside rebuilds and redraws at once.
 */
using BrireLix.Spatial;
using System;
using System.Drawing;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;


namespace BrireLix.Spatial.Controls.Commands
{
    /// <summary>
    /// Subclasses must implement BuildGeometry, which sets geometryZ from their points, and
    /// SetPrompt, which shows the text for their current stage. DrawEffects is an optional hook for
    /// drawing markers over the preview.
    /// </summary>
    public abstract class DrawCircleCommandBase : DrawCommandBase
    {
        /// <summary>
        /// Outline pen, 2 pixels wide, used both for the preview shape and for the point markers;
        /// it can be replaced through Pen.
        /// </summary>
        Pen pen = new Pen(Color.Gray, 2);
        /// <summary>
        /// Half-transparent white (alpha 128 of 255), so the scene stays visible under a filled
        /// preview.
        /// </summary>
        Brush br = new SolidBrush(Color.FromArgb(128, Color.White));

        private double radius;
        /// <summary>
        /// Only geometryZ is assigned by the commands here; the other two are drawn only if
        /// something else fills them.
        /// </summary>
        protected ArcZ geometryZ;
        protected Arc geometry;
        protected Ellipse geometryEllipse;

        private bool radiusLocked = false;
        public System.Drawing.Pen Pen { get => pen; set => pen = value; }
        /// <summary>
        /// Setting Radius here rebuilds and redraws. BuildGeometry itself must use SetRadius
        /// instead, because assigning through this setter would call BuildGeometry again without
        /// end.
        /// </summary>
        public double Radius { get => radius; set { radius = value; BuildGeometry(); Refresh(); } }
        public bool MakeCircle { get => makeCircle; set { makeCircle = value; BuildGeometry(); Refresh(); } }

        private bool makeCircle = true;

        private bool fill = false;

        protected abstract void BuildGeometry();
        protected void SetRadius(double value)
        {
            radius = value;
        }

        /// <summary>
        /// When true, clicks no longer reset the radius to 0. BuildGeometry also passes the stored
        /// Radius to ArcZ instead of reading the radius back from the built arc.
        /// </summary>
        public bool RadiusLocked { get => radiusLocked; set => radiusLocked = value; }
        public bool Fill { get => fill; set { fill = value; BuildGeometry(); Refresh(); } }
        /// <summary>
        /// Half-width in pixels of the cross drawn by DrawPointMarker, so each cross covers 20 by
        /// 20 pixels.
        /// </summary>
        int markerSize = 10;

        protected override void OnStartup()
        {
            // The stage 0 prompt is shown before any mouse input arrives.
            SetPrompt();
            UseDynamics();
        }

        protected override void OnCleanup()
        {
            base.OnCleanup();
        }

        public override string Name { get { return "DrawCircleBase"; } }
        protected override void DrawDynamics(SpatialVUScene scene, Graphics g)
        {
            if (Manager == null) return;
            // Returns only when all three geometries are null or IsNull; if any one of them holds
            // a shape, drawing goes on.
            if (geometryZ == null || geometryZ.IsNull) if (geometry == null || geometry.IsNull) if (geometryEllipse == null || geometryEllipse.IsNull) return;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            PointF[] pts;
            // The order of priority is geometryZ, then geometryEllipse (through the exterior ring
            // of its polygon), then geometry. The chosen shape's vertices are converted to screen
            // points.
            if (geometryZ != null) pts = scene.WorldCoordsToScreenF((geometryZ.ToLineString() as LineStringZ).LineVertices);
            else if (geometryEllipse != null) pts = scene.WorldCoordsToScreenF((geometryEllipse.ToPolygon().ExteriorRing() as LineString).LineVertices);
            else pts = scene.WorldCoordsToScreenF((geometry.ToLineString() as LineString).LineVertices);

            // DrawLines needs at least two points, so a shape that yields one vertex or none is
            // not drawn.
            if (pts.Length > 1)
            {
                if (Fill)
                {
                    // The fill is painted before the outline so that the outline stays on top.
                    g.FillPolygon(br, pts);
                    g.DrawLines(pen, pts);
                }
                else
                { g.DrawLines(pen, pts); }
            }
            // Subclass markers are drawn after the shape, so they appear over it.
            DrawEffects(scene, g);
        }
        protected virtual void DrawEffects(SpatialVUScene scene, Graphics g)
        {
        }
        /// <summary>
        /// Draws an X centred on the point's screen position. For example, a point at (200, 150)
        /// gives one line from (190, 140) to (210, 160) and another from (190, 160) to (210, 140).
        /// </summary>
        protected void DrawPointMarker(SpatialVUScene scene, Graphics g, SPoint3D point)
        {
            Point p = scene.WorldCoordsToScreen(point);
            g.DrawLine(Pen, new Point(p.X - markerSize, p.Y - markerSize), new Point(p.X + markerSize, p.Y + markerSize));
            g.DrawLine(Pen, new Point(p.X - markerSize, p.Y + markerSize), new Point(p.X + markerSize, p.Y - markerSize));
        }
        /// <summary>
        /// Draws the same cross for a 2D point.
        /// </summary>
        protected void DrawPointMarker(SpatialVUScene scene, Graphics g, SPoint2D point)
        {
            Point p = scene.WorldCoordsToScreen(point);
            g.DrawLine(Pen, new Point(p.X - markerSize, p.Y - markerSize), new Point(p.X + markerSize, p.Y + markerSize));
            g.DrawLine(Pen, new Point(p.X - markerSize, p.Y + markerSize), new Point(p.X + markerSize, p.Y - markerSize));
        }
        protected abstract void SetPrompt();
    }
    /// <summary>
    /// Draws a circle through two points and a third point clicked on the curve. stage is 0 before
    /// the first click, 1 after it, and 2 after the second click.
    /// </summary>
    public class DrawCirclePointPointMidCommand : DrawCircleCommandBase
    {
        /// <summary>
        /// Points not yet fixed by a click are kept equal to the last point that was set, so
        /// BuildGeometry always receives three points during the preview.
        /// </summary>
        SPoint3D p1, p2, p3;
        int stage = 0;
        public override string Name { get { return "DrawCirclePointPointMid"; } }
        protected override void BuildGeometry()
        {
            if (Manager != null)
            {
                if (!RadiusLocked)
                {
                    // The mid point p3 is passed as the second argument here, whereas
                    // DrawCircle3PointsCommand passes the points in click order. The radius is
                    // then read back from the length of the arc's Vx3D.
                    geometryZ = new ArcZ(p1, p3, p2, MakeCircle);
                    SetRadius(geometryZ.Vx3D.Length());
                }
                else
                {
                    // With the radius locked, this overload receives the stored Radius, and the
                    // radius is not read back from the arc.
                    geometryZ = new ArcZ(p1, p3, Radius, p2, MakeCircle);
                }
            }
            else geometryZ = null;
        }

        protected override void SetPrompt()
        {
            if (Manager == null) return;
            switch (stage)
            {
                case 0: Manager.Prompt("Click on first point on circle"); break;
                case 1: Manager.Prompt("Click on second point on circle"); break;
                case 2: Manager.Prompt("Click on mid point on circle"); break;
            }
        }

        protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (stage == 0)
                {
                    // A new circle starts with radius 0 unless the radius is locked, so the
                    // previous circle's radius does not carry over.
                    if (!RadiusLocked)
                        SetRadius(0);
                    p1 = Manager.MouseWorldLocation();
                    // p2 and p3 collapse onto p1, so the preview stays degenerate until the mouse
                    // moves.
                    p2 = p1; p3 = p1; stage++; BuildGeometry();
                    Refresh(); SetPrompt();
                }
                else if (stage == 1)
                {
                    p2 = Manager.MouseWorldLocation();
                    p3 = p2; stage++; BuildGeometry();
                    Refresh(); SetPrompt();
                }
                else
                {
                    p3 = Manager.MouseWorldLocation();
                    BuildGeometry();
                    // The final point comes from the click itself and the geometry is rebuilt
                    // before it is committed, so the placed circle matches the click rather than
                    // the last mouse move.
                    AddNewGeometry(geometryZ, "Place circle");
                    stage = 0; SetPrompt();
                    // p1 and p2 are seeded at the last click so that the stage 0 preview starts
                    // from there.
                    p1 = p3; p2 = p3; BuildGeometry();
                }
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // Steps back one stage. The points keep their values, and the next mouse move
                // overwrites the point belonging to the restored stage.
                if (stage > 0)
                {
                    stage--;
                    BuildGeometry();
                    Refresh();
                    SetPrompt();
                }
            }
        }

        /// <summary>
        /// Each move writes the cursor into the point for the current stage and copies it into the
        /// later points. For example, at stage 1 both p2 and p3 track the cursor while p1 stays
        /// fixed.
        /// </summary>
        protected override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (stage == 0)
            {
                p1 = Manager.MouseWorldLocation();
                p2 = p1; p3 = p1;
                BuildGeometry();
                Refresh();
            }
            else if (stage == 1)
            {
                p2 = Manager.MouseWorldLocation();
                p3 = p2; BuildGeometry();
                Refresh();
            }
            else
            {
                p3 = Manager.MouseWorldLocation();
                BuildGeometry();
                Refresh();
            }
        }
        protected override void DrawEffects(SpatialVUScene scene, Graphics g)
        {
            // Only points already fixed by a click are marked: p1 from stage 1 onwards, and p2
            // from stage 2.
            if (stage >= 1) DrawPointMarker(scene, g, p1);
            if (stage >= 2) DrawPointMarker(scene, g, p2);
        }

    }

    /// <summary>
    /// Draws a circle by center and then radius. At stage 0 the center follows the cursor, at stage
    /// 1 the radius follows it, and the next left click places the circle.
    /// </summary>
    public class DrawCircleCenterRadiusCommand : DrawCircleCommandBase
    {

        SPoint3D center;
        int stage = 0;
        public override string Name { get { return "DrawCircleCenterRadius"; } }

        protected override void BuildGeometry()
        {
            if (Manager != null)
            {
                // The circle lies in the current view plane: the view's X and Y vectors, each
                // scaled by Radius, span a full turn from 0 to 2π.
                geometryZ = new ArcZ(center, Manager.ActiveScene.ViewXVector * Radius, Manager.ActiveScene.ViewYVector * Radius, 0, Math.PI * 2, false);
            }
            else geometryZ = null;
        }
        protected override void SetPrompt()
        {
            if (Manager == null) return;
            switch (stage)
            {
                case 0: Manager.Prompt("Click on circle center"); break;
                case 1: Manager.Prompt("Click to choose circle radius"); break;
            }
        }
        protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (stage == 0)
                {
                    if (!RadiusLocked)
                        SetRadius(0);
                    center = Manager.MouseWorldLocation();
                    stage++; BuildGeometry();
                    Refresh(); SetPrompt();
                }
                else
                {
                    // Commits the geometry built on the last mouse move; the position of this
                    // click is not read.
                    AddNewGeometry(geometryZ, "Place circle");
                    stage = 0; SetPrompt();
                    // The radius is kept here, so the stage 0 preview shows the last size until
                    // the next move resets it (unless it is locked).
                    BuildGeometry();
                }
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                // A right click at stage 1 drops the chosen center and restarts from the cursor;
                // at stage 0 a right click does nothing.
                if (stage == 1)
                {
                    stage = 0;
                    if (!RadiusLocked)
                        SetRadius(0);
                    center = Manager.MouseWorldLocation();
                    BuildGeometry();
                    Refresh();
                    SetPrompt();
                }
            }
        }

        protected override void DrawEffects(SpatialVUScene scene, Graphics g)
        {
            if (stage == 1) DrawPointMarker(scene, g, center);
        }

        protected override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (stage == 0)
            {
                if (!RadiusLocked)
                    SetRadius(0);
                center = Manager.MouseWorldLocation();
            }
            else
            {
                if (!RadiusLocked)
                {
                    // The offset is flattened into the view plane by removing its part along
                    // ViewZVector, so depth does not add to the radius. For example, center
                    // (0,0,0), cursor (3,4,5) and ViewZVector (0,0,1) give a dot product of 5, v =
                    // (3,4,0) and a radius of 5.
                    var v = Manager.MouseWorldLocation() - center;
                    v -= Manager.ActiveScene.ViewZVector * v.Dot(Manager.ActiveScene.ViewZVector);
                    SetRadius(v.Length());
                }
            }
            // Rebuilds on every move at both stages, so even with a locked radius the preview
            // follows the center during stage 0.
            BuildGeometry();
            Refresh();
        }
    }

    /// <summary>
    /// Draws a circle through three clicked points, using the same stage flow and right-click
    /// step-back as DrawCirclePointPointMidCommand.
    /// </summary>
    public class DrawCircle3PointsCommand : DrawCircleCommandBase
    {
        SPoint3D p1, p2, p3;
        int stage = 0;
        public override string Name { get { return "DrawCircle3Points"; } }
        protected override void BuildGeometry()
        {
            if (Manager != null)
            {
                if (!RadiusLocked)
                {
                    // The points go to ArcZ in click order, and the radius is read back from the
                    // length of the arc's Vx3D.
                    geometryZ = new ArcZ(p1, p2, p3, MakeCircle);
                    SetRadius(geometryZ.Vx3D.Length());
                }
                else
                    geometryZ = new ArcZ(p1, p2, Radius, p3, MakeCircle);
            }
            else geometryZ = null;
        }

        protected override void SetPrompt()
        {
            if (Manager == null) return;
            switch (stage)
            {
                case 0: Manager.Prompt("Click on first point on circle"); break;
                case 1: Manager.Prompt("Click on second point on circle"); break;
                case 2: Manager.Prompt("Click on third point on circle"); break;
            }
        }

        protected override void OnMouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                if (stage == 0)
                {
                    if (!RadiusLocked)
                        SetRadius(0);
                    p1 = Manager.MouseWorldLocation();
                    p2 = p1; p3 = p1; stage++; BuildGeometry();
                    Refresh(); SetPrompt();
                }
                else if (stage == 1)
                {
                    p2 = Manager.MouseWorldLocation();
                    p3 = p2; stage++; BuildGeometry();
                    Refresh(); SetPrompt();
                }
                else
                {
                    p3 = Manager.MouseWorldLocation();
                    BuildGeometry();
                    AddNewGeometry(geometryZ, "Place circle");
                    stage = 0; SetPrompt();
                    // Seeds the next circle at the last click.
                    p1 = p3; p2 = p3;BuildGeometry();
                }
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (stage > 0)
                {
                    stage--;
                    BuildGeometry();
                    Refresh();
                    SetPrompt();
                }
            }
        }

        protected override void OnMouseMove(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (stage == 0)
            {
                p1 = Manager.MouseWorldLocation();
                p2 = p1; p3 = p1;
                BuildGeometry();
                Refresh();
            }
            else if (stage == 1)
            {
                p2 = Manager.MouseWorldLocation();
                p3 = p2; BuildGeometry();
                Refresh();
            }
            else
            {
                p3 = Manager.MouseWorldLocation();
                BuildGeometry();
                Refresh();
            }
        }
        protected override void DrawEffects(SpatialVUScene scene, Graphics g)
        {
            // Marks only the points already fixed by clicks.
            if (stage >= 1) DrawPointMarker(scene, g, p1);
            if (stage >= 2) DrawPointMarker(scene, g, p2);
        }



    }
}
