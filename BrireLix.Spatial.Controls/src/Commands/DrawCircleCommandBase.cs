/*
 * Shared base for the interactive circle commands: it holds the radius, lock, fill and circle
 * options and draws the live preview. Subclasses build geometryZ, geometry or geometryEllipse in
 * BuildGeometry and supply prompts; startup shows the prompt and turns on dynamics. Each dynamics
 * pass draws the first non-null shape as a screen polyline, filled when Fill is set, then the
 * subclass's markers.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    public abstract class DrawCircleCommandBase : DrawCommandBase
    {
        /// <summary>
        /// Written by the public setter, which rebuilds, or by SetRadius, which does not.
        /// </summary>
        private double m_radius;

        protected ArcZ geometryZ;
        protected Arc geometry;
        protected Ellipse geometryEllipse;

        private bool m_radiusLocked;

        /// <summary>
        /// Outline and marker pen: gray, two pixels wide.
        /// </summary>
        private System.Drawing.Pen m_pen = new Pen(Color.Gray, 2);
        /// <summary>
        /// White at alpha 128, so fills are half transparent.
        /// </summary>
        private System.Drawing.Brush m_fillBrush = new SolidBrush(Color.FromArgb(128, Color.White));

        /// <summary>
        /// Passed by the point-based subclasses to the Arc and ArcZ constructors.
        /// </summary>
        private bool m_makeCircle = true;

        private int m_markerSize = 10;

        private bool m_fill;

        protected DrawCircleCommandBase()
        {
            
        }

        public override string Name
        {
            get => "Circle *BaseClass*";
        }

        public Pen Pen
        {
            get { return m_pen; }
            set { m_pen = value; }
        }

        /// <summary>
        /// Setting the radius from outside rebuilds the preview and redraws at once.
        /// </summary>
        public double Radius
        {
            get { return m_radius; }
            set { m_radius = value; BuildGeometry(); base.Refresh(); }
        }

        public bool MakeCircle
        {
            get { return m_makeCircle; }
            set { m_makeCircle = value; BuildGeometry(); base.Refresh(); }
        }

        public bool Fill
        {
            get { return m_fill; }
            set { m_fill = value; BuildGeometry(); base.Refresh(); }
        }

        /// <summary>
        /// Stores the radius without rebuilding, so BuildGeometry can record a measured radius
        /// without calling itself again.
        /// </summary>
        protected void SetRadius(double value)
        {
            m_radius = value;
        }

        public bool RadiusLocked
        {
            get { return m_radiusLocked; }
            set { m_radiusLocked = value; }
        }

        protected abstract void BuildGeometry();

        /// <summary>
        /// Shows the first prompt and enables dynamics so DrawDynamics runs during the command.
        /// </summary>
        protected override void OnStartup()
        {
            this.SetPrompt();
            this.UseDynamics();
        }

        protected override void OnCleanup()
        {
            base.OnCleanup();
        }
        
        protected override void DrawDynamics(SpatialVUScene scene, Graphics g)
        {
            if (Manager == null)
            {
                return;
            }

            // Nothing is drawn until a subclass has built a shape that is not null.
            if ((this.geometryZ == null || this.geometryZ.IsNull) &&
                (this.geometry == null || this.geometry.IsNull) &&
                (this.geometryEllipse == null || this.geometryEllipse.IsNull))
            {
                return;
            }

            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;

            System.Drawing.PointF[] screenCoords;

            // The order is geometryZ, then the ellipse's outer ring, then the 2D arc.
            if (geometryZ != null)
            {
                screenCoords = scene.WorldCoordsToScreenF((this.geometryZ.ToLineString() as LineStringZ).LineVertices);
            }
            else if(geometryEllipse != null)
            {
                screenCoords = scene.WorldCoordsToScreenF((this.geometryEllipse.ToPolygon().ExteriorRing() as LineString).LineVertices);
            }
            else
            {
                screenCoords = scene.WorldCoordsToScreenF((this.geometry.ToLineString() as LineString).LineVertices);
            }

            // A polyline needs at least two vertices, so shorter results draw nothing, but the
            // markers are still drawn.
            if (screenCoords.Length > 1)
            {
                if (this.Fill)
                {
                    // The fill goes first so the outline stays on top of it.
                    g.FillPolygon(this.m_fillBrush, screenCoords);
                    g.DrawLines(this.m_pen, screenCoords);
                }
                else
                {
                    g.DrawLines(this.m_pen, screenCoords);
                }
            }

            this.DrawEffects(scene, g);
        }

        protected abstract void SetPrompt();

        protected virtual void DrawEffects(SpatialVUScene scene, Graphics g)
        {

        }

        /// <summary>
        /// Draws an X of two diagonals spanning twice m_markerSize pixels. Example: screen point
        /// (100,50) gives lines (90,40)-(110,60) and (90,60)-(110,40).
        /// </summary>
        protected void DrawPointMarker(SpatialVUScene scene, Graphics g, SPoint3D point)
        {
            Point screenCoords = scene.WorldCoordsToScreen(point);
            g.DrawLine(this.Pen, new Point(screenCoords.X - m_markerSize, screenCoords.Y - m_markerSize),
                                    new Point(screenCoords.X + m_markerSize, screenCoords.Y + m_markerSize));
                                        g.DrawLine(this.Pen, new Point(screenCoords.X - m_markerSize, screenCoords.Y + m_markerSize),
                                    new Point(screenCoords.X + m_markerSize, screenCoords.Y - m_markerSize));
        }

        protected void DrawPointMarker(SpatialVUScene scene, Graphics g, SPoint2D point)
        {
            Point screenCoords = scene.WorldCoordsToScreen(point);
            g.DrawLine(this.Pen, new Point(screenCoords.X - m_markerSize, screenCoords.Y - m_markerSize),
                                    new Point(screenCoords.X + m_markerSize, screenCoords.Y + m_markerSize));
                                        g.DrawLine(this.Pen, new Point(screenCoords.X - m_markerSize, screenCoords.Y + m_markerSize),
                                    new Point(screenCoords.X + m_markerSize, screenCoords.Y - m_markerSize));
        }

    }

}
