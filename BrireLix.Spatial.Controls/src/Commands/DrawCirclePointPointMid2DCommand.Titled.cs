/*
 * Draws a 2D circle or arc from two clicked points and a third circumference point, with a live
 * preview. A mode counter tracks fixed points; mouse moves update the current point and collapse
 * the later ones onto it, and left clicks fix it and advance. The third click adds the arc, or an
 * ellipse when Fill is set, and seeds the next circle at that point. A right click steps back one
 * point.
 */
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    public class DrawCirclePointPointMid2DCommand : DrawCircleCommandBase
    {
        private SPoint2D p1;
        private SPoint2D p2;
        private SPoint2D p3;
        
        /// <summary>
        /// 0 to 2, how many points are fixed; it chooses the moving point, the prompt and the
        /// markers.
        /// </summary>
        private int m_mode;

        public DrawCirclePointPointMid2DCommand()
        {

        }

        public override string Name
        {
            get => "2D Circle P-P-M";
        }

        protected override void BuildGeometry()
        {
            geometryEllipse = null;

            if(Manager != null)
            {

                if(RadiusLocked == false)
                {
                    // Arguments go in the order first point, circumference point, second point:
                    // the mouse-driven p3 is passed second. The radius is then read back from the
                    // length of Vx.
                    geometry = new Arc(p1, p3, p2, this.MakeCircle);

                    if(Fill == true)
                    {
                        geometryEllipse = new Ellipse(this.geometry.Center, this.geometry.Vx, this.geometry.Vy);
                    }

                    SetRadius(geometry.Vx.Length());
                }
                else
                {
                    // A locked radius uses the overload with the radius after the circumference
                    // point.
                    geometry = new Arc(p1, p3, Radius, p2, this.MakeCircle);

                    if(Fill == true)
                    {
                        geometryEllipse = new Ellipse(this.geometry.Center, this.geometry.Vx, this.geometry.Vy);
                    }
                }
            }
            else
            {
                geometry = null;
            }
        }

        protected override void SetPrompt()
        {
            if (Manager == null)
            {
                return;
            }

            switch (m_mode)
            {
                case 0:
                    {
                        Manager.Prompt("Click to set first point of circle..");
                        break;
                    }
                case 1:
                    {
                        Manager.Prompt("Click to set second point of circle..");
                        break;
                    }
                case 2:
                    {
                        Manager.Prompt("Click to set circumference point of circle..");
                        break;
                    }
            }
        }

        /// <summary>
        /// Left clicks fix points in turn; the third builds from the click location, adds the shape
        /// and resets. A right click only steps back a mode.
        /// </summary>
        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (m_mode == 0)
                {
                    if (RadiusLocked == false)
                    {
                        SetRadius(0);
                    }

                    p1 = Manager.MouseWorldLocation().Project();
                    // The later points collapse onto the first, so the preview is degenerate until
                    // the mouse moves.
                    p2 = p1;
                    p3 = p1;

                    m_mode++;

                    BuildGeometry();

                    base.Refresh();

                    SetPrompt();
                }
                else if (m_mode == 1)
                {
                    p2 = Manager.MouseWorldLocation().Project();
                    p3 = p2;

                    m_mode++;

                    BuildGeometry();

                    base.Refresh();

                    this.SetPrompt();
                }
                else
                {
                    // Reading the click location before building makes the added shape match the
                    // click.
                    p3 = Manager.MouseWorldLocation().Project();

                    BuildGeometry();

                    if (this.Fill == true)
                    {
                        this.AddNewGeometry(geometryEllipse, "2D Circle");
                    }
                    else
                    {
                        this.AddNewGeometry(geometry, "2D Circle");
                    }

                    m_mode = 0;

                    SetPrompt();

                    // The next circle starts from the last circumference point.
                    p1 = p3;
                    p2 = p3;

                    BuildGeometry();

                }
            }
            else if (e.Button == MouseButtons.Right)
            {
                // Keeps the points; the next move overwrites the current point and the ones after
                // it.
                if (m_mode > 0)
                {
                    m_mode--;

                    BuildGeometry();

                    base.Refresh();

                    SetPrompt();
                }
            }
        }

        /// <summary>
        /// Example: in mode 2 with p1 (0,0) and p2 (2,0), moving to (1,1) rebuilds the arc with p3
        /// at (1,1).
        /// </summary>
        protected override void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (m_mode == 0)
            {
                p1 = Manager.MouseWorldLocation().Project();
                p2 = p1;
                p3 = p1;

                BuildGeometry();

                base.Refresh();
            }
            else if (m_mode == 1)
            {
                p2 = Manager.MouseWorldLocation().Project();
                p3 = p2;

                BuildGeometry();

                base.Refresh();
            }
            else
            {
                p3 = Manager.MouseWorldLocation().Project();

                BuildGeometry();

                base.Refresh();
            }
        }

        /// <summary>
        /// Crosses mark p1 from mode 1 and p2 from mode 2; the moving circumference point is not
        /// marked.
        /// </summary>
        protected override void DrawEffects(SpatialVUScene scene, Graphics g)
        {
            if(m_mode >= 1)
            {
                DrawPointMarker(scene, g, p1);
            }

            if (m_mode >= 2)
            {
                DrawPointMarker(scene, g, p2);
            }
        }
    }
}
