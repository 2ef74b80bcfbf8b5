/*
 * Draws a 2D circle or arc through three clicked points, with a live preview while the mouse
 * moves. A mode counter records how many points are fixed: mouse moves update the current point
 * and collapse the later ones onto it, and left clicks fix it and advance. The third click adds
 * the result, a filled ellipse when Fill is set, and starts the next circle from the last point. A
 * right click steps back one point.
 */
using System.Drawing;
using System.Windows.Forms;
using BrireLix.Spatial.VU;
using BrireLix.Spatial.VU.Commands;

namespace BrireLix.Spatial.Controls.Commands
{
    public class DrawCircle3Points2DCommand : DrawCircleCommandBase
    {
        private SPoint2D p1;
        private SPoint2D p2;
        private SPoint2D p3;

        /// <summary>
        /// 0, 1 or 2: the number of points already fixed, which selects the point the mouse moves
        /// and the prompt shown.
        /// </summary>
        private int m_mode;

        public DrawCircle3Points2DCommand()
        {

        }

        public override string Name
        {
            get => "Circle 3 Points (2D)";
        }

        /// <summary>
        /// The ellipse is cleared on every build so the base draw routine, which prefers an ellipse
        /// over the arc, never shows one left from an earlier Fill state.
        /// </summary>
        protected override void BuildGeometry()
        {
            geometryEllipse = null;

            if (Manager != null)
            {
                if (RadiusLocked == false)
                {
                    // With the radius free the arc comes from the three points, and its radius is
                    // read back from the length of Vx.
                    geometry = new Arc(p1, p2, p3, MakeCircle);

                    if (Fill == true)
                    {
                        // The ellipse reuses the arc's centre and axes, so the filled shape
                        // matches the preview.
                        geometryEllipse = new Ellipse(geometry.Center, geometry.Vx, geometry.Vy);
                    }

                    // SetRadius only stores the value; the Radius setter would call BuildGeometry
                    // again.
                    this.SetRadius(geometry.Vx.Length());
                }
                else
                {
                    // A locked radius goes to the overload that takes it between the second and
                    // third points.
                    geometry = new Arc(p1, p2, Radius, p3, MakeCircle);

                    if (Fill == true)
                    {
                        geometryEllipse = new Ellipse(geometry.Center, geometry.Vx, geometry.Vy);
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
                        Manager.Prompt("Click to set third point of circle..");
                        break;
                    }
            }
        }

        protected override void OnMouseDown(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (m_mode == 0)
                {
                    if (this.RadiusLocked == false)
                    {
                        SetRadius(0);
                    }

                    p1 = Manager.MouseWorldLocation().Project();
                    // Collapsing the later points onto the first makes the preview degenerate
                    // until the mouse moves.
                    p2 = p1;
                    p3 = p1;

                    m_mode++;

                    BuildGeometry();

                    base.Refresh();

                    this.SetPrompt();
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
                    // The last point is read again at click time, so the added circle matches the
                    // click position rather than the last mouse move.
                    p3 = Manager.MouseWorldLocation().Project();

                    BuildGeometry();
                    
                    if(Fill == true)
                    {
                        this.AddNewGeometry(geometryEllipse, "2D Circle");
                    }
                    else
                    {
                        this.AddNewGeometry(geometry, "2D Circle");
                    }

                    // After adding, the mode returns to 0 and the next circle's first points start
                    // at the last click, so the preview begins there.
                    m_mode = 0;

                    this.SetPrompt();

                    p1 = p3;
                    p2 = p3;

                    BuildGeometry();
                }
            }
            else if(e.Button == MouseButtons.Right)
            {
                // Steps back one point without clearing the points; the next mouse move overwrites
                // the point that is now current and the later ones. In mode 0 a right click does
                // nothing.
                if(m_mode > 0)
                {
                    m_mode--;

                    BuildGeometry();

                    base.Refresh();

                    SetPrompt();
                }
            }
        }

        /// <summary>
        /// Example: with p1 fixed (mode 1), moving to (4,2) sets p2 and p3 to (4,2), so the preview
        /// runs through two points until the third click.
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
        /// Crosses mark only the fixed points: p1 from mode 1, p2 from mode 2.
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
